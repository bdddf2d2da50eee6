/*
 * Turns a static table from a layout node into several outputs: XAML text, WPF flow-document
 * blocks, Fx builder entries, a Word table and spreadsheet rows. ReadLayoutNode must run first; it
 * fills the table style, the row-group style, the binding expression, the column definitions and
 * the StaticTableRow list that every generator reads. Each generator resolves the binding against
 * the caller's data position into a new DataIterator and lets each row write itself in order. The
 * XAML, WPF and Fx paths then copy deferred actions collected on that iterator back to the
 * caller's iterator.
 */
using DocumentFormat.OpenXml.Spreadsheet;
using DocumentFormat.OpenXml.Wordprocessing;
using SolreVex.Report.Fx;
using SolreVex.Report.Tools;
using SolreVex.Report.TableFormat;
using SolreVex.Report.Utils;
using SolreVex.Report.Xlsx;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using Paragraph = DocumentFormat.OpenXml.Wordprocessing.Paragraph;
using Table = DocumentFormat.OpenXml.Wordprocessing.Table;
using TableProperties = DocumentFormat.OpenXml.Wordprocessing.TableProperties;
using TableStyle = DocumentFormat.OpenXml.Wordprocessing.TableStyle;
using Facility = SolreVex.Report.Utils.Facility;

namespace SolreVex.Report.LayoutElements
{
    /// <summary>
    /// Static table in a .Report file. 
    /// Implements IContent.
    /// </summary>
    sealed class StaticTable : IContent
    {
        /// <summary> Data binding expression </summary>
        public string DataBindingXPathExpression { get; set; }
        /// <summary> General Style </summary>
        public string Style { get; set; }
        /// <summary> Tablerows Style </summary>
        public string RowsStyle { get; set; }
        /// <summary> Table rows </summary>
        public List<StaticTableRow> TableRows { get; set; }
        /// <summary> Table header </summary>
        public TableColumns TableColumns { get; set; }

        /// <summary>
        /// Both collections start empty. ReadLayoutNode can then add to them directly, and every
        /// generator can loop over them even when the layout defined no columns or rows.
        /// </summary>
        public StaticTable()
        {
            this.TableColumns = new TableColumns();
            this.TableRows = new List<StaticTableRow>();
        }

        /// <summary>
        /// Reads the Table node's attributes and its Table.Columns and Table.Rows children. A null
        /// node returns at once and leaves the table with no style, no binding, no columns and no
        /// rows.
        /// </summary>
        public void ReadLayoutNode(XmlNode nodeTable)
        {
            if (nodeTable == null)
            {
                return;
            }

            if (nodeTable.Attributes["Style"] != null)
            {
                string style = nodeTable.Attributes["Style"].Value;
                // The Style attribute is kept only if HasSuitableTargetType accepts it for
                // "Table". Otherwise Style is reset to null, so the table is generated without a
                // table style.
                if (StyleResourceHelper.HasSuitableTargetType(style, "Table"))
                {
                    this.Style = style;
                }
                else
                {
                    this.Style = null;
                }

            }

            // The ItemsSource value becomes the XPath expression that the generators evaluate
            // against the caller's data position.
            if (nodeTable.Attributes["ItemsSource"] != null)
            {
                this.DataBindingXPathExpression = nodeTable.Attributes["ItemsSource"].Value;
            }

            foreach(XmlNode nodeTableRowsColumns in nodeTable.ChildNodes)
            {
                // Children are matched by exact name, and any other child is ignored.
                if (nodeTableRowsColumns.Name == "Table.Columns")
                {
                    this.TableColumns.ParseColumns(nodeTableRowsColumns);
                }

                if (nodeTableRowsColumns.Name == "Table.Rows")
                {
                    // A Table.Rows element without a Style attribute is logged and then throws,
                    // which ends the parse. A Style whose target type is not TableRowGroup is
                    // skipped without a message, and RowsStyle keeps its previous value.
                    if (nodeTableRowsColumns.Attributes["Style"] != null)
                    {
                        string style = nodeTableRowsColumns.Attributes["Style"].Value;
                        if (StyleResourceHelper.HasSuitableTargetType(style, "TableRowGroup"))
                        {
                            this.RowsStyle = style;
                        }
                    }
                    else
                    {
                        App.DebugInfo(string.Format("Error: No style setting for static table in Table.Rows tag."));
                        throw new Exception("Error: No style setting for static table in Table.Rows tag.");
                    }
                    

                    // Only children named TableRow become rows; each is parsed by ParseRow and
                    // kept in document order. Rows from several Table.Rows elements end up in the
                    // same list.
                    foreach (XmlNode nodeTableRow in nodeTableRowsColumns.ChildNodes)
                    {
                        if (nodeTableRow.Name == "TableRow")
                        {
                            StaticTableRow tableRow = new StaticTableRow();
                            tableRow.ParseRow(nodeTableRow);
                            this.TableRows.Add(tableRow);
                        }
                    }
                }
            }

            // Missing columns or rows only produce warnings, and the table is still generated.
            if (this.TableColumns.ColumnAttributes.Count == 0)
            {
                App.DebugInfo(string.Format("Warning: no table columns."));
            }
            if (this.TableRows.Count == 0)
            {
                App.DebugInfo(string.Format("Warning: no static table rows."));
            }
        }
        
