/*
 * Lays out report content onto fixed pages and keeps a tree of levels, sections and position
 * frames that records which page each node starts on. Callers add levels, sections, position
 * frames, paragraphs, tables, images and imported XPS pages in reading order. Each Add call
 * measures entries against the latest page and opens a new page when they do not fit, so the
 * latest page is shared state that every method reads through GetLastPage. Each Page is paired
 * with a WPF FixedPage inside one FixedDocument. Once a third page is started, that document is
 * handed to the viewer, and later highlight and reload calls re-raise Loaded/Unloaded events on
 * the rendered pages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Xps.Packaging;
using SolreVex.Report.Output;
using SolreVex.Report.Ui;
using SolreVex.Report.Utils;
using SolreVex.Report.LayoutElements;

namespace SolreVex.Report.Fx
{
  // IMPORTANT
  // On every call of Add..., the latest page of this object's pages may be appended with an additional page!
  // For instance, a AddTable-call leads to measuring and arranging the contained rows.
  // On this occasion, any additional page needed will be appended to the latest page of this object's pages.
  // However, this is NOT appended again in this object's Pages property, because by reference of the latest page,
  // new pages are added to Pages.

  public class Builder
  {
    public Builder()
    {
      // All state is built in Initialize so that Clear can reset a used builder to the same
      // starting point as a new one.
      Initialize();
    }

    private void Initialize()
    {
      // The root level has an empty name and no page; every lookup by xamlIdName starts here and
      // falls back to it when no parent is found.
      RootLevel = new Level("", null);
      Pages = new List<Page>();
      // The FixedDocument is a WPF object, so it is created inside UiThreadUtil.Invoke, like every
      // FixedPage created later.
      UiThreadUtil.Invoke(() => FixedDocument = DocumentCreator.Create(DoDocumentResources));
      // DoDocumentResources is always false, so styles live in a separate dictionary from
      // DocumentCreator.CreateResources rather than in the document's own resources.
      if(DoDocumentResources)
        Resources = FixedDocument.Resources;
      else
        Resources = DocumentCreator.CreateResources();
      StyleCloner = new StyleCloner(Resources);
      StyleExtractor = new StyleExtractor();
      // RebuildInfo is not set here, so a value assigned before Clear is kept and is passed on to
      // the viewer when the rebuilt document reaches its third page.
      CancellationToken = null;
      PageCountOffset = 0;
      LevelCache = new LevelCache();
      FoundParagraph = null;
    }

    public void Clear()
    {
      Initialize();
    }

    /// <summary>
    /// Passed to the layouts module together with the FixedDocument when the document is handed to
    /// the viewer in CreatePage.
    /// </summary>
    public RebuildInfo? RebuildInfo { get; set; }

    public Level RootLevel { get; private set; }

    public List<Page> Pages { get; private set; }

    public FixedDocument FixedDocument { get; private set; }

    private ResourceDictionary Resources { get; set; }

    public StyleCloner StyleCloner { get; private set; }

    public StyleExtractor StyleExtractor { get; private set; }

    /// <summary>
    /// Added to the page numbers of headers and footers of pages created from now on; AddPageBreak
    /// raises it and uncounted XPS imports lower it.
    /// </summary>
    public int PageCountOffset { get; private set; }

    private LevelCache LevelCache { get; set; }

    /// <summary>
    /// Holds a paragraph found by text search; cleared on Initialize.
    /// </summary>
    internal TextFinder.FoundParagraph FoundParagraph { get; set; }

    public static bool DoDocumentResources
    {
      get { return false; }
    }

    public static bool DoSmartPageBreaks
    {
      get { return true; }
    }

    public static bool IsNullOrEmpty(Builder builder)
    {
      if(builder == null)
        return true;
      return builder.IsEmpty();
    }

    /// <summary>
    /// Only the first page is checked, so a document whose first page is empty counts as empty even
    /// if later pages have entries.
    /// </summary>
    public bool IsEmpty()
    {
      if(Pages.Count == 0)
        return true;
      if(Pages.First().Entries.Count == 0)
        return true;
      return false;
    }

    /// <summary>
    /// The getter is private; outside code reads cancellation only through IsCancellationRequested,
    /// which is false while no token is set.
    /// </summary>
    public CancellationToken? CancellationToken { private get; set; }

    public bool IsCancellationRequested
    {
      get
      {
        if(CancellationToken != null)
          return ((CancellationToken)CancellationToken).IsCancellationRequested;
        return false;
      }
    }

    private PageConfig PageConfig
    {
      get { return App.DataModel.Configuration.PageConfig; }
    }

    public Level AddLevel(string xamlIdName, bool hasNewPage)
    {
      // A requested page break is skipped while the document has no page or the last page is still
      // empty, so a level that starts the report never leaves a blank page in front of it.
      if(hasNewPage && Pages.Count > 0 && Pages.Last().Entries.Count > 0) // if not first page
        CreatePage();
      // Called after any page break, so the level records the page it actually starts on; with no
      // pages yet this creates the first one.
      Page parentPage = GetLastPage();
      Level parentLevel = RootLevel.FindParentLevel(xamlIdName);
      if(parentLevel == null)
        parentLevel = RootLevel;
      // The level starts with no entries; AddParagraph attaches paragraphs to it later by name.
      Level level = new Level(xamlIdName, parentPage);
      parentLevel.Children.Add(level);
      return level;
    }

    public void AddCachedLevel(string xamlIdName, bool hasNewPage, Entry lastEntry)
    {
      // The level is only queued here; LevelCache.Build adds it later, right before the section or
      // position frame that follows it.
      LevelCache.Add(xamlIdName, hasNewPage, lastEntry);
    }

    public PositionFrame AddPositionFrame(string xamlIdName)
    {
      Level parentLevel = RootLevel.FindParentLevel(xamlIdName);
      if(parentLevel == null)
        parentLevel = RootLevel;
      // Content never shares a page with an imported XPS page, so a fresh page is started when the
      // last entry on the last page is an XPS reference.
      if(Pages.Count > 0 && Pages.Last().Entries.LastOrDefault() is XpsReferenceEntry)
        CreatePage();
      Page parentPage = GetLastPage();
      PositionFrame frame = new PositionFrame(xamlIdName, parentPage);
      parentLevel.PositionFrames.Add(frame);
      return frame;
    }

    public void AddPositionFrame(string xamlIdName, IList<Entry> levelEntries,
      IList<Entry> frameEntries, PositionFrameTableEntry frameTable, List<SectionEntryCollection> sectionEntryCollections)
    {
      // Set when the XPS rule already opened a fresh page, in which case the fit check below is
      // skipped.
      bool isNewPageCreated = false;
      if(Pages.Count > 0 && Pages.Last().Entries.LastOrDefault() is XpsReferenceEntry)
      {
        CreatePage();
        isNewPageCreated = true;
      }
      HeightComputer heightComputer = new HeightComputer(this);
      Page page = GetLastPage();
      if(!isNewPageCreated)
      {
        Size freeContentSize = page.FreeContentSize;
        double freeHeight = freeContentSize.Height;
        // freeHeight is passed by ref to every Compute call, so after both loops it holds what
        // would be left on the page after the queued level entries and the frame entries.
        foreach(Entry entry in levelEntries)
          heightComputer.Compute(entry, ref freeHeight);
        foreach(Entry entry in frameEntries)
          heightComputer.Compute(entry, ref freeHeight);
        // The frame table is measured only while space is left, using the full content size of the
        // page as its limits.
        if(freeHeight > 0)
        {
          frameTable.MaxWidth = page.MaxContentSize.Width;
          frameTable.MaxHeight = page.MaxContentSize.Height;
          Size frameTableSize = frameTable.Measure();
          freeHeight -= frameTableSize.Height;
          // Measuring here is only a trial; the table is reset so it is measured again when
          // AddPositionFrameTable lays it out for real.
          frameTable.ResetMeasure();
        }
        // Example: 200 units free and entries plus table needing 260 leaves -60, so the whole
        // frame moves to a new page instead of being split from its heading.
        if(freeHeight < 0)
        {
          CreatePage();
          page = GetLastPage();
        }
      }
      // Queued levels are built only now, after a possible page break, so they land on the same
      // page as the frame that follows them.
      LevelCache.Build(this, levelEntries);
      PositionFrame frame = AddPositionFrame(xamlIdName);
      PositionFrameBuilder frameBuilder = new PositionFrameBuilder(this, frame);
      foreach(Entry entry in frameEntries)
        frameBuilder.Add(entry);
      // Each section is created on the page chosen above and starts with the entries of its
      // collection; AddPositionFrameTable then adds entries that are not yet present.
      foreach(SectionEntryCollection epfc in sectionEntryCollections)
      {
        Section section = new Section(epfc.XamlIdName, page);
        section.Entries.AddRange(epfc.Entries);
        frame.Sections.Add(section);
      }
      AddPositionFrameTable(xamlIdName, frameTable, sectionEntryCollections);
    }

    public void AddSection(string xamlIdName, bool hasNewPage)
    {
      IContainerNode parentContainer = RootLevel.FindParent(xamlIdName);
      if(parentContainer == null)
        parentContainer = RootLevel;
      // Same rule as AddLevel: a requested break only happens when the last page already holds
      // entries; otherwise a trailing XPS page still forces a new page.
      if(hasNewPage && Pages.Count > 0 && Pages.Last().Entries.Count > 0) // if not first page
        CreatePage();
      else if (Pages.Count > 0 && Pages.Last().Entries.LastOrDefault() is XpsReferenceEntry)
        CreatePage();
      Page page = GetLastPage();
      parentContainer.Sections.Add(new Section(xamlIdName, page));
    }

    public void AddSection(string xamlIdName, bool hasNewPage, IList<Entry> levelEntries, List<Entry> sectionEntries)
    {
      if(hasNewPage && Pages.Count > 0 && Pages.Last().Entries.Count > 0) // if not first page
        CreatePage();
      else if (Pages.Count > 0 && Pages.Last().Entries.LastOrDefault() is XpsReferenceEntry)
      {
        CreatePage();
        // Marking the break as done skips the fit check, since the section already starts on an
        // empty page.
        hasNewPage = true;
      }
      HeightComputer heightComputer = new HeightComputer(this);
      Page page = GetLastPage();
      // Without a forced break, the queued level entries and the section entries are test-measured
      // against the free height, e.g. 150 free with 180 needed leaves -30 and opens a new page so
      // the section starts fresh.
      if(!hasNewPage)
      {
        Size freeContentSize = page.FreeContentSize;
        double freeHeight = freeContentSize.Height;
        foreach(Entry entry in levelEntries)
          heightComputer.Compute(entry, ref freeHeight);
        foreach(Entry entry in sectionEntries)
          heightComputer.Compute(entry, ref freeHeight);
        if(freeHeight < 0)
        {
          CreatePage();
          page = GetLastPage();
        }
      }
      LevelCache.Build(this, levelEntries);
      // The parent is looked up after LevelCache.Build so that levels just built from the cache
      // can be found as parents.
      IContainerNode parentContainer = RootLevel.FindParent(xamlIdName);
      if(parentContainer == null)
        parentContainer = RootLevel;
      Section section = new Section(xamlIdName, page);
      parentContainer.Sections.Add(section);
      SectionBuilder sectionBuilder = new SectionBuilder(this, section);
      foreach(Entry entry in sectionEntries)
        sectionBuilder.Add(entry);
    }

    /// <summary>
    /// The paragraph is placed on the page first, then attached to a node of the tree by name.
    /// </summary>
    public ParagraphEntry AddParagraph(string sectionXamlIdName, List<Item> items, Style textBlockStyle)
    {
      Page page = GetLastPage();
      ParagraphEntry parEntry = new ParagraphEntry
      {
        Items = items,
        MaxWidth = page.MaxContentSize.Width,
        Style = textBlockStyle,
        StyleCloner = StyleCloner
      };
      // AddEntry may open a new page, so the paragraph can end up on a page after the one whose
      // width was read above.
      AddEntry(parEntry);
      // Lookup order is section, then position frame, then level; if none matches, the paragraph
      // stays on the page but belongs to no node.
      Section section = RootLevel.FindSection(sectionXamlIdName);
      if (section != null)
      {
        section.Entries.Add(parEntry);
      }
      else
      {
        PositionFrame frame = RootLevel.FindPositionFrame(sectionXamlIdName);
        if (frame != null)
        {
          frame.Entries.Add(parEntry);  // sometimes level and position frame have the same xamlIdName
        }
        else
        {
          Level level = RootLevel.FindLevel(sectionXamlIdName);
          if (level != null)
            level.Entries.Add(parEntry);  // sometimes level and position frame have the same xamlIdName
        }
      }
      return parEntry;
    }

    public void AddPositionFrameTable(string pfXamlIdName, PositionFrameTableEntry frameTable, List<SectionEntryCollection> sectionEntryCollections)
    {
      PositionFrame positionFrame = RootLevel.FindPositionFrame(pfXamlIdName);
      // If no frame has this name the call does nothing.
      if (positionFrame == null)
        return; // no error handling
      Page page = GetLastPage();
      double maxWidth = page.MaxContentSize.Width;
      double maxHeight = page.MaxContentSize.Height;
      // The table gets no section (null) and uses the full content size of the latest page as its
      // limits.
      frameTable.AddEntries(this, null, maxWidth, maxHeight);
      foreach (Section section in positionFrame.Sections)
      {
        string xamlIdName = section.XamlIdName;
        foreach (SectionEntryCollection epfc in sectionEntryCollections)
        {
          // Only the first collection whose name matches a section is used; the Contains check
          // keeps entries already added to the section from appearing twice.
          if (epfc.XamlIdName == xamlIdName)
          {
            foreach (Entry entry in epfc.Entries)
            {
              if (!section.Entries.Contains(entry))
                section.Entries.Add(entry);
            }
            break;
          }
        }
      }
    }

    public void AddTable(string sectionXamlIdName, TableEntry table)
    {
      Section section = RootLevel.FindSection(sectionXamlIdName);
      // If no section has this name the table is dropped without notice.
      if (section == null)
        return; // no error handling
      Page page = GetLastPage();
      double maxWidth = page.MaxContentSize.Width;
      double maxHeight = page.MaxContentSize.Height;
      // The table places its rows itself and may add pages through this builder while doing so.
      table.AddEntries(this, section, maxWidth, maxHeight);
    }

    public void AddImage(string sectionXamlIdName, ImageEntry image)
    {
      Section section = RootLevel.FindSection(sectionXamlIdName);
      if (section == null)
        return; // no error handling
      AddImage(section, image);
    }

    public void AddImage(Section parentSection, ImageEntry image)
    {
      if(parentSection == null)
        return;
      Page page = GetLastPage();
      bool isFullPageWidth = false;
      double maxWidth = page.MaxContentSize.Width;
      // An image spans the full page width only when it has a width format and its max width mode
      // is Page; then the limit is the page width instead of the content width.
      if (!string.IsNullOrEmpty(image.WidthFormat) &&
          image.MaxWidthFormat == MaxWidthMode.Page)
      {
        isFullPageWidth = true;
        maxWidth = page.PageSize.Width;
      }
      image.MaxWidth = maxWidth;
      image.MaxHeight = page.MaxContentSize.Height;
      // AddEntry then puts the image at X = 0 instead of at the content margin.
      AddEntry(image, isFullPageWidth);
      parentSection.Entries.Add(image);
    }

    public void AddEntry(Entry entry, bool isFullPageWidth = false)
    {
      // The entry is measured before the page is read, so its size decides whether it fits on the
      // latest page.
      Size size = entry.Measure();
      Page page = GetLastPage();
      Point leftTop = new Point();
      Rect rect = page.ContentPosition;
      // Example: content height limit 700, already used 650, entry 80 high gives 730 > 700, so the
      // entry goes to the top of a new page.
      if (rect.Height + size.Height > page.MaxContentSize.Height)
      {
        CreatePage();
        page = GetLastPage();
        leftTop = page.ContentOrigin;
      }
      else
      {
        // Otherwise the entry is stacked directly below the content already on the page.
        leftTop = rect.BottomLeft;
      }
      // X is forced to 0 for full-width entries and never left of the content origin for the
      // others.
      if(isFullPageWidth)
        leftTop.X = 0;
      else if (leftTop.X < page.ContentOrigin.X)
        leftTop.X = page.ContentOrigin.X;
      entry.LeftTop = leftTop;
      page.Entries.Add(entry);
    }
  
    public void AddPageBreak(int pageNumberOffset)
    {
      // The offset is raised before CreatePage so that the new page's header and footer already
      // use it.
      PageCountOffset += pageNumberOffset;
      CreatePage();
    }


    public void AddXpsReference(string xpsPath, RefAddingMode insertMode, bool arePagesCounted)
    {
      // A missing file adds nothing and changes no page count.
      if(!System.IO.File.Exists(xpsPath))
        return;
      int count = 0;
      // Every fixed page of every document in the XPS sequence gets its own new page holding one
      // reference entry, with document and page indexes counted from zero.
      using(XpsDocument xpsDocument = new XpsDocument(xpsPath, System.IO.FileAccess.Read))
      {
        IXpsFixedDocumentSequenceReader dsr = xpsDocument.FixedDocumentSequenceReader;
        int docIndex = 0;
        foreach(IXpsFixedDocumentReader ds in dsr.FixedDocuments)
        {
          int pageIndex = 0;
          foreach(IXpsFixedPageReader p in ds.FixedPages)
          {
            CreatePage();
            Page page = GetLastPage();
            XpsReferenceEntry reference = new XpsReferenceEntry
                                            {
                                              Path = xpsPath,
                                              DocumentIndex = docIndex,
                                              PageIndex = pageIndex,
                                              InsertMode = insertMode,
                                              LeftTop = page.ContentOrigin
                                            };
            // Only Replace removes header, footer and border. The watermark is removed in
            // every mode.
            if(insertMode == RefAddingMode.Replace)
            {
              page.Header = null;
              page.Footer = null;
              page.Border = null;
            }
            page.Watermark = null;
            page.Entries.Add(reference);
            pageIndex++;
            count++;
          }
          docIndex++;
        }
      }
      // Uncounted imports lower the offset by the number of pages added, e.g. 3 imported pages
      // move later page numbers back by 3; the imported pages themselves were created before this
      // change.
      if(!arePagesCounted)
        PageCountOffset -= count;
    }

    public void CreatePage()
    {
      // When two pages already exist the document is assigned to the viewer, so this happens once,
      // as the third page is started.
      if(Pages.Count == 2) // after creating second page, fixedDocument is complete for rendering
      {
        UiThreadUtil.Invoke((Action)(() => App.LayoutsModule.AssignFixedDocumentToViewer(FixedDocument, true, RebuildInfo)));
      }
      // Page indexes follow the last page, so they run 0, 1, 2 and so on.
      Page newPage = new Page(GetNextPageIndex());
      // Header and footer are checked for null and get the offset as it is at the moment the page
      // is created.
      if(newPage.Header != null)
        newPage.Header.PageNumberOffset = PageCountOffset;
      if(newPage.Footer != null)
        newPage.Footer.PageNumberOffset = PageCountOffset;
      Pages.Add(newPage);
      // The matching FixedPage is built and added to the FixedDocument through
      // UiThreadUtil.Invoke, after the Page is already in Pages.
      UiThreadUtil.Invoke(() => MakeFixedPage(newPage));
    }

    private void MakeFixedPage(Page page)
    {
      Size size = page.PageSize;
      FixedPage fixedPage = new FixedPage
      {
        Width = size.Width,
        Height = size.Height
      };
      page.FixedPage = fixedPage;
      // Loaded and Unloaded go to the Page's handlers; highlight and reload code raises these
      // events by hand to make a page redraw.
      fixedPage.Loaded += page.Load;
      fixedPage.Unloaded += page.Unload;
      fixedPage.MouseLeftButtonDown += page.MouseLeftButtonDown;
      fixedPage.ContextMenuOpening += page.ContextMenuOpening;
      fixedPage.ContextMenuClosing += page.ContextMenuClosing; //otherwise context menu opens whole time for any scrolling
      PageContent pageContent = new PageContent {Child = fixedPage};
      FixedDocument.Pages.Add(pageContent);
    }

    public Page GetLastPage()
    {
      // Never returns null: with no pages yet, the first page is created here.
      if(Pages.Count == 0)
        CreatePage();
      return Pages.Last();
    }

    private int GetNextPageIndex()
    {
      Page page = Pages.LastOrDefault();
      if(page != null)
        return page.Index + 1;
      return 0;
    }


    public Style GetResourceStyle(string styleKey)
    {
      if(string.IsNullOrEmpty(styleKey))
        return null;
      return Resources[styleKey] as Style;
    }

    public Style GetResourceTextBlockStyle(string styleKey)
    {
      if(string.IsNullOrEmpty(styleKey))
        return null;
      // Text block styles use the style key with this suffix, e.g. "Heading" becomes
      // "Heading_FX_TEXTBLOCK"; an empty key or a missing entry gives null.
      string postfix = "_FX_TEXTBLOCK";
      string textBlockKey = styleKey + postfix;
      return Resources[textBlockKey] as Style;
    }

    /// <summary>
    /// Looks up the same suffixed key as GetResourceTextElementStyle and returns the style, not a
    /// key.
    /// </summary>
    public Style ComposeResourceTextElementStyleKey(string styleKey)
    {
      if (string.IsNullOrEmpty(styleKey))
        return null;
      string postfix = "_FX_TEXTELEMENT";
      string textElementKey = styleKey + postfix;
      return Resources[textElementKey] as Style;
    }

    public Style GetResourceTextElementStyle(string styleKey)
    {
      if (string.IsNullOrEmpty(styleKey))
        return null;
      string postfix = "_FX_TEXTELEMENT";
      string textElementKey = styleKey + postfix;
      return Resources[textElementKey] as Style;
    }

    public Style GetCombinedResourceStyle(string baseStyleKey, string extStyleKey)
    {
      if(string.IsNullOrEmpty(baseStyleKey))
        return null;
      // Without an extension key the base style is returned as is; otherwise DocumentCreator
      // builds the combined key.
      if(string.IsNullOrEmpty(extStyleKey))
        return GetResourceStyle(baseStyleKey);
      string styleKey = DocumentCreator.CombineResourceStyleKey(baseStyleKey, extStyleKey);
      return GetResourceStyle(styleKey);
    }

    public Style GetCombinedResourceTextElementStyle(string baseStyleKey, string extStyleKey)
    {
      if (string.IsNullOrEmpty(baseStyleKey))
        return null;
      if (string.IsNullOrEmpty(extStyleKey))
        return GetResourceTextElementStyle(baseStyleKey);
      // The text element suffix goes on the base key before combining, so the combined key is
      // built from the suffixed name.
      string styleKey = DocumentCreator.CombineResourceStyleKey(baseStyleKey + "_FX_TEXTELEMENT", extStyleKey);
      return GetResourceStyle(styleKey);
    }

    public Style AddCombinedResourceStyle(string baseStyleKey, string extStyleKey)
    {
      return DocumentCreator.AddCombinedStyle(Resources, baseStyleKey, extStyleKey);
    }

    public Style AddCombinedResourceTextElementStyle(string baseStyleKey, string extStyleKey)
    {
      if (string.IsNullOrEmpty(baseStyleKey))
        return null;
      // Adds the combined style to this builder's own resource dictionary, again with the text
      // element suffix on the base key.
      return DocumentCreator.AddCombinedStyle(Resources, baseStyleKey + "_FX_TEXTELEMENT", extStyleKey);
    }


    public Tuple<FixedPage, int, Rect> FindFixedPage(string xamlIdName)
    {
      // Returns the FixedPage, index and position of the container on its first page, or null, -1
      // and an empty rect when no container has this name.
      INode entry = RootLevel.FindContainer(xamlIdName);
      if(entry != null)
      {
        Rect rect = entry.GetPosition(entry.FirstPage);
        return new Tuple<FixedPage, int, Rect>(entry.FirstPage.FixedPage, entry.FirstPage.Index, rect);
      }
      return new Tuple<FixedPage, int, Rect>(null, -1, Rect.Empty);
    }

    public void FadeSelectedContainer()
    {
      // "FadeSelectedContainer" and "HighlightSelectedContainer" must be used always as pair!
      if(App.StartupArguments.IsNotHighlighting)
        return;
      // Removes highlight rectangles from every page; loaded pages get an Unloaded/Loaded pair
      // around the change so their drawing is rebuilt without the rectangle.
      foreach(Page page in Pages)
      {
        // A reload highlight is only removed when no container is selected in the reload state.
        if(App.ReloadState.SelectedXamlIdName == null && 
          page.ReloadHighlightRect != null)
        {
          bool isHighlightRectRendered = page.FixedPage.IsLoaded;
          if(isHighlightRectRendered)
            page.FixedPage.RaiseEvent(new RoutedEventArgs(FrameworkElement.UnloadedEvent));
          page.ReloadHighlightRect = null;
          if(isHighlightRectRendered)
            page.FixedPage.RaiseEvent(new RoutedEventArgs(FrameworkElement.LoadedEvent));
        }
        if(page.HighlightRect != null)
        {
          bool isHighlightRectRendered = page.FixedPage.IsLoaded;
          if(isHighlightRectRendered)
            page.FixedPage.RaiseEvent(new RoutedEventArgs(FrameworkElement.UnloadedEvent));
          page.HighlightRect = null;
          if(isHighlightRectRendered)
            page.FixedPage.RaiseEvent(new RoutedEventArgs(FrameworkElement.LoadedEvent));
        }
      }
    }

    public void HighlightSelectedContainer(string xamlIdName, bool isReload, bool doPreserveOffset)
    {
      // "FadeSelectedContainer" and "HighlightSelectedContainer" must be used always as pair!
      if(App.StartupArguments.IsNotHighlighting)
        return;
      double xOffset = 0;
      double yOffset = 0;
      ScrollViewer scrollViewer = null;
      FixedDocumentViewer fixedDocViewer = App.ReportControl.fixedDocViewer;
      // The current scroll position is saved first, because rebuilding highlighted pages can move
      // the viewer.
      if(doPreserveOffset && fixedDocViewer is not null) // if should preserve offset and not first time
      {
        // get offset to be preserved after highlighting finished, to prevent jumping
        // of current position to position of highlighted rectangle (xamlIdName)
        scrollViewer = VisualFinder.FindFirstVisualDescendant<ScrollViewer>(fixedDocViewer);
        if(scrollViewer is not null)
        {
          xOffset = scrollViewer.HorizontalOffset;
          yOffset = scrollViewer.VerticalOffset;
        }
      }
      if(!isReload) // is done after loading document; fade would erase any reload highlighting on page before rendering highlights
        FadeSelectedContainer();
      // A fully transparent or white highlight brush draws nothing, so the method stops after
      // fading.
      if(App.ReportControl.HighlightBrush.Color.A == 0 || // invisible
        App.ReportControl.HighlightBrush.Color == Colors.White)
        return;
      INode entry = RootLevel.FindContainer(xamlIdName);
      if(entry != null)
      {
        // Walks from the container's first page onward, adding one rectangle per page it covers;
        // if that page is not in Pages the loop does not run.
        int i = Pages.IndexOf(entry.FirstPage);
        if(i == -1)
          i = Pages.Count;
        while(i < Pages.Count)
        {
          Page page = Pages[i];
          Rect rect = entry.GetPosition(page);
          // An empty or zero-size position marks the end of the container, so the walk stops
          // there.
          if(rect.IsEmpty || rect.Width == 0 || rect.Height == 0) // occurs sometimes for tables
            break;
          RectangleEntry rectangle = new RectangleEntry
          {
            LeftTop = rect.TopLeft,
            Width = rect.Width,
            Height = rect.Height,
            FillColor = App.ReportControl.HighlightBrush.Color
          };
          // A reload sets the reload highlight; a normal call sets the highlight only when nothing
          // is selected in the reload state.
          if(isReload)
            page.ReloadHighlightRect = rectangle;
          else if(App.ReloadState.SelectedXamlIdName == null)
            page.HighlightRect = rectangle;
          // Only loaded pages that have a highlight rectangle are redrawn now; the others draw
          // their rectangle when they load.
          if(page.FixedPage.IsLoaded && page.HighlightRect != null)
          {
            page.FixedPage.RaiseEvent(new RoutedEventArgs(FrameworkElement.UnloadedEvent));
            page.FixedPage.RaiseEvent(new RoutedEventArgs(FrameworkElement.LoadedEvent));
          }
          i++;
        }
      }
      // The saved offsets are restored only when they were read at the start.
      if (fixedDocViewer is not null &&
        scrollViewer is not null) // if fixedDocViewer and scrollViewer,
      {
        // set offset in case it was changed after recalculating height of highlight rectangle
        scrollViewer.ScrollToHorizontalOffset(xOffset);
        scrollViewer.ScrollToVerticalOffset(yOffset);
      }
    }

    public void ReloadFixedPages()
    {
      // Forces every rendered page to rebuild its drawing by raising Unloaded then Loaded; pages
      // that are not loaded are skipped.
      foreach(Page page in Pages)
      {
        FixedPage fixedPage = page.FixedPage;
        if (fixedPage.IsLoaded)
        {
          fixedPage.RaiseEvent(new RoutedEventArgs(FrameworkElement.UnloadedEvent));
          fixedPage.RaiseEvent(new RoutedEventArgs(FrameworkElement.LoadedEvent));
        }
      }
    }

  }
}
