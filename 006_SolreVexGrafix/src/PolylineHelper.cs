/*
 * Analyses a curve stored as a list of points ordered by X. It finds runs of points that share one
 * X, classifies points as discontinuity, extremum, start/end or ordinary for projection lines, and
 * evaluates the curve at any X by linear interpolation. For fill geometry, MakeSignedParts splits
 * the curve where Y crosses zero and closes the outer ends down to baseY. MakePaths then tags each
 * piece by sign and turns it into a line figure through CreatePathFigure. All comparisons go
 * through Maths.FuzzyCompare with eps, so values closer than eps count as equal.
 */
using System.Collections.Generic;
using System.Windows;
using System.Linq;
using System.Windows.Media;
using System;

namespace SolreVex.Grafix
{
    static class PolylineHelper
    {
        /// <summary>
        /// One piece of the curve between zero crossings; MakeSignedParts sets Sign to +1, -1 or 0.
        /// </summary>
        public class SignedPart
        {
            public SignedPart(List<Point> points, int sign)
            {
                this.Points = points;
                this.Sign = sign;
            }

            public List<Point> Points { get; set; }

            public int Sign { get; set; }
        }

        public enum PointKind
        {
            Ordinary,
            StartEnd,
            Extremum,
            Discontinuity
        }

        public class PathGeometries
        {
            public PathGeometry UpperPath { get; set; }

            public PathGeometry LowerPath { get; set; }
        }

        /// <summary>
        /// The direction comes from the first point whose X differs from the first point's X by
        /// more than eps. If no point differs (all X equal, or a single point), the list counts as
        /// ascending, and an empty list throws from First(). Example: X 3, 3, 2 gives false.
        /// </summary>
        public static bool IsAscending(List<Point> points)
        {
            bool isAscending = true;
            double xStart = points.First().X;
            for (int i = 1; i < points.Count; i++)
            {
                var comparison = Maths.FuzzyCompare(points[i].X, xStart, Maths.eps);
                if (comparison != 0)
                {
                    isAscending = comparison > 0;
                    break;
                }
            }
            return isAscending;
        }

        /// <summary>
        /// A linear scan returns the first index whose X matches x within eps, or -1. The scan
        /// stops early once it passes x in the list's direction: ascending X 0, 1, 2 with x = 1.5
        /// breaks at index 2 and returns -1.
        /// </summary>
        public static int FindIndex(List<Point> points, double x)
        {
            var isAscending = IsAscending(points);

            int index = -1;

            for (int i = 0; i < points.Count; i++)
            {
                var comparison = Maths.FuzzyCompare(points[i].X, x, Maths.eps);
                if (comparison == 0)
                {
                    index = i;
                    break;
                }
                if ((comparison > 0 && isAscending) || (comparison < 0 && !isAscending))
                {
                    break;
                }
            }

            return index;
        }

        /// <summary>
        /// Counts how many points directly after index share its X within eps, not counting index
        /// itself. X 0, 1, 1, 1, 2 at index 1 gives 2, and the last index always gives 0.
        /// </summary>
        public static int CountMultiplicity(List<Point> points, int index)
        {
            int nMuliti = 0;
            for (int i = index + 1; i < points.Count; i++)
            {
                if (Maths.FuzzyCompare(points[i].X, points[index].X, Maths.eps) != 0)
                { break; }
                ++nMuliti;
            }
            return nMuliti;
        }

