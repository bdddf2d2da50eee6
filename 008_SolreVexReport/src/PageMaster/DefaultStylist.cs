/*
 * Makes sure a resource dictionary element holds a Style for every key in Constants.StyleKeysAll.
 * InsertDefaultStyles creates a private instance and records the dictionary's default, x and s
 * namespaces. It then queries the dictionary once per key. A Style that is found goes to its
 * matching CreateOrComplete method and is topped up with default values in place. A key with no
 * Style is queued, and each queued key is later built by calling the same method with null and
 * appending the result to the dictionary. The namespace setup must run first, because the XPath
 * lookup and every ElementStylist depend on it.
 */
using System;
using System.Collections.Generic;

using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;

namespace SolreVex.Report.PageMaster
{
    /// <summary>
    /// adds missing key-styles to the document's resource dictionary
    /// </summary>
    internal class DefaultStylist
    {
        /// <summary>
        /// completes existing key-styles and inserts missing ones
        /// </summary>
        /// <param name="resourceDict"></param>
        /// <returns>true, if styles have been inserted</returns>
        public static bool InsertDefaultStyles(XElement resourceDict)
        {
            // Each call works on a fresh instance, so the namespace state recorded below belongs
            // to this dictionary alone and nothing carries over between calls.
            DefaultStylist instance = new DefaultStylist();
            instance.ResourceDict = resourceDict;
            // This must come before the lookup. CollectMissingStyles resolves its query through
            // the prefixes registered here, and every style builder passes the namespace
            // properties set here to ElementStylist.
            instance.SetNamespaces();
            // Besides returning the absent keys, this call already edits existing styles in place,
            // so the dictionary can change even when the list comes back empty.
            List<string> missingStyleKeys = instance.CollectMissingStyles();
            if (missingStyleKeys.Count > 0)
            {
                // Skipped when nothing is missing, so a dictionary that already holds every key
                // gains no new children.
                instance.InsertMissingStyles(missingStyleKeys);
            }

            // The result reports only insertions. A call that merely completed existing styles
            // returns false even though the dictionary may have been changed.
            return missingStyleKeys.Count > 0;
        }

        /// <summary>
        /// Private, so instances only come from InsertDefaultStyles, which keeps the required
        /// order: set the dictionary, set up namespaces, collect, then insert.
        /// </summary>
        private DefaultStylist() { }

        /// <summary>
        /// The dictionary being inspected and extended. Queries look only at its direct children,
        /// and new styles are appended as its last children.
        /// </summary>
        private XElement ResourceDict { get; set; }
        /// <summary>
        /// Resolves the df, x and s prefixes used in the XPath query. It is filled by SetNamespaces
        /// and read by CollectMissingStyles.
        /// </summary>
        private XmlNamespaceManager NamespaceManager { get; set; }
        /// <summary>
        /// Prefix bound to the dictionary's default namespace, because an XPath 1.0 name without a
        /// prefix only matches elements in no namespace.
        /// </summary>
        private string NamespacePrefix { get { return "df"; } }
        /// <summary>
        /// These namespaces are read from the dictionary and handed to every ElementStylist.
        /// NamespaceX and NamespaceS stay null when the dictionary has no binding for that prefix.
        /// </summary>
        private XNamespace Namespace { get; set; }
        private XNamespace NamespaceX { get; set; }
        private XNamespace NamespaceS { get; set; }

        /// <summary>
        /// Registers the dictionary's namespaces with a new NamespaceManager so that the prefixes
        /// in the XPath query can be resolved.
        /// </summary>
        private void SetNamespaces()
        {
            // init namespace manager
            NameTable nameTable = new NameTable();
            NamespaceManager = new XmlNamespaceManager(nameTable);

            // set default namespace
            Namespace = ResourceDict.GetDefaultNamespace();
            if (Namespace != null)
            {
                NamespaceManager.AddNamespace(NamespacePrefix, Namespace.NamespaceName);
            }

            // set x namespace
            NamespaceX = ResourceDict.GetNamespaceOfPrefix("x");
            if (NamespaceX != null)
            {
                NamespaceManager.AddNamespace("x", NamespaceX.NamespaceName);
            }

            // set s namespace
            NamespaceS = ResourceDict.GetNamespaceOfPrefix("s");
            if (NamespaceS != null)
            {
                NamespaceManager.AddNamespace("s", NamespaceS.NamespaceName);
            }
        }

