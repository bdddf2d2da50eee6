/*
 * Builds and takes apart underscore-separated container ids, each made from a container's acronym
 * and its index among same-named siblings.
 */
using System;
using System.Xml;

namespace SolreVex.Report.LayoutElements
{
    /// <summary>
    /// Helper static functions for naming containers in XAML and Writers.
    /// </summary>
    static class XamlIdNameHelpers
    {
        /// <summary>
        /// Counts the earlier siblings with the same name, so the third Table under a parent gets
        /// 2. A node without a parent gets 0.
        /// </summary>
        public static int GetLocalIndex(XmlNode node)
        {
            int index = 0;
            XmlNode parentNode = node.ParentNode;
            if (parentNode != null)
            {
                foreach (XmlNode sibling in parentNode.ChildNodes)
                {
                    if (sibling == node)
                    {
                        break;
                    }

                    if (sibling != null && sibling.Name == node.Name)
                    {
                        index++;
                    }
                }
            }
            return index;
        }

        public static string ConcatenateXamlId(string baseId, IContainer container)
        {
            // With acronym "T" and LocalIndex 2, the result is "T2", or "P0_T2" when the base id
            // is "P0".
            string result = container.GetIdAcronym() + container.LocalIndex;
            if (baseId != null)
            {
                result = baseId + "_" + result;
            }
            return result;
        }

        public static string GetParentXamlId(string xamlId)
        {
            // Removes the last "_" segment, which reverses ConcatenateXamlId: "P0_T2" becomes
            // "P0". An id without "_" returns null.
            int last = xamlId.LastIndexOf("_");
            if (last > -1)
            {
                return xamlId.Substring(0, last);
            }
            else
            {
                return null;
            }
        }
    }
}
