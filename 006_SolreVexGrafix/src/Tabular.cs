/*
 * Lays out and draws a table of rows and cells and returns the rectangle it covers.
 * Tabular.DrawContent first sizes every column and row from the cells' widths and heights, minimum
 * sizes and paddings, then walks the rows top to bottom and lets each TabularRow place its cells
 * left to right. Paddings and minimum sizes are in millimetres and converted through the
 * argument's SizeFactor where used. A cell spanning columns takes the spanned widths plus the
 * inner paddings between them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using SolreVex.Grafix.Extras;

namespace SolreVex.Grafix
{
    internal class TabularRow
    {
        private List<TabularCell> _cells = new List<TabularCell>();

        public double MinHeight { get; set; }
        public TopBottom<double> Padding { get; set; }
        public List<TabularCell> Cells { get { return _cells; } }

        public void Draw(DrawingGroup drawingGroup, DrawingArgument argument, Point position, List<LeftRight<double>> columnPaddings, List<double> colWidths, double rowHeight)
        {
            int col = 0;
            double inc = 0;
            foreach (TabularCell cell in _cells)
            {
                LeftRight<double> colPadding = GetColumnPadding(argument, columnPaddings, col, cell.ColumnSpan);

                Point curPosition = position;
                curPosition += new Vector(inc, 0);
                curPosition += new Vector(colPadding.Left, 0);

                double cellWidth = 0;
                for (int i = 0; i < cell.ColumnSpan; ++i)
                {
                    cellWidth += colWidths[col + i];
                }

                // Inner paddings of the span join the cell: widths 30 and 20 with 2 left and 3
                // right padding per column give 50 + 10 - 2 - 3 = 55.
                double cw = CollectColumnPaddings(argument, columnPaddings, col, col + cell.ColumnSpan);
                cw -= colPadding.Left;
                cw -= colPadding.Right;
                cellWidth += cw;

                Size size = new Size(cellWidth, rowHeight);

                Rect rect = new Rect(curPosition, size);
                cell.Draw(drawingGroup, argument, rect);

                col += cell.ColumnSpan;
                // inc then grows by 2 + 55 + 3 = 60, the full width of both columns, so the next
                // cell starts after them.
                inc += colPadding.Left;
                inc += cellWidth;
                inc += colPadding.Right;
            }
        }

        /// <summary>
        /// The last entry of columnPaddings is the default for columns beyond the list. Left comes
        /// from the first spanned column and Right from the last, at columnIndex + columnSpan - 1. A
        /// null list gives zero paddings. An empty list would throw on Last().
        /// </summary>
        public static LeftRight<double> GetColumnPadding(DrawingArgument argument, List<LeftRight<double>> columnPaddings, int columnIndex, int columnSpan)
        {
            LeftRight<double> result = new LeftRight<double>();
            if (columnPaddings != null)
            {
                LeftRight<double> defPadding = columnPaddings.Last();
                // Each side takes the converted default first and is replaced when the list has an
                // entry for that column.
                result.Left = argument.SizeFactor.ConvertLength(defPadding.Left, LengthUnit.Millimeter);
                if (columnIndex < columnPaddings.Count)
                {
                    result.Left = argument.SizeFactor.ConvertLength(columnPaddings[columnIndex].Left, LengthUnit.Millimeter);
                }
                result.Right = argument.SizeFactor.ConvertLength(defPadding.Right, LengthUnit.Millimeter);
                if (columnIndex + columnSpan - 1 < columnPaddings.Count)
                {
                    result.Right = argument.SizeFactor.ConvertLength(columnPaddings[columnIndex + columnSpan - 1].Right, LengthUnit.Millimeter);
                }
            }
            return result;
        }

        /// <summary>
        /// The loop stops before columnCount, so it acts as an end index: callers pass col +
        /// ColumnSpan, and arguments 1 and 3 sum Left plus Right of columns 1 and 2, each falling
        /// back to the default entry.
        /// </summary>
        public static double CollectColumnPaddings(DrawingArgument argument, List<LeftRight<double>> columnPaddings, int columnIndex, int columnCount)
        {
            double result = 0;
            for (int i = columnIndex; i < columnCount; ++i)
            {
                LeftRight<double> colPadding = GetColumnPadding(argument, columnPaddings, i, 1);
                result += colPadding.Left;
                result += colPadding.Right;
            }
            return result;
        }
    }

    internal class Tabular : Field
    {
        private List<TabularRow> _rows = new List<TabularRow>();

        public List<double> MinColumnWidths { get; set; }
        public List<LeftRight<double>> ColumnPaddings { get; set; }
        public List<TabularRow> Rows { get { return _rows; } }

        protected override Rect DrawContent(DrawingGroup drawingGroup, DrawingArgument argument)
        {
            Point currentPosition = new Point(0, 0);

            List<double> colWidths = DetermineColumnWidths(argument);
            List<double> rowHeights = DetermineRowHeights(argument);

            for (int i = 0; i < _rows.Count; ++i)
            {
                currentPosition.Y += argument.SizeFactor.ConvertLength(_rows[i].Padding.Top, LengthUnit.Millimeter);
                _rows[i].Draw(drawingGroup, argument, currentPosition, ColumnPaddings, colWidths, rowHeights[i]);
                currentPosition.Y += rowHeights[i];
                currentPosition.Y += argument.SizeFactor.ConvertLength(_rows[i].Padding.Bottom, LengthUnit.Millimeter);
            }

            // The size repeats the layout totals: all column paddings plus widths across, all row
            // paddings plus heights down. Aggregate without a seed throws on an empty sequence, so
            // a table with no rows or no columns throws here.
            Rect result = new Rect(new Point(0, 0), new Size(0, 0));

            double cl = TabularRow.CollectColumnPaddings(argument, ColumnPaddings, 0, colWidths.Count);
            result.Width += cl;
            result.Width += colWidths.Aggregate((a, b) => a + b);

            result.Height += _rows.Select(r => argument.SizeFactor.ConvertLength(r.Padding.Top, LengthUnit.Millimeter)).Aggregate((a, b) => a + b);
            result.Height += _rows.Select(r => argument.SizeFactor.ConvertLength(r.Padding.Bottom, LengthUnit.Millimeter)).Aggregate((a, b) => a + b);
            result.Height += rowHeights.Aggregate((a, b) => a + b);
            return result;
        }

        /// <summary>
        /// The widest row, counted by summed spans, sets the column count; shorter rows leave
        /// trailing columns empty.
        /// </summary>
        private int CountColumns()
        {
            int result = 0;
            foreach (TabularRow row in _rows)
            {
                int columnCount = 0;
                foreach (TabularCell cell in row.Cells)
                {
                    columnCount += cell.ColumnSpan;
                }
                result = Math.Max(result, columnCount);
            }
            return result;
        }

        /// <summary>
        /// Widths start from MinColumnWidths, where extra entries are ignored and missing ones stay
        /// 0; single-column cells then widen their column, and spanning cells are fitted only after
        /// all single cells.
        /// </summary>
        private List<double> DetermineColumnWidths(DrawingArgument argument)
        {
            List<double> result = new List<double>(new double[CountColumns()]);
            if (MinColumnWidths != null)
            {
                for (int i = 0; i < result.Count && i < MinColumnWidths.Count; ++i)
                {
                    result[i] = argument.SizeFactor.ConvertLength(MinColumnWidths[i], LengthUnit.Millimeter);
                }
            }

            // Determine minimal column width
            foreach (TabularRow row in _rows)
            {
                int col = 0;
                foreach (TabularCell cell in row.Cells)
                {
                    if (cell.ColumnSpan == 1)
                    {
                        result[col] = Math.Max(result[col], cell.GetWidth(argument));
                    }
                    col += cell.ColumnSpan;
                }
            }
            foreach (TabularRow row in _rows)
            {
                int col = 0;
                foreach (TabularCell cell in row.Cells)
                {
                    // A spanning cell is offered its columns' widths plus the inner paddings it
                    // absorbs in TabularRow.Draw, and any shortfall goes to its first column. E.g.
                    // widths 30 and 20 with 5 of inner padding offer 55, so a 70-wide cell raises
                    // the first column to 45. Rows run in order, so earlier increases count for
                    // later spans.
                    if (cell.ColumnSpan > 1)
                    {
                        double allColumnWidths = 0;
                        for (int i = 0; i < cell.ColumnSpan; ++i)
                        {
                            if (col + i < result.Count)
                            {
                                allColumnWidths += result[col + i];
                            }
                        }
                        LeftRight<double> colPadding = TabularRow.GetColumnPadding(argument, ColumnPaddings, col, cell.ColumnSpan);
                        double cl = TabularRow.CollectColumnPaddings(argument, ColumnPaddings, col, col + cell.ColumnSpan);
                        allColumnWidths += cl - colPadding.Left - colPadding.Right;
                        double tryToAdd = cell.GetWidth(argument);
                        if (tryToAdd > allColumnWidths)
                        {
                            result[col] += tryToAdd - allColumnWidths;
                        }
                    }
                    col += cell.ColumnSpan;
                }
            }
            return result;
        }

        /// <summary>
        /// Each row starts at its converted MinHeight and grows to its tallest single-row cell;
        /// cells spanning rows are fitted afterwards.
        /// </summary>
        private List<double> DetermineRowHeights(DrawingArgument argument)
        {
            List<double> result = new List<double>();

            foreach (TabularRow row in _rows)
            {
                double maxHeight = 0;
                maxHeight = argument.SizeFactor.ConvertLength(row.MinHeight, LengthUnit.Millimeter);
                foreach (TabularCell cell in row.Cells)
                {
                    if (cell.RowSpan == 1)
                    {
                        maxHeight = Math.Max(maxHeight, cell.GetHeight(argument));
                    }
                }
                result.Add(maxHeight);
            }

            int rowIndex = 0;
            foreach (TabularRow row in _rows)
            {
                foreach (TabularCell cell in row.Cells)
                {
                    // The cell is compared with the heights of its row and the following ones, cut
                    // off at the last row; row paddings between them are not counted. The
                    // shortfall goes to the cell's own row, e.g. heights 10 and 8 with a 25-tall
                    // cell raise that row to 17.
                    if (cell.RowSpan > 1)
                    {
                        double allRowsHeight = 0;
                        for (int i = 0; i < cell.RowSpan; ++i)
                        {
                            if (rowIndex + i < result.Count)
                            {
                                allRowsHeight += result[rowIndex + i];
                            }
                        }
                        double tryToAdd = cell.GetHeight(argument);
                        if (tryToAdd > allRowsHeight)
                        {
                            result[rowIndex] += tryToAdd - allRowsHeight;
                        }
                    }
                }
                rowIndex += 1;
            }

            return result;
        }
    }
}
