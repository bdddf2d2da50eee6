/*
 * Stores and rebuilds per-part results for load combinations on circular arcs, elliptical arcs and
 * quadratic and cubic parabolas, plus point and straight-line results for load superpositions, in
 * the repository's xmlDatabase. Each getter walks a fixed chain: the typed curve, its defining
 * points, the load combination, the curve support, the combination result, its curve result and
 * finally one part. It stops with null at the first missing link and otherwise builds a new result
 * object from the pieces. Each setter calls "create ... if not already there" helpers in a fixed
 * order: defining points first, then the curve, then the shared combination or superposition
 * objects. Lookups use SingleOrDefault, so two stored entries with the same number make them throw
 * InvalidOperationException instead of choosing one.
 */
using System.Collections.Generic;
using System.Linq;
using SolreVex.LoadTransferCore.CurveTypes;
using SolreVex.LoadTransferCore.DatabaseRepresentation;
using SolreVex.LoadTransferCore.Interfaces;
using SolreVex.LoadTransferCore.LoadCombinationResults;
using SolreVex.LoadTransferCore.LoadSuperpositionResults;

namespace SolreVex.LoadTransferCore.Repository
{
    public partial class XmlRepository : ILoadTransferRepository
    {
        /// <summary>
        /// Returns null unless every link in the chain is found. The part is picked by
        /// partXStartPosition rather than by part number. Despite its name, loadCaseNumber is used
        /// as the load combination number for both the combination lookup and the result lookup.
        /// </summary>
        public LoadCombinationCircularArcPartResult getLoadCombinationCircularArcPartResultByPartXStartPosition(int loadCaseNumber, int curveNumber,
            double partXStartPosition)
        {
            // Asks for the curve as a CircularArc. A null result ends the method before any point
            // is looked up.
            var circularArc = this.getCurveByCurveNumber<CircularArc>(curveNumber);
            if (circularArc == null)
            {
                return null;
            }

            // The arc refers to its centre, start and end points by id, so each point is resolved
            // separately. Any id with no stored point makes the whole result null.
            var centrePoint = getPointByPointNumber(circularArc.CentrePointId);
            if (centrePoint == null)
            {
                return null;
            }

            var startPoint = getPointByPointNumber(circularArc.StartPointId);
            if (startPoint == null)
            {
                return null;
            }

            var endPoint = getPointByPointNumber(circularArc.EndPointId);
            if (endPoint == null)
            {
                return null;
            }

            var loadCombination = getLoadCombinationByLoadCombinationNumber(loadCaseNumber);
            if (loadCombination == null)
            {
                return null;
            }

            // A curve without a stored curve support gives null even when its results exist.
            var curveSupport = getCurveSupportByCurveNumber(curveNumber);
            if (curveSupport == null)
            {
                return null;
            }

            var loadCombinationResult = getLoadCombinationResultByLoadCombinationNumber(loadCaseNumber);
            if (loadCombinationResult == null)
            {
                return null;
            }

            // The curve result is taken from this combination's result, so the same curve number
            // yields different parts under different combinations.
            var curveResult = getCurveResultFromLoadCombinationResultByCurveNumber(curveNumber, loadCombinationResult);
            if (curveResult == null)
            {
                return null;
            }

            // Matching by x start position goes through the shared helper. How it compares the
            // double is decided there, not here.
            var circularArcPartTheory2ndOrder =
                getPart1stPlusDelta2ndOrderFromCurveResultByPartXStartPosition(partXStartPosition, curveResult);
            if (circularArcPartTheory2ndOrder == null)
            {
                return null;
            }

            // The points are passed in the order start, end, centre, which differs from the order
            // in which they were fetched.
            return new LoadCombinationCircularArcPartResult(loadCombination, circularArc, curveSupport,
                circularArcPartTheory2ndOrder, startPoint, endPoint, centrePoint);
        }

