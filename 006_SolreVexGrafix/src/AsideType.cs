/*
 * Chooses no aside (False), or an aside on the left or right.
 */
namespace SolreVex.Grafix
{
    public enum AsideType
    {
        False,
        Left,
        Right
    }
}
