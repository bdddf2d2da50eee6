/*
 * Value converter between the editor's colour text and SolidColorBrush, so a binding can show the
 * "#AARRGGBB" strings as brushes.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace SolreVex.Report.PageMaster.ViewModel
{
    /// <summary>
    /// Converts the editor's colour texts ("#AARRGGBB") into brushes and back.
    /// </summary>
    [ValueConversion(typeof(string), typeof(SolidColorBrush))]
    internal class SolidColorBrushStringConverter : IValueConverter
    {
        /// <summary>Null for anything but a colour text.</summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-string value, such as null, gives null; a string that is no colour makes
            // ColorConverter throw.
            string colorText = value as string;
            if (colorText == null)
            {
                return null;
            }
            return new SolidColorBrush((Color)ColorConverter.ConvertFromString(colorText));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            SolidColorBrush brush = value as SolidColorBrush;
            // Color.ToString gives the eight-digit form, so opaque red becomes "#FFFF0000",
            // matching the texts of the colour lists.
            return brush == null ? null : brush.Color.ToString();
        }
    }
}
