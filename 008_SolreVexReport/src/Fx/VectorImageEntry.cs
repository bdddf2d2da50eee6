/*
 * Places a vector image, loaded from a file path through EmfHelper, on a report page. Its display
 * size is worked out from the image's own proportions and the width and height limits. That size
 * is cached until ResetMeasure and shared by Measure, Position, placement and drawing. AddTo
 * attaches one image element to a fixed page, skipping the first forced call, and RemoveFrom
 * detaches it. DrawTo instead builds a separate image for a visual tree on each call.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Ink;
using System.IO;
using System.Collections.Generic;
using SolreVex.Report;

namespace SolreVex.Report.Fx
{
    public class VectorImageEntry : ImageEntry
    {
        /// <summary>
        /// Cached result of CalculateImageSize; null means it is recomputed on the next read of
        /// ImageSize.
        /// </summary>
        private Size? _imageSize;

        public VectorImageEntry()
            : base()
        {
        }

        public string Path { get; set; }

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

        private Image FixedImage { get; set; }
        public override UIElement FixedElement
        {
            get
            {
                return FixedImage;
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

        public override Size Measure()
        {
            // Size.Empty, returned for no path or a missing file, has no usable width, so it is
            // treated as zero before the margins are added.
            var imageSize = ImageSize.IsEmpty ? new Size(0, 0) : ImageSize;
            return new Size(imageSize.Width + Margin.Left + Margin.Right,
                            imageSize.Height + Margin.Top + Margin.Bottom);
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

        private Image MakeFixedImage()
        {
            var emfHelper = new SolreVex.Report.Tools.EmfHelper();
            var fixedImage = emfHelper.GetDrawingImage2(Path);
            fixedImage.Width = ImageSize.Width;
            fixedImage.Height = ImageSize.Height;
            // UniformToFill keeps the picture's aspect ratio while covering the fitted box.
            fixedImage.Stretch = Stretch.UniformToFill;
            return fixedImage;
        }

        /// <summary>
        /// Left alignment offsets by the left and top margins. Right alignment puts the image's
        /// right edge Margin.Right inside MaxWidth. Centring splits the spare width evenly and
        /// ignores the horizontal margins. Example: MaxWidth 500 and image width 300 put a centred
        /// image 100 to the right of LeftTop.
        /// </summary>
        private Point GetImageLeftTop()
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
            // Backs out the margins so Position covers the image plus its margins, matching the
            // size from Measure.
            return GetImageLeftTop() - new Vector(Margin.Left, Margin.Top);
        }

        public override void Accept(IEntryVisitor visitor)
        {
            visitor.visit(this);
        }

        public override void AddTo(FixedPage fixedPage)
        {
            if (FixedImage == null)
            {
                // Only the first call while IsInitialLoad is set is swallowed. Later calls build
                // and place the image once, and further calls do nothing until RemoveFrom clears
                // FixedImage.
                if (IsInitialLoad)
                {
                    IsInitialLoad = false;
                    return;  // NOTE: We want to ignore the enforced initial load because FixedDocument is not ready for its pages to be added.
                }
                FixedImage = MakeFixedImage();
                System.Windows.Point point = GetImageLeftTop();
                fixedPage.Children.Add(FixedImage);
                FixedPage.SetLeft(FixedImage, point.X);
                FixedPage.SetTop(FixedImage, point.Y);
            }
        }

        public override void RemoveFrom(FixedPage fixedPage)
        {
            if (FixedImage != null)
            {
                fixedPage.Children.Remove(FixedImage);
                FixedImage = null;
            }
        }

        public override void DrawTo(ContainerVisual cv)
        {
            // A new image on each call, independent of the one attached to the fixed page.
            var second = MakeFixedImage();
            second.Arrange(new Rect(GetImageLeftTop(), ImageSize));
            cv.Children.Add(second);
        }

        private Size CalculateImageSize()
        {
            if (string.IsNullOrEmpty(Path))
            {
                return Size.Empty;
            }
            if (!File.Exists(Path))
            {
                return Size.Empty;
            }

            var emfHelper = new SolreVex.Report.Tools.EmfHelper();
            var image = emfHelper.GetDrawingImage2(Path);
            
            double width = image.Source.Width;
            double height = image.Source.Height;
            double computedWidth = ComputeWidth(width);
            // Height follows the width's scale factor to keep the aspect ratio. If it exceeds
            // MaxHeight, height is pinned just below the limit and width shrunk to match. Example:
            // a 200x100 source with computed width 400 gives height 200; with MaxHeight 150 this
            // becomes 149 by 298.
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
