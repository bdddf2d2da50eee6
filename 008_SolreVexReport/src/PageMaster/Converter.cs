#region Using directives

using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Threading;
using System.Globalization;
using SolreVex.Report.Utils;

#endregion Using directives

namespace SolreVex.Report.PageMaster
{
    #region VisiblityBooleanConverter
    /// <summary>
    /// Converts boolean to visibility.
    /// </summary>
    internal class VisiblityBooleanConverter : IValueConverter
    {
        /// <summary>
        /// Converts boolean value to visibility result.
        /// </summary>
        /// <param name="value">Value to be converted.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Converter parameters.</param>
        /// <param name="culture">Current Culture.</param>
        /// <returns>Converted Object.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This converter is one-way typed; binding it to anything but Visibility raises an
            // encoded error.
            if (targetType != typeof(Visibility))
            {
                throw new EncodedException(7010);
            }

            // Hidden, not Collapsed, is used, so a false value keeps the element's layout space.
            if ((bool)value)
            {
                return (Visibility)Visibility.Visible;
            }
            else
            {
                // A null or non-bool value throws here on the unboxing cast.
                return (Visibility)Visibility.Hidden;
            }
        }

        /// <summary>
        /// Converts visibility value to boolean result.
        /// </summary>
        /// <param name="value">Value to be converted.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Converter parameters.</param>
        /// <param name="culture">Current Culture.</param>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(bool))
            {
                throw new EncodedException(7011);
            }

            bool boolValue = false;

            // A null Visibility reads as false.
            if (value != null)
            {
                if (((Visibility)value).Equals(Visibility.Visible))
                {
                    boolValue = true;
                }
            }

            return boolValue;
        }
    }
    #endregion VisiblityBooleanConverter

    #region SolidColorBrushBooleanConverter
    /// <summary>
    /// Converts boolean to solidcolor brush.
    /// </summary>
    internal class SolidColorBrushBooleanConverter : IValueConverter
    {
        /// <summary>
        /// Converts boolean value to solidcolor brush result.
        /// </summary>
        /// <param name="value">Value to be converted.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Converter parameters.</param>
        /// <param name="culture">Current Culture.</param>
        /// <returns>Converted Object.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(Brush))
            {
                throw new EncodedException(7008);
            }
            // True shows dark gray, false light gray; ConvertBack relies on these exact shared
            // brushes.
            if ((bool)value)
            {
                return Brushes.DarkGray;                
            }
            else
            {
                return Brushes.LightGray;
            }
        }

        /// <summary>
        /// Converts solidcolor brush value to boolean result.
        /// </summary>
        /// <param name="value">Value to be converted.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Converter parameters.</param>
        /// <param name="culture">Current Culture.</param>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(bool))
            {
                throw new EncodedException(7011);
            }

            bool boolValue = false;

            if (value != null)
            {
                // Equality with the shared DarkGray brush; a different brush of the same colour
                // may not compare equal and then reads as false.
                if (((Brush)value).Equals(Brushes.DarkGray))
                {
                    boolValue = true;
                }
            }
            return boolValue;
        }
    }

    #endregion SolidColorBrushBooleanConverter

    #region DoubleToStringConverter
    /// <summary>
    /// Converts double value to string.
    /// </summary>
    internal class DoubleToStringConverter : IValueConverter
    {
        /// <summary>
        /// Converts double value to string.
        /// </summary>
        /// <param name="value">Value to be converted.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Converter parameters.</param>
        /// <param name="culture">Current Culture.</param>
        /// <returns>Converted Object.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(string))
            {
                throw new EncodedException(7009);
            }
            string strDoubleValue = string.Empty;
            if (value != null)
            {
                // Formatting uses the current thread culture, which ConvertBack may already have
                // switched to en-US.
                strDoubleValue = value.ToString();
            }
            return strDoubleValue;
        }

        /// <summary>
        /// Converts string to double.
        /// </summary>
        /// <param name="value">Value to be converted.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Converter parameters.</param>
        /// <param name="culture">Current Culture.</param>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Sets the whole UI thread's culture to en-US, not just this parse, so every later
            // culture-dependent formatting on this thread uses a period as decimal separator, for
            // example "1.5" parses to 1.5.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            if (targetType != typeof(double))
            {
                throw new EncodedException(7012);
            }

            // An empty string maps to 0.0; a null value skips this and throws in Parse, and
            // non-numeric text throws FormatException.
            if (value != null && string.IsNullOrEmpty(value.ToString()))
            {
                return 0.0;
            }

            return Double.Parse(value.ToString());
        }
    }
    #endregion DoubleToStringConverter

    #region TextAlignment Converter
    /// <summary>
    /// Convers TextAlignment of text-based UI elements to string.
    /// </summary>
    [ValueConversionAttribute(typeof(TextAlignment), typeof(String))]
    internal class TextAlignmentConverter : IValueConverter
    {
        /// <summary>
        /// Converts from TextAlignment to string object.
        /// </summary>
        /// <param name="value">Value to be converted.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Converter parameters.</param>
        /// <param name="culture">Current Culture.</param>
        public object Convert(object value, Type targetType,object parameter, System.Globalization.CultureInfo culture)
        {
            string strtextAlignment = null;
            // Text comes from application resources, so the result is null if the key is missing
            // or for an unlisted value; non-TextAlignment input throws on the cast.
            switch ((TextAlignment)value)
            {
                case TextAlignment.Center:
                    strtextAlignment = (string)Application.Current.TryFindResource("PMMainTextAlignmentCenter");
                    break;
                case TextAlignment.Left:
                    strtextAlignment = (string)Application.Current.TryFindResource("PMMainTextAlignmentLeft");
                    break;
                case TextAlignment.Right:
                    strtextAlignment = (string)Application.Current.TryFindResource("PMMainTextAlignmentRight");
                    break;
                case TextAlignment.Justify:
                    strtextAlignment = (string)Application.Current.TryFindResource("PMMainTextAlignmentJustify");
                    break;
                default:
                    break;
            }
            return strtextAlignment;
        }

        /// <summary>
        /// Conversion from string to TextAlignment is not supported.
        /// </summary>
        /// <param name="value">Value to be converted.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Converter parameters.</param>
        /// <param name="culture">Current Culture.</param>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
    #endregion TextAlignment Converter
}
