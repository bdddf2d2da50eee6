using System.Xml;

namespace SolreVex.Utensils
{
    public static class XmlNodeExtensions
    {
        /// <summary>
        /// True when the node's parent is an element with the given name.
        /// </summary>
        public static bool IsChild(this XmlNode node, string elementName)
        {
            XmlNode parent = node.ParentNode;
            return parent != null && parent.NodeType == XmlNodeType.Element && parent.Name == elementName;
        }

        /// <summary>
        /// True when some ancestor of the node is an element with the given name.
        /// </summary>
        public static bool IsDescendant(this XmlNode node, string elementName)
        {
            for (XmlNode parent = node.ParentNode; parent != null; parent = parent.ParentNode)
            {
                if (parent.NodeType == XmlNodeType.Element && parent.Name == elementName)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
