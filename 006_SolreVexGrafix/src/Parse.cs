/*
 * Reads two XML inputs into drawing objects: a configuration file whose styles, primitives and
 * diagrams sections fill the style dictionaries, and a data file whose named picture element
 * becomes a Picture of IGrafix objects. ParseConfigFile must run before any picture is built,
 * because styled attribute lookups fall through to the "defaultstyle" entry it guarantees.
 * CreatePicture stores size, margin, units and scale settings in the shared static
 * _pictureSettings, which the public getters read. CreateObject dispatches each element by name,
 * groups fold their transform into _currMat while their children are built, and AttributePicker
 * resolves every attribute value.
 */
using SolreVex.Utensils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Windows;
using System.Windows.Media;
using System.Xml;

namespace SolreVex.Grafix
{
  /// <summary>
  /// All state here is static, so only one configuration and one picture's settings exist at a
  /// time. Parsing a second picture overwrites what the getters below return, and calls from
  /// several threads would share the same dictionaries, _pictureSettings and _currMat.
  /// </summary>
  public static class Parse
  {
    #region Dictionaries

    // It indicates which style is applied to each primitive.
    private static Dictionary<string, string> _primitiveStyle =
      new Dictionary<string, string>();

    // It indicates which style is applied to non primitive diagram.
    private static Dictionary<string, string> _nonPrimitivesStyle =
      new Dictionary<string, string>();

    // It keeps what attribute is to be used when the value of the attribute
    // is not specified.
    private static Dictionary<string, Style> _styleDetail =
      new Dictionary<string, Style>();
    /// <summary>
    /// Running product of the transforms of the groups currently being built. CreateGroup
    /// multiplies a group's matrix in before its children and multiplies the inverse back
    /// afterwards, and CreatePolygon copies the value in effect at that moment into its TextMatrix.
    /// It starts as the default Matrix, the same value CreateGroup uses for a group with no
    /// transform.
    /// </summary>
    private static Matrix _currMat = default;

    #endregion

    #region Helpers

    /// <summary>
    /// Holds everything read from the picture element and its scaling and units children. One
    /// instance is shared by the whole class and is never recreated per picture. CreatePicture
    /// overwrites the size, margin and factor list, and ReadScaling and ReadUnits overwrite the
    /// rest only when those children appear, so a picture without them keeps the earlier values.
    /// </summary>
    private class PictureSettings
    {
      #region Picture

      /// <summary>
      /// Null until CreatePicture sets it; HasPictureWidthWPF lets callers tell an unset width
      /// apart from a real one.
      /// </summary>
      private double? pictureWidthWPF = null;

      public double PictureWidthWPF 
      { 
        // Casting the empty nullable throws InvalidOperationException while no picture has been
        // parsed, so GetPictureWidthInWpf and the content-size getters need CreatePicture to have
        // run first.
        get => (double) pictureWidthWPF;
        set { pictureWidthWPF = value; }
      }

      public bool HasPictureWidthWPF => pictureWidthWPF is { };

      private double? pictureHeightWPF = null;

      public double PictureHeightWPF 
      { 
        get => (double) pictureHeightWPF;
        set { pictureHeightWPF = value; }
      }

      public bool HasPictureHeightWPF => pictureHeightWPF is { };

      /// <summary>
      /// Margin in millimetres on each side. CreatePicture stores it already grown by 0.5 mm, and
      /// GetPictureMarginInWpf converts it to WPF units on every call.
      /// </summary>
      public Thickness PictureMarginMm { get; set; }

      /// <summary>
      /// Millimetres represented by one length unit of the data file: 1 for mm, 10 for cm, 1000 for
      /// m. ParseConfigFile resets it to 10 and ReadUnits may override it.
      /// </summary>
      public double UnitInFileToMillimeterScaleFactor { get; set; }

      public ForceUnit ForceUnit { get; set; }

      #endregion

      #region Picture Scale

      public ScalingType ScaleType { get; set; }

      /// <summary>
      /// Candidate scale factors: for Fix, the factor list from the file or a single 1; for Select,
      /// the possible factors or a built-in list of eight. CreatePicture replaces the list with an
      /// empty one before reading any child.
      /// </summary>
      public List<double> PreassignedScaleFactors { get; set; }

      public Alignment ScaleLegendPosition { get; set; }

      public string ScaleLegendFormat { get; set; }

      public TextStyle ScaleLegendTextStyle { get; set; }

      public double ScaleLegendTextSize { get; set; }

      public string ScaleLegendTextFont { get; set; }

      public Color ScaleLegendTextColor { get; set; }

      public Thickness ScaleLegendMargin { get; set; }

      #endregion
    }

    private static PictureSettings _pictureSettings = new PictureSettings();

    /// <summary>
    /// Reads one XML element's attributes as typed values. Pick hands the raw text to the
    /// converter, using the empty string when the attribute is absent, so the converter decides
    /// what a missing value means. PickOpt returns the caller's default for a missing or empty
    /// attribute without calling the converter. PickStyled first falls back to the node's style and
    /// then to "defaultstyle" before using the default. The typed helpers only bind a converter
    /// from Casts or Convert to one of these three.
    /// </summary>
    private class AttributePicker
    {
      private XmlNode node;

      public AttributePicker(XmlNode node)
      {
        this.node = node;
      }

      /// <summary>
      /// Required-value read with no default: the outcome for an absent attribute depends entirely
      /// on how the converter treats the empty string.
      /// </summary>
      public T Pick<T>(string attrName, Func<string, T> fromString)
      {
        var attrNode = node.Attributes.GetNamedItem(attrName);
        // A missing attribute and an empty one both become the empty string here.
        var string_ = attrNode is { } ? attrNode.Value : "";

        return fromString(string_);
      }

      /// <summary>
      /// Example: PickOpt("size", 0, ...) on an element without size, or with an empty size,
      /// returns 0 and never calls the converter, so converters used here need not handle empty
      /// text.
      /// </summary>
      public T PickOpt<T>(string attrName, T defaultValue, Func<string, T> fromString)
      {
        var attrNode = node.Attributes.GetNamedItem(attrName);
        var string_ = attrNode is { } ? attrNode.Value : "";

        if (string.IsNullOrEmpty(string_))
        {
          return defaultValue;
        }

        return fromString(string_);
      }

      /// <summary>
      /// Two-attribute form: both values must be present and non-empty for the converter to run. If
      /// either one is missing, the whole result is the default, never a half-filled value.
      /// </summary>
      public T PickOpt<T>(string attrName0, string attrName1, T defaultValue, Func<string, string, T> fromString)
      {
        var attributes = node.Attributes;

        var attrNode0 = attributes.GetNamedItem(attrName0);
        var string0 = attrNode0 is { } ? attrNode0.Value : "";
        var attrNode1 = attributes.GetNamedItem(attrName1);
        var string1 = attrNode1 is { } ? attrNode1.Value : "";

        return string.IsNullOrEmpty(string0) || string.IsNullOrEmpty(string1)
          ? defaultValue
          : fromString(string0, string1);
      }

      /// <summary>
      /// Resolution order for one attribute: the value written on the element itself; otherwise the
      /// same attribute in the style named by the element's style attribute, or, without one, the
      /// style mapped to the element's tag or tag path in the configuration; otherwise the
      /// attribute in "defaultstyle". Only when all of these are empty is defaultValue returned.
      /// </summary>
      public T PickStyled<T>(string attrName, T defaultValue, Func<string, T> fromString)
      {
        var attributes = node.Attributes;

        // The style name is worked out on every call from the element, so a style attribute that
        // CreateGroup copied onto a child is honoured here too.
        var styleName = GetStyleName(attributes.GetNamedItem("style"), node);
        // GetStyleAttr indexes the "defaultstyle" entry when both the element and its style lack
        // the attribute, so a configuration must have been loaded before any styled pick.
        var string_ = GetStyleAttr(attributes.GetNamedItem(attrName), attrName, styleName);

        return string.IsNullOrEmpty(string_)
          ? defaultValue
          : fromString(string_);
      }

      /// <summary>
      /// Each of the two attributes is resolved through the styles on its own. The converter runs
      /// only when both resolve to non-empty text; otherwise defaultValue is returned.
      /// </summary>
      public T PickStyled<T>(string attrName0, string attrName1, T defaultValue, Func<string, string, T> fromString)
      {
        var attributes = node.Attributes;

        var styleName = GetStyleName(attributes.GetNamedItem("style"), node);
        var string0 = GetStyleAttr(attributes.GetNamedItem(attrName0), attrName0, styleName);
        var string1 = GetStyleAttr(attributes.GetNamedItem(attrName1), attrName1, styleName);

        return string.IsNullOrEmpty(string0) || string.IsNullOrEmpty(string1)
          ? defaultValue
          : fromString(string0, string1);
      }

      public int PickInt(string attrName) =>
        Pick(attrName, Casts.StringToInteger);

      public int PickOptInt(string attrName, int defaultValue) =>
        PickOpt(attrName, defaultValue, Casts.StringToInteger);

      public int PickStyledInt(string attrName, int defaultValue) =>
        PickStyled(attrName, defaultValue, Casts.StringToInteger);

      public double PickDouble(string attrName) =>
        Pick(attrName, Casts.StringToDouble);

      public double PickOptDouble(string attrName, double defaultValue) =>
        PickOpt(attrName, defaultValue, Casts.StringToDouble);

      public double PickStyledDouble(string attrName, double defaultValue) =>
        PickStyled(attrName, defaultValue, Casts.StringToDouble);

      public Vertex PickVertex(string attrName) =>
        Pick(attrName, Casts.StringToVertex);

      public Point PickPoint(string attrName) =>
        Pick(attrName, Casts.StringToPoint);

      public Vector PickVector(string attrName) =>
        Pick(attrName, Casts.StringToVector);

      public Color PickRgbColor(string attrName) =>
        Pick(attrName, Casts.StringToRgbColor);

      public Color PickOptRgbColor(string attrName, Color defaultValue) =>
        PickOpt(attrName, defaultValue, Casts.StringToRgbColor);

      public Color PickStyledRgbColor(string attrName, Color defaultValue) =>
        PickStyled(attrName, defaultValue, Casts.StringToRgbColor);

      /// <summary>
      /// Two-step colour resolution: the first pass resolves the colour attribute alone, and its
      /// result becomes the default for the paired pass. With the colour set and no transparency
      /// anywhere, the plain colour from the first pass is returned. When transparency also
      /// resolves, the pair conversion replaces it. When the colour itself resolves nowhere, the
      /// caller's default survives both passes.
      /// </summary>
      public Color PickStyledRgbColor(string attrName0, string attrName1, Color defaultValue)
      {
        defaultValue = PickStyled<Color>(attrName0, defaultValue, Casts.StringToRgbColor);
        return PickStyled<Color>(attrName0, attrName1, defaultValue, Casts.StringToRgbColor);
      }

      /// <summary>
      /// The RGBA variants convert through Casts.RgbaColor and cast to and from Color at the
      /// boundary, so callers pass and receive plain Color values.
      /// </summary>
      public Color PickRgbaColor(string attrName) =>
        (Color) Pick<Casts.RgbaColor>(attrName, Casts.StringToRgbaColor);

      public Color PickOptRgbaColor(string attrName, Color defaultValue) =>
        (Color) PickOpt<Casts.RgbaColor>(attrName, (Casts.RgbaColor) defaultValue, Casts.StringToRgbaColor);

      public Color PickOptRgbaColor(string attrName0, string attrName1, Color defaultValue) =>
        (Color) PickOpt<Casts.RgbaColor>(attrName0, attrName1, (Casts.RgbaColor) defaultValue, Casts.StringToRgbaColor);

      public Color PickStyledRgbaColor(string attrName, Color defaultValue) =>
        (Color) PickStyled<Casts.RgbaColor>(attrName, (Casts.RgbaColor) defaultValue, Casts.StringToRgbaColor);

      /// <summary>
      /// Same two-pass rule as the RGB pair above: the single-attribute RGBA result becomes the
      /// default for the pass that also needs the transparency attribute.
      /// </summary>
      public Color PickStyledRgbaColor(string attrName0, string attrName1, Color defaultValue)
      {
        var rgbaDefault = PickStyled<Casts.RgbaColor>(attrName0, (Casts.RgbaColor) defaultValue, Casts.StringToRgbaColor);
        return (Color) PickStyled<Casts.RgbaColor>(attrName0, attrName1, rgbaDefault, Casts.StringToRgbaColor);
      }

      public DashType PickStyledDashType(string attrName, DashType defaultValue) =>
        PickStyled(attrName, defaultValue, Casts.StringToLineStyle);

      /// <summary>
      /// Convert.ToBoolean accepts only "true" or "false" in any letter case. A missing attribute,
      /// which arrives as empty text, or a value such as "1" throws FormatException. The Opt and
      /// Styled forms avoid this only for absent or empty values.
      /// </summary>
      public bool PickBool(string attrName) =>
        Pick(attrName, Convert.ToBoolean);

      public bool PickOptBool(string attrName, bool defaultValue) =>
        PickOpt(attrName, defaultValue, Convert.ToBoolean);

      public bool PickStyledBool (string attrName, bool defaultValue) =>
        PickStyled(attrName, defaultValue, Convert.ToBoolean);

      /// <summary>
      /// A missing attribute yields an empty string rather than an error.
      /// </summary>
      public string PickString(string attrName) =>
        Pick(attrName, s => s);

      public string PickOptString(string attrName, string defaultValue) =>
        PickOpt(attrName, defaultValue, s => s);

      public string PickStyledString(string attrName, string defaultValue) =>
        PickStyled(attrName, defaultValue, s => s);
    }

    #endregion

    public static double GetPictureWidthInWpf() => _pictureSettings.PictureWidthWPF;

    public static double GetPictureHeightInWpf() => _pictureSettings.PictureHeightWPF;

