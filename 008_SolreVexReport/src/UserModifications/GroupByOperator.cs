/*
 * Grouping operators: common value, threshold, or triple.
 */
namespace SolreVex.Report.UserModifications
{
    public enum GroupByOperator
    {
        CommonValue,
        Threshold,
        Triple
    }
}
