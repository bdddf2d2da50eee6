/*
 * Styles a dimension can take: simple, italics, arrow or elevation.
 */
namespace SolreVex.Grafix
{
    public enum DimensionType
    {
        Simple, 
        Italics, 
        Arrow,
        Elevation
    }
}
