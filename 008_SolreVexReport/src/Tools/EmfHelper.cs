/*
 * Loads EMF/WMF vector images into WPF through one shared Ab2d ReaderWmf, either as an
 * ImageSource, an Image element, a reader-built element, or serialized XAML. Every read method
 * first stores the path in LastFileName, because the resource-key callback names DrawingImage
 * resources after that file while the read is running. GetImageXaml reads the file, then
 * serializes what the reader holds from that read. Bitmaps embedded in the image are written as
 * PNG files into a fresh directory, and the method returns a cleanup delegate that deletes the
 * directory.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.IO;

using Ab2d;
using Ab2d.Common.ReaderWmf;

using SolreVex.Report.Utils;

namespace SolreVex.Report.Tools;

internal class EmfHelper
{
    #region private Members

    /// <summary>
    /// A single reader is reused for every call, so EmbeddedBitmapImages and GetXaml always reflect
    /// the most recent read.
    /// </summary>
    private Ab2d.ReaderWmf emfReader = new ReaderWmf();

    #endregion private Members

    #region Properties

    private Ab2d.ReaderWmf EmfReader
    {
        get { return emfReader; }
    }

    /// <summary>
    /// Read by ResolveResourceKeyCallback during a read, so it must be set before the reader is
    /// called.
    /// </summary>
    private string lastFileName;
    public string LastFileName
    {
        get { return lastFileName; }
        set { lastFileName = value; }
    }
    #endregion Properties


    #region Constructors

    public EmfHelper()
    {
    }

    #endregion

    #region Methods

    /// <summary>
    /// Get WPF element with a drawing image (either a DrawingImage or a vector element that can be used for high quality zoom)
    /// </summary>
    /// <param name="imagePath"></param>
    /// <returns></returns>
    public System.Windows.Media.ImageSource GetDrawingImage(string imagePath)
    {
        LastFileName = imagePath;
        EmfReader.ReadPatternBrushes = false;
        EmfReader.CombineGradientPolygons = false;
        // ReadGeometry builds an Image element; only its Source is handed back here.
        return EmfReader.ReadGeometry(LastFileName, GetSettings()).Source;
    }

    /// <summary>
    /// Same read as GetDrawingImage, but the caller gets the whole Image element instead of only
    /// its source.
    /// </summary>
    public System.Windows.Controls.Image GetDrawingImage2(string imagePath)
    {
        LastFileName = imagePath;
        EmfReader.ReadPatternBrushes = false;
        EmfReader.CombineGradientPolygons = false;
        return EmfReader.ReadGeometry(LastFileName, GetSettings());
    }

    /// <summary>
    /// Gets the WPF import image element tuple, with {0} xaml content, {1} cleanup-delegate, {2} size of containing ImageSource object 
    /// </summary>
    /// <param name="imagePath"></param>
    /// <returns></returns>
    public Tuple<string, System.Action, Size> GetImageXaml(string imagePath)
    {
        var imageSource = GetDrawingImage(imagePath);
        // The size comes from the ImageSource's own Width and Height, not from any element that
        // later hosts it.
        Size sourceSize = new Size(imageSource.Width, imageSource.Height);

        // With no embedded bitmaps, any image reference in the XAML is written as {x:Null}.
        var resolveImagePathHandler = new ResolveImagePathDelegate(bitmapSource => { return "{x:Null}"; });
        // Stays null when the image has no embedded bitmaps, so callers must check it before
        // invoking it.
        Action cleanupDelegate = null;

        // Headless use of ReaderWmf doesn't set up ResolveImagePath unless WpfXamlWriterSettings are supplied
        if (EmfReader.EmbeddedBitmapImages.Count > 0)
        {
            // A new GUID gives every call its own directory, so repeated reads of the same file
            // never share or overwrite bitmap files.
            var emfBasename = $"{Registry.GetReportName()}.{Path.GetFileName(imagePath)}.{Guid.NewGuid().ToString("D")}";
            var embeddedBitmapsPath = Flags.placeTemporaryEmfEmbeddedBitmapsInProjectDir ? Path.Combine(App.DataModel.Configuration.ProjectDirectory, emfBasename) : Path.Combine(Path.GetTempPath(), emfBasename);
            if (!Directory.Exists(embeddedBitmapsPath))
            {
                App.DebugInfo($"Info: Create directory \"{embeddedBitmapsPath}\"");
                Directory.CreateDirectory(embeddedBitmapsPath);
            }

            var bitmapBasename = "embImage_";
            var bitmapExtension = ".png";
            // The closure captures this counter and increments it once per bitmap, giving
            // embImage_0.png, embImage_1.png and so on.
            var bitmapCounter = 0;
            resolveImagePathHandler = new ResolveImagePathDelegate(bitmapSource =>
            {
                var frameFilename = bitmapBasename + bitmapCounter.ToString() + bitmapExtension;
                var framePath = System.IO.Path.Combine(embeddedBitmapsPath, frameFilename);

                var temporaryEncoder = Images.CreateImageEncoder(bitmapExtension);
                temporaryEncoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(bitmapSource));
                using (System.IO.FileStream fileStream = new System.IO.FileStream(framePath, System.IO.FileMode.Create))
                    temporaryEncoder.Save(fileStream);

                bitmapCounter++;
                // The absolute file URI becomes the BitmapImage source in the XAML, so the XAML
                // stays valid only while the directory exists.
                return new System.Uri(framePath, System.UriKind.Absolute).ToString();
            });

            // Deletes the directory and everything in it, unless the keep flag is set. It should
            // run only after the XAML has been loaded and the bitmaps have been read.
            cleanupDelegate = new Action(() =>
            {
                if (Directory.Exists(embeddedBitmapsPath) && !Flags.keepTemporaryEmfEmbeddedBitmaps)
                {
                    App.DebugInfo($"Info: Delete directory \"{embeddedBitmapsPath}\"");
                    Directory.Delete(embeddedBitmapsPath, true);
                }
            });
        }


        var settings = new WpfXamlWriterSettings()
        {
            ResolveImagePath = resolveImagePathHandler
        };

        // Serializes the result of the read made in GetDrawingImage above. The handler is called
        // once for each embedded bitmap.
        string xmlContent = EmfReader.GetXaml(settings);

        // CacheOption="OnLoad" doesn't appear to be supported by WpfXamlWriter, so we need to insert it manually, or remove BitmapImages after deserialization
        if (EmfReader.EmbeddedBitmapImages.Count > 0)
        {
            // With CacheOption OnLoad, each BitmapImage reads its file fully when it loads and
            // does not keep it open, so the cleanup delegate can delete the files afterwards.
            var xmlNode = System.Xml.Linq.XElement.Parse(xmlContent);
            foreach (var bitmapImage in xmlNode.Descendants())
            {
                if (bitmapImage.Name.NamespaceName == "http://schemas.microsoft.com/winfx/2006/xaml/presentation" && bitmapImage.Name.LocalName == "BitmapImage")
                    bitmapImage.Add(new System.Xml.Linq.XAttribute("CacheOption", "OnLoad"));
            }
            xmlContent = xmlNode.ToString();
        }

        return new Tuple<string, Action, Size>(xmlContent, cleanupDelegate, sourceSize);
    }

    /// <summary>
    /// Gets WPF element presentation for an image
    /// </summary>
    /// <param name="strImagePath"></param>
    /// <returns></returns>
    public object GetViewBox(string strImagePath)
    {
        LastFileName = strImagePath;
        // Unlike the other reads, this call passes no GeometrySettings.
        return EmfReader.Read(LastFileName);
    }

    /// <summary>
    /// Builds a new settings object for each read and wires in the callback that names the resource
    /// keys.
    /// </summary>
    private Ab2d.Common.ReaderWmf.GeometrySettings GetSettings()
    {
        return new Ab2d.Common.ReaderWmf.GeometrySettings
        {
            UseResources = true,
            ForceCounterClockWisePointsOrder = true,
            IsFrozen = true,
            ConvertToStreamGeometry = true,
            ResolveResourceKey = new Ab2d.Common.ReaderWmf.ResolveResourceKeyDelegate(ResolveResourceKeyCallback),
            CombineElementWithPenAndBrush = true
        };
    }

    /// <summary>
    /// Only DrawingImage resources get a key derived from the file. All other resources keep the
    /// key the reader proposes.
    /// </summary>
    private string ResolveResourceKeyCallback(object resource, string recommendedKey)
    {
        if (resource is DrawingImage)
        {
            return GetSafeResourceName(lastFileName);
        }

        return recommendedKey;
    }

    private string GetSafeResourceName(string fileName)
    {
        // For example, "C:\img\Sales Chart.emf" becomes "sales_chart".
        return Path.GetFileNameWithoutExtension(fileName).ToLower().Replace(' ', '_');
    }
    #endregion

}