        /// <summary>
        /// Order matters for the write: the centre point is created first, then the elliptical arc
        /// that refers to it by CentrePointId, then the shared objects such as start and end
        /// points, support and combination result. Each step only adds what is absent, so repeating
        /// the call with the same numbers adds no second arc or point.
        /// </summary>
        public void setLoadCombinationEllipticalArcPartResult(LoadCombinationEllipticalArcPartResult eapResult)
        {
            createCentrePointOfEllipticalArcIfNotAlreadyThere(eapResult);
            createEllipticalArcIfNotAlreadyThere(eapResult);
            createCommonLoadCombinationCurvePartObjectsIfNotAlreadyThere(eapResult);
        }

        /// <summary>
        /// Same lookup chain as the x-position variant, but the part is chosen by its part number.
        /// All eight lookups must succeed. The first null among curve, centre, start or end point,
        /// combination, support, combination result, curve result or part ends with null.
        /// </summary>
        public LoadCombinationEllipticalArcPartResult getLoadCombinationEllipticalArcPartResultByPartNumber(
            int loadCombinationNumber,
            int curveNumber, int partNumber)
        {
            // The generic type argument decides which curve kind is requested. An elliptical arc
            // is needed here.
            var ellipticalArc = this.getCurveByCurveNumber<EllipticalArc>(curveNumber);
            if (ellipticalArc == null)
            {
                return null;
            }

            var centrePoint = getPointByPointNumber(ellipticalArc.CentrePointId);
            if (centrePoint == null)
            {
                return null;
            }

            var startPoint = getPointByPointNumber(ellipticalArc.StartPointId);
            if (startPoint == null)
            {
                return null;
            }

            var endPoint = getPointByPointNumber(ellipticalArc.EndPointId);
            if (endPoint == null)
            {
                return null;
            }

            var loadCombination = getLoadCombinationByLoadCombinationNumber(loadCombinationNumber);
            if (loadCombination == null)
            {
                return null;
            }

            var curveSupport = getCurveSupportByCurveNumber(curveNumber);
            if (curveSupport == null)
            {
                return null;
            }

            var loadCombinationResult = getLoadCombinationResultByLoadCombinationNumber(loadCombinationNumber);
            if (loadCombinationResult == null)
            {
                return null;
            }

            var curveResult = getCurveResultFromLoadCombinationResultByCurveNumber(curveNumber, loadCombinationResult);
            if (curveResult == null)
            {
                return null;
            }

            // Part selection by number is the only step that differs from the x-position getter
            // below.
            var part = getPart1stPlusDelta2ndOrderFromCurveResultByPartNumber(partNumber, curveResult);
            if (part == null)
            {
                return null;
            }

            // The arguments follow the constructor order: combination, curve, support, part, then
            // start, end and centre point.
            return new LoadCombinationEllipticalArcPartResult(loadCombination, ellipticalArc, curveSupport,
                part, startPoint, endPoint, centrePoint);
        }

        /// <summary>
        /// Elliptical counterpart of the circular-arc x-position getter. It uses the same
        /// eight-step chain and the same early null returns.
        /// </summary>
        public LoadCombinationEllipticalArcPartResult getLoadCombinationEllipticalArcPartResultByPartXStartPosition(
            int loadCombinationNumber,
            int curveNumber, double partXStartPosition)
        {
            var ellipticalArc = this.getCurveByCurveNumber<EllipticalArc>(curveNumber);
            if (ellipticalArc == null)
            {
                return null;
            }

            var centrePoint = getPointByPointNumber(ellipticalArc.CentrePointId);
            if (centrePoint == null)
            {
                return null;
            }

            var startPoint = getPointByPointNumber(ellipticalArc.StartPointId);
            if (startPoint == null)
            {
                return null;
            }

            var endPoint = getPointByPointNumber(ellipticalArc.EndPointId);
            if (endPoint == null)
            {
                return null;
            }

            var loadCombination = getLoadCombinationByLoadCombinationNumber(loadCombinationNumber);
            if (loadCombination == null)
            {
                return null;
            }

            var curveSupport = getCurveSupportByCurveNumber(curveNumber);
            if (curveSupport == null)
            {
                return null;
            }

            var loadCombinationResult = getLoadCombinationResultByLoadCombinationNumber(loadCombinationNumber);
            if (loadCombinationResult == null)
            {
                return null;
            }

            var curveResult = getCurveResultFromLoadCombinationResultByCurveNumber(curveNumber, loadCombinationResult);
            if (curveResult == null)
            {
                return null;
            }

            // The variable keeps its circular-arc name although it holds an elliptical arc's part.
            // It is passed through unchanged.
            var circularArcPartTheory2ndOrder =
                getPart1stPlusDelta2ndOrderFromCurveResultByPartXStartPosition(partXStartPosition, curveResult);
            if (circularArcPartTheory2ndOrder == null)
            {
                return null;
            }

            return new LoadCombinationEllipticalArcPartResult(loadCombination, ellipticalArc, curveSupport,
                circularArcPartTheory2ndOrder, startPoint, endPoint, centrePoint);
        }

