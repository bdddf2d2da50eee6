/*
 * Renders a closed polygon with optional rounded corners into a WPF DrawingGroup, then aligns and
 * draws labels at its vertices and edges. DrawSelf matches the fillet list to the point count. It
 * has GetLinePath build the outline from RoundAngle's tangent points and fills it with a hatch
 * brush or a solid colour. For labels it builds a scaled copy of the polygon in BuildRegion.
 * PointTextDirection and LineTextDirection then choose each label's alignment through
 * TextDirection's inside test. TextMatrix should be set before DrawSelf, since its value rotates
 * every label.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace SolreVex.Grafix
{
	class Polygon : IGrafix
	{
		/// <summary>
		/// Lists are kept by reference. DrawSelf resizes the fillet list and writes text entries
		/// back, so the caller's lists change too.
		/// </summary>
		public Polygon(double thick, DashType linePattern, Color fillColor, Color strokeColor, List<Point> points, List<double> fillets, List<Text> pointTexts, List<Text> lineTexts, Hatch hatch)
		{
			_thick = thick;
			_pattern = linePattern;
			_fillColor = fillColor;
			_strokeColor = strokeColor;
			_points = points;
			_fillets = fillets;
			_pointTexts = pointTexts;
			_lineTexts = lineTexts;
			this._hatch = hatch;
		}

		public Matrix TextMatrix
		{
			set { _textMatrix = value; }
		}
		public void DrawSelf(DrawingGroup drawing, DrawingArgument argument)
		{
			var penScale = argument.PenScale;
			var sizeFactor = argument.SizeFactor;
			// 调整圆滑处理的值
			var ptCount = _points.Count;
			var filletsCount = _fillets.Count;
			// GetLinePath needs one radius per vertex: missing radii become 0 (a sharp corner) and
			// extras are dropped, so 4 points with fillets {2} give {2,0,0,0}.
			if (ptCount > filletsCount)
				for (var i = filletsCount; i < ptCount; i++)
					_fillets.Add(0);
			if (ptCount < filletsCount)
				_fillets.RemoveRange(ptCount, filletsCount - ptCount);

			var geometry = new PathGeometry();
			geometry.FillRule = FillRule.Nonzero;
			GetLinePath(ref geometry, _points, _fillets);
			var geometryGroup = new GeometryGroup();
			geometryGroup.Children.Add(geometry);

			var gDrawing = new GeometryDrawing();
			gDrawing.Geometry = geometryGroup;
			if (_hatch != null)
				gDrawing.Brush = _hatch.CreateBrush(penScale, sizeFactor);
			else
				gDrawing.Brush = new SolidColorBrush(_fillColor);
			// Stroke width follows the pen scale, and dashed patterns use flat dash caps.
			gDrawing.Pen = new Pen(new SolidColorBrush(_strokeColor), _thick * penScale);
			gDrawing.Pen.DashStyle = DashHelper.CreateDashStyle(_pattern);
			if (_pattern != DashType.Solid)
				gDrawing.Pen.DashCap = PenLineCap.Flat;
			drawing.Children.Add(gDrawing);

			// 绘制文本
			if (_pointTexts.Count == 0 && _lineTexts.Count == 0)
				return;

			var polyCount = _points.Count;
			var polyPoints = new Point[polyCount];
			for (var i = 0; i < polyCount; i++)
				polyPoints[i] = _points[i];

			// The reference length is the shortest edge, including the closing edge from the last
			// point back to the first.
			var length = (polyPoints[0] - polyPoints[polyCount - 1]).Length;
			for (var i = 0; i < polyCount - 1; i++)
			{
				var dLength = (polyPoints[i] - polyPoints[i + 1]).Length;
				if (Maths.FuzzyCompare(length, dLength) > 0)
					length = dLength;
			}
			var scale = 1.0;
			// When the shortest edge is under 100 (log10 below 2), the label tests are scaled so
			// that edge measures 100. A shortest edge of 4 gives scale 25 and precision 10, while
			// a shortest edge of 250 keeps scale 1 and precision 25.
			if (Maths.FuzzyCompare(Math.Log10(length), 2) < 0)
				scale = 100 / length;

			var region = BuildRegion(polyPoints, scale);
			var precision = (length * scale) / 10;
			for (int i = 0; i < polyCount; i++) // 计算文字朝向
			{
				var p0 = new Point(); // 坐标原点
				var p1 = new Point(); // 前一点
				var p2 = new Point(); // 后一点
				var pos = new Point();
				// Neighbours wrap: vertex 0 takes the last point as previous, and the last vertex
				// takes point 0 as next. The neighbours are scaled to match the region, but pos,
				// the midpoint of the edge from i to the following vertex, stays unscaled because
				// it is the label's drawn position.
				if (i == 0)
				{
					p0 = new Point(polyPoints[0].X * scale, polyPoints[0].Y * scale);
					p1 = new Point(polyPoints[polyCount - 1].X * scale, polyPoints[polyCount - 1].Y * scale);
					p2 = new Point(polyPoints[1].X * scale, polyPoints[1].Y * scale);
					pos = new Point((polyPoints[0].X + polyPoints[1].X) / 2, (polyPoints[0].Y + polyPoints[1].Y) / 2);
				}
				else if (i == polyCount - 1)
				{
					p0 = new Point(polyPoints[polyCount - 1].X * scale, polyPoints[polyCount - 1].Y * scale);
					p1 = new Point(polyPoints[polyCount - 2].X * scale, polyPoints[polyCount - 2].Y * scale);
					p2 = new Point(polyPoints[0].X * scale, polyPoints[0].Y * scale);
					pos = new Point((polyPoints[polyCount - 1].X + polyPoints[0].X) / 2, (polyPoints[polyCount - 1].Y + polyPoints[0].Y) / 2);
				}
				else
				{
					p0 = new Point(polyPoints[i].X * scale, polyPoints[i].Y * scale);
					p1 = new Point(polyPoints[i - 1].X * scale, polyPoints[i - 1].Y * scale);
					p2 = new Point(polyPoints[i + 1].X * scale, polyPoints[i + 1].Y * scale);
					pos = new Point((polyPoints[i].X + polyPoints[i + 1].X) / 2, (polyPoints[i].Y + polyPoints[i + 1].Y) / 2);
				}
				// Alignment is set only when the list has exactly one label per vertex. Otherwise
				// labels keep their current alignment but are still drawn below.
				if (_pointTexts.Count != 0 && _points.Count == _pointTexts.Count)
				{
					var tx = _pointTexts[i];
					PointTextDirection(p0, p1, p2, region, ref tx, precision);
					_pointTexts[i] = tx;
				}
					
				if (_lineTexts.Count != 0 && _points.Count == _lineTexts.Count)
				{
					var tx = _lineTexts[i];
					LineTextDirection(p0, p2, region, ref tx, precision);
					tx.Position = pos;
					_lineTexts[i] = tx;
				}
					
			}
			var angle = 0.0;
			_ = _textMatrix;
			// One angle taken from the text matrix rotates every point and line label.
			angle = CalculateRotateAngle(_textMatrix);
			for (var i = 0; i < _pointTexts.Count; i++)
			{
				var text = _pointTexts[i];
				text.CenterRotationAngle = angle;
				text.DrawSelf(drawing, argument);
			}
			for (var i = 0; i < _lineTexts.Count; i++)
			{
				var text = _lineTexts[i];
				text.CenterRotationAngle = angle;
				text.DrawSelf(drawing, argument);
			}
		}
		/// <summary>
		/// Builds an unstroked, closed copy of the polygon without fillets, with every coordinate
		/// multiplied by scale, used only for FillContains tests.
		/// </summary>
		private PathGeometry BuildRegion(Point[] polygonPoints, double scale)
		{
			var figure = new PathFigure();
			figure.IsClosed = true;
			figure.StartPoint = new Point(polygonPoints[0].X * scale, polygonPoints[0].Y * scale);
			for (var i = 1; i < _points.Count; i++)
				figure.Segments.Add(new LineSegment(new Point(polygonPoints[i].X * scale, polygonPoints[i].Y * scale), false));
			var geometry = new PathGeometry
			{
				Figures = { figure }
			};
			return geometry;
		}

		/// <summary>
		/// Finds where a fillet of the given radius touches both edges at points[1], and which way
		/// its arc turns. The tangent distance is radius / tan(angle/2), so a 90° corner with
		/// radius 10 gives 10. If that distance exceeds either edge, the outputs keep the caller's
		/// preset values. Collinear edges or an exception put both points on the vertex.
		/// </summary>
		private void RoundAngle(Point[] points, double radius, ref Point startPoint, ref Point endPoint, ref SweepDirection dirSweep)
		{
			try
			{
				// 求出两点向量
				var vecLine1 = points[0] - points[1];
				var vecLine2 = points[2] - points[1];

				var langle = Math.Abs(Vector.AngleBetween(vecLine1, vecLine2));
				if (Maths.FuzzyCompare(langle, 180.0) == 0 || Maths.FuzzyCompare(langle, 0.0) == 0)
				{
					radius = 0;

					startPoint = endPoint = points[1];
					return;
				}

				var fAngleInRadians = langle * Math.PI / 180.0;
				var fD = radius / Math.Tan(fAngleInRadians / 2.0);
				var fLineLength = vecLine1.Length;
				var e = vecLine2.Length;
				if (Maths.FuzzyCompare(fD, fLineLength) <= 0
				    && Maths.FuzzyCompare(fD, e) <= 0)
				{
					startPoint = points[1] + vecLine1 / fLineLength * fD;
					endPoint = points[1] + vecLine2 / e * fD;
					// The first edge's normal, scaled to the radius, leads from the start tangent
					// point to a candidate centre on one side. The side whose point lies exactly
					// radius away from the end tangent point becomes the centre, and the cross
					// product around it gives the sweep.
					var bisection = new Vector(0.0, 0.0);
					// 求出角平分线
					bisection.X = points[0].Y - points[1].Y;
					bisection.Y = points[1].X - points[0].X;
					bisection.Normalize();
					bisection *= radius;
					var tPlength = (startPoint + bisection - endPoint).Length;
					var radiusDeviation = Math.Abs(tPlength - radius);
					var pointf3 = new Point();
					if (Maths.FuzzyCompare(radiusDeviation, 0.0) == 0)
						// 求出圆心
						pointf3 = startPoint + bisection;
					else
						pointf3 = startPoint - bisection;
					// 获取绘画方向
					if (Vector.CrossProduct(endPoint - pointf3, startPoint - pointf3) > 0)
						dirSweep = SweepDirection.Counterclockwise;
					else
						dirSweep = SweepDirection.Clockwise;

				}
			}
			catch
			{
				startPoint = endPoint = points[1];
				radius = 0;
			}
		}
		/// <summary>
		/// Builds one closed figure. From vertex 0's start point, each vertex adds an arc to its
		/// end point and then a line to the next vertex's start point, wrapping back to vertex 0.
		/// Sharp corners have both points on the vertex, so their arc has no length.
		/// </summary>
		private void GetLinePath(ref PathGeometry path, List<Point> points, List<double> radii)
		{
			var count = points.Count;
			if (count == 0)
				return;
			var StartPoints = new Point[count];
			var EndPoints = new Point[count];
			var sweepDirections = new SweepDirection[count];
			for (var i = 0; i < count; i++)
				if (Maths.FuzzyCompare(radii[i], 0) == 0)
					StartPoints[i] = EndPoints[i] = points[i];
				else
				{
					Point[] points1 =
					{
						i == 0 ? points[count - 1] : points[i - 1],
						points[i],
						i == count - 1 ? points[0] : points[i + 1]
					};
					// Presetting both points to the vertex matters, because RoundAngle leaves them
					// unchanged when the fillet does not fit the edges.
					StartPoints[i] = EndPoints[i] = points1[1];
					RoundAngle(points1, radii[i], ref StartPoints[i], ref EndPoints[i],
						ref sweepDirections[i]);
				}
			var pathFigure = new PathFigure();
			pathFigure.IsClosed = true;
			pathFigure.StartPoint = StartPoints[0];
			for (var j = 0; j < count; j++)
			{
				pathFigure.Segments.Add(new ArcSegment(EndPoints[j], new Size(radii[j], radii[j]), 0, false,
					sweepDirections[j], true));
				pathFigure.Segments.Add(new LineSegment(StartPoints[(j + 1) % count], true));
			}
			path.Figures.Add(pathFigure);
		}
		//point0以及两边的点
		private void PointTextDirection(Point p0, Point p1, Point p2, PathGeometry graph, ref Text text, double precision)
		{
			// The mean of the unit vectors to both neighbours points along the corner's bisector.
			// If the neighbours are exactly opposite, that mean is zero and the swapped components
			// of the first unit vector are used instead. The probe point sits precision units
			// along this direction.
			var vec1 = p1 - p0;
			var vec2 = p2 - p0;
			vec1.Normalize();
			vec2.Normalize();
			var vecDirection = (vec1 + vec2) / 2;
			if (Maths.FuzzyCompare(vecDirection.Length, 0) != 0)
				vecDirection.Normalize();
			if (Maths.FuzzyCompare(vecDirection.X, 0) == 0 && Maths.FuzzyCompare(vecDirection.Y, 0) == 0)
			{
				vecDirection.X = vec1.Y;
				vecDirection.Y = vec1.X;
			}
			var testPoint = p0 + precision * vecDirection;
			TextDirection(ref text, vecDirection, testPoint, graph);
		}
		//两点
		private void LineTextDirection(Point p1, Point p2, PathGeometry graph, ref Text text, double precision)
		{
			// The direction is the edge rotated by 90°: p1 (0,0) and p2 (10,0) give (0,-1), so
			// with precision 10 the probe is (5,-10).
			var tPosition = new Point((p1.X + p2.X) / 2, (p1.Y + p2.Y) / 2);
			var vecDirection = new Vector(p2.Y - p1.Y, p1.X - p2.X);
			vecDirection.Normalize();
			var tPoint = tPosition + vecDirection * precision;
			TextDirection(ref text, vecDirection, tPoint, graph);
		}
		/// <summary>
		/// Sorts the direction into eight cases, the four axis directions and the four quadrants,
		/// each compared with fuzzy tolerance. Each case flips the alignment by whether the probe
		/// lies inside the region: direction (1,0) gives RightCentreY inside and LeftCentreY
		/// outside. A zero direction changes nothing.
		/// </summary>
		private void TextDirection(ref Text text, Vector vecDirection, Point testPoint, PathGeometry graph)
		{
			//确定文本位置
			if (Maths.FuzzyCompare(vecDirection.Y, 0) == 0 && Maths.FuzzyCompare(vecDirection.X, 0) > 0)
			{
				if (graph.FillContains(testPoint))
					text.Alignment = Alignment.RightCentreY;
				else
					text.Alignment = Alignment.LeftCentreY;
			}
			else if (Maths.FuzzyCompare(vecDirection.Y, 0) == 0 && Maths.FuzzyCompare(vecDirection.X, 0) < 0)
			{
				if (graph.FillContains(testPoint))
					text.Alignment = Alignment.LeftCentreY;
				else
					text.Alignment = Alignment.RightCentreY;
			}
			else if (Maths.FuzzyCompare(vecDirection.X, 0) == 0 && Maths.FuzzyCompare(vecDirection.Y, 0) > 0)
			{
				if (graph.FillContains(testPoint))
					text.Alignment = Alignment.CentreXBottom;
				else
					text.Alignment = Alignment.CentreXTop;
			}
			else if (Maths.FuzzyCompare(vecDirection.X, 0) == 0 && Maths.FuzzyCompare(vecDirection.Y, 0) < 0)
			{
				if (graph.FillContains(testPoint))
					text.Alignment = Alignment.CentreXTop;
				else
					text.Alignment = Alignment.CentreXBottom;
			}
			else if (Maths.FuzzyCompare(vecDirection.X, 0) > 0 && Maths.FuzzyCompare(vecDirection.Y, 0) > 0)
			{
				if (graph.FillContains((testPoint)))
					text.Alignment = Alignment.RightBottom;
				else
					text.Alignment = Alignment.LeftTop;
			}
			else if (Maths.FuzzyCompare(vecDirection.X, 0) < 0 && Maths.FuzzyCompare(vecDirection.Y, 0) > 0)
			{
				if (graph.FillContains((testPoint)))

					text.Alignment = Alignment.LeftBottom;
				else
					text.Alignment = Alignment.RightTop;
			}
			else if (Maths.FuzzyCompare(vecDirection.X, 0) > 0 && Maths.FuzzyCompare(vecDirection.Y, 0) < 0)
			{
				if (graph.FillContains((testPoint)))

					text.Alignment = Alignment.RightTop;
				else
					text.Alignment = Alignment.LeftBottom;
			}
			else if (Maths.FuzzyCompare(vecDirection.X, 0) < 0 && Maths.FuzzyCompare(vecDirection.Y, 0) < 0)
			{
				if (graph.FillContains((testPoint)))
					text.Alignment = Alignment.LeftTop;
				else
					text.Alignment = Alignment.RightBottom;
			}
			else
				return;
		}
		/// <summary>
		/// Returns the signed angle in degrees from the x axis to the transformed unit x vector.
		/// Transforming both points cancels any translation, and a 90° rotation gives 90.
		/// </summary>
		private double CalculateRotateAngle(Matrix matrix)
		{
			var pointf = new Point(0, 0);
			var p = new Point(1, 0);
			var tPointf = matrix.Transform(pointf);
			var tP = matrix.Transform(p);
			var matrixV = p - pointf;
			var v = (tP - tPointf);
			var angle = Vector.AngleBetween(matrixV, v);
			return angle;
		}

		private double _thick;
		private DashType _pattern;
		private Color _fillColor;
		private Color _strokeColor;
		private List<Point> _points;
		private List<double> _fillets;
		private List<Text> _pointTexts;
		private List<Text> _lineTexts;
		private Hatch _hatch;
		private Matrix _textMatrix;
	}
}
