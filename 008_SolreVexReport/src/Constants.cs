/*
 * Collects the fixed names and numbers the report program shares: command-line switches, file
 * extensions, and XML element and attribute names for the layout, user-modification, page-master
 * and meta-layout files. It also holds XAML element names and style keys, unit conversion factors,
 * default style values, DOCX identifiers, and registry and settings value names. Nearly everything
 * is a const or a static readonly field on one static class, with the switches in a nested class.
 * There is no state to set up and no call order, except that static readonly initializers run top
 * to bottom in the type initializer. A few values are built from others, and one property joins a
 * private name with an installed suite version on each read. Many strings in different regions
 * must stay equal, such as placeholder paths that spell out element names defined elsewhere.
 */
namespace SolreVex.Report {
	using DocumentFormat.OpenXml.Wordprocessing;
	using SolreVex.Utensils;
	using System;
	using System.Globalization;
	using System.Windows.Controls;
	using Wpf = System.Windows;

	/// <summary>
	/// A public const is copied into every assembly that compiles against it, so changing one only
	/// takes effect there after a rebuild. A static readonly field is read at run time instead.
	/// </summary>
	static public class Constants {
		/// <summary>
		/// Switch names are held without any leading dash or slash, so whatever parses the command
		/// line must strip that marker before comparing against these values.
		/// </summary>
		public static class Arguments {
			public const string Help = "?";
			public const string Quiet = "q";
			public const string IsNotHighlighting = "IsNotHighlighting";
			/// <summary>
			/// IsFixed has the same text as RTXA_RTREPORT_ISFIXED and RTML_RESULTDATA_ISFIXED, so
			/// the switch and the two file attributes can be matched by one string.
			/// </summary>
			public const string IsFixed = "IsFixed";
			public const string Print = "p";
			/// <summary>
			/// The pdf, xps and docx values equal FILE_EXTENSION_PDF, FILE_EXTENSION_XPS and
			/// FILE_EXTENSION_DOCX without the leading dot; for example "." + PrintPdf gives
			/// ".pdf".
			/// </summary>
			public const string PrintPdf = "pdf";
			public const string PrintXps = "xps";
			public const string PrintDocx = "docx";
			public const string PrintDialog = "dialog";
			/// <summary>
			/// Input and Output are single letters like Quiet and Print, while IsNotHighlighting
			/// and IsFixed are whole words, so switches do not share one naming length.
			/// </summary>
			public const string Input = "f";
			public const string Output = "o";
		}

		#region General
		public const string CultureName = "en-US";
		/// <summary>
		/// Built once from CultureName when the class is first used. Its '.' decimal separator lets
		/// strings such as "0.0034" or "1.5" round-trip on any machine. Parsing "0.0034" with a
		/// culture that uses '.' to group digits would instead give 34.
		/// </summary>
		public static readonly CultureInfo Culture = new CultureInfo(CultureName);
		#endregion

		#region Calbeto Converion
		public static readonly double SYSTEM_DEFAULT_DPI = 96.0; //[dots/inch]
		public static readonly double SYSTEM_DEFAULT_MMPERINCH = 25.4; //[mm/inch]
		/// <summary>
		/// Static readonly initializers run in textual order, so this line must stay below
		/// SYSTEM_DEFAULT_DPI and SYSTEM_DEFAULT_MMPERINCH; above them it would divide two
		/// still-zero doubles and hold NaN. Here 96 / 25.4 ≈ 3.7795 dots per mm, so the 210 mm
		/// default page width is about 793.7 units.
		/// </summary>
		public static readonly double SYSTEM_DEFAULT_PIXELPERMM = Constants.SYSTEM_DEFAULT_DPI / Constants.SYSTEM_DEFAULT_MMPERINCH; // [dots/mm]
		public const double SYSTEM_HEADERFOOTER_VIEW_SCALE = 0.4276094276094276;
		/// <summary>
		/// 210 × 297 mm is the ISO A4 sheet, the same size named by RTPM_PAGESETTING_PAPERTYPE_A4.
		/// In EMU it is 210 × 36000 = 7,560,000 wide by 297 × 36000 = 10,692,000 high.
		/// </summary>
		public const int SYSTEM_DEFAULTPAGE_WIDTH_MM = 210;
		public const int SYSTEM_DEFAULTPAGE_HEIGHT_MM = 297;
		/// <summary>
		/// 914400 per inch is the Office Open XML English Metric Unit, and the EMU factors below
		/// follow from it: 914400 / 96 = 9525 per WPF unit, 914400 / 25.4 = 36000 per mm, and
		/// 914400 / 1440 = 635 per DXA.
		/// </summary>
		public const double UNIT_EMU = 914400.0; // [UNIT_EMU/inch]
		public const double UNIT_EMU_PER_WPFUNIT = 9525.0; // [UNIT_EMU/WPFUNIT]
		public const double UNIT_EMU_PER_MM = 36000.0; // [UNIT_EMU/mm]
		/// <summary>
		/// UNIT_WPFUNIT_PER_PCT and UNIT_PCT_PER_WPFUNIT are reciprocals (4/3 × 0.75 = 1). For
		/// example, 12 × 0.75 = 9 and 9 × 4/3 = 12. Changing one without the other breaks that
		/// round trip.
		/// </summary>
		public const double UNIT_WPFUNIT_PER_PCT = 4.0 / 3.0;
		/// <summary>
		/// The chain WPF unit → DXA → EMU agrees with the direct factor: 10 units × 15 = 150 DXA, ×
		/// 635 = 95,250 EMU, which equals 10 × 9525.
		/// </summary>
		public const double UNIT_EMU_PER_DXA = 635; // = EduPerWPFUnit / WPFUnitPerDxaUnit
		public const double UNIT_DXA_PER_WPFUNIT = 15; // = 1440.0 / Constants.SYSTEM_DEFAULT_DPI;
		public const double UNIT_PCT_PER_WPFUNIT = 0.75;
		/// <summary>
		/// At 1.5 per WPF unit a size of 16.0 gives 24, but 11.0 gives 16.5. The result is not
		/// always a whole number.
		/// </summary>
		public const double UNIT_HPS_PER_WPFUNIT = 1.5; // = 144.0 / Constants.SYSTEM_DEFAULT_DPI;
		/// <summary>
		/// At six per WPF unit, 12 WPF units scale to 72 and the 0.75 step of UNIT_PCT_PER_WPFUNIT
		/// scales to 4.5.
		/// </summary>
		public const double UNIT_EPS_PER_WPFUNIT = 6.0;
		#endregion

		#region SystemType Values
		/// <summary>
		/// Lowercase and capital-first spellings of true and false are both defined. An ordinal
		/// comparison against either pair accepts only that exact casing, so "TRUE" matches none of
		/// them.
		/// </summary>
		public const string SYSTEM_TRUE_LOWERCASE = "true";
		public const string SYSTEM_FALSE_LOWERCASE = "false";
		public const string SYSTEM_TRUE_CAPITALFIRST = "True";
		public const string SYSTEM_FALSE_CAPITALFIRST = "False";
		/// <summary>
		/// "Null" and "Double" are capital-first words like the True and False forms above, not C#
		/// keywords.
		/// </summary>
		public const string SYSTEM_NULL_CAPITALFIRST = "Null";
		public const string SYSTEM_DOUBLE = "Double";
		#endregion

		#region File Type Extensions
		/// <summary>
		/// Each extension includes its leading dot, which is the form Path.GetExtension returns, so
		/// results can be compared directly with these strings.
		/// </summary>
		public const string FILE_EXTENSION_RTXA = ".rtxa";
		public const string FILE_EXTENSION_RTUM = ".rtum";
		public const string FILE_EXTENSION_RTML = ".rtml";
		public const string FILE_EXTENSION_RTPM = ".rtpm";
		public const string FILE_EXTENSION_EXE = ".exe";
		public const string FILE_EXTENSION_ZIP = ".zip";
		/// <summary>
		/// Layout-family extensions (.rtxa, .rtum, .rtml, .rtpm) are listed together with general
		/// ones such as .zip, .lnk and .bak. Nothing in the names separates the program's own
		/// formats from the others.
		/// </summary>
		public const string FILE_EXTENSION_LNK = ".lnk";
		public const string FILE_EXTENSION_XPS = ".xps";
		public const string FILE_EXTENSION_PDF = ".pdf";
		public const string FILE_EXTENSION_DOCX = ".docx";
		public const string FILE_EXTENSION_RTF = ".rtf";
		public const string FILE_EXTENSION_XAML = ".xaml";
		public const string FILE_EXTENSION_TTF = ".ttf";
		public const string FILE_EXTENSION_EMF = ".emf";
		public const string FILE_EXTENSION_BAK = ".bak";
		#endregion

		#region RTUM (Rtreport User Modification)
		/// <summary>
		/// The user-modification root element and schema-location attribute are spelled the same as
		/// RTXA_RTREPORT and RTXA_RTREPORT_LAYOUTXSD, so the root name alone does not tell a
		/// user-modification file from a layout file.
		/// </summary>
		public const string RTUM_RTREPORT = "RtReport";
		public const string RTUM_RTREPORT_APPLICATION = "Application";
		public const string RTUM_RTREPORT_LAYOUTVERSION = "LayoutVersion";
		public const string RTUM_RTREPORT_ORIGINALLAYOUT = "OriginalLayout";
		public const string RTUM_RTREPORT_NSXSI = "xmlns:xsi";
		/// <summary>
		/// This is the standard XML Schema instance namespace. It must be bound to the xsi prefix
		/// declared through RTUM_RTREPORT_NSXSI, or the prefixed attribute name in
		/// RTUM_RTREPORT_LAYOUTXSD cannot resolve.
		/// </summary>
		public const string RTUM_RTREPORT_NSXSI_VALUE = "http://www.w3.org/2001/XMLSchema-instance";
		public const string RTUM_RTREPORT_LAYOUTXSD = "xsi:noNamespaceSchemaLocation";

		public const string RTUM_USERMODIFICATIONS = "UserModifications";

		/// <summary>
		/// The three PageNumbering child names reappear as the U placeholder names
		/// RTPM_HEADERFOOTER_PLACEHOLDER_USER_PAGENUMBER*.
		/// RTPM_HEADERFOOTER_PLACEHOLDER_USERTAG_PAGEINFO also spells out RtReport/PageNumbering,
		/// so a rename here must be repeated there.
		/// </summary>
		public const string RTUM_PAGENUMBERING = "PageNumbering";
		public const string RTUM_PAGENUMBERING_PAGENUMBERGLOBAL = "PageNumberGlobal";
		public const string RTUM_PAGENUMBERING_PAGENUMBERPREFIX = "PageNumberPrefix";
		public const string RTUM_PAGENUMBERING_PAGENUMBERSUFFIX = "PageNumberSuffix";

		/// <summary>
		/// Origin, SourcePath and CopyDate have the same text as RTPM_ORIGIN,
		/// RTPM_ORIGIN_SOURCEPATH and RTPM_ORIGIN_COPYDATE in the page-master group.
		/// </summary>
		public const string RTUM_ORIGIN = "Origin";
		public const string RTUM_ORIGIN_SOURCEPATH = "SourcePath";
		public const string RTUM_ORIGIN_COPYDATE = "CopyDate";
		public const string RTUM_ORIGIN_ISMODIFIED = "IsModified";
		#endregion

