/*
 * Captures the outline's selected item by its ID, plus the fixed-document viewer's pages across,
 * zoom and scroll offsets when a viewer is present. Restore later finds the item by that ID and
 * selects it again.
 */
using SolreVex.Report.Fx;
using SolreVex.Report.Ui;
using SolreVex.Report.Utils;
using System;
using System.Windows;

namespace SolreVex.Report.ViewModel
{
    /// <summary>
    /// Stores information that is going to use to restore the state.
    /// </summary>
    internal class ReloadState
    {
#nullable enable

        public string? SelectedXamlIdName
        {
            get;
            private set;
        }

        public RebuildInfo? FxRebuildInfo
        {
            get;
            set;
        }
#nullable disable

        /// <summary>
        /// Both values are reset first, so a missing selection or viewer leaves null rather than
        /// data from an earlier Store.
        /// </summary>
        public void Store()
        {
            SelectedXamlIdName = null;

            Func<OutlineItem, bool> predicate =
                (item) =>
                {
                    return item.IsSelected;
                };
            OutlineItem selectedItem = App.DataModel.Document.OutlineTree.FindOutlineItem(
                predicate);
            if (selectedItem != null)
            {
                SelectedXamlIdName = selectedItem.ID;
            }

            FxRebuildInfo = null;
            // Viewer state is recorded only when the document has an FxBuilder and the report
            // control currently has a fixedDocViewer.
            if (App.DataModel.Document.FxBuilder != null)
            {
                var fdv = App.ReportControl.fixedDocViewer;
                if (fdv is not null)
                {
                    FxRebuildInfo = new RebuildInfo
                    {
                        MaxPagesAcross = fdv.MaxPagesAcross,
                        Zoom = fdv.Zoom,
                        HorizontalOffset = fdv.HorizontalOffset,
                        VerticalOffset = fdv.VerticalOffset
                    };
                }
            }
        }


        /// <summary>
        /// Only the selection is applied here; FxRebuildInfo is left untouched. doClear forgets the
        /// ID after use, and an ID no longer found in the tree is forgotten regardless, so later
        /// calls do not search for it again.
        /// </summary>
        public void Restore(bool doClear)
        {
            if (SelectedXamlIdName != null)
            {
                var outlineTree = App.DataModel.Document.OutlineTree;
                OutlineItem selectedItem =
                    outlineTree.FindOutlineItemByID(
                        SelectedXamlIdName);
                if (selectedItem != null)
                {
                    selectedItem.IsExpanded = true;
                    selectedItem.IsSelected = true;
                }
                if (doClear || selectedItem == null)
                {
                    SelectedXamlIdName = null;
                }
            }
        }


        /// <summary>
        /// Forgets only the selection; FxRebuildInfo keeps its value.
        /// </summary>
        public void Clear()
        {
            SelectedXamlIdName = null;
        }
    }
}