    /// <summary>
    /// Converts the stored size from WPF units, at 96 per inch, to centimetres, at 2.54 per inch,
    /// but only when both width and height are known; otherwise the caller's default is returned
    /// unchanged. Example: a width of 378 units gives 378 / 96 * 2.54 = 10.00125 cm.
    /// </summary>
    public static Size GetPictureSizeInCm(Size defaultSizeInCm)
    {
      var width = defaultSizeInCm.Width;
      var height = defaultSizeInCm.Height;

      if (_pictureSettings.HasPictureWidthWPF && _pictureSettings.HasPictureHeightWPF)
      {
        width = GetPictureWidthInWpf() / 96 * 2.540;
        height = GetPictureHeightInWpf() / 96 * 2.540;
      }

      return new Size(width, height);
    }

    /// <summary>
    /// Width left for content after subtracting the left and right margins, both converted from
    /// millimetres. It needs a parsed picture, because the width getter throws while the width is
    /// unset.
    /// </summary>
    public static double GetContentWidthInWpf()
    {
      var margin = GetPictureMarginInWpf();
      var horizontalMargin = margin.Left + margin.Right;
      return _pictureSettings.PictureWidthWPF - horizontalMargin;
    }

    public static double GetContentHeightInWpf()
    {
      var margin = GetPictureMarginInWpf();
      var verticalMargin = margin.Top + margin.Bottom;
      return _pictureSettings.PictureHeightWPF - verticalMargin;
    }

    /// <summary>
    /// Converts each side separately from millimetres to WPF units. The stored margin already
    /// includes the 0.5 mm that CreatePicture adds.
    /// </summary>
    public static Thickness GetPictureMarginInWpf() =>
      new Thickness
      {
        Left   = ScaleHelper.LengthFromMmToWpf(_pictureSettings.PictureMarginMm.Left),
        Top    = ScaleHelper.LengthFromMmToWpf(_pictureSettings.PictureMarginMm.Top),
        Right  = ScaleHelper.LengthFromMmToWpf(_pictureSettings.PictureMarginMm.Right),
        Bottom = ScaleHelper.LengthFromMmToWpf(_pictureSettings.PictureMarginMm.Bottom)
      };

    public static double GetUnitInFileToMillimeterScaleFactor() =>
      _pictureSettings.UnitInFileToMillimeterScaleFactor;

    public static string GetPictureForceUnitName() =>
      _pictureSettings.ForceUnit.ToString();

    public static ScalingType GetPictureScaleType() =>
      _pictureSettings.ScaleType;

    /// <summary>
    /// The factor list is replaced for every picture, so counts and indexes refer to the picture
    /// parsed last; an index outside the list throws ArgumentOutOfRangeException.
    /// </summary>
    public static int GetPicturePreassignScaleFactorsCount() =>
      _pictureSettings.PreassignedScaleFactors.Count;

    public static double GetPicturePreassignScaleFactorsByIndex(int index) =>
      _pictureSettings.PreassignedScaleFactors[index];

    public static Alignment GetPictureScaleLegendPosition() =>
      _pictureSettings.ScaleLegendPosition;

    public static string GetPictureScaleLegendFormat() =>
      _pictureSettings.ScaleLegendFormat;

    public static TextStyle GetPictureScaleLegendTextStyle() =>
      _pictureSettings.ScaleLegendTextStyle;

    public static double GetPictureScaleLegendTextSize() =>
      _pictureSettings.ScaleLegendTextSize;

    public static string GetPictureScaleLegendTextFont() =>
      _pictureSettings.ScaleLegendTextFont;

    public static Color GetPictureScaleLegendTextColor() =>
      _pictureSettings.ScaleLegendTextColor;

    public static Thickness GetPictureScaleLegendMargin() =>
      _pictureSettings.ScaleLegendMargin;

    /// <summary>
    /// Throws KeyNotFoundException if no configuration has been loaded, because only
    /// ParseConfigFile guarantees the "defaultstyle" entry.
    /// </summary>
    public static string GetDefaultStyleAttr(string key) => _styleDetail["defaultstyle"].GetDefaultAttribute(key);

    /// <summary>
    /// On .NET Framework this attribute lets the catch block below also receive corrupted-state
    /// exceptions, so they are shown and reported as false like any other failure.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    public static bool ParseConfigFile(string strFileName)
    {
      // The dictionaries are emptied before loading, so a failed load leaves only whatever was
      // added before the failure, with no guaranteed "defaultstyle" entry.
      ClearDictionaries();

      var xmldocStyle = new XmlDocument();

      try
      {
        Xml.Load(xmldocStyle, strFileName);

        // Only the first attributes element anywhere below the root is read. If there is none,
        // SelectSingleNode returns null, the ChildNodes access throws and the method returns
        // false.
        var nodeList = xmldocStyle.DocumentElement
          .SelectSingleNode("descendant::attributes").ChildNodes;

        // Defaults that stand until a picture's units element overrides them: centimetres as the
        // file unit and kN as the force unit.
        _pictureSettings.UnitInFileToMillimeterScaleFactor = 10.0;
        _pictureSettings.ForceUnit = ForceUnit.kN;

        // Children are dispatched by element name, and elements with other names are ignored. A
        // later styles, primitives or diagrams section adds to what an earlier one registered.
        foreach (XmlNode node in nodeList)
        {
          if (node.NodeType != XmlNodeType.Element)
          {
            continue;
          }

          var nodeName = node.Name;

          // Names are compared exactly, so a section name written in another letter case is
          // ignored.
          if (nodeName == "styles")
          {
            SetDefStyleAttr(node);
          }
          else if (nodeName == "primitives")
          {
            SetDefPrimitiveAttr(node);
          }
          else if (nodeName == "diagrams")
          {
            SetDefNonPrimitivesAttr(node);
          }
        }

        // Guarantees that the fallback style exists even when the file defines none, because
        // GetStyleAttr and GetDefaultStyleAttr index it without checking.
        if (!_styleDetail.ContainsKey("defaultstyle"))
        {
          var defStyle = new Style();
          defStyle.InitDefaultAttributes();
          _styleDetail.Add("defaultstyle", defStyle);
        }
      }
      catch (Exception ex)
      {
        // Every failure ends here, from a missing file to a duplicate primitive tag: a message box
        // shows the message and stack trace, and the caller gets false.
        MessageBox.Show("Exception occur:" + ex.Message + "\n\n" + ex.StackTrace);
        return false;
      }
      return true;
    }

    private static void ClearDictionaries()
    {
      _primitiveStyle.Clear();
      _nonPrimitivesStyle.Clear();
      _styleDetail.Clear();
    }

    /// <summary>
    /// Registers one Style per child element under its lower-cased name attribute;
    /// Style.SetDefaultAttribute reads the element's values. When a name repeats, the first
    /// definition is kept and the later one only produces a debug warning.
    /// </summary>
    private static void SetDefStyleAttr(XmlNode ppNode)
    {
      var nodeList = ppNode.ChildNodes;

      var name = string.Empty;

      foreach (XmlNode node in nodeList)
      {
        // Text and comment children have no attribute collection and are skipped here. An element
        // that lacks a name attribute makes the indexer return null, the Value access throws, and
        // ParseConfigFile reports the load as failed.
        if (node.Attributes is null)
        {
          continue;
        }

        // Lower-casing here matches GetStyleName, which lower-cases the style attribute before
        // looking it up, so style names are matched without regard to case.
        name = node.Attributes["name"].Value;
        name = name.ToLower();

        if (node.NodeType != XmlNodeType.Element)
        {
          continue;
        }

        // An empty name attribute aborts the whole configuration load.
        if (string.IsNullOrEmpty(name))
        {
          throw new Exception("No appropriate value in the configuration file.");
        }

        var style = new Style();
        style.SetDefaultAttribute(node);

        // Checking ContainsKey before Add keeps a repeated style name from throwing, unlike the
        // primitive and diagram maps.
        if (!_styleDetail.ContainsKey(name))
        {
          _styleDetail.Add(name, style);
        }
        else
        {
          Tools.DebugInfo("Warning: The style \"" + name + "\" is defined multiple times.");
        }
      }
    }

    /// <summary>
    /// Maps each child element's tag name, exactly as written, to the style it names. Tags are
    /// later matched with case, unlike style names.
    /// </summary>
    private static void SetDefPrimitiveAttr(XmlNode ppNode)
    {
      var nodeList = ppNode.ChildNodes;

      var name = string.Empty;

      foreach (XmlNode node in nodeList)
      {
        if (node.NodeType != XmlNodeType.Element)
        {
          continue;
        }

        name = node.Name;
        SetDefPrimitiveStyleAttr(node, name);
      }
    }

    /// <summary>
    /// The style attribute is required, and a missing or empty one aborts the load.
    /// </summary>
    private static void SetDefPrimitiveStyleAttr(XmlNode node, string strTagName)
    {
      var nodePrimitive = node.Attributes.GetNamedItem("style");
      var strPrimitiveStyleName = nodePrimitive is null ? string.Empty : nodePrimitive.Value;

      if (string.IsNullOrEmpty(strPrimitiveStyleName))
      {
        throw new Exception("No appropriate value in the configuration file.");
      }

      strPrimitiveStyleName = strPrimitiveStyleName.ToLower();
      // Dictionary.Add throws ArgumentException for a tag that is already mapped, so a primitive
      // listed twice also makes ParseConfigFile return false.
      _primitiveStyle.Add(strTagName, strPrimitiveStyleName);
    }

    /// <summary>
    /// Registers diagram-level entries the same way as primitives, but through a recursive helper
    /// that also covers nested sub-elements.
    /// </summary>
    private static void SetDefNonPrimitivesAttr(XmlNode compositesNode)
    {
      var nodes = compositesNode.ChildNodes;

      foreach (XmlNode node in nodes)
      {
        if (node.NodeType != XmlNodeType.Element)
        {
          continue;
        }

        var name = node.Name;
        SetDefNonPrimitivesStyleAttr(node, name);
      }
    }

    /// <summary>
    /// Stores a style for the tag, then recurses into every child that is not a comment and keys it
    /// by the slash-joined path. Example: a diagram entry with an x_axis child registers "diagram"
    /// and "diagram/x_axis", which GetStyleKey can rebuild from a data element's ancestry. Each
    /// nested child needs its own style attribute, or the load fails.
    /// </summary>
    private static void SetDefNonPrimitivesStyleAttr(XmlNode node, string strTagName)
    {
      var nodeNonPrimitives = node.Attributes.GetNamedItem("style");
      var strPrimitiveStyleName = nodeNonPrimitives is null ? string.Empty : nodeNonPrimitives.Value;

      if (string.IsNullOrEmpty(strPrimitiveStyleName))
      {
        throw new Exception("No appropriate value in the configuration file.");
      }

      strPrimitiveStyleName = strPrimitiveStyleName.ToLower();
      // Add throws for a repeated tag or path, which fails the whole load.
      _nonPrimitivesStyle.Add(strTagName, strPrimitiveStyleName);

      var childNodes =  node.ChildNodes;

      foreach (XmlNode childNode in childNodes)
      {
        if (childNode.NodeType == XmlNodeType.Comment)
        {
          continue;
        }

        var subStrTagName = strTagName + "/" + childNode.Name;
        SetDefNonPrimitivesStyleAttr(childNode, subStrTagName);
      }
    }

    /// <summary>
    /// Finds the named picture and converts only its width and height, without building objects or
    /// touching _pictureSettings. It returns null when no picture matches or when any step throws,
    /// for example on a missing file or a missing attribute.
    /// </summary>
    public static Size? ParseDataFileForPictureSize(string filePath, string pictureName)
    {
      var result = (Size?) null;
      FileStream fileStream = null;

      try
      {
        var settings = new XmlReaderSettings();

        // The stream is opened separately from the reader so the finally block can dispose it even
        // if XmlReader.Create throws.
        fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);

        using (var reader = XmlReader.Create(fileStream, settings))
        {
          // MoveToContent skips the declaration, whitespace and comments so the reader stands on
          // the root element.
          reader.MoveToContent();
          // Goes to the first picture element anywhere below the root. The loop then walks only
          // that element's siblings, so pictures placed under different parents are not all
          // visited.
          reader.ReadToDescendant("picture");

          do
          {
            // MoveToAttribute positions the reader on the attribute, and ReadContentAsString then
            // returns that attribute's value.
            reader.MoveToAttribute("name");

            if (reader.ReadContentAsString() == pictureName)
            {
              reader.MoveToAttribute("width");
              var widthString = reader.ReadContentAsString();

              reader.MoveToAttribute("height");
              var heightString = reader.ReadContentAsString();

              // Both lengths use the same conversion as CreatePicture, so the size matches what a
              // full parse would store.
              var width = Casts.StringToLengthInWpf(widthString);
              var height = Casts.StringToLengthInWpf(heightString);

              result = new Size(width, height);
            }
          }
          while (!result.HasValue && reader.ReadToNextSibling("picture"));
        }
      }
      catch (Exception)
      {
        // Any exception is swallowed and reported as no size.
        result = (Size?) null;
      }
      finally
      {
        fileStream?.Dispose();
      }

      return result;
    }

    /// <summary>
    /// Opens the file read-only, hands the stream to ParseDataStream and always disposes it. Unlike
    /// ParseDataFileForPictureSize, it passes exceptions on to the caller.
    /// </summary>
    public static Picture ParseDataFile(string filePath, string pictureName)
    {
      var picture = (Picture) null;
      FileStream fileStream = null;

      try
      {
        fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
        picture = ParseDataStream(fileStream, pictureName);
      }
      catch (Exception ex)
      {
        picture = null;
        // Rethrowing hands the exception to the caller, and the finally block still closes the
        // file first.
        throw ex;
      }
      finally
      {
        fileStream?.Dispose();
      }

      return picture;
    }

