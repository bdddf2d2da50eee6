/*
 * A table entry that can be split across pages and can repeat its header rows on a continuation
 * page. MeasurePart measures a limited number of body rows through the base table's MeasureInner.
 * AddRunningHeader clones the cells of the first row group onto the new page with the nested
 * Cloner visitor. Cloner copies cells, header tables and paragraphs and returns null for every
 * other entry kind.
 */
using System.Windows;


using System.Windows.Controls;

 

using System;
using System.Collections.Generic;
namespace SolreVex.Report.Fx {
public class DynamicTableEntry : TableEntry {
private static bool DoRunningHeaders {
get { return true; }
}

public DynamicTableEntry()
 : base() {
}

public override void Accept(IEntryVisitor visitor) {
visitor.visit(this);
}

/// <summary>
/// Measures within the given content size, limited to maxBodyRowCount body rows.
/// </summary>
public Size MeasurePart(Size maxContentSize, int maxBodyRowCount) {
return MeasureInner(maxContentSize.Width, maxContentSize.Height, maxBodyRowCount);
}

protected override void AddRunningHeader(
Section parentSection,
Page lastPage,
ref Point leftTop,
List<double> colWidths,
List<List<int>> groupRowSpans,
List<List<double>> groupRowHeights)
{
// Runs only when the builder enables smart page breaks. leftTop is passed by reference, so the
// caller continues below the repeated header.
if (Builder.DoSmartPageBreaks && DynamicTableEntry.DoRunningHeaders) {
leftTop.Y += this.Padding.Top;

int numCols = this.Columns.Count;
// For each column, how many more physical rows are still covered by a cell spanning down from
// above. Example: a cell with RowSpan 3 in column 0 sets it to 2, so the next two rows skip column
// 0 and only move x past its width.
List<int> skipRows = new List<int>(new int[numCols]);

int g = 0;
// Only the first row group is repeated.
int headerCount = 1;
for (int g_ = 0; g_ < System.Math.Min(headerCount, this.RowGroups.Count); g_++,g++) {
TableRowGroup rowGroup = this.RowGroups[g];
List<int> spans = groupRowSpans[g];
List<double> heights = groupRowHeights[g];

int row = 0;
// spans[r] physical rows form one block; rowHeight sums their heights, so leftTop moves down once
// per block.
for (int r = 0; r < spans.Count; r++) {
double rowHeight = 0.0;
for (int r_ = 0; r_ < spans[r]; r_++)
rowHeight += heights[row + r_];

Point rowLeftTop = leftTop;

for (int r_ = 0; r_ < spans[r]; r_++) {
TableRow currRow = rowGroup.Rows[row + r_];

Point cellLeftTop = rowLeftTop;
int col = 0;
int cell_index = 0;

while (col < numCols) {
if (skipRows[col] > 0) {
cellLeftTop.X += colWidths[col];
skipRows[col]--;

col++;
continue;
}

// When a row has fewer cells than free columns, the remaining columns stay empty and only x
// advances.
if (cell_index >= currRow.Cells.Count) {
cellLeftTop.X += colWidths[col];
col++;
continue;
}

TableCell cell = currRow.Cells[cell_index];

var clonedCell = Cloner.MakeClone(cell.Entry);
// Cells whose content the Cloner cannot copy (for example images or nested dynamic tables) produce
// null and are skipped; x still advances past their columns.
if (clonedCell != null) {
clonedCell.LeftTop = cellLeftTop;
// With a section, the clone itself is added to both the page and the section; without one, only
// its children go onto the page.
if (parentSection != null) {
lastPage.Entries.Add(clonedCell);
parentSection.Entries.Add(clonedCell);
}
else
lastPage.Entries.AddRange(clonedCell.Entries);
}

for (int col_ = 0; col_ < cell.ColumnSpan; col_++)
cellLeftTop.X += colWidths[col + col_];

// A spanning cell marks each column it covers for RowSpan - 1 following rows.
for (int col_ = 0; col_ < cell.ColumnSpan; col_++)
skipRows[col + col_] = cell.RowSpan - 1;

col += cell.ColumnSpan;
cell_index++;
}

rowLeftTop.Y += heights[row + r_];
}

row += spans[r];
leftTop.Y += rowHeight;
}
}
}
}

private class Cloner : IEntryVisitor {
/// <summary>
/// Returns the clone cast to the caller's type, or null when the visited kind is not copied.
/// </summary>
public static ENTRY MakeClone<ENTRY>(ENTRY entry) where ENTRY : Entry {
Cloner cloner = new Cloner();
return cloner.Clone(entry) as ENTRY;
}

public Entry Clone(Entry entry) {
// Reset first, so a kind whose visit does nothing yields null rather than an earlier clone.
_clonedEntry = null;
if (entry != null)
entry.Accept(this);
return _clonedEntry;
}

private Entry _clonedEntry;

public void visit(CellEntry cell) {
var clonedCell = new CellEntry();
clonedCell.Width = cell.Width;
clonedCell.Height = cell.Height;
clonedCell.Padding = cell.Padding;
// Entries is still empty here, so the ContentAlignment setter reaches no children.
clonedCell.ContentAlignment = cell.ContentAlignment;

// Children that clone to null are left out of the copied cell.
var cloner = new Cloner();
foreach (Entry entry in cell.Entries) {
var clonedEntry = cloner.Clone(entry);
if (clonedEntry != null)
clonedCell.Entries.Add(clonedEntry);
}
_clonedEntry = clonedCell;
}
/// <summary>
/// Copies the columns, column widths, row groups, rows and cells, cloning each cell's entry through
/// MakeClone.
/// </summary>
public void visit(HeaderTableEntry table) {
var clonedTable = new HeaderTableEntry();
clonedTable.StyleExtractor = table.StyleExtractor;
clonedTable.CellSpacing = table.CellSpacing;
clonedTable.Padding = table.Padding;
clonedTable.Margin = table.Margin;
clonedTable.IsHighlighted = table.IsHighlighted;
clonedTable.Style = table.Style;
foreach (TableColumn tableCol in table.Columns) {
clonedTable.Columns.Add(new TableColumn() { Width = tableCol.Width });
}
if (table.ColumnWidths != null) {
clonedTable.ColumnWidths = new List<double>();
foreach (double width in table.ColumnWidths) {
clonedTable.ColumnWidths.Add(width);
}
}
foreach (TableRowGroup rowGroup in table.RowGroups) {
var clonedRowGroup = new TableRowGroup() { Style = rowGroup.Style };
foreach (TableRow row in rowGroup.Rows) {
var clonedRow = new TableRow() { OddEvenRowStyle = row.OddEvenRowStyle, IsHighlighted = row.IsHighlighted, Style = row.Style };
foreach (TableCell cell in row.Cells) {
var clonedCell = new TableCell(Cloner.MakeClone(cell.Entry)) { RowSpan = cell.RowSpan,
ColumnSpan = cell.ColumnSpan,
ContentAlignment = cell.ContentAlignment,
IsHighlighted = cell.IsHighlighted,
BorderThickness = cell.BorderThickness,
BorderColor = cell.BorderColor,
Padding = cell.Padding,
Style = cell.Style
};
clonedRow.Cells.Add(clonedCell);
}
clonedRowGroup.Rows.Add(clonedRow);
}
clonedTable.RowGroups.Add(clonedRowGroup);
}
_clonedEntry = clonedTable;
}
public void visit(StaticTableEntry table) {
}
public void visit(DynamicTableEntry table) {
}
public void visit(PositionFrameTableEntry table) {
}
public void visit(PixelImageEntry pixelImage) {
}
public void visit(VectorImageEntry vectorImage) {
}
public void visit(XmlImageEntry xmlImage) {
}
public void visit(RectangleEntry rectangle) {
}
public void visit(ParagraphEntry paragraph) {
var clonedParagraph = new ParagraphEntry() {
MaxWidth = paragraph.MaxWidth,
MaxHeight = paragraph.MaxHeight, 
Items = paragraph.Items,
ForegroundColor = paragraph.ForegroundColor,
BackgroundColor = paragraph.BackgroundColor,
Style = paragraph.Style,
StyleCloner = paragraph.StyleCloner
};
_clonedEntry = clonedParagraph;
}
public void visit(XpsReferenceEntry xpsReference) {
}
public void visit(HeaderFooterEntry headerFooter) {
}
public void visit(WatermarkEntry watermark) {
}
}
}
}
