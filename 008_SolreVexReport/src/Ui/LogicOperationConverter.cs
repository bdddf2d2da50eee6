using System;
using System.Globalization;
using System.Windows.Data;

using SolreVex.Report.UserModifications;

namespace SolreVex.Report.Ui
{
	// We store filter operations as LogicOperation for two reasons:
	// 1) Have more semantic in the code, instead of overloading with
	//    ordinary boolean values.
	// 2) Future expandability if we would want any other logic
	//    operations to be applicable in the future.
	[ValueConversion(typeof(LogicOperation), typeof(string))]
	class LogicOperationConverter : IValueConverter
	{
		/// <summary>
		/// Returns null for values outside And and Or, or when the resource is missing.
		/// </summary>
		public static string ValueToString(LogicOperation logicOp)
		{
			switch (logicOp)
			{
				case LogicOperation.And:
					return System.Windows.Application.Current.TryFindResource("UMFilterLogicOperationAnd") as string;
				case LogicOperation.Or:
					return System.Windows.Application.Current.TryFindResource("UMFilterLogicOperationOr") as string;
				default:
					return null;
			}
		}

		/// <summary>
		/// Reverse lookup by comparing the localized text of each enum value; returns null when
		/// nothing matches.
		/// </summary>
		public static LogicOperation? StringToValue(string logicOpString)
		{
			LogicOperation? opLogic = null;

			// Use instead of converter directly by combo boxes to prevent possibility 
			// of an user choice to be neither "and" nor "or".
			foreach (LogicOperation logicOp in Enum.GetValues(typeof(LogicOperation)))
			{
				if (ValueToString(logicOp) == logicOpString)
				{
					opLogic = logicOp;
					break;
				}
			}

			return opLogic;
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			LogicOperation logicOp = (LogicOperation)value;
			return ValueToString(logicOp);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			LogicOperation? opLogic = StringToValue(value as string);
			// Anything that is not a recognized operator name binds back as And.
			return opLogic.HasValue ? opLogic.Value : LogicOperation.And;
		}
	}
}
