/*
 * Visitor with one overload each for line-break items and run items.
 */
namespace SolreVex.Report.Fx
{
    public interface IItemVisitor
    {
        void visit(LineBreakItem lineBreakItem);
        void visit(RunItem runItem);
    }
}
