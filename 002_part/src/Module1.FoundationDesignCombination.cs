using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using LoadTrans.Core.Clr;
using SolreVex.LoadTransferCore.CurveTypes;
using SolreVex.LoadTransferCore.LoadCaseResults;
using SolreVex.LoadTransferCore.LoadCombinationResults;
using std;
using System.Security;
using FoundationDesignCombinationCurvePartResult = LoadTrans.Core.Clr.FoundationDesignCombinationCurvePartResult;
using LoadCaseFactor = LoadTrans.Core.Clr.LoadCaseFactor;

internal partial class Module1
{
  /// <summary>
  /// Creates a GCHandle that keeps t reachable by the garbage collector and writes the handle's
  /// integer value into the first 8 bytes of r, so native memory can carry the managed arc. r
  /// should not already hold a live handle, because its old value is overwritten, not freed.
  /// Returning r lets the call be used like a constructor.
  /// </summary>
  internal static unsafe EllipticalArcHandle* AllocEllipticalArcHandle(EllipticalArcHandle* r, SolreVex.LoadTransferCore.CurveTypes.EllipticalArc t)
  {
    *(long*) r = (long) (IntPtr) GCHandle.Alloc((object) t);
    return r;
  }

  /// <summary>
  /// Bit 0 of flags chooses between destroy-and-free and destroy-only. With bit 0 clear, the caller
  /// owns the memory, as for arrays or storage it placed itself. The 24 passed to delete must match
  /// the native object's size.
  /// </summary>
  internal static unsafe void* DeleteCircularArcPartResult(LoadTrans.Core.Clr.FoundationDesignCombinationCircularArcPartResult* r, uint flags)
  {
    // The destruct routine runs while the memory is still valid; releasing the memory first would
    // leave it working on freed storage.
    Module1.DestructCircularArcPartResult(r);
    // Any odd flags value, such as 1 or 3, also releases the memory; 0 or 2 only destructs.
    if ((flags & 1) != 0)
      Module1.delete((void*) r, 24UL);
    // The address is returned even after a delete; it is then only a value and must not be
    // dereferenced.
    return (void*) r;
  }

  /// <summary>
  /// Gives a fresh wrapper a live GCHandle whose Target is null, so AssignCurvePartResult can later
  /// retarget it without allocating. Until then an accessor would get null from the handle, and a
  /// property access on it throws NullReferenceException.
  /// </summary>
  internal static unsafe FoundationDesignCombinationCurvePartResultWrapper* InitCurvePartResultWrapper(
    FoundationDesignCombinationCurvePartResultWrapper* r)
  {
    *(long*) r = (long) (IntPtr) GCHandle.Alloc((object) null);
    return r;
  }

  /// <summary>
  /// Treats the wrapper as a CurvePartHandle, which works because both keep the handle in their
  /// first 8 bytes, and points that existing handle at result. No handle is created here, so the
  /// wrapper must already have gone through InitCurvePartResultWrapper.
  /// </summary>
  internal static unsafe void AssignCurvePartResult(
    FoundationDesignCombinationCurvePartResultWrapper* r,
    LoadCombinationCurvePartResult result)
  {
    Module1.SetCurvePartResultTarget((CurvePartHandle*) r, result);
  }

  /// <summary>
  /// Frees the wrapper's GCHandle and zeroes its slot through the CurvePartHandle view. The
  /// wrapper's own memory stays allocated; DestroyCurvePartResult deletes it after calling this.
  /// </summary>
  internal static unsafe void DestroyCurvePartResultWrapper(FoundationDesignCombinationCurvePartResultWrapper* r)
  {
    Module1.FreeCurvePartHandle((CurvePartHandle*) r);
  }

  /// <summary>
  /// Recovers the managed circular-arc result from the handle value at offset 0 of r. The cast
  /// throws InvalidCastException if the Target is of another type, and a null Target comes back as
  /// null.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe SolreVex.LoadTransferCore.LoadCombinationResults.FoundationDesignCombinationCircularArcPartResult GetCircularArcPartResult(CircularArcPartHandle* r)
  {
    return (SolreVex.LoadTransferCore.LoadCombinationResults.FoundationDesignCombinationCircularArcPartResult) ((GCHandle) new IntPtr(*(long*) r)).Target;
  }

  /// <summary>
  /// Same steps as GetCircularArcPartResult; SetCircularArcPartResult reads its source object
  /// through this one.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe SolreVex.LoadTransferCore.LoadCombinationResults.FoundationDesignCombinationCircularArcPartResult ReadCircularArcPartResult(CircularArcPartHandle* r)
  {
    return (SolreVex.LoadTransferCore.LoadCombinationResults.FoundationDesignCombinationCircularArcPartResult) ((GCHandle) new IntPtr(*(long*) r)).Target;
  }

