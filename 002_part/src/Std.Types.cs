// MSVC x64 standard-library layouts used by the bridge (namespace std). Only sizes and the first words are read.
global using NativeString = std.NativeString;
using System.Runtime.InteropServices;

namespace std
{
    // std::string: 16-byte buffer/pointer union at +0 (characters inline while capacity < 16), size at +16, capacity at +24.
    [StructLayout(LayoutKind.Sequential, Size = 32)] internal struct NativeString { }
    [StructLayout(LayoutKind.Sequential, Size = 32)] internal struct StringValue { [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct _Bxty { } }
    [StructLayout(LayoutKind.Sequential, Size = 32)] internal struct StringCompressedPair { }

    // vectors: begin, end, end of capacity.
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct WideSlot { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct WideBuffer { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct WideRecord { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct WideToken { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct WideCell { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct WideStamp { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct LoadCaseCollection { }

    // unique_ptr holders: one owned pointer.
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct AddressWord { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct BufferCell { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CodeBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CounterSlot { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CursorPoint { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FlagBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct IndexWord { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct KeyCell { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LengthWord { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LinkCell { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct MarkerWord { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct MaskCell { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct NodeCell { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct OffsetRecord { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PosWord { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PtrWord { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct RefSlot { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ScaleSlot { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct SeedBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct StateWord { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct TagWord { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct TokenBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ValueSlot { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationCombinationCircularPartHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationCombinationCubicPartHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationCombinationEllipticalPartHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationCombinationQuadraticPartHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationCombinationStraightPartHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationCombinationPointHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationSuperpositionCircularPartHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationSuperpositionCubicPartHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationSuperpositionEllipticalPartHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CircularArcOwner { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CubicParabolaOwner { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct EllipticalArcOwner { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct QuadraticParabolaOwner { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct StraightLineOwner { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PointOwner { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadCasePointOwner { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadCombinationPointOwner { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadSuperpositionPointOwner { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationCombinationPointOwner { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationSuperpositionPointOwner { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct XmlRepositoryWrapperOwner { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct IteratorSourceJg { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PairSourceJi { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PairSourceJk { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PairSourceJm { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PairSourceJo { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PairSourceJs { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PairSourceJu { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PairSourceJw { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PairSourceJy { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PairSourceKa { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PairSourceKe { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PairSourceKg { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PairSourceKi { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PairSourceKk { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PairSourceKm { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PairSourceKq { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PairSourceKs { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PairSourceKu { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PairSourceKw { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PairSourceKy { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PairSourceLd { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PairSourceLf { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PairSourceLh { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PairSourceLj { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PairSourceLl { }

    // Empty (1-byte) deleters, allocators and tags.
    internal struct IteratorHandleJh { }
    internal struct PairDeleterJj { }
    internal struct PairDeleterJl { }
    internal struct PairDeleterJn { }
    internal struct PairDeleterJp { }
    internal struct PairDeleterJt { }
    internal struct PairDeleterJv { }
    internal struct PairDeleterJx { }
    internal struct PairDeleterJz { }
    internal struct PairDeleterKb { }
    internal struct PairDeleterKf { }
    internal struct PairDeleterKh { }
    internal struct PairDeleterKj { }
    internal struct PairDeleterKl { }
    internal struct PairDeleterKn { }
    internal struct PairDeleterKr { }
    internal struct PairDeleterKt { }
    internal struct PairDeleterKv { }
    internal struct PairDeleterKx { }
    internal struct PairDeleterKz { }
    internal struct PairDeleterLe { }
    internal struct PairDeleterLg { }
    internal struct PairDeleterLi { }
    internal struct PairDeleterLk { }
    internal struct PairDeleterLm { }
    internal struct PointDeleter { }
    internal struct LoadCasePointDeleter { }
    internal struct LoadCombinationPointDeleter { }
    internal struct LoadSuperpositionPointDeleter { }
    internal struct FoundationCombinationPointDeleter { }
    internal struct FoundationSuperpositionPointDeleter { }
    internal struct XmlRepositoryWrapperDeleter { }
    internal struct DoubleAllocator { }
    internal struct IntAllocator { }
    internal struct LoadCaseAllocator { }
    internal struct LoadCaseCollectionAllocator { }
    internal struct PointAllocator { }
    internal struct DoubleAllocatorSource { }
    internal struct IntAllocatorSource { }
    internal struct LoadCaseAllocatorSource { }
    internal struct LoadCaseCollectionAllocatorSource { }
    internal struct PointAllocatorSource { }
    internal struct CharAllocator { }
    internal struct AllocatorBase { }
    internal struct ContainerProxy { }
    internal struct AllocationTag { }
    internal struct _Container_base0 { }
    internal struct _Fake_allocator { }
    internal struct _Fake_proxy_ptr_impl { }
    internal struct _Zero_then_variadic_args_t { }

    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct _Ref_count_base { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct exception_ptr { }
}