        /// <summary>
        /// Point2 is created before the parabola so the curve's Point2Id has a stored point to
        /// refer to. The common part objects are created last, as in the arc setters.
        /// </summary>
        public void setLoadCombinationQuadraticParabolaPartResult(
            LoadCombinationQuadraticParabolaPartResult result)
        {
            createPoint2OfQuadraticParabolaIfNotAlreadyThere(result);
            createQuadraticParabolaIfNotAlreadyThere(result);
            createCommonLoadCombinationCurvePartObjectsIfNotAlreadyThere(result);
        }


        /// <summary>
        /// A quadratic parabola has one extra defining point, Point2, besides start and end. It is
        /// returned as constantPoint, and the result is null if it is absent.
        /// </summary>
        public LoadCombinationQuadraticParabolaPartResult getLoadCombinationQuadraticParabolaPartResultByPartNumber(
            int loadCombinationNumber, int curveNumber, int partNumber)
        {
            var quadraticParabola = this.getCurveByCurveNumber<QuadraticParabola>(curveNumber);
            if (quadraticParabola == null)
            {
                return null;
            }

            // Point2 is fetched before the start and end points. A missing Point2 short-circuits
            // before they are resolved.
            var constantPoint = getPointByPointNumber(quadraticParabola.Point2Id);
            if (constantPoint == null)
            {
                return null;
            }

            var startPoint = getPointByPointNumber(quadraticParabola.StartPointId);
            if (startPoint == null)
            {
                return null;
            }

            var endPoint = getPointByPointNumber(quadraticParabola.EndPointId);
            if (endPoint == null)
            {
                return null;
            }

            var loadCombination = getLoadCombinationByLoadCombinationNumber(loadCombinationNumber);
            if (loadCombination == null)
            {
                return null;
            }

            var curveSupport = getCurveSupportByCurveNumber(curveNumber);
            if (curveSupport == null)
            {
                return null;
            }

            var loadCombinationResult = getLoadCombinationResultByLoadCombinationNumber(loadCombinationNumber);
            if (loadCombinationResult == null)
            {
                return null;
            }

            var curveResult = getCurveResultFromLoadCombinationResultByCurveNumber(curveNumber, loadCombinationResult);
            if (curveResult == null)
            {
                return null;
            }

            var part = getPart1stPlusDelta2ndOrderFromCurveResultByPartNumber(partNumber, curveResult);
            if (part == null)
            {
                return null;
            }

            // constantPoint is passed last, after start and end, matching the parabola result's
            // constructor.
            return new LoadCombinationQuadraticParabolaPartResult(loadCombination, quadraticParabola, curveSupport,
                part, startPoint,
                endPoint, constantPoint);
        }

