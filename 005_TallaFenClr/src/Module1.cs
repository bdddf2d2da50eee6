using System.Runtime.InteropServices;

namespace TallaFen.Clr
{
    internal static unsafe partial class Module1
    {
        // C++ operator new: a block of native memory of the given size.
        internal static void* __OPERATOR_NEW_UINT64(ulong size)
        {
            return NativeMemory.Alloc((nuint)size);
        }


        // C++ sized operator delete: frees a block from __OPERATOR_NEW_UINT64.
        internal static void __OPERATOR_DELETE_VOID_PTR_SIZE(void* memory, ulong size)
        {
            NativeMemory.Free(memory);
        }
    }
}