		#region Rtreport Layout Xml Attributes
		/* RtReport Attribute */
		public const string RTXA_RTREPORT = "RtReport";
		public const string RTXA_RTREPORT_LAYOUTVERSION = "LayoutVersion";
		public const string RTXA_RTREPORT_LAYOUTXSD = "xsi:noNamespaceSchemaLocation";
		/// <summary>
		/// A char separator splits a version into parts; for example "2.10" becomes 2 and 10.
		/// Compared part by part as numbers, it ranks above "2.9", while a plain string comparison
		/// puts it below.
		/// </summary>
		public const char RTXA_RTREPORT_LAYOUTVERSION_SEPARATOR = '.';

		/// <summary>
		/// IsFixed on the layout root has the same text as the meta-layout attribute
		/// RTML_RESULTDATA_ISFIXED and the IsFixed command-line switch.
		/// </summary>
		public const string RTXA_RTREPORT_ISFIXED = "IsFixed";

		/* Resultdata Attributes */
		public const string RTXA_FLOWDOCUMENT = "FlowDocument";

		/* External Attributes */
		public const string RTXA_INCLUDE = "Include";

		/* PositionFrame Procedure (outline item type = positionframe) Attributes */
		public const string RTXA_POSITIONFRAME = "PositionFrame";
		/// <summary>
		/// PositionFrame, Level, NestedItem and outline items all use the attribute name "Title",
		/// so only the owning element tells them apart.
		/// </summary>
		public const string RTXA_POSITIONFRAME_TITLE = "Title";
		/* PositionFrame Procedure (Framecolumns & Framecell) Attributes */
		public const string RTXA_POSITIONFRAME_FRAMECOLUMNS = "Frame.Columns"; // this attribute name has no prefix, though it is part of the PositionFrame element
		public const string RTXA_POSITIONFRAME_FRAMECOLUMN_WIDTH = "Width"; //-attribute (not an own element)
		/// <summary>
		/// The "auto" width keyword is the same lowercase text as RTXA_TABLECOLUMN_WIDTH_AUTO for
		/// table columns.
		/// </summary>
		public const string RTXA_POSITIONFRAME_FRAMECOLUMN_WIDTH_AUTO = "auto";
		public const double RTXA_POSITIONFRAME_FRAMECOLUMN_WIDTH_AUTO_VALUE = -0.26; //in point
		/* FrameCell (outline item type = framecell) Attributes (part of PositionFrame Procedure) */
		public const string RTXA_POSITIONFRAME_FRAMECELL = "FrameCell";
		public const string RTXA_POSITIONFRAME_FRAMECELL_COLUMN = "Frame.Column";
		public const string RTXA_POSITIONFRAME_FRAMECELL_COLUMNSPAN = "Frame.ColumnSpan";
		public const string RTXA_POSITIONFRAME_FRAMECELL_ROW = "Frame.Row";
		public const string RTXA_POSITIONFRAME_FRAMECELL_ROWSPAN = "Frame.RowSpan";

		/* Level Attributes (outline item type = level) */
		public const string RTXA_LEVEL = "Level";
		public const string RTXA_LEVEL_TITLE = "Title"; // an own XML attributename instead of using the one of FILE-Node-Attribute
		/// <summary>
		/// "Section" is also the text of XAML_SECTION, so the layout element and the XAML element
		/// share a name.
		/// </summary>
		public const string RTXA_SECTION = "Section";

		/* NestedItem Attributes (outline item type = nesteditem) */
		public const string RTXA_NESTEDITEM = "NestedItem";
		public const string RTXA_NESTEDITEM_TITLE = "Title"; // an own XML attributename instead of using the one of FILE-Node-Attribute

		/*Paragraph */
		public const string RTXA_PARAGRAPH = "Paragraph";

		public const string RTXA_REFPARAGRAPH = "RefParagraph";

		public const string RTXA_MARKPARAGRAPH = "MarkParagraph";

		/* Table */
		public const string RTXA_TABLE = "Table";

		// different from table: Static Table  is put together from tags, not from database (so no sort or filter needed)
		public const string RTXA_STATICTABLE = "StaticTable";

		/* XmlImage */
		public const string RTXA_XMLIMAGE = "XmlImage"; // Is always a Eps|Metafile-Image
												 /* Vector Image */
		public const string RTXA_PIXELIMAGE = "PixelImage";

		public const string RTXA_VECTORIMAGE = "VectorImage";

		/* Item special Attributes */
		public const string RTXA_ATTRIBUTE_STYLE = "Style";

		public const string RTXA_ATTRIBUTE_ITEMSSOURCE = "ItemsSource";

		/* ID Attribute */
		public const string RTXA_ATTRIBUTE_NAME = "Name";

		/* Visibility Attribute */
		public const string RTXA_ATTRIBUTE_ISVISIBLE = "IsVisible";

		/* Enabled Attributes */
		public const string RTXA_ATTRIBUTE_ISENABLED = "IsEnabled";

		/* Outlined Attribute */
		public const string RTXA_ATTRIBUTE_ISOUTLINED = "IsOutlined";

		/* Emphasised Attribute */
		public const string RTXA_ATTRIBUTE_ISEMPHASISED = "IsEmphasised";

		/* Highlighted Attribute */
		public const string RTXA_ATTRIBUTE_ISHIGHLIGHTED = "IsHighlighted";

		/* Used Attribute */
		public const string RTXA_ATTRIBUTE_ISUSED = "IsUsed";

		/* NewPage Attribute */
		public const string RTXA_ATTRIBUTE_HASNEWPAGE = "HasNewPage";

		/* Table Attributes */
		public const string RTXA_TABLE_TABLECOLUMNS = "Table.Columns";

		/// <summary>
		/// Table.Columns, Table.Headers, Table.GroupBys, Table.Filters and Table.Sorts use the
		/// dotted Type.Property form. The undotted names TableGroupBys, TableFilters and TableSorts
		/// are defined separately below.
		/// </summary>
		public const string RTXA_TABLE_TABLEHEADERS = "Table.Headers";

		public const string RTXA_TABLE_TABLEGROUPBYS = "Table.GroupBys";

		public const string RTXA_TABLE_TABLEFILTERS = "Table.Filters";

		public const string RTXA_TABLE_TABLESORTS = "Table.Sorts";

		public const string RTXA_TABLE_TABLEHEADER = "TableHeader"; // name of each single tableheader

		public const string RTXA_TABLE_TABLEROW = "TableRow"; // name of each single tablerow

		/// <summary>
		/// Table.Rows is the only dotted table name with no matching undotted list name in this
		/// group.
		/// </summary>
		public const string RTXA_TABLE_STATICTABLEROWS = "Table.Rows"; // name of list of each single tablerow of a statictable

		/// <summary>
		/// TableType takes one of three lowercase values. A capitalised value such as "Static" is
		/// not equal to any of them under ordinal comparison.
		/// </summary>
		public const string RTXA_TABLE_TABLETYPE = "TableType";
		public const string RTXA_TABLE_TABLETYPE_SHORT = "short";
		public const string RTXA_TABLE_TABLETYPE_LONG = "long";
		public const string RTXA_TABLE_TABLETYPE_STATIC = "static";

		/* TableGroupBys Attributes */
		public const string RTXA_TABLEGROUPBYS = "TableGroupBys";

		/* TableGroupBy Attributes */
		public const string RTXA_TABLEGROUPBY = "TableGroupBy";

		public const string RTXA_TABLEGROUPBY_COLUMNNAME = "ColumnName";

		public const string RTXA_TABLEGROUPBY_CRITERION = "Criterion";

		public const string RTXA_TABLEGROUPBY_OPERATOR = "Operator";
		/// <summary>
		/// The group-by operator values are single lowercase words. Their range delimiter is the
		/// same "," as the filter one, so splitting a criterion on it gives the same parts in both
		/// places.
		/// </summary>
		public const string RTXA_TABLEGROUPBY_OPERATOR_COMMONVALUE = "commonvalue";
		public const string RTXA_TABLEGROUPBY_OPERATOR_THRESHOLD = "threshold";
		public const string RTXA_TABLEGROUPBY_OPERATOR_TRIPLE = "triple";
		public const string RTXA_TABLEGROUPBY_OPERATOR_RANGE_DELIMITER = ",";

		/// <summary>
		/// Group-by, filter and sort entries share the attribute names ColumnName, Criterion
		/// (except sort) and IsActive, so only the parent element tells which kind an attribute
		/// belongs to.
		/// </summary>
		public const string RTXA_TABLEGROUPBY_ISACTIVE = "IsActive";

		/* TableFilters Attributes */
		public const string RTXA_TABLEFILTERS = "TableFilters";

		/* TableFilter Attributes */
		public const string RTXA_TABLEFILTER = "TableFilter";

		public const string RTXA_TABLEFILTER_COLUMNNAME = "ColumnName";

		public const string RTXA_TABLEFILTER_CRITERION = "Criterion";

		public const string RTXA_TABLEFILTER_OPERATOR = "Operator";
		/// <summary>
		/// Comparison operators are two-letter codes (eq, ne, lt, le, gt, ge), while the range,
		/// contains and min/max operators are whole words.
		/// </summary>
		public const string RTXA_TABLEFILTER_OPERATOR_EQUAL = "eq";
		public const string RTXA_TABLEFILTER_OPERATOR_NOTEQUAL = "ne";
		public const string RTXA_TABLEFILTER_OPERATOR_LESS = "lt";
		public const string RTXA_TABLEFILTER_OPERATOR_LESSEQUAL = "le";
		public const string RTXA_TABLEFILTER_OPERATOR_GREATER = "gt";
		public const string RTXA_TABLEFILTER_OPERATOR_GREATEREQUAL = "ge";
		public const string RTXA_TABLEFILTER_OPERATOR_INOPENRANGE = "inopenrange";
		public const string RTXA_TABLEFILTER_OPERATOR_INCLOSEDRANGE = "inclosedrange";
		/// <summary>
		/// Splitting a criterion such as "1,5" on this delimiter gives "1" and "5". The comma is
		/// the same character as the group-by delimiter and the XLSX row/column ideas are unrelated
		/// to it.
		/// </summary>
		public const string RTXA_TABLEFILTER_OPERATOR_RANGE_DELIMITER = ",";
		public const string RTXA_TABLEFILTER_OPERATOR_CONTAINS = "contains";
		public const string RTXA_TABLEFILTER_OPERATOR_MINIMUM = "min";
		public const string RTXA_TABLEFILTER_OPERATOR_MAXIMUM = "max";
		/// <summary>
		/// minabs and maxabs differ from min and max only by the "abs" suffix, so a prefix match on
		/// "min" or "max" would catch both forms.
		/// </summary>
		public const string RTXA_TABLEFILTER_OPERATOR_MINIMUMABSOLUTE = "minabs";
		public const string RTXA_TABLEFILTER_OPERATOR_MAXIMUMABSOLUTE = "maxabs";

