using System;
using System.Collections.Generic;
using System.Runtime.Versioning;
using Microsoft.Win32;

namespace SolreVex.Utensils
{
    /// <summary>
    /// A list of recently used files kept in a key under HKEY_CURRENT_USER, one value per file
    /// ("File1" is the most recent). A path is kept once, and at most max paths are kept.
    /// </summary>
    [SupportedOSPlatform("windows")]
    public class RecentFiles
    {
        private const string valueNamePrefix = "File";

        private readonly string registryKeyPath;
        private readonly int max;

        public RecentFiles(string registryKeyPath, int max)
        {
            this.registryKeyPath = registryKeyPath;
            this.max = max;
        }

        public void Clear()
        {
            Write(new List<string>());
        }

        /// <summary>
        /// The kept paths, most recent first.
        /// </summary>
        public string[] GetPaths()
        {
            List<string> paths = new List<string>();
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(this.registryKeyPath))
            {
                if (key == null)
                {
                    return paths.ToArray();
                }
                for (int i = 1; i <= this.max; i++)
                {
                    string path = key.GetValue(valueNamePrefix + i) as string;
                    if (!string.IsNullOrEmpty(path))
                    {
                        paths.Add(path);
                    }
                }
            }
            return paths.ToArray();
        }

        /// <summary>
        /// Puts the path first; an earlier entry of the same path is removed and entries beyond max
        /// are dropped.
        /// </summary>
        public void Insert(string path)
        {
            List<string> paths = new List<string>(GetPaths());
            paths.RemoveAll(p => string.Equals(p, path, StringComparison.OrdinalIgnoreCase));
            paths.Insert(0, path);
            if (paths.Count > this.max)
            {
                paths.RemoveRange(this.max, paths.Count - this.max);
            }
            Write(paths);
        }

        private void Write(List<string> paths)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(this.registryKeyPath))
            {
                foreach (string name in key.GetValueNames())
                {
                    if (name.StartsWith(valueNamePrefix, StringComparison.Ordinal))
                    {
                        key.DeleteValue(name);
                    }
                }
                for (int i = 0; i < paths.Count; i++)
                {
                    key.SetValue(valueNamePrefix + (i + 1), paths[i]);
                }
            }
        }
    }
}
