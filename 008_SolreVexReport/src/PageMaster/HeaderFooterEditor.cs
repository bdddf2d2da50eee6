namespace SolreVex.Report.PageMaster
{
  using SolreVex.Report.Ui;
  using SolreVex.Report.Utils;
  using SolreVex.Report.WeakEvents;
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;
  using System.Text;
  using System.Text.RegularExpressions;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Input;
  using System.Windows.Markup;
  using System.Windows.Media;
  using System.Windows.Media.Animation;
  using System.Windows.Media.Imaging;
  using System.Windows.Shapes;
  using System.Windows.Threading;
  using System.Xml.Linq;
  using Color = System.Windows.Media.Color;



  public partial class HeaderFooterEditor : BaseWindow
  {
    /// <summary>
    /// Name of the shared edit box; GetOutputString skips placeholder handling for any TextBox
    /// whose name contains "Move", which this name does.
    /// </summary>
    private static readonly string moveTextBoxName = "MoveTextBox";

    /// <summary>
    /// Logical name of the main grid; SetGridString finds the old grid by this name to remove it
    /// from the canvas and gives the parsed replacement the same name.
    /// </summary>
    public static readonly string grdMainName = "grdMain";

    /// <summary>
    /// Rows used by Window_Loaded when strDefault cannot be loaded by SetGridString.
    /// </summary>
    private const int DefaultRow = 3;

    /// <summary>
    /// Columns used by the same fallback, giving a 3 x 3 starting table.
    /// </summary>
    private const int DefaultColumn = 3;

    /// <summary>
    /// MinHeight given to every row definition created by CreateTable and AddRow, so a row can't be
    /// dragged below this height.
    /// </summary>
    private const int BlockMinHeight = 6;

    /// <summary>
    /// MinWidth given to every column definition created by CreateTable and AddColumn.
    /// </summary>
    private const int BlockMinWidth = 6;

    /// <summary>
    /// Z-index levels: cells (text and images) lie lowest at 0, splitters above them at 2, the edit
    /// box at 3 over both, and the selection rectangle at 4 on top.
    /// </summary>
    private const int LevelTextImage = 0;

    private const int LevelSplitter = 2;

    private const int LevelTextBoxEdit = 3;

    /// <summary>
    /// Applied to the grid itself inside headerMainCanvas, where its only sibling drawn above it is
    /// the selection rectangle at LevelSelect.
    /// </summary>
    private const int LevelGrid = 3;

    private const int LevelSelect = 4;

    /// <summary>
    /// Thickness of new inner splitters; border splitters are created 2.0 thick in CreateBorder
    /// instead.
    /// </summary>
    private const double defaultSplitterThickness = 1.0;

    /// <summary>
    /// Lower bound of the splitter thickness combo and of typed values in splitterWidth_KeyUp.
    /// </summary>
    private const double minSplitterThickness = 1.0;

    /// <summary>
    /// Upper bound; InitSplitterThicknesses fills the combo with 1 through 5 from these two limits.
    /// </summary>
    private const double maxSplitterThickness = 5.0;

    /// <summary>
    /// Font family shown in the toolbar after InitFonts and after every SetToolbarDefault.
    /// </summary>
    private const string defaultFontFamily = "Arial";

    private const double defaultFontSize = 11.0;

    /// <summary>
    /// Background of an unselected splitter; Cancel, SetGridDefault and the show/hide handlers put
    /// splitters back to this brush.
    /// </summary>
    private SolidColorBrush brushDefaultSplitter;

    private SolidColorBrush brushHoverSplitter;

    private SolidColorBrush brushSelectedSplitter;

    /// <summary>
    /// Hidden splitters keep Visibility Visible and get this fully transparent brush as
    /// OpacityMask, so they still take hover and clicks; a null mask means shown.
    /// </summary>
    private SolidColorBrush brushHiddenSplitter;

    /// <summary>
    /// Mask for a hidden splitter under the mouse; alpha 204 of 255 lets it show at about 80
    /// percent so the user can find it.
    /// </summary>
    private SolidColorBrush brushHoverHiddenSplitter;

    /// <summary>
    /// Mask for a hidden splitter that is selected, alpha 136 of 255, about 53 percent; the three
    /// hidden masks are told apart by reference, so these instances must not be replaced while
    /// splitters use them.
    /// </summary>
    private SolidColorBrush brushSelectedHiddenSplitter;

    private SolidColorBrush brushMoveTextBoxDefaultBorder;

    private SolidColorBrush brushDefaultTextColor;

    private SolidColorBrush brushTextBoxBackgroundNormal;

    /// <summary>
    /// Colour handed to SetRegionSelection for drawing the selection; set in InitBrushes together
    /// with the fill brush.
    /// </summary>
    private Color selectionColor;

    private LinearGradientBrush brushTextBoxSelectFill;

    private SolidColorBrush brushTextBoxSelectEdge;

    private LinearGradientBrush brushToolbarBackground;

    /// <summary>
    /// Row of the cell the edit box was placed on; moveTextBox_IsVisibleChanged writes the edited
    /// text back to the cell at iWorkingRow and iWorkingColumn.
    /// </summary>
    private int iWorkingRow;

    private int iWorkingColumn;

    /// <summary>
    /// Anchor cell of a drag selection, -1 when nothing is selected; a press on a cell sets it and
    /// leaves iEndRow and iEndColumn at -1 until the mouse moves with the button held.
    /// </summary>
    private int iStartRow = -1;

    private int iStartColumn = -1;

    /// <summary>
    /// End cell of the drag; while it stays -1 the hover handlers may show a single-cell highlight,
    /// and timerContentMenu_tick disables merge and split.
    /// </summary>
    private int iEndRow = -1;

    private int iEndColumn = -1;

    /// <summary>
    /// Items of the splitter thickness combo and, through CollectionChanged, of the splitter
    /// thickness context menu.
    /// </summary>
    private SplitterThicknesses splitterThicknesses;

    /// <summary>
    /// Every button listener added to a weak event manager, paired with the element it listens on,
    /// so OnClosed can remove each one from the right manager.
    /// </summary>
    private HashSet<KeyValuePair<UIElement, Listener<MouseButtonEventArgs>>>
      mouseButtonWeakEvnetSet = new ();

    /// <summary>
    /// Same bookkeeping for MouseEnter, MouseLeave and preview mouse-move listeners.
    /// </summary>
    private HashSet<KeyValuePair<UIElement, Listener<MouseEventArgs>>>
      mouseWeakEvnetSet = new ();

    /// <summary>
    /// Created over grdMain in InitHeaderFooterSetting; cleared by SetGridDefault, so resetting or
    /// reloading the grid drops all undo history.
    /// </summary>
    private PageMasterUndoRedoStack undoRedoStack;

    /// <summary>
    /// Splitters chosen by clicking, Ctrl+click adding more; thickness and show/hide commands act
    /// on this list, and a non-empty list blocks drag selection of cells.
    /// </summary>
    private List<GridSplitter> selectedSplitters;

    private List<UIElement> selectedElements;

    /// <summary>
    /// The one editable TextBox; grid cells are read-only and edits happen in this box laid over
    /// the cell, added to grdMain lazily on first use.
    /// </summary>
    private TextBox moveTextBox;

    private Grid grdMain;

    /// <summary>
    /// Drawn on headerMainCanvas above the grid rather than inside it, so it can cover several
    /// cells regardless of the grid's children.
    /// </summary>
    private Rectangle selectionRect;

    /// <summary>
    /// One digit, optionally followed by "." or "." and one digit: "3", "3." and "2.5" match, "10"
    /// and "2.55" do not.
    /// </summary>
    private readonly string PatternSplitterWidth = @"^(\d{1})(\.|\.\d)?$";

    /// <summary>
    /// One or two digits with the same optional single decimal: "9", "72" and "10.5" match, "100"
    /// does not.
    /// </summary>
    private readonly string PatternFontSize = @"^(\d{2}|\d{1})(\.|\.\d)?$";

    /// <summary>
    /// File dialog filter for images, built in Window_Loaded because its combined entry uses a
    /// localised resource title.
    /// </summary>
    private string ImageFilterString = "";

    private HeaderFooterType headerFooterType;

    /// <summary>
    /// Serialized header/footer content passed in by the caller and loaded by SetGridString in
    /// Window_Loaded.
    /// </summary>
    private string strDefault;

    /// <summary>
    /// Page master file path; ResourceHelper.GetResourcePath uses it to place and find copied image
    /// files.
    /// </summary>
    private string currentPageMasterFilePath;

    /// <summary>
    /// Page margins, applied as the grid's Margin by CreateTable and SetGridString and added to the
    /// canvas size in Window_Loaded.
    /// </summary>
    private Thickness margins;

    private double dPageWidth;

    private double dPageHeight;

    /// <summary>
    /// Border splitters of the current grid, set by CreateBorder or, after loading, by
    /// SetGridString from their fixed names; left and top are passed to SetRegionSelection.
    /// </summary>
    private GridSplitter gsLeftBorder;

    private GridSplitter gsTopBorder;

    private GridSplitter gsRightBorder;

    private GridSplitter gsBottomBorder;

    private HeaderFooterEditorMenus contextMenus;

    private DispatcherTimer timerUndoRedo;

    /// <summary>
    /// Snapshot taken by AddText when an image cell is turned into text; SetTextAtPosition records
    /// it instead of a fresh snapshot, so one undo brings the image back.
    /// </summary>
    private UndoRedoParam undoRedoParam;

    /// <summary>
    /// Splitter width text saved by splitterWidth_PreviewKeyDown, restored when the typed text
    /// fails PatternSplitterWidth.
    /// </summary>
    private string beforeSplitterThickness = defaultSplitterThickness.ToString();

    /// <summary>
    /// Font size text saved by fontSizeComboBox_PreviewKeyDown, restored when the typed text fails
    /// PatternFontSize.
    /// </summary>
    private string beforeFontSize = defaultFontSize.ToString();

    /// <summary>
    /// True between AddText turning an image into a text box and the following write-back in
    /// SetTextAtPosition, which then uses undoRedoParam.
    /// </summary>
    private bool bTextBeforeIsImage;

    /// <summary>
    /// Selects between the 80 ms colour animations and plain brush swaps in the splitter hover
    /// handlers; also passed to SetRegionSelection.
    /// </summary>
    private bool isAnimated = true;

    /// <summary>
    /// Stores the inputs only; the grid, brushes, editor and listeners are built later in
    /// Window_Loaded through InitHeaderFooterSetting.
    /// </summary>
    public HeaderFooterEditor(HeaderFooterType type, string strdefault, string strcurrentPath, double dWidth, double dHeight, Thickness margins)
    {
      InitializeComponent();

      this.headerFooterType = type;
      this.strDefault = strdefault;
      // Title is the header or footer type name followed by the localised "PMHFSetting" resource
      // text.
      this.Title = string.Format(
        "{0} {1}",
        HeaderFooterHelpers.GetTitleName(this.headerFooterType),
        Application.Current.TryFindResource("PMHFSetting") as string);

      this.currentPageMasterFilePath = strcurrentPath;
      this.dPageWidth = dWidth;
      this.dPageHeight = dHeight;
      this.margins = new Thickness(margins.Left, margins.Top, margins.Right, margins.Bottom);
      // Menus get a back-reference to this window so their items can call the public handlers
      // below.
      this.contextMenus = new HeaderFooterEditorMenus(this);
    }

    // prepare the window
    private void InitHeaderFooterSetting()
    {
      // Builds the editor state in a fixed order: brushes before InitMainGrid and
      // InitSelectionRectangle, which use them; the grid before the undo stack, which is bound to
      // it; the edit box before InitFonts and the toolbar defaults, whose change handlers write to
      // moveTextBox. Each part is created only when its field is null, so the method can run again
      // after DisposeHeaderFooterSetting.
      string titlename = HeaderFooterHelpers.GetTitleName(this.headerFooterType);

      this.InitSplitterThicknesses();
      this.InitBrushes();

      this.bTextBeforeIsImage = false;
      this.InitMainGrid(titlename);

      // Window-level listeners: a left press that reaches the window clears the selection, and
      // mouse moves with the button held extend a drag selection.
      var downListener = new
        Listener<MouseButtonEventArgs>(
            this.HeaderFootSettingDialog_MouseLeftButtonDown);
      var moveListener = new
        Listener<MouseEventArgs>(
            this.HeaderFootSettingDialog_PreviewMouseMove);

      // Each pair is recorded so OnClosed can detach it from its manager.
      _ = this.mouseButtonWeakEvnetSet.Add(
        new (this, downListener));
      _ = this.mouseWeakEvnetSet.Add(
        new (this, moveListener));
      LButtonDownManager.AddListener(
        this,
        downListener);
      PreMouseMoveManager.AddListener(
        this,
        moveListener);

      // Must follow InitMainGrid, which clears the canvas children and would otherwise remove the
      // rectangle.
      this.InitSelectionRectangle();

      //start undo redo stack
      if(this.undoRedoStack == null)
      {
        this.undoRedoStack = new PageMasterUndoRedoStack(
          this.grdMain);
      }

      //create selected splitter list
      if(this.selectedSplitters == null)
      {
        this.selectedSplitters = [];
      }

      if(this.selectedElements == null)
      {
        this.selectedElements = [];
      }

      //create a timer to update undo redo
      if(this.timerUndoRedo == null)
      {
        // The tick handler keeps the undo and redo menus in step with the stack and with whether
        // the editor is open.
        this.timerUndoRedo = new DispatcherTimer
        {
          Interval = new TimeSpan(100)
        };
        this.timerUndoRedo.Tick +=
          new EventHandler(this.timerUnredo_Tick);
      }

      // Menus are set before CreateMoveTextBox, which reads contextMenus.TextBoxMenu for the
      // editor.
      this.contextMenus.SetMenus();
      this.CreateMoveTextBox();
      this.InitFonts();

      this.timerUndoRedo.Start();

      // Raising Checked here runs the alignment handlers on the already created editor, matching
      // the left aligned, vertically centred cells made by CreateTextBox.
      this.textAlignLeftButton.IsChecked = true;
      this.textAlignMiddleButton.IsChecked = true;

      App.CollectGarbage();
    }


    //init the value in splitter combo-box
    private void InitSplitterThicknesses()
    {
      // Runs only once per lifetime of the collection; DisposeHeaderFooterSetting sets it back to
      // null so a later call refills the combo.
      if(this.splitterThicknesses == null)
      {
        this.cmbxSplitterWidth.Items.Clear();

        // Seeded with the default thickness so it is first in the list.
        this.splitterThicknesses = new SplitterThicknesses
        {
          new SplitterThickness(defaultSplitterThickness)
        };

        // With the limits 1 and 5 the loop visits 1, 2, 3, 4 and 5 (6 fails t < 5.5); 1 is already
        // present and skipped, giving items 1 to 5.
        for(var t = minSplitterThickness;
            t < (maxSplitterThickness + 0.5);
            t++)
        {
          if(!this.splitterThicknesses.Any(st => st.Thickness == t))
          {
            this.splitterThicknesses.Add(new SplitterThickness(t));
          }
        }

        this.cmbxSplitterWidth.DataContext = this.splitterThicknesses;

        // Keeps the splitter thickness context menu in step with the combo items whenever the
        // collection changes.
        this.splitterThicknesses.CollectionChanged += (s, e) =>
        {
          this.contextMenus?.PopulateSplitterThicknessesMenu(s);
        };
      }
    }

    /// <summary>
    /// Returns the live collection, or null after DisposeHeaderFooterSetting.
    /// </summary>
    public SplitterThicknesses GetSplitterThicknesses()
    {
      return this.splitterThicknesses;
    }


    /// <summary>
    /// Creates each brush once; splitter state tests compare brushes by reference, so these
    /// instances stay fixed for the editor's lifetime.
    /// </summary>
    private void InitBrushes()
    {
      if(this.brushDefaultSplitter == null)
      {
        this.brushDefaultSplitter = new SolidColorBrush(Colors.Black);
      }

      if(this.brushSelectedSplitter == null)
      {
        this.brushSelectedSplitter = new SolidColorBrush(Colors.Orange);
      }

      if(this.brushHoverSplitter == null)
      {
        // Opaque colour given as bytes 0x33, 0x99, 0xff; used as the hover background and as the
        // animation target in splitter_MouseEnter.
        var hoverColor = Color.FromArgb(
          (byte)255,
          (byte)(0x33),
          (byte)(0x99),
          (byte)(0xff));

        this.brushHoverSplitter = new SolidColorBrush(hoverColor);
      }

      if(this.brushHiddenSplitter == null)
      {
        // Alpha 0 with white: as an OpacityMask this makes the splitter fully transparent while it
        // stays hit-testable.
        this.brushHiddenSplitter = new SolidColorBrush(
          Color.FromArgb(0, 255, 255, 255));
      }

      if(this.brushHoverHiddenSplitter == null)
      {
        this.brushHoverHiddenSplitter = new SolidColorBrush(
          Color.FromArgb(204, 255, 255, 255));
      }

      if(this.brushSelectedHiddenSplitter == null)
      {
        this.brushSelectedHiddenSplitter = new SolidColorBrush(
          Color.FromArgb(136, 255, 255, 255));
      }

      if(this.brushMoveTextBoxDefaultBorder == null)
      {
        this.brushMoveTextBoxDefaultBorder = Brushes.Orange;
      }

      if(this.brushDefaultTextColor == null)
      {
        this.brushDefaultTextColor = Brushes.Black;
      }

      if(this.brushTextBoxBackgroundNormal == null)
      {
        this.brushTextBoxBackgroundNormal = Brushes.White;
      }

      // selectionColor is assigned only inside this block, so it is initialised together with the
      // selection fill.
      if(this.brushTextBoxSelectFill == null)
      {
        this.selectionColor = Color.FromArgb(
          (byte)255,
          (byte)60,
          (byte)127,
          (byte)177);

        var pink = Color.FromArgb(
          (byte)(0xff),
          (byte)(0xe8),
          (byte)(0xf5),
          (byte)(0xfd));
        var blue = Color.FromArgb(
          (byte)(0xff),
          (byte)(0xaa),
          (byte)(0xdb),
          (byte)(0xf6));

        // A 90 degree gradient runs from the first colour at the top to the second at the bottom.
        this.brushTextBoxSelectFill = new LinearGradientBrush(
          pink,
          blue,
          90);
      }

      if(this.brushTextBoxSelectEdge == null)
      {
        this.brushTextBoxSelectEdge = new SolidColorBrush(
          Color.FromArgb(
            (byte)255,
            (byte)60,
            (byte)127,
            (byte)177));
      }

      if(this.brushToolbarBackground == null)
      {
        var yellow = Color.FromArgb(
          (byte)255,
          (byte)255,
          (byte)250,
          (byte)250);
        var brown = Color.FromArgb(
          (byte)255,
          (byte)211,
          (byte)210,
          (byte)190);

        this.brushToolbarBackground = new LinearGradientBrush(
          yellow,
          brown,
          90);

        // The toolbar background is set only when the brush is first made;
        // DisposeHeaderFooterSetting clears it again.
        this.headerGridToolbar.Background = this.brushToolbarBackground;
      }
    }

    /// <summary>
    /// Creates the grid as the single child of headerMainCanvas, with the page height but no width;
    /// CreateTable or SetGridString sets width, margin and content later.
    /// </summary>
    private void InitMainGrid(string titleName)
    {
      if(this.grdMain == null)
      {
        this.grdMain = new Grid
        {
          HorizontalAlignment = HorizontalAlignment.Stretch,
          VerticalAlignment = VerticalAlignment.Top,
          Height = this.dPageHeight,
          Name = grdMainName,
          Background = this.brushTextBoxBackgroundNormal,
        };

        this.headerfootername.Header = titleName;

        // Clearing the canvas here is why the selection rectangle is added only afterwards.
        this.headerMainCanvas.Children.Clear();
        this.headerMainCanvas.Children.Add(
          this.grdMain);
        Panel.SetZIndex(
          this.grdMain,
          LevelGrid);
      }
    }


    /// <summary>
    /// The rectangle starts hidden with no size; SetRegionSelection positions and shows it later.
    /// </summary>
    private void InitSelectionRectangle()
    {
      if(this.selectionRect == null)
      {
        this.selectionRect = new Rectangle
        {
          Fill = this.brushTextBoxSelectFill,
          Stroke = this.brushTextBoxSelectEdge,
          StrokeThickness = 1.0,
          Width = 0.0,
          Height = 0.0,
          Opacity = 0.7,
          IsHitTestVisible = false,
          Visibility = Visibility.Hidden
        };

        this.headerMainCanvas.Children.Add(
          this.selectionRect);
        Panel.SetZIndex(
          this.selectionRect,
          LevelSelect);
      }
    }


    /// <summary>
    /// Fills the font family combo from the installed fonts in name order, each item drawn in its
    /// own font, and the size combo from the helper's size list.
    /// </summary>
    private void InitFonts()
    {
      foreach(var fontFamily in Fonts.SystemFontFamilies.OrderBy(f => f.Source))
      {
        var comboItem = new ComboBoxItem
        {
          FontFamily = fontFamily,
          Content = fontFamily.Source,
          Height = 23
        };

        _ = this.fontFamilyComboBox.Items.Add(comboItem);
      }

      // Setting Text selects the matching item, which raises fontFamilyComboBox_SelectionChanged
      // and applies the family to the editor.
      this.fontFamilyComboBox.Text = defaultFontFamily;

      foreach(var i in HeaderFooterEditorHelper.asortedFontSizes)
      {
        _ = this.fontSizeComboBox.Items.Add(i);
      }

      this.fontSizeComboBox.Text = defaultFontSize.ToString();
    }


    // release handlers
    public void DisposeHeaderFooterSetting()
    {
      // Drops the editor's objects so InitHeaderFooterSetting can build them again; the weak event
      // listeners are not touched here and are detached in OnClosed.
      if(this.splitterThicknesses != null)
      {
        this.splitterThicknesses.Clear();
        this.splitterThicknesses = null;
        this.cmbxSplitterWidth.DataContext = null;
      }

      if(this.brushDefaultSplitter != null)
      {
        this.brushDefaultSplitter = null;
      }

      if(this.brushSelectedSplitter != null)
      {
        this.brushSelectedSplitter = null;
      }

      if(this.brushHiddenSplitter != null)
      {
        this.brushHiddenSplitter = null;
      }

      if(this.brushHoverHiddenSplitter != null)
      {
        this.brushHoverHiddenSplitter = null;
      }

      if(this.brushSelectedHiddenSplitter != null)
      {
        this.brushSelectedHiddenSplitter = null;
      }

      if(this.brushMoveTextBoxDefaultBorder != null)
      {
        this.brushMoveTextBoxDefaultBorder = null;
      }

      if(this.brushDefaultTextColor != null)
      {
        this.brushDefaultTextColor = null;
      }

      if(this.brushTextBoxBackgroundNormal != null)
      {
        this.brushTextBoxBackgroundNormal = null;
      }

      if(this.brushTextBoxSelectFill != null)
      {
        this.brushTextBoxSelectFill = null;
      }

      if(this.brushTextBoxSelectEdge != null)
      {
        this.brushTextBoxSelectEdge = null;
      }

      if(this.brushToolbarBackground != null)
      {
        this.brushToolbarBackground = null;
        this.headerGridToolbar.Background = this.brushToolbarBackground;
      }

      this.bTextBeforeIsImage = false;

      // Removing the canvas children detaches both the grid and the selection rectangle before
      // their fields are cleared.
      this.headerMainCanvas.Children.Clear();

      if(this.grdMain != null)
      {
        this.grdMain = null;
      }

      if(this.selectionRect != null)
      {
        this.selectionRect = null;
      }

      // release undo redo stack
      if(this.undoRedoStack != null)
      {
        // The stack is emptied before the reference is dropped.
        this.undoRedoStack.ResetStack();
        this.undoRedoStack = null;
      }

      //release selected splitter list
      if(this.selectedSplitters != null)
      {
        this.selectedSplitters.Clear();
        this.selectedSplitters = null;
      }

      if(this.selectedElements != null)
      {
        this.selectedElements.Clear();
        this.selectedElements = null;
      }

      if(this.timerUndoRedo != null)
      {
        // Stopped so no further ticks reach timerUnredo_Tick, which would read the now null stack.
        this.timerUndoRedo.Stop();
        this.timerUndoRedo = null;
      }

      if(this.moveTextBox != null)
      {
        this.moveTextBox.Clear();
        this.moveTextBox = null;
      }

      this.fontFamilyComboBox.Items.Clear();
      this.fontSizeComboBox.Items.Clear();
    }

    //mouse handlers
    private void HeaderFootSettingDialog_PreviewMouseMove(object sender, MouseEventArgs e)
    {
      // Extends a drag selection only while the left button is held; nothing happens while the
      // editor is open or while splitters are selected, so dragging a splitter does not also
      // select cells.
      if(e.LeftButton == MouseButtonState.Pressed)
      {
        if(this.MoveTextBoxIsVisible())
        {
          return;
        }

        //ignore changing rectangle size when selecting splitters
        if(this.selectedSplitters.Count != 0)
        {
          return;
        }

        // The cell under the mouse is found by walking up the logical tree from the event source
        // to the first TextBox or Image that is not the editor; moves over splitters or empty
        // space leave the selection as it is.
        UIElement parent = null;

        //found parent
        if(this.FindTextBoxOnLogicalTree((DependencyObject)e.Source,
          ref parent))
        {
          //last row and column
          this.iEndRow = Grid.GetRow(parent);
          this.iEndColumn = Grid.GetColumn(parent);

          // Classifies the drag direction from anchor to end. Example: anchor (row 0, column 2),
          // end (row 1, column 0): SE fails because 2 <= 0 and 2 < 0 are false, then NE holds
          // since 0 < 1 and 2 >= 0.
          var SE = false;
          var NE = false;
          var NW = false;
          var SW = false;

          //SE
          if(((this.iStartRow <= this.iEndRow) &&
            (this.iStartColumn <= this.iEndColumn)) ||
            ((this.iStartColumn < this.iEndColumn) &&
            (this.iStartRow <= this.iEndRow)))
          {
            SE = true;
          }
          else if(((this.iStartRow < this.iEndRow) &&
            (this.iStartColumn >= this.iEndColumn)) ||
            ((this.iStartColumn > this.iEndColumn) &&
            (this.iStartRow <= this.iEndRow)))
          {
            //NE
            NE = true;
          }
          else if(((this.iStartRow > this.iEndRow) &&
                   (this.iStartColumn <= this.iEndColumn)) ||
                  ((this.iStartColumn < this.iEndColumn) &&
                   (this.iStartRow >= this.iEndRow)))
          {
            //SW
            SW = true;
          }
          else if(((this.iStartRow > this.iEndRow) &&
            (this.iStartColumn >= this.iEndColumn)) ||
            ((this.iStartColumn > this.iEndColumn) &&
            (this.iStartRow >= this.iEndRow)))
          {
            //NW
            NW = true;
          }

          // Directions are worked out even without an anchor, but the selection is drawn only once
          // all four corners are set; a drag that did not start with a press on a cell keeps
          // iStartRow at -1.
          if((this.iStartRow != -1) &&
            (this.iStartColumn != -1) &&
            (this.iEndRow != -1) &&
            (this.iEndColumn != -1))
          {
            // Spans of 1.0 are passed in the slots where the hover handlers pass the cell's own
            // spans.
            var iRowSpan = 1.0;
            var iColSpan = 1.0;
            //selection part
            if(SE)
            {
              // For SE the corners are passed in natural order; the helper's outputs then replace
              // the stored corners, so later merges and splits use the adjusted bounds.
              int S_Row = this.iStartRow;
              int E_Row = this.iEndRow;
              int S_Col = this.iStartColumn;
              int E_Col = this.iEndColumn;
              HeaderFooterEditorHelper.GetNewStartEnd(this.grdMain,
                                                      this.moveTextBox,
                                                      this.iStartRow,
                                                      this.iEndRow,
                                                      this.iStartColumn,
                                                      this.iEndColumn,
                                                      out S_Row,
                                                      out E_Row,
                                                      out S_Col,
                                                      out E_Col);
              iStartRow = S_Row;
              iEndRow = E_Row;
              iStartColumn = S_Col;
              iEndColumn = E_Col;

              HeaderFooterEditorHelper.SetRegionSelection(this.grdMain,
                                                          this.selectionRect,
                                                          this.iStartRow,
                                                          this.iEndRow,
                                                          this.iStartColumn,
                                                          this.iEndColumn,
                                                          1,
                                                          1,
                                                          iRowSpan,
                                                          iColSpan,
                                                          this.isAnimated,
                                                          this.gsLeftBorder,
                                                          this.gsTopBorder,
                                                          this.selectionColor);
            }
            else if(NE)
            {
              //start NE

              int S_Row = this.iStartRow;
              // For NE the end column is not greater than the start column, so the column pair is
              // passed, received and drawn in swapped order; the helper and the drawing see the
              // smaller column first.
              int E_Row = this.iEndRow;
              int S_Col = this.iStartColumn;
              int E_Col = this.iEndColumn;
              HeaderFooterEditorHelper.GetNewStartEnd(this.grdMain,
                                            this.moveTextBox,
                                            this.iStartRow,
                                            this.iEndRow,
                                            this.iEndColumn,
                                            this.iStartColumn,
                                            out S_Row,
                                            out E_Row,
                                            out E_Col,
                                            out S_Col);
              iStartRow = S_Row;
              iEndRow = E_Row;
              iStartColumn = S_Col;
              iEndColumn = E_Col;
              HeaderFooterEditorHelper.SetRegionSelection(this.grdMain,
                                                          this.selectionRect,
                                                          this.iStartRow,
                                                          this.iEndRow,
                                                          this.iEndColumn,
                                                          this.iStartColumn,
                                                          1,
                                                          1,
                                                          iRowSpan,
                                                          iColSpan,
                                                          this.isAnimated,
                                                          this.gsLeftBorder,
                                                          this.gsTopBorder,
                                                          this.selectionColor);
            }
            else if(SW)
            {
              //start SW
              int S_Row = this.iStartRow;
              // For SW the end row is above the start row, so the row pair is swapped in the same
              // way while columns stay in order.
              int E_Row = this.iEndRow;
              int S_Col = this.iStartColumn;
              int E_Col = this.iEndColumn;
              HeaderFooterEditorHelper.GetNewStartEnd(this.grdMain,
                                                      this.moveTextBox,
                                                      this.iEndRow,
                                                      this.iStartRow,
                                                      this.iStartColumn,
                                                      this.iEndColumn,
                                                      out E_Row,
                                                      out S_Row,
                                                      out S_Col,
                                                      out E_Col);
              iStartRow = S_Row;
              iEndRow = E_Row;
              iStartColumn = S_Col;
              iEndColumn = E_Col;
              HeaderFooterEditorHelper.SetRegionSelection(this.grdMain,
                                                          this.selectionRect,
                                                          this.iEndRow,
                                                          this.iStartRow,
                                                          this.iStartColumn,
                                                          this.iEndColumn,
                                                          1,
                                                          1,
                                                          iRowSpan,
                                                          iColSpan,
                                                          this.isAnimated,
                                                          this.gsLeftBorder,
                                                          this.gsTopBorder,
                                                          this.selectionColor);
            }
            else if(NW)
            {
              //start NW
              int S_Row = this.iStartRow;
              // For NW both pairs are swapped, handing the helper the top-left corner first.
              int E_Row = this.iEndRow;
              int S_Col = this.iStartColumn;
              int E_Col = this.iEndColumn;
              HeaderFooterEditorHelper.GetNewStartEnd(this.grdMain,
                                                      this.moveTextBox,
                                                      this.iEndRow,
                                                      this.iStartRow,
                                                      this.iEndColumn,
                                                      this.iStartColumn,
                                                      out E_Row,
                                                      out S_Row,
                                                      out E_Col,
                                                      out S_Col);
              iStartRow = S_Row;
              iEndRow = E_Row;
              iStartColumn = S_Col;
              iEndColumn = E_Col;
              HeaderFooterEditorHelper.SetRegionSelection(this.grdMain,
                                                          this.selectionRect,
                                                          this.iEndRow,
                                                          this.iStartRow,
                                                          this.iEndColumn,
                                                          this.iStartColumn,
                                                          1,
                                                          1,
                                                          iRowSpan,
                                                          iColSpan,
                                                          this.isAnimated,
                                                          this.gsLeftBorder,
                                                          this.gsTopBorder,
                                                          this.selectionColor);
            }
          }
        }//end found parent
      }
    }

    /// <summary>
    /// A single press that reaches the window closes the editor, which writes its text back to the
    /// cell, and Cancel clears any selection.
    /// </summary>
    private void HeaderFootSettingDialog_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      if(e.ClickCount == 1)
      {
        if(this.MoveTextBoxIsVisible())
        {
          this.moveTextBox.Visibility = Visibility.Hidden;
        }
        this.Cancel(null, null);
      }
    }


    //enable/ disable undo and redo menus
    private void timerUnredo_Tick(object sender, EventArgs e)
    {
      // Undo and redo stay disabled while the editor is visible, because the pending edit is
      // recorded only when the editor closes; otherwise each follows the stack's empty and can-do
      // state.
      if(this.MoveTextBoxIsVisible())
      {
        this.undomenu.IsEnabled = false;
        this.redomenu.IsEnabled = false;
      }
      else
      {
        if(this.undoRedoStack.IsUndoEmpty() || !this.undoRedoStack.CanUndo())
        {
          this.undomenu.IsEnabled = false;
        }
        else
        {
          this.undomenu.IsEnabled = true;
        }

        if(this.undoRedoStack.IsRedoEmpty() || !this.undoRedoStack.CanRedo())
        {
          this.redomenu.IsEnabled = false;
        }
        else
        {
          this.redomenu.IsEnabled = true;
        }
      }
    }

    /// <summary>
    /// Index comes from the position constants in HeaderFooterEditorMenus and must match the order
    /// of DefaultMenu's items.
    /// </summary>
    private void DisableContextMenuItem(int itemIndex)
    {
      ((MenuItem)this.contextMenus.DefaultMenu.Items[itemIndex]).IsEnabled = false;
    }

    private void EnableContextMenuItem(int itemIndex)
    {
      ((MenuItem)this.contextMenus.DefaultMenu.Items[itemIndex]).IsEnabled = true;
    }


    /// <summary>
    /// Merge and split are offered only when the selection covers more than one cell, that is when
    /// the end is set and differs from the anchor.
    /// </summary>
    public void timerContentMenu_tick(object sender, EventArgs e)
    {
      //Enable/ disable menu items in context menu
      if(((this.iStartRow == this.iEndRow) &&
          (this.iStartColumn == this.iEndColumn)) ||
         (((this.iEndRow == -1) &&
           (this.iEndColumn == -1))))
      {
        this.DisableContextMenuItem(HeaderFooterEditorMenus.MergeCellIndex);
        this.DisableContextMenuItem(HeaderFooterEditorMenus.SplitCellIndex);
      }
      else
      {
        this.EnableContextMenuItem(HeaderFooterEditorMenus.MergeCellIndex);
        this.EnableContextMenuItem(HeaderFooterEditorMenus.SplitCellIndex);
      }

      //enable / disable toolbar
      if(!this.MoveTextBoxIsVisible())
      {
        //font
        DisableControl(this.fontFamilyComboBox);
        DisableControl(this.fontSizeComboBox);

        DisableControl(this.textBoldButton);
        DisableControl(this.textItalicButton);
        DisableControl(this.textUnderlineButton);
        DisableControl(this.textAlignLeftButton);
        DisableControl(this.textAlignCenterButton);
        DisableControl(this.textAlignRightButton);
        DisableControl(this.textAlignTopButton);
        DisableControl(this.textAlignMiddleButton);
        DisableControl(this.textAlignBottomButton);

        DisableControl(this.textStrokeColorButton);
        DisableControl(this.backgroundColorButton);

        //splitter
        if(this.selectedSplitters.Count == 0)
        {
          this.EnableGrossSplitterButtons();
        }
      }
      else
      {
        EnableControl(this.fontFamilyComboBox);
        EnableControl(this.fontSizeComboBox);

        EnableControl(this.textBoldButton);
        EnableControl(this.textItalicButton);
        EnableControl(this.textUnderlineButton);
        EnableControl(this.textAlignLeftButton);
        EnableControl(this.textAlignCenterButton);
        EnableControl(this.textAlignRightButton);
        EnableControl(this.textAlignTopButton);
        EnableControl(this.textAlignMiddleButton);
        EnableControl(this.textAlignBottomButton);

        EnableControl(this.textStrokeColorButton);
        EnableControl(this.backgroundColorButton);

        if(this.selectedSplitters.Count == 0)
        {
          this.DisableGrossSplitterButtons();
        }
      }
    }

    /// <summary>
    /// Hides the hover highlight only when no drag is under way, so leaving a cell in the middle of
    /// a drag keeps the selection.
    /// </summary>
    void textbox_MouseLeave(object sender, MouseEventArgs e)
    {
      // remove selectionRect
      if(this.iEndColumn == -1 &&
          this.iEndRow == -1 &&
          Mouse.LeftButton == MouseButtonState.Released)
    {
        this.selectionRect.Visibility = Visibility.Hidden;
    }
    }


    /// <summary>
    /// Highlights the single cell under the mouse, including its row and column spans, when no drag
    /// is under way.
    /// </summary>
    void textbox_MouseEnter(object sender, MouseEventArgs e)
    {
      //show regionSelection when no drag
      if(this.iEndColumn == -1 &&
          this.iEndRow == -1 &&
          Mouse.LeftButton == MouseButtonState.Released)
      {
        var txb = sender as TextBox;

        var iRow = Grid.GetRow(txb);
        var iColumn = Grid.GetColumn(txb);
        var iRowSpan = Grid.GetRowSpan(txb);
        var iColumnSpan = Grid.GetColumnSpan(txb);

        HeaderFooterEditorHelper.SetRegionSelection(this.grdMain,
                                                    this.selectionRect,
                                                    iRow,
                                                    iRow,
                                                    iColumn,
                                                    iColumn,
                                                    iRowSpan,
                                                    iColumnSpan,
                                                    1,
                                                    1,
                                                    this.isAnimated,
                                                    this.gsLeftBorder,
                                                    this.gsTopBorder,
                                                    this.selectionColor);
      }
    }

    /// <summary>
    /// Forwards the release to the window's OnMouseLeftButtonUp, then marks it handled so it routes
    /// no further.
    /// </summary>
    void textbox_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      base.OnMouseLeftButtonUp(e);
      e.Handled = true;
    }


    /// <summary>
    /// A single press on a cell starts a possible drag, and a double press opens the editor over
    /// the cell; a double press first runs the single-press branch on its first click.
    /// </summary>
    void textbox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      var txtSender = sender as TextBox;

      //start
      if(e.ClickCount == 1)
      {
        // Presses on the editor itself fall through, so clicking inside it while editing does not
        // close it.
        if((txtSender != null)
          && this.moveTextBox != null
          && !txtSender.Equals(this.moveTextBox))
        {
        // Hiding the editor triggers the write-back of any open edit before the selection is
        // reset.
        if(this.MoveTextBoxIsVisible())
        {
          this.moveTextBox.Visibility = Visibility.Hidden;
        }

        //remove selections and selectionRect
        this.Cancel(null,
                    null);

          //only the selected textbox start to drag
          this.iStartRow = Grid.GetRow(txtSender);
          // The anchor is set and the end reset to -1, so the next move with the button held
          // begins a new selection from this cell.
          this.iStartColumn = Grid.GetColumn(txtSender);

          this.iEndRow = -1;
          this.iEndColumn = -1;
        }
      }
      else if(e.ClickCount == 2) // double click brings the textbox to edit mode
      {
        this.Cancel(null,
                    null);

        if((txtSender != null)
          && this.moveTextBox != null
          && !txtSender.Equals(this.moveTextBox))
        {
        if(this.MoveTextBoxIsVisible())
        {
          this.moveTextBox.Visibility = Visibility.Hidden;
        }
        // The editor takes the cell's row, column and spans, and the cell is remembered as the
        // write-back target.
        var iRow = Grid.GetRow(txtSender);
        var iRowSpan = Grid.GetRowSpan(txtSender);
        var iColumn = Grid.GetColumn(txtSender);
        var iColumnSpan = Grid.GetColumnSpan(txtSender);
        this.iWorkingRow = iRow;
          this.iWorkingColumn = iColumn;

          Grid.SetRow(this.moveTextBox, iRow);
          Grid.SetRowSpan(this.moveTextBox, iRowSpan);
          Grid.SetColumn(this.moveTextBox, iColumn);
          Grid.SetColumnSpan(this.moveTextBox, iColumnSpan);
          // Copies the cell's formatting into the editor and sets the toolbar toggles and combos
          // to match.
          this.CopyFontStatusFromNormalTextBox(this.moveTextBox, txtSender);

          // The editor margin follows the cell padding, one unit in on the left; the right side
          // keeps the full padding only for cells in column 0 below the first row.
          if((iColumn == 0) && (iRow != 0))
        {
          this.moveTextBox.Margin = new Thickness(
            txtSender.Padding.Left - 1.0,
            txtSender.Padding.Top,
            txtSender.Padding.Right,
            txtSender.Padding.Bottom);
        }
        else
        {
            this.moveTextBox.Margin = new Thickness(
            txtSender.Padding.Left - 1.0,
            txtSender.Padding.Top,
            txtSender.Padding.Right - 1.0,
            txtSender.Padding.Bottom);
          }

          this.moveTextBox.Text = txtSender.Text;

          Panel.SetZIndex(
            this.moveTextBox,
            LevelTextBoxEdit);

          // Added once; CreateTable clears the grid's children, so after a rebuild this adds the
          // editor again.
          if(!this.grdMain.Children.Contains(this.moveTextBox))
        {
          this.grdMain.Children.Add(this.moveTextBox);
          }

          // Becoming visible does not commit anything; the write-back happens only when visibility
          // is lost.
          this.moveTextBox.Visibility = Visibility.Visible;
          this.moveTextBox.SelectAll();
          this.moveTextBox.Focus();
        }
      }

      // Marking the press handled keeps the read-only cell from processing the press itself.
      base.OnMouseLeftButtonDown(e);
      e.Handled = true;
    }

    // Enable/ disable buttons
    private static void EnableControl(Control ctrl)
    {
      // Opacity goes with the enabled state: 1.0 when enabled and 0.5 when disabled by
      // DisableControl.
      ctrl.IsEnabled = true;
      ctrl.Opacity = 1.0;
    }

    private static void DisableControl(Control ctrl)
    {
      ctrl.IsEnabled = false;
      ctrl.Opacity = 0.5;
    }


    /// <summary>
    /// The buttons that act on all splitters at once, usable while no single splitter is selected.
    /// </summary>
    private void EnableGrossSplitterButtons()
    {
      EnableControl(this.showAllSplitters);
      EnableControl(this.showBoundarySplitters);
      EnableControl(this.hideAllSplitters);
    }

    private void DisableGrossSplitterButtons()
    {
      DisableControl(this.showAllSplitters);
      DisableControl(this.showBoundarySplitters);
      DisableControl(this.hideAllSplitters);
    }

    /// <summary>
    /// Enables only: show selected when at least one selected splitter is hidden, hide selected
    /// when at least one is shown; DisableSelectedSplitterButtons resets all three first when the
    /// selection is cleared.
    /// </summary>
    private void EnableSelectedSplitterButtons()
    {
      EnableControl(this.cmbxSplitterWidth);

      if(this.IsAnySelectedSplitterHidden())
      {
        EnableControl(this.btnShowSelectedSplitters);
      }

      if(this.IsAnySelectedSplitterShown())
      {
        EnableControl(this.btnHideSelectedSplitters);
      }
    }

    private void DisableSelectedSplitterButtons()
    {
      DisableControl(this.cmbxSplitterWidth);
      DisableControl(this.btnShowSelectedSplitters);
      DisableControl(this.btnHideSelectedSplitters);
    }

    /// <summary>
    /// A splitter counts as hidden when its OpacityMask is one of the three hidden-mask instances,
    /// compared by reference.
    /// </summary>
    private bool IsAnySelectedSplitterHidden()
    {
      foreach(var splitter in this.selectedSplitters)
      {
        if(splitter.OpacityMask == this.brushHiddenSplitter ||
            splitter.OpacityMask == this.brushSelectedHiddenSplitter ||
              splitter.OpacityMask == this.brushHoverHiddenSplitter)
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// A null OpacityMask is the shown state set by the show commands and by SetGridString.
    /// </summary>
    private bool IsAnySelectedSplitterShown()
    {
      foreach(var splitter in this.selectedSplitters)
      {
        if(splitter.OpacityMask == null ||
            splitter.OpacityMask == this.brushSelectedSplitter ||
              splitter.OpacityMask == this.brushHoverSplitter)
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Clears the list without touching colours; the callers reset backgrounds and masks first.
    /// </summary>
    private void DeselectSplitters()
    {
      this.selectedSplitters.Clear();
      this.DisableSelectedSplitterButtons();
    }

    /// <summary>
    /// Selects splitters and clears any cell selection and editor. With exactly Control held the
    /// splitter is added to the selection; otherwise the previous ones are restored to normal
    /// colours and this one becomes the only selection.
    /// </summary>
    private void splitter_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      this.iStartRow = -1;
      this.iStartColumn = -1;
      this.iEndRow = -1;
      this.iEndColumn = -1;
      // Hiding the rectangle and resetting the corners ends any cell selection, so cell drags and
      // splitter selection never apply at once.
      this.selectionRect.Visibility = Visibility.Hidden;

      if(this.MoveTextBoxIsVisible())
      {
        this.moveTextBox.Visibility = Visibility.Hidden;
      }

      var splitter = sender as GridSplitter;
      //multiple splitters
      if(Keyboard.Modifiers == ModifierKeys.Control)
      {
        this.selectedSplitters.Add(splitter);
        //clear selection in combobox
        this.cmbxSplitterWidth.SelectedIndex = -1;
      }
      else
      {
        //reset last selected spliter to normal
        foreach(var lastSplitter in this.selectedSplitters)
        {
          lastSplitter.Background = this.brushDefaultSplitter;

          // Previously selected hidden splitters go back from the selected-hidden mask to the
          // plain hidden mask.
          if(lastSplitter.OpacityMask == this.brushSelectedHiddenSplitter)
          {
            lastSplitter.OpacityMask = this.brushHiddenSplitter;
          }
        }

        //only one splitter
        this.selectedSplitters.Clear();
        this.selectedSplitters.Add(splitter);

        // Finds the combo item matching the splitter's thickness: Width for vertical splitters
        // (VerticalAlignment Stretch), Height for horizontal ones. For a column splitter 3 wide
        // the match is item 2 in the list 1 to 5; with no match i ends at Count and the combo
        // stays unchanged.
        int i;
        //get current thickness and update selected thickness in combobox
        for(i = 0;
            i < this.cmbxSplitterWidth.Items.Count;
            i++)
        {
          if(splitter.VerticalAlignment == VerticalAlignment.Stretch)
          {
            if(((SplitterThickness)this.cmbxSplitterWidth.Items[i])
                .Thickness.Equals(splitter.Width))
            {
              break;
            }
          }
          else
          {
            if(((SplitterThickness)this.cmbxSplitterWidth.Items[i])
                .Thickness.Equals(splitter.Height))
            {
              break;
            }
          }
        }

        if(i < this.cmbxSplitterWidth.Items.Count)
        {
          // Setting SelectedIndex raises splitterWidth_SelectionChanged, which applies that same
          // thickness to the single selected splitter and records an undo step.
          this.cmbxSplitterWidth.SelectedIndex = i;
        }
      }
      //Update colors
      splitter.Background = this.brushSelectedSplitter;

      // A hidden splitter under the mouse carries the hover-hidden mask; switching it to the
      // selected-hidden mask keeps it visible while selected.
      if(splitter.OpacityMask == this.brushHoverHiddenSplitter)
      {
        splitter.OpacityMask = this.brushSelectedHiddenSplitter;
      }

      //enable widths combo box and show/ hide button
      if(this.selectedSplitters.Count > 0)
      {
        // The per-selection controls are enabled and the whole-grid buttons disabled while any
        // splitter is selected.
        this.EnableSelectedSplitterButtons();
        this.DisableGrossSplitterButtons();
      }
    }


    /// <summary>
    /// Vertical splitters, including the left and right borders, have VerticalAlignment Stretch and
    /// take the value as Width; horizontal ones take it as Height.
    /// </summary>
    private static void SetSplitterThickness(GridSplitter splitter, double thickness)
    {
      if(splitter.VerticalAlignment == VerticalAlignment.Stretch)
      {
        splitter.Width = thickness;
      }
      else
      {
        splitter.Height = thickness;
      }
    }


    /// <summary>
    /// Returns a splitter to its resting look when the mouse leaves, but not while the button is
    /// held, so a drag in progress keeps its colour.
    /// </summary>
    private void splitter_MouseLeave(object sender, MouseEventArgs e)
    {
      if(e.LeftButton == MouseButtonState.Pressed)
      {
        return;
      }

      //hovered splitter
      if(sender is GridSplitter splitter)
      {
        // A hidden splitter goes back from the hover-hidden to the fully transparent mask.
        if(splitter.OpacityMask == this.brushHoverHiddenSplitter)
        {
          splitter.OpacityMask = this.brushHiddenSplitter;
        }

        if(this.isAnimated)
        {
          // A fresh brush is registered under a name on the splitter so the storyboard can target
          // it by name and fade it over 80 ms from the hover colour to the default colour.
          var brush = new SolidColorBrush();
          brush.Color = this.brushHoverSplitter.Color;
          splitter.Background = brush;

          splitter.RegisterName(
            "splitternormal",
            brush);
          var colorAnimation = new ColorAnimation();
          colorAnimation.From = this.brushHoverSplitter.Color;
          colorAnimation.To = this.brushDefaultSplitter.Color;
          colorAnimation.Duration =
            new Duration(TimeSpan.FromMilliseconds(80));
          var sb = new Storyboard();
          sb.Children.Add(colorAnimation);
          Storyboard.SetTargetName(
            colorAnimation,
            "splitternormal");
          Storyboard.SetTargetProperty(
            colorAnimation,
            new PropertyPath(SolidColorBrush.ColorProperty));
          sb.Begin(splitter);

          // The name is removed right after Begin, which has already resolved the target, so the
          // next hover can register the same name without a duplicate-name error.
          splitter.UnregisterName("splitternormal");
        }
        else
        {
          splitter.Background = this.brushDefaultSplitter;
        }
      }

      //other selected splitter
      foreach(var s in this.selectedSplitters)
      {
        s.Background = this.brushSelectedSplitter;
      }
    }

    /// <summary>
    /// Gives a splitter its hover look when the mouse enters, unless the button is held; the
    /// non-animated path uses brushSelectedSplitter as its hover background.
    /// </summary>
    private void splitter_MouseEnter(object sender, MouseEventArgs e)
    {
      if(e.LeftButton == MouseButtonState.Pressed)
      {
        return;
      }

      //hovered splitter
      if(sender is GridSplitter splitter)
      {
        // A hidden splitter gets the partly opaque hover mask so the user can see what they are
        // about to click.
        if(splitter.OpacityMask == this.brushHiddenSplitter)
        {
          splitter.OpacityMask = this.brushHoverHiddenSplitter;
        }

        if(this.isAnimated)
        {
          var brush = new SolidColorBrush();
          brush.Color = this.brushHoverSplitter.Color;
          // A different registered name from splitter_MouseLeave, so an enter animation and a
          // leave animation on the same splitter don't clash.
          var hsName = "splitterselect";
          splitter.Background = brush;
          splitter.RegisterName(
            hsName,
            brush);
          var colorAnimation = new ColorAnimation();
          colorAnimation.From = this.brushDefaultSplitter.Color;
          colorAnimation.To = this.brushHoverSplitter.Color;
          colorAnimation.Duration =
            new Duration(TimeSpan.FromMilliseconds(80));
          var sb = new Storyboard();
          sb.Children.Add(colorAnimation);
          Storyboard.SetTargetName(
            colorAnimation,
            hsName);
          Storyboard.SetTargetProperty(
            colorAnimation,
            new PropertyPath(SolidColorBrush.ColorProperty));
          sb.Begin(splitter);

          splitter.UnregisterName(hsName);
        }
        else
        {
          splitter.Background = this.brushSelectedSplitter;
        }
      }

      //other selected
      foreach(var s in this.selectedSplitters)
      {
        s.Background = this.brushSelectedSplitter;
      }
    }


    // context menus
    public void splitter_ChangeWidth(object sender, RoutedEventArgs e)
    {
      // Applies a thickness chosen from the splitter context menu to every selected splitter;
      // nothing happens when the menu item gives no value or no splitter is selected.
      var thickness =
        this.contextMenus.GetThicknessFromMenu(sender);

      if(thickness != null && this.selectedSplitters.Count > 0)
      {
        // The snapshot must be taken before any splitter changes, since it records the current
        // state as the undo target.
        PreserveOldStatus(out UndoRedoParam param);
        this.undoRedoStack.Begin();
        foreach(var splitter in this.selectedSplitters)
        {
          SetSplitterThickness(
            splitter,
            thickness.Value);
        }

        this.undoRedoStack.SaveStatus(param);
        this.undoRedoStack.End();
      }
    }

    // Add text from title and footer
    public void AddText(object sender, RoutedEventArgs e)
    {
      // The clicked cell is found two logical levels up from the menu item, through its parent
      // item to the context menu, whose placement target is the cell.
      var placementTarget =
        ContextMenuService.GetPlacementTarget(
          LogicalTreeHelper.GetParent(
            LogicalTreeHelper.GetParent((MenuItem)sender)));

      var iRow = Grid.GetRow(placementTarget);
      var iColumn = Grid.GetColumn(placementTarget);
      this.iWorkingRow = iRow;
      this.iWorkingColumn = iColumn;

      var iRowSpan = Grid.GetRowSpan(placementTarget);
      var iColumnSpan = Grid.GetColumnSpan(placementTarget);

      //TextBox/Image
      if((placementTarget is TextBox) &&
        (this.moveTextBox != placementTarget))
      {
        var textbox = (TextBox)placementTarget;
        Grid.SetRow(this.moveTextBox, iRow);
        Grid.SetRowSpan(this.moveTextBox, iRowSpan);
        Grid.SetColumn(this.moveTextBox, iColumn);
        Grid.SetColumnSpan(this.moveTextBox, iColumnSpan);

        this.CopyFontStatusFromNormalTextBox(this.moveTextBox, textbox);
        if((iColumn == 0) && (iRow != 0))
        {
          this.moveTextBox.Margin = new Thickness(
            textbox.Padding.Left - 1.0,
            textbox.Padding.Top,
            textbox.Padding.Right,
            textbox.Padding.Bottom);
        }
        else
        {
          this.moveTextBox.Margin = new Thickness(
            textbox.Padding.Left - 1.0,
            textbox.Padding.Top,
            textbox.Padding.Right - 1.0,
            textbox.Padding.Bottom);
        }

        // The text is copied to the editor before the cell is emptied, so nothing is lost; it
        // returns to the cell when the editor closes.
        this.moveTextBox.Text = textbox.Text;

        this.moveTextBox.SelectAll();
        textbox.Text = null;
        this.moveTextBox.Visibility = Visibility.Visible;

        if(!this.grdMain.Children.Contains(this.moveTextBox))
        {
          this.grdMain.Children.Add(this.moveTextBox);
        }

        this.moveTextBox.Focus();
      }
      else if(placementTarget is Image)
      {
        // Taken now, before the image is removed, and kept in a field because the matching undo
        // step is recorded only when the editor closes.
        PreserveOldStatus(out this.undoRedoParam);

        var textbox = this.CreateTextBox();
        HeaderFooterEditorHelper.SetPaddingToUi(
          iRow,
          iColumn,
          textbox);

        Grid.SetRow(textbox, iRow);
        Grid.SetColumn(textbox, iColumn);
        Grid.SetRowSpan(textbox, iRowSpan);
        Grid.SetColumnSpan(textbox, iColumnSpan);

        Grid.SetRow(this.moveTextBox, iRow);
        Grid.SetRowSpan(this.moveTextBox, iRowSpan);
        Grid.SetColumn(this.moveTextBox, iColumn);
        Grid.SetColumnSpan(this.moveTextBox, iColumnSpan);
        this.CopyFontStatusFromNormalTextBox(this.moveTextBox, textbox);

        if((iColumn == 0) && (iRow != 0))
        {
          this.moveTextBox.Margin = new Thickness(
            textbox.Padding.Left - 1.0,
            textbox.Padding.Top,
            textbox.Padding.Right,
            textbox.Padding.Bottom);
        }
        else
        {
          this.moveTextBox.Margin = new Thickness(
            textbox.Padding.Left - 1.0,
            textbox.Padding.Top,
            textbox.Padding.Right - 1.0,
            textbox.Padding.Bottom);
        }

        this.moveTextBox.Text = textbox.Text;
        this.moveTextBox.SelectAll();
        this.moveTextBox.Visibility = Visibility.Visible;

        if(!this.grdMain.Children.Contains(this.moveTextBox))
        {
          this.grdMain.Children.Add(this.moveTextBox);
        }

        this.moveTextBox.Focus();

        // The new text box is inserted at index 0, ahead of the splitters in Children, as
        // CreateAndAddTextBox also does.
        this.grdMain.Children.Remove(placementTarget);
        this.grdMain.Children.Insert(
          0,
          textbox);

        // Tells SetTextAtPosition to record the snapshot that still holds the image.
        this.bTextBeforeIsImage = true;

        Panel.SetZIndex(
          textbox,
          LevelTextImage);
      }
    }

    // add image
    public void AddImage(object sender, RoutedEventArgs e)
    {
      // Here the placement target is one level up, since the image item sits directly in the
      // context menu; nothing is done for the editor itself or with no target.
      var placementTarget =
        ContextMenuService.GetPlacementTarget(
          LogicalTreeHelper.GetParent((MenuItem)sender));

      if(placementTarget == null || placementTarget.Equals(this.moveTextBox))
      {
        return;
      }

      var ofdPageMaster = new System.Windows.Forms.OpenFileDialog
      {
        Filter = this.ImageFilterString
      };


      //textbox -> image
      if(placementTarget is TextBox)
      {
        // Text cell to image: the chosen file is copied next to the page master, loaded, and a new
        // Image takes the text box's place with the same cell, spans and padding.
        if(ofdPageMaster.ShowDialog() == System.Windows.Forms.DialogResult.OK)
        {
          PreserveOldStatus(out UndoRedoParam param);

          //loaded image
          var image = new Image();
          var strSourcePath = ofdPageMaster.FileName;
          var strFileName = System.IO.Path.GetFileName(strSourcePath);
          var strDestPath =
            ResourceHelper.GetResourcePath(
              this.currentPageMasterFilePath,
              strFileName,
              true);
          // The returned path is used from here on, since CopyResourceFile gives back the
          // destination actually used.
          strDestPath = Files.CopyResourceFile(
              strSourcePath,
              strDestPath,
              false);
          var imageSource = this.CreateBitmapImage(strDestPath);
          image.ContextMenu = this.contextMenus.DefaultMenu;
          // The image gets the same press, enter and leave handling as text cells, recorded for
          // removal in OnClosed.
          var mouseDownListener = new
            Listener<MouseButtonEventArgs>(
                this.image_PreviewMouseLeftButtonDown);

          _ = this.mouseButtonWeakEvnetSet.Add(
            new (image, mouseDownListener));
          PreLButtonDownManager.AddListener(
            image,
            mouseDownListener);

          var enterListener = new
            Listener<MouseEventArgs>(this.image_MouseEnter);

          _ = this.mouseWeakEvnetSet.Add(
            new (image, enterListener));
          MouseEnterManager.AddListener(
            image,
            enterListener);

          var leaveListener = new
            Listener<MouseEventArgs>(this.image_MouseLeave);

          _ = this.mouseWeakEvnetSet.Add(
            new (image, leaveListener));
          MouseLeaveManager.AddListener(
            image,
            leaveListener);

          image.Source = imageSource;
          // Tag holds the copied file's path; GetOutputString takes the file name from it.
          image.Tag = strDestPath;
          var iRow = Grid.GetRow(placementTarget);
          var iColumn = Grid.GetColumn(placementTarget);
          var iRowSpan = Grid.GetRowSpan(placementTarget);
          var iColumnSpan = Grid.GetColumnSpan(placementTarget);

          HeaderFooterEditorHelper.SetPaddingToUi(
            iRow,
            iColumn,
            image);
          Grid.SetRow(image, iRow);
          Grid.SetColumn(image, iColumn);
          Grid.SetRowSpan(image, iRowSpan);
          Grid.SetColumnSpan(image, iColumnSpan);

          // A GUID with '-' replaced by '_' gives a unique element name; GetOutputString and
          // SetGridString pair each image with its file through this name.
          image.Name = "Image" + Guid.NewGuid().ToString().Replace('-', '_');
          this.grdMain.Children.Remove(placementTarget);
          this.grdMain.Children.Add(image);
          Panel.SetZIndex(
            image,
            LevelTextImage);

          // The snapshot from before the swap is recorded only after the grid has changed.
          this.undoRedoStack.Begin();
          this.undoRedoStack.SaveStatus(param);
          this.undoRedoStack.End();
        }
      }
      else if(placementTarget is Image)
      {
        // Image cell: only the picture and its Tag change, keeping the element, its name and its
        // place.
        if(ofdPageMaster.ShowDialog() == System.Windows.Forms.DialogResult.OK)
        {
          var image = (Image)placementTarget;

          PreserveOldStatus(out UndoRedoParam param);

          var strSourcePath = ofdPageMaster.FileName;
          var strFileName = System.IO.Path.GetFileName(strSourcePath);
          var strDestPath =
            ResourceHelper.GetResourcePath(
                this.currentPageMasterFilePath,
                strFileName,
                false);
          strDestPath = Files.CopyResourceFile(
              strSourcePath,
              strDestPath,
              false);

          var imageSource = this.CreateBitmapImage(strDestPath);
          image.Source = imageSource;
          image.Tag = strDestPath;
          this.undoRedoStack.Begin();
          this.undoRedoStack.SaveStatus(param);
          this.undoRedoStack.End();
        }
      }
    }


    /// <summary>
    /// Reads the whole file into memory and gives the BitmapImage a MemoryStream, so the file is
    /// closed again as soon as the bytes are read.
    /// </summary>
    private BitmapImage CreateBitmapImage(string destImagePath)
    {
      BitmapImage imageSource = null;
      try
      {
        imageSource = new BitmapImage();
        imageSource.CacheOption =
          BitmapCacheOption.Default;
        var br = new BinaryReader(
          File.Open(
            destImagePath,
            FileMode.Open,
            FileAccess.Read));
        var f = new FileInfo(destImagePath);
        var bFormFile = br.ReadBytes((int)f.Length);
        br.Close();
        imageSource.BeginInit();
        imageSource.StreamSource = new MemoryStream(bFormFile);
        imageSource.EndInit();
      }
      catch
      {
        imageSource = new BitmapImage(AssemblyUri.CreateRelativeUri("Images/NoPic_100x100.PNG"));

        App.DebugInfo($"Error: Can't load image \"{destImagePath}\".");
      }

      return imageSource;
    }

    /// <summary>
    /// Merges the selected rectangle into its top-left cell. The top-left element keeps its place
    /// and gets spans reaching the far corner; every other cell in the rectangle and the splitters
    /// inside it are removed, all as one undo step.
    /// </summary>
    public void MergeCells(object sender, RoutedEventArgs e)
    {
      //don't merge when only one cell is selected
      if((this.iStartColumn == this.iEndColumn)
        && (this.iStartRow == this.iEndRow))
      {
        // A single-cell selection has nothing to merge.
        return;
      }

      //selection direction
      var SE = false;
      // Same direction tests as the drag handler; they decide which stored corner is top-left and
      // which is bottom-right.
      var NE = false;
      var NW = false;
      var SW = false;

      //SE
      if(((this.iStartRow < this.iEndRow) &&
        (this.iStartColumn <= this.iEndColumn)) ||
        ((this.iStartColumn < this.iEndColumn) &&
        (this.iStartRow <= this.iEndRow)))
      {
        SE = true;
      }
      else if(((this.iStartRow < this.iEndRow) &&
        (this.iStartColumn >= this.iEndColumn)) ||
        ((this.iStartColumn > this.iEndColumn) &&
        (this.iStartRow <= this.iEndRow)))
      {
        //NE
        NE = true;
      }
      else if(((this.iStartRow > this.iEndRow) &&
                (this.iStartColumn <= this.iEndColumn)) ||
              ((this.iStartColumn < this.iEndColumn) &&
                (this.iStartRow >= this.iEndRow)))
      {
        //SW
        SW = true;
      }
      else if(((this.iStartRow > this.iEndRow) &&
        (this.iStartColumn >= this.iEndColumn)) ||
       ((this.iStartColumn > this.iEndColumn) &&
        (this.iStartRow >= this.iEndRow)))
      {
        //NW
        NW = true;
      }

      // Top-left element, which survives with larger spans, and the bottom-right element, whose
      // spans set how far the merge reaches.
      UIElement toBeMergedTextBox = null;
      UIElement mainTextBox = null;

      //list of TextBox to be deleted
      var splitterToBeDeleted = new List<GridSplitter>();
      // Removals are collected and carried out after the loop, so Children is not changed while it
      // is being enumerated.
      var elementToBeDeleted = new List<UIElement>();

      //push undo queue
      PreserveOldStatus(out UndoRedoParam param);
      this.undoRedoStack.Begin();
        // Only elements whose own row and column lie within the selection's bounds are considered.
        foreach(UIElement element in this.grdMain.Children)
        {
          if(((element is TextBox) &&
              !element.Equals(this.moveTextBox)) ||
              (element is GridSplitter) ||
              (element is Image))
          {
            var iRow = Grid.GetRow(element);
            var iColumn = Grid.GetColumn(element);

            if((iRow >= Math.Min(this.iStartRow, this.iEndRow)) &&
                (iRow <= Math.Max(this.iStartRow, this.iEndRow)) &&
                (iColumn >= Math.Min(this.iStartColumn, this.iEndColumn)) &&
                (iColumn <= Math.Max(this.iStartColumn, this.iEndColumn)))
            {
              //if element is textBox
              if(((element is TextBox) &&
                  (!element.Equals(this.moveTextBox))) ||
                  (element is Image))
              {
                // In every direction the main element is the top-left cell and the one to be
                // merged is the bottom-right cell; for NE, for example, those are (start row, end
                // column) and (end row, start column).
                var isMainTextBox = false;
                var isToBeMergedTextBox = false;
                if(SE)
                {
                  if((iRow == this.iStartRow) && (iColumn == this.iStartColumn))
                  {
                    isMainTextBox = true;
                  }

                  if((iRow == this.iEndRow) && (iColumn == this.iEndColumn))
                  {
                    isToBeMergedTextBox = true;
                  }
                }
                else if(NE)
                {
                  if((iRow == this.iStartRow) && (iColumn == this.iEndColumn))
                  {
                    isMainTextBox = true;
                  }

                  if((iRow == this.iEndRow) && (iColumn == this.iStartColumn))
                  {
                    isToBeMergedTextBox = true;
                  }
                }
                else if(SW)
                {
                  if((iRow == this.iEndRow) && (iColumn == this.iStartColumn))
                  {
                    isMainTextBox = true;
                  }

                  if((iRow == this.iStartRow) && (iColumn == this.iEndColumn))
                  {
                    isToBeMergedTextBox = true;
                  }
                }
                else if(NW)
                {
                  if((iRow == this.iEndRow) && (iColumn == this.iEndColumn))
                  {
                    isMainTextBox = true;
                  }

                  if((iRow == this.iStartRow) && (iColumn == this.iStartColumn))
                  {
                    isToBeMergedTextBox = true;
                  }
                }

                // Every cell except the top-left is deleted, the bottom-right one included, after
                // its spans have been noted.
                if(isMainTextBox)
                {
                  mainTextBox = element;
                  isMainTextBox = false;
                }
                else
                {
                  if(isToBeMergedTextBox)
                  {
                    toBeMergedTextBox = element;
                    isToBeMergedTextBox = false;
                  }

                  //delete TextBoxes
                  elementToBeDeleted.Add(element);
                }
              }
              else
              {
                // Inner splitters go: row splitters above the bottom row and column splitters left
                // of the right column; those on the bottom and right edges stay as the merged
                // cell's outline, and border splitters match neither name.
                var gridSplitter = (GridSplitter)element;

                if(SE)
                {
                  if((gridSplitter.Name.IndexOf("RowSplitter") != -1) &&
                    (iRow < this.iEndRow))
                  {
                    splitterToBeDeleted.Add(gridSplitter);
                  }

                  if((gridSplitter.Name.IndexOf("ColumnSplitter") != -1) &&
                      (iColumn < this.iEndColumn))
                  {
                    splitterToBeDeleted.Add(gridSplitter);
                  }
                }
                else if(NE)
                {
                  //NE
                  if((gridSplitter.Name.IndexOf("RowSplitter") != -1) &&
                      (iRow < this.iEndRow))
                  {
                    splitterToBeDeleted.Add(gridSplitter);
                  }

                  if((gridSplitter.Name.IndexOf("ColumnSplitter") != -1) &&
                      (iColumn < this.iStartColumn))
                  {
                    splitterToBeDeleted.Add(gridSplitter);
                  }
                }
                else if(SW)
                {
                  //SW
                  if((gridSplitter.Name.IndexOf("RowSplitter") != -1) &&
                      (iRow < this.iStartRow))
                  {
                    splitterToBeDeleted.Add(gridSplitter);
                  }

                  if((gridSplitter.Name.IndexOf("ColumnSplitter") != -1) &&
                      (iColumn < this.iEndColumn))
                  {
                    splitterToBeDeleted.Add(gridSplitter);
                  }
                }
                else if(NW)
                {
                  //NW
                  if((gridSplitter.Name.IndexOf("RowSplitter") != -1) &&
                      (iRow < this.iStartRow))
                  {
                    splitterToBeDeleted.Add(gridSplitter);
                  }

                  if((gridSplitter.Name.IndexOf("ColumnSplitter") != -1) &&
                      (iColumn < this.iStartColumn))
                  {
                    splitterToBeDeleted.Add(gridSplitter);
                  }
                }
              }
            }
          }
        }

        // Spans default to 1 when no element starts at the bottom-right cell.
        var iColSpanMergedTextBox = 1;
        var iRowSpanMergedTextBox = 1;
        if(toBeMergedTextBox != null)
        {
          iRowSpanMergedTextBox = Grid.GetRowSpan(toBeMergedTextBox);
          iColSpanMergedTextBox = Grid.GetColumnSpan(toBeMergedTextBox);
        }

        // Span is the row distance plus the bottom-right cell's span. Selecting (0,0) to (1,2)
        // with single cells gives a row span of 1 + 1 = 2 and a column span of 2 + 1 = 3.
        if((Math.Abs(this.iEndRow - this.iStartRow) +
            iRowSpanMergedTextBox) > 0)
        {
          Grid.SetRowSpan(
            mainTextBox,
            Math.Abs(this.iEndRow - this.iStartRow) +
              iRowSpanMergedTextBox
          );
        }

        if((Math.Abs(this.iEndColumn - this.iStartColumn) +
            iColSpanMergedTextBox) > 0)
        {
          Grid.SetColumnSpan(
            mainTextBox,
            Math.Abs(this.iEndColumn - this.iStartColumn) +
              iColSpanMergedTextBox
          );
        }

        //remove splitters
        foreach(var splitter in splitterToBeDeleted)
        {
          this.grdMain.Children.Remove(splitter);
        }

        //remove TextBoxes
        foreach(var element in elementToBeDeleted)
        {
          this.grdMain.Children.Remove(element);
        }
      this.undoRedoStack.SaveStatus(param);
      this.undoRedoStack.End();
    }



    /// <summary>
    /// Creates a text cell at the given place with padding for that position and inserts it at
    /// index 0 at the cell level.
    /// </summary>
    private TextBox CreateAndAddTextBox(
      int rowIndex,
      int columnIndex)
    {
      var txt = this.CreateTextBox();
      Grid.SetRow(txt, rowIndex);
      Grid.SetColumn(txt, columnIndex);
      HeaderFooterEditorHelper.SetPaddingToUi(
        rowIndex,
        columnIndex,
        txt);
      this.grdMain.Children.Insert(
        0,
        txt);
      Panel.SetZIndex(
        txt,
        LevelTextImage);

      return txt;
    }

    /// <summary>
    /// Creates a splitter in the given cell and appends it at the splitter level; row splitters sit
    /// on the cell's bottom edge and column splitters on its right edge, per CreateSplitter.
    /// </summary>
    private GridSplitter CreateAndAddSplitter(
      int rowIndex,
      int columnIndex,
      bool isRowSplitter)
    {
      var splitter = this.CreateSplitter(isRowSplitter);
      Grid.SetRow(splitter, rowIndex);
      Grid.SetColumn(splitter, columnIndex);
      this.grdMain.Children.Add(splitter);
      Panel.SetZIndex(
        splitter,
        LevelSplitter);

      return splitter;
    }

    /// <summary>
    /// Splits every cell in the selection that spans several rows or columns back into single
    /// cells, adding text boxes and splitters for the cells it had covered, as one undo step.
    /// </summary>
    public void SplitCells(object sender, RoutedEventArgs e)
    {
      //dont split when only one cell is selected
      if(this.iStartColumn == this.iEndColumn
        && this.iStartRow == this.iEndRow)
      {
        return;
      }

      var textsToBeSplited = new List<UIElement>();
      var splittersToBeSplited = new List<GridSplitter>();

      PreserveOldStatus(out UndoRedoParam param);
      this.undoRedoStack.Begin();
        //search all TextBox and GridSplitter to be splited
        foreach(UIElement element in this.grdMain.Children)
        {
          // Cells are collected first and split afterwards, because creating the new cells adds to
          // Children.
          if(((element is TextBox) &&
              (!element.Equals(this.moveTextBox))) ||
              (element is GridSplitter) ||
              (element is Image))
          {
            var iRow = Grid.GetRow(element);
            var iColumn = Grid.GetColumn(element);

            if((iRow >= Math.Min(this.iStartRow, this.iEndRow)) &&
                (iRow <= Math.Max(this.iStartRow, this.iEndRow)) &&
                (iColumn >= Math.Min(this.iStartColumn, this.iEndColumn)) &&
                (iColumn <= Math.Max(this.iStartColumn, this.iEndColumn)))
            {
              //if element is TextBox
              if(((element is TextBox) &&
                  (!element.Equals(this.moveTextBox))) ||
                  (element is Image))
              {
                textsToBeSplited.Add(element);
              }
              else if(element is GridSplitter)
              {
                var gridSplitter = (GridSplitter)element;
                splittersToBeSplited.Add(gridSplitter);
              }
            }
          }
        }

        // Only elements whose origin lies in the selection are split; a cell whose span reaches in
        // from outside keeps its span.
        foreach(var text in textsToBeSplited)
        {
          //add new TextBox

          var txtRow = Grid.GetRow(text);
          var txtColumn = Grid.GetColumn(text);
          var txtRowSpan = Grid.GetRowSpan(text);
          var txtColumnSpan = Grid.GetColumnSpan(text);

          // Example: a box at (0,0) spanning 2 x 2 keeps (0,0); (0,1) gets a box and a column
          // splitter at (0,0); (1,0) a box and a row splitter at (0,0); (1,1) a box, a column
          // splitter at (1,0) and a row splitter at (0,1).
          for(var i = txtRow; i < (txtRow + txtRowSpan); i++)
          {
            for(var j = txtColumn; j < (txtColumn + txtColumnSpan); j++)
            {
              // The original element stays in its first cell with spans of 1.
              if(i == txtRow && j == txtColumn)
              {
                //first split should keep old textbox and update span
                Grid.SetRowSpan(text, 1);
                Grid.SetColumnSpan(text, 1);

                continue;
              }

              this.CreateAndAddTextBox(i, j);

              // A column splitter goes on the right edge of the cell to the left, separating the
              // new cell from its neighbour.
              if(j > txtColumn)
              {
                this.CreateAndAddSplitter(i, j - 1, false);
              }

              // A row splitter goes on the bottom edge of the cell above.
              if(i > txtRow)
              {
                this.CreateAndAddSplitter(i - 1, j, true);
              }
            }
          }
        }
      this.undoRedoStack.SaveStatus(param);
      this.undoRedoStack.End();
    }


    /// <summary>
    /// Inserts a row below the clicked cell's first row, moving later content down and filling the
    /// new row with text boxes and splitters, as one undo step; the grid is limited to 16 rows.
    /// </summary>
    public void AddRow(object sender, RoutedEventArgs e)
    {
      if(this.grdMain.RowDefinitions.Count == 16)
      {
        Ui.MessageBox.Show(
          (string)Application.Current.TryFindResource("PMMaxRow"));
        return;
      }

      // Placement target found two logical levels up, as in AddText.
      var placementTarget =
        ContextMenuService.GetPlacementTarget(
          LogicalTreeHelper.GetParent(
            LogicalTreeHelper.GetParent((MenuItem)sender)));

      //exist
      if(placementTarget != null)
      {
        var iRow = Grid.GetRow(placementTarget);

        PreserveOldStatus(out UndoRedoParam param);

        this.undoRedoStack.Begin();
          var rowInsert = new RowDefinition
          {
            Height = new GridLength(
              1,
              GridUnitType.Star),
            MinHeight = BlockMinHeight
          };
          // The new row is equal-share star sized like the others and goes at index iRow + 1.
          this.grdMain.RowDefinitions.Insert(iRow + 1, rowInsert);

          //update splitter and textbox
          for(var i = 0; i < this.grdMain.Children.Count; i++)
        {
          // Walks by index and only changes attached properties, so no element is added or removed
          // during the walk.
          var element = this.grdMain.Children[i];

          if((element is TextBox && !element.Equals(this.moveTextBox)) ||
              (element is Image) ||
              (element is GridSplitter))
          {
            // Read before the border adjustments: for a bottom border below the insertion the
            // later SetRow overwrites rather than adds, so it moves down by one row in either
            // case.
            var iRowTarget = Grid.GetRow(element);

            //modified left splitter for new row
            if(element is GridSplitter)
            {
              // Left and right borders span every row, so they grow by one.
              if((((GridSplitter)element).Name == "LeftBorderSplitter") ||
                  (((GridSplitter)element).Name == "RightBorderSplitter"))
              {
                Grid.SetRowSpan(element,
                  Grid.GetRowSpan(element) + 1);
              }

              //modified bottom splitter for new row
              if(((GridSplitter)element).Name == "BottomBorderSplitter")
              {
                Grid.SetRow(element,
                  Grid.GetRow(element) + 1);
              }
            }

            //modified TextBox and other splitter
            if(iRowTarget >= (iRow + 1))
            {
              // Everything starting at or below the new row index moves down one row.
              Grid.SetRow(element, iRowTarget + 1);
            }
          }
        }

          //add new TextBox and splitter
          for(var i = 0; i < this.grdMain.ColumnDefinitions.Count; i++)
        {
            // One single cell per column fills the new row.
            this.CreateAndAddTextBox(iRow + 1, i);
        }

        // The count already includes the new row. If the clicked row was not the old last row, the
        // new row gets row splitters on its bottom edge; otherwise the new row is last, and the
        // splitters go on the clicked row's bottom edge between it and the new row. With 3 rows,
        // clicking row 2 gives 2 < 2 false, so the splitters land in row 2.
        if(iRow < (this.grdMain.RowDefinitions.Count - 2))
        {
          for(var i = 0; i < this.grdMain.ColumnDefinitions.Count; i++)
          {
              this.CreateAndAddSplitter(iRow + 1, i, true);
          }
        }
        else
        {
          for(var i = 0; i < this.grdMain.ColumnDefinitions.Count; i++)
          {
              this.CreateAndAddSplitter(iRow, i, true);
            }
        }

        // Column splitters on the right edge of every new cell except the last, which has the
        // right border.
        for(var i = 0; i < this.grdMain.ColumnDefinitions.Count - 1; i++)
        {
            this.CreateAndAddSplitter(iRow + 1, i, false);
        }

        this.undoRedoStack.SaveStatus(param);
        this.undoRedoStack.End();
      }
    }


    /// <summary>
    /// Inserts a column right of the clicked cell's first column, mirroring AddRow with columns in
    /// place of rows, up to 16 columns, as one undo step.
    /// </summary>
    public void AddColumn(object sender, RoutedEventArgs e)
    {
      if(this.grdMain.ColumnDefinitions.Count == 16)
      {
        Ui.MessageBox.Show(
          (string)Application.Current.TryFindResource("PMMaxColumn"));
        return;
      }

      var placementTarget =
        ContextMenuService.GetPlacementTarget(
          LogicalTreeHelper.GetParent(
            LogicalTreeHelper.GetParent((MenuItem)sender)));

      //exist
      if(placementTarget != null)
      {
        PreserveOldStatus(out UndoRedoParam param);

        this.undoRedoStack.Begin();
            // Read after Begin but before any change, so the grid is still as the snapshot
            // recorded it.
            var iColumn = Grid.GetColumn(placementTarget);

          var colInsert = new ColumnDefinition
          {
            Width = new GridLength(
              1,
              GridUnitType.Star),
            MinWidth = BlockMinWidth
          };
          this.grdMain.ColumnDefinitions.Insert(iColumn + 1, colInsert);

          //update border splitter and textbox
          for(var i = 0; i < this.grdMain.Children.Count; i++)
        {
          var element = this.grdMain.Children[i];

          if(((element is TextBox) && !element.Equals(this.moveTextBox)) ||
              (element is Image) ||
              (element is GridSplitter))
          {
            // Read before the border adjustments, so a right border also matched by the shift
            // below is moved by one column, not two.
            var iColumnTarget = Grid.GetColumn(element);

            //modified top splitter for new column
            if(element is GridSplitter)
            {
              // Top and bottom borders span every column, so they widen by one.
              if((((GridSplitter)element).Name == "TopBorderSplitter") ||
                  (((GridSplitter)element).Name == "BottomBorderSplitter"))
              {
                Grid.SetColumnSpan(
                  element,
                  Grid.GetColumnSpan(element) + 1);
              }

              //modified right splitter for new column
              if(((GridSplitter)element).Name == "RightBorderSplitter")
              {
                Grid.SetColumn(
                  element,
                  Grid.GetColumn(element) + 1);
              }
            }

            //modified TextBox and other slitter
            if(iColumnTarget >= (iColumn + 1))
            {
              // Everything starting at or after the new column index moves right one column.
              Grid.SetColumn(element, iColumnTarget + 1);
            }
          }
        }

          //add new TextBox
          for(var i = 0; i < this.grdMain.RowDefinitions.Count; i++)
        {
            this.CreateAndAddTextBox(i, iColumn + 1);
        }

        //add new splitter
        for(var i = 0; i < (this.grdMain.RowDefinitions.Count - 1); i++)
        {
            // Row splitters on the bottom edge of every new cell except the last row, which has
            // the bottom border.
            this.CreateAndAddSplitter(i, iColumn + 1, true);
        }

        // The count includes the new column. If the clicked column was not the old last one, the
        // new column gets column splitters on its right edge; otherwise they go on the clicked
        // column's right edge, between it and the new last column.
        if(iColumn < (this.grdMain.ColumnDefinitions.Count - 2))
        {
          for(var i = 0; i < this.grdMain.RowDefinitions.Count; i++)
          {
              this.CreateAndAddSplitter(i, iColumn + 1, false);
          }
        }
        else
        {
          for(var i = 0; i < this.grdMain.RowDefinitions.Count; i++)
          {
              this.CreateAndAddSplitter(i, iColumn, false);
          }
        }

        this.undoRedoStack.SaveStatus(param);
        this.undoRedoStack.End();
      }
    }

    /// <summary>
    /// Appends a placeholder field to the clicked cell's text. The menu item may be nested at any
    /// depth, so parents are climbed while they are MenuItem objects to reach the context menu
    /// whose placement target is the cell.
    /// </summary>
    public void AddField(object sender, RoutedEventArgs e)
    {
      var item = sender as MenuItem;
      if(item == null)
      {
        return;
      }

      var parent = LogicalTreeHelper.GetParent(item);
      // Compares the exact type name, so the climb stops at the first parent that is not precisely
      // a MenuItem.
      while((parent != null) && parent.GetType().Name == "MenuItem")
      {
        parent = LogicalTreeHelper.GetParent(parent);
      }

      var placementTarget = ContextMenuService.GetPlacementTarget(parent);

      if(placementTarget == null)
      {
        return;
      }

      var iRow = Grid.GetRow(placementTarget);
      var iColumn = Grid.GetColumn(placementTarget);
      var iRowSpan = Grid.GetRowSpan(placementTarget);
      var iColumnSpan = Grid.GetColumnSpan(placementTarget);

      PreserveOldStatus(out UndoRedoParam param);
      this.undoRedoStack.Begin();

      TextBox txt = null;
      // A text cell gets the field directly, without opening the editor.
      if(placementTarget is TextBox)
      {
        txt = (TextBox)placementTarget;
      }
      else if(placementTarget is Image)
      {
        // An image cell is first replaced by a new text box in the same place, span and padding.
        txt = this.CreateTextBox();
        Grid.SetRow(txt, iRow);
        Grid.SetColumn(txt, iColumn);
        Grid.SetRowSpan(txt, iRowSpan);
        Grid.SetColumnSpan(txt, iColumnSpan);
        HeaderFooterEditorHelper.SetPaddingToUi(iRow, iColumn, txt);

        this.grdMain.Children.Remove(placementTarget);
        this.grdMain.Children.Insert(0, txt);
        Panel.SetZIndex(txt, LevelTextImage);
      }

      // The field name comes from the last TextBlock in the menu item's header;
      // Placeholders.MenuTextEvaluate maps that menu text to a placeholder, and Fieldify turns it
      // into the text added to the cell.
      string placeholder = null;

      if((item.Header is StackPanel stackPanel) &&
          (stackPanel.Children.Count > 0))
      {
        if(stackPanel.Children[stackPanel.Children.Count - 1] is TextBlock tb)
        {
          placeholder =
            Placeholders.MenuTextEvaluate(
              tb.Text);
        }
      }

      if(placeholder != null)
      {
        txt.Text +=
          Placeholders.Fieldify(placeholder);
      }

      // An undo step is recorded even when no placeholder was found, since an image may already
      // have been replaced.
      this.undoRedoStack.SaveStatus(param);
      this.undoRedoStack.End();
    }

    /// <summary>
    /// Removes the clicked cell's first row, shrinking elements that span across it, moving later
    /// content up and adjusting the borders, as one undo step; a single-row grid is refused with a
    /// message.
    /// </summary>
    public void DeleteRow(object sender, RoutedEventArgs e)
    {
      if(this.grdMain.RowDefinitions.Count == 1)
      {
        var strMessage =
          (string)Application.Current.TryFindResource(
            "PMDeleteLastRow");
        var strTitle =
          (string)Application.Current.TryFindResource(
            "PMMessageTitleHint");
        Ui.MessageBox.Show(
          strMessage,
          strTitle);
        return;
      }

      var placementTarget =
        ContextMenuService.GetPlacementTarget(
          LogicalTreeHelper.GetParent(
            LogicalTreeHelper.GetParent((MenuItem)sender)));

      //exist
      if(placementTarget != null)
      {
        // Removals are collected for after the loop; the other changes only touch attached
        // properties.
        var iRow = Grid.GetRow(placementTarget);
        var elementsToBeDeleted =
          new List<UIElement>();
        // Set when a spanning cell loses its last row; its origin, columns and span are kept so
        // row splitters can be restored under its new bottom edge.
        var bContinueRow = false;

        var iColumnSpan = 1;
        var iRowOrigin = 0;
        var iColumnOrigin = 0;
        var iRowSpan = 1;

        PreserveOldStatus(out UndoRedoParam param);
        this.undoRedoStack.Begin();
          foreach(UIElement element in this.grdMain.Children)
        {
          if(element != null)
          {
            if(((element is TextBox) &&
                (!element.Equals(this.moveTextBox))) ||
                (element is Image) ||
                (element is GridSplitter))
            {
              // Row and span are read before any change, so the later SetRowSpan and SetRow
              // overwrite rather than adding to the border adjustments.
              var iRowTarget = Grid.GetRow(element);
              var iRowSpanTarget = Grid.GetRowSpan(element);

              //deal splitter of boder
              if(element is GridSplitter)
              {
                var splitter = (GridSplitter)element;
                // The top border stays at row 0 and is skipped entirely.
                if(splitter.Name == "TopBorderSplitter")
                {
                  continue;
                }

                // Left and right borders lose one row of span, never going below 1.
                if((splitter.Name == "LeftBorderSplitter") ||
                    (splitter.Name == "RightBorderSplitter"))
                {
                  if(Grid.GetRowSpan(element) > 1)
                  {
                    Grid.SetRowSpan(element, Grid.GetRowSpan(element) - 1);
                  }
                }

                // The bottom border moves up one row with the rows below; as a border it is never
                // deleted, even when its own row is removed.
                if(splitter.Name == "BottomBorderSplitter")
                {
                  if(Grid.GetRow(element) > 0)
                  {
                    Grid.SetRow(element, Grid.GetRow(element) - 1);
                  }
                }
              }

              //deal deleted row = last row and touch last row splitter
              if(((iRow == (this.grdMain.RowDefinitions.Count - 1)) &&
                (iRowTarget == (iRow - 1))) &&
                (element is GridSplitter) &&
                ((GridSplitter)element).Name.Contains("RowSplitter"))
              {
                // When the last row is removed, the row splitters on the bottom of the row above
                // would now lie on the grid's bottom edge, so they are removed.
                elementsToBeDeleted.Add(element);
              }

              //deal element is textbox or splitter on deleted row
              if(((iRowTarget + iRowSpanTarget - 1) >= iRow) &&
                  (iRowSpanTarget > 1) &&
                  (iRow >= iRowTarget))
              {
                // Elements spanning over the deleted row lose one row of span, the borders
                // included. Example: a cell at row 1 spanning 3 rows in a 5-row grid, with row 3
                // deleted, becomes 2 rows high.
                Grid.SetRowSpan(element, iRowSpanTarget - 1);

                // In that example the deleted row was the cell's last and not the grid's last, so
                // 1 + 3 - 1 = 3 < 4 and the cell is remembered; its bottom splitters lived in row
                // 3 and are removed below.
                if((((iRowTarget + iRowSpanTarget - 1) < (this.grdMain.RowDefinitions.Count - 1)) &&
                  ((iRowTarget + iRowSpanTarget - 1) == iRow)))
                {
                  iColumnSpan = Grid.GetColumnSpan(element);
                  iRowOrigin = iRowTarget;
                  iColumnOrigin = Grid.GetColumn(element);
                  iRowSpan = iRowSpanTarget;
                  bContinueRow = true;
                }
              }

              // Non-border splitters in the deleted row and single-row cells there are removed; a
              // multi-row cell starting there keeps its row and has already lost one row of span,
              // so it now covers the rows below.
              if(iRowTarget == iRow)
              {
                //delete splitter and one row textbox
                if(element is GridSplitter)
                {
                  var splitter = (GridSplitter)element;
                  if(!splitter.Name.Contains("BorderSplitter"))
                  {
                    elementsToBeDeleted.Add(element);
                  }
                }
                else if(iRowSpanTarget <= 1)
                {
                  elementsToBeDeleted.Add(element);
                }
              }
              else if(iRowTarget > iRow)
              {
                // Anything below the deleted row moves up by one.
                Grid.SetRow(element, iRowTarget - 1);
              }
            }
          }
        }

        // The definition is removed only after all elements are adjusted, while their rows still
        // refer to the old layout.
        this.grdMain.RowDefinitions.RemoveAt(iRow);

        //delete unused splitter and one row textbox
        foreach(var element in elementsToBeDeleted)
        {
          this.grdMain.Children.Remove(element);
        }

        //need update the prewious TextBox
        if(bContinueRow)
        {
          // Restores row splitters along the shortened cell's bottom edge; in the example they go
          // in row 1 + 3 - 2 = 2 for each column it spans.
          for(var i = 0; i < iColumnSpan; i++)
          {
            var rowSplitter = this.CreateSplitter(true);
            Grid.SetRow(rowSplitter, iRowOrigin + iRowSpan - 2);
            Grid.SetColumn(rowSplitter, iColumnOrigin + i);
            Grid.SetColumnSpan(rowSplitter, 1);
          this.grdMain.Children.Add(rowSplitter);

          Panel.SetZIndex(
            rowSplitter,
            LevelSplitter);
        }
      }
      this.undoRedoStack.SaveStatus(param);
      this.undoRedoStack.End();
    }
  }

    /// <summary>
    /// Removes the clicked cell's first column, shrinking elements that span across it and moving
    /// later content left, as one undo step; a single-column grid is refused with a message.
    /// </summary>
    public void DeleteColumn(object sender, RoutedEventArgs e)
    {
      if(this.grdMain.ColumnDefinitions.Count == 1)
      {
        var strMessage =
          (string)Application.Current.TryFindResource(
            "PMDeleteLastColumn");
        var strTitle =
          (string)Application.Current.TryFindResource(
            "PMMessageTitleHint");
        Ui.MessageBox.Show(
          strMessage,
          strTitle);
        return;
      }

      var placementTarget =
        ContextMenuService.GetPlacementTarget(
          LogicalTreeHelper.GetParent(
            LogicalTreeHelper.GetParent((MenuItem)sender)));

      //exist
      if(placementTarget != null)
      {
        PreserveOldStatus(out UndoRedoParam param);
        this.undoRedoStack.Begin();
            // Read after the snapshot so the undo step matches the grid before the change.
            var iColumn = Grid.GetColumn(placementTarget);
        var elementsToBeDeleted =
          new List<UIElement>();
        // Set when a spanning cell loses its last column, so column splitters can be restored
        // along its new right edge.
        var bContinueColumn = false;

        var iColumnOrigin = 0;
        var iRowOrigin = 0;
        var iRowSpan = 1;
        var iColumnSpan = 1;

        foreach(UIElement element in this.grdMain.Children)
        {
          if(element != null)
          {
            if(((element is TextBox) &&
                (!element.Equals(this.moveTextBox))) ||
                (element is Image) ||
                (element is GridSplitter))
            {
              var iColumnTarget = Grid.GetColumn(element);
              var iColumnSpanTarget = Grid.GetColumnSpan(element);

              //deal touch last column splitter
              if((iColumn == (this.grdMain.ColumnDefinitions.Count - 1))
                && (iColumnTarget == (iColumn - 1)))
              {
                // When the last column is removed, elements in the column before it are handled
                // here: top and bottom borders starting there lose one column of span and a right
                // border there moves left.
                if(element is GridSplitter)
                {
                  var splitter = (GridSplitter)element;
                  if((splitter.Name == "TopBorderSplitter") ||
                      (splitter.Name == "BottomBorderSplitter"))
                  {
                    if(Grid.GetColumnSpan(element) > 1)
                    {
                      Grid.SetColumnSpan(element, Grid.GetColumnSpan(element) - 1);
                    }
                  }

                  if(splitter.Name == "RightBorderSplitter")
                  {
                    if(Grid.GetColumn(element) > 0)
                    {
                      Grid.SetColumn(element, Grid.GetColumn(element) - 1);
                    }
                  }
                }

                // Column splitters in the column before a removed last column would now lie on the
                // right edge, so they are removed.
                if(((element is GridSplitter) &&
                    (((GridSplitter)element).Name.Contains("ColumnSplitter"))))
                {
                  elementsToBeDeleted.Add(element);
                }
              }

              //deal touched TextBox and GridSplitter on deleted columns
              if(((iColumnTarget + iColumnSpanTarget - 1) >= iColumn) &&
                        (iColumnSpanTarget > 1) &&
                            (iColumn >= iColumnTarget))
              {
                // Elements spanning over the deleted column lose one column of span.
                Grid.SetColumnSpan(element, iColumnSpanTarget - 1);

                // The deleted column was this element's last and not the grid's last, so its
                // right-edge splitters, which lived in the deleted column, must be restored.
                if(((iColumnTarget + iColumnSpanTarget - 1) < (this.grdMain.ColumnDefinitions.Count - 1)) &&
                    ((iColumnTarget + iColumnSpanTarget - 1) == iColumn))
                {
                  iRowSpan = Grid.GetRowSpan(element);
                  iRowOrigin = Grid.GetRow(element);
                  iColumnOrigin = iColumnTarget;
                  iColumnSpan = iColumnSpanTarget;
                  bContinueColumn = true;
                }
              }

              // Non-border splitters in the deleted column and single-column cells there are
              // removed; a multi-column cell starting there keeps its column with its reduced
              // span.
              if(iColumnTarget == iColumn)
              {
                if(element is GridSplitter)
                  {
                  var splitter = (GridSplitter)element;
                  if(!splitter.Name.Contains("BorderSplitter"))
                  {
                    elementsToBeDeleted.Add(element);
                  }
                  }
                else if(iColumnSpanTarget <= 1)
                  {
                    elementsToBeDeleted.Add(element);
                  }
                }
                else if(iColumnTarget > iColumn)
                {
                  // Anything right of the deleted column moves left by one.
                  Grid.SetColumn(element, iColumnTarget - 1);
                }
              }
            }
          }

          // Removed only after the element pass, as in DeleteRow.
          this.grdMain.ColumnDefinitions.RemoveAt(iColumn);

        foreach(var element in elementsToBeDeleted)
        {
          this.grdMain.Children.Remove(element);
        }

        if(bContinueColumn)
        {
          // One column splitter per row of the shortened cell, in its new last column
          // iColumnOrigin + iColumnSpan - 2.
          for(var i = 0; i < iRowSpan; i++)
          {
            var columnSplitter = this.CreateSplitter(false);
            Grid.SetRow(columnSplitter, iRowOrigin + i);
            Grid.SetColumn(columnSplitter, iColumnOrigin + iColumnSpan - 2);
            Grid.SetRowSpan(columnSplitter, 1);
          this.grdMain.Children.Add(columnSplitter);

          Panel.SetZIndex(
            columnSplitter,
            LevelSplitter);
        }
      }

      this.undoRedoStack.SaveStatus(param);
      this.undoRedoStack.End();
    }
  }

    /// <summary>
    /// Empties the clicked cell: text is cleared, and an image is replaced by an empty text box in
    /// the same place and span; each case is one undo step.
    /// </summary>
    public void DeleteCellContent(object sender, RoutedEventArgs e)
    {
      var placementTarget =
        ContextMenuService.GetPlacementTarget(
          LogicalTreeHelper.GetParent(
            LogicalTreeHelper.GetParent((MenuItem)sender)));

      //exist
      if(placementTarget != null)
      {
        var iRow = Grid.GetRow(placementTarget);
        var iColumn = Grid.GetColumn(placementTarget);

        // Splitters share row and column values with cells; for them neither branch applies and
        // the search goes on.
        foreach(UIElement element in this.grdMain.Children)
        {
          if(element != null)
          {
            var iRowTarget = Grid.GetRow(element);
            var iColumnTarget = Grid.GetColumn(element);
            var iRowSpanTarget = Grid.GetRowSpan(element);
            var iColumnSpanTarget = Grid.GetColumnSpan(element);

            // Matches by origin only, so a cell is found only when the menu was opened on the
            // element starting at that position.
            if((iRowTarget == iRow) && (iColumnTarget == iColumn))
            {
              PreserveOldStatus(out UndoRedoParam param);
              if((element is TextBox) && !element.Equals(this.moveTextBox))
              {
                ((TextBox)element).Text = null;

                // Returning right after the change also ends the enumeration before Children is
                // changed further.
                this.undoRedoStack.Begin();
                this.undoRedoStack.SaveStatus(param);
                this.undoRedoStack.End();
                return;
              }
              else if(element is Image)
              {
                // The replacement text box copies the image's place, spans and position-based
                // padding.
                var txt = this.CreateTextBox();
                Grid.SetRow(txt, iRowTarget);
                Grid.SetColumn(txt, iColumnTarget);
                Grid.SetRowSpan(txt, iRowSpanTarget);
                Grid.SetColumnSpan(txt, iColumnSpanTarget);
                HeaderFooterEditorHelper.SetPaddingToUi(
                  iRowTarget,
                  iColumnTarget,
                  txt);

              //set to default for image placed
              this.SetToolbarDefault();

              this.grdMain.Children.Remove(placementTarget);
              this.grdMain.Children.Insert(
                0,
                txt);
              Panel.SetZIndex(
                txt,
                LevelTextImage);

                this.undoRedoStack.Begin();
                this.undoRedoStack.SaveStatus(param);
                this.undoRedoStack.End();
                return;
	            }
            }
          }
        }
      }
    }

    /// <summary>
    /// Clears both kinds of selection: the cell rectangle and its corners, and the splitter list
    /// with its colours and masks. Several handlers call it with null arguments.
    /// </summary>
    public void Cancel(object sender, RoutedEventArgs e)
    {
      //cancel regionselection
      this.selectionRect.Width = 0.0;
      this.selectionRect.Height = 0.0;
      this.selectionRect.Visibility = Visibility.Hidden;

      //update colors
      foreach(var element in this.grdMain.Children)
      {
        // Every splitter gets the default background, not only the selected ones.
        if(element is GridSplitter splitter)
          {
          splitter.Background = this.brushDefaultSplitter;
          }
        }

      //update selected splitter
        foreach(var splitter in this.selectedSplitters)
        {
          if(splitter.OpacityMask == this.brushSelectedHiddenSplitter)
          {
            splitter.OpacityMask = this.brushHiddenSplitter;
          }
        }

        //clear selectedspliter list
      this.selectedSplitters.Clear();

      this.DisableSelectedSplitterButtons();
      this.EnableGrossSplitterButtons();

      this.statusselect.Content = "";

      //clean region index
      this.iStartRow = -1;
      this.iStartColumn = -1;
      this.iEndRow = -1;
      this.iEndColumn = -1;
    }

    /// <summary>
    /// Toggles splitter visibility from the splitter context menu. Without a selection only the
    /// clicked splitter toggles: a null mask becomes hidden and any mask, hover-hidden included,
    /// becomes shown.
    /// </summary>
    public void menuHideSplitter_Click(object sender, RoutedEventArgs e)
    {
      if(this.selectedSplitters.Count == 0)
      {
        var placementTarget =
          ContextMenuService.GetPlacementTarget(
            LogicalTreeHelper.GetParent((MenuItem)sender));

        //exist
        if(placementTarget is GridSplitter splitter)
      {
        if(splitter.OpacityMask == null)
        {
          splitter.OpacityMask = this.brushHiddenSplitter;
        }
        else
        {
            splitter.OpacityMask = null;
        }
      }
      }
      else
      {
        // With a selection, the first selected splitter decides one mask for all: if it is shown
        // they all become hidden, otherwise they all become shown.
        var isFirst = true;
        Brush toggleMask = null;
        foreach(var splitter in this.selectedSplitters)
        {
          //if some of selected splitters are hidden, it will show
          if(splitter != null)
          {
            if(isFirst)
            {
              if(splitter.OpacityMask == null)
              {
                toggleMask = this.brushHiddenSplitter;
              }
              else
              {
                toggleMask = null;
              }

              splitter.OpacityMask = toggleMask;
              isFirst = false;
            }
            else
            {
              splitter.OpacityMask = toggleMask;
            }

            splitter.Background = this.brushDefaultSplitter;
          }
        }
      }

      // The list is emptied here without calling DeselectSplitters.
      this.selectedSplitters.Clear();
    }


    /// <summary>
    /// Rebuilds the grid with the row and column counts from a dialog; on success selection, editor
    /// and undo history are reset, so the rebuild itself cannot be undone.
    /// </summary>
    private void menuResetGrid_Click(object sender, RoutedEventArgs e)
    {
      var dlg =
        new GridDimensionsDialog()
        {
          Owner = this
        };
      var result = dlg.ShowDialog();
      if(result == true)
      {
        // CreateTable leaves the grid untouched and returns false when the counts are out of
        // range.
        if(this.CreateTable(
          this.grdMain,
          dlg.RowCount,
          dlg.ColumnCount,
          this.dPageWidth,
          this.dPageHeight,
          this.margins))
        {
          this.SetGridDefault();
          this.SetToolbarDefault();
        }
      }
    }

    /// <summary>
    /// Cancel runs after the undo because the stored selection corners may not fit the restored
    /// layout.
    /// </summary>
    private void menuUndo_Click(object sender, RoutedEventArgs e)
    {
      this.undoRedoStack.Undo();
      this.Cancel(null, null);
    }

    private void menuRedo_Click(object sender, RoutedEventArgs e)
    {
      this.undoRedoStack.Redo();
      this.Cancel(null, null);
    }

    /// <summary>
    /// Saves the serialized grid as a .xaml file chosen by the user.
    /// </summary>
    private void menuExportText_Click(object sender, RoutedEventArgs e)
    {
      var dlg = new System.Windows.Forms.SaveFileDialog
      {
        Filter = "XAML Files (*.xaml)|*.xaml"
      };
      var result = dlg.ShowDialog();
      if(result == System.Windows.Forms.DialogResult.OK)
      {
        // GetOutputString changes the live grid for serialization (menus, handlers' visual state,
        // image sources, editor removed), so the same string is loaded back with SetGridString to
        // restore an editable grid, which also clears the undo history.
        var strXaml = this.GetOutputString();

        var sw = new StreamWriter(dlg.FileName);
        sw.Write(strXaml);

        sw.Close();
        sw.Dispose();

        this.SetGridString(
          strXaml,
          this.grdMain.Width,
          this.grdMain.Height,
          this.margins);
      }
    }

    /// <summary>
    /// A press on an image acts like a single press on a text cell: selection cleared, anchor set,
    /// end reset, editor hidden and its edit written back.
    /// </summary>
    private void image_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      var image = sender as Image;

      //cancel
      this.Cancel(null,
                  null);
      if(image != null)
      {
        this.iStartRow = Grid.GetRow(image);
        this.iStartColumn = Grid.GetColumn(image);

        this.iEndRow = -1;
        this.iEndColumn = -1;
      }

      if(this.moveTextBox != null)
      {
        this.moveTextBox.Visibility = Visibility.Hidden;
      }
    }

    /// <summary>
    /// Hides the hover highlight when the mouse leaves an image, unless a drag is in progress.
    /// </summary>
    private void image_MouseLeave(object sender, MouseEventArgs e)
    {
      //end drag
      if((sender is Image) &&
          (this.iEndColumn == -1) &&
          (this.iEndRow == -1) &&
          (Mouse.LeftButton == MouseButtonState.Released))
      {
        this.selectionRect.Visibility = Visibility.Hidden;
      }
    }

    /// <summary>
    /// Highlights an image cell under the mouse including its spans, when no drag is in progress.
    /// </summary>
    private void image_MouseEnter(object sender, MouseEventArgs e)
    {
      //moving regionselection
      if(sender is Image image &&
          this.iEndColumn == -1 &&
            this.iEndRow == -1 &&
              Mouse.LeftButton == MouseButtonState.Released)
      {
        var iRow = Grid.GetRow(image);
        var iColumn = Grid.GetColumn(image);
        var iRowSpan = Grid.GetRowSpan(image);
        var iColumnSpan = Grid.GetColumnSpan(image);

        HeaderFooterEditorHelper.SetRegionSelection(this.grdMain,
                                                    this.selectionRect,
                                                    iRow,
                                                    iRow,
                                                    iColumn,
                                                    iColumn,
                                                    iRowSpan,
                                                    iColumnSpan,
                                                    1,
                                                    1,
                                                    this.isAnimated,
                                                    this.gsLeftBorder,
                                                    this.gsTopBorder,
                                                    this.selectionColor);
      }
    }

    /// <summary>
    /// The only path by which edits reach the grid: whenever the editor stops being visible, its
    /// text and formatting go to the working cell and the toolbar resets.
    /// </summary>
    private void moveTextBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      if(this.moveTextBox != null)
      {
        //update TextBox content
        if(!Visibility.Hidden.Equals(e.OldValue) &&
          !this.MoveTextBoxIsVisible())
        {
          this.SetTextAtPosition(
            this.grdMain,
            this.iWorkingRow,
            this.iWorkingColumn,
            this.moveTextBox);
          this.SetToolbarDefault();
        }
      }
    }

    /// <summary>
    /// Replaces the grid's content with iRow x iColumn equal star-sized cells, inner splitters and
    /// four borders, then applies size and margin; nothing changes when the helper rejects the
    /// counts.
    /// </summary>
    private bool CreateTable(Grid grdMain, int iRow, int iColumn, double dWidth, double dHeight, Thickness tknMargin)
    {
      var bCreateSuccessed =
        HeaderFooterEditorHelper.IsNumberInRowColumnRanges(
          iRow,
          iColumn);

      if(bCreateSuccessed)
      {
        // Clearing Children also removes the editor and old borders; the editor is added again on
        // the next edit.
        grdMain.RowDefinitions.Clear();
        grdMain.ColumnDefinitions.Clear();
        grdMain.Children.Clear();

        App.CollectGarbage();


        for(var i = 0; i < iRow; i++)
        {
          var rowDefinition = new RowDefinition
          {
            Height = new GridLength(
              1.0,
              GridUnitType.Star),
            MinHeight = BlockMinHeight
          };
          grdMain.RowDefinitions.Add(rowDefinition);
        }

        for(var i = 0; i < iColumn; i++)
        {
          var columnDefinition = new ColumnDefinition
          {
            Width = new GridLength(
              1.0,
              GridUnitType.Star),
            MinWidth = BlockMinWidth
          };
          grdMain.ColumnDefinitions.Add(columnDefinition);
        }

        // Example for 3 x 3: 9 text boxes, 2 x 3 = 6 row splitters, 2 x 3 = 6 column splitters and
        // 4 borders, 25 children in all.
        for(var i = 0; i < iRow; i++)
        {
          for(var j = 0; j < iColumn; j++)
          {
            var txb = this.CreateTextBox();

            HeaderFooterEditorHelper.SetPaddingToUi(
              i,
              j,
              txb);

            Grid.SetColumn(txb, j);
            Grid.SetRow(txb, i);
            grdMain.Children.Add(txb);

            Panel.SetZIndex(
              txb,
              LevelTextImage);
          }
        }

        //horizontal splitter
        for(var i = 0; i < (iRow - 1); i++)
        {
          for(var j = 0; j < iColumn; j++)
          {
            var gridSplitterRow = this.CreateSplitter(true);

            Grid.SetRow(gridSplitterRow, i);
            Grid.SetColumn(gridSplitterRow, j);
            Grid.SetColumnSpan(gridSplitterRow, 1);
            grdMain.Children.Add(gridSplitterRow);

            Panel.SetZIndex(
              gridSplitterRow,
              LevelSplitter);
          }
        }

        //vertical splitter
        for(var i = 0; i < (iColumn - 1); i++)
        {
          for(var j = 0; j < iRow; j++)
          {
            var gridSplitterColumn = this.CreateSplitter(false);

            Grid.SetRow(gridSplitterColumn, j);
            Grid.SetColumn(gridSplitterColumn, i);
            Grid.SetRowSpan(gridSplitterColumn, 1);
            grdMain.Children.Add(gridSplitterColumn);

            Panel.SetZIndex(
              gridSplitterColumn,
              LevelSplitter);
          }
        }
        grdMain.Margin = new Thickness(
          tknMargin.Left,
          tknMargin.Top,
          tknMargin.Right,
          tknMargin.Bottom);
        grdMain.Width = dWidth;
        grdMain.Height = dHeight;

        this.CreateBorder(
          grdMain,
          iRow,
          iColumn,
          this.gsLeftBorder,
          this.gsTopBorder,
          this.gsRightBorder,
          this.gsBottomBorder);
      }

      return bCreateSuccessed;
    }

    /// <summary>
    /// The border parameters are replaced by new splitters at once and the fields are assigned at
    /// the end, so the values passed in are not used. The four fixed names are how AddRow,
    /// AddColumn, the delete commands and SetGridString recognise borders.
    /// </summary>
    private void CreateBorder(Grid grdMain, int iRow, int iColumn, GridSplitter gsLeftBorder, GridSplitter gsTopBorder, GridSplitter gsRightBorder, GridSplitter gsBottomBorder)
    {
      //left boder splitter
      gsLeftBorder = new GridSplitter
      {
        Background = this.brushDefaultSplitter,
        ContextMenu =
          this.contextMenus.SplitterMenu,
        Width = 2.0,
        HorizontalAlignment =
          HorizontalAlignment.Left,
        VerticalAlignment =
          VerticalAlignment.Stretch,
        Name = "LeftBorderSplitter"
      };

      // Borders get the same hover and press handling as inner splitters, so they can be selected,
      // resized and hidden too.
      var enterListener = new
        Listener<MouseEventArgs>(this.splitter_MouseEnter);

      _ = this.mouseWeakEvnetSet.Add(
        new (gsLeftBorder, enterListener));
      MouseEnterManager.AddListener(
        gsLeftBorder,
        enterListener);

      var leaveListener = new
        Listener<MouseEventArgs>(this.splitter_MouseLeave);

      _ = this.mouseWeakEvnetSet.Add(
        new (gsLeftBorder, leaveListener));
      MouseLeaveManager.AddListener(
        gsLeftBorder,
        leaveListener);

      var downListener = new
        Listener<MouseButtonEventArgs>(
            this.splitter_MouseLeftButtonDown);

      _ = this.mouseButtonWeakEvnetSet.Add(
        new (gsLeftBorder, downListener));
      PreLButtonDownManager.AddListener(gsLeftBorder, downListener);

      // Left and right borders span all rows, top and bottom borders all columns; the right border
      // sits in the last column and the bottom border in the last row.
      Grid.SetRow(gsLeftBorder, 0);
      Grid.SetColumn(gsLeftBorder, 0);
      Grid.SetRowSpan(gsLeftBorder, iRow);

      //top border splitter
      gsTopBorder = new GridSplitter
      {
        Background = this.brushDefaultSplitter,
        ContextMenu =
          this.contextMenus.SplitterMenu,
        Height = 2.0,
        HorizontalAlignment =
          HorizontalAlignment.Stretch,
        VerticalAlignment =
          VerticalAlignment.Top,
        Name = "TopBorderSplitter"
      };

      var enterListener1 = new
        Listener<MouseEventArgs>(this.splitter_MouseEnter);

      _ = this.mouseWeakEvnetSet.Add(
        new (gsTopBorder, enterListener1));
      MouseEnterManager.AddListener(
        gsTopBorder,
        enterListener1);

      var leaveListener1 = new
        Listener<MouseEventArgs>(this.splitter_MouseLeave);

      _ = this.mouseWeakEvnetSet.Add(
        new (gsTopBorder, leaveListener1));
      MouseLeaveManager.AddListener(
        gsTopBorder,
        leaveListener1);

      var downListener1 = new
        Listener<MouseButtonEventArgs>(
            this.splitter_MouseLeftButtonDown);

      _ = this.mouseButtonWeakEvnetSet.Add(
        new (gsTopBorder, downListener1));
      PreLButtonDownManager.AddListener(gsTopBorder, downListener1);

      Grid.SetRow(gsTopBorder, 0);
      Grid.SetColumn(gsTopBorder, 0);
      Grid.SetColumnSpan(gsTopBorder, iColumn);

      //right border splitter
      gsRightBorder = new GridSplitter
      {
        Background = this.brushDefaultSplitter,
        ContextMenu =
          this.contextMenus.SplitterMenu,
        Width = 2.0,
        HorizontalAlignment =
          HorizontalAlignment.Right,
        VerticalAlignment =
          VerticalAlignment.Stretch,
        Name = "RightBorderSplitter"
      };

      var enterListener2 = new
        Listener<MouseEventArgs>(this.splitter_MouseEnter);

      _ = this.mouseWeakEvnetSet.Add(
        new (gsRightBorder, enterListener2));
      MouseEnterManager.AddListener(
        gsRightBorder,
        enterListener2);

      var leaveListener2 = new
        Listener<MouseEventArgs>(this.splitter_MouseLeave);

      _ = this.mouseWeakEvnetSet.Add(
        new (gsRightBorder, leaveListener2));
      MouseLeaveManager.AddListener(
        gsRightBorder,
        leaveListener2);

      var downListener2 = new
        Listener<MouseButtonEventArgs>(
            this.splitter_MouseLeftButtonDown);

      _ = this.mouseButtonWeakEvnetSet.Add(
        new (gsRightBorder, downListener2));
      PreLButtonDownManager.AddListener(gsRightBorder, downListener2);

      Grid.SetRow(gsRightBorder, 0);
      Grid.SetColumn(gsRightBorder, iColumn - 1);
      Grid.SetRowSpan(gsRightBorder, iRow);

      //bottom border splitter
      gsBottomBorder = new GridSplitter
      {
        Background = this.brushDefaultSplitter,
        ContextMenu =
          this.contextMenus.SplitterMenu,
        Height = 2.0,
        HorizontalAlignment =
          HorizontalAlignment.Stretch,
        VerticalAlignment =
          VerticalAlignment.Bottom,
        Name = "BottomBorderSplitter"
      };

      var enterListener3 = new
        Listener<MouseEventArgs>(this.splitter_MouseEnter);

      _ = this.mouseWeakEvnetSet.Add(
        new (gsBottomBorder, enterListener3));
      MouseEnterManager.AddListener(
        gsBottomBorder,
        enterListener3);

      var leaveListener3 = new
        Listener<MouseEventArgs>(this.splitter_MouseLeave);

      _ = this.mouseWeakEvnetSet.Add(
        new (gsBottomBorder, leaveListener3));
      MouseLeaveManager.AddListener(
        gsBottomBorder,
        leaveListener3);

      var downListener3 = new
        Listener<MouseButtonEventArgs>(
            this.splitter_MouseLeftButtonDown);

      _ = this.mouseButtonWeakEvnetSet.Add(
        new (gsBottomBorder, downListener3));
      PreLButtonDownManager.AddListener(gsBottomBorder, downListener3);

      Grid.SetRow(gsBottomBorder, iRow - 1);
      Grid.SetColumn(gsBottomBorder, 0);
      Grid.SetColumnSpan(gsBottomBorder, iColumn);

      //add border to grid
      grdMain.Children.Add(gsLeftBorder);
      Panel.SetZIndex(
        gsLeftBorder,
        LevelSplitter);
      grdMain.Children.Add(gsTopBorder);
      Panel.SetZIndex(
        gsTopBorder,
        LevelSplitter);
      grdMain.Children.Add(gsRightBorder);
      Panel.SetZIndex(
        gsRightBorder,
        LevelSplitter);
      grdMain.Children.Add(gsBottomBorder);
      Panel.SetZIndex(
        gsBottomBorder,
        LevelSplitter);

      this.gsLeftBorder = gsLeftBorder;
      this.gsTopBorder = gsTopBorder;
      this.gsRightBorder = gsRightBorder;
      this.gsBottomBorder = gsBottomBorder;

      App.CollectGarbage();
    }

    /// <summary>
    /// Copies formatting from a grid cell into the editor and sets the toolbar toggles, combos and
    /// colour swatches to match; setting a toggle also runs its handler, which writes the same
    /// value to the editor.
    /// </summary>
    private void CopyFontStatusFromNormalTextBox(TextBox textboxMove, TextBox textboxNormal)
    {
      //Copy the value from normail textbox
      textboxMove.FontFamily = textboxNormal.FontFamily;
      textboxMove.FontSize = textboxNormal.FontSize;

      //BOLD
      if(textboxNormal.FontWeight.Equals(FontWeights.Bold))
      {
        textboxMove.FontWeight = FontWeights.Bold;
        this.textBoldButton.IsChecked = true;
      }
      else
      {
        textboxMove.FontWeight = FontWeights.Normal;
        this.textBoldButton.IsChecked = false;
      }

      //ITALIC
      if(textboxNormal.FontStyle.Equals(FontStyles.Italic))
      {
        textboxMove.FontStyle = FontStyles.Italic;
        this.textItalicButton.IsChecked = true;
      }
      else
      {
        textboxMove.FontStyle = FontStyles.Normal;
        this.textItalicButton.IsChecked = false;
      }

      //horizonral alignment
      if(textboxNormal.TextAlignment.Equals(TextAlignment.Center))
      {
        textboxMove.TextAlignment = TextAlignment.Center;
        this.textAlignLeftButton.IsChecked = false;
        this.textAlignCenterButton.IsChecked = true;
        this.textAlignRightButton.IsChecked = false;
      }
      else if(textboxNormal.TextAlignment.Equals(TextAlignment.Right))
      {
        textboxMove.TextAlignment = TextAlignment.Right;
        this.textAlignLeftButton.IsChecked = false;
        this.textAlignCenterButton.IsChecked = false;
        this.textAlignRightButton.IsChecked = true;
      }
      else
      {
        textboxMove.TextAlignment = TextAlignment.Left;
        this.textAlignLeftButton.IsChecked = true;
        this.textAlignCenterButton.IsChecked = false;
        this.textAlignRightButton.IsChecked = false;
      }

      //vertical alignment
      if(textboxNormal.VerticalContentAlignment.Equals(
        VerticalAlignment.Top))
      {
        textboxMove.VerticalContentAlignment =
          VerticalAlignment.Top;
        this.textAlignTopButton.IsChecked = true;
        this.textAlignMiddleButton.IsChecked = false;
        this.textAlignBottomButton.IsChecked = false;
      }
      else if(textboxNormal.VerticalContentAlignment.Equals
        (VerticalAlignment.Bottom))
      {
        textboxMove.VerticalContentAlignment =
          VerticalAlignment.Bottom;
        this.textAlignTopButton.IsChecked = false;
        this.textAlignMiddleButton.IsChecked = false;
        this.textAlignBottomButton.IsChecked = true;
      }
      else
      {
        textboxMove.VerticalContentAlignment =
          VerticalAlignment.Center;
        this.textAlignTopButton.IsChecked = false;
        this.textAlignMiddleButton.IsChecked = true;
        this.textAlignBottomButton.IsChecked = false;
      }

      //TEXTDECORATIONS
      if(textboxNormal.TextDecorations == TextDecorations.Underline)
      {
        textboxMove.TextDecorations =
          TextDecorations.Underline;
        this.textUnderlineButton.IsChecked = true;
      }
      else
      {
        textboxMove.TextDecorations = null;
        this.textUnderlineButton.IsChecked = false;
      }

      //CELL FRAME COLOR
      //the variable must be cloned!!!!!!!
      if(textboxNormal.Foreground != null)
      {
        // Clone gives the editor its own modifiable copy rather than the cell's brush instance.
        textboxMove.Foreground = textboxNormal.Foreground.Clone();
      }

      //CELL BACKGROUND COLOR
      //the variable must be cloned!!!!!!!!
      if(textboxNormal.Background != null)
      {
        textboxMove.Background = textboxNormal.Background.Clone();
      }

      //Update other images in toolbar
      this.textStrokeColorRect.Fill =
        textboxNormal.Foreground;
      this.textStrokeColorRect.Stroke =
        textboxNormal.Foreground;

      this.backgroundColorRect.Fill =
        textboxNormal.Background;
      this.backgroundColorRect.Stroke =
        textboxNormal.Background;

      //Update fontfamily and size in combobox
      int i;
      // Finds the combo item whose family equals the cell's; without a match i ends at Count.
      for(i = 0; i < this.fontFamilyComboBox.Items.Count; i++)
      {
        if(((ComboBoxItem)this.fontFamilyComboBox.Items[i])
            .FontFamily.Equals(textboxNormal.FontFamily))
        {
          break;
        }
      }

      this.fontFamilyComboBox.SelectedIndex = i;
      this.fontSizeComboBox.Text = textboxNormal.FontSize.ToString();
    }


    /// <summary>
    /// Writes the editor's text and formatting back to the cell whose origin is (iRow, iColumn) and
    /// records one undo step, unless nothing changed.
    /// </summary>
    private void SetTextAtPosition(Grid grdMain, int iRow, int iColumn, TextBox textboxMove)
    {
      foreach(UIElement element in grdMain.Children)
      {
        if(element != null)
        {
          var iRowTarget = Grid.GetRow(element);
          var iColumnTarget = Grid.GetColumn(element);
          if(((element is TextBox) &&
              (!element.Equals(this.moveTextBox))) &&
              (iRowTarget == iRow) &&
              (iColumnTarget == iColumn))
          {
            var txt = (TextBox)element;
            var UnChanged =
              HeaderFooterEditorHelper.EqualTextAndFont(txt, textboxMove);
            // An unchanged edit records no undo step, so merely opening and closing the editor
            // leaves the history alone.
            if(UnChanged)
            {
              break;
            }

            // The snapshot must come before the cell is changed.
            this.PreserveOldStatus(out UndoRedoParam param);

            HeaderFooterEditorHelper.CopyFontStatusFromMoveEditBox(
              ref txt,
              textboxMove);
            txt.Text = textboxMove.Text;

            this.undoRedoStack.Begin();
            // After AddText turned an image into text, the earlier snapshot with the image is
            // recorded instead, and the flag is cleared so later edits use fresh snapshots.
            if(!this.bTextBeforeIsImage)
            {
              this.undoRedoStack.SaveStatus(param);
            }
            else
            {
              this.undoRedoStack.SaveStatus(this.undoRedoParam);
            }

            this.undoRedoStack.End();
            this.bTextBeforeIsImage = false;
            break;
          }
        }
      }
    }

    /// <summary>
    /// Preserve the old child status in current [grdmain]
    /// </summary>
    private void PreserveOldStatus(out UndoRedoParam param)
    {
      // The array copies are new, but the grid, row and column definitions and elements in them
      // are the live objects that later changes modify, which is why InitProperty also fills a
      // separate property collection from the elements. Must be called before the change it is
      // meant to undo.
      param = new ()
      {
        UndoRedoType = UndoRedoType.GridOperation,
        PreviousHeaderFooterGrid = this.grdMain,
        PreviousHeaderFooterBackground =
          this.grdMain.Background.Clone()
      };

      param.PreviousRowDefinitions =
        new RowDefinition[this.grdMain.RowDefinitions.Count];
      this.grdMain.RowDefinitions.CopyTo(
        param.PreviousRowDefinitions,
        0);

      param.PreviousColumnDefinitions =
        new ColumnDefinition[this.grdMain.ColumnDefinitions.Count];
      this.grdMain.ColumnDefinitions.CopyTo(
        param.PreviousColumnDefinitions,
        0);

      param.PreviousHeaderFooterElements =
        new UIElement[this.grdMain.Children.Count];
      this.grdMain.Children.CopyTo(
        param.PreviousHeaderFooterElements,
        0);

      param.PreviousHeaderFooterElementProperties =
        [];
      GridOperationCommand.InitProperty(
        param.PreviousHeaderFooterElements,
        param.PreviousHeaderFooterElementProperties);
    }


    /// <summary>
    /// Walks up the logical tree from obj to the first TextBox other than the editor, or the first
    /// Image; rtbFind is set only when one is found, and false is returned on reaching the root or
    /// a null start.
    /// </summary>
    private bool FindTextBoxOnLogicalTree(DependencyObject obj, ref UIElement rtbFind)
    {
      var find = false;

      if(obj == null)
      {
        return find;
      }

      if(obj is UIElement element &&
          ((element is TextBox && !element.Equals(this.moveTextBox)) ||
            (element is Image)))
      {
        rtbFind = (UIElement)obj;
        find = true;
      }
      else
      {
        var objParent = LogicalTreeHelper.GetParent(obj);
        if(objParent != null)
        {
          find = this.FindTextBoxOnLogicalTree(
            objParent,
            ref rtbFind);
        }
        else
        {
          find = false;
        }
      }

      return find;
    }


    /// <summary>
    /// Resets the toolbar to the formatting of a new cell: default font and size, no bold, italic
    /// or underline, default colours, left and vertically centred alignment, and no splitter
    /// buttons.
    /// </summary>
    private void SetToolbarDefault()
    {
      //Font settings
      this.fontFamilyComboBox.Text = defaultFontFamily;
      this.fontSizeComboBox.Text = defaultFontSize.ToString();

      //BOLD
      this.textBoldButton.IsChecked = false;
      //ITALIC
      this.textItalicButton.IsChecked = false;
      //TEXTDECORATIONS
      this.textUnderlineButton.IsChecked = false;
      //CELL COLOR
      this.textStrokeColorRect.Fill = this.brushDefaultTextColor;
      this.textStrokeColorRect.Stroke = this.brushDefaultTextColor;
      this.backgroundColorRect.Fill = this.brushTextBoxBackgroundNormal;
      this.backgroundColorRect.Stroke = this.brushTextBoxBackgroundNormal;
      //horizonral alignment
      this.textAlignLeftButton.IsChecked = true;
      this.textAlignCenterButton.IsChecked = false;
      this.textAlignRightButton.IsChecked = false;
      //vertical alignment
      this.textAlignTopButton.IsChecked = false;
      this.textAlignMiddleButton.IsChecked = true;
      this.textAlignBottomButton.IsChecked = false;

      this.DisableSelectedSplitterButtons();
    }


    /// <summary>
    /// Clears selection, editing and undo state after the grid has been rebuilt or reloaded.
    /// </summary>
    private void SetGridDefault()
    {
      foreach(var element in this.grdMain.Children)
      {
        if(element is GridSplitter splitter)
        {
          splitter.Background = this.brushDefaultSplitter;
        }
      }

      this.iStartRow = -1;
      this.iStartColumn = -1;
      this.iEndRow = -1;
      this.iEndColumn = -1;

      this.iWorkingRow = 0;
      this.iWorkingColumn = 0;

      this.bTextBeforeIsImage = false;

      // Hiding the editor raises moveTextBox_IsVisibleChanged, which writes to the working cell,
      // here just set to (0,0).
      this.moveTextBox.Visibility = Visibility.Hidden;
      this.moveTextBox.Text = null;

      this.undoRedoStack.ResetStack();
    }

    /// <summary>
    /// Builds the shared editor once; later calls keep the existing one. It is added to the grid
    /// only when an edit first opens it.
    /// </summary>
    private void CreateMoveTextBox()
    {
      if(this.moveTextBox == null)
      {
        this.moveTextBox = new TextBox
        {
          Style = null,
          Text = "",
          Name = moveTextBoxName,
          BorderBrush = this.brushMoveTextBoxDefaultBorder,
          BorderThickness = new Thickness(2.0),
          AcceptsReturn = true,
          AcceptsTab = true,
          Visibility = Visibility.Hidden,
          TextWrapping = TextWrapping.Wrap,
          TextDecorations = null,
          SpellCheck = { IsEnabled = true },
          VerticalContentAlignment = VerticalAlignment.Center,
          ContextMenu = this.contextMenus.TextBoxMenu,
        };

        // Hiding the editor is what commits an edit, through this handler.
        this.moveTextBox.IsVisibleChanged +=
          new DependencyPropertyChangedEventHandler(
            this.moveTextBox_IsVisibleChanged);

        Panel.SetZIndex(
          this.moveTextBox,
          LevelTextBoxEdit);
      }
      App.CollectGarbage();
    }


    /// <summary>
    /// Creates a read-only text cell; editing happens only through the shared editor. The unique
    /// name, a GUID with '-' replaced by '_', is the key GetOutputString uses for placeholder
    /// records.
    /// </summary>
    private TextBox CreateTextBox()
    {
      var txt = new TextBox
      {
        Text = "",
        Name =
          "Text" + Guid.NewGuid().ToString().Replace('-', '_'),
        ContextMenu =
          this.contextMenus.DefaultMenu,
        Background =
          this.brushTextBoxBackgroundNormal,
        AcceptsReturn = true,
        Style = null,
        AcceptsTab = true,
        IsReadOnly = true,
        TextWrapping = TextWrapping.Wrap,
        TextDecorations = null,
        HorizontalAlignment = HorizontalAlignment.Stretch,
        VerticalAlignment = VerticalAlignment.Stretch,
        VerticalContentAlignment = VerticalAlignment.Center
      };

      // Up and down presses, enter and leave are hooked through weak event managers and recorded
      // for OnClosed.
      var upListener = new
        Listener<MouseButtonEventArgs>(this.textbox_PreviewMouseLeftButtonUp);

      _ = this.mouseButtonWeakEvnetSet.Add(
        new (txt, upListener));
      PreLButtonUpManager.AddListener(
        txt,
        upListener);

      var downListener = new
        Listener<MouseButtonEventArgs>(
            this.textbox_PreviewMouseLeftButtonDown);

      _ = this.mouseButtonWeakEvnetSet.Add(
        new (txt, downListener));
      PreLButtonDownManager.AddListener(
        txt,
        downListener);

      var enterListener = new
        Listener<MouseEventArgs>(this.textbox_MouseEnter);

      _ = this.mouseWeakEvnetSet.Add(
        new (txt, enterListener));
      MouseEnterManager.AddListener(
        txt,
        enterListener);
      var leaveListener = new
        Listener<MouseEventArgs>(this.textbox_MouseLeave);

      _ = this.mouseWeakEvnetSet.Add(
        new (txt, leaveListener));
      MouseLeaveManager.AddListener(
        txt,
        leaveListener);

      txt.BorderThickness = new Thickness(0.0,
                                          0.0,
                                          0.0,
                                          0.0);

      return txt;
    }


    /// <summary>
    /// Row splitters stretch across the cell on its bottom edge, so GridSplitter resizes rows;
    /// column splitters sit on the right edge and resize columns. The name prefixes are what
    /// MergeCells and the delete commands match on.
    /// </summary>
    private GridSplitter CreateSplitter(bool bRow)
    {
      var splitter = new GridSplitter
      {
        ContextMenu =
          this.contextMenus.SplitterMenu,
        Background = this.brushDefaultSplitter
      };

      if(bRow)
      {
        splitter.Height = defaultSplitterThickness;
        splitter.HorizontalAlignment = HorizontalAlignment.Stretch;
        splitter.VerticalAlignment = VerticalAlignment.Bottom;
        splitter.Name = "RowSplitter" + Guid.NewGuid().ToString().Replace('-', '_');
      }
      else
      {
        splitter.Width = defaultSplitterThickness;
        splitter.HorizontalAlignment = HorizontalAlignment.Right;
        splitter.VerticalAlignment = VerticalAlignment.Stretch;
        splitter.Name = "ColumnSplitter" + Guid.NewGuid().ToString().Replace('-', '_');
      }

      var enterListener = new
        Listener<MouseEventArgs>(this.splitter_MouseEnter);

      _ = this.mouseWeakEvnetSet.Add(
        new (splitter, enterListener));
      MouseEnterManager.AddListener(
        splitter,
        enterListener);

      var leaveListener = new
        Listener<MouseEventArgs>(this.splitter_MouseLeave);

      _ = this.mouseWeakEvnetSet.Add(
        new (splitter, leaveListener));
      MouseLeaveManager.AddListener(
        splitter,
        leaveListener);

      var downListener = new
        Listener<MouseButtonEventArgs>(
            this.splitter_MouseLeftButtonDown);

      _ = this.mouseButtonWeakEvnetSet.Add(
        new (splitter, downListener));
      PreLButtonDownManager.AddListener(
        splitter,
        downListener);

      return splitter;
    }


    /// <summary>
    /// Serializes the grid as a Frame element holding the grid XAML, followed by an Images and a
    /// Placeholders element, three siblings with no common root. The grid is changed for the
    /// purpose: menus removed, hidden splitters turned Hidden, image sources cleared and the editor
    /// removed.
    /// </summary>
    public string GetOutputString()
    {
      var imagesElement = new XElement("Images");
      var placeholdersElement = new XElement("Placeholders");

      foreach(var element in this.grdMain.Children)
      {
        if(element is GridSplitter)
      {
        // Splitters with any mask are written as Visibility Hidden; SetGridString turns that back
        // into the hidden mask.
        if(((GridSplitter)element).OpacityMask != null)
        {
          ((GridSplitter)element).Visibility = Visibility.Hidden;
        }

        ((GridSplitter)element).Background = this.brushDefaultSplitter;
        ((GridSplitter)element).ContextMenu = null;
      }
        else if(element is TextBox)
      {
        var txt = (TextBox)element;
        txt.ContextMenu = null;

          // temporarily protect values so that XElement will save them
        txt.Text =
          StringHelpers.EncodeWhiteEntities(txt.Text);

        // A cell holding only whitespace gets the CR LF entity text in place of empty text.
        if(txt.Text.Trim().Equals(""))
        {
          txt.Text = "&#x000D;&#x000A;";
        }

        // convert placeholder strings (like "DateTimeNow")
        // to indirect binding representations (like "{DateTimeNow}")
        var textValue = txt.Text;

        // Only named cells other than the editor get placeholder records, each keyed by the text
        // box name with the helper's converted text; cells whose text the helper leaves unchanged
        // get no record.
        if((txt.Name != null) &&
           !txt.Name.Equals("") &&
           !txt.Name.Contains("Move"))
        {
          var txtName = txt.Name;
          var resultText =
            HeaderFooterEditorHelper.GetPlaceholderText(
              textValue);
          if(!resultText.Equals(textValue))
          {
            var textBoxElement = new
              XElement(
                "Placeholder",
                new XAttribute("TextBoxName", txtName),
                new XAttribute("Text", resultText));

            placeholdersElement.Add(textBoxElement);
          }
          //if no placeholder, no need to update textbox
        }
      }
        else if(element is Image)
      {
        var image = (Image)element;
        image.OpacityMask = null;
        image.ContextMenu = null;
        var imageName = image.Name;
        // Only the file name from the Tag path is stored; SetGridString rebuilds the full path
        // from the page master path.
        var imageFileName = new FileInfo((string)image.Tag).Name;

        var imageElement = new
          XElement(
            "Image",
            new XAttribute("ImageName",
              imageName),
            new XAttribute("ImageFileName",
              imageFileName));

        imagesElement.Add(imageElement);

        //remove all images
        image.Source = null;
      }
    }

      // The editor and the page margin are removed so neither ends up in the serialized grid.
      this.grdMain.Children.Remove(this.moveTextBox);
      this.grdMain.Margin = new Thickness(0, 0, 0, 0);

      var strGrid = HeaderFooterEditorHelper.GetgrdMain(this);
      var headerFooterElement = XElement.Parse(strGrid);

      var outputData = new StringBuilder(
        new XElement("Frame", headerFooterElement).ToString());

      // Images and Placeholders follow the Frame directly, which is why SetGridString wraps the
      // string in a root element before parsing.
      outputData = outputData.Append(imagesElement.ToString());
      outputData = outputData.Append(placeholdersElement.ToString());

      return outputData.ToString();
    }


    /// <summary>
    /// Loads a string made by GetOutputString: wraps it in a root named after the header/footer
    /// type, parses the Frame's first node as a Grid, swaps it in as grdMain, and rewires menus,
    /// handlers, images and border fields. Returns false, leaving the old grid, when the string is
    /// empty, has no Frame or grid, or the grid fails to parse or has no children.
    /// </summary>
    public bool SetGridString(string strSrc, double dWidth, double dHeight, Thickness tknMargin)
    {
      if(string.IsNullOrEmpty(strSrc))
      {
        return false;
      }

      var strHFType =
        HeaderFooterHelpers.ConvertTypeToTag(this.headerFooterType);

      var strGrid = new StringBuilder("<");
      strGrid.Append(strHFType);
      strGrid.Append(">");
      strGrid.Append(strSrc);
      strGrid.Append("</");
      strGrid.Append(strHFType);
      strGrid.Append(">");

      var xmlHFContent = XElement.Parse(strGrid.ToString());
      if(xmlHFContent == null)
      {
        App.CollectGarbage();
        return false;
      }

      var frameContent = xmlHFContent.Element("Frame");
      if(frameContent == null)
      {
        App.CollectGarbage();
        return false;
      }

      var mainGrid = frameContent.FirstNode;
      //image
      var xmlImageContent = xmlHFContent.Element("Images");

      if(mainGrid == null)
      {
        App.CollectGarbage();
        return false;
      }

      Grid grdTemp = null;
      try
      {
        // Parsing with the second argument true makes XamlReader use its default parser context.
        grdTemp =
          XamlReader.Parse(mainGrid.ToString(), true) as Grid;
      }
      catch(XamlParseException ex)
      {
        App.CollectGarbage();
        App.DebugInfo($"Warning: Can't parse header footer grid string. At line {ex.LineNumber}, pos {ex.LinePosition}");
        return false;
      }

      if((grdTemp == null) || (grdTemp.Children.Count == 0))
      {
        App.CollectGarbage();
        return false;
      }

      grdTemp.HorizontalAlignment = HorizontalAlignment.Stretch;
      grdTemp.VerticalAlignment = VerticalAlignment.Top;
      grdTemp.Margin = new Thickness(0.0,
                                      2.0,
                                      0.0,
                                      0.0);
      grdTemp.Height = this.dPageHeight;
      grdTemp.Name = grdMainName;
      grdTemp.Background = this.brushTextBoxBackgroundNormal;

      // The old grid is found by its logical name and removed before the new one is added to the
      // canvas.
      this.headerMainCanvas.Children.Remove(LogicalTreeHelper.FindLogicalNode(this, grdMainName) as Grid);
      App.CollectGarbage();
      this.headerMainCanvas.Children.Add(grdTemp);

      this.grdMain = grdTemp;
      this.grdMain.Width = dWidth;
      this.grdMain.Height = dHeight;
      this.grdMain.Margin = new Thickness(tknMargin.Left,
                                          tknMargin.Top,
                                          tknMargin.Right,
                                          tknMargin.Bottom);

      // Keeps the existing editor; the parsed grid does not contain it, so it is added again on
      // the next edit.
      this.CreateMoveTextBox();

      foreach(var innerTextBox in this.grdMain.Children)
      {
        if(innerTextBox is TextBox)
        {
          var txt = innerTextBox as TextBox;
          if(!txt.Equals(this.moveTextBox))
          {
            // Reverses the whitespace encoding done by GetOutputString, and the CR LF marker used
            // for empty cells decodes to whitespace that becomes empty text.
            txt.Text =
              StringHelpers.DecodeWhiteEntities(txt.Text);

            if(txt.Text.Trim().Equals(""))
            {
              txt.Text = "";
            }

            txt.ContextMenu = this.contextMenus.DefaultMenu;
            // Parsed elements carry no handlers, so every text cell is hooked up again as in
            // CreateTextBox and recorded for OnClosed.
            var downListener = new
              Listener<MouseButtonEventArgs>(
                  this.textbox_PreviewMouseLeftButtonUp);

            _ = this.mouseButtonWeakEvnetSet.Add(
              new (txt, downListener));
            PreLButtonUpManager.AddListener(
              txt,
              downListener);

            var downListener1 = new
              Listener<MouseButtonEventArgs>(
                  this.textbox_PreviewMouseLeftButtonDown);

            _ = this.mouseButtonWeakEvnetSet.Add(
              new (txt, downListener1));
            PreLButtonDownManager.AddListener(
              txt,
              downListener1);

            var enterListener = new
              Listener<MouseEventArgs>(this.textbox_MouseEnter);

            _ = this.mouseWeakEvnetSet.Add(
              new (txt, enterListener));
            MouseEnterManager.AddListener(
              txt,
              enterListener);
            var leaveListener = new
              Listener<MouseEventArgs>(this.textbox_MouseLeave);

            _ = this.mouseWeakEvnetSet.Add(
              new (txt, leaveListener));
            MouseLeaveManager.AddListener(
              txt,
              leaveListener);

            txt.AcceptsReturn = true;
            txt.AcceptsTab = true;
            txt.IsReadOnly = true;

            // Anything other than an underline is cleared to null.
            if(txt.TextDecorations != TextDecorations.Underline)
            {
              txt.TextDecorations = null;
            }

            txt.TextWrapping = TextWrapping.Wrap;
            txt.HorizontalAlignment = HorizontalAlignment.Stretch;
            txt.VerticalAlignment = VerticalAlignment.Stretch;
            HeaderFooterEditorHelper.SetPaddingToUi(
              Grid.GetRow(txt),
              Grid.GetColumn(txt),
              txt);
          }
          else
      {
            txt.Text = StringHelpers.DecodeWhiteEntities(txt.Text);
            if(txt.Text.Trim().Equals(""))
            {
              txt.Text = "";
            }

            txt.TextDecorations = null;
          }
        }

        if(innerTextBox is Image)
        {
          var image = innerTextBox as Image;
          image.ContextMenu = this.contextMenus.DefaultMenu;
          var downListener = new
            Listener<MouseButtonEventArgs>(
                this.image_PreviewMouseLeftButtonDown);

          _ = this.mouseButtonWeakEvnetSet.Add(new (image, downListener));
          PreLButtonDownManager.AddListener(image, downListener);

          var enterListener = new
            Listener<MouseEventArgs>(this.image_MouseEnter);

          _ = this.mouseWeakEvnetSet.Add(
            new (image, enterListener));
          MouseEnterManager.AddListener(
            image,
            enterListener);

          var leaveListener = new
            Listener<MouseEventArgs>(this.image_MouseLeave);

          _ = this.mouseWeakEvnetSet.Add(
            new (image, leaveListener));
          MouseLeaveManager.AddListener(
            image,
            leaveListener);

          // The image is matched to its Images record by element name; the file is read into
          // memory as in CreateBitmapImage, and a missing file gives the bundled placeholder
          // picture.
          if(xmlImageContent != null &&
            xmlImageContent.HasElements)
          {
            foreach(var xmlImage in xmlImageContent.Elements("Image"))
          {
            if(xmlImage != null)
            {
              var imageName = xmlImage.Attribute("ImageName").Value;
              var imageFileNameAttrib =
                xmlImage.Attribute("ImageFileName");

              if(imageFileNameAttrib != null &&
                imageName.Equals(image.Name))
              {
                var imageFileName = imageFileNameAttrib.Value;
                var imageSource = new BitmapImage();
                imageSource.CacheOption =
                  BitmapCacheOption.Default;
                var destImagePath =
                  ResourceHelper.GetResourcePath(
                      this.currentPageMasterFilePath,
                      imageFileName,
                      false);

                if(File.Exists(destImagePath))
                {
                  var br =
                    new BinaryReader(
                      File.Open(
                        destImagePath,
                        FileMode.Open,
                        FileAccess.Read));
                  var f = new FileInfo(destImagePath);
                  var bFormFile = br.ReadBytes((int)f.Length);
                  br.Close();
                  imageSource.BeginInit();
                  imageSource.StreamSource =
                    new MemoryStream(bFormFile);
                  imageSource.EndInit();
                }
                else
                {
                  imageSource =
                    new BitmapImage(
                      AssemblyUri.CreateRelativeUri("Images/NoPic_100x100.PNG"));
                }

                image.Source = imageSource;
                // Tag again holds the full path, as set by AddImage.
                image.Tag = destImagePath;
              }
            }
          }
          }
        }

        if(innerTextBox is GridSplitter)
        {
          var splitter = innerTextBox as GridSplitter;

          // Splitters saved as Hidden become visible with the hidden mask, so they can be hovered
          // and shown again; all others start shown.
          if(splitter.Visibility == Visibility.Hidden)
          {
            splitter.Visibility = Visibility.Visible;
            splitter.OpacityMask = this.brushHiddenSplitter;
          }
          else
          {
            splitter.OpacityMask = null;
          }

          splitter.ContextMenu = this.contextMenus.SplitterMenu;
          var enterListener = new
            Listener<MouseEventArgs>(this.splitter_MouseEnter);

          _ = this.mouseWeakEvnetSet.Add(
            new (splitter, enterListener));
          MouseEnterManager.AddListener(
            splitter,
            enterListener);

          var leaveListener = new
            Listener<MouseEventArgs>(this.splitter_MouseLeave);

          _ = this.mouseWeakEvnetSet.Add(
            new (splitter, leaveListener));
          MouseLeaveManager.AddListener(
            splitter,
            leaveListener);

          var downListener = new
            Listener<MouseButtonEventArgs>(
                this.splitter_MouseLeftButtonDown);

          _ = this.mouseButtonWeakEvnetSet.Add(
            new (splitter, downListener));
          PreLButtonDownManager.AddListener(
            splitter,
            downListener);

          // Border fields are restored from the fixed names given by CreateBorder.
          if(splitter.Name.Equals("LeftBorderSplitter"))
          {
            this.gsLeftBorder = splitter;
          }

          if(splitter.Name.Equals("RightBorderSplitter"))
          {
            this.gsRightBorder = splitter;
          }

          if(splitter.Name.Equals("TopBorderSplitter"))
          {
            this.gsTopBorder = splitter;
          }

          if(splitter.Name.Equals("BottomBorderSplitter"))
          {
            this.gsBottomBorder = splitter;
          }
        }
      }

      // Loading resets toolbar, selection, editor and undo history.
      this.SetToolbarDefault();
      this.SetGridDefault();

      return true;
    }

    /// <summary>
    /// Uses IsVisible rather than Visibility, so it is also false while the editor is not in the
    /// grid or the window is not shown.
    /// </summary>
    private bool MoveTextBoxIsVisible()
    {
      if((this.moveTextBox != null) && this.moveTextBox.IsVisible)
      {
        return true;
      }

      return false;
    }

    //TOOLBAR HANDLERS
    private void splitterWidth_KeyUp(object sender, KeyEventArgs e)
    {
      // Validates typed splitter width on each key release, but applies it to the selected
      // splitters only on Return. Example: "7" matches the pattern and is clamped to "5" with no
      // change yet; "2.5" then Return sets 2.5; "12" fails the pattern and the text before the key
      // comes back.
      var widthText = this.cmbxSplitterWidth.Text;
      e.Handled = true;

      // Out-of-range text is replaced by the nearest limit and the method returns, so the limit is
      // applied only by a later Return.
      if(Regex.Match(widthText, this.PatternSplitterWidth).Success)
      {
        var widthValue = double.Parse(widthText.Trim());
        if(widthValue.CompareTo(minSplitterThickness) < 0)
        {
          this.cmbxSplitterWidth.Text = minSplitterThickness.ToString();
          return;
        }

        if(widthValue.CompareTo(maxSplitterThickness) > 0)
        {
          this.cmbxSplitterWidth.Text = maxSplitterThickness.ToString();
          return;
        }

        // The snapshot is taken before the splitters change and recorded afterwards as one step.
        if((this.selectedSplitters != null)
          && (e.Key == Key.Return)
          && (this.selectedSplitters.Count != 0))
        {
          PreserveOldStatus(out UndoRedoParam param);
          foreach(var splitter in this.selectedSplitters)
          {
            if(splitter.VerticalAlignment == VerticalAlignment.Stretch)
            {
              splitter.Width = widthValue;
            }
            else
            {
              splitter.Height = widthValue;
            }
          }

          this.undoRedoStack.Begin();
          this.undoRedoStack.SaveStatus(param);
          this.undoRedoStack.End();
        }
      }
      else
      {
        this.cmbxSplitterWidth.Text = this.beforeSplitterThickness;
      }
    }

    /// <summary>
    /// Applies a thickness picked from the combo to every selected splitter as one undo step. A
    /// null selection, as after a Ctrl+click, gives "" which fails the pattern, so nothing happens.
    /// </summary>
    private void splitterWidth_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      var selectedText = "";

      if(this.cmbxSplitterWidth.SelectedItem != null)
      {
        // A thickness of 3.0 gives "3", which matches PatternSplitterWidth.
        selectedText =
        ((SplitterThickness)this.cmbxSplitterWidth.SelectedItem)
          .Thickness.ToString();
      }

      e.Handled = true;

      if(Regex.Match(selectedText, this.PatternSplitterWidth).Success)
      {
        var selectedThickness = double.Parse(selectedText.Trim());

        if((this.selectedSplitters != null)
          && (this.selectedSplitters.Count != 0))
        {
          PreserveOldStatus(out UndoRedoParam param);
          foreach(var splitter in this.selectedSplitters)
          {
            SetSplitterThickness(
              splitter,
              selectedThickness);
          }

          this.undoRedoStack.Begin();
          this.undoRedoStack.SaveStatus(param);
          this.undoRedoStack.End();
        }
      }
    }
    /// <summary>
    /// Saves the text before the key takes effect, restored by splitterWidth_KeyUp when the result
    /// is invalid.
    /// </summary>
    private void splitterWidth_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      this.beforeSplitterThickness = this.cmbxSplitterWidth.Text;
    }

    /// <summary>
    /// The formatting toggles act only on the editor; the change reaches the cell when the editor
    /// closes.
    /// </summary>
    private void textBoldButton_Checked(object sender, RoutedEventArgs e)
    {
      this.moveTextBox.FontWeight = FontWeights.Bold;
    }

    private void textBoldButton_UnChecked(object sender, RoutedEventArgs e)
    {
      this.moveTextBox.FontWeight = FontWeights.Normal;
    }

    private void textItalicButton_Checked(object sender, RoutedEventArgs e)
    {
      this.moveTextBox.FontStyle = FontStyles.Italic;
    }

    private void textItalicButton_UnChecked(object sender, RoutedEventArgs e)
    {
      this.moveTextBox.FontStyle = FontStyles.Normal;
    }

    private void textUnderlineButton_Checked(object sender, RoutedEventArgs e)
    {
      this.moveTextBox.TextDecorations = TextDecorations.Underline;
    }

    private void textUnderlineButton_UnChecked(object sender, RoutedEventArgs e)
    {
      this.moveTextBox.TextDecorations = null;
    }

    /// <summary>
    /// Checking one horizontal alignment unchecks the other two, so the three behave as a radio
    /// group.
    /// </summary>
    private void textAlignLeftButton_Checked(object sender, RoutedEventArgs e)
    {
      this.moveTextBox.TextAlignment = TextAlignment.Left;
      this.textAlignCenterButton.IsChecked = false;
      this.textAlignRightButton.IsChecked = false;
    }

    private void textAlignCenterButton_Checked(object sender, RoutedEventArgs e)
    {
      this.moveTextBox.TextAlignment = TextAlignment.Center;
      this.textAlignLeftButton.IsChecked = false;
      this.textAlignRightButton.IsChecked = false;
    }

    private void textAlignRightButton_Checked(object sender, RoutedEventArgs e)
    {
      this.moveTextBox.TextAlignment = TextAlignment.Right;
      this.textAlignLeftButton.IsChecked = false;
      this.textAlignCenterButton.IsChecked = false;
    }

    /// <summary>
    /// The vertical alignment buttons form the same kind of group for VerticalContentAlignment.
    /// </summary>
    private void textAlignTopButton_Checked(object sender, RoutedEventArgs e)
    {
      this.moveTextBox.VerticalContentAlignment = VerticalAlignment.Top;
      this.textAlignMiddleButton.IsChecked = false;
      this.textAlignBottomButton.IsChecked = false;
    }

    private void textAlignMiddleButton_Checked(object sender, RoutedEventArgs e)
    {
      this.moveTextBox.VerticalContentAlignment = VerticalAlignment.Center;
      this.textAlignTopButton.IsChecked = false;
      this.textAlignBottomButton.IsChecked = false;
    }

    private void textAlignBottomButton_Checked(object sender, RoutedEventArgs e)
    {
      this.moveTextBox.VerticalContentAlignment = VerticalAlignment.Bottom;
      this.textAlignTopButton.IsChecked = false;
      this.textAlignMiddleButton.IsChecked = false;
    }

    /// <summary>
    /// Ignores a cleared selection; otherwise applies the chosen family and returns focus to the
    /// editor so typing can go on.
    /// </summary>
    private void fontFamilyComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      if(this.fontFamilyComboBox.SelectedIndex == -1)
      {
        return;
      }

      var item =
        (ComboBoxItem)this.fontFamilyComboBox.Items[this.fontFamilyComboBox.SelectedIndex];
      this.moveTextBox.FontFamily = (FontFamily)item.FontFamily;
      this.moveTextBox.Focus();
    }

    /// <summary>
    /// Unlike splitter width, a valid font size is applied on every key release. Example: "0"
    /// becomes 1, "99" becomes 72, "100" fails the pattern and the previous text comes back.
    /// </summary>
    private void fontSizeComboBox_KeyUp(object sender, KeyEventArgs e)
    {
      var fontSizeText = this.fontSizeComboBox.Text;
      e.Handled = true;

      //digit for font size text
      if(Regex.Match(fontSizeText, this.PatternFontSize).Success)
      {
        var size = double.Parse(fontSizeText.Trim());

        if(size < 1.0)
        {
          size = double.Parse("1");
          this.fontSizeComboBox.Text = "1";
        }

        if(size > 72)
        {
          size = double.Parse("72");
          this.fontSizeComboBox.Text = "72";
        }

        this.moveTextBox.FontSize = size;
      }
      else
      {
        this.fontSizeComboBox.Text = this.beforeFontSize;
      }
    }

    /// <summary>
    /// A size picked from the list is applied at once; a value below 1 falls back to the size last
    /// saved by the key handler.
    /// </summary>
    private void fontSizeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      var fontSizeText = "";

      if(this.fontSizeComboBox.SelectedItem != null)
      {
        fontSizeText = this.fontSizeComboBox.SelectedItem.ToString();
      }

      e.Handled = true;

      if(Regex.Match(fontSizeText, this.PatternFontSize).Success)
      {
        var size = double.Parse(fontSizeText.Trim());

        if(size < 1.0)
        {
          size = double.Parse(this.beforeFontSize);
        }
        this.moveTextBox.FontSize = size;
      }
    }

    /// <summary>
    /// Saves the text before the key takes effect as the fallback; a valid value below 1.0 is saved
    /// as "1", and invalid text keeps the earlier saved value.
    /// </summary>
    private void fontSizeComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      var tmp = this.beforeFontSize;
      this.beforeFontSize = this.fontSizeComboBox.Text;

      //revise the wrong result
      if(Regex.Match(this.beforeFontSize.ToString(), this.PatternFontSize).Success)
      {
        if(double.Parse(this.beforeFontSize.Trim()).CompareTo(minSplitterThickness) < 0)
        {
          this.beforeFontSize = "1";
        }
      }
      else
      {
        this.beforeFontSize = tmp;
      }
    }

    /// <summary>
    /// Opens a colour dialog preset to the toolbar's text colour swatch and applies the chosen
    /// colour to the editor and the swatch.
    /// </summary>
    private void textColorButton_Clicked(object sender, RoutedEventArgs e)
    {
      var colorDialog = new System.Windows.Forms.ColorDialog()
      {
        AllowFullOpen = true,
        FullOpen = true
      };
      var c = ((SolidColorBrush)
        (this.textStrokeColorRect.Fill)).Color;
      colorDialog.Color =
        System.Drawing.Color.FromArgb(c.A, c.R, c.G, c.B);

      var result = colorDialog.ShowDialog();
      if(result == System.Windows.Forms.DialogResult.OK)
      {
        //Display the color
        var strColor = colorDialog.Color.Name;
        if(int.TryParse(
                colorDialog.Color.Name,
                System.Globalization.NumberStyles.HexNumber,
                null,
                out _))
        {
          strColor = "#" + colorDialog.Color.Name;
        }

        this.moveTextBox.Foreground =
          new SolidColorBrush(
            (Color)ColorConverter.ConvertFromString(strColor));
        this.textStrokeColorRect.Fill =
          new SolidColorBrush((Color)ColorConverter.ConvertFromString(strColor));
        this.textStrokeColorRect.Stroke =
          new SolidColorBrush((Color)ColorConverter.ConvertFromString(strColor));
      }
    }


    /// <summary>
    /// Same as the text colour button, for the editor background and its swatch.
    /// </summary>
    private void backgroundColorButton_Clicked(object sender, RoutedEventArgs e)
    {
      var colorDialog = new System.Windows.Forms.ColorDialog()
      {
        AllowFullOpen = true,
        FullOpen = true
      };
      var c = ((SolidColorBrush)
        (this.backgroundColorRect.Fill)).Color;
      colorDialog.Color =
        System.Drawing.Color.FromArgb(c.A, c.R, c.G, c.B);

      var result = colorDialog.ShowDialog();
      if(result == System.Windows.Forms.DialogResult.OK)
      {
        //Display the color
        string strColor = colorDialog.Color.Name;
        if(int.TryParse(
            colorDialog.Color.Name,
            System.Globalization.NumberStyles.HexNumber,
            null,
            out _))
        {
          strColor = "#" + colorDialog.Color.Name;
        }

        this.moveTextBox.Background =
          new SolidColorBrush((Color)ColorConverter.ConvertFromString(strColor));
        this.backgroundColorRect.Fill =
          new SolidColorBrush((Color)ColorConverter.ConvertFromString(strColor));
        this.backgroundColorRect.Stroke =
          new SolidColorBrush((Color)ColorConverter.ConvertFromString(strColor));
      }
    }

    /// <summary>
    /// Shows every selected splitter by clearing its mask, then ends the selection and disables the
    /// selection buttons.
    /// </summary>
    public void showSelectedSplitters_Click(object sender, RoutedEventArgs e)
    {
      foreach(var splitter in this.selectedSplitters)
      {
        splitter.OpacityMask = null;
        splitter.Background = this.brushDefaultSplitter;
      }

      this.DeselectSplitters();
    }

    /// <summary>
    /// Hides every selected splitter with the transparent mask, then ends the selection.
    /// </summary>
    public void hideSelectedSplitters_Click(object sender, RoutedEventArgs e)
    {
      foreach(var splitter in this.selectedSplitters)
      {
        splitter.OpacityMask = this.brushHiddenSplitter;
        splitter.Background = this.brushDefaultSplitter;
    }

      this.DeselectSplitters();
    }

    /// <summary>
    /// Shows every splitter in the grid, borders included.
    /// </summary>
    public void showAllSplitters_Click(object sender, RoutedEventArgs e)
    {
      foreach(var all_Item in this.grdMain.Children)
      {
        if(all_Item is GridSplitter splitter)
      {
        splitter.OpacityMask = null;
      }
    }

      this.selectedSplitters.Clear();
    }
    /// <summary>
    /// Hides every splitter in the grid with the transparent mask.
    /// </summary>
    public void hideAllSplitters_Click(object sender, RoutedEventArgs e)
    {
      foreach(var all_Item in this.grdMain.Children)
      {
        if(all_Item is GridSplitter splitter)
      {
        splitter.OpacityMask = this.brushHiddenSplitter;
      }
    }

      this.selectedSplitters.Clear();
    }
    /// <summary>
    /// Shows the splitters on the grid's outer edge and hides all others.
    /// </summary>
    public void showBoundarySplitters_Click(object sender, RoutedEventArgs e)
    {
      foreach(var all_Item in this.grdMain.Children)
      {
        if(all_Item is GridSplitter splitter)
      {
        if(this.IsSplitterOnBoundary(splitter))
        {
          splitter.OpacityMask = null;
        }
        else
        {
          splitter.OpacityMask = this.brushHiddenSplitter;
        }
      }
    }
    }

    /// <summary>
    /// A splitter is on the boundary when it lies in the first or last row or column and is aligned
    /// to that outer edge. In a 3 x 3 grid the four borders qualify; row splitters in row 0 are
    /// bottom aligned, so they do not.
    /// </summary>
    private bool IsSplitterOnBoundary(GridSplitter splitter)
    {
      var bOnBoundary = false;

      var iRow = Grid.GetRow(splitter);
      var iColumn = Grid.GetColumn(splitter);
      if(!bOnBoundary && iRow == 0)
      {
        bOnBoundary =
          splitter.VerticalAlignment == VerticalAlignment.Top;
      }

      if(!bOnBoundary && iRow == (this.grdMain.RowDefinitions.Count - 1))
      {
        bOnBoundary =
          splitter.VerticalAlignment == VerticalAlignment.Bottom;
      }

      if(!bOnBoundary && iColumn == 0)
      {
        bOnBoundary =
          splitter.HorizontalAlignment == HorizontalAlignment.Left;
      }

      if(!bOnBoundary && iColumn == (this.grdMain.ColumnDefinitions.Count - 1))
      {
        bOnBoundary =
          splitter.HorizontalAlignment == HorizontalAlignment.Right;
      }

      return bOnBoundary;
    }

    private void okbtn_Click(object sender, RoutedEventArgs e)
    {
      // Setting DialogResult to true tells the caller the user confirmed.
      this.DialogResult = true;
      this.Close();
    }

    private void canceltbn_Click(object sender, RoutedEventArgs e)
    {
      this.Close();
    }

    /// <summary>
    /// Builds the image filter, initialises the editor, loads strDefault or falls back to a 3 x 3
    /// table, then sizes the canvas, group box and window around the grid and centres the window on
    /// the primary screen.
    /// </summary>
    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
      App.CollectGarbage();

      var title = (string)Application.Current.TryFindResource(
        "PMImageFilter");
      // Four single-format entries, then one combined entry titled from the "PMImageFilter"
      // resource.
      this.ImageFilterString =
        @"JPG (*.jpg)|*.jpg|GIF (*.gif)|*.gif|BITMAP (*.bmp)|*.bmp|PNG (*.png)|*.png|" +
        $"{title} (*.jpg;*.gif;*.bmp;*.png)" +
        "|*.jpg;*.gif;*.bmp;*.png";

      this.InitHeaderFooterSetting();
      if(!this.SetGridString(
        this.strDefault,
        this.dPageWidth,
        this.dPageHeight,
        this.margins))
      {
      this.CreateTable(
          this.grdMain,
          DefaultRow,
          DefaultColumn,
          this.dPageWidth,
          this.dPageHeight,
          this.margins);
      }

      //adjust window size
      this.headerMainCanvas.Width =
        this.grdMain.Width +
          this.grdMain.Margin.Left +
            this.grdMain.Margin.Right;
      this.headerMainCanvas.Height =
        this.grdMain.Height +
          this.grdMain.Margin.Top +
            this.grdMain.Margin.Bottom;
      this.headerfootername.Width = this.headerMainCanvas.Width + 10;
      this.headerfootername.Height = this.headerMainCanvas.Height + 20;
      this.Width = this.headerfootername.Width + 20;
      this.Height = this.headerfootername.Height + 130;
      this.Left = (SystemParameters.FullPrimaryScreenWidth - Width) / 2;
      this.Top = (SystemParameters.FullPrimaryScreenHeight - Height) / 2;
    }

    /// <summary>
    /// Detaches the timer handler and every listener recorded in the two sets, choosing the manager
    /// by the listener's method name; a new delegate for the same method and target compares equal,
    /// so the -= removes the original handler.
    /// </summary>
    protected override void OnClosed(EventArgs e)
    {
      if(this.timerUndoRedo != null)
      {
        this.timerUndoRedo.Tick -=
          new EventHandler(this.timerUnredo_Tick);
      }

      //release events
      foreach(var t in this.mouseButtonWeakEvnetSet)
      {
        if(t.Value.MethodName.Contains("MouseLeftButtonDown"))
        {
          LButtonDownManager.RemoveListener(
            t.Key,
            t.Value);
        }
        else if(t.Value.MethodName.Contains("PreviewMouseLeftButtonDown"))
        {
          PreLButtonDownManager.RemoveListener(
            t.Key,
            t.Value);
        }
        else if(t.Value.MethodName.Contains("PreviewMouseLeftButtonUp"))
        {
          PreLButtonUpManager.RemoveListener(
            t.Key,
            t.Value);
        }
      }

      // The sets are emptied once every listener has been passed to its manager.
      this.mouseButtonWeakEvnetSet.Clear();

      foreach(var t in this.mouseWeakEvnetSet)
        {
        if(t.Value.MethodName.Contains("MouseEnter"))
        {
          MouseEnterManager.RemoveListener(
            t.Key,
            t.Value);
        }
        else if(t.Value.MethodName.Contains("MouseLeave"))
        {
          MouseLeaveManager.RemoveListener(
            t.Key,
            t.Value);
        }
      }

      this.mouseWeakEvnetSet.Clear();
      this.contextMenus = null;
      App.CollectGarbage();

      base.OnClosed(e);
    }
  }
}
