/*
 * Reads a layout table's rows from the result data, applies group-by, filter and sort settings
 * through a LINQ query, and puts formatted long tables into the flow document shown by
 * App.ReportControl. GetTableInfoByID and GetTableDataIteratorByID locate the layout table and a
 * data iterator for a section id through App.DataModel.Configuration and App.GeneratorModule.
 * ExtractTableDataFromResultDataFile, OperateTableData and SumData then walk that iterator with
 * do-while loops, so it must already be positioned on its first row. Further helpers build and
 * parse sum-text ids and name the outline table type for a mix of user and layout filters and
 * sorters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Xml.XPath;
using LayoutElements = SolreVex.Report.LayoutElements;
using System.Xml.Linq;
using SolreVex.Report.UserModifications;
using System.Xml;
using System.Windows;
using SolreVex.Report.TableFormat;

namespace SolreVex.Report.Utils
{
    internal static class TableHelpers
    {
        /// <summary>
        /// Produces one list of cells per data row, with one cell per entry in
        /// columnAttributesList. Cells are read in order from the attributes of the iterator's
        /// current node. The iterator must stand on the first row, because that row is processed
        /// before MoveNext is called.
        /// </summary>
        public static List<List<ProcessedTableCell>> ExtractTableDataFromResultDataFile(List<string> columnAttributesList,
                                                            Tuple<string, List<string>> highlightConditions,
                                                            XPathNodeIterator iterTable)
        {
            List<List<ProcessedTableCell>> processedTableData = new List<List<ProcessedTableCell>>();
            do
            {
                List<ProcessedTableCell> tableRowData = new List<ProcessedTableCell>();
                // The per-column highlight conditions are consumed in step with the columns, one
                // MoveNext per column. When the list is shorter than the columns, Current returns
                // null for the remaining columns and they get no column condition.
                List<string>.Enumerator enu = highlightConditions.Item2.GetEnumerator();
                foreach (var columnAttribute in columnAttributesList)
                {
                    IHasXmlNode node = iterTable.Current as IHasXmlNode;
                    XmlNode xmlNode = node.GetNode();

                    // A missing attribute or node yields a single space rather than an empty
                    // string, so the cell text is never empty.
                    String text = " ";
                    if (xmlNode != null && xmlNode.Attributes[columnAttribute] != null)
                    {
                        text = xmlNode.Attributes[columnAttribute].Value;
                    }
                    ProcessedTableCell cell = new ProcessedTableCell();
                    // Text that starts with a special character is kept as OriginalText. If it
                    // also contains a subset character, it gets no sortable or filterable text at
                    // all. Otherwise the extracted import element becomes the sort and filter
                    // text, and the field stays unset when extraction fails. Plain text is used
                    // directly for sorting and filtering.
                    if ((!String.IsNullOrEmpty(text)) && (Facility.StartsWithSpecialCharacter(text)))
                    {
                        if (Facility.ContainsSubsetCharacter(text))
                        {
                            cell.CanSortFilterText = null;
                            cell.OriginalText = text;
                        }
                        else
                        {
                            string extracted;
                            if (Facility.ExtractImportElement(text, out extracted))
                            {
                                cell.CanSortFilterText = extracted;
                            }
                            cell.OriginalText = text;
                        }
                    }
                    else
                    {
                        cell.CanSortFilterText = text;
                    }

                    enu.MoveNext();
                    if (enu.Current != null)
                    {
                        cell.IsHighlighted = Facility.EvaluateCondition(enu.Current, iterTable);
                    }
                    // The row-level condition in Item1 is evaluated only when the column condition
                    // did not already highlight the cell. Either condition can set the highlight,
                    // and both are evaluated against the same current row.
                    if (!cell.IsHighlighted && highlightConditions.Item1 != null)
                    {
                        cell.IsHighlighted = Facility.EvaluateCondition(highlightConditions.Item1, iterTable);
                    }
                    tableRowData.Add(cell);
                }
                processedTableData.Add(tableRowData);
            } while (iterTable.MoveNext());
            return processedTableData;
        }

        /// <summary>
        /// Obtain desired LongTable's FormatType (IsZebraPreview=ZebraLongTable; !IsZebraPreview=LongTable)
        /// </summary>
        public static TableFormat.FormatType GetLongTableFormatType(LayoutElements.Table table, bool isZebraPreview)
        {
            // A null table or any non-Long table type yields LongTable, even in zebra preview.
            TableFormat.FormatType filteredSortedTableFormatType = TableFormat.FormatType.LongTable;

            if (table == null)
                return filteredSortedTableFormatType;

            if (isZebraPreview && table.TableType == LayoutElements.TableType.Long)
                filteredSortedTableFormatType = TableFormat.FormatType.ZebraLongTable;

            return filteredSortedTableFormatType;
        }

        /// <summary>
        /// Appends one pixel-width column per column attribute. Columns already on the table are
        /// kept, so calling this twice doubles the column count.
        /// </summary>
        public static void SetTableColumnWidth(System.Windows.Documents.Table table, LayoutElements.TableColumns tableColumn)
        {
            foreach (var columnAttribute in tableColumn.ColumnAttributes)
            {
                System.Windows.Documents.TableColumn c = new System.Windows.Documents.TableColumn();
                GridLength width = new GridLength(columnAttribute.Width, GridUnitType.Pixel);
                c.Width = width;
                table.Columns.Add(c);
            }
        }


        /// <summary>
        /// Formats the long table through the controller with styles built from the document
        /// resources. It then replaces the data row group of the first Table block inside the
        /// Section with the given id. Returns true only when such a table was found and filled. A
        /// missing section or table leaves the document unchanged.
        /// </summary>
        public static bool AddLongTableIntoDocument(string id,
                                    TableFormat.Controller tableFormatController)
        {
            bool sortedTableFilled = false;
            var tableStyles = TableStyleCollection.Create(App.ReportControl.flowDocReader.Document.Resources);
            tableFormatController.SetTableStyle(tableStyles);
            List<System.Windows.Documents.TableRowGroup> tableRowGroup = tableFormatController.Format();
            Section sectionBlock = Facility.FindBlock(App.ReportControl.flowDocReader, id) as Section;
            if (sectionBlock != null)
            {
                // A highlighted section is faded before its table is changed and highlighted again
                // afterwards, so the highlight is rebuilt over the new content.
                bool isHighlighted = (sectionBlock == App.ReportControl.HighlightedNode);

                if (isHighlighted)
                    App.ReportControl.FadeHighlightedNode();

                System.Windows.Documents.Table tableBlock = null;
                foreach (Block block in sectionBlock.Blocks)
                {
                    tableBlock = block as System.Windows.Documents.Table;
                    if (tableBlock != null)
                    {
                        break;
                    }
                }
                if (tableBlock != null)
                {
                    // Row group 0 is kept and only the group at index 1 is removed. The newly
                    // formatted group then takes its place at the end.
                    if (tableBlock.RowGroups.Count > 1)
                    {
                        tableBlock.RowGroups.Remove(tableBlock.RowGroups[1]);
                    }
                    tableBlock.CellSpacing = 0;

                    // we only reset the column width in case of normal table. 
                    // In other case, like the RoutineTable, we should keep the original column width.  
                    if (tableFormatController.Table.TableType == LayoutElements.TableType.Long)
                    {
                        List<double> columnswidth = new List<double>();
                        columnswidth = tableFormatController.GetColumnsWidth();

                        // multiColumnTable has only one ColumnWidth because RepeatHeader composed the header on top, delete the header and the column in order to insert the tablerowgroup
                        tableBlock.Columns.Clear();
                        // Columns are rebuilt from the controller's computed widths, one
                        // pixel-width column per value. This happens only for Long tables, as the
                        // existing comment explains.
                        for (int i = 0; i < columnswidth.Count; i++)
                        {
                            System.Windows.Documents.TableColumn tableColumn = new System.Windows.Documents.TableColumn();
                            tableColumn.Width = new System.Windows.GridLength(columnswidth[i], System.Windows.GridUnitType.Pixel);
                            tableBlock.Columns.Add(tableColumn);

                        }
                    }

                    // Only the first row group returned by Format is inserted into the table.
                    tableBlock.RowGroups.Add(tableRowGroup[0]);

                    sortedTableFilled = true;
                }
                if (isHighlighted)
                    App.ReportControl.HighlightNode(sectionBlock);
            }
            return sortedTableFilled;
        }


        /// <summary>
        /// Looks up the layout table in the section found for id and fills the ref parameters.
        /// These are the table, a data iterator from the table's XPath binding, a highlight tuple,
        /// and one column attribute per Text in the first row's paragraphs. Returns false when the
        /// search fails, the container is not a Section with body content, or the XPath yields no
        /// iterator. Table may already be assigned when false is returned because of the iterator.
        /// </summary>
        public static bool GetTableInfoByID(string id, ref LayoutElements.Table table,
                                    ref List<string> columnAttributes,
                                    ref Tuple<string, List<string>> highlightConditions,
                                    ref XPathNodeIterator tableDataRootIter)
        {
            bool gotTableDataInfo = false;
            if (App.DataModel.Configuration.SearchContentInLayout(id))
            {
                // The container and data iterator are read from
                // App.GeneratorModule.DataIteratorAtSearchedId after the search has returned true,
                // so this read depends on that call coming first.
                LayoutElements.Section section = App.GeneratorModule.DataIteratorAtSearchedId.Container as LayoutElements.Section;
                if (section == null || section.MainBodyContent == null)
                {
                    return false;
                }

                table = section.MainBodyContent as LayoutElements.Table;

                if (table != null)
                {
                    gotTableDataInfo = true;
                    tableDataRootIter = Facility.EasyParseXPath(table.DataBindingXPathExpression, 
                                                                App.GeneratorModule.DataIteratorAtSearchedId.RtmlIter, false);
                    if (tableDataRootIter == null)
                    {
                        return false;
                    }

                    // The tuple is rebuilt so that Item1 holds the first row's condition, while
                    // Item2 keeps the caller's list object. Per-cell conditions are appended to
                    // that list, so the caller sees them through its own reference.
                    highlightConditions = Tuple.Create(table.TableRows[0].IsHighlighted, highlightConditions.Item2); // we assume that number of data cell equals to header cell
                    foreach (var rowCell in table.TableRows[0].RowCells)
                    {
                        highlightConditions.Item2.Add(rowCell.IsHighlighted);
                        // A paragraph adds one attribute name per Text it contains, which may be
                        // zero or several. Any other content adds one empty string.
                        foreach (LayoutElements.IContent rowterm in rowCell.CellContents)
                        {
                            LayoutElements.Paragraph p = rowterm as LayoutElements.Paragraph;
                            if (p != null)
                            {
                                foreach (LayoutElements.IParagraphContent content in p.Contents)
                                {
                                    LayoutElements.Text textTerm = content as LayoutElements.Text;
                                    if (textTerm != null)
                                    {
                                        columnAttributes.Add(textTerm.AttributeName);
                                    }
                                }
                            }
                            else
                            {
                                columnAttributes.Add(string.Empty);
                            }
                        }

                    }
                }
            }

            return gotTableDataInfo;
        }


        /// <summary>
        /// Performs the same lookup as GetTableInfoByID but fills only the data iterator. Here the
        /// container is cast directly instead of with "as".
        /// </summary>
        public static bool GetTableDataIteratorByID(string id, ref XPathNodeIterator tableDataRootIter)
        {
            bool gotTableDataInfo = false;
            if (App.DataModel.Configuration.SearchContentInLayout(id))
            {
                LayoutElements.Section section = (LayoutElements.Section)App.GeneratorModule.DataIteratorAtSearchedId.Container;
                if (section == null || section.MainBodyContent == null)
                {
                    return false;
                }

                LayoutElements.Table table = section.MainBodyContent as LayoutElements.Table;

                if (table != null)
                {
                    gotTableDataInfo = true;
                    tableDataRootIter = Facility.EasyParseXPath(table.DataBindingXPathExpression, 
                                                                App.GeneratorModule.DataIteratorAtSearchedId.RtmlIter, false);
                    if (tableDataRootIter == null)
                    {
                        return false;
                    }
                }
            }

            return gotTableDataInfo;
        }


        //We only get the first level element, cause we keep the assumption that only the first table could utilize the feature.
        public static void InitializeSortFilterColumnCombox(string id, ref LayoutElements.Table table,
                                                         ref List<string> columnAttributes,
                                                         ref XPathNodeIterator tableDataRootIter,
                                                         ref List<string> columnHeaders,
                                                         ref ComboBox columnComboBox)

        {
            if (App.DataModel.Configuration.SearchContentInLayout(id))
            {
                Tuple<string, List<string>> highlightConditions = Tuple.Create<string, List<string>>(null, new List<string>());
                if (GetTableInfoByID(id, ref table, ref columnAttributes,
                                  ref highlightConditions,
                                  ref tableDataRootIter))
                {

                    for (int i = 0; i < table.DataInfos.DataInfos.Count; i++)
                    {
                        LayoutElements.TableDataInfo dataInfo = table.DataInfos.DataInfos[i];
                        if (dataInfo.DataType != ColumnKind.Unsortable)
                        {
                            columnHeaders.Add(dataInfo.Header);

                            TextBlock myRichTextBlock = new TextBlock();

                            foreach (var run in dataInfo.ParseSpecialCharacterAndGenerateHeader())
                            {
                                myRichTextBlock.Inlines.Add(run);
                            }

                            ComboBoxItem item = new ComboBoxItem();
                            item.Content = myRichTextBlock;
                            item.Tag = dataInfo;
                            columnComboBox.Items.Add(item);
                        }
                    }

                    if (columnComboBox.Items.Count > 0)
                    {
                        // The first selected item in the combobox is the table column header 1.
                        columnComboBox.SelectedItem = columnComboBox.Items[0];
                    }
                }
            }
        }

        /// <summary>
        /// Copies the rows under a temporary TableData root and runs the query built by
        /// TableQueries.BuildSingleTableQuery over them. The result is reloaded as an XmlDocument,
        /// and a new iterator positioned on its first row is returned, or null when no rows remain.
        /// The input iterator must stand on its first row.
        /// </summary>
        public static XPathNodeIterator OperateTableData(LayoutElements.Table layoutTable,
                                                         XPathNodeIterator iterOriginalTable)
        {
            List<TableGroupBy> tableGroupBys = layoutTable.GetEffectiveGroupBys();
            List<TableFilter> tableFilters = layoutTable.GetEffectiveFilters();
            List<TableSort> tableSorts = layoutTable.GetEffectiveSorts();
            // The index of a name in this list is used as the index into DataInfos. The list
            // includes empty placeholders, passed as true to CollectColumnNames.
            List<string> columnNamesOfOriginalTable = layoutTable.CollectColumnNames(true); //original column names are all different from each other.

            foreach (TableGroupBy tableGroupBy in tableGroupBys)
            {
                // Each group-by, filter and sort entry takes its ColumnKind from the DataInfo at
                // the position of its column name, counting empty placeholders as DataInfos does.
                // A name missing from the table gives index -1 and keeps its ColumnKind.
                int columnNameIndex = columnNamesOfOriginalTable.IndexOf(tableGroupBy.ColumnName);
                // highlight name is already resolved in LayoutElements.Table.
                // we set tableGroupBy.ColumnKind because we keep this table config file separate from LayoutElement.Table.
                if (columnNameIndex >= 0)
                {
                    tableGroupBy.ColumnKind = layoutTable.DataInfos.DataInfos[columnNameIndex].DataType;
                }
            }

            foreach (TableFilter tableFilter in tableFilters)
            {
                int columnNameIndex = columnNamesOfOriginalTable.IndexOf(tableFilter.ColumnName);
                if (columnNameIndex >= 0)
                {
                    tableFilter.ColumnKind = layoutTable.DataInfos.DataInfos[columnNameIndex].DataType;
                }
            }

            foreach (TableSort tableSort in tableSorts)
            {
                int columnNameIndex = columnNamesOfOriginalTable.IndexOf(tableSort.ColumnName);
                if (columnNameIndex >= 0)
                {
                    tableSort.ColumnKind = layoutTable.DataInfos.DataInfos[columnNameIndex].DataType;
                }
            }


            // The row element name is taken from the first row, and every row is copied under a
            // TableData root. For rows named ROW, the later XPath becomes "TableData/ROW".
            var rootTag = "TableData";
            var element = new XElement(rootTag); // create a temporary document in order to get the original data.
            string rowTag = "";
            do
            {
                IHasXmlNode node = iterOriginalTable.Current as IHasXmlNode;
                XmlNode xmlNode = node.GetNode();
                if (String.IsNullOrEmpty(rowTag))
                {
                    rowTag = xmlNode.Name;
                }
                XNode copySource = Facility.CopyXmlNode(xmlNode);
                element.Add(copySource);
            } while (iterOriginalTable.MoveNext());

            XDocument resultTableDoc = new XDocument();
            resultTableDoc.Add(element);

            // Only descendants with the first row's name take part in the query. The query
            // expression is built for this queryable and executed through its provider.
            IQueryable<XElement> queryableResultTable = resultTableDoc.Descendants(rowTag).AsQueryable();
            var queryExpression = TableQueries.BuildSingleTableQuery(queryableResultTable, layoutTable);
            var opertationalResultTable = queryableResultTable.Provider.CreateQuery<XElement>(queryExpression);

            element = new XElement(rootTag);
            foreach (var row in opertationalResultTable)
            {
                element.Add(row);
            }
            XDocument resultDoc = new XDocument();
            resultDoc.Add(element);

            XmlDocument xmlDoc = new XmlDocument();
            // Reloading through a string gives an XmlDocument again, so the result nodes support
            // IHasXmlNode like the original iterator.
            xmlDoc.Load(XmlReader.Create(new System.IO.StringReader(resultDoc.Document.ToString())));
            var iterProcessedTable = xmlDoc.CreateNavigator().Select(XPathExpression.Compile(rootTag + "/" + rowTag)); //the new xPath is: TableData/ROW
            // The iterator is advanced once so that callers can read Current without calling
            // MoveNext, matching the do-while loops in this class.
            iterProcessedTable.MoveNext();
            if (iterProcessedTable.Count > 0)
            {
                return iterProcessedTable;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Sums attributeName over the rows, applying layout and user filters first when the table
        /// has effective filters. An empty filtered result, or a null iterator, gives 0.
        /// </summary>
        public static double GetSumResultTableColumn(XPathNodeIterator iterTableData, 
                                                     SolreVex.Report.LayoutElements.Table rtxaTable, 
                                                     string attributeName)
        {
            if (rtxaTable.HasEffectiveFilters(false) && iterTableData != null)
            {
                iterTableData = TableHelpers.OperateTableData(rtxaTable, iterTableData);
                // Clearing UserFilters makes later HasEffectiveFilters checks on this table skip
                // filtering that has already been applied.
                rtxaTable.UserFilters = null; // in order to dismiss the flag HasEffectiveFilter, otherwise it will deliver the wrong content later. i.e. repeated operation
            }

            if (iterTableData == null)
            {
                return 0d;
            }

            return SumData(iterTableData, attributeName);
        }

        /// <summary>
        /// Adds up attributeName across all rows, starting from the current row. Parsing uses en-US
        /// with NumberStyles.Float, so "1.5" and "2" give 3.5. "1,000" does not parse, because
        /// thousands separators are not allowed, and is skipped with a debug message. Rows without
        /// the attribute are ignored.
        /// </summary>
        public static double SumData(XPathNodeIterator iterData, string attributeName)
        {
            double sum = 0;

            do
            {
                XmlElement row = ((IHasXmlNode)iterData.Current).GetNode() as XmlElement;
                if (row != null && row.Attributes[attributeName] != null)
                {
                    string columnData = row.Attributes[attributeName].Value;
                    double val = 0;
                    if (Double.TryParse(columnData, System.Globalization.NumberStyles.Float, new System.Globalization.CultureInfo("en-US"), out val))
                    {
                        sum += val;
                    }
                    else
                    {
                        App.DebugInfo(string.Format("Warning: Failed to convert \"{0}\" to double; skipped term in sum.", columnData));
                    }
                }
            } while (iterData.MoveNext());

            return sum;
        }

        /// <summary>
        /// Builds "table" + sep + "attribute" + sep + a new Guid with its dashes replaced by
        /// underscores. Two calls with the same arguments therefore give different ids.
        /// </summary>
        public static string NewSumTextId(string referredTableIdName, string attributeName)
        {
            string sep = Constants.sumTextIdSeparator;
            return referredTableIdName + sep + attributeName + sep + Guid.NewGuid().ToString().Replace('-', '_');  // .Replace('-', '_') because attribute name may not contain '-'
        }

        /// <summary>
        /// Finds the last separator, then searches backward from that position for an earlier one.
        /// It returns the text between the two matches as the attribute name.
        /// </summary>
        public static string ExtractAttributeNameOfSumTextId(string sumTextId)
        {
            string sep = Constants.sumTextIdSeparator;
            int last = sumTextId.LastIndexOf(sep);
            int penultimate = sumTextId.LastIndexOf(sep, last);
            string attributeName = sumTextId.Substring(penultimate + sep.Length, last - penultimate - sep.Length);

            return attributeName;
        }
        
        /// <summary>
        /// Returns one of nine outline type names; IsOutlineItemTableType accepts exactly these
        /// nine. A group-by counts as a filter. User filter and sorter together ignore the layout
        /// settings. For example, a user group-by with a layout sorter gives
        /// "TableFilteredSortedLayout", and a layout filter with a user sorter gives
        /// "TableFilteredLayoutSorted". A user filter with only a layout filter gives
        /// "TableFiltered".
        /// </summary>
        public static string DeduceFilterAndSorterOutlineTableType(bool hasGroupByUser, bool hasFilterUser, bool hasSorterUser, bool hasGroupByLayout, bool hasFilterLayout, bool hasSorterLayout)
        {
            hasFilterUser  = hasGroupByUser  || hasFilterUser;  // TableGroupBy is converted to TableFilter before database query (while still complete versus final result)
            hasFilterLayout = hasGroupByLayout || hasFilterLayout;

            // user wins families for the distinction filter / not filter vs. sorter:
            if (hasFilterUser && hasSorterUser)   // user defined
                return "TableFilteredSorted";
            else if (hasFilterUser)  // user defined ...
            {
                if (hasSorterLayout)  // ... with layout defined sorter
                    return "TableFilteredSortedLayout";
                else          // ... without sorter
                    return "TableFiltered";
            }
            else if (hasSorterUser)  //  no filter defined, however a sorter
                if (hasFilterLayout)   // ... with layout defined filter
                    return "TableFilteredLayoutSorted";
                else                   // ... without layout defined filter
                    return "TableSorted";
            else   // no user defined filter and no user defined sorter
            {
                if (hasFilterLayout && hasSorterLayout)
                    return "TableFilteredLayoutSortedLayout";
                else if (hasFilterLayout)  // no sorter
                    return "TableFilteredLayout";
                else if (hasSorterLayout)
                    return "TableSortedLayout";
                else
                    return "Table";
            }
        }

        /// <summary>
        /// Accepts exactly the names DeduceFilterAndSorterOutlineTableType can return. Any other
        /// string, including a differently cased name, gives false.
        /// </summary>
        public static bool IsOutlineItemTableType(string type)
        {
            switch (type)
            {
                case "Table":
                case "TableFiltered":
                case "TableSorted":
                case "TableFilteredSorted":
                case "TableFilteredSortedLayout":
                case "TableFilteredLayoutSorted":
                case "TableFilteredLayoutSortedLayout":
                case "TableFilteredLayout":
                case "TableSortedLayout":
                    return true;
                default:
                    return false;
            }
        }
    }
}