		public const string RTXA_TABLEFILTER_LOGICOPERATION = "LogicOperation";
		/// <summary>
		/// Logic operation values are lowercase "and" and "or".
		/// </summary>
		public const string RTXA_TABLEFILTER_LOGICOPERATION_AND = "and";
		public const string RTXA_TABLEFILTER_LOGICOPERATION_OR = "or";

		public const string RTXA_TABLEFILTER_ISACTIVE = "IsActive";

		/* TableSorts Attributes */
		public const string RTXA_TABLESORTS = "TableSorts";

		/* TableSort Attributes */
		public const string RTXA_TABLESORT = "TableSort";

		public const string RTXA_TABLESORT_COLUMNNAME = "ColumnName";

		public const string RTXA_TABLESORT_ORDER = "Order";
		/// <summary>
		/// Sort order values are the full lowercase words "ascending" and "descending", not
		/// abbreviations.
		/// </summary>
		public const string RTXA_TABLESORT_ORDER_ASCENDING = "ascending";
		public const string RTXA_TABLESORT_ORDER_DESCENDING = "descending";

		public const string RTXA_TABLESORT_ISACTIVE = "IsActive";

		/* TableHeader Attributes */
		public const string RTXA_TABLEHEADERCELL_ISGROUPHEADER = "IsGroupHeader";

		/* TableCells Attributes */
		public const string RTXA_TABLECELL_TEXTALIGNMENT = "TextAlignment";
		/// <summary>
		/// Layout alignment values are lowercase, while the XAML value
		/// XAML_BLOCK_TEXTALIGNMENT_CENTER is "Center". The two forms differ in case.
		/// </summary>
		public const string RTXA_TABLECELL_TEXTALIGNMENT_LEFT = "left";
		public const string RTXA_TABLECELL_TEXTALIGNMENT_CENTER = "center";
		public const string RTXA_TABLECELL_TEXTALIGNMENT_RIGHT = "right";

		public const string RTXA_TABLECOLUMN_WIDTH = "Width";
		/// <summary>
		/// The column Width and DataType attribute names are shared by both table kinds. Width is
		/// also the text of RTXA_IMAGE_WIDTH, XAML_TABLECOLUMN_WIDTH and XAML_IMAGE_WIDTH.
		/// </summary>
		public const string RTXA_TABLECOLUMN_DATATYPE = "DataType";

		public const string RTXA_TABLECOLUMN_WIDTH_AUTO = "auto";

		/// <summary>
		/// The four data type values are lowercase single words: number, text, unsortable and
		/// mixed.
		/// </summary>
		public const string RTXA_TABLECOLUMN_DATATYPE_NUMBER = "number";
		public const string RTXA_TABLECOLUMN_DATATYPE_TEXT = "text";
		public const string RTXA_TABLECOLUMN_DATATYPE_UNSORTABLE = "unsortable";
		public const string RTXA_TABLECOLUMN_DATATYPE_MIXED = "mixed";

		/* LineBreak */
		public const string RTXA_LINEBREAK = "LineBreak";

		/* Text */
		public const string RTXA_TEXT = "Text";

		public const string RTXA_TEXT_CONTENT = "Content";

		/* Content Markup Koding:
		 * 
		 * Characters between @ and ; are interpreted as a special character
		 * 
		 *    "--@uconst- and their functions--@uconst;" in Rtreport layout
		 *    is equivalent to:
		 *    "--@uconst;- and their functions--@uconst;"
		 *    is equivalent to:
		 *    "--∀- and their functions--∀;"
		*/
		public const char RTXA_TEXT_SYMBOL_SPECIALCHARACTER = '@';
		public const char RTXA_TEXT_SYMBOL_UNICODE = 'u';

		/// <summary>
		/// The subset begin '{' and end '}' are different characters, unlike the show-condition
		/// delimiters further down, which are both a single quote.
		/// </summary>
		public const char RTXA_TEXT_SYMBOL_SUBSET = '#';
		public const char RTXA_TEXT_SYMBOL_SUBSET_BEGIN = '{';
		public const char RTXA_TEXT_SYMBOL_SUBSET_END = '}';

		public const char RTXA_TEXT_SYMBOL_SUBSET_SUBSCRIPT = '_';
		/// <summary>
		/// '_' and '^' are single chars, compared against one character at a time rather than
		/// against strings like the XPath pieces.
		/// </summary>
		public const char RTXA_TEXT_SYMBOL_SUBSET_SUPERSCRIPT = '^';

		/* Text ManipulationType */
		public const string RTXA_TEXT_SHOWCONTENT = "ShowContent";

		/* Image */
		public const string RTXA_IMAGE_FILENAME = "FileName";

		public const string RTXA_IMAGE_PICTURENAME = "PictureName";

		/* Custom */
		public const string RTXA_IMAGE_PAGEWIDTHPERCENT = "PageWidthPercent";

		/* Width and Maxwidth*/
		public const string RTXA_IMAGE_WIDTH = "Width";
		/// <summary>
		/// Width units are strings. A width of 5 cm is 50 mm, which is 50 × 36000 = 1,800,000 EMU
		/// with UNIT_EMU_PER_MM, or about 50 × 3.7795 ≈ 189 WPF units with
		/// SYSTEM_DEFAULT_PIXELPERMM.
		/// </summary>
		public const string RTXA_IMAGE_WIDTH_CM = "cm";
		public const string RTXA_IMAGE_WIDTH_MM = "mm";
		public const string RTXA_IMAGE_WIDTH_PERCENT = "%";

		public const string RTXA_IMAGE_MAXWIDTH = "MaxWidth";
		/// <summary>
		/// MaxWidth takes "content" or "page", both lowercase.
		/// </summary>
		public const string RTXA_IMAGE_MAXWIDTH_CONTENT = "content";
		public const string RTXA_IMAGE_MAXWIDTH_PAGE = "page";

		/* Rotation */
		public const string RTXA_IMAGE_ROTATION = "Rotation";
		/// <summary>
		/// Rotation values are strings, not numbers. Only 0, 90, 180, 270 and "auto" are defined,
		/// so a value such as "45" equals none of them.
		/// </summary>
		public const string RTXA_IMAGE_ROTATION_0 = "0";
		public const string RTXA_IMAGE_ROTATION_90 = "90";
		public const string RTXA_IMAGE_ROTATION_180 = "180";
		public const string RTXA_IMAGE_ROTATION_270 = "270";
		public const string RTXA_IMAGE_ROTATION_AUTO = "auto";

		/* Ref */
		public const string RTXA_REF_INSERTMODE = "InsertMode";
		/// <summary>
		/// Insert modes are capital-first (Intact, Shrunk, Replace), unlike the lowercase table and
		/// image values in this region.
		/// </summary>
		public const string RTXA_REF_INSERTMODE_INTACT = "Intact";
		public const string RTXA_REF_INSERTMODE_SHRUNK = "Shrunk";
		public const string RTXA_REF_INSERTMODE_REPLACE = "Replace";
		public const string RTXA_REF_ISCOUNT = "IsCount";

		/* Mark */
		public const string RTXA_MARK_TYPE = "MarkType";
		public const string RTXA_MARK_COUNT = "PageCount";

		/* UserModification */
		public const string RTXA_USERMODIFICATION = "UserModification";
		/// <summary>
		/// The user-modification attributes share plain names (Type, Insert, Text, Image) with
		/// other groups, so they are only distinct inside a UserModification element.
		/// </summary>
		public const string RTXA_USERMODIFICATION_IDPATH = "IDPath";
		public const string RTXA_USERMODIFICATION_INSERTBEFORE = "InsertBefore";
		public const string RTXA_USERMODIFICATION_INSERTAFTER = "InsertAfter";
		public const string RTXA_USERMODIFICATION_INSERT = "Insert";
		public const string RTXA_USERMODIFICATION_TYPE = "Type";

		/// <summary>
		/// Text, Mark, Ref and Image have matching outline item types in the outline group:
		/// UserInsertedText, UserInsertedMark, UserInsertedRef and UserInsertedImage.
		/// </summary>
		public const string RTXA_USERMODIFICATION_TEXT = "Text";

		public const string RTXA_USERMODIFICATION_MARK = "Mark";

		public const string RTXA_USERMODIFICATION_REF = "Ref";

		public const string RTXA_USERMODIFICATION_IMAGE = "Image";

		public const string RTXA_USERMODIFICATION_VISIBILITY = "Visibility";
		/// <summary>
		/// IsVisible here has the same text as RTXA_ATTRIBUTE_ISVISIBLE. Visibility is a separate
		/// name from it.
		/// </summary>
		public const string RTXA_USERMODIFICATION_ISVISIBLE = "IsVisible";
		public const string RTXA_USERMODIFICATION_TABLEOPERATION = "TableOperation";
		/// <summary>
		/// Filter and Sort are capital-first words, separate from the TableFilter and TableSort
		/// element names.
		/// </summary>
		public const string RTXA_USERMODIFICATION_FILTER = "Filter";
		public const string RTXA_USERMODIFICATION_SORT = "Sort";
		#endregion

		#region Anonymous Number Return Types FileInfo
		/*
		 * XPath extension, etc.
		 */
		public const string RTXA_XPATHEXPRESSION_XPATH = "XPath=";
		/// <summary>
		/// "@" marks an attribute step, as in XPath. It is held as a string here, while
		/// RTXA_TEXT_SYMBOL_SPECIALCHARACTER holds the same character as a char.
		/// </summary>
		public const string RTXA_XPATHEXPRESSION_ATTRIBUTE = "@";
		public const string RTXA_XPATHEXPRESSION_BINDING = "Binding";
		public const string RTXA_XPATHEXPRESSION_BINDING_BEGIN = "{";
		/// <summary>
		/// BINDING_OPEN is exactly BINDING_BEGIN + BINDING ("{" + "Binding"), so the three must
		/// change together.
		/// </summary>
		public const string RTXA_XPATHEXPRESSION_BINDING_OPEN = "{Binding";
		public const string RTXA_XPATHEXPRESSION_BINDING_END = "}";
		public const string RTXA_XPATHEXPRESSION_CONDITIONS_BEGIN = "[";
		/// <summary>
		/// This constant is "]", which closes the block that CONDITIONS_BEGIN opens.
		/// </summary>
		public const string RTXA_XPATHEXPRESSION_CONDITIONS_END = "]";
		public const string RTXA_XPATHEXPRESSION_SOURCE = "Source=";
		/// <summary>
		/// STATICRESOURCE_BEGIN equals XAML_STATICRESOURCE_BEGIN, including the trailing space
		/// before the key. STATICRESOURCE_END is "}," with a comma, unlike XAML_STATICRESOURCE_END,
		/// which is "}".
		/// </summary>
		public const string RTXA_XPATHEXPRESSION_STATICRESOURCE_BEGIN = "{StaticResource ";
		public const string RTXA_XPATHEXPRESSION_STATICRESOURCE_END = "},";
		/// <summary>
		/// "{Sum" has no trailing space, unlike the StaticResource opening, and closes with a bare
		/// "}".
		/// </summary>
		public const string RTXA_XPATHEXPRESSION_SUM_BEGIN = "{Sum";
		public const string RTXA_XPATHEXPRESSION_SUM_END = "}";

