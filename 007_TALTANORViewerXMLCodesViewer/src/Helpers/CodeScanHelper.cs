/*
 * Builds a WPF FlowDocument report of a vehicle code scan from a VDoc, for display on screen and
 * for printing. CodeScanFileLegacy reads the VDoc's first three data item groups into private
 * fields. It then creates, in order, an optional title and date header, shop header paragraphs, a
 * vehicle information table and one or more code tables, and appends each to FlowDocument.
 * CreateFlowDocument must run before FlowDocument, TitlebarTitle or DateCreated are read, because
 * only it fills them. Every table comes from InitializeTable, which reserves row 0 for a section
 * title, and FinalizeSection borders the rows from row 1 onward and appends the table.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Xml.Serialization;
using TALTANOR.Common;

namespace TALTANOR.Viewer.XMLCodesViewer.Helpers
{
  public abstract class CodeScanFile
  {
    /// <summary>
    /// Passes CodesFile and the VDoc to DortatroCodesFile.SerializeCodesFile; a null VDoc returns
    /// without calling it.
    /// </summary>
    protected void WriteCodesFile(VDoc vdocData)
    {
      if (vdocData == null) return;

      DortatroCodesFile.SerializeCodesFile(CodesFile, vdocData);
    }

    /// <summary>
    /// Implementations assign FlowDocument; isForPrinter lets them leave out parts that belong only
    /// on screen.
    /// </summary>
    public abstract void CreateFlowDocument(bool isForPrinter);

    /// <summary>
    /// Standard CODES file name
    /// </summary>
    public string CodesFile { get; protected set; }

    /// <summary>
    /// Shop information
    /// </summary>
    public ShopInfo ShopInfo { get; protected set; }

    /// <summary>
    /// VDoc data from DLC file
    /// </summary>
    public VDoc VDocData { get; set; }

    /// <summary>
    /// Date the codes were scanned
    /// </summary>
    public string DateCreated { get; protected set; }

    /// <summary>
    /// Titlebar for the report
    /// </summary>
    public string TitlebarTitle { get; protected set; }

    /// <summary>
    /// Flow Document with the code scan report. For displaying code scan report window and printing - See <see cref="CodeScanFileLegacy.CreateFlowDocument" />
    /// </summary>
    public FlowDocument FlowDocument { get; protected set; }

  }

  public class CodeScanFileLegacy : CodeScanFile
  {
    // Table Page 8.5" x 11" px - 96dpi
    private const double _pageWidth = 816;
    /// <summary>
    /// At 96 DPI, 8.5 in × 96 = 816 and 11 in × 96 = 1056.
    /// </summary>
    private const double _pageHeight = 1056;

    /// <summary>
    /// Settings are read once, when the instance is created, so changes made later only apply to
    /// new instances.
    /// </summary>
    private readonly double _defaultFontSize = Properties.Settings.Default.DefaultFontSize;
    private readonly double _headerFontSize = Properties.Settings.Default.HeaderFontSize;
    private readonly FontFamily _font = new FontFamily(Properties.Settings.Default.FontFamilyName);
    private readonly Thickness _zeroThickness = new Thickness(0);
    /// <summary>
    /// Light gray shading for label cells in the vehicle table and for "memory codes:" rows in the
    /// code tables.
    /// </summary>
    private readonly Brush _backgroundColor = new SolidColorBrush(Color.FromArgb(255, 229, 229, 229));
    private readonly Thickness _headerPadding = new Thickness(Properties.Settings.Default.PagePadding, Properties.Settings.Default.PagePadding / 2, Properties.Settings.Default.PagePadding, 0);
    private readonly Thickness _bodyPadding = new Thickness(Properties.Settings.Default.PagePadding, 0, Properties.Settings.Default.PagePadding, 0);
    private readonly double _tableCellPadding = 2;
    private readonly Thickness _errorMessagePadding = new Thickness(25);

    /// <summary>
    /// Filled by ProcessDataItems and read by the section builders, so they stay null until
    /// CreateFlowDocument runs.
    /// </summary>
    private string _infoBarTitle, _vehicleVin, _system;
    private Item[] _vehicleInfoItems;
    private Item[] _displayInfoItems;
    private Item[] _codesItems;

    private CodeScanResults _codeScanResults;

    /// <summary>
    /// Only stores its arguments; no data is read until CreateFlowDocument.
    /// </summary>
    public CodeScanFileLegacy(ShopInfo shopInfo, VDoc vdocData)
    {
      ShopInfo = shopInfo;
      VDocData = vdocData;
    }

    public override void CreateFlowDocument(bool isForPrinter)
    {
      // Only the bottom padding is set here; left and right space comes from the table and
      // paragraph paddings.
      FlowDocument = new FlowDocument
      {
        FontFamily = _font,
        FontSize = _defaultFontSize,
        FontWeight = FontWeights.Normal,
        FontStyle = FontStyles.Normal,
        PageWidth = _pageWidth,
        PageHeight = _pageHeight,
        PagePadding = new Thickness(0, 0, 0, Properties.Settings.Default.PagePadding),
      };

      // An implicit style keyed on the Paragraph type clears the default paragraph margin across
      // the whole document, so shop lines and table cells stack with no gaps.
      var style = new Style(typeof(Paragraph));
      style.Setters.Add(new Setter(Block.MarginProperty, _zeroThickness));

      FlowDocument.Resources.Add(typeof(Paragraph), style);

      // Must come before the builders, which read the fields it sets.
      ProcessDataItems();

      // The title and date header is left out of the printer version, so a printed page starts
      // with the shop header.
      if (!isForPrinter)
      {
        CreateHeader();
      }
      CreateBody();
    }

    /// <summary>
    /// Assumes VDocSection.DataItems holds at least three groups in this order: vehicle info,
    /// display info, codes. SingleOrDefault throws if two items share a looked-up name. "TitleBar"
    /// and "InfoBar" match case-sensitively, while "SYSTEM" matches in any case.
    /// </summary>
    private void ProcessDataItems()
    {
      if (VDocData != null)
      {
        DateCreated = VDocData.DateCreated;
        _vehicleVin = VDocData.VehicleIdentificationNumber;
        _vehicleInfoItems = VDocData.VDocSection.DataItems[0].Item;
        _displayInfoItems = VDocData.VDocSection.DataItems[1].Item;
        _codesItems = VDocData.VDocSection.DataItems[2].Item;

        if (_displayInfoItems.Where(x => x.name.Equals("TitleBar")).SingleOrDefault() != null)
        {
          TitlebarTitle = _displayInfoItems.Where(x => x.name.Equals("TitleBar")).SingleOrDefault().value;
        }
        else
        {
          TitlebarTitle = string.Empty;
        }

        if (_displayInfoItems.Where(x => x.name.Equals("InfoBar")).SingleOrDefault() != null)
        {
          _infoBarTitle = _displayInfoItems.Where(x => x.name.Equals("InfoBar")).SingleOrDefault().value;
        }
        else
        {
          _infoBarTitle = string.Empty;
        }

        if (_vehicleInfoItems.Where(x => x.name.ToUpper().Equals("SYSTEM")).SingleOrDefault() != null)
        {
          _system = _vehicleInfoItems.Where(x => x.name.ToUpper().Equals("SYSTEM")).SingleOrDefault().value;
        }
        else
        {
          _system = string.Empty;
        }

        // An empty or missing InfoBar falls back to the localized vehicle codes title.
        if (string.IsNullOrEmpty(_infoBarTitle))
        {
          _infoBarTitle = Properties.Resources.Text_MainWindow_SectionTitle_VehicleCodes;
        }
      }

      // Built only once per instance, so later calls reuse the first result. Every code goes into
      // a single SystemAnalysis named after _system, and null code items yield an empty list.
      if (_codeScanResults == null)
      {
        _codeScanResults = new CodeScanResults();
        _codeScanResults.SystemAnalyses = new List<SystemAnalysis>();

        SystemAnalysis systemAnalysis = null;

        foreach (var codesItem in _codesItems ?? new Item[0])
        {
          // True only on the first code, so exactly one SystemAnalysis is ever created.
          if (_codeScanResults.SystemAnalyses.Count.Equals(0))
          {
            systemAnalysis = new SystemAnalysis
            {
              SystemHeader = string.Empty,
              SystemName = _system,
              CodeScans = new List<CodeScan>(),
            };

            _codeScanResults.SystemAnalyses.Add(systemAnalysis);
          }

          var code = new CodeScan
          {
            Code = codesItem.name,
            Description = codesItem.value,
          };

          _codeScanResults.SystemAnalyses[0].CodeScans.Add(code);
        }
      }
    }

    /// <summary>
    /// Three auto-width columns: an empty first cell, the title bar text in the middle cell and the
    /// date on the right.
    /// </summary>
    private void CreateHeader()
    {
      var columnsWithDefinedWidth = new[]
      {
        GridLength.Auto, GridLength.Auto, GridLength.Auto,
      };

      var table = InitializeTable(3, columnsWithDefinedWidth);
      table.Padding = _headerPadding;
      table.FontSize = _headerFontSize;

      table.RowGroups[0].Rows.Add(new TableRow());
      // InitializeTable was called without header text, so its row 0 is empty and is used here for
      // the header cells.
      var row = table.RowGroups[0].Rows[0];
      row.Cells.Add(new TableCell());
      // Center alignment is set on both the paragraph and the cell.
      row.Cells.Add(new TableCell(new Paragraph(new Run(TitlebarTitle))
      {
        TextAlignment = TextAlignment.Center,
      })
      { TextAlignment = TextAlignment.Center, });

      // Renders as the localized date label, a colon, then DateCreated as stored in the VDoc.
      row.Cells.Add(new TableCell(new Paragraph(new Run(string.Format("{0}: {1}", Properties.Resources.Text_Date, DateCreated)))
      {
        TextAlignment = TextAlignment.Right,
      })
      { TextAlignment = TextAlignment.Right, });

      // Added directly rather than through FinalizeSection, so the header has no borders.
      FlowDocument.Blocks.Add(table);
    }

    /// <summary>
    /// Blocks appear in the document in call order: shop, vehicle, codes.
    /// </summary>
    private void CreateBody()
    {
      CreateShopHeader();

      CreateVehicleInformationSection();

      CreateCodesSection();
    }

    /// <summary>
    /// Adds nothing unless PrintShopHeader is set. Each non-empty field becomes its own paragraph
    /// and only the shop name is bold. Reading ShopInfo requires it to be non-null.
    /// </summary>
    private void CreateShopHeader()
    {
      if (ShopInfo.PrintShopHeader)
      {
        if (!string.IsNullOrEmpty(ShopInfo.ShopName))
        {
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
        // Example: city "Springfield", state "IL", zip "62701" gives "Springfield, IL 62701".
        // Without a state only the city is shown, even when a zip is present, and without a city
        // neither state nor zip is shown.
        if (!string.IsNullOrEmpty(ShopInfo.ShopCity))
        {
          if (!string.IsNullOrEmpty(ShopInfo.ShopStateProvince))
          {
            if (!string.IsNullOrEmpty(ShopInfo.ShopZipPostalCode))
            {
              FlowDocument.Blocks.Add(CreateShopHeaderParagraph(string.Format("{0}, {1} {2}", ShopInfo.ShopCity, ShopInfo.ShopStateProvince, ShopInfo.ShopZipPostalCode), false));
            }
            else
            {
              FlowDocument.Blocks.Add(CreateShopHeaderParagraph(string.Format("{0}, {1}", ShopInfo.ShopCity, ShopInfo.ShopStateProvince), false));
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
    }

    /// <summary>
    /// Uses zero margin and the same side padding as the tables, so shop lines line up with the
    /// table edges.
    /// </summary>
    private Paragraph CreateShopHeaderParagraph(string text, bool isBold)
    {
      var bodyParagraph = new Paragraph
      {
        Margin = _zeroThickness,
        Padding = _bodyPadding,
      };

      if (isBold)
      {
        bodyParagraph.Inlines.Add(new Bold(new Run(text)));
      }
      else
      {
        bodyParagraph.Inlines.Add(new Run(text));
      }

      return bodyParagraph;
    }

    /// <summary>
    /// rowCount holds the index of the last row added, starting at 0 because row 0 is the section
    /// title row.
    /// </summary>
    private void CreateVehicleInformationSection()
    {
      int rowCount = 0;

      var columnWidth = CommonUtilities.ColumnWidthConverter(150);
      var columnWidth2 = CommonUtilities.ColumnWidthConverter(300);

      var columnsWithDefinedWidth = new[]
      {
        columnWidth, columnWidth2,
      };

      var table = InitializeTable(2, columnsWithDefinedWidth, Properties.Resources.Text_MainWindow_SectionTitle_VehicleInfo);

      // The VIN row is added only when 17 characters remain after newlines and hyphens are
      // removed. For example, a 19-character value containing two hyphens becomes 17 and is shown.
      // The stripped value is written back to _vehicleVin.
      if (!string.IsNullOrEmpty(_vehicleVin))
      {
        _vehicleVin = _vehicleVin.Replace(Environment.NewLine, string.Empty);
        _vehicleVin = _vehicleVin.Replace("-", string.Empty);

        if (_vehicleVin.Length.Equals(17))
        {
          rowCount++;
          table.RowGroups[0].Rows.Add(new TableRow());
          var tableRow = table.RowGroups[0].Rows[rowCount];
          var tableCell = new TableCell
          {
            Background = _backgroundColor,
          };
          tableCell.Blocks.Add(new Paragraph(new Run("VIN")));

          tableRow.Cells.Add(tableCell);

          var tableCell2 = new TableCell();
          tableCell2.Blocks.Add(new Paragraph(new Run(_vehicleVin)));

          tableRow.Cells.Add(tableCell2);
        }
      }

      // Requires _vehicleInfoItems to be set, which happens only when VDocData was non-null. Every
      // item becomes a name/value row except one named "ben" in any case.
      foreach (var item in _vehicleInfoItems)
      {
        if (!item.name.ToLower().Equals("ben"))
        {
          rowCount++;
          table.RowGroups[0].Rows.Add(new TableRow());
          var tableRow = table.RowGroups[0].Rows[rowCount];
          var seriesInfoCell = new TableCell
          {
            Background = _backgroundColor,
          };
          seriesInfoCell.Blocks.Add(new Paragraph(new Run(item.name)));

          tableRow.Cells.Add(seriesInfoCell);

          var siKeyInfoCell = new TableCell();
          siKeyInfoCell.Blocks.Add(new Paragraph(new Run(item.value)));

          tableRow.Cells.Add(siKeyInfoCell);
        }
      }

      FinalizeSection(table);
    }

    /// <summary>
    /// Splits the codes into separate tables, starting a new one at each item whose value contains
    /// "memory codes:" in any case. Only the first table gets the section title. The title is the
    /// localized scan results text when no system is known, "&lt;system&gt; Codes" when the InfoBar
    /// mentions "suretrack", and the InfoBar text otherwise.
    /// </summary>
    private void CreateCodesSection()
    {
      int rowCount = 0;
      Table table = null;

      string codeScanSectionTitle = _infoBarTitle;

      if (string.IsNullOrEmpty(_system))
      {
        codeScanSectionTitle = Properties.Resources.Text_CodeScanResults;
      }
      else if (_infoBarTitle.ToLower().Contains("suretrack"))
      {
        codeScanSectionTitle = string.Format("{0} Codes", _system);
      }

      foreach (Item codeItem in _codesItems ?? new Item[0])
      {
        rowCount++;
        // A storage-type row heads a group of codes and is shaded.
        bool isStorageType = codeItem.value.ToLower().Contains("memory codes:");
        if (isStorageType)
        {
          // Trace with values ["Memory Codes: A", code, "Memory Codes: B", code]: item 1 opens a
          // titled table, item 2 becomes row 2, item 3 (rowCount 3) finalizes that table and
          // resets rowCount to 1, opening an untitled table, and item 4 becomes its row 2.
          if (rowCount != 1)
          {
            FinalizeSection(table);
            rowCount = 1;
          }

          if (rowCount == 1)
          {
            var columnWidth = CommonUtilities.ColumnWidthConverter(150);

            var columnsWithDefinedWidth = new[]
            {
              columnWidth, GridLength.Auto,
            };

            if (codeScanSectionTitle != null)
            {
              table = InitializeTable(2, columnsWithDefinedWidth, codeScanSectionTitle);
            }
            else
            {
              table = InitializeTable(2, columnsWithDefinedWidth, codeScanSectionTitle);
            }

            // Cleared so that later tables get an empty row 0 instead of repeating the title.
            codeScanSectionTitle = null;
          }
        }
        else if (rowCount == 1)
        {
          var columnWidth = CommonUtilities.ColumnWidthConverter(150);

          var columnsWithDefinedWidth = new[]
          {
            columnWidth, GridLength.Auto,
          };

          table = InitializeTable(2, columnsWithDefinedWidth, codeScanSectionTitle);
          codeScanSectionTitle = null;
        }

        table.RowGroups[0].Rows.Add(new TableRow());
        // rowCount equals the index of the row just added, because row 0 is always present from
        // InitializeTable.
        var tableRow = table.RowGroups[0].Rows[rowCount];
        var tableCell = new TableCell();
        tableCell.Blocks.Add(new Paragraph(new Run(codeItem.name)));
        if (isStorageType)
        {
          tableCell.Background = _backgroundColor;
        }
        tableRow.Cells.Add(tableCell);

        var tableCell2 = new TableCell();
        tableCell2.Blocks.Add(new Paragraph(new Run(codeItem.value)));
        if (isStorageType)
        {
          tableCell2.Background = _backgroundColor;
        }
        tableRow.Cells.Add(tableCell2);
      }

      // Appends the last open table; with no codes table is null and nothing is added.
      FinalizeSection(table);
    }

    /// <summary>
    /// Skips row 0, the title row, and borders every later row. Outer edges get 1 and inner edges
    /// get 0.5, so two neighboring cells join into a 1-unit line. For example, the left cell of the
    /// first data row gets left 1, top 1, right 0.5, bottom 0.5. When a table has a single data
    /// row, the first-row case is chosen.
    /// </summary>
    private void FinalizeSection(Table table)
    {
      if (table != null)
      {
        int columCount = table.Columns.Count;

        for (var z = 1; z < table.RowGroups[0].Rows.Count; z++)
        {
          var tableRow = table.RowGroups[0].Rows[z];

          for (int i = 0; i < columCount; i++)
          {
            // Assumes every row from 1 onward has one cell per column.
            tableRow.Cells[i].BorderBrush = Brushes.Black;
          }

          if (z.Equals(1))
          {
            for (var i = 0; i < columCount; i++)
            {
              if (i.Equals(0))
              {
                tableRow.Cells[i].BorderThickness = new Thickness(1, 1, 0.5, 0.5);
              }
              else if (i.Equals(columCount - 1))
              {
                tableRow.Cells[i].BorderThickness = new Thickness(0.5, 1, 1, 0.5);
              }
              else
              {
                tableRow.Cells[i].BorderThickness = new Thickness(0.5, 1, 0.5, 0.5);
              }
            }
          }
          else if (z.Equals(table.RowGroups[0].Rows.Count - 1))
          {
            for (var i = 0; i < columCount; i++)
            {
              if (i.Equals(0))
              {
                tableRow.Cells[i].BorderThickness = new Thickness(1, 0.5, 0.5, 1);
              }
              else if (i.Equals(columCount - 1))
              {
                tableRow.Cells[i].BorderThickness = new Thickness(0.5, 0.5, 1, 1);
              }
              else
              {
                tableRow.Cells[i].BorderThickness = new Thickness(0.5, 0.5, 0.5, 1);
              }
            }
          }
          else
          {
            for (var i = 0; i < columCount; i++)
            {
              if (i.Equals(0))
              {
                tableRow.Cells[i].BorderThickness = new Thickness(1, 0.5, 0.5, 0.5);
              }
              else if (i.Equals(columCount - 1))
              {
                tableRow.Cells[i].BorderThickness = new Thickness(0.5, 0.5, 1, 0.5);
              }
              else
              {
                tableRow.Cells[i].BorderThickness = new Thickness(0.5, 0.5, 0.5, 0.5);
              }
            }
          }
        }

        FlowDocument.Blocks.Add(table);
      }
    }

    /// <summary>
    /// When columnWidths is given it must have at least numberOfColumns entries, otherwise the
    /// indexing throws. The table always gets one row group holding an empty row 0. With header
    /// text, that row gets one bold, uppercased cell spanning all columns, with _tableCellPadding
    /// below it.
    /// </summary>
    private Table InitializeTable(int numberOfColumns, GridLength[] columnWidths = null, string headerText = null)
    {
      var table = new Table
      {
        CellSpacing = 0,
        BorderThickness = _zeroThickness,
        Padding = _bodyPadding,
      };

      for (int i = 0; i < numberOfColumns; i++)
      {
        if (columnWidths != null)
        {
          table.Columns.Add(new TableColumn() { Width = columnWidths[i] });
        }
        else
        {
          table.Columns.Add(new TableColumn() { Width = GridLength.Auto });
        }
      }

      table.RowGroups.Add(new TableRowGroup());
      table.RowGroups[0].Rows.Add(new TableRow());
      if (!string.IsNullOrEmpty(headerText))
      {
        var row = table.RowGroups[0].Rows[0];
        var paragraph = new Paragraph(new Bold(new Run(headerText.ToUpper())));
        var cell = new TableCell(paragraph)
        {
          ColumnSpan = numberOfColumns,
          BorderThickness = _zeroThickness,
          Padding = new Thickness(0, 0, 0, _tableCellPadding),
        };
        row.Cells.Add(cell);
      }

      return table;
    }

  }
}
