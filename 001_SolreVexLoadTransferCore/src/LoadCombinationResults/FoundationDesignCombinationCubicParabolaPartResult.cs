/*
 * Adds no state of its own to the cubic-parabola combination result; both constructors end in the
 * base constructor. The load combination, parabola, support, part result and the four points are
 * passed to it unchanged.
 */
using SolreVex.LoadTransferCore.CurveTypes;
using SolreVex.LoadTransferCore.DatabaseRepresentation;
using SolreVex.LoadTransferCore.LoadCombinationResults;

namespace SolreVex.LoadTransferCore.LoadCombinationResults
{
	public class FoundationDesignCombinationCubicParabolaPartResult : LoadCombinationCubicParabolaPartResult
	{
		/// <summary>
		/// Builds a fresh default object for every argument; the four points are separate
		/// instances, used as start, end, pt2 and pt3 in that order.
		/// </summary>
		public FoundationDesignCombinationCubicParabolaPartResult()
			: this(new LoadCombination(), new CubicParabola(), new CurveSupport(), new PartTheory1stPlusDelta2ndOrder(), new SolreVex.LoadTransferCore.DatabaseRepresentation.Point(), new SolreVex.LoadTransferCore.DatabaseRepresentation.Point(), new SolreVex.LoadTransferCore.DatabaseRepresentation.Point(), new SolreVex.LoadTransferCore.DatabaseRepresentation.Point())
		{
		}

		/// <summary>
		/// Internal, so only this assembly can pass in existing objects; the argument order matches
		/// the base constructor exactly.
		/// </summary>
		internal FoundationDesignCombinationCubicParabolaPartResult(LoadCombination lc, CubicParabola cp, CurveSupport cs, PartTheory1stPlusDelta2ndOrder prt, SolreVex.LoadTransferCore.DatabaseRepresentation.Point start, SolreVex.LoadTransferCore.DatabaseRepresentation.Point end, SolreVex.LoadTransferCore.DatabaseRepresentation.Point pt2, SolreVex.LoadTransferCore.DatabaseRepresentation.Point pt3)
			: base(lc, cp, cs, prt, start, end, pt2, pt3)
		{
		}
	}
}
