/*
 * Declares the part of Word's Application COM interface this program uses, the name, the Documents
 * collection and Quit, all bound late by dispatch ID.
 */
using System.Runtime.InteropServices;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.ComTypes;

namespace Microsoft.Office.Interop.Word
{
    [ComImport]
    [TypeIdentifier]
    [Guid("00020970-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [DefaultMemberAttribute("Name")]
    public interface _Application
    {
        /// <summary>
        /// DispId 0 is the default member, matching DefaultMember("Name").
        /// </summary>
        [DispIdAttribute(0)]
        string Name
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            [DispIdAttribute(0)]
            get;
        }
        
        /// <summary>
        /// Entry point for opening files through Documents.Open.
        /// </summary>
        [DispIdAttribute(6)]
        Documents Documents
        {
            [return: MarshalAsAttribute(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [DispIdAttribute(6)]
            get;
        }

        /// <summary>
        /// SaveChanges takes a boxed WdSaveOptions value, and Type.Missing goes in any argument
        /// left unset.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispIdAttribute(1105)] // 0x451
        void Quit([Optional, In] [MarshalAs(UnmanagedType.Struct)] ref object SaveChanges, 
                  [Optional, In] [MarshalAs(UnmanagedType.Struct)] ref object OriginalFormat, 
                  [Optional, In] [MarshalAs(UnmanagedType.Struct)] ref object RouteDocument);
    }
}
