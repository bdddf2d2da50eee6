using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using LoadTrans.Core.Clr;
using std;
using LoadSuperpositionPointResultNetWrapper = SolreVex.LoadTransferCore.LoadSuperpositionResults.LoadSuperpositionPointResult;

/// <summary>
/// Members the bridge calls that are not among its generated methods: string marshalling, the
/// repository holder, the equality operators, the LoadSuperpositionPointResult constructors, the
/// vector push_back/clear bodies and the destructors of the 24-byte classes.
/// </summary>
internal partial class Module1
{
    /// <summary>
    /// marshal_as&lt;String^&gt;(std::string). The characters sit inline at +0 while the capacity
    /// at +24 is below 16, otherwise +0 holds a pointer to them; the size is at +16.
    /// </summary>
    internal static unsafe string ToManagedString(NativeString* s)
    {
        ulong size = *(ulong*)((byte*)s + 16);
        sbyte* chars = NativeStringChars(s);
        ulong count = MeasureWideString(chars, size);
        WideMarshalBuffer buffer;
        AllocateWideBuffer(&buffer, count);
        try
        {
            MultiByteToWideChar(3u, 0u, chars, (int)size, GetWideBuffer(&buffer), (int)count);
            return new string(GetWideBuffer(&buffer), 0, (int)count - 1);
        }
        finally
        {
            FreeWideBuffer(&buffer);
        }
    }

    private static unsafe sbyte* NativeStringChars(NativeString* s) => *(ulong*)((byte*)s + 24) < 16 ? (sbyte*)s : *(sbyte**)s;

    /// <summary>
    /// std::string operator==: same size and same bytes.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEqualString(NativeString* _Left, NativeString* _Right)
    {
        ulong size = *(ulong*)((byte*)_Left + 16);
        return size == *(ulong*)((byte*)_Right + 16)
            && new ReadOnlySpan<byte>(NativeStringChars(_Left), (int)size).SequenceEqual(new ReadOnlySpan<byte>(NativeStringChars(_Right), (int)size));
    }

    /// <summary>
    /// unique_ptr&lt;XmlRepositoryWrapper&gt; constructor: a new 8-byte cell holding a handle to a
    /// new XmlRepository, stored in r. The cell is freed again if the repository cannot be made.
    /// </summary>
    internal static unsafe XmlRepositoryWrapperHandle* InitRepositoryHandle(XmlRepositoryWrapperHandle* r)
    {
        XmlRepositoryWrapper* wrapper = (XmlRepositoryWrapper*)@new(8ul);
        try
        {
            CreateXmlRepositoryWrapper(wrapper);
        }
        catch
        {
            delete(wrapper, 8ul);
            throw;
        }
        *(XmlRepositoryWrapper**)r = wrapper;
        return r;
    }

    /// <summary>
    /// LoadCase ==: all fields equal, like LoadCaseFactorEquals.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEqualLoadCase(LoadCase* r, LoadCase* rhs)
    {
        var left = GetLoadCaseFromHandle(*(LoadCaseHandle**)r);
        var right = GetLoadCaseFromHandle(*(LoadCaseHandle**)rhs);
        return left.LoadCaseNumber == right.LoadCaseNumber && left.StateAttribute == right.StateAttribute && left.Description == right.Description;
    }

    /// <summary>
    /// Point ==: all fields equal, like LoadCaseFactorEquals.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEqualPoint(Point* r, Point* rhs)
    {
        var left = GetTarget(*(PointHandle**)r);
        var right = GetTarget(*(PointHandle**)rhs);
        return left.PointNumber == right.PointNumber && left.PointName == right.PointName && left.X == right.X && left.Y == right.Y && left.Z == right.Z;
    }

    /// <summary>
    /// Curve ==. The curve classes are not constructed through the bridge and their layout is not
    /// known, so a curve equals only itself.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEqualCurve(Curve* r, Curve* rhs) => r == rhs;

    /// <summary>
    /// Constructor: one 8-byte cell holding a handle to a new LoadSuperpositionPointResult, as for
    /// the other four point results.
    /// </summary>
    internal static unsafe LoadSuperpositionPointResult* AllocatePointResult(LoadSuperpositionPointResult* r)
    {
        LoadSuperpositionPointResultWrapper* wrapper = (LoadSuperpositionPointResultWrapper*)@new(8ul);
        try
        {
            AllocPointResultHandle((PointResultHandle*)wrapper);
            SetPointResultHandleTarget((PointResultHandle*)wrapper, new LoadSuperpositionPointResultNetWrapper());
        }
        catch
        {
            delete(wrapper, 8ul);
            throw;
        }
        *(LoadSuperpositionPointResultWrapper**)r = wrapper;
        return r;
    }

