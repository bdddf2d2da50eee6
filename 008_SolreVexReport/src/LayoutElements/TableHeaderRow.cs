/*
 * Turns a header row node into TableHeaderCell objects and renders the row into WPF XAML elements,
 * live WPF flow-document rows, Fx rows and DOCX rows. Each target applies the row style and
 * evaluates the IsHighlighted condition. Each cell is generated with a fresh DataIterator, and
 * that iterator's PostParseXaml entries are appended to the table iterator in cell order. The
 * tooltip grid methods walk a pair of per-column span lists that TableHeaders creates once and
 * passes to every row in turn. Those lists let the cells of a row skip the columns that
 * row-spanning cells from earlier rows still cover.
 */
using System.Collections.Generic;
using System.Printing;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Xml;
using System.Xml.Linq;
using SolreVex.Report.Fx;
using SolreVex.Report.Tools;
using SolreVex.Report.Utils;
using Facility = SolreVex.Report.Utils.Facility;
using Color = System.Windows.Media.Color;

namespace SolreVex.Report.LayoutElements
{
    /// <summary>
    /// Represents a table header row.
    /// </summary>
    internal sealed class TableHeaderRow : TableRow
    {
        #region Constructors and Destructor
        /// <summary>
        /// Initializes a new instance of the <see cref="TableHeaderRow"/> class.
        /// </summary>
        public TableHeaderRow()
            : base()
        {
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Parses the specified table header node.
        /// </summary>
        /// <param name="nodeTableHeader">The table header node.</param>
        public override void ParseRow(XmlNode nodeTableHeader)
        {
            // A null node leaves the row with no cells, so every Generate method below returns
            // without output for it.
            if (nodeTableHeader == null)
            {
                return;
            }

            // Row-level parsing is done by the base class before any cells are added.
            base.ParseRow(nodeTableHeader);

            foreach (XmlNode nodeCell in nodeTableHeader.ChildNodes)
            {
                // Every element child becomes a header cell, whatever its name, in document order;
                // text, whitespace and comment nodes are ignored.
                if (nodeCell.NodeType == XmlNodeType.Element)
                {
                    TableHeaderCell cell = new TableHeaderCell();

                    cell.ParseCell(nodeCell);
                    this.RowCells.Add(cell);
                }
            }
        }

        /// <summary>
        /// Generates the table row.
        /// </summary>
        /// <param name="nodeTableHeaderRowGroup">The table header row group node.</param>
        public override void GenerateRow(XElement nodeTableHeaderRowGroup, DataIterator iterTable)
        {
            // A row with no cells produces no TableRow element at all.
            if (this.RowCells.Count == 0)
            {
                return;
            }

            XElement nodeTableRow = new XElement((XNamespace)"http://schemas.microsoft.com/winfx/2006/xaml/presentation" + "TableRow");

            if (!string.IsNullOrEmpty(this.RowStyle))
            {
                nodeTableRow.Add(new XAttribute("Style", this.RowStyle));
            }

            // Highlighting applies only when an IsHighlighted condition exists and evaluates true
            // against the table iterator's RtmlIter. The two configuration flags then decide on
            // their own whether background, foreground, both or neither are set. In this XAML path
            // the configured colour strings are written as raw attribute values.
            if ((this.IsHighlighted != null) && Facility.EvaluateCondition(this.IsHighlighted, iterTable.RtmlIter))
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

            this.GenerateRowCells(nodeTableRow, iterTable);
            nodeTableHeaderRowGroup.Add(nodeTableRow);
        }

        /// <summary>
        /// Generates the table row.
        /// </summary>
        /// <param name="tableHeaderRowGroup">The table header row group.</param>
        public override void GenerateRow(System.Windows.Documents.TableRowGroup tableHeaderRowGroup, DataIterator iterTable)
        {
            if (this.RowCells.Count == 0)
            {
                return;
            }

            System.Windows.Documents.TableRow tableRow = new System.Windows.Documents.TableRow();
            if (!string.IsNullOrEmpty(this.RowStyle))
            {
                // The RowStyle selector is reduced to a resource key. With dynamic resources, WPF
                // resolves the key later and follows changes to the resource; otherwise the style
                // is looked up once here and assigned directly.
                string key = StyleResourceHelper.ExtractKey(this.RowStyle);

                if (Flags.UseDynamicStyleResource)
                {
                    tableRow.SetResourceReference(FrameworkContentElement.StyleProperty, key);
                }
                else
                {
                    tableRow.Style = FlowDocumentHelper.GetResourceStyle(key);
                }
            }

            if ((this.IsHighlighted != null) && Facility.EvaluateCondition(this.IsHighlighted, iterTable.RtmlIter))
            {
                if (App.DataModel.Configuration.PageConfig.UseHighlightBackground)
                {
                    // Unlike the XAML path, the configured colour string must be parsed here, and
                    // ColorConverter throws for text it cannot convert.
                    Color color = (Color)ColorConverter.ConvertFromString(App.DataModel.Configuration.PageConfig.HighlightBackground);
                    tableRow.Background = new SolidColorBrush(color);
                }
                if (App.DataModel.Configuration.PageConfig.UseHighlightForeground)
                {
                    Color color = (Color)ColorConverter.ConvertFromString(App.DataModel.Configuration.PageConfig.HighlightForeground);
                    tableRow.Foreground = new SolidColorBrush(color);
                }
            }

            this.GenerateRowCells(tableRow, iterTable);
            tableHeaderRowGroup.Rows.Add(tableRow);
        }

        /// <summary>
        /// Generates the table row.
        /// </summary>
        /// <param name="tableHeaderRowGroup">The table header row group.</param>
        public override void GenerateFxRow(Builder builder, Fx.TableRowGroup tableHeaderRowGroup, DataIterator iterTable)
        {
            if (this.RowCells.Count == 0)
            {
                return;
            }

            // Unlike the WPF paths, the Fx row only records whether it is highlighted, without
            // building brushes.
            Fx.TableRow tableRow = new Fx.TableRow();
            if (!string.IsNullOrEmpty(this.RowStyle))
            {
                string key = StyleResourceHelper.ExtractKey(this.RowStyle);
                tableRow.Style = builder.GetResourceStyle(key);

                // The row style is written into the iterator's heritage, replacing any group style
                // the caller set. GenerateFxRowCells then copies it into every cell's iterator, so
                // the cells inherit the row style.
                iterTable.Heritage.Style = this.RowStyle;
            }

            // The flag is stored whenever a condition exists, so a false result is recorded as
            // well as a true one.
            if (this.IsHighlighted != null)
            {
                bool highlight = Facility.EvaluateCondition(this.IsHighlighted, iterTable.RtmlIter);
                tableRow.IsHighlighted = highlight;
            }

            this.GenerateFxRowCells(builder, tableRow, iterTable);
            tableHeaderRowGroup.Rows.Add(tableRow);
        }

        /// <summary>
        /// Generates the row cells.
        /// </summary>
        /// <param name="nodeTableRow">The table row node.</param>
        /// <param name="iterTable">The table iterator.</param>
        protected override void GenerateRowCells(XElement nodeTableRow, DataIterator iterTable)
        {
            foreach (TableCell cell in this.RowCells)
            {
                // Each cell gets its own iterator; afterwards only its PostParseXaml list is
                // merged back into the table iterator.
                DataIterator iterCell = new DataIterator();

                cell.GenerateCell(nodeTableRow, iterCell);
                iterTable.PostParseXaml.AddRange(iterCell.PostParseXaml);
            }
        }

        /// <summary>
        /// Generates the row cells.
        /// </summary>
        /// <param name="tableRow">The table header row.</param>
        /// <param name="iterTable">The table iterator.</param>
        protected override void GenerateRowCells(System.Windows.Documents.TableRow tableRow, DataIterator iterTable)
        {
            foreach (TableCell cell in this.RowCells)
            {
                // This follows the same pattern as the XAML overload: a fresh iterator per cell,
                // whose PostParseXaml entries are appended to the table iterator.
                DataIterator iterCell = new DataIterator();

                cell.GenerateCell(tableRow, iterCell);
                iterTable.PostParseXaml.AddRange(iterCell.PostParseXaml);
            }
        }

        /// <summary>
        /// Generates the row cells.
        /// </summary>
        /// <param name="tableRow">The table row.</param>
        /// <param name="iterTable">The table iterator.</param>
        protected override void GenerateFxRowCells(Builder builder, Fx.TableRow tableRow, DataIterator iterTable)
        {
            foreach (TableCell cell in this.RowCells)
            {
                DataIterator iterCell = new DataIterator();
                // Only the Fx path passes the inherited style down to the cell iterator; the XAML
                // and WPF cell iterators start with no heritage.
                iterCell.Heritage.Style = iterTable.Heritage.Style;

                cell.GenerateFxCell(builder, tableRow, iterCell);
                iterTable.PostParseXaml.AddRange(iterCell.PostParseXaml);
            }
        }

        /// <summary>
        /// Generates the table header tooltip grid row.
        /// </summary>
        /// <param name="nodeGrid">The grid node.</param>
        /// <param name="iRowIndex">Index of the row.</param>
        /// <param name="listRowSpan">The list row span.</param>
        /// <param name="listColumnSpan">The list column span.</param>
        public void GenerateTableHeaderTooltipGridRow(XElement nodeGrid, int iRowIndex, List<int> listRowSpan, List<int> listColumnSpan)
        {
            // listRowSpan[c] counts how many more rows are still covered by a cell that started at
            // column c in an earlier row. listColumnSpan[c] holds how many extra columns that cell
            // covers beyond c. Both lists have one slot per grid column and are changed in place,
            // so the state carries on to the next row.
            int iColumnIndex = 0;
            int iCellIndex = 0;

            while (iColumnIndex < listColumnSpan.Count)
            {
                // The column is still covered from above. The walk jumps over the whole width of
                // the spanning cell and uses up one of its remaining rows. When the count reaches
                // zero the stored width is cleared, so the next row sees the column as free.
                if (listRowSpan[iColumnIndex] > 0)
                {
                    int iSkip = listColumnSpan[iColumnIndex] + 1;
                    listRowSpan[iColumnIndex]--;
                    if (listRowSpan[iColumnIndex] == 0)
                    {
                        listColumnSpan[iColumnIndex] = 0;
                    }

                    iColumnIndex += iSkip;
                }
                else
                {
                    // Once this row's cells run out, the remaining columns get no TextBlock.
                    // RowCells holds TableHeaderCell instances from ParseRow, which the cast on
                    // the next statement relies on.
                    if (iCellIndex >= this.RowCells.Count)
                    {
                        break;
                    }

                    (this.RowCells[iCellIndex] as TableHeaderCell).GenerateTableHeaderTooltipGridCell(nodeGrid, iRowIndex, iColumnIndex);

                    // Spans are read after the TextBlock is written and are only used to update
                    // the shared lists and advance the column.
                    int iRowSpan = this.RowCells[iCellIndex].RowSpan;
                    int iColumnSpan = this.RowCells[iCellIndex].ColumnSpan;

                    // The spans are stored at the cell's starting column only. For example, a cell
                    // at column 0 with RowSpan 2 and ColumnSpan 3 stores 1 and 2. In the next row,
                    // column 0 then gives iSkip 3, both slots drop to 0, and the walk resumes at
                    // column 3. A RowSpan of 1 stores 0 and blocks nothing.
                    if (iRowSpan > 0)
                    {
                        listRowSpan[iColumnIndex] = iRowSpan - 1;
                        if (iColumnSpan > 0)
                        {
                            listColumnSpan[iColumnIndex] = iColumnSpan - 1;
                        }
                    }

                    // The walk advances by the cell's width, with a minimum of one column, so the
                    // next cell starts just past it.
                    if (iColumnSpan > 1)
                    {
                        iColumnIndex += iColumnSpan;
                    }
                    else
                    {
                        iColumnIndex++;
                    }

                    iCellIndex++;
                }
            }
        }

        /// <summary>
        /// Generates the table header tooltip grid row.
        /// </summary>
        /// <param name="nodeGrid">The grid node.</param>
        /// <param name="iRowIndex">Index of the row.</param>
        /// <param name="listRowSpan">The list row span.</param>
        /// <param name="listColumnSpan">The list column span.</param>
        public void GenerateTableHeaderTooltipGridRow(System.Windows.Controls.Grid nodeGrid, int iRowIndex, List<int> listRowSpan, List<int> listColumnSpan)
        {
            // This is the same column walk as the XElement overload, applied to a live Grid. The
            // two must stay in step so both tooltip forms place cells identically.
            int iColumnIndex = 0;
            int iCellIndex = 0;

            while (iColumnIndex < listColumnSpan.Count)
            {
                if (listRowSpan[iColumnIndex] > 0)
                {
                    int iSkip = listColumnSpan[iColumnIndex] + 1;
                    listRowSpan[iColumnIndex]--;
                    if (listRowSpan[iColumnIndex] == 0)
                    {
                        listColumnSpan[iColumnIndex] = 0;
                    }

                    iColumnIndex += iSkip;
                }
                else
                {
                    if (iCellIndex >= this.RowCells.Count)
                    {
                        break;
                    }

                    (this.RowCells[iCellIndex] as TableHeaderCell).GenerateTableHeaderTooltipGridCell(nodeGrid, iRowIndex, iColumnIndex);

                    int iRowSpan = this.RowCells[iCellIndex].RowSpan;
                    int iColumnSpan = this.RowCells[iCellIndex].ColumnSpan;

                    // Here too a cell with RowSpan 1 writes 0 into listRowSpan, so later rows do
                    // not skip its column.
                    if (iRowSpan > 0)
                    {
                        listRowSpan[iColumnIndex] = iRowSpan - 1;
                        if (iColumnSpan > 0)
                        {
                            listColumnSpan[iColumnIndex] = iColumnSpan - 1;
                        }
                    }

                    if (iColumnSpan > 1)
                    {
                        iColumnIndex += iColumnSpan;
                    }
                    else
                    {
                        iColumnIndex++;
                    }

                    iCellIndex++;
                }
            }
        }
        #endregion

        #region DOCX Specific
        /// <summary>
        /// Generates the given table header row for DOCX output.
        /// </summary>
        /// <param name="wTable">The DOCX table.</param>
        /// <param name="iterTable">The table iterator.</param>
        /// <param name="rowSpanCellIndices">The row span cells' indices.</param>
        /// <param name="columnSpanCellIndices">The whole column span cells' indices.</param>
        /// <returns>Returns the DOCX table row.</returns>
        public override DocumentFormat.OpenXml.Wordprocessing.TableRow GenerateDocxRow(DocumentFormat.OpenXml.Wordprocessing.Table wTable, DataIterator iterTable,
            List<int> rowSpanCellIndices, List<int> columnSpanCellIndices)
        {
            // The base class builds the row and its cells, using and updating the shared row and
            // column span lists passed in by TableHeaders.
            DocumentFormat.OpenXml.Wordprocessing.TableRow wTableRow = base.GenerateDocxRow(wTable, iterTable, rowSpanCellIndices, columnSpanCellIndices);
            DocumentFormat.OpenXml.Wordprocessing.TableRowProperties wTableRowProperties = new DocumentFormat.OpenXml.Wordprocessing.TableRowProperties();

            // The Word table-header element marks the row to repeat at the top of each page the
            // table spans. When the constant is off, an empty TableRowProperties is still
            // appended.
            if (Constants.DocxUseTableRunningHeaders)
            {
                DocumentFormat.OpenXml.Wordprocessing.TableHeader wTableHeader = new DocumentFormat.OpenXml.Wordprocessing.TableHeader();
                wTableRowProperties.Append(wTableHeader);
            }

            wTableRow.Append(wTableRowProperties);

            return wTableRow;
        }
        #endregion
    }
}
