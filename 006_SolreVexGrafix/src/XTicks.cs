/*
 * Draws X-axis ticks and their labels. Draw builds up to three tick lines based on Type: for
 * Border, one at each end of the effective Y range pushed outward by the border offset; for Axis,
 * one at Y 0. On each line, regular ticks step by Increment through effRangeX and skip positions
 * that hold an explicit tag, labelled with formatted numbers. Then every explicit tag in range
 * gets its own tick and label. Tick end points follow Placement, reflected on the lower border
 * line, and each label is anchored at one end of its tick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;

namespace SolreVex.Grafix
{
    class XTicks : Ticks
    {
        #region Properties

        public override TickType Type { get; set; }
        public override double Increment { get; set; }
        public override TickPlacement Placement { get; set; }
        public override double Length { get; set; }
        public override double Offset { get; set; }
        public override int NumberOfDigits { get; set; }
        public override bool IsLatex { get; set; }
        public override double TagAngle { get; set; }
        public override List<Tag> Tags { get; set; }
        public override double Thickness { get; set; }
        public override DashType Pattern { get; set; }
        public override Color Stroke { get; set; }
        public override string Font { get; set; }
        public override double TextSize { get; set; }
        public override Color TextColor { get; set; }

        #endregion

        #region Methods

        public void Draw(DrawingGroup drawing, DrawingArgument argument, IDiagram diagram, Range effRangeX, Range effRangeY)
        {
            // Only one border line carries labels: the reflected line at the lower range end when
            // DirectionY is Negative, and the line at the upper end when it is Positive.
            bool drawUpperBorder = diagram.DirectionY == Direction.Negative;
            bool drawLowerBorder = diagram.DirectionY == Direction.Positive;

            // Border
            Vector borderOffset = new Vector(0, 0);
            if (diagram.Border != null)
            {
                // The border offset's Y value pushes the border lines outward. For example,
                // effRangeY -10..0 with an offset Y of 2 puts the lines at -12 and 2.
                borderOffset = diagram.Border.Offset.Calculate(1.0, argument.SizeFactor);
            }

            // Null entries stand for lines not used by this Type, and both loops skip them. A Type
            // other than Border or Axis leaves all three null, so nothing is drawn.
            List<TickLine> tickLines = new List<TickLine>
                                                   {
                                                       Type == TickType.Border
                                                           ? new TickLine(effRangeY.Lower - borderOffset.Y, true, drawUpperBorder)
                                                           : null,
                                                       Type == TickType.Axis ? new TickLine(0, false, true) : null,
                                                       Type == TickType.Border
                                                           ? new TickLine(effRangeY.Upper + borderOffset.Y, false, drawLowerBorder)
                                                           : null
                                                   };

            // Ticks
            if (Increment > 0.0)
            {
                foreach (TickLine tickLine in tickLines)
                {
                    if (tickLine != null)
                    {
                        Point pos = new Point(0.0, tickLine.Position);
                        // Steps back from X 0 so that ticks stay on multiples of Increment
                        // anchored at zero. For example, with Lower -2.5 and Increment 1, the walk
                        // goes 0, -1, -2 and stops at -2. With Lower 3.5 there is no walk, and 0
                        // to 3 are rejected by the Contains check.
                        while (pos.X >= effRangeX.Lower + Increment)
                        {
                            pos -= new Vector(Increment, 0.0);
                        }

                        while (pos.X <= effRangeX.Upper)
                        {
                            // An explicit tag at the same position replaces the regular tick, so
                            // the tick is not drawn twice.
                            if (effRangeX.Contains(pos.X) && (!HasTagAt(pos.X)))
                            {
                                DrawTick(drawing, argument, pos, tickLine.IsReflected);

                                if (tickLine.HasTags)
                                {
                                    // Regular labels always use the fixed format with
                                    // NumberOfDigits and are never rendered as LaTeX.
                                    string tagText = NumberFormatHelper.Convert(pos.X, NumberFormat, NumberOfDigits);
                                    DrawTag(drawing, argument, diagram, pos, tickLine.IsReflected, tagText, false);
                                }
                            }

                            pos += new Vector(Increment, 0.0);
                        }
                    }
                }
            }

            // Tags
            foreach (TickLine tickLine in tickLines)
            {
                if (tickLine != null)
                {
                    foreach (Tag tag in Tags)
                    {
                        if (effRangeX.Contains(tag.Position))
                        {
                            Point position = new Point(tag.Position, tickLine.Position);
                            DrawTick(drawing, argument, position, tickLine.IsReflected);

                            if (tickLine.HasTags)
                            {
                                DrawTag(drawing, argument, diagram, position, tickLine.IsReflected, tag.Label, IsLatex);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps In to Out and Out to In, and returns any other value unchanged.
        /// </summary>
        private TickPlacement InvertPlacement(TickPlacement placement)
        {
            switch (placement)
            {
                case TickPlacement.In:
                    return TickPlacement.Out;
                case TickPlacement.Out:
                    return TickPlacement.In;
                default:
                    return placement;
            }
        }

        /// <summary>
        /// In WPF Y grows downward, so the top end is the smaller Y. For a length of 2: Mid spans
        /// center-1 to center+1, In spans center-2 to center, and Out spans center to center+2. On
        /// a reflected line In and Out swap.
        /// </summary>
        private Point ComputeTopTick(Point center, double tickLength, bool isReflected)
        {
            TickPlacement placement = isReflected ? ReflectedPlacement : Placement;

            switch (placement)
            {
                case TickPlacement.Mid:
                    return center - new Vector(0.0, 0.5 * tickLength);
                case TickPlacement.In:
                    return center - new Vector(0.0, tickLength);
                case TickPlacement.Out:
                    return center;
                default:
                    return center - new Vector(0.0, 0.5 * tickLength);
            }
        }

        private Point ComputeBottomTick(Point center, double tickLength, bool isReflected)
        {
            TickPlacement placement = isReflected ? ReflectedPlacement : Placement;

            switch (placement)
            {
                case TickPlacement.Mid:
                    return center + new Vector(0.0, 0.5 * tickLength);
                case TickPlacement.In:
                    return center;
                case TickPlacement.Out:
                    return center + new Vector(0.0, tickLength);
                default:
                    return center + new Vector(0.0, 0.5 * tickLength);
            }
        }

        private void DrawTick(DrawingGroup drawing, DrawingArgument argument, Point point, bool isReflected)
        {
            double length = ComputeTickLength(argument);
            Point p1 = ComputeTopTick(point, length, isReflected);
            Point p2 = ComputeBottomTick(point, length, isReflected);

            Line line = new Line(Thickness, p1, p2, Stroke, Pattern);
            line.DrawSelf(drawing, argument);
        }

        private void DrawTag(DrawingGroup drawing, DrawingArgument argument, IDiagram diagram,
                             Point point, bool isReflected, string label, bool isLatex)
        {
            // A null or empty label draws no text; the caller has already drawn the tick.
            if (string.IsNullOrEmpty(label))
            {
                return;
            }

            double length = ComputeTickLength(argument);
            Point p1 = ComputeTopTick(point, length, isReflected);
            Point p2 = ComputeBottomTick(point, length, isReflected);

            double angle = DiagramHelper.ComputeEffectiveAngle(diagram, TagAngle);

            // Non-reflected labels hang from the bottom end p2 and reflected labels from the top
            // end p1. The alignment flips when the effective angle exceeds 90 degrees in
            // magnitude.
            Alignment alignment = isReflected
                                      ? (Math.Abs(angle) > 90.0 ? Alignment.LeftCentreY : Alignment.RightCentreY)
                                      : (Math.Abs(angle) > 90.0 ? Alignment.RightCentreY : Alignment.LeftCentreY);
            // The Offset value goes into the second component in millimetres: positive on
            // reflected lines and negated otherwise.
            Offset offset = new Offset(0.0, isReflected ? Offset : -Offset, UnitType.Millimeter, UnitType.Millimeter);

            Text text = new Text(isReflected ? p1 : p2, alignment, TextStyle.Regular, angle, offset, Font, TextSize,
                                 TextColor, label, String.Empty, String.Empty, isLatex);
            text.DrawSelf(drawing, argument);
        }

        private double ComputeTickLength(DrawingArgument argument)
        {
            // Length is in millimetres and is scaled by SizeFactor. The length is recomputed for
            // each tick and tag.
            return ScaleHelper.ConvertLength(argument.SizeFactor, Length, LengthUnit.Millimeter);
        }

        #endregion
    }
}
