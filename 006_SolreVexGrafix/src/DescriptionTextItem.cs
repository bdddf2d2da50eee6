/*
 * Lays out a text item in a description box: it measures its text by drawing it into a throwaway
 * group at the origin, and draws it into the rectangle it is given after Margin and Padding are
 * taken off and an anchor point is picked from Alignment. Both paths build the Text through
 * CreateText, so measuring and drawing share font, size, style and width limit.
 */
using System;
using System.Windows;
using System.Windows.Media;
using SolreVex.Grafix.Extras;

namespace SolreVex.Grafix
{
    internal class DescriptionTextItem : DescriptionItem
    {
        public string Content { get; set; }
        public string Font { get; set; }
        public double TextSize { get; set; }
        public Color TextColor { get; set; }
        public TextStyle TextStyle { get; set; }
        public Alignment Alignment { get; set; }
        public bool IsLatex { get; set; }

        public override double GetContentWidth(DrawingArgument argument, double? maxWidth)
        {
            return GetTextSize(argument, maxWidth).Width;
        }

        public override double GetContentHeight(DrawingArgument argument, double? maxWidth)
        {
            return GetTextSize(argument, maxWidth).Height;
        }

        protected override void DrawContent(DrawingGroup drawingGroup, DrawingArgument argument, Rect rect)
        {
            if (string.IsNullOrEmpty(Content))
            {
                return;
            }

            Rect marginRect = Subtract(argument, rect, Margin);
            Rect paddingRect = Subtract(argument, marginRect, Padding);

            Point startPoint = paddingRect.TopLeft;
            // CentreX is tested before Right and CentreY before Bottom, so a value holding both
            // takes the centre; with neither, the point stays at the top-left corner.
            if ((Alignment & Alignment.CentreX) != 0)
            {
                startPoint.X = paddingRect.GetTopCenter().X;
            }
            else if ((Alignment & Alignment.Right) != 0)
            {
                startPoint.X = paddingRect.TopRight.X;
            }
            if ((Alignment & Alignment.CentreY) != 0)
            {
                startPoint.Y = paddingRect.GetCenterLeft().Y;
            }
            else if ((Alignment & Alignment.Bottom) != 0)
            {
                startPoint.Y = paddingRect.BottomLeft.Y;
            }

            // The padded width is the caller's limit here, further capped by MaxWidth in
            // GetMaxTextWidth.
            Text text = CreateText(startPoint, argument, paddingRect.Width);
            text.DrawSelf(drawingGroup, argument);
        }

        private Size GetTextSize(DrawingArgument argument, double? maxWidth)
        {
            if (string.IsNullOrEmpty(Content))
            {
                return new Size(0, 0);
            }

            Text text = CreateText(new Point(0, 0), argument, maxWidth);
            DrawingGroup drawingGroup = new DrawingGroup();
            DrawingArgument innerArgument = argument;
            // OnlyBoundingBox is cleared for the trial draw, and the size is read from the
            // throwaway group's Bounds. Null or empty content measures 0 by 0, matching
            // DrawContent drawing nothing.
            innerArgument.OnlyBoundingBox = false;
            text.DrawSelf(drawingGroup, innerArgument);

            Rect bounds = drawingGroup.Bounds;
            return new Size(bounds.Width, bounds.Height);
        }

        private Text CreateText(Point pos, DrawingArgument argument, double? maxWidth)
        {
            return new Text(
                pos,
                Alignment,
                TextStyle,
                0.0,
                new Offset(0.0, UnitType.None),
                Font,
                TextSize,
                TextColor,
                Content,
                "",
                "",
                IsLatex)
            {
                MaxTextWidth = GetMaxTextWidth(argument, maxWidth)
            };
        }

        /// <summary>
        /// The item's MaxWidth is in millimetres and converted through SizeFactor; the smaller of
        /// it and the caller's limit wins. E.g. converted 120 with a caller limit of 100 gives 100,
        /// and 120 with none; with MaxWidth null the caller's value, null included, passes through.
        /// </summary>
        private double? GetMaxTextWidth(DrawingArgument argument, double? maxWidth)
        {
            if (MaxWidth != null)
            {
                double curWidth = argument.SizeFactor.ConvertLength((double)MaxWidth, LengthUnit.Millimeter);
                if (maxWidth != null)
                {
                    maxWidth = Math.Min((double)maxWidth, curWidth);
                }
                else
                {
                    maxWidth = curWidth;
                }
            }

            return maxWidth;
        }
    }
}
