using System.ComponentModel;
using System.Diagnostics;
using System.IO;

namespace SolreVex.Utensils
{
    public static class Explorer
    {
        /// <summary>
        /// Opens the file's folder with the file selected (Windows Explorer). Elsewhere the folder is
        /// opened with xdg-open, and nothing happens when that is not installed.
        /// </summary>
        public static void OpenFolderAndSelectFile(string path)
        {
            if (System.OperatingSystem.IsWindows())
            {
                Process.Start("explorer.exe", "/select,\"" + path + "\"");
                return;
            }
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo("xdg-open");
                startInfo.ArgumentList.Add(Path.GetDirectoryName(Path.GetFullPath(path)));
                startInfo.UseShellExecute = false;
                Process.Start(startInfo);
            }
            catch (Win32Exception)
            {
                // xdg-open is not installed.
            }
        }
    }
}