    /// <summary>
    /// Loads the whole document, takes the first pictures element anywhere below the root, and
    /// builds the first child picture whose name attribute equals pictureName, compared with case.
    /// It returns null when none matches, while a picture element without a name attribute throws
    /// instead.
    /// </summary>
    public static Picture ParseDataStream(Stream stream, string pictureName)
    {
      var xmldoc = new XmlDocument();
      Picture picture = null;
      try
      {
        xmldoc.Load(stream);
        var nodeList = xmldoc.DocumentElement
          .SelectSingleNode("descendant::pictures").ChildNodes;
        foreach (XmlNode node in nodeList)
        {
          if (node.NodeType == XmlNodeType.Comment)
          {
            continue;
          }

          // The element check comes first, so text nodes never reach the attribute lookup.
          if (node.NodeType == XmlNodeType.Element
           && node.Name == "picture"
           && node.Attributes["name"].Value == pictureName)
          {
            // Only the first match is built. CreatePicture writes the shared settings that the
            // public getters then report.
            picture = CreatePicture(node);
            break;
          }
        }
      }
      catch (Exception ex)
      {
        throw ex;
      }

      return picture;
    }

    /// <summary>
    /// Maps an element name to its builder and returns the built object, or null for any name not
    /// listed, which every caller treats as an element to skip.
    /// </summary>
    private static IGrafix CreateObject(XmlNode node)
    {
      var obj = (IGrafix) null;
      var name = node.Name;

      if (name == "anchor")
      {
        obj = CreateAnchor(node);
      }
      else if (name == "geotextile")
      {
        obj = CreateGeotextile(node);
      }
      else if (name == "soil_nail")
      {
        obj = CreateSoilNail(node);
      }
      else if (name == "strut")
      {
        obj = CreateStrut(node);
      }
      else if (name == "phreatic_line")
      {
        obj = CreatePhreaticLine(node);
      }
      else if (name == "ground_surface")
      {
        obj = CreateGroundSurface(node);
      }
      else if (name == "line")
      {
        obj = CreateLine(node);
      }
      else if (name == "circle")
      {
        obj = CreateCircle(node);
      }
      else if (name == "ring")
      {
        obj = CreateRing(node);
      }
      else if (name == "polyline")
      {
        obj = CreatePolyline(node);
      }
      else if (name == "polygon")
      {
        obj = CreatePolygon(node);
      }
      else if (name == "sector")
      {
        obj = CreateSector(node);
      }
      else if (name == "ellipse")
      {
        obj = CreateEllipse(node);
      }
      else if (name == "arrow")
      {
        obj = CreateArrow(node);
      }
      else if (name == "point_load")
      {
        obj = CreatePointLoad(node);
      }
      else if (name == "support")
      {
        obj = CreateSupport(node);
      }
      else if (name == "moment")
      {
        obj = CreateMoment(node);
      }
      else if (name == "line_load")
      {
        obj = CreateLineLoad(node);
      }
      else if (name == "text")
      {
        obj = CreateText(node);
      }
      else if (name == "beam")
      {
        obj = CreateBeam(node);
      }
      else if (name == "support")
      {
        obj = CreateSupport(node);
      }
      else if (name == "diagram")
      {
        obj = CreateDiagram(node);
      }
      else if (name == "min_max_diagram")
      {
        obj = CreateMinMaxDiagram(node);
      }
      else if (name == "as_diagram")
      {
        obj = CreateAsDiagram(node);
      }
      else if (name == "multi_diagram")
      {
        obj = CreateMultiDiagram(node);
      }
      else if (name == "dimension")
      {
        obj = CreateDimension(node);
      }
      else if (name == "picture")
      {
        // A nested picture is built through CreatePicture as well, which rewrites the shared
        // picture settings with its own size and scale.
        obj = CreatePicture(node);
      }
      else if (name == "g")
      {
        // Groups call back into this method for their children, so nesting depth follows the XML.
        obj = CreateGroup(node);
      }

      return obj;
    }

    #region Picture

    /// <summary>
    /// Adds the same amount to all four sides. Example: a margin of 2, 1, 2, 1 grown by 0.5 becomes
    /// 2.5, 1.5, 2.5, 1.5.
    /// </summary>
    private static Thickness Grow(Thickness margin, double extra) =>
      new Thickness
      {
        Left   = margin.Left   + extra,
        Top    = margin.Top    + extra,
        Right  = margin.Right  + extra,
        Bottom = margin.Bottom + extra,
      };

    /// <summary>
    /// Builds a Picture from its element: size and margin first, then the children in document
    /// order. The settings children scaling, units and fields are recognised by name before the
    /// comment check and never reach CreateObject; any other element goes through CreateObject. A
    /// scaling child that fails validation makes the whole picture null.
    /// </summary>
    private static Picture CreatePicture(XmlNode node)
    {
      var picture = new Picture();

      // It obtains the width of the picture.
      var strWidth = node.Attributes["width"].Value;

      // And the height of the picture.
      var strHeight = node.Attributes["height"].Value;

      // Width and height are required: a missing attribute makes the indexer return null, and the
      // Value access throws.
      _pictureSettings.PictureWidthWPF = Casts.StringToLengthInWpf(strWidth);
      _pictureSettings.PictureHeightWPF = Casts.StringToLengthInWpf(strHeight);
      // Without a margin attribute every side is 0.5 mm. With one, the parsed margin is widened by
      // the same 0.5 mm, so the extra border is the same either way.
      _pictureSettings.PictureMarginMm = new Thickness(0.5);

      var marginNode = node.Attributes ["margin"];

      if (marginNode is { })
      {
        var marginString = marginNode.Value;
        _pictureSettings.PictureMarginMm = Casts.StringToThickness(marginString);
        _pictureSettings.PictureMarginMm = Grow(_pictureSettings.PictureMarginMm, 0.5);
      }

      // It sets the actual picture object.
      _pictureSettings.PreassignedScaleFactors = new List<double>();
      // Children are handled in document order, and the factor list was just emptied, so the
      // scaling element fills it afresh for this picture.
      foreach (XmlNode childNode in node.ChildNodes)
      {
        var strType = childNode.Name;

        if(strType == "scaling")
        {
          // Returning null here discards the objects already added, so the caller receives no
          // picture at all.
          if (!ReadScaling(childNode))
          {
            return null;
          }
          continue;
        }

        if (strType == "units")
        {
          ReadUnits(childNode);
          continue;
        }

        if(strType == "fields")
        {
          var fields = ReadFields(childNode);
          picture.AddFields(fields);
          continue;
        }

        if (childNode.NodeType == XmlNodeType.Comment)
        {
          continue;
        }

        var isObject = childNode.NodeType == XmlNodeType.Element;
        // Non-element nodes such as text or whitespace are skipped, as are elements that
        // CreateObject does not recognise.
        var grafixObj = isObject ? CreateObject(childNode) : (IGrafix) null;

        if (grafixObj is null)
        {
          continue;
        }

        picture.Add(grafixObj);
      }

      return picture;
    }

    /// <summary>
    /// Reads the scale legend appearance and the scale mode into _pictureSettings, then fills or
    /// replaces the factor list for the Fix and Select modes. It returns false at the first factor
    /// that fails the check against zero at tolerance 1e-06. Other modes leave the list empty.
    /// </summary>
    private static bool ReadScaling(XmlNode node)
    {
      var picker = new AttributePicker(node);

      // Legend position and format are plain optional attributes, while text size, style, font and
      // colour may also come from the element's style.
      _pictureSettings.ScaleLegendPosition = picker
        .PickOpt("pos", Alignment.None, Casts.StringToAlignment);

      _pictureSettings.ScaleLegendFormat = picker
        .PickOptString("format", string.Empty);

      _pictureSettings.ScaleLegendTextSize = picker
        .PickStyledDouble("textsize", Constants.Defaults.TextSize);

      _pictureSettings.ScaleLegendTextStyle = picker
        .PickStyled("textstyle", Constants.Defaults.TextStyle, Casts.StringToTextStyle);

      _pictureSettings.ScaleLegendTextFont = picker
        .PickStyledString("font", Constants.Defaults.Font);

      _pictureSettings.ScaleLegendTextColor = picker
        .PickStyledRgbColor("textcolor", Constants.Defaults.TextColor);

      _pictureSettings.ScaleLegendMargin = picker
        .PickOpt("margin", Constants.Defaults.Margin, Casts.StringToThickness);

      // When type is missing, the scale is fixed.
      _pictureSettings.ScaleType = picker
        .PickOpt("type", ScalingType.Fix, Casts.StringToScalingType);

      // The preassigned scale factor.
      if (_pictureSettings.ScaleType == ScalingType.Fix)
      {
        // Without a factor attribute the fixed scale is 1. With one, the space-separated list
        // replaces the empty list; for example, a factor of "50 100" gives two candidates.
        var strFactorNode = node.Attributes["factor"];
        
        if (strFactorNode is null)
        {
          _pictureSettings.PreassignedScaleFactors.Add(1);
        }
        else
        {
          var strFactors = strFactorNode.Value;
          _pictureSettings.PreassignedScaleFactors = Casts.StringToDoubleList(strFactors, ' ');

          foreach (var eachValue  in _pictureSettings.PreassignedScaleFactors)
          {
            // Both checks compare against zero with tolerance 1e-06, and a result of 0 or -1
            // rejects the value. The list has already been replaced by then, so it keeps every
            // parsed value even when the read fails.
            if (Maths.FuzzyCompare(eachValue, 0.0, 1e-06) == 0 || 
              Maths.FuzzyCompare(eachValue, 0.0, 1e-06) == -1)
            {
              Tools.DebugInfo("Error: The size factor should not be zero or negative." + DateTime.Now.ToString());
              return false;
            }
          }
        }
      }
      // The selection from possible scale factors.
      else if (_pictureSettings.ScaleType == ScalingType.Select)
      {
        // The possible_factors list is read the same way as the fixed factor list and goes through
        // the same validation.
        var strPossibleScaleNode = node.Attributes["possible_factors"];

        if (strPossibleScaleNode is null)
        {
          // Default candidates when the element lists none: eight factors from 10 to 1000.
          _pictureSettings.PreassignedScaleFactors.Add(10);
          _pictureSettings.PreassignedScaleFactors.Add(20);
          _pictureSettings.PreassignedScaleFactors.Add(50);
          _pictureSettings.PreassignedScaleFactors.Add(100);
          _pictureSettings.PreassignedScaleFactors.Add(200);
          _pictureSettings.PreassignedScaleFactors.Add(250);
          _pictureSettings.PreassignedScaleFactors.Add(500);
          _pictureSettings.PreassignedScaleFactors.Add(1000);
        }
        else
        {
          var strPossibleScales = strPossibleScaleNode.Value;
          _pictureSettings.PreassignedScaleFactors = Casts.StringToDoubleList(strPossibleScales, ' ');

          foreach (var eachValue in _pictureSettings.PreassignedScaleFactors)
          {
            if (Maths.FuzzyCompare(eachValue, 0.0, 1e-06) == 0 || 
              Maths.FuzzyCompare(eachValue, 0.0, 1e-06) == -1)
            {
              Tools.DebugInfo("Error: The size factor should not be zero or negative." + DateTime.Now.ToString()); 
              return false;
            }
          }
        }
      }

      return true;
    }

    /// <summary>
    /// Sets the file length unit and the force unit from the units element. Example: a length of
    /// "cm" stores 10, so one file unit is 10 mm, and a missing length attribute counts as metres,
    /// 1000. A length other than mm, cm or m leaves the previous factor in place.
    /// </summary>
    private static void ReadUnits(XmlNode node)
    {
      var unit = "m";

      if (node.Attributes["length"] is { })
      {
        unit = node.Attributes["length"].Value;
      }

      if(unit is null)
      {
        _pictureSettings.UnitInFileToMillimeterScaleFactor = 1000.0;
      }
      else if (unit == "mm")
      {
        _pictureSettings.UnitInFileToMillimeterScaleFactor = 1.0;
      }
      else if (unit == "cm")
      {
        _pictureSettings.UnitInFileToMillimeterScaleFactor = 10.0;
      }
      else if (unit == "m")
      {
        _pictureSettings.UnitInFileToMillimeterScaleFactor = 1000.0;
      }

      // The force unit is reset to kN for every units element, so an absent or unrecognised force
      // attribute means kN; only N, kN and MN are accepted, compared with case.
      _pictureSettings.ForceUnit = ForceUnit.kN;

      var forceUnitNode = node.Attributes["force"];

      if (forceUnitNode is { })
      {
        var forceUnitName = forceUnitNode.Value;

        if (forceUnitName == "N")
        {
          _pictureSettings.ForceUnit = ForceUnit.N;
        }
        else if (forceUnitName == "kN")
        {
          _pictureSettings.ForceUnit = ForceUnit.kN;
        }
        else if (forceUnitName == "MN")
        {
          _pictureSettings.ForceUnit = ForceUnit.MN;
        }
      }
    }

    /// <summary>
    /// Collects tabular and description children in document order; other child names are ignored
    /// here.
    /// </summary>
    private static List<Field> ReadFields(XmlNode node)
    {
      var fields = new List<Field>();

      foreach (XmlNode childNode in node.ChildNodes)
      {
        if (childNode.Name == "tabular")
        {
          var tabular = CreateTabular(childNode);
          fields.Add(tabular);
        }
        else if (childNode.Name == "description")
        {
          var description = CreateDescription(childNode);
          fields.Add(description);
        }
      }

      return fields;
    }

    #endregion

    #region Group