  /// <summary>
  /// Makes s refer to the same managed object as r. Only the Target of the handle already stored in
  /// s changes, so nothing is allocated or freed, and the two slots keep separate handles to one
  /// shared object. Example: after calling it with s and r, a field changed through r's object is
  /// also seen through s.
  /// </summary>
  internal static unsafe CircularArcPartHandle* SetCircularArcPartResult(CircularArcPartHandle* s, CircularArcPartHandle* r)
  {
    SolreVex.LoadTransferCore.LoadCombinationResults.FoundationDesignCombinationCircularArcPartResult target = Module1.ReadCircularArcPartResult(r);
    GCHandle gcHandle = (GCHandle) new IntPtr(*(long*) s);
    gcHandle.Target = target;
    return s;
  }

  /// <summary>
  /// Frees the handle stored in r and writes zero back, so the slot no longer carries a freed
  /// handle value. Each handle from AllocCircularArcHandle needs one such call, or the object it
  /// refers to stays reachable.
  /// </summary>
  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe void FreeCircularArcHandle(CircularArcPartHandle* r)
  {
    ((GCHandle) new IntPtr(*(long*) r)).Free();
    *(long*) r = 0L;
  }

  /// <summary>
  /// Stores a new handle to t in r, in the same way as AllocEllipticalArcHandle.
  /// </summary>
  internal static unsafe CircularArcPartHandle* AllocCircularArcHandle(
    CircularArcPartHandle* r,
    SolreVex.LoadTransferCore.LoadCombinationResults.FoundationDesignCombinationCircularArcPartResult t)
  {
    *(long*) r = (long) (IntPtr) GCHandle.Alloc((object) t);
    return r;
  }

