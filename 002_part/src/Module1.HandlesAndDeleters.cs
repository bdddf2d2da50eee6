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
      System.Runtime.InteropServices.GCHandle x = (System.Runtime.InteropServices.GCHandle)(s);
      // Setting Target on a handle that has already been freed or was never allocated throws, so
      // the holder must be live.
      x.Target = (object)(t);
      return r;
    }

    [DebuggerStepThrough, SecurityCritical]
    internal static unsafe LoadCombinationPointHandle* AssignPointResultHandle( LoadCombinationPointHandle* r,  SolreVex.LoadTransferCore.LoadCombinationResults.LoadCombinationPointResult t )
    {
      IntPtr s = new IntPtr( *(long*)( r ) );
      System.Runtime.InteropServices.GCHandle x = (System.Runtime.InteropServices.GCHandle)(s);
      x.Target = (object)(t);
      return r;
    }

    [DebuggerStepThrough, SecurityCritical]
    internal static unsafe LoadCaseCubicParabolaPartHandle* AssignCubicParabolaPartResult( LoadCaseCubicParabolaPartHandle* r,  SolreVex.LoadTransferCore.LoadCaseResults.LoadCaseCubicParabolaPartResult t )
    {
      IntPtr s = new IntPtr( *(long*)( r ) );
      System.Runtime.InteropServices.GCHandle x = (System.Runtime.InteropServices.GCHandle)(s);
      x.Target = (object)(t);
      return r;
    }

    [DebuggerStepThrough, SecurityCritical]
    internal static unsafe CaseResultHandle* SetCaseResultTarget( CaseResultHandle* r,  SolreVex.LoadTransferCore.LoadCaseResults.LoadCaseQuadraticParabolaPartResult t )
    {
      IntPtr s = new IntPtr( *(long*)( r ) );
      System.Runtime.InteropServices.GCHandle x = (System.Runtime.InteropServices.GCHandle)(s);
      x.Target = (object)(t);
      return r;
    }

    [DebuggerStepThrough, SecurityCritical]
    internal static unsafe LoadCaseEllipticalArcPartHandle* CopyEllipticalArcHandle( LoadCaseEllipticalArcPartHandle* r,  SolreVex.LoadTransferCore.LoadCaseResults.LoadCaseEllipticalArcPartResult t )
    {
      IntPtr s = new IntPtr( *(long*)( r ) );
      System.Runtime.InteropServices.GCHandle x = (System.Runtime.InteropServices.GCHandle)(s);
      x.Target = (object)(t);
      return r;
    }

    [DebuggerStepThrough, SecurityCritical]
    internal static unsafe LoadCaseCircularArcPartHandle* AssignCircularArcPartResult( LoadCaseCircularArcPartHandle* r,  SolreVex.LoadTransferCore.LoadCaseResults.LoadCaseCircularArcPartResult t )
    {
      IntPtr s = new IntPtr( *(long*)( r ) );
      System.Runtime.InteropServices.GCHandle x = (System.Runtime.InteropServices.GCHandle)(s);
      x.Target = (object)(t);
      return r;
    }

    [DebuggerStepThrough, SecurityCritical]
    internal static unsafe LoadCaseStraightLinePartHandle* SetStraightLinePartTarget( LoadCaseStraightLinePartHandle* r,  SolreVex.LoadTransferCore.LoadCaseResults.LoadCaseStraightLinePartResult t )
    {
      IntPtr s = new IntPtr( *(long*)( r ) );
      System.Runtime.InteropServices.GCHandle x = (System.Runtime.InteropServices.GCHandle)(s);
      x.Target = (object)(t);
      return r;
    }

    [DebuggerStepThrough, SecurityCritical]
    internal static unsafe LoadCasePointHandle* AssignPointResultHandle( LoadCasePointHandle* r,  SolreVex.LoadTransferCore.LoadCaseResults.LoadCasePointResult t )
    {
      IntPtr s = new IntPtr( *(long*)( r ) );
      System.Runtime.InteropServices.GCHandle x = (System.Runtime.InteropServices.GCHandle)(s);
      x.Target = (object)(t);
      return r;
    }

    [DebuggerStepThrough, SecurityCritical]
    internal static unsafe LoadCaseHandle* AssignLoadCaseHandle( LoadCaseHandle* r,  SolreVex.LoadTransferCore.DatabaseRepresentation.LoadCase t )
    {
      IntPtr s = new IntPtr( *(long*)( r ) );
      System.Runtime.InteropServices.GCHandle x = (System.Runtime.InteropServices.GCHandle)(s);
      x.Target = (object)(t);
      return r;
    }

    [DebuggerStepThrough, SecurityCritical]
    internal static unsafe EllipticalArcHandle* AssignEllipticalArcHandle( EllipticalArcHandle* r,  SolreVex.LoadTransferCore.CurveTypes.EllipticalArc t )
    {
      IntPtr s = new IntPtr( *(long*)( r ) );
      System.Runtime.InteropServices.GCHandle x = (System.Runtime.InteropServices.GCHandle)(s);
      x.Target = (object)(t);
      return r;
    }

    [DebuggerStepThrough, SecurityCritical]
    internal static unsafe CubicParabolaHandle* AssignCubicParabolaHandle( CubicParabolaHandle* r,  SolreVex.LoadTransferCore.CurveTypes.CubicParabola t )
    {
      IntPtr s = new IntPtr( *(long*)( r ) );
      System.Runtime.InteropServices.GCHandle x = (System.Runtime.InteropServices.GCHandle)(s);
      x.Target = (object)(t);
      return r;
    }

    [DebuggerStepThrough, SecurityCritical]
    internal static unsafe QuadraticParabolaHandle* AssignQuadraticParabolaHandle( QuadraticParabolaHandle* r,  SolreVex.LoadTransferCore.CurveTypes.QuadraticParabola t )
    {
      IntPtr s = new IntPtr( *(long*)( r ) );
      System.Runtime.InteropServices.GCHandle x = (System.Runtime.InteropServices.GCHandle)(s);
      x.Target = (object)(t);
      return r;
    }

    [DebuggerStepThrough, SecurityCritical]
    internal static unsafe StraightLineHandle* AssignStraightLineHandle( StraightLineHandle* r,  SolreVex.LoadTransferCore.CurveTypes.StraightLine t )
    {
      IntPtr s = new IntPtr( *(long*)( r ) );
      System.Runtime.InteropServices.GCHandle x = (System.Runtime.InteropServices.GCHandle)(s);
      x.Target = (object)(t);
      return r;
    }

    [DebuggerStepThrough, SecurityCritical]
    internal static unsafe CircularArcHandle* AssignCircularArcHandle( CircularArcHandle* r,  SolreVex.LoadTransferCore.CurveTypes.CircularArc t )
    {
      IntPtr s = new IntPtr( *(long*)( r ) );
      System.Runtime.InteropServices.GCHandle x = (System.Runtime.InteropServices.GCHandle)(s);
      x.Target = (object)(t);
      return r;
    }

    [DebuggerStepThrough, SecurityCritical]
    internal static unsafe PointHandle* AssignPointHandle( PointHandle* r,  SolreVex.LoadTransferCore.DatabaseRepresentation.Point t )
    {
      IntPtr s = new IntPtr( *(long*)( r ) );
      System.Runtime.InteropServices.GCHandle x = (System.Runtime.InteropServices.GCHandle)(s);
      x.Target = (object)(t);
      return r;
    }

    [DebuggerStepThrough, SecurityCritical]
    internal static unsafe LoadTransferInfoHandle* SetHandleTarget( LoadTransferInfoHandle* r,  SolreVex.LoadTransferCore.DatabaseRepresentation.LoadTransferInfo t )
    {
      IntPtr s = new IntPtr( *(long*)( r ) );
      System.Runtime.InteropServices.GCHandle x = (System.Runtime.InteropServices.GCHandle)(s);
      x.Target = (object)(t);
      return r;
    }

    [SecuritySafeCritical]
    internal static unsafe SolreVex.LoadTransferCore.Repository.XmlRepository GetXmlRepository( XmlRepositoryGcHandle* r )
    {
      IntPtr s = new IntPtr( *(long*)( r ) );
      System.Runtime.InteropServices.GCHandle t = (System.Runtime.InteropServices.GCHandle)(s);
      // The cast throws if the handle's target is not an XmlRepository, and returns null if the
      // target was cleared.
      return (SolreVex.LoadTransferCore.Repository.XmlRepository)(t.Target);
    }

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

    internal static unsafe XmlRepositoryGcHandle* AllocateXmlRepositoryHandle( XmlRepositoryGcHandle* r,  SolreVex.LoadTransferCore.Repository.XmlRepository t )
    {
      // A normal (not pinned) handle keeps the repository alive for as long as native code holds
      // the slot, while still letting the collector move it.
      IntPtr s = (IntPtr)( System.Runtime.InteropServices.GCHandle.Alloc( (object)(t) ) );
      *(long*)( r ) = (long)( s.ToPointer() );
      return r;
    }

    internal static unsafe LoadTrans.Core.Clr.XmlRepositoryWrapper* GetXmlRepositoryWrapper( std.ScaleSlot* r )
    {
      return (LoadTrans.Core.Clr.XmlRepositoryWrapper*)( *(long*)( r ) );
    }

    internal static unsafe void DeleteXmlRepositoryWrapper( std.ScaleSlot* r )
    {
      // The slot holds the wrapper address as a 64-bit integer; zero means no wrapper is owned, so
      // deleting an empty slot does nothing.
      ulong t = (ulong)( *(long*)( r ) );
      if( t != 0ul )
      {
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
    internal static unsafe std.IteratorHandleJh* GetDeleter( std.IteratorSourceJg* r )
    {
      return (std.IteratorHandleJh*)( r );
    }

    internal static unsafe std.PairDeleterJj* GetDeleter( std.PairSourceJi* r )
    {
      return (std.PairDeleterJj*)( r );
    }

    internal static unsafe std.PairDeleterJl* GetDeleter( std.PairSourceJk* r )
    {
      return (std.PairDeleterJl*)( r );
    }

    internal static unsafe std.PairDeleterJn* GetDeleter( std.PairSourceJm* r )
    {
      return (std.PairDeleterJn*)( r );
    }

    internal static unsafe std.PairDeleterJp* GetDeleter( std.PairSourceJo* r )
    {
      return (std.PairDeleterJp*)( r );
    }

    internal static unsafe std.FoundationSuperpositionPointDeleter* GetDeleter( std.FoundationSuperpositionPointOwner* r )
    {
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
        DisposePointResult( _Ptr );
        delete( (void*)( _Ptr ), 8ul );
      }
    }

    internal static unsafe std.PairDeleterJt* GetDeleter( std.PairSourceJs* r )
    {
      return (std.PairDeleterJt*)( r );
    }

    internal static unsafe std.PairDeleterJv* GetDeleter( std.PairSourceJu* r )
    {
      return (std.PairDeleterJv*)( r );
    }

    internal static unsafe std.PairDeleterJx* GetDeleter( std.PairSourceJw* r )
    {
      return (std.PairDeleterJx*)( r );
    }

    internal static unsafe std.PairDeleterJz* GetDeleter( std.PairSourceJy* r )
    {
      return (std.PairDeleterJz*)( r );
    }

    internal static unsafe std.PairDeleterKb* GetDeleter( std.PairSourceKa* r )
    {
      return (std.PairDeleterKb*)( r );
    }

    internal static unsafe std.FoundationCombinationPointDeleter* GetDeleter( std.FoundationCombinationPointOwner* r )
    {
      return (std.FoundationCombinationPointDeleter*)( r );
    }

    internal static unsafe void DeleteOwned( std.FoundationCombinationPointDeleter* r,  LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* _Ptr )
    {
      if( _Ptr != null )
      {
        DestroyPointResult( _Ptr );
        delete( (void*)( _Ptr ), 8ul );
      }
    }

    internal static unsafe std.PairDeleterKf* GetDeleter( std.PairSourceKe* r )
    {
      return (std.PairDeleterKf*)( r );
    }

    internal static unsafe std.PairDeleterKh* GetDeleter( std.PairSourceKg* r )
    {
      return (std.PairDeleterKh*)( r );
    }

    internal static unsafe std.PairDeleterKj* GetDeleter( std.PairSourceKi* r )
    {
      return (std.PairDeleterKj*)( r );
    }

    internal static unsafe std.PairDeleterKl* GetDeleter( std.PairSourceKk* r )
    {
      return (std.PairDeleterKl*)( r );
    }

    internal static unsafe std.PairDeleterKn* GetDeleter( std.PairSourceKm* r )
    {
      return (std.PairDeleterKn*)( r );
    }

    internal static unsafe std.LoadSuperpositionPointDeleter* GetDeleter( std.LoadSuperpositionPointOwner* r )
    {
      return (std.LoadSuperpositionPointDeleter*)( r );
    }

    internal static unsafe void DeleteOwned( std.LoadSuperpositionPointDeleter* r,  LoadTrans.Core.Clr.LoadSuperpositionPointResult* _Ptr )
    {
      if( _Ptr != null )
      {
        DisposePointResult( _Ptr );
        delete( (void*)( _Ptr ), 8ul );
      }
    }

    internal static unsafe std.PairDeleterKr* GetDeleter( std.PairSourceKq* r )
    {
      return (std.PairDeleterKr*)( r );
    }

    internal static unsafe std.PairDeleterKt* GetDeleter( std.PairSourceKs* r )
    {
      return (std.PairDeleterKt*)( r );
    }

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
    internal static unsafe std.DoubleAllocator* GetAllocator( std.WideBuffer* r )
    {
      return (std.DoubleAllocator*)( r );
    }

    /// <summary>
    /// Doubles have no destructor, so destroying a range needs no work; the same holds for the
    /// other empty DestroyRange and DestroyElements methods on plain element types.
    /// </summary>
    internal static unsafe void DestroyRange( std.WideBuffer* r, double* first, double* last )
    {
    }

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

    internal static unsafe void DeleteOwned( std.LoadCasePointDeleter* r,  LoadTrans.Core.Clr.LoadCasePointResult* _Ptr )
    {
      if( _Ptr != null )
      {
        DestroyPointResult( _Ptr );
        delete( (void*)( _Ptr ), 8ul );
      }
    }

    internal static unsafe std.LoadCaseAllocator* GetAllocator( std.WideRecord* r )
    {
      return (std.LoadCaseAllocator*)( r );
    }

    /// <summary>
    /// The range is left untouched here; whatever teardown LoadCase elements need is done
    /// elsewhere.
    /// </summary>
    internal static unsafe void DestroyRange( std.WideRecord* r, LoadTrans.Core.Clr.LoadCase* first, LoadTrans.Core.Clr.LoadCase* last )
    {
    }

    internal static unsafe std.LoadCaseCollectionAllocator* GetAllocator( std.WideToken* r )
    {
      return (std.LoadCaseCollectionAllocator*)( r );
    }

    internal static unsafe void DestroyRange( std.WideToken* r, std.LoadCaseCollection* first, std.LoadCaseCollection* last )
    {
    }

    internal static unsafe std.PointDeleter* GetDeleter( std.PointOwner* r )
    {
      return (std.PointDeleter*)( r );
    }

    internal static unsafe void DeleteOwned( std.PointDeleter* r,  LoadTrans.Core.Clr.Point* _Ptr )
    {
      if( _Ptr != null )
      {
        DestroyPoint( _Ptr );
        delete( (void*)( _Ptr ), 8ul );
      }
    }

    internal static unsafe std.PointAllocator* GetAllocator( std.WideCell* r )
    {
      return (std.PointAllocator*)( r );
    }

    internal static unsafe void DestroyRange( std.WideCell* r, LoadTrans.Core.Clr.Point* first, LoadTrans.Core.Clr.Point* last )
    {
    }

    internal static unsafe std.IntAllocator* GetAllocator( std.WideStamp* r )
    {
      return (std.IntAllocator*)( r );
    }

    internal static unsafe void DestroyRange( std.WideStamp* r, int* first, int* last )
    {
    }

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
      if( _Ptr != null )
      {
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
      DisposePointResult( r );
      // For example, flags = 1 destroys and frees, and flags = 0 only destroys.
      if( ( flags & 1u ) != 0u )
        delete( (void*)( r ), 8ul );
      return (void*)( r );
    }

    internal static unsafe void* ScalarDelete( LoadTrans.Core.Clr.FoundationDesignCombinationPointResult* r, uint flags )
    {
      DestroyPointResult( r );
      if( ( flags & 1u ) != 0u )
        delete( (void*)( r ), 8ul );
      return (void*)( r );
    }

    internal static unsafe void* ScalarDelete( LoadTrans.Core.Clr.LoadSuperpositionPointResult* r, uint flags )
    {
      DisposePointResult( r );
      if( ( flags & 1u ) != 0u )
        delete( (void*)( r ), 8ul );
      return (void*)( r );
    }

    internal static unsafe void* ScalarDelete( LoadTrans.Core.Clr.LoadCombinationPointResult* r, uint flags )
    {
      DisposeLoadCombinationPointResult( r );
      if( ( flags & 1u ) != 0u )
        delete( (void*)( r ), 8ul );
      return (void*)( r );
    }

    internal static unsafe void* ScalarDelete( LoadTrans.Core.Clr.LoadCasePointResult* r, uint flags )
    {
      DestroyPointResult( r );
      if( ( flags & 1u ) != 0u )
        delete( (void*)( r ), 8ul );
      return (void*)( r );
    }

    internal static unsafe void* ScalarDelete( LoadTrans.Core.Clr.Point* r, uint flags )
    {
      DestroyPoint( r );
      if( ( flags & 1u ) != 0u )
        delete( (void*)( r ), 8ul );
      return (void*)( r );
    }

    internal static unsafe void* ScalarDelete( LoadTrans.Core.Clr.XmlRepositoryWrapper* r, uint flags )
    {
      FreeXmlRepositoryHandle( (XmlRepositoryGcHandle*)( r ) );
      if( ( flags & 1u ) != 0u )
        delete( (void*)( r ), 8ul );
      return (void*)( r );
    }

    internal static unsafe void DestroyXmlRepositoryWrapper( LoadTrans.Core.Clr.XmlRepositoryWrapper* r )
    {
      FreeXmlRepositoryHandle( (XmlRepositoryGcHandle*)( r ) );
    }

    internal static unsafe std.DoubleAllocator* GetAllocator( std.DoubleAllocatorSource* r )
    {
      return (std.DoubleAllocator*)( r );
    }

    internal static unsafe void DestroyElements( std.WideBuffer* r, double* _First, double* _Last )
    {
    }

    internal static unsafe std.LoadCaseAllocator* GetAllocator( std.LoadCaseAllocatorSource* r )
    {
      return (std.LoadCaseAllocator*)( r );
    }

    internal static unsafe std.LoadCaseCollectionAllocator* GetAllocator( std.LoadCaseCollectionAllocatorSource* r )
    {
      return (std.LoadCaseCollectionAllocator*)( r );
    }

    internal static unsafe std.PointAllocator* GetAllocator( std.PointAllocatorSource* r )
    {
      return (std.PointAllocator*)( r );
    }

    internal static unsafe std.IntAllocator* GetAllocator( std.IntAllocatorSource* r )
    {
      return (std.IntAllocator*)( r );
    }

    internal static unsafe void DestroyElements( std.WideStamp* r, int* _First, int* _Last )
    {
    }

    internal static unsafe std.PtrWord* Forward( std.PtrWord* _Arg )
    {
      return _Arg;
    }

    /// <summary>
    /// Move construction: the source pointer is taken, the source is cleared to zero, and only then
    /// is the destination set, so exactly one holder owns the object afterwards.
    /// </summary>
    internal static unsafe std.PtrWord* InitializePointHolder( std.PtrWord* r, std.PtrWord* _Right )
    {
      LoadTrans.Core.Clr.Point* s = (LoadTrans.Core.Clr.Point*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    /// <summary>
    /// Building from a null value leaves an empty holder, meaning zero, which every delete path
    /// treats as nothing to free.
    /// </summary>
    internal static unsafe std.PtrWord* InitializePointHolder( std.PtrWord* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    /// <summary>
    /// Returns the owned pointer without transferring ownership; the holder still deletes it.
    /// </summary>
    internal static unsafe LoadTrans.Core.Clr.CircularArc* GetPointer( std.CircularArcOwner* r )
    {
      return (LoadTrans.Core.Clr.CircularArc*)( *(long*)( r ) );
    }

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

    internal static unsafe std.MarkerWord* InitializeLoadCasePointHolder( std.MarkerWord* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    /// <summary>
    /// Same move rule as InitializePointHolder: the source gives up its pointer and is left empty.
    /// </summary>
    internal static unsafe std.MarkerWord* InitializeLoadCasePointHolder( std.MarkerWord* r, std.MarkerWord* _Right )
    {
      LoadTrans.Core.Clr.LoadCasePointResult* s = (LoadTrans.Core.Clr.LoadCasePointResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    internal static unsafe std.StateWord* InitializeLoadCaseLineHolder( std.StateWord* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.StateWord* InitializeLoadCaseLineHolder( std.StateWord* r, std.StateWord* _Right )
    {
      LoadTrans.Core.Clr.LoadCaseStraightLinePartResult* s = (LoadTrans.Core.Clr.LoadCaseStraightLinePartResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    internal static unsafe std.TokenBlock* InitializeLoadCaseCircularHolder( std.TokenBlock* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.TokenBlock* InitializeLoadCaseCircularHolder( std.TokenBlock* r, std.TokenBlock* _Right )
    {
      LoadTrans.Core.Clr.LoadCaseCircularArcPartResult* s = (LoadTrans.Core.Clr.LoadCaseCircularArcPartResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    internal static unsafe std.CursorPoint* InitializeLoadCaseEllipticalHolder( std.CursorPoint* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.CursorPoint* InitializeLoadCaseEllipticalHolder( std.CursorPoint* r, std.CursorPoint* _Right )
    {
      LoadTrans.Core.Clr.LoadCaseEllipticalArcPartResult* s = (LoadTrans.Core.Clr.LoadCaseEllipticalArcPartResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    internal static unsafe std.LinkCell* InitializeLoadCaseQuadraticHolder( std.LinkCell* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.LinkCell* InitializeLoadCaseQuadraticHolder( std.LinkCell* r, std.LinkCell* _Right )
    {
      LoadTrans.Core.Clr.LoadCaseQuadraticParabolaPartResult* s = (LoadTrans.Core.Clr.LoadCaseQuadraticParabolaPartResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    internal static unsafe std.OffsetRecord* InitializeLoadCaseCubicHolder( std.OffsetRecord* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.OffsetRecord* InitializeLoadCaseCubicHolder( std.OffsetRecord* r, std.OffsetRecord* _Right )
    {
      LoadTrans.Core.Clr.LoadCaseCubicParabolaPartResult* s = (LoadTrans.Core.Clr.LoadCaseCubicParabolaPartResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    internal static unsafe std.KeyCell* InitializeLoadCombinationPointHolder( std.KeyCell* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.KeyCell* InitializeLoadCombinationPointHolder( std.KeyCell* r, std.KeyCell* _Right )
    {
      LoadTrans.Core.Clr.LoadCombinationPointResult* s = (LoadTrans.Core.Clr.LoadCombinationPointResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    internal static unsafe std.TagWord* InitializeLoadCombinationLineHolder( std.TagWord* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.TagWord* InitializeLoadCombinationLineHolder( std.TagWord* r, std.TagWord* _Right )
    {
      LoadTrans.Core.Clr.LoadCombinationStraightLinePartResult* s = (LoadTrans.Core.Clr.LoadCombinationStraightLinePartResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    internal static unsafe std.FlagBlock* InitializeLoadCombinationCircularHolder( std.FlagBlock* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.FlagBlock* InitializeLoadCombinationCircularHolder( std.FlagBlock* r, std.FlagBlock* _Right )
    {
      LoadTrans.Core.Clr.LoadCombinationCircularArcPartResult* s = (LoadTrans.Core.Clr.LoadCombinationCircularArcPartResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    internal static unsafe std.IndexWord* InitializeLoadCombinationEllipticalHolder( std.IndexWord* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.IndexWord* InitializeLoadCombinationEllipticalHolder( std.IndexWord* r, std.IndexWord* _Right )
    {
      LoadTrans.Core.Clr.LoadCombinationEllipticalArcPartResult* s = (LoadTrans.Core.Clr.LoadCombinationEllipticalArcPartResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    internal static unsafe std.SeedBlock* InitializeLoadCombinationQuadraticHolder( std.SeedBlock* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.SeedBlock* InitializeLoadCombinationQuadraticHolder( std.SeedBlock* r, std.SeedBlock* _Right )
    {
      LoadTrans.Core.Clr.LoadCombinationQuadraticParabolaPartResult* s = (LoadTrans.Core.Clr.LoadCombinationQuadraticParabolaPartResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    internal static unsafe std.CounterSlot* InitializeLoadCombinationCubicHolder( std.CounterSlot* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.CounterSlot* InitializeLoadCombinationCubicHolder( std.CounterSlot* r, std.CounterSlot* _Right )
    {
      LoadTrans.Core.Clr.LoadCombinationCubicParabolaPartResult* s = (LoadTrans.Core.Clr.LoadCombinationCubicParabolaPartResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    internal static unsafe std.PosWord* InitializeLoadSuperpositionPointHolder( std.PosWord* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.PosWord* InitializeLoadSuperpositionPointHolder( std.PosWord* r, std.PosWord* _Right )
    {
      LoadTrans.Core.Clr.LoadSuperpositionPointResult* s = (LoadTrans.Core.Clr.LoadSuperpositionPointResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    internal static unsafe std.NodeCell* InitializeLoadSuperpositionLineHolder( std.NodeCell* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.NodeCell* InitializeLoadSuperpositionLineHolder( std.NodeCell* r, std.NodeCell* _Right )
    {
      LoadTrans.Core.Clr.LoadSuperpositionStraightLinePartResult* s = (LoadTrans.Core.Clr.LoadSuperpositionStraightLinePartResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    internal static unsafe std.MaskCell* InitializeLoadSuperpositionCircularHolder( std.MaskCell* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.MaskCell* InitializeLoadSuperpositionCircularHolder( std.MaskCell* r, std.MaskCell* _Right )
    {
      LoadTrans.Core.Clr.LoadSuperpositionCircularArcPartResult* s = (LoadTrans.Core.Clr.LoadSuperpositionCircularArcPartResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    internal static unsafe std.RefSlot* InitializeLoadSuperpositionEllipticalHolder( std.RefSlot* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.RefSlot* InitializeLoadSuperpositionEllipticalHolder( std.RefSlot* r, std.RefSlot* _Right )
    {
      LoadTrans.Core.Clr.LoadSuperpositionEllipticalArcPartResult* s = (LoadTrans.Core.Clr.LoadSuperpositionEllipticalArcPartResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    internal static unsafe std.CodeBlock* InitializeLoadSuperpositionQuadraticHolder( std.CodeBlock* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.CodeBlock* InitializeLoadSuperpositionQuadraticHolder( std.CodeBlock* r, std.CodeBlock* _Right )
    {
      LoadTrans.Core.Clr.LoadSuperpositionQuadraticParabolaPartResult* s = (LoadTrans.Core.Clr.LoadSuperpositionQuadraticParabolaPartResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    internal static unsafe std.LengthWord* InitializeLoadSuperpositionCubicHolder( std.LengthWord* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.LengthWord* InitializeLoadSuperpositionCubicHolder( std.LengthWord* r, std.LengthWord* _Right )
    {
      LoadTrans.Core.Clr.LoadSuperpositionCubicParabolaPartResult* s = (LoadTrans.Core.Clr.LoadSuperpositionCubicParabolaPartResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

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

    internal static unsafe std.BufferCell* InitializeFoundationSuperpositionPointHolder( std.BufferCell* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.BufferCell* InitializeFoundationSuperpositionPointHolder( std.BufferCell* r, std.BufferCell* _Right )
    {
      LoadTrans.Core.Clr.FoundationDesignSuperpositionPointResult* s = (LoadTrans.Core.Clr.FoundationDesignSuperpositionPointResult*)( *(long*)( _Right ) );
      *(long*)( _Right ) = 0L;
      *(long*)( r ) = (long)( s );
      return r;
    }

    internal static unsafe std.AddressWord* InitializeFoundationSuperpositionLineHolder( std.AddressWord* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.AddressWord* InitializeFoundationSuperpositionLineHolder( std.AddressWord* r, std.AddressWord* _Right )
    {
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

    internal static unsafe std.ValueSlot* InitializeFoundationSuperpositionQuadraticHolder( std.ValueSlot* r, void* nullValue )
    {
      *(long*)( r ) = 0L;
      return r;
    }

    internal static unsafe std.ValueSlot* InitializeFoundationSuperpositionQuadraticHolder( std.ValueSlot* r, std.ValueSlot* _Right )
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
      long r = *(long*)( _Val );
      *(long*)( _Val ) = *(long*)( _New_val );
      return (double*)( r );
    }

    internal static unsafe LoadTrans.Core.Clr.LoadCase* Forward( LoadTrans.Core.Clr.LoadCase* _Arg )
    {
      return _Arg;
    }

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
      CopyLoadCase( _Ptr, r );
    }

    internal static unsafe std.LoadCaseAllocator* Forward( std.LoadCaseAllocator* _Arg )
    {
      return _Arg;
    }
}
