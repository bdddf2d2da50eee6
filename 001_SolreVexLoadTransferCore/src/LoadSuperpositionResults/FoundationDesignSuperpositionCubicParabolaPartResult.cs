using SolreVex.LoadTransferCore.CurveTypes;
using SolreVex.LoadTransferCore.DatabaseRepresentation;

namespace SolreVex.LoadTransferCore.LoadSuperpositionResults
{
    /// <summary>
    /// Class for superposition result of a cubic parabola.
    /// </summary>
    public class FoundationDesignSuperpositionCubicParabolaPartResult : LoadSuperpositionCubicParabolaPartResult
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public FoundationDesignSuperpositionCubicParabolaPartResult()
            : this(new LoadSuperposition(), new CubicParabola(), new CurveSupport(), new PartTheory1stPlusDelta2ndOrder(),
                   new Point(), new Point(), new Point(), new Point()) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FoundationDesignSuperpositionCubicParabolaPartResult"/> class.
        /// </summary>
        /// <param name="lc">Database representation of the load superposition.</param>
        /// <param name="cp">Database representation of the curve.</param>
        /// <param name="cs">Database representation of the curve support.</param>
        /// <param name="prt">Database representation of the load superposition on the curve.</param>
        /// <param name="start">Database representation of the start point.</param>
        /// <param name="end">Database representation of the end point.</param>
        /// <param name="pt2">Database representation of the second point.</param>
        /// <param name="pt3">Database representation of the third point.</param>
        internal FoundationDesignSuperpositionCubicParabolaPartResult(LoadSuperposition lc, CubicParabola cp, CurveSupport cs,
                                                                      PartTheory1stPlusDelta2ndOrder prt, Point start, Point end, Point pt2, Point pt3)
            : base(lc, cp, cs, prt, start, end, pt2, pt3) { }
    }
}
