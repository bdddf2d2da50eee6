/*
 * Plays a WPF drawing tree into a GDI+ EMF+ dual metafile. Convert sizes the metafile to the frame
 * in millimetres, then opens a Graphics on it and walks the tree recursively. Each group pushes
 * its transform and clip onto the Graphics state and restores it after its children, while opacity
 * travels down as a multiplied parameter. Geometry leaves are flattened with a tolerance taken
 * from the current world transform, so curve error stays near a tenth of a device pixel. Brushes
 * found in Hatch.BrushToHatch are filled in device space.
 */
using System;
using System.Windows;
using System.Windows.Media;
using D = System.Drawing;
using D2 = System.Drawing.Drawing2D;
using DI = System.Drawing.Imaging;

namespace SolreVex.Grafix.XamlToEmf
{
    /// <summary>
    /// Plays a WPF drawing onto a GDI+ EMF metafile. Drawing groups carry transform, clip and
    /// opacity; geometry drawings are filled and stroked as flattened paths. Areas filled with a
    /// hatch brush get the hatch's own GDI+ brush, filled in device space because GDI+ hatch
    /// patterns are device patterns.
    /// </summary>
    internal static class DrawingToEmf
    {
        /// <summary>
        /// Curves are flattened to a tenth of a device pixel.
        /// </summary>
        private const double FlatteningTolerancePixels = 0.1;

        /// <summary>
        /// The metafile's frame is the given rectangle in WPF units (1/96 inch); drawing units are
        /// expanded to the pixels of the reference device, so the metafile keeps the drawing's
        /// physical size.
        /// </summary>
        public static DI.Metafile Convert(Drawing drawing, Rect frame)
        {
            DI.Metafile metafile;
            // The 1×1 bitmap only supplies a device context that serves as the metafile's
            // reference device; both are disposed once the metafile exists.
            using (var referenceBitmap = new D.Bitmap(1, 1))
            using (D.Graphics reference = D.Graphics.FromImage(referenceBitmap))
            {
                // 96 WPF units make 25.4 mm, so a width of 378 units becomes about 100 mm.
                var frameInMm = new D.RectangleF(0f, 0f, (float)(frame.Width * 25.4 / 96.0), (float)(frame.Height * 25.4 / 96.0));
                // The HDC is released in finally so the reference Graphics is unlocked even if the
                // metafile constructor throws.
                IntPtr hdc = reference.GetHdc();
                try
                {
                    metafile = new DI.Metafile(hdc, frameInMm, DI.MetafileFrameUnit.Millimeter, DI.EmfType.EmfPlusDual);
                }
                finally
                {
                    reference.ReleaseHdc(hdc);
                }
            }

            using (D.Graphics graphics = D.Graphics.FromImage(metafile))
            {
                // Pixel page units scaled by dpi/96 make one drawing unit 1/96 inch: a factor of 1
                // at 96 dpi, 1.25 at 120 dpi.
                graphics.PageUnit = D.GraphicsUnit.Pixel;
                graphics.SmoothingMode = D2.SmoothingMode.AntiAlias;
                graphics.ScaleTransform(graphics.DpiX / 96f, graphics.DpiY / 96f);
                // Moves the frame's top-left corner to the metafile origin.
                graphics.TranslateTransform((float)-frame.X, (float)-frame.Y);
                DrawDrawing(graphics, drawing, 1.0);
            }
            return metafile;
        }

        private static void DrawDrawing(D.Graphics graphics, Drawing drawing, double opacity)
        {
            // Any other Drawing type is skipped without output.
            if (drawing is DrawingGroup group)
            {
                DrawGroup(graphics, group, opacity);
            }
            else if (drawing is GeometryDrawing geometryDrawing)
            {
                DrawGeometry(graphics, geometryDrawing, opacity);
            }
        }

        private static void DrawGroup(D.Graphics graphics, DrawingGroup group, double opacity)
        {
            D2.GraphicsState state = graphics.Save();
            try
            {
                if (group.Transform != null && !group.Transform.Value.IsIdentity)
                {
                    using (D2.Matrix matrix = group.Transform.Value.ToGdiPlus())
                    {
                        // Prepend applies the group's transform before the parent's, so child
                        // coordinates pass through the innermost transform first, as in WPF.
                        graphics.MultiplyTransform(matrix, D2.MatrixOrder.Prepend);
                    }
                }
                if (group.ClipGeometry != null)
                {
                    D2.GraphicsPath clipPath;
                    D2.GraphicsPath unused;
                    // Only the fill path serves as the clip, so the stroke path is disposed at
                    // once; Intersect keeps every ancestor's clip in force.
                    group.ClipGeometry.ToGdiPlus(Tolerance(graphics), out clipPath, out unused);
                    unused.Dispose();
                    using (clipPath)
                    {
                        graphics.SetClip(clipPath, D2.CombineMode.Intersect);
                    }
                }
                // Nested opacities multiply: a 0.5 group inside a 0.5 group draws its children at
                // 0.25.
                opacity *= group.Opacity;
                foreach (Drawing child in group.Children)
                {
                    DrawDrawing(graphics, child, opacity);
                }
            }
            finally
            {
                // Restoring undoes this group's transform and clip, so siblings do not inherit
                // them.
                graphics.Restore(state);
            }
        }

