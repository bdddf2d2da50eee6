using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SolreVex.Report.Utils;

namespace SolreVex.Report.ViewModel
{
    /// <summary>
    /// Data of one ribbon or toolbar control, handed to the control as DataContext. A text whose
    /// ...IsKey flag is set holds a resource key: its getter returns the text of the current
    /// language dictionary (the key itself when the dictionary lacks it), so the flag and the key
    /// may be set in any order and a language switch only has to call OnStringResourcesChanged.
    /// </summary>
    public class ControlData : INotifyPropertyChanged
    {
        private string label;
        private bool labelIsKey;
        private Uri largeImage;
        private Uri smallImage;
        private ImageSource largeImageSource;
        private ImageSource smallImageSource;
        private string toolTipTitle;
        private bool toolTipTitleIsKey;
        private string toolTipDescription;
        private bool toolTipDescriptionIsKey;
        private string toolTipFooterDescription;
        private string keyTip;
        private bool keyTipIsKey;
        private ICommand command;
        private bool isEnabled = true;
        private ShortcutKey shortcutKey;

        public string Label
        {
            get { return Resolve(label, labelIsKey); }
            set { label = value; OnPropertyChanged(nameof(Label)); }
        }

        public bool LabelIsKey
        {
            get { return labelIsKey; }
            set { labelIsKey = value; OnPropertyChanged(nameof(Label)); }
        }

        /// <summary>
        /// Relative resource URI of this assembly, e.g. /RTreport;component/Images/x.png.
        /// </summary>
        public Uri LargeImage
        {
            get { return largeImage; }
            set
            {
                largeImage = value;
                largeImageSource = null;
                OnPropertyChanged(nameof(LargeImage));
                OnPropertyChanged(nameof(LargeImageSource));
            }
        }

        public Uri SmallImage
        {
            get { return smallImage; }
            set
            {
                smallImage = value;
                smallImageSource = null;
                OnPropertyChanged(nameof(SmallImage));
                OnPropertyChanged(nameof(SmallImageSource));
            }
        }

        /// <summary>
        /// The image set here (e.g. a rendered bitmap), or else the bitmap of LargeImage.
        /// </summary>
        public ImageSource LargeImageSource
        {
            get
            {
                if (largeImageSource == null && largeImage != null)
                {
                    largeImageSource = CreateImageSource(largeImage);
                }
                return largeImageSource;
            }
            set { largeImageSource = value; OnPropertyChanged(nameof(LargeImageSource)); }
        }

        public ImageSource SmallImageSource
        {
            get
            {
                if (smallImageSource == null && smallImage != null)
                {
                    smallImageSource = CreateImageSource(smallImage);
                }
                return smallImageSource;
            }
        }

        public string ToolTipTitle
        {
            get { return Resolve(toolTipTitle, toolTipTitleIsKey); }
            set { toolTipTitle = value; OnPropertyChanged(nameof(ToolTipTitle)); }
        }

        public bool ToolTipTitleIsKey
        {
            get { return toolTipTitleIsKey; }
            set { toolTipTitleIsKey = value; OnPropertyChanged(nameof(ToolTipTitle)); }
        }

        public string ToolTipDescription
        {
            get { return Resolve(toolTipDescription, toolTipDescriptionIsKey); }
            set { toolTipDescription = value; OnPropertyChanged(nameof(ToolTipDescription)); }
        }

        public bool ToolTipDescriptionIsKey
        {
            get { return toolTipDescriptionIsKey; }
            set { toolTipDescriptionIsKey = value; OnPropertyChanged(nameof(ToolTipDescription)); }
        }

        /// <summary>
        /// Unless set (an empty string included), the footer shows the shortcut key, e.g.
        /// "Ctrl+P".
        /// </summary>
        public string ToolTipFooterDescription
        {
            get
            {
                if (toolTipFooterDescription == null && shortcutKey != null)
                {
                    return shortcutKey.ToString();
                }
                return toolTipFooterDescription;
            }
            set { toolTipFooterDescription = value; OnPropertyChanged(nameof(ToolTipFooterDescription)); }
        }

        public string KeyTip
        {
            get { return Resolve(keyTip, keyTipIsKey); }
            set { keyTip = value; OnPropertyChanged(nameof(KeyTip)); }
        }

