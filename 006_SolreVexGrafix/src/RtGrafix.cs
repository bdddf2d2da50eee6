/*
 * Builds WPF drawing geometry for arrows, tapered beams, circular arcs and a signed curve diagram.
 * Each IGrafix class takes its parameters in the constructor and, in DrawSelf, appends
 * GeometryDrawing children to the caller's DrawingGroup, with pen widths multiplied by
 * DrawingArgument.PenScale. Arrow also has a static GetArrow that returns geometry without drawing
 * it. Diagram overrides the range and drawing hooks of SingleDiagram: it scales curve Y values by
 * DirectionSignY and ScaleY, splits the curve into positive and negative paths, and draws them
 * with two separate appearances. Circle.MakeGeometry writes normalized angles back into its own
 * properties, so it changes the object's state.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using SolreVex.Utensils;

namespace SolreVex.Grafix
{
    // --- Arrow.cs ---
    internal class Arrow : IGrafix
    {
        /// <summary>
        /// Position is the arrow tip: GetArrow passes the end point here, and GetArrowGeoGroup
        /// places the tail Length units back along Direction from it.
        /// </summary>
        private Point Position { get; set; }
        private double Length { get; set; }
        /// <summary>
        /// Direction need not be unit length, because GetArrowGeoGroup normalizes a copy before
        /// using it.
        /// </summary>
        private Vector Direction { get; set; }
        private double HeadLength { get; set; }
        /// <summary>
        /// HeadHeight is half the head's width: each barb sits HeadHeight off the shaft line, one
        /// on each side.
        /// </summary>
        private double HeadHeight { get; set; }
        private double Thick { get; set; }
        private DashType Pattern { get; set; }
        private ArrowType ArrowType { get; set; }
        private Color Fill { get; set; }
        private Color Stroke { get; set; }
        /// <summary>
        /// Selects what sizeFactor scales: Full scales the shaft length and leaves the head as it
        /// is, while any other value scales the head and keeps the shaft length.
        /// </summary>
        private ArrowScalingType ScaleType { get; set; }

        public Arrow(Point position, double length, Vector direction, double headLength, double headHeight, double thick, DashType pattern, ArrowType arrowType, Color fill, Color stroke, ArrowScalingType scaleType)
        {
            Position = position; Length = length; Direction = direction; HeadLength = headLength;
            HeadHeight = headHeight; Thick = thick; Pattern = pattern; ArrowType = arrowType;
            Fill = fill; Stroke = stroke; ScaleType = scaleType;
        }
        public void DrawSelf(DrawingGroup drawing, DrawingArgument argument)
        {
            var penScale = argument.PenScale;
            var sizeFactor = argument.SizeFactor;

            // Nothing is drawn when the target group is null or either scale is fuzzily zero. A
            // zero size factor would also make GetArrowGeoGroup return null.
            if (drawing == null || Maths.FuzzyCompare(penScale, 0) == 0 || Maths.FuzzyCompare(sizeFactor, 0) == 0)
                return;

            GeometryDrawing gmeDrawing = new GeometryDrawing();
            gmeDrawing.Geometry = GetArrowGeoGroup(sizeFactor);
            gmeDrawing.Pen = new Pen(new SolidColorBrush(Stroke), Thick * penScale);
            gmeDrawing.Pen.DashStyle = DashHelper.CreateDashStyle(Pattern);
            // Dashed patterns get flat dash caps, so the default cap extensions do not shorten the
            // gaps between dashes.
            if (Pattern != DashType.Solid)
                gmeDrawing.Pen.DashCap = PenLineCap.Flat;

            // Only the solid-head kinds get a brush. Hollow and open kinds have no fill, so only
            // the stroked outline shows.
            switch (ArrowType)
            {
                case ArrowType.Single:
                case ArrowType.Double:
                case ArrowType.TwoHead:
                    gmeDrawing.Brush = new SolidColorBrush(Fill);
                    break;
                case ArrowType.Hollow:
                case ArrowType.TwoHeadHollow:
                case ArrowType.Open:
                    break;
                default:
                    break;
            }

            DrawingGroup dglStrokeFill = new DrawingGroup();
            dglStrokeFill.Children.Add(gmeDrawing);
            drawing.Children.Add(dglStrokeFill);
        }

        /// <summary>
        /// Builds the geometry for the segment from start to end, with the head at end. The pen and
        /// colour arguments are stored but do not affect the returned geometry, because
        /// GetArrowGeoGroup uses only the shape fields.
        /// </summary>
        public static GeometryGroup GetArrow(Point start, Point end, double headLength, double headHeight, double thick,
            DashType pattern, ArrowType arrowType, Color fill, Color stroke, ArrowScalingType scaleType, double sizeFactor)
        {
            // Exact equality is checked here because a zero-length direction cannot be normalized.
            if (end.X == start.X && end.Y == start.Y)
                return null;

            double arrowLength = Maths.CalculateLength(start, end);
            Vector arrowDirection = end - start;
            Arrow arrow = new Arrow(end, arrowLength, arrowDirection, headLength, headHeight, thick, pattern, arrowType, fill, stroke, scaleType);
            var arrowGeoGroup = arrow.GetArrowGeoGroup(sizeFactor);
            return arrowGeoGroup;
        }

        private GeometryGroup GetArrowGeoGroup(double sizeFactor)
        {
            if (Maths.FuzzyCompare(sizeFactor, 0) == 0)
                return null;

            PathGeometry pathArrow = new PathGeometry();
            Point arrowHeadStart = new Point(0.0, 0.0);

            // Example: Length 10, HeadLength 3, sizeFactor 2. With Full, the shaft is 20 and the
            // head length is 3. Otherwise the shaft is 10 and the head length is 6, because
            // headScale then equals sizeFactor.
            double arrowLength = 0.0;
            if (ScaleType == ArrowScalingType.Full)
                arrowLength = Length * sizeFactor;
            else
                arrowLength = Length;

            Vector direction = Direction;
            Maths.Normalize(ref direction);
            // start is the tail end, found by stepping back from the tip along the unit direction.
            Point start = Position - direction * arrowLength;

            double headScale = 0.0;
            if (ScaleType == ArrowScalingType.Full)
                headScale = 1.0;
            else
                headScale = sizeFactor;

            // Each head helper adds its own closed or open figure to pathArrow and returns,
            // through the ref point, the base of the head. The shaft figure then starts at that
            // base, so the shaft does not run through the head.
            switch (ArrowType)
            {
                case ArrowType.Single:
                case ArrowType.Hollow:
                    if (!SingleArrowHeadPath(Position, start, HeadHeight * headScale, HeadLength * headScale, pathArrow, ref arrowHeadStart))
                        return null;
                    PathFigure pfgSingle = new PathFigure();
                    pfgSingle.StartPoint = arrowHeadStart;
                    pfgSingle.Segments.Add(new LineSegment(start, true));
                    pathArrow.Figures.Add(pfgSingle);
                    break;
                // The double head occupies 2 × head length, so this shaft starts two head lengths
                // behind the tip.
                case ArrowType.Double:
                    if (!DoubleArrowHeadPath(Position, start, HeadHeight * headScale, HeadLength * headScale, pathArrow, ref arrowHeadStart))
                        return null;
                    PathFigure pfgDouble = new PathFigure();
                    pfgDouble.StartPoint = arrowHeadStart;
                    pfgDouble.Segments.Add(new LineSegment(start, true));
                    pathArrow.Figures.Add(pfgDouble);
                    break;
                // One head sits at the tail and points away from the tip, and the other sits at
                // the tip. The shaft joins the two head bases.
                case ArrowType.TwoHead:
                case ArrowType.TwoHeadHollow:
                    if (!SingleArrowHeadPath(start, Position, HeadHeight * headScale, HeadLength * headScale, pathArrow, ref arrowHeadStart))
                        return null;
                    Point tailhead = new Point(0.0, 0.0);
                    if (!SingleArrowHeadPath(Position, start, HeadHeight * headScale, HeadLength * headScale, pathArrow, ref tailhead))
                        return null;
                    PathFigure pfgTwo = new PathFigure();
                    pfgTwo.StartPoint = arrowHeadStart;
                    pfgTwo.Segments.Add(new LineSegment(tailhead, true));
                    pathArrow.Figures.Add(pfgTwo);
                    break;
                // The open head is a V with no back edge, so the shaft runs from the tip itself to
                // the tail instead of from the head base.
                case ArrowType.Open:
                    if (!SingleArrowHeadPath(Position, start, HeadHeight * headScale, HeadLength * headScale, pathArrow, ref arrowHeadStart, false))
                        return null;
                    PathFigure pfgOpen = new PathFigure();
                    pfgOpen.StartPoint = Position;
                    pfgOpen.Segments.Add(new LineSegment(start, true));
                    pathArrow.Figures.Add(pfgOpen);
                    break;
                // Any other ArrowType returns a group holding an empty PathGeometry.
                default:
                    break;
            }

            GeometryGroup ggeArrow = new GeometryGroup()
            {
                Children = { pathArrow }
            };
            return ggeArrow;
        }

        /// <summary>
        /// Adds a head whose point is at start and which opens toward end. Example: start (0,0),
        /// end (10,0), headLength 3, headHeight 1 gives direction (1,0), normal (0,-1), points
        /// (0,0), (3,-1), (3,1), and tailStart (3,0).
        /// </summary>
        private bool SingleArrowHeadPath(Point start, Point end, double headHeight, double headLength, PathGeometry pathArrow, ref Point tailStart, bool isClosed = true)
        {
            if (pathArrow == null)
                return false;

            Vector direction = end - start;
            direction.Normalize();
            // (dir.Y, -dir.X) rotates the unit direction by a quarter turn, giving the sideways
            // axis for the barbs.
            Vector normal = new Vector(direction.Y, -direction.X);

            Point[] points = new Point[] { start, start + headLength * direction + headHeight * normal, start + headLength * direction - headHeight * normal };
            // For an open head the points are reordered to barb, tip, barb, so the unclosed
            // polyline draws a V instead of two sides of a triangle.
            if (!isClosed)
                points = CycleRight(points);

            PolyLineSegment polyArrow = new PolyLineSegment();
            polyArrow.Points = new PointCollection(points);

            PathFigure pathFigure = new PathFigure();
            pathFigure.IsClosed = isClosed;
            pathFigure.StartPoint = points[0];
            pathFigure.Segments.Add(polyArrow);

            pathArrow.Figures.Add(pathFigure);
            tailStart = start + headLength * direction;
            return true;
        }

        /// <summary>
        /// Adds two stacked heads as a single closed outline. Example: headLength 3, headHeight 1,
        /// direction (1,0) gives (0,0), (3,-1), (3,0), (6,-1), (6,1), (3,0), (3,1), and tailStart
        /// (6,0).
        /// </summary>
        private bool DoubleArrowHeadPath(Point start, Point end, double headHeight, double headLength, PathGeometry pathArrow, ref Point tailStart)
        {
            if (pathArrow == null)
                return false;

            Vector direction = end - start;
            direction.Normalize();
            Vector normal = new Vector(direction.Y, -direction.X);

            Point[] points = new Point[] { start, start + (headLength * direction) + (headHeight * normal), start + (headLength * direction), start + 2 * (headLength * direction) + (headHeight * normal), start + 2 * (headLength * direction) - (headHeight * normal), start + (headLength * direction), start + (headLength * direction) - (headHeight * normal) };

            PolyLineSegment polyArrow = new PolyLineSegment();
            polyArrow.Points = new PointCollection(points);

            PathFigure pathFigure = new PathFigure();
            pathFigure.IsClosed = true;
            pathFigure.StartPoint = points[0];
            pathFigure.Segments.Add(polyArrow);

            pathArrow.Figures.Add(pathFigure);
            tailStart = start + 2 * (headLength * direction);
            return true;
        }

        /// <summary>
        /// Moves each element one slot to the right, and the last element wraps to the front.
        /// Example: [tip, b1, b2] becomes [b2, tip, b1]. An empty array returns an empty array.
        /// </summary>
        private static Point[] CycleRight(Point[] points)
        {
            Point[] result = new Point[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                int target = (i + 1) % points.Length;
                result[target] = points[i];
            }
            return result;
        }
    }


    // --- Beam.cs ---
    internal class Beam : IGrafix
    {
        /// <summary>
        /// PointStart and PointEnd are the beam's centre points before the perpendicular offsets
        /// are applied.
        /// </summary>
        private Point PointStart { get; set; }
        private Point PointEnd { get; set; }
        /// <summary>
        /// These are the full depths at each end. Unequal values give a tapered quadrilateral,
        /// because each end is spread half its height to either side.
        /// </summary>
        private double HeightStart { get; set; }
        private double HeightEnd { get; set; }
        /// <summary>
        /// The offsets shift each end perpendicular to the beam, and each end can shift by a
        /// different amount.
        /// </summary>
        private double OffsetStart { get; set; }
        private double OffsetEnd { get; set; }
        /// <summary>
        /// The juts extend only the dashed axis line past the body, backward at the start and
        /// forward at the end.
        /// </summary>
        private double JutStart { get; set; }
        private double JutEnd { get; set; }
        private Color FillColor { get; set; }
        private Color StrokeColor { get; set; }

        public Beam(Point pointStart, Point pointEnd, double heightStart, double heightEnd, double offsetStart, double offsetEnd,
                    double jutStart, double jutEnd, Color colorFill, Color colorStroke)
        {
            PointStart = pointStart; PointEnd = pointEnd;
            HeightStart = heightStart; HeightEnd = heightEnd;
            OffsetStart = offsetStart; OffsetEnd = offsetEnd;
            JutStart = jutStart; JutEnd = jutEnd;
            FillColor = colorFill; StrokeColor = colorStroke;
        }

        public void DrawSelf(DrawingGroup drawing, DrawingArgument argument)
        {
            var penScale = argument.PenScale;

            Vector beamAxis = PointEnd - PointStart;
            beamAxis.Normalize();
            Vector beamNormal = Maths.RightHandNormal(beamAxis);

            Point offsetStart = PointStart;
            Point offsetEnd = PointEnd;
            // Each offset is subtracted along the right-hand normal, so a positive value moves
            // that end to the opposite side of the normal.
            if (Maths.FuzzyCompare(OffsetStart, 0) != 0)
                offsetStart = offsetStart - OffsetStart * beamNormal;
            if (Maths.FuzzyCompare(OffsetEnd, 0) != 0)
                offsetEnd = offsetEnd - OffsetEnd * beamNormal;
            // The corners are listed in order around the outline. Example: start (0,0), end
            // (10,0), heights 4 and 2, a normal of (0,1) and no offsets give (0,-2), (0,2),
            // (10,1), (10,-1).
            Point[] points = new Point[]
            {
                offsetStart - HeightStart / 2.0 * beamNormal,
                offsetStart +HeightStart / 2.0 * beamNormal,
                offsetEnd + HeightEnd / 2.0 * beamNormal,
                offsetEnd - HeightEnd / 2.0 *  beamNormal
            };

            PathFigure pfg = new PathFigure();
            pfg.IsClosed = true;
            pfg.StartPoint = points[0];
            for (int i = 1; i < points.Length; ++i)
                pfg.Segments.Add(new LineSegment(points[i], true));

            PathGeometry pgeFigures = new PathGeometry();
            pgeFigures.Figures.Add(pfg);
            GeometryGroup gmeGroup = new GeometryGroup();
            gmeGroup.Children.Add(pgeFigures);

            // Fill and Stroke
            GeometryDrawing gmeDrawing = new GeometryDrawing();
            gmeDrawing.Geometry = gmeGroup;
            // The body outline uses a fixed width of 2 scaled by penScale; no thickness parameter
            // feeds into it.
            gmeDrawing.Pen = new Pen(new SolidColorBrush(StrokeColor), 2.0 * penScale);
            gmeDrawing.Brush = new SolidColorBrush(FillColor);
            // The body is added before the axis, so the dashed axis line is painted on top of the
            // fill.
            drawing.Children.Add(gmeDrawing);

            // The axis direction is recomputed from the shifted ends, so the dashed line follows
            // the offset centreline even when the two offsets differ.
            Vector axis = offsetEnd - offsetStart;
            axis.Normalize();
            // Example: with no offsets, ends (0,0) and (10,0), JutStart 1 and JutEnd 2, the dashed
            // line runs from (-1,0) to (12,0).
            Point lineStart = offsetStart - JutStart * axis;
            Point lineEnd = offsetEnd + JutEnd * axis;

            PathFigure pfgAxis = new PathFigure();
            pfgAxis.IsClosed = false;
            pfgAxis.StartPoint = lineStart;
            pfgAxis.Segments.Add(new LineSegment(lineEnd, true));

            PathGeometry pgeAxis = new PathGeometry();
            pgeAxis.Figures.Add(pfgAxis);
            GeometryGroup gmeGroupAxis = new GeometryGroup();
            gmeGroupAxis.Children.Add(pgeAxis);

            GeometryDrawing gmeDrawingAxis = new GeometryDrawing();
            gmeDrawingAxis.Geometry = gmeGroupAxis;
            gmeDrawingAxis.Pen = new Pen(new SolidColorBrush(StrokeColor), 1.0 * penScale);
            gmeDrawingAxis.Pen.DashStyle = DashHelper.CreateDashStyle(DashType.Dash);
            gmeDrawingAxis.Pen.DashCap = PenLineCap.Flat;
            drawing.Children.Add(gmeDrawingAxis);
        }
    }


    // --- Circle.cs ---
    internal class Circle : IGrafix
    {
        protected Point Center { get; set; }
        protected double Radius { get; set; }
        /// <summary>
        /// Angles are in degrees, measured from +X and turning counterclockwise on screen, as
        /// CalculateVector shows.
        /// </summary>
        protected double StartAngle { get; set; }
        protected double EndAngle { get; set; }
        protected double Thick { get; set; }
        protected DashType Pattern { get; set; }
        protected Color FillColor { get; set; }
        protected Color StrokeColor { get; set; }
        protected Hatch Hatch { get; set; }
        /// <summary>
        /// When IsSegment is true, the figure is only the arc. Otherwise lines to the centre and
        /// back close it as a pie sector.
        /// </summary>
        private bool IsSegment { get; set; }

        public Circle(Point center, double radius, double startAngle, double endAngle, double thick, DashType pattern,
            Color fillColor, Color strokeColor, Hatch hatch, bool isSegment)
        {
            Center = center; Radius = radius; StartAngle = startAngle; EndAngle = endAngle;
            Thick = thick; Pattern = pattern; FillColor = fillColor; StrokeColor = strokeColor;
            Hatch = hatch; IsSegment = isSegment;
        }

        public void DrawSelf(DrawingGroup drawing, DrawingArgument argument)
        {
            var penScale = argument.PenScale;

            GeometryDrawing gmeDrawing = new GeometryDrawing();
            gmeDrawing.Geometry = MakeGeometry();
            gmeDrawing.Pen = new Pen(new SolidColorBrush(StrokeColor), Thick * penScale);
            // The fill comes from MakeBrush, so a hatch takes the place of FillColor.
            gmeDrawing.Brush = MakeBrush(argument);
            gmeDrawing.Pen.DashStyle = DashHelper.CreateDashStyle(Pattern);
            if (Pattern != DashType.Solid)
                gmeDrawing.Pen.DashCap = PenLineCap.Flat;

            drawing.Children.Add(gmeDrawing);
        }

        protected virtual GeometryGroup MakeGeometry()
        {
            // The normalized angles are stored back into the properties, so later calls start from
            // the transformed values.
            StartAngle = Maths.TransformAngle(StartAngle);
            EndAngle = Maths.TransformAngle(EndAngle);
            double sweepAngle = EndAngle - StartAngle;
            sweepAngle = Maths.TransformAngle(sweepAngle);
            GeometryGroup gmeGroup = new GeometryGroup();

            // A fuzzily zero sweep is drawn as a full circle, so equal start and end angles
            // produce a whole disc rather than nothing.
            if(Maths.FuzzyCompare(sweepAngle, 0) == 0)
            {
                EllipseGeometry egeFill = new EllipseGeometry(Center, Radius, Radius);
                gmeGroup.Children.Add(egeFill);
            }
            else
            {
                // A sweep greater than 180 degrees needs the large-arc flag. Without it, WPF would
                // take the shorter of the two possible arcs between the same endpoints.
                bool isLargeArc = Maths.FuzzyCompare(sweepAngle, 180) == 1;
                Point arcStart = Center + CalculateVector(StartAngle);
                Point arcEnd = Center + CalculateVector(EndAngle);

                PathFigure pfgCircle = new PathFigure();
                pfgCircle.IsClosed = !IsSegment;
                pfgCircle.StartPoint = arcStart;
                pfgCircle.Segments.Add(new ArcSegment(arcEnd, new Size(Radius, Radius), 0.0, isLargeArc, SweepDirection.Counterclockwise, true));
                if (!IsSegment)
                {
                    // These lines are added with isStroked false, so the sector is filled but its
                    // outline shows only the arc.
                    pfgCircle.Segments.Add(new LineSegment(Center, false));
                    pfgCircle.Segments.Add(new LineSegment(arcStart, false));
                }
                PathGeometry pgeCircle = new PathGeometry();
                pgeCircle.Figures.Add(pfgCircle);
                gmeGroup.Children.Add(pgeCircle);
            }
            return gmeGroup;
        }

        protected Brush MakeBrush(DrawingArgument argument)
        {
            var penScale = argument.PenScale;
            var sizeFactor = argument.SizeFactor;
            // A hatch takes precedence over FillColor, and it is built with the current pen and
            // size scales.
            if (Hatch != null)
                return Hatch.CreateBrush(penScale, sizeFactor);
            return new SolidColorBrush(FillColor);
        }

        private Vector CalculateVector(double angle)
        {
            // The angle is negated because WPF's Y axis points down. Example: 90 degrees gives (0,
            // -Radius), a point directly above the centre.
            double arc = -angle * Math.PI / 180.0;
            Vector vector = new Vector(Radius * Math.Cos(arc), Radius * Math.Sin(arc));
            return vector;
        }
    }


    // --- Diagram.cs ---
    internal class Diagram : SingleDiagram
    {
        /// <summary>
        /// AppearanceList holds the styles used for the parts of the curve on the positive and
        /// negative sides.
        /// </summary>
        internal class AppearanceList
        {
            public Appearance Positive { get; set; }
            public Appearance Negative { get; set; }
        }

        private AppearanceList Appearances { get; set; }

        public Diagram(Vertex startAxisX, Vertex endAxisX, List<Point> curvePoints, Direction directionY, double scaleY,
                       double offsetY, Range rangeX, Range rangeY, Border border, XAxis xAxis, YAxis yAxis, XLabel xLabel, YLabel yLabel,
                       XTicks xTicks, YTicks yTicks, Grid grid, List<ProjectionLine> proLines, AutoProjectionLines autoProLines,
                       AppearanceList appearances)
                       : base(startAxisX, endAxisX, curvePoints, directionY, scaleY, offsetY, rangeX, rangeY, border, xAxis, yAxis,
                              xLabel, yLabel, xTicks, yTicks, grid, proLines, autoProLines)
        {
            Appearances = appearances;
        }

        protected override Range FindRangeX()
        {
            // CurvePoints must be non-empty, because LINQ Min and Max throw on an empty sequence.
            var minX = CurvePoints.Min(p => p.X);
            var maxX = CurvePoints.Max(p => p.X);
            if (RangeX != null)
            {
                // double.MinValue and double.MaxValue act as "no bound" markers; only real bounds
                // replace the data extremes.
                if (RangeX.Lower != double.MinValue)
                    minX = RangeX.Lower;
                if (RangeX.Upper != double.MaxValue)
                    maxX = RangeX.Upper;
            }
            return new Range(minX, maxX);
        }

        protected override Range FindRangeScaledY()
        {
            var scaledPoints = GetScaledPoints();

            var minY = scaledPoints.Min(p => p.Y);
            var maxY = scaledPoints.Max(p => p.Y);
            if (RangeY != null)
            {
                // User bounds are converted with the negated product of DirectionSignY and ScaleY,
                // not with the factor GetScaledPoints applies.
                var factor = -1.0 * DirectionSignY * ScaleY;
                // Which data extreme each bound replaces depends on DirectionY. For Positive,
                // Lower sets maxY and Upper sets minY; otherwise Upper sets maxY and Lower sets
                // minY.
                if (DirectionY == Direction.Positive)
                {
                if (RangeY.Lower != double.MinValue)
                    maxY = factor * RangeY.Lower;
                if (RangeY.Upper != double.MaxValue)
                    minY = factor * RangeY.Upper;
                }
                else
                {
                    if (RangeY.Upper != double.MaxValue)
                        maxY = factor * RangeY.Upper;
                    if (RangeY.Lower != double.MinValue)
                        minY = factor * RangeY.Lower;
                }
            }
            return new Range(minY, maxY);
        }

        private List<Point> GetScaledPoints()
        {
            List<Point> scaledPoints = new List<Point>();
            foreach (var point in CurvePoints)
                scaledPoints.Add(new Point(point.X, point.Y * DirectionSignY * ScaleY));
            return scaledPoints;
        }

        protected override void DrawDiagram(DrawingGroup diagramDrawing, DrawingArgument argument)
        {
            var rangeXs = FindRangeX();
            var rangeYs = FindRangeScaledY();

            // The drawing order sets the stacking: grid first, then areas and curves, then border,
            // then automatic projection lines on top.
            DrawGrid(diagramDrawing, argument, rangeXs, rangeYs);
            var scaled_points = GetScaledPoints();
            // When any range is set, the scaled points are split into runs (lists of lists), and
            // areas and curves are built separately for each run, around the inner Y found from
            // the effective range.
            if (RangeX != null || RangeY != null)
            {
                var innerY = DiagramHelper.GetInnerY(this, rangeYs);
                var scaledPointssInRange = ExtractScaledPointsInRange(scaled_points, true);
                DrawPosNegArea(diagramDrawing, argument, scaledPointssInRange, innerY);
                scaledPointssInRange = ExtractScaledPointsInRange(scaled_points, false);
                DrawPosNegCurve(diagramDrawing, argument, rangeXs, scaledPointssInRange, innerY);
            }
            else
            {
                // With no ranges, the whole curve is split once around baseline 0.0 into an upper
                // path and a lower path, and each is drawn with DrawPath.
                PolylineHelper.PathGeometries pathGeometries = PolylineHelper.MakePaths(scaled_points, true, 0.0, null);
                // A Negative Y direction swaps which geometric side counts as positive, so the
                // lower path gets the Positive appearance.
                var pathPositive = DirectionY == Direction.Negative ? pathGeometries.LowerPath : pathGeometries.UpperPath;
                var pathNegative = DirectionY == Direction.Negative ? pathGeometries.UpperPath : pathGeometries.LowerPath;
                DrawPath(diagramDrawing, argument, pathPositive, Appearances.Positive);
                DrawPath(diagramDrawing, argument, pathNegative, Appearances.Negative);
            }

            DrawBorderEtc(diagramDrawing, argument, rangeXs, rangeYs);

            // Automatic projection lines are drawn only when configured, and they use the same
            // scaled points and effective ranges as the curve.
            if (AutoProjectionLines != null)
                DrawAutoProjectLines(diagramDrawing, argument, scaled_points, rangeXs, rangeYs);
        }
        private void DrawPosNegArea(DrawingGroup diagramDrawing, DrawingArgument argument, List<List<Point>> scaledPointssInRange, double innerY)
        {
            foreach (var scaledPoints in scaledPointssInRange)
            {
                PolylineHelper.PathGeometries pathGeometries = PolylineHelper.MakePaths(scaledPoints, false, innerY, null);
                var pathPositive = DirectionY == Direction.Negative ? pathGeometries.LowerPath : pathGeometries.UpperPath;
                var pathNegative = DirectionY == Direction.Negative ? pathGeometries.UpperPath : pathGeometries.LowerPath;
                DrawArea(diagramDrawing, argument, pathPositive, Appearances.Positive);
                DrawArea(diagramDrawing, argument, pathNegative, Appearances.Negative);
            }
        }
        private void DrawPosNegCurve(DrawingGroup diagramDrawing, DrawingArgument argument, Range effRangeX, List<List<Point>> scaledPointssInRange, double innerY)
        {
            foreach (var scaledPoints in scaledPointssInRange)
            {
                PolylineHelper.PathGeometries pathGeometries = PolylineHelper.MakePaths(scaledPoints, true, innerY, effRangeX);
                var pathPositive = DirectionY == Direction.Negative ? pathGeometries.LowerPath : pathGeometries.UpperPath;
                var pathNegative = DirectionY == Direction.Negative ? pathGeometries.UpperPath : pathGeometries.LowerPath;
                DrawCurve(diagramDrawing, argument, pathPositive, Appearances.Positive);
                DrawCurve(diagramDrawing, argument, pathNegative, Appearances.Negative);
            }
        }
        protected override void DrawProjectLines(DrawingGroup drawing, DrawingArgument argument)
        {
            // The ranges and scaled points are computed only when at least one explicit projection
            // line exists.
            if (ProjectionLines.Count > 0)
            {
                var rangeXs = FindRangeX();
                var rangeYs = FindRangeScaledY();
                var scaled_points = GetScaledPoints();
                DrawProjectLine(drawing, argument, scaled_points, rangeXs, rangeYs, true, ProjectionLine.ChangeSign.False);
            }
        }

        protected void DrawAutoProjectLines(DrawingGroup drawing,DrawingArgument argument,List<Point> scaledPoints, Range effRangeX, Range effRangeY)
        {
            // This is the same factor FindRangeScaledY uses to map RangeY bounds. It is used below
            // to convert scaled Y values back before testing them against RangeY.
            var factor = -1.0 * DirectionSignY * ScaleY;

            var baseY = DiagramHelper.GetBaseY(this, effRangeY, argument.SizeFactor);
            // A single ProjectionLine is built from the automatic settings and reused. Only its
            // Position changes for each qualifying point.
            var proLine = new ProjectionLine(new Point(0.0, 0.0), ProjectionLinePositionType.Diagram, AutoProjectionLines.Thickness, AutoProjectionLines.Pattern, AutoProjectionLines.Stroke, AutoProjectionLines.IsTagged, AutoProjectionLines.Offset, AutoProjectionLines.Angle, AutoProjectionLines.Fill, AutoProjectionLines.TextColor, AutoProjectionLines.TextSize, AutoProjectionLines.NumDigits, AutoProjectionLines.NumPrec);

            List<ProjectionLine.DrawnTag> drawn = null;
            // When tag relaxing is on, every drawn tag is collected here so that overlaps can be
            // resolved once after all the lines are drawn.
            if (AutoProjectionLines.DoTagRelax)
                drawn = new List<ProjectionLine.DrawnTag>();

            for (int i = 0; i < scaledPoints.Count; i++)
            {
                // PolylineHelper decides from the point's neighbours and
                // AutoProjectionLines.Location whether point i gets a line.
                if (PolylineHelper.EvaluateDoProjectionLine(scaledPoints, i, AutoProjectionLines.Location))
                {
                    if (RangeX != null)
                    {
                        // Points outside the user X range are skipped. X is not scaled, so it is
                        // tested directly.
                        if (!RangeX.Contains(scaledPoints[i].X))
                            continue;
                    }
                    if (RangeY != null)
                    {
                        if (!RangeY.Contains(scaledPoints[i].Y / factor))
                            continue;
                    }
                    // The line is anchored at the point's X and at the diagram's base Y, which
                    // depends on the effective Y range and the size factor.
                    proLine.Position = new Point(scaledPoints[i].X, baseY);
                    proLine.Draw(drawing, argument, this, scaledPoints, AutoProjectionLines.DoTagZero, ProjectionLine.ChangeSign.False,
                        Matrix.Identity, drawn);
                }
            }

            // Overlaps are resolved only after the loop, when every tag's placement is known.
            if (drawn != null)
                DiagramHelper.ResolveOverlappingTags(drawing, drawn);
        }
    }
}
