/*
 * Turns a text string into WPF vector geometry and draws it into a DrawingGroup. GetText splits a
 * string into parts with ParseText, builds each part as a Text, lays the parts side by side, then
 * rotates the group and shifts it horizontally. DrawSelf instead draws a single Text with its own
 * angle, centre rotation and offset. Both go through GetTextGeometry, which takes either the
 * FormattedText path or the LaTeX Interpreter path, then moves the result so the chosen alignment
 * point lands on Position. Plain text can carry a superscript and subscript, drawn smaller beside
 * the main text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using SolreVex.Grafix.Latex;


namespace SolreVex.Grafix
{
    class Text : IGrafix
    {

        /// <summary>
        /// Flag set: bold, italic and underline are tested bit by bit, so several can apply at
        /// once.
        /// </summary>
        TextStyle _textStyle;
        /// <summary>
        /// Read only in DrawSelf, where it is turned into a translation scaled by the text height.
        /// </summary>
        Offset _offset;
        string _fontName;
        /// <summary>
        /// Superscript and subscript are drawn only on the non-LaTeX path.
        /// </summary>
        string _superscript;
        string _subscript;
        /// <summary>
        /// Chooses between GetTextGeometryGroupLatex and GetTextGeometryGroup in GetTextGeometry.
        /// </summary>
        bool _isLatex;

        // Beginning of Text.IGrafix interface

        public Point Position { get; set; }

        /// <summary>
        /// Setter-only from outside; GetTextGeometry reads it to place the geometry relative to
        /// Position.
        /// </summary>
        public Alignment Alignment { private get; set; }

        public double Angle { private get; set; }

        public double TextSize { private get; set; }

        public System.Windows.Media.Color TextColor { private get; set; }

        public string Content { private get; set; }

        /// <summary>
        /// A second rotation about the centre of the drawn bounds, applied in DrawSelf after Angle;
        /// starts at 0 from the constructor.
        /// </summary>
        public double CenterRotationAngle { private get; set; }

        /// <summary>
        /// When set, FormattedText wraps at this width; it is also handed to the LaTeX interpreter.
        /// </summary>
        public double? MaxTextWidth { get; set; }

        public Text(Point position, Alignment alignment, TextStyle textStyle, double angle,
            Offset offset, string fontName, double textSize, Color textColor, string content,
            string superscript, string subscript, bool isLatex)
        {
            this.Position = position;
            this.Alignment = alignment;
            this._textStyle = textStyle;
            this.Angle = angle;
            this._offset = offset;
            this._fontName = fontName;
            this.TextSize = textSize;
            this.TextColor = textColor;
            this.Content = content;
            this._superscript = superscript;
            this._subscript = subscript;
            this._isLatex = isLatex;

            this.CenterRotationAngle = 0;
        }

        /// <summary>
        /// Builds a Text at the origin whose style values come from Parse.GetDefaultStyleAttr; its
        /// content is empty, so GetTextGeometry returns null until Content is set.
        /// </summary>
        public static Text CreateDefaultText()
        {
            Point position = new Point(0.0, 0.0);
            Alignment alignment = Parse.GetDefaultStyleAttr("align").StringToAlignment();
            TextStyle textStyle = Parse.GetDefaultStyleAttr("textstyle").StringToTextStyle();
            double angle = 0.0;
            Offset offset = new Offset(0.0, UnitType.None);
            string fontName = Parse.GetDefaultStyleAttr("font");
            double textSize = Casts.StringToDouble(Parse.GetDefaultStyleAttr("textsize"));
            Color textColor = Parse.GetDefaultStyleAttr("textcolor").StringToRgbColor();
            string content = "";
            string superscript = "";
            string subscript = "";
            bool isLatex = false;

            return new Text(position, alignment, textStyle, angle, offset, fontName, textSize, textColor, content, superscript, subscript, isLatex);
        }

        /// <summary>
        /// Lays out a possibly multi-part string as one geometry group; textColor overrides the
        /// default colour, and each part otherwise takes the default style and font rather than any
        /// per-call style.
        /// </summary>
        public static GeometryGroup GetText(Point position, string textContent, bool isLatex, Alignment alignment, double size, double angle, Offset offset,
            double sizeFactor, bool onlyBoundingBox, double pixelsPerDip, Color? textColor = null)
        {
            // Parse text
            List<MainSubSuper> lMs = ParseText(textContent, isLatex);
            GeometryGroup retGG = new GeometryGroup();
            // The first part is placed at position; later parts are chained off the right edge of
            // the part before them.
            bool firstPartial = true;
            Point partialPosition = position;

            // Loop all builtin text parts
            foreach(MainSubSuper ms in lMs)
            {
                // Decode attributes
                TextStyle textStyle = Parse.GetDefaultStyleAttr("textstyle").StringToTextStyle();
                string fontName = Parse.GetDefaultStyleAttr("font");
                Color tmpTextColor = textColor.HasValue ? textColor.Value : Parse.GetDefaultStyleAttr("textcolor").StringToRgbColor();

                string strMain = ms.Main;
                string strSub = ms.Sub;
                string strSuper = ms.Super;

                // Create one graphics text part
                if (firstPartial)
                {
                    Text text = new Text(position, alignment, textStyle, angle, offset, fontName, size, tmpTextColor, strMain, strSuper, strSub, isLatex);
                    GeometryGroup tmpGG = text.GetTextGeometry(sizeFactor, onlyBoundingBox, pixelsPerDip);
                    // An empty first part gives null and is skipped, so the next non-empty part is
                    // still treated as the first one.
                    if (tmpGG != null)
                    {
                        retGG.Children.Add(tmpGG);

                        var fBounds = tmpGG.Bounds;
                        // Only X is chained; every part keeps the same Y, so parts share the line
                        // set by position and alignment.
                        partialPosition.X = fBounds.Right;  // Right edge of the rect
                        firstPartial = false;
                    }
                }
                // Create next graphics text parts
                else
                {
                    // The part is built once only to measure its width, then rebuilt at the
                    // shifted position below.
                    var retTmpBounds = new Text(partialPosition, alignment, textStyle, angle, offset,
                        fontName, size, tmpTextColor, strMain, strSuper, strSub, isLatex).GetTextGeometry(sizeFactor, onlyBoundingBox, pixelsPerDip).Bounds;
                    // Offset between the previous text and the new text
                    partialPosition.X += retTmpBounds.Width / 2.0;
                    GeometryGroup tmpGG = new Text(partialPosition, alignment, textStyle, angle, offset, fontName, size, tmpTextColor, strMain, strSuper, strSub,
                        isLatex).GetTextGeometry(sizeFactor, onlyBoundingBox, pixelsPerDip);
                    retGG.Children.Add(tmpGG);
                    partialPosition.X = tmpGG.Bounds.Right;
                }
            }

            // Rotate with given angle for one line text
            TransformGroup tg = new TransformGroup();
            tg.Children.Add(new RotateTransform(angle, position.X, position.Y));
            // The shift is measured on the untransformed bounds and puts the horizontal middle of
            // all parts at position.X; with bounds from 80 to 140 and position.X 100, the group
            // moves by -10.
            tg.Children.Add(new TranslateTransform(position.X - (retGG.Bounds.Left + retGG.Bounds.Width / 2.0), 0));
            retGG.Transform = tg;

            return retGG;
        }

        /// <summary>
        /// Builds unplaced plain-text geometry at the origin; GetTextGeometry moves it into
        /// position afterwards.
        /// </summary>
        private GeometryGroup GetTextGeometryGroup(double dSizeFactor, bool onlyBoundingBox, double pixelsPerDip)
        {
            bool isItalic = (_textStyle & TextStyle.Italic) != 0;
            bool isBold = (_textStyle & TextStyle.Bold) != 0;
            bool isUnderline = (_textStyle & TextStyle.Underline) != 0;

            // A pixelsPerDip of zero or less falls back to 1.
            var formattedText = new FormattedText(Content, CultureInfo.CurrentCulture,
                System.Windows.FlowDirection.LeftToRight, new Typeface(_fontName), TextSize * dSizeFactor, new SolidColorBrush(TextColor), pixelsPerDip > 0 ? pixelsPerDip : 1);
            if (isItalic)
            {
                formattedText.SetFontStyle(FontStyles.Italic);
            }
            if (isBold)
            {
                formattedText.SetFontWeight(FontWeights.Bold);
            }
            if (isUnderline)
            {
                // Underline is applied only to the main text, not to the superscript or subscript
                // below.
                formattedText.SetTextDecorations(TextDecorations.Underline);
            }

            if (MaxTextWidth.HasValue)
            {
                formattedText.MaxTextWidth = MaxTextWidth.Value;
            }

            Geometry textGeometry;

            // In bounding-box mode the highlight shape of the text is used instead of the glyph
            // outlines.
            if (onlyBoundingBox)
                textGeometry = formattedText.BuildHighlightGeometry(new Point(0, 0));
            else
                textGeometry = formattedText.BuildGeometry(new Point(0, 0));

            Rect mainBoundingBox = textGeometry.Bounds;
            // Flattening turns the glyph curves into line segments, so the bounds and the drawing
            // both use that approximation. The tolerance follows the text size, as the drawing
            // units are those of the data file.
            PathGeometry textPathGeo = textGeometry.GetFlattenedPathGeometry(0.01 * TextSize * dSizeFactor, ToleranceType.Absolute);

            GeometryGroup ret = new GeometryGroup();
            ret.FillRule = FillRule.Nonzero;
            ret.Children.Add(textPathGeo);

            // Add sub and super text parts
            if (!string.IsNullOrEmpty(_superscript) || !string.IsNullOrEmpty(_subscript))
            {
                // Superscript and subscript are 0.4 times the main text size.
                var formattedSuperscript = new FormattedText(this._superscript, CultureInfo.CurrentCulture,
                    FlowDirection.LeftToRight, new Typeface(_fontName), TextSize * 0.4 * dSizeFactor, new SolidColorBrush(TextColor),
                    pixelsPerDip > 0 ? pixelsPerDip : 1);
                if (isItalic)
                {
                    formattedSuperscript.SetFontStyle(FontStyles.Italic);
                }
                if (isBold)
                {
                    formattedSuperscript.SetFontWeight(FontWeights.Bold);
                }

                var formattedSubscript = new FormattedText(this._subscript, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface(_fontName),
                    TextSize * 0.4 * dSizeFactor, new SolidColorBrush(TextColor), pixelsPerDip > 0 ? pixelsPerDip : 1);
                if (isItalic)
                {
                    formattedSubscript.SetFontStyle(FontStyles.Italic);
                }
                if (isBold)
                {
                    formattedSubscript.SetFontWeight(FontWeights.Bold);
                }

                // These first builds at the origin serve only to measure bounds; the geometry is
                // rebuilt at the computed origins below.
                Geometry superTextGeo = formattedSuperscript.BuildGeometry(new Point(0, 0));
                Geometry subTextGeo = formattedSubscript.BuildGeometry(new Point(0, 0));
                Rect superBoundingBox = superTextGeo.Bounds;
                Rect subBoundingBox = subTextGeo.Bounds;

                Point superOrigin = new Point(mainBoundingBox.Right, 0);
                // After the rebuild the superscript's top sits at the main text's top minus 20% of
                // the superscript height, so it rises a little above the main text.
                superOrigin.Y -= superBoundingBox.Top - mainBoundingBox.Top + 0.2 * superBoundingBox.Height;
                Point subOrigin = new Point(mainBoundingBox.Right, mainBoundingBox.Bottom);
                // Sets the origin so the subscript's bottom edge meets the main text's bottom
                // edge; both small texts start at the main text's right edge.
                subOrigin.Y -= (subBoundingBox.Top + subBoundingBox.Height);

                superTextGeo = formattedSuperscript.BuildGeometry(superOrigin);
                subTextGeo = formattedSubscript.BuildGeometry(subOrigin);

                // Finer tolerance than the main text, scaled to the same full text size.
                PathGeometry superTextPath = superTextGeo.GetFlattenedPathGeometry(0.004 * TextSize * dSizeFactor, ToleranceType.Absolute);
                PathGeometry subTextPath = subTextGeo.GetFlattenedPathGeometry(0.004 * TextSize * dSizeFactor, ToleranceType.Absolute);

                ret.Children.Add(superTextPath);
                ret.Children.Add(subTextPath);
            }

            return ret;
        }

        /// <summary>
        /// The whole content, including any super- or subscripts in LaTeX form, is handed to
        /// Interpreter.MakeTextGeometry together with this object's style settings.
        /// </summary>
        private GeometryGroup GetTextGeometryGroupLatex(double dSizeFactor, bool onlyBoundingBox, double pixelsPerDip)
        {
            var arg = new Option()
            {
                SizeFactor = dSizeFactor,
                OnlyBoundingBox = onlyBoundingBox,
                MaxTextWidth = MaxTextWidth,
                TextStyle = this._textStyle,
                TextColor = this.TextColor,
                TextSize = this.TextSize,
                FontName = this._fontName,
                PixelsPerDip = pixelsPerDip
            };

            return Interpreter.MakeTextGeometry(Content, arg);

        }

        /// <summary>
        /// Returns null for null or empty Content; otherwise returns geometry whose Transform
        /// places it by Position and Alignment, replacing any transform set earlier.
        /// </summary>
        public GeometryGroup GetTextGeometry(double dSizeFactor, bool onlyBoundingBox, double pixelsPerDip)
        {
            if (string.IsNullOrEmpty(Content))
                return null;

            GeometryGroup ret = null;

            // Make text geometry inside geometrygroup
            if (_isLatex)
            {
                ret = GetTextGeometryGroupLatex(dSizeFactor, onlyBoundingBox, pixelsPerDip);
            }
            else
            {
                ret = GetTextGeometryGroup(dSizeFactor, onlyBoundingBox, pixelsPerDip);
            }
            Rect r = ret.Bounds;

            // Moves the top-left of the bounds onto Position; the alignment steps below then shift
            // left or up from there.
            Point origin = Position - new Vector(r.Left, r.Top);
            // Move text accordingly to align to the right position
            if ((Alignment & Alignment.Left) == 0)
            {
                if ((Alignment & Alignment.CentreX) != 0)
                {
                    // Example: width 40 and Position.X 100 put the left edge at 80.
                    origin.X -= r.Width * 0.5;
                }
                else if ((Alignment & Alignment.Right) != 0)
                {
                    origin.X -= r.Width;
                }
            }
            // Likewise Top wins over CentreY and Bottom; with no vertical bit the text hangs below
            // Position.
            if ((Alignment & Alignment.Top) == 0)
            {
                if ((Alignment & Alignment.CentreY) != 0)
                {
                    origin.Y -= r.Height * 0.5;
                }
                else if ((Alignment & Alignment.Bottom) != 0)
                {
                    origin.Y -= r.Height;
                }
            }

            // Make transformation matrix
            Matrix m = new Matrix();
            m.Translate(origin.X, origin.Y);
            MatrixTransform transformN = new MatrixTransform(m);
            ret.Transform = transformN;

            return ret;
        }
        
        /// <summary>
        /// Draws this text into the given group, composing rotation by Angle, rotation about its
        /// own centre and the offset into one transform on a child DrawingGroup.
        /// </summary>
        public void DrawSelf(DrawingGroup drawing, DrawingArgument argument)
        {
            double penScale = argument.PenScale;
            double dSizeFactor = argument.SizeFactor;

            GeometryGroup textRotGG = GetTextGeometry(dSizeFactor, argument.OnlyBoundingBox, argument.PixelsPerDip);

            // Drawing
            GeometryDrawing gDrawing = new GeometryDrawing();
            gDrawing.Geometry = textRotGG;

            gDrawing.Brush = new SolidColorBrush(TextColor);
            DrawingGroup tmp = new DrawingGroup();
            tmp.Children.Add(gDrawing);

            // Matrix that rotates text by one line
            Matrix ma = new Matrix();
            // The angle is negated because WPF rotates clockwise with Y pointing down, so positive
            // angles turn the text counter-clockwise on screen.
            ma.RotateAt(-this.Angle, this.Position.X, this.Position.Y);

            // Measured before any rotation, so the centre and height below refer to the upright
            // text.
            Rect innerBounds = gDrawing.Bounds;
            Point center = new Point(innerBounds.X + 0.5 * innerBounds.Width, innerBounds.Y + 0.5 * innerBounds.Height);
            Matrix transToCenter = new Matrix();
            transToCenter.RotateAt(-this.CenterRotationAngle, center.X, center.Y);

            double textHeight = innerBounds.Height;
            double dOffsetX = _offset.CalcX(textHeight, argument.SizeFactor);
            double dOffsetY = _offset.CalcY(textHeight, argument.SizeFactor);

            Matrix matrixTrans = new Matrix();
            // Y is negated so a positive offset moves the text up on screen.
            matrixTrans.Translate(dOffsetX, -dOffsetY);

            // Apply tranform
            MatrixTransform transformP = new MatrixTransform(ma * transToCenter * matrixTrans);
            tmp.Transform = transformP;
            drawing.Children.Add(tmp);
        }

        /// <summary>
        /// Splits input into main/sub/super parts; LaTeX text and text not starting with '@' stay
        /// one unchanged part, and empty input gives one empty part.
        /// </summary>
        private static List<MainSubSuper> ParseText(string inputText, bool isLatex)
        {
            char[] separatorChars = { '#' };
            string[] textArrSub;
            List<MainSubSuper> arrSuper = new List<MainSubSuper>();

            if (inputText == string.Empty)
            {
                MainSubSuper ms = new MainSubSuper("", "", "");
                arrSuper.Add(ms);
                return arrSuper;
            }

            if (isLatex || inputText[0] != '@')
            {
                MainSubSuper mss = new MainSubSuper(inputText, "", "");
                arrSuper.Add(mss);
            }
            else
            {
                // variables
                inputText = inputText.Remove(0, 1);

                if (inputText.IndexOf('#') == -1)
                {
                    MainSubSuper mss = new MainSubSuper(Tools.ParseStringWithUnicode(inputText), "", "");
                    arrSuper.Add(mss);
                }
                else
                {
                    // Empty pieces between repeated '#' are dropped; for example "#{H_2}#O" gives
                    // "{H_2}" and "O", which become main H with sub 2, then main O, after Unicode
                    // parsing.
                    textArrSub = inputText.Split(separatorChars, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string mains in textArrSub)
                    {
                        if (mains[0] == '{')
                        {
                            int closeBracket = mains.IndexOf('}');
                            // Only the text between '{' and the first '}' holds sub and super
                            // markers.
                            ParseStringWithSubset(mains.Substring(1, closeBracket - 1), arrSuper);

                            // Check if text follows the first '}', if true ...
                            string strAdd = Tools.ParseStringWithUnicode(mains.Substring(closeBracket + 1, mains.Length - closeBracket - 1));
                            if (!strAdd.Equals(""))
                            {
                                MainSubSuper mss = new MainSubSuper(strAdd, "", "");
                                arrSuper.Add(mss);
                            }
                        }
                        else
                        {
                            MainSubSuper mss = new MainSubSuper(Tools.ParseStringWithUnicode(mains), "", "");
                            arrSuper.Add(mss);
                        }
                    }
                }
            }

            return arrSuper;
        }

        /// <summary>
        /// Appends one part built from a brace group; '_' and '^' both split, and position alone
        /// decides: the first piece after a marker is Sub, the second is Super, and later pieces
        /// are ignored. "x_1^2" gives main x, sub 1, super 2.
        /// </summary>
        private static void ParseStringWithSubset(string strOrigin, List<MainSubSuper> arrContainingArrSubsets)
        {
            // Combination $$^x^y etc. ^_
            char[] arrChars = { '_', '^' };
            string[] parts = strOrigin.Split(arrChars, StringSplitOptions.None);
            var mss = new MainSubSuper("", "", "");

            mss.Main = Tools.ParseStringWithUnicode(parts[0]);

            // Missing or empty pieces leave Sub or Super as the empty string, which
            // GetTextGeometryGroup treats as absent.
            if (parts.Length > 1 && !string.IsNullOrEmpty(parts[1]))
            {
                mss.Sub = Tools.ParseStringWithUnicode(parts[1]);
            }

            if (parts.Length > 2 && !string.IsNullOrEmpty(parts[2]))
            {
                mss.Super = Tools.ParseStringWithUnicode(parts[2]);
            }

            arrContainingArrSubsets.Add(mss);
        }

        private static bool IsNumber(string text)
        {
            double d;
            return Double.TryParse(text, out d);
        }

        // Helper classes
        class MainSubSuper
        {
            /// <summary>
            /// Holds one laid-out text part: main text with an optional subscript and superscript.
            /// </summary>
            public MainSubSuper(string main, string sub, string super)
            {
                Main = main;
                Sub = sub;
                Super = super;
            }

            public string Main = "";
            public string Sub = "";
            public string Super = "";
        }
    }
}
