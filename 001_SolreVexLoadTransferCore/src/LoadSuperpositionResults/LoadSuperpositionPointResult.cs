/*
 * Presents a load-superposition result at a single point as one flat object. It is built from four
 * records: the superposition, the point, its result values and its support. Each interface
 * property forwards to one of these, with nothing computed, cached or checked. Unlike the
 * curve-part results, it has no base class and a public constructor.
 */
using System.Collections.Generic;
using SolreVex.LoadTransferCore.DatabaseRepresentation;
using SolreVex.LoadTransferCore.Enumerations;
using SolreVex.LoadTransferCore.Interfaces;
using SolreVex.LoadTransferCore.LoadSuperpositionResults;

namespace SolreVex.LoadTransferCore.LoadSuperpositionResults
{
	public class LoadSuperpositionPointResult : SolreVex.LoadTransferCore.Interfaces.IPoint, SolreVex.LoadTransferCore.Interfaces.IPointSupport, SolreVex.LoadTransferCore.Interfaces.IPointResultTheory1stPlusDelta2ndOrder, SolreVex.LoadTransferCore.Interfaces.ILoadSuperposition
	{
		/// <summary>
		/// Supplies PointNumber, PointName and the PointX, PointY and PointZ coordinates.
		/// </summary>
		private SolreVex.LoadTransferCore.DatabaseRepresentation.Point point;

		/// <summary>
		/// Supplies the five superposition properties, the same set the curve part results expose.
		/// </summary>
		private LoadSuperposition loadSuperposition;

		/// <summary>
		/// Supplies every PointResult property; each one maps to the member named by its suffix, so
		/// PointResultDMz maps to DMz.
		/// </summary>
		private SolreVex.LoadTransferCore.DatabaseRepresentation.PointResultTheory1stPlusDelta2ndOrder pointResult;

		/// <summary>
		/// Supplies only SupportType.
		/// </summary>
		private SolreVex.LoadTransferCore.DatabaseRepresentation.PointSupport pointSupport;

		public int LoadSuperpositionNumber
		{
			get
			{
				return loadSuperposition.LoadSuperpositionNumber;
			}
			set
			{
				loadSuperposition.LoadSuperpositionNumber = value;
			}
		}

		public CombinationCriterion CombinationCriterion
		{
			get
			{
				return loadSuperposition.CombinationCriterion;
			}
			set
			{
				loadSuperposition.CombinationCriterion = value;
			}
		}

		public LeadingResultCriterion LeadingResultCriterion
		{
			get
			{
				return loadSuperposition.LeadingResultCriterion;
			}
			set
			{
				loadSuperposition.LeadingResultCriterion = value;
			}
		}

		public string LoadSuperpositionDescription
		{
			get
			{
				return loadSuperposition.LoadSuperpositionDescription;
			}
			set
			{
				loadSuperposition.LoadSuperpositionDescription = value;
			}
		}

		/// <summary>
		/// Returns whatever list the superposition property returns, with no copy made here, so
		/// edits to it act on that list; the setter replaces the list on the superposition.
		/// </summary>
		public List<LoadCaseFactor> LoadCasesInSuperposition
		{
			get
			{
				return loadSuperposition.LoadCasesInSuperposition;
			}
			set
			{
				loadSuperposition.LoadCasesInSuperposition = value;
			}
		}

		/// <summary>
		/// Point members forward to point; the X, Y and Z names drop the Point prefix on the record
		/// side.
		/// </summary>
		public int PointNumber
		{
			get
			{
				return point.PointNumber;
			}
			set
			{
				point.PointNumber = value;
			}
		}

		public string PointName
		{
			get
			{
				return point.PointName;
			}
			set
			{
				point.PointName = value;
			}
		}

		public double PointX
		{
			get
			{
				return point.X;
			}
			set
			{
				point.X = value;
			}
		}

		public double PointY
		{
			get
			{
				return point.Y;
			}
			set
			{
				point.Y = value;
			}
		}

		public double PointZ
		{
			get
			{
				return point.Z;
			}
			set
			{
				point.Z = value;
			}
		}

		public SupportType SupportType
		{
			get
			{
				return pointSupport.SupportType;
			}
			set
			{
				pointSupport.SupportType = value;
			}
		}

		/// <summary>
		/// Ax through Mz come first; the D-prefixed group from PointResultDAx on repeats the same
		/// six components.
		/// </summary>
		public double PointResultAx
		{
			get
			{
				return pointResult.Ax;
			}
			set
			{
				pointResult.Ax = value;
			}
		}

		public double PointResultAy
		{
			get
			{
				return pointResult.Ay;
			}
			set
			{
				pointResult.Ay = value;
			}
		}

		public double PointResultAz
		{
			get
			{
				return pointResult.Az;
			}
			set
			{
				pointResult.Az = value;
			}
		}

		public double PointResultMx
		{
			get
			{
				return pointResult.Mx;
			}
			set
			{
				pointResult.Mx = value;
			}
		}

		public double PointResultMy
		{
			get
			{
				return pointResult.My;
			}
			set
			{
				pointResult.My = value;
			}
		}

		public double PointResultMz
		{
			get
			{
				return pointResult.Mz;
			}
			set
			{
				pointResult.Mz = value;
			}
		}

		/// <summary>
		/// Same six components as the group above, each forwarded to the matching D member of
		/// pointResult.
		/// </summary>
		public double PointResultDAx
		{
			get
			{
				return pointResult.DAx;
			}
			set
			{
				pointResult.DAx = value;
			}
		}

		public double PointResultDAy
		{
			get
			{
				return pointResult.DAy;
			}
			set
			{
				pointResult.DAy = value;
			}
		}

		public double PointResultDAz
		{
			get
			{
				return pointResult.DAz;
			}
			set
			{
				pointResult.DAz = value;
			}
		}

		public double PointResultDMx
		{
			get
			{
				return pointResult.DMx;
			}
			set
			{
				pointResult.DMx = value;
			}
		}

		public double PointResultDMy
		{
			get
			{
				return pointResult.DMy;
			}
			set
			{
				pointResult.DMy = value;
			}
		}

		public double PointResultDMz
		{
			get
			{
				return pointResult.DMz;
			}
			set
			{
				pointResult.DMz = value;
			}
		}

		/// <summary>
		/// Builds a fresh default record for each of the four parts, so every property works
		/// immediately with no null field.
		/// </summary>
		public LoadSuperpositionPointResult()
			: this(new LoadSuperposition(), new SolreVex.LoadTransferCore.DatabaseRepresentation.Point(), new PointResultTheory1stPlusDelta2ndOrder(), new PointSupport())
		{
		}

		/// <summary>
		/// Stores the four objects exactly as given, without null checks; a null argument only
		/// shows up when one of its properties is used.
		/// </summary>
		public LoadSuperpositionPointResult(LoadSuperposition lc, SolreVex.LoadTransferCore.DatabaseRepresentation.Point pt, PointResultTheory1stPlusDelta2ndOrder ptRes, PointSupport ptSupport)
		{
			loadSuperposition = lc;
			point = pt;
			pointResult = ptRes;
			pointSupport = ptSupport;
		}
	}
}
