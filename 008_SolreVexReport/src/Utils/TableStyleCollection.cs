/*
 * Gathers the table styles of a report document's resource dictionary and derives highlighted
 * variants of them. Create reads the five base styles by fixed keys and then adds the highlight
 * styles. The highlight styles come from the page configuration's highlight colours and, for row
 * styles, are blended with the row's own background. Generated styles are stored back in the
 * dictionary, so later collections built on the same dictionary reuse them.
 */
using SolreVex.Report.Utils;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace SolreVex.Report.Utils
{
    internal sealed class TableStyleCollection
    {
        public Style TableStyle { get; private set; }
        public Style HeaderStyle { get; private set; }
        public Style ContentStyle { get; private set; }
        public Style OddRowStyle { get; private set; }
        public Style EvenRowStyle { get; private set; }

        public Style HighlightedContentStyle { get; private set; }

        public Style HighlightedOddRowStyle { get; private set; }
        public Style HighlightedEvenRowStyle { get; private set; }

        /// <summary>
        /// Builds a TextElement style holding only the enabled highlight setters. With both
        /// background and foreground highlighting off, the style is empty. Colour strings go
        /// through ColorConverter, so an unrecognised colour text throws. A null base style means
        /// the highlight background is used unblended.
        /// </summary>
        private Style CreateHighlightedStyle(Style baseStyle)
        {
            System.Windows.Media.Color? baseBackgroundColor = null;
            if(baseStyle != null)
            {
                baseBackgroundColor = ExtractColor(baseStyle, "Background");
            }
            
            var newStyle = new Style(typeof(TextElement));
            if(App.DataModel.Configuration.PageConfig.UseHighlightBackground)
            {
                System.Windows.Media.Color highlightColor = (System.Windows.Media.Color)ColorConverter.ConvertFromString(App.DataModel.Configuration.PageConfig.HighlightBackground);
                // The row's own background, when it has one, is mixed into the highlight so odd
                // and even rows stay distinct while highlighted.
                if(baseBackgroundColor.HasValue)
                {
                    highlightColor = Color.Blend(highlightColor, baseBackgroundColor.Value);
                }
                var bgBrush = new SolidColorBrush(highlightColor);
                var bgSetter = new Setter(TextElement.BackgroundProperty, bgBrush);
                newStyle.Setters.Add(bgSetter);
            }            
            if(App.DataModel.Configuration.PageConfig.UseHighlightForeground)
            {
                var fgBrush = new SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString(App.DataModel.Configuration.PageConfig.HighlightForeground));
                var fgSetter = new Setter(TextElement.ForegroundProperty, fgBrush);
                newStyle.Setters.Add(fgSetter);
            }
            
            return newStyle;
        }

        /// <summary>
        /// Takes the first setter whose property name matches and reads its colour. That value must
        /// be a SolidColorBrush or the cast throws. The result is null when no setter matches.
        /// </summary>
        private System.Windows.Media.Color? ExtractColor(Style baseStyle, string propertyName)
        {
            System.Windows.Media.Color? color = null;
            foreach (Setter setter in baseStyle.Setters)
            {
                if(setter.Property.Name == propertyName)
                {
                    var brush = (SolidColorBrush)setter.Value;
                    color = brush.Color;
                    break;
                }
            }
            return color;
        }

        private void AddHighlightedStyles(ResourceDictionary docResource)
        {
            // Each highlighted style is added only if its key is absent. An entry already in the
            // dictionary is reused as is, even if the highlight settings have changed since it was
            // made.
            var backupStyleKey = StyleResourceHelper.MakeStyleKeyHighlighted("CONTENT");
            if(docResource[backupStyleKey] == null)
                docResource.Add(backupStyleKey, CreateHighlightedStyle(null));
            HighlightedContentStyle = (Style)docResource[backupStyleKey];

            backupStyleKey = StyleResourceHelper.MakeStyleKeyHighlighted("ODDROW");
            if (docResource[backupStyleKey] == null)
                docResource.Add(backupStyleKey, CreateHighlightedStyle(OddRowStyle));
            HighlightedOddRowStyle = (Style)docResource[backupStyleKey];

            backupStyleKey = StyleResourceHelper.MakeStyleKeyHighlighted("EVENROW");
            if (docResource[backupStyleKey] == null)
                docResource.Add(backupStyleKey, CreateHighlightedStyle(EvenRowStyle));
            HighlightedEvenRowStyle = (Style)docResource[backupStyleKey];
        }

        public static TableStyleCollection Create(ResourceDictionary docResource)
        {
            TableStyleCollection tableStyleCollection = new TableStyleCollection()
            {
                TableStyle = (Style)docResource["TABLE"],
                HeaderStyle = (Style)docResource["HEADER"],
                ContentStyle = (Style)docResource["CONTENT"],
                EvenRowStyle = (Style)docResource["EVENROW"],
                OddRowStyle = (Style)docResource["ODDROW"],                
            };

            // Must run after the initializer because the highlighted row styles read OddRowStyle
            // and EvenRowStyle.
            tableStyleCollection.AddHighlightedStyles(docResource);

            return tableStyleCollection;
        }
    }
}
