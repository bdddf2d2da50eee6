/*
 * Draws a moment symbol at one point into a WPF DrawingGroup. The Mx and My components become
 * double-headed arrows that end at the position. A nonzero Mz becomes a three-quarter circular arc
 * around the position, with a triangular head at one end of the arc. DrawSelf checks the drawing
 * arguments, draws the arc as a separate stroke-only drawing, and asks GetMomentGeoGroup for the
 * arrows and the arc head. GetMomentGeoGroup picks the arc end from the sign of Mz and leaves the
 * head triangle to CalculateArrowPath. All fields are set once in the constructor, and each
 * DrawSelf call adds a new nested group.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace SolreVex.Grafix
{
    class Moment : IGrafix
    {
        private Point _position;       // the position to be drawn.
        private double _momentX;  // the Mx along X direction
        private double _momentY;  // the My along Y direction
        private double _momentZ;  // the Mz along Z direction
        private LoadType _loadType;   // the load type (resultant or components)
        private Color _fillColor;         // the arrow fill color.
        private Color _strokeColor;      // the arrow stroke color.
        private double _headLength;   // the head length of arrow.
        private double _headHeight;   // the head height of arrow.
        private double _thick;   // the arrow stem thick 
        /// <summary>
        /// Multiplies each moment component to give the arrow length in drawing units, so Mx = 2
        /// with scale 10 gives a 20-unit arrow.
        /// </summary>
        private double _scale;   // the scale which directly controll how longth the symbol is.
        /// <summary>
        /// Radius of the Mz arc. It is used as given and never multiplied by the size factor,
        /// unlike the head sizes.
        /// </summary>
        private double _radius; 

        public Moment(Point position, double mx, double my, double mz, LoadType loadType,
            Color fillColor, Color strokeColor, double headLength, double headHeight, double thick,
            double scale, double radius)
        {
            _position = position;
            _momentX = mx;
            _momentY = my;
            _momentZ = mz;
            _loadType = loadType;
            _fillColor = fillColor;
            _strokeColor = strokeColor;
            _headLength = headLength;
            _headHeight = headHeight;
            _thick = thick;
            _scale = scale;
            _radius = radius;
        }

        /// <summary>
        /// Adds one nested group to drawing, holding the optional Mz arc first and the arrow
        /// geometry second, so the arrows and the arc head paint over the arc. Nothing is added
        /// when drawing is null or when the pen scale or size factor is within 1e-6 of zero.
        /// </summary>
        public void DrawSelf(DrawingGroup drawing, DrawingArgument argument)
        {
            double dPenScale = argument.PenScale;
            double dSizeFactor = argument.SizeFactor;
            // the `drawing` variable, is the child of the outter grid.
            if (drawing == null || Maths.FuzzyCompare(dPenScale, 0, 1e-6) == 0 || Maths.FuzzyCompare(dSizeFactor, 0, 1e-6) == 0)
                return;

            // the `newDrawing` variable is the real grid,apply to another grid.
            // we will draw all the primitive in the `newDrawing` and add it to the `drawing`.
            DrawingGroup newDrawing = new DrawingGroup();

            // draw whole arrow path into the drawing group
            GeometryDrawing tmpSymbolGroup = new GeometryDrawing();
            // Stroke width is multiplied by the pen scale here, while head sizes are multiplied by
            // the size factor inside GetMomentGeoGroup.
            tmpSymbolGroup.Geometry = GetMomentGeoGroup(dSizeFactor, _thick);
            tmpSymbolGroup.Pen      = new Pen(new SolidColorBrush(_strokeColor), _thick * dPenScale);
            tmpSymbolGroup.Pen.DashStyle = DashHelper.CreateDashStyle(DashType.Solid);
            tmpSymbolGroup.Brush    = new SolidColorBrush(_fillColor);

            // draw the C-shape path, which caused by moment z.
            if (Maths.FuzzyCompare(_momentZ, 0.0, 1e-6) != 0)
            {
                PathFigure drawCollection = new PathFigure();
                // The arc starts radius units right of the position and ends radius units above it
                // at smaller Y. The large-arc flag makes it take the 270-degree way round,
                // clockwise. With radius 20 at (100,100) it runs from (120,100) through (100,120)
                // and (80,100) to (100,80).
                drawCollection.StartPoint = new Point(_position.X + _radius, _position.Y);
                drawCollection.Segments.Add(new ArcSegment(new Point(_position.X, _position.Y - _radius),
                   new Size(_radius, _radius), 0.0, true, SweepDirection.Clockwise, true));
                //the moment there-in are always located as a c-shape.
                PathGeometry pgGeometry = new PathGeometry();
                pgGeometry.Figures.Add(drawCollection);

                GeometryDrawing strokeDrawing = new GeometryDrawing();
                strokeDrawing.Geometry = pgGeometry;
                strokeDrawing.Pen = new Pen(new SolidColorBrush(_strokeColor), _thick * dPenScale);
                strokeDrawing.Pen.DashStyle = DashHelper.CreateDashStyle(DashType.Solid);
                newDrawing.Children.Add(strokeDrawing);
            }
            newDrawing.Children.Add(tmpSymbolGroup);
            drawing.Children.Add(newDrawing);

            
        }

        /// <summary>
        /// Builds the arrow and Mz head geometry, with head sizes multiplied by sizeFactor. Returns
        /// an empty group when every component is within 1e-6 of zero, and null when
        /// CalculateArrowPath reports false.
        /// </summary>
        private GeometryGroup GetMomentGeoGroup(double sizeFactor,double thick)
        {
            // Mind the local names: mArrowWidth carries _headLength along the arrow, and
            // mArrowHeight carries _headHeight across it.
            var mArrowHeight = _headHeight;
            var mArrowWidth = _headLength;
            GeometryGroup pathsGroup = new GeometryGroup();
            if (this._loadType == LoadType.Resultant)
            {
                bool bHasTwoforce = false;
                // draw only one arrow on the point of position.
                if (Maths.FuzzyCompare(this._momentX, 0.0, 1e-6) != 0 || Maths.FuzzyCompare(this._momentY, 0.0, 1e-6) != 0)
                {
                    bHasTwoforce = true;
                    
                }
                if (bHasTwoforce)
                {
                    // The resultant tail sits at (X - Mx*scale, Y + My*scale) with the tip at the
                    // position. For example, position (100,100), Mx 2, My 3 and scale 10 give a
                    // tail at (80,130). If one component is zero, the arrow still lies along the
                    // other axis.
                    var endPoint = new Point(this._position.X - this._momentX * _scale, this._position.Y + this._momentY * _scale);
                    pathsGroup.Children.Add(Arrow.GetArrow(endPoint, this._position, mArrowWidth, mArrowHeight, thick, DashType.Solid, ArrowType.Double, _fillColor, _strokeColor, ArrowScalingType.Length, sizeFactor));
                }
            }
            else
            {
                bool bHasTwoforce = false;
                // draw two arrow on the point of position using 2 direction.
                if (Maths.FuzzyCompare(this._momentX, 0.0, 1e-6) != 0)
                {
                    bHasTwoforce = true;
                    
                }
                if (bHasTwoforce)
                {
                    // In component mode each nonzero component gets its own axis-aligned arrow,
                    // and both arrows end at the position.
                    var endPoint = new Point(this._position.X - this._momentX * _scale, this._position.Y);
                    pathsGroup.Children.Add(Arrow.GetArrow(endPoint, this._position, mArrowWidth, mArrowHeight, thick, DashType.Solid, ArrowType.Double, _fillColor, _strokeColor, ArrowScalingType.Length, sizeFactor));
                }
                bHasTwoforce = false;
                if (Maths.FuzzyCompare(this._momentY, 0.0, 1e-6) != 0)
                {
                    bHasTwoforce = true;
                    
                }
                if (bHasTwoforce)
                {
                    var yEndPoint = new Point(this._position.X, this._position.Y + this._momentY * _scale);
                    pathsGroup.Children.Add(Arrow.GetArrow(yEndPoint, this._position, mArrowWidth, mArrowHeight, thick, DashType.Solid, ArrowType.Double, _fillColor, _strokeColor, ArrowScalingType.Length, sizeFactor));
                }

            }
            if (Maths.FuzzyCompare(_momentZ, 0.0, 1e-6) != 0)
            {
                PathFigure 
                headSegment = new PathFigure();
                // CalculateArrowPath later overwrites this start point with the head tip.
                headSegment.StartPoint = new Point(_position.X + _radius, _position.Y);
                var startPos = _position;
                var endPos = _position;
                // Negative Mz puts the head at the top end of the arc (X, Y - radius) with its tip
                // toward +X. Positive Mz puts it at the right end (X + radius, Y) with its tip
                // toward smaller Y. startPos is the tip, shifted from the arc end by the scaled
                // head length. endPos matters only through the direction it gives, so the 100 just
                // points the head's base back toward the arc end.
                if (this._momentZ < 0)
                {
                    startPos.X += mArrowWidth * sizeFactor;
                    startPos.Y -= _radius;
                    endPos.X -= 100;
                    endPos.Y -= _radius;
                }
                else
                {
                    startPos.X += _radius;
                    startPos.Y -= mArrowWidth * sizeFactor;
                    endPos.X += _radius;
                    endPos.Y += 100;
                }
                if (!CalculateArrowPath(startPos, endPos, mArrowHeight * sizeFactor, mArrowWidth * sizeFactor, headSegment))
                {
                    return null;
                }
                PathGeometry headGeometry = new PathGeometry();
                headGeometry.Figures.Add(headSegment);
                pathsGroup.Children.Add(headGeometry);
            }

            return pathsGroup;
        }

        // for path angle
        private bool CalculateArrowPath(Point startPos, Point endPos, double arrowHeight, double arrowLength, PathFigure pfArrow)
        {
            if (pfArrow == null)
                return false;

            Vector direction = endPos - startPos;
            Maths.Normalize(ref direction);

            // perpendicular vector
            Vector vecP = new Vector(direction.Y, -direction.X);

            Point[] pts = new Point[]
            {
                startPos,
                (Point)(startPos + (arrowLength * direction) + (arrowHeight * vecP)),
                (Point)(startPos + (arrowLength * direction) - (arrowHeight * vecP))
            };
            PolyLineSegment plsHead = new PolyLineSegment();
            plsHead.Points = new PointCollection(pts);

            pfArrow.IsClosed = true;
            pfArrow.StartPoint = pts[0];
            pfArrow.Segments.Add(plsHead);

            return true;
        }
    }
}
