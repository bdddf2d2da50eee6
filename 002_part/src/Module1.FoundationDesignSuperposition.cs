/*
 * Connects native records to managed load-superposition result objects. It stores a GCHandle, as a
 * 64-bit integer, in a record's first eight bytes and turns it back into the managed object when
 * asked. For each record kind, an Init method allocates a handle around an object, and the Get and
 * Read methods cast the handle back and return its target. The two-pointer Set methods copy one
 * record's target into another record's existing handle, and the Free methods release the handle
 * and zero the slot. A curve-part result adds one level of indirection: its slot points to a
 * separately allocated eight-byte wrapper that holds the handle. Copy, move, assign and destroy
 * routines manage that wrapper, and the long run of accessors reads or writes single properties of
 * the object reached through it.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using LoadTrans.Core.Clr;
using FoundationDesignSuperpositionCircularArcPartResult = SolreVex.LoadTransferCore.LoadSuperpositionResults.FoundationDesignSuperpositionCircularArcPartResult;
using FoundationDesignSuperpositionCubicParabolaPartResult = SolreVex.LoadTransferCore.LoadSuperpositionResults.FoundationDesignSuperpositionCubicParabolaPartResult;
using FoundationDesignSuperpositionEllipticalArcPartResult = SolreVex.LoadTransferCore.LoadSuperpositionResults.FoundationDesignSuperpositionEllipticalArcPartResult;
using FoundationDesignSuperpositionPointResult = SolreVex.LoadTransferCore.LoadSuperpositionResults.FoundationDesignSuperpositionPointResult;
using LoadSuperpositionCurvePartResult = SolreVex.LoadTransferCore.LoadSuperpositionResults.LoadSuperpositionCurvePartResult;

internal partial class Module1
{
    /// <summary>
    /// Reads the 64-bit value in the record's first slot, rebuilds the GCHandle from it and casts
    /// the handle's target to the circular-arc result type. The slot must hold a live handle from
    /// InitCircularArcPart. A zero slot makes the IntPtr-to-GCHandle conversion throw
    /// InvalidOperationException, and a target of another type makes the cast throw
    /// InvalidCastException.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static FoundationDesignSuperpositionCircularArcPartResult GetCircularArcPart(ArcPartHandle* r)
    {
        IntPtr intPtr = new IntPtr(*(long*)r);
        GCHandle gchandle = (GCHandle)intPtr;
        return (FoundationDesignSuperpositionCircularArcPartResult)gchandle.Target;
    }

    /// <summary>
    /// Copy-assigns one arc record into another. The target of r's handle becomes the target of s's
    /// existing handle, so afterwards both handles refer to the same object and no new handle is
    /// allocated. Both records must already be initialised. s is returned so the call can be
    /// chained.
    /// </summary>
    internal unsafe static ArcPartHandle* SetFoundationSuperpositionCircularPart(ArcPartHandle* s, ArcPartHandle* r)
    {
        IntPtr intPtr;
        // The source is read before s is touched, so passing the same record as s and r just gives
        // the handle its own target back.
        FoundationDesignSuperpositionCircularArcPartResult foundationDesignSuperpositionCircularArcPartResult = Module1.GetCircularArcPart(r);
        intPtr = new IntPtr(*(long*)s);
        GCHandle gchandle = (GCHandle)intPtr;
        // Setting Target on this local GCHandle copy is enough, because a GCHandle is a small
        // struct and the copy names the same runtime handle as the value stored in the slot.
        gchandle.Target = foundationDesignSuperpositionCircularArcPartResult;
        return s;
    }

    /// <summary>
    /// Releases the handle so the runtime no longer keeps its target reachable, then zeroes the
    /// slot. With the slot at zero, a later Get or Free on the same record throws
    /// InvalidOperationException from the zero conversion instead of reusing a released handle
    /// value.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void FreeCircularArcPart(ArcPartHandle* r)
    {
        IntPtr intPtr = new IntPtr(*(long*)r);
        GCHandle gchandle = (GCHandle)intPtr;
        gchandle.Free();
        *(long*)r = (long)0;
    }

    /// <summary>
    /// Allocates a Normal GCHandle and stores its integer value in the record's first slot. A
    /// Normal handle keeps v reachable until it is freed but does not pin it, so v may move in
    /// memory while the handle value stays the same. Each call must be matched by one
    /// FreeCircularArcPart.
    /// </summary>
    internal unsafe static ArcPartHandle* InitCircularArcPart(ArcPartHandle* r, FoundationDesignSuperpositionCircularArcPartResult v)
    {
        // ToPointer cast to long yields the same 64-bit value that the readers later pass to new
        // IntPtr(long) to rebuild the handle.
        IntPtr intPtr = (IntPtr)GCHandle.Alloc(v);
        *(long*)r = (long)intPtr.ToPointer();
        return r;
    }

    /// <summary>
    /// Replaces the target of an existing curve-part handle with v, without allocating a new
    /// handle, so the record's slot value does not change. The handle must already exist, from
    /// InitCurvePart or a wrapper constructor.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static LoadSuperpositionCurvePartHandle* SetCurvePart(LoadSuperpositionCurvePartHandle* r, LoadSuperpositionCurvePartResult v)
    {
        IntPtr intPtr = new IntPtr(*(long*)r);
        GCHandle gchandle = (GCHandle)intPtr;
        gchandle.Target = v;
        return r;
    }

    /// <summary>
    /// DestroyCurvePartResult passes a wrapper address here, because a wrapper's only slot holds a
    /// handle laid out exactly like a curve-part record. The handle is released first and the slot
    /// is zeroed after.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void FreeCurvePart(LoadSuperpositionCurvePartHandle* r)
    {
        IntPtr intPtr = new IntPtr(*(long*)r);
        GCHandle gchandle = (GCHandle)intPtr;
        gchandle.Free();
        *(long*)r = (long)0;
    }

    /// <summary>
    /// Counterpart of FreeCurvePart for curve-part records. v may be null: the handle is still
    /// valid, but GetCurvePart returns null until a Set call supplies an object.
    /// </summary>
    internal unsafe static LoadSuperpositionCurvePartHandle* InitCurvePart(LoadSuperpositionCurvePartHandle* r, LoadSuperpositionCurvePartResult v)
    {
        IntPtr intPtr = (IntPtr)GCHandle.Alloc(v);
        *(long*)r = (long)intPtr.ToPointer();
        return r;
    }

    /// <summary>
    /// Does the same lookup as ReadCubicParabolaPart. Both turn the first-slot integer back into a
    /// handle and cast its target to the cubic-parabola result type, so both fail the same way on a
    /// zero slot or a wrong target type.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static FoundationDesignSuperpositionCubicParabolaPartResult GetCubicParabolaPart(FoundationSuperpositionCubicPartHolder* r)
    {
        IntPtr intPtr = new IntPtr(*(long*)r);
        GCHandle gchandle = (GCHandle)intPtr;
        return (FoundationDesignSuperpositionCubicParabolaPartResult)gchandle.Target;
    }

    /// <summary>
    /// SetFoundationSuperpositionCubicPart uses this to fetch the source object. A record already
    /// passed to FreeCubicParabolaPart holds zero, and reading it throws InvalidOperationException.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static FoundationDesignSuperpositionCubicParabolaPartResult ReadCubicParabolaPart(FoundationSuperpositionCubicPartHolder* r)
    {
        IntPtr intPtr = new IntPtr(*(long*)r);
        GCHandle gchandle = (GCHandle)intPtr;
        return (FoundationDesignSuperpositionCubicParabolaPartResult)gchandle.Target;
    }

    /// <summary>
    /// Copies the cubic-parabola target of r into the already-allocated handle of s. r is left
    /// untouched, s's slot keeps the same handle value, and s is returned.
    /// </summary>
    internal unsafe static FoundationSuperpositionCubicPartHolder* SetFoundationSuperpositionCubicPart(FoundationSuperpositionCubicPartHolder* s, FoundationSuperpositionCubicPartHolder* r)
    {
        IntPtr intPtr;
        FoundationDesignSuperpositionCubicParabolaPartResult foundationDesignSuperpositionCubicParabolaPartResult = Module1.ReadCubicParabolaPart(r);
        intPtr = new IntPtr(*(long*)s);
        GCHandle gchandle = (GCHandle)intPtr;
        gchandle.Target = foundationDesignSuperpositionCubicParabolaPartResult;
        return s;
    }

    /// <summary>
    /// Releases the cubic-parabola handle and zeroes the slot, after which InitCubicParabolaPart
    /// must run again before the record can be read.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static void FreeCubicParabolaPart(FoundationSuperpositionCubicPartHolder* r)
    {
        IntPtr intPtr = new IntPtr(*(long*)r);
        GCHandle gchandle = (GCHandle)intPtr;
        gchandle.Free();
        *(long*)r = (long)0;
    }

    /// <summary>
    /// Each call allocates one new handle and overwrites whatever the slot held, so a record should
    /// pass through here once per FreeCubicParabolaPart.
    /// </summary>
    internal unsafe static FoundationSuperpositionCubicPartHolder* InitCubicParabolaPart(FoundationSuperpositionCubicPartHolder* r, FoundationDesignSuperpositionCubicParabolaPartResult v)
    {
        IntPtr intPtr = (IntPtr)GCHandle.Alloc(v);
        *(long*)r = (long)intPtr.ToPointer();
        return r;
    }

    /// <summary>
    /// Gives a wrapper a handle whose target is null. Until SetCurvePart or AssignCurvePartResult
    /// supplies an object, GetCurvePart returns null, and any property accessor reading through
    /// this wrapper throws NullReferenceException.
    /// </summary>
    internal unsafe static FoundationDesignSuperpositionCurvePartResultWrapper* InitCurvePartWrapper(FoundationDesignSuperpositionCurvePartResultWrapper* r)
    {
        IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
        *(long*)r = (long)intPtr.ToPointer();
        return r;
    }

    /// <summary>
    /// Default construction leaves a result empty: its slot holds zero and no wrapper exists, which
    /// DestroyCurvePartResult treats as nothing to release. The property accessors read the slot as
    /// a wrapper address, so they need a result that received a wrapper from the copy constructor
    /// or by a move.
    /// </summary>
    internal unsafe static FoundationDesignSuperpositionCurvePartResult* ConstructCurvePartResult(FoundationDesignSuperpositionCurvePartResult* r)
    {
        *(long*)r = (long)0;
        return r;
    }

    /// <summary>
    /// Copy constructor. It allocates a new eight-byte wrapper, gives it a fresh handle with a null
    /// target and stores the wrapper address in r. Then it sets that handle's target to the object
    /// behind rhs's wrapper. r and rhs end up with separate wrappers and handles but the same
    /// target, so each can later be destroyed on its own.
    /// </summary>
    [SpecialName]
    internal unsafe static FoundationDesignSuperpositionCurvePartResult* ConstructCurvePartResult(FoundationDesignSuperpositionCurvePartResult* r, FoundationDesignSuperpositionCurvePartResult* rhs)
    {
        // Eight bytes is exactly one 64-bit slot, the width of the stored handle value. The
        // matching delete in the finally block and in DestroyCurvePartResult passes the same size.
        FoundationDesignSuperpositionCurvePartResultWrapper* wrapper = (FoundationDesignSuperpositionCurvePartResultWrapper*)Module1.@new((ulong)8);
        // constructed turns true only when the allocation block finishes. The finally block uses it to
        // tell normal exit from an exception.
        bool constructed = false;
        FoundationDesignSuperpositionCurvePartResultWrapper* result;
        try
        {
            // A handle is created only when the block is non-null; otherwise result is set to null
            // without touching memory.
            if (wrapper != null)
            {
                // If GCHandle.Alloc throws here, constructed never becomes true and the finally
                // block returns the eight-byte block, so a failed handle allocation does not also
                // leave native memory behind.
                IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
                *(long*)wrapper = (long)intPtr.ToPointer();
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
                // Runs only when an exception left the try block. The block is released once and
                // the exception keeps propagating to the caller.
                Module1.delete((void*)wrapper, (ulong)8);
            }
        }
        *(long*)r = (long)result;
        // rhs's first slot is taken as its wrapper address and read as a curve-part handle. rhs
        // must therefore hold a wrapper, because a zero slot would itself be dereferenced.
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.ReadCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)rhs));
        // result is the wrapper just allocated, and its first slot holds the new null-target handle.
        IntPtr handlePtr = new IntPtr(*(long*)result);
        GCHandle gchandle = (GCHandle)handlePtr;
        // Only the target is shared with rhs; the handle is new. Destroying one copy frees only
        // its own handle and wrapper and leaves the other copy readable.
        gchandle.Target = loadSuperpositionCurvePartResult;
        return r;
    }

    /// <summary>
    /// Move construction takes over rhs's wrapper pointer and zeroes rhs, so exactly one result
    /// owns the wrapper. Example: if rhs holds wrapper W, afterwards r holds W and rhs holds 0.
    /// Destroying rhs then frees nothing, and no handle is allocated or freed.
    /// </summary>
    internal unsafe static FoundationDesignSuperpositionCurvePartResult* MoveConstructCurvePartResult(FoundationDesignSuperpositionCurvePartResult* r, FoundationDesignSuperpositionCurvePartResult* rhs)
    {
        *(long*)r = *(long*)rhs;
        *(long*)rhs = (long)0;
        return r;
    }

    /// <summary>
    /// Destroying a result frees the wrapper's handle and then the wrapper itself. A result in the
    /// default zero state holds nothing and is left as it is.
    /// </summary>
    internal unsafe static void DestroyCurvePartResult(FoundationDesignSuperpositionCurvePartResult* r)
    {
        // The slot is read once into a local, so the zero test and both releases act on the same
        // address.
        long wrapper = *(long*)r;
        if (wrapper != 0)
        {
            // The handle must be freed before the wrapper is deleted. FreeCurvePart reads and then
            // zeroes the wrapper's slot, which would touch released memory if the order were
            // reversed.
            Module1.FreeCurvePart((LoadSuperpositionCurvePartHandle*)wrapper);
            Module1.delete((void*)wrapper, (ulong)8);
            *(long*)r = (long)0;
        }
    }

    /// <summary>
    /// Copy assignment keeps r's own wrapper and handle and only retargets that handle to rhs's
    /// object, so nothing is allocated and r's slot value stays the same. Both slots are
    /// dereferenced, so r and rhs must each hold a wrapper at the time of the call.
    /// </summary>
    internal unsafe static FoundationDesignSuperpositionCurvePartResult* AssignCurvePartResult(FoundationDesignSuperpositionCurvePartResult* r, FoundationDesignSuperpositionCurvePartResult* rhs)
    {
        long rhsWrapper = *(long*)rhs;
        LoadSuperpositionCurvePartHandle* ptr = (LoadSuperpositionCurvePartHandle*)(*(long*)r);
        // The source object is read before r's handle is touched, so assigning a result to itself
        // leaves its target as it was.
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.ReadCurvePart((LoadSuperpositionCurvePartHandle*)rhsWrapper);
        IntPtr intPtr = new IntPtr(*(long*)ptr);
        GCHandle gchandle = (GCHandle)intPtr;
        gchandle.Target = loadSuperpositionCurvePartResult;
        return r;
    }

    /// <summary>
    /// Move assignment copies rhs's wrapper pointer into r and zeroes rhs. Afterwards r refers to
    /// rhs's former wrapper, and rhs is in the same empty zero state as a default-constructed
    /// result.
    /// </summary>
    internal unsafe static FoundationDesignSuperpositionCurvePartResult* MoveAssignCurvePartResult(FoundationDesignSuperpositionCurvePartResult* r, FoundationDesignSuperpositionCurvePartResult* rhs)
    {
        *(long*)r = *(long*)rhs;
        *(long*)rhs = (long)0;
        return r;
    }

    /// <summary>
    /// Every accessor below follows the same two hops. The result's slot gives the wrapper address,
    /// which is read as a curve-part handle, and GetCurvePart turns that handle back into the
    /// object. A result with no wrapper, or with a null target, cannot be read this way.
    /// </summary>
    internal unsafe static int GetCurveNumber(FoundationDesignSuperpositionCurvePartResult* r)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        return loadSuperpositionCurvePartResult.CurveNumber;
    }

    /// <summary>
    /// Nothing is written into the native record, whose slot only holds the wrapper address. The
    /// value is assigned to the CurveNumber property of the object read from the handle.
    /// </summary>
    internal unsafe static void SetCurveNumber(FoundationDesignSuperpositionCurvePartResult* r, int curveNumber)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        loadSuperpositionCurvePartResult.CurveNumber = curveNumber;
    }

    /// <summary>
    /// The CurveType value is returned exactly as the object holds it; no mapping between
    /// representations happens here.
    /// </summary>
    internal unsafe static CurveType GetCurveType(FoundationDesignSuperpositionCurvePartResult* r)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        return loadSuperpositionCurvePartResult.CurveType;
    }

    /// <summary>
    /// The start point has an id and X, Y and Z coordinates, each with its own getter and setter.
    /// Every call repeats the full handle lookup, so setting all four costs four lookups.
    /// </summary>
    internal unsafe static int GetStartPointId(FoundationDesignSuperpositionCurvePartResult* r)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        return loadSuperpositionCurvePartResult.StartPointId;
    }

    internal unsafe static void SetStartPointId(FoundationDesignSuperpositionCurvePartResult* r, int pointId)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        loadSuperpositionCurvePartResult.StartPointId = pointId;
    }

    internal unsafe static double GetStartPointX(FoundationDesignSuperpositionCurvePartResult* r)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        return loadSuperpositionCurvePartResult.StartPointX;
    }

    /// <summary>
    /// The double is stored as given. There is no range check or unit conversion, so NaN or
    /// infinity passes straight through to the object.
    /// </summary>
    internal unsafe static void SetStartPointX(FoundationDesignSuperpositionCurvePartResult* r, double pointX)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        loadSuperpositionCurvePartResult.StartPointX = pointX;
    }

    internal unsafe static double GetStartPointY(FoundationDesignSuperpositionCurvePartResult* r)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        return loadSuperpositionCurvePartResult.StartPointY;
    }

    internal unsafe static void SetStartPointY(FoundationDesignSuperpositionCurvePartResult* r, double pointY)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        loadSuperpositionCurvePartResult.StartPointY = pointY;
    }

    internal unsafe static double GetStartPointZ(FoundationDesignSuperpositionCurvePartResult* r)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        return loadSuperpositionCurvePartResult.StartPointZ;
    }

    internal unsafe static void SetStartPointZ(FoundationDesignSuperpositionCurvePartResult* r, double pointZ)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        loadSuperpositionCurvePartResult.StartPointZ = pointZ;
    }

    /// <summary>
    /// The end-point accessors mirror the start-point ones, property for property, with the same
    /// lookup and the same lack of checks.
    /// </summary>
    internal unsafe static int GetEndPointId(FoundationDesignSuperpositionCurvePartResult* r)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        return loadSuperpositionCurvePartResult.EndPointId;
    }

    internal unsafe static void SetEndPointId(FoundationDesignSuperpositionCurvePartResult* r, int pointId)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        loadSuperpositionCurvePartResult.EndPointId = pointId;
    }

    internal unsafe static double GetEndPointX(FoundationDesignSuperpositionCurvePartResult* r)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        return loadSuperpositionCurvePartResult.EndPointX;
    }

    internal unsafe static void SetEndPointX(FoundationDesignSuperpositionCurvePartResult* r, double pointX)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        loadSuperpositionCurvePartResult.EndPointX = pointX;
    }

    internal unsafe static double GetEndPointY(FoundationDesignSuperpositionCurvePartResult* r)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        return loadSuperpositionCurvePartResult.EndPointY;
    }

    internal unsafe static void SetEndPointY(FoundationDesignSuperpositionCurvePartResult* r, double pointY)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        loadSuperpositionCurvePartResult.EndPointY = pointY;
    }

    internal unsafe static double GetEndPointZ(FoundationDesignSuperpositionCurvePartResult* r)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        return loadSuperpositionCurvePartResult.EndPointZ;
    }

    internal unsafe static void SetEndPointZ(FoundationDesignSuperpositionCurvePartResult* r, double pointZ)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        loadSuperpositionCurvePartResult.EndPointZ = pointZ;
    }

    /// <summary>
    /// The superposition number is an int passed through unchanged. Zero or negative values are not
    /// rejected here.
    /// </summary>
    internal unsafe static int GetLoadSuperpositionNumber(FoundationDesignSuperpositionCurvePartResult* r)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        return loadSuperpositionCurvePartResult.LoadSuperpositionNumber;
    }

    internal unsafe static void SetLoadSuperpositionNumber(FoundationDesignSuperpositionCurvePartResult* r, int loadSuperpositionNumber)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        loadSuperpositionCurvePartResult.LoadSuperpositionNumber = loadSuperpositionNumber;
    }

    /// <summary>
    /// The SupportType value is read from the object's CurveSupportType property through the same
    /// wrapper lookup.
    /// </summary>
    internal unsafe static SupportType GetCurveSupportType(FoundationDesignSuperpositionCurvePartResult* r)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        return loadSuperpositionCurvePartResult.CurveSupportType;
    }

    internal unsafe static void SetCurveSupportType(FoundationDesignSuperpositionCurvePartResult* r, SupportType supportType)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        loadSuperpositionCurvePartResult.CurveSupportType = supportType;
    }

    /// <summary>
    /// The native string is converted by ToManagedString before assignment, so the object ends up
    /// holding a managed string instead of a pointer into native memory.
    /// </summary>
    internal unsafe static void SetLoadSuperpositionDescription(FoundationDesignSuperpositionCurvePartResult* r, NativeString* description)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        string text = Module1.ToManagedString(description);
        loadSuperpositionCurvePartResult.LoadSuperpositionDescription = text;
    }

    /// <summary>
    /// CombinationCriterion is an enum passed through without validation, so any underlying value,
    /// even one outside the declared members, is returned as stored.
    /// </summary>
    internal unsafe static CombinationCriterion GetCombinationCriterion(FoundationDesignSuperpositionCurvePartResult* r)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        return loadSuperpositionCurvePartResult.CombinationCriterion;
    }

    /// <summary>
    /// C# enum assignment does not check membership, so whatever criterion value arrives is written
    /// to the object unchanged.
    /// </summary>
    internal unsafe static void SetCombinationCriterion(FoundationDesignSuperpositionCurvePartResult* r, CombinationCriterion criterion)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        loadSuperpositionCurvePartResult.CombinationCriterion = criterion;
    }

    /// <summary>
    /// Same pattern for LeadingResultCriterion: a plain read of the property from the object behind
    /// the wrapper's handle.
    /// </summary>
    internal unsafe static LeadingResultCriterion GetLeadingResultCriterion(FoundationDesignSuperpositionCurvePartResult* r)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        return loadSuperpositionCurvePartResult.LeadingResultCriterion;
    }

    internal unsafe static void SetLeadingResultCriterion(FoundationDesignSuperpositionCurvePartResult* r, LeadingResultCriterion criterion)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        loadSuperpositionCurvePartResult.LeadingResultCriterion = criterion;
    }

    /// <summary>
    /// PartNumber starts the Part-prefixed group. Each property in it has a getter and setter built
    /// on the same wrapper lookup.
    /// </summary>
    internal unsafe static int GetPartNumber(FoundationDesignSuperpositionCurvePartResult* r)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        return loadSuperpositionCurvePartResult.PartNumber;
    }

    internal unsafe static void SetPartNumber(FoundationDesignSuperpositionCurvePartResult* r, int partNumber)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        loadSuperpositionCurvePartResult.PartNumber = partNumber;
    }

    /// <summary>
    /// PartXStartPosition and PartXEndPosition are independent properties. Nothing here keeps them
    /// ordered, so a start value greater than the end value is stored without complaint.
    /// </summary>
    internal unsafe static double GetPartXStartPosition(FoundationDesignSuperpositionCurvePartResult* r)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        return loadSuperpositionCurvePartResult.PartXStartPosition;
    }

    internal unsafe static void SetPartXStartPosition(FoundationDesignSuperpositionCurvePartResult* r, double position)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        loadSuperpositionCurvePartResult.PartXStartPosition = position;
    }

    /// <summary>
    /// The PartAxStart, PartAyStart and PartAzStart accessors each read or write one double on the
    /// object, with no conversion.
    /// </summary>
    internal unsafe static double GetPartAxStart(FoundationDesignSuperpositionCurvePartResult* r)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        return loadSuperpositionCurvePartResult.PartAxStart;
    }

    internal unsafe static void SetPartAxStart(FoundationDesignSuperpositionCurvePartResult* r, double ax)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        loadSuperpositionCurvePartResult.PartAxStart = ax;
    }

    internal unsafe static double GetPartAyStart(FoundationDesignSuperpositionCurvePartResult* r)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        return loadSuperpositionCurvePartResult.PartAyStart;
    }

    internal unsafe static void SetPartAyStart(FoundationDesignSuperpositionCurvePartResult* r, double ay)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        loadSuperpositionCurvePartResult.PartAyStart = ay;
    }

    internal unsafe static double GetPartAzStart(FoundationDesignSuperpositionCurvePartResult* r)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        return loadSuperpositionCurvePartResult.PartAzStart;
    }

    internal unsafe static void SetPartAzStart(FoundationDesignSuperpositionCurvePartResult* r, double az)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        loadSuperpositionCurvePartResult.PartAzStart = az;
    }

    /// <summary>
    /// The PartMxStart, PartMyStart and PartMzStart accessors follow the same shape as the PartA
    /// accessors just above.
    /// </summary>
    internal unsafe static double GetPartMxStart(FoundationDesignSuperpositionCurvePartResult* r)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        return loadSuperpositionCurvePartResult.PartMxStart;
    }

    internal unsafe static void SetPartMxStart(FoundationDesignSuperpositionCurvePartResult* r, double mx)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        loadSuperpositionCurvePartResult.PartMxStart = mx;
    }

    internal unsafe static double GetPartMyStart(FoundationDesignSuperpositionCurvePartResult* r)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        return loadSuperpositionCurvePartResult.PartMyStart;
    }

    internal unsafe static void SetPartMyStart(FoundationDesignSuperpositionCurvePartResult* r, double my)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        loadSuperpositionCurvePartResult.PartMyStart = my;
    }

    internal unsafe static double GetPartMzStart(FoundationDesignSuperpositionCurvePartResult* r)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        return loadSuperpositionCurvePartResult.PartMzStart;
    }

    internal unsafe static void SetPartMzStart(FoundationDesignSuperpositionCurvePartResult* r, double mz)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        loadSuperpositionCurvePartResult.PartMzStart = mz;
    }

    /// <summary>
    /// The PartD-prefixed start accessors repeat the PartA and PartM pattern, each as its own
    /// property, with the same lookup and no checks.
    /// </summary>
    internal unsafe static double GetPartDAxStart(FoundationDesignSuperpositionCurvePartResult* r)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        return loadSuperpositionCurvePartResult.PartDAxStart;
    }

    internal unsafe static void SetPartDAxStart(FoundationDesignSuperpositionCurvePartResult* r, double ax)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        loadSuperpositionCurvePartResult.PartDAxStart = ax;
    }

    internal unsafe static double GetPartDAyStart(FoundationDesignSuperpositionCurvePartResult* r)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        return loadSuperpositionCurvePartResult.PartDAyStart;
    }

    internal unsafe static void SetPartDAyStart(FoundationDesignSuperpositionCurvePartResult* r, double ay)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        loadSuperpositionCurvePartResult.PartDAyStart = ay;
    }

    internal unsafe static double GetPartDAzStart(FoundationDesignSuperpositionCurvePartResult* r)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        return loadSuperpositionCurvePartResult.PartDAzStart;
    }

    internal unsafe static void SetPartDAzStart(FoundationDesignSuperpositionCurvePartResult* r, double az)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        loadSuperpositionCurvePartResult.PartDAzStart = az;
    }

    internal unsafe static double GetPartDMxStart(FoundationDesignSuperpositionCurvePartResult* r)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        return loadSuperpositionCurvePartResult.PartDMxStart;
    }

    internal unsafe static void SetPartDMxStart(FoundationDesignSuperpositionCurvePartResult* r, double mx)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        loadSuperpositionCurvePartResult.PartDMxStart = mx;
    }

    internal unsafe static double GetPartDMyStart(FoundationDesignSuperpositionCurvePartResult* r)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        return loadSuperpositionCurvePartResult.PartDMyStart;
    }

    internal unsafe static void SetPartDMyStart(FoundationDesignSuperpositionCurvePartResult* r, double my)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        loadSuperpositionCurvePartResult.PartDMyStart = my;
    }

    internal unsafe static double GetPartDMzStart(FoundationDesignSuperpositionCurvePartResult* r)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        return loadSuperpositionCurvePartResult.PartDMzStart;
    }

    internal unsafe static void SetPartDMzStart(FoundationDesignSuperpositionCurvePartResult* r, double mz)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        loadSuperpositionCurvePartResult.PartDMzStart = mz;
    }

    /// <summary>
    /// The end-side accessors from here on mirror the start-side group, property for property,
    /// starting with PartXEndPosition.
    /// </summary>
    internal unsafe static double GetPartXEndPosition(FoundationDesignSuperpositionCurvePartResult* r)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        return loadSuperpositionCurvePartResult.PartXEndPosition;
    }

    internal unsafe static void SetPartXEndPosition(FoundationDesignSuperpositionCurvePartResult* r, double position)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        loadSuperpositionCurvePartResult.PartXEndPosition = position;
    }

    internal unsafe static double GetPartAxEnd(FoundationDesignSuperpositionCurvePartResult* r)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        return loadSuperpositionCurvePartResult.PartAxEnd;
    }

    internal unsafe static void SetPartAxEnd(FoundationDesignSuperpositionCurvePartResult* r, double ax)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        loadSuperpositionCurvePartResult.PartAxEnd = ax;
    }

    internal unsafe static double GetPartAyEnd(FoundationDesignSuperpositionCurvePartResult* r)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        return loadSuperpositionCurvePartResult.PartAyEnd;
    }

    internal unsafe static void SetPartAyEnd(FoundationDesignSuperpositionCurvePartResult* r, double ay)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        loadSuperpositionCurvePartResult.PartAyEnd = ay;
    }

    internal unsafe static double GetPartAzEnd(FoundationDesignSuperpositionCurvePartResult* r)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        return loadSuperpositionCurvePartResult.PartAzEnd;
    }

    internal unsafe static void SetPartAzEnd(FoundationDesignSuperpositionCurvePartResult* r, double az)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        loadSuperpositionCurvePartResult.PartAzEnd = az;
    }

    internal unsafe static double GetPartMxEnd(FoundationDesignSuperpositionCurvePartResult* r)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        return loadSuperpositionCurvePartResult.PartMxEnd;
    }

    internal unsafe static void SetPartMxEnd(FoundationDesignSuperpositionCurvePartResult* r, double mx)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        loadSuperpositionCurvePartResult.PartMxEnd = mx;
    }

    internal unsafe static double GetPartMyEnd(FoundationDesignSuperpositionCurvePartResult* r)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        return loadSuperpositionCurvePartResult.PartMyEnd;
    }

    internal unsafe static void SetPartMyEnd(FoundationDesignSuperpositionCurvePartResult* r, double my)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        loadSuperpositionCurvePartResult.PartMyEnd = my;
    }

    internal unsafe static double GetPartMzEnd(FoundationDesignSuperpositionCurvePartResult* r)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        return loadSuperpositionCurvePartResult.PartMzEnd;
    }

    internal unsafe static void SetPartMzEnd(FoundationDesignSuperpositionCurvePartResult* r, double mz)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        loadSuperpositionCurvePartResult.PartMzEnd = mz;
    }

    /// <summary>
    /// The PartD end accessors close the group and follow the same lookup as every other accessor
    /// in it.
    /// </summary>
    internal unsafe static double GetPartDAxEnd(FoundationDesignSuperpositionCurvePartResult* r)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        return loadSuperpositionCurvePartResult.PartDAxEnd;
    }

    internal unsafe static void SetPartDAxEnd(FoundationDesignSuperpositionCurvePartResult* r, double ax)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        loadSuperpositionCurvePartResult.PartDAxEnd = ax;
    }

    internal unsafe static double GetPartDAyEnd(FoundationDesignSuperpositionCurvePartResult* r)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        return loadSuperpositionCurvePartResult.PartDAyEnd;
    }

    internal unsafe static void SetPartDAyEnd(FoundationDesignSuperpositionCurvePartResult* r, double ay)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        loadSuperpositionCurvePartResult.PartDAyEnd = ay;
    }

    internal unsafe static double GetPartDAzEnd(FoundationDesignSuperpositionCurvePartResult* r)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        return loadSuperpositionCurvePartResult.PartDAzEnd;
    }

    internal unsafe static void SetPartDAzEnd(FoundationDesignSuperpositionCurvePartResult* r, double az)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        loadSuperpositionCurvePartResult.PartDAzEnd = az;
    }

    internal unsafe static double GetPartDMxEnd(FoundationDesignSuperpositionCurvePartResult* r)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        return loadSuperpositionCurvePartResult.PartDMxEnd;
    }

    internal unsafe static void SetPartDMxEnd(FoundationDesignSuperpositionCurvePartResult* r, double mx)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        loadSuperpositionCurvePartResult.PartDMxEnd = mx;
    }

    internal unsafe static double GetPartDMyEnd(FoundationDesignSuperpositionCurvePartResult* r)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        return loadSuperpositionCurvePartResult.PartDMyEnd;
    }

    internal unsafe static void SetPartDMyEnd(FoundationDesignSuperpositionCurvePartResult* r, double my)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        loadSuperpositionCurvePartResult.PartDMyEnd = my;
    }

    internal unsafe static double GetPartDMzEnd(FoundationDesignSuperpositionCurvePartResult* r)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        return loadSuperpositionCurvePartResult.PartDMzEnd;
    }

    internal unsafe static void SetPartDMzEnd(FoundationDesignSuperpositionCurvePartResult* r, double mz)
    {
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.GetCurvePart((LoadSuperpositionCurvePartHandle*)(*(long*)r));
        loadSuperpositionCurvePartResult.PartDMzEnd = mz;
    }

    /// <summary>
    /// Every property accessor above goes through this lookup. It returns whatever the handle
    /// targets, including null for a wrapper created with a null target.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static LoadSuperpositionCurvePartResult GetCurvePart(LoadSuperpositionCurvePartHandle* r)
    {
        IntPtr intPtr = new IntPtr(*(long*)r);
        GCHandle gchandle = (GCHandle)intPtr;
        return (LoadSuperpositionCurvePartResult)gchandle.Target;
    }

    /// <summary>
    /// Two-handle overload: copies r's target into s's existing handle, reading through
    /// ReadCurvePart. The other SetCurvePart overload takes the object directly instead of a source
    /// handle.
    /// </summary>
    internal unsafe static LoadSuperpositionCurvePartHandle* SetCurvePart(LoadSuperpositionCurvePartHandle* s, LoadSuperpositionCurvePartHandle* r)
    {
        IntPtr intPtr;
        LoadSuperpositionCurvePartResult loadSuperpositionCurvePartResult = Module1.ReadCurvePart(r);
        intPtr = new IntPtr(*(long*)s);
        GCHandle gchandle = (GCHandle)intPtr;
        gchandle.Target = loadSuperpositionCurvePartResult;
        return s;
    }

    /// <summary>
    /// Does the same lookup as GetCurvePart. The copy constructor and copy assignment use this one
    /// to read the source side.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static LoadSuperpositionCurvePartResult ReadCurvePart(LoadSuperpositionCurvePartHandle* r)
    {
        IntPtr intPtr = new IntPtr(*(long*)r);
        GCHandle gchandle = (GCHandle)intPtr;
        return (LoadSuperpositionCurvePartResult)gchandle.Target;
    }

    /// <summary>
    /// Turns the elliptical-arc record's slot back into its handle and casts the target. A zero
    /// slot or a wrong target type fails the same way as in the other Get methods.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static FoundationDesignSuperpositionEllipticalArcPartResult GetEllipticalArcPart(FoundationDesignSuperpositionEllipticalArcPartHandle* r)
    {
        IntPtr intPtr = new IntPtr(*(long*)r);
        GCHandle gchandle = (GCHandle)intPtr;
        return (FoundationDesignSuperpositionEllipticalArcPartResult)gchandle.Target;
    }

    /// <summary>
    /// Same body as GetEllipticalArcPart. SetFoundationSuperpositionEllipticalPart reads its source
    /// through this one.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static FoundationDesignSuperpositionEllipticalArcPartResult ReadEllipticalArcPart(FoundationDesignSuperpositionEllipticalArcPartHandle* r)
    {
        IntPtr intPtr = new IntPtr(*(long*)r);
        GCHandle gchandle = (GCHandle)intPtr;
        return (FoundationDesignSuperpositionEllipticalArcPartResult)gchandle.Target;
    }

    /// <summary>
    /// Copies r's elliptical-arc target into s's existing handle and returns s. The source is read
    /// first, so s and r may be the same record.
    /// </summary>
    internal unsafe static FoundationDesignSuperpositionEllipticalArcPartHandle* SetFoundationSuperpositionEllipticalPart(FoundationDesignSuperpositionEllipticalArcPartHandle* s, FoundationDesignSuperpositionEllipticalArcPartHandle* r)
    {
        IntPtr intPtr;
        FoundationDesignSuperpositionEllipticalArcPartResult foundationDesignSuperpositionEllipticalArcPartResult = Module1.ReadEllipticalArcPart(r);
        intPtr = new IntPtr(*(long*)s);
        GCHandle gchandle = (GCHandle)intPtr;
        gchandle.Target = foundationDesignSuperpositionEllipticalArcPartResult;
        return s;
    }

    /// <summary>
    /// Releases the elliptical-arc handle and zeroes the slot. The record then needs
    /// InitEllipticalArcPart again before it can be read.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void FreeEllipticalArcPart(FoundationDesignSuperpositionEllipticalArcPartHandle* r)
    {
        IntPtr intPtr = new IntPtr(*(long*)r);
        GCHandle gchandle = (GCHandle)intPtr;
        gchandle.Free();
        *(long*)r = (long)0;
    }

    /// <summary>
    /// Allocates one Normal handle for v and stores its integer value in the slot. Each call must
    /// be matched by one FreeEllipticalArcPart.
    /// </summary>
    internal unsafe static FoundationDesignSuperpositionEllipticalArcPartHandle* InitEllipticalArcPart(FoundationDesignSuperpositionEllipticalArcPartHandle* r, FoundationDesignSuperpositionEllipticalArcPartResult v)
    {
        IntPtr intPtr = (IntPtr)GCHandle.Alloc(v);
        *(long*)r = (long)intPtr.ToPointer();
        return r;
    }

    /// <summary>
    /// Unlike InitCurvePartWrapper, this handle starts with a point result made by the
    /// parameterless constructor. Right after this call the target is not null, and the record can
    /// be read without an earlier Set.
    /// </summary>
    internal unsafe static FoundationDesignSuperpositionPointResultWrapper* InitPointResultWrapper(FoundationDesignSuperpositionPointResultWrapper* r)
    {
        IntPtr intPtr = (IntPtr)GCHandle.Alloc(new FoundationDesignSuperpositionPointResult());
        *(long*)r = (long)intPtr.ToPointer();
        return r;
    }
}
