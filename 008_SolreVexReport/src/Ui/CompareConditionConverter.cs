using System;
using System.Globalization;
using System.Windows.Data;

using SolreVex.Report.UserModifications;

namespace SolreVex.Report.Ui
{
	/// <summary>
	/// Display names of the filter operators. CompareConditionExtensions.GetText gives the codes
	/// stored in files ("gt", "lt", ...); this gives the localized text the filter window shows.
	/// </summary>
	[ValueConversion(typeof(CompareCondition), typeof(string))]
	class CompareConditionConverter : IValueConverter
	{
		/// <summary>
		/// The resource key is "UMFilterCompareCondition" followed by the operator's name, for
		/// example "UMFilterCompareConditionGreaterEqual". Returns null when the resource is missing.
		/// </summary>
		public static string ValueToString(CompareCondition condValue)
		{
			return System.Windows.Application.Current.TryFindResource("UMFilterCompareCondition" + condValue.ToString()) as string;
		}

		/// <summary>
		/// Reverse lookup by comparing localized names; null when nothing matches.
		/// </summary>
		public static CompareCondition? StringToValue(string condStr)
		{
			CompareCondition? opCond = null;

			foreach (CompareCondition condValue in Enum.GetValues(typeof(CompareCondition)))
			{
				if (ValueToString(condValue) == condStr)
				{
					opCond = condValue;
					break;
				}
			}

			return opCond;
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			CompareCondition condValue = (CompareCondition)value;
			return ValueToString(condValue);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			CompareCondition? opCond = StringToValue(value as string);
			// Unknown text binds back as Equal, the operator a new filter row starts with.
			return opCond.HasValue ? opCond.Value : CompareCondition.Equal;
		}
	}
}
