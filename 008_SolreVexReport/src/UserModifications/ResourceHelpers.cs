using System.IO;
using SolreVex.Report.Utils;

namespace SolreVex.Report.UserModifications
{
    /// <summary>
    /// HelperClass for working with resources of increased layout files.
    ///</summary>
    public static class ResourceHelpers
    {
        /// <summary>
        /// Gets the resource directory for the current mask.
        ///</summary>
        public static string GetResourceDirectory(string maskFilePath)
        {
            // The resource folder sits next to the mask and is named by appending a suffix to the
            // full mask path, so it moves together with the mask.
            return maskFilePath + Constants.maskResourceDirSuffix;
        }

        /// <summary>
        /// Gets the resource path for the current mask.
        ///</summary>
        /// <param name="maskFilePath">The filename of the mask.</param>
        /// <param name="resourceFileName">The resource filename.</param>
        public static string GetResourcePath(string maskFilePath, string resourceFileName, bool createResourceDirectory)
        {
            string result = null;

            // A rooted resource path is returned unchanged and no directory is created for it;
            // only relative names are resolved under the mask's resource folder.
            if (Path.IsPathRooted(resourceFileName))
            {
                result = resourceFileName;
            }
            else
            {
                string resourceDirectory = GetResourceDirectory(maskFilePath);

                // The folder is created only when asked, so callers that only read a path do not
                // leave empty folders behind.
                if (createResourceDirectory && !Directory.Exists(resourceDirectory))
                    Directory.CreateDirectory(resourceDirectory);

                result = Path.Combine(resourceDirectory, resourceFileName);
            }

            return result;
        }

        public static string RootedResourcePath(string resourcePath, bool createResourceDirectory)
        {
            // When no mask path is set yet, the mask in the project directory is stored and used
            // from then on.
            if (App.DataModel.Configuration.MaskFilePath == null)
                App.DataModel.Configuration.MaskFilePath = Masks.MaskInProjectDir;

            return GetResourcePath(App.DataModel.Configuration.MaskFilePath, resourcePath, createResourceDirectory);
        }
    }
}
