/*
 * A dialog for writing a headline and a body text, inserting placeholder fields at the caret from
 * a context menu, and keeping a library of reusable text blocks. The parameterless constructor
 * builds the menus, fills the headline style list and loads the library from the active vault
 * file. The edit constructor runs it first and then copies an existing InsertInfoText into the
 * controls. Library changes live only in the combo box items until the window closes, when the
 * whole list is written back. After ShowDialog, callers read the public properties, which Insert
 * fills only when the content is valid.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SolreVex.Report.Utils;
using SolreVex.Report.UserModifications;

namespace SolreVex.Report.Ui
{
    public partial class TextInsertWindow : BaseWindow
    {
        public string Headline { get; set; }
        public string HeadlineStyle { get; set; }
        public string TextContent { get; set; }
        /// <summary>
        /// Set by the checkbox click handler and by the edit constructor, unlike the other three
        /// properties, which only Insert assigns.
        /// </summary>
        public bool HidePreviewHeadline { get; set; }

        /// <summary>
        /// Each "-" becomes a separator in the Insert Field submenu. Every other entry is handed to
        /// Placeholders to build the menu label and the text that gets inserted.
        /// </summary>
        private readonly string[] Fields =
        {
            "ProjectKey", "ProjectName", "ProjectDescription", "ProjectAddress", "ProjectPosition", "ProjectMember", "-",
            "InputFile", "InputPath", "-", "Author", "-", "Standard", "ProgName", "ProgramVersion", "ProgramBuild", "CALBETOCompany"
        };

        public TextInsertWindow()
        {
            InitializeComponent();
            txtHeadline.Text = "";
            txtContent.Text = "";
            // Assigning a new ContextMenu hides the TextBox's built-in menu, so copy and paste are
            // rebuilt below as commands.
            txtContent.ContextMenu = new ContextMenu();
            MenuItem fieldMenu = new MenuItem();
            fieldMenu.Header = (string)Application.Current.TryFindResource("UMInsertField");
            txtContent.ContextMenu.Items.Add(fieldMenu);
            txtContent.ContextMenu.Items.Add(new Separator());
            txtContent.ContextMenu.Items.Add(new MenuItem()
            {
                Header = (string)Application.Current.TryFindResource("UMCopyTextToClipboard"),
                Command = new DelegateCommand(() =>
                {
                    // The CanExecute delegate already disables this item while nothing is
                    // selected; the length check guards the call itself.
                    string textToCopy = txtContent.SelectedText;
                    if (textToCopy.Length > 0)
                        Clipboard.SetText(textToCopy);
                }, () => txtContent.SelectionLength > 0)
            });
            txtContent.ContextMenu.Items.Add(new MenuItem()
            {
                Header = (string)Application.Current.TryFindResource("UMPasteTextFromClipboard"),
                Command = new DelegateCommand(() =>
                {
                    // Pastes at the caret by rebuilding Text and falls back to appending if the
                    // caret is out of range. The item is enabled only while Clipboard.ContainsText
                    // is true.
                    string textToPaste = Clipboard.GetText();
                    if (textToPaste.Length > 0)
                    {
                        int cursorPosition = txtContent.CaretIndex;
                        if (cursorPosition >= 0 && cursorPosition <= txtContent.Text.Length)
                            txtContent.Text = txtContent.Text.Insert(cursorPosition, textToPaste);
                        else
                            txtContent.Text += textToPaste;
                    }
                }, Clipboard.ContainsText)
            });
            foreach (string field in Fields)
            {
                if (field == "-")
                {
                    fieldMenu.Items.Add(new Separator());
                    continue;
                }
                StackPanel menuContent = new StackPanel { Orientation = Orientation.Horizontal };
                menuContent.Children.Add(new TextBlock { Text = Placeholders.MenuTextTranslate(field), MinWidth = 120 });
                menuContent.Children.Add(new TextBlock { Text = Placeholders.MenuTextDecorate(field), Margin = new Thickness(10, 0, 0, 0) });
                // The lambda captures this local, which is fresh on each loop pass, so every menu
                // item inserts its own field.
                string fieldCopy = string.Copy(field);
                MenuItem fieldItem = new MenuItem
                {
                    Header = menuContent,
                    Command = new DelegateCommand(() =>
                    {
                        // For example, with Text "ab" and the caret at 1, the result is "a" +
                        // Fieldify(field) + "b".
                        int cursorPosition = txtContent.CaretIndex;
                        if (cursorPosition >= 0 && cursorPosition <= txtContent.Text.Length)
                            txtContent.Text = txtContent.Text.Insert(cursorPosition, Placeholders.Fieldify(fieldCopy));
                        else
                            txtContent.Text += Placeholders.Fieldify(fieldCopy);
                    }, App.ViewModel.CommandAlwaysCanExecute)
                };
                fieldMenu.Items.Add(fieldItem);
            }
            string[] styleKeys = Constants.StyleKeysHeadline;
            foreach (string styleKey in styleKeys)
            {
                headlineStylesComboBox.Items.Add(styleKey);
            }
            // Defaults to the second headline style, so StyleKeysHeadline must have at least two
            // entries or this indexing throws.
            headlineStylesComboBox.SelectedItem = styleKeys[1];
            LoadTextBlockDatabase();
        }

        /// <summary>
        /// A null infoEdit leaves the empty defaults set by the parameterless constructor.
        /// </summary>
        public TextInsertWindow(InsertInfoText infoEdit) : this()
        {
            if (infoEdit == null)
            {
                return;
            }
            txtHeadline.Text = infoEdit.Headline;
            txtContent.Text = infoEdit.Content;
            // The checkbox means "hide", so it is the inverse of ShowHeadlinePreview. Setting
            // IsChecked from code does not raise Click, so HidePreviewHeadline is set here as well.
            headlineShowCheckBox.IsChecked = !infoEdit.ShowHeadlinePreview;
            HidePreviewHeadline = !infoEdit.ShowHeadlinePreview;
            headlineStylesComboBox.SelectedItem = infoEdit.HeadlineStyle;
        }

        private void LoadTextBlockDatabase()
        {
            // The items are the block objects themselves, and DisplayMemberPath makes the combo
            // box show their Title.
            foreach (UserInsertedTextBlock tb in TextBlocksVault.ReadFile(Registry.GetActiveTextsVaultFile()))
            {
                textLibraryComboBox.Items.Add(tb);
            }
            textLibraryComboBox.DisplayMemberPath = "Title";
        }

        /// <summary>
        /// Rebuilds the list from the combo box items in their current order and overwrites the
        /// vault file with it.
        /// </summary>
        private void SaveTextBlockToDatabase()
        {
            List<UserInsertedTextBlock> textBlockList = new List<UserInsertedTextBlock>();
            foreach (UserInsertedTextBlock tb in textLibraryComboBox.Items)
            {
                textBlockList.Add(tb);
            }
            TextBlocksVault.WriteIntoFile(Registry.GetActiveTextsVaultFile(), textBlockList);
        }

        /// <summary>
        /// Choosing a block replaces both text boxes with its title and content. A null selection,
        /// for example after the selected block is removed, clears them and disables Delete.
        /// </summary>
        private void textLibraryComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (textLibraryComboBox.SelectedItem != null && textLibraryComboBox.SelectedItem is UserInsertedTextBlock)
            {
                UserInsertedTextBlock currentSelectedTextBlock = (UserInsertedTextBlock)textLibraryComboBox.SelectedItem;
                txtHeadline.Text = currentSelectedTextBlock.Title;
                txtContent.Text = currentSelectedTextBlock.Content;
                deleteTextFromLibraryButton.IsEnabled = true;
            }
            else
            {
                txtHeadline.Text = "";
                txtContent.Text = "";
                deleteTextFromLibraryButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// Exact, case-sensitive title match that returns the first hit, or null when no item has
        /// that title.
        /// </summary>
        private UserInsertedTextBlock SearchTextBlock(string textBlockTitle)
        {
            foreach (Object item in textLibraryComboBox.Items)
            {
                UserInsertedTextBlock textBlock = item as UserInsertedTextBlock;
                if (textBlock.Title == textBlockTitle)
                {
                    return textBlock;
                }
            }
            return null;
        }

        /// <summary>
        /// Adds a block that has only a title; the caller fills Content afterwards.
        /// </summary>
        private UserInsertedTextBlock CreateTextBlock(string textBlockTitle)
        {
            UserInsertedTextBlock textBlock = new UserInsertedTextBlock();
            textBlock.Title = textBlockTitle;
            textLibraryComboBox.Items.Add(textBlock);
            return textBlock;
        }

        /// <summary>
        /// Save requires non-empty content and then a non-empty headline, which doubles as the
        /// block title. An existing title needs confirmation before its content is replaced.
        /// Selecting the block afterwards raises SelectionChanged, which reloads the boxes with the
        /// same values.
        /// </summary>
        private void saveTextToLibraryButton_Click(object sender, RoutedEventArgs e)
        {
            if (ValidateInput())
            {
                if (!ValidateHeadlineInput())
                    return;

                UserInsertedTextBlock textBlock = SearchTextBlock(txtHeadline.Text);
                if( textBlock == null )
                {
                    textBlock = CreateTextBlock(txtHeadline.Text);
                } else if( !OverwriteExistingTextBlock() )
                {
                    return;
                }
                textBlock.Content = txtContent.Text;
                textLibraryComboBox.SelectedItem = textBlock;
            }
        }

        /// <summary>
        /// Deletes by the title currently typed in the headline box, not by the selected item. If
        /// that block was selected, the selection change clears both boxes.
        /// </summary>
        private void deleteTextFromLibraryButton_Click(object sender, RoutedEventArgs e)
        {
            UserInsertedTextBlock textBlock = SearchTextBlock(txtHeadline.Text);
            if(textBlock != null)
            {
                textLibraryComboBox.Items.Remove(textBlock);
            }
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// Insert checks only the content, so an empty headline is accepted here. The style is read
        /// straight from the combo box selection.
        /// </summary>
        private void insertButton_Click(object sender, RoutedEventArgs e)
        {
            if (ValidateInput())
            {
                Headline = txtHeadline.Text;
                TextContent = txtContent.Text;
                HeadlineStyle = (string)headlineStylesComboBox.SelectedItem;
                DialogResult = true;
                Close();
            }
        }

        /// <summary>
        /// A null IsChecked, the indeterminate state, leaves HidePreviewHeadline unchanged.
        /// </summary>
        private void headlineShowCheckBox_Click(object sender, RoutedEventArgs e)
        {
            bool? value = ((CheckBox)sender).IsChecked;
            if (value.Equals(true)) HidePreviewHeadline = true;
            else if (value.Equals(false)) HidePreviewHeadline = false;
        }

        /// <summary>
        /// Runs on every close, Cancel included, so saves and deletes in the library persist
        /// whether or not the text is inserted.
        /// </summary>
        private void window_Closed(object sender, EventArgs e)
        {
            SaveTextBlockToDatabase();
        }

        /// <summary>
        /// Currently this amounts to the content check alone. A false result has already shown the
        /// user a message.
        /// </summary>
        private bool ValidateInput()
        {
            bool valid = true;
            if (valid)
            {
                valid = ValidateTextContentInput();
            }
            return valid;
        }

        private bool ValidateTextContentInput()
        {
            bool valid = !string.IsNullOrEmpty(txtContent.Text);
            if (!valid)
            {
                MessageBox.Show((string)Application.Current.TryFindResource("UMTextEmpty"));
            }
            return valid;
        }

        private bool ValidateHeadlineInput()
        {
            bool valid = !string.IsNullOrEmpty(txtHeadline.Text);
            if (!valid)
            {
                MessageBox.Show((string)Application.Current.TryFindResource("UMTitleEmpty"));
            }
            return valid;
        }

        /// <summary>
        /// Shows a modal yes/no box with localized texts. It returns true only when Yes was chosen,
        /// so any other way of closing counts as No.
        /// </summary>
        private bool OverwriteExistingTextBlock()
        {
            string text = (string)Application.Current.TryFindResource("UMReplaceTextInLibrary");
            string caption = (string)Application.Current.TryFindResource("UMReplaceTextInLibraryTitle");
            string yesButtonTitle = (string)Application.Current.TryFindResource("UMReplaceTextInLibraryYes");
            string noButtonTitle = (string)Application.Current.TryFindResource("UMReplaceTextInLibraryNo");
            YesNoMessageBox overwriteDialog = new YesNoMessageBox(text, caption, yesButtonTitle, noButtonTitle);
            overwriteDialog.ShowDialog();
            return overwriteDialog.Result == YesNoMessageBox.ResultOption.Yes;
        }
    }
}
