using System.Collections.Generic;
using SolreVex.Grafix;
using Xunit;

namespace Grafix.Tests
{
    public class ToolsTests
    {
        [Fact]
        public void LineLoadNeedsOneOrTwoForcesOnSomeAxis()
        {
            Assert.True(Tools.IsForcesValidInLineload(new List<double>(), new List<double> { -5 }, LineLoadType.Global));
            // Two empty force lists are rejected.
            Assert.False(Tools.IsForcesValidInLineload(new List<double>(), new List<double>(), LineLoadType.Local));
            // Three forces on one axis with none on the other are also rejected.
            Assert.False(Tools.IsForcesValidInLineload(new List<double> { 1, 2, 3 }, new List<double>(), LineLoadType.Projected));
        }

        [Fact]
        public void UnicodeEscapesBecomeCharacters()
        {
            Assert.Equal("α = 5° \\u12", Tools.ParseStringWithUnicode("\\u03B1 = 5\\u00b0 \\u12"));
        }
    }
}
