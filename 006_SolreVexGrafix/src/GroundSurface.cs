/*
 * Draws a ground surface as a closed band that follows a polyline and is filled with a tiled hatch
 * pattern. DrawSelf calls OffsetPoints to build a second polyline shifted sideways by the hatch
 * length. It then outlines the band by running forward along the given points and back along the
 * shifted ones. PeriodHatchPath draws one tile of short strokes, and DrawSelf repeats that tile
 * across the band through an ImageBrush. The same _hatchLength sets both the band width and the
 * tile size.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace SolreVex.Grafix
{
    class GroundSurface : IGrafix
    {
        /// <summary>
        /// This is the caller's list itself, not a copy, so changes made to it later show up in the
        /// next DrawSelf.
        /// </summary>
        private List<Point> _points;
        private double _hatchLength;
        private Color _strokeColor;
        private double _thick;
        public GroundSurface(List<Point> points, double hatchLength, Color strokeColor, double thick)
        {
            _points = points;
            _hatchLength = hatchLength;
            _strokeColor = strokeColor;
            _thick = thick;
        }

        /// <summary>
        /// Builds one hatch tile of six strokes in a box 1.2 × hatchDistance wide and hatchDistance
        /// high. The pen is scaled like the outline pen so the tile strokes match the border. scale
        /// is fixed at 1.0, so every coordinate is a plain fraction of hatchDistance; with
        /// hatchDistance 10, l1 runs from (0,0) to (1.5,5).
        /// </summary>
        private GeometryDrawing PeriodHatchPath(double hatchDistance, double penScale)
        {
            var scale = 1.0D;

            var l1 = new LineGeometry(new Point(0.00D * scale * hatchDistance, 0.00D * scale * hatchDistance), new Point(0.15D * scale * hatchDistance, 0.50D * scale * hatchDistance));
            var l2 = new LineGeometry(new Point(0.00D * scale * hatchDistance, 1.00D * scale * hatchDistance), new Point(0.30D * scale * hatchDistance, 0.00D * scale * hatchDistance));
            var l3 = new LineGeometry(new Point(0.30D * scale * hatchDistance, 1.00D * scale * hatchDistance), new Point(0.60D * scale * hatchDistance, 0.00D * scale * hatchDistance));
            var l4 = new LineGeometry(new Point(0.60D * scale * hatchDistance, 1.00D * scale * hatchDistance), new Point(0.90D * scale * hatchDistance, 0.00D * scale * hatchDistance));

            var l5 = new LineGeometry(new Point(0.90D * scale * hatchDistance, 1.00D * scale * hatchDistance), new Point(0.75D * scale * hatchDistance, 0.50D * scale * hatchDistance));
            var l6 = new LineGeometry(new Point(0.90D * scale * hatchDistance, 0.00D * scale * hatchDistance), new Point(1.20D * scale * hatchDistance, 1.00D * scale * hatchDistance));

            var geometry = new GeometryGroup();
            geometry.Children.Add(l1);
            geometry.Children.Add(l2);
            geometry.Children.Add(l3);
            geometry.Children.Add(l4);
            geometry.Children.Add(l5);
            geometry.Children.Add(l6);

            var path = new GeometryDrawing
            {
                Geometry = geometry,
                Pen = new Pen(new SolidColorBrush(_strokeColor), _thick * penScale)
            };
            return path;
        }

        /// <summary>
        /// Shifts each segment sideways by hatch and joins the shifted segments, which returns one
        /// point per input point (count in, count out). It needs at least two input points, because
        /// newStarts holds count-1 entries and is read at index 0.
        /// </summary>
        private List<Point> OffsetPoints(List<Point> ptLines, double hatch)
        {
            var pts = new List<Point>();
            var newStarts = new List<Point>();
            var newEnds = new List<Point>();

            var count = ptLines.Count;
            for (var i = 1; i < count; i++)
            {
                // (-dy, dx) is the segment direction turned a quarter turn. For a segment from
                // (0,0) to (10,0) it is (0,10), which normalises and scales to (0,hatch).
                var vecNorm =
                    new Vector(ptLines[i - 1].Y - ptLines[i].Y, ptLines[i].X - ptLines[i - 1].X);

                vecNorm.Normalize();
                vecNorm = vecNorm * hatch;

                newStarts.Add(ptLines[i - 1] + vecNorm);
                newEnds.Add(ptLines[i] + vecNorm);
            }

            // The ends come from the first and last shifted segments. Each interior point is where
            // neighbouring shifted segments meet, so the band keeps its width at corners. For
            // (0,0),(10,0),(10,10) with hatch 1, the result is (0,1),(9,1),(9,10).
            pts.Add(newStarts[0]);
            for (var i = 1; i < count - 1; i++)
            {
                var pt = new Point();
                Maths.Intersect(newStarts[i - 1], newEnds[i - 1], newStarts[i], newEnds[i], ref pt);
                pts.Add(pt);
            }
            pts.Add(newEnds[count - 2]);
            
            return pts;
        }

        public void DrawSelf(DrawingGroup drawing, DrawingArgument argument)
        {
            var penScale = argument.PenScale;

            var count = _points.Count;

            // With no points, nothing is added to the drawing.
            if (count == 0)
            {
                return;
            }
            var groundPtsB = OffsetPoints(_points, _hatchLength);
            var geometryFigures = new PathFigure();
            geometryFigures.IsClosed = true;
            geometryFigures.StartPoint = _points[0];

            for (var i = 1; i < count; i++)
            {
                geometryFigures.Segments.Add(new LineSegment(_points[i], true));
            }

            // Walks the offset points in reverse so the figure goes out along the ground and back
            // along the far edge, tracing one band instead of a crossing outline.
            for (var i = count - 1; i >= 0; i--)
            {
                geometryFigures.Segments.Add(new LineSegment(groundPtsB[i], true));
            }
            geometryFigures.Segments.Add(new LineSegment(_points[0], true));

            var geometry = new PathGeometry();
            geometry.Figures.Add(geometryFigures);

            var geometryGroup = new GeometryGroup();
            geometryGroup.Children.Add(geometry);

            var path = PeriodHatchPath(_hatchLength, penScale);
            var bounds = path.Bounds;

            var bound = geometryGroup.Bounds;

            // These are whole tile counts across the band's bounds. For a band 100 wide and a tile
            // 12 wide: 100/12 + 1 = 9.33, which truncates to 9. Each tile is then stretched to
            // 100/9 ≈ 11.1, so a whole number of tiles fits.
            var splitX = (int) ((bound.Width / bounds.Width) + 1);
            var splitY = (int) ((bound.Height / bounds.Height) + 1);

            var hatchBrush = new ImageBrush(new DrawingImage(path));

            // The Viewport uses the default bounding-box-relative units, so a 1/splitX by 1/splitY
            // rectangle repeats the tile splitX by splitY times over the filled shape.
            hatchBrush.Viewport = new Rect(0, 0, 1.0D / splitX, 1.0D / splitY);
            hatchBrush.TileMode = TileMode.Tile;

            var geometryHatch = new GeometryDrawing
            {
                Geometry = geometryGroup,
                Brush = hatchBrush,
                Pen = new Pen(new SolidColorBrush(_strokeColor), _thick * penScale)
            };
            drawing.Children.Add(geometryHatch);
        }
    }
}
