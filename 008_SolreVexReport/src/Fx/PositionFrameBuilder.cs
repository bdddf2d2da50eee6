/*
 * Adds report entries to a position frame by dispatching each one to a private visitor. Only
 * paragraph entries are acted on: the visitor caps the paragraph's width to the content width of
 * the builder's last page, hands it to the builder and records it in the frame's entry list. Every
 * other entry kind is ignored.
 */
using System.Windows;

using SolreVex.Report.Fx;

namespace SolreVex.Report.Fx
{
    public class PositionFrameBuilder
    {
        /// <summary>
        /// One visitor instance is created per builder and reused for every Add call, so its
        /// IsVisited flag carries over between calls.
        /// </summary>
        private Adder _adder;

        public PositionFrameBuilder(Builder builder, PositionFrame positionFrame)
        {
            _adder = new Adder(builder, positionFrame);
        }

        public void Add(Entry entry)
        {
            // Cleared before dispatch so the flag reflects only the current entry; a null entry
            // leaves it false.
            _adder.IsVisited = false;

            if (entry != null)
            {
                entry.Accept(_adder);
            }
        }

        private class Adder : IEntryVisitor
        {
            #region Properties

            /// <summary>
            /// Set to true only by the paragraph visit.
            /// </summary>
            public bool IsVisited { get; set; }

            #endregion

            #region Fields

            private Builder _builder;
            private PositionFrame _positionFrame;

            #endregion

            #region Constructors

            public Adder(Builder builder, PositionFrame positionFrame)
            {
                _builder = builder;
                _positionFrame = positionFrame;
            }

            #endregion

            #region IEntryVisitor Members

            /// <summary>
            /// This visit and the other non-paragraph visits have empty bodies, so those entries
            /// are neither added to the builder nor recorded in the frame.
            /// </summary>
            public void visit(CellEntry cell)
            {
            }

            public void visit(HeaderFooterEntry headerFooter)
            {
            }

            public void visit(HeaderTableEntry table)
            {
            }

            public void visit(StaticTableEntry table)
            {
            }

            public void visit(DynamicTableEntry table)
            {
            }

            public void visit(PositionFrameTableEntry table)
            {
            }

            public void visit(PixelImageEntry pixelImage)
            {
            }

            public void visit(RectangleEntry rectangle)
            {
            }

            public void visit(ParagraphEntry paragraph) 
            {
                var page = _builder.GetLastPage();
                // Width comes from the most recently obtained page, so the paragraph's width is
                // capped at that page's content area.
                paragraph.MaxWidth = page.MaxContentSize.Width;

                _builder.AddEntry(paragraph, false);
                // Recording the paragraph here as well keeps the frame's own entry list alongside
                // what was handed to the builder.
                _positionFrame.Entries.Add(paragraph);

                IsVisited = true;
            }

            public void visit(VectorImageEntry vectorImage)
            {
            }

            public void visit(WatermarkEntry watermark)
            {
            }

            public void visit(XmlImageEntry xmlImage)
            {
            }

            public void visit(XpsReferenceEntry xpsReference)
            {
            }

            #endregion
        }
    }
}
