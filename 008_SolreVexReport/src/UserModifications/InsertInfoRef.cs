using SolreVex.Report.LayoutElements;
using SolreVex.Report.Utils;

namespace SolreVex.Report.UserModifications
{
    /// <summary>
    /// Insertion info with cross reference.
    ///</summary>
    public sealed class InsertInfoRef : InsertInfoBase
    {
        /// <summary>
        /// URL of a document to link to.
        ///</summary>
        public string Url { get; set; }

        /// <summary>
        /// The insert mode.
        /// </summary>
        public RefAddingMode InsertMode { get; set; }

        /// <summary>
        /// Whether this refer is a counter.
        /// </summary>
        public bool IsCount { get; set; }

        /// <summary>
        /// A reference shows its Url as plain text inside a paragraph with the "REF" style.
        /// </summary>
        protected override IContent CreateUserInsertedSectionBody()
        {
            RefParagraph result = new RefParagraph()
            {
                Kind = ParagraphKind.StaticContent,
                Style = StyleResourceHelper.EmbraceKey("REF"),
                InsertMode = InsertMode,
                IsCount = IsCount,
                Contents = ConstructText(Url),
            };

            return result;
        }
    }
}
