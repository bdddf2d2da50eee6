/*
 * Holds one PageSetting XML element together with editable copies of its page values. The
 * constructor parses those values once, and WritePageSettingData writes them back onto the same
 * element. Margins and header/footer heights are stored in pixel fields and go through
 * ResolutionHelper on every get and set, so bindings see millimetres. Orientation and highlight
 * colours are kept as the text the editor's lists use. Edits stay in the fields until
 * WritePageSettingData runs, which also takes the table switches from a TableSettings object.
 */
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Xml;

using SolreVex.Report.Utils;
using Color = System.Windows.Media.Color;

namespace SolreVex.Report.PageMaster.ViewModel
{
    /// <summary>
    /// One PageSetting element of the page master as the editor's page tab shows it. Margins and
    /// header/footer heights are shown in whole millimetres; the element keeps WPF units (1/96
    /// inch), which is what PageConfig and the header/footer frames use. Attributes the editor
    /// does not show are written back unchanged.
    /// </summary>
    public class PageSettings : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The element is read here and later written, not copied, so any code holding it sees the
        /// new attributes after WritePageSettingData.
        /// </summary>
        private readonly XmlElement pageSetting;
        /// <summary>
        /// These are pixel values, and only WritePageSettingData copies them into the element, so
        /// edits made through the properties reach the XML only when it is called.
        /// </summary>
        private Thickness marginPx;
        private double headerHeightPx;
        private double footerHeightPx;
        private string isPortrait;
        private string highlightBackground;
        private string highlightForeground;

        public PageSettings(XmlElement pageSetting, ResourceDictionary resources)
        {
            this.pageSetting = pageSetting;

            // Four numbers "left top right bottom", the form PageMasterStyle reads.
            string[] margins = pageSetting.GetAttribute(Constants.RTPM_PAGESETTING_MARGIN).Split(Constants.RTPM_PAGESETTING_MARGIN_SEPARATOR);
            // Each part must parse as an invariant-culture number, so a missing attribute or a
            // part that is not a number makes the constructor throw; "10.5" parses as ten and a
            // half whatever the machine's culture.
            marginPx = new Thickness(
                double.Parse(margins[Constants.RTPM_PAGESETTING_MARGIN_LEFT], CultureInfo.InvariantCulture),
                double.Parse(margins[Constants.RTPM_PAGESETTING_MARGIN_TOP], CultureInfo.InvariantCulture),
                double.Parse(margins[Constants.RTPM_PAGESETTING_MARGIN_RIGHT], CultureInfo.InvariantCulture),
                double.Parse(margins[Constants.RTPM_PAGESETTINGS_MARGIN_BOTTOM], CultureInfo.InvariantCulture));

            // A height comes from the element when set, else from the Header or Footer frame grid;
            // see ReadHeight.
            headerHeightPx = ReadHeight(Constants.RTPM_PAGESETTING_HEADERHEIGHT, Constants.RTPM_HEADERFOOTER_HEADER);
            footerHeightPx = ReadHeight(Constants.RTPM_PAGESETTING_FOOTERHEIGHT, Constants.RTPM_HEADERFOOTER_FOOTER);

            // An absent attribute counts as portrait, "True", while a present one is kept
            // verbatim, so "true" stays lower case and is written back as such.
            isPortrait = pageSetting.HasAttribute(Constants.RTPM_PAGESETTING_ISPORTRAIT)
                ? pageSetting.GetAttribute(Constants.RTPM_PAGESETTING_ISPORTRAIT)
                : true.ToString();

            // Going through the property setters raises PropertyChanged, but nothing can be
            // subscribed during construction; ReadColor normalises the text, so "Red" becomes
            // "#FFFF0000".
            HighlightBackground = ReadColor(Constants.RTPM_PAGESETTING_HIGHLIGHTBACKGROUND, Constants.DefaultHighlightBackground);
            HighlightForeground = ReadColor(Constants.RTPM_PAGESETTING_HIGHLIGHTFOREGROUND, Constants.DefaultHighlightForeground);
        }

        /// <summary>
        /// Each margin getter converts the stored pixels to millimetres, and each setter converts
        /// back before storing, so the element only ever receives pixels.
        /// </summary>
        public double MarginLeft
        {
            get { return ResolutionHelper.RoundPxToMm(marginPx.Left); }
            set { marginPx.Left = ResolutionHelper.RoundMmToPx(value); Changed("MarginLeft"); }
        }

        public double MarginTop
        {
            get { return ResolutionHelper.RoundPxToMm(marginPx.Top); }
            set { marginPx.Top = ResolutionHelper.RoundMmToPx(value); Changed("MarginTop"); }
        }

        public double MarginRight
        {
            get { return ResolutionHelper.RoundPxToMm(marginPx.Right); }
            set { marginPx.Right = ResolutionHelper.RoundMmToPx(value); Changed("MarginRight"); }
        }

        public double MarginBottom
        {
            get { return ResolutionHelper.RoundPxToMm(marginPx.Bottom); }
            set { marginPx.Bottom = ResolutionHelper.RoundMmToPx(value); Changed("MarginBottom"); }
        }

