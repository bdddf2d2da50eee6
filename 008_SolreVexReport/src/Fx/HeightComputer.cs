/*
 * Estimates how much vertical space remains after an entry: it measures the entry against the last
 * page's content size and subtracts the height from the caller's free height. Each measured entry
 * is reset afterwards, so its real layout starts unmeasured. Entry kinds whose visit method is
 * empty leave the free height unchanged.
 */
using System.Windows;

namespace SolreVex.Report.Fx {
public class HeightComputer {
private Computer _computer;

public HeightComputer(Builder builder) {
_computer = new Computer(builder);
}

/// <summary>
/// Nothing is measured once freeHeight is zero or less. The result may go negative, for example 50
/// free minus an 80-high table gives -30.
/// </summary>
public void Compute(Entry entry, ref double freeHeight) {
if (freeHeight > 0.0)
_computer.Compute(entry, ref freeHeight);
}

private class Computer : IEntryVisitor {
private Builder _builder;
private double _freeHeight;

public Computer(Builder builder) {
_builder = builder;
}

public void Compute(Entry entry, ref double freeHeight) {
_freeHeight = freeHeight;
if (entry != null) {
entry.Accept(this);
freeHeight = _freeHeight;
}
}

public void visit(CellEntry cell) {
}
public void visit(HeaderTableEntry table) {
}
public void visit(StaticTableEntry table) {
if (_freeHeight > 0.0) {
Page lastPage = _builder.GetLastPage();
table.MaxWidth = lastPage.MaxContentSize.Width;
table.MaxHeight = lastPage.MaxContentSize.Height;
Size size = table.Measure();
_freeHeight -= size.Height;
table.ResetMeasure();
}
}
public void visit(DynamicTableEntry table) {
if (_freeHeight > 0.0) {
Page lastPage = _builder.GetLastPage();
// At most two body rows are measured.
Size size = table.MeasurePart(lastPage.MaxContentSize, 2);
_freeHeight -= size.Height;
table.ResetMeasure();
}
}
public void visit(PositionFrameTableEntry table) {
}
public void visit(PixelImageEntry pixelImage) {
visitImage(pixelImage);
}
public void visit(VectorImageEntry vectorImage) {
visitImage(vectorImage);
}
public void visit(XmlImageEntry xmlImage) {
visitImage(xmlImage);
}

/// <summary>
/// Images are limited in both width and height, like static tables.
/// </summary>
private void visitImage(ImageEntry image) {
if (_freeHeight > 0.0) {
Page lastPage = _builder.GetLastPage();
image.MaxWidth = lastPage.MaxContentSize.Width;
image.MaxHeight = lastPage.MaxContentSize.Height;
Size size = image.Measure();
_freeHeight -= size.Height;
image.ResetMeasure();
}
}

public void visit(RectangleEntry rectangle) {
}
public void visit(ParagraphEntry paragraph) {
if (_freeHeight > 0.0) {
Page lastPage = _builder.GetLastPage();
// Paragraphs are limited in width only.
paragraph.MaxWidth = lastPage.MaxContentSize.Width;
Size size = paragraph.Measure();
_freeHeight -= size.Height;
paragraph.ResetMeasure();
}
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
