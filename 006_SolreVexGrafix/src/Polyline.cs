/*
 * Draws an open polyline into a WPF DrawingGroup in one of three forms chosen by Shape: straight
 * segments, segments with rounded corners, or a filled band OutlineSize wide around the path. The
 * rounded forms share GetLinePath, which asks RoundAngle for each vertex's tangent points and arc
 * direction. They also share DrawLinePath, which strings those arcs and lines into a figure. The
 * band form offsets every edge to both sides with Offset and joins the offset edges at their
 * intersections. It then widens or narrows each fillet per side and walks one side forward and the
 * other back to close the shape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace SolreVex.Grafix
{
	class Polyline : IGrafix
	{
		private double Thick { get; set; }
		private DashType Pattern { get; set; }
		private Color Stroke { get; set; }
		private Color Fill { get; set; }
		protected List<Point> Points { get; set; }
		private List<double> Fillets { get; set; }
		private PolyLineShape Shape { get; set; }
		private double OutlineSize { get; set; }
		private Hatch Hatch { get; set; }

		/// <summary>
		/// Lists are kept by reference, and DrawSelf resizes Fillets in place.
		/// </summary>
		public Polyline(double thick, DashType pattern, Color stroke, Color fill, List<Point> points, List<double> fillets, PolyLineShape shape, double outlineSize, Hatch hatch)
		{
			Thick = thick;
			Pattern = pattern;
			Stroke = stroke;
			Fill = fill;
			Points = points;
			Fillets = fillets;
			Shape = shape;
			OutlineSize = outlineSize;
			Hatch = hatch;
		}

		/// <summary>
		/// For each edge from i to i+1, wrapping from the last point to the first, shifts both ends
		/// by half of OutlineSize along the edge normal: left subtracts it, right adds it. An edge
		/// (0,0)-(10,0) with OutlineSize 4 has v = (0,2), so the left start is (0,-2) and the right
		/// start is (0,2). Zero-length edges write nothing.
		/// </summary>
		private void Offset(List<Point> points, Point[] leftStartPoints, Point[] leftEndPoints,
			Point[] rightStartPoints, Point[] rightEndPoints)
		{
			int count = points.Count;
			for (int i = 0; i < count; i++)
			{
				var next = (i + 1) % count;
				Point p0 = points[i];
				Point p1 = points[next];
				Vector v = new Vector(p0.Y - p1.Y, p1.X - p0.X);
				if (Maths.FuzzyCompare(v.Length, 0) != 0)
				{
					v.Normalize();
					v *= 0.5 * OutlineSize;
					leftStartPoints[i] = points[i] - v;
					leftEndPoints[next] = points[next] - v;
					rightStartPoints[i] = points[i] + v;
					rightEndPoints[next] = points[next] + v;
				}
			}
		}

		/// <summary>
		/// Every path assigns start and end. Zero-length or collinear edges and exceptions put both
		/// on the vertex.
		/// </summary>
		private void RoundAngle(Point[] points, double radius, ref Point start, ref Point end, ref SweepDirection sweepDir)
		{
			try
			{
				// 求出两点向量
				var vecLine1 = points[0] - points[1];
				var vecLine2 = points[2] - points[1];

				var angle = Math.Abs(Vector.AngleBetween(vecLine1, vecLine2));
				// Returns with start and end at the vertex itself when an adjacent edge has
				// zero length.
				if (Maths.FuzzyCompare(vecLine1.Length, 0) == 0
				    || Maths.FuzzyCompare(vecLine2.Length, 0) == 0)
				{
					start = points[1];
					end = points[1];
					return;
				}
				if (Maths.FuzzyCompare(angle, 180.0) == 0 ||
				    Maths.FuzzyCompare(angle, 0.0) == 0)
				{
					radius = 0;
					start = points[1];
					end = points[1];
					return;
				}

				var theta = angle * Math.PI / 180.0;
				var trimLength = radius / Math.Tan(theta / 2.0);
				var length1 = vecLine1.Length;
				var length2 = vecLine2.Length;
				// A fillet too big for an edge is shrunk to fit the shorter edge. At 90° with
				// radius 10 and edges 6 and 20, the trim of 10 exceeds 6, so the trim becomes 6
				// and the radius 6 × tan 45° = 6.
				if (Maths.FuzzyCompare(length1, trimLength) <= 0 || Maths.FuzzyCompare(length2, trimLength) <= 0)
				{
					trimLength = Maths.FuzzyCompare(length1, length2) < 0 ? length1 : length2;
					radius = trimLength * Math.Tan(theta / 2.0);
				}

				start = points[1] + vecLine1 / length1 * trimLength;
				end = points[1] + vecLine2 / length2 * trimLength;
				// 求出角平分线
				var bisection = new Vector(vecLine1.Y, -vecLine1.X);
				bisection.Normalize();
				bisection *= radius;
				var tPlength = (start + bisection - end).Length;
				var radiusDeviation = Math.Abs(tPlength - radius);
				var center = new Point();
				if (Maths.FuzzyCompare(radiusDeviation, 0) == 0) // 求出圆心
					center = start + bisection;
				else
					center = start - bisection;
				// 获取绘画方向
				if (Vector.CrossProduct(end - center, start - center) > 0)
					sweepDir = SweepDirection.Counterclockwise;
				else
					sweepDir = SweepDirection.Clockwise;
			}
			catch
			{
				start = points[1];
				end = points[1];
				radius = 0;
			}
		}

		/// <summary>
		/// Fills the three arrays once per vertex. Neighbours wrap, so a non-zero radius at the
		/// first or last vertex is computed with the opposite end point as its neighbour.
		/// </summary>
		private void GetLinePath(List<Point> points, List<double> radii, Point[] startPoints, Point[] endPoints, SweepDirection[] sweepDirections)
		{
			int count = points.Count;
			for (int i = 0; i < count; i++)
			{
				if (Maths.FuzzyCompare(radii[i], 0) == 0)
				{
					startPoints[i] = points[i];
					endPoints[i] = points[i];
				}
				else
				{
					Point[] temp =
					{
						points[(i + count - 1) % count],
						points[i],
						points[(i + 1) % count]
					};
					RoundAngle(temp, radii[i], ref startPoints[i], ref endPoints[i], ref sweepDirections[i]);
				}
			}
		}

		/// <summary>
		/// For each vertex, appends an arc to its end point and a line to the next start point. No
		/// line follows the last vertex, so the caller decides whether the figure closes.
		/// </summary>
		private void DrawLinePath(ref PathFigure pathFigure, List<double> radii, Point[] startPoints, Point[] endPoints, SweepDirection[] sweepDirections)
		{
			int count = radii.Count;
			for (int i = 0; i < count; i++)
			{
				pathFigure.Segments.Add(new ArcSegment(endPoints[i], new Size(radii[i], radii[i]), 0, false,
					sweepDirections[i], true));
				if (i != (count - 1))
					pathFigure.Segments.Add(new LineSegment(startPoints[i + 1], true));
			}
		}

		public void DrawSelf(DrawingGroup drawing, DrawingArgument argument)
		{
			var penScale = argument.PenScale;
			var sizeFactor = argument.SizeFactor;
			// 点的数量
			var ptCount = Points.Count;
			// Fewer than two points draw nothing. Fillets is then made one radius per vertex:
			// extras are dropped and missing ones become 0.
			if (ptCount <= 1)
				return;
			// 折线圆角数量
			var filletsCount = Fillets.Count;
			// 调整圆滑处理的值
			if (ptCount < filletsCount)
			{
				Fillets.RemoveRange(ptCount, filletsCount - ptCount);
			}
			else if (ptCount > filletsCount)
			{
				Fillets.AddRange(Enumerable.Repeat(0.0, ptCount - filletsCount));
			}

			switch (Shape)
			{
				// An open figure of straight segments; the drawing has only a pen, so nothing is
				// filled.
				case PolyLineShape.Normal:
				{
					var polyPath = new PathGeometry();
					polyPath.FillRule = FillRule.Nonzero;
					var pathFigure = new PathFigure();
					pathFigure.StartPoint = Points[0];
					for (var i = 1; i < ptCount; i++)
						pathFigure.Segments.Add(new LineSegment(Points[i], true));
					polyPath.Figures.Add(pathFigure);
					var geometryGroup = new GeometryGroup();
					geometryGroup.Children.Add(polyPath);

					var drawGeometry = new GeometryDrawing();
					drawGeometry.Geometry = geometryGroup;
					drawGeometry.Pen = new Pen(new SolidColorBrush(Stroke), Thick * penScale);
					drawGeometry.Pen.DashStyle = DashHelper.CreateDashStyle(Pattern);
					if (Pattern != DashType.Solid)
						drawGeometry.Pen.DashCap = PenLineCap.Flat;
					drawing.Children.Add(drawGeometry);
					break;
				}
				// The open figure starts at vertex 0's start point and has no brush, so it is
				// stroked only.
				case PolyLineShape.Fillet:
				{
					Point[] linestartPoints = new Point[ptCount];
					Point[] lineendPoints = new Point[ptCount];
					SweepDirection[] sweepDirections = new SweepDirection[ptCount];
					this.GetLinePath(Points, Fillets, linestartPoints, lineendPoints, sweepDirections);

					PathFigure figure = new PathFigure();
					figure.StartPoint = linestartPoints[0];
					this.DrawLinePath(ref figure, Fillets, linestartPoints, lineendPoints, sweepDirections);

					PathGeometry pathGeometry = new PathGeometry();
					pathGeometry.FillRule = FillRule.Nonzero;
					pathGeometry.Figures.Add(figure);

					GeometryGroup geometryGroup = new GeometryGroup();
					geometryGroup.Children.Add(pathGeometry);

					GeometryDrawing drawGeometry = new GeometryDrawing();
					drawGeometry.Geometry = geometryGroup;
					drawGeometry.Pen = new Pen(new SolidColorBrush(Stroke), Thick * penScale);
					drawGeometry.Pen.DashStyle = DashHelper.CreateDashStyle(Pattern);
					if (Pattern != DashType.Solid)
						drawGeometry.Pen.DashCap = PenLineCap.Flat;
					drawing.Children.Add(drawGeometry);
					break;
				}
				case PolyLineShape.Outline:
				{
					//内切点
					List<Point> fillets1 = new List<Point>(ptCount);
					//外切点
					List<Point> fillets2 = new List<Point>(ptCount);
					List<double> filletThickness1 = new List<double>(ptCount);
					List<double> filletThickness2 = new List<double>(ptCount);

					bool[] leftIsOuter = new bool[ptCount];
					//线条左右边缘点
					Point[] leftStartPoints = new Point[ptCount];
					Point[] leftEndPoints = new Point[ptCount];
					Point[] rightStartPoints = new Point[ptCount];
					Point[] rightEndPoints = new Point[ptCount];
					Offset(Points, leftStartPoints, leftEndPoints, rightStartPoints, rightEndPoints);

					//求内切点外切点
					for (int i = 0; i < ptCount; i++)
					{
						// At each vertex, the left offsets of the previous edge and of the current
						// edge are intersected, and likewise on the right, giving each side's
						// mitred corner. Without an intersection, the current edge's offset start
						// is used.
						Point temp1 = leftStartPoints[(i + ptCount - 1) % ptCount];
						Point temp2 = leftEndPoints[i];
						Point temp3 = leftStartPoints[i];
						Point temp4 = leftEndPoints[(i + 1) % ptCount];

						Point temp5 = rightStartPoints[(i + ptCount - 1) % ptCount];
						Point temp6 = rightEndPoints[i];
						Point temp7 = rightStartPoints[i];
						Point temp8 = rightEndPoints[(i + 1) % ptCount];

						//内切点
						Point temp = new Point();
						if (false == Maths.Intersect(temp1, temp2, temp3, temp4, ref temp))
						{
							fillets1.Add(temp3);
						}
						else
						{
							fillets1.Add(temp);
						}

						//外切点
						if (false == Maths.Intersect(temp5, temp6, temp7, temp8, ref temp))
						{
							fillets2.Add(temp7);
						}
						else
						{
							fillets2.Add(temp);
						}
					}

					//修改首尾连点
					if (Maths.FuzzyCompare(Fillets[0], 0) == 0)
					{
						// With no fillet at an end, the band ends square at the offset points of
						// the first or last edge instead of the wrapped intersection.
						fillets1[0] = leftStartPoints[0];
						fillets2[0] = rightStartPoints[0];
					}
					if (Maths.FuzzyCompare(Fillets[ptCount - 1], 0) == 0)
					{
						fillets1[ptCount - 1] = leftEndPoints[ptCount - 1];
						fillets2[ptCount - 1] = rightEndPoints[ptCount - 1];
					}


					for (int i = 0; i < ptCount; i++)
					{
						Point[] temp =
						{
							Points[(i + ptCount - 1) % ptCount],
							Points[i],
							Points[(i + 1) % ptCount],
						};
						// A negative cross product of the two edge vectors at a vertex marks the
						// left side as outer, so it receives the larger fillet radius.
						if (Vector.CrossProduct(temp[0] - temp[1], temp[2] - temp[1]) < 0)
						{
							leftIsOuter[i] = true;
						}
						else
						{
							leftIsOuter[i] = false;
						}
					}

					for (int i = 0; i < ptCount; i++)
					{
						if (Maths.FuzzyCompare(Fillets[i], 0) == 0)
						{
							filletThickness1.Add(0);
							filletThickness2.Add(0);
						}
						else
						{
							// The outer radius is the fillet plus half the width, and the inner
							// radius is the fillet minus half, floored at 0. Fillet 5 with
							// OutlineSize 4 gives 7 and 3, while fillet 1 gives 3 and 0.
							double tempBigThickness = Fillets[i] + OutlineSize / 2;
							double tempSmallThickness = Fillets[i] - OutlineSize / 2;

							if (Maths.FuzzyCompare(tempSmallThickness, 0) < 0)
								tempSmallThickness = 0;
							if (leftIsOuter[i])
							{
								filletThickness2.Add(tempSmallThickness);
								filletThickness1.Add(tempBigThickness);
							}
							else
							{
								filletThickness1.Add(tempSmallThickness);
								filletThickness2.Add(tempBigThickness);
							}
						}
					}
					Point[] fillets1StartPoints = new Point[ptCount];
					Point[] fillets1EndPoints = new Point[ptCount];
					SweepDirection[] fillets1SweepDirections = new SweepDirection[ptCount];
					this.GetLinePath(fillets1, filletThickness1, fillets1StartPoints, fillets1EndPoints, fillets1SweepDirections);

					Point[] fillets2StartPoints = new Point[ptCount];
					Point[] fillets2EndPoints = new Point[ptCount];
					SweepDirection[] fillets2SweepDirections = new SweepDirection[ptCount];
					// Reversing the right side and its radii lets that side be walked from the
					// last vertex back to the first.
					fillets2.Reverse();
					filletThickness2.Reverse();
					this.GetLinePath(fillets2, filletThickness2, fillets2StartPoints, fillets2EndPoints, fillets2SweepDirections);


					// Closed band: the left side runs forward, a line crosses to the reversed
					// right side, the right side runs back, and a final line returns to the start.
					var pathFigure = new PathFigure();
					pathFigure.IsClosed = true;
					pathFigure.StartPoint = fillets1StartPoints[0];
					this.DrawLinePath(ref pathFigure, filletThickness1, fillets1StartPoints, fillets1EndPoints, fillets1SweepDirections);
					pathFigure.Segments.Add(new LineSegment(fillets2StartPoints[0], true));
					DrawLinePath(ref pathFigure, filletThickness2, fillets2StartPoints, fillets2EndPoints, fillets2SweepDirections);
					pathFigure.Segments.Add(new LineSegment(fillets1StartPoints[0], true));

					var geometry = new PathGeometry();
					geometry.Figures.Add(pathFigure);

					var geometryGroup = new GeometryGroup();
					geometryGroup.Children.Add(geometry);

					var drawGeometry = new GeometryDrawing();
					drawGeometry.Geometry = geometryGroup;
					// Only the band form gets a fill: the hatch brush when one is present,
					// otherwise the fill colour.
					if (Hatch != null)
						drawGeometry.Brush = Hatch.CreateBrush(penScale, sizeFactor);
					else
						drawGeometry.Brush = new SolidColorBrush(Fill);
					drawGeometry.Pen = new Pen(new SolidColorBrush(Stroke), Thick * penScale);
					drawGeometry.Pen.DashStyle = DashHelper.CreateDashStyle(Pattern);
					if (Pattern != DashType.Solid)
						drawGeometry.Pen.DashCap = PenLineCap.Flat;
					drawing.Children.Add(drawGeometry);
					break;
				}
			}
		} // end DrawSelf
	}
}
