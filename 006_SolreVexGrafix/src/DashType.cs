/*
 * Line dash styles: solid, several dash and dot patterns, or custom.
 */
namespace SolreVex.Grafix
{
    public enum DashType
    {
        Solid,
        Dash,
        DashDot,
        DashDotDot,
        Dot,
        Custom
    }
}