        /// <summary>
        /// Quadratic parabola result with the part chosen by x start position. Apart from that
        /// selector, the chain and null handling match the by-number getter above.
        /// </summary>
        public LoadCombinationQuadraticParabolaPartResult
            getLoadCombinationQuadraticParabolaPartResultByPartXStartPosition(int loadCombinationNumber,
                int curveNumber,
                double partXStartPosition)
        {
            var quadraticParabola = this.getCurveByCurveNumber<QuadraticParabola>(curveNumber);
            if (quadraticParabola == null)
            {
                return null;
            }

            var constantPoint = getPointByPointNumber(quadraticParabola.Point2Id);
            if (constantPoint == null)
            {
                return null;
            }

            var startPoint = getPointByPointNumber(quadraticParabola.StartPointId);
            if (startPoint == null)
            {
                return null;
            }

            var endPoint = getPointByPointNumber(quadraticParabola.EndPointId);
            if (endPoint == null)
            {
                return null;
            }

            var loadCombination = getLoadCombinationByLoadCombinationNumber(loadCombinationNumber);
            if (loadCombination == null)
            {
                return null;
            }

            var curveSupport = getCurveSupportByCurveNumber(curveNumber);
            if (curveSupport == null)
            {
                return null;
            }

            var loadCombinationResult = getLoadCombinationResultByLoadCombinationNumber(loadCombinationNumber);
            if (loadCombinationResult == null)
            {
                return null;
            }

            var curveResult = getCurveResultFromLoadCombinationResultByCurveNumber(curveNumber, loadCombinationResult);
            if (curveResult == null)
            {
                return null;
            }

            // Only this selector call differs from the by-number variant.
            var part = getPart1stPlusDelta2ndOrderFromCurveResultByPartXStartPosition(partXStartPosition, curveResult);
            if (part == null)
            {
                return null;
            }

            return new LoadCombinationQuadraticParabolaPartResult(loadCombination, quadraticParabola, curveSupport,
                part, startPoint,
                endPoint, constantPoint);
        }


        /// <summary>
        /// A cubic parabola needs two extra points, so both Point2 and Point3 are created before
        /// the curve itself. The shared combination objects are created last.
        /// </summary>
        public void setLoadCombinationCubicParabolaPartResult(
            LoadCombinationCubicParabolaPartResult result)
        {
            createPoint2OfCubicParabolaIfNotAlreadyThere(result);
            createPoint3OfCubicParabolaIfNotAlreadyThere(result);
            createCubicParabolaIfNotAlreadyThere(result);
            createCommonLoadCombinationCurvePartObjectsIfNotAlreadyThere(result);
        }

        /// <summary>
        /// Resolves ten links in total, two more than the arc getters because of Point2 and Point3.
        /// The first missing one yields null.
        /// </summary>
        public LoadCombinationCubicParabolaPartResult getLoadCombinationCubicParabolaPartResultByPartNumber(
            int loadCombinationNumber, int curveNumber, int partNumber)
        {
            var cubicParabola = this.getCurveByCurveNumber<CubicParabola>(curveNumber);
            if (cubicParabola == null)
            {
                return null;
            }

            var constantPoint = getPointByPointNumber(cubicParabola.Point2Id);
            if (constantPoint == null)
            {
                return null;
            }

            // Point3 is returned as cubicCoefficientPoint. Point2, as for the quadratic parabola,
            // is the constantPoint.
            var cubicCoefficientPoint = getPointByPointNumber(cubicParabola.Point3Id);
            if (cubicCoefficientPoint == null)
            {
                return null;
            }

            var startPoint = getPointByPointNumber(cubicParabola.StartPointId);
            if (startPoint == null)
            {
                return null;
            }

            var endPoint = getPointByPointNumber(cubicParabola.EndPointId);
            if (endPoint == null)
            {
                return null;
            }

            var loadCombination = getLoadCombinationByLoadCombinationNumber(loadCombinationNumber);
            if (loadCombination == null)
            {
                return null;
            }

            var curveSupport = getCurveSupportByCurveNumber(curveNumber);
            if (curveSupport == null)
            {
                return null;
            }

            var loadCombinationResult = getLoadCombinationResultByLoadCombinationNumber(loadCombinationNumber);
            if (loadCombinationResult == null)
            {
                return null;
            }

            var curveResult = getCurveResultFromLoadCombinationResultByCurveNumber(curveNumber, loadCombinationResult);
            if (curveResult == null)
            {
                return null;
            }

            var part = getPart1stPlusDelta2ndOrderFromCurveResultByPartNumber(partNumber, curveResult);
            if (part == null)
            {
                return null;
            }

            // Point2 and Point3 are passed after start and end, in that order. Swapping them would
            // swap the constant and cubic coefficient roles in the result.
            return new LoadCombinationCubicParabolaPartResult(loadCombination, cubicParabola, curveSupport, part,
                startPoint, endPoint, constantPoint, cubicCoefficientPoint);
        }

