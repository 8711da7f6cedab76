/*
 * Builds a spreadsheet export with a document-processing library and writes it to a stream. First
 * a format provider is registered and picked. Then a workbook is created or imported, and
 * worksheets are added or replaced. Values, formats, styles, images, hyperlinks, merges, outline
 * groups and freeze panes are then written through a current worksheet and a current cell
 * selection, and the workbook is exported. The fields carry the state from one call to the next,
 * so the calls must come in order: provider before import or export, workbook before worksheets,
 * worksheet before cells, and selection before values, formats and styles.
 */
using System;
using Telerik.WinControls.Export;
using Telerik.Documents.Spreadsheet.FormatProviders;
using Telerik.Documents.Spreadsheet.FormatProviders.OpenXml.Xlsx;
using Telerik.Documents.Spreadsheet.FormatProviders.Pdf;
using Telerik.Documents.Spreadsheet.FormatProviders.Xls;
using Telerik.Documents.Spreadsheet.FormatProviders.TextBased.Csv;
using Telerik.Documents.Spreadsheet.FormatProviders.TextBased.Txt;
using Telerik.Documents.Spreadsheet.Model;
using Telerik.Documents.Spreadsheet.Model.Shapes;
using Telerik.Documents.Spreadsheet.PropertySystem;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Telerik.Documents.Spreadsheet.Utilities;
namespace Telerik.WinControls.Export
{
    /// <summary>
    /// Stateful renderer that keeps one provider, one workbook, one current worksheet and one
    /// current selection; each call acts on whichever of these was set last.
    /// </summary>
    public class SpreadExportRenderer : ISpreadExportRenderer
    {

        /// <summary>
        /// Set by GetFormatProvider, which GetFileExtension also calls; ImportWorkbook and Export
        /// dereference it, so it must be set before them.
        /// </summary>
        private IWorkbookFormatProvider formatProvider;

        /// <summary>
        /// Filled by CreateWorkbook or ImportWorkbook; AddWorksheet and ReplaceWorksheet add sheets
        /// to it.
        /// </summary>
        private Workbook workbook;

        /// <summary>
        /// The sheet that every row, column, cell, image, hyperlink and freeze-pane call targets;
        /// AddWorksheet and ReplaceWorksheet change it.
        /// </summary>
        private Worksheet worksheet;

        /// <summary>
        /// Set by CreateCellSelection; the value setters write only the top-left cell of its first
        /// range, while format, clear, merge and style act on the whole selection.
        /// </summary>
        private CellSelection cellSelection;

        /// <summary>
        /// Built from the current selection by CreateCellStyleInfo and handed out by
        /// GetCellStyleInfo.
        /// </summary>
        private ISpreadExportCellStyleInfo cellStyleInfo;

