/*
 * Sort order, either ascending or descending.
 */
namespace SolreVex.Report.UserModifications
{
    public enum SortDirection
    {
        Ascending,
        Descending
    }
}
