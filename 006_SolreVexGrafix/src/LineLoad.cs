/*
 * Builds the geometry for a distributed load along a member line. The drawing has a baseline
 * offset from the member, a second line whose distance from the baseline is proportional to the
 * load, and arrows joining the two. DrawSelf checks its arguments, calls GetLineLoadGeoGroup, and
 * wraps the result with one pen and one fill. GetLineLoadGeoGroup picks directions and endpoints
 * from the load type (Local, Global or Projected) and from which force components are present. It
 * then hands off to DrawConstantLineLoad for one value or DrawTrapezoidalLineLoad for two. The
 * local and X-axial branch instead draws equally spaced arrows along the member itself. _offset is
 * shared state: drawing can negate it, and the new sign stays for later calls.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace SolreVex.Grafix
{
    class LineLoad : IGrafix
    {
        /// <summary>
        /// This tolerance is used in every FuzzyCompare here. The code reads a result of -1 as
        /// below, 0 as within tolerance, and 1 as above.
        /// </summary>
        private const double fuzzy = 1e-06;
        private Point _startPoint;
        private Point _endPoint;
        /// <summary>
        /// Each component keeps at most the first two values of its list. When X values are
        /// present, the X branch is used and Y values are ignored.
        /// </summary>
        private Component _forceX;
        private Component _forceY;
        /// <summary>
        /// In the constant and trapezoidal drawings this is the total number of arrows, spread from
        /// start to end. In the axial branch the arrows are spaced length/_arrowsCount apart.
        /// </summary>
        private int _arrowsCount;
        private ArrowType _arrowType;
        private LineLoadType _lineLoadType;
        private Color _fillColor;
        private Color _strokeColor;
        /// <summary>
        /// Multiplies a load magnitude to give its drawn distance from the baseline; a load of 4 at
        /// _scale 0.5 sits 2 units out.
        /// </summary>
        private double _scale;
        /// <summary>
        /// Distance from the member to the baseline, multiplied by the size factor. Drawing can
        /// flip it from positive to negative, and it never flips back.
        /// </summary>
        private double _offset;
        private double _thick;
        private double _deltasize;
        private ArrowScalingType _arrowScalingType;
        public LineLoad(Point startPoint, Point endPoint, List<double> fxValues, List<double> fyValues, 
            int arrowsCount, ArrowType arrowType, LineLoadType lineLoadType, Color fillColor, Color strokeColor, double scale, double offset, 
            double thick, double deltasize, ArrowScalingType arrowScalingType)
        {
            _startPoint = startPoint;
            _endPoint = endPoint;
            _forceX = new Component(fxValues);
            _forceY = new Component(fyValues);
            _arrowsCount = arrowsCount;
            _arrowType = arrowType;
            _lineLoadType = lineLoadType;
            _fillColor = fillColor;
            _strokeColor = strokeColor;
            _scale = scale;
            _offset = offset;
            _thick = thick;
            _deltasize = deltasize;
            _arrowScalingType = arrowScalingType;
        }

        /// <summary>
        /// Draws nothing when drawing is null or when either scale factor is within 1e-6 of zero.
        /// This also keeps a zero size factor away from the draw helpers, which return null in that
        /// case.
        /// </summary>
        public void DrawSelf(DrawingGroup drawing, DrawingArgument argument)
        {
            var penScale = argument.PenScale;
            var sizeFactor = argument.SizeFactor;

            if (drawing == null || Maths.FuzzyCompare(penScale, 0, fuzzy) == 0 || Maths.FuzzyCompare(sizeFactor, 0, fuzzy) == 0)
            {
                return;
            }

            var geometryDrawing = new GeometryDrawing();
            geometryDrawing.Geometry = GetLineLoadGeoGroup(sizeFactor);
            geometryDrawing.Pen = new Pen(new SolidColorBrush(_strokeColor), _thick * penScale);
            geometryDrawing.Pen.DashStyle = DashHelper.CreateDashStyle(DashType.Solid);
            geometryDrawing.Brush = new SolidColorBrush(_fillColor);

            var drawingGroup = new DrawingGroup();
            drawingGroup.Children.Add(geometryDrawing);
            drawing.Children.Add(drawingGroup);
        }

        /// <summary>
        /// Builds the load geometry for the current _lineLoadType. When _forceX is empty, _forceY
        /// must hold at least one value, because its First.Value is read unconditionally.
        /// </summary>
        private GeometryGroup GetLineLoadGeoGroup(double dSizeFactor)
        {
            var geoGroup = new GeometryGroup();
            switch (_lineLoadType)
            {
                case LineLoadType.Local:
                    if (_forceX.Count == 0)
                    {
                        var ltVecLoadLine = _endPoint - _startPoint;
                        // (dy, -dx) is perpendicular to the member, so the load stands off the
                        // member whatever its slope.
                        var ltNormalVector = new Vector(ltVecLoadLine.Y, -ltVecLoadLine.X);

                        // A negative first value puts the drawing on the opposite side of the
                        // member.
                        if (Maths.FuzzyCompare(_forceY.First.Value, 0, fuzzy) == -1)
                        {
                            ltNormalVector.X *= -1;
                            ltNormalVector.Y *= -1;
                        }

                        if (_forceY.Count == 1)
                        {
                            geoGroup.Children.Add(DrawConstantLineLoad(_startPoint, _endPoint, ltVecLoadLine, ltNormalVector, _forceY.First.Value, dSizeFactor));
                        }
                        else
                        {
                            // When the first value is zero, the normal is not flipped. A negative
                            // second value instead moves the baseline to the negative side by
                            // making _offset negative.
                            if (Maths.FuzzyCompare(_forceY.First.Value, 0, fuzzy) == 0)
                            {
                                if (Maths.FuzzyCompare(_forceY.Second.Value, 0, fuzzy) == -1)
                                {
                                    if (Maths.FuzzyCompare(_offset, 0, fuzzy) == 1)
                                        _offset *= -1;
                                    
                                }
                            }

                            geoGroup.Children.Add(DrawTrapezoidalLineLoad(_startPoint, _endPoint, ltVecLoadLine, ltNormalVector, new Vector(0, 0), _forceY, dSizeFactor));
                        }
                    }
                    else
                    {
                        // Axial case: the load acts along the member. Only the first X value is
                        // used, drawn as arrows parallel to the member at a perpendicular offset.
                        var offsetHalfDeltaSize = 0.5 * _deltasize;
                        var deltaSize = _deltasize;

                        var lineDir = _endPoint - _startPoint;
                        var dir = new Vector(lineDir.Y, -lineDir.X); // Outward normal
                        Maths.Normalize(ref dir);
                        Maths.Normalize(ref lineDir);

                        // A negative axial load moves the arrows to the other side of the member
                        // by negating a positive _offset.
                        if (Maths.FuzzyCompare(_forceX.First.Value, 0, fuzzy) == -1)
                        {
                            if (Maths.FuzzyCompare(_offset, 0, fuzzy) == 1)
                                _offset *= -1;
                        }
                        
                        var ltOffStartPt = new Point(_startPoint.X + _offset * dSizeFactor * dir.X, _startPoint.Y + _offset * dSizeFactor * dir.Y);
                        // Arrow length is |Fx| × _scale along the member. For Fx = 2 and _scale =
                        // 3, each arrow is 6 long.
                        var ltOffEndPt = new Point(ltOffStartPt.X + Math.Abs(_forceX.First.Value) * _scale * lineDir.X, ltOffStartPt.Y + Math.Abs(_forceX.First.Value) * _scale * lineDir.Y);

                        // Swapping the ends makes a negative load's arrows point back toward the
                        // member start.
                        if (_forceX.First.Value < 0)
                        {
                            var ptTemp = new Point(ltOffStartPt.X, ltOffStartPt.Y);
                            ltOffStartPt = ltOffEndPt;
                            ltOffEndPt = ptTemp;
                        }
                        // This skips a zero-length arrow, which happens when the load or _scale is
                        // zero.
                        if (Maths.FuzzyCompare(ltOffStartPt.X, ltOffEndPt.X, fuzzy) != 0 || Maths.FuzzyCompare(ltOffStartPt.Y, ltOffEndPt.Y, fuzzy) != 0)
                        {
                            geoGroup.Children.Add(Arrow.GetArrow(ltOffStartPt, ltOffEndPt, deltaSize, offsetHalfDeltaSize, _thick, DashType.Solid, _arrowType, _fillColor, _strokeColor, ArrowScalingType.Length, dSizeFactor));
                        }
                        // The first arrow has already been added at this point, so a count of 0
                        // still leaves one arrow.
                        if (_arrowsCount == 0)
                        {
                            return geoGroup;
                        }

                        // The remaining arrows are stepped by length/_arrowsCount. For length 10
                        // and 4 arrows, the arrows start at 0, 2.5, 5 and 7.5 along the member.
                        var ltInterval = Maths.CalculateLength(_startPoint, _endPoint) / _arrowsCount;

                        for (var i = 0; i < _arrowsCount - 1; ++i)
                        {
                            ltOffStartPt.X += lineDir.X * ltInterval;
                            ltOffStartPt.Y += lineDir.Y * ltInterval;
                            ltOffEndPt.X += lineDir.X * ltInterval;
                            ltOffEndPt.Y += lineDir.Y * ltInterval;
                            if (Maths.FuzzyCompare(ltOffStartPt.X, ltOffEndPt.X, fuzzy) != 0 || Maths.FuzzyCompare(ltOffStartPt.Y, ltOffEndPt.Y, fuzzy) != 0)
                            {
                                geoGroup.Children.Add(Arrow.GetArrow(ltOffStartPt, ltOffEndPt, deltaSize, offsetHalfDeltaSize,
                                    _thick, DashType.Solid, _arrowType, _fillColor, _strokeColor, ArrowScalingType.Length, dSizeFactor));
                            }
                        }
                    }
                    break;
                case LineLoadType.Global:
                    if (_forceX.Count == 0)
                    {
                        var ltVecLoadLine = _endPoint - _startPoint;

                        // Global Y loads use the fixed direction (0,-1), whatever the member's
                        // slope. A negative first value turns it to (0,1).
                        var ltNormalVector = new Vector(0, -1);

                        if (Maths.FuzzyCompare(_forceY.First.Value, 0, fuzzy) == -1)
                        {
                            ltNormalVector.X *= -1;
                            ltNormalVector.Y *= -1;
                        }

                        if (_forceY.Count == 1)
                        {
                            geoGroup.Children.Add(DrawConstantLineLoad(_startPoint, _endPoint, 
                                ltVecLoadLine, ltNormalVector, _forceY.First.Value, dSizeFactor));
                        }
                        else
                        {
                            if (Maths.FuzzyCompare(_forceY.First.Value, 0, fuzzy) == 0)
                            {
                                if (Maths.FuzzyCompare(_forceY.Second.Value, 0, fuzzy) == -1)
                                {
                                    if (Maths.FuzzyCompare(_offset, 0, fuzzy) == 1)
                                        _offset *= -1;
                                }
                            }

                            // The same normal is passed as both the offset direction and the axis
                            // argument.
                            geoGroup.Children.Add(DrawTrapezoidalLineLoad(_startPoint, _endPoint,
                                ltVecLoadLine, ltNormalVector, ltNormalVector, _forceY, dSizeFactor));
                        }
                    }
                    else
                    {
                        var ltVecLoadLine = _endPoint - _startPoint;
                        // Global X loads use the fixed direction (-1,0), which a negative first
                        // value turns to (1,0).
                        var ltNormalVector = new Vector(-1, 0);

                        if (Maths.FuzzyCompare(_forceX.First.Value, 0, fuzzy) == -1)
                        {
                            ltNormalVector.X *= -1;
                            ltNormalVector.Y *= -1;
                        }

                        if (_forceX.Count == 1)
                        {
                            geoGroup.Children.Add(DrawConstantLineLoad(_startPoint, _endPoint, 
                                ltVecLoadLine, ltNormalVector, _forceX.First.Value, dSizeFactor));
                        }
                        else
                        {
                            if (Maths.FuzzyCompare(_forceX.First.Value, 0, fuzzy) == 0)
                            {
                                if (Maths.FuzzyCompare(_forceX.Second.Value, 0, fuzzy) == -1)
                                {
                                    if (Maths.FuzzyCompare(_offset, 0, fuzzy) == 1)
                                        _offset *= -1;
                                }
                            }

                            geoGroup.Children.Add(DrawTrapezoidalLineLoad(_startPoint, _endPoint,
                                ltVecLoadLine, ltNormalVector, ltNormalVector, _forceX, dSizeFactor));
                        }
                    }
                    break;
                // Projected loads are drawn over the member's extent along one axis only, at a
                // single level taken from the member's extreme coordinate.
                case LineLoadType.Projected:
                    if (_forceX.Count == 0)
                    {
                        // The member is flattened to its horizontal extent, so the load line is
                        // horizontal whatever the slope.
                        var ltVecLoadLine = new Vector(_endPoint.X - _startPoint.X, 0);
                        var ltNormalVector = new Vector(0, -1);

                        if (Maths.FuzzyCompare(_forceY.First.Value, 0, fuzzy) == -1)
                        {
                            ltNormalVector.X *= -1;
                            ltNormalVector.Y *= -1;
                        }

                        var ltStartPt = new Point(_startPoint.X, _startPoint.Y);
                        var ltEndPt = new Point(_endPoint.X, _endPoint.Y);

                        // Both endpoints move to one Y level: the larger Y when Maths.Clockwise is
                        // false and the smaller Y when it is true. The exception is two values
                        // with a zero first and a negative second, which reverses that choice.
                        if (_forceY.Count == 2)
                        {
                            if (Maths.FuzzyCompare(_forceY.First.Value, 0, fuzzy) == 0)
                            {
                                if (Maths.FuzzyCompare(_forceY.Second.Value, 0, fuzzy) == -1)
                                {
                                    if (Maths.Clockwise(ltVecLoadLine, ltNormalVector) == true)
                                    {
                                        var value = Math.Max(_startPoint.Y, _endPoint.Y);
                                        ltStartPt.Y = value;
                                        ltEndPt.Y = value;
                                    }
                                    else
                                    {
                                        var value = Math.Min(_startPoint.Y, _endPoint.Y);
                                        ltStartPt.Y = value;
                                        ltEndPt.Y = value;
                                    }
                                }
                                else
                                {
                                    if (Maths.Clockwise(ltVecLoadLine, ltNormalVector) == false)
                                    {
                                        var value = Math.Max(_startPoint.Y, _endPoint.Y);
                                        ltStartPt.Y = value;
                                        ltEndPt.Y = value;
                                    }
                                    else
                                    {
                                        var value = Math.Min(_startPoint.Y, _endPoint.Y);
                                        ltStartPt.Y = value;
                                        ltEndPt.Y = value;
                                    }
                                }
                            }
                            else
                            {
                                if (Maths.Clockwise(ltVecLoadLine, ltNormalVector) == false)
                                {
                                    var value = Math.Max(_startPoint.Y, _endPoint.Y);
                                    ltStartPt.Y = value;
                                    ltEndPt.Y = value;
                                }
                                else
                                {
                                    var value = Math.Min(_startPoint.Y, _endPoint.Y);
                                    ltStartPt.Y = value;
                                    ltEndPt.Y = value;
                                }
                            }
                        }
                        else
                        {
                            if (Maths.Clockwise(ltVecLoadLine, ltNormalVector) == false)
                            {
                                var value = Math.Max(_startPoint.Y, _endPoint.Y);
                                ltStartPt.Y = value;
                                ltEndPt.Y = value;
                            }
                            else
                            {
                                var value = Math.Min(_startPoint.Y, _endPoint.Y);
                                ltStartPt.Y = value;
                                ltEndPt.Y = value;
                            }
                        }

                        // These endpoints share one Y, so the constant and trapezoidal helpers
                        // measure the load's length as the horizontal extent alone.
                        if (_forceY.Count == 1)
                        {
                            geoGroup.Children.Add(DrawConstantLineLoad(ltStartPt, ltEndPt, 
                                ltVecLoadLine, ltNormalVector, _forceY.First.Value, dSizeFactor));
                        }
                        else
                        {
                            if (Maths.FuzzyCompare(_forceY.First.Value, 0, fuzzy) == 0)
                            {
                                if (Maths.FuzzyCompare(_forceY.Second.Value, 0, fuzzy) == -1)
                                {
                                    if (Maths.FuzzyCompare(_offset, 0, fuzzy) == 1)
                                        _offset *= -1;
                                }
                            }

                            geoGroup.Children.Add(DrawTrapezoidalLineLoad(ltStartPt, ltEndPt,
                                ltVecLoadLine, ltNormalVector, ltNormalVector, _forceY, dSizeFactor));
                        }
                    }
                    else
                    {
                        // This mirrors the horizontal case. The line becomes the member's vertical
                        // extent, the normal is (-1,0), and both endpoints move to the larger or
                        // smaller X under the same rule.
                        var ltVecLoadLine = new Vector(0, _endPoint.Y - _startPoint.Y);
                        var ltNormalVector = new Vector(-1, 0);

                        if (Maths.FuzzyCompare(_forceX.First.Value, 0, fuzzy) == -1)
                        {
                            ltNormalVector.X *= -1;
                            ltNormalVector.Y *= -1;
                        }

                        var ltStartPt = new Point(_startPoint.X, _startPoint.Y);
                        var ltEndPt = new Point(_endPoint.X, _endPoint.Y);

                        if (_forceX.Count == 2)
                        {
                            if (Maths.FuzzyCompare(_forceX.First.Value, 0, fuzzy) == 0)
                            {
                                if (Maths.FuzzyCompare(_forceX.Second.Value, 0, fuzzy) == -1)
                                {
                                    if (Maths.Clockwise(ltVecLoadLine, ltNormalVector) == true)
                                    {
                                        var value = Math.Max(_startPoint.X, _endPoint.X);
                                        ltStartPt.X = value;
                                        ltEndPt.X = value;
                                    }
                                    else
                                    {
                                        var value = Math.Min(_startPoint.X, _endPoint.X);
                                        ltStartPt.X = value;
                                        ltEndPt.X = value;
                                    }
                                }
                                else
                                {
                                    if (Maths.Clockwise(ltVecLoadLine, ltNormalVector) == false)
                                    {
                                        var value = Math.Max(_startPoint.X, _endPoint.X);
                                        ltStartPt.X = value;
                                        ltEndPt.X = value;

                                    }
                                    else
                                    {
                                        var value = Math.Min(_startPoint.X, _endPoint.X);
                                        ltStartPt.X = value;
                                        ltEndPt.X = value;
                                    }
                                }
                            }
                            else
                            {
                                if (Maths.Clockwise(ltVecLoadLine, ltNormalVector) == false)
                                {
                                    var value = Math.Max(_startPoint.X, _endPoint.X);
                                    ltStartPt.X = value;
                                    ltEndPt.X = value;
                                }
                                else
                                {
                                    var value = Math.Min(_startPoint.X, _endPoint.X);
                                    ltStartPt.X = value;
                                    ltEndPt.X = value;
                                }
                            }
                        }
                        else
                        {
                            if (Maths.Clockwise(ltVecLoadLine, ltNormalVector) == false)
                            {
                                var value = Math.Max(_startPoint.X, _endPoint.X);
                                ltStartPt.X = value;
                                ltEndPt.X = value;
                            }
                            else
                            {
                                var value = Math.Min(_startPoint.X, _endPoint.X);
                                ltStartPt.X = value;
                                ltEndPt.X = value;
                            }
                        }

                        if (_forceX.Count == 1)
                        {
                            geoGroup.Children.Add(DrawConstantLineLoad(ltStartPt, ltEndPt, 
                                ltVecLoadLine, ltNormalVector, _forceX.First.Value, dSizeFactor));
                        }
                        else
                        {
                            if (Maths.FuzzyCompare(_forceX.First.Value, 0, fuzzy) == 0)
                            {
                                if (Maths.FuzzyCompare(_forceX.Second.Value, 0, fuzzy) == -1)
                                {
                                    if (Maths.FuzzyCompare(_offset, 0, fuzzy) == 1)
                                        _offset *= -1;
                                }
                            }

                            geoGroup.Children.Add(DrawTrapezoidalLineLoad(ltStartPt, ltEndPt,
                                ltVecLoadLine, ltNormalVector, ltNormalVector, _forceX, dSizeFactor));
                        }
                    }
                    break;
            }

            return geoGroup;
        }

        /// <summary>
        /// Draws a uniform load. It adds the baseline, a parallel top line |dLoad| × _scale farther
        /// out, and _arrowsCount arrows running from the top line to the baseline, evenly spaced
        /// from start to end. vecOff and referenceLine are value copies, so normalising them leaves
        /// the caller's vectors unchanged.
        /// </summary>
        private GeometryGroup DrawConstantLineLoad(Point ptLineStart, Point ptLineEnd, Vector referenceLine, Vector vecOff, double dLoad, double dSizeFactor)
        {
            if (Maths.FuzzyCompare(dSizeFactor, 0, fuzzy) == 0)
            {
                return null;
            }

            var loadGeoGroup = new GeometryGroup();
            var offsetHalfDeltaSize = 0.5 * _deltasize;
            var deltaSize = _deltasize;
            Maths.Normalize(ref vecOff);
            // The baseline is the member line shifted _offset × dSizeFactor along the unit normal.
            var ltOffStartPt = new Point(ptLineStart.X + _offset * dSizeFactor * vecOff.X, ptLineStart.Y + _offset * dSizeFactor * vecOff.Y);
            var ltOffEndPt = new Point(ptLineEnd.X + _offset * dSizeFactor * vecOff.X, ptLineEnd.Y + _offset * dSizeFactor * vecOff.Y);

            loadGeoGroup.Children.Add(new LineGeometry(ltOffStartPt, ltOffEndPt));

            // The top line is the baseline shifted by the load's magnitude. The side it lies on
            // comes from vecOff, not from the sign of dLoad.
            ltOffStartPt.X += _scale * Math.Abs(dLoad) * vecOff.X;
            ltOffStartPt.Y += _scale * Math.Abs(dLoad) * vecOff.Y;
            ltOffEndPt.X += _scale * Math.Abs(dLoad) * vecOff.X;
            ltOffEndPt.Y += _scale * Math.Abs(dLoad) * vecOff.Y;

            loadGeoGroup.Children.Add(new LineGeometry(ltOffStartPt, ltOffEndPt));

            // ltOffEndPt is reset to the baseline start, so each arrow runs from a point on the
            // top line to the matching baseline point.
            ltOffEndPt.X = ptLineStart.X + _offset * dSizeFactor * vecOff.X;
            ltOffEndPt.Y = ptLineStart.Y + _offset * dSizeFactor * vecOff.Y;

            if (Maths.FuzzyCompare(ltOffStartPt.X, ltOffEndPt.X, fuzzy) != 0 || Maths.FuzzyCompare(ltOffStartPt.Y, ltOffEndPt.Y, fuzzy) != 0)
            {
                loadGeoGroup.Children.Add(Arrow.GetArrow(ltOffStartPt, ltOffEndPt, 
                    deltaSize, offsetHalfDeltaSize, _thick, DashType.Solid, _arrowType, _fillColor, _strokeColor, ArrowScalingType.Length, dSizeFactor));
            }

            Maths.Normalize(ref referenceLine);

            // With _arrowsCount - 1 steps, arrows fall on both ends. For length 6 and 4 arrows the
            // interval is 2, giving arrows at 0, 2, 4 and 6. A count of 1 gives an infinite
            // interval, but the loop does not run and only the first arrow is drawn.
            var lineInterval = Maths.CalculateLength(ptLineStart, ptLineEnd) / (_arrowsCount - 1);

            for (var i = 0; i < _arrowsCount - 1; i++)
            {
                ltOffStartPt.X += referenceLine.X * lineInterval;
                ltOffStartPt.Y += referenceLine.Y * lineInterval;
                ltOffEndPt.X += referenceLine.X * lineInterval;
                ltOffEndPt.Y += referenceLine.Y * lineInterval;

                if (Maths.FuzzyCompare(ltOffStartPt.X, ltOffEndPt.X, fuzzy) != 0 || Maths.FuzzyCompare(ltOffStartPt.Y, ltOffEndPt.Y, fuzzy) != 0)
                {
                    loadGeoGroup.Children.Add(Arrow.GetArrow(ltOffStartPt, ltOffEndPt, 
                        deltaSize, offsetHalfDeltaSize, _thick, DashType.Solid, _arrowType, _fillColor, _strokeColor, ArrowScalingType.Length, dSizeFactor));
                }
            }

            return loadGeoGroup;
        }

        /// <summary>
        /// Draws a linearly varying load. The top line runs from |first| × _scale at the start to
        /// the second value at the end, scaled the same way. Arrows join matching fractions of the
        /// top line and the baseline. When the two values have opposite signs, the end of the top
        /// line falls on the other side of the baseline.
        /// </summary>
        private GeometryGroup DrawTrapezoidalLineLoad(Point lineStartPoint, Point lineEndPoint, Vector vecOrgLine, Vector offsetDirection, Vector vecAxis, Component rgpLoad, double dSizeFactor)
        {
            if (Maths.FuzzyCompare(dSizeFactor, 0, fuzzy) == 0)
            {
                return null;
            }

            var loadGeoGroup = new GeometryGroup();
            var offsetHalfDeltaSize = 0.5 * _deltasize;
            var deltaSize = _deltasize;
            Maths.Normalize(ref offsetDirection);
            var ltOffStartPt = new Point(lineStartPoint.X + _offset * dSizeFactor * offsetDirection.X, lineStartPoint.Y + _offset * dSizeFactor * offsetDirection.Y);
            var ltOffEndPt = new Point(lineEndPoint.X + _offset * dSizeFactor * offsetDirection.X, lineEndPoint.Y + _offset * dSizeFactor * offsetDirection.Y);

            loadGeoGroup.Children.Add(new LineGeometry(ltOffStartPt, ltOffEndPt));

            // The start height uses |first|. Which side it falls on already comes from
            // offsetDirection, which callers flip when the first value is negative.
            ltOffStartPt.X = ltOffStartPt.X + _scale * Math.Abs(rgpLoad.First.Value) * offsetDirection.X;
            ltOffStartPt.Y = ltOffStartPt.Y + _scale * Math.Abs(rgpLoad.First.Value) * offsetDirection.Y;

            // sign is +1 when both values share a sign. When exactly one value is zero, it takes
            // the sign of the other value; otherwise (opposite signs) it is -1. Examples: (2,-3)
            // gives -1, so the end lies 3 × _scale below the baseline; (0,5) gives +1; (0,-4)
            // gives -1.
            int sign = Maths.FuzzyCompare(rgpLoad.First.Value * rgpLoad.Second.Value, 0, fuzzy) == 1 ? 1 : -1;

            if (sign == -1)
            {
                if (Maths.FuzzyCompare(rgpLoad.First.Value, 0, fuzzy) == 0)
                    sign = Maths.FuzzyCompare(rgpLoad.Second.Value, 0, fuzzy) == 1 ? 1 : -1;
                else if (Maths.FuzzyCompare(rgpLoad.Second.Value, 0, fuzzy) == 0)
                    sign = Maths.FuzzyCompare(rgpLoad.First.Value, 0, fuzzy) == 1 ? 1 : -1;
            }

            ltOffEndPt.X = ltOffEndPt.X + _scale * Math.Abs(rgpLoad.Second.Value) * offsetDirection.X * sign;
            ltOffEndPt.Y = ltOffEndPt.Y + _scale * Math.Abs(rgpLoad.Second.Value) * offsetDirection.Y * sign;


            loadGeoGroup.Children.Add(new LineGeometry(ltOffStartPt, ltOffEndPt));

            // This is the slanted top line's own direction and step, so top-line points advance
            // proportionally to the baseline points.
            var vecLoadLine = ltOffEndPt - ltOffStartPt;
            var lineInterval = Maths.CalculateLength(ltOffStartPt, ltOffEndPt) / (_arrowsCount - 1);

            // The walking baseline point starts at the baseline start, and the first arrow runs
            // from the top start to it.
            ltOffEndPt.X = lineStartPoint.X + _offset * dSizeFactor * offsetDirection.X;
            ltOffEndPt.Y = lineStartPoint.Y + _offset * dSizeFactor * offsetDirection.Y;

            if (Maths.FuzzyCompare(ltOffStartPt.X, ltOffEndPt.X, fuzzy) != 0 || Maths.FuzzyCompare(ltOffStartPt.Y, ltOffEndPt.Y, fuzzy) != 0)
            {
                // Only this first arrow uses the configured _arrowScalingType; every other arrow
                // uses ArrowScalingType.Length.
                loadGeoGroup.Children.Add(Arrow.GetArrow(ltOffStartPt, ltOffEndPt,
                    deltaSize, offsetHalfDeltaSize, _thick, DashType.Solid, _arrowType, _fillColor, _strokeColor, _arrowScalingType, dSizeFactor));
            }

            Maths.Normalize(ref vecOrgLine);
            Maths.Normalize(ref vecLoadLine);

            // Both lines are split into _arrowsCount - 1 equal steps. With 3 arrows, the arrows
            // sit at fractions 0, 0.5 and 1 of each line.
            var orgLineInterval = Maths.CalculateLength(lineStartPoint, lineEndPoint) / (_arrowsCount - 1);

            // Each pass moves the baseline point and the top-line point by one step each, keeping
            // them at the same fraction. An arrow is skipped where the two meet, which is where
            // the load is zero.
            for (var i = 1; i < _arrowsCount; i++)
            {
                ltOffEndPt.X += vecOrgLine.X * orgLineInterval;
                ltOffEndPt.Y += vecOrgLine.Y * orgLineInterval;
                ltOffStartPt.X += vecLoadLine.X * lineInterval;
                ltOffStartPt.Y += vecLoadLine.Y * lineInterval;

                if (Maths.FuzzyCompare(ltOffStartPt.X, ltOffEndPt.X, fuzzy) != 0 || Maths.FuzzyCompare(ltOffStartPt.Y, ltOffEndPt.Y, fuzzy) != 0)
                {
                    loadGeoGroup.Children.Add(Arrow.GetArrow(ltOffStartPt, ltOffEndPt, deltaSize, offsetHalfDeltaSize, 
                        _thick, DashType.Solid, _arrowType, _fillColor, _strokeColor, ArrowScalingType.Length, dSizeFactor));
                }
            }

            return loadGeoGroup;
        }

        /// <summary>
        /// Holds up to two values of one force component as nullable doubles. A missing entry stays
        /// null.
        /// </summary>
        private class Component
        {
            private double? _first;
            private double? _second;

            public double? First
            {
                get { return _first; }
                set { _first = value; }
            }

            public double? Second
            {
                get { return _second; }
                set { _second = value; }
            }

            public Component(List<double> values)
            {
                // Values beyond the second are ignored, and an empty list leaves both values null.
                if (values.Count > 0) First = values[0];
                if (values.Count > 1) Second = values[1];
            }
            /// <summary>
            /// Second is counted only when First is present, so Count is 0, 1 or 2.
            /// </summary>
            public int Count
            {
                get
                {
                    int count = 0;
                    if (First != null)
                    {
                        count++;
                        if (Second != null) count++;
                    }

                    return count;
                }
            }
        }
    }
}
