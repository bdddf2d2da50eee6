using System.Diagnostics;

namespace SolreVex.Utensils
{
    public static class Explorer
    {
        /// <summary>
        /// Opens the file's folder in Windows Explorer with the file selected.
        /// </summary>
        public static void OpenFolderAndSelectFile(string path)
        {
            Process.Start("explorer.exe", "/select,\"" + path + "\"");
        }
    }
}
