using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using SolreVex.DebugReceiver;
using SolreVex.Grafix.XamlToEmf;

namespace SolreVex.Grafix
{
    /// <summary>
    /// Drawing and export of parsed pictures, shared by the Grafix viewer and the report. A picture
    /// is drawn in the units of its data file with y pointing down (the parser negates y); the
    /// scale factor (1:n) turns those units into paper, where one millimetre is 96/25.4 WPF units.
    /// Every call reads the size, margins, units and scaling of the picture parsed last.
    /// </summary>
    public static class Tools
    {
        /// <summary>
        /// Name of the default configuration file that ships beside SolreVex.Grafix.dll.
        /// </summary>
        private const string DefaultConfigurationFileName = "RtGrafixConfig.xml";

        /// <summary>
        /// Resolution of exported PNG images.
        /// </summary>
        private const double PngDpi = 300.0;

        public static void DebugInfo(string message)
        {
            Messenger.MessageHeader = typeof(Tools).Assembly.GetName().Name;
            Messenger.WriteLine(message);
        }

        /// <summary>
        /// A line load needs forces along at least one axis and draws at most a start and an end
        /// value per axis, whatever its type.
        /// </summary>
        public static bool IsForcesValidInLineload(List<double> fx, List<double> fy, LineLoadType lineLoadType)
        {
            if (fx.Count == 0 && fy.Count == 0)
            {
                return false;
            }
            return fx.Count <= 2 && fy.Count <= 2;
        }

        /// <summary>
        /// Replaces every \uXXXX escape (four hex digits) with its character, so "\u03B1" becomes
        /// "α".
        /// </summary>
        public static string ParseStringWithUnicode(string inputText)
        {
            int unicodeLength = 4;
            string patUnicode = "\\\\u[0-9a-fA-F]{" + unicodeLength + "}";
            string result = Regex.Replace(inputText, patUnicode,
                new MatchEvaluator(delegate (Match match)
                {
                    return ((char)int.Parse(match.Value.Substring(2, unicodeLength), System.Globalization.NumberStyles.HexNumber))
                        .ToString();
                })
            );
            return result;
        }

        /// <summary>
        /// Fixed number of decimals with a point: 1.234 with 2 digits gives "1.23".
        /// </summary>
        public static string FormatNumber(double value, int digits)
        {
            return value.ToString("F" + digits, Constants.DrawingCulture);
        }

        /// <summary>
        /// The configuration file that ships with the library, in the folder of SolreVex.Grafix.dll.
        /// </summary>
        public static string GetDefaultGrafixConfigurationFile()
        {
            return Path.Combine(Path.GetDirectoryName(typeof(Tools).Assembly.Location), DefaultConfigurationFileName);
        }

        public static double GetPixelsPerDip(Visual visual)
        {
            return visual == null ? 1.0 : VisualTreeHelper.GetDpi(visual).PixelsPerDip;
        }

        /// <summary>
        /// Draws the picture into the canvas and sets the canvas to the picture size, so canvas
        /// units are WPF units of the paper.
        /// </summary>
        /// <param name="scaleFactor">The scale factor used, n of 1:n.</param>
        public static void DrawPicture(Picture picture, Canvas canvas, out double scaleFactor)
        {
            DrawingGroup drawing = DrawPic(picture, GetPixelsPerDip(canvas), out scaleFactor);
            double width = Parse.GetPictureWidthInWpf();
            double height = Parse.GetPictureHeightInWpf();

            var image = new Image
            {
                Source = new DrawingImage(drawing),
                Width = width,
                Height = height,
                Stretch = Stretch.Fill
            };
            Canvas.SetLeft(image, 0.0);
            Canvas.SetTop(image, 0.0);
            canvas.Children.Add(image);
            canvas.Width = width;
            canvas.Height = height;
        }

