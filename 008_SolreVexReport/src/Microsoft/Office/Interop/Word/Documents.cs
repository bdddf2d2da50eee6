/*
 * Declares Word's Documents collection as a late-bound IDispatch COM interface, embedded in this
 * assembly through TypeIdentifier. A caller gets it from _Application.Documents and calls Open,
 * which Word carries out by dispatch ID. Foreach works over the open documents through the
 * IEnumerable base.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// The GUID must match Word's registered Documents interface so the runtime treats this
    /// embedded copy as the same type, and InterfaceIsIDispatch sends every call through IDispatch
    /// by DispId.
    /// </summary>
    [Guid("0002096C-0000-0000-C000-000000000046"), DefaultMember("Item")]
    [TypeIdentifier]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Documents : IEnumerable
    {
        /// <summary>
        /// Invoked as DispId 0x13 (19) and returns the opened Document. Every argument is a
        /// by-reference VARIANT and only FileName is required, so callers pass Type.Missing for any
        /// optional value they leave to Word.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x13)]
        [return: MarshalAs(UnmanagedType.Interface)]
            Document Open([In, MarshalAs(UnmanagedType.Struct)] ref object FileName,
                          [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object ConfirmConversions,
                          [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object ReadOnly,
                          [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object AddToRecentFiles,
                          [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object PasswordDocument,
                          [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object PasswordTemplate, 
                          [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object Revert, 
                          [Optional, MarshalAs(UnmanagedType.Struct), In] ref object WritePasswordDocument, 
                          [Optional, MarshalAs(UnmanagedType.Struct), In] ref object WritePasswordTemplate,
                          [Optional, MarshalAs(UnmanagedType.Struct), In] ref object Format, 
                          [Optional, MarshalAs(UnmanagedType.Struct), In] ref object Encoding, 
                          [Optional, MarshalAs(UnmanagedType.Struct), In] ref object Visible, 
                          [Optional, MarshalAs(UnmanagedType.Struct), In] ref object OpenAndRepair,
                          [Optional, MarshalAs(UnmanagedType.Struct), In] ref object DocumentDirection,
                          [Optional, MarshalAs(UnmanagedType.Struct), In] ref object NoEncodingDialog, 
                          [Optional, MarshalAs(UnmanagedType.Struct), In] ref object XMLTransform);
    }
}
