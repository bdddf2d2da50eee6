/*
 * Merges the pages of an external XPS file into a FlowDocument section held by
 * XpsReferenceParameters. The section's existing blocks are first saved and cleared on the UI
 * dispatcher. Each fixed page's markup is then read, and its resource dictionaries, images and
 * fonts are written to per-page folders under a fresh temp directory, with references rewritten to
 * those files. The page is parsed on the dispatcher into a FixedPage, scaled or clipped, and added
 * as a BlockUIContainer, while per-page counts and scales are recorded. RestoreXpsRefInDocument
 * puts the saved blocks back, and CleanUpXpsOfDocument deletes the temp directory the parsed pages
 * point into.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Xps.Packaging;
using SolreVex.Report.Ui;

namespace SolreVex.Report.Output
{
    #region partial class Xps
    /// <summary>
    /// Stateless. All state is carried in the XpsReferenceParameters instance passed to each
    /// method.
    /// </summary>
    static class XpsReferenceHelpers
    {
        public static void MergeXpsIntoDocument(XpsReferenceParameters xpsAddParam)
        {
            //Merge .xps into FlowDocument
            string xpsPath = xpsAddParam.xpsFilePath;
            //Clear preexisting blocks from document flow
            Application.Current.Dispatcher.Invoke(new Action(
                    delegate { 
                        // The blocks are copied into a list before Clear, because Clear detaches
                        // them from the section. Restore relies on this list.
                        xpsAddParam.preMergeBlocks = new System.Collections.Generic.List<Block>();
                        foreach (Block block in xpsAddParam.documentSection.Blocks) {
                            xpsAddParam.preMergeBlocks.Add(block);
                        }
                        xpsAddParam.documentSection.Blocks.Clear();
                    }));
            // Only the path is created here. Folders appear when the first resource is copied, so
            // the directory may never exist if no page has resources.
            string tempDir = XpsReferenceHelpers.MakeTempDir();
            xpsAddParam.temporaryDirectoryPath = tempDir;
            // If the XPS file does not exist, the section stays empty and no pages are counted.
            xpsAddParam.addedPageCount = 0;
            //Extract content from XPS doc
            if (System.IO.File.Exists(xpsPath))
            {
                var documentReader = new XpsDocument(xpsPath, FileAccess.Read, CompressionOption.Fast);
                foreach (IXpsFixedDocumentReader xpsFixedDocReader in documentReader.FixedDocumentSequenceReader.FixedDocuments)
                {
                    foreach (IXpsFixedPageReader fixedPageReader in xpsFixedDocReader.FixedPages)
                    {
                        // The callback marshals each finished page source onto the UI dispatcher,
                        // because the FlowDocument section and the parsed FixedPage belong to that
                        // thread.
                        XpsReferenceHelpers.ExtractPageSource(
                            tempDir, 
                            fixedPageReader, 
                            delegate(string thePageSource){
                                // --> calling the next lambda from thread context (of thePageSource) 
                                //               but directly into Dispatcher thread context:
                                Application.Current.Dispatcher.Invoke(
                                    //thePageSource handled in next steps.
                                    new Action(delegate { AddXpsFixedPageToFlowDocument(xpsAddParam, thePageSource); })
                                );
                                // <--
                            },
                            xpsPath
                        );
                    }
                }
                documentReader.Close();
            }
        }
        
        //Helper Methods
        public static string MakeTempDir()
        {
            // Yields a unique folder under the system temp path: "~!" followed by the GUID with
            // underscores instead of hyphens.
            return Path.Combine(Path.GetTempPath(), "~!" + Guid.NewGuid().ToString().Replace('-', '_'));
        }

        /// <summary>
        /// Reads the page XML node by node. Every top-level fragment that starts with
        /// "&lt;FixedPage " is passed to setPageSource once, after its resource references have
        /// been rewritten.
        /// </summary>
        public static void ExtractPageSource(string tempDir, IXpsFixedPageReader fixedPageReader, Action<string> setPageSource, string xpsFilePath)
        {
            // Temp dir for page resources (write to file)
            while (fixedPageReader.XmlReader.Read())
            {
                // ReadOuterXml returns "" when the reader is not on an element.
                string pSource = fixedPageReader.XmlReader.ReadOuterXml();

                if (string.IsNullOrEmpty(pSource))
                {
                    var innerXml = fixedPageReader.XmlReader.ReadInnerXml();
                    // The fallback wraps the inner XML in a FixedPage of 210 × 297 mm, converted
                    // to pixels. The default XPS namespace is removed from the inner content
                    // because the wrapper already declares it.
                    var pageWidth = 210d * Constants.SYSTEM_DEFAULT_PIXELPERMM;
                    var pageHeight = 297d * Constants.SYSTEM_DEFAULT_PIXELPERMM;
                    pSource = "<FixedPage ";
                    // Invariant culture keeps a "." decimal separator, so the XAML parser can read
                    // the sizes whatever the UI culture is.
                    pSource += "Width=\"" + pageWidth.ToString(CultureInfo.InvariantCulture) + "\" ";
                    pSource += "Height=\"" + pageHeight.ToString(CultureInfo.InvariantCulture) + "\" ";
                    pSource += "xmlns=\"http://schemas.microsoft.com/xps/2005/06\" xml:lang=\"und\">";
                    pSource += innerXml.Replace("xmlns=\"http://schemas.microsoft.com/xps/2005/06\"", "");
                    pSource += "</FixedPage>";
                }
                if (!string.IsNullOrEmpty(pSource) && pSource.StartsWith("<FixedPage "))
                {
                    // Resource Dictionaries (write to temp file)
                    foreach (XpsResourceDictionary resourceDict in fixedPageReader.ResourceDictionaries)
                    {
                        string resourceDictUri = resourceDict.Uri.OriginalString;
                        // Files are stored as tempDir\pageNumber\name, so each page gets its own
                        // folder. Resource dictionaries get ".xaml" appended.
                        string tempFilePath3 = string.Format("{0}\\{1}\\{2}{3}",
                                                             tempDir, fixedPageReader.PageNumber.ToString(),
                                                             Path.GetFileName(resourceDictUri), ".xaml");
                        XpsReferenceHelpers.CopyStreamToTemporaryFile(resourceDict.GetStream(), tempFilePath3);
                        // Keeps the URI tail from "Resources" onward. Any quoted attribute value
                        // ending in that tail is then replaced by the temp path. For example,
                        // "/Documents/1/Resources/Images/a.png" becomes "Resources/Images/a.png",
                        // so "../Resources/Images/a.png" in the page turns into the temp file
                        // path.
                        var uri = Regex.Replace(resourceDictUri, ".*Resources(.*)", "Resources$1");
                        pSource = Regex.Replace(pSource, "\"[^\"]*" + uri + "\"", "\"" + tempFilePath3 + "\"");
                    }
                    // Images (write to temp file)
                    foreach (XpsImage xpsImage in fixedPageReader.Images)
                    {
                        string imageUri = xpsImage.Uri.OriginalString;
                        string tempFilePath2 = string.Format("{0}\\{1}\\{2}",
                                                             tempDir, fixedPageReader.PageNumber.ToString(),
                                                             Path.GetFileName(imageUri));
                        XpsReferenceHelpers.CopyStreamToTemporaryFile(xpsImage.GetStream(), tempFilePath2);
                        var uri = Regex.Replace(imageUri, ".*Resources(.*)", "Resources$1");
                        pSource = Regex.Replace(pSource, "\"[^\"]*" + uri + "\"", "\"" + tempFilePath2 + "\"");
                    }
                    // fonts
                    foreach (XpsFont font in fixedPageReader.Fonts)
                    {
                        string fontUri = font.Uri.OriginalString;
                        // The font's own extension is dropped and ".ttf" is used instead.
                        string tempFilePath4 = string.Format("{0}\\{1}\\{2}{3}",
                                                             tempDir, fixedPageReader.PageNumber.ToString(),
                                                             Path.GetFileNameWithoutExtension(fontUri), ".ttf");

                        MemoryStream memoryStream = new MemoryStream();
                        font.GetStream().CopyTo(memoryStream);

                        if (font.IsObfuscated)
                            XpsReferenceHelpers.ObfuscateFontStream(fontUri, memoryStream);

                        XpsReferenceHelpers.CopyStreamToTemporaryFile(memoryStream, tempFilePath4);
                        var uri = Regex.Replace(fontUri, ".*Resources(.*)", "Resources$1");
                        pSource = Regex.Replace(pSource, "\"[^\"]*" + uri + "\"", "\"" + tempFilePath4 + "\"");
                    }
                    setPageSource(pSource);
                }
            }
        }

        /// <summary>
        /// Needs preMergeBlocks from a prior MergeXpsIntoDocument. Otherwise the foreach receives
        /// null and throws.
        /// </summary>
        public static void RestoreXpsRefInDocument(XpsReferenceParameters xpsAddParam) {
            xpsAddParam.documentSection.Blocks.Clear();
            foreach (Block block in xpsAddParam.preMergeBlocks) {
                xpsAddParam.documentSection.Blocks.Add(block);
            }
        }

        public static void CleanUpXpsOfDocument(XpsReferenceParameters xpsAddParam)
        {
            // Deletes the temp directory recursively and clears the section reference. Both happen
            // only when that directory exists.
            if (xpsAddParam.temporaryDirectoryPath != null && Directory.Exists(xpsAddParam.temporaryDirectoryPath))
            {
                // Cleanup: Delete Temp Directory
                xpsAddParam.documentSection = null;              
                Directory.Delete(xpsAddParam.temporaryDirectoryPath, true);
            }
        }

        public static double ApplyLayoutTransform(FixedPage outFixedPage, LayoutElements.RefAddingMode insertMode
            , PageConfig pageConfig)
        {
            // The scale is computed for every mode and returned, even when no transform is
            // applied.
            double xpsScale = GetMinimalXpsScale(outFixedPage, pageConfig.ContentSize);            

            if (insertMode == LayoutElements.RefAddingMode.Shrunk) // insertMode == Fit-To-Page
            {
                // Scale XPS page 1:1 (WxH in mm) to Fit the page,
                // where not the whole XPS fits to. In other words:
                // For every, 1:1 bigger XPS: scale down to fit page,
                // w/ sidecut of half this less-sized-page-amount per side.
                // For every XPS, that fits 1:1 - scale nothing at all; perfect fit.
                // If one of two sizes down the XPS: scale down,
                // where not all of XPS-width would fit, fit it nontheless to page by scaling it down.

                outFixedPage.LayoutTransform = new ScaleTransform(xpsScale, xpsScale);
            }
            else if (insertMode == LayoutElements.RefAddingMode.Shrunk)
            {
                //Scaling
                outFixedPage.LayoutTransform = new ScaleTransform(xpsScale, xpsScale);
            }
            else if (insertMode == LayoutElements.RefAddingMode.Replace)
            {
                // The top and bottom insets are margin plus header or footer height. For example,
                // with a page height of 1123, top 40 + header 60 = 100 and bottom 40 + footer 50 =
                // 90, so the clip spans y 100 to 1033, a height of 933.
                Thickness margin = new Thickness(
                    left:         0 //topMargin already stored in outFixedPage.
                    , top:        pageConfig.Margins.Top          + pageConfig.HeaderSize.Height
                    , right:      0
                    , bottom:     pageConfig.Margins.Bottom       + pageConfig.FooterSize.Height
                );

                outFixedPage.Clip = new RectangleGeometry(
                    new Rect(
                        margin.Left,
                        margin.Top,
                        pageConfig.PageSize.Width - margin.Left - margin.Right,
                        pageConfig.PageSize.Height - margin.Top - margin.Bottom
                    )
                );

                // The page keeps its left offset of 0 in the clip, but its width and height shrink
                // by the same margins used above.
                outFixedPage.Width -= pageConfig.Margins.Left;
                outFixedPage.Width -= pageConfig.Margins.Right;
                outFixedPage.Height -= margin.Top;
                outFixedPage.Height -= margin.Bottom;
            }
            return xpsScale;
        }

        /// <summary>
        /// Runs on the dispatcher through MergeXpsIntoDocument's callback. The page source must
        /// parse to a FixedPage, or the null is passed on.
        /// </summary>
        private static void AddXpsFixedPageToFlowDocument(XpsReferenceParameters xpsAddParam, string pageSource)
        {
            // Set Content of FixedPage
            FixedPage outFixedPage = XamlReader.Parse(pageSource) as FixedPage;

            // Scale XPS
            double xpsScale = ApplyLayoutTransform(outFixedPage, xpsAddParam.insertMode, xpsAddParam.pageConfig);

            // Add FixedPage as BlockUIContainer to FlowDocument
            var blockUiContainer = new System.Windows.Documents.BlockUIContainer { Child = outFixedPage };
            xpsAddParam.documentSection.Blocks.Add(blockUiContainer);
            xpsAddParam.addedPageCount++;
            // Replace pages are recorded at scale 1. Other modes record the computed scale, which
            // is at most 1.
            if (xpsAddParam.insertMode == LayoutElements.RefAddingMode.Replace) 
            {
                //When replace: count replacement pages always as 100% inserted XPS content.
                xpsAddParam.addedPageScales.Add(1);
            }
            else
            {
                xpsAddParam.addedPageScales.Add(xpsScale);
            }

            // Each page adds 1 to the progress bar until it reaches 70, and then it is held there.
            // For example, 69 becomes 70, and 70 stays 70.
            if (StatusBarHelpers.GetProgressValue() >= 70d)
                StatusBarHelpers.SetProgressValue(70d);
            else
                StatusBarHelpers.IncreaseProgressValue(1d);
        }

        /// <summary>
        /// The key is the GUID in the font's file name, between the last "/" and the last ".". XOR
        /// is its own inverse, so this routine both applies and removes the transformation.
        /// </summary>
        private static void ObfuscateFontStream(string resourceName, Stream fontStream)
        {
            // Convert GUID to byte array:
            int indexStart = resourceName.LastIndexOf('/') + 1;
            int indexEnd = resourceName.LastIndexOf('.');
            int char_count = indexEnd - indexStart;

            string _guidText = resourceName.Substring(indexStart, char_count);
            Guid _guid = new Guid(_guidText);
            byte[] guid = _guid.ToByteArray();

            // The GUID order in the GUID element is different from the order wehen the GUID
            // is creadted, so we have to re-order the bytes in order get the correct key.
            Array.Reverse(guid, 0, 4);
            // Guid.ToByteArray stores the first three groups little-endian. Reversing them
            // restores textual byte order, and the final full reverse sets the order the XOR loop
            // indexes.
            Array.Reverse(guid, 4, 2);
            Array.Reverse(guid, 6, 2);
            Array.Reverse(guid);

            const int ObfuscationLength = 32;
            const int GuidLength = 16;
            byte[] bytes = new byte[ObfuscationLength];

            // Read the first 32 bytes into a byte array
            fontStream.Seek(0, SeekOrigin.Begin);
            fontStream.Read(bytes, 0, ObfuscationLength);

            // XOR the 32 bytes against the GUID, where the bytes in the GUID are used
            // over and over
            for (int i = 0; i < ObfuscationLength; i++)
            {
                // The 16-byte key repeats across the 32 bytes. For example, byte 20 uses key byte
                // 4.
                int guidIndex = i % GuidLength;
                bytes[i] = (byte)(bytes[i] ^ guid[guidIndex]);
            }

            // Write the 32 bytes back to the stream
            fontStream.Seek(0, SeekOrigin.Begin);
            fontStream.Write(bytes, 0, ObfuscationLength);
            // The stream is rewound so the following copy to the temp file starts at byte 0.
            fontStream.Seek(0, SeekOrigin.Begin);
        }

        private static void CopyStreamToTemporaryFile(Stream resourceStream, string destinationFilePath)
        {
            FileInfo fileInfo = new FileInfo(destinationFilePath);

            if (!Directory.Exists(fileInfo.DirectoryName))
            {
                Directory.CreateDirectory(fileInfo.DirectoryName);
            }
            // An existing file is left as is. If two resources on one page share a file name, the
            // first copy is kept.
            if (!File.Exists(fileInfo.FullName))
            {
                using (FileStream fileStream = new FileStream(destinationFilePath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    resourceStream.CopyTo(fileStream);
                    fileStream.Close();
                    fileStream.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns the largest uniform scale, never above 1, that fits the page into the content
        /// size. For example, a 800 × 1100 page in a 700 × 1000 area gives min(0.875, 0.909…) =
        /// 0.875.
        /// </summary>
        public static double GetMinimalXpsScale(FixedPage outFixedPage, Size contentSize)
        {
            double scaleX = 1;
            if (outFixedPage.Width > contentSize.Width)
            {
                scaleX = contentSize.Width / outFixedPage.Width;
            }
            double scaleY = 1;
            if (outFixedPage.Height > contentSize.Height)
            {
                scaleY = contentSize.Height / outFixedPage.Height;
            }
            double resScale = Math.Min(scaleX, scaleY);
            return resScale;
        }

    }
    #endregion
}
