/*
 * Searches a report's entry tree for paragraphs that contain a given text and records each hit
 * with its page index. Find gives a private visitor the page index and a new result list, then
 * lets the entry accept it. The visitor descends through cells and through every row group, row
 * and cell of the four table kinds. For each paragraph it asks the shared TextRangeFinder whether
 * there is at least one match. Images, rectangles, XPS references, header/footer entries and
 * watermarks are passed over. One visitor instance is reused, so its page index and list carry
 * over between calls of Find.
 */
using System.Collections.Generic;

namespace SolreVex.Report.Fx
{
    internal class TextFinder
    {
        /// <summary>
        /// Created once in the constructor; it holds the search settings plus the page index and
        /// result list set on each call.
        /// </summary>
        private EntryTextFinder _entryTextFinder;

        public TextFinder(string searchedText, bool doMatchCase, bool doMatchWholeWord)
        {
            _entryTextFinder = new EntryTextFinder(searchedText, doMatchCase, doMatchWholeWord);
        }

        /// <summary>
        /// Exposes the same finder that matches paragraphs, so callers can find the exact ranges in
        /// a found paragraph with the same case and whole-word settings.
        /// </summary>
        public TextRangeFinder TextRangeFinder
        {
            get
            {
                return _entryTextFinder.TextRangeFinder;
            }
        }

        public List<FoundParagraph> Find(int pageIndex, Entry entry)
        {
            _entryTextFinder.PageIndex = pageIndex;
            // A fresh list on each call means a list returned earlier is not changed by later
            // searches.
            _entryTextFinder.FoundParagraphs = new List<FoundParagraph>();
            entry.Accept(_entryTextFinder);
            return _entryTextFinder.FoundParagraphs;
        }

        /// <summary>
        /// One hit: a paragraph that contains the text at least once, tagged with the page index
        /// passed to Find.
        /// </summary>
        public class FoundParagraph
        {
            public FoundParagraph(int pageIndex, ParagraphEntry paragraph)
            {
                PageIndex = pageIndex;
                Paragraph = paragraph;
            }

            public int PageIndex { get; private set; }
            public ParagraphEntry Paragraph { get; private set; }
        }

        private class EntryTextFinder : IEntryVisitor
        {
            public EntryTextFinder(string searchedText, bool doMatchCase, bool doMatchWholeWord)
            {
                TextRangeFinder = new TextRangeFinder(searchedText, doMatchCase, doMatchWholeWord);
            }

            public TextRangeFinder TextRangeFinder { get; private set; }

            public int PageIndex { get; set; }
            public List<FoundParagraph> FoundParagraphs { get; set; }

            public void visit(CellEntry cell)
            {
                foreach (Entry entry in cell.Entries)
                {
                    entry.Accept(this);
                }
            }

            public void visit(HeaderTableEntry table)
            {
                VisitTableEntry(table);
            }

            public void visit(StaticTableEntry table)
            {
                VisitTableEntry(table);
            }

            public void visit(DynamicTableEntry table)
            {
                VisitTableEntry(table);
            }

            public void visit(PositionFrameTableEntry table)
            {
                VisitTableEntry(table);
            }

            private void VisitTableEntry(TableEntry table)
            {
                foreach (TableRowGroup rowGroup in table.RowGroups)
                {
                    foreach (TableRow row in rowGroup.Rows)
                    {
                        foreach (TableCell cell in row.Cells)
                        {
                            cell.Entry.Accept(this);
                        }
                    }
                }
            }

            public void visit(PixelImageEntry pixelImage)
            {
            }

            public void visit(VectorImageEntry vectorImage)
            {
            }

            public void visit(XmlImageEntry xmlImage)
            {
            }

            public void visit(RectangleEntry rectangle)
            {
            }

            public void visit(ParagraphEntry paragraph)
            {
                // A paragraph is added once however many ranges match, and only when the count is
                // above zero.
                if (TextRangeFinder.Find(paragraph).Count > 0)
                {
                    FoundParagraphs.Add(new FoundParagraph(PageIndex, paragraph));
                }
            }

            public void visit(XpsReferenceEntry xpsReference)
            {
            }

            public void visit(HeaderFooterEntry headerFooter)
            {
            }

            public void visit(WatermarkEntry watermark)
            {
            }
        }
    }
}
