// gcroot<T> handles of the bridge (global namespace): 8 bytes, a GCHandle (int64) at offset 0.
using System.Runtime.InteropServices;

/// <summary>
/// None of these structs declares a field, so their eight bytes can be reached only through the
/// struct's address, for example by reading a long through a pointer to it; copying one by value
/// still carries all eight bytes along.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ArcPartHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CaseResultHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CircularArcHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CircularArcPartHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadSuperpositionCircularArcPartHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CircularArcResultHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CubicParabolaHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CubicParabolaPartHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadSuperpositionCubicParabolaPartHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CubicParabolaResultHandle { }
/// <summary>
/// CurveHandle and CurvePartHandle name no curve shape, unlike the circular arc, cubic parabola and
/// elliptical arc handles around them, yet all have the same eight-byte size, so layout alone
/// cannot tell one kind from another.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CurveHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CurvePartHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadSuperpositionCurvePartHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct EllipticalArcHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadSuperpositionEllipticalArcPartHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct EllipticalArcPartHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationDesignSuperpositionEllipticalArcPartHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct EllipticalArcResultHandle { }
/// <summary>
/// Although these handles share one layout, each is its own struct type and C# converts none of
/// them into another implicitly, so a LoadCaseHandle cannot be used where a PointHandle is expected
/// without a pointer cast.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadCaseHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadCaseFactorHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadCasePointHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadCaseCircularArcPartHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadCaseCubicParabolaPartHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadCaseCurvePartHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadCaseEllipticalArcPartHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadCaseStraightLinePartHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadCombinationPointHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadCombinationStraightLinePartHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PointHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PointResultHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct QuadraticParabolaHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct StraightLineHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadTransferInfoHandle { }
/// <summary>
/// A default instance is all zero bytes, and GCHandle.FromIntPtr throws when given a zero value, so
/// a repository handle that was never filled in cannot be turned back into an object.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct XmlRepositoryGcHandle { }
/// <summary>
/// The Holder structs below use the same eight-byte form; their names pair a result family
/// (foundation combination, foundation superposition, load combination or load superposition) with
/// a point or with a quadratic, cubic or straight part.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationCombinationPointHolder { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationCombinationQuadraticPartHolder { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationCombinationStraightPartHolder { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationSuperpositionCubicPartHolder { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationSuperpositionPointHolder { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationSuperpositionQuadraticPartHolder { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationSuperpositionStraightPartHolder { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadCombinationQuadraticPartHolder { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadSuperpositionQuadraticPartHolder { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadSuperpositionStraightPartHolder { }

// msclr marshal_context buffers: one pointer.
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct NarrowMarshalBuffer { }
/// <summary>
/// Size = 8 is fixed rather than taken from IntPtr.Size, so these buffers match one native pointer
/// only in a 64-bit process; in a 32-bit process they would be four bytes larger than a pointer.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct WideMarshalBuffer { }

/// <summary>
/// Without a Size, this empty struct gets the one-byte default size of an empty C# struct, so its
/// value form holds no data and it is useful only as the target of a pointer.
/// </summary>
internal struct type_info { }

namespace CrtImplementationDetails { internal enum Progress { } }
namespace ai { internal struct __clr_placement_new_t { } }
