/*
 * Describes an elliptical arc as a curve with a centre point and start and end angles.
 */
using SolreVex.LoadTransferCore.Enumerations;

namespace SolreVex.LoadTransferCore.Interfaces
{
    public interface IEllipticalArc : ICurve
    {
        int CentrePointId { get; set; }
        double CentrePointX { get; set; }
        double CentrePointY { get; set; }
        double CentrePointZ { get; set; }
        /// <summary>
        /// This interface fixes no unit or direction for the angles.
        /// </summary>
        double StartAngle { get; set; }
        double EndAngle { get; set; }
    }
}
