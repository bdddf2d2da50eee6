/*
 * Contract for a header or footer piece that is parsed from a WPF element, page count and cell
 * size, then written into a Word table cell.
 */
namespace SolreVex.Report.Docx
{
    using DocumentFormat.OpenXml.Wordprocessing;
    using System.Windows;

    internal interface IHeaderFooterElement
    {
        void AppendToTableCell(TableCell wTableCell);
        void ParseHeaderFooterElement(UIElement uieContent, int pageCount, double columnWidth, double rowHeight);
    }
}
