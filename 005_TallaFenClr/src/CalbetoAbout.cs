/*
 * Wraps a native about dialog. Each constructor allocates a 64-byte native block and initializes
 * it through Create_CALBETOAbout. Show runs the native show call with the DLL search directory
 * switched to the stored path, then resets it afterward. Dispose releases the native dialog
 * through ReleaseDialog.
 */
using System;
using System.Runtime.InteropServices;
using static TallaFen.Clr.Module1;

namespace TallaFen.Clr
{
    public partial class CalbetoAbout : IDisposable
    {
        private string m_dllDirectoryPath;
        private unsafe CALBETOAbout* m_calbetoAboutDialog;

        public unsafe CalbetoAbout(string dllDirectoryPath)
        {
            m_dllDirectoryPath = dllDirectoryPath;
            // If Create_CALBETOAbout throws, the 64-byte block is freed and the exception is
            // rethrown. A null allocation leaves the dialog pointer null.
            CALBETOAbout* memory = (CALBETOAbout*)__OPERATOR_NEW_UINT64(64UL);
            CALBETOAbout* dialog;
            try
            {
                dialog = memory != null ? Create_CALBETOAbout(memory) : null;
            }
            catch
            {
                __OPERATOR_DELETE_VOID_PTR_SIZE((void*)memory, 64UL);
                throw;
            }
            m_calbetoAboutDialog = dialog;
            GC.KeepAlive(this);
        }


        /// <summary>
        /// Leaves m_dllDirectoryPath null, so SetDllDirectoryToDefault makes no call.
        /// </summary>
        public unsafe CalbetoAbout()
        {
            CALBETOAbout* memory = (CALBETOAbout*)__OPERATOR_NEW_UINT64(64UL);
            CALBETOAbout* dialog;
            try
            {
                dialog = memory != null ? Create_CALBETOAbout(memory) : null;
            }
            catch
            {
                __OPERATOR_DELETE_VOID_PTR_SIZE((void*)memory, 64UL);
                throw;
            }
            m_calbetoAboutDialog = dialog;
            GC.KeepAlive(this);
        }


        public unsafe int Show()
        {
            SetDllDirectoryToPath();
            int result = CALBETOAbout__Show_FROM_SRC_CSHARP(m_calbetoAboutDialog);
            SetDllDirectoryToDefault();
            GC.KeepAlive(this);
            return result;
        }


        private unsafe void SetDllDirectoryToDefault()
        {
            if (!string.IsNullOrEmpty(m_dllDirectoryPath))
            {
                // Passing null to SetDllDirectoryW restores the default DLL search order.
                SetDllDirectoryW(null);
            }
            GC.KeepAlive(this);
        }


        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool fDisposing)
        {
            // Release happens only on explicit disposal; a call with false does nothing here.
            if (fDisposing)
            {
                ReleaseDialog();
            }
        }


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
