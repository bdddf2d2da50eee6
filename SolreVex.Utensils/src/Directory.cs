using System.IO;

namespace SolreVex.Utensils
{
    public static class Directory
    {
        /// <summary>
        /// Copies the files of the source directory into the destination directory, creating it when
        /// missing. With recursive, subdirectories are copied too; with overwrite, existing files are
        /// replaced, otherwise an existing file makes the copy throw.
        /// </summary>
        public static void Copy(string source, string destination, bool recursive, bool overwrite)
        {
            System.IO.Directory.CreateDirectory(destination);
            foreach (string file in System.IO.Directory.GetFiles(source))
            {
                System.IO.File.Copy(file, Path.Combine(destination, Path.GetFileName(file)), overwrite);
            }
            if (recursive)
            {
                foreach (string dir in System.IO.Directory.GetDirectories(source))
                {
                    Copy(dir, Path.Combine(destination, Path.GetFileName(dir)), recursive, overwrite);
                }
            }
        }
    }
}
