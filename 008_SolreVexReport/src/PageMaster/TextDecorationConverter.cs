namespace SolreVex.Report.PageMaster
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.Windows;
	using System.Windows.Data;
	using SolreVex.Report.Utils;
	using TextDecoration = SolreVex.Report.Utils.TextDecoration;

	/// <summary>
	/// Maps a TextDecoration value to its localized display name for one-way binding. Any value
	/// without a name gives null instead of an exception.
	/// </summary>
	[ValueConversion(typeof(TextDecoration), typeof(string))]
	internal class TextDecorationConverter : IValueConverter
	{
		#region Methods

		/// <summary>
		/// Converts the TextDecoration object to a string.
		/// </summary>
		/// <param name="value">The TextDecoration as an object.</param>
		/// <param name="targetType">The type of the target.</param>
		/// <param name="parameter">The parameter, which is not used.</param>
		/// <param name="culture">The culture, which is not used.</param>
		/// <returns>Null, if the value is no known text decoration. Else the display name of the text decoration as a string.</returns>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Imported code")]
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		public object? Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Stays null for null input, undefined values, and members without a case below.
			string? result = null;

			// The check comes before the cast, so an integer outside the defined members never
			// reaches the switch. Null is tested first because Enum.IsDefined rejects a null
			// value.
			if (value != null && Enum.IsDefined(typeof(TextDecoration), value) == true)
			{
				switch ((TextDecoration)value)
				{
					case TextDecoration.None:
						// TryFindResource returns null for a missing key, so a missing resource
						// entry gives a null name rather than an error. The ! only silences the
						// nullable warning.
						result = (string)Application.Current.TryFindResource("PMMainTextDecorationNone")!;
						break;
					case TextDecoration.OverLine:
						result = (string)Application.Current.TryFindResource("PMMainTextDecorationOverLine")!;
						break;
					case TextDecoration.Strikethrough:
						result = (string)Application.Current.TryFindResource("PMMainTextDecorationStrikethrough")!;
						break;
					case TextDecoration.Baseline:
						result = (string)Application.Current.TryFindResource("PMMainTextDecorationBaseline")!;
						break;
					case TextDecoration.Underline:
						result = (string)Application.Current.TryFindResource("PMMainTextDecorationUnderline")!;
						break;
					// A member added to the enum later falls through here and shows no name until
					// it gets its own case and resource key.
					default:
						break;
				}
			}

			return result;
		}

		/// <summary>
		/// Converts the string back to its childtyp - not implemented.
		/// </summary>
		/// <param name="value">the display name of the text decoration as a string.</param>
		/// <param name="targetType">The type of the target.</param>
		/// <param name="parameter">The parameter, which is not used.</param>
		/// <param name="culture">The culture, which is not used.</param>
		/// <exception cref="NotSupportedException">Always thrown.</exception>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The binding must be one-way, because any write back from the target throws.
			throw new NotSupportedException();
		}
		#endregion Methods
	}
}
