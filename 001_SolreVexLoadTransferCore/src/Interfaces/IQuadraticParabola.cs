/*
 * Extends the curve contract with one intermediate point, Point2, held as an id and X, Y, Z
 * coordinates.
 */
using SolreVex.LoadTransferCore.Enumerations;

namespace SolreVex.LoadTransferCore.Interfaces
{
    public interface IQuadraticParabola : ICurve
    {
        int Point2Id { get; set; }
        double Point2X { get; set; }
        double Point2Y { get; set; }
        double Point2Z { get; set; }
    }
}
