/*
 * Names a point result for a combination and adds nothing to LoadCombinationPointResult; both
 * constructors pass the combination, point, result and support straight to the base.
 */
using SolreVex.LoadTransferCore.DatabaseRepresentation;
using SolreVex.LoadTransferCore.LoadCombinationResults;

namespace SolreVex.LoadTransferCore.LoadCombinationResults
{
	public class FoundationDesignCombinationPointResult : LoadCombinationPointResult
	{
		public FoundationDesignCombinationPointResult()
			: this(new LoadCombination(), new SolreVex.LoadTransferCore.DatabaseRepresentation.Point(), new PointResultTheory1stPlusDelta2ndOrder(), new PointSupport())
		{
		}

		/// <summary>
		/// Unlike the curve-part constructors, this one is public, so code outside the assembly can
		/// supply its own objects.
		/// </summary>
		public FoundationDesignCombinationPointResult(LoadCombination lc, SolreVex.LoadTransferCore.DatabaseRepresentation.Point pt, PointResultTheory1stPlusDelta2ndOrder ptRes, PointSupport ptSupport)
			: base(lc, pt, ptRes, ptSupport)
		{
		}
	}
}
