/*
 * Holds one user's changes to a single layout node, keyed by IDPath: its visibility, the sections
 * inserted before and after it, and its table group-by, filter and sort criteria. ReadRtumNode
 * fills an instance from a rtum UserModification element. When sections were read, it builds an
 * insert info for each one and registers it in the document's UserInsertedInfos. It then links
 * these infos into a doubly linked chain around a node for the target item, registered in
 * InsertedNodeInfos. The Generate methods hand the inserted sections, in list order, to each
 * section's XAML, preview block, fixed-layout, outline and Docx generators. SerializeToXElement
 * writes the data back using the element names ReadRtumNode reads.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;

namespace SolreVex.Report.UserModifications
{
    public class UserModification
    {
        /// <summary>
        /// Written as the IDPath attribute, and copied into TargetItemId of every insert info built
        /// from this modification.
        /// </summary>
        public string IDPath { get; set; } // reference to node ID in the report layout 

        /// <summary>
        /// True after the parameterless constructor, and also when a read rtum node has no
        /// IsVisible attribute.
        /// </summary>
        public bool IsVisible { get; set; }

        private List<LayoutElements.Section> _insertedBefore = new List<LayoutElements.Section>();
        /// <summary>
        /// The setter never replaces the list. It appends each section of the assigned list to the
        /// existing one and ignores null, so the getter always returns the same non-null list.
        /// Assigning the same list twice therefore adds its sections twice.
        /// </summary>
        public List<LayoutElements.Section> InsertedBefore
        {
            get
            {
                return _insertedBefore;
            }
            set
            {
                if (value != null)
                {
                    foreach (LayoutElements.Section section in value)
                    {
                        _insertedBefore.Add(section);
                    }
                }
            }
        }

        private List<LayoutElements.Section> _insertedAfter = new List<LayoutElements.Section>();
        /// <summary>
        /// Same append-only setter as InsertedBefore, so this list is never null either.
        /// </summary>
        public List<LayoutElements.Section> InsertedAfter
        {
            get
            {
                return _insertedAfter;
            }
            set
            {
                if (value != null)
                {
                    foreach (LayoutElements.Section section in value)
                    {
                        _insertedAfter.Add(section);
                    }
                }
            }
        }

        /// <summary>
        /// Stays null unless it is assigned or a TableGroupBys element is read. Null writes no
        /// element, while an empty list writes an empty wrapper.
        /// </summary>
        public List<TableGroupBy> GroupBys { get; set; }

        public List<TableFilter> Filters { get; set; }

        public List<TableSort> Sorts { get; set; }

        /// <summary>
        /// Passing null yields an empty IDPath and IsVisible true. With a source, the inserted
        /// sections are appended to this object's own lists. GroupBys, Filters and Sorts, however,
        /// take the source's list references, so both objects share those lists.
        /// </summary>
        public UserModification(UserModification userModification)
        {
            this.IDPath = (userModification == null) ? String.Empty : userModification.IDPath;
            this.IsVisible = (userModification == null) || userModification.IsVisible;

            if (userModification != null)
            {
                this.InsertedBefore = userModification.InsertedBefore;
                this.InsertedAfter = userModification.InsertedAfter;
                this.GroupBys = userModification.GroupBys;
                this.Filters = userModification.Filters;
                this.Sorts = userModification.Sorts;
            }
        }

        /// <summary>
        /// Equivalent to copying from null: IDPath is empty, IsVisible is true, and all table lists
        /// are null.
        /// </summary>
        public UserModification()
            : this(null)
        {
        }

        #region Serialization Methods For Rtum

        /// <summary>
        /// The IDPath attribute must be present; the rest are optional. IsVisible becomes false
        /// only when the attribute is present and is not "true" in any letter case. Sections are
        /// appended to the existing lists, so reading twice into the same instance duplicates them.
        /// Table sorts, filters and group-bys, by contrast, replace their lists.
        /// </summary>
        public void ReadRtumNode(XmlNode nodeUserModification)
        {
            this.IDPath = nodeUserModification.Attributes["IDPath"].Value;
            this.IsVisible = true;
            if (nodeUserModification.Attributes["IsVisible"] != null)
                this.IsVisible = nodeUserModification.Attributes["IsVisible"].Value.ToLower() == "true";

            foreach (XmlNode userModificationChildNode in nodeUserModification.ChildNodes)
            {
                if (userModificationChildNode.NodeType == XmlNodeType.Element)
                {
                    // The NodeType check above guarantees this cast succeeds.
                    XmlElement insertOrderElement = userModificationChildNode as XmlElement;

                    if (insertOrderElement.Name == "InsertBefore"
                        || insertOrderElement.Name == "InsertAfter")
                    {
                        foreach (XmlNode insertChildNode in insertOrderElement.ChildNodes)
                        {
                            if (insertChildNode.NodeType == XmlNodeType.Element)
                            {
                                // Each child element becomes one Section, in document order, so
                                // InsertBefore children keep their order in InsertedBefore.
                                LayoutElements.Section section = ReadRtumSection(insertChildNode);

                                if (section != null)
                                {
                                    if (insertOrderElement.Name == "InsertBefore")
                                        this.InsertedBefore.Add(section);
                                    else if (insertOrderElement.Name == "InsertAfter")
                                        this.InsertedAfter.Add(section);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Child elements with any other name are skipped without error.
                        if (insertOrderElement.Name == "TableSorts")
                            ReadRtumSort(insertOrderElement);
                        else if (insertOrderElement.Name == "TableFilters")
                            ReadRtumFilter(insertOrderElement);
                        else if (insertOrderElement.Name == "TableGroupBys")
                            ReadRtumGroupBy(insertOrderElement);
                    }
                }
            }

            // Since both lists are never null, this effectively tests whether any section was
            // read. Without sections, no insert infos or target node are built or registered.
            if ((this.InsertedBefore != null && this.InsertedBefore.Count > 0)
                || (this.InsertedAfter != null && this.InsertedAfter.Count > 0))
                InitialiseAndArrangeUserInsertedInfos();
        }

        /// <summary>
        /// A new list is created on each call, so a second TableGroupBys element would discard the
        /// group-bys read from the first. Children not named TableGroupBy are skipped.
        /// </summary>
        private void ReadRtumGroupBy(XmlNode tableGroupBysNode)
        {
            this.GroupBys = new List<TableGroupBy>();

            foreach (XmlNode groupByNode in tableGroupBysNode.ChildNodes)
            {
                XmlElement groupByElement = groupByNode as XmlElement;
                if (groupByElement != null && groupByElement.Name == "TableGroupBy")
                {
                    TableGroupBy tableGroupBy = new TableGroupBy();
                    tableGroupBy.Init(groupByElement);

                    this.GroupBys.Add(tableGroupBy);
                }
            }
        }

        /// <summary>
        /// Same pattern as the group-bys: the list is replaced, and only TableFilter children are
        /// read.
        /// </summary>
        private void ReadRtumFilter(XmlNode tableFiltersNode)
        {
            this.Filters = new List<TableFilter>();

            foreach (XmlNode filterNode in tableFiltersNode.ChildNodes)
            {
                XmlElement filterElement = filterNode as XmlElement;
                if (filterElement != null && filterElement.Name == "TableFilter")
                {
                    TableFilter tableFilter = new TableFilter();
                    tableFilter.Init(filterElement);

                    this.Filters.Add(tableFilter);
                }
            }
        }

        /// <summary>
        /// Same pattern again: the list is replaced, and only TableSort children are read.
        /// </summary>
        private void ReadRtumSort(XmlNode tableSortsNode)
        {
            this.Sorts = new List<TableSort>();

            foreach (XmlNode sortNode in tableSortsNode.ChildNodes)
            {
                XmlElement sortElement = sortNode as XmlElement;
                if (sortElement != null && sortElement.Name == "TableSort")
                {
                    TableSort tableSort = new TableSort();
                    tableSort.Init(sortElement);

                    this.Sorts.Add(tableSort);
                }
            }
        }

        /// <summary>
        /// Returns null only for a null node. ReadRtumNode passes only element nodes, so there it
        /// always gets a section.
        /// </summary>
        private LayoutElements.Section ReadRtumSection(XmlNode nodeBlockInsert)
        {
            if (nodeBlockInsert == null)
                return null;

            LayoutElements.Section result = new LayoutElements.Section();
            result.ReadLayoutNode(nodeBlockInsert);

            return result;
        }

        #endregion

        /// <summary>
        /// Construct user-inserted paragraphs.
        /// </summary>
        /// <param name="insertSection">Section of user-inserted paragraphs.</param>
        /// <param name="insertDirection">Direction of the insertion (before  vs after).</param>
        /// <returns></returns>
        private InsertInfoBase ConstructUserInsertedInfo(LayoutElements.Section insertSection, EInsertDirection insertDirection)
        {
            // Only a non-null info is given its target and direction and then registered.
            InsertInfoBase result = insertSection.CreateUserInsertInfo();
            if (result != null)
            {
                result.TargetItemId = this.IDPath;
                result.InsertDirection = insertDirection;

                // Removing any existing entry first means a repeated InsertedId replaces the
                // earlier info, so the key ends up holding one entry.
                if (App.DataModel.Document.UserInsertedInfos.ContainsKey(result.InsertedId))
                    App.DataModel.Document.UserInsertedInfos.Remove(result.InsertedId);

                App.DataModel.Document.UserInsertedInfos.Add(result.InsertedId, result);
            }

            return result;
        }

        /// <summary>
        /// Initialises the user-inserted paragraphs and arranges the order of the list of newly created paragraph.
        /// </summary>
        private void InitialiseAndArrangeUserInsertedInfos()
        {
            // Stands for the target layout item in the chain. Its InsertedId equals IDPath, so it
            // can sit between the before-infos and the after-infos.
            InsertInfoNode targetItemInsertInfo = new InsertInfoNode();
            targetItemInsertInfo.TargetItemId = this.IDPath;
            targetItemInsertInfo.InsertedId = this.IDPath;

            InsertInfoNode currentInsertInfo = null;

            /* If InsertedBefore has elements then construct user inserted infos for them and link them backwards starting from targetItemInsertInfo. */
            if (this.InsertedBefore != null && this.InsertedBefore.Count > 0)
            {
                // The before chain is built backwards from the last section, which sits directly
                // before the target. For InsertedBefore [A, B, C] the result is A <-> B <-> C <->
                // target, with A.Previous null.
                currentInsertInfo = ConstructUserInsertedInfo(this.InsertedBefore[this.InsertedBefore.Count - 1], EInsertDirection.Before);
                targetItemInsertInfo.Previous = currentInsertInfo;
                currentInsertInfo.Next = targetItemInsertInfo;
                currentInsertInfo.Previous = null;

                if (this.InsertedBefore.Count > 1)
                {
                    // Walks from index Count-2 down to 0, putting each new info in front of the
                    // current head of the chain.
                    for (int i = this.InsertedBefore.Count - 2; i >= 0; i--)
                    {
                        InsertInfoNode nextInsertInfo = ConstructUserInsertedInfo(this.InsertedBefore[i], EInsertDirection.Before);
                        currentInsertInfo.Previous = nextInsertInfo;
                        nextInsertInfo.Previous = null;
                        nextInsertInfo.Next = currentInsertInfo;
                        currentInsertInfo = nextInsertInfo;
                    }
                }
            }

            /* If InsertedAfter has elements then construct user inserted infos for them and link them forwards starting from targetItemInsertInfo. */
            if (this.InsertedAfter != null && this.InsertedAfter.Count > 0)
            {
                // The after chain starts at index 0, right after the target. For InsertedAfter [D,
                // E] the result is target <-> D <-> E, with E.Next null.
                currentInsertInfo = ConstructUserInsertedInfo(this.InsertedAfter[0], EInsertDirection.After);
                targetItemInsertInfo.Next = currentInsertInfo;
                currentInsertInfo.Previous = targetItemInsertInfo;
                currentInsertInfo.Next = null;

                if (this.InsertedAfter.Count > 1)
                {
                    // Each new info is appended at the tail, and currentInsertInfo moves along so
                    // the next one links after it.
                    for (int i = 1; i < this.InsertedAfter.Count; i++)
                    {
                        InsertInfoNode nextInsertInfo = ConstructUserInsertedInfo(this.InsertedAfter[i], EInsertDirection.After);
                        currentInsertInfo.Next = nextInsertInfo;
                        nextInsertInfo.Previous = currentInsertInfo;
                        nextInsertInfo.Next = null;
                        currentInsertInfo = nextInsertInfo;
                    }
                }
            }
            /* Register the target item node if it isn't yet. */
            if (!App.DataModel.Document.InsertedNodeInfos.ContainsKey(targetItemInsertInfo.TargetItemId))
                App.DataModel.Document.InsertedNodeInfos.Add(targetItemInsertInfo.TargetItemId, targetItemInsertInfo);
        }

        /// <summary>
        /// Generate the xaml node related to the document element or source attribute.
        /// </summary>
        /// <param name="nodeXaml">Xaml node of document element or source attribute.</param>
        /// <param name="iter">Data iterator.</param>
        public void GenerateXamlNodesBefore(System.Xml.Linq.XElement nodeXaml, LayoutElements.DataIterator iter)
        {
            // Sections are generated in list order, the same order in which they were read and are
            // written, so InsertedBefore[0] comes first.
            if (this.InsertedBefore != null)
                foreach (LayoutElements.Section section in this.InsertedBefore)
                    section.GenerateXamlNode(nodeXaml, iter);
        }

        /// <summary>
        /// Generate print preview blocks.
        /// </summary>
        /// <param name="blocks">Print preview blocks</param>
        /// <param name="iter">Data iterator.</param>
        public void GenerateBlocksBefore(System.Windows.Documents.BlockCollection blocks, LayoutElements.DataIterator iter)
        {
            // Each section adds its own preview blocks to the shared collection, in list order.
            if (this.InsertedBefore != null)
                foreach (LayoutElements.Section section in this.InsertedBefore)
                    section.GenerateBlock(blocks, iter);
        }

        /// <summary>
        /// Generate FixLayout entries.
        /// </summary>
        /// <param name="builder">The Fixed document builder object.</param>
        /// <param name="levelEntries">FixLayout entries of the container at current level, or containers between the current and lowest levels.</param>
        /// <param name="iter">Data iterator.</param>
        public void GenerateFxEntriesBefore(Report.Fx.Builder builder, IList<Report.Fx.Entry> levelEntries, IList<Report.Fx.Entry> entries, LayoutElements.DataIterator iter)
        {
            // levelEntries and entries are passed through unchanged to each section's fixed-layout
            // generator.
            if (this.InsertedBefore != null)
                foreach (LayoutElements.Section section in this.InsertedBefore)
                    section.GenerateFxEntry(builder, levelEntries, entries, iter);
        }

        /// <summary>
        /// Generate the xaml node related to the document element or source attribute.
        /// </summary>
        /// <param name="nodeXaml">Xaml node of document element or source attribute.</param>
        /// <param name="iter">Data iterator.</param>
        public void GenerateXamlNodesAfter(System.Xml.Linq.XElement nodeXaml, LayoutElements.DataIterator iter)
        {
            // Mirrors GenerateXamlNodesBefore for the sections inserted after the target.
            if (this.InsertedAfter != null)
                foreach (LayoutElements.Section section in this.InsertedAfter)
                    section.GenerateXamlNode(nodeXaml, iter);
        }

        /// <summary>
        /// Generate print preview blocks.
        /// </summary>
        /// <param name="blocks">Print preview blocks</param>
        /// <param name="iter">Data iterator.</param>
        public void GenerateBlocksAfter(System.Windows.Documents.BlockCollection blocks, LayoutElements.DataIterator iter)
        {
            // Mirrors GenerateBlocksBefore for the sections inserted after the target.
            if (this.InsertedAfter != null)
                foreach (LayoutElements.Section section in this.InsertedAfter)
                    section.GenerateBlock(blocks, iter);
        }

        /// <summary>
        /// Generate FixLayout entries.
        /// </summary>
        /// <param name="builder">The Fixed document builder object.</param>
        /// <param name="levelEntries">FixLayout entries of the container at current level, or containers between the current and lowest levels.</param>
        /// <param name="iter">Data iterator.</param>
        public void GenerateFxEntriesAfter(Report.Fx.Builder builder, IList<Report.Fx.Entry> levelEntries, IList<Report.Fx.Entry> entries, LayoutElements.DataIterator iter)
        {
            // Mirrors GenerateFxEntriesBefore for the sections inserted after the target.
            if (this.InsertedAfter != null)
                foreach (LayoutElements.Section section in this.InsertedAfter)
                    section.GenerateFxEntry(builder, levelEntries, entries, iter);
        }

        /// <summary>
        /// Generate Outline node.
        /// </summary>
        /// <param name="nodeParent">Parent Outline node.</param>
        /// <param name="iter">Data iterator.</param>
        public void GenerateOutlineNodesBefore(System.Xml.Linq.XElement nodeParent, LayoutElements.DataIterator iter)
        {
            // GenerateOutlineNode is called through the IContainer interface, hence the cast on
            // each section.
            if (this.InsertedBefore != null)
                foreach (LayoutElements.Section section in this.InsertedBefore)
                    ((LayoutElements.IContainer)section).GenerateOutlineNode(nodeParent, iter);
        }

        /// <summary>
        /// Generate Outline node.
        /// </summary>
        /// <param name="nodeParent">Parent Outline node.</param>
        /// <param name="iter">Data iterator.</param>
        public void GenerateOutlineNodesAfter(System.Xml.Linq.XElement nodeParent, LayoutElements.DataIterator iter)
        {
            // Same interface call as GenerateOutlineNodesBefore, for the after-sections.
            if (this.InsertedAfter != null)
                foreach (LayoutElements.Section section in this.InsertedAfter)
                    ((LayoutElements.IContainer)section).GenerateOutlineNode(nodeParent, iter);
        }

        /// <summary>
        /// Generating of Docx elements.
        /// </summary>
        /// <param name="docxElement">Docx element for generating.</param>
        /// <param name="iter">Data iterator for generating.</param>
        public void GenerateDocxElementsBefore(DocumentFormat.OpenXml.OpenXmlElement docxElement, LayoutElements.DataIterator iter)
        {
            // Each section appends its Docx output under the given element, in list order.
            if (this.InsertedBefore != null)
                foreach (LayoutElements.Section section
                    in this.InsertedBefore)
                    section.GenerateDocxElement(docxElement, iter);
        }
        /// <summary>
        /// Generating of Docx elements.
        /// </summary>
        /// <param name="docxElement">Docx element for generating.</param>
        /// <param name="iter">Data iterator for generating.</param>
        public void GenerateDocxElementsAfter(DocumentFormat.OpenXml.OpenXmlElement docxElement, LayoutElements.DataIterator iter)
        {
            // Mirrors GenerateDocxElementsBefore for the after-sections.
            if (this.InsertedAfter != null)
                foreach (LayoutElements.Section section
                    in this.InsertedAfter)
                    section.GenerateDocxElement(docxElement, iter);
        }

        /// <summary>
        /// Searches the InsertedBefore and InsertedAfter lists for the inserted section with the given id.
        /// </summary>
        public LayoutElements.IContainer SearchContentById(string idName)
        {
            // The before-sections are searched first, and the first section whose
            // UserModXamlIdName matches wins. If nothing matches in either list, the result is
            // null.
            if (this.InsertedBefore != null)
            {
                foreach (LayoutElements.Section section in this.InsertedBefore)
                {
                    if (section.UserModXamlIdName == idName)
                        return section;
                }
            }
            if (this.InsertedAfter != null)
            {
                foreach (LayoutElements.Section section in this.InsertedAfter)
                {
                    if (section.UserModXamlIdName == idName)
                        return section;
                }
            }

            return null;
        }

        #region Serialization Methods
        /// <summary>
        /// Visibility is written as lowercase "true" or "false", which the reader compares
        /// case-insensitively. Table criteria come first, then the insert lists. An empty insert
        /// list writes no element, and reading back then leaves the list empty, so the round trip
        /// matches.
        /// </summary>
        public XElement SerializeToXElement()
        {
            XElement xnodeUserModification = new XElement("UserModification");
            xnodeUserModification.Add(new XAttribute("IDPath", this.IDPath));
            xnodeUserModification.Add(new XAttribute("IsVisible", this.IsVisible ? "true" : "false"));

            // GroupBys, Filters and Sorts are each written only when non-null.
            WriteGroupByToXElement(xnodeUserModification);
            WriteFilterToXElement(xnodeUserModification);
            WriteSortToXElement(xnodeUserModification);

            if (this.InsertedBefore != null && this.InsertedBefore.Count > 0)
            {
                XElement xnodeInsertBefore = new XElement("InsertBefore");
                WriteInsertedSectionToXElement(xnodeInsertBefore, this.InsertedBefore);
                xnodeUserModification.Add(xnodeInsertBefore);
            }

            if (this.InsertedAfter != null && this.InsertedAfter.Count > 0)
            {
                XElement xnodeInsertAfter = new XElement("InsertAfter");
                WriteInsertedSectionToXElement(xnodeInsertAfter, this.InsertedAfter);
                xnodeUserModification.Add(xnodeInsertAfter);
            }

            return xnodeUserModification;
        }

        /// <summary>
        /// The wrapper is written even for an empty list. Read back, it gives an empty list rather
        /// than null, so the null-versus-empty state survives a round trip.
        /// </summary>
        private void WriteGroupByToXElement(XElement xnodeUserModification)
        {
            if (this.GroupBys != null)
            {
                XElement xnodeInsertAfter = new XElement("TableGroupBys");
                foreach (TableGroupBy itmGroup in this.GroupBys)
                {
                    xnodeInsertAfter.Add(itmGroup.SerializeToXElement());
                }
                xnodeUserModification.Add(xnodeInsertAfter);
            }
        }

        /// <summary>
        /// Same rule as the group-bys, using the TableFilters wrapper and each filter's own
        /// serialization.
        /// </summary>
        private void WriteFilterToXElement(XElement xnodeUserModification)
        {
            if (this.Filters != null)
            {
                XElement xnodeInsertAfter = new XElement("TableFilters");
                foreach (TableFilter itmFilter in this.Filters)
                {
                    xnodeInsertAfter.Add(itmFilter.SerializeToXElement());
                }
                xnodeUserModification.Add(xnodeInsertAfter);
            }
        }

        /// <summary>
        /// Same rule again, using the TableSorts wrapper.
        /// </summary>
        private void WriteSortToXElement(XElement xnodeUserModification)
        {
            if (this.Sorts != null)
            {
                XElement xnodeInsertAfter = new XElement("TableSorts");
                foreach (TableSort itmSort in this.Sorts)
                {
                    xnodeInsertAfter.Add(itmSort.SerializeToXElement());
                }
                xnodeUserModification.Add(xnodeInsertAfter);
            }
        }

        /// <summary>
        /// Each section is written in list order, which ReadRtumNode restores as the list order on
        /// reading.
        /// </summary>
        private void WriteInsertedSectionToXElement(XElement xnodeInsert, List<LayoutElements.Section> insertedSections)
        {
            foreach (LayoutElements.Section xnodeSection in insertedSections)
            {
                xnodeInsert.Add(xnodeSection.SerializeToXElement());
            }
        }
        #endregion
    }
}
