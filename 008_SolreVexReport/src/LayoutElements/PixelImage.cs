/*
 * Turns one raster-image layout element into output for several targets: a XAML Paragraph node, a
 * live FlowDocument Paragraph, an Fx builder entry, a DOCX paragraph with an embedded image part,
 * and image bytes for XLSX export. ReadLayoutNodeInner must run first, because it sets the
 * Rotation property that every generator passes through ToRotate to get a concrete bitmap
 * rotation. The XAML and FlowDocument paths share the same sizing rule: the width comes from
 * ComputeWidth on the rotated image width, the height follows the aspect ratio, and the height is
 * capped just below the page content height. Most load failures in these two paths fall back to a
 * bundled placeholder picture and write a debug message instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using SolreVex.Report.Docx;
using SolreVex.Report.Fx;
using SolreVex.Report.Tools;
using SolreVex.Report.UserModifications;
using SolreVex.Report.Utils;
using SolreVex.Report.Xlsx;
using Colors = System.Windows.Media.Colors;
using ImagerLayoutRotation = System.Windows.Media.Imaging.Rotation;
using LayoutRotation       = SolreVex.Report.LayoutElements.Rotation;
using Point       = System.Windows.Point;
using Size        = System.Windows.Size;
using Color       = System.Windows.Media.Color;
using DocxRun     = DocumentFormat.OpenXml.Wordprocessing.Run;
using DocxJustificationValues = DocumentFormat.OpenXml.Wordprocessing.JustificationValues;
using DocxParagraph           = DocumentFormat.OpenXml.Wordprocessing.Paragraph;

namespace SolreVex.Report.LayoutElements
{
    /// <summary>
    /// Represents a standard raster image
    /// </summary>
    internal sealed class PixelImage : Image
    {
        /// <summary>
        /// Image rotation
        /// </summary>
        LayoutRotation Rotation { get; set; }

        /// <summary>
        /// Reads Node to configure report layout element values
        /// </summary>
        /// <param name="nodeImage">Image with configuration node</param>
        protected override void ReadLayoutNodeInner(XmlNode nodeImage)
        {
            // The default is set before the attribute is inspected. A missing attribute, or any
            // value other than the five exact strings below, leaves the rotation at Rotate0.
            Rotation = LayoutRotation.Rotate0;
            if (nodeImage.Attributes["Rotation"] != null)
            {
                var rotationValue = nodeImage.Attributes["Rotation"].Value;
                // Comparisons are exact and case-sensitive, so for example "Auto" or " 90" are
                // ignored and the image stays unrotated.
                if (rotationValue == "0") Rotation   = LayoutRotation.Rotate0;
                else if (rotationValue == "90") Rotation  = LayoutRotation.Rotate90;
                else if (rotationValue == "180") Rotation = LayoutRotation.Rotate180;
                else if (rotationValue == "270") Rotation = LayoutRotation.Rotate270;
                else if (rotationValue == "auto") Rotation = LayoutRotation.Auto;
            }
        }

        /// <summary>
        /// Converts layout rotation enum field into image rotation enum field
        /// </summary>
        /// <param name="rotation">Layout rotation enum field</param>
        /// <param name="originalWidth">Width of the media source object, necessary for use with <see cref="LayoutRotation.Auto"/></param>
        /// <param name="originalHeight">Height of the media source object, necessary for use with <see cref="LayoutRotation.Auto"/></param>
        /// <returns>Corresponding image rotation enum field</returns>
        public static ImagerLayoutRotation ToRotate(LayoutRotation rotation, double originalWidth, double originalHeight)
        {
            // Fixed angles map one-to-one. Only Auto looks at the source dimensions, which is why
            // callers pass the unrotated width and height.
            switch (rotation)
            {
                case LayoutRotation.Rotate0: return ImagerLayoutRotation.Rotate0;
                case LayoutRotation.Rotate90: return ImagerLayoutRotation.Rotate90;
                case LayoutRotation.Rotate180: return ImagerLayoutRotation.Rotate180;
                case LayoutRotation.Rotate270: return ImagerLayoutRotation.Rotate270;
                case LayoutRotation.Auto:
                    // Auto turns landscape images upright: 800x600 gives Rotate270, while a square
                    // 600x600 or a portrait 600x800 gives Rotate0.
                    if (originalHeight < originalWidth) return ImagerLayoutRotation.Rotate270;
                    else return ImagerLayoutRotation.Rotate0;
            }

            // Reached for any enum value that no case handles, so an unexpected value renders
            // unrotated rather than failing.
            return ImagerLayoutRotation.Rotate0;
        }

        /// <summary>
        /// Creates an object that user can modify before the content of the element is eventually converted into a block.
        /// </summary>
        /// <returns>Info holding object that user can modify</returns>
        public override InsertInfoBase CreateUserInsertInfo()
        {
            // The path expression is resolved to a rooted file path so the File.Exists check below
            // can test it on disk.
            string rootedImagePath = ResourceHelpers.RootedResourcePath(base.FileNameXPathExpression, false);
            if (File.Exists(rootedImagePath) == false)
            {
                App.DebugInfo(string.Format(@"Error: no file at ""{0}""", rootedImagePath));
                // The missing file is replaced by the bundled placeholder resource. Only the
                // preview bitmap changes; ImageFilePath below still carries the original
                // expression.
                rootedImagePath = SolreVex.Report.Utils.AssemblyUri.CreateRelativeResourceString("Images/NoPic_100x100.PNG");
            }

            BitmapSource pixelSource = null;
            // Dispatcher.Invoke runs the load synchronously on the application's dispatcher
            // thread, so pixelSource is assigned by the time Invoke returns and the info object is
            // built.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
                                                                  {
                                                                      // The preview is always loaded unrotated; the
                                                                      // Rotation setting is not applied here.
                                                                      pixelSource = Images.MakeCachedBitmapImage(rootedImagePath, ImagerLayoutRotation.Rotate0);
                                                                  });
            return new InsertInfoImage()
            {
                ImageFilePath = base.FileNameXPathExpression,
                ImageSource = pixelSource,
                PageWidthPercent = base.PageWidthPercent
            };
        }

        /// <summary>
        /// Generates xaml inline element node created for specific subclass
        /// </summary>
        /// <param name="nodeXaml">XAML inline element node converted from this layout element</param>
        /// <param name="dataIter">Data selector iterator</param>
        [STAThread]
        public override void GenerateXamlNodeInner(XElement nodeXaml, DataIterator dataIter)
        {
            // The image path is taken from the current data position, so the same layout element
            // can show a different file for each iterated record.
            XPathNodeIterator nodeIter = dataIter.RtmlIter;
            var imagePath = GetImagePath(nodeIter);

            // This page-percentage width is used only if loading fails before ComputeWidth runs.
            // For example, 50 percent of a 600-unit content width gives 300.
            double targetWidth = base.PageWidthPercent / 100.0 * App.DataModel.Configuration.PageConfig.ContentSize.Width;
            // These 100x100 defaults give the placeholder a square aspect ratio when the source
            // dimensions could not be read.
            double imageWidth = 100.0, imageHeight = 100.0;

            try
            {
                BitmapImage imageSource = Images.MakeCachedBitmapImage(imagePath, ImagerLayoutRotation.Rotate0);
                imageWidth = imageSource.Width;
                imageHeight = imageSource.Height;

                // The rotation is resolved from the unrotated size, because Auto compares the
                // original width and height.
                ImagerLayoutRotation rotation = PixelImage.ToRotate(Rotation, imageWidth, imageHeight);
                if (rotation != ImagerLayoutRotation.Rotate0)
                {
                    // The rotated copy is loaded only to read its swapped width and height. The
                    // XAML node points at the unrotated file and rotates it in its BitmapImage.
                    BitmapImage rotatedImageSource = Images.MakeCachedBitmapImage(imagePath, rotation);
                    imageWidth  = rotatedImageSource.Width;
                    imageHeight = rotatedImageSource.Height;
                }
                
                // The width is computed from the rotated width, so a 90 or 270 degree turn sizes
                // the image by its original height.
                targetWidth = base.ComputeWidth(imageWidth, null);

                // The rotation is passed on so the generated BitmapImage markup rotates the file
                // itself when it is rendered.
                CreateXamlImageNode(nodeXaml, imagePath, targetWidth, imageWidth, imageHeight, rotation);
            }
            catch (Exception ex)
            {
                // The fallback uses a component resource URI. Its width and height are whatever
                // was read before the failure, or 100x100 if nothing was read.
                CreateXamlImageNode(nodeXaml, "/RTreport;component/Images/NoPic_100x100.PNG", targetWidth, imageWidth, imageHeight);

                App.DebugInfo(string.Format("Error: load pixel image error. {0}, \n message {1}", ex.Source, ex.Message));
            }
        }

        /// <summary>
        /// Generates FlowDocument block created for specific subclass
        /// </summary>
        /// <param name="parentBlocks">FlowDocument block collection</param>
        /// <param name="dataIter">Data selector iterator</param>
        [STAThread]
        public override void GenerateBlockInner(BlockCollection parentBlocks, DataIterator dataIter)
        {
            // Mirrors GenerateXamlNodeInner, except that the bitmap already loaded with its
            // rotation is placed straight into the block.
            XPathNodeIterator nodeIter         = dataIter.RtmlIter;
            string            imagePath        = GetImagePath(nodeIter);
            double            targetWidth      = this.PageWidthPercent / 100.0 * App.DataModel.Configuration.PageConfig.ContentSize.Width;
            double            imageWidth       = 100.0;
            double            imageHeight      = 100.0;
            BitmapImage imageSource;

            try
            {
                imageSource = Images.MakeCachedBitmapImage(imagePath, ImagerLayoutRotation.Rotate0);
                imageWidth = imageSource.Width;
                imageHeight = imageSource.Height;

                ImagerLayoutRotation rotation = PixelImage.ToRotate(this.Rotation, imageWidth, imageHeight);
                if (rotation != ImagerLayoutRotation.Rotate0)
                {
                    // Unlike the XAML path, this rotated bitmap replaces the source, because the
                    // block shows the object as it is and does not rotate it again.
                    imageSource = Images.MakeCachedBitmapImage(imagePath, rotation);
                    imageWidth = imageSource.Width;
                    imageHeight = imageSource.Height;
                }

                targetWidth = base.ComputeWidth(imageWidth, null);

                CreateImageBlock(parentBlocks, imageSource, targetWidth, imageWidth, imageHeight);
            }
            catch (Exception ex)
            {
                // The placeholder is built directly, without the helper loader. CacheOption is set
                // before first use so the picture is read fully when it loads.
                imageSource = new BitmapImage(new Uri("/RTreport;component/Images/NoPic_100x100.PNG", UriKind.Relative));
                imageSource.CacheOption = BitmapCacheOption.OnLoad;
                
                CreateImageBlock(parentBlocks, imageSource, targetWidth, imageWidth, imageHeight);

                App.DebugInfo(string.Format("Error: load pixel image error. {0}, \n message {1}", ex.Source, ex.Message));
            }
        }

        private void CreateXamlImageNode(XElement nodeXaml, string imagePath, double targetWidth, double imageWidth, double imageHeight, ImagerLayoutRotation rotation = ImagerLayoutRotation.Rotate0)
        {
            // The height keeps the aspect ratio. For example, targetWidth 300 and a 600x400 image
            // give 200.
            double targetHeight = (targetWidth / imageWidth) * imageHeight;
            // If the height would exceed the page content height, it is capped one unit below it.
            // For example, a content height of 900 caps 1200 to 899. The width is not reduced.
            if (targetHeight > App.DataModel.Configuration.PageConfig.ContentSize.Height)
            {
                // Because only the height shrinks, the UniformToFill stretch fills the box at full
                // width and crops the parts that overflow vertically.
                targetHeight = App.DataModel.Configuration.PageConfig.ContentSize.Height - 1;
            }

            // InvariantCulture keeps a period as the decimal separator, so the XAML parses the
            // same way in every locale.
            string targetWidthStr = targetWidth.ToString(CultureInfo.InvariantCulture);
            string targetHeightStr = targetHeight.ToString(CultureInfo.InvariantCulture);

            XNamespace pNs = @"http://schemas.microsoft.com/winfx/2006/xaml/presentation"; //Presentation namespace

            // Builds Paragraph > InlineUIContainer > Image > Image.Source > BitmapImage, all in
            // the WPF presentation namespace, so the markup can be loaded as FlowDocument content.
            XElement xnodeImage = new XElement(pNs + "Image");
            xnodeImage.Add(new XAttribute("Width", targetWidthStr),
                               new XAttribute("Height", targetHeightStr),
                               new XAttribute("Stretch", "UniformToFill"));

            XElement XImagePropNode = new XElement(pNs + "Image.Source");
            xnodeImage.Add(XImagePropNode);
            XElement XImageSourceNode = new XElement(pNs + "BitmapImage");
            // The rotation enum is written as its name, for example Rotate90, which is the form
            // XAML expects for BitmapImage.Rotation.
            XImageSourceNode.Add(new XAttribute("UriSource", imagePath), new XAttribute("CacheOption", "OnLoad"), new XAttribute("Rotation", rotation));
            XImagePropNode.Add(XImageSourceNode);

            XElement xnodeInlineContainer = new XElement(pNs + "InlineUIContainer");
            xnodeInlineContainer.Add(xnodeImage);

            XElement xnodeParagraph = new XElement(pNs + "Paragraph");
            // The white paragraph background is set before Style is added, so a local value wins
            // over any background the style sets.
            xnodeParagraph.Add(new XAttribute("Background", "White"));
            xnodeParagraph.Add(xnodeInlineContainer);
            if (string.IsNullOrEmpty(base.Style) == false)
            {
                // The raw Style string goes into the markup as written. CreateImageBlock, by
                // contrast, first extracts a resource key from it.
                xnodeParagraph.Add(new XAttribute("Style", base.Style));
                
            }

            nodeXaml.Add(xnodeParagraph);
        }

        private void CreateImageBlock(BlockCollection parentBlocks, BitmapImage imageSource, double targetWidth, double imageWidth, double imageHeight)
        {
            // Uses the same aspect-ratio and cap rule as CreateXamlImageNode, so both render paths
            // give the same box size.
            double targetHeight = (targetWidth / imageWidth) * imageHeight;
            if (targetHeight > App.DataModel.Configuration.PageConfig.ContentSize.Height)
            {
                targetHeight = App.DataModel.Configuration.PageConfig.ContentSize.Height - 1;
            }


            System.Windows.Controls.Image image = new System.Windows.Controls.Image() {Width   = targetWidth,
                                       Height  = targetHeight,
                                       Stretch = Stretch.UniformToFill,
                                       Source  = imageSource};

            InlineUIContainer uiContainer = new InlineUIContainer();
            uiContainer.Child = image;

            System.Windows.Documents.Paragraph para = new System.Windows.Documents.Paragraph();
            para.Background = new SolidColorBrush(Colors.White);
            para.Inlines.Add(uiContainer);
            if (string.IsNullOrEmpty(base.Style) == false)
            {
                // The resource key is extracted from the Style text before lookup.
                string styleKey = StyleResourceHelper.ExtractKey(base.Style);

                // With dynamic resources the paragraph keeps a live reference, so a later change
                // to the resource restyles it. Otherwise the style is resolved once now.
                if (Flags.UseDynamicStyleResource)
                {
                    para.SetResourceReference(System.Windows.Documents.Paragraph.StyleProperty, styleKey);
                }
                else
                {
                    para.Style = FlowDocumentHelper.GetResourceStyle(styleKey);
                }
            }

            parentBlocks.Add(para);
        }

        [STAThread]
        public override void GenerateFxInner(Fx.Builder builder, ICollection<Entry> entries, DataIterator iter)
        {
            // When no Style is set, style stays null and the style extractor calls below receive
            // null, with Center given as the alignment default.
            Style style = null;
            if (!string.IsNullOrEmpty(Style))
            {
                string styleKey = StyleResourceHelper.ExtractKey(Style);
                style = builder.GetResourceStyle(styleKey);
            }

            // The entry keeps the width formats and the unresolved layout rotation instead of
            // pixel sizes, so measuring and any Auto decision are left to whatever consumes the
            // entry.
            var entry = new PixelImageEntry
                        {
                            Path            = GetImagePath(iter.RtmlIter),
                            PageWidthPercent = PageWidthPercent,
                            WidthFormat      = Width,
                            MaxWidthFormat   = MaxWidth,
                            Margin           = builder.StyleExtractor.GetBlockMargin(style),
                            Alignment        = builder.StyleExtractor.GetBlockTextAlignment(style, TextAlignment.Center),
                            Rotation         = Rotation
                        };
            // A supplied collection gathers the entry for its owner; otherwise the image goes
            // straight into the builder under the current XAML id.
            if (entries != null)
            {
                entries.Add(entry);
            }
            else
            {
                builder.AddImage(iter.XamlIdName, entry);
            }
        }

        #region GenerateDocx - Generates docx element(s) based on the type of layout element
        /// <summary>
        /// Generates the docx element based on the pixel data of an image
        /// </summary>
        /// <param name="docxElement">document body docx</param>
        /// <param name="iter"></param>
        public override void GenerateDocxElementInner(OpenXmlElement docxElement, DataIterator iter)
        {
            string imagePath = GetImagePath(iter.RtmlIter);

            try
            {
                // This path builds BitmapImage objects directly from the path and does not use the
                // helper loader the other generators use.
                BitmapImage imageSource = new BitmapImage(new Uri(imagePath, UriKind.RelativeOrAbsolute));
                double      originalWidth          = imageSource.Width;
                double      originalHeight           = imageSource.Height;
                ImagerLayoutRotation textRot = PixelImage.ToRotate(Rotation, originalWidth, originalHeight);

                if (textRot != ImagerLayoutRotation.Rotate0)
                {
                    // Rotation can only be set between BeginInit and EndInit, so a new object is
                    // built instead of changing the loaded one. Freeze then makes it read-only.
                    imageSource = new BitmapImage();
                    imageSource.BeginInit();
                    imageSource.CacheOption = BitmapCacheOption.OnLoad;
                    imageSource.UriSource = new Uri(imagePath, UriKind.RelativeOrAbsolute);
                    imageSource.Rotation = textRot;
                    imageSource.EndInit();
                    imageSource.Freeze();

                    originalWidth = imageSource.Width;
                    originalHeight = imageSource.Height;
                }

                // Unlike the XAML and FlowDocument paths, the width here is also limited by
                // MaxWidth.
                double width  = base.ComputeWidth(originalWidth, base.MaxWidth);
                double height = (width / originalWidth) * originalHeight;

                double maxHeight = App.DataModel.Configuration.PageConfig.ContentSize.Height;
                if (height > maxHeight)
                {
                    height = maxHeight - 1;
                }

                // The relationship id links the inserted image part to the drawing in the run, so
                // the same relId must be used in both calls.
                string relId = ImageHelper.NewImageRelationshipId();
                // The bitmap is stored under the PNG image part type whatever the source file's
                // extension.
                App.OutputModule.DocxWriting.Writer.InsertPixelImagePart(relId, imageSource, ImagePartType.Png);

                DocxParagraph paragraph      = new DocxParagraph();
                AppendDocxParagraphProperties(paragraph, iter);

                // Sizes are converted to EMUs at 9525 per unit (914400 per inch divided by 96),
                // and the cast truncates. For example, a width of 300 gives 2857500.
                DocxRun   imageRun       = ImageHelper.GenerateImageRun(
                                                (int)(width * 9525.0),
                                                (int)(height * 9525.0),
                                                relId);

                paragraph.Append(imageRun);
                docxElement.Append(paragraph);
            }
            catch (Exception ex)
            {
                // On failure nothing is appended to the document, so unlike the XAML and
                // FlowDocument paths there is no placeholder.
                App.DebugInfo(string.Format("Error: Load pixel image error. {0}, \n message {1}", ex.Source, ex.Message));
            }
        }
        #endregion

        protected override ImagePartType? GetXslxImagePartType(DataIterator iter)
        {
            // The part type comes from the file extension alone, taken from the path for the
            // current data position.
            string ext =  Path.GetExtension(Path.GetFileName(GetImagePath(iter.RtmlIter)));
            ImagePartType? type = SolreVex.Report.Xlsx.Image.GetImagePartType(ext);
            // A recognised but non-bitmap type is rejected with a message. An unrecognised
            // extension gives null from the helper and is returned without a message.
            if (type != null && !SolreVex.Report.Xlsx.Image.IsBitmapImagePartType((ImagePartType)type))
            {
                App.DebugInfo(string.Format(@"Error: Image extension ""{0}"" appears incompatible with {1} for exporting to XLSX", ext, nameof(PixelImage)));
                return null;
            }

            return type;
        }
        
        protected override void FeedXlsxImageData(MemoryStream data, ref double width, ref double height, ref double dpiX, ref double dpiY, DataIterator iter)
        {
            // Writes the encoded image into data and reports its size and resolution through the
            // ref parameters for the XLSX writer.
            string imagePath = GetImagePath(iter.RtmlIter);
            string ext =  Path.GetExtension(Path.GetFileName(imagePath));

            BitmapImage image = Images.MakeCachedBitmapImage(imagePath, ImagerLayoutRotation.Rotate0);
            // The rotation is resolved from the unrotated size, as in the other generators, so
            // Auto behaves the same in XLSX output.
            ImagerLayoutRotation rotation = PixelImage.ToRotate(Rotation, image.Width, image.Height);
            if (rotation != ImagerLayoutRotation.Rotate0)
            {
                image = Images.MakeCachedBitmapImage(imagePath, rotation);
            }
            
            BitmapEncoder encoder = Images.CreateImageEncoder(ext);
            // With no encoder for the extension, the method returns before writing anything,
            // leaving data empty and the ref values as the caller passed them.
            if (encoder == null)
            {
                App.DebugInfo(string.Format(@"Error: Cannot create encoder for bitmap image with extension ""{0}"" during exporting to XLSX", ext));
                return;
            }
            // The encoded frame is the rotated bitmap, so the stored bytes already show the final
            // orientation.
            encoder.Frames.Add(BitmapFrame.Create(image));
            encoder.Save(data);

            // The size is read after rotation, so a turned image reports its swapped width and
            // height. DPI is reported alongside the width and height.
            width  = image.Width;
            dpiX   = image.DpiX;
            height = image.Height;
            dpiY   = image.DpiY;
        }

        protected override XElement SerializeImageToXElement()
        {
            // The element name PixelImage tags the serialized node with this image kind;
            // SerializeToXElementInner adds the Rotation attribute to it.
            return new XElement("PixelImage");
        }

        protected override void SerializeToXElementInner(XElement xnodeImage)
        {
            // Written as ReadLayoutNodeInner reads it: "0", "90", "180", "270" or "auto".
            xnodeImage.Add(new XAttribute("Rotation", Rotation == LayoutRotation.Auto ? "auto" : Rotation.ToString().Substring("Rotate".Length)));
        }
    }
}
