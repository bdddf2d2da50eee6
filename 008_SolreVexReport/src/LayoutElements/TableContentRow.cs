/*
 * Parses an XML table row template into a list of cells and, for each data record, emits a content
 * row for one of several targets: XAML markup, a WPF FlowDocument, the Fx builder, an XLSX sheet
 * or a DOCX table. ParseRow fills RowStyle, IsHighlighted and RowCells, and every generator reads
 * them. SetColumnType must run before GenerateXlsxTableRow2, because that method looks up a column
 * kind for each cell by position. Every generator loops over iterTable.RtmlIter with do-while, so
 * the current record is written before MoveNext is first called. The iterator must therefore
 * already sit on a record when a generator is called, and it is used up when the generator
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media.TextFormatting;
using SolreVex.Report.Utils;
using System.Windows.Media;
using SolreVex.Report.TableFormat;
using DocumentFormat.OpenXml.Spreadsheet;
using DocumentFormat.OpenXml.Wordprocessing;


namespace SolreVex.Report.LayoutElements
{
    /// <summary>
    /// One template row of a table body, repeated once per data record when a document is
    /// generated.
    /// </summary>
    class TableContentRow : TableRow
    {
        public TableContentRow()
        {
        }

        /// <summary>
        /// A null node returns at once and leaves the existing row state as it was.
        /// </summary>
        public override void ParseRow(XmlNode nodeTableRow)
        {
            if (nodeTableRow == null)
            {
                return;
            }

            // A style is kept only when its target type is TableRowGroup; otherwise RowStyle
            // becomes null and the generators apply no group style. If the attribute is absent,
            // RowStyle keeps whatever value it already had.
            if (nodeTableRow.Attributes["Style"] != null)
            {
                string attribHeaderRowStyle = nodeTableRow.Attributes["Style"].Value;

                if (StyleResourceHelper.HasSuitableTargetType(attribHeaderRowStyle, "TableRowGroup"))
                {
                    RowStyle = attribHeaderRowStyle;
                }
                else
                {
                    RowStyle = null;
                }
            }

            if (nodeTableRow.Attributes["IsHighlighted"] != null)
            {
                // Stored as an unevaluated condition string; each generator evaluates it again for
                // every record.
                IsHighlighted = nodeTableRow.Attributes["IsHighlighted"].Value;
            }

            // Only element children become cells, so whitespace and comments are skipped; cell
            // order follows element order, which the XLSX path matches to columnKinds by index.
            foreach (XmlNode node in nodeTableRow.ChildNodes)
            {
                if (node.NodeType == XmlNodeType.Element)
                {
                    TableCell cell = new TableCell();
                    cell.ParseCell(node);
                    RowCells.Add(cell);
                }
            }
        }

        /// <summary>
        /// One column kind per table column, filled by SetColumnType; each call appends to the list
        /// rather than replacing it.
        /// </summary>
        private List<ColumnKind> columnKinds = new List<ColumnKind>();
        public void SetColumnType(TableColumns columns)
        {
            foreach(ColumnAttributes item in columns.ColumnAttributes)
            {
                columnKinds.Add(item.ColumnKind);
            }
        }

        /// <summary>
        /// Builds markup in the WPF presentation namespace: a single TableRowGroup with one
        /// TableRow per record, added to nodeTable once the iterator is exhausted.
        /// </summary>
        public override void GenerateRow(XElement nodeTable, DataIterator iterTable)
        {
            XNamespace ns = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
            XElement nodeTableRowGroup = new XElement(ns + "TableRowGroup");

            if (!String.IsNullOrEmpty(RowStyle))
            {
                nodeTableRowGroup.Add(new XAttribute("Style", RowStyle));
            }

            // The first row counts as odd, so records 1, 2 and 3 get ODDROW, EVENROW and ODDROW;
            // the flag only toggles while PreviewZebra is on.
            bool oddRow = true;

            do
            {
                XElement nodeTableRow = new XElement(ns + "TableRow");

                if (App.DataModel.Configuration.PageConfig.PreviewZebra)
                {
                    if (oddRow)
                    {
                        nodeTableRow.Add(new XAttribute("Style", StyleResourceHelper.EmbraceKey("ODDROW")));
                        oddRow = false;
                    }
                    else
                    {
                        nodeTableRow.Add(new XAttribute("Style", StyleResourceHelper.EmbraceKey("EVENROW")));
                        oddRow = true;
                    }
                }

                // The condition is checked against the current record, so highlighting can differ
                // from row to row; the color strings go into attributes without being parsed.
                if ((IsHighlighted != null) && Facility.EvaluateCondition(IsHighlighted, iterTable.RtmlIter))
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

                // Cells are filled before the row is added, and rows are added in record order.
                GenerateRowCells(nodeTableRow, iterTable);

                nodeTableRowGroup.Add(nodeTableRow);
            }
            while (iterTable.RtmlIter.MoveNext());

            nodeTable.Add(nodeTableRowGroup);
        }

        /// <summary>
        /// Same row logic as GenerateRow, but it builds live FlowDocument objects instead of
        /// markup.
        /// </summary>
        public void GenerateRowGroup(System.Windows.Documents.Table table, DataIterator iterTable)
        {
            System.Windows.Documents.TableRowGroup tableContentRows = new System.Windows.Documents.TableRowGroup();

            if (!String.IsNullOrEmpty(RowStyle))
            {
                string styleKey = StyleResourceHelper.ExtractKey(RowStyle);

                // With dynamic resources the style is bound by key and resolved later; otherwise
                // it is looked up straight away through FlowDocumentHelper.
                if (Flags.UseDynamicStyleResource)
                {
                    tableContentRows.SetResourceReference(FrameworkContentElement.StyleProperty, styleKey);
                }
                else
                {
                    tableContentRows.Style = SolreVex.Report.Tools.FlowDocumentHelper.GetResourceStyle(styleKey);
                }
            }

            // Capacity is set from the record count to reserve room up front; it is only ever
            // raised, never lowered.
            int numberOfRows = iterTable.RtmlIter.Count;

            if (tableContentRows.Rows.Capacity < numberOfRows)
            {
                tableContentRows.Rows.Capacity = numberOfRows;
            }

            bool oddRow = true;

            do
            {
                System.Windows.Documents.TableRow tableContentRow = new System.Windows.Documents.TableRow();

                if (App.DataModel.Configuration.PageConfig.PreviewZebra)
                {
                    if (oddRow)
                    {
                        string styleOddRow = "ODDROW";

                        if (Flags.UseDynamicStyleResource)
                        {
                            tableContentRow.SetResourceReference(FrameworkContentElement.StyleProperty, styleOddRow);
                        }
                        else
                        {
                            tableContentRow.Style = SolreVex.Report.Tools.FlowDocumentHelper.GetResourceStyle(styleOddRow);
                        }

                        oddRow = false;
                    }
                    else
                    {
                        string styleEvenRow = "EVENROW";

                        if (Flags.UseDynamicStyleResource)
                        {
                            tableContentRow.SetResourceReference(FrameworkContentElement.StyleProperty, styleEvenRow);
                        }
                        else
                        {
                            tableContentRow.Style = SolreVex.Report.Tools.FlowDocumentHelper.GetResourceStyle(styleEvenRow);
                        }

                        oddRow = true;
                    }
                }

                if ((IsHighlighted != null) && Facility.EvaluateCondition(IsHighlighted, iterTable.RtmlIter))
                {
                    if (App.DataModel.Configuration.PageConfig.UseHighlightBackground)
                    {
                        // The configured string is parsed into a Color here, so a value the
                        // converter cannot parse raises an exception, whereas the markup path
                        // writes the string unchanged.
                        System.Windows.Media.Color color = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(App.DataModel.Configuration.PageConfig.HighlightBackground);
                        tableContentRow.Background = new System.Windows.Media.SolidColorBrush(color);
                    }

                    if (App.DataModel.Configuration.PageConfig.UseHighlightForeground)
                    {
                        System.Windows.Media.Color color = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(App.DataModel.Configuration.PageConfig.HighlightForeground);
                        tableContentRow.Foreground = new System.Windows.Media.SolidColorBrush(color);
                    }
                }

                GenerateRowCells(tableContentRow, iterTable);
                tableContentRows.Rows.Add(tableContentRow);
            }
            while (iterTable.RtmlIter.MoveNext());

            table.RowGroups.Add(tableContentRows);
        }

        /// <summary>
        /// Variant for the Fx builder: styles are resolved through the builder, and highlighting is
        /// stored as a flag instead of as colors.
        /// </summary>
        public void GenerateFxRowGroup(SolreVex.Report.Fx.Builder builder, SolreVex.Report.Fx.TableEntry table, DataIterator iterTable)
        {
            SolreVex.Report.Fx.TableRowGroup tableContentRows = new SolreVex.Report.Fx.TableRowGroup();

            if (!String.IsNullOrEmpty(RowStyle))
            {
                string styleKey = StyleResourceHelper.ExtractKey(RowStyle);
                tableContentRows.Style = builder.GetResourceStyle(styleKey);
                // RowStyle is also written to iterTable.Heritage before any cell is generated, so
                // the cell generation that follows can read the row's style.
                iterTable.Heritage.Style = RowStyle;
            }

            int numberOfRows = iterTable.RtmlIter.Count;

            if (tableContentRows.Rows.Capacity < numberOfRows)
            {
                tableContentRows.Rows.Capacity = numberOfRows;
            }

            bool oddRow = true;

            do
            {
                SolreVex.Report.Fx.TableRow tableContentRow = new SolreVex.Report.Fx.TableRow();

                if (App.DataModel.Configuration.PageConfig.PreviewZebra)
                {
                    if (oddRow)
                    {
                        string styleOddRow = "ODDROW";
                        // Parity styling is stored in OddEvenRowStyle, separate from the group's
                        // Style.
                        tableContentRow.OddEvenRowStyle = builder.GetResourceStyle(styleOddRow);
                        oddRow = false;
                    }
                    else
                    {
                        string styleEvenRow = "EVENROW";
                        tableContentRow.OddEvenRowStyle = builder.GetResourceStyle(styleEvenRow);
                        oddRow = true;
                    }
                }

                // The result is stored for every record, false included, so each row carries its
                // own highlight state.
                if (IsHighlighted != null)
                {
                    bool isConditionTrue = Facility.EvaluateCondition(IsHighlighted, iterTable.RtmlIter);
                    tableContentRow.IsHighlighted = isConditionTrue;
                }
                GenerateFxRowCells(builder, tableContentRow, iterTable);
                tableContentRows.Rows.Add(tableContentRow);
            }
            while (iterTable.RtmlIter.MoveNext());

            table.RowGroups.Add(tableContentRows);
        }

        /// <summary>
        /// Each record fills as many sheet rows as the largest CellContents count among the cells.
        /// With cells holding 1, 3 and 2 contents, every record takes 3 sheet rows, so 2 records
        /// append 6 rows. If every cell is empty, no sheet rows are written, although the iterator
        /// still advances to the end.
        /// </summary>
        public void GenerateXlsxTableRow2(SheetData sheetData, DataIterator iterTable, int startRowIndex, int tableColumnCount, List<string> listMergeCellsRanges, List<int> rowSpanCellIndices)
        {
            // 1) the largest number of cell contents in the row determines how many sheet rows each record spans
            int maxCellCountInRow = 0;
            int rowCellIndex = 0;
            foreach (TableCell cell in RowCells)
            {
                maxCellCountInRow = Math.Max(maxCellCountInRow, RowCells[rowCellIndex].CellContents.Count);
                rowCellIndex++;
            }

            do
            {
                // 2) deal with a "real" RowSpan
                for (int rowCellIndex2rowSpan = 0; rowCellIndex2rowSpan < maxCellCountInRow; rowCellIndex2rowSpan++)
                {
                    Row dataRow = new Row();
                    // The row is added to sheetData before its cells are generated, so
                    // dataRow.Parent.Parent reaches the Worksheet; sheetData must already be
                    // attached to a Worksheet.
                    sheetData.Append(dataRow);

                    rowCellIndex = 0;
                    foreach (TableCell cell in RowCells)
                    {
                        CellValues dataType = CellValues.String;
                        // Cells map to columnKinds by position, so SetColumnType must have
                        // supplied at least as many columns as there are cells.
                        if (columnKinds[rowCellIndex] == ColumnKind.Number)
                        {
                            dataType = CellValues.Number;
                        }

                        Worksheet parent2 = dataRow.Parent.Parent as Worksheet;
                        // rowCellIndex2rowSpan selects which content line of the cell goes into
                        // this sheet row, and startRowIndex is the sheet row being written.
                        cell.GenerateXlsxTableCell2(parent2.WorksheetPart, dataRow, iterTable, startRowIndex, rowCellIndex, dataType, rowCellIndex2rowSpan);
                        rowCellIndex++;
                    }
                    // startRowIndex is a by-value parameter, so this increase is not visible to
                    // the caller.
                    startRowIndex++;
                }
            }
            while (iterTable.RtmlIter.MoveNext());// 3 ) one row per iteration
        }

        public override DocumentFormat.OpenXml.Wordprocessing.TableRow GenerateDocxRow(DocumentFormat.OpenXml.Wordprocessing.Table wTable, DataIterator iterTable, List<int> listRowSpanCellIndexs, List<int> listColumnSpanCellIndexs)
        {
            // A CONTENTSMALL row style switches the whole table to the small content style;
            // Single() throws unless the table has exactly one TableStyle descendant.
            if (StyleResourceHelper.ExtractKey(RowStyle) == "CONTENTSMALL")
            {
                wTable.Descendants<DocumentFormat.OpenXml.Wordprocessing.TableStyle>().Single().Val = Constants.DocxTableContentSmallStyleId;
            }

            do
            {
                DocumentFormat.OpenXml.Wordprocessing.TableRow wTableRow = new DocumentFormat.OpenXml.Wordprocessing.TableRow();

                foreach (TableCell cell in RowCells)
                {
                    // InheritProperties runs before each cell, so every cell is generated after it
                    // has been applied to the current record.
                    InheritProperties(iterTable);
                    cell.GenerateDocxCell(wTableRow, iterTable);
                }

                wTable.Append(wTableRow);
            }
            while (iterTable.RtmlIter.MoveNext());

            // Rows are appended straight to wTable, so the caller gets null instead of a row.
            return null;
        }

    }
}
