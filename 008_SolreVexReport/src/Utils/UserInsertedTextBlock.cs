namespace SolreVex.Report.Utils
{
    /// <summary>
    /// One entry of the user's text library (TextBlocksVault): a title and the text inserted
    /// under it.
    /// </summary>
    public class UserInsertedTextBlock
    {
        public string Title { get; set; }
        public string Content { get; set; }
    }
}