        /// <summary>
        /// Walks every key in Constants.StyleKeysAll in order. It returns the keys that have no
        /// Style in the dictionary and, as a side effect, completes those that already have one.
        /// </summary>
        private List<string> CollectMissingStyles()
        {
            // Builds the key-to-builder map once for the whole loop. Keys missing from the map are
            // handled by TryGetValue below.
            Dictionary<string, Func<XElement, XElement>> createCompleteFunctions = GetCreateOrCompleteFunctions();

            // collect missing styles, complete existing ones
            List<string> missingStyleKeys = new List<string>();
            foreach (string styleKey in Constants.StyleKeysAll)
            {
                // Example: for key H1 the query is df:Style[@x:Key="H1"]. It matches a Style child
                // of the dictionary, in the dictionary's default namespace, whose x:Key attribute
                // equals H1. A Style written with another prefix or namespace is not found and
                // counts as missing.
                string xpath = NamespacePrefix + ":Style[@x:Key=\"" + styleKey + "\"]";
                // XPathSelectElement returns only the first match, so if two Styles share a key
                // only the first one gets completed.
                XElement style = ResourceDict.XPathSelectElement(xpath, NamespaceManager);

                if (style == null)
                {
                    // A key that appears twice in StyleKeysAll and is absent is queued twice and
                    // later inserted twice.
                    missingStyleKeys.Add(styleKey);
                }
                else
                {
                    // complete style, add missing setters
                    Func<XElement, XElement> createCompleteStyle;
                    // A key without a builder is left untouched here instead of raising an error.
                    if (createCompleteFunctions.TryGetValue(styleKey, out createCompleteStyle))
                    {
                        // The builder edits the existing element in place, so its return value is
                        // not needed here.
                        createCompleteStyle(style);
                    }
                }
            }

            return missingStyleKeys;
        }

        /// <summary>
        /// Appends one newly built Style per queued key, in queue order, after the existing
        /// children of the dictionary.
        /// </summary>
        private void InsertMissingStyles(List<string> missingStyleKeys)
        {
            // Builds a fresh map. Its lambdas capture this instance, so the builders see the same
            // namespaces as the lookup did.
            Dictionary<string, Func<XElement, XElement>> createCompleteFunctions = GetCreateOrCompleteFunctions();

            foreach (string missingStyleKey in missingStyleKeys)
            {
                // The indexer throws KeyNotFoundException for a queued key that has no entry.
                // Every key in StyleKeysAll therefore needs a builder in
                // GetCreateOrCompleteFunctions before it can be inserted.
                Func<XElement, XElement> createCompleteStyle = createCompleteFunctions[missingStyleKey];
                if (createCompleteStyle != null)
                {
                    // Passing null asks the builder for a new Style rather than completing an
                    // existing one. The element it returns through set.Style is what gets added.
                    XElement missingStyle = createCompleteStyle(null);
                    ResourceDict.Add(missingStyle);
                }
            }
        }

        /// <summary>
        /// Maps each style key to its builder. A builder takes an existing Style to complete, or
        /// null to create one, and returns set.Style. The keys here must match the strings the
        /// builders pass to AddKey.
        /// </summary>
        private Dictionary<string, Func<XElement, XElement>> GetCreateOrCompleteFunctions()
        {
            return new Dictionary<string, Func<XElement, XElement>>()
            {
                { "H1", style => CreateOrCompleteStyleH1(style) },
                { "H2", style => CreateOrCompleteStyleH2(style) },
                { "H3", style => CreateOrCompleteStyleH3(style) },
                { "H4", style => CreateOrCompleteStyleH4(style) },
                { "TABLE", style => CreateOrCompleteStyleTable(style) },
                { "HEADER", style => CreateOrCompleteStyleHeader(style) },
                { "CONTENT", style => CreateOrCompleteStyleContent(style) },
                { "HEADERSMALL", style => CreateOrCompleteStyleHeaderSmall(style) },
                { "CONTENTSMALL", style => CreateOrCompleteStyleContentSmall(style) },
                { "STATICHEADER", style => CreateOrCompleteStyleStaticHeader(style) },
                { "STATICCONTENT", style => CreateOrCompleteStyleStaticContent(style) },
                { "ODDROW", style => CreateOrCompleteStyleOddRow(style) },
                { "EVENROW", style => CreateOrCompleteStyleEvenRow(style) },
                { "IMAGE", style => CreateOrCompleteStyleImage(style) },
                { "DESCRIPTION", style => CreateOrCompleteStyleDescription(style) },
                { "APPTEXT", style => CreateOrCompleteStyleAppText(style) },
                { "USERTEXT", style => CreateOrCompleteStyleUserText(style) },
                { "REF", style => CreateOrCompleteStyleRef(style) },
                { "SUBSCRIPT", style => CreateOrCompleteStyleSubScript(style) },
                { "SUPERSCRIPT", style => CreateOrCompleteStyleSuperScript(style) },
            };
        }