    /// <summary>
    /// Builds a group from its children under the group's transform. The matrix is multiplied into
    /// _currMat before the children are parsed and its inverse multiplied back afterwards, so
    /// nested groups see the combined transform and siblings after the group see the outer one
    /// again. A transform that cannot be inverted makes Matrix.Invert throw.
    /// </summary>
    private static Group CreateGroup(XmlNode node)
    {
      var group = new Group();

      // StringToMatrix fills angle and scale through ref; only the scale is stored on the group.
      var dAngle = 0.0;
      var dScale = 1.0;
      var strTransform = string.Empty;

      if (node.Attributes["transform"] is { })
      {
        strTransform = node.Attributes["transform"].Value;
      }

      // Without a transform the matrix stays the default identity, so neither the multiplication
      // nor its inverse changes _currMat.
      var matrix = new Matrix();

      if (!string.IsNullOrEmpty(strTransform))
      {
        matrix = Casts.StringToMatrix(strTransform, ref dAngle, ref dScale);
        group.Matrix = matrix;
        group.Scale = dScale;
      }

      // Transform the element in global coordinate.
      _currMat *= matrix;

      // Comments are skipped; text nodes fail the element test below and are skipped too.
      foreach (XmlNode childNode in node.ChildNodes)
      {
        if (childNode.NodeType == XmlNodeType.Comment)
        {
          continue;
        }

        // Append new attribute in each node, instead of used style in group.
        if (childNode.NodeType == XmlNodeType.Element)
        {
          // Copies each group attribute onto the child unless the child already has it or it is
          // the transform. Values written on the group therefore act as defaults for its children
          // and take precedence over the child's configured style. This edits the loaded
          // XmlDocument in place, and nested groups pass the inherited attributes further down.
          foreach (XmlAttribute node_parent in node.Attributes)
          {
            // The indexer test keeps any attribute the child has, even one set to an empty value;
            // only absent attributes are inherited.
            if (childNode.Attributes[node_parent.Name] != null ||
              node_parent.Name == "transform") continue;
            var _attr = node.OwnerDocument.CreateAttribute(node_parent.Name);
            _attr.Value = node_parent.Value;
            childNode.Attributes.Append(_attr);
          }

          // Children are built after the attribute copy, so the copied values take part in their
          // picks.
          var obj = CreateObject(childNode);

          if (obj is null)
          {
            continue;
          }

          group.Add(obj);
        }
      }

      // Recover the global matrix.
      matrix.Invert();
      // Multiplying by the inverse restores the value _currMat had when this group was entered.
      _currMat *= matrix;

      return group;
    }

    #endregion

    #region Primitive

    /// <summary>
    /// Start and end are required points, while thickness, colour and dash pattern may come from
    /// styles. When nothing supplies a stroke, it falls back to the default Color, with all four
    /// channels at zero.
    /// </summary>
    private static Line CreateLine(XmlNode node)
    {
      var picker = new AttributePicker(node);

      var start = picker.PickPoint("start");
      var end   = picker.PickPoint("end");
      // Thickness is 0 when neither the element nor any style sets it.
      var thick = picker.PickStyledDouble("thick", 0);
      var color = picker.PickStyledRgbColor("stroke", new Color());
      var pattn = picker.PickStyled("pattern", DashType.Solid, Casts.StringToLineStyle);

      var line  = new Line(thick, start, end, color, pattn);

      return line;
    }

    /// <summary>
    /// Center and radius are required; start and end default to 0 and is_segment to false. Stroke
    /// and fill each combine with the shared transparency attribute.
    /// </summary>
    private static Circle CreateCircle(XmlNode node)
    {
      var attr = new AttributePicker(node);

      var center = attr.PickPoint("center");
      var radius = attr.PickDouble("radius");
      var startAngle = attr.PickOptDouble("start", 0);
      var endAngle = attr.PickOptDouble("end", 0);
      var isSegment = attr.PickOptBool("is_segment", false);
      var thick = attr.PickStyledDouble("thick", 0);
      var pattn = attr.PickStyled("pattern", DashType.Solid, Casts.StringToLineStyle);
      var stroke = attr.PickStyledRgbaColor("stroke", "transparency", new Color());
      var fill = attr.PickStyledRgbaColor("fill", "transparency", new Color());

      // The hatch is built after fill is resolved, because every hatch constructor takes the fill
      // colour as its last argument.
      var hatch = CreateHatch(node, fill);

      var circle = new Circle(center, radius, startAngle, endAngle,
        thick, pattn, fill, stroke, hatch, isSegment);

      return circle;
    }

    /// <summary>
    /// Width, height and both angles are required. The angles are negated when read and negated
    /// again in the constructor call, so the Sector receives the values as written in the file.
    /// </summary>
    private static Sector CreateSector(XmlNode node)
    {
      var attr = new AttributePicker(node);
      var center = attr.PickPoint("center");

      var width  = attr.PickDouble("width");
      var height = attr.PickDouble("height");

      var startAngle = -attr.PickDouble("start");
      var endAngle = -attr.PickDouble("end");

      var thick = attr.PickStyledDouble("thick", 0);
      var stroke = attr.PickStyledRgbaColor("stroke", "transparency", new Color());
      var fill = attr.PickStyledRgbaColor("fill", "transparency", new Color());
      var pattn = attr.PickStyledDashType("pattern", DashType.Solid);

      var hatch = CreateHatch(node, fill);

      var sector = new Sector(center, width, height, -startAngle, -endAngle, thick, pattn, stroke, fill, hatch);

      return sector;
    }

    /// <summary>
    /// rx, ry, angle, start and end are required. As in CreateSector, each angle is negated on
    /// reading and again in the constructor call, so the Ellipse gets the file values unchanged.
    /// </summary>
    private static Ellipse CreateEllipse(XmlNode node)
    {
      var attr = new AttributePicker(node);

      var center     = attr.PickPoint("center");
      var radiusX    = attr.PickDouble("rx");
      var radiusY    = attr.PickDouble("ry");
      var angle      = -attr.PickDouble("angle");
      var startAngle = -attr.PickDouble("start");
      var endAngle   = -attr.PickDouble("end");
      var isSegment  = attr.PickOptBool("is_segment", false);
      var thick      = attr.PickStyledDouble("thick", 0);
      var pattn      = attr.PickStyledDashType("pattern", DashType.Solid);
      var fill       = attr.PickStyledRgbaColor("fill", "transparency", new Color());
      var stroke     = attr.PickStyledRgbaColor("stroke", "transparency", new Color());
      var hatch      = CreateHatch(node, fill);

      var ellipse = new Ellipse(center, radiusX, radiusY, -angle, -startAngle, -endAngle,
        thick, pattn, fill, stroke, hatch, isSegment);

      return ellipse;
    }

    /// <summary>
    /// Center, radius and the height attribute, which becomes the ring's width, are required; start
    /// and end default to 0.
    /// </summary>
    private static Ring CreateRing(XmlNode node)
    {
      var attr = new AttributePicker(node);

      var center = attr.PickPoint("center");
      var radius = attr.PickDouble("radius");
      var width = attr.PickDouble("height");
      var startAngle = attr.PickOptDouble("start", 0);
      var endAngle = attr.PickOptDouble("end", 0);
      attr.PickOptBool("is_segment", false);
      var thick = attr.PickStyledDouble("thick", 0);
      var pattn = attr.PickStyled("pattern", DashType.Solid, Casts.StringToLineStyle);
      var stroke = attr.PickStyledRgbaColor("stroke", "transparency", new Color());
      var fill = attr.PickStyledRgbaColor("fill", "transparency", new Color());

      var hatch = CreateHatch(node, fill);

      var ring = new Ring(center, radius, startAngle, endAngle, width, thick, pattn, fill, stroke, hatch);

      return ring;
    }

    /// <summary>
    /// The head attribute is required and gives a signed size whose Width and Height are passed as
    /// separate head dimensions. Arrowhead type and scaling may come from styles, with Single and
    /// Full as the last defaults.
    /// </summary>
    private static Arrow CreateArrow(XmlNode node)
    {
      var attr = new AttributePicker(node);

      var position = attr.PickPoint("pos");
      var length = attr.PickDouble("length");

      var direction = attr.PickVector("dir");

      var size = attr.Pick("head", Casts.StringToSignedSize);
      var thick = attr.PickStyledDouble("thick", 0);
      var pattn = attr.PickStyledDashType("pattern", DashType.Solid);
      var type = attr.PickStyled("arrowheadtype", ArrowType.Single, Casts.StringToArrowType);
      var fill = attr.PickStyledRgbColor("fill", new Color());
      var stroke = attr.PickStyledRgbColor("stroke", new Color());

      var scaling = attr.PickStyled("scaling", ArrowScalingType.Full, Casts.StringToArrowScaleType);

      var arrow = new Arrow(position, length, direction, size.Width, size.Height, thick, pattn, type, fill, stroke, scaling);

      return arrow;
    }

    /// <summary>
    /// points and shape are required. fillets is an optional list of radii, empty when absent, and
    /// size defaults to 0.
    /// </summary>
    private static Polyline CreatePolyline(XmlNode node)
    {
      var attr = new AttributePicker(node);

      var points = attr.Pick("points", Casts.StringToPoints);
      var radiuses = attr.PickOpt("fillets", new List<double>(), Casts.StringToDoubles);
      var type = attr.Pick("shape", Casts.StringToPolyLineShape);
      var size = attr.PickOptDouble("size", 0);
      var thick = attr.PickStyledDouble("thick", 0);
      var pattn = attr.PickStyledDashType("pattern", DashType.Solid);
      var fill = attr.PickStyledRgbaColor("fill", "transparency", new Color());
      var stroke = attr.PickStyledRgbaColor("stroke", "transparency", new Color());

      var hatch = CreateHatch(node, fill);

      var polyline = new Polyline(thick, pattn, stroke, fill, points, radiuses, type, size, hatch);

      return polyline;
    }

    /// <summary>
    /// Builds a polygon plus optional labels at its vertices. A vertexnumber that resolves to a
    /// non-empty format labels each vertex, and edgenumber adds a plain running number at each
    /// vertex. Both label lists share alignment, style, font, size and colour, with angle 0 and no
    /// offset.
    /// </summary>
    private static Polygon CreatePolygon(XmlNode node)
    {
      var attr = new AttributePicker(node);

      var points = attr.Pick("points", Casts.StringToPoints);
      var radiuses = attr.PickOpt("fillets", new List<double>(), Casts.StringToDoubles);
      var thick = attr.PickStyledDouble("thick", 0);
      var pattn = attr.PickStyledDashType("pattern", DashType.Solid);
      var fill = attr.PickStyledRgbaColor("fill", "transparency", new Color());
      var stroke = attr.PickStyledRgbaColor("stroke", "transparency", new Color());

      // edgenumber and vertexnumber can also be set in styles, so one style can switch numbering
      // on for every polygon that uses it.
      var isEdgeNumber = attr.PickStyledBool("edgenumber", false);
      var vertexNumberFormat = attr.PickStyled("vertexnumber",
        Constants.Defaults.VertexNumberFormat, Casts.StringToVertexNumberFormat);
      var textSize = attr.PickStyledDouble("textsize", 0);
      var vertexNumberTexts = new List<Text>();
      var edgeNumberTexts = new List<Text>();

      var align = attr.PickStyled("align", Constants.Defaults.Align, Casts.StringToAlignment);
      var textStyle = attr.PickStyled("textstyle", Constants.Defaults.TextStyle, Casts.StringToTextStyle);
      var textAngle = 0.0;
      var textOffset = new Offset(0, UnitType.None);
      var font = attr.PickStyledString("font", Constants.DefaultAttributeFont);
      var textcolor = attr.PickStyledRgbColor("textcolor", Colors.Black);

      // The format receives the index, X and Y as arguments 0, 1 and 2. Example: "P{0}" gives P1,
      // P2, P3 for a triangle, and "{1};{2}" writes the coordinates. A format that yields an empty
      // string skips that vertex without advancing the index.
      if (!string.IsNullOrEmpty(vertexNumberFormat))
      {
        var iter = 1;
        foreach (var eachPoint in points)
        {
          var textString = string.Format(vertexNumberFormat, iter, eachPoint.X, eachPoint.Y);

          if (textString == string.Empty)
          {
            continue;
          }

          var vertexNumberText = new Text(eachPoint, align, textStyle, textAngle,
            textOffset, font, textSize, textcolor, textString, string.Empty, string.Empty, false);

          vertexNumberTexts.Add(vertexNumberText);

          iter++;
        }
      }

      if (isEdgeNumber)
      {
        var iter = 1;

        foreach (var eachPoint in points)
        {
          // The D specifier writes the integer without padding, giving 1, 2, 3; there is one
          // number per point, placed at the point itself.
          var textString = $"{iter:D}";
          var edgeNumberText = new Text(eachPoint, align, textStyle, textAngle,
            textOffset, font, textSize, textcolor, textString, string.Empty, string.Empty, false);
          edgeNumberTexts.Add(edgeNumberText);
          iter++;
        }
      }

      var hatch = CreateHatch(node, fill);

      // TextMatrix stores the group transform in effect at this moment, which reflects only the
      // groups enclosing this polygon, because CreateGroup restores _currMat after its children.
      var polygon = new Polygon(thick, pattn, fill, stroke, points, radiuses,
        vertexNumberTexts, edgeNumberTexts, hatch)
      {
        TextMatrix = _currMat
      };

      return polygon;
    }

    /// <summary>
    /// Reads the hatch attributes directly from the element, without styles. A hatch is returned
    /// only for the Diagonal, Parquet and ZigZag patterns, so with no hatch_pattern the result is
    /// null. The fill colour is passed to the hatch unchanged.
    /// </summary>
    private static Hatch CreateHatch(XmlNode node, Color fillColor)
    {
      var attr = new AttributePicker(node);

      var type     = attr.PickOpt("hatch_pattern", HatchPattern.None, Casts.StringToHatchPattern);
      var distance = attr.PickOpt("hatch_distance", new SingleOffset(0, UnitType.None), Casts.StringToSingleOffset);
      var angle    = attr.PickOptDouble("hatch_angle", 0);
      var margin   = attr.PickOptDouble("hatch_thickness", 0);
      var color    = attr.PickOptRgbColor("hatch_color", Colors.Black);

      switch (type)
      {
        case HatchPattern.Diagonal: return new DiagonalHatch(distance, angle, margin, color, fillColor);
        case HatchPattern.Parquet:  return new ParquetHatch(distance, angle, margin, color, fillColor);
        case HatchPattern.ZigZag:   return new ZigZagHatch(distance, angle, margin, color, fillColor);

        default: return null;
      }
    }

