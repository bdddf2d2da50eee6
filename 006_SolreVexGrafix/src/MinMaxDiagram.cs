/*
 * Draws a diagram whose CurvePoints interleave two curves: even indices form the minimum curve and
 * odd indices the maximum curve. Both curves are scaled by DirectionSignY times ScaleY. Their
 * combined extents give the effective X and Y ranges, with any user-set end overriding the data.
 * Drawing goes grid, then fills and curves, then border, then automatic projection lines. Each
 * curve is split into upper and lower paths, and four appearances (max positive, min negative, max
 * negative, min positive) are applied in that order. Without user ranges whole paths are drawn;
 * with a range, only in-range segments are drawn, areas first and curves second. An odd point
 * count stops all drawing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace SolreVex.Grafix
{
    class MinMaxDiagram : SingleDiagram
    {
        #region Properties

        /// <summary>
        /// Each of the four draw passes uses one of these appearances. DrawDiagram reads the list
        /// without a null check, so it must be set.
        /// </summary>
        private AppearanceList Appearances { get; set; }

        #endregion

        #region Construction

        public MinMaxDiagram(Vertex startAxisX, Vertex endAxisX, List<Point> curvePoints,
                             Direction directionY, double scaleY, double offsetY,
                             Range rangeX, Range rangeY, Border border,
                             XAxis xAxis, YAxis yAxis, XLabel xLabel, YLabel yLabel,
                             XTicks xTicks, YTicks yTicks, Grid grid, List<ProjectionLine> proLines,
                             AutoProjectionLines autoProLines, AppearanceList appearances)
            : base(startAxisX, endAxisX, curvePoints, directionY, scaleY, offsetY, rangeX, rangeY,
                   border, xAxis, yAxis, xLabel, yLabel, xTicks, yTicks, grid, proLines, autoProLines)
        {
            Appearances = appearances;
        }

        #endregion

        /// <summary>
        /// Takes the union of the X extents of both curves. LINQ Min and Max throw on an empty
        /// list, so at least one min/max pair is required.
        /// </summary>
        protected override Range FindRangeX()
        {
            List<Point> minScaledPoints = GetMinScaledPoints();
            List<Point> maxScaledPoints = GetMaxScaledPoints();

            Range range = new Range(Double.MaxValue, Double.MinValue);
            double minX = minScaledPoints.Min(p => p.X);
            double maxX = minScaledPoints.Max(p => p.X);
            range.Update(minX, maxX);

            double minX2 = maxScaledPoints.Min(p => p.X);
            double maxX2 = maxScaledPoints.Max(p => p.X);
            range.Update(minX2, maxX2);

            // Each user end overrides the data extent only when it is not the Double.MinValue or
            // Double.MaxValue marker. For example, data 0..10 with RangeX Lower 2 and Upper
            // MaxValue gives 2..10.
            if (RangeX != null)
            {
                double lower = range.Lower;
                double upper = range.Upper;
                if (RangeX.Lower != Double.MinValue) { lower = RangeX.Lower; }
                if (RangeX.Upper != Double.MaxValue) { upper = RangeX.Upper; }

                range = new Range(lower, upper);
            }

            return range;
        }

        /// <summary>
        /// Works like FindRangeX, but on the scaled Y values of both curves.
        /// </summary>
        protected override Range FindRangeScaledY()
        {
            List<Point> minScaledPoints = GetMinScaledPoints();
            List<Point> maxScaledPoints = GetMaxScaledPoints();

            Range range = new Range(Double.MaxValue, Double.MinValue);
            double minY = minScaledPoints.Min(p => p.Y);
            double maxY = minScaledPoints.Max(p => p.Y);
            range.Update(minY, maxY);

            double minY2 = maxScaledPoints.Min(p => p.Y);
            double maxY2 = maxScaledPoints.Max(p => p.Y);
            range.Update(minY2, maxY2);

            if (RangeY != null)
            {
                // RangeY is given in data units, and multiplying by negSign maps it to scaled Y. A
                // negative negSign swaps the ends. For example, with negSign -2 in the Positive
                // branch, RangeY 1..5 becomes lower -10 and upper -2.
                double negSign = -1.0 * DirectionSignY * ScaleY;
                double lower = range.Lower;
                double upper = range.Upper;

                if (DirectionY == Direction.Positive)
                {
                    if (RangeY.Lower != Double.MinValue) { upper = negSign * RangeY.Lower; }
                    if (RangeY.Upper != Double.MaxValue) { lower = negSign * RangeY.Upper; }
                }
                else
                {
                    if (RangeY.Upper != Double.MaxValue) { upper = negSign * RangeY.Upper; }
                    if (RangeY.Lower != Double.MinValue) { lower = negSign * RangeY.Lower; }
                }

                range = new Range(lower, upper);
            }

            return range;
        }

        private List<Point> GetMinScaledPoints()
        {
            List<Point> scaledPoints = new List<Point>();
            // Stepping by two splits the pairs. For example, CurvePoints [a0, b0, a1, b1] gives
            // minimum [a0, a1] here and maximum [b0, b1] in GetMaxScaledPoints. A new list is
            // built on every call.
            for (int k = 0; k < CurvePoints.Count; k += 2)
            {
                Point newpoint = new Point(CurvePoints[k].X, CurvePoints[k].Y * DirectionSignY * ScaleY);
                scaledPoints.Add(newpoint);
            }

            return scaledPoints;
        }

        private List<Point> GetMaxScaledPoints()
        {
            List<Point> scaledPoints = new List<Point>();
            for (int k = 0; k < CurvePoints.Count; k += 2)
            {
                // Reading index k + 1 throws ArgumentOutOfRangeException when the count is odd.
                // DrawDiagram and DrawProjectLines check parity before calling this.
                Point newpoint = new Point(CurvePoints[k + 1].X, CurvePoints[k + 1].Y * DirectionSignY * ScaleY);
                scaledPoints.Add(newpoint);
            }

            return scaledPoints;
        }

        protected override void DrawDiagram(DrawingGroup diagramDrawing, DrawingArgument argument)
        {
            // A minimum without its maximum makes the data unusable, so nothing is drawn at all,
            // not even the grid or the border.
            if (CurvePoints.Count % 2 == 1)
            {
                // Warning!!! Invalid min-max curve points
                return;
            }

            Range effRangeX = FindRangeX();
            Range effRangeY = FindRangeScaledY();

            // The grid is drawn first so that the fills and curves paint over it.
            DrawGrid(diagramDrawing, argument, effRangeX, effRangeY);

            List<Point> minScaledPoints = GetMinScaledPoints();
            List<Point> maxScaledPoints = GetMaxScaledPoints();

            if (RangeX != null || RangeY != null)
            {
                // innerY is the level at which MakePaths splits each segment into its upper and
                // lower parts.
                double innerY = DiagramHelper.GetInnerY(this, effRangeY);

                // Area - Only points within ranges
                List<List<Point>> scaledPointsInRange = ExtractScaledPointsInRange(minScaledPoints, true);
                List<List<Point>> scaledPointsInRange2 = ExtractScaledPointsInRange(maxScaledPoints, true);

                // Later fills cover earlier ones where they overlap. For example, MinPositive is
                // drawn last and so shows above MaxPositive.
                DrawMinMaxArea(diagramDrawing, argument, scaledPointsInRange2, innerY, Appearances.MaxPositive, false);
                DrawMinMaxArea(diagramDrawing, argument, scaledPointsInRange, innerY, Appearances.MinNegative, true);
                DrawMinMaxArea(diagramDrawing, argument, scaledPointsInRange2, innerY, Appearances.MaxNegative, true);
                DrawMinMaxArea(diagramDrawing, argument, scaledPointsInRange, innerY, Appearances.MinPositive, false);

                // Curve - Only points within ranges
                scaledPointsInRange = ExtractScaledPointsInRange(minScaledPoints, false);
                scaledPointsInRange2 = ExtractScaledPointsInRange(maxScaledPoints, false);

                DrawMinMaxCurve(diagramDrawing, argument, scaledPointsInRange2, innerY, effRangeX, Appearances.MaxPositive, false);
                DrawMinMaxCurve(diagramDrawing, argument, scaledPointsInRange, innerY, effRangeX, Appearances.MinNegative, true);
                DrawMinMaxCurve(diagramDrawing, argument, scaledPointsInRange2, innerY, effRangeX, Appearances.MaxNegative, true);
                DrawMinMaxCurve(diagramDrawing, argument, scaledPointsInRange, innerY, effRangeX, Appearances.MinPositive, false);
            }
            else
            {
                // No range => draw diagram
                PolylineHelper.PathGeometries upperMaxPaths = PolylineHelper.MakePaths(maxScaledPoints, true);
                // With DirectionY Negative the UpperPath serves the negative appearance and the
                // LowerPath the positive one; otherwise the two are swapped. The minimum curve
                // below follows the same rule.
                PathGeometry maxNegUpperPath = DirectionY == Direction.Negative ? upperMaxPaths.UpperPath : upperMaxPaths.LowerPath;
                PathGeometry maxPosUpperPath = DirectionY == Direction.Negative ? upperMaxPaths.LowerPath : upperMaxPaths.UpperPath;

                PolylineHelper.PathGeometries upperMinPaths = PolylineHelper.MakePaths(minScaledPoints, true);
                PathGeometry minNegUpperPath = DirectionY == Direction.Negative ? upperMinPaths.UpperPath : upperMinPaths.LowerPath;
                PathGeometry minPosUpperPath = DirectionY == Direction.Negative ? upperMinPaths.LowerPath : upperMinPaths.UpperPath;

                // Without ranges each appearance is drawn in a single DrawPath call, with no
                // separate area and curve passes.
                DrawPath(diagramDrawing, argument, maxPosUpperPath, Appearances.MaxPositive);
                DrawPath(diagramDrawing, argument, minNegUpperPath, Appearances.MinNegative);
                DrawPath(diagramDrawing, argument, maxNegUpperPath, Appearances.MaxNegative);
                DrawPath(diagramDrawing, argument, minPosUpperPath, Appearances.MinPositive);
            }

            // The border is drawn after the fills so that they cannot cover it.
            DrawBorderEtc(diagramDrawing, argument, effRangeX, effRangeY);

            if (AutoProjectionLines != null)
            {
                // Both curves are passed, so automatic lines are taken from the minimum and the
                // maximum curve.
                DrawAutoProjectLines(diagramDrawing, argument, minScaledPoints, maxScaledPoints, effRangeX, effRangeY,
                                     ProjectionLine.ChangeSign.False);
            }
        }

        /// <summary>
        /// Each segment is split at innerY. isNegative picks the half: UpperPath when DirectionY is
        /// Negative and LowerPath otherwise, with the other half used for positive areas.
        /// </summary>
        private void DrawMinMaxArea(DrawingGroup diagramDrawing, DrawingArgument argument, List<List<Point>> scaledPointssInRange,
                                   double innerY, Appearance appearance, bool isNegative)
        {
            foreach (List<Point> scaledPontsInRange in scaledPointssInRange)
            {
                PolylineHelper.PathGeometries paths = PolylineHelper.MakePaths(scaledPontsInRange, false, innerY);
                PathGeometry upperPath = DirectionY == Direction.Negative ? paths.UpperPath : paths.LowerPath;
                PathGeometry lowerPath = DirectionY == Direction.Negative ? paths.LowerPath : paths.UpperPath;

                if (isNegative)
                {
                    DrawArea(diagramDrawing, argument, upperPath, appearance);
                }
                else
                {
                    DrawArea(diagramDrawing, argument, lowerPath, appearance);
                }
            }
        }

        /// <summary>
        /// Mirrors DrawMinMaxArea, but also passes effRangeX and the curve flag to MakePaths and
        /// draws strokes instead of fills.
        /// </summary>
        private void DrawMinMaxCurve(DrawingGroup diagramDrawing, DrawingArgument argument, List<List<Point>> scaledPointssInRange,
                                    double innerY, Range effRangeX, Appearance appearance, bool isNegative)
        {
            foreach (List<Point> scaledPontsInRange in scaledPointssInRange)
            {
                PolylineHelper.PathGeometries paths = PolylineHelper.MakePaths(scaledPontsInRange, true, innerY, effRangeX);
                PathGeometry upperPath = DirectionY == Direction.Negative ? paths.UpperPath : paths.LowerPath;
                PathGeometry lowerPath = DirectionY == Direction.Negative ? paths.LowerPath : paths.UpperPath;

                if (isNegative)
                {
                    DrawCurve(diagramDrawing, argument, upperPath, appearance);
                }
                else
                {
                    DrawCurve(diagramDrawing, argument, lowerPath, appearance);
                }
            }
        }

        /// <summary>
        /// Explicit projection lines are drawn once against the minimum curve and once against the
        /// maximum curve. Nothing is drawn when there are no lines or the point count is odd.
        /// </summary>
        protected override void DrawProjectLines(DrawingGroup drawing, DrawingArgument argument)
        {
            if (ProjectionLines.Count <= 0) return;
            if (CurvePoints.Count % 2 == 1) return;

            Range effRangeX = FindRangeX();
            Range effRangeY = FindRangeScaledY();

            var minScaledPoints = GetMinScaledPoints();
            var maxScaledPoints = GetMaxScaledPoints();
            DrawProjectLine(drawing, argument, minScaledPoints, effRangeX, effRangeY, false, ProjectionLine.ChangeSign.False);
            DrawProjectLine(drawing, argument, maxScaledPoints, effRangeX, effRangeY, false, ProjectionLine.ChangeSign.False);
        }

        #region Class AppearanceList

        /// <summary>
        /// Holds one appearance for each pairing of curve (min or max) with side (positive or
        /// negative), as used by the four draw passes.
        /// </summary>
        internal class AppearanceList
        {
            public Appearance MinPositive { get; set; }
            public Appearance MinNegative { get; set; }
            public Appearance MaxPositive { get; set; }
            public Appearance MaxNegative { get; set; }
        }

        #endregion
    }
}