        /// <summary>
        /// Every builder follows the same sequence. It wraps the given style in an ElementStylist
        /// with the dictionary's namespaces, sets the target type and key, calls AddStyleResources,
        /// and then adds each property default from Constants for that key. H1 uses the full set:
        /// font family, size, weight and style, foreground, background, padding and margin.
        /// </summary>
        private XElement CreateOrCompleteStyleH1(XElement style)
        {
            ElementStylist set = new ElementStylist(Namespace, NamespaceX, NamespaceS, style);

            set.AddTargetType("TextElement");
            set.AddKey("H1");
            set.AddStyleResources();
            set.AddTextElementFontFamily(Constants.StyleKeyH1_DefaultFontFamily);
            set.AddTextElementFontSize(Constants.StyleKeyH1_DefaultFontSize);
            set.AddTextElementFontWeight(Constants.StyleKeyH1_DefaultFontWeight);
            set.AddTextElementFontStyle(Constants.StyleKeyH1_DefaultFontStyle);
            set.AddTextElementForeground(Constants.StyleKeyH1_DefaultForeground);
            set.AddTextElementBackground(Constants.StyleKeyH1_DefaultBackground);
            set.AddBlockPaddingThickness(Constants.StyleKeyH1_DefaultPaddingThickness);
            set.AddBlockMarginThickness(Constants.StyleKeyH1_DefaultMarginThickness);

            return set.Style;
        }

        /// <summary>
        /// Same target type and property set as H1, drawn from the H2 constants.
        /// </summary>
        private XElement CreateOrCompleteStyleH2(XElement style)
        {
            ElementStylist set = new ElementStylist(Namespace, NamespaceX, NamespaceS, style);

            set.AddTargetType("TextElement");
            set.AddKey("H2");
            set.AddStyleResources();
            set.AddTextElementFontFamily(Constants.StyleKeyH2_DefaultFontFamily);
            set.AddTextElementFontSize(Constants.StyleKeyH2_DefaultFontSize);
            set.AddTextElementFontWeight(Constants.StyleKeyH2_DefaultFontWeight);
            set.AddTextElementFontStyle(Constants.StyleKeyH2_DefaultFontStyle);
            set.AddTextElementForeground(Constants.StyleKeyH2_DefaultForeground);
            set.AddTextElementBackground(Constants.StyleKeyH2_DefaultBackground);
            set.AddBlockPaddingThickness(Constants.StyleKeyH2_DefaultPaddingThickness);
            set.AddBlockMarginThickness(Constants.StyleKeyH2_DefaultMarginThickness);

            return set.Style;
        }

        /// <summary>
        /// Same target type and property set as H1, drawn from the H3 constants.
        /// </summary>
        private XElement CreateOrCompleteStyleH3(XElement style)
        {
            ElementStylist set = new ElementStylist(Namespace, NamespaceX, NamespaceS, style);

            set.AddTargetType("TextElement");
            set.AddKey("H3");
            set.AddStyleResources();
            set.AddTextElementFontFamily(Constants.StyleKeyH3_DefaultFontFamily);
            set.AddTextElementFontSize(Constants.StyleKeyH3_DefaultFontSize);
            set.AddTextElementFontWeight(Constants.StyleKeyH3_DefaultFontWeight);
            set.AddTextElementFontStyle(Constants.StyleKeyH3_DefaultFontStyle);
            set.AddTextElementForeground(Constants.StyleKeyH3_DefaultForeground);
            set.AddTextElementBackground(Constants.StyleKeyH3_DefaultBackground);
            set.AddBlockPaddingThickness(Constants.StyleKeyH3_DefaultPaddingThickness);
            set.AddBlockMarginThickness(Constants.StyleKeyH3_DefaultMarginThickness);

            return set.Style;
        }