        /// <summary>
        /// Draws the picture in WPF units of the paper. The drawing spans exactly the picture
        /// (0, 0, width, height): its background is transparent and anything outside is clipped.
        /// The graphics are centred in the content area (the picture less its margins), margin
        /// fields are placed around them in a second pass, and the scale legend is written last.
        /// </summary>
        /// <param name="scaleFactor">The scale factor used, n of 1:n.</param>
        public static DrawingGroup DrawPic(Picture picture, double pixelsPerDip, out double scaleFactor)
        {
            double width = Parse.GetPictureWidthInWpf();
            double height = Parse.GetPictureHeightInWpf();
            Thickness margin = Parse.GetPictureMarginInWpf();
            double contentWidth = Parse.GetContentWidthInWpf();
            double contentHeight = Parse.GetContentHeightInWpf();
            // WPF units per file unit at 1:1.
            double wpfPerUnit = ScaleHelper.LengthFromMmToWpf(Parse.GetUnitInFileToMillimeterScaleFactor());

            scaleFactor = ChooseScaleFactor(picture, pixelsPerDip, wpfPerUnit, contentWidth, contentHeight);
            double scale = wpfPerUnit / scaleFactor;

            DrawingArgument argument = CreateArgument(scaleFactor, pixelsPerDip);
            var inner = new DrawingGroup();
            picture.DrawSelf(inner, argument);
            Rect bounds = inner.Bounds;
            if (bounds.IsEmpty)
            {
                bounds = new Rect(0, 0, 0, 0);
            }

            // Margin fields were only collected by the first pass; they are placed against the
            // scaled bounds of the graphics, in inner units.
            DrawingArgument lazyArgument = argument;
            lazyArgument.DoDrawLazies = true;
            lazyArgument.InnerScale = new Vector(scale, scale);
            lazyArgument.InnerBounds = new Rect(bounds.X * scale, bounds.Y * scale, bounds.Width * scale, bounds.Height * scale);
            foreach (IGrafix lazy in argument.LazyGrafices.ToList())
            {
                lazy.DrawSelf(inner, lazyArgument);
            }

            var transform = new TransformGroup();
            transform.Children.Add(new ScaleTransform(scale, scale));
            transform.Children.Add(new TranslateTransform(
                margin.Left + 0.5 * (contentWidth - bounds.Width * scale) - bounds.X * scale,
                margin.Top + 0.5 * (contentHeight - bounds.Height * scale) - bounds.Y * scale));
            inner.Transform = transform;

            var pictureRect = new Rect(0, 0, width, height);
            var result = new DrawingGroup();
            result.Children.Add(new GeometryDrawing(Brushes.Transparent, null, new RectangleGeometry(pictureRect)));
            result.Children.Add(inner);
            DrawScaleLegend(result, scaleFactor, pixelsPerDip, width, height, margin);
            result.ClipGeometry = new RectangleGeometry(pictureRect);
            return result;
        }

        /// <summary>
        /// Draws the picture as an EMF metafile whose frame is the picture; WPF units (1/96 inch)
        /// are expanded to the pixels of the reference device.
        /// </summary>
        public static Metafile DrawEmfPictureExpandScale(Picture picture)
        {
            double scaleFactor;
            DrawingGroup drawing = DrawPic(picture, 1.0, out scaleFactor);
            var frame = new Rect(0, 0, Parse.GetPictureWidthInWpf(), Parse.GetPictureHeightInWpf());
            return DrawingToEmf.Convert(drawing, frame);
        }

        /// <summary>
        /// Renders the picture as a PNG image at 300 dpi into the stream; the background stays
        /// transparent.
        /// </summary>
        public static void DrawPngPicture(Picture picture, Stream stream)
        {
            double scaleFactor;
            DrawingGroup drawing = DrawPic(picture, 1.0, out scaleFactor);
            double width = Parse.GetPictureWidthInWpf();
            double height = Parse.GetPictureHeightInWpf();
            int pixelWidth = Math.Max(1, (int)Math.Ceiling(width * PngDpi / 96.0));
            int pixelHeight = Math.Max(1, (int)Math.Ceiling(height * PngDpi / 96.0));

            var visual = new DrawingVisual();
            using (DrawingContext dc = visual.RenderOpen())
            {
                dc.DrawDrawing(drawing);
            }
            var bitmap = new RenderTargetBitmap(pixelWidth, pixelHeight, PngDpi, PngDpi, PixelFormats.Pbgra32);
            bitmap.Render(visual);

            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            encoder.Save(stream);
        }

