/*
 * Presents a circular-arc part result of a load combination as one flat object. The centre point
 * id is read and written on the wrapped CircularArc, and the centre coordinates on a separate
 * Point, while the base takes the combination, part, support and end points. The id and the
 * coordinates live in different objects, so nothing here keeps them matching.
 */
using SolreVex.LoadTransferCore.CurveTypes;
using SolreVex.LoadTransferCore.DatabaseRepresentation;
using SolreVex.LoadTransferCore.Interfaces;

namespace SolreVex.LoadTransferCore.LoadCombinationResults
{
    public class LoadCombinationCircularArcPartResult : LoadCombinationCurvePartResult, ICircularArc
    {
        private CircularArc circularArc;
        private Point centrePoint;

        /// <summary>
        /// The parameterless form builds empty objects, one Point each for start, end and centre,
        /// so no field is null.
        /// </summary>
        public LoadCombinationCircularArcPartResult() : this(new LoadCombination(), new CircularArc(), new CurveSupport(), new PartTheory1stPlusDelta2ndOrder(), new Point(), new Point(), new Point())
        {
        }
        /// <summary>
        /// The same CircularArc goes both to the base and to this field, so CentrePointId acts on
        /// the arc given to the base.
        /// </summary>
        internal LoadCombinationCircularArcPartResult(LoadCombination lc, CircularArc ca, CurveSupport cs, PartTheory1stPlusDelta2ndOrder prt, Point start, Point end, Point centre)
            : base(lc, ca, cs, prt, start, end)
        {
            circularArc = ca;
            centrePoint = centre;
        }

        public int CentrePointId
        {
            get => circularArc.CentrePointId;
            set => circularArc.CentrePointId = value;
        }
        public double CentrePointX
        {
            get => centrePoint.X;
            set => centrePoint.X = value;
        }
        public double CentrePointY
        {
            get => centrePoint.Y;
            set => centrePoint.Y = value;
        }
        public double CentrePointZ
        {
            get => centrePoint.Z;
            set => centrePoint.Z = value;
        }
    }
}
