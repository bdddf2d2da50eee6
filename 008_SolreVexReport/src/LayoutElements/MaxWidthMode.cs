/*
 * Selects whether the maximum width follows the content or the page.
 */
namespace SolreVex.Report.LayoutElements
{
    public enum MaxWidthMode
    {
        Content,
        Page
    }
}
