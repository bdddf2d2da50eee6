/*
 * Replaces an inserted item in place by removing its current entry and inserting the given info
 * again. In fixed mode it then rebuilds the target's user modification and regenerates the fixed
 * document.
 */
using SolreVex.Report.UserModifications;
using SolreVex.Report.ViewModel;

namespace SolreVex.Report.UndoRedo.Methods
{
    internal class Edit
    {
        public void Run(InsertInfoBase editInfo)
        {
            // Remove must come first: it looks the entry up by InsertedId and deletes it, so
            // running it after Insert would delete the fresh entry.
            Remove rem = new Remove();
            rem.Run(editInfo);

            Insert ins = new Insert();
            ins.Run(editInfo);
            
            // Remove stripped this id from every modification's before and after lists, so fixed
            // mode refills the target's lists before rebuilding.
            if ( App.DataModel.Configuration.IsFixed ) // Fixed Mode only needs to re-fill the corresponding UserModification with inserted information.
            {
                // Re-initializing UseModification.
                Insert.ReFillCorrespondingUserModifications( editInfo );

                // Re-generate FxDocument.
                App.GeneratorModule.RebuildFxBuilder(
                        App.DataModel.Document.FxBuilder,
                        App.DataModel.Configuration.LayoutContainers,
                        App.DataModel.Configuration.DataFileRootIterator );
            }
        }
    }
}
