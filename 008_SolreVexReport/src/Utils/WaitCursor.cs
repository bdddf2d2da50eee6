/*
 * Shows the wait cursor for the lifetime of a using block by overriding the mouse cursor and
 * restoring the previous override on Dispose.
 */
using System;
using System.Windows.Input;

namespace SolreVex.Report.Utils
{
    public class WaitCursor : IDisposable
    {
        private readonly Cursor _previousCursor;

        public WaitCursor()
        {
            // Saving the previous override, which may be null, lets nested instances restore each
            // other correctly when they are disposed in reverse order.
            _previousCursor = Mouse.OverrideCursor;

            Mouse.OverrideCursor = Cursors.Wait;
        }

        #region IDisposable Members

        public void Dispose()
        {
            Mouse.OverrideCursor = _previousCursor;
        }

        #endregion
    }
}