    /// <summary>
    /// Copy constructor: a new cell whose handle refers to rhs's object, so both share it.
    /// </summary>
    [SpecialName]
    internal static unsafe LoadSuperpositionPointResult* CopyPointResult(LoadSuperpositionPointResult* r, LoadSuperpositionPointResult* rhs)
    {
        AllocatePointResult(r);
        AssignPointResultHandle(*(PointResultHandle**)r, *(PointResultHandle**)rhs);
        return r;
    }

    // std::vector bodies over the {first, last, end} layout. push_back copies the value first, so
    // it may refer into the vector itself; on growth (by half, as MSVC does) the elements move
    // bitwise, which is a move for these one-pointer holders.
    private static unsafe void PushBack<T>(void* v, T* _Val, delegate*<T*, T*, T*> copy) where T : unmanaged
    {
        T item;
        if (copy != null)
            copy(&item, _Val);
        else
            item = *_Val;
        T** p = (T**)v;
        if (p[1] == p[2])
        {
            ulong count = (ulong)(p[1] - p[0]);
            ulong capacity = (ulong)(p[2] - p[0]);
            ulong grown = Math.Max(count + 1, capacity + capacity / 2);
            T* block = (T*)AllocateBytesChecked(grown * (ulong)sizeof(T));
            memmove(block, p[0], count * (ulong)sizeof(T));
            if (p[0] != null)
                delete(p[0], capacity * (ulong)sizeof(T));
            p[0] = block;
            p[1] = block + count;
            p[2] = block + grown;
        }
        *p[1]++ = item;
    }

    private static unsafe void Clear<T>(void* v, delegate*<T*, void> destroy) where T : unmanaged
    {
        T** p = (T**)v;
        if (destroy != null)
            for (T* e = p[0]; e != p[1]; e++)
                destroy(e);
        p[1] = p[0];
    }

    internal static unsafe void AppendLoadCaseFactor(LoadCaseFactorVector* r, LoadCaseFactor* _Val) => PushBack(r, _Val, &AssignLoadCaseFactor);

    internal static unsafe void ReleaseLoadCaseFactors(LoadCaseFactorVector* r) => Clear<LoadCaseFactor>(r, &DestroyLoadCaseFactor);

    internal static unsafe void StoreDoubleValue(DoubleVector* r, double* _Val) => PushBack<double>(r, _Val, null);

    internal static unsafe void ResetDoubleValue(DoubleVector* r) => Clear<double>(r, null);

    internal static unsafe void StoreIntValue(IntVector* r, int* _Val) => PushBack<int>(r, _Val, null);

    internal static unsafe void ResetIntValue(IntVector* r) => Clear<int>(r, null);

    internal static unsafe void StoreLoadCase(LoadCaseVector* r, LoadCase* _Val) => PushBack(r, _Val, &CopyLoadCase);

    internal static unsafe void ResetLoadCase(LoadCaseVector* r) => Clear<LoadCase>(r, &DisposeLoadCase);

    internal static unsafe void StorePoint(PointVector* r, Point* _Val) => PushBack(r, _Val, &CopyConstructPoint);

    internal static unsafe void ResetPoint(PointVector* r) => Clear<Point>(r, &DestroyPoint);

    // A LoadCaseCollection is a vector of LoadCase: copied element by element, destroyed with its block.
    internal static unsafe void StoreLoadCaseCollection(LoadCaseCollectionVector* r, LoadCaseCollection* _Val) => PushBack(r, _Val, &CopyLoadCaseCollection);

    internal static unsafe void ResetLoadCaseCollection(LoadCaseCollectionVector* r) => Clear<LoadCaseCollection>(r, &DestroyLoadCaseCollection);

    private static unsafe LoadCaseCollection* CopyLoadCaseCollection(LoadCaseCollection* r, LoadCaseCollection* rhs)
    {
        NativeMemory.Clear(r, (nuint)sizeof(LoadCaseCollection));
        for (LoadCase* e = ((LoadCase**)rhs)[0]; e != ((LoadCase**)rhs)[1]; e++)
            StoreLoadCase((LoadCaseVector*)r, e);
        return r;
    }

    private static unsafe void DestroyLoadCaseCollection(LoadCaseCollection* r)
    {
        LoadCase** p = (LoadCase**)r;
        ResetLoadCase((LoadCaseVector*)r);
        if (p[0] != null)
            delete(p[0], (ulong)((byte*)p[2] - (byte*)p[0]));
    }

