using System;
using System.Linq;
using System.Windows;

namespace SolreVex.Report.Utils
{
	/// <summary>
	/// These switches are constants or getters with fixed values. Changing behaviour means editing
	/// here and rebuilding.
	/// </summary>
	internal static class Flags 
	{
		/// <summary>
		/// If true, the embedded EMF BitmapStreams are copied into a file stored in TEMP dir.
		/// This was useful because in RtReport the creation of bitmaps from TEMP was more reliable 
		/// than the bitmaps streams.
		/// </summary>
		public static readonly bool placeTemporaryEmfEmbeddedBitmapsInProjectDir = false;
		/// <summary>
		/// Applies only together with the TEMP copying of embedded EMF bitmaps described above.
		/// </summary>
		public static readonly bool keepTemporaryEmfEmbeddedBitmaps = false;

		/// <summary>
		/// outlineTreeDefaultExpansionDepth determines, how many layers of the RTmn Report tree will be expanded at startup
		/// 0 means, the PDF Root layer only will be expanded.
		/// 1 means, the PDF Root and the Document Top Level 
		/// etc..
		/// </summary>
		public static readonly int outlineTreeDefaultExpansionDepth = 1;

		/// <summary>
		/// Every getter below always returns the same fixed value, so branches on them never change
		/// at run time.
		/// </summary>
		public static bool IsLazyGeneration
		{
			get
			{
				return true;
			}
		}

		public static bool IsAsynchronousAssembly 
		{ 
			get
			{
				return true;
			}
		}
		public static bool FinallyLookForImagesInLayoutDirectories 
		{ 
			get
			{
				return true;
			}
		}
			
		public static bool IsEnabledOutlineRoot 
		{ 
			get
			{
				return true;
			}
		}
			
		/// <summary>
		/// Flag <see cref="DoKeepUnresolvedUserModifications"/> controls, if the property 
		/// <see cref="Report.Fx.Reorganizer.ModificationsUnresolved"/> 
		/// is ignored at subsequent Reorganize() calls
		/// This property is persisted in the mrk instance.
		/// </summary>
		public static bool DoKeepUnresolvedUserModifications
		{ 
			get
			{
				return true;
			}
		}
			
		/// <summary>
		/// Flag <see cref="UseIdToBlockMap"/> controls, if ids in report elements are marked in the cross 
		/// reference table and access the respective blocks instead of the usual name matching. 
		/// Only used in the ribbon B in LayoutChanges.Reorganize()
		/// </summary>
		public static bool UseIdToBlockMap
		{ 
			get
			{
				return true;
			}
		}

		public static bool UseBlockGeneration
		{
			get
			{
				return true;
			}
		}
		public static bool UseDynamicStyleResource
		{
			get
			{
				return false;
			}
		}
		public static bool HasTableToolTips 
		{
			get
			{
				return true;
			}
		}

		public static bool DoRemoveUnpaidDataFile 
		{
			get
			{
				return true;
			}
		}

		public static bool CanCollapsePrintPreviewButton
		{
			get
			{
				return true;
			}
		}
	}
}
