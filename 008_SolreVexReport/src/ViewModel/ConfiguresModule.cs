/*
 * Holds one report configuration: the license, project and layout names, the data file path with
 * its XPath navigator and iterator, page-master paths, origins, page numbering, layout containers
 * and user modifications. The copy constructor either fills defaults or pulls values from another
 * instance through the property setters. Collection setters refill the collections this object
 * already holds, and the origin and numbering setters call Assign on the instances already held.
 * PageOrigin and PageMasterPath also push their new value to App.OriginModule when it exists. The
 * two search methods look up a XAML id and leave the hit in
 * App.GeneratorModule.DataIteratorAtSearchedId.
 */
using System;
using System.Collections.Generic;
using System.Xml.XPath;
using SolreVex.Report.LayoutElements;
using SolreVex.Report.PageMaster;
using SolreVex.Report.Output;
using SolreVex.Report.UserModifications;
using System.Windows;

namespace SolreVex.Report.ViewModel
{
	internal sealed class ConfiguresModule
	{
		private SoftwareLicense license;
		private Boolean deleteInputFilesAndResources = false;
		private String projectDirectory = String.Empty;
		private String applicationName = String.Empty;
		private String applicationGroup = String.Empty;
		private String layoutName = String.Empty;
		private String dataFileVersion = String.Empty;
		private String dataFilePath = String.Empty;
		/// <summary>
		/// A null value means "not set here", so IsFixed falls back to
		/// App.StartupArguments.IsFixed; ClearIsFixed restores that state.
		/// </summary>
		private Boolean? _isFixed = new Boolean?();
		private String pageMasterPath = String.Empty;
		private String defaultPageMasterPath = String.Empty;
		private String currentRtGrafixConfig = String.Empty;
		private Boolean isFirstOpen = true;
		private XPathNavigator dataFileRootNavigator = null;
		private XPathNodeIterator dataFileRootIterator = null;
		private PageConfig pageConfig;

		public ConfiguresModule()
			: this(null)
		{
		}

		/// <summary>
		/// With null, the defaults are a Trial license, empty strings, IsFirstOpen true and a null
		/// PageConfig. Otherwise the collections are refilled through their setters, so the
		/// containers, modifications and iterator pairs are shared items in new collections.
		/// PageConfig is copied with new PageConfig, while the navigator and iterator references
		/// are shared. The PageMasterPath setter runs in both cases, so building an instance also
		/// calls App.OriginModule.SetPageMasterPath when that module exists.
		/// </summary>
		public ConfiguresModule(ConfiguresModule other)
		{
			if (other != null)
			{
				this.LayoutContainers = other.LayoutContainers;
				this.ModificationHolder = other.ModificationHolder;
				this.MultiExternalDataSourcePairs = other.MultiExternalDataSourcePairs;
				this.PageNumbering = other.PageNumbering;
				this.PageOrigin = other.PageOrigin;
				this.MaskOrigin = other.MaskOrigin;
			}

			this.License = ((other == null) ? SoftwareLicense.Trial : other.License);
			this.DeleteDataFileAndResources = ((other != null) ? other.DeleteDataFileAndResources : false);
			this.ProjectDirectory = ((other == null) ? String.Empty : other.ProjectDirectory);
			this.ApplicationName = ((other == null) ? String.Empty : other.ApplicationName);
			this.ApplicationGroup = ((other == null) ? String.Empty : other.ApplicationGroup);
			this.LayoutName = ((other == null) ? String.Empty : other.LayoutName);
			this.DataFileVersion = ((other == null) ? String.Empty : other.DataFileVersion);
			this.DataFilePath = ((other == null) ? String.Empty : other.DataFilePath);
			this.MaskFilePath = ((other == null) ? null : other.MaskFilePath);
			this.StyleResources.PageMasterStyles = ((other == null) ? null : other.StyleResources.PageMasterStyles);
			this.PageMasterPath = ((other == null) ? String.Empty : other.PageMasterPath);
			this.DefaultPageMasterPath = ((other == null) ? String.Empty : other.DefaultPageMasterPath);
			this.CurrentRtGrafixConfig = ((other == null) ? String.Empty : other.CurrentRtGrafixConfig);
			// True when there is no source; otherwise the source's flag is copied.
			this.IsFirstOpen = ((other == null) || other.IsFirstOpen);
			this.PageConfig = ((other == null) ? null : new PageConfig(other.PageConfig));
			this.DataFileRootNavigator = ((other == null) ? null : other.DataFileRootNavigator);
			this.DataFileRootIterator = ((other == null) ? null : other.DataFileRootIterator);
		}

