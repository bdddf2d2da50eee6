using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Xml;
using System.Xml.Linq;

namespace SolreVex.Report.UserModifications
{
    /// <summary>
    /// Helper class to read/write information related to user modifications from/to a rtum file.
    /// </summary>
    internal static class RtumHelper
    {
        /// <summary>
        /// Saves the rtum file.
        /// </summary>
        /// <param name="rtumMaskPath">Path to rtum file.</param>
        /// <param name="maskOrigin">Info about mask origin.</param>
        /// <param name="pageNumbering">Info about page number generation.</param>
        /// <param name="dictUserModification">Dictionary of user modifications indexed by section ids.</param>
        /// <param name="applicationName">name of the application that created this rtum.</param>
        /// <param name="originalLayout">Layout file name. Present save error in case it can't be retrieved.</param>
        /// <param name="layoutVersion">Version of the layout. Present save error in case it can't be retrieved.</param>
        /// <param name="rtumXsdPath">Path to rtum xsd. Present save error in case it can't be retrieved.</param>
        public static void SaveUserModificationToRtum(string rtumMaskPath,
            MaskOrigin maskOrigin, PageNumbering pageNumbering,
            Dictionary<String, UserModification> dictUserModification,
            string applicationName, string originalLayout, string layoutVersion, string rtumXsdPath)
        {
            XmlDocument doc = new XmlDocument();
            // The frame is built from fixed text with the attribute values escaped and joined in.
            doc.LoadXml(GenerateRtumFrame(applicationName, originalLayout, layoutVersion, rtumXsdPath));

            foreach (XmlNode node in doc.ChildNodes)
            {
                if (node.NodeType == XmlNodeType.Element)
                {
                    XmlElement nodeElement = (XmlElement)node;

                    if (nodeElement.LocalName == "RtReport")
                    {
                        foreach (XmlNode rtReportNode in nodeElement.ChildNodes)
                        {
                            if (rtReportNode.NodeType == XmlNodeType.Element)
                            {
                                XmlElement rtReportNodeElement = (XmlElement)rtReportNode;

                                // Only direct children of RtReport are filled in: Origin,
                                // PageNumbering and UserModifications, which all come from the
                                // generated frame.
                                if (rtReportNodeElement.Name == "UserModifications")
                                    rtReportNodeElement.InnerXml = UserModificationsToString(dictUserModification);
                                else if (rtReportNodeElement.Name == "Origin")
                                    maskOrigin.Write(rtReportNodeElement);
                                else if (rtReportNodeElement.Name == "PageNumbering")
                                    pageNumbering.Write(rtReportNodeElement);
                            }
                        }
                    }
                }
            }

            doc.Save(rtumMaskPath);
        }

        /// <summary>
        /// Save "empty" rtum file - the one that don't contain any user modifications.
        /// </summary>
        /// <param name="rtumMaskPath">Rtum file path.</param>
        /// <param name="applicationName">Name of the application that created this rtum.</param>
        /// <param name="originalLayout">Layout file name. Proper value isn't technically required but it make sense to present it anyway.</param>
        /// <param name="layoutVersion">Version of the layout. Proper value isn't technically required but it make sense to present it anyway.</param>
        /// <param name="rtumXsdPath">Path to rtum xsd. Proper value isn't technically required but it make sense to present it anyway.</param>
        public static void SaveEmptyUserModificationToRtum(string rtumMaskPath,
            string applicationName, string originalLayout, string layoutVersion, string rtumXsdPath)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(GenerateRtumFrame(applicationName, originalLayout, layoutVersion, rtumXsdPath));
            // The file keeps the empty Origin, PageNumbering and UserModifications elements, so it
            // has the same structure as a full save.
            doc.Save(rtumMaskPath);
        }

        static private string GenerateRtumFrame(string applicationName,
            string originalLayout, string layoutVersion, string rtumXsdPath)
        {
            string result =
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" +
                "<RtReport Application=\"" + SecurityElement.Escape(applicationName) + "\" OriginalLayout=\"" + SecurityElement.Escape(originalLayout) + "\" LayoutVersion=\"" + SecurityElement.Escape(layoutVersion) + "\" " +
                    "xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" " +
                    "xsi:noNamespaceSchemaLocation=\"" + SecurityElement.Escape(rtumXsdPath) + "\">\n" +
                "<Origin/>\n" +
                "<PageNumbering/>\n" +
                "<UserModifications>\n" +
                "</UserModifications>\n" +
                "</RtReport>";

            return result;
        }

        static private string UserModificationsToString(Dictionary<String, UserModification> dictUserModification)
        {
            string result = "";

            // Modifications are written in the order the dictionary enumerates them, which is not
            // always the order they were added.
            foreach (UserModification userModification in dictUserModification.Values)
            {
                XElement userModificationXml = userModification.SerializeToXElement();
                result += userModificationXml.ToString();
            }

            return result;
        }

