/*
 * Builds and takes apart "{StaticResource key}" markup strings and derives the "_HIGHLIGHTED" and
 * "_ONLYTEXTELEMENT" key variants. Several lookups read XAML style definitions from
 * App.DataModel.Configuration.StyleResources with LINQ to XML or XPath.
 * HasAssociatedStyleForTextElement and GetStylePropertyValue scan the Style children of the first
 * node of AllStyles by their x:Key. GetFontSizeOfPageMasterStyle queries PageMasterStyles with
 * registered namespace prefixes. Each lookup returns false or null when a level of the XML is
 * missing.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Globalization;
using SolreVex.Report.LayoutElements;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;

namespace SolreVex.Report.Utils
{
    public static class StyleResourceHelper
    {
        /// <summary>
        /// Wraps a bare key in static resource markup, for example "TABLE" becomes "{StaticResource
        /// TABLE}".
        /// </summary>
        public static string EmbraceKey(string key)
        {
            return "{StaticResource " + key + "}";
        }

        /// <summary>
        /// Strips the 16-character prefix and the closing brace without checking them. The input
        /// must already be in wrapped form, so callers test it with IsStaticResource first where it
        /// may be a bare key.
        /// </summary>
        public static string ExtractKey(string style)
        {
            return style.Substring("{StaticResource ".Length, style.Length - "{StaticResource ".Length - "}".Length);
        }

        /// <summary>
        /// The length test requires at least one character between prefix and brace, so
        /// "{StaticResource }" is rejected. Both ends are then compared against the prefix and the
        /// closing brace.
        /// </summary>
        public static bool IsStaticResource(string text)
        {
            return text.Length > "{StaticResource ".Length + "}".Length &&
                   string.Compare(text, 0, "{StaticResource ", 0, "{StaticResource ".Length) == 0 &&
                   string.Compare(text, text.Length - "}".Length, "}", 0, "}".Length) == 0;
        }
        public static string MakeStyleKeyHighlighted(string styleKey)
        {
            return styleKey + "_HIGHLIGHTED";
        }
        
        public static string AddStyleKeyForTextElement(string styleKey)
        {
            return styleKey + "_ONLYTEXTELEMENT";
        }

        /// <summary>
        /// Cuts at the first occurrence of the suffix and drops everything after it, so
        /// "P1_ONLYTEXTELEMENT" gives "P1". A key without the suffix is returned unchanged.
        /// </summary>
        public static string RemoveStyleForTextElement(string styleKeyForTextElement)
        {
            int posOfEndStyle = styleKeyForTextElement.IndexOf("_ONLYTEXTELEMENT");
            if (posOfEndStyle != -1)
            {
                return styleKeyForTextElement.Substring(0, posOfEndStyle);
            }
            return styleKeyForTextElement;
        }

        /// <summary>
        /// Turns "{StaticResource P1}" into "{StaticResource P1_ONLYTEXTELEMENT}". The argument
        /// must be in wrapped form because ExtractKey is applied directly.
        /// </summary>
        public static string AddStyleForTextElement(string style)
        {
            return EmbraceKey(AddStyleKeyForTextElement(ExtractKey(style)));
        }

        /// <summary>
        /// Accepts the style either wrapped or as a bare key. Paragraph and TableRowGroup are
        /// checked against the key lists in Constants. Table and Image need the exact keys "TABLE"
        /// and "IMAGE". Any other target type yields false.
        /// </summary>
        public static bool HasSuitableTargetType(string styleToCheck, string targetType)
        {
            string styleKey = "";

            if (IsStaticResource(styleToCheck))
            {
                styleKey = ExtractKey(styleToCheck);
            }
            else
            {
                styleKey = styleToCheck;
            }

            bool hasType = false;
            switch (targetType)
            {
                case "Paragraph":
                    if (ContainsStyleName(styleKey, Constants.StyleKeysForParagraph))
                    {
                        hasType = true;
                    }
                    break;
                case "TableRowGroup":
                    if (ContainsStyleName(styleKey, Constants.StyleKeysForTableRowGroup))
                    {
                        hasType = true;
                    }
                    break;
                case "Table":
                    if (styleKey == "TABLE")
                    {
                        hasType = true;
                    }
                    break;
                case "Image":
                    if (styleKey == "IMAGE")
                    {
                        hasType = true;
                    }
                    break;
            }
            return hasType;
        }

        /// <summary>
        /// Only a wrapped style can match, so a bare key returns false without searching. A match
        /// needs a Style whose x:Key equals the key plus "_ONLYTEXTELEMENT" and whose TargetType is
        /// "TextElement".
        /// </summary>
        public static bool HasAssociatedStyleForTextElement(string style)
        {
            string styleKey = null;
            if (IsStaticResource(style))
            {
                styleKey = ExtractKey(style);
            }
            if (styleKey != null)
            {
                string textStyleKey = AddStyleKeyForTextElement(styleKey);


                // The first node of AllStyles is taken as the resource dictionary root. Style
                // elements are found in that root's default namespace.
                XElement root = App.DataModel.Configuration.StyleResources.AllStyles.FirstNode as XElement;
                foreach (XElement style1 in root.Elements(root.GetDefaultNamespace() + "Style"))
                {
                    
                    // The "x" prefix is resolved on each Style element, so x:Key is found through
                    // whatever namespace that prefix is bound to there.
                    XAttribute styleKey1 = style1.Attribute(style1.GetNamespaceOfPrefix("x") + "Key");
                    if (styleKey1 != null && styleKey1.Value == textStyleKey)
                    {
                        XAttribute targetAttribute = style1.Attribute("TargetType");
                        if (targetAttribute != null &&
                            targetAttribute.Value == "TextElement")
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Linear exact, case-sensitive string comparison. Any entry in the array that equals the
        /// name gives true.
        /// </summary>
        private static bool ContainsStyleName(string styleNameToCheck, string[] styleNames)
        {
            foreach (string styleName in styleNames)
            {
                if (styleNameToCheck == styleName)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Walks three levels and returns null at the first one that is missing: the
        /// ResourceDictionary under PageMasterStyles, the TextElement Style with the given x:Key,
        /// and the s:Double inside the TextElement.FontSize setter.
        /// </summary>
        public static double? GetFontSizeOfPageMasterStyle(string styleName)
        {
            XElement pageMasterResources = App.DataModel.Configuration.StyleResources.PageMasterStyles;

            // The prefixes df, x and s are only names for the XPath queries below. They are bound
            // to the WPF presentation, XAML and mscorlib System namespaces so the XAML element
            // names resolve.
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(new NameTable());

            string ns1Prefix = "df";
            nsmgr.AddNamespace(ns1Prefix, "http://schemas.microsoft.com/winfx/2006/xaml/presentation");
            nsmgr.AddNamespace("x", "http://schemas.microsoft.com/winfx/2006/xaml");
            nsmgr.AddNamespace("s", "clr-namespace:System;assembly=mscorlib");

            string dictQuery = ns1Prefix + ":ResourceDictionary";
            XElement dict = pageMasterResources.XPathSelectElement(dictQuery, nsmgr);
            if (dict == null)
            {
                return null;
            }
            else
            {
                // The style name is placed inside a single-quoted XPath literal.
                string pageMasterStyleQuery = ns1Prefix + ":Style" + "[@TargetType='TextElement' and @x:Key='" + styleName + "']";
                XElement pageMasterStyle = dict.XPathSelectElement(pageMasterStyleQuery, nsmgr);
                if (pageMasterStyle == null)
                {
                    return null;
                }
                else
                {
                    string fontSizeQuery = ns1Prefix + ":Setter[@Property='TextElement.FontSize']/" + ns1Prefix + ":Setter.Value/" + "s:Double";
                    XElement fontSize = pageMasterStyle.XPathSelectElement(fontSizeQuery, nsmgr);
                    if (fontSize == null)
                    {
                        return null;
                    }
                    else
                    {
                        // The invariant culture makes "12.5" parse as 12.5 regardless of the
                        // machine's regional settings.
                        return Convert.ToDouble(fontSize.Value, CultureInfo.InvariantCulture);
                    }
                }
            }
        }

        /// <summary>
        /// Finds a style by x:Key and returns the text of the first child element of the setter
        /// whose Property is "elementName.propertyName". For example, ("P1", "TextElement",
        /// "FontSize") matches Property="TextElement.FontSize" and returns the content of its
        /// Setter.Value child. If no setter matches, later styles are still checked, and null is
        /// returned when none matches.
        /// </summary>
        public static string GetStylePropertyValue(string styleKey, string elementName, string propertyName)
        {
            XElement root = App.DataModel.Configuration.StyleResources.AllStyles.FirstNode as XElement;
            foreach (XElement style in root.Elements(root.GetDefaultNamespace() + "Style"))
            {
                XAttribute styleKeyAttribute = style.Attribute(style.GetNamespaceOfPrefix("x") + "Key");
                if (styleKeyAttribute != null && styleKeyAttribute.Value == styleKey)
                {
                    foreach (var setter in style.Elements(style.GetDefaultNamespace() + "Setter"))
                    {
                        var property = setter.Attribute("Property");
                        if (property != null)
                        {
                            string propStr = elementName + "." + propertyName;
                            if (property.Value == propStr)
                            {
                                // Setter.Value is looked up as an element name in the setter's
                                // default namespace, the property-element form of XAML.
                                var value = setter.Element(setter.GetDefaultNamespace() + "Setter" + ".Value");
                                if (value != null && value.FirstNode is XElement)
                                {
                                    return (value.FirstNode as XElement).Value;
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }
    }
}
