/*
 * Supplies the outline panel's buttons as cached ButtonData objects. Each getter takes
 * App.ViewModel.LockObject, builds its button once, stores it in App.ViewModel.DataCollection
 * under a fixed string key, and returns that stored entry on every later read. Four commands
 * change which OutlineItems are expanded in App.DataModel.Document.OutlineTree. Four others move
 * the selection to a checked Image item and highlight it on the preview. Every command uses
 * Printing.CanExecutePrinting as its can-execute check, and most of them traverse the tree through
 * WalkOutlineItems, with ListOutlineItem letting a single root be passed to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolreVex.Report.Output;
using SolreVex.Report.Utils;
using System.Windows;

namespace SolreVex.Report.ViewModel
{
    /// <summary>
    /// Adds ShowLess, ShowMore, ShowAll and ShowDefault to App.ViewModel.DataCollection
    /// </summary>
    public class OutlineModule
    {
        /// <summary>
        /// Static, so every OutlineModule instance hands out the same settings object through
        /// OutlineSettings.
        /// </summary>
        private static OutlineSettings _outlineSettings = new OutlineSettings();


        /// <summary>
        /// Instance access to the shared static settings object. Being internal, only code in this
        /// assembly can read it.
        /// </summary>
        internal OutlineSettings OutlineSettings =>
            _outlineSettings;


        /// <summary>
        /// Button that collapses the deepest expanded level. On the first read the button is
        /// created and stored; later reads return the stored entry, so the command and its closures
        /// are built once per DataCollection key.
        /// </summary>
        public ControlData ShowLess
        {
            get
            {
                // The lock makes the check and the store one step, so two threads reading the
                // property at the same time cannot each create and store a different button.
                lock (App.ViewModel.LockObject)
                {
                    // The string is the cache key. Whatever entry is already stored under it is
                    // returned as is, so it must not collide with a key used elsewhere in
                    // DataCollection.
                    if (!App.ViewModel.DataCollection.ContainsKey("Outline Show One Level Less"))
                    {
                        var result = new ButtonData
                        {
                            ToolTipTitleIsKey = true,
                            ToolTipTitle = "MFOutlineShowLessToolTip",
                            Command = new DelegateCommand(
                                () =>
                                {
                                    // The tree is read when the command runs, not when the button
                                    // is built, so the command acts on whichever document is
                                    // loaded at that moment.
                                    var outlineTree = App.DataModel.Document.OutlineTree;

                                    // Targets are gathered first and collapsed afterwards, so the
                                    // choice rests on the expansion state before the click and
                                    // each branch loses only its deepest expanded level. Example:
                                    // Root > A > B, all three expanded and nothing under B
                                    // expanded. Only B is collected; a second click then collects
                                    // A.
                                    var expandedLeafItems = new List<OutlineItem>();
                                    // The walk starts at the root itself and visits every
                                    // descendant, including those beneath collapsed items, so a
                                    // hidden item that is still expanded is also a candidate.
                                    WalkOutlineItems(
                                        ListOutlineItem(outlineTree.RootItem),
                                        (oi) =>
                                        {
                                            // An expanded item with no expanded child ends the
                                            // expanded region. An expanded item with no children
                                            // at all also qualifies, because the count is then
                                            // zero.
                                            if (oi.IsExpanded &&
                                                 oi.Children.Where((c) =>
                                                     c.IsExpanded).Count() == 0)
                                            {
                                                expandedLeafItems.Add(oi);
                                            }
                                        }
                                    );
                                    foreach (var item in expandedLeafItems)
                                    {
                                        item.IsExpanded = false;
                                    }
                                },
                                Printing.CanExecutePrinting
                            ),
                        };
                        App.ViewModel.DataCollection[
                           "Outline Show One Level Less"] = result;
                    }
                    return App.ViewModel.DataCollection[
                        "Outline Show One Level Less"];
                }
            }
        }


        /// <summary>
        /// Button that opens one more level beneath every item that is already expanded.
        /// </summary>
        public ControlData ShowMore
        {
            get
            {
                lock (App.ViewModel.LockObject)
                {
                    if (!App.ViewModel.DataCollection.ContainsKey("Outline Show One Level More"))
                    {
                        var result = new ButtonData
                        {
                            ToolTipTitleIsKey = true,
                            ToolTipTitle = "MFOutlineShowMoreToolTip",
                            Command = new DelegateCommand(
                                () =>
                                {
                                    var outlineTree = App.DataModel.Document.OutlineTree;

                                    // Gathered before any change. If children were expanded inside
                                    // the walk, the pre-order walk would then visit those newly
                                    // expanded children and collect them as well, opening every
                                    // level in one click.
                                    var expandedItems = new List<OutlineItem>();
                                    WalkOutlineItems(
                                        ListOutlineItem(outlineTree.RootItem),
                                        (oi) =>
                                        {
                                            if (oi.IsExpanded)
                                            {
                                                expandedItems.Add(oi);
                                            }
                                        }
                                    );
                                    // When nothing anywhere is expanded, the first step opens only
                                    // the root.
                                    if (expandedItems.Count == 0)
                                    {
                                       outlineTree.RootItem.IsExpanded = true;
                                    }
                                    else
                                    {
                                        // Example: Root is expanded, its children A and B are
                                        // collapsed, and A holds A1. The list is [Root], so A and
                                        // B open while A1 stays shut until the next click.
                                        // Children that are already expanded simply stay expanded.
                                        foreach (var item in expandedItems)
                                        {
                                            foreach (var child in item.Children)
                                            {
                                                child.IsExpanded = true;
                                            }
                                        }
                                    }
                                },
                                Printing.CanExecutePrinting
                            ),
                        };
                        App.ViewModel.DataCollection[
                            "Outline Show One Level More"] = result;
                    }
                    return App.ViewModel.DataCollection[
                        "Outline Show One Level More"];
                }
            }
        }


        /// <summary>
        /// Button that expands every item reachable from the tree's FirstGeneration, whatever its
        /// current state.
        /// </summary>
        public ControlData ShowAll
        {
            get
            {
                lock (App.ViewModel.LockObject)
                {
                    if (!App.ViewModel.DataCollection.ContainsKey("Outline Show All"))
                    {
                        var result = new ButtonData
                        {
                            ToolTipTitleIsKey = true,
                            ToolTipTitle = "MFOutlineShowAllToolTip",
                            Command = new DelegateCommand(
                                () =>
                                {
                                    // Setting IsExpanded inside the walk is harmless here, because
                                    // every item gets the same value and the walk descends
                                    // regardless of IsExpanded.
                                    WalkOutlineItems(
                                        App.DataModel.Document.OutlineTree.FirstGeneration,
                                        (oi) =>
                                        {
                                            oi.IsExpanded = true;
                                        }
                                    );
                                },
                                Printing.CanExecutePrinting
                            )
                        };
                        App.ViewModel.DataCollection[
                            "Outline Show All"] = result;
                    }
                    return App.ViewModel.DataCollection[
                        "Outline Show All"];
                }
            }
        }


        /// <summary>
        /// Button that returns the tree to the depth given by
        /// Flags.outlineTreeDefaultExpansionDepth.
        /// </summary>
        public ControlData ShowDefault
        {
            get
            {
                lock (App.ViewModel.LockObject)
                {
                    if (!App.ViewModel.DataCollection.ContainsKey("Outline Show Default"))
                    {
                        var result = new ButtonData
                        {
                            ToolTipTitleIsKey = true,
                            ToolTipTitle = "MFOutlineShowDefaultToolTip",
                            Command = new DelegateCommand(
                                () =>
                                {
                                    // CollectItemsUpToLevel returns groups whose Values are
                                    // sequences of items. They are flattened into the set of items
                                    // that should end up expanded.
                                    var itemsByLevel = App.DataModel.Document.OutlineTree.CollectItemsUpToLevel(
                                        Flags.outlineTreeDefaultExpansionDepth);

                                    // SelectMany is lazy: this query is enumerated afresh by the
                                    // walk below and by each Contains call inside it.
                                    var outlineItemsDef = itemsByLevel.Values.SelectMany(x => x);
                                    // The walk starts from the collected items and descends
                                    // through all of their children. Collected items are expanded,
                                    // and every descendant that is not collected is collapsed.
                                    // Items that are not a collected item or one of its
                                    // descendants are never visited and keep their state.
                                    WalkOutlineItems(
                                        outlineItemsDef,
                                        (oi) =>
                                        {
                                            if (outlineItemsDef.Contains(oi))
                                            {
                                                oi.IsExpanded = true;
                                            }
                                            else
                                            {
                                                oi.IsExpanded = false;
                                            }
                                        }
                                    );
                                },
                                Printing.CanExecutePrinting
                            )
                        };
                        App.ViewModel.DataCollection[
                           "Outline Show Default"] = result;
                    }
                    return App.ViewModel.DataCollection[
                        "Outline Show Default"];
                }
            }
        }


        /// <summary>
        /// Button that selects the checked Image item returned by FindOutlineItem and shows it on
        /// the preview. If nothing matches, it shows a message instead.
        /// </summary>
        public ControlData GotoFirstImage
        {
            get
            {
                lock (App.ViewModel.LockObject)
                {
                    if (!App.ViewModel.DataCollection.ContainsKey("Outline Goto First Image"))
                    {
                        var result = new ButtonData
                        {
                            ToolTipTitleIsKey = true,
                            ToolTipTitle = "MFOutlineGotoFirstImageToolTip",
                            Command = new DelegateCommand(
                                () =>
                                {
                                    var outlineTree = App.DataModel.Document.OutlineTree;

                                    // An item matches only when its Type is exactly "Image" and
                                    // IsChecked equals true; any other IsChecked value is skipped.
                                    Func<OutlineItem, bool> predicate =
                                        (item) =>
                                        {
                                            if (item.Type == "Image" && item.IsChecked == true)
                                            {
                                                return true;
                                            }
                                            return false;
                                        };
                                    // A null result means no item matched, which leads to the
                                    // message branch.
                                    OutlineItem gotoItem = outlineTree.FindOutlineItem(predicate);
                                    if (gotoItem != null)
                                    {
                                        // The match is expanded, selected and then highlighted on
                                        // the preview through App.ReportControl.
                                        gotoItem.IsExpanded = true;
                                        gotoItem.IsSelected = true;
                                        App.ReportControl.HighlightSelectionOnPreview(gotoItem, true);
                                    }
                                    else
                                    {
                                        // The message text comes from application resources. If
                                        // the key is missing or its value is not a string, the
                                        // command ends without a dialog.
                                        if (Application.Current.TryFindResource("MFOutlineNoImagesMessage") is string messageFormat)
                                        {
                                            MessageBox.Show(messageFormat, "", MessageBoxButton.OK, MessageBoxImage.Information);
                                        }
                                    }
                                },
                                Printing.CanExecutePrinting
                            )
                        };
                        App.ViewModel.DataCollection[
                            "Outline Goto First Image"] = result;
                    }
                    return App.ViewModel.DataCollection[
                        "Outline Goto First Image"];
                }
            }
        }


        /// <summary>
        /// Same as GotoFirstImage, except that the match comes from ReverseFindOutlineItem. The
        /// message shown when nothing matches is the same one.
        /// </summary>
        public ControlData GotoLastImage
        {
            get
            {
                lock (App.ViewModel.LockObject)
                {
                    if (!App.ViewModel.DataCollection.ContainsKey("Outline Goto Last Image"))
                    {
                        var result = new ButtonData
                        {
                            ToolTipTitleIsKey = true,
                            ToolTipTitle = "MFOutlineGotoLastImageToolTip",
                            Command = new DelegateCommand(
                                () =>
                                {
                                    var outlineTree = App.DataModel.Document.OutlineTree;

                                    Func<OutlineItem, bool> predicate =
                                        (item) =>
                                        {
                                            if (item.Type == "Image" && item.IsChecked == true)
                                            {
                                                return true;
                                            }
                                            return false;
                                        };
                                    OutlineItem gotoItem = outlineTree.ReverseFindOutlineItem(predicate);
                                    if (gotoItem != null)
                                    {
                                        gotoItem.IsExpanded = true;
                                        gotoItem.IsSelected = true;
                                        App.ReportControl.HighlightSelectionOnPreview(gotoItem, true);
                                    }
                                    else
                                    {
                                        if (Application.Current.TryFindResource("MFOutlineNoImagesMessage") is string messageFormat)
                                        {
                                            MessageBox.Show(messageFormat, "", MessageBoxButton.OK, MessageBoxImage.Information);
                                        }
                                    }
                                },
                                Printing.CanExecutePrinting
                            )
                        };
                        App.ViewModel.DataCollection[
                            "Outline Goto Last Image"] = result;
                    }
                    return App.ViewModel.DataCollection[
                        "Outline Goto Last Image"];
                }
            }
        }


        /// <summary>
        /// Button that moves the selection to the nearest checked Image item before the current
        /// selection in depth-first order, with the fallbacks chosen below.
        /// </summary>
        public ControlData GotoPreviousImage
        {
            get
            {
                lock (App.ViewModel.LockObject)
                {
                    if (!App.ViewModel.DataCollection.ContainsKey("Outline Goto Previous Image"))
                    {
                        var result = new ButtonData
                        {
                            ToolTipTitleIsKey = true,
                            ToolTipTitle = "MFOutlineGotoPreviousImageToolTip",
                            Command = new DelegateCommand(
                                () =>
                                {
                                    OutlineItem gotoItem = null;
                                    var outlineTree = App.DataModel.Document.OutlineTree;

                                    Func<OutlineItem, bool> predicate =
                                        (item) =>
                                        {
                                            return item.IsSelected;
                                        };

                                    // The current selection is found with a plain IsSelected
                                    // search. With nothing selected, the else branch runs instead.
                                    var selectedItem = outlineTree.FindOutlineItem(predicate);
                                    if (selectedItem != null)
                                    {
                                        // In one depth-first pass, beforeImageItem is overwritten
                                        // by each checked image met before the selection, so it
                                        // ends as the nearest one before it. afterImageItem keeps
                                        // only the first checked image met after it. The
                                        // selection's own descendants come after it in this order.
                                        OutlineItem beforeImageItem = null;
                                        OutlineItem afterImageItem = null;
                                        var isBefore = true;
                                        WalkOutlineItems(
                                            outlineTree.FirstGeneration,
                                            (oi) =>
                                            {
                                                // The selection itself is never a candidate, even
                                                // when it is a checked image.
                                                if (oi != selectedItem && oi.Type == "Image")
                                                {
                                                    if (oi.IsChecked == true)
                                                    {
                                                        if (isBefore)
                                                        {
                                                            beforeImageItem = oi;
                                                        }
                                                        else
                                                        {
                                                            if (afterImageItem == null)
                                                            {
                                                                afterImageItem = oi;
                                                            }
                                                        }
                                                    }
                                                }
                                                // The flag flips after the selection has been
                                                // handled. Because the selection is excluded above,
                                                // flipping before or after gives the same result, as
                                                // GotoNextImage shows.
                                                if (oi == selectedItem)
                                                {
                                                    isBefore = false;
                                                }
                                            }
                                        );
                                        // The nearest earlier image wins. If there is none, a
                                        // selection that is not an image, or is an unchecked
                                        // image, moves forward to the next image after it. A
                                        // selected checked image with nothing before it leaves
                                        // gotoItem null, which shows the message. Example with
                                        // order H, I1, I2, where both images are checked:
                                        // selecting H goes to I1, selecting I2 goes to I1, and
                                        // selecting I1 shows the message.
                                        if (beforeImageItem != null)
                                        {
                                            gotoItem = beforeImageItem;
                                        }
                                        else if (selectedItem.Type != "Image" && afterImageItem != null)
                                        {
                                            gotoItem = afterImageItem;
                                        }
                                        else if (selectedItem.Type == "Image" && selectedItem.IsChecked != true &&
                                            afterImageItem != null)
                                        {
                                            gotoItem = afterImageItem;
                                        }
                                    }
                                    else
                                    {
                                        // Without a selection, the command starts at the checked
                                        // image that FindOutlineItem returns, the same search
                                        // GotoFirstImage uses.
                                        Func<OutlineItem, bool> predicate2 =
                                            (item) =>
                                            {
                                                if (item.Type == "Image" && item.IsChecked == true)
                                                {
                                                    return true;
                                                }
                                                return false;
                                            };
                                        gotoItem = outlineTree.FindOutlineItem(predicate2);
                                    }
                                    if (gotoItem != null)
                                    {
                                        gotoItem.IsExpanded = true;
                                        gotoItem.IsSelected = true;
                                        App.ReportControl.HighlightSelectionOnPreview(gotoItem, true);
                                    }
                                    else
                                    {
                                        // This case has its own message key. As before, a missing
                                        // resource means no dialog.
                                        if (Application.Current.TryFindResource("MFOutlineNoPreviousImageMessage") is string messageFormat)
                                        {
                                            MessageBox.Show(messageFormat, "", MessageBoxButton.OK, MessageBoxImage.Information);
                                        }
                                    }
                                },
                                Printing.CanExecutePrinting
                            )
                        };
                        App.ViewModel.DataCollection[
                            "Outline Goto Previous Image"] = result;
                    }
                    return App.ViewModel.DataCollection[
                        "Outline Goto Previous Image"];
                }
            }
        }


        /// <summary>
        /// Mirror of GotoPreviousImage: it prefers the nearest checked image after the selection,
        /// and only falls back to an earlier one.
        /// </summary>
        public ControlData GotoNextImage
        {
            get
            {
                lock (App.ViewModel.LockObject)
                {
                    if (!App.ViewModel.DataCollection.ContainsKey("Outline Goto Next Image"))
                    {
                        var result = new ButtonData
                        {
                            ToolTipTitleIsKey = true,
                            ToolTipTitle = "MFOutlineGotoNextImageToolTip",
                            Command = new DelegateCommand(
                                () =>
                                {
                                    OutlineItem gotoItem = null;
                                    var outlineTree = App.DataModel.Document.OutlineTree;

                                    Func<OutlineItem, bool> predicate =
                                        (item) =>
                                        {
                                            return item.IsSelected;
                                        };

                                    var selectedItem = outlineTree.FindOutlineItem(predicate);
                                    if (selectedItem != null)
                                    {
                                        OutlineItem beforeImageItem = null;
                                        OutlineItem afterImageItem = null;
                                        var isBefore = true;
                                        WalkOutlineItems(
                                            outlineTree.FirstGeneration,
                                            (oi) =>
                                            {
                                                // Flipping first is equivalent here, because the
                                                // selection is excluded from being a candidate on
                                                // the next check.
                                                if (oi == selectedItem)
                                                {
                                                    isBefore = false;
                                                }
                                                if (oi != selectedItem && oi.Type == "Image")
                                                {
                                                    if (oi.IsChecked == true)
                                                    {
                                                        if (isBefore)
                                                        {
                                                            beforeImageItem = oi;
                                                        }
                                                        else
                                                        {
                                                            if (afterImageItem == null)
                                                            {
                                                                afterImageItem = oi;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        );
                                        // Example with order H, I1, I2, where both images are
                                        // checked: selecting H goes to I1, selecting I1 goes to
                                        // I2, and selecting I2 shows the message. A selection that
                                        // is not an image, or is an unchecked image, with nothing
                                        // after it moves back to the nearest image before it.
                                        if (afterImageItem != null)
                                        {
                                            gotoItem = afterImageItem;
                                        }
                                        else if (selectedItem.Type != "Image" && beforeImageItem != null)
                                        {
                                            gotoItem = beforeImageItem;
                                        }
                                        else if (selectedItem.Type == "Image" && selectedItem.IsChecked != true &&
                                            beforeImageItem != null)
                                        {
                                            gotoItem = beforeImageItem;
                                        }
                                    }
                                    else
                                    {
                                        Func<OutlineItem, bool> predicate2 =
                                            (item) =>
                                            {
                                                if (item.Type == "Image" && item.IsChecked == true)
                                                {
                                                    return true;
                                                }
                                                return false;
                                            };
                                        // Without a selection, the search uses
                                        // ReverseFindOutlineItem, the same call GotoLastImage
                                        // uses.
                                        gotoItem = outlineTree.ReverseFindOutlineItem(predicate2);
                                    }
                                    if (gotoItem != null)
                                    {
                                        gotoItem.IsExpanded = true;
                                        gotoItem.IsSelected = true;
                                        App.ReportControl.HighlightSelectionOnPreview(gotoItem, true);
                                    }
                                    else
                                    {
                                        if (Application.Current.TryFindResource("MFOutlineNoNextImageMessage") is string messageFormat)
                                        {
                                            MessageBox.Show(messageFormat, "", MessageBoxButton.OK, MessageBoxImage.Information);
                                        }
                                    }
                                },
                                Printing.CanExecutePrinting
                            )
                        };
                        App.ViewModel.DataCollection[
                            "Outline Goto Next Image"] = result;
                    }
                    return App.ViewModel.DataCollection[
                        "Outline Goto Next Image"];
                }
            }
        }


        /// <summary>
        /// Depth-first pre-order: each item is passed to action before its children, and children
        /// are visited whatever IsExpanded says. Recursion goes as deep as the tree does. Callers
        /// whose choice must depend on the state before any change collect items during the walk
        /// and change them afterwards.
        /// </summary>
        private static void WalkOutlineItems(
            IEnumerable<OutlineItem> outlineItems,
            Action<OutlineItem> action)
        {
            foreach (var outlineItem in outlineItems)
            {
                action(outlineItem);
                WalkOutlineItems(
                    outlineItem.Children, action);
            }
        }


        /// <summary>
        /// Wraps one item in a new list so that a single root can go through WalkOutlineItems,
        /// which takes a sequence. The root itself is then visited too.
        /// </summary>
        private static List<OutlineItem> ListOutlineItem(
            OutlineItem outlineItem)
        {
            var result = new List<OutlineItem>();
            result.Add(
                outlineItem);
            return result;
        }
    }
}