        /// <summary>
        /// Adds a new provider instance to the shared manager; GetFormatProvider later finds it
        /// there by name. Formats not listed fall to the default case and register nothing.
        /// </summary>
        public virtual void RegisterFormatProvider(SpreadExportFormat exportFormat)
        {
            switch (exportFormat)
            {
                case SpreadExportFormat.Xlsx:
                    WorkbookFormatProvidersManager.RegisterFormatProvider(new XlsxFormatProvider());
                    break;
                case SpreadExportFormat.Pdf:
                    WorkbookFormatProvidersManager.RegisterFormatProvider(new PdfFormatProvider());
                    break;
                case SpreadExportFormat.Csv:
                    WorkbookFormatProvidersManager.RegisterFormatProvider(new CsvFormatProvider());
                    break;
                case SpreadExportFormat.Txt:
                    WorkbookFormatProvidersManager.RegisterFormatProvider(new TxtFormatProvider());
                    break;
                case SpreadExportFormat.Xls:
                    WorkbookFormatProvidersManager.RegisterFormatProvider(new XlsFormatProvider());
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Stores the provider in a field instead of returning it; a format not listed leaves the
        /// field as it was.
        /// </summary>
        public virtual void GetFormatProvider(SpreadExportFormat exportFormat)
        {
            switch (exportFormat)
            {
                case SpreadExportFormat.Xlsx:
                    this.formatProvider = WorkbookFormatProvidersManager.GetProviderByName("XlsxFormatProvider");
                    break;
                case SpreadExportFormat.Pdf:
                    this.formatProvider = WorkbookFormatProvidersManager.GetProviderByName("PdfFormatProvider");
                    break;
                case SpreadExportFormat.Csv:
                    this.formatProvider = WorkbookFormatProvidersManager.GetProviderByName("CsvFormatProvider");
                    (this.formatProvider as CsvFormatProvider).Settings.HasHeaderRow = true;
                    break;
                case SpreadExportFormat.Txt:
                    this.formatProvider = WorkbookFormatProvidersManager.GetProviderByName("TxtFormatProvider");
                    break;
                case SpreadExportFormat.Xls:
                    this.formatProvider = WorkbookFormatProvidersManager.GetProviderByName("XlsFormatProvider");
                    break;
                default:
                    break;
            }
        }

        public virtual void ImportWorkbook(Stream stream)
        {
            // Undo history is turned off so the many edits made during the export are not
            // recorded.
            this.workbook = this.formatProvider.Import(stream, null);
            this.workbook.History.IsEnabled = false;
        }

        public virtual void Export(Stream stream)
        {
            // Only the XLS provider rewinds the stream to its start before writing; the other
            // formats write from the stream's current position.
            if (this.formatProvider.Name == "XlsFormatProvider")
            {
                // reset stream for XLS format only
                stream.Seek(0, SeekOrigin.Begin);
            }
            this.formatProvider.Export(this.workbook, stream, null);
        }

        public virtual object GetFileExtension(SpreadExportFormat exportFormat)
        {
            // Has a side effect: it replaces the current provider with the one for this format.
            this.GetFormatProvider(exportFormat);
            // Returns on the first pass, so the result is the first supported extension; the throw
            // is reached only when the list is empty.
            foreach (string extension in this.formatProvider.SupportedExtensions)
            {
                return extension;
            }
            throw new ArgumentException("Format Provider does not support any file extensions.");
        }

        public virtual void CreateWorkbook()
        {
            // The new workbook has history off, as with an imported one, and gets sheets through
            // AddWorksheet.
            this.workbook = new Workbook();
            this.workbook.History.IsEnabled = false;
        }

        public virtual object GetWorksheet()
        {
            return this.worksheet;
        }

        public virtual void AddWorksheet(string sheetName)
        {
            // The new sheet always becomes current; with a blank name it keeps its default name.
            worksheet = workbook.Worksheets.Add();

            if (string.IsNullOrWhiteSpace(sheetName))
            {
                return;
            }

            // The lookup skips the new sheet, whose default name may be the name asked for.
            Worksheet sheet = this.workbook.Worksheets.FirstOrDefault(sh => sh != worksheet && sh.Name == sheetName);
            if (sheet == null)
            {
                worksheet.Name = sheetName;
            }
            else
            {   // a sheet with such name already exists - append a number starting from 2
                // Example: asking for "Data" when "Data", "Data_2" and "Data_5" exist gives
                // "Data_6"; if only "Data" exists it gives "Data_2". Suffixes that are not
                // numbers, such as "Data_x", are ignored.
                string startWith = sheetName + "_";
                // create a number corresponding to the existing sheets
                List<string> sheetNames = this.workbook.Worksheets.Where(sh => sh.Name.StartsWith(startWith)).Select(sh => sh.Name).ToList();
                // Starts at 2 so the first duplicate is named "_2"; each numeric suffix n raises
                // it to at least n + 1.
                int maxIndex = 2;
                foreach (string shName in sheetNames)
                {
                    int index;
                    string suffix = shName.Substring(startWith.Length);
                    if (int.TryParse(suffix, out index))
                    {
                        maxIndex = Math.Max(maxIndex, index + 1);
                    }
                }
                worksheet.Name = startWith + maxIndex;
            }
        }

        /// <summary>
        /// Returns true only when a sheet with this name already existed and was reused; otherwise
        /// a sheet is added and false is returned.
        /// </summary>
        public virtual bool ReplaceWorksheet(string sheetName)
        {
            bool isSheetReplaced = false;
            if (string.IsNullOrWhiteSpace(sheetName))
            {
                // A blank name cannot match a sheet, so a sheet with a default name is added.
                this.AddWorksheet(sheetName);
                return isSheetReplaced;
            }

            int worksheetIndex = this.workbook.Worksheets.IndexOf(sheetName);

            if (worksheetIndex >= 0)
            {
                isSheetReplaced = true;
                this.worksheet = this.workbook.Worksheets[worksheetIndex];
                // A new blank sheet is copied over the existing one so its content is reset, and
                // the blank sheet is then removed; the sheet count stays the same and the reused
                // sheet keeps its index.
                Worksheet tempSheet = this.workbook.Worksheets.Add();
                worksheet.CopyFrom(tempSheet);
                this.workbook.Worksheets.Remove(tempSheet);
            }
            else
            {
                this.AddWorksheet(sheetName);
            }
            return isSheetReplaced;
        }

        public virtual void SetWorksheetRowHeight(int rowIndex, int rowHeight, bool isCustom)
        {
            // The limit is in points and is converted to device-independent pixels (409 × 96 / 72
            // ≈ 545.3). Example: a request of 600 becomes 545 after the int cast.
            double maxRowHeightDip = UnitHelper.PointToDip(SpreadConstants.MaxRowHeight);
            if (rowHeight > maxRowHeightDip)
            {
                rowHeight = (int)maxRowHeightDip;
            }
            this.worksheet.Rows[rowIndex].SetHeight(new RowHeight(rowHeight, isCustom));
        }

        public virtual double GetWorksheetRowHeight(int rowIndex)
        {
            // Unwraps the row's height property to its numeric value.
            return this.worksheet.Rows[rowIndex].GetHeight().Value.Value;
        }

        public virtual int GetWorksheetColumnWidth(int columnIndex)
        {
            // Truncates the fractional part of the width, e.g. 64.7 becomes 64.
            return (int)this.worksheet.Columns[columnIndex].GetWidth().Value.Value;
        }

        public virtual void SetWorksheetColumnWidth(int columnIndex, double value, bool isCustom)
        {
            // Widths above the library's maximum column width are clamped to it before they are
            // set.
            if (value > SpreadsheetDefaultValues.MaxColumnWidth)
            {
                value = SpreadsheetDefaultValues.MaxColumnWidth;
            }
            this.worksheet.Columns[columnIndex].SetWidth(new ColumnWidth(value, isCustom));
        }

        public virtual object GetCellSelection()
        {
            return this.cellSelection;
        }

        public virtual void CreateCellSelection(int rowIndex, int columnIndex)
        {
            // Selects one cell; a later SetCellSelectionValue writes exactly this cell.
            this.cellSelection = this.worksheet.Cells[rowIndex, columnIndex];
        }

        public virtual void CreateCellSelection(int fromRowIndex, int fromColumnIndex, int toRowIndex, int toColumnIndex)
        {
            // The range includes both corners; the value setters still write only the top-left
            // cell.
            this.cellSelection = this.worksheet.Cells[fromRowIndex, fromColumnIndex, toRowIndex, toColumnIndex];
        }

        public virtual void MergeCellSelection()
        {
            this.cellSelection.Merge();
        }

        public virtual object GetCellSelectionValue()
        {
            // Returns the raw stored value of the selection's cell value.
            return this.cellSelection.GetValue().Value.RawValue;
        }

        public virtual void SetCellSelectionValue(string text)
        {
            // Writes only the top-left cell of the first range, so the selection must hold at
            // least one range.
            this.worksheet.Cells[this.cellSelection.CellRanges.ElementAtOrDefault(0).FromIndex.RowIndex, this.cellSelection.CellRanges.ElementAtOrDefault(0).FromIndex.ColumnIndex].SetValue(text);
        }

        /// <summary>
        /// A DateTime value overrides the declared type. Each typed case writes its parsed value
        /// and returns. When parsing fails the switch just breaks and the cell is left unchanged.
        /// </summary>
        public virtual void SetCellSelectionValue(DataType dataType, object value)
        {
            bool isDateTime = value is DateTime;
            if (isDateTime)
            {
                dataType = DataType.DateTime;
            }
            switch (dataType)
            {
                case DataType.Double:
                    double convertedValue;
                    // Both the conversion to text and the parse use the current culture, e.g. the
                    // int 3 becomes "3" and then 3.0.
                    if (double.TryParse(Convert.ToString(value), out convertedValue))
                    {
                        this.worksheet.Cells[this.cellSelection.CellRanges.ElementAtOrDefault(0).FromIndex.RowIndex, this.cellSelection.CellRanges.ElementAtOrDefault(0).FromIndex.ColumnIndex].SetValue(convertedValue);
                        return;
                    }
                    break;
                case DataType.DateTime:
                    // The initial value only satisfies definite assignment; it is replaced by the
                    // cast or by TryParse.
                    DateTime convertedDateValue = DateTime.MinValue;
                    if (isDateTime)
                    {
                        convertedDateValue = (DateTime)value;
                    }
                    // Values that are not DateTime are turned to text and parsed with the
                    // invariant culture, so a parse does not depend on the machine's regional
                    // settings.
                    if (isDateTime || DateTime.TryParse(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture), out convertedDateValue))
                    {
                        // In this case the cell gets the invariant-culture text of the original
                        // value instead of a date.
                        if (convertedDateValue.Year < 1900)
                        {
                            // a date with earlier date value would result in a wierd float number in pdf export
                            this.worksheet.Cells[this.cellSelection.CellRanges.ElementAtOrDefault(0).FromIndex.RowIndex, this.cellSelection.CellRanges.ElementAtOrDefault(0).FromIndex.ColumnIndex].SetValue(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
                            break;
                        }

                        this.worksheet.Cells[this.cellSelection.CellRanges.ElementAtOrDefault(0).FromIndex.RowIndex, this.cellSelection.CellRanges.ElementAtOrDefault(0).FromIndex.ColumnIndex].SetValue(convertedDateValue);
                        return;
                    }
                    break;
                case DataType.Boolean:
                    bool convertedBoolValue;
                    if (bool.TryParse(Convert.ToString(value), out convertedBoolValue))
                    {
                        this.worksheet.Cells[this.cellSelection.CellRanges.ElementAtOrDefault(0).FromIndex.RowIndex, this.cellSelection.CellRanges.ElementAtOrDefault(0).FromIndex.ColumnIndex].SetValue(convertedBoolValue);
                        return;
                    }
                    break;
                default:
                    // A null value writes nothing, so any earlier content of the cell stays.
                    if (this.cellSelection != null && value != null)
                    {
                        this.worksheet.Cells[this.cellSelection.CellRanges.ElementAtOrDefault(0).FromIndex.RowIndex, this.cellSelection.CellRanges.ElementAtOrDefault(0).FromIndex.ColumnIndex].SetValue(value.ToString());
                    }
                    break;
            }
        }

        public virtual void CreateFloatingImage(int rowIndex, int columnIndex, int offsetX, int offsetY, byte[] bytes,
            string extension, int width, int height, int rotationAngle)
        {
            // The image is anchored at the given cell and shifted by the offsets; the extension
            // tells the image source how to read the bytes.
            FloatingImage image = new FloatingImage(this.worksheet, new CellIndex(rowIndex, columnIndex), offsetX, offsetY );
            image.ImageSource = new Telerik.Documents.Media.ImageSource(bytes, extension);
            image.Width = width;
            image.Height = height;
            image.RotationAngle = rotationAngle;
            this.worksheet.Images.Add(image);
        }

        public virtual void SetCellSelectionFormat(string formatString)
        {
            // Unlike the value setters, the format applies to every cell of the selection.
            CellValueFormat cellValueFormat = new CellValueFormat(formatString);
            if (cellValueFormat != null)
            {
                this.cellSelection.SetFormat(cellValueFormat);
            }
        }

        public virtual void ClearCellSelectionValue()
        {
            // Clears values across the whole selection.
            this.cellSelection.ClearValue();
        }

        public virtual bool GetIsMerged(int rowIndex, int columnIndex)
        {
            CellIndex cellIndex = new CellIndex(rowIndex, columnIndex);
            // Checks merging in the current worksheet only.
            return this.worksheet.Cells.GetIsMerged(cellIndex);
        }

        public virtual ISpreadExportCellStyleInfo GetCellStyleInfo()
        {
            return this.cellStyleInfo;
        }

        public virtual void CreateCellStyleInfo()
        {
            // Needs CreateCellSelection first, since the style info wraps the current selection.
            this.cellStyleInfo = new CellStyleInfo(this.cellSelection, this.worksheet);
        }

        public virtual void CreateCellStyleInfo(Color backColor, Color foreColor, FontFamily fontFamily, double fontSize,
            bool isBold, bool isItalic, bool underline, ContentAlignment textAlignment, bool textWrap,
            BorderBoxStyle borderBoxStyle,
            Color borderColor, Color borderTopColor, Color borderBottomColor, Color borderRightColor,
            Color borderLeftColor, Orientation textOrientation = Orientation.Horizontal)
        {
            // Unlike the overload above, the style comes from the given colors, font, alignment
            // and borders; orientation defaults to horizontal.
            this.cellStyleInfo = new CellStyleInfo(this.cellSelection, backColor, foreColor, fontFamily, fontSize,
                isBold, isItalic, underline, textAlignment, textWrap,
            borderBoxStyle,
            borderColor, borderTopColor, borderBottomColor, borderRightColor, borderLeftColor, textOrientation);
        }

        /// <summary>
        /// An explicit interface member; the cast through the interface is needed to reach the
        /// overload that takes a level, which gets 0 here.
        /// </summary>
        IGridViewSpreadExportRowInfo ISpreadExportRenderer.CreateGridViewExportDataRowInfo(int currentIndent,
            List<IGridViewSpreadExportCellInfo> cells, bool exportAsHidden)
        {
            return ((ISpreadExportRenderer)this).CreateGridViewExportDataRowInfo(currentIndent, cells, exportAsHidden, 0);
        }

        IGridViewSpreadExportRowInfo ISpreadExportRenderer.CreateGridViewExportDataRowInfo(int currentIndent,
            List<IGridViewSpreadExportCellInfo> cells, bool exportAsHidden, int hierarchyLevel)
        {
            return new GridViewSpreadExportDataRowInfo(currentIndent, cells, exportAsHidden, hierarchyLevel);
        }

        /// <summary>
        /// Forwards to the overload with a level of 0, in the same way as the data-row version.
        /// </summary>
        IGridViewSpreadExportRowInfo ISpreadExportRenderer.CreateGridViewExportGroupRowInfo(int currentIndent,
            string content, int colSpan, bool exportAsHidden)
        {
            return ((ISpreadExportRenderer)this).CreateGridViewExportGroupRowInfo(currentIndent, content, colSpan, exportAsHidden, 0);
        }

        IGridViewSpreadExportRowInfo ISpreadExportRenderer.CreateGridViewExportGroupRowInfo(int currentIndent, string content,
            int colSpan, bool exportAsHidden, int hierarchyLevel)
        {
            return new GridViewExportGroupRowInfo(currentIndent, content, colSpan, exportAsHidden, hierarchyLevel);
        }

        /// <summary>
        /// Acts on the current worksheet, the one returned by GetWorksheet.
        /// </summary>
        public virtual void CreateFreezePanes(int rowsCount, int columnsCount)
        {
            // Freezes the given number of top rows and left columns.
            this.worksheet.ViewState.FreezePanes(rowsCount, columnsCount);
        }

        public virtual void GroupRows(int startRow, int endRow, int level)
        {
            // Gives rows startRow through endRow the outline level, which groups them for
            // collapsing.
            this.worksheet.Rows[startRow, endRow].SetOutlineLevel(level);
        }

        public virtual void AddHyperlink(string link)
        {
            if (!string.IsNullOrEmpty(link))
            {
                HyperlinkInfo hyperlinkInfo;
                // A link with an '@' anywhere in it is treated as an e-mail address and becomes a
                // mailto link.
                if (link.Contains("@"))
                {
                    hyperlinkInfo = HyperlinkInfo.CreateMailtoHyperlink(link);
                }
                else
                {
                    hyperlinkInfo = HyperlinkInfo.CreateHyperlink(link, null);
                }

                // The hyperlink is attached to the first range of the current selection.
                this.worksheet.Hyperlinks.Add(this.cellSelection.CellRanges.FirstOrDefault(), hyperlinkInfo);
            }

            // Runs even for an empty link, so the selection gets the Hyperlink style whenever the
            // workbook defines that style.
            CellStyle hyperlinkStyle = this.worksheet.Workbook.Styles["Hyperlink"];
            if (hyperlinkStyle != null)
            {
                this.cellSelection.SetStyleName("Hyperlink");
            }
        }

        public virtual void CallWorkbookCreated()
        {
            // Hands the current workbook to any WorkbookCreated handlers.
            this.OnWorkbookCreated(new WorkbookCreatedEventArgs(this.workbook));
        }

        public event WorkbookCreatedEventHandler WorkbookCreated;

        protected virtual void OnWorkbookCreated(WorkbookCreatedEventArgs e)
        {
            // With no subscribers the null-conditional call does nothing.
            this.WorkbookCreated?.Invoke(this, e);
        }
    }

    /// <summary>
    /// Holds fixed size limits; SetWorksheetRowHeight reads MaxRowHeight as points.
    /// </summary>
    public static class SpreadConstants
    {
        public static readonly double MaxRowHeight;

        public static readonly double MaxColumnWidth;

        /// <summary>
        /// Runs once, before the first use of either field.
        /// </summary>
        static SpreadConstants()
        {
            MaxRowHeight = 409;
            MaxColumnWidth = 255;
        }
    }

}
