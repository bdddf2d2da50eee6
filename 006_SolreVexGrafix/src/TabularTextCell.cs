using System;
using System.Windows;
using System.Windows.Media;
using SolreVex.Grafix.Extras;

namespace SolreVex.Grafix
{
    /// <summary>
    /// Represents a text-based cell of tabular.
    /// </summary>
    internal class TabularTextCell : TabularCell
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TabularTextCell"/> class.
        /// </summary>
        public TabularTextCell()
            : base()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the text typeface.
        /// </summary>
        public String Font
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the text size.
        /// </summary>
        public double TextSize
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the text color.
        /// </summary>
        public Color TextColor
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the style of text.
        /// </summary>
        public TextStyle TextStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the alignment of text in cell area.
        /// </summary>
        public Alignment Alignment
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether the text is LaTeX.
        /// </summary>
        public bool IsLatex
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the content of text (or LaTeX math).
        /// </summary>
        public String Content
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
            return this.GetTextSize(argument).Width;
        }

        /// <summary>
        /// Gets the height of the content that in included in content region.
        /// </summary>
        /// <param name="argument">The parameters of current drawing.</param>
        /// <returns>The height of content.</returns>
        public override double GetContentHeight(DrawingArgument argument)
        {
            return this.GetTextSize(argument).Height;
        }

        /// <summary>
        /// Draws the content of cell (which excludes the border, padding and margin).
        /// </summary>
        /// <param name="drawingGroup">The output drawing group.</param>
        /// <param name="argument">The parameters of current drawing.</param>
        /// <param name="rect">The cell region.</param>
        protected override void DrawContent(DrawingGroup drawingGroup, DrawingArgument argument, Rect rect)
        {
            // ignore if text is null or empty
            if (String.IsNullOrEmpty(this.Content))
            {
                return;
            }

            // subtract from margin
            Rect rerect = this.Subtract(argument, rect, this.Margin);

            // subtract from padding
            Rect rect2 = this.Subtract(argument, rerect, this.Padding);

            // align position
            Point point = rect2.TopLeft;
            if ((this.Alignment & Alignment.CentreX) != 0)
            {
                // The point is only an anchor; the Text object aligns itself around it with the
                // same Alignment, so anchor and alignment must match.
                point.X = rect2.GetTopCenter().X;
            }
            else if ((this.Alignment & Alignment.Right) != 0)
            {
                point.X = rect2.TopRight.X;
            }
            if ((this.Alignment & Alignment.CentreY) != 0)
            {
                point.Y = rect2.GetCenterLeft().Y;
            }
            else if ((this.Alignment & Alignment.Bottom) != 0)
            {
                point.Y = rect2.BottomLeft.Y;
            }

            // create text
            var text = this.CreateText(point);

            // draw text
            text.DrawSelf(drawingGroup, argument);
        }

        /// <summary>
        /// Get the size of text or math LaTeX.
        /// </summary>
        /// <param name="argument">The parameters of draw.</param>
        /// <returns>The size of text.</returns>
        private Size GetTextSize(DrawingArgument argument)
        {
            // Empty content measures 0 by 0, so the cell size is only margin and padding.
            if(string.IsNullOrEmpty(this.Content))
            {
                return new Size(0.0, 0.0);
            }
            // Text is measured by really drawing it into a throwaway group at the origin and
            // reading its bounds.
            var text = CreateText(new Point(0, 0));
            var tempGroup = new DrawingGroup();
            var tempArgs = argument;
            // Full rendering is forced so the measured bounds match the drawn text; changing the
            // copy does not affect the caller's argument only if DrawingArgument is a value type.
            tempArgs.OnlyBoundingBox = false;
            text.DrawSelf(tempGroup, tempArgs);
            var tempBounds = tempGroup.Bounds;
            return new Size(tempBounds.Width, tempBounds.Height);
        }

        /// <summary>
        /// Creates the text object.
        /// </summary>
        /// <param name="pos">The target position.</param>
        /// <returns>The <see cref="Text"/> object.</returns>
        private Text CreateText(Point pos)
        {
            // Measurement and drawing build the text the same way (no rotation, no offset), so the
            // measured size fits what is drawn.
            return new Text(pos, this.Alignment, this.TextStyle, 0.0, new Offset(0.0, UnitType.None), this.Font, this.TextSize, this.TextColor, this.Content, "", "", this.IsLatex);
        }

        #endregion
    }
}