        public bool KeyTipIsKey
        {
            get { return keyTipIsKey; }
            set { keyTipIsKey = value; OnPropertyChanged(nameof(KeyTip)); }
        }

        public ICommand Command
        {
            get { return command; }
            set { command = value; OnPropertyChanged(nameof(Command)); }
        }

        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    OnPropertyChanged(nameof(IsEnabled));
                }
            }
        }

        /// <summary>
        /// Key binding added to the ribbon window for this control's command (InitKeyBindings).
        /// </summary>
        public ShortcutKey ShortcutKey
        {
            get { return shortcutKey; }
            set
            {
                shortcutKey = value;
                OnPropertyChanged(nameof(ShortcutKey));
                OnPropertyChanged(nameof(ToolTipFooterDescription));
            }
        }

        /// <summary>
        /// Called after the language dictionaries were exchanged: every bound text is read again.
        /// </summary>
        internal virtual void OnStringResourcesChanged()
        {
            OnPropertyChanged(string.Empty);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private static string Resolve(string value, bool isKey)
        {
            if (!isKey || value == null)
            {
                return value;
            }
            return Application.Current?.TryFindResource(value) as string ?? value;
        }

        private static ImageSource CreateImageSource(Uri uri)
        {
            return new BitmapImage(AssemblyUri.AbsolutifyRelativeUri(uri));
        }
    }

    /// <summary>
    /// Data of a button (ribbon button, outline toolbar button, drop-down part of a split button).
    /// </summary>
    public class ButtonData : ControlData
    {
    }

    /// <summary>
    /// Data of a menu item. A menu item that opens a drop-down has its own tooltip there.
    /// </summary>
    public class MenuItemData : ControlData
    {
        private readonly ButtonData dropDownButtonData = new ButtonData();

        /// <summary>
        /// Created with the item, so object initialisers can fill it ("DropDownButtonData = { ... }").
        /// </summary>
        public ButtonData DropDownButtonData
        {
            get { return dropDownButtonData; }
        }

        internal override void OnStringResourcesChanged()
        {
            base.OnStringResourcesChanged();
            dropDownButtonData.OnStringResourcesChanged();
        }
    }

    /// <summary>
    /// Data of a split button: the command of the main part plus the data of the drop-down part.
    /// </summary>
    public class SplitButtonData : MenuItemData
    {
    }

    /// <summary>
    /// Data of a ribbon text box. Text is written back from the box when it loses the keyboard
    /// focus (Ui.AttachedProperties.LostKeyboardFocus) or through a two-way binding.
    /// </summary>
    public class TextBoxData : ControlData
    {
        private string text;
        private bool isReadOnly;

        public string Text
        {
            get { return text; }
            set
            {
                if (text != value)
                {
                    text = value;
                    OnPropertyChanged(nameof(Text));
                }
            }
        }

        /// <summary>
        /// Set for boxes that only display a value.
        /// </summary>
        public bool IsReadOnly
        {
            get { return isReadOnly; }
            set { isReadOnly = value; OnPropertyChanged(nameof(IsReadOnly)); }
        }
    }

    /// <summary>
    /// Data of a ribbon gallery: its categories and the selected item. The gallery runs Command
    /// after the user selected an item, so the command reads SelectedItem.
    /// </summary>
    public class GalleryData<T> : ControlData
    {
        private readonly ObservableCollection<GalleryCategoryData<T>> categoryDataCollection =
            new ObservableCollection<GalleryCategoryData<T>>();
        private T selectedItem;

        public ObservableCollection<GalleryCategoryData<T>> CategoryDataCollection
        {
            get { return categoryDataCollection; }
        }

        public T SelectedItem
        {
            get { return selectedItem; }
            set
            {
                if (!EqualityComparer<T>.Default.Equals(selectedItem, value))
                {
                    selectedItem = value;
                    OnPropertyChanged(nameof(SelectedItem));
                }
            }
        }
    }

    /// <summary>
    /// One category of a ribbon gallery.
    /// </summary>
    public class GalleryCategoryData<T>
    {
        private readonly ObservableCollection<T> galleryItemDataCollection = new ObservableCollection<T>();

        public ObservableCollection<T> GalleryItemDataCollection
        {
            get { return galleryItemDataCollection; }
        }
    }

    /// <summary>
    /// Data of the ribbon itself; the view model creates it, nothing reads a member yet.
    /// </summary>
    public class RibbonData
    {
    }
}
