/*
 * Adds no state of its own to the circular-arc combination result; both constructors end in the
 * base constructor. The load combination, arc, support, part result and the start, end and centre
 * points are passed to it unchanged.
 */
using SolreVex.LoadTransferCore.CurveTypes;
using SolreVex.LoadTransferCore.DatabaseRepresentation;
using SolreVex.LoadTransferCore.LoadCombinationResults;

namespace SolreVex.LoadTransferCore.LoadCombinationResults
{
	public class FoundationDesignCombinationCircularArcPartResult : LoadCombinationCircularArcPartResult
	{
		/// <summary>
		/// Builds a fresh default object for every argument, so none reaches the base as null and
		/// the three points are separate instances.
		/// </summary>
		public FoundationDesignCombinationCircularArcPartResult()
			: this(new LoadCombination(), new CircularArc(), new CurveSupport(), new PartTheory1stPlusDelta2ndOrder(), new SolreVex.LoadTransferCore.DatabaseRepresentation.Point(), new SolreVex.LoadTransferCore.DatabaseRepresentation.Point(), new SolreVex.LoadTransferCore.DatabaseRepresentation.Point())
		{
		}

		/// <summary>
		/// Internal, so only this assembly can pass in existing objects; the argument order matches
		/// the base constructor exactly.
		/// </summary>
		internal FoundationDesignCombinationCircularArcPartResult(LoadCombination lc, CircularArc ca, CurveSupport cs, PartTheory1stPlusDelta2ndOrder prt, SolreVex.LoadTransferCore.DatabaseRepresentation.Point start, SolreVex.LoadTransferCore.DatabaseRepresentation.Point end, SolreVex.LoadTransferCore.DatabaseRepresentation.Point centre)
			: base(lc, ca, cs, prt, start, end, centre)
		{
		}
	}
}
