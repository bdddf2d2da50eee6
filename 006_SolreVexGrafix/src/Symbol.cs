/*
 * Draws one marker shape centred on a point. DrawSelf picks a builder by symbol type, and the
 * builder computes vertices from _deltaSize times the argument's SizeFactor. The resulting Polygon
 * or Circle carries the stored thickness, dash pattern, fill and stroke, and draws itself into the
 * DrawingGroup. A symbol type with no case draws nothing. The write-only Point property can move
 * the symbol between draws, so one Symbol can stamp the same shape at several places.
 */
using System.Windows;
using System.Collections.Generic;
using System;
using System.Windows.Media;

namespace SolreVex.Grafix
{
    class Symbol
    {
        /// <summary>
        /// Centre of the marker; every builder places its vertices relative to this point.
        /// </summary>
        Point _point;
        SymbolType _symbolType;
        /// <summary>
        /// Nominal size; every builder starts from R = 0.5 * _deltaSize * SizeFactor.
        /// </summary>
        double _deltaSize;
        double _thick;
        DashType _pattern;
        Color _stroke;
        Color _fill;

        #region Create

        public Point Point
        { set { _point = value; } }

        public Symbol(Point point, SymbolType symbolType, double deltaSize,
            double thick, DashType pattern, Color stroke, Color fill)
        {
            _point = point;
            _symbolType = symbolType;
            _deltaSize = deltaSize;
            _thick = thick;
            _pattern = pattern;
            _stroke = stroke;
            _fill = fill;
        }

        #endregion

        /// <summary>
        /// grafix stays null for a type that is not listed in the switch, and the null check below
        /// then skips drawing. SizeFactor is read on each call, so the same symbol rescales with
        /// each argument.
        /// </summary>
        public void DrawSelf(DrawingGroup drawing, DrawingArgument argument)
        {
            IGrafix grafix = null;

            switch (_symbolType)
            {
                case SymbolType.Diamond:
                    grafix = this.DrawDiamond(_point, argument);
                    break;

                case SymbolType.Square:
                    grafix = this.DrawSquare(_point, argument);
                    break;

                case SymbolType.Circle:
                    grafix = this.DrawCircle(_point, argument);
                    break;

                case SymbolType.Triangle:
                    grafix = this.DrawTriangle(_point, argument);
                    break;

                case SymbolType.ReverseTriangle:
                    grafix = this.DrawReverseTriangle(_point, argument);
                    break;

                case SymbolType.Cross:
                    grafix = this.DrawCross(_point, argument);
                    break;

                case SymbolType.Plus:
                    grafix = this.DrawPlus(_point, argument);
                    break;

                case SymbolType.Star:
                    grafix = this.DrawStar(_point, argument);
                    break;
            }

            if (grafix != null)
            {
                grafix.DrawSelf(drawing, argument);
            }
        }

        /// <summary>
        /// Vertices sit on the axes at distance R, in the order left, +Y, right, -Y. With ds = 4
        /// and SizeFactor 1 they lie 2 units from the centre.
        /// </summary>
        private Polygon DrawDiamond(Point point, DrawingArgument argument)
        {
            var sizeFactor = argument.SizeFactor;
            var ds = _deltaSize;
            var length = 0.5 * ds * sizeFactor;

            var left = new Point(point.X - length, point.Y);
            var right = new Point(point.X + length, point.Y);
            var up = new Point(point.X, point.Y + length);
            var down = new Point(point.X, point.Y - length);
            var pts = new List<Point>();
            pts.Add(left);
            pts.Add(up);
            pts.Add(right);
            pts.Add(down);

            var arcDirections = new List<double>();
            var textUpperLeft = new List<Text>();
            var textLowerRight = new List<Text>();

            return new Polygon(_thick, _pattern, _fill, _stroke, pts, arcDirections, textUpperLeft, textLowerRight, null);
        }

