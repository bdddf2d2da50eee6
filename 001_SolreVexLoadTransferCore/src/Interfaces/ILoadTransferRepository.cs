/*
 * Describes a store that exposes the numbers of point supports, curve supports, load cases,
 * combinations and superpositions. It reads and writes point results one at a time.
 */
using SolreVex.LoadTransferCore.LoadCaseResults;
using System.Collections.Generic;

namespace SolreVex.LoadTransferCore.Interfaces
{
    public interface ILoadTransferRepository
    {
        List<int> PointSupportNumbers { get; }
        List<int> CurveSupportNumbers { get; }
        List<int> LoadCaseNumbers { get; }
        List<int> LoadCombinationNumbers { get; }
        List<int> LoadSuperpositionNumbers { get; }
        /// <summary>
        /// Each result is found by both the load case number and the point number.
        /// </summary>
        LoadCasePointResult getLoadCasePointResult(int loadCaseNumber, int pointNumber);
        void setLoadCasePointResult(LoadCasePointResult loadCasePointResult);
    }
}
