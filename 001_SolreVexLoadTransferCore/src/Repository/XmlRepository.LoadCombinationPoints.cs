/*
 * Stores analysis results in the in-memory model held by xmlDatabase and reassembles them, as part
 * of the repository class. Setters take a combined result object and first add any geometry,
 * support and load combination entries it refers to that are not there yet. They then attach the
 * point or curve part values under the matching LoadCombinationResult, creating that container and
 * its CurveResult when needed. Getters walk the same chain in reverse: curve, its points, load
 * case or combination, curve support, result container, curve result and finally part, returning
 * null as soon as one link is missing. Lookups here use SingleOrDefault, so a number stored twice
 * in one collection makes the lookup throw instead of picking one.
 */
using System.Collections.Generic;
using System.Linq;
using SolreVex.LoadTransferCore.DatabaseRepresentation;
using SolreVex.LoadTransferCore.Interfaces;
using Point = SolreVex.LoadTransferCore.DatabaseRepresentation.Point;
using PartTheory1stOrder = SolreVex.LoadTransferCore.DatabaseRepresentation.PartTheory1stOrder;
using PartTheory1stPlusDelta2ndOrder = SolreVex.LoadTransferCore.DatabaseRepresentation.PartTheory1stPlusDelta2ndOrder;
using PointResultTheory1stOrder = SolreVex.LoadTransferCore.DatabaseRepresentation.PointResultTheory1stOrder;
using LoadCase = SolreVex.LoadTransferCore.DatabaseRepresentation.LoadCase;
using CubicParabola = SolreVex.LoadTransferCore.CurveTypes.CubicParabola;
using CircularArc = SolreVex.LoadTransferCore.CurveTypes.CircularArc;
using StraightLine = SolreVex.LoadTransferCore.CurveTypes.StraightLine;
using Part = SolreVex.LoadTransferCore.DatabaseRepresentation.Part;
using CurveResult = SolreVex.LoadTransferCore.DatabaseRepresentation.CurveResult;
using LoadCaseResult = SolreVex.LoadTransferCore.DatabaseRepresentation.LoadCaseResult;
using LoadCombinationResult = SolreVex.LoadTransferCore.DatabaseRepresentation.LoadCombinationResult;
using PointResultTheory1stPlusDelta2ndOrder = SolreVex.LoadTransferCore.DatabaseRepresentation.PointResultTheory1stPlusDelta2ndOrder;
using SolreVex.LoadTransferCore.LoadCaseResults;
using SolreVex.LoadTransferCore.LoadCombinationResults;
using LoadCombination = SolreVex.LoadTransferCore.DatabaseRepresentation.LoadCombination;

