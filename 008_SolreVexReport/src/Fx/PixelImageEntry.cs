using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SolreVex.Report.Utils;
using Color = System.Windows.Media.Color;

namespace SolreVex.Report.Fx
{
    /// <summary>
    /// Bitmap file image, turned by Rotation, scaled to fit the entry's width and height limits
    /// and positioned by Alignment within MaxWidth.
    /// </summary>
    public class PixelImageEntry : ImageEntry
    {
        private Size? _imageSize;

        public PixelImageEntry()
            : base()
        {
        }

        public string Path { get; set; }
        public LayoutElements.Rotation Rotation { get; set; }

        /// <summary>
        /// Computed once and cached until ResetMeasure. An unset, missing or unreadable file gives
        /// a zero size, so the entry takes no room and draws nothing.
        /// </summary>
        private Size ImageSize
        {
            get
            {
                if (_imageSize == null)
                {
                    _imageSize = CalculateImageSize();
                }
                return (Size)_imageSize;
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

        public override void SetForeground(Color brush)
        {
            // An image has no foreground.
        }

        public override void SetBackground(Color brush)
        {
            // An image has no background.
        }

        public override Point LeftTop { get; set; }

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
        /// Loads the bitmap unrotated first, because Auto needs the original width and height to
        /// choose the rotation, as in the flow document. Null when the file cannot be read.
        /// </summary>
        private BitmapSource LoadBitmap()
        {
            if (string.IsNullOrEmpty(Path) || !File.Exists(Path))
            {
                return null;
            }
            try
            {
                BitmapImage bitmap = Images.MakeCachedBitmapImage(Path, System.Windows.Media.Imaging.Rotation.Rotate0);
                var rotation = LayoutElements.PixelImage.ToRotate(Rotation, bitmap.Width, bitmap.Height);
                if (rotation != System.Windows.Media.Imaging.Rotation.Rotate0)
                {
                    bitmap = Images.MakeCachedBitmapImage(Path, rotation);
                }
                return bitmap;
            }
            catch (Exception exc)
            {
                App.DebugInfo(string.Format("Error: load pixel image error, imagePath=\"{0}\", Exception.Message=\"{1}\"", Path, exc.Message));
                return null;
            }
        }

        private Image MakeFixedImage(BitmapSource bitmap)
        {
            return new Image
            {
                Source = bitmap,
                Width = ImageSize.Width,
                Height = ImageSize.Height,
                Stretch = Stretch.UniformToFill
            };
        }

        private Point GetImageLeftTop()
        {
            var result = LeftTop;
            if (Alignment == TextAlignment.Left)
            {
                result.X += Margin.Left;
            }
            else if (Alignment == TextAlignment.Right)
            {
                result.X += MaxWidth - ImageSize.Width - Margin.Right;
            }
            else
            {
                // Centred within the full MaxWidth, like the other image entries.
                result.X += 0.5 * (MaxWidth - ImageSize.Width);
            }
            result.Y += Margin.Top;
            return result;
        }

        private Point GetBorderLeftTop()
        {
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
                if (IsInitialLoad)
                {
                    IsInitialLoad = false;
                    return;  // NOTE: We want to ignore the enforced initial load because FixedDocument is not ready for its pages to be added.
                }
                BitmapSource bitmap = LoadBitmap();
                if (bitmap == null)
                {
                    return;
                }
                FixedImage = MakeFixedImage(bitmap);
                Point point = GetImageLeftTop();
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

        /// <summary>
        /// Builds a separate image, because the one in FixedImage may already have a FixedPage as
        /// parent.
        /// </summary>
        public override void DrawTo(ContainerVisual cv)
        {
            BitmapSource bitmap = LoadBitmap();
            if (bitmap == null)
            {
                return;
            }
            var second = MakeFixedImage(bitmap);
            second.Arrange(new Rect(GetImageLeftTop(), ImageSize));
            cv.Children.Add(second);
        }

        /// <summary>
        /// Same fit rule as the other image entries: the width follows the layout's width format,
        /// the height keeps the aspect ratio and is set just under MaxHeight when it would exceed
        /// it, with the width rescaled to match.
        /// </summary>
        private Size CalculateImageSize()
        {
            BitmapSource bitmap = LoadBitmap();
            if (bitmap == null || bitmap.Width <= 0 || bitmap.Height <= 0)
            {
                return new Size();
            }
            double width = bitmap.Width;
            double height = bitmap.Height;
            double computedWidth = ComputeWidth(width);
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
