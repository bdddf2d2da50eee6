/*
 * Draws the vertical axis along X = 0 over the effective scaled Y range, extended at both ends by
 * the Y component of the border offset. It is drawn as an arrow or a plain line, and an axis-type
 * Y label is then placed at its end.
 */
using System.Windows;
using System.Windows.Media;

namespace SolreVex.Grafix
{
    internal class YAxis : Axis
    {
        public override bool HasArrow { get; set; }
        public override ArrowType ArrowType { get; set; }
        public override double ArrowHeight { get; set; }
        public override SingleOffset ArrowOffset { get; set; }
        public override Color Fill { get; set; }
        public override double Thickness { get; set; }
        public override DashType Pattern { get; set; }
        public override Color Stroke { get; set; }

        /// <summary>
        /// Skipped when the effective X range excludes zero, since the line at X = 0 would fall
        /// outside the plotted range.
        /// </summary>
        public void Draw(DrawingGroup drawing, DrawingArgument argument, IDiagram diagram, Range effRangeX, Range effRangeY)
        {
            if (!effRangeX.Contains(0d))
            {
                return;
            }

            Direction direction = diagram.DirectionY;

            // Get offset, from the border.
            Vector offsetFromBorder = new Vector(0d, 0d);
            if (diagram.Border != null)
            {
                offsetFromBorder = diagram.Border.Offset.Calculate(1d, argument.SizeFactor);
            }

            // DirectionY picks the direction: Positive runs from Upper toward Lower, so the arrow
            // points at the lower scaled value, and Negative runs the other way.
            Point start = new Point(0d, direction == Direction.Positive ? effRangeY.Upper : effRangeY.Lower);
            Point end = new Point(0d, direction == Direction.Positive ? effRangeY.Lower : effRangeY.Upper);

            // E.g. Positive direction, Y range [-10, 0] and a border offset Y of 3: start (0, 0)
            // and end (0, -10) give normal (0, -1), so start becomes (0, 3) and end becomes (0,
            // -13).
            Vector normal = end - start;
            normal.Normalize();
            start -= offsetFromBorder.Y * normal;
            end += offsetFromBorder.Y * normal;

            if (HasArrow)
            {
                end += ArrowOffset.Calculate(1d, argument.SizeFactor) * normal;
                Arrow arrow = new Arrow(end, (end - start).Length, end - start, ArrowLength, 0.5 * ArrowHeight, 
                                        Thickness, Pattern, ArrowType, Fill, Stroke, ArrowScalingType.Length);
                arrow.DrawSelf(drawing, argument);
            }
            else
            {
                Line axis = new Line(Thickness, end, start, Stroke, Pattern);
                axis.DrawSelf(drawing, argument);
            }

            // Draw the Y-axis label.
            YLabel yLabel = diagram.YLabel;
            if (yLabel != null && yLabel.Type == XyLabelType.Axis)
            {
                // As with the X axis, the label anchors at end after any arrow offset has been
                // applied.
                yLabel.Draw(drawing, argument, diagram, end, 0d);
            }
        }
    }
}
