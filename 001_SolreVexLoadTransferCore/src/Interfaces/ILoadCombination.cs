/*
 * Describes a numbered load combination with a combination criterion and a description. It lists
 * the load cases it includes as LoadCaseFactor entries.
 */
using SolreVex.LoadTransferCore.DatabaseRepresentation;
using SolreVex.LoadTransferCore.Enumerations;
using System.Collections.Generic;

namespace SolreVex.LoadTransferCore.Interfaces
{
    public interface ILoadCombination
    {
        int LoadCombinationNumber { get; set; }
        CombinationCriterion LoadCombinationCriterion { get; set; }
        string LoadCombinationDescription { get; set; }
        List<LoadCaseFactor> LoadCasesInCombination { get; set; }
    }
}
