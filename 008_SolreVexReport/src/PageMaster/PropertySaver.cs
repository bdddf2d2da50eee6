/*
 * Holds a snapshot of one header or footer element's display settings: its text, font, colours,
 * decoration, alignment, image and size, plus its grid placement by row, column and spans. The
 * class has no logic of its own; values are only stored and read back, for example through the
 * list of previous element properties kept by UndoRedoParam.
 */
#region NameSpace

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

#endregion

namespace SolreVex.Report.PageMaster
{
    class PropertySaver
    {
        public TextDecorationCollection HeaderFooterElementTextDecoration { get; set; }

        public TextAlignment HeaderFooterElementTextHorizontalAlign { get; set; }

        public VerticalAlignment HeaderFooterElementTextVerticalAlign { get; set; }

        public FontFamily HeaderFooterElementFontFamily { get; set; }

        public double HeaderFooterElementFontSize { get; set; }

        public FontStyle HeaderFooterElementFontStyle { get; set; }

        public FontWeight HeaderFooterElementFontWeight { get; set; }

        public Brush HeaderFooterElementTextColor { get; set; }

        public ImageSource HeaderFooterElementImageSource { get; set; }

        /// <summary>
        /// Row and column are grid indices and the spans are counts of rows and columns; nothing
        /// here checks their range.
        /// </summary>
        public int HeaderFooterElementRow { get; set; }

        public int HeaderFooterElementColumn { get; set; }

        public int HeaderFooterElementRowSpan { get; set; }

        public int HeaderFooterElementColumnSpan { get; set; }

        public Brush HeaderFooterElementBackground { get; set; }

        public Brush HeaderFooterElementGridlineOpacityMask { get; set; }

        public double HeaderFooterElementWidth { get; set; }

        public double HeaderFooterElementHeight { get; set; }

        public string HeaderFooterElementText { get; set; }
    }
}
