using SolreVex.LoadTransferCore.CurveTypes;
using SolreVex.LoadTransferCore.DatabaseRepresentation;

namespace SolreVex.LoadTransferCore.LoadSuperpositionResults
{
    /// <summary>
    /// Class for superposition result of a circular arc.
    /// </summary>
    public class FoundationDesignSuperpositionCircularArcPartResult : LoadSuperpositionCircularArcPartResult
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public FoundationDesignSuperpositionCircularArcPartResult()
            : this(new LoadSuperposition(), new CircularArc(), new CurveSupport(), new PartTheory1stPlusDelta2ndOrder(),
                   new Point(), new Point(), new Point()) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FoundationDesignSuperpositionCircularArcPartResult"/> class.
        /// </summary>
        /// <param name="lc">Database representation of the load superposition.</param>
        /// <param name="ca">Database representation of the curve.</param>
        /// <param name="cs">Database representation of the curve support.</param>
        /// <param name="prt">Database representation of the load superposition on the curve.</param>
        /// <param name="start">Database representation of the start point.</param>
        /// <param name="end">Database representation of the end point.</param>
        /// <param name="centre">Database representation of the central point.</param>
        internal FoundationDesignSuperpositionCircularArcPartResult(LoadSuperposition lc, CircularArc ca, CurveSupport cs,
                                                                    PartTheory1stPlusDelta2ndOrder prt, Point start, Point end, Point centre)
            : base(lc, ca, cs, prt, start, end, centre) { }
    }
}
