using System.IO;

namespace SolreVex.Utensils
{
    /// <summary>
    /// File operations for paths longer than MAX_PATH. .NET handles long paths itself, so these
    /// pass through to System.IO.
    /// </summary>
    public static class FileLongPath
    {
        private const int MaxPath = 260;

        /// <summary>
        /// True when the directory and file name joined reach MAX_PATH.
        /// </summary>
        public static bool IsLongPath(string dir, string file)
        {
            return Path.Combine(dir, file).Length >= MaxPath;
        }

        public static bool Exists(string path)
        {
            return System.IO.File.Exists(path);
        }

        public static void Delete(string path)
        {
            System.IO.File.Delete(path);
        }

        /// <summary>
        /// Creates (or truncates) the file and returns a stream to write it.
        /// </summary>
        public static FileStream CreateOutStream(string path)
        {
            return new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None);
        }
    }
}