        private static void DrawGeometry(D.Graphics graphics, GeometryDrawing drawing, double opacity)
        {
            if (drawing.Geometry == null)
            {
                return;
            }
            double pixelsPerUnit = PixelsPerUnit(graphics);
            // A degenerate transform gives zero pixels per unit; nothing would be visible and the
            // tolerance below would divide by zero.
            if (pixelsPerUnit <= 0)
            {
                return;
            }
            // Bounds in untransformed drawing units, handed to the brush conversion.
            Rect bounds = drawing.Geometry.Bounds;

            D2.GraphicsPath fillPath;
            D2.GraphicsPath strokePath;
            // Tolerance in drawing units: at 4 pixels per unit, 0.1 / 4 = 0.025 units.
            drawing.Geometry.ToGdiPlus(FlatteningTolerancePixels / pixelsPerUnit, out fillPath, out strokePath);
            using (fillPath)
            using (strokePath)
            {
                if (drawing.Brush != null && fillPath.PointCount > 0)
                {
                    Hatch hatch;
                    if (Hatch.BrushToHatch.TryGetValue(drawing.Brush, out hatch))
                    {
                        // The brush's own opacity is folded in here because FillHatch takes only
                        // one opacity value.
                        FillHatch(graphics, hatch, fillPath, opacity * drawing.Brush.Opacity);
                    }
                    else
                    {
                        using (D.Brush brush = drawing.Brush.ToGdiPlus(bounds, opacity, pixelsPerUnit))
                        {
                            if (brush != null)
                            {
                                graphics.FillPath(brush, fillPath);
                            }
                        }
                    }
                }

                Pen pen = drawing.Pen;
                // A pen without a brush or with zero thickness draws nothing.
                if (pen != null && pen.Brush != null && pen.Thickness > 0 && strokePath.PointCount > 0)
                {
                    using (D.Pen gdiPen = pen.ToGdiPlus(opacity))
                    {
                        graphics.DrawPath(gdiPen, strokePath);
                    }
                }
            }
        }

        private static void FillHatch(D.Graphics graphics, Hatch hatch, D2.GraphicsPath fillPath, double opacity)
        {
            // The clone is moved into device coordinates and leaves fillPath in drawing units.
            using (var devicePath = (D2.GraphicsPath)fillPath.Clone())
            using (D2.Matrix world = graphics.Transform)
            {
                devicePath.Transform(world);
                D.RectangleF deviceBounds = devicePath.GetBounds();
                D2.GraphicsState state = graphics.Save();
                try
                {
                    // Without the world transform, the hatch pattern is laid out in unscaled
                    // device pixels; the restore below brings the transform back.
                    graphics.ResetTransform();
                    using (D.Brush brush = hatch.CreateGdiBrush(new Rect(deviceBounds.X, deviceBounds.Y, deviceBounds.Width, deviceBounds.Height), opacity))
                    {
                        if (brush != null)
                        {
                            graphics.FillPath(brush, devicePath);
                        }
                    }
                }
                finally
                {
                    graphics.Restore(state);
                }
            }
        }

        /// <summary>
        /// Device pixels per drawing unit under the current transform (the square root of its
        /// area scale).
        /// </summary>
        private static double PixelsPerUnit(D.Graphics graphics)
        {
            using (D2.Matrix world = graphics.Transform)
            {
                float[] m = world.Elements;
                // Square root of the determinant: scaling 2 in x and 3 in y gives √6 ≈ 2.45, and
                // rotation leaves it unchanged.
                return Math.Sqrt(Math.Abs(m[0] * (double)m[3] - m[1] * (double)m[2]));
            }
        }

        private static double Tolerance(D.Graphics graphics)
        {
            double pixelsPerUnit = PixelsPerUnit(graphics);
            // With a degenerate transform, the pixel tolerance is used as is in drawing units.
            return pixelsPerUnit > 0 ? FlatteningTolerancePixels / pixelsPerUnit : FlatteningTolerancePixels;
        }
    }
}
