/*
 * Links native-side holders to managed objects and manages the lifetime of what those holders own.
 * One group retargets a GC handle, kept in a slot's first 64-bit word, to a result or curve
 * object. Another allocates, reads and frees the handle that roots an XmlRepository and tears down
 * its eight-byte wrapper. The rest reinterpret an owner's address as its deleter or allocator,
 * delete owned objects by tearing them down before releasing them, and move ownership between
 * one-word holders by clearing the source. Zero in a slot or holder means empty, and a handle must
 * be allocated before use and freed once.
 */
using System;
using System.Diagnostics;
using System.Security;

static unsafe partial class Module1
{
    /// <summary>
    /// Each Assign/Set method here follows the same rule: read the handle stored in the first word
    /// of r, point it at t, and return r so calls can be chained.
    /// </summary>
    [DebuggerStepThrough, SecurityCritical]
    internal static unsafe LoadCombinationStraightLinePartHandle* AssignStraightLinePartHandle( LoadCombinationStraightLinePartHandle* r,  SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationStraightLinePartResult t )
    {
      // The handle word was allocated earlier; this only swaps its target and never allocates or
      // frees, so ownership of the handle stays with the native holder.
      IntPtr s = new IntPtr( *(long*)( r ) );
      // The cast is GCHandle's explicit conversion from IntPtr, which throws
      // InvalidOperationException when the word is zero, so an empty slot fails here before any
      // target is set.
      System.Runtime.InteropServices.GCHandle x = (System.Runtime.InteropServices.GCHandle)(s);
      // Setting Target on a handle that has already been freed or was never allocated throws, so
      // the holder must be live.
      x.Target = (object)(t);
      // x is only a local copy of the handle struct, yet nothing is written back to r. The target
      // lives in the runtime's handle table, so every copy of the same handle value, including the
      // one in the slot, now reaches t.
      return r;
    }

    /// <summary>
    /// The overload is picked by the pointer type. This one stores a load-combination point result;
    /// the LoadCasePointHandle overload further down stores a load-case point result into its slot
    /// in the same way.
    /// </summary>
    [DebuggerStepThrough, SecurityCritical]
    internal static unsafe LoadCombinationPointHandle* AssignPointResultHandle( LoadCombinationPointHandle* r,  SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationPointResult t )
    {
      // The handle value is read as a full 64-bit integer and wrapped in an IntPtr with no
      // narrowing cast, so the exact value stored in the slot reaches the conversion.
      IntPtr s = new IntPtr( *(long*)( r ) );
      System.Runtime.InteropServices.GCHandle x = (System.Runtime.InteropServices.GCHandle)(s);
      // Target accepts any object, so nothing here checks that t has the same type as the handle's
      // previous target. Keeping each slot to one type depends on callers choosing the right
      // overload.
      x.Target = (object)(t);
      return r;
    }

    /// <summary>
    /// Stores a load-case cubic parabola part result. Whatever the handle held before is no longer
    /// referenced through it and can be collected once nothing else refers to it.
    /// </summary>
    [DebuggerStepThrough, SecurityCritical]
    internal static unsafe LoadCaseCubicParabolaPartHandle* AssignCubicParabolaPartResult( LoadCaseCubicParabolaPartHandle* r,  SolreVex.LoadTransferCore.LoadCaseResults.LoadCaseCubicParabolaPartResult t )
    {
      IntPtr s = new IntPtr( *(long*)( r ) );
      System.Runtime.InteropServices.GCHandle x = (System.Runtime.InteropServices.GCHandle)(s);
      x.Target = (object)(t);
      return r;
    }

    /// <summary>
    /// Stores a load-case quadratic parabola part result, going by the parameter type rather than
    /// the handle type's name. The steps are the same as in the other setters.
    /// </summary>
    [DebuggerStepThrough, SecurityCritical]
    internal static unsafe CaseResultHandle* SetCaseResultTarget( CaseResultHandle* r,  SolreVex.LoadTransferCore.LoadCaseResults.LoadCaseQuadraticParabolaPartResult t )
    {
      IntPtr s = new IntPtr( *(long*)( r ) );
      System.Runtime.InteropServices.GCHandle x = (System.Runtime.InteropServices.GCHandle)(s);
      x.Target = (object)(t);
      return r;
    }

    /// <summary>
    /// Retargets the existing handle in place instead of making a new one, so the caller's slot and
    /// every other copy of that handle value reach t afterwards.
    /// </summary>
    [DebuggerStepThrough, SecurityCritical]
    internal static unsafe LoadCaseEllipticalArcPartHandle* CopyEllipticalArcHandle( LoadCaseEllipticalArcPartHandle* r,  SolreVex.LoadTransferCore.LoadCaseResults.LoadCaseEllipticalArcPartResult t )
    {
      IntPtr s = new IntPtr( *(long*)( r ) );
      System.Runtime.InteropServices.GCHandle x = (System.Runtime.InteropServices.GCHandle)(s);
      x.Target = (object)(t);
      return r;
    }

    /// <summary>
    /// Stores a load-case circular arc part result. Returning r lets a caller assign and then pass
    /// the same slot on in one expression.
    /// </summary>
    [DebuggerStepThrough, SecurityCritical]
    internal static unsafe LoadCaseCircularArcPartHandle* AssignCircularArcPartResult( LoadCaseCircularArcPartHandle* r,  SolreVex.LoadTransferCore.LoadCaseResults.LoadCaseCircularArcPartResult t )
    {
      IntPtr s = new IntPtr( *(long*)( r ) );
      System.Runtime.InteropServices.GCHandle x = (System.Runtime.InteropServices.GCHandle)(s);
      x.Target = (object)(t);
      return r;
    }

    /// <summary>
    /// Uses the same retargeting for a load-case straight line part result. A zero slot throws in
    /// the conversion, as in every setter here.
    /// </summary>
    [DebuggerStepThrough, SecurityCritical]
    internal static unsafe LoadCaseStraightLinePartHandle* SetStraightLinePartTarget( LoadCaseStraightLinePartHandle* r,  SolreVex.LoadTransferCore.LoadCaseResults.LoadCaseStraightLinePartResult t )
    {
      IntPtr s = new IntPtr( *(long*)( r ) );
      System.Runtime.InteropServices.GCHandle x = (System.Runtime.InteropServices.GCHandle)(s);
      x.Target = (object)(t);
      return r;
    }

    /// <summary>
    /// This is the load-case counterpart of the load-combination AssignPointResultHandle above. The
    /// two share a name and are told apart only by the handle pointer type and the result type.
    /// </summary>
    [DebuggerStepThrough, SecurityCritical]
    internal static unsafe LoadCasePointHandle* AssignPointResultHandle( LoadCasePointHandle* r,  SolreVex.LoadTransferCore.LoadCaseResults.LoadCasePointResult t )
    {
      IntPtr s = new IntPtr( *(long*)( r ) );
      System.Runtime.InteropServices.GCHandle x = (System.Runtime.InteropServices.GCHandle)(s);
      x.Target = (object)(t);
      return r;
    }

    /// <summary>
    /// Stores a LoadCase from the database representation types into the slot's handle. The handle
    /// is neither freed nor reallocated, so its lifetime stays with whoever allocated it.
    /// </summary>
    [DebuggerStepThrough, SecurityCritical]
    internal static unsafe LoadCaseHandle* AssignLoadCaseHandle( LoadCaseHandle* r,  SolreVex.LoadTransferCore.DatabaseRepresentation.LoadCase t )
    {
      IntPtr s = new IntPtr( *(long*)( r ) );
      System.Runtime.InteropServices.GCHandle x = (System.Runtime.InteropServices.GCHandle)(s);
      x.Target = (object)(t);
      return r;
    }

