// STAND-IN for the native CALBETO About dialog (C++ class CALBETOAbout: constructor, Show, destructor),
// which is native Windows code not available here, and for kernel32's SetDllDirectoryW off Windows.
// Show writes the About information to standard output instead of opening a modal dialog and answers OK.
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;

namespace TallaFen.Clr
{
    internal static unsafe partial class Module1
    {
        private const int IDOK = 1;

        // The DLL folder in force, as last set through SetDllDirectoryW (null: default search order).
        private static string s_dllDirectory;


        [DllImport("kernel32.dll", EntryPoint = "SetDllDirectoryW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int Kernel32SetDllDirectoryW(string lpPathName);


        internal static int SetDllDirectoryW(string lpPathName)
        {
            if (OperatingSystem.IsWindows() && Kernel32SetDllDirectoryW(lpPathName) == 0)
            {
                return 0;
            }
            s_dllDirectory = string.IsNullOrEmpty(lpPathName) ? null : lpPathName;
            return 1;
        }


        internal static CALBETOAbout* Create_CALBETOAbout(CALBETOAbout* dialog)
        {
            NativeMemory.Clear(dialog, (nuint)sizeof(CALBETOAbout));
            return dialog;
        }


        internal static void Destroy_CALBETOAbout(CALBETOAbout* dialog)
        {
            NativeMemory.Clear(dialog, (nuint)sizeof(CALBETOAbout));
        }


        internal static int CALBETOAbout__Show_FROM_SRC_CSHARP(CALBETOAbout* dialog)
        {
            Assembly entry = Assembly.GetEntryAssembly();
            string file = entry != null && !string.IsNullOrEmpty(entry.Location) ? entry.Location : Environment.ProcessPath;
            FileVersionInfo info = FileVersionInfo.GetVersionInfo(file);
            Console.WriteLine("About " + info.ProductName);
            Console.WriteLine("Version " + info.ProductVersion);
            Console.WriteLine(info.LegalCopyright);
            Console.WriteLine("DLL folder: " + (s_dllDirectory ?? "(default)"));
            return IDOK;
        }
    }
}
