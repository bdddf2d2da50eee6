/*
 * Two choices for a phreatic line: Elevation or Dashed.
 */
namespace SolreVex.Grafix
{
    public enum PhreaticLineType
    {
        Elevation,
        Dashed,
    }
}
