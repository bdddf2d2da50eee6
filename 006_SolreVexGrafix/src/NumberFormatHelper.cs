/*
 * Turns a length into display text in one of four styles chosen by NumberFormat, and an unknown
 * style yields an empty string. The three unit styles multiply the length by the factor from Parse
 * and round to an integer. The last digit of that integer is shown as a superscript digit after
 * the rest.
 */
using System;

namespace SolreVex.Grafix
{
	static class NumberFormatHelper
	{
		public static string Convert(double length, NumberFormat numberFormat, int numberDigits)
		{
			switch (numberFormat)
			{
			case NumberFormat.Fixed:
				return FormatToFixed(length, numberDigits);
			case NumberFormat.MeterCentimeter:
				return FormatToMeterCentimeter(length);
			case NumberFormat.MeterMillimeter:
				return FormatToMeterMillimeter(length);
			case NumberFormat.Millimeter:
				return FormatToMillimeter(length);
			default:
				return "";
			}
		}

		public static string FormatToFixed(double length, int numberDigits)
		{
			// numberDigits becomes the F format's digit count; for example, 2 turns 3.14159 into
			// "3.14".
			string format = "F" + numberDigits.ToString();
			return length.ToString(format, Constants.DrawingCulture);
		}

		public static string FormatToMeterCentimeter(double length)
		{
			double scaleF = Parse.GetUnitInFileToMillimeterScaleFactor();
			// Example with factor 1 and length 1234.4: scaledDecimeter 1234, meter 1 and
			// centimeter 123 give "1.23" plus superscript 4. With 523, meter is 0 and the text is
			// "52" plus superscript 3. A last digit of 0 adds nothing.
			int scaledDecimeter = (int)Math.Round(length * scaleF);
			string result = "";
			int meter = scaledDecimeter / 1000;
			int centimeter = scaledDecimeter / 10;
			if (meter > 0)
				result += ((double)centimeter / 100.0).ToString("F2", Constants.DrawingCulture);
			else
				result += centimeter.ToString(Constants.DrawingCulture);
			// For negative lengths the remainder is negative and matches no case, so no
			// superscript is added. Meter is then not positive either, so the integer form is
			// used.
			switch (scaledDecimeter % 10)
			{
			case 1: result += "\u00B9"; break;
			case 2: result += "\u00B2"; break;
			case 3: result += "\u00B3"; break;
			case 4: result += "\u2074"; break;
			case 5: result += "\u2075"; break;
			case 6: result += "\u2076"; break;
			case 7: result += "\u2077"; break;
			case 8: result += "\u2078"; break;
			case 9: result += "\u2079"; break;
			}
			return result;
		}

		public static string FormatToMeterMillimeter(double length)
		{
			double scaleF = Parse.GetUnitInFileToMillimeterScaleFactor();
			// Example with factor 1 and length 1234.56: scaledCentimeter 12346, meter 1 and
			// millimeter 1234 give "1.234" plus superscript 6.
			int scaledCentimeter = (int)Math.Round(length * scaleF * 10.0);
			string result = "";
			int meter = scaledCentimeter / 10000;
			int millimeter = scaledCentimeter / 10;
			if (meter > 0)
				result += ((double)millimeter / 1000.0).ToString("F3", Constants.DrawingCulture);
			else
				result += millimeter.ToString(Constants.DrawingCulture);
			switch (scaledCentimeter % 10)
			{
			case 1: result += "\u00B9"; break;
			case 2: result += "\u00B2"; break;
			case 3: result += "\u00B3"; break;
			case 4: result += "\u2074"; break;
			case 5: result += "\u2075"; break;
			case 6: result += "\u2076"; break;
			case 7: result += "\u2077"; break;
			case 8: result += "\u2078"; break;
			case 9: result += "\u2079"; break;
			}
			return result;
		}

		public static string FormatToMillimeter(double length)
		{
			double scaleF = Parse.GetUnitInFileToMillimeterScaleFactor();
			// Same rounding as FormatToMeterMillimeter but always the plain integer: 12.34 with
			// factor 1 gives 123, shown as "12" plus superscript 3.
			int scaledCentimeter = (int)Math.Round(length * scaleF * 10.0);
			string result = "";
			int millimeter = scaledCentimeter / 10;
			result += millimeter.ToString(Constants.DrawingCulture);
			switch (scaledCentimeter % 10)
			{
			case 1: result += "\u00B9"; break;
			case 2: result += "\u00B2"; break;
			case 3: result += "\u00B3"; break;
			case 4: result += "\u2074"; break;
			case 5: result += "\u2075"; break;
			case 6: result += "\u2076"; break;
			case 7: result += "\u2077"; break;
			case 8: result += "\u2078"; break;
			case 9: result += "\u2079"; break;
			}
			return result;
		}
	}
}
