/*
 * Extends IContent for layout elements that hold other content. It adds one generation method per
 * output target: WPF blocks, Word, Fx entries, XAML, outline XML and Excel. Each of these methods
 * receives a DataIterator.
 */
namespace SolreVex.Report.LayoutElements
{
    using DocumentFormat.OpenXml;
    using DocumentFormat.OpenXml.Packaging;
    using SolreVex.Report.Fx;
    using System;
    using System.Collections.Generic;
    using System.Windows.Documents;
    using System.Xml.Linq;

    public interface IContainer : IContent
    {
        /// <summary>
        /// Takes a predicate over DataIterator and a starting iterator, and returns a DataIterator.
        /// </summary>
        DataIterator Find(Func<DataIterator, bool> predicate, DataIterator iter);
        void GenerateBlockContent(ICollection<Block> parentBlocks, DataIterator iter);
        void GenerateDocxContent(OpenXmlElement docxElement, DataIterator iter);
        void GenerateFxContent(Builder builder, IList<Entry> levelEntries, IList<Entry> entries, DataIterator iter);
        /// <summary>
        /// The checked and enabled states are passed as strings rather than bools.
        /// </summary>
        void GenerateOutlineContent(XElement nodeParent, DataIterator iter, string isChecked, string isEnabled);
        void GenerateOutlineNode(XElement xamlNode, DataIterator iter);
        void GenerateXamlContent(XElement nodeXaml, DataIterator iter);
        void GenerateXamlMatter(XElement nodeXaml, DataIterator iter);
        void GenerateXlsxContent(WorkbookPart workbookPart, DataIterator iter, bool isRoot);
        string GetIdAcronym();
        bool IsUsedResolved(bool doRecurse, DataIterator iter);

        bool IsEnabled { get; }

        bool IsOutlined { get; }

        bool IsVisible { get; }

        int LocalIndex { get; }
    }
}
