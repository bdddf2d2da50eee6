using SolreVex.LoadTransferCore.CurveTypes;
using SolreVex.LoadTransferCore.DatabaseRepresentation;

namespace SolreVex.LoadTransferCore.LoadSuperpositionResults
{
    /// <summary>
    /// Class for superposition result of a straight line.
    /// </summary>
    public class FoundationDesignSuperpositionStraightLinePartResult : LoadSuperpositionStraightLinePartResult
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public FoundationDesignSuperpositionStraightLinePartResult()
            : this(new LoadSuperposition(), new StraightLine(), new CurveSupport(), new PartTheory1stPlusDelta2ndOrder(),
                   new Point(), new Point()) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FoundationDesignSuperpositionStraightLinePartResult"/> class.
        /// </summary>
        /// <param name="lc">Database representation of the load superposition.</param>
        /// <param name="sl">Database representation of the curve.</param>
        /// <param name="cs">Database representation of the curve support.</param>
        /// <param name="prt">Database representation of the load superposition on the curve.</param>
        /// <param name="start">Database representation of the start point.</param>
        /// <param name="end">Database representation of the end point.</param>
        internal FoundationDesignSuperpositionStraightLinePartResult(LoadSuperposition lc, StraightLine sl, CurveSupport cs,
                                                                     PartTheory1stPlusDelta2ndOrder prt, Point start, Point end)
            : base(lc, sl, cs, prt, start, end) { }
    }
}
