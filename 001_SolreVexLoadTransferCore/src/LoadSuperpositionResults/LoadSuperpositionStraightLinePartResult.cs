/*
 * Names the straight-line case of a load-superposition curve part result. It needs no geometry
 * beyond the two end points, so all of its data comes from LoadSuperpositionCurvePartResult and
 * CurvePartResult.
 */
using SolreVex.LoadTransferCore.CurveTypes;
using SolreVex.LoadTransferCore.DatabaseRepresentation;

namespace SolreVex.LoadTransferCore.LoadSuperpositionResults
{
	public class LoadSuperpositionStraightLinePartResult : LoadSuperpositionCurvePartResult, SolreVex.LoadTransferCore.Interfaces.IStraightLine, SolreVex.LoadTransferCore.Interfaces.ICurve
	{
		public LoadSuperpositionStraightLinePartResult()
			: this(new LoadSuperposition(), new StraightLine(), new CurveSupport(), new PartTheory1stPlusDelta2ndOrder(), new SolreVex.LoadTransferCore.DatabaseRepresentation.Point(), new SolreVex.LoadTransferCore.DatabaseRepresentation.Point())
		{
		}

		/// <summary>
		/// Passes everything to the base in the same order; unlike the arc and parabola classes, it
		/// keeps no field of its own.
		/// </summary>
		internal LoadSuperpositionStraightLinePartResult(LoadSuperposition lc, StraightLine sl, CurveSupport cs, PartTheory1stPlusDelta2ndOrder prt, SolreVex.LoadTransferCore.DatabaseRepresentation.Point start, SolreVex.LoadTransferCore.DatabaseRepresentation.Point end)
			: base(lc, sl, cs, prt, start, end)
		{
		}
	}
}
