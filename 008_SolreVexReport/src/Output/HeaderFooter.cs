/*
 * Builds WPF header and footer grids from a page master XML file. The root's Header and Footer
 * elements each hold three children in a fixed order: a XAML block whose first child is a Grid
 * with Width and Height, an images list and a placeholders list. Grids, sizes and placeholder
 * lists go back to the caller through ref parameters, and grids can also be added to a shared
 * static HostVisual. HeaderFooterPlaceholder expands a "%"-delimited text into data-file values,
 * system values or kept markup. Only placeholders that still hold A or U markup are collected.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using SolreVex.Report.Language;
using SolreVex.Report.PageMaster;
using SolreVex.Report.Ui;
using SolreVex.Report.Utils;
using System.Windows.Documents;

namespace SolreVex.Report.Output
{
    public static class HeaderFooter {

        private static FlowDocument flowDoc = new FlowDocument();
        /// <summary>
        /// Shared by all callers: when doAddToHostVisual is set, every generated grid is appended
        /// here, and nothing in this class removes them.
        /// </summary>
        public static HostVisual HeaderFooterContainerVisual = new HostVisual();

        /// <summary>
        /// Only the Header and Footer elements whose flag is set are processed. Their results
        /// replace the values behind the matching ref parameters, and the placeholder lists are
        /// appended to, not cleared.
        /// </summary>
        public static void CreateHeaderFooter(string pageMasterPath, 
            ref Grid gridHeader, ref List<HeaderFooterPlaceholder> listHeaderPlaceholder, ref Size sizeHeader,
            ref Grid gridFooter, ref List<HeaderFooterPlaceholder> listFooterPlaceholder, ref Size sizeFooter, 
            bool doGenerateHeader, bool doGenerateFooter, bool doAddToHostVisual)
        {
            XElement xmlFile = null; 

            try
            {
                var xdocHeaderFooter = Utensils.Xml.LoadXDocument(pageMasterPath);
                // The document's first node must be the root element, or the cast fails.
                xmlFile = (XElement)xdocHeaderFooter.FirstNode;
            }
            catch (XmlException err)
            {
                App.DebugInfo($"Error: Error load page master file \"{pageMasterPath}\", line {err.LineNumber}, pos {err.LinePosition}");

                // Load errors are logged and then rethrown as code 4000, keeping the XML line and
                // position.
                throw new Utils.EncodedException(4000, err.Message, err.LineNumber, err.LinePosition, null, err);
            }

            foreach (var node in xmlFile.Nodes())
            {
                if (node.NodeType == XmlNodeType.Element)
                {
                    var nodeHeaderFooter = (XElement)node;
                    // If the file has two Header elements, the second one replaces the grid and
                    // size from the first, but its placeholders are added to the same list.
                    if (doGenerateHeader && nodeHeaderFooter.Name.LocalName == "Header")
                        GenerateHeaderFooter(nodeHeaderFooter, 
                            ref gridHeader, ref listHeaderPlaceholder, ref sizeHeader, 
                            pageMasterPath, doAddToHostVisual );

                    if (doGenerateFooter && nodeHeaderFooter.Name.LocalName == "Footer")
                        GenerateHeaderFooter(nodeHeaderFooter, 
                            ref gridFooter, ref listFooterPlaceholder, ref sizeFooter, 
                            pageMasterPath, doAddToHostVisual);
                }
            }
        }


        /// <summary>
        /// Reads the node's first child as the XAML block, and its next two siblings as the images
        /// and placeholders nodes. Image and placeholder lookups then search the grid that was just
        /// parsed.
        /// </summary>
        private static void GenerateHeaderFooter(XElement nodeHeaderFooter, 
            ref Grid gridHeaderFooter, ref List<HeaderFooterPlaceholder> headerFooterPlaceholders, ref Size sizeHeaderFooter, 
            string pageMasterPath, bool doAddToHostVisual)
        {
            var xmlXaml = (XElement)nodeHeaderFooter.FirstNode;
            try
            {
                if (xmlXaml != null)
                {
                    // The Grid markup is the XAML block's first child, serialized back to text so
                    // XamlReader can parse it.
                    gridHeaderFooter = (Grid)XamlReader.Parse(xmlXaml.FirstNode.ToString(), true);
                    // Width and Height are read from the same Grid element. double.Parse uses the
                    // current culture, and it throws if either attribute is missing.
                    var width = double.Parse(((XElement)((XElement)xmlXaml.FirstNode)).Attribute("Width").Value);
                    var height = double.Parse(((XElement)((XElement)xmlXaml.FirstNode)).Attribute("Height").Value);
                    sizeHeaderFooter = new Size(width, height);
                }
                else  //if this is the placeholder for a specific page master content
                {
                    // An empty Header or Footer element yields an empty grid of size 0×0, so
                    // callers always get a non-null grid.
                    gridHeaderFooter = new Grid();
                    sizeHeaderFooter = new Size(0, 0);
                }
            }
            catch (XmlException err)
            {
                // Only XmlException is caught here. The ref grid then keeps whatever value the
                // caller passed in, and the code below runs on that value.
                App.DebugInfo($"Error: Header/Footer error, source {err.Source}, line {err.LineNumber}, pos {err.LinePosition}");
            }


            if(doAddToHostVisual)
                HeaderFooterContainerVisual.Children.Add(gridHeaderFooter);
            
            // Runs after the grid joins the host visual but before placeholders fill the text
            // boxes. This pass only touches the text the XAML itself carries.
            ExchangeSpecialCharacter(gridHeaderFooter);

            if (xmlXaml != null)
            {
                // The order matters: images must directly follow the XAML block, and placeholders
                // must follow images.
                var nodeImages = (XElement)xmlXaml.NextNode;
                GenerateImages(nodeImages, gridHeaderFooter, pageMasterPath);

                var nodePlaceholders = (XElement)nodeImages.NextNode;
                GeneratePlaceholders(nodePlaceholders, gridHeaderFooter, headerFooterPlaceholders);
            }
        }

      
        /// <summary>
        /// Only direct children of the grid are visited, so a TextBox nested inside another panel
        /// is skipped.
        /// </summary>
        private static void ExchangeSpecialCharacter(Grid grdTranslate)
        {
            foreach (UIElement uiObject in grdTranslate.Children)
            {
                var txtBox = uiObject as TextBox;

                if (txtBox != null)
                {
                    txtBox.Text = StringHelpers.DecodeWhiteEntities(txtBox.Text);

                    // Whitespace-only text becomes truly empty, for example "   " becomes "".
                    if (txtBox.Text.Trim().Equals(""))
                        txtBox.Text = "";
                }

            }
        }

        /// <summary>
        /// Only elements carrying ImageName are handled. ImageFileName is resolved first against
        /// the page master's folder, then against the resource directory.
        /// </summary>
        public static void GenerateImages(XElement nodeImages, Grid gridHeaderFooter, string pageMasterFilePath)
        {
            foreach (var node in nodeImages.Nodes())
            {
                if (node.NodeType == XmlNodeType.Element)
                {
                    var nodeImage = (XElement)node;

                    if (nodeImage.Attribute("ImageName") != null)
                    {
                        string imageFileName = nodeImage.Attribute("ImageFileName").Value;
                        string pageMasterDir = Path.GetDirectoryName(pageMasterFilePath);
                        string imagePath = Path.Combine(pageMasterDir, imageFileName);

                        // The first candidate is dropped if it escapes the page master folder or
                        // does not exist, for example "..\x.png".
                        if (!IsInsideDirectory(pageMasterDir, imagePath) || !File.Exists(imagePath))
                        {
                            string resourceDir = ResourceHelper.GetResourceDirectory(pageMasterFilePath);
                            imagePath = Path.Combine(resourceDir, imageFileName);
                            bool isInside = IsInsideDirectory(resourceDir, imagePath);
                            if(!isInside || !File.Exists(imagePath))
                            {
                                App.DebugInfo($"Error: No image file at \"{imagePath}\""); 
                            }
                            // A path outside the resource directory becomes null. GenerateImage
                            // then fails to open it and shows the fallback picture. A path that is
                            // inside but missing is only logged here and fails the same way later.
                            if (!isInside)
                            {
                                imagePath = null;
                            }
                        }
                        GenerateImage(gridHeaderFooter, nodeImage, imagePath);

                    }
                }
            }
        }

        /// <summary>
        /// Compares full paths without regard to case. A trailing separator is added to the root so
        /// that a sibling such as "C:\pm2\a.png" does not count as inside "C:\pm". For example,
        /// "C:\pm\..\x.png" resolves to "C:\x.png", which is outside.
        /// </summary>
        private static bool IsInsideDirectory(string baseDir, string path)
        {
            // A null or empty base directory means the current working directory.
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Looks up the Image element named by ImageName in the grid and loads the file into it.
        /// Any failure, including a null path or a missing element, lands in the catch block.
        /// </summary>
        private static void GenerateImage(Grid grdHeaderFooter, XElement nodeImage, string imagePath)
        {
            string nodeName = "";
            try
            {
                nodeName = nodeImage.Attribute("ImageName").Value;
                var imgImage = (Image)LogicalTreeHelper.FindLogicalNode(grdHeaderFooter, nodeName);

                var bReader = new BinaryReader(File.Open(imagePath, FileMode.Open, FileAccess.Read));
 
                //The following lines handle the caching/loading of the image file,
                //so that the file is not kept locked by the loaded image.
                var fileInf = new FileInfo(imagePath);
                // The whole file is read into memory. The cast to int limits this to files under 2
                // GB.
                var imageData = bReader.ReadBytes((int)fileInf.Length);
                bReader.Close();

                var temp = new BitmapImage();
                temp.CacheOption = BitmapCacheOption.Default;
                temp.BeginInit();
                temp.StreamSource = new MemoryStream(imageData);
                temp.EndInit();

                imgImage.Stretch = Stretch.Uniform;
                imgImage.Source = temp;
                // Tag keeps the resolved path on the image element.
                imgImage.Tag = imagePath;
            }
            catch (Exception err)
            {
                // The name is read again because nodeName may still be "" if reading the attribute
                // was what threw.
                var nodeName2 = nodeImage.Attribute("ImageName").Value;
                var imgImage = (Image)LogicalTreeHelper.FindLogicalNode(grdHeaderFooter, nodeName2);
                if (imgImage != null)
                {
                    imgImage.Source = new BitmapImage(AssemblyUri.CreateRelativeUri("Images/NoPic_100x100.PNG"));
                }

                App.DebugInfo($"Error: Loading image \"{nodeName2}\" failed, at {err.Source}, {err.Message}");
            }
        }

        /// <summary>
        /// Each placeholder element needs TextBoxName and Text attributes, and the named TextBox
        /// must exist in the grid. Otherwise a NullReferenceException or InvalidCastException
        /// escapes.
        /// </summary>
        private static void GeneratePlaceholders(XElement nodePlaceholders, Grid grdHeaderFooter, List<HeaderFooterPlaceholder> headerFooterPlaceholders)
        {
            foreach (var node in nodePlaceholders.Nodes())
            {
                if (node.NodeType == XmlNodeType.Element)
                {
                    var nodePlaceholder = (XElement)node;

                    var placeholder = new HeaderFooterPlaceholder();
                    placeholder.TextBoxName = nodePlaceholder.Attribute("TextBoxName").Value;
                    placeholder.Text = nodePlaceholder.Attribute("Text").Value;

                    var textBox = (TextBox)LogicalTreeHelper.FindLogicalNode(grdHeaderFooter, placeholder.TextBoxName);
                    // GetPlaceholderContent also overwrites placeholder.Text with the expanded
                    // result.
                    textBox.Text = placeholder.GetPlaceholderContent();

                    // The check runs on the rewritten Text. A and U segments are copied into it
                    // unchanged, so their markup is still found.
                    if (Placeholders.ContainsMarkup("A", placeholder.Text) ||
                        Placeholders.ContainsMarkup("U", placeholder.Text))
                        headerFooterPlaceholders.Add(placeholder);
                }
            }
        }

        /// <summary>
        /// Used for example after the change of a placeholder to
        /// update/refresh the header and footer control
        /// </summary>
        public static void UpdateHeaderFooter(Grid grdHeaderFooter)
        {
            // Measure and Arrange use the grid's own Width and Height, so those must already be
            // set, for example from the page master XAML.
            Size size = new Size(grdHeaderFooter.Width, grdHeaderFooter.Height);

            grdHeaderFooter.Measure(size);
            grdHeaderFooter.Arrange(new Rect(size));
            grdHeaderFooter.UpdateLayout();
        }
    }

    /// <summary>
    /// Holds a target TextBox name and the raw placeholder text.
    /// </summary>
    public class HeaderFooterPlaceholder
    {
        public string TextBoxName { get; set; }
        public string Text { get; set; }

        public HeaderFooterPlaceholder(HeaderFooterPlaceholder headerFooterPlaceholder)
        {
            // A null source gives empty strings, so both properties never start out null.
            TextBoxName = (headerFooterPlaceholder == null ? string.Empty : headerFooterPlaceholder.TextBoxName);
            Text = (headerFooterPlaceholder == null ? string.Empty : headerFooterPlaceholder.Text);
        }

        /// <summary>
        /// Chains to the copy constructor with null, so a new instance has TextBoxName and Text set
        /// to "".
        /// </summary>
        public HeaderFooterPlaceholder(): this(null) {}

        public string GetPlaceholderContent()
        {
            var stringBuilder = new StringBuilder();

            // Splits on "%" and drops empty pieces, so the delimiters themselves never reach the
            // output. For example, "Title% %" gives "Title" and " ". The second piece trims to
            // empty, so the result is "Title".
            var arrayActualPlaceholder = Text.Split(new[] { "%" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var placeholder in arrayActualPlaceholder)
            {
                string placeholderContent = null;

                // The markup opener decides the kind of piece: D reads the data file, S reads a
                // system value, and A and U are kept verbatim. Anything else is plain text.
                if (placeholder.StartsWith(Placeholders.GetMarkupOpen("D")))
                    placeholderContent = GetDataFromDataFile(Placeholders.GetMarkupBody(placeholder));

                else if (placeholder.StartsWith(Placeholders.GetMarkupOpen("S")))
                    placeholderContent = GetDataFromSystem(Placeholders.GetMarkupContent(placeholder));

                else if (placeholder.StartsWith(Placeholders.GetMarkupOpen("A")))
                    placeholderContent = placeholder;

                else if (placeholder.StartsWith(Placeholders.GetMarkupOpen("U")))
                    placeholderContent = placeholder;

                else
                {
                    placeholderContent = StringHelpers.DecodeWhiteEntities(placeholder);
                    if (placeholderContent.Trim().Equals("")) //trim because we separated pat of the original string and therefore deleted a white space
                        placeholderContent = ""; //set, to 'trigger' the load of the styling when Text is empty
                }

                stringBuilder.Append(placeholderContent);
            }

            // Assigning to Text means a second call expands the already-expanded string, not the
            // original.
            return Text = stringBuilder.ToString();
        }

        /// <summary>
        /// Resolves an XPath against the configured data file and returns the named attribute's
        /// value, or "" when there is no match or no such attribute.
        /// </summary>
        private string GetDataFromDataFile(string strXPath)
        {
            var nav = App.DataModel.Configuration.DataFileRootIterator;
            string strAttributeName = "";

            // ParseXPath also returns the attribute name through the ref argument.
            var nodeIter = Facility.ParseXPath(strXPath, nav, ref strAttributeName);
            if (nodeIter == null)
                return "";

            // Only the first match is used. The navigator must be built over an XmlNode-based
            // document for the IHasXmlNode cast to work.
            var node = ((IHasXmlNode)nodeIter.Current).GetNode();

            if (node.Attributes[strAttributeName] == null)
                return "";

            return node.Attributes[strAttributeName].Value;
        }

        private string GetDataFromSystem(string variableName)
        {
            var date = DateTime.Now;
            // The date and time use the short patterns of the culture configured in
            // Register.UsedCulture.
            var culture = new CultureInfo(Register.UsedCulture);

            string content = "";

            // Names other than ReportDate, ReportTime and PathToReport give "".
            if (variableName == "ReportDate")
                content = date.ToString(culture.DateTimeFormat.ShortDatePattern);

            else if (variableName == "ReportTime")
            content = date.ToString(culture.DateTimeFormat.ShortTimePattern);

            else if (variableName == "PathToReport")
                content = App.DataModel.Configuration.DataFilePath;

            return content;
        }
    }
}
