/*
 * Draws a diagonal text watermark across the whole page, with text and colour chosen from the
 * configured software license. MakeTextBlock builds the text block and, when asked to transform,
 * rotates it along the page diagonal and shrinks it to fit if needed. It stores the resulting
 * top-left point and size in LeftTop and TransformedTextBlockSize, which Measure and Position then
 * report. AddTo attaches one such block to a fixed page after skipping the first forced call, and
 * RemoveFrom detaches it. DrawTo builds a separate block for a visual on each call.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using SolreVex.Report.ViewModel;
using SolreVex.Report.Output;

namespace SolreVex.Report.Fx
{
    public class WatermarkEntry : Entry
    {
        public WatermarkEntry()
            : base()
        {
        }
        #region used by Preview

        public override void SetForeground(System.Windows.Media.Color brush)
        {
        }

        public override void SetBackground(System.Windows.Media.Color brush)
        {
        }

        public override Point LeftTop { get; set; }
        /// <summary>
        /// Stored but not read by the layout here, which sizes against the configured page size
        /// instead.
        /// </summary>
        public override double MaxWidth { get; set; }
        public override double MaxHeight { get; set; }

        public override Rect Position
        {
            get
            {
                return new Rect(LeftTop, Measure());
            }
        }

        #region helper classes
        private TextBlock TextBlock { get; set; }

        /// <summary>
        /// Paid licenses show the configured watermark content, the other listed licenses use fixed
        /// messages, and any other value gives an empty string.
        /// </summary>
        private static string GetText()
        {
            switch(App.DataModel.Configuration.License)
            {
                case SoftwareLicense.Trial:
                    return WaterMarker.trialMessage;
                case SoftwareLicense.Student:
                    return WaterMarker.studentMessage;
                case SoftwareLicense.University:
                    return WaterMarker.universityMessage;
                case SoftwareLicense.Demo:
                    return WaterMarker.demoMessage;
                case SoftwareLicense.Paid:
                    return App.DataModel.Configuration.PageConfig.WaterMarkContent;
                default:
                    return "";//Unexepected license
            }
        }

        /// <summary>
        /// Mirrors GetText: each license kind has its own colour, with red for any value not
        /// listed.
        /// </summary>
        private static System.Windows.Media.Color GetTextColor()
        {
            switch (App.DataModel.Configuration.License)
            {
                case SoftwareLicense.Trial:
                    return WaterMarker.trialColor;
                case SoftwareLicense.Student:
                    return WaterMarker.studentColor;
                case SoftwareLicense.University:
                    return WaterMarker.universityColor;
                case SoftwareLicense.Demo:
                    return WaterMarker.demoColor;
                case SoftwareLicense.Paid:
                    return WaterMarker.waterMarkColor;
                default:
                    return Colors.Red;
            }
        }

        private TextBlock MakeTextBlock(bool doTransform)
        {
            var textBlock = new TextBlock() { Text = GetText(),
                                              FontSize = WaterMarker.waterMarkFontSize,
                                              FontFamily = WaterMarker.waterMarkTypeface.FontFamily,
                                              FontStyle = WaterMarker.waterMarkTypeface.Style,
                                              FontWeight = WaterMarker.waterMarkTypeface.Weight,
                                              FontStretch = WaterMarker.waterMarkTypeface.Stretch,
                                              Foreground = new SolidColorBrush(GetTextColor()) };
            if (doTransform)
            {
                Size pageSize = GetPageSize();
                double angle = 0;
                if (pageSize.Width > 0.0 && pageSize.Height > 0.0)
                {
                    // The angle is the page diagonal's slope in degrees, negated so the text rises
                    // from lower left to upper right. Example: an 800 by 600 page gives
                    // atan(0.75), about 36.87 degrees, so a rotation of -36.87. A page with a zero
                    // side leaves the text unrotated.
                    angle = Math.Atan(pageSize.Height / pageSize.Width);
                    angle *= -180 / Math.PI;
                }
                var transformGroup = new TransformGroup();
                transformGroup.Children.Add(new RotateTransform(angle));
                textBlock.LayoutTransform = transformGroup;
                // Measuring with unlimited space gives the bounding box of the rotated text, since
                // the LayoutTransform is included in DesiredSize.
                textBlock.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
                Size textSize = textBlock.DesiredSize;
                if (textSize.Width > pageSize.Width || textSize.Height > pageSize.Height)
                {
                    // The smaller ratio shrinks both sides evenly so the box fits the page in both
                    // directions. The scale is added after measuring, so the shrunk size is worked
                    // out here by hand and the block starts at the page corner.
                    double shrinkFactor = Math.Min(pageSize.Width / textSize.Width, pageSize.Height / textSize.Height);
                    transformGroup.Children.Add(new ScaleTransform(shrinkFactor, shrinkFactor));
                    this.LeftTop = new Point(0.0, 0.0);
                    this.TransformedTextBlockSize = new Size()
                    {
                        Width = textSize.Width * shrinkFactor,
                        Height = textSize.Height * shrinkFactor
                    };
                }
                else
                {
                    // Text that fits is centred on the page.
                    this.LeftTop = new Point()
                    {
                        X = ((pageSize.Width - textSize.Width) / 2),
                        Y = ((pageSize.Height - textSize.Height) / 2)
                    };
                    this.TransformedTextBlockSize = textSize;
                }
            }
            return textBlock;
        }

        private Size TransformedTextBlockSize { get; set; }
        #endregion

        /// <summary>
        /// Valid only after MakeTextBlock has run with the transform on; before that it is the
        /// default zero size.
        /// </summary>
        public override Size Measure()
        {
            return this.TransformedTextBlockSize;
        }

        /// <summary>
        /// Nothing is cached; size and position are recomputed on each MakeTextBlock call.
        /// </summary>
        public override void ResetMeasure()
        {
        }

        public override UIElement FixedElement
        {
            get
            {
                return TextBlock;
            }
        }

        static private Size GetPageSize()
        {
            return App.DataModel.Configuration.PageConfig.PageSize;
        }

        public override void Accept(IEntryVisitor visitor)
        {
            visitor.visit(this);
        }

        public override void AddTo(FixedPage fixedPage)
        {
            if (this.TextBlock == null)
            {
                if (this.IsInitialLoad)
                {
                    this.IsInitialLoad = false;
                    return;  // NOTE: We want to ignore the enforced initial load because FixedDocument is not ready for its pages to be added.
                }
                this.TextBlock = this.MakeTextBlock(true);
                fixedPage.Children.Add(this.TextBlock);
                FixedPage.SetLeft(this.TextBlock, this.LeftTop.X);
                FixedPage.SetTop(this.TextBlock, this.LeftTop.Y);
            }
        }

        public override void RemoveFrom(FixedPage fixedPage)
        {
            if (this.TextBlock != null)
            {
                fixedPage.Children.Remove(this.TextBlock);
                this.TextBlock = null;
            }
        }

        public override void DrawTo(ContainerVisual cv)
        {
            // MakeTextBlock must run before Position is read, because it sets the LeftTop and size
            // that Position uses.
            var second = this.MakeTextBlock(true);
            second.Arrange(this.Position);
            cv.Children.Add(second);
        }
        #endregion
    }
}
