using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using SolreVex.Grafix.Extras;

namespace SolreVex.Grafix
{
    /// <summary>
    /// Represents abstract description item.
    /// </summary>
    internal abstract class DescriptionItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DescriptionItem"/> class.
        /// </summary>
        protected DescriptionItem()
        {
        }

        /// <summary>
        /// Gets or sets the maximum width of the item.
        /// </summary>
        public double? MaxWidth
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the minimum height of the content.
        /// </summary>
        public double MinHeight
        {
            get;
            set;
        }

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
        /// Gets the width of the content that in included in content region.
        /// </summary>
        /// <param name="argument">The parameters of current drawing.</param>
        /// <param name="maxWidth">The maximum width.</param>
        /// <returns>The width of content.</returns>
        public abstract double GetContentWidth(DrawingArgument argument, double? maxWidth);

        /// <summary>
        /// Gets the height of the content that in included in content region.
        /// </summary>
        /// <param name="argument">The parameters of current drawing.</param>
        /// <param name="maxWidth">The maximum width.</param>
        /// <returns>The height of content.</returns>
        public abstract double GetContentHeight(DrawingArgument argument, double? maxWidth);

        /// <summary>
        /// Gets the full width of cell (border and margin included).
        /// </summary>
        /// <param name="argument">The parameters of current drawing.</param>
        /// <param name="maxWidth">The maximum width.</param>
        /// <returns>The cell width.</returns>
        public double GetWidth(DrawingArgument argument, double? maxWidth)
        {
            return this.GetThicknessX(argument, this.Margin) + this.GetThicknessX(argument, this.Padding) + this.GetContentWidth(argument, maxWidth);
        }

        /// <summary>
        /// Gets the full height of cell (border and margin included).
        /// </summary>
        /// <param name="argument">The parameters of current drawing.</param>
        /// <param name="maxWidth">The maximum width.</param>
        /// <returns>The cell height.</returns>
        public double GetHeight(DrawingArgument argument, double? maxWidth)
        {
            // MinHeight is converted from millimetres and bounds only the content height; margin
            // and padding are added on top of it.
            double minHeight = ScaleHelper.ConvertLength(argument.SizeFactor, this.MinHeight, LengthUnit.Millimeter);
            // Example: content 4, minimum 6, margin 1+1 and padding 2+2 gives 6 + 2 + 4 = 12.
            double inner = Math.Max(this.GetContentHeight(argument, maxWidth), minHeight);
            return this.GetThicknessY(argument, this.Margin) + this.GetThicknessY(argument, this.Padding) + inner;
        }

        /// <summary>
        /// Draws the item.
        /// </summary>
        /// <param name="drawingGroup">The output drawing group.</param>
        /// <param name="argument">The parameters of current drawing.</param>
        /// <param name="rect">The valid rectangle.</param>
        public void Draw(DrawingGroup drawingGroup, DrawingArgument argument, Rect rect)
        {
            // Background is drawn before content, and the background fill is inserted at the front
            // of the group so it stays behind the borders.
            this.DrawBackground(drawingGroup, argument, rect);
            this.DrawContent(drawingGroup, argument, rect);
        }

        /// <summary>
        /// Draws the content part.
        /// </summary>
        /// <param name="drawingGroup">The output drawing group.</param>
        /// <param name="argument">The parameters of current drawing.</param>
        /// <param name="rect">The valid rectangle.</param>
        protected abstract void DrawContent(DrawingGroup drawingGroup, DrawingArgument argument, Rect rect);

        /// <summary>
        /// Gets the X-thickness of given rectangle.
        /// </summary>
        /// <param name="argument">The argument object.</param>
        /// <param name="t">The thickness object.</param>
        /// <returns>Left and right widths together.</returns>
        private double GetThicknessX(DrawingArgument argument, Thickness t)
        {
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
                // An empty Rect is returned unchanged so that empty stays empty.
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
            rect.Y += tt;
            // A thickness larger than the rectangle makes the size negative, and WPF throws when a
            // Rect gets a negative size.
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
            // Skips all work unless the background is visible or at least one side has both
            // thickness and a visible colour.
            if (this.Background.A > 0 || this.BorderThick.Left > 0.0 && this.BorderStroke.Left.A > 0 || this.BorderThick.Top > 0.0 && this.BorderStroke.Top.A > 0 || this.BorderThick.Right > 0.0 && this.BorderStroke.Right.A > 0 || this.BorderThick.Bottom > 0.0 && this.BorderStroke.Bottom.A > 0)
            {
                double penScale = argument.PenScale;

                // calculate margined rectangle
                if (!rect.IsEmpty)
                {
                    // The margin area is left undrawn; borders and fill use the rectangle inside
                    // it.
                    rect = this.Subtract(argument, rect, this.Margin);
                }

                // left border
                if (this.BorderThick.Left > 0.0 && this.BorderStroke.Left.A > 0)
                {
                    // create border object
                    GeometryDrawing gd = new GeometryDrawing();
                    // Sides go around the rectangle (left up, top right, right down, bottom left)
                    // and each has its own pen.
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
                    // The fill covers the margined rectangle, and the borders are centred on its
                    // edges.
                    gd.Geometry = new RectangleGeometry(rect);
                    gd.Brush = new SolidColorBrush(this.Background);

                    // add it to drawing group (to the first position)
                    drawingGroup.Children.Insert(0, gd);
                }
            }
        }

        /// <summary>
        /// Thickness is scaled by PenScale; square caps close the corners where two sides meet.
        /// </summary>
        private static void SetPen(GeometryDrawing gd, Color stroke, DashType pattern, double thick, double penScale)
        {
            // assign pen parameters
            gd.Pen = new Pen(new SolidColorBrush(stroke), thick * penScale);
            gd.Pen.DashStyle = DashHelper.CreateDashStyle(pattern);
            gd.Pen.StartLineCap = PenLineCap.Square;
            gd.Pen.EndLineCap = PenLineCap.Square;
        }
    }
}
