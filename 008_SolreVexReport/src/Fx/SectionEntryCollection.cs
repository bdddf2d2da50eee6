using System.Collections.Generic;

namespace SolreVex.Report.Fx
{
    /// <summary>
    /// The entries one section of a position frame generated, kept under the section's id until
    /// the frame is laid out.
    /// </summary>
    public class SectionEntryCollection
    {
        public SectionEntryCollection()
        {
            Entries = new List<Entry>();
        }

        public string XamlIdName { get; set; }
        public List<Entry> Entries { get; private set; }
    }
}
