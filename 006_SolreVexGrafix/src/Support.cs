/*
 * Turns one support's settings into WPF drawing geometry: a degree-of-freedom code picks the
 * symbol, and the size, slope, angle, end location and colours shape it. DrawSelf rescales the
 * length fields and adds a child DrawingGroup to the caller's group. It then draws either the new
 * symbols, when a slope was given, or the old ones. Last it rotates that group by -_angle about
 * _position and, for old symbols at a Right end, mirrors it. New symbols branch again on _setup
 * and chain part drawers, each taking its start point and returning where the next part begins.
 */
namespace SolreVex.Grafix;

using System;
using System.Windows;
using System.Windows.Media;

/// <summary>
/// Holds one support's parameters. The constructor copies them in and fills the working lengths.
/// DrawSelf can run once per render: it rebuilds the scaled lengths from the constants whenever the
/// size depends on the caller's factor or carries a unit. Helper drawers read the instance fields,
/// not the constants. The exception is the coil and trapezium angle maths, where some constants
/// serve as plain degree values.
/// </summary>
internal class Support : IGrafix
{
	//以下注解为旧版单位制
	// Camera length = 1000 inch, standard supain FIG B1-15
	//300 times the figures of standard supain as the foundation
	
	//以下为2025年5月版单位制，上下约束和固支约束单位长度减小至原有长度的1/6
	//相应的斜撑长度也有相应缩放
	//83.33 times the figures of standard supain as the foundation

	private enum Setup
	{
		/// <summary>
		/// Right sends each DrawSymbolXXX to its DrawRightSymbol method and Bottom to its
		/// DrawBottomSymbol method. DetermineSetup picks the value from slope minus angle, and none
		/// of the old-symbol drawers read it.
		/// </summary>
		Right,
		Bottom
	}
	
	/// <summary>
	/// Selects which scaled side length DrawEquiTriangle uses: eLarge reads _largeTriangleLength
	/// and eSmall reads _smallTriangleLength.
	/// </summary>
	private enum TriangleType
	{
		eLarge,
		eSmall
	}

	/// <summary>
	/// Default part sizes in drawing units. init copies each one into its matching underscore field
	/// and AdjustSupportSize multiplies those copies, so editing a constant changes the default
	/// symbol while the scaling logic stays the same. With these defaults a downward dash stack is
	/// a 50-deep cap, then a 50-deep cup overlapping it by 20, then 180-long baselines.
	/// </summary>
	private const double LargeTriangleLength = 120.0; // 720d
	private const double SmallTriangleLength = 50.0; // 300d
	/// <summary>
	/// Besides the baseline length, this value serves as 180 degrees in the coil angle maths.
	/// DrawSelf also divides by it to turn a measured size into a scale factor, so its unscaled
	/// value matters there.
	/// </summary>
	private const double BaselineLength = 180.0; // 1080d
	/// <summary>
	/// Besides the short baseline length, this value serves as a plain 90 degrees in the coil
	/// angles, the vertical trapezium tilt and the old symbols' quarter-turn rotations. Those uses
	/// read the constant, so scaling never changes them.
	/// </summary>
	private const double VerticalBaselineLength = 90.0;
	/// <summary>
	/// Hatch count for the old DrawDiagonalLines only; DrawDiagonalsNew and
	/// DrawVerticalDiagonalsNew each declare their own local count of 6.
	/// </summary>
	private const int DiagonalCount = 6;
	/// <summary>
	/// Hatch count for DrawShortDiagonalsNew and DrawVerticalShortDiagonalsNew, whose baselines
	/// span 90 units at defaults instead of 180.
	/// </summary>
	private const int VerticalDiagonalCount = 3;
	/// <summary>
	/// At 30 units and 45 degrees, each new hatch has legs of about 21.21 in X and in Y. init and
	/// AdjustSupportSize also copy the scaled value into the gap between paired baselines.
	/// </summary>
	private const double DiagonalLength = 30.0; // 180d
	/// <summary>
	/// The hatch slant of the new diagonals, and also the lower bound of the first Right band in
	/// DetermineSetup.
	/// </summary>
	private const double DiagonalAngle = 45.0;

	//线宽缩放比，旧版本为12.5，现由于单位减小为原来的1/6，为保证线宽视觉效果接近，这里减半
	//线宽还会受到符号尺寸scale factor的进一步缩放
	private const double DiagonalThickScale = 0.5;
	/// <summary>
	/// SpringLength and HeaderOfXOrYSpring feed only the old zigzag in DrawXOrYSpring. SpringWidth
	/// feeds both that zigzag and DrawSpringNew, where half of it is the sideways swing of each
	/// zig.
	/// </summary>
	private const double SpringLength = 40.0; //240d
	private const double SpringWidth = 50.0; //300d
	private const double CenterCircleRadius = 15.0; //90d
	private const double RotationSpringExtent = 40.0; //240d
	private const double HeaderOfXOrYSpring = 15.0; //90d
	/// <summary>
	/// Cup parts are wider than cap parts, 50 against 40 on each side of centre. A cup drawn after
	/// InsertCapCupOverlapNew therefore wraps the cap's open end. Half the width difference, 5,
	/// also offsets the sub brackets drawn by DrawSubNew and DrawVerticalSubNew.
	/// </summary>
	private const double CupWidth = 50.0; //300d
	private const double CupHeight = 50.0; //300d
	private const double CapWidth = 40.0; //240d
	private const double CapHeight = 50.0; // 300d
	private const double CupCapOverlap = 20.0; //120d
	/// <summary>
	/// DrawCoilNew spirals inward from the outer radius to the inner one, a 20-unit drop at
	/// defaults, spread evenly over six Bezier segments.
	/// </summary>
	private const double RotationalSpringOuterRadius = 50.0; //300d
	private const double RotationalSpringInnerRadius = 30.0; //180d
	private const int RotationSpringSegmentCount = 20;
	/// <summary>
	/// DrawSpringNew places this many points, giving six line segments each one sixth of the spring
	/// vector long.
	/// </summary>
	private const int SpringSegmentCount = 7;

	/// <summary>
	/// Working lengths read by every drawer. init resets them to the constants and
	/// AdjustSupportSize multiplies them in place, so a second AdjustSupportSize without init in
	/// between would compound the factor.
	/// </summary>
	private double _largeTriangleLength;
	private double _smallTriangleLength;
	private double _baselineLength;
	private double _verticalBaselineLength;
	private double _diagonalLength;
	/// <summary>
	/// Set equal to _diagonalLength in both init and AdjustSupportSize, so the space between paired
	/// baselines matches one hatch length at every size.
	/// </summary>
	private double _gapBetweenTwoBaselines;
	private double _springLength;
	private double _springWidth;
	private double _centerCircleRadius;
	private double _rotationSpringExtent;
	private double _headerOfXOrYSpring;
	private double _cupWidth;
	private double _cupHeight;
	private double _capWidth;
	private double _capHeight;
	private double _cupCapOverlap;
	private double _rotationalSpringOuterRadius;
	private double _rotationalSpringInnerRadius;

	/// <summary>
	/// Anchor of the symbol: new symbols start here through StartPosition, old ones draw around it,
	/// and DrawSelf rotates and mirrors the group about it.
	/// </summary>
	private Point _position;

	/// <summary>
	/// Code matched by the switches in DrawSymbol and DrawOldSymbol. A value listed in neither
	/// leaves the child group empty, though DrawSelf still adds that group and its rotation.
	/// </summary>
	private int _dofSet;
	/// <summary>
	/// Support angle in degrees. DrawSelf rotates the finished group by its negative about
	/// _position. Before that, the half circle, the trapezium caps and the coils combine it with
	/// _slope.
	/// </summary>
	private double _angle;
	/// <summary>
	/// True only when the constructor received a non-null slope. It selects new or old symbols and
	/// keeps the old-style mirror out of DrawSelf for new ones.
	/// </summary>
	private bool _useNewSymbols;
	/// <summary>
	/// Slope in degrees, 0 when none was given. Together with _angle it decides _setup, tilts the
	/// half circle and the trapezium caps, and sets the coil start angle.
	/// </summary>
	private double _slope;
	/// <summary>
	/// Computed once in the constructor from _slope and _angle and not recomputed afterwards.
	/// </summary>
	private Setup _setup;
	/// <summary>
	/// Double, Left or Right. Double mostly selects the half circle and the X-running parts. Left
	/// and Right choose the stacking direction, and Right also mirrors old symbols in DrawSelf.
	/// </summary>
	private EndLocationType _endLocation;
	private ScaleRelationType _scaleRelation;
	/// <summary>
	/// A size with a unit is converted in DrawSelf. Unit None means a bare factor: the constructor
	/// applies it, and DrawSelf applies it again with the caller's size factor when _scaleRelation
	/// is Relative.
	/// </summary>
	private SingleOffset _size;
	private System.Windows.Media.Color _stroke;
	private System.Windows.Media.Color _fill;
	/// <summary>
	/// Base pen thickness. Every pen multiplies it by the caller's pen scale, hatch pens also by
	/// 0.5 and DrawStickNew's pen by 2.
	/// </summary>
	private double _thick;


	#region Helper Functions

	/// <summary>
	/// Returns _position unchanged; every new-symbol chain begins from it.
	/// </summary>
	private Point StartPosition()
	{
		return _position;
	}

	#region For new symbols

	/// <summary>
	/// Draws a spiral of six cubic Bezier segments centred on center. Its polar angle sweeps from
	/// leftAngle to rightAngle in degrees while the radius shrinks from
	/// _rotationalSpringOuterRadius to _rotationalSpringInnerRadius. direction multiplies X, so -1
	/// mirrors the spiral across the vertical through center. The spiral is stroked and not filled,
	/// and it goes to the front of drawing's children.
	/// </summary>
	private void DrawCoilNew(
		Point center,
		double leftAngle,
		double rightAngle,
		double direction,
		DrawingGroup drawing,
		double penScale)
	{
		// Total sweep in degrees. It can exceed 360 and give more than one turn; a negative value
		// turns the other way.
		double alpha = rightAngle - leftAngle;
		// Total radius drop, 20 units at defaults; it is spread in equal steps over the segments.
		double beta = _rotationalSpringOuterRadius - _rotationalSpringInnerRadius;

		// 左侧主曲线
		var leftFigure = new PathFigure();
		leftFigure.IsClosed = false;

		PathFigure? rightFigure = null;
		if (rightFigure is not null)
		{
			rightFigure.IsClosed = false;
		}
		
		// 绘制所有贝塞尔曲线
		PathGeometry pathGeometry;
		GeometryGroup geometryGroup;
		GeometryDrawing geometryDrawing;
		// Each segment covers one sixth of the sweep and one sixth of the radius drop; with a
		// 360-degree sweep that is 60 degrees and about 3.33 units per segment.
		const int segmentCount = 6;
		double deltaAlpha = alpha / segmentCount;
		double deltaBeta = beta / segmentCount;
		for (int i = 0; i < segmentCount; i++)
		{
			// 计算贝塞尔曲线的四个控制点的极角
			double[] phis = new double[4];
			// Polar angles of the four control points, a third of the segment apart. The last one
			// equals the next segment's first, so the segments join.
			phis[0] = leftAngle + i * deltaAlpha;
			for (int j = 1; j < 4; j++)
			{
				phis[j] = phis[0] + j * deltaAlpha / 3;
			}

			// 计算贝塞尔曲线的四个控制点的矢径
			double[] rs = new double[4];
			// Radii fall linearly in thirds, so the spiral stays continuous across joins: segment
			// 0 at defaults has 50, 48.89, 47.78 and 46.67.
			rs[0] = _rotationalSpringOuterRadius - i * deltaBeta;
			for (int j = 1; j < 4; j++)
			{
				rs[j] = rs[0] - j * deltaBeta / 3;
			}

			// 根据曲线夹角调整控制点的矢径
			double[] rsCorrected = new double[4];
			// The two inner control radii are replaced by the mean of their neighbours divided by
			// the cosine of the third-step angle. This pushes the handles outward so each curve
			// bulges like an arc rather than following the chord. With a 60-degree segment, cos
			// 20° ≈ 0.9397, so rs[1] becomes 0.5 × (50 + 47.78) / 0.9397 ≈ 52.03.
			for (int j = 1; j < 3; j++)
			{
				// The corrections go to a separate array because rs[2]'s correction must still
				// read the uncorrected rs[1].
				double r1 = rs[j - 1] / System.Math.Cos(deltaAlpha / 3 * System.Math.PI / 180);
				double r2 = rs[j + 1] / System.Math.Cos(deltaAlpha / 3 * System.Math.PI / 180);
				rsCorrected[j] = 0.5 * (r1 + r2);
			}

			// Write back only after both corrections exist. The end radii rs[0] and rs[3] keep
			// their true values, so neighbouring segments still meet.
			for (int j = 1; j < 3; j++)
			{
				rs[j] = rsCorrected[j];
			}

			// 根据极角和矢径计算贝塞尔曲线的四个控制点，进一步的，计算顺圆和逆圆的圆环部分和连接部分的控制点
			Point[] points = new Point[4];
			// Polar to Cartesian in degrees. A positive sine moves toward larger Y, which is
			// downward on screen, and direction flips only X.
			for (int j = 0; j < 4; j++)
			{
				points[j] = center + new Vector(
					rs[j] * System.Math.Cos(phis[j] * System.Math.PI / 180) * direction,
					rs[j] * System.Math.Sin(phis[j] * System.Math.PI / 180));
			}

			// 在左侧主曲线中加入控制点
			if (i == 0)
			{
				// The figure starts at the outermost point of the first segment; each later
				// BezierSegment continues from the previous end point.
				leftFigure.StartPoint = points[0];
				if (rightFigure is not null)
				{
					rightFigure.StartPoint = points[0];
				}
			}

			// A BezierSegment takes its start from the previous end, so only control points 1 to 3
			// are passed.
			leftFigure.Segments.Add(new BezierSegment(points[1], points[2], points[3], true));

			if (rightFigure is not null)
			{
				for (int j = 1; j < 4; j++)
				{
					rightFigure.Segments.Add(new LineSegment(points[j], true));
				}
			}
		}

		// 连接线1
		pathGeometry = new PathGeometry();
		pathGeometry.Figures.Add(leftFigure);
		if (rightFigure is not null)
		{
			pathGeometry.Figures.Add(rightFigure);
		}

		// 螺旋弹簧
		geometryGroup = new GeometryGroup();
		geometryGroup.Children.Add(pathGeometry);
		geometryDrawing = new GeometryDrawing();
		geometryDrawing.Geometry = geometryGroup;
		// Stroke only; with no Brush the spiral is not filled.
		geometryDrawing.Pen = new Pen(new SolidColorBrush(_stroke), _thick * penScale);
		// Inserting at index 0 makes this the first child rendered, so it lies under everything
		// already in the group. Every New drawer does this, so in a chain the first part drawn
		// ends up on top.
		drawing.Children.Insert(0, geometryDrawing);
	}

	/// <summary>
	/// Spiral drawn around center before a small triangle cap. leftAngle is 90 minus the atan2 of
	/// the cap half width over half the small triangle side, in degrees: atan2(40, 25) ≈ 57.99°, so
	/// leftAngle ≈ 32.01. Both lengths scale together, so this angle is the same at every size. The
	/// spiral starts at inclination rather than leftAngle. Example, Bottom setup, slope 0, angle 0,
	/// Right end: inclination -180, rightAngle ≈ 392.01, sweep ≈ 572.01°, direction +1. Returns
	/// center unchanged, so the next part starts at the same point.
	/// </summary>
	private Point DrawTriangleCapCoilNew(Point center, DrawingGroup drawing, double penScale)
	{
		// 旋转支撑起始角
		double leftAngle = VerticalBaselineLength -
		                   System.Math.Atan2(_capWidth, 0.5 * _smallTriangleLength) * BaselineLength / System.Math.PI;

		// 旋转支撑斜约束角度
		double inclination = (_endLocation == EndLocationType.Left && _setup == Setup.Right ? 0 : -180) - _slope +
		                     _angle;

		// 旋转支撑坐标修正量，用于终止角修正
		double rightAngleCorrection = _endLocation == EndLocationType.Right && _setup == Setup.Right ? -180 : 0;

		// 旋转支撑终止角
		double rightAngle = 360 + leftAngle + rightAngleCorrection;

		// 顺圆转向，90 为正，-90 为负
		double direction = _endLocation == EndLocationType.Left ? -1 : 1;

		DrawCoilNew(center, inclination, rightAngle, direction, drawing, penScale);

		return center;
	}

	/// <summary>
	/// Same spiral for the vertical triangle cap. The end angle is 270 plus leftAngle, plus another
	/// 180 when the end is Left and the setup Right. Example at defaults, Right setup, Left end,
	/// slope 90, angle 0: inclination = 0 - 90 + 0 = -90 and rightAngle ≈ 270 + 32.01 + 180 =
	/// 482.01. That gives a sweep of about 572.01°, with direction -1 mirroring the spiral in X.
	/// Returns center.
	/// </summary>
	private Point DrawVerticalTriangleCapCoilNew(Point center, DrawingGroup drawing, double penScale)
	{
		// 旋转支撑起始角
		double leftAngle = VerticalBaselineLength -
		                   System.Math.Atan2(_capWidth, 0.5 * _smallTriangleLength) * BaselineLength / System.Math.PI;

		// 旋转支撑斜约束角度
		double inclination = (_endLocation == EndLocationType.Left && _setup == Setup.Right ? 0 : -180) - _slope +
		                     _angle;

		// 旋转支撑坐标修正量，用于终止角修正
		double rightAngleCorrection = _endLocation == EndLocationType.Left && _setup == Setup.Right
			? BaselineLength
			: 0;

		// 旋转支撑终止角
		double rightAngle = 270 + leftAngle + rightAngleCorrection;

		// 顺圆转向，90 为正，-90 为负
		double generalDirection = _endLocation == EndLocationType.Left ? -1 : 1;

		DrawCoilNew(center, inclination, rightAngle, generalDirection, drawing, penScale);

		return center;
	}

	/// <summary>
	/// Spiral for the large-triangle symbols. The start angle is the unscaled LargeTriangleLength /
	/// 2, so it stays 60 at every size. The end angle is 420, or 240 for a Right end in a Right
	/// setup. Example, Bottom setup, slope 0, angle 0, Left end: inclination -180, rightAngle 420,
	/// sweep 600°, direction -1. Returns center.
	/// </summary>
	private Point DrawLargeTriangleCoilNew(Point center, DrawingGroup drawing, double penScale)
	{
		// 旋转支撑起始角
		double leftAngle = LargeTriangleLength / 2;

		// 旋转支撑斜约束角度
		double inclination = (_endLocation == EndLocationType.Left && _setup == Setup.Right ? 0 : -180) - _slope +
		                     _angle;

		// 旋转支撑坐标修正量，用于终止角修正
		double rightAngleCorrection = _endLocation == EndLocationType.Right && _setup == Setup.Right ? -180 : 0;

		// 旋转支撑终止角
		double rightAngle = 360 + leftAngle + rightAngleCorrection;

		// 顺圆转向，90 为正，-90 为负
		double direction = _endLocation == EndLocationType.Left ? -1 : 1;

		DrawCoilNew(center, inclination, rightAngle, direction, drawing, penScale);

		return center;
	}

	/// <summary>
	/// Vertical counterpart of the large-triangle spiral. The end angle is 270 + 60 = 330, plus 180
	/// for a Left end in a Right setup. Example, Right setup, Left end, slope 90, angle 0:
	/// inclination -90, rightAngle 510, sweep 600°, mirrored in X. Returns center.
	/// </summary>
	private Point DrawVerticalLargeTriangleCoilNew(Point center, DrawingGroup drawing, double penScale)
	{
		// 旋转支撑起始角
		double leftAngle = LargeTriangleLength / 2;

		// 旋转支撑斜约束角度
		double inclination = (_endLocation == EndLocationType.Left && _setup == Setup.Right ? 0 : -180) - _slope +
		                     _angle;

		// 旋转支撑坐标修正量，用于终止角修正
		double rightAngleCorrection = _endLocation == EndLocationType.Left && _setup == Setup.Right
			? BaselineLength
			: 0;

		// 旋转支撑终止角
		double rightAngle = 270 + leftAngle + rightAngleCorrection;

		// 顺圆转向，90 为正，-90 为负
		double direction = _endLocation == EndLocationType.Left ? -1 : 1;

		DrawCoilNew(center, inclination, rightAngle, direction, drawing, penScale);

		return center;
	}

	/// <summary>
	/// Draws a filled cap whose upper edge is tilted by the principal angle of slope minus angle
	/// and centred on centerTop. A flat horizontal edge lies below it. The cap is 2 × _capWidth
	/// wide (80 at defaults) with a nominal height of half the small triangle side (25). If the
	/// tilt's rise across the width fits inside that height, the shape is a trapezium. If not, it
	/// collapses to a right triangle whose vertical side equals the rise. Returns the centre of the
	/// flat edge, where the next part starts.
	/// </summary>
	private Point DrawTrapeziumCapNew(Point centerTop, DrawingGroup drawing, double penScale)
	{
		// The sign of this value picks one of three branches below, and its tangent sets the rise.
		// The third branch, taken when FuzzySign reports neither positive nor negative, draws a
		// plain rectangle.
		double angle = Maths.TransformToPrincipalAngle(_slope - _angle);

		Point triangleBottomLeftEnd;
		Point triangleBottomRightEnd;
		Point triangleTopV1;
		Point triangleTopV2;

		// Nominal cap height, half the small triangle side; the branches may shrink it to the
		// actual distance from centerTop to the flat edge.
		double capSmall = 0.5 * _smallTriangleLength;

		// Full cap width, twice the half width used elsewhere.
		double capLength = 2 * _capWidth;

		// Positive tilt: the tilted edge's left end is lower on screen (larger Y) and its right
		// end higher.
		if (Maths.FuzzySign(angle, 1e-6) > 0)
		{
			// For tilts below 90°, capSmall / tan(angle) > capLength is the same test as capSmall
			// > alpha: the rise across the full width is less than the cap height. At 10°, tan ≈
			// 0.1763 and 25 / 0.1763 ≈ 141.8 > 80, so the trapezium branch runs.
			if (capSmall / System.Math.Tan(angle * System.Math.PI / 180) > capLength)
			{
				// Vertical rise of the tilted edge across the cap width; about 14.11 at 10°.
				double alpha = capLength * System.Math.Tan(angle * System.Math.PI / 180);
				// Half the rise on each side keeps the tilted edge centred on centerTop, since
				// alpha - beta equals beta.
				double beta = 0.5 * alpha;
				triangleBottomLeftEnd = new Point(centerTop.X - 0.5 * capLength, centerTop.Y + alpha - beta);
				triangleBottomRightEnd = new Point(centerTop.X + 0.5 * capLength, centerTop.Y - beta);
				triangleTopV1 = new Point(centerTop.X + 0.5 * capLength, centerTop.Y + capSmall - beta);
				triangleTopV2 = new Point(centerTop.X - 0.5 * capLength, centerTop.Y + capSmall - beta);
				// The flat edge lies at centerTop.Y + capSmall - beta, so the returned point moves
				// up by beta; at 10° capSmall becomes about 17.95.
				capSmall -= beta;
			}
			else
			{
				// The rise exceeds the cap height, so the flat edge moves to the lower end of the
				// tilted edge and the shape becomes a right triangle. At 30°, 25 / 0.5774 ≈ 43.3 <
				// 80, so this branch runs with alpha ≈ 46.19 and beta ≈ 23.09.
				var alpha = capLength * System.Math.Tan(angle * System.Math.PI / 180);
				var beta = 0.5 * alpha;
				triangleBottomLeftEnd = new Point(centerTop.X - 0.5 * capLength, centerTop.Y + alpha - beta);
				// triangleTopV2 coincides with the lower-left corner, so the closed path has three
				// distinct corners.
				triangleTopV2 = new Point(centerTop.X - 0.5 * capLength, centerTop.Y + alpha - beta);
				triangleBottomRightEnd = new Point(centerTop.X + 0.5 * capLength, centerTop.Y - beta);
				triangleTopV1 = new Point(centerTop.X + 0.5 * capLength, centerTop.Y + alpha - beta);
				// The return point becomes the flat edge's centre, beta below centerTop.
				capSmall = alpha - beta;
			}
		}
		else if (Maths.FuzzySign(angle, 1e-6) < 0)
		{
			if (capSmall / System.Math.Tan(System.Math.Abs(angle) * System.Math.PI / 180) > capLength)
			{
				double alpha = capLength * System.Math.Tan(System.Math.Abs(angle) * System.Math.PI / 180);
				double beta = 0.5 * alpha;
				triangleBottomLeftEnd = new Point(centerTop.X - 0.5 * capLength, centerTop.Y - beta);
				triangleBottomRightEnd = new Point(centerTop.X + 0.5 * capLength, centerTop.Y + alpha - beta);
				triangleTopV1 = new Point(centerTop.X + 0.5 * capLength, centerTop.Y + capSmall - beta);
				triangleTopV2 = new Point(centerTop.X - 0.5 * capLength, centerTop.Y + capSmall - beta);
				capSmall -= beta;
			}
			else
			{
				var alpha = capLength * System.Math.Tan(System.Math.Abs(angle) * System.Math.PI / 180);
				var beta = 0.5 * alpha;
				triangleBottomLeftEnd = new Point(centerTop.X - 0.5 * capLength, centerTop.Y - beta);
				triangleTopV2 = new Point(centerTop.X - 0.5 * capLength, centerTop.Y + alpha - beta);
				triangleTopV1 = new Point(centerTop.X + 0.5 * capLength, centerTop.Y + alpha - beta);
				// The right corners coincide here, so the vertical side of the right triangle is
				// on the left.
				triangleBottomRightEnd = new Point(centerTop.X + 0.5 * capLength, centerTop.Y + alpha - beta);
				capSmall = alpha - beta;
			}
		}
		else
		{
			// No tilt: a plain rectangle capLength wide and capSmall tall hanging below centerTop.
			triangleBottomLeftEnd = new Point(centerTop.X - 0.5 * capLength, centerTop.Y);
			triangleBottomRightEnd = new Point(centerTop.X + 0.5 * capLength, centerTop.Y);
			triangleTopV2 = new Point(centerTop.X - 0.5 * capLength, centerTop.Y + capSmall);
			triangleTopV1 = new Point(centerTop.X + 0.5 * capLength, centerTop.Y + capSmall);
		}

		// The closed path runs along the tilted edge, down the right side, back along the flat
		// edge and up the left side; _fill colours the interior.
		var pathFigure = new PathFigure();
		pathFigure.IsClosed = true;
		pathFigure.StartPoint = triangleBottomLeftEnd;
		pathFigure.Segments.Add(new LineSegment(triangleBottomRightEnd, true));
		pathFigure.Segments.Add(new LineSegment(triangleTopV1, true));
		pathFigure.Segments.Add(new LineSegment(triangleTopV2, true));
		var pathGeometry = new PathGeometry();
		pathGeometry.Figures.Add(pathFigure);
		var geometryGroup = new GeometryGroup();
		geometryGroup.Children.Add(pathGeometry);
		var geometryDrawing = new GeometryDrawing();
		geometryDrawing.Geometry = geometryGroup;
		geometryDrawing.Pen = new Pen(new SolidColorBrush(_stroke), _thick * penScale);
		geometryDrawing.Brush = new SolidColorBrush(_fill);
		drawing.Children.Insert(0, geometryDrawing);

		// The flat edge's centre, which caps and rectangles below start from.
		return new Point(centerTop.X, centerTop.Y + capSmall);
	}

