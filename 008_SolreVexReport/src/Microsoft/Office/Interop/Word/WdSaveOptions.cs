/*
 * Word's save choices, embedded with the type library GUID and name, passed boxed as Quit's
 * SaveChanges.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Microsoft.Office.Interop.Word
{
    [TypeIdentifier(
        "00020905-0000-0000-c000-000000000046", 
        "Microsoft.Office.Interop.Word.WdSaveOptions")]
    public enum WdSaveOptions {
        wdDoNotSaveChanges = 0,
        wdSaveChanges = -1,
        wdPromptToSaveChanges = -2
    }
}
