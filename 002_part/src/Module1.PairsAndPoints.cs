/*
 * Links native-style pointers to managed geometry objects. A Point slot holds the address of an
 * 8-byte wrapper block, and that block's only word is a GCHandle to a DbPoint, so every accessor
 * reads the slot, treats the wrapper as a PointHandle and resolves the handle's Target. Construct
 * routines get the block from @new and the handle from GCHandle.Alloc. Destroy routines free the
 * handle, which zeroes it, and then delete the block. Move routines hand over the wrapper address
 * and zero the source. The quadratic parabola wrapper uses the same handle scheme.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using LoadTrans.Core.Clr;
using std;
using DbPoint = SolreVex.LoadTransferCore.DatabaseRepresentation.Point;
using CurveQuadraticParabola = SolreVex.LoadTransferCore.CurveTypes.QuadraticParabola;

internal partial class Module1
{
    #region Functions

    #region Unmanaged

    /// <summary>
    /// Copies only the first 8 bytes of s, the one pointer stored there, into the first 8 bytes of
    /// r. The tag argument is never read and only selects this overload. r is returned so the call
    /// can be used as an expression.
    /// </summary>
    internal static unsafe LoadCombinationQuadraticPartOwner* InitializePair(LoadCombinationQuadraticPartOwner* r, _Zero_then_variadic_args_t tag, LoadCombinationQuadraticParabolaPartResult** s)
    {
        *(long*)r = *(long*)s;
        return r;
    }

    /// <summary>
    /// Returns its argument unchanged. Nothing is dereferenced, so a null argument comes back as
    /// null.
    /// </summary>
    internal static unsafe LoadCombinationCubicParabolaPartResult** Forward(LoadCombinationCubicParabolaPartResult** _Arg) => _Arg;

    /// <summary>
    /// Same single-word copy as the overload above. s is not cleared, so after the call both *s and
    /// r hold the same result pointer.
    /// </summary>
    internal static unsafe LoadCombinationCubicPartOwner* InitializePair(LoadCombinationCubicPartOwner* r, _Zero_then_variadic_args_t tag, LoadCombinationCubicParabolaPartResult** s)
    {
        *(long*)r = *(long*)s;
        return r;
    }

    internal static unsafe LoadSuperpositionPointResult** Forward(LoadSuperpositionPointResult** _Arg) => _Arg;

    /// <summary>
    /// r receives the pointer stored in *s while s keeps it as well. Neither side is marked as the
    /// only holder, so the caller must settle which one releases the result.
    /// </summary>
    internal static unsafe LoadSuperpositionPointOwner* InitializePair(LoadSuperpositionPointOwner* r, _Zero_then_variadic_args_t tag, LoadSuperpositionPointResult** s)
    {
        *(long*)r = *(long*)s;
        return r;
    }

    internal static unsafe LoadSuperpositionStraightLinePartResult** Forward(LoadSuperpositionStraightLinePartResult** _Arg) => _Arg;

    internal static unsafe LoadSuperpositionStraightPartOwner* InitializePair(LoadSuperpositionStraightPartOwner* r, _Zero_then_variadic_args_t tag, LoadSuperpositionStraightLinePartResult** s)
    {
        *(long*)r = *(long*)s;
        return r;
    }

    internal static unsafe LoadSuperpositionCircularArcPartResult** Forward(LoadSuperpositionCircularArcPartResult** _Arg) => _Arg;

    internal static unsafe LoadSuperpositionCircularPartOwner* InitializePair(LoadSuperpositionCircularPartOwner* r, _Zero_then_variadic_args_t tag, LoadSuperpositionCircularArcPartResult** s)
    {
        *(long*)r = *(long*)s;
        return r;
    }

    internal static unsafe LoadSuperpositionEllipticalArcPartResult** Forward(LoadSuperpositionEllipticalArcPartResult** _Arg) => _Arg;

    internal static unsafe LoadSuperpositionEllipticalPartOwner* InitializePair(LoadSuperpositionEllipticalPartOwner* r, _Zero_then_variadic_args_t tag, LoadSuperpositionEllipticalArcPartResult** s)
    {
        *(long*)r = *(long*)s;
        return r;
    }

    internal static unsafe LoadSuperpositionQuadraticParabolaPartResult** Forward(LoadSuperpositionQuadraticParabolaPartResult** _Arg) => _Arg;

    internal static unsafe LoadSuperpositionQuadraticPartOwner* InitializePair(LoadSuperpositionQuadraticPartOwner* r, _Zero_then_variadic_args_t tag, LoadSuperpositionQuadraticParabolaPartResult** s)
    {
        *(long*)r = *(long*)s;
        return r;
    }

    internal static unsafe LoadSuperpositionCubicParabolaPartResult** Forward(LoadSuperpositionCubicParabolaPartResult** _Arg) => _Arg;

    internal static unsafe LoadSuperpositionCubicPartOwner* InitializePair(LoadSuperpositionCubicPartOwner* r, _Zero_then_variadic_args_t tag, LoadSuperpositionCubicParabolaPartResult** s)
    {
        *(long*)r = *(long*)s;
        return r;
    }

    internal static unsafe FoundationDesignCombinationPointResult** Forward(FoundationDesignCombinationPointResult** _Arg) => _Arg;

    /// <summary>
    /// The foundation combination and superposition owners repeat the same pattern: one 8-byte word
    /// is copied from *s into r, and the tag is ignored.
    /// </summary>
    internal static unsafe FoundationCombinationPointOwner* InitializePair(FoundationCombinationPointOwner* r, _Zero_then_variadic_args_t tag, FoundationDesignCombinationPointResult** s)
    {
        *(long*)r = *(long*)s;
        return r;
    }

    internal static unsafe FoundationDesignCombinationStraightLinePartResult** Forward(FoundationDesignCombinationStraightLinePartResult** _Arg) => _Arg;

    internal static unsafe FoundationCombinationStraightPartOwner* InitializePair(FoundationCombinationStraightPartOwner* r, _Zero_then_variadic_args_t tag, FoundationDesignCombinationStraightLinePartResult** s)
    {
        *(long*)r = *(long*)s;
        return r;
    }

    internal static unsafe FoundationDesignCombinationCircularArcPartResult** Forward(FoundationDesignCombinationCircularArcPartResult** _Arg) => _Arg;

    internal static unsafe FoundationCombinationCircularPartOwner* InitializePair(FoundationCombinationCircularPartOwner* r, _Zero_then_variadic_args_t tag, FoundationDesignCombinationCircularArcPartResult** s)
    {
        *(long*)r = *(long*)s;
        return r;
    }

    internal static unsafe FoundationDesignCombinationEllipticalArcPartResult** Forward(FoundationDesignCombinationEllipticalArcPartResult** _Arg) => _Arg;

    internal static unsafe FoundationCombinationEllipticalPartOwner* InitializePair(FoundationCombinationEllipticalPartOwner* r, _Zero_then_variadic_args_t tag, FoundationDesignCombinationEllipticalArcPartResult** s)
    {
        *(long*)r = *(long*)s;
        return r;
    }

    internal static unsafe FoundationDesignCombinationQuadraticParabolaPartResult** Forward(FoundationDesignCombinationQuadraticParabolaPartResult** _Arg) => _Arg;

    internal static unsafe FoundationCombinationQuadraticPartOwner* InitializePair(FoundationCombinationQuadraticPartOwner* r, _Zero_then_variadic_args_t tag, FoundationDesignCombinationQuadraticParabolaPartResult** s)
    {
        *(long*)r = *(long*)s;
        return r;
    }

    internal static unsafe FoundationDesignCombinationCubicParabolaPartResult** Forward(FoundationDesignCombinationCubicParabolaPartResult** _Arg) => _Arg;

    internal static unsafe FoundationCombinationCubicPartOwner* InitializePair(FoundationCombinationCubicPartOwner* r, _Zero_then_variadic_args_t tag, FoundationDesignCombinationCubicParabolaPartResult** s)
    {
        *(long*)r = *(long*)s;
        return r;
    }

    internal static unsafe FoundationDesignSuperpositionPointResult** Forward(FoundationDesignSuperpositionPointResult** _Arg) => _Arg;

    internal static unsafe FoundationSuperpositionPointOwner* InitializePair(FoundationSuperpositionPointOwner* r, _Zero_then_variadic_args_t tag, FoundationDesignSuperpositionPointResult** s)
    {
        *(long*)r = *(long*)s;
        return r;
    }

    internal static unsafe FoundationDesignSuperpositionStraightLinePartResult** Forward(FoundationDesignSuperpositionStraightLinePartResult** _Arg) => _Arg;

    internal static unsafe FoundationSuperpositionStraightPartOwner* InitializePair(FoundationSuperpositionStraightPartOwner* r, _Zero_then_variadic_args_t tag, FoundationDesignSuperpositionStraightLinePartResult** s)
    {
        *(long*)r = *(long*)s;
        return r;
    }

    internal static unsafe FoundationDesignSuperpositionCircularArcPartResult** Forward(FoundationDesignSuperpositionCircularArcPartResult** _Arg) => _Arg;

    internal static unsafe FoundationSuperpositionCircularPartOwner* InitializePair(FoundationSuperpositionCircularPartOwner* r, _Zero_then_variadic_args_t tag, FoundationDesignSuperpositionCircularArcPartResult** s)
    {
        *(long*)r = *(long*)s;
        return r;
    }

    internal static unsafe FoundationDesignSuperpositionEllipticalArcPartResult** Forward(FoundationDesignSuperpositionEllipticalArcPartResult** _Arg) => _Arg;

    internal static unsafe FoundationSuperpositionEllipticalPartOwner* InitializePair(FoundationSuperpositionEllipticalPartOwner* r, _Zero_then_variadic_args_t tag, FoundationDesignSuperpositionEllipticalArcPartResult** s)
    {
        *(long*)r = *(long*)s;
        return r;
    }

    internal static unsafe FoundationDesignSuperpositionQuadraticParabolaPartResult** Forward(FoundationDesignSuperpositionQuadraticParabolaPartResult** _Arg) => _Arg;

    internal static unsafe FoundationSuperpositionQuadraticPartOwner* InitializePair(FoundationSuperpositionQuadraticPartOwner* r, _Zero_then_variadic_args_t tag, FoundationDesignSuperpositionQuadraticParabolaPartResult** s)
    {
        *(long*)r = *(long*)s;
        return r;
    }

    internal static unsafe FoundationDesignSuperpositionCubicParabolaPartResult** Forward(FoundationDesignSuperpositionCubicParabolaPartResult** _Arg) => _Arg;

    internal static unsafe FoundationSuperpositionCubicPartOwner* InitializePair(FoundationSuperpositionCubicPartOwner* r, _Zero_then_variadic_args_t tag, FoundationDesignSuperpositionCubicParabolaPartResult** s)
    {
        *(long*)r = *(long*)s;
        return r;
    }

    /// <summary>
    /// Reads the pointer stored at _Val. If _Val points at a slot holding address A, the result is
    /// A.
    /// </summary>
    internal static unsafe double* Dereference(double** _Val) => *_Val;
    #endregion Unmanaged

    /// <summary>
    /// Each Identity overload returns its argument unchanged. No dereference happens, so a null
    /// pointer passes through as null.
    /// </summary>
    internal static unsafe LoadCase* Identity(LoadCase* _Arg) => _Arg;

    internal static unsafe Point* Identity(Point* _Arg) => _Arg;

    internal static unsafe int* Identity(int* _Arg) => _Arg;

    /// <summary>
    /// Returns the int pointer held in the slot at _Val, one level of indirection removed.
    /// </summary>
    internal static unsafe int* Dereference(int** _Val) => *_Val;

    internal static unsafe XmlRepositoryWrapper** Identity(XmlRepositoryWrapper** _Arg) => _Arg;

    internal static unsafe Point** Identity(Point** _Arg) => _Arg;

    /// <summary>
    /// Each ToVoidPointer overload keeps the address and drops only the static type. The five curve
    /// types can then share one untyped path.
    /// </summary>
    internal static unsafe void* ToVoidPointer(CircularArc* _It) => _It;

    internal static unsafe void* ToVoidPointer(StraightLine* _It) => _It;

    internal static unsafe void* ToVoidPointer(EllipticalArc* _It) => _It;

    internal static unsafe void* ToVoidPointer(QuadraticParabola* _It) => _It;

    internal static unsafe void* ToVoidPointer(CubicParabola* _It) => _It;

    internal static unsafe LoadCasePointResult** Identity(LoadCasePointResult** _Arg) => _Arg;

    internal static unsafe LoadCaseStraightLinePartResult** Identity(LoadCaseStraightLinePartResult** _Arg) => _Arg;

    internal static unsafe LoadCaseCircularArcPartResult** Identity(LoadCaseCircularArcPartResult** _Arg) => _Arg;

    internal static unsafe LoadCaseEllipticalArcPartResult** Identity(LoadCaseEllipticalArcPartResult** _Arg) => _Arg;

    internal static unsafe LoadCaseQuadraticParabolaPartResult** Identity(LoadCaseQuadraticParabolaPartResult** _Arg) => _Arg;

    internal static unsafe LoadCaseCubicParabolaPartResult** Identity(LoadCaseCubicParabolaPartResult** _Arg) => _Arg;

    internal static unsafe LoadCombinationPointResult** Identity(LoadCombinationPointResult** _Arg) => _Arg;

    internal static unsafe LoadCombinationStraightLinePartResult** Identity(LoadCombinationStraightLinePartResult** _Arg) => _Arg;

    internal static unsafe LoadCombinationCircularArcPartResult** Identity(LoadCombinationCircularArcPartResult** _Arg) => _Arg;

    internal static unsafe LoadCombinationEllipticalArcPartResult** Identity(LoadCombinationEllipticalArcPartResult** _Arg) => _Arg;

    internal static unsafe LoadCombinationQuadraticParabolaPartResult** Identity(LoadCombinationQuadraticParabolaPartResult** _Arg) => _Arg;

    internal static unsafe LoadCombinationCubicParabolaPartResult** Identity(LoadCombinationCubicParabolaPartResult** _Arg) => _Arg;

    internal static unsafe LoadSuperpositionPointResult** Identity(LoadSuperpositionPointResult** _Arg) => _Arg;

    internal static unsafe LoadSuperpositionStraightLinePartResult** Identity(LoadSuperpositionStraightLinePartResult** _Arg) => _Arg;

    internal static unsafe LoadSuperpositionCircularArcPartResult** Identity(LoadSuperpositionCircularArcPartResult** _Arg) => _Arg;

    internal static unsafe LoadSuperpositionEllipticalArcPartResult** Identity(LoadSuperpositionEllipticalArcPartResult** _Arg) => _Arg;

    internal static unsafe LoadSuperpositionQuadraticParabolaPartResult** Identity(LoadSuperpositionQuadraticParabolaPartResult** _Arg) => _Arg;

    internal static unsafe LoadSuperpositionCubicParabolaPartResult** Identity(LoadSuperpositionCubicParabolaPartResult** _Arg) => _Arg;

    internal static unsafe FoundationDesignCombinationPointResult** Identity(FoundationDesignCombinationPointResult** _Arg) => _Arg;

    internal static unsafe FoundationDesignCombinationStraightLinePartResult** Identity(FoundationDesignCombinationStraightLinePartResult** _Arg) => _Arg;

    internal static unsafe FoundationDesignCombinationCircularArcPartResult** Identity(FoundationDesignCombinationCircularArcPartResult** _Arg) => _Arg;

    internal static unsafe FoundationDesignCombinationEllipticalArcPartResult** Identity(FoundationDesignCombinationEllipticalArcPartResult** _Arg) => _Arg;

    internal static unsafe FoundationDesignCombinationQuadraticParabolaPartResult** Identity(FoundationDesignCombinationQuadraticParabolaPartResult** _Arg) => _Arg;

    internal static unsafe FoundationDesignCombinationCubicParabolaPartResult** Identity(FoundationDesignCombinationCubicParabolaPartResult** _Arg) => _Arg;

    internal static unsafe FoundationDesignSuperpositionPointResult** Identity(FoundationDesignSuperpositionPointResult** _Arg) => _Arg;

    internal static unsafe FoundationDesignSuperpositionStraightLinePartResult** Identity(FoundationDesignSuperpositionStraightLinePartResult** _Arg) => _Arg;

    internal static unsafe FoundationDesignSuperpositionCircularArcPartResult** Identity(FoundationDesignSuperpositionCircularArcPartResult** _Arg) => _Arg;

    internal static unsafe FoundationDesignSuperpositionEllipticalArcPartResult** Identity(FoundationDesignSuperpositionEllipticalArcPartResult** _Arg) => _Arg;

    internal static unsafe FoundationDesignSuperpositionQuadraticParabolaPartResult** Identity(FoundationDesignSuperpositionQuadraticParabolaPartResult** _Arg) => _Arg;

    internal static unsafe FoundationDesignSuperpositionCubicParabolaPartResult** Identity(FoundationDesignSuperpositionCubicParabolaPartResult** _Arg) => _Arg;

    /// <summary>
    /// The ForwardToConstruct and ForwardToCopy overloads return their argument unchanged. No copy
    /// or move happens in them.
    /// </summary>
    internal static unsafe double* ForwardToConstruct(double* _Arg) => _Arg;

    internal static unsafe LoadCase* ForwardToConstruct(LoadCase* _Arg) => _Arg;

    /// <summary>
    /// The allocator is not read. Construction at _Ptr is handed to MoveLoadCase, with r as the
    /// source.
    /// </summary>
    internal static unsafe void ConstructByMove(LoadCaseAllocator* allocator, LoadCase* _Ptr, LoadCase* r) => MoveLoadCase(_Ptr, r);

    internal static unsafe Point* ForwardToConstruct(Point* _Arg) => _Arg;

    /// <summary>
    /// MovePoint moves r's wrapper address into _Ptr and sets r's slot to 0. A later DestroyPoint
    /// on r then skips it. The allocator is not read.
    /// </summary>
    internal static unsafe void ConstructByMove(PointAllocator* allocator, Point* _Ptr, Point* r) => MovePoint(_Ptr, r);

    internal static unsafe int* ForwardToConstruct(int* _Arg) => _Arg;

    /// <summary>
    /// Copies one int from r into _Ptr by value. Plain ints need no wrapper or handle, so this
    /// needs no move/copy split.
    /// </summary>
    internal static unsafe void Construct(IntAllocator* allocator, int* _Ptr, int* r) => *_Ptr = *r;

    internal static unsafe LoadCase* ForwardToCopy(LoadCase* _Arg) => _Arg;

    /// <summary>
    /// The allocator is not read. The copy into _Ptr is delegated to CopyLoadCase, with r as the
    /// source.
    /// </summary>
    internal static unsafe void ConstructByCopy(LoadCaseAllocator* allocator, LoadCase* _Ptr, LoadCase* r) => CopyLoadCase(_Ptr, r);

    internal static unsafe Point* ForwardToCopy(Point* _Arg) => _Arg;

    /// <summary>
    /// CopyConstructPoint gives _Ptr its own wrapper and GCHandle, whose target is taken from r.
    /// After the call, _Ptr and r never share a wrapper block.
    /// </summary>
    internal static unsafe void ConstructByCopy(PointAllocator* allocator, Point* _Ptr, Point* r) => CopyConstructPoint(_Ptr, r);

    /// <summary>
    /// Turns a count of 4-byte elements into the byte size of the allocation that holds them.
    /// </summary>
    internal static ulong GetByteCount(ulong _Count)
    {
        // The limit is ulong.MaxValue / 4 (2^62 - 1), so ThrowBadArrayNewLength is reached before _Count * 4 could
        // wrap past 64 bits. For example, a _Count of 10 gives 40 bytes, while 2^62 would wrap to
        // 0 without this check.
        if (_Count > 4611686018427387903UL)
        {
            ThrowBadArrayNewLength();
        }
        return _Count * 4UL;
    }

    /// <summary>
    /// Writes a new GCHandle, allocated for a fresh DbPoint, into the first 8 bytes of r. Those
    /// bytes are overwritten without being freed, so r should not already hold a live handle. The
    /// Normal handle keeps the DbPoint alive until FreeHandle releases it.
    /// </summary>
    internal static unsafe PointWrapper* ConstructPointWrapper(PointWrapper* r)
    {
        *(long*)r = (long)(IntPtr)GCHandle.Alloc(new DbPoint());
        return r;
    }

    /// <summary>
    /// Gives the Point at r a new 8-byte wrapper whose handle refers to a new DbPoint, then stores
    /// the wrapper's address in r's slot.
    /// </summary>
    internal static unsafe Point* ConstructPoint(Point* r)
    {
        PointWrapper* result;

        // Eight bytes hold exactly one GCHandle value, which is all a wrapper contains.
        PointWrapper* temp = (PointWrapper*)@new(8);

        // The flag stays false only if new DbPoint() or GCHandle.Alloc throws inside the try. The
        // finally block then deletes the block so it is not leaked, and the exception keeps
        // propagating.
        bool created_clr_handle = false;

        try
        {
            if (temp != null)
            {
                *(long*)temp = (long)(IntPtr)GCHandle.Alloc(new DbPoint());
                result = temp;
                created_clr_handle = true;
            }
            else
            {
                // When @new returned null, the Point ends up holding 0, the same state MovePoint
                // leaves in a source. The flag is still set because there is no block to delete.
                result = null;
                created_clr_handle = true;
            }
        }
        finally
        {
            if (!created_clr_handle)
            {
                delete((void*)temp, 8);
            }
        }

        *(long*)r = (long)result;

        return r;
    }

    /// <summary>
    /// Builds a new wrapper exactly as ConstructPoint does, then points the new handle at the
    /// DbPoint read from rhs. r gets its own wrapper and handle, and rhs keeps its own.
    /// </summary>
    [SpecialName]
    internal static unsafe Point* CopyConstructPoint(Point* r, Point* rhs)
    {
        PointWrapper* result;

        PointWrapper* temp = (PointWrapper*)@new(8);

        bool created_clr_handle = false;

        try
        {
            if (temp != null)
            {
                *(long*)temp = (long)(IntPtr)GCHandle.Alloc(new DbPoint());
                result = temp;
                created_clr_handle = true;
            }
            else
            {
                result = null;
                created_clr_handle = true;
            }
        }
        finally
        {
            if (!created_clr_handle)
            {
                delete((void*)temp, 8);
            }
        }

        *(long*)r = (long)result;

        // rhs's wrapper address is read as a handle pointer. This works because the wrapper's
        // first 8 bytes are the handle itself.
        DbPoint value = ToManaged(*(PointHandle**)rhs);

        // Setting Target replaces the DbPoint allocated just above. Once nothing refers to that
        // DbPoint, the garbage collector may reclaim it.
        GCHandle handle = (GCHandle)new IntPtr(*(long*)result);
        handle.Target = value;

        return r;
    }

    /// <summary>
    /// Hands the wrapper over: r takes rhs's address, and rhs is zeroed so that only a DestroyPoint
    /// on r frees the handle and block. Whatever r held before is overwritten.
    /// </summary>
    internal static unsafe Point* MovePoint(Point* r, Point* rhs)
    {
        *(long*)r = *(long*)rhs;
        *(long*)rhs = 0L;
        return r;
    }

    /// <summary>
    /// Frees the handle first, which also zeroes the wrapper's word, then releases the 8-byte
    /// block. A Point holding 0, whether moved-from or left by a failed allocation, is skipped. The
    /// Point slot itself is not reset afterwards.
    /// </summary>
    internal static unsafe void DestroyPoint(Point* r)
    {
        PointWrapper* result = *(PointWrapper**)r;
        if (result != null)
        {
            FreeHandle((PointHandle*)result);
            delete((void*)result, 8);
        }
    }

    /// <summary>
    /// Always frees the handle. The 8-byte block is released only when bit 0 of flags is set: with
    /// flags 1 it is deleted, with flags 0 it stays allocated. r is returned either way.
    /// </summary>
    internal static unsafe void* DeletePointWrapper(PointWrapper* r, uint flags)
    {
        FreeHandle((PointHandle*)r);
        if ((flags & 1U) != 0U)
        {
            delete((void*)r, 8);
        }
        return r;
    }

    /// <summary>
    /// Frees only the handle and zeroes it. The wrapper block itself is left allocated.
    /// </summary>
    internal static unsafe void DestroyPointWrapper(PointWrapper* r) => FreeHandle((PointHandle*)r);

    /// <summary>
    /// Assigns by value through the handles. r keeps its own wrapper and handle, and only that
    /// handle's Target is set to rhs's DbPoint. Both r and rhs must hold non-null wrappers, since
    /// both are dereferenced.
    /// </summary>
    internal static unsafe Point* AssignPoint(Point* r, Point* rhs)
    {
        // This is the address of rhs's wrapper, read as a raw 64-bit value and cast back to a
        // handle pointer on the next line.
        long rhsValue = *(long*)rhs;
        PointHandle* result = *(PointHandle**)r;
        DbPoint value = ToManaged((PointHandle*)rhsValue);

        GCHandle handle = (GCHandle)new IntPtr(*(long*)result);
        handle.Target = value;
        return r;
    }

    /// <summary>
    /// Same handover as MovePoint: r takes rhs's wrapper address and rhs becomes 0.
    /// </summary>
    internal static unsafe Point* MoveAssignPoint(Point* r, Point* rhs)
    {
        *(long*)r = *(long*)rhs;
        *(long*)rhs = 0L;
        return r;
    }

    /// <summary>
    /// With MarshalAs U1 the result crosses as a single byte, 1 or 0. The comparison itself is
    /// IsEqualPoint's, negated.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool NotEquals(Point* r, Point* rhs) => !IsEqualPoint(r, rhs);

    /// <summary>
    /// Each accessor resolves r to its wrapper, reads the handle stored there and works on the
    /// DbPoint it targets. A Point holding 0 must not be passed to any of them.
    /// </summary>
    internal static unsafe int GetPointNumber(Point* r) => GetTarget(*(PointHandle**)r).PointNumber;

    internal static unsafe void SetPointNumber(Point* r, int number) => GetTarget(*(PointHandle**)r).PointNumber = number;

    /// <summary>
    /// The native string is converted by ToManagedString before it is stored as PointName.
    /// </summary>
    internal static unsafe void SetPointName(Point* r, NativeString* name) => GetTarget(*(PointHandle**)r).PointName = ToManagedString(name);

    internal static unsafe double GetX(Point* r) => GetTarget(*(PointHandle**)r).X;

    internal static unsafe void SetX(Point* r, double x) => GetTarget(*(PointHandle**)r).X = x;

    internal static unsafe double GetY(Point* r) => GetTarget(*(PointHandle**)r).Y;

    internal static unsafe void SetY(Point* r, double y) => GetTarget(*(PointHandle**)r).Y = y;

    internal static unsafe double GetZ(Point* r) => GetTarget(*(PointHandle**)r).Z;

    internal static unsafe void SetZ(Point* r, double z) => GetTarget(*(PointHandle**)r).Z = z;


    /// <summary>
    /// Turns the 64-bit word at r back into a GCHandle and casts its Target to DbPoint. A zeroed
    /// word makes the GCHandle conversion throw InvalidOperationException, and a target of another
    /// type makes the cast throw InvalidCastException.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe DbPoint GetTarget(PointHandle* r) => (DbPoint)((GCHandle)new IntPtr(*(long*)r)).Target;

    /// <summary>
    /// Sets s's handle target to r's target and returns s. Both handles stay allocated in their own
    /// slots, and only s changes.
    /// </summary>
    internal static unsafe PointHandle* AssignHandle(PointHandle* s, PointHandle* r)
    {
        DbPoint value = ToManaged(r);
        GCHandle handle = (GCHandle)new IntPtr(*(long*)s);
        handle.Target = value;
        return s;
    }

    /// <summary>
    /// Zeroing the slot after Free marks the handle as released. A second call would pass 0 to
    /// GCHandle and throw InvalidOperationException rather than free twice.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeHandle(PointHandle* r)
    {
        ((GCHandle)new IntPtr(*(long*)r)).Free();
        *(long*)r = 0L;
    }

    /// <summary>
    /// Allocates a new handle for t and writes it over r's word. Any handle already stored there is
    /// not freed, so r should hold none.
    /// </summary>
    internal static unsafe PointHandle* InitializeHandle(PointHandle* r, DbPoint t)
    {
        *(long*)r = (long)(IntPtr)GCHandle.Alloc(t);
        return r;
    }

    /// <summary>
    /// Resolves the handle exactly as GetTarget for PointHandle does, so the two give the same
    /// DbPoint.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe DbPoint ToManaged(PointHandle* r) => (DbPoint)((GCHandle)new IntPtr(*(long*)r)).Target;

    /// <summary>
    /// Delegates to IsEqualString. U1 marshalling returns the result as one byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool StringEquals(NativeString* _Left, NativeString* _Right) => IsEqualString(_Left, _Right);

    /// <summary>
    /// Wraps Math.Abs. For example, -2.5 gives 2.5, and NaN stays NaN.
    /// </summary>
    internal static double abs(double _Xx) => Math.Abs(_Xx);


    /// <summary>
    /// The curve object takes 24 bytes, while the wrapper blocks take 8. Bit 0 of flags decides
    /// whether those 24 bytes are released after DestructQuadraticParabola runs.
    /// </summary>
    internal static unsafe void* DeleteQuadraticParabola(QuadraticParabola* r, uint flags)
    {
        // The destructor runs before delete, so it still reads valid memory. The returned r is
        // only an address once bit 0 has released the block.
        DestructQuadraticParabola(r);
        if ((flags & 1U) != 0U)
        {
            delete((void*)r, 24);
        }
        return r;
    }

    /// <summary>
    /// Same scheme as ConstructPointWrapper, but the handle targets a new CurveQuadraticParabola.
    /// </summary>
    internal static unsafe QuadraticParabolaWrapper* ConstructQuadraticParabolaWrapper(QuadraticParabolaWrapper* r)
    {
        *(long*)r = (long)(IntPtr)GCHandle.Alloc(new CurveQuadraticParabola());
        return r;
    }

    /// <summary>
    /// Frees the handle every time. Only the 8-byte wrapper block is released when bit 0 of flags
    /// is set, unlike the 24-byte curve object released by DeleteQuadraticParabola.
    /// </summary>
    internal static unsafe void* DeleteQuadraticParabolaWrapper(QuadraticParabolaWrapper* r, uint flags)
    {
        FreeHandle((QuadraticParabolaHandle*)r);
        if ((flags & 1U) != 0U)
        {
            delete((void*)r, 8);
        }
        return r;
    }

    /// <summary>
    /// Frees and zeroes only the handle. The wrapper block stays allocated.
    /// </summary>
    internal static unsafe void DestroyQuadraticParabolaWrapper(QuadraticParabolaWrapper* r) => FreeHandle((QuadraticParabolaHandle*)r);

    [SecuritySafeCritical]
    internal static unsafe CurveQuadraticParabola GetTarget(QuadraticParabolaHandle* r) => (CurveQuadraticParabola)((GCHandle)new IntPtr(*(long*)r)).Target;

    /// <summary>
    /// Resolves the handle exactly as the GetTarget overload above does, so the two are
    /// interchangeable.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe CurveQuadraticParabola ToManaged(QuadraticParabolaHandle* r) => (CurveQuadraticParabola)((GCHandle)new IntPtr(*(long*)r)).Target;

    /// <summary>
    /// Sets s's handle target to r's curve. The handle in s is reused rather than reallocated, and
    /// s is returned.
    /// </summary>
    internal static unsafe QuadraticParabolaHandle* AssignHandle(QuadraticParabolaHandle* s, QuadraticParabolaHandle* r)
    {
        CurveQuadraticParabola value = ToManaged(r);
        GCHandle handle = (GCHandle)new IntPtr(*(long*)s);
        handle.Target = value;
        return s;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeHandle(QuadraticParabolaHandle* r)
    {
        ((GCHandle)new IntPtr(*(long*)r)).Free();
        *(long*)r = 0L;
    }

    /// <summary>
    /// Stores a new Normal handle for t at r without freeing any handle already there.
    /// </summary>
    internal static unsafe QuadraticParabolaHandle* InitializeHandle(QuadraticParabolaHandle* r, CurveQuadraticParabola t)
    {
        *(long*)r = (long)(IntPtr)GCHandle.Alloc(t);
        return r;
    }

    /// <summary>
    /// Placement form: size and tag are ignored and _Where is returned. The object is built in
    /// memory the caller already holds, and nothing is allocated here or needs freeing.
    /// </summary>
    internal static unsafe void* @new(ulong size, void* _Where, ai.__clr_placement_new_t tag) => _Where;

    /// <summary>
    /// Passes r as an untyped pointer to __ExceptionPtrDestroy, which performs the teardown.
    /// </summary>
    internal static unsafe void DestroyExceptionPtr(exception_ptr* r) => __ExceptionPtrDestroy((void*)r);

    #endregion Functions
}
