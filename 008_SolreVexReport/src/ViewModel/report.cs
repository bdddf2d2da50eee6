/*
 * Builds the descriptors that bind the report's ribbon and menu items to their commands, for
 * printing, document export, PDF printer choice, ZIP packing, preview and page master editing, and
 * keeps saved copies of the document and configuration state. Each descriptor getter locks
 * App.ViewModel.LockObject, creates its descriptor at most once under a fixed string key in
 * App.ViewModel.DataCollection, and from then on returns the cached object. Because the same
 * object comes back every time, later changes such as a new label reach whatever is bound to it.
 * OutputModule routes both ribbon commands and startup print modes to one shared instance per
 * output helper. PageMasterGrafixModule opens a file dialog or the page master editor, optionally
 * steering the editor to its header or footer dialog from a polling background task.
 * ReportDataModel switches its live module pair between the current pair, a saved pair and a fresh
 * pair.
 */
using SolreVex.Report.Output;
using SolreVex.Report.Utils;
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace SolreVex.Report.ViewModel
{
    /// <summary>
    /// Owns one helper object per output target and exposes a cached ribbon descriptor for each
    /// output action, so menu commands and startup printing act on the same helper instances.
    /// </summary>
    class OutputModule
    {
        /// <summary>
        /// Each helper is created once with the module, and the command lambdas below capture these
        /// fields, so state kept inside a helper persists between clicks.
        /// </summary>
        private Output.DefaultPrinting defaultPrinting = new Output.DefaultPrinting();
        private Output.T2wPrinting t2wPrinting = new Output.T2wPrinting();
        private Output.DocxWriting docxWriting = new Output.DocxWriting();
        private Output.RtfWriting rtfWriting = new Output.RtfWriting();
        private Output.XpsWriting xpsWriting = new Output.XpsWriting();
        private Output.Printing printing = new Output.Printing();
        private Output.PdfPrinting pdfPrinting = new Output.PdfPrinting();
        private Output.PrintPreviewing printPreviewing = new Output.PrintPreviewing();

        /// <summary>
        /// Exposes the DOCX helper instance, so other code can reach the same writer that the
        /// export commands use.
        /// </summary>
        public DocxWriting DocxWriting => docxWriting;

        /// <summary>
        /// Dispatches a startup print mode to its helper; the printer modes take no arguments,
        /// while the XPS and DOCX modes pass App.StartupArguments.OutputPath as the target file.
        /// </summary>
        public void PrintOnStartUp(StartupPrintModes printMode)
        {
            switch(printMode)
            {
                case StartupPrintModes.PrinterDefault:
                    defaultPrinting.StartUpPrinting();
                    break;
                case StartupPrintModes.PrinterT2w:
                    t2wPrinting.StartUpPrinting();
                    break;
                case StartupPrintModes.PrinterPdf:
                    pdfPrinting.StartUpPrinting();
                    break;
                case StartupPrintModes.PrinterDialog:
                    printing.StartUpPrinting();
                    break;
                case StartupPrintModes.Xps:
                    xpsWriting.StartUpPrinting(App.StartupArguments.OutputPath);
                    break;
                case StartupPrintModes.Docx:
                    docxWriting.StartUpExporting(App.StartupArguments.OutputPath);
                    break;
                case StartupPrintModes.Rtf:
                    break;
            }
        }

        /// <summary>
        /// Releases the DOCX writer and the dialog-printing helper; call it only once the commands
        /// built below are no longer going to run, since their lambdas still reference these
        /// instances.
        /// </summary>
        public void Dispose()
        {
            docxWriting.Dispose();
            printing.Dispose();
        }

        /// <summary>
        /// Descriptor for exporting a marked table to Excel; its execute handler is the view
        /// model's NoActionExecuted, and only the can-execute check,
        /// ExcelExporting.ExportTableCanExecute, is specific to Excel.
        /// </summary>
        public ControlData ExportTableToExcel
        {
            get
            {
                // The lock makes the contains-check and the insert one step; without it two
                // threads could each create a descriptor, and the second write would replace the
                // object the first caller had already bound.
                lock (App.ViewModel.LockObject)
                {
                    // The key string is the cache identity shared through DataCollection; renaming
                    // it creates a separate entry, and any other code that looks up the old key
                    // would no longer find this descriptor.
                    string key = "Export marked table to Excel";
                    if (!App.ViewModel.DataCollection.ContainsKey(key))
                    {
                        // The descriptor is created and stored only on the first read; every later
                        // read skips this block and returns the stored object.
                        App.ViewModel.DataCollection[key] = new MenuItemData
                        {
                            LabelIsKey = true,
                            Label = "MFPGEXCEL",
                            LargeImage = AssemblyUri.CreateRelativeUri("Images/export_xls.png"),
                            ToolTipTitleIsKey = true,
                            ToolTipTitle = "MFPGEXCELTooltip",
                            ToolTipDescriptionIsKey = true,
                            ToolTipDescription = "MFPGEXCELDescription",
                            Command = new DelegateCommand(App.ViewModel.NoActionExecuted,
                                                          ExcelExporting.ExportTableCanExecute)
                        };
                    }
                    return App.ViewModel.DataCollection[key];
                }
            }
        }

        /// <summary>
        /// DOCX export descriptor whose command passes an empty path to ExecuteExportToDocx, unlike
        /// ExportToDocxQuiet, which passes the stored output path.
        /// </summary>
        public ControlData ExportToDocx
        {
            get
            {
                lock (App.ViewModel.LockObject)
                {
                    string key = "Print To DOCX";
                    if (!App.ViewModel.DataCollection.ContainsKey(key))
                    {
                        // DropDownButtonData is a nested object initializer, so it sets properties
                        // on the object MenuItemData already holds rather than assigning a new
                        // one; here it takes the quiet export's tooltip keys, tying the drop-down
                        // part to the quiet variant.
                        App.ViewModel.DataCollection[key] = new MenuItemData
                        {
                            LabelIsKey = true,
                            Label = "MFPGDOCX",
                            LargeImage = AssemblyUri.CreateRelativeUri("Images/print_doc.png"),
                            ToolTipTitleIsKey = true,
                            ToolTipTitle = "MFPGDOCXTooltip",
                            ToolTipDescriptionIsKey = true,
                            ToolTipDescription = "MFPGDOCXDescription",
                            KeyTipIsKey = true,
                            KeyTip = "MFPGDOCXKeyTip",
                            Command = new DelegateCommand(() => docxWriting.ExecuteExportToDocx(""),
                                                          DocxWriting.CanExecuteExportToDocx),
                            DropDownButtonData =
                            {
                                ToolTipTitleIsKey = true,
                                ToolTipTitle = "MFPGDocxQuietToolTip",
                                ToolTipDescriptionIsKey = true,
                                ToolTipDescription = "MFPGDocxQuietDescription",
                            }
                        };
                    }
                    return App.ViewModel.DataCollection[key];
                }
            }
        }

        /// <summary>
        /// Quiet DOCX descriptor, created disabled; its label is plain text looked up now from
        /// application resources rather than a key.
        /// </summary>
        public ControlData ExportToDocxQuiet
        {
            get
            {
                lock (App.ViewModel.LockObject)
                {
                    string key = "Print Quietly To DOCX";
                    if (!App.ViewModel.DataCollection.ContainsKey(key))
                    {
                        // TryFindResource returns null for a missing key, and the string cast then
                        // yields a null label; a resource that is not a string would make the cast
                        // throw instead.
                        App.ViewModel.DataCollection[key] = new MenuItemData
                        {
                            LabelIsKey = false,
                                Label = (string) Application.Current.TryFindResource("MFPGDocxQuietEmpty"),
                            SmallImage = AssemblyUri.CreateRelativeUri("Images/print_doc.png"),
                            ToolTipTitleIsKey = true,
                            ToolTipTitle = "MFPGDocxQuietToolTip",
                            ToolTipDescriptionIsKey = true,
                            ToolTipDescription = "MFPGDocxQuietDescription",
                            Command = new DelegateCommand(
                                () => docxWriting.ExecuteExportToDocx(DocxWriting.OutputDocxFilePath),
                                    DocxWriting.CanExecuteQuietExportToDocx),
                            IsEnabled = false,
                        };
                    }
                    // The command lambda reads DocxWriting.OutputDocxFilePath each time it runs,
                    // not when the descriptor is built, so a path set later is the one used.
                    return App.ViewModel.DataCollection[key];
                }
            }
        }

        /// <summary>
        /// RTF export descriptor mirroring the DOCX pair: an empty path is passed here, and the
        /// drop-down half carries the quiet RTF tooltip keys.
        /// </summary>
        public ControlData ExportToRtf
        {
            get
            {
                lock (App.ViewModel.LockObject)
                {
                    string key = "Print To RTF";
                    if (!App.ViewModel.DataCollection.ContainsKey(key))
                    {
                        App.ViewModel.DataCollection[key] = new MenuItemData
                        {
                            LabelIsKey = true,
                            Label = "MFPGRTF",
                            LargeImage = AssemblyUri.CreateRelativeUri("Images/print_rtf.png"),
                            ToolTipTitleIsKey = true,
                            ToolTipTitle = "MFPGRTFTooltip",
                            ToolTipDescriptionIsKey = true,
                            ToolTipDescription = "MFPGRTFDescription",
                            KeyTipIsKey = true,
                            KeyTip = "MFPGRTFKeyTip",
                            Command = new DelegateCommand(() => rtfWriting.ExecuteExportToRtf(""),
                                                          RtfWriting.CanExecuteExportToRtf),
                            DropDownButtonData =
                            {
                                ToolTipTitleIsKey = true,
                                ToolTipTitle = "MFPGRtfQuietToolTip",
                                ToolTipDescriptionIsKey = true,
                                ToolTipDescription = "MFPGRtfQuietDescription"
                            }
                        };
                    }
                    return App.ViewModel.DataCollection[key];
                }
            }
        }

        /// <summary>
        /// Quiet RTF descriptor, created disabled with a label resolved now from resources; like
        /// the DOCX variant, RtfWriting.OutputRtfFilePath is read at execution time.
        /// </summary>
        public ControlData ExportToRtfQuiet
        {
            get
            {
                lock (App.ViewModel.LockObject)
                {
                    string key = "Print Quietly To RTF";
                    if (!App.ViewModel.DataCollection.ContainsKey(key))
                    {
                        App.ViewModel.DataCollection[key] = new MenuItemData
                        {
                            LabelIsKey = false,
                            Label = (string) Application.Current.TryFindResource("MFPGRtfQuietEmpty"),
                            SmallImage = AssemblyUri.CreateRelativeUri("Images/print_rtf.png"),
                            ToolTipTitleIsKey = true,
                            ToolTipTitle = "MFPGRtfQuietToolTip",
                            ToolTipDescriptionIsKey = true,
                            ToolTipDescription = "MFPGRtfQuietDescription",
                            Command = new DelegateCommand(() =>
                            {
                                rtfWriting.ExecuteExportToRtf(RtfWriting.OutputRtfFilePath);
                            }, RtfWriting.CanExecuteQuietExportToRtf),
                            IsEnabled = false,
                        };
                    }
                    return App.ViewModel.DataCollection[key];
                }
            }
        }

        /// <summary>
        /// Main print descriptor, bound to Ctrl+P, using the same image for its large and small
        /// forms and routing to the dialog-printing helper.
        /// </summary>
        public ControlData Print
        {
            get
            {
                lock (App.ViewModel.LockObject)
                {
                    string key = "_Print";
                    if (!App.ViewModel.DataCollection.ContainsKey(key))
                    {
                        App.ViewModel.DataCollection[key] = new MenuItemData()
                        {
                            LabelIsKey = true,
                            Label = "MFAMPrint",
                            LargeImage = AssemblyUri.CreateRelativeUri("Images/print_printer.png"),
                            SmallImage = AssemblyUri.CreateRelativeUri("Images/print_printer.png"),
                            ToolTipTitleIsKey = true,
                            ToolTipTitle = "MFAMPrintTooltip",
                            ToolTipDescriptionIsKey = true,
                            ToolTipDescription = "MFAMPrintDescription",
                            Command = new DelegateCommand(() => printing.ExecutePrinting(),
                                                          Printing.CanExecutePrinting),
                            KeyTipIsKey = true,
                            KeyTip = "MFAMPrintKeyTip",
                            ShortcutKey = new ShortcutKey(ModifierKeys.Control, Key.P)
                        };
                    }
                    return App.ViewModel.DataCollection[key];
                }
            }
        }

        /// <summary>
        /// Descriptor that sends the report to the default printer through the defaultPrinting
        /// instance, enabled by DefaultPrinting.CanExecutePrinting.
        /// </summary>
        public ControlData PrintToDefaultPrinter
        {
            get
            {
                lock (App.ViewModel.LockObject)
                {
                    string key = "Print To Default Printer";
                    if (!App.ViewModel.DataCollection.ContainsKey(key))
                    {
                        App.ViewModel.DataCollection[key] = new MenuItemData()
                        {
                            LabelIsKey = true,
                            Label = "MFPGDefaultPrinter",
                            LargeImage = AssemblyUri.CreateRelativeUri("Images/print_default.png"),
                            ToolTipTitleIsKey = true,
                            ToolTipTitle = "MFPGDefaultPrinterToolTip",
                            ToolTipDescriptionIsKey = true,
                            ToolTipDescription = "MFPGDefaultPrinterDescription",
                            Command = new DelegateCommand(() => defaultPrinting.ExecutePrinting(),
                                                          DefaultPrinting.CanExecutePrinting),
                        };
                    }
                    return App.ViewModel.DataCollection[key];
                }
            }
        }

        /// <summary>
        /// Descriptor for the T2W printer route; it uses the t2wPrinting instance, which is also
        /// the helper PrintOnStartUp picks for PrinterT2w.
        /// </summary>
        public ControlData PrintToT2wPrinter
        {
            get
            {
                lock (App.ViewModel.LockObject)
                {
                    string key = "Print To T2W Printer";
                    if (!App.ViewModel.DataCollection.ContainsKey(key))
                    {
                        App.ViewModel.DataCollection[key] = new MenuItemData()
                        {
                            LabelIsKey = true,
                            Label = "MFPGT2WPrinter",
                            LargeImage = AssemblyUri.CreateRelativeUri("Images/print_t2w.png"),
                            ToolTipTitleIsKey = true,
                            ToolTipTitle = "MFPGT2WPrinterToolTip",
                            ToolTipDescriptionIsKey = true,
                            ToolTipDescription = "MFPGT2WPrinterDescription",
                            Command = new DelegateCommand(() => t2wPrinting.ExecutePrinting(),
                                                          T2wPrinting.CanExecutePrinting),
                        };
                    }
                    return App.ViewModel.DataCollection[key];
                }
            }
        }

        /// <summary>
        /// PDF printing is a split button rather than a plain menu item; its label shows the stored
        /// PDF printer, and the gallery's command rewrites that label when the user chooses another
        /// printer.
        /// </summary>
        public ControlData PrintToPdf
        {
            get
            {
                lock (App.ViewModel.LockObject)
                {
                    string key = "Print To PDF with virtual printer";
                    if (!App.ViewModel.DataCollection.ContainsKey(key))
                    {
                        // The label is computed once here from PdfPrinting.UsedPrinter; after
                        // creation only the gallery command changes it.
                        App.ViewModel.DataCollection[key] = new SplitButtonData
                        {
                            LabelIsKey = false,
                            Label = PrintToPdfLabel(PdfPrinting.UsedPrinter),
                            LargeImage = AssemblyUri.CreateRelativeUri("Images/print_pdf.png"),
                            ToolTipTitleIsKey = true,
                            ToolTipTitle = "MFPGPDFTooltip",
                            ToolTipDescriptionIsKey = true,
                            ToolTipDescription = "MFPGPDFDescription",
                            Command = new DelegateCommand(() => pdfPrinting.ExecutePrinting(),
                                                          PdfPrinting.CanExecutePrinting),
                            DropDownButtonData =
                            {
                                ToolTipTitleIsKey = true,
                                ToolTipTitle = "MFPGPdfPrinterSelectionToolTip",
                                ToolTipDescriptionIsKey = true,
                                ToolTipDescription = "MFPGPdfPrinterSelectionDescription"
                            }
                        };
                    }
                    return App.ViewModel.DataCollection[key];
                }
            }
        }

        /// <summary>
        /// Returns the printer name when one is given and otherwise the text of the MFPGPDF
        /// resource; for example, null gives the resource text, while a printer named X gives X.
        /// </summary>
        private static string PrintToPdfLabel(string printer)
        {
            return printer ?? (string)Application.Current.TryFindResource("MFPGPDF");
        }

        /// <summary>
        /// Gallery descriptor listing PDF-capable printers; choosing an entry stores that printer
        /// and relabels the PDF split button.
        /// </summary>
        public ControlData PrintToPdfGallery
        {
            get
            {
                lock (App.ViewModel.LockObject)
                {
                    string key = "Print To PDF with virtual printer - gallery";
                    if (!App.ViewModel.DataCollection.ContainsKey(key))
                    {
                        GalleryData<string> galleryData = new GalleryData<string>
                        {
                            Command = new DelegateCommand(() =>
                            {
                                // The command reads the selection through this same property, so
                                // it gets the cached gallery object; by the time a user can click,
                                // the entry has already been stored under the key.
                                var printer = ((GalleryData<string>)PrintToPdfGallery).SelectedItem;
                                PdfPrinting.StorePrinter(printer);
                                // Assigning to the cached PrintToPdf descriptor updates the button
                                // that is already bound, because the getter returns the same
                                // instance rather than building a new one.
                                PrintToPdf.Label = PrintToPdfLabel(printer);
                            }, PdfPrinting.CanSelectPrinting),
                        };
                        // Clearing first leaves the collection holding only the category added
                        // next, which SelectPrinterInGallery relies on when it reads index 0.
                        galleryData.CategoryDataCollection.Clear();
                        PopulatePrinterGallery(galleryData.CategoryDataCollection);
                        // The gallery goes into the cache only after it is filled, so no reader
                        // under the lock ever sees it half-populated.
                        App.ViewModel.DataCollection[key] = galleryData;
                    }
                    return App.ViewModel.DataCollection[key];
                }
            }
        }

        /// <summary>
        /// Adds a single category whose items come from PdfPrinting.AddPrinters; being public and
        /// static, it can fill any gallery's category collection, not only the cached one.
        /// </summary>
        public static void PopulatePrinterGallery(System.Collections.ObjectModel.ObservableCollection<GalleryCategoryData<string>> categoryDataCollection)
        {
            GalleryCategoryData<string> pdfPrinting = new GalleryCategoryData<string>();
            Output.PdfPrinting.AddPrinters(pdfPrinting.GalleryItemDataCollection);
            categoryDataCollection.Add(pdfPrinting);
        }

        /// <summary>
        /// Selects the printer only if the first category lists it; otherwise the current selection
        /// stays as it is. An empty category collection makes the index 0 access throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static void SelectPrinterInGallery(GalleryData<string> galleryData, string printer)
        {
            if(galleryData.CategoryDataCollection[0].GalleryItemDataCollection.Contains(printer))
            {
                galleryData.SelectedItem = printer;
            }
        }

        /// <summary>
        /// XPS descriptor that calls ExecutePrinting with an empty path and false, whereas the
        /// quiet variant passes the stored XPS output path with the same flag.
        /// </summary>
        public ControlData PrintToXps
        {
            get
            {
                lock (App.ViewModel.LockObject)
                {
                    string key = "Print To XPS";
                    if (!App.ViewModel.DataCollection.ContainsKey(key))
                    {
                        App.ViewModel.DataCollection[key] = new MenuItemData
                        {
                            LabelIsKey = true,
                            Label = "MFPGXps",
                            LargeImage = AssemblyUri.CreateRelativeUri("Images/print_xps.png"),
                            ToolTipTitleIsKey = true,
                            ToolTipTitle = "MFPGXpsToolTip",
                            ToolTipDescriptionIsKey = true,
                            ToolTipDescription = "MFPGXpsDescription",
                            Command = new DelegateCommand(() => { xpsWriting.ExecutePrinting("", false); },
                                                          XpsWriting.CanExecutePrinting),
                            DropDownButtonData =
                            {
                                ToolTipTitleIsKey = true,
                                ToolTipTitle = "MFPGXpsQuietToolTip",
                                ToolTipDescriptionIsKey = true,
                                ToolTipDescription = "MFPGXpsQuietDescription"
                            }
                        };
                    }
                    return App.ViewModel.DataCollection[key];
                }
            }
        }

        /// <summary>
        /// Quiet XPS descriptor, created disabled with a resource-resolved label;
        /// XpsWriting.OutputXpsFilePath is read when the command runs.
        /// </summary>
        public ControlData PrintToXpsQuiet
        {
            get
            {
                lock (App.ViewModel.LockObject)
                {
                    string key = "Print To XPS Quiet";
                    if (!App.ViewModel.DataCollection.ContainsKey(key))
                    {
                        App.ViewModel.DataCollection[key] = new MenuItemData
                        {
                            LabelIsKey = false,
                            Label = (string) Application.Current.TryFindResource("MFPGXpsQuietEmpty"),
                            SmallImage = AssemblyUri.CreateRelativeUri("Images/print_xps.png"),
                            ToolTipTitleIsKey = true,
                            ToolTipTitle = "MFPGXpsQuietToolTip",
                            ToolTipDescriptionIsKey = true,
                            ToolTipDescription = "MFPGXpsQuietDescription",
                            Command = new DelegateCommand(
                                () => xpsWriting.ExecutePrinting(XpsWriting.OutputXpsFilePath, false),
                                    XpsWriting.CanExecuteQuietPrinting),
                            IsEnabled = false
                        };
                    }
                    return App.ViewModel.DataCollection[key];
                }
            }
        }

        /// <summary>
        /// ZIP packing descriptor bound to Ctrl+Shift+S; it has only a small image and a tooltip
        /// title, and it calls the static ZipPacking handlers rather than an instance field.
        /// </summary>
        public ControlData PackFiles
        {
            get
            {
                lock (App.ViewModel.LockObject)
                {
                    string key = "_PackFiles";
                    if (!App.ViewModel.DataCollection.ContainsKey(key))
                    {
                        App.ViewModel.DataCollection[key] = new MenuItemData
                        {
                            LabelIsKey = true,
                            Label = "MFAMPackZIP",
                            SmallImage = AssemblyUri.CreateRelativeUri("Images/Archive_64x64.PNG"),
                            ToolTipTitleIsKey = true,
                            ToolTipTitle = "MFAMPackZIPToolTip",
                            Command = new DelegateCommand(ZipPacking.PackZipExecute, ZipPacking.PackZipCanExecute),
                            KeyTipIsKey = true,
                            KeyTip = "MFAMPackZIPKeyTip",
                            ShortcutKey = new ShortcutKey(ModifierKeys.Control | ModifierKeys.Shift, Key.S)
                        };
                    }
                    return App.ViewModel.DataCollection[key];
                }
            }
        }

        /// <summary>
        /// Preview descriptor routed to the printPreviewing instance and enabled by
        /// PrintPreviewing.CanExecutePreview.
        /// </summary>
        public ControlData PrintPreview
        {
            get
            {
                lock (App.ViewModel.LockObject)
                {
                    string key = "Print Preview";
                    if (!App.ViewModel.DataCollection.ContainsKey(key))
                    {
                        App.ViewModel.DataCollection[key] = new MenuItemData
                        {
                            LabelIsKey = true,
                            Label = "MFPGPreview",
                            LargeImage = AssemblyUri.CreateRelativeUri("Images/print_preview.png"),
                            ToolTipTitleIsKey = true,
                            ToolTipTitle = "MFPGPreviewToolTip",
                            ToolTipDescriptionIsKey = true,
                            ToolTipDescription = "MFPGPreviewDescription",
                            Command = new DelegateCommand(() => printPreviewing.ExecutePreview(),
                                                          PrintPreviewing.CanExecutePreview),
                        };
                    }
                    return App.ViewModel.DataCollection[key];
                }
            }
        }
    }

    /// <summary>
    /// Supplies the page master commands: choosing a user page master file, and opening the page
    /// master editor as a whole or straight at its header or footer dialog.
    /// </summary>
    class PageMasterGrafixModule
    {
        /// <summary>
        /// Descriptor for choosing a user page master file; its command can always execute, and
        /// unlike the others its KeyTip is given directly as the literal P.
        /// </summary>
        public ControlData SetUserPageMaster
        {
            get
            {
                lock (App.ViewModel.LockObject)
                {
                    string key = "Set user defined _page master file";
                    if (!App.ViewModel.DataCollection.ContainsKey(key))
                    {
                        App.ViewModel.DataCollection[key] = new MenuItemData
                        {
                            LabelIsKey = true,
                            Label = "MFAMSetUserPageMaster",
                            SmallImage = AssemblyUri.CreateRelativeUri("Images/gear.png"),
                            ToolTipTitleIsKey = true,
                            ToolTipTitle = "MFAMSetUserPageMasterTooltip",
                            Command = new DelegateCommand(SetUserPageMasterExecuted,
                                                          App.ViewModel.CommandAlwaysCanExecute),
                            KeyTip = "P"
                        };
                    }
                    return App.ViewModel.DataCollection[key];
                }
            }
        }

        /// <summary>
        /// Opens the editor on its default view and is bound to Ctrl+W; the header and footer
        /// descriptors below share its MasterSettingsCanExecute check.
        /// </summary>
        public ControlData PageMasterSettings
        {
            get
            {
                lock (App.ViewModel.LockObject)
                {
                    string key = "Page Master Settings";
                    if (!App.ViewModel.DataCollection.ContainsKey(key))
                    {
                        App.ViewModel.DataCollection[key] = new MenuItemData
                        {
                            LabelIsKey = true,
                            Label = "MFPMSGSetting",
                            LargeImage = AssemblyUri.CreateRelativeUri("Images/pagemaster_edit.png"),
                            SmallImage = AssemblyUri.CreateRelativeUri("Images/pagemaster_edit.png"),
                            ToolTipTitleIsKey = true,
                            ToolTipTitle = "MFPMSGSettingTooltip",
                            ToolTipDescriptionIsKey = true,
                            ToolTipDescription = "MFPMSGSettingDescription",
                            Command = new DelegateCommand(MasterSettingsExecuted, MasterSettingsCanExecute),
                            KeyTipIsKey = true,
                            KeyTip = "MFPMSGSettingKeyTip",
                            ShortcutKey = new ShortcutKey(ModifierKeys.Control, Key.W)
                        };
                    }
                    return App.ViewModel.DataCollection[key];
                }
            }
        }

        public ControlData PageMasterEditHeader
        {
            get
            {
                lock (App.ViewModel.LockObject)
                {
                    string key = "Page Master Edit Header";
                    if (!App.ViewModel.DataCollection.ContainsKey(key))
                    {
                        App.ViewModel.DataCollection[key] = new MenuItemData
                        {
                            LabelIsKey = true,
                            Label = "MFPMSGEditHeader",
                            LargeImage = AssemblyUri.CreateRelativeUri("Images/pagemaster_edit_header.png"),
                            SmallImage = AssemblyUri.CreateRelativeUri("Images/pagemaster_edit_header.png"),
                            ToolTipTitleIsKey = true,
                            ToolTipTitle = "MFPMSGEditHeaderTooltip",
                            ToolTipDescriptionIsKey = true,
                            ToolTipDescription = "MFPMSGEditHeaderDescription",
                            Command = new DelegateCommand(MasterEditHeaderExecute, MasterSettingsCanExecute),
                            KeyTipIsKey = true,
                            KeyTip = "MFPMSGEditHeaderKeyTip"
                        };
                    }
                    return App.ViewModel.DataCollection[key];
                }
            }
        }

        public ControlData PageMasterEditFooter
        {
            get
            {
                lock (App.ViewModel.LockObject)
                {
                    string key = "Page Master Edit Footer";
                    if (!App.ViewModel.DataCollection.ContainsKey(key))
                    {
                        App.ViewModel.DataCollection[key] = new MenuItemData
                        {
                            LabelIsKey = true,
                            Label = "MFPMSGEditFooter",
                            LargeImage = AssemblyUri.CreateRelativeUri("Images/pagemaster_edit_footer.png"),
                            SmallImage = AssemblyUri.CreateRelativeUri("Images/pagemaster_edit_footer.png"),
                            ToolTipTitleIsKey = true,
                            ToolTipTitle = "MFPMSGEditFooterTooltip",
                            ToolTipDescriptionIsKey = true,
                            ToolTipDescription = "MFPMSGEditFooterDescription",
                            Command = new DelegateCommand(MasterEditFooterExecute, MasterSettingsCanExecute),
                            KeyTipIsKey = true,
                            KeyTip = "MFPMSGEditFooterKeyTip"
                        };
                    }
                    return App.ViewModel.DataCollection[key];
                }
            }
        }

        /// <summary>
        /// Shows a Windows Forms open-file dialog pre-filled with the given path and returns the
        /// chosen file on OK; cancelling or any other result returns null, so callers must treat
        /// null as no choice.
        /// </summary>
        string SetConfigurationFile(string strFilePath)
        {
            // Configure open file dialog box
            var dlg = new System.Windows.Forms.OpenFileDialog
                      {
                          FileName = strFilePath,
                      };

            // Show open file dialog box
            System.Windows.Forms.DialogResult result = dlg.ShowDialog();

            // Process open file dialog box results
            if(result == System.Windows.Forms.DialogResult.OK)
            {
                strFilePath = dlg.FileName;
                return strFilePath;
            }
            return null;
        }

        /// <summary>
        /// Starts the dialog at the active user page master file and writes a new value to the
        /// registry only when a non-empty path comes back, so cancelling leaves the setting
        /// unchanged.
        /// </summary>
        void SetUserPageMasterExecuted()
        {
            string file = SetConfigurationFile(Registry.GetActivePageMasterUserFile());
            if(!string.IsNullOrEmpty(file))
            {
                Registry.SetUserPageMasterUserFile(file);
            }
        }

        /// <summary>
        /// The main window is set as owner so the editor stays modal over it;
        /// CreatePageMasterEditor can throw before any window appears if the page master file
        /// cannot be found.
        /// </summary>
        void MasterSettingsExecuted()
        {
            var pageMasterEditor = CreatePageMasterEditor();
            pageMasterEditor.Owner = Application.Current.MainWindow;
            pageMasterEditor.ShowDialog();
        }

        /// <summary>
        /// Enabled when the document is ready, or when no data file path is configured at all; for
        /// example, with a data file path set and the document still loading, the editor commands
        /// stay disabled.
        /// </summary>
        bool MasterSettingsCanExecute()
        {
            return App.ViewModel.DocumentIsReady() || !App.DataModel.Configuration.HasDataFilePath;
        }

        /// <summary>
        /// The helper task is started before ShowDialog because ShowDialog does not return until
        /// the editor closes; WPF keeps pumping dispatcher work during the modal loop, so the
        /// task's UI-thread calls can reach the open editor.
        /// </summary>
        void MasterEditHeaderExecute()
        {
            var pageMasterEditor = CreatePageMasterEditor();
            pageMasterEditor.Owner = Application.Current.MainWindow;
            StartShowHeaderOrFooterEditor(PageMaster.HeaderFooterType.Header);
            pageMasterEditor.ShowDialog();
        }

        /// <summary>
        /// Same sequence as the header variant, but the polling task opens the footer dialog once
        /// the editor window appears.
        /// </summary>
        void MasterEditFooterExecute()
        {
            var pageMasterEditor = CreatePageMasterEditor();
            pageMasterEditor.Owner = Application.Current.MainWindow;
            StartShowHeaderOrFooterEditor(PageMaster.HeaderFooterType.Footer);
            pageMasterEditor.ShowDialog();
        }

        /// <summary>
        /// Resolves the page master path before building the editor: an empty configured path is
        /// first filled from FindEffectivePageMasterPath(null) and kept in the configuration, so
        /// later calls skip that lookup.
        /// </summary>
        PageMaster.PageMasterEditor CreatePageMasterEditor()
        {
            if(string.IsNullOrEmpty(App.DataModel.Configuration.PageMasterPath))
            {
                PageMaster.PageMasterStyle style = new PageMaster.PageMasterStyle();
                App.DataModel.Configuration.PageMasterPath =
                    PageMaster.PageMasterStyle.FindEffectivePageMasterPath(null);
            }

            // If the lookup also yields nothing, the editor cannot open, and error 4005 is raised.
            if(string.IsNullOrEmpty(App.DataModel.Configuration.PageMasterPath))
            {
                App.DebugInfo("Error: Empty page master file path");
                throw new EncodedException(4005);
            }

            // A path that is set but points to a missing file raises error 4002, with a message
            // built from that path.
            if(!System.IO.File.Exists(App.DataModel.Configuration.PageMasterPath))
            {
                App.DebugInfo($"Error: Page master file does not exist \"{App.DataModel.Configuration.PageMasterPath}\".");
                int messageID = 4002;
                string message =
                    EncodedException.DecodeMessage(messageID, App.DataModel.Configuration.PageMasterPath);
                throw new EncodedException(messageID, message);
            }

            return new PageMaster.PageMasterEditor();
        }

        /// <summary>
        /// Polls at most 10 times, 500 ms apart, for about 5 seconds in all, for an open
        /// PageMasterEditor, then selects its header/footer tab and opens the requested dialog; if
        /// no editor appears in that time the task ends quietly.
        /// </summary>
        System.Threading.Tasks.Task StartShowHeaderOrFooterEditor(PageMaster.HeaderFooterType headerFooter)
        {
            return System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                Threading.TryToNameCurrentThread("startShowHeaderOrFooterEditor_task");
                bool lookingForPageMasterEditor = true;
                for(int counter = 0; counter < 10 && lookingForPageMasterEditor; counter++)
                {
                    // Dispatcher.Invoke is synchronous, so the window scan runs on the UI thread
                    // and any change to lookingForPageMasterEditor is visible before the loop
                    // condition is tested again.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        foreach(Window tmp in Application.Current.Windows)
                        {
                            // Checking the flag inside the loop means only the first matching
                            // editor window is acted on, even if more than one is open.
                            if(tmp is PageMaster.PageMasterEditor active && lookingForPageMasterEditor)
                            {
                                active.tabHeaderFooter.IsSelected = true;
                                if(headerFooter == PageMaster.HeaderFooterType.Header)
                                {
                                    active.OpenHeaderDialog();
                                }
                                else
                                {
                                    active.OpenFooterDialog();
                                }
                                lookingForPageMasterEditor = false;
                            }
                        }
                    });
                    // The sleep also runs after a successful pass, so a match on the first attempt
                    // still costs one 500 ms pause before the task finishes.
                    System.Threading.Thread.Sleep(500);
                }
            });
        }
    }

    /// <summary>
    /// Holds the live document and configuration modules, plus one saved pair that can be put back
    /// later or discarded by resetting to fresh defaults.
    /// </summary>
    class ReportDataModel
    {
        DocumentModule documentModule = new DocumentModule();
        ConfiguresModule configuration = new ConfiguresModule();

        /// <summary>
        /// Both saved fields stay null until SaveStatus runs, so calling RestoreStatus first leaves
        /// Document and Configuration null.
        /// </summary>
        DocumentModule savedDocumentModule = null;
        ConfiguresModule savedConfiguresModule = null;

        /// <summary>
        /// These getters return whichever instance is live right now; code that kept an earlier
        /// reference keeps the old object after a restore or reset, so callers must read them
        /// again.
        /// </summary>
        public DocumentModule Document => documentModule;

        public ConfiguresModule Configuration => configuration;

        /// <summary>
        /// Takes a snapshot by building new modules from the current ones with their constructors
        /// that take an existing module, and replaces any earlier snapshot.
        /// </summary>
        public void SaveStatus()
        {
            savedDocumentModule = null;
            savedConfiguresModule = null;

            savedDocumentModule = new DocumentModule(Document);
            savedConfiguresModule = new ConfiguresModule(Configuration);
        }

        /// <summary>
        /// Makes the saved instances themselves live rather than copies of them, so later edits
        /// change the snapshot too, and a second restore without a new save returns those edited
        /// objects.
        /// </summary>
        public void RestoreStatus()
        {
            documentModule = null;
            configuration = null;

            documentModule = savedDocumentModule;
            configuration = savedConfiguresModule;
        }

        /// <summary>
        /// Replaces both live modules with newly constructed defaults and leaves the saved pair
        /// untouched, so a following RestoreStatus can still bring back the last snapshot.
        /// </summary>
        public void ResetStatus()
        {
            documentModule = null;
            configuration = null;

            documentModule = new DocumentModule();
            configuration = new ConfiguresModule();
        }
    }
}