        /// <summary>
        /// The binding counts as resolved when there is no expression, or when EasyParseXPath
        /// returns a result for it at the iterator's current data position.
        /// </summary>
        public bool IsBindingResolved(bool doRecurse, DataIterator iter)
        {
            XPathNodeIterator iterNew = null;
            if (!string.IsNullOrEmpty(this.DataBindingXPathExpression))
            {
                iterNew = Facility.EasyParseXPath(this.DataBindingXPathExpression, iter.RtmlIter, false);
                if (iterNew == null)
                {
                    return false;
                }
            }
            return true;
        }

        public void GenerateXamlNode(XElement nodeXaml, DataIterator iter)
        {
            // The child iterator starts with a fresh DataHeritage, so formatting inherited from
            // outside does not reach the rows. Only the id name and the container are carried
            // over.
            DataIterator iterTable = new DataIterator() 
            { 
                RtmlIter = Facility.EasyParseXPath(this.DataBindingXPathExpression, iter.RtmlIter, false),
                XamlIdName = iter.XamlIdName,
                Container = iter.Container
            };
            // When the binding yields no iterator, nothing at all is written for the table.
            if (iterTable.RtmlIter == null)
            {
                return;
            }

            GenerateContent(nodeXaml, iterTable);

            // Deferred actions that the rows registered on the child iterator are passed up to the
            // caller's list.
            iter.PostParseXaml.AddRange(iterTable.PostParseXaml);
        }

        /// <summary>
        /// Emits a Table element with zero cell spacing, the optional table style and the column
        /// definitions. A single TableRowGroup, styled with RowsStyle when that is set, holds every
        /// row in order.
        /// </summary>
        private void GenerateContent(XElement nodeXaml, DataIterator iterTable)
        {
            XNamespace xamlNs = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

            XElement nodeTable = new XElement(xamlNs + "Table", new XAttribute("CellSpacing", 0));//spacing in deviceUnits

            // Style
            if (!string.IsNullOrEmpty(this.Style))
            {
                nodeTable.Add(new XAttribute("Style", this.Style));
            }

            this.TableColumns.GenerateColumns(nodeTable);

            //Add row container
            XElement nodeRowGroup = new XElement(xamlNs + "TableRowGroup");
            //Style of Row container
            if (RowsStyle != null)
            {
                nodeRowGroup.Add(new XAttribute("Style", RowsStyle));
            }
            foreach (StaticTableRow tableRow in this.TableRows)
            {
                tableRow.GenerateRow(nodeRowGroup, iterTable);
            }

            nodeTable.Add(nodeRowGroup);

            nodeXaml.Add(nodeTable);

            // add small paragraph
            XElement nodeSmallParagraph = new XElement(xamlNs + "Paragraph");
            // The paragraph after the table has a font size of 0.0034 and no margin, so it adds
            // almost no height.
            nodeSmallParagraph.Add(new XAttribute("FontSize", 0.0034));
            nodeSmallParagraph.Add(new XAttribute("Margin", 0));
            nodeXaml.Add(nodeSmallParagraph);
        }

