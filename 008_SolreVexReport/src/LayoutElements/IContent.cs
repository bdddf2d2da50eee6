/*
 * Common contract for layout content. It reads its definition from an XmlNode and exposes its
 * data-binding XPath and whether that binding resolves. It emits itself into each output format:
 * WPF blocks, Word, Fx entries, XAML and Excel cells. Each of those calls is given a DataIterator.
 */
namespace SolreVex.Report.LayoutElements
{
    using DocumentFormat.OpenXml;
    using DocumentFormat.OpenXml.Packaging;
    using DocumentFormat.OpenXml.Spreadsheet;
    using SolreVex.Report.Fx;
    using SolreVex.Report.UserModifications;
    using System.Collections.Generic;
    using System.Windows.Documents;
    using System.Xml;
    using System.Xml.Linq;

    public interface IContent
    {
        /// <summary>
        /// Produces the InsertInfoBase that describes this content for a user insert.
        /// </summary>
        InsertInfoBase CreateUserInsertInfo();
        void GenerateBlock(BlockCollection parentBlocks, DataIterator iter);
        void GenerateDocxElement(OpenXmlElement docxElement, DataIterator iter);
        void GenerateFxEntry(Builder builder, IList<Entry> levelEntries, IList<Entry> entries, DataIterator iter);
        void GenerateXamlNode(XElement xamlNode, DataIterator iter);
        void GenerateXlsxCell(WorksheetPart worksheetPart, Cell cell, DataIterator iter);
        bool IsBindingResolved(bool doRecurse, DataIterator iter);
        void ReadLayoutNode(XmlNode node);

        string DataBindingXPathExpression { get; }
    }
}