		private List<IContainer> layoutContainers = new List<IContainer>();
		public List<IContainer> LayoutContainers
		{
			get { return this.layoutContainers; }
			// A null value is ignored and the current list is kept. Duplicates are dropped and the
			// first occurrence is kept, so [A, B, A] becomes [A, B]. The list object itself never
			// changes, so references from the getter stay valid.
			set
			{
				if (value != null)
				{
					this.layoutContainers.Clear();

					foreach (IContainer container in value)
					{
						if (!this.layoutContainers.Contains(container))
						{
							this.layoutContainers.Add(container);
						}
					}
				}
			}
		}

		private Dictionary<String, UserModification> modificationHolder = new Dictionary<String, UserModification>();
		public Dictionary<String, UserModification> ModificationHolder
		{
			get { return this.modificationHolder; }
			// A null value is ignored. Entries are copied into the existing dictionary, so the
			// UserModification objects are shared with the source and not cloned.
			set
			{
				if (value != null)
				{
					this.modificationHolder.Clear();

					Dictionary<String, UserModification>.Enumerator myEnum = value.GetEnumerator();

					while (myEnum.MoveNext())
					{
						if (!this.modificationHolder.ContainsKey(myEnum.Current.Key))
						{
							this.modificationHolder.Add(myEnum.Current.Key, myEnum.Current.Value);
						}
					}
				}
			}
		}

		private PageNumbering pageNumbering = new PageNumbering();
		public PageNumbering PageNumbering
		{
			get { return this.pageNumbering; }
			// A null value is ignored and the existing instance is updated through Assign;
			// MaskOrigin below follows the same rule.
			set { if (value != null) { this.pageNumbering.Assign(value); } }
		}

		private MaskOrigin maskOrigin = new MaskOrigin();
		public MaskOrigin MaskOrigin
		{
			get { return this.maskOrigin; }
			set { if (value != null) { this.maskOrigin.Assign(value); } }
		}

		public SoftwareLicense License
		{
			get { return this.license; }
			set { this.license = value; }
		}

		public Boolean DeleteDataFileAndResources
		{
			get { return this.deleteInputFilesAndResources; }
			set { this.deleteInputFilesAndResources = value; }
		}

		public String ProjectDirectory
		{
			get { return this.projectDirectory; }
			set { this.projectDirectory = value; }
		}

		public String ApplicationName
		{
			get { return this.applicationName; }
			set { this.applicationName = value; }
		}

		public String ApplicationGroup
		{
			get { return this.applicationGroup; }
			set { this.applicationGroup = value; }
		}

		public String LayoutName
		{
			get { return this.layoutName; }
			set { this.layoutName = value; }
		}

		public String DataFileVersion
		{
			get { return this.dataFileVersion; }
			set { this.dataFileVersion = value; }
		}

		public String DataFilePath
		{
			get { return this.dataFilePath; }
			set { this.dataFilePath = value; }
		}

		public Boolean HasDataFilePath
		{
			// False for both null and empty paths.
			get { return !String.IsNullOrEmpty(DataFilePath); }
		}

		public String LayoutFilePath { get; set; }

		public Boolean IsFixed
		{
			get
			{
				// A value set on this instance wins; otherwise the startup argument decides.
				return this._isFixed.HasValue ? this._isFixed.Value : App.StartupArguments.IsFixed;
			}
			set { this._isFixed = value; }
		}

		public void ClearIsFixed()
		{
			this._isFixed = new Boolean?();
		}

		public String MaskFilePath { get; set; }

		private StyleResources styleResources = new StyleResources();
		/// <summary>
		/// There is no setter, so callers always get the same instance. The copy constructor sets
		/// PageMasterStyles on it.
		/// </summary>
		public StyleResources StyleResources
		{
			get { return this.styleResources; }
		}

		private Origin pageOrigin = new Origin();
		public Origin PageOrigin
		{
			get { return this.pageOrigin; }
			set
			{
				if (value != null)
				{
					// Null is ignored. After Assign, the held pageOrigin, not the incoming object,
					// is passed to the origin module.
					this.pageOrigin.Assign(value);

					if (App.OriginModule != null)
					{
						App.OriginModule.SetPageMasterOrigin(this.pageOrigin);
					}
				}
			}
		}

		public String PageMasterPath
		{
			get { return this.pageMasterPath; }
			set
			{
				// The value is stored as given, null included, and then forwarded to
				// App.OriginModule when it exists.
				this.pageMasterPath = value;

				if (App.OriginModule != null)
				{
					App.OriginModule.SetPageMasterPath(this.pageMasterPath);
				}
			}
		}

