/*
 * Describes a numbered load case with a text description and a StateAttribute that classifies it.
 */
using SolreVex.LoadTransferCore.Enumerations;

namespace SolreVex.LoadTransferCore.Interfaces
{
    public interface ILoadCase
    {
        int LoadCaseNumber { get; set; }
        StateAttribute LoadCaseStateAttribute { get; set; }
        string LoadCaseDescription { get; set; }
    }
}