    /// <summary>
    /// anchortype, pos, excess, length, grout, angle and capangle are required. For H anchors the
    /// section sizes come from flange and web; for every other type the same two constructor
    /// arguments take height and width instead.
    /// </summary>
    private static Anchor CreateAnchor(XmlNode node)
    {
      var attr = new AttributePicker(node);

      var type = attr.Pick("anchortype", Casts.StringToAnchorType);
      var position = attr.PickPoint("pos");
      var excess = attr.PickDouble("excess");
      var length = attr.PickDouble("length");
      var grout = attr.Pick("grout", Casts.StringToSize);
      var pitch = attr.PickDouble("angle");
      var capAngle = attr.PickDouble("capangle");
      var flange = 0.0;
      var web = 0.0;

      if (type == AnchorType.H)
      {
        flange = attr.PickDouble("flange");
        web    = attr.PickDouble("web");
      }
      else
      {
        flange = attr.PickDouble("height");
        web    = attr.PickDouble("width");
      }

      var thick     = attr.PickStyledDouble("thick", 0);
      var fill      = attr.PickStyledRgbColor("fill", new Color());
      var stroke    = attr.PickStyledRgbColor("stroke", new Color());
      var plateFill = attr.PickStyledRgbColor("capcolor", Color.FromRgb(0, 0, 0));

      return new Anchor(type, position, pitch, length, grout, excess, thick,
        flange, web, capAngle, fill, stroke, plateFill);
    }

    /// <summary>
    /// Only start, end and h1 are required, and the second-end values default to the first-end
    /// ones. Example: an h1 of 0.4 with nothing else gives h2 0.4, both offsets 0 and both juts
    /// 0.2, since jut2 defaults to half of the resolved h2.
    /// </summary>
    private static Beam CreateBeam(XmlNode node)
    {
      var attr = new AttributePicker(node);

      var startPoint   = attr.PickPoint("start");
      var endPoint     = attr.PickPoint("end");
      var startHeight  = attr.PickDouble("h1");
      var endHeight    = attr.PickOptDouble("h2", startHeight);
      var startOffset  = attr.PickOptDouble("off1", 0);
      var endOffset    = attr.PickOptDouble("off2", startOffset);
      var startJut     = attr.PickOptDouble("jut1", 0.5 * startHeight);
      var endJut       = attr.PickOptDouble("jut2", 0.5 * endHeight);
      var fillColor    = attr.PickStyledRgbColor("fill", new Color());
      var strokeColor  = attr.PickStyledRgbColor("stroke", new Color());

      var beam = new Beam(startPoint, endPoint, startHeight, endHeight,
        startOffset, endOffset, startJut, endJut, fillColor, strokeColor);

      return beam;
    }

    /// <summary>
    /// The strut section size is built from length and height; stroke, fill, thickness and plate
    /// colour may come from styles.
    /// </summary>
    private static Strut CreateStrut(XmlNode node)
    {
      var attr = new AttributePicker(node);

      var vertex     = attr.PickPoint("pos");
      var type       = attr.Pick("struttype", Casts.StringToStrutType);
      var sectionLen = attr.PickDouble("length");
      var sectionWid = attr.PickDouble("height");
      var sectionSz  = new Size(sectionLen, sectionWid);
      var stroke     = attr.PickStyledRgbColor("stroke", new Color());
      var fill       = attr.PickStyledRgbColor("fill", new Color());
      var thick      = attr.PickStyledDouble("thick", 0);
      var plateFill  = attr.PickStyledRgbColor("platecolor", new Color());

      return new Strut(vertex, type, sectionSz, stroke, fill, plateFill, thick);
    }

    /// <summary>
    /// dof goes through Convert.ToInt32 with no default, so a missing or non-numeric dof throws
    /// FormatException. A missing slope stays null rather than 0, the fill falls back to white with
    /// optional transparency, and size is a single offset that may come from styles.
    /// </summary>
    private static Support CreateSupport(XmlNode node)
    {
      var attr = new AttributePicker(node);

      var point        = attr.PickPoint("pos");
      var dof          = attr.Pick("dof", Convert.ToInt32);
      var angle        = attr.PickOptDouble("angle", 0);
      var slopeAngle   = attr.PickOpt<double?>("slope", null, Casts.StringToNullableSlopeAngle);
      var endLocType   = attr.PickOpt("endlocation", EndLocationType.Inner, Casts.StringToEndLocationType);
      var scalerelation = attr.PickOpt("scalerelation", ScaleRelationType.Relative, Casts.StringToScaleRelationType);
      var fill         = attr.PickStyledRgbColor("fill", "transparency", Colors.White);
      var stroke       = attr.PickStyledRgbColor("stroke", Colors.Black);
      var thick        = attr.PickStyledDouble("thick", Constants.Defaults.Thick);
      var size         = attr.PickStyled("size", new SingleOffset(0, UnitType.None), Casts.StringToSingleOffset);

      var sup = new Support(point, dof, angle, slopeAngle, endLocType, scalerelation, size, stroke, fill, thick);

      return sup;
    }

    /// <summary>
    /// The text content is the element's InnerText, the joined text of all its descendants. pos is
    /// required, angle, offset and latex are optional, and font, size, colour, alignment and style
    /// may come from styles.
    /// </summary>
    private static Text CreateText(XmlNode node)
    {
      var attr = new AttributePicker(node);

      var position = attr.PickPoint("pos");

      var content = node.InnerText;

      var angle   = attr.PickOpt("angle", 0.0, Casts.StringToSlopeAngle);
      var offset  = attr.PickOpt("offset", new Offset(0, UnitType.None), Casts.StringToOffset);
      var islatex = attr.PickOpt("latex", false, Convert.ToBoolean);
      var font    = attr.PickStyledString("font", Constants.Defaults.Font);
      var size    = attr.PickStyledDouble("textsize", Constants.Defaults.TextSize);
      var color   = attr.PickStyledRgbColor("textcolor", Constants.Defaults.TextColor);
      var align   = attr.PickStyled("align", Constants.Defaults.Align, Casts.StringToAlignment);
      var style   = attr.PickStyled("textstyle", Constants.Defaults.TextStyle, Casts.StringToTextStyle);

      return new Text(position, align, style, angle, offset, font, size, color, content, string.Empty, string.Empty, islatex);
    }

    #endregion

    #region Diagram

    /// <summary>
    /// Reads the diagram frame, the value points, the optional plot ranges and each optional
    /// decoration. A decoration whose sub-element is absent is null, except the appearances, which
    /// always resolve. CreateMinMaxDiagram and CreateAsDiagram repeat these steps and differ only
    /// in the values converter, the result type and the appearance list.
    /// </summary>
    private static SingleDiagram CreateDiagram(XmlNode node)
    {
      var attr = new AttributePicker(node);

      // start and end are required vertices; y defaults to Positive, scale to 1 and offset to 0,
      // and missing ranges stay null.
      var start = attr.PickVertex("start");
      var end = attr.PickVertex("end");
      var values = attr.Pick("values", Casts.StringToPoints);
      var direction = attr.PickOpt("y", Direction.Positive, Casts.StringToDirection);
      var scale = attr.PickOptDouble("scale", 1);
      var offset = attr.PickOptDouble("offset", 0);
      var plotRangeX = attr.PickOpt("range_x", (Range) null, Casts.StringToRange);
      var plotRangeY = attr.PickOpt("range_y", (Range) null, Casts.StringToRange);

      // Sub-elements are found with the node indexer, which returns the first direct child element
      // with that name.
      var border = CreateBorder(node);

      var xAxis = CreateAxis<XAxis>(node, "x_axis");
      var yAxis = CreateAxis<YAxis>(node, "y_axis");

      var xLabel = CreateLabel<XLabel>(node, "x_label");
      var yLabel = CreateLabel<YLabel>(node, "y_label");

      var xTicks = CreateTicks<XTicks>(node, "x_ticks");
      var yTicks = CreateTicks<YTicks>(node, "y_ticks");

      var grid = CreateGrid(node);

      // PickDiagramAppearances adds empty negative and positive children to the XmlDocument when
      // they are missing, so the appearances come from styles or from the built-in colours.
      var appearances = PickDiagramAppearances(node);
      var projectionLines = CreateProjectionLines(node);
      var autoProjectionLines = CreateAutoProjectionLines(node);

      var diagram = new Diagram(start, end, values, direction, scale, offset,
        plotRangeX, plotRangeY, border, xAxis, yAxis, xLabel, yLabel, xTicks, yTicks,
        grid, projectionLines, autoProjectionLines, appearances);

      return diagram;
    }

    private static SingleDiagram CreateMinMaxDiagram(XmlNode node)
    {
      var attr = new AttributePicker(node);

      var start = attr.PickVertex("start");
      var end = attr.PickVertex("end");
      // Unlike CreateDiagram, the values go through StringToDiagramPoints.
      var values = attr.Pick("values", Casts.StringToDiagramPoints);
      var direction = attr.PickOpt("y", Direction.Positive, Casts.StringToDirection);
      var scale = attr.PickOptDouble("scale", 1);
      var offset = attr.PickOptDouble("offset", 0);
      var plotRangeX = attr.PickOpt("range_x", (Range) null, Casts.StringToRange);
      var plotRangeY = attr.PickOpt("range_y", (Range) null, Casts.StringToRange);

      var border = CreateBorder(node);

      var xAxis = CreateAxis<XAxis>(node, "x_axis");
      var yAxis = CreateAxis<YAxis>(node, "y_axis");

      var xLabel = CreateLabel<XLabel>(node, "x_label");
      var yLabel = CreateLabel<YLabel>(node, "y_label");

      var xTicks = CreateTicks<XTicks>(node, "x_ticks");
      var yTicks = CreateTicks<YTicks>(node, "y_ticks");

      var grid = CreateGrid(node);

      var appearances = PickMinMaxDiagramAppearances(node);
      var projectionLines = CreateProjectionLines(node);
      var autoProjectionLines = CreateAutoProjectionLines(node);

      var diagram = new MinMaxDiagram(start, end, values, direction, scale, offset,
        plotRangeX, plotRangeY, border, xAxis, yAxis, xLabel, yLabel, xTicks, yTicks,
        grid, projectionLines, autoProjectionLines, appearances);

      return diagram;
    }

    private static SingleDiagram CreateAsDiagram(XmlNode node)
    {
      var attr = new AttributePicker(node);

      var start = attr.PickVertex("start");
      var end = attr.PickVertex("end");
      var values = attr.Pick("values", Casts.StringToDiagramPoints);
      var direction = attr.PickOpt("y", Direction.Positive, Casts.StringToDirection);
      var scale = attr.PickOptDouble("scale", 1);
      var offset = attr.PickOptDouble("offset", 0);
      var plotRangeX = attr.PickOpt("range_x", (Range) null, Casts.StringToRange);
      var plotRangeY = attr.PickOpt("range_y", (Range) null, Casts.StringToRange);

      var border = CreateBorder(node);

      var xAxis = CreateAxis<XAxis>(node, "x_axis");
      var yAxis = CreateAxis<YAxis>(node, "y_axis");

      var xLabel = CreateLabel<XLabel>(node, "x_label");
      var yLabel = CreateLabel<YLabel>(node, "y_label");

      var xTicks = CreateTicks<XTicks>(node, "x_ticks");
      var yTicks = CreateTicks<YTicks>(node, "y_ticks");

      var grid = CreateGrid(node);

      var appearances = PickAsDiagramAppearances(node);
      var projectionLines = CreateProjectionLines(node);
      var autoProjectionLines = CreateAutoProjectionLines(node);

      var diagram = new AsDiagram(start, end, values, direction, scale, offset,
        plotRangeX, plotRangeY, border, xAxis, yAxis, xLabel, yLabel, xTicks, yTicks,
        grid, projectionLines, autoProjectionLines, appearances);

      return diagram;
    }

    /// <summary>
    /// SelectNodes with a bare name matches direct children only, in document order; elements
    /// further down are not collected.
    /// </summary>
    private static List<ProjectionLine> CreateProjectionLines(XmlNode node)
    {
      var lines = new List<ProjectionLine>();

      foreach (XmlNode childNode in node.SelectNodes("projection_line"))
      {
        var line = CreateProjectLine(childNode);
        lines.Add(line);
      }

      return lines;
    }

    /// <summary>
    /// point and tag are required, and tag must read as true or false. numPrec stays null unless
    /// given, while numDigits defaults to 3 and angle to 90, either of which may come from styles.
    /// </summary>
    private static ProjectionLine CreateProjectLine(XmlNode node)
    {
      var attr = new AttributePicker(node);

      var point   = attr.PickPoint("point");
      var posType = attr.PickOpt("type", ProjectionLinePositionType.World, Casts.StringToProjectionLinePostionType);
      var pattn   = attr.PickStyled("pattern", DashType.Solid, Casts.StringToLineStyle);
      var thick   = attr.PickStyledDouble("thick", 0);
      var stroke  = attr.PickStyledRgbColor("stroke", Constants.Defaults.Stroke);
      var isTag   = attr.PickBool("tag");

      var offset      = attr.PickStyled("offset", new Offset(0, UnitType.None), Casts.StringToOffset);
      var textAngle   = attr.PickStyledDouble("angle", 90);
      var numDigitis  = attr.PickStyledInt("numDigits", 3);
      var numPrec     = attr.PickOpt("numPrec", (NumPrec) null, Casts.StringToNumPrec);
      var positionFill = attr.PickStyledRgbColor("fill", "transparency", Colors.Transparent);

      var positionTextcolor = attr.PickStyledRgbColor("textcolor", Constants.Defaults.TextColor);
      var positionTextsize  = attr.PickStyledDouble("textsize", Constants.Defaults.TextSize);

      var line = new ProjectionLine(point, posType, thick, pattn, stroke, isTag, offset,
        textAngle, positionFill, positionTextcolor, positionTextsize, numDigitis, numPrec);

      return line;
    }

