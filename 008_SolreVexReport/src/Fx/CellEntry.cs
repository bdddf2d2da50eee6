/*
 * Lays out a table cell as a fixed Width by Height box holding child entries stacked top to
 * bottom. Measure and Position report that fixed box, while MeasureEntries separately computes and
 * caches the stacked content size plus padding. Changing Width, Height, MaxWidth or MaxHeight, or
 * calling ResetMeasure, drops that cache. Assigning LeftTop places the children by
 * ContentAlignment; it must come after measuring, because MeasureEntries moves the children to the
 * origin. Output is either a background Rectangle followed by the children on a FixedPage, or a
 * drawn rectangle followed by the children in a ContainerVisual.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Shapes;


using System.Windows.Media;

using System.Collections.Generic;


using System;
namespace SolreVex.Report.Fx {
public class CellEntry : Entry {
public CellEntry() {
Entries = new List<Entry>();
}

public List<Entry> Entries { get; private set; }

public double Width {
get {
return _width;
}
// Clears the cached content size because GetContentWidth uses Width when it is positive.
set {
_width = value;
_entriesSize = null;
}
}
public double Height {
get {
return _height;
}
set {
_height = value;
_entriesSize = null;
}
}
public Thickness Padding { get; set; }
public TextAlignment ContentAlignment {
get {
return _contentAlignment;
}
// Only ParagraphEntry children take the alignment, through AlignmentSetter; entries added after
// this assignment are not updated.
set {
_contentAlignment = value;
if (Entries.Count > 0) {
var setter = new AlignmentSetter(_contentAlignment);
foreach (Entry e in Entries)
e.Accept(setter);
}
}
}

private double _width;
private double _height;
private TextAlignment _contentAlignment;

private Point _leftTop;

private double _maxWidth;
private double _maxHeight;

/// <summary>
/// Cached result of MeasureEntries; null means it must be recomputed.
/// </summary>
private Size? _entriesSize;

public override Point LeftTop {
get {
return _leftTop;
}
// Right uses factor 1.0 and Center 0.5; Left, Justify and any other value stack the children from
// the left padding.
set {
_leftTop = value;
if (Entries.Count > 0) {
if (ContentAlignment == TextAlignment.Right)
SetLeftTopAtRightAlignedEntries(1.0);
else if (ContentAlignment == TextAlignment.Center)
SetLeftTopAtRightAlignedEntries(0.5);
else
SetLeftTopAtLeftAlignedEntries();
}
}
}

/// <summary>
/// Places each entry below the summed heights of the ones before it and shifts it right by factor
/// times the unused width. Example: Width 100, entry 40 wide, factor 0.5, Padding.Left 2 gives x =
/// left + 30 - 2 = left + 28, and y = top + Padding.Top + earlier heights.
/// </summary>
private void SetLeftTopAtRightAlignedEntries(double factor) {
Entry firstEntry = Entries[0];
Point leftTop = _leftTop;
Size size = firstEntry.Measure();
leftTop += new Vector(factor * (Width - size.Width), 0.0);
leftTop += new Vector(-Padding.Left, Padding.Top);
firstEntry.LeftTop = leftTop;

double height = size.Height;

for (var i = 1; i < Entries.Count; i++) {
var entry = Entries[i];
leftTop = _leftTop;
leftTop += new Vector(0, height);
size = entry.Measure();
leftTop += new Vector(factor * (Width - size.Width), 0.0);
leftTop += new Vector(-Padding.Left, Padding.Top);

entry.LeftTop = leftTop;

height += size.Height;
}
}
/// <summary>
/// The first entry is offset by the left and top padding. Every later entry goes at the bottom-left
/// corner of the union of the rectangles placed so far, so all of them share the first entry's x.
/// </summary>
private void SetLeftTopAtLeftAlignedEntries() {
Entry firstEntry = Entries[0];
firstEntry.LeftTop = _leftTop;
firstEntry.LeftTop += new Vector(Padding.Left, Padding.Top);

Rect position = firstEntry.Position;
for (var i = 1; i < Entries.Count; i++) {
var entry = Entries[i];
entry.LeftTop = position.BottomLeft;
var pos = entry.Position;
position.Union(pos);
}
}
public override Rect Position {
get {
return new Rect(LeftTop, Measure());
}
}

public override void SetForeground(System.Windows.Media.Color brush) {
Entries.ForEach(e => { e.SetForeground(brush); });
}
public override void SetBackground(System.Windows.Media.Color brush) {
FillColor = brush;
Entries.ForEach(e => { e.SetBackground(brush); });
}

public override double MaxWidth {
get { return _maxWidth; }
set {
_maxWidth = value;
_entriesSize = null;
}
}
public override double MaxHeight {
get { return _maxHeight; }
set {
_maxHeight = value;
_entriesSize = null;
}
}

private System.Windows.Media.Color? FillColor { get; set; }
/// <summary>
/// White counts as no fill, so a white background leaves the box unpainted.
/// </summary>
private System.Windows.Media.Brush Fill {
get {
if (!FillColor.HasValue || FillColor.Value == Colors.White)
return null;

return new SolidColorBrush(FillColor.Value);
}
}
public System.Windows.Media.Color? StrokeColor { get; set; }
private System.Windows.Media.Brush Stroke {
get {
if (!StrokeColor.HasValue)
return null;
return new SolidColorBrush(StrokeColor.Value);
}
}
public double StrokeThickness { get; set; }

private bool IsAreaWithoutPadding {
get {
return false;
}
}

private Rectangle Area { get; set; }

/// <summary>
/// IsAreaWithoutPadding returns false, so the rectangle covers the full Width by Height including
/// padding.
/// </summary>
private System.Windows.Shapes.Rectangle MakeArea() {
var rect = new System.Windows.Shapes.Rectangle() {
Fill = this.Fill, Stroke = this.Stroke, StrokeThickness = this.StrokeThickness,
Width = this.Width, Height = this.Height
};
if (IsAreaWithoutPadding) {
rect.Width -= this.Padding.Left + this.Padding.Right;
rect.Height -= this.Padding.Top + this.Padding.Bottom;
}
return rect;
}

public override Size Measure() {
return new Size(Width, Height);
}
/// <summary>
/// Zeroing Width and Height makes GetContentWidth and GetContentHeight fall back to MaxWidth and
/// MaxHeight.
/// </summary>
public override void ResetMeasure() {
Width = 0.0;
Height = 0.0;
_entriesSize = null;
Entries.ForEach(e => { e.ResetMeasure(); });
}

/// <summary>
/// Uses Width when positive, otherwise MaxWidth, minus the horizontal padding, and never goes below
/// zero. Example: Width 0, MaxWidth 200, padding 5 and 5 gives 190.
/// </summary>
private double GetContentWidth() {
double maxWidth = MaxWidth;
if (this.Width > 0)
maxWidth = this.Width;
maxWidth -= Padding.Left + Padding.Right;
return System.Math.Max(0, maxWidth);
}
private double GetContentHeight() {
double maxHeight = MaxHeight;
if (this.Height > 0)
maxHeight = this.Height;
maxHeight -= Padding.Top + Padding.Bottom;
return System.Math.Max(0, maxHeight);
}

/// <summary>
/// Stacks the children from the origin with the content limits applied, which overwrites their
/// LeftTop. Example: children 50 by 10 and 80 by 20 give 80 by 30, plus padding.
/// </summary>
public Size MeasureEntries() {
if (_entriesSize.HasValue)
return _entriesSize.Value;

// The empty case returns padding only and is not cached.
if (Entries.Count == 0)
return new Size(Padding.Left + Padding.Right, Padding.Top + Padding.Bottom);

Entry firstEntry = Entries[0];
firstEntry.MaxWidth = GetContentWidth();
firstEntry.MaxHeight = GetContentHeight();

firstEntry.LeftTop = new Point(0.0, 0.0);

Rect position = firstEntry.Position;
for (int e = 1; e < Entries.Count; ++e) {
var entry = Entries[e];
entry.MaxWidth = GetContentWidth();
entry.MaxHeight = GetContentHeight();

entry.LeftTop = position.BottomLeft;
var pos = entry.Position;
position.Union(pos);
}

Size size = position.Size;
size.Width += Padding.Left + Padding.Right;
size.Height += Padding.Top + Padding.Bottom;

_entriesSize = size;

return size;
}

public override UIElement FixedElement {
get { return Area; }
}

public override bool IsInitialLoad {
get {
return base.IsInitialLoad;
}
set {
base.IsInitialLoad = value;
Entries.ForEach(e => e.IsInitialLoad = false);
}
}

public override void Accept(IEntryVisitor visitor) {
visitor.visit(this);
}

/// <summary>
/// Does nothing while Area exists. A first call during an initial load only clears the flag, so the
/// cell and its children are added on the next call.
/// </summary>
public override void AddTo(FixedPage fixedPage) {
if (Area == null) {
if (this.IsInitialLoad) {
this.IsInitialLoad = false;
return;
}

Area = MakeArea();

Point leftTop = this.LeftTop;
if (IsAreaWithoutPadding)
leftTop += new Vector(Padding.Left, Padding.Top);
// The rectangle is added before the children so that they are drawn over it.
fixedPage.Children.Add(Area);
FixedPage.SetLeft(Area, leftTop.X);
FixedPage.SetTop(Area, leftTop.Y);

foreach (Entry entry in Entries)
entry.AddTo(fixedPage);
}
}
public override void RemoveFrom(FixedPage fixedPage) {
if (Area != null) {
fixedPage.Children.Remove(Area);
Area = null;
foreach (Entry entry in Entries)
entry.RemoveFrom(fixedPage);
}
}

public override void DrawTo(ContainerVisual cv) {
var visual = new DrawingVisual();
DrawingContext drawingContext = visual.RenderOpen();
this.DrawRectangleTo(drawingContext);
drawingContext.Close();
// The rectangle visual goes in before the children, so the box lies beneath the content.
cv.Children.Add(visual);
foreach (Entry e in Entries)
e.DrawTo(cv);
}

private void DrawRectangleTo(DrawingContext dc) {
Rect rect = new Rect(LeftTop, Measure());
if (IsAreaWithoutPadding) {
rect.X += Padding.Left;
rect.Y += Padding.Top;
rect.Width -= Padding.Left + Padding.Right;
rect.Height -= Padding.Top + Padding.Bottom;
}
Pen pen = new Pen(Stroke, StrokeThickness);
dc.DrawRectangle(Fill, pen, rect);
}

/// <summary>
/// Visitor that changes only ParagraphEntry; every other entry kind is left as it is.
/// </summary>
private class AlignmentSetter : IEntryVisitor {
private TextAlignment _contentAlignment;

public AlignmentSetter(TextAlignment contentAlignment) {
_contentAlignment = contentAlignment;
}
public void visit(CellEntry cell) {
}
public void visit(HeaderFooterEntry headerFooter) {
}
public void visit(HeaderTableEntry table) {
}
public void visit(StaticTableEntry table) {
}
public void visit(DynamicTableEntry table) {
}
public void visit(PositionFrameTableEntry table) {
}
public void visit(PixelImageEntry pixelImage) {
}
public void visit(RectangleEntry rectangle) {
}
public void visit(ParagraphEntry paragraph) {
paragraph.TextAlignment = this._contentAlignment;
}
public void visit(XpsReferenceEntry xpsReference) {
}
public void visit(VectorImageEntry vectorImage) {
}
public void visit(WatermarkEntry watermark) {
}
public void visit(XmlImageEntry xmlImage) {
}
}
}
}
