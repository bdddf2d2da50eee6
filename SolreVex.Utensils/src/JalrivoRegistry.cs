using System;
using System.IO;
using System.Runtime.Versioning;
using Microsoft.Win32;

namespace SolreVex.Utensils
{
    /// <summary>
    /// The JALRIVO suite's settings under HKEY_CURRENT_USER\Software\CALBETO\JALRIVO (the parent of
    /// each product's key, e.g. RtReport): values "Version", "InstallDir" and "DataDir".
    /// </summary>
    [SupportedOSPlatform("windows")]
    public static class JalrivoRegistry
    {
        public const string JalrivoKeyPath = @"Software\CALBETO\JALRIVO";

        private const string versionValueName = "Version";
        private const string installDirValueName = "InstallDir";
        private const string dataDirValueName = "DataDir";

        /// <summary>
        /// The installed suite version, or "" when none is recorded.
        /// </summary>
        public static string InstalledSuiteVersion
        {
            get { return ReadValue(versionValueName) ?? string.Empty; }
        }

        /// <summary>
        /// The suite's installation folder; the running application's folder when none is recorded.
        /// </summary>
        public static string GetJalrivoInstallationDirectoryPath()
        {
            return ReadValue(installDirValueName) ?? AppContext.BaseDirectory;
        }

        /// <summary>
        /// The suite's shared data folder; CommonApplicationData\CALBETO\JALRIVO when none is
        /// recorded.
        /// </summary>
        public static string GetJalrivoDataDirDirectoryPath()
        {
            return ReadValue(dataDirValueName)
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "CALBETO", "JALRIVO");
        }

        private static string ReadValue(string valueName)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(JalrivoKeyPath))
            {
                string value = key == null ? null : key.GetValue(valueName) as string;
                return string.IsNullOrEmpty(value) ? null : value;
            }
        }
    }
}
