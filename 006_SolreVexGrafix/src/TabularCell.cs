using System;
using System.Windows;
using System.Windows.Media;
using SolreVex.Grafix.Extras;

namespace SolreVex.Grafix
{
    /// <summary>
    /// Represents an abstract cell of tabular.
    /// </summary>
    internal abstract class TabularCell
    {
        #region Fields

        /// <summary>
        /// Spans start at 1 and the setters clamp to at least 1, so a zero or negative span is
        /// never stored.
        /// </summary>
        private int _columnSpan = 1;
        private int _rowSpan = 1;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TabularCell"/> class.
        /// </summary>
        protected TabularCell()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the thickness of borders.
        /// </summary>
        public Thickness BorderThick
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the color of border stroke.
        /// </summary>
        public Frame<Color> BorderStroke
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the pattern of border stroke.
        /// </summary>
        public Frame<DashType> BorderPattern
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the color of cell background.
        /// </summary>
        public Color Background
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the padding of cell.
        /// </summary>
        public Thickness Padding
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the margin of cell.
        /// </summary>
        public Thickness Margin
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the number of column spans.
        /// </summary>
        public int ColumnSpan
        {
            get { return this._columnSpan; }
            set { this._columnSpan = Math.Max(1, value); }
        }

        /// <summary>
        /// Gets or sets the number of row spans.
        /// </summary>
        public int RowSpan
        {
            get { return this._rowSpan; }
            set { this._rowSpan = Math.Max(1, value); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the width of the content that in included in content region.
        /// </summary>
        /// <param name="argument">The parameters of current drawing.</param>
        /// <returns>The width of content.</returns>
        public abstract double GetContentWidth(DrawingArgument argument);

        /// <summary>
        /// Gets the height of the content that in included in content region.
        /// </summary>
        /// <param name="argument">The parameters of current drawing.</param>
        /// <returns>The height of content.</returns>
        public abstract double GetContentHeight(DrawingArgument argument);

        /// <summary>
        /// Gets the full width of cell (border and margin included).
        /// </summary>
        /// <param name="argument">The parameters of current drawing.</param>
        /// <returns>The cell width.</returns>
        public double GetWidth(DrawingArgument argument)
        {
            // Borders add nothing here: only margin, padding and content width are summed, all in
            // millimetres converted by the size factor.
            return this.GetThicknessX(argument, this.Margin) + this.GetThicknessX(argument, this.Padding) + this.GetContentWidth(argument);
        }

        /// <summary>
        /// Gets the full height of cell (border and margin included).
        /// </summary>
        /// <param name="argument">The parameters of current drawing.</param>
        /// <returns>The cell height.</returns>
        public double GetHeight(DrawingArgument argument)
        {
            // Height is built like width: margin, padding and content height, with no border term.
            return this.GetThicknessY(argument, this.Margin) + this.GetThicknessY(argument, this.Padding) + this.GetContentHeight(argument);
        }

        /// <summary>
        /// Draws the cell.
        /// </summary>
        /// <param name="drawingGroup">The output drawing group.</param>
        /// <param name="argument">The parameters of current drawing.</param>
        /// <param name="rect">The cell region.</param>
        public void Draw(DrawingGroup drawingGroup, DrawingArgument argument, Rect rect)
        {
            // Background and borders go first; the background is later inserted at index 0, so it
            // sits behind every child already in the group.
            this.DrawBackground(drawingGroup, argument, rect);
            this.DrawContent(drawingGroup, argument, rect);
        }

        /// <summary>
        /// Draws the content of cell (which excludes the border, padding and margin).
        /// </summary>
        /// <param name="drawingGroup">The output drawing group.</param>
        /// <param name="argument">The parameters of current drawing.</param>
        /// <param name="rect">The cell region.</param>
        protected abstract void DrawContent(DrawingGroup drawingGroup, DrawingArgument argument, Rect rect);

        /// <summary>
        /// Gets the X-thickness of given rectangle.
        /// </summary>
        /// <param name="argument">The argument object.</param>
        /// <param name="t">The thickness object.</param>
        /// <returns>Left and right widths together.</returns>
        private double GetThicknessX(DrawingArgument argument, Thickness t)
        {
            // Left and right are converted separately and then added, e.g. 2 mm plus 3 mm gives
            // the drawing length of 5 mm.
            var factor = argument.SizeFactor;
            return ScaleHelper.ConvertLength(factor, t.Left, LengthUnit.Millimeter) + ScaleHelper.ConvertLength(factor, t.Right, LengthUnit.Millimeter);
        }

        /// <summary>
        /// Gets the Y-thickness of given rectangle.
        /// </summary>
        /// <param name="argument">The argument object.</param>
        /// <param name="t">The thickness object.</param>
        /// <returns>Top and bottom widths together.</returns>
        private double GetThicknessY(DrawingArgument argument, Thickness t)
        {
            var factor = argument.SizeFactor;
            return ScaleHelper.ConvertLength(factor, t.Top, LengthUnit.Millimeter) + ScaleHelper.ConvertLength(factor, t.Bottom, LengthUnit.Millimeter);
        }

        /// <summary>
        /// Subtracts the thickness from given region.
        /// </summary>
        /// <param name="argument">The drawing parameters.</param>
        /// <param name="rect">The original region.</param>
        /// <param name="thick">The thickness in millimeter scale.</param>
        /// <returns>The subtracted region.</returns>
        protected Rect Subtract(DrawingArgument argument, Rect rect, Thickness thick)
        {
            // initial validation
            if (rect.IsEmpty)
            {
                // An empty Rect is returned as is, because shifting or shrinking it would turn it
                // into a real rectangle.
                return rect;
            }

            // complete parameters
            double factor = argument.SizeFactor;
            double tl = ScaleHelper.ConvertLength(factor, thick.Left, LengthUnit.Millimeter);
            double tt = ScaleHelper.ConvertLength(factor, thick.Top, LengthUnit.Millimeter);
            double tr = ScaleHelper.ConvertLength(factor, thick.Right, LengthUnit.Millimeter);
            double tb = ScaleHelper.ConvertLength(factor, thick.Bottom, LengthUnit.Millimeter);

            // compute result
            rect.X += tl;
            // Width and height can go negative if the thickness is larger than the rectangle, and
            // WPF throws when a Rect gets a negative size.
            rect.Y += tt;
            rect.Width -= tl + tr;
            rect.Height -= tt + tb;

            return rect;
        }

        /// <summary>
        /// Draws the cell borders and background.
        /// </summary>
        /// <param name="drawingGroup">The output drawing group.</param>
        /// <param name="argument">The parameters of current drawing.</param>
        /// <param name="rect">The cell region.</param>
        protected void DrawBackground(DrawingGroup drawingGroup, DrawingArgument argument, Rect rect)
        {
            // Nothing is drawn unless the background or at least one border side is both thicker
            // than zero and not fully transparent.
            if (this.Background.A > 0 || this.BorderThick.Left > 0.0 && this.BorderStroke.Left.A > 0 || this.BorderThick.Top > 0.0 && this.BorderStroke.Top.A > 0 || this.BorderThick.Right > 0.0 && this.BorderStroke.Right.A > 0 || this.BorderThick.Bottom > 0.0 && this.BorderStroke.Bottom.A > 0)
            {
                double penScale = argument.PenScale;

                // calculate margined rectangle
                if (!rect.IsEmpty)
                {
                    // Borders and background are drawn on the rectangle inside the margin, so the
                    // margin stays transparent.
                    rect = this.Subtract(argument, rect, this.Margin);
                }

                // left border
                if (this.BorderThick.Left > 0.0 && this.BorderStroke.Left.A > 0)
                {
                    // create border object
                    GeometryDrawing gd = new GeometryDrawing();
                    // Each side is a separate line so that every side can have its own colour,
                    // dash pattern and thickness.
                    gd.Geometry = new LineGeometry(rect.BottomLeft, rect.TopLeft);
                    SetPen(gd, this.BorderStroke.Left, this.BorderPattern.Left, this.BorderThick.Left, penScale);

                    // add it to drawing group
                    drawingGroup.Children.Add(gd);
                }

                // top border
                if (this.BorderThick.Top > 0.0 && this.BorderStroke.Top.A > 0)
                {
                    // create border object
                    GeometryDrawing gd = new GeometryDrawing();
                    // The corners are shared by adjacent sides; square caps make meeting sides
                    // close the corner.
                    gd.Geometry = new LineGeometry(rect.TopLeft, rect.TopRight);
                    SetPen(gd, this.BorderStroke.Top, this.BorderPattern.Top, this.BorderThick.Top, penScale);

                    // add it to drawing group
                    drawingGroup.Children.Add(gd);
                }

                // right border
                if (this.BorderThick.Right > 0.0 && this.BorderStroke.Right.A > 0)
                {
                    // create border object
                    GeometryDrawing gd = new GeometryDrawing();
                    gd.Geometry = new LineGeometry(rect.TopRight, rect.BottomRight);
                    SetPen(gd, this.BorderStroke.Right, this.BorderPattern.Right, this.BorderThick.Right, penScale);

                    // add it to drawing group
                    drawingGroup.Children.Add(gd);
                }

                // bottom border
                if (this.BorderThick.Bottom > 0.0 && this.BorderStroke.Bottom.A > 0)
                {
                    // create border object
                    GeometryDrawing gd = new GeometryDrawing();
                    gd.Geometry = new LineGeometry(rect.BottomRight, rect.BottomLeft);
                    SetPen(gd, this.BorderStroke.Bottom, this.BorderPattern.Bottom, this.BorderThick.Bottom, penScale);

                    // add it to drawing group
                    drawingGroup.Children.Add(gd);
                }

                // background part
                if (this.Background.A > 0)
                {
                    // create background object
                    GeometryDrawing gd = new GeometryDrawing();
                    // The background fills the margined rectangle, so the border lines are centred
                    // on its edge.
                    gd.Geometry = new RectangleGeometry(rect);
                    gd.Brush = new SolidColorBrush(this.Background);

                    // add it to drawing group (to the first position)
                    drawingGroup.Children.Insert(0, gd);
                }
            }
        }

        /// <summary>
        /// Border thickness is multiplied by PenScale; square caps stretch each line by half its
        /// thickness past both ends.
        /// </summary>
        private static void SetPen(GeometryDrawing gd, Color stroke, DashType pattern, double thick, double penScale)
        {
            // assign pen parameters
            gd.Pen = new Pen(new SolidColorBrush(stroke), thick * penScale);
            gd.Pen.DashStyle = DashHelper.CreateDashStyle(pattern);
            gd.Pen.StartLineCap = PenLineCap.Square;
            gd.Pen.EndLineCap = PenLineCap.Square;
        }

        #endregion
    }
}
