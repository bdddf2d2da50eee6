/*
 * Embeds one page of an external XPS file into the report's fixed-page layout. MakeFixedPage opens
 * the XPS file at Path, walks to the page picked by DocumentIndex and PageIndex, extracts that
 * page's markup into a fresh temporary directory, parses it into a FixedPage, and scales it
 * according to InsertMode. AddTo builds one page that stays in place until RemoveFrom removes it
 * and deletes its load directory, while each DrawTo builds a separate page copy and keeps track of
 * its draw directory. Directories that cannot be deleted are kept in lists and retried later,
 * including in the finalizer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Xps.Packaging;
using SolreVex.Report.Output;
using SolreVex.Report.Utils;
using SolreVex.Report.LayoutElements;
using Color = System.Windows.Media.Color;

namespace SolreVex.Report.Fx
{
    public class XpsReferenceEntry : Entry
    {
        public XpsReferenceEntry() : base()
        {
            OldLoadTempDirs = new List<String>();
            OldDrawTempDirs = new List<String>();
        }

        /// <summary>
        /// Runs on the garbage collector's finalizer thread and makes a last attempt to delete
        /// every temporary directory still queued.
        /// </summary>
        ~XpsReferenceEntry()
        {
            DeleteOldTempDirs(OldLoadTempDirs);
            DeleteOldTempDirs(OldDrawTempDirs);
        }

        public String Path { get; set; }

        /// <summary>
        /// Zero-based position of the document within the XPS document sequence; it can only be
        /// read inside this class.
        /// </summary>
        public int DocumentIndex { private get; set; }

        /// <summary>
        /// Zero-based position of the page within the chosen document.
        /// </summary>
        public int PageIndex { private get; set; }
        public RefAddingMode InsertMode { get; set; }

        public bool ArePagesCounted { get; set; }

        public override System.Windows.UIElement FixedElement
        {
            get
            {
                // Null until AddTo has loaded the page, and set back to null by RemoveFrom.
                return XpsFixedPage;
            }
        }

        /// <summary>
        /// Both color setters leave the entry unchanged, so foreground and background colors have
        /// no effect on an embedded XPS page.
        /// </summary>
        public override void SetForeground(Color brush)
        {
        }

        public override void SetBackground(Color brush)
        {
        }

        public override double MaxHeight { get; set; }
        public override double MaxWidth { get; set; }
        public override System.Windows.Point LeftTop { get; set; }

        public override System.Windows.Size Measure()
        {
            // The reported size is always the page content size from the configuration, whatever
            // the real size of the referenced page.
            return App.DataModel.Configuration.PageConfig.ContentSize;
        }

        public override void ResetMeasure()
        {
        }

        public override System.Windows.Rect Position
        {
            get
            {
                return new System.Windows.Rect(LeftTop, Measure());
            }
        }
        private String LoadTempDir { get; set; }
        private List<String> OldLoadTempDirs { get; set; }
        private String DrawTempDir { get; set; }
        private List<String> OldDrawTempDirs { get; set; }
        private FixedPage XpsFixedPage { get; set; }


        /// <summary>
        /// minScale is the factor the page was scaled by. For Intact it is the fit-to-page scale;
        /// for other modes it is whatever ApplyLayoutTransform returns. On failure it is 1.
        /// </summary>
        private FixedPage MakeFixedPage(bool isDraw, out double minScale)
        {
            using (var xpsDocument = new XpsDocument(Path, System.IO.FileAccess.Read))
            {
                var fixedDocSeq = xpsDocument.FixedDocumentSequenceReader;
                int documentIndex = 0;
                foreach (var fixedDoc in fixedDocSeq.FixedDocuments)
                {
                    if (documentIndex == DocumentIndex)
                    {
                        int pageIndex = 0;
                        foreach (var fixedPage in fixedDoc.FixedPages)
                        {
                            if (pageIndex == PageIndex)
                            {
                                string xpsTempDir;
                                // Draw and load each get their own new directory, so a drawn copy
                                // and the page on the layout never share extracted files.
                                if (isDraw)
                                {
                                    xpsTempDir = XpsReferenceHelpers.MakeTempDir();
                                    DrawTempDir = xpsTempDir;
                                }
                                else
                                {
                                    xpsTempDir = XpsReferenceHelpers.MakeTempDir();
                                    LoadTempDir = xpsTempDir;
                                }
                                string pageSource = null;
                                // pageSource is filled through the callback; if the callback is
                                // never called it stays null and the page is treated as not found.
                                XpsReferenceHelpers.ExtractPageSource(xpsTempDir, fixedPage, (ps) =>
                                {
                                    pageSource = ps;
                                }, Path);
                                if (!string.IsNullOrEmpty(pageSource))
                                {
                                    FixedPage referenceFixedPage = null;
                                    try
                                    {
                                        referenceFixedPage = XamlReader.Parse(pageSource) as FixedPage;
                                    }
                                    catch (Exception e)
                                    {
                                        App.DebugInfo(string.Format("Error: Parse XAML fixed page error. {0}, \n message {1}", e.Source, e.Message));
                                        referenceFixedPage = null;
                                    }
                                    // A parse failure is logged and then falls through to the
                                    // failure return, because no later page index can match.
                                    if (referenceFixedPage != null)
                                    {
                                        minScale = XpsReferenceHelpers.ApplyLayoutTransform(referenceFixedPage, InsertMode, App.DataModel.Configuration.PageConfig);
                                        if (InsertMode == RefAddingMode.Intact)
                                        {
                                            // This replaces the scale from ApplyLayoutTransform
                                            // with the scale that fits the page inside the full
                                            // page size.
                                            minScale = XpsReferenceHelpers.GetMinimalXpsScale(referenceFixedPage, App.DataModel.Configuration.PageConfig.PageSize);

                                            // LayoutTransform: Shrink to fit within PageSize iff exceeds.
                                            referenceFixedPage.LayoutTransform = new System.Windows.Media.ScaleTransform(minScale, minScale);
                                        }

                                        return referenceFixedPage;
                                    }
                                }
                            }
                            ++pageIndex;
                        }
                    }
                    ++documentIndex;
                }
            }
            // Getting here means failure.
            minScale = 1;
            return null;
        }

        public override void Accept(IEntryVisitor visitor)
        {
            visitor.visit(this);
        }

        public override void AddTo(FixedPage fixedPage)
        {
            // The page is built only once; calling AddTo again before RemoveFrom does nothing.
            if (XpsFixedPage == null)
            {
                // Skip site content if IsInitialLoad.
                if (IsInitialLoad)
                {
                    IsInitialLoad = false;
                    return;
                }
                double minScale;
                XpsFixedPage = MakeFixedPage(false, out minScale);
                if (XpsFixedPage != null)
                {
                    Point leftTop;
                    switch (InsertMode)
                    {
                        case RefAddingMode.Intact:
                            leftTop = new Point()
                            {
                                // Reference XPS may exceed page size in one dimension at least (other may remain within bounds).
                                // Keeping it centered outside visible/printable area wouldn't look good.
                                X = Math.Max(0, 0.5 * (fixedPage.Width - minScale * XpsFixedPage.Width)),
                                Y = Math.Max(0, 0.5 * (fixedPage.Height - minScale * XpsFixedPage.Height))
                            };
                            break;
                        case RefAddingMode.Shrunk:
                            // Shrunk pages sit at the entry's own layout position; Replace pages
                            // cover the page from its origin.
                            leftTop = LeftTop;
                            break;
                        case RefAddingMode.Replace:
                            leftTop = new Point(0, 0);
                            break;
                        default:
                            leftTop = new Point();
                            break;
                    }

                    fixedPage.Children.Add(XpsFixedPage);
                    FixedPage.SetLeft(XpsFixedPage, leftTop.X);
                    FixedPage.SetTop(XpsFixedPage, leftTop.Y);
                }
            }
        }

        public override void RemoveFrom(FixedPage fixedPage)
        {
            if (XpsFixedPage != null)
            {
                fixedPage.Children.Remove(XpsFixedPage);
                XpsFixedPage = null;
            }

            // Delete temporary folder and all files
            if (LoadTempDir != null)
            {
                OldLoadTempDirs.Add(LoadTempDir);
                DeleteOldTempDirs(OldLoadTempDirs);
                LoadTempDir = null;
            }
        }

        public override void DrawTo(ContainerVisual cv)
        {
            double minScale;
            // Create new XPS Fixed Page for Drawing.
            var drawingFixedPage = MakeFixedPage(true, out minScale);

            if (drawingFixedPage != null)
            {
                // Earlier draw directories are deleted before the current one is queued, so the
                // directory behind this drawing lasts until the next DrawTo or the finalizer.
                DeleteOldTempDirs(OldDrawTempDirs);
                OldDrawTempDirs.Add(DrawTempDir);
                DrawTempDir = null;

                Rect rb; // Render Bounds
                switch (InsertMode)
                {
                    case RefAddingMode.Intact:
                        // Like the centering in AddTo, but measured against the full page size;
                        // width and height are clamped so the render bounds never exceed the page.
                        rb = new Rect()
                        {
                            X = Math.Max(0, 0.5 * (App.DataModel.Configuration.PageConfig.PageSize.Width - minScale * drawingFixedPage.Width)),
                            Y = Math.Max(0, 0.5 * (App.DataModel.Configuration.PageConfig.PageSize.Height - minScale * drawingFixedPage.Height)),
                            Width = Math.Min(App.DataModel.Configuration.PageConfig.PageSize.Width, minScale * drawingFixedPage.Width),
                            Height = Math.Min(App.DataModel.Configuration.PageConfig.PageSize.Height, minScale * drawingFixedPage.Height)
                        };
                        break;
                    case RefAddingMode.Shrunk:
                        rb = new Rect()
                        {
                            X = LeftTop.X,
                            Y = LeftTop.Y,
                            Width = Math.Min(App.DataModel.Configuration.PageConfig.ContentSize.Width, minScale * drawingFixedPage.Width),
                            Height = Math.Min(App.DataModel.Configuration.PageConfig.ContentSize.Height, minScale * drawingFixedPage.Height)
                        };
                        break;
                    case RefAddingMode.Replace:
                        // Replace-background XPS Drawing: XPS pages are not placed/relocated like other content.
                        rb = new Rect()
                        {
                            X = -LeftTop.X,
                            Y = -LeftTop.Y,
                            Width = App.DataModel.Configuration.PageConfig.PageSize.Width,
                            Height = App.DataModel.Configuration.PageConfig.PageSize.Height
                        };
                        break;
                    default:
                        // An empty Rect arranges the page at zero size, so nothing visible is
                        // drawn.
                        rb = new Rect();
                        break;
                }
                drawingFixedPage.Arrange(rb);
                cv.Children.Add(drawingFixedPage);
            }
        }

        private void DeleteOldTempDirs(List<string> oldTempDirs)
        {
            List<string> retTempDirs = new List<string>();
            foreach (var tempDir in oldTempDirs)
            {
                try
                {
                    // Deletes recursively, so the directory and all extracted files go together.
                    Directory.Delete(tempDir, true);
                }
                catch (DirectoryNotFoundException)
                {

                }
                catch
                {
                    // Any failure other than a missing directory keeps the path for a later retry;
                    // a missing directory counts as already gone.
                    retTempDirs.Add(tempDir);
                }
            }
            oldTempDirs.Clear();
            // The list is refilled in place, so the caller's list afterwards holds only the
            // directories that failed to delete.
            oldTempDirs.AddRange(retTempDirs);
        }
    }
}