		public String DefaultPageMasterPath
		{
			get { return this.defaultPageMasterPath; }
			set { this.defaultPageMasterPath = value; }
		}

		public String CurrentRtGrafixConfig
		{
			get { return this.currentRtGrafixConfig; }
			set { this.currentRtGrafixConfig = value; }
		}

		public Boolean IsFirstOpen
		{
			get { return this.isFirstOpen; }
			set { this.isFirstOpen = value; }
		}

		public XPathNavigator DataFileRootNavigator
		{
			get { return this.dataFileRootNavigator; }
			set { this.dataFileRootNavigator = value; }
		}

		public XPathNodeIterator DataFileRootIterator
		{
			get { return this.dataFileRootIterator; }
			set { this.dataFileRootIterator = value; }
		}


		public PageConfig PageConfig
		{
			get { return this.pageConfig; }
			set { this.pageConfig = value; }
		}

		/// <summary>
		/// Maps a string key to a pair of XPath iterators. The setter uses the same
		/// clear-and-refill rule as ModificationHolder.
		/// </summary>
		private Dictionary<String, KeyValuePair<XPathNodeIterator, XPathNodeIterator>> multiExternalDataSourcePairs = new Dictionary<String, KeyValuePair<XPathNodeIterator, XPathNodeIterator>>();
		public Dictionary<String, KeyValuePair<XPathNodeIterator, XPathNodeIterator>> MultiExternalDataSourcePairs
		{
			get { return this.multiExternalDataSourcePairs; }
			set
			{
				if (value != null)
				{
					this.multiExternalDataSourcePairs.Clear();

					Dictionary<String, KeyValuePair<XPathNodeIterator, XPathNodeIterator>>.Enumerator myEnum = value.GetEnumerator();

					while (myEnum.MoveNext())
					{
						if (!this.multiExternalDataSourcePairs.ContainsKey(myEnum.Current.Key))
						{
							this.multiExternalDataSourcePairs.Add(myEnum.Current.Key, myEnum.Current.Value);
						}
					}
				}
			}
		}

		#region Search content

		/// <summary>
		/// Searches content only in user modifications.
		/// </summary>
		public Boolean SearchContentInUserModificationHolder(String xamlIdName)
		{
			// The shared result is reset first, so a miss leaves null instead of an earlier hit.
			// The first modification, in dictionary order, whose SearchContentById returns a
			// container wins.
			App.GeneratorModule.DataIteratorAtSearchedId = null;

			foreach (UserModification um in this.ModificationHolder.Values)
			{
				IContainer contOfLayout = um.SearchContentById(xamlIdName);
				if (contOfLayout != null)
				{
					// A hit from a user modification carries no RTML iterator, only the id and the
					// container that was found.
					DataIterator resultDataIter = new DataIterator()
					{
						RtmlIter = null,
						XamlIdName = xamlIdName,
						Container = contOfLayout,
					};

					App.GeneratorModule.DataIteratorAtSearchedId = resultDataIter;
					return true;
				}
			}

			return false;
		}
		/// <summary>
		/// Searches content in the layout files.
		/// </summary>
		public Boolean SearchContentInLayout(String xamlIdName)
		{
			// The root iterator built from DataFileRootIterator is the starting point handed to
			// every container's Find.
			DataIterator dataIterator = SolreVex.Report.Utils.Facility.CreateRootDataIterator(DataFileRootIterator);

			// The match uses exact, case-sensitive string equality, and an iterator with a null
			// XamlIdName never matches.
			Func<DataIterator, Boolean> predicate = (dataIter) => {
				if (dataIter != null)
					if (dataIter.XamlIdName != null && dataIter.XamlIdName == xamlIdName)
						return true;
				return false;
			};

			App.GeneratorModule.DataIteratorAtSearchedId = null;

			// The containers come from App.DataModel.Configuration rather than from this object's
			// layoutContainers field.
			foreach (IContainer cont in App.DataModel.Configuration.LayoutContainers)
			{
				// Each Find result overwrites the shared property, and the loop stops at the first
				// non-null one. If nothing matches, the property ends as null and the method
				// returns false.
				App.GeneratorModule.DataIteratorAtSearchedId = cont.Find(predicate, dataIterator);
				if (App.GeneratorModule.DataIteratorAtSearchedId != null)
				{
					break;
				}
			}

			return App.GeneratorModule.DataIteratorAtSearchedId != null;
		}
		#endregion
	}
}