		/*
		 * Show Conditions (Boolean Evaluation)
		 */
		public const char RTXA_SHOWCONDITION_EQUAL = '=';
		/// <summary>
		/// Opening and closing are the same quote character, so which one opens and which one
		/// closes follows only from position, scanning left to right after the '=' comparison sign.
		/// </summary>
		public const char RTXA_SHOWCONDITION_CONSTANTBEGIN = '\'';
		public const char RTXA_SHOWCONDITION_CONSTANTEND = '\'';
		#endregion

		#region RTPM (Rtreport PageMaster)
		/* Rtreport Attribute */
		public const string RTPM_PAGEMASTER = "PageMaster";
		/// <summary>
		/// The only page-master version string defined is "1.0", held as text rather than as a
		/// number.
		/// </summary>
		public const string RTPM_PAGEMASTER_VERSION = "Version";
		public const string RTPM_PAGEMASTER_VERSION_1_0 = "1.0";

		public const string RTPM_STYLES = "Styles";

		public const string RTPM_PAGESETTINGS = "PageSettings";
		public const string RTPM_PAGESETTING = "PageSetting";
		public const string RTPM_ORIGIN = "Origin";
		public const string RTPM_PAGESETTING_KEY = "Key";
		public const string RTPM_PAGESETTING_KEY_PREVIEW = "Preview";
		/// <summary>
		/// Each of these setting names has a like-named default further down: TableZebra with
		/// DefaultDoPaintTableZebra, TableGrid with DefaultDoDrawTableGrid, PageBorder with
		/// DefaultDoDrawPageBorder. IsOddEvenPageMode, the watermark names and the four highlight
		/// names pair the same way.
		/// </summary>
		public const string RTPM_PAGESETTING_TABLEZEBRA = "TableZebra"; //bool
		public const string RTPM_PAGESETTING_TABLEGRID = "TableGrid";
		public const string RTPM_PAGESETTING_PAGEBORDER = "PageBorder";
		public const string RTPM_PAGESETTING_PAPERTYPE = "PaperType";
		public const string RTPM_PAGESETTING_PAPERTYPE_A4 = "A4";
		public const string RTPM_PAGESETTING_ISPORTRAIT = "IsPortrait";
		/// <summary>
		/// A margin value is split on the space separator, and the index constants pick its parts.
		/// For example, "10 20 30 40" gives left 10, top 20, right 30 and bottom 40.
		/// </summary>
		public const string RTPM_PAGESETTING_MARGIN = "Margin";
		public const char RTPM_PAGESETTING_MARGIN_SEPARATOR = ' ';
		public const int RTPM_PAGESETTING_MARGIN_LEFT = 0;
		public const int RTPM_PAGESETTING_MARGIN_TOP = 1;
		public const int RTPM_PAGESETTING_MARGIN_RIGHT = 2;
		public const int RTPM_PAGESETTINGS_MARGIN_BOTTOM = 3;
		public const string RTPM_PAGESETTING_ISODDEVENPAGEMODE = "IsOddEvenPageMode";
		public const string RTPM_PAGESETTING_HEADERHEIGHT = "HeaderHeight";
		public const string RTPM_PAGESETTING_FOOTERHEIGHT = "FooterHeight";
		public const string RTPM_PAGESETTING_PRINTWATERMARK = "PrintWaterMark";
		public const string RTPM_PAGESETTING_WATERMARKCONTENT = "WaterMarkContent";
		public const string RTPM_PAGESETTING_USEHIGHLIGHTBACKGROUND = "UseHighlightBackground";
		public const string RTPM_PAGESETTING_HIGHLIGHTBACKGROUND = "HighlightBackground";
		public const string RTPM_PAGESETTING_USEHIGHLIGHTFOREGROUND = "UseHighlightForeground";
		public const string RTPM_PAGESETTING_HIGHLIGHTFOREGROUND = "HighlightForeground";

		/// <summary>
		/// The table zebra, grid, page border and odd/even defaults are all false, so those
		/// features are off unless a page setting turns them on.
		/// </summary>
		public const bool DefaultDoPaintTableZebra = false;
		public const bool DefaultDoDrawTableGrid = false;
		public const bool DefaultDoDrawPageBorder = false;
		public const bool DefaultIsOddEvenPageMode = false;

		public const bool DefaultDoPrintWaterMark = false;
		public const string DefaultWaterMarkContent = "";
		/// <summary>
		/// Colours are #AARRGGBB strings. In "#88ffff00" the alpha is 0x88 = 136 of 255, so the
		/// background is partly see-through, while "#ff000000" is fully opaque.
		/// </summary>
		public const bool DefaultUseHighlightBackground = true;
		public const string DefaultHighlightBackground = "#88ffff00";
		public const bool DefaultUseHighlightForeground = false;
		public const string DefaultHighlightForeground = "#ff000000";

		public const string RTPM_HEADERFOOTER_HEADER = "Header";
		public const string RTPM_HEADERFOOTER_FOOTER = "Footer";
		/// <summary>
		/// Header and footer element names are capital-first; Frame, Images and Placeholders are
		/// the containers, with Image and Placeholder as their single-item names.
		/// </summary>
		public const string RTPM_HEADERFOOTER_FRAME = "Frame";
		public const string RTPM_HEADERFOOTER_IMAGES = "Images";
		public const string RTPM_HEADERFOOTER_IMAGE = "Image";
		public const string RTPM_HEADERFOOTER_IMAGE_IMAGENAME = "ImageName";
		public const string RTPM_HEADERFOOTER_IMAGE_IMAGEFILENAME = "ImageFileName";
		public const string RTPM_HEADERFOOTER_PLACEHOLDERS = "Placeholders";
		public const string RTPM_HEADERFOOTER_PLACEHOLDER = "Placeholder";
		public const string RTPM_HEADERFOOTER_PLACEHOLDER_TEXTBOXNAME = "TextBoxName";
		public const string RTPM_HEADERFOOTER_PLACEHOLDER_TEXT = "Text";

		/// <summary>
		/// The placeholders fall into four categories, each keyed by one letter: D for data, S for
		/// system, A for application and U for user. Each category has its own set of names below.
		/// </summary>
		public const string RTPM_HEADERFOOTER_PLACEHOLDER_DATA = "D";
		public const string RTPM_HEADERFOOTER_PLACEHOLDER_DATA_STANDARD = "Standard";
		public const string RTPM_HEADERFOOTER_PLACEHOLDER_DATA_PROGNAME = "ProgName";
		public const string RTPM_HEADERFOOTER_PLACEHOLDER_DATA_PROGRAMVERSION = "ProgramVersion";
		public const string RTPM_HEADERFOOTER_PLACEHOLDER_DATA_PROGRAMBUILD = "ProgramBuild";
		public const string RTPM_HEADERFOOTER_PLACEHOLDER_DATA_RIBCOMPANY = "CALBETOCompany";
		public const string RTPM_HEADERFOOTER_PLACEHOLDER_DATA_PROJECTKEY = "ProjectKey";
		public const string RTPM_HEADERFOOTER_PLACEHOLDER_DATA_PROJECTNAME = "ProjectName";
		public const string RTPM_HEADERFOOTER_PLACEHOLDER_DATA_PROJECTDESCRIPTION = "ProjectDescription";
		public const string RTPM_HEADERFOOTER_PLACEHOLDER_DATA_PROJECTADDRESS = "ProjectAddress";
		public const string RTPM_HEADERFOOTER_PLACEHOLDER_DATA_PROJECTPOSITION = "ProjectPosition";
		public const string RTPM_HEADERFOOTER_PLACEHOLDER_DATA_PROJECTMEMBER = "ProjectMember";
		public const string RTPM_HEADERFOOTER_PLACEHOLDER_DATA_INPUTFILE = "InputFile";
		public const string RTPM_HEADERFOOTER_PLACEHOLDER_DATA_INPUTPATH = "InputPath";
		public const string RTPM_HEADERFOOTER_PLACEHOLDER_DATA_AUTHOR = "Author";
		/// <summary>
		/// All three data paths begin with /ResultData, the text of RTML_RESULTDATA, and the two
		/// longer paths add one element each. Renaming the ResultData element means updating all
		/// three.
		/// </summary>
		public const string RTPM_HEADERFOOTER_PLACEHOLDER_DATATAG_RESULTDATA = "/ResultData";
		public const string RTPM_HEADERFOOTER_PLACEHOLDER_DATATAG_PROJECTINFO = "/ResultData/ProjectInfo";
		public const string RTPM_HEADERFOOTER_PLACEHOLDER_DATATAG_GLOBALINFO = "/ResultData/GlobalInfo";

		public const string RTPM_HEADERFOOTER_PLACEHOLDER_SYS = "S";
		public const string RTPM_HEADERFOOTER_PLACEHOLDER_SYS_REPORTDATE = "ReportDate";
		public const string RTPM_HEADERFOOTER_PLACEHOLDER_SYS_REPORTTIME = "ReportTime";
		public const string RTPM_HEADERFOOTER_PLACEHOLDER_SYS_PATHTOREPORT = "PathToReport";

		public const string RTPM_HEADERFOOTER_PLACEHOLDER_APP = "A";
		/// <summary>
		/// PageNumber and AmountOfPages are the only application placeholder names.
		/// </summary>
		public const string RTPM_HEADERFOOTER_PLACEHOLDER_APP_PAGENUMBER = "PageNumber";
		public const string RTPM_HEADERFOOTER_PLACEHOLDER_APP_AMOUNTOFPAGES = "AmountOfPages";

		public const string RTPM_HEADERFOOTER_PLACEHOLDER_USER = "U";
		public const string RTPM_HEADERFOOTER_PLACEHOLDER_USER_PAGENUMBERGLOBAL = "PageNumberGlobal";
		public const string RTPM_HEADERFOOTER_PLACEHOLDER_USER_PAGENUMBERPREFIX = "PageNumberPrefix";
		public const string RTPM_HEADERFOOTER_PLACEHOLDER_USER_PAGENUMBERSUFFIX = "PageNumberSuffix";
		public const string RTPM_HEADERFOOTER_PLACEHOLDER_USERTAG_PAGEINFO = "/RtReport/PageNumbering";

		/// <summary>
		/// '@', '{' and '}' here are the same characters used by the layout text markup and the
		/// binding pieces, but they are held as strings, not chars.
		/// </summary>
		public const string RTPM_HEADERFOOTER_PLACEHOLDER_MARKUPKEY = "@";
		public const string RTPM_HEADERFOOTER_PLACEHOLDER_MARKUPOPEN = "{";
		public const string RTPM_HEADERFOOTER_PLACEHOLDER_MARKUPCLOSE = "}";
		public const string RTPM_HEADERFOOTER_PLACEHOLDER_FIELDKEY = "%";
		public const string RTPM_HEADERFOOTER_PLACEHOLDER______SEPARATOR = "-";
		public const string RTPM_HEADERFOOTER_BORDER = "BorderSplitter";

