namespace SolreVex.LoadTransferCore.Interfaces
{
    /// <summary>
    /// A straight line adds nothing to the curve: start and end point define it.
    /// </summary>
    public interface IStraightLine : ICurve
    {
    }
}