    /// <summary>
    /// The next five setters store plain curve objects rather than results, each into its own
    /// handle type: elliptical arc, cubic parabola, quadratic parabola, straight line and circular
    /// arc.
    /// </summary>
    [DebuggerStepThrough, SecurityCritical]
    internal static unsafe EllipticalArcHandle* AssignEllipticalArcHandle( EllipticalArcHandle* r,  SolreVex.LoadTransferCore.CurveTypes.EllipticalArc t )
    {
      IntPtr s = new IntPtr( *(long*)( r ) );
      System.Runtime.InteropServices.GCHandle x = (System.Runtime.InteropServices.GCHandle)(s);
      x.Target = (object)(t);
      return r;
    }

    /// <summary>
    /// Stores a cubic parabola curve; the handle word in the slot keeps its value, and only the
    /// object it reaches changes.
    /// </summary>
    [DebuggerStepThrough, SecurityCritical]
    internal static unsafe CubicParabolaHandle* AssignCubicParabolaHandle( CubicParabolaHandle* r,  SolreVex.LoadTransferCore.CurveTypes.CubicParabola t )
    {
      IntPtr s = new IntPtr( *(long*)( r ) );
      System.Runtime.InteropServices.GCHandle x = (System.Runtime.InteropServices.GCHandle)(s);
      x.Target = (object)(t);
      return r;
    }

    /// <summary>
    /// Stores a quadratic parabola curve. Passing a slot whose handle has been freed elsewhere
    /// fails in the Target setter rather than silently.
    /// </summary>
    [DebuggerStepThrough, SecurityCritical]
    internal static unsafe QuadraticParabolaHandle* AssignQuadraticParabolaHandle( QuadraticParabolaHandle* r,  SolreVex.LoadTransferCore.CurveTypes.QuadraticParabola t )
    {
      IntPtr s = new IntPtr( *(long*)( r ) );
      System.Runtime.InteropServices.GCHandle x = (System.Runtime.InteropServices.GCHandle)(s);
      x.Target = (object)(t);
      return r;
    }

    /// <summary>
    /// Stores a straight line curve. The same slot can be retargeted any number of times without
    /// allocating.
    /// </summary>
    [DebuggerStepThrough, SecurityCritical]
    internal static unsafe StraightLineHandle* AssignStraightLineHandle( StraightLineHandle* r,  SolreVex.LoadTransferCore.CurveTypes.StraightLine t )
    {
      IntPtr s = new IntPtr( *(long*)( r ) );
      System.Runtime.InteropServices.GCHandle x = (System.Runtime.InteropServices.GCHandle)(s);
      x.Target = (object)(t);
      return r;
    }

    /// <summary>
    /// Stores a circular arc curve. It is the last of the five curve setters and follows the same
    /// three steps.
    /// </summary>
    [DebuggerStepThrough, SecurityCritical]
    internal static unsafe CircularArcHandle* AssignCircularArcHandle( CircularArcHandle* r,  SolreVex.LoadTransferCore.CurveTypes.CircularArc t )
    {
      IntPtr s = new IntPtr( *(long*)( r ) );
      System.Runtime.InteropServices.GCHandle x = (System.Runtime.InteropServices.GCHandle)(s);
      x.Target = (object)(t);
      return r;
    }

    /// <summary>
    /// Stores a database Point. Like the others, it needs the slot to hold a live handle, because a
    /// zero word throws in the conversion.
    /// </summary>
    [DebuggerStepThrough, SecurityCritical]
    internal static unsafe PointHandle* AssignPointHandle( PointHandle* r,  SolreVex.LoadTransferCore.DatabaseRepresentation.Point t )
    {
      IntPtr s = new IntPtr( *(long*)( r ) );
      System.Runtime.InteropServices.GCHandle x = (System.Runtime.InteropServices.GCHandle)(s);
      x.Target = (object)(t);
      return r;
    }

    /// <summary>
    /// Uses the same steps for a LoadTransferInfo. The returned pointer is the slot itself, not a
    /// new holder.
    /// </summary>
    [DebuggerStepThrough, SecurityCritical]
    internal static unsafe LoadTransferInfoHandle* SetHandleTarget( LoadTransferInfoHandle* r,  SolreVex.LoadTransferCore.DatabaseRepresentation.LoadTransferInfo t )
    {
      IntPtr s = new IntPtr( *(long*)( r ) );
      System.Runtime.InteropServices.GCHandle x = (System.Runtime.InteropServices.GCHandle)(s);
      x.Target = (object)(t);
      return r;
    }

    /// <summary>
    /// Reads without changing anything: the handle stays allocated and the slot keeps its value.
    /// After FreeXmlRepositoryHandle has zeroed the slot, the conversion throws instead of
    /// returning an object.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe SolreVex.LoadTransferCore.Repository.XmlRepository GetXmlRepository( XmlRepositoryGcHandle* r )
    {
      IntPtr s = new IntPtr( *(long*)( r ) );
      System.Runtime.InteropServices.GCHandle t = (System.Runtime.InteropServices.GCHandle)(s);
      // The cast throws if the handle's target is not an XmlRepository, and returns null if the
      // target was cleared.
      return (SolreVex.LoadTransferCore.Repository.XmlRepository)(t.Target);
    }

    /// <summary>
    /// Free releases the handle, so the repository becomes collectible once nothing else refers to
    /// it. The slot is then set to zero, so any later Get or Assign on it throws in the conversion
    /// instead of reaching a released handle.
    /// </summary>
    [DebuggerStepThrough, SecurityCritical]
    internal static unsafe void FreeXmlRepositoryHandle( XmlRepositoryGcHandle* r )
    {
      IntPtr s = new IntPtr( *(long*)( r ) );
      System.Runtime.InteropServices.GCHandle t = (System.Runtime.InteropServices.GCHandle)(s);
      // Freeing twice, or freeing a zero handle, throws; callers must free each allocated handle
      // exactly once.
      t.Free();
      *(long*)( r ) = 0L;
    }

    /// <summary>
    /// The slot is overwritten without being read, so it must be empty or hold a handle that was
    /// already freed. Otherwise that earlier handle stays allocated with no word left to free it
    /// through. Pair each call with exactly one FreeXmlRepositoryHandle.
    /// </summary>
    internal static unsafe XmlRepositoryGcHandle* AllocateXmlRepositoryHandle( XmlRepositoryGcHandle* r,  SolreVex.LoadTransferCore.Repository.XmlRepository t )
    {
      // A normal (not pinned) handle keeps the repository alive for as long as native code holds
      // the slot, while still letting the collector move it.
      IntPtr s = (IntPtr)( System.Runtime.InteropServices.GCHandle.Alloc( (object)(t) ) );
      *(long*)( r ) = (long)( s.ToPointer() );
      // Returns the slot so a caller can fill it and use it in one expression. From here on the
      // slot owns the new handle.
      return r;
    }

    /// <summary>
    /// Returns the wrapper address stored in the slot without taking ownership. A zero slot yields
    /// null, and the slot is still the one that deletes the wrapper.
    /// </summary>
    internal static unsafe LoadTrans.Core.Clr.XmlRepositoryWrapper* GetXmlRepositoryWrapper( std.XmlRepositoryWrapperHandle* r )
    {
      return (LoadTrans.Core.Clr.XmlRepositoryWrapper*)( *(long*)( r ) );
    }

