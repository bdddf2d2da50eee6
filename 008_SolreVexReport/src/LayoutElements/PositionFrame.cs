/*
 * Turns a position-frame layout element into each of the report outputs. ReadLayoutNode fills the
 * column widths, the frame cells with their sections and the optional headline paragraph from the
 * layout XML. Each public Generate… entry method first builds the frame's own iterator with
 * GetInnerIterator and checks it with IsBindingResolvedInner, then hands that iterator to the
 * matching Facility method. The Content methods lay the cells out through ArrangeRows and give
 * each cell's sections an iterator from GetCellIterator. That iterator shares the frame's data
 * node but carries a cell-specific id. Post-parse XAML collected on inner and cell iterators is
 * copied up to the caller's iterator so it is not lost when they are dropped.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using SolreVex.Report.Fx;
using SolreVex.Report.UserModifications;
using Facility = SolreVex.Report.Utils.Facility;
using FlowTable = System.Windows.Documents.Table;
using FlowTableCell = System.Windows.Documents.TableCell;
using FlowTableColumn = System.Windows.Documents.TableColumn;
using FlowTableRow = System.Windows.Documents.TableRow;
using FlowTableRowGroup = System.Windows.Documents.TableRowGroup;

namespace SolreVex.Report.LayoutElements
{
    /// <summary>
    /// A grid of sections. Frame.Columns gives the column widths (a number, "auto" for an equal
    /// share of the width the numbers leave, or nothing for the content width divided by the column
    /// count, as FlowDocumentHelper sizes tables in frame cells); each FrameCell is placed by
    /// Frame.Column, Frame.ColumnSpan, Frame.Row and Frame.RowSpan, in the manner of a Grid, and
    /// holds sections. A first Paragraph child is the frame's headline. Title is the outline
    /// text. In the flow document the grid becomes a table; on fixed pages a PositionFrameTableEntry
    /// whose cells hold the sections' entries; in DOCX the sections follow each other row by row;
    /// in XLSX each section becomes a sheet.
    /// </summary>
    internal sealed class PositionFrame : IContainer, IContent
    {
        /// <summary>
        /// Visible, enabled and outlined stay true unless the layout attributes say otherwise. With
        /// the lists left empty, ArrangeRows yields no rows.
        /// </summary>
        public PositionFrame()
        {
            ColumnWidths = new List<string>();
            FrameCells = new List<FrameCell>();
            IsVisible = true;
            IsEnabled = true;
            IsOutlined = true;
        }

        public string DataBindingXPathExpression { get; private set; }

        /// <summary>
        /// When set, a title XPath that yields null makes the whole frame unresolved, not just
        /// untitled.
        /// </summary>
        private string TitleXPathExpression { get; set; }

        /// <summary>
        /// The Width attribute of each column as written; null when the column has none.
        /// </summary>
        private List<string> ColumnWidths { get; set; }

        private List<FrameCell> FrameCells { get; set; }

        private Paragraph HeadParagraph { get; set; }

        /// <summary>
        /// A condition evaluated against the frame's data node, only when IsUsed is checked. Null
        /// means the frame is always used.
        /// </summary>
        private string _isUsedExpression;

        public bool IsVisible { get; private set; }

        public bool IsEnabled { get; private set; }

        public bool IsOutlined { get; private set; }

        public int LocalIndex { get; private set; }

        public string GetIdAcronym()
        {
            return Constants.ID_ACRONYM_POSITIONFRAME;
        }

        #region Read -------------------------------------------------------------------------------------------------

        /// <summary>
        /// Attributes that are absent keep the constructor defaults. Each attribute test checks for
        /// presence before reading Value.
        /// </summary>
        public void ReadLayoutNode(XmlNode nodeFrame)
        {
            if (nodeFrame == null)
            {
                return;
            }

            LocalIndex = XamlIdNameHelpers.GetLocalIndex(nodeFrame as XmlElement);

            if (nodeFrame.Attributes[Constants.RTXA_ATTRIBUTE_ITEMSSOURCE] != null)
            {
                DataBindingXPathExpression = nodeFrame.Attributes[Constants.RTXA_ATTRIBUTE_ITEMSSOURCE].Value;
            }
            if (nodeFrame.Attributes[Constants.RTXA_POSITIONFRAME_TITLE] != null)
            {
                TitleXPathExpression = nodeFrame.Attributes[Constants.RTXA_POSITIONFRAME_TITLE].Value;
            }
            // As for the other containers, only "true" in any case counts as true.
            if (nodeFrame.Attributes[Constants.RTXA_ATTRIBUTE_ISVISIBLE] != null)
            {
                IsVisible = nodeFrame.Attributes[Constants.RTXA_ATTRIBUTE_ISVISIBLE].Value.ToLower() == "true";
            }
            if (nodeFrame.Attributes[Constants.RTXA_ATTRIBUTE_ISENABLED] != null)
            {
                IsEnabled = nodeFrame.Attributes[Constants.RTXA_ATTRIBUTE_ISENABLED].Value.ToLower() == "true";
            }
            if (nodeFrame.Attributes[Constants.RTXA_ATTRIBUTE_ISOUTLINED] != null)
            {
                IsOutlined = nodeFrame.Attributes[Constants.RTXA_ATTRIBUTE_ISOUTLINED].Value.ToLower() == "true";
            }
            if (nodeFrame.Attributes[Constants.RTXA_ATTRIBUTE_ISUSED] != null)
            {
                _isUsedExpression = nodeFrame.Attributes[Constants.RTXA_ATTRIBUTE_ISUSED].Value;
            }

            foreach (XmlNode node in nodeFrame.ChildNodes)
            {
                if (node.NodeType != XmlNodeType.Element)
                {
                    continue;
                }
                // Every element child of a column list adds one width. The column count is
                // therefore the number of those elements, and further column lists append to it.
                if (node.Name == Constants.RTXA_POSITIONFRAME_FRAMECOLUMNS)
                {
                    foreach (XmlNode columnNode in node.ChildNodes)
                    {
                        if (columnNode.NodeType == XmlNodeType.Element)
                        {
                            XmlAttribute width = columnNode.Attributes[Constants.RTXA_POSITIONFRAME_FRAMECOLUMN_WIDTH];
                            // A null entry keeps the column's place, so indexes in ColumnWidths
                            // match column positions. GetColumnWidth turns the null into an equal
                            // share.
                            ColumnWidths.Add(width != null ? width.Value : null);
                        }
                    }
                }
                else if (node.Name == Constants.RTXA_POSITIONFRAME_FRAMECELL)
                {
                    // Cells are kept in document order. ArrangeRows takes the first cell found for
                    // a row and column, so a later cell at the same position is never placed.
                    FrameCells.Add(ReadFrameCell(node));
                }
                else if (HeadParagraph == null)
                {
                    // Only the first Paragraph becomes the headline; other elements are skipped.
                    var paragraph = ReflectionHelpers.CreateContent(node.Name) as Paragraph;
                    // Elements that do not create a Paragraph are dropped. Once the headline is
                    // set, every further element other than columns and cells is ignored.
                    if (paragraph != null)
                    {
                        paragraph.ReadLayoutNode(node);
                        HeadParagraph = paragraph;
                    }
                }
            }
        }

        /// <summary>
        /// Position and spans default to column 0, row 0 and one cell, as in a Grid; a span below
        /// one counts as one. Only sections are taken from the cell.
        /// </summary>
        private static FrameCell ReadFrameCell(XmlNode nodeCell)
        {
            // Row and Column are not clamped. A negative value or a column at or past the column
            // count is never matched by ArrangeRows, so that cell is left out.
            var cell = new FrameCell
            {
                LocalIndex = XamlIdNameHelpers.GetLocalIndex(nodeCell as XmlElement),
                Column = ReadInt(nodeCell, Constants.RTXA_POSITIONFRAME_FRAMECELL_COLUMN, 0),
                ColumnSpan = Math.Max(1, ReadInt(nodeCell, Constants.RTXA_POSITIONFRAME_FRAMECELL_COLUMNSPAN, 1)),
                Row = ReadInt(nodeCell, Constants.RTXA_POSITIONFRAME_FRAMECELL_ROW, 0),
                RowSpan = Math.Max(1, ReadInt(nodeCell, Constants.RTXA_POSITIONFRAME_FRAMECELL_ROWSPAN, 1))
            };
            foreach (XmlNode node in nodeCell.ChildNodes)
            {
                if (node.NodeType == XmlNodeType.Element)
                {
                    var section = ReflectionHelpers.CreateContent(node.Name) as Section;
                    if (section != null)
                    {
                        section.ReadLayoutNode(node);
                        cell.Sections.Add(section);
                    }
                }
            }
            return cell;
        }

        /// <summary>
        /// Uses invariant-culture integer parsing. A missing attribute or text that is not an
        /// integer gives the default, so ColumnSpan="two" counts as 1.
        /// </summary>
        private static int ReadInt(XmlNode node, string attributeName, int defaultValue)
        {
            int value;
            if (node.Attributes[attributeName] != null
                && int.TryParse(node.Attributes[attributeName].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }
            return defaultValue;
        }

        public InsertInfoBase CreateUserInsertInfo()
        {
            return null;
        }

        #endregion -----------------------------------------------------------------------------------------------------

        #region General ------------------------------------------------------------------------------------------------

        /// <summary>
        /// The frame is unresolved without a data node, when its title binding finds nothing, or
        /// (checkIsUsed) when IsUsed is false. doRecurse also requires the headline to resolve and
        /// at least one section to resolve (and, with checkIsUsed, to be used).
        /// </summary>
        private bool IsBindingResolvedInner(bool doRecurse, DataIterator iterInner, bool checkIsUsed)
        {
            // With no data node there is nothing to bind titles, conditions or sections to.
            if (iterInner.RtmlIter == null)
            {
                return false;
            }
            if (TitleXPathExpression != null && ParseTitle(iterInner) == null)
            {
                return false;
            }
            if (checkIsUsed && _isUsedExpression != null && !Facility.EvaluateCondition(_isUsedExpression, iterInner.RtmlIter))
            {
                return false;
            }
            if (doRecurse)
            {
                if (HeadParagraph != null && !HeadParagraph.IsBindingResolved(doRecurse, iterInner))
                {
                    return false;
                }
                // No cells, or cells without sections, leave this false, so a recursive check
                // rejects an empty frame. The loop does not stop at the first match.
                bool anyInnerVisible = false;
                foreach (var cell in FrameCells)
                {
                    // Cell iterators share the frame's data node, so sections are resolved against
                    // the same node as the frame.
                    DataIterator iterCell = GetCellIterator(iterInner, cell);
                    foreach (var section in cell.Sections)
                    {
                        if (section.IsBindingResolved(doRecurse, iterCell)
                            && (!checkIsUsed || section.IsUsedResolved(doRecurse, iterCell)))
                        {
                            anyInnerVisible = true;
                        }
                    }
                }
                if (!anyInnerVisible)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// This and IsUsedResolved differ only in whether the IsUsed conditions of the frame and
        /// its sections are evaluated.
        /// </summary>
        public bool IsBindingResolved(bool doRecurse, DataIterator iter)
        {
            return IsBindingResolvedInner(doRecurse, GetInnerIterator(iter), false);
        }

        public bool IsUsedResolved(bool doRecurse, DataIterator iter)
        {
            return IsBindingResolvedInner(doRecurse, GetInnerIterator(iter), true);
        }

        /// <summary>
        /// The frame is tested first, then the sections cell by cell.
        /// </summary>
        public DataIterator Find(Func<DataIterator, bool> predicate, DataIterator iter)
        {
            DataIterator iterInner = GetInnerIterator(iter);
            // A non-recursive check that includes IsUsed. A frame whose title or condition fails
            // hides all its sections from the search.
            if (!IsBindingResolvedInner(false, iterInner, true))
            {
                return null;
            }
            if (predicate(iterInner))
            {
                return iterInner;
            }
            foreach (var cell in FrameCells)
            {
                DataIterator iterCell = GetCellIterator(iterInner, cell);
                foreach (var section in cell.Sections)
                {
                    // The first hit wins, in FrameCells document order and not in row layout
                    // order.
                    DataIterator found = section.Find(predicate, iterCell);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        #endregion -----------------------------------------------------------------------------------------------------

        #region Xaml ---------------------------------------------------------------------------------------------------

        public void GenerateXamlNode(XElement nodeXaml, DataIterator iter)
        {
            DataIterator iterInner = GetInnerIterator(iter);
            // Unlike Find, this check is recursive, so a frame whose sections all fail produces no
            // XAML at all.
            if (!IsBindingResolvedInner(true, iterInner, true))
            {
                return;
            }
            Facility.GenerateXamlNode(nodeXaml, iterInner, false);
            // The inner iterator is discarded after this call, so its post-parse items must be
            // handed to the caller's iterator.
            iter.PostParseXaml.AddRange(iterInner.PostParseXaml);
        }

        public void GenerateXamlContent(XElement nodeXaml, DataIterator iter)
        {
            XNamespace ns = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
            // Named with the frame's id and tagged HierarchyContainer. Its tiny FontSize is the
            // same value the page-break paragraph uses.
            XElement sectionOuter = new XElement(ns + "Section",
                new XAttribute("Name", iter.XamlIdName),
                new XAttribute("Tag", "HierarchyContainer"),
                new XAttribute("FontSize", "0.0034"));

            if (HeadParagraph != null)
            {
                HeadParagraph.GenerateXamlNode(sectionOuter, iter);
            }

            XElement table = new XElement(ns + "Table", new XAttribute("CellSpacing", "0"));
            XElement columns = new XElement(ns + "Table.Columns");
            for (int i = 0; i < ColumnWidths.Count; i++)
            {
                GridLength width = GetColumnWidth(i);
                // Fixed widths are written with the invariant culture, so 120.5 stays "120.5"
                // under any UI culture. A star column is written as "*".
                string widthText = width.IsStar ? "*" : width.Value.ToString(CultureInfo.InvariantCulture);
                columns.Add(new XElement(ns + "TableColumn", new XAttribute("Width", widthText)));
            }
            table.Add(columns);

            XElement rowGroup = new XElement(ns + "TableRowGroup");
            foreach (var row in ArrangeRows())
            {
                XElement tableRow = new XElement(ns + "TableRow");
                foreach (var slot in row)
                {
                    XElement tableCell = new XElement(ns + "TableCell");
                    // An empty slot still gets a TableCell, because ArrangeRows lists every free
                    // column and the table needs a cell to keep later cells in place.
                    if (slot.Cell != null)
                    {
                        // ColumnSpan comes from the slot, where it is cut at the last column.
                        // RowSpan is the cell's own value.
                        tableCell.Add(new XAttribute("ColumnSpan", slot.ColumnSpan), new XAttribute("RowSpan", slot.Cell.RowSpan));
                        DataIterator iterCell = GetCellIterator(iter, slot.Cell);
                        foreach (var section in slot.Cell.Sections)
                        {
                            section.GenerateXamlNode(tableCell, iterCell);
                        }
                        iter.PostParseXaml.AddRange(iterCell.PostParseXaml);
                    }
                    tableRow.Add(tableCell);
                }
                rowGroup.Add(tableRow);
            }
            table.Add(rowGroup);
            sectionOuter.Add(table);

            nodeXaml.Add(sectionOuter);
        }

        /// <summary>
        /// The frame has no separately regenerated headline ("matter") part.
        /// </summary>
        public void GenerateXamlMatter(XElement nodeXaml, DataIterator iter)
        {
        }

        #endregion -----------------------------------------------------------------------------------------------------

        #region Block --------------------------------------------------------------------------------------------------

        public void GenerateBlock(BlockCollection parentBlocks, DataIterator iter)
        {
            DataIterator iterInner = GetInnerIterator(iter);
            // Same gate as the XAML path: the flow document gets nothing when the frame or all its
            // sections are unresolved or unused.
            if (!IsBindingResolvedInner(true, iterInner, true))
            {
                return;
            }
            Facility.GenerateBlock(parentBlocks, iterInner, false);
            iter.PostParseXaml.AddRange(iterInner.PostParseXaml);
        }

        public void GenerateBlockContent(ICollection<Block> parentBlocks, DataIterator iter)
        {
            var sectionOuter = new System.Windows.Documents.Section
            {
                Name = iter.XamlIdName,
                Tag = "HierarchyContainer",
                FontSize = 0.0034
            };

            if (HeadParagraph != null)
            {
                HeadParagraph.GenerateBlock(sectionOuter.Blocks, iter);
            }

            // CellSpacing 0 and one column per width, as in the XAML table, so both flow outputs
            // lay out alike.
            var table = new FlowTable { CellSpacing = 0 };
            for (int i = 0; i < ColumnWidths.Count; i++)
            {
                table.Columns.Add(new FlowTableColumn { Width = GetColumnWidth(i) });
            }
            var rowGroup = new FlowTableRowGroup();
            foreach (var row in ArrangeRows())
            {
                var tableRow = new FlowTableRow();
                foreach (var slot in row)
                {
                    var tableCell = new FlowTableCell();
                    if (slot.Cell != null)
                    {
                        tableCell.ColumnSpan = slot.ColumnSpan;
                        tableCell.RowSpan = slot.Cell.RowSpan;
                        DataIterator iterCell = GetCellIterator(iter, slot.Cell);
                        foreach (var section in slot.Cell.Sections)
                        {
                            section.GenerateBlock(tableCell.Blocks, iterCell);
                        }
                        iter.PostParseXaml.AddRange(iterCell.PostParseXaml);
                    }
                    tableRow.Cells.Add(tableCell);
                }
                rowGroup.Rows.Add(tableRow);
            }
            table.RowGroups.Add(rowGroup);
            sectionOuter.Blocks.Add(table);

            parentBlocks.Add(sectionOuter);
        }

        #endregion -----------------------------------------------------------------------------------------------------

        #region FX -----------------------------------------------------------------------------------------------------

        public void GenerateFxEntry(Builder builder, IList<Entry> levelEntries, IList<Entry> entries, DataIterator iter)
        {
            // A cancelled build returns before any iterator is made or any entry is added.
            if (builder.IsCancellationRequested)
            {
                return;
            }
            DataIterator iterInner = GetInnerIterator(iter);
            if (!IsBindingResolvedInner(true, iterInner, true))
            {
                return;
            }
            // Post-parse items are copied up after the fixed-page entries are generated, as in the
            // other outputs.
            Fx.Facility.GenerateFxEntry(builder, levelEntries, entries, iterInner);
            iter.PostParseXaml.AddRange(iterInner.PostParseXaml);
        }

        /// <summary>
        /// Each section of a frame cell collects its entries under its own id; the cell of the
        /// frame table holds them, so they are laid out inside the cell, and the builder gives
        /// them to the frame's sections for highlighting and hit tests. The headline paragraph
        /// becomes the frame's own entry. Levels still waiting for their first entry are placed
        /// with the frame.
        /// </summary>
        public void GenerateFxContent(Builder builder, IList<Entry> levelEntries, IList<Entry> entries, DataIterator iter)
        {
            var frameEntries = new List<Entry>();
            if (HeadParagraph != null)
            {
                // The headline receives null for the level entries, so it cannot take the waiting
                // levels; those go to AddPositionFrame together with the frame.
                HeadParagraph.GenerateFxEntry(builder, null, frameEntries, iter);
            }

            // The style extractor from the builder lets the table read margins and colours from
            // the same page-master styles as the other entries.
            var frameTable = new PositionFrameTableEntry
            {
                StyleExtractor = builder.StyleExtractor,
                CellSpacing = 0
            };
            for (int i = 0; i < ColumnWidths.Count; i++)
            {
                frameTable.Columns.Add(new Fx.TableColumn { Width = GetColumnWidth(i) });
            }

            var sectionEntryCollections = new List<SectionEntryCollection>();
            var rowGroup = new Fx.TableRowGroup();
            foreach (var row in ArrangeRows())
            {
                var tableRow = new Fx.TableRow();
                foreach (var slot in row)
                {
                    var tableCell = new Fx.TableCell();
                    if (slot.Cell != null)
                    {
                        tableCell.ColumnSpan = slot.ColumnSpan;
                        tableCell.RowSpan = slot.Cell.RowSpan;
                        DataIterator iterCell = GetCellIterator(iter, slot.Cell);
                        foreach (var section in slot.Cell.Sections)
                        {
                            // A new collection per section, so the entries of two sections in one
                            // cell stay apart.
                            var sectionEntries = new SectionEntryCollection();
                            section.GenerateFxFrameEntry(builder, sectionEntries, iterCell);
                            // The same Entry objects go into both the table cell and the section's
                            // collection, so one layout pass places them and the builder can still
                            // map them back to their section.
                            tableCell.Entry.Entries.AddRange(sectionEntries.Entries);
                            sectionEntryCollections.Add(sectionEntries);
                        }
                        iter.PostParseXaml.AddRange(iterCell.PostParseXaml);
                    }
                    tableRow.Cells.Add(tableCell);
                }
                rowGroup.Rows.Add(tableRow);
            }
            frameTable.RowGroups.Add(rowGroup);

            // A null levelEntries is replaced by an empty list, so AddPositionFrame always
            // receives a list.
            builder.AddPositionFrame(iter.XamlIdName, levelEntries ?? new List<Entry>(), frameEntries, frameTable, sectionEntryCollections);
        }

        #endregion -----------------------------------------------------------------------------------------------------

        #region Docx ---------------------------------------------------------------------------------------------------

        public void GenerateDocxElement(OpenXmlElement docxElement, DataIterator iter)
        {
            DataIterator iterInner = GetInnerIterator(iter);
            // Same resolution gate as the other outputs. Docx.Facility then receives the frame's
            // own iterator.
            if (!IsBindingResolvedInner(true, iterInner, true))
            {
                return;
            }
            Docx.Facility.GenerateDocxElement(docxElement, iterInner);
        }

        /// <summary>
        /// The headline, then the sections of the cells in reading order: row by row, left to
        /// right.
        /// </summary>
        public void GenerateDocxContent(OpenXmlElement docxElement, DataIterator iter)
        {
            if (HeadParagraph != null)
            {
                HeadParagraph.GenerateDocxElement(docxElement, iter);
            }
            // Row layout order is used, so a cell spanning rows is written once, in its first row.
            // Empty slots write nothing.
            foreach (var row in ArrangeRows())
            {
                foreach (var slot in row)
                {
                    if (slot.Cell != null)
                    {
                        DataIterator iterCell = GetCellIterator(iter, slot.Cell);
                        foreach (var section in slot.Cell.Sections)
                        {
                            section.GenerateDocxElement(docxElement, iterCell);
                        }
                    }
                }
            }
        }

        #endregion -----------------------------------------------------------------------------------------------------

        #region Xlsx ---------------------------------------------------------------------------------------------------

        /// <summary>
        /// Every section of the frame writes its own sheet. At the root (the export of this frame)
        /// the given iterator is already the frame's own one.
        /// </summary>
        public void GenerateXlsxContent(WorkbookPart workbookPart, DataIterator iter, bool isRoot)
        {
            // At the root the caller's iterator is used as it is, and no binding or IsUsed check
            // is made.
            DataIterator iterInner = iter;
            if (!isRoot)
            {
                iterInner = GetInnerIterator(iter);
                if (!IsBindingResolvedInner(true, iterInner, true))
                {
                    return;
                }
            }
            // Sheets follow FrameCells document order, not row layout order. A cell placed outside
            // the columns still writes its sections here.
            foreach (var cell in FrameCells)
            {
                DataIterator iterCell = GetCellIterator(iterInner, cell);
                foreach (var section in cell.Sections)
                {
                    section.GenerateXlsxContent(workbookPart, iterCell, false);
                }
            }
        }

        /// <summary>
        /// A frame has no single cell value, so writing into a cell does nothing.
        /// </summary>
        public void GenerateXlsxCell(WorksheetPart worksheetPart, DocumentFormat.OpenXml.Spreadsheet.Cell cell, DataIterator iter)
        {
        }

        #endregion -----------------------------------------------------------------------------------------------------

        #region Outline ------------------------------------------------------------------------------------------------

        public void GenerateOutlineNode(XElement nodeParent, DataIterator iter)
        {
            DataIterator iterInner = GetInnerIterator(iter);
            if (!IsBindingResolvedInner(true, iterInner, true))
            {
                return;
            }
            Facility.GenerateOutlineNode(nodeParent, iterInner);
        }

        public void GenerateOutlineContent(XElement nodeParent, DataIterator iterInner, string isChecked, string isEnabled)
        {
            var outlineXml = new XElement("Outline");
            outlineXml.Add(new XAttribute("Id", iterInner.XamlIdName));
            // An unset or unresolved title gives an empty Title attribute instead of a missing
            // one.
            outlineXml.Add(new XAttribute("Title", ParseTitle(iterInner) ?? ""));
            outlineXml.Add(new XAttribute("Type", Constants.OUTLINEITEM_TYPE_POSITIONFRAME));
            outlineXml.Add(new XAttribute("IsChecked", isChecked));
            outlineXml.Add(new XAttribute("IsEnabled", isEnabled));

            // Sections report their own outline nodes under the frame's node, in FrameCells
            // document order, each with its cell's iterator.
            foreach (var cell in FrameCells)
            {
                DataIterator iterCell = GetCellIterator(iterInner, cell);
                foreach (var section in cell.Sections)
                {
                    section.GenerateOutlineNode(outlineXml, iterCell);
                }
            }

            // As for levels, a disabled frame disables every outline node below it.
            if (isEnabled == "False")
            {
                // Descendants reaches every depth, so nested sections and their children are
                // disabled too. The test is an exact, case-sensitive match on "False".
                foreach (XElement desc in outlineXml.Descendants())
                {
                    desc.SetAttributeValue("IsEnabled", isEnabled);
                }
            }

            nodeParent.Add(outlineXml);
        }

        #endregion -----------------------------------------------------------------------------------------------------

        #region Helpers ------------------------------------------------------------------------------------------------

        /// <summary>
        /// Returns null without a title binding or when the XPath text comes back null;
        /// IsBindingResolvedInner treats the second case as unresolved.
        /// </summary>
        private string ParseTitle(DataIterator iterInner)
        {
            if (TitleXPathExpression == null)
            {
                return null;
            }
            return Facility.ParseMultiXPathText(TitleXPathExpression, iterInner.RtmlIter);
        }

        private DataIterator GetInnerIterator(DataIterator iter)
        {
            // A fresh iterator per call. The id extends the parent's id with this frame, and
            // Container lets receivers see which container they are inside.
            return new DataIterator
            {
                RtmlIter = Facility.EasyParseXPath(DataBindingXPathExpression, iter.RtmlIter, false),
                XamlIdName = XamlIdNameHelpers.ConcatenateXamlId(iter.XamlIdName, this),
                Container = this
            };
        }

        /// <summary>
        /// Sections of different cells have the same local index, so the cell is part of their id:
        /// frame id "L0_Pf1" and the third cell give "L0_Pf1_Fc2".
        /// </summary>
        private DataIterator GetCellIterator(DataIterator iterInner, FrameCell cell)
        {
            // The data node is shared and only the id changes, so sections behave as if they were
            // direct children of the frame.
            return new DataIterator
            {
                RtmlIter = iterInner.RtmlIter,
                XamlIdName = iterInner.XamlIdName + Constants.ID_SEPARATOR + Constants.ID_ACRONYM_FRAMECELL + cell.LocalIndex,
                Container = this
            };
        }

        /// <summary>
        /// A number is a fixed width; "auto" shares what the fixed widths leave (a star column);
        /// no width gives the content width divided by the column count.
        /// </summary>
        private GridLength GetColumnWidth(int index)
        {
            // The index must be below ColumnWidths.Count. Every caller loops over exactly that
            // range.
            string width = ColumnWidths[index];
            if (width == null)
            {
                // The share does not depend on the other columns: with a content width of 600 and
                // three columns, a column without a width gets 200 even if the others are fixed.
                return new GridLength(App.DataModel.Configuration.PageConfig.ContentSize.Width / ColumnWidths.Count);
            }
            if (string.Equals(width, Constants.RTXA_POSITIONFRAME_FRAMECOLUMN_WIDTH_AUTO, StringComparison.OrdinalIgnoreCase))
            {
                return new GridLength(1, GridUnitType.Star);
            }
            // Any text that is neither "auto" nor an invariant-culture number throws
            // FormatException. "150" gives a fixed width of 150.
            return new GridLength(double.Parse(width, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Lays the cells out row by row, the way table rows take their cells: a column still
        /// covered by a row span from above is skipped, a free column without a cell gets an empty
        /// slot, and a span is cut at the last column. Cells outside the columns are left out.
        /// Example: two columns, cell A at (0,0) with RowSpan 2 and cell B at (1,1) give the rows
        /// [A, empty] and [B].
        /// </summary>
        private List<List<FrameSlot>> ArrangeRows()
        {
            // The row count is one past the lowest row any cell reaches. Cells at Row 0 with
            // RowSpan 3 and at Row 2 with RowSpan 1 give 3 rows.
            int columnCount = ColumnWidths.Count;
            // Without columns no cell can be placed; an empty row would also stall the row walk
            // of the fixed-page table.
            int rowCount = (columnCount == 0 || FrameCells.Count == 0) ? 0 : FrameCells.Max(c => c.Row + c.RowSpan);
            // For each column, how many of the following rows a span from above still occupies.
            var coveredRows = new int[columnCount];
            var rows = new List<List<FrameSlot>>();
            for (int row = 0; row < rowCount; row++)
            {
                var slots = new List<FrameSlot>();
                int column = 0;
                while (column < columnCount)
                {
                    // A covered column gets no slot at all, because the spanning cell above
                    // already fills it.
                    if (coveredRows[column] > 0)
                    {
                        coveredRows[column]--;
                        column++;
                        continue;
                    }
                    // The first matching cell is taken. A cell whose start lies under another
                    // cell's span is never reached and is left out.
                    FrameCell cell = FrameCells.FirstOrDefault(c => c.Row == row && c.Column == column);
                    if (cell == null)
                    {
                        slots.Add(new FrameSlot { Cell = null, ColumnSpan = 1 });
                        column++;
                        continue;
                    }
                    // With three columns, a cell at column 2 with ColumnSpan 3 gets span 1.
                    int columnSpan = Math.Min(cell.ColumnSpan, columnCount - column);
                    slots.Add(new FrameSlot { Cell = cell, ColumnSpan = columnSpan });
                    for (int i = 0; i < columnSpan; i++)
                    {
                        // RowSpan 2 stores 1, so the next row skips these columns once. RowSpan 1
                        // stores 0, so no row is skipped.
                        coveredRows[column + i] = cell.RowSpan - 1;
                    }
                    column += columnSpan;
                }
                rows.Add(slots);
            }
            return rows;
        }

        /// <summary>
        /// A frame cell as read from the layout. Spans are at least 1, while Row and Column are
        /// taken as written.
        /// </summary>
        private sealed class FrameCell
        {
            public FrameCell()
            {
                Sections = new List<Section>();
            }

            public int LocalIndex { get; set; }
            public int Column { get; set; }
            public int ColumnSpan { get; set; }
            public int Row { get; set; }
            public int RowSpan { get; set; }
            public List<Section> Sections { get; private set; }
        }

        /// <summary>
        /// One entry of a laid-out row: Cell is null for an empty column, and ColumnSpan is the
        /// span after cutting at the last column.
        /// </summary>
        private sealed class FrameSlot
        {
            public FrameCell Cell { get; set; }
            public int ColumnSpan { get; set; }
        }

        #endregion -----------------------------------------------------------------------------------------------------
    }
}
