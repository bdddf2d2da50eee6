using System.Collections.Generic;
using System.Windows;

namespace SolreVex.Report.Fx
{
    /// <summary>
    /// Table written out cell by cell in the layout. It never repeats header rows on a following
    /// page.
    /// </summary>
    public class StaticTableEntry : TableEntry
    {
        public StaticTableEntry()
            : base()
        {
        }

        public override void Accept(IEntryVisitor visitor)
        {
            visitor.visit(this);
        }

        protected override void AddRunningHeader(
            Section parentSection,
            Page lastPage,
            ref Point leftTop,
            List<double> colWidths,
            List<List<int>> groupRowSpans,
            List<List<double>> groupRowHeights)
        {
        }
    }
}