    /// <summary>
    /// The slot keeps the old wrapper address after this returns, so it must not be read or deleted
    /// again.
    /// </summary>
    internal static unsafe void DeleteXmlRepositoryWrapper( std.XmlRepositoryWrapperHandle* r )
    {
      // The slot holds the wrapper address as a 64-bit integer; zero means no wrapper is owned, so
      // deleting an empty slot does nothing.
      ulong t = (ulong)( *(long*)( r ) );
      if( t != 0ul )
      {
        // The stored integer becomes a pointer only after the zero test, so an empty slot never
        // reaches the handle code.
        LoadTrans.Core.Clr.XmlRepositoryWrapper* s = (LoadTrans.Core.Clr.XmlRepositoryWrapper*)( t );
        // The wrapper's first eight bytes are its GC handle, which is why the wrapper pointer can
        // be reinterpreted as the handle slot; the handle must be freed before the eight-byte
        // block is released, or the managed repository stays rooted forever.
        FreeXmlRepositoryHandle( (XmlRepositoryGcHandle*)( s ) );
        // Eight bytes is the whole wrapper: it holds nothing but the handle word.
        delete( (void*)( s ), 8ul );
      }
    }

    /// <summary>
    /// Each GetDeleter only reinterprets the owner's address, so the deleter is stored at the very
    /// start of the owner and takes no space of its own.
    /// </summary>
    internal static unsafe std.FoundationSuperpositionCubicPartDeleter* GetDeleter( std.FoundationSuperpositionCubicPartOwner* r )
    {
      // For example, an owner at address A yields a deleter pointer equal to A. Nothing is read or
      // written, so the result is valid only while the owner is.
      return (std.FoundationSuperpositionCubicPartDeleter*)( r );
    }

    /// <summary>
    /// The six foundation-superposition overloads differ only in their owner and deleter types;
    /// each is a single cast.
    /// </summary>
    internal static unsafe std.FoundationSuperpositionQuadraticPartDeleter* GetDeleter( std.FoundationSuperpositionQuadraticPartOwner* r )
    {
      return (std.FoundationSuperpositionQuadraticPartDeleter*)( r );
    }

    internal static unsafe std.FoundationSuperpositionEllipticalPartDeleter* GetDeleter( std.FoundationSuperpositionEllipticalPartOwner* r )
    {
      return (std.FoundationSuperpositionEllipticalPartDeleter*)( r );
    }

    internal static unsafe std.FoundationSuperpositionCircularPartDeleter* GetDeleter( std.FoundationSuperpositionCircularPartOwner* r )
    {
      return (std.FoundationSuperpositionCircularPartDeleter*)( r );
    }

    internal static unsafe std.FoundationSuperpositionStraightPartDeleter* GetDeleter( std.FoundationSuperpositionStraightPartOwner* r )
    {
      return (std.FoundationSuperpositionStraightPartDeleter*)( r );
    }

    internal static unsafe std.FoundationSuperpositionPointDeleter* GetDeleter( std.FoundationSuperpositionPointOwner* r )
    {
      // The point deleter obtained here is the one taken by the DeleteOwned overload defined right
      // below.
      return (std.FoundationSuperpositionPointDeleter*)( r );
    }

    /// <summary>
    /// A null pointer is allowed and ignored. Otherwise the result is torn down first and then its
    /// eight-byte block is released, the same order as the scalar deleting destructors below.
    /// </summary>
    internal static unsafe void DeleteOwned( std.FoundationSuperpositionPointDeleter* r,  LoadTrans.Core.Clr.FoundationDesignSuperpositionPointResult* _Ptr )
    {
      if( _Ptr != null )
      {
        // Teardown runs while the block is still allocated. Swapping the two calls would hand
        // DisposePointResult memory that has already been released.
        DisposePointResult( _Ptr );
        // The size given back is eight bytes, the same figure used by every delete call in this
        // file.
        delete( (void*)( _Ptr ), 8ul );
      }
    }

    /// <summary>
    /// The six foundation-combination overloads repeat the same reinterpretation for their own
    /// owner and deleter types.
    /// </summary>
    internal static unsafe std.FoundationCombinationCubicPartDeleter* GetDeleter( std.FoundationCombinationCubicPartOwner* r )
    {
      return (std.FoundationCombinationCubicPartDeleter*)( r );
    }

    internal static unsafe std.FoundationCombinationQuadraticPartDeleter* GetDeleter( std.FoundationCombinationQuadraticPartOwner* r )
    {
      return (std.FoundationCombinationQuadraticPartDeleter*)( r );
    }

    internal static unsafe std.FoundationCombinationEllipticalPartDeleter* GetDeleter( std.FoundationCombinationEllipticalPartOwner* r )
    {
      return (std.FoundationCombinationEllipticalPartDeleter*)( r );
    }

    internal static unsafe std.FoundationCombinationCircularPartDeleter* GetDeleter( std.FoundationCombinationCircularPartOwner* r )
    {
      return (std.FoundationCombinationCircularPartDeleter*)( r );
    }

    internal static unsafe std.FoundationCombinationStraightPartDeleter* GetDeleter( std.FoundationCombinationStraightPartOwner* r )
    {
      return (std.FoundationCombinationStraightPartDeleter*)( r );
    }

    internal static unsafe std.FoundationCombinationPointDeleter* GetDeleter( std.FoundationCombinationPointOwner* r )
    {
      return (std.FoundationCombinationPointDeleter*)( r );
    }

    /// <summary>
    /// Combination point results are torn down with DestroyPointResult, the overload also used by
    /// the matching ScalarDelete below, rather than with DisposePointResult.
    /// </summary>
    internal static unsafe void DeleteOwned( std.FoundationCombinationPointDeleter* r,  LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* _Ptr )
    {
      if( _Ptr != null )
      {
        DestroyPointResult( _Ptr );
        delete( (void*)( _Ptr ), 8ul );
      }
    }

    /// <summary>
    /// Load-superposition owners follow the same pattern: the deleter is the owner's own address
    /// viewed through another type.
    /// </summary>
    internal static unsafe std.LoadSuperpositionCubicPartDeleter* GetDeleter( std.LoadSuperpositionCubicPartOwner* r )
    {
      return (std.LoadSuperpositionCubicPartDeleter*)( r );
    }

    internal static unsafe std.LoadSuperpositionQuadraticPartDeleter* GetDeleter( std.LoadSuperpositionQuadraticPartOwner* r )
    {
      return (std.LoadSuperpositionQuadraticPartDeleter*)( r );
    }

    internal static unsafe std.LoadSuperpositionEllipticalPartDeleter* GetDeleter( std.LoadSuperpositionEllipticalPartOwner* r )
    {
      return (std.LoadSuperpositionEllipticalPartDeleter*)( r );
    }

    internal static unsafe std.LoadSuperpositionCircularPartDeleter* GetDeleter( std.LoadSuperpositionCircularPartOwner* r )
    {
      return (std.LoadSuperpositionCircularPartDeleter*)( r );
    }

    internal static unsafe std.LoadSuperpositionStraightPartDeleter* GetDeleter( std.LoadSuperpositionStraightPartOwner* r )
    {
      return (std.LoadSuperpositionStraightPartDeleter*)( r );
    }

    internal static unsafe std.LoadSuperpositionPointDeleter* GetDeleter( std.LoadSuperpositionPointOwner* r )
    {
      return (std.LoadSuperpositionPointDeleter*)( r );
    }

    /// <summary>
    /// Has the same effect as ScalarDelete on a LoadSuperpositionPointResult with bit 0 set, except
    /// that a null pointer is skipped here instead of being torn down.
    /// </summary>
    internal static unsafe void DeleteOwned( std.LoadSuperpositionPointDeleter* r,  LoadTrans.Core.Clr.LoadSuperpositionPointResult* _Ptr )
    {
      if( _Ptr != null )
      {
        DisposePointResult( _Ptr );
        delete( (void*)( _Ptr ), 8ul );
      }
    }

