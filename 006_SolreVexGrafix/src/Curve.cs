/*
 * Builds WPF vector drawings for two shapes. Each shape takes its parameters in its constructor
 * and, when DrawSelf is called, appends its drawing to the caller's DrawingGroup. Ellipse draws
 * either a full ellipse or an arc between two angles, then rotates it about its centre. Geotextile
 * draws a filled rectangle band with a sine wave along its middle line, and one transform places
 * and rotates both parts. Both multiply the pen width by the argument's PenScale.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace SolreVex.Grafix
{
    internal class Ellipse : IGrafix
    {
        private Point _center;
        private double _radiusX;
        private double _radiusY;
        private double _rotateAngle;
        private double _startAngle;
        private double _endAngle;
        private double _thick;
        private DashType _pattern;
        private Color _fillColor;
        private Color _strokeColor;
        private Hatch _hatch;
        private bool _isSegment;

        public Ellipse(Point center, double radiusX, double radiusY, double angle, double startAngle, double endAngle, double thick, DashType pattern, Color fillColor, Color strokeColor, Hatch hatch, bool isSegment)
        {
            _center = center;
            _radiusX = radiusX;
            _radiusY = radiusY;
            _rotateAngle = angle;
            _startAngle = startAngle;
            _endAngle = endAngle;
            _thick = thick;
            _pattern = pattern;
            _fillColor = fillColor;
            _strokeColor = strokeColor;
            _hatch = hatch;
            _isSegment = isSegment;
        }

        public void DrawSelf(DrawingGroup drawing, DrawingArgument argument)
        {
            double scale = argument.PenScale;
            double factor = argument.SizeFactor;
            // The normalized angles are written back into the fields, so a later call to DrawSelf
            // starts from the values this call already transformed.
            _startAngle = Maths.TransformAngle(_startAngle);
            _endAngle = Maths.TransformAngle(_endAngle);
            _rotateAngle = Maths.TransformAngle(_rotateAngle);

            double interval = _endAngle - _startAngle;
            // A normalized span of zero is taken to mean a full turn rather than an empty arc.
            interval = Maths.TransformAngle(interval);

            GeometryGroup geometry = new GeometryGroup();
            if (Maths.FuzzyCompare(interval, 0, 0.000001) == 0)
            {
                EllipseGeometry ellipse = new EllipseGeometry(_center, _radiusX, _radiusY);
                geometry.Children.Add(ellipse);
            }
            else
            {
                // The arc needs the large-arc flag when the counterclockwise span is over 180
                // degrees. For example, start 30 and end 300 give a span of 270, so large is true.
                bool large = Maths.FuzzyCompare(interval, 180, 0.000001) == 1;
                Point start = _center + CalculateVector(_startAngle);
                Point end = _center + CalculateVector(_endAngle);
                PathFigure figure = new PathFigure();
                // With _isSegment false, the figure is closed through the centre as a pie wedge.
                // The two lines to the centre and back are not stroked, so only the arc outline is
                // drawn while the fill covers the wedge.
                figure.IsClosed = !_isSegment;
                figure.StartPoint = start;
                figure.Segments.Add(
                    new ArcSegment(end,
                                   new Size(_radiusX, _radiusY),
                                   0,
                                   large,
                                   SweepDirection.Counterclockwise,
                                   true)
                    );
                if (!_isSegment)
                {
                    figure.Segments.Add(new LineSegment(_center, false));
                    figure.Segments.Add(new LineSegment(start, false));
                }
                PathGeometry path = new PathGeometry();
                path.Figures.Add(figure);
                geometry.Children.Add(path);
            }

            Matrix Matrix = new Matrix();
            // The rotation is negated because WPF's y axis points down and a positive WPF rotation
            // turns clockwise on screen.
            Matrix.RotateAt(-_rotateAngle, _center.X, _center.Y);
            MatrixTransform transform = new MatrixTransform(Matrix);
            geometry.Transform = transform;
            GeometryDrawing eliipse = new GeometryDrawing();
            eliipse.Geometry = geometry;
            eliipse.Pen = new Pen(new SolidColorBrush(_strokeColor), _thick * scale);
            if (_hatch != null)
            {
                // When a hatch is given, its brush replaces the solid fill colour, so _fillColor
                // is then ignored.
                eliipse.Brush = _hatch.CreateBrush(scale, factor);
            }
            else
            {
                eliipse.Brush = new SolidColorBrush(_fillColor);
            }
            eliipse.Pen.DashStyle = DashHelper.CreateDashStyle(_pattern);
            // Dashed patterns use flat dash caps so that the dash lengths are not stretched by the
            // caps.
            if (_pattern != DashType.Solid)
            {
                eliipse.Pen.DashCap = System.Windows.Media.PenLineCap.Flat;
            }
            drawing.Children.Add(eliipse);
        }

        /// <summary>
        /// Returns the offset from the centre to the point where a ray at the given angle meets the
        /// ellipse. This is the polar angle, not the parametric angle. Y is negated so that 90
        /// degrees points up on screen.
        /// </summary>
        private Vector CalculateVector(double angle)
        {
            Vector vector = new Vector();

            // Wraps the angle into the range 0 to 360 so the quadrant tests below hold.
            while (true)
            {
                if (Maths.FuzzyCompare(angle, 0, 0.000001) == -1)
                {
                    angle += 360;
                }
                else if (Maths.FuzzyCompare(angle, 360, 0.000001) == 1)
                {
                    angle -= 360;
                }
                else
                {
                    break;
                }
            }

            // At 90 and 270 degrees the tangent is undefined, so the point straight above or below
            // the centre is returned directly.
            if (Maths.FuzzyCompare(angle, 90, 0.000001) == 0)
            {
                vector = new Vector(0, -_radiusY);
            }
            else if (Maths.FuzzyCompare(angle, 270, 0.000001) == 0)
            {
                vector = new Vector(0, _radiusY);
            }
            else
            {
                double angle2 = angle * Math.PI / 180;
                // Solving x²/a² + y²/b² = 1 with y = x·tanθ gives the x value. For example, with
                // a=2, b=1 and θ=45, x = √(1/(0.25+1)) ≈ 0.894.
                vector.X = Math.Sqrt(1 / (1 / Math.Pow(_radiusX, 2) + (Math.Pow(Math.Tan(angle2), 2) / Math.Pow(_radiusY, 2))));
                // The square root is always positive, so x is negated for angles in the left half,
                // between 90 and 270 degrees.
                if (Maths.FuzzyCompare(angle, 90, 0.000001) == 1 && Maths.FuzzyCompare(angle, 270, 0.000001) == -1)
                {
                    vector.X *= (-1);
                }
                // The minus sign converts to screen y. At 45 degrees in the example above, y ≈
                // -0.894, which is up and to the right.
                vector.Y = (-vector.X) * Math.Tan(angle2);
            }
            return vector;
        }
    }

    internal class Geotextile : IGrafix
    {
        private Point _position;
        private double _length;
        private double _bodywidth;
        private double _sinesPerUnit;
        private double _angle;
        private Color _fillColor;
        private Color _strokeColor;
        private double _penWidth;

        public Geotextile(Point position, double length, double bodywidth, double sinesPerUnit, double angle, Color fillColor, Color strokeColor, double thick)
        {
            _position = position;
            _length = length;
            _bodywidth = bodywidth;
            _sinesPerUnit = sinesPerUnit;
            // Stored in radians and negated, so a positive input angle turns counterclockwise on
            // screen under the y-down rotation matrix below.
            _angle = (-angle) * Math.PI / 180;
            _fillColor = fillColor;
            _strokeColor = strokeColor;
            _penWidth = thick;
        }

        public void DrawSelf(DrawingGroup drawing, DrawingArgument argument)
        {
            double scale = argument.PenScale;
            // The matrix is (cos, sin, -sin, cos) with offset _position. It rotates the local
            // shape about its origin and then moves that origin to _position.
            MatrixTransform matrix = new MatrixTransform(Math.Cos(_angle), Math.Sin(_angle), -Math.Sin(_angle), Math.Cos(_angle), _position.X, _position.Y);
            // The band runs from x=0 to _length and is centred on the local x axis, half its width
            // on each side.
            RectangleGeometry rect = new RectangleGeometry(new Rect(new Point(0, -0.5 * _bodywidth), new Size(_length, _bodywidth)));
            System.Collections.Generic.List<Point> points = new System.Collections.Generic.List<Point>();
            // Samples the wave every 0.1 units, giving floor(_length*10)+1 points. For a length of
            // 2, that is 21 points from x=0 to x=2.0. A negative length gives no points, and
            // points[0] below would then throw.
            for (int i = 0; i <= _length * 10; i++)
            {
                Point point = new Point();
                point.X = (float)(i / 10.0);
                // The amplitude is half the body width, so the crests touch the band edges. One
                // full wave spans _sinesPerUnit units of x.
                point.Y = -(float)(0.5 * _bodywidth * Math.Sin(point.X * Math.PI * 2 / _sinesPerUnit));
                points.Add(point);
            }
            PathFigure figure = new PathFigure();
            figure.StartPoint = points[0];
            int count = points.Count;
            for (int i = 1; i < count; i++)
            {
                figure.Segments.Add(new LineSegment(points[i], true));
            }
            PathGeometry part = new PathGeometry();
            part.Figures.Add(figure);
            GeometryGroup rectPart = new GeometryGroup();
            rectPart.Children.Add(rect);
            GeometryGroup partPart = new GeometryGroup();
            partPart.Children.Add(part);
            GeometryDrawing rectDraing = new GeometryDrawing();
            rectDraing.Geometry = rectPart;
            rectDraing.Pen = new Pen(new SolidColorBrush(_strokeColor), _penWidth * scale);
            rectDraing.Brush = new SolidColorBrush(_fillColor);
            // The wave drawing has only a pen and no brush, so it is stroked but never filled. It
            // is added after the rectangle so that it draws on top of the fill.
            GeometryDrawing partDrwaing = new GeometryDrawing();
            partDrwaing.Geometry = partPart;
            partDrwaing.Pen = new Pen(new SolidColorBrush(_strokeColor), _penWidth * scale);
            DrawingGroup drawingGroup = new DrawingGroup();
            drawingGroup.Transform = matrix;
            drawingGroup.Children.Add(rectDraing);
            drawingGroup.Children.Add(partDrwaing);
            drawing.Children.Add(drawingGroup);
        }
    }
}
