using System.Runtime.Versioning;
using Microsoft.Win32;

namespace SolreVex.Utensils
{
    [SupportedOSPlatform("windows")]
    public static class SystemRegistry
    {
        /// <summary>
        /// Creates the key under HKEY_CURRENT_USER when it is missing; an existing key is left as it
        /// is.
        /// </summary>
        public static void SetupUserRegistryKey(string keyPath)
        {
            using (Registry.CurrentUser.CreateSubKey(keyPath))
            {
            }
        }
    }
}
