using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace SolreVex.Grafix {
  /// <summary>
  /// Defines constants, some of which may be readonly fields for computation or default values.
  /// </summary>
  public static class Constants {
    #region readonly fields

    /// <summary>
    /// Provides formatting information (e.g. positive and negative sign) that is customized to the rules of the invariant culture.
    /// </summary>
    public static readonly CultureInfo DrawingCulture = CultureInfo.InvariantCulture;

    #endregion readonly fields

    #region constant values

    /// <summary>
    /// WPF device-independent pixels per inch.
    /// </summary>
    public const double WPF_DPI = 96.0;

    /// <summary>
    /// The minimum distance between the drawing and the border or background when or after it is simplified or transformed.
    /// </summary>
    public const double MinPictureMargin = 0.5;

    #region component element name

    /// <summary>
    /// Node name of root object in RtGrafix data document.
    /// </summary>
    public const string NODE_ROOT = "rtgrafixdata";

    /// <summary>
    /// Node path for picture in RtGrafix data document.
    /// </summary>
    public const string NODEPATH_PICTURE = "pictures/picture";

    /// <summary>
    /// Node name of picture container in RtGrafix data document.
    /// </summary>
    public const string NODE_PICTURES = "pictures";

    /// <summary>
    /// Node name of picture in RtGrafix data document.
    /// </summary>
    public const string NODE_PICTURE = "picture";

    /// <summary>
    /// Node name of scaling factor of the picture in RtGrafix data document.
    /// </summary>
    public const string NODE_SCALING = "scaling";

    /// <summary>
    /// Node name of units in RtGrafix data document.
    /// </summary>
    public const string NODE_UNITS = "units";

    /// <summary>
    /// Node name of fields in RtGrafix data document.
    /// </summary>
    public const string NODE_FIELDS = "fields";

    /// <summary>
    /// Node name of tabular in RtGrafix data document.
    /// </summary>
    public const string NODE_TABULAR = "tabular";

    /// <summary>
    /// Node name of descriptions in RtGrafix data document.
    /// </summary>
    public const string NODE_DESCRIPTION = "description";

    /// <summary>
    /// Node name of shape group in RtGrafix data document.
    /// </summary>
    public const string NODE_G = "g";

    /// <summary>
    /// Node name of anchor in RtGrafix data document.
    /// </summary>
    public const string NODE_ANCHOR = "anchor";

    /// <summary>
    /// Node name of geotextile in RtGrafix data document.
    /// </summary>
    public const string NODE_GEOTEXTILE = "geotextile";

    /// <summary>
    /// Node name of geo_textile in RtGrafix data document.
    /// </summary>
    public const string NODE_GEO_TEXTILE = "geo_textile";

    /// <summary>
    /// Node name of soil nail in RtGrafix data document.
    /// </summary>
    public const string NODE_SOIL_NAIL = "soil_nail";

    /// <summary>
    /// Node name of strut in RtGrafix data document.
    /// </summary>
    public const string NODE_STRUT = "strut";

    /// <summary>
    /// Node name of phreatic in RtGrafix data document.
    /// </summary>
    public const string NODE_PHREATIC_LINE = "phreatic_line";

    /// <summary>
    /// Node name of ground surface in RtGrafix data document.
    /// </summary>
    public const string NODE_GROUND_SURFACE = "ground_surface";

    /// <summary>
    /// Node name of sector in RtGrafix data document.
    /// </summary>
    public const string NODE_SECTOR = "sector";

    /// <summary>
    /// Node name of line in RtGrafix data document.
    /// </summary>
    public const string NODE_LINE = "line";

    /// <summary>
    /// Node name of polyline in RtGrafix data document.
    /// </summary>
    public const string NODE_POLYLINE = "polyline";

    /// <summary>
    /// Node name of polygon in RtGrafix data document.
    /// </summary>
    public const string NODE_POLYGON = "polygon";

    /// <summary>
    /// Node name of circle in RtGrafix data document.
    /// </summary>
    public const string NODE_CIRCLE = "circle";

    /// <summary>
    /// Node name of arc in RtGrafix data document.
    /// </summary>
    public const string NODE_ARC = "arc";

    /// <summary>
    /// Node name of ellipse in RtGrafix data document.
    /// </summary>
    public const string NODE_ELLIPSE = "ellipse";

    /// <summary>
    /// Node name of ring in RtGrafix data document.
    /// </summary>
    public const string NODE_RING = "ring";

    /// <summary>
    /// Node name of arrow in RtGrafix data document.
    /// </summary>
    public const string NODE_ARROW = "arrow";

    /// <summary>
    /// Node name of point load in RtGrafix data document.
    /// </summary>
    public const string NODE_POINT_LOAD = "point_load";

    /// <summary>
    /// Node name of support reaction in RtGrafix data document.
    /// </summary>
    public const string NODE_SUPPORT_REACTION = "support_reaction";

    /// <summary>
    /// Node name of moment in RtGrafix data document.
    /// </summary>
    public const string NODE_MOMENT = "moment";

    /// <summary>
    /// Node name of line load in RtGrafix data document.
    /// </summary>
    public const string NODE_LINE_LOAD = "line_load";

    /// <summary>
    /// Node name of text in RtGrafix data document.
    /// </summary>
    public const string NODE_RTTEXT = "text";

    /// <summary>
    /// Node name of beam in RtGrafix data document.
    /// </summary>
    public const string NODE_BEAM = "beam";

    /// <summary>
    /// Node name of support in RtGrafix data document.
    /// </summary>
    public const string NODE_SUPPORT = "support";

    /// <summary>
    /// Node name of diagram in RtGrafix data document.
    /// </summary>
    public const string NODE_DIAGRAM = "diagram";

    /// <summary>
    /// Node name of min-max-diagram in RtGrafix data document.
    /// </summary>
    public const string NODE_MIN_MAX_DIAGRAM = "min_max_diagram";

    /// <summary>
    /// Node name of as_diagram in RtGrafix data document.
    /// </summary>
    public const string NODE_AS_DIAGRAM = "as_diagram";

    /// <summary>
    /// Node name of multi_diagram in RtGrafix data document.
    /// </summary>
    public const string NODE_MULTI_DIAGRAM = "multi_diagram";

    /// <summary>
    /// Node name of tabular row in RtGrafix data document.
    /// </summary>
    public const string SUBNODE_TABULAR_ROW = "tabular_row";

    /// <summary>
    /// Node name of text cell in tabular in RtGrafix data document.
    /// </summary>
    public const string SUBNODE_TABULAR_TEXT_CELL = "tabular_text_cell";

    /// <summary>
    /// Node name of color cell in tabular in RtGrafix data document.
    /// </summary>
    public const string SUBNODE_TABULAR_COLOR_CELL = "tabular_color_cell";

    /// <summary>
    /// Node name of item in description area in RtGrafix data document.
    /// </summary>
    public const string SUBNODE_DESCRIPTION_TEXT_ITEM = "description_text_item";

    /// <summary>
    /// Node name of grid in RtGrafix data document.
    /// </summary>
    public const string SUBNODE_GRID = "grid";

    /// <summary>
    /// Node name of border in RtGrafix data document.
    /// </summary>
    public const string SUBNODE_BORDER = "border";

    /// <summary>
    /// Node name of axis in x direction in RtGrafix data document.
    /// </summary>
    public const string SUBNODE_X_AXIS = "x_axis";

    /// <summary>
    /// Node name of axsis in y direction in RtGrafix data document.
    /// </summary>
    public const string SUBNODE_Y_AXIS = "y_axis";

    /// <summary>
    /// Node name of label of x axis in RtGrafix data document.
    /// </summary>
    public const string SUBNODE_X_LABEL = "x_label";

    /// <summary>
    /// Node name of label of y axis in RtGrafix data document.
    /// </summary>
    public const string SUBNODE_Y_LABEL = "y_label";

    /// <summary>
    /// Node name of tick in x direction in RtGrafix data document.
    /// </summary>
    public const string SUBNODE_X_TICKS = "x_ticks";

    /// <summary>
    /// Node name of tick in y direction in RtGrafix data document.
    /// </summary>
    public const string SUBNODE_Y_TICKS = "y_ticks";

    /// <summary>
    /// Node name of projection line in RtGrafix data document.
    /// </summary>
    public const string SUBNODE_PROJECTION_LINE = "projection_line";

    /// <summary>
    /// Node name of automatically given projection line in RtGrafix data document.
    /// </summary>
    public const string SUBNODE_AUTO_PROJECTION_LINES = "auto_projection_lines";

    /// <summary>
    /// Node name of graph group in RtGrafix data document.
    /// </summary>
    public const string SUBNODE_GRAPH_GROUP = "graph_group";

    /// <summary>
    /// Node name of polyline graph in RtGrafix data document.
    /// </summary>
    public const string SUBNODE_POLYLINE_GRAPH = "polyline_graph";

    /// <summary>
    /// Node name of function graph in RtGrafix data document.
    /// </summary>
    public const string SUBNODE_FUNCTION_GRAPH = "function_graph";

    /// <summary>
    /// Node name of legend in RtGrafix data document.
    /// </summary>
    public const string SUBNODE_LEGEND = "legend";

    /// <summary>
    /// Node name of positive as_diagram in RtGrafix data document.
    /// </summary>
    public const string SUBNODE_POSITIVE = "positive";

    /// <summary>
    /// Node name of negative as_diagram in RtGrafix data document.
    /// </summary>
    public const string SUBNODE_NEGATIVE = "negative";

    /// <summary>
    /// Node name of minimum tops in positive min-max diagram in RtGrafix data document.
    /// </summary>
    public const string SUBNODE_MIN_POSITIVE = "min_positive";

    /// <summary>
    /// Node name of minimum bottoms in negative min-max diagram in RtGrafix data document.
    /// </summary>
    public const string SUBNODE_MIN_NEGATIVE = "min_negative";

    /// <summary>
    /// Node name of maximum tops in positive min-max diagram in RtGrafix data document.
    /// </summary>
    public const string SUBNODE_MAX_POSITIVE = "max_positive";

    /// <summary>
    /// Node name of maximum bottoms in negative min-max diagram in RtGrafix data document.
    /// </summary>
    public const string SUBNODE_MAX_NEGATIVE = "max_negative";

    /// <summary>
    /// Node name of top of merged min_max_diagram in RtGrafix data document.
    /// </summary>
    public const string SUBNODE_TOP = "top";

    /// <summary>
    /// Node name of bottom of merged min_max_diagram in RtGrafix data document.
    /// </summary>
    public const string SUBNODE_BOTTOM = "bottom";

    #endregion component element name

    /// <summary>
    /// Symbol separating XML path of style data.
    /// </summary>
    public const string StyleKeySeparator = "/";

    #region conventional attribute value

    #region regular attribute

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_CONCRETE = "concrete";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_STEEL = "steel";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_TIMBER = "timber";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_REINFORCEMENT = "reinforcement";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_BOXOUT = "boxout";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_REGULAR = "regular";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_BOLD = "bold";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_ITALICS = "italics";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_UNDERLINE = "underline";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_STRIKEOUT = "strikeout";

    /// <summary>
    /// Solid line pattern.
    /// </summary>
    public const string ATTRIBUTEVALUE_SOLID = "solid";

    /// <summary>
    /// Dashed line pattern.
    /// </summary>
    public const string ATTRIBUTEVALUE_DASHED = "dashed";

    /// <summary>
    /// Dotted line pattern.
    /// </summary>
    public const string ATTRIBUTEVALUE_DOTTED = "dotted";

    /// <summary>
    /// Dashed-dotted line pattern.
    /// </summary>
    public const string ATTRIBUTEVALUE_DASHED_DOTTED = "dashed-dotted";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_NORMAL = "normal";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_TANGENTIAL = "tangential";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_FILLET = "fillet";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_OUTLINE = "outline";

    /// <summary>
    /// Simple arrow.
    /// </summary>
    public const string ATTRIBUTEVALUE_SIMPLE = "simple";

    /// <summary>
    /// Arrow.
    /// </summary>
    public const string ATTRIBUTEVALUE_ARROW = "arrow";

    /// <summary>
    /// Scaling of arrow.
    /// </summary>
    public const string ATTRIBUTE_ARROW_SCALING = "scaling";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_ELEVATION = "elevation";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_COMP = "comp";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_RESU = "resu";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_LOCAL = "local";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_GLOBAL = "global";

    /// <summary>
    /// Attribute value of a fixed arrow.
    /// </summary>
    public const string ATTRIBUTEVALUE_PROJECTED = "projected";

    /// <summary>
    /// Attribute value of a fixed arrow.
    /// </summary>
    public const string ATTRIBUTEVALUE_TAGBANDCIRCLE = "circle";

    /// <summary>
    /// Attribute value of a fixed arrow.
    /// </summary>
    public const string ATTRIBUTEVALUE_TAGBANDSQUARE = "square";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_POSITIVE = "+";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_NEGATIVE = "-";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_PI = "Pi";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_I = "i";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_IXY = "i(x,y)";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_FIX = "fix";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_SELECT = "select";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_AUTO = "auto";

    /// <summary>
    /// Attribute value of the base shape with all the default style settings.
    /// </summary>
    public const string ATTRIBUTEVALUE_DEFAULTSTYLE = "defaultstyle";

    /// <summary>
    /// Attribute value of a base shape with some default style settings changed by its function.
    /// </summary>
    public const string ATTRIBUTEVALUE_SPECIALSTYLEPOLYGON = "specialstylepolygon";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_STYLEPOINTLOAD = "stylepointload";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_DIAMOND = "diamond";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_SQUARE = "square";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_CIRCLE = "circle";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_TRIANGLE = "triangle";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_REVERSETRIANGLE = "reversetriangle";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_PLUS = "plus";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_CROSS = "cross";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_STAR = "star";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_NONE = "none";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_LEFT = "left";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_RIGHT = "right";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_ABSOLUTE = "absolute";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_RELATIVE = "relative";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_TRUE = "true";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_FALSE = "false";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_INNER = "inner";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_FIXED = "fixed";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_MCM = "mcm";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_MMM = "mmm";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_MM = "mm";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_DIAGONAL = "diagonal";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_PARQUET = "parquet";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_ZIGZAG = "zigzag";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_WORLD = "world";

    /// <summary>
    /// A conventional attribute value.
    /// </summary>
    public const string ATTRIBUTEVALUE_DIAGRAM = "diagram";

    #endregion regular attribute

    #region global attribute

    /// <summary>
    /// Node name of attributes in RtGrafix data document.
    /// </summary>
    public const string NODE_ATTRIBUTES = "attributes";

    /// <summary>
    /// Node name of primitives in RtGrafix data document.
    /// </summary>
    public const string NODE_PRIMITIVES = "primitives";

    /// <summary>
    /// Node name of styles in RtGrafix data document.
    /// </summary>
    public const string NODE_STYLES = "styles";

    /// <summary>
    /// Node name of comment in RtGrafix data document.
    /// </summary>
    public const string NODE_COMMENT = "#comment";

    /// <summary>
    /// Node name of diagrams in RtGrafix data document.
    /// </summary>
    public const string NODE_DIAGRAMS = "diagrams";

    /// <summary>
    /// Node name of shapes in RtGrafix data document.
    /// </summary>
    public const string NODE_SHAPES = "shapes";

    /// <summary>
    /// Node name of texts in RtGrafix data document.
    /// </summary>
    public const string NODE_TEXTS = "texts";

    /// <summary>
    /// Node name of text in RtGrafix data document.
    /// </summary>
    public const string NODE_TEXT = "text";

    /// <summary>
    /// Node name of arrows in RtGrafix data document.
    /// </summary>
    public const string NODE_ARROWS = "arrows";

    /// <summary>
    /// Node name of beams in RtGrafix data document.
    /// </summary>
    public const string NODE_BEAMS = "beams";

    /// <summary>
    /// Node name of support reactions in RtGrafix data document.
    /// </summary>
    public const string NODE_SUPPORT_REACTIONS = "support_reactions";

    /// <summary>
    /// Node name of point loads in RtGrafix data document.
    /// </summary>
    public const string NODE_POINT_LOADS = "point_loads";

    /// <summary>
    /// Node name of supports in RtGrafix data document.
    /// </summary>
    public const string NODE_SUPPORTS = "supports";

    /// <summary>
    /// Node name of dimensions in RtGrafix data document.
    /// </summary>
    public const string NODE_DIMENSION = "dimension";

    /// <summary>
    /// Node name of style in RtGrafix data document.
    /// </summary>
    public const string NODE_STYLE = "style";

    /// <summary>
    /// Grout_type attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_GROUT = "grout";

    /// <summary>
    /// Excess_type attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_EXCESS = "excess";

    /// <summary>
    /// Flange_type attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_FLANGE = "flange";

    /// <summary>
    /// Web_type attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_WEB = "web";

    /// <summary>
    /// Sines_per_unit attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_SINES_PER_UNIT = "sines_per_unit";

    /// <summary>
    /// Bodywidth attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_BODYWIDTH = "bodywidth";

    /// <summary>
    /// Length attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_LENGTH = "length";

    /// <summary>
    /// Force attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_FORCE = "force";

    /// <summary>
    /// Name attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_NAME = "name";

    /// <summary>
    /// Width attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_WIDTH = "width";

    /// <summary>
    /// Height attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_HEIGHT = "height";

    /// <summary>
    /// Tag height attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_TAGHEIGHT = "tagheight";

    /// <summary>
    /// Startangle attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_START_ANGLE = "start_angle";

    /// <summary>
    /// Endangle attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_END_ANGLE = "end_angle";

    /// <summary>
    /// Scale attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_SCALE = "scale";

    /// <summary>
    /// Thick attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_THICK = "thick";

    /// <summary>
    /// Pattern attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_PATTERN = "pattern";

    /// <summary>
    /// Hatch_length attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_HATCH_LENGTH = "hatch_length";

    /// <summary>
    /// Hatch pattern attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_HATCHPATTERN = "hatch_pattern";

    /// <summary>
    /// Hatch distance attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_HATCHDISTANCE = "hatch_distance";

    /// <summary>
    /// Hatch angle attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_HATCHANGLE = "hatch_angle";

    /// <summary>
    /// Hatch thickness attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_HATCHTHICKNESS = "hatch_thickness";

    /// <summary>
    /// Hatch color attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_HATCHCOLOR = "hatch_color";

    /// <summary>
    /// Numbering attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_NUMBERING = "numbering";

    /// <summary>
    /// Vertexnumber attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_VERTEXNUMBER = "vertexnumber";

    /// <summary>
    /// Stroke attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_STROKE = "stroke";

    /// <summary>
    /// Fill attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_FILL = "fill";

    /// <summary>
    /// Plate attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_PLATE = "plate";

    /// <summary>
    /// Platecolor attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_PLATECOLOR = "platecolor";

    /// <summary>
    /// Transform attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_TRANSFORM = "transform";

    /// <summary>
    /// Start attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_START = "start";

    /// <summary>
    /// End attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_END = "end";

    /// <summary>
    /// Head attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_HEAD = "head";

    /// <summary>
    /// Points attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_POINTS = "points";

    /// <summary>
    /// Symbol position attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_SYMBOL_POS = "symbol_pos";

    /// <summary>
    /// Cap type name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_CAP = "cap";

    /// <summary>
    /// Capcolor attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_CAPCOLOR = "capcolor";

    /// <summary>
    /// Capangle attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_CAPANGLE = "capangle";

    /// <summary>
    /// Point attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_POINT = "point";

    /// <summary>
    /// Fillets attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_FILLETS = "fillets";

    /// <summary>
    /// Shape_type attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_SHAPE = "shape";

    /// <summary>
    /// Position attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_POS = "pos";

    /// <summary>
    /// Direction attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_DIR = "dir";

    /// <summary>
    /// Degree of freedom attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_DOF = "dof";

    /// <summary>
    /// Fx attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_FX = "fx";

    /// <summary>
    /// Fy attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_FY = "fy";

    /// <summary>
    /// Mx attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_MX = "mx";

    /// <summary>
    /// My attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_MY = "my";

    /// <summary>
    /// Mz attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_MZ = "mz";

    /// <summary>
    /// Color attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_COLOR = "color";

    /// <summary>
    /// Type attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_TYPE = "type";

    /// <summary>
    /// Type attribute name of phreatic line in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_PHREATICTYPE = "phreatictype";

    /// <summary>
    /// Force type attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_FORCETYPE = "forcetype";

    /// <summary>
    /// Type attribute name of Anchor in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_ANCHORTYPE = "anchortype";

    /// <summary>
    /// Type attribute name of strut in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_STRUTTYPE = "struttype";

    /// <summary>
    /// Type attribute name of tag in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_TAGTYPE = "tagtype";

    /// <summary>
    /// Arrows attribute name of DisplayArea in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_ARROWS = "arrows";

    /// <summary>
    /// Arrow type attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_ARROW_TYPE = "arrow_type";

    /// <summary>
    /// Arrowhead type attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_ARROWHEADTYPE = "arrowheadtype";

    /// <summary>
    /// Load arrow type attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_LOADARROW_TYPE = "loadarrow_type";

    /// <summary>
    /// Numdigits attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_NUM_DIGITS = "numDigits";

    /// <summary>
    /// NumFormat attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_NUM_FORMAT = "numFormat";

    /// <summary>
    /// numPrec attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_NUM_PREC = "numPrec";

    /// <summary>
    /// Offset attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_OFFSET = "offset";

    /// <summary>
    /// Alignment attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_ALIGN = "align";

    /// <summary>
    /// Style attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_STYLE = "style";

    /// <summary>
    /// Angle attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_ANGLE = "angle";

    /// <summary>
    /// Font attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_FONT = "font";

    /// <summary>
    /// Text size attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_SIZE = "size";

    /// <summary>
    /// Center attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_CENTER = "center";

    /// <summary>
    /// Rx attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_RX = "rx";

    /// <summary>
    /// Ry attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_RY = "ry";

    /// <summary>
    /// Radius attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_RADIUS = "radius";

    /// <summary>
    /// Y attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_Y = "y";

    /// <summary>
    /// Delta attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_DELTA = "delta";

    /// <summary>
    /// Deltasize attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_DELTASIZE = "deltasize";

    /// <summary>
    /// Values attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_VALUES = "values";

    /// <summary>
    /// Tags attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_TAGS = "tags";

    /// <summary>
    /// Tag attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_TAG = "tag";

    /// <summary>
    /// Tag_zero attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_TAGZERO = "tag_zero";

    /// <summary>
    /// Tag_relax attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_TAGRELAX = "tag_relax";

    /// <summary>
    /// Tagnames attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_TAGNAMES = "tagnames";

    /// <summary>
    /// Tagband attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_TAGBAND = "tagband";

    /// <summary>
    /// Tagangle attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_TAGANGLE = "tagangle";

    /// <summary>
    /// Text size attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_TEXTSIZE = "textsize";

    /// <summary>
    /// Text style attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_TEXTSTYLE = "textstyle";

    /// <summary>
    /// Textcolor attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_TEXTCOLOR = "textcolor";

    /// <summary>
    /// Transparency attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_TRANSPARENCY = "transparency";

    /// <summary>
    /// Number of arrows attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_NUMBER_OF_ARROWS = "number_of_arrows";

    /// <summary>
    /// ArrowsNumber attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_ARROWSNUMBER = "arrowsnumber";

    /// <summary>
    /// H1 attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_H1 = "h1";

    /// <summary>
    /// H2 attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_H2 = "h2";

    /// <summary>
    /// off1 attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_OFF1 = "off1";

    /// <summary>
    /// off2 attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_OFF2 = "off2";

    /// <summary>
    /// jut1 attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_JUT1 = "jut1";

    /// <summary>
    /// jut2 attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_JUT2 = "jut2";

    /// <summary>
    /// factor attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_FACTOR = "factor";

    /// <summary>
    /// possible factors attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_POSSIBLE_FACTORS = "possible_factors";

    /// <summary>
    /// Symbol_type attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_SYMBOL = "symbol";

    /// <summary>
    /// Edgenumber attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_EDGENUMBER = "edgenumber";

    /// <summary>
    /// Label part valid range attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_ENDLOCATION = "endlocation";

    /// <summary>
    /// Scaling relation attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_SCALERELATION = "scalerelation";

    /// <summary>
    /// Format attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_FORMAT = "format";

    /// <summary>
    /// Margin attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_MARGIN = "margin";

    /// <summary>
    /// Title attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_TITLE = "title";

    /// <summary>
    /// Reverse attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_REVERSE = "reverse";

    /// <summary>
    /// Invert attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_INVERT = "invert";

    /// <summary>
    /// Samplelength attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_SAMPLELENGTH = "samplelength";

    /// <summary>
    /// Padding attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_PADDING = "padding";

    /// <summary>
    /// Slope attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_SLOPE = "slope";

    /// <summary>
    /// Location attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_LOCATION = "location";

    /// <summary>
    /// Latex attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_LATEX = "latex";

    /// <summary>
    /// Shift attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_SHIFT = "shift";

    /// <summary>
    /// MergeMinRepetition attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_MERGEMINREPETITION = "merge_min_repetition";

    /// <summary>
    /// MergeIncludes attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_MERGEINCLUDES = "merge_includes";

    /// <summary>
    /// MergeExcludes attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_MERGEEXCLUDES = "merge_excludes";

    /// <summary>
    /// Is_segment attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_ISSEGMENT = "is_segment";

    /// <summary>
    /// Aside attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_ASIDE = "aside";

    /// <summary>
    /// Function attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_FUNCTION = "function";

    /// <summary>
    /// Samples attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_SAMPLES = "samples";

    /// <summary>
    /// Increment attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_INCREMENT = "increment";

    /// <summary>
    /// Placement attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_PLACEMENT = "placement";

    /// <summary>
    /// Height of arrowhead attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_ARROW_HEIGHT = "arrow_height";

    /// <summary>
    /// x offset of arrow attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_ARROW_OFFSET = "arrow_offset";

    /// <summary>
    /// X range of label attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_RANGE_X = "range_x";

    /// <summary>
    /// Y range of label attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_RANGE_Y = "range_y";

    /// <summary>
    /// Lowertag attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_LOWERTAG = "lowertag";

    /// <summary>
    /// Has arrow attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_HAS_ARROW = "has_arrow";

    /// <summary>
    /// Min_Width attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_MINWIDTH = "min_width";

    /// <summary>
    /// Max_Width attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_MAXWIDTH = "max_width";

    /// <summary>
    /// ColumnSpan attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_COLUMNSPAN = "column_span";

    /// <summary>
    /// RowSpan attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_ROWSPAN = "row_span";

    /// <summary>
    /// MinColumnWidths attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_MINCOLUMNWIDTHS = "min_column_widths";

    /// <summary>
    /// MinRowHeight attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_MINROWHEIGHT = "min_height";

    /// <summary>
    /// ColumnPaddings attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_COLUMNPADDINGS = "column_paddings";

    /// <summary>
    /// Background attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_BACKGROUND = "background";

    /// <summary>
    /// Border stroke attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_BORDERSTROKE = "border_stroke";

    /// <summary>
    /// Border thick attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_BORDERTHICK = "border_thick";

    /// <summary>
    /// Border pattern attribute name in RtGrafix data document.
    /// </summary>
    public const string ATTRIBUTE_BORDERPATTERN = "border_pattern";

    #endregion global attribute

    #endregion conventional attribute value

    #region attribute value string format

    /// <summary>
    /// Point string format.
    /// </summary>
    public const char SEPARATOR_POINT = ',';

    /// <summary>
    /// Vector string format.
    /// </summary>
    public const char SEPARATOR_VECTOR = ',';

    /// <summary>
    /// Rectangle string format.
    /// </summary>
    public const char SEPARATOR_RECTANGLE = ',';

    /// <summary>
    /// Color string format.
    /// </summary>
    public const char SEPARATOR_COLOR = ' ';

    /// <summary>
    /// Spacemark string format.
    /// </summary>
    public const char SEPARATOR_SPACEMARK = ' ';

    /// <summary>
    /// Each item in a NumPrecList is seperated by a SEPARATOR_NUMPREC.
    /// </summary>
    public const char SEPARATOR_NUMPREC = ';';

    /// <summary>
    /// The precision information and its corresponding threshold in a single item of a NumPrecList is seperated by a
    /// SEPARATOR_NUMPREC_THRESHOLD.
    /// </summary>
    public const char SEPARATOR_NUMPREC_THRESHOLD = ':';

    /// <summary>
    /// Separator between strings in a string list.
    /// </summary>
    public const char SEPARATOR_STRINGSEQUENCE = ',';

    /// <summary>
    /// Escape character for string list.
    /// </summary>
    public const char ESCAPE_STRINGSEQUENCE = '`';

    #endregion attribute value string format

    #region transformation functions in string format

    /// <summary>
    /// Transformation function of translation in Transform.
    /// </summary>
    public const string TRANSLATE = "translate";

    /// <summary>
    /// Transformation function of rotation in Transform.
    /// </summary>
    public const string ROTATE = "rotate";

    /// <summary>
    /// Transformation function of scaling in Transform.
    /// </summary>
    public const string SCALE = "scale";

    /// <summary>
    /// Transformation function of matrix transform in Transform.
    /// </summary>
    public const string MATRIX = "matrix";

    /// <summary>
    /// Left parenthesis in Transform.
    /// </summary>
    public const string LEFT_PARENTHESIS = "(";

    /// <summary>
    /// Right parenthesis in Transform.
    /// </summary>
    public const string RIGHT_PARENTHESIS = ")";

    /// <summary>
    /// Transformation function of comma in Transform.
    /// </summary>
    public const char COMMA = ',';

    #endregion transformation functions in string format

    #region ArrowType conventional constant values

    /// <summary>
    /// Single_Arrow in RtGrafix data file.
    /// </summary>
    public const string ARROWTYPE_SINGLEARROW = "singlearrow";

    /// <summary>
    /// Double_Arrow in RtGrafix data file.
    /// </summary>
    public const string ARROWTYPE_DOUBLEARROW = "doublearrow";

    /// <summary>
    /// TwoHead_Arrow in RtGrafix data file.
    /// </summary>
    public const string ARROWTYPE_TWOHEADARROW = "twoheadarrow";

    /// <summary>
    /// HollowArrow in RtGrafix data file.
    /// </summary>
    public const string ARROWTYPE_HOLLOWARROW = "hollowarrow";

    /// <summary>
    /// TwoHeadHollow_Arrow in RtGrafix data file.
    /// </summary>
    public const string ARROWTYPE_TWOHEADHOLLOWARROW = "twoheadhollowarrow";

    /// <summary>
    /// OpenArrow in RtGrafix data file.
    /// </summary>
    public const string ARROWTYPE_OPENARROW = "openarrow";

    #endregion ArrowType conventional constant values

    #region LengthUnit conventional constant values

    /// <summary>
    /// Millimeter in RtGrafix data file.
    /// </summary>
    public const string LENGTHUNIT_MM = "mm";

    /// <summary>
    /// Centimeter in RtGrafix data file.
    /// </summary>
    public const string LENGTHUNIT_CM = "cm";

    /// <summary>
    /// Meter in RtGrafix data file.
    /// </summary>
    public const string LENGTHUNIT_M = "m";

    /// <summary>
    /// Kilometer in RtGrafix data file.
    /// </summary>
    public const string LENGTHUNIT_KM = "km";

    #endregion LengthUnit conventional constant values

    #region ForceUnit conventional constant values

    /// <summary>
    /// Newton in RtGrafix data file.
    /// </summary>
    public const string ForceUnit_Newton = "N";

    /// <summary>
    /// KiloNewton in RtGrafix data file.
    /// </summary>
    public const string ForceUnit_KiloNewton = "kN";

    /// <summary>
    /// MegaNewton in RtGrafix data file.
    /// </summary>
    public const string ForceUnit_MegaNewton = "MN";

    #endregion ForceUnit conventional constant values

    #region AlignmentPair

    /// <summary>
    /// Left as a character in an AlignmentPair.
    /// </summary>
    public const char AlignmentLeft = 'l';

    /// <summary>
    /// Centre as a character in an AlignmentPair.
    /// </summary>
    public const char AlignmentCentre = 'c';

    /// <summary>
    /// Right as a character in an AlignmentPair.
    /// </summary>
    public const char AlignmentRight = 'r';

    /// <summary>
    /// Top as a character in an AlignmentPair.
    /// </summary>
    public const char AlignmentTop = 't';

    /// <summary>
    /// Bottom as a character in an AlignmentPair.
    /// </summary>
    public const char AlignmentBottom = 'b';

    /// <summary>
    /// Type of the axis.
    /// </summary>
    public const char GridTypeX = 'x';

    /// <summary>
    /// Type of the axis.
    /// </summary>
    public const char GridTypeY = 'y';

    /// <summary>
    /// Left with left top corner alignment pair in RtGrafix data file.
    /// </summary>
    public static readonly string AlignmentLeftTop = "" + AlignmentLeft + AlignmentTop;

    /// <summary>
    /// Left with left centre alignment pair in RtGrafix data file.
    /// </summary>
    public static readonly string AlignmentLeftCentre = "" + AlignmentLeft + AlignmentCentre;

    /// <summary>
    /// Left with left bottom corner alignment pair in RtGrafix data file
    /// </summary>
    public static readonly string AlignmentLeftBottom = "" + AlignmentLeft + AlignmentBottom;

    /// <summary>
    /// Centre with centre top alignment pair in RtGrafix data file.
    /// </summary>
    public static readonly string AlignmentCentreTop = "" + AlignmentCentre + AlignmentTop;

    /// <summary>
    /// Centre with centre centre alignment pair in RtGrafix data file.
    /// </summary>
    public static readonly string AlignmentCentreCentre = "" + AlignmentCentre + AlignmentCentre;

    /// <summary>
    /// Centre with centre bottom alignment pair in RtGrafix data file.
    /// </summary>
    public static readonly string AlignmentCentreBottom = "" + AlignmentCentre + AlignmentBottom;

    /// <summary>
    /// Right with right top corner alignment pair in RtGrafix data file.
    /// </summary>
    public static readonly string AlignmentRightTop = "" + AlignmentRight + AlignmentTop;

    /// <summary>
    /// Right with right centre alignment pair in RtGrafix data file.
    /// </summary>
    public static readonly string AlignmentRightCentre = "" + AlignmentRight + AlignmentCentre;

    /// <summary>
    /// Right with right bottom corner alignment pair in RtGrafix data file.
    /// </summary>
    public static readonly string AlignmentRightBottom = "" + AlignmentRight + AlignmentBottom;

    #endregion AlignmentPair

    #region NumPrecType

    /// <summary>
    /// Type of fixed point notation in numPrec.
    /// </summary>
    public static readonly string NUMPRECTYPE_FIX = "fix";

    /// <summary>
    /// Type of scientific notation in numPrec.
    /// </summary>
    public static readonly string NUMPRECTYPE_SCI = "sci";

    #endregion NumPrecType

    #region AutoProjection

    /// <summary>
    /// Location in string format in RtGrafix data file.
    /// </summary>
    public static readonly string AutoProjectionLocation_Ends = "ends";

    /// <summary>
    /// Location in string format in RtGrafix data file.
    /// </summary>
    public static readonly string AutoProjectionLocation_Dcon = "dcon";

    /// <summary>
    /// Location in string format in RtGrafix data file.
    /// </summary>
    public static readonly string AutoProjectionLocation_Extr = "extr";

    /// <summary>
    /// Location in string format in RtGrafix data file.
    /// </summary>
    public static readonly string AutoProjectionLocation_All = "all";

    #endregion AutoProjection

    #region AsideType

    /// <summary>
    /// Aside value in string format in RtGrafix data file.
    /// </summary>
    public const string AsideTypeFalse = "false";

    /// <summary>
    /// Aside value in string format in RtGrafix data file.
    /// </summary>
    public const string AsideTypeTrue = "true";

    /// <summary>
    /// Aside value in string format in RtGrafix data file.
    /// </summary>
    public const string AsideTypeRight = "right";

    /// <summary>
    /// Aside value in string format in RtGrafix data file.
    /// </summary>
    public const string AsideTypeLeft = "left";

    #endregion AsideType

    /// <summary>
    /// Type of tick.
    /// </summary>
    public const string TICKTYPE_AXIS = "axis";

    /// <summary>
    /// Type of tick.
    /// </summary>
    public const string TICKTYPE_BORDER = "border";

    /// <summary>
    /// Placement of tick.
    /// </summary>
    public const string TICKPLACEMENT_IN = "in";

    /// <summary>
    /// Placement of tick.
    /// </summary>
    public const string TICKPLACEMENT_OUT = "out";

    /// <summary>
    /// Placement of tick.
    /// </summary>
    public const string TICKPLACEMENT_MID = "mid";

    #region Defaults

    /// <summary>
    /// The default Name of shape or drawing element.
    /// </summary>
    public static readonly string DefaultAttributeName = "defaultstyle";

    /// <summary>
    /// The default Pattern of shape or drawing element.
    /// </summary>
    public static readonly string DefaultAttributePattern = "solid";

    /// <summary>
    /// The default VertexNumber of shape or drawing element.
    /// </summary>
    public static readonly string DefaultAttributeVertexnumber = "Pi";

    /// <summary>
    /// The default Stroke of shape or drawing element.
    /// </summary>
    public static readonly string DefaultAttributeStroke = "0 0 0";

    /// <summary>
    /// The default TagType of shape or drawing element.
    /// </summary>
    public static readonly string DefaultAttributeTagtype = "italics";

    /// <summary>
    /// The default LoadArrowType of shape or drawing element.
    /// </summary>
    public static readonly string DefaultAttributeLoadarrow_type = "singlearrow";

    /// <summary>
    /// The default Font of shape or drawing element.
    /// </summary>
    public static readonly string DefaultAttributeFont = "Arial";

    /// <summary>
    /// The default Transparency of shape or drawing element.
    /// </summary>
    public static readonly string DefaultAttributeTransparency = "0.0";

    /// <summary>
    /// The default Alignment of shape or drawing element.
    /// </summary>
    public static readonly string DefaultAttributeAlign = AlignmentLeftBottom;

    /// <summary>
    /// The default Thick of shape or drawing element.
    /// </summary>
    public static readonly string DefaultAttributeThick = "0.3";

    /// <summary>
    /// The default HatchLength of shape or drawing element.
    /// </summary>
    public static readonly string DefaultAttributeHatch_length = "1.0";

    /// <summary>
    /// The default PhreaticLineType of shape or drawing element.
    /// </summary>
    public static readonly string DefaultAttributePhreatictype = "dashed";

    /// <summary>
    /// The default TextSize of shape or drawing element.
    /// </summary>
    public static readonly string DefaultAttributeTextsize = "4.0";

    /// <summary>
    /// The default TextStyle of shape or drawing element.
    /// </summary>
    public static readonly string DefaultAttributeTextstyle = "regular";

    /// <summary>
    /// The default Offset of shape or drawing element.
    /// </summary>
    public static readonly string DefaultAttributeOffset = "1.0";

    /// <summary>
    /// The default SinesPerUnit of shape or drawing element.
    /// </summary>
    public static readonly string DefaultAttributeSines_per_unit = "1.0";

    /// <summary>
    /// The default EdgeNumber of shape or drawing element.
    /// </summary>
    public static readonly string DefaultAttributeEdgenumber = "false";

    /// <summary>
    /// The default ArrowsNumber of shape or drawing element.
    /// </summary>
    public static readonly string DefaultAttributeArrowsnumber = "5";

    /// <summary>
    /// The default Deltasize of shape or drawing element.
    /// </summary>
    public static readonly string DefaultAttributeDeltasize = "1.0";

    /// <summary>
    /// The default TextColor of shape or drawing element.
    /// </summary>
    public static readonly string DefaultAttributeTextcolor = "0 0 0";

    /// <summary>
    /// The default CapColor of shape or drawing element.
    /// </summary>
    public static readonly string DefaultAttributeCapcolor = "0 255 0";

    /// <summary>
    /// The default TagHeight of shape or drawing element.
    /// </summary>
    public static readonly string DefaultAttributeTagheight = "1.0";

    /// <summary>
    /// The default Fill of shape or drawing element.
    /// </summary>
    public static readonly string DefaultAttributeFill = "255 255 255";

    /// <summary>
    /// The default PlateColor of shape or drawing element.
    /// </summary>
    public static readonly string DefaultAttributePlatecolor = "255 255 0";

    /// <summary>
    /// The default ArrowType of shape or drawing element.
    /// </summary>
    public static readonly string DefaultAttributeArrowheadtype = "singlearrow";

    /// <summary>
    /// The default SymbolType of shape or drawing element.
    /// </summary>
    public static readonly string DefaultAttributeSymbol = "none";

    /// <summary>
    /// The default Size of shape or drawing element.
    /// </summary>
    public static readonly string DefaultAttributeSize = "1.0";

    /// <summary>
    /// The default Margin of shape or drawing element.
    /// </summary>
    public static readonly string DefaultAttributeMargin = "0.0";

    /// <summary>
    /// Group defaults for avoiding name clashes and enabling IntelliSense support.
    /// </summary>
    public struct Defaults {
      /// <summary>
      /// The default Pattern of shape or drawing element.
      /// </summary>
      public static readonly DashType Pattern = Casts.StringToLineStyle(DefaultAttributePattern);

      /// <summary>
      /// The default VertexNumberFormat of shape or drawing element.
      /// </summary>
      public static readonly string VertexNumberFormat = Casts.StringToVertexNumberFormat(DefaultAttributeVertexnumber);

      /// <summary>
      /// The default Stroke of shape or drawing element.
      /// </summary>
      public static readonly Color Stroke = Casts.StringToRgbColor(DefaultAttributeStroke);

      /// <summary>
      /// The default TagType of shape or drawing element.
      /// </summary>
      public static readonly DimensionType TagType = Casts.StringToDimensionType(DefaultAttributeTagtype);

      /// <summary>
      /// The default LoadArrowType of shape or drawing element.
      /// </summary>
      public static readonly ArrowType LoadArrowType = Casts.StringToArrowType(DefaultAttributeLoadarrow_type);

      /// <summary>
      /// The default Font of shape or drawing element.
      /// </summary>
      public static readonly string Font = DefaultAttributeFont;

      /// <summary>
      /// The default Transparency of shape or drawing element.
      /// </summary>
      public static readonly double Transparency = Casts.StringToDouble(DefaultAttributeTransparency);

      /// <summary>
      /// The default Alignment of shape or drawing element.
      /// </summary>
      public static readonly Alignment Align = Casts.StringToAlignment(DefaultAttributeAlign);

      /// <summary>
      /// The default Thick of shape or drawing element.
      /// </summary>
      public static readonly double Thick = Casts.StringToDouble(DefaultAttributeThick);

      /// <summary>
      /// The default HatchLength of shape or drawing element.
      /// </summary>
      public static readonly double HatchLength = Casts.StringToDouble(DefaultAttributeHatch_length);

      /// <summary>
      /// The default PhreaticLineType of shape or drawing element.
      /// </summary>
      public static readonly PhreaticLineType PhreaticLineType = Casts.StringToPhreaticLineType(DefaultAttributePhreatictype);

      /// <summary>
      /// The default TextSize of shape or drawing element.
      /// </summary>
      public static readonly double TextSize = Casts.StringToDouble(DefaultAttributeTextsize);

      /// <summary>
      /// The default TextStyle of shape or drawing element.
      /// </summary>
      public static readonly TextStyle TextStyle = Casts.StringToTextStyle(DefaultAttributeTextstyle);

      /// <summary>
      /// The default Offset of shape or drawing element.
      /// </summary>
      public static readonly double Offset = Casts.StringToDouble(DefaultAttributeOffset);

      /// <summary>
      /// The default SinesPerUnit of shape or drawing element.
      /// </summary>
      public static readonly double SinesPerUnit = Casts.StringToDouble(DefaultAttributeSines_per_unit);

      /// <summary>
      /// The default EdgeNumber of shape or drawing element.
      /// </summary>
      public static readonly bool EdgeNumber = Convert.ToBoolean(DefaultAttributeEdgenumber);

      /// <summary>
      /// The default ArrowsNumber of shape or drawing element.
      /// </summary>
      public static readonly int ArrowsNumber = Casts.StringToInteger(DefaultAttributeArrowsnumber);

      /// <summary>
      /// The default Deltasize of shape or drawing element.
      /// </summary>
      public static readonly double Deltasize = Casts.StringToDouble(DefaultAttributeDeltasize);

      /// <summary>
      /// The default TextColor of shape or drawing element.
      /// </summary>
      public static readonly Color TextColor = Casts.StringToRgbColor(DefaultAttributeTextcolor);

      /// <summary>
      /// The default CapColor of shape or drawing element.
      /// </summary>
      public static readonly Color CapColor = Casts.StringToRgbColor(DefaultAttributeCapcolor);

      /// <summary>
      /// The default TagHeight of shape or drawing element.
      /// </summary>
      public static readonly double TagHeight = Casts.StringToDouble(DefaultAttributeTagheight);

      /// <summary>
      /// The default Fill of shape or drawing element.
      /// </summary>
      public static readonly Color Fill = Casts.StringToRgbColor(DefaultAttributeFill);

      /// <summary>
      /// The default PlateColor of shape or drawing element.
      /// </summary>
      public static readonly Color PlateColor = Casts.StringToRgbColor(DefaultAttributePlatecolor);

      /// <summary>
      /// The default ArrowType of shape or drawing element.
      /// </summary>
      public static readonly ArrowType ArrowType = Casts.StringToArrowType(DefaultAttributeArrowheadtype);

      /// <summary>
      /// The default SymbolType of shape or drawing element.
      /// </summary>
      public static readonly SymbolType Symbol = Casts.StringToSymbolType(DefaultAttributeSymbol);

      /// <summary>
      /// The default Size of shape or drawing element.
      /// </summary>
      public static readonly double Size = Casts.StringToDouble(DefaultAttributeSize);

      /// <summary>
      /// The default Margin of shape or drawing element.
      /// </summary>
      public static readonly Thickness Margin = Casts.StringToThickness(DefaultAttributeMargin);
    }

    #endregion Defaults

    /// <summary>
    /// Left triangle symbol character for Tangential arrows or Single arrows.
    /// </summary>
    public const char RTXA_TEXT_SYMBOL_SPECIALCHARACTER = '@';
    /// <summary>
    /// Represents hex digit for char.
    /// </summary>
    public const char RTXA_TEXT_SYMBOL_UNICODE = 'u';
    /// <summary>
    /// Symbol for superscript and subscript.
    /// </summary>
    public const char RTXA_TEXT_SYMBOL_SUBSET = '#';

    /// <summary>
    /// Begin subset.
    /// </summary>
    public const char RTXA_TEXT_SYMBOL_SUBSET_BEGIN = '{';

    /// <summary>
    /// End subset.
    /// </summary>
    public const char RTXA_TEXT_SYMBOL_SUBSET_END = '}';

    /// <summary>
    /// Subscript symbol.
    /// </summary>
    public const char RTXA_TEXT_SYMBOL_SUBSET_SUBSCRIPT = '_';

    /// <summary>
    /// Superscript symbol.
    /// </summary>
    public const char RTXA_TEXT_SYMBOL_SUBSET_SUPERSCRIPT = '^';

    /// <summary>
    /// Defines the checking rules.
    /// </summary>
    public const string DEBUGINFO_INVALIDATTRIBUTE = "Some attribute(s) invalid";

    /// <summary>
    /// Defines the checking rules.
    /// </summary>
    public const string DEBUGINFO_INVALIDVALUE = "The value of an attribute is invalid";

    /// <summary>
    /// The degree number of a summit angle.
    /// </summary>
    public const double ANGLE_DEGREE_OF_PI = 180.0;

    /// <summary>
    /// The degree number of a round circle.
    /// </summary>
    public const double ANGLE_DEGREE_OF_2PI = 360.0;

    /// <summary>
    /// The coefficient used for converting measurements to millimeter.
    /// </summary>
    public const double MTOMILLIMETER = 1000.0;

    /// <summary>
    /// The coefficient used for converting measurements to millimeter.
    /// </summary>
    public const double CMTOMILLIMETER = 10.0;

    /// <summary>
    /// The coefficient used for converting measurements to millimeter.
    /// </summary>
    public const double MMTOMILLIMETER = 1.0;

    /// <summary>
    /// The nodes defined in this app.
    /// </summary>
    public static readonly SortedSet<string> SubNodeNames = new SortedSet<string>() {
      SUBNODE_GRAPH_GROUP,
      SUBNODE_POLYLINE_GRAPH,

      SUBNODE_PROJECTION_LINE,
      SUBNODE_AUTO_PROJECTION_LINES,

      SUBNODE_POSITIVE,
      SUBNODE_NEGATIVE,

      SUBNODE_MIN_POSITIVE,
      SUBNODE_MIN_NEGATIVE,
      SUBNODE_MAX_POSITIVE,
      SUBNODE_MAX_NEGATIVE,

      SUBNODE_TOP,
      SUBNODE_BOTTOM,

      SUBNODE_BORDER,
      SUBNODE_X_AXIS,
      SUBNODE_Y_AXIS,
      SUBNODE_X_LABEL,
      SUBNODE_Y_LABEL,
      SUBNODE_X_TICKS,
      SUBNODE_Y_TICKS,
      SUBNODE_GRID,

      SUBNODE_LEGEND,
    };

    #endregion constant values
  }
}
