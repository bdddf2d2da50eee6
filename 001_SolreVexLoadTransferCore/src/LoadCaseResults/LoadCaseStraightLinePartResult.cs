using SolreVex.LoadTransferCore.Interfaces;
using SolreVex.LoadTransferCore.CurveTypes;
using SolreVex.LoadTransferCore.DatabaseRepresentation;

namespace SolreVex.LoadTransferCore.LoadCaseResults
{
	/// <summary>
	/// A straight line needs only its start and end points, so it adds no state beyond the base
	/// class; everything comes from the shared curve, support, load case and part objects.
	/// </summary>
	public class LoadCaseStraightLinePartResult : LoadCaseCurvePartResult, IStraightLine, ICurve
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="LoadTransferCore.LoadCaseResults.LoadCaseStraightLinePartResult"/> class.
		/// </summary>
		public LoadCaseStraightLinePartResult()
			: this(new LoadCase(), new StraightLine(), new CurveSupport(),
					 new PartTheory1stOrder(), new Point(), new Point()) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="LoadTransferCore.LoadCaseResults.LoadCaseStraightLinePartResult"/> class.
		/// </summary>
		/// <param name="lc">Database representation of the load case</param>
		/// <param name="sl">Database representation of the curve</param>
		/// <param name="cs">Database representation of the curve support</param>
		/// <param name="prt">Database representation of the load case on the curve</param>
		/// <param name="start">Database representation of the start point</param>
		/// <param name="end">Database representation of the end point</param>
		internal LoadCaseStraightLinePartResult(LoadCase lc, StraightLine sl, CurveSupport cs,
												  PartTheory1stOrder prt, Point start, Point end)
			: base(lc, sl, cs, prt, start, end) {}
	}
}
