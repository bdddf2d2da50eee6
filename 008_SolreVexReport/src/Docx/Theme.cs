/*
 * Supplies the colours behind highlighted text in the exported document and the text of a default
 * theme part. Two properties name the theme slots that highlighted text refers to. Two more build
 * a new DrawingML colour element for those slots on each read, taking the page configuration's
 * colour when its flag is set and otherwise the default theme's own value. The slot names and the
 * colour elements must stay paired (Dark2 with background, Light2 with foreground), or highlighted
 * text would show an unrelated theme colour.
 */
using A = DocumentFormat.OpenXml.Drawing;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace SolreVex.Report.Docx
{
    /// <summary>
    /// The theme part of the exported document. Highlighted text refers to theme colours: its
    /// background to the Dark 2 slot and its foreground to the Light 2 slot, which Writer fills
    /// with the page master's highlight colours (the default theme's own values without them).
    /// </summary>
    public static class Theme
    {
        /// <summary>
        /// These equal the dk2 and lt2 values inside DefaultThemeXml, so with the page setting off
        /// the slot keeps the default theme's colour; change both places together.
        /// </summary>
        private const string DefaultDark2 = "1F497D";
        private const string DefaultLight2 = "EEECE1";

        /// <summary>
        /// Run properties that reference this slot get the colour built by
        /// HighlightBackgroundColor, which fills Dark2 to match.
        /// </summary>
        public static W.ThemeColorValues HighlightBackground
        {
            get { return W.ThemeColorValues.Dark2; }
        }

        /// <summary>
        /// Pairs with HighlightForegroundColor, which builds a Light2 element for the same slot.
        /// </summary>
        public static W.ThemeColorValues HighlightForeground
        {
            get { return W.ThemeColorValues.Light2; }
        }

        /// <summary>
        /// A new element on every call, since an element can have only one parent.
        /// </summary>
        public static A.Dark2Color HighlightBackgroundColor
        {
            get
            {
                // The configuration is read on every access and nothing is cached, so a changed
                // page setting takes effect at the next read.
                var pageConfig = App.DataModel.Configuration.PageConfig;
                // The flag decides alone: with UseHighlightBackground off, any stored
                // HighlightBackground colour is ignored.
                string rgb = pageConfig.UseHighlightBackground ? Utils.Color.ExtractRgb(pageConfig.HighlightBackground) : DefaultDark2;
                return new A.Dark2Color(new A.RgbColorModelHex { Val = rgb });
            }
        }

        public static A.Light2Color HighlightForegroundColor
        {
            get
            {
                // Same rule as the background: the configuration is read afresh, and only the flag
                // chooses between the configured and the default colour.
                var pageConfig = App.DataModel.Configuration.PageConfig;
                // The result is written as the hex value of the colour element, in the same form
                // as the srgbClr values of the default theme text.
                string rgb = pageConfig.UseHighlightForeground ? Utils.Color.ExtractRgb(pageConfig.HighlightForeground) : DefaultLight2;
                return new A.Light2Color(new A.RgbColorModelHex { Val = rgb });
            }
        }

        /// <summary>
        /// The text of a complete default Office theme part (theme1.xml): colour scheme, font
        /// scheme and format scheme.
        /// </summary>
        public static string GetDefaultXml()
        {
            // Returns the same constant text on every call.
            return DefaultThemeXml;
        }

        /// <summary>
        /// Its colour scheme holds the dk2 and lt2 values repeated by the constants above; the font
        /// and format schemes are fixed.
        /// </summary>
        private const string DefaultThemeXml =
@"<?xml version=""1.0"" encoding=""UTF-8"" standalone=""yes""?>
<a:theme xmlns:a=""http://schemas.openxmlformats.org/drawingml/2006/main"" name=""Office Theme"">
  <a:themeElements>
    <a:clrScheme name=""Office"">
      <a:dk1><a:sysClr val=""windowText"" lastClr=""000000""/></a:dk1>
      <a:lt1><a:sysClr val=""window"" lastClr=""FFFFFF""/></a:lt1>
      <a:dk2><a:srgbClr val=""1F497D""/></a:dk2>
      <a:lt2><a:srgbClr val=""EEECE1""/></a:lt2>
      <a:accent1><a:srgbClr val=""4F81BD""/></a:accent1>
      <a:accent2><a:srgbClr val=""C0504D""/></a:accent2>
      <a:accent3><a:srgbClr val=""9BBB59""/></a:accent3>
      <a:accent4><a:srgbClr val=""8064A2""/></a:accent4>
      <a:accent5><a:srgbClr val=""4BACC6""/></a:accent5>
      <a:accent6><a:srgbClr val=""F79646""/></a:accent6>
      <a:hlink><a:srgbClr val=""0000FF""/></a:hlink>
      <a:folHlink><a:srgbClr val=""800080""/></a:folHlink>
    </a:clrScheme>
    <a:fontScheme name=""Office"">
      <a:majorFont>
        <a:latin typeface=""Cambria""/>
        <a:ea typeface=""""/>
        <a:cs typeface=""""/>
      </a:majorFont>
      <a:minorFont>
        <a:latin typeface=""Calibri""/>
        <a:ea typeface=""""/>
        <a:cs typeface=""""/>
      </a:minorFont>
    </a:fontScheme>
    <a:fmtScheme name=""Office"">
      <a:fillStyleLst>
        <a:solidFill><a:schemeClr val=""phClr""/></a:solidFill>
        <a:gradFill rotWithShape=""1"">
          <a:gsLst>
            <a:gs pos=""0""><a:schemeClr val=""phClr""><a:tint val=""50000""/><a:satMod val=""300000""/></a:schemeClr></a:gs>
            <a:gs pos=""35000""><a:schemeClr val=""phClr""><a:tint val=""37000""/><a:satMod val=""300000""/></a:schemeClr></a:gs>
            <a:gs pos=""100000""><a:schemeClr val=""phClr""><a:tint val=""15000""/><a:satMod val=""350000""/></a:schemeClr></a:gs>
          </a:gsLst>
          <a:lin ang=""16200000"" scaled=""1""/>
        </a:gradFill>
        <a:gradFill rotWithShape=""1"">
          <a:gsLst>
            <a:gs pos=""0""><a:schemeClr val=""phClr""><a:shade val=""51000""/><a:satMod val=""130000""/></a:schemeClr></a:gs>
            <a:gs pos=""80000""><a:schemeClr val=""phClr""><a:shade val=""93000""/><a:satMod val=""130000""/></a:schemeClr></a:gs>
            <a:gs pos=""100000""><a:schemeClr val=""phClr""><a:shade val=""94000""/><a:satMod val=""135000""/></a:schemeClr></a:gs>
          </a:gsLst>
          <a:lin ang=""16200000"" scaled=""0""/>
        </a:gradFill>
      </a:fillStyleLst>
      <a:lnStyleLst>
        <a:ln w=""9525"" cap=""flat"" cmpd=""sng"" algn=""ctr"">
          <a:solidFill><a:schemeClr val=""phClr""><a:shade val=""95000""/><a:satMod val=""105000""/></a:schemeClr></a:solidFill>
          <a:prstDash val=""solid""/>
        </a:ln>
        <a:ln w=""25400"" cap=""flat"" cmpd=""sng"" algn=""ctr"">
          <a:solidFill><a:schemeClr val=""phClr""/></a:solidFill>
          <a:prstDash val=""solid""/>
        </a:ln>
        <a:ln w=""38100"" cap=""flat"" cmpd=""sng"" algn=""ctr"">
          <a:solidFill><a:schemeClr val=""phClr""/></a:solidFill>
          <a:prstDash val=""solid""/>
        </a:ln>
      </a:lnStyleLst>
      <a:effectStyleLst>
        <a:effectStyle>
          <a:effectLst>
            <a:outerShdw blurRad=""40000"" dist=""20000"" dir=""5400000"" rotWithShape=""0""><a:srgbClr val=""000000""><a:alpha val=""38000""/></a:srgbClr></a:outerShdw>
          </a:effectLst>
        </a:effectStyle>
        <a:effectStyle>
          <a:effectLst>
            <a:outerShdw blurRad=""40000"" dist=""23000"" dir=""5400000"" rotWithShape=""0""><a:srgbClr val=""000000""><a:alpha val=""35000""/></a:srgbClr></a:outerShdw>
          </a:effectLst>
        </a:effectStyle>
        <a:effectStyle>
          <a:effectLst>
            <a:outerShdw blurRad=""40000"" dist=""23000"" dir=""5400000"" rotWithShape=""0""><a:srgbClr val=""000000""><a:alpha val=""35000""/></a:srgbClr></a:outerShdw>
          </a:effectLst>
        </a:effectStyle>
      </a:effectStyleLst>
      <a:bgFillStyleLst>
        <a:solidFill><a:schemeClr val=""phClr""/></a:solidFill>
        <a:gradFill rotWithShape=""1"">
          <a:gsLst>
            <a:gs pos=""0""><a:schemeClr val=""phClr""><a:tint val=""40000""/><a:satMod val=""350000""/></a:schemeClr></a:gs>
            <a:gs pos=""40000""><a:schemeClr val=""phClr""><a:tint val=""45000""/><a:shade val=""99000""/><a:satMod val=""350000""/></a:schemeClr></a:gs>
            <a:gs pos=""100000""><a:schemeClr val=""phClr""><a:shade val=""20000""/><a:satMod val=""255000""/></a:schemeClr></a:gs>
          </a:gsLst>
          <a:path path=""circle""><a:fillToRect l=""50000"" t=""-80000"" r=""50000"" b=""180000""/></a:path>
        </a:gradFill>
        <a:gradFill rotWithShape=""1"">
          <a:gsLst>
            <a:gs pos=""0""><a:schemeClr val=""phClr""><a:tint val=""80000""/><a:satMod val=""300000""/></a:schemeClr></a:gs>
            <a:gs pos=""100000""><a:schemeClr val=""phClr""><a:shade val=""30000""/><a:satMod val=""200000""/></a:schemeClr></a:gs>
          </a:gsLst>
          <a:path path=""circle""><a:fillToRect l=""50000"" t=""50000"" r=""50000"" b=""50000""/></a:path>
        </a:gradFill>
      </a:bgFillStyleLst>
    </a:fmtScheme>
  </a:themeElements>
  <a:objectDefaults/>
  <a:extraClrSchemeLst/>
</a:theme>";
    }
}
