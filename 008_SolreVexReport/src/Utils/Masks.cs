/*
 * Builds mask (.rtum) paths in the project and layouts directories the same way layout paths are
 * built, and decides whether a mask file fits the current data. ValidateMask accepts a mask only
 * when its RtReport root names the configured application and layout. The root must also carry a
 * layout version that the generator module accepts for the data file's version.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml;

using SolreVex.Utensils;
using SystemIO = System.IO;

namespace SolreVex.Report.Utils
{
	public static class Masks
	{
		public static string MaskFileName
		{
			get
			{
				return App.DataModel.Configuration.LayoutName + ".rtum";
			}
		}
		public static string MaskInProjectDir
		{
			get
			{
				return SystemIO.Path.Combine(App.DataModel.Configuration.ProjectDirectory, MaskFileName);
			}
		}

		public static string MaskInLayoutsUserDir
		{
			get
			{
				return MaskInLayoutsDir(Registry.GetActiveLayoutsUserDir());
			}
		}

		public static string MaskInLayoutsCompanyDir
		{
			get
			{
				return MaskInLayoutsDir(Registry.GetActiveLayoutsCompanyDir());
			}
		}

		private static string MaskInLayoutsDir(string layoutDirectory)
		{
			return SystemIO.Path.Combine(layoutDirectory, App.DataModel.Configuration.ApplicationGroup, App.DataModel.Configuration.ApplicationName, MaskFileName);
		}
		/// <summary>
		/// maskFilePath - must exist already - be already present in the file system
		/// </summary>
		public static bool ValidateMask(string maskFilePath)
		{
			try
			{
				XmlDocument maskedDocument = new XmlDocument();
				SolreVex.Utensils.Xml.Load(maskedDocument, maskFilePath);
				// One flag per required root attribute (Application, OriginalLayout,
				// LayoutVersion); all three must end up true.
				bool[] passed = new bool[3];
				XmlNodeList mainRootChildNodes = maskedDocument.ChildNodes;
				// Only element children are checked, so the XML declaration and comments are
				// skipped; any root other than RtReport rejects the mask.
				foreach (XmlNode textMarkupNode in mainRootChildNodes)
				{
					if (textMarkupNode.NodeType == XmlNodeType.Element)
					{
						// cast the RtReport element (i.e. root of the mask document) at header level
						XmlElement atLayoutListLevel = (XmlElement)textMarkupNode;
						if (atLayoutListLevel.Name == "RtReport")
						{
							//
							//         Mask root element RtReport tag at application name level
							//
							string maskedApplicationName = "";
							if (atLayoutListLevel.Attributes["Application"] != null)
							{
								maskedApplicationName = atLayoutListLevel.Attributes["Application"].Value;
								passed[0] = true;
							}
							else
							{
								return false;
							}
							// Names are compared ignoring case, so a differently cased application
							// name still matches.
							if (false == maskedApplicationName.Equals(App.DataModel.Configuration.ApplicationName, StringComparison.OrdinalIgnoreCase))
							{
								return false;
							}
							//
							//         Mask root element RtReport tag at original layout content level
							//         
							string originalLayout = "";
							if (atLayoutListLevel.Attributes["OriginalLayout"] != null)
							{
								originalLayout = atLayoutListLevel.Attributes["OriginalLayout"].Value;
								passed[1] = true;
							}
							else
							{
								return false;
							}
							if (false == originalLayout.Equals(App.DataModel.Configuration.LayoutName, StringComparison.OrdinalIgnoreCase))
							{
								return false;
							}
							//
							//         Mask root element RtReport tag at original layout version level
							//  
							string originalLayoutVersion = "";
							if (atLayoutListLevel.Attributes["LayoutVersion"] != null)
							{
								originalLayoutVersion = atLayoutListLevel.Attributes["LayoutVersion"].Value;
								passed[2] = true;
							}
							else
							{
								return false;
							}
							// Compatibility is decided by the generator module against the data
							// file version, not by string equality.
							if (false == App.GeneratorModule.CheckLayoutVersion(App.DataModel.Configuration.DataFileVersion, originalLayoutVersion))
							{
								return false;
							}
						}
						else
						{
							return false;
						}
					}
				}
				// ANDs the flags, e.g. {true, true, false} gives false; each missing attribute has
				// already caused an early return.
				bool masked = passed.Aggregate((a, b) => a & b);
				if (masked)
				{
					App.DebugInfo(string.Format("Info: Compatible mask file \"{0}\"", maskFilePath));
					return true;
				}
				return false;
			}
			catch (Exception exc)
			{
				// Any load or parse failure restores the data model status and reports the mask as
				// invalid instead of throwing.
				App.DataModel.RestoreStatus();
				App.DebugInfo(string.Format("Error: Parse error in mask file \"{0}\", error at {1}, {2}", maskFilePath, exc.Source, exc.Message));
				return false;
			}
		}
	}
}
