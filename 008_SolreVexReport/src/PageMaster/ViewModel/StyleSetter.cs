using System.Windows;
using System.Windows.Media;

namespace SolreVex.Report.PageMaster.ViewModel
{
    /// <summary>
    /// Reads and replaces single setters of a page-master style. A setter is replaced rather
    /// than changed, because the editor's font sample shares the setter objects with a style in
    /// use, which seals them.
    /// </summary>
    internal static class StyleSetter
    {
        /// <summary>The value of the style's own setter for the property, or null.</summary>
        public static object Get(Style style, DependencyProperty property)
        {
            Setter setter = Find(style, property);
            return setter == null ? null : setter.Value;
        }

        public static void Set(Style style, DependencyProperty property, object value)
        {
            Setter setter = Find(style, property);
            if (setter != null)
            {
                style.Setters.Remove(setter);
            }
            style.Setters.Add(new Setter(property, value));
        }

        /// <summary>The setter's Thickness, or a zero Thickness when the style has none.</summary>
        public static Thickness GetThickness(Style style, DependencyProperty property)
        {
            object value = Get(style, property);
            return value is Thickness ? (Thickness)value : new Thickness();
        }

        /// <summary>
        /// The colour of the setter's SolidColorBrush as "#AARRGGBB", the text the editor's colour
        /// lists hold; null when the style has no such setter.
        /// </summary>
        public static string GetColor(Style style, DependencyProperty property)
        {
            SolidColorBrush brush = Get(style, property) as SolidColorBrush;
            return brush == null ? null : brush.Color.ToString();
        }

        /// <summary>Sets a SolidColorBrush of the colour text, for example "#FFFF0000".</summary>
        public static void SetColor(Style style, DependencyProperty property, string colorText)
        {
            Set(style, property, new SolidColorBrush((Color)ColorConverter.ConvertFromString(colorText)));
        }

        private static Setter Find(Style style, DependencyProperty property)
        {
            if (style == null)
            {
                return null;
            }
            foreach (SetterBase setterBase in style.Setters)
            {
                Setter setter = setterBase as Setter;
                if (setter != null && setter.Property == property)
                {
                    return setter;
                }
            }
            return null;
        }
    }
}