        /// <summary>
        /// Follows the same steps as GenerateXamlNode, but builds WPF flow-document objects
        /// directly instead of XAML elements.
        /// </summary>
        public void GenerateBlock(System.Windows.Documents.BlockCollection parentBlocks, DataIterator iter)
        {
            DataIterator iterTable = new DataIterator()
            {
                RtmlIter = Facility.EasyParseXPath(this.DataBindingXPathExpression, iter.RtmlIter, false),
                XamlIdName = iter.XamlIdName,
                Container = iter.Container
            };
            if (iterTable.RtmlIter == null)
            {
                return;
            }

            GenerateContent(parentBlocks, iterTable);

            iter.PostParseXaml.AddRange(iterTable.PostParseXaml);
        }

        private void GenerateContent(System.Windows.Documents.BlockCollection parentBlocks, DataIterator iterTable)
        {
            System.Windows.Documents.Table table = new System.Windows.Documents.Table();

            // spacing in device independent units  
            table.CellSpacing = 0.0d;

            // Style
            if (!string.IsNullOrEmpty(this.Style))
            {
                string styleKey = StyleResourceHelper.ExtractKey(this.Style);

                // With UseDynamicStyleResource set, the style is attached as a resource reference
                // that WPF resolves through the element's resource lookup. Otherwise
                // FlowDocumentHelper looks the style up once and assigns it.
                if (Flags.UseDynamicStyleResource)
                {
                    table.SetResourceReference(FrameworkContentElement.StyleProperty, styleKey);
                }
                else
                {
                    table.Style = FlowDocumentHelper.GetResourceStyle(styleKey);
                }
            }

            this.TableColumns.GenerateColumns(table);

            System.Windows.Documents.TableRowGroup rowGroup = new System.Windows.Documents.TableRowGroup();

            // The row group takes its key from RowsStyle and chooses a dynamic or static style the
            // same way as the table.
            string rowStyleKey = StyleResourceHelper.ExtractKey(this.RowsStyle);

            if (Flags.UseDynamicStyleResource)
            {
                rowGroup.SetResourceReference(FrameworkContentElement.StyleProperty, rowStyleKey);
            }
            else
            {
                rowGroup.Style = FlowDocumentHelper.GetResourceStyle(rowStyleKey);
            }

            foreach (StaticTableRow tableRow in this.TableRows)
            {
                tableRow.GenerateRow(rowGroup, iterTable);
            }
            table.RowGroups.Add(rowGroup);

            parentBlocks.Add(table);

            // Add small paragraph
            var p = new System.Windows.Documents.Paragraph()
            {
                FontSize = 0.0034,
                Margin = new System.Windows.Thickness(0)
            };
            parentBlocks.Add(p);
        }

        public void GenerateFxEntry(Builder builder, IList<Entry> levelEntries, IList<Entry> entries, DataIterator iter)
        {
            // Stops before any work when the build has been cancelled.
            if (builder.IsCancellationRequested) return;

            DataIterator iterTable = new DataIterator()
            {
                RtmlIter = Facility.EasyParseXPath(this.DataBindingXPathExpression, iter.RtmlIter, false),
                XamlIdName = iter.XamlIdName,
                Container = iter.Container
            };
            if (iterTable.RtmlIter == null)
            {
                return;
            }

            GenerateFxContent(builder, entries, iterTable);

            iter.PostParseXaml.AddRange(iterTable.PostParseXaml);
        }

