/*
 * Paragraph-level content that can also serialise itself to XML. It emits Fx items or WPF inlines
 * under a parent style key. It yields its text in several forms, three of them read from an
 * XPathNodeIterator and one taking no argument.
 */
namespace SolreVex.Report.LayoutElements
{
    using SolreVex.Report.Fx;
    using System.Collections.Generic;
    using System.Windows.Documents;
    using System.Xml.XPath;

    public interface IParagraphContent : IContent, IXmlSerialisable
    {
        void GenerateFxItems(Builder builder, ICollection<Item> parentItems, string parentStyleKey, DataIterator iter);
        void GenerateInlines(ICollection<Inline> parentInlines, string parentStyle, DataIterator iter);
        string GetFieldTextString(XPathNodeIterator iter);
        string GetSpecialTextString(XPathNodeIterator iter);
        string GetTextString(XPathNodeIterator iter);
        string TryGetTextString();
    }
}
