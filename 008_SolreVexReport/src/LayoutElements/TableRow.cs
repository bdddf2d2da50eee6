/*
 * Abstract base for a table row in a layout: ParseRow reads the row's style and highlight
 * condition. The Generate methods emit the row for XAML, WPF flow documents, the Fx model, XLSX
 * and DOCX by creating a row element and delegating each cell to its TableCell. Rows pass the
 * style and highlight state on to their cells through iterTable.Heritage. The XLSX and DOCX
 * methods also update per-column span lists owned by the caller, so rows must be generated in
 * order with the same lists for merged cells to line up.
 */
using System.Collections.Generic;
using System.Windows.Documents;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using SolreVex.Report.Fx;
using SolreVex.Report.Utils;
using System;
using DocumentFormat.OpenXml.Spreadsheet;
using SolreVex.Report.Docx;
using SolreVex.Report.Xlsx;
using Helper = SolreVex.Report.Xlsx.Helper;
using SolreVex.Report.Tools;
using SolreVex.Utensils;
using Style = DocumentFormat.OpenXml.Wordprocessing.Style;
using Facility = SolreVex.Report.Utils.Facility;

namespace SolreVex.Report.LayoutElements
{
    /// <summary>
    ///   The table row class
    /// </summary>
    internal abstract class TableRow
    {
        /// <summary>
        /// Gets or sets the row cells.
        /// </summary>
        /// <value>
        /// The row cells.
        /// </value>
        public List<TableCell> RowCells { get; set; }

        /// <summary>
        /// Gets or sets the row style.
        /// </summary>
        /// <value>
        /// The row style.
        /// </value>
        public string RowStyle { get; set; }

