using System.Collections.Generic;
using System.Windows;
using SolreVex.Report.Language;
using SolreVex.Report.Utils;

namespace SolreVex.Report.ViewModel
{
    /// <summary>
    /// Language of the user interface. The split button shows the language in use; its gallery
    /// lists the cultures that have a language file and that the suite can set
    /// (Language.Cultures.AddCultures). Choosing one loads its dictionaries (App.LoadLanguage),
    /// stores it as the GUI culture (Language.Register) and refreshes every text taken from the
    /// dictionaries. Each culture name is also the resource key of the language's display name.
    /// </summary>
    internal class LanguageModule
    {
        public ControlData SelectCulture
        {
            get
            {
                return App.ViewModel.GetControlData("Select Language", () => new SplitButtonData
                {
                    LabelIsKey = true,
                    Label = Register.UsedCulture,
                    LargeImage = AssemblyUri.CreateRelativeUri("Images/language_globe.png"),
                    ToolTipTitleIsKey = true,
                    ToolTipTitle = "MFSelectLanguageToolTip",
                    ToolTipDescriptionIsKey = true,
                    ToolTipDescription = "MFSelectLanguageDescription",
                    KeyTipIsKey = true,
                    KeyTip = "MFSelectLanguageKeyTip",
                    // The language is chosen in the drop-down gallery.
                    Command = new DelegateCommand(App.ViewModel.NoActionExecuted,
                                                  App.ViewModel.CommandAlwaysCanExecute),
                    DropDownButtonData =
                    {
                        ToolTipTitleIsKey = true,
                        ToolTipTitle = "MFSelectLanguageToolTip",
                        ToolTipDescriptionIsKey = true,
                        ToolTipDescription = "MFSelectLanguageDescription"
                    }
                });
            }
        }

        public ControlData SelectCultureGallery
        {
            get
            {
                return App.ViewModel.GetControlData("Select Language Gallery", () =>
                {
                    string usedCulture = Register.UsedCulture;
                    GalleryData<StringResource> galleryData = new GalleryData<StringResource>
                    {
                        LabelIsKey = true,
                        Label = usedCulture,
                        LargeImage = AssemblyUri.CreateRelativeUri("Images/language_globe.png"),
                        Command = new DelegateCommand(
                            () =>
                            {
                                // The gallery has already written the chosen item into
                                // SelectedItem when it runs the command.
                                StringResource culture = ((GalleryData<StringResource>)SelectCultureGallery).SelectedItem;
                                if (culture != null)
                                {
                                    SelectCultureExecuted(culture.Key);
                                }
                            },
                            App.ViewModel.CommandAlwaysCanExecute),
                    };
                    galleryData.CategoryDataCollection.Add(PopulatedCultureGallery());
                    galleryData.SelectedItem = new StringResource(usedCulture);
                    return galleryData;
                });
            }
        }

        /// <summary>
        /// One category holding the selectable cultures. Rebuilt each time the drop-down opens
        /// (ReportControl.ribbonBtnSelectLanguage_DropDownOpened), so language files added
        /// meanwhile appear.
        /// </summary>
        public static GalleryCategoryData<StringResource> PopulatedCultureGallery()
        {
            List<string> cultures = new List<string>();
            Cultures.AddCultures(cultures);

            GalleryCategoryData<StringResource> cultureCategory = new GalleryCategoryData<StringResource>();
            foreach (string culture in cultures)
            {
                cultureCategory.GalleryItemDataCollection.Add(new StringResource(culture));
            }
            return cultureCategory;
        }

        /// <summary>
        /// Choosing the language in use changes nothing.
        /// </summary>
        private void SelectCultureExecuted(string culture)
        {
            if (culture == Register.UsedCulture)
            {
                return;
            }

            ((App)Application.Current).LoadLanguage(culture);
            Register.StoreCulture(culture);

            SelectCulture.Label = culture;
            SelectCultureGallery.Label = culture;

            // Texts the ribbon took from the old dictionaries are read again.
            App.StringResourceNotifier.Notify();
            lock (App.ViewModel.LockObject)
            {
                foreach (ControlData controlData in App.ViewModel.DataCollection.Values)
                {
                    controlData.OnStringResourcesChanged();
                }
            }
        }
    }
}
