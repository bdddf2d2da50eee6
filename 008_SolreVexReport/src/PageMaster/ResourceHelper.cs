/*
 * Derives a pagemaster file's resource directory by appending
 * Constants.pageMasterResourceDirSuffix to the file path, and builds resource file paths inside
 * that directory.
 */
using System.IO;

namespace SolreVex.Report.PageMaster
{
    public static class ResourceHelper
    {
        public static string GetResourceDirectory(string pageMasterFile)
        {
            return pageMasterFile + Constants.pageMasterResourceDirSuffix;
        }

        public static string GetResourcePath(string pageMasterFilePath, string resourceFileName, bool createResourceDirectory)
        {
            string resourceDir = GetResourceDirectory(pageMasterFilePath);
            // The directory is created only when requested and missing. The combined path is
            // returned in every case.
            if (createResourceDirectory && !Directory.Exists(resourceDir))
            {
                Directory.CreateDirectory(resourceDir);
            }
            return Path.Combine(resourceDir, resourceFileName);
        }
    }
}
