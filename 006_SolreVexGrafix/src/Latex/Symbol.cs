/*
 * Renders a named command as one character from a lookup table and places it in the running
 * layout. A command is matched exactly against the table, its letter is drawn by Text into a fresh
 * group using a copy of the work state, and the group is then positioned. When Option sets a
 * maximum width that the character would overflow, it moves to a new line. Otherwise it sits at
 * the current right edge. The shared Work object carries the cursor (Right), the line's Top and
 * its Height from one element to the next, so elements must be drawn in reading order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace SolreVex.Grafix.Latex
{
    internal class Symbol : MathElement
    {
        /// <summary>
        /// One table row, with the command text to match, an optional font face, and the character
        /// to draw in its place.
        /// </summary>
        private class SymbolInfo
        {
            public string Command { get; private set; }
            public string FaceName { get; private set; }
            public string Letter { get; private set; }
            public SymbolInfo(string command, string faceName, string letter)
            {
                Command = command;
                FaceName = faceName;
                Letter = letter;
            }
        }

        /// <summary>
        /// A null face in a row means "keep the font already in option". Draw compares against this
        /// field, so rows and the check must use the same value.
        /// </summary>
        private static readonly string ms_currentFontFacePlaceholder = null;
        /// <summary>
        /// Lookup is by exact command string, so each alias has its own row (\neq, \ne and \not=
        /// all give ≠). Every row here uses the placeholder face, so drawing a symbol from this
        /// table never changes option.FontName.
        /// </summary>
        private static readonly List<SymbolInfo> ms_symbolInfos = new List<SymbolInfo>()
        {
            new SymbolInfo(@"\alpha", ms_currentFontFacePlaceholder, @"α"),
            new SymbolInfo(@"\beta", ms_currentFontFacePlaceholder, @"β"),
            new SymbolInfo(@"\gamma", ms_currentFontFacePlaceholder, @"γ"),
            new SymbolInfo(@"\delta", ms_currentFontFacePlaceholder, @"δ"),
            new SymbolInfo(@"\epsilon", ms_currentFontFacePlaceholder, @"ϵ"),
            new SymbolInfo(@"\varepsilon", ms_currentFontFacePlaceholder, @"ε"),
            new SymbolInfo(@"\zeta", ms_currentFontFacePlaceholder, @"ζ"),
            new SymbolInfo(@"\eta", ms_currentFontFacePlaceholder, @"η"),
            new SymbolInfo(@"\theta", ms_currentFontFacePlaceholder, @"θ"),
            new SymbolInfo(@"\vartheta", ms_currentFontFacePlaceholder, @"ϑ"),
            new SymbolInfo(@"\iota", ms_currentFontFacePlaceholder, @"ι"),
            new SymbolInfo(@"\kappa", ms_currentFontFacePlaceholder, @"κ"),
            new SymbolInfo(@"\varkappa", ms_currentFontFacePlaceholder, @"ϰ"),
            new SymbolInfo(@"\lambda", ms_currentFontFacePlaceholder, @"λ"),
            new SymbolInfo(@"\mu", ms_currentFontFacePlaceholder, @"μ"),
            new SymbolInfo(@"\nu", ms_currentFontFacePlaceholder, @"ν"),
            new SymbolInfo(@"\xi", ms_currentFontFacePlaceholder, @"ξ"),
            new SymbolInfo(@"\pi", ms_currentFontFacePlaceholder, @"π"),
            new SymbolInfo(@"\varpi", ms_currentFontFacePlaceholder, @"ϖ"),
            new SymbolInfo(@"\rho", ms_currentFontFacePlaceholder, @"ρ"),
            new SymbolInfo(@"\varrho", ms_currentFontFacePlaceholder, @"ϱ"),
            new SymbolInfo(@"\sigma", ms_currentFontFacePlaceholder, @"σ"),
            new SymbolInfo(@"\varsigma", ms_currentFontFacePlaceholder, @"ς"),
            new SymbolInfo(@"\tau", ms_currentFontFacePlaceholder, @"τ"),
            new SymbolInfo(@"\upsilon", ms_currentFontFacePlaceholder, @"υ"),
            new SymbolInfo(@"\phi", ms_currentFontFacePlaceholder, @"ϕ"),
            new SymbolInfo(@"\varphi", ms_currentFontFacePlaceholder, @"φ"),
            new SymbolInfo(@"\chi", ms_currentFontFacePlaceholder, @"χ"),
            new SymbolInfo(@"\psi", ms_currentFontFacePlaceholder, @"ψ"),
            new SymbolInfo(@"\omega", ms_currentFontFacePlaceholder, @"ω"),
            new SymbolInfo(@"\Gamma", ms_currentFontFacePlaceholder, @"Γ"),
            new SymbolInfo(@"\Delta", ms_currentFontFacePlaceholder, @"Δ"),
            new SymbolInfo(@"\Theta", ms_currentFontFacePlaceholder, @"Θ"),
            new SymbolInfo(@"\Lambda", ms_currentFontFacePlaceholder, @"Λ"),
            new SymbolInfo(@"\Xi", ms_currentFontFacePlaceholder, @"Ξ"),
            new SymbolInfo(@"\Pi", ms_currentFontFacePlaceholder, @"Π"),
            new SymbolInfo(@"\Sigma", ms_currentFontFacePlaceholder, @"Σ"),
            new SymbolInfo(@"\Upsilon", ms_currentFontFacePlaceholder, @"Υ"),
            new SymbolInfo(@"\Phi", ms_currentFontFacePlaceholder, @"Φ"),
            new SymbolInfo(@"\Psi", ms_currentFontFacePlaceholder, @"Ψ"),
            new SymbolInfo(@"\Omega", ms_currentFontFacePlaceholder, @"Ω"),
            new SymbolInfo(@"\ell", ms_currentFontFacePlaceholder, @"ℓ"),
            new SymbolInfo(@"\forall", ms_currentFontFacePlaceholder, @"∀"),
            new SymbolInfo(@"\exists", ms_currentFontFacePlaceholder, @"∃"),
            new SymbolInfo(@"\sim", ms_currentFontFacePlaceholder, @"∼"),
            new SymbolInfo(@"\bot", ms_currentFontFacePlaceholder, @"^"),
            new SymbolInfo(@"\therefore", ms_currentFontFacePlaceholder, @"∴"),
            new SymbolInfo(@"\prime", ms_currentFontFacePlaceholder, @"′"),
            new SymbolInfo(@"\leq", ms_currentFontFacePlaceholder, @"≤"),
            new SymbolInfo(@"\infty", ms_currentFontFacePlaceholder, @"∞"),
            new SymbolInfo(@"\circ", ms_currentFontFacePlaceholder, @"∘"),
            new SymbolInfo(@"\mp", ms_currentFontFacePlaceholder, @"∓"),
            new SymbolInfo(@"\pm", ms_currentFontFacePlaceholder, @"±"),
            new SymbolInfo(@"\geq", ms_currentFontFacePlaceholder, @"≥"),
            new SymbolInfo(@"\times", ms_currentFontFacePlaceholder, @"×"),
            new SymbolInfo(@"\propto", ms_currentFontFacePlaceholder, @"∝"),
            new SymbolInfo(@"\partial", ms_currentFontFacePlaceholder, @"∂"),
            new SymbolInfo(@"\neq", ms_currentFontFacePlaceholder, @"≠"),
            new SymbolInfo(@"\ne", ms_currentFontFacePlaceholder, @"≠"),
            new SymbolInfo(@"\not=", ms_currentFontFacePlaceholder, @"≠"),
            new SymbolInfo(@"\equiv", ms_currentFontFacePlaceholder, @"≡"),
            new SymbolInfo(@"\approx", ms_currentFontFacePlaceholder, @"≈"),
            new SymbolInfo(@"\mid", ms_currentFontFacePlaceholder, @"∣"),
            new SymbolInfo(@"\aleph", ms_currentFontFacePlaceholder, @"ℵ"),
            new SymbolInfo(@"\Im", ms_currentFontFacePlaceholder, @"ℑ"),
            new SymbolInfo(@"\Re", ms_currentFontFacePlaceholder, @"ℜ"),
            new SymbolInfo(@"\otimes", ms_currentFontFacePlaceholder, @"⊗"),
            new SymbolInfo(@"\oplus", ms_currentFontFacePlaceholder, @"⊕"),
            new SymbolInfo(@"\emptyset", ms_currentFontFacePlaceholder, @"∅"),
            new SymbolInfo(@"\cap", ms_currentFontFacePlaceholder, @"∩"),
            new SymbolInfo(@"\cup", ms_currentFontFacePlaceholder, @"∪"),
            new SymbolInfo(@"\supset", ms_currentFontFacePlaceholder, @"⊃"),
            new SymbolInfo(@"\supseteq", ms_currentFontFacePlaceholder, @"⊇"),
            new SymbolInfo(@"\not\subset", ms_currentFontFacePlaceholder, @"⊄"),
            new SymbolInfo(@"\subset", ms_currentFontFacePlaceholder, @"⊂"),
            new SymbolInfo(@"\subseteq", ms_currentFontFacePlaceholder, @"⊆"),
            new SymbolInfo(@"\in", ms_currentFontFacePlaceholder, @"∈"),
            new SymbolInfo(@"\notin", ms_currentFontFacePlaceholder, @"∉"),
            new SymbolInfo(@"\angle", ms_currentFontFacePlaceholder, @"∠"),
            new SymbolInfo(@"\measuredangle", ms_currentFontFacePlaceholder, @"∡"),
            new SymbolInfo(@"\sphericalangle", ms_currentFontFacePlaceholder, @"∢"),
            new SymbolInfo(@"\nabla", ms_currentFontFacePlaceholder, @"∇"),
            new SymbolInfo(@"\Laplace", ms_currentFontFacePlaceholder, @"∆"),
            new SymbolInfo(@"\textregistered", ms_currentFontFacePlaceholder, @"®"),
            new SymbolInfo(@"\copyright", ms_currentFontFacePlaceholder, @"©"),
            new SymbolInfo(@"\trademark", ms_currentFontFacePlaceholder, @"™"),
            new SymbolInfo(@"\prod", ms_currentFontFacePlaceholder, @"∏"),
            new SymbolInfo(@"\surd", ms_currentFontFacePlaceholder, @"√"),
            new SymbolInfo(@"\cdot", ms_currentFontFacePlaceholder, @"∙"),
            new SymbolInfo(@"\cdots", ms_currentFontFacePlaceholder, @"⋯"),
            new SymbolInfo(@"\neg", ms_currentFontFacePlaceholder, @"¬"),
            new SymbolInfo(@"\lnot", ms_currentFontFacePlaceholder, @"¬"),
            new SymbolInfo(@"\wedge", ms_currentFontFacePlaceholder, @"∧"),
            new SymbolInfo(@"\land", ms_currentFontFacePlaceholder, @"∧"),
            new SymbolInfo(@"\vee", ms_currentFontFacePlaceholder, @"∨"),
            new SymbolInfo(@"\lor", ms_currentFontFacePlaceholder, @"∨"),
            new SymbolInfo(@"\langle", ms_currentFontFacePlaceholder, @"⟨"),
            new SymbolInfo(@"\sum", ms_currentFontFacePlaceholder, @"∑"),
            new SymbolInfo(@"\lceil", ms_currentFontFacePlaceholder, @"⌈"),
            new SymbolInfo(@"\lfloor", ms_currentFontFacePlaceholder, @"⌊"),
            new SymbolInfo(@"\rangle", ms_currentFontFacePlaceholder, @"⟩"),
            new SymbolInfo(@"\int", ms_currentFontFacePlaceholder, @"∫"),
            new SymbolInfo(@"\iint", ms_currentFontFacePlaceholder, @"∬"),
            new SymbolInfo(@"\iiint", ms_currentFontFacePlaceholder, @"∭"),
            new SymbolInfo(@"\rceil", ms_currentFontFacePlaceholder, @"⌉"),
            new SymbolInfo(@"\rfloor", ms_currentFontFacePlaceholder, @"⌋"),
            new SymbolInfo(@"\{", ms_currentFontFacePlaceholder, @"{"),
            new SymbolInfo(@"\}", ms_currentFontFacePlaceholder, @"}"),
            new SymbolInfo(@"\backslash", ms_currentFontFacePlaceholder, @"\"),
            new SymbolInfo(@"\%", ms_currentFontFacePlaceholder, @"%"),
            new SymbolInfo(@"\percent", ms_currentFontFacePlaceholder, @"%"),
            new SymbolInfo(@"\permille", ms_currentFontFacePlaceholder, @"‰"),
            new SymbolInfo(@"\degree", ms_currentFontFacePlaceholder, @"°"),
        };

        /// <summary>
        /// The raw command as given to the constructor. It is looked up again on each Draw, not
        /// cached as a row.
        /// </summary>
        private string _text;

        /// <summary>
        /// True only when the string equals some row's Command exactly, so "\Alpha" or "\alpha "
        /// with a trailing space both give false.
        /// </summary>
        public static bool IsSymbolCommand(string text)
        {
            return FindSymbolInfo(text) != null;
        }

        public Symbol(string text)
        {
            _text = text;
        }

        /// <summary>
        /// Unknown commands draw nothing and leave work untouched. Known ones add one positioned
        /// group to textGeo and update Right, and either Height or Top, Right and Height on wrap.
        /// </summary>
        public override void Draw(GeometryGroup textGeo, Option option, Work work)
        {
            var symbolInfo = FindSymbolInfo(_text);

            if (symbolInfo != null)
            {
                // Each symbol gets its own group so a single transform can position it without
                // moving earlier children of textGeo.
                var elementGeo = new GeometryGroup();

                // Only a row with a real face name switches the font before the letter is measured
                // and drawn. With the placeholder the current font is kept.
                if (symbolInfo.FaceName != ms_currentFontFacePlaceholder)
                {
                    option.FontName = symbolInfo.FaceName;
                }

                var symbolText = new Text(symbolInfo.Letter);
                // The child works on a copy so its measured Right and Height describe this symbol
                // alone and can be compared with, then merged into, the outer line state.
                var symbolWork = new Work(work);

                // Top is assigned before drawing so the child starts on the current line's Top,
                // whatever the copy constructor set.
                symbolWork.Top = work.Top;
                symbolText.Draw(elementGeo, option, symbolWork);

                TranslateTransform translateTansform = null;

                // Wrapping happens only when a maximum width is set and the symbol would end past
                // it. Example: MaxTextWidth 100, work.Right 95, symbol width 10 gives 105 > 100,
                // so it wraps. With work.Right 50 it ends at 60 and stays on the line. A symbol
                // wider than the maximum on its own still wraps once and is then placed anyway.
                if (option.MaxTextWidth.HasValue && work.Right + symbolWork.Right > option.MaxTextWidth.Value)
                {
                    // The wrapped symbol goes to the left edge, shifted down by the height of the
                    // line it leaves.
                    translateTansform = new TranslateTransform(0, work.Height);

                    // Start a new line below the old one: its Top moves down by the old Height,
                    // the cursor sits just after this symbol, and the new line's Height is this
                    // symbol's alone. Example: Top 0, Height 20, symbol 10 wide and 18 high gives
                    // Top 20, Right 10, Height 18.
                    work.Top += work.Height;
                    work.Right = symbolWork.Right;
                    work.Height = symbolWork.Height;
                }
                else
                {
                    // On the same line the symbol starts at the current cursor.
                    translateTansform = new TranslateTransform(work.Right, 0);

                    // The cursor advances by the symbol's width, and the line Height grows only if
                    // this symbol is taller. Example: Right 50, Height 20, symbol 10 by 24 gives
                    // Right 60, Height 24.
                    work.Right += symbolWork.Right;
                    work.Height = Math.Max(work.Height, symbolWork.Height);
                }

                // The transform is applied to the symbol's own group, so the glyph geometry from
                // Text stays in local coordinates.
                elementGeo.Transform = translateTansform;
                textGeo.Children.Add(elementGeo);
            }
        }

        /// <summary>
        /// Linear scan in table order returning the first row whose Command equals text exactly
        /// (ordinal, case-sensitive). It returns null when nothing matches, which both
        /// IsSymbolCommand and Draw rely on to reject unknown commands.
        /// </summary>
        private static SymbolInfo FindSymbolInfo(string text)
        {
            foreach (var symbolInfo in ms_symbolInfos)
            {
                if (symbolInfo.Command == text)
                {
                    return symbolInfo;
                }
            }

            return null;
        }
    }
}
