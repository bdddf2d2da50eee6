/*
 * Draws an open polyline through a list of points plus a marker symbol at a separate symbol
 * position. The marker is either a filled inverted triangle over three shrinking horizontal lines,
 * or a pyramid of six short dashes in three rows. DrawSelf always draws the polyline first, then
 * picks the marker by line type; any type other than Elevation falls back to the dashes. Marker
 * dimensions come from fixed values set in the constructor: a unit line length of 10 and a row
 * spacing of one eighth of it. Only stroke widths are multiplied by the pen scale.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace SolreVex.Grafix
{
    class PhreaticLine : IGrafix
    {
        /// <summary>
        /// Base length of one marker line before _size is applied. With _size 1 it gives
        /// _lineLength 10 and _spacing 1.25.
        /// </summary>
        private const double UnitLineLength = 10.0;

        private PhreaticLineType    _phreaticLineType;
        private List<Point>         _points;
        private Point               _symbolPos;  // the phreatic symbol position, which has some distance towards the top-left position(first position of polyline).
        private Color               _strokeColor;
        private Color               _fillColor;
        /// <summary>
        /// Multiplier on UnitLineLength; the constructor fixes it at 1.
        /// </summary>
        private double              _size;
        private double              _penWidth;
        private double              _lineLength;  // the length of unit line stick.
        private double              _spacing;     // the distant between unit lines.

        public PhreaticLine(List<Point> points, Point symbolPos, PhreaticLineType phreaticLineType, Color fillColor,Color strokeColor, double thick)
        {
            // The list reference is stored as is, so later edits the caller makes to that list
            // change what the next DrawSelf call draws.
            _points             = points;
            _symbolPos          = symbolPos;
            _phreaticLineType   = phreaticLineType;
            _fillColor          = fillColor;
            _strokeColor        = strokeColor;
            // we don't change thickness now.
            _penWidth           = thick;
            _size               = 1.0;
            _lineLength         = _size * UnitLineLength;
            // Marker rows are 10 / 8 = 1.25 units apart.
            _spacing            = _lineLength / 8;
        }

        /// <summary>
        /// Draws in a fixed order, polyline then marker, so the marker paints over the line
        /// wherever they overlap.
        /// </summary>
        public void DrawSelf(DrawingGroup drawing, DrawingArgument argument)
        {
            double dPenScale = argument.PenScale;
            double dSizeFactor = argument.SizeFactor;

            DrawLinePath(drawing, dPenScale, dSizeFactor);

            // Dashed and any unlisted type share the default branch.
            switch (_phreaticLineType)
            {
                case PhreaticLineType.Elevation:
                    {
                        DrawElevation(drawing, dPenScale, dSizeFactor);
                        break;
                    }
                case PhreaticLineType.Dashed:
                default:
                    {
                        DrawDashes(drawing, dPenScale, dSizeFactor);
                        break;
                    }
            }
        }

        // drawing the beautiful elevation symbol of top-left of polygon
        private void DrawElevation(DrawingGroup drawing, double dPenScale, double dSizeFactor)
        {
            // fill a special color.

            double symbolLength = _lineLength * 2 / 3; // the length of symbol.
            // The symbol length is 10 * 2/3 ≈ 6.67. addpos sits sin(60°) * 6.67 ≈ 5.77 units
            // toward smaller Y, and the base corners lie 3.33 to either side of it. This makes an
            // equilateral triangle with its apex on _symbolPos. With _symbolPos at (0,0), the
            // corners are about (-3.33,-5.77) and (3.33,-5.77).
            Point addpos = new Point(_symbolPos.X, _symbolPos.Y - Math.Sin(Math.PI / 3) * symbolLength);
            Point[] trianglePts = new Point[]
            {
                _symbolPos,
                addpos - new Vector(symbolLength / 2,0),
                addpos + new Vector(symbolLength / 2,0),
            };
            PathFigure trianglePath = new PathFigure();
            trianglePath.IsClosed = true;
            trianglePath.StartPoint = trianglePts[0];
            trianglePath.Segments.Add(new LineSegment(trianglePts[1], true));
            trianglePath.Segments.Add(new LineSegment(trianglePts[2], true));
            PathGeometry pgTriangle = new PathGeometry();
            pgTriangle.Figures.Add(trianglePath);
            GeometryGroup triangleGroup = new GeometryGroup();
            triangleGroup.Children.Add(pgTriangle);
            GeometryDrawing triangleDrawing = new GeometryDrawing();
            triangleDrawing.Geometry = triangleGroup;
            // Only the triangle gets the fill brush; the three lines are stroke only.
            triangleDrawing.Brush = new SolidColorBrush(_fillColor);
            triangleDrawing.Pen = new Pen(new SolidColorBrush(_strokeColor), _penWidth * dPenScale);
            drawing.Children.Add(triangleDrawing);

            // All three lines share one geometry and one pen. Each is half the width of the one
            // before (10, 5, then 2.5 units), and they sit at Y offsets of +1.25, +2.5 and +3.75
            // from the apex.
            PathGeometry pathGeometry = new PathGeometry();

            // draw the uppper line
            // the outer line.
            Point line1Start = _symbolPos + new Vector(-_lineLength / 2, _spacing);
            Point line1End = _symbolPos + new Vector(_lineLength / 2, _spacing);
            PathFigure linePath1 = new PathFigure();
            linePath1.IsClosed = false;
            linePath1.StartPoint = line1Start;
            linePath1.Segments.Add(new LineSegment(line1End, true));
            pathGeometry.Figures.Add(linePath1);

            // the inner line.
            Point line11Start = _symbolPos + new Vector(-_lineLength / 4, _spacing * 2);
            Point line11End = _symbolPos + new Vector(_lineLength / 4, _spacing * 2);
            PathFigure linePath11 = new PathFigure();
            linePath11.IsClosed = false;
            linePath11.StartPoint = line11Start;
            linePath11.Segments.Add(new LineSegment(line11End, true));
            pathGeometry.Figures.Add(linePath11);

            Point line12Start = _symbolPos + new Vector(-_lineLength / 8, _spacing * 3);
            Point line12End = _symbolPos + new Vector(_lineLength / 8, _spacing * 3);
            PathFigure linePath12 = new PathFigure();
            linePath12.IsClosed = false;
            linePath12.StartPoint = line12Start;
            linePath12.Segments.Add(new LineSegment(line12End, true));
            pathGeometry.Figures.Add(linePath12);

            GeometryGroup lineGroup = new GeometryGroup();
            lineGroup.Children.Add(pathGeometry);
            GeometryDrawing lineDrawing = new GeometryDrawing();
            lineDrawing.Geometry = lineGroup;
            lineDrawing.Pen = new Pen(new SolidColorBrush(_strokeColor), _penWidth * dPenScale);
            drawing.Children.Add(lineDrawing);
        }

        // only dashed line.
        private void DrawDashes(DrawingGroup drawing, double dPenScale, double dSizeFactor)
        {
            // Each dash is 10 / 4 = 2.5 units long, and the gaps equal the row spacing of 1.25.
            // The three rows sit at Y offsets of 1.25, 2.5 and 3.75 and hold three, two and one
            // dash, each row centered on the symbol's X.
            double size = _lineLength / 4;

            PathGeometry pathGeometry = new PathGeometry();

            #region draw unit lines

            // 1st.
            Point start1 = _symbolPos - new Vector(size * 3 / 2 + _spacing, -_spacing);
            // Subtracting a vector whose Y is negative moves the point toward larger Y. With size
            // 2.5 and spacing 1.25, start1 is (x - 5, y + 1.25) and end1 is (x - 2.5, y + 1.25).
            Point end1 = _symbolPos - new Vector(size / 2 + _spacing, -_spacing);
            PathFigure linePath1 = new PathFigure();
            linePath1.IsClosed = false;
            linePath1.StartPoint = start1;
            linePath1.Segments.Add(new LineSegment(end1, true));
            pathGeometry.Figures.Add(linePath1);

            // 2nd.
            Point start2 = _symbolPos + new Vector(-size / 2, _spacing);
            // The middle dash of the first row spans x - 1.25 to x + 1.25, which leaves a 1.25 gap
            // to each neighbor.
            Point end2 = _symbolPos + new Vector(size / 2, _spacing);
            PathFigure linePath2 = new PathFigure();
            linePath2.IsClosed = false;
            linePath2.StartPoint = start2;
            linePath2.Segments.Add(new LineSegment(end2, true));
            pathGeometry.Figures.Add(linePath2);

            // 3rd.
            Point start3 = _symbolPos + new Vector(size / 2 + _spacing, _spacing);
            // Mirrors the first dash on the right side, spanning x + 2.5 to x + 5.
            Point end3 = _symbolPos + new Vector(size * 3 / 2 + _spacing, _spacing);
            PathFigure linePath3 = new PathFigure();
            linePath3.IsClosed = false;
            linePath3.StartPoint = start3;
            linePath3.Segments.Add(new LineSegment(end3, true));
            pathGeometry.Figures.Add(linePath3);

            // 4rd.
            Point start4 = _symbolPos - new Vector(size + _spacing / 2, -_spacing * 2);
            // Second row: the dashes run from x - 3.125 to x - 0.625 and from x + 0.625 to x +
            // 3.125, so the 1.25 gap between them is centered on x.
            Point end4 = _symbolPos - new Vector(_spacing / 2, -_spacing * 2);
            PathFigure linePath4 = new PathFigure();
            linePath4.IsClosed = false;
            linePath4.StartPoint = start4;
            linePath4.Segments.Add(new LineSegment(end4, true));
            pathGeometry.Figures.Add(linePath4);

            // 5rd
            Point start5 = _symbolPos + new Vector(_spacing / 2, _spacing * 2);
            Point end5 = _symbolPos + new Vector(size + _spacing / 2, _spacing * 2);
            PathFigure linePath5 = new PathFigure();
            linePath5.IsClosed = false;
            linePath5.StartPoint = start5;
            linePath5.Segments.Add(new LineSegment(end5, true));
            pathGeometry.Figures.Add(linePath5);

            // 6rd
            Point start6 = _symbolPos + new Vector(-size / 2, _spacing * 3);
            // Third row: a single dash from x - 1.25 to x + 1.25, directly under the middle dash
            // of the first row.
            Point end6 = _symbolPos + new Vector(size / 2, _spacing * 3);
            PathFigure linePath6 = new PathFigure();
            linePath6.IsClosed = false;
            linePath6.StartPoint = start6;
            linePath6.Segments.Add(new LineSegment(end6, true));
            pathGeometry.Figures.Add(linePath6);

            #endregion

            GeometryGroup lineGroup = new GeometryGroup();

            lineGroup.Children.Add(pathGeometry);
            GeometryDrawing lineDrawing = new GeometryDrawing();
            lineDrawing.Geometry = lineGroup;
            lineDrawing.Pen = new Pen(new SolidColorBrush(_strokeColor), _penWidth * dPenScale);
            drawing.Children.Add(lineDrawing);
        }

        /// <summary>
        /// Builds one open figure that starts at the first point and adds a straight segment to
        /// each following point in list order. An empty list draws nothing, and a single point
        /// yields a figure with no segments.
        /// </summary>
        private void DrawLinePath(DrawingGroup drawing, double dPenScale, double dSizeFactor)
        {
            if (_points.Count == 0)
                return;

            PathFigure linePath = new PathFigure();
            linePath.IsClosed = false;
            linePath.StartPoint = _points[0];

            for (int i = 1; i < _points.Count; i++)
            {
                linePath.Segments.Add(new LineSegment(_points[i],true));
            }

            PathGeometry pgLine = new PathGeometry();
            pgLine.Figures.Add(linePath);
            GeometryGroup lineGroup = new GeometryGroup();
            lineGroup.Children.Add(pgLine);
            GeometryDrawing lineDrawing = new GeometryDrawing();
            lineDrawing.Geometry = lineGroup;
            lineDrawing.Pen = new Pen(new SolidColorBrush(_strokeColor), _penWidth * dPenScale);
            drawing.Children.Add(lineDrawing);
        }

    }
}
