/*
 * Routes entries into a Section with a visitor. Tables receive the width and height of the last
 * page's content area and add their own entries; paragraphs are width-capped, added through the
 * builder and listed in the section; images go to the builder with the section; XPS references are
 * passed on without being listed; the remaining entry kinds are ignored.
 */
using System.Windows;
using System.Windows.Documents;

namespace SolreVex.Report.Fx
{
    public class SectionBuilder
    {
        private Adder _adder;

        public SectionBuilder(Builder builder, Section section)
        {
            _adder = new Adder(builder, section);
        }

        public void Add(Entry entry)
        {
            if (entry != null) entry.Accept(_adder);
        }

        private class Adder : IEntryVisitor
        {
            private Builder _builder;
            private Section _section;

            public Adder(Builder builder, Section section)
            {
                _builder = builder;
                _section = section;
            }

            public void visit(CellEntry cell)
            {
            }

            public void visit(HeaderFooterEntry headerFooter)
            {
            }

            public void visit(HeaderTableEntry table)
            {
                visitTable(table);
            }

            public void visit(StaticTableEntry table)
            {
                visitTable(table);
            }

            public void visit(DynamicTableEntry table)
            {
                visitTable(table);
            }

            public void visit(PositionFrameTableEntry table)
            {
                visitTable(table);
            }

            /// <summary>
            /// Shared by all four table kinds; the limits come from whichever page is last when the
            /// table is visited, and the table decides what it adds to the builder and section.
            /// </summary>
            private void visitTable(TableEntry table)
            {
                Page page = _builder.GetLastPage();
                double maxWidth = page.MaxContentSize.Width;
                double maxHeight = page.MaxContentSize.Height;
                table.AddEntries(_builder, _section, maxWidth, maxHeight);
            }

            public void visit(PixelImageEntry pixelImage)
            {
                visitImage(pixelImage);
            }

            public void visit(RectangleEntry rectangle)
            {
            }

            /// <summary>
            /// As in a level, the cap to the content width precedes AddEntry, and listing the
            /// paragraph in the section lets its positions and container lookups include it.
            /// </summary>
            public void visit(ParagraphEntry paragraph)
            {
                Page page = _builder.GetLastPage();
                paragraph.MaxWidth = page.MaxContentSize.Width;
                _builder.AddEntry(paragraph, false);
                _section.Entries.Add(paragraph);
            }

            public void visit(VectorImageEntry vectorImage)
            {
                visitImage(vectorImage);
            }

            public void visit(WatermarkEntry watermark)
            {
            }

            public void visit(XmlImageEntry xmlImage)
            {
                visitImage(xmlImage);
            }

            public void visit(XpsReferenceEntry xpsReference)
            {
                _builder.AddXpsReference(xpsReference.Path, xpsReference.InsertMode, xpsReference.ArePagesCounted);
            }

            private void visitImage(ImageEntry image)
            {
                _builder.AddImage(_section, image);
            }
        }
    }
}
