using SolreVex.Report.LayoutElements;

namespace SolreVex.Report.UserModifications
{
    /// <summary>
    /// A mark has no shown headline; its body is a MarkParagraph built from the mark type and page
    /// count.
    /// </summary>
    internal class InsertInfoMark : InsertInfoBase
    {
        /// <summary>
        /// Constructor of an InsertInfoMark instance.
        /// </summary>
        public InsertInfoMark() : base()
        {
            // Marks hide their headline preview by default; callers can still change it after
            // construction.
            this.ShowHeadlinePreview = false;
        }
        private int _pageCount;

        /// <summary>
        /// The type of this specific mark.
        ///</summary>
        public MarkType MarkType { get; set; }

        /// <summary>
        /// Number of additional "End of report" pages (only used for MarkType.ReportEnd).
        /// </summary>
        public int PageCount
        {
            get { return _pageCount; }

            set { _pageCount = value; }
        }

        /// <summary>
        /// PageCount is passed on whatever the mark type is; as its description states, it only
        /// matters for the report end.
        /// </summary>
        protected override IContent CreateUserInsertedSectionBody()
        {
            MarkParagraph result = new MarkParagraph()
            {
                Kind = ParagraphKind.StaticContent,
                MarkType = this.MarkType,
                PageCount = this.PageCount,
            };

            return result;
        }
    }
}
