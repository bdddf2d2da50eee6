/*
 * Gives managed bodies to the C runtime and standard-library helpers that a mixed-mode curve
 * module calls. They cover native allocation through NativeMemory, overlapping byte copies, UTF-8
 * text conversion, and GCHandle slots that let native structures refer to managed curve objects.
 * Each handle struct keeps a GCHandle value in its first 8 bytes. Bind or Create allocates the
 * handle, Get or Read resolves its Target, Assign points an existing handle at another handle's
 * object, and Free releases the handle and zeroes the slot. The Destroy methods run a destructor
 * and then free the block only when bit 0 of flags is set. Many allocator, proxy and string
 * members return their argument or do nothing.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using LoadTrans.Core.Clr;
using std;
using CurveTypes = SolreVex.LoadTransferCore.CurveTypes;

internal partial class Module1
{
	/// <summary>
	/// FixedAddressValueType keeps each of these statics at one address for the life of the
	/// process, so a pointer to the field stays valid.
	/// </summary>
	[FixedAddressValueType]
	internal static int ExitState;

	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress PrimaryProgress;

	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress SecondaryProgress;

	[FixedAddressValueType]
	internal static int ExitListCount;

	[FixedAddressValueType]
	internal static bool IsExiting;

	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress TerminationProgress;

	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress CleanupProgress;

	[FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitend_app_domain;

	[FixedAddressValueType]
	internal static unsafe void* ExitListPointer;

	[FixedAddressValueType]
	internal static int ExitListCapacity;

	[FixedAddressValueType]
	internal static ulong __exit_list_size_app_domain;

	[FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitbegin_app_domain;

	/// <summary>
	/// Together with EncodePointer below, this imports the kernel32 pointer-encoding pair. A value
	/// stored with EncodePointer has to be read back through DecodePointer.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* DecodePointer(void* _Ptr);

	[DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
	[SuppressUnmanagedCodeSecurity]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	public unsafe static extern void* EncodePointer(void* _Ptr);

	// The C runtime imports of the mixed-mode image, as managed bodies: native memory through
	// NativeMemory, block copy through Buffer, and text as UTF-8 (code pages have no Linux counterpart).
	internal unsafe static void* memmove(void* destination, void* source, ulong count)
	{
		// Buffer.MemoryCopy handles overlapping source and destination ranges the way memmove
		// does. Passing count as the destination size means its size check can never fail, so the
		// caller must make sure destination really holds count bytes.
		Buffer.MemoryCopy(source, destination, count, count);
		return destination;
	}

	internal static unsafe void* @new(ulong size) => NativeMemory.Alloc((nuint)size);

	/// <summary>
	/// The size argument is not used. NativeMemory.Free treats a null pointer as a no-op.
	/// </summary>
	internal static unsafe void delete(void* memory, ulong size) => NativeMemory.Free(memory);

	internal static unsafe void* AllocateMemory(ulong size) => NativeMemory.Alloc((nuint)size);

	internal static unsafe void FreeMemoryBlock(void* memory) => NativeMemory.Free(memory);

	/// <summary>
	/// Returns the number of UTF-16 characters for the byteCount bytes at bytes when chars is null or charCount is 0,
	/// otherwise converts them into chars and returns the number written. codePage and flags
	/// are not used: the text is UTF-8.
	/// </summary>
	internal unsafe static int MultiByteToWideChar(uint codePage, uint flags, sbyte* bytes, int byteCount, char* chars, int charCount)
	{
		// This is count-only mode, as in the Win32 call. For example, the two UTF-8 bytes of "é"
		// give a count of 1.
		if (chars == null || charCount == 0)
		{
			return System.Text.Encoding.UTF8.GetCharCount((byte*)bytes, byteCount);
		}
		// Encoding.GetChars throws ArgumentException when charCount is too small for the converted
		// text, rather than returning 0.
		return System.Text.Encoding.UTF8.GetChars((byte*)bytes, byteCount, chars, charCount);
	}

	// exception_ptr holds nothing on the managed side.
	internal unsafe static void __ExceptionPtrDestroy(void* exceptionPtr)
	{
	}

	/// <summary>
	/// Runs DestructCircularArc as the destructor, then frees the 24-byte object only when bit 0 of the flags is
	/// set. Without that bit the memory is left to the caller, as for an object that lives inside
	/// another.
	/// </summary>
	internal unsafe static void* DestroyCircularArc(CircularArc* r, uint flags)
	{
		// The destructor runs before the free, so it still reads valid memory. Passing flags 0
		// destroys the object in place.
		DestructCircularArc(r);
		if ((flags & 1u) != 0)
		{
			delete(r, 24uL);
		}
		return r;
	}

	/// <summary>
	/// Returns r unchanged; other is never read.
	/// </summary>
	internal unsafe static CurveVisitor* SelectCurveVisitor(CurveVisitor* r, CurveVisitor* other)
	{
		return r;
	}

	/// <summary>
	/// Same pattern as DestroyCircularArc, but the block here is 8 bytes.
	/// </summary>
	internal unsafe static void* DestroyCurveVisitor(CurveVisitor* r, uint flags)
	{
		DestructCurveVisitor(r);
		if ((flags & 1u) != 0)
		{
			delete(r, 8uL);
		}
		return r;
	}

	internal unsafe static CircularArcWrapper* CreateCircularArcWrapper(CircularArcWrapper* r)
	{
		// This is a normal, unpinned GCHandle. It keeps the new CircularArc alive until
		// FreeCircularArcHandle releases it, and its value becomes the wrapper's 8-byte slot.
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(new CurveTypes.CircularArc());
		*(long*)r = (long)intPtr.ToPointer();
		return r;
	}

	internal unsafe static void* DestroyCircularArcWrapper(CircularArcWrapper* r, uint flags)
	{
		// The wrapper and the handle share one layout, an 8-byte handle slot, which is why the
		// cast is enough to release the handle.
		FreeCircularArcHandle((CircularArcHandle*)r);
		if ((flags & 1u) != 0)
		{
			delete(r, 8uL);
		}
		return r;
	}

	internal unsafe static void ReleaseCircularArcWrapper(CircularArcWrapper* r)
	{
		FreeCircularArcHandle((CircularArcHandle*)r);
	}

	[SecuritySafeCritical]
	internal unsafe static CurveTypes.CircularArc GetCircularArc(CircularArcHandle* r)
	{
		// If the slot was zeroed by a free, converting IntPtr.Zero to a GCHandle throws
		// InvalidOperationException.
		IntPtr intPtr = new IntPtr(*(long*)r);
		GCHandle gCHandle = (GCHandle)intPtr;
		// The cast throws InvalidCastException if the handle now targets something other than a
		// CircularArc.
		return (CurveTypes.CircularArc)gCHandle.Target;
	}

	[SecuritySafeCritical]
	internal unsafe static CurveTypes.CircularArc ReadCircularArcHandle(CircularArcHandle* r)
	{
		IntPtr intPtr = new IntPtr(*(long*)r);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (CurveTypes.CircularArc)gCHandle.Target;
	}

	internal unsafe static CircularArcHandle* AssignCircularArcHandle(CircularArcHandle* s, CircularArcHandle* r)
	{
		IntPtr intPtr;
		// The source object is read first, then s's existing handle is retargeted. No new handle
		// is allocated, so s and r keep separate handles that both point at the same object
		// afterward.
		CurveTypes.CircularArc circularArc = ReadCircularArcHandle(r);
		intPtr = new IntPtr(*(long*)s);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Target = circularArc;
		return s;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void FreeCircularArcHandle(CircularArcHandle* r)
	{
		IntPtr intPtr = new IntPtr(*(long*)r);
		GCHandle gCHandle = (GCHandle)intPtr;
		// Freeing the same handle twice must be avoided. Zeroing the slot on the next line makes a
		// later read or free on this struct throw instead of using a dead handle.
		gCHandle.Free();
		*(long*)r = 0L;
	}

	internal unsafe static CircularArcHandle* BindCircularArc(CircularArcHandle* r, CurveTypes.CircularArc t)
	{
		// Writes a fresh handle into r's slot without reading it, so any handle already there is
		// not released here.
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(t);
		*(long*)r = (long)intPtr.ToPointer();
		return r;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static CurveHandle* BindCurve(CurveHandle* r, CurveTypes.Curve t)
	{
		// No handle is allocated. r must already hold a live handle, and only its Target changes
		// to t.
		IntPtr intPtr = new IntPtr(*(long*)r);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Target = t;
		return r;
	}

	internal static ulong GetLength(ulong _Len)
	{
		return _Len;
	}

	internal unsafe static sbyte* CopyMemoryBlock(sbyte* _First1, sbyte* _First2, ulong _Count)
	{
		memmove(_First1, _First2, _Count);
		return _First1;
	}

	internal unsafe static ulong GetMaxSize(CharAllocator* allocator)
	{
		// The limit for this allocator is ulong.MaxValue, while GetStringMaxSize below reports
		// long.MaxValue.
		return ulong.MaxValue;
	}

	internal unsafe static CharAllocator* GetPairAllocator(StringCompressedPair* r)
	{
		return (CharAllocator*)r;
	}

	internal unsafe static CharAllocator* GetStringAllocator(NativeString* r)
	{
		return (CharAllocator*)r;
	}

	internal unsafe static ulong* MaxOf(ulong* _Left, ulong* _Right)
	{
		// When the values are equal, _Left is returned. For example, 5 and 5 gives _Left.
		return (*_Left >= *_Right) ? _Left : _Right;
	}

	internal unsafe static ulong* MinOf(ulong* _Left, ulong* _Right)
	{
		// On a tie this also returns _Left, so MaxOf and MinOf pick the same pointer when the
		// values are equal.
		return (*_Right >= *_Left) ? _Left : _Right;
	}

	internal static long GetMaxSignedSize()
	{
		return long.MaxValue;
	}

	internal unsafe static ulong GetStringMaxSize(NativeString* r)
	{
		return long.MaxValue;
	}

	internal unsafe static void* AllocateBytes(ulong _Bytes)
	{
		return @new(_Bytes);
	}

	internal unsafe static void* AllocateBytesChecked(ulong _Bytes)
	{
		// Requests of 4096 bytes or more go through AllocateLargeBlock and smaller ones through the plain
		// allocator. The blocks that come back must be released by the matching path.
		if (_Bytes >= 4096)
		{
			return AllocateLargeBlock(_Bytes);
		}
		if (_Bytes != 0L)
		{
			return @new(_Bytes);
		}
		// A zero-byte request returns null without calling either allocator.
		return null;
	}

	internal static ulong GetCount(ulong _Count)
	{
		return _Count;
	}

	internal unsafe static sbyte* AllocateCount(CharAllocator* r, ulong _Count)
	{
		// Uses the same three-way split as AllocateBytesChecked: null for zero, the plain
		// allocator below 4096, and AllocateLargeBlock from 4096 up.
		void* result = ((_Count < 4096) ? ((_Count != 0L) ? @new(_Count) : null) : AllocateLargeBlock(_Count));
		return (sbyte*)result;
	}

	internal unsafe static void* @new(ulong _Size, void* _Where)
	{
		// This is the placement form: it allocates nothing and returns _Where, the storage the
		// caller already owns.
		return _Where;
	}

	internal unsafe static void* GetIteratorAddress(sbyte** _It)
	{
		return _It;
	}

	internal unsafe static sbyte** ForwardPointerValue(sbyte** _Val)
	{
		return _Val;
	}

	internal unsafe static sbyte** ForwardPointerArgument(sbyte** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Copies the 8-byte pointer value, not the bytes it points to.
	/// </summary>
	internal unsafe static void AssignPointer(sbyte** _Obj, sbyte** r)
	{
		*(long*)_Obj = *(long*)r;
	}

	internal unsafe static void DestroyProxy(_Fake_proxy_ptr_impl* r)
	{
	}

	internal unsafe static _Fake_proxy_ptr_impl* CreateProxy(_Fake_proxy_ptr_impl* r, _Fake_allocator* allocator, _Container_base0* container)
	{
		return r;
	}

	internal unsafe static CharAllocator* CopyAllocator(CharAllocator* r)
	{
		return r;
	}

	/// <summary>
	/// Zeroes only the first 8 bytes of the string buffer.
	/// </summary>
	internal unsafe static StringValue._Bxty* InitializeStringBuffer(StringValue._Bxty* r)
	{
		*(long*)r = 0L;
		return r;
	}

	internal unsafe static void DestroyStringBuffer(StringValue._Bxty* r)
	{
	}

	internal unsafe static void DestroyStringValue(StringValue* r)
	{
	}

	internal unsafe static void DestroyStringPair(StringCompressedPair* r)
	{
	}

	internal unsafe static void DestroyContainerBase(_Container_base0* r)
	{
	}

	internal unsafe static CharAllocator* GetPairAllocatorConst(StringCompressedPair* r)
	{
		return (CharAllocator*)r;
	}

	internal unsafe static CharAllocator* GetStringAllocatorConst(NativeString* r)
	{
		return (CharAllocator*)r;
	}

	internal unsafe static void DestroyPointer(sbyte** _Obj)
	{
	}

	internal unsafe static void AssignByte(sbyte* _Left, sbyte* _Right)
	{
		*(byte*)_Left = *(byte*)_Right;
	}

	internal unsafe static sbyte* GetPointer(sbyte* _Ptr)
	{
		return _Ptr;
	}

	/// <summary>
	/// Destroys through DestructCubicParabola, and the 24-byte block is freed only when bit 0 of the flags is set.
	/// </summary>
	internal unsafe static void* DestroyCubicParabola(CubicParabola* r, uint flags)
	{
		// Same destroy-then-conditionally-free order as DestroyCircularArc.
		DestructCubicParabola(r);
		if ((flags & 1u) != 0)
		{
			delete(r, 24uL);
		}
		return r;
	}

	internal unsafe static CubicParabolaWrapper* CreateCubicParabolaWrapper(CubicParabolaWrapper* r)
	{
		// The wrapper receives a handle to a newly constructed CubicParabola, which stays alive
		// until FreeCubicParabolaHandle runs.
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(new CurveTypes.CubicParabola());
		*(long*)r = (long)intPtr.ToPointer();
		return r;
	}

	internal unsafe static void* DestroyCubicParabolaWrapper(CubicParabolaWrapper* r, uint flags)
	{
		FreeCubicParabolaHandle((CubicParabolaHandle*)r);
		if ((flags & 1u) != 0)
		{
			delete(r, 8uL);
		}
		return r;
	}

	internal unsafe static void ReleaseCubicParabolaWrapper(CubicParabolaWrapper* r)
	{
		FreeCubicParabolaHandle((CubicParabolaHandle*)r);
	}

	[SecuritySafeCritical]
	internal unsafe static CurveTypes.CubicParabola GetCubicParabola(CubicParabolaHandle* r)
	{
		IntPtr intPtr = new IntPtr(*(long*)r);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (CurveTypes.CubicParabola)gCHandle.Target;
	}

	[SecuritySafeCritical]
	internal unsafe static CurveTypes.CubicParabola ReadCubicParabolaHandle(CubicParabolaHandle* r)
	{
		IntPtr intPtr = new IntPtr(*(long*)r);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (CurveTypes.CubicParabola)gCHandle.Target;
	}

	internal unsafe static CubicParabolaHandle* AssignCubicParabolaHandle(CubicParabolaHandle* s, CubicParabolaHandle* r)
	{
		IntPtr intPtr;
		// Reads r's object before retargeting s. Both handles must be live.
		CurveTypes.CubicParabola cubicParabola = ReadCubicParabolaHandle(r);
		intPtr = new IntPtr(*(long*)s);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Target = cubicParabola;
		return s;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void FreeCubicParabolaHandle(CubicParabolaHandle* r)
	{
		IntPtr intPtr = new IntPtr(*(long*)r);
		GCHandle gCHandle = (GCHandle)intPtr;
		// After the free, the slot is zeroed so the struct no longer names a released handle.
		gCHandle.Free();
		*(long*)r = 0L;
	}

	internal unsafe static CubicParabolaHandle* BindCubicParabola(CubicParabolaHandle* r, CurveTypes.CubicParabola t)
	{
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(t);
		*(long*)r = (long)intPtr.ToPointer();
		return r;
	}

	internal unsafe static ulong MeasureWideString(sbyte* _str, ulong _count)
	{
		// The conversion call takes an int byte count, so longer inputs are rejected here instead
		// of being truncated by the cast.
		if (_count > int.MaxValue)
		{
			throw new ArgumentOutOfRangeException("Size of string exceeds INT_MAX.");
		}
		// Calls with null chars and charCount 0 to take the count-only path. The 3 and 0 arguments
		// are not used by MultiByteToWideChar.
		ulong charCount = (ulong)MultiByteToWideChar(3u, 0u, _str, (int)_count, null, 0);
		if (charCount == 0L && _count != 0L)
		{
			throw new ArgumentException("Conversion from MultiByte to WideChar failed.  Please check the content of the string and/or locale settings.");
		}
		// Adds one slot for the terminating null character. For example, the 5 bytes "hello" give
		// 5 characters, and the result is 6.
		charCount += 1;
		return charCount;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool AreCurvesNotEqual(Curve* r, Curve* rhs)
	{
		// Inverts IsEqualCurve. The round trip through a byte matches the U1 marshalling of the
		// return value.
		return (byte)(!IsEqualCurve(r, rhs) ? 1 : 0) != 0;
	}

	internal unsafe static sbyte* ReleaseNarrowBuffer(NarrowMarshalBuffer* r)
	{
		// Hands ownership of the block to the caller and zeroes the slot. A later FreeNarrowBuffer
		// on the same struct then frees null, which is a no-op.
		long result = *(long*)r;
		*(long*)r = 0L;
		return (sbyte*)result;
	}

	internal unsafe static sbyte* GetNarrowBuffer(NarrowMarshalBuffer* r)
	{
		return (sbyte*)*(long*)r;
	}

	internal unsafe static void FreeNarrowBuffer(NarrowMarshalBuffer* r)
	{
		// The slot is not cleared here, so a struct freed this way must not be freed again.
		FreeMemoryBlock((void*)*(long*)r);
	}

	internal unsafe static NarrowMarshalBuffer* AllocateNarrowBuffer(NarrowMarshalBuffer* r, ulong _size)
	{
		*(long*)r = (long)AllocateMemory(_size);
		return r;
	}

	internal unsafe static char* GetWideBuffer(WideMarshalBuffer* r)
	{
		return (char*)*(long*)r;
	}

	internal unsafe static void FreeWideBuffer(WideMarshalBuffer* r)
	{
		FreeMemoryBlock((void*)*(long*)r);
	}

	internal unsafe static WideMarshalBuffer* AllocateWideBuffer(WideMarshalBuffer* r, ulong _size)
	{
		// _size counts UTF-16 characters, so 10 characters need 20 bytes. Any value above
		// long.MaxValue would overflow when doubled, so it becomes ulong.MaxValue instead. That
		// request cannot be met, and the allocation fails rather than wrapping around to a small
		// block.
		ulong byteCount = ((_size > long.MaxValue) ? ulong.MaxValue : (_size * 2));
		*(long*)r = (long)AllocateMemory(byteCount);
		return r;
	}

	[SecuritySafeCritical]
	internal unsafe static CurveTypes.Curve ReadCurveHandle(CurveHandle* r)
	{
		IntPtr intPtr = new IntPtr(*(long*)r);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (CurveTypes.Curve)gCHandle.Target;
	}

	internal unsafe static CurveHandle* AssignCurveHandle(CurveHandle* s, CurveHandle* r)
	{
		IntPtr intPtr;
		// Reads the source through GetCurve, which behaves the same as ReadCurveHandle, then
		// retargets the existing handle in s.
		CurveTypes.Curve curve = GetCurve(r);
		intPtr = new IntPtr(*(long*)s);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Target = curve;
		return s;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void FreeCurveHandle(CurveHandle* r)
	{
		IntPtr intPtr = new IntPtr(*(long*)r);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Free();
		*(long*)r = 0L;
	}

	internal unsafe static CurveHandle* CreateCurveHandle(CurveHandle* r, CurveTypes.Curve t)
	{
		// Unlike BindCurve, this allocates a new handle and overwrites r's slot without releasing
		// whatever was there.
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(t);
		*(long*)r = (long)intPtr.ToPointer();
		return r;
	}

	[SecuritySafeCritical]
	internal unsafe static CurveTypes.Curve GetCurve(CurveHandle* r)
	{
		IntPtr intPtr = new IntPtr(*(long*)r);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (CurveTypes.Curve)gCHandle.Target;
	}

	internal unsafe static CharAllocator* ForwardAllocator(CharAllocator* _Arg)
	{
		return _Arg;
	}

	internal unsafe static CharAllocator* MoveAllocator(CharAllocator* _Arg)
	{
		return _Arg;
	}

	internal unsafe static void AllocateProxy(_Container_base0* r, _Fake_allocator* allocator)
	{
	}

	internal unsafe static StringValue* ForwardStringValue(StringValue* _Val)
	{
		return _Val;
	}

	internal unsafe static StringValue* MoveStringValue(StringValue* _Val)
	{
		return _Val;
	}

	internal unsafe static sbyte** MovePointerArgument(sbyte** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same 8-byte value copy as AssignPointer.
	/// </summary>
	internal unsafe static void ConstructPointer(sbyte** _Obj, sbyte** r)
	{
		*(long*)_Obj = *(long*)r;
	}

	internal unsafe static void SwapProxy(_Container_base0* r, _Container_base0* other)
	{
	}

	internal unsafe static void SwapAllocators(NativeString* r, NativeString* _Right)
	{
	}

	/// <summary>
	/// Destroys through DestructEllipticalArc, and the 24-byte block is freed only when bit 0 of the flags is set.
	/// </summary>
	internal unsafe static void* DestroyEllipticalArc(EllipticalArc* r, uint flags)
	{
		// Destructor first, then the 24-byte free only when bit 0 of flags is set.
		DestructEllipticalArc(r);
		if ((flags & 1u) != 0)
		{
			delete(r, 24uL);
		}
		return r;
	}

	internal unsafe static EllipticalArcWrapper* CreateEllipticalArcWrapper(EllipticalArcWrapper* r)
	{
		// The wrapper slot receives a handle to a new EllipticalArc, which is kept alive until
		// FreeEllipticalArcHandle.
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(new CurveTypes.EllipticalArc());
		*(long*)r = (long)intPtr.ToPointer();
		return r;
	}

	internal unsafe static void* DestroyEllipticalArcWrapper(EllipticalArcWrapper* r, uint flags)
	{
		// The 8-byte wrapper is read as a handle slot, and that handle is released before the
		// optional free.
		FreeEllipticalArcHandle((EllipticalArcHandle*)r);
		if ((flags & 1u) != 0)
		{
			delete(r, 8uL);
		}
		return r;
	}

	internal unsafe static void ReleaseEllipticalArcWrapper(EllipticalArcWrapper* r)
	{
		FreeEllipticalArcHandle((EllipticalArcHandle*)r);
	}

	[SecuritySafeCritical]
	internal unsafe static CurveTypes.EllipticalArc GetEllipticalArc(EllipticalArcHandle* r)
	{
		IntPtr intPtr = new IntPtr(*(long*)r);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (CurveTypes.EllipticalArc)gCHandle.Target;
	}

	[SecuritySafeCritical]
	internal unsafe static CurveTypes.EllipticalArc ReadEllipticalArcHandle(EllipticalArcHandle* r)
	{
		IntPtr intPtr = new IntPtr(*(long*)r);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (CurveTypes.EllipticalArc)gCHandle.Target;
	}

	internal unsafe static EllipticalArcHandle* AssignEllipticalArcHandle(EllipticalArcHandle* s, EllipticalArcHandle* r)
	{
		IntPtr intPtr;
		// Reads r's object, then retargets s's live handle; both structs must hold valid handles.
		CurveTypes.EllipticalArc ellipticalArc = ReadEllipticalArcHandle(r);
		intPtr = new IntPtr(*(long*)s);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Target = ellipticalArc;
		return s;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void FreeEllipticalArcHandle(EllipticalArcHandle* r)
	{
		IntPtr intPtr = new IntPtr(*(long*)r);
		GCHandle gCHandle = (GCHandle)intPtr;
		// After the free, the slot is zeroed on the next line, and any later read of it throws
		// InvalidOperationException.
		gCHandle.Free();
		*(long*)r = 0L;
	}
}
