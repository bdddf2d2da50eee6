/*
 * Maps user placeholder names to category tags and, for data names, to the XPath of the data file
 * element that holds them. It builds and parses the text forms: %Name% fields, @Tag{Content}
 * markups and XPath binding strings. BuildPlaceholderMarkup combines NameToTag and DataNameToPath,
 * while BuildPlaceholderBinding uses DataNameToPath alone. The menu helpers turn a field name into
 * a label from FLD-prefixed application resources, and turn a %...% field back into its name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace SolreVex.Report.Utils
{
	/// <summary>
	/// Abstraction of the working of user placeholders in markups, bindings and RtReport.rtum.
	/// </summary>
	internal static class Placeholders
	{
		#region 1. Recognition by name and assigning of names with categories
		/// <summary>
		/// Names missing here get no markup at all. The D-tagged names are exactly the keys of
		/// DataNameToPath.
		/// </summary>
		public static readonly Dictionary<string, string> NameToTag = new Dictionary<string, string>()
		{
			 {"ReportDate", "S"}
			,{"ReportTime", "S"}
			,{"PathToReport", "S"}
			,{"AmountOfPages", "A"}
			,{"PageNumber", "A"}
			,{"PageNumberGlobal", "U"}
			,{"PageNumberPrefix", "U"}
			,{"PageNumberSuffix", "U"}
			,{"ProjectKey", "D"}
			,{"ProjectName", "D"}
			,{"ProjectDescription", "D"}
			,{"ProjectAddress", "D"}
			,{"ProjectPosition", "D"}
			,{"ProjectMember", "D"}
			,{"InputFile", "D"}
			,{"InputPath", "D"}
			,{"Author", "D"}
			,{"Standard", "D"}
			,{"ProgName", "D"}
			,{"ProgramVersion", "D"}
			,{"ProgramBuild", "D"}
			,{"CALBETOCompany", "D"}
		};
		/// <summary>
		/// Checks DataNameToPath only, so tag-listed names such as PageNumber give false.
		/// </summary>
		public static bool IsDataName(string name)
		{
			foreach(KeyValuePair<string, string> kvp in DataNameToPath)
			{
				if (name == kvp.Key)
					return true;
			}
			return false;
		}

		public static string BuildPlaceholderBinding(string name)
		{
			string dataPath = "";
			DataNameToPath.TryGetValue(name, out dataPath);
			string fieldBody = null;
			if (string.IsNullOrEmpty(dataPath))
			{
				fieldBody = Fieldify(name);
			}
			else
			{
				// merge the the name into the path (set before) and create the binding
				if(!dataPath.EndsWith("/"))
				{
					dataPath += @"/";
				}
				// A path without a leading slash is taken as relative to /ResultData/.
				if(!dataPath.StartsWith("/"))
				{
					dataPath = "/ResultData/" + dataPath;
				}
				fieldBody = "{Binding XPath=" + dataPath+"@"+name + "}";
			}
			return fieldBody;
		}
		/// <summary>
		/// Turn the placeholder name into a markup field of the form %@Tag{Content}%,
		/// where the Tag is the category of the name and the Content is the name itself
		/// or, for data names like ProjectName, an XPath binding to the data file.
		/// </summary>
		/// <param name="name">the placeholder name like the PageNumber</param>
		/// <returns>the markup like %@A{PageNumber}%</returns>
		public static string BuildPlaceholderMarkup(string name)
		{
			string tag = GetMarkupTag(name);
			// An untagged name yields an empty string, not a markup.
			if (string.Equals(tag, string.Empty))
			{
				return string.Empty;
			}

			string dataPath = "";
			DataNameToPath.TryGetValue(name, out dataPath);
			string markupText = null;
			// E.g. ReportDate has no data path and gives %@S{ReportDate}%.
			if (string.IsNullOrEmpty(dataPath))
			{
				markupText = Markupify(tag, name);
			}
			else
			{
				string datContent = "Binding XPath=" + dataPath + "@" + name;
				markupText = Markupify(tag, datContent);
			}
			markupText = Fieldify(markupText);	
			return markupText;
		}
		private static string GetMarkupTag(string strName)
		{
			string strTag = "";
			// TryGetValue leaves strTag null for an unknown name, which is turned into an empty
			// string here.
			NameToTag.TryGetValue(strName, out strTag);
			if(strTag != null)
			{
				return strTag;
			}
			return string.Empty;
		}
		public static string Markupify(string markupTag, string content)
		{
			return GetMarkupOpen(markupTag) + content + "}";
		}
		public static string GetMarkupBody(string markupText)
		{
			int iIndexOpenBrace = markupText.IndexOf("{");
			return markupText.Substring(iIndexOpenBrace);
		}
		public static string GetMarkupContent(string markupText)
		{
			int iIndexOpenBrace = markupText.IndexOf("{");
			int iIndexCloseBrace = markupText.LastIndexOf("}");
			return markupText.Substring(iIndexOpenBrace + 1, iIndexCloseBrace - iIndexOpenBrace - 1);
		}	
		public static string Fieldify(string fieldName)
		{
			return "%" + fieldName + "%";
		}
		public static string GetMarkupOpen(string markupTag)
		{
			return "@" + markupTag + "{";
		}
		public static bool ContainsMarkup(string markupTag, string markupText)
		{
			string openingDelimiter = GetMarkupOpen(markupTag);
			// The closing brace may be anywhere in the text, even before the opening delimiter.
			bool contains = markupText.Contains(openingDelimiter) && markupText.Contains("}");
			return contains;
		}
		#endregion

		#region XML_and_RESX_resource_files_field_name_mappings
		/// <summary>
		/// Mapping of the data placeholder names to the XPath of the element of the report data file
		/// that holds them as attributes.
		/// </summary>
		public static readonly Dictionary<string, string> DataNameToPath = new Dictionary<string, string>()
		{
			{"ProjectKey", "/ResultData/ProjectInfo"},
			{"ProjectName", "/ResultData/ProjectInfo"},
			{"ProjectDescription", "/ResultData/ProjectInfo"},
			{"ProjectAddress", "/ResultData/ProjectInfo"},
			{"ProjectPosition", "/ResultData/ProjectInfo"},
			{"ProjectMember", "/ResultData/ProjectInfo"},
			{"InputFile", "/ResultData/ProjectInfo"},
			{"InputPath", "/ResultData/ProjectInfo"},
			{"Author", "/ResultData/ProjectInfo"},
			{"Standard", "/ResultData/GlobalInfo"},
			{"ProgName", "/ResultData/GlobalInfo"},
			{"ProgramVersion", "/ResultData/GlobalInfo"},
			{"ProgramBuild", "/ResultData/GlobalInfo"},
			{"CALBETOCompany", "/ResultData/GlobalInfo"}
		};
		/// <summary>
		/// These paths point under an RtReport root, the root that mask files carry, not into the
		/// report data.
		/// </summary>
		public static readonly Dictionary<string, string> UserNameToPath = new Dictionary<string, string>()
		{
			{"PageNumberGlobal", "/RtReport/PageNumbering"},
			{"PageNumberPrefix", "/RtReport/PageNumbering"},
			{"PageNumberSuffix", "/RtReport/PageNumbering"}
		};

		#endregion

		#region Attribute based menu text decoration
		public static string MenuTextTranslate(string fieldName)
		{
			if (fieldName == "-")
			{
				return fieldName;
			}
			// A separator entry "-" passes through unchanged. Other names look up the resource FLD
			// plus the name, which gives null when that resource is absent.
			return (String)Application.Current.TryFindResource("FLD" + fieldName);
		}
		public static string MenuTextDecorate(string fieldName)
		{
			return Fieldify(fieldName);
		}
		public static string MenuTextEvaluate(string fieldText)
		{
			// Splitting on % drops empty parts, so %PageNumber% gives PageNumber, and a text made
			// only of % signs is returned unchanged.
			string[]namePart = fieldText.Split(new string[] { "%" }, StringSplitOptions.RemoveEmptyEntries);
			if (namePart.Length > 0)
			{
				return namePart.Last();
			}
			return fieldText;
		}
		#endregion
	}
}
