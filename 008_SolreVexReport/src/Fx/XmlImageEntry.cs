/*
 * Renders a named picture from an XML data file through the SolreVex.Grafix library and places it
 * on a report page. When loading or drawing fails, a generated error figure takes its place.
 * ReadGrafix parses the picture, and two drawing paths use it: MakeCanvas draws into a Canvas for
 * a fixed page, while DrawTo renders a frozen DrawingGroup into a DrawingVisual. The display size
 * comes from the file's declared picture size, the drawn bounds or a default error size. It is
 * then fitted to the width and height limits and cached until ResetMeasure. ComputateScale scales
 * either drawing evenly into that size, and the same alignment rules position both.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System;
using System.Windows.Ink;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.Linq;
using SolreVex.Grafix;
using SolreVex.Report.Utils;

namespace SolreVex.Report.Fx
{
    public class XmlImageEntry : ImageEntry
    {
        /// <summary>
        /// Cached result of CalculateImageSize; null forces recomputation, which can parse and draw
        /// the picture.
        /// </summary>
        private Size? _imageSize;

        public XmlImageEntry()
            : base()
        {
        }

        public string Path { get; set; }
        public string PictureName { get; set; }

        private Size ImageSize
        {
            get
            {
                if (_imageSize != null)
                {
                    return (Size)_imageSize;
                }
                _imageSize = CalculateImageSize();
                if (_imageSize != null)
                {
                    return (Size)_imageSize;
                }
                return Size.Empty;
            }
        }

        private Canvas Canvas { get; set; }

        public override UIElement FixedElement
        {
            get
            {
                return Canvas;
            }
        }

        public override void SetForeground(System.Windows.Media.Color brush)
        {
            //nothing implemented; Bild hat keinen Forground
        }

        public override void SetBackground(System.Windows.Media.Color brush)
        {
            //nothing implemented; Bild hat keinen Hintergrund
        }

        public override Point LeftTop { get; set; }

        /// <summary>
        /// The fitted picture size plus all four margins, matching the rectangle from Position.
        /// </summary>
        public override Size Measure()
        {
            return new Size(ImageSize.Width + Margin.Left + Margin.Right,
                            ImageSize.Height + Margin.Top + Margin.Bottom);
        }

        public override void ResetMeasure()
        {
            _imageSize = null;
        }

        public override Rect Position
        {
            get
            {
                return new Rect(GetBorderLeftTop(), Measure());
            }
        }

        /// <summary>
        /// Converts the width limit from device-independent pixels (1/96 inch) to centimetres and
        /// makes the height 70% of that, capped by the height limit. Example: MaxWidth 480 and
        /// MaxHeight 288 give 12.7 cm wide and min(8.89, 7.62) = 7.62 cm high.
        /// </summary>
        private Size GetDefaultErrorImageSizeInCm()
        {
            double width = MaxWidth * 2.54 / 96;
            double height = Math.Min(0.7 * width, MaxHeight * 2.54 / 96);
            return new Size(width, height);

        }

        private Canvas MakeCanvas()
        {
            // A missing path, name or file, an unreadable file or a failed error figure gives
            // null, and AddTo then attaches nothing.
            Picture grafixPic = this.ReadGrafix();
            if (grafixPic == null)
            {
                return null;
            }

            Canvas canvas = new Canvas();
            try
            {
                double height;
                SolreVex.Grafix.Tools.DrawPicture(grafixPic, canvas, out height);
            }
            catch (Exception exc)
            {
                // Wrapping the exception with code 1000 supplies the decoded message shown inside
                // the error figure, which is drawn on a fresh canvas.
                App.DebugInfo(String.Format("Error: RTgrafix draw error, imagePath=\"{0}\", pictureName=\"{1}\", Exception.Source=\"{2}\", Exception.Message=\"{3}\"", Path, PictureName, exc.Source, exc.Message));
                var appException = new EncodedException(1000, exc);
                //
                // Replace figure by error figure if the original figure becomes corrupt in some way, such as
                // 1) during loading resources (such as images with path specifications);
                // 2) drawing.
                //
                canvas = new Canvas();
                Size errorImageSize = this.GetDefaultErrorImageSizeInCm();
                grafixPic = SolreVex.Grafix.Tools.MakeErrorFigure(appException.DecodedMessage, PictureName, errorImageSize);
                if (grafixPic != null)
                {
                    double help;
                    SolreVex.Grafix.Tools.DrawPicture(grafixPic, canvas, out help);
                }
            }
            // Uses the canvas's width and height after drawing; the layout transform scales it
            // evenly into the fitted image size.
            double scale = this.ComputateScale(new Size(canvas.Width, canvas.Height));
            canvas.LayoutTransform = new ScaleTransform(scale, scale);
            return canvas;
        }

        /// <summary>
        /// Left alignment uses both margins. Right alignment puts the right edge Margin.Right
        /// inside MaxWidth. Centring splits the spare width and uses only the top margin.
        /// </summary>
        private Point GetCanvasLeftTop()
        {
            if (Alignment == TextAlignment.Left)
            {
                var result = LeftTop;
                result.X += Margin.Left;
                result.Y += Margin.Top;
                return result;
            }
            if (Alignment == TextAlignment.Right)
            {
                var result = LeftTop;
                result.X += MaxWidth - ImageSize.Width;
                result.X -= Margin.Right;
                result.Y += Margin.Top;
                return result;
            }
            else
            {
                var result = LeftTop;
                result.X += 0.5 * (MaxWidth - ImageSize.Width);
                result.Y += Margin.Top;
                return result;
            }
        }

        private Point GetBorderLeftTop()
        {
            // Subtracting the margins gives the top-left of the margin box that Position reports.
            return GetCanvasLeftTop() - new Vector(Margin.Left, Margin.Top);
        }

        public override void Accept(IEntryVisitor visitor)
        {
            visitor.visit(this);
        }

        public override void AddTo(FixedPage fixedPage)
        {
            if (Canvas == null)
            {
                // The first forced call while IsInitialLoad is set is skipped. Afterwards the
                // canvas is built once, and if building gives null, Canvas stays null so a later
                // call tries again.
                if (IsInitialLoad)
                {
                    IsInitialLoad = false;
                    return;  // NOTE: We want to ignore the enforced initial load because FixedDocument is not ready for its pages to be added.
                }
                Canvas = MakeCanvas();
                if (Canvas != null)
                {
                    System.Windows.Point point = GetCanvasLeftTop();
                    fixedPage.Children.Add(Canvas);
                    FixedPage.SetLeft(Canvas, point.X);
                    FixedPage.SetTop(Canvas, point.Y);
                }
            }
        }

        public override void RemoveFrom(FixedPage fixedPage)
        {
            if (Canvas != null)
            {
                fixedPage.Children.Remove(Canvas);
                Canvas = null;
            }
        }

        public override void DrawTo(ContainerVisual cv)
        {
            Size size = ImageSize;
            var drawingVisual = new DrawingVisual();
            var dc = drawingVisual.RenderOpen();
            DrawTo(dc, SolreVex.Grafix.Tools.GetPixelsPerDip(drawingVisual));
            // The drawing context must be closed before the visual is added, since closing commits
            // its content.
            dc.Close();
            cv.Children.Add(drawingVisual);
        }

        /// <summary>
        /// Returns without drawing when no picture or drawing can be produced, leaving the visual
        /// empty.
        /// </summary>
        private void DrawTo(DrawingContext dc, double pixelsPerDip)
        {
            Picture grafixPic = this.ReadGrafix();
            if (grafixPic == null)
            {
                return;
            }
            DrawingGroup drawing = this.DrawPicture(grafixPic, pixelsPerDip);
            if (drawing == null)
            {
                return;
            }
            // Freezing makes the drawing read-only, so it is drawn without change tracking.
            if (drawing.CanFreeze)
            {
                drawing.Freeze();
            }
            Rect bounds = drawing.Bounds;
            double scale = this.ComputateScale(bounds.Size);
            var point = GetCanvasLeftTop();
            TransformGroup transform = new TransformGroup();
            // The translation moves the drawing's bounds corner to the target point, and the scale
            // then runs about that point, so the top-left stays fixed while the picture shrinks or
            // grows. Example: bounds starting at (10, 20) and a target of (100, 50) shift by (90,
            // 30).
            transform.Children.Add(new TranslateTransform(point.X - bounds.Left, point.Y - bounds.Top));
            transform.Children.Add(new ScaleTransform(scale, scale, point.X, point.Y));
            dc.PushTransform(transform);
            dc.DrawDrawing(drawing);
            dc.Pop();
        }

        private Size? ReadGrafixSize()
        {
            if (String.IsNullOrEmpty(this.Path) || String.IsNullOrEmpty(this.PictureName))
            {
                return null;
            }
            if (!File.Exists(this.Path))
            {
                return null;
            }
            // The size declared in the file is preferred; only without it is the picture parsed
            // and drawn to measure its bounds.
            Size? actualSize = Parse.ParseDataFileForPictureSize(this.Path, this.PictureName);
            if (actualSize != null)
            {
                return actualSize;
            }
            Picture grafixPic = ReadGrafix();
            if (grafixPic == null)
            {
                return null;
            }
            double ppdip = SolreVex.Grafix.Tools.GetPixelsPerDip(Canvas);
            var drawing = this.DrawPicture(grafixPic, ppdip);
            if (drawing == null)
            {
                return null;
            }
            if (drawing.CanFreeze)
            {
                drawing.Freeze();
            }
            return drawing.Bounds.Size;
        }

        /// <summary>
        /// Path, picture name and an existing file are all required; otherwise null is returned
        /// without trying to parse.
        /// </summary>
        private Picture ReadGrafix()
        {
            if (String.IsNullOrEmpty(Path) || String.IsNullOrEmpty(PictureName))
            {
                return null;
            }
            if (!File.Exists(Path))
            {
                return null;
            }
            // Each parse failure except IOException gets a coded exception: 3002 for XAML errors
            // and 3003 for XML errors, both with line and position, and 1000 for anything else.
            EncodedException appException = null;
            Picture grafixPic = null;
            try
            {
                grafixPic = Parse.ParseDataFile(Path, PictureName);
            }
            catch (System.Windows.Markup.XamlParseException exc)
            {
                App.DebugInfo(String.Format("Error: XML image load error, imagePath=\"{0}\", pictureName=\"{1}\", Exception.LineNumber=\"{2}\", Exception.LinePosition=\"{3}\", Exception.Message=\"{4}\"", Path, PictureName, exc.LineNumber, exc.LinePosition, exc.Message));
                appException = new EncodedException(3002, Path, exc.LineNumber, exc.LinePosition, null, exc);
            }
            catch (System.Xml.XmlException exc)
            {
                App.DebugInfo(String.Format("Error: XML image load error, imagePath=\"{0}\", pictureName=\"{1}\", Exception.LineNumber=\"{2}\", Exception.LinePosition=\"{3}\", Exception.Message=\"{4}\"", Path, PictureName, exc.LineNumber, exc.LinePosition, exc.Message));
                appException = new EncodedException(3003, Path, exc.LineNumber, exc.LinePosition, null, exc);
            }
            catch (IOException)
            {
                // This exception is handled because the pic-file is not found, then appears the pic-symbol
            }
            catch (Exception exc)
            {
                App.DebugInfo(String.Format("Error: XML image load error, imagePath=\"{0}\", pictureName=\"{1}\", Exception.Source=\"{2}\", Exception.Message=\"{3}\"", Path, PictureName, exc.Source, exc.Message));
                appException = new EncodedException(1000, exc);
            }
            // With a coded error the error figure stands in for the picture. If building it fails
            // or gives null, the result is null, since the failed parse left grafixPic null.
            if (appException != null)
            {
                //
                // Replace figure by error figure if the original figure becomes corrupt in some way, such as
                // 1) during loading resources (such as images with path specifications);
                // 2) drawing.
                //
                try
                {
                    Size errorImageSize = this.GetDefaultErrorImageSizeInCm();
                    Picture grafixErrPic = SolreVex.Grafix.Tools.MakeErrorFigure(appException.DecodedMessage, PictureName, errorImageSize);
                    if (grafixErrPic != null)
                    {
                        grafixPic = grafixErrPic;
                    }
                }
                catch (Exception exc)
                {
                    App.DebugInfo(String.Format("Error: XML error image load error, Exception.Source=\"{0}\", Exception.Message=\"{1}\"", exc.Source, exc.Message));
                    grafixPic = null;
                }
            }
            return grafixPic;
        }

        /// <summary>
        /// The smaller ratio fits the drawing inside the image size without distorting it. Example:
        /// image 300x150 and drawing 600x200 give 0.5 and 0.75, so 0.5.
        /// </summary>
        private double ComputateScale(System.Windows.Size drawingSize)
        {
            double xscale = this.ImageSize.Width / drawingSize.Width;
            double yscale = this.ImageSize.Height / drawingSize.Height;
            return Math.Min(xscale, yscale);
        }

        private DrawingGroup DrawPicture(Picture grafixPic, double pixelsPerDip)
        {
            DrawingGroup result = null;

            try
            {
                double h;
                result = SolreVex.Grafix.Tools.DrawPic(grafixPic, pixelsPerDip, out h);
            }
            catch (Exception exc)
            {
                App.DebugInfo(String.Format("Error: RTgrafix draw error, imagePath=\"{0}\", pictureName=\"{1}\", Exception.Source=\"{2}\", Exception.Message=\"{3}\"", Path, PictureName, exc.Source, exc.Message));
                var appException = new EncodedException(1000, exc);
                result = null;
                //
                // Replace figure by error figure if the original figure becomes corrupt in some way, such as
                // 1) during loading resources (such as images with path specifications);
                // 2) drawing.
                //
                Size errorImageSize = this.GetDefaultErrorImageSizeInCm();
                // The error figure is drawn in place of the picture at the same pixels per dip; if
                // that figure is null, the result stays null.
                grafixPic = SolreVex.Grafix.Tools.MakeErrorFigure(appException.DecodedMessage, PictureName, errorImageSize);
                if (grafixPic != null)
                {
                    double h;
                    result = SolreVex.Grafix.Tools.DrawPic(grafixPic, pixelsPerDip, out h);
                }
            }
            return result;
        }

        private Size CalculateImageSize()
        {
            Size? actualSize = this.ReadGrafixSize();
            double width;
            double height;
            if (actualSize != null)
            {
                width = ((Size)actualSize).Width;
                height = ((Size)actualSize).Height;
            }
            else
            {
                // Without a readable size, the default error size in centimetres is turned back
                // into pixels, so a width of 12.7 cm becomes 480.
                Size errorImageSize = this.GetDefaultErrorImageSizeInCm();
                width = errorImageSize.Width * 96 / 2.54;
                height = errorImageSize.Height * 96 / 2.54;
            }
            double computedWidth = ComputeWidth(width);
            // Height keeps the source aspect ratio at the computed width. Above MaxHeight it is
            // set just below the limit and the width rescaled. Example: a 400x200 source with
            // computed width 300 gives height 150; MaxHeight 120 makes it 119 by 238.
            double computedHeight = computedWidth / width * height;
            if (computedHeight > MaxHeight)
            {
                computedHeight = MaxHeight - 1;
                computedWidth = computedHeight / height * width;
            }
            return new Size(computedWidth, computedHeight);
        }
    }
}
