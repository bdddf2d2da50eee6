/*
 * Three choices for a line load: Local, Global or Projected.
 */
namespace SolreVex.Grafix
{
    public enum LineLoadType
    {
        Local,
        Global,
        Projected
    }
}
