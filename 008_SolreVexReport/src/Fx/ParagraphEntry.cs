/*
 * Turns a list of inline items into a wrapping WPF TextBlock for a report page and caches the
 * block's measured size. Measuring builds a throwaway TextBlock with a cloned style and keeps its
 * desired size until MaxWidth, MaxHeight, Style or ResetMeasure clears it. Placing on a FixedPage
 * and drawing into a visual each build a TextBlock with the original style. Colors set on the
 * paragraph are carried to its items, and the placed TextBlock is kept so it can later be removed.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace SolreVex.Report.Fx
{
    public class ParagraphEntry : Entry
    {
        private double _maxWidth;
        private double _maxHeight;
        private Style _style;
        private Size? _textBlockSize;

        public ParagraphEntry()
        {
        }

        public override Point LeftTop { get; set; }

        /// <summary>
        /// Recomputed from LeftTop and the cached measurement on every read, so moving the entry
        /// never forces a new measure.
        /// </summary>
        public override Rect Position
        {
            get { return new Rect(LeftTop, Measure()); }
        }

        /// <summary>
        /// The color is stored on the paragraph and pushed down to every item; with no items only
        /// the paragraph's own color changes.
        /// </summary>
        public override void SetForeground(Color brush)
        {
            ForegroundColor = brush;

            ForEachItem(i => i.ForegroundColor = brush);
        }

        /// <summary>
        /// Unlike SetForeground, the background stays on the paragraph only and is applied to the
        /// TextBlock as a whole.
        /// </summary>
        public override void SetBackground(Color brush)
        {
            BackgroundColor = brush;
        }

        /// <summary>
        /// Setting either limit drops the cached size so the next Measure rebuilds it; MaxHeight
        /// itself is never passed to the TextBlock.
        /// </summary>
        public override double MaxWidth
        {
            get { return _maxWidth; }
            set
            {
                _maxWidth = value;
                _textBlockSize = null;
            }
        }

        public override double MaxHeight
        {
            get { return _maxHeight; }
            set
            {
                _maxHeight = value;
                _textBlockSize = null;
            }
        }

        public List<Item> Items { get; set; }

        public Color? ForegroundColor { get; set; }
        
        /// <summary>
        /// A new brush is built on each read; null leaves the foreground to the TextBlock's style.
        /// </summary>
        private Brush Foreground
        {
            get { return ForegroundColor == null ? null : new SolidColorBrush(ForegroundColor.Value); }
        }

        public Color? BackgroundColor { get; set; }
        /// <summary>
        /// White counts as no background, so a white paragraph yields a null brush and the
        /// TextBlock gets no Background of its own.
        /// </summary>
        private Brush Background
        {
            get { return BackgroundColor == null || BackgroundColor.Value == Colors.White ? null : new SolidColorBrush(BackgroundColor.Value); }
        }

        public TextAlignment TextAlignment { get; set; }

        public bool IsEmphasised { get; set; }

        public Style Style
        {
            get { return _style; }
            set
            {
                _style = value;
                _textBlockSize = null;
            }
        }

        public StyleCloner StyleCloner { get; set; }

        public TextBlock TextBlock { get; private set; }

        /// <summary>
        /// StyleCloner must be set before any measurement, because measuring always asks for the
        /// cloned style; drawing and placing use the shared Style instance.
        /// </summary>
        private Style GetStyle(bool useFreeStyle)
        {
            if (useFreeStyle)
            {
                return this.StyleCloner.Clone(this.Style);
            }
            return this.Style;
        }

        /// <summary>
        /// MaxWidth on the TextBlock bounds the wrap width even when it is measured against
        /// infinite space. Items append their inlines in list order, and each receives the same
        /// useFreeStyle flag.
        /// </summary>
        private TextBlock MakeTextBlock(bool useFreeStyle)
        {
            var textBlock = new TextBlock
                                {
                                    TextWrapping = TextWrapping.Wrap,
                                    TextAlignment = this.TextAlignment,
                                    MaxWidth = MaxWidth,
                                    Foreground = this.Foreground,
                                    Background = this.Background,
                                    Style = this.GetStyle(useFreeStyle)
                                };
            if (this.IsEmphasised)
            {
                textBlock.FontWeight = FontWeights.Bold;
            }
            ForEachItem(i => i.AddTo(textBlock.Inlines, useFreeStyle));
            return textBlock;
        }

        private Size TextBlockSize
        {
            get
            {
                if (_textBlockSize != null) return _textBlockSize.Value;
                else
                {
                    TextBlock tb = MakeTextBlock(true);
                    tb.Measure(new Size(double.PositiveInfinity,
                                        double.PositiveInfinity));
                    _textBlockSize = tb.DesiredSize;
                    return _textBlockSize.Value;
                }
            }
        }

        public override Size Measure()
        {
            // With no items the size is zero and the cache is left untouched.
            if (Items != null && Items.Count > 0) return this.TextBlockSize;
            else return new Size(0.0, 0.0);
        }

        public override void ResetMeasure()
        {
            _textBlockSize = null;
        }

        public override UIElement FixedElement
        {
            get { return TextBlock; }
        }

        public override void Accept(IEntryVisitor visitor)
        {
            visitor.visit(this);
        }

        /// <summary>
        /// While IsInitialLoad is set, the first call only clears the flag and places nothing; the
        /// next call creates and places the TextBlock. A paragraph without items never gets one, so
        /// TextBlock stays null.
        /// </summary>
        public override void AddTo(FixedPage fixedPage)
        {
            if (TextBlock == null)
            {
                if (this.IsInitialLoad)
                {
                    this.IsInitialLoad = false;
                }
                else
                {
                    if (Items != null && Items.Count > 0)
                    {
                        TextBlock = MakeTextBlock(false);
                        fixedPage.Children.Add(TextBlock);
                        FixedPage.SetLeft(TextBlock, this.LeftTop.X);
                        FixedPage.SetTop(TextBlock, LeftTop.Y);
                    }
                }
            }
        }

        /// <summary>
        /// Clearing TextBlock lets a later AddTo build a fresh one.
        /// </summary>
        public override void RemoveFrom(FixedPage fixedPage)
        {
            if (TextBlock != null)
            {
                fixedPage.Children.Remove(TextBlock);
                TextBlock = null;
            }
        }

        /// <summary>
        /// Builds a new TextBlock on each call rather than reusing the placed one, and arranges it
        /// at Position, which measures through the cache.
        /// </summary>
        public override void DrawTo(System.Windows.Media.ContainerVisual cv)
        {
            if (Items != null && Items.Count > 0)
            {
                TextBlock tb = MakeTextBlock(false);
                tb.Arrange(Position);
                cv.Children.Add(tb);
            }
        }

        /// <summary>
        /// Does nothing when Items is null or empty.
        /// </summary>
        private void ForEachItem(System.Action<Item> action)
        {
            if (Items != null && Items.Count > 0)
            {
                foreach (Item i in Items)
                    action.Invoke(i);
            }
        }
    }
}
