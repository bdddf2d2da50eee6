/*
 * Level reads one layout element that describes a report hierarchy level and renders it as XAML,
 * WPF flow blocks, FX entries, Word (Docx) content or an outline tree. ReadLayoutNode builds it
 * once from XML: the ItemsSource and Title XPath expressions, the IsEnabled, IsUsed and HasNewPage
 * settings, the child containers and an optional head paragraph. Each Generate entry point follows
 * the same steps. It binds a fresh inner DataIterator to ItemsSource, rejects the level through
 * IsBindingResolvedInner, and otherwise hands the inner iterator to a Facility. The *Content and
 * *Matter methods then render the section, the head matter and the children.
 * HasVisibleDescendantSection is set before that hand-off and is read and reset to null by the
 * Content methods. When it is null, no head matter or proxy is produced.
 */
namespace SolreVex.Report.LayoutElements
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Xml.Linq;
    using System.Xml.XPath;
    using SolreVex.Report.Utils;
    using System.Collections.Generic;
    using System.Windows.Documents;
    using System.Xml;
    using SolreVex.Report.Fx;
    using Facility = SolreVex.Report.Utils.Facility;

    /// <summary>
    /// Plays both the container and the content role. IsVisible and IsOutlined are fixed at true,
    /// so whether a level shows depends only on binding resolution and its IsUsed condition.
    /// </summary>
    internal class Level : IContainer, IContent
    {
        public Level()
        {
            // Containers starts empty so ReadLayoutNode can append to it. A level with no child
            // containers never resolves when checked recursively, because IsBindingResolvedInner
            // needs at least one child that resolves.
            Containers = new List<IContainer>();
        }

        public List<IContainer> Containers { get; set; }

        public string DataBindingXPathExpression { get; set; }

        public string TitleXPathExpression { get; set; }

        public void ReadLayoutNode(XmlNode nodeLevel)
        {
            if (nodeLevel == null)
            {
                return;
            }

            LocalIndex = XamlIdNameHelpers.GetLocalIndex(nodeLevel as XmlElement);

            // ItemsSource is optional. When the attribute is absent, DataBindingXPathExpression
            // keeps its previous value, which is null on a fresh Level.
            if (nodeLevel.Attributes["ItemsSource"] != null)
            {
                DataBindingXPathExpression = nodeLevel.Attributes["ItemsSource"].Value;
            }

            // Title is read without a presence check, so the layout node must carry a Title
            // attribute or this line throws a NullReferenceException.
            TitleXPathExpression = nodeLevel.Attributes["Title"].Value;

            // IsEnabled defaults to true. Any attribute value other than "true" in some letter
            // case, such as "yes" or "1", disables the level.
            IsEnabled = true;
            if (nodeLevel.Attributes["IsEnabled"] != null)
            {
                IsEnabled = nodeLevel.Attributes["IsEnabled"].Value.ToLower() == "true";
            }

            // The IsUsed and HasNewPage settings are reset before reading, so reading a further
            // node does not keep the values from an earlier one.
            _isUsedExpression = null;
            if (nodeLevel.Attributes["IsUsed"] != null)
            {
                _isUsedExpression = nodeLevel.Attributes["IsUsed"].Value;
            }

            HasNewPage = false;
            if (nodeLevel.Attributes["HasNewPage"] != null)
            {
                HasNewPage = nodeLevel.Attributes["HasNewPage"].Value.ToLower() == "true";
            }

            // Only element children are considered. Text, comments and whitespace are skipped, and
            // so are element names for which CreateContent returns null.
            foreach (XmlNode node in nodeLevel.ChildNodes)
            {
                if (node.NodeType != XmlNodeType.Element)
                {
                    continue;
                }

                var content = ReflectionHelpers.CreateContent(node.Name);
                if (content == null)
                {
                    continue;
                }

                // Containers are read recursively and kept in document order. That is the order in
                // which every Generate method and Find visit them.
                if (content is IContainer container)
                {
                    container.ReadLayoutNode(node);
                    Containers.Add(container);
                }
                else if (content is Paragraph paragraph)
                {
                    // Only the first Paragraph child becomes the head paragraph. Later paragraphs
                    // are created but neither read nor kept.
                    if (HeadParagraph == null)
                    {
                        paragraph.ReadLayoutNode(node);
                        HeadParagraph = paragraph;
                    }
                }
            }
        }

        /// <summary>
        /// Levels provide no user insert info; this always returns null.
        /// </summary>
        public SolreVex.Report.UserModifications.InsertInfoBase CreateUserInsertInfo()
        {
            return null;
        }

        #region General ------------------------------------------------------------------------------------------------

        /// <summary>
        /// Decides whether the level has anything to render for iterInner. The checks run in order:
        /// a bound node set, a non-null title, the IsUsed condition when checkIsUsed is set, and,
        /// with doRecurse, the head paragraph plus at least one child container. Example: with
        /// three children of which only the second resolves, the result is true. With checkIsUsed,
        /// that second child must also pass IsUsedResolved, or the result is false.
        /// </summary>
        private bool IsBindingResolvedInner(bool doRecurse, DataIterator iterInner, bool checkIsUsed)
        {
            // 'iterInner.RtmlIter == null'
            // Case: ItemsSource is given but does not evaluate to a real XPath.
            // Would be bad to simply use 'this.RtmlContainer' instead, since this would ignore
            // the fact that the ItemsSource-field was actually filled in the layout!
            if (iterInner.RtmlIter == null)
            {
                return false;
            }

            // A null title rejects the level even when its data node exists.
            var title = ParseTitle(iterInner);
            if (title == null)
            {
                return false;
            }

            if (checkIsUsed && _isUsedExpression != null)
            {
                if (!Facility.EvaluateCondition(_isUsedExpression, iterInner.RtmlIter))
                {
                    return false;
                }
            }

            if (doRecurse)
            {
                // Tracks whether any child container survives the checks. It stays false when
                // Containers is empty, which makes the recursive check fail.
                var anyInnerVisible = false;

                // Headline
                if (HeadParagraph != null && !HeadParagraph.IsBindingResolved(doRecurse, iterInner))
                {
                    return false;
                }

                // Containers
                foreach (var presentation in Containers)
                {
                    if (presentation.IsBindingResolved(doRecurse, iterInner))
                    {
                        if (checkIsUsed)
                        {
                            if (presentation.IsUsedResolved(doRecurse, iterInner))
                            {
                                anyInnerVisible = true;
                            }
                        }
                        else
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
        /// Binding check without the IsUsed condition. Because checkIsUsed is false, the children
        /// are also asked only IsBindingResolved and never IsUsedResolved.
        /// </summary>
        public bool IsBindingResolved(bool doRecurse, DataIterator iter)
        {
            // The inner iterator moves to the ItemsSource node set and extends the XAML id with
            // this level, so the title, the conditions and the children are resolved against the
            // level's own data.
            DataIterator iterInner = new DataIterator
                {
                    RtmlIter = SetToItemsSource(iter.RtmlIter),
                    XamlIdName = XamlIdNameHelpers.ConcatenateXamlId(iter.XamlIdName, this),
                    Container = this
                };
            if (!IsBindingResolvedInner(doRecurse, iterInner,false))
            {
                return false;
            }

            return true;
        }

        #endregion -----------------------------------------------------------------------------------------------------

        #region Xaml ---------------------------------------------------------------------------------------------------

        /// <summary>
        /// The visibility search runs on a clone of the incoming iterator, not on the caller's
        /// iterator. Its result is stored for GenerateXamlContent. Here it is computed only when a
        /// head paragraph exists.
        /// </summary>
        public void GenerateXamlNode(XElement nodeXaml, DataIterator iter)
        {
            if (HeadParagraph != null)
            {
                var firstVisibleSection = FindFirstVisibleDescendantSection(iter.Clone());
                HasVisibleDescendantSection = (firstVisibleSection != null);
            }

            DataIterator iterInner = new DataIterator
                {
                    RtmlIter = SetToItemsSource(iter.RtmlIter),
                    XamlIdName = XamlIdNameHelpers.ConcatenateXamlId(iter.XamlIdName, this),
                    Container = this
                };
            // Full check with recursion and the IsUsed condition. A level that fails it emits
            // nothing and adds no post-parse entries.
            if (!IsBindingResolvedInner(true, iterInner,true))
            {
                return;
            }

            Facility.GenerateXamlNode(nodeXaml, iterInner, false);

            // Post-parse XAML collected on the inner iterator is appended to the caller's list;
            // otherwise it would stay on the inner iterator, which is discarded here.
            iter.PostParseXaml.AddRange(iterInner.PostParseXaml);
        }

        #endregion -----------------------------------------------------------------------------------------------------

        #region Block --------------------------------------------------------------------------------------------------

        /// <summary>
        /// Same sequence as GenerateXamlNode, but the output is WPF flow blocks. The visibility
        /// search again runs only when a head paragraph exists.
        /// </summary>
        public void GenerateBlock(BlockCollection parentBlocks, DataIterator iter)
        {
            if (HeadParagraph != null)
            {
                DataIterator iterClone = iter.Clone();
                var firstVisibleSection = FindFirstVisibleDescendantSection(iterClone);
                HasVisibleDescendantSection = (firstVisibleSection != null);
            }

            DataIterator iterInner = new DataIterator
            {
                RtmlIter = SetToItemsSource(iter.RtmlIter),
                XamlIdName = XamlIdNameHelpers.ConcatenateXamlId(iter.XamlIdName, this),
                Container = this
            };
            if (!IsBindingResolvedInner(true, iterInner, true))
            {
                return;
            }

            Facility.GenerateBlock(parentBlocks, iterInner, false);

            iter.PostParseXaml.AddRange(iterInner.PostParseXaml);
        }

        #endregion -----------------------------------------------------------------------------------------------------

        #region FX -----------------------------------------------------------------------------------------------------

        /// <summary>
        /// Returns before any work when cancellation is requested. Unlike the XAML and block paths,
        /// the visibility search also runs when only HasNewPage is set, because GenerateFxContent
        /// uses its result to decide on a page break.
        /// </summary>
        public void GenerateFxEntry(Builder builder, IList<Entry> levelEntries, IList<Entry> entries, DataIterator iter)
        {
            if (builder.IsCancellationRequested)
            {
                return;
            }

            if (HeadParagraph!=null || HasNewPage)
            {
                var iterClone = iter.Clone();
                var firstVisibleSection = FindFirstVisibleDescendantSection(iterClone);
                HasVisibleDescendantSection = (firstVisibleSection != null);
            }

            DataIterator iterInner = new DataIterator
            {
                RtmlIter = SetToItemsSource(iter.RtmlIter),
                XamlIdName = XamlIdNameHelpers.ConcatenateXamlId(iter.XamlIdName, this),
                Container = this
            };
            if (!IsBindingResolvedInner(true, iterInner, true))
            {
                return;
            }

            Fx.Facility.GenerateFxEntry(builder, levelEntries, entries, iterInner);

            iter.PostParseXaml.AddRange(iterInner.PostParseXaml);
        }

        #endregion -----------------------------------------------------------------------------------------------------

        #region Docx ---------------------------------------------------------------------------------------------------

        /// <summary>
        /// Computes visibility under the same condition as the FX path, because GenerateDocxContent
        /// needs it both for the head paragraph and for the page break. Unlike the other paths, no
        /// post-parse entries are copied back.
        /// </summary>
        public void GenerateDocxElement(DocumentFormat.OpenXml.OpenXmlElement docElement, DataIterator iter)
        {
            if (HeadParagraph != null || HasNewPage)
            {
                var iterClone = iter.Clone();
                var firstVisibleSection = FindFirstVisibleDescendantSection(iterClone);
                HasVisibleDescendantSection = (firstVisibleSection != null);
            }

            DataIterator iterInner = new DataIterator
            {
                RtmlIter = SetToItemsSource(iter.RtmlIter),
                XamlIdName = XamlIdNameHelpers.ConcatenateXamlId(iter.XamlIdName, this),
                Container = this
            };
            if (!IsBindingResolvedInner(true, iterInner, true))
            {
                return;
            }

            Docx.Facility.GenerateDocxElement(docElement, iterInner);
        }

        #endregion -----------------------------------------------------------------------------------------------------

        #region Xlsx ---------------------------------------------------------------------------------------------------

        /// <summary>
        /// A level adds nothing to a spreadsheet cell.
        /// </summary>
        public void GenerateXlsxCell(DocumentFormat.OpenXml.Packaging.WorksheetPart worksheetPart, DocumentFormat.OpenXml.Spreadsheet.Cell cell, DataIterator iter)
        {
        }

        #endregion -----------------------------------------------------------------------------------------------------

        #region Outline ------------------------------------------------------------------------------------------------

        public bool IsVisible { get { return true; } }

        public bool IsEnabled { get; private set; }

        public bool IsOutlined { get { return true; } }

        /// <summary>
        /// Taken from the layout element in ReadLayoutNode and not changed anywhere else here.
        /// </summary>
        public int LocalIndex { get; private set; }

        /// <summary>
        /// Gets the IDs acronym, used to generate the XamlIdName.
        /// </summary>
        public string GetIdAcronym()
        {
            return "L";
        }

        /// <summary>
        /// Is this container used? Verify by checking if the RTML data file has all
        /// necessary fields filled.
        /// </summary>
        public bool IsUsedResolved(bool doRecurse, DataIterator iter)
        {
            // The IsUsed condition is evaluated against the ItemsSource-bound iterator, not the
            // caller's. A false condition rejects the level before any recursion.
            DataIterator iterInner = new DataIterator
            {
                RtmlIter = SetToItemsSource(iter.RtmlIter),
                XamlIdName = XamlIdNameHelpers.ConcatenateXamlId(iter.XamlIdName, this),
                Container = this
            };
            if (_isUsedExpression != null)
            {
                if (!Facility.EvaluateCondition(_isUsedExpression, iterInner.RtmlIter))
                {
                    return false;
                }
            }

            if (!IsBindingResolvedInner(doRecurse, iterInner, true))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The outline gets a node only for levels that fully resolve, including their IsUsed
        /// condition.
        /// </summary>
        public void GenerateOutlineNode(XElement nodeParent, DataIterator iter)
        {
            DataIterator iterInner = new DataIterator
            {
                RtmlIter = SetToItemsSource(iter.RtmlIter),
                XamlIdName = XamlIdNameHelpers.ConcatenateXamlId(iter.XamlIdName, this),
                Container = this
            };
            if (!IsBindingResolvedInner(true, iterInner, true))
            {
                return;
            }

            Facility.GenerateOutlineNode(nodeParent, iterInner);
        }

        #endregion -----------------------------------------------------------------------------------------------------

        #region Xaml ---------------------------------------------------------------------------------------------------

        /// <summary>
        /// The head matter id is the level id with "ma" appended, so a level id of "X" gives "Xma".
        /// The XAML and block paths use this same id for the real matter section and for its layout
        /// proxy.
        /// </summary>
        private string ConcatenateHeadlineXamlId(string levelId)
        {
            return levelId + "ma";
        }

        /// <summary>
        /// Requires a non-null HeadParagraph; GenerateXamlContent calls this only when one exists.
        /// The head paragraph is wrapped in its own Section tagged MatterContent.
        /// </summary>
        public void GenerateXamlMatter(XElement nodeXaml, DataIterator iter)
        {
            var headlineId = ConcatenateHeadlineXamlId(iter.XamlIdName);

            XElement sectionOuter = new XElement((XNamespace)"http://schemas.microsoft.com/winfx/2006/xaml/presentation" + "Section");
            sectionOuter.Add(new XAttribute("Name", headlineId));
            sectionOuter.Add(new XAttribute("Tag", "MatterContent"));
            sectionOuter.Add(new XAttribute("FontSize", "0.0034"));

            HeadParagraph.GenerateXamlNode(sectionOuter, iter);

            nodeXaml.Add(sectionOuter);
        }

        /// <summary>
        /// HasVisibleDescendantSection has three values here. True emits the head matter, false
        /// emits a MatterInLayout proxy under the same "ma" id, and null emits neither. It is reset
        /// to null afterwards so that a later render of this level cannot reuse a stale result.
        /// </summary>
        public void GenerateXamlContent(XElement nodeXaml, DataIterator iter)
        {
            XElement sectionOuter = new XElement(
                (XNamespace)"http://schemas.microsoft.com/winfx/2006/xaml/presentation" + "Section",
                new XAttribute("Name", iter.XamlIdName),
                new XAttribute("Tag", "HierarchyContainer")
                );
            sectionOuter.Add(new XAttribute("FontSize", "0.0034"));

            if (HeadParagraph != null)
            {
                if (HasVisibleDescendantSection == true)
                {
                    GenerateXamlMatter(sectionOuter, iter);
                }
                else if (HasVisibleDescendantSection == false)
                {
                    var matterId = ConcatenateHeadlineXamlId(iter.XamlIdName);
                    Facility.GenerateXamlNodeLayoutProxy(sectionOuter, matterId, "MatterInLayout");
                }
                HasVisibleDescendantSection = null;
            }

            foreach (var child in Containers)
            {
                child.GenerateXamlNode(sectionOuter, iter);
            }

            nodeXaml.Add(sectionOuter);
        }

        /// <summary>
        /// The title text is built from the Title expression against the bound node. It can be
        /// null, which IsBindingResolvedInner treats as unresolved.
        /// </summary>
        private string ParseTitle(DataIterator iterInner)
        {
            return Facility.ParseMultiXPathText(TitleXPathExpression, iterInner.RtmlIter);
        }

        #endregion -----------------------------------------------------------------------------------------------------

        #region Block --------------------------------------------------------------------------------------------------

        /// <summary>
        /// Block version of GenerateXamlMatter, with the same "ma" id and MatterContent tag.
        /// HeadParagraph must not be null.
        /// </summary>
        public void GenerateBlockMatter(BlockCollection parentBlocks, DataIterator iter)
        {
            var headlineId = ConcatenateHeadlineXamlId(iter.XamlIdName);

            var sectionOuter = new System.Windows.Documents.Section
            {
                Name = headlineId,
                Tag = "MatterContent",
                FontSize = 0.0034
            };

            HeadParagraph.GenerateBlock(sectionOuter.Blocks, iter);

            parentBlocks.Add(sectionOuter);
        }

        /// <summary>
        /// Uses the same three-valued handling as GenerateXamlContent: the head matter, a layout
        /// proxy, or nothing, followed by the reset to null. The children are rendered in either
        /// case.
        /// </summary>
        public void GenerateBlockContent(ICollection<Block> parentBlocks, DataIterator iter)
        {
            var sectionOuter = new System.Windows.Documents.Section
            {
                Name = iter.XamlIdName,
                Tag = "HierarchyContainer",
                FontSize = 0.0034,
            };

            if (HeadParagraph != null)
            {
                if (HasVisibleDescendantSection == true)
                {
                    GenerateBlockMatter(sectionOuter.Blocks, iter);
                }
                else if (HasVisibleDescendantSection == false)
                {
                    var matterId = ConcatenateHeadlineXamlId(iter.XamlIdName);
                    Facility.GenerateBlockLayoutProxy(sectionOuter.Blocks, matterId, "MatterInLayout");
                }
                HasVisibleDescendantSection = null;
            }

            foreach (var child in Containers)
            {
                child.GenerateBlock(sectionOuter.Blocks, iter);
            }

            parentBlocks.Add(sectionOuter);
        }

        #endregion -----------------------------------------------------------------------------------------------------

        #region FX -----------------------------------------------------------------------------------------------------

        /// <summary>
        /// The head paragraph is written directly into the given list, with null passed as its
        /// level-entry list.
        /// </summary>
        private void GenerateFxMatter(
            Builder builder,
            IList<Entry> entries,
            DataIterator iter)
        {
            string headlineId = ConcatenateHeadlineXamlId(iter.XamlIdName);
            HeadParagraph.GenerateFxEntry(builder, null, entries, iter);
        }

        public void GenerateFxContent(
            Builder builder,
            IList<Entry> levelEntries,
            IList<Entry> entries,
            DataIterator iter)
        {
            // A page break is requested only when HasNewPage is set and the earlier search found a
            // visible section. When the result is null or false, the level does not start a new
            // page.
            var withPageBreak = false;
            if (HasNewPage)
            {
                withPageBreak = (HasVisibleDescendantSection == true);
            }

            // With smart page breaks, the level is cached together with the last level entry so
            // far, or null when there is none, and the head matter goes into levelEntries.
            // Otherwise the level is added directly and the head matter goes into entries.
            if (Builder.DoSmartPageBreaks)
            {
                builder.AddCachedLevel(iter.XamlIdName, withPageBreak, levelEntries.LastOrDefault());
            }
            else
            {
                builder.AddLevel(iter.XamlIdName, withPageBreak);
            }

            if (HeadParagraph != null)
            {
                if (HasVisibleDescendantSection == true)
                {
                    if (Builder.DoSmartPageBreaks)
                    {
                        GenerateFxMatter(builder, levelEntries, iter);
                    }
                    else
                    {
                        GenerateFxMatter(builder, entries, iter);
                    }
                }
            }
            // The reset uses the same condition under which GenerateFxEntry computed the value.
            if (HeadParagraph != null || HasNewPage)
            {
                HasVisibleDescendantSection = null;
            }

            foreach (var child in Containers)
            {
                child.GenerateFxEntry(builder, levelEntries, entries, iter);
            }
        }

        #endregion -----------------------------------------------------------------------------------------------------

        #region Outline ------------------------------------------------------------------------------------------------

        /// <summary>
        /// isChecked and isEnabled arrive as strings and are copied verbatim. Only the exact value
        /// "False" triggers the disabling pass below.
        /// </summary>
        public void GenerateOutlineContent(XElement nodeParent, DataIterator iterInner, string isChecked, string isEnabled)
        {
            var outlineStringTitle = ParseTitle(iterInner);

            var outlineXml = new XElement("Outline");
            outlineXml.Add(new XAttribute("Id", iterInner.XamlIdName));
            outlineXml.Add(new XAttribute("Title", outlineStringTitle));
            outlineXml.Add(new XAttribute("Type", "Level"));
            outlineXml.Add(new XAttribute("IsChecked", isChecked));
            outlineXml.Add(new XAttribute("IsEnabled", isEnabled));

            foreach (var container in Containers)
            {
                container.GenerateOutlineNode(outlineXml, iterInner);
            }

            // This runs after the children are added, so every descendant outline node is forced
            // to disabled whatever value its own generation set.
            if (isEnabled == "False")
            {
                foreach (XElement desc in outlineXml.Descendants())
                {
                    desc.SetAttributeValue("IsEnabled", isEnabled);
                }
            }

            nodeParent.Add(outlineXml);
        }

        #endregion -----------------------------------------------------------------------------------------------------

        /// <summary>
        /// Depth-first search in pre-order: the level itself is tested before its containers, which
        /// are visited in order, and the first match wins. A level that fails the non-recursive,
        /// IsUsed-aware check is pruned together with its whole subtree.
        /// </summary>
        public DataIterator Find(Func<DataIterator, bool> predicate, DataIterator iter)
        {
            var iterInner = GetInnerIterator(iter);

            if (!IsBindingResolvedInner(false, iterInner, true))
            {
                return null;
            }
            if (predicate(iterInner))
            {
                return iterInner;
            }

            foreach (var container in this.Containers)
            {
                var p = container.Find(predicate, iterInner);
                if (p != null)
                {
                    return p;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches only Section containers, so the level itself never matches. A user modification
        /// stored for the section's id decides on its own: when it is present but hidden, the
        /// section does not match even if the layout marks it visible. Without a modification, a
        /// visible section matches directly. In a fixed configuration it matches only if
        /// IsUsedResolved succeeds.
        /// </summary>
        private DataIterator FindFirstVisibleDescendantSection(DataIterator parentIter)
        {
            Func<DataIterator, bool> predicate = (iter =>
            {
                Section sectionInner = (Section)(iter.Container as Section);
                if (sectionInner != null)
                {
                    string xid = iter.XamlIdName;
                    SolreVex.Report.UserModifications.UserModification userModification;
                    if (App.DataModel.Configuration.ModificationHolder.TryGetValue(xid, out userModification))
                    {
                        if (userModification.IsVisible)
                        {
                            return true;
                        }
                    }
                    else if (sectionInner.IsVisible)
                    {
                        if (App.DataModel.Configuration.IsFixed)
                        {
                            var unresolvedMode = sectionInner.IsUsedResolved(true, iter);
                            return unresolvedMode;
                        }
                        else
                        {
                            return true;
                        }
                    }
                }
                return false;
            });
            return Find(predicate, parentIter);
        }

        /// <summary>
        /// The page break comes before the head paragraph, and each is written only when a visible
        /// descendant section was found. The children are rendered either way.
        /// </summary>
        public void GenerateDocxContent(DocumentFormat.OpenXml.OpenXmlElement docxElement, DataIterator iter)
        {
            if (HasNewPage)
            {
                if (HasVisibleDescendantSection == true)
                {
                    Docx.Helper.AppendPageBreakParagraph(docxElement);
                }
            }

            if (HeadParagraph != null)
            {
                if (HasVisibleDescendantSection == true)
                {
                    HeadParagraph.GenerateDocxElement(docxElement, iter);
                }
            }

            if (HeadParagraph != null || HasNewPage)
            {
                HasVisibleDescendantSection = null;
            }
            foreach (var child in Containers)
            {
                child.GenerateDocxElement(docxElement, iter);
            }
        }

        /// <summary>
        /// Workbook export adds nothing for a level.
        /// </summary>
        public void GenerateXlsxContent(DocumentFormat.OpenXml.Packaging.WorkbookPart workbookPart, DataIterator iter, bool isRoot)
        {
        }

        #region Helpers ------------------------------------------------------------------------------------------------

        /// <summary>
        /// Binds the incoming node set to ItemsSource through Facility.EasyParseXPath. The
        /// resulting iterator can be null, and IsBindingResolvedInner rejects that case.
        /// </summary>
        private XPathNodeIterator SetToItemsSource(XPathNodeIterator iter)
        {
            return Facility.EasyParseXPath(DataBindingXPathExpression, iter, false);
        }

        /// <summary>
        /// Builds the iterator the same way as the inline construction in the Generate methods;
        /// only Find uses this helper.
        /// </summary>
        private DataIterator GetInnerIterator(DataIterator iter)
        {
            DataIterator iterInner = new DataIterator
                   {
                       RtmlIter = SetToItemsSource(iter.RtmlIter),
                       XamlIdName = XamlIdNameHelpers.ConcatenateXamlId(iter.XamlIdName, this),
                       Container = this
                   };
            return iterInner;
        }

        #endregion -----------------------------------------------------------------------------------------------------

        /// <summary>
        /// Optional heading taken from the first Paragraph child. When it is null, no head matter
        /// or proxy is produced.
        /// </summary>
        private Paragraph HeadParagraph { get; set; }

        /// <summary>
        /// Null means the value was not computed or has already been consumed by a Content method.
        /// </summary>
        private bool? HasVisibleDescendantSection { get; set; }

        /// <summary>
        /// Raw IsUsed condition text; null means the level has no condition.
        /// </summary>
        private string _isUsedExpression;

        /// <summary>
        /// Read from the HasNewPage attribute. It drives FX page breaks and Docx page-break
        /// paragraphs, in both cases only when a visible descendant section exists.
        /// </summary>
        private bool HasNewPage { get; set; }
    }
}