        /// <summary>
        /// Same target type and property set as H1, drawn from the H4 constants.
        /// </summary>
        private XElement CreateOrCompleteStyleH4(XElement style)
        {
            ElementStylist set = new ElementStylist(Namespace, NamespaceX, NamespaceS, style);

            set.AddTargetType("TextElement");
            set.AddKey("H4");
            set.AddStyleResources();
            set.AddTextElementFontFamily(Constants.StyleKeyH4_DefaultFontFamily);
            set.AddTextElementFontSize(Constants.StyleKeyH4_DefaultFontSize);
            set.AddTextElementFontWeight(Constants.StyleKeyH4_DefaultFontWeight);
            set.AddTextElementFontStyle(Constants.StyleKeyH4_DefaultFontStyle);
            set.AddTextElementForeground(Constants.StyleKeyH4_DefaultForeground);
            set.AddTextElementBackground(Constants.StyleKeyH4_DefaultBackground);
            set.AddBlockPaddingThickness(Constants.StyleKeyH4_DefaultPaddingThickness);
            set.AddBlockMarginThickness(Constants.StyleKeyH4_DefaultMarginThickness);

            return set.Style;
        }

        /// <summary>
        /// TABLE targets Table and sets no font values. Only the background, padding and margin
        /// defaults apply.
        /// </summary>
        private XElement CreateOrCompleteStyleTable(XElement style)
        {
            ElementStylist set = new ElementStylist(Namespace, NamespaceX, NamespaceS, style);

            set.AddTargetType("Table");
            set.AddKey("TABLE");
            set.AddStyleResources();
            set.AddTextElementBackground(Constants.StyleKeyTable_DefaultBackground);
            set.AddBlockPaddingThickness(Constants.StyleKeyTable_DefaultPaddingThickness);
            set.AddBlockMarginThickness(Constants.StyleKeyTable_DefaultMarginThickness);

            return set.Style;
        }

        /// <summary>
        /// HEADER targets TableRowGroup and sets font and colour defaults, including a background,
        /// but no padding or margin.
        /// </summary>
        private XElement CreateOrCompleteStyleHeader(XElement style)
        {
            ElementStylist set = new ElementStylist(Namespace, NamespaceX, NamespaceS, style);

            set.AddTargetType("TableRowGroup");
            set.AddKey("HEADER");
            set.AddStyleResources();
            set.AddTextElementFontFamily(Constants.StyleKeyHeader_DefaultFontFamily);
            set.AddTextElementFontSize(Constants.StyleKeyHeader_DefaultFontSize);
            set.AddTextElementFontWeight(Constants.StyleKeyHeader_DefaultFontWeight);
            set.AddTextElementFontStyle(Constants.StyleKeyHeader_DefaultFontStyle);
            set.AddTextElementForeground(Constants.StyleKeyHeader_DefaultForeground);
            set.AddTextElementBackground(Constants.StyleKeyHeader_DefaultBackground);

            return set.Style;
        }

        /// <summary>
        /// CONTENT is like HEADER but adds no background default.
        /// </summary>
        private XElement CreateOrCompleteStyleContent(XElement style)
        {
            ElementStylist set = new ElementStylist(Namespace, NamespaceX, NamespaceS, style);

            set.AddTargetType("TableRowGroup");
            set.AddKey("CONTENT");
            set.AddStyleResources();
            set.AddTextElementFontFamily(Constants.StyleKeyContent_DefaultFontFamily);
            set.AddTextElementFontSize(Constants.StyleKeyContent_DefaultFontSize);
            set.AddTextElementFontWeight(Constants.StyleKeyContent_DefaultFontWeight);
            set.AddTextElementFontStyle(Constants.StyleKeyContent_DefaultFontStyle);
            set.AddTextElementForeground(Constants.StyleKeyContent_DefaultForeground);

            return set.Style;
        }

