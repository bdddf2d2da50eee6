/*
 * Extends the WPF document viewer so that its find toolbar behaves like a text viewer. Ctrl+F
 * toggles the find bar, F3 and Shift+F3 step through matches, and the toolbar's own find handler
 * is swapped by reflection for PerformFind. Matches are searched in the report page model from
 * App.DataModel.Document.FxBuilder rather than in the WPF text tree; the builder's FoundParagraph
 * and each page's FoundTextRange remember the current match between calls. ClearFind resets that
 * shared state, while PerformFind moves it forward or backward and scrolls to it. The viewer also
 * fits pages by height, builds a page-range paginator from a print dialog and routes printing to
 * the report's own printing path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;

using SolreVex.Report.Fx;
using SolreVex.Report.Utils;
using SolreVex.Report.Output;

using Page = SolreVex.Report.Fx.Page;

namespace SolreVex.Report.Ui
{
    /// <summary>
    /// Modification of the standard FixedDocumentViewer from WPF.
    /// </summary>
    /// <remarks>
    /// Find-related things modified here as we want to resemble behaviour
    /// of text viewers rather than behaviour of standard WPF controls
    /// inside their standard containers.
    /// </remarks>
    internal class FixedDocumentViewer : DocumentViewer
    {
        /// <summary>
        /// Set in OnApplyTemplate from the template part named FindButton; while it is null Ctrl+F
        /// is not bound and the F3 commands do nothing.
        /// </summary>
        private ToggleButton _findToggleButton = null;
        /// <summary>
        /// Host of the find toolbar, taken from the template in OnApplyTemplate; null before that,
        /// so RenameFindToolBarHostTexts does nothing until the template is applied.
        /// </summary>
        private ContentControl _findToolBarHost = null;

        public FixedDocumentViewer()
        {
            // Registers the text-renaming callback with the application's string resource
            // notifier, so the find toolbar texts are set again whenever that notifier invokes its
            // callbacks.
            App.StringResourceNotifier.Add(RenameFindToolBarHostTexts);
        }

        public ContentControl FindToolBarHost => _findToolBarHost;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The template lookups must follow base.OnApplyTemplate, because the parts exist only
            // once the base has applied the template.
            _findToggleButton = Template.FindName("FindButton", this) as ToggleButton;
            if (_findToggleButton != null)
            {
                // Ctrl+F works as a toggle: when the find button is unchecked it opens the find
                // bar through Find and checks the button, and when it is checked it only unchecks
                // it.
                DelegateCommand closeHostCommand = new DelegateCommand(delegate
                {
                    if (_findToggleButton.IsChecked != true)
                    {
                        Find();
                        _findToggleButton.IsChecked = true;
                    }
                    else
                    {
                        _findToggleButton.IsChecked = false;
                    }
                });

                InputBindings.Add(
                    new KeyBinding(
                        closeHostCommand, Key.F, ModifierKeys.Control));
            }


            // The find toolbar is the content of the host part; if either is missing, the custom
            // find wiring and the F3 bindings below are skipped.
            ToolBar findToolBar = null;
            _findToolBarHost = Template.FindName("PART_FindToolBarHost", this) as ContentControl;
            if (_findToolBarHost != null)
                findToolBar = _findToolBarHost.Content as ToolBar;

            if (findToolBar != null)
            {
                // Figure where the FindClicked event is, and make sure we unregister WPF-s event handler.
                // Have to use reflection for that.
                System.Reflection.EventInfo evInfo = findToolBar.GetType().GetEvent("FindClicked");
                // Existing FindClicked handlers are removed before ours is added, otherwise both
                // WPF's search and PerformFind would run on each click.
                ReflectionHelper.RemoveEventHandler(findToolBar, evInfo.Name);
                // Register our own handler for FindClicked event.
                evInfo.AddEventHandler(findToolBar, new EventHandler(OnFindInvoked2));

                // Add key bindings for find navigation (in document viewers this is done at the document viewer level).
                DelegateCommand findPrevCommand = new DelegateCommand(
                    delegate
                    {
                        // The F3 commands act only while the find toggle is checked, so F3 with
                        // the find bar closed does nothing.
                        if (_findToggleButton != null)
                        {
                            if (_findToggleButton.IsChecked == true)
                            {
                                PerformFind(findToolBar, true);
                            }
                        }
                    });

                DelegateCommand findNextCommand = new DelegateCommand(
                    delegate
                    {
                        if (_findToggleButton != null)
                        {
                            if (_findToggleButton.IsChecked == true)
                            {
                                PerformFind(findToolBar, false);
                            }
                        }
                    });

                // Shift+F3 searches upward and plain F3 downward, both through PerformFind with
                // the text currently in the toolbar's text box.
                InputBindings.Add(new KeyBinding(
                    findPrevCommand, Key.F3, ModifierKeys.Shift));
                InputBindings.Add(new KeyBinding(
                    findNextCommand, Key.F3, ModifierKeys.None));
            }
        }

        /// <summary>
        /// Replaces the find toolbar's label, tooltips and option menu headers with texts from
        /// application resources; a missing resource yields null, which clears that text. The
        /// diacritic, kashida and alef-hamza options are disabled each time this runs.
        /// </summary>
        private void RenameFindToolBarHostTexts()
        {
            if (_findToolBarHost != null)
            {
                ToolBar ftbh = _findToolBarHost.Content as ToolBar;
                if (ftbh != null)
                {
                    Label lbl = ftbh.FindName("FindTextLabel") as Label;
                    if (lbl != null)
                        lbl.Content = Application.Current.TryFindResource("FTBHFindTextLabel") as string;

                    TextBox tbox = ftbh.FindName("FindTextBox") as TextBox;
                    if (tbox != null)
                        tbox.ToolTip = Application.Current.TryFindResource("FTBHFindTextBoxToolTip") as string;

                    Button btn = ftbh.FindName("FindPreviousButton") as Button;
                    if (btn != null)
                        btn.ToolTip = Application.Current.TryFindResource("FTBHFindPreviousButtonToolTip") as string;

                    btn = ftbh.FindName("FindNextButton") as Button;
                    if (btn != null)
                        btn.ToolTip = Application.Current.TryFindResource("FTBHFindNextButtonToolTip") as string;

                    Menu mnu = ftbh.FindName("OptionsMenu") as Menu;
                    if (mnu != null)
                    {
                        // Only the item named OptionsMenuItem is processed; its sub-items are
                        // matched by name, and unknown ones are left unchanged.
                        foreach (MenuItem mnuItem in mnu.Items)
                        {
                            if (mnuItem.Name == "OptionsMenuItem")
                            {
                                mnuItem.ToolTip = Application.Current.TryFindResource("FTBHOptionsMenuToolTip") as string;

                                foreach (MenuItem mnuSubItem in mnuItem.Items)
                                {
                                    switch (mnuSubItem.Name)
                                    {
                                        case "OptionsWholeWordMenuItem":
                                            mnuSubItem.Header = Application.Current.TryFindResource("FTBHOptionsWholeWordMenuItemHeader") as string;
                                            break;
                                        case "OptionsCaseMenuItem":
                                            mnuSubItem.Header = Application.Current.TryFindResource("FTBHOptionsCaseMenuItemHeader") as string;
                                            break;
                                        case "OptionsDiacriticMenuItem":
                                            mnuSubItem.Header = Application.Current.TryFindResource("FTBHOptionsDiacriticMenuItemHeader") as string;
                                            mnuSubItem.IsEnabled = false;
                                            break;
                                        case "OptionsKashidaMenuItem":
                                            mnuSubItem.Header = Application.Current.TryFindResource("FTBHOptionsKashidaMenuItemHeader") as string;
                                            mnuSubItem.IsEnabled = false;
                                            break;
                                        case "OptionsAlefHamzaMenuItem":
                                            mnuSubItem.Header = Application.Current.TryFindResource("FTBHOptionsAlefHamzaMenuItemHeader") as string;
                                            mnuSubItem.IsEnabled = false;
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Attached to the toolbar's FindClicked event in place of WPF's own handler.
        /// </summary>
        private void OnFindInvoked2(object sender, EventArgs e)
        {
            ToolBar findToolBar = sender as ToolBar;
            if (findToolBar != null)
            {
                // SearchUp is read by reflection with false as default, so a toolbar without that
                // property searches downward.
                bool searchUp = ReflectionHelper.AccessProperty<bool>(findToolBar, "SearchUp", false);

                PerformFind(findToolBar, searchUp);
            }
        }

        /// <summary>
        /// Forgets the current match by clearing the builder's FoundParagraph and each page's found
        /// range; does nothing when no builder is loaded.
        /// </summary>
        public void ClearFind()
        {
            Builder builder = App.DataModel.Document.FxBuilder;
            if (builder != null)
            {
                builder.FoundParagraph = null;

                foreach (Page page in builder.Pages)
                {
                    page.ClearFound();
                }
            }

        }

        /// <summary>
        /// Moves the current match one step forward, or backward when doSearchUp is true, and shows
        /// it. It first tries the next range inside the current paragraph without wrapping, then
        /// the next paragraph across all pages with wrap-around; with no current match it starts
        /// from the page shown in the viewer.
        /// </summary>
        private void PerformFind(ToolBar findToolBar, bool doSearchUp)
        {
            string textToFind = null;
            TextBox tb = findToolBar.FindName("FindTextBox") as TextBox;
            if (tb != null)
                textToFind = tb.Text;

            // 1.1.1. ... and bail out in case of no search string.
            if (String.IsNullOrEmpty(textToFind))
            {
                // An empty or missing search text clears the current match and shows the not-found
                // message with an empty string.
                ClearFind();
                ShowFindInfo(textToFind ?? "", doSearchUp);
                return;
            }

            // 1.2. Get options.
            bool matchWholeWord = ReflectionHelper.AccessProperty<bool>(findToolBar, "MatchWholeWord", false);
            bool matchCase = ReflectionHelper.AccessProperty<bool>(findToolBar, "MatchCase", false);

            // 2. Find the next FixedPage (a page may contain more than one match).
            // 3. Find the border of the next match.
            // 4. Put a markers around the match: one before and one after the match.
            TextFinder finder = new TextFinder(textToFind, matchCase, matchWholeWord);

            // The finder locates paragraphs containing matches, while this range finder locates
            // the individual matches inside one paragraph.
            TextRangeFinder trFinder = finder.TextRangeFinder;
            Builder xpsDoc = App.DataModel.Document.FxBuilder;
            if (xpsDoc != null)
            {
                TextRangeFinder.FoundTextRange currentFoundTextRange = null;

                // The current range is taken from the first page that carries one; PerformFind
                // clears every page before assigning, so after it runs only one page holds a
                // range.
                foreach (Page page in xpsDoc.Pages)
                {
                    if (page.FoundTextRange != null)
                    {
                        currentFoundTextRange = page.FoundTextRange;
                        break;
                    }
                }

                TextFinder.FoundParagraph nextFpToFind = null;
                TextRangeFinder.FoundTextRange nextFtrToFind = null;

                if (xpsDoc.FoundParagraph != null &&
                    currentFoundTextRange != null)
                {
                    // Handle the situation where we found some matches in the current paragraph.
                    List<TextRangeFinder.FoundTextRange> currentParagraphRanges = trFinder.Find(xpsDoc.FoundParagraph.Paragraph);
                    // A paragraph with a single range has nothing to step to, so the search moves
                    // on to another paragraph.
                    if (currentParagraphRanges.Count > 1)
                    {
                        int currentParagraphFtrIndex = currentParagraphRanges.FindIndex(
                            delegate (TextRangeFinder.FoundTextRange tr) { return tr.IsEqualTo(currentFoundTextRange); });

                        if (currentParagraphFtrIndex >= 0)
                        {
                            if (doSearchUp)
                            {
                                // Example: with 3 ranges and the current at index 1, searching up
                                // gives (1+3-1)%3 = 0; at index 0 it gives 2, which is not
                                // smaller, so the step is refused and the paragraph step below
                                // takes over.
                                int prevFtrIndex = (currentParagraphFtrIndex + currentParagraphRanges.Count - 1) % currentParagraphRanges.Count;

                                // Only go to next range if does not wrap over (no wrap-over to any other page).
                                if (prevFtrIndex < currentParagraphFtrIndex)
                                {
                                    nextFpToFind = xpsDoc.FoundParagraph;
                                    nextFtrToFind = currentParagraphRanges[prevFtrIndex];
                                }
                            }
                            else
                            {
                                // Example: with 3 ranges, index 1 gives 2 and is accepted, while
                                // index 2 gives 0, which is not greater, so the last range hands
                                // over to the next paragraph.
                                int nextFtrIndex = (currentParagraphFtrIndex + 1) % currentParagraphRanges.Count;

                                // Only go to next range if does not wrap over (no wrap-over to any other page).
                                if (nextFtrIndex > currentParagraphFtrIndex)
                                {
                                    nextFpToFind = xpsDoc.FoundParagraph;
                                    nextFtrToFind = currentParagraphRanges[nextFtrIndex];
                                }
                            }
                        }
                    }
                }

                // Reached when there is no current match, the paragraph has no other range, or the
                // step within it would have wrapped.
                if (nextFpToFind == null)
                {
                    // We have to get all found paragraphs because their order in non-sorted.
                    List<TextFinder.FoundParagraph> allFoundParagraphs =
                        new List<TextFinder.FoundParagraph>();

                    // The list follows the order of builder.Pages and, within a page, the order of
                    // its entries; the wrap-around below follows this order.
                    foreach (var page in xpsDoc.Pages)
                    {
                        foreach (var entry in page.Entries)
                        {
                            var pageResults = finder.Find(page.Index, entry);
                            allFoundParagraphs.AddRange(pageResults);
                        }
                    }

                    // Handle the situation where no match has been found.
                    if (allFoundParagraphs.Count == 0)
                    {
                        ClearFind();
                        ShowFindInfo(textToFind, doSearchUp);
                    }

                    // Handle the situation where single match has been found.
                    else if (allFoundParagraphs.Count == 1)
                    {
                        // With one matching paragraph, the search lands on its first range going
                        // down or its last going up, so running past either end wraps within that
                        // paragraph.
                        nextFpToFind = allFoundParagraphs.First();
                        var ranges = trFinder.Find(nextFpToFind.Paragraph);
                        if (doSearchUp)
                            nextFtrToFind = ranges.LastOrDefault();
                        else
                            nextFtrToFind = ranges.FirstOrDefault();
                    }

                    // Handle the situation with more found matches.
                    else if (allFoundParagraphs.Count > 1)
                    {
                        // Handle the situation where last match was found.
                        if (xpsDoc.FoundParagraph != null)
                        {
                            // Paragraphs are compared by reference to the stored one; if it is no
                            // longer among the results, the stored match is dropped and the search
                            // restarts from the current page below.
                            int nextFpToFindIndex = allFoundParagraphs.FindIndex(
                                delegate (TextFinder.FoundParagraph fp) { return fp.Paragraph == xpsDoc.FoundParagraph.Paragraph; });

                            if (nextFpToFindIndex >= 0)
                            {
                                if (doSearchUp)
                                {
                                    // Unlike the step inside a paragraph, this step wraps: with 4
                                    // paragraphs and the current at index 0, searching up gives
                                    // (0+4-1)%4 = 3, and that paragraph's last range is taken.
                                    int nextFtrIndex = (nextFpToFindIndex + allFoundParagraphs.Count - 1) % allFoundParagraphs.Count;

                                    nextFpToFind = allFoundParagraphs[nextFtrIndex];
                                    nextFtrToFind = trFinder.Find(nextFpToFind.Paragraph).LastOrDefault();
                                }
                                else
                                {
                                    // Example: with 4 paragraphs and the current at index 3,
                                    // (3+1)%4 = 0 continues at the first paragraph and its first
                                    // range.
                                    int nextFtrIndex = (nextFpToFindIndex + 1) % allFoundParagraphs.Count;

                                    nextFpToFind = allFoundParagraphs[nextFtrIndex];
                                    nextFtrToFind = trFinder.Find(nextFpToFind.Paragraph).FirstOrDefault();
                                }
                            }
                            else
                            {
                                xpsDoc.FoundParagraph = null;
                            }
                        }

                        // Handle the situation where a new match is to be found.
                        if (xpsDoc.FoundParagraph == null)
                        {
                            // MasterPageNumber is treated as one-based, so page 5 shown gives
                            // index 4; values of 0 or less keep index 0.
                            int inPageIndex = 0;
                            if (MasterPageNumber > 0)
                                inPageIndex = MasterPageNumber - 1;

                            if (doSearchUp)
                            {
                                // Going up takes the last matching paragraph on or before the
                                // current page; if there is none, it wraps to the last paragraph
                                // in the document.
                                nextFpToFind = allFoundParagraphs.FindLast(delegate (TextFinder.FoundParagraph fp) { return fp.PageIndex <= inPageIndex; });
                                if (nextFpToFind == null)
                                    nextFpToFind = allFoundParagraphs.Last();

                                nextFtrToFind = trFinder.Find(nextFpToFind.Paragraph).LastOrDefault();
                            }
                            else
                            {
                                // Going down takes the first matching paragraph on or after the
                                // current page, else the first in the document.
                                nextFpToFind = allFoundParagraphs.Find(delegate (TextFinder.FoundParagraph fp) { return fp.PageIndex >= inPageIndex; });
                                if (nextFpToFind == null)
                                    nextFpToFind = allFoundParagraphs.First();

                                nextFtrToFind = trFinder.Find(nextFpToFind.Paragraph).FirstOrDefault();
                            }
                        }
                    }
                }

                // Every page is cleared first, so the previous highlight disappears even when it
                // was on another page.
                if (nextFpToFind != null)
                {
                    foreach (Page page in xpsDoc.Pages)
                    {
                        page.ClearFound();
                    }

                    // A found paragraph's PageIndex is used directly as an index into
                    // builder.Pages.
                    Page nextPage = xpsDoc.Pages[nextFpToFind.PageIndex];

                    nextPage.AssignFound(nextFtrToFind);
                    nextPage.FixedPage.BringIntoView(nextFpToFind.Paragraph.Position);

                    // Stored last, so the next call starts from this paragraph and from the range
                    // just assigned to its page.
                    xpsDoc.FoundParagraph = nextFpToFind;
                }
            }
        }
        /// <summary>
        /// Shows the not-found message, choosing the up or down text and formatting the searched
        /// text into it; nothing is shown if either resource is missing.
        /// </summary>
        private static void ShowFindInfo(string searchedText, bool doSearchUp)
        {
            string pormptTitle = Application.Current.TryFindResource("FTBHInfoTitle") as string;
            string promptText = doSearchUp ?
                Application.Current.TryFindResource("FTBHInfoFailedSearchUpMessage") as string :
                Application.Current.TryFindResource("FTBHInfoFailedSearchDownMessage") as string;

            if (pormptTitle != null && promptText != null)
                System.Windows.MessageBox.Show(
                    String.Format(promptText, searchedText),
                    pormptTitle,
                    MessageBoxButton.OK, MessageBoxImage.Information);
        }

        protected override void OnFindCommand()
        {
            base.OnFindCommand();
        }

        /// <summary>
        /// This will be called when preview is fitted to whole page
        /// (not just whole page width).
        /// </summary>
        protected override void OnFitToMaxPagesAcrossCommand(int pagesAcross)
        {
            // Use the approach that works in the old implementation.
            // That is, do not let pages to be scaled at less than inital size.
            // That also prevents preview flicker when clicking "full page".
            this.FitToHeight();
            base.OnFitToMaxPagesAcrossCommand(pagesAcross);
        }

        protected override void OnPreviewKeyUp(KeyEventArgs e)
        {
            base.OnPreviewKeyUp(e);
        }

        /// <summary>
        /// Wraps the document paginator for the range chosen in the dialog. All pages maps to 1
        /// through PageCount and the current page to MasterPageNumber alone; selected pages and any
        /// other choice return null, which callers must handle.
        /// </summary>
        public PageRangePaginator MakePaginator(System.Windows.Controls.PrintDialog dlg)
        {
            IDocumentPaginatorSource idocument = Document;
            PageRangePaginator paginator = null;
            switch (dlg.PageRangeSelection)
            {
                case PageRangeSelection.AllPages:
                    // print all pages
                    paginator = new PageRangePaginator(idocument.DocumentPaginator, new PageRange(1, idocument.DocumentPaginator.PageCount));
                    break;

                case PageRangeSelection.UserPages:
                    // print Page Range
                    paginator = new PageRangePaginator(idocument.DocumentPaginator, dlg.PageRange);
                    break;

                case PageRangeSelection.CurrentPage:
                    // printing Current Page
                    paginator = new PageRangePaginator(idocument.DocumentPaginator, new PageRange(MasterPageNumber));
                    break;
                case PageRangeSelection.SelectedPages:
                    break;
                default:
                    break;
            }
            return paginator;
        }

        /// <summary>
        /// Replaces the base print command with the report's own printing; nothing happens when
        /// CanPrintFx returns false.
        /// </summary>
        protected override void OnPrintCommand()
        {
            if (Printing.CanPrintFx())
            {
                Printing printing = new Printing();
                printing.ExecutePrintingFx();
            }
        }
    }
}
