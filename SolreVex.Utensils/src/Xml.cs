using System.Xml;
using System.Xml.Linq;

namespace SolreVex.Utensils
{
    /// <summary>
    /// Loading of the suite's XML files (layouts, masks, page masters, data and config files).
    /// </summary>
    public static class Xml
    {
        /// <summary>
        /// Loads the file into the given document.
        /// </summary>
        public static void Load(XmlDocument doc, string path)
        {
            doc.Load(path);
        }

        /// <summary>
        /// Loads the file as an XDocument. Insignificant whitespace is not kept, so the first node
        /// of an element is its first child element or text.
        /// </summary>
        public static XDocument LoadXDocument(string path)
        {
            return XDocument.Load(path);
        }

        /// <summary>
        /// Opens a reader on the file with the given settings. The reader owns the file and closes it
        /// when it is closed.
        /// </summary>
        public static XmlReader CreateXmlReader(string path, XmlReaderSettings settings)
        {
            return XmlReader.Create(path, settings);
        }
    }
}