        private Polygon DrawSquare(Point point, DrawingArgument argument)
        {
            var sizeFactor = argument.SizeFactor;
            var ds = _deltaSize;
            // Dividing by √2 puts the corners at distance R from the centre, the same reach as the
            // diamond's vertices. With ds = 4 and SizeFactor 1, the half-side is about 1.41 and
            // the corner distance is 2.
            var length = 0.5 * ds * sizeFactor / Math.Sqrt(2.0);

            var downLeft = new Point(point.X - length, point.Y - length);
            var upLeft = new Point(point.X - length, point.Y + length);
            var upRight = new Point(point.X + length, point.Y + length);
            var downRight = new Point(point.X + length, point.Y - length);

            var pts = new List<Point>();
            pts.Add(downLeft);
            pts.Add(upLeft);
            pts.Add(upRight);
            pts.Add(downRight);

            var arcDirections = new List<double>();
            var textUpperLeft = new List<Text>();
            var textLowerRight = new List<Text>();

            return new Polygon(_thick, _pattern, _fill, _stroke, pts, arcDirections, textUpperLeft, textLowerRight, null);
        }

        private Circle DrawCircle(Point point, DrawingArgument argument)
        {
            var sizeFactor = argument.SizeFactor;
            var center = point;
            var ds = _deltaSize;
            // Radius R matches the diamond's half-diagonal, and the angles span 0 to 360 degrees.
            var radius = 0.5 * ds * sizeFactor;
            var startAngle = 0.0;
            var swipeAngle = 360.0;
            return new Circle(center, radius, startAngle, swipeAngle, _thick, _pattern, _fill, _stroke, null, false);
        }

        private Polygon DrawTriangle(Point point, DrawingArgument argument)
        {
            var sizeFactor = argument.SizeFactor;
            var ds = _deltaSize;

            // dir = +1 puts the single vertex at lower Y and the base at higher Y;
            // DrawReverseTriangle uses -1 to mirror the shape.
            const int dir = 1;
            // ver is half the base and hri = ver/√3, so the apex sits 3*hri = √3*ver from the
            // base. This gives an equilateral triangle with side 2*ver and its centroid at the
            // given point. With ds = 2 and SizeFactor 1, the base is at Y + 0.577 and the apex at
            // Y - 1.155.
            var ver = 0.5 * ds * sizeFactor;
            var hri = 0.5 * ds * sizeFactor / Math.Sqrt(3.0) * dir;

            var downLeft = new Point(point.X - ver, point.Y + hri);
            var upMiddle = new Point(point.X, point.Y - 2 * hri);
            var downRight = new Point(point.X + ver, point.Y + hri);

            var pts = new List<Point>();
            pts.Add(downLeft);
            pts.Add(upMiddle);
            pts.Add(downRight);

            var arcDirections = new List<double>();
            var textUpperLeft = new List<Text>();
            var textLowerRight = new List<Text>();

            return new Polygon(_thick, _pattern, _fill, _stroke, pts, arcDirections, textUpperLeft, textLowerRight, null);
        }

        private Polygon DrawReverseTriangle(Point point, DrawingArgument argument)
        {
            var sizeFactor = argument.SizeFactor;
            var ds = _deltaSize;

            // Uses the same vertex formulas as DrawTriangle, but dir = -1 flips hri, so the single
            // vertex moves to higher Y and the base to lower Y.
            const int dir = -1;
            var ver = 0.5 * ds * sizeFactor;
            var hri = 0.5 * ds * sizeFactor / Math.Sqrt(3.0) * dir;

            var upLeft = new Point(point.X - ver, point.Y + hri);
            var downMiddle = new Point(point.X, point.Y - 2 * hri);
            var upRight = new Point(point.X + ver, point.Y + hri);

            var pts = new List<Point>();
            pts.Add(upLeft);
            pts.Add(downMiddle);
            pts.Add(upRight);

            var arcDirections = new List<double>();
            var textUpperLeft = new List<Text>();
            var textLowerRight = new List<Text>();

            return new Polygon(_thick, _pattern, _fill, _stroke, pts, arcDirections, textUpperLeft, textLowerRight, null);
        }