	/// <summary>
	/// Counterpart of DrawTrapeziumCapNew turned a quarter. The tilted edge runs along Y through
	/// rightCenter, spanning ±_capWidth. The flat edge lies capSmall away in X: to the right when
	/// goRight is true, to the left otherwise. Returns the flat edge's centre.
	/// </summary>
	private Point DrawVerticalTrapeziumCapNew(
		Point rightCenter,
		DrawingGroup drawing,
		double penScale,
		bool goRight = false)
	{
		// +1 builds toward larger X, -1 toward smaller X.
		double direction = goRight ? 1 : -1;

		// Subtracting 90 measures the tilt from the vertical, so a slope exactly 90° past the
		// angle gives zero and the plain rectangle.
		double angle = Maths.TransformToPrincipalAngle(_slope - _angle - VerticalBaselineLength);

		Point triangleTopV1;
		Point triangleTopV2;
		Point triangleBottomLeftEnd;
		Point triangleBottomRightEnd;

		double capSmall = 0.5 * _smallTriangleLength;
		double capLength = 2 * _capWidth;

		if (Maths.FuzzySign(angle, 1e-6) > 0)
		{
			// Same fit test as the horizontal cap: at 10° the trapezium keeps its flat edge about
			// 17.95 from rightCenter in the goRight direction.
			if (capSmall / System.Math.Tan(angle * System.Math.PI / 180) > capLength)
			{
				double alpha = capLength * System.Math.Tan(angle * System.Math.PI / 180);
				double beta = 0.5 * alpha;
				triangleBottomLeftEnd =
					new Point(rightCenter.X + direction * (alpha - beta), rightCenter.Y + 0.5 * capLength);
				triangleBottomRightEnd = new Point(rightCenter.X - direction * beta, rightCenter.Y - 0.5 * capLength);
				triangleTopV1 =
					new Point(rightCenter.X + direction * (capSmall - beta), rightCenter.Y - 0.5 * capLength);
				triangleTopV2 = new Point(rightCenter.X + direction * (capSmall - beta), rightCenter.Y + 0.5 * capLength);
				capSmall -= beta;
			}
			else
			{
				var alpha = capLength * System.Math.Tan(angle * System.Math.PI / 180);
				var beta = 0.5 * alpha;
				triangleBottomLeftEnd =
					new Point(rightCenter.X + direction * (alpha - beta), rightCenter.Y + 0.5 * capLength);
				triangleTopV2 = new Point(rightCenter.X + direction * (alpha - beta), rightCenter.Y + 0.5 * capLength);
				triangleBottomRightEnd = new Point(rightCenter.X - direction * beta, rightCenter.Y - 0.5 * capLength);
				triangleTopV1 =
					new Point(rightCenter.X + direction * (alpha - beta), rightCenter.Y - 0.5 * capLength);
				capSmall = alpha - beta;
			}
		}
		else if (Maths.FuzzySign(angle, 1e-6) < 0)
		{
			// A negative tilt swaps the X offsets of the two tilted-edge ends, mirroring the
			// positive case across the line through rightCenter.
			if (capSmall / System.Math.Tan(System.Math.Abs(angle) * System.Math.PI / 180) > capLength)
			{
				double alpha = capLength * System.Math.Tan(System.Math.Abs(angle) * System.Math.PI / 180);
				double beta = 0.5 * alpha;
				triangleBottomLeftEnd = new Point(rightCenter.X - direction * beta, rightCenter.Y + 0.5 * capLength);
				triangleBottomRightEnd =
					new Point(rightCenter.X + direction * (alpha - beta), rightCenter.Y - 0.5 * capLength);
				triangleTopV1 =
					new Point(rightCenter.X + direction * (capSmall - beta), rightCenter.Y - 0.5 * capLength);
				triangleTopV2 = new Point(rightCenter.X + direction * (capSmall - beta), rightCenter.Y + 0.5 * capLength);
				capSmall -= beta;
			}
			else
			{
				var alpha = capLength * System.Math.Tan(System.Math.Abs(angle) * System.Math.PI / 180);
				var beta = 0.5 * alpha;
				triangleBottomLeftEnd = new Point(rightCenter.X - direction * beta, rightCenter.Y + 0.5 * capLength);
				triangleTopV2 = new Point(rightCenter.X + direction * (alpha - beta), rightCenter.Y + 0.5 * capLength);
				triangleTopV1 = new Point(rightCenter.X + direction * (alpha - beta), rightCenter.Y - 0.5 * capLength);
				triangleBottomRightEnd =
					new Point(rightCenter.X + direction * (alpha - beta), rightCenter.Y - 0.5 * capLength);
				capSmall = alpha - beta;
			}
		}
		else
		{
			// No tilt: a rectangle from rightCenter.X to capSmall away along X, ±capWidth in Y.
			triangleBottomLeftEnd = new Point(rightCenter.X, rightCenter.Y - 0.5 * capLength);
			triangleBottomRightEnd = new Point(rightCenter.X, rightCenter.Y + 0.5 * capLength);
			triangleTopV2 = new Point(rightCenter.X + direction * capSmall, rightCenter.Y - 0.5 * capLength);
			triangleTopV1 = new Point(rightCenter.X + direction * capSmall, rightCenter.Y + 0.5 * capLength);
		}

		var pathFigure = new PathFigure();
		pathFigure.IsClosed = true;
		pathFigure.StartPoint = triangleBottomLeftEnd;
		pathFigure.Segments.Add(new LineSegment(triangleBottomRightEnd, true));
		pathFigure.Segments.Add(new LineSegment(triangleTopV1, true));
		pathFigure.Segments.Add(new LineSegment(triangleTopV2, true));
		var pathGeometry = new PathGeometry();
		pathGeometry.Figures.Add(pathFigure);
		var geometryGroup = new GeometryGroup();
		geometryGroup.Children.Add(pathGeometry);
		var geometryDrawing = new GeometryDrawing();
		geometryDrawing.Geometry = geometryGroup;
		geometryDrawing.Pen = new Pen(new SolidColorBrush(_stroke), _thick * penScale);
		geometryDrawing.Brush = new SolidColorBrush(_fill);
		drawing.Children.Insert(0, geometryDrawing);

		// The flat edge centre becomes the start of the next part.
		return new Point(rightCenter.X + direction * capSmall, rightCenter.Y);
	}

	/// <summary>
	/// Filled isosceles cap with its apex at centerTop and a base 2 × _capWidth wide (80 at
	/// defaults). The base lies half the small triangle side (25) below the apex, or above it when
	/// goUp is true. Returns the base centre, where caps, cups, rectangles or brackets continue.
	/// </summary>
	private Point DrawTriangleCapNew(Point centerTop, DrawingGroup drawing, double penScale, bool goUp = false)
	{
		// -1 for goUp moves the base toward smaller Y.
		double direction = goUp ? -1 : 1;

		var halfEquilateralTriangleLength = 0.5 * _smallTriangleLength;

		Point triangleBottomLeftEnd =
			centerTop + new Vector(-_capWidth, direction * halfEquilateralTriangleLength);
		Point triangleBottomRightEnd = centerTop + new Vector(_capWidth, direction * halfEquilateralTriangleLength);
		var pathFigure = new PathFigure();
		pathFigure.IsClosed = true;
		pathFigure.StartPoint = centerTop;
		pathFigure.Segments.Add(new LineSegment(triangleBottomRightEnd, true));
		pathFigure.Segments.Add(new LineSegment(triangleBottomLeftEnd, true));

		var pathGeometry = new PathGeometry();
		pathGeometry.Figures.Add(pathFigure);
		var geometryGroup = new GeometryGroup();
		geometryGroup.Children.Add(pathGeometry);
		var geometryDrawing = new GeometryDrawing();
		geometryDrawing.Geometry = geometryGroup;
		geometryDrawing.Pen = new Pen(new SolidColorBrush(_stroke), _thick * penScale);
		geometryDrawing.Brush = new SolidColorBrush(_fill);
		drawing.Children.Insert(0, geometryDrawing);

		// Base centre, 25 from the apex along the chosen direction.
		return new Point(centerTop.X, centerTop.Y + direction * halfEquilateralTriangleLength);
	}

	/// <summary>
	/// The small triangle cap turned a quarter: apex at rightCenter and a vertical base 25 away, to
	/// the right when goRight is true and to the left otherwise. The base spans ±_capWidth in Y.
	/// Returns the base centre.
	/// </summary>
	private Point DrawVerticalTriangleCapNew(
		Point rightCenter,
		DrawingGroup drawing,
		double penScale,
		bool goRight = false)
	{
		double direction = goRight ? 1 : -1;

		var halfEquilateralTriangleLength = 0.5 * _smallTriangleLength;

		Point triangleBottomLeftEnd =
			rightCenter + new Vector(direction * halfEquilateralTriangleLength, -_capWidth);
		Point triangleBottomRightEnd = rightCenter + new Vector(direction * halfEquilateralTriangleLength, _capWidth);
		var pathFigure = new PathFigure();
		pathFigure.IsClosed = true;
		pathFigure.StartPoint = rightCenter;
		pathFigure.Segments.Add(new LineSegment(triangleBottomRightEnd, true));
		pathFigure.Segments.Add(new LineSegment(triangleBottomLeftEnd, true));
		var pathGeometry = new PathGeometry();
		pathGeometry.Figures.Add(pathFigure);
		var geometryGroup = new GeometryGroup();
		geometryGroup.Children.Add(pathGeometry);
		var geometryDrawing = new GeometryDrawing();
		geometryDrawing.Geometry = geometryGroup;
		geometryDrawing.Pen = new Pen(new SolidColorBrush(_stroke), _thick * penScale);
		geometryDrawing.Brush = new SolidColorBrush(_fill);
		drawing.Children.Insert(0, geometryDrawing);

		return new Point(rightCenter.X + direction * halfEquilateralTriangleLength, rightCenter.Y);
	}

	/// <summary>
	/// Draws an open cap from centerTop, downwards (or upwards if goUp is true)
	/// </summary>
	/// <param name="centerTop"></param>
	/// <param name="drawing"></param>
	/// <param name="penScale"></param>
	/// <param name="goUp"></param>
	/// <returns>
	/// Returns the centre of the open end of the cap
	/// </returns>
	private Point DrawCapNew(Point centerTop, DrawingGroup drawing, double penScale, bool goUp = false)
	{
		// At defaults the cap is 80 wide and 50 deep. Going down from centerTop (x, y), it draws
		// (x-40, y+50) to (x-40, y), across to (x+40, y) and down to (x+40, y+50), then returns
		// (x, y+50).
		double direction = goUp ? -1 : 1;

		Point poiBottomLeft = centerTop + new Vector(-_capWidth, 0);
		Point poiBottomRight = centerTop + new Vector(_capWidth, 0);
		Point poiTopLeft = centerTop + new Vector(-_capWidth, direction * _capHeight);
		Point poiTopRight = centerTop + new Vector(_capWidth, direction * _capHeight);
		var geometryGroup = new GeometryGroup();
		geometryGroup.Children.Add(new LineGeometry(poiTopLeft, poiBottomLeft));
		geometryGroup.Children.Add(new LineGeometry(poiBottomLeft, poiBottomRight));
		geometryGroup.Children.Add(new LineGeometry(poiBottomRight, poiTopRight));
		var geometryDrawing = new GeometryDrawing();
		geometryDrawing.Geometry = geometryGroup;
		geometryDrawing.Pen = new Pen(new SolidColorBrush(_stroke), _thick * penScale);
		drawing.Children.Insert(0, geometryDrawing);

		return new Point(centerTop.X, centerTop.Y + direction * _capHeight);
	}
	
	/// <summary>
	/// The cap turned a quarter: its closed side is vertical through rightCenter, spanning
	/// ±_capWidth. Its open end lies _capHeight away in X, to the right when goRight is true.
	/// Returns the centre of the open end.
	/// </summary>
	private Point DrawVerticalCapNew(Point rightCenter, DrawingGroup drawing, double penScale, bool goRight)
	{
		double direction = goRight ? 1 : -1;

		Point poiBottomLeft = rightCenter + new Vector(0, -_capWidth);
		Point poiBottomRight = rightCenter + new Vector(0, _capWidth);
		Point poiTopLeft = rightCenter + new Vector(direction * _capHeight, -_capWidth);
		Point poiTopRight = rightCenter + new Vector(direction * _capHeight, _capWidth);
		var geometryGroup = new GeometryGroup();
		geometryGroup.Children.Add(new LineGeometry(poiTopLeft, poiBottomLeft));
		geometryGroup.Children.Add(new LineGeometry(poiBottomLeft, poiBottomRight));
		geometryGroup.Children.Add(new LineGeometry(poiBottomRight, poiTopRight));
		var geometryDrawing = new GeometryDrawing();
		geometryDrawing.Geometry = geometryGroup;
		geometryDrawing.Pen = new Pen(new SolidColorBrush(_stroke), _thick * penScale);
		drawing.Children.Insert(0, geometryDrawing);

		return new Point(rightCenter.X + direction * _capHeight, rightCenter.Y);
	}

	/// <summary>
	/// Moves the drawing point back by the overlap of cap and cup
	/// </summary>
	/// <param name="centerTop"></param>
	/// <param name="goUp"></param>
	/// <returns>
	/// Returns 'centerTop' shifted by the overlap, towards larger Y if goUp, otherwise towards smaller Y
	/// </returns>
	private Point InsertCapCupOverlapNew(Point centerTop, bool goUp = false)
	{
		// Worked numbers at defaults going down: a cap from y = 0 ends at 50, this step moves back
		// to 30, and the cup then spans 30 to 80. So the cap's 80-wide open end sits 20 units
		// inside the 100-wide cup.
		return goUp switch
		{
			true => new Point(centerTop.X, centerTop.Y + _cupCapOverlap),
			false => new Point(centerTop.X, centerTop.Y - _cupCapOverlap)
		};
	}
	
	/// <summary>
	/// The quarter-turned overlap steps back by _cupCapOverlap in X, against the goRight direction
	/// of travel.
	/// </summary>
	private Point InsertVerticalCapCupOverlapNew(Point rightCenter, bool goRight = false)
	{
		return goRight switch
		{
			true => new Point(rightCenter.X - _cupCapOverlap, rightCenter.Y),
			false => new Point(rightCenter.X + _cupCapOverlap, rightCenter.Y)
		};
	}

	/// <summary>
	/// Draws an open cup from centerTop, downwards (or upwards if goUp is true)
	/// </summary>
	/// <param name="centerTop"></param>
	/// <param name="drawing"></param>
	/// <param name="penScale"></param>
	/// <param name="goUp"></param>
	/// <returns>
	/// Returns the centre of the closed end of the cup
	/// </returns>
	private Point DrawCupNew(Point centerTop, DrawingGroup drawing, double penScale, bool goUp = false)
	{
		// The cup's open end is at centerTop and its closed bottom _cupHeight beyond. The returned
		// closed-end centre is where baselines or the spring's end go.
		double direction = goUp ? -1 : 1;

		Point poiTopLeft = centerTop + new Vector(-_cupWidth, direction * _cupHeight);
		Point poiTopRight = centerTop + new Vector(_cupWidth, direction * _cupHeight);
		Point poiBottomLeft = centerTop + new Vector(-_cupWidth, 0);
		Point poiBottomRight = centerTop + new Vector(_cupWidth, 0);
		var geometryGroup = new GeometryGroup();
		geometryGroup.Children.Add(new LineGeometry(poiBottomLeft, poiTopLeft));
		geometryGroup.Children.Add(new LineGeometry(poiTopLeft, poiTopRight));
		geometryGroup.Children.Add(new LineGeometry(poiTopRight, poiBottomRight));
		var geometryDrawing = new GeometryDrawing();
		geometryDrawing.Geometry = geometryGroup;
		geometryDrawing.Pen = new Pen(new SolidColorBrush(_stroke), _thick * penScale);
		drawing.Children.Insert(0, geometryDrawing);

		return new Point(centerTop.X, centerTop.Y + direction * _cupHeight);
	}

	/// <summary>
	/// The cup turned a quarter: open end on rightCenter, closed side _cupHeight along X toward
	/// goRight. Returns the closed side's centre.
	/// </summary>
	private Point DrawVerticalCupNew(Point rightCenter, DrawingGroup drawing, double penScale, bool goRight)
	{
		double direction = goRight ? 1 : -1;

		Point poiTopLeft = rightCenter + new Vector(direction * _cupHeight, -_cupWidth);
		Point poiTopRight = rightCenter + new Vector(direction * _cupHeight, _cupWidth);
		Point poiBottomLeft = rightCenter + new Vector(0, -_cupWidth);
		Point poiBottomRight = rightCenter + new Vector(0, _cupWidth);
		var geometryGroup = new GeometryGroup();
		geometryGroup.Children.Add(new LineGeometry(poiBottomLeft, poiTopLeft));
		geometryGroup.Children.Add(new LineGeometry(poiTopLeft, poiTopRight));
		geometryGroup.Children.Add(new LineGeometry(poiTopRight, poiBottomRight));
		var geometryDrawing = new GeometryDrawing();
		geometryDrawing.Geometry = geometryGroup;
		geometryDrawing.Pen = new Pen(new SolidColorBrush(_stroke), _thick * penScale);
		drawing.Children.Insert(0, geometryDrawing);

		return new Point(rightCenter.X + direction * _cupHeight, rightCenter.Y);
	}

	/// <summary>
	/// Draws a vertical top straight upwards, called Sup
	/// The structure is constructed bottom-side up which is not the same as the standard backwards sequence
	/// </summary>
	/// <param name="leftTop"></param>
	/// <param name="drawing"></param>
	/// <param name="penScale"></param>
	/// <returns>
	/// Returns the point twice the cap width left of leftTop
	/// </returns>
	private Point DrawVerticalSupNew(Point leftTop, DrawingGroup drawing, double penScale)
	{
		// The Double-end Bottom symbols pass leftTop _capWidth right of the triangle base centre
		// (x0, y0). At defaults the path runs (x0-40, y0) → (x0+40, y0) → (x0+40, y0+50) → (x0-10,
		// y0+50). That is a bar along the base, down the right side, then part way back left. The
		// returned start point feeds DrawVerticalSubNew.
		double lc = _capWidth;
		double ch = _cupHeight;
		double cw = _cupWidth;

		Point poiBottomRight = leftTop + new Vector(-2 * lc, 0);
		Point poiTopRight = leftTop;
		Point poiBottomLeft = poiTopRight + new Vector(0, cw);
		Point poiTopLeft = leftTop + new Vector(-ch, cw);

		var pathFigure = new PathFigure();
		pathFigure.IsClosed = false;
		pathFigure.StartPoint = poiBottomRight;
		pathFigure.Segments.Add(new LineSegment(poiTopRight, true));
		pathFigure.Segments.Add(new LineSegment(poiBottomLeft, true));
		pathFigure.Segments.Add(new LineSegment(poiTopLeft, true));
		var pathGeometry = new PathGeometry();
		pathGeometry.Figures.Add(pathFigure);
		var geometryGroup = new GeometryGroup();
		geometryGroup.Children.Add(pathGeometry);
		var geometryDrawing = new GeometryDrawing();
		geometryDrawing.Geometry = geometryGroup;
		geometryDrawing.Pen = new Pen(new SolidColorBrush(_stroke), _thick * penScale);
		drawing.Children.Insert(0, geometryDrawing);

		return new Point(leftTop.X - 2 * lc, leftTop.Y);
	}

	/// <summary>
	/// Draws Vertical Sub line, called Vertical Sub
	/// The structure is constructed bottom-side up which is not the same as the standard backwards sequence
	/// </summary>
	/// <param name="leftTop"></param>
	/// <param name="drawing"></param>
	/// <param name="penScale"></param>
	/// <returns>
	/// Returns the end of the first segment of the line
	/// </returns>
	private Point DrawVerticalSubNew(Point leftTop, DrawingGroup drawing, double penScale)
	{
		// Shifts the start by _capHeight in X and by half the cup-cap width difference in Y; Point
		// is a struct, so only the local copy changes. From the (x0-40, y0) returned by
		// DrawVerticalSupNew this gives (x0+10, y0+5). The path then runs to (x0-40, y0+5),
		// (x0-40, y0+55) and (x0+35, y0+55), nesting against the sup bracket from the other side.
		leftTop.X += this._capHeight;
		leftTop.Y += 0.5 * (_cupWidth - _capWidth);
		double lc = _capHeight;
		double cw = _cupWidth;
		double ch = 1.5 * _capHeight;

		Point poiBottomRight = leftTop;
		Point poiTopRight = leftTop + new Vector(-lc, 0);
		Point poiBottomLeft = poiTopRight + new Vector(0, cw);
		Point poiTopLeft = poiBottomLeft + new Vector(ch, 0);

		var pathFigure = new PathFigure();
		pathFigure.IsClosed = false;
		pathFigure.StartPoint = poiBottomRight;
		pathFigure.Segments.Add(new LineSegment(poiTopRight, true));
		pathFigure.Segments.Add(new LineSegment(poiBottomLeft, true));
		pathFigure.Segments.Add(new LineSegment(poiTopLeft, true));
		var pathGeometry = new PathGeometry();
		pathGeometry.Figures.Add(pathFigure);
		var geometryGroup = new GeometryGroup();
		geometryGroup.Children.Add(pathGeometry);
		var geometryDrawing = new GeometryDrawing();
		geometryDrawing.Geometry = geometryGroup;
		geometryDrawing.Pen = new Pen(new SolidColorBrush(_stroke), _thick * penScale);
		drawing.Children.Insert(0, geometryDrawing);

		// Returns the bracket's second corner, (x0-40, y0+5) in the trace above, where the
		// vertical short baselines start.
		return new Point(leftTop.X - lc, leftTop.Y);
	}


	/// <summary>
	/// Draws a horizontal top straight right, by default called Sup
	/// The structure is constructed bottom-side up which is not the same as the standard backwards sequence
	/// </summary>
	/// <param name="rightTop"></param>
	/// <param name="drawing"></param>
	/// <param name="penScale"></param>
	/// <returns>
	/// Returns the point twice the cap width from rightTop in the drawing direction
	/// </returns>
	private Point DrawSupNew(Point rightTop, DrawingGroup drawing, double penScale, bool goRight = false)
	{
		// The Double-end Right symbols pass rightTop = (x', y-40), _capWidth above the vertical
		// triangle base centre (x', y). With goRight at defaults the path runs (x', y+40) → (x',
		// y-40) → (x'+50, y-40) → (x'+50, y+10). The middle segment steps +_cupWidth in X for both
		// directions. Returns (x', y+40) for DrawSubNew.
		double direction = goRight ? 1 : -1;

		double lc = 2 * _capWidth;
		double ch = _cupHeight;
		double cw = _cupWidth;

		Point poiBottomRight = rightTop + new Vector(0, direction * lc);
		Point poiTopRight = rightTop;
		Point poiBottomLeft = poiTopRight + new Vector(cw, 0);
		Point poiTopLeft = rightTop + new Vector(cw, direction * ch);

		var pathFigure = new PathFigure();
		pathFigure.IsClosed = false;
		pathFigure.StartPoint = poiBottomRight;
		pathFigure.Segments.Add(new LineSegment(poiTopRight, true));
		pathFigure.Segments.Add(new LineSegment(poiBottomLeft, true));
		pathFigure.Segments.Add(new LineSegment(poiTopLeft, true));
		var pathGeometry = new PathGeometry();
		pathGeometry.Figures.Add(pathFigure);
		var geometryGroup = new GeometryGroup();
		geometryGroup.Children.Add(pathGeometry);
		var geometryDrawing = new GeometryDrawing();
		geometryDrawing.Geometry = geometryGroup;
		geometryDrawing.Pen = new Pen(new SolidColorBrush(_stroke), _thick * penScale);
		drawing.Children.Insert(0, geometryDrawing);

		return new Point(rightTop.X, rightTop.Y + direction * lc);
	}

	/// <summary>
	/// Draws a horizontal bottom straight right, by default called Sup
	/// The structure is constructed bottom-side up which is not the same as the standard backwards sequence
	/// </summary>
	/// <param name="rightTop"></param>
	/// <param name="drawing"></param>
	/// <param name="penScale"></param>
	/// <returns>
	/// Returns the end of the first segment of the line
	/// </returns>
	private Point DrawSubNew(Point rightTop, DrawingGroup drawing, double penScale, bool goRight = false)
	{
		double direction = goRight ? 1 : -1;

		// Shifts the start by 5 along the direction and by _capHeight toward smaller Y, changing
		// only the local struct copy. From (x', y+40) this gives (x'+5, y-10), and the path runs
		// to (x'+5, y+40), (x'+55, y+40) and (x'+55, y-35). Returns (x'+5, y+40), where the short
		// baselines begin.
		rightTop.X += direction * 0.5 * (_cupWidth - _capWidth);
		rightTop.Y -= _capHeight;
		double lc = _capHeight;
		double cw = _cupWidth;
		double ch = 1.5 * _capHeight;

		Point poiBottomRight = rightTop;
		Point poiTopRight = rightTop + new Vector(0, direction * lc);
		Point poiBottomLeft = poiTopRight + new Vector(cw, 0);
		Point poiTopLeft = poiBottomLeft + new Vector(0, -direction * ch);

		var pathFigure = new PathFigure();
		pathFigure.IsClosed = false;
		pathFigure.StartPoint = poiBottomRight;
		pathFigure.Segments.Add(new LineSegment(poiTopRight, true));
		pathFigure.Segments.Add(new LineSegment(poiBottomLeft, true));
		pathFigure.Segments.Add(new LineSegment(poiTopLeft, true));
		var pathGeometry = new PathGeometry();
		pathGeometry.Figures.Add(pathFigure);
		var geometryGroup = new GeometryGroup();
		geometryGroup.Children.Add(pathGeometry);
		var geometryDrawing = new GeometryDrawing();
		geometryDrawing.Geometry = geometryGroup;
		geometryDrawing.Pen = new Pen(new SolidColorBrush(_stroke), _thick * penScale);
		drawing.Children.Insert(0, geometryDrawing);

		return new Point(rightTop.X, rightTop.Y + direction * lc);
	}

	/// <summary>
	/// Horizontal line _baselineLength long (180 at defaults), centred on centerTop. Returns
	/// centerTop, so a gap step or hatches continue from the same centre.
	/// </summary>
	private Point DrawBaselineNew(Point centerTop, DrawingGroup drawing, double penScale)
	{
		var geometryGroup = new GeometryGroup();

		Point poiLeft = centerTop + new Vector(-_baselineLength / 2, 0d);
		Point poiRight = centerTop + new Vector(_baselineLength / 2, 0d);
		geometryGroup.Children.Add(new LineGeometry(poiLeft, poiRight));

		var geometryDrawing = new GeometryDrawing();
		geometryDrawing.Geometry = geometryGroup;
		geometryDrawing.Pen = new Pen(new SolidColorBrush(_stroke), _thick * penScale);
		drawing.Children.Insert(0, geometryDrawing);

		return centerTop;
	}