        public double HeaderHeight
        {
            get { return ResolutionHelper.RoundPxToMm(headerHeightPx); }
            set { headerHeightPx = ResolutionHelper.RoundMmToPx(value); Changed("HeaderHeight"); }
        }

        public double FooterHeight
        {
            get { return ResolutionHelper.RoundPxToMm(footerHeightPx); }
            set { footerHeightPx = ResolutionHelper.RoundMmToPx(value); Changed("FooterHeight"); }
        }

        /// <summary>"True" or "False".</summary>
        public string IsPortrait
        {
            get { return isPortrait; }
            set { isPortrait = value; Changed("IsPortrait"); }
        }

        /// <summary>"#AARRGGBB".</summary>
        public string HighlightBackground
        {
            get { return highlightBackground; }
            set
            {
                // A combo box that loses its items sends null; that is no choice.
                if (value != null)
                {
                    highlightBackground = value;
                    Changed("HighlightBackground");
                }
            }
        }

        public string HighlightForeground
        {
            get { return highlightForeground; }
            set
            {
                // Same guard as HighlightBackground: a null keeps the last colour and raises no
                // notification.
                if (value != null)
                {
                    highlightForeground = value;
                    Changed("HighlightForeground");
                }
            }
        }

        /// <summary>
        /// The PageSetting element with this page's values and the table switches, as XML text.
        /// </summary>
        public string WritePageSettingData(TableSettings tableSettings)
        {
            // This changes the element held since construction rather than a copy; the zebra and
            // grid texts are the "True"/"False" strings TableSettings keeps.
            pageSetting.SetAttribute(Constants.RTPM_PAGESETTING_TABLEZEBRA, tableSettings.TableZebra);
            pageSetting.SetAttribute(Constants.RTPM_PAGESETTING_TABLEGRID, tableSettings.TableGrid);
            pageSetting.SetAttribute(Constants.RTPM_PAGESETTING_ISPORTRAIT, IsPortrait);
            // The four pixel values are rejoined in left, top, right, bottom order with the
            // separator the constructor split on, so the output can be read again by the
            // constructor.
            pageSetting.SetAttribute(Constants.RTPM_PAGESETTING_MARGIN, string.Join(Constants.RTPM_PAGESETTING_MARGIN_SEPARATOR.ToString(),
                ToText(marginPx.Left), ToText(marginPx.Top), ToText(marginPx.Right), ToText(marginPx.Bottom)));
            // Both heights are always written, so a height that came from the frame grid becomes
            // an explicit attribute after the first save.
            pageSetting.SetAttribute(Constants.RTPM_PAGESETTING_HEADERHEIGHT, ToText(headerHeightPx));
            pageSetting.SetAttribute(Constants.RTPM_PAGESETTING_FOOTERHEIGHT, ToText(footerHeightPx));
            pageSetting.SetAttribute(Constants.RTPM_PAGESETTING_HIGHLIGHTBACKGROUND, HighlightBackground);
            pageSetting.SetAttribute(Constants.RTPM_PAGESETTING_HIGHLIGHTFOREGROUND, HighlightForeground);
            return pageSetting.OuterXml;
        }

        /// <summary>
        /// The height attribute; without it the height of the frame grid in the Header or Footer
        /// section, which is what the report uses; 0 when there is neither.
        /// </summary>
        private double ReadHeight(string attributeName, string sectionName)
        {
            // An explicit attribute wins over the frame grid, so a HeaderHeight of 40 is used even
            // if the grid says 60.
            if (pageSetting.HasAttribute(attributeName))
            {
                return double.Parse(pageSetting.GetAttribute(attributeName), CultureInfo.InvariantCulture);
            }
            XmlElement frameGrid = pageSetting.OwnerDocument.DocumentElement.SelectSingleNode(
                sectionName + "/" + Constants.RTPM_HEADERFOOTER_FRAME + "/*") as XmlElement;
            // A missing section, frame, child or Height attribute falls through to 0.
            if (frameGrid != null && frameGrid.HasAttribute("Height"))
            {
                return double.Parse(frameGrid.GetAttribute("Height"), CultureInfo.InvariantCulture);
            }
            return 0;
        }

        /// <summary>
        /// The colour in the "#AARRGGBB" form of the editor's colour lists, so "#88ffff00" shows
        /// as the listed "#88FFFF00".
        /// </summary>
        private string ReadColor(string attributeName, string defaultColor)
        {
            string colorText = pageSetting.HasAttribute(attributeName) ? pageSetting.GetAttribute(attributeName) : defaultColor;
            // A text that is no colour makes ConvertFromString throw, which aborts the
            // constructor.
            return ((Color)ColorConverter.ConvertFromString(colorText)).ToString();
        }

        private static string ToText(double value)
        {
            // Invariant culture keeps a dot as the decimal separator, so 37.5 is written "37.5"
            // rather than "37,5", matching the parsing in the constructor.
            return value.ToString(CultureInfo.InvariantCulture);
        }

        private void Changed(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
