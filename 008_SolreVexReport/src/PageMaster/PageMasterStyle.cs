/*
 * Finds a page master XML file and reads from it the shared style resources, page settings and
 * origin that reports are laid out with. FindEffectivePageMasterPath returns a non-empty path
 * unchanged. For a null or empty path it picks the first existing file among the project, user,
 * company and default locations, and throws an encoded error if none of them exists. Read runs
 * that lookup first and stores the resolved path, then parses the file. The parse assigns
 * PageConfiguration, Origin and ResourcesNode together only at its very end.
 */
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml;
using SolreVex.Report.Output;
using SolreVex.Report.Utils;
using SolreVex.Utensils;
using ImageSource = System.Windows.Media.ImageSource;
using System.Xml.Linq;
using System.IO;
using File = System.IO.File;

namespace SolreVex.Report.PageMaster
{
    /// <summary>
    /// Holds the result of reading one page master file; PageConfiguration, Origin and
    /// ResourcesNode stay null until Read has parsed a file without throwing.
    /// </summary>
    class PageMasterStyle
    {
        /// <summary>
        /// Read sets this before parsing, so it holds the resolved path even when the file then
        /// fails to load or parse.
        /// </summary>
        public string PageMasterFilePath { get; set; }
        public PageConfig PageConfiguration { get; set; }
        public Origin Origin { get; set; }

        /// <summary> Resources node that contains style information common for all pages </summary>
        public XElement ResourcesNode { get; set; }

