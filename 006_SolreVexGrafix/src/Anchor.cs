/*
 * Draws an anchor as a straight rod, a filled rectangle sized by _groutSize at the rod's far end
 * and, depending on AnchorType, a girder, head or plate cap at _position. DrawSelf is the entry
 * point: it turns the stored angle into a direction, adds the rod and the rectangle to the
 * caller's DrawingGroup, then calls at most one cap method, which appends its own GeometryDrawing.
 * All parts read the fields set once in the constructor, and every pen is _thick times the
 * argument's PenScale. Children are appended in order, so the cap paints over the rod.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace SolreVex.Grafix
{
    internal class Anchor : IGrafix
    {
        private AnchorType _anchorType;
        private Point _position;
        private Size _groutSize;
        private double _angle;
        private double _length;
        private double _excess;
        private double _thick;
        private double _height;
        private double _width;
        private double _capAngle;
        private Color _capColor;
        private Color _fillColor;
        private Color _strokeColor;

        public Anchor(
                AnchorType anchorType,
                Point position,
                double angle,
                double length,
                Size groutSize,
                double excess,
                double thick,
                double height,
                double width,
                double capAngle,
                Color fillColor,
                Color strokeColor,
                Color capColor
            )
        {
            _anchorType = anchorType;
            _position = position;
            // Both angles are negated because WPF's y axis points down, where positive rotations
            // look clockwise; after negation a positive input angle turns counter-clockwise on
            // screen.
            _angle = -1.0 * angle;
            _length = length;
            _groutSize = groutSize;
            _excess = excess;
            _thick = thick;
            _height = height;
            _width = width;
            _capAngle = -1.0 * capAngle;

            _fillColor = fillColor;
            _strokeColor = strokeColor;
            _capColor = capColor;
        }

        public void DrawSelf(DrawingGroup drawing, DrawingArgument argument)
        {
            double penScale = argument.PenScale;
            double alpha = _angle * Math.PI / 180;
            // Skizze zeichnen
            Point p1 = _position - new Vector(_excess * Math.Cos(alpha), _excess * Math.Sin(alpha));
            // The rod runs from p1, _excess behind _position, to p2, _length ahead of it along
            // alpha; e.g. angle 0, position (0,0), excess 2 and length 10 give p1 (-2,0) and p2
            // (10,0).
            Point p2 = _position + new Vector(_length * Math.Cos(alpha), _length * Math.Sin(alpha));
            // Die Gerade lässt sich schon mal einfach so zeichnen.

            PathFigure pathFig1 = new PathFigure();
            pathFig1.IsClosed = false;
            pathFig1.StartPoint = p1;
            pathFig1.Segments.Add(new LineSegment(p2, true));

            PathGeometry ansicht = new PathGeometry();
            ansicht.Figures.Add(pathFig1);

            GeometryGroup gGroup28 = new GeometryGroup();
            gGroup28.Children.Add(ansicht);

            GeometryDrawing gD28 = new GeometryDrawing();
            gD28.Geometry = gGroup28;
            gD28.Pen = new Pen(new SolidColorBrush(_strokeColor), _thick * penScale);
            drawing.Children.Add(gD28);

            // Das ist jetzt der Mörtelfuge, die in p2 am Ende des Strichs beginnt und um alpha relativ zu p2 gedreht wird.
            Transform tran = new MatrixTransform(
                    Math.Cos(alpha),
                    Math.Sin(alpha),
                    -Math.Sin(alpha),
                    Math.Cos(alpha),
                    p2.X,
                    p2.Y);

            // The matrix maps local x onto the rod direction and moves the origin to p2, so the
            // rectangle from (0, -height/2) starts at p2, extends _groutSize.Width further along
            // the rod and is centred across it.
            RectangleGeometry rGMoertelf = new RectangleGeometry(
                    new Rect(
                        new Point(0, -0.5 * _groutSize.Height),
                        new Size(_groutSize.Width, _groutSize.Height)
                    ),
                    0, 0, tran
                );

            GeometryGroup gGroupMortelfuge = new GeometryGroup();
            gGroupMortelfuge.Children.Add(rGMoertelf);

            GeometryDrawing gDMortelfuge = new GeometryDrawing();
            gDMortelfuge.Geometry = gGroupMortelfuge;
            gDMortelfuge.Pen = new Pen(new SolidColorBrush(_strokeColor), _thick * penScale);
            gDMortelfuge.Brush = new SolidColorBrush(_fillColor);

            drawing.Children.Add(gDMortelfuge);

            // Undefined and any unlisted value add no cap.
            switch (_anchorType)
            {
                case AnchorType.Undefined:
                    break;

                case AnchorType.Girder:
                    DrawGirder(drawing, argument);
                    break;

                case AnchorType.Head:
                    DrawHead(drawing, argument);
                    break;

                case AnchorType.Plate:
                    DrawPlate(drawing, argument);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Works in a frame with _position as origin and x along the rod. It draws two open
        /// brackets behind the position, one on each side of the rod, and a triangle between them
        /// whose slanted side passes through _position.
        /// </summary>
        private void DrawGirder(DrawingGroup drawing, DrawingArgument argument)
        {
            double penScale = argument.PenScale;
            double penOfs = 0.1 * _height;
            // offset leans the triangle's slanted side by the difference of the two angles; after
            // the rotation by _angle below, that side ends up turned by the cap angle alone. Equal
            // angles give offset 0.
            double offset = (_height + penOfs) * Math.Tan((_angle - _capAngle) * Math.PI / 180);

            // penOfs keeps each bracket a tenth of the height clear of the rod. Example with
            // position (0,0), height 10, width 5 and offset 0: penOfs 1, xLeft -5, xRight 0, yTop
            // -11, yBottom -1, so the first bracket's closed side lies at y -1 and its open side
            // at -11.
            double xLeft = _position.X - _width - offset;
            double xRight = xLeft + _width;
            double yTop = _position.Y - _height - penOfs;
            double yBottom = yTop + _height;

            PathGeometry pGapEdge1 = new PathGeometry();
            Point[] gapEdge1Pos = new Point[4] {
                new Point(xLeft, yTop),
                new Point(xLeft, yBottom),
                new Point(xRight, yBottom),
                new Point(xRight, yTop)
            };
            PathFigure gapEdge1 = new PathFigure();
            gapEdge1.IsClosed = false;
            gapEdge1.StartPoint = gapEdge1Pos[0];
            gapEdge1.Segments.Add(new LineSegment(gapEdge1Pos[1], true));
            gapEdge1.Segments.Add(new LineSegment(gapEdge1Pos[2], true));
            gapEdge1.Segments.Add(new LineSegment(gapEdge1Pos[3], true));
            pGapEdge1.Figures.Add(gapEdge1);

            // Mirror image of the first bracket across the rod; with the same numbers it spans y 1
            // to 11 and is open at 11. Both brackets share one unfilled geometry.
            Point[] gapEdge2Pos = new Point[4] {
                new Point(xLeft, yTop + 2 * _height + 2 * penOfs),
                new Point(xLeft, yBottom + 2 * penOfs),
                new Point(xRight, yBottom + 2 * penOfs),
                new Point(xRight, yTop + 2 * _height + 2 * penOfs)
            };
            PathFigure gapEdge2 = new PathFigure();
            gapEdge2.IsClosed = false;
            gapEdge2.StartPoint = gapEdge2Pos[0];
            gapEdge2.Segments.Add(new LineSegment(gapEdge2Pos[1], true));
            gapEdge2.Segments.Add(new LineSegment(gapEdge2Pos[2], true));
            gapEdge2.Segments.Add(new LineSegment(gapEdge2Pos[3], true));
            pGapEdge1.Figures.Add(gapEdge2);

            PathGeometry pCross = new PathGeometry();
            // position1 and position2 share x -offset and form the straight side, and position3
            // mirrors position2 through _position, so the side from position2 to position3 crosses
            // the position. With offset 0, position1 and position3 coincide and the triangle
            // flattens to a line.
            Point position1 = _position + new Vector(-offset, _height + penOfs);
            Point position2 = _position + new Vector(-offset, -(_height + penOfs));
            Point position3 = _position + new Vector(offset, _height + penOfs);
            PathFigure cross = new PathFigure();
            cross.IsClosed = true;
            cross.StartPoint = position1;
            cross.Segments.Add(new LineSegment(position2, true));
            cross.Segments.Add(new LineSegment(position3, true));
            pCross.Figures.Add(cross);

            TransformGroup transGroup = new TransformGroup();
            // The already negated angle turns local x onto the same direction DrawSelf used for
            // the rod, so brackets and triangle line up with it.
            transGroup.Children.Add(new RotateTransform(_angle, _position.X, _position.Y));

            GeometryGroup gGapEdge = new GeometryGroup();
            gGapEdge.Children.Add(pGapEdge1);
            gGapEdge.Transform = transGroup;

            GeometryGroup gCross = new GeometryGroup();
            gCross.Children.Add(pCross);
            gCross.Transform = transGroup;

            GeometryDrawing gDgap1 = new GeometryDrawing();
            gDgap1.Geometry = gGapEdge;
            gDgap1.Pen = new Pen(new SolidColorBrush(_strokeColor), _thick * penScale);

            GeometryDrawing gDcross = new GeometryDrawing();
            gDcross.Geometry = gCross;
            gDcross.Pen = new Pen(new SolidColorBrush(_strokeColor), _thick * penScale);
            gDcross.Brush = new SolidColorBrush(_capColor);

            drawing.Children.Add(gDgap1);
            drawing.Children.Add(gDcross);
        }

        private void DrawHead(DrawingGroup drawing, DrawingArgument argument)
        {
            double penScale = argument.PenScale;
            double scaleDiamond = 1.5;

            Point position1 = new Point(_position.X - _width, _position.Y + 0.5 * _height);
            Point position2 = new Point(_position.X - _width, _position.Y - 0.5 * _height);
            Point position3 = new Point(_position.X, _position.Y - 0.5 * scaleDiamond * _height);
            Point position4 = new Point(_position.X, _position.Y + 0.5 * scaleDiamond * _height);

            Matrix m = new Matrix();
            // The front corners turn first by capAngle minus angle and then, with the whole shape,
            // by _angle, so the front edge ends up turned by the cap angle alone while the back
            // edge follows the rod. Example with position (0,0), height 10, width 4 and equal
            // angles: corners (-4,5), (-4,-5), (0,-7.5), (0,7.5).
            m.RotateAt(_capAngle - _angle, _position.X, _position.Y);
            position3 = Point.Multiply(position3, m);
            position4 = Point.Multiply(position4, m);

            PathFigure sloth = new PathFigure();
            sloth.IsClosed = true;
            sloth.StartPoint = position1;
            sloth.Segments.Add(new LineSegment(position2, true));
            sloth.Segments.Add(new LineSegment(position3, true));
            sloth.Segments.Add(new LineSegment(position4, true));

            PathGeometry diamond = new PathGeometry();
            diamond.Figures.Add(sloth);

            GeometryGroup gDiamond = new GeometryGroup();
            gDiamond.Children.Add(diamond);
            gDiamond.Transform = new RotateTransform(_angle, _position.X, _position.Y);

            GeometryDrawing gDiamond2 = new GeometryDrawing();
            gDiamond2.Geometry = gDiamond;
            gDiamond2.Pen = new Pen(new SolidColorBrush(_strokeColor), _thick * penScale);
            gDiamond2.Brush = new SolidColorBrush(_capColor);

            drawing.Children.Add(gDiamond2);
        }

        private void DrawPlate(DrawingGroup drawing, DrawingArgument argument)
        {
            double penScale = argument.PenScale;

            Point position1 = _position - new Vector(_width, 0.5 * _height);
            Point position2 = _position + new Vector(0, 0.5 * _height);

            RectangleGeometry box = new RectangleGeometry(new Rect(position1, position2));

            GeometryGroup gBox = new GeometryGroup();
            gBox.Children.Add(box);
            // The box, with its front edge centred on _position, turns by _capAngle only, not by
            // the rod angle; e.g. position (10,10), width 3 and height 8 give corners (7,6) and
            // (10,14).
            gBox.Transform = new RotateTransform(_capAngle, _position.X, _position.Y);

            GeometryDrawing gBox2 = new GeometryDrawing();
            gBox2.Geometry = gBox;
            gBox2.Pen = new Pen(new SolidColorBrush(_strokeColor), _thick * penScale);
            gBox2.Brush = new SolidColorBrush(_capColor);

            drawing.Children.Add(gBox2);

        }
    }
}
