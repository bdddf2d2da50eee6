/*
 * Plain data classes that describe a table: columns with GridLength widths, row groups holding
 * rows, and rows holding cells with spans, alignment, border, padding, highlight flags and styles.
 */
using System.Collections.Generic;
using System.Windows;

namespace SolreVex.Report.Fx
{
    public class TableCell
    {
        /// <summary>
        /// A default cell spans one row and one column and gets its own empty CellEntry; the other
        /// constructor replaces that entry after these defaults run.
        /// </summary>
        public TableCell()
        {
            Entry = new CellEntry();
            RowSpan = 1;
            ColumnSpan = 1;
            IsHighlighted = false;
        }

        public TableCell(CellEntry entry)
            : this()
        {
            Entry = entry;
        }

        public CellEntry Entry { get; private set; }

        public int RowSpan { get; set; }

        public int ColumnSpan { get; set; }

        public TextAlignment ContentAlignment { get; set; }

        public bool IsHighlighted { get; set; }

        public double BorderThickness { get; set; }

        public System.Windows.Media.Color? BorderColor { get; set; }

        public Thickness Padding { get; set; }

        public Style Style { get; set; }
    }

    public class TableRowGroup
    {
        public TableRowGroup()
        {
            Rows = new List<TableRow>();
        }

        public List<TableRow> Rows { get; private set; }

        public Style Style { get; set; }
    }

    public class TableColumn
    {
        public TableColumn()
        {
        }

        /// <summary>
        /// The table layout resolves Pixel, Auto and Star widths; any other unit type leaves the
        /// column at zero width.
        /// </summary>
        public GridLength Width { get; set; }
    }

    public class TableRow
    {
        public TableRow()
        {
            Cells = new List<TableCell>();
            IsHighlighted = false;
        }

        public List<TableCell> Cells { get; private set; }

        public Style OddEvenRowStyle { get; set; }

        public bool IsHighlighted { get; set; }

        public Style Style { get; set; }
    }
}
