/*
 * Represents a line break inside paragraph content and writes it to each output: a LineBreak
 * element in XAML, a WPF LineBreak inline, an Fx LineBreakItem, a Word break and a CRLF inside a
 * spreadsheet cell. It reads no attributes and binds to no data, and block and Fx entry generation
 * add nothing.
 */
using SolreVex.Report.Fx;
using SolreVex.Report.Utils;
using SolreVex.Report.Xlsx;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;

namespace SolreVex.Report.LayoutElements
{
    public sealed class LineBreak : IParagraphContent
    {
        public string DataBindingXPathExpression
        {
            // There is no data binding, so there is no expression to evaluate.
            get { return null; }
        }

        public void ReadLayoutNode(XmlNode nodeText)
        {
        }
        
        public SolreVex.Report.UserModifications.InsertInfoBase CreateUserInsertInfo()
        {
            // nothing to report, no binding
            return null;
        }
        
        public bool IsBindingResolved(bool doRecurse, DataIterator iter)
        {
            // Reads no data, so its binding counts as resolved in every case.
            return true;
        }

        public void GenerateXamlNode(XElement nodeXaml, DataIterator iter)
        {
            XNamespace xamlNs = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

            // An empty element in the WPF presentation namespace is all a break needs in XAML.
            XElement nodeLineBreak = new XElement(xamlNs + "LineBreak");

            nodeXaml.Add(nodeLineBreak);
        }

        public void GenerateBlock(BlockCollection parentBlocks, DataIterator iter)
        {
        }

        public void GenerateInlines(System.Collections.Generic.ICollection<Inline> parentInlines, string parentStyle, DataIterator iter)
        {
            parentInlines.Add(new System.Windows.Documents.LineBreak());
        }

        public void GenerateFxEntry(Builder builder, IList<Entry> levelEntries, IList<Entry> entries, DataIterator iter)
        {
        }

        public void GenerateFxItems(Builder builder, ICollection<Item> parentItems, string parentStyleKey, DataIterator iter)
        {
            // Stops before building anything when the build has been cancelled.
            if (builder.IsCancellationRequested) return;

            // style
            Style style = null;
            // A parent span style key wins. Without one, the heritage style is turned into a key
            // by ExtractKey and then RemoveStyleForTextElement, and the text-element style is
            // looked up. With neither, the item gets a null style.
            if (!string.IsNullOrEmpty(parentStyleKey))
            {
                // use the parent (span) style
                style = builder.GetResourceStyle(parentStyleKey);
            }
            else if (iter.Heritage.Style != null)
            {
                // just use the parent style
                // (there is no proper parent; only heritage from a parent's parent)
                string styleKey = StyleResourceHelper.ExtractKey(iter.Heritage.Style);
                styleKey = StyleResourceHelper.RemoveStyleForTextElement(styleKey);
                style = builder.GetResourceTextElementStyle(styleKey);
            }

            LineBreakItem item = new LineBreakItem()
            {
                Style = style,
                StyleCloner = builder.StyleCloner
            };

            parentItems.Add(item);
        }

        public void GenerateDocxElement(DocumentFormat.OpenXml.OpenXmlElement docxElement, DataIterator iter)
        {
            // The target must be a Word paragraph, because the cast throws for any other element
            // type.
            var wp = (DocumentFormat.OpenXml.Wordprocessing.Paragraph)docxElement;
            var wnLineBreak = new DocumentFormat.OpenXml.Wordprocessing.Break();
            wp.Append(wnLineBreak);
        }

        public void GenerateXlsxCell(DocumentFormat.OpenXml.Packaging.WorksheetPart worksheetPart, DocumentFormat.OpenXml.Spreadsheet.Cell cell, DataIterator iter)
        {
            // Append a new line
            Xlsx.Text.AddContentToCell(worksheetPart, cell, "\r\n");
        }

        public string TryGetTextString()
        {
            // Returns a single space, while the other text getters below return an empty string.
            return " ";
        }

        public string GetTextString(XPathNodeIterator iter)
        {
            return "";
        }

        public string GetFieldTextString(XPathNodeIterator iter)
        {
            return "";
        }

        public string GetSpecialTextString(XPathNodeIterator iter)
        {
            return "";
        }

        public XElement SerializeToXElement()
        {
            // Serialises as a bare LineBreak element with no attributes.
            return new XElement("LineBreak");
        }
    }
}
