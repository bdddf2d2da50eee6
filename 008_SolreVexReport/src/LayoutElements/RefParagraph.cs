/*
 * A paragraph layout element whose text is the path of an external XPS reference. It reads
 * InsertMode and IsCount from layout XML and writes them back in SerializeToXElement. It passes
 * them on in two ways: to an InsertInfoRef for user insertions, and to the builder, either as a
 * deferred XpsReferenceEntry or as a direct AddXpsReference call. Preview output, as XAML or as
 * FlowDocument blocks, is the base paragraph followed by an empty paragraph with zero margin and a
 * tiny font size, with optional page breaks.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using System.Windows.Documents;
using System.Windows;

using SolreVex.Report.Fx;
using SolreVex.Report.UserModifications;

namespace SolreVex.Report.LayoutElements
{
    internal sealed class RefParagraph : Paragraph
    {
        /// <summary>
        /// When true, preview output puts page breaks around the reference; nothing in this class
        /// assigns it.
        /// </summary>
        public static readonly bool encloseReferenceByPageBreaksInPreview;

        public RefAddingMode InsertMode { get; set; }

        public bool IsCount { get; set; }

        /// <summary>
        /// Copies the mode, the count flag and the paragraph text, as Url, into a new
        /// InsertInfoRef.
        /// </summary>
        public override InsertInfoBase CreateUserInsertInfo()
        {
            InsertInfoRef res = new InsertInfoRef();

            res.InsertMode = InsertMode;
            res.Url = GetTextString();
            res.IsCount = IsCount;

            return res; 
        }

        /// <summary>
        /// Order matters: the page-break attribute goes on the node first, then the base content,
        /// then a trailing empty paragraph in the WPF presentation XAML namespace.
        /// </summary>
        public override void GenerateXamlNode(XElement nodeXaml, DataIterator iter)
        {
            if (encloseReferenceByPageBreaksInPreview)
            {
                nodeXaml.Add(new XAttribute("BreakPageBefore", "True"));
            };
            base.GenerateXamlNode(nodeXaml, iter);
            XElement xePar = new XElement(XNamespace.Get("http://schemas.microsoft.com/winfx/2006/xaml/presentation") + "Paragraph");
            if (encloseReferenceByPageBreaksInPreview)
            {
                xePar.Add(new XAttribute("BreakPageBefore", "True"));
            }
            xePar.Add(new XAttribute("Margin", 0));
            xePar.Add(new XAttribute("FontSize", "0.0034"));
            nodeXaml.Add(xePar);
        }
        public override void GenerateBlock(BlockCollection parentBlocks, DataIterator iter)
        {
            // Captured before base.GenerateBlock adds blocks, so the break lands on the block
            // preceding this paragraph's output. It is null when the collection is empty, and then
            // no break is set.
            Block lastBlock = parentBlocks.LastBlock;
            if (encloseReferenceByPageBreaksInPreview && lastBlock != null)
            {
                lastBlock.BreakPageBefore = true;
            }
            base.GenerateBlock(parentBlocks, iter);
            System.Windows.Documents.Paragraph p = new System.Windows.Documents.Paragraph();
            if (encloseReferenceByPageBreaksInPreview)
            {
                p.BreakPageBefore = true;
            }
            p.Margin = new Thickness(0.0);
            p.FontSize = 0.0034;
            parentBlocks.Add(p);
        }
        protected override void AddXamlAttributeCursor(XElement xamlNode)
        {
            xamlNode.Add(new System.Xml.Linq.XAttribute("Cursor", "Hand"));
        }
        /// <summary>
        /// Any InsertMode value other than "Shrunk" or "Replace" yields Intact, including unknown
        /// text, and a missing attribute keeps the current value. bool.Parse accepts "True" or
        /// "false" in any case and throws FormatException on other text.
        /// </summary>
        protected override void ReadAdditionalLayoutAttributes(XmlNode node)
        {
            if (node.Attributes["InsertMode"] != null)
            {
                string strInsertMode = node.Attributes["InsertMode"].Value;

                InsertMode = RefAddingMode.Intact;
                if (strInsertMode == "Shrunk")
                {
                    InsertMode = RefAddingMode.Shrunk;
                }
                else if (strInsertMode == "Replace")
                {
                    InsertMode = RefAddingMode.Replace;
                }
            }
            if (node.Attributes["IsCount"] != null)
            {
                string isCount = node.Attributes["IsCount"].Value;
                IsCount = bool.Parse(isCount);
            }
        }
        /// <summary>
        /// Invisible paragraphs add nothing. If an entry list is given and smart page breaks are
        /// on, the reference is deferred as an entry; otherwise it goes straight to the builder.
        /// </summary>
        protected override void AddFxEntryInner(Builder builder, ICollection<Entry> entries, DataIterator iterPara)
        {
            if (IsVisible)
            {
                string path = GetTextString();
                if (entries != null && Builder.DoSmartPageBreaks)
                {
                    XpsReferenceEntry entry = new XpsReferenceEntry();
                    entry.Path = path;
                    entry.InsertMode = InsertMode;
                    entry.ArePagesCounted = IsCount;
                    entries.Add(entry);
                }
                else
                {
                    builder.AddXpsReference(path, InsertMode, IsCount);
                }
            }
        }
        /// <summary>
        /// The enum and bool are written through ToString, for example "Shrunk" and "True", which
        /// ReadAdditionalLayoutAttributes parses back.
        /// </summary>
        public override XElement SerializeToXElement()
        {
            XElement xe = new XElement("RefParagraph");
            xe.Add(new XAttribute("Style", Style));
            xe.Add(new XAttribute("InsertMode", InsertMode));
            xe.Add(new XAttribute("IsCount", IsCount));
            foreach (IParagraphContent c in Contents)
            {
                xe.Add(c.SerializeToXElement());
            };
            return xe;
        }
    }
}
