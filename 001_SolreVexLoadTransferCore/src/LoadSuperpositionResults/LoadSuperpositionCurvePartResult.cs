/*
 * Holds what every load-superposition curve part result shares: a LoadSuperposition record and a
 * per-part result record. The support, curve and end points go on to CurvePartResult. Each
 * property forwards to one of the two private fields and is named after the member it reaches, so
 * PartAxStart maps to part.AxStart and LoadSuperpositionNumber to
 * loadSuperposition.LoadSuperpositionNumber. The derived classes for each curve type add their
 * geometry fields and call the six-argument constructor.
 */
using System.Collections.Generic;
using SolreVex.LoadTransferCore.CurveTypes;
using SolreVex.LoadTransferCore.DatabaseRepresentation;
using SolreVex.LoadTransferCore.Enumerations;
using SolreVex.LoadTransferCore.Interfaces;
using SolreVex.LoadTransferCore.LoadCaseResults;

namespace SolreVex.LoadTransferCore.LoadSuperpositionResults
{
	public abstract class LoadSuperpositionCurvePartResult : CurvePartResult, ILoadSuperposition
	{
		/// <summary>
		/// Backs the five superposition properties; it is set only by the six-argument constructor.
		/// </summary>
		private LoadSuperposition loadSuperposition;

		/// <summary>
		/// Backs every Part property; its start and end values are separate members of this one
		/// record.
		/// </summary>
		private PartTheory1stPlusDelta2ndOrder part;

		/// <summary>
		/// Leaves both fields at their default values, so the pass-through properties have nothing
		/// set to forward to; the derived classes shown all use the six-argument constructor
		/// instead.
		/// </summary>
		internal LoadSuperpositionCurvePartResult()
		{
		}

		/// <summary>
		/// The base receives the support before the curve, the reverse of this constructor's order,
		/// so take care when reordering. Neither stored argument is checked for null, and the
		/// properties use both fields without a guard.
		/// </summary>
		internal LoadSuperpositionCurvePartResult(LoadSuperposition lc, Curve cv, CurveSupport cs, PartTheory1stPlusDelta2ndOrder prt, SolreVex.LoadTransferCore.DatabaseRepresentation.Point start, SolreVex.LoadTransferCore.DatabaseRepresentation.Point end)
			: base(cs, cv, start, end)
		{
			loadSuperposition = lc;
			part = prt;
		}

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
		/// adding to it edits that list; the setter replaces the list on the superposition.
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
		/// Every Part property from here down forwards one member of part, with no range check or
		/// unit conversion.
		/// </summary>
		public int PartNumber
		{
			get
			{
				return part.PartNumber;
			}
			set
			{
				part.PartNumber = value;
			}
		}

		/// <summary>
		/// The start group, made of this position and Ax through Mz at start, is mirrored member
		/// for member by the end group from PartXEndPosition on. Keep the two groups in step when
		/// adding a component.
		/// </summary>
		public double PartXStartPosition
		{
			get
			{
				return part.XStartPosition;
			}
			set
			{
				part.XStartPosition = value;
			}
		}

		public double PartAxStart
		{
			get
			{
				return part.AxStart;
			}
			set
			{
				part.AxStart = value;
			}
		}

		public double PartAyStart
		{
			get
			{
				return part.AyStart;
			}
			set
			{
				part.AyStart = value;
			}
		}

		public double PartAzStart
		{
			get
			{
				return part.AzStart;
			}
			set
			{
				part.AzStart = value;
			}
		}

		public double PartMxStart
		{
			get
			{
				return part.MxStart;
			}
			set
			{
				part.MxStart = value;
			}
		}

		public double PartMyStart
		{
			get
			{
				return part.MyStart;
			}
			set
			{
				part.MyStart = value;
			}
		}

		public double PartMzStart
		{
			get
			{
				return part.MzStart;
			}
			set
			{
				part.MzStart = value;
			}
		}

		/// <summary>
		/// The end group has the same six components as the start group, read from the End members
		/// of part.
		/// </summary>
		public double PartXEndPosition
		{
			get
			{
				return part.XEndPosition;
			}
			set
			{
				part.XEndPosition = value;
			}
		}

		public double PartAxEnd
		{
			get
			{
				return part.AxEnd;
			}
			set
			{
				part.AxEnd = value;
			}
		}

		public double PartAyEnd
		{
			get
			{
				return part.AyEnd;
			}
			set
			{
				part.AyEnd = value;
			}
		}

		public double PartAzEnd
		{
			get
			{
				return part.AzEnd;
			}
			set
			{
				part.AzEnd = value;
			}
		}

		public double PartMxEnd
		{
			get
			{
				return part.MxEnd;
			}
			set
			{
				part.MxEnd = value;
			}
		}

		public double PartMyEnd
		{
			get
			{
				return part.MyEnd;
			}
			set
			{
				part.MyEnd = value;
			}
		}

		public double PartMzEnd
		{
			get
			{
				return part.MzEnd;
			}
			set
			{
				part.MzEnd = value;
			}
		}

		/// <summary>
		/// The D-prefixed members repeat the same six components for start and then end, each
		/// forwarded to the D member of part with the same name.
		/// </summary>
		public double PartDAxStart
		{
			get
			{
				return part.DAxStart;
			}
			set
			{
				part.DAxStart = value;
			}
		}

		public double PartDAyStart
		{
			get
			{
				return part.DAyStart;
			}
			set
			{
				part.DAyStart = value;
			}
		}

		public double PartDAzStart
		{
			get
			{
				return part.DAzStart;
			}
			set
			{
				part.DAzStart = value;
			}
		}

		public double PartDMxStart
		{
			get
			{
				return part.DMxStart;
			}
			set
			{
				part.DMxStart = value;
			}
		}

		public double PartDMyStart
		{
			get
			{
				return part.DMyStart;
			}
			set
			{
				part.DMyStart = value;
			}
		}

		public double PartDMzStart
		{
			get
			{
				return part.DMzStart;
			}
			set
			{
				part.DMzStart = value;
			}
		}

		public double PartDAxEnd
		{
			get
			{
				return part.DAxEnd;
			}
			set
			{
				part.DAxEnd = value;
			}
		}

		public double PartDAyEnd
		{
			get
			{
				return part.DAyEnd;
			}
			set
			{
				part.DAyEnd = value;
			}
		}

		public double PartDAzEnd
		{
			get
			{
				return part.DAzEnd;
			}
			set
			{
				part.DAzEnd = value;
			}
		}

		public double PartDMxEnd
		{
			get
			{
				return part.DMxEnd;
			}
			set
			{
				part.DMxEnd = value;
			}
		}

		public double PartDMyEnd
		{
			get
			{
				return part.DMyEnd;
			}
			set
			{
				part.DMyEnd = value;
			}
		}

		public double PartDMzEnd
		{
			get
			{
				return part.DMzEnd;
			}
			set
			{
				part.DMzEnd = value;
			}
		}
	}
}