namespace SolreVex.LoadTransferCore.Repository
{
    public partial class XmlRepository : ILoadTransferRepository
    {
        /// <summary>
        /// Rebuilds a first-order result for one part of a cubic parabola under a single load case,
        /// not a load combination. Each lookup in the chain must succeed. A missing curve, point,
        /// load case, support, result or part ends with null rather than a partial object, so the
        /// caller cannot tell which link was absent.
        /// </summary>
        public LoadCaseCubicParabolaPartResult getLoadCaseCubicParabolaPartResultByPartNumber(int loadCaseNumber, int curveNumber, int partNumber)
        {
            // The generic lookup is asked for a CubicParabola. What it returns when the number
            // belongs to another curve type is decided in that helper, and a null here stops the
            // method.
            CubicParabola cubicParabola = getCurveByCurveNumber<CubicParabola>(curveNumber);
            if (cubicParabola == null)
                return null;
            
            // All four defining points are resolved from ids stored on the curve, so those points
            // must be in the database before the part result can be read back.
            Point point2 = getPointByPointNumber(cubicParabola.Point2Id);
            if (point2 == null)
                return null;

            Point point3 = getPointByPointNumber(cubicParabola.Point3Id);
            if (point3 == null)
                return null;

            Point startPoint = getPointByPointNumber(cubicParabola.StartPointId);
            if (startPoint == null)
                return null;
            
            Point endPoint = getPointByPointNumber(cubicParabola.EndPointId);
            if (endPoint == null)
                return null;
                
            // The load case entry itself must exist. A result container with the same number is
            // not enough on its own.
            LoadCase loadCase = getLoadCaseByLoadCaseNumber(loadCaseNumber);
            if (loadCase == null)
                return null;

            // Curve support is required, so a curve that has results but no stored support cannot
            // be read back through this method.
            CurveSupport curveSupport = getCurveSupportByCurveNumber(curveNumber);
            if (curveSupport == null)
                return null;

            // Parts come from the load case's result container, found by load case number, then
            // narrowed to this curve's CurveResult.
            LoadCaseResult loadCaseResult = getLoadCaseResultByLoadCaseNumber(loadCaseNumber);
            if (loadCaseResult == null)
                return null;

            CurveResult curveResult = getCurveResultFromLoadCaseResultByCurveNumber(curveNumber, loadCaseResult);
            if (curveResult == null)
                return null;

            // Selects a first-order part by number, which differs from the combination readers
            // further down, which return second-order parts.
            PartTheory1stOrder part = getPart1stOrderFromCurveResultByPartNumber(partNumber, curveResult);
            if (part == null)
                return null;

            // The constructor takes the start and end points before point2 and point3. All four
            // are Point, so swapping them would still compile.
            return new LoadCaseCubicParabolaPartResult(
                loadCase,
                cubicParabola,
                curveSupport,
                part,
                startPoint,
                endPoint,
                point2,
                point3
            );
        }

        /// <summary>
        /// Follows the same chain as the part-number variant and differs only in the last step,
        /// which selects the part by its start position instead of its number.
        /// </summary>
        public LoadCaseCubicParabolaPartResult getLoadCaseCubicParabolaPartResultByPartXStartPosition(int loadCaseNumber, int curveNumber, double partXStartPosition)
        {
            CubicParabola cubicParabola = getCurveByCurveNumber<CubicParabola>(curveNumber);
            if (cubicParabola == null)
                return null;
            
            Point point2 = getPointByPointNumber(cubicParabola.Point2Id);
            if (point2 == null)
                return null;

            Point point3 = getPointByPointNumber(cubicParabola.Point3Id);
            if (point3 == null)
                return null;

            Point startPoint = getPointByPointNumber(cubicParabola.StartPointId);
            if (startPoint == null)
                return null;
            
            Point endPoint = getPointByPointNumber(cubicParabola.EndPointId);
            if (endPoint == null)
                return null;
                
            LoadCase loadCase = getLoadCaseByLoadCaseNumber(loadCaseNumber);
            if (loadCase == null)
                return null;

            CurveSupport curveSupport = getCurveSupportByCurveNumber(curveNumber);
            if (curveSupport == null)
                return null;

            LoadCaseResult loadCaseResult = getLoadCaseResultByLoadCaseNumber(loadCaseNumber);
            if (loadCaseResult == null)
                return null;

            CurveResult curveResult = getCurveResultFromLoadCaseResultByCurveNumber(curveNumber, loadCaseResult);
            if (curveResult == null)
                return null;

            PartTheory1stOrder part = getPart1stOrderFromCurveResultByPartXStartPosition(partXStartPosition, curveResult);
            if (part == null)
                return null;

            return new LoadCaseCubicParabolaPartResult(
                loadCase,
                cubicParabola,
                curveSupport,
                part,
                startPoint,
                endPoint,
                point2,
                point3
            );
        }

        /// <summary>
        /// Lists load combination numbers in the order the combinations are stored, with any
        /// duplicates as stored. Each read builds a new list with ToList, so changing the returned
        /// list does not change the database.
        /// </summary>
        public List<int> LoadCombinationNumbers
        {
            get
            {
                return xmlDatabase.LoadCombinations.Select(lc => lc.LoadCombinationNumber).ToList();
            }
        }

