using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// Word's document as Documents.Open returns it; it has the IID of _Document, whose members
    /// it inherits.
    /// </summary>
    [ComImport]
    [Guid("0002096B-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeIdentifier]
    public interface Document : _Document
    {
    }
}