    /// <summary>
    /// Returns null when the element has no auto_projection_lines child. Otherwise tags and zero
    /// tags are on by default, relax tags are off and the offset is 1.0; numDigits and location are
    /// plain optional attributes, while the drawing values may come from styles.
    /// </summary>
    private static AutoProjectionLines CreateAutoProjectionLines(XmlNode node)
    {
      var autoLinesNode = node["auto_projection_lines"];

      if (autoLinesNode is { })
      {
        var attr = new AttributePicker(autoLinesNode);

        var autoLines = new AutoProjectionLines
        {
          Thickness  = attr.PickStyledDouble("thick", 0),
          Pattern    = attr.PickStyled("pattern", DashType.Solid, Casts.StringToLineStyle),
          Stroke     = attr.PickStyledRgbColor("stroke", Constants.Defaults.Stroke),
          Location   = attr.PickOpt("location", AutoProjectionLocation.All, Casts.StringToAutoProjectionLocation),
          IsTagged   = attr.PickOptBool("tag", true),
          DoTagZero  = attr.PickOptBool("tag_zero", true),
          DoTagRelax = attr.PickOptBool("tag_relax", false),
          Offset     = attr.PickStyled("offset", new Offset(1.0, UnitType.None), Casts.StringToOffset),
          Angle      = attr.PickStyledDouble("angle", 90),
          NumDigits  = attr.PickOptInt("numDigits", 3),
          NumPrec    = attr.PickOpt("numPrec", (NumPrec) null, Casts.StringToNumPrec),
          Fill       = attr.PickStyledRgbColor("fill", "transparency", Colors.Transparent),
          TextColor  = attr.PickStyledRgbColor("textcolor", Constants.Defaults.TextColor),
          TextSize   = attr.PickStyledDouble("textsize", Constants.Defaults.TextSize)
        };

        return autoLines;
      }

      return null;
    }

    /// <summary>
    /// Resolves one appearance sub-element. When the element does not exist, it is created empty
    /// and appended to the diagram element in the XmlDocument, so the picker always has a node and
    /// its values can still come from the style mapped to its tag path before the supplied defaults
    /// apply.
    /// </summary>
    private static Appearance PickDiagramAppearance(
      XmlNode node,
      string subNodeName,
      Appearance defaultAppearance)
    {
      var appearance = (Appearance) null;
      var appearanceNode = node[subNodeName] ?? 
        node.AppendChild(node.OwnerDocument.CreateNode(XmlNodeType.Element, subNodeName, string.Empty));

      if (appearanceNode is { })
      {
        var attr = new AttributePicker(appearanceNode);
        appearance = new Appearance
        {
          Fill      = attr.PickStyledRgbColor("fill", "transparency", defaultAppearance.Fill),
          Stroke    = attr.PickStyledRgbColor("stroke", defaultAppearance.Stroke),
          Thickness = attr.PickStyledDouble("thick", defaultAppearance.Thickness),
          Pattern   = attr.PickStyled("pattern", defaultAppearance.Pattern, Casts.StringToLineStyle)
        };
      }

      return appearance;
    }

    /// <summary>
    /// Returns null only for a null node; otherwise both appearances come from
    /// PickDiagramAppearance, with blue defaults for the negative side and red ones for the
    /// positive side.
    /// </summary>
    private static Diagram.AppearanceList PickDiagramAppearances(XmlNode node)
    {
      if (node is null)
      {
        return null;
      }

      var appearanceList = new Diagram.AppearanceList
      {
        Negative = PickDiagramAppearance(
          node,
          "negative",
          new Appearance(
            0,
            DashType.Solid,
            Color.FromRgb(0, 0, 255),
            Color.FromRgb(128, 128, 255))),

        Positive = PickDiagramAppearance(
          node,
          "positive",
          new Appearance(
            0,
            DashType.Solid,
            Color.FromRgb(255, 0, 0),
            Color.FromRgb(255, 128, 128)))
      };

      return appearanceList;
    }

    /// <summary>
    /// Four appearances, one for the minimum and one for the maximum on each side; every default
    /// uses black as the first colour and a blue or red shade as the second.
    /// </summary>
    private static MinMaxDiagram.AppearanceList PickMinMaxDiagramAppearances(XmlNode node)
    {
      if (node is null)
      {
        return null;
      }

      var appearanceList = new MinMaxDiagram.AppearanceList
      {
        MinNegative = PickDiagramAppearance(
          node,
          "min_negative",
          new Appearance(
            0,
            DashType.Solid,
            Colors.Black,
            Color.FromRgb(0, 0, 255))),

        MaxNegative = PickDiagramAppearance(
          node,
          "max_negative",
          new Appearance(
            0,
            DashType.Solid,
            Colors.Black,
            Color.FromRgb(128, 128, 255))),

        MinPositive = PickDiagramAppearance(
          node,
          "min_positive",
          new Appearance(
            0,
            DashType.Solid,
            Colors.Black,
            Color.FromRgb(255, 0, 0))),

        MaxPositive = PickDiagramAppearance(
          node,
          "max_positive",
          new Appearance(
            0,
            DashType.Solid,
            Colors.Black,
            Color.FromRgb(255, 128, 128)))
      };

      return appearanceList;
    }

    /// <summary>
    /// Top and bottom appearances share the same black and red defaults.
    /// </summary>
    private static AsDiagram.AppearanceList PickAsDiagramAppearances(XmlNode node)
    {
      if (node is null)
      {
        return null;
      }

      var appearanceList = new AsDiagram.AppearanceList
      {
        Top = PickDiagramAppearance(
          node,
          "top",
          new Appearance(
            0,
            DashType.Solid,
            Colors.Black,
            Colors.Red)),

        Bottom = PickDiagramAppearance(
          node,
          "bottom",
          new Appearance(
            0,
            DashType.Solid,
            Colors.Black,
            Colors.Red))
      };

      return appearanceList;
    }

    /// <summary>
    /// A multi-diagram has no values or offset of its own; its data come from the graph and
    /// graph_group children, and at this level it takes projection lines and a legend but no auto
    /// projection lines.
    /// </summary>
    private static MultiDiagram CreateMultiDiagram(XmlNode node)
    {
      var attr = new AttributePicker(node);

      var start = attr.PickVertex("start");
      var end = attr.PickVertex("end");
      var scale = attr.PickOptDouble("scale", 1);
      var direction = attr.PickOpt("y", Direction.Positive, Casts.StringToDirection);
      var plotRangeX = attr.PickOpt("range_x", (Range) null, Casts.StringToRange);
      var plotRangeY = attr.PickOpt("range_y", (Range) null, Casts.StringToRange);

      var border = CreateBorder(node);

      var xAxis = CreateAxis<XAxis>(node, "x_axis");
      var yAxis = CreateAxis<YAxis>(node, "y_axis");

      var xLabel = CreateLabel<XLabel>(node, "x_label");
      var yLabel = CreateLabel<YLabel>(node, "y_label");

      var xTicks = CreateTicks<XTicks>(node, "x_ticks");
      var yTicks = CreateTicks<YTicks>(node, "y_ticks");

      var grid = CreateGrid(node);

      var graphs = CreateGraphs(node);
      var graphGroups = CreateGraphGroups(node);
      var projectionLines = CreateProjectionLines(node);
      var legend = CreateLegend(node);

      var multiDiagram = new MultiDiagram(start, end, direction, scale, plotRangeX, plotRangeY,
        graphs, graphGroups, border, xAxis, yAxis, xLabel, yLabel, xTicks, yTicks,
        grid, projectionLines, legend);

      return multiDiagram;
    }

    /// <summary>
    /// Returns null when there is no border child; otherwise type defaults to None and offset to
    /// zero millimetres.
    /// </summary>
    private static Border CreateBorder(XmlNode node)
    {
      var border = (Border) null;
      var borderNode = node["border"];

      if (borderNode is { })
      {
        var attr = new AttributePicker(borderNode);

        var type = attr.PickOpt("type", BorderType.None, Casts.StringToBorderType);
        var offset  = attr.PickOpt("offset", Offset.CreateInMm(0, 0), Casts.StringToOffset);
        var thick   = attr.PickStyledDouble("thick", 0);
        var pattn   = attr.PickStyled("pattern", DashType.Solid, Casts.StringToLineStyle);
        var stroke  = attr.PickStyledRgbColor("stroke", Colors.Black);
        
        border = new Border(type, offset, thick, pattn, stroke);
      }

      return border;
    }

    /// <summary>
    /// Generic over the axis type, so the X and Y variants share one reader; the new() constraint
    /// lets the object be created and filled in an initializer. The result is null when the
    /// sub-element is absent.
    /// </summary>
    private static T CreateAxis<T>(XmlNode node, string subNodeName) where T : Axis, new()
    {
      T axis = null;
      var axisNode = node[subNodeName];

      if (axisNode is { })
      {
        var attr = new AttributePicker(axisNode);

        axis = new T
        {
          HasArrow     = attr.PickOptBool("has_arrow", false),
          ArrowType    = attr.PickOpt("arrow_type", ArrowType.Open, Casts.StringToArrowType),
          ArrowHeight  = attr.PickOptDouble("arrow_height", 2.0),
          ArrowOffset  = attr.PickOpt("arrow_offset", SingleOffset.CreateInMm(0), Casts.StringToSingleOffset),
          Fill         = attr.PickStyledRgbColor("fill", "transparency", Colors.Transparent),
          Stroke       = attr.PickStyledRgbColor("stroke", Colors.Black),
          Thickness    = attr.PickStyledDouble("thick", 0),
          Pattern      = attr.PickStyled("pattern", DashType.Solid, Casts.StringToLineStyle)
        };
      }

      return axis;
    }

    /// <summary>
    /// tag is read with PickString, so a missing tag yields an empty string rather than an error;
    /// the other values are optional or styled.
    /// </summary>
    private static T CreateLabel<T>(XmlNode node, string subNodeName) where T : Label, new()
    {
      T label = null;
      var labelNode = node[subNodeName];

      if (labelNode is { })
      {
        var attr = new AttributePicker(labelNode);

        label = new T
        {
          Type      = attr.PickOpt("type", XyLabelType.Border, Casts.StringToXyLabelType),
          Tag       = attr.PickString("tag"),
          LowerTag  = attr.PickOptString("lowertag", ""),
          Offset    = attr.PickOptDouble("offset", 1.0),
          IsLatex   = attr.PickOptBool("latex", false),
          TagAngle  = attr.PickOptDouble("tagangle", 0),
          Font      = attr.PickStyledString("font", Constants.DefaultAttributeFont),
          TextSize  = attr.PickStyledDouble("textsize", Constants.Defaults.TextSize),
          TextColor = attr.PickStyledRgbColor("textcolor", Constants.Defaults.TextColor)
        };
      }

      return label;
    }

    /// <summary>
    /// increment defaults to 0 and tags to an empty list; stroke, thickness, pattern, digits and
    /// text settings may come from styles.
    /// </summary>
    private static T CreateTicks<T>(XmlNode node, string subNodeName) where T : Ticks, new()
    {
      T ticks = null;
      var ticksNode = node[subNodeName];

      if (ticksNode is { })
      {
        var attr = new AttributePicker(ticksNode);

        ticks = new T
        {
          Type          = attr.PickOpt("type", TickType.Border, Casts.StringToTickType),
          Increment     = attr.PickOptDouble("increment", 0),
          Placement     = attr.PickOpt("placement", TickPlacement.In, Casts.StringToTickPlacement),
          Length        = attr.PickOptDouble("length", 2.0),
          Offset        = attr.PickOptDouble("offset", 1.0),
          NumberOfDigits = attr.PickStyledInt("numDigits", 0),
          IsLatex       = attr.PickOptBool("latex", false),
          TagAngle      = attr.PickOptDouble("tagangle", 0.0),
          Tags          = attr.PickOpt("tags", new List<Ticks.Tag>(), Casts.StringToTickTags),
          Stroke        = attr.PickStyledRgbColor("stroke", Colors.Black),
          Thickness     = attr.PickStyledDouble("thick", 0),
          Pattern       = attr.PickStyled("pattern", DashType.Solid, Casts.StringToLineStyle),
          Font          = attr.PickStyledString("font", Constants.DefaultAttributeFont),
          TextSize      = attr.PickStyledDouble("textsize", Constants.Defaults.TextSize),
          TextColor     = attr.PickStyledRgbColor("textcolor", Constants.Defaults.TextColor)
        };
      }

      return ticks;
    }

    /// <summary>
    /// The grid type defaults to None and the pattern to Dot when neither the element nor a style
    /// sets them.
    /// </summary>
    private static Grid CreateGrid(XmlNode node)
    {
      Grid grid = null;
      var gridNode = node["grid"];

      if (gridNode is { })
      {
        var attr = new AttributePicker(gridNode);

        grid = new Grid
        {
          Type      = attr.PickOpt("type", GridType.None, Casts.StringToGridType),
          Stroke    = attr.PickStyledRgbColor("stroke", Colors.Black),
          Thickness = attr.PickStyledDouble("thick", 0),
          Pattern   = attr.PickStyled("pattern", DashType.Dot, Casts.StringToLineStyle)
        };
      }

      return grid;
    }

    /// <summary>
    /// Collects polyline_graph and function_graph children in document order. Only direct children
    /// are scanned, so graphs inside a graph_group are read when CreateGraphGroups calls this
    /// method on the group element.
    /// </summary>
    private static List<Graph> CreateGraphs(XmlNode node)
    {
      var graphs = new List<Graph>();
      var childNodes = node.ChildNodes;

      foreach (XmlNode childNode in childNodes)
      {
        if (childNode.Name == "polyline_graph")
        {
          var graph = CreatePolylineGraph(childNode);
          graphs.Add(graph);
        }
        else if (childNode.Name == "function_graph")
        {
          var graph = CreateFunctionGraph(childNode);
          graphs.Add(graph);
        }
      }

      return graphs;
    }