        /// <summary>
        /// Cubic parabola result chosen by x start position. The chain is otherwise identical to
        /// the by-number getter.
        /// </summary>
        public LoadCombinationCubicParabolaPartResult getLoadCombinationCubicParabolaPartResultByPartXStartPosition(
            int loadCombinationNumber,
            int curveNumber, double partXStartPosition)
        {
            var cubicParabola = this.getCurveByCurveNumber<CubicParabola>(curveNumber);
            if (cubicParabola == null)
            {
                return null;
            }

            var constantPoint = getPointByPointNumber(cubicParabola.Point2Id);
            if (constantPoint == null)
            {
                return null;
            }

            var cubicCoefficientPoint = getPointByPointNumber(cubicParabola.Point3Id);
            if (cubicCoefficientPoint == null)
            {
                return null;
            }

            var startPoint = getPointByPointNumber(cubicParabola.StartPointId);
            if (startPoint == null)
            {
                return null;
            }

            var endPoint = getPointByPointNumber(cubicParabola.EndPointId);
            if (endPoint == null)
            {
                return null;
            }

            var loadCombination = getLoadCombinationByLoadCombinationNumber(loadCombinationNumber);
            if (loadCombination == null)
            {
                return null;
            }

            var curveSupport = getCurveSupportByCurveNumber(curveNumber);
            if (curveSupport == null)
            {
                return null;
            }

            var loadCombinationResult = getLoadCombinationResultByLoadCombinationNumber(loadCombinationNumber);
            if (loadCombinationResult == null)
            {
                return null;
            }

            var curveResult = getCurveResultFromLoadCombinationResultByCurveNumber(curveNumber, loadCombinationResult);
            if (curveResult == null)
            {
                return null;
            }

            var part = getPart1stPlusDelta2ndOrderFromCurveResultByPartXStartPosition(partXStartPosition, curveResult);
            if (part == null)
            {
                return null;
            }

            return new LoadCombinationCubicParabolaPartResult(loadCombination, cubicParabola, curveSupport, part,
                startPoint, endPoint, constantPoint, cubicCoefficientPoint);
        }

        /// <summary>
        /// Builds a fresh list on every access, in the stored order of LoadSuperpositions.
        /// Duplicate numbers would appear twice, and an empty store gives an empty list.
        /// </summary>
        public List<int> LoadSuperpositionNumbers
        {
            get { return xmlDatabase.LoadSuperpositions.Select(lsp => lsp.LoadSuperpositionNumber).ToList(); }
        }

