/*
 * Turns one layout element bound to a repeating data selection into per-item output for several
 * targets: a XAML tree, live WPF blocks, an Fx builder, an Open XML Word element and an outline
 * tree. ReadLayoutNode has to run first, because it sets the binding and title expressions, the
 * optional head paragraph and the child containers from the layout XML. Each public generation
 * entry evaluates the binding against the caller's iterator and stops if the iterator or the title
 * does not resolve. It then walks the selection in a do/while loop, giving every item an id of the
 * form parent_index and passing it to a format-specific facility. Before an item is passed on, the
 * loop records whether any descendant Section is visible, and the matching *Content method reads
 * that flag to choose between a full headline, a placeholder or nothing, then resets it. Find and
 * the binding checks walk the same item structure depth first.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using SolreVex.Report.UserModifications;
using System.Windows.Documents;
using System.Globalization;
using SolreVex.Report.Fx;
using SolreVex.Report.Docx;
using SolreVex.Report.Xlsx;
using SolreVex.Report.Utils;

namespace SolreVex.Report.LayoutElements
{
    /// <summary>
    /// Container whose children repeat once per node of its data selection, optionally headed by
    /// one paragraph per item.
    /// </summary>
    internal sealed class NestedItem : IContainer
    {
        #region Properties

        /// <summary>
        /// XPath evaluated per item to produce the outline title; the binding checks treat a null
        /// result as unresolved.
        /// </summary>
        public string TitleXPathExpression { get; set; }
        /// <summary>
        /// Child containers in layout-document order; this order is the output order for every
        /// format.
        /// </summary>
        private List<IContainer> Containers { get; set; }
        /// <summary>
        /// First non-container Paragraph child from the layout XML; later paragraphs are ignored,
        /// and null means no headline is ever emitted.
        /// </summary>
        private Paragraph HeadParagraph { get; set; }

        /// <summary>
        /// Per-item flag keyed by item id (for example "X_0"): true means a visible descendant
        /// Section was found, false means none was found, and null means the flag has already been
        /// consumed. Entries are overwritten or set to null, never removed, and the same dictionary
        /// is shared by all output formats on this instance.
        /// </summary>
        private Dictionary<string, bool?> IdToHasVisibleDescendantSection
        {
            get
            {
                return this.idTohasVisibleDescendantSection;
            }
        }
        private Dictionary<string, bool?> idTohasVisibleDescendantSection = new Dictionary<string, bool?>();

        #endregion

        #region Constructors

        public NestedItem()
        {
            this.Containers = new List<IContainer>();
        }

        #endregion

        #region IDisplayable Members

        public int LocalIndex { get; private set; }

        public string GetIdAcronym()
        {
            return "Ni";
        }

        public bool IsVisible
        {
            get
            {
                return true;
            }
        }

        public bool IsEnabled { get; private set; }

        #endregion

        #region IOutlined Members

        public bool IsOutlined
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Builds its own inner iterator, so exhausting it during the recursive check does not move
        /// any iterator the caller holds. With checkIsUsed set to true, a child must also report
        /// itself as used for the check to pass.
        /// </summary>
        public bool IsUsedResolved(bool doRecurse, DataIterator iter)
        {
            DataIterator iterInner = new DataIterator()
            {
                RtmlIter = Utils.Facility.EasyParseXPath(
                    this.DataBindingXPathExpression, iter.RtmlIter),
                XamlIdName = XamlIdNameHelpers.ConcatenateXamlId(
                    iter.XamlIdName, this),
                Container = this
            };

            if (!this.IsBindingResolvedInner(doRecurse, iterInner, true))
            {
                return false;
            }

            return true;
        }

        #endregion

        #region IDisplayableContent Members

        /// <summary>
        /// XPath read from the ItemsSource attribute and evaluated against the parent iterator to
        /// select the repeated nodes.
        /// </summary>
        public string DataBindingXPathExpression { get; set; }

        /// <summary>
        /// XAML文档生成
        /// </summary>
        /// <param name="nodeXaml">父节点</param>
        /// <param name="iterInner">数据游标</param>
        public void GenerateXamlContent(XElement nodeXaml, DataIterator iterInner) 
        {
            // Wraps one item in a XAML Section named with the item id, so children and the
            // headline land inside it.
            XElement nodeSection = new XElement((XNamespace)"http://schemas.microsoft.com/winfx/2006/xaml/presentation" + "Section",
                new XAttribute("Name", iterInner.XamlIdName),
                new XAttribute("Tag", "HierarchyContainer")
            );

            bool? hasVisibleDescendantSection;
            // Only consumes a flag stored by GenerateXamlContentLoop under this same id; if no
            // flag was stored, no headline or placeholder is written.
            if (this.HeadParagraph != null && this.IdToHasVisibleDescendantSection.TryGetValue(iterInner.XamlIdName, out hasVisibleDescendantSection))
            {
                if (hasVisibleDescendantSection.Equals(true))
                {
                    //段落为标题
                    this.GenerateXamlMatter(nodeSection, iterInner);
                }
                else if (hasVisibleDescendantSection.Equals(false))
                {
                    //段落为捷径
                    string idStr = this.ConcatenateHeadlineXamlId(iterInner.XamlIdName);
                    // No visible descendant section, so only a placeholder with the headline id
                    // and "MatterInLayout" is written instead of the paragraph content.
                    Utils.Facility.GenerateXamlNodeLayoutProxy(nodeSection, idStr, "MatterInLayout");
                }

                // Set to null rather than removed: a repeated call for the same id still finds the
                // key but matches neither branch, so the headline is not emitted twice.
                this.IdToHasVisibleDescendantSection[iterInner.XamlIdName] = null;
            }

            // Add children recursively.
            foreach (IContainer item in this.Containers)
            {
                // Children receive the same item iterator, so each child evaluates its own binding
                // relative to this item.
                item.GenerateXamlNode(nodeSection, iterInner);
            }

            // The section is attached only after all of its content has been added.
            nodeXaml.Add(nodeSection);
        }

        /// <summary>
        /// Headline id is the item id plus "ma", for example "X_0" becomes "X_0ma"; the placeholder
        /// and the real headline share this id.
        /// </summary>
        private string ConcatenateHeadlineXamlId(string levelId)
        {
            return levelId + "ma"; //matter
        }
        /// <summary>
        /// 生成序言源码
        /// </summary>
        /// <param name="nodeXaml"></param>
        /// <param name="iter"></param>
        public void GenerateXamlMatter(XElement nodeXaml, DataIterator iter) 
        {
            // Builds the headline wrapper for one item and lets the head paragraph write into it;
            // callers must ensure HeadParagraph is not null.
            string idStr = this.ConcatenateHeadlineXamlId(iter.XamlIdName);

            var nodeSection = new XElement((XNamespace)"http://schemas.microsoft.com/winfx/2006/xaml/presentation" + "Section");
            nodeSection.Add(new XAttribute("Name", idStr));
            nodeSection.Add(new XAttribute("Tag", "MatterContent"));
            // The wrapper carries the "MatterContent" tag and the same id the placeholder would
            // use, so both forms can be matched by name.
            nodeSection.Add(new XAttribute("FontSize", "0.0034"));
            this.HeadParagraph.GenerateXamlNode(nodeSection, iter);
            nodeXaml.Add(nodeSection);
        }

        /// <summary>
        /// 生成序言文档
        /// </summary>
        /// <param name="parentBlocks"></param>
        /// <param name="iter"></param>
        public void GenerateBlockMatter(BlockCollection parentBlocks, DataIterator iter)
        {
            string idStr = this.ConcatenateHeadlineXamlId(iter.XamlIdName);

            // WPF-object counterpart of GenerateXamlMatter; the font size is parsed with the
            // invariant culture so "0.0034" reads the same under any regional decimal separator.
            var blockSection = new System.Windows.Documents.Section()
            {
                Name = idStr,
                Tag = "MatterContent",
                FontSize = double.Parse("0.0034", CultureInfo.InvariantCulture)
            };
            this.HeadParagraph.GenerateBlock(blockSection.Blocks, iter);
            parentBlocks.Add(blockSection);
        }
        /// <summary>
        /// block 生成
        /// </summary>
        /// <param name="parentBlocks"></param>
        /// <param name="iterInner"></param>
        public void GenerateBlockContent(ICollection<Block> parentBlocks, DataIterator iterInner)
        {
            var blockSection = new System.Windows.Documents.Section()
            {
                Name = iterInner.XamlIdName,
                Tag = "HierarchyContainer",
            };

            bool? hasVisibleDescendantSection;
            // Same tri-state decision as the XAML path: true writes the headline, false writes a
            // layout placeholder, and null or a missing key writes neither.
            if (this.HeadParagraph != null && this.IdToHasVisibleDescendantSection.TryGetValue(iterInner.XamlIdName, out hasVisibleDescendantSection))
            {
                if (hasVisibleDescendantSection.Equals(true))
                {
                    this.GenerateBlockMatter(blockSection.Blocks, iterInner);
                }
                else if (hasVisibleDescendantSection.Equals(false))
                {
                    //段落为捷径
                    string idStr = this.ConcatenateHeadlineXamlId(iterInner.XamlIdName);
                    // The placeholder goes into the item's own section, ahead of the child blocks.
                    Utils.Facility.GenerateBlockLayoutProxy(blockSection.Blocks, idStr, "MatterInLayout");
                }

                // Consumes the flag so a later pass for the same id does not emit the headline
                // again.
                this.IdToHasVisibleDescendantSection[iterInner.XamlIdName] = null;
            }

            foreach (IContainer item in this.Containers)
            {
                item.GenerateBlock(blockSection.Blocks, iterInner);
            }

            // The item section is added to the parent only after its headline and children are
            // filled in.
            parentBlocks.Add(blockSection);
        }
        /// <summary>
        /// 序言生成
        /// </summary>
        /// <param name="builder"></param>
        /// <param name="entries"></param>
        /// <param name="iter"></param>
        public void GenerateFxMatter(Builder builder, IList<Entry> entries, DataIterator iter)
        {
            string idStr = this.ConcatenateHeadlineXamlId(iter.XamlIdName);

            // Head paragraph writes into the given entry list; null is passed as its level list.
            this.HeadParagraph.GenerateFxEntry(builder, null, entries, iter);
        }
        
        public void GenerateFxContent(Builder builder, IList<Entry> levelEntries, IList<Entry> entries, DataIterator iterInner)
        {
            // Opens a builder level named with the item id; in smart page-break mode the level is
            // cached together with the last level entry, or null when that list is empty.
            if(Builder.DoSmartPageBreaks)
                builder.AddCachedLevel(iterInner.XamlIdName, false,levelEntries.LastOrDefault());
            else
                builder.AddLevel(iterInner.XamlIdName, false);

            bool? hasVisibleDescendantSection;
            if (this.HeadParagraph != null && this.IdToHasVisibleDescendantSection.TryGetValue(iterInner.XamlIdName, out hasVisibleDescendantSection))
            {
                // Only the true case produces output here; when no visible descendant exists, no
                // placeholder is written for Fx.
                if (hasVisibleDescendantSection.Equals(true))
                {
                    //段落为标题
                    if (Builder.DoSmartPageBreaks)
                        this.GenerateFxMatter(builder, levelEntries, iterInner);
                    else
                        this.GenerateFxMatter(builder, entries, iterInner);
                }

                // Resets the flag after use, matching the XAML and block paths.
                this.IdToHasVisibleDescendantSection[iterInner.XamlIdName] = null;
            }

            foreach (IContainer item in this.Containers)
            {
                // Children receive both lists unchanged, so they follow the same page-break mode.
                item.GenerateFxEntry(builder, levelEntries, entries, iterInner);
            }
        }

        /// <summary>
        /// 配置窗口左侧设置界面源码生成
        /// </summary>
        /// <param name="nodeParent"></param>
        /// <param name="iter"></param>
        public void GenerateOutlineNode(XElement nodeParent, DataIterator iter)
        {
            // The non-recursive check passes when the iterator and the title resolve; child
            // content is not inspected.
            DataIterator iterInner = this.GetInnerIterator(iter);
            if (!this.IsBindingResolvedInner(false, iterInner, true))
            {
                return;
            }

            // Outline items are walked without computing the visible-descendant flags, which the
            // outline does not use.
            this.GenerateOutlineContentLoop(nodeParent, iterInner, "True");
        }
        
        ///<summary>
        ///配置窗口左侧目录项标题
        ///</summary>
        private string ParseTitle(DataIterator iterInner)
        {
            // Evaluates the title expression against the item's current node.
            return Utils.Facility.ParseMultiXPathText(this.TitleXPathExpression, iterInner.RtmlIter);
        }

        /// <summary>
        /// 生成配置界面左侧目录
        /// </summary>
        /// <param name="nodeParent">父节点</param>
        /// <param name="iterInner">数据游标</param>
        /// <param name="isChecked">组是否显示为打钩</param>
        public void GenerateOutlineContent(XElement nodeParent, DataIterator iterInner, string isChecked, string isEnabled)
        {
            //窗口左侧目录项
            string niTitle = this.ParseTitle(iterInner);
            // A title that does not resolve becomes an empty string, so the Title attribute is
            // always present.
            if (niTitle == null)
            {
                niTitle = "";
            }

            // One outline element per item, keyed by the same id the document outputs use, so
            // outline entries and generated sections share names.
            XElement nodeNestedItem = new XElement("Outline", new object[]{
                new XAttribute("Id", iterInner.XamlIdName),
                new XAttribute("Title", niTitle),
                new XAttribute("Type", "NestedItem"),
                new XAttribute("IsChecked", isChecked),
                new XAttribute("IsEnabled", isEnabled)
                });

            foreach (IContainer item in this.Containers)
            {
                item.GenerateOutlineNode(nodeNestedItem, iterInner);
            }
            // Exact, case-sensitive comparison with "False": a disabled item forces IsEnabled to
            // "False" on every descendant, overriding whatever its children wrote.
            if (isEnabled == "False")
            {
                foreach (XElement item in nodeNestedItem.Descendants())
                {
                    item.SetAttributeValue("IsEnabled", isEnabled);
                }
            }

            nodeParent.Add(nodeNestedItem);
        }

        

        /// <summary>
        /// Depth-first search returning the first iterator that satisfies the predicate, or null.
        /// The unindexed inner iterator is tested first, then each item id followed by that item's
        /// children in order.
        /// </summary>
        public DataIterator Find(Func<DataIterator, bool> predicate, DataIterator iter)
        {
            DataIterator iterInner = this.GetInnerIterator(iter);
            if (!this.IsBindingResolvedInner(false, iterInner, true))
            {
                return null;
            }

            // Lets a caller match this element as a whole, before any individual item is
            // considered.
            if (predicate(iterInner))
            {
                return iterInner;
            }

            int index = 0;

            // The body runs before MoveNext is first called, so item _0 is always visited; later
            // items advance the iterator shared with the caller's inner iterator.
            do
            {
                DataIterator iterChild = new DataIterator()
                {
                    RtmlIter = iterInner.RtmlIter,
                    XamlIdName = this.ConcatenateXamlIdName(iterInner.XamlIdName, index),
                    Container = this
                };

                if (predicate(iterChild))
                {
                    return iterChild;
                }

                // Returns as soon as a child finds a match, leaving the shared iterator positioned
                // at that item.
                foreach (IContainer item in this.Containers)
                {
                    DataIterator found = item.Find(predicate, iterChild);
                    if (found != null)
                    {
                        return found;
                    }
                }

                ++index;
            } while (iterInner.RtmlIter.MoveNext());

            return null;
        }
        /// <summary>
        /// Searches the child containers, not this element itself, for the first Section that would
        /// be shown; a non-null result becomes the per-item true flag.
        /// </summary>
        private DataIterator FindFirstVisibleDescendantSection(DataIterator parentIter)
        {
            var predicateHasVisibleSection = 
                new Func<DataIterator, bool>(
                    (iterSection) =>
                    { 
                        // Only Section containers can match; every other container type returns
                        // false, although the search still descends through it.
                        if (iterSection.Container is Section section)
                        {
                            UserModification userMod;
                            // A stored user modification for the section's id wins: a hidden
                            // modification returns false and does not fall back to the section's
                            // own visibility.
                            if (App.DataModel.Configuration.ModificationHolder.TryGetValue(iterSection.XamlIdName, out userMod))
                            {
                                if (userMod.IsVisible)
                                {
                                    return true;
                                }
                            }
                            else if (section.IsVisible)
                            {
                                // Without a modification, a visible section counts unless the
                                // configuration is fixed, in which case it must also resolve as
                                // used, recursively.
                                return !App.DataModel.Configuration.IsFixed || section.IsUsedResolved(true, iterSection); 
                            }
                        }
                        
                        return false;
                    });

            // Children are tried in layout order, and the first hit stops the search.
            foreach (IContainer item in this.Containers)
            {
                DataIterator iterFound = item.Find(predicateHasVisibleSection, parentIter);
                if (iterFound != null)
                {
                    return iterFound;
                }
            }

            return null;
        }
        // Docx
        public void GenerateDocxContent(OpenXmlElement docElement, DataIterator iterInner)
        {
            // Word output writes the headline only for a true flag and never writes a placeholder;
            // the flag is reset even when no flag was stored.
            if(this.HeadParagraph != null)
            {
                bool? hasVisibleDescendantSection;
                if (this.IdToHasVisibleDescendantSection.TryGetValue(iterInner.XamlIdName, out hasVisibleDescendantSection) && hasVisibleDescendantSection.Equals(true))
                {
                    this.HeadParagraph.GenerateDocxElement(docElement, iterInner);
                }
                this.IdToHasVisibleDescendantSection[iterInner.XamlIdName] = null;
            }
            // Recursively add children.
            foreach (IContainer item in this.Containers)
            {
                // Children write directly into the same Word element, with no wrapper per item.
                item.GenerateDocxElement(docElement, iterInner);
            }
        }

        // Xlsx

        public void GenerateXlsxContent(WorkbookPart workbookPart, DataIterator iter, bool isRoot)
        {
        }

        public void GenerateXlsxCell(WorksheetPart worksheetPart, DocumentFormat.OpenXml.Spreadsheet.Cell cell, DataIterator iter)
        {
        }
        #endregion

        #region IReadable Members

        /// <summary>
        /// 解析配置文件中的节点
        /// </summary>
        /// <param name="nodeNestedItem">xml节点</param>
        public void ReadLayoutNode(System.Xml.XmlNode nodeNestedItem)
        {
            // A null node leaves every property at its default, including IsEnabled as false.
            if (nodeNestedItem == null)
            {
                return;
            }

            this.LocalIndex = XamlIdNameHelpers.GetLocalIndex(nodeNestedItem as XmlElement);

            // DataBindingXPathExpression
            this.DataBindingXPathExpression = nodeNestedItem.Attributes["ItemsSource"].Value;
            // ItemsSource is read without a null check above, so the attribute must be present;
            // Title is optional and leaves the title expression null.
            if (nodeNestedItem.Attributes["Title"] != null)
            {
                this.TitleXPathExpression = nodeNestedItem.Attributes["Title"].Value;
            }

            // IsEnabled defaults to true when the attribute is absent; any value other than a
            // case-insensitive "true" disables the element.
            this.IsEnabled = true;
            if (nodeNestedItem.Attributes["IsEnabled"] != null)
            {
                this.IsEnabled = (nodeNestedItem.Attributes["IsEnabled"].Value.ToLower() == "true");
            }

            // Parse child containers
            foreach (System.Xml.XmlNode child in nodeNestedItem.ChildNodes)
            {
                // Text, comment and whitespace nodes are skipped.
                if (child.NodeType != XmlNodeType.Element)
                {
                    continue;
                }

                // Instatiate a child content of root via name.
                IContent childContent = ReflectionHelpers.CreateContent(child.Name);
                // Element names that the reflection helper cannot map to content are ignored.
                if (childContent == null)
                {
                    continue;
                }

                // Delegate reading the contents of child elements that implement IContainer.
                if (childContent is IContainer childContainer)
                {
                    // Containers are checked before paragraphs, so anything that is a container
                    // always goes into Containers.
                    childContainer.ReadLayoutNode(child);
                    this.Containers.Add(childContainer);
                    continue;
                }

                // Parse header paragraph.
                if (childContent is Paragraph paragraph && this.HeadParagraph == null)
                {
                    // Only the first paragraph becomes the headline; the null check on
                    // HeadParagraph skips any later ones.
                    paragraph.ReadLayoutNode(child);
                    this.HeadParagraph = paragraph;
                    continue;
                }
            }
        }

        #endregion

        public InsertInfoBase CreateUserInsertInfo()
        {
            return null;
        }

        #region Utilities

        /// <summary>
        /// Fails when the binding yields no iterator or the title does not resolve. With doRecurse
        /// set, it also fails if any item's head paragraph does not resolve, or if no child in any
        /// item resolves (and, when checkIsUsed is set, is also used). This recursive path runs the
        /// iterator to its end.
        /// </summary>
        private bool IsBindingResolvedInner(bool doRecurse, DataIterator iterInner, bool checkIsUsed)
        {
            if (iterInner.RtmlIter == null)
            {
                return false;
            }

            if (this.ParseTitle(iterInner) == null)
            {
                return false;
            }

            // The non-recursive mode used by the generation entries stops after the two cheap
            // checks.
            if (doRecurse)
            {
                bool didFindVisibleSubgroup = false;
                int index = 0;

                do
                {
                    DataIterator iterChild = new DataIterator()
                    {
                        RtmlIter = iterInner.RtmlIter,
                        XamlIdName = this.ConcatenateXamlIdName(iterInner.XamlIdName, index),
                        Container = this
                    };

                    // A single item whose headline does not resolve fails the whole element
                    // immediately.
                    if (this.HeadParagraph != null && !this.HeadParagraph.IsBindingResolved(doRecurse, iterChild))
                    {
                        return false;
                    }

                    // Does not stop at the first success: every child of every item is still
                    // checked.
                    foreach (IContainer item in this.Containers)
                    {
                        if (item.IsBindingResolved(doRecurse, iterChild))
                        {
                            if (checkIsUsed)
                            {
                                if (item.IsUsedResolved(doRecurse, iterChild))
                                    didFindVisibleSubgroup = true;
                            }
                            else
                                didFindVisibleSubgroup = true;
                        }
                    }

                    ++index;
                } while (iterInner.RtmlIter.MoveNext());

                // Example: two items, each with no resolved child, ends with the flag still false,
                // so the element is treated as unresolved.
                if (!didFindVisibleSubgroup)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Same as IsUsedResolved except that a resolved child is enough; it is not also required
        /// to be used.
        /// </summary>
        public bool IsBindingResolved(bool doRecurse, DataIterator iter)
        {
            DataIterator iterInner = new DataIterator()
            {
                RtmlIter = Utils.Facility.EasyParseXPath(
                    this.DataBindingXPathExpression, iter.RtmlIter),
                XamlIdName = XamlIdNameHelpers.ConcatenateXamlId(
                    iter.XamlIdName, this),
                Container = this
            };

            if (!this.IsBindingResolvedInner(doRecurse, iterInner, false))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// XAML entry point: resolve, loop over the items, then pass the post-parse entries
        /// collected from the items up to the caller's iterator.
        /// </summary>
        public void GenerateXamlNode(XElement nodeXaml, DataIterator iter)
        {
            DataIterator iterInner = this.GetInnerIterator(iter);
            if (!this.IsBindingResolvedInner(false, iterInner, true))
            {
                return;
            }

            this.GenerateXamlContentLoop(nodeXaml, iterInner);
            // Items add their post-parse entries to iterInner inside the loop; this line forwards
            // them one level up.
            iter.PostParseXaml.AddRange(iterInner.PostParseXaml);
        }
        public void GenerateBlock(BlockCollection parentBlocks, DataIterator iter)
        {
            DataIterator iterInner = this.GetInnerIterator(iter);
            if (!this.IsBindingResolvedInner(false, iterInner, true))
            {
                return;
            }

            this.GenerateBlockContentLoop(parentBlocks, iterInner);
            iter.PostParseXaml.AddRange(iterInner.PostParseXaml);
        }

        public void GenerateFxEntry(Builder builder, IList<Entry> levelEntries, IList<Entry> entries, DataIterator iter)
        {
            // A cancelled build produces no entries for this element or its children.
            if (builder.IsCancellationRequested)
            {
                return;
            }

            DataIterator iterInner = this.GetInnerIterator(iter);
            if (!this.IsBindingResolvedInner(false, iterInner, true))
            {
                return;
            }

            this.GenerateFxContentLoop(builder, levelEntries, entries, iterInner);
            iter.PostParseXaml.AddRange(iterInner.PostParseXaml);
        }

        /// <summary>
        /// Word entry point; unlike the XAML, block and Fx entries, it does not forward post-parse
        /// entries to the caller.
        /// </summary>
        public void GenerateDocxElement(OpenXmlElement docElement, DataIterator iter)
        {
            DataIterator iterInner = this.GetInnerIterator(iter);
            if (!this.IsBindingResolvedInner(false, iterInner, true))
                return;

            this.GenerateDocxContentLoop(docElement, iterInner);
        }

        /// <summary>
        /// Per-item XAML loop. The visibility flag has to be stored before the facility call,
        /// because the content method for the same id reads it then.
        /// </summary>
        private void GenerateXamlContentLoop(XElement nodeXaml, DataIterator iterInner)
        {
            int index = 0;
            do
            {
                DataIterator iterChild = new DataIterator()
                {
                    RtmlIter = iterInner.RtmlIter,
                    XamlIdName = this.ConcatenateXamlIdName(iterInner.XamlIdName, index),
                    Container = this
                };

                if (this.HeadParagraph != null)
                {
                    DataIterator iterSection = iterChild.Clone();
                    // The search is given a clone of the item iterator, not the item iterator
                    // itself. The stored value is true when a visible descendant Section was
                    // found.
                    IdToHasVisibleDescendantSection[iterChild.XamlIdName] = FindFirstVisibleDescendantSection(iterSection) != null;
                }
                Utils.Facility.GenerateXamlNode(nodeXaml, iterChild);

                // Collects each item's post-parse entries so the entry point can forward them
                // after the loop.
                iterInner.PostParseXaml.AddRange(iterChild.PostParseXaml);

                ++index;
            } while (iterInner.RtmlIter.MoveNext());
        }
        /// <summary>
        /// Block-output version of the XAML loop, with the same flag-before-generation order and
        /// post-parse collection.
        /// </summary>
        private void GenerateBlockContentLoop(BlockCollection parentBlocks, DataIterator iterInner)
        {
            int index = 0;
            do
            {
                DataIterator iterChild = new DataIterator()
                {
                    RtmlIter = iterInner.RtmlIter,
                    XamlIdName = this.ConcatenateXamlIdName(iterInner.XamlIdName, index),
                    Container = this
                };

                if (this.HeadParagraph != null)
                {
                    DataIterator iterSection = iterChild.Clone();
                    IdToHasVisibleDescendantSection[iterChild.XamlIdName] = FindFirstVisibleDescendantSection(iterSection) != null;
                }
                Utils.Facility.GenerateBlock(parentBlocks, iterChild);

                iterInner.PostParseXaml.AddRange(iterChild.PostParseXaml);

                ++index;
            } while (iterInner.RtmlIter.MoveNext());
        }
        /// <summary>
        /// Fx version of the item loop; both entry lists are passed through unchanged to each item.
        /// </summary>
        private void GenerateFxContentLoop(Builder builder, IList<Entry> levelEntries,IList<Entry> entries, DataIterator iterInner)
        {
            int index = 0;
            do
            {
                DataIterator iterChild = new DataIterator()
                {
                    RtmlIter = iterInner.RtmlIter,
                    XamlIdName = this.ConcatenateXamlIdName(iterInner.XamlIdName, index),
                    Container = this
                };

                if (this.HeadParagraph != null)
                {
                    DataIterator iterSection = iterChild.Clone();
                    IdToHasVisibleDescendantSection[iterChild.XamlIdName] = FindFirstVisibleDescendantSection(iterSection) != null;
                }
                Fx.Facility.GenerateFxEntry(builder, levelEntries, entries, iterChild);

                iterInner.PostParseXaml.AddRange(iterChild.PostParseXaml);

                ++index;
            } while (iterInner.RtmlIter.MoveNext());
        }

        /// <summary>
        /// Outline loop: only assigns item ids and delegates; no visibility flags are computed.
        /// </summary>
        private void GenerateOutlineContentLoop(XElement nodeParent, DataIterator iterInner, string strIsChecked)
        {
            int index = 0;
            do
            {
                DataIterator iterChild = new DataIterator()
                {
                    RtmlIter = iterInner.RtmlIter,
                    XamlIdName = this.ConcatenateXamlIdName(iterInner.XamlIdName, index),
                    Container = this
                };

                // Each item id here matches the id the document loops produce, for example "X_0"
                // and "X_1".
                Utils.Facility.GenerateOutlineNode(nodeParent, iterChild);

                ++index;
            } while (iterInner.RtmlIter.MoveNext());
        }

        /// <summary>
        /// Word version of the item loop; stores the flag that GenerateDocxContent reads, and
        /// collects no post-parse entries.
        /// </summary>
        private void GenerateDocxContentLoop(OpenXmlElement docElement, DataIterator iterInner)
        {
            int index = 0;
            do
            {
                DataIterator iterChild = new DataIterator()
                {
                    RtmlIter = iterInner.RtmlIter,
                    XamlIdName = this.ConcatenateXamlIdName(iterInner.XamlIdName, index),
                    Container = this
                };

                if (this.HeadParagraph != null)
                {
                    DataIterator iterSection = iterChild.Clone();
                    IdToHasVisibleDescendantSection[iterChild.XamlIdName] = FindFirstVisibleDescendantSection(iterSection) != null;
                }
                Docx.Facility.GenerateDocxElement(docElement, iterChild);

                ++index;
            } while (iterInner.RtmlIter.MoveNext());
        }

        /// <summary>
        /// Item id is the element id, an underscore and the zero-based item position, for example
        /// "X" and 2 give "X_2".
        /// </summary>
        private string ConcatenateXamlIdName(string niId, int index)
        {
            return niId + "_" + index;
        }

        /// <summary>
        /// Evaluates the binding against the caller's current node and derives this element's id
        /// from the caller's id; each call builds a new iterator object.
        /// </summary>
        private DataIterator GetInnerIterator(DataIterator iter)
        {
            return new DataIterator()
            {
                RtmlIter = Utils.Facility.EasyParseXPath(
                    this.DataBindingXPathExpression, iter.RtmlIter),
                XamlIdName = XamlIdNameHelpers.ConcatenateXamlId(
                    iter.XamlIdName, this),
                Container = this
            };
        }

        #endregion
    }
}
