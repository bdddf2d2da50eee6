/*
 * An undoable command that flips one outline item's checked state and shows or hides the matching
 * content. Execute and Undo both call Toggle, because a second flip reverses the first.
 */
using SolreVex.Report.ViewModel;

namespace SolreVex.Report.UndoRedo
{
    internal class ToggleCommand : ICommandUndoable
    {
        private string toggleItemId;

        public ToggleCommand( string toggleItemId )
        {
            this.toggleItemId = toggleItemId;
        }

        private void Toggle()
        {
            OutlineItem outNode = App.DataModel.Document.OutlineTree.FindOutlineItemByID( toggleItemId );

            string[] ids = new[] { toggleItemId };
            // For the item whose id is "Root", the show and hide commands get the ids that
            // CollectChildIds returns instead.
            if ( toggleItemId == "Root" )
            {
                ids = OutlineItem.CollectChildIds( outNode );
            }

            // Equals is used for each branch; a value equal to neither true nor false leaves the
            // item and the content unchanged.
            if ( outNode.IsChecked.Equals( false ) )
            {
                outNode.IsChecked = true; // This is key

                App.ViewModel.RestoreCommand.Execute( ids );
                App.ViewModel.ShowLongTableCommand.Execute( ids );
            }
            else if ( outNode.IsChecked.Equals( true ) )
            {
                outNode.IsChecked = false; // This is key

                App.ViewModel.HideCommand.Execute( ids );
                App.ViewModel.HideLongTableCommand.Execute( ids );
            }
        }

        #region ICommandUndoable Methods
        public void Execute()
        {
            Toggle();
        }

        public void Undo()
        {
            Toggle();
        }
        #endregion
    }
}