        /// <summary>
        /// Builds a picture of the given size that shows a crossed red frame and the message, for
        /// a picture that cannot be read or drawn. Every attribute is given, so it parses even
        /// without a configuration. Like any parsed picture, it becomes the picture whose settings
        /// Parse reports.
        /// </summary>
        public static Picture MakeErrorFigure(string msg, string pictureName, Size sizeInCm)
        {
            const double textSize = 3.0;
            const double lineHeight = 1.5 * textSize;
            const double padding = 2.0;
            // The figure is drawn in millimetres at 1:1 and fills the content area.
            double frameWidth = Math.Max(10.0 * sizeInCm.Width - 2.0, 1.0);
            double frameHeight = Math.Max(10.0 * sizeInCm.Height - 2.0, 1.0);

            var elements = new List<XElement>();
            elements.Add(new XElement("scaling", new XAttribute("type", "fix"), new XAttribute("factor", "1"),
                new XAttribute("textsize", Number(textSize)), new XAttribute("textstyle", "regular"),
                new XAttribute("font", Constants.Defaults.Font), new XAttribute("textcolor", "0 0 0")));
            elements.Add(new XElement("units", new XAttribute("length", "mm"), new XAttribute("force", "kN")));

            var corners = new[]
            {
                new Point(0, 0), new Point(frameWidth, 0), new Point(frameWidth, frameHeight), new Point(0, frameHeight)
            };
            for (int i = 0; i < corners.Length; i++)
            {
                elements.Add(ErrorLine(corners[i], corners[(i + 1) % corners.Length], "255 0 0", 0.5));
            }
            elements.Add(ErrorLine(corners[0], corners[2], "255 200 200", 0.3));
            elements.Add(ErrorLine(corners[1], corners[3], "255 200 200", 0.3));

            // The message is wrapped by hand, about 0.55 em per character, to the lines that fit.
            int charsPerLine = Math.Max(1, (int)((frameWidth - 2 * padding) / (0.55 * textSize)));
            int maxLines = Math.Max(1, (int)((frameHeight - 2 * padding) / lineHeight));
            List<string> lines = WrapLines("Error in picture \"" + pictureName + "\":\n" + msg, charsPerLine);
            if (lines.Count > maxLines)
            {
                lines = lines.Take(maxLines).ToList();
                lines[maxLines - 1] = lines[maxLines - 1] + "…";
            }
            for (int i = 0; i < lines.Count; i++)
            {
                var position = new Point(padding, frameHeight - padding - i * lineHeight);
                elements.Add(new XElement("text",
                    new XAttribute("pos", Number(position.X) + "," + Number(position.Y)),
                    new XAttribute("align", "lt"), new XAttribute("textstyle", "regular"),
                    new XAttribute("font", Constants.Defaults.Font), new XAttribute("textsize", Number(textSize)),
                    new XAttribute("textcolor", "200 0 0"), lines[i]));
            }

            var document = new XDocument(
                new XElement("rtgrafixdata",
                    new XElement("pictures",
                        new XElement("picture",
                            new XAttribute("name", pictureName),
                            new XAttribute("width", Number(sizeInCm.Width) + "cm"),
                            new XAttribute("height", Number(sizeInCm.Height) + "cm"),
                            elements))));

            using (var stream = new MemoryStream())
            {
                document.Save(stream);
                stream.Position = 0;
                return Parse.ParseDataStream(stream, pictureName);
            }
        }

        private static XElement ErrorLine(Point start, Point end, string stroke, double thick)
        {
            return new XElement("line",
                new XAttribute("start", Number(start.X) + "," + Number(start.Y)),
                new XAttribute("end", Number(end.X) + "," + Number(end.Y)),
                new XAttribute("stroke", stroke), new XAttribute("thick", Number(thick)),
                new XAttribute("pattern", "solid"));
        }

        private static string Number(double value)
        {
            return value.ToString("R", Constants.DrawingCulture);
        }

        /// <summary>
        /// Splits at line breaks, then wraps each line at spaces; words longer than a line are cut.
        /// </summary>
        private static List<string> WrapLines(string text, int charsPerLine)
        {
            var result = new List<string>();
            foreach (string rawLine in text.Replace("\r", string.Empty).Split('\n'))
            {
                string line = rawLine.TrimEnd();
                if (line.Length == 0)
                {
                    continue;
                }
                while (line.Length > charsPerLine)
                {
                    int cut = line.LastIndexOf(' ', charsPerLine);
                    if (cut <= 0)
                    {
                        cut = charsPerLine;
                    }
                    result.Add(line.Substring(0, cut).TrimEnd());
                    line = line.Substring(cut).TrimStart();
                }
                if (line.Length > 0)
                {
                    result.Add(line);
                }
            }
            return result;
        }

        /// <summary>
        /// Sizes in millimetres on paper become file units: pens and symbols keep their paper size
        /// at any scale.
        /// </summary>
        private static DrawingArgument CreateArgument(double scaleFactor, double pixelsPerDip)
        {
            double sizeFactor = scaleFactor / Parse.GetUnitInFileToMillimeterScaleFactor();
            return new DrawingArgument
            {
                PenScale = sizeFactor,
                SizeFactor = sizeFactor,
                PixelsPerDip = pixelsPerDip,
                OnlyBoundingBox = false,
                DoDrawLazies = false,
                LazyGrafices = new List<IGrafix>(),
            };
        }

        /// <summary>
        /// Bounds of the picture's graphics, in file units, when drawn at the given scale factor.
        /// </summary>
        private static Rect MeasureBounds(Picture picture, double scaleFactor, double pixelsPerDip)
        {
            var drawing = new DrawingGroup();
            picture.DrawSelf(drawing, CreateArgument(scaleFactor, pixelsPerDip));
            return drawing.Bounds;
        }

