/*
 * Converts group-by operators to localized display strings and back, matching a string against the
 * resource texts of all enum values.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using SolreVex.Report.UserModifications;

namespace SolreVex.Report.Ui
{
  [ValueConversion(typeof(GroupByOperator), typeof(string))]
	class GroupByOperatorConverter : IValueConverter
	{
		/// <summary>
		/// Returns the application resource text for the operator, or null for an unlisted value or
		/// a missing resource.
		/// </summary>
		public static string ValueToString(GroupByOperator condValue)
		{
			switch (condValue)
			{
				case GroupByOperator.CommonValue:
					return System.Windows.Application.Current.TryFindResource("UMGroupByOperatorCommonValue") as string;
				case GroupByOperator.Threshold:
					return System.Windows.Application.Current.TryFindResource("UMGroupByOperatorThreshold") as string;
        case GroupByOperator.Triple:
          return System.Windows.Application.Current.TryFindResource("UMGroupByOperatorTriple") as string;
        default:
					return null;
			}
		}

		public static GroupByOperator? StringToValue(string condStr)
		{
			GroupByOperator? opCond = null;

			// The first enum value whose localized text equals the string wins, so a null string
			// matches a value whose resource is missing.
			foreach (GroupByOperator condValue in Enum.GetValues(typeof(GroupByOperator)))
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
			GroupByOperator condValue = (GroupByOperator)value;
			return ValueToString(condValue);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			GroupByOperator? opCond = StringToValue(value as string);
			// Unrecognized text falls back to CommonValue, so the binding never receives null.
			return opCond.HasValue ? opCond.Value : GroupByOperator.CommonValue;
		}
	}
}
