using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using SolreVex.Report.Output;

namespace SolreVex.Report.Fx
{
    /// <summary>
    /// A piece of text inside a paragraph, drawn as one Run. Highlighting takes the page master's
    /// highlight colours; emphasis makes the run bold.
    /// </summary>
    public class RunItem : Item
    {
        public string Text { get; set; }

        public bool IsHighlighted { get; set; }

        public bool IsEmphasised { get; set; }

        public override void Accept(IItemVisitor visitor)
        {
            visitor.visit(this);
        }

        public override void AddTo(ICollection<Inline> inlines, bool useFreeStyle)
        {
            var run = new Run(Text);
            run.Style = GetStyle(useFreeStyle);
            if (Foreground != null) run.Foreground = Foreground;
            if (IsHighlighted)
            {
                // Same colours as the highlighted runs of the flow document; a colour string that
                // does not parse throws, as there.
                PageConfig pageConfig = App.DataModel.Configuration.PageConfig;
                if (pageConfig.UseHighlightBackground)
                {
                    run.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(pageConfig.HighlightBackground));
                }
                if (pageConfig.UseHighlightForeground)
                {
                    run.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(pageConfig.HighlightForeground));
                }
            }
            if (IsEmphasised)
            {
                run.FontWeight = FontWeights.Bold;
            }
            inlines.Add(run);
        }
    }
}
