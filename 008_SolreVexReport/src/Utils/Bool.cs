/*
 * Turns booleans into capitalised text, and maps a nullable bool with no value to "Null".
 */
using System;

namespace SolreVex.Report.Utils
{
	public static class Bool
	{
		public static string ConvertNullableBoolToString(Nullable<bool> nullableBoolean)
		{
			string str = "";
			if (nullableBoolean.Equals(true))
				str = "True";
			else if (nullableBoolean.Equals(false))
				str = "False";
			else
				str = "Null";

			return str;
		}

		public static string ToCapitalFirst(bool isTrue)
		{
			if (isTrue)
			{
				return "True";
			}
			else
			{
				return "False";
			}
		}
	}
}
