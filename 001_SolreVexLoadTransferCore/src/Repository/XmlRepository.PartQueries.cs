/*
 * Looks up and records load-transfer results held in the in-memory collections of xmlDatabase,
 * which are changed in place. The public part getters first find one result set by its
 * combination, superposition or load-case number, then the curve by its curve number, and copy the
 * part numbers or X start positions out in stored order. The foundation design combination setters
 * work as find-or-create chains. They add missing point, support, curve and combination records
 * first, then the combination result and its point or curve entries. The point result getter walks
 * the same chain back and returns null as soon as any link is missing.
 */
using SolreVex.LoadTransferCore.CurveTypes;
using SolreVex.LoadTransferCore.DatabaseRepresentation;
using SolreVex.LoadTransferCore.Interfaces;
using SolreVex.LoadTransferCore.LoadCombinationResults;
using SolreVex.LoadTransferCore.LoadSuperpositionResults;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace SolreVex.LoadTransferCore.Repository
{
    public partial class XmlRepository : ILoadTransferRepository
    {

        #region Load Combination Results

        #region Curve Results

        /// <summary>
        /// Both Single calls throw InvalidOperationException unless exactly one element matches.
        /// For example, if combinations 1 and 2 exist and 2 has curves 5 and 7, then (2, 7) returns
        /// curve 7, while (3, 7) throws because no combination 3 exists, and so do two stored
        /// entries for combination 2.
        /// </summary>
        private CurveResult getCurveResultByLoadCombinationNumberAndCurveNumber(int loadCombinationNumber, int curveNumber)
        {
            return xmlDatabase.LoadCombinationResults.Where(lcr => lcr.LoadCombinationNumber == loadCombinationNumber)
                .Select(lcr => lcr.CurveResults).Single().Where(cr => cr.CurveNumber == curveNumber).Single();
        }

        #endregion



        /// <summary>
        /// Callers must pass a combination and curve that were already stored, because the
        /// Single-based lookup throws rather than returning an empty list.
        /// </summary>
        public List<int> getPartNumbersForFoundationDesignCombinationAndCurve(int loadCombinationNumber, int curveNumber)
        {
            CurveResult curveResult = getCurveResultByFoundationDesignCombinationNumberAndCurveNumber(loadCombinationNumber, curveNumber);
            List<int> partNumbers = new List<int>();
            // foreach casts each element to PartTheory1stPlusDelta2ndOrder, so a part of another
            // type in this curve throws InvalidCastException.
            foreach (PartTheory1stPlusDelta2ndOrder part in curveResult.Parts)
            {
                partNumbers.Add(part.PartNumber);
            }
            return partNumbers;
        }

        /// <summary>
        /// Same lookup as the load combination version, but it searches
        /// FoundationDesignCombinationResults, which the setters at the end of this file fill.
        /// </summary>
        private CurveResult getCurveResultByFoundationDesignCombinationNumberAndCurveNumber(int loadCombinationNumber, int curveNumber)
        {
            return xmlDatabase.FoundationDesignCombinationResults.Where(lcr => lcr.LoadCombinationNumber == loadCombinationNumber)
                .Select(lcr => lcr.CurveResults).Single().Where(cr => cr.CurveNumber == curveNumber).Single();
        }

        /// <summary>
        /// Positions come back in the order the parts are stored in the curve result, with one
        /// entry per part and no sorting.
        /// </summary>
        public List<double> getFoundationDesignCombinationPartXStartPositions(int loadCombinationNumber, int curveNumber)
        {
            CurveResult curveResult = getCurveResultByFoundationDesignCombinationNumberAndCurveNumber(loadCombinationNumber, curveNumber);
            List<double> partXStartPositions = new List<double>();
            foreach (PartTheory1stPlusDelta2ndOrder part in curveResult.Parts)
            {
                partXStartPositions.Add(part.XStartPosition);
            }
            return partXStartPositions;
        }

        /// <summary>
        /// Throws instead of returning an empty list when the superposition or the curve is
        /// missing.
        /// </summary>
        public List<int> getPartNumbersForFoundationDesignSuperpositionAndCurve(int loadSuperpositionNumber, int curveNumber)
        {
            CurveResult curveResult = getCurveResultByFoundationDesignSuperpositionNumberAndCurveNumber(loadSuperpositionNumber, curveNumber);
            List<int> partNumbers = new List<int>();
            foreach (PartTheory1stPlusDelta2ndOrder part in curveResult.Parts)
            {
                partNumbers.Add(part.PartNumber);
            }
            return partNumbers;
        }
        /// <summary>
        /// Superposition results are keyed by LoadSuperpositionNumber instead of a combination
        /// number, and there must be exactly one match at both levels.
        /// </summary>
        private CurveResult getCurveResultByFoundationDesignSuperpositionNumberAndCurveNumber(int loadSuperpositionNumber, int curveNumber)
        {
            return xmlDatabase.FoundationDesignSuperpositionResults.Where(lcr => lcr.LoadSuperpositionNumber == loadSuperpositionNumber)
                .Select(lcr => lcr.CurveResults).Single().Where(cr => cr.CurveNumber == curveNumber).Single();
        }

        /// <summary>
        /// Positions come back in stored part order, with duplicates kept.
        /// </summary>
        public List<double> getFoundationDesignSuperpositionPartXStartPositions(int loadSuperpositionNumber, int curveNumber)
        {
            CurveResult curveResult = getCurveResultByFoundationDesignSuperpositionNumberAndCurveNumber(loadSuperpositionNumber, curveNumber);
            List<double> partXStartPositions = new List<double>();
            foreach (PartTheory1stPlusDelta2ndOrder part in curveResult.Parts)
            {
                partXStartPositions.Add(part.XStartPosition);
            }
            return partXStartPositions;
        }

        /// <summary>
        /// Reads the plain load superposition results, not the foundation design superposition
        /// ones.
        /// </summary>
        public List<int> getPartNumbersForLoadSuperpositionAndCurve(int loadSuperpositionNumber, int curveNumber)
        {
            CurveResult curveResult = getCurveResultByLoadSuperpositionNumberAndCurveNumber(loadSuperpositionNumber, curveNumber);
            List<int> partNumbers = new List<int>();
            foreach (PartTheory1stPlusDelta2ndOrder part in curveResult.Parts)
            {
                partNumbers.Add(part.PartNumber);
            }
            return partNumbers;
        }
        /// <summary>
        /// Throws InvalidOperationException when the superposition or the curve is missing or
        /// present more than once.
        /// </summary>
        private CurveResult getCurveResultByLoadSuperpositionNumberAndCurveNumber(int loadSuperpositionNumber, int curveNumber)
        {
            return xmlDatabase.LoadSuperpositionResults.Where(lcr => lcr.LoadSuperpositionNumber == loadSuperpositionNumber)
                .Select(lcr => lcr.CurveResults).Single().Where(cr => cr.CurveNumber == curveNumber).Single();
        }

        /// <summary>
        /// Returns one X start position per stored part, in the order the parts are held.
        /// </summary>
        public List<double> getLoadSuperpositionPartXStartPositions(int loadSuperpositionNumber, int curveNumber)
        {
            CurveResult curveResult = getCurveResultByLoadSuperpositionNumberAndCurveNumber(loadSuperpositionNumber, curveNumber);
            List<double> partXStartPositions = new List<double>();
            foreach (PartTheory1stPlusDelta2ndOrder part in curveResult.Parts)
            {
                partXStartPositions.Add(part.XStartPosition);
            }
            return partXStartPositions;
        }


        /// <summary>
        /// Unlike the other getters, this one expects load-case parts to be first-order parts.
        /// </summary>
        public List<double> getLoadCasePartXStartPositions(int loadCaseNumber, int curveNumber)
        {
            CurveResult curveResult = getCurveResultByLoadCaseNumberAndCurveNumber(loadCaseNumber, curveNumber);
            List<double> partXStartPositions = new List<double>();
            // The foreach cast throws InvalidCastException if a part in this curve is not a
            // PartTheory1stOrder.
            foreach (PartTheory1stOrder part in curveResult.Parts)
            {
                partXStartPositions.Add(part.XStartPosition);
            }
            return partXStartPositions;
        }

        /// <summary>
        /// Uses the Single-based combination lookup at the top of the file, so a missing
        /// combination or curve throws.
        /// </summary>
        public List<double> getLoadCombinationPartXStartPositions(int loadCombinationNumber, int curveNumber)
        {
            CurveResult curveResult = getCurveResultByLoadCombinationNumberAndCurveNumber(loadCombinationNumber, curveNumber);
            List<double> partXStartPositions = new List<double>();
            foreach (PartTheory1stPlusDelta2ndOrder part in curveResult.Parts)
            {
                partXStartPositions.Add(part.XStartPosition);
            }
            return partXStartPositions;
        }

        /// <summary>
        /// Keeps at most one support per point number, and an existing support is left as it is.
        /// </summary>
        private void createPointSupportIfNotAlreadyThere(IPointSupport pointResult)
        {
            // SingleOrDefault returns null when no support matches and throws if two share the
            // number. A later result for the same point with another SupportType is therefore
            // ignored.
            PointSupport pointSupport = xmlDatabase.PointSupports.Where(pts => pts.PointNumber == pointResult.PointNumber).SingleOrDefault();
            if (pointSupport == null)
            {
                pointSupport = new PointSupport();
                pointSupport.PointNumber = pointResult.PointNumber;
                pointSupport.SupportType = pointResult.SupportType;
                xmlDatabase.PointSupports.Add(pointSupport);
            }
        }

        /// <summary>
        /// The first result seen for a point number fixes its name and coordinates, and later
        /// results for that number do not overwrite them.
        /// </summary>
        private void createPointIfNotAlreadyThere(IPoint pointResult)
        {
            Point point = xmlDatabase.Points.Where(pt => pt.PointNumber == pointResult.PointNumber).SingleOrDefault();
            if (point == null)
            {
                point = new Point();
                point.PointNumber = pointResult.PointNumber;
                point.PointName = pointResult.PointName;
                point.X = pointResult.PointX;
                point.Y = pointResult.PointY;
                point.Z = pointResult.PointZ;
                xmlDatabase.Points.Add(point);
            }
        }

        /// <summary>
        /// Returns null when no point has this number, and throws if the number occurs twice.
        /// </summary>
        public Point getPointByPointNumber(int pointNumber)
        {
            return xmlDatabase.Points.Where(pt => pt.PointNumber == pointNumber).SingleOrDefault();
        }

        /// <summary>
        /// Matches with exact double equality, so the position should be a value read back from the
        /// stored part. A recomputed value such as 0.1 + 0.2 will not equal a stored 0.3.
        /// </summary>
        private PartTheory1stOrder getPart1stOrderFromCurveResultByPartXStartPosition(double partXStartPosition, CurveResult curveResult)
        {
            // The as cast returns null both when no part matches and when the matching part is not
            // a PartTheory1stOrder.
            return curveResult.Parts.Where(prt => prt.XStartPosition == partXStartPosition).SingleOrDefault() as PartTheory1stOrder;
        }
        /// <summary>
        /// Static because it reads only the given curve result. It returns null for a missing part
        /// or one of another type, and throws on a duplicate part number.
        /// </summary>
        private static PartTheory1stOrder getPart1stOrderFromCurveResultByPartNumber(int partNumber, CurveResult curveResult)
        {
            return curveResult.Parts.Where(prt => prt.PartNumber == partNumber).SingleOrDefault() as PartTheory1stOrder;
        }

        /// <summary>
        /// Returns null when no support is stored for the curve.
        /// </summary>
        private CurveSupport getCurveSupportByCurveNumber(int curveNumber)
        {
            return xmlDatabase.CurveSupports.Where(cs => cs.CurveNumber == curveNumber).SingleOrDefault();
        }

        /// <summary>
        /// The as T cast returns null both when no curve has the number and when the stored curve
        /// is a different Curve subtype than T.
        /// </summary>
        private T getCurveByCurveNumber<T>(int curveNumber) where T : Curve
        {
            return xmlDatabase.Curves.Where(crv => crv.CurveNumber == curveNumber).SingleOrDefault() as T;
        }

        /// <summary>
        /// Calling this again for the same combination and point never changes the stored point
        /// result. Only the first call for that pair writes values.
        /// </summary>
        public void setFoundationDesignCombinationPointResult(FoundationDesignCombinationPointResult result)
        {
            // These three steps run before the result lookup, so the point and support records
            // exist even when the point result itself is already stored.
            createPointIfNotAlreadyThere(result);
            createPointSupportIfNotAlreadyThere(result);
            createLoadCombinationIfNotAlreadyThere(result);
            LoadCombinationResult loadCombinationResult = xmlDatabase.FoundationDesignCombinationResults
                .Where(lcr => lcr.LoadCombinationNumber == result.LoadCombinationNumber).SingleOrDefault();
            // A new combination result is created with its first point result already inside, then
            // added to the collection.
            if (loadCombinationResult == null)
            {
                loadCombinationResult = new LoadCombinationResult();
                loadCombinationResult.LoadCombinationNumber = result.LoadCombinationNumber;
                PointResultTheory1stPlusDelta2ndOrder pointResult = new PointResultTheory1stPlusDelta2ndOrder();
                initPointResult2ndOrder(result, pointResult);
                loadCombinationResult.PointResults.Add(pointResult);
                xmlDatabase.FoundationDesignCombinationResults.Add(loadCombinationResult);
            }
            else
            {
                PointResultTheory1stPlusDelta2ndOrder pointResult2 = loadCombinationResult.PointResults
                    .Where(ptRes => ptRes.PointNumber == result.PointNumber).SingleOrDefault();
                // Unlike curve parts, an existing point result is kept, and the values in result
                // are dropped.
                if (pointResult2 == null)
                {
                    pointResult2 = new PointResultTheory1stPlusDelta2ndOrder();
                    initPointResult2ndOrder(result, pointResult2);
                    loadCombinationResult.PointResults.Add(pointResult2);

                }
            }
            // there is no need to update the XML-Object
        }


        /// <summary>
        /// Rebuilds the result from separate records, so every record must exist. Any missing one
        /// gives null rather than an exception, although duplicate numbers still make
        /// SingleOrDefault throw.
        /// </summary>
        public FoundationDesignCombinationPointResult getFoundationDesignCombinationPointResult(int loadCombinationNumber, int pointNumber)
        {
            Point point = getPointByPointNumber(pointNumber);
            if (point == null)
            {
                return null;
            }
            // A combination with no foundation design result yet still passes this check but fails
            // at the next lookup.
            LoadCombination loadCombination = getLoadCombinationByLoadCombinationNumber(loadCombinationNumber);
            if (loadCombination == null)
            {
                return null;
            }
            LoadCombinationResult loadCombinationResult = xmlDatabase.FoundationDesignCombinationResults
                .Where(lcRes => lcRes.LoadCombinationNumber == loadCombinationNumber).SingleOrDefault();
            if (loadCombinationResult == null)
            {
                return null;
            }
            PointResultTheory1stPlusDelta2ndOrder pointResultTheory1stPlusDelta2ndOrder = loadCombinationResult.PointResults.Where(ptRes2 => ptRes2.PointNumber == pointNumber).SingleOrDefault();
            if (pointResultTheory1stPlusDelta2ndOrder == null)
            {
                return null;
            }
            // The support is checked last, so a point stored without a support gives null even
            // when its result exists.
            PointSupport pointSupport = getPointSupportByPointNumber(pointNumber);
            if (pointSupport == null)
            {
                return null;
            }
            // The object is assembled from the four records found above, in the order combination,
            // point, point result, support.
            return new FoundationDesignCombinationPointResult(loadCombination, point, pointResultTheory1stPlusDelta2ndOrder, pointSupport);
        }

        /// <summary>
        /// The straight line record is created first, then the records every curve part result
        /// shares.
        /// </summary>
        public void setFoundationDesignCombinationStraightLinePartResult(FoundationDesignCombinationStraightLinePartResult result)
        {
            createStraightLineIfNotAlreadyThere(result);
            createCommonFoundationDesignCombinationCurvePartObjectsIfNotAlreadyThere(result);
        }

        /// <summary>
        /// The start and end points, curve support and load combination are created before the
        /// combination result that refers to them by number.
        /// </summary>
        private void createCommonFoundationDesignCombinationCurvePartObjectsIfNotAlreadyThere(LoadCombinationCurvePartResult result)
        {
            createStartPointIfNotAlreadyThere(result);
            createEndPointIfNotAlreadyThere(result);
            createCurveSupportIfNotAlreadyThere(result);
            createLoadCombinationIfNotAlreadyThere(result);
            createFoundationDesignCombinationResultDependenciesIfNotAlreadyThere(result);
        }

        /// <summary>
        /// Finds or creates the combination result and then the curve result, and each of the three
        /// branches ends by inserting the part.
        /// </summary>
        private void createFoundationDesignCombinationResultDependenciesIfNotAlreadyThere(LoadCombinationCurvePartResult result)
        {
            LoadCombinationResult loadCombinationResult = xmlDatabase.FoundationDesignCombinationResults
                .Where(lcr => lcr.LoadCombinationNumber == result.LoadCombinationNumber).SingleOrDefault();
            // The new combination result starts with this one curve result, which holds this one
            // part.
            if (loadCombinationResult == null)
            {
                loadCombinationResult = new LoadCombinationResult();
                loadCombinationResult.LoadCombinationNumber = result.LoadCombinationNumber;
                CurveResult curveResult = new CurveResult();
                curveResult.CurveNumber = result.CurveNumber;
                insertNewPartTheory1stPlusDelta2ndOrder(result, curveResult);
                loadCombinationResult.CurveResults.Add(curveResult);
                xmlDatabase.FoundationDesignCombinationResults.Add(loadCombinationResult);
            }
            else
            {
                CurveResult curveResult2 = loadCombinationResult.CurveResults
                    .Where(cr => cr.CurveNumber == result.CurveNumber).SingleOrDefault();
                // A new curve result gets its first part before it is added to the combination
                // result.
                if (curveResult2 == null)
                {
                    curveResult2 = new CurveResult();
                    curveResult2.CurveNumber = result.CurveNumber;
                    insertNewPartTheory1stPlusDelta2ndOrder(result, curveResult2);
                    loadCombinationResult.CurveResults.Add(curveResult2);

                }
                else
                {
                    // An existing curve result gets the part; repeating a call for the same part
                    // replaces the stored one.
                    insertNewPartTheory1stPlusDelta2ndOrder(result, curveResult2);
                }
            }
        }

        #endregion


    }

}