		/// <summary>
		/// The four side splitters and the row and column splitters each have their own name,
		/// alongside the general BorderSplitter.
		/// </summary>
		public const string RTPM_HEADERFOOTER_LEFTBORDER = "LeftBorderSplitter";
		public const string RTPM_HEADERFOOTER_TOPBORDER = "TopBorderSplitter";
		public const string RTPM_HEADERFOOTER_RIGHTBORDER = "RightBorderSplitter";
		public const string RTPM_HEADERFOOTER_BOTTOMBORDER = "BottomBorderSplitter";

		public const string RTPM_HEADERFOOTER_ROWBORDER = "RowSplitter";
		public const string RTPM_HEADERFOOTER_COLUMNBORDER = "ColumnSplitter";

		/* PageMaster Attribute */
		public const string RTPM_ORIGIN_SOURCEPATH = "SourcePath";
		public const string RTPM_ORIGIN_COPYDATE = "CopyDate";
		#endregion

		#region RTML (Rtreport Meta Layout)
		public const string RTML_RESULTDATA = "ResultData";
		/// <summary>
		/// MinLayoutVersion is read against the layout's LayoutVersion, and both names end in the
		/// same word.
		/// </summary>
		public const string RTML_RESULTDATA_MINLAYOUTVER = "MinLayoutVersion";
		public const string RTML_RESULTDATA_LAYOUT = "Layout";
		public const string RTML_RESULTDATA_APPLICATIONNAME = "ApplicationName";
		public const string RTML_RESULTDATA_APPLICATIONGROUP = "ApplicationGroup";
		public const string RTML_RESULTDATA_ISFIXED = "IsFixed";
		public const string RTML_RESULTDATA_LICENSE = "License";
		/// <summary>
		/// The five license values are capital-first words, each distinct from the others.
		/// </summary>
		public const string RTML_RESULTDATA_LICENSE_TRIAL = "Trial";
		public const string RTML_RESULTDATA_LICENSE_UNIVERSITY = "University";
		public const string RTML_RESULTDATA_LICENSE_STUDENT = "Student";
		public const string RTML_RESULTDATA_LICENSE_DEMO = "Demo";
		public const string RTML_RESULTDATA_LICENSE_PAID = "Paid";
		public const string RTML_RESULTDATA_DELETEFILE = "DeleteFile";

		public const string RTML_EXTERNALS = "Externals";
		public const string RTML_EXTERNAL = "Ext";
		public const string RTML_EXTERNAL_FILE = "File";

		/// <summary>
		/// "Id" here has the same text as OUTLINEITEM_ID.
		/// </summary>
		public const string RTML_DATA_ID = "Id";
		#endregion

		#region Outline Item
		public const string OUTLINEITEM_NODE = "Outline";

		public const string OUTLINEITEM_ID = "Id";

		/// <summary>
		/// The root outline item has Id "Root" but Type "NoType", so a test for the root must use
		/// the constant that matches the attribute being checked.
		/// </summary>
		public const string OUTLINEITEM_ID_ROOT = "Root";

		public const string OUTLINEITEM_TITLE = "Title";

		public const string OUTLINEITEM_TYPE = "Type";

		public const string OUTLINEITEM_TYPE_ROOT = "NoType";

		public const string OUTLINEITEM_TYPE_POSITIONFRAME = "PositionFrame";

		public const string OUTLINEITEM_TYPE_LEVEL = "Level";

		public const string OUTLINEITEM_TYPE_NESTEDITEM = "NestedItem";

		public const string OUTLINEITEM_TYPE_PARAGRAPH = "Paragraph";

		public const string OUTLINEITEM_TYPE_TABLE = "Table";

		/// <summary>
		/// Nine table type strings cover a plain table and every Filtered/Sorted combination, with
		/// or without "Layout" after each part. Word order is part of the value, so
		/// TableFilteredSortedLayout and TableFilteredLayoutSorted are different types.
		/// </summary>
		public const string OUTLINEITEM_TYPE_TABLEFILTEREDSORTED = "TableFilteredSorted";

		public const string OUTLINEITEM_TYPE_TABLEFILTERED = "TableFiltered";

		public const string OUTLINEITEM_TYPE_TABLESORTED = "TableSorted";

		public const string OUTLINEITEM_TYPE_TABLEFILTEREDSORTEDLAYOUT = "TableFilteredSortedLayout";

		public const string OUTLINEITEM_TYPE_TABLEFILTEREDLAYOUTSORTED = "TableFilteredLayoutSorted";

		public const string OUTLINEITEM_TYPE_TABLEFILTEREDLAYOUTSORTEDLAYOUT = "TableFilteredLayoutSortedLayout";

		public const string OUTLINEITEM_TYPE_TABLEFILTEREDLAYOUT = "TableFilteredLayout";

		public const string OUTLINEITEM_TYPE_TABLESORTEDLAYOUT = "TableSortedLayout";

		public const string OUTLINEITEM_TYPE_IMAGE = "Image";

		/// <summary>
		/// The text is "UserInsertedText", not a paragraph name, and equals
		/// TEXTBLOCKVAULT_USERINSERTEDTEXT.
		/// </summary>
		public const string OUTLINEITEM_TYPE_USERINSERTPARAGRAPH = "UserInsertedText";

		/// <summary>
		/// "StaticTable" has the same text as RTXA_STATICTABLE.
		/// </summary>
		public const string OUTLINEITEM_TYPE_STATICTABLE = "StaticTable";

		public const string OUTLINEITEM_TYPE_USERINSERTIMAGE = "UserInsertedImage";

		public const string OUTLINEITEM_TYPE_USERINSERTMARK = "UserInsertedMark";

		public const string OUTLINEITEM_TYPE_USERINSERTREF = "UserInsertedRef";

		public const string OUTLINEITEM_ISCHECKED = "IsChecked";

		public const string OUTLINEITEM_ISENABLED = "IsEnabled";
		#endregion

		#region Xaml Attributes
		/* Namespace Prefixes */
		public const string XAML_NAMESPACE_XMLNS_PREFIX = "xmlns";
		/// <summary>
		/// These are the standard WPF presentation and XAML language namespaces, bound to the
		/// default prefix and to "x".
		/// </summary>
		public const string XAML_NAMESPACE_XMLNS = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

		public const string XAML_NAMESPACE_XMLNS_X_PREFIX = "x";
		public const string XAML_NAMESPACE_XMLNS_X = "http://schemas.microsoft.com/winfx/2006/xaml";

		public const string XAML_NAMESPACE_XMLNS_S_PREFIX = "s";
		/// <summary>
		/// The "s" prefix maps the System CLR namespace in mscorlib, so XAML can name types such as
		/// System.Double as "s:Double", whose type name matches SYSTEM_DOUBLE.
		/// </summary>
		public const string XAML_NAMESPACE_XMLNS_S = "clr-namespace:System;assembly=mscorlib";



		/// <summary>
		/// Each document root has a dotted Resources property-element name built from the root name
		/// plus ".Resources", as does XAML_SECTION_RESOURCES.
		/// </summary>
		public const string XAML_FIXEDDOCUMENT = "FixedDocument"; //Root element for FixedDocument
		public const string XAML_FIXEDDOCUMENT_RESOURCES = "FixedDocument.Resources";
		public const string XAML_FLOWDOCUMENT = "FlowDocument"; //Root element for FlowDocument
		public const string XAML_FLOWDOCUMENT_RESOURCES = "FlowDocument.Resources";

		public const string XAML_RESOURCEDICTIONARY = "ResourceDictionary";

		public const string XAML_ATTRIBUTE_NAME = "Name";

		public const string XAML_ATTRIBUTE_FONTSIZE = "FontSize";   // appears also in styles
		/// <summary>
		/// The string and double forms must hold the same number, 0.0034, or text written as XAML
		/// and values set in code would disagree.
		/// </summary>
		public const string XAML_ATTRIBUTE_FONTSIZE_HIDE = "0.0034";
		public const double XAML_ATTRIBUTE_FONTSIZE_HIDE_VALUE = 0.0034;

		/* Block */
		public const string XAML_BLOCK = "Block";

		public const string XAML_BLOCK_MARGIN = "Margin";

		public const string XAML_BLOCK_PADDING = "Padding";

		public const string XAML_BLOCK_TEXTALIGNMENT = "TextAlignment";

		public const string XAML_BLOCK_TEXTALIGNMENT_CENTER = "Center";

		public const string XAML_BLOCK_BREAKPAGEBEFORE = "BreakPageBefore";

		/* Section */
		public const string XAML_SECTION = "Section";
		public const string XAML_SECTION_RESOURCES = "Section.Resources";

		/* Tags for Editing */
		public const string XAML_FRAMEWORKCONTENTELEMENT_TAG = "Tag";

		/// <summary>
		/// InLayout, Content and Placeholder each have a counterpart prefixed with "Matter", while
		/// HierarchyContainer and MatrixContainer have none.
		/// </summary>
		public const string XAML_FRAMEWORKCONTENTELEMENT_TAG_INLAYOUT = "InLayout";
		public const string XAML_FRAMEWORKCONTENTELEMENT_TAG_CONTENT = "Content";
		public const string XAML_FRAMEWORKCONTENTELEMENT_TAG_PLACEHOLDER = "Placeholder";
		public const string XAML_FRAMEWORKCONTENTELEMENT_TAG_HIERARCHYCONTAINER = "HierarchyContainer";
		public const string XAML_FRAMEWORKCONTENTELEMENT_TAG_MATRIXCONTAINER = "MatrixContainer";
		public const string XAML_FRAMEWORKCONTENTELEMENT_TAG_MATTER_PLACEHOLDER = "MatterPlaceholder";
		public const string XAML_FRAMEWORKCONTENTELEMENT_TAG_MATTER_CONTENT = "MatterContent";
		public const string XAML_FRAMEWORKCONTENTELEMENT_TAG_MATTER_INLAYOUT = "MatterInLayout";

		/* Table */
		public const string XAML_TABLE = "Table";

		public const string XAML_TABLE_COLUMNS = "Table.Columns";

		public const string XAML_TABLECOLUMN = "TableColumn";

		public const string XAML_TABLECOLUMN_WIDTH = "Width";

		public const string XAML_TABLE_CELLSPACING = "CellSpacing";
		/// <summary>
		/// A CellSpacing default of 0 leaves no gap between table cells.
		/// </summary>
		public const int tableCellSpacingDefault = 0;

		public const string XAML_TABLE_MARGIN = "Margin";

		public const string XAML_TABLE_TOOLTIP = "Table.ToolTip";

		/* Paragraph */
		public const string XAML_PARAGRAPH = "Paragraph";

		public const string XAML_PARAGRAPH_KEEPWITHNEXT = "KeepWithNext";

		public const string XAML_INLINEUICONTAINER = "InlineUIContainer";

		/* Image */
		public const string XAML_IMAGE = "Image";

		public const string XAML_IMAGE_SOURCE = "Source";

		public const string XAML_IMAGE_WIDTH = "Width";

		public const string XAML_IMAGE_HEIGHT = "Height";

		public const string XAML_IMAGE_STRETCH = "Stretch";

