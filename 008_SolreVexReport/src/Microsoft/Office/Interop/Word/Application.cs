using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// Word's application object as a creatable interface: new Application() starts Word through
    /// its coclass. It has the IID of _Application, whose members it inherits.
    /// </summary>
    [ComImport]
    [Guid("00020970-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [CoClass(typeof(ApplicationClass))]
    public interface Application : _Application
    {
    }

    /// <summary>
    /// Word's application coclass (CLSID of "Word.Application"); creating it starts Word.
    /// </summary>
    [ComImport]
    [Guid("000209FF-0000-0000-C000-000000000046")]
    [ClassInterface(ClassInterfaceType.None)]
    public class ApplicationClass
    {
    }
}
