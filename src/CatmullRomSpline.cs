/// <summary>
/// Spline support; only the sub-knot type that Knot allocates is kept.
/// </summary>
public class CatmullRomSpline
{
    public class SubKnot
    {
    }
}
