/*
 * Undoes a user insertion. It drops the stored record from UserInsertedInfos and strips matching
 * sections from every UserModification's before and after lists. It then deletes the outline node
 * and, outside fixed mode, removes the flow-document block and any hidden copy. Last, it marks the
 * document modified.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using SolreVex.Report.UserModifications;
using SolreVex.Report.ViewModel;
using Section = System.Windows.Documents.Section;

namespace SolreVex.Report.UndoRedo.Methods
{
    internal class Remove
    {
        public void Run(InsertInfoBase removeInfo)
        {
            string removeItemId = removeInfo.InsertedId;
            // The stored info replaces the argument and is used from here on; an id missing from
            // the dictionary makes the indexer throw KeyNotFoundException.
            removeInfo = App.DataModel.Document.UserInsertedInfos[removeItemId];
            App.DataModel.Document.UserInsertedInfos.Remove(removeInfo.InsertedId);

            CleanCorrespondingUserModification(removeItemId);

            OutlineItem removingOutlineItem = App.DataModel.Document.OutlineTree.FindOutlineItemByID(removeItemId);
            removingOutlineItem.DeleteNodeCommand.Execute(removingOutlineItem);

            // Flow mode placed a block named by InsertedId in the reader's document (a placeholder
            // when unchecked), so it is found by that name and detached from its parent Section.
            if (!App.DataModel.Configuration.IsFixed) // In RTRT Mode
            {
                // ReSharper disable once PossibleNullReferenceException
                Block removingBlock = LogicalTreeHelper.FindLogicalNode(App.ReportControl.flowDocReader.Document, removeInfo.InsertedId) as Block;
                (removingBlock.Parent as Section).Blocks.Remove(removingBlock);
                
                // Unchecked insertions keep their real section here while the placeholder is
                // shown, so that copy is dropped as well.
                if (App.DataModel.Document.UserHiddenDocContents.ContainsKey(removeInfo.InsertedId))
                {
                    App.DataModel.Document.UserHiddenDocContents.Remove(removeInfo.InsertedId);
                }
            }

            App.DataModel.Document.IsDocumentModified = true;
        }

        private void CleanCorrespondingUserModification(string removeItemId)
        {
            var holders = App.DataModel.Configuration.ModificationHolder.Values;
            foreach (var userModification in holders)
            {
                // Find returns the first match, so each holder loses at most one entry per list.
                var section = userModification.InsertedBefore.Find(sec => sec.UserModXamlIdName == removeItemId);
                if (section != null) userModification.InsertedBefore.Remove(section);

                var section1 = userModification.InsertedAfter.Find(sec => sec.UserModXamlIdName == removeItemId);
                if (section1 != null) userModification.InsertedAfter.Remove(section1);
            }
        }
    }
}
