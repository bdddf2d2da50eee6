using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// The scope GUID and full name let this enum stand in for Word's own WdSaveFormat type.
    /// </summary>
    [TypeIdentifier(
        "00020905-0000-0000-c000-000000000046",
        "Microsoft.Office.Interop.Word.WdSaveFormat")]
    public enum WdSaveFormat
    {
        /// <summary>
        /// The value must match Word's enum exactly.
        /// </summary>
        wdFormatRTF = 6
    }
}