        /// <summary>
        /// HEADERSMALL has the same shape as HEADER, with background, drawn from its own small-size
        /// constants.
        /// </summary>
        private XElement CreateOrCompleteStyleHeaderSmall(XElement style)
        {
            ElementStylist set = new ElementStylist(Namespace, NamespaceX, NamespaceS, style);

            set.AddTargetType("TableRowGroup");
            set.AddKey("HEADERSMALL");
            set.AddStyleResources();
            set.AddTextElementFontFamily(Constants.StyleKeyHeaderSmall_DefaultFontFamily);
            set.AddTextElementFontSize(Constants.StyleKeyHeaderSmall_DefaultFontSize);
            set.AddTextElementFontWeight(Constants.StyleKeyHeaderSmall_DefaultFontWeight);
            set.AddTextElementFontStyle(Constants.StyleKeyHeaderSmall_DefaultFontStyle);
            set.AddTextElementForeground(Constants.StyleKeyHeaderSmall_DefaultForeground);
            set.AddTextElementBackground(Constants.StyleKeyHeaderSmall_DefaultBackground);

            return set.Style;
        }

        /// <summary>
        /// CONTENTSMALL has the same shape as CONTENT, without background, drawn from its own
        /// constants.
        /// </summary>
        private XElement CreateOrCompleteStyleContentSmall(XElement style)
        {
            ElementStylist set = new ElementStylist(Namespace, NamespaceX, NamespaceS, style);

            set.AddTargetType("TableRowGroup");
            set.AddKey("CONTENTSMALL");
            set.AddStyleResources();
            set.AddTextElementFontFamily(Constants.StyleKeyContentSmall_DefaultFontFamily);
            set.AddTextElementFontSize(Constants.StyleKeyContentSmall_DefaultFontSize);
            set.AddTextElementFontWeight(Constants.StyleKeyContentSmall_DefaultFontWeight);
            set.AddTextElementFontStyle(Constants.StyleKeyContentSmall_DefaultFontStyle);
            set.AddTextElementForeground(Constants.StyleKeyContentSmall_DefaultForeground);

            return set.Style;
        }

        /// <summary>
        /// STATICHEADER has the same shape as HEADER, background included.
        /// </summary>
        private XElement CreateOrCompleteStyleStaticHeader(XElement style)
        {
            ElementStylist set = new ElementStylist(Namespace, NamespaceX, NamespaceS, style);

            set.AddTargetType("TableRowGroup");
            set.AddKey("STATICHEADER");
            set.AddStyleResources();
            set.AddTextElementFontFamily(Constants.StyleKeyStaticHeader_DefaultFontFamily);
            set.AddTextElementFontSize(Constants.StyleKeyStaticHeader_DefaultFontSize);
            set.AddTextElementFontWeight(Constants.StyleKeyStaticHeader_DefaultFontWeight);
            set.AddTextElementFontStyle(Constants.StyleKeyStaticHeader_DefaultFontStyle);
            set.AddTextElementForeground(Constants.StyleKeyStaticHeader_DefaultForeground);
            set.AddTextElementBackground(Constants.StyleKeyStaticHeader_DefaultBackground);

            return set.Style;
        }

        /// <summary>
        /// STATICCONTENT has the same shape as CONTENT, with no background default.
        /// </summary>
        private XElement CreateOrCompleteStyleStaticContent(XElement style)
        {
            ElementStylist set = new ElementStylist(Namespace, NamespaceX, NamespaceS, style);

            set.AddTargetType("TableRowGroup");
            set.AddKey("STATICCONTENT");
            set.AddStyleResources();
            set.AddTextElementFontFamily(Constants.StyleKeyStaticContent_DefaultFontFamily);
            set.AddTextElementFontSize(Constants.StyleKeyStaticContent_DefaultFontSize);
            set.AddTextElementFontWeight(Constants.StyleKeyStaticContent_DefaultFontWeight);
            set.AddTextElementFontStyle(Constants.StyleKeyStaticContent_DefaultFontStyle);
            set.AddTextElementForeground(Constants.StyleKeyStaticContent_DefaultForeground);

            return set.Style;
        }