	/// <summary>
	/// Vertical line _baselineLength long, centred on rightCenter; returns rightCenter.
	/// </summary>
	private Point DrawVerticalBaselineNew(Point rightCenter, DrawingGroup drawing, double penScale)
	{
		var geometryGroup = new GeometryGroup();

		Point poiLeft = rightCenter + new Vector(0, -_baselineLength / 2);
		Point poiRight = rightCenter + new Vector(0, _baselineLength / 2);
		geometryGroup.Children.Add(new LineGeometry(poiLeft, poiRight));

		var geometryDrawing = new GeometryDrawing();
		geometryDrawing.Geometry = geometryGroup;
		geometryDrawing.Pen = new Pen(new SolidColorBrush(_stroke), _thick * penScale);
		drawing.Children.Insert(0, geometryDrawing);

		return rightCenter;
	}

	/// <summary>
	/// Horizontal line _verticalBaselineLength long (90 at defaults) starting at leftTop, toward
	/// larger X unless goUp is true. Returns the start, so the gap step and the second line reuse
	/// its left end.
	/// </summary>
	private Point DrawShortBaselineNew(Point leftTop, DrawingGroup drawing, double penScale, bool goUp = false)
	{
		double direction = goUp ? -1 : 1;

		var geometryGroup = new GeometryGroup();

		Point poiLeft = leftTop;
		Point poiRight = leftTop + new Vector(direction * _verticalBaselineLength, 0d);
		geometryGroup.Children.Add(new LineGeometry(poiLeft, poiRight));

		var geometryDrawing = new GeometryDrawing();
		geometryDrawing.Geometry = geometryGroup;
		geometryDrawing.Pen = new Pen(new SolidColorBrush(_stroke), _thick * penScale);
		drawing.Children.Insert(0, geometryDrawing);

		return leftTop;
	}

	private Point DrawVerticalShortBaselineNew(Point leftTop, DrawingGroup drawing, double penScale)
	{
		var geometryGroup = new GeometryGroup();

		Point poiLeft = leftTop;
		Point poiRight = leftTop + new Vector(0d, _verticalBaselineLength);
		geometryGroup.Children.Add(new LineGeometry(poiLeft, poiRight));

		var geometryDrawing = new GeometryDrawing();
		geometryDrawing.Geometry = geometryGroup;
		geometryDrawing.Pen = new Pen(new SolidColorBrush(_stroke), _thick * penScale);
		drawing.Children.Insert(0, geometryDrawing);

		return leftTop;
	}

	/// <summary>
	/// Steps by _gapBetweenTwoBaselines (30 at defaults) toward larger Y, or toward smaller Y when
	/// goUp is true, to place the second line of a baseline pair.
	/// </summary>
	private Point InsertBaselineGapNew(Point drawPoint, bool goUp = false)
	{
		return goUp switch
		{
			true => new Point(drawPoint.X, drawPoint.Y - _gapBetweenTwoBaselines),
			false => new Point(drawPoint.X, drawPoint.Y + _gapBetweenTwoBaselines)
		};
	}

	/// <summary>
	/// Steps by the gap in X: toward larger X when goRight is true, toward smaller X otherwise.
	/// </summary>
	private Point InsertVerticalBaselineGapNew(Point drawPoint, bool goRight = false)
	{
		return goRight switch
		{
			true => new Point(drawPoint.X + _gapBetweenTwoBaselines, drawPoint.Y),
			false => new Point(drawPoint.X - _gapBetweenTwoBaselines, drawPoint.Y)
		};
	}

	/// <summary>
	/// Six hatches on a horizontal baseline centred on centerTop. They start at its right end, step
	/// left by delta_s and slant left. They lean toward larger Y going down, or toward smaller Y
	/// when goUp is true. Returns the point delta_x past centerTop in the stacking direction.
	/// </summary>
	private Point DrawDiagonalsNew(Point centerTop, DrawingGroup drawing, double dPenScale, bool goUp = false)
	{
		double direction = goUp ? -1 : 1;

		Point ptCenterOfBaseline = new Point(
			centerTop.X + _baselineLength / 2,
			centerTop.Y);

		const int count = 6;

		// 45 degrees in radians; with a 30-unit hatch both legs come to about 21.21.
		const double theta = DiagonalAngle / 180 * System.Math.PI;
		double delta_x = _diagonalLength * System.Math.Cos(theta);
		double delta_y = _diagonalLength * System.Math.Sin(theta);
		// Spacing chosen so the last hatch ends at the baseline's left end: (180 - 21.21) / 5 ≈
		// 31.76, and 5 × 31.76 + 21.21 = 180.
		double delta_s = (_baselineLength - delta_y) / (count - 1);

		var geometryGroup = new GeometryGroup();
		for (int i = 0; i < count; i++)
		{
			Point v1 = ptCenterOfBaseline + new Vector(-1 * i * delta_s, 0);
			Point v2 = v1 + new Vector(-1 * delta_y, direction * delta_x);
			geometryGroup.Children.Add(new LineGeometry(v1, v2));
		}

		var geometryDrawing = new GeometryDrawing();
		geometryDrawing.Geometry = geometryGroup;
		// Hatches use half the normal pen through DiagonalThickScale.
		geometryDrawing.Pen = new Pen(new SolidColorBrush(_stroke), _thick * DiagonalThickScale * dPenScale);
		drawing.Children.Insert(0, geometryDrawing);

		return new Point(centerTop.X, centerTop.Y + direction * delta_x);
	}

	/// <summary>
	/// Six hatches on a vertical baseline centred on rightCenter. They start at its lower end,
	/// rightCenter.Y + 90, step toward smaller Y by about 31.76, and lean toward larger Y and
	/// toward goRight in X. At defaults the first covers y+90 to y+111.21 and the last y-68.79 to
	/// y-47.58. Returns rightCenter moved 21.21 in Y, not in X.
	/// </summary>
	private Point DrawVerticalDiagonalsNew(
		Point rightCenter,
		DrawingGroup drawing,
		double dPenScale,
		bool goRight = false)
	{
		double direction = goRight ? 1 : -1;

		Point ptCenterOfBaseline = new Point(
			rightCenter.X,
			rightCenter.Y + _baselineLength / 2);

		const int count = 6;

		const double theta = DiagonalAngle / 180 * System.Math.PI;
		double delta_x = _diagonalLength * System.Math.Cos(theta);
		double delta_y = _diagonalLength * System.Math.Sin(theta);
		double delta_s = (_baselineLength - delta_y) / (count - 1);

		var geometryGroup = new GeometryGroup();
		for (int i = 0; i < count; i++)
		{
			Point v1 = ptCenterOfBaseline + new Vector(0, -1 * i * delta_s);
			Point v2 = v1 + new Vector(direction * delta_y, delta_x);
			geometryGroup.Children.Add(new LineGeometry(v1, v2));
		}

		var geometryDrawing = new GeometryDrawing();
		geometryDrawing.Geometry = geometryGroup;
		geometryDrawing.Pen = new Pen(new SolidColorBrush(_stroke), _thick * DiagonalThickScale * dPenScale);
		drawing.Children.Insert(0, geometryDrawing);

		return new Point(rightCenter.X, rightCenter.Y + delta_x);
	}
	
	/// <summary>
	/// Three hatches on a vertical short baseline running 90 down from leftTop. They start at its
	/// lower end and step up by (90 - 21.21) / 2 ≈ 34.39. They lean toward smaller X and smaller Y
	/// when goRight is false, and toward larger X and larger Y when it is true. Returns leftTop
	/// moved 21.21 in X along the direction.
	/// </summary>
	private Point DrawVerticalShortDiagonalsNew(Point leftTop, DrawingGroup drawing, double dPenScale, bool goRight = false)
	{
		double direction = goRight ? 1 : -1;

		var geometryGroup = new GeometryGroup();

		Point ptCenterOfBaseline = new Point(
			leftTop.X,
			leftTop.Y + _verticalBaselineLength);

		const int count = VerticalDiagonalCount;

		const double theta = DiagonalAngle / 180 * System.Math.PI;
		double delta_x = _diagonalLength * System.Math.Cos(theta);
		double delta_y = _diagonalLength * System.Math.Sin(theta);
		double delta_s = (_verticalBaselineLength - delta_y) / (count - 1);

		for (int i = 0; i < count; i++)
		{
			Point v1 = ptCenterOfBaseline + new Vector(0, -1 * i * delta_s);
			Point v2 = v1 + new Vector(direction * delta_y, direction * delta_x);
			geometryGroup.Children.Add(new LineGeometry(v1, v2));
		}

		var geometryDrawing = new GeometryDrawing();
		geometryDrawing.Geometry = geometryGroup;
		geometryDrawing.Pen = new Pen(new SolidColorBrush(_stroke), _thick * DiagonalThickScale * dPenScale);
		drawing.Children.Insert(0, geometryDrawing);

		return new Point(leftTop.X + direction * delta_x, leftTop.Y);
	}

	/// <summary>
	/// Three hatch lines under a horizontal short baseline. They start at its right end, leftTop +
	/// 90, step left and slant left, so the last one ends at leftTop.
	/// </summary>
	private Point DrawShortDiagonalsNew(Point leftTop, DrawingGroup drawing, double dPenScale, bool goUp = false)
	{
		double direction = goUp ? -1 : 1;

		Point ptCenterOfBaseline = new Point(
			leftTop.X + _verticalBaselineLength,
			leftTop.Y);

		const int count = VerticalDiagonalCount;

		const double theta = DiagonalAngle / 180 * System.Math.PI;
		double delta_x = _diagonalLength * System.Math.Cos(theta);
		double delta_y = _diagonalLength * System.Math.Sin(theta);
		// The same spacing rule on 90 units: (90 - 21.21) / 2 ≈ 34.39, so the three hatches fill
		// the short line.
		double delta_s = (_verticalBaselineLength - delta_y) / (count - 1);

		var geometryGroup = new GeometryGroup();
		for (int i = 0; i < count; i++)
		{
			Point v1 = ptCenterOfBaseline + new Vector(-1 * i * delta_s, 0);
			Point v2 = v1 + new Vector(-1 * delta_x, direction * delta_y);
			geometryGroup.Children.Add(new LineGeometry(v1, v2));
		}

		var geometryDrawing = new GeometryDrawing();
		geometryDrawing.Geometry = geometryGroup;
		geometryDrawing.Pen = new Pen(new SolidColorBrush(_stroke), _thick * DiagonalThickScale * dPenScale);
		drawing.Children.Insert(0, geometryDrawing);

		// Returns leftTop moved one hatch leg along the stacking direction in Y.
		return new Point(leftTop.X, leftTop.Y + direction * delta_y);
	}

	/// <summary>
	/// Filled circle of _centerCircleRadius (15 at defaults) centred on the given point. Returns
	/// that centre, so the next part's apex sits at the circle's middle.
	/// </summary>
	private Point DrawCircleNew(Point centerTop, DrawingGroup drawing, double penScale)
	{
		Point centerDraw = new Point(centerTop.X, centerTop.Y);
		Geometry geometry = new EllipseGeometry(centerDraw, _centerCircleRadius, _centerCircleRadius);
		var geometryGroup = new GeometryGroup();
		geometryGroup.Children.Add(geometry);
		var geometryDrawing = new GeometryDrawing();
		geometryDrawing.Geometry = geometryGroup;
		geometryDrawing.Pen = new Pen(new SolidColorBrush(_stroke), _thick * penScale);
		geometryDrawing.Brush = new SolidColorBrush(_fill);
		drawing.Children.Insert(0, geometryDrawing);

		return centerDraw;
	}

	/// <summary>
	/// The circle's centre is shifted by its radius along X, so its edge touches the given point
	/// and the circle lies on the goRight side. Returns the shifted centre.
	/// </summary>
	private Point DrawVerticalCircleNew(Point centerTop, DrawingGroup drawing, double penScale, bool goRight = false)
	{
		double direction = goRight ? 1 : -1;

		Point centerDraw = new Point(centerTop.X + direction * _centerCircleRadius, centerTop.Y);
		Geometry geometry = new EllipseGeometry(centerDraw, _centerCircleRadius, _centerCircleRadius);
		var geometryGroup = new GeometryGroup();
		geometryGroup.Children.Add(geometry);
		var geometryDrawing = new GeometryDrawing();
		geometryDrawing.Geometry = geometryGroup;
		geometryDrawing.Pen = new Pen(new SolidColorBrush(_stroke), _thick * penScale);
		geometryDrawing.Brush = new SolidColorBrush(_fill);
		drawing.Children.Insert(0, geometryDrawing);

		return centerDraw;
	}

	/// <summary>
	/// Filled half disc on a diameter 2 × _centerCircleRadius long through centerTop. The
	/// diameter's ends are rotated by the negative principal angle of slope minus angle about
	/// centerTop, then joined by a straight edge and an arc. DrawSelf later rotates the whole group
	/// by -_angle, and the two rotations add. Returns centerTop unchanged.
	/// </summary>
	private Point DrawHalfCircleNew(Point centerTop, DrawingGroup drawing, double penScale)
	{
		double angle = Maths.TransformToPrincipalAngle(_slope - _angle);

		Matrix rotateMatrix = new Matrix(); // a clean, unit matrix (1,0,0,1,0,0)
		// Matrix.RotateAt takes degrees and turns about the given centre; the angle is negated, as
		// in DrawSelf's rotation.
		rotateMatrix.RotateAt(-angle, centerTop.X, centerTop.Y);

		Point ptSemicircleStart = new Point(
			centerTop.X - _centerCircleRadius,
			centerTop.Y);
		Point ptSemicircleEnd = new Point(
			centerTop.X + _centerCircleRadius,
			centerTop.Y);
		// Only the two diameter ends need rotating; the arc is defined by them and by the radius.
		Point rotatedPtSemicircleStart = Point.Multiply(ptSemicircleStart, rotateMatrix);
		Point rotatedPtSemicircleEnd = Point.Multiply(ptSemicircleEnd, rotateMatrix);

		var pathFigure = new PathFigure();
		pathFigure.IsClosed = true;
		pathFigure.StartPoint = rotatedPtSemicircleStart;
		pathFigure.Segments.Add(new LineSegment(rotatedPtSemicircleEnd, true));
		// Between the ends of a diameter both possible arcs are half circles, so SweepDirection
		// alone fixes which side of the diameter is filled.
		pathFigure.Segments.Add(new ArcSegment(
			rotatedPtSemicircleStart,
			new Size(_centerCircleRadius, _centerCircleRadius),
			0,
			isLargeArc: true,
			sweepDirection: SweepDirection.Clockwise,
			isStroked: true));

		var pathGeometry = new PathGeometry();
		pathGeometry.Figures.Add(pathFigure);
		var geometryGroup = new GeometryGroup();
		geometryGroup.Children.Add(pathGeometry);
		var geometryDrawing = new GeometryDrawing();
		geometryDrawing.Geometry = geometryGroup;
		geometryDrawing.Pen = new Pen(new SolidColorBrush(_stroke), _thick * penScale);
		geometryDrawing.Brush = new SolidColorBrush(_fill);
		drawing.Children.Insert(0, geometryDrawing);

		return centerTop;
	}

	/// <summary>
	/// Filled equilateral triangle with side _largeTriangleLength (120 at defaults) and its apex at
	/// topCenter. The base lies 120 × sin 60° ≈ 103.92 below, or above when goUp is true, and spans
	/// ±60 in X. Returns the base centre for the baselines.
	/// </summary>
	private Point DrawLargeTriangleNew(Point topCenter, DrawingGroup drawing, double dPenScale, bool goUp = false)
	{
		double direction = goUp ? -1 : 1;

		const double rad_60 = 60 * System.Math.PI / 180;
		double equilateralTriangleLength = _largeTriangleLength;
		double delta_x = equilateralTriangleLength * System.Math.Cos(rad_60);
		double delta_y = equilateralTriangleLength * System.Math.Sin(rad_60);

		Point[] vertices =
		{
			topCenter,
			new Point(topCenter.X + delta_x, topCenter.Y + direction * delta_y),
			new Point(topCenter.X - delta_x, topCenter.Y + direction * delta_y)
		};

		var pathFigure = new PathFigure();
		pathFigure.IsClosed = true;
		pathFigure.StartPoint = vertices[0];
		pathFigure.Segments.Add(new LineSegment(vertices[1], true));
		pathFigure.Segments.Add(new LineSegment(vertices[2], true));
		var pathGeometry = new PathGeometry();
		pathGeometry.Figures.Add(pathFigure);
		var geometryGroup = new GeometryGroup();
		geometryGroup.Children.Add(pathGeometry);
		var geometryDrawing = new GeometryDrawing();
		geometryDrawing.Geometry = geometryGroup;
		geometryDrawing.Pen = new Pen(new SolidColorBrush(_stroke), _thick * dPenScale);
		geometryDrawing.Brush = new SolidColorBrush(_fill);
		drawing.Children.Insert(0, geometryDrawing);

		return new Point(topCenter.X, topCenter.Y + direction * delta_y);
	}
	
	/// <summary>
	/// The large triangle turned a quarter: apex at rightCenter and a vertical base about 103.92
	/// away in X toward goRight, spanning ±60 in Y. Returns the base centre.
	/// </summary>
	private Point DrawVerticalLargeTriangleNew(Point rightCenter, DrawingGroup drawing, double dPenScale, bool goRight = false)
	{
		const double rad_60 = 60 * System.Math.PI / 180;
		double equilateralTriangleLength = _largeTriangleLength;
		double delta_x = equilateralTriangleLength * System.Math.Cos(rad_60);
		double delta_y = equilateralTriangleLength * System.Math.Sin(rad_60);
		double direction = goRight ? 1 : -1;

		Point[] vertices =
		{
			rightCenter,
			new Point(rightCenter.X + direction * delta_y, rightCenter.Y - delta_x),
			new Point(rightCenter.X + direction * delta_y, rightCenter.Y + delta_x)
		};

		var pathFigure = new PathFigure();
		pathFigure.IsClosed = true;
		pathFigure.StartPoint = vertices[0];
		pathFigure.Segments.Add(new LineSegment(vertices[1], true));
		pathFigure.Segments.Add(new LineSegment(vertices[2], true));
		var pathGeometry = new PathGeometry();
		pathGeometry.Figures.Add(pathFigure);
		var geometryGroup = new GeometryGroup();
		geometryGroup.Children.Add(pathGeometry);
		var geometryDrawing = new GeometryDrawing();
		geometryDrawing.Geometry = geometryGroup;
		geometryDrawing.Pen = new Pen(new SolidColorBrush(_stroke), _thick * dPenScale);
		geometryDrawing.Brush = new SolidColorBrush(_fill);
		drawing.Children.Insert(0, geometryDrawing);

		return new Point(rightCenter.X + direction * delta_y, rightCenter.Y);
	}

	/// <summary>
	/// Filled rectangle hanging from centerTop, 2 × _capWidth wide (80 at defaults) and
	/// _smallTriangleLength plus extraHeight tall (50 with no extra). Returns the centre of its
	/// lower edge.
	/// </summary>
	private Point DrawRectangleNew(Point centerTop, DrawingGroup drawing, double penScale, double extraHeight = 0)
	{
		Point poiTopLeft = new Point(
			centerTop.X - _capWidth,
			centerTop.Y);
		Point poiBottomRight = new Point(
			centerTop.X + _capWidth,
			centerTop.Y + _smallTriangleLength + extraHeight);

		Geometry geometry = new RectangleGeometry(
			new Rect(poiTopLeft, poiBottomRight),
			radiusX: 0,
			radiusY: 0);
		var geometryGroup = new GeometryGroup();
		geometryGroup.Children.Add(geometry);
		var geometryDrawing = new GeometryDrawing();
		geometryDrawing.Geometry = geometryGroup;
		geometryDrawing.Pen = new Pen(new SolidColorBrush(_stroke), _thick * penScale);
		geometryDrawing.Brush = new SolidColorBrush(_fill);
		drawing.Children.Insert(0, geometryDrawing);

		return new Point(centerTop.X, poiBottomRight.Y);
	}
	
	/// <summary>
	/// The rectangle turned a quarter: from rightCenter it runs _smallTriangleLength along X toward
	/// goRight and ±_capWidth in Y. A Rect built from two corner points spans both corners
	/// whichever order they come in, so going left still works. Returns the centre of the far side.
	/// </summary>
	private Point DrawVerticalRectangleNew(Point rightCenter, DrawingGroup drawing, double penScale, bool goRight = false)
	{
		double direction = goRight ? 1 : -1;
		double lengthCorrection = 0;
		Point poiTopLeft = new Point(
			rightCenter.X,
			rightCenter.Y - _capWidth);
		Point poiBottomRight = new Point(
			rightCenter.X + direction * _smallTriangleLength + lengthCorrection,
			rightCenter.Y + _capWidth);

		Geometry geometry = new RectangleGeometry(
			new Rect(poiTopLeft, poiBottomRight),
			radiusX: 0,
			radiusY: 0);
		var geometryGroup = new GeometryGroup();
		geometryGroup.Children.Add(geometry);
		var geometryDrawing = new GeometryDrawing();
		geometryDrawing.Geometry = geometryGroup;
		geometryDrawing.Pen = new Pen(new SolidColorBrush(_stroke), _thick * penScale);
		geometryDrawing.Brush = new SolidColorBrush(_fill);
		drawing.Children.Insert(0, geometryDrawing);

		return new Point(poiBottomRight.X, rightCenter.Y);
	}

	/// <summary>
	/// Zigzag spring from centerTop along direction. Seven points sit at sixths of the vector.
	/// Points 2 and 4 move half of _springWidth to one side of the axis along the unit normal,
	/// point 3 to the other side, and points 0, 1, 5 and 6 stay on the axis. For an 80-long spring
	/// at defaults that gives a 13.33 lead, three 25-unit swings and a 13.33 tail. Returns
	/// centerTop + direction.
	/// </summary>
	private Point DrawSpringNew(Point centerTop, Vector direction, DrawingGroup drawing, double penScale)
	{
		// The swings go along this normal; the positions along the axis come from direction alone.
		Vector unitNormal = Maths.UnitNormal(direction, true);

		var pathFigure = new PathFigure();
		pathFigure.IsClosed = false;

		for (int i = 0; i < SpringSegmentCount; i++)
		{
			// 1d / 6 keeps the step fractional; integer 1 / 6 would be 0 and collapse every point
			// onto centerTop.
			Point tmp = centerTop + i * (1d / 6) * direction;
			// Only points 2, 3 and 4 swing: the sign is +1 for even i and -1 for odd i.
			if (i > 1 && i < 5)
			{
				double sign = i % 2 == 0 ? 1 : -1;
				tmp += sign * 0.5 * _springWidth * unitNormal;
			}

			if (i == 0)
			{
				pathFigure.StartPoint = tmp;
			}
			else
			{
				pathFigure.Segments.Add(new LineSegment(tmp, true));
			}
		}

		var pathGeometry = new PathGeometry();
		pathGeometry.Figures.Add(pathFigure);
		var geometryGroup = new GeometryGroup();
		geometryGroup.Children.Add(pathGeometry);
		var geometryDrawing = new GeometryDrawing();
		geometryDrawing.Geometry = geometryGroup;
		geometryDrawing.Pen = new Pen(new SolidColorBrush(_stroke), _thick * penScale);
		drawing.Children.Insert(0, geometryDrawing);

		// The spring's far end; callers pass the cup bottom minus the start, so this lands on the
		// cup bottom.
		return centerTop + direction;
	}

	/// <summary>
	/// Line _largeTriangleLength long from drawPoint toward larger Y, drawn with a doubled pen;
	/// returns drawPoint.
	/// </summary>
	private Point DrawStickNew(Point drawPoint, DrawingGroup drawing, double penScale)
	{
		Point poiTopOfStick = drawPoint + new Vector(0d, _largeTriangleLength);
		Geometry geometry = new LineGeometry(drawPoint, poiTopOfStick);
		var geometryGroup = new GeometryGroup();
		geometryGroup.Children.Add(geometry);
		var geometryDrawing = new GeometryDrawing();
		geometryDrawing.Geometry = geometryGroup;
		geometryDrawing.Pen = new Pen(new SolidColorBrush(_stroke), 2d * _thick * penScale);
		drawing.Children.Insert(0, geometryDrawing);
		return drawPoint;
	}

	/// <summary>
	/// Right setup, code 1: a cap and cup joined by the overlap, then a baseline pair and hatches.
	/// The Double end builds along X to the right: at defaults the cap spans x to x+50 and the cup
	/// x+30 to x+80, with baselines at x+80 and x+110. Left and Right ends build the same stack
	/// along Y.
	/// </summary>
	private void DrawRightSymbol001(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
		
		if (_endLocation == EndLocationType.Double)
		{
			bool goRight = true;
			
			Point ptGraph = StartPosition();
			ptGraph = DrawVerticalCapNew(ptGraph, dgGraph, penScale, goRight);
			ptGraph = InsertVerticalCapCupOverlapNew(ptGraph, goRight);
			ptGraph = DrawVerticalCupNew(ptGraph, dgGraph, penScale, goRight);
			ptGraph = DrawVerticalBaselineNew(ptGraph, dgGraph, penScale);
			ptGraph = InsertVerticalBaselineGapNew(ptGraph, goRight);
			ptGraph = DrawVerticalBaselineNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawVerticalDiagonalsNew(ptGraph, dgGraph, penScale, goRight);
		}
		else if (_endLocation == EndLocationType.Left || _endLocation == EndLocationType.Right)
		{
			// goBottom is passed as goUp, so a Right end stacks toward smaller Y and a Left end
			// toward larger Y. An end location that is none of Double, Left and Right draws
			// nothing here.
			bool goBottom = _endLocation == EndLocationType.Right;
			
			//dash bar dofs
			Point ptGraph = StartPosition();
			ptGraph = DrawCapNew(ptGraph, dgGraph, penScale, goBottom);
			ptGraph = InsertCapCupOverlapNew(ptGraph, goBottom);
			ptGraph = DrawCupNew(ptGraph, dgGraph, penScale, goBottom);
			ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);
			ptGraph = InsertBaselineGapNew(ptGraph, goBottom);
			ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);