        /// <summary>
        /// Creates the point, its support and the superposition definition first, then files the
        /// point result under the superposition's result entry. If a result for the same point
        /// number already exists under that superposition, nothing is written, so the stored values
        /// stay as they were.
        /// </summary>
        public void setLoadSuperpositionPointResult(LoadSuperpositionPointResult lcpResult)
        {
            createPointIfNotAlreadyThere(lcpResult);
            createPointSupportIfNotAlreadyThere(lcpResult);
            createLoadSuperpositionIfNotAlreadyThere(lcpResult);

            // Finds the result container for this superposition number. SingleOrDefault throws if
            // two containers share the number.
            var loadSuperposition =
                xmlDatabase.LoadSuperpositionResults.Where(lcr =>
                    lcr.LoadSuperpositionNumber == lcpResult.LoadSuperpositionNumber).SingleOrDefault();
            // No container yet: a new one is created holding just this point result and appended
            // to LoadSuperpositionResults.
            if (loadSuperposition == null)
            {
                loadSuperposition = new LoadSuperpositionResult();
                loadSuperposition.LoadSuperpositionNumber = lcpResult.LoadSuperpositionNumber;
                var ptRes = new PointResultTheory1stPlusDelta2ndOrder();
                // The new point result is filled from the incoming result before it is added.
                initPointResult2ndOrder(lcpResult, ptRes);
                loadSuperposition.PointResults.Add(ptRes);
                xmlDatabase.LoadSuperpositionResults.Add(loadSuperposition);
            }
            else
            {
                // The container exists, so only the point number is matched within its
                // PointResults.
                var ptRes = loadSuperposition.PointResults.Where(ptRes2 => ptRes2.PointNumber == lcpResult.PointNumber)
                    .SingleOrDefault();
                // A new point result is added only when none matches. A matching entry is kept
                // unchanged.
                if (ptRes == null)
                {
                    ptRes = new PointResultTheory1stPlusDelta2ndOrder();
                    initPointResult2ndOrder(lcpResult, ptRes);
                    loadSuperposition.PointResults.Add(ptRes);
                }
            }
        }

        /// <summary>
        /// First write wins. The combination criterion, leading result criterion, description and
        /// load case list are copied only when no superposition with this number exists yet. Later
        /// calls with different values for the same number do not change the stored definition.
        /// </summary>
        private void createLoadSuperpositionIfNotAlreadyThere(ILoadSuperposition result)
        {
            var loadSuperposition = this.xmlDatabase.LoadSuperpositions.Where(lc =>
                lc.LoadSuperpositionNumber == result.LoadSuperpositionNumber).SingleOrDefault();
            if (loadSuperposition == null)
            {
                loadSuperposition = new LoadSuperposition();
                loadSuperposition.LoadSuperpositionNumber = result.LoadSuperpositionNumber;
                loadSuperposition.CombinationCriterion = result.CombinationCriterion;
                loadSuperposition.LeadingResultCriterion = result.LeadingResultCriterion;
                loadSuperposition.LoadSuperpositionDescription = result.LoadSuperpositionDescription;
                loadSuperposition.LoadCasesInSuperposition = result.LoadCasesInSuperposition;
                this.xmlDatabase.LoadSuperpositions.Add(loadSuperposition);
            }
        }

        /// <summary>
        /// Needs the point, the superposition definition, the superposition's result container, the
        /// point's result inside it and the point support. Any one missing returns null, so a
        /// stored point result without a point support is not returned.
        /// </summary>
        public LoadSuperpositionPointResult getLoadSuperpositionPointResult(int loadSuperpositionNumber,
            int pointNumber)
        {
            var point = getPointByPointNumber(pointNumber);
            if (point == null)
            {
                return null;
            }

            // The definition is checked before the results, so a superposition that has results
            // but no definition gives null.
            var loadSuperposition = getLoadSuperpositionByLoadSuperpositionNumber(loadSuperpositionNumber);
            if (loadSuperposition == null)
            {
                return null;
            }

            var loadSuperpositionResult =
                xmlDatabase.LoadSuperpositionResults.Where(lcRes =>
                    lcRes.LoadSuperpositionNumber == loadSuperpositionNumber).SingleOrDefault();
            if (loadSuperpositionResult == null)
            {
                return null;
            }

            // Point results are matched only by point number within this one superposition.
            var pointResult = loadSuperpositionResult.PointResults.Where(ptRes2 =>
                ptRes2.PointNumber == pointNumber).SingleOrDefault();
            if (pointResult == null)
            {
                return null;
            }

            var pointSupport = this.getPointSupportByPointNumber(pointNumber);
            if (pointSupport == null)
            {
                return null;
            }

            // The returned object is rebuilt from the stored pieces on each call.
            return new LoadSuperpositionPointResult(loadSuperposition, point, pointResult, pointSupport);
        }

