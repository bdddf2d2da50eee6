/*
 * Builds and fills a XAML-style Style element with LINQ to XML. The constructor either wraps a
 * given Style element or creates an empty one, and each public Add method attaches one attribute
 * or child to it. The property methods share AddSetterAndSetterValue, which looks up a Setter by
 * XPath and creates a new Setter with an empty Setter.Value only when none is found, handing that
 * back to the caller to fill. Every XPath lookup depends on the namespace manager built in the
 * constructor.
 */
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;

namespace SolreVex.Report.PageMaster
{
    internal class ElementStylist
    {
        /// <summary>
        /// Prefix under which the default namespace is registered, because an unprefixed name in
        /// XPath 1.0 only matches elements that have no namespace.
        /// </summary>
        private string NamespacePrefix { get { return "df"; } }
        private XNamespace Namespace { get; set; }
        private XNamespace NamespaceX { get; set; }
        private XNamespace NamespaceS { get; set; }
        /// <summary>
        /// Maps the df, x and s prefixes for the XPath queries; a prefix is not registered when its
        /// namespace was passed as null.
        /// </summary>
        private XmlNamespaceManager NamespaceManager { get; set; }

        public XElement Style { get; private set; }

        /// <summary>
        /// dns is the namespace of Style and its child elements, xns supplies Key and Static, and
        /// sns supplies Double. A passed style is the same object that gets edited, so changes show
        /// up in the caller's tree.
        /// </summary>
        public ElementStylist(XNamespace dns, XNamespace xns, XNamespace sns, XElement style = null)
        {
            this.Namespace = dns;
            this.NamespaceX = xns;
            this.NamespaceS = sns;
            this.NamespaceManager = new XmlNamespaceManager(new NameTable());
            if (this.Namespace != null)
                this.NamespaceManager.AddNamespace(this.NamespacePrefix, this.Namespace.NamespaceName);
            if (this.NamespaceX != null)
                this.NamespaceManager.AddNamespace("x", this.NamespaceX.NamespaceName);
            if (this.NamespaceS != null)
                this.NamespaceManager.AddNamespace("s", this.NamespaceS.NamespaceName);
            
            this.Style = style != null ? style : new XElement(this.Namespace + "Style");
        }

        public void AddTargetType(string targetTypeName)
        {
            // Only the first target type is kept; later calls leave an existing TargetType
            // attribute unchanged.
            if (this.Style.Attribute("TargetType") == null)
                this.Style.Add(new XAttribute("TargetType", targetTypeName));
        }

        public void AddKey(string keyName)
        {
            // Follows the same first-wins rule as TargetType, for the Key attribute in the xns
            // namespace.
            if (this.Style.Attribute(this.NamespaceX + "Key") == null)
                this.Style.Add(new XAttribute(this.NamespaceX + "Key", keyName));
        }

        public void AddStyleResources()
        {
            string atname = "Style.Resources";
            string xpath = this.NamespacePrefix + ":" + atname;
            // The XPath is a relative child step, so only direct children of Style are searched.
            XElement sr = this.Style.XPathSelectElement(xpath, this.NamespaceManager);
            if (sr == null)
            {
                // A new Style.Resources always gets an empty ResourceDictionary; an existing one
                // is left as it is, without checking its content.
                sr = new XElement(this.Namespace + atname);
                this.Style.Add(sr);

                XElement rd = new XElement(this.Namespace + "ResourceDictionary");
                sr.Add(rd);
            }
        }

        /// <summary>
        /// Returns the new Setter.Value element for the caller to fill, or null when the XPath
        /// finds a Setter for this property; every Add method below adds its value only when it
        /// gets a non-null element back.
        /// </summary>
        private XElement AddSetterAndSetterValue(string propertyName)
        {
            // The property name goes between double quotes, so TextElement.FontSize gives
            // df:Setter[@Property="TextElement.FontSize"].
            string xpath = this.NamespacePrefix + ":Setter[@Property=\"" + propertyName + "\"]";
            XElement se = this.Style.XPathSelectElement(xpath, this.NamespaceManager);
            if (se == null)
            {
                se = new XElement(this.Namespace + "Setter");
                this.Style.Add(se);

                se.Add(new XAttribute(this.Namespace + "Property", propertyName));

                string atname = "Setter.Value";
                XElement sv = new XElement(this.Namespace + atname);
                se.Add(sv);
                return sv;
            }
            return null;
        }

        public void AddTextElementFontFamily(string fontFamilyName)
        {
            string atname = "TextElement.FontFamily";
            XElement sv = this.AddSetterAndSetterValue(atname);
            if (sv != null)
            {
                XElement sva = new XElement(this.Namespace + "FontFamily");
                sva.SetValue(fontFamilyName);
                sv.Add(sva);
            }
        }

