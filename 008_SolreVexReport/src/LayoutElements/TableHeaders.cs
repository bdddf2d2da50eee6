/*
 * Holds the rows of a table header together with a row-group style and an IsHighlighted value, all
 * read from one headers node. For XAML, WPF and Fx output, every header row is rendered into a
 * nested table, and that table is placed in a single cell spanning all columns of the outer table,
 * in its own row group. The tooltip methods add one grid row definition per header row and then
 * let each row place its cells, sharing per-column span lists across rows. XLSX and DOCX output
 * likewise hand each row a span list sized to the table's column count, so row spans carry from
 * one header row to the next.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using System.Xml;
using System.Xml.Linq;
using DocumentFormat.OpenXml.Spreadsheet;
using SolreVex.Report.Fx;
using SolreVex.Report.Tools;
using SolreVex.Report.Utils;
using System.Windows.Controls;

namespace SolreVex.Report.LayoutElements
{
    /// <summary>
    /// Represents the nested header rows of a table.
    /// </summary>
    internal sealed class TableHeaders
    {
        #region Properties
        /// <summary>
        /// Gets or sets the table header rows.
        /// </summary>
        /// <value>The table header row.</value>
        public List<TableHeaderRow> TableHeaderRows { get; set; }

        /// <summary>
        /// Gets or sets the table header style.
        /// </summary>
        /// <value>The table header style.</value>
        public string Style { get; set; }
        /// <summary>
        /// Gets or sets the is highlighted.
        /// </summary>
        /// <value>The is highlighted.</value>
        public string IsHighlighted { get; set; }
        #endregion

        #region Constructors and Destructor
        /// <summary>
        /// Initializes a new instance of the <see cref="TableHeaders"/> class.
        /// </summary>
        public TableHeaders()
        {
            // The list is created up front so that Count checks and foreach loops work even when
            // ParseHeaders returns early on a null node.
            this.TableHeaderRows = new List<TableHeaderRow>();
        }
        #endregion

        #region Public Methods and Operators
        /// <summary>
        /// Parses the specified table header node.
        /// </summary>
        /// <param name="nodeTableHeaders">The table header node.</param>
        public void ParseHeaders(XmlNode nodeTableHeaders)
        {
            // A null node returns before Style is set, so Style stays null and no rows are added.
            if (nodeTableHeaders == null)
            {
                return;
            }

            // Style defaults to the embraced HEADER key. A Style attribute replaces it only when
            // its selector targets TableRowGroup; any other selector is ignored and the default is
            // kept.
            this.Style = StyleResourceHelper.EmbraceKey("HEADER");
            if (nodeTableHeaders.Attributes["Style"] != null)
            {
                string selector = nodeTableHeaders.Attributes["Style"].Value;
                if (StyleResourceHelper.HasSuitableTargetType(selector, "TableRowGroup"))
                {
                    this.Style = selector;
                }
            }

            // The raw attribute text is stored without being evaluated.
            if (nodeTableHeaders.Attributes["IsHighlighted"] != null)
            {
                this.IsHighlighted = nodeTableHeaders.Attributes["IsHighlighted"].Value;
            }

            // Each element child becomes one header row, and document order becomes top-to-bottom
            // row order.
            foreach (XmlNode nodeHeader in nodeTableHeaders.ChildNodes)
            {
                if (nodeHeader.NodeType == XmlNodeType.Element)
                {
                    TableHeaderRow headerRow = new TableHeaderRow();

                    headerRow.ParseRow(nodeHeader);
                    this.TableHeaderRows.Add(headerRow);
                }
            }
        }

        /// <summary>
        /// Generates the xaml columns to the given table node.
        /// </summary>
        /// <param name="nodeTable">The table xaml node.</param>
        /// <param name="tableColumns">The table column.</param>
        public void GenerateHeader(XElement nodeTable, TableColumns tableColumns)
        {
            // With no header rows, the outer table gets no header row group at all.
            if (this.TableHeaderRows.Count == 0)
            {
                return;
            }

            XNamespace xnPresentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
            XElement nodeHeaderRowGroup = new XElement(xnPresentation + "TableRowGroup");
            XElement nodeHeaderRow = new XElement(xnPresentation + "TableRow");
            XElement nodeHeaderCell = new XElement(xnPresentation + "TableCell");

            // One cell spanning every outer column holds the nested header table. For example,
            // five column attributes give ColumnSpan 5.
            nodeHeaderCell.Add(new XAttribute("ColumnSpan", tableColumns.ColumnAttributes.Count));

            // Zero cell spacing and margin keep the nested table flush inside its cell. Generating
            // the same columns lets header cells line up with the body columns.
            XElement nodeHeaderTable = new XElement(xnPresentation + "Table");

            nodeHeaderTable.Add(new XAttribute("CellSpacing", 0));
            nodeHeaderTable.Add(new XAttribute("Margin", 0));
            tableColumns.GenerateColumns(nodeHeaderTable);

            XElement nodeHeaderTableRowGroup = new XElement(xnPresentation + "TableRowGroup");

            // The header style goes on the inner row group that holds the header rows, not on the
            // outer group.
            nodeHeaderTableRowGroup.Add(new XAttribute("Style", this.Style));
            foreach (TableHeaderRow tableHeaderRow in this.TableHeaderRows)
            {
                // Each row gets a new iterator rather than one from the table, so highlight
                // conditions are evaluated against that iterator.
                DataIterator iter = new DataIterator();
                tableHeaderRow.GenerateRow(nodeHeaderTableRowGroup, iter);
            }

            // The nesting is built from the inside out: rows, then nested table, then spanning
            // cell, outer row and outer row group, and finally the group is added to the outer
            // table.
            nodeHeaderTable.Add(nodeHeaderTableRowGroup);
            nodeHeaderCell.Add(nodeHeaderTable);
            nodeHeaderRow.Add(nodeHeaderCell);
            nodeHeaderRowGroup.Add(nodeHeaderRow);
            nodeTable.Add(nodeHeaderRowGroup);
        }

        /// <summary>
        /// Generates the header.
        /// </summary>
        /// <param name="table">The table flow content.</param>
        /// <param name="tableColumns">The table column.</param>
        public void GenerateHeader(System.Windows.Documents.Table table, TableColumns tableColumns)
        {
            if (this.TableHeaderRows.Count == 0)
            {
                return;
            }

            System.Windows.Documents.TableRowGroup tableHeaderRowGroup = new System.Windows.Documents.TableRowGroup();
            System.Windows.Documents.TableRow tableHeaderRow = new System.Windows.Documents.TableRow();
            System.Windows.Documents.TableCell tableHeaderCell = new System.Windows.Documents.TableCell();

            tableHeaderCell.ColumnSpan = tableColumns.ColumnAttributes.Count;

            System.Windows.Documents.Table tableHeader = new System.Windows.Documents.Table()
            {
                CellSpacing = 0,
                Margin = new Thickness(0)
            };

            tableColumns.GenerateColumns(tableHeader);

            System.Windows.Documents.TableRowGroup tableHeaderTableRowGroup = new System.Windows.Documents.TableRowGroup();
            // The same key handling as for row styles is used: a dynamic resource reference or a
            // style looked up once, depending on Flags.UseDynamicStyleResource.
            string key = StyleResourceHelper.ExtractKey(this.Style);

            if (Flags.UseDynamicStyleResource)
            {
                tableHeaderTableRowGroup.SetResourceReference(FrameworkContentElement.StyleProperty, key);
            }
            else
            {
                tableHeaderTableRowGroup.Style = FlowDocumentHelper.GetResourceStyle(key);
            }

            // The rows collection is sized once to hold every header row before any are added.
            if (tableHeaderTableRowGroup.Rows.Capacity < this.TableHeaderRows.Count)
            {
                tableHeaderTableRowGroup.Rows.Capacity = this.TableHeaderRows.Count;
            }

            foreach (TableHeaderRow tableRow in this.TableHeaderRows)
            {
                DataIterator iter = new DataIterator();
                tableRow.GenerateRow(tableHeaderTableRowGroup, iter);
            }

            tableHeader.RowGroups.Add(tableHeaderTableRowGroup);
            tableHeaderCell.Blocks.Add(tableHeader);
            tableHeaderRow.Cells.Add(tableHeaderCell);
            tableHeaderRowGroup.Rows.Add(tableHeaderRow);
            table.RowGroups.Add(tableHeaderRowGroup);
        }

        /// <summary>
        /// Generates the header.
        /// </summary>
        /// <param name="table">The table flow content.</param>
        /// <param name="tableColumns">The table column.</param>
        public void GenerateFxHeader(Builder builder, TableEntry table, TableColumns tableColumns)
        {
            if (this.TableHeaderRows.Count == 0)
            {
                return;
            }

            Fx.TableRowGroup tableHeaderRowGroup = new Fx.TableRowGroup();
            Fx.TableRow tableHeaderRow = new Fx.TableRow();
            Fx.TableCell tableHeaderCell = new Fx.TableCell();

            tableHeaderCell.ColumnSpan = tableColumns.ColumnAttributes.Count;

            HeaderTableEntry tableHeader = new HeaderTableEntry()
            {
                StyleExtractor = builder.StyleExtractor,
                CellSpacing = 0,
                Margin = new Thickness(0)
            };

            tableColumns.GenerateFxColumns(tableHeader);

            Fx.TableRowGroup tableHeaderTableRowGroup = new Fx.TableRowGroup();
            string key = StyleResourceHelper.ExtractKey(this.Style);
            // The Fx builder resolves the style key itself instead of the WPF resource lookup.
            tableHeaderTableRowGroup.Style = builder.GetResourceStyle(key);

            if (tableHeaderTableRowGroup.Rows.Capacity < this.TableHeaderRows.Count)
            {
                tableHeaderTableRowGroup.Rows.Capacity = this.TableHeaderRows.Count;
            }

            foreach (TableHeaderRow tableRow in this.TableHeaderRows)
            {
                DataIterator iter = new DataIterator();
                // Each row iterator starts with the group style as its heritage; a row that has
                // its own RowStyle replaces it in TableHeaderRow.GenerateFxRow.
                iter.Heritage.Style = this.Style;
                tableRow.GenerateFxRow(builder, tableHeaderTableRowGroup, iter);
            }

            tableHeader.RowGroups.Add(tableHeaderTableRowGroup);
            // An Fx cell holds its content through Entry.Entries, so the nested header table is
            // added there rather than to a Blocks collection.
            tableHeaderCell.Entry.Entries.Add(tableHeader);
            tableHeaderRow.Cells.Add(tableHeaderCell);
            tableHeaderRowGroup.Rows.Add(tableHeaderRow);
            table.RowGroups.Add(tableHeaderRowGroup);
        }
        #endregion

        /// <summary>
        /// Generates the tooltip after the process for generating the table header content row.
        /// </summary>
        /// <param name="iColumnCount">The column count.</param>
        public void GenerateTableHeaderTooltipGridContent(XElement nodeTableHeaderTooltipGrid, int iColumnCount)
        {
            // This adds one RowDefinition per header row; this method adds no column definitions
            // to the grid.
            XNamespace xnPresentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
            XElement nodeGridRowDefintions = new XElement(xnPresentation + "Grid.RowDefinitions");

            for (int iRowIndex = 0; iRowIndex < this.TableHeaderRows.Count; iRowIndex++)
            {
                XElement nodeRowDefintion = new XElement(xnPresentation + "RowDefinition");
                nodeGridRowDefintions.Add(nodeRowDefintion);
            }

            nodeTableHeaderTooltipGrid.Add(nodeGridRowDefintions);

            int iRowIndex1 = 0;

            // Both span lists start as zeros, one per column, and the same two lists are passed to
            // every header row. A cell spanning rows in row 0 therefore makes row 1 skip its
            // columns.
            List<int> listRowSpan = new List<int>();
            List<int> listColumnSpan = new List<int>();

            for (int iIndex = 0; iIndex < iColumnCount; iIndex++)
            {
                listRowSpan.Add(0);
                listColumnSpan.Add(0);
            }

            foreach (TableHeaderRow headerRow in this.TableHeaderRows)
            {
                // iRowIndex1 matches the position of the row in TableHeaderRows, so each header
                // row fills the grid row defined for it above.
                headerRow.GenerateTableHeaderTooltipGridRow(nodeTableHeaderTooltipGrid, iRowIndex1, listRowSpan, listColumnSpan);
                iRowIndex1++;
            }
        }


        /// <summary>
        /// Generates the tooltip after the process for generating the table header content row.
        /// </summary>
        /// <param name="iColumnCount">The column count.</param>
        public void GenerateTableHeaderTooltipGridContent(System.Windows.Controls.Grid tableHeaderTooltipGrid, int iColumnCount)
        {
            // This builds the same row definitions and column walk as the XAML overload, but on a
            // live Grid.
            for (int iRowIndex = 0; iRowIndex < this.TableHeaderRows.Count; iRowIndex++)
            {
                System.Windows.Controls.RowDefinition rowDefintion = new RowDefinition();
                tableHeaderTooltipGrid.RowDefinitions.Add(rowDefintion);
            }

            int iRowIndex1 = 0;

            List<int> listRowSpan = new List<int>();
            List<int> listColumnSpan = new List<int>();

            for (int iIndex = 0; iIndex < iColumnCount; iIndex++)
            {
                listRowSpan.Add(0);
                listColumnSpan.Add(0);
            }

            foreach (TableHeaderRow headerRow in this.TableHeaderRows)
            {
                headerRow.GenerateTableHeaderTooltipGridRow(tableHeaderTooltipGrid, iRowIndex1, listRowSpan, listColumnSpan);
                iRowIndex1++;
            }
        }


        #region XLSX Specific Member Functions
        /// <summary>
        /// Generates the given table header rows for XLSX output.
        /// </summary>
        /// <param name="sheetData">The XLSX sheet data.</param>
        /// <param name="rowOffset">The row starting index.</param>
        /// <param name="tableColumnCount">To determine the total valid columns for the content to be generated.</param>
        /// <param name="mergedCellIndexRanges">The merged cell index ranges.</param>
        /// <param name="iter">The table iterator.</param>
        public void GenerateXlsxTableHeader2(SheetData sheetData, int rowOffset, int tableColumnCount, List<string> mergedCellIndexRanges, DataIterator iter)
        {
            // Only a row-span list is needed here; each slot starts at 0, meaning no earlier cell
            // covers that column.
            List<int> rowSpanCellIndices = new List<int>();

            for (int iColumnIndex = 0; iColumnIndex < tableColumnCount; iColumnIndex++)
            {
                rowSpanCellIndices.Add(0);
            }

            for (int iRowIndex = 0; iRowIndex < this.TableHeaderRows.Count; iRowIndex++)
            {
                // Sheet rows are offset by rowOffset. For example, an offset of 3 puts header rows
                // 0, 1 and 2 on sheet rows 3, 4 and 5, and all rows share the same span list.
                this.TableHeaderRows[iRowIndex].GenerateXlsxTableRow2(sheetData, iter, iRowIndex + rowOffset, tableColumnCount, mergedCellIndexRanges, rowSpanCellIndices);
            }
        }
        #endregion

        #region DOCX Specific Member Functions
        /// <summary>
        /// Generates the given table header for DOCX output.
        /// </summary>
        /// <param name="wTable">The DOCX table.</param>
        /// <param name="tableColumnCount">The total valid columns for the content to be generated.</param>
        /// <param name="iterTable">The table iterator.</param>
        public void GenerateDocxHeader(DocumentFormat.OpenXml.Wordprocessing.Table wTable, int tableColumnCount, DataIterator iterTable)
        {
            // A table with no header rows gets no DOCX header rows.
            if (this.TableHeaderRows.Count == 0)
            {
                return;
            }

            // The lists have one slot per column and are shared by every header row, so spans
            // started in one row affect the rows below it.
            List<int> listRowSpanCellIndex = new List<int>();
            List<int> listColumnSpanCellIndex = new List<int>();

            for (int iColumnIndex = 0; iColumnIndex < tableColumnCount; iColumnIndex++)
            {
                listRowSpanCellIndex.Add(0);
                listColumnSpanCellIndex.Add(0);
            }

            foreach (TableHeaderRow tableHeaderRow in this.TableHeaderRows)
            {
                // Each header row is generated with a new iterator instead of iterTable.
                DataIterator iter = new DataIterator();
                tableHeaderRow.GenerateDocxRow(wTable, iter, listRowSpanCellIndex, listColumnSpanCellIndex);
            }
        }
        #endregion
    }
}