        /// <summary>
        /// Builds a StaticTableEntry with zero cell spacing. Padding and margin are read from the
        /// table style only when Style is set; otherwise they keep the entry's defaults.
        /// </summary>
        private void GenerateFxContent(Builder builder, ICollection<Entry> entries, DataIterator iterTable)
        {
            StaticTableEntry staticTable = new StaticTableEntry()
            {
                StyleExtractor = builder.StyleExtractor,
                CellSpacing = 0.0d
            };

            if (!string.IsNullOrEmpty(this.Style))
            {
                string styleKey = StyleResourceHelper.ExtractKey(this.Style);
                staticTable.Style = builder.GetResourceStyle(styleKey);
                staticTable.Padding = builder.StyleExtractor.GetBlockPadding(staticTable.Style);
                staticTable.Margin = builder.StyleExtractor.GetBlockMargin(staticTable.Style);
            }

            this.TableColumns.GenerateFxColumns(staticTable);

            Fx.TableRowGroup rowGroup = new Fx.TableRowGroup();

            string rowStyleKey = StyleResourceHelper.ExtractKey(this.RowsStyle);
            rowGroup.Style = builder.GetResourceStyle(rowStyleKey);

            foreach (StaticTableRow tableRow in this.TableRows)
            {
                // Before every row the heritage style is set to RowsStyle, so each row starts from
                // the same inherited style, whatever the previous row left there.
                iterTable.Heritage.Style = RowsStyle;
                tableRow.GenerateFxRow(builder, rowGroup, iterTable);
            }
            staticTable.RowGroups.Add(rowGroup);

            // When the caller passes a list, the table is added to it. With a null list, the table
            // is registered with the builder under the child iterator's XamlIdName.
            if (entries != null)
            {
                entries.Add(staticTable);
            }
            else
            {
                builder.AddTable(iterTable.XamlIdName, staticTable);
            }
        }

        public void GenerateDocxElement(DocumentFormat.OpenXml.OpenXmlElement docxElement, DataIterator iter)
        {
            // Here an empty binding expression does not stop generation: the table is still
            // written, with a null RtmlIter. Only an expression that resolves to null skips the
            // table.
            XPathNodeIterator iterNew = null;
            if (!string.IsNullOrEmpty(this.DataBindingXPathExpression))
            {
                iterNew = Facility.EasyParseXPath(this.DataBindingXPathExpression, iter.RtmlIter, false);
                if (iterNew == null)
                {
                    return;
                }
            }

            DataIterator iterTable = new DataIterator()
            {
                RtmlIter = iterNew,
                XamlIdName = iter.XamlIdName,
                Container = iter.Container
            };

            // The writer's table-style padding becomes spacer paragraphs with an exact line height
            // before and after the table. Line is in twentieths of a point, so a Padding.Top of 8
            // gives 120, an exact 6pt line. Padding of zero or less adds no spacer.
            var tableStyle = App.OutputModule.DocxWriting.Writer.TableStyles.TableStyle;
            if (tableStyle.Padding.Top > 0)
            {
                DocumentFormat.OpenXml.Wordprocessing.Paragraph paragraph_tmp = new DocumentFormat.OpenXml.Wordprocessing.Paragraph()
                {
                    ParagraphProperties = new ParagraphProperties()
                    {
                        SpacingBetweenLines = new SpacingBetweenLines()
                        {
                            Line = Docx.Helper.ToInvariantString(tableStyle.Padding.Top * 15.0d), // 240 = 100% = 12pt
                            LineRule = LineSpacingRuleValues.Exact
                        }
                    }
                };
                docxElement.Append(paragraph_tmp);
            }

            // add normal table
            DocumentFormat.OpenXml.Wordprocessing.Table table = new DocumentFormat.OpenXml.Wordprocessing.Table();

            this.TableColumns.GenerateDocxColumns(table);

            TableProperties tableProps = new TableProperties();
            //  apply custom table style, that applies general borders and option flags
            TableStyle tableStyle2 = new TableStyle() { Val = Constants.DocxStaticTableOnlyGridStyleId };
            tableProps.Append(tableStyle2);

            //  disable making column width fixed
            TableLayout tableLayout = new TableLayout() { Type = TableLayoutValues.Autofit };
            tableProps.Append(tableLayout);

            table.Append(tableProps);

            // There is one span counter and one merge counter per column, all starting at 0. The
            // same lists go to every row, so what one row records is visible to the rows after it.
            var tget_rowSpans = new List<int>();
            var tget_rowMerges = new List<int>();
            for (int k = 0; k < TableColumns.ColumnAttributes.Count; k++)
            {
                tget_rowSpans.Add(0);
                tget_rowMerges.Add(0);
            }

            for (int i = 0; i < this.TableRows.Count; i++)
            {
                // Table might not have a style
                iterTable.Heritage.Style = null;

                // Set table style as the style for the heritance of the text elements
                if (RowsStyle != null)
                {
                    // The heritage is cleared and set again for each row. Cell text therefore
                    // inherits RowsStyle as converted by AddStyleForTextElement, or no style when
                    // RowsStyle is null.
                    iterTable.Heritage.Style = StyleResourceHelper.AddStyleForTextElement(RowsStyle);
                }

                TableRows[i].GenerateDocxRow(table, iterTable, tget_rowSpans, tget_rowMerges);

            }

            docxElement.Append(table);

            if (tableStyle.Padding.Bottom > 0)
            {
                DocumentFormat.OpenXml.Wordprocessing.Paragraph paragraph_tmp = new DocumentFormat.OpenXml.Wordprocessing.Paragraph()
                {
                    ParagraphProperties = new ParagraphProperties()
                    {
                        SpacingBetweenLines = new SpacingBetweenLines()
                        {
                            Line = Docx.Helper.ToInvariantString(tableStyle.Padding.Bottom * 15.0d), // 240 = 100% = 12pt
                            LineRule = LineSpacingRuleValues.Exact
                        }
                    }
                };
                docxElement.Append(paragraph_tmp);

            }
        }

