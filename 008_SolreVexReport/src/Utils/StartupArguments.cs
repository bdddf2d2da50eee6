using System;
using System.Windows;
using SolreVex.Report;
using SolreVex.Report.Output;
using System.Xml.XPath;
using SolreVex.InterProcess;
using System.Windows.Xps.Packaging;
using System.Windows.Controls;

namespace SolreVex.Report.Utils
{
    /// <summary>
    /// Argumente die beim Starten durch Parameter angegeben werden.
    /// Für den Betrieb von Reader und Viewer gibt es keine.
    /// </summary>
    public sealed class StartupArguments
    {
        /// <summary>
        /// The three option flags default to false. Without start-up options the viewer therefore
        /// highlights, does not fix the pagination and shows the progress screen.
        /// </summary>
        private bool isNotHighlighting = false;
        private bool isFixed = false;
        private bool isQuiet = false;

        /// <summary>
        /// Die Datei, die angezeigt werden soll. Muss im Suchpfad liegen, soll ein Datenauftrag angezeigt werden, oder die zu öffnende Datei muss beim Startup gesetzt werden (e.g. durch einen Viewer)
        /// </summary>
        public string FilePath
        {
            // FilePath has no default and stays null until a caller sets it.
            get;
            set;
        }

        /// <summary>
        /// Normal oder Direkt-Ausgabe auf einen Drucker
        /// </summary>
        public StartupPrintModes PrintMode { get; set; }

        /// <summary>
        /// Der Ausgabepfad für die Einzelseiten-Bilder, falls der Startup PrintMode auf PDF-Ausdruck steht.
        /// </summary>
        public string OutputPath 
        {
            get
            {
                return this.outputPath;
            }
            set
            {
                this.outputPath = value;
            } 
        }
        /// <summary>
        /// OutputPath starts as an empty string rather than null, but the setter passes any value
        /// through, null included.
        /// </summary>
        string outputPath = string.Empty;

        /// <summary>
        /// Nicht-Hervorheben (bei PDF-Ausdruck)
        /// </summary>
        public bool IsNotHighlighting
        {
            get
            {
                return isNotHighlighting;
            }
            set
            {
                isNotHighlighting = value;
            }
        }

        /// <summary>
        /// Fixieren der Paginierung (Layoutberechnung spätestens nach der ersten Seite)
        /// </summary>
        public bool IsFixed
        {
            get
            {
                return isFixed;
            }
            set
            {
                isFixed = value;
            }
        }

        /// <summary>
        /// Ohne Fortschrittsschirm (Warteschirm)
        /// </summary>
        public bool IsQuiet
        {
            get
            {
                return isQuiet;
            }
            set
            {
                isQuiet = value;
            }
        }

        /// <summary>
        /// Übergebene Maske, die für den Maschinen-Druck (PDF-Ausdruck) verwendet werden soll, für durch Formular-Feld-Erweiterung gesteuerte Formulardruck
        /// </summary>
        public String MaskFilePath {
            get
            {
                return null;
            }
            private set 
            { } 
        }

    }

}
