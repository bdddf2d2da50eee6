/*
 * Shared base for the curve-shaped part results of a load combination. It holds a LoadCombination
 * and a PartTheory1stPlusDelta2ndOrder and exposes their members as its own properties, getting
 * and setting straight through to those objects, while the curve, support and end points go to
 * CurvePartResult. Each subclass adds the members of its curve shape and calls the constructor
 * that takes the objects, so that every property here has a target.
 */
using SolreVex.LoadTransferCore.CurveTypes;
using SolreVex.LoadTransferCore.DatabaseRepresentation;
using SolreVex.LoadTransferCore.Enumerations;
using SolreVex.LoadTransferCore.Interfaces;
using SolreVex.LoadTransferCore.LoadCaseResults;
using System.Collections.Generic;

namespace SolreVex.LoadTransferCore.LoadCombinationResults
{
  public abstract class LoadCombinationCurvePartResult : CurvePartResult, ILoadCombination
  {
    private LoadCombination loadCombination;
    private PartTheory1stPlusDelta2ndOrder part;

    /// <summary>
    /// Leaves both fields null, so reading or writing any property declared here needs the other
    /// constructor to have run.
    /// </summary>
    internal LoadCombinationCurvePartResult()
    {
    }

    /// <summary>
    /// The base constructor takes the support before the curve, so the arguments are reordered when
    /// passed on.
    /// </summary>
    internal LoadCombinationCurvePartResult(LoadCombination lc, Curve cv, CurveSupport cs, PartTheory1stPlusDelta2ndOrder prt, Point start, Point end) : base(cs, cv, start, end)
    {
      loadCombination = lc;
      part = prt;
    }

    /// <summary>
    /// Each combination property forwards to the member of the stored combination that has the same
    /// name, keeping no value of its own.
    /// </summary>
    public int LoadCombinationNumber { get => loadCombination.LoadCombinationNumber; set => loadCombination.LoadCombinationNumber = value; }
    
    public CombinationCriterion LoadCombinationCriterion { get => loadCombination.LoadCombinationCriterion; set => loadCombination.LoadCombinationCriterion = value; }

    public string LoadCombinationDescription { get => loadCombination.LoadCombinationDescription; set => loadCombination.LoadCombinationDescription = value; }

    /// <summary>
    /// The getter returns the combination's own list, so adding to or removing from it changes the
    /// combination's factors.
    /// </summary>
    public List<LoadCaseFactor> LoadCasesInCombination { get => loadCombination.LoadCasesInCombination; set => loadCombination.LoadCasesInCombination = value; }

    /// <summary>
    /// Part members keep their names with a Part prefix, e.g. PartAxStart reads and writes
    /// part.AxStart and PartXEndPosition reads and writes part.XEndPosition; the start members come
    /// first, then the end ones.
    /// </summary>
    public int PartNumber { get => part.PartNumber; set => part.PartNumber = value; }
    
    public double PartXStartPosition { get => part.XStartPosition; set => part.XStartPosition = value; }
    
    public double PartAxStart { get => part.AxStart; set => part.AxStart = value; }
    
    public double PartAyStart { get => part.AyStart; set => part.AyStart = value; }
    
    public double PartAzStart { get => part.AzStart; set => part.AzStart = value; }
    
    public double PartMxStart { get => part.MxStart; set => part.MxStart = value; }
    
    public double PartMyStart { get => part.MyStart; set => part.MyStart = value; }
    
    public double PartMzStart { get => part.MzStart; set => part.MzStart = value; }
    
    public double PartXEndPosition { get => part.XEndPosition; set => part.XEndPosition = value; }
    
    public double PartAxEnd { get => part.AxEnd; set => part.AxEnd = value; }
    
    public double PartAyEnd { get => part.AyEnd; set => part.AyEnd = value; }
    
    public double PartAzEnd { get => part.AzEnd; set => part.AzEnd = value; }
    
    public double PartMxEnd { get => part.MxEnd; set => part.MxEnd = value; }
    
    public double PartMyEnd { get => part.MyEnd; set => part.MyEnd = value; }
    
    public double PartMzEnd { get => part.MzEnd; set => part.MzEnd = value; }
    
    /// <summary>
    /// The D-prefixed group follows the same mapping, e.g. PartDMzEnd reads and writes part.DMzEnd.
    /// </summary>
    public double PartDAxStart { get => part.DAxStart; set => part.DAxStart = value; }
    
    public double PartDAyStart { get => part.DAyStart; set => part.DAyStart = value; }
    
    public double PartDAzStart { get => part.DAzStart; set => part.DAzStart = value; }
    
    public double PartDMxStart { get => part.DMxStart; set => part.DMxStart = value; }
    
    public double PartDMyStart { get => part.DMyStart; set => part.DMyStart = value; }
    
    public double PartDMzStart { get => part.DMzStart; set => part.DMzStart = value; }
    
    public double PartDAxEnd { get => part.DAxEnd; set => part.DAxEnd = value; }
    
    public double PartDAyEnd { get => part.DAyEnd; set => part.DAyEnd = value; }
    
    public double PartDAzEnd { get => part.DAzEnd; set => part.DAzEnd = value; }
    
    public double PartDMxEnd { get => part.DMxEnd; set => part.DMxEnd = value; }
    
    public double PartDMyEnd { get => part.DMyEnd; set => part.DMyEnd = value; }
    
    public double PartDMzEnd { get => part.DMzEnd; set => part.DMzEnd = value; }
  }
}