        /// <summary>
        /// The row styles target TableRow and set only foreground and background, so ODDROW and
        /// EVENROW differ only in the constants they read.
        /// </summary>
        private XElement CreateOrCompleteStyleOddRow(XElement style)
        {
            ElementStylist set = new ElementStylist(Namespace, NamespaceX, NamespaceS, style);

            set.AddTargetType("TableRow");
            set.AddKey("ODDROW");
            set.AddStyleResources();
            set.AddTextElementForeground(Constants.StyleKeyOddRow_DefaultForeground);
            set.AddTextElementBackground(Constants.StyleKeyOddRow_DefaultBackground);

            return set.Style;
        }

        private XElement CreateOrCompleteStyleEvenRow(XElement style)
        {
            ElementStylist set = new ElementStylist(Namespace, NamespaceX, NamespaceS, style);

            set.AddTargetType("TableRow");
            set.AddKey("EVENROW");
            set.AddStyleResources();
            set.AddTextElementForeground(Constants.StyleKeyEvenRow_DefaultForeground);
            set.AddTextElementBackground(Constants.StyleKeyEvenRow_DefaultBackground);

            return set.Style;
        }

        /// <summary>
        /// IMAGE targets Paragraph and sets only a margin and a text alignment. It has no font or
        /// colour defaults.
        /// </summary>
        private XElement CreateOrCompleteStyleImage(XElement style)
        {
            ElementStylist set = new ElementStylist(Namespace, NamespaceX, NamespaceS, style);

            set.AddTargetType("Paragraph");
            set.AddKey("IMAGE");
            set.AddStyleResources();
            set.AddBlockMarginThickness(Constants.StyleKeyImage_DefaultMarginThickness);
            set.AddBlockTextAlignment(Constants.StyleKeyImage_DefaultBlockTextAlignment);

            return set.Style;
        }

        /// <summary>
        /// DESCRIPTION uses the same full set of text and spacing properties as the headings.
        /// </summary>
        private XElement CreateOrCompleteStyleDescription(XElement style)
        {
            ElementStylist set = new ElementStylist(Namespace, NamespaceX, NamespaceS, style);

            set.AddTargetType("TextElement");
            set.AddKey("DESCRIPTION");
            set.AddStyleResources();
            set.AddTextElementFontFamily(Constants.StyleKeyDescription_DefaultFontFamily);
            set.AddTextElementFontSize(Constants.StyleKeyDescription_DefaultFontSize);
            set.AddTextElementFontWeight(Constants.StyleKeyDescription_DefaultFontWeight);
            set.AddTextElementFontStyle(Constants.StyleKeyDescription_DefaultFontStyle);
            set.AddTextElementForeground(Constants.StyleKeyDescription_DefaultForeground);
            set.AddTextElementBackground(Constants.StyleKeyDescription_DefaultBackground);
            set.AddBlockPaddingThickness(Constants.StyleKeyDescription_DefaultPaddingThickness);
            set.AddBlockMarginThickness(Constants.StyleKeyDescription_DefaultMarginThickness);

            return set.Style;
        }

        /// <summary>
        /// APPTEXT uses the same full set of text and spacing properties as DESCRIPTION.
        /// </summary>
        private XElement CreateOrCompleteStyleAppText(XElement style)
        {
            ElementStylist set = new ElementStylist(Namespace, NamespaceX, NamespaceS, style);

            set.AddTargetType("TextElement");
            set.AddKey("APPTEXT");
            set.AddStyleResources();
            set.AddTextElementFontFamily(Constants.StyleKeyAppText_DefaultFontFamily);
            set.AddTextElementFontSize(Constants.StyleKeyAppText_DefaultFontSize);
            set.AddTextElementFontWeight(Constants.StyleKeyAppText_DefaultFontWeight);
            set.AddTextElementFontStyle(Constants.StyleKeyAppText_DefaultFontStyle);
            set.AddTextElementForeground(Constants.StyleKeyAppText_DefaultForeground);
            set.AddTextElementBackground(Constants.StyleKeyAppText_DefaultBackground);
            set.AddBlockPaddingThickness(Constants.StyleKeyAppText_DefaultPaddingThickness);
            set.AddBlockMarginThickness(Constants.StyleKeyAppText_DefaultMarginThickness);

            return set.Style;
        }