        /// <summary>
        /// Records one point's load combination result. Point, point support and load combination
        /// are added first when missing, because getLoadCombinationPointResult needs all of them
        /// before it returns anything.
        /// </summary>
        public void setLoadCombinationPointResult(LoadCombinationPointResult result)
        {
            createPointIfNotAlreadyThere(result);
            
            createPointSupportIfNotAlreadyThere(result);

            createLoadCombinationIfNotAlreadyThere(result);

            // SingleOrDefault gives null when no container exists yet for this combination number,
            // and throws if two containers share the number.
            LoadCombinationResult loadCombinationResult = 
                xmlDatabase.LoadCombinationResults
                .Where(lcr => lcr.LoadCombinationNumber == result.LoadCombinationNumber)
                .SingleOrDefault();

            // This is the first result for the combination, so a new container holding just this
            // point result is built and added to the database.
            if (loadCombinationResult == null)
            {
                loadCombinationResult = new LoadCombinationResult();
                loadCombinationResult.LoadCombinationNumber = result.LoadCombinationNumber;
                
                var pointRes = new PointResultTheory1stPlusDelta2ndOrder();
                initPointResult2ndOrder(result, pointRes);
                loadCombinationResult.PointResults.Add(pointRes);

                xmlDatabase.LoadCombinationResults.Add(loadCombinationResult);
            }
            else
            {
                // The container exists, so its point results are searched for this point number.
                PointResultTheory1stPlusDelta2ndOrder pointResult = 
                    loadCombinationResult.PointResults
                    .Where(ptRes => ptRes.PointNumber == result.PointNumber)
                    .SingleOrDefault();

                // A point result is added only when none exists for the point. If one is already
                // there, the incoming values are dropped and the stored ones stay. For example,
                // writing point 5 with Ax = 10 and then again with Ax = 12 leaves Ax at 10.
                if (pointResult == null)
                {
                    pointResult = new PointResultTheory1stPlusDelta2ndOrder();
                    initPointResult2ndOrder(result, pointResult);
                    loadCombinationResult.PointResults.Add(pointResult);
                }
            }
        }

        /// <summary>
        /// Copies the point number and name, the six A and M components, and their six D-prefixed
        /// counterparts from the interface onto the storage object.
        /// </summary>
        private void initPointResult2ndOrder(IPointResultTheory1stPlusDelta2ndOrder result, PointResultTheory1stPlusDelta2ndOrder pointResult)
        {
            pointResult.PointNumber = result.PointNumber;
            pointResult.PointName = result.PointName;
            pointResult.Ax = result.PointResultAx;
            pointResult.Ay = result.PointResultAy;
            pointResult.Az = result.PointResultAz;
            pointResult.Mx = result.PointResultMx;
            pointResult.My = result.PointResultMy;
            pointResult.Mz = result.PointResultMz;
            pointResult.DAx = result.PointResultDAx;
            pointResult.DAy = result.PointResultDAy;
            pointResult.DAz = result.PointResultDAz;
            pointResult.DMx = result.PointResultDMx;
            pointResult.DMy = result.PointResultDMy;
            pointResult.DMz = result.PointResultDMz;
        }

        /// <summary>
        /// Adds a combination entry only when its number is new. An existing entry keeps its
        /// criterion, description and load cases, even when the incoming values differ.
        /// </summary>
        private void createLoadCombinationIfNotAlreadyThere(ILoadCombination result)
        {
            LoadCombination loadCombination = 
                    xmlDatabase.LoadCombinations
                    .Where(lc => lc.LoadCombinationNumber == result.LoadCombinationNumber)
                    .SingleOrDefault();

            if (loadCombination == null)
            {
                loadCombination = new LoadCombination();
                loadCombination.LoadCombinationNumber = result.LoadCombinationNumber;
                loadCombination.LoadCombinationCriterion = result.LoadCombinationCriterion;
                loadCombination.LoadCombinationDescription = result.LoadCombinationDescription;
                loadCombination.LoadCasesInCombination = result.LoadCasesInCombination;
                xmlDatabase.LoadCombinations.Add(loadCombination);
            }
        }

