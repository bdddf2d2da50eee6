/*
 * Exposes managed point results, parabola and straight-line part results, and load cases to native
 * code as raw pointers. A point result or load case is a slot holding the address of an 8-byte
 * cell, and that cell holds a GCHandle stored as a 64-bit integer; the handle keeps the managed
 * object reachable until it is freed. Create functions allocate the cell with @new and a handle to
 * a fresh object, copy and assign functions retarget a handle to another slot's object so both
 * share it, move functions hand over the cell address and zero the source, and dispose or release
 * functions free the handle before deleting the cell. Accessors go from slot to cell, then to the
 * handle and its target, and read or write one property. A slot must hold a live cell with a live
 * handle before any accessor or assign call reaches it.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using LoadTrans.Core.Clr;
using FoundationDesignSuperpositionPointResultNetWrapper = SolreVex.LoadTransferCore.LoadSuperpositionResults.FoundationDesignSuperpositionPointResult;
using FoundationDesignSuperpositionQuadraticParabolaPartResultNetWrapper = SolreVex.LoadTransferCore.LoadSuperpositionResults.FoundationDesignSuperpositionQuadraticParabolaPartResult;
using FoundationDesignSuperpositionStraightLinePartResultNetWrapper = SolreVex.LoadTransferCore.LoadSuperpositionResults.FoundationDesignSuperpositionStraightLinePartResult;
using LoadCaseNetWrapper = SolreVex.LoadTransferCore.DatabaseRepresentation.LoadCase;

internal partial class Module1
{
    internal unsafe static FoundationDesignSuperpositionPointResult* AllocatePointResult(FoundationDesignSuperpositionPointResult* r)
    {
        // The cell is exactly one 64-bit value wide because it holds nothing but the handle,
        // written with ToInt64.
        FoundationDesignSuperpositionPointResultWrapper* wrapper = (FoundationDesignSuperpositionPointResultWrapper*)@new(8UL);
        // constructed is set only as the last step of the try body, so the finally block can tell
        // a normal exit from an exception.
        bool constructed = false;
        FoundationDesignSuperpositionPointResultWrapper* result;
        try
        {
            if (wrapper != null)
            {
                // GCHandle.Alloc with no type argument creates a Normal handle, which keeps the
                // object reachable without pinning it, so only the handle value is stored. The
                // handle must later be freed through DisposePointResult or a release function, or
                // the object is never collected.
                IntPtr value = GCHandle.ToIntPtr(GCHandle.Alloc(new FoundationDesignSuperpositionPointResultNetWrapper()));
                *(long*)wrapper = value.ToInt64();
                result = wrapper;
            }
            else
            {
                result = null;
            }

            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                // Runs only when an exception escaped the try before constructed was set, such as a
                // failure while allocating the GCHandle. It returns the 8-byte block so it does
                // not leak; the caller's slot is never written in that case.
                delete((void*)wrapper, 8UL);
            }
        }

        *(FoundationDesignSuperpositionPointResultWrapper**)r = result;
        return r;
    }

    /// <summary>
    /// Copy-constructs r from rhs. It first builds a cell exactly as AllocatePointResult does,
    /// including a handle to a throwaway fresh object, and then points that handle at rhs's object.
    /// rhs's slot must hold a non-null cell with a live handle.
    /// </summary>
    [SpecialName]
    internal unsafe static FoundationDesignSuperpositionPointResult* CopyPointResult(FoundationDesignSuperpositionPointResult* r, FoundationDesignSuperpositionPointResult* rhs)
    {
        FoundationDesignSuperpositionPointResultWrapper* wrapper = (FoundationDesignSuperpositionPointResultWrapper*)@new(8UL);
        bool constructed = false;
        FoundationDesignSuperpositionPointResultWrapper* result;
        try
        {
            if (wrapper != null)
            {
                IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(new FoundationDesignSuperpositionPointResultNetWrapper()));
                *(long*)wrapper = handle.ToInt64();
                result = wrapper;
            }
            else
            {
                result = null;
            }

            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)wrapper, 8UL);
            }
        }

        *(FoundationDesignSuperpositionPointResultWrapper**)r = result;
        // The new wrapper's handle first points at a fresh object and is then retargeted to the
        // object behind rhs, so both wrappers end up referring to the same managed instance; later
        // writes through either are seen by both. If @new returned null, result is null and the read
        // of *(long*)result below dereferences it.
        FoundationDesignSuperpositionPointResultNetWrapper value = GetPointResultFromHandleRef(*(FoundationSuperpositionPointHolder**)rhs);
        // At this point the slot behind r and the local result hold the same cell address, so this
        // reads the handle that was just created.
        IntPtr intPtr = (IntPtr)(*(long*)result);
        GCHandle gchandle = GCHandle.FromIntPtr(intPtr);
        // Setting Target changes which object the handle refers to without making a new handle, so
        // the value stored in the cell stays the same. Example: if rhs's object has PointNumber 7,
        // GetPointNumber(r) now returns 7, and after SetPointNumber(r, 9), GetPointNumber(rhs)
        // returns 9.
        gchandle.Target = value;
        return r;
    }

    /// <summary>
    /// Hands ownership of the cell from rhs to r. It copies the cell address into r's slot and
    /// zeroes rhs's slot. Any address already in r's slot is overwritten without being freed.
    /// Because rhs's slot is zero afterwards, DisposePointResult(rhs) does nothing, and the cell is
    /// freed only through r.
    /// </summary>
    internal unsafe static FoundationDesignSuperpositionPointResult* MovePointResult(FoundationDesignSuperpositionPointResult* r, FoundationDesignSuperpositionPointResult* rhs)
    {
        *(long*)r = *(long*)rhs;
        *(long*)rhs = 0L;
        return r;
    }

    /// <summary>
    /// Frees the cell's handle and then deletes the 8-byte cell. A zero slot, such as one left by a
    /// move, is skipped. The slot itself is not cleared, so it still holds the deleted cell's
    /// address when the method returns.
    /// </summary>
    internal unsafe static void DisposePointResult(FoundationDesignSuperpositionPointResult* r)
    {
        FoundationDesignSuperpositionPointResultWrapper* ptr = (FoundationDesignSuperpositionPointResultWrapper*)(*(long*)r);
        if (ptr != null)
        {
            // The handle is freed first because its value is read from the cell, which must still
            // exist at that moment.
            FreePointResultHandle((FoundationSuperpositionPointHolder*)ptr);
            delete((void*)ptr, 8UL);
        }
    }

    /// <summary>
    /// Release entry point that takes the cell itself rather than a slot. It always frees the
    /// handle, and bit 0 of flags decides whether the cell's memory is also deleted. Example: flags
    /// 1 or 3 free the handle and delete the cell, while flags 0 or 2 free only the handle and
    /// leave the 8 bytes in place. The same pointer value is returned in either case.
    /// </summary>
    internal unsafe static void* ReleasePointResultWrapper(FoundationDesignSuperpositionPointResultWrapper* r, uint flags)
    {
        FreePointResultHandle((FoundationSuperpositionPointHolder*)r);
        if ((flags & 1U) != 0U)
        {
            delete((void*)r, 8UL);
        }

        return r;
    }

    /// <summary>
    /// Frees only the handle and zeroes the cell; the cell's memory stays allocated.
    /// </summary>
    internal unsafe static void FreePointResultWrapper(FoundationDesignSuperpositionPointResultWrapper* r)
    {
        FreePointResultHandle((FoundationSuperpositionPointHolder*)r);
    }

    /// <summary>
    /// Assigns rhs's object to r by retargeting r's existing handle, so unlike CopyPointResult no
    /// cell or handle is created. Both slots must already hold cells with live handles. Afterwards
    /// both slots reach one managed object, and r's handle no longer refers to its previous object.
    /// </summary>
    internal unsafe static FoundationDesignSuperpositionPointResult* AssignPointResult(FoundationDesignSuperpositionPointResult* r, FoundationDesignSuperpositionPointResult* rhs)
    {
        // The cell address in rhs's slot is used directly as a holder pointer, because the handle
        // sits at offset 0 of the cell.
        long rhsWrapper = *(long*)rhs;
        FoundationDesignSuperpositionPointResultWrapper* ptr = (FoundationDesignSuperpositionPointResultWrapper*)(*(long*)r);
        FoundationDesignSuperpositionPointResultNetWrapper value = GetPointResultFromHandleRef((FoundationSuperpositionPointHolder*)rhsWrapper);
        IntPtr intPtr = (IntPtr)(*(long*)ptr);
        GCHandle gchandle = GCHandle.FromIntPtr(intPtr);
        gchandle.Target = value;
        return r;
    }

    /// <summary>
    /// Performs the same steps as MovePointResult: the cell address passes from rhs's slot to r's
    /// slot, and rhs's slot becomes 0.
    /// </summary>
    internal unsafe static FoundationDesignSuperpositionPointResult* TransferPointResult(FoundationDesignSuperpositionPointResult* r, FoundationDesignSuperpositionPointResult* rhs)
    {
        *(long*)r = *(long*)rhs;
        *(long*)rhs = 0L;
        return r;
    }

    /// <summary>
    /// Each accessor below dereferences the slot to reach its cell, resolves the handle through
    /// GetPointResultFromHandle, and reads or writes one property. Nothing is cached on the native
    /// side, so every read sees the current state of the shared managed object.
    /// </summary>
    internal unsafe static int GetLoadSuperpositionNumber(FoundationDesignSuperpositionPointResult* r)
    {
        return GetPointResultFromHandle(*(FoundationSuperpositionPointHolder**)r).LoadSuperpositionNumber;
    }

    internal unsafe static void SetLoadSuperpositionNumber(FoundationDesignSuperpositionPointResult* r, int loadSuperpositionNumber)
    {
        GetPointResultFromHandle(*(FoundationSuperpositionPointHolder**)r).LoadSuperpositionNumber = loadSuperpositionNumber;
    }

    internal unsafe static CombinationCriterion GetCombinationCriterion(FoundationDesignSuperpositionPointResult* r)
    {
        return GetPointResultFromHandle(*(FoundationSuperpositionPointHolder**)r).CombinationCriterion;
    }

    internal unsafe static void SetCombinationCriterion(FoundationDesignSuperpositionPointResult* r, CombinationCriterion loadCombinationCriterion)
    {
        GetPointResultFromHandle(*(FoundationSuperpositionPointHolder**)r).CombinationCriterion = loadCombinationCriterion;
    }

    internal unsafe static LeadingResultCriterion GetLeadingResultCriterion(FoundationDesignSuperpositionPointResult* r)
    {
        return GetPointResultFromHandle(*(FoundationSuperpositionPointHolder**)r).LeadingResultCriterion;
    }

    internal unsafe static void SetLeadingResultCriterion(FoundationDesignSuperpositionPointResult* r, LeadingResultCriterion criterion)
    {
        GetPointResultFromHandle(*(FoundationSuperpositionPointHolder**)r).LeadingResultCriterion = criterion;
    }

    /// <summary>
    /// The native string is first converted to a managed string, then stored on the object.
    /// </summary>
    internal unsafe static void SetLoadSuperpositionDescription(FoundationDesignSuperpositionPointResult* r, NativeString* loadSuperpositionDescription)
    {
        FoundationDesignSuperpositionPointResultNetWrapper foundationDesignSuperpositionPointResultNetWrapper = GetPointResultFromHandle(*(FoundationSuperpositionPointHolder**)r);
        string description = ToManagedString(loadSuperpositionDescription);
        foundationDesignSuperpositionPointResultNetWrapper.LoadSuperpositionDescription = description;
    }

    internal unsafe static int GetPointNumber(FoundationDesignSuperpositionPointResult* r)
    {
        return GetPointResultFromHandle(*(FoundationSuperpositionPointHolder**)r).PointNumber;
    }

    internal unsafe static void SetPointNumber(FoundationDesignSuperpositionPointResult* r, int pointNumber)
    {
        GetPointResultFromHandle(*(FoundationSuperpositionPointHolder**)r).PointNumber = pointNumber;
    }

    /// <summary>
    /// PointX, PointY and PointZ pass the double through unchanged, with no conversion or range
    /// check in these methods.
    /// </summary>
    internal unsafe static double GetPointX(FoundationDesignSuperpositionPointResult* r)
    {
        return GetPointResultFromHandle(*(FoundationSuperpositionPointHolder**)r).PointX;
    }

    internal unsafe static void SetPointX(FoundationDesignSuperpositionPointResult* r, double x)
    {
        GetPointResultFromHandle(*(FoundationSuperpositionPointHolder**)r).PointX = x;
    }

    internal unsafe static double GetPointY(FoundationDesignSuperpositionPointResult* r)
    {
        return GetPointResultFromHandle(*(FoundationSuperpositionPointHolder**)r).PointY;
    }

    internal unsafe static void SetPointY(FoundationDesignSuperpositionPointResult* r, double y)
    {
        GetPointResultFromHandle(*(FoundationSuperpositionPointHolder**)r).PointY = y;
    }

    internal unsafe static double GetPointZ(FoundationDesignSuperpositionPointResult* r)
    {
        return GetPointResultFromHandle(*(FoundationSuperpositionPointHolder**)r).PointZ;
    }

    internal unsafe static void SetPointZ(FoundationDesignSuperpositionPointResult* r, double z)
    {
        GetPointResultFromHandle(*(FoundationSuperpositionPointHolder**)r).PointZ = z;
    }

    internal unsafe static SupportType GetSupportType(FoundationDesignSuperpositionPointResult* r)
    {
        return GetPointResultFromHandle(*(FoundationSuperpositionPointHolder**)r).SupportType;
    }

    internal unsafe static void SetSupportType(FoundationDesignSuperpositionPointResult* r, SupportType supportType)
    {
        GetPointResultFromHandle(*(FoundationSuperpositionPointHolder**)r).SupportType = supportType;
    }

    /// <summary>
    /// The six values Ax through Mz and the six D-prefixed values each map one-to-one to the
    /// managed property with the same name.
    /// </summary>
    internal unsafe static double GetPointResultAx(FoundationDesignSuperpositionPointResult* r)
    {
        return GetPointResultFromHandle(*(FoundationSuperpositionPointHolder**)r).PointResultAx;
    }

    internal unsafe static void SetPointResultAx(FoundationDesignSuperpositionPointResult* r, double result)
    {
        GetPointResultFromHandle(*(FoundationSuperpositionPointHolder**)r).PointResultAx = result;
    }

    internal unsafe static double GetPointResultAy(FoundationDesignSuperpositionPointResult* r)
    {
        return GetPointResultFromHandle(*(FoundationSuperpositionPointHolder**)r).PointResultAy;
    }

    internal unsafe static void SetPointResultAy(FoundationDesignSuperpositionPointResult* r, double result)
    {
        GetPointResultFromHandle(*(FoundationSuperpositionPointHolder**)r).PointResultAy = result;
    }

    internal unsafe static double GetPointResultAz(FoundationDesignSuperpositionPointResult* r)
    {
        return GetPointResultFromHandle(*(FoundationSuperpositionPointHolder**)r).PointResultAz;
    }

    internal unsafe static void SetPointResultAz(FoundationDesignSuperpositionPointResult* r, double result)
    {
        GetPointResultFromHandle(*(FoundationSuperpositionPointHolder**)r).PointResultAz = result;
    }

    internal unsafe static double GetPointResultMx(FoundationDesignSuperpositionPointResult* r)
    {
        return GetPointResultFromHandle(*(FoundationSuperpositionPointHolder**)r).PointResultMx;
    }

    internal unsafe static void SetPointResultMx(FoundationDesignSuperpositionPointResult* r, double result)
    {
        GetPointResultFromHandle(*(FoundationSuperpositionPointHolder**)r).PointResultMx = result;
    }

    internal unsafe static double GetPointResultMy(FoundationDesignSuperpositionPointResult* r)
    {
        return GetPointResultFromHandle(*(FoundationSuperpositionPointHolder**)r).PointResultMy;
    }

    internal unsafe static void SetPointResultMy(FoundationDesignSuperpositionPointResult* r, double result)
    {
        GetPointResultFromHandle(*(FoundationSuperpositionPointHolder**)r).PointResultMy = result;
    }

    internal unsafe static double GetPointResultMz(FoundationDesignSuperpositionPointResult* r)
    {
        return GetPointResultFromHandle(*(FoundationSuperpositionPointHolder**)r).PointResultMz;
    }

    internal unsafe static void SetPointResultMz(FoundationDesignSuperpositionPointResult* r, double result)
    {
        GetPointResultFromHandle(*(FoundationSuperpositionPointHolder**)r).PointResultMz = result;
    }

    internal unsafe static double GetPointResultDAx(FoundationDesignSuperpositionPointResult* r)
    {
        return GetPointResultFromHandle(*(FoundationSuperpositionPointHolder**)r).PointResultDAx;
    }

    internal unsafe static void SetPointResultDAx(FoundationDesignSuperpositionPointResult* r, double result)
    {
        GetPointResultFromHandle(*(FoundationSuperpositionPointHolder**)r).PointResultDAx = result;
    }

    internal unsafe static double GetPointResultDAy(FoundationDesignSuperpositionPointResult* r)
    {
        return GetPointResultFromHandle(*(FoundationSuperpositionPointHolder**)r).PointResultDAy;
    }

    internal unsafe static void SetPointResultDAy(FoundationDesignSuperpositionPointResult* r, double result)
    {
        GetPointResultFromHandle(*(FoundationSuperpositionPointHolder**)r).PointResultDAy = result;
    }

    internal unsafe static double GetPointResultDAz(FoundationDesignSuperpositionPointResult* r)
    {
        return GetPointResultFromHandle(*(FoundationSuperpositionPointHolder**)r).PointResultDAz;
    }

    internal unsafe static void SetPointResultDAz(FoundationDesignSuperpositionPointResult* r, double result)
    {
        GetPointResultFromHandle(*(FoundationSuperpositionPointHolder**)r).PointResultDAz = result;
    }

    internal unsafe static double GetPointResultDMx(FoundationDesignSuperpositionPointResult* r)
    {
        return GetPointResultFromHandle(*(FoundationSuperpositionPointHolder**)r).PointResultDMx;
    }

    internal unsafe static void SetPointResultDMx(FoundationDesignSuperpositionPointResult* r, double result)
    {
        GetPointResultFromHandle(*(FoundationSuperpositionPointHolder**)r).PointResultDMx = result;
    }

    internal unsafe static double GetPointResultDMy(FoundationDesignSuperpositionPointResult* r)
    {
        return GetPointResultFromHandle(*(FoundationSuperpositionPointHolder**)r).PointResultDMy;
    }

    internal unsafe static void SetPointResultDMy(FoundationDesignSuperpositionPointResult* r, double result)
    {
        GetPointResultFromHandle(*(FoundationSuperpositionPointHolder**)r).PointResultDMy = result;
    }

    internal unsafe static double GetPointResultDMz(FoundationDesignSuperpositionPointResult* r)
    {
        return GetPointResultFromHandle(*(FoundationSuperpositionPointHolder**)r).PointResultDMz;
    }

    internal unsafe static void SetPointResultDMz(FoundationDesignSuperpositionPointResult* r, double result)
    {
        GetPointResultFromHandle(*(FoundationSuperpositionPointHolder**)r).PointResultDMz = result;
    }

    /// <summary>
    /// Resolves a cell to its managed point result. It reads the 64-bit handle value at offset 0,
    /// rebuilds the GCHandle from it, and casts the target. A zeroed cell makes GCHandle.FromIntPtr
    /// throw InvalidOperationException. A target of another type makes the cast throw
    /// InvalidCastException.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static FoundationDesignSuperpositionPointResultNetWrapper GetPointResultFromHandle(FoundationSuperpositionPointHolder* r)
    {
        IntPtr intPtr = (IntPtr)(*(long*)r);
        GCHandle gchandle = GCHandle.FromIntPtr(intPtr);
        return (FoundationDesignSuperpositionPointResultNetWrapper)gchandle.Target;
    }

    /// <summary>
    /// Retargets s's handle to the object behind r's handle, so both cells then reach one object.
    /// No handle is allocated or freed.
    /// </summary>
    internal unsafe static FoundationSuperpositionPointHolder* AssignPointResultHandle(FoundationSuperpositionPointHolder* s, FoundationSuperpositionPointHolder* r)
    {
        FoundationDesignSuperpositionPointResultNetWrapper value = GetPointResultFromHandleRef(r);
        IntPtr intPtr = (IntPtr)(*(long*)s);
        GCHandle gchandle = GCHandle.FromIntPtr(intPtr);
        gchandle.Target = value;
        return s;
    }

    /// <summary>
    /// Frees the handle and then zeroes the cell. Because the cell is zero afterwards, a repeated
    /// call passes zero to GCHandle.FromIntPtr, which throws InvalidOperationException before any
    /// handle is freed a second time.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void FreePointResultHandle(FoundationSuperpositionPointHolder* r)
    {
        IntPtr intPtr = (IntPtr)(*(long*)r);
        GCHandle gchandle = GCHandle.FromIntPtr(intPtr);
        gchandle.Free();
        *(long*)r = 0L;
    }

    /// <summary>
    /// Stores a new Normal handle to t in the cell. Any handle value already in the cell is
    /// overwritten without being freed.
    /// </summary>
    internal unsafe static FoundationSuperpositionPointHolder* AllocatePointResultHandle(FoundationSuperpositionPointHolder* r, FoundationDesignSuperpositionPointResultNetWrapper t)
    {
        IntPtr value = GCHandle.ToIntPtr(GCHandle.Alloc(t));
        *(long*)r = value.ToInt64();
        return r;
    }

    /// <summary>
    /// Has the same body as GetPointResultFromHandle. CopyPointResult, AssignPointResult and
    /// AssignPointResultHandle read their source object through this method.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static FoundationDesignSuperpositionPointResultNetWrapper GetPointResultFromHandleRef(FoundationSuperpositionPointHolder* r)
    {
        IntPtr intPtr = (IntPtr)(*(long*)r);
        GCHandle gchandle = GCHandle.FromIntPtr(intPtr);
        return (FoundationDesignSuperpositionPointResultNetWrapper)gchandle.Target;
    }

    /// <summary>
    /// Calls DisposeQuadraticPartResult first, and then bit 0 of flags decides whether the 24-byte
    /// block at r is deleted. This block is larger than the 8-byte cells used for point results and
    /// load cases.
    /// </summary>
    internal unsafe static void* ReleaseQuadraticPartWrapper(FoundationDesignSuperpositionQuadraticParabolaPartResult* r, uint flags)
    {
        DisposeQuadraticPartResult(r);
        if ((flags & 1U) != 0U)
        {
            delete((void*)r, 24UL);
        }

        return r;
    }

    /// <summary>
    /// Resolves a quadratic-parabola part holder the same way GetPointResultFromHandle resolves a
    /// point cell: the handle is read from offset 0 and its target is cast.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static FoundationDesignSuperpositionQuadraticParabolaPartResultNetWrapper GetQuadraticPartFromHandle(FoundationSuperpositionQuadraticPartHolder* r)
    {
        IntPtr intPtr = (IntPtr)(*(long*)r);
        GCHandle gchandle = GCHandle.FromIntPtr(intPtr);
        return (FoundationDesignSuperpositionQuadraticParabolaPartResultNetWrapper)gchandle.Target;
    }

    /// <summary>
    /// Has the same body as GetQuadraticPartFromHandle; AssignQuadraticPartHandle reads its source
    /// object through this method.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static FoundationDesignSuperpositionQuadraticParabolaPartResultNetWrapper GetQuadraticPartFromHandleRef(FoundationSuperpositionQuadraticPartHolder* r)
    {
        IntPtr intPtr = (IntPtr)(*(long*)r);
        GCHandle gchandle = GCHandle.FromIntPtr(intPtr);
        return (FoundationDesignSuperpositionQuadraticParabolaPartResultNetWrapper)gchandle.Target;
    }

    /// <summary>
    /// Retargets s's handle to r's parabola part object so both holders share it; neither handle is
    /// created or freed.
    /// </summary>
    internal unsafe static FoundationSuperpositionQuadraticPartHolder* AssignQuadraticPartHandle(FoundationSuperpositionQuadraticPartHolder* s, FoundationSuperpositionQuadraticPartHolder* r)
    {
        FoundationDesignSuperpositionQuadraticParabolaPartResultNetWrapper value = GetQuadraticPartFromHandleRef(r);
        IntPtr intPtr = (IntPtr)(*(long*)s);
        GCHandle gchandle = GCHandle.FromIntPtr(intPtr);
        gchandle.Target = value;
        return s;
    }

    /// <summary>
    /// Frees the handle and zeroes the holder, so a repeated call throws in FromIntPtr, as with
    /// FreePointResultHandle.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void FreeQuadraticPartHandle(FoundationSuperpositionQuadraticPartHolder* r)
    {
        IntPtr intPtr = (IntPtr)(*(long*)r);
        GCHandle gchandle = GCHandle.FromIntPtr(intPtr);
        gchandle.Free();
        *(long*)r = 0L;
    }

    /// <summary>
    /// Writes a new Normal handle to t into the holder and overwrites any earlier value without
    /// freeing it.
    /// </summary>
    internal unsafe static FoundationSuperpositionQuadraticPartHolder* AllocateQuadraticPartHandle(FoundationSuperpositionQuadraticPartHolder* r, FoundationDesignSuperpositionQuadraticParabolaPartResultNetWrapper t)
    {
        IntPtr value = GCHandle.ToIntPtr(GCHandle.Alloc(t));
        *(long*)r = value.ToInt64();
        return r;
    }

    /// <summary>
    /// Follows the same pattern as ReleaseQuadraticPartWrapper, this time for straight-line parts,
    /// with the same 24-byte block size.
    /// </summary>
    internal unsafe static void* ReleaseStraightLinePartWrapper(FoundationDesignSuperpositionStraightLinePartResult* r, uint flags)
    {
        DisposeStraightLinePartResult(r);
        if ((flags & 1U) != 0U)
        {
            delete((void*)r, 24UL);
        }

        return r;
    }

    /// <summary>
    /// This is the only straight-line resolver here, and AssignStraightLinePartHandle reads its
    /// source object through it as well.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static FoundationDesignSuperpositionStraightLinePartResultNetWrapper GetStraightLinePartFromHandle(FoundationSuperpositionStraightPartHolder* r)
    {
        IntPtr intPtr = (IntPtr)(*(long*)r);
        GCHandle gchandle = GCHandle.FromIntPtr(intPtr);
        return (FoundationDesignSuperpositionStraightLinePartResultNetWrapper)gchandle.Target;
    }

    /// <summary>
    /// Retargets s's handle to r's straight-line part object so that both holders reach the same
    /// instance.
    /// </summary>
    internal unsafe static FoundationSuperpositionStraightPartHolder* AssignStraightLinePartHandle(FoundationSuperpositionStraightPartHolder* s, FoundationSuperpositionStraightPartHolder* r)
    {
        FoundationDesignSuperpositionStraightLinePartResultNetWrapper value = GetStraightLinePartFromHandle(r);
        IntPtr intPtr = (IntPtr)(*(long*)s);
        GCHandle gchandle = GCHandle.FromIntPtr(intPtr);
        gchandle.Target = value;
        return s;
    }

    /// <summary>
    /// Frees the handle and zeroes the holder; a repeated call throws in FromIntPtr instead of
    /// freeing the handle twice.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void FreeStraightLinePartHandle(FoundationSuperpositionStraightPartHolder* r)
    {
        IntPtr intPtr = (IntPtr)(*(long*)r);
        GCHandle gchandle = GCHandle.FromIntPtr(intPtr);
        gchandle.Free();
        *(long*)r = 0L;
    }

    /// <summary>
    /// Writes a new Normal handle to t and overwrites any earlier handle value without freeing it.
    /// </summary>
    internal unsafe static FoundationSuperpositionStraightPartHolder* AllocateStraightLinePartHandle(FoundationSuperpositionStraightPartHolder* r, FoundationDesignSuperpositionStraightLinePartResultNetWrapper t)
    {
        IntPtr value = GCHandle.ToIntPtr(GCHandle.Alloc(t));
        *(long*)r = value.ToInt64();
        return r;
    }

    /// <summary>
    /// Unlike CreateLoadCase, this method allocates no cell; it writes the new handle straight into
    /// the 8 bytes r points to. Any handle already stored there is overwritten without being freed.
    /// </summary>
    internal unsafe static LoadCaseWrapper* AllocateLoadCaseWrapper(LoadCaseWrapper* r)
    {
        LoadCaseNetWrapper value = new LoadCaseNetWrapper();
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(value));
        *(long*)r = handle.ToInt64();
        return r;
    }

    internal unsafe static LoadCase* CreateLoadCase(LoadCase* r)
    {
        LoadCaseWrapper* wrapper = (LoadCaseWrapper*)@new(8UL);
        bool constructed = false;
        LoadCaseWrapper* result;
        try
        {
            if (wrapper != null)
            {
                IntPtr value = GCHandle.ToIntPtr(GCHandle.Alloc(new LoadCaseNetWrapper()));
                *(long*)wrapper = value.ToInt64();
                result = wrapper;
            }
            else
            {
                result = null;
            }

            constructed = true;
        }
        finally
        {
            // Deletes the cell only when an exception left the try before constructed was set.
            if (!constructed)
            {
                delete((void*)wrapper, 8UL);
            }
        }

        *(LoadCaseWrapper**)r = result;
        return r;
    }

    /// <summary>
    /// Builds a cell and a fresh handle as CreateLoadCase does, then retargets that handle to rhs's
    /// object. rhs's slot must hold a cell with a live handle.
    /// </summary>
    [SpecialName]
    internal static unsafe LoadCase* CopyLoadCase(LoadCase* r, LoadCase* rhs)
    {
        LoadCaseWrapper* wrapper = (LoadCaseWrapper*)@new(8UL);
        bool constructed = false;
        LoadCaseWrapper* result;
        try
        {
            if (wrapper != null)
            {
                IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(new LoadCaseNetWrapper()));
                *(long*)wrapper = handle.ToInt64();
                result = wrapper;
            }
            else
            {
                result = null;
            }

            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)wrapper, 8UL);
            }
        }

        *(LoadCaseWrapper**)r = result;
        // The copy takes on rhs's LoadCase object itself, not a duplicate, so the two wrappers
        // share state. result is dereferenced without a null check.
        LoadCaseNetWrapper value = GetLoadCaseFromHandleRef(*(LoadCaseHandle**)rhs);
        IntPtr intPtr = (IntPtr)(*(long*)result);
        GCHandle gchandle = GCHandle.FromIntPtr(intPtr);
        gchandle.Target = value;
        return r;
    }

    /// <summary>
    /// Hands the cell from rhs to r by copying the address and zeroing rhs's slot. Any cell address
    /// already in r's slot is overwritten without being freed.
    /// </summary>
    internal unsafe static LoadCase* MoveLoadCase(LoadCase* r, LoadCase* rhs)
    {
        *(long*)r = *(long*)rhs;
        *(long*)rhs = 0L;
        return r;
    }

    /// <summary>
    /// Frees the handle and then deletes the 8-byte cell, skipping a zero slot such as one left by
    /// a move. The slot keeps the deleted address afterwards.
    /// </summary>
    internal unsafe static void DisposeLoadCase(LoadCase* r)
    {
        LoadCaseWrapper* ptr = (LoadCaseWrapper*)(*(long*)r);
        if (ptr != null)
        {
            FreeLoadCaseHandle((LoadCaseHandle*)ptr);
            delete((void*)ptr, 8UL);
        }
    }

    /// <summary>
    /// Always frees the handle, and deletes the cell only when bit 0 of flags is set. Example:
    /// flags 1 deletes the cell, while flags 0 leaves its memory in place. The same pointer value
    /// is returned in either case.
    /// </summary>
    internal unsafe static void* ReleaseLoadCaseWrapper(LoadCaseWrapper* r, uint flags)
    {
        FreeLoadCaseHandle((LoadCaseHandle*)r);
        if ((flags & 1U) != 0U)
        {
            delete((void*)r, 8UL);
        }

        return r;
    }

    /// <summary>
    /// Frees only the handle and zeroes the cell, keeping the cell's memory.
    /// </summary>
    internal unsafe static void FreeLoadCaseWrapper(LoadCaseWrapper* r)
    {
        FreeLoadCaseHandle((LoadCaseHandle*)r);
    }

    /// <summary>
    /// Retargets r's existing handle to rhs's LoadCase, so both slots then share one object. Both
    /// slots must hold cells with live handles.
    /// </summary>
    internal unsafe static LoadCase* AssignLoadCase(LoadCase* r, LoadCase* rhs)
    {
        long rhsWrapper = *(long*)rhs;
        LoadCaseWrapper* ptr = (LoadCaseWrapper*)(*(long*)r);
        LoadCaseNetWrapper value = GetLoadCaseFromHandleRef((LoadCaseHandle*)rhsWrapper);
        IntPtr intPtr = (IntPtr)(*(long*)ptr);
        GCHandle gchandle = GCHandle.FromIntPtr(intPtr);
        gchandle.Target = value;
        return r;
    }

    /// <summary>
    /// Performs the same steps as MoveLoadCase.
    /// </summary>
    internal unsafe static LoadCase* MoveLoadCaseRef(LoadCase* r, LoadCase* rhs)
    {
        *(long*)r = *(long*)rhs;
        *(long*)rhs = 0L;
        return r;
    }

    /// <summary>
    /// Returns the negation of IsEqualLoadCase. The U1 marshalling gives native callers a single
    /// byte: 1 when the load cases differ and 0 when they are equal.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsNotEqualLoadCase(LoadCase* r, LoadCase* rhs)
    {
        return !IsEqualLoadCase(r, rhs);
    }

    /// <summary>
    /// Each load-case accessor goes from slot to cell to handle through GetLoadCaseFromHandle, then
    /// reads or writes one property.
    /// </summary>
    internal unsafe static int GetLoadCaseNumber(LoadCase* r)
    {
        return GetLoadCaseFromHandle(*(LoadCaseHandle**)r).LoadCaseNumber;
    }

    internal unsafe static void SetLoadCaseNumber(LoadCase* r, int number)
    {
        GetLoadCaseFromHandle(*(LoadCaseHandle**)r).LoadCaseNumber = number;
    }

    internal unsafe static StateAttributeToken GetLoadCaseStateAttribute(LoadCase* r)
    {
        return GetLoadCaseFromHandle(*(LoadCaseHandle**)r).StateAttribute;
    }

    internal unsafe static void SetLoadCaseStateAttribute(LoadCase* r, StateAttributeToken attribute)
    {
        GetLoadCaseFromHandle(*(LoadCaseHandle**)r).StateAttribute = attribute;
    }

    /// <summary>
    /// The native text is converted to a managed string before it is stored as Description.
    /// </summary>
    internal unsafe static void SetLoadCaseDescription(LoadCase* r, NativeString* description)
    {
        LoadCaseNetWrapper loadCaseNetWrapper = GetLoadCaseFromHandle(*(LoadCaseHandle**)r);
        string description2 = ToManagedString(description);
        loadCaseNetWrapper.Description = description2;
    }

    /// <summary>
    /// Reads the handle value at offset 0 of the cell, rebuilds the GCHandle, and casts its target
    /// to LoadCase. A zeroed cell makes FromIntPtr throw InvalidOperationException.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static LoadCaseNetWrapper GetLoadCaseFromHandle(LoadCaseHandle* r)
    {
        IntPtr intPtr = (IntPtr)(*(long*)r);
        GCHandle gchandle = GCHandle.FromIntPtr(intPtr);
        return (LoadCaseNetWrapper)gchandle.Target;
    }

    /// <summary>
    /// Retargets s's handle to the LoadCase behind r so that both cells share it; no handle is
    /// allocated or freed.
    /// </summary>
    internal unsafe static LoadCaseHandle* AssignLoadCaseHandle(LoadCaseHandle* s, LoadCaseHandle* r)
    {
        LoadCaseNetWrapper value = GetLoadCaseFromHandleRef(r);
        IntPtr intPtr = (IntPtr)(*(long*)s);
        GCHandle gchandle = GCHandle.FromIntPtr(intPtr);
        gchandle.Target = value;
        return s;
    }

    /// <summary>
    /// Frees the handle and then zeroes the cell, so a repeated call throws in FromIntPtr rather
    /// than freeing a handle twice.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static void FreeLoadCaseHandle(LoadCaseHandle* r)
    {
        IntPtr intPtr = (IntPtr)(*(long*)r);
        GCHandle gchandle = GCHandle.FromIntPtr(intPtr);
        gchandle.Free();
        *(long*)r = 0L;
    }

    /// <summary>
    /// Stores a new Normal handle to t in the cell and overwrites any earlier value without freeing
    /// it.
    /// </summary>
    internal unsafe static LoadCaseHandle* AllocateLoadCaseHandle(LoadCaseHandle* r, LoadCaseNetWrapper t)
    {
        IntPtr value = GCHandle.ToIntPtr(GCHandle.Alloc(t));
        *(long*)r = value.ToInt64();
        return r;
    }

    /// <summary>
    /// Has the same body as GetLoadCaseFromHandle. The copy and assign paths read their source
    /// LoadCase through this method.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static LoadCaseNetWrapper GetLoadCaseFromHandleRef(LoadCaseHandle* r)
    {
        IntPtr intPtr = (IntPtr)(*(long*)r);
        GCHandle gchandle = GCHandle.FromIntPtr(intPtr);
        return (LoadCaseNetWrapper)gchandle.Target;
    }
}
