using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace SolreVex.Grafix
{
    /// <summary>
    /// Represents description field.
    /// </summary>
    internal class Description : Field
    {
        /// <summary>
        /// The list is created once and is only exposed through a getter, so callers fill it in
        /// place.
        /// </summary>
        private List<DescriptionItem> _items = new List<DescriptionItem>();

        /// <summary>
        /// Initializes a new instance of the <see cref="Description"/> class.
        /// </summary>
        public Description()
        {
        }

        /// <summary>
        /// Gets or sets the minimum width of the field.
        /// </summary>
        public double MinWidth
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the maximum width of the field.
        /// </summary>
        public double? MaxWidth
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the collections of items.
        /// </summary>
        public List<DescriptionItem> Items
        {
            get { return this._items; }
        }

        /// <summary>
        /// Draws the content.
        /// </summary>
        /// <param name="drawingGroup">The output drawing group.</param>
        /// <param name="argument">The parameters of drawing.</param>
        /// <returns>The bounds region.</returns>
        protected override Rect DrawContent(DrawingGroup drawingGroup, DrawingArgument argument)
        {
            // current positioning point
            Point point = new Point(0.0, 0.0);

            // calculate necessary width
            double width = this.DetermineWidth(argument);

            // determine start heights
            var heights = this.DetermineItemHeights(argument);

            // draw items by iterative method
            for (int i = 0; i < this._items.Count; i++)
            {
                // compute item size
                Size size = new Size(width, heights[i]);
                // All items get the same width (the widest item or MinWidth) and are stacked top
                // to bottom with no gap.
                Rect rect = new Rect(point, size);

                // draw
                this._items[i].Draw(drawingGroup, argument, rect);

                // move to next item position
                point.Y += size.Height;
            }

            // compute bounds rectangle
            Rect rectangle = new Rect(new Point(0.0, 0.0), new Size(0.0, 0.0));
            rectangle.Width += width;
            // The total height is the sum of the item heights, e.g. 5 + 8 + 5 = 18; with no items
            // the bounds are 0 high and MinWidth wide.
            rectangle.Height += heights.Aggregate(0.0, (a, b) => { return a + b; });

            return rectangle;
        }

        /// <summary>
        /// Determines the width of description.
        /// </summary>
        /// <param name="argument">The parameters of drawing.</param>
        /// <returns>The width of inner content.</returns>
        private double DetermineWidth(DrawingArgument argument)
        {
            // check maximum width
            double? maxWidth = null;
            if (this.MaxWidth != null)
            {
                // MaxWidth is optional; without it items are measured with no width limit.
                maxWidth = ScaleHelper.ConvertLength(argument.SizeFactor, this.MaxWidth.Value, LengthUnit.Millimeter);
            }

            // initial width
            double width = ScaleHelper.ConvertLength(argument.SizeFactor, this.MinWidth, LengthUnit.Millimeter);

            // find maximum width
            foreach (DescriptionItem item in this._items)
            {
                // The widest item sets the field width, and MinWidth is only a lower bound.
                double current = item.GetWidth(argument, maxWidth);
                width = Math.Max(width, current);
            }

            return width;
        }

        /// <summary>
        /// Determines the height of items.
        /// </summary>
        /// <param name="argument">The parameter of drawing.</param>
        /// <returns>The heights of items.</returns>
        private List<double> DetermineItemHeights(DrawingArgument argument)
        {
            // check maximum width
            double? maxWidth = null;
            if (this.MaxWidth != null)
            {
                maxWidth = ScaleHelper.ConvertLength(argument.SizeFactor, this.MaxWidth.Value, LengthUnit.Millimeter);
            }

            // check all items
            List<double> heights = new List<double>();
            // Heights are stored in item order, and DrawContent reads them back by the same index.
            foreach (DescriptionItem item in this._items)
            {
                // initial height
                double height = ScaleHelper.ConvertLength(argument.SizeFactor, item.MinHeight, LengthUnit.Millimeter);

                // maximize height
                height = Math.Max(height, item.GetHeight(argument, maxWidth));

                // collect result
                heights.Add(height);
            }
            return heights;
        }
    }
}
