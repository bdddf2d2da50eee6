/*
 * Two-valued direction sign: positive or negative.
 */
namespace SolreVex.Grafix
{
    public enum Direction
    {
        Positive,
        Negative
    }
}