        public void AddTextElementFontSize(double fontSizeValue)
        {
            string atname = "TextElement.FontSize";
            var sv = this.AddSetterAndSetterValue(atname);
            if (sv != null)
            {
                // The size is written as a Double element in the sns namespace; SetValue formats
                // it with XmlConvert, so 12.5 becomes the text 12.5 whatever the current culture.
                XElement sva = new XElement(this.NamespaceS + "Double");
                sva.SetValue(fontSizeValue);
                sv.Add(sva);
            }
        }

        public void AddTextElementFontWeight(string fontWeightName)
        {
            string atname = "TextElement.FontWeight";
            XElement sv = this.AddSetterAndSetterValue(atname);
            if (sv != null)
            {
                XElement sva = new XElement(this.Namespace + "FontWeight");
                sva.SetValue(fontWeightName);
                sv.Add(sva);
            }
        }

        public void AddTextElementFontStyle(string fontStyleName)
        {
            string atname = "TextElement.FontStyle";
            XElement sv = this.AddSetterAndSetterValue(atname);
            if (sv != null)
            {
                XElement sva = new XElement(this.Namespace + "FontStyle");
                sva.SetValue(fontStyleName);
                sv.Add(sva);
            }
        }

        public void AddTextElementForeground(string foregroundColor)
        {
            string atname = "TextElement.Foreground";
            XElement sv = this.AddSetterAndSetterValue(atname);
            if (sv != null)
            {
                // The color string becomes the brush's text content, so Red yields a
                // SolidColorBrush element containing Red.
                XElement sva = new XElement(this.Namespace + "SolidColorBrush");
                sva.SetValue(foregroundColor);
                sv.Add(sva);
            }
        }

        public void AddTextElementBackground(string backgroundColor)
        {
            string atname = "TextElement.Background";
            XElement sv = this.AddSetterAndSetterValue(atname);
            if (sv != null)
            {
                XElement sva = new XElement(this.Namespace + "SolidColorBrush");
                sva.SetValue(backgroundColor);
                sv.Add(sva);
            }
        }

        public void AddBlockPaddingThickness(string thicknessValue)
        {
            string atname = "Block.Padding";
            XElement sv = this.AddSetterAndSetterValue(atname);
            if (sv != null)
            {
                // The thickness string is copied as text without parsing, so 4,2,4,2 is written
                // exactly as given.
                XElement sva = new XElement(this.Namespace + "Thickness");
                sva.SetValue(thicknessValue);
                sv.Add(sva);
            }
        }

        public void AddBlockMarginThickness(string thicknessValue)
        {
            string atname = "Block.Margin";
            XElement sv = this.AddSetterAndSetterValue(atname);
            if (sv != null)
            {
                XElement sva = new XElement(this.Namespace + "Thickness");
                sva.SetValue(thicknessValue);
                sv.Add(sva);
            }
        }

        public void AddInlineTextDecorationsLocation(string locationValue)
        {
            string atname = "Inline.TextDecorations";
            XElement sv = this.AddSetterAndSetterValue(atname);
            if (sv != null)
            {
                // Wraps a single TextDecoration inside a collection; its Location attribute
                // carries the given value and has no namespace.
                XElement svd = new XElement(this.Namespace + "TextDecorationCollection");
                sv.Add(svd);

                XElement svda = new XElement(this.Namespace + "TextDecoration");
                svd.Add(svda);

                svda.Add(new XAttribute("Location", locationValue));
            }
        }

        public void AddInlineBaselineAlignment(string alignmentValue)
        {
            string atname = "Inline.BaselineAlignment";
            XElement sv = this.AddSetterAndSetterValue(atname);
            if (sv != null)
            {
                // Emits a Static element in the xns namespace whose Member attribute names the
                // value, rather than using element text as the other setters do.
                XElement svd = new XElement(this.NamespaceX + "Static");
                sv.Add(svd);
                svd.Add(new XAttribute("Member", alignmentValue));
            }
        }

        public void AddBlockTextAlignment(string alignmentValue)
        {
            string atname = "Block.TextAlignment";
            XElement sv = this.AddSetterAndSetterValue(atname);
            if (sv != null)
            {
                // Uses the same Static-member form as AddInlineBaselineAlignment.
                XElement svd = new XElement(this.NamespaceX + "Static");
                sv.Add(svd);
                svd.Add(new XAttribute("Member", alignmentValue));
            }
        }
    }
}
