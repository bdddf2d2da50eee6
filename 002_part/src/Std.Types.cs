// MSVC x64 standard-library layouts used by the bridge (namespace std). Only sizes and the first words are read.
global using NativeString = std.NativeString;
using System.Runtime.InteropServices;

namespace std
{
    // std::string: 16-byte buffer/pointer union at +0 (characters inline while capacity < 16), size at +16, capacity at +24.
    [StructLayout(LayoutKind.Sequential, Size = 32)] internal struct NativeString { }
    /// <summary>
    /// Value part of a string. The nested 16-byte _Bxty is the buffer/pointer union. With a
    /// capacity of 15 or less, the characters and terminator sit inside it, so a 10-character
    /// string is stored inline. A 20-character string instead stores an 8-byte heap pointer there
    /// and leaves the other 8 bytes unused. The 8-byte size and capacity words then bring the total
    /// to 32 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 32)] internal struct StringValue { [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct _Bxty { } }
    /// <summary>
    /// The compressed pair folds its empty character allocator away as a base, so it stays the same
    /// 32 bytes as the value it wraps. No allocator byte lands before the buffer at offset 0.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 32)] internal struct StringCompressedPair { }

    // vectors: begin, end, end of capacity.
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct LoadCaseFactorVector { }
    /// <summary>
    /// Three 8-byte pointers make the 24 bytes. A count comes from a pointer gap divided by the
    /// element size. If end lies 80 bytes past begin, the vector holds 80 / 8 = 10 doubles. The gap
    /// from begin to end of capacity gives the room already reserved in the same way.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct DoubleVector { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct LoadCaseVector { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct LoadCaseCollectionVector { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct PointVector { }
    /// <summary>
    /// Native ints are 4 bytes, so the same 80-byte gap means 80 / 4 = 20 elements. The divisor
    /// must match the native element type whenever a count is worked out from these pointers.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct IntVector { }
    /// <summary>
    /// Sized like the vectors above, as 24 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct LoadCaseCollection { }