        private static bool Fits(Rect bounds, double scale, double contentWidth, double contentHeight)
        {
            return bounds.IsEmpty || (bounds.Width * scale <= contentWidth && bounds.Height * scale <= contentHeight);
        }

        /// <summary>
        /// Fix takes its factor. Select takes the smallest preassigned factor at which the graphics
        /// fit the content area, or the largest one when none fits. Auto fits the graphics to the
        /// content area; as symbols and texts keep their paper size, the fit is repeated until the
        /// factor settles. Without preassigned factors the scale is 1:1.
        /// </summary>
        private static double ChooseScaleFactor(Picture picture, double pixelsPerDip, double wpfPerUnit,
            double contentWidth, double contentHeight)
        {
            var factors = new List<double>();
            for (int i = 0; i < Parse.GetPicturePreassignScaleFactorsCount(); i++)
            {
                factors.Add(Parse.GetPicturePreassignScaleFactorsByIndex(i));
            }

            switch (Parse.GetPictureScaleType())
            {
                case ScalingType.Auto:
                    double factor = 1.0;
                    for (int iteration = 0; iteration < 10; iteration++)
                    {
                        Rect bounds = MeasureBounds(picture, factor, pixelsPerDip);
                        if (bounds.IsEmpty || (bounds.Width <= 0 && bounds.Height <= 0))
                        {
                            break;
                        }
                        double scaleX = bounds.Width > 0 ? contentWidth / bounds.Width : double.MaxValue;
                        double scaleY = bounds.Height > 0 ? contentHeight / bounds.Height : double.MaxValue;
                        double next = wpfPerUnit / Math.Min(scaleX, scaleY);
                        if (next <= 0)
                        {
                            break;
                        }
                        bool settled = Math.Abs(next - factor) <= 1e-4 * factor;
                        factor = next;
                        if (settled)
                        {
                            break;
                        }
                    }
                    return factor;

                case ScalingType.Select:
                    if (factors.Count == 0)
                    {
                        return 1.0;
                    }
                    factors.Sort();
                    foreach (double candidate in factors)
                    {
                        if (Fits(MeasureBounds(picture, candidate, pixelsPerDip), wpfPerUnit / candidate, contentWidth, contentHeight))
                        {
                            return candidate;
                        }
                    }
                    return factors[factors.Count - 1];

                default:
                    return factors.Count > 0 ? factors[0] : 1.0;
            }
        }

        /// <summary>
        /// Writes the scale, e.g. "1:50", at the legend position inside the content area, moved
        /// in by the legend margin (mm). The format is a composite format of the factor ({0});
        /// without one, "1:{0}" is used. No position, no legend.
        /// </summary>
        private static void DrawScaleLegend(DrawingGroup drawing, double scaleFactor, double pixelsPerDip,
            double width, double height, Thickness margin)
        {
            Alignment position = Parse.GetPictureScaleLegendPosition();
            if (position == Alignment.None)
            {
                return;
            }

            string format = Parse.GetPictureScaleLegendFormat();
            string content = string.Format(Constants.DrawingCulture, string.IsNullOrEmpty(format) ? "1:{0}" : format, scaleFactor);
            Thickness legendMargin = Parse.GetPictureScaleLegendMargin();

            var point = new Point(0.5 * width, 0.5 * height);
            if ((position & Alignment.Left) != 0)
            {
                point.X = margin.Left + ScaleHelper.LengthFromMmToWpf(legendMargin.Left);
            }
            else if ((position & Alignment.Right) != 0)
            {
                point.X = width - margin.Right - ScaleHelper.LengthFromMmToWpf(legendMargin.Right);
            }
            if ((position & Alignment.Top) != 0)
            {
                point.Y = margin.Top + ScaleHelper.LengthFromMmToWpf(legendMargin.Top);
            }
            else if ((position & Alignment.Bottom) != 0)
            {
                point.Y = height - margin.Bottom - ScaleHelper.LengthFromMmToWpf(legendMargin.Bottom);
            }

            var text = new Text(point, position, Parse.GetPictureScaleLegendTextStyle(), 0.0, new Offset(0.0, UnitType.None),
                Parse.GetPictureScaleLegendTextFont(), Parse.GetPictureScaleLegendTextSize(), Parse.GetPictureScaleLegendTextColor(),
                content, string.Empty, string.Empty, false);
            // Text sizes are millimetres on paper.
            double mmToWpf = ScaleHelper.LengthFromMmToWpf(1.0);
            text.DrawSelf(drawing, new DrawingArgument
            {
                PenScale = mmToWpf,
                SizeFactor = mmToWpf,
                PixelsPerDip = pixelsPerDip,
                LazyGrafices = new List<IGrafix>(),
            });
        }
    }
}
