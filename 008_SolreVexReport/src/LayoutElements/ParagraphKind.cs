/*
 * Classifies a paragraph as binding, static, or table content.
 */
namespace SolreVex.Report.LayoutElements
{
    public enum ParagraphKind
    {
        BindingContent,
        StaticContent,
        TableContent
    }
}
