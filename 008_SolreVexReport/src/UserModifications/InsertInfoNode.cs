namespace SolreVex.Report.UserModifications
{
    /// <summary>
    /// Provides properties to take care of the chrono of user-inserted paragraphs.
    /// </summary>
    public class InsertInfoNode
    {
        /// <summary>
        /// Id of the item to be pointed at.
        ///</summary>
        public string TargetItemId { get; set; }

        /// <summary>
        /// Previous InsertInfoNode.
        ///</summary>
        public InsertInfoNode Previous { get; set; }

        /// <summary>
        /// Subsequent InsertInfoNode.
        ///</summary>
        public InsertInfoNode Next { get; set; }

        /// <summary>
        /// Id of the item to be inserted.
        ///</summary>
        public string InsertedId { get; set; }
    }
}
