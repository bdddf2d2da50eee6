/*
 * Builds a tiled hatch of parallel straight lines at a given angle and spacing, in two forms: a
 * WPF DrawingBrush for drawing on screen and a GDI+ HatchBrush. CreateHatchBrush resolves the
 * spacing from Distance and passes it, with the stored angle, thickness and colors, to
 * CreateDiagonalHatchBrush. That method works out one tile, places line segments over a filled
 * rectangle and tiles the result in absolute units. The GDI+ form can only choose among fixed
 * hatch styles, so only the angle and the two colors shape it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using SolreVex.Grafix.XamlToEmf;
using BB = System.Drawing.Brush;
using DD2 = System.Drawing.Drawing2D;
using RR = System.Windows;
using RRD = System.Drawing;

namespace SolreVex.Grafix {
  internal class DiagonalHatch : Hatch {
    public DiagonalHatch(SingleOffset distance, double angle, double thickness, Color strokeColor, Color fillColor) :
      base(distance, angle, thickness, strokeColor, fillColor) {
    }

    public override Brush CreateHatchBrush(double sizeFactor=1, double penScale=1) {
      return CreateDiagonalHatchBrush(Distance.Calculate(1, sizeFactor), Angle, Thickness, Stroke, Fill, penScale);
    }

    /// <summary>
    /// Angles within 0.01 degrees of horizontal or vertical use a square tile of side distance with
    /// one line through its middle. Any other angle gets a tile in which two half-diagonals join
    /// across neighbouring tiles into continuous lines.
    /// </summary>
    private static Brush CreateDiagonalHatchBrush(double distance, double angle, double thickness, Color strokeColor, Color fillColor, double penScale = 1.0) {
      var ang = Maths.TransformAngle(angle);
      double width = 0;
      double height = 0;
      List<Tuple<Tuple<double, double>, Tuple<double, double>>> lines = new List<Tuple<Tuple<double, double>, Tuple<double, double>>>();
      var EPS = 0.01;
      if (Math.Abs(ang) < EPS || Math.Abs(ang - 180) < EPS) {
        width = height = distance;
        Tuple<double, double> pt1 = new Tuple<double, double>(0, .5 * height);
        Tuple<double, double> pt2 = new Tuple<double, double>(width, .5 * height);
        lines.Add(new Tuple<Tuple<double, double>, Tuple<double, double>>(pt1, pt2));
      }
      else if (Math.Abs(ang - 90) < EPS || Math.Abs(ang - 270) < EPS) {
        width = height = distance;
        Tuple<double, double> pt1 = new Tuple<double, double>(.5*width, 0);
        Tuple<double, double> pt2 = new Tuple<double, double>(.5*width, height);
        lines.Add(new Tuple<Tuple<double, double>, Tuple<double, double>>(pt1, pt2));
      }
      else {
        // The tile sides are distance/|sin| by distance/|cos|. Lines in neighbouring tiles then
        // lie width*height/sqrt(width²+height²) apart, which reduces to distance. At 45 degrees
        // with distance 10, both sides are 14.14 and the gap between lines is 10.
        width = Math.Abs(distance / Math.Sin(ang * Math.PI / 180.0));
        height = Math.Abs(distance / Math.Cos(ang * Math.PI / 180.0));
        var len = Math.Sqrt(width * width + height * height);
        // (offsetX, offsetY) is the unit direction of the tile diagonal scaled by the pen width.
        // Each end is pushed thickness*penScale past the tile edge along the line, so the stroke
        // covers the seam where tiles meet.
        var offsetX = width / len * thickness * penScale;
        var offsetY = height / len * thickness * penScale;
        // In this branch the segments join left-middle to top-middle and bottom-middle to
        // right-middle, so with y growing downward the lines rise to the right. The else branch
        // joins the other midpoints, so lines fall to the right.
        if (ang > 0 && ang < 90 ||
            ang > 180 && ang < 270) {
          Tuple<double, double> pt1 = new Tuple<double, double>(0 - offsetX, .5 * height + offsetY);
          Tuple<double, double> pt2 = new Tuple<double, double>(.5 * width + offsetX, 0 - offsetY);
          lines.Add(new Tuple<Tuple<double, double>, Tuple<double, double>>(pt1, pt2));
          Tuple<double, double> pt3 = new Tuple<double, double>(.5 * width - offsetX, height + offsetY);
          Tuple<double, double> pt4 = new Tuple<double, double>(width + offsetX, .5 * height - offsetY);
          lines.Add(new Tuple<Tuple<double, double>, Tuple<double, double>>(pt3, pt4));
        }
        else {
          Tuple<double, double> pt1 = new Tuple<double, double>(0 - offsetX, .5 * height - offsetY);
          Tuple<double, double> pt2 = new Tuple<double, double>(.5 * width + offsetX, height + offsetY);
          lines.Add(new Tuple<Tuple<double, double>, Tuple<double, double>>(pt1, pt2));
          Tuple<double, double> pt3 = new Tuple<double, double>(.5 * width - offsetX, 0 - offsetY);
          Tuple<double, double> pt4 = new Tuple<double, double>(width + offsetX, .5 * height + offsetY);
          lines.Add(new Tuple<Tuple<double, double>, Tuple<double, double>>(pt3, pt4));
        }
      }

      // The fill rectangle is added before the strokes so the lines are drawn over the background
      // color.
      var drawingGroup = new DrawingGroup();
      drawingGroup.Children.Add(new GeometryDrawing {
        Brush = new SolidColorBrush(fillColor),
        Geometry = new RectangleGeometry {Rect = new RR.Rect(0, 0, width, height)}
      });

      var pathGeometry = new PathGeometry();
      pathGeometry.Figures = new PathFigureCollection();
      foreach (var line in lines) {
        var pathFigure = new PathFigure {
          StartPoint = new RR.Point(line.Item1.Item1, line.Item1.Item2),
          Segments = new PathSegmentCollection()
        };
        pathFigure.Segments.Add(new LineSegment {Point = new RR.Point(line.Item2.Item1, line.Item2.Item2)});
        pathGeometry.Figures.Add(pathFigure);
      }

      drawingGroup.Children.Add(new GeometryDrawing {
        Pen = new Pen {
          Brush = new SolidColorBrush(strokeColor),
          Thickness = thickness * penScale
        },
        Geometry = pathGeometry
      });

      // Viewport and Viewbox are the same absolute rectangle, so the tile content is shown at 1:1
      // scale and repeated every width by height units.
      return new DrawingBrush {
        TileMode = TileMode.Tile,
        Viewport = new RR.Rect(0, 0, width, height),
        ViewportUnits = BrushMappingMode.Absolute,
        Viewbox = new RR.Rect(0, 0, width, height),
        ViewboxUnits = BrushMappingMode.Absolute,
        Drawing = drawingGroup
      };
  }

    /// <summary>
    /// The GDI+ style is picked from the principal angle: about 0 gives Horizontal, about ±90 gives
    /// Vertical, negative angles give ForwardDiagonal and all others give BackwardDiagonal. GDI+
    /// hatch styles have their own fixed spacing and line width, so Distance and Thickness do not
    /// affect this brush.
    /// </summary>
    public override BB CreateGdiBrush(RR.Rect bounds, double opacity) {
      var ang = Maths.TransformToPrincipalAngle(Angle);
      var hatchStyle = Maths.IsFuzzyEqual(ang, 0) ? DD2.HatchStyle.Horizontal :
        Maths.IsFuzzyEqual(ang, 90) || Maths.IsFuzzyEqual(ang, -90) ? DD2.HatchStyle.Vertical :
        ang < 0 ? DD2.HatchStyle.ForwardDiagonal : DD2.HatchStyle.BackwardDiagonal;
      return new RRD.Drawing2D.HatchBrush(hatchStyle, Stroke.ToGdiPlus(opacity), Fill.ToGdiPlus(opacity));
    }
  }
}
