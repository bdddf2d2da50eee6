using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using SolreVex.Grafix.Extras;

namespace SolreVex.Grafix
{
    /// <summary>
    /// Represents a y-ticks plugin for plot's axis ticks.
    /// </summary>
    internal class YTicks : Ticks
    {
        #region Fields

        /// <summary>
        /// Plain backing field for IsAbsolute; false by default, so automatic tags show signed
        /// values until a caller opts in.
        /// </summary>
        private bool isAbsolute = false;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the type of ticks.
        /// </summary>
        public override TickType Type { get; set; }

        /// <summary>
        /// Gets or sets the gap between ticks.
        /// </summary>
        public override double Increment { get; set; }

        /// <summary>
        /// Gets or sets the placement of tick line.
        /// </summary>
        public override TickPlacement Placement { get; set; }

        /// <summary>
        /// Gets or sets the length of tick line.
        /// </summary>
        public override double Length { get; set; }

        /// <summary>
        /// Gets or sets the ticks offset.
        /// </summary>
        public override double Offset { get; set; }

        /// <summary>
        /// Gets or sets the number of digits after decimal point for tag.
        /// </summary>
        public override int NumberOfDigits { get; set; }
        /// <summary>
        /// When true, custom tag labels are passed to the text renderer as LaTeX; automatic numeric
        /// tags are always drawn with LaTeX off.
        /// </summary>
        public override bool IsLatex { get; set; }

        /// <summary>
        /// Gets or sets the angle of tag.
        /// </summary>
        public override double TagAngle { get; set; }

        /// <summary>
        /// Gets or sets the custom list of tick objects.
        /// </summary>
        public override List<Tag> Tags { get; set; }

        /// <summary>
        /// Gets or sets the thickness of tick line.
        /// </summary>
        public override double Thickness { get; set; }

        /// <summary>
        /// Gets or sets the pattern of tick line.
        /// </summary>
        public override DashType Pattern { get; set; }

        /// <summary>
        /// Gets or sets the color of tick line.
        /// </summary>
        public override Color Stroke { get; set; }

        /// <summary>
        /// Gets or sets the typeface of tag text.
        /// </summary>
        public override string Font { get; set; }

        /// <summary>
        /// Gets or sets the size of tag text.
        /// </summary>
        public override double TextSize { get; set; }

        /// <summary>
        /// Gets or sets the color of tag text.
        /// </summary>
        public override Color TextColor { get; set; }

