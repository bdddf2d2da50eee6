/*
 * Describes a circular arc as a curve plus a centre point, held as an id and X, Y, Z coordinates.
 */
using SolreVex.LoadTransferCore.Enumerations;

namespace SolreVex.LoadTransferCore.Interfaces
{
    public interface ICircularArc : ICurve
    {
        int CentrePointId { get; set; }
        double CentrePointX { get; set; }
        double CentrePointY { get; set; }
        double CentrePointZ { get; set; }
    }
}
