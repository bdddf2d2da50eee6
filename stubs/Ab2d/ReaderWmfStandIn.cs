// STAND-IN for Ab2d.ReaderWmf (AB4D's commercial WMF/EMF-to-WPF reader), which no package registry
// serves. Only the members RTreport calls (008_SolreVexReport/src/Tools/EmfHelper.cs) are here.
// The real reader converts the metafile records into WPF vector geometry; this stand-in hands the
// metafile to GDI+ (System.Drawing.Imaging.Metafile, Windows only) and renders it at 192 dpi into one
// bitmap, which is wrapped in a DrawingImage, an Image element or XAML. That bitmap is reported as
// the single entry of EmbeddedBitmapImages, so GetXaml's image-path callback writes it to a file the
// XAML refers to. Reader options that only shape vector output are accepted and have no effect.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using Ab2d.Common.ReaderWmf;

namespace Ab2d
{
    public class ReaderWmf
    {
        private const double RenderDpi = 192.0;
        private const double WpfDpi = 96.0;

        private readonly List<BitmapSource> embeddedBitmapImages = new List<BitmapSource>();
        private BitmapSource lastBitmap;
        private Size lastSize;

        /// <summary>Accepted for compatibility; the rendered bitmap already contains pattern brushes.</summary>
        public bool ReadPatternBrushes { get; set; }

        /// <summary>Accepted for compatibility; gradients are rendered by GDI+.</summary>
        public bool CombineGradientPolygons { get; set; }

        /// <summary>The bitmap of the last read file (one entry), or none before the first read.</summary>
        public ICollection EmbeddedBitmapImages
        {
            get { return embeddedBitmapImages; }
        }

        /// <summary>
        /// Reads the metafile into an Image whose Source is a DrawingImage of the file's own size in
        /// WPF units (1/96 inch).
        /// </summary>
        public Image ReadGeometry(string fileName, GeometrySettings settings)
        {
            ReadFile(fileName);
            var drawingImage = new DrawingImage(new ImageDrawing(lastBitmap, new Rect(lastSize)));
            if (settings != null && settings.IsFrozen)
            {
                drawingImage.Freeze();
            }
            return new Image { Source = drawingImage, Stretch = Stretch.Uniform };
        }

        /// <summary>
        /// Reads the metafile into a Viewbox holding the Image of ReadGeometry.
        /// </summary>
        public object Read(string fileName)
        {
            var image = ReadGeometry(fileName, null);
            image.Width = lastSize.Width;
            image.Height = lastSize.Height;
            return new Viewbox { Child = image, Stretch = Stretch.Uniform };
        }

        /// <summary>
        /// XAML of an Image of the last read file; its BitmapImage points at the path the settings'
        /// ResolveImagePath returns for the rendered bitmap ("{x:Null}" or no callback: no source).
        /// </summary>
        public string GetXaml(WpfXamlWriterSettings settings)
        {
            if (lastBitmap == null)
            {
                throw new InvalidOperationException("No metafile has been read.");
            }
            XNamespace ns = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
            XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
            var image = new XElement(ns + "Image",
                                     new XAttribute(XNamespace.Xmlns + "x", x.NamespaceName),
                                     new XAttribute("Width", lastSize.Width.ToString(CultureInfo.InvariantCulture)),
                                     new XAttribute("Height", lastSize.Height.ToString(CultureInfo.InvariantCulture)),
                                     new XAttribute("Stretch", "Fill"));
            string source = null;
            if (settings != null && settings.ResolveImagePath != null)
            {
                source = settings.ResolveImagePath(lastBitmap);
            }
            if (string.IsNullOrEmpty(source) || source == "{x:Null}")
            {
                image.Add(new XAttribute("Source", "{x:Null}"));
            }
            else
            {
                image.Add(new XElement(ns + "Image.Source",
                                       new XElement(ns + "BitmapImage", new XAttribute("UriSource", source))));
            }
            return image.ToString();
        }

        private void ReadFile(string fileName)
        {
            using (var metafile = new System.Drawing.Imaging.Metafile(fileName))
            {
                var header = metafile.GetMetafileHeader();
                double width = header.Bounds.Width * WpfDpi / header.DpiX;
                double height = header.Bounds.Height * WpfDpi / header.DpiY;
                int pixelWidth = Math.Max(1, (int)Math.Ceiling(width * RenderDpi / WpfDpi));
                int pixelHeight = Math.Max(1, (int)Math.Ceiling(height * RenderDpi / WpfDpi));
                using (var bitmap = new System.Drawing.Bitmap(pixelWidth, pixelHeight, System.Drawing.Imaging.PixelFormat.Format32bppPArgb))
                {
                    bitmap.SetResolution((float)RenderDpi, (float)RenderDpi);
                    using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
                    {
                        graphics.Clear(System.Drawing.Color.Transparent);
                        graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                        graphics.DrawImage(metafile, new System.Drawing.Rectangle(0, 0, pixelWidth, pixelHeight));
                    }
                    var bounds = new System.Drawing.Rectangle(0, 0, pixelWidth, pixelHeight);
                    var data = bitmap.LockBits(bounds, System.Drawing.Imaging.ImageLockMode.ReadOnly, bitmap.PixelFormat);
                    try
                    {
                        lastBitmap = BitmapSource.Create(pixelWidth, pixelHeight, RenderDpi, RenderDpi, PixelFormats.Pbgra32, null,
                                                         data.Scan0, data.Stride * pixelHeight, data.Stride);
                    }
                    finally
                    {
                        bitmap.UnlockBits(data);
                    }
                }
                lastBitmap.Freeze();
                lastSize = new Size(width, height);
            }
            embeddedBitmapImages.Clear();
            embeddedBitmapImages.Add(lastBitmap);
        }
    }
}

namespace Ab2d.Common.ReaderWmf
{
    public delegate string ResolveResourceKeyDelegate(object resource, string recommendedKey);

    public delegate string ResolveImagePathDelegate(BitmapSource bitmap);

    /// <summary>
    /// Options of the real reader's geometry output; the stand-in honours IsFrozen only.
    /// </summary>
    public class GeometrySettings
    {
        public bool UseResources { get; set; }
        public bool ForceCounterClockWisePointsOrder { get; set; }
        public bool IsFrozen { get; set; }
        public bool ConvertToStreamGeometry { get; set; }
        public bool CombineElementWithPenAndBrush { get; set; }
        public ResolveResourceKeyDelegate ResolveResourceKey { get; set; }
    }

    public class WpfXamlWriterSettings
    {
        public ResolveImagePathDelegate ResolveImagePath { get; set; }
    }
}
