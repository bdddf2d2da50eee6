/*
 * Describes a numbered load superposition that pairs a combination criterion with a leading result
 * criterion. That criterion names a result component and whether its minimum or maximum leads. The
 * load cases are listed as LoadCaseFactor entries.
 */
using SolreVex.LoadTransferCore.Enumerations;
using SolreVex.LoadTransferCore.DatabaseRepresentation;
using System.Collections.Generic;

namespace SolreVex.LoadTransferCore.Interfaces
{
    public interface ILoadSuperposition
    {
        int LoadSuperpositionNumber { get; set; }
        LeadingResultCriterion LeadingResultCriterion { get; set; }
        CombinationCriterion CombinationCriterion { get; set; }
        string LoadSuperpositionDescription { get; set; }
        List<LoadCaseFactor> LoadCasesInSuperposition { get; set; }
    }
}
