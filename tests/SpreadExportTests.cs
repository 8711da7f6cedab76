/*
 * Tests the spreadsheet export renderer across file formats, cell values, styles, sheet layout and
 * grid-row export. NewRenderer registers and selects a format provider, creates a workbook and
 * adds a named sheet. Write selects one cell and sets its value, because value and style calls act
 * on the current cell selection. Export writes the workbook to a byte array. Read reopens xlsx or
 * xls bytes with NPOI so values, styles and layout can be checked, while CSV and TXT output is
 * compared as text and PDF output is read with PdfPig.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using BorderStyle = NPOI.SS.UserModel.BorderStyle;
using FontFamily = System.Drawing.FontFamily;
using HorizontalAlignment = NPOI.SS.UserModel.HorizontalAlignment;
using Orientation = System.Windows.Forms.Orientation;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Telerik.Documents.Spreadsheet.Model;
using Telerik.WinControls.Export;
using Telerik.WinControls.UI.Export;
using UglyToad.PdfPig;
using Xunit;

namespace TelerikExport.Tests
{
    public class SpreadExportTests
    {
        [Fact]
        public void ExportsWorkbookInEachFormat()
        {
            // Maps each export format to the file extension the renderer is expected to report for
            // it.
            var expected = new Dictionary<SpreadExportFormat, string>
            {
                { SpreadExportFormat.Xlsx, ".xlsx" }, { SpreadExportFormat.Xls, ".xls" }, { SpreadExportFormat.Csv, ".csv" },
                { SpreadExportFormat.Txt, ".txt" }, { SpreadExportFormat.Pdf, ".pdf" }
            };
            foreach (var format in expected)
            {
                ISpreadExportRenderer renderer = NewRenderer(format.Key);
                Assert.Equal(format.Value, renderer.GetFileExtension(format.Key));
                Write(renderer, 0, 0, "Name");
                // The value holds a comma so the CSV branch can check that such a field gets
                // quoted.
                Write(renderer, 0, 1, "Qty, each");
                Write(renderer, 1, 0, "Pen");
                Write(renderer, 1, 1, "3");
                byte[] file = Export(renderer);
                // Only the CSV and TXT branches use the UTF-8 text; the binary formats are read
                // from the raw bytes.
                string text = Encoding.UTF8.GetString(file);
                switch (format.Key)
                {
                    case SpreadExportFormat.Csv:
                        // CSV uses commas and CRLF line ends and quotes the comma-bearing field,
                        // while TXT separates cells with tabs and does not quote.
                        Assert.Equal("Name,\"Qty, each\"\r\nPen,3\r\n", text);
                        break;
                    case SpreadExportFormat.Txt:
                        Assert.Equal("Name\tQty, each\r\nPen\t3\r\n", text);
                        break;
                    case SpreadExportFormat.Pdf:
                        using (PdfDocument pdf = PdfDocument.Open(file))
                        {
                            Assert.Contains("Pen", pdf.GetPage(1).Text);
                        }
                        break;
                    default:
                        // This branch covers Xlsx and Xls. The "3" written as a string is expected
                        // to come back as a numeric cell.
                        ISheet sheet = Read(file).GetSheet("Data");
                        Assert.Equal("Pen", sheet.GetRow(1).GetCell(0).StringCellValue);
                        Assert.Equal(3, sheet.GetRow(1).GetCell(1).NumericCellValue);
                        break;
                }
            }
        }

        [Fact]
        public void ExportsIntoExistingFile()
        {
            foreach (SpreadExportFormat format in new[] { SpreadExportFormat.Xlsx, SpreadExportFormat.Xls })
            {
                // The source workbook holds a "Keep" sheet and a "Data" sheet with values at (0,0)
                // and (3,3), to be imported below.
                ISpreadExportRenderer source = NewRenderer(format, "Keep");
                Write(source, 0, 0, "kept");
                source.AddWorksheet("Data");
                Write(source, 0, 0, "old");
                Write(source, 3, 3, "old");
                ISpreadExportRenderer renderer = new SpreadExportRenderer();
                // A provider for the format is selected before ImportWorkbook so the bytes can be
                // parsed.
                renderer.GetFormatProvider(format);
                renderer.ImportWorkbook(new MemoryStream(Export(source)));
                // Replacing an existing sheet returns true and leaves an empty sheet in its place,
                // so the old D4 value is gone.
                Assert.True(renderer.ReplaceWorksheet("Data"));
                renderer.CreateCellSelection(3, 3);
                Assert.Equal(string.Empty, renderer.GetCellSelectionValue());
                Write(renderer, 0, 0, "new");
                // For a missing name, ReplaceWorksheet returns false and "Extra" is expected to be
                // added as a new sheet at the end.
                Assert.False(renderer.ReplaceWorksheet("Extra"));
                // Each further "Data" gets the next numeric suffix, giving Data_2 and then Data_3.
                renderer.AddWorksheet("Data");
                renderer.AddWorksheet("Data");
                IWorkbook book = Read(Export(renderer));
                Assert.Equal(new[] { "Keep", "Data", "Extra", "Data_2", "Data_3" }, Enumerable.Range(0, book.NumberOfSheets).Select(i => book.GetSheetName(i)));
                Assert.Equal("kept", book.GetSheet("Keep").GetRow(0).GetCell(0).StringCellValue);
                Assert.Equal("new", book.GetSheet("Data").GetRow(0).GetCell(0).StringCellValue);
                Assert.Null(book.GetSheet("Data").GetRow(3));
            }
        }

        [Fact]
        public void WritesTypedCellValues()
        {
            ISpreadExportRenderer renderer = NewRenderer(SpreadExportFormat.Xlsx);
            renderer.CreateCellSelection(0, 0);
            renderer.SetCellSelectionValue(DataType.Double, "2.5");
            // A string that does not parse as a double leaves the earlier 2.5 in place.
            renderer.SetCellSelectionValue(DataType.Double, "two");
            Assert.Equal("2.5", renderer.GetCellSelectionValue());
            renderer.CreateCellSelection(0, 1);
            // A DateTime value is expected to be stored as a date-formatted number.
            renderer.SetCellSelectionValue(DataType.DateTime, new DateTime(2024, 5, 6));
            renderer.CreateCellSelection(0, 2);
            // This date string is expected to stay a plain string cell rather than become a date.
            renderer.SetCellSelectionValue(DataType.DateTime, "1850-01-02");
            renderer.CreateCellSelection(0, 3);
            renderer.SetCellSelectionValue(DataType.Boolean, "true");
            renderer.CreateCellSelection(0, 4);
            // Even with the Text data type, the integer 42 comes back as a numeric cell.
            renderer.SetCellSelectionValue(DataType.Text, 42);
            renderer.CreateCellSelection(0, 5);
            // The number format is set before the value and is kept on the cell's style.
            renderer.SetCellSelectionFormat("0.00");
            renderer.SetCellSelectionValue("7");
            // The selection spans row 1, columns 0 to 2, and merging it gives the region A2:C2;
            // row 2 lies outside it.
            renderer.CreateCellSelection(1, 0, 1, 2);
            renderer.MergeCellSelection();
            renderer.SetCellSelectionValue("merged");
            Assert.True(renderer.GetIsMerged(1, 2));
            Assert.False(renderer.GetIsMerged(2, 2));
            renderer.CreateCellSelection(2, 0);
            renderer.SetCellSelectionValue("gone");
            // Clearing removes the value but leaves the cell in place, so the export holds a blank
            // cell.
            renderer.ClearCellSelectionValue();
            IRow row = Read(Export(renderer)).GetSheetAt(0).GetRow(0);
            Assert.Equal(2.5, row.GetCell(0).NumericCellValue);
            Assert.Equal(new DateTime(2024, 5, 6), row.GetCell(1).DateCellValue);
            Assert.True(DateUtil.IsCellDateFormatted(row.GetCell(1)));
            Assert.Equal("1850-01-02", row.GetCell(2).StringCellValue);
            Assert.True(row.GetCell(3).BooleanCellValue);
            Assert.Equal(42, row.GetCell(4).NumericCellValue);
            Assert.Equal("0.00", row.GetCell(5).CellStyle.GetDataFormatString());
            Assert.Equal("A2:C2", row.Sheet.GetMergedRegion(0).FormatAsString());
            Assert.Equal(CellType.Blank, row.Sheet.GetRow(2).GetCell(0).CellType);
        }

        [Fact]
        public void StylesCells()
        {
            ISpreadExportRenderer renderer = NewRenderer(SpreadExportFormat.Xlsx);
            renderer.CreateCellSelection(0, 0);
            // With no arguments, the style info wraps the selected cell's current look: black
            // text, 11 points and centred alignment.
            renderer.CreateCellStyleInfo();
            ISpreadExportCellStyleInfo untouched = renderer.GetCellStyleInfo();
            Assert.Equal(Color.FromArgb(255, 0, 0, 0), untouched.ForeColor);
            Assert.Equal(11, untouched.FontSize, 6);
            Assert.Equal(ContentAlignment.MiddleCenter, untouched.TextAlignment);
            // The arguments set back colour, fore colour, font family, size, bold, italic,
            // underline, alignment, wrap, border box style, five border colours and text
            // orientation.
            renderer.CreateCellStyleInfo(Color.Yellow, Color.Red, new FontFamily("DejaVu Serif"), 14, true, true, true, ContentAlignment.TopRight, true,
                BorderBoxStyle.FourBorders, Color.Black, Color.Blue, Color.Green, Color.Gray, Color.Orange, Orientation.Vertical);
            ISpreadExportCellStyleInfo style = renderer.GetCellStyleInfo();
            Assert.Equal(Color.Yellow.ToArgb(), style.BackColor.ToArgb());
            Assert.Equal(Color.Red.ToArgb(), style.ForeColor.ToArgb());
            Assert.Equal("DejaVu Serif", style.FontFamily.Name);
            Assert.Equal(14, style.FontSize, 6);
            Assert.True(style.IsBold && style.IsItalic && style.Underline && style.TextWrap);
            Assert.Equal(ContentAlignment.TopRight, style.TextAlignment);
            Assert.Equal(Orientation.Vertical, style.TextOrientation);
            // FourBorders is expected to give thin borders, checked here through the top border.
            Assert.Equal(CellBorderStyle.Thin, ((RangePropertyValue<CellBorders>)style.Borders).Value.Top.Style);
            renderer.CreateCellSelection(1, 0);
            // Once a hyperlink is added, the fore colour is expected to be the link blue (0x05,
            // 0x63, 0xC1) even though Red was passed.
            renderer.AddHyperlink("https://example.com");
            renderer.CreateCellStyleInfo(Color.White, Color.Red, FontFamily.GenericSansSerif, 10, false, false, false, ContentAlignment.MiddleLeft, false,
                BorderBoxStyle.SingleBorder, Color.Black, Color.Black, Color.Black, Color.Black, Color.Black);
            Assert.Equal(Color.FromArgb(255, 0x05, 0x63, 0xC1), renderer.GetCellStyleInfo().ForeColor);
            ICellStyle exported = Read(Export(renderer)).GetSheetAt(0).GetRow(0).GetCell(0).CellStyle;
            // The cell checked in the export is A1, the styled cell from the first selection.
            Assert.Equal(new byte[] { 255, 255, 0 }, ((XSSFColor)exported.FillForegroundColorColor).RGB);
            IFont font = ((XSSFCellStyle)exported).GetFont();
            Assert.True(font.IsBold && font.IsItalic);
            Assert.Equal(14, font.FontHeightInPoints);
            Assert.Equal(new byte[] { 255, 0, 0 }, ((XSSFFont)font).GetXSSFColor().RGB);
            Assert.Equal(BorderStyle.Thin, exported.BorderLeft);
            Assert.Equal(HorizontalAlignment.Right, exported.Alignment);
            // Vertical orientation is expected to come out as a rotation of 180.
            Assert.Equal(180, exported.Rotation);
        }

        [Fact]
        public void LaysOutSheet()
        {
            ISpreadExportRenderer renderer = NewRenderer(SpreadExportFormat.Xlsx);
            // A row height of 1000 is capped at 545, which comes out as 545 * 0.75 = 408.75
            // points.
            renderer.SetWorksheetRowHeight(0, 1000, true);
            Assert.Equal(545, renderer.GetWorksheetRowHeight(0));
            // A height of 40 is within range and comes out as 30 points.
            renderer.SetWorksheetRowHeight(1, 40, true);
            Assert.Equal(40, renderer.GetWorksheetRowHeight(1));
            // A column width of 5000 is capped at 1785, which comes out as NPOI's maximum of 255
            // characters, 255 * 256.
            renderer.SetWorksheetColumnWidth(0, 5000, true);
            Assert.Equal(1785, renderer.GetWorksheetColumnWidth(0));
            renderer.SetWorksheetColumnWidth(1, 140, true);
            Assert.Equal(140, renderer.GetWorksheetColumnWidth(1));
            // Freezing 1 row and 2 columns is expected to show up as a vertical split at 2 and a
            // horizontal split at 1.
            renderer.CreateFreezePanes(1, 2);
            // Rows 2 to 4 get outline level 1, and row 3 is checked as a sample.
            renderer.GroupRows(2, 4, 1);
            renderer.CreateCellSelection(0, 0);
            renderer.AddHyperlink("https://example.com");
            renderer.CreateCellSelection(0, 1);
            // An e-mail address is expected to gain a "mailto:" prefix in the stored link.
            renderer.AddHyperlink("someone@example.com");
            // The picture is anchored at row 3, column 2, and its x offset of 4 is stored as 4 *
            // 9525 EMUs.
            renderer.CreateFloatingImage(3, 2, 4, 4, Png(), "png", 30, 20, 0);
            XSSFSheet sheet = (XSSFSheet)Read(Export(renderer)).GetSheetAt(0);
            Assert.Equal(408.75, sheet.GetRow(0).HeightInPoints);
            Assert.Equal(30, sheet.GetRow(1).HeightInPoints);
            Assert.Equal(255 * 256, sheet.GetColumnWidth(0));
            Assert.Equal(new[] { 2, 1 }, new[] { sheet.PaneInformation.VerticalSplitPosition, sheet.PaneInformation.HorizontalSplitPosition }.Select(i => (int)i));
            Assert.Equal(1, sheet.GetRow(3).OutlineLevel);
            Assert.Equal("https://example.com", sheet.GetRow(0).GetCell(0).Hyperlink.Address);
            Assert.Equal("mailto:someone@example.com", sheet.GetRow(0).GetCell(1).Hyperlink.Address);
            var picture = (XSSFPicture)((XSSFDrawing)sheet.CreateDrawingPatriarch()).GetShapes().Single();
            Assert.Equal(new[] { 3, 2, 4 * 9525 }, new[] { picture.ClientAnchor.Row1, picture.ClientAnchor.Col1, picture.ClientAnchor.Dx1 });
        }

        [Fact]
        public void WritesGridRows()
        {
            ISpreadExportRenderer renderer = NewRenderer(SpreadExportFormat.Xlsx);
            var cells = new List<IGridViewSpreadExportCellInfo>
            {
                new CellInfo("12", DisplayFormatType.Text, null),
                new CellInfo("12.5", DisplayFormatType.Fixed, "0.00"),
                new CellInfo(new DateTime(2024, 5, 6), DisplayFormatType.ShortDate, null),
                new CellInfo(Png(), DisplayFormatType.None, null),
                new CellInfo("12", DisplayFormatType.Scientific + 10, "0"),
                new CellInfo("n/a", DisplayFormatType.Currency, null),
                new CellInfo(new byte[] { 1, 2, 3 }, DisplayFormatType.Text, null)
            };
            // The data row starts at column 2, so column 1 has no cell. Each cell info lands one
            // column further along, from column 2 to column 8.
            renderer.CreateGridViewExportDataRowInfo(2, cells, false).AddToWorksheet(renderer.GetWorksheet(), 0);
            // The true argument is expected to hide this row, which shows up as zero height.
            renderer.CreateGridViewExportDataRowInfo(0, cells.Take(1).ToList(), true, 1).AddToWorksheet(renderer.GetWorksheet(), 1);
            // The group row text starts at column 1, and the merged region runs from column 1
            // through column 4, giving B3:E3; the "123" text stays a string.
            renderer.CreateGridViewExportGroupRowInfo(1, "123", 3, false).AddToWorksheet(renderer.GetWorksheet(), 2);
            XSSFSheet sheet = (XSSFSheet)Read(Export(renderer)).GetSheetAt(0);
            IRow row = sheet.GetRow(0);
            Assert.Null(row.GetCell(1));
            // A Text format keeps "12" as a string, while the Fixed format at column 3 turns
            // "12.5" into a number with its "0.00" format.
            Assert.Equal("12", row.GetCell(2).StringCellValue);
            Assert.Equal(12.5, row.GetCell(3).NumericCellValue);
            Assert.Equal("0.00", row.GetCell(3).CellStyle.GetDataFormatString());
            Assert.Equal(new DateTime(2024, 5, 6), row.GetCell(4).DateCellValue);
            // The image bytes create a picture anchored at column 5 instead of a cell value.
            Assert.Null(row.GetCell(5));
            // A format type outside the defined values still converts "12" to a number.
            Assert.Equal(12, row.GetCell(6).NumericCellValue);
            // "n/a" with a Currency format leaves no cell, and a byte array under Text is written
            // as its type name.
            Assert.Null(row.GetCell(7));
            Assert.Equal("System.Byte[]", row.GetCell(8).StringCellValue);
            var picture = (XSSFPicture)((XSSFDrawing)sheet.CreateDrawingPatriarch()).GetShapes().Single();
            Assert.Equal(5, picture.ClientAnchor.Col1);
            Assert.True(sheet.GetRow(1).ZeroHeight);
            Assert.Equal("B3:E3", sheet.GetMergedRegion(0).FormatAsString());
            Assert.Equal("123", sheet.GetRow(2).GetCell(1).StringCellValue);
        }

        [Fact]
        public void HandsWorkbookToWorkbookCreatedHandlers()
        {
            SpreadExportRenderer renderer = (SpreadExportRenderer)NewRenderer(SpreadExportFormat.Csv);
            // CallWorkbookCreated raises WorkbookCreated with the current workbook, so the
            // handler's write to A1 is the only content in the CSV.
            renderer.WorkbookCreated += (sender, e) => e.Workbook.Worksheets[0].Cells[0, 0].SetValue("from handler");
            renderer.CallWorkbookCreated();
            Assert.Equal("from handler\r\n", Encoding.UTF8.GetString(Export(renderer)));
        }

        [Fact]
        public void NamesSheetsWithFirstFreeSuffix()
        {
            ISpreadExportRenderer renderer = new SpreadExportRenderer();
            renderer.CreateWorkbook();
            var names = new List<string>();
            // Names already free are kept. A repeated "Data" is expected to become Data_6, one
            // past the existing Data_5. An empty name becomes Sheet2, and "Data_x" stays as given
            // because its suffix is not a number.
            foreach (string name in new[] { "Sheet1", "Data", "Data_5", "Data", "", "Data_x" })
            {
                renderer.AddWorksheet(name);
                names.Add(((Worksheet)renderer.GetWorksheet()).Name);
            }
            Assert.Equal(new[] { "Sheet1", "Data", "Data_5", "Data_6", "Sheet2", "Data_x" }, names);
        }

        [Fact]
        public void FreezesTheSheetBeingWritten()
        {
            ISpreadExportRenderer source = NewRenderer(SpreadExportFormat.Xlsx, "First");
            ISpreadExportRenderer renderer = new SpreadExportRenderer();
            renderer.GetFormatProvider(SpreadExportFormat.Xlsx);
            renderer.ImportWorkbook(new MemoryStream(Export(source)));
            renderer.AddWorksheet("Second");
            // The freeze applies to the sheet added last, so the imported "First" sheet stays
            // without panes.
            renderer.CreateFreezePanes(2, 0);
            IWorkbook book = Read(Export(renderer));
            Assert.Null(book.GetSheet("First").PaneInformation);
            Assert.Equal(2, book.GetSheet("Second").PaneInformation.HorizontalSplitPosition);
        }

        [Fact]
        public void AddsHyperlinkStyleEvenWithoutLink()
        {
            ISpreadExportRenderer renderer = NewRenderer(SpreadExportFormat.Xlsx);
            renderer.CreateCellSelection(0, 0);
            renderer.SetCellSelectionValue("plain");
            // An empty address still gives the cell the hyperlink look, an underline, but no
            // hyperlink is written to the file.
            renderer.AddHyperlink(string.Empty);
            renderer.CreateCellStyleInfo();
            Assert.True(renderer.GetCellStyleInfo().Underline);
            Assert.Null(Read(Export(renderer)).GetSheetAt(0).GetRow(0).GetCell(0).Hyperlink);
        }

        /// <summary>
        /// Internal so that the PDF tests can reuse these helpers. A provider is registered and
        /// selected before the workbook exists, and the new sheet becomes the current one.
        /// </summary>
        internal static ISpreadExportRenderer NewRenderer(SpreadExportFormat format, string sheetName = "Data")
        {
            ISpreadExportRenderer renderer = new SpreadExportRenderer();
            renderer.RegisterFormatProvider(format);
            renderer.GetFormatProvider(format);
            renderer.CreateWorkbook();
            renderer.AddWorksheet(sheetName);
            return renderer;
        }

        /// <summary>
        /// Encodes a blank 6x4 bitmap as PNG bytes for image tests.
        /// </summary>
        internal static byte[] Png()
        {
            using (Bitmap bitmap = new Bitmap(6, 4))
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        private static void Write(ISpreadExportRenderer renderer, int row, int column, string value)
        {
            renderer.CreateCellSelection(row, column);
            renderer.SetCellSelectionValue(value);
        }

        private static byte[] Export(ISpreadExportRenderer renderer)
        {
            // The stream is left open; ToArray copies the written bytes.
            MemoryStream stream = new MemoryStream();
            renderer.Export(stream);
            return stream.ToArray();
        }

        private static IWorkbook Read(byte[] file)
        {
            // WorkbookFactory chooses the xls or xlsx reader from the bytes themselves.
            return WorkbookFactory.Create(new MemoryStream(file));
        }

        /// <summary>
        /// A minimal read-only implementation of the grid cell info, fixing value, format type and
        /// format string at construction.
        /// </summary>
        private class CellInfo : IGridViewSpreadExportCellInfo
        {
            public CellInfo(object value, DisplayFormatType exportFormatType, string exportFormat)
            {
                this.Value = value;
                this.ExportFormatType = exportFormatType;
                this.ExportFormat = exportFormat;
            }

            public object Value { get; private set; }

            public string ExportFormat { get; private set; }

            public DisplayFormatType ExportFormatType { get; private set; }
        }
    }
}
