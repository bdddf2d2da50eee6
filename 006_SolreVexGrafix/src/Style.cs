/*
 * Keeps a map from attribute name to a default string value. The map is filled from an XML node's
 * attributes, from a fixed set of Constants, or one pair at a time. Every filler uses
 * Dictionary.Add, so each name can be set only once: repeating InitDefaultAttributes, or loading a
 * name that is already present, throws ArgumentException. A lookup of an unknown name never throws
 * and returns an empty string instead.
 */
using System.Collections.Generic;
using System.Xml;

namespace SolreVex.Grafix
{
    public class Style
    {
        /// <summary>
        /// Keys use the default ordinal comparer, so "Stroke" and "stroke" count as different
        /// names.
        /// </summary>
        private Dictionary<string, string> _attributeToDefault = new Dictionary<string, string>();

        public void SetDefaultAttribute(XmlNode pNode)
        {
            // Attributes are added in document order. If one clashes, those before it stay added
            // and the rest are not reached.
            foreach (XmlNode child in pNode.Attributes)
            {
                _attributeToDefault.Add(child.Name, child.Value);
            }
        }

        /// <summary>
        /// Seeds 27 built-in defaults. Call it at most once per instance, and before any source
        /// that might set the same names.
        /// </summary>
        public void InitDefaultAttributes()
        {
            // default attribute from constants
            _attributeToDefault.Add("name", Constants.DefaultAttributeName);
            _attributeToDefault.Add("pattern", Constants.DefaultAttributePattern);
            _attributeToDefault.Add("vertexnumber", Constants.DefaultAttributeVertexnumber);
            _attributeToDefault.Add("stroke", Constants.DefaultAttributeStroke);
            _attributeToDefault.Add("tagtype", Constants.DefaultAttributeTagtype);
            _attributeToDefault.Add("loadarrow_type", Constants.DefaultAttributeLoadarrow_type);
            _attributeToDefault.Add("font", Constants.DefaultAttributeFont);
            _attributeToDefault.Add("transparency", Constants.DefaultAttributeTransparency);
            _attributeToDefault.Add("align", Constants.DefaultAttributeAlign);
            _attributeToDefault.Add("thick", Constants.DefaultAttributeThick);
            _attributeToDefault.Add("hatch_length", Constants.DefaultAttributeHatch_length);
            _attributeToDefault.Add("phreatictype", Constants.DefaultAttributePhreatictype);
            _attributeToDefault.Add("textsize", Constants.DefaultAttributeTextsize);
            _attributeToDefault.Add("textstyle", Constants.DefaultAttributeTextstyle);
            _attributeToDefault.Add("offset", Constants.DefaultAttributeOffset);
            _attributeToDefault.Add("sines_per_unit", Constants.DefaultAttributeSines_per_unit);
            _attributeToDefault.Add("edgenumber", Constants.DefaultAttributeEdgenumber);
            _attributeToDefault.Add("arrowsnumber", Constants.DefaultAttributeArrowsnumber);
            _attributeToDefault.Add("deltasize", Constants.DefaultAttributeDeltasize);
            _attributeToDefault.Add("textcolor", Constants.DefaultAttributeTextcolor);
            _attributeToDefault.Add("capcolor", Constants.DefaultAttributeCapcolor);
            _attributeToDefault.Add("tagheight", Constants.DefaultAttributeTagheight);
            _attributeToDefault.Add("fill", Constants.DefaultAttributeFill);
            _attributeToDefault.Add("platecolor", Constants.DefaultAttributePlatecolor);
            _attributeToDefault.Add("arrowheadtype", Constants.DefaultAttributeArrowheadtype);
            _attributeToDefault.Add("symbol", Constants.DefaultAttributeSymbol);
            _attributeToDefault.Add("size", Constants.DefaultAttributeSize);

        }

        /// <summary>
        /// An empty result means either the name is missing or its stored default is empty; callers
        /// cannot tell which.
        /// </summary>
        public string GetDefaultAttribute(string key)
        {
            if (_attributeToDefault.ContainsKey(key))
            {
                return _attributeToDefault[key];
            }
            return "";
        }

        public void Add(string key, string value)
        {
            // Throws if the key already exists instead of overwriting it.
            _attributeToDefault.Add(key, value);
        }
    }
}