        /// <summary>
        /// Returns the specified or default page master path
        /// </summary>
        /// <param name="pageMasterPath">Set null to search for default page master file</param>
        /// <returns></returns>
        public static string FindEffectivePageMasterPath(string pageMasterPath)
        {
            try
            {
                // A non-empty argument is returned as is and its existence is not checked here;
                // only the fallback search below tests files with File.Exists.
                string effectivePageMasterPath = pageMasterPath;

                // Cannot find the page master file, determine the effective file path
                if (string.IsNullOrEmpty(effectivePageMasterPath))
                {
                    // Precedence is project file, then active user file, then active company file,
                    // then the default file, and the first that exists wins; e.g. if only the user
                    // and default files exist, the user file is returned.
                    if (File.Exists(Registry.GetPageMasterProjectFile()))
                    {
                        effectivePageMasterPath = Registry.GetPageMasterProjectFile();
                    }
                    else if (File.Exists(Registry.GetActivePageMasterUserFile()))
                    {
                        effectivePageMasterPath = Registry.GetActivePageMasterUserFile();
                    }
                    else if (File.Exists(Registry.GetActivePageMasterCompanyFile()))
                    {
                        effectivePageMasterPath = Registry.GetActivePageMasterCompanyFile();
                    }
                    else if (File.Exists(Registry.GetPageMasterDefaultFile()))
                    {
                        // Use default file
                        effectivePageMasterPath = Registry.GetPageMasterDefaultFile();
                    }
                    else // There should always be a fallback solution
                    {
                        // Cannot find default page master
                        App.DebugInfo($"Error: No default page master, reinstall RTreport please.");

                        // effectivePageMasterPath is still null or empty at this point, and that
                        // value is what goes into the decoded message.
                        int errorNumber = 4002; // pager master
                        string msg = EncodedException.DecodeMessage(errorNumber, effectivePageMasterPath);
                        throw new EncodedException(errorNumber, msg);
                    }
                }

                return effectivePageMasterPath;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        /// <summary> Read formatting information from the page master file </summary>
        /// <param name="pageMasterPath">The page master file path, if null the default page master will be used </param>
        /// <returns></returns>
        public void Read(string pageMasterPath)
        {
            try
            {
                // FindEffectivePageMasterPath must be called before report building or debugging is satrted.
                // So the debugger can setup watchers to the effective page path
                PageMasterFilePath = FindEffectivePageMasterPath(pageMasterPath);
                ReadPageMasterFile(PageMasterFilePath);
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Parses the file's root element. Only child elements named Styles, PageSettings and
        /// Origin are used and other children are ignored. Any value the file does not supply keeps
        /// the default set below.
        /// </summary>
        private void ReadPageMasterFile(string pageMasterPath)
        {
            XElement rootNode = null;
            try
            {
                // Open the page master file
                rootNode = (XElement)Xml.LoadXDocument(pageMasterPath).FirstNode;
            }
            catch (XmlException ex)
            {
                App.DebugInfo($"Error: Failed to load XML file \"{pageMasterPath}\", at line {ex.LineNumber}, pos {ex.LinePosition}");
                // A malformed file is reported as encoded error 2000, with the XML line and
                // position passed along with the message.
                throw new EncodedException(2000, ex.Message, ex.LineNumber, ex.LinePosition, null, ex);
            }

            // Default values
            XElement resourcesNode = null;
            Thickness pageMargin = new Thickness();
            bool odd = false;
            // The default paper is A4 portrait, 210 by 297 mm, converted to whole pixels by
            // ResolutionHelper.
            Size paperSize = new Size(ResolutionHelper.RoundMmToPx(210), ResolutionHelper.RoundMmToPx(297));
            bool pageBorder = false;
            bool zebra = false;
            bool grid = false;
            bool printWaterMark = false;
            string waterMarkContent = "";
            // Highlight colours are ARGB hex strings: the default background has alpha 0x88 and so
            // is semi-transparent, while the default foreground is opaque. Only the background
            // highlight is enabled by default.
            string highlightBackground = "#88ffff00";
            string highlightForeground = "#ff000000";
            bool useHighlightBackground = true;
            bool useHighlightForeground = false;
            // This stays null when the file has no Origin element, and the Origin property is then
            // set to null as well.
            Origin pageOrigin = null;

            // If several elements share a name, each of them is processed and every match
            // overwrites the same locals, so the last one in the file wins.
            foreach (XNode node in rootNode.Nodes())
            {
                if (node.NodeType == XmlNodeType.Element)
                {
                    XElement nodeElement = (XElement) node;
                    if (nodeElement.Name.LocalName == "Styles")
                    {
                        // Only the first child node of Styles is used, and the cast requires it to
                        // be an element rather than text or a comment.
                        resourcesNode = (XElement) nodeElement.FirstNode;

                        // InsertDefaultStyles receives the node before it is wrapped, so whatever
                        // it adds ends up inside the FlowDocument.Resources wrapper.
                        DefaultStylist.InsertDefaultStyles(resourcesNode);

                        // The node must be the root element of an xaml file, otherwise the xml 
                        // parsing in the UI may fail with some kind of StackOverflow exception.
                        resourcesNode = new XElement(
                            (XNamespace)"http://schemas.microsoft.com/winfx/2006/xaml/presentation" + "FlowDocument.Resources",
                            resourcesNode);
                    }

                    if (nodeElement.Name.LocalName == "PageSettings")
                    {
                        // Read page settngs
                        foreach (XNode subNode in nodeElement.Nodes())
                        {
                            if (subNode.NodeType == XmlNodeType.Element)
                            {
                                XElement subElement = (XElement) subNode;
                                // Every settings element needs a Key attribute. A Preview element
                                // also needs TableZebra, TableGrid and PageBorder, because reading
                                // .Value on a missing attribute throws a NullReferenceException.
                                if (subElement.Attribute("Key").Value == "Preview")
                                {
                                    zebra = subElement.Attribute("TableZebra").Value.ToLower() == "true";
                                    grid = subElement.Attribute("TableGrid").Value.ToLower() == "true";
                                    pageBorder = subElement.Attribute("PageBorder").Value.ToLower() == "true";
                                    // Only PaperType A4 together with IsPortrait false switches to
                                    // landscape, 297 by 210 mm. Any other PaperType, or none at
                                    // all, leaves paperSize unchanged. IsPortrait is read only
                                    // once PaperType is A4.
                                    if (subElement.Attribute("PaperType") != null &&
                                        subElement.Attribute("PaperType").Value.Equals("A4",
                                            System.StringComparison.CurrentCultureIgnoreCase) &&
                                        subElement.Attribute("IsPortrait").Value.Equals("false",
                                            System.StringComparison.CurrentCultureIgnoreCase))
                                    {
                                        paperSize = new Size(ResolutionHelper.RoundMmToPx(297),
                                            ResolutionHelper.RoundMmToPx(210));
                                    }
                                }

                                // Margin needs at least four space-separated numbers, used in the
                                // Thickness order left, top, right, bottom; e.g. "20 10 20 10"
                                // gives left 20, top 10, right 20, bottom 10. A double space
                                // creates an empty entry, which double.Parse rejects.
                                string[] borderProperties = subElement.Attribute("Margin").Value.Split(' ');
                                // The culture is set before parsing so that double.Parse reads '.'
                                // as the decimal separator. This changes the calling thread's
                                // culture, and the code does not set it back afterwards.
                                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                                pageMargin = new Thickness(
                                    double.Parse(borderProperties[0]),
                                    double.Parse(borderProperties[1]),
                                    double.Parse(borderProperties[2]),
                                    double.Parse(borderProperties[3]));

                                // Each optional attribute below overrides its default only when it
                                // is present. Boolean flags count as true only for the text "true"
                                // in any letter case; any other value means false.
                                if (subElement.Attribute("IsOddEvenPageMode") != null)
                                {
                                    odd = subElement.Attribute("IsOddEvenPageMode").Value.ToLower() == "true";
                                }

                                if (subElement.Attribute("PrintWaterMark") != null)
                                {
                                    printWaterMark = subElement.Attribute("PrintWaterMark").Value.ToLower() == "true";
                                }

                                if (subElement.Attribute("WaterMarkContent") != null)
                                {
                                    waterMarkContent = subElement.Attribute("WaterMarkContent").Value;
                                }

                                if (subElement.Attribute("UseHighlightBackground") != null)
                                {
                                    useHighlightBackground = subElement.Attribute("UseHighlightBackground").Value.ToLower() == "true";
                                }

                                if (subElement.Attribute("HighlightBackground") != null)
                                {
                                    highlightBackground = subElement.Attribute("HighlightBackground").Value;
                                }

                                if (subElement.Attribute("UseHighlightForeground") != null)
                                {
                                    useHighlightForeground = subElement.Attribute("UseHighlightForeground").Value.ToLower() == "true";
                                }

                                if (subElement.Attribute("HighlightForeground") != null)
                                {
                                    highlightForeground = subElement.Attribute("HighlightForeground").Value;
                                }
                            }
                        }
                    }
                    if (nodeElement.Name.LocalName == "Origin")
                    {
                        pageOrigin = new Origin();

                        // Creat a reader for the current node (which does not comply with the XmlReader interface)
                        XmlDocument xdoc = new XmlDocument();
                        // CreateReader yields an XmlReader over this element alone, so the loaded
                        // document's DocumentElement is the Origin element itself, the XmlElement
                        // form that Origin.Read takes.
                        xdoc.Load(nodeElement.CreateReader());

                        pageOrigin.Read(xdoc.DocumentElement);
                    }
                }
            }
            // All parsed values are applied here, after the loop, including the highlight settings
            // through the initializer. An exception earlier in the parse therefore leaves the
            // previous PageConfiguration, Origin and ResourcesNode untouched.
            PageConfiguration = new PageConfig(
                grid,
                pageMasterPath,
                pageMargin,
                odd,
                pageBorder,
                zebra,
                paperSize,
                printWaterMark,
                waterMarkContent)
                                {
                                    HighlightBackground = highlightBackground,
                                    HighlightForeground = highlightForeground,
                                    UseHighlightForeground = useHighlightForeground,
                                    UseHighlightBackground = useHighlightBackground

                                };
            Origin = pageOrigin;
            this.ResourcesNode = resourcesNode;
        }
    }
}
