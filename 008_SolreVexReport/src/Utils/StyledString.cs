/*
 * Pairs a piece of text with a vertical style (normal, superscript or subscript) so it can be
 * rendered in runs.
 */
namespace SolreVex.Report.Utils
{
    class StyledString
    {
        public enum StyleType
        {
            Normal = 0,
            Superscript,
            Subscript
        }
        
        public string Content { get; set; }
        public StyleType Style { get; set; }

        public StyledString(string content, StyleType style)
        {
            Content = content;
            Style = style;
        }
    }
}
