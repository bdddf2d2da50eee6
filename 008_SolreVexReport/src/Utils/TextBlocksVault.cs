/*
 * Loads and saves user-inserted text blocks kept as child elements of an XML file's root, each
 * with Title and Content attributes. ReadFile returns the blocks in document order. WriteIntoFile
 * reloads the same file, replaces the root's children with the given list and saves it over the
 * original. Both need the file to exist and to contain a root element.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;

namespace SolreVex.Report.Utils
{
    internal static class TextBlocksVault
    {
        public static List<UserInsertedTextBlock> ReadFile(string textBlockDatabasePath)
        {
            XmlDocument xmlDoc = new XmlDocument();
            Utensils.Xml.Load(xmlDoc, textBlockDatabasePath);

            // Leading nodes such as the XML declaration or comments are skipped until the root
            // element is reached.
            XmlNode node = xmlDoc.FirstChild;
            while (node.NodeType != XmlNodeType.Element)
            {
                node = node.NextSibling;
            }

            List<UserInsertedTextBlock> textBlocks = new List<UserInsertedTextBlock>();            
            // Child elements are read whatever their name. Text, comments and whitespace between
            // them are skipped.
            foreach (XmlNode textBlockNode in node.ChildNodes)
            {
                if (textBlockNode.NodeType != XmlNodeType.Element)
                {
                    continue;
                }
                UserInsertedTextBlock textBlock = ReadTextBlock((XmlElement)textBlockNode);                
                textBlocks.Add(textBlock);
            }

            return textBlocks;
        }
        
        /// <summary>
        /// A child missing either attribute makes the indexer return null, so reading its Value
        /// throws and the whole load fails.
        /// </summary>
        private static UserInsertedTextBlock ReadTextBlock(XmlElement nodeTextBlock)
        {
            var textBlock = new UserInsertedTextBlock()
            {
                Title = nodeTextBlock.Attributes["Title"].Value,
                Content = nodeTextBlock.Attributes["Content"].Value,
            };
            return textBlock;
        }

        public static void WriteIntoFile(string textBlockDatabasePath, List<UserInsertedTextBlock> textBlocks)
        {
            // The existing file is loaded rather than a new document built, so the declaration,
            // root name and root attributes are kept; RemoveNodes clears only the child nodes.
            XDocument xmlDoc = Utensils.Xml.LoadXDocument(textBlockDatabasePath);
            XNode node = xmlDoc.FirstNode;
            while (node.NodeType != XmlNodeType.Element)
            {
                node = node.NextNode;
            }
            XElement nodeRoot = node as XElement;
            nodeRoot.RemoveNodes();

            foreach (var textBlock in textBlocks)
            {
                XElement nodeTextBlock = WriteTextBlock(textBlock);
                nodeRoot.Add(nodeTextBlock);
            }

            xmlDoc.Save(textBlockDatabasePath);
        }

        private static XElement WriteTextBlock(UserInsertedTextBlock textBlock)
        {
            // Saved children always use the name UserInsertedText, whatever names were read.
            XElement textBlockElement = new XElement("UserInsertedText");
            textBlockElement.Add(new XAttribute("Title", textBlock.Title));
            textBlockElement.Add(new XAttribute("Content", textBlock.Content));
            return textBlockElement;
        }
    }
}