        /// <summary>
        /// USERTEXT has the same shape as APPTEXT, drawn from its own constants.
        /// </summary>
        private XElement CreateOrCompleteStyleUserText(XElement style)
        {
            ElementStylist set = new ElementStylist(Namespace, NamespaceX, NamespaceS, style);

            set.AddTargetType("TextElement");
            set.AddKey("USERTEXT");
            set.AddStyleResources();
            set.AddTextElementFontFamily(Constants.StyleKeyUserText_DefaultFontFamily);
            set.AddTextElementFontSize(Constants.StyleKeyUserText_DefaultFontSize);
            set.AddTextElementFontWeight(Constants.StyleKeyUserText_DefaultFontWeight);
            set.AddTextElementFontStyle(Constants.StyleKeyUserText_DefaultFontStyle);
            set.AddTextElementForeground(Constants.StyleKeyUserText_DefaultForeground);
            set.AddTextElementBackground(Constants.StyleKeyUserText_DefaultBackground);
            set.AddBlockPaddingThickness(Constants.StyleKeyUserText_DefaultPaddingThickness);
            set.AddBlockMarginThickness(Constants.StyleKeyUserText_DefaultMarginThickness);

            return set.Style;
        }

        /// <summary>
        /// REF uses the full text and spacing set and, as the only builder that does so, also adds
        /// a text decorations location.
        /// </summary>
        private XElement CreateOrCompleteStyleRef(XElement style)
        {
            ElementStylist set = new ElementStylist(Namespace, NamespaceX, NamespaceS, style);

            set.AddTargetType("TextElement");
            set.AddKey("REF");
            set.AddStyleResources();
            set.AddTextElementFontFamily(Constants.StyleKeyRef_DefaultFontFamily);
            set.AddTextElementFontSize(Constants.StyleKeyRef_DefaultFontSize);
            set.AddTextElementFontWeight(Constants.StyleKeyRef_DefaultFontWeight);
            set.AddTextElementFontStyle(Constants.StyleKeyRef_DefaultFontStyle);
            set.AddTextElementForeground(Constants.StyleKeyRef_DefaultForeground);
            set.AddTextElementBackground(Constants.StyleKeyRef_DefaultBackground);
            set.AddBlockPaddingThickness(Constants.StyleKeyRef_DefaultPaddingThickness);
            set.AddBlockMarginThickness(Constants.StyleKeyRef_DefaultMarginThickness);
            set.AddInlineTextDecorationsLocation(Constants.StyleKeyRef_DefaultTextDecorationsLocation);

            return set.Style;
        }

        /// <summary>
        /// SUBSCRIPT targets Run and sets only a baseline alignment and a font size.
        /// </summary>
        private XElement CreateOrCompleteStyleSubScript(XElement style)
        {
            ElementStylist set = new ElementStylist(Namespace, NamespaceX, NamespaceS, style);

            set.AddTargetType("Run");
            set.AddKey("SUBSCRIPT");
            set.AddStyleResources();
            set.AddInlineBaselineAlignment(Constants.StyleKeySubScript_BaselineAlignment);
            set.AddTextElementFontSize(Constants.StyleKeySubScript_DefaultFontSize);

            return set.Style;
        }

        /// <summary>
        /// SUPERSCRIPT has the same shape as SUBSCRIPT, with its own baseline alignment and font
        /// size constants.
        /// </summary>
        private XElement CreateOrCompleteStyleSuperScript(XElement style)
        {
            ElementStylist set = new ElementStylist(Namespace, NamespaceX, NamespaceS, style);

            set.AddTargetType("Run");
            set.AddKey("SUPERSCRIPT");
            set.AddStyleResources();
            set.AddInlineBaselineAlignment(Constants.StyleKeySuperScript_BaselineAlignment);
            set.AddTextElementFontSize(Constants.StyleKeySuperScript_DefaultFontSize);

            return set.Style;
        }
    }
}