        /// <summary>
        /// Returns null when no superposition has this number. It throws when more than one does.
        /// </summary>
        private LoadSuperposition getLoadSuperpositionByLoadSuperpositionNumber(int loadSuperpositionNumber)
        {
            return xmlDatabase.LoadSuperpositions.Where(lc =>
                lc.LoadSuperpositionNumber == loadSuperpositionNumber).SingleOrDefault();
        }

        /// <summary>
        /// The straight line is created first, then the shared superposition objects, mirroring the
        /// load-combination setters.
        /// </summary>
        public void setLoadSuperpositionStraightLinePartResult(LoadSuperpositionStraightLinePartResult result)
        {
            createStraightLineIfNotAlreadyThere(result);
            createCommonLoadSuperpositionCurvePartObjectsIfNotAlreadyThere(result);
        }

        /// <summary>
        /// Order of creation: start and end points, curve support, superposition definition, and
        /// last the result entry. The result entry is last because it is the only step that always
        /// inserts a part.
        /// </summary>
        private void createCommonLoadSuperpositionCurvePartObjectsIfNotAlreadyThere(
            LoadSuperpositionCurvePartResult result)
        {
            createStartPointIfNotAlreadyThere(result);
            createEndPointIfNotAlreadyThere(result);
            createCurveSupportIfNotAlreadyThere(result);
            createLoadSuperpositionIfNotAlreadyThere(result);
            createLoadSuperpositionResultDependenciesIfNotAlreadyThere(result);
        }

        /// <summary>
        /// Makes sure a result container exists for the superposition and a curve result exists for
        /// the curve, then inserts the part. Unlike the point path, the part insert runs in all
        /// three branches, including when both container and curve result already exist.
        /// </summary>
        private void createLoadSuperpositionResultDependenciesIfNotAlreadyThere(
            LoadSuperpositionCurvePartResult result)
        {
            var loadSuperposition =
                xmlDatabase.LoadSuperpositionResults.Where(lcr =>
                    lcr.LoadSuperpositionNumber == result.LoadSuperpositionNumber).SingleOrDefault();
            // No container: a new container is created with one new curve result holding this
            // part.
            if (loadSuperposition == null)
            {
                loadSuperposition = new LoadSuperpositionResult();
                loadSuperposition.LoadSuperpositionNumber = result.LoadSuperpositionNumber;
                var curveResult = new CurveResult();
                curveResult.CurveNumber = result.CurveNumber;
                // The part is inserted into the curve result before that curve result is attached
                // to the container.
                insertNewPartTheory1stPlusDelta2ndOrder(result, curveResult);
                loadSuperposition.CurveResults.Add(curveResult);
                xmlDatabase.LoadSuperpositionResults.Add(loadSuperposition);
            }
            else
            {
                // The container exists: the curve result is matched by curve number.
                // SingleOrDefault throws if two share it.
                var curveResult = loadSuperposition.CurveResults.Where(cr => cr.CurveNumber == result.CurveNumber)
                    .SingleOrDefault();
                // No curve result for this curve yet: a new one is created, given the part and
                // added to the container.
                if (curveResult == null)
                {
                    curveResult = new CurveResult();
                    curveResult.CurveNumber = result.CurveNumber;
                    insertNewPartTheory1stPlusDelta2ndOrder(result, curveResult);
                    loadSuperposition.CurveResults.Add(curveResult);
                }
                else
                {
                    // The curve result exists: the part is inserted into it directly. Whether this
                    // adds or replaces a part with the same number is left to
                    // insertNewPartTheory1stPlusDelta2ndOrder.
                    insertNewPartTheory1stPlusDelta2ndOrder(result, curveResult);
                }
            }
        }
    }
}
