/*
 * Exposes managed load-superposition result objects to native code through raw pointers. Each
 * native struct stores an 8-byte value in its first field: either a GCHandle converted to an
 * integer, or a pointer to a small wrapper whose own first 8 bytes are that GCHandle integer.
 * Every getter and setter follows this chain to the managed object on each call and reads or
 * writes one property, with enum and numeric values passed through unchanged. Handles are created
 * by the Alloc and Create methods, retargeted by the Assign methods, transferred by the Move
 * methods and released by the Free, Dispose and Release methods.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using SolreVex.LoadTransferCore;
using SolreVex.LoadTransferCore.DatabaseRepresentation;
using SolreVex.LoadTransferCore.Enumerations;
using SolreVex.LoadTransferCore.LoadSuperpositionResults;

internal partial class Module1
{
    /// <summary>
    /// The first 8 bytes of r are read as a pointer to the curve-part handle, and GetCurvePart
    /// resolves it to the managed object. That object is then cast to
    /// LoadCaseResults.CurvePartResult, because that type carries CurveSupportType; if the object
    /// is of another type, the cast throws InvalidCastException.
    /// </summary>
    internal static unsafe SupportType GetCurveSupportType(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r) => (SupportType)((SolreVex.LoadTransferCore.LoadCaseResults.CurvePartResult)Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r)).CurveSupportType;

    /// <summary>
    /// Resolves the object the same way as the getter and writes the value straight into it, so any
    /// later read through a native struct sharing this handle sees the new support type.
    /// </summary>
    internal static unsafe void SetCurveSupportType(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r, SupportType supportType) { ((SolreVex.LoadTransferCore.LoadCaseResults.CurvePartResult)Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r)).CurveSupportType = (SupportType)supportType; }

    /// <summary>
    /// The native string is converted by ToManagedString before it is stored, so the managed object
    /// holds its own string and does not depend on the native buffer staying alive. The description
    /// can only be set here; nothing in this code reads it back.
    /// </summary>
    internal static unsafe void SetCurvePartDescription(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r, NativeString* description) { Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).LoadSuperpositionDescription = Module1.ToManagedString(description); }
    /// <summary>
    /// Unlike the support-type accessors, this one and every accessor below it use the object from
    /// GetCurvePart directly, with no cast to CurvePartResult.
    /// </summary>
    internal static unsafe CombinationCriterion GetCombinationCriterion(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r) => (CombinationCriterion)Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).CombinationCriterion;

    internal static unsafe void SetCombinationCriterion(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r, CombinationCriterion criterion) { Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).CombinationCriterion = (CombinationCriterion)criterion; }

    internal static unsafe LeadingResultCriterion GetLeadingResultCriterion(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r) => (LeadingResultCriterion)Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).LeadingResultCriterion;

    internal static unsafe void SetLeadingResultCriterion(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r, LeadingResultCriterion criterion) { Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).LeadingResultCriterion = (LeadingResultCriterion)criterion; }
    /// <summary>
    /// The part number is an int copied as is; no range or uniqueness check is made on either the
    /// get or the set path.
    /// </summary>
    internal static unsafe int GetPartNumber(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r) => Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartNumber;

    internal static unsafe void SetPartNumber(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r, int partNumber) { Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartNumber = partNumber; }
    /// <summary>
    /// Each accessor from here to the end of the curve-part group resolves the handle afresh on
    /// every call and caches nothing. A handle retargeted by an Assign method is therefore seen
    /// immediately by the next read or write.
    /// </summary>
    internal static unsafe double GetPartXStartPosition(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r) => Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartXStartPosition;

    internal static unsafe void SetPartXStartPosition(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r, double position) { Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartXStartPosition = position; }

    /// <summary>
    /// The start values come as six pairs, PartAx/Ay/Az and PartMx/My/Mz with their PartD
    /// counterparts, all stored as doubles. No unit conversion or validation happens here, so NaN
    /// or infinite values pass through unchanged.
    /// </summary>
    internal static unsafe double GetPartAxStart(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r) => Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartAxStart;

    internal static unsafe void SetPartAxStart(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r, double ax) { Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartAxStart = ax; }

    internal static unsafe double GetPartAyStart(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r) => Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartAyStart;

    internal static unsafe void SetPartAyStart(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r, double ay) { Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartAyStart = ay; }

    internal static unsafe double GetPartAzStart(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r) => Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartAzStart;

    internal static unsafe void SetPartAzStart(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r, double az) { Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartAzStart = az; }

    internal static unsafe double GetPartMxStart(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r) => Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartMxStart;

    internal static unsafe void SetPartMxStart(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r, double mx) { Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartMxStart = mx; }

    internal static unsafe double GetPartMyStart(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r) => Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartMyStart;

    internal static unsafe void SetPartMyStart(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r, double my) { Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartMyStart = my; }

    internal static unsafe double GetPartMzStart(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r) => Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartMzStart;

    internal static unsafe void SetPartMzStart(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r, double mz) { Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartMzStart = mz; }

    /// <summary>
    /// The PartD start values are stored separately from the plain start values, and setting one
    /// never updates the other.
    /// </summary>
    internal static unsafe double GetPartDAxStart(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r) => Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartDAxStart;

    internal static unsafe void SetPartDAxStart(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r, double ax) { Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartDAxStart = ax; }

    internal static unsafe double GetPartDAyStart(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r) => Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartDAyStart;

    internal static unsafe void SetPartDAyStart(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r, double ay) { Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartDAyStart = ay; }

    internal static unsafe double GetPartDAzStart(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r) => Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartDAzStart;

    internal static unsafe void SetPartDAzStart(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r, double az) { Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartDAzStart = az; }

    internal static unsafe double GetPartDMxStart(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r) => Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartDMxStart;

    internal static unsafe void SetPartDMxStart(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r, double mx) { Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartDMxStart = mx; }

    internal static unsafe double GetPartDMyStart(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r) => Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartDMyStart;

    internal static unsafe void SetPartDMyStart(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r, double my) { Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartDMyStart = my; }

    internal static unsafe double GetPartDMzStart(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r) => Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartDMzStart;

    internal static unsafe void SetPartDMzStart(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r, double mz) { Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartDMzStart = mz; }

    /// <summary>
    /// The end position and end values mirror the start group field for field. The code does not
    /// check that the end position is greater than or equal to the start position.
    /// </summary>
    internal static unsafe double GetPartXEndPosition(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r) => Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartXEndPosition;

    internal static unsafe void SetPartXEndPosition(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r, double position) { Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartXEndPosition = position; }

    internal static unsafe double GetPartAxEnd(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r) => Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartAxEnd;

    internal static unsafe void SetPartAxEnd(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r, double ax) { Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartAxEnd = ax; }

    internal static unsafe double GetPartAyEnd(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r) => Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartAyEnd;

    internal static unsafe void SetPartAyEnd(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r, double ay) { Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartAyEnd = ay; }

    internal static unsafe double GetPartAzEnd(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r) => Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartAzEnd;

    internal static unsafe void SetPartAzEnd(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r, double az) { Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartAzEnd = az; }

    internal static unsafe double GetPartMxEnd(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r) => Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartMxEnd;

    internal static unsafe void SetPartMxEnd(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r, double mx) { Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartMxEnd = mx; }

    internal static unsafe double GetPartMyEnd(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r) => Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartMyEnd;

    internal static unsafe void SetPartMyEnd(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r, double my) { Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartMyEnd = my; }

    internal static unsafe double GetPartMzEnd(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r) => Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartMzEnd;

    internal static unsafe void SetPartMzEnd(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r, double mz) { Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartMzEnd = mz; }

    /// <summary>
    /// The PartD end values follow the same pattern and, like their start counterparts, are
    /// independent of the plain end values.
    /// </summary>
    internal static unsafe double GetPartDAxEnd(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r) => Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartDAxEnd;

    internal static unsafe void SetPartDAxEnd(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r, double ax) { Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartDAxEnd = ax; }

    internal static unsafe double GetPartDAyEnd(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r) => Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartDAyEnd;

    internal static unsafe void SetPartDAyEnd(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r, double ay) { Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartDAyEnd = ay; }

    internal static unsafe double GetPartDAzEnd(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r) => Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartDAzEnd;

    internal static unsafe void SetPartDAzEnd(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r, double az) { Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartDAzEnd = az; }

    internal static unsafe double GetPartDMxEnd(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r) => Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartDMxEnd;

    internal static unsafe void SetPartDMxEnd(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r, double mx) { Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartDMxEnd = mx; }

    internal static unsafe double GetPartDMyEnd(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r) => Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartDMyEnd;

    internal static unsafe void SetPartDMyEnd(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r, double my) { Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartDMyEnd = my; }

    internal static unsafe double GetPartDMzEnd(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r) => Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartDMzEnd;

    internal static unsafe void SetPartDMzEnd(LoadTrans.Core.Clr.LoadSuperpositionCurvePartResult* r, double mz) { Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)*(long*)r).PartDMzEnd = mz; }

    /// <summary>
    /// Tears down an elliptical-arc part result. The low bit of flags decides whether the 24-byte
    /// native storage is also freed. With flags 1 or 3, bit 0 is set, so the object is destroyed
    /// and then deleted. With flags 0 or 2, only DestroyEllipticalArcPartResult runs and the caller
    /// keeps the storage. In both cases r is returned.
    /// </summary>
    internal static unsafe void* ReleaseEllipticalArcPartResult(LoadTrans.Core.Clr.LoadSuperpositionEllipticalArcPartResult* r, uint flags)
    {
        // Destruction runs before delete because it must read the handle stored inside r, which
        // would no longer be readable once the memory is released.
        DestroyEllipticalArcPartResult(r);
        if ((flags & 1U) != 0U)
            Module1.delete((void*)r, 24UL);
        // The pointer is returned even when its memory has just been deleted, so callers may only
        // compare it and must not dereference it.
        return (void*)r;
    }

    /// <summary>
    /// The first 8 bytes of r are read as the integer form of a GCHandle, and the handle's Target
    /// is cast to the result type. A slot zeroed by FreeEllipticalArcHandle makes
    /// GCHandle.FromIntPtr throw InvalidOperationException.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe LoadSuperpositionEllipticalArcPartResult GetEllipticalArcPartResult(LoadSuperpositionEllipticalArcPartHandle* r) => (LoadSuperpositionEllipticalArcPartResult)GCHandle.FromIntPtr(new IntPtr(*(long*)r)).Target;

    /// <summary>
    /// Resolves the handle exactly as GetEllipticalArcPartResult does.
    /// AssignEllipticalArcPartResult uses this method to read the source handle.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe LoadSuperpositionEllipticalArcPartResult ReadEllipticalArcPartResult(LoadSuperpositionEllipticalArcPartHandle* r) => (LoadSuperpositionEllipticalArcPartResult)GCHandle.FromIntPtr(new IntPtr(*(long*)r)).Target;

    /// <summary>
    /// Retargets the GCHandle already held in s to the object referenced by r's handle. No handle
    /// is allocated or freed, so s must already hold a live handle, and both handles afterwards
    /// refer to the same target. Assigning s to itself writes back the same target.
    /// </summary>
    internal static unsafe LoadSuperpositionEllipticalArcPartHandle* AssignEllipticalArcPartResult(LoadSuperpositionEllipticalArcPartHandle* s, LoadSuperpositionEllipticalArcPartHandle* r)
    {
        // The source target is read before s's handle is touched, so s is never left pointing at a
        // half-updated value.
        LoadSuperpositionEllipticalArcPartResult target = Module1.ReadEllipticalArcPartResult(r);
        // GCHandle is a struct, so setting Target through this local copy still updates the shared
        // handle table entry that s's integer refers to.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)s));
        handle.Target = target;
        return s;
    }

    /// <summary>
    /// Releases the GCHandle held in r and then zeroes the slot.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeEllipticalArcHandle(LoadSuperpositionEllipticalArcPartHandle* r)
    {
        // The slot must hold a live handle. Calling this method again on a zeroed slot makes
        // FromIntPtr throw.
        GCHandle fromIntPtr = GCHandle.FromIntPtr(new IntPtr(*(long*)r));
        // The slot is zeroed after Free so that the released handle value is not left in r.
        fromIntPtr.Free();
        *(long*)r = 0L;
    }

    /// <summary>
    /// Allocates a normal, unpinned GCHandle, which keeps t alive against garbage collection until
    /// it is freed. Its integer form is stored in r's first 8 bytes. Any handle already in the slot
    /// is overwritten without being freed, so the slot should be empty or already freed before this
    /// call.
    /// </summary>
    internal static unsafe LoadSuperpositionEllipticalArcPartHandle* AllocEllipticalArcHandle(LoadSuperpositionEllipticalArcPartHandle* r, LoadSuperpositionEllipticalArcPartResult t)
    {
        *(long*)r = GCHandle.ToIntPtr(GCHandle.Alloc((object)t)).ToInt64();
        // Returns r so that a caller can initialize the slot and keep using the same pointer in
        // one expression.
        return r;
    }

    /// <summary>
    /// Transfers ownership of the wrapper pointer from rhs to r. If rhs holds pointer P, then
    /// afterwards r holds P and rhs holds 0. Any wrapper r held before is overwritten without being
    /// released.
    /// </summary>
    internal static unsafe LoadTrans.Core.Clr.LoadSuperpositionPointResult* MovePointResultHandle(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r, LoadTrans.Core.Clr.LoadSuperpositionPointResult* rhs)
    {
        *(long*)r = *(long*)rhs;
        *(long*)rhs = 0L;
        // Because rhs is left holding 0, a later DisposePointResult on rhs takes its early return
        // and does not free P a second time.
        return r;
    }

    /// <summary>
    /// Fully releases the wrapper owned by a point-result struct: first its GCHandle, then the
    /// 8-byte wrapper memory.
    /// </summary>
    internal static unsafe void DisposePointResult(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r)
    {
        // The first 8 bytes of r are the wrapper pointer, which is 0 when the struct was moved
        // from.
        LoadTrans.Core.Clr.LoadSuperpositionPointResultWrapper* pointer = (LoadTrans.Core.Clr.LoadSuperpositionPointResultWrapper*)*(long*)r;
        // A moved-from or never-filled struct has nothing to release, so the method returns here
        // without freeing anything.
        if (pointer == null)
        {
            return;
        }

        // The handle is freed before the wrapper is deleted, because FreePointResultHandle reads
        // the handle from the wrapper's memory.
        Module1.FreePointResultHandle((PointResultHandle*)pointer);
        Module1.delete((void*)pointer, 8UL);
    }

    /// <summary>
    /// Here r is the wrapper itself, not the struct that points to it. Its handle is always freed
    /// and its slot zeroed. The 8 bytes are deleted only when bit 0 of flags is set: flags 1 frees
    /// them, while flags 0 leaves the storage with the caller.
    /// </summary>
    internal static unsafe void* ReleasePointResultWrapper(LoadTrans.Core.Clr.LoadSuperpositionPointResultWrapper* r, uint flags)
    {
        Module1.FreePointResultHandle((PointResultHandle*)r);
        if ((flags & 1U) != 0U)
        {
            Module1.delete((void*)r, 8UL);
        }
        return (void*)r;
    }

    /// <summary>
    /// Frees only the wrapper's GCHandle and zeroes its slot. The wrapper's own 8 bytes stay
    /// allocated and remain the caller's to release.
    /// </summary>
    internal static unsafe void FreePointResultWrapper(LoadTrans.Core.Clr.LoadSuperpositionPointResultWrapper* r) { Module1.FreePointResultHandle((PointResultHandle*)r); }

    /// <summary>
    /// Keeps r's wrapper and handle and only retargets r's handle to the object held by rhs's
    /// handle. Both structs must hold non-zero wrapper pointers with live handles; a moved-from
    /// struct on either side cannot be used here.
    /// </summary>
    internal static unsafe LoadTrans.Core.Clr.LoadSuperpositionPointResult* AssignPointResult(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r, LoadTrans.Core.Clr.LoadSuperpositionPointResult* rhs)
    {
        // The first level of the chain: r's first 8 bytes give the wrapper, and the wrapper's
        // first 8 bytes give the GCHandle integer.
        PointResultHandle* pointer = (PointResultHandle*)*(long*)r;
        // The source object is resolved through rhs's wrapper before r's handle is changed.
        LoadSuperpositionPointResult loadSuperpositionPointResult = Module1.GetPointResultTarget((PointResultHandle*)*(long*)rhs);
        PointResultHandle* targetHandle = pointer;
        // The handle integer is read from inside r's wrapper, not from r itself, which is why the
        // wrapper pointer is loaded first.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)targetHandle));
        // The target is replaced in place, so every other struct that shares this wrapper sees the
        // new object as well.
        handle.Target = loadSuperpositionPointResult;
        return r;
    }

    /// <summary>
    /// Performs the same transfer as MovePointResultHandle: r takes rhs's wrapper pointer and rhs
    /// is set to 0, so only r releases it later.
    /// </summary>
    internal static unsafe LoadTrans.Core.Clr.LoadSuperpositionPointResult* MovePointResultSlot(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r, LoadTrans.Core.Clr.LoadSuperpositionPointResult* rhs)
    {
        *(long*)r = *(long*)rhs;
        *(long*)rhs = 0L;
        return r;
    }

    /// <summary>
    /// Every point accessor follows the two-level chain from r to the wrapper pointer and then to
    /// the GCHandle target. Calling any of them on a struct whose wrapper pointer is 0 would read
    /// through a null pointer.
    /// </summary>
    internal static unsafe int GetLoadSuperpositionNumber(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r) => Module1.GetPointResultFromHandle((PointResultHandle*)*(long*)r).LoadSuperpositionNumber;
    internal static unsafe void SetLoadSuperpositionNumber(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r, int loadSuperpositionNumber) { Module1.GetPointResultFromHandle((PointResultHandle*)*(long*)r).LoadSuperpositionNumber = loadSuperpositionNumber; }

    /// <summary>
    /// The criterion is stored in the point object independently of any curve-part criterion; no
    /// shared state links the two.
    /// </summary>
    internal static unsafe CombinationCriterion GetPointCombinationCriterion(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r) => (CombinationCriterion)Module1.GetPointResultFromHandle((PointResultHandle*)*(long*)r).CombinationCriterion;

    internal static unsafe void SetPointCombinationCriterion(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r, CombinationCriterion loadCombinationCriterion) { Module1.GetPointResultFromHandle((PointResultHandle*)*(long*)r).CombinationCriterion = (CombinationCriterion)loadCombinationCriterion; }
    internal static unsafe LeadingResultCriterion GetPointLeadingResultCriterion(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r) => (LeadingResultCriterion)Module1.GetPointResultFromHandle((PointResultHandle*)*(long*)r).LeadingResultCriterion;

    internal static unsafe void SetPointLeadingResultCriterion(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r, LeadingResultCriterion criterion) { Module1.GetPointResultFromHandle((PointResultHandle*)*(long*)r).LeadingResultCriterion = (LeadingResultCriterion)criterion; }

    /// <summary>
    /// As with curve parts, the description is converted to a managed string before it is stored
    /// and cannot be read back here.
    /// </summary>
    internal static unsafe void SetPointLoadSuperpositionDescription(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r, NativeString* loadSuperpositionDescription) { Module1.GetPointResultFromHandle((PointResultHandle*)*(long*)r).LoadSuperpositionDescription = Module1.ToManagedString(loadSuperpositionDescription); }
    /// <summary>
    /// PointNumber and LoadSuperpositionNumber are separate ints, and neither is checked for range
    /// or duplicates.
    /// </summary>
    internal static unsafe int GetPointNumber(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r) => Module1.GetPointResultFromHandle((PointResultHandle*)*(long*)r).PointNumber;

    internal static unsafe void SetPointNumber(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r, int pointNumber) { Module1.GetPointResultFromHandle((PointResultHandle*)*(long*)r).PointNumber = pointNumber; }

    /// <summary>
    /// The PointX, PointY and PointZ coordinates are stored as given, with no unit conversion or
    /// validation.
    /// </summary>
    internal static unsafe double GetPointX(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r) => Module1.GetPointResultFromHandle((PointResultHandle*)*(long*)r).PointX;

    internal static unsafe void SetPointX(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r, double x) { Module1.GetPointResultFromHandle((PointResultHandle*)*(long*)r).PointX = x; }

    internal static unsafe double GetPointY(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r) => Module1.GetPointResultFromHandle((PointResultHandle*)*(long*)r).PointY;

    internal static unsafe void SetPointY(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r, double y) { Module1.GetPointResultFromHandle((PointResultHandle*)*(long*)r).PointY = y; }

    internal static unsafe double GetPointZ(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r) => Module1.GetPointResultFromHandle((PointResultHandle*)*(long*)r).PointZ;

    internal static unsafe void SetPointZ(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r, double z) { Module1.GetPointResultFromHandle((PointResultHandle*)*(long*)r).PointZ = z; }

    /// <summary>
    /// The support type is read directly from the point object, with no cast to an intermediate
    /// type as the curve-part version needs.
    /// </summary>
    internal static unsafe SupportType GetPointSupportType(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r) => (SupportType)Module1.GetPointResultFromHandle((PointResultHandle*)*(long*)r).SupportType;

    internal static unsafe void SetPointSupportType(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r, SupportType supportType) { Module1.GetPointResultFromHandle((PointResultHandle*)*(long*)r).SupportType = (SupportType)supportType; }

    /// <summary>
    /// The six PointResult values, from Ax to Mz, are plain doubles; each getter returns exactly
    /// what the matching setter last stored in the shared object.
    /// </summary>
    internal static unsafe double GetPointResultAx(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r) => Module1.GetPointResultFromHandle((PointResultHandle*)*(long*)r).PointResultAx;

    internal static unsafe void SetPointResultAx(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r, double result) { Module1.GetPointResultFromHandle((PointResultHandle*)*(long*)r).PointResultAx = result; }

    internal static unsafe double GetPointResultAy(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r) => Module1.GetPointResultFromHandle((PointResultHandle*)*(long*)r).PointResultAy;

    internal static unsafe void SetPointResultAy(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r, double result) { Module1.GetPointResultFromHandle((PointResultHandle*)*(long*)r).PointResultAy = result; }

    internal static unsafe double GetPointResultAz(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r) => Module1.GetPointResultFromHandle((PointResultHandle*)*(long*)r).PointResultAz;

    internal static unsafe void SetPointResultAz(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r, double result) { Module1.GetPointResultFromHandle((PointResultHandle*)*(long*)r).PointResultAz = result; }

    internal static unsafe double GetPointResultMx(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r) => Module1.GetPointResultFromHandle((PointResultHandle*)*(long*)r).PointResultMx;

    internal static unsafe void SetPointResultMx(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r, double result) { Module1.GetPointResultFromHandle((PointResultHandle*)*(long*)r).PointResultMx = result; }

    internal static unsafe double GetPointResultMy(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r) => Module1.GetPointResultFromHandle((PointResultHandle*)*(long*)r).PointResultMy;

    internal static unsafe void SetPointResultMy(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r, double result) { Module1.GetPointResultFromHandle((PointResultHandle*)*(long*)r).PointResultMy = result; }

    internal static unsafe double GetPointResultMz(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r) => Module1.GetPointResultFromHandle((PointResultHandle*)*(long*)r).PointResultMz;

    internal static unsafe void SetPointResultMz(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r, double result) { Module1.GetPointResultFromHandle((PointResultHandle*)*(long*)r).PointResultMz = result; }

    /// <summary>
    /// The PointResultD values are stored in fields separate from the plain results, and setting
    /// either group never changes the other.
    /// </summary>
    internal static unsafe double GetPointResultDAx(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r) => Module1.GetPointResultFromHandle((PointResultHandle*)*(long*)r).PointResultDAx;

    internal static unsafe void SetPointResultDAx(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r, double result) { Module1.GetPointResultFromHandle((PointResultHandle*)*(long*)r).PointResultDAx = result; }

    internal static unsafe double GetPointResultDAy(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r) => Module1.GetPointResultFromHandle((PointResultHandle*)*(long*)r).PointResultDAy;

    internal static unsafe void SetPointResultDAy(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r, double result) { Module1.GetPointResultFromHandle((PointResultHandle*)*(long*)r).PointResultDAy = result; }

    internal static unsafe double GetPointResultDAz(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r) => Module1.GetPointResultFromHandle((PointResultHandle*)*(long*)r).PointResultDAz;

    internal static unsafe void SetPointResultDAz(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r, double result) { Module1.GetPointResultFromHandle((PointResultHandle*)*(long*)r).PointResultDAz = result; }

    internal static unsafe double GetPointResultDMx(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r) => Module1.GetPointResultFromHandle((PointResultHandle*)*(long*)r).PointResultDMx;

    internal static unsafe void SetPointResultDMx(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r, double result) { Module1.GetPointResultFromHandle((PointResultHandle*)*(long*)r).PointResultDMx = result; }

    internal static unsafe double GetPointResultDMy(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r) => Module1.GetPointResultFromHandle((PointResultHandle*)*(long*)r).PointResultDMy;

    internal static unsafe void SetPointResultDMy(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r, double result) { Module1.GetPointResultFromHandle((PointResultHandle*)*(long*)r).PointResultDMy = result; }

    internal static unsafe double GetPointResultDMz(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r) => Module1.GetPointResultFromHandle((PointResultHandle*)*(long*)r).PointResultDMz;

    internal static unsafe void SetPointResultDMz(LoadTrans.Core.Clr.LoadSuperpositionPointResult* r, double result) { Module1.GetPointResultFromHandle((PointResultHandle*)*(long*)r).PointResultDMz = result; }

    /// <summary>
    /// Takes the wrapper address directly, not the struct that points to it. A handle allocated by
    /// AllocPointResultHandle and not yet given a target yields null here, so the accessors above
    /// would throw NullReferenceException until SetPointResultHandleTarget has run.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe LoadSuperpositionPointResult GetPointResultFromHandle(PointResultHandle* r) => (LoadSuperpositionPointResult)GCHandle.FromIntPtr(new IntPtr(*(long*)r)).Target;

    /// <summary>
    /// Works at wrapper level: s's handle is retargeted to the object held by r's handle, and s is
    /// returned. The locals only alias s, so no separate copy of the wrapper is involved.
    /// </summary>
    internal static unsafe PointResultHandle* AssignPointResultHandle(PointResultHandle* s, PointResultHandle* r)
    {
        PointResultHandle* sourceHandle = s;
        LoadSuperpositionPointResult loadSuperpositionPointResult = Module1.GetPointResultTarget(r);
        PointResultHandle* targetHandle = sourceHandle;
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)targetHandle));
        handle.Target = loadSuperpositionPointResult;
        return s;
    }

    /// <summary>
    /// Stores t as the target of the handle already held in the wrapper. This completes the
    /// two-step setup that starts with AllocPointResultHandle's null target. Any previous target
    /// simply loses this handle's reference to it.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe PointResultHandle* SetPointResultHandleTarget(PointResultHandle* r, LoadSuperpositionPointResult t)
    {
        PointResultHandle* sourceHandle = r;
        LoadSuperpositionPointResult loadSuperpositionPointResult = t;
        PointResultHandle* targetHandle = sourceHandle;
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)targetHandle));
        handle.Target = loadSuperpositionPointResult;
        return r;
    }

    /// <summary>
    /// Frees the GCHandle stored in the wrapper and zeroes the wrapper's slot. It is called by
    /// DisposePointResult, ReleasePointResultWrapper and FreePointResultWrapper.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreePointResultHandle(PointResultHandle* r)
    {
        // The slot must be non-zero. Calling this a second time without a new allocation makes
        // FromIntPtr throw InvalidOperationException.
        GCHandle fromIntPtr = GCHandle.FromIntPtr(new IntPtr(*(long*)r));
        fromIntPtr.Free();
        *(long*)r = 0L;
    }

    /// <summary>
    /// Allocates a handle whose target is null, so the wrapper owns a valid handle before any
    /// result object exists. SetPointResultHandleTarget or AssignPointResultHandle must supply the
    /// object before any accessor reads it.
    /// </summary>
    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static unsafe PointResultHandle* AllocPointResultHandle(PointResultHandle* r)
    {
        *(long*)r = GCHandle.ToIntPtr(GCHandle.Alloc((object)null)).ToInt64();
        return r;
    }

    /// <summary>
    /// Reads the target exactly as GetPointResultFromHandle does; the Assign methods use it to
    /// fetch the source object.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe LoadSuperpositionPointResult GetPointResultTarget(PointResultHandle* r) => (LoadSuperpositionPointResult)GCHandle.FromIntPtr(new IntPtr(*(long*)r)).Target;

    /// <summary>
    /// Follows the same pattern as the elliptical-arc release: destroy the contents, then free the
    /// 24 bytes only when flag bit 0 is set, and return r either way.
    /// </summary>
    internal static unsafe void* ReleaseQuadraticParabolaPartResult(LoadTrans.Core.Clr.LoadSuperpositionQuadraticParabolaPartResult* r, uint flags)
    {
        Module1.DestroyQuadraticParabolaPartResult(r);
        if ((flags & 1U) != 0U)
        {
            Module1.delete((void*)r, 24UL);
        }
        return (void*)r;
    }

    /// <summary>
    /// The holder's first 8 bytes are a GCHandle integer, resolved and cast to the
    /// quadratic-parabola result type. A zeroed holder makes FromIntPtr throw.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe LoadSuperpositionQuadraticParabolaPartResult GetQuadraticParabolaPartResult(LoadSuperpositionQuadraticPartHolder* r) => (LoadSuperpositionQuadraticParabolaPartResult)GCHandle.FromIntPtr(new IntPtr(*(long*)r)).Target;

    /// <summary>
    /// Resolves the handle identically to GetQuadraticParabolaPartResult; it is the reader used by
    /// AssignQuadraticParabolaPartResult.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe LoadSuperpositionQuadraticParabolaPartResult ReadQuadraticParabolaPartResult(LoadSuperpositionQuadraticPartHolder* r) => (LoadSuperpositionQuadraticParabolaPartResult)GCHandle.FromIntPtr(new IntPtr(*(long*)r)).Target;

    /// <summary>
    /// Retargets s's existing handle to r's object, allocating and freeing nothing, so both holders
    /// then refer to the same target.
    /// </summary>
    internal static unsafe LoadSuperpositionQuadraticPartHolder* AssignQuadraticParabolaPartResult(LoadSuperpositionQuadraticPartHolder* s, LoadSuperpositionQuadraticPartHolder* r)
    {
        LoadSuperpositionQuadraticParabolaPartResult target = Module1.ReadQuadraticParabolaPartResult(r);
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)s));
        handle.Target = target;
        return s;
    }

    /// <summary>
    /// Frees the holder's handle and zeroes its slot. As with the other Free methods, the slot must
    /// hold a live handle.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeQuadraticParabolaHandle(LoadSuperpositionQuadraticPartHolder* r)
    {
        GCHandle fromIntPtr = GCHandle.FromIntPtr(new IntPtr(*(long*)r));
        fromIntPtr.Free();
        *(long*)r = 0L;
    }

    /// <summary>
    /// Stores a normal GCHandle to t in the holder's first 8 bytes. A handle already stored there
    /// is overwritten without being freed.
    /// </summary>
    internal static unsafe LoadSuperpositionQuadraticPartHolder* AllocQuadraticParabolaHandle(LoadSuperpositionQuadraticPartHolder* r, LoadSuperpositionQuadraticParabolaPartResult t)
    {
        *(long*)r = GCHandle.ToIntPtr(GCHandle.Alloc((object)t)).ToInt64();
        return r;
    }

    /// <summary>
    /// Tears down a straight-line part result. Only when bit 0 of flags is set are its 24 bytes
    /// deleted: flags 1 deletes them, flags 0 does not.
    /// </summary>
    internal static unsafe void* ReleaseStraightLinePartResult(LoadTrans.Core.Clr.LoadSuperpositionStraightLinePartResult* r, uint flags)
    {
        Module1.DestroyStraightLinePartResult(r);
        if ((flags & 1U) != 0U)
        {
            Module1.delete((void*)r, 24UL);
        }

        return (void*)r;
    }

    /// <summary>
    /// Resolves the holder's GCHandle target as the straight-line result type. The cast throws
    /// InvalidCastException if the handle holds another type.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe LoadSuperpositionStraightLinePartResult GetStraightLinePartResult(LoadSuperpositionStraightPartHolder* r) => (LoadSuperpositionStraightLinePartResult)GCHandle.FromIntPtr(new IntPtr(*(long*)r)).Target;

    /// <summary>
    /// Reads r's target first and then retargets s's existing handle to it; s must already hold a
    /// live handle.
    /// </summary>
    internal static unsafe LoadSuperpositionStraightPartHolder* AssignStraightLinePartResult(LoadSuperpositionStraightPartHolder* s, LoadSuperpositionStraightPartHolder* r)
    {
        LoadSuperpositionStraightLinePartResult target = Module1.GetStraightLinePartResult(r);
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)s));
        handle.Target = target;
        return s;
    }

    /// <summary>
    /// Frees the straight-line holder's handle and zeroes the slot, in the same order and with the
    /// same precondition as the other Free methods.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeStraightLineHandle(LoadSuperpositionStraightPartHolder* r)
    {
        GCHandle fromIntPtr = GCHandle.FromIntPtr(new IntPtr(*(long*)r));
        fromIntPtr.Free();
        *(long*)r = 0L;
    }

    /// <summary>
    /// Stores a normal GCHandle to t in the holder's first 8 bytes and returns the holder pointer
    /// for chaining.
    /// </summary>
    internal static unsafe LoadSuperpositionStraightPartHolder* AllocStraightLineHandle(LoadSuperpositionStraightPartHolder* r, LoadSuperpositionStraightLinePartResult t)
    {
        *(long*)r = GCHandle.ToIntPtr(GCHandle.Alloc((object)t)).ToInt64();
        return r;
    }

    /// <summary>
    /// Creates a fresh LoadTransferInfo and keeps it alive through a normal GCHandle stored in the
    /// wrapper's first 8 bytes. Whatever the slot held before is overwritten, so each call owns a
    /// new handle that must later be freed.
    /// </summary>
    internal static unsafe LoadTrans.Core.Clr.LoadTransferInfoWrapper* CreateLoadTransferInfoHandle(LoadTrans.Core.Clr.LoadTransferInfoWrapper* r)
    {
        *(long*)r = GCHandle.ToIntPtr(GCHandle.Alloc((object)new LoadTransferInfo())).ToInt64();
        return r;
    }
}
