using SolreVex.Report.Utils;

namespace SolreVex.Report.ViewModel
{
    /// <summary>
    /// Opens the path configuration window (Grafix configuration, text library, layout folders and
    /// page master files of user and company), which reads and writes the paths in the registry.
    /// </summary>
    internal class PathConfigModule
    {
        public ControlData ConfigurePaths
        {
            get
            {
                return App.ViewModel.GetControlData("Configure Paths", () => new ButtonData
                {
                    LabelIsKey = true,
                    Label = "MFPathConfiguration",
                    LargeImage = AssemblyUri.CreateRelativeUri("Images/gear.png"),
                    SmallImage = AssemblyUri.CreateRelativeUri("Images/gear.png"),
                    ToolTipTitleIsKey = true,
                    ToolTipTitle = "MFPathConfigurationToolTip",
                    ToolTipDescriptionIsKey = true,
                    ToolTipDescription = "MFPathConfigurationDescription",
                    KeyTipIsKey = true,
                    KeyTip = "MFPathConfigurationKeyTip",
                    Command = new DelegateCommand(ConfigurePathsExecuted, App.ViewModel.CommandAlwaysCanExecute),
                });
            }
        }

        /// <summary>
        /// The window sets the main window as its owner and saves each change at once, so nothing
        /// is read back after it closes.
        /// </summary>
        void ConfigurePathsExecuted()
        {
            new Ui.PathConfigurationWindow().ShowDialog();
        }
    }
}