    /// <summary>
    /// Load-combination owners start a fourth group of these casts. Only the cubic and quadratic
    /// part owners and the point owner appear in this group.
    /// </summary>
    internal static unsafe std.LoadCombinationCubicPartDeleter* GetDeleter( std.LoadCombinationCubicPartOwner* r )
    {
      return (std.LoadCombinationCubicPartDeleter*)( r );
    }

    internal static unsafe std.LoadCombinationQuadraticPartDeleter* GetDeleter( std.LoadCombinationQuadraticPartOwner* r )
    {
      return (std.LoadCombinationQuadraticPartDeleter*)( r );
    }

    /// <summary>
    /// The three pair-source overloads use the same cast. As with every GetDeleter, the returned
    /// pointer aliases the source and must not outlive it.
    /// </summary>
    internal static unsafe std.PairDeleterKv* GetDeleter( std.PairSourceKu* r )
    {
      return (std.PairDeleterKv*)( r );
    }

    internal static unsafe std.PairDeleterKx* GetDeleter( std.PairSourceKw* r )
    {
      return (std.PairDeleterKx*)( r );
    }

    internal static unsafe std.PairDeleterKz* GetDeleter( std.PairSourceKy* r )
    {
      return (std.PairDeleterKz*)( r );
    }

    internal static unsafe std.LoadCombinationPointDeleter* GetDeleter( std.LoadCombinationPointOwner* r )
    {
      return (std.LoadCombinationPointDeleter*)( r );
    }

    /// <summary>
    /// Load-combination point results have their own teardown, DisposeLoadCombinationPointResult,
    /// which the matching ScalarDelete also calls.
    /// </summary>
    internal static unsafe void DeleteOwned( std.LoadCombinationPointDeleter* r,  LoadTrans.Core.Clr.LoadCombinationPointResult* _Ptr )
    {
      if( _Ptr != null )
      {
        DisposeLoadCombinationPointResult( _Ptr );
        delete( (void*)( _Ptr ), 8ul );
      }
    }

    /// <summary>
    /// The allocator has no state and sits at the owner's address, so the same pointer serves as
    /// both.
    /// </summary>
    internal static unsafe std.DoubleAllocator* GetAllocator( std.DoubleVector* r )
    {
      // For example, a DoubleVector at address V gives an allocator pointer of V. No field of the
      // vector is read.
      return (std.DoubleAllocator*)( r );
    }

    /// <summary>
    /// Doubles have no destructor, so destroying a range needs no work; the same holds for the
    /// other empty DestroyRange and DestroyElements methods on plain element types.
    /// </summary>
    internal static unsafe void DestroyRange( std.DoubleVector* r, double* first, double* last )
    {
    }

    /// <summary>
    /// The five overloads from here on use the same cast for further pair source types.
    /// </summary>
    internal static unsafe std.PairDeleterLe* GetDeleter( std.PairSourceLd* r )
    {
      return (std.PairDeleterLe*)( r );
    }

    internal static unsafe std.PairDeleterLg* GetDeleter( std.PairSourceLf* r )
    {
      return (std.PairDeleterLg*)( r );
    }

    internal static unsafe std.PairDeleterLi* GetDeleter( std.PairSourceLh* r )
    {
      return (std.PairDeleterLi*)( r );
    }

    internal static unsafe std.PairDeleterLk* GetDeleter( std.PairSourceLj* r )
    {
      return (std.PairDeleterLk*)( r );
    }

    internal static unsafe std.PairDeleterLm* GetDeleter( std.PairSourceLl* r )
    {
      return (std.PairDeleterLm*)( r );
    }

    internal static unsafe std.LoadCasePointDeleter* GetDeleter( std.LoadCasePointOwner* r )
    {
      return (std.LoadCasePointDeleter*)( r );
    }

    /// <summary>
    /// Load-case point results are torn down with DestroyPointResult, as the foundation-combination
    /// results are. A null pointer is skipped, and nothing else is checked.
    /// </summary>
    internal static unsafe void DeleteOwned( std.LoadCasePointDeleter* r,  LoadTrans.Core.Clr.LoadCasePointResult* _Ptr )
    {
      if( _Ptr != null )
      {
        DestroyPointResult( _Ptr );
        delete( (void*)( _Ptr ), 8ul );
      }
    }

    /// <summary>
    /// The allocator view of a LoadCase vector is again the vector's own address.
    /// </summary>
    internal static unsafe std.LoadCaseAllocator* GetAllocator( std.LoadCaseVector* r )
    {
      return (std.LoadCaseAllocator*)( r );
    }

    /// <summary>
    /// The range is left untouched here; whatever teardown LoadCase elements need is done
    /// elsewhere.
    /// </summary>
    internal static unsafe void DestroyRange( std.LoadCaseVector* r, LoadTrans.Core.Clr.LoadCase* first, LoadTrans.Core.Clr.LoadCase* last )
    {
    }

    /// <summary>
    /// The elements of this vector are LoadCaseCollection objects. Its allocator view shares the
    /// vector's address like the others.
    /// </summary>
    internal static unsafe std.LoadCaseCollectionAllocator* GetAllocator( std.LoadCaseCollectionVector* r )
    {
      return (std.LoadCaseCollectionAllocator*)( r );
    }

    /// <summary>
    /// Returns at once for any range, including one where first equals last.
    /// </summary>
    internal static unsafe void DestroyRange( std.LoadCaseCollectionVector* r, std.LoadCaseCollection* first, std.LoadCaseCollection* last )
    {
    }

    internal static unsafe std.PointDeleter* GetDeleter( std.PointOwner* r )
    {
      return (std.PointDeleter*)( r );
    }

    /// <summary>
    /// Owned points are torn down with DestroyPoint before their block is released. ScalarDelete
    /// for Point uses the same pair of calls.
    /// </summary>
    internal static unsafe void DeleteOwned( std.PointDeleter* r,  LoadTrans.Core.Clr.Point* _Ptr )
    {
      if( _Ptr != null )
      {
        DestroyPoint( _Ptr );
        delete( (void*)( _Ptr ), 8ul );
      }
    }

    /// <summary>
    /// The allocator view of a Point vector is its own address.
    /// </summary>
    internal static unsafe std.PointAllocator* GetAllocator( std.PointVector* r )
    {
      return (std.PointAllocator*)( r );
    }

    /// <summary>
    /// Leaves the points in the range as they are, just like the LoadCase overload above.
    /// </summary>
    internal static unsafe void DestroyRange( std.PointVector* r, LoadTrans.Core.Clr.Point* first, LoadTrans.Core.Clr.Point* last )
    {
    }

    /// <summary>
    /// The allocator view of an int vector is its own address.
    /// </summary>
    internal static unsafe std.IntAllocator* GetAllocator( std.IntVector* r )
    {
      return (std.IntAllocator*)( r );
    }

    /// <summary>
    /// Ints need no teardown, so any range leaves memory untouched.
    /// </summary>
    internal static unsafe void DestroyRange( std.IntVector* r, int* first, int* last )
    {
    }

    /// <summary>
    /// Gives the deleter view taken by the DeleteOwned overload below. As elsewhere, it is the
    /// owner's own address.
    /// </summary>
    internal static unsafe std.XmlRepositoryWrapperDeleter* GetDeleter( std.XmlRepositoryWrapperOwner* r )
    {
      return (std.XmlRepositoryWrapperDeleter*)( r );
    }

