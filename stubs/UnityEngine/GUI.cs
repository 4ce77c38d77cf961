// Stand-in for the engine's immediate-mode GUI, used only by a debug screen: it draws nothing. What the player
// does is set by the host for the next OnGUI pass: a click on a button by its text, text typed into the n-th
// text field, the n-th slider dragged to a value; otherwise the controls return the values passed in.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUI
    {
        public static Matrix4x4 matrix;

        static readonly List<string> clicks = new List<string>();
        static readonly Dictionary<int, string> typed = new Dictionary<int, string>();
        static readonly Dictionary<int, float> slid = new Dictionary<int, float>();
        static int fields, sliders;

        public static void Click(string text) { clicks.Add(text); }
        public static void Type(int field, string text) { typed[field] = text; }
        public static void Slide(int slider, float value) { slid[slider] = value; }

        /// <summary>Called by the frame loop after OnGUI: what was set is used up.</summary>
        internal static void EndPass()
        {
            clicks.Clear();
            typed.Clear();
            slid.Clear();
            fields = sliders = 0;
        }

        public static void BeginGroup(Rect position) { }
        public static void EndGroup() { }
        public static void EndScrollView() { }
        public static void Label(Rect position, string text) { }

        public static bool Button(Rect position, string text)
        {
            return clicks.Remove(text);
        }

        public static string TextField(Rect position, string text)
        {
            string value;
            return typed.TryGetValue(fields++, out value) ? value : text;
        }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            float moved;
            return slid.TryGetValue(sliders++, out moved) ? Mathf.Clamp(moved, leftValue, rightValue) : value;
        }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
        {
            return scrollPosition;
        }
    }
}
