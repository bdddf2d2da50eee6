using System;
using static TallaFen.Clr.Module1;

namespace TallaFen.Clr
{
    public partial class CalbetoAbout
    {
        private unsafe void SetDllDirectoryToPath()
        {
            if (!string.IsNullOrEmpty(m_dllDirectoryPath))
            {
                // Lets the native dialog load its resources from the given folder while it is shown.
                SetDllDirectoryW(m_dllDirectoryPath);
            }
            GC.KeepAlive(this);
        }


        private unsafe void ReleaseDialog()
        {
            CALBETOAbout* dialog = m_calbetoAboutDialog;
            if (dialog != null)
            {
                Destroy_CALBETOAbout(dialog);
                __OPERATOR_DELETE_VOID_PTR_SIZE((void*)dialog, 64UL);
                // Cleared so a second call finds nothing to release.
                m_calbetoAboutDialog = null;
            }
            GC.KeepAlive(this);
        }
    }
}