    /// <summary>
    /// Same teardown as DeleteXmlRepositoryWrapper: free the GC handle in the wrapper's single
    /// word, then release the block.
    /// </summary>
    internal static unsafe void DeleteOwned( std.XmlRepositoryWrapperDeleter* r,  LoadTrans.Core.Clr.XmlRepositoryWrapper* _Ptr )
    {
      // A null wrapper is skipped, which matches the zero test in DeleteXmlRepositoryWrapper.
      if( _Ptr != null )
      {
        // The wrapper pointer doubles as the handle slot because the handle word sits at offset
        // zero. After this call that word is zero, just before the block is released.
        FreeXmlRepositoryHandle( (XmlRepositoryGcHandle*)( _Ptr ) );
        delete( (void*)( _Ptr ), 8ul );
      }
    }

    /// <summary>
    /// Bit 0 of flags decides whether the memory is released as well; with the bit clear only the
    /// contents are torn down, which suits objects whose storage belongs to someone else, for
    /// example array elements or stack copies. The pointer is returned either way.
    /// </summary>
    internal static unsafe void* ScalarDelete( LoadTrans.Core.Clr.FoundationDesignSuperpositionPointResult* r, uint flags )
    {
      // Teardown always happens, whatever the flags say; only the release of memory depends on bit
      // 0.
      DisposePointResult( r );
      // For example, flags = 1 destroys and frees, and flags = 0 only destroys.
      if( ( flags & 1u ) != 0u )
        delete( (void*)( r ), 8ul );
      // The returned address is the one passed in. When bit 0 was set, it points to released
      // memory and must not be dereferenced.
      return (void*)( r );
    }

    /// <summary>
    /// Flag bits other than bit 0 are ignored. For example, flags = 3 behaves like 1, and flags = 2
    /// behaves like 0.
    /// </summary>
    internal static unsafe void* ScalarDelete( LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* r, uint flags )
    {
      DestroyPointResult( r );
      if( ( flags & 1u ) != 0u )
        delete( (void*)( r ), 8ul );
      return (void*)( r );
    }

    /// <summary>
    /// Uses the same teardown as DeleteOwned for superposition points, but without its null check,
    /// so r must be a valid object.
    /// </summary>
    internal static unsafe void* ScalarDelete( LoadTrans.Core.Clr.LoadSuperpositionPointResult* r, uint flags )
    {
      DisposePointResult( r );
      if( ( flags & 1u ) != 0u )
        delete( (void*)( r ), 8ul );
      return (void*)( r );
    }

    /// <summary>
    /// Tears down with DisposeLoadCombinationPointResult, the same call DeleteOwned makes for this
    /// type.
    /// </summary>
    internal static unsafe void* ScalarDelete( LoadTrans.Core.Clr.LoadCombinationPointResult* r, uint flags )
    {
      DisposeLoadCombinationPointResult( r );
      if( ( flags & 1u ) != 0u )
        delete( (void*)( r ), 8ul );
      return (void*)( r );
    }

    /// <summary>
    /// Load-case point results use DestroyPointResult here and in their DeleteOwned alike.
    /// </summary>
    internal static unsafe void* ScalarDelete( LoadTrans.Core.Clr.LoadCasePointResult* r, uint flags )
    {
      DestroyPointResult( r );
      if( ( flags & 1u ) != 0u )
        delete( (void*)( r ), 8ul );
      return (void*)( r );
    }

    /// <summary>
    /// Points use DestroyPoint. With bit 0 clear, the storage stays with its owner, for example an
    /// element inside a vector.
    /// </summary>
    internal static unsafe void* ScalarDelete( LoadTrans.Core.Clr.Point* r, uint flags )
    {
      DestroyPoint( r );
      if( ( flags & 1u ) != 0u )
        delete( (void*)( r ), 8ul );
      return (void*)( r );
    }

    /// <summary>
    /// A wrapper's teardown is just freeing its GC handle, which also zeroes the handle word. With
    /// bit 0 set, the eight-byte block is then released, as in DeleteXmlRepositoryWrapper.
    /// </summary>
    internal static unsafe void* ScalarDelete( LoadTrans.Core.Clr.XmlRepositoryWrapper* r, uint flags )
    {
      FreeXmlRepositoryHandle( (XmlRepositoryGcHandle*)( r ) );
      if( ( flags & 1u ) != 0u )
        delete( (void*)( r ), 8ul );
      return (void*)( r );
    }

    /// <summary>
    /// Tears down without releasing, which has the same effect as ScalarDelete on a wrapper with
    /// bit 0 clear. It suits wrappers whose storage is owned elsewhere.
    /// </summary>
    internal static unsafe void DestroyXmlRepositoryWrapper( LoadTrans.Core.Clr.XmlRepositoryWrapper* r )
    {
      FreeXmlRepositoryHandle( (XmlRepositoryGcHandle*)( r ) );
    }

    /// <summary>
    /// The allocator view of a source object is its own address, as in the vector overloads above.
    /// </summary>
    internal static unsafe std.DoubleAllocator* GetAllocator( std.DoubleAllocatorSource* r )
    {
      return (std.DoubleAllocator*)( r );
    }

    /// <summary>
    /// Doubles need no per-element work: any range, empty or not, leaves memory untouched.
    /// </summary>
    internal static unsafe void DestroyElements( std.DoubleVector* r, double* _First, double* _Last )
    {
    }

    /// <summary>
    /// The same address reuse applies to a LoadCase allocator source.
    /// </summary>
    internal static unsafe std.LoadCaseAllocator* GetAllocator( std.LoadCaseAllocatorSource* r )
    {
      return (std.LoadCaseAllocator*)( r );
    }

    internal static unsafe std.LoadCaseCollectionAllocator* GetAllocator( std.LoadCaseCollectionAllocatorSource* r )
    {
      return (std.LoadCaseCollectionAllocator*)( r );
    }

    /// <summary>
    /// The same address reuse applies to a Point allocator source.
    /// </summary>
    internal static unsafe std.PointAllocator* GetAllocator( std.PointAllocatorSource* r )
    {
      return (std.PointAllocator*)( r );
    }

    internal static unsafe std.IntAllocator* GetAllocator( std.IntAllocatorSource* r )
    {
      return (std.IntAllocator*)( r );
    }

    /// <summary>
    /// Ints need no teardown, so this returns at once for any range.
    /// </summary>
    internal static unsafe void DestroyElements( std.IntVector* r, int* _First, int* _Last )
    {
    }

    /// <summary>
    /// Returns the holder pointer as given. Ownership moves only when the holder-source
    /// InitializePointHolder runs.
    /// </summary>
    internal static unsafe std.PointUniquePtr* Forward( std.PointUniquePtr* _Arg )
    {
      return _Arg;
    }

