/*
 * Converts between the report's own TextDecoration enum and WPF's TextDecorationCollection. Each
 * of the four locations maps to the matching built-in collection. Anything else maps to null one
 * way and to TextDecoration.None the other way.
 */
using System.Windows;
using System.Windows.Documents;

namespace SolreVex.Report.Utils
{
    public static class Text
    {
        public static System.Windows.TextDecorationCollection DecorationToTextDecorationCollection(TextDecoration textDecoration)
        {
            // TextDecoration.None or any value not listed below leaves this null, so the result
            // must be null-checked before it is applied.
            System.Windows.TextDecorationCollection myTextDecorations = null;
            switch (textDecoration)
            {
                case TextDecoration.OverLine:
                    // These are WPF's shared predefined collections, not new instances.
                    myTextDecorations = System.Windows.TextDecorations.OverLine;
                    break;
                case TextDecoration.Strikethrough:
                    myTextDecorations = System.Windows.TextDecorations.Strikethrough;
                    break;
                case TextDecoration.Baseline:
                    myTextDecorations = System.Windows.TextDecorations.Baseline;
                    break;
                case TextDecoration.Underline:
                    myTextDecorations = System.Windows.TextDecorations.Underline;
                    break;
            }
            return myTextDecorations;
        }


        /// <summary>
        /// Only a collection holding exactly one decoration is recognised. A null, empty or
        /// multi-entry collection, such as underline plus strikethrough, gives None. Because of
        /// that, a round trip through both methods keeps only single decorations.
        /// </summary>
        public static TextDecoration TextDecorationCollectionToDecoration(System.Windows.TextDecorationCollection tdColl)
        {
            TextDecoration decoration = TextDecoration.None;
            if (tdColl != null && tdColl.Count == 1)
            {
                if (tdColl[0].Location == System.Windows.TextDecorationLocation.OverLine)
                {
                    decoration = TextDecoration.OverLine;
                }
                else if (tdColl[0].Location == System.Windows.TextDecorationLocation.Strikethrough)
                {
                    decoration = TextDecoration.Strikethrough;
                }
                else if (tdColl[0].Location == System.Windows.TextDecorationLocation.Baseline)
                {
                    decoration = TextDecoration.Baseline;
                }
                else if (tdColl[0].Location == System.Windows.TextDecorationLocation.Underline)
                {
                    decoration = TextDecoration.Underline;
                }
            }
            return decoration;
        }
    }
}
