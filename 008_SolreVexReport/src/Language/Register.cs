/*
 * Chooses the culture to use: a stored user culture comes first, otherwise the current UI culture.
 * Either is kept only if a language file for it exists among the settable cultures; if not, the
 * default culture is returned. StoreCulture saves a new choice.
 */
namespace SolreVex.Report.Language
{
    using SolreVex.Report.Utils;
    using System.Collections.Generic;
    using System.Globalization;

    public static class Register
    {
        /// <summary>
        /// application default culture
        /// </summary>
        public static string DefaultCulture
        {
            get
            {
                return Constants.defaultCulture;
            }
        }

        /// <summary>
        /// Register query
        /// </summary>
        public static string UsedCulture
        {
            get
            {
                string used = Registry.UserCulture;

                if (used == null)
                {
                    used = CultureInfo.CurrentUICulture.Name;
                }

                // Example: no stored culture, UI culture fr-FR and no fr-FR language file gives
                // DefaultCulture.
                var supported = new List<string>();
                Cultures.AddCultures(supported);
                if (!supported.Contains(used))
                {
                    used = DefaultCulture;
                }

                return used;
            }
        }

        /// <summary>
        /// Register update
        /// </summary>
        public static void StoreCulture(string culture)
        {
            Registry.UserCulture = culture;
        }

    }

}
