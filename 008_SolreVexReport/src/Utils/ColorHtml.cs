/*
 * Holds a color string of the form "#AARRGGBB". Any other text is logged and replaced with opaque
 * black, and plain strings convert to this type implicitly.
 */
using System.Text.RegularExpressions;

namespace SolreVex.Report.Utils
{
	public class ColorHtml
	{
		public ColorHtml(string colorText)
		{
			if (IsColorHtmlText(colorText))
			{
				this.colorText = colorText;
			}
			else
			{
				App.DebugInfo($"Error: The text \"{colorText}\" is not a valid HTML color definition.");
				this.colorText = colorTextBlack;
			}
		}

		private string colorText;

		static readonly int colorTextLength = 9;
		static readonly string colorTextPattern = "#[0-9a-fA-F]{8}";
		static readonly string colorTextBlack = "#ff000000";

		public static implicit operator ColorHtml(string colorText)
		{
			return new ColorHtml(colorText);
		}

		public override string ToString()
		{
			return colorText;
		}

		private static bool IsColorHtmlText(string colorText)
		{
			// The length check comes first because the regex has no anchors and would otherwise
			// accept longer text that only contains a match.
			bool isOk = colorText.Length == colorTextLength;
			if (isOk)
			{
				isOk = Regex.Match(colorText, colorTextPattern).Success;
			}
			return isOk;
		}
	}
}
