using System.ComponentModel;
using System.Windows;
using System.Windows.Documents;

using SolreVex.Report.Utils;

namespace SolreVex.Report.PageMaster.ViewModel
{
    /// <summary>
    /// The IMAGE style (the paragraph around each image): alignment and margins, written into the
    /// style at once. Margins are shown in whole millimetres; the style keeps WPF units.
    /// </summary>
    public class ImageStyleData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private readonly Style style;

        public ImageStyleData(ResourceDictionary resources, string key, Style style)
        {
            // The style is the one held in resources under key; it is changed in place.
            this.style = style;
        }

        /// <summary>
        /// Left, Center or Right, the choices the editor lists; Left when the style sets none,
        /// as WPF does.
        /// </summary>
        public TextAlignment Alignment
        {
            get
            {
                object alignment = StyleSetter.Get(style, Block.TextAlignmentProperty);
                return alignment == null ? TextAlignment.Left : (TextAlignment)alignment;
            }
            set
            {
                StyleSetter.Set(style, Block.TextAlignmentProperty, value);
                Changed("Alignment");
            }
        }

        public double MarginLeft
        {
            get { return ResolutionHelper.RoundPxToMm(StyleSetter.GetThickness(style, Block.MarginProperty).Left); }
            set
            {
                Thickness margin = StyleSetter.GetThickness(style, Block.MarginProperty);
                margin.Left = ResolutionHelper.RoundMmToPx(value);
                SetMargin(margin, "MarginLeft");
            }
        }

        public double MarginTop
        {
            get { return ResolutionHelper.RoundPxToMm(StyleSetter.GetThickness(style, Block.MarginProperty).Top); }
            set
            {
                Thickness margin = StyleSetter.GetThickness(style, Block.MarginProperty);
                margin.Top = ResolutionHelper.RoundMmToPx(value);
                SetMargin(margin, "MarginTop");
            }
        }

        public double MarginRight
        {
            get { return ResolutionHelper.RoundPxToMm(StyleSetter.GetThickness(style, Block.MarginProperty).Right); }
            set
            {
                Thickness margin = StyleSetter.GetThickness(style, Block.MarginProperty);
                margin.Right = ResolutionHelper.RoundMmToPx(value);
                SetMargin(margin, "MarginRight");
            }
        }

        public double MarginBottom
        {
            get { return ResolutionHelper.RoundPxToMm(StyleSetter.GetThickness(style, Block.MarginProperty).Bottom); }
            set
            {
                Thickness margin = StyleSetter.GetThickness(style, Block.MarginProperty);
                margin.Bottom = ResolutionHelper.RoundMmToPx(value);
                SetMargin(margin, "MarginBottom");
            }
        }

        private void SetMargin(Thickness margin, string propertyName)
        {
            StyleSetter.Set(style, Block.MarginProperty, margin);
            Changed(propertyName);
        }

        private void Changed(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
