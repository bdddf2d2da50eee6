/*
 * Draws a strut in one of three StrutType layouts into a DrawingGroup, with every part derived
 * from the strut height H and the overall width W. End plates are H/2 wide and 2H tall, joints are
 * circles H/2 across, and a main bar H tall fills the remaining width. Left builds rightward from
 * the anchor and Right mirrors it leftward; both then call DrawFlag to mark the far end. Center
 * puts a plate and a joint at each end and draws no flag. Plates use _plateColor, while the joints
 * and bar use _fillColor.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace SolreVex.Grafix
{
    class Strut : IGrafix
    {
        private Point _position;

        private StrutType _strutType;

        private Size _strutSize;

        private Color _strokeColor;

        private Color _fillColor;

        private Color _plateColor;

        private double _penWidth;

        public Strut(Point position, StrutType strutType, Size strutSize, Color strokeColor, Color fillColor, Color plateColor, double thick)
        {
            _position = position;
            _strutType = strutType;
            _strutSize = strutSize;
            _strokeColor = strokeColor;
            _fillColor = fillColor;
            _plateColor = plateColor;
            _penWidth = thick;
        }

        public void DrawSelf(DrawingGroup drawing, DrawingArgument argument)
        {
            double dScale = argument.PenScale;
            // Only the height sets the part sizes; W just sets the span. W must be at least H (2H
            // for Center), or the bar's Size would be negative, which WPF's Size rejects with an
            // exception.
            double oneTwedfth = _strutSize.Height / 2;
            double height = _strutSize.Height * 2;
            double diameter = _strutSize.Height / 2;
            switch (_strutType)
            {
                case StrutType.Left:
                    // Left layout with H=4, W=20 and anchor X: the plate covers X..X+2 and is 8
                    // tall, the joint covers X+2..X+4 (centre X+3, radius 1), and the bar covers
                    // X+4..X+20 and is 4 tall, so the strut ends exactly at X+W.
                    Geometry structLeft = new RectangleGeometry(new Rect(new Point(_position.X, _position.Y - height * 0.5), new Size(oneTwedfth, height)));
                    Geometry joint = new EllipseGeometry(new Point(_position.X + oneTwedfth + diameter * 0.5, _position.Y), diameter / 2, diameter / 2);
                    Geometry structBig = new RectangleGeometry(new Rect(new Point(_position.X + oneTwedfth + diameter, _position.Y - 0.5 * _strutSize.Height), new Size(_strutSize.Width - oneTwedfth - diameter, _strutSize.Height)));

                    // The plate sits in its own group so it can take _plateColor, while the joint
                    // and bar share _fillColor.
                    GeometryGroup gp = new GeometryGroup();
                    gp.Children.Add(structLeft);

                    GeometryGroup gpBig = new GeometryGroup();
                    gpBig.Children.Add(joint);
                    gpBig.Children.Add(structBig);


                    GeometryDrawing drawing1 = new GeometryDrawing();
                    drawing1.Geometry = gp;
                    drawing1.Pen = new Pen(new SolidColorBrush(_strokeColor), _penWidth * dScale);
                    drawing1.Brush = new SolidColorBrush(_plateColor);

                    GeometryDrawing drawing2 = new GeometryDrawing();
                    drawing2.Geometry = gpBig;
                    drawing2.Pen = new Pen(new SolidColorBrush(_strokeColor), _penWidth * dScale);
                    drawing2.Brush = new SolidColorBrush(_fillColor);

                    // The plate drawing goes in first, so the joint and bar paint over it where
                    // their outlines touch.
                    drawing.Children.Add(drawing1);
                    drawing.Children.Add(drawing2);

                    DrawFlag(drawing, argument);
                    break;
                case StrutType.Center:
                    // Center mirrors the Left end at both ends. With H=4 and W=20, the bar covers
                    // X+4..X+16 (width W-2H), between joints at X+2..X+4 and X+16..X+18.
                    Geometry structLeftCenter = new RectangleGeometry(new Rect(new Point(_position.X, _position.Y - height * 0.5), new Size(oneTwedfth, height)));
                    Geometry jointLeft = new EllipseGeometry(new Rect(new Point(_position.X + oneTwedfth, _position.Y - 0.5 * diameter), new Size(diameter, diameter)));
                    Geometry structBigCenter = new RectangleGeometry(new Rect(new Point(_position.X + oneTwedfth + diameter, _position.Y - 0.5 * _strutSize.Height), new Size(_strutSize.Width - oneTwedfth * 2 - diameter * 2, _strutSize.Height)));
                    Geometry jointRight = new EllipseGeometry(new Rect(new Point(_position.X + _strutSize.Width - oneTwedfth - diameter, _position.Y - 0.5 * diameter), new Size(diameter, diameter)));
                    Geometry structRightCenter = new RectangleGeometry(new Rect(new Point(_position.X + _strutSize.Width - oneTwedfth, _position.Y - height * 0.5), new Size(oneTwedfth, height)));

                    GeometryGroup gp5 = new GeometryGroup();
                    gp5.Children.Add(structLeftCenter);
                    gp5.Children.Add(structRightCenter);

                    GeometryGroup gpCenter = new GeometryGroup();
                    gpCenter.Children.Add(jointLeft);
                    gpCenter.Children.Add(structBigCenter);
                    gpCenter.Children.Add(jointRight);


                    GeometryDrawing drawing5 = new GeometryDrawing();
                    drawing5.Geometry = gp5;
                    drawing5.Pen = new Pen(new SolidColorBrush(_strokeColor), _penWidth * dScale);
                    drawing5.Brush = new SolidColorBrush(_plateColor);

                    GeometryDrawing drawing6 = new GeometryDrawing();
                    drawing6.Geometry = gpCenter;
                    drawing6.Pen = new Pen(new SolidColorBrush(_strokeColor), _penWidth * dScale);
                    drawing6.Brush = new SolidColorBrush(_fillColor);

                    drawing.Children.Add(drawing5);
                    drawing.Children.Add(drawing6);
                    break;
                case StrutType.Right:
                    // Right grows leftward from the anchor. With H=4 and W=20, the plate covers
                    // X-2..X, the joint X-4..X-2 and the bar X-20..X-4, so the strut starts at
                    // X-W.
                    Geometry structLeftRight = new RectangleGeometry(new Rect(new Point(_position.X - oneTwedfth, _position.Y - height * 0.5), new Size(oneTwedfth, height)));
                    Geometry jointRight2 = new EllipseGeometry(new Rect(new Point(_position.X - oneTwedfth - diameter, _position.Y - 0.5 * diameter), new Size(diameter, diameter)));
                    Geometry structBigRight = new RectangleGeometry(new Rect(new Point(_position.X - _strutSize.Width, _position.Y - 0.5 * _strutSize.Height), new Size(_strutSize.Width - oneTwedfth - diameter, _strutSize.Height)));

                    GeometryGroup gp3 = new GeometryGroup();
                    gp3.Children.Add(structLeftRight);

                    GeometryGroup gpRight = new GeometryGroup();
                    gpRight.Children.Add(jointRight2);
                    gpRight.Children.Add(structBigRight);

                    GeometryDrawing drawing3 = new GeometryDrawing();
                    drawing3.Geometry = gp3;
                    drawing3.Pen = new Pen(new SolidColorBrush(_strokeColor), _penWidth * dScale);
                    drawing3.Brush = new SolidColorBrush(_plateColor);

                    GeometryDrawing drawing4 = new GeometryDrawing();
                    drawing4.Geometry = gpRight;
                    drawing4.Pen = new Pen(new SolidColorBrush(_strokeColor), _penWidth * dScale);
                    drawing4.Brush = new SolidColorBrush(_fillColor);

                    drawing.Children.Add(drawing3);
                    drawing.Children.Add(drawing4);
                    DrawFlag(drawing, argument);
                    break;
            }
        }

        /// <summary>
        /// dSensorType is +1 for Left and -1 for anything else, which places the marker at X+W or
        /// X-W. Only the Left and Right branches call this method.
        /// </summary>
        private void DrawFlag(DrawingGroup drawing, DrawingArgument argument)
        {
            double structHeight = _strutSize.Height;
            double dDiameter = _strutSize.Height / 2;
            int dSensorType = _strutType == StrutType.Left ? 1 : -1;
            // A dashed black line, drawn by the Line type's own DrawSelf, crosses the far end
            // vertically from H above to H below the anchor.
            Line line1 = new Line(_penWidth, _position + new Vector(_strutSize.Width * dSensorType, -structHeight), _position + new Vector(_strutSize.Width * dSensorType, structHeight), Colors.Black, DashType.Dash);
            line1.DrawSelf(drawing, argument);

            GeometryGroup gp = new GeometryGroup();
            PathFigure figure = new PathFigure();
            // Each figure is built in local coordinates: a stem from (0,H) to (0,-H), then an arc
            // back to (0,-H/2). The arc's endpoints are H/2 apart and its radius is H/4, so the
            // arc is a half circle.
            figure.StartPoint = new Point(0, structHeight);
            figure.Segments.Add(new LineSegment(new Point(0, -structHeight), true));
            figure.Segments.Add(new ArcSegment(new Point(0, dDiameter - structHeight), new Size(dDiameter / 2, dDiameter / 2), 0, false, SweepDirection.Clockwise, true));
            // This matrix rotates the figure by +45 degrees (clockwise on screen) and moves its
            // origin to the far-end point, turning the stem into one diagonal.
            Transform trans3 = new MatrixTransform(Math.Cos(Math.PI / 4), Math.Sin(Math.PI / 4), -Math.Sin(Math.PI / 4), Math.Cos(Math.PI / 4), _position.X + _strutSize.Width * dSensorType, _position.Y);
            PathGeometry gp23 = new PathGeometry();
            gp23.Figures.Add(figure);
            gp23.Transform = trans3;
            gp.Children.Add(gp23);

            PathFigure figure1 = new PathFigure();
            figure1.StartPoint = new Point(0, structHeight);
            figure1.Segments.Add(new LineSegment(new Point(0, -structHeight), true));
            // The opposite sweep direction puts this half circle on the other side of its stem.
            figure1.Segments.Add(new ArcSegment(new Point(0, dDiameter - structHeight), new Size(dDiameter / 2, dDiameter / 2), 0, false, SweepDirection.Counterclockwise, true));
            // Rotating by -45 degrees makes the second stem cross the first at the far-end point,
            // forming an X.
            Transform trans4 = new MatrixTransform(Math.Cos(-Math.PI / 4), Math.Sin(-Math.PI / 4), -Math.Sin(-Math.PI / 4), Math.Cos(-Math.PI / 4), _position.X + _strutSize.Width * dSensorType, _position.Y);
            PathGeometry gp24 = new PathGeometry();
            gp24.Figures.Add(figure1);
            gp24.Transform = trans4;
            gp.Children.Add(gp24);

            GeometryDrawing flagDrawing = new GeometryDrawing();
            flagDrawing.Geometry = gp;
            flagDrawing.Brush = new SolidColorBrush(_fillColor);
            flagDrawing.Pen = new Pen(new SolidColorBrush(_strokeColor), _penWidth * argument.PenScale);
            drawing.Children.Add(flagDrawing);
        }
    }
}
