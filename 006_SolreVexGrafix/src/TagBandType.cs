/*
 * Tag band choices; None is 0 and the default when unset.
 */
namespace SolreVex.Grafix
{
    public enum TagBandType
    {
        None,
        Circle,
        Square
    }
}
