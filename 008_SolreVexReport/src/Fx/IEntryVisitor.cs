/*
 * Visitor over the entry types, with one visit overload for each of the thirteen entry classes.
 * Adding an entry class means adding an overload here and in every implementer; otherwise that
 * entry cannot be dispatched.
 */
namespace SolreVex.Report.Fx
{
    public interface IEntryVisitor
    {
        void visit(CellEntry cell);
        void visit(DynamicTableEntry table);
        void visit(HeaderFooterEntry headerFooter);
        void visit(HeaderTableEntry table);
        void visit(ParagraphEntry paragraph);
        void visit(PixelImageEntry pixelImage);
        void visit(PositionFrameTableEntry table);
        void visit(RectangleEntry rectangle);
        void visit(StaticTableEntry table);
        void visit(VectorImageEntry vectorImage);
        void visit(WatermarkEntry watermark);
        void visit(XmlImageEntry xmlImage);
        void visit(XpsReferenceEntry xpsReference);
    }
}
