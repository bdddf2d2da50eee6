/*
 * Choice among three force units: N, kN or MN.
 */
namespace SolreVex.Grafix
{
    public enum ForceUnit
    {
        N, 
        kN, 
        MN
    }
}
