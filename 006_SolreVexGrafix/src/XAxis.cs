/*
 * Draws the horizontal axis along Y = 0 across the effective X range, extending it at both ends by
 * the border offset. It is drawn either as an arrow or as a plain line, and an axis-type X label
 * is then placed at its far end.
 */
using System.Windows;
using System.Windows.Media;

namespace SolreVex.Grafix
{
    internal class XAxis : Axis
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
        /// Skipped when the effective Y range excludes zero, since the line at Y = 0 would fall
        /// outside the plotted range.
        /// </summary>
        public void Draw(DrawingGroup drawing, DrawingArgument argument, IDiagram diagram, Range effRangeX, Range effRangeY)
        {
            if (!effRangeY.Contains(0d))
            {
                return;
            }

            // Get offset, from the border.
            Vector offsetFromBorder = new Vector(0d, 0d);
            if (diagram.Border != null)
            {
                offsetFromBorder = diagram.Border.Offset.Calculate(1d, argument.SizeFactor);
            }

            Point start = new Point(effRangeX.Lower, 0d);
            Point end = new Point(effRangeX.Upper, 0d);

            // E.g. X range [0, 10] with a border offset X of 2 gives start (-2, 0) and end (12,
            // 0); an arrow offset of 1 then moves end to (13, 0).
            Vector normal = end - start;
            normal.Normalize();
            start -= offsetFromBorder.X * normal;
            end += offsetFromBorder.X * normal;

            if (HasArrow)
            {
                end += ArrowOffset.Calculate(1d, argument.SizeFactor) * normal;
                // The arrow spans from start to the extended end and receives ArrowLength and half
                // of ArrowHeight as its size arguments.
                Arrow arrow = new Arrow(end, (end - start).Length, end - start, ArrowLength, 0.5 * ArrowHeight,
                                        Thickness, Pattern, ArrowType, Fill, Stroke, ArrowScalingType.Length);
                arrow.DrawSelf(drawing, argument);
            }
            else
            {
                Line axis = new Line(Thickness, end, start, Stroke, Pattern);
                axis.DrawSelf(drawing, argument);
            }

            // Draw the X-axis label.
            XLabel xLabel = diagram.XLabel;
            if (xLabel != null && xLabel.Type == XyLabelType.Axis)
            {
                // The label anchors at end, which includes the arrow offset when an arrow is
                // drawn.
                xLabel.Draw(drawing, argument, diagram, end, 0d);
            }
        }
    }
}