		public const string XAML_IMAGE_STRETCH_UNIFORMTOFILL = "UniformToFill";

		public const string XAML_BITMAPIMAGE = "BitmapImage";
		public const string XAML_BITMAPIMAGE_URISOURCE = "UriSource";

		public const string XAML_BITMAPIMAGE_CACHEOPTION = "CacheOption";
		/// <summary>
		/// With BitmapCacheOption.OnLoad, WPF reads the whole image when it loads and does not keep
		/// the source stream open afterwards.
		/// </summary>
		public const string XAML_BITMAPIMAGE_CACHEOPTION_ONLOAD = "OnLoad";

		/* TableRowGroup */
		public const string XAML_TABLEROWGROUP = "TableRowGroup";

		/* LineBreak */
		public const string XAML_LINEBREAK = "LineBreak";

		/* TextBlock & Run */
		public const string XAML_TEXTBLOCK = "TextBlock";

		public const string XAML_RUN = "Run";
		public const string XAML_RUN_TEXT = "Text";

		/* TextElement */
		public const string XAML_TEXTELEMENT = "TextElement";

		public const string XAML_TEXTELEMENT_FOREGROUND = "Foreground";

		public const string XAML_TEXTELEMENT_BACKGROUND = "Background";

		public const string XAML_TEXTELEMENT_FONTFAMILY = "FontFamily"; // appears also in styles

		public const string XAML_TEXTELEMENT_FONTSIZE = "FontSize";

		public const string XAML_TEXTELEMENT_FONTWEIGHT = "FontWeight";

		/// <summary>
		/// "Normal" is the text of both FONTWEIGHT_NORMAL and FONTSTYLE_NORMAL, so the value alone
		/// does not say which property it is for.
		/// </summary>
		public const string XAML_TEXTELEMENT_FONTWEIGHT_NORMAL = "Normal";

		public const string XAML_TEXTELEMENT_FONTWEIGHT_BOLD = "Bold";

		public const string XAML_TEXTELEMENT_FONTSTYLE = "FontStyle";

		public const string XAML_TEXTELEMENT_FONTSTYLE_NORMAL = "Normal";

		public const string XAML_TEXTELEMENT_FONTSTYLE_ITALIC = "Italic";

		/* Inline */
		public const string XAML_INLINE = "Inline";

		public const string XAML_INLINE_TEXTDECORATIONS = "TextDecorations";

		public const string XAML_INLINE_BASELINEALIGNMENT = "BaselineAlignment";

		/* Table Elements */
		public const string XAML_TABLEROW = "TableRow";

		public const string XAML_TABLECELL = "TableCell";

		public const string XAML_TABLECELL_TEXTALIGNMENT = "TextAlignment";

		public const string XAML_TABLECELL_BORDERTHICKNESS = "BorderThickness";

		public const string XAML_TABLECELL_BORDERBRUSH = "BorderBrush";

		/// <summary>
		/// RowSpan and ColumnSpan are plain XAML cell properties, unlike the dotted Frame.RowSpan
		/// and Frame.ColumnSpan layout attributes.
		/// </summary>
		public const string XAML_TABLECELL_ROWSPAN = "RowSpan";

		public const string XAML_TABLECELL_COLUMNSPAN = "ColumnSpan";

		public const string XAML_TABLECELL_PADDING = "Padding";

		/* SolidColorBrush */
		public const string XAML_SOLIDCOLORBRUSH = "SolidColorBrush";

		/* Thickness */
		public const string XAML_THICKNESS = "Thickness";

		/* Styles */
		public const string XAML_STYLE = "Style";

		public const string XAML_STYLE_TARGETTYPE = "TargetType";

		public const string XAML_STYLE_RESOURCES = "Resources";

		/* General */
		public const string XAML_NEWLINE = "\n";

		/* Keys for Styles */
		public const string XAML_KEY = "Key";
		/// <summary>
		/// Style keys are uppercase resource keys, and each is unique within this list.
		/// </summary>
		public const string StyleKeyTable = "TABLE";
		public const string StyleKeyHeader = "HEADER";
		public const string StyleKeyContent = "CONTENT";
		public const string StyleKeyHeaderSmall = "HEADERSMALL";
		public const string StyleKeyContentSmall = "CONTENTSMALL";
		public const string StyleKeyStaticHeader = "STATICHEADER";
		public const string StyleKeyStaticContent = "STATICCONTENT";
		public const string StyleKeyEvenRow = "EVENROW";
		public const string StyleKeyOddRow = "ODDROW";
		public const string StyleKeyCell = "CELL";
		public const string StyleKeyImage = "IMAGE";
		public const string StyleKeyH1 = "H1";
		public const string StyleKeyH2 = "H2";
		public const string StyleKeyH3 = "H3";
		public const string StyleKeyH4 = "H4";
		public const string StyleKeyAppText = "APPTEXT";
		public const string StyleKeyUserText = "USERTEXT";
		public const string StyleKeyDescription = "DESCRIPTION";
		public const string StyleKeyRef = "REF";
		public const string StyleKeySubScript = "SUBSCRIPT";
		public const string StyleKeySuperScript = "SUPERSCRIPT";

		/// <summary>
		/// A suffix is appended to a key; for example, "H1" + "_HIGHLIGHTED" gives
		/// "H1_HIGHLIGHTED", and "CONTENT" + "_FX_TEXTBLOCK" gives "CONTENT_FX_TEXTBLOCK".
		/// </summary>
		public const string StyleSuffixHighlighted = "_HIGHLIGHTED";
		public const string StyleSuffixOnlyTextElement = "_ONLYTEXTELEMENT";
		public const string StyleSuffixTextBlock = "_FX_TEXTBLOCK";
		public const string StyleSuffixTextElement = "_FX_TEXTELEMENT";

		/* Setter */
		public const string XAML_SETTER = "Setter";

		public const string XAML_SETTER_PROPERTY = "Property";

		public const string XAML_SETTER_VALUE = "Value";

		/// <summary>
		/// Lists 20 of the 21 style keys; StyleKeyCell is not among them. The readonly modifier
		/// fixes only the array reference, so writing to an element would change the list for every
		/// reader.
		/// </summary>
		public static readonly string[] StyleKeysAll = new string[] {
			StyleKeyTable,
			StyleKeyHeader,
			StyleKeyContent,
			StyleKeyHeaderSmall,
			StyleKeyContentSmall,
			StyleKeyStaticHeader,
			StyleKeyStaticContent,
			StyleKeyEvenRow,
			StyleKeyOddRow,
			StyleKeyImage,
			StyleKeyH1,
			StyleKeyH2,
			StyleKeyH3,
			StyleKeyH4,
			StyleKeyAppText,
			StyleKeyUserText,
			StyleKeyDescription,
			StyleKeyRef,
			StyleKeySubScript,
			StyleKeySuperScript
		};

		/// <summary>
		/// The four headline keys in H1 to H4 order.
		/// </summary>
		public static readonly string[] StyleKeysHeadline = new string[] {
			StyleKeyH1,
			StyleKeyH2,
			StyleKeyH3,
			StyleKeyH4,
		};

		/// <summary>
		/// The 14 text keys are exactly StyleKeysForParagraph (8) plus StyleKeysForTableRowGroup
		/// (6). The two lists share no key, so a key added to either should be added here too.
		/// </summary>
		public static readonly string[] StyleKeysText = new string[] {
			StyleKeyH1,
			StyleKeyH2,
			StyleKeyH3,
			StyleKeyH4,
			StyleKeyHeader,
			StyleKeyContent,
			StyleKeyHeaderSmall,
			StyleKeyContentSmall,
			StyleKeyStaticHeader,
			StyleKeyStaticContent,
			StyleKeyDescription,
			StyleKeyAppText,
			StyleKeyUserText,
			StyleKeyRef
		};

		/// <summary>
		/// Paragraph keys are the four headlines plus AppText, UserText, Description and Ref.
		/// </summary>
		public static readonly string[] StyleKeysForParagraph = new string[] {
			StyleKeyH1,
			StyleKeyH2,
			StyleKeyH3,
			StyleKeyH4,
			StyleKeyAppText,
			StyleKeyUserText,
			StyleKeyDescription,
			StyleKeyRef
		};

		/// <summary>
		/// Row-group keys are the six header and content variants, normal, small and static.
		/// </summary>
		public static readonly string[] StyleKeysForTableRowGroup = new string[]
		{
			StyleKeyHeader,
			StyleKeyContent,
			StyleKeyHeaderSmall,
			StyleKeyContentSmall,
			StyleKeyStaticHeader,
			StyleKeyStaticContent,

		};

