/*
 * Carries formatting that nested content inherits from an ancestor: highlight and emphasis flags,
 * an optional text alignment and a style string. Clone copies all four values into a new instance.
 */
using System.Windows;

namespace SolreVex.Report.LayoutElements
{
    public sealed class DataHeritage
    {
        public bool IsHighlighted { get; set; }
        public bool IsEmphasised { get; set; }
        public TextAlignment? TextAlignment { get; set; }
        public string Style { get; set; }

        public DataHeritage Clone()
        {
            return new DataHeritage()
            {
                IsHighlighted = IsHighlighted,
                IsEmphasised = IsEmphasised,
                TextAlignment = TextAlignment,
                Style = Style
            };
        }
    }
}