        public static void ReadRtxaAttributes(out string rtxaLayoutVersion, out string rtxaXsdPath, out bool? rtxaIsFixed)
        {
            string rtxaFilePath = App.DataModel.Configuration.LayoutFilePath;

            XmlReaderSettings rtumReaderSettings = new XmlReaderSettings();
            rtumReaderSettings.IgnoreWhitespace = true;
            rtumReaderSettings.IgnoreComments = true;

            // The attributes are read from the layout file set in the configuration, not from the
            // rtum file.
            XmlReader rtumReader = SolreVex.Utensils.Xml.CreateXmlReader(rtxaFilePath, rtumReaderSettings);
            // Only the first RtReport element is read; if there is none, the indexers return null
            // for every attribute.
            rtumReader.ReadToFollowing("RtReport");

            rtxaLayoutVersion = rtumReader["LayoutVersion"];
            // The prefixed name matches only when the file uses the "xsi" prefix for the
            // schema-instance namespace.
            rtxaXsdPath = rtumReader["xsi:noNamespaceSchemaLocation"];
            string rtxaIsFixedStr = rtumReader["IsFixed"];
            // A missing IsFixed attribute gives null, so callers can tell it apart from an
            // explicit false.
            if (rtxaIsFixedStr is null)
                rtxaIsFixed = null;
            else
                rtxaIsFixed = rtxaIsFixedStr.ToLower() == "true";

            rtumReader.Close();
        }

        public static string PartnerRtumXsdPath(string rtxaXsdPath)
        {
            string result = null;

            if (!String.IsNullOrEmpty(rtxaXsdPath))
            {
                // Both slash kinds count as separators, so URL-style and Windows-style schema
                // paths both keep their folder part.
                int lastFolderDelimPos = rtxaXsdPath.LastIndexOfAny(new char[] { '/', '\\' });

                if (lastFolderDelimPos != -1)
                    result = rtxaXsdPath.Substring(0, lastFolderDelimPos + 1);

                // Without a separator the result is only the rtum xsd file name; for example
                // "schemas/a.xsd" becomes "schemas/" plus that name.
                result += Constants.rtumXsdFileName;

            }
            return result;
        }

        public static void CopyMaskWithResources(string srcMaskFilePath, string dstMaskFilePath)
        {
            // Copying a mask onto itself is skipped, because the step below would delete its own
            // resource folder first.
            if (dstMaskFilePath != srcMaskFilePath)
            {
                string dstResourceDir = ResourceHelpers.GetResourceDirectory(dstMaskFilePath);
                // The old destination resources are removed first, so files that the source does
                // not have are not left behind.
                if (Directory.Exists(dstResourceDir))
                    Directory.Delete(dstResourceDir, true);

                File.Copy(srcMaskFilePath, dstMaskFilePath, true);

                string srcResourceDir = ResourceHelpers.GetResourceDirectory(srcMaskFilePath);
                // When the source has no resource folder, the destination ends up with none.
                if (Directory.Exists(srcResourceDir))
                    Utensils.Directory.Copy(srcResourceDir, dstResourceDir, true, true);
            }
        }

        public static void DeleteMaskWithResources(string maskFilePath)
        {
            if (!String.IsNullOrEmpty(maskFilePath) && File.Exists(maskFilePath))
            {
                // The resources are deleted only when the mask file itself exists; a leftover
                // folder with no mask is not touched.
                File.Delete(maskFilePath);

                string resourceDir = ResourceHelpers.GetResourceDirectory(maskFilePath);
                if (Directory.Exists(resourceDir))
                    Directory.Delete(resourceDir, true);
            }
        }

        public static void WriteOrigin(string originMaskFilePath, string destMaskFilePath)
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                SolreVex.Utensils.Xml.Load(doc, destMaskFilePath);

                XmlElement rootElement = doc.DocumentElement;

                XmlElement originElement = null;
                // Only direct children of the root are searched; the first Origin found is reused.
                foreach (object childNode in rootElement.ChildNodes)
                {
                    XmlElement childNodeElem = childNode as XmlElement;
                    if (childNodeElem != null &&
                        childNodeElem.Name == "Origin")
                    {
                        originElement = childNodeElem;
                        break;
                    }
                }

                if (originElement == null)
                {
                    // A missing Origin is placed as the first child of the root, which matches
                    // where the generated frame puts it.
                    originElement = doc.CreateElement("Origin");
                    rootElement.InsertBefore(originElement, rootElement.FirstChild);
                }
                MaskOrigin maskOrigin = new MaskOrigin();
                maskOrigin.SourcePath = originMaskFilePath;
                // The copy time is the local time at which this method runs.
                maskOrigin.CopyDate = DateTime.Now;
                maskOrigin.Write(originElement);

                doc.Save(destMaskFilePath);
            }
            catch (Exception ex)
            {
                // All failures are logged and swallowed, so the copy that was already made stays
                // in place even when its origin is not written.
                App.DebugInfo(string.Format("Error: Failed to write \"{0}\" element of XML file \"{1}\", at {2}, {3}",
                    "Origin", destMaskFilePath, ex.Source, ex.Message));
            }
            finally
            {
                doc = null;
            }
        }
    }
}
