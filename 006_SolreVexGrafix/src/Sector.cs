/*
 * Draws a filled elliptical sector from a centre, a full width and height, and start and end
 * angles in degrees. DrawSelf takes the two boundary points from CalculateVector, joins them with
 * an arc, closes the shape through the centre and fills it with the hatch brush or the fill
 * colour.
 */
using System.Windows;
using System.Windows.Media;

namespace SolreVex.Grafix {
  internal class Sector : IGrafix {
    private Point _center;
    private double _width;
    private double _height;
    private double _startAngle;
    private double _endAngle;
    private double _thick;
    private Color _strokeColor;
    private Color _fillColor;
    private DashType _pattern;
    private Hatch _hatch;

    public Sector(Point center, double width, double height
      , double startAngle, double endAngle, double thick, DashType pattern
      , Color strokeColor, Color fillColor, Hatch hatch) {

      _center = center;
      _width = width;
      _height = height;
      _startAngle = startAngle;
      _endAngle = endAngle;
      _thick = thick;
      _pattern = pattern;
      _strokeColor = strokeColor;
      _fillColor = fillColor;
      _hatch = hatch;
    }

    public void DrawSelf(DrawingGroup drawing, DrawingArgument argument) {
      var penScale = argument.PenScale;
      var sizeFactor = argument.SizeFactor;

      // method of draw a sector is below
      var resultCenter = _center;
      var pstart = resultCenter + CalculateVector(_startAngle);
      var pend = resultCenter + CalculateVector(_endAngle);

      var size = new Size(_width / 2.0, _height / 2.0);

      // The loop brings the sweep into 0..360 (fuzzily), so an end angle below the start still
      // runs counterclockwise; example: start 300 and end 30 give -270, which becomes 90 and so a
      // small arc.
      var sweep = _endAngle - _startAngle;
      while (true) {
        if (Maths.FuzzyCompare(sweep, 360) == 1) {
          sweep -= 360.0;
        } else if (Maths.FuzzyCompare(sweep, 0) == -1) {
          sweep += 360.0;
        } else {
          break;
        }
      }

      bool largeArc = Maths.FuzzyCompare(sweep, 180.0) == 1;

      var figure = new PathFigure();
      figure.IsClosed = true;
      figure.StartPoint = pstart;
      figure.Segments.Add(new ArcSegment(pend, size, 0.0, largeArc, SweepDirection.Counterclockwise, true));
      figure.Segments.Add(new LineSegment(resultCenter, true));
      figure.Segments.Add(new LineSegment(pstart, true));

      var geometry = new PathGeometry();
      geometry.Figures.Add(figure);

      var geometryGroup = new GeometryGroup();
      geometryGroup.Children.Add(geometry);

      var drawingt = new GeometryDrawing();
      drawingt.Geometry = geometryGroup;
      if (_hatch != null) {
        drawingt.Brush = _hatch.CreateBrush(penScale, sizeFactor);
      } else {
        drawingt.Brush = new SolidColorBrush(_fillColor);
      }
      // Pen width follows the argument's pen scale; non-solid patterns get flat dash caps.
      drawingt.Pen = new Pen(new SolidColorBrush(_strokeColor), _thick * penScale);
      drawingt.Pen.DashStyle = DashHelper.CreateDashStyle(_pattern);
      if (_pattern != DashType.Solid) {
        drawingt.Pen.DashCap = PenLineCap.Flat;
      }

      drawing.Children.Add(drawingt);
    }

    /// <summary>
    /// Returns the point, relative to the centre, where a ray at the given angle meets the ellipse
    /// with semi-axes width/2 and height/2, with Y negated for screen coordinates.
    /// </summary>
    private Vector CalculateVector(double angle) {
      var pvecimg = new Vector();

      while (true) {
        if (Maths.FuzzyCompare(angle, 0.0) == -1) {
          angle += 360.0;
        } else if (Maths.FuzzyCompare(angle, 360.0) == 1) {
          angle -= 360.0;
        } else {
          break;
        }
      }

      // 90 and 270 are set directly because their tangent is undefined.
      if (Maths.FuzzyCompare(angle, 90.0) == 0) {
        pvecimg = new Vector(0.0, -_height / 2.0);
      } else if (Maths.FuzzyCompare(angle, 270.0) == 0) {
        pvecimg = new Vector(0.0, _height / 2.0);
      } else {
        // start of method calculating catercianvector for a sector.
        var temp = angle * System.Math.PI / 180.0;
        // Solves x²/a² + (x·tan θ)²/b² = 1 for x. Example: width 2 and height 2 at 45 give x ≈
        // 0.707 and Y ≈ -0.707; between 90 and 270, x is negated onto the left half.
        pvecimg.X = System.Math.Sqrt(1.0 / (1.0 / System.Math.Pow(_width / 2.0, 2.0) + System.Math.Pow(System.Math.Tan(temp), 2.0) / System.Math.Pow(_height / 2.0, 2.0)));
        if (Maths.FuzzyCompare(angle, 90.0) == 1 && Maths.FuzzyCompare(angle, 270.0) == -1) {
          pvecimg.X = pvecimg.X * -1.0;
        }
        pvecimg.Y = -pvecimg.X * System.Math.Tan(temp);
      }

      return pvecimg;
    }
  }
}
