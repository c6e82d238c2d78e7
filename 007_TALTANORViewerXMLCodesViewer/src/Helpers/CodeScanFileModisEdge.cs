/*
 * Builds a letter-sized WPF FlowDocument report from a scan document's three item groups: vehicle
 * information, display settings and a flat list of code entries. CreateFlowDocument drives the
 * work. ProcessDataItems first copies the display values and parses the flat code list into
 * per-system analyses and readiness monitor lists. The icons and background watermark are then
 * loaded, and the header and body sections are appended in order as tables and paragraphs. The
 * parsed results and flags live in instance fields that every section builder reads, so parsing
 * must run before any section is built. Every table comes from InitializeTable, which always
 * reserves row 0 for a section title, so the row helpers take the index of the row they append and
 * rows must be added in sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using TALTANOR.Viewer.XMLCodesViewer.Properties;

namespace TALTANOR.Viewer.XMLCodesViewer.Helpers
{
    /// <summary>
    /// Used for parsing Modis Edge Code Scan Results.
    /// </summary>
    public class CodeScanFileModisEdge : CodeScanFile
    {
        #region Members: Constants

        /// <summary>
        /// Letter size.
        /// </summary>
        private const Double _pageWidth = 816D;

        /// <summary>
        /// Letter size.
        /// </summary>
        private const Double _pageHeight = 1056D;

        #endregion

        #region Members: Variables

        
        /// <summary>
        /// Readonly field initializers read the application settings when the instance is
        /// constructed, so a later settings change only affects instances created afterwards.
        /// </summary>
        private readonly Double _defaultFontSize = Settings.Default.DefaultFontSize;
        private readonly Double _headerFontSize = Settings.Default.HeaderFontSize;
        private readonly FontFamily _font = new FontFamily(Settings.Default.FontFamilyName);
        /// <summary>
        /// Shared zero thickness for the implicit paragraph style, cell borders and table borders,
        /// removing the spacing WPF would otherwise add by default.
        /// </summary>
        private readonly Thickness _zeroThickness = new Thickness(0);
        private readonly Double _documentTitleFontSize = 36D;
        /// <summary>
        /// Opaque brushes (alpha 255): this one is the background and border of vehicle info cells,
        /// the next colors the document title, and the third colors section title cells.
        /// </summary>
        private readonly Brush _vehicleInfoBackgroundColor = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 127, 140, 153));
        private readonly Brush _documentTitleTextColor = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 62, 99));
        private readonly Brush _sectionTitleTextColor = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 76, 114, 153));
        /// <summary>
        /// Header table inset: page padding on left and right, half of it on top and none below.
        /// For example, a PagePadding of 40 gives 40, 20, 40, 0.
        /// </summary>
        private readonly Thickness _headerPadding = new Thickness(Settings.Default.PagePadding, Settings.Default.PagePadding / 2D, Settings.Default.PagePadding, 0);
        /// <summary>
        /// The first body padding adds 10 units above the document title. The second keeps the same
        /// side inset with no vertical space and is the default padding of every table and shop
        /// header line.
        /// </summary>
        private readonly Thickness _bodyPadding1 = new Thickness(Settings.Default.PagePadding, 10, Settings.Default.PagePadding, 0);
        private readonly Thickness _bodyPadding2 = new Thickness(Settings.Default.PagePadding, 0, Settings.Default.PagePadding, 0);
        /// <summary>
        /// Used as the top pad of the first vehicle row, the bottom pad of the last one, the left
        /// pad of every vehicle cell, and the gap below section and summary header cells.
        /// </summary>
        private readonly Double _tableCellPadding = 2D;
        private readonly Thickness _errorMessagePadding = new Thickness(25);
        /// <summary>
        /// Title shown above the vehicle codes. It falls back to a resource text when the data
        /// lacks it or leaves it empty, and may be replaced again in CreateCodeScanResultsSection.
        /// </summary>
        private string _infoBarTitle;
        /// <summary>
        /// VIN as read from the data; newlines and dashes are removed in
        /// CreateVehicleInformationSection before it is shown.
        /// </summary>
        private string _vehicleVin;
        /// <summary>
        /// Value of the vehicle info item named SYSTEM in any case, or empty when absent. A
        /// non-empty value makes the scan a candidate for single-system handling.
        /// </summary>
        private string _system;
        /// <summary>
        /// The three item groups are taken by position from the data section: index 0 is vehicle
        /// info, 1 is display info and 2 is the code entries.
        /// </summary>
        private TALTANOR.Common.Item[] _vehicleInfoItems;
        private TALTANOR.Common.Item[] _displayInfoItems;
        private TALTANOR.Common.Item[] _codesItems;
        /// <summary>
        /// True when a system name exists and the first code entry is not a "- codes:" system
        /// header. It selects the parsing path and also suppresses the readiness monitor section.
        /// </summary>
        private Boolean _singleSystemCodeScan;
        /// <summary>
        /// Parsed results kept across calls. ProcessDataItems skips parsing when both are already
        /// set, so later CreateFlowDocument calls reuse them.
        /// </summary>
        private CodeScanResults _codeScanResults;
        private ReadinessMonitors _readinessMonitors;
        /// <summary>
        /// Row icons set by LoadEmbeddedImages: caution for systems with codes, check for systems
        /// without codes and for completed monitors, circle for incomplete monitors.
        /// </summary>
        private BitmapImage _yellowCautionImage;
        private BitmapImage _greenCheckImage;
        private BitmapImage _greyCircleImage;


        #endregion

        #region Members: Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CodeScanFileModisEdge"/> class. 
        /// </summary>
        public CodeScanFileModisEdge(ShopInfo shopInfo, TALTANOR.Common.VDoc vdocData)
        {
            // Only stores the shop details and scan data in base-class properties; nothing is
            // parsed until CreateFlowDocument runs.
            ShopInfo = shopInfo;
            VDocData = vdocData;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Replaces FlowDocument with a new one on each call. Order matters here: ProcessDataItems
        /// fills the title, the date and the parsed results that the header and body read.
        /// LoadEmbeddedImages must run before the body so the icon rows get their bitmaps. Passing
        /// true omits the title and date row.
        /// </summary>
        public override void CreateFlowDocument(bool isForPrinter)
        {
            // PagePadding is set only at the bottom, so the side and top spacing come from the
            // paddings of the individual tables and paragraphs.
            FlowDocument = new FlowDocument
            {
                FontFamily = _font,
                FontSize = _defaultFontSize,
                FontWeight = FontWeights.Normal,
                FontStyle = FontStyles.Normal,
                PageWidth = _pageWidth,
                PageHeight = _pageHeight,
                PagePadding = new Thickness(0, 0, 0, Settings.Default.PagePadding)
            };

            // Set Zero Thickness margin for all paragraphs
            var paragraphStyle = new Style(typeof(Paragraph));
            paragraphStyle.Setters.Add(new Setter(Block.MarginProperty, _zeroThickness));
            // Keying the style by the Paragraph type makes it the implicit style for every
            // Paragraph in this document. WPF's default paragraph margin is therefore removed
            // unless a paragraph sets its own.
            FlowDocument.Resources.Add(typeof(Paragraph), paragraphStyle);

            // process data items
            ProcessDataItems();
            LoadEmbeddedImages();
            // The watermark is the document background, so it is drawn behind all content.
            CreateDocumentWatermark();

            // The header is only added when not printing
            if (!isForPrinter)
            {
                // Added before CreateBody, so the title and date row appears above the shop
                // header.
                CreateHeader();
            }

            CreateBody();
        }

        /// <summary>
        /// Loads the data items from the VDoc into local collections
        /// </summary>
        private void ProcessDataItems()
        {
            // With no data, these fields keep their previous or default values, and the parsing
            // below sees an empty code list.
            if (VDocData != null)
            {
                // Stored in the base class and shown after the date label in the header row.
                DateCreated = VDocData.DateCreated;
                _vehicleVin = VDocData.VehicleIdentificationNumber;
                // Positions are fixed, so the data must hold at least three item groups in this
                // order.
                _vehicleInfoItems = VDocData.VDocSection.DataItems[0].Item;
                _displayInfoItems = VDocData.VDocSection.DataItems[1].Item;
                _codesItems = VDocData.VDocSection.DataItems[2].Item;

                // Get Title Bar if found in XML. Default to empty if not.
                if (_displayInfoItems.Where(x => x.name.Equals("TitleBar")).SingleOrDefault() != null)
                {
                    // Matching is case-sensitive and uses SingleOrDefault, which throws
                    // InvalidOperationException if more than one item is named TitleBar; the same
                    // holds for InfoBar below.
                    TitlebarTitle = _displayInfoItems.Where(x => x.name.Equals("TitleBar")).SingleOrDefault().value;
                }
                else
                {
                    TitlebarTitle = string.Empty;
                }

                // Get Info Bar if found in XML. Default to empty if not.
                if (_displayInfoItems.Where(x => x.name.Equals("InfoBar")).SingleOrDefault() != null)
                {
                    _infoBarTitle = _displayInfoItems.Where(x => x.name.Equals("InfoBar")).SingleOrDefault().value;
                }
                else
                {
                    _infoBarTitle = string.Empty;
                }

                // Get Vehicle Info > System
                if (_vehicleInfoItems.Where(x => x.name.ToUpper().Equals("SYSTEM")).SingleOrDefault() != null)
                {
                    // The name is upper-cased before the comparison, so system, System and SYSTEM
                    // all match.
                    _system = _vehicleInfoItems.Where(x => x.name.ToUpper().Equals("SYSTEM")).SingleOrDefault().value;
                }
                else
                {
                    _system = string.Empty;
                }

                // if no title was found use the default vehicle codes title
                if (string.IsNullOrEmpty(_infoBarTitle))
                {
                    // An InfoBar item with an empty value is treated the same as a missing one.
                    _infoBarTitle = Resources.Text_MainWindow_SectionTitle_VehicleCodes;
                }

                // check for single system code scan
                if (!string.IsNullOrEmpty(_system))
                {
                    // Example: with system "ABS" and a first code entry valued "Engine - Codes:",
                    // the lowercase check finds "- codes:" and the scan is parsed as multi-system
                    // despite the system name.
                    _singleSystemCodeScan = true;

                    // multiple systems listed
                    if (_codesItems != null && _codesItems.Length > 0 && _codesItems[0].value.ToLower().Contains("- codes:"))
                    {
                        _singleSystemCodeScan = false;
                    }
                }
                else
                {
                    _singleSystemCodeScan = false;
                }
            }

            // Parsing happens once per instance; a repeat call leaves the existing results
            // untouched even if VDocData changed.
            if (_codeScanResults == null || _readinessMonitors == null)
            {
                // initialize variables
                _codeScanResults = new CodeScanResults();
                _codeScanResults.SystemAnalyses = new List<SystemAnalysis>();

                // initialize variables
                _readinessMonitors = new ReadinessMonitors();
                _readinessMonitors.TestsComplete = new List<string>();
                _readinessMonitors.NotComplete = new List<string>();
                // State carried across loop iterations: the current analysis, its index, whether a
                // readiness monitor block has started, and which monitor list receives plain
                // entries.
                SystemAnalysis systemAnalysis = null;
                // -1 means no analysis exists yet. The index rises on each add and falls on each
                // removal, so it stays at the last position in the list.
                int systemAnalysisCounter = -1;
                bool readnessMonitorsBlock = false;
                bool testsCompleteBlock = false;
                bool notCompleteBlock = false;
            
                // parse through each item of code items
                foreach (var item in _codesItems ?? new TALTANOR.Common.Item[0])
                {
                    // Handle single system code scan
                    if (_singleSystemCodeScan)
                    {
                        // create new system analysis
                        if (_codeScanResults.SystemAnalyses.Count.Equals(0))
                        {
                            // In a single-system scan, one analysis named after _system is created
                            // on the first entry. Every entry, whatever its name, becomes a code
                            // of that analysis.
                            systemAnalysis = new SystemAnalysis
                            {
                                SystemHeader = string.Empty,
                                SystemName = _system,
                                CodeScans = new List<CodeScan>()
                            };
                            _codeScanResults.SystemAnalyses.Add(systemAnalysis);
                            // Becomes 0, the index that every later entry of a single-system scan
                            // is added to.
                            systemAnalysisCounter++;
                        }

                        CodeScan codeScan = new CodeScan
                        {
                            Code = item.name,
                            Description = item.value
                        };

                        _codeScanResults.SystemAnalyses[systemAnalysisCounter].CodeScans.Add(codeScan);
                    }

                    #region Multiple system code scan

                    else
                    {
                        // handle blank/null code
                        if (string.IsNullOrEmpty(item.name))
                        {
                            // detected readiness test block
                            if (readnessMonitorsBlock || item.value.ToLower().Equals("readiness monitors"))
                            {
                                // set readiness monitors block
                                if (item.value.ToLower().Equals("readiness monitors"))
                                {
                                    // Once set, this flag is never cleared. Every later
                                    // blank-named entry is then handled as monitor data, so no new
                                    // system header can start after the readiness block.
                                    readnessMonitorsBlock = true;
                                }
                                    // test monitors complete block
                                else if (item.value.ToLower().Equals("tests complete"))
                                {
                                    // Sub-headings switch which list receives the following
                                    // blank-named entries. Entries that come after the block
                                    // marker but before either sub-heading are dropped.
                                    testsCompleteBlock = true;
                                    notCompleteBlock = false;
                                }
                                    // not complete block
                                else if (item.value.ToLower().Equals("not complete"))
                                {
                                    notCompleteBlock = true;
                                    testsCompleteBlock = false;
                                }
                                else if (testsCompleteBlock)
                                {
                                    _readinessMonitors.TestsComplete.Add(item.value);
                                }
                                else if (notCompleteBlock)
                                {
                                    _readinessMonitors.NotComplete.Add(item.value);
                                }
                            }
                                // For codes present on one module, "No Codes Present" displays
                                // But no codes at all on another module results in blank Module designation
                                // Need to remove the last module result
                            else if (item.value.ToLower().Equals("no codes present"))
                            {
                                // A blank-named "no codes present" entry discards the most
                                // recently added analysis, so that system appears in neither the
                                // summary nor the system tables. It is ignored when no analysis
                                // exists yet.
                                if (systemAnalysisCounter >= 0 && _codeScanResults.SystemAnalyses[systemAnalysisCounter] != null)
                                {
                                    _codeScanResults.SystemAnalyses.RemoveAt(systemAnalysisCounter);
                                    systemAnalysisCounter--;
                                }
                            }
                                // initialize new system analysis
                            else
                            {
                                // create new system analysis
                                systemAnalysis = new SystemAnalysis
                                {
                                    SystemHeader = item.value,
                                    SystemName = string.Empty,
                                    CodeScans = new List<CodeScan>()
                                };
                                // Any other blank-named entry is a system header. The raw value is
                                // kept as SystemHeader for the summary rows, and a cleaned copy
                                // becomes SystemName for that system's table.
                                _codeScanResults.SystemAnalyses.Add(systemAnalysis);
                                systemAnalysisCounter++;

                                // remove extraneous "-" at the end
                                var trimmedArray = item.value.Split('-');
                                // The value is split on every dash and its last piece is dropped.
                                // Example: "Engine - ECM -" splits into "Engine ", " ECM ", "" and
                                // yields "Engine - ECM". "ABS" has no dash and stays "ABS". "A -
                                // B" yields "A", because its final piece is dropped too.
                                var trimmedString = trimmedArray[0].Trim();
                                for (int i = 1; i < trimmedArray.Length - 1; i++)
                                {
                                    trimmedString += string.Format(" - {0}", trimmedArray[i].Trim());
                                }

                                _codeScanResults.SystemAnalyses[systemAnalysisCounter].SystemName = trimmedString;
                            }
                        }
                            // handle readiness monitors
                        else if (item.name.ToLower().Equals("tests complete"))
                        {
                            // Tests Complete. Add to readiness monitors list.
                            _readinessMonitors.TestsComplete.Add(item.value);
                        }
                        else if (item.name.ToLower().Equals("not complete"))
                        {
                            // Not Complete. Add to readiness monitors list.
                            _readinessMonitors.NotComplete.Add(item.value);
                        }
                            // handle code scans
                        else
                        {
                            CodeScan codeScan = new CodeScan
                            {
                                Code = item.name,
                                Description = item.value
                            };

                            // Any other named entry is a code appended to the latest analysis,
                            // which requires that a system header was read earlier.
                            _codeScanResults.SystemAnalyses[systemAnalysisCounter].CodeScans.Add(codeScan);
                        }
                    }

                    #endregion

                }
            }
        }

        private void LoadEmbeddedImages()
        {
            // Each icon is decoded from a stream embedded in this assembly and looked up by its
            // full manifest resource name. That name is built from the default namespace, the
            // folder path and the file name, so moving or renaming an image changes it.
            Assembly assembly = Assembly.GetExecutingAssembly();
            _yellowCautionImage = new BitmapImage();
            _yellowCautionImage.BeginInit();
            _yellowCautionImage.StreamSource = assembly.GetManifestResourceStream("TALTANOR.Viewer.XMLCodesViewer.Images.alert_24x24.png");
            _yellowCautionImage.EndInit();

            _greenCheckImage = new BitmapImage();
            _greenCheckImage.BeginInit();
            _greenCheckImage.StreamSource = assembly.GetManifestResourceStream("TALTANOR.Viewer.XMLCodesViewer.Images.check_24x24.png");
            _greenCheckImage.EndInit();

            _greyCircleImage = new BitmapImage();
            _greyCircleImage.BeginInit();
            _greyCircleImage.StreamSource = assembly.GetManifestResourceStream("TALTANOR.Viewer.XMLCodesViewer.Images.off_24x24.png");
            _greyCircleImage.EndInit();
        }

        /// <summary>
        /// Creates the document Watermark (image)
        /// </summary>
        private void CreateDocumentWatermark()
        {
            // The watermark is anchored at the bottom-right corner. Stretch.None keeps it at its
            // natural size instead of scaling it to the page.
            Assembly assembly = Assembly.GetExecutingAssembly();
            var image = new BitmapImage();
            image.BeginInit();
            image.StreamSource = assembly.GetManifestResourceStream("TALTANOR.Viewer.XMLCodesViewer.Images.streetLines_500x175.png");
            image.EndInit();
            var imageBrush = new ImageBrush();
            imageBrush.ImageSource = image;
            imageBrush.AlignmentY = AlignmentY.Bottom;
            imageBrush.AlignmentX = AlignmentX.Right;
            imageBrush.Stretch = Stretch.None;
            FlowDocument.Background = imageBrush;
        }

        /// <summary>
        /// Creates the document header
        /// </summary>
        private void CreateHeader()
        {
            // Three auto-width columns: an empty left cell, the centered title bar text and the
            // right-aligned creation date, so the title sits between two cells.
            GridLength[] columnWidths = new GridLength[] {
                GridLength.Auto,
                GridLength.Auto,
                GridLength.Auto
            };

            // Called without header text, so InitializeTable leaves its reserved row 0 without
            // cells; the cells below are placed in that row.
            Table table = InitializeTable(3, columnWidths);
            table.Padding = _headerPadding;
            table.FontSize = _headerFontSize;
            table.RowGroups[0].Rows.Add(new TableRow());
            TableRow tableRow = table.RowGroups[0].Rows[0];
            tableRow.Cells.Add(new TableCell());
            Paragraph centerParagraph = new Paragraph(new Run(TitlebarTitle))
            {
                TextAlignment = TextAlignment.Center
            };
            TableCell centerTablecell = new TableCell(centerParagraph)
            {
                TextAlignment = TextAlignment.Center
            };
            tableRow.Cells.Add(centerTablecell);

            // The date label comes from resources, and DateCreated appears in its default string
            // form.
            Paragraph rightParagraph = new Paragraph(new Run(string.Format("{0}: {1}", Resources.Text_Date, DateCreated)))
            {
                TextAlignment = TextAlignment.Right
            };
            TableCell rightTablecell = new TableCell(rightParagraph)
            {
                TextAlignment = TextAlignment.Right
            };
            tableRow.Cells.Add(rightTablecell);
            FlowDocument.Blocks.Add(table);
        }

        /// <summary>
        /// Creates the document body
        /// </summary>
        private void CreateBody()
        {
            // Shop Header
            CreateShopHeader();

            // Document Title
            CreateDocumentTitle();

            // Vehicle Information Section
            CreateVehicleInformationSection();

            // Code Scan Results Section
            CreateCodeScanResultsSection();

            // Readiness Monitors Section
            CreateReadinessMonitorsSection();
        }

        /// <summary>
        /// Creates the shop header
        /// </summary>
        private void CreateShopHeader()
        {
            // Shop details print only when PrintShopHeader is set, and each line is then added
            // only when its value is non-empty.
            if (!ShopInfo.PrintShopHeader)
            {
                return;
            }

            if (!string.IsNullOrEmpty(ShopInfo.ShopName))
            {
                // Adds Shop Name in Bold with no padding at bottom
                FlowDocument.Blocks.Add(CreateShopHeaderParagraph(ShopInfo.ShopName, true));
            }

            if (!string.IsNullOrEmpty(ShopInfo.ShopAddress1))
            {
                FlowDocument.Blocks.Add(CreateShopHeaderParagraph(ShopInfo.ShopAddress1, false));
            }

            if (!string.IsNullOrEmpty(ShopInfo.ShopAddress2))
            {
                FlowDocument.Blocks.Add(CreateShopHeaderParagraph(ShopInfo.ShopAddress2, false));
            }

            // City, state and zip share one line, and only when a city exists. Example: city A,
            // state B, zip C gives "A, B C", and without the zip "A, B". A zip without a state is
            // not shown, and neither state nor zip is shown without a city.
            if (!string.IsNullOrEmpty(ShopInfo.ShopCity))
            {
                if (!string.IsNullOrEmpty(ShopInfo.ShopStateProvince))
                {
                    if (!string.IsNullOrEmpty(ShopInfo.ShopZipPostalCode))
                    {
                        FlowDocument.Blocks.Add(CreateShopHeaderParagraph(
                                   string.Format("{0}, {1} {2}", ShopInfo.ShopCity, ShopInfo.ShopStateProvince, ShopInfo.ShopZipPostalCode), false));
                    }
                    else
                    {
                        FlowDocument.Blocks.Add(CreateShopHeaderParagraph(
                                   string.Format("{0}, {1}", ShopInfo.ShopCity, ShopInfo.ShopStateProvince), false));
                    }
                }
                else
                {
                    FlowDocument.Blocks.Add(CreateShopHeaderParagraph(ShopInfo.ShopCity, false));
                }
            }

            if (!string.IsNullOrEmpty(ShopInfo.ShopPhone1))
            {
                FlowDocument.Blocks.Add(CreateShopHeaderParagraph(ShopInfo.ShopPhone1, false));
            }

            if (!string.IsNullOrEmpty(ShopInfo.ShopPhone2))
            {
                FlowDocument.Blocks.Add(CreateShopHeaderParagraph(ShopInfo.ShopPhone2, false));
            }

            if (!string.IsNullOrEmpty(ShopInfo.ShopMessage1))
            {
                FlowDocument.Blocks.Add(CreateShopHeaderParagraph(ShopInfo.ShopMessage1, false));
            }

            if (!string.IsNullOrEmpty(ShopInfo.ShopMessage2))
            {
                FlowDocument.Blocks.Add(CreateShopHeaderParagraph(ShopInfo.ShopMessage2, false));
            }

            if (!string.IsNullOrEmpty(ShopInfo.ShopMessage3))
            {
                FlowDocument.Blocks.Add(CreateShopHeaderParagraph(ShopInfo.ShopMessage3, false));
            }
        }

        /// <summary>
        /// Creates a paragraph for the shop header
        /// </summary>
        /// <param name="text">Text to be added</param>
        /// <param name="isBold">Should the text be bold?</param>
        private Paragraph CreateShopHeaderParagraph(string text, bool isBold)
        {
            // The margin is zeroed and the side inset matches the tables, so shop lines stack with
            // no gap and line up with the table content.
            Paragraph paragraph = new Paragraph()
            {
                Margin = _zeroThickness,
                Padding = _bodyPadding2
            };

            if (isBold)
            {
                paragraph.Inlines.Add(new Bold(new Run(text)));
            }
            else
            {
                paragraph.Inlines.Add(new Run(text));
            }

            return paragraph;
        }

        /// <summary>
        /// Creates the document title
        /// </summary>
        private void CreateDocumentTitle()
        {
            // Add document title
            Paragraph paragraph = new Paragraph()
            {
                FontSize = _documentTitleFontSize,
                Padding = _bodyPadding1,
                Foreground = _documentTitleTextColor
            };
            // The title comes from localized resources and is drawn bold at 36 units in the title
            // brush, 10 units below the preceding block.
            string documentTitle = Resources.Text_Title;
            paragraph.Inlines.Add(new Bold(new Run(documentTitle)));
            FlowDocument.Blocks.Add(paragraph);
        }

        /// <summary>
        /// Creates the Vehicle Information Section
        /// </summary>
        private void CreateVehicleInformationSection()
        {
            // Counts data rows. Row 0 is InitializeTable's section title, so the first data row
            // gets index 1, and each appended row is read back by this index.
            int rowCounter = 0;
            var column1Width = CommonUtilities.ColumnWidthConverter(150);
            var column2Width = GridLength.Auto;
            GridLength[] columnWidths = { column1Width, column2Width };

            var headerText = Resources.Text_MainWindow_SectionTitle_VehicleInfo;
            // The first column's width comes from ColumnWidthConverter(150); the second sizes to
            // its content.
            Table table = InitializeTable(2, columnWidths, headerText);

            // add the vin if found in vdoc (since not included in data items)
            if (!string.IsNullOrEmpty(_vehicleVin))
            {
                // remove any carriage returns
                _vehicleVin = _vehicleVin.Replace(Environment.NewLine, string.Empty);

                // remove any dashes
                _vehicleVin = _vehicleVin.Replace("-", string.Empty);

                // vehicle vin is 17 characters long
                if (_vehicleVin.Length.Equals(17))
                {
                    // create row
                    rowCounter++;
                    // The VIN row appears only when removing Environment.NewLine sequences and
                    // dashes leaves exactly 17 characters. For example, 17 characters with two
                    // dashes are shown without the dashes, while any other length is not shown at
                    // all.
                    table.RowGroups[0].Rows.Add(new TableRow());
                    TableRow tableRow = table.RowGroups[0].Rows[rowCounter];

                    // Title
                    tableRow.Cells.Add(CreateVehicleInformationCell("VIN", false));

                    // Value
                    tableRow.Cells.Add(CreateVehicleInformationCell(_vehicleVin, false));
                }
            }

            // Every vehicle info item except one named "ben" (any case) becomes a label and value
            // row. The VIN comes from the document itself, not from these items.
            foreach (var item in _vehicleInfoItems)
            {
                // skip 'ben'
                if (!item.name.ToLower().Equals("ben"))
                {
                    // create row
                    rowCounter++;
                    table.RowGroups[0].Rows.Add(new TableRow());
                    TableRow tableRow = table.RowGroups[0].Rows[rowCounter];

                    // Title
                    tableRow.Cells.Add(CreateVehicleInformationCell(item.name, false));

                    // Value
                    tableRow.Cells.Add(CreateVehicleInformationCell(item.value, false));
                }
            }

            // Add padding
            table = CreateVehicleInformationCellPadding(table);

            // Padding is applied only after all rows exist, because the first and last data rows
            // are treated differently.
            FlowDocument.Blocks.Add(table);
        }

        /// <summary>
        /// Creates a paragraph for the vehicle information table
        /// </summary>
        /// <param name="text">Text to be added</param>
        /// <param name="isBold">Should the text be bold?</param>
        private TableCell CreateVehicleInformationCell(String text, Boolean isBold)
        {
            // Text is white on the info background, and the border brush matches the background,
            // so the cells read as one solid panel.
            Paragraph paragraph = new Paragraph()
            {
                Margin = _zeroThickness
            };

            TableCell tableCell = new TableCell()
            {
                Background = _vehicleInfoBackgroundColor,
                Foreground = Brushes.White,
                BorderThickness = _zeroThickness,
                BorderBrush = _vehicleInfoBackgroundColor
            };

            if (isBold)
            {
                paragraph.Inlines.Add(new Bold(new Run(text)));
            }
            else
            {
                paragraph.Inlines.Add(new Run(text));
            }

            tableCell.Blocks.Add(paragraph);
            return tableCell;
        }

        /// <summary>
        /// Creates the vehicle information table padding
        /// </summary>
        private Table CreateVehicleInformationCellPadding(Table table)
        {
            if (table != null)
            {
                int numberOfColumns = table.Columns.Count;

                // start at 1 row offset (header)
                for (int i = 1; i < table.RowGroups[0].Rows.Count; i++)
                {
                    TableRow tableRow = table.RowGroups[0].Rows[i];

                    // Row 1 gets top padding and the last data row gets bottom padding; middle
                    // rows get only the left inset. Example: a title plus three data rows (count
                    // 4) pads row 1 on top, row 3 at the bottom and row 2 on the left only. With a
                    // single data row, row 1 takes the first branch and gets no bottom padding.
                    // Each data row must have as many cells as the table has columns.
                    if (i.Equals(1))
                    {
                        // add compensating padding at top and make first/last column flush
                        for (int j = 0; j < numberOfColumns; j++)
                        {
                            tableRow.Cells[j].Padding = new Thickness(_tableCellPadding, _tableCellPadding, 0, 0);
                        }
                    }
                    else if (i.Equals(table.RowGroups[0].Rows.Count - 1))
                    {
                        // add compensating padding at botton and make first/last column flush
                        for (int j = 0; j < numberOfColumns; j++)
                        {
                            tableRow.Cells[j].Padding = new Thickness(_tableCellPadding, 0, 0, _tableCellPadding);
                        }
                    }
                    else
                    {
                        // remove default padding and make first/last column flush
                        for (int j = 0; j < numberOfColumns; j++)
                        {
                            tableRow.Cells[j].Padding = new Thickness(_tableCellPadding, 0, 0, 0);
                        }
                    }
                }
            }

            return table;
        }

        /// <summary>
        /// Creates the Code Scan Results Section
        /// </summary>
        private void CreateCodeScanResultsSection()
        {
            // single system code scan
            if (_codeScanResults.SystemAnalyses.Count.Equals(1))
            {
                // no system detected
                if (string.IsNullOrEmpty(_system))
                {
                    // Exactly one analysis gets a flat four-column code table, even if it came
                    // from a multi-system parse. Without a system name, the title becomes the
                    // generic code scan results text.
                    _infoBarTitle = Resources.Text_CodeScanResults;
                }
                else
                {
                    // change title for suretrak
                    if (_infoBarTitle.ToLower().Contains("suretrack"))
                    {
                        // When the lowercased info bar title contains the substring checked here,
                        // the title becomes the system name followed by "Codes", for example "ABS
                        // Codes".
                        _infoBarTitle = string.Format("{0} Codes", _system);
                    }
                }

                // Four columns: an empty indent, the code, a bar separator and the description,
                // with the last sizing to its content.
                var numberOfColumns = 4;
                var column1Width = CommonUtilities.ColumnWidthConverter(10);
                var column2Width = CommonUtilities.ColumnWidthConverter(55);
                var column3Width = CommonUtilities.ColumnWidthConverter(15);
                var column4Width = GridLength.Auto;
                GridLength[] columnWidths = { column1Width, column2Width, column3Width, column4Width };
                Table table = InitializeTable(numberOfColumns, columnWidths, _infoBarTitle);

                // row counter (header row is 0)
                int rowCounter = 0;
                foreach (var codeScan in _codeScanResults.SystemAnalyses[0].CodeScans)
                {
                    // Row numbers start at 1 and rise by one per code, matching the order in which
                    // rows are appended after the title row.
                    CreateCodeTableRow(ref table, ++rowCounter, codeScan.Code, codeScan.Description);
                }

                FlowDocument.Blocks.Add(table);
                // Returning here skips the summary layout below.
                return;
            }

            // Two or more analyses produce a summary table followed by one table per system that
            // has codes; with none, this section adds nothing.
            if (_codeScanResults.SystemAnalyses.Count > 0)
            {
                #region Create Code Scan Results Section Summary Table

                int numberOfColumns = 2;
                var column1Width = CommonUtilities.ColumnWidthConverter(25);
                var column2Width = GridLength.Auto;
                GridLength[] columnWidths = { column1Width, column2Width };

                var headerText = Resources.Text_CodeScanResults;
                Table table = InitializeTable(numberOfColumns, columnWidths, headerText);

                // system analyses count
                var systemsAnalyzedCount = _codeScanResults.SystemAnalyses.Count;

                // create summary header
                int rowCounter = 1;
                // The summary header sits in row 1 under the section title and counts every
                // analysis that survived parsing, including those with no codes.
                CreateSectionSummaryHeader(ref table, rowCounter, numberOfColumns, String.Format("{0}: {1}", Resources.Text_SystemsAnalyzed, systemsAnalyzedCount));

                // add systems to summary
                foreach (var systemAnalysis in _codeScanResults.SystemAnalyses)
                {
                    // found codes
                    if (systemAnalysis.CodeScans.Count > 0)
                    {
                        // Systems with codes get the caution icon, and those without get the
                        // check. Both kinds of row show the raw SystemHeader, while the per-system
                        // tables use the cleaned SystemName.
                        CreateYellowCautionTableRow(ref table, ++rowCounter, systemAnalysis.SystemHeader);
                    }
                    else
                    {
                        CreateGreenCheckmarkTableRow(ref table, ++rowCounter, systemAnalysis.SystemHeader);
                    }
                }

                // Add CodeScanResults Summary Table
                FlowDocument.Blocks.Add(table);

                #endregion

                #region Create Code Scan Results Section System Tables

                // for each system create a table
                foreach (var systemAnalysis in _codeScanResults.SystemAnalyses)
                {
                    // found codes
                    if (systemAnalysis.CodeScans.Count > 0)
                    {
                        // Systems without codes get no table of their own; they appear only as a
                        // checked row in the summary.
                        numberOfColumns = 4;
                        column1Width = CommonUtilities.ColumnWidthConverter(10);
                        column2Width = CommonUtilities.ColumnWidthConverter(55);
                        var column3Width = CommonUtilities.ColumnWidthConverter(15);
                        var column4Width = GridLength.Auto;
                        columnWidths = new GridLength[] { column1Width, column2Width, column3Width, column4Width };
                        // No section title here: row 0 stays without cells, and the system name
                        // goes into row 1 as a bold header.
                        Table systemTable = InitializeTable(numberOfColumns, columnWidths);

                        // create summary header
                        rowCounter = 1;
                        CreateSectionSummaryHeader(ref systemTable, rowCounter, numberOfColumns, systemAnalysis.SystemName);

                        // populate data
                        foreach (var codeScan in systemAnalysis.CodeScans)
                        {
                            CreateCodeTableRow(ref systemTable, ++rowCounter, codeScan.Code, codeScan.Description);
                        }

                        // Add System Table
                        FlowDocument.Blocks.Add(systemTable);
                    }
                }

                #endregion
            }
        }

        /// <summary>
        /// Creates the Readiness Monitors Section
        /// </summary>
        private void CreateReadinessMonitorsSection()
        {
            // only detected during multi-system scan
            if (!_singleSystemCodeScan)
            {
                // Readiness monitors appear only for multi-system scans, and only when at least
                // one of the two lists has entries.
                if (_readinessMonitors.TestsComplete.Count > 0 || _readinessMonitors.NotComplete.Count > 0)
                {
                    Table testsCompleteTable = null;
                    Table notCompleteTable = null;
                    int numberOfColumns = 2;
                    var column1Width = CommonUtilities.ColumnWidthConverter(25);
                    var column2Width = GridLength.Auto;
                    GridLength[] columnWidths = { column1Width, column2Width };
                    var headerText = Resources.Text_ReadinessMonitors;
                    // This first table carries the section title. Incomplete monitors go into a
                    // second table when completed ones exist, and otherwise into this same table.
                    testsCompleteTable = InitializeTable(numberOfColumns, columnWidths, headerText);

                    if (_readinessMonitors.TestsComplete.Count > 0)
                    {
                        // create summary header
                        int rowCounter = 1;
                        CreateSectionSummaryHeader(ref testsCompleteTable, rowCounter, numberOfColumns, Resources.Text_TestsComplete);

                        if (_readinessMonitors.TestsComplete.Count > 0)
                        {
                            // add systems to summary
                            foreach (var readinessMonitor in _readinessMonitors.TestsComplete)
                            {
                                CreateGreenCheckmarkTableRow(ref testsCompleteTable, ++rowCounter, readinessMonitor);
                            }
                        }

                        // Add Table
                        FlowDocument.Blocks.Add(testsCompleteTable);

                        // not complete summary table
                        numberOfColumns = 2;
                        column1Width = CommonUtilities.ColumnWidthConverter(25);
                        column2Width = GridLength.Auto;
                        columnWidths = new GridLength[] { column1Width, column2Width };
                        // A fresh table without a section title, so the not-complete header and
                        // its rows start at row 1 beneath the completed list. It is added only
                        // when incomplete monitors exist.
                        notCompleteTable = InitializeTable(numberOfColumns, columnWidths);
                    }
                    else
                    {
                        // initial header actually on second summary table
                        notCompleteTable = testsCompleteTable;
                    }

                    if (_readinessMonitors.NotComplete.Count > 0)
                    {
                        // create summary header
                        int rowCounter = 1;
                        // Row 1 is free in both cases: either this is the fresh table, or it is
                        // the titled table whose completed part was skipped.
                        CreateSectionSummaryHeader(ref notCompleteTable, rowCounter, numberOfColumns, Resources.Text_NotComplete);

                        // add monitors to summary
                        if (_readinessMonitors.NotComplete.Count > 0)
                        {
                            foreach (var readinessMonitor in _readinessMonitors.NotComplete)
                            {
                                // Incomplete monitors are marked with the grey circle icon.
                                CreateGreyCircleTableRow(ref notCompleteTable, ++rowCounter, readinessMonitor);
                            }
                        }

                        // Add Table
                        FlowDocument.Blocks.Add(notCompleteTable);
                    }
                }
            }
        }

        /// <summary>
        /// Creates a summary header
        /// </summary>
        /// <param name="table">Summary table</param>
        /// <param name="row">Row number</param>
        /// <param name="columnSpan">Column to span</param>
        /// <param name="text">Header text</param>
        private void CreateSectionSummaryHeader(ref Table table, int row, int columnSpan, string text)
        {
            // add row
            table.RowGroups[0].Rows.Add(new TableRow());
            // The row argument must equal the row count before the add, which is the index of the
            // row just appended. The single cell spans the given columns and keeps the inherited
            // text color rather than the section title brush.
            TableRow tableRow = table.RowGroups[0].Rows[row];

            // override padding for summary table
            Paragraph paragraph = new Paragraph(new Bold(new Run(text)));
            TableCell tableCell = new TableCell(paragraph)
            {
                ColumnSpan = columnSpan,
                BorderThickness = _zeroThickness,
                Padding = new Thickness(0, 0, 0, _tableCellPadding)
            };
            tableRow.Cells.Add(tableCell);
        }

        /// <summary>
        /// Creates a code table row
        /// </summary>
        /// <param name="table">Code Table</param>
        /// <param name="row">Row number</param>
        /// <param name="code">Module Code</param>
        /// <param name="description">Module Description</param>
        private void CreateCodeTableRow(ref Table table, int row, string code, string description)
        {
            // add row
            table.RowGroups[0].Rows.Add(new TableRow());
            // As with the other row helpers, the row index must be the one just appended.
            TableRow tableRow = table.RowGroups[0].Rows[row];

            // check for no codes
            if (description.ToLower().Equals("no codes present"))
            {
                // A description of "no codes present" in any case fills one cell across all four
                // columns, and the code is not shown.
                TableCell tableCellMerged = new TableCell(new Paragraph(new Run(description)))
                {
                    TextAlignment = TextAlignment.Left,
                    ColumnSpan = 4
                };
                tableRow.Cells.Add(tableCellMerged);
            }
            else
            {
                // empty first column
                tableRow.Cells.Add(new TableCell());

                // override alignment for code scan values
                TableCell tableCell1 = new TableCell(new Paragraph(new Run(code)))
                {
                    // The empty first cell indents the code beneath the system header.
                    TextAlignment = TextAlignment.Left
                };

                tableRow.Cells.Add(tableCell1);

                // A literal bar in its own column separates the code from the description.
                TableCell tableCell2 = new TableCell(new Paragraph(new Run("|")))
                {
                    TextAlignment = TextAlignment.Left
                };

                tableRow.Cells.Add(tableCell2);

                TableCell tableCell3 = new TableCell(new Paragraph(new Run(description)))
                {
                    TextAlignment = TextAlignment.Left
                };

                tableRow.Cells.Add(tableCell3);
            }
        }

        /// <summary>
        /// Creates a green checkmark table row
        /// </summary>
        /// <param name="table">Summary Table</param>
        /// <param name="row">Row Number</param>
        /// <param name="text">Table text</param>
        private void CreateGreenCheckmarkTableRow(ref Table table, int row, string text)
        {
            // Each icon wrapper only selects the bitmap; the row itself is built by
            // CreateTableRowWithIcon.
            this.CreateTableRowWithIcon(ref table, _greenCheckImage, row, text);
        }

        /// <summary>
        /// Creates a yellow caution table row
        /// </summary>
        /// <param name="table">Summary Table</param>
        /// <param name="row">Row Number</param>
        /// <param name="text">Table text</param>
        private void CreateYellowCautionTableRow(ref Table table, int row, string text)
        {
            this.CreateTableRowWithIcon(ref table, _yellowCautionImage, row, text);
        }

        /// <summary>
        /// Creates a gray circle table row
        /// </summary>
        /// <param name="table">Summary Table</param>
        /// <param name="row">Row Number</param>
        /// <param name="text">Table text</param>
        private void CreateGreyCircleTableRow(ref Table table, int row, string text)
        {
            this.CreateTableRowWithIcon(ref table, _greyCircleImage, row, text);
        }

        /// <summary>
        /// Creates a table row with an icon and a text to the right of the image
        /// </summary>
        /// <param name="table">Table to hold icon and text</param>
        /// <param name="bitmap">Image to use for icon</param>
        /// <param name="row">Row number for the icon and text</param>
        /// <param name="text">Text to position to the right of the icon</param>
        private void CreateTableRowWithIcon(ref Table table, BitmapImage bitmap, int row, string text)
        {
            // add row
            table.RowGroups[0].Rows.Add(new TableRow());
            // The row index must be the one just appended, as in the other row helpers.
            TableRow tableRow = table.RowGroups[0].Rows[row];

            // only add images if not blank
            if (bitmap != null)
            {
                // add image
                Image image = new Image();
                // A TableCell holds only blocks, so the image is wrapped in a BlockUIContainer.
                // The 5-unit side margins space it from the cell edges and the text.
                image.Source = bitmap;
                image.Margin = new Thickness(5, 0, 5, 0);
                BlockUIContainer blockUIContainer = new BlockUIContainer(image);
                tableRow.Cells.Add(new TableCell(blockUIContainer));
            }
            else
            {
                // A null bitmap still adds an empty cell, so the text stays in the second column.
                tableRow.Cells.Add(new TableCell());
            }

            // add text
            TableCell paragraphCell = new TableCell();
            paragraphCell.Blocks.Add(new Paragraph(new Run(text)));
            tableRow.Cells.Add(paragraphCell);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="System.Windows.Documents.Table"/> class. 
        /// </summary>
        private Table InitializeTable(int numberOfColumns, GridLength[] columnWidths = null, String headerText = null)
        {
            // Create table and set its properties
            Table table = new Table()
            {
                CellSpacing = 0,
                BorderThickness = _zeroThickness,
                Padding = _bodyPadding2
            };

            // Add columns to table
            for (int i = 0; i < numberOfColumns; i++)
            {
                // columnWidths needs at least numberOfColumns entries; when it is null, every
                // column sizes to its content.
                if (columnWidths != null)
                {
                    table.Columns.Add(new TableColumn() { Width = columnWidths[i] });
                }
                else
                {
                    table.Columns.Add(new TableColumn() { Width = GridLength.Auto });
                }
            }

            // One row group holds every row, and row 0 is always added, so callers' data rows
            // start at index 1.
            table.RowGroups.Add(new TableRowGroup());

            // Add Header Row
            table.RowGroups[0].Rows.Add(new TableRow());

            // Without header text, row 0 remains a row with no cells.
            if (!string.IsNullOrEmpty(headerText))
            {
                TableRow tableRow = table.RowGroups[0].Rows[0];
                // The title is upper-cased and spans all columns in the section title brush, with
                // a small gap below it.
                Paragraph paragraph = new Paragraph(new Bold(new Run(headerText.ToUpper())));
                TableCell tableCell = new TableCell(paragraph)
                {
                    ColumnSpan = numberOfColumns,
                    BorderThickness = _zeroThickness,
                    Foreground = _sectionTitleTextColor,
                    Padding = new Thickness(0, 0, 0, _tableCellPadding)
                };
                tableRow.Cells.Add(tableCell);
            }

            return table;
        }

        #endregion

        #region Internal Classes

        /// <summary>
        /// Used to hold the Readiness Monitor Results
        /// </summary>
        public class ReadinessMonitors
        {
            #region Readiness Monitors Results Properties

            /// <summary>
            /// Both lists are created in ProcessDataItems and hold monitor names in the order they
            /// were read. Completed monitors get check icons and incomplete ones get grey circles.
            /// </summary>
            public List<String> TestsComplete { get; set; }
            public List<String> NotComplete { get; set; }

            #endregion
        }

        #endregion
    }
}
