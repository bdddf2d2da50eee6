/*
 * Turns a line-break item into WPF inlines: an empty Run followed by a LineBreak, both given the
 * same style from GetStyle and the item's Foreground when one is set, appended in that order.
 */
using System.Windows.Documents;

namespace SolreVex.Report.Fx
{
    public class LineBreakItem : Item
    {
        public override void Accept(IItemVisitor visitor)
        {
            visitor.visit(this);
        }

        public override void AddTo(System.Collections.Generic.ICollection<Inline> inlines, bool useFreeStyle)
        {
            var run = new Run("");
            run.Style = GetStyle(useFreeStyle);
            if (Foreground != null) run.Foreground = Foreground;

            var lineBreak = new LineBreak();
            lineBreak.Style = GetStyle(useFreeStyle);
            if (Foreground != null) lineBreak.Foreground = Foreground;

            inlines.Add(run);
            inlines.Add(lineBreak);
        }
    }
}
