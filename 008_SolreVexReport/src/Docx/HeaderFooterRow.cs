/*
 * Turns one row of a WPF Grid that lays out a header or footer into a row of an Open XML
 * Wordprocessing table. ParseHeaderFooterRow must run first. It computes the row height, records
 * per-column border widths from the GridSplitter children in that row, and builds a
 * HeaderFooterCell from every other child, sorted by column. GenerateHeaderFooterRowDocx then
 * walks the output columns, fills columns without a frame cell with empty cells, and applies the
 * recorded borders to each cell it appends.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Diagnostics;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using A = DocumentFormat.OpenXml.Drawing;
using W = DocumentFormat.OpenXml.Wordprocessing;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using PIC = DocumentFormat.OpenXml.Drawing.Pictures;


namespace SolreVex.Report.Docx
{
    class HeaderFooterRow
    {
        public double RowHeight { get; set; }
        public List<HeaderFooterCell> FrameCells { get; set; }
        public List<FrameBorderInfo> CellBorders { get; set; }

        /// <summary>
        /// A column splitter sets the right border from its Width and a row splitter sets the
        /// bottom border from its Height. A hidden splitter stores NaN, which SetCellBorder reads
        /// as no border. A name containing neither text leaves the info unchanged.
        /// </summary>
        private void ParseCellBorder(FrameBorderInfo cellBorderInfo, GridSplitter gspGridLine)
        {
            if (gspGridLine.Name.Contains("ColumnSplitter"))
            {
                if (gspGridLine.Visibility == Visibility.Hidden) cellBorderInfo.RightGridLineWidth = Double.NaN;
                else cellBorderInfo.RightGridLineWidth = gspGridLine.Width;
            }
            else if (gspGridLine.Name.Contains("RowSplitter"))
            {
                if (gspGridLine.Visibility == Visibility.Hidden) cellBorderInfo.BottomGridLineWidth = Double.NaN;
                else cellBorderInfo.BottomGridLineWidth = gspGridLine.Height;
            }
        }

        /// <summary>
        /// Null sorts before any non-null cell, and two nulls compare equal; otherwise cells are
        /// ordered by ascending Column.
        /// </summary>
        private static int CompareFrameCellByColumnIndex(HeaderFooterCell x, HeaderFooterCell y)
        {
            if (x == null)
            {
                if (y == null) return 0;
                else return -1;
            }
            else
            {
                if (y == null) return 1;
                else return (x.Column.CompareTo(y.Column));
            }
        }

        public void ParseHeaderFooterRow(Grid gridHeaderFooter, int rowIndex, double totalRowHeight, int columnCount, int pageCount)
        {
            CellBorders = new List<FrameBorderInfo>();
            for (int i = 0; i < columnCount; i++)
            {
                CellBorders.Add(new FrameBorderInfo());
            }
            // Scales the row's share of the definition total to the grid's actual height; a row
            // value of 1 with a total of 4 and a grid height of 200 gives 50.
            RowHeight = gridHeaderFooter.RowDefinitions[rowIndex].Height.Value * gridHeaderFooter.Height / totalRowHeight;

            FrameCells = new List<HeaderFooterCell>();
            foreach (UIElement uiElement in gridHeaderFooter.Children)
            {
                if (rowIndex == Grid.GetRow(uiElement))
                {
                    if (uiElement is GridSplitter)
                    {
                        // The splitter's column indexes CellBorders, so it must be below
                        // columnCount or the lookup throws.
                        FrameBorderInfo cellBorderInfo = CellBorders[Grid.GetColumn(uiElement)];
                        ParseCellBorder(cellBorderInfo, uiElement as GridSplitter);
                    }
                    else
                    {
                        HeaderFooterCell frameCell = new HeaderFooterCell();
                        frameCell.ParseHeaderFooterCell(uiElement, gridHeaderFooter, pageCount);
                        FrameCells.Add(frameCell);
                    }
                }
            }

            // Generation matches cells to columns in a single forward pass, so the list has to be
            // in ascending column order.
            FrameCells.Sort(CompareFrameCellByColumnIndex);
        }

        private void SetCellBorder(OpenXmlElement wtcCell, int iColumnIdx)
        {
            var tcPr = Helper.SearchChildElement(wtcCell, "tcPr") as TableCellProperties;
            TableCellBorders borders = new TableCellBorders();

            // Word border sizes are in eighths of a point, and a WPF unit is three quarters of a
            // point, hence the factor of 6; a width of 2 gives 12.
            if (!Double.IsNaN(CellBorders[iColumnIdx].RightGridLineWidth))
            {
                borders.Append(new RightBorder
                {
                    Val = BorderValues.Single,
                    Color = "000000",
                    Size = (uint)(CellBorders[iColumnIdx].RightGridLineWidth * 6),
                    Space = 0,
                });
            }

            if (!Double.IsNaN(CellBorders[iColumnIdx].BottomGridLineWidth))
            {
                borders.Append(new BottomBorder()
                {
                    Val = BorderValues.Single,
                    Color = "000000",
                    Size = (uint)(CellBorders[iColumnIdx].BottomGridLineWidth * 6),
                    Space = 0,
                });
            }
            // An empty TableCellBorders is not appended. This step relies on the cell already
            // holding a tcPr element.
            if (borders.ChildElements.Count > 0)
            {
                tcPr.Append(borders);
            }
        }

        public void GenerateHeaderFooterRowDocx(Table wTable, List<FrameColumnInfo> listCellInfo)
        {
            Debug.Assert(RowHeight != 0);
            var wRow = new TableRow();
            // The factor of 15 converts WPF units (1/96 inch) to twentieths of a point, so a
            // height of 50 becomes 750. The Exact rule stops Word from growing the row to fit its
            // content.
            var trPr = new TableRowProperties(new TableRowHeight() { Val = (UInt32)(this.RowHeight * 15), HeightType = HeightRuleValues.Exact });
            wRow.Append(trPr);

            TableCell wCell = null;

            // The offset is passed by ref to each cell generator, so its value carries from one
            // cell to the next across the row.
            int iOffsetIndex = 0;
            int iFrameCellIndex = 0;

            for (int iColumnIdx = 0; iColumnIdx < listCellInfo.Count; iColumnIdx++)
            {
                // After all frame cells are used up, every remaining column gets an empty cell.
                if (iFrameCellIndex >= FrameCells.Count)
                {
                    wCell = Helper.GenerateEmptyDocxFrameCell(iColumnIdx, listCellInfo, ref iOffsetIndex);
                    SetCellBorder(wCell, iColumnIdx);
                    wRow.Append(wCell);
                    continue;
                }
                var frameCell = FrameCells[iFrameCellIndex];
                // A frame cell that lies further right leaves this column to an empty placeholder.
                // Otherwise the frame cell fills this column and the next frame cell is taken.
                if (frameCell.Column > iColumnIdx)
                {
                    wCell = Helper.GenerateEmptyDocxFrameCell(iColumnIdx, listCellInfo, ref iOffsetIndex);
                    SetCellBorder(wCell, iColumnIdx);
                    wRow.Append(wCell);
                }
                else
                {
                    wCell = frameCell.GenerateHeaderFooterCellDocx(listCellInfo, ref iOffsetIndex);
                    SetCellBorder(wCell, iColumnIdx);
                    wRow.Append(wCell);
                    iFrameCellIndex++;
                }
            }

            wTable.Append(wRow);
        }
    }
}
