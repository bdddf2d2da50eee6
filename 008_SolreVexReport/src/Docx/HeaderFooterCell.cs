/*
 * Turns one child control of a WPF header/footer Grid into one Word table cell.
 * ParseHeaderFooterCell reads the control's grid position and spans. It converts the grid's
 * proportional row and column sizes into this cell's width and height, and reads border
 * thicknesses from GridSplitters placed in this cell or in its left and upper neighbours. It then
 * builds a paragraph or image content object sized with those dimensions.
 * GenerateHeaderFooterCellDocx later emits the cell with merge, span and vertical-alignment
 * properties, records the spans in a per-column list shared with the other rows, and appends the
 * content. Parsing must come first, since generation reads the spans, column and content it sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace SolreVex.Report.Docx
{
    class HeaderFooterCell
    {
        /// <summary>
        /// Filled by ParseHeaderFooterCell with a paragraph for a TextBox or an image for an Image
        /// control; generation appends whatever this holds to the Word cell.
        /// </summary>
        public IHeaderFooterElement Content { get; set; }

        /// <summary>
        /// Grid row and column index of the source control; these index the grid definitions while
        /// parsing and the shared per-column list while generating.
        /// </summary>
        public int Row { get; set; }
        public int Column { get; set; }

        /// <summary>
        /// Spans as read from the Grid attached properties; a span of n means this cell covers n
        /// consecutive rows or columns starting at Row or Column.
        /// </summary>
        public int RowSpan { get; set; }
        public int ColumnSpan { get; set; }

        /// <summary>
        /// Size in the grid's own Width/Height units, summed over every spanned row or column, and
        /// passed to the content so it can size itself to the cell.
        /// </summary>
        public double RowHeight { get; set; }
        public double ColumnWidth { get; set; }

        /// <summary>
        /// Each stays 0 when no matching splitter is found, becomes NaN when the matching splitter
        /// is hidden, and otherwise takes the splitter's Width (left, right) or Height (top,
        /// bottom).
        /// </summary>
        public double RightBorderThickness { get; set; }
        public double LeftBorderThickness { get; set; }
        public double BottomBorderThickness { get; set; }
        public double TopBorderThickness { get; set; }

        public void ParseHeaderFooterCell(UIElement uieContent, Grid gridHeaderFooter, int pageCount)
        {
            // Position and spans are read first because the size and border parsing below index
            // the grid with them; sizes must be known before the content is parsed since they are
            // passed to it.
            Row = Grid.GetRow(uieContent);
            RowSpan = Grid.GetRowSpan(uieContent);
            Column = Grid.GetColumn(uieContent);
            ColumnSpan = Grid.GetColumnSpan(uieContent);
            ParseColumnWidth(gridHeaderFooter);
            ParseRowHeight(gridHeaderFooter);
            ParseBorderThicknesses(gridHeaderFooter);

            if (uieContent is TextBox)
            {
                Content = new HeaderFooterParagraph();                
            }
            else if (uieContent is Image)
            {
                Content = new HeaderFooterImage();
            }
            Content.ParseHeaderFooterElement(uieContent, pageCount, ColumnWidth, RowHeight);
        }

        private void ParseColumnWidth(Grid gridHeaderFooter)
        {
            // Grid column Width values are treated as proportions, each column getting its share
            // of the grid's total Width. Example: columns 1, 2, 1 (total 4) in a 400-wide grid
            // give column 1 a width of 2 * 400 / 4 = 200.
            double totalWidth = 0;
            foreach (ColumnDefinition col in gridHeaderFooter.ColumnDefinitions)
            {
                totalWidth += col.Width.Value;
            }

            ColumnWidth = gridHeaderFooter.ColumnDefinitions[Column].Width.Value * gridHeaderFooter.Width / totalWidth;

            // Each further spanned column adds its own share; with ColumnSpan 2 from column 1 in
            // the example above, column 2 adds 1 * 400 / 4 = 100 for a total of 300.
            if (ColumnSpan > 1)
            {
                for (int i = 1; i < ColumnSpan; i++)
                {
                    ColumnWidth += gridHeaderFooter.ColumnDefinitions[Column + i].Width.Value * gridHeaderFooter.Width / totalWidth;
                }
            }
        }

        private void ParseRowHeight(Grid gridHeaderFooter)
        {
            // Same proportional rule as the column width, applied to row Height values and the
            // grid's Height.
            double totalHeight = 0;
            foreach (RowDefinition row in gridHeaderFooter.RowDefinitions)
            {
                totalHeight += row.Height.Value;
            }
            RowHeight = gridHeaderFooter.RowDefinitions[Row].Height.Value * gridHeaderFooter.Height / totalHeight;

            if (RowSpan > 1)
            {
                for (int i = 1; i < RowSpan; i++)
                {
                    RowHeight += gridHeaderFooter.RowDefinitions[Row + i].Height.Value * gridHeaderFooter.Height / totalHeight;
                }
            }
        }

        private void ParseBorderThicknesses(Grid gridHeaderFooter)
        {
            // Splitters are matched only by the Row and Column they are placed in; when several
            // match the same side, the one later in Children wins because each assignment
            // overwrites the last.
            foreach (UIElement chld in gridHeaderFooter.Children)
            {
                if (chld is GridSplitter)
                {
                    GridSplitter gridSp = chld as GridSplitter;
                    // A splitter in this cell sets the border on the side it is aligned to.
                    // Horizontal alignment is tested first, so a splitter aligned Right or Left
                    // counts as a vertical border whatever its vertical alignment.
                    if (Grid.GetRow(gridSp) == Row && Grid.GetColumn(gridSp) == Column)
                    {
                        if (gridSp.HorizontalAlignment == HorizontalAlignment.Right)
                        {
                            if(gridSp.Visibility == Visibility.Hidden)
                            {
                                RightBorderThickness = Double.NaN;
                            }
                            else
                            {
                                RightBorderThickness = gridSp.Width;
                            }
                        }
                        else if (gridSp.HorizontalAlignment == HorizontalAlignment.Left)
                        {
                            if (gridSp.Visibility == Visibility.Hidden)
                            {
                                LeftBorderThickness = Double.NaN;
                            }
                            else
                            {
                                LeftBorderThickness = gridSp.Width;
                            }
                        }
                        else if (gridSp.VerticalAlignment == VerticalAlignment.Bottom)
                        {
                            if (gridSp.Visibility == Visibility.Hidden)
                            {
                                BottomBorderThickness = Double.NaN;
                            }
                            else
                            {
                                BottomBorderThickness = gridSp.Height;
                            }
                        }
                        else if (gridSp.VerticalAlignment == VerticalAlignment.Top)
                        {
                            if (gridSp.Visibility == Visibility.Hidden)
                            {
                                TopBorderThickness = Double.NaN;
                            }
                            else
                            {
                                TopBorderThickness = gridSp.Height;
                            }
                        }
                    }
                    else if (Grid.GetRow(gridSp) == Row && Grid.GetColumn(gridSp) == Column - 1)
                    {
                        if (gridSp.HorizontalAlignment == HorizontalAlignment.Right)
                        {
                            if (gridSp.Visibility == Visibility.Hidden)
                            {
                                LeftBorderThickness = Double.NaN;
                            }
                            else
                            {
                                LeftBorderThickness = gridSp.Width;
                            }
                        }
                    }
                    else if (Grid.GetRow(gridSp) == Row - 1 && Grid.GetColumn(gridSp) == Column)
                    {
                        if (gridSp.VerticalAlignment == VerticalAlignment.Bottom)
                        {
                            if (gridSp.Visibility == Visibility.Hidden)
                            {
                                TopBorderThickness = Double.NaN;
                            }
                            else
                            {
                                TopBorderThickness = gridSp.Height;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// listCellInfo has one entry per grid column and is shared across all rows of the frame;
        /// columnIndex is the caller's position in that list and is moved past the columns this
        /// cell covers.
        /// </summary>
        public W.TableCell GenerateHeaderFooterCellDocx(List<FrameColumnInfo> listCellInfo,ref int columnIndex)
        {
            var newTableCell = new W.TableCell();
            var newTablecellProperties = new W.TableCellProperties();

            // Starts a vertical merge and stores in this column's entry how many rows below still
            // belong to it, e.g. RowSpan 3 stores 2.
            if (RowSpan > 0)
            {
                newTablecellProperties.Append(new W.VerticalMerge() { Val = W.MergedCellValues.Restart });
                listCellInfo[Column].RowSpanCount = RowSpan - 1;
            }

            // GridSpan makes the cell cover ColumnSpan grid columns; adding ColumnSpan - 1 moves
            // the caller onto the last covered column, e.g. a span of 3 starting at index 1 leaves
            // it at 3.
            if (ColumnSpan > 0)
            {
                newTablecellProperties.Append(new W.GridSpan() { Val = ColumnSpan });
                listCellInfo[Column].ColumnSpan = ColumnSpan;
                columnIndex += (ColumnSpan - 1);
            }

            if (Content is HeaderFooterParagraph)
            {
                // Cell alignment follows the paragraph's: Bottom and Top map directly, and any
                // other value, such as Center or Stretch, maps to Center.
                W.TableCellVerticalAlignment cellVerAlign = new W.TableCellVerticalAlignment();
                VerticalAlignment paraVerticalAlign = ((HeaderFooterParagraph)Content).ParagraphVerticalAlignment;
                if (VerticalAlignment.Bottom == paraVerticalAlign)
                {
                    cellVerAlign.Val = W.TableVerticalAlignmentValues.Bottom;
                }
                else if (VerticalAlignment.Top == paraVerticalAlign)
                {
                    cellVerAlign.Val = W.TableVerticalAlignmentValues.Top;
                }
                else
                {
                    cellVerAlign.Val = W.TableVerticalAlignmentValues.Center;
                }
                newTablecellProperties.Append(cellVerAlign);
            }
            else if(Content is HeaderFooterImage)
            {
                // Images are always centered vertically in their cell.
                newTablecellProperties.Append(new W.TableCellVerticalAlignment() { Val = W.TableVerticalAlignmentValues.Center });
            }

            newTableCell.Append(newTablecellProperties);

            // Properties are appended before the content because Word expects the cell properties
            // as the first child of a cell.
            Content.AppendToTableCell(newTableCell);
            // A Word table cell must contain at least one paragraph, so an empty one is added when
            // the content produced none.
            if (Helper.SearchChildElement(newTableCell, "p") == null)
            {
                W.Paragraph nullParagraph = new W.Paragraph();
                newTableCell.Append(nullParagraph);
            }
            return newTableCell;
        }
    }
}