			ptGraph = DrawDiagonalsNew(ptGraph, dgGraph, penScale, goBottom);
		}
	}

	/// <summary>
	/// Right setup, code 2: hinge, coil and triangle cap ahead of the code-1 dash stack. The Double
	/// end uses the half circle and X-running parts, with the triangle base 25 right of the start
	/// at defaults; from there the cap reaches x+75, the cup x+105 and the baselines x+105 and
	/// x+135. Left and Right ends use a full circle and stack along Y.
	/// </summary>
	private void DrawRightSymbol002(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
			
		if (_endLocation == EndLocationType.Double)
		{
			bool goRight = true;
			
			//angle bar dofs
			Point ptGraph = StartPosition();
			ptGraph = DrawHalfCircleNew(ptGraph, dgGraph, penScale);
			// The coil is centred on the hinge and returns the same point, so the triangle apex
			// sits at the hinge centre.
			ptGraph = DrawVerticalTriangleCapCoilNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawVerticalTriangleCapNew(ptGraph, dgGraph, penScale, goRight);
			ptGraph = DrawVerticalCapNew(ptGraph, dgGraph, penScale, goRight);
			ptGraph = InsertVerticalCapCupOverlapNew(ptGraph, goRight);
			ptGraph = DrawVerticalCupNew(ptGraph, dgGraph, penScale, goRight);
			ptGraph = DrawVerticalBaselineNew(ptGraph, dgGraph, penScale);
			ptGraph = InsertVerticalBaselineGapNew(ptGraph, goRight);
			ptGraph = DrawVerticalBaselineNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawVerticalDiagonalsNew(ptGraph, dgGraph, penScale, goRight);
		}
		else if (_endLocation == EndLocationType.Left || _endLocation == EndLocationType.Right)
		{
			// As in code 1, a Right end stacks toward smaller Y.
			bool goBottom = _endLocation == EndLocationType.Right;
			
			//equi triangle dofs
			Point ptGraph = StartPosition();
			ptGraph = DrawCircleNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawTriangleCapCoilNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawTriangleCapNew(ptGraph, dgGraph, penScale, goBottom);

			//dash bar dofs
			ptGraph = DrawCapNew(ptGraph, dgGraph, penScale, goBottom);
			ptGraph = InsertCapCupOverlapNew(ptGraph, goBottom);
			ptGraph = DrawCupNew(ptGraph, dgGraph, penScale, goBottom);
			ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);
			ptGraph = InsertBaselineGapNew(ptGraph, goBottom);
			ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawDiagonalsNew(ptGraph, dgGraph, penScale, goBottom);
		}
	}

	/// <summary>
	/// Right setup, code 10. Double: half circle and vertical triangle cap, then a vertical
	/// rectangle, with a short baseline pair along the rectangle's lower long edge. With the
	/// triangle base at (x', y), the rectangle spans x' to x'+50 and y-40 to y+40 at defaults. The
	/// baselines then run 90 units from (x', y+40) and (x', y+70). Left/Right: full circle and
	/// large triangle with a baseline pair and hatches at its base.
	/// </summary>
	private void DrawRightSymbol010(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
			
		if (_endLocation == EndLocationType.Double)
		{
			bool goRight = true;
			
			//angle bar
			Point ptGraph = StartPosition();
			ptGraph = DrawHalfCircleNew(ptGraph, dgGraph, penScale);

			//dash bar dofs
			ptGraph = DrawVerticalTriangleCapNew(ptGraph, dgGraph, penScale, goRight);
			Point triangleBottomCenter = ptGraph;
			ptGraph = DrawVerticalRectangleNew(ptGraph, dgGraph, penScale, goRight);

			// Lower-left corner of the rectangle, _capWidth below the triangle base centre.
			Point baselineDrawPoint = new Point(
				triangleBottomCenter.X,
				triangleBottomCenter.Y + _capWidth);
			baselineDrawPoint = DrawShortBaselineNew(baselineDrawPoint, dgGraph, penScale);
			// With no goUp argument the second short baseline is 30 lower, toward larger Y.
			baselineDrawPoint = InsertBaselineGapNew(baselineDrawPoint);
			// The lambda on the next line is invoked at once, so it acts as a plain call whose
			// returned point is discarded; the hatches hang under this second line.
			baselineDrawPoint = DrawShortBaselineNew(baselineDrawPoint, dgGraph, penScale);
			
			((Action)(() => DrawShortDiagonalsNew(baselineDrawPoint, dgGraph, penScale)))();
		}
		else if (_endLocation == EndLocationType.Left || _endLocation == EndLocationType.Right)
		{
			bool goBottom = _endLocation == EndLocationType.Right;
			
			//equi triangle dofs
			Point ptGraph = StartPosition();
			ptGraph = DrawCircleNew(ptGraph, dgGraph, penScale);
			// goBottom as goUp: a Right end points the triangle toward smaller Y, so the baselines
			// and hatches follow on that side.
			ptGraph = DrawLargeTriangleNew(ptGraph, dgGraph, penScale, goBottom);

			ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);
			ptGraph = InsertBaselineGapNew(ptGraph, goBottom);
			ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);
			
			((Action)(() => DrawDiagonalsNew(ptGraph, dgGraph, penScale, goBottom)))();
		}
	}

	/// <summary>
	/// Right setup, code 11. Double: a vertical trapezium cap replaces hinge and triangle, then the
	/// rectangle and short baseline pair as in code 10. Left/Right: only a baseline pair and
	/// hatches at the start point, with nothing above them.
	/// </summary>
	private void DrawRightSymbol011(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
			
		if (_endLocation == EndLocationType.Double)
		{
			bool goRight = true;
			
			//angle bar
			Point ptGraph = StartPosition();
			ptGraph = DrawVerticalTrapeziumCapNew(ptGraph, dgGraph, penScale, goRight);

			//dash bar dofs
			Point triangleBottomCenter = ptGraph;
			// The rectangle starts at the trapezium's flat edge, whose X depends on the tilt, so
			// the baselines move with it.
			ptGraph = DrawVerticalRectangleNew(ptGraph, dgGraph, penScale, goRight);

			Point baselineDrawPoint = new Point(
				triangleBottomCenter.X,
				triangleBottomCenter.Y + _capWidth);
			baselineDrawPoint = DrawShortBaselineNew(baselineDrawPoint, dgGraph, penScale);
			baselineDrawPoint = InsertBaselineGapNew(baselineDrawPoint);
			baselineDrawPoint = DrawShortBaselineNew(baselineDrawPoint, dgGraph, penScale);
			
			((Action)(() => DrawShortDiagonalsNew(baselineDrawPoint, dgGraph, penScale)))();
		}
		else if (_endLocation == EndLocationType.Left || _endLocation == EndLocationType.Right)
		{
			bool goBottom = _endLocation == EndLocationType.Right;
			
			//equi triangle dofs
			Point ptGraph = StartPosition();
			ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);
			ptGraph = InsertBaselineGapNew(ptGraph, goBottom);
			ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);
			
			((Action)(() => DrawDiagonalsNew(ptGraph, dgGraph, penScale, goBottom)))();
		}
	}

	/// <summary>
	/// Right setup, code 12. Double: the coil is drawn before the half circle, so with front
	/// insertion it renders above the half circle. The rest follows code 10. Left/Right repeats
	/// code 10's branch without a coil.
	/// </summary>
	private void DrawRightSymbol012(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
			
		if (_endLocation == EndLocationType.Double)
		{
			bool goRight = true;
			
			//angle bar dofs
			Point ptGraph = StartPosition();
			ptGraph = DrawVerticalTriangleCapCoilNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawHalfCircleNew(ptGraph, dgGraph, penScale);

			//dash bar dofs
			ptGraph = DrawVerticalTriangleCapNew(ptGraph, dgGraph, penScale, goRight);
			Point triangleBottomCenter = ptGraph;
			ptGraph = DrawVerticalRectangleNew(ptGraph, dgGraph, penScale, goRight);

			Point baselineDrawPoint = new Point(
				triangleBottomCenter.X,
				triangleBottomCenter.Y + _capWidth);
			baselineDrawPoint = DrawShortBaselineNew(baselineDrawPoint, dgGraph, penScale);
			baselineDrawPoint = InsertBaselineGapNew(baselineDrawPoint);
			baselineDrawPoint = DrawShortBaselineNew(baselineDrawPoint, dgGraph, penScale);
			
			((Action)(() => DrawShortDiagonalsNew(baselineDrawPoint, dgGraph, penScale)))();
		}
		else if (_endLocation == EndLocationType.Left || _endLocation == EndLocationType.Right)
		{
			bool goBottom = _endLocation == EndLocationType.Right;
			
			//equi triangle dofs
			Point ptGraph = StartPosition();
			ptGraph = DrawCircleNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawLargeTriangleNew(ptGraph, dgGraph, penScale, goBottom);

			ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);
			ptGraph = InsertBaselineGapNew(ptGraph, goBottom);
			ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);
			
			((Action)(() => DrawDiagonalsNew(ptGraph, dgGraph, penScale, goBottom)))();
		}
	}

	/// <summary>
	/// Right setup, code 20. Double: half circle and triangle cap, then sup and sub brackets with a
	/// spring between them and a short baseline pair. With the triangle base at (x', y), the
	/// brackets reach x'+50 and x'+55. The spring runs at x'+25 from y-40 to y+40, and the
	/// baselines start at (x'+5, y+40). Left/Right: triangle cap, cap and cup along Y, and a spring
	/// from the triangle base to the cup bottom.
	/// </summary>
	private void DrawRightSymbol020(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
			
		if (_endLocation == EndLocationType.Double)
		{
			bool goRight = true;
			
			//angle bar dofs
			Point ptGraph = StartPosition();
			ptGraph = DrawHalfCircleNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawVerticalTriangleCapNew(ptGraph, dgGraph, penScale, goRight);

			//dash bar dofs
			Point rotatePoint = new Point(ptGraph.X, ptGraph.Y - _capWidth);
			rotatePoint = DrawSupNew(rotatePoint, dgGraph, penScale, goRight);
			// The spring below runs midway across the sup bracket, half _cupHeight right of the
			// triangle base, spanning 2 × _capWidth in Y.
			rotatePoint = DrawSubNew(rotatePoint, dgGraph, penScale, goRight);

			//dash bar
			DrawSpringNew(
				new Point(ptGraph.X + 0.5 * _cupHeight, ptGraph.Y - _capWidth),
				new Vector(0d, 2 * _capWidth),
				dgGraph,
				penScale);

			rotatePoint = DrawShortBaselineNew(rotatePoint, dgGraph, penScale);
			rotatePoint = InsertBaselineGapNew(rotatePoint);
			rotatePoint = DrawShortBaselineNew(rotatePoint, dgGraph, penScale);

			((Action)(() => DrawShortDiagonalsNew(rotatePoint, dgGraph, penScale)))();
		}
		else if (_endLocation == EndLocationType.Left || _endLocation == EndLocationType.Right)
		{
			bool goBottom = _endLocation == EndLocationType.Right;
			
			//equi triangle dofs
			Point ptGraph = StartPosition();
			ptGraph = DrawCircleNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawTriangleCapNew(ptGraph, dgGraph, penScale, goBottom);

			// The triangle base centre is kept so the spring can span from it to the cup bottom.
			Point rotatePoint = ptGraph;

			//dash bar dofs
			ptGraph = DrawCapNew(ptGraph, dgGraph, penScale, goBottom);
			ptGraph = InsertCapCupOverlapNew(ptGraph, goBottom);
			// The spring vector is cup bottom minus triangle base: 50 + 50 - 20 = 80 long at
			// defaults.
			ptGraph = DrawCupNew(ptGraph, dgGraph, penScale, goBottom);
			
			//dash bar
			DrawSpringNew(rotatePoint, ptGraph - rotatePoint, dgGraph, penScale);
			
			ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);
			ptGraph = InsertBaselineGapNew(ptGraph, goBottom);
			ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);
			
			((Action)(() => DrawDiagonalsNew(ptGraph, dgGraph, penScale, goBottom)))();
		}
	}

	/// <summary>
	/// Right setup, code 21. Double: a vertical trapezium cap replaces hinge and triangle, then
	/// brackets, spring and short baselines as in code 20. Left/Right: no hinge, so the spring
	/// spans from the start point to the cup bottom.
	/// </summary>
	private void DrawRightSymbol021(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
			
		if (_endLocation == EndLocationType.Double)
		{
			bool goRight = true;
			
			//angle bar
			Point ptGraph = StartPosition();
			ptGraph = DrawVerticalTrapeziumCapNew(ptGraph, dgGraph, penScale, goRight);

			//dash bar dofs
			Point rotatePoint = new Point(ptGraph.X, ptGraph.Y - _capWidth);
			rotatePoint = DrawSupNew(rotatePoint, dgGraph, penScale, goRight);
			rotatePoint = DrawSubNew(rotatePoint, dgGraph, penScale, goRight);

			DrawSpringNew(
				new Point(ptGraph.X + 0.5 * _cupHeight, ptGraph.Y - _capWidth),
				new Vector(0, 2 * _capWidth),
				dgGraph,
				penScale);

			rotatePoint = DrawShortBaselineNew(rotatePoint, dgGraph, penScale);
			rotatePoint = InsertBaselineGapNew(rotatePoint);
			rotatePoint = DrawShortBaselineNew(rotatePoint, dgGraph, penScale);

			((Action)(() => DrawShortDiagonalsNew(rotatePoint, dgGraph, penScale)))();
		}
		else if (_endLocation == EndLocationType.Left || _endLocation == EndLocationType.Right)
		{
			bool goBottom = _endLocation == EndLocationType.Right;
			
			//equi triangle dofs
			Point ptGraph = StartPosition();

			//dash bar dofs
			Point rotatePoint = ptGraph;
			ptGraph = DrawCapNew(ptGraph, dgGraph, penScale, goBottom);
			ptGraph = InsertCapCupOverlapNew(ptGraph, goBottom);
			ptGraph = DrawCupNew(ptGraph, dgGraph, penScale, goBottom);
			
			//dash bar
			DrawSpringNew(rotatePoint, ptGraph - rotatePoint, dgGraph, penScale);
			
			ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);
			ptGraph = InsertBaselineGapNew(ptGraph, goBottom);
			ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);

			((Action)(() => DrawDiagonalsNew(ptGraph, dgGraph, penScale, goBottom)))();
		}
	}

	/// <summary>
	/// Right setup, code 22: code 20 with a coil, drawn after the half circle for Double and after
	/// the full circle for Left and Right.
	/// </summary>
	private void DrawRightSymbol022(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
			
		if (_endLocation == EndLocationType.Double)
		{
			bool goRight = true;
			
			//angle bar dofs
			Point ptGraph = StartPosition();
			ptGraph = DrawHalfCircleNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawVerticalTriangleCapCoilNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawVerticalTriangleCapNew(ptGraph, dgGraph, penScale, goRight);

			//dash bar dofs
			Point rotatePoint = new Point(ptGraph.X, ptGraph.Y - _capWidth);
			rotatePoint = DrawSupNew(rotatePoint, dgGraph, penScale, goRight);
			rotatePoint = DrawSubNew(rotatePoint, dgGraph, penScale, goRight);

			DrawSpringNew(
				new Point(ptGraph.X + 0.5 * _cupHeight, ptGraph.Y - _capWidth),
				new Vector(0d, 2 * _capWidth),
				dgGraph,
				penScale);

			rotatePoint = DrawShortBaselineNew(rotatePoint, dgGraph, penScale);
			rotatePoint = InsertBaselineGapNew(rotatePoint);
			rotatePoint = DrawShortBaselineNew(rotatePoint, dgGraph, penScale);

			((Action)(() => DrawShortDiagonalsNew(rotatePoint, dgGraph, penScale)))();
		}
		else if (_endLocation == EndLocationType.Left || _endLocation == EndLocationType.Right)
		{
			bool goBottom = _endLocation == EndLocationType.Right;
			
			//equi triangle dofs
			Point ptGraph = StartPosition();
			ptGraph = DrawCircleNew(ptGraph, dgGraph, penScale);
			
			//angle bar
			ptGraph = DrawTriangleCapCoilNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawTriangleCapNew(ptGraph, dgGraph, penScale, goBottom);

			Point rotatePoint = ptGraph;

			//dash bar dofs
			ptGraph = DrawCapNew(ptGraph, dgGraph, penScale, goBottom);
			ptGraph = InsertCapCupOverlapNew(ptGraph, goBottom);
			ptGraph = DrawCupNew(ptGraph, dgGraph, penScale, goBottom);
			
			//dash bar
			DrawSpringNew(rotatePoint, ptGraph - rotatePoint, dgGraph, penScale);

			ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);
			ptGraph = InsertBaselineGapNew(ptGraph, goBottom);
			ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);
			
			((Action)(() => DrawDiagonalsNew(ptGraph, dgGraph, penScale, goBottom)))();
		}
	}

	/// <summary>
	/// Right setup, code 100, with no branch on the end. The hinge is a half circle for Double and
	/// a full circle for any other end. Then come a vertical large triangle going right, a vertical
	/// baseline pair at its base (about 103.92 and 133.92 right of the start at defaults) and
	/// hatches.
	/// </summary>
	private void DrawRightSymbol100(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
		bool goRight = true;
			
		Point ptGraph = StartPosition();
		ptGraph = _endLocation == EndLocationType.Double ? DrawHalfCircleNew(ptGraph, dgGraph, penScale) : DrawCircleNew(ptGraph, dgGraph, penScale);
		ptGraph = DrawVerticalLargeTriangleNew(ptGraph, dgGraph, penScale, goRight);

		ptGraph = DrawVerticalBaselineNew(ptGraph, dgGraph, penScale);
		ptGraph = InsertVerticalBaselineGapNew(ptGraph, goRight);
		ptGraph = DrawVerticalBaselineNew(ptGraph, dgGraph, penScale);

		ptGraph = DrawVerticalDiagonalsNew(ptGraph, dgGraph, penScale, goRight);
	}
	
	/// <summary>
	/// Right setup, code 101: vertical trapezium cap, vertical rectangle, vertical baseline pair
	/// and hatches, the same for every end location.
	/// </summary>
	private void DrawRightSymbol101(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
		bool goRight = true;
			
		Point ptGraph = StartPosition();
		
		ptGraph = DrawVerticalTrapeziumCapNew(ptGraph, dgGraph, penScale, goRight);
		ptGraph = DrawVerticalRectangleNew(ptGraph, dgGraph, penScale, goRight);
		
		ptGraph = DrawVerticalBaselineNew(ptGraph, dgGraph, penScale);
		ptGraph = InsertVerticalBaselineGapNew(ptGraph, goRight);
		ptGraph = DrawVerticalBaselineNew(ptGraph, dgGraph, penScale);

		ptGraph = DrawVerticalDiagonalsNew(ptGraph, dgGraph, penScale, goRight);
	}
	
	/// <summary>
	/// Right setup, code 102: code 100 with a coil between the hinge and the triangle.
	/// </summary>
	private void DrawRightSymbol102(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
		bool goRight = true;
			
		Point ptGraph = StartPosition();
		ptGraph = _endLocation == EndLocationType.Double ? DrawHalfCircleNew(ptGraph, dgGraph, penScale) : DrawCircleNew(ptGraph, dgGraph, penScale);
		ptGraph = DrawVerticalLargeTriangleCoilNew(ptGraph, dgGraph, penScale);
		ptGraph = DrawVerticalLargeTriangleNew(ptGraph, dgGraph, penScale, goRight);

		ptGraph = DrawVerticalBaselineNew(ptGraph, dgGraph, penScale);
		ptGraph = InsertVerticalBaselineGapNew(ptGraph, goRight);
		ptGraph = DrawVerticalBaselineNew(ptGraph, dgGraph, penScale);
		
		ptGraph = DrawVerticalDiagonalsNew(ptGraph, dgGraph, penScale, goRight);
	}

	/// <summary>
	/// Right setup, code 110, the single-baseline form of code 10. Double: half circle, vertical
	/// large triangle, one vertical baseline and hatches. Left/Right: circle and large triangle
	/// along Y, with one baseline and hatches at the triangle base.
	/// </summary>
	private void DrawRightSymbol110(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
			
		if (_endLocation == EndLocationType.Double)
		{
			bool goRight = true;
			
			//angle bar
			Point ptGraph = StartPosition();
			ptGraph = DrawHalfCircleNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawVerticalLargeTriangleNew(ptGraph, dgGraph, penScale, goRight);

			ptGraph = DrawVerticalBaselineNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawVerticalDiagonalsNew(ptGraph, dgGraph, penScale, goRight);
		}
		else if (_endLocation == EndLocationType.Left || _endLocation == EndLocationType.Right)
		{
			bool goBottom = _endLocation == EndLocationType.Right;
			
			Point ptGraph = StartPosition();
			ptGraph = DrawCircleNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawLargeTriangleNew(ptGraph, dgGraph, penScale, goBottom);

			Point triangleBottomCenter = ptGraph;
			DrawBaselineNew(triangleBottomCenter, dgGraph, penScale);
			DrawDiagonalsNew(triangleBottomCenter, dgGraph, penScale, goBottom);
		}
	}
	
	/// <summary>
	/// Right setup, code 111. Double: trapezium, rectangle and one vertical baseline with hatches.
	/// Left/Right: one baseline and hatches centred on the start point, nothing else.
	/// </summary>
	private void DrawRightSymbol111(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
			
		if (_endLocation == EndLocationType.Double)
		{
			bool goRight = true;
			
			//angle bar
			Point ptGraph = StartPosition();
			ptGraph = DrawVerticalTrapeziumCapNew(ptGraph, dgGraph, penScale, goRight);
			
			ptGraph = DrawVerticalRectangleNew(ptGraph, dgGraph, penScale, goRight);

			ptGraph = DrawVerticalBaselineNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawVerticalDiagonalsNew(ptGraph, dgGraph, penScale, goRight);
		}
		else if (_endLocation == EndLocationType.Left || _endLocation == EndLocationType.Right)
		{
			bool goBottom = _endLocation == EndLocationType.Right;
			
			Point ptGraph = StartPosition();
			DrawBaselineNew(ptGraph, dgGraph, penScale);
			DrawDiagonalsNew(ptGraph, dgGraph, penScale, goBottom);
		}
	}

	/// <summary>
	/// Right setup, code 112. Inside the Double branch the end is already Double, so the ternary on
	/// the first step picks the half circle. Left/Right adds DrawLargeTriangleCoilNew between
	/// circle and triangle and ends with one baseline.
	/// </summary>
	private void DrawRightSymbol112(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
			
		if (_endLocation == EndLocationType.Double)
		{
			bool goRight = true;
			
			//angle bar
			Point ptGraph = StartPosition();
			ptGraph = _endLocation == EndLocationType.Double ? DrawHalfCircleNew(ptGraph, dgGraph, penScale) : DrawCircleNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawVerticalLargeTriangleCoilNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawVerticalLargeTriangleNew(ptGraph, dgGraph, penScale, goRight);

			ptGraph = DrawVerticalBaselineNew(ptGraph, dgGraph, penScale);
			
			ptGraph = DrawVerticalDiagonalsNew(ptGraph, dgGraph, penScale, goRight);
		}
		else if (_endLocation == EndLocationType.Left || _endLocation == EndLocationType.Right)
		{
			bool goBottom = _endLocation == EndLocationType.Right;
			
			Point ptGraph = StartPosition();
			ptGraph = DrawCircleNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawLargeTriangleCoilNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawLargeTriangleNew(ptGraph, dgGraph, penScale, goBottom);

			DrawBaselineNew(ptGraph, dgGraph, penScale);
			DrawDiagonalsNew(ptGraph, dgGraph, penScale, goBottom);
		}
	}

	/// <summary>
	/// Right setup, code 120: code 20 with a single short baseline. DrawShortDiagonalsNew hangs its
	/// hatches straight from that line, with no gap step. Left/Right ends with one baseline and
	/// hatches under the cup.
	/// </summary>
	private void DrawRightSymbol120(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
			
		if (_endLocation == EndLocationType.Double)
		{
			bool goRight = true;
			
			//angle bar dofs
			Point ptGraph = StartPosition();
			ptGraph = DrawHalfCircleNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawVerticalTriangleCapNew(ptGraph, dgGraph, penScale, goRight);

			Point rotatePoint = new Point(ptGraph.X, ptGraph.Y - _capWidth);
			rotatePoint = DrawSupNew(rotatePoint, dgGraph, penScale, goRight);
			rotatePoint = DrawSubNew(rotatePoint, dgGraph, penScale, goRight);

			DrawSpringNew(
				new Point(ptGraph.X + 0.5 * _cupHeight, ptGraph.Y - _capWidth),
				new Vector(0d, 2 * _capWidth),
				dgGraph,
				penScale);

			rotatePoint = DrawShortBaselineNew(rotatePoint, dgGraph, penScale);
			rotatePoint = DrawShortDiagonalsNew(rotatePoint, dgGraph, penScale);
		}
		else if (_endLocation == EndLocationType.Left || _endLocation == EndLocationType.Right)
		{
			bool goBottom = _endLocation == EndLocationType.Right;
			
			Point ptGraph = StartPosition();
			ptGraph = DrawCircleNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawTriangleCapNew(ptGraph, dgGraph, penScale, goBottom);

			Point rotatePoint = ptGraph;
			ptGraph = DrawCapNew(ptGraph, dgGraph, penScale, goBottom);
			ptGraph = InsertCapCupOverlapNew(ptGraph, goBottom);
			ptGraph = DrawCupNew(ptGraph, dgGraph, penScale, goBottom);
			
			DrawSpringNew(rotatePoint, ptGraph - rotatePoint, dgGraph, penScale);
			
			ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);
			DrawDiagonalsNew(ptGraph, dgGraph, penScale, goBottom);
		}
	}

	/// <summary>
	/// Right setup, code 121: code 21 with a single baseline in both branches.
	/// </summary>
	private void DrawRightSymbol121(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
			
		if (_endLocation == EndLocationType.Double)
		{
			bool goRight = true;
			
			//angle bar dofs
			Point ptGraph = StartPosition();
			ptGraph = DrawVerticalTrapeziumCapNew(ptGraph, dgGraph, penScale, goRight);

			Point rotatePoint = new Point(ptGraph.X, ptGraph.Y - _capWidth);
			rotatePoint = DrawSupNew(rotatePoint, dgGraph, penScale, goRight);
			rotatePoint = DrawSubNew(rotatePoint, dgGraph, penScale, goRight);
			DrawSpringNew(
				new Point(ptGraph.X + 0.5 * _cupHeight, ptGraph.Y - _capWidth),
				new Vector(0d, 2 * _capWidth),
				dgGraph,
				penScale);

			rotatePoint = DrawShortBaselineNew(rotatePoint, dgGraph, penScale);
			rotatePoint = DrawShortDiagonalsNew(rotatePoint, dgGraph, penScale);
		}
		else if (_endLocation == EndLocationType.Left || _endLocation == EndLocationType.Right)
		{
			bool goBottom = _endLocation == EndLocationType.Right;
			
			Point ptGraph = StartPosition();

			//dash bar dofs
			Point rotatePoint = ptGraph;
			ptGraph = DrawCapNew(ptGraph, dgGraph, penScale, goBottom);
			ptGraph = InsertCapCupOverlapNew(ptGraph, goBottom);
			ptGraph = DrawCupNew(ptGraph, dgGraph, penScale, goBottom);
			
			DrawSpringNew(rotatePoint, ptGraph - rotatePoint, dgGraph, penScale);

			ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);
			DrawDiagonalsNew(ptGraph, dgGraph, penScale, goBottom);
		}
	}

	/// <summary>
	/// Right setup, code 122: code 22 with a single baseline in both branches.
	/// </summary>
	private void DrawRightSymbol122(DrawingGroup dgGraph, DrawingArgument argument)
	{
		
		double penScale = argument.PenScale;
			
		if (_endLocation == EndLocationType.Double)
		{
			bool goRight = true;
			
			//angle bar dofs
			Point ptGraph = StartPosition();
			ptGraph = DrawHalfCircleNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawVerticalTriangleCapCoilNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawVerticalTriangleCapNew(ptGraph, dgGraph, penScale, goRight);

			Point rotatePoint = new Point(ptGraph.X, ptGraph.Y - _capWidth);
			rotatePoint = DrawSupNew(rotatePoint, dgGraph, penScale, goRight);
			rotatePoint = DrawSubNew(rotatePoint, dgGraph, penScale, goRight);

			DrawSpringNew(
				new Point(ptGraph.X + 0.5 * _cupHeight, ptGraph.Y - _capWidth),
				new Vector(0d, 2 * _capWidth),
				dgGraph,
				penScale);

			rotatePoint = DrawShortBaselineNew(rotatePoint, dgGraph, penScale);
			rotatePoint = DrawShortDiagonalsNew(rotatePoint, dgGraph, penScale);
		}
		else if (_endLocation == EndLocationType.Left || _endLocation == EndLocationType.Right)
		{
			bool goBottom = _endLocation == EndLocationType.Right;

			//angle bar
			Point ptGraph = StartPosition();
			ptGraph = DrawCircleNew(ptGraph, dgGraph, penScale);
			
			ptGraph = DrawTriangleCapCoilNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawTriangleCapNew(ptGraph, dgGraph, penScale, goBottom);

			Point rotatePoint = ptGraph;

			ptGraph = DrawCapNew(ptGraph, dgGraph, penScale, goBottom);
			ptGraph = InsertCapCupOverlapNew(ptGraph, goBottom);
			ptGraph = DrawCupNew(ptGraph, dgGraph, penScale, goBottom);
			
			DrawSpringNew(rotatePoint, ptGraph - rotatePoint, dgGraph, penScale);

			ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);
			DrawDiagonalsNew(ptGraph, dgGraph, penScale, goBottom);
		}
	}

	/// <summary>
	/// Right setup, code 200, the same for every end. The hinge is a half circle for Double, then a
	/// vertical triangle cap and a cap and cup going right, with a spring from the triangle base to
	/// the cup's closed side. A vertical baseline pair and hatches follow. At defaults the stack
	/// runs 25 + 50 + 50 - 20 = 105 right of the hinge before the first baseline.
	/// </summary>
	private void DrawRightSymbol200(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
		bool goRight = true;
			
		//angle bar dofs
		Point ptGraph = StartPosition();
		ptGraph = _endLocation == EndLocationType.Double ? DrawHalfCircleNew(ptGraph, dgGraph, penScale) : DrawCircleNew(ptGraph, dgGraph, penScale);
		ptGraph = DrawVerticalTriangleCapNew(ptGraph, dgGraph, penScale, goRight);

		//dash bar dofs
		Point rotatePoint = ptGraph;
		ptGraph = DrawVerticalCapNew(ptGraph, dgGraph, penScale, goRight);
		ptGraph = InsertVerticalCapCupOverlapNew(ptGraph, goRight);
		ptGraph = DrawVerticalCupNew(ptGraph, dgGraph, penScale, goRight);

		//dash bar
		DrawSpringNew(rotatePoint, ptGraph - rotatePoint, dgGraph, penScale);
		
		ptGraph = DrawVerticalBaselineNew(ptGraph, dgGraph, penScale);
		ptGraph = InsertVerticalBaselineGapNew(ptGraph, goRight);
		ptGraph = DrawVerticalBaselineNew(ptGraph, dgGraph, penScale);

		ptGraph = DrawVerticalDiagonalsNew(ptGraph, dgGraph, penScale, goRight);
	}

	/// <summary>
	/// Right setup, code 201: code 200 with a vertical trapezium cap in place of hinge and
	/// triangle, so the spring starts at the trapezium's flat edge.
	/// </summary>
	private void DrawRightSymbol201(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
		bool goRight = true;
			
		//angle bar dofs
		Point ptGraph = StartPosition();
		ptGraph = DrawVerticalTrapeziumCapNew(ptGraph, dgGraph, penScale, goRight);

		//dash bar dofs
		Point rotatePoint = ptGraph;
		ptGraph = DrawVerticalCapNew(ptGraph, dgGraph, penScale, goRight);
		ptGraph = InsertVerticalCapCupOverlapNew(ptGraph, goRight);
		ptGraph = DrawVerticalCupNew(ptGraph, dgGraph, penScale, goRight);

		//dash bar
		DrawSpringNew(rotatePoint, ptGraph - rotatePoint, dgGraph, penScale);
		
		ptGraph = DrawVerticalBaselineNew(ptGraph, dgGraph, penScale);
		ptGraph = InsertVerticalBaselineGapNew(ptGraph, goRight);
		ptGraph = DrawVerticalBaselineNew(ptGraph, dgGraph, penScale);

		ptGraph = DrawVerticalDiagonalsNew(ptGraph, dgGraph, penScale, goRight);
	}

	/// <summary>
	/// Right setup, code 202: code 200 with a coil drawn between the hinge and the triangle cap.
	/// </summary>
	private void DrawRightSymbol202(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
		bool goRight = true;
			
		//angle bar dofs
		Point ptGraph = StartPosition();
		ptGraph = _endLocation == EndLocationType.Double ? DrawHalfCircleNew(ptGraph, dgGraph, penScale) : DrawCircleNew(ptGraph, dgGraph, penScale);
		ptGraph = DrawVerticalTriangleCapCoilNew(ptGraph, dgGraph, penScale);
		ptGraph = DrawVerticalTriangleCapNew(ptGraph, dgGraph, penScale, goRight);

		//dash bar dofs
		Point rotatePoint = ptGraph;
		ptGraph = DrawVerticalCapNew(ptGraph, dgGraph, penScale, goRight);
		ptGraph = InsertVerticalCapCupOverlapNew(ptGraph, goRight);
		ptGraph = DrawVerticalCupNew(ptGraph, dgGraph, penScale, goRight);

		//dash bar
		DrawSpringNew(rotatePoint, ptGraph - rotatePoint, dgGraph, penScale);
		
		ptGraph = DrawVerticalBaselineNew(ptGraph, dgGraph, penScale);
		ptGraph = InsertVerticalBaselineGapNew(ptGraph, goRight);
		ptGraph = DrawVerticalBaselineNew(ptGraph, dgGraph, penScale);

		ptGraph = DrawVerticalDiagonalsNew(ptGraph, dgGraph, penScale, goRight);
	}

	/// <summary>
	/// Right setup, code 210: code 200 with a single vertical baseline before the hatches.
	/// </summary>
	private void DrawRightSymbol210(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
		bool goRight = true;
		
		//angle bar
		Point ptGraph = StartPosition();
		ptGraph = _endLocation == EndLocationType.Double ? DrawHalfCircleNew(ptGraph, dgGraph, penScale) : DrawCircleNew(ptGraph, dgGraph, penScale);
		
		ptGraph = DrawVerticalTriangleCapNew(ptGraph, dgGraph, penScale, goRight);

		//dash bar dofs
		Point rotatePoint = ptGraph;
		ptGraph = DrawVerticalCapNew(ptGraph, dgGraph, penScale, goRight);
		ptGraph = InsertVerticalCapCupOverlapNew(ptGraph, goRight);
		ptGraph = DrawVerticalCupNew(ptGraph, dgGraph, penScale, goRight);
		
		//dash bar
		DrawSpringNew(rotatePoint, ptGraph - rotatePoint, dgGraph, penScale);
		
		ptGraph = DrawVerticalBaselineNew(ptGraph, dgGraph, penScale);
		ptGraph = DrawVerticalDiagonalsNew(ptGraph, dgGraph, penScale, goRight);
	}

	/// <summary>
	/// Right setup, code 211: code 201 with a single vertical baseline.
	/// </summary>
	private void DrawRightSymbol211(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
		bool goRight = true;
		
		//angle bar
		Point ptGraph = StartPosition();
		ptGraph = DrawVerticalTrapeziumCapNew(ptGraph, dgGraph, penScale, goRight);
		
		//dash bar dofs
		Point rotatePoint = ptGraph;
		ptGraph = DrawVerticalCapNew(ptGraph, dgGraph, penScale, goRight);
		ptGraph = InsertVerticalCapCupOverlapNew(ptGraph, goRight);
		ptGraph = DrawVerticalCupNew(ptGraph, dgGraph, penScale, goRight);
		
		//dash bar
		DrawSpringNew(rotatePoint, ptGraph - rotatePoint, dgGraph, penScale);
		
		ptGraph = DrawVerticalBaselineNew(ptGraph, dgGraph, penScale);
		ptGraph = DrawVerticalDiagonalsNew(ptGraph, dgGraph, penScale, goRight);
	}

	/// <summary>
	/// Right setup, code 212: code 202 with a single vertical baseline.
	/// </summary>
	private void DrawRightSymbol212(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
		bool goRight = true;
		
		//angle bar
		Point ptGraph = StartPosition();
		ptGraph = _endLocation == EndLocationType.Double ? DrawHalfCircleNew(ptGraph, dgGraph, penScale) : DrawCircleNew(ptGraph, dgGraph, penScale);
		
		ptGraph = DrawVerticalTriangleCapCoilNew(ptGraph, dgGraph, penScale);
		ptGraph = DrawVerticalTriangleCapNew(ptGraph, dgGraph, penScale, goRight);

		//dash bar dofs
		Point rotatePoint = ptGraph;
		ptGraph = DrawVerticalCapNew(ptGraph, dgGraph, penScale, goRight);
		ptGraph = InsertVerticalCapCupOverlapNew(ptGraph, goRight);
		ptGraph = DrawVerticalCupNew(ptGraph, dgGraph, penScale, goRight);
		
		//dash bar
		DrawSpringNew(rotatePoint, ptGraph - rotatePoint, dgGraph, penScale);
		
		ptGraph = DrawVerticalBaselineNew(ptGraph, dgGraph, penScale);
		ptGraph = DrawVerticalDiagonalsNew(ptGraph, dgGraph, penScale, goRight);
	}

	/// <summary>
	/// Right setup, code 220, with two springs. First come the sup and sub brackets with a spring
	/// across them. Then a second cap, cup and spring continue from the far side of the brackets,
	/// ending in one vertical baseline and hatches.
	/// </summary>
	private void DrawRightSymbol220(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
		bool goRight = true;
			
		Point ptGraph = StartPosition();
		ptGraph = _endLocation == EndLocationType.Double ? DrawHalfCircleNew(ptGraph, dgGraph, penScale) : DrawCircleNew(ptGraph, dgGraph, penScale);
		ptGraph = DrawVerticalTriangleCapNew(ptGraph, dgGraph, penScale, goRight);

		Point rotatePoint = new Point(ptGraph.X, ptGraph.Y - _capWidth);
		rotatePoint = DrawSupNew(rotatePoint, dgGraph, penScale, goRight);
		rotatePoint = DrawSubNew(rotatePoint, dgGraph, penScale, goRight);

		DrawSpringNew(
			new Point(ptGraph.X + 0.5 * _cupHeight, ptGraph.Y - _capWidth),
			new Vector(0, 2 * _capWidth),
			dgGraph,
			penScale);

		// Moves _cupHeight + half the cup-cap width difference right of the triangle base, 50 + 5
		// = 55 at defaults, which is where DrawSubNew puts its far edge. The brackets already hold
		// their own points, so this local change does not move them.
		ptGraph.X += _cupHeight + 0.5 * (_cupWidth - _capWidth);
		
		// Start of the second spring; its vector runs to the cup's closed side, 80 long at
		// defaults.
		Point rotatePoint2 = ptGraph;
		ptGraph = DrawVerticalCapNew(ptGraph, dgGraph, penScale, goRight);
		ptGraph = InsertVerticalCapCupOverlapNew(ptGraph, goRight);
		ptGraph = DrawVerticalCupNew(ptGraph, dgGraph, penScale, goRight);

		DrawSpringNew(rotatePoint2, ptGraph - rotatePoint2, dgGraph, penScale);
		
		ptGraph = DrawVerticalBaselineNew(ptGraph, dgGraph, penScale);
		ptGraph = DrawVerticalDiagonalsNew(ptGraph, dgGraph, penScale, goRight);
	}

	/// <summary>
	/// Right setup, code 221: code 220 with a vertical trapezium cap in place of hinge and
	/// triangle.
	/// </summary>
	private void DrawRightSymbol221(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
		bool goRight = true;
			
		Point ptGraph = StartPosition();
		ptGraph = DrawVerticalTrapeziumCapNew(ptGraph, dgGraph, penScale, goRight);

		Point rotatePoint = new Point(ptGraph.X, ptGraph.Y - _capWidth);
		rotatePoint = DrawSupNew(rotatePoint, dgGraph, penScale, goRight);
		rotatePoint = DrawSubNew(rotatePoint, dgGraph, penScale, goRight);

		DrawSpringNew(
			new Point(ptGraph.X + 0.5 * _cupHeight, ptGraph.Y - _capWidth),
			new Vector(0, 2 * _capWidth),
			dgGraph,
			penScale);

		ptGraph.X += _cupHeight + 0.5 * (_cupWidth - _capWidth);
		
		Point rotatePoint2 = ptGraph;
		ptGraph = DrawVerticalCapNew(ptGraph, dgGraph, penScale, goRight);
		ptGraph = InsertVerticalCapCupOverlapNew(ptGraph, goRight);
		ptGraph = DrawVerticalCupNew(ptGraph, dgGraph, penScale, goRight);

		DrawSpringNew(rotatePoint2, ptGraph - rotatePoint2, dgGraph, penScale);
			
		ptGraph = DrawVerticalBaselineNew(ptGraph, dgGraph, penScale);
		ptGraph = DrawVerticalDiagonalsNew(ptGraph, dgGraph, penScale, goRight);
	}

	/// <summary>
	/// Right setup, code 222: code 220 with a coil after the hinge.
	/// </summary>
	private void DrawRightSymbol222(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
		bool goRight = true;
			
		Point ptGraph = StartPosition();
		ptGraph = _endLocation == EndLocationType.Double ? DrawHalfCircleNew(ptGraph, dgGraph, penScale) : DrawCircleNew(ptGraph, dgGraph, penScale);
		ptGraph = DrawVerticalTriangleCapCoilNew(ptGraph, dgGraph, penScale);
		ptGraph = DrawVerticalTriangleCapNew(ptGraph, dgGraph, penScale, goRight);

		Point rotatePoint = new Point(ptGraph.X, ptGraph.Y - _capWidth);
		rotatePoint = DrawSupNew(rotatePoint, dgGraph, penScale, goRight);
		rotatePoint = DrawSubNew(rotatePoint, dgGraph, penScale, goRight);

		DrawSpringNew(
			new Point(ptGraph.X + 0.5 * _cupHeight, ptGraph.Y - _capWidth),
			new Vector(0, 2 * _capWidth),
			dgGraph,
			penScale);

		ptGraph.X += _cupHeight + 0.5 * (_cupWidth - _capWidth);
		
		Point rotatePoint2 = ptGraph;
		ptGraph = DrawVerticalCapNew(ptGraph, dgGraph, penScale, goRight);
		ptGraph = InsertVerticalCapCupOverlapNew(ptGraph, goRight);
		ptGraph = DrawVerticalCupNew(ptGraph, dgGraph, penScale, goRight);

		DrawSpringNew(rotatePoint2, ptGraph - rotatePoint2, dgGraph, penScale);
			
		ptGraph = DrawVerticalBaselineNew(ptGraph, dgGraph, penScale);
		ptGraph = DrawVerticalDiagonalsNew(ptGraph, dgGraph, penScale, goRight);
	}

	#endregion
	
	#region Old symbols
	
	/// <summary>
	/// Old style, drawn in _position's frame before rotation. It draws the legs and bar from
	/// DrawLinesWithNoYRestriction, then a small triangle whose base lands on the first baseline. A
	/// second baseline one gap lower and hatches under it follow. Parts are appended, so later ones
	/// render on top, and _setup is not read.
	/// </summary>
	private void DrawOldSymbol001(DrawingGroup drawing, TransformGroup tgGraph, DrawingGroup dgGraph, double penScale)
	{
		DrawLinesWithNoYRestriction(_position, dgGraph, penScale);
		// Centre of the first baseline, one large-triangle height below _position.
		Point triangleTopLeft = new Point(
			_position.X,
			_position.Y + _largeTriangleLength * System.Math.Sin(MathConstants.rad60));
		// The apex is raised by the small triangle's height so its base ends exactly at
		// triangleTopLeft.Y.
		DrawEquiTriangle(
			triangleTopLeft + new Vector(0, -1 * _smallTriangleLength * System.Math.Sin(MathConstants.rad60)),
			TriangleType.eSmall,
			dgGraph,
			penScale);
		DrawBaseLine(triangleTopLeft, dgGraph, penScale);
		DrawBaseLine(triangleTopLeft + new Vector(0, _gapBetweenTwoBaselines), dgGraph, penScale);
		DrawDiagonalLines(triangleTopLeft + new Vector(0, _gapBetweenTwoBaselines), dgGraph, penScale);
	}

	/// <summary>
	/// Old code 2: hinge circle, and a rotation spring from the circle top to the large triangle's
	/// right base corner. Then the legs and bar are drawn from the circle bottom, followed by the
	/// baseline pair and hatches.
	/// </summary>
	private void DrawOldSymbol002(DrawingGroup drawing, TransformGroup tgGraph, DrawingGroup dgGraph, double penScale)
	{
		DrawCenterCircle(dgGraph, penScale);
		DrawRotationSpring(_position + new Vector(0, -1 * _centerCircleRadius), dgGraph, penScale);
		DrawLinesWithNoYRestriction(_position + new Vector(0, _centerCircleRadius), dgGraph, penScale);
		Point triangleTopLeft = new Point(
			_position.X,
			_position.Y + _largeTriangleLength * System.Math.Sin(MathConstants.rad60));
		DrawBaseLine(triangleTopLeft, dgGraph, penScale);
		DrawBaseLine(triangleTopLeft + new Vector(0, _gapBetweenTwoBaselines), dgGraph, penScale);
		DrawDiagonalLines(triangleTopLeft + new Vector(0, _gapBetweenTwoBaselines), dgGraph, penScale);
	}

	/// <summary>
	/// Old code 10: large triangle with its apex at _position and the hinge circle appended on top
	/// of it, then the baseline pair and hatches at the triangle base.
	/// </summary>
	private void DrawOldSymbol010(DrawingGroup drawing, TransformGroup tgGraph, DrawingGroup dgGraph, double penScale)
	{
		DrawEquiTriangle(_position, TriangleType.eLarge, dgGraph, penScale);
		DrawCenterCircle(dgGraph, penScale);
		Point triangleTopLeft = new Point(
			_position.X,
			_position.Y + _largeTriangleLength * System.Math.Sin(MathConstants.rad60));
		DrawBaseLine(triangleTopLeft, dgGraph, penScale);
		DrawBaseLine(triangleTopLeft + new Vector(0, _gapBetweenTwoBaselines), dgGraph, penScale);
		DrawDiagonalLines(triangleTopLeft + new Vector(0, _gapBetweenTwoBaselines), dgGraph, penScale);
	}

	/// <summary>
	/// Old code 11: small triangle only, apex at _position; the baselines start at the small
	/// triangle's base height, not the large one's.
	/// </summary>
	private void DrawOldSymbol011(DrawingGroup drawing, TransformGroup tgGraph, DrawingGroup dgGraph, double penScale)
	{
		Point triangleTopLeft = new Point(
			_position.X,
			_position.Y + _smallTriangleLength * System.Math.Sin(MathConstants.rad60));
		DrawEquiTriangle(
			triangleTopLeft + new Vector(0, -1 * _smallTriangleLength * System.Math.Sin(MathConstants.rad60)),
			TriangleType.eSmall,
			dgGraph,
			penScale);
		DrawBaseLine(triangleTopLeft, dgGraph, penScale);
		DrawBaseLine(triangleTopLeft + new Vector(0, _gapBetweenTwoBaselines), dgGraph, penScale);
		DrawDiagonalLines(triangleTopLeft + new Vector(0, _gapBetweenTwoBaselines), dgGraph, penScale);
	}

	/// <summary>
	/// Old code 12: code 10 plus a rotation spring from the circle top to the triangle's right base
	/// corner.
	/// </summary>
	private void DrawOldSymbol012(DrawingGroup drawing, TransformGroup tgGraph, DrawingGroup dgGraph, double penScale)
	{
		DrawEquiTriangle(_position, TriangleType.eLarge, dgGraph, penScale);
		DrawCenterCircle(dgGraph, penScale);
		DrawRotationSpring(_position + new Vector(0, -1 * _centerCircleRadius), dgGraph, penScale);
		Point triangleTopLeft = new Point(
			_position.X,
			_position.Y + _largeTriangleLength * System.Math.Sin(MathConstants.rad60));
		DrawBaseLine(triangleTopLeft, dgGraph, penScale);
		DrawBaseLine(triangleTopLeft + new Vector(0, _gapBetweenTwoBaselines), dgGraph, penScale);
		DrawDiagonalLines(triangleTopLeft + new Vector(0, _gapBetweenTwoBaselines), dgGraph, penScale);
	}

	/// <summary>
	/// Old code 20: hinge circle, a zigzag spring from the circle bottom down to the baseline
	/// level, then the baseline pair and hatches.
	/// </summary>
	private void DrawOldSymbol020(DrawingGroup drawing, TransformGroup tgGraph, DrawingGroup dgGraph, double penScale)
	{
		DrawCenterCircle(dgGraph, penScale);
		DrawXOrYSpring(_position + new Vector(0, _centerCircleRadius), dgGraph, penScale);
		Point triangleTopLeft = new Point(
			_position.X,
			_position.Y + _largeTriangleLength * System.Math.Sin(MathConstants.rad60));
		DrawBaseLine(triangleTopLeft, dgGraph, penScale);
		DrawBaseLine(triangleTopLeft + new Vector(0, _gapBetweenTwoBaselines), dgGraph, penScale);
		DrawDiagonalLines(triangleTopLeft + new Vector(0, _gapBetweenTwoBaselines), dgGraph, penScale);
	}

	/// <summary>
	/// Old code 21: zigzag from _position with a small triangle placed so its base sits on the
	/// large-triangle baseline level.
	/// </summary>
	private void DrawOldSymbol021(DrawingGroup drawing, TransformGroup tgGraph, DrawingGroup dgGraph, double penScale)
	{
		DrawXOrYSpring(_position, dgGraph, penScale);
		DrawEquiTriangle(
			new Point(
				_position.X,
				_position.Y + (_largeTriangleLength - _smallTriangleLength) *
				System.Math.Sin(MathConstants.rad60)),
			TriangleType.eSmall,
			dgGraph,
			penScale);
		Point triangleTopLeft = new Point(
			_position.X,
			_position.Y + _largeTriangleLength * System.Math.Sin(MathConstants.rad60));
		DrawBaseLine(triangleTopLeft, dgGraph, penScale);
		DrawBaseLine(triangleTopLeft + new Vector(0, _gapBetweenTwoBaselines), dgGraph, penScale);
		DrawDiagonalLines(triangleTopLeft + new Vector(0, _gapBetweenTwoBaselines), dgGraph, penScale);
	}

	/// <summary>
	/// Old code 22: circle, rotation spring above and zigzag spring below, then the baseline pair
	/// and hatches.
	/// </summary>
	private void DrawOldSymbol022(DrawingGroup drawing, TransformGroup tgGraph, DrawingGroup dgGraph, double penScale)
	{
		DrawCenterCircle(dgGraph, penScale);
		DrawRotationSpring(_position + new Vector(0, -1 * _centerCircleRadius), dgGraph, penScale);
		DrawXOrYSpring(_position + new Vector(0, _centerCircleRadius), dgGraph, penScale);
		Point triangleTopLeft = new Point(
			_position.X,
			_position.Y + _largeTriangleLength * System.Math.Sin(MathConstants.rad60));
		DrawBaseLine(triangleTopLeft, dgGraph, penScale);
		DrawBaseLine(triangleTopLeft + new Vector(0, _gapBetweenTwoBaselines), dgGraph, penScale);
		DrawDiagonalLines(triangleTopLeft + new Vector(0, _gapBetweenTwoBaselines), dgGraph, penScale);
	}

	/// <summary>
	/// Old code 100: code 10 drawn upright, then turned 90° about _position. The rotation joins
	/// tgGraph before DrawSelf appends the -_angle rotation, and a TransformGroup applies its
	/// children in order.
	/// </summary>
	private void DrawOldSymbol100(DrawingGroup drawing, TransformGroup tgGraph, DrawingGroup dgGraph, double penScale)
	{
		var tgVertical = new RotateTransform(VerticalBaselineLength, _position.X, _position.Y);
		tgGraph.Children.Add(tgVertical);
		DrawEquiTriangle(_position, TriangleType.eLarge, dgGraph, penScale);
		DrawCenterCircle(dgGraph, penScale);
		Point triangleTopLeft = new Point(
			_position.X,
			_position.Y + _largeTriangleLength * System.Math.Sin(MathConstants.rad60));
		DrawBaseLine(triangleTopLeft, dgGraph, penScale);
		DrawBaseLine(triangleTopLeft + new Vector(0, _gapBetweenTwoBaselines), dgGraph, penScale);
		DrawDiagonalLines(triangleTopLeft + new Vector(0, _gapBetweenTwoBaselines), dgGraph, penScale);
	}

	/// <summary>
	/// Old code 101: code 11 turned 90° about _position.
	/// </summary>
	private void DrawOldSymbol101(DrawingGroup drawing, TransformGroup tgGraph, DrawingGroup dgGraph, double penScale)
	{
		var tgVertical = new RotateTransform(VerticalBaselineLength, _position.X, _position.Y);
		tgGraph.Children.Add(tgVertical);
		Point triangleTopLeft = new Point(
			_position.X,
			_position.Y + _smallTriangleLength * System.Math.Sin(MathConstants.rad60));
		DrawEquiTriangle(
			triangleTopLeft + new Vector(0, -1 * _smallTriangleLength * System.Math.Sin(MathConstants.rad60)),
			TriangleType.eSmall,
			dgGraph,
			penScale);
		DrawBaseLine(triangleTopLeft, dgGraph, penScale);
		DrawBaseLine(triangleTopLeft + new Vector(0, _gapBetweenTwoBaselines), dgGraph, penScale);
		DrawDiagonalLines(triangleTopLeft + new Vector(0, _gapBetweenTwoBaselines), dgGraph, penScale);
	}

	/// <summary>
	/// Old code 102: code 12 turned 90° about _position.
	/// </summary>
	private void DrawOldSymbol102(DrawingGroup drawing, TransformGroup tgGraph, DrawingGroup dgGraph, double penScale)
	{
		var tgVertical = new RotateTransform(VerticalBaselineLength, _position.X, _position.Y);
		tgGraph.Children.Add(tgVertical);
		DrawEquiTriangle(_position, TriangleType.eLarge, dgGraph, penScale);
		DrawCenterCircle(dgGraph, penScale);
		DrawRotationSpring(_position + new Vector(0, -1 * _centerCircleRadius), dgGraph, penScale);
		Point triangleTopLeft = new Point(
			_position.X,
			_position.Y + _largeTriangleLength * System.Math.Sin(MathConstants.rad60));
		DrawBaseLine(triangleTopLeft, dgGraph, penScale);
		DrawBaseLine(triangleTopLeft + new Vector(0, _gapBetweenTwoBaselines), dgGraph, penScale);
		DrawDiagonalLines(triangleTopLeft + new Vector(0, _gapBetweenTwoBaselines), dgGraph, penScale);
	}

	/// <summary>
	/// Old code 110: code 10 with a single baseline; the hatches hang straight from it.
	/// </summary>
	private void DrawOldSymbol110(DrawingGroup drawing, TransformGroup tgGraph, DrawingGroup dgGraph, double penScale)
	{
		DrawEquiTriangle(_position, TriangleType.eLarge, dgGraph, penScale);
		DrawCenterCircle(dgGraph, penScale);
		Point triangleTopLeft = new Point(
			_position.X,
			_position.Y + _largeTriangleLength * System.Math.Sin(MathConstants.rad60));
		DrawBaseLine(triangleTopLeft, dgGraph, penScale);
		DrawDiagonalLines(triangleTopLeft, dgGraph, penScale);
	}

	/// <summary>
	/// Old code 111: code 11 with a single baseline.
	/// </summary>
	private void DrawOldSymbol111(DrawingGroup drawing, TransformGroup tgGraph, DrawingGroup dgGraph, double penScale)
	{
		Point triangleTopLeft = new Point(
			_position.X,
			_position.Y + _smallTriangleLength * System.Math.Sin(MathConstants.rad60));
		DrawEquiTriangle(
			triangleTopLeft + new Vector(0, -1 * _smallTriangleLength * System.Math.Sin(MathConstants.rad60)),
			TriangleType.eSmall,
			dgGraph,
			penScale);
		DrawBaseLine(triangleTopLeft, dgGraph, penScale);
		DrawDiagonalLines(triangleTopLeft, dgGraph, penScale);
	}

	/// <summary>
	/// Old code 112: code 12 with a single baseline.
	/// </summary>
	private void DrawOldSymbol112(DrawingGroup drawing, TransformGroup tgGraph, DrawingGroup dgGraph, double penScale)
	{
		DrawEquiTriangle(_position, TriangleType.eLarge, dgGraph, penScale);
		DrawCenterCircle(dgGraph, penScale);
		DrawRotationSpring(_position + new Vector(0, -1 * _centerCircleRadius), dgGraph, penScale);
		Point triangleTopLeft = new Point(
			_position.X,
			_position.Y + _largeTriangleLength * System.Math.Sin(MathConstants.rad60));
		DrawBaseLine(triangleTopLeft, dgGraph, penScale);
		DrawDiagonalLines(triangleTopLeft, dgGraph, penScale);
	}

	/// <summary>
	/// Old code 120: code 20 with a single baseline.
	/// </summary>
	private void DrawOldSymbol120(DrawingGroup drawing, TransformGroup tgGraph, DrawingGroup dgGraph, double penScale)
	{
		DrawCenterCircle(dgGraph, penScale);
		DrawXOrYSpring(_position + new Vector(0, _centerCircleRadius), dgGraph, penScale);
		Point triangleTopLeft = new Point(
			_position.X,
			_position.Y + _largeTriangleLength * System.Math.Sin(MathConstants.rad60));
		DrawBaseLine(triangleTopLeft, dgGraph, penScale);
		DrawDiagonalLines(triangleTopLeft, dgGraph, penScale);
	}

	/// <summary>
	/// Old code 121: code 21 with a single baseline.
	/// </summary>
	private void DrawOldSymbol121(DrawingGroup drawing, TransformGroup tgGraph, DrawingGroup dgGraph, double penScale)
	{
		DrawXOrYSpring(_position, dgGraph, penScale);
		DrawEquiTriangle(
			new Point(
				_position.X,
				_position.Y + (_largeTriangleLength - _smallTriangleLength) *
				System.Math.Sin(MathConstants.rad60)),
			TriangleType.eSmall,
			dgGraph,
			penScale);
		Point triangleTopLeft = new Point(
			_position.X,
			_position.Y + _largeTriangleLength * System.Math.Sin(MathConstants.rad60));
		DrawBaseLine(triangleTopLeft, dgGraph, penScale);
		DrawDiagonalLines(triangleTopLeft, dgGraph, penScale);
	}

	/// <summary>
	/// Old code 122: code 22 with a single baseline.
	/// </summary>
	private void DrawOldSymbol122(DrawingGroup drawing, TransformGroup tgGraph, DrawingGroup dgGraph, double penScale)
	{
		DrawCenterCircle(dgGraph, penScale);
		DrawRotationSpring(_position + new Vector(0, -1 * _centerCircleRadius), dgGraph, penScale);
		DrawXOrYSpring(_position + new Vector(0, _centerCircleRadius), dgGraph, penScale);
		Point triangleTopLeft = new Point(
			_position.X,
			_position.Y + _largeTriangleLength * System.Math.Sin(MathConstants.rad60));
		DrawBaseLine(triangleTopLeft, dgGraph, penScale);
		DrawDiagonalLines(triangleTopLeft, dgGraph, penScale);
	}

	/// <summary>
	/// Old code 200: code 20 turned 90° about _position.
	/// </summary>
	private void DrawOldSymbol200(DrawingGroup drawing, TransformGroup tgGraph, DrawingGroup dgGraph, double penScale)
	{
		var tgVertical = new RotateTransform(VerticalBaselineLength, _position.X, _position.Y);
		tgGraph.Children.Add(tgVertical);
		DrawCenterCircle(dgGraph, penScale);
		DrawXOrYSpring(_position + new Vector(0, _centerCircleRadius), dgGraph, penScale);
		Point triangleTopLeft = new Point(
			_position.X,
			_position.Y + _largeTriangleLength * System.Math.Sin(MathConstants.rad60));
		DrawBaseLine(triangleTopLeft, dgGraph, penScale);
		DrawBaseLine(triangleTopLeft + new Vector(0, _gapBetweenTwoBaselines), dgGraph, penScale);
		DrawDiagonalLines(triangleTopLeft + new Vector(0, _gapBetweenTwoBaselines), dgGraph, penScale);
	}

	/// <summary>
	/// Old code 201: code 21 turned 90° about _position.
	/// </summary>
	private void DrawOldSymbol201(DrawingGroup drawing, TransformGroup tgGraph, DrawingGroup dgGraph, double penScale)
	{
		var tgVertical = new RotateTransform(VerticalBaselineLength, _position.X, _position.Y);
		tgGraph.Children.Add(tgVertical);
		DrawXOrYSpring(_position, dgGraph, penScale);
		DrawEquiTriangle(
			new Point(
				_position.X,
				_position.Y + (_largeTriangleLength - _smallTriangleLength) *
				System.Math.Sin(MathConstants.rad60)),
			TriangleType.eSmall,
			dgGraph,
			penScale);
		Point triangleTopLeft = new Point(
			_position.X,
			_position.Y + _largeTriangleLength * System.Math.Sin(MathConstants.rad60));
		DrawBaseLine(triangleTopLeft, dgGraph, penScale);
		DrawBaseLine(triangleTopLeft + new Vector(0, _gapBetweenTwoBaselines), dgGraph, penScale);
		DrawDiagonalLines(triangleTopLeft + new Vector(0, _gapBetweenTwoBaselines), dgGraph, penScale);
	}

	/// <summary>
	/// Old code 202: code 22 turned 90° about _position.
	/// </summary>
	private void DrawOldSymbol202(DrawingGroup drawing, TransformGroup tgGraph, DrawingGroup dgGraph, double penScale)
	{
		var tgVertical = new RotateTransform(VerticalBaselineLength, _position.X, _position.Y);
		tgGraph.Children.Add(tgVertical);
		DrawCenterCircle(dgGraph, penScale);
		DrawRotationSpring(_position + new Vector(0, -1 * _centerCircleRadius), dgGraph, penScale);
		DrawXOrYSpring(_position + new Vector(0, _centerCircleRadius), dgGraph, penScale);
		Point triangleTopLeft = new Point(
			_position.X,
			_position.Y + _largeTriangleLength * System.Math.Sin(MathConstants.rad60));
		DrawBaseLine(triangleTopLeft, dgGraph, penScale);
		DrawBaseLine(triangleTopLeft + new Vector(0, _gapBetweenTwoBaselines), dgGraph, penScale);
		DrawDiagonalLines(triangleTopLeft + new Vector(0, _gapBetweenTwoBaselines), dgGraph, penScale);
	}

	/// <summary>
	/// Old code 210: code 120 turned 90° about _position.
	/// </summary>
	private void DrawOldSymbol210(DrawingGroup drawing, TransformGroup tgGraph, DrawingGroup dgGraph, double penScale)
	{
		var tgVertical = new RotateTransform(VerticalBaselineLength, _position.X, _position.Y);
		tgGraph.Children.Add(tgVertical);
		DrawCenterCircle(dgGraph, penScale);
		DrawXOrYSpring(_position + new Vector(0, _centerCircleRadius), dgGraph, penScale);
		Point triangleTopLeft = new Point(
			_position.X,
			_position.Y + _largeTriangleLength * System.Math.Sin(MathConstants.rad60));
		DrawBaseLine(triangleTopLeft, dgGraph, penScale);
		DrawDiagonalLines(triangleTopLeft, dgGraph, penScale);
	}

	/// <summary>
	/// Old code 211: code 121 turned 90° about _position.
	/// </summary>
	private void DrawOldSymbol211(DrawingGroup drawing, TransformGroup tgGraph, DrawingGroup dgGraph, double penScale)
	{
		var tgVertical = new RotateTransform(VerticalBaselineLength, _position.X, _position.Y);
		tgGraph.Children.Add(tgVertical);
		DrawXOrYSpring(_position, dgGraph, penScale);
		DrawEquiTriangle(
			new Point(
				_position.X,
				_position.Y + (_largeTriangleLength - _smallTriangleLength) *
				System.Math.Sin(MathConstants.rad60)),
			TriangleType.eSmall,
			dgGraph,
			penScale);
		Point triangleTopLeft = new Point(
			_position.X,
			_position.Y + _largeTriangleLength * System.Math.Sin(MathConstants.rad60));
		DrawBaseLine(triangleTopLeft, dgGraph, penScale);
		DrawDiagonalLines(triangleTopLeft, dgGraph, penScale);
	}

	/// <summary>
	/// Old code 212: code 122 turned 90° about _position.
	/// </summary>
	private void DrawOldSymbol212(DrawingGroup drawing, TransformGroup tgGraph, DrawingGroup dgGraph, double penScale)
	{
		var tgVertical = new RotateTransform(VerticalBaselineLength, _position.X, _position.Y);
		tgGraph.Children.Add(tgVertical);
		DrawCenterCircle(dgGraph, penScale);
		DrawRotationSpring(_position + new Vector(0, -1 * _centerCircleRadius), dgGraph, penScale);
		DrawXOrYSpring(_position + new Vector(0, _centerCircleRadius), dgGraph, penScale);
		Point triangleTopLeft = new Point(
			_position.X,
			_position.Y + _largeTriangleLength * System.Math.Sin(MathConstants.rad60));
		DrawBaseLine(triangleTopLeft, dgGraph, penScale);
		DrawDiagonalLines(triangleTopLeft, dgGraph, penScale);
	}

	/// <summary>
	/// Old code 220: draws code 20, then adds a clone of the child group to the caller's group with
	/// its own transforms: -_angle, then 90°, then a mirror for a Right end. The original later
	/// receives DrawSelf's rotation, so two copies result, one a quarter turn from the other.
	/// </summary>
	private void DrawOldSymbol220(DrawingGroup drawing, TransformGroup tgGraph, DrawingGroup dgGraph, double penScale)
	{
		DrawCenterCircle(dgGraph, penScale);
		DrawXOrYSpring(_position + new Vector(0, _centerCircleRadius), dgGraph, penScale);
		Point triangleTopLeft = new Point(
			_position.X,
			_position.Y + _largeTriangleLength * System.Math.Sin(MathConstants.rad60));
		DrawBaseLine(triangleTopLeft, dgGraph, penScale);
		DrawBaseLine(triangleTopLeft + new Vector(0, _gapBetweenTwoBaselines), dgGraph, penScale);
		DrawDiagonalLines(triangleTopLeft + new Vector(0, _gapBetweenTwoBaselines), dgGraph, penScale);
		// Clone copies only the parts drawn so far; anything added to dgGraph after this line
		// appears in the original alone.
		var cloneDg = dgGraph.Clone();
		drawing.Children.Add(cloneDg);
		var tg = new TransformGroup();
		// The clone gets a fresh TransformGroup, so the rotation DrawSelf later adds to tgGraph
		// does not reach it.
		cloneDg.Transform = tg;
		tg.Children.Add(new RotateTransform(-_angle, _position.X, _position.Y));
		tg.Children.Add(new RotateTransform(VerticalBaselineLength, _position.X, _position.Y));
		if (_endLocation == EndLocationType.Right)
		{
			AddYAxisMirrorTransform(tg);
		}
	}

	private void DrawOldSymbol221(DrawingGroup drawing, TransformGroup tgGraph, DrawingGroup dgGraph, double penScale)
	{
		// Old code 221: the zigzag from _position with the baseline pair, duplicated a quarter
		// turn away like code 220.
		DrawXOrYSpring(_position, dgGraph, penScale);
		Point triangleTopLeft = new Point(
			_position.X,
			_position.Y + _largeTriangleLength * System.Math.Sin(MathConstants.rad60));
		DrawBaseLine(triangleTopLeft, dgGraph, penScale);
		DrawBaseLine(triangleTopLeft + new Vector(0, _gapBetweenTwoBaselines), dgGraph, penScale);
		DrawDiagonalLines(triangleTopLeft + new Vector(0, _gapBetweenTwoBaselines), dgGraph, penScale);
		var cloneDg = dgGraph.Clone();
		drawing.Children.Add(cloneDg);
		var tg = new TransformGroup();
		cloneDg.Transform = tg;
		tg.Children.Add(new RotateTransform(-_angle, _position.X, _position.Y));
		tg.Children.Add(new RotateTransform(VerticalBaselineLength, _position.X, _position.Y));
		if (_endLocation == EndLocationType.Right)
		{
			AddYAxisMirrorTransform(tg);
		}
	}

	private void DrawOldSymbol222(DrawingGroup drawing, TransformGroup tgGraph, DrawingGroup dgGraph, double penScale)
	{
		DrawCenterCircle(dgGraph, penScale);
		DrawXOrYSpring(_position + new Vector(0, _centerCircleRadius), dgGraph, penScale);
		Point triangleTopLeft = new Point(
			_position.X,
			_position.Y + _largeTriangleLength * System.Math.Sin(MathConstants.rad60));
		DrawBaseLine(triangleTopLeft, dgGraph, penScale);
		DrawBaseLine(triangleTopLeft + new Vector(0, _gapBetweenTwoBaselines), dgGraph, penScale);
		DrawDiagonalLines(triangleTopLeft + new Vector(0, _gapBetweenTwoBaselines), dgGraph, penScale);
		var cloneDg = dgGraph.Clone();
		drawing.Children.Add(cloneDg);
		var tg = new TransformGroup();
		cloneDg.Transform = tg;
		tg.Children.Add(new RotateTransform(-_angle, _position.X, _position.Y));
		tg.Children.Add(new RotateTransform(VerticalBaselineLength, _position.X, _position.Y));
		if (_endLocation == EndLocationType.Right)
		{
			AddYAxisMirrorTransform(tg);
		}

		// Drawn after the clone, so the rotation spring appears only on the original copy.
		DrawRotationSpring(_position + new Vector(0, -1 * _centerCircleRadius), dgGraph, penScale);
	}
	
	#endregion

	/// <summary>
	/// Filled triangle with its apex at ptTopVertex and a horizontal base, len wide, len ×
	/// sin(MathConstants.rad60) below; len comes from the TriangleType. The triangle is appended,
	/// unlike the New drawers, so it renders above earlier parts.
	/// </summary>
	private void DrawEquiTriangle(Point ptTopVertex, TriangleType triangleType, DrawingGroup DrawingGraph, double dPenScale)
	{
		double equiTriLength = 0d;
		if (triangleType == TriangleType.eLarge) { equiTriLength = _largeTriangleLength; }
		else if (triangleType == TriangleType.eSmall) { equiTriLength = _smallTriangleLength; }

		Point[] vertices = new Point[3];

		Point ptLeftEnd = ptTopVertex + new Vector(
			0,
			equiTriLength * System.Math.Sin(MathConstants.rad60));
		vertices[0] = new Point(ptTopVertex.X - equiTriLength / 2, ptLeftEnd.Y);
		vertices[1] = new Point(ptTopVertex.X + equiTriLength / 2, ptLeftEnd.Y);
		vertices[2] = ptTopVertex;

		var pathFigure = new PathFigure();
		pathFigure.IsClosed = true;
		pathFigure.StartPoint = vertices[0];
		pathFigure.Segments.Add(new LineSegment(vertices[1], true));
		pathFigure.Segments.Add(new LineSegment(vertices[2], true));
		var pathGeometry = new PathGeometry();
		pathGeometry.Figures.Add(pathFigure);
		var geometryGroup = new GeometryGroup();
		geometryGroup.Children.Add(pathGeometry);
		var geometryDrawing = new GeometryDrawing();
		geometryDrawing.Geometry = geometryGroup;
		geometryDrawing.Pen = new Pen(new SolidColorBrush(_stroke), _thick * dPenScale);
		geometryDrawing.Brush = new SolidColorBrush(_fill);
		DrawingGraph.Children.Add(geometryDrawing);
	}

	/// <summary>
	/// Filled hinge circle centred on _position itself, not on any passed point.
	/// </summary>
	private void DrawCenterCircle(DrawingGroup DrawingGraph, double penScale)
	{
		Geometry geometry = new EllipseGeometry(_position, _centerCircleRadius, _centerCircleRadius);
		var geometryGroup = new GeometryGroup();
		geometryGroup.Children.Add(geometry);
		var geometryDrawing = new GeometryDrawing();
		geometryDrawing.Geometry = geometryGroup;
		geometryDrawing.Pen = new Pen(new SolidColorBrush(_stroke), _thick * penScale);
		geometryDrawing.Brush = new SolidColorBrush(_fill);
		DrawingGraph.Children.Add(geometryDrawing);
	}

	/// <summary>
	/// Horizontal baseline of _baselineLength centred on the given point, appended to the group.
	/// </summary>
	private void DrawBaseLine(
		Point centerOfBaseline,
		DrawingGroup drawingGraph,
		double penScale)
	{
		var geometryGroup = new GeometryGroup();

		Point ptLeft = centerOfBaseline + new Vector(-1 * _baselineLength / 2, 0);
		Point ptRight = centerOfBaseline + new Vector(1 * _baselineLength / 2, 0);
		geometryGroup.Children.Add(new LineGeometry(ptLeft, ptRight));

		var geometryDrawing = new GeometryDrawing();
		geometryDrawing.Geometry = geometryGroup;
		geometryDrawing.Pen = new Pen(new SolidColorBrush(_stroke), _thick * penScale);
		drawingGraph.Children.Add(geometryDrawing);
	}

	/// <summary>
	/// Six hatches start at the right end of a centred baseline, spaced _diagonalLength apart, each
	/// running _diagonalLength left and down. The sixth therefore ends at the left end: 6 × 30 =
	/// 180 at defaults. Cos(0) is 1, so every step and leg equals _diagonalLength.
	/// </summary>
	private void DrawDiagonalLines(
		Point ptCenterOfBaseline,
		DrawingGroup DrawingGraph,
		double dPenScale)
	{
		var geometryGroup = new GeometryGroup();

		Point baselineThreeQuarter = new Point(
			ptCenterOfBaseline.X + _baselineLength / 2,
			ptCenterOfBaseline.Y);
		Point[] points = new Point[DiagonalCount];
		for (int i = 0; i < DiagonalCount; i++)
		{
			points[i] = baselineThreeQuarter + new Vector(-1 * i * (_diagonalLength * System.Math.Cos(0d)),
				0);
		}

		foreach (Point point in points)
		{
			geometryGroup.Children.Add(new LineGeometry(
				point,
				point + new Vector(-1 * _diagonalLength * System.Math.Cos(0d),
					_diagonalLength * System.Math.Cos(0d))));
		}

		var geometryDrawing = new GeometryDrawing();
		geometryDrawing.Geometry = geometryGroup;
		geometryDrawing.Pen = new Pen(new SolidColorBrush(_stroke), _thick * 0.5 * dPenScale);
		DrawingGraph.Children.Add(geometryDrawing);
	}

	/// <summary>
	/// A single cubic Bezier from ptStart. The first control is _rotationSpringExtent right and up,
	/// and the second a further extent right and back down, level with ptStart. The curve ends at
	/// the large triangle's right base corner, computed from _position. At defaults the controls
	/// sit 40 and 80 right of ptStart.
	/// </summary>
	private void DrawRotationSpring(Point ptStart, DrawingGroup DrawingGraph, double dPenScale)
	{
		var pathFigure = new PathFigure();
		pathFigure.IsClosed = false;
		pathFigure.StartPoint = ptStart;
		Point ptEndControl1 =
			new Point(ptStart.X + _rotationSpringExtent, ptStart.Y - _rotationSpringExtent);
		Point ptEndControl2 =
			new Point(ptEndControl1.X + _rotationSpringExtent, ptEndControl1.Y + _rotationSpringExtent);
		Point ptRotationSpringEnd = new Point(
			_position.X + _largeTriangleLength * System.Math.Cos(MathConstants.rad60),
			_position.Y + _largeTriangleLength * System.Math.Sin(MathConstants.rad60));
		pathFigure.Segments.Add(new BezierSegment(ptEndControl1, ptEndControl2, ptRotationSpringEnd, true));
		var pathGeometry = new PathGeometry();
		pathGeometry.Figures.Add(pathFigure);
		var geometryGroup = new GeometryGroup();
		geometryGroup.Children.Add(pathGeometry);
		var geometryDrawing = new GeometryDrawing();
		geometryDrawing.Geometry = geometryGroup;
		geometryDrawing.Pen = new Pen(new SolidColorBrush(_stroke), _thick * dPenScale);
		DrawingGraph.Children.Add(geometryDrawing);
	}

	/// <summary>
	/// Old zigzag spring: a straight header of _headerOfXOrYSpring, then four zig steps of
	/// _springLength / 4, /2, /2 and /4 in Y with swings of ±_springWidth / 2, then a straight
	/// lead. From _position + (0, 15) at defaults the points sit at Y offsets 30, 40, 60, 80 and
	/// 90, and points[5] returns to the start X.
	/// </summary>
	private void DrawXOrYSpring(Point ptStart, DrawingGroup DrawingGraph, double dPenScale)
	{
		var geometryGroup = new GeometryGroup();

		Point[] points = new Point[7];
		points[0] = ptStart;
		points[1] = points[0] + new Vector(0, _headerOfXOrYSpring);
		points[2] = points[1] + new Vector(_springWidth / 2, _springLength / 4);
		points[3] = points[2] - new Vector(_springWidth, -1 * _springLength / 2);
		points[4] = points[3] + new Vector(_springWidth, _springLength / 2);
		points[5] = points[4] - new Vector(_springWidth / 2, -1 * _springLength / 4);
		Point ptLeftVertexOfEquiTriangle = new Point(
			_position.X,
			_position.Y + _largeTriangleLength * System.Math.Sin(MathConstants.rad60));
		// The lead's length is the distance from points[5] to the large triangle's left base
		// point. When points[5] lies straight above that point, the lead ends exactly at the
		// baseline level.
		points[6] = points[5] + new Vector(
			0,
			System.Math.Sqrt(
				System.Math.Pow(points[5].X - ptLeftVertexOfEquiTriangle.X, 2)
				+ System.Math.Pow(points[5].Y - ptLeftVertexOfEquiTriangle.Y, 2)));
		for (int i = 0; i < 6; i++)
		{
			var lineGeometry = new LineGeometry(points[i], points[i + 1]);
			geometryGroup.Children.Add(lineGeometry);
		}

		var geometryDrawing = new GeometryDrawing();
		geometryDrawing.Geometry = geometryGroup;
		geometryDrawing.Pen = new Pen(new SolidColorBrush(_stroke), _thick * dPenScale);
		DrawingGraph.Children.Add(geometryDrawing);
	}

	/// <summary>
	/// A bar one circle diameter long across ptPosition, with legs 1.8 diameters (54 at defaults)
	/// hanging from its ends. It adds a vertical line from one radius below ptPosition to the
	/// large-triangle base level. That line's end uses the _position field, not the ptPosition
	/// argument.
	/// </summary>
	private void DrawLinesWithNoYRestriction(
		Point ptPosition,
		DrawingGroup DrawingGraph,
		double dPenScale)
	{
		var geometryGroup = new GeometryGroup();

		Point[] points = new Point[4];
		points[1] = ptPosition + new Vector(-1 * _centerCircleRadius, 0);
		points[2] = ptPosition + new Vector(_centerCircleRadius, 0);
		points[0] = points[1] + new Vector(
			0,
			1.8 * System.Math.Sqrt(System.Math.Pow(points[1].X - points[2].X, 2)
			                       + System.Math.Pow(points[1].Y - points[2].Y, 2)));
		points[3] = points[2] + new Vector(
			0,
			1.8 * System.Math.Sqrt(System.Math.Pow(points[1].X - points[2].X, 2)
			                       + System.Math.Pow(points[1].Y - points[2].Y, 2)));
		for (int i = 0; i < 3; i++)
		{
			geometryGroup.Children.Add(new LineGeometry(points[i], points[i + 1]));
		}

		var lineGeometry = new LineGeometry(
			ptPosition + new Vector(0, _centerCircleRadius),
			_position + new Vector(0, _largeTriangleLength * System.Math.Sin(MathConstants.rad60)));
		geometryGroup.Children.Add(lineGeometry);
		var geometryDrawing = new GeometryDrawing();
		geometryDrawing.Geometry = geometryGroup;
		geometryDrawing.Pen = new Pen(new SolidColorBrush(_stroke), _thick * dPenScale);
		DrawingGraph.Children.Add(geometryDrawing);
	}

	/// <summary>
	/// Mirror across the vertical line through _position.X: shift that line to 0, negate X, shift
	/// back. The steps are appended, so they act after transforms already in the group.
	/// </summary>
	private void AddYAxisMirrorTransform(TransformGroup tgGraphVertical)
	{
		var tgMirror = new TranslateTransform(-_position.X, 0);
		tgGraphVertical.Children.Add(tgMirror);
		var tgMirrorScale = new ScaleTransform(-1, 1);
		tgGraphVertical.Children.Add(tgMirrorScale);
		var tgMirrorBack = new TranslateTransform(_position.X, 0);
		tgGraphVertical.Children.Add(tgMirrorBack);
	}

	/// <summary>
	/// Bottom setup, code 1, for every end: trapezium cap at the start, then cap, overlap, cup, a
	/// baseline pair and hatches, all going down. With an untilted trapezium at defaults, the cap
	/// starts 25 below the start and the cup ends 105 below. The second baseline lies at 135.
	/// </summary>
	private void DrawBottomSymbol001(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
		
		Point ptGraph = StartPosition();

		ptGraph = DrawTrapeziumCapNew(ptGraph, dgGraph, penScale);
		ptGraph = DrawCapNew(ptGraph, dgGraph, penScale);
		ptGraph = InsertCapCupOverlapNew(ptGraph);
		ptGraph = DrawCupNew(ptGraph, dgGraph, penScale);
		ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);
		ptGraph = InsertBaselineGapNew(ptGraph);
		ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);
		ptGraph = DrawDiagonalsNew(ptGraph, dgGraph, penScale);
	}

	/// <summary>
	/// Bottom setup, code 2: hinge (half circle for Double), coil, small triangle cap from the
	/// hinge centre, then the code-1 dash stack. At defaults the triangle base is at 25, the cap
	/// reaches 75, the cup spans 55 to 105, and the baselines lie at 105 and 135.
	/// </summary>
	private void DrawBottomSymbol002(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
			
		Point ptGraph = StartPosition();
		ptGraph = _endLocation == EndLocationType.Double ? DrawHalfCircleNew(ptGraph, dgGraph, penScale) : DrawCircleNew(ptGraph, dgGraph, penScale);
		ptGraph = DrawTriangleCapCoilNew(ptGraph, dgGraph, penScale);

		ptGraph = DrawTriangleCapNew(ptGraph, dgGraph, penScale);

		ptGraph = DrawCapNew(ptGraph, dgGraph, penScale);
		ptGraph = InsertCapCupOverlapNew(ptGraph);
		ptGraph = DrawCupNew(ptGraph, dgGraph, penScale);
		ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);
		ptGraph = InsertBaselineGapNew(ptGraph);
		ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);
		ptGraph = DrawDiagonalsNew(ptGraph, dgGraph, penScale);
	}

	/// <summary>
	/// Bottom setup, code 10: hinge and a large triangle pointing down, then the baseline pair at
	/// the triangle base, about 103.92 below, and hatches.
	/// </summary>
	private void DrawBottomSymbol010(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
		
		Point ptGraph = StartPosition();
		ptGraph = _endLocation == EndLocationType.Double ? DrawHalfCircleNew(ptGraph, dgGraph, penScale) : DrawCircleNew(ptGraph, dgGraph, penScale);
		ptGraph = DrawLargeTriangleNew(ptGraph, dgGraph, penScale);

		ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);
		ptGraph = InsertBaselineGapNew(ptGraph);
		ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);
		ptGraph = DrawDiagonalsNew(ptGraph, dgGraph, penScale);
	}

	/// <summary>
	/// Bottom setup, code 11: trapezium cap, then the rectangle from its flat edge, 50 more at
	/// defaults, so the untilted baselines start 75 below the start.
	/// </summary>
	private void DrawBottomSymbol011(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
		
		Point ptGraph = StartPosition();
		ptGraph = DrawTrapeziumCapNew(ptGraph, dgGraph, penScale);
		ptGraph = DrawRectangleNew(ptGraph, dgGraph, penScale);

		ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);
		ptGraph = InsertBaselineGapNew(ptGraph);
		ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);
		ptGraph = DrawDiagonalsNew(ptGraph, dgGraph, penScale);
	}

	/// <summary>
	/// Bottom setup, code 12: code 10 with DrawLargeTriangleCoilNew drawn around the hinge before
	/// the triangle.
	/// </summary>
	private void DrawBottomSymbol012(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
		
		Point ptGraph = StartPosition();
		ptGraph = _endLocation == EndLocationType.Double ? DrawHalfCircleNew(ptGraph, dgGraph, penScale) : DrawCircleNew(ptGraph, dgGraph, penScale);
		ptGraph = DrawLargeTriangleCoilNew(ptGraph, dgGraph, penScale);

		ptGraph = DrawLargeTriangleNew(ptGraph, dgGraph, penScale);

		ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);
		ptGraph = InsertBaselineGapNew(ptGraph);
		ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);
		ptGraph = DrawDiagonalsNew(ptGraph, dgGraph, penScale);
	}

	/// <summary>
	/// Bottom setup, code 20: hinge, triangle cap, cap and cup, with a spring from the triangle
	/// base to the cup bottom, 80 long at defaults, then the baseline pair and hatches.
	/// </summary>
	private void DrawBottomSymbol020(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
		
		Point ptGraph = StartPosition();
		ptGraph = _endLocation == EndLocationType.Double ? DrawHalfCircleNew(ptGraph, dgGraph, penScale) : DrawCircleNew(ptGraph, dgGraph, penScale);
		ptGraph = DrawTriangleCapNew(ptGraph, dgGraph, penScale);

		Point rotatePoint = ptGraph;
		ptGraph = DrawCapNew(ptGraph, dgGraph, penScale);
		ptGraph = InsertCapCupOverlapNew(ptGraph);
		ptGraph = DrawCupNew(ptGraph, dgGraph, penScale);
		DrawSpringNew(rotatePoint, ptGraph - rotatePoint, dgGraph, penScale);
		
		ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);
		ptGraph = InsertBaselineGapNew(ptGraph);
		ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);
		ptGraph = DrawDiagonalsNew(ptGraph, dgGraph, penScale);
	}

	/// <summary>
	/// Bottom setup, code 21: code 20 with the trapezium cap in place of hinge and triangle, so the
	/// spring starts at the trapezium's flat edge.
	/// </summary>
	private void DrawBottomSymbol021(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
		
		Point ptGraph = StartPosition();

		ptGraph = DrawTrapeziumCapNew(ptGraph, dgGraph, penScale);

		Point rotatePoint = ptGraph;
		ptGraph = DrawCapNew(ptGraph, dgGraph, penScale);
		ptGraph = InsertCapCupOverlapNew(ptGraph);
		ptGraph = DrawCupNew(ptGraph, dgGraph, penScale);
		DrawSpringNew(rotatePoint, ptGraph - rotatePoint, dgGraph, penScale);

		ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);
		ptGraph = InsertBaselineGapNew(ptGraph);
		ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);
		ptGraph = DrawDiagonalsNew(ptGraph, dgGraph, penScale);
	}

	/// <summary>
	/// Bottom setup, code 22: code 20 with a coil around the hinge.
	/// </summary>
	private void DrawBottomSymbol022(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
		
		Point ptGraph = StartPosition();
		ptGraph = _endLocation == EndLocationType.Double ? DrawHalfCircleNew(ptGraph, dgGraph, penScale) : DrawCircleNew(ptGraph, dgGraph, penScale);
		ptGraph = DrawTriangleCapCoilNew(ptGraph, dgGraph, penScale);

		ptGraph = DrawTriangleCapNew(ptGraph, dgGraph, penScale);

		Point rotatePoint = ptGraph;
		ptGraph = DrawCapNew(ptGraph, dgGraph, penScale);
		ptGraph = InsertCapCupOverlapNew(ptGraph);
		ptGraph = DrawCupNew(ptGraph, dgGraph, penScale);

		DrawSpringNew(rotatePoint, ptGraph - rotatePoint, dgGraph, penScale);
		
		ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);
		ptGraph = InsertBaselineGapNew(ptGraph);
		ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);
		ptGraph = DrawDiagonalsNew(ptGraph, dgGraph, penScale);
	}

	/// <summary>
	/// Bottom setup, code 100. Double: half circle, triangle cap and rectangle going down, then a
	/// vertical short baseline pair along the rectangle's left side and hatches to its left.
	/// Left/Right: full circle and a vertical large triangle pointing right for a Right end and
	/// left for a Left end, with vertical baselines and hatches.
	/// </summary>
	private void DrawBottomSymbol100(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
		
		if (_endLocation == EndLocationType.Double)
		{
			Point ptGraph = StartPosition();
			ptGraph = DrawHalfCircleNew(ptGraph, dgGraph, penScale);

			ptGraph = DrawTriangleCapNew(ptGraph, dgGraph, penScale);

			Point triangleBottomCenter = ptGraph;
			ptGraph = DrawRectangleNew(ptGraph, dgGraph, penScale);
			
			// Upper-left corner of the rectangle, _capWidth left of the triangle base centre.
			Point baselineDrawPoint = new Point(
				triangleBottomCenter.X - _capWidth,
				triangleBottomCenter.Y);
			baselineDrawPoint = DrawVerticalShortBaselineNew(baselineDrawPoint, dgGraph, penScale);
			// With no goRight argument the second short line sits 30 further left, toward smaller
			// X.
			baselineDrawPoint = InsertVerticalBaselineGapNew(baselineDrawPoint);
			// The next-line lambda is invoked at once; its hatches lean left and up from the outer
			// line.
			baselineDrawPoint = DrawVerticalShortBaselineNew(baselineDrawPoint, dgGraph, penScale);
			((Action)(() => DrawVerticalShortDiagonalsNew(baselineDrawPoint, dgGraph, penScale)))();

		}
		else if (_endLocation == EndLocationType.Left || _endLocation == EndLocationType.Right)
		{
			bool goRight = _endLocation == EndLocationType.Right;

			Point ptGraph = StartPosition();
			ptGraph = DrawCircleNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawVerticalLargeTriangleNew(ptGraph, dgGraph, penScale, goRight);

			ptGraph = DrawVerticalBaselineNew(ptGraph, dgGraph, penScale);
			ptGraph = InsertVerticalBaselineGapNew(ptGraph, goRight);
			ptGraph = DrawVerticalBaselineNew(ptGraph, dgGraph, penScale);

			DrawVerticalDiagonalsNew(ptGraph, dgGraph, penScale, goRight);
		}
	}

	/// <summary>
	/// Bottom setup, code 101. Double: trapezium, rectangle and the vertical short baseline pair as
	/// in code 100. Left/Right: only vertical baselines and hatches at the start point.
	/// </summary>
	private void DrawBottomSymbol101(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
		if (_endLocation == EndLocationType.Double)
		{
			Point ptGraph = StartPosition();

			ptGraph = DrawTrapeziumCapNew(ptGraph, dgGraph, penScale);

			Point triangleBottomCenter = ptGraph;

			ptGraph = DrawRectangleNew(ptGraph, dgGraph, penScale);

			Point baselineDrawPoint = new Point(
				triangleBottomCenter.X - _capWidth,
				triangleBottomCenter.Y);
			baselineDrawPoint = DrawVerticalShortBaselineNew(baselineDrawPoint, dgGraph, penScale);
			baselineDrawPoint = InsertVerticalBaselineGapNew(baselineDrawPoint);
			baselineDrawPoint = DrawVerticalShortBaselineNew(baselineDrawPoint, dgGraph, penScale);
			((Action)(() => DrawVerticalShortDiagonalsNew(baselineDrawPoint, dgGraph, penScale)))();
		}
		else if (_endLocation == EndLocationType.Left || _endLocation == EndLocationType.Right)
		{
			bool goRight = _endLocation == EndLocationType.Right;

			Point ptGraph = StartPosition();
			ptGraph = DrawVerticalBaselineNew(ptGraph, dgGraph, penScale);
			ptGraph = InsertVerticalBaselineGapNew(ptGraph, goRight);
			ptGraph = DrawVerticalBaselineNew(ptGraph, dgGraph, penScale);

			DrawVerticalDiagonalsNew(ptGraph, dgGraph, penScale, goRight);
		}
	}

	/// <summary>
	/// Bottom setup, code 102: code 100 with a coil after the hinge in both branches; Left/Right
	/// uses the large-triangle coil.
	/// </summary>
	private void DrawBottomSymbol102(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
		if (_endLocation == EndLocationType.Double)
		{
			Point ptGraph = StartPosition();
			
			ptGraph = DrawHalfCircleNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawTriangleCapCoilNew(ptGraph, dgGraph, penScale);
			
			ptGraph = DrawTriangleCapNew(ptGraph, dgGraph, penScale);
			Point triangleBottomCenter = ptGraph;
			ptGraph = DrawRectangleNew(ptGraph, dgGraph, penScale);

			Point baselineDrawPoint = new Point(
				triangleBottomCenter.X - _capWidth,
				triangleBottomCenter.Y);
			baselineDrawPoint = DrawVerticalShortBaselineNew(baselineDrawPoint, dgGraph, penScale);
			baselineDrawPoint = InsertVerticalBaselineGapNew(baselineDrawPoint);
			baselineDrawPoint = DrawVerticalShortBaselineNew(baselineDrawPoint, dgGraph, penScale);
			((Action)(() => DrawVerticalShortDiagonalsNew(baselineDrawPoint, dgGraph, penScale)))();
		}
		else if (_endLocation == EndLocationType.Left || _endLocation == EndLocationType.Right)
		{
			bool goRight = _endLocation == EndLocationType.Right;
			Point ptGraph = StartPosition();
			ptGraph = DrawCircleNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawVerticalLargeTriangleCoilNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawVerticalLargeTriangleNew(ptGraph, dgGraph, penScale, goRight);

			ptGraph = DrawVerticalBaselineNew(ptGraph, dgGraph, penScale);
			ptGraph = InsertVerticalBaselineGapNew(ptGraph, goRight);
			ptGraph = DrawVerticalBaselineNew(ptGraph, dgGraph, penScale);

			DrawVerticalDiagonalsNew(ptGraph, dgGraph, penScale, goRight);
		}
	}

	/// <summary>
	/// Bottom setup, code 110, with no branch on the end: code 10 with a single baseline.
	/// </summary>
	private void DrawBottomSymbol110(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
			
		Point ptGraph = StartPosition();
		ptGraph = _endLocation == EndLocationType.Double ? DrawHalfCircleNew(ptGraph, dgGraph, penScale) : DrawCircleNew(ptGraph, dgGraph, penScale);
		ptGraph = DrawLargeTriangleNew(ptGraph, dgGraph, penScale);

		ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);
		ptGraph = DrawDiagonalsNew(ptGraph, dgGraph, penScale);
	}

	/// <summary>
	/// Bottom setup, code 111. Double: trapezium, rectangle and one baseline with hatches.
	/// Left/Right: one vertical baseline and hatches at the start point.
	/// </summary>
	private void DrawBottomSymbol111(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
		
		if (_endLocation == EndLocationType.Double)
		{
			Point ptGraph = StartPosition();
			ptGraph = DrawTrapeziumCapNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawRectangleNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);

			ptGraph = DrawDiagonalsNew(ptGraph, dgGraph, penScale);
		}
		else if (_endLocation == EndLocationType.Left || _endLocation == EndLocationType.Right)
		{
			bool goRight = _endLocation == EndLocationType.Right;

			Point ptGraph = StartPosition();
			ptGraph = DrawVerticalBaselineNew(ptGraph, dgGraph, penScale);
			DrawVerticalDiagonalsNew(ptGraph, dgGraph, penScale, goRight);
		}
	}

	/// <summary>
	/// Bottom setup, code 112: hinge, large-triangle coil, large triangle and one baseline.
	/// </summary>
	private void DrawBottomSymbol112(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
			
		Point ptGraph = StartPosition();
		ptGraph = _endLocation == EndLocationType.Double ? DrawHalfCircleNew(ptGraph, dgGraph, penScale) : DrawCircleNew(ptGraph, dgGraph, penScale);
		ptGraph = DrawLargeTriangleCoilNew(ptGraph, dgGraph, penScale);

		ptGraph = DrawLargeTriangleNew(ptGraph, dgGraph, penScale);

		// Equal to the triangle base, and DrawBaselineNew returns its input unchanged, so the
		// hatches hang from the baseline's centre.
		Point triangleBottomCenter = ptGraph;

		ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);

		((Action)(() => DrawDiagonalsNew(triangleBottomCenter, dgGraph, penScale)))();
	}

	/// <summary>
	/// Bottom setup, code 120: code 20 with a single baseline under the cup.
	/// </summary>
	private void DrawBottomSymbol120(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
		
		Point ptGraph = StartPosition();
		ptGraph = _endLocation == EndLocationType.Double ? DrawHalfCircleNew(ptGraph, dgGraph, penScale) : DrawCircleNew(ptGraph, dgGraph, penScale);

		ptGraph = DrawTriangleCapNew(ptGraph, dgGraph, penScale);

		Point triangleBottomCenter = ptGraph;
		ptGraph = DrawCapNew(ptGraph, dgGraph, penScale);
		ptGraph = InsertCapCupOverlapNew(ptGraph);
		ptGraph = DrawCupNew(ptGraph, dgGraph, penScale);

		DrawSpringNew(triangleBottomCenter, ptGraph - triangleBottomCenter, dgGraph, penScale);
		
		ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);

		ptGraph = DrawDiagonalsNew(ptGraph, dgGraph, penScale);
	}

	/// <summary>
	/// Bottom setup, code 121: code 21 with a single baseline.
	/// </summary>
	private void DrawBottomSymbol121(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
		
		Point ptGraph = StartPosition();
		ptGraph = DrawTrapeziumCapNew(ptGraph, dgGraph, penScale);

		Point rotatePoint = ptGraph;
		ptGraph = DrawCapNew(ptGraph, dgGraph, penScale);
		ptGraph = InsertCapCupOverlapNew(ptGraph);
		ptGraph = DrawCupNew(ptGraph, dgGraph, penScale);
		
		DrawSpringNew(rotatePoint, ptGraph - rotatePoint, dgGraph, penScale);

		ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);

		ptGraph = DrawDiagonalsNew(ptGraph, dgGraph, penScale);
	}

	/// <summary>
	/// Bottom setup, code 122: code 22 with a single baseline.
	/// </summary>
	private void DrawBottomSymbol122(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
		
		Point ptGraph = StartPosition();
		ptGraph = _endLocation == EndLocationType.Double ? DrawHalfCircleNew(ptGraph, dgGraph, penScale) : DrawCircleNew(ptGraph, dgGraph, penScale);
		ptGraph = DrawTriangleCapCoilNew(ptGraph, dgGraph, penScale);

		ptGraph = DrawTriangleCapNew(ptGraph, dgGraph, penScale);

		Point rotatePoint = ptGraph;
		ptGraph = DrawCapNew(ptGraph, dgGraph, penScale);
		ptGraph = InsertCapCupOverlapNew(ptGraph);
		ptGraph = DrawCupNew(ptGraph, dgGraph, penScale);
		DrawSpringNew(rotatePoint, ptGraph - rotatePoint, dgGraph, penScale);
		
		ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);

		ptGraph = DrawDiagonalsNew(ptGraph, dgGraph, penScale);
	}

	/// <summary>
	/// Bottom setup, code 200. Double: half circle and triangle cap, then the vertical sup and sub
	/// brackets with a horizontal spring, and a vertical short baseline pair with hatches.
	/// Left/Right: full circle, vertical triangle cap, cap and cup toward the end's side with a
	/// spring, then vertical baselines and hatches.
	/// </summary>
	private void DrawBottomSymbol200(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
		
		if (_endLocation == EndLocationType.Double)
		{
			Point ptGraph = StartPosition();
			
			ptGraph = DrawHalfCircleNew(ptGraph, dgGraph, penScale);
			
			ptGraph = DrawTriangleCapNew(ptGraph, dgGraph, penScale);

			// Right end of the triangle base, (x0+40, y0) at defaults, where DrawVerticalSupNew
			// starts its bar.
			Point rotatePoint = new Point(ptGraph.X + _capWidth, ptGraph.Y);
			rotatePoint = DrawVerticalSupNew(rotatePoint, dgGraph, penScale);
			// The spring below runs horizontally from (x0+40, y0+25) to (x0-40, y0+25), between
			// the sup bar at y0 and the sub's lower bar at y0+55.
			rotatePoint = DrawVerticalSubNew(rotatePoint, dgGraph, penScale);

			DrawSpringNew(
				new Point(ptGraph.X + _capWidth, ptGraph.Y + 0.5 * _cupHeight),
				new Vector(-2 * _capWidth, 0d),
				dgGraph,
				penScale);

			// The short baselines run 90 down from (x0-40, y0+5), the second one 30 further left.
			rotatePoint = DrawVerticalShortBaselineNew(rotatePoint, dgGraph, penScale);
			rotatePoint = InsertVerticalBaselineGapNew(rotatePoint);
			rotatePoint = DrawVerticalShortBaselineNew(rotatePoint, dgGraph, penScale);

			((Action)(() => DrawVerticalShortDiagonalsNew(rotatePoint, dgGraph, penScale)))();
		}
		else if (_endLocation == EndLocationType.Left || _endLocation == EndLocationType.Right)
		{
			var goRight = _endLocation == EndLocationType.Right;

			Point ptGraph = StartPosition();
			ptGraph = DrawCircleNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawVerticalTriangleCapNew(ptGraph, dgGraph, penScale, goRight);

			Point rotatePoint = ptGraph;
			ptGraph = DrawVerticalCapNew(ptGraph, dgGraph, penScale, goRight);
			ptGraph = InsertVerticalCapCupOverlapNew(ptGraph, goRight);
			ptGraph = DrawVerticalCupNew(ptGraph, dgGraph, penScale, goRight);
			DrawSpringNew(rotatePoint, ptGraph - rotatePoint, dgGraph, penScale);
			
			ptGraph = DrawVerticalBaselineNew(ptGraph, dgGraph, penScale);
			ptGraph = InsertVerticalBaselineGapNew(ptGraph, goRight);
			ptGraph = DrawVerticalBaselineNew(ptGraph, dgGraph, penScale);

			DrawVerticalDiagonalsNew(ptGraph, dgGraph, penScale, goRight);
		}
	}

	/// <summary>
	/// Bottom setup, code 201: code 200 with the trapezium cap in the Double branch. Left/Right has
	/// no hinge, so the spring starts at the start point.
	/// </summary>
	private void DrawBottomSymbol201(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
		
		if (_endLocation == EndLocationType.Double)
		{
			Point ptGraph = StartPosition();
			ptGraph = DrawTrapeziumCapNew(ptGraph, dgGraph, penScale);

			Point rotatePoint = new Point(ptGraph.X + _capWidth, ptGraph.Y);
			rotatePoint = DrawVerticalSupNew(rotatePoint, dgGraph, penScale);
			rotatePoint = DrawVerticalSubNew(rotatePoint, dgGraph, penScale);
			DrawSpringNew(
				new Point(ptGraph.X + _capWidth, ptGraph.Y + 0.5 * _cupHeight),
				new Vector(-2 * _capWidth, 0),
				dgGraph,
				penScale);

			rotatePoint = DrawVerticalShortBaselineNew(rotatePoint, dgGraph, penScale);
			rotatePoint = InsertVerticalBaselineGapNew(rotatePoint);
			rotatePoint = DrawVerticalShortBaselineNew(rotatePoint, dgGraph, penScale);

			((Action)(() => DrawVerticalShortDiagonalsNew(rotatePoint, dgGraph, penScale)))();
		}
		else if (_endLocation == EndLocationType.Left || _endLocation == EndLocationType.Right)
		{
			bool goRight = _endLocation == EndLocationType.Right;
			
			Point ptGraph = StartPosition();

			Point rotatePoint = ptGraph;
			ptGraph = DrawVerticalCapNew(ptGraph, dgGraph, penScale, goRight);
			ptGraph = InsertVerticalCapCupOverlapNew(ptGraph, goRight);
			ptGraph = DrawVerticalCupNew(ptGraph, dgGraph, penScale, goRight);
			DrawSpringNew(rotatePoint, ptGraph - rotatePoint, dgGraph, penScale);

			ptGraph = DrawVerticalBaselineNew(ptGraph, dgGraph, penScale);
			ptGraph = InsertVerticalBaselineGapNew(ptGraph, goRight);
			ptGraph = DrawVerticalBaselineNew(ptGraph, dgGraph, penScale);

			DrawVerticalDiagonalsNew(ptGraph, dgGraph, penScale, goRight);
		}
	}

	/// <summary>
	/// Bottom setup, code 202: code 200 with a coil after the hinge in both branches.
	/// </summary>
	private void DrawBottomSymbol202(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
			
		if (_endLocation == EndLocationType.Double)
		{
			Point ptGraph = StartPosition();
			ptGraph = DrawHalfCircleNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawTriangleCapCoilNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawTriangleCapNew(ptGraph, dgGraph, penScale);

			Point rotatePoint = new Point(ptGraph.X + _capWidth, ptGraph.Y);
			rotatePoint = DrawVerticalSupNew(rotatePoint, dgGraph, penScale);
			rotatePoint = DrawVerticalSubNew(rotatePoint, dgGraph, penScale);

			DrawSpringNew(
				new Point(ptGraph.X + _capWidth, ptGraph.Y + 0.5 * _cupHeight),
				new Vector(-2 * _capWidth, 0d),
				dgGraph,
				penScale);

			rotatePoint = DrawVerticalShortBaselineNew(rotatePoint, dgGraph, penScale);
			rotatePoint = InsertVerticalBaselineGapNew(rotatePoint);
			rotatePoint = DrawVerticalShortBaselineNew(rotatePoint, dgGraph, penScale);

			((Action)(() => DrawVerticalShortDiagonalsNew(rotatePoint, dgGraph, penScale)))();
		}
		else if (_endLocation == EndLocationType.Left || _endLocation == EndLocationType.Right)
		{
			var goRight = _endLocation == EndLocationType.Right;
			Point ptGraph = StartPosition();
			ptGraph = DrawCircleNew(ptGraph, dgGraph, penScale);
			
			ptGraph = DrawVerticalTriangleCapCoilNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawVerticalTriangleCapNew(ptGraph, dgGraph, penScale, goRight);

			Point rotatePoint = ptGraph;
			ptGraph = DrawVerticalCapNew(ptGraph, dgGraph, penScale, goRight);
			ptGraph = InsertVerticalCapCupOverlapNew(ptGraph, goRight);
			ptGraph = DrawVerticalCupNew(ptGraph, dgGraph, penScale, goRight);
			DrawSpringNew(rotatePoint, ptGraph - rotatePoint, dgGraph, penScale);
			
			ptGraph = DrawVerticalBaselineNew(ptGraph, dgGraph, penScale);
			ptGraph = InsertVerticalBaselineGapNew(ptGraph, goRight);
			ptGraph = DrawVerticalBaselineNew(ptGraph, dgGraph, penScale);

			DrawVerticalDiagonalsNew(ptGraph, dgGraph, penScale, goRight);
		}
	}

	/// <summary>
	/// Bottom setup, code 210. Double: after the brackets and spring, ptGraph moves down to the
	/// sub's lower bar, where one horizontal baseline and hatches are drawn. Left/Right: code 200's
	/// vertical stack with a single baseline.
	/// </summary>
	private void DrawBottomSymbol210(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
			
		if (_endLocation == EndLocationType.Double)
		{
			Point ptGraph = StartPosition();
			ptGraph = DrawHalfCircleNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawTriangleCapNew(ptGraph, dgGraph, penScale);

			Point rotatePoint = new Point(ptGraph.X + _capWidth, ptGraph.Y);
			rotatePoint = DrawVerticalSupNew(rotatePoint, dgGraph, penScale);
			rotatePoint = DrawVerticalSubNew(rotatePoint, dgGraph, penScale);
			DrawSpringNew(
				new Point(ptGraph.X + _capWidth, ptGraph.Y + 0.5 * _cupHeight),
				new Vector(-2 * _capWidth, 0),
				dgGraph,
				penScale);
			
			// 50 + 5 = 55 at defaults, the Y offset of DrawVerticalSubNew's lower bar below the
			// triangle base.
			ptGraph.Y += _cupHeight + 0.5 * (_cupWidth - _capWidth);
			
			ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);

			ptGraph = DrawDiagonalsNew(ptGraph, dgGraph, penScale);
		}
		else if (_endLocation == EndLocationType.Left || _endLocation == EndLocationType.Right)
		{
			var goRight = _endLocation == EndLocationType.Right;
			Point ptGraph = StartPosition();
			
			ptGraph = DrawCircleNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawVerticalTriangleCapNew(ptGraph, dgGraph, penScale, goRight);

			Point rotatePoint = ptGraph;

			ptGraph = DrawVerticalCapNew(ptGraph, dgGraph, penScale, goRight);
			ptGraph = InsertVerticalCapCupOverlapNew(ptGraph, goRight);
			ptGraph = DrawVerticalCupNew(ptGraph, dgGraph, penScale, goRight);
			DrawSpringNew(rotatePoint, ptGraph - rotatePoint, dgGraph, penScale);
			
			ptGraph = DrawVerticalBaselineNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawVerticalDiagonalsNew(ptGraph, dgGraph, penScale, goRight);
		}
	}

	/// <summary>
	/// Bottom setup, code 211: code 210 with the trapezium cap in the Double branch and no hinge in
	/// Left/Right.
	/// </summary>
	private void DrawBottomSymbol211(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
			
		if (_endLocation == EndLocationType.Double)
		{
			Point ptGraph = StartPosition();
			
			ptGraph = DrawTrapeziumCapNew(ptGraph, dgGraph, penScale);

			Point rotatePoint = new Point(ptGraph.X + _capWidth, ptGraph.Y);
			rotatePoint = DrawVerticalSupNew(rotatePoint, dgGraph, penScale);
			rotatePoint = DrawVerticalSubNew(rotatePoint, dgGraph, penScale);
			DrawSpringNew(
				new Point(ptGraph.X + _capWidth, ptGraph.Y + 0.5 * _cupHeight),
				new Vector(-2 * _capWidth, 0),
				dgGraph,
				penScale);
			
			ptGraph.Y += _cupHeight + 0.5 * (_cupWidth - _capWidth);

			ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);

			ptGraph = DrawDiagonalsNew(ptGraph, dgGraph, penScale);
		}
		else if (_endLocation == EndLocationType.Left || _endLocation == EndLocationType.Right)
		{
			var goRight = _endLocation == EndLocationType.Right;
			Point ptGraph = StartPosition();

			Point rotatePoint = ptGraph;

			ptGraph = DrawVerticalCapNew(ptGraph, dgGraph, penScale, goRight);
			ptGraph = InsertVerticalCapCupOverlapNew(ptGraph, goRight);
			ptGraph = DrawVerticalCupNew(ptGraph, dgGraph, penScale, goRight);
			DrawSpringNew(rotatePoint, ptGraph - rotatePoint, dgGraph, penScale);
			
			ptGraph = DrawVerticalBaselineNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawVerticalDiagonalsNew(ptGraph, dgGraph, penScale, goRight);
		}
	}

	/// <summary>
	/// Bottom setup, code 212: code 210 with a coil; inside the Double branch the ternary always
	/// selects the half circle.
	/// </summary>
	private void DrawBottomSymbol212(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
			
		if (_endLocation == EndLocationType.Double)
		{
			Point ptGraph = StartPosition();
			ptGraph = _endLocation == EndLocationType.Double ? DrawHalfCircleNew(ptGraph, dgGraph, penScale) : DrawCircleNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawTriangleCapCoilNew(ptGraph, dgGraph, penScale);

			ptGraph = DrawTriangleCapNew(ptGraph, dgGraph, penScale);

			Point rotatePoint = new Point(ptGraph.X + _capWidth, ptGraph.Y);
			rotatePoint = DrawVerticalSupNew(rotatePoint, dgGraph, penScale);
			rotatePoint = DrawVerticalSubNew(rotatePoint, dgGraph, penScale);

			DrawSpringNew(
				new Point(ptGraph.X + _capWidth, ptGraph.Y + 0.5 * _cupHeight),
				new Vector(-2 * _capWidth, 0),
				dgGraph,
				penScale);

			ptGraph.Y += _cupHeight + 0.5 * (_cupWidth - _capWidth);
			
			ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawDiagonalsNew(ptGraph, dgGraph, penScale);
		}
		else if (_endLocation == EndLocationType.Left || _endLocation == EndLocationType.Right)
		{
			var goRight = _endLocation == EndLocationType.Right;
			Point ptGraph = StartPosition();
			ptGraph = DrawCircleNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawVerticalTriangleCapCoilNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawVerticalTriangleCapNew(ptGraph, dgGraph, penScale, goRight);

			Point rotatePoint = ptGraph;

			ptGraph = DrawVerticalCapNew(ptGraph, dgGraph, penScale, goRight);
			ptGraph = InsertVerticalCapCupOverlapNew(ptGraph, goRight);
			ptGraph = DrawVerticalCupNew(ptGraph, dgGraph, penScale, goRight);
			
			DrawSpringNew(rotatePoint, ptGraph - rotatePoint, dgGraph, penScale);

			ptGraph = DrawVerticalBaselineNew(ptGraph, dgGraph, penScale);
			ptGraph = DrawVerticalDiagonalsNew(ptGraph, dgGraph, penScale, goRight);
		}
	}

	/// <summary>
	/// Bottom setup, code 220, the same for every end. It draws the brackets and horizontal spring
	/// below the triangle cap, then a second cap, cup and vertical spring from the sub's lower bar
	/// down, then one baseline and hatches.
	/// </summary>
	private void DrawBottomSymbol220(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
			
		Point ptGraph = StartPosition();
		ptGraph = _endLocation == EndLocationType.Double ? DrawHalfCircleNew(ptGraph, dgGraph, penScale) : DrawCircleNew(ptGraph, dgGraph, penScale);
		ptGraph = DrawTriangleCapNew(ptGraph, dgGraph, penScale);

		Point rotatePoint = new Point(ptGraph.X + _capWidth, ptGraph.Y);
		rotatePoint = DrawVerticalSupNew(rotatePoint, dgGraph, penScale);
		rotatePoint = DrawVerticalSubNew(rotatePoint, dgGraph, penScale);

		DrawSpringNew(
			new Point(ptGraph.X + _capWidth, ptGraph.Y + 0.5 * _cupHeight),
			new Vector(-2 * _capWidth, 0),
			dgGraph,
			penScale);

		// Moves to the sub's lower bar, 55 below the triangle base at defaults; the brackets
		// already hold their own points.
		ptGraph.Y += _cupHeight + 0.5 * (_cupWidth - _capWidth);
		
		// Start of the second spring; its vector runs to the cup bottom, 80 long at defaults.
		Point rotatePoint2 = ptGraph;

		ptGraph = DrawCapNew(ptGraph, dgGraph, penScale);
		ptGraph = InsertCapCupOverlapNew(ptGraph);
		ptGraph = DrawCupNew(ptGraph, dgGraph, penScale);
		DrawSpringNew(rotatePoint2, ptGraph - rotatePoint2, dgGraph, penScale);
		
		ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);

		ptGraph = DrawDiagonalsNew(ptGraph, dgGraph, penScale);
	}

	/// <summary>
	/// Bottom setup, code 221: code 220 with the trapezium cap in place of hinge and triangle.
	/// </summary>
	private void DrawBottomSymbol221(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
			
		Point ptGraph = StartPosition();
		ptGraph = DrawTrapeziumCapNew(ptGraph, dgGraph, penScale);

		Point rotatePoint = new Point(ptGraph.X + _capWidth, ptGraph.Y);
		rotatePoint = DrawVerticalSupNew(rotatePoint, dgGraph, penScale);
		rotatePoint = DrawVerticalSubNew(rotatePoint, dgGraph, penScale);

		DrawSpringNew(
			new Point(ptGraph.X + _capWidth, ptGraph.Y + 0.5 * _cupHeight),
			new Vector(-2 * _capWidth, 0),
			dgGraph,
			penScale);

		ptGraph.Y += _cupHeight + 0.5 * (_cupWidth - _capWidth);

		Point rotatePoint2 = ptGraph;

		ptGraph = DrawCapNew(ptGraph, dgGraph, penScale);
		ptGraph = InsertCapCupOverlapNew(ptGraph);
		ptGraph = DrawCupNew(ptGraph, dgGraph, penScale);
		DrawSpringNew(rotatePoint2, ptGraph - rotatePoint2, dgGraph, penScale);
		
		ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);

		ptGraph = DrawDiagonalsNew(ptGraph, dgGraph, penScale);
	}

	/// <summary>
	/// Bottom setup, code 222: code 220 with a coil around the hinge.
	/// </summary>
	private void DrawBottomSymbol222(DrawingGroup dgGraph, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
			
		Point ptGraph = StartPosition();
		ptGraph = _endLocation == EndLocationType.Double ? DrawHalfCircleNew(ptGraph, dgGraph, penScale) : DrawCircleNew(ptGraph, dgGraph, penScale);
		ptGraph = DrawTriangleCapCoilNew(ptGraph, dgGraph, penScale);

		ptGraph = DrawTriangleCapNew(ptGraph, dgGraph, penScale);

		Point rotatePoint = new Point(ptGraph.X + _capWidth, ptGraph.Y);
		rotatePoint = DrawVerticalSupNew(rotatePoint, dgGraph, penScale);
		rotatePoint = DrawVerticalSubNew(rotatePoint, dgGraph, penScale);

		DrawSpringNew(
			new Point(ptGraph.X + _capWidth, ptGraph.Y + 0.5 * _cupHeight),
			new Vector(-2 * _capWidth, 0),
			dgGraph,
			penScale);

		ptGraph.Y += _cupHeight + 0.5 * (_cupWidth - _capWidth);
		Point rotatePoint2 = ptGraph;

		ptGraph = DrawCapNew(ptGraph, dgGraph, penScale);
		ptGraph = InsertCapCupOverlapNew(ptGraph);
		ptGraph = DrawCupNew(ptGraph, dgGraph, penScale);
		DrawSpringNew(rotatePoint2, ptGraph - rotatePoint2, dgGraph, penScale);
		
		ptGraph = DrawBaselineNew(ptGraph, dgGraph, penScale);

		ptGraph = DrawDiagonalsNew(ptGraph, dgGraph, penScale);
	}
	
	/// <summary>
	/// Each DrawSymbolXXX picks the Right or Bottom variant of the same code from _setup, which is
	/// fixed at construction.
	/// </summary>
	private void DrawSymbol001(DrawingGroup dgGraph, DrawingArgument argument)
	{
		if (_setup == Setup.Right) { DrawRightSymbol001(dgGraph, argument); }
		else { DrawBottomSymbol001(dgGraph, argument); }
	}

	private void DrawSymbol002(DrawingGroup dgGraph, DrawingArgument argument)
	{
		if (_setup == Setup.Right) { DrawRightSymbol002(dgGraph, argument); }
		else { DrawBottomSymbol002(dgGraph, argument); }
	}

	private void DrawSymbol010(DrawingGroup dgGraph, DrawingArgument argument)
	{
		if (_setup == Setup.Right) { DrawRightSymbol010(dgGraph, argument); }
		else { DrawBottomSymbol010(dgGraph, argument); }
	}

	private void DrawSymbol011(DrawingGroup dgGraph, DrawingArgument argument)
	{
		if (_setup == Setup.Right) { DrawRightSymbol011(dgGraph, argument); }
		else { DrawBottomSymbol011(dgGraph, argument); }
	}

	private void DrawSymbol012(DrawingGroup dgGraph, DrawingArgument argument)
	{
		if (_setup == Setup.Right) { DrawRightSymbol012(dgGraph, argument); }
		else { DrawBottomSymbol012(dgGraph, argument); }
	}

	private void DrawSymbol020(DrawingGroup dgGraph, DrawingArgument argument)
	{
		if (_setup == Setup.Right) { DrawRightSymbol020(dgGraph, argument); }
		else { DrawBottomSymbol020(dgGraph, argument); }
	}

	private void DrawSymbol021(DrawingGroup dgGraph, DrawingArgument argument)
	{
		if (_setup == Setup.Right) { DrawRightSymbol021(dgGraph, argument); }
		else { DrawBottomSymbol021(dgGraph, argument); }
	}

	private void DrawSymbol022(DrawingGroup dgGraph, DrawingArgument argument)
	{
		if (_setup == Setup.Right) { DrawRightSymbol022(dgGraph, argument); }
		else { DrawBottomSymbol022(dgGraph, argument); }
	}

	private void DrawSymbol100(DrawingGroup dgGraph, DrawingArgument argument)
	{
		if (_setup == Setup.Right) { DrawRightSymbol100(dgGraph, argument); }
		else { DrawBottomSymbol100(dgGraph, argument); }
	}

	private void DrawSymbol101(DrawingGroup dgGraph, DrawingArgument argument)
	{
		if (_setup == Setup.Right) { DrawRightSymbol101(dgGraph, argument); }
		else { DrawBottomSymbol101(dgGraph, argument); }
	}

	private void DrawSymbol102(DrawingGroup dgGraph, DrawingArgument argument)
	{
		if (_setup == Setup.Right) { DrawRightSymbol102(dgGraph, argument); }
		else { DrawBottomSymbol102(dgGraph, argument); }
	}

	private void DrawSymbol110(DrawingGroup dgGraph, DrawingArgument argument)
	{
		if (_setup == Setup.Right) { DrawRightSymbol110(dgGraph, argument); }
		else { DrawBottomSymbol110(dgGraph, argument); }
	}

	private void DrawSymbol111(DrawingGroup dgGraph, DrawingArgument argument)
	{
		if (_setup == Setup.Right) { DrawRightSymbol111(dgGraph, argument); }
		else { DrawBottomSymbol111(dgGraph, argument); }
	}

	private void DrawSymbol112(DrawingGroup dgGraph, DrawingArgument argument)
	{
		if (_setup == Setup.Right) { DrawRightSymbol112(dgGraph, argument); }
		else { DrawBottomSymbol112(dgGraph, argument); }
	}

	private void DrawSymbol120(DrawingGroup dgGraph, DrawingArgument argument)
	{
		if (_setup == Setup.Right) { DrawRightSymbol120(dgGraph, argument); }
		else { DrawBottomSymbol120(dgGraph, argument); }
	}

	private void DrawSymbol121(DrawingGroup dgGraph, DrawingArgument argument)
	{
		if (_setup == Setup.Right) { DrawRightSymbol121(dgGraph, argument); }
		else { DrawBottomSymbol121(dgGraph, argument); }
	}

	private void DrawSymbol122(DrawingGroup dgGraph, DrawingArgument argument)
	{
		if (_setup == Setup.Right) { DrawRightSymbol122(dgGraph, argument); }
		else { DrawBottomSymbol122(dgGraph, argument); }
	}

	private void DrawSymbol200(DrawingGroup dgGraph, DrawingArgument argument)
	{
		if (_setup == Setup.Right) { DrawRightSymbol200(dgGraph, argument); }
		else { DrawBottomSymbol200(dgGraph, argument); }
	}

	private void DrawSymbol201(DrawingGroup dgGraph, DrawingArgument argument)
	{
		if (_setup == Setup.Right) { DrawRightSymbol201(dgGraph, argument); }
		else { DrawBottomSymbol201(dgGraph, argument); }
	}

	private void DrawSymbol202(DrawingGroup dgGraph, DrawingArgument argument)
	{
		if (_setup == Setup.Right) { DrawRightSymbol202(dgGraph, argument); }
		else { DrawBottomSymbol202(dgGraph, argument); }
	}

	private void DrawSymbol210(DrawingGroup dgGraph, DrawingArgument argument)
	{
		if (_setup == Setup.Right) { DrawRightSymbol210(dgGraph, argument); }
		else { DrawBottomSymbol210(dgGraph, argument); }
	}

	private void DrawSymbol211(DrawingGroup dgGraph, DrawingArgument argument)
	{
		if (_setup == Setup.Right) { DrawRightSymbol211(dgGraph, argument); }
		else { DrawBottomSymbol211(dgGraph, argument); }
	}

	private void DrawSymbol212(DrawingGroup dgGraph, DrawingArgument argument)
	{
		if (_setup == Setup.Right) { DrawRightSymbol212(dgGraph, argument); }
		else { DrawBottomSymbol212(dgGraph, argument); }
	}

	private void DrawSymbol220(DrawingGroup dgGraph, DrawingArgument argument)
	{
		if (_setup == Setup.Right) { DrawRightSymbol220(dgGraph, argument); }
		else { DrawBottomSymbol220(dgGraph, argument); }
	}

	private void DrawSymbol221(DrawingGroup dgGraph, DrawingArgument argument)
	{
		if (_setup == Setup.Right) { DrawRightSymbol221(dgGraph, argument); }
		else { DrawBottomSymbol221(dgGraph, argument); }
	}

	private void DrawSymbol222(DrawingGroup dgGraph, DrawingArgument argument)
	{
		if (_setup == Setup.Right) { DrawRightSymbol222(dgGraph, argument); }
		else { DrawBottomSymbol222(dgGraph, argument); }
	}
	#endregion
	
	/// <summary>
	/// Copies all settings, derives _useNewSymbols and _setup from the slope, fills the working
	/// lengths with the defaults and, for a unitless size, scales them once by its value.
	/// </summary>
	public Support(Point position,
		int dofSet,
		double angle,
		double? slope,
		EndLocationType endLocation,
		ScaleRelationType scaleRelation,
		SingleOffset sizeRatio,
		System.Windows.Media.Color stroke,
		System.Windows.Media.Color fill,
		double thick)
	{
		this._position = position;
		this._dofSet = dofSet;
		this._angle = angle;

		// A null slope selects the old symbols; the stored slope then becomes 0, which still feeds
		// the setup test.
		this._useNewSymbols = slope is not null;
		this._slope = slope ?? 0d;
		// Computed once here; later changes to slope or angle would not update it.
		this._setup = DetermineSetup(this._slope, this._angle);
		this._endLocation = endLocation;
		this._scaleRelation = scaleRelation;
		this._size = sizeRatio;
		this._stroke = stroke;
		this._fill = fill;
		this._thick = thick;

		// init runs before AdjustSupportSize because the latter multiplies whatever the fields
		// hold.
		init();
		// A size with a unit is left unscaled here; DrawSelf converts it once the caller's size
		// factor is known.
		if (this._size.Unit == UnitType.None)
		{
			AdjustSupportSize(this._size.Value);
		}
	}


	/// <summary>
	/// Resets every working length to its constant and ties the baseline gap to the diagonal length
	/// again.
	/// </summary>
	private void init()
	{
		_largeTriangleLength = LargeTriangleLength;

		_smallTriangleLength = SmallTriangleLength;

		_baselineLength = BaselineLength;

		_verticalBaselineLength = VerticalBaselineLength;

		_diagonalLength = DiagonalLength;

		_gapBetweenTwoBaselines = _diagonalLength;

		_springLength = SpringLength;

		_springWidth = SpringWidth;

		_centerCircleRadius = CenterCircleRadius;

		_rotationSpringExtent = RotationSpringExtent;

		_headerOfXOrYSpring = HeaderOfXOrYSpring;

		_cupWidth = CupWidth;

		_cupHeight = CupHeight;

		_capWidth = CapWidth;

		_capHeight = CapHeight;

		_cupCapOverlap = CupCapOverlap;

		_rotationalSpringOuterRadius = RotationalSpringOuterRadius;

		_rotationalSpringInnerRadius = RotationalSpringInnerRadius;
	}

	/// <summary>
	/// Multiplies every working length by the factor in place: a factor of 2 turns the 180 baseline
	/// into 360 and the 30 gap into 60. Calling it twice without init squares the factor.
	/// </summary>
	private void AdjustSupportSize(double sizeAdjustmentFactor)
	{
		_largeTriangleLength *= sizeAdjustmentFactor;

		_smallTriangleLength *= sizeAdjustmentFactor;

		_baselineLength *= sizeAdjustmentFactor;

		_verticalBaselineLength *= sizeAdjustmentFactor;

		_diagonalLength *= sizeAdjustmentFactor;

		// Re-derived rather than multiplied, so the gap stays equal to the scaled hatch length.
		_gapBetweenTwoBaselines = _diagonalLength;

		_springLength *= sizeAdjustmentFactor;

		_springWidth *= sizeAdjustmentFactor;

		_centerCircleRadius *= sizeAdjustmentFactor;

		_rotationSpringExtent *= sizeAdjustmentFactor;

		_headerOfXOrYSpring *= sizeAdjustmentFactor;

		_cupWidth *= sizeAdjustmentFactor;

		_cupHeight *= sizeAdjustmentFactor;

		_capWidth *= sizeAdjustmentFactor;

		_capHeight *= sizeAdjustmentFactor;
		
		_cupCapOverlap *= sizeAdjustmentFactor;
		
		_rotationalSpringOuterRadius *= sizeAdjustmentFactor;
		
		_rotationalSpringInnerRadius *= sizeAdjustmentFactor;
	}

	/// <summary>
	/// Bands of the transformed slope minus angle: [45, 135) and [225, 315) give Right, [135, 225)
	/// gives Bottom. Every other value gives Bottom, including values below 45, from 315 up, and
	/// NaN, since every comparison with NaN is false. Example: 100 gives Right, 180 gives Bottom
	/// and 320 gives Bottom.
	/// </summary>
	private static Setup DetermineSetup(double slope, double angle)
	{
		var generalAngle = Maths.TransformAngle(slope - angle);

		if (generalAngle >= DiagonalAngle && generalAngle < 135d) { return Setup.Right; }
		if (generalAngle >= 135d && generalAngle < 225d) { return Setup.Bottom; }
		if (generalAngle >= 225d && generalAngle < 315d) { return Setup.Right; }
		return Setup.Bottom;
	}
	
	/// <summary>
	/// Sizing has three cases. A unitless size that is Relative rescales by its value times the
	/// caller's size factor. A size with a unit rescales so that its measured length becomes the
	/// baseline length. A unitless size that is not Relative keeps the constructor's scaling
	/// unchanged.
	/// </summary>
	public void DrawSelf(DrawingGroup drawing, DrawingArgument argument)
	{
		double penScale = argument.PenScale;
		double sizeFactor = argument.SizeFactor;

		// A unitless size relative to the scale also multiplies by the caller's size factor. The
		// lengths are reset first, so drawing again does not scale them twice.
		if (_size.Unit == UnitType.None && _scaleRelation == ScaleRelationType.Relative)
		{
			init();
			AdjustSupportSize(_size.Value * sizeFactor);
		}
		else if (_size.Unit != UnitType.None)
		{
			// Dividing by the unscaled BaselineLength makes the computed length the new baseline
			// length: if _size.Calculate(1, sizeFactor) returns 360, the factor is 2 and every
			// length doubles.
			var factor = _size.Calculate(1, sizeFactor) / BaselineLength;
			init();
			AdjustSupportSize(factor);
		}

		// The symbol gets its own child group, so its transforms do not touch the caller's other
		// drawings.
		var dgGraph = new DrawingGroup();
		drawing.Children.Add(dgGraph);

		var tgGraph = new TransformGroup();
		dgGraph.Transform = tgGraph;

		// New symbols branch further on _setup and _endLocation. Old ones may add a 90° turn to
		// tgGraph or clone dgGraph before the rotation below is appended.
		if (_useNewSymbols) { DrawSymbol(dgGraph, argument); }
		else { DrawOldSymbol(drawing, tgGraph, dgGraph, penScale); }
		// Rotate the graph by the support angle
		var mat = new Matrix(); // a clean, unit matrix (1,0,0,1,0,0)
		// Appended after any quarter turn an old symbol added, so it acts after it. The half
		// circle, trapezium caps and coils of the new symbols already combined _angle with _slope.
		mat.RotateAt(-_angle, _position.X, _position.Y);
		MatrixTransform mtRotateMat = new MatrixTransform(mat);
		tgGraph.Children.Add(mtRotateMat);

		// New symbols take the Right end into their stacking directions, so only old symbols
		// receive this mirror.
		if (_endLocation == EndLocationType.Right && !_useNewSymbols)
		{
			AddYAxisMirrorTransform(tgGraph);
		}
	}
	/// <summary>
	/// Routes the code to its DrawSymbolXXX dispatcher; a code not listed, such as 0, falls through
	/// and draws nothing.
	/// </summary>
	private void DrawSymbol(DrawingGroup dgGraph, DrawingArgument argument)
	{
		switch (_dofSet)
		{
			case 1:
				DrawSymbol001(dgGraph, argument);
				break;
			case 2:
				DrawSymbol002(dgGraph, argument);
				break;
			case 10:
				DrawSymbol010(dgGraph, argument);
				break;
			case 11:
				DrawSymbol011(dgGraph, argument);
				break;
			case 12:
				DrawSymbol012(dgGraph, argument);
				break;
			case 20:
				DrawSymbol020(dgGraph, argument);
				break;
			case 21:
				DrawSymbol021(dgGraph, argument);
				break;
			case 22:
				DrawSymbol022(dgGraph, argument);
				break;
			case 100:
				DrawSymbol100(dgGraph, argument);
				break;
			case 101:
				DrawSymbol101(dgGraph, argument);
				break;
			case 102:
				DrawSymbol102(dgGraph, argument);
				break;
			case 110:
				DrawSymbol110(dgGraph, argument);
				break;
			case 111:
				DrawSymbol111(dgGraph, argument);
				break;
			case 112:
				DrawSymbol112(dgGraph, argument);
				break;
			case 120:
				DrawSymbol120(dgGraph, argument);
				break;
			case 121:
				DrawSymbol121(dgGraph, argument);
				break;
			case 122:
				DrawSymbol122(dgGraph, argument);
				break;
			case 200:
				DrawSymbol200(dgGraph, argument);
				break;
			case 201:
				DrawSymbol201(dgGraph, argument);
				break;
			case 202:
				DrawSymbol202(dgGraph, argument);
				break;
			case 210:
				DrawSymbol210(dgGraph, argument);
				break;
			case 211:
				DrawSymbol211(dgGraph, argument);
				break;
			case 212:
				DrawSymbol212(dgGraph, argument);
				break;
			case 220:
				DrawSymbol220(dgGraph, argument);
				break;
			case 221:
				DrawSymbol221(dgGraph, argument);
				break;
			case 222:
				DrawSymbol222(dgGraph, argument);
				break;
		}
	}

	/// <summary>
	/// Same codes as DrawSymbol, but calls the old drawers. It passes the caller's group and
	/// tgGraph for the symbols that clone or rotate.
	/// </summary>
	private void DrawOldSymbol(DrawingGroup drawing, TransformGroup tgGraph, DrawingGroup dgGraph, double penScale)
	{
		switch (_dofSet)
		{
			case 1:
				DrawOldSymbol001(drawing, tgGraph, dgGraph, penScale);
				break;
			case 2:
				DrawOldSymbol002(drawing, tgGraph, dgGraph, penScale);
				break;
			case 10:
				DrawOldSymbol010(drawing, tgGraph, dgGraph, penScale);
				break;
			case 11:
				DrawOldSymbol011(drawing, tgGraph, dgGraph, penScale);
				break;
			case 12:
				DrawOldSymbol012(drawing, tgGraph, dgGraph, penScale);
				break;
			case 20:
				DrawOldSymbol020(drawing, tgGraph, dgGraph, penScale);
				break;
			case 21:
				DrawOldSymbol021(drawing, tgGraph, dgGraph, penScale);
				break;
			case 22:
				DrawOldSymbol022(drawing, tgGraph, dgGraph, penScale);
				break;
			case 100:
				DrawOldSymbol100(drawing, tgGraph, dgGraph, penScale);
				break;
			case 101:
				DrawOldSymbol101(drawing, tgGraph, dgGraph, penScale);
				break;
			case 102:
				DrawOldSymbol102(drawing, tgGraph, dgGraph, penScale);
				break;
			case 110:
				DrawOldSymbol110(drawing, tgGraph, dgGraph, penScale);
				break;
			case 111:
				DrawOldSymbol111(drawing, tgGraph, dgGraph, penScale);
				break;
			case 112:
				DrawOldSymbol112(drawing, tgGraph, dgGraph, penScale);
				break;
			case 120:
				DrawOldSymbol120(drawing, tgGraph, dgGraph, penScale);
				break;
			case 121:
				DrawOldSymbol121(drawing, tgGraph, dgGraph, penScale);
				break;
			case 122:
				DrawOldSymbol122(drawing, tgGraph, dgGraph, penScale);
				break;
			case 200:
				DrawOldSymbol200(drawing, tgGraph, dgGraph, penScale);
				break;
			case 201:
				DrawOldSymbol201(drawing, tgGraph, dgGraph, penScale);
				break;
			case 202:
				DrawOldSymbol202(drawing, tgGraph, dgGraph, penScale);
				break;
			case 210:
				DrawOldSymbol210(drawing, tgGraph, dgGraph, penScale);
				break;
			case 211:
				DrawOldSymbol211(drawing, tgGraph, dgGraph, penScale);
				break;
			case 212:
				DrawOldSymbol212(drawing, tgGraph, dgGraph, penScale);
				break;
			case 220:
				DrawOldSymbol220(drawing, tgGraph, dgGraph, penScale);
				break;
			case 221:
				DrawOldSymbol221(drawing, tgGraph, dgGraph, penScale);
				break;
			case 222:
				DrawOldSymbol222(drawing, tgGraph, dgGraph, penScale);
				break;
		}
	}
}