        /// <summary>
        /// Gets or sets the is highlighted.
        /// </summary>
        /// <value>
        /// The is highlighted.
        /// </value>
        public string IsHighlighted { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TableRow"/> class.
        /// </summary>
        public TableRow()
        {
            // Starts empty, so generation loops simply produce no cells for a row that has none.
            RowCells = new List<TableCell>();
        }

        /// <exclude/>
        public virtual void ParseRow(XmlNode nodeTableRow)
        {
            // A null node leaves every property at its default.
            if (nodeTableRow == null) return;

            if (nodeTableRow.Attributes["Style"] != null)
            {
                string key = nodeTableRow.Attributes["Style"].Value;
                // A key that suits Paragraph is kept as is. Otherwise, an associated text-element
                // style is registered and its returned key is used. Any other key clears RowStyle,
                // and an absent attribute leaves it unchanged.
                if (StyleResourceHelper.HasSuitableTargetType(key, "Paragraph"))
                {
                    RowStyle = key;
                }
                else if (StyleResourceHelper.HasAssociatedStyleForTextElement(key))
                {
                    RowStyle = StyleResourceHelper.AddStyleForTextElement(key);
                }
                else
                {
                    RowStyle = null;
                }
            }

            if (nodeTableRow.Attributes["IsHighlighted"] != null)
            {
                // Stored as a condition string and evaluated against each data row during
                // generation.
                IsHighlighted = nodeTableRow.Attributes["IsHighlighted"].Value;
            }
        }

        /// <exclude/>
        public virtual void GenerateRow(XElement nodeTableContentRowGroup, DataIterator iterTable)
        {
            // Created in the WPF presentation XAML namespace so that it parses as a flow-document
            // TableRow.
            XElement nodeTableRow = new XElement((XNamespace)"http://schemas.microsoft.com/winfx/2006/xaml/presentation" + "TableRow");

            if (!string.IsNullOrEmpty(RowStyle))
            {
                nodeTableRow.Add(new XAttribute("Style", RowStyle));
            }
            // Heritage.Style is overwritten even when RowStyle is null or empty, so a style from
            // an earlier row does not carry over to these cells.
            iterTable.Heritage.Style = RowStyle;

            // The highlight colours come from the page configuration, and each is applied only
            // when its Use flag is set.
            if (IsHighlighted != null && Facility.EvaluateCondition(IsHighlighted, iterTable.RtmlIter))
            {
                if (App.DataModel.Configuration.PageConfig.UseHighlightBackground)
                {
                    nodeTableRow.Add(new XAttribute("Background", App.DataModel.Configuration.PageConfig.HighlightBackground));
                }
                if (App.DataModel.Configuration.PageConfig.UseHighlightForeground)
                {
                    nodeTableRow.Add(new XAttribute("Foreground", App.DataModel.Configuration.PageConfig.HighlightForeground));
                }
            }
            
            GenerateRowCells(nodeTableRow, iterTable);

            nodeTableContentRowGroup.Add(nodeTableRow);
        }

        /// <exclude/>
        protected virtual void GenerateRowCells(XElement nodeTableRow, DataIterator iterTable)
        {
            foreach (TableCell tableCell in RowCells)
            {
                tableCell.GenerateCell(nodeTableRow, iterTable);
            }
        }

        /// <exclude/>
        public virtual void GenerateRow(System.Windows.Documents.TableRowGroup tableContentRowGroup, DataIterator iterTable)
        {
            System.Windows.Documents.TableRow tableRow = new System.Windows.Documents.TableRow();
            if (!string.IsNullOrEmpty(RowStyle))
            {
                string styleKey = StyleResourceHelper.ExtractKey(RowStyle);
                if (Flags.UseDynamicStyleResource)
                {
                    // Depending on the flag, the style is bound as a dynamic resource reference or
                    // looked up once and assigned directly.
                    tableRow.SetResourceReference(System.Windows.FrameworkContentElement.StyleProperty, styleKey);
                }
                else
                {
                    tableRow.Style = FlowDocumentHelper.GetResourceStyle(styleKey);
                }
            }
            iterTable.Heritage.Style = RowStyle;

            if (IsHighlighted != null && Facility.EvaluateCondition(IsHighlighted, iterTable.RtmlIter))
            {
                if (App.DataModel.Configuration.PageConfig.UseHighlightBackground)
                {
                    // The configured colour strings are parsed by the WPF ColorConverter into
                    // solid brushes.
                    var brush = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(App.DataModel.Configuration.PageConfig.HighlightBackground);
                    tableRow.Background = new System.Windows.Media.SolidColorBrush(brush);
                }
                if (App.DataModel.Configuration.PageConfig.UseHighlightForeground)
                {
                    var brush = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(App.DataModel.Configuration.PageConfig.HighlightForeground);
                    tableRow.Foreground = new System.Windows.Media.SolidColorBrush(brush);
                }
            }

            GenerateRowCells(tableRow, iterTable);
            tableContentRowGroup.Rows.Add(tableRow);
        }
        
        /// <exclude/>
        protected virtual void GenerateRowCells(System.Windows.Documents.TableRow tableRow, DataIterator iterTable)
        {
            // The cell list is grown once to the number of cells before they are added.
            if (tableRow.Cells.Capacity < RowCells.Count)
            {
                tableRow.Cells.Capacity = RowCells.Count;
            }
            foreach (TableCell tableCell in RowCells)
            {
                tableCell.GenerateCell(tableRow, iterTable);
            }
        }

        /// <exclude/>
        public virtual void GenerateFxRow(Fx.Builder builder, Fx.TableRowGroup tableContentRowGroup, DataIterator iterTable)
        {
            Fx.TableRow tableRow = new Fx.TableRow();
            if (!string.IsNullOrEmpty(RowStyle))
            {
                string styleKey = StyleResourceHelper.ExtractKey(RowStyle);
                tableRow.Style = builder.GetResourceStyle(styleKey);
                // Unlike the other paths, this sets Heritage.Style only when a style exists, so an
                // earlier value persists otherwise.
                iterTable.Heritage.Style = RowStyle;
            }
            if (IsHighlighted != null)
            {
                // The Fx row stores only the evaluated flag; its colours are not set here.
                bool isHighlighted = Facility.EvaluateCondition(IsHighlighted, iterTable.RtmlIter);
                tableRow.IsHighlighted = isHighlighted;
            }

            GenerateFxRowCells(builder, tableRow, iterTable);

            tableContentRowGroup.Rows.Add(tableRow);
        }

        /// <exclude/>
        protected virtual void GenerateFxRowCells(Builder builder, Fx.TableRow tableRow, DataIterator iterTable)
        {
            if (tableRow.Cells.Capacity < RowCells.Count)
            {
                tableRow.Cells.Capacity = RowCells.Count;
            }
            foreach (TableCell tableCell in RowCells)
            {
                tableCell.GenerateFxCell(builder, tableRow, iterTable);
            }
        }

        /// <exclude/>
        public void GenerateXlsxTableRow2(SheetData sheetData, DataIterator iterTable, int startRowIndex, int tableColumnCount, List<string> mergeCellIndexRanges, List<int> remainingSpannedRowsOfColumn)
        {
            // Walks the table's columns by 0-based index while consuming RowCells in order. A
            // column whose remainingSpannedRowsOfColumn entry is positive is still covered by a
            // merged cell from an earlier row. It gets no cell, and its counter drops by one.
            var row = new Row();

            // Append the row to the sheetData
            sheetData.Append(row);

            // Create cells.
            int currentColumnIndex = 0; // 从0开始
            int currentRowCellsIndex = 0; // 从0开始， 当前是RowCells中的第n个元素
            while (currentColumnIndex < tableColumnCount)
            {

                if (remainingSpannedRowsOfColumn[currentColumnIndex] > 0)
                {
                    remainingSpannedRowsOfColumn[currentColumnIndex] -= 1;
                    currentColumnIndex += 1;
                    continue;
                }

                // Once RowCells runs out, any columns still remaining get no cells.
                if (currentRowCellsIndex >= RowCells.Count)
                    break;

                var worksheet = sheetData.Parent as Worksheet; // Worksheet 是 SheetData的父类，无需避免异常。
                // Each cell is placed at startRowIndex and the current 0-based column, with a
                // string cell type.
                RowCells[currentRowCellsIndex].GenerateXlsxTableCell2(worksheet.WorksheetPart, row, iterTable, startRowIndex, currentColumnIndex, CellValues.String);

                var cellRowSpan = RowCells[currentRowCellsIndex].RowSpan;
                var cellColumnSpan = RowCells[currentRowCellsIndex].ColumnSpan;
                if (cellRowSpan > 1 || cellColumnSpan > 1)
                {
                    var columnTo = cellColumnSpan > 1 ? currentColumnIndex + cellColumnSpan - 1 : currentColumnIndex;
                    var rowTo = cellRowSpan > 1 ? startRowIndex + cellRowSpan - 1 : startRowIndex;
                    // For example, a cell with RowSpan 3 and ColumnSpan 2 at column 1 and row 5
                    // records a merge from column index 1, row 5 to column index 2, row 7. It also
                    // sets the counters for columns 1 and 2 to 2, so the next two rows skip both
                    // columns.
                    var mergeCellIndexRange = Helper.CalculateColumnIndex(currentColumnIndex) + startRowIndex + ":" + Helper.CalculateColumnIndex(columnTo) + rowTo;
                    mergeCellIndexRanges.Add(mergeCellIndexRange);
                    if (cellRowSpan > 1)
                    {
                        if (cellColumnSpan > 1)
                        {
                            for (int i = currentColumnIndex; i <= columnTo; i++)
                            {
                                remainingSpannedRowsOfColumn[i] = cellRowSpan - 1;
                            }
                        }
                        else
                        {
                            remainingSpannedRowsOfColumn[currentColumnIndex] = cellRowSpan - 1;
                        }
                    }
                }
                if (cellColumnSpan > 1)
                {
                    // Horizontally covered columns are skipped by advancing past the whole span.
                    currentColumnIndex += cellColumnSpan;
                }
                else
                {
                    currentColumnIndex += 1;
                }

                currentRowCellsIndex += 1;
            }
        }

        /// <exclude/>
        public virtual DocumentFormat.OpenXml.Wordprocessing.TableRow GenerateDocxRow(DocumentFormat.OpenXml.Wordprocessing.Table wTable, DataIterator iterTable,
            List<int> rowSpanCellIndices, List<int> columnSpanCellIndices)
        {
            // rowSpanCellIndices holds, per column, the number of rows still covered by a vertical
            // merge from above. columnSpanCellIndices holds the number of extra columns that merge
            // covers. Both lists are kept across rows by the caller.
            var wTableRow = new DocumentFormat.OpenXml.Wordprocessing.TableRow();

            int currentColumnIndex = 0; // 从0开始
            int currentRowCellsIndex = 0; // 从0开始， 当前是RowCells中的第n个元素

            while (currentColumnIndex < rowSpanCellIndices.Count)
            {
                if (rowSpanCellIndices[currentColumnIndex] > 0)
                {
                    // A covered column gets an empty placeholder cell spanning columnSpan + 1
                    // columns. The walk then jumps past all of those columns. Once the row count
                    // reaches 0, the column span is cleared as well.
                    wTableRow.Append(Docx.Helper.GenerateEmptyDocxTableCell(columnSpanCellIndices[currentColumnIndex] + 1));
                    int spannedColumns = columnSpanCellIndices[currentColumnIndex];
                    rowSpanCellIndices[currentColumnIndex]--;
                    if (rowSpanCellIndices[currentColumnIndex] == 0)
                    {
                        columnSpanCellIndices[currentColumnIndex] = 0; // 整列都设为0
                    }

                    // 跳过已合并的列
                    currentColumnIndex += spannedColumns + 1;
                }
                else
                {
                    if (currentRowCellsIndex >= RowCells.Count)
                        break;

                    // Runs before each cell so that the highlight and style in Heritage reflect
                    // this row.
                    InheritProperties(iterTable);
                    RowCells[currentRowCellsIndex].GenerateDocxCell(wTableRow, iterTable);

                    int rowSpan = RowCells[currentRowCellsIndex].RowSpan;
                    int colSpan = RowCells[currentRowCellsIndex].ColumnSpan;

                    if (rowSpan > 0)
                    {
                        // For example, a cell with RowSpan 2 and ColumnSpan 3 at column 0 sets the
                        // counters to 1 and 2 and moves to column 3. In the next row, column 0
                        // gets an empty cell spanning 3 columns, and both counters reset to 0.
                        rowSpanCellIndices[currentColumnIndex] = rowSpan - 1;
                        if (colSpan > 0)
                        {
                            columnSpanCellIndices[currentColumnIndex] = colSpan - 1; // 沿用原始元素(从元素右侧开始算)计算的
                        }
                    }

                    // 跳过被合并的列
                    if (colSpan > 1)
                    {
                        currentColumnIndex += colSpan;
                    }
                    else
                    {
                        currentColumnIndex++;
                    }

                    currentRowCellsIndex += 1;
                }
            }
            wTable.Append(wTableRow);
            return wTableRow;
        }

        /// <exclude/>
        public List<System.Windows.TextAlignment> GatherCellContentAlignment()
        {
            // Returns one alignment per entry in RowCells in their order, without regard to column
            // spans.
            var result = new List<System.Windows.TextAlignment>();
            foreach (TableCell tableCell in RowCells)
            {
                result.Add(tableCell.CellContentAlignment);
            }
            return result;
        }

        /// <exclude/>
        protected void InheritProperties(DataIterator iterTable)
        {
            // The highlight flag is reset first so that one row's highlight does not leak into the
            // next. The style is replaced only when this row has one.
            iterTable.Heritage.IsHighlighted = false;
            if (IsHighlighted != null)
            {
                bool isHighlighted = Facility.EvaluateCondition(IsHighlighted, iterTable.RtmlIter);
                iterTable.Heritage.IsHighlighted = isHighlighted;
            }

            if (!string.IsNullOrEmpty(RowStyle))
            {
                iterTable.Heritage.Style = RowStyle;
            }
        }
    }
}
