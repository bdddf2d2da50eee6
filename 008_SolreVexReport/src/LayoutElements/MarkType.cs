/*
 * Kinds of page mark: a page break or a page gap.
 */
namespace SolreVex.Report.LayoutElements
{
    public enum MarkType
    {
        PageBreak,
        PageGap
    }
}
