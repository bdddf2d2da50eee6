/*
 * Draws a soil nail into a caller's DrawingGroup as two WPF rectangles, a long body and a short
 * cap, each rotated about the same anchor point by its own angle. The constructor only stores
 * values. DrawSelf builds new geometry, pens and brushes on every call and scales the stroke width
 * by PenScale.
 */
using System.Windows;
using System.Windows.Media;

namespace SolreVex.Grafix
{
    class SoilNail : IGrafix
    {
        private Point _position;

        private double _angle;

        private double _length;

        private double _excess;

        private double _bodyWidth;

        private Size _capRect;

        private double _capAngle;

        private Color _capColor;

        private Color _strokeColor;

        private Color _fillColor;

        private double _thick;

        public SoilNail(Point position, double angle, double length, double excess, double bodyWidth, Size capRect, double capAngle, Color strokeColor, Color fillColor, Color capColor, double thick)
        {
            _position = position;
            // Both angles are negated because WPF's RotateTransform turns clockwise on a y-down
            // screen, so a positive input angle ends up turning counterclockwise.
            _angle = -1 * angle;
            _length = length;
            _excess = excess;
            _bodyWidth = bodyWidth;
            _capRect = capRect;
            _capAngle = -1 * capAngle;
            _strokeColor = strokeColor;
            _fillColor = fillColor;
            _capColor = capColor;
            _thick = thick;
        }

        public void DrawSelf(DrawingGroup drawing, DrawingArgument argument)
        {
            double PenScale = argument.PenScale;
            // The body runs from _excess behind the anchor to _length ahead of it along x, centred
            // on the anchor vertically. For example, anchor (10,20), excess 2, length 8 and width
            // 1 give x 8..18 and y 19.5..20.5.
            Point origin = _position + new Vector(-_excess, -0.5 * _bodyWidth);
            Geometry body = new RectangleGeometry(new Rect(origin, new Size(_length + _excess, _bodyWidth)));
            // The cap reaches from its full width behind the anchor up to the anchor and is
            // centred vertically, so before rotation it ends where the body's _length part begins.
            Point start = _position - new Vector(_capRect.Width, 0.5 * _capRect.Height);
            Point end = _position + new Vector(0, 0.5 * _capRect.Height);
            Geometry geometry = new RectangleGeometry(new Rect(start, end));

            GeometryGroup gpBody = new GeometryGroup();
            gpBody.Children.Add(body);
            gpBody.Transform = new RotateTransform(_angle, _position.X, _position.Y);

            GeometryGroup gpCap = new GeometryGroup();
            gpCap.Children.Add(geometry);
            gpCap.Transform = new RotateTransform(_capAngle, _position.X, _position.Y);

            GeometryDrawing noteBodyDrawing = new GeometryDrawing();
            noteBodyDrawing.Geometry = gpBody;
            noteBodyDrawing.Pen = new Pen(new SolidColorBrush(_strokeColor), _thick * PenScale);
            noteBodyDrawing.Brush = new SolidColorBrush(_fillColor);

            GeometryDrawing noteCapDrawing = new GeometryDrawing();
            noteCapDrawing.Geometry = gpCap;
            noteCapDrawing.Pen = new Pen(new SolidColorBrush(_strokeColor), _thick * PenScale);
            noteCapDrawing.Brush = new SolidColorBrush(_capColor);

            // The body is added before the cap, so the cap paints over any part of the body it
            // overlaps.
            DrawingGroup noteGroup = new DrawingGroup();
            noteGroup.Children.Add(noteBodyDrawing);
            noteGroup.Children.Add(noteCapDrawing);
            drawing.Children.Add(noteGroup);
        }
    }
}