        /// <summary>
        /// Detects a vertical jump, where the first and last points of the equal-X run differ in Y
        /// by more than eps, as in (1, 0), (1, 5). Points in the middle of the run are not
        /// compared.
        /// </summary>
        public static bool IsDiscontinuity(List<Point> points, int index)
        {
            var multiCount = CountMultiplicity(points, index);
            if (multiCount > 0)
            {
                if (Maths.FuzzyCompare(points[index].Y, points[index + multiCount].Y, Maths.eps) != 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The first and last points never count. A point is an extremum when its Y is strictly
        /// above or strictly below both neighbours. When index starts an equal-X run whose ends
        /// share one Y, the right neighbour is taken from just after the run, so a repeated vertex
        /// does not hide a peak.
        /// </summary>
        public static bool IsExtremum(List<Point> points, int index)
        {
            if (index == 0 || index > points.Count - 2)
            { return false; }
            Point p1;
            Point p2;
            Point p3;
            var multiCount = CountMultiplicity(points, index);
            if (multiCount > 0)// 如果有重数
            {
                // This path needs the point after the run to exist and not be the last point.
                // Otherwise the plain next point is used, even though it shares X.
                if (index + multiCount + 1 < points.Count - 1 && Maths.FuzzyCompare(points[index].Y, points[index + multiCount].Y, Maths.eps) == 0)
                {
                    p1 = points[index - 1];
                    p2 = points[index];
                    p3 = points[index + multiCount + 1];
                    // 不能直接把p2.Y改成pts[index+multicount].Y，作为后续循环正确的起点
                }
                else
                {
                    p1 = points[index - 1];
                    p2 = points[index];
                    p3 = points[index + 1];
                }
            }
            else
            {
                p1 = points[index - 1];
                p2 = points[index];
                p3 = points[index + 1];
            }

            // 正极值
            if (Maths.FuzzyCompare(p2.Y, p1.Y, Maths.eps) > 0 && Maths.FuzzyCompare(p2.Y, p3.Y, Maths.eps) > 0)
            { return true; }
            // 负极值
            if (Maths.FuzzyCompare(p2.Y, p1.Y, Maths.eps) < 0 && Maths.FuzzyCompare(p2.Y, p3.Y, Maths.eps) < 0)
            { return true; }

            // Plateau case: when p2 equals p3 and at least two points follow index, the scan from
            // index + 2 finds the first Y that differs. It reports a peak if that Y falls after a
            // rise, or a valley if it rises after a fall. Y 0, 2, 2, 1 at index 1 is a peak, and a
            // plateau that runs to the end returns false.
            if (index < points.Count - 2)
            {
                // 正向后续等值的极值情形
                if (Maths.FuzzyCompare(p2.Y, p1.Y, Maths.eps) > 0 && Maths.FuzzyCompare(p2.Y, p3.Y, Maths.eps) == 0)
                {
                    for (int i = index + 2; i < points.Count; i++)
                    {
                        var comparison = Maths.FuzzyCompare(p2.Y, points[i].Y, Maths.eps);
                        if (comparison != 0)
                        {
                            return comparison > 0 ? true : false;
                        }
                    }
                }
                // 负向后续等置的极值情形
                if (Maths.FuzzyCompare(p2.Y, p1.Y, Maths.eps) < 0 && Maths.FuzzyCompare(p2.Y, p3.Y, Maths.eps) == 0)
                {
                    for (int i = index + 2; i < points.Count; i++)
                    {
                        var comparison = Maths.FuzzyCompare(p2.Y, points[i].Y, Maths.eps);
                        if (comparison != 0)
                        {
                            return comparison < 0 ? true : false;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Kinds are checked in the order Discontinuity, Extremum, then StartEnd. An endpoint whose
        /// Y is within eps of zero stays Ordinary.
        /// </summary>
        public static PointKind EvaluatePointKind(List<Point> points, int index)
        {
            if (IsDiscontinuity(points, index))
            { return PointKind.Discontinuity; }

            if (IsExtremum(points, index))
            { return PointKind.Extremum; }

            if (index == 0 || index == (points.Count - 1))
            {
                if (Maths.FuzzySign(points[index].Y, Maths.eps) != 0)
                { return PointKind.StartEnd; }
            }

            return PointKind.Ordinary;
        }

        /// <summary>
        /// location is tested as bit flags, and each enabled kind is checked in the same order as
        /// EvaluatePointKind. The first true result skips the later checks, so the result is true
        /// when any enabled kind applies.
        /// </summary>
        public static bool EvaluateDoProjectionLine(List<Point> points, int index, AutoProjectionLocation location)
        {
            bool doProjectionLine = false;

            if (!doProjectionLine && (location & AutoProjectionLocation.Discontinuities) != 0)
            {
                doProjectionLine = IsDiscontinuity(points, index);
            }

            if (!doProjectionLine && (location & AutoProjectionLocation.Extrema) != 0)
            {
                doProjectionLine = IsExtremum(points, index);
            }

            if (!doProjectionLine && (location & AutoProjectionLocation.StartEnd) != 0)
            {
                doProjectionLine = (index == 0 || index == points.Count - 1) &&
                              Maths.FuzzySign(points[index].Y, Maths.eps) != 0;
            }
            return doProjectionLine;
        }

        /// <summary>
        /// Returns null when x lies outside [first X, last X] by more than eps, which assumes
        /// ascending X. An exact X match returns that point's Y; if the next point shares that X,
        /// the one with the larger |Y| wins, so (1, -3), (1, 5) at x = 1 gives 5. Otherwise the
        /// bracketing pair is interpolated, so (0, 0), (2, 4) at x = 1 gives 2. Null is also
        /// returned when no match or bracket is found.
        /// </summary>
        public static double? Evaluate(List<Point> points, double x)
        {
            if (Maths.FuzzyCompare(x, points.First().X, Maths.eps) < 0 ||
                Maths.FuzzyCompare(x, points.Last().X, Maths.eps) > 0)
            { return null; }

            int lessIndex = -1;
            int greaterIndex = -1;
            for (int i = 0; i < points.Count; i++)
            {
                if (Maths.FuzzyCompare(x, points[i].X, Maths.eps) == 0)
                {
                    if (i + 1 < points.Count)
                    {
                        if (Maths.FuzzyCompare(points[i].X, points[i + 1].X, Maths.eps) == 0)
                        {
                            // 存在多重点，取绝对值大的点
                            if (Maths.FuzzyCompare(Math.Abs(points[i].Y), Math.Abs(points[i + 1].Y), Maths.eps) < 0)
                            {
                                // Only the next point is compared, so in a run of three or more
                                // equal-X points the choice is between the first two.
                                i++;
                            }
                        }
                    }
                    lessIndex = i;
                    break;
                }
                if (Maths.FuzzyCompare(x, points[i].X, Maths.eps) > 0 && (i + 1) < points.Count)
                {
                    if (Maths.FuzzyCompare(x, points[i + 1].X, Maths.eps) < 0)
                    {
                        lessIndex = i;
                        greaterIndex = i + 1;
                        break;
                    }
                }
            }

            if (greaterIndex >= 0)
            { return Interpolate(points[lessIndex], points[greaterIndex], x).Y; }
            if (lessIndex >= 0)
            { return points[lessIndex].Y; }
            return null;
        }

        /// <summary>
        /// Linear interpolation on the line through first and second, whose X values must differ.
        /// Evaluate ensures this by calling it only for x strictly between them.
        /// </summary>
        public static Point Interpolate(Point first, Point second, double x)
        {
            var y = first.Y + (second.Y - first.Y) * (x - first.X) / (second.X - first.X);
            var pt = new Point(x, y);
            return pt;
        }

        /// <summary>
        /// Returns null for fewer than two points. Signs are taken against zero, not against baseY,
        /// which only supplies the closing points.
        /// </summary>
        public static List<SignedPart> MakeSignedParts(List<Point> curvePoints, double baseY, Range effRangeX)
        {
            if (curvePoints.Count < 2)
            { return null; }

            var ptsList = new List<List<Point>>();
            ptsList.Add(new List<Point>());
            ptsList.Last().Add(curvePoints[0]);
            for (int i = 1; i < curvePoints.Count; i++)
            {
                var ptPointStart = ptsList.Last().Last();
                var ptPointEnd = curvePoints[i];
                // The start is the last point of the current part. Each new part ends with
                // ptPointEnd, so after a split the start is the original point, not the crossing.
                if (Maths.FuzzySign(ptPointEnd.Y, Maths.eps) == Maths.FuzzySign(ptPointStart.Y, Maths.eps))
                {
                    ptsList.Last().Add(ptPointEnd);
                }
                else
                {
                    // Computes where the segment crosses Y = 0: for start (0, 2) and end (4, -2),
                    // X = 4 - (-2)(0 - 4)/(2 - (-2)) = 2. The signs differ, so the two Y values
                    // differ and the denominator is non-zero. The crossing ends one part and
                    // starts the next, so every part has at least two points.
                    var interPoint = new Point
                    {
                        X = ptPointEnd.X - ptPointEnd.Y * (ptPointStart.X - ptPointEnd.X) / (ptPointStart.Y - ptPointEnd.Y),
                        Y = 0.0
                    };
                    ptsList.Last().Add(interPoint);
                    ptsList.Add(new List<Point>());
                    ptsList.Last().Add(interPoint);
                    ptsList.Last().Add(ptPointEnd);
                }
            }

            var beginPt = ptsList.First().First();
            // The first and last points get a vertical drop to baseY only when no range is given
            // or when they sit on the range's Lower or Upper bound. This closes the fill at the
            // outer ends of the curve.
            if (effRangeX == null || Maths.IsFuzzyEqual(beginPt.X, effRangeX.Lower, Maths.eps))
            {
                ptsList.First().Insert(0, new Point(beginPt.X, baseY));
            }
            var endPt = ptsList.Last().Last();
            if (effRangeX == null || Maths.IsFuzzyEqual(endPt.X, effRangeX.Upper, Maths.eps))
            {
                ptsList.Last().Add(new Point(endPt.X, baseY));
            }

            var signedPart = new List<SignedPart>();
            foreach (var pts in ptsList)
            {
                // The max test runs first, so any part with a Y above eps, including a baseY
                // closing point, is tagged +1. A part whose points all lie within eps of zero gets
                // 0.
                if (Maths.FuzzySign(pts.Max(p => p.Y), Maths.eps) == 1)
                {
                    signedPart.Add(new SignedPart(pts, 1));
                }
                else if (Maths.FuzzySign(pts.Min(p => p.Y), Maths.eps) == -1)
                {
                    signedPart.Add(new SignedPart(pts, -1));
                }
                else
                {
                    signedPart.Add(new SignedPart(pts, 0));
                }
            }
            return signedPart;
        }

        /// <summary>
        /// Both geometries always exist and stay empty when there are fewer than two points. Parts
        /// with Sign +1 go into LowerPath, while parts with -1 or 0 go into UpperPath.
        /// </summary>
        public static PathGeometries MakePaths(List<Point> curvePoints, bool isStroked, double baseY = 0.0, Range effRangeX = null)
        {
            var pathGeoms = new PathGeometries();
            pathGeoms.UpperPath = new PathGeometry();
            pathGeoms.LowerPath = new PathGeometry();

            var signedPart = MakeSignedParts(curvePoints, baseY, effRangeX);
            if (signedPart != null)
            {
                foreach (var sp in signedPart)
                {
                    if (sp.Sign == 1)
                    {
                        var figure = CreatePathFigure(sp.Points, isStroked);
                        pathGeoms.LowerPath.Figures.Add(figure);
                    }
                    else if (sp.Sign == -1)
                    {
                        var figure = CreatePathFigure(sp.Points, isStroked);
                        pathGeoms.UpperPath.Figures.Add(figure);
                    }
                    else if (sp.Sign == 0)
                    {
                        var figure = CreatePathFigure(sp.Points, isStroked);
                        pathGeoms.UpperPath.Figures.Add(figure);
                    }
                }
            }

            return pathGeoms;
        }

        /// <summary>
        /// Starts at the first point and adds a straight LineSegment with the given stroke flag to
        /// each following point. The figure is not explicitly closed, and an empty list throws on
        /// points[0].
        /// </summary>
        public static PathFigure CreatePathFigure(List<Point> points, bool isStroked)
        {
            var figure = new PathFigure();
            figure.StartPoint = points[0];
            for (int i = 1; i < points.Count; i++)
            {
                figure.Segments.Add(new LineSegment(points[i], isStroked));
            }
            return figure;
        }
    }
}
