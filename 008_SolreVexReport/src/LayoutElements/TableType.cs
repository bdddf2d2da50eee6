/*
 * Table categories: long, short, or static.
 */
namespace SolreVex.Report.LayoutElements
{
    public enum TableType
    {
        Long,
        Short,
        Static
    }
}
