/*
 * Rotation in 90-degree steps, plus an Auto choice.
 */
namespace SolreVex.Report.LayoutElements
{
    public enum Rotation
    {
        Rotate0,
        Rotate90,
        Rotate180,
        Rotate270,
        Auto
    }
}