        /// <summary>
        /// Reads back a point result for one combination. The point, the combination, the result
        /// container, the point's entry in it and the point support must all exist. A missing point
        /// support alone is enough to return null, even when the values are stored.
        /// </summary>
        public LoadCombinationPointResult getLoadCombinationPointResult(int loadCombinationNumber, int pointNumber)
        {
            Point point = getPointByPointNumber(pointNumber);
            if (point == null)
                return null;
            
            LoadCombination loadCombination = getLoadCombinationByLoadCombinationNumber(loadCombinationNumber);
            if (loadCombination == null)
                return null;

            // Uses the same predicate as getLoadCombinationResultByLoadCombinationNumber, written
            // inline.
            var loadCombinationResult = xmlDatabase.LoadCombinationResults
                                                .Where(lcRes => lcRes.LoadCombinationNumber == loadCombinationNumber)
                                                .SingleOrDefault();
            if (loadCombinationResult == null)
                return null;

            PointResultTheory1stPlusDelta2ndOrder pointResult = loadCombinationResult.PointResults
                                                                .Where(ptRes2 => ptRes2.PointNumber == pointNumber)
                                                                .SingleOrDefault();
            if (pointResult == null)
                return null;

            PointSupport pointSupport = getPointSupportByPointNumber(pointNumber);
            if (pointSupport == null)
                return null;
                
            return new LoadCombinationPointResult(loadCombination, point, pointResult, pointSupport);
        }

        /// <summary>
        /// Returns null when no combination has this number, and throws if more than one does,
        /// since SingleOrDefault allows at most one match.
        /// </summary>
        private LoadCombination getLoadCombinationByLoadCombinationNumber(int loadCombinationNumber)
        {
            return xmlDatabase.LoadCombinations.Where(lc => lc.LoadCombinationNumber == loadCombinationNumber)
                                                .SingleOrDefault();
        }
        
        /// <summary>
        /// Stores one straight-line part result. The line is added first if it is missing, then the
        /// shared steps add the points, support, combination and the part values.
        /// </summary>
        public void setLoadCombinationStraightLinePartResult(LoadCombinationStraightLinePartResult result)
        {
            createStraightLineIfNotAlreadyThere(result);
            createCommonLoadCombinationCurvePartObjectsIfNotAlreadyThere(result);
        }

        /// <summary>
        /// Shared by the straight-line and circular-arc setters. The part values are written last,
        /// after the points, support and combination that the getters resolve before reaching the
        /// part.
        /// </summary>
        private void createCommonLoadCombinationCurvePartObjectsIfNotAlreadyThere(LoadCombinationCurvePartResult result)
        {
            createStartPointIfNotAlreadyThere(result);

            createEndPointIfNotAlreadyThere(result);

            createCurveSupportIfNotAlreadyThere(result);

            createLoadCombinationIfNotAlreadyThere(result);

            // Places the part under LoadCombinationResult, then CurveResult, then Parts, creating
            // each level that is missing.
            createLoadCombinationResultDependenciesIfNotAlreadyThere(result);
        }

