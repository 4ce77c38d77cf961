// Stand-in for the engine's immediate-mode GUI, used only by a debug screen: it draws nothing and returns the
// values passed in; buttons are never pressed.
namespace UnityEngine
{
    public class GUI
    {
        public static Matrix4x4 matrix;

        public static void BeginGroup(Rect position) { }
        public static void EndGroup() { }
        public static void EndScrollView() { }
        public static void Label(Rect position, string text) { }

        public static bool Button(Rect position, string text)
        {
            return false;
        }

        public static string TextField(Rect position, string text)
        {
            return text;
        }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            return value;
        }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
        {
            return scrollPosition;
        }
    }
}
