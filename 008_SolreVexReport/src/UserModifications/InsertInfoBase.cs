using SolreVex.Report.LayoutElements;
using System.Collections.Generic;

namespace SolreVex.Report.UserModifications
{
    /// <summary>
    /// Provides functionalities to build user-inserted paragraphs.
    /// </summary>
    public abstract class InsertInfoBase : InsertInfoNode
    {
        /// <summary>
        /// Direction of the insertion (before  vs after).
        ///</summary>
        public EInsertDirection InsertDirection { get; set; }

        /// <summary>
        /// Remembers whether the paragraph is selected to be printed.
        ///</summary>
        private string isChecked = "True";
        /// <summary>
        /// The value is kept as text with the default "True"; its casing is not normalised here.
        /// </summary>
        public string IsChecked
        {
            get { return isChecked; }

            set { isChecked = value; }
        }

        /// <summary>
        /// Displays the headline.
        /// </summary>
        public string Headline { get; set; }

        /// <summary>
        /// The style of the headline.
        ///</summary>
        public string HeadlineStyle { get; set; }

        /// <summary>
        /// Constructs the headline of the user-inserted paragraph.
        ///</summary>
        private Paragraph CreateUserInsertedSectionHeadline()
        {
            /* Construct the headline. */
            Paragraph result = new Paragraph()
            {
                Kind = ParagraphKind.StaticContent,
                Style = !string.IsNullOrEmpty(HeadlineStyle) ? Utils.StyleResourceHelper.EmbraceKey(HeadlineStyle) : null,
                IsVisible = ShowHeadlinePreview,
                Contents = ConstructText(Headline),
            };

            return result;
        }

        /// <summary>
        /// Flags whether the title shall be displayed.
        ///</summary>
        public bool ShowHeadlinePreview { get; set; }

        protected List<IParagraphContent> ConstructText(string textContent)
        {
            Text paragraphContent = new Text()
            {
                Kind = TextKind.Normal,
                Content = textContent
            };

            /* Fill the paragraph content. */
            List<IParagraphContent> Contents = new List<IParagraphContent>()
            {
                paragraphContent
            };

            return Contents;
        }

        protected abstract IContent CreateUserInsertedSectionBody();

        /// <summary>
        /// The section always holds two items in fixed order, the headline and then the body, and
        /// it is tagged with InsertedId so it can be found again by id.
        /// </summary>
        public Section CreateUserInsertedSection()
        {
            /* Construct the section. */
            var result = new Section()
            {
                IsUserInserted = true,
                UserModXamlIdName = InsertedId,
                /* Body of the section. */
                Contents =
                {
                    CreateUserInsertedSectionHeadline(),
                    CreateUserInsertedSectionBody()
                },
            };

            return result;
        }
    }
}
