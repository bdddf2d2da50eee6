/*
 * Flattens an elliptical-arc part result of a load combination. The centre point id and the start
 * and end angles go to the wrapped EllipticalArc, and the centre coordinates to a separate Point.
 * The angles forwarded here are the arc's double properties, not their XML string twins.
 */
using SolreVex.LoadTransferCore.CurveTypes;
using SolreVex.LoadTransferCore.DatabaseRepresentation;
using SolreVex.LoadTransferCore.Interfaces;

namespace SolreVex.LoadTransferCore.LoadCombinationResults
{
    public class LoadCombinationEllipticalArcPartResult : LoadCombinationCurvePartResult, IEllipticalArc
    {
        private EllipticalArc ellipticalArc;
        private Point centrePoint;

        /// <summary>
        /// Three fresh Points fill start, end and centre, so each forwarded property has a target.
        /// </summary>
        public LoadCombinationEllipticalArcPartResult() : this(new LoadCombination(), new EllipticalArc(), new CurveSupport(), new PartTheory1stPlusDelta2ndOrder(), new Point(), new Point(), new Point())
        {
        }
        /// <summary>
        /// The same EllipticalArc goes both to the base and to this field, so angles set here land
        /// on the arc given to the base.
        /// </summary>
        internal LoadCombinationEllipticalArcPartResult(LoadCombination lc, EllipticalArc ea, CurveSupport cs, PartTheory1stPlusDelta2ndOrder prt, Point start, Point end, Point centre)
            : base(lc, ea, cs, prt, start, end)
        {
            ellipticalArc = ea;
            centrePoint = centre;
        }
        
        public int CentrePointId
        {
            get => ellipticalArc.CentrePointId;
            set => ellipticalArc.CentrePointId = value;
        }
        public double StartAngle
        {
            get => ellipticalArc.StartAngle;
            set => ellipticalArc.StartAngle = value;
        }
        public double EndAngle
        {
            get => ellipticalArc.EndAngle;
            set => ellipticalArc.EndAngle = value;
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
