using System;
using System.IO;

namespace SolreVex.Utensils
{
    public static class File
    {
        /// <summary>
        /// Makes a relative path absolute against the current directory. A rooted path (and null)
        /// is returned as it is.
        /// </summary>
        public static string RootPathInCurrentDirectory(string path)
        {
            if (path == null || Path.IsPathRooted(path))
            {
                return path;
            }
            return Path.GetFullPath(Path.Combine(Environment.CurrentDirectory, path));
        }

        /// <summary>
        /// True when the file exists and cannot be opened for exclusive access, that is another
        /// process holds it.
        /// </summary>
        public static bool IsFileLocked(string path)
        {
            if (!System.IO.File.Exists(path))
            {
                return false;
            }
            try
            {
                using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                }
                return false;
            }
            catch (IOException)
            {
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>
        /// True when the file exists and can be opened for writing.
        /// </summary>
        public static bool CanWrite(string path)
        {
            if (!System.IO.File.Exists(path))
            {
                return false;
            }
            try
            {
                using (new FileStream(path, FileMode.Open, FileAccess.Write, FileShare.ReadWrite))
                {
                }
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
