/*
 * Builds the outline of a circular band of width Height centred on Radius, between a start and an
 * end angle, reusing Circle's drawing with the geometry supplied by MakeGeometry.
 */
using System.Windows;
using System.Windows.Media;

namespace SolreVex.Grafix {
  internal class Ring : Circle {
    public Ring(Point center, double radius, double startAngle, double endAngle, double height, double lineThick, DashType pattern, Color fillColor, Color strokeColor, Hatch hatch)
      : base(center, radius, startAngle, endAngle, lineThick, pattern, fillColor, strokeColor, hatch, isSegment: true) {

      Height = height;
    }

    /// <summary>
    /// The band runs from Radius - Height/2 to Radius + Height/2. A normalised sweep fuzzily equal
    /// to zero is drawn as a complete ring; otherwise the path goes counterclockwise along the
    /// smaller radius and back clockwise along the larger one.
    /// </summary>
    protected override GeometryGroup MakeGeometry() {
      var start = Maths.TransformAngle(StartAngle);
      var end = Maths.TransformAngle(EndAngle);
      var sweep = end - start;
      sweep = Maths.TransformAngle(sweep);

      var textGeom = new GeometryGroup();
      // One arc cannot end where it starts, so each full circle is split into two half arcs
      // through 180, and the joins between the two radii are unstroked lines so no seam shows.
      if (Maths.FuzzyCompare(sweep, 0.0) == 0) {
        double odr = Radius - 0.5 * Height;
        var odp0 = Center + CalculateRadiusVector(0.0, odr);
        var odp1 = Center + CalculateRadiusVector(180.0, odr);
        var odp2 = Center + CalculateRadiusVector(360.0, odr);

        double idr = Radius + 0.5 * Height;
        var idp0 = Center + CalculateRadiusVector(0.0, idr);
        var idp1 = Center + CalculateRadiusVector(180.0, idr);
        var idp2 = Center + CalculateRadiusVector(360.0, idr);

        var figure = new PathFigure();
        figure.IsClosed = true;
        figure.StartPoint = odp0;
        figure.Segments.Add(new ArcSegment(odp1, new Size(odr, odr), 0.0, true, SweepDirection.Counterclockwise, true));
        figure.Segments.Add(new ArcSegment(odp2, new Size(odr, odr), 0.0, true, SweepDirection.Counterclockwise, true));
        figure.Segments.Add(new LineSegment(idp2, false));
        figure.Segments.Add(new ArcSegment(idp1, new Size(idr, idr), 0.0, true, SweepDirection.Clockwise, true));
        figure.Segments.Add(new ArcSegment(idp0, new Size(idr, idr), 0.0, true, SweepDirection.Clockwise, true));
        figure.Segments.Add(new LineSegment(odp0, false));

        var geom = new PathGeometry();
        geom.Figures.Add(figure);
        textGeom.Children.Add(geom);
      } else {
        // A sweep beyond 180 needs the long arc; here the radial end lines are stroked.
        bool largeArc = Maths.FuzzyCompare(sweep, 180.0) == 1;

        double odr = Radius - 0.5 * Height;
        var odp0 = Center + CalculateRadiusVector(start, odr);
        var odp1 = Center + CalculateRadiusVector(end, odr);

        double idr = Radius + 0.5 * Height;
        var idp0 = Center + CalculateRadiusVector(start, idr);
        var idp1 = Center + CalculateRadiusVector(end, idr);

        var figure = new PathFigure();
        figure.IsClosed = true;
        figure.StartPoint = odp0;
        figure.Segments.Add(new ArcSegment(odp1, new Size(odr, odr), 0.0, largeArc, SweepDirection.Counterclockwise, true));
        figure.Segments.Add(new LineSegment(idp1, true));
        figure.Segments.Add(new ArcSegment(idp0, new Size(idr, idr), 0.0, largeArc, SweepDirection.Clockwise, true));
        figure.Segments.Add(new LineSegment(odp0, true));

        var geom = new PathGeometry();
        geom.Figures.Add(figure);
        textGeom.Children.Add(geom);
      }

      return textGeom;
    }

    /// <summary>
    /// The angle is negated because screen Y points down, so positive angles turn counterclockwise
    /// on screen; angle 90 with radius r gives (0, -r).
    /// </summary>
    private static Vector CalculateRadiusVector(double angle, double radius) {
      double rad = -angle * System.Math.PI / 180.0;
      return new Vector(radius * System.Math.Cos(rad), radius * System.Math.Sin(rad));
    }

    private double Height { get; set; }
  }
}
