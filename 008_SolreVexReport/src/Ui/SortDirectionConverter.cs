using System;
using System.Globalization;
using System.Windows.Data;

using SolreVex.Report.UserModifications;

namespace SolreVex.Report.Ui
{
	[ValueConversion(typeof(SortDirection), typeof(string))]
	class SortDirectionConverter : IValueConverter
	{
		/// <summary>
		/// Localized name of the direction ("UMSortDirectionAscending", "UMSortDirectionDescending");
		/// null when the resource is missing.
		/// </summary>
		public static string ValueToString(SortDirection direction)
		{
			switch (direction)
			{
				case SortDirection.Ascending:
					return System.Windows.Application.Current.TryFindResource("UMSortDirectionAscending") as string;
				case SortDirection.Descending:
					return System.Windows.Application.Current.TryFindResource("UMSortDirectionDescending") as string;
				default:
					return null;
			}
		}

		/// <summary>
		/// Reverse lookup by comparing localized names; null when nothing matches.
		/// </summary>
		public static SortDirection? StringToValue(string directionStr)
		{
			SortDirection? direction = null;

			foreach (SortDirection value in Enum.GetValues(typeof(SortDirection)))
			{
				if (ValueToString(value) == directionStr)
				{
					direction = value;
					break;
				}
			}

			return direction;
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return ValueToString((SortDirection)value);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			SortDirection? direction = StringToValue(value as string);
			// Unknown text binds back as Ascending, the direction a new sort row starts with.
			return direction.HasValue ? direction.Value : SortDirection.Ascending;
		}
	}
}
