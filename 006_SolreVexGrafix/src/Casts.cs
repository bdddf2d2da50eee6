/*
 * Converts attribute text from a drawing description into WPF geometry, colours, numbers, enum
 * values and small composite settings, one static method per target type. The compound readers
 * split the text on a fixed separator (comma, space, semicolon or colon) and pass each piece to a
 * lower-level parser here, so StringToDouble and the point and colour parsers sit under most of
 * the others. Numbers are read with Constants.DrawingCulture, except in StringToThickness, which
 * uses the invariant culture. Strict parsers let format and index exceptions escape, while the
 * nullable and enum readers fall back to null or a fixed default member. The class keeps no state;
 * only StringToMatrix writes back to its caller, through two ref accumulators.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows;
using System.Linq;
using System.Windows.Media;
using System.Text.RegularExpressions;

namespace SolreVex.Grafix
{
    static class Casts
    {

        /// <summary>
        /// Identity converter with the same string-to-value shape as the others, so it can be
        /// passed wherever a Func&lt;string, T&gt; parser is expected, as StringToLeftRight and its
        /// siblings take one.
        /// </summary>
        public static string StringToString(string text)
        {
            return text;
        }

        /// <summary>
        /// Reads "x,y" into a Vertex; unlike StringToPoint and StringToVector the y value keeps its
        /// sign. Only the first two comma pieces are read, so "1,2,3" gives (1,2), and text without
        /// a comma throws IndexOutOfRangeException at strings[1].
        /// </summary>
        public static Vertex StringToVertex(string text)
        {
            var strings = text.Split(new char[] { ',' });
            var x = StringToDouble(strings[0]);
            var y = StringToDouble(strings[1]);

            return new Vertex(x, y);
        }

        /// <summary>
        /// Reads "x,y" and negates y, so "3,4" becomes the vector (3,-4); StringToPoint does the
        /// same, which keeps points and vectors read from text in the same flipped frame.
        /// </summary>
        public static System.Windows.Vector StringToVector(string text)
        {
            var strings = text.Split(new char[] { ',' });
            var x = StringToDouble(strings[0]);
            var y = StringToDouble(strings[1]);

            return new System.Windows.Vector(x, -y);
        }

        /// <summary>
        /// Same y negation as StringToVector: "2,5" gives Point(2,-5). StringToPoints,
        /// StringToPointsList, StringToNullablePoint and the translate step of StringToMatrix all
        /// go through here, so each of them inherits the flip.
        /// </summary>
        public static System.Windows.Point StringToPoint(string text)
        {
            var strings = text.Split(new char[] { ',' });
            var x = StringToDouble(strings[0]);
            var y = StringToDouble(strings[1]);

            return new System.Windows.Point(x, -y);
        }

        /// <summary>
        /// Space-separated list of "x,y" pairs with no trimming: a leading, trailing or doubled
        /// space yields an empty piece, which Double.Parse rejects with a FormatException.
        /// StringToPointsList is the tolerant variant.
        /// </summary>
        public static List<Point> StringToPoints(string text)
        {
            var result = new List<Point>();

            var strings = text.Split(new char[] { ' ' });

            foreach (var subText in strings)
            {
                result.Add(StringToPoint(subText));
            }

            return result;
        }

        /// <summary>
        /// Null or empty text gives an empty list rather than an exception. Outer spaces are
        /// trimmed, and empty pieces left by doubled spaces are reported on the console and
        /// skipped, so "1,2  3,4" yields two points.
        /// </summary>
        public static List<Point> StringToPointsList(string text)
        {
            if (string.IsNullOrEmpty(text))
                return new List<Point>();

            var result = new List<Point>();

            var strings = text.Trim().Split(new char[] { ' ' });

            foreach (var subText in strings)
            {
                if (string.IsNullOrEmpty(subText))
                {
                    Console.WriteLine("There is a null string");
                }
                else
                {
                    result.Add(StringToPoint(subText));
                }
            }

            return result;
        }

        /// <summary>
        /// Empty or null text maps to null, so an absent attribute stays distinguishable from the
        /// point (0,0).
        /// </summary>
        public static Point? StringToNullablePoint(string text)
        {
            if (!string.IsNullOrEmpty(text))
                return StringToPoint(text);
            else
                return null;
        }

        /// <summary>
        /// Reads "width,height" with no sign change, unlike StringToPoint. System.Windows.Size
        /// rejects negative dimensions with an ArgumentException, so "-1,2" throws here;
        /// StringToSignedSize reads the same format into a SignedSize.
        /// </summary>
        public static System.Windows.Size StringToSize(string text)
        {
            var strings = text.Split(new char[] { ',' });
            var width = StringToDouble(strings[0]);
            var height = StringToDouble(strings[1]);

            return new System.Windows.Size(width, height);
        }

        public static SignedSize StringToSignedSize(string text)
        {
            var strings = text.Split(new char[] { ',' });
            var width = StringToDouble(strings[0]);
            var height = StringToDouble(strings[1]);

            return new SignedSize(width, height);
        }

        /// <summary>
        /// Counts how many times charToCount repeats at the very end of name, stopping at the first
        /// different character from the back: "ab``" gives 2, "`a`" gives 1, "" gives 0. Callers
        /// test the count for oddness to tell an escaping character from an escaped pair.
        /// </summary>
        static int CountCharAtBack(string name, char charToCount)
        {
            int count = 0;

            for (int i = 0; i < name.Length; i++)
            {
                int j = name.Length - 1 - i;
                if (name[j] == charToCount)
                {
                    count++;
                }
                else
                {
                    break;
                }
            }

            return count;
        }

        /// <summary>
        /// Splits on commas, where a backtick escapes the comma after it and a doubled backtick
        /// stands for one literal backtick. A piece ending in an odd run of backticks loses its
        /// last backtick and is joined to the next piece with a comma; the join can repeat, so
        /// "a`,b`,c" becomes the single item "a,b,c". An even run, as in "a``,b", is not an escape
        /// and gives "a`" and "b" after unescaping. Empty text returns null, not an empty list.
        /// </summary>
        public static List<string> StringSequenceToStrings(string stringToSplit)
        {
            if (stringToSplit == string.Empty)
            {
                return null;
            }

            List<string> result = new List<string>();

            var splitStrings = stringToSplit.Split(new char[] { ',' });

            if (splitStrings.Length > 0 )
            {
                result.Add(splitStrings[0]);

                for (int i = 1; i < splitStrings.Length; i++)
                {
                    var previousString = result.Last();
                    var currentString = splitStrings[i];
                    // The odd-count test runs on the raw text, before doubled backticks are
                    // collapsed, so "x```" (a pair plus an escape) joins while "x``" does not. The
                    // length check guards Last() against the empty piece that ",," produces.
                    if (previousString.Length > 0 && previousString.Last() == '`' && CountCharAtBack(previousString, '`') % 2 == 1)
                    {
                        // Trace "a`,b": the previous piece "a`" loses its final backtick and
                        // becomes "a,b", replacing the last result entry so that a later escaped
                        // comma can extend it again.
                        currentString = previousString.Remove(previousString.Length - 1) + "," + currentString;
                        result.RemoveAt(result.Count - 1);
                    }

                    result.Add(currentString);
                }
            }

            // Unescaping runs only after all joins, so a collapsed backtick is never mistaken for
            // a comma escape.
            string doubleInvertedComma = string.Concat('`', '`');
            string convertedChar = '`'.ToString();

            for (int i = 0; i < result.Count; i++)
            {
                result[i] = result[i].Replace(doubleInvertedComma, convertedChar);
            }

            return result;
        }

        /// <summary>
        /// Extension on string reading "R G B" as three space-separated byte values with alpha
        /// fixed at 255, so "255 128 0" gives an opaque colour. Values above 255 throw
        /// OverflowException from Convert.ToByte, and fewer than three pieces throw an index
        /// exception.
        /// </summary>
        public static System.Windows.Media.Color StringToRgbColor(this string colorText)
        {
            var subStrings = colorText.Split(new char[] { ' ' });

            return new System.Windows.Media.Color()
            {
                A = 255,
                R = Convert.ToByte(subStrings[0]),
                G = Convert.ToByte(subStrings[1]),
                B = Convert.ToByte(subStrings[2])
            };
        }

        /// <summary>
        /// Adds a transparency percentage to the RGB reading; a null or empty transparency leaves
        /// the colour opaque.
        /// </summary>
        public static System.Windows.Media.Color StringToRgbColor(string colorText, string transparencyText)
        {
            var colorBase = StringToRgbColor(colorText);
            colorBase.A = 255;

            if (!string.IsNullOrEmpty(transparencyText))
            {
                double transparency = StringToDouble(transparencyText);
                // Percentages are clamped to 0..100 before use, so -20 acts as 0 and 150 acts as
                // 100.
                transparency = Math.Min(Math.Max(transparency, 0), 100);
                // Transparency t maps to alpha (100 - t) * 2.55, rounded by Convert.ToByte: 0
                // gives 255, 100 gives 0, and 40 gives 60 * 2.55, which is 153.
                colorBase.A = Convert.ToByte( (100 - transparency) * 2.55);
            }

            return colorBase;
        }

        /// <summary>
        /// Pairs a colour with a flag telling whether its alpha came from an explicit fourth
        /// component in the text; StringToRgbaColor(string, string) uses the flag to decide whether
        /// a transparency percentage may still override alpha.
        /// </summary>
        public struct RgbaColor { 
            public System.Windows.Media.Color Color;
            public bool UseAlpha;
            /// <summary>
            /// Converting back to Color drops UseAlpha; StringToFrameColor relies on this cast.
            /// </summary>
            public static implicit operator System.Windows.Media.Color(RgbaColor rgba)
            {
                return rgba.Color;
            }
            /// <summary>
            /// Wrapping a plain Color leaves UseAlpha false, so a converted colour counts as having
            /// no explicit alpha.
            /// </summary>
            public static implicit operator RgbaColor(System.Windows.Media.Color color)
            {
                return new RgbaColor() { Color = color,  };
            }
        }

        /// <summary>
        /// Reads "R G B" or "R G B A" as space-separated bytes. With three pieces alpha is 255 and
        /// UseAlpha is false; a fourth piece sets alpha directly and marks UseAlpha, and any fifth
        /// piece is ignored. Null or empty text returns Colors.Transparent through the implicit
        /// conversion, with UseAlpha false.
        /// </summary>
        public static RgbaColor StringToRgbaColor(string colorText)
        {
            if (string.IsNullOrEmpty(colorText))
                return System.Windows.Media.Colors.Transparent;

            var subStrings = colorText.Split(new char[] { ' ' });

            RgbaColor result = default(RgbaColor);
            result.Color.A = 255;
            result.Color.R = Convert.ToByte(subStrings[0]);
            result.Color.G = Convert.ToByte(subStrings[1]);
            result.Color.B = Convert.ToByte(subStrings[2]);
            result.UseAlpha = false;

            if (subStrings.Count() > 3) 
            {
                result.Color.A = Convert.ToByte(subStrings[3]);
                result.UseAlpha = true;
            }

            return result;
        }

        /// <summary>
        /// An explicit alpha in colorText wins: when UseAlpha is set, the transparency text is
        /// ignored. Otherwise alpha is reset to 255 and then, if a transparency is given, computed
        /// with the same clamp-and-scale rule as StringToRgbColor, so "0 0 255" with "25" gives
        /// alpha 75 * 2.55, which rounds to 191.
        /// </summary>
        public static RgbaColor StringToRgbaColor(string colorText, string transparencyText)
        {
            var colorBase = StringToRgbaColor(colorText);

            if (!colorBase.UseAlpha)
            {
                colorBase.Color.A = 255;

                if (!string.IsNullOrEmpty(transparencyText))
                {
                    double transparency = StringToDouble(transparencyText);
                    transparency = Math.Min(Math.Max(transparency, 0), 100);
                    colorBase.Color.A = Convert.ToByte((100 - transparency) * 2.55);
                }
            }

            return colorBase;
        }

        /// <summary>
        /// Returns the unit suffix written after a number; None and any unlisted member give "".
        /// StringToUnit and ConcatenateNumberFollowedByUnitPattern both build on this, so a unit
        /// given a suffix here is picked up by both.
        /// </summary>
        public static string UnitToString(UnitType unit)
        {
            switch (unit)
            {
                case UnitType.Percent:
                    return "%";
                case UnitType.Millimeter:
                    return "mm";
                case UnitType.Centimeter:
                    return "cm";
                case UnitType.None:
                    return "";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Reverse lookup over every UnitType value in enum order, returning the first whose suffix
        /// equals text exactly; "mm" gives Millimeter, and an unknown suffix such as "MM" falls
        /// through to None.
        /// </summary>
        public static UnitType StringToUnit(string text)
        {
            foreach (UnitType unitType in Enum.GetValues(typeof(UnitType)).Cast<UnitType>())
            {
                if (UnitToString(unitType) == text)
                {
                    return unitType;
                }
            }
            return UnitType.None;
        }

        /// <summary>
        /// Builds a regular expression whose group 1 is a number (optional minus, digits, optional
        /// point and fraction) and whose optional group 2 is one of the non-empty unit suffixes, in
        /// enum order. With the suffixes %, mm and cm in that order it reads
        /// ([-]?[0-9]+[.]?[0-9]*)(%|mm|cm)?.
        /// </summary>
        public static string ConcatenateNumberFollowedByUnitPattern()
        {
            string concatenatedUnits = @"([-]?[0-9]+[.]?[0-9]*)";


            int i = 0;
            foreach (UnitType unitType in Enum.GetValues(typeof(UnitType)).Cast<UnitType>())
            {
                if (unitType != UnitType.None)
                {
                    // The first unit opens the alternation group and later ones are joined with
                    // "|"; the closing ")?" makes the unit optional, so a bare "12" still matches,
                    // with an empty group 2.
                    if (i == 0) concatenatedUnits += "(";
                    else concatenatedUnits += "|";
                    concatenatedUnits += UnitToString(unitType);
                    i++;
                }
            }
            concatenatedUnits += ")?";

            return concatenatedUnits;
        }

        /// <summary>
        /// Reads "X[unit],Y[unit]", so "10mm,5%" gives X=10 Millimeter and Y=5 Percent. Pieces past
        /// the second are matched but not stored, and a piece with no digits leaves that axis as
        /// the Offset(0, UnitType.None) constructor set it.
        /// </summary>
        public static Offset StringToOffset(string text)
        {
            var result = new Offset(0, UnitType.None);

            string concatenatedUnits = ConcatenateNumberFollowedByUnitPattern();

            var strings = text.Split(new char[] { ',' });
            for (int i = 0; i < strings.Length; i++)
            {
                var match = System.Text.RegularExpressions.Regex.Match(strings[i], concatenatedUnits);
                if (match.Success)
                {
                    // The regex is not anchored, so the first number found in the piece is used
                    // and any text after the unit is ignored.
                    var offset = double.Parse(match.Groups[1].Value, Constants.DrawingCulture);
                    
                    if(i==0) result.X = offset;
                    else if(i==1) result.Y = offset;
                    
                    // An empty group 2 maps to None through StringToUnit, so "7" gives 7 with no
                    // unit.
                    UnitType unitType = StringToUnit(match.Groups[2].Value);
                    if(i==0) result.UnitX = unitType;
                    else if(i==1) result.UnitY = unitType;
                }
            }

            // A single value applies to both axes: "3cm" gives X and Y of 3 Centimeter. "3cm," has
            // two pieces, so Y keeps its constructed value.
            if (strings.Length == 1)
            {
                result.Y = result.X;
                result.UnitY = result.UnitX;
            }
            return result;
        }

        /// <summary>
        /// Single-axis form of StringToOffset. The trimmed text is matched once, so " 4mm " gives 4
        /// Millimeter, and text without a number leaves the result as the SingleOffset(0,
        /// UnitType.None) constructor built it.
        /// </summary>
        public static SingleOffset StringToSingleOffset(string text)
        {
            var result = new SingleOffset(0, UnitType.None);

            string concatenatedUnits = ConcatenateNumberFollowedByUnitPattern();

            var match = System.Text.RegularExpressions.Regex.Match(text.Trim(), concatenatedUnits);
            if (match.Success)
            {
                var offset = double.Parse(match.Groups[1].Value, Constants.DrawingCulture);

                result.Value = offset;

                UnitType unitType = StringToUnit(match.Groups[2].Value);
                result.Unit = unitType;
            }

            return result;
        }

        /// <summary>
        /// Names are exact and case-sensitive; unknown text falls back to None, just like "none".
        /// </summary>
        public static HatchPattern StringToHatchPattern(string text)
        {
            HatchPattern pattern = HatchPattern.None;
            if (text == "none") pattern = HatchPattern.None;
            else if (text == "diagonal") pattern = HatchPattern.Diagonal;
            else if (text == "parquet") pattern = HatchPattern.Parquet;
            else if (text == "zigzag") pattern = HatchPattern.ZigZag;

            return pattern;
        }

        /// <summary>
        /// Maps line style names to DashType; any unknown text, including "Dashed" with a capital
        /// letter, gives Solid.
        /// </summary>
        public static DashType StringToLineStyle(string patternText)
        {
            DashType pattern = DashType.Solid;
            if (patternText == "solid") pattern = DashType.Solid;
            else if (patternText == "dashed") pattern = DashType.Dash;
            else if (patternText == "dotted") pattern = DashType.Dot;
            else if (patternText == "dashed-dotted") pattern = DashType.DashDot;

            return pattern;
        }

        /// <summary>
        /// Unknown or empty names give Single, the same as "singlearrow"; StringToNullableArrowType
        /// is the variant that keeps an empty attribute as null.
        /// </summary>
        public static ArrowType StringToArrowType(string text)
        {
            ArrowType result = ArrowType.Single;
            if (text == "singlearrow") result = ArrowType.Single;
            else if (text == "doublearrow") result = ArrowType.Double;
            else if (text == "twoheadarrow") result = ArrowType.TwoHead;
            else if (text == "hollowarrow") result = ArrowType.Hollow;
            else if (text == "twoheadhollowarrow") result = ArrowType.TwoHeadHollow;
            else if (text == "openarrow") result = ArrowType.Open;

            return result;
        }

        public static ArrowType? StringToNullableArrowType(string text)
        {
            if (!string.IsNullOrEmpty(text))
                return StringToArrowType(text);
            else return null;
        }

        /// <summary>
        /// "outline" and "fillet" select those shapes; every other value, including null, gives
        /// Normal.
        /// </summary>
        public static PolyLineShape StringToPolyLineShape(string shapeText)
        {
            PolyLineShape result;
            if (shapeText == "outline") result = PolyLineShape.Outline;
            else if (shapeText == "fillet") result = PolyLineShape.Fillet;
            else result = PolyLineShape.Normal;

            return result;
        }

        /// <summary>
        /// Unknown text gives Full, the same as "full".
        /// </summary>
        public static ArrowScalingType StringToArrowScaleType(string typeText)
        {
            ArrowScalingType result = ArrowScalingType.Full;
            if (typeText == "full")
                result = ArrowScalingType.Full;
            else if (typeText == "none")
                result = ArrowScalingType.None;
            else if (typeText == "length")
                result = ArrowScalingType.Length;

            return result;
        }

        /// <summary>
        /// Strict: Int32.Parse throws on empty, non-numeric or out-of-range text instead of
        /// returning a default.
        /// </summary>
        public static int StringToInteger(string text)
        {
            return Int32.Parse(text, Constants.DrawingCulture);
        }

        /// <summary>
        /// Returns null for empty, non-integer or too-large text instead of throwing; "+5" is
        /// accepted, since NumberStyles.Integer allows a leading sign and surrounding white space.
        /// </summary>
        public static uint? StringToNullableUInt(string text)
        {
            if (UInt32.TryParse(text, System.Globalization.NumberStyles.Integer, Constants.DrawingCulture, out uint result))
                return result;
            else
                return null;
        }

        /// <summary>
        /// Strict double parse; StringToDoubleList, the point and size readers and most other
        /// numeric readers here let its FormatException propagate.
        /// </summary>
        public static double StringToDouble(string text)
        {
            return Double.Parse(text, Constants.DrawingCulture);
        }

        /// <summary>
        /// Tolerant counterpart: NumberStyles.Float accepts leading and trailing white space, a
        /// sign, a decimal point and an exponent, and any other text yields null.
        /// </summary>
        public static double? StringToNullableDouble(string text)
        {
            double result;
            if (Double.TryParse(text, System.Globalization.NumberStyles.Float, Constants.DrawingCulture, out result))
                return result;
            else
                return null;
        }

        /// <summary>
        /// Space-separated convenience wrapper over StringToDoubleList.
        /// </summary>
        public static List<double> StringToDoubles(string text)
        {
            return StringToDoubleList(text, ' ');
        }

        /// <summary>
        /// Every piece must parse, so "1  2" (two spaces) throws, because Split leaves an empty
        /// piece between the spaces.
        /// </summary>
        public static List<double> StringToDoubleList(string text, char separator)
        {
            var result = new List<double>();

            var strings = text.Split(new char[] { separator });

            foreach (var subText in strings)
            {
                var x = StringToDouble(subText);

                result.Add(x);
            }

            return result;
        }

        public static List<double?> StringToNullableDoubles(string text)
        {
            return StringToNullableDoubleList(text, ' ');
        }

        /// <summary>
        /// Unparsable pieces become null in place, so positions are kept: "1  3" gives [1, null, 3]
        /// and "a" gives [null].
        /// </summary>
        public static List<double?> StringToNullableDoubleList(string text, char separator)
        {
            var result = new List<double?>();

            var strings = text.Split(new char[] { separator });

            foreach (var subText in strings)
            {
                var x = StringToNullableDouble(subText);

                result.Add(x);
            }

            return result;
        }

        /// <summary>
        /// Unknown text gives SymbolType.None, the same as "none".
        /// </summary>
        public static SymbolType StringToSymbolType(string text)
        {
            SymbolType result;

            switch (text)
            {
                case "diamond":
                    result = SymbolType.Diamond;
                    break;
                case "square":
                    result = SymbolType.Square;
                    break;
                case "circle":
                    result = SymbolType.Circle;
                    break;
                case "triangle":
                    result = SymbolType.Triangle;
                    break;
                case "reversetriangle":
                    result = SymbolType.ReverseTriangle;
                    break;
                case "plus":
                    result = SymbolType.Plus;
                    break;
                case "cross":
                    result = SymbolType.Cross;
                    break;
                case "star":
                    result = SymbolType.Star;
                    break;
                case "none":
                default:
                    result = SymbolType.None;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Extension that ORs in a flag for each space-separated word, so "bold underline" gives
        /// Bold | Underline. The italic word is spelled "italics", unknown words are skipped, and
        /// empty text stays Regular.
        /// </summary>
        public static TextStyle StringToTextStyle(this string fontStyleText)
        {
            TextStyle fontStyle = TextStyle.Regular;
            var fontStyles = fontStyleText.Split(new char[] { ' ' });

            foreach (string subText in fontStyles)
            {
                if (subText == "italics") fontStyle |= TextStyle.Italic;
                else if (subText == "bold") fontStyle |= TextStyle.Bold;
                else if (subText == "underline") fontStyle |= TextStyle.Underline;
            }

            return fontStyle;
        }

        /// <summary>
        /// Reads a two-letter code, horizontal letter first (l, c, r) and then vertical (t, c, b):
        /// "lt" gives Left | Top and "cc" gives CentreX | CentreY. Text of any other length returns
        /// None, and an unknown letter adds nothing for its axis.
        /// </summary>
        public static Alignment StringToAlignment(this string text)

        {
            Alignment result = Alignment.None;

            if (text.Length == 2)
            {
                char sign = text[0];

                switch (sign)
                {
                    case 'l':
                        result |= Alignment.Left;
                        break;
                    case 'c':
                        result |= Alignment.CentreX;
                        break;
                    case 'r':
                        result |= Alignment.Right;
                        break;
                }

                sign = text[1];

                switch (sign)
                {
                    case 't':
                        result |= Alignment.Top;
                        break;
                    case 'c':
                        result |= Alignment.CentreY;
                        break;
                    case 'b':
                        result |= Alignment.Bottom;
                        break;
                }

            }

            return result;
        }

        /// <summary>
        /// "true" is a synonym for "right"; unknown text behaves like "false".
        /// </summary>
        public static AsideType StringToAsideType(string text)
        {
            switch (text)
            {
                case "false":
                    return AsideType.False;
                case "true":
                case "right":
                    return AsideType.Right;
                case "left":
                    return AsideType.Left;
                default:
                    return AsideType.False;
            }
        }

        /// <summary>
        /// Splits text on separator, converts every piece with fromString and keeps the first one
        /// or two values. One value goes to the single-value LeftRight constructor; two or more
        /// fill Left and Right in order and ignore the rest. Null or empty text returns the
        /// single-value constructor with default(T), and any exception from fromString propagates.
        /// </summary>
        public static Extras.LeftRight<T> StringToLeftRight<T>(string text, char separator, Func<string, T> fromString) 
            where T : struct
        {
            Extras.LeftRight<T> result = new Extras.LeftRight<T>(default(T));

            if (!string.IsNullOrEmpty(text))
            {
                var strings = text.Split(new char[] { separator });

                var listOfValues = new List<T>();
                foreach (var subText in strings)
                {
                    var diagramScale =  fromString(subText);

                    listOfValues.Add(diagramScale);
                }

                if (listOfValues.Count() == 1)
                {
                    result = new Extras.LeftRight<T>(listOfValues[0]);
                }
                else if (listOfValues.Count() >= 2)
                {
                    result = new Extras.LeftRight<T>()
                    {
                        Left = listOfValues[0],
                        Right = listOfValues[1],
                    };
                }
            }

            return result;
        }

        public static Extras.LeftRight<double> StringToLeftRightDouble(string text)
        {
            return StringToLeftRight<double>(text, ' ', StringToDouble);
        }

        /// <summary>
        /// Semicolon-separated groups, each read by StringToLeftRightDouble: "1 2;3" gives a pair
        /// with Left 1 and Right 2, followed by one built from 3 alone. An empty group, as in "1
        /// 2;", adds the default(double) entry rather than failing.
        /// </summary>
        public static List<Extras.LeftRight<double>> StringToLeftRightDoubleList(string text)
        {
            var result = new List<Extras.LeftRight<double>>();

            var strings = text.Split(new char[] { ';' });

            foreach (var subText in strings)
            {
                var doubleLeftRight = StringToLeftRightDouble(subText);

                result.Add(doubleLeftRight);
            }

            return result;
        }

        /// <summary>
        /// Same reading as StringToLeftRight, with Top filled from the first value and Bottom from
        /// the second.
        /// </summary>
        public static Extras.TopBottom<T> StringToTopBottom<T>(string text, char separator, Func<string, T> fromString)
            where T : struct
        {
            Extras.TopBottom<T> result = new Extras.TopBottom<T>(default(T));

            if (!string.IsNullOrEmpty(text))
            {
                var strings = text.Split(new char[] { separator });

                var listOfValues = new List<T>();
                foreach (var subText in strings)
                {
                    var diagramScale = fromString(subText);

                    listOfValues.Add(diagramScale);
                }

                if (listOfValues.Count() == 1)
                {
                    result = new Extras.TopBottom<T>(listOfValues[0]);
                }
                else if (listOfValues.Count() >= 2)
                {
                    result = new Extras.TopBottom<T>()
                    {
                        Top = listOfValues[0],
                        Bottom = listOfValues[1],
                    };
                }
            }

            return result;
        }

        public static Extras.TopBottom<double> StringToTopBottomDouble(string text)
        {
            return StringToTopBottom<double>(text, ' ', StringToDouble);
        }

        /// <summary>
        /// Shorthand for four sides, written in the order left, top, right, bottom. One value goes
        /// to the single-value Frame constructor; two values mirror into left=right and top=bottom;
        /// three give left, top and right, with bottom copied from top; four or more pass the first
        /// four to the four-value constructor and ignore the rest. Null or empty text gives the
        /// single-value constructor with default(T).
        /// </summary>
        public static Extras.Frame<T> StringToFrame<T>(string text, char separator, Func<string, T> fromString)
            where T : struct
        {
            Extras.Frame<T> result = new Extras.Frame<T>(default(T));

            if (!string.IsNullOrEmpty(text))
            {
                var strings = text.Split(new char[] { separator });

                var listOfValues = new List<T>();
                foreach (var subText in strings)
                {
                    var diagramScale = fromString(subText);

                    listOfValues.Add(diagramScale);
                }

                if (listOfValues.Count() == 1)
                {
                    result = new Extras.Frame<T>(listOfValues[0]);
                }
                else if (listOfValues.Count() == 2)
                {
                    result = new Extras.Frame<T>()
                    {
                        Left = listOfValues[0],
                        Top = listOfValues[1],
                        Right = listOfValues[0],
                        Bottom = listOfValues[1],
                    };
                }
                else if (listOfValues.Count() == 3)
                {
                    // Example "1 2 3": Left 1, Top 2, Right 3, Bottom 2.
                    result = new Extras.Frame<T>()
                    {
                        Left = listOfValues[0],
                        Top = listOfValues[1],
                        Right = listOfValues[2],
                        Bottom = listOfValues[1],
                    };
                }
                else if (listOfValues.Count() >= 4)
                {
                    result = new Extras.Frame<T>(listOfValues[0],
                        listOfValues[1],
                        listOfValues[2],
                        listOfValues[3]);
                }
            }

            return result;
        }

        /// <summary>
        /// Colours contain spaces, so sides are separated by semicolons: "255 0 0;0 0 255" gives
        /// left and right one colour and top and bottom the other. The cast to Color drops the
        /// UseAlpha flag.
        /// </summary>
        public static Extras.Frame<System.Windows.Media.Color> StringToFrameColor(string text)
        {
            return StringToFrame<System.Windows.Media.Color>(text, ';', s=> (System.Windows.Media.Color)StringToRgbaColor(s));
        }

        /// <summary>
        /// Semicolon-separated style names, one per side; unknown names become Solid through
        /// StringToLineStyle.
        /// </summary>
        public static Extras.Frame<DashType> StringToFrameDashType(string text)
        {
            return StringToFrame<DashType>(text, ';', StringToLineStyle);
        }

        /// <summary>
        /// Same side shorthand as StringToFrame, but for a WPF Thickness, using the invariant
        /// culture and NumberStyles.Any rather than Constants.DrawingCulture. Null or empty text
        /// gives a uniform 0.
        /// </summary>
        public static System.Windows.Thickness StringToThickness(string text)
        {
            System.Windows.Thickness result = new System.Windows.Thickness(0);

            if (!string.IsNullOrEmpty(text))
            {
                var strings = text.Split(new char[] { ' ' });

                var listOfValues = new List<double>();
                foreach (var subText in strings)
                {
                    // Parsing stops at the first piece that is not a number and keeps the values
                    // read so far: "4 x 6" keeps only 4, giving a uniform 4. An empty piece from a
                    // leading space stops it at once, leaving no values and Thickness(0).
                    if (!Double.TryParse(subText, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out double db))
                        break;

                    listOfValues.Add(db);
                }

                // Two values mirror as in StringToFrame: "2 5" gives left and right 2, top and
                // bottom 5.
                if (listOfValues.Count() == 1)
                {
                    result = new System.Windows.Thickness(listOfValues[0]);
                }
                else if (listOfValues.Count() == 2)
                {
                    result = new System.Windows.Thickness()
                    {
                        Left = listOfValues[0],
                        Top = listOfValues[1],
                        Right = listOfValues[0],
                        Bottom = listOfValues[1],
                    };
                }
                else if (listOfValues.Count() == 3)
                {
                    result = new System.Windows.Thickness()
                    {
                        Left = listOfValues[0],
                        Top = listOfValues[1],
                        Right = listOfValues[2],
                        Bottom = listOfValues[1],
                    };
                }
                else if (listOfValues.Count() >= 4)
                {
                    // The four-value Thickness constructor takes left, top, right and bottom,
                    // matching the text order.
                    result = new System.Windows.Thickness(listOfValues[0],
                        listOfValues[1],
                        listOfValues[2],
                        listOfValues[3]);
                }
            }

            return result;
        }

        /// <summary>
        /// Null or empty text maps to null, so an absent attribute is not confused with a zero
        /// thickness.
        /// </summary>
        public static System.Windows.Thickness? StringToNullableThickness(string text)
        {
            if (!string.IsNullOrEmpty(text))
                return StringToThickness(text);
            else
                return null;
        }

        /// <summary>
        /// Unknown text gives Girder.
        /// </summary>
        public static AnchorType StringToAnchorType(string text)
        {
            AnchorType anchorType = AnchorType.Girder;

            if (text == "girder")
                anchorType = AnchorType.Girder;
            else if (text == "head")
                anchorType = AnchorType.Head;
            else if (text == "plate")
                anchorType = AnchorType.Plate;

            return anchorType;
        }

        /// <summary>
        /// Unknown text gives Left; "center" is the only spelling accepted for Center.
        /// </summary>
        public static StrutType StringToStrutType(string text)
        {
            StrutType strutType = StrutType.Left;

            if (text == "left")
                strutType = StrutType.Left;
            else if (text == "center")
                strutType = StrutType.Center;
            else if (text == "right")
                strutType = StrutType.Right;

            return strutType;
        }

        /// <summary>
        /// Unknown text gives Elevation.
        /// </summary>
        public static PhreaticLineType StringToPhreaticLineType(string text)
        {
            PhreaticLineType phreaticLineType = PhreaticLineType.Elevation;

            if (text == "elevation")
                phreaticLineType = PhreaticLineType.Elevation;
            else if (text == "dashed")
                phreaticLineType = PhreaticLineType.Dashed;

            return phreaticLineType;
        }

        /// <summary>
        /// Only the short codes "comp" and "resu" are recognised; anything else gives Components.
        /// </summary>
        public static LoadType StringToLoadType(string text)
        {
            LoadType result = LoadType.Components;

            if (text == "comp")
                result = LoadType.Components;
            else if (text == "resu")
                result = LoadType.Resultant;

            return result;
        }

        /// <summary>
        /// Unknown text gives Local.
        /// </summary>
        public static LineLoadType StringToLineLoadType(string text)
        {
            LineLoadType lineLoadType = LineLoadType.Local;

            if (text == "local")
                lineLoadType = LineLoadType.Local;
            else if (text == "global")
                lineLoadType = LineLoadType.Global;
            else if (text == "projected")
                lineLoadType = LineLoadType.Projected;

            return lineLoadType;
        }

        /// <summary>
        /// Unknown text gives Simple, the same as "simple".
        /// </summary>
        public static DimensionType StringToDimensionType(string text)
        {
            if (text == "simple")
                return DimensionType.Simple;
            else if (text == "italics")
                return DimensionType.Italics;
            else if (text == "arrow")
                return DimensionType.Arrow;
            else if (text == "elevation")
                return DimensionType.Elevation;
            else
                return DimensionType.Simple;
        }

        /// <summary>
        /// Anything other than "circle" or "square", including empty text, gives None.
        /// </summary>
        public static TagBandType StringToTagBandType(string text)
        {
            if (text == "circle")
                return TagBandType.Circle;
            else if (text == "square")
                return TagBandType.Square;
            else
                return TagBandType.None;
        }

        /// <summary>
        /// "mcm", "mmm" and "mm" select the metre-centimetre, metre-millimetre and millimetre
        /// formats; unknown text falls back to Fixed, the same as "fixed".
        /// </summary>
        public static NumberFormat StringToNumberFormat(string text)
        {
            if (text == "fixed") return NumberFormat.Fixed;
            if (text == "mcm") return NumberFormat.MeterCentimeter;
            if (text == "mmm") return NumberFormat.MeterMillimeter;
            if (text == "mm") return NumberFormat.Millimeter;
            
            return NumberFormat.Fixed;
        }

        /// <summary>
        /// Converts the text to slope angle.
        /// The angle must be provided in degrees.
        /// In case the angle is provided as a vector then the angle value is calculated by using arctan.
        /// </summary>
        /// <param name="text">Text being verified.</param>
        /// <returns></returns>
        public static double StringToSlopeAngle(string text)
        {
            double result = 0;
            // A comma marks the vector form "dx,dy"; any other text is parsed as a plain number of
            // degrees.
            if (text.IndexOf(',') != -1)
            {
                var vector = StringToVector(text);
                result = Maths.RadianToDegree(-1 * Maths.CalculateAngle(vector));
            }
            else
            {
                result = StringToDouble(text);
            }

            return result;
        }

        /// <summary>
        /// Empty or null text gives null; anything else follows StringToSlopeAngle, including its
        /// exceptions.
        /// </summary>
        public static double? StringToNullableSlopeAngle(string text)
        {
            if (!string.IsNullOrEmpty(text))
                return StringToSlopeAngle(text);
            else
                return null;
        }

        /// <summary>
        /// Unknown text gives Inner.
        /// </summary>
        public static EndLocationType StringToEndLocationType(string text)
        {
            if (text == "right") return EndLocationType.Right;
            if (text == "left") return EndLocationType.Left;
            if (text == "inner") return EndLocationType.Inner;

            return EndLocationType.Inner;
        }

        /// <summary>
        /// Unknown text gives Relative.
        /// </summary>
        public static ScaleRelationType StringToScaleRelationType(string text)
        {
            if (text == "absolute") return ScaleRelationType.Absolute;
            if (text == "relative") return ScaleRelationType.Relative;

            return ScaleRelationType.Relative;
        }

        /// <summary>
        /// Turns a vertex-label setting into a composite format string whose item 0 takes the D
        /// format and whose items 1 and 2 take the G format. Only "Pi" ignores case; "i", "i(x,y)"
        /// and "none" must match exactly, and null, empty or "none" give "".
        /// </summary>
        public static string StringToVertexNumberFormat(string vertexNumberText)
        {
            string vertexNumberFormat = "";

            if (string.Compare(vertexNumberText, "Pi", true) == 0)
            {
                vertexNumberFormat = "P{0:D}";
            }
            else if (string.Compare(vertexNumberText, "i") == 0)
            {
                vertexNumberFormat = "{0:D}";
            }
            else if (string.Compare(vertexNumberText, "i(x,y)") == 0)
            {
                vertexNumberFormat = "{0:D}({1:G},{2:G})";
            }
            else if (string.Compare(vertexNumberText, "none") == 0)
            {
                vertexNumberFormat = "";
            }
            else if (!string.IsNullOrEmpty(vertexNumberText))
            {
                // Free text keeps its wording, with $i, $x and $y swapped for items 0, 1 and 2:
                // "V$i ($x|$y)" becomes "V{0:D} ({1:G}|{2:G})".
                vertexNumberFormat = vertexNumberText.Replace("$i", "{0:D}");
                vertexNumberFormat = vertexNumberFormat.Replace("$x", "{1:G}");
                vertexNumberFormat = vertexNumberFormat.Replace("$y", "{2:G}");
            }

            return vertexNumberFormat;
        }

        public static double StringToLengthInWpf(string unitText)
        {
            //In WPF 1 mm = 3.7795275590551185 DIP (device independent pixels)
            double toWorldLength = 3.7795275590551185;

            // "mm" and "cm" are tested before "m" because both contain "m"; testing "m" first
            // would strip only the m and leave "2c", which fails to parse. Example "2cm" gives 2 *
            // 10 * 3.7795..., about 75.59 DIP.
            if (unitText.Contains("mm"))
            {
                var toMilimeters = unitText.Replace("mm", "");
                toWorldLength *= StringToDouble(toMilimeters);
            }
            else if (unitText.Contains("cm"))
            {
                var toCentimeters = unitText.Replace("cm", "");
                toWorldLength *= StringToDouble(toCentimeters);
                toWorldLength *= 10;
            }
            else if (unitText.Contains("m"))
            {
                var toMeters = unitText.Replace("m", "");
                toWorldLength *= StringToDouble(toMeters);
                // Metres scale by 1000 millimetres: "0.5m" gives 0.5 * 1000 * 3.7795..., about
                // 1889.76.
                toWorldLength *= 1000;
            }

            return toWorldLength;
        }

        /// <summary>
        /// Parses space-separated transform items such as "translate(10,5) rotate(30) scale(2)"
        /// into one Matrix, starting from identity. WPF's Matrix.Translate, Rotate and Scale each
        /// append to the current matrix, so items take effect in text order, with rotation and
        /// scaling about the origin. Each rotation is also added to globalRotation and each scale
        /// multiplied into globalScale; the values the caller passes in are built on, so 0 and 1
        /// start fresh.
        /// </summary>
        public static System.Windows.Media.Matrix StringToMatrix(string matrixText, ref double globalRotation, ref double globalScale)
        {
            System.Windows.Media.Matrix result = new System.Windows.Media.Matrix();

            foreach (var subText in matrixText.Split(new char[] { ' ' }))
            {
                var indexOfParenthesisOpen = subText.IndexOf("(");
                var indexOfParenthesisClose = subText.IndexOf(")");

                // Reading stops at the first item that lacks either parenthesis, and items after
                // it are ignored even if well formed. Items must not contain spaces, since
                // "translate(1, 2)" would split into two items.
                if (indexOfParenthesisOpen == -1 || indexOfParenthesisClose == -1) break;

                // Takes the text between the first "(" and the first ")": for "rotate(30)" that is
                // "30".
                var matrixValueText = subText.Substring(indexOfParenthesisOpen + 1, indexOfParenthesisClose - indexOfParenthesisOpen - 1);
                // The keyword is found with Contains, so text around it is tolerated; an item
                // naming none of the three keywords is skipped silently.
                if (subText.Contains("translate"))
                {
                    var translateVector = StringToPoint(matrixValueText);
                    // StringToPoint negates y, so "translate(10,5)" moves by (10,-5).
                    result.Translate(translateVector.X, translateVector.Y);
                }
                else if (subText.Contains("rotate"))
                {
                    var rotateAngle = StringToDouble(matrixValueText);
                    // The angle is negated, so "rotate(30)" rotates the matrix by -30 degrees, and
                    // -30 is also what globalRotation receives.
                    result.Rotate(-rotateAngle);

                    globalRotation += -rotateAngle;
                }
                else if (subText.Contains("scale"))
                {
                    var scale = StringToDouble(matrixValueText);
                    // Uniform scale: one number applies to both axes, and "scale(2)" doubles
                    // globalScale.
                    result.Scale(scale, scale);

                    globalScale *= scale;
                }
            }

            return result;
        }

        /// <summary>
        /// Each space-separated "N,Qmin,Qmax" triple gives two points at the same x, with both Q
        /// values negated like StringToPoint's y: "0,1,3 2,-1,4" yields (0,-1), (0,-3), (2,1) and
        /// (2,-4). Pieces past the third are ignored, and fewer than three throw.
        /// </summary>
        public static List<System.Windows.Point> StringToDiagramPoints(string text)
        {
            var result = new List<System.Windows.Point>();

            var strings = text.Split(new char[] { ' ' });

            foreach (var subText in strings)
            {
                var strings2 = subText.Split(new char[] { ',' });
                var N = StringToDouble(strings2[0]);
                var Qmin = StringToDouble(strings2[1]);
                var Qmax = StringToDouble(strings2[2]);

                result.Add(new Point(N, -Qmin));
                result.Add(new Point(N, -Qmax));
            }

            return result;
        }

        /// <summary>
        /// Space-separated strict doubles, with the same behaviour as StringToDoubles.
        /// </summary>
        public static List<double> StringToLoadForceOnAxis(string forcesText)
        {
            var result = new List<double>();

            foreach (var subText in forcesText.Split(new char[] { ' ' }))
            {
                result.Add(StringToDouble(subText));
            }

            return result;
        }

        /// <summary>
        /// Unknown text gives Positive, the same as "+".
        /// </summary>
        public static Direction StringToDirection(string text)
        {
            if (text == "+") return Direction.Positive;
            if (text == "-") return Direction.Negative;

            return Direction.Positive;
        }

        /// <summary>
        /// Unknown text gives Normal, the same as "diagram".
        /// </summary>
        public static DiagramType StringToDiagramType(string text)
        {
            if (text == "diagram") return DiagramType.Normal;
            if (text == "min_max_diagram") return DiagramType.MinMax;
            if (text == "as_diagram") return DiagramType.AreaSteel;

            return DiagramType.Normal;
        }

        /// <summary>
        /// Reads a run of entries of the form value,'tag', such as "0,'a' 1.5,'it''s'", where a
        /// doubled single quote inside a tag is a literal quote. Each pass consumes one entry from
        /// the front of text. Parsing stops, returning what was collected so far, when the next
        /// entry does not fit the form, its number fails to parse or its tag has no further quote.
        /// The example yields (0, "a") and (1.5, "it's").
        /// </summary>
        public static List<Ticks.Tag> StringToTickTags(string text)
        {
            var tickTags = new List<Ticks.Tag>();
            while (true)
            {
                // Anchored at the start: at most one space, an optional sign, a number such as
                // "12", "12." or ".5", then ",'". Entries may therefore be separated by one space,
                // but not by two.
                Match match = Regex.Match(text, @"^[ ]?[+-]?([0-9]+([.][0-9]*)?|[.][0-9]+)[,][']");
                if (match.Success)
                {
                    string foundText = match.Value;
                    // The match ends in ",'", which TrimEnd removes, and NumberStyles.Float
                    // accepts the leading space, so " 1.5,'" parses as 1.5.
                    if (!double.TryParse(foundText.TrimEnd(new char[] { '\'', ',' }), 
                        System.Globalization.NumberStyles.Float, 
                        Constants.DrawingCulture, 
                        out double tickValue))
                    {
                        return tickTags;
                    }

                    // tagText starts just after the opening quote.
                    string tagText = text.Substring(foundText.Length);

                    // tagEnd starts at -1, so that after the lengths of the matched segments are
                    // added it is the index of the last character consumed, which is the closing
                    // quote.
                    int tagEnd = -1;
                    // Each segment is a run of non-quote characters followed by one or more
                    // quotes. A quote run of odd length ends the tag, since any pairs before its
                    // last quote are escapes; an even run holds only escaped quotes, so scanning
                    // moves on. For "it''s'" the segments are "it''" (even, tagEnd 3) and "s'"
                    // (odd, tagEnd 5).
                    Match match2 = Regex.Match(tagText, @"[^']*[']+");
                    while (match2.Success)
                    {
                        tagEnd += match2.Value.Length;
                        if (CountCharAtBack(match2.Value, '\'') % 2 == 1)
                        {
                            break;
                        }
                        match2 = match2.NextMatch();
                    }

                    // -1 means no segment matched, that is, no quote follows the opening one.
                    if (tagEnd == -1)
                    {
                        break;
                    }

                    // The closing quote is excluded and escaped pairs collapse: "it''s" becomes
                    // "it's".
                    string regexMatch = tagText.Substring(0, tagEnd);
                    regexMatch = regexMatch.Replace("''", "'");
                    tickTags.Add(new Ticks.Tag(tickValue, regexMatch));

                    // Reading resumes after the closing quote; in the example the remainder "
                    // 1.5,'it''s'" is read on the next pass.
                    text = tagText.Substring(tagEnd + 1);
                }
                else
                {
                    break;
                }
            }

            return tickTags;
        }

        /// <summary>
        /// Unknown text gives Axis.
        /// </summary>
        public static XyLabelType StringToXyLabelType(string text)
        {
            if (text == "axis") return XyLabelType.Axis;
            if (text == "border") return XyLabelType.Border;

            return XyLabelType.Axis;
        }

        /// <summary>
        /// Unknown text gives Axis.
        /// </summary>
        public static TickType StringToTickType(string text)
        {
            if (text == "axis") return TickType.Axis;
            if (text == "border") return TickType.Border;

            return TickType.Axis;
        }

        /// <summary>
        /// Unknown text gives Mid.
        /// </summary>
        public static TickPlacement StringToTickPlacement(string text)
        {
            if (text == "mid") return TickPlacement.Mid;
            if (text == "in") return TickPlacement.In;
            if (text == "out") return TickPlacement.Out;

            return TickPlacement.Mid;
        }

        /// <summary>
        /// Each letter l, r, t or b adds that side, in any order or repetition: "lb" gives Left |
        /// Bottom. Other characters are ignored, and empty text gives None.
        /// </summary>
        public static BorderType StringToBorderType(string text)
        {
            BorderType result = BorderType.None;
            foreach (char c in text)
            {
                switch (c)
                {
                    case 'l': result |= BorderType.Left; break;
                    case 'r': result |= BorderType.Right; break;
                    case 't': result |= BorderType.Top; break;
                    case 'b': result |= BorderType.Bottom; break;
                }
            }

            return result;
        }

        /// <summary>
        /// 'x' and 'y' add their grid flags, so "xy" gives both; any other character adds nothing.
        /// </summary>
        public static GridType StringToGridType(string text)
        {
            GridType result = GridType.None;
            foreach (char c in text)
            {
                switch (c)
                {
                    case 'x': result |= GridType.X; break;
                    case 'y': result |= GridType.Y; break;
                }
            }

            return result;
        }

        /// <summary>
        /// Reads "begin:end" with either bound optional: "2:8" gives 2..8, ":8" gives
        /// double.MinValue..8 and "2:" gives 2..double.MaxValue. Null is returned for empty text,
        /// text without exactly one colon, both bounds missing or unparsable, or begin not below
        /// end, as in "5:5".
        /// </summary>
        public static Range StringToRange(string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                var strings = text.Split(new char[] { ':' });

                if (strings.Length == 2)
                {
                    var begin = StringToNullableDouble(strings[0]);
                    var end = StringToNullableDouble(strings[1]);

                    if (begin.HasValue || end.HasValue)
                    {
                        var beginValue = begin.HasValue ? begin.Value : double.MinValue;
                        var endValue = end.HasValue ? end.Value : double.MaxValue;

                        if (beginValue < endValue)
                        {
                            return new Range(beginValue, endValue);
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Unknown text gives World.
        /// </summary>
        public static ProjectionLinePositionType StringToProjectionLinePostionType(string text)
        {
            if (text == "world") return ProjectionLinePositionType.World;
            if (text == "diagram") return ProjectionLinePositionType.Diagram;

            return ProjectionLinePositionType.World;
        }
        
        /// <summary>
        /// Text equal to Constants.AutoProjectionLocation_All as a whole returns All at once.
        /// Otherwise each space-separated word matching the Ends, Dcon or Extr constant adds its
        /// flag, unknown words are ignored, and null or empty text gives None.
        /// </summary>
        public static AutoProjectionLocation StringToAutoProjectionLocation(string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                if (text == Constants.AutoProjectionLocation_All)
                    return AutoProjectionLocation.All;

                AutoProjectionLocation result = AutoProjectionLocation.None;

                var strings = text.Split(new char[] { ' ' });
                foreach (var s in strings)
                {
                    if (s == Constants.AutoProjectionLocation_Ends)
                        result |= AutoProjectionLocation.StartEnd;
                    else if (s == Constants.AutoProjectionLocation_Dcon)
                        result |= AutoProjectionLocation.Discontinuities;
                    else if (s == Constants.AutoProjectionLocation_Extr)
                        result |= AutoProjectionLocation.Extrema;
                }

                return result;
            }

            return AutoProjectionLocation.None;
        }

        /// <summary>
        /// Maps the fixed and scientific type codes from Constants to NumPrec.Type; any other text
        /// gives null.
        /// </summary>
        static NumPrec.Type? StringToNumPrecType(string text)
        {
            if (text == Constants.NUMPRECTYPE_FIX)
                return NumPrec.Type.Fixed;
            else if (text == Constants.NUMPRECTYPE_SCI)
                return NumPrec.Type.Scientific;
            else
                return null;
        }

        /// <summary>
        /// Finds the first occurrence of a type code followed by digits; the match is not anchored,
        /// so text around it is tolerated. Returns null when there is no such run, or when the
        /// digits overflow uint and StringToNullableUInt yields null.
        /// </summary>
        static Tuple<NumPrec.Type, uint> StringToNumPrecTypeAndPrec(string text)
        {
            var concatenatedText = string.Format(@"({0}|{1})(\d+)", Constants.NUMPRECTYPE_FIX, Constants.NUMPRECTYPE_SCI);
            var match = System.Text.RegularExpressions.Regex.Match(text, concatenatedText);
            if (match.Success)
            {
                var numPrecType = StringToNumPrecType(match.Groups[1].Value);
                var numPrec = StringToNullableUInt(match.Groups[2].Value);

                if (numPrecType.HasValue && numPrec.HasValue)
                    return new Tuple<NumPrec.Type, uint>(numPrecType.Value, numPrec.Value);
            }

            return null;
        }

        /// <summary>
        /// Reads semicolon-separated precision rules. The last item is the default type and
        /// precision, and each earlier item is "limit:type-and-precision", added as a threshold
        /// through NumPrec.AddThreshold in text order. An unusable default makes the whole result
        /// null, while a malformed earlier item (not exactly one colon, a bad limit or a bad code)
        /// is skipped. Null or empty text gives null.
        /// </summary>
        public static NumPrec StringToNumPrec(string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                var strings = text.Split(new char[] { ';' });
                if (strings.Length > 0)
                {
                    // The default is taken from the end because the thresholds come first.
                    var defaultNumPrec = strings.Last();

                    NumPrec numPrec = null;
                    var typeNumPrec = StringToNumPrecTypeAndPrec(defaultNumPrec);
                    if (typeNumPrec != null)
                        numPrec = new NumPrec(typeNumPrec.Item2, typeNumPrec.Item1);

                    if (numPrec != null &&
                        strings.Length > 1)
                    {
                        for (int i = 0; i < strings.Length - 1; i++)
                        {
                            var s = strings[i].Split(new char[] { ':' });
                            if (s.Length == 2)
                            {
                                var limit = StringToNullableDouble(s[0]);
                                var typeNumPrecAppender = StringToNumPrecTypeAndPrec(s[1]);

                                if (limit.HasValue && typeNumPrecAppender != null)
                                    numPrec.AddThreshold(limit.Value, typeNumPrecAppender.Item2, typeNumPrecAppender.Item1);
                            }
                        }
                    }

                    return numPrec;
                }
            }

            return null;
        }

        /// <summary>
        /// Unknown text gives Fix, the same as "fix".
        /// </summary>
        public static ScalingType StringToScalingType(string text)
        {
            if (text == "fix") return ScalingType.Fix;
            if (text == "select") return ScalingType.Select;
            if (text == "auto") return ScalingType.Auto;

            return ScalingType.Fix;
        }
    }
}
