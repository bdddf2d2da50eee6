/*
 * Shows CalbetoAbout with and without a DLL folder and captures what Show writes to the console,
 * checking the folder it reports and the value it returns. A further test checks that a second
 * Dispose does not throw.
 */
using System;
using System.IO;
using TallaFen.Clr;
using Xunit;

namespace TallaFenClr.Tests
{
    /// <summary>
    /// The folder passed in is the test output folder, and each test disposes its dialogs through
    /// using.
    /// </summary>
    public class CalbetoAboutTests
    {
        private static readonly string Folder = AppContext.BaseDirectory;

        /// <summary>
        /// Console.Out is process-wide, so the previous writer is put back in finally even if Show
        /// throws; otherwise later console output in the run would keep going into this
        /// StringWriter.
        /// </summary>
        private static string ShowCapturing(CalbetoAbout about, out int result)
        {
            TextWriter previous = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                result = about.Show();
            }
            finally
            {
                Console.SetOut(previous);
            }
            return output.ToString();
        }

        [Fact]
        public void CreatesTheDialogWithAndWithoutDllFolder()
        {
            using (CalbetoAbout withFolder = new CalbetoAbout(Folder))
            using (CalbetoAbout withoutFolder = new CalbetoAbout())
            {
                ShowCapturing(withFolder, out int first);
                ShowCapturing(withoutFolder, out int second);
                Assert.Equal(1, first);
                Assert.Equal(1, second);
            }
        }

        [Fact]
        public void ShowSetsTheDllFolderOnlyWhileShownAndReturnsTheResult()
        {
            using (CalbetoAbout withFolder = new CalbetoAbout(Folder))
            using (CalbetoAbout withoutFolder = new CalbetoAbout())
            {
                // The second dialog is shown after the first and reports the default, so the
                // folder set by the first Show is gone once it has returned.
                string during = ShowCapturing(withFolder, out int result);
                string after = ShowCapturing(withoutFolder, out _);

                Assert.Equal(1, result);
                Assert.Contains("DLL folder: " + Folder, during);
                Assert.Contains("DLL folder: (default)", after);
            }
        }

        [Fact]
        public void DisposeTwiceIsHarmless()
        {
            CalbetoAbout about = new CalbetoAbout(Folder);
            about.Dispose();
            // Record.Exception returns null when the action throws nothing.
            Assert.Null(Record.Exception(() => about.Dispose()));
        }
    }
}
