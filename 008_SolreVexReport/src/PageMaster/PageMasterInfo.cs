/*
 * Holds a folder name and its modification date, both as plain strings.
 */
namespace SolreVex.Report.PageMaster
{
    class PageMasterInfo
    {
        public string FolderName { get; set; }
        public string ModificationDate { get; set; }
    }
}
