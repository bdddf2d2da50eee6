internal unsafe partial class Module1 {
    internal static LoadTrans.Core.Clr.LoadTransferInfo* CreateWrapper(LoadTrans.Core.Clr.LoadTransferInfo* r) {
        // Only the first pointer slot of this 8-byte block is ever written; it is the handle slot
        // that FreeHandle and GetLoadTransferInfo read.
        LoadTrans.Core.Clr.LoadTransferInfoWrapper* typePointerValue = (LoadTrans.Core.Clr.LoadTransferInfoWrapper*)@new(8);
        try {
            // If @new returned null, no handle is allocated and r receives a null block pointer.
            // ReleaseWrapper treats that as empty.
            if (typePointerValue != null) {
                *(void**)typePointerValue = ((global::System.IntPtr)global::System.Runtime.InteropServices.GCHandle.Alloc(new global::SolreVex.LoadTransferCore.DatabaseRepresentation.LoadTransferInfo())).ToPointer();
            }
        }
        catch {
            // This runs if the LoadTransferInfo constructor or GCHandle.Alloc throws. The block is
            // handed back with the same size it was requested with, and the exception propagates
            // before r is written, so r keeps its previous contents.
            delete(typePointerValue, 8);
            throw;
        }

        *(void**)r = (void*)typePointerValue;
        // Returning r lets callers chain this like a constructor that yields the constructed
        // object's address.
        return r;
    }

    internal static void ReleaseWrapper(LoadTrans.Core.Clr.LoadTransferInfo* r) {
        // r's first slot holds the block pointer, which may be null.
        LoadTrans.Core.Clr.LoadTransferInfoWrapper* typePointerValue = (LoadTrans.Core.Clr.LoadTransferInfoWrapper*)*(void**)(r);
        if (typePointerValue != null) {
            // The block can be passed as a handle pointer because the handle value sits in the
            // block's first slot, exactly where FreeHandle reads it.
            FreeHandle((global::LoadTransferInfoHandle*)typePointerValue);
            delete(typePointerValue, 8);
        }
    }

    /// <summary>
    /// Frees the handle, then deletes the block only when bit 0 of flags is set. With flags = 1 the
    /// handle is freed and the block deleted; with flags = 0 only the handle is freed and the block
    /// stays with the caller. The same pointer r is returned in both cases.
    /// </summary>
    internal static void* DisposeWrapper(LoadTrans.Core.Clr.LoadTransferInfoWrapper* r, uint flags) {
        FreeHandle((global::LoadTransferInfoHandle*)r);
        // Bit 0 is the only flag tested; every other bit in flags is ignored.
        if ((flags & 0x00000001) != 0) {
            delete(r, 8);
        }
        return r;
    }

    /// <summary>
    /// Frees only the GCHandle and zeroes its slot, leaving the 8-byte block allocated for whoever
    /// owns it.
    /// </summary>
    internal static void ReleaseHandle(LoadTrans.Core.Clr.LoadTransferInfoWrapper* r) {
        FreeHandle((global::LoadTransferInfoHandle*)r);
    }

    /// <summary>
    /// Builds r the same way CreateWrapper does, with its own 8-byte block, a new LoadTransferInfo
    /// and a new GCHandle. It then points that handle at the object that rhs resolves to. r ends up
    /// with a block and handle separate from rhs, so releasing one wrapper does not free the
    /// other's handle or block.
    /// </summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    internal static LoadTrans.Core.Clr.LoadTransferInfo* AssignWrapper(LoadTrans.Core.Clr.LoadTransferInfo* r, LoadTrans.Core.Clr.LoadTransferInfo* rhs) {
        LoadTrans.Core.Clr.LoadTransferInfoWrapper* typePointerValue = (LoadTrans.Core.Clr.LoadTransferInfoWrapper*)@new(8);
        try {
            if (typePointerValue != null) {
                *(void**)typePointerValue = ((global::System.IntPtr)global::System.Runtime.InteropServices.GCHandle.Alloc(new global::SolreVex.LoadTransferCore.DatabaseRepresentation.LoadTransferInfo())).ToPointer();
            }
        }
        catch {
            // Same cleanup as in CreateWrapper: the block is deleted and the exception rethrown
            // before r is written or rhs is read.
            delete(typePointerValue, 8);
            throw;
        }

        *(void**)r = (void*)typePointerValue;
        // rhs is followed through its first slot to its block, whose first slot holds its handle
        // value. If FreeHandle has already zeroed that slot, the GCHandle conversion throws
        // InvalidOperationException.
        global::SolreVex.LoadTransferCore.DatabaseRepresentation.LoadTransferInfo typeManagedValue = ResolveLoadTransferInfo((global::LoadTransferInfoHandle*)*(void**)(rhs));
        // There are two dereferences: r's slot gives the block just allocated, and the block's
        // first slot gives the handle value written in the try block. GCHandle is a value type,
        // but setting Target on this local copy updates the runtime's handle entry itself.
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)(global::System.IntPtr)(*(void**)(*(void**)(r)));
        // From here on, the LoadTransferInfo created in the try block is no longer the handle's
        // target.
        handle.Target = typeManagedValue;
        return r;
    }

    /// <summary>
    /// Transfers ownership: r takes rhs's block pointer and rhs's slot is set to null. Only r will
    /// then release the block, and a later ReleaseWrapper on rhs does nothing. Whatever r held
    /// before is overwritten without being released, so r is expected to be empty or already
    /// released.
    /// </summary>
    internal static LoadTrans.Core.Clr.LoadTransferInfo* MoveWrapper(LoadTrans.Core.Clr.LoadTransferInfo* r, LoadTrans.Core.Clr.LoadTransferInfo* rhs) {
        *(void**)r = (void*)*(void**)(rhs);
        *(void**)rhs = default(void*);
        return r;
    }

    /// <summary>
    /// Assigns into an r that is already constructed. No block or handle is allocated; r's existing
    /// handle is simply retargeted to the object rhs resolves to. Both r and rhs must hold live
    /// handles. When r and rhs are the same object, the handle is set to its own target and nothing
    /// changes.
    /// </summary>
    internal static LoadTrans.Core.Clr.LoadTransferInfo* AssignTarget(LoadTrans.Core.Clr.LoadTransferInfo* r, LoadTrans.Core.Clr.LoadTransferInfo* rhs) {
        // tmp0 is rhs's block pointer. It can stand in for a handle pointer because the handle
        // value occupies the block's first slot.
        void* tmp0 = *(void**)rhs;
        global::SolreVex.LoadTransferCore.DatabaseRepresentation.LoadTransferInfo typeManagedValue = ResolveLoadTransferInfo((global::LoadTransferInfoHandle*)tmp0);
        // This reads r through two levels, as AssignWrapper does; r's block must be non-null and
        // its handle slot non-zero.
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)(global::System.IntPtr)(*(void**)(*(void**)(r)));
        handle.Target = typeManagedValue;
        return r;
    }

    /// <summary>
    /// Performs the same transfer as MoveWrapper: r takes the block, rhs is set to null, and any
    /// block r held before is not released here.
    /// </summary>
    internal static LoadTrans.Core.Clr.LoadTransferInfo* TransferWrapper(LoadTrans.Core.Clr.LoadTransferInfo* r, LoadTrans.Core.Clr.LoadTransferInfo* rhs) {
        *(void**)r = (void*)*(void**)(rhs);
        *(void**)rhs = default(void*);
        return r;
    }

    /// <summary>
    /// Every property setter in this run follows the same three steps: resolve the managed
    /// LoadTransferInfo from r's block, convert the native string with ToManagedString, then assign
    /// the property. Because the assignment comes last, a conversion that throws leaves the
    /// property unchanged.
    /// </summary>
    internal static void SetLoadTransferVersion(LoadTrans.Core.Clr.LoadTransferInfo* r, global::std.NativeString* value) {
        global::SolreVex.LoadTransferCore.DatabaseRepresentation.LoadTransferInfo typeManagedValue = GetLoadTransferInfo((global::LoadTransferInfoHandle*)*(void**)(r));
        // The result is a managed string, so the property keeps its own value and does not depend
        // on the native string after this call returns.
        string typeMarshalled = ToManagedString(value);
        typeManagedValue.LoadTransferVersion = typeMarshalled;
    }

    /// <summary>
    /// Uses the same resolve, convert and assign sequence as SetLoadTransferVersion; the target
    /// here is ProgramName.
    /// </summary>
    internal static void SetProgramName(LoadTrans.Core.Clr.LoadTransferInfo* r, global::std.NativeString* value) {
        global::SolreVex.LoadTransferCore.DatabaseRepresentation.LoadTransferInfo typeManagedValue = GetLoadTransferInfo((global::LoadTransferInfoHandle*)*(void**)(r));
        string typeMarshalled = ToManagedString(value);
        typeManagedValue.ProgramName = typeMarshalled;
    }

    internal static void SetProgramVersion(LoadTrans.Core.Clr.LoadTransferInfo* r, global::std.NativeString* value) {
        global::SolreVex.LoadTransferCore.DatabaseRepresentation.LoadTransferInfo typeManagedValue = GetLoadTransferInfo((global::LoadTransferInfoHandle*)*(void**)(r));
        string typeMarshalled = ToManagedString(value);
        typeManagedValue.ProgramVersion = typeMarshalled;
    }

    /// <summary>
    /// ProgramBuildNr is stored as the converted string as-is; no numeric parsing happens on this
    /// path.
    /// </summary>
    internal static void SetProgramBuildNr(LoadTrans.Core.Clr.LoadTransferInfo* r, global::std.NativeString* value) {
        global::SolreVex.LoadTransferCore.DatabaseRepresentation.LoadTransferInfo typeManagedValue = GetLoadTransferInfo((global::LoadTransferInfoHandle*)*(void**)(r));
        string typeMarshalled = ToManagedString(value);
        typeManagedValue.ProgramBuildNr = typeMarshalled;
    }

    /// <summary>
    /// CreationDate and CreationTime (next method) are both plain strings here; no date or time
    /// parsing or validation takes place.
    /// </summary>
    internal static void SetCreationDate(LoadTrans.Core.Clr.LoadTransferInfo* r, global::std.NativeString* value) {
        global::SolreVex.LoadTransferCore.DatabaseRepresentation.LoadTransferInfo typeManagedValue = GetLoadTransferInfo((global::LoadTransferInfoHandle*)*(void**)(r));
        string typeMarshalled = ToManagedString(value);
        typeManagedValue.CreationDate = typeMarshalled;
    }

    internal static void SetCreationTime(LoadTrans.Core.Clr.LoadTransferInfo* r, global::std.NativeString* value) {
        global::SolreVex.LoadTransferCore.DatabaseRepresentation.LoadTransferInfo typeManagedValue = GetLoadTransferInfo((global::LoadTransferInfoHandle*)*(void**)(r));
        string typeMarshalled = ToManagedString(value);
        typeManagedValue.CreationTime = typeMarshalled;
    }

    /// <summary>
    /// The remaining setters differ only in the property they assign; each one resolves the object
    /// afresh, so they can be called in any order.
    /// </summary>
    internal static void SetStandardLoadConcept(LoadTrans.Core.Clr.LoadTransferInfo* r, global::std.NativeString* value) {
        global::SolreVex.LoadTransferCore.DatabaseRepresentation.LoadTransferInfo typeManagedValue = GetLoadTransferInfo((global::LoadTransferInfoHandle*)*(void**)(r));
        string typeMarshalled = ToManagedString(value);
        typeManagedValue.StandardLoadConcept = typeMarshalled;
    }

    internal static void SetStandardDesign(LoadTrans.Core.Clr.LoadTransferInfo* r, global::std.NativeString* value) {
        global::SolreVex.LoadTransferCore.DatabaseRepresentation.LoadTransferInfo typeManagedValue = GetLoadTransferInfo((global::LoadTransferInfoHandle*)*(void**)(r));
        string typeMarshalled = ToManagedString(value);
        typeManagedValue.StandardDesign = typeMarshalled;
    }

    internal static void SetMemberName(LoadTrans.Core.Clr.LoadTransferInfo* r, global::std.NativeString* value) {
        global::SolreVex.LoadTransferCore.DatabaseRepresentation.LoadTransferInfo typeManagedValue = GetLoadTransferInfo((global::LoadTransferInfoHandle*)*(void**)(r));
        string typeMarshalled = ToManagedString(value);
        typeManagedValue.MemberName = typeMarshalled;
    }

    internal static void SetPositionName(LoadTrans.Core.Clr.LoadTransferInfo* r, global::std.NativeString* value) {
        global::SolreVex.LoadTransferCore.DatabaseRepresentation.LoadTransferInfo typeManagedValue = GetLoadTransferInfo((global::LoadTransferInfoHandle*)*(void**)(r));
        string typeMarshalled = ToManagedString(value);
        typeManagedValue.PositionName = typeMarshalled;
    }

    internal static void SetOriginator(LoadTrans.Core.Clr.LoadTransferInfo* r, global::std.NativeString* value) {
        global::SolreVex.LoadTransferCore.DatabaseRepresentation.LoadTransferInfo typeManagedValue = GetLoadTransferInfo((global::LoadTransferInfoHandle*)*(void**)(r));
        string typeMarshalled = ToManagedString(value);
        typeManagedValue.Originator = typeMarshalled;
    }

    /// <summary>
    /// Reads the handle value from r's first slot, rebuilds the GCHandle from it and casts the
    /// target. A zeroed slot, as left by FreeHandle, makes the conversion throw
    /// InvalidOperationException. A target of another type throws InvalidCastException, and a null
    /// target yields null. The property setters use this method; the assign and repository paths
    /// use ResolveLoadTransferInfo, which has the same body.
    /// </summary>
    [global::System.Security.SecuritySafeCritical]
    internal static global::SolreVex.LoadTransferCore.DatabaseRepresentation.LoadTransferInfo GetLoadTransferInfo(global::LoadTransferInfoHandle* r) {
        // The local GCHandle only carries the handle value; reading Target looks the object up in
        // the runtime's handle table.
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)((global::System.IntPtr)(*(void**)r));
        return ((global::SolreVex.LoadTransferCore.DatabaseRepresentation.LoadTransferInfo)(handle.Target));
    }

    /// <summary>
    /// Retargets r's existing handle to whatever rhs's handle currently points at. No handle is
    /// allocated or freed, and afterwards both handles resolve to the same target. Both slots must
    /// hold live handle values.
    /// </summary>
    internal static global::LoadTransferInfoHandle* SetHandleTarget(global::LoadTransferInfoHandle* r, global::LoadTransferInfoHandle* rhs) {
        global::SolreVex.LoadTransferCore.DatabaseRepresentation.LoadTransferInfo typeManagedValue = ResolveLoadTransferInfo(rhs);
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)(global::System.IntPtr)(*(void**)(r));
        handle.Target = typeManagedValue;
        return r;
    }

    /// <summary>
    /// Frees the GCHandle so the managed object is no longer kept alive by it, then zeroes the
    /// slot. Because the slot is zeroed, a repeated call throws InvalidOperationException in the
    /// conversion rather than reaching Free with an old handle value.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    [global::System.Security.SecurityCritical]
    internal static void FreeHandle(global::LoadTransferInfoHandle* r) {
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)((global::System.IntPtr)(*(void**)r));
        // Free acts on the runtime's handle entry. The local copy is discarded, and the stored
        // value is cleared on the next line.
        handle.Free();
        *(void**)r = default(void*);
    }

    /// <summary>
    /// Stores a new normal (non-pinned) GCHandle to value in r's slot. Any handle value already in
    /// the slot is overwritten without being freed. value stays reachable until FreeHandle is
    /// called on this slot.
    /// </summary>
    internal static global::LoadTransferInfoHandle* AllocHandle(global::LoadTransferInfoHandle* r, global::SolreVex.LoadTransferCore.DatabaseRepresentation.LoadTransferInfo value) {
        *(void**)r = ((global::System.IntPtr)global::System.Runtime.InteropServices.GCHandle.Alloc(value)).ToPointer();
        return r;
    }

    /// <summary>
    /// Resolves the handle exactly as GetLoadTransferInfo does, including the
    /// InvalidOperationException on a zeroed slot and the cast to LoadTransferInfo.
    /// </summary>
    [global::System.Security.SecuritySafeCritical]
    internal static global::SolreVex.LoadTransferCore.DatabaseRepresentation.LoadTransferInfo ResolveLoadTransferInfo(global::LoadTransferInfoHandle* r) {
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)((global::System.IntPtr)(*(void**)r));
        return ((global::SolreVex.LoadTransferCore.DatabaseRepresentation.LoadTransferInfo)(handle.Target));
    }

    /// <summary>
    /// The body is empty, so calling this has no effect on r or on any count it may hold.
    /// </summary>
    internal static void ReleaseRefCount(global::std._Ref_count_base* r) {
        return;
    }

    /// <summary>
    /// Returns a null pointer for every type_info, without reading r or typeInfo.
    /// </summary>
    internal static void* QueryTypeInfo(global::std._Ref_count_base* r, global::type_info* typeInfo) {
        return default(void*);
    }

    /// <summary>
    /// Unlike CreateWrapper, there is no intermediate block: the GCHandle to a new XmlRepository is
    /// written straight into r's first slot. If the constructor or GCHandle.Alloc throws, r is left
    /// unwritten.
    /// </summary>
    internal static LoadTrans.Core.Clr.XmlRepositoryWrapper* CreateXmlRepositoryWrapper(LoadTrans.Core.Clr.XmlRepositoryWrapper* r) {
        *(void**)r = ((global::System.IntPtr)global::System.Runtime.InteropServices.GCHandle.Alloc(new global::SolreVex.LoadTransferCore.Repository.XmlRepository())).ToPointer();
        return r;
    }

    /// <summary>
    /// Forwards to the XmlRepositoryGcHandle overload by reinterpreting r. This works because the
    /// handle value is r's first and only written slot.
    /// </summary>
    internal static global::SolreVex.LoadTransferCore.Repository.XmlRepository GetXmlRepository(LoadTrans.Core.Clr.XmlRepositoryWrapper* r) {
        return GetXmlRepository((global::XmlRepositoryGcHandle*)r);
    }

    /// <summary>
    /// Initialisation of the outer repository object is delegated to InitRepositoryHandle, and r is
    /// returned for chaining.
    /// </summary>
    internal static LoadTrans.Core.Clr.XmlRepository* InitXmlRepository(LoadTrans.Core.Clr.XmlRepository* r) {
        InitRepositoryHandle((global::std.XmlRepositoryWrapperHandle*)r);
        return r;
    }

    /// <summary>
    /// Teardown is delegated to DeleteXmlRepositoryWrapper with r reinterpreted in the same way
    /// InitXmlRepository uses it.
    /// </summary>
    internal static void DestroyXmlRepository(LoadTrans.Core.Clr.XmlRepository* r) {
        DeleteXmlRepositoryWrapper((global::std.XmlRepositoryWrapperHandle*)r);
    }

    /// <summary>
    /// The repository is reached through two levels: r's first slot holds the wrapper, and the
    /// wrapper's first slot holds the handle. filePath is converted before serialize is called, so
    /// a conversion failure means serialize never runs.
    /// </summary>
    internal static void SaveXmlRepository(LoadTrans.Core.Clr.XmlRepository* r, global::std.NativeString* filePath) {
        global::SolreVex.LoadTransferCore.Repository.XmlRepository typeManagedValue = GetXmlRepository((global::XmlRepositoryGcHandle*)*(void**)(r));
        string typeMarshalled = ToManagedString(filePath);
        typeManagedValue.serialize(typeMarshalled);
    }

    /// <summary>
    /// Returns deserialize's bool marshalled as a single unsigned byte (U1). This matches a
    /// one-byte native bool rather than the four-byte default used for bool.
    /// </summary>
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool LoadXmlRepository(LoadTrans.Core.Clr.XmlRepository* r, global::std.NativeString* filePath) {
        // The repository is resolved before the path is converted, so a zeroed handle throws
        // before any string work is done.
        global::SolreVex.LoadTransferCore.Repository.XmlRepository typeManagedValue = GetXmlRepository((global::XmlRepositoryGcHandle*)*(void**)(r));
        string typeMarshalled = ToManagedString(filePath);
        return typeManagedValue.deserialize(typeMarshalled);
    }

    /// <summary>
    /// Resolves both the repository and the LoadTransferInfo behind info, then passes that managed
    /// object to setLoadTransferInfo; no copy is made in this method.
    /// </summary>
    internal static void SetXmlLoadTransferInfo(LoadTrans.Core.Clr.XmlRepository* r, LoadTrans.Core.Clr.LoadTransferInfo* info) {
        global::SolreVex.LoadTransferCore.Repository.XmlRepository typeManagedValue = GetXmlRepository((global::XmlRepositoryGcHandle*)*(void**)(r));
        // info's first slot is its wrapper block, which is passed as a handle pointer because the
        // handle value sits first in that block.
        global::SolreVex.LoadTransferCore.DatabaseRepresentation.LoadTransferInfo typeManagedValue2 = ResolveLoadTransferInfo((global::LoadTransferInfoHandle*)*(void**)(info));
        typeManagedValue.setLoadTransferInfo(typeManagedValue2);
    }

    /// <summary>
    /// The five result setters share one shape: resolve the repository, obtain the managed result
    /// from the first slot of the native result object through a type-specific helper, and pass it
    /// to the matching repository setter. The native pointer type must match the method, because
    /// each helper reinterprets the slot for its own holder type.
    /// </summary>
    internal static void SetXmlLoadCasePointResult(LoadTrans.Core.Clr.XmlRepository* r, LoadTrans.Core.Clr.LoadCasePointResult* result) {
        global::SolreVex.LoadTransferCore.Repository.XmlRepository typeManagedValue = GetXmlRepository((global::XmlRepositoryGcHandle*)*(void**)(r));
        global::SolreVex.LoadTransferCore.LoadCaseResults.LoadCasePointResult typeManagedValue2 = ReadPointResult((global::LoadCasePointHandle*)*(void**)(result));
        typeManagedValue.setLoadCasePointResult(typeManagedValue2);
    }

    /// <summary>
    /// The combination result goes through ReadLoadCombinationPointResult, not the ReadPointResult
    /// helper used for load-case results.
    /// </summary>
    internal static void SetXmlLoadCombinationPointResult(LoadTrans.Core.Clr.XmlRepository* r, LoadTrans.Core.Clr.LoadCombinationPointResult* result) {
        global::SolreVex.LoadTransferCore.Repository.XmlRepository typeManagedValue = GetXmlRepository((global::XmlRepositoryGcHandle*)*(void**)(r));
        global::SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationPointResult typeManagedValue2 = ReadLoadCombinationPointResult((global::LoadCombinationPointHandle*)*(void**)(result));
        typeManagedValue.setLoadCombinationPointResult(typeManagedValue2);
    }

    /// <summary>
    /// The superposition result is obtained with GetPointResultTarget from the result's first slot.
    /// </summary>
    internal static void SetXmlLoadSuperpositionPointResult(LoadTrans.Core.Clr.XmlRepository* r, LoadTrans.Core.Clr.LoadSuperpositionPointResult* result) {
        global::SolreVex.LoadTransferCore.Repository.XmlRepository typeManagedValue = GetXmlRepository((global::XmlRepositoryGcHandle*)*(void**)(r));
        global::SolreVex.LoadTransferCore.LoadSuperpositionResults.LoadSuperpositionPointResult typeManagedValue2 = GetPointResultTarget((global::PointResultHandle*)*(void**)(result));
        typeManagedValue.setLoadSuperpositionPointResult(typeManagedValue2);
    }

    /// <summary>
    /// The foundation-design combination result is read through ReadPointResultCopy from a
    /// FoundationCombinationPointHolder view of the slot.
    /// </summary>
    internal static void SetXmlFoundationDesignCombinationPointResult(LoadTrans.Core.Clr.XmlRepository* r, LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* result) {
        global::SolreVex.LoadTransferCore.Repository.XmlRepository typeManagedValue = GetXmlRepository((global::XmlRepositoryGcHandle*)*(void**)(r));
        global::SolreVex.LoadTransferCore.LoadCombinationResults.FoundationDesignCombinationPointResult typeManagedValue2 = ReadPointResultCopy((global::FoundationCombinationPointHolder*)*(void**)(result));
        typeManagedValue.setFoundationDesignCombinationPointResult(typeManagedValue2);
    }

    /// <summary>
    /// The foundation-design superposition result is read through GetPointResultFromHandleRef from
    /// a FoundationSuperpositionPointHolder view of the slot.
    /// </summary>
    internal static void SetXmlFoundationDesignSuperpositionPointResult(LoadTrans.Core.Clr.XmlRepository* r, LoadTrans.Core.Clr.FoundationDesignSuperpositionPointResult* result) {
        global::SolreVex.LoadTransferCore.Repository.XmlRepository typeManagedValue = GetXmlRepository((global::XmlRepositoryGcHandle*)*(void**)(r));
        global::SolreVex.LoadTransferCore.LoadSuperpositionResults.FoundationDesignSuperpositionPointResult typeManagedValue2 = GetPointResultFromHandleRef((global::FoundationSuperpositionPointHolder*)*(void**)(result));
        typeManagedValue.setFoundationDesignSuperpositionPointResult(typeManagedValue2);
    }

    /// <summary>
    /// Each Unwrap method returns the raw pointer held in a holder's first slot. Ownership stays
    /// with the holder and the slot is not cleared, so the caller must not delete the returned
    /// pointer; the matching Release method does that.
    /// </summary>
    internal static LoadTrans.Core.Clr.FoundationDesignSuperpositionCubicParabolaPartResult* UnwrapFoundationSuperpositionCubicPart(global::std.FoundationSuperpositionCubicPartHandle* r) {
        return (LoadTrans.Core.Clr.FoundationDesignSuperpositionCubicParabolaPartResult*)(*(void**)r);
    }

    internal static LoadTrans.Core.Clr.FoundationDesignSuperpositionQuadraticParabolaPartResult* UnwrapFoundationSuperpositionQuadraticPart(global::std.FoundationSuperpositionQuadraticPartHandle* r) {
        return (LoadTrans.Core.Clr.FoundationDesignSuperpositionQuadraticParabolaPartResult*)(*(void**)r);
    }

    internal static LoadTrans.Core.Clr.FoundationDesignSuperpositionEllipticalArcPartResult* UnwrapFoundationSuperpositionEllipticalPart(global::std.FoundationSuperpositionEllipticalPartHandle* r) {
        return (LoadTrans.Core.Clr.FoundationDesignSuperpositionEllipticalArcPartResult*)(*(void**)r);
    }

    internal static LoadTrans.Core.Clr.FoundationDesignSuperpositionCircularArcPartResult* UnwrapFoundationSuperpositionCircularPart(global::std.FoundationSuperpositionCircularPartHandle* r) {
        return (LoadTrans.Core.Clr.FoundationDesignSuperpositionCircularArcPartResult*)(*(void**)r);
    }

    internal static LoadTrans.Core.Clr.FoundationDesignSuperpositionStraightLinePartResult* UnwrapFoundationSuperpositionStraightPart(global::std.FoundationSuperpositionStraightPartHandle* r) {
        return (LoadTrans.Core.Clr.FoundationDesignSuperpositionStraightLinePartResult*)(*(void**)r);
    }

    /// <summary>
    /// Returns the held point result, or null for an empty holder, without changing the holder.
    /// </summary>
    internal static LoadTrans.Core.Clr.FoundationDesignSuperpositionPointResult* UnwrapFoundationSuperpositionPoint(global::std.FoundationSuperpositionPointHandle* r) {
        return (LoadTrans.Core.Clr.FoundationDesignSuperpositionPointResult*)(*(void**)r);
    }

    /// <summary>
    /// Destroys the held object, then returns its 8-byte block. The destroy step runs first because
    /// it is given the block's address, which must still be allocated at that point. An empty
    /// holder makes this a no-op. The slot is not zeroed, so a holder must be released at most
    /// once.
    /// </summary>
    internal static void ReleaseFoundationSuperpositionPoint(global::std.FoundationSuperpositionPointHandle* r) {
        void* ptr;
        ptr = *(void**)r;
        if (ptr != null) {
            // The point result's own cleanup runs through DisposePointResult before its memory is
            // deleted.
            DisposePointResult((global::LoadTrans.Core.Clr.FoundationDesignSuperpositionPointResult*)ptr);

            delete(ptr, 8);
        }
    }

    /// <summary>
    /// The combination part Unwrap methods use the same first-slot read as the superposition ones;
    /// only the returned pointer type differs.
    /// </summary>
    internal static LoadTrans.Core.Clr.FoundationDesignCombinationCubicParabolaPartResult* UnwrapFoundationCombinationCubicPart(global::std.FoundationCombinationCubicPartHandle* r) {
        return (LoadTrans.Core.Clr.FoundationDesignCombinationCubicParabolaPartResult*)(*(void**)r);
    }

    internal static LoadTrans.Core.Clr.FoundationDesignCombinationQuadraticParabolaPartResult* UnwrapFoundationCombinationQuadraticPart(global::std.FoundationCombinationQuadraticPartHandle* r) {
        return (LoadTrans.Core.Clr.FoundationDesignCombinationQuadraticParabolaPartResult*)(*(void**)r);
    }

    internal static LoadTrans.Core.Clr.FoundationDesignCombinationEllipticalArcPartResult* UnwrapFoundationCombinationEllipticalPart(global::std.FoundationCombinationEllipticalPartHandle* r) {
        return (LoadTrans.Core.Clr.FoundationDesignCombinationEllipticalArcPartResult*)(*(void**)r);
    }

    internal static LoadTrans.Core.Clr.FoundationDesignCombinationCircularArcPartResult* UnwrapFoundationCombinationCircularPart(global::std.FoundationCombinationCircularPartHandle* r) {
        return (LoadTrans.Core.Clr.FoundationDesignCombinationCircularArcPartResult*)(*(void**)r);
    }

    internal static LoadTrans.Core.Clr.FoundationDesignCombinationStraightLinePartResult* UnwrapFoundationCombinationStraightPart(global::std.FoundationCombinationStraightPartHandle* r) {
        return (LoadTrans.Core.Clr.FoundationDesignCombinationStraightLinePartResult*)(*(void**)r);
    }

    /// <summary>
    /// Returns the held combination point result without transferring ownership.
    /// </summary>
    internal static LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* UnwrapFoundationCombinationPoint(global::std.FoundationCombinationPointHandle* r) {
        return (LoadTrans.Core.Clr.FoundationDesignCombinationPointResult*)(*(void**)r);
    }

    /// <summary>
    /// Follows the same order as ReleaseFoundationSuperpositionPoint, but the cleanup step here is
    /// DestroyPointResult. An empty holder is skipped, and the holder's slot keeps its old value.
    /// </summary>
    internal static void ReleaseFoundationCombinationPoint(global::std.FoundationCombinationPointHandle* r) {
        void* ptr;
        ptr = *(void**)r;
        if (ptr != null) {
            DestroyPointResult((global::LoadTrans.Core.Clr.FoundationDesignCombinationPointResult*)ptr);

            delete(ptr, 8);
        }
    }

    /// <summary>
    /// The load-superposition Unwrap methods read the first slot exactly as the foundation variants
    /// do.
    /// </summary>
    internal static LoadTrans.Core.Clr.LoadSuperpositionCubicParabolaPartResult* UnwrapLoadSuperpositionCubicPart(global::std.LoadSuperpositionCubicPartHandle* r) {
        return (LoadTrans.Core.Clr.LoadSuperpositionCubicParabolaPartResult*)(*(void**)r);
    }

    internal static LoadTrans.Core.Clr.LoadSuperpositionQuadraticParabolaPartResult* UnwrapLoadSuperpositionQuadraticPart(global::std.LoadSuperpositionQuadraticPartHandle* r) {
        return (LoadTrans.Core.Clr.LoadSuperpositionQuadraticParabolaPartResult*)(*(void**)r);
    }

    internal static LoadTrans.Core.Clr.LoadSuperpositionEllipticalArcPartResult* UnwrapLoadSuperpositionEllipticalPart(global::std.LoadSuperpositionEllipticalPartHandle* r) {
        return (LoadTrans.Core.Clr.LoadSuperpositionEllipticalArcPartResult*)(*(void**)r);
    }

    internal static LoadTrans.Core.Clr.LoadSuperpositionCircularArcPartResult* UnwrapLoadSuperpositionCircularPart(global::std.LoadSuperpositionCircularPartHandle* r) {
        return (LoadTrans.Core.Clr.LoadSuperpositionCircularArcPartResult*)(*(void**)r);
    }

    internal static LoadTrans.Core.Clr.LoadSuperpositionStraightLinePartResult* UnwrapLoadSuperpositionStraightPart(global::std.LoadSuperpositionStraightPartHandle* r) {
        return (LoadTrans.Core.Clr.LoadSuperpositionStraightLinePartResult*)(*(void**)r);
    }

    /// <summary>
    /// Returns the held superposition point result; the holder still owns it afterwards.
    /// </summary>
    internal static LoadTrans.Core.Clr.LoadSuperpositionPointResult* UnwrapLoadSuperpositionPoint(global::std.LoadSuperpositionPointHandle* r) {
        return (LoadTrans.Core.Clr.LoadSuperpositionPointResult*)(*(void**)r);
    }

    /// <summary>
    /// Runs DisposePointResult on the held load-superposition result and then deletes its 8-byte
    /// block; an empty holder is a no-op.
    /// </summary>
    internal static void ReleaseLoadSuperpositionPoint(global::std.LoadSuperpositionPointHandle* r) {
        void* ptr;
        ptr = *(void**)r;
        if (ptr != null) {
            DisposePointResult((global::LoadTrans.Core.Clr.LoadSuperpositionPointResult*)ptr);

            delete(ptr, 8);
        }
    }

    /// <summary>
    /// The load-combination part Unwrap methods return the stored pointer as-is; a null slot yields
    /// null.
    /// </summary>
    internal static LoadTrans.Core.Clr.LoadCombinationCubicParabolaPartResult* UnwrapLoadCombinationCubicPart(global::std.LoadCombinationCubicPartHandle* r) {
        return (LoadTrans.Core.Clr.LoadCombinationCubicParabolaPartResult*)(*(void**)r);
    }

    internal static LoadTrans.Core.Clr.LoadCombinationQuadraticParabolaPartResult* UnwrapLoadCombinationQuadraticPart(global::std.LoadCombinationQuadraticPartHandle* r) {
        return (LoadTrans.Core.Clr.LoadCombinationQuadraticParabolaPartResult*)(*(void**)r);
    }

    internal static LoadTrans.Core.Clr.LoadCombinationEllipticalArcPartResult* UnwrapLoadCombinationEllipticalPart(global::std.LoadCombinationEllipticalPartHandle* r) {
        return (LoadTrans.Core.Clr.LoadCombinationEllipticalArcPartResult*)(*(void**)r);
    }

    internal static LoadTrans.Core.Clr.LoadCombinationCircularArcPartResult* UnwrapLoadCombinationCircularPart(global::std.LoadCombinationCircularPartHandle* r) {
        return (LoadTrans.Core.Clr.LoadCombinationCircularArcPartResult*)(*(void**)r);
    }

    internal static LoadTrans.Core.Clr.LoadCombinationStraightLinePartResult* UnwrapLoadCombinationStraightPart(global::std.LoadCombinationStraightPartHandle* r) {
        return (LoadTrans.Core.Clr.LoadCombinationStraightLinePartResult*)(*(void**)r);
    }

    /// <summary>
    /// The holder passed here is a LoadCombinationPointUniquePtr, but it is read the same way: its
    /// first slot is the held pointer.
    /// </summary>
    internal static LoadTrans.Core.Clr.LoadCombinationPointResult* UnwrapLoadCombinationPoint(global::std.LoadCombinationPointUniquePtr* r) {
        return (LoadTrans.Core.Clr.LoadCombinationPointResult*)(*(void**)r);
    }

    /// <summary>
    /// Cleans up through DisposeLoadCombinationPointResult before deleting the block; the slot is
    /// left unchanged.
    /// </summary>
    internal static void ReleaseLoadCombinationPoint(global::std.LoadCombinationPointUniquePtr* r) {
        void* ptr;
        ptr = *(void**)r;
        if (ptr != null) {
            DisposeLoadCombinationPointResult((global::LoadTrans.Core.Clr.LoadCombinationPointResult*)ptr);

            delete(ptr, 8);
        }
    }

    /// <summary>
    /// The Set/Clear pairs for DoubleVector, LoadCaseVector, LoadCaseCollectionVector, PointVector
    /// and IntVector only forward to their Store and Reset methods. Values are passed on by pointer
    /// exactly as received.
    /// </summary>
    internal static void SetDoubleValue(global::std.DoubleVector* r, double* _Val) {
        StoreDoubleValue(r, _Val);
    }

    /// <summary>
    /// Delegates the whole operation to ResetDoubleValue; nothing is read from or written to r
    /// here.
    /// </summary>
    internal static void ClearDoubleValue(global::std.DoubleVector* r) {
        ResetDoubleValue(r);
    }

    /// <summary>
    /// The load-case Unwrap methods read the held pointer from the first slot, like every other
    /// Unwrap in this class.
    /// </summary>
    internal static LoadTrans.Core.Clr.LoadCaseCubicParabolaPartResult* UnwrapLoadCaseCubicPart(global::std.LoadCaseCubicPartHandle* r) {
        return (LoadTrans.Core.Clr.LoadCaseCubicParabolaPartResult*)(*(void**)r);
    }

    internal static LoadTrans.Core.Clr.LoadCaseQuadraticParabolaPartResult* UnwrapLoadCaseQuadraticPart(global::std.LoadCaseQuadraticPartHandle* r) {
        return (LoadTrans.Core.Clr.LoadCaseQuadraticParabolaPartResult*)(*(void**)r);
    }

    internal static LoadTrans.Core.Clr.LoadCaseEllipticalArcPartResult* UnwrapLoadCaseEllipticalPart(global::std.LoadCaseEllipticalPartHandle* r) {
        return (LoadTrans.Core.Clr.LoadCaseEllipticalArcPartResult*)(*(void**)r);
    }

    internal static LoadTrans.Core.Clr.LoadCaseCircularArcPartResult* UnwrapLoadCaseCircularPart(global::std.LoadCaseCircularPartHandle* r) {
        return (LoadTrans.Core.Clr.LoadCaseCircularArcPartResult*)(*(void**)r);
    }

    internal static LoadTrans.Core.Clr.LoadCaseStraightLinePartResult* UnwrapLoadCaseStraightPart(global::std.LoadCaseStraightPartHandle* r) {
        return (LoadTrans.Core.Clr.LoadCaseStraightLinePartResult*)(*(void**)r);
    }

    /// <summary>
    /// Returns the held load-case point result; ownership stays with the holder.
    /// </summary>
    internal static LoadTrans.Core.Clr.LoadCasePointResult* UnwrapLoadCasePoint(global::std.LoadCasePointUniquePtr* r) {
        return (LoadTrans.Core.Clr.LoadCasePointResult*)(*(void**)r);
    }

    /// <summary>
    /// Destroys the held load-case point result with DestroyPointResult before deleting its block.
    /// An empty holder is skipped, and the slot is not cleared.
    /// </summary>
    internal static void ReleaseLoadCasePoint(global::std.LoadCasePointUniquePtr* r) {
        void* ptr;
        ptr = *(void**)r;
        if (ptr != null) {
            DestroyPointResult((global::LoadTrans.Core.Clr.LoadCasePointResult*)ptr);

            delete(ptr, 8);
        }
    }

    /// <summary>
    /// Forwards the LoadCase pointer unchanged to StoreLoadCase; any copying or ownership handling
    /// happens there.
    /// </summary>
    internal static void SetLoadCase(global::std.LoadCaseVector* r, LoadTrans.Core.Clr.LoadCase* _Val) {
        StoreLoadCase(r, _Val);
    }

    internal static void ClearLoadCase(global::std.LoadCaseVector* r) {
        ResetLoadCase(r);
    }

    /// <summary>
    /// Forwards the collection pointer to StoreLoadCaseCollection; the matching clear goes through
    /// ResetLoadCaseCollection.
    /// </summary>
    internal static void SetLoadCaseCollection(global::std.LoadCaseCollectionVector* r, global::std.LoadCaseCollection* _Val) {
        StoreLoadCaseCollection(r, _Val);
    }

    internal static void ClearLoadCaseCollection(global::std.LoadCaseCollectionVector* r) {
        ResetLoadCaseCollection(r);
    }

    /// <summary>
    /// Returns the held Point without taking ownership; ReleasePoint is what frees it.
    /// </summary>
    internal static LoadTrans.Core.Clr.Point* UnwrapPoint(global::std.PointUniquePtr* r) {
        return (LoadTrans.Core.Clr.Point*)(*(void**)r);
    }

    /// <summary>
    /// Runs DestroyPoint on the held Point and then deletes its 8-byte block. An empty holder does
    /// nothing, and the holder's slot keeps its old value.
    /// </summary>
    internal static void ReleasePoint(global::std.PointUniquePtr* r) {
        void* ptr;
        ptr = *(void**)r;
        if (ptr != null) {
            DestroyPoint((global::LoadTrans.Core.Clr.Point*)ptr);

            delete(ptr, 8);
        }
    }

    /// <summary>
    /// Forwards to StorePoint; clearing the vector goes through ClearPoint and ResetPoint.
    /// </summary>
    internal static void SetPoint(global::std.PointVector* r, LoadTrans.Core.Clr.Point* _Val) {
        StorePoint(r, _Val);
    }

    internal static void ClearPoint(global::std.PointVector* r) {
        ResetPoint(r);
    }

    /// <summary>
    /// Forwards the int pointer to StoreIntValue; the value is not read or copied in this method.
    /// </summary>
    internal static void SetIntValue(global::std.IntVector* r, int* _Val) {
        StoreIntValue(r, _Val);
    }

    internal static void ClearIntValue(global::std.IntVector* r) {
        ResetIntValue(r);
    }

    /// <summary>
    /// Each Set method from here on retargets the existing GCHandle in r's first slot to value and
    /// returns r. No handle is allocated, so the slot must already hold a live handle; a zeroed
    /// slot makes the conversion throw InvalidOperationException. Every holder of the same handle
    /// value sees the new target at once.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    [global::System.Security.SecurityCritical]
    internal static global::FoundationSuperpositionCubicPartHolder* SetFoundationSuperpositionCubicPart(global::FoundationSuperpositionCubicPartHolder* r, global::SolreVex.LoadTransferCore.LoadSuperpositionResults.FoundationDesignSuperpositionCubicParabolaPartResult value) {
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)((global::System.IntPtr)(*(void**)r));
        // Setting Target on the local GCHandle copy changes the shared runtime entry, so the
        // stored slot value itself never needs rewriting.
        handle.Target = value;
        return r;
    }

    /// <summary>
    /// Same retargeting, for a quadratic parabola part; value may be null, which leaves the handle
    /// alive with no target.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    [global::System.Security.SecurityCritical]
    internal static global::FoundationSuperpositionQuadraticPartHolder* SetFoundationSuperpositionQuadraticPart(global::FoundationSuperpositionQuadraticPartHolder* r, global::SolreVex.LoadTransferCore.LoadSuperpositionResults.FoundationDesignSuperpositionQuadraticParabolaPartResult value) {
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)((global::System.IntPtr)(*(void**)r));
        handle.Target = value;
        return r;
    }

    /// <summary>
    /// The handle type differs from the holder types above, but the layout used is the same: the
    /// handle value sits in the first slot.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    [global::System.Security.SecurityCritical]
    internal static global::FoundationDesignSuperpositionEllipticalArcPartHandle* SetFoundationSuperpositionEllipticalPart(global::FoundationDesignSuperpositionEllipticalArcPartHandle* r, global::SolreVex.LoadTransferCore.LoadSuperpositionResults.FoundationDesignSuperpositionEllipticalArcPartResult value) {
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)((global::System.IntPtr)(*(void**)r));
        handle.Target = value;
        return r;
    }

    /// <summary>
    /// Uses an ArcPartHandle view of the slot for the circular arc part; the retargeting steps are
    /// unchanged.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    [global::System.Security.SecurityCritical]
    internal static global::ArcPartHandle* SetFoundationSuperpositionCircularPart(global::ArcPartHandle* r, global::SolreVex.LoadTransferCore.LoadSuperpositionResults.FoundationDesignSuperpositionCircularArcPartResult value) {
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)((global::System.IntPtr)(*(void**)r));
        handle.Target = value;
        return r;
    }

    [global::System.Diagnostics.DebuggerStepThrough]
    [global::System.Security.SecurityCritical]
    internal static global::FoundationSuperpositionStraightPartHolder* SetFoundationSuperpositionStraightPart(global::FoundationSuperpositionStraightPartHolder* r, global::SolreVex.LoadTransferCore.LoadSuperpositionResults.FoundationDesignSuperpositionStraightLinePartResult value) {
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)((global::System.IntPtr)(*(void**)r));
        handle.Target = value;
        return r;
    }

    /// <summary>
    /// The point-level setter works like the part setters: the handle keeps its identity and only
    /// its target changes.
    /// </summary>
    [global::System.Security.SecurityCritical]
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static global::FoundationSuperpositionPointHolder* SetFoundationSuperpositionPoint(global::FoundationSuperpositionPointHolder* r, global::SolreVex.LoadTransferCore.LoadSuperpositionResults.FoundationDesignSuperpositionPointResult value) {
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)((global::System.IntPtr)(*(void**)r));
        handle.Target = value;
        return r;
    }

    /// <summary>
    /// This starts the combination-side setters. They follow the same steps with combination result
    /// types, using CubicParabolaPartHandle as the slot view here.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    [global::System.Security.SecurityCritical]
    internal static global::CubicParabolaPartHandle* SetFoundationCombinationCubicPart(global::CubicParabolaPartHandle* r, global::SolreVex.LoadTransferCore.LoadCombinationResults.FoundationDesignCombinationCubicParabolaPartResult value) {
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)((global::System.IntPtr)(*(void**)r));
        handle.Target = value;
        return r;
    }

    [global::System.Diagnostics.DebuggerStepThrough]
    [global::System.Security.SecurityCritical]
    internal static global::FoundationCombinationQuadraticPartHolder* SetFoundationCombinationQuadraticPart(global::FoundationCombinationQuadraticPartHolder* r, global::SolreVex.LoadTransferCore.LoadCombinationResults.FoundationDesignCombinationQuadraticParabolaPartResult value) {
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)((global::System.IntPtr)(*(void**)r));
        handle.Target = value;
        return r;
    }

    [global::System.Security.SecurityCritical]
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static global::EllipticalArcPartHandle* SetFoundationCombinationEllipticalPart(global::EllipticalArcPartHandle* r, global::SolreVex.LoadTransferCore.LoadCombinationResults.FoundationDesignCombinationEllipticalArcPartResult value) {
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)((global::System.IntPtr)(*(void**)r));
        handle.Target = value;
        return r;
    }

    [global::System.Diagnostics.DebuggerStepThrough]
    [global::System.Security.SecurityCritical]
    internal static global::CircularArcPartHandle* SetFoundationCombinationCircularPart(global::CircularArcPartHandle* r, global::SolreVex.LoadTransferCore.LoadCombinationResults.FoundationDesignCombinationCircularArcPartResult value) {
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)((global::System.IntPtr)(*(void**)r));
        handle.Target = value;
        return r;
    }

    [global::System.Diagnostics.DebuggerStepThrough]
    [global::System.Security.SecurityCritical]
    internal static global::FoundationCombinationStraightPartHolder* SetFoundationCombinationStraightPart(global::FoundationCombinationStraightPartHolder* r, global::SolreVex.LoadTransferCore.LoadCombinationResults.FoundationDesignCombinationStraightLinePartResult value) {
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)((global::System.IntPtr)(*(void**)r));
        handle.Target = value;
        return r;
    }

    /// <summary>
    /// Points an existing combination point handle at value; afterwards the previous target is no
    /// longer referenced through this handle.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    [global::System.Security.SecurityCritical]
    internal static global::FoundationCombinationPointHolder* SetFoundationCombinationPoint(global::FoundationCombinationPointHolder* r, global::SolreVex.LoadTransferCore.LoadCombinationResults.FoundationDesignCombinationPointResult value) {
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)((global::System.IntPtr)(*(void**)r));
        handle.Target = value;
        return r;
    }

    /// <summary>
    /// This starts the load-superposition setters, which repeat the same read-handle-and-set-Target
    /// sequence.
    /// </summary>
    [global::System.Security.SecurityCritical]
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static global::LoadSuperpositionCubicParabolaPartHandle* SetLoadSuperpositionCubicPart(global::LoadSuperpositionCubicParabolaPartHandle* r, global::SolreVex.LoadTransferCore.LoadSuperpositionResults.LoadSuperpositionCubicParabolaPartResult value) {
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)((global::System.IntPtr)(*(void**)r));
        handle.Target = value;
        return r;
    }

    [global::System.Diagnostics.DebuggerStepThrough]
    [global::System.Security.SecurityCritical]
    internal static global::LoadSuperpositionQuadraticPartHolder* SetLoadSuperpositionQuadraticPart(global::LoadSuperpositionQuadraticPartHolder* r, global::SolreVex.LoadTransferCore.LoadSuperpositionResults.LoadSuperpositionQuadraticParabolaPartResult value) {
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)((global::System.IntPtr)(*(void**)r));
        handle.Target = value;
        return r;
    }

    [global::System.Security.SecurityCritical]
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static global::LoadSuperpositionEllipticalArcPartHandle* SetLoadSuperpositionEllipticalPart(global::LoadSuperpositionEllipticalArcPartHandle* r, global::SolreVex.LoadTransferCore.LoadSuperpositionResults.LoadSuperpositionEllipticalArcPartResult value) {
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)((global::System.IntPtr)(*(void**)r));
        handle.Target = value;
        return r;
    }

    [global::System.Diagnostics.DebuggerStepThrough]
    [global::System.Security.SecurityCritical]
    internal static global::LoadSuperpositionCircularArcPartHandle* SetLoadSuperpositionCircularPart(global::LoadSuperpositionCircularArcPartHandle* r, global::SolreVex.LoadTransferCore.LoadSuperpositionResults.LoadSuperpositionCircularArcPartResult value) {
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)((global::System.IntPtr)(*(void**)r));
        handle.Target = value;
        return r;
    }

    /// <summary>
    /// The straight-line part setter completes the superposition group; like the others, it returns
    /// r unchanged.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    [global::System.Security.SecurityCritical]
    internal static global::LoadSuperpositionStraightPartHolder* SetLoadSuperpositionStraightPart(global::LoadSuperpositionStraightPartHolder* r, global::SolreVex.LoadTransferCore.LoadSuperpositionResults.LoadSuperpositionStraightLinePartResult value) {
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)((global::System.IntPtr)(*(void**)r));
        handle.Target = value;
        return r;
    }

    /// <summary>
    /// This starts the load-combination setters; the handle must have been allocated before this
    /// call.
    /// </summary>
    [global::System.Security.SecurityCritical]
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static global::CubicParabolaResultHandle* SetLoadCombinationCubicPart(global::CubicParabolaResultHandle* r, global::SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationCubicParabolaPartResult value) {
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)((global::System.IntPtr)(*(void**)r));
        handle.Target = value;
        return r;
    }

    [global::System.Diagnostics.DebuggerStepThrough]
    [global::System.Security.SecurityCritical]
    internal static global::LoadCombinationQuadraticPartHolder* SetLoadCombinationQuadraticPart(global::LoadCombinationQuadraticPartHolder* r, global::SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationQuadraticParabolaPartResult value) {
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)((global::System.IntPtr)(*(void**)r));
        handle.Target = value;
        return r;
    }

    [global::System.Security.SecurityCritical]
    [global::System.Diagnostics.DebuggerStepThrough]
    internal static global::EllipticalArcResultHandle* SetLoadCombinationEllipticalPart(global::EllipticalArcResultHandle* r, global::SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationEllipticalArcPartResult value) {
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)((global::System.IntPtr)(*(void**)r));
        handle.Target = value;
        return r;
    }

    /// <summary>
    /// Retargets the circular arc part handle; the same live-handle precondition applies, and r is
    /// returned for chaining.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough]
    [global::System.Security.SecurityCritical]
    internal static global::CircularArcResultHandle* SetLoadCombinationCircularPart(global::CircularArcResultHandle* r, global::SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationCircularArcPartResult value) {
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)((global::System.IntPtr)(*(void**)r));
        handle.Target = value;
        return r;
    }
}
