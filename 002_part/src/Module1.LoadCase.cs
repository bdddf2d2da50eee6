/*
 * Links native-style memory blocks to managed load-case objects by storing a GCHandle, cast to a
 * 64-bit integer, in the first 8 bytes of each block. Handle slots are filled by the Create
 * methods and read by Get and Read methods, which cast the handle's Target. Assign and Copy
 * methods change that Target, and Free methods release the handle and then zero the slot.
 * LoadCaseFactor and LoadCasePointResult add one level of indirection: their slot holds the
 * address of an 8-byte wrapper from @new, and each accessor goes through that wrapper to reach the
 * handle. Copies and assignments share one managed object between handles; they do not clone it.
 */
using LoadTrans.Core.Clr;
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
    /// <summary>
    /// Called with bit 0 of flags set, this releases the held result and then frees the 24-byte block
    /// itself. With the bit clear, only the release runs and the caller still owns the storage. The
    /// same pointer is returned either way.
    /// </summary>
    internal static unsafe void* DestroyCircularArcPartResult(LoadCaseCircularArcPartResult* r, uint flags)
    {
        // ReleaseCircularArcPartResult runs while the block is still valid, because after delete
        // the block's contents can no longer be read.
        ReleaseCircularArcPartResult(r);
        if ((flags & 1) != 0)
        {
            // 24 is the block size handed back here; the circular arc, cubic parabola, elliptical
            // arc and quadratic parabola destroyers in this class all pass the same figure.
            delete((void*)r, 24UL);
        }
        // When bit 0 was set, the returned pointer refers to storage that has been handed back, so
        // it can be compared but must not be read through.
        return (void*)r;
    }

    /// <summary>
    /// Allocates a handle whose target is null, so GetCurvePartResult and ReadCurvePartResult
    /// return null until SetCurvePartResult stores an object in this same handle. The handle keeps
    /// its target alive until ReleaseCurvePartWrapper frees it.
    /// </summary>
    internal static unsafe LoadCaseCurvePartResultWrapper* CreateCurvePartWrapper(LoadCaseCurvePartResultWrapper* r)
    {
        // GCHandle.Alloc accepts null and gives a Normal handle; the IntPtr conversion produces
        // the value that the readers later turn back with (GCHandle)new IntPtr(...).
        IntPtr handle = (IntPtr)GCHandle.Alloc(null);
        *(long*)r = (long)handle.ToPointer();
        return r;
    }

    /// <summary>
    /// Changes the target of the handle already in r instead of allocating a new one, so calling it
    /// twice replaces the first object and still leaves one handle to free. r must already hold a
    /// live handle, because casting a zeroed slot back to a GCHandle throws
    /// InvalidOperationException.
    /// </summary>
    internal static unsafe void SetCurvePartResult(LoadCaseCurvePartResultWrapper* r, global::SolreVex.LoadTransferCore.LoadCaseResults.LoadCaseCurvePartResult obj)
    {
        StoreCurvePartResult((LoadCaseCurvePartHandle*)r, obj);
    }

    /// <summary>
    /// Frees only the handle and zeroes the slot; the memory holding the wrapper stays with the
    /// caller.
    /// </summary>
    internal static unsafe void ReleaseCurvePartWrapper(LoadCaseCurvePartResultWrapper* r)
    {
        FreeCurvePartHandle((LoadCaseCurvePartHandle*)r);
    }

    /// <summary>
    /// Reads the first 8 bytes of r as a handle and casts its Target. A null target gives null, a
    /// target of another type throws InvalidCastException, and a zeroed slot throws
    /// InvalidOperationException.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe global::SolreVex.LoadTransferCore.LoadCaseResults.LoadCaseCircularArcPartResult GetCircularArcPartResult(LoadCaseCircularArcPartHandle* r)
    {
        return (global::SolreVex.LoadTransferCore.LoadCaseResults.LoadCaseCircularArcPartResult)((GCHandle)new IntPtr(*(long*)r)).Target;
    }

    /// <summary>
    /// Has the same body as GetCircularArcPartResult; AssignCircularArcPartResult reads its source
    /// object through this method.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe global::SolreVex.LoadTransferCore.LoadCaseResults.LoadCaseCircularArcPartResult ReadCircularArcPartResult(LoadCaseCircularArcPartHandle* r)
    {
        return (global::SolreVex.LoadTransferCore.LoadCaseResults.LoadCaseCircularArcPartResult)((GCHandle)new IntPtr(*(long*)r)).Target;
    }

    /// <summary>
    /// Assignment between two live handles: s keeps its own handle, but its Target becomes the
    /// object behind r. Afterwards both handles reach one object, so a change made through one is
    /// seen through the other. Each handle must still be freed on its own, and when s and r are the
    /// same slot the target is set to itself.
    /// </summary>
    internal static unsafe LoadCaseCircularArcPartHandle* AssignCircularArcPartResult(LoadCaseCircularArcPartHandle* s, LoadCaseCircularArcPartHandle* r)
    {
        GCHandle gcHandle = default(GCHandle);
        global::SolreVex.LoadTransferCore.LoadCaseResults.LoadCaseCircularArcPartResult target = ReadCircularArcPartResult(r);
        gcHandle = (GCHandle)new IntPtr(*(long*)s);
        gcHandle.Target = target;
        return s;
    }

    /// <summary>
    /// Free lets the collector reclaim the target once nothing else refers to it. Writing 0
    /// afterwards means that a second Free, or any later read, fails with InvalidOperationException
    /// instead of reaching a released handle.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeCircularArcHandle(LoadCaseCircularArcPartHandle* r)
    {
        ((GCHandle)new IntPtr(*(long*)r)).Free();
        *(long*)r = 0L;
    }

    /// <summary>
    /// Allocates a new handle for t and writes it over whatever r held, without freeing an earlier
    /// handle, so r has to be uninitialised or already freed.
    /// </summary>
    internal static unsafe LoadCaseCircularArcPartHandle* CreateCircularArcHandle(LoadCaseCircularArcPartHandle* r, global::SolreVex.LoadTransferCore.LoadCaseResults.LoadCaseCircularArcPartResult t)
    {
        IntPtr handle = (IntPtr)GCHandle.Alloc(t);
        *(long*)r = (long)handle.ToPointer();
        return r;
    }

    /// <summary>
    /// Unlike CreateCurvePartHandle, this needs a handle already in r and only replaces its Target
    /// with t; t may be null.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe LoadCaseCurvePartHandle* StoreCurvePartResult(LoadCaseCurvePartHandle* r, global::SolreVex.LoadTransferCore.LoadCaseResults.LoadCaseCurvePartResult t)
    {
        GCHandle gcHandle = default(GCHandle);
        gcHandle = (GCHandle)new IntPtr(*(long*)r);
        gcHandle.Target = t;
        return r;
    }

    /// <summary>
    /// Follows the same free-then-zero rule as FreeCircularArcHandle; ReleaseCurvePartWrapper calls
    /// it.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeCurvePartHandle(LoadCaseCurvePartHandle* r)
    {
        ((GCHandle)new IntPtr(*(long*)r)).Free();
        *(long*)r = 0L;
    }

    /// <summary>
    /// Starts a fresh handle for t in r; pair each call with one FreeCurvePartHandle, or the target
    /// stays reachable.
    /// </summary>
    internal static unsafe LoadCaseCurvePartHandle* CreateCurvePartHandle(LoadCaseCurvePartHandle* r, global::SolreVex.LoadTransferCore.LoadCaseResults.LoadCaseCurvePartResult t)
    {
        IntPtr handle = (IntPtr)GCHandle.Alloc(t);
        *(long*)r = (long)handle.ToPointer();
        return r;
    }

    /// <summary>
    /// This uses the same deleting-destructor rule as the circular arc: bit 0 of flags decides
    /// whether the 24-byte block is freed after the release.
    /// </summary>
    internal static unsafe void* DestroyCubicParabolaPartResult(LoadCaseCubicParabolaPartResult* r, uint flags)
    {
        // ReleaseCubicParabolaPartResult runs before any storage is handed back.
        ReleaseCubicParabolaPartResult(r);
        // Only bit 0 is tested, so flags of 3 free the block just as 1 does, while flags of 2
        // leave it with the caller.
        if ((flags & 1) != 0)
        {
            delete((void*)r, 24UL);
        }
        return (void*)r;
    }

    /// <summary>
    /// GetCubicParabolaPartResult and ReadCubicParabolaPartResult both cast the Target of the
    /// handle in r, and neither checks for a zeroed slot first.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe global::SolreVex.LoadTransferCore.LoadCaseResults.LoadCaseCubicParabolaPartResult GetCubicParabolaPartResult(LoadCaseCubicParabolaPartHandle* r)
    {
        return (global::SolreVex.LoadTransferCore.LoadCaseResults.LoadCaseCubicParabolaPartResult)((GCHandle)new IntPtr(*(long*)r)).Target;
    }

    [SecuritySafeCritical]
    internal static unsafe global::SolreVex.LoadTransferCore.LoadCaseResults.LoadCaseCubicParabolaPartResult ReadCubicParabolaPartResult(LoadCaseCubicParabolaPartHandle* r)
    {
        return (global::SolreVex.LoadTransferCore.LoadCaseResults.LoadCaseCubicParabolaPartResult)((GCHandle)new IntPtr(*(long*)r)).Target;
    }

    /// <summary>
    /// Uses the same sharing rule as AssignCircularArcPartResult: s keeps its own handle and takes
    /// r's object as its target.
    /// </summary>
    internal static unsafe LoadCaseCubicParabolaPartHandle* AssignCubicParabolaPartResult(LoadCaseCubicParabolaPartHandle* s, LoadCaseCubicParabolaPartHandle* r)
    {
        GCHandle gcHandle = default(GCHandle);
        global::SolreVex.LoadTransferCore.LoadCaseResults.LoadCaseCubicParabolaPartResult target = ReadCubicParabolaPartResult(r);
        gcHandle = (GCHandle)new IntPtr(*(long*)s);
        gcHandle.Target = target;
        return s;
    }

    /// <summary>
    /// Freeing and then zeroing makes any later use of this slot throw rather than resolve a
    /// released handle.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeCubicParabolaHandle(LoadCaseCubicParabolaPartHandle* r)
    {
        ((GCHandle)new IntPtr(*(long*)r)).Free();
        *(long*)r = 0L;
    }

    /// <summary>
    /// Overwrites r without freeing what it held; FreeCubicParabolaHandle is the matching release.
    /// </summary>
    internal static unsafe LoadCaseCubicParabolaPartHandle* CreateCubicParabolaHandle(LoadCaseCubicParabolaPartHandle* r, global::SolreVex.LoadTransferCore.LoadCaseResults.LoadCaseCubicParabolaPartResult t)
    {
        IntPtr handle = (IntPtr)GCHandle.Alloc(t);
        *(long*)r = (long)handle.ToPointer();
        return r;
    }

    /// <summary>
    /// Returns null when the handle was made by CreateCurvePartWrapper and nothing has been stored
    /// yet.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe global::SolreVex.LoadTransferCore.LoadCaseResults.LoadCaseCurvePartResult GetCurvePartResult(LoadCaseCurvePartHandle* r)
    {
        return (global::SolreVex.LoadTransferCore.LoadCaseResults.LoadCaseCurvePartResult)((GCHandle)new IntPtr(*(long*)r)).Target;
    }

    /// <summary>
    /// Nothing is duplicated here: the handle in s stays, and only its Target changes to the object
    /// read from r, so both handles share one object.
    /// </summary>
    internal static unsafe LoadCaseCurvePartHandle* CopyCurvePartHandle(LoadCaseCurvePartHandle* s, LoadCaseCurvePartHandle* r)
    {
        GCHandle gcHandle = default(GCHandle);
        global::SolreVex.LoadTransferCore.LoadCaseResults.LoadCaseCurvePartResult target = ReadCurvePartResult(r);
        gcHandle = (GCHandle)new IntPtr(*(long*)s);
        gcHandle.Target = target;
        return s;
    }

    /// <summary>
    /// CopyCurvePartHandle reads its source object through this cast.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe global::SolreVex.LoadTransferCore.LoadCaseResults.LoadCaseCurvePartResult ReadCurvePartResult(LoadCaseCurvePartHandle* r)
    {
        return (global::SolreVex.LoadTransferCore.LoadCaseResults.LoadCaseCurvePartResult)((GCHandle)new IntPtr(*(long*)r)).Target;
    }

    /// <summary>
    /// This uses the same deleting-destructor rule: release first, then free the 24 bytes only if
    /// bit 0 of flags is set.
    /// </summary>
    internal static unsafe void* DestroyEllipticalArcPartResult(LoadCaseEllipticalArcPartResult* r, uint flags)
    {
        // The release runs first; delete follows only when bit 0 of flags is set.
        ReleaseEllipticalArcPartResult(r);
        if ((flags & 1) != 0)
        {
            delete((void*)r, 24UL);
        }
        return (void*)r;
    }

    /// <summary>
    /// Same cast as ReadEllipticalArcPartResult; a zeroed slot throws InvalidOperationException.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe global::SolreVex.LoadTransferCore.LoadCaseResults.LoadCaseEllipticalArcPartResult GetEllipticalArcPartResult(LoadCaseEllipticalArcPartHandle* r)
    {
        return (global::SolreVex.LoadTransferCore.LoadCaseResults.LoadCaseEllipticalArcPartResult)((GCHandle)new IntPtr(*(long*)r)).Target;
    }

    [SecuritySafeCritical]
    internal static unsafe global::SolreVex.LoadTransferCore.LoadCaseResults.LoadCaseEllipticalArcPartResult ReadEllipticalArcPartResult(LoadCaseEllipticalArcPartHandle* r)
    {
        return (global::SolreVex.LoadTransferCore.LoadCaseResults.LoadCaseEllipticalArcPartResult)((GCHandle)new IntPtr(*(long*)r)).Target;
    }

    /// <summary>
    /// After this, s and r point to one shared object, and each handle still needs its own
    /// FreeEllipticalArcHandle.
    /// </summary>
    internal static unsafe LoadCaseEllipticalArcPartHandle* CopyEllipticalArcHandle(LoadCaseEllipticalArcPartHandle* s, LoadCaseEllipticalArcPartHandle* r)
    {
        GCHandle gcHandle = default(GCHandle);
        global::SolreVex.LoadTransferCore.LoadCaseResults.LoadCaseEllipticalArcPartResult target = ReadEllipticalArcPartResult(r);
        gcHandle = (GCHandle)new IntPtr(*(long*)s);
        gcHandle.Target = target;
        return s;
    }

    /// <summary>
    /// Zeroing after Free makes a double free throw instead of acting on a released handle.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeEllipticalArcHandle(LoadCaseEllipticalArcPartHandle* r)
    {
        ((GCHandle)new IntPtr(*(long*)r)).Free();
        *(long*)r = 0L;
    }

    /// <summary>
    /// Needs an empty or freed slot in r, since any earlier handle there is overwritten and not
    /// freed.
    /// </summary>
    internal static unsafe LoadCaseEllipticalArcPartHandle* CreateEllipticalArcHandle(LoadCaseEllipticalArcPartHandle* r, global::SolreVex.LoadTransferCore.LoadCaseResults.LoadCaseEllipticalArcPartResult t)
    {
        IntPtr handle = (IntPtr)GCHandle.Alloc(t);
        *(long*)r = (long)handle.ToPointer();
        return r;
    }

    /// <summary>
    /// Fills an existing 8-byte wrapper with a handle to a fresh default LoadCaseFactor. Unlike
    /// CreateCurvePartWrapper, the target starts non-null, so the accessors work at once.
    /// </summary>
    internal static unsafe LoadCaseFactorWrapper* CreateLoadCaseFactorWrapper(LoadCaseFactorWrapper* r)
    {
        IntPtr handle = (IntPtr)GCHandle.Alloc(new global::SolreVex.LoadTransferCore.DatabaseRepresentation.LoadCaseFactor());
        *(long*)r = (long)handle.ToPointer();
        return r;
    }

    internal static unsafe LoadCaseFactor* CreateLoadCaseFactor(LoadCaseFactor* r)
    {
        LoadCaseFactorWrapper* wrapper = (LoadCaseFactorWrapper*)@new(8UL);
        // constructed is set only once construction has finished. If GCHandle.Alloc or the LoadCaseFactor
        // constructor throws, the finally block frees the 8 bytes instead of leaking them.
        bool constructed = false;
        LoadCaseFactorWrapper* result;
        try
        {
            // A null from @new is not treated as a failure: constructed is still set, r then
            // receives 0, and DestroyLoadCaseFactor later skips it.
            if (wrapper != null)
            {
                IntPtr handle = (IntPtr)GCHandle.Alloc(new global::SolreVex.LoadTransferCore.DatabaseRepresentation.LoadCaseFactor());
                *(long*)wrapper = (long)handle.ToPointer();
                result = wrapper;
                constructed = true;
            }
            else
            {
                result = null;
                constructed = true;
            }
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)wrapper, 8UL);
            }
        }
        *(long*)r = (long)result;
        return r;
    }

    /// <summary>
    /// Works as a copy constructor: r gets a wrapper and handle of its own, and that handle's
    /// Target is then pointed at the object behind rhs. The default object made during construction
    /// is dropped when the Target is replaced. For example, after the copy, SetGamma(r, 1.35) makes
    /// GetGamma(rhs) also return 1.35.
    /// </summary>
    [SpecialName]
    internal static unsafe LoadCaseFactor* AssignLoadCaseFactor(LoadCaseFactor* r, LoadCaseFactor* rhs)
    {
        LoadCaseFactorWrapper* wrapper = (LoadCaseFactorWrapper*)@new(8UL);
        bool constructed = false;
        LoadCaseFactorWrapper* result;
        try
        {
            if (wrapper != null)
            {
                IntPtr handle = (IntPtr)GCHandle.Alloc(new global::SolreVex.LoadTransferCore.DatabaseRepresentation.LoadCaseFactor());
                *(long*)wrapper = (long)handle.ToPointer();
                result = wrapper;
                constructed = true;
            }
            else
            {
                result = null;
                constructed = true;
            }
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)wrapper, 8UL);
            }
        }
        *(long*)r = (long)result;
        // rhs's slot holds its wrapper's address, which can be cast to a handle pointer because
        // the handle sits at offset 0 of the wrapper.
        global::SolreVex.LoadTransferCore.DatabaseRepresentation.LoadCaseFactor target = GetLoadCaseFactor((LoadCaseFactorHandle*)(*(long*)rhs));
        GCHandle gcHandle = default(GCHandle);
        // result is the wrapper just stored in r, so this changes the target of r's new handle and
        // leaves rhs's handle alone.
        gcHandle = (GCHandle)new IntPtr(*(long*)result);
        gcHandle.Target = target;
        return r;
    }

    /// <summary>
    /// Transfers ownership: r takes the wrapper address, and rhs's slot is zeroed so that
    /// DestroyLoadCaseFactor on rhs finds null and frees nothing. r is treated as empty storage, so
    /// anything it held is overwritten and not released.
    /// </summary>
    internal static unsafe LoadCaseFactor* MoveLoadCaseFactor(LoadCaseFactor* r, LoadCaseFactor* rhs)
    {
        *(long*)r = *(long*)rhs;
        *(long*)rhs = 0L;
        return r;
    }

    /// <summary>
    /// Frees the handle before the wrapper memory, because FreeLoadCaseFactorHandle reads the
    /// handle from inside the wrapper. A zero slot, as left by a move, is skipped, so destroying a
    /// moved-from value does nothing.
    /// </summary>
    internal static unsafe void DestroyLoadCaseFactor(LoadCaseFactor* r)
    {
        LoadCaseFactorWrapper* wrapper = (LoadCaseFactorWrapper*)(*(long*)r);
        if (wrapper != null)
        {
            FreeLoadCaseFactorHandle((LoadCaseFactorHandle*)wrapper);
            delete((void*)wrapper, 8UL);
        }
    }

    /// <summary>
    /// Bit 0 of flags decides whether the 8-byte wrapper itself is freed after its handle.
    /// </summary>
    internal static unsafe void* DestroyLoadCaseFactorWrapper(LoadCaseFactorWrapper* r, uint flags)
    {
        // Here r is the wrapper itself, not an outer LoadCaseFactor, so there is no extra
        // dereference. With flags of 0 only the handle is freed, and the 8 bytes stay with the
        // caller.
        FreeLoadCaseFactorHandle((LoadCaseFactorHandle*)r);
        if ((flags & 1) != 0)
        {
            delete((void*)r, 8UL);
        }
        return (void*)r;
    }

    /// <summary>
    /// Same as DestroyLoadCaseFactorWrapper with bit 0 clear: the handle goes and the memory stays.
    /// </summary>
    internal static unsafe void ReleaseLoadCaseFactorWrapper(LoadCaseFactorWrapper* r)
    {
        FreeLoadCaseFactorHandle((LoadCaseFactorHandle*)r);
    }

    /// <summary>
    /// Assignment between two values that are already built: r keeps its wrapper and handle, and
    /// only the Target changes to the object behind rhs. Nothing is allocated or freed, and both
    /// values then share one LoadCaseFactor.
    /// </summary>
    internal static unsafe LoadCaseFactor* AssignLoadCaseFactorValue(LoadCaseFactor* r, LoadCaseFactor* rhs)
    {
        long value = *(long*)rhs;
        GCHandle gcHandle = default(GCHandle);
        global::SolreVex.LoadTransferCore.DatabaseRepresentation.LoadCaseFactor target = GetLoadCaseFactor((LoadCaseFactorHandle*)value);
        // *(long*)r is r's wrapper address, and reading 8 bytes there yields r's handle.
        gcHandle = (GCHandle)new IntPtr(*(long*)(*(long*)r));
        gcHandle.Target = target;
        return r;
    }

    /// <summary>
    /// Same transfer as MoveLoadCaseFactor; rhs ends with a zero slot that DestroyLoadCaseFactor
    /// ignores.
    /// </summary>
    internal static unsafe LoadCaseFactor* MoveLoadCaseFactorValue(LoadCaseFactor* r, LoadCaseFactor* rhs)
    {
        *(long*)r = *(long*)rhs;
        *(long*)rhs = 0L;
        return r;
    }

    /// <summary>
    /// Compares the LoadCaseNumber, Gamma and Psi values of the managed objects, not the pointers,
    /// so two separate factors holding equal values are equal. The doubles use ==, so a factor
    /// whose Gamma is NaN is not equal even to itself, while 0.0 and -0.0 compare equal. The chain
    /// stops at the first field that differs.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool LoadCaseFactorEquals(LoadCaseFactor* r, LoadCaseFactor* rhs)
    {
        if (GetLoadCaseFactorObject((LoadCaseFactorHandle*)(*(long*)r)).LoadCaseNumber == GetLoadCaseFactorObject((LoadCaseFactorHandle*)(*(long*)rhs)).LoadCaseNumber && GetLoadCaseFactorObject((LoadCaseFactorHandle*)(*(long*)r)).Gamma == GetLoadCaseFactorObject((LoadCaseFactorHandle*)(*(long*)rhs)).Gamma && GetLoadCaseFactorObject((LoadCaseFactorHandle*)(*(long*)r)).Psi == GetLoadCaseFactorObject((LoadCaseFactorHandle*)(*(long*)rhs)).Psi)
        {
            return true;
        }
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool LoadCaseFactorNotEquals(LoadCaseFactor* r, LoadCaseFactor* rhs)
    {
        // Derives the result from LoadCaseFactorEquals so the two can never disagree; both return
        // the bool as a single byte because of the U1 marshaling.
        return (LoadCaseFactorEquals(r, rhs) ? 1 : 0) == 0;
    }

    /// <summary>
    /// Every accessor below takes the same path: r's slot gives the wrapper address, the wrapper's
    /// first 8 bytes give the handle, and GetLoadCaseFactorObject returns the handle's target.
    /// Setters write straight into that object, so every value sharing it sees the change.
    /// </summary>
    internal static unsafe int GetLoadCaseNumber(LoadCaseFactor* r)
    {
        return GetLoadCaseFactorObject((LoadCaseFactorHandle*)(*(long*)r)).LoadCaseNumber;
    }

    internal static unsafe void SetLoadCaseNumber(LoadCaseFactor* r, int number)
    {
        GetLoadCaseFactorObject((LoadCaseFactorHandle*)(*(long*)r)).LoadCaseNumber = number;
    }

    internal static unsafe double GetGamma(LoadCaseFactor* r)
    {
        return GetLoadCaseFactorObject((LoadCaseFactorHandle*)(*(long*)r)).Gamma;
    }

    internal static unsafe void SetGamma(LoadCaseFactor* r, double gamma)
    {
        GetLoadCaseFactorObject((LoadCaseFactorHandle*)(*(long*)r)).Gamma = gamma;
    }

    internal static unsafe double GetPsi(LoadCaseFactor* r)
    {
        return GetLoadCaseFactorObject((LoadCaseFactorHandle*)(*(long*)r)).Psi;
    }

    internal static unsafe void SetPsi(LoadCaseFactor* r, double psi)
    {
        GetLoadCaseFactorObject((LoadCaseFactorHandle*)(*(long*)r)).Psi = psi;
    }

    /// <summary>
    /// Casts the handle's Target; the accessors and LoadCaseFactorEquals reach the object through
    /// this method.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe global::SolreVex.LoadTransferCore.DatabaseRepresentation.LoadCaseFactor GetLoadCaseFactorObject(LoadCaseFactorHandle* r)
    {
        return (global::SolreVex.LoadTransferCore.DatabaseRepresentation.LoadCaseFactor)((GCHandle)new IntPtr(*(long*)r)).Target;
    }

    /// <summary>
    /// Gives s's handle the same target as r's; the two handles remain distinct and each must be
    /// freed.
    /// </summary>
    internal static unsafe LoadCaseFactorHandle* AssignLoadCaseFactorHandle(LoadCaseFactorHandle* s, LoadCaseFactorHandle* r)
    {
        GCHandle gcHandle = default(GCHandle);
        global::SolreVex.LoadTransferCore.DatabaseRepresentation.LoadCaseFactor target = GetLoadCaseFactor(r);
        gcHandle = (GCHandle)new IntPtr(*(long*)s);
        gcHandle.Target = target;
        return s;
    }

    /// <summary>
    /// DestroyLoadCaseFactor, DestroyLoadCaseFactorWrapper and ReleaseLoadCaseFactorWrapper all end
    /// up here; the zeroing turns a second free into an exception.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeLoadCaseFactorHandle(LoadCaseFactorHandle* r)
    {
        ((GCHandle)new IntPtr(*(long*)r)).Free();
        *(long*)r = 0L;
    }

    /// <summary>
    /// Overwrites r with a new handle without freeing any earlier one.
    /// </summary>
    internal static unsafe LoadCaseFactorHandle* CreateLoadCaseFactorHandle(LoadCaseFactorHandle* r, global::SolreVex.LoadTransferCore.DatabaseRepresentation.LoadCaseFactor t)
    {
        IntPtr handle = (IntPtr)GCHandle.Alloc(t);
        *(long*)r = (long)handle.ToPointer();
        return r;
    }

    /// <summary>
    /// Fills an existing wrapper in place with a handle to a new default LoadCasePointResult, so
    /// its getters work immediately.
    /// </summary>
    internal static unsafe LoadCasePointResultWrapper* CreatePointResultWrapper(LoadCasePointResultWrapper* r)
    {
        IntPtr handle = (IntPtr)GCHandle.Alloc(new global::SolreVex.LoadTransferCore.LoadCaseResults.LoadCasePointResult());
        *(long*)r = (long)handle.ToPointer();
        return r;
    }

    internal static unsafe LoadCasePointResult* CreatePointResult(LoadCasePointResult* r)
    {
        LoadCasePointResultWrapper* wrapper = (LoadCasePointResultWrapper*)@new(8UL);
        bool constructed = false;
        // constructed marks successful construction. Without it, an exception from Alloc or the
        // constructor would leak the 8 bytes.
        LoadCasePointResultWrapper* result;
        try
        {
            if (wrapper != null)
            {
                IntPtr handle = (IntPtr)GCHandle.Alloc(new global::SolreVex.LoadTransferCore.LoadCaseResults.LoadCasePointResult());
                *(long*)wrapper = (long)handle.ToPointer();
                result = wrapper;
                constructed = true;
            }
            else
            {
                result = null;
                constructed = true;
            }
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)wrapper, 8UL);
            }
        }
        *(long*)r = (long)result;
        return r;
    }

    /// <summary>
    /// Copy constructor with shared state: r gets its own new wrapper and handle, whose Target is
    /// then set to rhs's object. For example, SetPointX(r, 2.5) afterwards also changes what
    /// GetPointX(rhs) returns.
    /// </summary>
    [SpecialName]
    internal static unsafe LoadCasePointResult* AssignPointResult(LoadCasePointResult* r, LoadCasePointResult* rhs)
    {
        LoadCasePointResultWrapper* wrapper = (LoadCasePointResultWrapper*)@new(8UL);
        bool constructed = false;
        LoadCasePointResultWrapper* result;
        try
        {
            if (wrapper != null)
            {
                IntPtr handle = (IntPtr)GCHandle.Alloc(new global::SolreVex.LoadTransferCore.LoadCaseResults.LoadCasePointResult());
                *(long*)wrapper = (long)handle.ToPointer();
                result = wrapper;
                constructed = true;
            }
            else
            {
                result = null;
                constructed = true;
            }
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)wrapper, 8UL);
            }
        }
        *(long*)r = (long)result;
        // rhs's wrapper address doubles as a handle pointer, because the handle is the wrapper's
        // first 8 bytes.
        global::SolreVex.LoadTransferCore.LoadCaseResults.LoadCasePointResult target = ReadPointResult((LoadCasePointHandle*)(*(long*)rhs));
        GCHandle gcHandle = default(GCHandle);
        gcHandle = (GCHandle)new IntPtr(*(long*)result);
        gcHandle.Target = target;
        return r;
    }

    /// <summary>
    /// r takes over rhs's wrapper, and rhs is zeroed so that destroying it frees nothing.
    /// </summary>
    internal static unsafe LoadCasePointResult* MovePointResult(LoadCasePointResult* r, LoadCasePointResult* rhs)
    {
        *(long*)r = *(long*)rhs;
        *(long*)rhs = 0L;
        return r;
    }

    /// <summary>
    /// The handle is freed first, since it is read out of the wrapper that delete then hands back;
    /// a zero slot is left untouched.
    /// </summary>
    internal static unsafe void DestroyPointResult(LoadCasePointResult* r)
    {
        LoadCasePointResultWrapper* wrapper = (LoadCasePointResultWrapper*)(*(long*)r);
        if (wrapper != null)
        {
            FreePointResultHandle((LoadCasePointHandle*)wrapper);
            delete((void*)wrapper, 8UL);
        }
    }

    /// <summary>
    /// Bit 0 of flags decides whether the 8-byte wrapper is freed after its handle.
    /// </summary>
    internal static unsafe void* DestroyPointResultWrapper(LoadCasePointResultWrapper* r, uint flags)
    {
        // r is the wrapper here, so FreePointResultHandle reads the handle directly; bit 0 of
        // flags then decides about the 8 bytes.
        FreePointResultHandle((LoadCasePointHandle*)r);
        if ((flags & 1) != 0)
        {
            delete((void*)r, 8UL);
        }
        return (void*)r;
    }

    /// <summary>
    /// Frees the handle but keeps the wrapper memory, matching DestroyPointResultWrapper with flags
    /// of 0.
    /// </summary>
    internal static unsafe void ReleasePointResultWrapper(LoadCasePointResultWrapper* r)
    {
        FreePointResultHandle((LoadCasePointHandle*)r);
    }

    /// <summary>
    /// Both values must already hold wrappers: r keeps its handle and only retargets it to rhs's
    /// object, so no memory changes hands.
    /// </summary>
    internal static unsafe LoadCasePointResult* AssignPointResultValue(LoadCasePointResult* r, LoadCasePointResult* rhs)
    {
        long value = *(long*)rhs;
        GCHandle gcHandle = default(GCHandle);
        global::SolreVex.LoadTransferCore.LoadCaseResults.LoadCasePointResult target = ReadPointResult((LoadCasePointHandle*)value);
        gcHandle = (GCHandle)new IntPtr(*(long*)(*(long*)r));
        gcHandle.Target = target;
        return r;
    }

    /// <summary>
    /// Leaves rhs with a zero slot, which DestroyPointResult skips.
    /// </summary>
    internal static unsafe LoadCasePointResult* MovePointResultValue(LoadCasePointResult* r, LoadCasePointResult* rhs)
    {
        *(long*)r = *(long*)rhs;
        *(long*)rhs = 0L;
        return r;
    }

    /// <summary>
    /// Each point accessor resolves r's wrapper, then the handle, then the object, and reads or
    /// writes one property; no value is checked or converted.
    /// </summary>
    internal static unsafe int GetPointNumber(LoadCasePointResult* r)
    {
        return GetPointResultObject((LoadCasePointHandle*)(*(long*)r)).PointNumber;
    }

    internal static unsafe void SetPointNumber(LoadCasePointResult* r, int pointNumber)
    {
        GetPointResultObject((LoadCasePointHandle*)(*(long*)r)).PointNumber = pointNumber;
    }

    /// <summary>
    /// Stores whatever ToManagedString returns for pointName; SetLoadCaseDescription follows the
    /// same path.
    /// </summary>
    internal static unsafe void SetPointName(LoadCasePointResult* r, NativeString* pointName)
    {
        GetPointResultObject((LoadCasePointHandle*)(*(long*)r)).PointName = ToManagedString(pointName);
    }

    internal static unsafe double GetPointX(LoadCasePointResult* r)
    {
        return GetPointResultObject((LoadCasePointHandle*)(*(long*)r)).PointX;
    }

    internal static unsafe void SetPointX(LoadCasePointResult* r, double x)
    {
        GetPointResultObject((LoadCasePointHandle*)(*(long*)r)).PointX = x;
    }

    internal static unsafe double GetPointY(LoadCasePointResult* r)
    {
        return GetPointResultObject((LoadCasePointHandle*)(*(long*)r)).PointY;
    }

    internal static unsafe void SetPointY(LoadCasePointResult* r, double y)
    {
        GetPointResultObject((LoadCasePointHandle*)(*(long*)r)).PointY = y;
    }

    internal static unsafe double GetPointZ(LoadCasePointResult* r)
    {
        return GetPointResultObject((LoadCasePointHandle*)(*(long*)r)).PointZ;
    }

    internal static unsafe void SetPointZ(LoadCasePointResult* r, double z)
    {
        GetPointResultObject((LoadCasePointHandle*)(*(long*)r)).PointZ = z;
    }

    /// <summary>
    /// SupportType and StateAttributeToken values are passed through unchanged in both directions.
    /// </summary>
    internal static unsafe SupportType GetSupportType(LoadCasePointResult* r)
    {
        return GetPointResultObject((LoadCasePointHandle*)(*(long*)r)).SupportType;
    }

    internal static unsafe void SetSupportType(LoadCasePointResult* r, SupportType supportType)
    {
        GetPointResultObject((LoadCasePointHandle*)(*(long*)r)).SupportType = supportType;
    }

    internal static unsafe int GetPointLoadCaseNumber(LoadCasePointResult* r)
    {
        return GetPointResultObject((LoadCasePointHandle*)(*(long*)r)).LoadCaseNumber;
    }

    internal static unsafe void SetPointLoadCaseNumber(LoadCasePointResult* r, int loadCaseNumber)
    {
        GetPointResultObject((LoadCasePointHandle*)(*(long*)r)).LoadCaseNumber = loadCaseNumber;
    }

    internal static unsafe StateAttributeToken GetLoadCaseStateAttribute(LoadCasePointResult* r)
    {
        return GetPointResultObject((LoadCasePointHandle*)(*(long*)r)).LoadCaseStateAttribute;
    }

    internal static unsafe void SetLoadCaseStateAttribute(LoadCasePointResult* r, StateAttributeToken stateAttribute)
    {
        GetPointResultObject((LoadCasePointHandle*)(*(long*)r)).LoadCaseStateAttribute = stateAttribute;
    }

    internal static unsafe void SetLoadCaseDescription(LoadCasePointResult* r, NativeString* loadCaseDescription)
    {
        GetPointResultObject((LoadCasePointHandle*)(*(long*)r)).LoadCaseDescription = ToManagedString(loadCaseDescription);
    }

    /// <summary>
    /// The six force and moment results (Ax to Mz) are plain doubles written into the shared
    /// object, with no unit conversion or range check.
    /// </summary>
    internal static unsafe double GetPointResultAx(LoadCasePointResult* r)
    {
        return GetPointResultObject((LoadCasePointHandle*)(*(long*)r)).PointResultAx;
    }

    internal static unsafe void SetPointResultAx(LoadCasePointResult* r, double result)
    {
        GetPointResultObject((LoadCasePointHandle*)(*(long*)r)).PointResultAx = result;
    }

    internal static unsafe double GetPointResultAy(LoadCasePointResult* r)
    {
        return GetPointResultObject((LoadCasePointHandle*)(*(long*)r)).PointResultAy;
    }

    internal static unsafe void SetPointResultAy(LoadCasePointResult* r, double result)
    {
        GetPointResultObject((LoadCasePointHandle*)(*(long*)r)).PointResultAy = result;
    }

    internal static unsafe double GetPointResultAz(LoadCasePointResult* r)
    {
        return GetPointResultObject((LoadCasePointHandle*)(*(long*)r)).PointResultAz;
    }

    internal static unsafe void SetPointResultAz(LoadCasePointResult* r, double result)
    {
        GetPointResultObject((LoadCasePointHandle*)(*(long*)r)).PointResultAz = result;
    }

    internal static unsafe double GetPointResultMx(LoadCasePointResult* r)
    {
        return GetPointResultObject((LoadCasePointHandle*)(*(long*)r)).PointResultMx;
    }

    internal static unsafe void SetPointResultMx(LoadCasePointResult* r, double result)
    {
        GetPointResultObject((LoadCasePointHandle*)(*(long*)r)).PointResultMx = result;
    }

    internal static unsafe double GetPointResultMy(LoadCasePointResult* r)
    {
        return GetPointResultObject((LoadCasePointHandle*)(*(long*)r)).PointResultMy;
    }

    internal static unsafe void SetPointResultMy(LoadCasePointResult* r, double result)
    {
        GetPointResultObject((LoadCasePointHandle*)(*(long*)r)).PointResultMy = result;
    }

    internal static unsafe double GetPointResultMz(LoadCasePointResult* r)
    {
        return GetPointResultObject((LoadCasePointHandle*)(*(long*)r)).PointResultMz;
    }

    internal static unsafe void SetPointResultMz(LoadCasePointResult* r, double result)
    {
        GetPointResultObject((LoadCasePointHandle*)(*(long*)r)).PointResultMz = result;
    }

    /// <summary>
    /// Every point accessor passes through this cast, so a wrapper whose slot was zeroed makes all
    /// of them throw InvalidOperationException.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe global::SolreVex.LoadTransferCore.LoadCaseResults.LoadCasePointResult GetPointResultObject(LoadCasePointHandle* r)
    {
        return (global::SolreVex.LoadTransferCore.LoadCaseResults.LoadCasePointResult)((GCHandle)new IntPtr(*(long*)r)).Target;
    }

    /// <summary>
    /// Leaves s's handle in place and points it at r's object, so both reach one
    /// LoadCasePointResult.
    /// </summary>
    internal static unsafe LoadCasePointHandle* AssignPointResultHandle(LoadCasePointHandle* s, LoadCasePointHandle* r)
    {
        GCHandle gcHandle = default(GCHandle);
        global::SolreVex.LoadTransferCore.LoadCaseResults.LoadCasePointResult target = ReadPointResult(r);
        gcHandle = (GCHandle)new IntPtr(*(long*)s);
        gcHandle.Target = target;
        return s;
    }

    /// <summary>
    /// Zeroing after Free makes reuse of this slot throw.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreePointResultHandle(LoadCasePointHandle* r)
    {
        ((GCHandle)new IntPtr(*(long*)r)).Free();
        *(long*)r = 0L;
    }

    /// <summary>
    /// Overwrites r with a new handle; FreePointResultHandle is the matching release.
    /// </summary>
    internal static unsafe LoadCasePointHandle* CreatePointResultHandle(LoadCasePointHandle* r, global::SolreVex.LoadTransferCore.LoadCaseResults.LoadCasePointResult t)
    {
        IntPtr handle = (IntPtr)GCHandle.Alloc(t);
        *(long*)r = (long)handle.ToPointer();
        return r;
    }

    /// <summary>
    /// AssignPointResult, AssignPointResultValue and AssignPointResultHandle read their source
    /// objects through this method.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe global::SolreVex.LoadTransferCore.LoadCaseResults.LoadCasePointResult ReadPointResult(LoadCasePointHandle* r)
    {
        return (global::SolreVex.LoadTransferCore.LoadCaseResults.LoadCasePointResult)((GCHandle)new IntPtr(*(long*)r)).Target;
    }

    /// <summary>
    /// Bit 0 of flags decides whether the 24-byte block is freed after the release.
    /// </summary>
    internal static unsafe void* DestroyQuadraticParabolaPartResult(LoadCaseQuadraticParabolaPartResult* r, uint flags)
    {
        // Follows the same rule as the other part-result destroyers: the release runs first, and
        // the 24 bytes are freed only when bit 0 is set.
        ReleaseQuadraticParabolaPartResult(r);
        if ((flags & 1) != 0)
        {
            delete((void*)r, 24UL);
        }
        return (void*)r;
    }

    /// <summary>
    /// The quadratic parabola readers take a CaseResultHandle pointer, but they read it the same
    /// way: 8 bytes holding a handle whose Target is cast to LoadCaseQuadraticParabolaPartResult.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe global::SolreVex.LoadTransferCore.LoadCaseResults.LoadCaseQuadraticParabolaPartResult GetQuadraticParabolaPartResult(CaseResultHandle* r)
    {
        return (global::SolreVex.LoadTransferCore.LoadCaseResults.LoadCaseQuadraticParabolaPartResult)((GCHandle)new IntPtr(*(long*)r)).Target;
    }

    [SecuritySafeCritical]
    internal static unsafe global::SolreVex.LoadTransferCore.LoadCaseResults.LoadCaseQuadraticParabolaPartResult ReadQuadraticParabolaPartResult(CaseResultHandle* r)
    {
        return (global::SolreVex.LoadTransferCore.LoadCaseResults.LoadCaseQuadraticParabolaPartResult)((GCHandle)new IntPtr(*(long*)r)).Target;
    }
}
