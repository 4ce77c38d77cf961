/// <summary>
/// Kinds of scenery; the scene data picks them. Default is the one a scene can always name.
/// </summary>
public enum SceneryType
{
    Default
}
