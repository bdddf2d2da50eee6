/*
 * A TableEntry variant with its own visitor overload; its AddRunningHeader is empty, so page
 * breaks repeat no header rows.
 */
using System.Windows;



using System.Windows.Controls;

 

using System.Collections.Generic;
namespace SolreVex.Report.Fx {
public class PositionFrameTableEntry : TableEntry {
public PositionFrameTableEntry()
 : base() {
}

public override void Accept(IEntryVisitor visitor) {
visitor.visit(this);
}

protected override void AddRunningHeader(
Section parentSection,
Page lastPage,
ref Point leftTop,
List<double> colWidths,
List<List<int>> groupRowSpans,
List<List<double>> groupRowHeights) {
}
}
}
