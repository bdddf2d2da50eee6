using System.Runtime.InteropServices;

namespace TallaFen.Clr
{
    // The native C++ class CALBETOAbout, seen from managed code as an opaque 64-byte value type.
    [StructLayout(LayoutKind.Sequential, Size = 64)]
    internal struct CALBETOAbout
    {
    }
}
