/*
 * Tests the GrafixToEmf command-line helpers. The program runs as a GUI with no arguments, or with
 * /gui even among conversion options. The output extension is .emf unless /f is followed by png in
 * any letter case. Relative paths are rooted in the current directory, and rooted paths pass
 * unchanged.
 */
using System.IO;
using SolreVex.Grafix.Gui;
using Xunit;

namespace GrafixGui.Tests
{
    public class CommandLineTests
    {
        [Fact]
        public void GuiWithoutArgumentsOrWithGuiFlagElseConversion()
        {
            Assert.True(GrafixToEmf.IsGui(new string[0]));
            Assert.True(GrafixToEmf.IsGui(new[] { "/gui", "/c", "cfg.xml", "/i", "pics.rtgx" }));
            Assert.False(GrafixToEmf.IsGui(new[] { "/i", "pics.rtgx", "/o", "out" }));
        }

        [Fact]
        public void FormatIsEmfUnlessPngIsNamed()
        {
            Assert.Equal(".emf", GrafixToEmf.Extension(new[] { "/i", "pics.rtgx" }));
            Assert.Equal(".png", GrafixToEmf.Extension(new[] { "/f", "PNG", "/i", "pics.rtgx" }));
            // An unknown format after /f falls back to .emf instead of failing.
            Assert.Equal(".emf", GrafixToEmf.Extension(new[] { "/f", "gif" }));
            // /f given last has no value.
            Assert.Equal(".emf", GrafixToEmf.Extension(new[] { "/i", "pics.rtgx", "/f" }));
        }

        [Fact]
        public void RelativePathsAreRootedInTheCurrentDirectory()
        {
            Assert.Equal(Path.Combine(Directory.GetCurrentDirectory(), "pics.rtgx"), GrafixToEmf.MakeRootedPath("pics.rtgx"));
            string rooted = Path.Combine(Path.GetTempPath(), "pics.rtgx");
            Assert.Equal(rooted, GrafixToEmf.MakeRootedPath(rooted));
        }
    }
}
