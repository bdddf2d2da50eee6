using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using SolreVex.Report.Utils;

namespace SolreVex.Report.ViewModel
{
    /// <summary>
    /// The XAML style resources of the open report. Both elements have the form
    /// &lt;FlowDocument.Resources&gt;&lt;ResourceDictionary&gt;styles&lt;/ResourceDictionary&gt;&lt;/FlowDocument.Resources&gt;
    /// (PageMasterStyle.ResourcesNode).
    /// </summary>
    internal class StyleResources
    {
        private const string xamlNamespace = "http://schemas.microsoft.com/winfx/2006/xaml";

        private XElement pageMasterStyles;
        private XElement allStyles;

        /// <summary>
        /// The styles of the page master, completed by DefaultStylist.
        /// </summary>
        public XElement PageMasterStyles
        {
            get { return pageMasterStyles; }
            set
            {
                pageMasterStyles = value;
                allStyles = null;
            }
        }

        /// <summary>
        /// The page master styles plus, for each table row group style (HEADER, CONTENT, ...), its
        /// text element counterpart "&lt;key&gt;_ONLYTEXTELEMENT" with TargetType TextElement, which
        /// table cells and rows use in place of the row group style
        /// (StyleResourceHelper.HasAssociatedStyleForTextElement / AddStyleForTextElement,
        /// Docx.Writer). A counterpart the page master already holds is kept. Null while no page
        /// master was read. Built once per page master; callers copy it or add it to a new parent.
        /// </summary>
        public XElement AllStyles
        {
            get
            {
                if (allStyles == null && pageMasterStyles != null)
                {
                    allStyles = MergeStyles(pageMasterStyles);
                }
                return allStyles;
            }
        }

        private static XElement MergeStyles(XElement pageMasterStyles)
        {
            XElement merged = new XElement(pageMasterStyles);
            XElement dictionary = merged.FirstNode as XElement;
            if (dictionary == null)
            {
                return merged;
            }

            XName styleName = dictionary.Name.Namespace + "Style";
            XName keyName = (XNamespace)xamlNamespace + "Key";
            List<XElement> styles = dictionary.Elements(styleName).ToList();
            HashSet<string> keys = new HashSet<string>(styles.Select(style => (string)style.Attribute(keyName)));

            foreach (string key in Constants.StyleKeysForTableRowGroup)
            {
                string textElementKey = StyleResourceHelper.AddStyleKeyForTextElement(key);
                XElement style = styles.FirstOrDefault(s => (string)s.Attribute(keyName) == key);
                if (style == null || keys.Contains(textElementKey))
                {
                    continue;
                }

                XElement textElementStyle = new XElement(style);
                textElementStyle.SetAttributeValue(keyName, textElementKey);
                textElementStyle.SetAttributeValue("TargetType", "TextElement");
                dictionary.Add(textElementStyle);
            }
            return merged;
        }
    }
}
