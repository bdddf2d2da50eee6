/*
 * Runs either a one-shot command-line conversion or a GUI session, depending on the startup
 * arguments. In GUI mode, the "c" and "i" arguments are turned into rooted paths. They are kept as
 * ConfigFilePath and DataFilePath only when those files exist; otherwise the properties stay null.
 * DebugInfo writes timestamped messages through Messenger, which OnExit closes.
 */
#region Using directives

using System;
using System.Reflection;
using System.Windows;

using SolreVex.Utensils;
using SolreVex.DebugReceiver;

#endregion

namespace SolreVex.Grafix.Gui
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public string ConfigFilePath { get; private set; }

        public string DataFilePath { get; private set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // Is this a normal startup with user interface?
            if (!GrafixToEmf.IsGui(e.Args))
            {
                // No - make the conversion and exit
                GrafixToEmf.ConvertOnCommandLine(e.Args);
                // Returns before any path argument is read, so both path properties stay null on
                // this route.
                return;
            }

            string cfgfile = Arguments.ExtractArgument(e.Args, "c");
            if (cfgfile != null)
            {
                cfgfile = GrafixToEmf.MakeRootedPath(cfgfile);
                // A missing file is skipped without any report, leaving ConfigFilePath null.
                if (System.IO.File.Exists(cfgfile))
                {
                    ConfigFilePath = cfgfile;
                }
            }

            string datafile = Arguments.ExtractArgument(e.Args, "i");
            if (datafile != null)
            {
                datafile = GrafixToEmf.MakeRootedPath(datafile);
                if (System.IO.File.Exists(datafile))
                {
                    DataFilePath = datafile;
                }
            }
        }

        internal static void DebugInfo(string message)
        {
            // The header is set to the assembly name on every call, before the message is written.
            Messenger.MessageHeader = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
            Messenger.WriteLine(message + " " + DateTime.Now.ToString());
        }

        protected override void OnExit(ExitEventArgs e)
        {
            base.OnExit(e);
            SolreVex.DebugReceiver.Messenger.Close();
        }
    }
}
