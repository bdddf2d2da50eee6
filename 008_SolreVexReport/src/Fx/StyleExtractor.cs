using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace SolreVex.Report.Fx
{
    /// <summary>
    /// Reads single setter values from the page master's flow-document styles (Block.Margin,
    /// Block.Padding, Block.TextAlignment, TextElement.Background, TextElement.Foreground), so the
    /// fixed-page entries can lay themselves out the same way.
    /// </summary>
    public class StyleExtractor
    {
        public Thickness GetBlockMargin(Style style)
        {
            object value = FindSetterValue(style, Block.MarginProperty);
            return value is Thickness ? (Thickness)value : new Thickness();
        }

        public Thickness GetBlockPadding(Style style)
        {
            object value = FindSetterValue(style, Block.PaddingProperty);
            return value is Thickness ? (Thickness)value : new Thickness();
        }

        public TextAlignment GetBlockTextAlignment(Style style, TextAlignment defaultAlignment)
        {
            object value = FindSetterValue(style, Block.TextAlignmentProperty);
            return value is TextAlignment ? (TextAlignment)value : defaultAlignment;
        }

        /// <summary>
        /// Only a solid colour brush has a colour; any other brush, or no setter, gives null.
        /// </summary>
        public Color? GetTextElementBackground(Style style)
        {
            var brush = FindSetterValue(style, TextElement.BackgroundProperty) as SolidColorBrush;
            return brush != null ? brush.Color : (Color?)null;
        }

        public Color? GetTextElementForeground(Style style)
        {
            var brush = FindSetterValue(style, TextElement.ForegroundProperty) as SolidColorBrush;
            return brush != null ? brush.Color : (Color?)null;
        }

        /// <summary>
        /// The style's own setter wins over its BasedOn chain, as in WPF; within one style the last
        /// setter for the property counts. Returns null for a null style or when no setter is
        /// found.
        /// </summary>
        private static object FindSetterValue(Style style, DependencyProperty property)
        {
            for (Style current = style; current != null; current = current.BasedOn)
            {
                Setter found = null;
                foreach (SetterBase setterBase in current.Setters)
                {
                    var setter = setterBase as Setter;
                    if (setter != null && setter.Property == property)
                    {
                        found = setter;
                    }
                }
                if (found != null)
                {
                    return found.Value;
                }
            }
            return null;
        }
    }
}
