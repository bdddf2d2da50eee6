/*
 * Hatch fill patterns: none, diagonal, parquet or zigzag.
 */
namespace SolreVex.Grafix
{
    public enum HatchPattern
    {
        None,
        Diagonal,
        Parquet,
        ZigZag
    }
}
