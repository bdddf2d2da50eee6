namespace SolreVex.Report.Language
{
    using SolreVex.Report.Utils;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Markup;

    public static class Cultures
    {
        private static string[] LanguageFiles()
        {
            return
                Directory.GetFiles(
                    Registry.GetReportDirectoryPath(),
                    Constants.languageFileNamePattern);
        }

        /// <summary>
        /// Extract culture from language file name
        /// </summary>
        private static string GetCultureFromLanguageFile(string file)
        {
            string fileNoExtension = Path.GetFileNameWithoutExtension(file);

            return fileNoExtension.Split(
                new string[] { Constants.languageFileNamePatternSeparator },
                System.StringSplitOptions.None)
                .Last();
        }

        /// <summary>
        /// find language file containing culture 
        /// </summary>
        /// <param name="culture">culture to be found</param>
        /// <returns>file containing culture, </returns>
        private static string GetLanguageFileFromCulture(string culture)
        {
            foreach (string file in LanguageFiles())
            {
                if (culture == GetCultureFromLanguageFile(file))
                {
                    return file;
                }
            }

            return null;
        }

        /// <summary>
        /// Extends resource dictionary with language specific resources defined for the given culture
        /// </summary>
        /// <param name="dictionary">resource dictionary to extend with language resources</param>
        /// <param name="culture">culture to be extended</param>
        public static void AddMergedDictionary(ResourceDictionary dictionary, string culture)
        {
            using (var fs = File.OpenRead(GetLanguageFileFromCulture(culture)))
            {
                var languageDict = (ResourceDictionary)System.Windows.Markup.XamlReader.Load(fs);
                dictionary.MergedDictionaries.Add(languageDict);
            }
        }

        /// <summary>
        /// Add found cultures not yet defined
        /// </summary>
        /// <param name="availableCultures">list to be extended<param>
        public static void AddCultures<T>(T availableCultures) where T : IList
        {
            string[] settableCultures = RtText.Clr.Helper.getSettableCultures();

            foreach (string file in LanguageFiles())
            {
                string culture = GetCultureFromLanguageFile(file);
                if (settableCultures.Contains(culture))
                {
                    availableCultures.Add(culture);
                }
            }
        }

    }
}
