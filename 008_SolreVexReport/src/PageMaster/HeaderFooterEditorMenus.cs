/*
 * Builds the three WPF context menus for the header/footer editor (splitter, default cell and text
 * box) and wires each clickable item to a handler on the HeaderFooterEditor given to the
 * constructor. The default menu comes from a flat string table of key/descriptor pairs, which
 * CreateMainMenu expands into top-level items and one level of submenus. Each key's handler and
 * localized caption come from two dictionaries filled on first use. The Listener objects passed to
 * ClickManager are also held in this object's fields and collections. SetMenus must run after
 * construction to fill the menus and start the timer whose ticks go to the editor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Controls.Primitives;

using SolreVex.Report;
using SolreVex.Report.Utils;

using System.Xml.Serialization;
using System.Drawing;
using System.Windows.Threading;


using SolreVex.Report.WeakEvents;

namespace SolreVex.Report.PageMaster
{
    /// <summary>
    /// Holds no menu logic of its own beyond construction; every click ends in a method of
    /// headerFooterEditor, so that editor must outlive the menus.
    /// </summary>
    class HeaderFooterEditorMenus
    {
        private HeaderFooterEditor headerFooterEditor = null;
        /// <summary>
        /// Internal identifiers for table entries and dictionary keys; users see the translated
        /// captions from menuTranslateMap instead, so these strings never appear on screen.
        /// </summary>
        private static class Key
        {
            public static readonly string MergeCells = "Merge Cells";
            public static readonly string SplitCells = "Split Cells";
            public static readonly string AddImage = "Add Image";
            public static readonly string AddText = "Add Text";
            public static readonly string AddField = "Add Field";
            public static readonly string AddRow = "Add Row";
            public static readonly string AddColumn = "Add Column";
            public static readonly string DeleteRow = "Delete Row";
            public static readonly string DeleteColumn = "Delete Column";
            public static readonly string DeleteCellContent = "Delete Cell Content";
            public static readonly string Cancel = "Cancel";
            public static readonly string Text = "Text";
            public static readonly string Add = "Add";
            public static readonly string Delete = "Delete";
            /// <summary>
            /// Marks a separator row in the menu table; the field lists from
            /// HeaderFooterEditorHelper also use "-" for separators, and both loops compare against
            /// it.
            /// </summary>
            public static readonly string Separator = "-";
        }

        public ContextMenu SplitterMenu { get { return splitterMenu; } }
        public ContextMenu DefaultMenu { get { return defaultMenu; } }

        public ContextMenu TextBoxMenu { get { return textboxMenu; } }

        /// <summary>
        /// Pairs each splitter-menu item with its Listener. Holding them here keeps every listener
        /// referenced for as long as this object lives, independent of how ClickManager stores it.
        /// </summary>
        HashSet<KeyValuePair<UIElement, Listener<RoutedEventArgs>>> menuItemClickWeakEventSet = new HashSet<KeyValuePair<UIElement, Listener<RoutedEventArgs>>>();
        /// <summary>
        /// One listener shared by every field entry in the text-box "Add Field" submenu; the field
        /// keeps it referenced after SetMenus returns.
        /// </summary>
        Listener<RoutedEventArgs> btnitemaddtion1RoutedWeakEventListener;

        /// <summary>
        /// Key to click handler; it also keeps the default-menu listeners referenced, since those
        /// are not added to menuItemClickWeakEventSet.
        /// </summary>
        Dictionary<string, Listener<RoutedEventArgs>> menuMethodMap = new Dictionary<string, Listener<RoutedEventArgs>>();
        /// <summary>
        /// Key to caption looked up in application resources; a missing resource stores null for
        /// that key.
        /// </summary>
        Dictionary<string, string> menuTranslateMap = new Dictionary<string, string>();
        DispatcherTimer timerContentMenu = new DispatcherTimer();
        /// <summary>
        /// The "Change Splitter Width" submenu; it is created once and refilled by
        /// PopulateSplitterThicknessesMenu without being re-added to splitterMenu.
        /// </summary>
        MenuItem splitterThicknessesMenu = new MenuItem();

        ContextMenu splitterMenu = new ContextMenu();
        ContextMenu defaultMenu = new ContextMenu();
        ContextMenu textboxMenu = new ContextMenu();
        /// <summary>
        /// Only wires the timer; menus stay empty until SetMenus is called.
        /// </summary>
        public HeaderFooterEditorMenus(HeaderFooterEditor editor)
        {
            headerFooterEditor = editor;
            // This TimeSpan constructor takes ticks of 100 ns, so 100 ticks gives a 10 microsecond
            // interval; as a DispatcherTimer it fires on the UI dispatcher.
            timerContentMenu.Interval = new TimeSpan(100);
            timerContentMenu.Tick += new EventHandler(headerFooterEditor.timerContentMenu_tick);
        }
        /// <summary>
        /// Stops the timer if the object is finalized, so the tick handler on the editor is not
        /// kept running by this instance.
        /// </summary>
        ~HeaderFooterEditorMenus()
        {
            if (timerContentMenu != null)
            {
                timerContentMenu.Stop();
                timerContentMenu = null;
            }
        }
        /// <summary>
        /// Rebuilds the width submenu from a SplitterThicknesses collection. The cast throws if
        /// sender is any other type.
        /// </summary>
        public void PopulateSplitterThicknessesMenu(object sender)
        {
            SplitterThicknesses menuItems = (SplitterThicknesses)(sender);

            // Clearing the submenu does not remove older pairs from menuItemClickWeakEventSet, so
            // each call adds new entries there.
            this.splitterThicknessesMenu.Items.Clear();
            foreach (SplitterThickness item in menuItems)
            {
                MenuItem menuItem = new MenuItem();
                TextBlock text = new TextBlock();
                text.TextAlignment = TextAlignment.Left;
                // The thickness is written with the current culture; GetThicknessFromMenu parses
                // it back the same way, e.g. 2.5 becomes "2.5" and then 2.5 again.
                text.Text = item.Thickness.ToString();
                menuItem.Header = text;
                // Every width item gets the same editor handler; that handler tells which width
                // was chosen by passing its sender to GetThicknessFromMenu.
                menuItemClickWeakEventSet.Add(new KeyValuePair<UIElement, Listener<RoutedEventArgs>>(
                    menuItem, new Listener<RoutedEventArgs>(this.headerFooterEditor.splitter_ChangeWidth)));
                ClickManager.AddListener(menuItemClickWeakEventSet.Last().Key, menuItemClickWeakEventSet.Last().Value);
                this.splitterThicknessesMenu.Items.Add(menuItem);
            }
        }
        /// <summary>
        /// Recovers the width from a clicked item's header text. Returns null when sender is not a
        /// MenuItem or its header is not a TextBlock.
        /// </summary>
        public Double? GetThicknessFromMenu(object sender)
        {
            Double? retVal = null;
            MenuItem currentMenuItem = sender as MenuItem;
            if (currentMenuItem != null)
            {
                TextBlock text = currentMenuItem.Header as TextBlock;
                if (text != null)
                {
                    retVal = Convert.ToDouble(text.Text);
                }
            }
            return retVal;
        }
        /// <summary>
        /// Items are appended, not replaced, so each menu is meant to be built once per instance.
        /// </summary>
        public void SetMenus()
        {
            splitterMenu.HasDropShadow = true;

            MenuItem menuItemHideSplitter = new MenuItem();
            // TryFindResource returns null when the key is absent, which leaves the item with an
            // empty header instead of throwing.
            menuItemHideSplitter.Header = Application.Current.TryFindResource("PMHFHideShowSplitter") as string; //"Hide Splitter"
            menuItemClickWeakEventSet.Add(new KeyValuePair<UIElement, Listener<RoutedEventArgs>>(
                menuItemHideSplitter, new Listener<RoutedEventArgs>(this.headerFooterEditor.menuHideSplitter_Click)));
            ClickManager.AddListener(menuItemClickWeakEventSet.Last().Key, menuItemClickWeakEventSet.Last().Value);
            splitterMenu.Items.Add(menuItemHideSplitter);

            MenuItem menuItemShowAll = new MenuItem();
            menuItemShowAll.Header = Application.Current.TryFindResource("PMHFShowAllSplitter") as string; // "Show All Splitters"
            menuItemClickWeakEventSet.Add(new KeyValuePair<UIElement, Listener<RoutedEventArgs>>(
                menuItemShowAll, new Listener<RoutedEventArgs>(this.headerFooterEditor.showAllSplitters_Click)));
            ClickManager.AddListener(menuItemClickWeakEventSet.Last().Key, menuItemClickWeakEventSet.Last().Value);
            splitterMenu.Items.Add(menuItemShowAll);

            splitterThicknessesMenu.Header = Application.Current.TryFindResource("PMHFChangeSplitterWidth") as string; //"Change Splitter Width";
            splitterMenu.Items.Add(this.splitterThicknessesMenu);

            // The editor supplies the thickness list, so the submenu reflects the editor's state
            // at the time SetMenus runs.
            PopulateSplitterThicknessesMenu(this.headerFooterEditor.GetSplitterThicknesses());

            defaultMenu.HasDropShadow = true;
            // Walks the whole table from index 0; menuItems.Count() is 34, i.e. 17 key/descriptor
            // pairs.
            CreateMainMenu(0, menuItems.Count(), HeaderFooterEditorMenus.menuItems, defaultMenu.Items);
            // Start the menu timer
            timerContentMenu.Start();

            // Text-box menu: an "Add Field" submenu followed by the standard clipboard commands.
            textboxMenu.HasDropShadow = true;

            MenuItem psMenuItemAddText = new MenuItem();
            TextBlock textMenuItemAddField = new TextBlock();
            textMenuItemAddField.TextAlignment = TextAlignment.Left;
            textMenuItemAddField.Text = Application.Current.TryFindResource("PMHFAddField") as string; //"Add Field"
            psMenuItemAddText.Header = textMenuItemAddField;

            // The list mixes field names with "-" separator markers, which become Separator
            // controls.
            List<String> fields = HeaderFooterEditorHelper.GetFieldsWithSeparators();

            btnitemaddtion1RoutedWeakEventListener = new Listener<RoutedEventArgs>(this.headerFooterEditor.AddField);
            foreach (String field in fields)
            {
                // A separator keeps its position in the list, so fields are grouped exactly as the
                // helper returns them.
                if (field == "-")
                {
                    Separator sepJunior = new Separator();
                    psMenuItemAddText.Items.Add(sepJunior);
                    continue;
                }
                MenuItem psMenuItemAddition = new MenuItem();

                StackPanel stackPanelField = new StackPanel();
                stackPanelField.Orientation = Orientation.Horizontal;
                psMenuItemAddition.Header = stackPanelField;

                // Part One of two-part menu item
                TextBlock textItemAdditionPart1 = new TextBlock();
                textItemAdditionPart1.TextAlignment = TextAlignment.Left;
                // Left column shows the translated field name, padded to 120 units so the right
                // column lines up across rows.
                textItemAdditionPart1.Text = Placeholders.MenuTextTranslate(field);
                textItemAdditionPart1.MinWidth = 120;
                stackPanelField.Children.Add(textItemAdditionPart1);

                // Part Two of two-part menu item
                TextBlock textItemAdditionPart2 = new TextBlock();
                textItemAdditionPart2.TextAlignment = TextAlignment.Left;
                // Right column shows the decorated form of the same field, offset by 10 units.
                textItemAdditionPart2.Text = Placeholders.MenuTextDecorate(field);
                textItemAdditionPart2.Margin = new Thickness(10, 0, 0, 0);
                stackPanelField.Children.Add(textItemAdditionPart2);

                // All field items share one handler; the editor has to tell fields apart from the
                // clicked item itself.
                ClickManager.AddListener(psMenuItemAddition, btnitemaddtion1RoutedWeakEventListener);
                psMenuItemAddText.Items.Add(psMenuItemAddition);
            }
            textboxMenu.Items.Add(psMenuItemAddText);

            Separator textMenuItemSep3 = new Separator();
            textboxMenu.Items.Add(textMenuItemSep3);

            MenuItem psMenuItemCut = new MenuItem();
            TextBlock textPsMenuItemCut = new TextBlock();
            textPsMenuItemCut.TextAlignment = TextAlignment.Left;
            textPsMenuItemCut.Text = Application.Current.TryFindResource("PMHFCut") as string; //"Cut"
            psMenuItemCut.Header = textPsMenuItemCut;
            // Routed ApplicationCommands let WPF run Cut, Copy and Paste on the focused text
            // control and enable or disable the items automatically.
            psMenuItemCut.Command = ApplicationCommands.Cut;
            textboxMenu.Items.Add(psMenuItemCut);

            MenuItem psMenuItemCopy = new MenuItem();
            TextBlock textPsMenuItemCopy = new TextBlock();
            textPsMenuItemCopy.TextAlignment = TextAlignment.Left;
            textPsMenuItemCopy.Text = Application.Current.TryFindResource("PMHFCopy") as string; //"Copy"
            psMenuItemCopy.Header = textPsMenuItemCopy;
            psMenuItemCopy.Command = ApplicationCommands.Copy;
            textboxMenu.Items.Add(psMenuItemCopy);

            MenuItem psMenuItemPaste = new MenuItem();
            TextBlock textPsMenuItemPaste = new TextBlock();
            textPsMenuItemPaste.TextAlignment = TextAlignment.Left;
            textPsMenuItemPaste.Text = Application.Current.TryFindResource("PMHFPaste") as string; //"Paste"
            psMenuItemPaste.Header = textPsMenuItemPaste;
            psMenuItemPaste.Command = ApplicationCommands.Paste;
            textboxMenu.Items.Add(psMenuItemPaste);
        }

        /// <summary>
        /// Pairs of key then descriptor. A descriptor's first number is the parent's array index
        /// (-1 for top level). The remaining numbers are child array indices, where a lone -1 means
        /// "plain item". E.g. "Text" at index 8 has "-1,10,12", so AddText (index 10) and AddField
        /// (12) become its submenu, and each points back with "8,-1". Children must follow their
        /// parent directly and in ascending order for CreateMainMenu's skip to work.
        /// </summary>
        private static readonly String[] menuItems = new String[]
        {
            HeaderFooterEditorMenus.Key.MergeCells, "-1,-1",
            HeaderFooterEditorMenus.Key.SplitCells, "-1,-1",
            HeaderFooterEditorMenus.Key.Separator, "-1,-1",
            HeaderFooterEditorMenus.Key.AddImage, "-1,-1",
            HeaderFooterEditorMenus.Key.Text, "-1,10,12",
            HeaderFooterEditorMenus.Key.AddText, "8,-1",
            HeaderFooterEditorMenus.Key.AddField, "8,-1",
            HeaderFooterEditorMenus.Key.Separator, "-1,-1",
            HeaderFooterEditorMenus.Key.Add, "-1,18,20",
            HeaderFooterEditorMenus.Key.AddRow, "16,-1",
            HeaderFooterEditorMenus.Key.AddColumn, "16,-1",
            HeaderFooterEditorMenus.Key.Delete, "-1,24,26,28",
            HeaderFooterEditorMenus.Key.DeleteRow, "22,-1",
            HeaderFooterEditorMenus.Key.DeleteColumn, "22,-1",
            HeaderFooterEditorMenus.Key.DeleteCellContent, "22,-1",
            HeaderFooterEditorMenus.Key.Separator, "-1,-1",
            HeaderFooterEditorMenus.Key.Cancel, "-1,-1"
        };
        /// <summary>
        /// Halving the array index gives the item's position in defaultMenu only for entries before
        /// the first submenu group: MergeCells at array index 0 maps to position 0, and SplitCells
        /// at 2 maps to 1.
        /// </summary>
        public static readonly int MergeCellIndex = Array.IndexOf(menuItems, HeaderFooterEditorMenus.Key.MergeCells) / 2;
        public static readonly int SplitCellIndex = Array.IndexOf(menuItems, HeaderFooterEditorMenus.Key.SplitCells) / 2;

        // emit mains item for context menus 
        private void CreateMainMenu(int nStart, int nCount, String[] menuItemArray, ItemCollection itemCollection)
        {
            // first set command/button item - method map 
            if (menuMethodMap.Count == 0)
            {
                // Guarded by the empty-map check because Dictionary.Add throws on a duplicate key
                // if CreateMainMenu runs again.
                menuMethodMap.Add(HeaderFooterEditorMenus.Key.MergeCells, new Listener<RoutedEventArgs>(this.headerFooterEditor.MergeCells));
                menuMethodMap.Add(HeaderFooterEditorMenus.Key.SplitCells, new Listener<RoutedEventArgs>(this.headerFooterEditor.SplitCells));
                menuMethodMap.Add(HeaderFooterEditorMenus.Key.AddImage, new Listener<RoutedEventArgs>(this.headerFooterEditor.AddImage));
                menuMethodMap.Add(HeaderFooterEditorMenus.Key.AddText, new Listener<RoutedEventArgs>(this.headerFooterEditor.AddText));
                menuMethodMap.Add(HeaderFooterEditorMenus.Key.AddField, new Listener<RoutedEventArgs>(this.headerFooterEditor.AddField));
                menuMethodMap.Add(HeaderFooterEditorMenus.Key.AddRow, new Listener<RoutedEventArgs>(this.headerFooterEditor.AddRow));
                menuMethodMap.Add(HeaderFooterEditorMenus.Key.AddColumn, new Listener<RoutedEventArgs>(this.headerFooterEditor.AddColumn));
                menuMethodMap.Add(HeaderFooterEditorMenus.Key.DeleteRow, new Listener<RoutedEventArgs>(this.headerFooterEditor.DeleteRow));
                menuMethodMap.Add(HeaderFooterEditorMenus.Key.DeleteColumn, new Listener<RoutedEventArgs>(this.headerFooterEditor.DeleteColumn));
                menuMethodMap.Add(HeaderFooterEditorMenus.Key.DeleteCellContent, new Listener<RoutedEventArgs>(this.headerFooterEditor.DeleteCellContent));
                menuMethodMap.Add(HeaderFooterEditorMenus.Key.Cancel, new Listener<RoutedEventArgs>(this.headerFooterEditor.Cancel));
            }

            // second set disply name of command/button item - disply name map
            if (menuTranslateMap.Count == 0)
            {
                // Captions are read once; a resource change afterwards is not reflected in the
                // default menu.
                string HFMergeCell = Application.Current.TryFindResource("PMHFMergeCell") as string; //"Merge Cell"
                string HFSplitCell = Application.Current.TryFindResource("PMHFSplitCell") as string; //"Split Cell"

                string HFAddImage = Application.Current.TryFindResource("PMHFAddImage") as string; //"Add Image"
                string HFAddText = Application.Current.TryFindResource("PMHFAddText") as string; //"Add Text"
                string HFAddField = Application.Current.TryFindResource("PMHFAddField") as string; //"Add Field"

                string HFAddRow = Application.Current.TryFindResource("PMHFAddRow") as string; //"Add Row"
                string HFAddColumn = Application.Current.TryFindResource("PMHFAddColumn") as string; //"Add Column"

                string HFDeleteRow = Application.Current.TryFindResource("PMHFDeleteRow") as string; //"Delete Row"
                string HFDeleteColumn = Application.Current.TryFindResource("PMHFDeleteColumn") as string; //"Delete Column"
                string HFDeleteCellContent = Application.Current.TryFindResource("PMHFDeleteCellContent") as string; //"Delete Cell Content"

                string HFCancel = Application.Current.TryFindResource("PMHFCancel") as string; //"Cancel
                string HFText = Application.Current.TryFindResource("PMHFText") as string; // Text
                string HFAdd = Application.Current.TryFindResource("PMHFAdd") as string; //Add
                string HFDelete = Application.Current.TryFindResource("PMHFDelete") as string; //Delete

                // Text, Add and Delete get captions but no handlers, because they only head
                // submenus.
                menuTranslateMap.Add(HeaderFooterEditorMenus.Key.MergeCells, HFMergeCell);
                menuTranslateMap.Add(HeaderFooterEditorMenus.Key.SplitCells, HFSplitCell);
                menuTranslateMap.Add(HeaderFooterEditorMenus.Key.AddImage, HFAddImage);
                menuTranslateMap.Add(HeaderFooterEditorMenus.Key.AddText, HFAddText);
                menuTranslateMap.Add(HeaderFooterEditorMenus.Key.AddField, HFAddField);
                menuTranslateMap.Add(HeaderFooterEditorMenus.Key.AddRow, HFAddRow);
                menuTranslateMap.Add(HeaderFooterEditorMenus.Key.AddColumn, HFAddColumn);
                menuTranslateMap.Add(HeaderFooterEditorMenus.Key.DeleteRow, HFDeleteRow);
                menuTranslateMap.Add(HeaderFooterEditorMenus.Key.DeleteColumn, HFDeleteColumn);
                menuTranslateMap.Add(HeaderFooterEditorMenus.Key.DeleteCellContent, HFDeleteCellContent);
                menuTranslateMap.Add(HeaderFooterEditorMenus.Key.Cancel, HFCancel);
                menuTranslateMap.Add(HeaderFooterEditorMenus.Key.Text, HFText);
                menuTranslateMap.Add(HeaderFooterEditorMenus.Key.Add, HFAdd);
                menuTranslateMap.Add(HeaderFooterEditorMenus.Key.Delete, HFDelete);
            }

            // Steps over key/descriptor pairs; the second bound stops before an unpaired trailing
            // key.
            for (int i = nStart; i < nStart + nCount && i + 1 < nStart + nCount; i += 2)
            {
                string strItem = null;
                string[] splits = null;
                strItem = menuItemArray[i];
                splits = menuItemArray[i + 1].Split(',');
                int nIndex = Convert.ToInt32(splits[0]);
                // For a plain entry the loop runs once with -1. For a group it runs once per child
                // index, so the group item is looked up again on each pass.
                for (int j = 1; j < splits.Count(); j++)
                {
                    MenuItem menuItemJunior = new MenuItem();
                    int nIndexJunior = Convert.ToInt32(splits[j]);
                    // Plain entry: a separator, or a clickable item whose handler and caption come
                    // from the maps.
                    if (nIndexJunior == -1)
                    {
                        if (strItem.Equals(HeaderFooterEditorMenus.Key.Separator))
                        {
                            Separator sepJunior = new Separator();
                            itemCollection.Add(sepJunior);
                        }
                        else
                        {
                            Listener<RoutedEventArgs> methodJunior;
                            // TryGetValue sets the out value to null when the key is missing,
                            // overwriting the "" initializers here and below.
                            menuMethodMap.TryGetValue(strItem, out methodJunior);
                            string strTranslationJunior = "";
                            menuTranslateMap.TryGetValue(strItem, out strTranslationJunior);

                            MenuItem innerMenuItemJunior = new MenuItem();
                            TextBlock textJunior = new TextBlock();
                            textJunior.TextAlignment = TextAlignment.Left;
                            textJunior.VerticalAlignment = VerticalAlignment.Center;
                            textJunior.Text = strTranslationJunior;
                            innerMenuItemJunior.Header = textJunior;
                            ClickManager.AddListener(innerMenuItemJunior, methodJunior);
                            itemCollection.Add(innerMenuItemJunior);
                        }
                        continue;
                    }
                    // Group entry: a fresh item with the group's caption is made on every child
                    // pass.
                    string strTranslationJunior2 = "";
                    menuTranslateMap.TryGetValue(strItem, out strTranslationJunior2);

                    TextBlock textJuniorHeader = new TextBlock();
                    textJuniorHeader.TextAlignment = TextAlignment.Left;
                    textJuniorHeader.Text = strTranslationJunior2;
                    menuItemJunior.Header=textJuniorHeader;

                    // If an item with the same caption is already in the collection, that item is
                    // reused. This way the second and third children attach to the group made on
                    // the first pass instead of creating duplicates, e.g. AddField (12) joins the
                    // "Text" item created for AddText (10).
                    for (int k = 0; k < itemCollection.Count; k++)
                    {
                        MenuItem item = itemCollection[k] as MenuItem;
                        if (item != null)
                        {
                            if (((TextBlock)item.Header).Text.Equals(strTranslationJunior2))
                                menuItemJunior = item;
                        }
                    }


                    // Reads the child's own descriptor; a submenu entry is built only when it is
                    // "parent,-1". A child that lists further children gets nothing here.
                    string strItemJunior2 = menuItemArray[nIndexJunior];
                    string[] splitsJunior2 = menuItemArray[nIndexJunior + 1].Split(',');
                    int nElementOneJunior = Convert.ToInt32(splitsJunior2[0]);
                    int nElementTwoJunior = Convert.ToInt32(splitsJunior2[1]);
                    // If we have a command method on it's own create sub-menu and bypass 
                    if (nElementOneJunior != -1 && nElementTwoJunior == -1)
                    {
                        Listener<RoutedEventArgs> methodJunior2;
                        menuMethodMap.TryGetValue(strItemJunior2, out methodJunior2);
                        string strTranslationJunior3 = "";
                        menuTranslateMap.TryGetValue(strItemJunior2, out strTranslationJunior3);
                        // AddField expands into a nested submenu of field names instead of a
                        // single clickable item.
                        if (strItemJunior2.Equals(HeaderFooterEditorMenus.Key.AddField))
                        {
                            MenuItem innerMenuItemJunior = new MenuItem();
                            TextBlock textJunior = new TextBlock();
                            textJunior.TextAlignment = TextAlignment.Left;
                            textJunior.Text = strTranslationJunior3;
                            innerMenuItemJunior.Header = textJunior;

                            // Same two-column layout as the text-box menu, but with vertical
                            // centering and each item bound to the mapped AddField handler.
                            List<String> fields = HeaderFooterEditorHelper.GetFieldsWithSeparators();

                            foreach (String field in fields)
                            {
                                if (field == "-")
                                {
                                    Separator sepJunior = new Separator();
                                    innerMenuItemJunior.Items.Add(sepJunior);
                                    continue;
                                }
                                MenuItem innerMenuItemAddition = new MenuItem();

                                StackPanel stackPanelItemAddition = new StackPanel();
                                stackPanelItemAddition.Orientation = Orientation.Horizontal;
                                innerMenuItemAddition.Header = stackPanelItemAddition;

                                // Two-part menu item
                                TextBlock textItemAdditionPart0 = new TextBlock();
                                textItemAdditionPart0.TextAlignment = TextAlignment.Left;
                                textItemAdditionPart0.VerticalAlignment = VerticalAlignment.Center;
                                textItemAdditionPart0.MinWidth = 120;
                                textItemAdditionPart0.Text = Placeholders.MenuTextTranslate(field);
                                stackPanelItemAddition.Children.Add(textItemAdditionPart0);

                                TextBlock textItemAdditionPart2 = new TextBlock();
                                textItemAdditionPart2.TextAlignment = TextAlignment.Left;
                                textItemAdditionPart2.VerticalAlignment = VerticalAlignment.Center;
                                textItemAdditionPart2.Margin = new Thickness(10, 0, 0, 0);
                                textItemAdditionPart2.Text = Placeholders.MenuTextDecorate(field);
                                stackPanelItemAddition.Children.Add(textItemAdditionPart2);

                                ClickManager.AddListener(innerMenuItemAddition, methodJunior2);
                                innerMenuItemJunior.Items.Add(innerMenuItemAddition);
                            }
                            menuItemJunior.Items.Add(innerMenuItemJunior);
                        }
                        else
                        {
                            // Any other child becomes one clickable submenu item with its mapped
                            // handler.
                            MenuItem innerMenuItemJunior = new MenuItem();
                            TextBlock textJunior = new TextBlock();
                            textJunior.TextAlignment = TextAlignment.Left;
                            textJunior.VerticalAlignment = VerticalAlignment.Center;
                            textJunior.Text = strTranslationJunior3;
                            innerMenuItemJunior.Header = textJunior;
                            ClickManager.AddListener(innerMenuItemJunior, methodJunior2);
                            menuItemJunior.Items.Add(innerMenuItemJunior);
                        }
                    }
                    // Adds the group only on the first child pass; later passes find it already in
                    // the collection.
                    if (!itemCollection.Contains(menuItemJunior))
                    {
                        itemCollection.Add(menuItemJunior);
                    }
                    // Moves the outer index to this child so the outer i += 2 steps past all
                    // children. Without it, AddText, AddRow and the rest would also appear at top
                    // level as plain items, since their descriptors end in -1.
                    i = nIndexJunior;
                }
            }
        }
    }
}