    // unique_ptr holders: one owned pointer.
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationSuperpositionStraightPartHandle { }
    /// <summary>
    /// Each holder is exactly one 8-byte pointer because its deleter is empty and folded away by
    /// the compressed pair. A null pointer means the holder owns nothing.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationSuperpositionPointHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadSuperpositionQuadraticPartHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadCombinationCubicPartHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadCaseEllipticalPartHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadCombinationCircularPartHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadCombinationEllipticalPartHandle { }
    /// <summary>
    /// Named as a unique_ptr rather than a handle, but it has the same single 8-byte word.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadCombinationPointUniquePtr { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadSuperpositionCubicPartHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadCaseQuadraticPartHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadCasePointUniquePtr { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadSuperpositionCircularPartHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadSuperpositionStraightPartHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadCaseCubicPartHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadSuperpositionPointHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PointUniquePtr { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadSuperpositionEllipticalPartHandle { }
    /// <summary>
    /// Same single-pointer shape, held to 8 bytes by its empty XmlRepositoryWrapperDeleter further
    /// down.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct XmlRepositoryWrapperHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadCombinationQuadraticPartHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadCaseStraightPartHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadCombinationStraightPartHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadCaseCircularPartHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationSuperpositionQuadraticPartHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationCombinationCircularPartHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationCombinationCubicPartHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationCombinationEllipticalPartHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationCombinationQuadraticPartHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationCombinationStraightPartHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationCombinationPointHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationSuperpositionCircularPartHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationSuperpositionCubicPartHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationSuperpositionEllipticalPartHandle { }
    /// <summary>
    /// The owner structs have the same 8-byte shape as the handles, so either kind is read as one
    /// pointer word at offset 0.
    /// </summary>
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
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationSuperpositionCubicPartOwner { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationSuperpositionQuadraticPartOwner { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationSuperpositionEllipticalPartOwner { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationSuperpositionCircularPartOwner { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationSuperpositionStraightPartOwner { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationCombinationCubicPartOwner { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationCombinationQuadraticPartOwner { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationCombinationEllipticalPartOwner { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationCombinationCircularPartOwner { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FoundationCombinationStraightPartOwner { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadSuperpositionCubicPartOwner { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadSuperpositionQuadraticPartOwner { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadSuperpositionEllipticalPartOwner { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadSuperpositionCircularPartOwner { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadSuperpositionStraightPartOwner { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadCombinationCubicPartOwner { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct LoadCombinationQuadraticPartOwner { }
    /// <summary>
    /// Also one pointer wide at 8 bytes. Nothing more about what they hold is declared here.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PairSourceKu { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PairSourceKw { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PairSourceKy { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PairSourceLd { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PairSourceLf { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PairSourceLh { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PairSourceLj { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PairSourceLl { }

    // Empty (1-byte) deleters, allocators and tags.
    internal struct FoundationSuperpositionCubicPartDeleter { }
    /// <summary>
    /// A C# struct with no fields still has a size of 1 byte, the same as an empty C++ class. In
    /// native objects these deleters are folded into the compressed pair, which is how the holders
    /// above stay at 8 bytes rather than 16.
    /// </summary>
    internal struct FoundationSuperpositionQuadraticPartDeleter { }
    internal struct FoundationSuperpositionEllipticalPartDeleter { }
    internal struct FoundationSuperpositionCircularPartDeleter { }
    internal struct FoundationSuperpositionStraightPartDeleter { }
    internal struct FoundationCombinationCubicPartDeleter { }
    internal struct FoundationCombinationQuadraticPartDeleter { }
    internal struct FoundationCombinationEllipticalPartDeleter { }
    internal struct FoundationCombinationCircularPartDeleter { }
    internal struct FoundationCombinationStraightPartDeleter { }
    internal struct LoadSuperpositionCubicPartDeleter { }
    internal struct LoadSuperpositionQuadraticPartDeleter { }
    internal struct LoadSuperpositionEllipticalPartDeleter { }
    internal struct LoadSuperpositionCircularPartDeleter { }
    internal struct LoadSuperpositionStraightPartDeleter { }
    internal struct LoadCombinationCubicPartDeleter { }
    internal struct LoadCombinationQuadraticPartDeleter { }
    /// <summary>
    /// Empty like the deleters above, so they add nothing to the pointer-sized PairSource structs.
    /// </summary>
    internal struct PairDeleterKv { }
    internal struct PairDeleterKx { }
    internal struct PairDeleterKz { }
    internal struct PairDeleterLe { }
    internal struct PairDeleterLg { }
    internal struct PairDeleterLi { }
    internal struct PairDeleterLk { }
    internal struct PairDeleterLm { }
    /// <summary>
    /// The point deleters are empty too, which keeps each point owner and unique_ptr at one word.
    /// </summary>
    internal struct PointDeleter { }
    internal struct LoadCasePointDeleter { }
    internal struct LoadCombinationPointDeleter { }
    internal struct LoadSuperpositionPointDeleter { }
    internal struct FoundationCombinationPointDeleter { }
    internal struct FoundationSuperpositionPointDeleter { }
    internal struct XmlRepositoryWrapperDeleter { }
    /// <summary>
    /// Standard allocators carry no state, so each vector is only its three pointers. A 1-byte
    /// allocator in front of them would be padded to 8 bytes and make the vector 32 bytes instead
    /// of 24.
    /// </summary>
    internal struct DoubleAllocator { }
    internal struct IntAllocator { }
    internal struct LoadCaseAllocator { }
    internal struct LoadCaseCollectionAllocator { }
    internal struct PointAllocator { }
    /// <summary>
    /// Also stateless, with a size of 1 byte in C#.
    /// </summary>
    internal struct DoubleAllocatorSource { }
    internal struct IntAllocatorSource { }
    internal struct LoadCaseAllocatorSource { }
    internal struct LoadCaseCollectionAllocatorSource { }
    internal struct PointAllocatorSource { }
    /// <summary>
    /// The character allocator is empty as well, which keeps the string at 32 bytes with its buffer
    /// at offset 0.
    /// </summary>
    internal struct CharAllocator { }
    internal struct AllocatorBase { }
    internal struct ContainerProxy { }
    internal struct AllocationTag { }
    /// <summary>
    /// The container base without iterator-debug state is empty. It therefore adds no proxy pointer
    /// ahead of begin, so the first vector word is begin itself.
    /// </summary>
    internal struct _Container_base0 { }
    internal struct _Fake_allocator { }
    /// <summary>
    /// Holds no state, so building a container creates no separate proxy object whose pointer would
    /// show up in the layouts above.
    /// </summary>
    internal struct _Fake_proxy_ptr_impl { }
    /// <summary>
    /// An empty tag. In the standard library it picks the compressed-pair constructor that
    /// value-initialises the empty first member and passes the remaining arguments to the second.
    /// </summary>
    internal struct _Zero_then_variadic_args_t { }

    /// <summary>
    /// Sixteen bytes: an 8-byte vtable pointer followed by the 4-byte use count and the 4-byte weak
    /// count of a shared control block.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct _Ref_count_base { }
    /// <summary>
    /// Two 8-byte pointer words, 16 bytes in total.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct exception_ptr { }
}
