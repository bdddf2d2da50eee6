/*
 * Links native-layout records to managed result objects through GCHandle values stored in their
 * first 8 bytes, and supplies the element helpers that a vector of 8-byte LoadCaseFactor slots
 * needs. Point results are reached in two steps: the record holds a pointer to an 8-byte wrapper,
 * the wrapper's slot holds a GCHandle, and the handle's Target is the managed
 * FoundationDesignCombinationPointResult that every getter and setter reads or writes. The
 * part-result holders skip the wrapper and keep the handle value directly in their own slot. Each
 * handle slot must be filled by an Allocate call before any Read or Assign call uses it. It stays
 * live until the matching Free call releases the handle and writes zero back to the slot. Destroy
 * methods that take flags always tear down the contents, and they free the block too only when bit
 * 0 is set.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal static partial class Module1
{
    /// <summary>
    /// Replaces the 8-byte value at _Val with the one at _New_val and returns the old value as a
    /// LoadCaseFactor pointer. For example, if *_Val holds A and *_New_val holds B, then after the
    /// call *_Val holds B, *_New_val still holds B, and A is returned. These are plain reads and
    /// writes with no interlocked operation.
    /// </summary>
    internal static unsafe global::LoadTrans.Core.Clr.LoadCaseFactor* ExchangeLongValue(
        global::LoadTrans.Core.Clr.LoadCaseFactor** _Val,
        void** _New_val)
    {
        // The old value has to be saved before the next line overwrites the slot, or the return
        // value would be lost.
        var _Result = *(long*)_Val;
        *(long*)_Val = *(long*)_New_val;
        return (global::LoadTrans.Core.Clr.LoadCaseFactor*)_Result;
    }

    /// <summary>
    /// Copies the factors in [_First, _Last) to _Dest through MoveLoadCaseFactors. The slot is reinterpreted as its
    /// allocator, so LoadCaseFactorVector must start with an AllocatorBase layout.
    /// </summary>
    internal static unsafe void CopyRange(
        std.LoadCaseFactorVector* self,
        global::LoadTrans.Core.Clr.LoadCaseFactor* _First,
        global::LoadTrans.Core.Clr.LoadCaseFactor* _Last,
        global::LoadTrans.Core.Clr.LoadCaseFactor* _Dest
    )
    {
        MoveLoadCaseFactors(_First, _Last, _Dest, (std.AllocatorBase*)self);
    }

    /// <summary>
    /// Same copy as CopyRange, but passes on the value CopyLoadCaseFactors returns, which callers use as the end of
    /// the written range.
    /// </summary>
    internal static unsafe global::LoadTrans.Core.Clr.LoadCaseFactor* CopyRangeReturningEnd(
        std.LoadCaseFactorVector* self,
        global::LoadTrans.Core.Clr.LoadCaseFactor* _First,
        global::LoadTrans.Core.Clr.LoadCaseFactor* _Last,
        global::LoadTrans.Core.Clr.LoadCaseFactor* _Dest
    )
    {
        return CopyLoadCaseFactors(_First, _Last, _Dest, (std.AllocatorBase*)self);
    }

    /// <summary>
    /// The argument is ignored. 2^61 - 1 is the largest element count whose byte size fits in 64
    /// bits: (2^61 - 1) * 8 = 2^64 - 8. It is the same limit that AllocateElements,
    /// GetMaxElementCount and GetByteSize use, so all four must change together.
    /// </summary>
    internal static unsafe ulong GetMaxSize(
        std.LoadCaseFactorVector* self
    )
    => 2305843009213693951; // (1ULL << 61) - 1ULL

    internal static unsafe global::LoadTrans.Core.Clr.LoadCaseFactor* AllocateElements(
        std.AllocatorBase* self,
        ulong _Count)
    {
        // Counts above the limit would make _Count * 8 wrap, e.g. 2^61 * 8 = 0 in 64 bits, and
        // hand back a tiny block. ThrowBadArrayNewLength is called before any size is computed.
        if (_Count > 2305843009213693951) // (1ULL << 61) - 1ULL
            ThrowBadArrayNewLength();

        // Each element is 8 bytes wide, because a LoadCaseFactor slot in this vector is a pointer.
        // The check above keeps this product from wrapping.
        var _Size = _Count * 8;
        void* _Ptr;
        // Requests of 4096 bytes or more take the AllocateLargeBlock path; smaller nonzero ones use plain @new.
        // Whoever frees the block must use the same size, so it goes back through the matching
        // path.
        if (_Size >= 0x1000)
            _Ptr = AllocateLargeBlock(_Size);
        else if (_Size != 0)
            _Ptr = @new(_Size);
        else
            _Ptr = null;

        // The raw block is only reinterpreted. No LoadCaseFactor is constructed in it, so callers
        // must construct each element with ConstructElementAt before reading it.
        return (global::LoadTrans.Core.Clr.LoadCaseFactor*)_Ptr;
    }

    /// <summary>
    /// Identity conversion, returning the same address it was given.
    /// </summary>
    internal static unsafe std.AllocatorBase* AsAllocatorBase(
        std.AllocatorBase* self)
    => self;

    /// <summary>
    /// Reinterprets the vector's address as its allocator without moving it, which relies on the
    /// layout rule stated on CopyRange.
    /// </summary>
    internal static unsafe std.AllocatorBase* ToAllocatorView(
        std.LoadCaseFactorVector* self)
    => (std.AllocatorBase*)self;

    /// <summary>
    /// The tag argument is not read. The copy runs exactly as it does in CopyRange.
    /// </summary>
    internal static unsafe void CopyRangeWithTag(
        std.LoadCaseFactorVector* self,
        global::LoadTrans.Core.Clr.LoadCaseFactor* _First,
        global::LoadTrans.Core.Clr.LoadCaseFactor* _Last,
        global::LoadTrans.Core.Clr.LoadCaseFactor* _Dest,
        std.AllocationTag tag
    )
    {
        MoveLoadCaseFactors(_First, _Last, _Dest, (std.AllocatorBase*)self);
    }

    /// <summary>
    /// The allocator argument is ignored. This returns the same 2^61 - 1 limit as GetMaxSize.
    /// </summary>
    internal static unsafe ulong GetMaxElementCount(
        std.AllocatorBase* allocator
    )
    => 2305843009213693951; // (1ULL << 61) - 1ULL

    /// <summary>
    /// Reinterprets the proxy's address as an allocator, so a ContainerProxy must begin with the
    /// AllocatorBase layout.
    /// </summary>
    internal static unsafe std.AllocatorBase* ToAllocatorFromProxy(
        std.ContainerProxy* self)
    => (std.AllocatorBase*)self;

    /// <summary>
    /// Only the pointer's type changes; the address stays the same.
    /// </summary>
    internal static unsafe void* ToVoidPointer(
        global::LoadTrans.Core.Clr.LoadCaseFactor* _It
    )
    => (void*)_It;

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static unsafe std.AllocatorBase* PassThroughAllocator(
        std.AllocatorBase* _Arg)
    => _Arg;

    /// <summary>
    /// Returns the slot's address unchanged and does not read through it.
    /// </summary>
    internal static unsafe global::LoadTrans.Core.Clr.LoadCaseFactor** PassThroughPointerSlot(
        global::LoadTrans.Core.Clr.LoadCaseFactor** _Arg)
    => _Arg;

    /// <summary>
    /// The allocator is not used. Only the element's contents are torn down, and the 8 bytes stay
    /// allocated for the caller to release.
    /// </summary>
    internal static unsafe void DestroyElement(
        std.AllocatorBase* allocator,
        global::LoadTrans.Core.Clr.LoadCaseFactor* _Ptr)
    {
        DestroyLoadCaseFactor(_Ptr);
    }

    /// <summary>
    /// Dereferences the slot, so _It must point at readable memory.
    /// </summary>
    internal static unsafe global::LoadTrans.Core.Clr.LoadCaseFactor* ReadPointer(
        global::LoadTrans.Core.Clr.LoadCaseFactor** _It
    )
    => *_It;

    /// <summary>
    /// Converts an element count to bytes under the same guard as AllocateElements. For example, 3
    /// gives 24, and 2^61 goes to ThrowBadArrayNewLength before any multiplication.
    /// </summary>
    internal static ulong GetByteSize(
        ulong _Count)
    {
        if (_Count > 2305843009213693951) // (1ULL << 61) - 1ULL
            ThrowBadArrayNewLength();

        return _Count * 8;
    }

    /// <summary>
    /// Destroys the element, then frees its 8 bytes only when bit 0 of flags is set. For example,
    /// flags 1 destroys and frees, while flags 0 or 2 only destroys. The returned address is the
    /// input pointer and must not be read once the block has been freed.
    /// </summary>
    internal static unsafe void* DestroyAndFreeElement(
        global::LoadTrans.Core.Clr.LoadCaseFactor* self,
        uint flags)
    {
        // Teardown runs before delete so the contents are released while the block is still valid.
        DestroyLoadCaseFactor(self);

        if ((flags & 1) != 0)
            delete(self, 8);

        return (void*)self;
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static unsafe global::LoadTrans.Core.Clr.LoadCaseFactor* ForwardElement(
        global::LoadTrans.Core.Clr.LoadCaseFactor* _Arg)
    => _Arg;

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static unsafe global::LoadTrans.Core.Clr.LoadCaseFactor* ForwardElementPointer(
        global::LoadTrans.Core.Clr.LoadCaseFactor* _Arg)
    => _Arg;

    /// <summary>
    /// The allocator is not used. The element at _Ptr is built by moving source into it through
    /// MoveLoadCaseFactor.
    /// </summary>
    internal static unsafe void ConstructElementAt(
        std.AllocatorBase* allocator,
        global::LoadTrans.Core.Clr.LoadCaseFactor* _Ptr,
        global::LoadTrans.Core.Clr.LoadCaseFactor* source)
    {
        MoveLoadCaseFactor(_Ptr, source);
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static unsafe global::LoadTrans.Core.Clr.LoadCaseFactor* ForwardElementAddress(
        global::LoadTrans.Core.Clr.LoadCaseFactor* _Arg)
    => _Arg;

    /// <summary>
    /// The allocator is not used. This assigns into an already constructed element through
    /// AssignLoadCaseFactor, unlike ConstructElementAt, which fills raw memory.
    /// </summary>
    internal static unsafe void AssignElementAt(
        std.AllocatorBase* allocator,
        global::LoadTrans.Core.Clr.LoadCaseFactor* _Ptr,
        global::LoadTrans.Core.Clr.LoadCaseFactor* source
    )
    {
        AssignLoadCaseFactor(_Ptr, source);
    }

    /// <summary>
    /// Part results occupy 24 bytes; DestructEllipticalArcPartResult tears down their contents and bit 0 of flags also frees
    /// the block.
    /// </summary>
    internal static unsafe void* DestroyEllipticalArcPartResult(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationEllipticalArcPartResult* self,
        uint flags)
    {
        // The contents are destructed before the optional delete, because tearing down after the
        // 24 bytes were released would touch freed memory.
        DestructEllipticalArcPartResult(self);

        if ((flags & 1) != 0)
            delete((void*)self, 24);

        return (void*)self;
    }

    /// <summary>
    /// Treats the first 8 bytes of the holder as the value of a GCHandle made by
    /// AllocateEllipticalArcPartHandle, rebuilds the handle and returns its Target. The slot must
    /// hold a live handle, not the zero that FreeEllipticalArcPartHandle leaves behind. A Target of
    /// another type fails the cast, and a null Target is returned as null.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe SolreVex.LoadTransferCore.LoadCombinationResults.FoundationDesignCombinationEllipticalArcPartResult ReadEllipticalArcPartResult(
        EllipticalArcPartHandle* self)
    {
        var p = (IntPtr)(*(long**)self);
        var gcHandle = (GCHandle)p;
            return (SolreVex.LoadTransferCore.LoadCombinationResults.FoundationDesignCombinationEllipticalArcPartResult)gcHandle.Target;
    }

    /// <summary>
    /// Takes the same steps as ReadEllipticalArcPartResult and returns the referenced object
    /// itself; no clone is made here.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe SolreVex.LoadTransferCore.LoadCombinationResults.FoundationDesignCombinationEllipticalArcPartResult ReadEllipticalArcPartResultCopy(
        EllipticalArcPartHandle* self)
    {
        var p = (IntPtr)(*(long**)self);
        var gcHandle = (GCHandle)p;
            return (SolreVex.LoadTransferCore.LoadCombinationResults.FoundationDesignCombinationEllipticalArcPartResult)gcHandle.Target;
    }

    /// <summary>
    /// Points the handle already held in self at the object held by other. Afterwards both holders
    /// refer to one managed object, so a change made through either is seen by both. No handle is
    /// allocated or freed, so self must already hold a live handle.
    /// </summary>
    internal static unsafe EllipticalArcPartHandle* AssignEllipticalArcPartHandle(
        EllipticalArcPartHandle* self,
        EllipticalArcPartHandle* other)
    {
        var target = ReadEllipticalArcPartResultCopy(other);
        var p = (IntPtr)(*(long**)self);

        var gcHandle = (GCHandle)p;
        gcHandle.Target = target;

        return self;
    }

    /// <summary>
    /// Releases the handle, then zeroes the slot so a later read sees an empty holder instead of a
    /// released handle value. The value must be read before the slot is cleared, which fixes the
    /// order of these steps.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeEllipticalArcPartHandle(
        EllipticalArcPartHandle* self)
    {
        var p = (IntPtr)(*(long**)self);
        var gcHandle = (GCHandle)p;

            gcHandle.Free();

        *(long*)self = default;
    }

    /// <summary>
    /// Creates a normal GCHandle, which keeps t reachable until it is freed, and stores its value
    /// in the holder's slot. Any value already in the slot is overwritten, so a holder that already
    /// has a handle should go through FreeEllipticalArcPartHandle first.
    /// </summary>
    internal static unsafe EllipticalArcPartHandle* AllocateEllipticalArcPartHandle(
        EllipticalArcPartHandle* self,
        SolreVex.LoadTransferCore.LoadCombinationResults.FoundationDesignCombinationEllipticalArcPartResult t)
    {
        var gcHandlePtr = GCHandle.Alloc(t);
        var p = (IntPtr)gcHandlePtr;

        *(long**)self = (long*)p;

            return self;
    }

    /// <summary>
    /// Fills the wrapper's slot with a handle to a newly created, empty managed point result. From
    /// then on, reads through the wrapper return that object.
    /// </summary>
    internal static unsafe global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResultWrapper* AllocatePointResultWrapper(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResultWrapper* self)
    {
        var p = (IntPtr)GCHandle.Alloc(new SolreVex.LoadTransferCore.LoadCombinationResults.FoundationDesignCombinationPointResult());
        *(long**)self = (long*)p;

        return self;
    }

    internal static unsafe global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* InitializePointResult(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self)
    {
        var pContainer = (global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResultWrapper*)@new(8);
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResultWrapper* wrapper = null;
        var constructed = false;

        // If object creation or GCHandle.Alloc throws, constructed stays false and the finally
        // block releases the 8 bytes, so the exception leaves no block behind.
        try
        {
            if (pContainer != null)
            {
                var handle = (IntPtr)GCHandle.Alloc(new SolreVex.LoadTransferCore.LoadCombinationResults.FoundationDesignCombinationPointResult());
                *(long**)pContainer = (long*)handle;

                wrapper = pContainer;
            }

            // Setting this flag marks success, so the finally block keeps the wrapper.
            constructed = true;
        }
        finally
        {
            if (!constructed)
                delete(pContainer, 8);
        }

        *(long**)self = (long*)wrapper;
        return self;
    }

    /// <summary>
    /// Builds a fresh wrapper and handle exactly as InitializePointResult does, then retargets that
    /// handle at rhs's managed object. Both records end up referring to the same object, each
    /// through its own handle.
    /// </summary>
    [SpecialName]
    internal static unsafe global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* AssignPointResult(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self,
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* rhs)
    {
        var pContainer = (global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResultWrapper*)@new(8);
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResultWrapper* wrapper = null;
        var constructed = false;

        try
        {
            if (pContainer != null)
            {
                var handle = (IntPtr)GCHandle.Alloc(new SolreVex.LoadTransferCore.LoadCombinationResults.FoundationDesignCombinationPointResult());
                *(long**)pContainer = (long*)handle;

                wrapper = pContainer;
            }

            constructed = true;
        }
        finally
        {
            if (!constructed)
                delete(pContainer, 8);
        }

        *(long**)self = (long*)wrapper;

        // If @new returned null, wrapper is null and the read below dereferences it.
        var target = ReadPointResultCopy(*(FoundationCombinationPointHolder**)rhs);
        // Reads through the local wrapper, which holds the same address just stored in self.
        var p = (IntPtr)(*(long**)wrapper);
        var gcHandle = (GCHandle)p;
            gcHandle.Target = target;

        return self;
    }

    /// <summary>
    /// Moves ownership of the wrapper pointer from rhs to self. Zeroing rhs means only self's later
    /// DestroyPointResult frees the handle and block, while rhs's call hits the null check and does
    /// nothing.
    /// </summary>
    internal static unsafe global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* MovePointResult(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self,
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* rhs
    )
    {
        *(long**)self = *(long**)rhs;

        *(long**)rhs = default;

        return self;
    }

    internal static unsafe void DestroyPointResult(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self)
    {
        var pContainer = *(global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResultWrapper**)self;

        if (pContainer != null)
        {
            FreePointResultHandle((FoundationCombinationPointHolder*)pContainer);
            delete(pContainer, 8);
        }
    }

    /// <summary>
    /// The wrapper doubles as a holder because its only slot is the handle value. Bit 0 of flags
    /// also frees its 8 bytes, following the same rule as the other Destroy methods.
    /// </summary>
    internal static unsafe void* DestroyPointResultWrapper(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResultWrapper* self,
        uint flags
    )
    {
        FreePointResultHandle((FoundationCombinationPointHolder*)self);

        if ((flags & 1) != 0)
            delete(self, 8);

        return (void*)self;
    }

    /// <summary>
    /// Releases the handle only. The wrapper's 8 bytes stay with the caller.
    /// </summary>
    internal static unsafe void DisposePointResultWrapper(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResultWrapper* self)
    {
        FreePointResultHandle((FoundationCombinationPointHolder*)self);
    }

    /// <summary>
    /// Unlike AssignPointResult, this reuses self's existing wrapper and handle, so nothing is
    /// allocated. Self must already hold a non-null wrapper with a live handle, and afterwards both
    /// records refer to rhs's managed object.
    /// </summary>
    internal static unsafe global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* AssignPointResultTarget(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self,
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* rhs)
    {
        var source = *(FoundationCombinationPointHolder**)rhs;
        var holder = *(FoundationCombinationPointHolder**)self;
        var target = ReadPointResultCopy(source);
        var p = (IntPtr)(*(long**)holder);
        var gcHandle = (GCHandle)p;
            gcHandle.Target = target;

        return self;
    }

    /// <summary>
    /// Takes the same steps as MovePointResult: self takes rhs's wrapper pointer and rhs is left
    /// null.
    /// </summary>
    internal static unsafe global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* MovePointResultHandle(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self,
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* rhs
    )
    {
        *(long**)self = *(long**)rhs;

        *(long**)rhs = default;

        return self;
    }

    /// <summary>
    /// Each accessor below follows the same path: *self gives the wrapper, which is used as a
    /// holder, ReadPointResult returns the managed object, and the cast to
    /// LoadCombinationPointResult requires that object to be one.
    /// </summary>
    internal static unsafe int GetLoadCombinationNumber(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self
    )
    => ((SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationPointResult)ReadPointResult(*(FoundationCombinationPointHolder**)self)).LoadCombinationNumber;

    /// <summary>
    /// Writes straight into the managed object. Every record whose handle targets that object, for
    /// example after AssignPointResultTarget, sees the new value.
    /// </summary>
    internal static unsafe void SetLoadCombinationNumber(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self,
        int loadCombinationNumber)
    {
        ((SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationPointResult)ReadPointResult(*(FoundationCombinationPointHolder**)self)).LoadCombinationNumber = loadCombinationNumber;
    }

    /// <summary>
    /// Same path as GetLoadCombinationNumber.
    /// </summary>
    internal static unsafe CombinationCriterion GetLoadCombinationCriterion(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self
    )
    => ((SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationPointResult)ReadPointResult(*(FoundationCombinationPointHolder**)self)).LoadCombinationCriterion;

    /// <summary>
    /// Same path as SetLoadCombinationNumber.
    /// </summary>
    internal static unsafe void SetLoadCombinationCriterion(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self,
        CombinationCriterion loadCombinationCriterion)
    {
        ((SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationPointResult)ReadPointResult(*(FoundationCombinationPointHolder**)self)).LoadCombinationCriterion = loadCombinationCriterion;
    }

    /// <summary>
    /// The managed target is read first and the native string is converted second. The conversion
    /// result is then stored on that object.
    /// </summary>
    internal static unsafe void SetLoadCombinationDescription(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self,
        global::std.NativeString* loadCombinationDescription)
    {
        var p = ReadPointResult(*(FoundationCombinationPointHolder**)self);
        var string1 = ToManagedString(loadCombinationDescription);

        ((SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationPointResult)p).LoadCombinationDescription = string1;
    }

    /// <summary>
    /// Same path as GetLoadCombinationNumber.
    /// </summary>
    internal static unsafe int GetPointNumber(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self
    )
    => ((SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationPointResult)ReadPointResult(*(FoundationCombinationPointHolder**)self)).PointNumber;

    /// <summary>
    /// Same path as SetLoadCombinationNumber.
    /// </summary>
    internal static unsafe void SetPointNumber(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self,
        int pointNumber)
    {
        ((SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationPointResult)ReadPointResult(*(FoundationCombinationPointHolder**)self)).PointNumber = pointNumber;
    }

    /// <summary>
    /// The three coordinate accessors that follow use the same read-and-cast path.
    /// </summary>
    internal static unsafe double GetPointX(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self
    )
    => ((SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationPointResult)ReadPointResult(*(FoundationCombinationPointHolder**)self)).PointX;

    internal static unsafe void SetPointX(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self,
        double x)
    {
        ((SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationPointResult)ReadPointResult(*(FoundationCombinationPointHolder**)self)).PointX = x;
    }

    internal static unsafe double GetPointY(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self
    )
    => ((SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationPointResult)ReadPointResult(*(FoundationCombinationPointHolder**)self)).PointY;

    internal static unsafe void SetPointY(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self,
        double y)
    {
        ((SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationPointResult)ReadPointResult(*(FoundationCombinationPointHolder**)self)).PointY = y;
    }

    internal static unsafe double GetPointZ(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self
    )
    => ((SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationPointResult)ReadPointResult(*(FoundationCombinationPointHolder**)self)).PointZ;

    internal static unsafe void SetPointZ(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self,
        double z)
    {
        ((SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationPointResult)ReadPointResult(*(FoundationCombinationPointHolder**)self)).PointZ = z;
    }

    internal static unsafe SupportType GetSupportType(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self
    )
    => ((SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationPointResult)ReadPointResult(*(FoundationCombinationPointHolder**)self)).SupportType;

    internal static unsafe void SetSupportType(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self,
        SupportType supportType)
    {
        ((SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationPointResult)ReadPointResult(*(FoundationCombinationPointHolder**)self)).SupportType = supportType;
    }

    /// <summary>
    /// This and the following result getters and setters each touch one double on the shared
    /// managed object through the same path.
    /// </summary>
    internal static unsafe double GetPointResultAx(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self
    )
    => ((SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationPointResult)ReadPointResult(*(FoundationCombinationPointHolder**)self)).PointResultAx;

    internal static unsafe void SetPointResultAx(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self,
        double result)
    {
        ((SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationPointResult)ReadPointResult(*(FoundationCombinationPointHolder**)self)).PointResultAx = result;
    }

    internal static unsafe double GetPointResultAy(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self
    )
    => ((SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationPointResult)ReadPointResult(*(FoundationCombinationPointHolder**)self)).PointResultAy;

    internal static unsafe void SetPointResultAy(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self,
        double result)
    {
        ((SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationPointResult)ReadPointResult(*(FoundationCombinationPointHolder**)self)).PointResultAy = result;
    }

    internal static unsafe double GetPointResultAz(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self
    )
    => ((SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationPointResult)ReadPointResult(*(FoundationCombinationPointHolder**)self)).PointResultAz;

    internal static unsafe void SetPointResultAz(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self,
        double result)
    {
        ((SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationPointResult)ReadPointResult(*(FoundationCombinationPointHolder**)self)).PointResultAz = result;
    }

    internal static unsafe double GetPointResultMx(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self
    )
    => ((SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationPointResult)ReadPointResult(*(FoundationCombinationPointHolder**)self)).PointResultMx;

    internal static unsafe void SetPointResultMx(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self,
        double result)
    {
        ((SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationPointResult)ReadPointResult(*(FoundationCombinationPointHolder**)self)).PointResultMx = result;
    }

    internal static unsafe double GetPointResultMy(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self
    )
    => ((SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationPointResult)ReadPointResult(*(FoundationCombinationPointHolder**)self)).PointResultMy;

    internal static unsafe void SetPointResultMy(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self,
        double result)
    {
        ((SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationPointResult)ReadPointResult(*(FoundationCombinationPointHolder**)self)).PointResultMy = result;
    }

    internal static unsafe double GetPointResultMz(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self
    )
    => ((SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationPointResult)ReadPointResult(*(FoundationCombinationPointHolder**)self)).PointResultMz;

    internal static unsafe void SetPointResultMz(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self,
        double result)
    {
        ((SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationPointResult)ReadPointResult(*(FoundationCombinationPointHolder**)self)).PointResultMz = result;
    }

    /// <summary>
    /// The D-prefixed accessors follow the same path and touch separate properties from the ones
    /// above.
    /// </summary>
    internal static unsafe double GetPointResultDAx(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self
    )
    => ((SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationPointResult)ReadPointResult(*(FoundationCombinationPointHolder**)self)).PointResultDAx;

    internal static unsafe void SetPointResultDAx(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self,
        double result)
    {
        ((SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationPointResult)ReadPointResult(*(FoundationCombinationPointHolder**)self)).PointResultDAx = result;
    }

    internal static unsafe double GetPointResultDAy(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self
    )
    => ((SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationPointResult)ReadPointResult(*(FoundationCombinationPointHolder**)self)).PointResultDAy;

    internal static unsafe void SetPointResultDAy(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self,
        double result)
    {
        ((SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationPointResult)ReadPointResult(*(FoundationCombinationPointHolder**)self)).PointResultDAy = result;
    }

    internal static unsafe double GetPointResultDAz(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self
    )
    => ((SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationPointResult)ReadPointResult(*(FoundationCombinationPointHolder**)self)).PointResultDAz;

    internal static unsafe void SetPointResultDAz(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self,
        double result)
    {
        ((SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationPointResult)ReadPointResult(*(FoundationCombinationPointHolder**)self)).PointResultDAz = result;
    }

    internal static unsafe double GetPointResultDMx(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self
    )
    => ((SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationPointResult)ReadPointResult(*(FoundationCombinationPointHolder**)self)).PointResultDMx;

    internal static unsafe void SetPointResultDMx(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self,
        double result)
    {
        ((SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationPointResult)ReadPointResult(*(FoundationCombinationPointHolder**)self)).PointResultDMx = result;
    }

    internal static unsafe double GetPointResultDMy(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self
    )
    => ((SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationPointResult)ReadPointResult(*(FoundationCombinationPointHolder**)self)).PointResultDMy;

    internal static unsafe void SetPointResultDMy(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self,
        double result)
    {
        ((SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationPointResult)ReadPointResult(*(FoundationCombinationPointHolder**)self)).PointResultDMy = result;
    }

    internal static unsafe double GetPointResultDMz(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self
    )
    => ((SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationPointResult)ReadPointResult(*(FoundationCombinationPointHolder**)self)).PointResultDMz;

    internal static unsafe void SetPointResultDMz(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* self,
        double result)
    {
        ((SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationPointResult)ReadPointResult(*(FoundationCombinationPointHolder**)self)).PointResultDMz = result;
    }

    /// <summary>
    /// Rebuilds the GCHandle from the holder's first 8 bytes and returns its Target. The holder
    /// must hold a live handle made by AllocatePointResultHandle or by the wrapper allocation
    /// above.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe SolreVex.LoadTransferCore.LoadCombinationResults.FoundationDesignCombinationPointResult ReadPointResult(
        FoundationCombinationPointHolder* self)
    {
        var p = (IntPtr)(*(long**)self);
        var gcHandle = (GCHandle)p;
            return (SolreVex.LoadTransferCore.LoadCombinationResults.FoundationDesignCombinationPointResult)gcHandle.Target;
    }

    /// <summary>
    /// Retargets self's existing handle at other's object, so both holders then refer to it.
    /// Nothing is allocated or freed.
    /// </summary>
    internal static unsafe FoundationCombinationPointHolder* AssignPointResultHandle(
        FoundationCombinationPointHolder* self,
        FoundationCombinationPointHolder* other)
    {
        var target = ReadPointResultCopy(other);
        var p = (IntPtr)(*(long**)self);
        var gcHandle = (GCHandle)p;
            gcHandle.Target = target;

        return self;
    }

    /// <summary>
    /// Frees the handle, then zeroes the slot so the holder reads as empty. DestroyPointResult and
    /// DestroyPointResultWrapper both release handles through this method.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreePointResultHandle(
        FoundationCombinationPointHolder* self)
    {
        var p = (IntPtr)(*(long**)self);
        var gcHandle = (GCHandle)p;

            gcHandle.Free();

        *(long*)self = default;
    }

    /// <summary>
    /// Stores a new normal handle to t in the slot, overwriting any earlier value. Free that value
    /// first if the slot held one.
    /// </summary>
    internal static unsafe FoundationCombinationPointHolder* AllocatePointResultHandle(
        FoundationCombinationPointHolder* self,
        SolreVex.LoadTransferCore.LoadCombinationResults.FoundationDesignCombinationPointResult t)
    {
        var gcHandle = GCHandle.Alloc(t);
        var p = (IntPtr)gcHandle;

        *(long**)self = (long*)p;

            return self;
    }

    /// <summary>
    /// Takes the same steps as ReadPointResult and returns the referenced object itself, not a
    /// clone.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe SolreVex.LoadTransferCore.LoadCombinationResults.FoundationDesignCombinationPointResult ReadPointResultCopy(
        FoundationCombinationPointHolder* self)
    {
        var p = (IntPtr)(*(long**)self);
        var gcHandle = (GCHandle)p;
            return (SolreVex.LoadTransferCore.LoadCombinationResults.FoundationDesignCombinationPointResult)gcHandle.Target;
    }

    /// <summary>
    /// Same 24-byte layout and flags rule as the other part results, with teardown through DestructQuadraticParabolaPartResult.
    /// </summary>
    internal static unsafe void* DestroyQuadraticParabolaPartResult(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationQuadraticParabolaPartResult* self,
        uint flags)
    {
        // Teardown comes first so the delete below frees an already emptied block.
        DestructQuadraticParabolaPartResult(self);

        if ((flags & 1) != 0)
            delete(self, 24);

        return (void*)self;
    }

    /// <summary>
    /// Rebuilds the handle from the holder's slot and casts its Target to the quadratic parabola
    /// part type. The slot must hold a live handle from AllocateQuadraticParabolaPartHandle.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe SolreVex.LoadTransferCore.LoadCombinationResults.FoundationDesignCombinationQuadraticParabolaPartResult ReadQuadraticParabolaPartResult(
        FoundationCombinationQuadraticPartHolder* self)
    {
        var p = (IntPtr)(*(long**)self);
        var gcHandle = (GCHandle)p;
            return (SolreVex.LoadTransferCore.LoadCombinationResults.FoundationDesignCombinationQuadraticParabolaPartResult)gcHandle.Target;
    }

    /// <summary>
    /// Takes the same steps as ReadQuadraticParabolaPartResult and returns the same object
    /// reference.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe SolreVex.LoadTransferCore.LoadCombinationResults.FoundationDesignCombinationQuadraticParabolaPartResult ReadQuadraticParabolaPartResultCopy(
        FoundationCombinationQuadraticPartHolder* self)
    {
        var p = (IntPtr)(*(long**)self);
        var gcHandle = (GCHandle)p;
            return (SolreVex.LoadTransferCore.LoadCombinationResults.FoundationDesignCombinationQuadraticParabolaPartResult)gcHandle.Target;
    }

    /// <summary>
    /// Retargets self's existing handle at other's object, so self must already hold a live handle.
    /// Afterwards both holders share one object.
    /// </summary>
    internal static unsafe FoundationCombinationQuadraticPartHolder* AssignQuadraticParabolaPartHandle(
        FoundationCombinationQuadraticPartHolder* self,
        FoundationCombinationQuadraticPartHolder* other)
    {
        var target = ReadQuadraticParabolaPartResultCopy(other);
        var p = (IntPtr)(*(long**)self);

        var gcHandle = (GCHandle)p;
        gcHandle.Target = target;

        return self;
    }

    /// <summary>
    /// Frees the handle and zeroes the slot, in that order, because the value must be read before
    /// it is cleared.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeQuadraticParabolaPartHandle(
        FoundationCombinationQuadraticPartHolder* self)
    {
        var p = (IntPtr)(*(long**)self);
        var gcHandle = (GCHandle)p;

            gcHandle.Free();

        *(long*)self = default;
    }

    /// <summary>
    /// Stores a new normal handle to t, keeping t reachable until FreeQuadraticParabolaPartHandle
    /// runs. Any value already in the slot is overwritten.
    /// </summary>
    internal static unsafe FoundationCombinationQuadraticPartHolder* AllocateQuadraticParabolaPartHandle(
        FoundationCombinationQuadraticPartHolder* self,
        SolreVex.LoadTransferCore.LoadCombinationResults.FoundationDesignCombinationQuadraticParabolaPartResult t)
    {
        var gcHandlePtr = GCHandle.Alloc(t);
        var p = (IntPtr)gcHandlePtr;

        *(long**)self = (long*)p;

            return self;
    }

    /// <summary>
    /// Teardown through DestructStraightLinePartResult, with bit 0 of flags freeing the 24 bytes.
    /// </summary>
    internal static unsafe void* DestroyStraightLinePartResult(
        global::LoadTrans.Core.Clr.FoundationDesignCombinationStraightLinePartResult* self,
        uint flags)
    {
        // Teardown comes first so the optional delete frees an already emptied block.
        DestructStraightLinePartResult(self);

        if ((flags & 1) != 0)
            delete(self, 24);

        return (void*)self;
    }

    /// <summary>
    /// Rebuilds the handle from the holder's slot and casts its Target to the straight-line part
    /// type.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe SolreVex.LoadTransferCore.LoadCombinationResults.FoundationDesignCombinationStraightLinePartResult ReadStraightLinePartResult(
        FoundationCombinationStraightPartHolder* self)
    {
        var p = (IntPtr)(*(long**)self);
        var gcHandle = (GCHandle)p;
            return (SolreVex.LoadTransferCore.LoadCombinationResults.FoundationDesignCombinationStraightLinePartResult)gcHandle.Target;
    }

    /// <summary>
    /// Reads other through ReadStraightLinePartResult and retargets self's existing handle at that
    /// object. Self must already hold a live handle.
    /// </summary>
    internal static unsafe FoundationCombinationStraightPartHolder* AssignStraightLinePartHandle(
        FoundationCombinationStraightPartHolder* self,
        FoundationCombinationStraightPartHolder* other)
    {
        var target = ReadStraightLinePartResult(other);
        var p = (IntPtr)(*(long**)self);

        var gcHandle = (GCHandle)p;
        gcHandle.Target = target;

        return self;
    }

    /// <summary>
    /// Frees the handle and then zeroes the slot, so a holder that was released reads as empty.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeStraightLinePartHandle(
        FoundationCombinationStraightPartHolder* self)
    {
        var p = (IntPtr)(*(long**)self);
        var gcHandle = (GCHandle)p;

            gcHandle.Free();

        *(long*)self = default;
    }

    /// <summary>
    /// Stores a new normal handle to t in the slot. Free any existing handle first, because its
    /// value is overwritten here.
    /// </summary>
    internal static unsafe FoundationCombinationStraightPartHolder* AllocateStraightLinePartHandle(
        FoundationCombinationStraightPartHolder* self,
        SolreVex.LoadTransferCore.LoadCombinationResults.FoundationDesignCombinationStraightLinePartResult t)
    {
        var gcHandlePtr = GCHandle.Alloc(t);
        var p = (IntPtr)gcHandlePtr;

        *(long**)self = (long*)p;

            return self;
    }

    /// <summary>
    /// Teardown through DisposeCircularArcPartResult, with the same 24-byte and flags rule.
    /// </summary>
    internal static unsafe void* DestroySuperpositionCircularArcPartResult(
        global::LoadTrans.Core.Clr.FoundationDesignSuperpositionCircularArcPartResult* self,
        uint flags)
    {
        // Teardown comes before the optional 24-byte delete, so the block is still valid while its
        // contents are released.
        DisposeCircularArcPartResult(self);

        if ((flags & 1) != 0)
            delete(self, 24);

        return (void*)self;
    }

    /// <summary>
    /// Allocates a handle whose Target is null, so the slot holds a live, non-zero value that
    /// AssignCurvePartResult can later retarget. Reads made before any assignment return null.
    /// </summary>
    internal static unsafe global::LoadTrans.Core.Clr.LoadSuperpositionCurvePartResultWrapper* AllocateCurvePartResultWrapper(
        global::LoadTrans.Core.Clr.LoadSuperpositionCurvePartResultWrapper* self)
    {
        var p = (IntPtr)GCHandle.Alloc(null);
        *(long**)self = (long*)p;

        return self;
    }

    /// <summary>
    /// The wrapper is reinterpreted as LoadSuperpositionCurvePartHandle, so the two must keep the same single-slot
    /// layout.
    /// </summary>
    internal static unsafe void AssignCurvePartResult(
        global::LoadTrans.Core.Clr.LoadSuperpositionCurvePartResultWrapper* self,
        SolreVex.LoadTransferCore.LoadSuperpositionResults.LoadSuperpositionCurvePartResult result)
    {
        SetCurvePart((LoadSuperpositionCurvePartHandle*)self, result);
    }

    /// <summary>
    /// Reinterprets the wrapper as its handle holder and releases the handle through FreeCurvePart.
    /// The wrapper's own memory stays with the caller.
    /// </summary>
    internal static unsafe void DisposeCurvePartResultWrapper(
        global::LoadTrans.Core.Clr.LoadSuperpositionCurvePartResultWrapper* self)
    {
        FreeCurvePart((LoadSuperpositionCurvePartHandle*)self);
    }

    /// <summary>
    /// Rebuilds the handle from the first 8 bytes of the ArcPartHandle and casts its Target to the
    /// superposition circular arc type. The slot must hold a live handle.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe SolreVex.LoadTransferCore.LoadSuperpositionResults.FoundationDesignSuperpositionCircularArcPartResult ReadSuperpositionCircularArcPartResult(
        ArcPartHandle* self)
    {
        var p = (IntPtr)(*(long**)self);
        var gcHandle = (GCHandle)p;
            return (SolreVex.LoadTransferCore.LoadSuperpositionResults.FoundationDesignSuperpositionCircularArcPartResult)gcHandle.Target;
    }
}
