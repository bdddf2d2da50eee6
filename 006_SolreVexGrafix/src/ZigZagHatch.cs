/*
 * Builds a zigzag hatch of stacked chevrons whose arms slope at the hatch angle, as a tiled WPF
 * DrawingBrush, plus a GDI+ ZigZag hatch brush. CreateHatchBrush resolves the spacing and passes
 * the stored parameters to CreateZigZagHatchBrush. That method computes three-point polylines for
 * one tile, draws them over a filled rectangle and tiles the result.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using SolreVex.Grafix.XamlToEmf;
using BB = System.Drawing.Brush;
using DD2 = System.Drawing.Drawing2D;
using RR = System.Windows;
using RRD = System.Drawing;

namespace SolreVex.Grafix {
  internal class ZigZagHatch : Hatch {
    public ZigZagHatch(SingleOffset distance, double angle, double thickness, Color strokeColor, Color fillColor) :
      base(distance, angle, thickness, strokeColor, fillColor) {
    }

    public override Brush CreateHatchBrush(double sizeFactor = 1, double penScale = 1) {
      return CreateZigZagHatchBrush(Distance.Calculate(1, sizeFactor), Angle, Thickness, Stroke, Fill, penScale);
    }

    private static Brush CreateZigZagHatchBrush(double distance, double angle, double thickness,
      Color strokeColor, Color fillColor, double penScale = 1.0) {
      var ang =Maths.TransformToPrincipalAngle(angle);
      double width = 0;
      double height = 0;
      List<Tuple<Point, Point, Point>> lines = new List<Tuple<Point, Point, Point>>();
      // At about 0 degrees, and at about ±90 below, the polyline is a straight line along the top
      // or left tile edge. The tile then gives plain lines distance apart.
      if (Maths.IsFuzzyEqual(ang,0)) {
        width = distance;
        height = distance;
        Point pt1 = new Point(0, 0);
        Point pt2 = new Point(.5 * width, 0);
        Point pt3 = new Point(width, 0);
        lines.Add(new Tuple<Point, Point, Point>(pt1, pt2, pt3));
      }
      else if (Maths.IsFuzzyEqual(ang,90) || Maths.IsFuzzyEqual(ang , -90)) {
        width = distance;
        height = distance;
        Point pt1 = new Point(0, 0);
        Point pt2 = new Point(0, .5 * height);
        Point pt3 = new Point(0, height);
        lines.Add(new Tuple<Point, Point, Point>(pt1, pt2, pt3));
      }
      else {
        // N and A are the horizontal and vertical steps that place arms at this angle distance
        // apart. At 30 degrees with distance 10, N = 20 and A = 11.55, so the tile is 40 by 23.1.
        var N = distance/Math.Sin(Math.Abs(ang)*Math.PI/180.0);
        var A = distance/Math.Cos(Math.Abs(ang)*Math.PI/180.0);
        width = 2*N;
        height = 2*A;
        double bn = .5;
        double sf = 0.1;
        // Apex pt2 sits bn*A above the top edge at the centre, and the end points sit bn*A above
        // mid-height on the side edges. sf stretches both ends outward along their arms by a tenth
        // of an arm, so the strokes cover the tile seams.
        Point pt1 = new Point(0 * width, .5 * height -bn*A) + sf*new Vector(-N, A),
          pt2 = new Point(.5 * width, 0 * height-bn*A),
          pt3 = new Point(1 * width, .5 * height-bn*A)+sf* new Vector(N, A);
        lines.Add(new Tuple<Point, Point, Point>(pt1, pt2, pt3));
        // Two more copies are each shifted down by A, so chevrons repeat every A vertically. The
        // first copy, which extends above the tile, coincides with the third copy of the tile
        // above, 2A higher.
        pt1 = pt1 + new Vector(0, A);
        pt2 = pt2 + new Vector(0, A);
        pt3 = pt3 + new Vector(0, A);
        lines.Add(new Tuple<Point, Point, Point>(pt1, pt2, pt3));
        pt1 = pt1 + new Vector(0, A);
        pt2 = pt2 + new Vector(0, A);
        pt3 = pt3 + new Vector(0, A);
        lines.Add(new Tuple<Point, Point, Point>(pt1, pt2, pt3));

        // Negative angles turn the tile by 90 degrees: each point (x, y) maps to (height - y, x),
        // which shifts it back into positive x. Width and height are then swapped.
        if (ang < 0) {
          var m = Matrix.Identity;
          m.Rotate(90);
          m.Translate(height,0);
          var t = new List<Tuple<Point, Point, Point>>();
          foreach (var p in lines) {
            var p1 = Point.Multiply(p.Item1, m);
            var p2 = Point.Multiply(p.Item2, m);
            var p3 = Point.Multiply(p.Item3, m);
            t.Add(new Tuple<Point, Point, Point>(p1,p2,p3));
          }
          lines = t;
          var tt = width;
          width = height;
          height = tt;
        }
      }

      // The background rectangle comes first so the strokes are drawn over it.
      var drawingGroup = new DrawingGroup();
      drawingGroup.Children.Add(new GeometryDrawing {
        Brush = new SolidColorBrush(fillColor),
        Geometry = new RectangleGeometry {Rect = new RR.Rect(0, 0, width, height)}
      });

      var pathGeometry = new PathGeometry();
      pathGeometry.Figures = new PathFigureCollection();
      foreach (var line in lines) {
        var pathFigure = new PathFigure {
          StartPoint = line.Item1,
          Segments = new PathSegmentCollection()
        };
        // Each polyline becomes one figure with two segments, pt1 to pt2 to pt3, so the apex is
        // joined instead of being drawn as two separate lines.
        pathFigure.Segments.Add(new LineSegment {Point = line.Item2});
        pathFigure.Segments.Add(new LineSegment {Point = line.Item3});
        pathGeometry.Figures.Add(pathFigure);
      }

      drawingGroup.Children.Add(new GeometryDrawing {
        Pen = new Pen {
          Brush = new SolidColorBrush(strokeColor),
          Thickness = thickness * penScale
        },
        Geometry = pathGeometry
      });

      // Viewport and Viewbox equal the tile rectangle in absolute units, so it repeats at 1:1
      // scale.
      return new DrawingBrush {
        TileMode = TileMode.Tile,
        Viewport = new RR.Rect(0, 0, width, height),
        ViewportUnits = BrushMappingMode.Absolute,
        Viewbox = new RR.Rect(0, 0, width, height),
        ViewboxUnits = BrushMappingMode.Absolute,
        Drawing = drawingGroup
      };
    }

    public override BB CreateGdiBrush(RR.Rect bounds, double opacity) {
      // HatchStyle: https://docs.microsoft.com/ru-ru/dotnet/api/system.drawing.drawing2d.hatchstyle?view=net-5.0
      var hatchStyle = DD2.HatchStyle.ZigZag;
      // The built-in pattern takes only the two colors at the given opacity, so angle, distance
      // and thickness do not change it.
      var foreColor = Stroke.ToGdiPlus(opacity);
      var backColor = Fill.ToGdiPlus(opacity);
      return new System.Drawing.Drawing2D.HatchBrush(hatchStyle, foreColor, backColor);
    }
  }
}