    /// <summary>
    /// Move construction: the source pointer is taken, the source is cleared to zero, and only then
    /// is the destination set, so exactly one holder owns the object afterwards.
    /// </summary>
    internal static unsafe std.PointUniquePtr* InitializePointHolder( std.PointUniquePtr* r, std.PointUniquePtr* _Right )
    {
      // The value is read before anything is written, so a self-move works: if r equals _Right, s
      // gets P, the word becomes zero, and P is written back. Whatever r held before is
      // overwritten rather than deleted, so r must be raw storage that owns nothing yet.
      LoadTrans.Core.Clr.Point* s = (LoadTrans.Core.Clr.Point*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    /// <summary>
    /// Building from a null value leaves an empty holder, meaning zero, which every delete path
    /// treats as nothing to free.
    /// </summary>
    internal static unsafe std.PointUniquePtr* InitializePointHolder( std.PointUniquePtr* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      // Returns the holder so it can be used in the same expression. Its word is zero, and
      // deleting through it does nothing.
      return r;
    }

    /// <summary>
    /// Returns the owned pointer without transferring ownership; the holder still deletes it.
    /// </summary>
    internal static unsafe LoadTrans.Core.Clr.CircularArc* GetPointer( std.CircularArcOwner* r )
    {
      // A zero word comes back as a null pointer. The pointer must not be kept after the owner
      // deletes its object.
      return (LoadTrans.Core.Clr.CircularArc*)( *(long*)( r ) );
    }

    /// <summary>
    /// The five GetPointer overloads differ only in the curve type they read.
    /// </summary>
    internal static unsafe LoadTrans.Core.Clr.StraightLine* GetPointer( std.StraightLineOwner* r )
    {
      return (LoadTrans.Core.Clr.StraightLine*)( *(long*)( r ) );
    }

    internal static unsafe LoadTrans.Core.Clr.EllipticalArc* GetPointer( std.EllipticalArcOwner* r )
    {
      return (LoadTrans.Core.Clr.EllipticalArc*)( *(long*)( r ) );
    }

    internal static unsafe LoadTrans.Core.Clr.QuadraticParabola* GetPointer( std.QuadraticParabolaOwner* r )
    {
      return (LoadTrans.Core.Clr.QuadraticParabola*)( *(long*)( r ) );
    }

    internal static unsafe LoadTrans.Core.Clr.CubicParabola* GetPointer( std.CubicParabolaOwner* r )
    {
      return (LoadTrans.Core.Clr.CubicParabola*)( *(long*)( r ) );
    }

    /// <summary>
    /// This is the empty-holder constructor for load-case point results. Only the single word is
    /// written, so the holder has nothing to delete.
    /// </summary>
    internal static unsafe std.LoadCasePointUniquePtr* InitializeLoadCasePointHolder( std.LoadCasePointUniquePtr* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    /// <summary>
    /// Same move rule as InitializePointHolder: the source gives up its pointer and is left empty.
    /// </summary>
    internal static unsafe std.LoadCasePointUniquePtr* InitializeLoadCasePointHolder( std.LoadCasePointUniquePtr* r, std.LoadCasePointUniquePtr* _Right )
    {
      // For example, a source holding address P ends with zero and r ends with P. A source that is
      // already empty leaves r empty too, since zero is copied through unchanged.
      LoadTrans.Core.Clr.LoadCasePointResult* s = (LoadTrans.Core.Clr.LoadCasePointResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    /// <summary>
    /// The load-case part holders for the line, circular, elliptical, quadratic and cubic parts
    /// each have the same pair of constructors. One writes zero, and the other moves the source's
    /// pointer and clears the source.
    /// </summary>
    internal static unsafe std.LoadCaseStraightPartHandle* InitializeLoadCaseLineHolder( std.LoadCaseStraightPartHandle* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.LoadCaseStraightPartHandle* InitializeLoadCaseLineHolder( std.LoadCaseStraightPartHandle* r, std.LoadCaseStraightPartHandle* _Right )
    {
      // The source is cleared before the destination is written, so if r and _Right are the same
      // holder it ends up keeping its pointer.
      LoadTrans.Core.Clr.LoadCaseStraightLinePartResult* s = (LoadTrans.Core.Clr.LoadCaseStraightLinePartResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    internal static unsafe std.LoadCaseCircularPartHandle* InitializeLoadCaseCircularHolder( std.LoadCaseCircularPartHandle* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.LoadCaseCircularPartHandle* InitializeLoadCaseCircularHolder( std.LoadCaseCircularPartHandle* r, std.LoadCaseCircularPartHandle* _Right )
    {
      LoadTrans.Core.Clr.LoadCaseCircularArcPartResult* s = (LoadTrans.Core.Clr.LoadCaseCircularArcPartResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    internal static unsafe std.LoadCaseEllipticalPartHandle* InitializeLoadCaseEllipticalHolder( std.LoadCaseEllipticalPartHandle* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.LoadCaseEllipticalPartHandle* InitializeLoadCaseEllipticalHolder( std.LoadCaseEllipticalPartHandle* r, std.LoadCaseEllipticalPartHandle* _Right )
    {
      LoadTrans.Core.Clr.LoadCaseEllipticalArcPartResult* s = (LoadTrans.Core.Clr.LoadCaseEllipticalArcPartResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    internal static unsafe std.LoadCaseQuadraticPartHandle* InitializeLoadCaseQuadraticHolder( std.LoadCaseQuadraticPartHandle* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.LoadCaseQuadraticPartHandle* InitializeLoadCaseQuadraticHolder( std.LoadCaseQuadraticPartHandle* r, std.LoadCaseQuadraticPartHandle* _Right )
    {
      LoadTrans.Core.Clr.LoadCaseQuadraticParabolaPartResult* s = (LoadTrans.Core.Clr.LoadCaseQuadraticParabolaPartResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    internal static unsafe std.LoadCaseCubicPartHandle* InitializeLoadCaseCubicHolder( std.LoadCaseCubicPartHandle* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.LoadCaseCubicPartHandle* InitializeLoadCaseCubicHolder( std.LoadCaseCubicPartHandle* r, std.LoadCaseCubicPartHandle* _Right )
    {
      LoadTrans.Core.Clr.LoadCaseCubicParabolaPartResult* s = (LoadTrans.Core.Clr.LoadCaseCubicParabolaPartResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    /// <summary>
    /// Load-combination point holders start empty when built from a null value. As with all the
    /// holders here, only the single word is written.
    /// </summary>
    internal static unsafe std.LoadCombinationPointUniquePtr* InitializeLoadCombinationPointHolder( std.LoadCombinationPointUniquePtr* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.LoadCombinationPointUniquePtr* InitializeLoadCombinationPointHolder( std.LoadCombinationPointUniquePtr* r, std.LoadCombinationPointUniquePtr* _Right )
    {
      LoadTrans.Core.Clr.LoadCombinationPointResult* s = (LoadTrans.Core.Clr.LoadCombinationPointResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    /// <summary>
    /// The load-combination part holders repeat the load-case pattern for the line, circular,
    /// elliptical, quadratic and cubic parts.
    /// </summary>
    internal static unsafe std.LoadCombinationStraightPartHandle* InitializeLoadCombinationLineHolder( std.LoadCombinationStraightPartHandle* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.LoadCombinationStraightPartHandle* InitializeLoadCombinationLineHolder( std.LoadCombinationStraightPartHandle* r, std.LoadCombinationStraightPartHandle* _Right )
    {
      // After this move, the source holder reads as zero, and deleting through it does nothing.
      LoadTrans.Core.Clr.LoadCombinationStraightLinePartResult* s = (LoadTrans.Core.Clr.LoadCombinationStraightLinePartResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    internal static unsafe std.LoadCombinationCircularPartHandle* InitializeLoadCombinationCircularHolder( std.LoadCombinationCircularPartHandle* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.LoadCombinationCircularPartHandle* InitializeLoadCombinationCircularHolder( std.LoadCombinationCircularPartHandle* r, std.LoadCombinationCircularPartHandle* _Right )
    {
      LoadTrans.Core.Clr.LoadCombinationCircularArcPartResult* s = (LoadTrans.Core.Clr.LoadCombinationCircularArcPartResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    internal static unsafe std.LoadCombinationEllipticalPartHandle* InitializeLoadCombinationEllipticalHolder( std.LoadCombinationEllipticalPartHandle* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.LoadCombinationEllipticalPartHandle* InitializeLoadCombinationEllipticalHolder( std.LoadCombinationEllipticalPartHandle* r, std.LoadCombinationEllipticalPartHandle* _Right )
    {
      LoadTrans.Core.Clr.LoadCombinationEllipticalArcPartResult* s = (LoadTrans.Core.Clr.LoadCombinationEllipticalArcPartResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    internal static unsafe std.LoadCombinationQuadraticPartHandle* InitializeLoadCombinationQuadraticHolder( std.LoadCombinationQuadraticPartHandle* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.LoadCombinationQuadraticPartHandle* InitializeLoadCombinationQuadraticHolder( std.LoadCombinationQuadraticPartHandle* r, std.LoadCombinationQuadraticPartHandle* _Right )
    {
      LoadTrans.Core.Clr.LoadCombinationQuadraticParabolaPartResult* s = (LoadTrans.Core.Clr.LoadCombinationQuadraticParabolaPartResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    internal static unsafe std.LoadCombinationCubicPartHandle* InitializeLoadCombinationCubicHolder( std.LoadCombinationCubicPartHandle* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.LoadCombinationCubicPartHandle* InitializeLoadCombinationCubicHolder( std.LoadCombinationCubicPartHandle* r, std.LoadCombinationCubicPartHandle* _Right )
    {
      LoadTrans.Core.Clr.LoadCombinationCubicParabolaPartResult* s = (LoadTrans.Core.Clr.LoadCombinationCubicParabolaPartResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    /// <summary>
    /// Load-superposition holders follow the same two constructors: empty from a null value, or a
    /// move from another holder.
    /// </summary>
    internal static unsafe std.LoadSuperpositionPointHandle* InitializeLoadSuperpositionPointHolder( std.LoadSuperpositionPointHandle* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.LoadSuperpositionPointHandle* InitializeLoadSuperpositionPointHolder( std.LoadSuperpositionPointHandle* r, std.LoadSuperpositionPointHandle* _Right )
    {
      LoadTrans.Core.Clr.LoadSuperpositionPointResult* s = (LoadTrans.Core.Clr.LoadSuperpositionPointResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    internal static unsafe std.LoadSuperpositionStraightPartHandle* InitializeLoadSuperpositionLineHolder( std.LoadSuperpositionStraightPartHandle* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.LoadSuperpositionStraightPartHandle* InitializeLoadSuperpositionLineHolder( std.LoadSuperpositionStraightPartHandle* r, std.LoadSuperpositionStraightPartHandle* _Right )
    {
      // Ownership passes in full, and no teardown or delete runs on either side during the move.
      LoadTrans.Core.Clr.LoadSuperpositionStraightLinePartResult* s = (LoadTrans.Core.Clr.LoadSuperpositionStraightLinePartResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    internal static unsafe std.LoadSuperpositionCircularPartHandle* InitializeLoadSuperpositionCircularHolder( std.LoadSuperpositionCircularPartHandle* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.LoadSuperpositionCircularPartHandle* InitializeLoadSuperpositionCircularHolder( std.LoadSuperpositionCircularPartHandle* r, std.LoadSuperpositionCircularPartHandle* _Right )
    {
      LoadTrans.Core.Clr.LoadSuperpositionCircularArcPartResult* s = (LoadTrans.Core.Clr.LoadSuperpositionCircularArcPartResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    internal static unsafe std.LoadSuperpositionEllipticalPartHandle* InitializeLoadSuperpositionEllipticalHolder( std.LoadSuperpositionEllipticalPartHandle* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.LoadSuperpositionEllipticalPartHandle* InitializeLoadSuperpositionEllipticalHolder( std.LoadSuperpositionEllipticalPartHandle* r, std.LoadSuperpositionEllipticalPartHandle* _Right )
    {
      LoadTrans.Core.Clr.LoadSuperpositionEllipticalArcPartResult* s = (LoadTrans.Core.Clr.LoadSuperpositionEllipticalArcPartResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    internal static unsafe std.LoadSuperpositionQuadraticPartHandle* InitializeLoadSuperpositionQuadraticHolder( std.LoadSuperpositionQuadraticPartHandle* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.LoadSuperpositionQuadraticPartHandle* InitializeLoadSuperpositionQuadraticHolder( std.LoadSuperpositionQuadraticPartHandle* r, std.LoadSuperpositionQuadraticPartHandle* _Right )
    {
      LoadTrans.Core.Clr.LoadSuperpositionQuadraticParabolaPartResult* s = (LoadTrans.Core.Clr.LoadSuperpositionQuadraticParabolaPartResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    internal static unsafe std.LoadSuperpositionCubicPartHandle* InitializeLoadSuperpositionCubicHolder( std.LoadSuperpositionCubicPartHandle* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.LoadSuperpositionCubicPartHandle* InitializeLoadSuperpositionCubicHolder( std.LoadSuperpositionCubicPartHandle* r, std.LoadSuperpositionCubicPartHandle* _Right )
    {
      LoadTrans.Core.Clr.LoadSuperpositionCubicParabolaPartResult* s = (LoadTrans.Core.Clr.LoadSuperpositionCubicParabolaPartResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    /// <summary>
    /// Foundation-combination holders use the same empty and move constructors.
    /// </summary>
    internal static unsafe std.FoundationCombinationPointHandle* InitializeFoundationCombinationPointHolder( std.FoundationCombinationPointHandle* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.FoundationCombinationPointHandle* InitializeFoundationCombinationPointHolder( std.FoundationCombinationPointHandle* r, std.FoundationCombinationPointHandle* _Right )
    {
      LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* s = (LoadTrans.Core.Clr.FoundationDesignCombinationPointResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    internal static unsafe std.FoundationCombinationStraightPartHandle* InitializeFoundationCombinationLineHolder( std.FoundationCombinationStraightPartHandle* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.FoundationCombinationStraightPartHandle* InitializeFoundationCombinationLineHolder( std.FoundationCombinationStraightPartHandle* r, std.FoundationCombinationStraightPartHandle* _Right )
    {
      // Only the one pointer word moves. The result object itself stays at its address.
      LoadTrans.Core.Clr.FoundationDesignCombinationStraightLinePartResult* s = (LoadTrans.Core.Clr.FoundationDesignCombinationStraightLinePartResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    internal static unsafe std.FoundationCombinationCircularPartHandle* InitializeFoundationCombinationCircularHolder( std.FoundationCombinationCircularPartHandle* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.FoundationCombinationCircularPartHandle* InitializeFoundationCombinationCircularHolder( std.FoundationCombinationCircularPartHandle* r, std.FoundationCombinationCircularPartHandle* _Right )
    {
      LoadTrans.Core.Clr.FoundationDesignCombinationCircularArcPartResult* s = (LoadTrans.Core.Clr.FoundationDesignCombinationCircularArcPartResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    internal static unsafe std.FoundationCombinationEllipticalPartHandle* InitializeFoundationCombinationEllipticalHolder( std.FoundationCombinationEllipticalPartHandle* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.FoundationCombinationEllipticalPartHandle* InitializeFoundationCombinationEllipticalHolder( std.FoundationCombinationEllipticalPartHandle* r, std.FoundationCombinationEllipticalPartHandle* _Right )
    {
      LoadTrans.Core.Clr.FoundationDesignCombinationEllipticalArcPartResult* s = (LoadTrans.Core.Clr.FoundationDesignCombinationEllipticalArcPartResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    internal static unsafe std.FoundationCombinationQuadraticPartHandle* InitializeFoundationCombinationQuadraticHolder( std.FoundationCombinationQuadraticPartHandle* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.FoundationCombinationQuadraticPartHandle* InitializeFoundationCombinationQuadraticHolder( std.FoundationCombinationQuadraticPartHandle* r, std.FoundationCombinationQuadraticPartHandle* _Right )
    {
      LoadTrans.Core.Clr.FoundationDesignCombinationQuadraticParabolaPartResult* s = (LoadTrans.Core.Clr.FoundationDesignCombinationQuadraticParabolaPartResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    internal static unsafe std.FoundationCombinationCubicPartHandle* InitializeFoundationCombinationCubicHolder( std.FoundationCombinationCubicPartHandle* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.FoundationCombinationCubicPartHandle* InitializeFoundationCombinationCubicHolder( std.FoundationCombinationCubicPartHandle* r, std.FoundationCombinationCubicPartHandle* _Right )
    {
      LoadTrans.Core.Clr.FoundationDesignCombinationCubicParabolaPartResult* s = (LoadTrans.Core.Clr.FoundationDesignCombinationCubicParabolaPartResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    /// <summary>
    /// Foundation-superposition holders complete the set, with the same empty and move
    /// constructors.
    /// </summary>
    internal static unsafe std.FoundationSuperpositionPointHandle* InitializeFoundationSuperpositionPointHolder( std.FoundationSuperpositionPointHandle* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.FoundationSuperpositionPointHandle* InitializeFoundationSuperpositionPointHolder( std.FoundationSuperpositionPointHandle* r, std.FoundationSuperpositionPointHandle* _Right )
    {
      LoadTrans.Core.Clr.FoundationDesignSuperpositionPointResult* s = (LoadTrans.Core.Clr.FoundationDesignSuperpositionPointResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    internal static unsafe std.FoundationSuperpositionStraightPartHandle* InitializeFoundationSuperpositionLineHolder( std.FoundationSuperpositionStraightPartHandle* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.FoundationSuperpositionStraightPartHandle* InitializeFoundationSuperpositionLineHolder( std.FoundationSuperpositionStraightPartHandle* r, std.FoundationSuperpositionStraightPartHandle* _Right )
    {
      // After this call, the two holders never share one pointer, because the source always ends
      // at zero.
      LoadTrans.Core.Clr.FoundationDesignSuperpositionStraightLinePartResult* s = (LoadTrans.Core.Clr.FoundationDesignSuperpositionStraightLinePartResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    internal static unsafe std.FoundationSuperpositionCircularPartHandle* InitializeFoundationSuperpositionCircularHolder( std.FoundationSuperpositionCircularPartHandle* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.FoundationSuperpositionCircularPartHandle* InitializeFoundationSuperpositionCircularHolder( std.FoundationSuperpositionCircularPartHandle* r, std.FoundationSuperpositionCircularPartHandle* _Right )
    {
      LoadTrans.Core.Clr.FoundationDesignSuperpositionCircularArcPartResult* s = (LoadTrans.Core.Clr.FoundationDesignSuperpositionCircularArcPartResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    internal static unsafe std.FoundationSuperpositionEllipticalPartHandle* InitializeFoundationSuperpositionEllipticalHolder( std.FoundationSuperpositionEllipticalPartHandle* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.FoundationSuperpositionEllipticalPartHandle* InitializeFoundationSuperpositionEllipticalHolder( std.FoundationSuperpositionEllipticalPartHandle* r, std.FoundationSuperpositionEllipticalPartHandle* _Right )
    {
      LoadTrans.Core.Clr.FoundationDesignSuperpositionEllipticalArcPartResult* s = (LoadTrans.Core.Clr.FoundationDesignSuperpositionEllipticalArcPartResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    internal static unsafe std.FoundationSuperpositionQuadraticPartHandle* InitializeFoundationSuperpositionQuadraticHolder( std.FoundationSuperpositionQuadraticPartHandle* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.FoundationSuperpositionQuadraticPartHandle* InitializeFoundationSuperpositionQuadraticHolder( std.FoundationSuperpositionQuadraticPartHandle* r, std.FoundationSuperpositionQuadraticPartHandle* _Right )
    {
      LoadTrans.Core.Clr.FoundationDesignSuperpositionQuadraticParabolaPartResult* s = (LoadTrans.Core.Clr.FoundationDesignSuperpositionQuadraticParabolaPartResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    internal static unsafe std.FoundationSuperpositionCubicPartHandle* InitializeFoundationSuperpositionCubicHolder( std.FoundationSuperpositionCubicPartHandle* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.FoundationSuperpositionCubicPartHandle* InitializeFoundationSuperpositionCubicHolder( std.FoundationSuperpositionCubicPartHandle* r, std.FoundationSuperpositionCubicPartHandle* _Right )
    {
      // Casting through the result type changes nothing at runtime: the 64-bit word is copied as
      // it is.
      LoadTrans.Core.Clr.FoundationDesignSuperpositionCubicParabolaPartResult* s = (LoadTrans.Core.Clr.FoundationDesignSuperpositionCubicParabolaPartResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    /// <summary>
    /// The Forward and AddressOf helpers pass their pointer through unchanged, because for plain
    /// pointers forwarding and taking the address are both just the identity.
    /// </summary>
    internal static unsafe double* Forward( double* _Arg )
    {
      return _Arg;
    }

    /// <summary>
    /// AddressOf on a plain double pointer is the identity, because there is no overloaded address
    /// operator to get around.
    /// </summary>
    internal static unsafe double* AddressOf( double* _Ptr )
    {
      return _Ptr;
    }

    /// <summary>
    /// Placement copy of one double into storage that was allocated but not yet constructed.
    /// </summary>
    internal static unsafe void Construct( std.DoubleAllocator* allocator, double* _Ptr, double* r )
    {
      *_Ptr = *r;
    }

    /// <summary>
    /// Returns the allocator pointer as given.
    /// </summary>
    internal static unsafe std.DoubleAllocator* Forward( std.DoubleAllocator* _Arg )
    {
      return _Arg;
    }

    /// <summary>
    /// Returns the old pointer and stores the new one; the caller becomes responsible for whatever
    /// the old pointer owned.
    /// </summary>
    internal static unsafe double* Exchange( double** _Val, void** _New_val )
    {
      // For example, with *_Val = A and *_New_val = B, the call returns A and leaves *_Val = B.
      // *_New_val keeps B, so the new pointer is copied, not moved.
      long r = *(long*)( _Val );
      *(long*)( _Val ) = *(long*)( _New_val );
      return (double*)( r );
    }

    internal static unsafe LoadTrans.Core.Clr.LoadCase* Forward( LoadTrans.Core.Clr.LoadCase* _Arg )
    {
      return _Arg;
    }

    /// <summary>
    /// AddressOf on a LoadCase pointer is also the identity.
    /// </summary>
    internal static unsafe LoadTrans.Core.Clr.LoadCase* AddressOf( LoadTrans.Core.Clr.LoadCase* _Ptr )
    {
      return _Ptr;
    }

    /// <summary>
    /// The copy is built in place at _Ptr, which must point to raw storage large enough for one
    /// LoadCase and not yet constructed.
    /// </summary>
    internal static unsafe void Construct( std.LoadCaseAllocator* allocator, LoadTrans.Core.Clr.LoadCase* _Ptr, LoadTrans.Core.Clr.LoadCase* r )
    {
      // CopyLoadCase takes the destination first and the source second, which matches the order of
      // _Ptr and r here.
      CopyLoadCase( _Ptr, r );
    }

    internal static unsafe std.LoadCaseAllocator* Forward( std.LoadCaseAllocator* _Arg )
    {
      // This is the last of the Forward identities: the allocator pointer comes back exactly as
      // given.
      return _Arg;
    }
}
