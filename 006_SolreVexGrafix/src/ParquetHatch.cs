/*
 * Builds a parquet-like hatch made of square blocks, each holding three parallel strips, with the
 * strip direction alternating between neighbouring blocks. CreateHatchBrush resolves the spacing
 * and calls CreateWeaveHatchBrush, which lays out one tile of line segments over a filled
 * rectangle and tiles it as a WPF DrawingBrush. CreateGdiBrush reuses that same tile and scales it
 * to a small whole-unit size. It then wraps it in a tiled image brush converted for GDI+.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using SolreVex.Grafix.XamlToEmf;
using BB = System.Drawing.Brush;
using RR = System.Windows;
using RRD = System.Drawing;

namespace SolreVex.Grafix {
  internal class ParquetHatch : Hatch {
    public ParquetHatch(SingleOffset distance, double angle, double thickness, Color strokeColor, Color fillColor) :
      base(distance, angle, thickness, strokeColor, fillColor) {
    }

    public override Brush CreateHatchBrush(double sizeFactor = 1, double penScale = 1.0) {
      return CreateWeaveHatchBrush(Distance.Calculate(1, sizeFactor), Angle, Thickness, Stroke, Fill, penScale);
    }

    private static Brush CreateWeaveHatchBrush(double distance, double angle, double thickness,
      Color strokeColor, Color fillColor, double penScale = 1.0) {
      // nLoops is the number of strips per block. Each block side is nLoops*distance, so inner
      // lines are drawn for i = 1 .. nLoops-1.
      const int nLoops = 3;
      double width = 0;
      double height = 0;
      List<Tuple<Point, Point>> lines = new List<Tuple<Point, Point>>();
      // Only the magnitude of the principal angle is used, so mirrored angles give the same tile,
      // and 0 and 90 both give the axis-aligned layout.
      var ang = Math.Abs(Maths.TransformToPrincipalAngle(angle));
      if (Maths.IsFuzzyEqual(ang,0) || Maths.IsFuzzyEqual(ang,90))
      {
        // The square tile holds four blocks of side nLoops*distance. The top-left and bottom-right
        // blocks get horizontal inner lines, and the top-right and bottom-left blocks get vertical
        // ones. With distance 10 the tile is 60 by 60, the blocks are 30 by 30 and the inner lines
        // sit 10 and 20 units into each block.
        width = 2 * nLoops * distance;
        height = width; // тут так уж совпало. с тем же успехом можно было и 12 вписать
        var offset = distance;
        for (int i = 1; i < nLoops; ++i) {
          Point pt1 = new Point(0, i * offset);
          Point pt2 = new Point(.5 * width, i * offset);
          lines.Add(new Tuple<Point, Point>(pt1, pt2));

          Point pt3 = new Point(.5 * width, .5 * height + i * offset);
          Point pt4 = new Point(1.0 * width, .5 * height + i * offset);
          lines.Add(new Tuple<Point, Point>(pt3, pt4));

          Point pt5 = new Point(.5 * width + i * offset, 0);
          Point pt6 = new Point(.5 * width + i * offset, .5 * height);
          lines.Add(new Tuple<Point, Point>(pt5, pt6));

          Point pt7 = new Point(i * offset, .5 * height);
          Point pt8 = new Point(i * offset, height);
          lines.Add(new Tuple<Point, Point>(pt7, pt8));
        }

        // Block outlines are horizontal and vertical lines at 0, half and full tile size. This
        // also draws the edges that neighbouring tiles share.
        for (int i = 0; i <= 2; ++i) {
          Point pt1 = new Point(0 * width, i * .5 * height);
          Point pt2 = new Point(1 * width, i * .5 * height);
          lines.Add(new Tuple<Point, Point>(pt1, pt2));
          pt1 = new Point(i * .5 * width, 0 * height);
          pt2 = new Point(i * .5 * width, 1 * height);
          lines.Add(new Tuple<Point, Point>(pt1, pt2));
        }
      }
      else
      {
        // In the tilted case the tile holds a diamond whose corners are the edge midpoints pt1
        // (left), pt2 (top), pt3 (right) and pt4 (bottom). Each diamond side spans 3*offW across
        // and 3*offH down, so (offW, offH) is one third of a side. At 45 degrees with distance 10,
        // offW = offH = 7.07 and the tile is 42.4 square.
        double offW = Math.Cos(ang * Math.PI / 180.0)*distance;
        double offH = Math.Sin(ang * Math.PI / 180.0) * distance;
        width = 2 *nLoops * offW;
        height = 2* nLoops * offH;
        Point pt1 =  new Point(0*width, .5 * height),
          pt2 = new Point(.5 * width, 0*height),
          pt3 = new Point(1 * width, .5 * height),
          pt4 = new Point(.5 * width, 1*height);
        lines.Add(new Tuple<Point, Point>(pt1, pt2));
        lines.Add(new Tuple<Point, Point>(pt2, pt3));
        lines.Add(new Tuple<Point, Point>(pt3, pt4));
        lines.Add(new Tuple<Point, Point>(pt4, pt1));
        for (int i = 1; i < nLoops; ++i) {
          // For strips inside the diamond, points a third and two thirds of the way along the
          // pt1-pt2 side are joined to the matching points on the opposite pt4-pt3 side.
          var pt5 = pt1 + i/(double)nLoops*(pt2 - pt1);
          var pt6 = pt4 + i/(double) nLoops*(pt3 - pt4);
          lines.Add(new Tuple<Point, Point>(pt5, pt6));
          // Strips in the corner triangles start a third or two thirds of the way along the sides
          // leaving pt2 and pt1. For i = 1 they end on the top or left tile edge. For i = 2 they
          // end on the right or bottom edge, 2*offH or 2*offW from the midpoint there.
          pt5 = pt2 + new Vector(i * offW, i*offH);
          pt6 = i-1 < 1 ? pt2 + new Vector(i*2*offW, 0) : pt3 - new Vector(0, (nLoops-i)*2*offH);
          lines.Add(new Tuple<Point, Point>(pt5, pt6));
          pt5 = pt1 + new Vector(i * offW, i * offH);
          pt6 = i - 1 < 1 ? pt1 + new Vector(0, i * 2 * offH) : pt4 - new Vector((nLoops - i) * 2 * offW, 0);
          lines.Add(new Tuple<Point, Point>(pt5, pt6));
          // i - 1 < 1 holds only for i = 1. This adds one strip each in the bottom-right and
          // top-left corners, joining two tile edges without touching the diamond.
          if (i - 1 < 1) {
            pt5 = pt4 + new Vector(i*2*offW, 0);
            pt6 = pt3 + new Vector(0, i*2*offH);
            lines.Add(new Tuple<Point, Point>(pt5,pt6));
            pt5 = pt2 - new Vector(i*2*offW, 0);
            pt6 = pt1 - new Vector(0, i*2*offH);
            lines.Add(new Tuple<Point, Point>(pt5,pt6));
          }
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
        pathFigure.Segments.Add(new LineSegment { Point = line.Item2 });
        pathGeometry.Figures.Add(pathFigure);
      }

      drawingGroup.Children.Add(new GeometryDrawing {
        Pen = new Pen {
          Brush = new SolidColorBrush(strokeColor),
          Thickness = thickness * penScale
        },
        Geometry = pathGeometry
      });

      // Viewport and Viewbox are the same absolute rectangle, so the tile repeats at 1:1 scale
      // every width by height units.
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
      // GDI+ располагает стилем рисунка кирпич но его не получится сделать равномерным и покрыть им фигуру
      // тяжело описать начало и конец штриховки именно этого стиля. Потому рисуем рисунок и вставляем его в штриховку
      var sizedDrawing = ((CreateWeaveHatchBrush(Distance.Calculate(1, 1), Angle, Thickness, Stroke, Fill, .1) as DrawingBrush)
        .Drawing as DrawingGroup);
      var drawingBounds = sizedDrawing.Bounds;

      double scaleX = 1;
      double scaleY = 1;
      // The smaller side is scaled to 16 units and the other side to the nearest whole number. For
      // bounds 30 by 45, scaleX = 16/30 and scaleY = round(24)/45, giving a 16 by 24 drawing.
      if (drawingBounds.Width < drawingBounds.Height)
      {
        scaleX = 16 / drawingBounds.Width;
        scaleY = Math.Round(scaleX * drawingBounds.Height) / drawingBounds.Height;
      }
      else {
        scaleY = 16 / drawingBounds.Height;
        scaleX = Math.Round(scaleY * drawingBounds.Width) / drawingBounds.Width;
      }

      sizedDrawing.Transform = new ScaleTransform(scaleX, scaleY);
      // Bounds are read again after the transform, and the viewport and viewbox use that size
      // truncated to whole units.
      drawingBounds = sizedDrawing.Bounds;
      var brush = new ImageBrush(new DrawingImage(sizedDrawing));
      brush.TileMode = TileMode.Tile;
      brush.Viewport = new RR.Rect(0, 0, (int)drawingBounds.Width, (int)drawingBounds.Height);
      brush.Viewbox = new RR.Rect(0, 0, (int)drawingBounds.Width, (int)drawingBounds.Height);
      brush.ViewportUnits = BrushMappingMode.Absolute;
      brush.ViewboxUnits = BrushMappingMode.Absolute;

      return brush.ToGdiPlus(bounds);
    }
  }
}
