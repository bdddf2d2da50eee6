/*
 * Resolves where the report program keeps its layouts, page-master files, RtGrafix configuration
 * and texts vault, and stores per-user display settings under one key in the current user's
 * registry hive. Most locations follow one pattern: a registry value overrides a default path
 * built from the user's Documents folder, the shared data directory or the startup folder, and
 * Get, Set and Clear methods read, write and delete that value. Every registry access goes through
 * OpenUserRootKey, which creates the key on first use. Set and Clear failures are logged with the
 * full value path and rethrown as EncodedException with an id per setting.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Microsoft.Win32;
using SolreVex.Grafix;
using SolreVex.Report.Utils;
using SolreVex.Report.PageMaster;
using SolreVex.Utensils;
using Directory = System.IO.Directory;
using File = System.IO.File;

namespace SolreVex.Report.Utils
{
    // This class encapsulates interactions with the Windows registry.
    public static class Registry
    {
        /// <summary>
        /// Opens the report key under HKEY_CURRENT_USER. When the key is absent it asks
        /// SystemRegistry to create it and then opens it again. The result can still be null if
        /// that setup does not produce the key, and the property accessors below check for that.
        /// </summary>
        static RegistryKey OpenUserRootKey(bool writable)
        {
            RegistryKey parent = Microsoft.Win32.Registry.CurrentUser;
            RegistryKey key = parent.OpenSubKey(Constants.reportRootKeyPath, writable);
            if (key == null)
            {
                SystemRegistry.SetupUserRegistryKey(Constants.reportRootKeyPath);
                key = parent.OpenSubKey(Constants.reportRootKeyPath, writable);
            }
            return key;
        }
        /// <summary>
        /// Builds the full key path for error messages only; the key itself is never opened through
        /// this string.
        /// </summary>
        static string WriteRootUserKey()
        {
            return "HKEY_CURRENT_USER\\" + Constants.reportRootKeyPath;
        }

        /// <summary>
        /// Default per-user root: the Documents folder followed by three fixed path parts. It only
        /// builds the path and does not touch the disk.
        /// </summary>
        public static string GetUserDirectoryPath()
        {
            return Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                Constants.calbetoDirectoryPart,
                Constants.jalrivoDirectoryPart,
                Constants.reportDirName);
        }

        /// <summary>
        /// Creates the directory when it is missing and returns its path. Directory.CreateDirectory
        /// also creates any missing parent folders.
        /// </summary>
        public static string CreateUserDirectory()
        {
            string userDirectoryPath = GetUserDirectoryPath();
            if (!Directory.Exists(userDirectoryPath))
            {
                Directory.CreateDirectory(userDirectoryPath);
            }
            return userDirectoryPath;
        }

        /// <summary>
        /// Shared root: the data directory that JalrivoRegistry reports, plus the report folder
        /// name.
        /// </summary>
        public static string GetCompanyDirectoryPath()
        {
            return Path.Combine(
                Utensils.JalrivoRegistry.GetJalrivoDataDirDirectoryPath(),
                Constants.reportDirName);
        }

        /// <summary>
        /// Works like CreateUserDirectory for the shared root, but returns nothing.
        /// </summary>
        public static void CreateCompanyDirectory()
        {
            string companyDirectoryPath = GetCompanyDirectoryPath();
            if (!Directory.Exists(companyDirectoryPath))
            {
                Directory.CreateDirectory(companyDirectoryPath);
            }
        }

        /// <summary>
        /// Looks for layouts next to the executable first. A 64-bit process also tries the folder
        /// one level above the startup folder, which covers a start from a subfolder of the install
        /// folder. If neither folder exists, it logs the first path and throws EncodedException
        /// 2021.
        /// </summary>
        public static string GetLayoutsDefaultDir()
        {
            string dirPath = Path.Combine(GetReportDirectoryPath(), Constants.layoutsDirName);
            if (!Directory.Exists(dirPath))
            {
                if (Environment.Is64BitProcess)
                {
                    string parentDirPath = GetStartupParentDirectoryPath();
                    string x64DirPath = Path.Combine(parentDirPath, Constants.layoutsDirName);
                    if (Directory.Exists(x64DirPath))
                    {
                        return x64DirPath;
                    }
                }
                // The message names only the startup-folder path, not the 64-bit fallback path.
                App.DebugInfo(String.Format("Error: Failed to find layouts default directory \"{0}\"", dirPath));
                throw new EncodedException(2021);
            }
            return dirPath;
        }

        /// <summary>
        /// A registry override wins. GetValue returns null when the value is missing, and "as
        /// string" also turns a non-string value into null, so both cases fall back to the default.
        /// </summary>
        public static string GetActiveLayoutsCompanyDir()
        {
            return GetUserLayoutsCompanyDir() ?? GetDefaultLayoutsCompanyDir();
        }

        public static string GetDefaultLayoutsCompanyDir()
        {
            return Path.Combine(GetCompanyDirectoryPath(), Constants.layoutsDirName);
        }

        /// <summary>
        /// Returns the raw override path, or null when none is set.
        /// </summary>
        public static string GetUserLayoutsCompanyDir()
        {
            RegistryKey key = OpenUserRootKey(false);
            return key.GetValue(Constants.layoutsCompanyPathValueName) as string;
        }

        /// <summary>
        /// A failed SetValue is logged and rethrown as EncodedException 7016, with the original
        /// exception kept as the inner exception.
        /// </summary>
        public static void SetUserLayoutsCompanyDir(string dirPath)
        {
            RegistryKey key = OpenUserRootKey(true);
            try
            {
                key.SetValue(Constants.layoutsCompanyPathValueName, dirPath);
            }
            catch (Exception ex)
            {
                App.DebugInfo(String.Format("Error: Setting registry value at \"{0}\", {1}, {2}", WriteRootUserKey() + "\\" + Constants.layoutsCompanyPathValueName, ex.Source, ex.Message));
                throw new EncodedException(7016, ex);
            }
        }

        /// <summary>
        /// DeleteValue throws when the value does not exist, so clearing an override that was never
        /// set also ends in EncodedException 7026.
        /// </summary>
        public static void ClearUserLayoutsCompanyDir()
        {
            RegistryKey key = OpenUserRootKey(true);
            try
            {
                key.DeleteValue(Constants.layoutsCompanyPathValueName);
            }
            catch (Exception ex)
            {
                App.DebugInfo(String.Format("Error: Deleting registry value at \"{0}\", {1}, {2}", WriteRootUserKey() + "\\" + Constants.layoutsCompanyPathValueName, ex.Source, ex.Message));
                throw new EncodedException(7026, ex);
            }
        }

        /// <summary>
        /// For user layouts, the override comes first; otherwise the method returns the layouts
        /// folder under the Documents-based user root, without checking that it exists.
        /// </summary>
        public static string GetActiveLayoutsUserDir()
        {
            return GetUserLayoutsUserDir() ?? GetDefaultLayoutsUserDir();
        }

        public static string GetDefaultLayoutsUserDir()
        {
            return Path.Combine(GetUserDirectoryPath(), Constants.layoutsDirName);
        }

        /// <summary>
        /// Reads a registry value separate from the company override, so the two layout locations
        /// are configured independently.
        /// </summary>
        public static string GetUserLayoutsUserDir()
        {
            RegistryKey key = OpenUserRootKey(false);
            return key.GetValue(Constants.layoutsUserPathValueName) as string;
        }

        /// <summary>
        /// Same pattern as the company setter, with error id 7013.
        /// </summary>
        public static void SetUserLayoutsUserDir(string dirPath)
        {
            RegistryKey key = OpenUserRootKey(true);
            try
            {
                key.SetValue(Constants.layoutsUserPathValueName, dirPath);
            }
            catch (Exception ex)
            {
                App.DebugInfo(String.Format("Error: Setting registry value at \"{0}\", {1}, {2}", WriteRootUserKey() + "\\" + Constants.layoutsUserPathValueName, ex.Source, ex.Message));
                throw new EncodedException(7013, ex);
            }
        }

        /// <summary>
        /// Throws EncodedException 7027 when the value is missing or cannot be deleted.
        /// </summary>
        public static void ClearUserLayoutsUserDir()
        {
            RegistryKey key = OpenUserRootKey(true);
            try
            {
                key.DeleteValue(Constants.layoutsUserPathValueName);
            }
            catch (Exception ex)
            {
                App.DebugInfo(String.Format("Error: Deleting registry value at \"{0}\", {1}, {2}", WriteRootUserKey() + "\\" + Constants.layoutsUserPathValueName, ex.Source, ex.Message));
                throw new EncodedException(7027, ex);
            }
        }

        /// <summary>
        /// Finds the shipped default page-master file in the page-master subfolder of the startup
        /// folder. It uses the same 64-bit fallback to the parent folder as the layouts lookup.
        /// When neither file exists, it throws EncodedException 4002, whose message is filled in
        /// with the expected path.
        /// </summary>
        public static string GetPageMasterDefaultFile()
        {
            string rtpmFile = Path.Combine(
                GetReportDirectoryPath(),
                Constants.pageMasterDefaultDirName,
                Constants.pageMasterDefaultFileName);
            if (!File.Exists(rtpmFile))
            {
                if (Environment.Is64BitProcess)
                {
                    string parentDirPath = GetStartupParentDirectoryPath();
                    string rtpmX64File = Path.Combine(
                        parentDirPath,
                        Constants.pageMasterDefaultDirName,
                        Constants.pageMasterDefaultFileName);
                    if (File.Exists(rtpmX64File))
                    {
                        return rtpmX64File;
                    }
                }
                App.DebugInfo(String.Format("Error: Failed to find default page master configuration file \"{0}\"", rtpmFile));
                var id = 4002;
                var msg = EncodedException.DecodeMessage(id, new string[] { rtpmFile });
                throw new EncodedException(id, msg);
            }
            return rtpmFile;
        }
        /// <summary>
        /// Reads ProjectDirectory from App.DataModel.Configuration at call time and does not check
        /// that the file exists.
        /// </summary>
        public static string GetPageMasterProjectFile()
        {
            return Path.Combine(App.DataModel.Configuration.ProjectDirectory, Constants.pageMasterDefaultFileName);
        }

        /// <summary>
        /// The override file comes first; otherwise the method returns the default file in the
        /// page-master folder under the shared root.
        /// </summary>
        public static string GetActivePageMasterCompanyFile()
        {
            return GetUserPageMasterCompanyFile() ?? GetDefaultPageMasterCompanyFile();
        }

        /// <summary>
        /// Directory of whichever company page-master file is active, override or default.
        /// </summary>
        public static string GetActivePageMasterCompanyDir()
        {
            return Path.GetDirectoryName(GetActivePageMasterCompanyFile());
        }

        public static string GetDefaultPageMasterCompanyDir()
        {
            return Path.Combine(GetCompanyDirectoryPath(), Constants.pageMasterDefaultDirName);
        }

        public static string GetDefaultPageMasterCompanyFile()
        {
            return Path.Combine(GetDefaultPageMasterCompanyDir(), Constants.pageMasterDefaultFileName);
        }

        /// <summary>
        /// Unlike the layouts settings, the page-master overrides store a file path, not a
        /// directory.
        /// </summary>
        public static string GetUserPageMasterCompanyFile()
        {
            RegistryKey key = OpenUserRootKey(false);
            return key.GetValue(Constants.pageMasterCompanyPathValueName) as string;
        }

        /// <summary>
        /// Failures are logged and rethrown as EncodedException 7018.
        /// </summary>
        public static void SetUserPageMasterCompanyFile(string rtpmPath)
        {
            RegistryKey key = OpenUserRootKey(true);
            try
            {
                key.SetValue(Constants.pageMasterCompanyPathValueName, rtpmPath);
            }
            catch (Exception ex)
            {
                App.DebugInfo(String.Format("Error: Setting registry value at \"{0}\", {1}, {2}", WriteRootUserKey() + "\\" + Constants.pageMasterCompanyPathValueName, ex.Source, ex.Message));
                throw new EncodedException(7018, ex);
            }
        }

        /// <summary>
        /// Throws EncodedException 7028 when the value is absent or cannot be removed.
        /// </summary>
        public static void ClearUserPageMasterCompanyFile()
        {
            RegistryKey key = OpenUserRootKey(true);
            try
            {
                key.DeleteValue(Constants.pageMasterCompanyPathValueName);
            }
            catch (Exception ex)
            {
                App.DebugInfo(String.Format("Error: Deleting registry value at \"{0}\", {1}, {2}", WriteRootUserKey() + "\\" + Constants.pageMasterCompanyPathValueName, ex.Source, ex.Message));
                throw new EncodedException(7028, ex);
            }
        }

        /// <summary>
        /// The override file comes first; otherwise the method returns the default file under the
        /// page-master folder of the user root.
        /// </summary>
        public static string GetActivePageMasterUserFile()
        {
            return GetUserPageMasterUserFile() ?? GetDefaultPageMasterUserFile();
        }

        public static string GetActivePageMasterUserDir()
        {
            return Path.GetDirectoryName(GetActivePageMasterUserFile());
        }

        public static string GetDefaultPageMasterUserDir()
        {
            return Path.Combine(GetUserDirectoryPath(), Constants.pageMasterDefaultDirName);
        }

        public static string GetDefaultPageMasterUserFile()
        {
            return Path.Combine(GetDefaultPageMasterUserDir(), Constants.pageMasterDefaultFileName);
        }

        public static string GetUserPageMasterUserFile()
        {
            RegistryKey key = OpenUserRootKey(false);
            return key.GetValue(Constants.pageMasterUserPathValueName) as string;
        }

        /// <summary>
        /// Failures are rethrown with error id 7014.
        /// </summary>
        public static void SetUserPageMasterUserFile(string rtpmPath)
        {
            RegistryKey key = OpenUserRootKey(true);
            try
            {
                key.SetValue(Constants.pageMasterUserPathValueName, rtpmPath);
            }
            catch (Exception ex)
            {
                App.DebugInfo(String.Format("Error: Setting registry value at \"{0}\", {1}, {2}", WriteRootUserKey() + "\\" + Constants.pageMasterUserPathValueName, ex.Source, ex.Message));
                throw new EncodedException(7014, ex);
            }
        }

        /// <summary>
        /// Fails with error id 7029, including when no override was stored.
        /// </summary>
        public static void ClearUserPageMasterUserFile()
        {
            RegistryKey key = OpenUserRootKey(true);
            try
            {
                key.DeleteValue(Constants.pageMasterUserPathValueName);
            }
            catch (Exception ex)
            {
                App.DebugInfo(String.Format("Error: Deleting registry value at \"{0}\", {1}, {2}", WriteRootUserKey() + "\\" + Constants.pageMasterUserPathValueName, ex.Source, ex.Message));
                throw new EncodedException(7029, ex);
            }
        }

        /// <summary>
        /// Seeds a page-master file only when the target does not exist yet, creating its folder
        /// first, so an existing file is left as it is. The source is the shipped default, so this
        /// throws EncodedException 4002 when that file is missing.
        /// </summary>
        public static void CopyPageMasterDefaultFile(string rtpmPath)
        {
            if (!File.Exists(rtpmPath))
            {
                string directoryPath = Path.GetDirectoryName(rtpmPath);
                if (!Directory.Exists(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);
                }
                PageMasterHelper.CopyFileAndResources(
                    GetPageMasterDefaultFile(),
                    rtpmPath);
            }
        }

        /// <summary>
        /// Unlike the ?? fallbacks elsewhere, an empty stored path counts as missing and also falls
        /// back to the default.
        /// </summary>
        public static string GetActiveRtGrafixConfigurationFile()
        {
            string configFile = GetUserRtGrafixConfigurationFile();
            if (string.IsNullOrEmpty(configFile))
            {
                configFile = GetDefaultRtGrafixConfigurationFile();
            }
            return configFile;
        }

        /// <summary>
        /// The default location comes from SolreVex.Grafix.Tools. This method adds the existence
        /// check and throws EncodedException 1001 when the file is missing.
        /// </summary>
        public static string GetDefaultRtGrafixConfigurationFile()
        {
            string grafixConfigFile = SolreVex.Grafix.Tools.GetDefaultGrafixConfigurationFile();
            if (!File.Exists(grafixConfigFile))
            {
                App.DebugInfo(String.Format("Error: Cannot find RtGrafix configuration file \"{0}\"", grafixConfigFile));
                throw new EncodedException(1001);
            }
            return grafixConfigFile;
        }
        /// <summary>
        /// Returns the file name only, without an existence check, so that a copy can be placed in
        /// the project directory.
        /// </summary>
        public static string GetDefaultRtGrafixConfigurationFileName()
        {
            var file = Path.GetFileName(SolreVex.Grafix.Tools.GetDefaultGrafixConfigurationFile());
            return file;
        }
        /// <summary>
        /// Project copy of the configuration file, named like the default.
        /// </summary>
        public static string GetProjectRtGrafixConfigurationFile()
        {
            return Path.Combine(App.DataModel.Configuration.ProjectDirectory, GetDefaultRtGrafixConfigurationFileName());
        }
        /// <summary>
        /// Returns null when no override is stored or the stored value is not a string.
        /// </summary>
        public static string GetUserRtGrafixConfigurationFile()
        {
            RegistryKey key = OpenUserRootKey(false);
            return key.GetValue(Constants.GrafixConfigValueName) as string;
        }

        /// <summary>
        /// Failures are rethrown with error id 7015.
        /// </summary>
        public static void SetUserRtGrafixConfigurationFile(string rtGrafixConfigFilePath)
        {
            RegistryKey key = OpenUserRootKey(true);
            try
            {
                key.SetValue(Constants.GrafixConfigValueName, rtGrafixConfigFilePath);
            }
            catch (Exception ex)
            {
                App.DebugInfo(String.Format("Error: Setting registry value at \"{0}\", {1}, {2}", WriteRootUserKey() + "\\" + Constants.GrafixConfigValueName, ex.Source, ex.Message));
                throw new EncodedException(7015, ex);
            }
        }

        /// <summary>
        /// Fails with error id 7023, including when no override exists.
        /// </summary>
        public static void ClearUserRtGrafixConfigurationFile()
        {
            RegistryKey key = OpenUserRootKey(true);
            try
            {
                key.DeleteValue(Constants.GrafixConfigValueName);
            }
            catch (Exception ex)
            {
                App.DebugInfo(String.Format("Error: Deleting registry value at \"{0}\", {1}, {2}", WriteRootUserKey() + "\\" + Constants.GrafixConfigValueName, ex.Source, ex.Message));
                throw new EncodedException(7023, ex);
            }
        }

        /// <summary>
        /// Copies the default RtGrafix configuration to the destination unless the two path strings
        /// are equal. That comparison is exact and does not normalize case or relative paths.
        /// File.Copy does not overwrite, so an existing destination fails and is reported as
        /// EncodedException 1002. A missing source already throws 1001 from the lookup above.
        /// </summary>
        public static void CopyRtGrafixDefaultConfigFile(string destFilePath)
        {
            string srcFilePath = GetDefaultRtGrafixConfigurationFile();
            if (destFilePath != srcFilePath)
            {
                try
                {
                    File.Copy(srcFilePath, destFilePath);
                }
                catch(Exception ex)
                {
                    App.DebugInfo(String.Format("Error: Trouble copying \"{0}\" to \"{1}\", {2}, {3}", srcFilePath, destFilePath, ex.Source, ex.Message));
                    throw new EncodedException(1002, ex);
                }
            }
        }

        /// <summary>
        /// The override file comes first; otherwise the method returns the default vault file
        /// directly in the shared root.
        /// </summary>
        public static string GetActiveTextsVaultFile()
        {
            return GetUserTextsVaultFile() ?? GetDefaultTextsVaultFile();
        }

        public static string GetDefaultTextsVaultFile()
        {
            return Path.Combine(GetCompanyDirectoryPath(), Constants.textsVaultDefaultFileName);
        }

        public static string GetUserTextsVaultFile()
        {
            RegistryKey key = OpenUserRootKey(false);
            return key.GetValue(Constants.textsVaultFileValueName) as string;
        }

        /// <summary>
        /// Failures are rethrown with error id 7024.
        /// </summary>
        public static void SetUserTextsVaultFile(string filePath)
        {
            RegistryKey key = OpenUserRootKey(true);
            try
            {
                key.SetValue(Constants.textsVaultFileValueName, filePath);
            }
            catch (Exception ex)
            {
                App.DebugInfo(String.Format("Error: Setting registry value at \"{0}\", {1}, {2}", WriteRootUserKey() + "\\" + Constants.textsVaultFileValueName, ex.Source, ex.Message));
                throw new EncodedException(7024, ex);
            }
        }

        /// <summary>
        /// Fails with error id 7025, including when nothing was stored.
        /// </summary>
        public static void ClearUserTextsVaultFile() 
        {
            RegistryKey key = OpenUserRootKey(true);
            try
            {
                key.DeleteValue(Constants.textsVaultFileValueName);
            }
            catch (Exception ex)
            {
                App.DebugInfo(String.Format("Error: Deleting registry value at \"{0}\", {1}, {2}", WriteRootUserKey() + "\\" + Constants.textsVaultFileValueName, ex.Source, ex.Message));
                throw new EncodedException(7025, ex);
            }
        }

        /// <summary>
        /// Writes a vault that contains only an empty UserInsertedTexts root. It creates the folder
        /// first, and XDocument.Save replaces any existing file. Unlike the other helpers, it
        /// reports failure by logging and returning false instead of throwing.
        /// </summary>
        public static bool CreateEmptyTextsVault(string textsVaultFilePath)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(textsVaultFilePath));
                XDocument vaultDocument = new XDocument();
                XElement vaultElement = new XElement(XName.Get("UserInsertedTexts"));
                vaultDocument.Add(vaultElement);
                vaultDocument.Save(textsVaultFilePath);
                return true;
            }
            catch
            {
                App.DebugInfo(String.Format("Error: Failed to create empty texts vault file at \"{0}\"", textsVaultFilePath));
                return false;
            }
        }

        /// <summary>
        /// The report directory is the executable's startup folder, where the default layouts and
        /// page-master files are looked up first.
        /// </summary>
        public static string GetReportDirectoryPath()
        {
            return GetStartupDirectoryPath();
        }

        public static string GetReportName()
        {
            return Constants.reportName;
        }

        static string GetStartupDirectoryPath()
        {
            return System.Windows.Forms.Application.StartupPath;
        }

        /// <summary>
        /// Parent of the startup folder, used by the 64-bit fallback lookups.
        /// </summary>
        static string GetStartupParentDirectoryPath()
        {
            return Directory.GetParent(System.Windows.Forms.Application.StartupPath).FullName;
        }

        /// <summary>
        /// Stored and read through RtText.Clr.Helper, not through the report key.
        /// </summary>
        public static string UserCulture
        {
            get
            {
                return RtText.Clr.Helper.getGuiCulture();
            }
            set
            {
                RtText.Clr.Helper.setGuiCulture(value);
            }
        }

        /// <summary>
        /// A stored value of any registry kind is returned as text via ToString, and the getter
        /// returns null when the key or value is missing. The setter always writes a string value
        /// and does nothing if the key could not be opened.
        /// </summary>
        public static string UserPdfPrinter
        {
            get
            {
                string userPdfPrinter = null;
                RegistryKey key = OpenUserRootKey(false);
                if (key != null)
                {
                    object value = key.GetValue(Constants.pdfPrinterValueName);
                    if (value != null)
                    {
                        userPdfPrinter = value.ToString();
                    }
                }
                return userPdfPrinter;
            }

            set
            {
                RegistryKey key = OpenUserRootKey(true);
                if (key != null)
                {
                    key.SetValue(Constants.pdfPrinterValueName, value, RegistryValueKind.String);
                }
            }
        }

        /// <summary>
        /// Follows the same storage rules as UserPdfPrinter. GetActivePreviewHighlightColor
        /// supplies the default when nothing is stored.
        /// </summary>
        public static string PreviewHighlightColor
        {
            get
            {
                string previewHighlightColor = null;
                RegistryKey key = OpenUserRootKey(false);
                if (key != null)
                {
                    object value = key.GetValue(Constants.previewHighlightColorValueName);
                    if (value != null)
                    {
                        previewHighlightColor = value.ToString();
                    }
                }
                return previewHighlightColor;
            }

            set
            {
                RegistryKey key = OpenUserRootKey(true);
                if (key != null)
                {
                    key.SetValue(Constants.previewHighlightColorValueName, value, RegistryValueKind.String);
                }
            }
        }

        /// <summary>
        /// A stored color wins; otherwise the method returns the constant default.
        /// </summary>
        public static string GetActivePreviewHighlightColor()
        {
            return PreviewHighlightColor ?? GetDefaultPreviewHighlightColor();
        }

        public static string GetDefaultPreviewHighlightColor()
        {
            return Constants.previewHighlightColorDefault;
        }

        /// <summary>
        /// Matches the stored text exactly against each member's name. Names are therefore
        /// case-sensitive, and a number or an unknown name gives null, which lets
        /// GetActivePreviewViewingMode use the default.
        /// </summary>
        public static FlowDocumentReaderViewingMode? PreviewViewingMode
        {
            get
            {
                FlowDocumentReaderViewingMode? previewViewingMode = null;
                RegistryKey key = OpenUserRootKey(false);
                if (key != null)
                {
                    object value = key.GetValue(Constants.previewViewingModeValueName);
                    if (value != null)
                    {
                        var names = Enum.GetValues(typeof(FlowDocumentReaderViewingMode));
                        foreach (FlowDocumentReaderViewingMode name in names)
                        {
                            if (name.ToString() == value.ToString())
                            {
                                previewViewingMode = name;
                                break;
                            }
                        }
                    }
                }
                return previewViewingMode;
            }

            set
            {
                RegistryKey key = OpenUserRootKey(true);
                if (key != null)
                {
                    // Stores the member name, for example "Page", which the getter matches back.
                    key.SetValue(Constants.previewViewingModeValueName, value.ToString(), RegistryValueKind.String);
                }
            }
        }

        public static FlowDocumentReaderViewingMode GetActivePreviewViewingMode()
        {
            return PreviewViewingMode ?? GetDefaultPreviewViewingMode();
        }

        public static FlowDocumentReaderViewingMode GetDefaultPreviewViewingMode()
        {
            return Constants.previewViewingModeDefault;
        }

        /// <summary>
        /// A missing value, a missing key or text that does not parse as a double reads as null.
        /// </summary>
        public static double? OutlineWidth
        {
            get
            {
                double? width = null;
                RegistryKey key = OpenUserRootKey(false);
                if (key != null)
                {
                    object value = key.GetValue(Constants.outlineWidthValueName);
                    if (value != null)
                    {
                        double widthRead;
                        // double.TryParse here and ToString in the setter both use the current
                        // culture.
                        if (double.TryParse(value.ToString(), out widthRead))
                        {
                            width = widthRead;
                        }
                    }
                }
                return width;
            }

            set
            {
                RegistryKey key = OpenUserRootKey(true);
                if (key != null)
                {
                    key.SetValue(Constants.outlineWidthValueName, value.ToString(), RegistryValueKind.String);
                }
            }
        }

        /// <summary>
        /// Parses the invariant-culture text form of a Rect as four comma-separated numbers: X, Y,
        /// Width and Height. For example, "10,20,800,600" gives X=10, Y=20, Width=800 and
        /// Height=600. The text form of Rect.Empty maps back to Rect.Empty, while any other number
        /// of parts or an unparsable part returns false.
        /// </summary>
        static bool TryParseRect(string text, out Rect rect)
        {
            rect = new Rect();
            string emptyListInternalRepresentation = Rect.Empty.ToString(CultureInfo.InvariantCulture);
            if (text == emptyListInternalRepresentation)
            {
                rect = Rect.Empty;
                return true;
            }
            // Splitting on commas works because the invariant culture uses a period for decimals,
            // so commas only separate the four numbers.
            var v = text.Split(new char[] { ',' });
            if (v.Length == 4)
            {
                double number;
                if (Double.TryParse(v[0], NumberStyles.Any, CultureInfo.InvariantCulture, out number))
                {
                    rect.X = number;
                    if (Double.TryParse(v[1], NumberStyles.Any, CultureInfo.InvariantCulture, out number))
                    {
                        rect.Y = number;
                        if (Double.TryParse(v[2], NumberStyles.Any, CultureInfo.InvariantCulture, out number))
                        {
                            rect.Width = number;
                            if (Double.TryParse(v[3], NumberStyles.Any, CultureInfo.InvariantCulture, out number))
                            {
                                rect.Height = number;
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Empty or unreadable stored positions read as null, so callers see only a usable
        /// rectangle.
        /// </summary>
        public static Rect? WindowPosition
        {
            get
            {
                Rect? windowPosition = null;
                RegistryKey key = OpenUserRootKey(false);
                if (key != null)
                {
                    object value = key.GetValue(Constants.windowPositionValueName);
                    if (value != null)
                    {
                        Rect rect;
                        if (TryParseRect(value.ToString(), out rect) && !rect.IsEmpty)
                        {
                            windowPosition = rect;
                        }
                    }
                }
                return windowPosition;
            }

            // Non-null positions are written with the invariant culture, so TryParseRect can read
            // them back under any system locale.
            set
            {
                RegistryKey key = OpenUserRootKey(true);
                if (key != null)
                {
                    string windowPosition = value == null ? value.ToString() : value.Value.ToString(CultureInfo.InvariantCulture);
                    key.SetValue(Constants.windowPositionValueName, windowPosition, RegistryValueKind.String);
                }
            }
        }

        /// <summary>
        /// Enum.TryParse accepts a member name, such as "Maximized", or its numeric value as text;
        /// anything else reads as null.
        /// </summary>
        public static WindowState? WindowState
        {
            get
            {
                WindowState? windowState = null;
                RegistryKey key = OpenUserRootKey(false);
                if (key != null)
                {
                    object value = key.GetValue(Constants.windowStateValueName);
                    if (value != null)
                    {
                        WindowState windowValue;
                        if (Enum.TryParse(value.ToString(), out windowValue))
                        {
                            windowState = windowValue;
                        }
                    }
                }
                return windowState;
            }

            set
            {
                RegistryKey key = OpenUserRootKey(true);
                if (key != null)
                {
                    key.SetValue(Constants.windowStateValueName, value.ToString(), RegistryValueKind.String);
                }
            }
        }
    }
}
