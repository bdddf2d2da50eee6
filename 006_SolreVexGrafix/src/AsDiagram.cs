/*
 * Draws a two-sided diagram from one interleaved point list. Even-index points form the top curve,
 * and odd-index points form the bottom curve, whose Y is scaled with the opposite sign so equal
 * values land on opposite sides of zero. DrawDiagram and DrawProjectLines both reject an odd point
 * count, then compute the effective X and scaled Y ranges before rescaling the points for drawing.
 * Drawing runs in this order: grid, fills, curves, border with axes, labels and ticks, and finally
 * auto projection lines. Each effective range comes from the data unless RangeX or RangeY pins a
 * bound.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace SolreVex.Grafix
{
    internal class AsDiagram : SingleDiagram
    {
        /// <summary>
        /// Top styles the even-index curve and its fill, and Bottom styles the odd-index one;
        /// DrawDiagram dereferences both without a null check, so both must be set.
        /// </summary>
        private AppearanceList Appearances { get; set; }

        internal class AppearanceList
        {
            public Appearance Top { get; set; }
            public Appearance Bottom { get; set; }
        }

        public AsDiagram(Vertex startAxisX, Vertex endAxisX, List<Point> curvePoints, Direction directionY,
                         double scaleY, double offsetY, Range rangeX, Range rangeY, Border border, XAxis xAxis, YAxis yAxis,
                         XLabel xLabel, YLabel yLabel, XTicks xTicks, YTicks yTicks, Grid grid,
                         List<ProjectionLine> projectLines, AutoProjectionLines autoProjectionLines,
                         AppearanceList appearances)
            : base(startAxisX, endAxisX, curvePoints, directionY, scaleY, offsetY, rangeX, rangeY,
                   border, xAxis, yAxis, xLabel, yLabel, xTicks, yTicks, grid,
                   projectLines, autoProjectionLines)
        {
            Appearances = appearances;

            // Inner Y should always show 0 and only 0 whatever the range is.
            // This can restrict the scale.
            if (YTicks != null)
            {
                YTicks.IsAbsolute = true;
            }
        }

        /// <summary>
        /// Returns the union of the X extents of the top and bottom points. A RangeX bound replaces
        /// the data bound unless it is left at its sentinel, MinValue for Lower or MaxValue for
        /// Upper; e.g. data X in [2, 8] with RangeX(0, MaxValue) yields [0, 8]. Needs at least one
        /// point pair, because LINQ Min and Max throw on an empty sequence.
        /// </summary>
        protected override Range FindRangeX()
        {
            List<Point> scaledPointsTop = GetScaledTopPoints();
            List<Point> scaledPointsBottom = GetScaledBottomPoints();

            // Seeded inverted, with lower at MaxValue and upper at MinValue, as the starting value
            // for the two Update calls.
            Range range = new Range(double.MaxValue, double.MinValue);

            double minX = scaledPointsTop.Min(p => p.X);
            double maxX = scaledPointsTop.Max(p => p.X);
            range.Update(minX, maxX);

            // Despite the names, minY and maxY hold the X extents of the bottom points.
            double minY = scaledPointsBottom.Min(p => p.X);
            double maxY = scaledPointsBottom.Max(p => p.X);
            range.Update(minY, maxY);

            if (RangeX != null)
            {
                double newLower = range.Lower;
                if (RangeX.Lower != double.MinValue)
                {
                    newLower = RangeX.Lower;
                }

                double newUpper = range.Upper;
                if (RangeX.Upper != double.MaxValue)
                {
                    newUpper = RangeX.Upper;
                }

                range = new Range(newLower, newUpper);
            }

            return range;
        }

        /// <summary>
        /// Unlike FindRangeX, the result is in scaled units: both point lists already carry the
        /// direction sign and ScaleY, and a pinned RangeY bound is converted by multiplying it with
        /// sign.
        /// </summary>
        protected override Range FindRangeScaledY()
        {
            List<Point> scaledPointsTop = GetScaledTopPoints();
            List<Point> scaledPointsBottom = GetScaledBottomPoints();

            Range range = new Range(double.MaxValue, double.MinValue);

            double minY1 = scaledPointsTop.Min(p => p.Y);
            double maxY1 = scaledPointsTop.Max(p => p.Y);
            range.Update(minY1, maxY1);

            double minY2 = scaledPointsBottom.Min(p => p.Y);
            double maxY2 = scaledPointsBottom.Max(p => p.Y);
            range.Update(minY2, maxY2);

            if (RangeY != null)
            {
                // Multiplying by a negative value reverses order, so each branch chooses which
                // user bound becomes the new lower one; e.g. with sign = -2 and RangeY = [1, 5] in
                // the Positive branch, newUpper = -2 and newLower = -10.
                double sign = -1d * DirectionSignY * ScaleY;

                double newLower = range.Lower;
                double newUpper = range.Upper;
                if (DirectionY == Direction.Positive)
                {
                    if (RangeY.Lower != double.MinValue)
                    {
                        newUpper = sign * RangeY.Lower;
                    }
                    if (RangeY.Upper != double.MaxValue)
                    {
                        newLower = sign * RangeY.Upper;
                    }
                }
                else
                {
                    if (RangeY.Upper != double.MaxValue)
                    {
                        newUpper = sign * RangeY.Upper;
                    }
                    if (RangeY.Lower != double.MinValue)
                    {
                        newLower = sign * RangeY.Lower;
                    }
                }

                range = new Range(newLower, newUpper);
            }

            return range;
        }

        /// <summary>
        /// Takes the even-index points as the top curve, keeping X and multiplying Y by
        /// DirectionSignY and ScaleY; e.g. with sign 1 and scale 2, (3, 4) becomes (3, 8).
        /// </summary>
        private List<Point> GetScaledTopPoints()
        {
            List<Point> top = new List<Point>();

            for (int idx = 0; idx < CurvePoints.Count; idx += 2)
            {
                Point p = new Point(CurvePoints[idx].X, CurvePoints[idx].Y * DirectionSignY * ScaleY);
                top.Add(p);
            }

            return top;
        }

        /// <summary>
        /// Takes the odd-index points as the bottom curve with the top's Y sign reversed, so (3, 4)
        /// becomes (3, -8) under the same sign 1 and scale 2. Reading idx + 1 needs an even point
        /// count, which DrawDiagram and DrawProjectLines check before reaching this.
        /// </summary>
        private List<Point> GetScaledBottomPoints()
        {
            List<Point> bottom = new List<Point>();

            for (int idx = 0; idx < CurvePoints.Count; idx += 2)
            {
                Point p = new Point(CurvePoints[idx + 1].X, CurvePoints[idx + 1].Y * -1d * DirectionSignY * ScaleY);
                bottom.Add(p);
            }

            return bottom;
        }

        protected override void DrawDiagram(DrawingGroup diagramDrawing, DrawingArgument argument)
        {
            // An odd count leaves the last top point without a bottom partner, so nothing is drawn
            // at all, not even grid or border.
            if ((CurvePoints.Count % 2) == 1)
            {
                return;
            }

            // Find range first.
            Range effRangeX = FindRangeX();
            Range effRangeY = FindRangeScaledY();

            // Draw grid.
            DrawGrid(diagramDrawing, argument, effRangeX, effRangeY);

            // Scale diagram and find paths.
            List<Point> top = GetScaledTopPoints();
            List<Point> bottom = GetScaledBottomPoints();

            double innerY;
            // With either range set, the curves are cut into in-range pieces and filled toward
            // innerY. Otherwise each whole curve goes through DrawPath in one piece, and DrawArea
            // is not used.
            if (RangeX != null || RangeY != null)
            {
                innerY = DiagramHelper.GetInnerY(this, effRangeY);

                // Extract top into pieces in the range.
                List<List<Point>> scaledTopPointsInRange = ExtractScaledPointsInRange(top, true);
                List<List<Point>> scaledBottomPointsInRange = ExtractScaledPointsInRange(bottom, true);

                // First draw areas.
                DrawTopBottomArea(diagramDrawing, argument, scaledTopPointsInRange, innerY, Appearances.Top, true);
                // Both fills are in place before any curve is drawn, so the curve lines are
                // painted over the filled areas.
                DrawTopBottomArea(diagramDrawing, argument, scaledBottomPointsInRange, innerY, Appearances.Bottom, false);

                // Then draw curves.
                scaledTopPointsInRange = ExtractScaledPointsInRange(top, false);
                // The same scaled lists are extracted again, this time passing false instead of
                // true.
                scaledBottomPointsInRange = ExtractScaledPointsInRange(bottom, false);

                DrawTopBottomCurve(diagramDrawing, argument, scaledTopPointsInRange, innerY, effRangeX, Appearances.Top, true);
                DrawTopBottomCurve(diagramDrawing, argument, scaledBottomPointsInRange, innerY, effRangeX, Appearances.Bottom, false);
            }
            else
            {
                PolylineHelper.PathGeometries bottomEntireCurve = PolylineHelper.MakePaths(bottom, true);
                // The chosen half swaps with DirectionY, matching DrawTopBottomArea and
                // DrawTopBottomCurve: the top takes UpperPath when Positive and LowerPath when
                // Negative, and the bottom takes the reverse.
                PathGeometry bottomCurve = DirectionY == Direction.Negative ? bottomEntireCurve.UpperPath : bottomEntireCurve.LowerPath;

                PolylineHelper.PathGeometries topEntireCurve = PolylineHelper.MakePaths(top, true);
                PathGeometry topCurve = DirectionY == Direction.Negative ? topEntireCurve.LowerPath : topEntireCurve.UpperPath;

                DrawPath(diagramDrawing, argument, topCurve, Appearances.Top);
                DrawPath(diagramDrawing, argument, bottomCurve, Appearances.Bottom);
            }

            // Draw border, axes, labels and ticks.
            DrawBorderEtc(diagramDrawing, argument, effRangeX, effRangeY);

            // Draw auto projection lines.
            if (AutoProjectionLines != null)
            {
                // Passes ChangeSign.Absolute for both lists, unlike DrawProjectLines, which passes
                // False for the top and True for the bottom.
                DrawAutoProjectLines(diagramDrawing, argument, top, bottom, effRangeX, effRangeY, ProjectionLine.ChangeSign.Absolute);
            }
        }

        /// <summary>
        /// Builds one path pair per in-range piece with MakePaths, passing false and innerY, and
        /// fills the half chosen by isUpper and DirectionY; for the top with Positive direction
        /// that is UpperPath.
        /// </summary>
        private void DrawTopBottomArea(DrawingGroup diagramDrawing, DrawingArgument argument, List<List<Point>> scaledPointssInRange,
                                       double innerY, Appearance appearance, bool isUpper)
        {
            foreach (List<Point> points in scaledPointssInRange)
            {
                PolylineHelper.PathGeometries entireCurve = PolylineHelper.MakePaths(points, false, innerY);
                PathGeometry upper = DirectionY == Direction.Negative ? entireCurve.UpperPath : entireCurve.LowerPath;
                PathGeometry lower = DirectionY == Direction.Negative ? entireCurve.LowerPath : entireCurve.UpperPath;

                if (isUpper)
                {
                    DrawArea(diagramDrawing, argument, lower, appearance);
                }
                else
                {
                    DrawArea(diagramDrawing, argument, upper, appearance);
                }
            }
        }

        /// <summary>
        /// Mirrors DrawTopBottomArea, but passes true and effRangeX to MakePaths and strokes the
        /// chosen half with DrawCurve instead of filling it.
        /// </summary>
        private void DrawTopBottomCurve(DrawingGroup diagramDrawing, DrawingArgument argument, List<List<Point>> scaledPointssInRange,
                                        double innerY, Range effRangeX, Appearance appearance, bool isUpper)
        {
            foreach (List<Point> points in scaledPointssInRange)
            {
                PolylineHelper.PathGeometries entireCurve = PolylineHelper.MakePaths(points, true, innerY, effRangeX);
                PathGeometry upper = DirectionY == Direction.Negative ? entireCurve.UpperPath : entireCurve.LowerPath;
                PathGeometry lower = DirectionY == Direction.Negative ? entireCurve.LowerPath : entireCurve.UpperPath;

                if (isUpper)
                {
                    DrawCurve(diagramDrawing, argument, lower, appearance);
                }
                else
                {
                    DrawCurve(diagramDrawing, argument, upper, appearance);
                }
            }
        }

        /// <summary>
        /// Draws the explicitly configured projection lines against both curves. It does nothing
        /// without configured lines or with an odd point count, and it recomputes ranges and scaled
        /// points itself rather than sharing DrawDiagram's.
        /// </summary>
        protected override void DrawProjectLines(DrawingGroup drawing, DrawingArgument argument)
        {
            if (ProjectionLines.Count <= 0)
            {
                return;
            }

            if ((CurvePoints.Count % 2) == 1)
            {
                return;
            }

            Range effRangeX = FindRangeX();
            Range effRangeY = FindRangeScaledY();

            // Scale diagram.
            List<Point> top = GetScaledTopPoints();
            List<Point> bottom = GetScaledBottomPoints();

            // --------------------------
            // Draw project line for all.
            // --------------------------
            DrawProjectLine(drawing, argument, top, effRangeX, effRangeY, false, ProjectionLine.ChangeSign.False);
            // The bottom points carry the negated Y scaling, and this call passes ChangeSign.True
            // while the top call passes False.
            DrawProjectLine(drawing, argument, bottom, effRangeX, effRangeY, false, ProjectionLine.ChangeSign.True);
        }
    }
}
