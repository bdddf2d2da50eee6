// Native classes of the C++/CLI bridge (namespace LoadTrans::Core::Clr). Only their size and first word
// are used: an object holds a pointer to its 8-byte wrapper cell, a wrapper cell holds a GCHandle (int64)
// to the 001 object, part results and curves are 24-byte objects.
global using SupportType = SolreVex.LoadTransferCore.Enumerations.SupportType;
global using CombinationCriterion = SolreVex.LoadTransferCore.Enumerations.CombinationCriterion;
global using LeadingResultCriterion = SolreVex.LoadTransferCore.Enumerations.LeadingResultCriterion;
global using CurveType = SolreVex.LoadTransferCore.Enumerations.CurveType;
global using StateAttributeToken = SolreVex.LoadTransferCore.Enumerations.StateAttribute;
using System.Runtime.InteropServices;

namespace LoadTrans.Core.Clr
{
    // 8 bytes: pointer to the wrapper cell.
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadCase { }
    /// <summary>
    /// Reaching the managed object from one of these takes two reads: the first word gives the
    /// address of a wrapper cell, and the first eight bytes of that cell give the GCHandle of the
    /// object.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadCaseFactor { }
    /// <summary>
    /// Inside namespace LoadTrans.Core.Clr a bare Point resolves to this struct before any type
    /// brought in by a using directive, so the managed Point class that the repository stores must
    /// be written with its full namespace in code placed here; XmlRepository and
    /// FoundationDesignCombinationPointResult below clash in the same way.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct Point { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadTransferInfo { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct XmlRepository { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadCasePointResult { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadCombinationPointResult { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadSuperpositionPointResult { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationDesignCombinationPointResult { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationDesignSuperpositionPointResult { }
    /// <summary>
    /// The three curve part result types here are eight-byte pointer holders, while the per-shape
    /// part results further down are 24-byte objects, so reading a pointer to one kind as the other
    /// would take the wrong number of bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationDesignCombinationCurvePartResult { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationDesignSuperpositionCurvePartResult { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadSuperpositionCurvePartResult { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CurveVisitor { }

    // 8 bytes: GCHandle (int64) at offset 0.
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CircularArcWrapper { }
    /// <summary>
    /// A wrapper cell holds the handle value itself rather than a pointer, so it ends the chain
    /// begun by the eight-byte objects above; reading its first word as an address would treat a
    /// handle value as memory.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CubicParabolaWrapper { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct EllipticalArcWrapper { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct QuadraticParabolaWrapper { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PointWrapper { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadCaseWrapper { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadCaseFactorWrapper { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadCasePointResultWrapper { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadCaseCurvePartResultWrapper { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadCombinationPointResultWrapper { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadSuperpositionPointResultWrapper { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadSuperpositionCurvePartResultWrapper { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationDesignCombinationPointResultWrapper { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationDesignCombinationCurvePartResultWrapper { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationDesignSuperpositionPointResultWrapper { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationDesignSuperpositionCurvePartResultWrapper { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadTransferInfoWrapper { }
    /// <summary>
    /// XmlRepositoryWrapper and XmlRepositoryGcHandle in the global namespace are both eight bytes
    /// with the handle at offset 0, so the same handle value reads back alike through either type.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct XmlRepositoryWrapper { }

    // 24 bytes: part results (5 families x 5 shapes) and curves.
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct LoadCaseCircularArcPartResult { }
    /// <summary>
    /// The 25 part result structs come in five runs of five (load case, load combination, load
    /// superposition, foundation design combination, foundation design superposition), each run
    /// listing circular arc, cubic parabola, elliptical arc, quadratic parabola and straight line
    /// in that order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct LoadCaseCubicParabolaPartResult { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct LoadCaseEllipticalArcPartResult { }
    /// <summary>
    /// Of the 24 bytes, the 16 after the first word are not read, yet they keep the struct as large
    /// as the native object, so arrays and pointer steps land on whole objects.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct LoadCaseQuadraticParabolaPartResult { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct LoadCaseStraightLinePartResult { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct LoadCombinationCircularArcPartResult { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct LoadCombinationCubicParabolaPartResult { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct LoadCombinationEllipticalArcPartResult { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct LoadCombinationQuadraticParabolaPartResult { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct LoadCombinationStraightLinePartResult { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct LoadSuperpositionCircularArcPartResult { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct LoadSuperpositionCubicParabolaPartResult { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct LoadSuperpositionEllipticalArcPartResult { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct LoadSuperpositionQuadraticParabolaPartResult { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct LoadSuperpositionStraightLinePartResult { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct FoundationDesignCombinationCircularArcPartResult { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct FoundationDesignCombinationCubicParabolaPartResult { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct FoundationDesignCombinationEllipticalArcPartResult { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct FoundationDesignCombinationQuadraticParabolaPartResult { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct FoundationDesignCombinationStraightLinePartResult { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct FoundationDesignSuperpositionCircularArcPartResult { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct FoundationDesignSuperpositionCubicParabolaPartResult { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct FoundationDesignSuperpositionEllipticalArcPartResult { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct FoundationDesignSuperpositionQuadraticParabolaPartResult { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct FoundationDesignSuperpositionStraightLinePartResult { }
    /// <summary>
    /// The curves share the 24-byte size of the part results, so neither size nor layout tells a
    /// curve from a part result; only the type a pointer is declared as keeps them apart.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct CircularArc { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct CubicParabola { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct EllipticalArc { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct QuadraticParabola { }
    /// <summary>
    /// At 24 bytes each, object n of a contiguous run starts 24n bytes in, so the third one (n = 2)
    /// begins at byte 48 and three of them span 72 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct StraightLine { }

    // Base of the curves; its size is not known, it is only used through pointers.
    internal struct Curve { }
}
