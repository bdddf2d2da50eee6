/*
 * Adds no state of its own to the quadratic-parabola combination result; both constructors end in
 * the base constructor. The load combination, parabola, support, part result and the start, end
 * and second points are passed to it unchanged.
 */
using SolreVex.LoadTransferCore.CurveTypes;
using SolreVex.LoadTransferCore.DatabaseRepresentation;
using SolreVex.LoadTransferCore.LoadCombinationResults;

namespace SolreVex.LoadTransferCore.LoadCombinationResults
{
	public class FoundationDesignCombinationQuadraticParabolaPartResult : LoadCombinationQuadraticParabolaPartResult
	{
		/// <summary>
		/// Builds a fresh default object for every argument; the three points are separate
		/// instances, used as start, end and pt2 in that order.
		/// </summary>
		public FoundationDesignCombinationQuadraticParabolaPartResult()
			: this(new LoadCombination(), new QuadraticParabola(), new CurveSupport(), new PartTheory1stPlusDelta2ndOrder(), new SolreVex.LoadTransferCore.DatabaseRepresentation.Point(), new SolreVex.LoadTransferCore.DatabaseRepresentation.Point(), new SolreVex.LoadTransferCore.DatabaseRepresentation.Point())
		{
		}

		/// <summary>
		/// Internal, so only this assembly can pass in existing objects; the argument order matches
		/// the base constructor exactly.
		/// </summary>
		internal FoundationDesignCombinationQuadraticParabolaPartResult(LoadCombination lc, QuadraticParabola qp, CurveSupport cs, PartTheory1stPlusDelta2ndOrder prt, SolreVex.LoadTransferCore.DatabaseRepresentation.Point start, SolreVex.LoadTransferCore.DatabaseRepresentation.Point end, SolreVex.LoadTransferCore.DatabaseRepresentation.Point pt2)
			: base(lc, qp, cs, prt, start, end, pt2)
		{
		}
	}
}
