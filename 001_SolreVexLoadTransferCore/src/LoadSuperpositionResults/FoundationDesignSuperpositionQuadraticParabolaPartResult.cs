using SolreVex.LoadTransferCore.CurveTypes;
using SolreVex.LoadTransferCore.DatabaseRepresentation;

namespace SolreVex.LoadTransferCore.LoadSuperpositionResults
{
    /// <summary>
    /// Class for superposition result of a quadratic parabola.
    /// </summary>
    public class FoundationDesignSuperpositionQuadraticParabolaPartResult : LoadSuperpositionQuadraticParabolaPartResult
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public FoundationDesignSuperpositionQuadraticParabolaPartResult()
            : this(new LoadSuperposition(), new QuadraticParabola(), new CurveSupport(), new PartTheory1stPlusDelta2ndOrder(),
                   new Point(), new Point(), new Point()) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FoundationDesignSuperpositionQuadraticParabolaPartResult"/> class.
        /// </summary>
        /// <param name="lc">Database representation of the load superposition.</param>
        /// <param name="qp">Database representation of the curve.</param>
        /// <param name="cs">Database representation of the curve support.</param>
        /// <param name="prt">Database representation of the load superposition on the curve.</param>
        /// <param name="start">Database representation of the start point.</param>
        /// <param name="end">Database representation of the end point.</param>
        /// <param name="pt2">Database representation of the second point.</param>
        internal FoundationDesignSuperpositionQuadraticParabolaPartResult(LoadSuperposition lc, QuadraticParabola qp, CurveSupport cs,
                                                                          PartTheory1stPlusDelta2ndOrder prt, Point start, Point end, Point pt2)
            : base(lc, qp, cs, prt, start, end, pt2) { }
    }
}
