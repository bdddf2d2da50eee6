/*
 * Whether an insertion goes before or after its reference point.
 */
namespace SolreVex.Report.UserModifications
{
    public enum EInsertDirection
    {
        Before,
        After
    }
}
