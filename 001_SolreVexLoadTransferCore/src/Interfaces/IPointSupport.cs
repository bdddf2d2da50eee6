/*
 * Describes a support at a numbered, named point, marked by SupportType as Support or Virtual.
 */
using SolreVex.LoadTransferCore.Enumerations;

namespace SolreVex.LoadTransferCore.Interfaces
{
    public interface IPointSupport
    {
        int PointNumber{ get; set; }
        string PointName{ get; set; }
        SupportType SupportType { get; set; }
    }
}