  /// <summary>
  /// Retargets the handle already held in r to t. Unlike AllocCurvePartHandle it creates nothing,
  /// so r must hold an allocated handle; the object it referred to before is simply no longer kept
  /// alive by it.
  /// </summary>
  [DebuggerStepThrough]
  [SecurityCritical]
  internal static unsafe CurvePartHandle* SetCurvePartResultTarget(CurvePartHandle* r, LoadCombinationCurvePartResult t)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(long*) r);
    gcHandle.Target = t;
    return r;
  }

  /// <summary>
  /// Frees the curve-part handle and zeroes the slot; DestroyCurvePartResultWrapper reaches this
  /// through a cast of the wrapper.
  /// </summary>
  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe void FreeCurvePartHandle(CurvePartHandle* r)
  {
    ((GCHandle) new IntPtr(*(long*) r)).Free();
    *(long*) r = 0L;
  }

  /// <summary>
  /// Allocates a new handle to t and writes its value into r's first 8 bytes, overwriting whatever
  /// was there.
  /// </summary>
  internal static unsafe CurvePartHandle* AllocCurvePartHandle(CurvePartHandle* r, LoadCombinationCurvePartResult t)
  {
    *(long*) r = (long) (IntPtr) GCHandle.Alloc((object) t);
    return r;
  }

  /// <summary>
  /// Uses the same destroy / optional-free scheme as the circular-arc variant, with a 24-byte
  /// native object. Bit 0 of flags requests the free.
  /// </summary>
  internal static unsafe void* DeleteCubicParabolaPartResult(
    LoadTrans.Core.Clr.FoundationDesignCombinationCubicParabolaPartResult* r,
    uint flags)
  {
    // Destruction comes before the optional delete for the same reason as in the circular-arc
    // case: the destruct routine still needs the memory.
    Module1.DestructCubicParabolaPartResult(r);
    if ((flags & 1) != 0)
      Module1.delete((void*) r, 24UL);
    // When bit 0 was set, the returned pointer refers to released memory.
    return (void*) r;
  }

  /// <summary>
  /// Casts the Target of r's handle to the cubic-parabola result type; a Target of another type
  /// makes the cast throw.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe SolreVex.LoadTransferCore.LoadCombinationResults.FoundationDesignCombinationCubicParabolaPartResult GetCubicParabolaPartResult(CubicParabolaPartHandle* r)
  {
    return (SolreVex.LoadTransferCore.LoadCombinationResults.FoundationDesignCombinationCubicParabolaPartResult) ((GCHandle) new IntPtr(*(long*) r)).Target;
  }

  /// <summary>
  /// Same body as GetCubicParabolaPartResult; SetCubicParabolaPartResult reads its source through
  /// it.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe SolreVex.LoadTransferCore.LoadCombinationResults.FoundationDesignCombinationCubicParabolaPartResult ReadCubicParabolaPartResult(CubicParabolaPartHandle* r)
  {
    return (SolreVex.LoadTransferCore.LoadCombinationResults.FoundationDesignCombinationCubicParabolaPartResult) ((GCHandle) new IntPtr(*(long*) r)).Target;
  }

  /// <summary>
  /// Points the handle in s at r's cubic-parabola object. The two slots keep distinct handles to
  /// one shared object.
  /// </summary>
  internal static unsafe CubicParabolaPartHandle* SetCubicParabolaPartResult(CubicParabolaPartHandle* s, CubicParabolaPartHandle* r)
  {
    SolreVex.LoadTransferCore.LoadCombinationResults.FoundationDesignCombinationCubicParabolaPartResult target = Module1.ReadCubicParabolaPartResult(r);
    GCHandle gcHandle = (GCHandle) new IntPtr(*(long*) s);
    gcHandle.Target = target;
    return s;
  }

  /// <summary>
  /// Frees and zeroes the cubic-parabola handle slot; each AllocCubicParabolaHandle call needs one
  /// of these.
  /// </summary>
  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe void FreeCubicParabolaHandle(CubicParabolaPartHandle* r)
  {
    ((GCHandle) new IntPtr(*(long*) r)).Free();
    *(long*) r = 0L;
  }

  internal static unsafe CubicParabolaPartHandle* AllocCubicParabolaHandle(
    CubicParabolaPartHandle* r,
    SolreVex.LoadTransferCore.LoadCombinationResults.FoundationDesignCombinationCubicParabolaPartResult t)
  {
    *(long*) r = (long) (IntPtr) GCHandle.Alloc((object) t);
    return r;
  }

  /// <summary>
  /// Default construction: a zero pointer marks an empty result with no heap block and no handle.
  /// DestroyCurvePartResult accepts zero, but the accessors follow the pointer. An empty result
  /// must therefore get a block before any field is read or written.
  /// </summary>
  internal static unsafe FoundationDesignCombinationCurvePartResult* ConstructCurvePartResult(
    FoundationDesignCombinationCurvePartResult* r)
  {
    *(long*) r = 0L;
    return r;
  }

  /// <summary>
  /// Copy constructor: gives r its own 8-byte block with its own GCHandle, then points that handle
  /// at the managed object behind rhs. The object is shared, not cloned, so a setter called through
  /// either result changes what both read. rhs must hold a block, because its pointer is followed
  /// to reach the handle.
  /// </summary>
  [SpecialName]
  internal static unsafe FoundationDesignCombinationCurvePartResult* ConstructCurvePartResult(
    FoundationDesignCombinationCurvePartResult* r,
    FoundationDesignCombinationCurvePartResult* rhs)
  {
    FoundationDesignCombinationCurvePartResultWrapper* allocated = (FoundationDesignCombinationCurvePartResultWrapper*) Module1.@new(8UL);
    // Records whether the block was set up. If GCHandle.Alloc throws, the finally block still sees
    // false and returns the 8 bytes.
    bool constructed = false;
    FoundationDesignCombinationCurvePartResultWrapper* wrapper;
    try
    {
      if (allocated != null)
      {
        *(long*) allocated = (long) (IntPtr) GCHandle.Alloc((object) null);
        wrapper = allocated;
      }
      else
      {
        wrapper = null;
      }
      constructed = true;
    }
    finally
    {
      // Only true when an exception escaped the try, so a successful construction keeps its block.
      if (!constructed)
        Module1.delete((void*) allocated, 8UL);
    }
    *(long*) r = (long) wrapper;
    // r already owns the new block at this point; the source object is reached through rhs's block
    // pointer and the handle stored there.
    LoadCombinationCurvePartResult target = Module1.ReadCurvePartResult((CurvePartHandle*) *(long*) rhs);
    GCHandle gcHandle = (GCHandle) new IntPtr(*(long*) wrapper);
    gcHandle.Target = target;
    return r;
  }

  /// <summary>
  /// Move: r takes over the block pointer of rhs, and rhs is reset to zero, so the block has a
  /// single owner that frees it in DestroyCurvePartResult. The handle and its target are untouched.
  /// Example: r = 0 and rhs = block B give r = B and rhs = 0.
  /// </summary>
  internal static unsafe FoundationDesignCombinationCurvePartResult* MoveAssignCurvePartResult(
    FoundationDesignCombinationCurvePartResult* r,
    FoundationDesignCombinationCurvePartResult* rhs)
  {
    *(long*) r = *(long*) rhs;
    *(long*) rhs = 0L;
    return r;
  }

  /// <summary>
  /// Releases the block and GCHandle created by the copy constructor. An empty or moved-from result
  /// holds zero and frees nothing.
  /// </summary>
  internal static unsafe void DestroyCurvePartResult(
    FoundationDesignCombinationCurvePartResult* r)
  {
    FoundationDesignCombinationCurvePartResultWrapper* wrapper = (FoundationDesignCombinationCurvePartResultWrapper*) *(long*) r;
    if (wrapper != null)
    {
      // The handle is freed before the block because the handle value lives inside the block.
      // Deleting first would lose the handle and keep the managed object alive.
      Module1.DestroyCurvePartResultWrapper(wrapper);
      Module1.delete((void*) wrapper, 8UL);
    }
  }

  /// <summary>
  /// Copy assignment: each result keeps its own block and handle, and r's handle is retargeted to
  /// the object behind rhs. Nothing is allocated, so both r and rhs must hold blocks; afterwards
  /// they share one managed object.
  /// </summary>
  internal static unsafe FoundationDesignCombinationCurvePartResult* AssignCurvePartResultTarget(
    FoundationDesignCombinationCurvePartResult* r,
    FoundationDesignCombinationCurvePartResult* rhs)
  {
    LoadCombinationCurvePartResult target = Module1.ReadCurvePartResult((CurvePartHandle*) *(long*) rhs);
    CurvePartHandle* handlePtr = (CurvePartHandle*) *(long*) r;
    GCHandle gcHandle = (GCHandle) new IntPtr(*(long*) handlePtr);
    gcHandle.Target = target;
    return r;
  }

  /// <summary>
  /// Same transfer as MoveAssignCurvePartResult: r gets the pointer and rhs is zeroed.
  /// </summary>
  internal static unsafe FoundationDesignCombinationCurvePartResult* MoveAssignCurvePartResultPtr(
    FoundationDesignCombinationCurvePartResult* r,
    FoundationDesignCombinationCurvePartResult* rhs)
  {
    *(long*) r = *(long*) rhs;
    *(long*) rhs = 0L;
    return r;
  }

  /// <summary>
  /// Reaches the managed object in two steps: the value in r is the block address, and the first 8
  /// bytes of that block hold the GCHandle. Curve-level fields are read through a cast to
  /// CurvePartResult. The cast throws InvalidCastException for a target of another type. A
  /// never-assigned null target passes the cast, but the property access then throws
  /// NullReferenceException.
  /// </summary>
  internal static unsafe int GetCurveNumber(
    FoundationDesignCombinationCurvePartResult* r)
  {
    return ((CurvePartResult) Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r)).CurveNumber;
  }

  /// <summary>
  /// Writes straight into the shared managed object, so results that still share it see the new
  /// number at once.
  /// </summary>
  internal static unsafe void SetCurveNumber(
    FoundationDesignCombinationCurvePartResult* r,
    int curveNumber)
  {
    ((CurvePartResult) Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r)).CurveNumber = curveNumber;
  }

  /// <summary>
  /// The target is fetched first. The native string is then converted by ToManagedString, and the
  /// resulting string is stored through the CurvePartResult cast.
  /// </summary>
  internal static unsafe void SetCurveName(
    FoundationDesignCombinationCurvePartResult* r,
    NativeString* curveName)
  {
    LoadCombinationCurvePartResult target = Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r);
    string @string = Module1.ToManagedString(curveName);
    ((CurvePartResult) target).CurveName = @string;
  }

  /// <summary>
  /// Same two-step path as GetCurveNumber; the enum value is returned as the managed property holds
  /// it.
  /// </summary>
  internal static unsafe CurveType GetCurveType(
    FoundationDesignCombinationCurvePartResult* r)
  {
    return ((CurvePartResult) Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r)).CurveType;
  }

  /// <summary>
  /// The start point's id and its X, Y and Z coordinates are separate CurvePartResult properties,
  /// each reached through both pointer levels on every call.
  /// </summary>
  internal static unsafe int GetStartPointId(
    FoundationDesignCombinationCurvePartResult* r)
  {
    return ((CurvePartResult) Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r)).StartPointId;
  }

  internal static unsafe void SetStartPointId(
    FoundationDesignCombinationCurvePartResult* r,
    int pointId)
  {
    ((CurvePartResult) Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r)).StartPointId = pointId;
  }

  internal static unsafe double GetStartPointX(
    FoundationDesignCombinationCurvePartResult* r)
  {
    return ((CurvePartResult) Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r)).StartPointX;
  }

  internal static unsafe void SetStartPointX(
    FoundationDesignCombinationCurvePartResult* r,
    double pointX)
  {
    ((CurvePartResult) Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r)).StartPointX = pointX;
  }

  internal static unsafe double GetStartPointY(
    FoundationDesignCombinationCurvePartResult* r)
  {
    return ((CurvePartResult) Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r)).StartPointY;
  }

  internal static unsafe void SetStartPointY(
    FoundationDesignCombinationCurvePartResult* r,
    double pointY)
  {
    ((CurvePartResult) Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r)).StartPointY = pointY;
  }

  internal static unsafe double GetStartPointZ(
    FoundationDesignCombinationCurvePartResult* r)
  {
    return ((CurvePartResult) Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r)).StartPointZ;
  }

  internal static unsafe void SetStartPointZ(
    FoundationDesignCombinationCurvePartResult* r,
    double pointZ)
  {
    ((CurvePartResult) Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r)).StartPointZ = pointZ;
  }

  /// <summary>
  /// The end point accessors mirror the start point ones: one property each for the id and the
  /// three coordinates.
  /// </summary>
  internal static unsafe int GetEndPointId(
    FoundationDesignCombinationCurvePartResult* r)
  {
    return ((CurvePartResult) Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r)).EndPointId;
  }

  internal static unsafe void SetEndPointId(
    FoundationDesignCombinationCurvePartResult* r,
    int pointId)
  {
    ((CurvePartResult) Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r)).EndPointId = pointId;
  }

  internal static unsafe double GetEndPointX(
    FoundationDesignCombinationCurvePartResult* r)
  {
    return ((CurvePartResult) Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r)).EndPointX;
  }

  internal static unsafe void SetEndPointX(
    FoundationDesignCombinationCurvePartResult* r,
    double pointX)
  {
    ((CurvePartResult) Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r)).EndPointX = pointX;
  }

  internal static unsafe double GetEndPointY(
    FoundationDesignCombinationCurvePartResult* r)
  {
    return ((CurvePartResult) Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r)).EndPointY;
  }

  internal static unsafe void SetEndPointY(
    FoundationDesignCombinationCurvePartResult* r,
    double pointY)
  {
    ((CurvePartResult) Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r)).EndPointY = pointY;
  }

  internal static unsafe double GetEndPointZ(
    FoundationDesignCombinationCurvePartResult* r)
  {
    return ((CurvePartResult) Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r)).EndPointZ;
  }

  internal static unsafe void SetEndPointZ(
    FoundationDesignCombinationCurvePartResult* r,
    double pointZ)
  {
    ((CurvePartResult) Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r)).EndPointZ = pointZ;
  }

  /// <summary>
  /// Combination-level fields such as this one belong to LoadCombinationCurvePartResult itself, so
  /// no CurvePartResult cast is made; only a non-null Target is needed.
  /// </summary>
  internal static unsafe int GetLoadCombinationNumber(
    FoundationDesignCombinationCurvePartResult* r)
  {
    return Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).LoadCombinationNumber;
  }

  internal static unsafe void SetLoadCombinationNumber(
    FoundationDesignCombinationCurvePartResult* r,
    int loadCombinationNumber)
  {
    Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).LoadCombinationNumber = loadCombinationNumber;
  }

  /// <summary>
  /// The support type is read through the CurvePartResult cast like the other curve-level fields.
  /// </summary>
  internal static unsafe SupportType GetCurveSupportType(
    FoundationDesignCombinationCurvePartResult* r)
  {
    return ((CurvePartResult) Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r)).CurveSupportType;
  }

  internal static unsafe void SetCurveSupportType(
    FoundationDesignCombinationCurvePartResult* r,
    SupportType supportType)
  {
    ((CurvePartResult) Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r)).CurveSupportType = supportType;
  }

  /// <summary>
  /// Like SetCurveName, converts the native string first and stores the managed result on the
  /// load-combination object.
  /// </summary>
  internal static unsafe void SetLoadCombinationDescription(
    FoundationDesignCombinationCurvePartResult* r,
    NativeString* description)
  {
    LoadCombinationCurvePartResult target = Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r);
    string @string = Module1.ToManagedString(description);
    target.LoadCombinationDescription = @string;
  }

  internal static unsafe CombinationCriterion GetLoadCombinationCriterion(
    FoundationDesignCombinationCurvePartResult* r)
  {
    return Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).LoadCombinationCriterion;
  }

  internal static unsafe void SetLoadCombinationCriterion(
    FoundationDesignCombinationCurvePartResult* r,
    CombinationCriterion criterion)
  {
    Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).LoadCombinationCriterion = criterion;
  }

  /// <summary>
  /// From here on, the part-level values are plain int or double properties of the load-combination
  /// object. They are the part number, the start and end positions, and the A, M, DA and DM
  /// components along x, y and z. Each getter and setter reaches the object anew through both
  /// pointer levels.
  /// </summary>
  internal static unsafe int GetPartNumber(
    FoundationDesignCombinationCurvePartResult* r)
  {
    return Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartNumber;
  }

  internal static unsafe void SetPartNumber(
    FoundationDesignCombinationCurvePartResult* r,
    int partNumber)
  {
    Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartNumber = partNumber;
  }

  /// <summary>
  /// Position where the part starts; PartXEndPosition below holds where it ends.
  /// </summary>
  internal static unsafe double GetPartXStartPosition(
    FoundationDesignCombinationCurvePartResult* r)
  {
    return Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartXStartPosition;
  }

  internal static unsafe void SetPartXStartPosition(
    FoundationDesignCombinationCurvePartResult* r,
    double position)
  {
    Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartXStartPosition = position;
  }

  internal static unsafe double GetPartAxStart(
    FoundationDesignCombinationCurvePartResult* r)
  {
    return Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartAxStart;
  }

  internal static unsafe void SetPartAxStart(
    FoundationDesignCombinationCurvePartResult* r,
    double ax)
  {
    Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartAxStart = ax;
  }

  internal static unsafe double GetPartAyStart(
    FoundationDesignCombinationCurvePartResult* r)
  {
    return Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartAyStart;
  }

  internal static unsafe void SetPartAyStart(
    FoundationDesignCombinationCurvePartResult* r,
    double ay)
  {
    Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartAyStart = ay;
  }

  internal static unsafe double GetPartAzStart(
    FoundationDesignCombinationCurvePartResult* r)
  {
    return Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartAzStart;
  }

  internal static unsafe void SetPartAzStart(
    FoundationDesignCombinationCurvePartResult* r,
    double az)
  {
    Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartAzStart = az;
  }

  internal static unsafe double GetPartMxStart(
    FoundationDesignCombinationCurvePartResult* r)
  {
    return Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartMxStart;
  }

  internal static unsafe void SetPartMxStart(
    FoundationDesignCombinationCurvePartResult* r,
    double mx)
  {
    Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartMxStart = mx;
  }

  internal static unsafe double GetPartMyStart(
    FoundationDesignCombinationCurvePartResult* r)
  {
    return Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartMyStart;
  }

  internal static unsafe void SetPartMyStart(
    FoundationDesignCombinationCurvePartResult* r,
    double my)
  {
    Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartMyStart = my;
  }

  internal static unsafe double GetPartMzStart(
    FoundationDesignCombinationCurvePartResult* r)
  {
    return Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartMzStart;
  }

  internal static unsafe void SetPartMzStart(
    FoundationDesignCombinationCurvePartResult* r,
    double mz)
  {
    Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartMzStart = mz;
  }

  /// <summary>
  /// The DA start values are separate properties from the A start values, so setting one leaves the
  /// other unchanged.
  /// </summary>
  internal static unsafe double GetPartDAxStart(
    FoundationDesignCombinationCurvePartResult* r)
  {
    return Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartDAxStart;
  }

  internal static unsafe void SetPartDAxStart(
    FoundationDesignCombinationCurvePartResult* r,
    double ax)
  {
    Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartDAxStart = ax;
  }

  internal static unsafe double GetPartDAyStart(
    FoundationDesignCombinationCurvePartResult* r)
  {
    return Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartDAyStart;
  }

  internal static unsafe void SetPartDAyStart(
    FoundationDesignCombinationCurvePartResult* r,
    double ay)
  {
    Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartDAyStart = ay;
  }

  internal static unsafe double GetPartDAzStart(
    FoundationDesignCombinationCurvePartResult* r)
  {
    return Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartDAzStart;
  }

  internal static unsafe void SetPartDAzStart(
    FoundationDesignCombinationCurvePartResult* r,
    double az)
  {
    Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartDAzStart = az;
  }

  internal static unsafe double GetPartDMxStart(
    FoundationDesignCombinationCurvePartResult* r)
  {
    return Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartDMxStart;
  }

  internal static unsafe void SetPartDMxStart(
    FoundationDesignCombinationCurvePartResult* r,
    double mx)
  {
    Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartDMxStart = mx;
  }

  internal static unsafe double GetPartDMyStart(
    FoundationDesignCombinationCurvePartResult* r)
  {
    return Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartDMyStart;
  }

  internal static unsafe void SetPartDMyStart(
    FoundationDesignCombinationCurvePartResult* r,
    double my)
  {
    Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartDMyStart = my;
  }

  internal static unsafe double GetPartDMzStart(
    FoundationDesignCombinationCurvePartResult* r)
  {
    return Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartDMzStart;
  }

  internal static unsafe void SetPartDMzStart(
    FoundationDesignCombinationCurvePartResult* r,
    double mz)
  {
    Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartDMzStart = mz;
  }

  /// <summary>
  /// The end-of-part values use the same layout as the start group, one property per component.
  /// </summary>
  internal static unsafe double GetPartXEndPosition(
    FoundationDesignCombinationCurvePartResult* r)
  {
    return Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartXEndPosition;
  }

  internal static unsafe void SetPartXEndPosition(
    FoundationDesignCombinationCurvePartResult* r,
    double position)
  {
    Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartXEndPosition = position;
  }

  internal static unsafe double GetPartAxEnd(
    FoundationDesignCombinationCurvePartResult* r)
  {
    return Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartAxEnd;
  }

  internal static unsafe void SetPartAxEnd(
    FoundationDesignCombinationCurvePartResult* r,
    double ax)
  {
    Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartAxEnd = ax;
  }

  internal static unsafe double GetPartAyEnd(
    FoundationDesignCombinationCurvePartResult* r)
  {
    return Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartAyEnd;
  }

  internal static unsafe void SetPartAyEnd(
    FoundationDesignCombinationCurvePartResult* r,
    double ay)
  {
    Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartAyEnd = ay;
  }

  internal static unsafe double GetPartAzEnd(
    FoundationDesignCombinationCurvePartResult* r)
  {
    return Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartAzEnd;
  }

  internal static unsafe void SetPartAzEnd(
    FoundationDesignCombinationCurvePartResult* r,
    double az)
  {
    Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartAzEnd = az;
  }

  internal static unsafe double GetPartMxEnd(
    FoundationDesignCombinationCurvePartResult* r)
  {
    return Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartMxEnd;
  }

  internal static unsafe void SetPartMxEnd(
    FoundationDesignCombinationCurvePartResult* r,
    double mx)
  {
    Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartMxEnd = mx;
  }

  internal static unsafe double GetPartMyEnd(
    FoundationDesignCombinationCurvePartResult* r)
  {
    return Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartMyEnd;
  }

  internal static unsafe void SetPartMyEnd(
    FoundationDesignCombinationCurvePartResult* r,
    double my)
  {
    Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartMyEnd = my;
  }

  internal static unsafe double GetPartMzEnd(
    FoundationDesignCombinationCurvePartResult* r)
  {
    return Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartMzEnd;
  }

  internal static unsafe void SetPartMzEnd(
    FoundationDesignCombinationCurvePartResult* r,
    double mz)
  {
    Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartMzEnd = mz;
  }

  internal static unsafe double GetPartDAxEnd(
    FoundationDesignCombinationCurvePartResult* r)
  {
    return Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartDAxEnd;
  }

  internal static unsafe void SetPartDAxEnd(
    FoundationDesignCombinationCurvePartResult* r,
    double ax)
  {
    Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartDAxEnd = ax;
  }

  internal static unsafe double GetPartDAyEnd(
    FoundationDesignCombinationCurvePartResult* r)
  {
    return Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartDAyEnd;
  }

  internal static unsafe void SetPartDAyEnd(
    FoundationDesignCombinationCurvePartResult* r,
    double ay)
  {
    Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartDAyEnd = ay;
  }

  internal static unsafe double GetPartDAzEnd(
    FoundationDesignCombinationCurvePartResult* r)
  {
    return Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartDAzEnd;
  }

  internal static unsafe void SetPartDAzEnd(
    FoundationDesignCombinationCurvePartResult* r,
    double az)
  {
    Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartDAzEnd = az;
  }

  internal static unsafe double GetPartDMxEnd(
    FoundationDesignCombinationCurvePartResult* r)
  {
    return Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartDMxEnd;
  }

  internal static unsafe void SetPartDMxEnd(
    FoundationDesignCombinationCurvePartResult* r,
    double mx)
  {
    Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartDMxEnd = mx;
  }

  internal static unsafe double GetPartDMyEnd(
    FoundationDesignCombinationCurvePartResult* r)
  {
    return Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartDMyEnd;
  }

  internal static unsafe void SetPartDMyEnd(
    FoundationDesignCombinationCurvePartResult* r,
    double my)
  {
    Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartDMyEnd = my;
  }

  internal static unsafe double GetPartDMzEnd(
    FoundationDesignCombinationCurvePartResult* r)
  {
    return Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartDMzEnd;
  }

  /// <summary>
  /// Like every accessor here, this follows r's block pointer, so calling it on an empty or
  /// moved-from result is not possible.
  /// </summary>
  internal static unsafe void SetPartDMzEnd(
    FoundationDesignCombinationCurvePartResult* r,
    double mz)
  {
    Module1.GetCurvePartResultTarget((CurvePartHandle*) *(long*) r).PartDMzEnd = mz;
  }

  /// <summary>
  /// Reads the first 8 bytes of the vector as the address of its first element, which places the
  /// vector's begin pointer at offset 0.
  /// </summary>
  internal static unsafe LoadCaseFactor* GetVectorFirst(LoadCaseFactorVector* r)
  {
    return (LoadCaseFactor*) *(long*) r;
  }

  /// <summary>
  /// Appends through AppendLoadCaseFactor and adds no checks of its own.
  /// </summary>
  internal static unsafe void AddLoadCaseFactor(
    LoadCaseFactorVector* r,
    LoadCaseFactor* _Val)
  {
    Module1.AppendLoadCaseFactor(r, _Val);
  }

  /// <summary>
  /// Hands the vector to ReleaseLoadCaseFactors.
  /// </summary>
  internal static unsafe void ClearLoadCaseFactors(LoadCaseFactorVector* r)
  {
    Module1.ReleaseLoadCaseFactors(r);
  }

  /// <summary>
  /// Returns the managed LoadCaseFactor that r's handle refers to. This type is not the native
  /// LoadCaseFactor used by the vector helpers, which the using alias maps to LoadTrans.Core.Clr.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe SolreVex.LoadTransferCore.DatabaseRepresentation.LoadCaseFactor GetLoadCaseFactor(LoadCaseFactorHandle* r)
  {
    return (SolreVex.LoadTransferCore.DatabaseRepresentation.LoadCaseFactor) ((GCHandle) new IntPtr(*(long*) r)).Target;
  }

  /// <summary>
  /// Retargets r's existing handle to t; r must already hold an allocated handle.
  /// </summary>
  [DebuggerStepThrough]
  [SecurityCritical]
  internal static unsafe LoadCaseFactorHandle* SetLoadCaseFactor(
    LoadCaseFactorHandle* r,
    SolreVex.LoadTransferCore.DatabaseRepresentation.LoadCaseFactor t)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(long*) r);
    gcHandle.Target = t;
    return r;
  }

  /// <summary>
  /// Every curve-part accessor calls this to get from the handle to the managed object; a null
  /// Target comes back as null.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe LoadCombinationCurvePartResult GetCurvePartResultTarget(CurvePartHandle* r)
  {
    return (LoadCombinationCurvePartResult) ((GCHandle) new IntPtr(*(long*) r)).Target;
  }

  /// <summary>
  /// Same retargeting as SetCircularArcPartResult, applied to curve-part handles.
  /// </summary>
  internal static unsafe CurvePartHandle* SetCurvePartResult(CurvePartHandle* s, CurvePartHandle* r)
  {
    LoadCombinationCurvePartResult target = Module1.ReadCurvePartResult(r);
    GCHandle gcHandle = (GCHandle) new IntPtr(*(long*) s);
    gcHandle.Target = target;
    return s;
  }

  /// <summary>
  /// Reinterprets the vector's address as its allocator base. The base is taken to start at offset
  /// 0, so the pointer is not adjusted.
  /// </summary>
  internal static unsafe AllocatorBase* GetVectorBase(LoadCaseFactorVector* r)
  {
    return (AllocatorBase*) r;
  }

  internal static unsafe void ResizeLoadCaseFactors(
    LoadCaseFactorVector* r,
    LoadCaseFactor* A_0,
    LoadCaseFactor* A_1)
  {
  }

  /// <summary>
  /// Same body as GetCurvePartResultTarget. The copy constructor, copy assignment and
  /// SetCurvePartResult read their source object through it.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe LoadCombinationCurvePartResult ReadCurvePartResult(CurvePartHandle* r)
  {
    return (LoadCombinationCurvePartResult) ((GCHandle) new IntPtr(*(long*) r)).Target;
  }

  /// <summary>
  /// Like GetVectorBase, returns the same address typed as AllocatorBase.
  /// </summary>
  internal static unsafe AllocatorBase* GetListBase(ContainerProxy* r)
  {
    return (AllocatorBase*) r;
  }

  /// <summary>
  /// Returns its argument unchanged.
  /// </summary>
  internal static unsafe LoadCaseFactor* ForwardLoadCaseFactor(LoadCaseFactor* _Arg)
  {
    return _Arg;
  }

  /// <summary>
  /// Returns its argument unchanged.
  /// </summary>
  internal static unsafe LoadCaseFactor* PassLoadCaseFactor(LoadCaseFactor* _Ptr)
  {
    return _Ptr;
  }

  /// <summary>
  /// Hands _Ptr and r on to AssignLoadCaseFactor in that order.
  /// </summary>
  internal static unsafe void CopyLoadCaseFactorRange(
    AllocatorBase* __unnamed000,
    LoadCaseFactor* _Ptr,
    LoadCaseFactor* r)
  {
    Module1.AssignLoadCaseFactor(_Ptr, r);
  }

  /// <summary>
  /// Identity conversion: the argument already has the base type.
  /// </summary>
  internal static unsafe AllocatorBase* GetIteratorBase(AllocatorBase* _Arg)
  {
    return _Arg;
  }
}
