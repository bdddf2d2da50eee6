/*
 * Draws a fixed-size rectangle in one of two ways: as a WPF Rectangle element placed on a
 * FixedPage, held in Area between AddTo and RemoveFrom, or as a DrawingVisual added to a
 * ContainerVisual by DrawTo. Its size is always Width by Height and its place is LeftTop, so
 * Position depends on nothing else. Colours are nullable: SetForeground sets the stroke and
 * SetBackground sets the fill.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;

namespace SolreVex.Report.Fx
{
    /// <summary>
    /// A plain rectangle on the page: the highlight of a selected container, the page border or
    /// the space reserved below a table. Without fill and stroke colour it only takes up room.
    /// </summary>
    public class RectangleEntry : Entry
    {
        public RectangleEntry()
        {
        }

        public double Width { get; set; }
        public double Height { get; set; }

        public Color? FillColor { get; set; }
        public Color? StrokeColor { get; set; }
        public double StrokeThickness { get; set; }

        /// <summary>
        /// Each read creates a new SolidColorBrush. A FillColor changed after AddTo therefore only
        /// shows in a later MakeArea or DrawTo.
        /// </summary>
        private Brush Fill
        {
            get { return FillColor == null ? null : new SolidColorBrush(FillColor.Value); }
        }

        private Brush Stroke
        {
            get { return StrokeColor == null ? null : new SolidColorBrush(StrokeColor.Value); }
        }

        public override void SetForeground(Color brush)
        {
            StrokeColor = brush;
        }

        public override void SetBackground(Color brush)
        {
            FillColor = brush;
        }

        public override double MaxWidth { get; set; }
        public override double MaxHeight { get; set; }
        public override Point LeftTop { get; set; }

        /// <summary>
        /// The size is only Width by Height; MaxWidth and MaxHeight are stored but never limit it.
        /// Nothing is cached, which is why ResetMeasure has nothing to reset.
        /// </summary>
        public override Size Measure()
        {
            return new Size(Width, Height);
        }

        public override void ResetMeasure()
        {
        }

        public override Rect Position
        {
            get { return new Rect(LeftTop, Measure()); }
        }

        /// <summary>
        /// Non-null exactly while the element is a child of a fixed page. AddTo tests it so the
        /// element is not added twice, and RemoveFrom clears it so a later AddTo builds a fresh
        /// element.
        /// </summary>
        private Rectangle Area { get; set; }

        public override UIElement FixedElement
        {
            get { return Area; }
        }

        private Rectangle MakeArea()
        {
            return new Rectangle
            {
                Width = Width,
                Height = Height,
                Fill = Fill,
                Stroke = Stroke,
                StrokeThickness = StrokeThickness
            };
        }

        public override void Accept(IEntryVisitor visitor)
        {
            visitor.visit(this);
        }

        /// <summary>
        /// Like the other entries, the first call during an initial load only clears the flag. The
        /// rectangle is then added once and kept until RemoveFrom.
        /// </summary>
        public override void AddTo(FixedPage fixedPage)
        {
            if (Area == null)
            {
                if (IsInitialLoad)
                {
                    IsInitialLoad = false;
                    return;
                }
                Area = MakeArea();
                fixedPage.Children.Add(Area);
                // FixedPage places children through the attached Left and Top properties, which
                // are set here on the element just added.
                FixedPage.SetLeft(Area, LeftTop.X);
                FixedPage.SetTop(Area, LeftTop.Y);
            }
        }

        public override void RemoveFrom(FixedPage fixedPage)
        {
            if (Area != null)
            {
                fixedPage.Children.Remove(Area);
                Area = null;
            }
        }

        public override void DrawTo(ContainerVisual cv)
        {
            var visual = new DrawingVisual();
            DrawingContext dc = visual.RenderOpen();
            // Without StrokeColor the pen is null, so StrokeThickness alone draws no outline. With
            // neither colour set, the rectangle draws nothing visible, as a spacer needs.
            Pen pen = StrokeColor == null ? null : new Pen(Stroke, StrokeThickness);
            dc.DrawRectangle(Fill, pen, Position);
            dc.Close();
            cv.Children.Add(visual);
        }
    }
}
