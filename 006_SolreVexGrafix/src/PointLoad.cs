/*
 * Draws a point force as filled arrows whose tips sit at the load position and whose tails lie
 * back along the force, scaled by a length factor. DrawSelf turns the force into tail points by
 * load type: one arrow for a resultant, or one per axis for components. ArrowLine turns each
 * tail-tip pair into a shaft and a triangular head. The head is built pointing along +X, then
 * rotated and moved by a matrix transform, with its tip pulled back so the stroked outline ends at
 * the position.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace SolreVex.Grafix
{
    class PointLoad : IGrafix
    {
        private Color _fillColor;         // the arrow fill color.
        private Color _strokeColor;      // the arrow stroke color.
        private double _forceX;
        private double _forceY;
        private Point _position;          // the position of arrow head.
        private LoadType _loadType;   // the load type (resultant or components)
        private double _deltaSize;
        private ArrowScalingType _arrowScalingType;  // vector get pixell  by length or normalized.
        private double _thick;   // the arrow stem thick 
        private double _scale;    // the scale which directly controll how longth the symbol is.

        public PointLoad(Point position, double fx, double fy, LoadType loadType, double thick,
                         Color strokeColor, Color fillColor, double deltasize,double scale, ArrowScalingType arrowScalingType)
        {
            _position = position;
            _forceX = fx;
            _forceY = fy;
            _loadType = loadType;
            _thick = thick;
            _strokeColor    = strokeColor;
            _fillColor      = fillColor;
            _deltaSize      = deltasize;
            _scale = scale;
            _arrowScalingType = arrowScalingType;
            
        }

        public void DrawSelf(DrawingGroup drawing, DrawingArgument argument)
        {
            double dPenScale    = argument.PenScale;
            double dSizeFactor  = argument.SizeFactor;
            // Tails sit at (X - Fx*scale, Y + Fy*scale). For example, position (50,50), Fx 2, Fy 1
            // and scale 10 give a resultant tail at (30,60). In component mode a zero component
            // gives a tail equal to the tip, which ArrowLine skips. Load types other than these
            // two draw nothing.
            switch (_loadType)
            {
                case LoadType.Components:
                    ArrowLine(drawing, dPenScale, dSizeFactor, _position - new Vector((_forceX * _scale), 0), _position);
                    ArrowLine(drawing, dPenScale, dSizeFactor, _position - new Vector(0, -(_forceY * _scale)), _position);
                    break;
                case LoadType.Resultant:
                    ArrowLine(drawing, dPenScale, dSizeFactor, _position - new Vector((_forceX * _scale), -(_forceY * _scale)), _position);
                    break;
           
            }
        }

        private void ArrowLine(DrawingGroup drawing, double penScale, double sizeFactor, Point startPoint, Point endPoint)
        {
            if (startPoint.Equals(endPoint))
            {
                return;
            }
            if (Maths.FuzzyCompare(sizeFactor, 0, 1e-6) <= 0)
            {
                sizeFactor = 1.0;
            }

            // split the arrow into the stem and the head triangle.

            var lennomial = 0.5 * _deltaSize;
            // The head is _deltaSize long along the shaft and half that to each side. Its
            // half-angle is therefore atan(0.5) ≈ 26.57 degrees, whatever _deltaSize is.
            var widthnomial = _deltaSize;
            Vector direction = endPoint - startPoint;
            double arrowLength = direction.Length;
            // AngleBetween gives the signed angle in degrees from the +X axis to the arrow,
            // converted here to radians for the transform.
            double angle = Vector.AngleBetween(new Vector(1, 0), direction) * Math.PI / 180;
            // make a compensation, because the line thickness.
            double arrowAngle = Math.Atan2(lennomial, widthnomial);
            // A mitered stroke reaches past a vertex by half its width divided by the sine of the
            // half-angle. Pulling the tip back by that amount puts the visible tip on endPoint.
            // For thickness 2 and pen scale 1, comp = 1 / 0.447 ≈ 2.24.
            double comp = (_thick * penScale / 2) / (Math.Sin(arrowAngle));


            // compensate the endpoint with the line thickness.(only for the arrow body.)
            PathFigure lineSegment = new PathFigure();
            // Local frame: the tip is at the origin and the arrow points along +X, so the shaft
            // starts arrowLength behind the tip and stops at the head's base.
            lineSegment.StartPoint = new Point(-arrowLength, 0);
            lineSegment.Segments.Add(new LineSegment(new Point(-widthnomial - comp, 0), true));

            Point[] triPts = new Point[]
            {
                new Point(-comp, 0),
                new Point(-widthnomial - comp, lennomial),
                new Point(-widthnomial - comp, -lennomial),
            };

            PathFigure arrowSegment = new PathFigure();
            arrowSegment.IsClosed = true;
            arrowSegment.StartPoint = triPts[0];
            arrowSegment.Segments.Add(new LineSegment(triPts[1], true));
            arrowSegment.Segments.Add(new LineSegment(triPts[2], true));
            PathGeometry pgSegment = new PathGeometry();
            pgSegment.Figures.Add(lineSegment);
            pgSegment.Figures.Add(arrowSegment);
            // Rotates the local frame by angle and moves its origin to endPoint, so local
            // (-arrowLength, 0) lands on startPoint.
            Transform transform = new MatrixTransform(Math.Cos(angle), Math.Sin(angle), -Math.Sin(angle), Math.Cos(angle), endPoint.X, endPoint.Y);
            GeometryGroup hatGroup = new GeometryGroup();
            hatGroup.Children.Add(pgSegment);
            hatGroup.Transform = transform;
            GeometryDrawing hatDrawing = new GeometryDrawing();
            hatDrawing.Geometry = hatGroup;
            hatDrawing.Brush = new SolidColorBrush(_fillColor);
            hatDrawing.Pen = new Pen(new SolidColorBrush(_strokeColor), _thick * penScale);
            drawing.Children.Add(hatDrawing);
        }
    }
}
