/*
 * Checks that Formula splits math into the expected elements and that Interpreter splits text into
 * plain text and inline formulas. Both are turned into a compact string by reading the private
 * fields _elements, _element and _text through reflection, so renaming any of these fields breaks
 * the tests at run time.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using SolreVex.Grafix.Latex;
using Xunit;

namespace Grafix.Tests
{
    public class FormulaTests
    {
        [Theory]
        [InlineData(@"F_{ab}^2 + \alpha\,x", @"Normal(F) Subscript[Normal(ab)] Superscript(2) Normal( + ) Symbol(\alpha) Space(\,) Normal(x)")]
        [InlineData(@"a^{b_{c}}{d}\quad", @"Normal(a) Superscript[Normal(b) Subscript(c)] [Normal(d)] Space(\quad)")]
        [InlineData(@"x_\beta\{\foo", @"Normal(x) Subscript[Symbol(\beta)] Symbol(\{) Normal(\foo)")]
        [InlineData(@"a}{b", @"Normal(a) [Normal(b)]")]
        [InlineData(@"a\not=b \not\subset\notin", @"Normal(a) Symbol(\not=) Normal(b ) Symbol(\not\subset) Symbol(\notin)")]
        public void ReadsMathIntoElements(string math, string expected)
        {
            Assert.Equal(expected, Describe(new Formula(math)));
        }

        [Theory]
        [InlineData(@"\$5 for $x$", @"Text(\$5 for ) [Normal(x)]")]
        [InlineData(@"\(a $b$", @"Text(\(a ) [Normal(b)]")]
        [InlineData(@"$ \(c\)", @"Text($ ) [Normal(c)]")]
        public void ReadsTextAndInlineMath(string text, string expected)
        {
            var interpreter = new Interpreter();
            interpreter.Read(text);
            // The element list is read as a plain IEnumerable, so its element type does not
            // matter.
            var elements = (IEnumerable)Field(interpreter, "_elements");
            Assert.Equal(expected, string.Join(" ", elements.Cast<object>().Select(e => e is Formula ? "[" + Describe(e) + "]" : Describe(e))));
        }

        /// <summary>
        /// A formula lists its elements, a group in brackets; a script shows one-character content
        /// in parentheses and a formula in brackets.
        /// </summary>
        private static string Describe(object element)
        {
            if (element is Formula)
            {
                var elements = (IEnumerable)Field(element, "_elements");
                return string.Join(" ", elements.Cast<object>().Select(e => e is Formula ? "[" + Describe(e) + "]" : Describe(e)));
            }
            if (element is Subscript || element is Superscript)
            {
                object content = Field(element, "_element");
                string inner = Describe(content);
                // For one-character content, inner is like "Normal(2)", and cutting at '(' gives
                // "Superscript(2)"; group content stays in brackets, as in
                // "Subscript[Normal(ab)]".
                return element.GetType().Name + (content is Formula ? "[" + inner + "]" : inner.Substring(inner.IndexOf('(')));
            }
            return element.GetType().Name + "(" + Field(element, "_text") + ")";
        }

        private static object Field(object target, string name)
        {
            // GetField returns null for an unknown or renamed field, so such a test fails here
            // with a NullReferenceException.
            return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }
    }
}