        /// <summary>
        /// Gets or sets whether the y-ticks are absolute.
        /// </summary>
        public bool IsAbsolute
        {
            get { return this.isAbsolute; }
            set { this.isAbsolute = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Draws the plugin.
        /// </summary>
        /// <param name="drawing">The drawing group.</param>
        /// <param name="argument">The drawing argument object.</param>
        /// <param name="diagram">The diagram.</param>
        /// <param name="effRangeX">The effective x-axis range.</param>
        /// <param name="effRangeY">The effective y-axis range.</param>
        public void Draw(DrawingGroup drawing, DrawingArgument argument, IDiagram diagram, Range effRangeX, Range effRangeY)
        {
            // vertical factor
            var vFactor = -1 * diagram.DirectionSignY * diagram.ScaleY;

            // border offset
            Vector borderOffset = new Vector(0, 0);
            // Without a border the offset stays zero, so border tick lines sit exactly on the
            // x-range limits.
            if (diagram.Border != null)
            {
                // The border offset is resolved at unit scale and the current size factor, giving
                // a vector whose X widens the gap between plot edge and border ticks.
                var bo = diagram.Border.Offset;
                borderOffset = bo.Calculate(1.0, argument.SizeFactor);
            }

            // get all target tick lines
            var inputTicks = new List<TickLine>()
            {
                this.Type == TickType.Border ? new TickLine(effRangeX.Lower - borderOffset.X, false, true) : null,
                this.Type == TickType.Axis ? new TickLine(0.0, false, true) : null,
                this.Type == TickType.Border ? new TickLine(effRangeX.Upper + borderOffset.X, true, false) : null,
            };

            // get valid scale
            var scaleY = diagram.ScaleY;

            // draw ticks if distribution is automatic
            if (this.Increment > 0.0 && scaleY > 0)
            {
                // actual distance
                var actDistance = scaleY * this.Increment;

                // iterate ticks
                foreach (var inputTick in inputTicks)
                {
                    // skip unused tick line
                    if (inputTick == null)
                    {
                        // A null entry means this tick line is not used for the current Type; with
                        // neither Border nor Zero every entry is null and nothing is drawn.
                        continue;
                    }

                    // create tick location on axis
                    Point point = new Point(inputTick.Position, 0.0);

                    // shift to global minimum
                    while (point.Y >= (effRangeY.Lower + actDistance))
                    {
                        // Steps down until the point is within one increment of the lower bound.
                        // Example: start 0, lower -25, step 10 gives -10, -20, -30 and stops
                        // because -30 < -15.
                        point -= new Vector(0.0, actDistance);
                    }

                    // generate all ticks
                    while (point.Y <= effRangeY.Upper)
                    {
                        // draw tick and tag
                        if (effRangeY.Contains(point.Y))
                        {
                            // is there already a tag
                            var hasPosition = this.HasTagAt(point.Y / vFactor);
                            
                            // draw tick and tag
                            if(!hasPosition)
                            {
                                // draw tick
                                this.DrawTick(drawing, argument, point, inputTick.IsReflected);

                                // draw tag
                                if (inputTick.HasTags)
                                {
                                    // Dividing by vFactor turns the drawing coordinate back into
                                    // the data value, undoing both the scale and the y-direction
                                    // sign.
                                    var pos1 = point.Y / vFactor;
                                    // Absolute mode prints magnitudes only, so -5 and 5 get the
                                    // same label.
                                    if (IsAbsolute == true)
                                        pos1 = Math.Abs(pos1);

                                    // Numeric labels follow NumberFormat and NumberOfDigits; a
                                    // custom tag at the same position suppresses this whole tick,
                                    // which is why HasTagAt is checked first.
                                    string label = NumberFormatHelper.Convert
                                        (pos1, NumberFormat,
                                            NumberOfDigits);

                                    // Automatic labels are never LaTeX, whatever IsLatex says.
                                    this.DrawTag(drawing, argument, diagram, point, inputTick.IsReflected, label, false);
                                }
                            }
                        }

                        // increment position
                        point += new Vector(0.0, actDistance);
                    }
                }
            }

            // custom ticks
            foreach (var inputTick in inputTicks)
            {
                // skip unused tick line
                if (inputTick == null)
                {
                    // Custom tags are drawn whether or not Increment is positive, so a zero
                    // increment gives custom ticks only.
                    continue;
                }

                // create and draw ticks
                foreach (var tag in this.Tags)
                {
                    // draw tick and tag
                    if (effRangeY.Contains(vFactor * tag.Position))
                    {
                        // create tick location on axis
                        Point point = new Point(inputTick.Position, vFactor * tag.Position);

                        // draw tick
                        this.DrawTick(drawing, argument, point, inputTick.IsReflected);

                        // draw tag
                        if (inputTick.HasTags)
                        {
                            // Custom tags keep their own label text and honour IsLatex.
                            this.DrawTag(drawing, argument, diagram, point, inputTick.IsReflected, tag.Label, this.IsLatex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Computes right tick for y-ticks.
        /// </summary>
        /// <param name="center">The center point.</param>
        /// <param name="tickLength">The tick length.</param>
        /// <param name="isReflected">The reflected flag.</param>
        /// <returns>The first point of tick object.</returns>
        private Point ComputeRightTick(Point center, double tickLength, bool isReflected)
        {
            // Reflected tick lines (upper border) take ReflectedPlacement, so Out and In swap
            // sides between the two borders.
            switch (isReflected ? this.ReflectedPlacement : this.Placement)
            {
                // Out puts the whole tick left of the axis point, In puts it to the right, and Mid
                // centres it; any other value falls back to Mid.
                case TickPlacement.Out:
                    return (center - new Vector(tickLength, 0.0));
                case TickPlacement.In:
                    return center;
                case TickPlacement.Mid:
                default:
                    return (center - new Vector(0.5 * tickLength, 0.0));
            }
        }

        /// <summary>
        /// Computes left tick for y-ticks.
        /// </summary>
        /// <param name="center">The center point.</param>
        /// <param name="tickLength">The tick length.</param>
        /// <param name="isReflected">The reflected flag.</param>
        /// <returns>The second point of tick object.</returns>
        private Point ComputeLeftTick(Point center, double tickLength, bool isReflected)
        {
            // Mirrors ComputeRightTick: both use the same placement, so the two points always span
            // exactly one tick length.
            switch (isReflected ? this.ReflectedPlacement : this.Placement)
            {
                case TickPlacement.Out:
                    return center;
                case TickPlacement.In:
                    return (center + new Vector(tickLength, 0.0));
                case TickPlacement.Mid:
                default:
                    return (center + new Vector(0.5 * tickLength, 0.0));
            }
        }

        /// <summary>
        /// Length is in millimetres and is converted with the current size factor before the tick
        /// endpoints are computed.
        /// </summary>
        private void DrawTick(DrawingGroup drawing, DrawingArgument argument, Point point, bool isReflected)
        {
            // length of ticks
            double length = ScaleHelper.ConvertLength(argument.SizeFactor, Length, LengthUnit.Millimeter);

            // compute right tick
            Point firstPoint = this.ComputeRightTick(point, length, isReflected);

            // compute left tick
            Point lastPoint = this.ComputeLeftTick(point, length, isReflected);

            // draw linear tick
            Line tick = new Line(this.Thickness, firstPoint, lastPoint, this.Stroke, this.Pattern);
            tick.DrawSelf(drawing, argument);
        }

        /// <summary>
        /// Draws the label at the outer end of the tick: the left end for reflected lines and the
        /// right end otherwise, pushed further out by Offset.
        /// </summary>
        private void DrawTag(DrawingGroup drawing, DrawingArgument argument, IDiagram diagram, Point point, bool isReflected, string label, bool isLatex)
        {
            // skip when is empty
            if (!string.IsNullOrEmpty(label))
            {
                // length of ticks
                double length = ScaleHelper.ConvertLength(argument.SizeFactor, Length, LengthUnit.Millimeter);

                // compute left tick
                Point leftPoint = this.ComputeLeftTick(point, length, isReflected);
                // Both ends are computed so the label can be anchored at whichever end faces
                // outward.
                Point rightPoint = this.ComputeRightTick(point, length, isReflected);

                // align angle to diagram coordinate
                double eAngle = DiagramHelper.ComputeEffectiveAngle(diagram, this.TagAngle);

                // determine text alignment
                Alignment alignment = Math.Abs(this.TagAngle) == 90.0 ? Alignment.CentreX : (isReflected ? ((Math.Abs(eAngle) > 90.0) ? Alignment.Right : Alignment.Left) : ((Math.Abs(eAngle) > 90.0) ? Alignment.Left : Alignment.Right));

                // draw tag
                var offset = new Offset(isReflected ? this.Offset : -this.Offset, 0.0, UnitType.Millimeter, UnitType.Millimeter);
                // The horizontal offset sign follows the side, so a positive Offset always moves
                // the label away from the plot.
                Text tag = new Text(isReflected ? leftPoint : rightPoint, alignment, TextStyle.Regular, eAngle, offset, this.Font, this.TextSize, this.TextColor, label, "", "", isLatex);
                tag.DrawSelf(drawing, argument);
            }
        }

        #endregion
    }
}
