using System.Globalization;
using System.Linq;
using System.Threading;
using Microsoft.Win32;
using SolreVex.Utensils;

namespace RtText.Clr
{
    /// <summary>
    /// The suite's culture helper: which cultures can be chosen for the user interface, and the
    /// GUI culture the suite's programs share. The GUI culture is kept per user in the suite's key
    /// HKEY_CURRENT_USER\Software\CALBETO\JALRIVO, value "GuiCulture", not in a program's own key.
    /// </summary>
    public static class Helper
    {
        private const string guiCultureValueName = "GuiCulture";

        /// <summary>
        /// Names of all cultures .NET knows (neutral such as "de" and specific such as "de-DE"),
        /// without the invariant culture.
        /// </summary>
        public static string[] getSettableCultures()
        {
            return CultureInfo.GetCultures(CultureTypes.AllCultures)
                              .Select(culture => culture.Name)
                              .Where(name => name.Length > 0)
                              .ToArray();
        }

        /// <summary>
        /// The stored GUI culture, or null when none is stored.
        /// </summary>
        public static string getGuiCulture()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(JalrivoRegistry.JalrivoKeyPath))
            {
                string culture = key == null ? null : key.GetValue(guiCultureValueName) as string;
                return string.IsNullOrEmpty(culture) ? null : culture;
            }
        }

        /// <summary>
        /// Stores the GUI culture and makes it the UI culture of this process. An unknown culture
        /// name throws CultureNotFoundException before anything is stored.
        /// </summary>
        public static void setGuiCulture(string culture)
        {
            CultureInfo cultureInfo = new CultureInfo(culture);
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(JalrivoRegistry.JalrivoKeyPath))
            {
                key.SetValue(guiCultureValueName, cultureInfo.Name, RegistryValueKind.String);
            }
            CultureInfo.DefaultThreadCurrentUICulture = cultureInfo;
            Thread.CurrentThread.CurrentUICulture = cultureInfo;
        }
    }
}