        /// <summary>
        /// Handles three cases. If there is no container for the combination, it creates the
        /// container, curve result and part. If the container lacks this curve, it creates the
        /// curve result and part. If both exist, it replaces or appends the part.
        /// </summary>
        private void createLoadCombinationResultDependenciesIfNotAlreadyThere(LoadCombinationCurvePartResult result)
        {
            LoadCombinationResult loadCombinationResult =
                xmlDatabase.LoadCombinationResults
                .Where(lcr => lcr.LoadCombinationNumber == result.LoadCombinationNumber)
                .SingleOrDefault();

            if (loadCombinationResult == null)
            {
                loadCombinationResult = new LoadCombinationResult();
                loadCombinationResult.LoadCombinationNumber = result.LoadCombinationNumber;

                // A new CurveResult starts with only this part. Its curve number is what links it
                // to the curve geometry stored elsewhere.
                CurveResult curveResult = new CurveResult();
                curveResult.CurveNumber = result.CurveNumber;
                
                insertNewPartTheory1stPlusDelta2ndOrder(result, curveResult);

                loadCombinationResult.CurveResults.Add(curveResult);

                xmlDatabase.LoadCombinationResults.Add(loadCombinationResult);
            }
            else
            {
                CurveResult curveResult =
                    loadCombinationResult.CurveResults
                    .Where(cr => cr.CurveNumber == result.CurveNumber)
                    .SingleOrDefault();

                // The container exists, but this curve has no results yet under the combination.
                if (curveResult == null)
                {
                    curveResult = new CurveResult();
                    curveResult.CurveNumber = result.CurveNumber;

                    insertNewPartTheory1stPlusDelta2ndOrder(result, curveResult);

                    loadCombinationResult.CurveResults.Add(curveResult);
                }
                else
                {
                    // The part is added beside the curve result's other parts; one with the same
                    // number is replaced, so later SingleOrDefault lookups find a single part.
                    insertNewPartTheory1stPlusDelta2ndOrder(result, curveResult);
                }
            }
        }

        /// <summary>
        /// Replaces the part with the same number, or appends a new one. It copies the start and end
        /// positions and, at both ends, the first-order forces and moments together with their
        /// second-order increments.
        /// </summary>
        private void insertNewPartTheory1stPlusDelta2ndOrder(LoadCombinationCurvePartResult result, CurveResult curveResult)
        {
            // A fresh object is built on every call, so all values come from the incoming result
            // and none are merged from an earlier part with the same number.
            var part = new PartTheory1stPlusDelta2ndOrder();
            part.PartNumber = result.PartNumber;
            part.XStartPosition = result.PartXStartPosition;
            
            part.AxStart = result.PartAxStart;
            part.AyStart = result.PartAyStart;
            part.AzStart = result.PartAzStart;
            part.MxStart = result.PartMxStart;
            part.MyStart = result.PartMyStart;
            part.MzStart = result.PartMzStart;

            part.DAxStart = result.PartDAxStart;
            part.DAyStart = result.PartDAyStart;
            part.DAzStart = result.PartDAzStart;
            part.DMxStart = result.PartDMxStart;
            part.DMyStart = result.PartDMyStart;
            part.DMzStart = result.PartDMzStart;

            part.XEndPosition = result.PartXEndPosition;

            part.AxEnd = result.PartAxEnd;
            part.AyEnd = result.PartAyEnd;
            part.AzEnd = result.PartAzEnd;
            part.MxEnd = result.PartMxEnd;
            part.MyEnd = result.PartMyEnd;
            part.MzEnd = result.PartMzEnd;

            part.DAxEnd = result.PartDAxEnd;
            part.DAyEnd = result.PartDAyEnd;
            part.DAzEnd = result.PartDAzEnd;
            part.DMxEnd = result.PartDMxEnd;
            part.DMyEnd = result.PartDMyEnd;
            part.DMzEnd = result.PartDMzEnd;
            
            // The replacement is appended at the end, so rewriting a part changes the order of the
            // list. For example, parts numbered 1, 2, 3 become 2, 3, 1 after part 1 is written
            // again.
            curveResult.Parts.RemoveAll(p => p.PartNumber == part.PartNumber);
            curveResult.Parts.Add(part);
        }