		/*  Values for Xaml Attributes */
		/* Styles Configurations - Default Values */
		public static readonly string StyleKeyH1_DefaultFontFamily = "Arial";
		/// <summary>
		/// Defaults are kept per style key and property. Headline sizes step down 16, 14, 12, 12,
		/// and H4 differs from H3 by Normal weight and Italic style rather than by size.
		/// </summary>
		public static readonly double StyleKeyH1_DefaultFontSize = 16.0;
		public static readonly string StyleKeyH1_DefaultFontWeight = "Bold";
		public static readonly string StyleKeyH1_DefaultFontStyle = "Normal";
		/// <summary>
		/// The colours use #AARRGGBB, and every default here has alpha FF, which is fully opaque.
		/// </summary>
		public static readonly string StyleKeyH1_DefaultForeground = "#FF000000";
		public static readonly string StyleKeyH1_DefaultBackground = "#FFF2F2F2";
		/// <summary>
		/// WPF reads four thickness values as left, top, right and bottom. So "4,8,4,8" pads 4 at
		/// the sides and 8 above and below, and H1's margin "0,30,0,4" leaves 30 above the heading
		/// and 4 below.
		/// </summary>
		public static readonly string StyleKeyH1_DefaultPaddingThickness = "4,8,4,8";
		public static readonly string StyleKeyH1_DefaultMarginThickness = "0,30,0,4";
		public static readonly string StyleKeyH2_DefaultFontFamily = "Arial";
		public static readonly double StyleKeyH2_DefaultFontSize = 14.0;
		public static readonly string StyleKeyH2_DefaultFontWeight = "Bold";
		public static readonly string StyleKeyH2_DefaultFontStyle = "Normal";
		public static readonly string StyleKeyH2_DefaultForeground = "#FF000000";
		public static readonly string StyleKeyH2_DefaultBackground = "#FFFFFFFF";
		public static readonly string StyleKeyH2_DefaultPaddingThickness = "4,0,4,0";
		public static readonly string StyleKeyH2_DefaultMarginThickness = "0,11,0,4";
		public static readonly string StyleKeyH3_DefaultFontFamily = "Arial";
		public static readonly double StyleKeyH3_DefaultFontSize = 12.0;
		public static readonly string StyleKeyH3_DefaultFontWeight = "Bold";
		public static readonly string StyleKeyH3_DefaultFontStyle = "Normal";
		public static readonly string StyleKeyH3_DefaultForeground = "#FF000000";
		public static readonly string StyleKeyH3_DefaultBackground = "#FFFFFFFF";
		public static readonly string StyleKeyH3_DefaultPaddingThickness = "4,4,4,4";
		public static readonly string StyleKeyH3_DefaultMarginThickness = "0,8,0,4";
		public static readonly string StyleKeyH4_DefaultFontFamily = "Arial";
		public static readonly double StyleKeyH4_DefaultFontSize = 12.0;
		public static readonly string StyleKeyH4_DefaultFontWeight = "Normal";
		public static readonly string StyleKeyH4_DefaultFontStyle = "Italic";
		public static readonly string StyleKeyH4_DefaultForeground = "#FF000000";
		public static readonly string StyleKeyH4_DefaultBackground = "#FFFFFFFF";
		public static readonly string StyleKeyH4_DefaultPaddingThickness = "0,0,0,0";
		public static readonly string StyleKeyH4_DefaultMarginThickness = "0,4,0,4";
		/// <summary>
		/// Table defaults set only background, padding and margin; font settings come from the
		/// header and content keys.
		/// </summary>
		public static readonly string StyleKeyTable_DefaultBackground = "#FFFFFFFF";
		public static readonly string StyleKeyTable_DefaultPaddingThickness = "4,4,4,4";
		public static readonly string StyleKeyTable_DefaultMarginThickness = "0,0,0,0";
		public static readonly string StyleKeyHeader_DefaultFontFamily = "Arial";
		public static readonly double StyleKeyHeader_DefaultFontSize = 12.0;
		public static readonly string StyleKeyHeader_DefaultFontWeight = "Normal";
		public static readonly string StyleKeyHeader_DefaultFontStyle = "Normal";
		public static readonly string StyleKeyHeader_DefaultForeground = "#FF000000";
		/// <summary>
		/// Header and HeaderSmall share background "#FFD2ECFF", while StaticHeader uses a white
		/// background.
		/// </summary>
		public static readonly string StyleKeyHeader_DefaultBackground = "#FFD2ECFF";
		public static readonly string StyleKeyHeaderSmall_DefaultFontFamily = "Arial";
		public static readonly double StyleKeyHeaderSmall_DefaultFontSize = 9.0;
		public static readonly string StyleKeyHeaderSmall_DefaultFontWeight = "Normal";
		public static readonly string StyleKeyHeaderSmall_DefaultFontStyle = "Normal";
		public static readonly string StyleKeyHeaderSmall_DefaultForeground = "#FF000000";
		public static readonly string StyleKeyHeaderSmall_DefaultBackground = "#FFD2ECFF";
		public static readonly string StyleKeyStaticHeader_DefaultFontFamily = "Arial";
		public static readonly double StyleKeyStaticHeader_DefaultFontSize = 12.0;
		public static readonly string StyleKeyStaticHeader_DefaultFontWeight = "Normal";
		public static readonly string StyleKeyStaticHeader_DefaultFontStyle = "Normal";
		public static readonly string StyleKeyStaticHeader_DefaultForeground = "#FF000000";
		public static readonly string StyleKeyStaticHeader_DefaultBackground = "#FFFFFFFF";
		/// <summary>
		/// Content and ContentSmall use a different font family from the headers. ContentSmall
		/// drops the size from 11 to 9 and keeps everything else the same.
		/// </summary>
		public static readonly string StyleKeyContent_DefaultFontFamily = "Courier New";
		public static readonly double StyleKeyContent_DefaultFontSize = 11.0;
		public static readonly string StyleKeyContent_DefaultFontWeight = "Normal";
		public static readonly string StyleKeyContent_DefaultFontStyle = "Normal";
		public static readonly string StyleKeyContent_DefaultForeground = "#FF000000";
		public static readonly string StyleKeyContentSmall_DefaultFontFamily = "Courier New";
		public static readonly double StyleKeyContentSmall_DefaultFontSize = 9.0;
		public static readonly string StyleKeyContentSmall_DefaultFontWeight = "Normal";
		public static readonly string StyleKeyContentSmall_DefaultFontStyle = "Normal";
		public static readonly string StyleKeyContentSmall_DefaultForeground = "#FF000000";
		public static readonly string StyleKeyStaticContent_DefaultFontFamily = "Cambria";
		public static readonly double StyleKeyStaticContent_DefaultFontSize = 11.0;
		public static readonly string StyleKeyStaticContent_DefaultFontWeight = "Normal";
		public static readonly string StyleKeyStaticContent_DefaultFontStyle = "Normal";
		public static readonly string StyleKeyStaticContent_DefaultForeground = "#FF000000";
		/// <summary>
		/// Even rows get "#FFDBDBDB" and odd rows white, so the two row styles differ only in
		/// background.
		/// </summary>
		public static readonly string StyleKeyEvenRow_DefaultForeground = "#FF000000";
		public static readonly string StyleKeyEvenRow_DefaultBackground = "#FFDBDBDB";
		public static readonly string StyleKeyOddRow_DefaultForeground = "#FF000000";
		public static readonly string StyleKeyOddRow_DefaultBackground = "#FFFFFFFF";
		public static readonly string StyleKeyImage_DefaultMarginThickness = "0,0,0,0";
		/// <summary>
		/// Holds the enum-qualified form "TextAlignment.Center", unlike
		/// XAML_BLOCK_TEXTALIGNMENT_CENTER, which is the bare member name "Center".
		/// </summary>
		public static readonly string StyleKeyImage_DefaultBlockTextAlignment = "TextAlignment.Center";
		public static readonly string StyleKeyAppText_DefaultFontFamily = "Arial";
		public static readonly double StyleKeyAppText_DefaultFontSize = 15.0;
		public static readonly string StyleKeyAppText_DefaultFontWeight = "Normal";
		public static readonly string StyleKeyAppText_DefaultFontStyle = "Normal";
		public static readonly string StyleKeyAppText_DefaultForeground = "#FF804000";
		public static readonly string StyleKeyAppText_DefaultBackground = "#FFFFFFFF";
		public static readonly string StyleKeyAppText_DefaultPaddingThickness = "4,4,4,4";
		public static readonly string StyleKeyAppText_DefaultMarginThickness = "4,4,4,4";
		public static readonly string StyleKeyRef_DefaultFontFamily = "Arial Black";
		public static readonly double StyleKeyRef_DefaultFontSize = 10.0;
		public static readonly string StyleKeyRef_DefaultFontWeight = "Normal";
		public static readonly string StyleKeyRef_DefaultFontStyle = "Italic";
		public static readonly string StyleKeyRef_DefaultForeground = "#FF000000";
		public static readonly string StyleKeyRef_DefaultBackground = "#FFFFFFFF";
		public static readonly string StyleKeyRef_DefaultPaddingThickness = "4,0,4,0";
		public static readonly string StyleKeyRef_DefaultMarginThickness = "4,4,4,4";
		/// <summary>
		/// "Underline" has the same text as XAML_TEXTDECORATION_LOCATION_UNDERLINE.
		/// </summary>
		public static readonly string StyleKeyRef_DefaultTextDecorationsLocation = "Underline";
		public static readonly string StyleKeyUserText_DefaultFontFamily = "Arial";
		public static readonly double StyleKeyUserText_DefaultFontSize = 11.0;
		public static readonly string StyleKeyUserText_DefaultFontWeight = "Normal";
		public static readonly string StyleKeyUserText_DefaultFontStyle = "Italic";
		public static readonly string StyleKeyUserText_DefaultForeground = "#FF004000";
		public static readonly string StyleKeyUserText_DefaultBackground = "#FFFFFFFF";
		public static readonly string StyleKeyUserText_DefaultPaddingThickness = "4,0,4,0";
		public static readonly string StyleKeyUserText_DefaultMarginThickness = "4,4,4,4";
		public static readonly string StyleKeyDescription_DefaultFontFamily = "Arial";
		public static readonly double StyleKeyDescription_DefaultFontSize = 11.0;
		public static readonly string StyleKeyDescription_DefaultFontWeight = "Normal";
		public static readonly string StyleKeyDescription_DefaultFontStyle = "Normal";
		public static readonly string StyleKeyDescription_DefaultForeground = "#FF000000";
		public static readonly string StyleKeyDescription_DefaultBackground = "#FFFFFFFF";
		public static readonly string StyleKeyDescription_DefaultPaddingThickness = "4,4,4,4";
		public static readonly string StyleKeyDescription_DefaultMarginThickness = "4,4,4,4";
		/// <summary>
		/// The script styles set only a font size and a baseline. "BaselineAlignment.Superscript"
		/// is enum-qualified, unlike XAML_BASELINEALIGNMENT_SUPERSCRIPT, which is "Superscript".
		/// </summary>
		public static readonly double StyleKeySuperScript_DefaultFontSize = 8.0;
		public static readonly string StyleKeySuperScript_BaselineAlignment = "BaselineAlignment.Superscript";
		public static readonly double StyleKeySubScript_DefaultFontSize = 8.0;
		public static readonly string StyleKeySubScript_BaselineAlignment = "BaselineAlignment.Subscript";

		/// <summary>
		/// A resource reference is built by wrapping a key; for example, "{StaticResource " + "H1"
		/// + "}" gives "{StaticResource H1}". The trailing space inside BEGIN is what separates the
		/// key.
		/// </summary>
		public const string XAML_STATICRESOURCE_BEGIN = "{StaticResource ";
		public const string XAML_STATICRESOURCE_END = "}";

		public const string XAML_STYLEATTR_FONTSIZE = "FontSize";
		public const string XAML_STYLEATTR_FONTFAMILY = "FontFamily";
		public const string XAML_STYLEATTR_FONTWEIGHT = "FontWeight";
		public const string XAML_STYLEATTR_FONTWEIGHT_BOLD = "Bold";
		public const string XAML_TEXTDECORATIONCOLLECTION = "TextDecorationCollection";
		public const string XAML_TEXTDECORATION = "TextDecoration";
		public const string XAML_TEXTDECORATION_LOCATION = "Location";
		public const string XAML_TEXTDECORATION_LOCATION_UNDERLINE = "Underline";

		/// <summary>
		/// A normal size of 11 × 0.7 gives 7.7 for script text.
		/// </summary>
		public const double scriptToNormalFontSizeRatio = 0.7;

		public const string XAML_CURSOR = "Cursor";
		public const string XAML_CURSOR_HAND = "Hand";

		public const string XAML_COLOR_WHITE = "White";
		#endregion

		#region Current Default DocX-Styling Configuration
		public const string XAML_STATIC = "Static";
		public const string XAML_STATIC_MEMBER = "Member";

		public const string XAML_BASELINEALIGNMENT = "BaselineAlignment";

		/// <summary>
		/// The border thickness is a single-value string, which WPF applies to all four sides.
		/// </summary>
		public static readonly string DefaultXamlTableCellBorderThickness = "0.5";

		public static readonly string DefaultXamlTableCellBorderBrushColor = "Black";

		/// <summary>
		/// "3,1" is a two-value thickness: 3 on the left and right and 1 on the top and bottom.
		/// </summary>
		public static readonly string DefaultXamlTableCellPadding = "3,1";

		public const string XAML_BASELINEALIGNMENT_SUBSCRIPT = "Subscript";
		public const string XAML_BASELINEALIGNMENT_SUPERSCRIPT = "Superscript";
		#endregion