        /// <summary>
        /// Writes the table's columns and rows into the worksheet below any rows it already holds,
        /// then registers every merged range at once.
        /// </summary>
        public void GenerateXlsxCell(DocumentFormat.OpenXml.Packaging.WorksheetPart worksheetPart, DocumentFormat.OpenXml.Spreadsheet.Cell cell, DataIterator iter)
        {
            DataIterator iterTable = new DataIterator()
            {
                RtmlIter = Facility.EasyParseXPath(this.DataBindingXPathExpression, iter.RtmlIter, false),
                XamlIdName = iter.XamlIdName,
                Container = iter.Container
            };
            if (iterTable.RtmlIter == null)
            {
                return;
            }

            Worksheet worksheet = worksheetPart.Worksheet;
            // Columns
            this.TableColumns.GenerateXlsxTableColumns(worksheet);

            // Rows
            // available SheetData of the worksheet
            SheetData sheetData = worksheet.GetFirstChild<SheetData>();

            // the actual number in the worksheet
            int tableRowIndex = 1;
            // Rows continue after the sheet's existing rows. For example, with 3 rows already
            // present tableRowIndex is 4, so table row i is written as sheet row i + 4.
            tableRowIndex += sheetData.Elements<DocumentFormat.OpenXml.Spreadsheet.Row>().Count();
            // Every row adds its merge range names to this shared queue and updates the per-column
            // span counters, which start at 0. The queue is appended to the worksheet only after
            // the last row.
            List<string> mergeCellNameQueue = new List<string>();
            List<int> rowSpanCounters = new List<int>();
            for (int i = 0; i < TableColumns.ColumnAttributes.Count; ++i)
            {
                rowSpanCounters.Add(0);
            }
            for (int i = 0; i < TableRows.Count; ++i)
            {
                TableRows[i].GenerateXlsxTableRow2(sheetData, iterTable, i + tableRowIndex, TableColumns.ColumnAttributes.Count, mergeCellNameQueue, rowSpanCounters);
            }
            Helper.AppendMergedCellsToWorksheet(worksheet, mergeCellNameQueue);
        }

        /// <summary>
        /// A static table reports nothing for user insertion.
        /// </summary>
        public SolreVex.Report.UserModifications.InsertInfoBase CreateUserInsertInfo()
        {
            return null;
        }
    }
}
