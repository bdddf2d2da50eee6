/*
 * Converts WPF colours, matrices, brushes, pens and geometries into System.Drawing (GDI+) objects
 * that draw the same way. Brush conversion multiplies the caller's opacity by the brush's own
 * opacity. A solid brush then becomes a solid brush. An image brush is rendered through a
 * DrawingVisual into a RenderTargetBitmap, copied into a premultiplied GDI+ bitmap and wrapped in
 * a TextureBrush whose transform maps its pixels back onto the viewport. Geometry conversion
 * flattens curves first, so only line and polyline segments remain, and splits each figure into a
 * filled outline and stroked runs. The class keeps no state.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using D = System.Drawing;
using D2 = System.Drawing.Drawing2D;
using DI = System.Drawing.Imaging;

namespace SolreVex.Grafix.XamlToEmf
{
    /// <summary>
    /// Conversions of WPF colours, brushes, pens, geometries and matrices to GDI+.
    /// </summary>
    internal static class GdiPlus
    {
        /// <summary>
        /// Largest side of a bitmap made for a tile brush, in pixels.
        /// </summary>
        private const int MaxTilePixels = 1024;

        public static D.Color ToGdiPlus(this Color color, double opacity)
        {
            // Opacity is clamped to [0, 1] and scales the source alpha: A 200 at opacity 0.5 gives
            // 100, opacity 1.7 leaves 200, and a negative opacity gives 0.
            int alpha = (int)Math.Round(color.A * Math.Max(0.0, Math.Min(1.0, opacity)));
            return D.Color.FromArgb(alpha, color.R, color.G, color.B);
        }

        public static D2.Matrix ToGdiPlus(this Matrix matrix)
        {
            // Both matrix types list M11, M12, M21, M22, dx, dy in the same order, so the elements
            // map one to one, narrowed to float.
            return new D2.Matrix((float)matrix.M11, (float)matrix.M12, (float)matrix.M21, (float)matrix.M22,
                (float)matrix.OffsetX, (float)matrix.OffsetY);
        }

        /// <summary>
        /// Solid brushes become solid brushes; image brushes become texture brushes whose tile is
        /// rendered at pixelsPerUnit bitmap pixels per unit of the brush (at least 1). Relative
        /// viewports refer to bounds. Other brushes give null.
        /// </summary>
        public static D.Brush ToGdiPlus(this Brush brush, Rect bounds, double opacity = 1.0, double pixelsPerUnit = 1.0)
        {
            // Opacities compound: a caller opacity of 0.5 on a brush with Opacity 0.4 gives 0.2.
            opacity *= brush.Opacity;
            if (brush is SolidColorBrush solid)
            {
                return new D.SolidBrush(solid.Color.ToGdiPlus(opacity));
            }
            if (brush is ImageBrush image)
            {
                return ToTextureBrush(image, bounds, opacity, pixelsPerUnit);
            }
            // Gradient and other brush types give null, so callers must handle a missing brush.
            return null;
        }

        public static D.Pen ToGdiPlus(this Pen pen, double opacity)
        {
            // Only solid-colour pens are handled; a pen with any other brush type makes this cast
            // throw.
            var solid = (SolidColorBrush)pen.Brush;
            var result = new D.Pen(solid.Color.ToGdiPlus(opacity * solid.Opacity), (float)pen.Thickness);

            result.StartCap = ToLineCap(pen.StartLineCap);
            result.EndCap = ToLineCap(pen.EndLineCap);
            result.LineJoin = pen.LineJoin == PenLineJoin.Round ? D2.LineJoin.Round
                : pen.LineJoin == PenLineJoin.Bevel ? D2.LineJoin.Bevel : D2.LineJoin.MiterClipped;
            // The WPF miter limit is raised to at least 1 before use.
            result.MiterLimit = (float)Math.Max(1.0, pen.MiterLimit);

            DashStyle dashStyle = pen.DashStyle;
            if (dashStyle != null && dashStyle.Dashes != null && dashStyle.Dashes.Count > 0)
            {
                // Both measure dashes in pen widths. A square WPF cap adds half a width at each end
                // of every dash, which GDI+ dash caps cannot do, so it is added to the dashes.
                bool square = pen.DashCap == PenLineCap.Square;
                var pattern = new float[dashStyle.Dashes.Count];
                for (int i = 0; i < pattern.Length; i++)
                {
                    // Example with square caps: dashes {3, 2} become {4, 1}, because each dash
                    // gains a width and each gap loses one; a gap of 1 becomes 0 and is lifted by
                    // the next line.
                    double dash = dashStyle.Dashes[i] + (square ? (i % 2 == 0 ? 1.0 : -1.0) : 0.0);
                    // Keeps every pattern entry positive, so a gap shrunk to zero or below becomes
                    // 0.01.
                    pattern[i] = (float)Math.Max(0.01, dash);
                }
                result.DashPattern = pattern;
                // The half-width shift moves the pattern so the lengthened dash also covers the
                // extension at its start.
                result.DashOffset = (float)(dashStyle.Offset + (square ? 0.5 : 0.0));
                // A square dash cap is already expressed in the dash lengths, so here it falls
                // through to Flat.
                result.DashCap = pen.DashCap == PenLineCap.Round ? D2.DashCap.Round
                    : pen.DashCap == PenLineCap.Triangle ? D2.DashCap.Triangle : D2.DashCap.Flat;
            }
            return result;
        }

        /// <summary>
        /// The filled figures of the geometry and, as open runs, its stroked segments. Curves are
        /// flattened to the given tolerance; the geometry's own transform is applied.
        /// </summary>
        public static void ToGdiPlus(this Geometry geometry, double tolerance, out D2.GraphicsPath fillPath, out D2.GraphicsPath strokePath)
        {
            // Flattening turns arcs and Béziers into polylines within the absolute tolerance, in
            // the geometry's own units after its transform.
            PathGeometry flattened = geometry.GetFlattenedPathGeometry(tolerance, ToleranceType.Absolute);
            // EvenOdd maps to Alternate and Nonzero to Winding; both output paths use the same
            // mode.
            var fillMode = flattened.FillRule == FillRule.EvenOdd ? D2.FillMode.Alternate : D2.FillMode.Winding;
            fillPath = new D2.GraphicsPath(fillMode);
            strokePath = new D2.GraphicsPath(fillMode);

            foreach (PathFigure figure in flattened.Figures)
            {
                // The list named all gathers every point of the figure for filling, whether
                // stroked or not; the list named run gathers only the current unbroken stretch of
                // stroked segments.
                var all = new System.Collections.Generic.List<D.PointF> { ToPointF(figure.StartPoint) };
                var run = new System.Collections.Generic.List<D.PointF> { ToPointF(figure.StartPoint) };
                bool allStroked = true;
                bool lastStroked = false;
                foreach (PathSegment segment in figure.Segments)
                {
                    var points = new System.Collections.Generic.List<D.PointF>();
                    if (segment is LineSegment line)
                    {
                        points.Add(ToPointF(line.Point));
                    }
                    else if (segment is PolyLineSegment polyLine)
                    {
                        foreach (Point point in polyLine.Points)
                        {
                            points.Add(ToPointF(point));
                        }
                    }
                    // Segment types other than line and polyline add no points and are skipped.
                    if (points.Count == 0)
                    {
                        continue;
                    }
                    all.AddRange(points);
                    lastStroked = segment.IsStroked;
                    if (segment.IsStroked)
                    {
                        run.AddRange(points);
                    }
                    else
                    {
                        // An unstroked segment ends the current run, and the next run starts at
                        // its end point. Example: from A, a stroked line to B, an unstroked line
                        // to C and a stroked line to D give the open runs A-B and C-D.
                        allStroked = false;
                        AddRun(strokePath, run, false);
                        run = new System.Collections.Generic.List<D.PointF> { points[points.Count - 1] };
                    }
                }

                // The filled outline is always closed, whatever IsClosed says; a figure with only
                // its start point has nothing to fill.
                if (figure.IsFilled && all.Count > 1)
                {
                    fillPath.StartFigure();
                    fillPath.AddLines(all.ToArray());
                    fillPath.CloseFigure();
                }
                // A closed figure stroked throughout becomes one closed GDI+ figure, so the last
                // point joins the first with a proper line join.
                if (figure.IsClosed && allStroked)
                {
                    AddRun(strokePath, run, true);
                }
                else
                {
                    // In a closed figure broken by unstroked segments, the closing edge back to
                    // the start point is drawn only when the last segment was stroked. It is added
                    // as an explicit point of the open run.
                    if (figure.IsClosed && lastStroked)
                    {
                        run.Add(ToPointF(figure.StartPoint));
                    }
                    AddRun(strokePath, run, false);
                }
            }
        }

        /// <summary>
        /// Renders the image brush's picture once into a bitmap and tiles it like WPF: the viewbox
        /// is stretched onto the viewport.
        /// </summary>
        private static D.Brush ToTextureBrush(ImageBrush brush, Rect bounds, double opacity, double pixelsPerUnit)
        {
            ImageSource source = brush.ImageSource;
            var contentBounds = new Rect(0, 0, source.Width, source.Height);
            if (contentBounds.IsEmpty)
            {
                return null;
            }

            // A relative viewbox is measured against the image's own size, and a relative viewport
            // against the bounds passed in.
            Rect viewbox = brush.ViewboxUnits == BrushMappingMode.Absolute ? brush.Viewbox : Relative(brush.Viewbox, contentBounds);
            Rect viewport = brush.ViewportUnits == BrushMappingMode.Absolute ? brush.Viewport : Relative(brush.Viewport, bounds);
            if (viewbox.Width <= 0 || viewbox.Height <= 0 || viewport.Width <= 0 || viewport.Height <= 0)
            {
                return null;
            }

            double pixelsPerTileUnit = Math.Max(pixelsPerUnit, 1.0);
            // Example: a 50 by 20 viewport at 4 pixels per unit gives a 200 by 80 bitmap; 600
            // units at 2 pixels per unit would need 1200 and is clamped to 1024.
            int pixelWidth = Clamp((int)Math.Ceiling(viewport.Width * pixelsPerTileUnit));
            int pixelHeight = Clamp((int)Math.Ceiling(viewport.Height * pixelsPerTileUnit));

            var visual = new DrawingVisual();
            using (DrawingContext dc = visual.RenderOpen())
            {
                var map = Matrix.Identity;
                map.Translate(-viewbox.X, -viewbox.Y);
                // Translate followed by Scale appends, so the viewbox origin moves to 0 first and
                // is then stretched onto the whole bitmap. A viewbox (10, 10, 100, 50) in a 200 by
                // 80 bitmap maps (10, 10) to (0, 0) and (110, 60) to (200, 80).
                map.Scale(pixelWidth / viewbox.Width, pixelHeight / viewbox.Height);
                // Opacity is baked into the tile's pixels, since a GDI+ texture brush carries no
                // opacity of its own.
                dc.PushOpacity(Math.Max(0.0, Math.Min(1.0, opacity)));
                dc.PushTransform(new MatrixTransform(map));
                dc.DrawImage(source, contentBounds);
                dc.Pop();
                dc.Pop();
            }
            // At 96 dpi one bitmap pixel is one unit of the visual, which makes the pixel-based
            // map above come out exactly.
            var target = new RenderTargetBitmap(pixelWidth, pixelHeight, 96, 96, PixelFormats.Pbgra32);
            target.Render(visual);

            var textureBrush = new D.TextureBrush(ToBitmap(target), ToWrapMode(brush.TileMode));
            // Scales the bitmap's pixels back to viewport units and puts the tile origin at the
            // viewport's corner: 200 pixels for a 50-unit viewport gives a scale of 0.25.
            textureBrush.Transform = new D2.Matrix((float)(viewport.Width / pixelWidth), 0f, 0f, (float)(viewport.Height / pixelHeight),
                (float)viewport.X, (float)viewport.Y);
            return textureBrush;
        }

        private static D.Bitmap ToBitmap(BitmapSource source)
        {
            // Pbgra32 has 4 bytes per pixel, so the copied rows are packed with no padding.
            int stride = source.PixelWidth * 4;
            var pixels = new byte[stride * source.PixelHeight];
            source.CopyPixels(pixels, stride, 0);
            // Format32bppPArgb stores premultiplied B, G, R, A bytes in the same order as Pbgra32,
            // so the bytes copy unchanged.
            var bitmap = new D.Bitmap(source.PixelWidth, source.PixelHeight, DI.PixelFormat.Format32bppPArgb);
            DI.BitmapData data = bitmap.LockBits(new D.Rectangle(0, 0, bitmap.Width, bitmap.Height),
                DI.ImageLockMode.WriteOnly, DI.PixelFormat.Format32bppPArgb);
            try
            {
                for (int row = 0; row < source.PixelHeight; row++)
                {
                    // Copies row by row because the locked bitmap's Stride may differ from the
                    // packed stride.
                    System.Runtime.InteropServices.Marshal.Copy(pixels, row * stride, data.Scan0 + row * data.Stride, stride);
                }
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
            return bitmap;
        }

        private static void AddRun(D2.GraphicsPath path, System.Collections.Generic.List<D.PointF> run, bool closed)
        {
            // A run of fewer than two points has no line to draw and is dropped.
            if (run.Count < 2)
            {
                return;
            }
            path.StartFigure();
            path.AddLines(run.ToArray());
            if (closed)
            {
                path.CloseFigure();
            }
        }

        private static Rect Relative(Rect relative, Rect bounds)
        {
            // Example: bounds (100, 50, 200, 80) and relative (0, 0, 0.5, 0.5) give (100, 50, 100,
            // 40).
            return new Rect(bounds.X + relative.X * bounds.Width, bounds.Y + relative.Y * bounds.Height,
                relative.Width * bounds.Width, relative.Height * bounds.Height);
        }

        private static int Clamp(int pixels)
        {
            // Keeps tile sides between 1 and MaxTilePixels, so a tiny viewport still gets one
            // pixel.
            return Math.Max(1, Math.Min(MaxTilePixels, pixels));
        }

        private static D.PointF ToPointF(Point point)
        {
            return new D.PointF((float)point.X, (float)point.Y);
        }

        private static D2.LineCap ToLineCap(PenLineCap cap)
        {
            switch (cap)
            {
                case PenLineCap.Round: return D2.LineCap.Round;
                case PenLineCap.Square: return D2.LineCap.Square;
                case PenLineCap.Triangle: return D2.LineCap.Triangle;
                // Flat and any value not listed above give a flat cap.
                default: return D2.LineCap.Flat;
            }
        }

        private static D2.WrapMode ToWrapMode(TileMode mode)
        {
            switch (mode)
            {
                case TileMode.FlipX: return D2.WrapMode.TileFlipX;
                case TileMode.FlipY: return D2.WrapMode.TileFlipY;
                case TileMode.FlipXY: return D2.WrapMode.TileFlipXY;
                // None maps to Clamp, so the picture is drawn once and not repeated.
                case TileMode.None: return D2.WrapMode.Clamp;
                default: return D2.WrapMode.Tile;
            }
        }
    }
}
