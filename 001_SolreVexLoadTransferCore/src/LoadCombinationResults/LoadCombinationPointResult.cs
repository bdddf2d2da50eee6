/*
 * Gives one flat view of a point's result under a load combination by joining four objects: the
 * LoadCombination, the Point with its number, name and coordinates, the PointSupport with its
 * support type, and a PointResultTheory1stPlusDelta2ndOrder that holds the result values. It
 * stores no values itself; every property gets and sets a member of one of these objects, which
 * lets one class meet the four interfaces it lists.
 */
using System.Collections.Generic;
using SolreVex.LoadTransferCore.DatabaseRepresentation;
using SolreVex.LoadTransferCore.Enumerations;
using SolreVex.LoadTransferCore.Interfaces;

namespace SolreVex.LoadTransferCore.LoadCombinationResults
{
    public class LoadCombinationPointResult : IPoint, IPointSupport, IPointResultTheory1stPlusDelta2ndOrder, ILoadCombination
    {
        private Point point;
        private LoadCombination loadCombination;
        private PointResultTheory1stPlusDelta2ndOrder pointResult;
        private PointSupport pointSupport;

        /// <summary>
        /// Without arguments, empty objects are created in the order the full constructor expects,
        /// so no property meets a null field.
        /// </summary>
        public LoadCombinationPointResult() : this(new LoadCombination(), new Point(), new PointResultTheory1stPlusDelta2ndOrder(), new PointSupport())
        {
        }
        /// <summary>
        /// Arguments are stored as given, and each must be non-null before the properties that
        /// forward to it are used.
        /// </summary>
        public LoadCombinationPointResult(LoadCombination lc, Point pt, PointResultTheory1stPlusDelta2ndOrder ptRes, PointSupport ptSupport)
        {
            loadCombination = lc;
            point = pt;
            pointResult = ptRes;
            pointSupport = ptSupport;
        }

        public int LoadCombinationNumber { get => loadCombination.LoadCombinationNumber; set => loadCombination.LoadCombinationNumber = value; }
        public CombinationCriterion LoadCombinationCriterion { get => loadCombination.LoadCombinationCriterion; set => loadCombination.LoadCombinationCriterion = value; }
        public string LoadCombinationDescription { get => loadCombination.LoadCombinationDescription; set => loadCombination.LoadCombinationDescription = value; }
        /// <summary>
        /// Returns the combination's own list, so changes to it reach the combination.
        /// </summary>
        public List<LoadCaseFactor> LoadCasesInCombination { get => loadCombination.LoadCasesInCombination; set => loadCombination.LoadCasesInCombination = value; }
        public int PointNumber { get => point.PointNumber; set => point.PointNumber = value; }
        public string PointName { get => point.PointName; set => point.PointName = value; }
        /// <summary>
        /// PointX, PointY and PointZ map to X, Y and Z on the point.
        /// </summary>
        public double PointX { get => point.X; set => point.X = value; }
        public double PointY { get => point.Y; set => point.Y = value; }
        public double PointZ { get => point.Z; set => point.Z = value; }
        public SupportType SupportType { get => pointSupport.SupportType; set => pointSupport.SupportType = value; }
        /// <summary>
        /// Result properties add a PointResult prefix to the result object's names, e.g.
        /// PointResultMy reads and writes pointResult.My.
        /// </summary>
        public double PointResultAx { get => pointResult.Ax; set => pointResult.Ax = value; }
        public double PointResultAy { get => pointResult.Ay; set => pointResult.Ay = value; }
        public double PointResultAz { get => pointResult.Az; set => pointResult.Az = value; }
        public double PointResultMx { get => pointResult.Mx; set => pointResult.Mx = value; }
        public double PointResultMy { get => pointResult.My; set => pointResult.My = value; }
        public double PointResultMz { get => pointResult.Mz; set => pointResult.Mz = value; }
        /// <summary>
        /// The D-prefixed group maps the same way, e.g. PointResultDAx reads and writes
        /// pointResult.DAx.
        /// </summary>
        public double PointResultDAx { get => pointResult.DAx; set => pointResult.DAx = value; }
        public double PointResultDAy { get => pointResult.DAy; set => pointResult.DAy = value; }
        public double PointResultDAz { get => pointResult.DAz; set => pointResult.DAz = value; }
        public double PointResultDMx { get => pointResult.DMx; set => pointResult.DMx = value; }
        public double PointResultDMy { get => pointResult.DMy; set => pointResult.DMy = value; }
        public double PointResultDMz { get => pointResult.DMz; set => pointResult.DMz = value; }
    }
}
