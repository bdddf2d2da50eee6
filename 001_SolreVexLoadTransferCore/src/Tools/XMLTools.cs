using System.Globalization;

namespace SolreVex.Tools
{
    /// <summary>
    /// Culture-independent text for the doubles of the XML file; the text reads back to the same double.
    /// </summary>
    public static class XMLTools
    {
        public static string DoubleToStringInvariant(double value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        public static double DoubleParseInvariant(string text)
        {
            return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }
}
