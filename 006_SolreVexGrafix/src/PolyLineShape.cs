/*
 * Three polyline shape choices; Normal is 0 and the default.
 */
namespace SolreVex.Grafix
{
    public enum PolyLineShape
    {
        Normal,
        Fillet,
        Outline
    }
}