        private Polygon DrawCross(Point point, DrawingArgument argument)
        {
            var sizeFactor = argument.SizeFactor;
            var ds = _deltaSize;
            // The cross is the plus shape rotated 45 degrees, with the same arm length L and
            // half-width w = L/4.
            var length = 0.5 * ds * sizeFactor / Math.Sqrt(2.0);

            var width = length / 4.0;

            // Rotating the plus's arm-tip corner (L, w) by 45 degrees gives ((L - w)/√2, (L +
            // w)/√2), and its inner corner (w, w) lands on an axis at √2·w. With L = 4 and w = 1,
            // the tips are at about 3.54 and 2.12 and the notches at 1.41.
            var x = (length + width) / Math.Sqrt(2.0);
            var y = (length - width) / Math.Sqrt(2.0);

            var diagnalLength = Math.Sqrt(2.0) * width;

            // Twelve vertices walk around the outline, giving two tip corners for each arm with an
            // inner notch between neighbouring arms.
            var pts = new List<Point>();
            pts.Add(new Point(point.X - x, point.Y + y));
            pts.Add(new Point(point.X - y, point.Y + x));
            pts.Add(new Point(point.X, point.Y + diagnalLength));
            pts.Add(new Point(point.X + y, point.Y + x));
            pts.Add(new Point(point.X + x, point.Y + y));
            pts.Add(new Point(point.X + diagnalLength, point.Y));
            pts.Add(new Point(point.X + x, point.Y - y));
            pts.Add(new Point(point.X + y, point.Y - x));
            pts.Add(new Point(point.X, point.Y - diagnalLength));
            pts.Add(new Point(point.X - y, point.Y - x));
            pts.Add(new Point(point.X - x, point.Y - y));
            pts.Add(new Point(point.X - diagnalLength, point.Y));

            var arcDirections = new List<double>();
            var textUpperLeft = new List<Text>();
            var textLowerRight = new List<Text>();

            return new Polygon(_thick, _pattern, _fill, _stroke, pts, arcDirections, textUpperLeft, textLowerRight, null);
        }

        private Polygon DrawPlus(Point point, DrawingArgument argument)
        {
            var sizeFactor = argument.SizeFactor;
            var ds = _deltaSize;
            // The arm half-length L equals the square's half-side, and w = L/4 is the arm
            // half-width, so with L = 4 the arms are 2 units wide.
            var length = 0.5 * ds * sizeFactor / Math.Sqrt(2.0);

            var width = length / 4.0;

            // The twelve vertices trace the outline, starting at the tip of the -X arm and turning
            // through the -Y, +X and +Y arms.
            var pts = new List<Point>();
            pts.Add(new Point(point.X - length, point.Y - width));
            pts.Add(new Point(point.X - width, point.Y - width));
            pts.Add(new Point(point.X - width, point.Y - length));
            pts.Add(new Point(point.X + width, point.Y - length));
            pts.Add(new Point(point.X + width, point.Y - width));
            pts.Add(new Point(point.X + length, point.Y - width));
            pts.Add(new Point(point.X + length, point.Y + width));
            pts.Add(new Point(point.X + width, point.Y + width));
            pts.Add(new Point(point.X + width, point.Y + length));
            pts.Add(new Point(point.X - width, point.Y + length));
            pts.Add(new Point(point.X - width, point.Y + width));
            pts.Add(new Point(point.X - length, point.Y + width));

            var arcDirections = new List<double>();
            var textUpperLeft = new List<Text>();
            var textLowerRight = new List<Text>();

            return new Polygon(_thick, _pattern, _fill, _stroke, pts, arcDirections, textUpperLeft, textLowerRight, null);
        }

        private Polygon DrawStar(Point point, DrawingArgument argument)
        {
            var sizeFactor = argument.SizeFactor;
            var ds = _deltaSize;
            // Outer radius R and inner radius R/3 alternate over five points, giving ten vertices
            // in all. The tips are 72 degrees apart, with each inner vertex halfway between at 36
            // degrees.
            var length = 0.5 * ds * sizeFactor;

            var innerLength = length / 3.0;

            var pointCount = 5;
            var angle = 2.0 * Math.PI / pointCount;

            var pts = new List<Point>();
            for (int k = 0; k < pointCount; k++)
            {
                var angleOuter = k * angle;
                var angleInner = angleOuter + 0.5 * angle;
                // Angles are measured from the -Y direction toward +X, using sine for X and minus
                // cosine for Y, so the k = 0 tip sits at (X, Y - R).
                pts.Add(new Point(point.X + length * Math.Sin(angleOuter), point.Y - length * Math.Cos(angleOuter)));
                pts.Add(new Point(point.X + innerLength * Math.Sin(angleInner), point.Y - innerLength * Math.Cos(angleInner)));
            }

            var arcDirections = new List<double>();
            var textUpperLeft = new List<Text>();
            var textLowerRight = new List<Text>();

            return new Polygon(_thick, _pattern, _fill, _stroke, pts, arcDirections, textUpperLeft, textLowerRight, null);
        }
    }
}
