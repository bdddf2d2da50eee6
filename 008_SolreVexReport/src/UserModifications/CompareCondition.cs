/*
 * Comparison conditions: relational tests, open or closed range, containment, and plain or
 * absolute minimum and maximum.
 */
namespace SolreVex.Report.UserModifications
{
    public enum CompareCondition
    {
        Equal,
        NotEqual,
        Greater,
        Less,
        GreaterEqual,
        LessEqual,
        InOpenRange,
        InClosedRange,
        Contains,
        Minimum,
        Maximum,
        MinimumAbsolute,
        MaximumAbsolute
    }
}