    /// <summary>
    /// _Uninitialized_move of LoadCaseFactors: each one moves to _Dest; returns the end written.
    /// </summary>
    internal static unsafe LoadCaseFactor* MoveLoadCaseFactors(LoadCaseFactor* _First, LoadCaseFactor* _Last, LoadCaseFactor* _Dest, AllocatorBase* allocator)
    {
        for (; _First != _Last; _First++, _Dest++)
            MoveLoadCaseFactor(_Dest, _First);
        return _Dest;
    }

    /// <summary>
    /// _Uninitialized_copy of LoadCaseFactors: each one is copy-constructed at _Dest.
    /// </summary>
    internal static unsafe LoadCaseFactor* CopyLoadCaseFactors(LoadCaseFactor* _First, LoadCaseFactor* _Last, LoadCaseFactor* _Dest, AllocatorBase* allocator)
    {
        for (; _First != _Last; _First++, _Dest++)
            AssignLoadCaseFactor(_Dest, _First);
        return _Dest;
    }

    /// <summary>
    /// Allocation of 4096 bytes and more; delete frees it like any other block.
    /// </summary>
    internal static unsafe void* AllocateLargeBlock(ulong _Bytes) => @new(_Bytes);

    /// <summary>
    /// std::_Throw_bad_array_new_length.
    /// </summary>
    internal static void ThrowBadArrayNewLength() => throw new OutOfMemoryException("bad array new length");

    // Destructors of the 24-byte part results and curves and of CurveVisitor, called by their
    // scalar deleting destructors. Their constructors are not part of the bridge, so nothing is
    // ever built in them and there is nothing to release.
    internal static unsafe void DestructCircularArc(CircularArc* r) { }
    internal static unsafe void DestructCubicParabola(CubicParabola* r) { }
    internal static unsafe void DestructEllipticalArc(EllipticalArc* r) { }
    internal static unsafe void DestructQuadraticParabola(QuadraticParabola* r) { }
    internal static unsafe void DestructCurveVisitor(CurveVisitor* r) { }
    internal static unsafe void DestructCircularArcPartResult(FoundationDesignCombinationCircularArcPartResult* r) { }
    internal static unsafe void DestructCubicParabolaPartResult(FoundationDesignCombinationCubicParabolaPartResult* r) { }
    internal static unsafe void DestructEllipticalArcPartResult(FoundationDesignCombinationEllipticalArcPartResult* r) { }
    internal static unsafe void DestructQuadraticParabolaPartResult(FoundationDesignCombinationQuadraticParabolaPartResult* r) { }
    internal static unsafe void DestructStraightLinePartResult(FoundationDesignCombinationStraightLinePartResult* r) { }
    internal static unsafe void DisposeCircularArcPartResult(FoundationDesignSuperpositionCircularArcPartResult* r) { }
    internal static unsafe void DisposeQuadraticPartResult(FoundationDesignSuperpositionQuadraticParabolaPartResult* r) { }
    internal static unsafe void DisposeStraightLinePartResult(FoundationDesignSuperpositionStraightLinePartResult* r) { }
    internal static unsafe void ReleaseCircularArcPartResult(LoadCaseCircularArcPartResult* r) { }
    internal static unsafe void ReleaseCubicParabolaPartResult(LoadCaseCubicParabolaPartResult* r) { }
    internal static unsafe void ReleaseEllipticalArcPartResult(LoadCaseEllipticalArcPartResult* r) { }
    internal static unsafe void ReleaseQuadraticParabolaPartResult(LoadCaseQuadraticParabolaPartResult* r) { }
    internal static unsafe void DestructQuadraticParabolaPartResult(LoadCombinationQuadraticParabolaPartResult* r) { }
    internal static unsafe void DestructStraightLinePartResult(LoadCombinationStraightLinePartResult* r) { }
    internal static unsafe void DestroyCircularArcPartResult(LoadSuperpositionCircularArcPartResult* r) { }
    internal static unsafe void DestroyCubicParabolaPartResult(LoadSuperpositionCubicParabolaPartResult* r) { }
    internal static unsafe void DestroyEllipticalArcPartResult(LoadSuperpositionEllipticalArcPartResult* r) { }
    internal static unsafe void DestroyQuadraticParabolaPartResult(LoadSuperpositionQuadraticParabolaPartResult* r) { }
    internal static unsafe void DestroyStraightLinePartResult(LoadSuperpositionStraightLinePartResult* r) { }
}
