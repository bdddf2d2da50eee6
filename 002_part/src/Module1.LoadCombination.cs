/*
 * Maps native load-combination and load-superposition result slots onto managed result objects
 * held through GCHandles. A point or curve-part result is an 8-byte slot holding a pointer to an
 * 8-byte wrapper, and the wrapper's first word is the GCHandle's IntPtr; the part holders and
 * handle types keep that IntPtr in their own first word. Allocate or assign must run before any
 * accessor, because every getter and setter turns the stored IntPtr back into a GCHandle and reads
 * or writes a property on its Target. Transfer and move hand the slot over and zero the source,
 * while dispose, destroy, release and free release the handle and zero its IntPtr.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using LoadTrans.Core.Clr;
using ManagedPointResult = SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationPointResult;
using ManagedQuadraticParabolaPartResult = SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationQuadraticParabolaPartResult;
using ManagedStraightLinePartResult = SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationStraightLinePartResult;
using ManagedCircularArcPartResult = SolreVex.LoadTransferCore.LoadSuperpositionResults.LoadSuperpositionCircularArcPartResult;
using ManagedCubicParabolaPartResult = SolreVex.LoadTransferCore.LoadSuperpositionResults.LoadSuperpositionCubicParabolaPartResult;
using ManagedCurvePartResult = SolreVex.LoadTransferCore.LoadSuperpositionResults.LoadSuperpositionCurvePartResult;
using CurvePartResult = SolreVex.LoadTransferCore.LoadCaseResults.CurvePartResult;

internal unsafe partial class Module1
{
    #region LoadCombinationPointResult handling

    internal static LoadCombinationPointResult* AllocateLoadCombinationPointResult(LoadCombinationPointResult* r)
    {
        LoadCombinationPointResultWrapper* wrapper = (LoadCombinationPointResultWrapper*)@new(8ul);
        // Stays false if GCHandle.Alloc or the constructor throws, which is how the finally block
        // tells a failure from a normal exit.
        bool completed = false;
        try
        {
            // If @new returned null, no handle is made and null is stored in r, so a later Dispose
            // of r does nothing.
            if (wrapper != null)
            {
                *(IntPtr*)wrapper = GCHandle.ToIntPtr(GCHandle.Alloc(new ManagedPointResult()));
            }
            // Set only after the handle is in the wrapper; any earlier exception leaves it false.
            completed = true;
        }
        finally
        {
            if (!completed)
            {
                // Frees the wrapper on failure; the exception still propagates, so the final store
                // to r is skipped and r's slot keeps its old value.
                delete(wrapper, 8ul);
            }
        }
        *(LoadCombinationPointResultWrapper**)r = wrapper;
        return r;
    }

    /// <summary>
    /// Gives r a fresh wrapper and handle, then points that handle at the object read from rhs. rhs
    /// must already hold a live handle, because its wrapper is dereferenced right away.
    /// </summary>
    internal static LoadCombinationPointResult* AssignLoadCombinationPointResult(LoadCombinationPointResult* r, LoadCombinationPointResult* rhs)
    {
        // Writes a new wrapper pointer into r's slot; whatever r held before is overwritten, not
        // disposed.
        AllocateLoadCombinationPointResult(r);
        ManagedPointResult source = ReadLoadCombinationPointResult(*(LoadCombinationPointHandle**)rhs);
        // The double dereference follows r's slot to the wrapper and then reads the handle IntPtr
        // stored in the wrapper's first word.
        GCHandle handle = GCHandle.FromIntPtr(**(IntPtr**)r);
        handle.Target = source;
        return r;
    }

    /// <summary>
    /// Hands ownership of the wrapper from rhs to r by copying the 8-byte slot and then zeroing
    /// rhs. Example: if rhs holds wrapper W, afterwards r holds W and rhs holds 0, so disposing rhs
    /// does nothing and only r frees W.
    /// </summary>
    internal static LoadCombinationPointResult* TransferLoadCombinationPointResult(LoadCombinationPointResult* r, LoadCombinationPointResult* rhs)
    {
        *(long*)r = *(long*)rhs;
        *(long*)rhs = 0L;
        return r;
    }

    /// <summary>
    /// Releases the handle and then the wrapper memory, the opposite order of Allocate. A zero
    /// slot, as left by a transfer or move, is skipped.
    /// </summary>
    internal static void DisposeLoadCombinationPointResult(LoadCombinationPointResult* r)
    {
        LoadCombinationPointResultWrapper* wrapper = *(LoadCombinationPointResultWrapper**)r;
        if (wrapper != null)
        {
            // Frees the GCHandle first, because once the wrapper is deleted its IntPtr can no
            // longer be read.
            FreePointResultHandle((LoadCombinationPointHandle*)wrapper);
            delete(wrapper, 8ul);
        }
    }

    /// <summary>
    /// Always frees the wrapper's handle; bit 0 of flags decides whether the 8-byte wrapper memory
    /// is also deleted. Example: flags 1 frees the handle and deletes r, while flags 0 only frees
    /// the handle. Returns r either way.
    /// </summary>
    internal static void* DestroyLoadCombinationPointResultWrapper(LoadCombinationPointResultWrapper* r, uint flags)
    {
        FreePointResultHandle((LoadCombinationPointHandle*)r);
        if ((flags & 1u) != 0u)
        {
            delete(r, 8ul);
        }
        return r;
    }

    /// <summary>
    /// Frees only the handle and zeroes its IntPtr, leaving the wrapper memory to its owner.
    /// </summary>
    internal static void ReleaseLoadCombinationPointResultWrapper(LoadCombinationPointResultWrapper* r)
    {
        FreePointResultHandle((LoadCombinationPointHandle*)r);
    }

    /// <summary>
    /// Unlike AssignLoadCombinationPointResult, this reuses the wrapper r already holds and only
    /// changes its handle's target, so r must have been allocated first.
    /// </summary>
    internal static LoadCombinationPointResult* SetLoadCombinationPointResultTarget(LoadCombinationPointResult* r, LoadCombinationPointResult* rhs)
    {
        LoadCombinationPointHandle* target = *(LoadCombinationPointHandle**)r;
        ManagedPointResult source = ReadLoadCombinationPointResult(*(LoadCombinationPointHandle**)rhs);
        // A single dereference is enough here, because target already points at the wrapper whose
        // first word is the IntPtr.
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)target);
        handle.Target = source;
        return r;
    }

    /// <summary>
    /// Does the same as TransferLoadCombinationPointResult: copies the slot into r and zeroes rhs
    /// so only r owns the wrapper.
    /// </summary>
    internal static LoadCombinationPointResult* MoveLoadCombinationPointResult(LoadCombinationPointResult* r, LoadCombinationPointResult* rhs)
    {
        *(long*)r = *(long*)rhs;
        *(long*)rhs = 0L;
        return r;
    }

    /// <summary>
    /// Each accessor below follows r's slot to its wrapper, resolves the handle through
    /// GetLoadCombinationPointResult and reads or writes one property on the managed object. They
    /// need r to hold a live wrapper, so they must not be called on a slot zeroed by a transfer or
    /// move.
    /// </summary>
    internal static int GetLoadCombinationNumber(LoadCombinationPointResult* r)
    {
        return GetLoadCombinationPointResult(*(LoadCombinationPointHandle**)r).LoadCombinationNumber;
    }

    internal static void SetLoadCombinationNumber(LoadCombinationPointResult* r, int loadCombinationNumber)
    {
        GetLoadCombinationPointResult(*(LoadCombinationPointHandle**)r).LoadCombinationNumber = loadCombinationNumber;
    }

    internal static CombinationCriterion GetLoadCombinationCriterion(LoadCombinationPointResult* r)
    {
        return GetLoadCombinationPointResult(*(LoadCombinationPointHandle**)r).LoadCombinationCriterion;
    }

    internal static void SetLoadCombinationCriterion(LoadCombinationPointResult* r, CombinationCriterion criterion)
    {
        GetLoadCombinationPointResult(*(LoadCombinationPointHandle**)r).LoadCombinationCriterion = criterion;
    }

    /// <summary>
    /// The native string is converted with ToManagedString before the property is set, so a failed
    /// conversion leaves the description unchanged.
    /// </summary>
    internal static void SetLoadCombinationDescription(LoadCombinationPointResult* r, NativeString* description)
    {
        ManagedPointResult result = GetLoadCombinationPointResult(*(LoadCombinationPointHandle**)r);
        string text = ToManagedString(description);
        result.LoadCombinationDescription = text;
    }

    internal static int GetPointNumber(LoadCombinationPointResult* r)
    {
        return GetLoadCombinationPointResult(*(LoadCombinationPointHandle**)r).PointNumber;
    }

    internal static void SetPointNumber(LoadCombinationPointResult* r, int number)
    {
        GetLoadCombinationPointResult(*(LoadCombinationPointHandle**)r).PointNumber = number;
    }

    internal static double GetPointX(LoadCombinationPointResult* r)
    {
        return GetLoadCombinationPointResult(*(LoadCombinationPointHandle**)r).PointX;
    }

    internal static void SetPointX(LoadCombinationPointResult* r, double x)
    {
        GetLoadCombinationPointResult(*(LoadCombinationPointHandle**)r).PointX = x;
    }

    internal static double GetPointY(LoadCombinationPointResult* r)
    {
        return GetLoadCombinationPointResult(*(LoadCombinationPointHandle**)r).PointY;
    }

    internal static void SetPointY(LoadCombinationPointResult* r, double y)
    {
        GetLoadCombinationPointResult(*(LoadCombinationPointHandle**)r).PointY = y;
    }

    internal static double GetPointZ(LoadCombinationPointResult* r)
    {
        return GetLoadCombinationPointResult(*(LoadCombinationPointHandle**)r).PointZ;
    }

    internal static void SetPointZ(LoadCombinationPointResult* r, double z)
    {
        GetLoadCombinationPointResult(*(LoadCombinationPointHandle**)r).PointZ = z;
    }

    internal static SupportType GetSupportType(LoadCombinationPointResult* r)
    {
        return GetLoadCombinationPointResult(*(LoadCombinationPointHandle**)r).SupportType;
    }

    internal static void SetSupportType(LoadCombinationPointResult* r, SupportType supportType)
    {
        GetLoadCombinationPointResult(*(LoadCombinationPointHandle**)r).SupportType = supportType;
    }

    /// <summary>
    /// The Ax, Ay and Az accessors follow the same slot-to-handle path as the others and each touch
    /// one double on the managed result.
    /// </summary>
    internal static double GetPointResultAx(LoadCombinationPointResult* r)
    {
        return GetLoadCombinationPointResult(*(LoadCombinationPointHandle**)r).PointResultAx;
    }

    internal static void SetPointResultAx(LoadCombinationPointResult* r, double result)
    {
        GetLoadCombinationPointResult(*(LoadCombinationPointHandle**)r).PointResultAx = result;
    }

    internal static double GetPointResultAy(LoadCombinationPointResult* r)
    {
        return GetLoadCombinationPointResult(*(LoadCombinationPointHandle**)r).PointResultAy;
    }

    internal static void SetPointResultAy(LoadCombinationPointResult* r, double result)
    {
        GetLoadCombinationPointResult(*(LoadCombinationPointHandle**)r).PointResultAy = result;
    }

    internal static double GetPointResultAz(LoadCombinationPointResult* r)
    {
        return GetLoadCombinationPointResult(*(LoadCombinationPointHandle**)r).PointResultAz;
    }

    internal static void SetPointResultAz(LoadCombinationPointResult* r, double result)
    {
        GetLoadCombinationPointResult(*(LoadCombinationPointHandle**)r).PointResultAz = result;
    }

    /// <summary>
    /// The Mx, My and Mz accessors below work the same way.
    /// </summary>
    internal static double GetPointResultMx(LoadCombinationPointResult* r)
    {
        return GetLoadCombinationPointResult(*(LoadCombinationPointHandle**)r).PointResultMx;
    }

    internal static void SetPointResultMx(LoadCombinationPointResult* r, double result)
    {
        GetLoadCombinationPointResult(*(LoadCombinationPointHandle**)r).PointResultMx = result;
    }

    internal static double GetPointResultMy(LoadCombinationPointResult* r)
    {
        return GetLoadCombinationPointResult(*(LoadCombinationPointHandle**)r).PointResultMy;
    }

    internal static void SetPointResultMy(LoadCombinationPointResult* r, double result)
    {
        GetLoadCombinationPointResult(*(LoadCombinationPointHandle**)r).PointResultMy = result;
    }

    internal static double GetPointResultMz(LoadCombinationPointResult* r)
    {
        return GetLoadCombinationPointResult(*(LoadCombinationPointHandle**)r).PointResultMz;
    }

    internal static void SetPointResultMz(LoadCombinationPointResult* r, double result)
    {
        GetLoadCombinationPointResult(*(LoadCombinationPointHandle**)r).PointResultMz = result;
    }

    /// <summary>
    /// The DAx to DMz accessors below work the same way as the ones above.
    /// </summary>
    internal static double GetPointResultDAx(LoadCombinationPointResult* r)
    {
        return GetLoadCombinationPointResult(*(LoadCombinationPointHandle**)r).PointResultDAx;
    }

    internal static void SetPointResultDAx(LoadCombinationPointResult* r, double result)
    {
        GetLoadCombinationPointResult(*(LoadCombinationPointHandle**)r).PointResultDAx = result;
    }

    internal static double GetPointResultDAy(LoadCombinationPointResult* r)
    {
        return GetLoadCombinationPointResult(*(LoadCombinationPointHandle**)r).PointResultDAy;
    }

    internal static void SetPointResultDAy(LoadCombinationPointResult* r, double result)
    {
        GetLoadCombinationPointResult(*(LoadCombinationPointHandle**)r).PointResultDAy = result;
    }

    internal static double GetPointResultDAz(LoadCombinationPointResult* r)
    {
        return GetLoadCombinationPointResult(*(LoadCombinationPointHandle**)r).PointResultDAz;
    }

    internal static void SetPointResultDAz(LoadCombinationPointResult* r, double result)
    {
        GetLoadCombinationPointResult(*(LoadCombinationPointHandle**)r).PointResultDAz = result;
    }

    internal static double GetPointResultDMx(LoadCombinationPointResult* r)
    {
        return GetLoadCombinationPointResult(*(LoadCombinationPointHandle**)r).PointResultDMx;
    }

    internal static void SetPointResultDMx(LoadCombinationPointResult* r, double result)
    {
        GetLoadCombinationPointResult(*(LoadCombinationPointHandle**)r).PointResultDMx = result;
    }

    internal static double GetPointResultDMy(LoadCombinationPointResult* r)
    {
        return GetLoadCombinationPointResult(*(LoadCombinationPointHandle**)r).PointResultDMy;
    }

    internal static void SetPointResultDMy(LoadCombinationPointResult* r, double result)
    {
        GetLoadCombinationPointResult(*(LoadCombinationPointHandle**)r).PointResultDMy = result;
    }

    internal static double GetPointResultDMz(LoadCombinationPointResult* r)
    {
        return GetLoadCombinationPointResult(*(LoadCombinationPointHandle**)r).PointResultDMz;
    }

    internal static void SetPointResultDMz(LoadCombinationPointResult* r, double result)
    {
        GetLoadCombinationPointResult(*(LoadCombinationPointHandle**)r).PointResultDMz = result;
    }

    /// <summary>
    /// Converts the handle's IntPtr back into a GCHandle and casts its Target; the cast throws if
    /// the handle holds an object of another type. GCHandle.FromIntPtr throws on a zero IntPtr, so
    /// a freed handle cannot be read.
    /// </summary>
    [SecuritySafeCritical]
    internal static ManagedPointResult GetLoadCombinationPointResult(LoadCombinationPointHandle* r)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)r);
        return (ManagedPointResult)handle.Target;
    }

    /// <summary>
    /// Points the handle in s at the object held by the handle in r; both must be live handles, and
    /// no new handle is allocated.
    /// </summary>
    internal static LoadCombinationPointHandle* AssignPointResultHandle(LoadCombinationPointHandle* s, LoadCombinationPointHandle* r)
    {
        ManagedPointResult source = ReadLoadCombinationPointResult(r);
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)s);
        handle.Target = source;
        return s;
    }

    /// <summary>
    /// Zeroing the IntPtr after Free means a second free of the same slot makes GCHandle.FromIntPtr
    /// throw on zero instead of freeing a handle that has already been released.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void FreePointResultHandle(LoadCombinationPointHandle* r)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)r);
        handle.Free();
        *(IntPtr*)r = IntPtr.Zero;
    }

    /// <summary>
    /// Stores a new GCHandle to result in r's first word; the caller owns it and must release it
    /// with FreePointResultHandle.
    /// </summary>
    internal static LoadCombinationPointHandle* AllocatePointResultHandle(LoadCombinationPointHandle* r, ManagedPointResult result)
    {
        *(IntPtr*)r = GCHandle.ToIntPtr(GCHandle.Alloc(result));
        return r;
    }

    /// <summary>
    /// Reads the handle target in the same way as GetLoadCombinationPointResult; the assign and
    /// set-target paths use this one to read the source side.
    /// </summary>
    [SecuritySafeCritical]
    internal static ManagedPointResult ReadLoadCombinationPointResult(LoadCombinationPointHandle* r)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)r);
        return (ManagedPointResult)handle.Target;
    }

    #endregion

    #region LoadCombinationQuadraticParabolaPartResult handling

    /// <summary>
    /// Runs DestructQuadraticParabolaPartResult on r and, when bit 0 of flags is set, deletes the
    /// 24-byte block at r. Returns r in both cases.
    /// </summary>
    internal static void* DestroyQuadraticParabolaPartResultWrapper(LoadCombinationQuadraticParabolaPartResult* r, uint flags)
    {
        DestructQuadraticParabolaPartResult(r);
        if ((flags & 1u) != 0u)
        {
            delete(r, 24ul);
        }
        return r;
    }

    /// <summary>
    /// A quadratic holder keeps the handle IntPtr in its own first word, so a single dereference
    /// reaches it, with no wrapper in between.
    /// </summary>
    [SecuritySafeCritical]
    internal static ManagedQuadraticParabolaPartResult GetQuadraticParabolaPartResult(LoadCombinationQuadraticPartHolder* r)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)r);
        return (ManagedQuadraticParabolaPartResult)handle.Target;
    }

    [SecuritySafeCritical]
    internal static ManagedQuadraticParabolaPartResult ReadQuadraticParabolaPartResult(LoadCombinationQuadraticPartHolder* r)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)r);
        return (ManagedQuadraticParabolaPartResult)handle.Target;
    }

    /// <summary>
    /// Points the handle in s at the object the handle in r refers to; both holders must already
    /// hold live handles.
    /// </summary>
    internal static LoadCombinationQuadraticPartHolder* AssignQuadraticParabolaPartHandle(LoadCombinationQuadraticPartHolder* s, LoadCombinationQuadraticPartHolder* r)
    {
        ManagedQuadraticParabolaPartResult source = ReadQuadraticParabolaPartResult(r);
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)s);
        handle.Target = source;
        return s;
    }

    /// <summary>
    /// Frees the handle and zeroes the IntPtr so a repeated free fails in GCHandle.FromIntPtr
    /// instead of acting on a released handle.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void FreeQuadraticParabolaPartHandle(LoadCombinationQuadraticPartHolder* r)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)r);
        handle.Free();
        *(IntPtr*)r = IntPtr.Zero;
    }

    /// <summary>
    /// Stores a new handle to result in r's first word; it must later be released with
    /// FreeQuadraticParabolaPartHandle.
    /// </summary>
    internal static LoadCombinationQuadraticPartHolder* AllocateQuadraticParabolaPartHandle(LoadCombinationQuadraticPartHolder* r, ManagedQuadraticParabolaPartResult result)
    {
        *(IntPtr*)r = GCHandle.ToIntPtr(GCHandle.Alloc(result));
        return r;
    }

    #endregion

    #region LoadCombinationStraightLinePartResult handling

    /// <summary>
    /// Runs DestructStraightLinePartResult on r and deletes the 24-byte block only when bit 0 of
    /// flags is set.
    /// </summary>
    internal static void* DestroyStraightLinePartResultWrapper(LoadCombinationStraightLinePartResult* r, uint flags)
    {
        DestructStraightLinePartResult(r);
        if ((flags & 1u) != 0u)
        {
            delete(r, 24ul);
        }
        return r;
    }

    /// <summary>
    /// Reads the handle IntPtr from the handle's first word and casts its Target to the managed
    /// straight-line part result.
    /// </summary>
    [SecuritySafeCritical]
    internal static ManagedStraightLinePartResult GetStraightLinePartResult(LoadCombinationStraightLinePartHandle* r)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)r);
        return (ManagedStraightLinePartResult)handle.Target;
    }

    /// <summary>
    /// Reuses GetStraightLinePartResult to read the source, then retargets the handle in s; neither
    /// handle is allocated or freed.
    /// </summary>
    internal static LoadCombinationStraightLinePartHandle* AssignStraightLinePartHandle(LoadCombinationStraightLinePartHandle* s, LoadCombinationStraightLinePartHandle* r)
    {
        ManagedStraightLinePartResult source = GetStraightLinePartResult(r);
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)s);
        handle.Target = source;
        return s;
    }

    /// <summary>
    /// Frees the handle and then zeroes the IntPtr, so a second free throws on zero.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void FreeStraightLinePartHandle(LoadCombinationStraightLinePartHandle* r)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)r);
        handle.Free();
        *(IntPtr*)r = IntPtr.Zero;
    }

    /// <summary>
    /// Stores a new handle to result in r's first word, to be paired with
    /// FreeStraightLinePartHandle.
    /// </summary>
    internal static LoadCombinationStraightLinePartHandle* AllocateStraightLinePartHandle(LoadCombinationStraightLinePartHandle* r, ManagedStraightLinePartResult result)
    {
        *(IntPtr*)r = GCHandle.ToIntPtr(GCHandle.Alloc(result));
        return r;
    }

    #endregion

    #region LoadSuperpositionCircularArcPartResult handling

    /// <summary>
    /// Runs DestroyCircularArcPartResult on r; bit 0 of flags also deletes the 24-byte block.
    /// </summary>
    internal static void* DestroyCircularArcPartResultWrapper(LoadSuperpositionCircularArcPartResult* r, uint flags)
    {
        DestroyCircularArcPartResult(r);
        if ((flags & 1u) != 0u)
        {
            delete(r, 24ul);
        }
        return r;
    }

    /// <summary>
    /// Get and Read below are identical; each resolves the handle IntPtr and casts its Target to
    /// the circular-arc result type.
    /// </summary>
    [SecuritySafeCritical]
    internal static ManagedCircularArcPartResult GetCircularArcPartResult(LoadSuperpositionCircularArcPartHandle* r)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)r);
        return (ManagedCircularArcPartResult)handle.Target;
    }

    [SecuritySafeCritical]
    internal static ManagedCircularArcPartResult ReadCircularArcPartResult(LoadSuperpositionCircularArcPartHandle* r)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)r);
        return (ManagedCircularArcPartResult)handle.Target;
    }

    /// <summary>
    /// Retargets the handle in s to the object read from r without allocating anything, so both
    /// handles must be live.
    /// </summary>
    internal static LoadSuperpositionCircularArcPartHandle* AssignCircularArcPartHandle(LoadSuperpositionCircularArcPartHandle* s, LoadSuperpositionCircularArcPartHandle* r)
    {
        ManagedCircularArcPartResult source = ReadCircularArcPartResult(r);
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)s);
        handle.Target = source;
        return s;
    }

    /// <summary>
    /// Zeroing after Free makes any later use of this handle fail in GCHandle.FromIntPtr.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void FreeCircularArcPartHandle(LoadSuperpositionCircularArcPartHandle* r)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)r);
        handle.Free();
        *(IntPtr*)r = IntPtr.Zero;
    }

    /// <summary>
    /// Stores a new handle to result in r's first word, to be paired with
    /// FreeCircularArcPartHandle.
    /// </summary>
    internal static LoadSuperpositionCircularArcPartHandle* AllocateCircularArcPartHandle(LoadSuperpositionCircularArcPartHandle* r, ManagedCircularArcPartResult result)
    {
        *(IntPtr*)r = GCHandle.ToIntPtr(GCHandle.Alloc(result));
        return r;
    }

    #endregion

    #region LoadSuperpositionCubicParabolaPartResult handling

    /// <summary>
    /// Runs DestroyCubicParabolaPartResult on r; bit 0 of flags also deletes the 24-byte block.
    /// </summary>
    internal static void* DestroyCubicParabolaPartResultWrapper(LoadSuperpositionCubicParabolaPartResult* r, uint flags)
    {
        DestroyCubicParabolaPartResult(r);
        if ((flags & 1u) != 0u)
        {
            delete(r, 24ul);
        }
        return r;
    }

    /// <summary>
    /// Get and Read below do the same thing: they resolve the handle IntPtr and cast its Target to
    /// the cubic-parabola result type.
    /// </summary>
    [SecuritySafeCritical]
    internal static ManagedCubicParabolaPartResult GetCubicParabolaPartResult(LoadSuperpositionCubicParabolaPartHandle* r)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)r);
        return (ManagedCubicParabolaPartResult)handle.Target;
    }

    [SecuritySafeCritical]
    internal static ManagedCubicParabolaPartResult ReadCubicParabolaPartResult(LoadSuperpositionCubicParabolaPartHandle* r)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)r);
        return (ManagedCubicParabolaPartResult)handle.Target;
    }

    /// <summary>
    /// Retargets the handle in s to the object held by r; both must already hold live handles.
    /// </summary>
    internal static LoadSuperpositionCubicParabolaPartHandle* AssignCubicParabolaPartHandle(LoadSuperpositionCubicParabolaPartHandle* s, LoadSuperpositionCubicParabolaPartHandle* r)
    {
        ManagedCubicParabolaPartResult source = ReadCubicParabolaPartResult(r);
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)s);
        handle.Target = source;
        return s;
    }

    /// <summary>
    /// Frees the handle, then zeroes the IntPtr so a repeated free throws on zero.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void FreeCubicParabolaPartHandle(LoadSuperpositionCubicParabolaPartHandle* r)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)r);
        handle.Free();
        *(IntPtr*)r = IntPtr.Zero;
    }

    /// <summary>
    /// Stores a new handle to result in r's first word, to be paired with
    /// FreeCubicParabolaPartHandle.
    /// </summary>
    internal static LoadSuperpositionCubicParabolaPartHandle* AllocateCubicParabolaPartHandle(LoadSuperpositionCubicParabolaPartHandle* r, ManagedCubicParabolaPartResult result)
    {
        *(IntPtr*)r = GCHandle.ToIntPtr(GCHandle.Alloc(result));
        return r;
    }

    #endregion

    #region LoadSuperpositionCurvePartResult handling

    /// <summary>
    /// Zeroes the slot so r owns no wrapper; a later ResetCurvePartResult on it then does nothing.
    /// </summary>
    internal static LoadSuperpositionCurvePartResult* ClearCurvePartResult(LoadSuperpositionCurvePartResult* r)
    {
        *(long*)r = 0L;
        return r;
    }

    /// <summary>
    /// Builds a fresh wrapper whose handle first has no target, stores it in r, and then points
    /// that handle at the object read from rhs. rhs must hold a live wrapper.
    /// </summary>
    internal static LoadSuperpositionCurvePartResult* AssignCurvePartResult(LoadSuperpositionCurvePartResult* r, LoadSuperpositionCurvePartResult* rhs)
    {
        LoadSuperpositionCurvePartResultWrapper* wrapper = (LoadSuperpositionCurvePartResultWrapper*)@new(8ul);
        // Stays false if GCHandle.Alloc throws, so the finally block deletes the wrapper and the
        // exception propagates before r is touched.
        bool completed = false;
        try
        {
            if (wrapper != null)
            {
                *(IntPtr*)wrapper = GCHandle.ToIntPtr(GCHandle.Alloc(null));
            }
            completed = true;
        }
        finally
        {
            if (!completed)
            {
                delete(wrapper, 8ul);
            }
        }
        *(LoadSuperpositionCurvePartResultWrapper**)r = wrapper;
        // The source is read only after r's slot has been updated, so if reading rhs throws, r
        // already holds the new wrapper with an empty handle.
        ManagedCurvePartResult source = ReadCurvePart(*(LoadSuperpositionCurvePartHandle**)rhs);
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)wrapper);
        handle.Target = source;
        return r;
    }

    /// <summary>
    /// Copies the slot into r and zeroes rhs, so ownership moves to r and a reset of rhs does
    /// nothing.
    /// </summary>
    internal static LoadSuperpositionCurvePartResult* MoveCurvePartResult(LoadSuperpositionCurvePartResult* r, LoadSuperpositionCurvePartResult* rhs)
    {
        *(long*)r = *(long*)rhs;
        *(long*)rhs = 0L;
        return r;
    }

    /// <summary>
    /// Skips a zero slot; otherwise it hands the wrapper to DisposeCurvePartResultWrapper before
    /// deleting its 8 bytes.
    /// </summary>
    internal static void ResetCurvePartResult(LoadSuperpositionCurvePartResult* r)
    {
        LoadSuperpositionCurvePartResultWrapper* wrapper = *(LoadSuperpositionCurvePartResultWrapper**)r;
        if (wrapper != null)
        {
            DisposeCurvePartResultWrapper(wrapper);
            delete(wrapper, 8ul);
        }
    }

    /// <summary>
    /// Reuses the wrapper already in r and only changes its handle's target, so r must have been
    /// assigned before this call.
    /// </summary>
    internal static LoadSuperpositionCurvePartResult* SetCurvePartResultTarget(LoadSuperpositionCurvePartResult* r, LoadSuperpositionCurvePartResult* rhs)
    {
        LoadSuperpositionCurvePartHandle* target = *(LoadSuperpositionCurvePartHandle**)r;
        ManagedCurvePartResult source = ReadCurvePart(*(LoadSuperpositionCurvePartHandle**)rhs);
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)target);
        handle.Target = source;
        return r;
    }

    /// <summary>
    /// Does the same as MoveCurvePartResult: copies the slot and zeroes rhs.
    /// </summary>
    internal static LoadSuperpositionCurvePartResult* TransferCurvePartResult(LoadSuperpositionCurvePartResult* r, LoadSuperpositionCurvePartResult* rhs)
    {
        *(long*)r = *(long*)rhs;
        *(long*)rhs = 0L;
        return r;
    }

    /// <summary>
    /// Each curve accessor below passes the wrapper in r's slot to GetCurvePart and casts the
    /// result to CurvePartResult before using the property; the cast throws if the held object is
    /// not a CurvePartResult.
    /// </summary>
    internal static int GetCurveNumber(LoadSuperpositionCurvePartResult* r)
    {
        return ((CurvePartResult)GetCurvePart(*(LoadSuperpositionCurvePartHandle**)r)).CurveNumber;
    }

    internal static void SetCurveNumber(LoadSuperpositionCurvePartResult* r, int curveNumber)
    {
        ((CurvePartResult)GetCurvePart(*(LoadSuperpositionCurvePartHandle**)r)).CurveNumber = curveNumber;
    }

    /// <summary>
    /// The name is converted with ToManagedString before the cast, so a failed conversion leaves
    /// the curve name unchanged.
    /// </summary>
    internal static void SetCurveName(LoadSuperpositionCurvePartResult* r, NativeString* curveName)
    {
        ManagedCurvePartResult result = GetCurvePart(*(LoadSuperpositionCurvePartHandle**)r);
        string name = ToManagedString(curveName);
        ((CurvePartResult)result).CurveName = name;
    }

    internal static CurveType GetCurveType(LoadSuperpositionCurvePartResult* r)
    {
        return ((CurvePartResult)GetCurvePart(*(LoadSuperpositionCurvePartHandle**)r)).CurveType;
    }

    internal static int GetStartPointId(LoadSuperpositionCurvePartResult* r)
    {
        return ((CurvePartResult)GetCurvePart(*(LoadSuperpositionCurvePartHandle**)r)).StartPointId;
    }

    internal static void SetStartPointId(LoadSuperpositionCurvePartResult* r, int pointId)
    {
        ((CurvePartResult)GetCurvePart(*(LoadSuperpositionCurvePartHandle**)r)).StartPointId = pointId;
    }

    /// <summary>
    /// The start-point and end-point coordinate accessors below follow the same slot, GetCurvePart
    /// and cast path.
    /// </summary>
    internal static double GetStartPointX(LoadSuperpositionCurvePartResult* r)
    {
        return ((CurvePartResult)GetCurvePart(*(LoadSuperpositionCurvePartHandle**)r)).StartPointX;
    }

    internal static void SetStartPointX(LoadSuperpositionCurvePartResult* r, double pointX)
    {
        ((CurvePartResult)GetCurvePart(*(LoadSuperpositionCurvePartHandle**)r)).StartPointX = pointX;
    }

    internal static double GetStartPointY(LoadSuperpositionCurvePartResult* r)
    {
        return ((CurvePartResult)GetCurvePart(*(LoadSuperpositionCurvePartHandle**)r)).StartPointY;
    }

    internal static void SetStartPointY(LoadSuperpositionCurvePartResult* r, double pointY)
    {
        ((CurvePartResult)GetCurvePart(*(LoadSuperpositionCurvePartHandle**)r)).StartPointY = pointY;
    }

    internal static double GetStartPointZ(LoadSuperpositionCurvePartResult* r)
    {
        return ((CurvePartResult)GetCurvePart(*(LoadSuperpositionCurvePartHandle**)r)).StartPointZ;
    }

    internal static void SetStartPointZ(LoadSuperpositionCurvePartResult* r, double pointZ)
    {
        ((CurvePartResult)GetCurvePart(*(LoadSuperpositionCurvePartHandle**)r)).StartPointZ = pointZ;
    }

    internal static int GetEndPointId(LoadSuperpositionCurvePartResult* r)
    {
        return ((CurvePartResult)GetCurvePart(*(LoadSuperpositionCurvePartHandle**)r)).EndPointId;
    }

    internal static void SetEndPointId(LoadSuperpositionCurvePartResult* r, int pointId)
    {
        ((CurvePartResult)GetCurvePart(*(LoadSuperpositionCurvePartHandle**)r)).EndPointId = pointId;
    }

    internal static double GetEndPointX(LoadSuperpositionCurvePartResult* r)
    {
        return ((CurvePartResult)GetCurvePart(*(LoadSuperpositionCurvePartHandle**)r)).EndPointX;
    }

    internal static void SetEndPointX(LoadSuperpositionCurvePartResult* r, double pointX)
    {
        ((CurvePartResult)GetCurvePart(*(LoadSuperpositionCurvePartHandle**)r)).EndPointX = pointX;
    }

    internal static double GetEndPointY(LoadSuperpositionCurvePartResult* r)
    {
        return ((CurvePartResult)GetCurvePart(*(LoadSuperpositionCurvePartHandle**)r)).EndPointY;
    }

    internal static void SetEndPointY(LoadSuperpositionCurvePartResult* r, double pointY)
    {
        ((CurvePartResult)GetCurvePart(*(LoadSuperpositionCurvePartHandle**)r)).EndPointY = pointY;
    }

    internal static double GetEndPointZ(LoadSuperpositionCurvePartResult* r)
    {
        return ((CurvePartResult)GetCurvePart(*(LoadSuperpositionCurvePartHandle**)r)).EndPointZ;
    }

    internal static void SetEndPointZ(LoadSuperpositionCurvePartResult* r, double pointZ)
    {
        ((CurvePartResult)GetCurvePart(*(LoadSuperpositionCurvePartHandle**)r)).EndPointZ = pointZ;
    }

    /// <summary>
    /// Unlike the curve accessors above, this property is read from the GetCurvePart result
    /// directly, with no cast to CurvePartResult.
    /// </summary>
    internal static int GetLoadSuperpositionNumber(LoadSuperpositionCurvePartResult* r)
    {
        return GetCurvePart(*(LoadSuperpositionCurvePartHandle**)r).LoadSuperpositionNumber;
    }

    internal static void SetLoadSuperpositionNumber(LoadSuperpositionCurvePartResult* r, int loadSuperpositionNumber)
    {
        GetCurvePart(*(LoadSuperpositionCurvePartHandle**)r).LoadSuperpositionNumber = loadSuperpositionNumber;
    }

    #endregion
}