    /// <summary>
    /// Each graph_group child becomes a group with its own title, legend, graphs and projection
    /// lines, all read from the group element itself.
    /// </summary>
    private static List<GraphGroup> CreateGraphGroups(XmlNode node)
    {
      var groups = new List<GraphGroup>();
      var childNodes = node.ChildNodes;

      foreach (XmlNode childNode in childNodes)
      {
        if (childNode.Name == "graph_group")
        {
          var attr = new AttributePicker(childNode);

          var title = attr.PickString("title");
          var legend = CreateLegend(childNode);
          var graphs = CreateGraphs(childNode);
          var projectionLines = CreateProjectionLines(childNode);
          var autoProjectionLines = CreateAutoProjectionLines(childNode);

          var graphGroup = new GraphGroup(title, legend, graphs,
            projectionLines, autoProjectionLines);
          groups.Add(graphGroup);
        }
      }

      return groups;
    }

    /// <summary>
    /// values are required, and the title is read with PickString, so it is empty when absent.
    /// Vertex numbering stays off unless vertexnumber resolves to a format, and projection lines
    /// come from the graph's own direct children.
    /// </summary>
    private static PolylineGraph CreatePolylineGraph(XmlNode node)
    {
      var polylineGraph = new PolylineGraph();
      var attr = new AttributePicker(node);

      polylineGraph.Points            = attr.Pick("values", Casts.StringToPoints);
      polylineGraph.Title             = attr.PickString("title");
      polylineGraph.IsTagged          = attr.PickStyledBool("tag", false);
      polylineGraph.Thickness         = attr.PickStyledDouble("thick", Constants.Defaults.Thick);
      polylineGraph.Pattern           = attr.PickStyledDashType("pattern", DashType.Solid);
      polylineGraph.Stroke            = attr.PickStyledRgbColor("stroke", Colors.Black);
      polylineGraph.Fill              = attr.PickStyledRgbColor("fill", "transparency", Colors.Transparent);
      polylineGraph.DeltaSize         = attr.PickStyledDouble("deltasize", Constants.Defaults.Deltasize);
      polylineGraph.VertexNumberFormat = attr.PickStyled("vertexnumber", string.Empty, Casts.StringToVertexNumberFormat);
      polylineGraph.ShowEdgeNumber = attr.PickStyledBool("edgenumber", false);
      polylineGraph.TextSize          = attr.PickStyledDouble("textsize", Constants.Defaults.TextSize);
      polylineGraph.TextColor         = attr.PickStyledRgbColor("textcolor", Constants.Defaults.TextColor);
      polylineGraph.Symbol            = attr.PickOpt("symbol", Constants.Defaults.Symbol, Casts.StringToSymbolType);
      polylineGraph.ProjectionLines   = CreateProjectionLines(node);

      return polylineGraph;
    }

    /// <summary>
    /// start and end are required. samples defaults to 100 and the title to the function text, so
    /// an untitled graph takes its function text as title.
    /// </summary>
    private static FunctionGraph CreateFunctionGraph(XmlNode node)
    {
      var functionGraph = new FunctionGraph();
      var attr = new AttributePicker(node);

      functionGraph.Function = attr.PickString("function");
      functionGraph.StartX = attr.PickDouble("start");
      functionGraph.EndX = attr.PickDouble("end");
      functionGraph.Samples = attr.PickOptInt("samples", 100);
      functionGraph.Title = attr.PickOptString("title", functionGraph.Function);
      functionGraph.IsTagged = attr.PickStyledBool("tag", false);
      functionGraph.Thickness = attr.PickStyledDouble("thick", Constants.Defaults.Thick);
      functionGraph.Pattern = attr.PickStyledDashType("pattern", DashType.Solid);
      functionGraph.Stroke = attr.PickStyledRgbColor("stroke", Colors.Black);
      functionGraph.Fill = attr.PickStyledRgbColor("fill", "transparency", Colors.Transparent);
      functionGraph.DeltaSize = attr.PickStyledDouble("deltasize", Constants.Defaults.Deltasize);
      functionGraph.VertexNumberFormat = attr.PickStyled("vertexnumber", string.Empty, Casts.StringToVertexNumberFormat);
      functionGraph.ShowEdgeNumber = attr.PickStyledBool("edgenumber", false);
      functionGraph.TextSize = attr.PickStyledDouble("textsize", Constants.Defaults.TextSize);
      functionGraph.TextColor = attr.PickStyledRgbColor("textcolor", Constants.Defaults.TextColor);
      functionGraph.Symbol = attr.PickOpt("symbol", Constants.Defaults.Symbol, Casts.StringToSymbolType);
      functionGraph.ProjectionLines = CreateProjectionLines(node);

      return functionGraph;
    }

    /// <summary>
    /// Null when the node has no legend child; otherwise CreateField reads the common field values
    /// first and the legend-specific ones are added on top.
    /// </summary>
    private static Legend CreateLegend(XmlNode node)
    {
      var legendNode = node["legend"];

      if (legendNode is { })
      {
        var attr   = new AttributePicker(legendNode);
        var legend = CreateField<Legend>(legendNode);

        legend.SampleLength = attr.PickStyledDouble("samplelength", 10);
        legend.Offset       = attr.PickStyled("offset", new Offset(0, UnitType.None), Casts.StringToOffset);
        legend.TextSize     = attr.PickStyledDouble("textsize", Constants.Defaults.TextSize);
        legend.TextColor    = attr.PickStyledRgbColor("textcolor", Constants.Defaults.TextColor);
        legend.IsReversed   = attr.PickStyledBool("reverse", false);
        legend.IsInverted   = attr.PickOptBool("invert", false);

        return legend;
      }

      return null;
    }

    /// <summary>
    /// Fills the values every field shares: position and margin stay null when absent, align is
    /// required, and line and fill settings may come from styles. For a null node it returns the
    /// type's default, which is null.
    /// </summary>
    private static FIELD CreateField<FIELD>(XmlNode fieldNode) where FIELD : Field, new()
    {
      if (fieldNode is { })
      {
        var attr  = new AttributePicker(fieldNode);
        var field = new FIELD();

        field.Point     = attr.PickOpt<Point?>("pos", null, Casts.StringToNullablePoint);
        field.Margin    = attr.PickOpt<Thickness?>("margin", null, Casts.StringToNullableThickness);
        // When align is absent, Casts.StringToAlignment receives an empty string, so the converter
        // decides the outcome.
        field.Alignment = attr.Pick("align", Casts.StringToAlignment);
        field.Aside     = attr.PickOpt("aside", AsideType.False, Casts.StringToAsideType);
        field.Angle     = attr.PickOptDouble("angle", 0);
        field.Thickness = attr.PickStyledDouble("thick", Constants.Defaults.Thick);
        field.Pattern   = attr.PickStyledDashType("pattern", DashType.Solid);
        field.Stroke    = attr.PickStyledRgbColor("stroke", Colors.Black);
        field.Fill      = attr.PickStyledRgbColor("fill", "transparency", Colors.Transparent);
        field.Padding   = attr.PickStyled("padding", new Thickness(0), Casts.StringToThickness);

        return field;
      }

      return default;
    }

    /// <summary>
    /// Minimum column widths and column paddings stay null when absent, and rows are added in
    /// document order from tabular_row children only.
    /// </summary>
    private static Tabular CreateTabular(XmlNode node)
    {
      var attr = new AttributePicker(node);

      var tabular = CreateField<Tabular>(node);

      tabular.MinColumnWidths = attr.PickOpt<List<double>>(
        "min_column_widths",
        null,
        Casts.StringToDoubles);

      tabular.ColumnPaddings = attr.PickOpt<List<Extras.LeftRight<double>>>(
        "column_paddings",
        null,
        Casts.StringToLeftRightDoubleList);

      foreach (XmlNode childNode in node.ChildNodes)
      {
        if (childNode.Name == "tabular_row")
        {
          var row = CreateTabularRow(childNode);
          tabular.Rows.Add(row);
        }
      }

      return tabular;
    }

    /// <summary>
    /// Rows start with a minimum height of 0 and zero top and bottom padding. Text and colour cells
    /// are appended in document order, and other children are ignored.
    /// </summary>
    private static TabularRow CreateTabularRow(XmlNode node)
    {
      var attr = new AttributePicker(node);

      var row = new TabularRow();

      row.MinHeight = attr.PickOpt(
        "min_height",
        0.0,
        Casts.StringToDouble);

      row.Padding = attr.PickOpt(
        "padding",
        new Extras.TopBottom<double>(0),
        Casts.StringToTopBottomDouble);

      foreach (XmlNode childNode in node.ChildNodes)
      {
        if (childNode.Name == "tabular_text_cell")
        {
          var textCell = CreateTabularTextCell(childNode);
          row.Cells.Add(textCell);
        }
        else if (childNode.Name == "tabular_color_cell")
        {
          var colorCell = CreateTabularColorCell(childNode);
          row.Cells.Add(colorCell);
        }
      }

      return row;
    }

    /// <summary>
    /// Content is the element's InnerText; unlike in the colour cell, font, size, colour and style
    /// can also come from styles.
    /// </summary>
    private static TabularTextCell CreateTabularTextCell(XmlNode node)
    {
      var attr = new AttributePicker(node);
      var cell = CreateTabularCell<TabularTextCell>(node);

      cell.Content   = node.InnerText;
      cell.Font      = attr.PickStyledString("font", Constants.Defaults.Font);
      cell.TextSize  = attr.PickStyledDouble("textsize", Constants.Defaults.TextSize);
      cell.TextColor = attr.PickStyledRgbColor("textcolor", Constants.Defaults.TextColor);
      cell.TextStyle = attr.PickStyled("textstyle", Constants.Defaults.TextStyle, Casts.StringToTextStyle);
      cell.Alignment = attr.PickOpt("align", Constants.Defaults.Align, Casts.StringToAlignment);
      cell.IsLatex   = attr.PickOptBool("latex", false);

      return cell;
    }

    /// <summary>
    /// size and fill are required and read without styles. The hatch is built from the resolved
    /// fill, so it has to follow the fill line.
    /// </summary>
    private static TabularColorCell CreateTabularColorCell(XmlNode node)
    {
      var attr = new AttributePicker(node);
      var cell = CreateTabularCell<TabularColorCell>(node);

      cell.Size = attr.Pick("size", Casts.StringToSize);
      cell.Fill = attr.Pick("fill", Casts.StringToRgbColor);
      cell.Hatch = CreateHatch(node, cell.Fill);
      cell.Stroke = attr.PickOpt("stroke", Colors.Transparent, Casts.StringToRgbColor);
      cell.Thick = attr.PickOptDouble("thick", 0);
      cell.Pattern = attr.PickOpt("pattern", DashType.Solid, Casts.StringToLineStyle);
      cell.Alignment = attr.PickOpt("align", Constants.Defaults.Align, Casts.StringToAlignment);

      return cell;
    }

    /// <summary>
    /// Shared cell values: spans default to 1, borders to zero thickness with a solid pattern and
    /// transparent colour on every side, and background, margin and padding to transparent or zero.
    /// </summary>
    private static CELL CreateTabularCell<CELL>(XmlNode node) where CELL : TabularCell, new()
    {
      var attr = new AttributePicker(node);
      var cell = new CELL();

      cell.ColumnSpan = attr.PickOptInt("column_span", 1);
      cell.RowSpan = attr.PickOptInt("row_span", 1);

      cell.BorderThick = attr.PickOpt(
        "border_thick",
        new Thickness(0),
        Casts.StringToThickness);

      cell.BorderPattern = attr.PickOpt(
        "border_pattern",
        new Extras.Frame<DashType>(DashType.Solid),
        Casts.StringToFrameDashType);

      cell.BorderStroke = attr.PickOpt(
        "border_stroke",
        new Extras.Frame<Color>(Colors.Transparent),
        Casts.StringToFrameColor);

      cell.Background = attr.PickOptRgbaColor("background", Colors.Transparent);
      cell.Margin = attr.PickOpt("margin", new Thickness(0), Casts.StringToThickness);
      cell.Padding = attr.PickOpt("padding", new Thickness(0), Casts.StringToThickness);

      return cell;
    }

    /// <summary>
    /// min_width defaults to 0 and max_width stays null; only description_text_item children become
    /// items.
    /// </summary>
    private static Description CreateDescription(XmlNode node)
    {
      var attr = new AttributePicker(node);

      var description = CreateField<Description>(node);

      description.MinWidth = attr.PickOpt(
        "min_width",
        0.0,
        Casts.StringToDouble);

      description.MaxWidth = attr.PickOpt<double?>(
        "max_width",
        null,
        Casts.StringToNullableDouble);

      foreach (XmlNode childNode in node.ChildNodes)
      {
        if (childNode.Name == "description_text_item")
        {
          var textItem = CreateDescriptionTextItem(childNode);
          description.Items.Add(textItem);
        }
      }

      return description;
    }

    /// <summary>
    /// Common item values are read first by CreateDescriptionItem, then text, font, size, colour,
    /// style, alignment and latex are added, with the same defaults as a tabular text cell.
    /// </summary>
    private static DescriptionTextItem CreateDescriptionTextItem(XmlNode node)
    {
      var attr = new AttributePicker(node);
      var item = CreateDescriptionItem<DescriptionTextItem>(node);

      item.Content   = node.InnerText;
      item.Font      = attr.PickStyledString("font", Constants.Defaults.Font);
      item.TextSize  = attr.PickStyledDouble("textsize", Constants.Defaults.TextSize);
      item.TextColor = attr.PickStyledRgbColor("textcolor", Constants.Defaults.TextColor);
      item.TextStyle = attr.PickStyled("textstyle", Constants.Defaults.TextStyle, Casts.StringToTextStyle);
      item.Alignment = attr.PickOpt("align", Constants.Defaults.Align, Casts.StringToAlignment);
      item.IsLatex   = attr.PickOptBool("latex", false);

      return item;
    }

