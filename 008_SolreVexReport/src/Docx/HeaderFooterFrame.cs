/*
 * Converts a WPF header/footer Grid into a Word table appended to a header or footer part.
 * ParseHeaderFooter scales the grid's proportional column widths to the grid's Width, reads the
 * four outer border lines from named GridSplitters, then builds one HeaderFooterRow per row
 * definition. GenerateHeaderFooterDocx then writes table properties with those borders, the column
 * grid in twips, and each row in order. Every row gets the same per-column list, so spans started
 * in one row are visible to the rows after it. Parsing must come first, since generation reads
 * ColumnWidths and FrameRows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Color = System.Drawing.Color;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace SolreVex.Report.Docx
{
    class HeaderFooterFrame
    {
        /// <summary>
        /// Widths in the grid's Width units; their count is the number of table columns and of
        /// per-column entries used during generation.
        /// </summary>
        public List<double> ColumnWidths { get; set; }
        public List<HeaderFooterRow> FrameRows { get; set; }
        /// <summary>
        /// Outer border thickness per side; NaN means no border is written for that side.
        /// </summary>
        public double LeftGridLineWidth { get; set; }
        public double RightGridLineWidth { get; set; }
        public double TopGridLineWidth { get; set; }
        public double BottomGridLineWidth { get; set; }
        /// <summary>
        /// Same proportional rule as each cell uses. Example: column values 1, 1, 2 (total 4) in an
        /// 800-wide grid give 200, 200 and 400.
        /// </summary>
        private void ParseHeaderFooterColumnWidths(Grid gridHeaderFooter)
        {
            ColumnWidths = new List<double>();
            double totalWidth = 0;
            foreach (ColumnDefinition gridColumn in gridHeaderFooter.ColumnDefinitions)
            {
                ColumnWidths.Add(gridColumn.Width.Value);
                totalWidth += gridColumn.Width.Value;
            }
            for (int i = 0; i < ColumnWidths.Count; i++)
            {
                ColumnWidths[i] = ColumnWidths[i] * gridHeaderFooter.Width / totalWidth;
            }
        }
        private double ExtractGridLineWidth(Grid gridHeaderFooter, string gridLineIdName)
        {
            double gridLineWidth = Double.NaN;
            // The border splitter is looked up by name in the grid's logical tree; a missing or
            // hidden splitter yields NaN.
            GridSplitter gridLine = LogicalTreeHelper.FindLogicalNode(gridHeaderFooter, gridLineIdName) as GridSplitter;
            if (gridLine == null)
            {
                return gridLineWidth;
            }
            if (gridLine.Visibility != Visibility.Hidden)
            {
                // A horizontal line has no set Width, so its thickness is its Height, and a
                // vertical line the reverse; when both or neither are set the result stays NaN and
                // no border is written.
                if (Double.IsNaN(gridLine.Width))
                {
                    gridLineWidth = gridLine.Height;
                }
                else if (Double.IsNaN(gridLine.Height))
                {
                    gridLineWidth = gridLine.Width;
                }
            }
            return gridLineWidth;
        }
        private void ParseHeaderFooterGridLineWidths(Grid gridHeaderFooter)
        {
            LeftGridLineWidth = ExtractGridLineWidth(gridHeaderFooter, "LeftBorderSplitter");
            TopGridLineWidth = ExtractGridLineWidth(gridHeaderFooter, "TopBorderSplitter");
            RightGridLineWidth = ExtractGridLineWidth(gridHeaderFooter, "RightBorderSplitter");
            BottomGridLineWidth = ExtractGridLineWidth(gridHeaderFooter, "BottomBorderSplitter");
        }
        public void ParseHeaderFooter(Grid gridHeaderFooter, int pageCount)
        {
            ParseHeaderFooterColumnWidths(gridHeaderFooter);
            ParseHeaderFooterGridLineWidths(gridHeaderFooter);

            // Row heights are summed once and passed to every row with the column count, so the
            // column widths must be parsed before this loop.
            double totalHeight = 0;
            foreach (RowDefinition row in gridHeaderFooter.RowDefinitions)
            {
                totalHeight += row.Height.Value;
            }
            FrameRows = new List<HeaderFooterRow>();
            for (int i = 0; i < gridHeaderFooter.RowDefinitions.Count; ++i)
            {
                HeaderFooterRow newRow = new HeaderFooterRow();
                newRow.ParseHeaderFooterRow(gridHeaderFooter, i, totalHeight, ColumnWidths.Count, pageCount);
                FrameRows.Add(newRow);
            }
        }


        private void GenerateHeaderFooterFramePropertiesDocx(W.Table wTable)
        {
            var frameProperties = new W.TableProperties();
            // Fixed layout keeps Word from resizing columns to their content, so the grid's widths
            // are kept.
            frameProperties.Append(new W.TableLayout() { Type = W.TableLayoutValues.Fixed });
            W.TableBorders borders = new W.TableBorders();
            // Example: a 2-pixel line gives Size 12, i.e. 1.5 points.
            if (!Double.IsNaN(LeftGridLineWidth))
            {
                borders.Append(new W.LeftBorder()
                {
                    Val = W.BorderValues.Single,
                    Color = "000000",
                    Size = (uint)(LeftGridLineWidth * 6), //Border size is in eighths of a point and a pixel is 0.75 point, so multiply by 6
                    Space = 0
                });
            }
            if (!Double.IsNaN(TopGridLineWidth))
            {
                borders.Append(new W.TopBorder()
                {
                    Val = W.BorderValues.Single,
                    Color = "000000",
                    Size = (uint)(TopGridLineWidth * 6),
                    Space = 0
                });
            }
            if (!Double.IsNaN(RightGridLineWidth))
            {
                borders.Append(new W.RightBorder()
                {
                    Val = W.BorderValues.Single,
                    Color = "000000",
                    Size = (uint)(RightGridLineWidth * 6),
                    Space = 0
                });
            }
            if (!Double.IsNaN(BottomGridLineWidth))
            {
                borders.Append(new W.BottomBorder()
                {
                    Val = W.BorderValues.Single,
                    Color = "000000",
                    Size = (uint)(BottomGridLineWidth * 6),
                    Space = 0
                });
            }
            // Borders go before the layout element because the schema orders table borders ahead
            // of table layout in table properties; an empty borders element is left out.
            if (borders.ChildElements.Count > 0)
            {
                frameProperties.PrependChild(borders);
            }
            wTable.Append(frameProperties);
        }

        private void GenerateHeaderFooterColumnDocx(W.Table wTable)
        {
            W.TableGrid columnToFrame = new W.TableGrid();
            foreach (double width in ColumnWidths)
            {
                // Example: a 200-wide column becomes 3000 twips.
                columnToFrame.Append(new W.GridColumn()
                {
                    Width = Helper.ToInvariantString(width * 15), //column width should be in twips so must multiply it by 15
                });
            }
            wTable.Append(columnToFrame);
        }
        public void GenerateHeaderFooterDocx(DocumentFormat.OpenXml.OpenXmlPartRootElement partRootHeaderFooter)
        {
            W.Table wTable = new W.Table();
            // Properties, then the column grid, then rows: the order Word requires inside a table.
            GenerateHeaderFooterFramePropertiesDocx(wTable);
            GenerateHeaderFooterColumnDocx(wTable);
            List<FrameColumnInfo> listCellInfo = new List<FrameColumnInfo>();
            // One zeroed entry per column, shared by all rows, so a vertical merge or span
            // recorded by a cell in one row is visible when later rows are generated.
            foreach (double width in ColumnWidths)
            {
                FrameColumnInfo cellInfo = new FrameColumnInfo()
                {
                    RowSpanCount = 0,
                    ColumnSpan = 0
                };
                listCellInfo.Add(cellInfo);
            }
            foreach (HeaderFooterRow wRow in FrameRows)
            {
                wRow.GenerateHeaderFooterRowDocx(wTable, listCellInfo);
            }

            partRootHeaderFooter.Append(wTable);
        }
    }
}
