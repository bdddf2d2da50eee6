using System;
using System.Windows;
using System.Windows.Media;
using SolreVex.Grafix.Extras;

namespace SolreVex.Grafix
{
    /// <summary>
    /// Represents a color-based cell of tabular.
    /// </summary>
    internal class TabularColorCell : TabularCell
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TabularColorCell"/> class.
        /// </summary>
        public TabularColorCell()
            : base()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the alignment of cell content in cell area.
        /// </summary>
        public Alignment Alignment
        {
            // The alignment flags are tested bitwise: horizontal centre wins over Right, vertical
            // centre wins over Bottom, and left/top is the default.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the size of color.
        /// </summary>
        public Size Size
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the fill color.
        /// </summary>
        public Color Fill
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the stroke color.
        /// </summary>
        public Color Stroke
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the stroke thick.
        /// </summary>
        public Double Thick
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the pattern of stroke.
        /// </summary>
        public DashType Pattern
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the hatch.
        /// </summary>
        public Hatch Hatch
        {
            get;
            set;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the width of the content that in included in content region.
        /// </summary>
        /// <param name="argument">The parameters of current drawing.</param>
        /// <returns>The width of content.</returns>
        public override double GetContentWidth(DrawingArgument argument)
        {
            return this.GetRectangleSize(argument).Width;
        }

        /// <summary>
        /// Gets the height of the content that in included in content region.
        /// </summary>
        /// <param name="argument">The parameters of current drawing.</param>
        /// <returns>The height of content.</returns>
        public override double GetContentHeight(DrawingArgument argument)
        {
            return this.GetRectangleSize(argument).Height;
        }

        /// <summary>
        /// Draws the content of cell (which excludes the border, padding and margin).
        /// </summary>
        /// <param name="drawingGroup">The output drawing group.</param>
        /// <param name="argument">The parameters of current drawing.</param>
        /// <param name="rect">The cell region.</param>
        protected override void DrawContent(DrawingGroup drawingGroup, DrawingArgument argument, Rect rect)
        {
            // subtract from margin
            Rect rerect = this.Subtract(argument, rect, this.Margin);

            // subtract from padding
            Rect rect2 = this.Subtract(argument, rerect, this.Padding);

            // create rectangle
            Size size = this.GetRectangleSize(argument);
            // The swatch keeps its fixed size and is placed in the content area, starting at its
            // top-left corner.
            Rect rect3 = new Rect(rect2.TopLeft, size);

            // align rectangle in cell
            if ((this.Alignment & Alignment.CentreX) != 0)
            {
                // Centring uses the spare room, e.g. 20 wide with a 10 wide swatch gives left + 5;
                // if the swatch is wider, it spills out on both sides.
                rect3.X = rect2.Left + 0.5 * (rect2.Width - size.Width);
            }
            else if ((this.Alignment & Alignment.Right) != 0)
            {
                rect3.X = rect2.Right - size.Width;
            }
            if ((this.Alignment & Alignment.CentreY) != 0)
            {
                rect3.Y = rect2.Top + 0.5 * (rect2.Height - size.Height);
            }
            else if ((this.Alignment & Alignment.Bottom) != 0)
            {
                rect3.Y = rect2.Bottom - size.Height;
            }

            // color part
            if (this.Fill.A > 0 || this.Hatch != null)
            {
                // create color rectangle
                GeometryDrawing gd = new GeometryDrawing();
                gd.Geometry = new RectangleGeometry(rect3);

                // set brush
                if (this.Hatch != null)
                {
                    // A hatch replaces the fill colour and is scaled by pen scale and size factor;
                    // it is drawn even when Fill is transparent.
                    gd.Brush = this.Hatch.CreateBrush(argument.PenScale, argument.SizeFactor);
                }
                else
                {
                    gd.Brush = new SolidColorBrush(this.Fill);
                }

                // add it to drawing group
                drawingGroup.Children.Add(gd);
            }

            // stroke part
            if (this.Thick > 0.0)
            {
                // The outline needs both a positive thickness and a visible colour, and it is
                // drawn over the fill.
                if (this.Stroke.A > 0)
                {
                    // create color rectangle
                    GeometryDrawing gd = new GeometryDrawing();
                    gd.Geometry = new RectangleGeometry(rect3);
                    gd.Pen = new Pen(new SolidColorBrush(this.Stroke), this.Thick * argument.PenScale);
                    gd.Pen.DashStyle = DashHelper.CreateDashStyle(this.Pattern);

                    // add it to drawing group
                    drawingGroup.Children.Add(gd);
                }
            }
        }

        /// <summary>
        /// Gets the size of the actual rectangle based on size of drawing surface.
        /// </summary>
        /// <param name="argument">The parameters fo current drawing.</param>
        /// <returns>The size of the rectangle.</returns>
        private Size GetRectangleSize(DrawingArgument argument)
        {
            // Size is in millimetres and is converted with the current size factor, the same way
            // as margins and padding.
            double width = ScaleHelper.ConvertLength(argument.SizeFactor, this.Size.Width, LengthUnit.Millimeter);
            double height = ScaleHelper.ConvertLength(argument.SizeFactor, this.Size.Height, LengthUnit.Millimeter);
            return new Size(width, height);
        }

        #endregion
    }
}
