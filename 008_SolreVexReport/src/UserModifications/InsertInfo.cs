/*
 * Turns user-inserted content into layout elements: an image insertion becomes a vector or pixel
 * image element, and a text insertion becomes a paragraph whose text may embed data fields. Each
 * class supplies the body through its CreateUserInsertedSectionBody override. Text is split at '%'
 * characters, and a run of the form %name%, where name passes Placeholders.IsDataName, becomes a
 * field. Placeholders.BuildPlaceholderBinding then resolves each field to either a binding or
 * plain text.
 */
using System.Collections.Generic;
using System.Windows.Media;
using SolreVex.Report.LayoutElements;
using SolreVex.Report.Ui;
using SolreVex.Report.Utils;
using SolreVex.Report.ViewModel;
using Image = SolreVex.Report.LayoutElements.Image;
using Text = SolreVex.Report.LayoutElements.Text;

namespace SolreVex.Report.UserModifications
{
    public sealed class InsertInfoImage : InsertInfoBase
    {
        private string imageFilePath;
        private ImageSource bitmapSourceInserted;
        private double pageWidthPercent;

        public InsertInfoImage()
        {
            // New image insertions are pixel images until IsVector is set.
            IsVector = false;
        }

        public string ImageFilePath
        {
            get { return imageFilePath; }
            set { imageFilePath = value; }
        }

        public ImageSource ImageSource
        {
            get { return bitmapSourceInserted; }
            set { bitmapSourceInserted = value; }
        }

        public bool IsVector { get; set; }

        public double PageWidthPercent
        {
            get { return pageWidthPercent; }
            set { pageWidthPercent = value; }
        }

        protected override IContent CreateUserInsertedSectionBody()
        {
            Image image = null;
            if (IsVector)
            {
                image = new VectorImage();
            }
            else
            {
                image = new PixelImage();
            }
            // The file path is passed to the element's FileNameXPathExpression unchanged.
            image.FileNameXPathExpression = ImageFilePath;
            image.PageWidthPercent = PageWidthPercent;
            image.Style = StyleResourceHelper.EmbraceKey("IMAGE");

            return image;
        }
    }

    public class InsertInfoText : InsertInfoBase
    {
        public string Content { get; set; }

        protected override IContent CreateUserInsertedSectionBody()
        {
            var paragraph = new Paragraph()
            {
                Style = StyleResourceHelper.EmbraceKey("USERTEXT"),
                Kind = ParagraphKind.BindingContent,
                Contents = ConstructTextWithFields(Content)
            };

            return paragraph;
        }

        private class DecomposedText
        {
            public bool IsField { get; set; }
            public string Text { get; set; }
        }

        private List<DecomposedText> DecomposeTextWithFields(string textWithFields)
        {
            char[] separator = new char[] { '%' };

            List<string> segments = SolreVex.Utensils.Strings.SplitAndKeep(textWithFields, separator, System.StringSplitOptions.RemoveEmptyEntries);
            List<DecomposedText> decomposedTexts = new List<DecomposedText>();

            for (int i = 0; i < segments.Count; ++i)
            {
                if (segments[i] == @"%")
                {
                   // A '%' opens a field only when the next segment is a valid data name and the
                   // one after it is '%'. In that case all three segments become one field entry,
                   // and i skips past the closing '%'. For "Hi ", "%", "Name", "%", "!" the result
                   // is text "Hi ", field "Name", then text "!".
                   if ((i + 2) < segments.Count && segments[i + 2] == @"%" && Placeholders.IsDataName(segments[i + 1]))
                    {
                        decomposedTexts.Add(new DecomposedText { IsField = true, Text = segments[i + 1] });
                        i += 2;
                    }
                   else
                   {
                       // An unmatched '%' is kept as literal text, so the '%' in "50%" stays
                       // visible.
                       decomposedTexts.Add(new DecomposedText { IsField = false, Text = segments[i] });
                   }
                }
                else
                {
                    decomposedTexts.Add(new DecomposedText { IsField = false, Text = segments[i] });
                }
            }

            return decomposedTexts;
        }

        private List<IParagraphContent> ConstructTextWithFields(string textWithFields)
        {
            var paragraphContents = new List<IParagraphContent>();

            List<DecomposedText> decomposedTexts = DecomposeTextWithFields(textWithFields);

            foreach (DecomposedText decomposedText in decomposedTexts)
            {
                // A new Text element for each piece keeps every field and literal as a separate
                // paragraph content, in the original order.
                Text text = new Text();

                if (decomposedText.IsField)
                {
                    string binding = Placeholders.BuildPlaceholderBinding(decomposedText.Text);

                    // BuildPlaceholderBinding may return a binding markup string or plain text.
                    // Only the binding form is stored with the Binding kind, and the same string
                    // also serves as its XPath expression.
                    if (binding.StartsWith("{Binding"))
                    {
                        text.Kind = TextKind.Binding;
                        text.Content = binding;
                        text.ContentXPathExpression = binding;
                    }
                    else
                    {
                        text.Kind = TextKind.Normal;
                        text.Content = binding;
                    }
                }
                else
                {
                    text.Kind = TextKind.Normal;
                    text.Content = decomposedText.Text;
                }
                paragraphContents.Add(text);
            }

            return paragraphContents;
        }
    }
}
