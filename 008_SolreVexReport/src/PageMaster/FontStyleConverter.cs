namespace SolreVex.Report.PageMaster
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.Windows;
	using System.Windows.Data;

	/// <summary>
	/// Maps the predefined FontStyles values to localized display names. Any other value gives
	/// null.
	/// </summary>
	[ValueConversion(typeof(FontStyle), typeof(string))]
	internal class FontStyleConverter : IValueConverter
	{
		#region Methods

		/// <summary>
		/// Converts the FontStyle object to a string.
		/// </summary>
		/// <param name="value">The FontStyle as an object.</param>
		/// <param name="targetType">The type of the target.</param>
		/// <param name="parameter">The parameter, which is not used.</param>
		/// <param name="culture">The culture, which is not used.</param>
		/// <returns>Null, if the value is no known font style. Else the display name of the font style as a string.</returns>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Imported code")]
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		public object? Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			string? result = null;

			// The exact type test keeps the unboxing cast below from throwing on other types. Null
			// and foreign objects give null.
			if (value != null && value.GetType() == typeof(FontStyle))
			{
				var fontStyle = (FontStyle)value;
				// FontStyle is a struct, not an enum, so it is matched by equality against the
				// FontStyles values instead of a switch.
				if (fontStyle == FontStyles.Normal)
				{
					result = (string)Application.Current.TryFindResource("PMMainFontStyleNormal")!;
				}
				else if (fontStyle == FontStyles.Italic)
				{
					result = (string)Application.Current.TryFindResource("PMMainFontStyleItalic")!;
				}
				else if (fontStyle == FontStyles.Oblique)
				{
					// A FontStyle that equals none of the three checks leaves the result null.
					result = (string)Application.Current.TryFindResource("PMMainFontStyleOblique")!;
				}
			}

			return result;
		}

		/// <summary>
		/// Converts the string back to its childtyp - not implemented.
		/// </summary>
		/// <param name="value">the display name of the font style as a string.</param>
		/// <param name="targetType">The type of the target.</param>
		/// <param name="parameter">The parameter, which is not used.</param>
		/// <param name="culture">The culture, which is not used.</param>
		/// <exception cref="NotSupportedException">Always thrown.</exception>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
		#endregion Methods
	}
}
