using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Documents;
using System.Xml;
using System.Xml.Linq;
using DocumentFormat.OpenXml;
using SolreVex.Report.Fx;
using SolreVex.Report.UserModifications;

namespace SolreVex.Report.LayoutElements
{
    /// <summary>
    /// A user-inserted page break. The content after it starts on a new page, and the page numbers
    /// from there on are shifted by PageCount (pages that are added to the printout elsewhere).
    /// </summary>
    internal sealed class MarkParagraph : Paragraph
    {
        public MarkType MarkType { get; set; }

        public int PageCount { get; set; }

        public override InsertInfoBase CreateUserInsertInfo()
        {
            return new InsertInfoMark()
            {
                MarkType = MarkType,
                PageCount = PageCount
            };
        }

        /// <summary>
        /// A tiny empty paragraph that breaks the page, in the manner of RefParagraph.
        /// </summary>
        public override void GenerateXamlNode(XElement nodeXaml, DataIterator iter)
        {
            XElement xePar = new XElement(XNamespace.Get("http://schemas.microsoft.com/winfx/2006/xaml/presentation") + "Paragraph");
            xePar.Add(new XAttribute("BreakPageBefore", "True"));
            xePar.Add(new XAttribute("Margin", 0));
            xePar.Add(new XAttribute("FontSize", "0.0034"));
            nodeXaml.Add(xePar);
        }

        public override void GenerateBlock(BlockCollection parentBlocks, DataIterator iter)
        {
            System.Windows.Documents.Paragraph p = new System.Windows.Documents.Paragraph();
            p.BreakPageBefore = true;
            p.Margin = new Thickness(0.0);
            p.FontSize = 0.0034;
            parentBlocks.Add(p);
        }

        protected override void ReadAdditionalLayoutAttributes(XmlNode node)
        {
            if (node.Attributes[Constants.RTXA_MARK_TYPE] != null)
            {
                MarkType markType;
                // An unknown value keeps the current type.
                if (Enum.TryParse(node.Attributes[Constants.RTXA_MARK_TYPE].Value, out markType))
                {
                    MarkType = markType;
                }
            }
            if (node.Attributes[Constants.RTXA_MARK_COUNT] != null)
            {
                int pageCount;
                if (int.TryParse(node.Attributes[Constants.RTXA_MARK_COUNT].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out pageCount))
                {
                    PageCount = pageCount;
                }
            }
        }

        /// <summary>
        /// The break is made on the builder at once; there is no entry type that could carry it.
        /// </summary>
        protected override void AddFxEntryInner(Builder builder, ICollection<Entry> entries, DataIterator iterPara)
        {
            // A hidden mark adds nothing to the document.
            if (IsVisible)
            {
                builder.AddPageBreak(PageCount);
            }
        }

        protected override void GenerateDocxElementInner(OpenXmlElement docxElement, DataIterator iterPara)
        {
            Docx.Helper.AppendPageBreakParagraph(docxElement);
        }

        public override XElement SerializeToXElement()
        {
            XElement xe = new XElement(Constants.RTXA_MARKPARAGRAPH);
            // The enum is written by name, which ReadAdditionalLayoutAttributes parses back.
            xe.Add(new XAttribute(Constants.RTXA_MARK_TYPE, MarkType));
            xe.Add(new XAttribute(Constants.RTXA_MARK_COUNT, PageCount));
            return xe;
        }
    }
}
