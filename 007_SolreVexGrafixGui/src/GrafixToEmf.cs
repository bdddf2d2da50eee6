/*
 * Turns a Grafix XML drawings file into one image file per drawing, in either EMF or PNG, from the
 * command line, and also decides whether the program should start its graphical mode instead.
 * IsGui and Extension read the switches; ConvertOnCommandLine checks the configuration file, the
 * drawings file and the output directory, loads the parsing configuration, then walks the drawings
 * list and hands each chosen drawing to WritePictureToEmf or WritePictureToPng. Both writers go
 * through SetupOutputFile, which checks the name, picks a normal or long-path route and deletes
 * any old output file. ConvertOnCommandLine always ends the process through Environment.Exit with
 * a success or error code.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Xml;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.Linq;

using SolreVex.DebugReceiver;
using SolreVex.Utensils;
using System.Diagnostics;
using Directory = System.IO.Directory;
using File = System.IO.File;

namespace SolreVex.Grafix.Gui
{
    public class GrafixToEmf
    {
        private const string HelpFlag = "?";
        private const string FormatFlag = "f";
        public const string InputFlag = "i";
        public const string ConfigFlag = "c";
        private const string PictureFlag = "p";
        private const string OutDirFlag = "o";
        private const string GuiFlag = "gui";
        private const string PngExtension = ".png";
        private const string EmfExtension = ".emf";
        /// <summary>
        /// Built from the extension constants with the leading dot trimmed, giving { "emf", "png"
        /// }; Extension matches user input against these entries and the help text joins them in
        /// this order as "emf|png".
        /// </summary>
        public static readonly string[] formats = new string[] { EmfExtension.TrimStart('.'), PngExtension.TrimStart('.') };

        private static string HelpMessage()
        {
            StringBuilder helpMessage = new StringBuilder();
            // Product name and program name in the help text come from the version resource of the
            // running assembly file, so they follow the built executable rather than any constant
            // here.
            FileVersionInfo version = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            string progName = version.OriginalFilename;
            string formatsString = formats.Aggregate((a, b) => a + "|" + b);

            helpMessage.AppendLine(version.ProductName);
            helpMessage.AppendLine();
            helpMessage.AppendLine("About:");
            helpMessage.AppendLine("    Convert Grafix file to EMF file");
            helpMessage.AppendLine();
            helpMessage.AppendLine("GUI usage:");
            helpMessage.AppendLine("    " + progName);
            helpMessage.AppendLine("    " + progName + " [/" + HelpFlag + "] /" + GuiFlag);
            helpMessage.AppendLine("Command-line usage:");
            helpMessage.AppendLine("    " + progName + " [/" + HelpFlag + "] [/" + FormatFlag + " (" + formatsString
                                 + ")] /" + InputFlag + " picturesGrafixFile [/" + ConfigFlag
                                 + " configGrafixFile] [/" + PictureFlag + " pictureName" + "] [/" + OutDirFlag
                                 + " outputDirectory]");
            helpMessage.AppendLine();
            helpMessage.AppendLine("Switches:");
            helpMessage.AppendLine("    /" + HelpFlag);
            helpMessage.AppendLine("        Echo this help message");
            helpMessage.AppendLine("    /" + FormatFlag + " (" + formatsString + ")");
            helpMessage.AppendLine("        Output image file format");
            helpMessage.AppendLine("            " + EmfExtension.TrimStart('.') + ": Enhanced Metafile (default)");
            helpMessage.AppendLine("            " + PngExtension.TrimStart('.') + ": Portable Network Graphics");
            helpMessage.AppendLine("    /" + InputFlag + " picturesGrafixFile");
            helpMessage.AppendLine("        Grafix XML drawing(s) file path");
            helpMessage.AppendLine("    /" + ConfigFlag + " configGrafixFile");
            helpMessage.AppendLine("        Grafix XML configuration file path");
            helpMessage.AppendLine("    /" + PictureFlag + " pictureName");
            helpMessage.AppendLine("        Only convert this drawing of the drawing(s)");
            helpMessage.AppendLine("    /" + OutDirFlag + " outputDirectory");
            helpMessage.AppendLine("        Set output directory (default: directory of pictures file)");
            helpMessage.AppendLine("    /" + GuiFlag);
            helpMessage.AppendLine("        Start in graphically interactive mode");

            return helpMessage.ToString();
        }

        private static void WriteHelpMessage()
        {
            MessageBox.Show(HelpMessage());
        }

        private enum ExitCode { Success, Error }

        public static bool IsGui(string[] args)
        {
            // No arguments at all also means GUI mode; /gui forces it even when other switches are
            // present.
            bool isGui = (args.Length == 0);
            if (Arguments.HasArgument(args, GuiFlag))
                isGui = true;
            // Showing help is a side effect of this check and does not change the result, so "/?
            // /i file" shows the box and then still converts on the command line.
            if (Arguments.HasArgument(args, HelpFlag))
                WriteHelpMessage();
            return isGui;
        }

        public static string Extension(string[] args)
        {
            string extension = EmfExtension;
            if (Arguments.HasArgument(args, FormatFlag))
            {
                string format = Arguments.ExtractArgument(args, FormatFlag);
                foreach (string f in formats)
                {
                    // Input is lowercased before comparing, so "PNG" works, because the entries in
                    // formats are lowercase. An unrecognised or missing value leaves the default
                    // ".emf" in place without any message.
                    if (format != null && format.ToLower() == f)
                    {
                        extension = "." + f;
                        break;
                    }
                }
            }
            return extension;
        }

        public static void ConvertOnCommandLine(string[] args)
        {
            // In GUI mode, or when only help was asked for, the command-line conversion is not
            // run and the process ends with success. The help box was shown by IsGui in App.
            if (args.Length == 0 || Arguments.HasArgument(args, GuiFlag)
                || (Arguments.HasArgument(args, HelpFlag) && !Arguments.HasArgument(args, InputFlag))) {
                Environment.Exit((int)ExitCode.Success);
            }

            // Decided first so a bad format value cannot stop the run; it just falls back to
            // ".emf".
            string extension = Extension(args);

            // configFilePath
            string configFilePath = Arguments.ExtractArgument(args, ConfigFlag);
            // Without /c the default Grafix configuration file is used, and that path is not
            // passed through MakeRootedPath.
            if (configFilePath == null) {
                configFilePath = Tools.GetDefaultGrafixConfigurationFile();
            } else {
                configFilePath = MakeRootedPath(configFilePath);
            }
            if (!File.Exists(configFilePath)) {
                DebugInfo("Error: Cannot open configuration file \"" + configFilePath + "\"");
                Environment.Exit((int)ExitCode.Error);
            }
            DebugInfo("Info: Configuration file path is \"" + configFilePath + "\"");

            //picturesFilePath
            string picturesFilePath = Arguments.ExtractArgument(args, InputFlag);
            if (picturesFilePath == null) {
                DebugInfo("Error: Cannot find drawings file \"" + picturesFilePath + "\"");
                Environment.Exit((int)ExitCode.Error);
            }
            picturesFilePath = MakeRootedPath(picturesFilePath);
            if (!File.Exists(picturesFilePath)) {
                DebugInfo("Error: Cannot open drawings file \"" + picturesFilePath + "\"");
                Environment.Exit((int)ExitCode.Error);
            }
            DebugInfo("Info: Drawing file path is \"" + picturesFilePath + "\"");

            // outputDirectory
            string outputDirectory = Arguments.ExtractArgument(args, OutDirFlag);
            if (outputDirectory != null) {
                // The directory is first tried as given; only if that fails is it combined with
                // the current directory and checked again before giving up with an error exit.
                if (!Directory.Exists(outputDirectory)) {
                    outputDirectory = MakeRootedPath(outputDirectory);
                }
                if (!Directory.Exists(outputDirectory)) {
                    DebugInfo("Error: Cannot open output directory \"" + outputDirectory + "\"");
                    Environment.Exit((int)ExitCode.Error);
                    outputDirectory = null;
                }
            }

            // Without /o the output goes next to the drawings file, for example "C:\work\pics.xml"
            // writes into "C:\work".
            if (outputDirectory == null) {
                // set outputDirectory to same directory as picturesFilePath
                outputDirectory = Path.GetDirectoryName(picturesFilePath);
            }
            DebugInfo("Info: Output directory path is \"" + outputDirectory + "\"");

            // set parsing configuration for engineering
            Parse.ParseConfigFile(configFilePath);

            // 1. Read list of pictures
            string singlePictureName = Arguments.ExtractArgument(args, PictureFlag);
            // Tri-state tracker: null when /p was not given, false while /p was given but no
            // drawing of that name has been seen yet, and true once one matched; only the false
            // state leads to the "Cannot find picture" error after the loop.
            bool?  pictureSingleCheck = null;
            if (singlePictureName != null) {
                pictureSingleCheck = false;
            }

            try {
                XmlDocument picturesFileDoc = new XmlDocument();
                Xml.Load(picturesFileDoc, picturesFilePath);
                // Only the first "pictures" element anywhere below the root is read; if there is
                // none, the null result throws and the catch below reports it as an error.
                foreach (XmlNode node in picturesFileDoc.DocumentElement.SelectSingleNode("descendant::pictures").ChildNodes) {
                    // 2. For each picture in list
                    if (node.NodeType == XmlNodeType.Element) {
                        // An element without a name attribute makes this throw, which also lands
                        // in the catch below.
                        string spicture = node.Attributes["name"].Value;

                        bool isSinglePicture = (singlePictureName != null && spicture == singlePictureName);
                        if (isSinglePicture) {
                            pictureSingleCheck = true;
                        }

                        // With /p only matching drawings are converted; if several share the name,
                        // each is written to the same file name and the last one wins, since
                        // SetupOutputFile deletes the earlier file.
                        if (singlePictureName == null || isSinglePicture) {
                            // 3. Parse Grafix picture data
                            Picture picture = Parse.ParseDataFile(picturesFilePath, spicture);
                            // A drawing that the parser returns as null is skipped without any
                            // message.
                            if (picture != null) {
                                // 4. Write picture to image file
                                if (extension == EmfExtension)
                                {
                                    WritePictureToEmf(picture, outputDirectory, spicture);
                                }
                                else if (extension == PngExtension)
                                {
                                    WritePictureToPng(picture, outputDirectory, spicture);
                                }
                            }
                        }
                    }
                }

                if (singlePictureName != null && pictureSingleCheck.Equals(false)) {
                    DebugInfo("Error: Cannot find picture with name \"" + singlePictureName + "\"");
                    Environment.Exit((int)ExitCode.Error);
                }
            } catch (Exception e) {
                Console.WriteLine("Exception:" + e.Message);
                DebugInfo("Exception:" + e.Message);
                Environment.Exit((int)ExitCode.Error);
            } finally {
                Environment.Exit((int)ExitCode.Success);
            }
        }

        private static Tuple<string, bool> SetupOutputFile(string outputDirectory, string pictureName, string extension)
        {
            // The drawing name becomes part of the output path, so names that could leave the
            // output directory are refused before anything is deleted or created.
            if (!IsRelativeInside(pictureName))
            {
                throw new ArgumentException("Invalid picture name \"" + pictureName + "\"", "pictureName");
            }

            // If destination file exists, delete it
            bool isLongPath = FileLongPath.IsLongPath(outputDirectory, pictureName + extension);
            string outputFilePath = null;
            if (isLongPath)
            {
                outputFilePath = outputDirectory + "\\" + pictureName + extension;
                if (FileLongPath.Exists(outputFilePath))
                {
                    FileLongPath.Delete(outputFilePath);
                }
            }
            else
            {
                outputFilePath = Path.Combine(outputDirectory, pictureName + extension);
                if (File.Exists(outputFilePath))
                {
                    File.Delete(outputFilePath);
                }
            }

            // The flag is returned with the path so the save methods open the stream through the
            // same route that was used to clear the old file.
            return new Tuple<string, bool>(outputFilePath, isLongPath);
        }

        private static bool IsRelativeInside(string name)
        {
            // A name is refused when it is null or empty, rooted, or holds any colon, which also
            // covers drive letters and alternate stream syntax.
            if (string.IsNullOrEmpty(name) || Path.IsPathRooted(name) || name.IndexOf(':') >= 0)
                return false;
            // Both slash kinds are treated as separators, so "a/b" and "a\b" are each checked
            // segment by segment.
            foreach (string segment in name.Split('\\', '/'))
            {
                // A segment is refused when it holds ".." and is nothing but dots and spaces:
                // "..", "..." and " .. " all fail, while "a..b" keeps its letters after trimming
                // and passes, and a single "." never contains ".." and passes.
                if (segment.Contains("..") && segment.Trim().Trim('.').Length == 0)
                    return false;
            }
            return true;
        }

        public static void WritePictureToEmf(Picture picture, string outputDirectory, string pictureName)
        {
            // 4.2 Draw/create metafile
            Metafile emfMetafile = Tools.DrawEmfPictureExpandScale(picture);

            // 4.3 Set up output file and save the metafile
            Tuple<string, bool> outFile = SetupOutputFile(outputDirectory, pictureName, EmfExtension);
            bool isLongPath = outFile.Item2;
            string outputFilePath = outFile.Item1;
            SaveEmfPicture(outputFilePath, emfMetafile, isLongPath);
        }

        public static void WritePictureToPng(Picture picture, string outputDirectory, string pictureName)
        {
            // Set up output file and render the picture as PNG
            Tuple<string, bool> outFile = SetupOutputFile(outputDirectory, pictureName, PngExtension);
            bool isLongPath = outFile.Item2;
            string outputFilePath = outFile.Item1;
            SavePngPicture(picture, outputFilePath, isLongPath);
        }

        public static string MakeRootedPath(string fileName)
        {
            string rootedPath = null;
            // Rooted paths are returned unchanged; a relative one such as "out\pics.xml" is joined
            // to the current directory, for example "C:\work\out\pics.xml".
            if (Path.IsPathRooted(fileName))
            {
                rootedPath = fileName;
            }
            else
            {
                rootedPath = Path.Combine(Directory.GetCurrentDirectory(), fileName);
            }
            return rootedPath;
        }

        public static void SaveEmfPicture(string emfFilePath, Metafile emfMetafile, bool isLongPath)
        {
            // The 1x1 bitmap only supplies a graphics context whose device handle serves as the
            // reference device for the new metafile.
            using (Graphics refGraphicsFactory = Graphics.FromImage(new Bitmap(1, 1)))
            {
                // Get metafile bounds because of WMF.
                var refGraphicsUnit = GraphicsUnit.Pixel;
                // Bounds are asked for in pixels to match the MetafileFrameUnit.Pixel frame of the
                // recording metafile, and their origin is kept so the drawing lands at the same
                // place.
                RectangleF dimension = emfMetafile.GetBounds(ref refGraphicsUnit);
                DebugInfo("Info: Metafile bounds " + dimension.ToString());

                // Save metafile stream.
                FileStream fileStream = isLongPath ? FileLongPath.CreateOutStream(emfFilePath) : File.Create(emfFilePath);
                // EmfPlusDual records both EMF+ and plain EMF records, and passing the file stream
                // makes the recording go straight to the output file.
                Metafile metafile = new Metafile(fileStream, refGraphicsFactory.GetHdc(), dimension, MetafileFrameUnit.Pixel, EmfType.EmfPlusDual);
                System.Drawing.Point pointDest = new System.Drawing.Point((int)dimension.X, (int)dimension.Y);
                Graphics graphics = Graphics.FromImage(metafile);
                // The source metafile is drawn at its own bounds origin, not at zero, so content
                // with negative or offset bounds keeps its place inside the recorded frame.
                graphics.DrawImage(emfMetafile, pointDest);
                graphics.Save();
                // The graphics object and metafile are disposed before the stream is closed so the
                // recording is complete when the file is closed.
                graphics.Dispose();
                metafile.Dispose();
                fileStream.Close();
            }
        }

        public static void SavePngPicture(Picture picture, string pngFilePath, bool isLongPath)
        {
            // Render to png stream.
            FileStream fileStream = isLongPath ? FileLongPath.CreateOutStream(pngFilePath) : File.Create(pngFilePath);
            // Tools.DrawPngPicture writes the encoded image into the stream it is given; this
            // method only opens the stream and closes it afterwards.
            Tools.DrawPngPicture(picture, fileStream);
            fileStream.Close();
            fileStream.Dispose();
        }

        private static void DebugInfo(string message)
        {
            // The header is set again on every call, so each message is tagged with the running
            // assembly's name, and the current local time is appended to the text.
            Messenger.MessageHeader = Assembly.GetExecutingAssembly().GetName().Name;
            Messenger.WriteLine(message + " " + System.DateTime.Now.ToString());
        }
    }
}
