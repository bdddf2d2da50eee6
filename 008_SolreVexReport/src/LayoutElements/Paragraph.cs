/*
 * Represents one paragraph of a report layout: it is read from a layout XML node, optionally bound
 * to data through an XPath expression, and rendered as XAML, a WPF flow-document block, an Fx
 * entry, an xlsx cell, a docx paragraph or plain text. ReadLayoutNode must fill Contents and Kind
 * before any output is produced, because every generator walks Contents and only BindingContent
 * paragraphs evaluate their XPath. Each public Generate method follows one pattern. It builds a
 * per-paragraph iterator with GetParaIterator, narrows it to the bound node set when the paragraph
 * is data-bound, stops silently if the binding yields nothing, and then delegates to an inner
 * method that formats the paragraph and hands the iterator to each child. Formatting state such as
 * style, emphasis and highlight reaches children through the iterator's Heritage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Markup;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Cell = DocumentFormat.OpenXml.Spreadsheet.Cell;
using CellValue = DocumentFormat.OpenXml.Spreadsheet.CellValue;
using CellValues = DocumentFormat.OpenXml.Spreadsheet.CellValues;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Linq;
using SolreVex.Report.UserModifications;
using SolreVex.Report.Output;
using SolreVex.Report.Tools;
using SolreVex.Report.Utils;
using SolreVex.Report.Fx;
using SolreVex.Report.Xlsx;

using SolreVex.Utensils;
using SolreVex.Report.Docx;
using Facility = SolreVex.Report.Utils.Facility;
using Color = System.Windows.Media.Color;

namespace SolreVex.Report.LayoutElements
{
    public class Paragraph : IContent, IXmlSerialisable
    {
        public Paragraph()
        {
            // Contents starts empty rather than null, so every generator can iterate it even when
            // the layout node had no text or children.
            Contents = new List<IParagraphContent>();
            // Paragraphs are visible unless the layout explicitly sets IsVisible to something
            // other than "true".
            this.IsVisible = true;
        }

        public List<IParagraphContent> Contents { get; set; }

        public string Style { get; set; }

        public bool IsVisible { get; set; }

        public ParagraphKind Kind { get; set; }

        public string DataBindingXPathExpression { get; set; }

        /// <summary>
        /// Holds a condition string, not a flag; it is evaluated per data node with
        /// Facility.EvaluateCondition at generation time, and null means no emphasis.
        /// </summary>
        private string IsEmphasised { get; set; }

        /// <summary>
        /// Holds a condition string, evaluated per data node like IsEmphasised; null means the
        /// paragraph is never highlighted.
        /// </summary>
        private string IsHighlighted { get; set; }

        public void ReadLayoutNode(XmlNode nodeParagraph)
        {
            if (nodeParagraph == null)
            {
                return;
            }

            // A Style attribute whose target type is not Paragraph clears Style to null, while an
            // absent attribute leaves the current value untouched.
            if (nodeParagraph.Attributes["Style"] != null)
            {
                string style = nodeParagraph.Attributes["Style"].Value;
                if (StyleResourceHelper.HasSuitableTargetType(style, "Paragraph"))
                {
                    Style = style;
                }
                else
                {
                    Style = null;
                }
            }

            if (nodeParagraph.Attributes["IsHighlighted"] != null)
            {
                IsHighlighted = nodeParagraph.Attributes["IsHighlighted"].Value;
            }

            // Subclasses read their extra attributes here, before IsVisible and IsEmphasised are
            // parsed.
            ReadAdditionalLayoutAttributes(nodeParagraph);

            if (nodeParagraph.Attributes["IsVisible"] != null)
            {
                // The comparison ignores case, so "True" and "TRUE" are visible, while any other
                // value, including "1" or "yes", hides the paragraph.
                IsVisible = nodeParagraph.Attributes["IsVisible"].Value.ToLower() == "true";
            }

            if (nodeParagraph.Attributes["IsEmphasised"] != null)
            {
                IsEmphasised = nodeParagraph.Attributes["IsEmphasised"].Value;
            }

            // Kind is recomputed on every read: StaticContent by default, BindingContent with
            // ItemsSource, and TableContent when the node sits under a TableCell.
            Kind = ParagraphKind.StaticContent;

            if (nodeParagraph.Attributes["ItemsSource"] != null)
            {
                DataBindingXPathExpression = nodeParagraph.Attributes["ItemsSource"].Value;
                Kind = ParagraphKind.BindingContent;
            }

            // This check runs after ItemsSource, so a paragraph under a TableCell becomes
            // TableContent even if it has ItemsSource. Its DataBindingXPathExpression is still
            // kept, but the Generate methods then skip the binding step.
            if (nodeParagraph.IsChild("TableCell"))
            {
                Kind = ParagraphKind.TableContent;
            }

            // InnerText concatenates the text of all descendants, so any text anywhere inside the
            // node produces one Text item and child elements are not parsed. Only nodes whose
            // descendants carry no text reach the element loop.
            if (!String.IsNullOrEmpty(nodeParagraph.InnerText))
            {
                Text text = new Text();
                text.Kind = TextKind.Normal;
                text.Content = nodeParagraph.InnerText;
                Contents.Add(text);
            }
            else
            {
                foreach (XmlNode child in nodeParagraph.ChildNodes)
                {
                    if (child.NodeType == XmlNodeType.Element)
                    {
                        // Element names are turned into content objects by ReflectionHelpers.
                        // Elements whose object is not an IParagraphContent are dropped without
                        // reading their node.
                        IContent content = ReflectionHelpers.CreateContent(child.Name);
                        IParagraphContent paragraphContent = content as IParagraphContent;
                        if (paragraphContent != null)
                        {
                            content.ReadLayoutNode(child);
                            Contents.Add(paragraphContent);
                        }
                    }
                }
            }
        }

        public virtual InsertInfoBase CreateUserInsertInfo()
        {
            InsertInfoText info = new InsertInfoText();
            // The text is built with field placeholders kept (keepFields) and with no data
            // context, since the iterator argument is null.
            info.Content = this.GetTextString(null, false, true);
            return info;
        }

        public virtual bool IsBindingResolved(bool doRecurse, DataIterator iter)
        {
            // Works on a copy of the iterator so that narrowing RtmlIter to the bound nodes does
            // not change the caller's position.
            DataIterator paraIter = GetParaIterator(iter);

            if (Kind == ParagraphKind.BindingContent && !String.IsNullOrEmpty(DataBindingXPathExpression))
            {
                paraIter.RtmlIter = Facility.EasyParseXPath(
                    DataBindingXPathExpression,
                    iter.RtmlIter);

                // A binding that matches nothing counts as unresolved, and the children are not
                // checked.
                if (paraIter.RtmlIter == null)
                {
                    return false;
                }
            }

            // Without doRecurse only this paragraph's own binding is tested. With it, the first
            // unresolved child stops the loop and returns false.
            if (doRecurse)
            {
                foreach (IParagraphContent paragraphContent in Contents)
                {
                    if (!paragraphContent.IsBindingResolved(doRecurse, paraIter))
                    {
                        return false;
                    }
                }
            }

            return true;

        }

        public virtual void GenerateXamlNode(XElement nodeXaml, DataIterator iter)
        {
            // Same narrowing as IsBindingResolved: bound paragraphs evaluate their XPath relative
            // to the caller's RtmlIter and emit nothing when it yields null.
            DataIterator paraIter = GetParaIterator(iter);

            if (Kind == ParagraphKind.BindingContent && !String.IsNullOrEmpty(DataBindingXPathExpression))
            {
                paraIter.RtmlIter = Facility.EasyParseXPath(
                    DataBindingXPathExpression,
                    iter.RtmlIter);

                if (paraIter.RtmlIter == null)
                {
                    return;
                }
            }

            AddXamlNodeInner(nodeXaml, paraIter);
            // GetParaIterator does not carry PostParseXaml over, so whatever the children queued
            // on paraIter is appended back to the caller's list.
            iter.PostParseXaml.AddRange(paraIter.PostParseXaml);
        }

        public virtual void GenerateBlock(
            BlockCollection parentBlocks,
            DataIterator iter)
        {
            DataIterator paraIter = GetParaIterator(iter);

            if (Kind == ParagraphKind.BindingContent && !String.IsNullOrEmpty(DataBindingXPathExpression))
            {
                paraIter.RtmlIter = Facility.EasyParseXPath(
                    DataBindingXPathExpression,
                    iter.RtmlIter);

                if (paraIter.RtmlIter == null)
                {
                    return;
                }
            }

            AddBlockInner(parentBlocks, paraIter);
            // As with XAML output, post-parse entries collected by the children are passed up to
            // the caller's iterator.
            iter.PostParseXaml.AddRange(paraIter.PostParseXaml);
        }

        public void GenerateFxEntry(
            Builder builder,
            IList<Entry> levelEntries,
            IList<Entry> entries,
            DataIterator iter
            )
        {
            // A cancelled build stops before any binding is evaluated or entry is created.
            if (builder.IsCancellationRequested)
            {
                return;
            }

            DataIterator paraIter = GetParaIterator(iter);

            if (Kind == ParagraphKind.BindingContent && !String.IsNullOrEmpty(DataBindingXPathExpression))
            {
                paraIter.RtmlIter = Facility.EasyParseXPath(
                    DataBindingXPathExpression,
                    iter.RtmlIter);

                if (paraIter.RtmlIter == null)
                {
                    return;
                }
            }

            // Only entries is forwarded to the inner method; a null entries makes the inner method
            // add the paragraph through the builder instead.
            AddFxEntryInner(builder, entries, paraIter);
            iter.PostParseXaml.AddRange(paraIter.PostParseXaml);
        }

        public void GenerateXlsxCell(
            WorksheetPart worksheetPart,
            Cell xlsxCell,
            DataIterator iter)
        {
            DataIterator paraIter = GetParaIterator(iter);

            if (Kind == ParagraphKind.BindingContent && !String.IsNullOrEmpty(DataBindingXPathExpression))
            {
                paraIter.RtmlIter = Facility.EasyParseXPath(
                    DataBindingXPathExpression,
                    iter.RtmlIter);

                if (paraIter.RtmlIter == null)
                {
                    return;
                }
            }

            // When no cell is supplied, Xlsx.Helper.CreateCell provides one, and every content
            // item then writes into that same cell.
            if (xlsxCell == null)
            {
                xlsxCell = Xlsx.Helper.CreateCell(worksheetPart);
            }

            foreach (IParagraphContent paragraphContent in Contents)
            {
                paragraphContent.GenerateXlsxCell(
                    worksheetPart,
                    xlsxCell,
                    paraIter);
            }
        }

        public void GenerateDocxElement(
            OpenXmlElement docxElement,
            DataIterator iter)
        {
            DataIterator paraIter = GetParaIterator(iter);

            if (Kind == ParagraphKind.BindingContent && !String.IsNullOrEmpty(DataBindingXPathExpression))
            {
                paraIter.RtmlIter = Facility.EasyParseXPath(
                    DataBindingXPathExpression,
                    iter.RtmlIter);

                if (paraIter.RtmlIter == null)
                {
                    return;
                }
            }

            // Unlike the other generators, docx output collects no PostParseXaml back into the
            // caller.
            GenerateDocxElementInner(docxElement, paraIter);
        }

        /// <summary>
        /// Hook for subclasses to add attributes to the XAML paragraph. It runs after the
        /// formatting attributes and before the contents are generated.
        /// </summary>
        protected virtual void AddXamlAttributeCursor(XElement xamlNode)
        {
        }

        protected virtual void ReadAdditionalLayoutAttributes(XmlNode node)
        {
        }

        private void AddXamlNodeInner(XElement nodeXaml, DataIterator iterPara)
        {
            // The element is created in the WPF presentation XML namespace, so it parses as a
            // System.Windows.Documents.Paragraph.
            XElement nodeParagraph = new XElement(
                XNamespace.Get("http://schemas.microsoft.com/winfx/2006/xaml/presentation") + "Paragraph");

            // 段落样式被自动应用
            if ((!String.IsNullOrEmpty(this.Style)) && (this.IsVisible))
            {
                // The style is applied only to visible paragraphs, so a hidden paragraph's style
                // cannot change its size.
                nodeParagraph.Add(
                    new XAttribute("Style", this.Style));
            }

            // 段落高亮设置
            if ((IsHighlighted != null) && (Facility.EvaluateCondition(IsHighlighted, iterPara.RtmlIter)))
            {
                // The highlight colors are written as the configured strings, leaving their
                // parsing to the XAML reader.
                if (App.DataModel.Configuration.PageConfig.UseHighlightBackground)
                {
                    nodeParagraph.Add(
                        new XAttribute("Background", App.DataModel.Configuration.PageConfig.HighlightBackground));
                }
                if (App.DataModel.Configuration.PageConfig.UseHighlightForeground)
                {
                    nodeParagraph.Add(
                        new XAttribute("Foreground", App.DataModel.Configuration.PageConfig.HighlightForeground));
                }
            }

            if ((IsEmphasised != null) && (Facility.EvaluateCondition(IsEmphasised, iterPara.RtmlIter)))
            {
                nodeParagraph.Add(new XAttribute("FontWeight", "Bold"));
            }

            // KeepWithNext is set on every paragraph, whatever its visibility or style.
            nodeParagraph.Add(new XAttribute("KeepWithNext", "True"));

            AddXamlAttributeCursor(nodeParagraph);

            if (this.IsVisible)
            {
                foreach (IParagraphContent paragraphContent in Contents)
                {
                    paragraphContent.GenerateXamlNode(
                        nodeParagraph,
                        iterPara);

                }
            }
            else
            {
                // A hidden paragraph still produces an element, but with no contents and a fixed
                // font size of 0.0034.
                nodeParagraph.Add(new XAttribute("FontSize", "0.0034"));
            }


            nodeXaml.Add(nodeParagraph);
        }

        private void AddBlockInner(
            BlockCollection blocks,
            DataIterator iterPara)
        {
            System.Windows.Documents.Paragraph block = new System.Windows.Documents.Paragraph();

            #region 样式设置

            if ((!String.IsNullOrEmpty(this.Style)) && (this.IsVisible))
            {
                // ExtractKey turns the Style attribute value into a resource key for lookup.
                string styleKey = StyleResourceHelper.ExtractKey(this.Style);

                // With dynamic resources the style follows later resource changes. Otherwise it is
                // resolved once through FlowDocumentHelper.GetResourceStyle.
                if (Flags.UseDynamicStyleResource)
                {
                    block.SetResourceReference(
                        FrameworkContentElement.StyleProperty,
                        styleKey);
                }
                else
                {
                    block.Style = FlowDocumentHelper.GetResourceStyle(styleKey);
                }
            }


            if ((IsHighlighted != null) && (Facility.EvaluateCondition(IsHighlighted, iterPara.RtmlIter)))
            {
                if (App.DataModel.Configuration.PageConfig.UseHighlightBackground)
                {
                    // ColorConverter.ConvertFromString throws when the configured string is not a
                    // recognised color, so the highlight settings must hold valid color text.
                    Color backgroundColor = (Color)ColorConverter.ConvertFromString(App.DataModel.Configuration.PageConfig.HighlightBackground);
                    block.Background = new SolidColorBrush(backgroundColor);
                }
                if (App.DataModel.Configuration.PageConfig.UseHighlightForeground)
                {
                    Color foregroundColor = (Color)ColorConverter.ConvertFromString(App.DataModel.Configuration.PageConfig.HighlightForeground);
                    block.Foreground = new SolidColorBrush(foregroundColor);
                }
            }

            if ((IsEmphasised != null) && (Facility.EvaluateCondition(IsEmphasised, iterPara.RtmlIter)))
            {
                block.FontWeight = System.Windows.FontWeights.Bold;
            }

            block.KeepWithNext = true;
            #endregion

            if (this.IsVisible)
            {
                // Finds the style the inline contents should inherit: the paragraph's own style,
                // or else the nearest styled FrameworkContentElement above the first block already
                // in the collection. If blocks is empty and the paragraph has no style, none is
                // found.
                Style resourceStyle = block.Style;
                if (resourceStyle == null && blocks.FirstBlock != null)
                {
                    FrameworkContentElement parent = blocks.FirstBlock.Parent as FrameworkContentElement;
                    while (parent != null && resourceStyle == null)
                    {
                        if (parent.Style != null)
                        {
                            resourceStyle = parent.Style;
                        }
                        
                        // The walk goes up through Parent links and stops at the first non-null
                        // Style or at a parent that is not a FrameworkContentElement.
                        parent = parent.Parent as FrameworkContentElement;
                    }
                }

                string resourceStyleKey = null;
                if (resourceStyle != null)
                {
                    // Converts the found Style object back into a key wrapped by EmbraceKey. The
                    // key stays null when the style is not a known resource, and children then
                    // receive null.
                    string rawKey = FlowDocumentHelper.FindResourceStyleKey(resourceStyle);
                    if (rawKey != null)
                    {
                        resourceStyleKey = StyleResourceHelper.EmbraceKey(rawKey);
                    }
                }

                foreach (IParagraphContent paragraphContent in Contents)
                {
                    paragraphContent.GenerateInlines(
                        block.Inlines, resourceStyleKey,
                        iterPara);
                }
            }
            else
            {
                // The value is parsed with the invariant culture, so the decimal point is read the
                // same way under any regional setting.
                block.FontSize = double.Parse("0.0034", System.Globalization.CultureInfo.InvariantCulture);
            }

            blocks.Add(block);
        }

        protected virtual void AddFxEntryInner(
            Builder builder,
            ICollection<Entry> entries,
            DataIterator iterPara
            )
        {
            string style = null;
            System.Windows.Style resourceTextBlockStyle = null;
            // The style key and the builder's TextBlock style are looked up only for visible
            // paragraphs; hidden ones stay unstyled.
            if (!String.IsNullOrEmpty(Style) && this.IsVisible)
            {
                style = StyleResourceHelper.ExtractKey(Style);
                resourceTextBlockStyle = builder.GetResourceTextBlockStyle(style);
            }

            // A hidden paragraph adds no entry at all to the Fx output.
            if (this.IsVisible)
            {
                // Children get a cloned iterator, and emphasis is set on the clone's Heritage
                // before any child runs.
                DataIterator paraChildrenIter = iterPara.Clone();
                // Stays false when there is no emphasis condition, and this value is later copied
                // to the entry.
                bool isEmphasised = false;
                if (IsEmphasised != null)
                {
                    isEmphasised = Facility.EvaluateCondition(IsEmphasised, iterPara.RtmlIter);
                    paraChildrenIter.Heritage.IsEmphasised = isEmphasised;
                }
                
                List<Item> items = new List<Item>();
                foreach (IParagraphContent paragraphContent in Contents)
                {
                    paragraphContent.GenerateFxItems(
                        builder, items, style, paraChildrenIter);
                }

                ParagraphEntry paragraphEntry = null;
                // With a collection, the entry is built directly and appended, carrying the
                // builder's StyleCloner. Without one, builder.AddParagraph creates it under the
                // iterator's XamlIdName and may return null.
                if (entries != null)
                {
                    paragraphEntry = new ParagraphEntry
                    {
                        Items = items,
                        Style = resourceTextBlockStyle,
                        StyleCloner = builder.StyleCloner
                    };
                    entries.Add(paragraphEntry);
                }
                else
                {
                     paragraphEntry = builder.AddParagraph(
                        iterPara.XamlIdName, items, resourceTextBlockStyle);
                }

                // Highlight colors are applied only when an entry exists and the condition holds
                // for the current data node. The same parsing rule as in AddBlockInner applies to
                // the configured strings.
                if (paragraphEntry != null && (IsHighlighted != null)
                    && (Facility.EvaluateCondition(IsHighlighted, iterPara.RtmlIter)))
                {
                    PageConfig pageConfig = App.DataModel.Configuration.PageConfig;

                    if (pageConfig.UseHighlightBackground)
                    {
                        Color backgroundColor = (Color)ColorConverter.ConvertFromString(pageConfig.HighlightBackground);
                        paragraphEntry.BackgroundColor = backgroundColor;
                    }
                    if (pageConfig.UseHighlightForeground)
                    {
                        Color foregroundColor = (Color)ColorConverter.ConvertFromString(pageConfig.HighlightForeground);
                        paragraphEntry.ForegroundColor = foregroundColor;
                    }
                }

                if (paragraphEntry != null)
                {
                    paragraphEntry.IsEmphasised = isEmphasised;
                }
            }
        }

        protected virtual void GenerateDocxElementInner(
            OpenXmlElement docxElement,
            DataIterator iterPara
            )
        {
            // A hidden paragraph produces no docx element at all, unlike the XAML and block
            // outputs, which still emit an element.
            if (this.IsVisible)
            {
                DocumentFormat.OpenXml.Wordprocessing.Paragraph para =
                    new DocumentFormat.OpenXml.Wordprocessing.Paragraph();

                DocumentFormat.OpenXml.Wordprocessing.ParagraphProperties paragraphProperties =
                    new DocumentFormat.OpenXml.Wordprocessing.ParagraphProperties();
                // The properties element is appended first, so style, justification and shading
                // all end up in the paragraph's pPr.
                para.Append(paragraphProperties);

                #region 样式设置

                // 同一区域下 Paragraph.Style 最高优先，Paragraph.Style 为 null 时启用继承的 Style 配置, 再将生效的 Style 传入子节点
                string styleSource = null;
                if (!string.IsNullOrEmpty(Style))
                {
                    styleSource = Style;
                }
                else if (!string.IsNullOrEmpty(iterPara.Heritage.Style))
                {
                    styleSource = iterPara.Heritage.Style;
                }

                if (!string.IsNullOrEmpty(styleSource))
                {
                    // Writing the effective style back to Heritage lets the contents below see the
                    // same style, inherited or not.
                    iterPara.Heritage.Style = styleSource;
                    string styleKey = StyleResourceHelper.ExtractKey(styleSource);
                    // The style key is mapped to a docx style id with
                    // Docx.Helper.StyleKeyToStyleId before it is written as pStyle.
                    string styleId = Docx.Helper.StyleKeyToStyleId(styleKey);
                    DocumentFormat.OpenXml.Wordprocessing.ParagraphStyleId paraStyle =
                        new DocumentFormat.OpenXml.Wordprocessing.ParagraphStyleId()
                        { Val = styleId };
                    paragraphProperties.Append(paraStyle); 
                }

                // Alignment comes only from the inherited Heritage, since this class reads no
                // alignment attribute itself.
                if (iterPara.Heritage.TextAlignment.HasValue)
                {
                    paragraphProperties.Justification =
                        Docx.Helper.CreateJustificationFromTextAlignment(iterPara.Heritage.TextAlignment.Value);
                }

                // 为Paragraph下的Run准备粗体信息
                if (this.IsEmphasised != null)
                {
                    bool isEmphasised = Facility.EvaluateCondition(IsEmphasised, iterPara.RtmlIter);
                    // With a condition present, Heritage.IsEmphasised is overwritten either way,
                    // so a false result clears emphasis inherited from above.
                    iterPara.Heritage.IsEmphasised = isEmphasised;
                }

                // 为Paragraph下的Run准备高亮信息
                if ((IsHighlighted != null) && (Facility.EvaluateCondition(IsHighlighted, iterPara.RtmlIter)))
                {
                    // 独立段落的背景色高亮
                    iterPara.Heritage.IsHighlighted = true;
                    // Heritage.IsHighlighted is set regardless, but paragraph shading is added
                    // only when background highlighting is enabled. It uses a solid pattern filled
                    // from Theme.HighlightBackground.
                    if (App.DataModel.Configuration.PageConfig.UseHighlightBackground)
                    {
                        DocumentFormat.OpenXml.Wordprocessing.Shading shading = new DocumentFormat.OpenXml.Wordprocessing.Shading();
                        shading.Val = DocumentFormat.OpenXml.Wordprocessing.ShadingPatternValues.Solid;
                        shading.Color = "auto";
                        shading.ThemeFill = Theme.HighlightBackground;
                        paragraphProperties.Append(shading);
                    }
                }
                #endregion

                foreach (IParagraphContent paragraphContent in Contents)
                {
                    paragraphContent.GenerateDocxElement(para, iterPara);
                }

                docxElement.Append(para);
            }
        }

        public string GetTextString(XPathNodeIterator iter = null, bool keepSpecials = false, bool keepFields = false)
        {
            string RawText = String.Empty;

            XPathNodeIterator paraIter = iter;
            // Only BindingContent paragraphs narrow the iterator, and an empty binding yields an
            // empty string. Static and table paragraphs read from iter as passed.
            if (Kind == ParagraphKind.BindingContent)
            {
                paraIter = Facility.EasyParseXPath(DataBindingXPathExpression, iter);

                if (paraIter == null)
                {
                    return String.Empty;
                }
            }
            
            foreach (IParagraphContent parContent in Contents)
            {
                // keepSpecials takes precedence over keepFields, and with neither set each content
                // returns its plain text.
                string fragment = keepSpecials ? parContent.GetSpecialTextString(paraIter) :
                    keepFields ? parContent.GetFieldTextString(paraIter) :
                    parContent.GetTextString(paraIter);
                
                if (!String.IsNullOrEmpty(fragment))
                {
                    #region Special Texts
                    // Fragments starting with "@" lose the marker, and a single "@" is put at the
                    // front of the whole result. For fragments "x", "@y", "@z", the result goes
                    // "x", then "@xy", then "@xyz".
                    if (keepSpecials)
                    {
                        string addin = '@'.ToString();
                        if (fragment.StartsWith(addin))
                        {
                            if (!RawText.StartsWith(addin))
                            {
                                RawText =  addin + RawText;
                            }
                            fragment = fragment.Substring(addin.Length);
                        }
                    }
                    #endregion

                    // Null and empty fragments are skipped, so an empty Contents list returns
                    // String.Empty.
                    RawText += fragment;
                }
            }

            return RawText;
        }

        public string TryGetTextString()
        {
            string text = String.Empty;

            // only static contents can evaluate the text
            if (Kind == ParagraphKind.BindingContent)
            {
                return String.Empty;
            }

            foreach (IParagraphContent parContent in Contents)
            {
                string fragment = parContent.TryGetTextString();

                if (!String.IsNullOrEmpty(fragment))
                {
                    text += fragment;
                }
            }

            return text;
        }

        public void GenerateXlsxContentParagraph(
            CellValue xlsxCellValue,
            DataIterator iter,
            List<string> specialTexts,
            int sharedStringTableIndex)
        {
            bool keepSpecial = true;
            // The text keeps special markers, so a leading "@" marks it as a special text rather
            // than a literal value.
            string id = GetTextString(iter.RtmlIter, keepSpecial);
            if (!String.IsNullOrEmpty(id) && id[0] == '@')
            {
                ((Cell)((OpenXmlElement)xlsxCellValue).Parent).DataType = CellValues.SharedString;
                xlsxCellValue.Text = sharedStringTableIndex.ToString();
                specialTexts.Add(id);
            }
            else
            {
                // Plain text is appended after a CRLF, so an empty cell holding "" and a paragraph
                // "abc" give "\r\nabc", and each further paragraph adds another line.
                xlsxCellValue.Text = xlsxCellValue.Text + "\r\n" + id;
            }
        }

        public virtual XElement SerializeToXElement()
        {
            // Only Style, IsVisible and the serialised contents are written.
            XElement xml = new XElement("Paragraph");

            if (!String.IsNullOrEmpty(Style))
            {
                xml.Add(new XAttribute("Style", Style));
            }         

            // The bool is written through XAttribute's value conversion, and ReadLayoutNode
            // lowercases it before comparing, so the value reads back to the same visibility.
            xml.Add(new XAttribute("IsVisible", IsVisible));

            foreach (IParagraphContent paragraphContent in Contents)
            {
                xml.Add(paragraphContent.SerializeToXElement());
            }

            return xml;
        }

        private DataIterator GetParaIterator(DataIterator iter)
        {
            // The copy keeps the data position, id name, container and Heritage, but not
            // PostParseXaml, which the Generate methods merge back by hand.
            return new DataIterator
            {
                RtmlIter = iter.RtmlIter,
                XamlIdName = iter.XamlIdName,
                Container = iter.Container,
                Heritage = iter.Heritage
                // Heritage不要求克隆, 因为此时Paragraph处于更深一层的RTML层级,并不会和其他并列层级所共享
            };
        }
    }
}