        /// <summary>
        /// The straight-line counterpart of the cubic parabola reader, except that it reads
        /// second-order parts from the load combination results and resolves only start and end
        /// points.
        /// </summary>
        public LoadCombinationStraightLinePartResult getLoadCombinationStraightLinePartResultByPartNumber(int loadCombinationNumber, int curveNumber, int partNumber)
        {
            StraightLine straightLine = getCurveByCurveNumber<StraightLine>(curveNumber);
            if (straightLine == null)
                return null;
            
            Point startPoint = getPointByPointNumber(straightLine.StartPointId);
            if (startPoint == null)
                return null;
            
            Point endPoint = getPointByPointNumber(straightLine.EndPointId);
            if (endPoint == null)
                return null;

            // The combination must exist as its own entry, not only as a result container, because
            // the two are kept in separate collections and both are checked.
            LoadCombination loadCombination = getLoadCombinationByLoadCombinationNumber(loadCombinationNumber);
            if (loadCombination == null)
                return null;

            CurveSupport curveSupport = getCurveSupportByCurveNumber(curveNumber);
            if (curveSupport == null)
                return null;

            LoadCombinationResult loadCombinationResult = getLoadCombinationResultByLoadCombinationNumber(loadCombinationNumber);
            if (loadCombinationResult == null)
                return null;

            CurveResult curveResult = getCurveResultFromLoadCombinationResultByCurveNumber(curveNumber, loadCombinationResult);
            if (curveResult == null)
                return null;

            // A part found by number but of another runtime type comes back as null through the
            // cast in the helper, so this method then returns null too.
            PartTheory1stPlusDelta2ndOrder part = getPart1stPlusDelta2ndOrderFromCurveResultByPartNumber(partNumber, curveResult);
            if (part == null)
                return null;

            return new LoadCombinationStraightLinePartResult(
                loadCombination,
                straightLine,
                curveSupport,
                part,
                startPoint,
                endPoint
            );
        }

        /// <summary>
        /// Finds the single part with this number. SingleOrDefault throws on two matches, and the
        /// as cast turns a part of another type into null.
        /// </summary>
        private PartTheory1stPlusDelta2ndOrder getPart1stPlusDelta2ndOrderFromCurveResultByPartNumber(int partNumber, CurveResult curveResult)
        {
            return curveResult.Parts.
                Where(prt => prt.PartNumber == partNumber)
                .SingleOrDefault() as PartTheory1stPlusDelta2ndOrder;
        }

        /// <summary>
        /// Here the parameter named loadCaseResult holds a load combination result, and curves are
        /// matched by curve number only.
        /// </summary>
        private CurveResult getCurveResultFromLoadCombinationResultByCurveNumber(int curveNumber, LoadCombinationResult loadCaseResult)
        {
            CurveResult curveResult = loadCaseResult.CurveResults.Where(lcr => lcr.CurveNumber == curveNumber).SingleOrDefault();
            return curveResult;
        }

        /// <summary>
        /// Returns null when no container has this combination number, and throws when two do.
        /// </summary>
        private LoadCombinationResult getLoadCombinationResultByLoadCombinationNumber(int loadCombinationNumber)
        {
            LoadCombinationResult result = 
            xmlDatabase.LoadCombinationResults.Where(lcr => lcr.LoadCombinationNumber == loadCombinationNumber).SingleOrDefault();
            return result;
        }

        /// <summary>
        /// Although the first parameter is named loadCaseNumber, it is used as a load combination
        /// number, both for the combination entry and for its result container.
        /// </summary>
        public LoadCombinationStraightLinePartResult getLoadCombinationStraightLinePartResultByPartXStartPosition(int loadCaseNumber, int curveNumber, double partXStartPosition)
        {
                StraightLine straightLine = getCurveByCurveNumber<StraightLine>(curveNumber);
            if (straightLine == null)
                return null;
            
            Point startPoint = getPointByPointNumber(straightLine.StartPointId);
            if (startPoint == null)
                return null;
            
            Point endPoint = getPointByPointNumber(straightLine.EndPointId);
            if (endPoint == null)
                return null;

            LoadCombination loadCombination = getLoadCombinationByLoadCombinationNumber(loadCaseNumber);
            if (loadCombination == null)
                return null;

            CurveSupport curveSupport = getCurveSupportByCurveNumber(curveNumber);
            if (curveSupport == null)
                return null;

            LoadCombinationResult loadCombinationResult = getLoadCombinationResultByLoadCombinationNumber(loadCaseNumber);
            if (loadCombinationResult == null)
                return null;

            CurveResult curveResult = getCurveResultFromLoadCombinationResultByCurveNumber(curveNumber, loadCombinationResult);
            if (curveResult == null)
                return null;

            // Selects the part by start position instead of part number. The remaining steps match
            // the by-number reader.
            PartTheory1stPlusDelta2ndOrder part = getPart1stPlusDelta2ndOrderFromCurveResultByPartXStartPosition(partXStartPosition, curveResult);
            if (part == null)
                return null;

            return new LoadCombinationStraightLinePartResult(
                loadCombination,
                straightLine,
                curveSupport,
                part,
                startPoint,
                endPoint
            );
        }