		#region Id - Naming Conventions
		/// <summary>
		/// The prefix already ends with ID_SEPARATOR, so adding another separator after it would
		/// give a double underscore.
		/// </summary>
		public const string ID_USERMODIFICATION_PREFIX = "UserModification_";
		public const string ID_SEPARATOR = "_";
		/// <summary>
		/// Each outline kind has its own acronym. "L" and "S" are single letters that occur inside
		/// other text, so only a whole segment between separators identifies them, not a substring
		/// search.
		/// </summary>
		public const string ID_ACRONYM_NESTEDITEM = "Ni";
		public const string ID_ACRONYM_FRAMECELL = "Fc";
		public const string ID_ACRONYM_POSITIONFRAME = "Pf";
		public const string ID_ACRONYM_LEVEL = "L";
		public const string ID_ACRONYM_SUFFIX_MATTER = "ma";
		public const string ID_ACRONYM_SECTION = "S";
		#endregion

		#region TextsVault
		/// <summary>
		/// UserInsertedText here has the same text as OUTLINEITEM_TYPE_USERINSERTPARAGRAPH, and
		/// Title and Content match the outline and text attribute names.
		/// </summary>
		public const string TEXTBLOCKVAULT_USERINSERTEDTEXTS = "UserInsertedTexts";

		public const string TEXTBLOCKVAULT_USERINSERTEDTEXT = "UserInsertedText";

		public const string TEXTBLOCKVAULT_TITLE = "Title";

		public const string TEXTBLOCKVAULT_CONTENT = "Content";
		#endregion

		#region Xlsx
		/// <summary>
		/// Sheet names are capped at 31 characters, so a 40-character title would be 9 over.
		/// </summary>
		public const int XLSX_SHEET_NAME_MAXLENGTH = 31;

		public const string XLSX_SHEET_ID_BASE = "rSheetId";

		public const string XLSX_STYLES_ID = "rIdStyle1";

		public const string XLSX_SHAREDSTRINGTABLE_ID = "rIdSharedString1";

		/// <summary>
		/// ":" joins two cell references into a range, as in "A1:C3".
		/// </summary>
		public const string XLSX_MERGECELLRANGE_DELIMITER = ":";
		#endregion

		#region Default
		public const string DEFAULT_VALUE_TEXT_EMPTY = "";
		#endregion

		#region Pattern
		/// <summary>
		/// Base names for error message and title keys.
		/// </summary>
		public static readonly string errorMessageBase = "ErrorMessage";

		public static readonly string errorTitleBase = "ErrorTitle";
		#endregion

		#region DocX

		// Style Ids

		public static readonly string DocxStyleIdPrefix = "RtStyle";

		/// <summary>
		/// DocxStyleIdPrefix must stay above these three, since static readonly initializers run in
		/// text order. Moved below them, each would start from a null prefix and read just "Table",
		/// "TableSmall" or "StaticTableOnlyGrid".
		/// </summary>
		public static readonly string DocxTableStyleId = DocxStyleIdPrefix + "Table";

		public static readonly string DocxTableContentSmallStyleId = DocxStyleIdPrefix + "TableSmall";

		public static readonly string DocxStaticTableOnlyGridStyleId = DocxStyleIdPrefix + "StaticTableOnlyGrid";

		/// <summary>
		/// "RtStyle1" is written out in full rather than built from DocxStyleIdPrefix, so changing
		/// the prefix leaves it unchanged.
		/// </summary>
		public static readonly string DocxStyleId = "RtStyle1";

		public static readonly string DocxHeaderId = "RtHeader1";

		public static readonly string DocxFooterId = "RtFooter1";

		public static readonly string DocxParagraphStyleId = "RtNormal";

		public static readonly string DocxImageRelationshipIdPrefix = "RtImage";

		// Default Values

		public static readonly uint DocxDefaultKern = 2;

		//DocX uses different units than igrafx!
		//One point is 2 DocX units
		public static readonly string DocxDefaultFontSize = "21";//10.5pt

		//DocX uses different units than igrafx!
		//One point is 2 DocX units
		public static readonly string DocxDefaultFontSizeComplexScript = "22";//11pt

		/// <summary>
		/// Three default languages, given as culture names: general text, East Asian text and
		/// bidirectional text.
		/// </summary>
		public static readonly string DocxDefaultLanguage = "en-US";

		public static readonly string DocxDefaultLanguageEastAsia = "zh-CN";

		public static readonly string DocxDefaultLanguageBidi = "ar-SA";

		public static readonly JustificationValues DocxDefaultJustification = JustificationValues.Left;

		/// <summary>
		/// A band size of 1 makes each row band and each column band one row or column wide.
		/// </summary>
		public static readonly int DocxDefaultTableStyleRowBandSize = 1;

		public static readonly int DocxDefaultTableStyleColumnBandSize = 1;

		/// <summary>
		/// A floating-point factor of 2.0 applied to cell border thickness.
		/// </summary>
		public static readonly double DocxDefaultTableCellBorderThicknessFactor = 2.0;

		public static readonly TableVerticalAlignmentValues DocxDefaultTableCellVerticalAlignment = TableVerticalAlignmentValues.Top;

		/// <summary>
		/// Running table headers are on by default.
		/// </summary>
		public static readonly bool DocxUseTableRunningHeaders = true;
		#endregion

		#region Application Path
		/// <summary>
		/// Recomputed on every read by joining the private grafixConfigValueName with
		/// JalrivoRegistry.InstalledSuiteVersion. The type initializer has already set the private
		/// field, even though it is declared further down. A null version concatenates as empty and
		/// yields just "RtGrafixConfig".
		/// </summary>
		public static string GrafixConfigValueName { get { return grafixConfigValueName + JalrivoRegistry.InstalledSuiteVersion; } }
		#endregion

		#region Naming
		public static readonly string reportName = "RTreport";
		/// <summary>
		/// reportDirName and reportAssemblyName copy reportName, so they must stay below it; above
		/// it, both would read null.
		/// </summary>
		public static readonly string reportDirName = reportName;
		public static readonly string reportAssemblyName = reportName;

		public static readonly string calbetoDirectoryPart = "CALBETO";
		public static readonly string jalrivoDirectoryPart = "JALRIVO";
		#endregion

		#region Language
		/// <summary>
		/// defaultCulture repeats the text of CultureName, but as a separate field, so changing one
		/// does not change the other.
		/// </summary>
		public static readonly string defaultCulture = "en-US";
		/// <summary>
		/// The pattern matches names such as "RTreport.Language.de-DE.xaml". Splitting that name on
		/// "." gives RTreport, Language, de-DE and xaml.
		/// </summary>
		public static readonly string languageFileNamePattern = "*.Language.*.xaml";
		public static readonly string languageFileNamePatternSeparator = ".";
		#endregion

		#region Resources
		public static readonly string calbetoAboutBmpDllName = "TallaFenBMP_RTreport";
		public static readonly string rtumXsdFileName = "RTUMschema.xsd";
		#endregion

		#region Registry
		/// <summary>
		/// A verbatim string keeps the backslashes literal. The path names no registry hive, so the
		/// hive comes from wherever it is opened.
		/// </summary>
		public static readonly string reportRootKeyPath =
			@"Software\CALBETO\JALRIVO\RtReport";
		public static readonly string recentFilesKey = "RecentFiles";
		/// <summary>
		/// Up to 10 recent files.
		/// </summary>
		public static readonly int maxRecentFiles = 10;
		#endregion

		#region Application Settings / Help
		public static readonly string layoutsCompanyPathValueName = "LayoutsCompanyPath";
		public static readonly string layoutsUserPathValueName = "LayoutsUserPath";
		/// <summary>
		/// The same ".resources" suffix is repeated in maskResourceDirSuffix and
		/// pageMasterResourceDirSuffix as separate fields.
		/// </summary>
		public static readonly string layoutsResourceDirSuffix = ".resources";

		public static readonly string layoutsDirName = "Layouts";
		#endregion

		#region Mask
		public static readonly string maskResourceDirSuffix = ".resources";
		#endregion

		#region PageMaster
		public static readonly string pageMasterDefaultDirName = "PageMaster";
		/// <summary>
		/// The default page-master file name ends in ".rtpm", the same text as FILE_EXTENSION_RTPM.
		/// </summary>
		public static readonly string pageMasterDefaultFileName = "PageConfiguration.rtpm";
		public static readonly string pageMasterResourceDirSuffix = ".resources";

		public static readonly string pageMasterCompanyPathValueName = "PageMasterCompanyPath";
		/// <summary>
		/// The company and user path value names follow the same pattern as the layout path names
		/// above.
		/// </summary>
		public static readonly string pageMasterUserPathValueName = "PageMasterUserPath";
		#endregion

		#region Values for GrafixConfigValue
		/// <summary>
		/// Private, and read only through GrafixConfigValueName.
		/// </summary>
		private static readonly string grafixConfigValueName = "RtGrafixConfig";
		#endregion

		#region Textsvault
		public static readonly string textsVaultFileValueName = "TextblockDatabase";

		/// <summary>
		/// The default texts-vault file name; TextblockDatabase is the settings value that names
		/// it.
		/// </summary>
		public static readonly string textsVaultDefaultFileName = "UserInsertTextBlock.xml";
		#endregion

		#region Aggregator Files
		public static readonly string pdfPrinterValueName = "PdfPrinter";
		#endregion

		#region File Name Modifications
		/// <summary>
		/// Joined around a counter, "Report" and 2 give "Report (2)"; the space sits inside the
		/// opening piece.
		/// </summary>
		public static readonly string incrementedFileNameOpeningParenthesis = " (";

		public static readonly string incrementedFileNameClosingParenthesis = ")";
		#endregion

		#region UserModification
		/// <summary>
		/// A width of 5 fits order values up to 99999; a six-digit value does not fit in the width.
		/// </summary>
		public static readonly int userModificationOrderPaddingWidth = 5;
		#endregion

		#region Table Group by
		/// <summary>
		/// Two underscores, so this separator differs from ID_SEPARATOR's single one.
		/// </summary>
		public static readonly string sumTextIdSeparator = "__";
		#endregion

		#region Combined Settings Key Named Theme
		/// <summary>
		/// The default preview highlight "#ffffe7a2" is fully opaque, unlike the partly see-through
		/// DefaultHighlightBackground.
		/// </summary>
		public static readonly string previewHighlightColorDefault = "#ffffe7a2";
		public static readonly string previewHighlightColorValueName = "PreviewHighlightColor";

		/// <summary>
		/// The Page mode comes from WPF's FlowDocumentReaderViewingMode in System.Windows.Controls.
		/// </summary>
		public static readonly FlowDocumentReaderViewingMode previewViewingModeDefault = FlowDocumentReaderViewingMode.Page;
		public static readonly string previewViewingModeValueName = "PreviewViewingMode";

		public static readonly string outlineWidthValueName = "OutlineWidth";

		/// <summary>
		/// The window position and window state are stored under separate value names.
		/// </summary>
		public static readonly string windowPositionValueName = "WindowPosition";
		public static readonly string windowStateValueName = "WindowState";
		#endregion
	}
}