    /// <summary>
    /// Shared item values, parallel to CreateTabularCell but with max_width and min_height instead
    /// of the spans.
    /// </summary>
    private static ITEM CreateDescriptionItem<ITEM>(XmlNode node) where ITEM : DescriptionItem, new()
    {
      var attr = new AttributePicker(node);
      var item = new ITEM();

      item.MaxWidth = attr.PickOpt<double?>(
        "max_width",
        null,
        Casts.StringToNullableDouble);

      item.MinHeight = attr.PickOpt(
        "min_height",
        0.0,
        Casts.StringToDouble);

      item.BorderThick = attr.PickOpt(
        "border_thick",
        new Thickness(0),
        Casts.StringToThickness);

      item.BorderPattern = attr.PickOpt(
        "border_pattern",
        new Extras.Frame<DashType>(DashType.Solid),
        Casts.StringToFrameDashType);

      item.BorderStroke = attr.PickOpt(
        "border_stroke",
        new Extras.Frame<Color>(Colors.Transparent),
        Casts.StringToFrameColor);

      item.Background = attr.PickOptRgbaColor("background", Colors.Transparent);
      item.Margin = attr.PickOpt("margin", new Thickness(0), Casts.StringToThickness);
      item.Padding = attr.PickOpt("padding", new Thickness(0), Casts.StringToThickness);

      return item;
    }

    #endregion

    #region Support

    /// <summary>
    /// The angle is negated once here, so the Geotextile receives the opposite sign of the file
    /// value; an absent angle stays 0. sines_per_unit may come from styles.
    /// </summary>
    private static Geotextile CreateGeotextile(XmlNode node)
    {
      var attr = new AttributePicker(node);

      var vertex = attr.PickPoint("pos");
      var length = attr.PickDouble("length");
      var bodyWidth = attr.PickDouble("bodywidth");
      var angle = -attr.PickOptDouble("angle", 0);
      var lines = attr.PickStyledDouble("sines_per_unit", 0);
      var fill = attr.PickStyledRgbColor("fill", new Color());
      var stroke = attr.PickStyledRgbColor("stroke", new Color());
      var thick = attr.PickStyledDouble("thick", 0);

      var obj = new Geotextile(vertex, length, bodyWidth, lines, angle, fill, stroke, thick);

      return obj;
    }

    /// <summary>
    /// All geometry is required; the excess attribute is passed as the grout length, and the cap
    /// plate size comes from width and height.
    /// </summary>
    private static SoilNail CreateSoilNail(XmlNode node)
    {
      var attr = new AttributePicker(node);

      var vertex    = attr.PickPoint("pos");
      var angle     = attr.PickDouble("angle");
      var length    = attr.PickDouble("length");
      var grout     = attr.PickDouble("excess");
      var bodyWidth = attr.PickDouble("bodywidth");
      var width     = attr.PickDouble("width");
      var height    = attr.PickDouble("height");
      var plateSize = new Size(width, height);
      var capAngle  = attr.PickDouble("capangle");
      var stroke    = attr.PickStyledRgbColor("stroke", new Color());
      var fill      = attr.PickStyledRgbColor("fill", new Color());
      var plateFill = attr.PickStyledRgbColor("capcolor", Colors.Black);
      var thick     = attr.PickStyledDouble("thick", 0);

      return new SoilNail(vertex, angle, length, grout, bodyWidth, plateSize, capAngle,
        stroke, fill, plateFill, thick);
    }

    /// <summary>
    /// points are required; hatch length, stroke and thickness fall back to the Constants defaults
    /// when no style sets them.
    /// </summary>
    private static GroundSurface CreateGroundSurface(XmlNode node)
    {
      var attr        = new AttributePicker(node);
      var points      = attr.Pick("points", Casts.StringToPoints);
      var hatchLength = attr.PickStyledDouble("hatch_length", Constants.Defaults.HatchLength);
      var stroke      = attr.PickStyledRgbColor("stroke", Constants.Defaults.Stroke);
      var thick       = attr.PickStyledDouble("thick", Constants.Defaults.Thick);

      return new GroundSurface(points, hatchLength, stroke, thick);
    }

    /// <summary>
    /// points use the list-of-point-lists converter and symbol_pos is required; the phreatic line
    /// type defaults to Elevation.
    /// </summary>
    private static PhreaticLine CreatePhreaticLine(XmlNode node)
    {
      var attr = new AttributePicker(node);

      var points = attr.Pick("points", Casts.StringToPointsList);
      var symbolPos = attr.PickPoint("symbol_pos");
      var type = attr.PickStyled("phreatictype", PhreaticLineType.Elevation, Casts.StringToPhreaticLineType);

      var fill = attr.PickStyledRgbColor("fill", new Color());
      var stroke = attr.PickStyledRgbColor("stroke", new Color());
      var thick = attr.PickStyledDouble("thick", 0);

      var obj = new PhreaticLine(points, symbolPos, type, fill, stroke, thick);

      return obj;
    }

    /// <summary>
    /// pos, forcetype and scale are required; both force components default to 0 and scaling to
    /// Length.
    /// </summary>
    private static PointLoad CreatePointLoad(XmlNode node)
    {
      var attr = new AttributePicker(node);

      var pos = attr.PickPoint("pos");
      var forcetype = attr.Pick("forcetype", Casts.StringToLoadType);
      var scale = attr.PickDouble("scale");
      var fx = attr.PickOptDouble("fx", 0);
      var fy = attr.PickOptDouble("fy", 0);
      var scaling = attr.PickOpt("scaling", ArrowScalingType.Length, Casts.StringToArrowScaleType);
      var thick = attr.PickStyledDouble("thick", 0);
      var stroke = attr.PickStyledRgbColor("stroke", new Color());
      var fill = attr.PickStyledRgbColor("fill", new Color());
      var deltasize = attr.PickStyledDouble("deltasize", 0);

      var obj = new PointLoad(pos, fx, fy, forcetype, thick, stroke, fill, deltasize, scale, scaling);

      return obj;
    }

    /// <summary>
    /// The force lists are read before the other attributes and checked with
    /// Tools.IsForcesValidInLineload. When it rejects them, this builder returns null, and the
    /// caller skips the load.
    /// </summary>
    private static LineLoad CreateLineLoad(XmlNode node)
    {
      var attr = new AttributePicker(node);

      var startVertex = attr.PickPoint("start");
      var endVertex = attr.PickPoint("end");

      var forceType = attr.Pick("type", Casts.StringToLineLoadType);
      var scale     = attr.PickDouble("scale");
      var fx        = attr.PickOpt("fx", new List<double>(), Casts.StringToLoadForceOnAxis);
      var fy        = attr.PickOpt("fy", new List<double>(), Casts.StringToLoadForceOnAxis);

      if (!Tools.IsForcesValidInLineload(fx, fy, forceType))
      {
        return null;
      }

      var scaling   = attr.PickOpt("scaling", ArrowScalingType.Length, Casts.StringToArrowScaleType);
      var number    = attr.PickStyledInt("arrowsnumber", Constants.Defaults.ArrowsNumber);
      var type      = attr.PickStyled("loadarrow_type", Constants.Defaults.ArrowType, Casts.StringToArrowType);
      var thick     = attr.PickStyledDouble("thick", Constants.Defaults.Thick);
      var stroke    = attr.PickStyledRgbColor("stroke", Constants.Defaults.Stroke);
      var offset    = attr.PickStyledDouble("offset", Constants.Defaults.Offset);
      var fill      = attr.PickStyledRgbColor("fill", Constants.Defaults.Fill);
      var deltaSize = attr.PickStyledDouble("deltasize", Constants.Defaults.Deltasize);

      var obj = new LineLoad(startVertex, endVertex, fx, fy,
        number, type, forceType, fill, stroke, scale, offset,
        thick, deltaSize, scaling);

      return obj;
    }

    /// <summary>
    /// thick is resolved before head because the default head size is derived from it. Example: a
    /// thickness of 0.5 with no head attribute gives a head of 4 by 1.5.
    /// </summary>
    private static Moment CreateMoment(XmlNode node)
    {
      var attr = new AttributePicker(node);

      var pos      = attr.PickPoint("pos");
      var forcetype = attr.Pick("forcetype", Casts.StringToLoadType);
      var scale    = attr.PickDouble("scale");
      var mx       = attr.PickOptDouble("mx", 0);
      var my       = attr.PickOptDouble("my", 0);
      var mz       = attr.PickOptDouble("mz", 0);
      var radius   = attr.PickOptDouble("radius", 0);
      var fill     = attr.PickStyledRgbColor("fill", new Color());
      var stroke   = attr.PickStyledRgbColor("stroke", new Color());
      var thick    = attr.PickStyledDouble("thick", 0);
      var size     = attr.PickOpt("head", new SignedSize(8 * thick, 3 * thick), Casts.StringToSignedSize);

      var obj = new Moment(pos, mx, my, mz, forcetype, fill, stroke, size.Width, size.Height, thick, scale, radius);

      return obj;
    }

    #endregion

    #region Dimension

    /// <summary>
    /// start and end are required; tags, offset, height, tag names and the merge settings are
    /// optional, and appearance values may come from styles. Height and tag names stay null when
    /// absent.
    /// </summary>
    private static Dimension CreateDimension(XmlNode node)
    {
      var attr = new AttributePicker(node);

      var start          = attr.PickPoint("start");
      var end            = attr.PickPoint("end");
      var tagPoints      = attr.PickOpt("tags", new List<double>(), Casts.StringToDoubles);
      var offset         = attr.PickOpt("offset", new SingleOffset(0, UnitType.None), Casts.StringToSingleOffset);
      var height         = attr.PickOpt<double?>("height", null, Casts.StringToNullableDouble);
      var tagStrs        = attr.PickOpt<List<string>>("tagnames", null, Casts.StringSequenceToStrings);
      var tagBandType    = attr.PickOpt("tagband", TagBandType.None, Casts.StringToTagBandType);
      var isLatex        = attr.PickOptBool("latex", false);
      var mergeRepeat    = attr.PickOptInt("merge_min_repetition", 0);
      var mergeIncludes  = attr.PickOpt("merge_includes", new List<double>(), Casts.StringToDoubles);
      var mergeExcludes  = attr.PickOpt("merge_excludes", new List<double>(), Casts.StringToDoubles);
      var type           = attr.PickStyled("tagtype", DimensionType.Simple, Casts.StringToDimensionType);
      var stroke         = attr.PickStyledRgbColor("stroke", new Color());
      var fill           = attr.PickStyledRgbColor("fill", new Color());
      var deltaSize      = attr.PickStyledDouble("deltasize", 0);
      var thick          = attr.PickStyledDouble("thick", 0);
      var textSize       = attr.PickStyledDouble("textsize", 0);
      var tagHeight      = attr.PickStyledDouble("tagheight", 0);
      var numberOfDigits = attr.PickStyledInt("numDigits", 0);
      var numberFormat   = attr.PickStyled("numFormat", NumberFormat.Fixed, Casts.StringToNumberFormat);
      var isShifty       = attr.PickStyledBool("shift", false);

      var dimension = new Dimension(start, end, stroke, fill, type, deltaSize,
        tagHeight, height, tagPoints, tagStrs, tagBandType, textSize,
        thick, numberOfDigits, offset, numberFormat, isLatex, isShifty,
        mergeRepeat, mergeIncludes, mergeExcludes);

      return dimension;
    }

    #endregion

    /// <summary>
    /// Returns the lower-cased style attribute if there is one, otherwise the style registered for
    /// the primitive tag, otherwise "defaultstyle". Unlike GetStyleName, it consults only the
    /// primitive map.
    /// </summary>
    private static string GetPrimitiveStyle(XmlNode xNode, string strPrimitive)
    {
      var attrStr = xNode == null ? string.Empty : xNode.Value;
      attrStr = attrStr.ToLower();

      if (string.IsNullOrEmpty(attrStr))
      {
        if (_primitiveStyle.ContainsKey(strPrimitive))
        {
          attrStr = _primitiveStyle[strPrimitive];
          return attrStr;
        }

        return "defaultstyle";
      }

      return attrStr;
    }

    /// <summary>
    /// Builds the key used to look a node up in the style maps. A node whose name is in
    /// Constants.SubNodeNames is keyed by its parent's key plus its own name, recursively, while
    /// other nodes use their own name. Example: if x_axis is a sub-node name, an x_axis element
    /// under a diagram yields "diagram/x_axis", the same key SetDefNonPrimitivesStyleAttr
    /// registered.
    /// </summary>
    private static string GetStyleKey(XmlNode node)
    {
      if (Constants.SubNodeNames.Contains(node.Name))
      {
        return GetStyleKey(node.ParentNode) + "/" + node.Name;
      }

      return node.Name;
    }

    /// <summary>
    /// Chooses the style for a node: its own style attribute, lower-cased, wins; otherwise the
    /// primitive map is checked before the non-primitive map, and "defaultstyle" is used when
    /// neither has the node's key.
    /// </summary>
    private static string GetStyleName(XmlNode styleNode, XmlNode node)
    {
      var attr = styleNode is null ? string.Empty : styleNode.Value;
      attr = attr.ToLower();

      if (string.IsNullOrEmpty(attr))
      {
        var name = GetStyleKey(node);

        if (_primitiveStyle.ContainsKey(name))
        {
          attr = _primitiveStyle[name];
        }
        else if (_nonPrimitivesStyle.ContainsKey(name))
        {
          attr = _nonPrimitivesStyle[name];
        }
        else
        {
          attr = "defaultstyle";
        }
      }

      return attr;
    }

    /// <summary>
    /// Returns the value written on the element when it is non-empty; otherwise the value from the
    /// named style, and when that style is unknown or lacks the attribute, the value from
    /// "defaultstyle". An empty result tells PickStyled to use its coded default.
    /// </summary>
    private static string GetStyleAttr(XmlNode node, string tagName, string style)
    {
      var value = node == null ? string.Empty : node.Value;

      if (string.IsNullOrEmpty(value))
      {
        if (_styleDetail.ContainsKey(style))
        {
          value = _styleDetail[style].GetDefaultAttribute(tagName);
        }

        if (string.IsNullOrEmpty(value))
        {
          value = _styleDetail["defaultstyle"].GetDefaultAttribute(tagName);
        }
      }

      return value;
    }
  }
}
