/*
 * Nine marker symbol choices; None is 0 and the default.
 */
namespace SolreVex.Grafix
{
    public enum SymbolType
    {
        None,
        Diamond,
        Square,
        Circle,
        Triangle,
        ReverseTriangle,
        Cross,
        Plus,
        Star,
    }
}
