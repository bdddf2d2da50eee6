/*
 * Text line decorations, from None through Baseline.
 */
namespace SolreVex.Report.Utils
{
    public enum TextDecoration
    {
        None,
        OverLine,
        Strikethrough,
        Underline,
        Baseline
    }
}