        /// <summary>
        /// Compares start positions with ==, so the argument must equal the stored double exactly.
        /// A part stored with XStartPosition 0.3 is not found with 0.1 + 0.2, which evaluates to
        /// 0.30000000000000004. Two parts sharing a start position make SingleOrDefault throw.
        /// </summary>
        private PartTheory1stPlusDelta2ndOrder getPart1stPlusDelta2ndOrderFromCurveResultByPartXStartPosition(double partXStartPosition, CurveResult curveResult)
        {
            return curveResult.Parts.
                Where(prt => prt.XStartPosition == partXStartPosition)
                .SingleOrDefault() as PartTheory1stPlusDelta2ndOrder;
        }
        
        /// <summary>
        /// A circular arc also refers to a centre point, so that point is added if missing before
        /// the arc itself and the shared steps.
        /// </summary>
        public void setLoadCombinationCircularArcPartResult(LoadCombinationCircularArcPartResult result)
        {
            createCentrePointOfCircularArcIfNotAlreadyThere(result);
            createCircularArcIfNotAlreadyThere(result);
            createCommonLoadCombinationCurvePartObjectsIfNotAlreadyThere(result);
        }

        /// <summary>
        /// Reads a circular-arc part for a load combination. The centre point must resolve as well
        /// as the start and end points, otherwise the method returns null. The first parameter,
        /// named loadCaseNumber, is used as a load combination number.
        /// </summary>
        public LoadCombinationCircularArcPartResult getLoadCombinationCircularArcPartResultByPartNumber(int loadCaseNumber, int curveNumber, int partNumber)
        {
            CircularArc circularArc = getCurveByCurveNumber<CircularArc>(curveNumber);
            if (circularArc == null)
                return null;
            
            // The arc's centre point id is resolved the same way as its end points, so an arc
            // whose centre point is missing cannot be read back.
            Point centrePoint = getPointByPointNumber(circularArc.CentrePointId);
            if (centrePoint == null)
                return null;

            Point startPoint = getPointByPointNumber(circularArc.StartPointId);
            if (startPoint == null)
                return null;
            
            Point endPoint = getPointByPointNumber(circularArc.EndPointId);
            if (endPoint == null)
                return null;

            LoadCombination loadCombination = getLoadCombinationByLoadCombinationNumber(loadCaseNumber);
            if (loadCombination == null)
                return null;

            CurveSupport curveSupport = getCurveSupportByCurveNumber(curveNumber);
            if (curveSupport == null)
                return null;

            LoadCombinationResult loadCombinationResult = getLoadCombinationResultByLoadCombinationNumber(loadCaseNumber);
            if (loadCombinationResult == null)
                return null;

            CurveResult curveResult = getCurveResultFromLoadCombinationResultByCurveNumber(curveNumber, loadCombinationResult);
            if (curveResult == null)
                return null;

            PartTheory1stPlusDelta2ndOrder part = getPart1stPlusDelta2ndOrderFromCurveResultByPartNumber(partNumber, curveResult);
            if (part == null)
                return null;

            // The centre point goes last in the constructor, after the start and end points.
            return new LoadCombinationCircularArcPartResult(
                loadCombination,
                circularArc,
                curveSupport,
                part,
                startPoint,
                endPoint,
                centrePoint
            );
        }
    }
}
