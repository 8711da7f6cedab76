// Stand-in for the spreadsheet format providers: .xlsx and .xls through NPOI, .csv and .txt as text, and a plain .pdf renderer.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;
using Telerik.Documents.Spreadsheet.Model;
using Telerik.Documents.Spreadsheet.Model.Shapes;
using Telerik.Documents.Spreadsheet.Utilities;
using CellValue = Telerik.Documents.Spreadsheet.Model.CellValue;
using WpfColor = System.Windows.Media.Color;

namespace Telerik.Documents.Spreadsheet.FormatProviders
{
    public interface IWorkbookFormatProvider
    {
        string Name { get; }

        IEnumerable<string> SupportedExtensions { get; }

        /// <summary>
        /// Every provider here ignores the timeout argument, whereas Telerik's providers abandon an
        /// import or export that runs past it.
        /// </summary>
        Workbook Import(Stream input, TimeSpan? timeout);

        void Export(Workbook workbook, Stream output, TimeSpan? timeout);
    }

    /// <summary>
    /// A provider's name is its class name.
    /// </summary>
    public abstract class WorkbookFormatProviderBase : IWorkbookFormatProvider
    {
        public string Name
        {
            get { return this.GetType().Name; }
        }

        public abstract IEnumerable<string> SupportedExtensions { get; }

        public abstract Workbook Import(Stream input, TimeSpan? timeout);

        public abstract void Export(Workbook workbook, Stream output, TimeSpan? timeout);

        /// <summary>
        /// The cell's value as a person reads it; a number with a date format reads as a date.
        /// </summary>
        internal static string GetDisplayText(CellSelection cell)
        {
            CellValue value = (CellValue)cell.GetValue().Value;
            if (value.ValueType == CellValueType.Number && cell.GetFormat().IsDateFormat)
            {
                DateTime date = DateTime.FromOADate(value.Number);
                return date.ToString(date.TimeOfDay == TimeSpan.Zero ? "M/d/yyyy" : "M/d/yyyy H:mm", CultureInfo.InvariantCulture);
            }
            return value.RawValue;
        }
    }

    /// <summary>
    /// Registering a provider under a name it already has replaces it.
    /// </summary>
    public static class WorkbookFormatProvidersManager
    {
        private static readonly Dictionary<string, IWorkbookFormatProvider> Providers = new Dictionary<string, IWorkbookFormatProvider>();

        public static void RegisterFormatProvider(IWorkbookFormatProvider provider)
        {
            Providers[provider.Name] = provider;
        }

        public static IWorkbookFormatProvider GetProviderByName(string providerName)
        {
            IWorkbookFormatProvider provider;
            return Providers.TryGetValue(providerName, out provider) ? provider : null;
        }
    }

    /// <summary>
    /// Writes and reads workbooks through NPOI's common interfaces, for .xlsx and .xls alike.
    /// </summary>
    public abstract class NpoiWorkbookFormatProviderBase : WorkbookFormatProviderBase
    {
        public override Workbook Import(Stream input, TimeSpan? timeout)
        {
            IWorkbook book = WorkbookFactory.Create(input);
            Workbook workbook = new Workbook();
            for (int i = 0; i < book.NumberOfSheets; i++)
            {
                ISheet sheet = book.GetSheetAt(i);
                Worksheet worksheet = workbook.Worksheets.Add();
                worksheet.Name = sheet.SheetName;
                foreach (IRow row in sheet)
                {
                    foreach (ICell cell in row)
                    {
                        CellSelection selection = worksheet.Cells[cell.RowIndex, cell.ColumnIndex];
                        // Of a cell's style, only the number format is read here; Telerik's
                        // providers also import fonts, fills, borders, merged ranges, row and
                        // column sizes and images.
                        string format = cell.CellStyle.GetDataFormatString();
                        if (!string.IsNullOrEmpty(format) && format != "General")
                        {
                            selection.SetFormat(new CellValueFormat(format));
                        }
                        // A formula cell keeps only its cached result here, whereas Telerik's
                        // XlsxFormatProvider imports the formula itself.
                        CellType type = cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType;
                        if (type == CellType.Numeric)
                        {
                            selection.SetValue(cell.NumericCellValue);
                        }
                        else if (type == CellType.Boolean)
                        {
                            selection.SetValue(cell.BooleanCellValue);
                        }
                        else if (type == CellType.String)
                        {
                            selection.SetValue(CellValueFactory.CreateTextCellValue(cell.StringCellValue));
                        }
                    }
                }
            }
            return workbook;
        }

        public override void Export(Workbook workbook, Stream output, TimeSpan? timeout)
        {
            IWorkbook book = this.CreateNpoiWorkbook();
            Dictionary<string, ICellStyle> styles = new Dictionary<string, ICellStyle>();
            ICreationHelper helper = book.GetCreationHelper();
            foreach (Worksheet worksheet in workbook.Worksheets)
            {
                ISheet sheet = book.CreateSheet(worksheet.Name);
                foreach (CellIndex index in worksheet.CellValues.Keys)
                {
                    CellSelection selection = worksheet.Cells[index.RowIndex, index.ColumnIndex];
                    ICell cell = GetCell(sheet, index);
                    CellValue value = (CellValue)selection.GetValue().Value;
                    // Only number, boolean and text values are written, so a formula leaves an
                    // empty cell here, whereas Telerik's providers write the formula.
                    if (value.ValueType == CellValueType.Number)
                    {
                        cell.SetCellValue(value.Number);
                    }
                    else if (value.ValueType == CellValueType.Boolean)
                    {
                        cell.SetCellValue(value.Number != 0);
                    }
                    else if (value.ValueType == CellValueType.Text)
                    {
                        cell.SetCellValue(value.RawValue);
                    }
                    cell.CellStyle = GetStyle(book, styles, selection);
                }
                foreach (CellRange range in worksheet.MergedRanges.Where(r => !r.FromIndex.Equals(r.ToIndex)))
                {
                    sheet.AddMergedRegion(new CellRangeAddress(range.FromIndex.RowIndex, range.ToIndex.RowIndex, range.FromIndex.ColumnIndex, range.ToIndex.ColumnIndex));
                }
                foreach (KeyValuePair<int, RowHeight> height in worksheet.RowHeights.Where(h => h.Value.IsCustom))
                {
                    IRow row = sheet.GetRow(height.Key) ?? sheet.CreateRow(height.Key);
                    row.ZeroHeight = height.Value.Value == 0;
                    row.HeightInPoints = (float)UnitHelper.DipToPoint(height.Value.Value);
                }
                foreach (KeyValuePair<int, ColumnWidth> width in worksheet.ColumnWidths)
                {
                    sheet.SetColumnWidth(width.Key, (int)Math.Min(255 * 256, width.Value.Value / 7 * 256));
                }
                foreach (KeyValuePair<int, int> level in worksheet.OutlineLevels)
                {
                    for (int i = 0; i < level.Value; i++)
                    {
                        sheet.GroupRow(level.Key, level.Key);
                    }
                }
                if (worksheet.ViewState.FrozenRows > 0 || worksheet.ViewState.FrozenColumns > 0)
                {
                    sheet.CreateFreezePane(worksheet.ViewState.FrozenColumns, worksheet.ViewState.FrozenRows);
                }
                foreach (KeyValuePair<CellRange, HyperlinkInfo> link in worksheet.Hyperlinks)
                {
                    IHyperlink hyperlink = helper.CreateHyperlink(link.Value.Address.StartsWith("mailto:") ? HyperlinkType.Email : HyperlinkType.Url);
                    hyperlink.Address = link.Value.Address;
                    GetCell(sheet, link.Key.FromIndex).Hyperlink = hyperlink;
                }
                foreach (FloatingImage image in worksheet.Images)
                {
                    AddImage(book, sheet, worksheet, image);
                }
            }
            book.Write(output, true);
        }

        internal abstract IWorkbook CreateNpoiWorkbook();

        private static ICell GetCell(ISheet sheet, CellIndex index)
        {
            IRow row = sheet.GetRow(index.RowIndex) ?? sheet.CreateRow(index.RowIndex);
            return row.GetCell(index.ColumnIndex) ?? row.CreateCell(index.ColumnIndex);
        }

        /// <summary>
        /// Anchors the image at its cell and offset (EMU in .xlsx, parts of the cell in .xls) and scales it to its size.
        /// </summary>
        private static void AddImage(IWorkbook book, ISheet sheet, Worksheet worksheet, FloatingImage image)
        {
            string extension = image.ImageSource.Extension.TrimStart('.').ToLowerInvariant();
            int pictureIndex = book.AddPicture(image.ImageSource.Data, extension == "jpg" || extension == "jpeg" ? PictureType.JPEG : PictureType.PNG);
            IClientAnchor anchor = book.GetCreationHelper().CreateClientAnchor();
            bool isXlsx = book is XSSFWorkbook;
            anchor.Col1 = image.CellIndex.ColumnIndex;
            anchor.Row1 = image.CellIndex.RowIndex;
            anchor.Dx1 = (int)(image.OffsetX * (isXlsx ? 9525 : 1024 / worksheet.Columns[anchor.Col1].GetWidth().Value.Value));
            anchor.Dy1 = (int)(image.OffsetY * (isXlsx ? 9525 : 256 / worksheet.Rows[anchor.Row1].GetHeight().Value.Value));
            IPicture picture = sheet.CreateDrawingPatriarch().CreatePicture(anchor, pictureIndex);
            var size = picture.GetImageDimension();
            picture.Resize(image.Width / size.Width, image.Height / size.Height);
        }

        private static ICellStyle GetStyle(IWorkbook book, Dictionary<string, ICellStyle> styles, CellSelection cell)
        {
            var theme = cell.Worksheet.Workbook.Theme;
            PatternFill fill = cell.GetFill().Value;
            WpfColor back = fill.BackgroundColor.GetActualValue(theme);
            WpfColor fore = cell.GetForeColor().Value.GetActualValue(theme);
            string fontName = cell.GetFontFamily().Value.GetActualValue(theme).Source;
            CellBorders borders = cell.GetBorders().Value;
            CellBorder[] sides = { borders.Top, borders.Bottom, borders.Left, borders.Right };
            object[] values =
            {
                cell.GetFormat().FormatString, fill.PatternType, Argb(back), Argb(fore), fontName, cell.GetFontSize().Value, cell.GetIsBold().Value,
                cell.GetIsItalic().Value, cell.GetUnderline().Value, cell.GetHorizontalAlignment().Value, cell.GetVerticalAlignment().Value,
                cell.GetIsWrapped().Value, cell.GetTextRotation().Value,
                string.Join(",", sides.Select(side => side == null ? "-" : side.Style + Argb(side.Color.GetActualValue(theme))))
            };
            string key = string.Join("|", values);
            ICellStyle style;
            if (styles.TryGetValue(key, out style))
            {
                return style;
            }
            styles[key] = style = book.CreateCellStyle();
            IFont font = book.CreateFont();
            font.FontName = fontName;
            font.FontHeightInPoints = UnitHelper.DipToPoint(cell.GetFontSize().Value);
            font.IsBold = cell.GetIsBold().Value;
            font.IsItalic = cell.GetIsItalic().Value;
            font.Underline = cell.GetUnderline().Value == UnderlineType.Single ? FontUnderlineType.Single : FontUnderlineType.None;
            SetColor(book, fore, i => font.Color = i, c => ((XSSFFont)font).SetColor(c));
            style.SetFont(font);
            style.DataFormat = book.CreateDataFormat().GetFormat(cell.GetFormat().FormatString);
            if (fill.PatternType == PatternType.Solid)
            {
                style.FillPattern = FillPattern.SolidForeground;
                SetColor(book, back, i => style.FillForegroundColor = i, c => ((XSSFCellStyle)style).SetFillForegroundColor(c));
            }
            style.Alignment = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), cell.GetHorizontalAlignment().Value.ToString());
            style.VerticalAlignment = (VerticalAlignment)Enum.Parse(typeof(VerticalAlignment), cell.GetVerticalAlignment().Value.ToString());
            style.WrapText = cell.GetIsWrapped().Value;
            style.Rotation = (short)cell.GetTextRotation().Value;
            BorderStyle[] borderStyles = sides.Select(side => side == null ? BorderStyle.None : (BorderStyle)Enum.Parse(typeof(BorderStyle), side.Style.ToString())).ToArray();
            style.BorderTop = borderStyles[0];
            style.BorderBottom = borderStyles[1];
            style.BorderLeft = borderStyles[2];
            style.BorderRight = borderStyles[3];
            Action<short>[] setIndexed = { i => style.TopBorderColor = i, i => style.BottomBorderColor = i, i => style.LeftBorderColor = i, i => style.RightBorderColor = i };
            Action<XSSFColor>[] setRgb =
            {
                c => ((XSSFCellStyle)style).SetTopBorderColor(c), c => ((XSSFCellStyle)style).SetBottomBorderColor(c),
                c => ((XSSFCellStyle)style).SetLeftBorderColor(c), c => ((XSSFCellStyle)style).SetRightBorderColor(c)
            };
            for (int side = 0; side < sides.Length; side++)
            {
                if (sides[side] != null)
                {
                    SetColor(book, sides[side].Color.GetActualValue(theme), setIndexed[side], setRgb[side]);
                }
            }
            return style;
        }

        private static string Argb(WpfColor color)
        {
            return string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// .xlsx takes the colour itself; .xls takes the nearest colour of its palette.
        /// </summary>
        private static void SetColor(IWorkbook book, WpfColor color, Action<short> setIndexed, Action<XSSFColor> setRgb)
        {
            HSSFWorkbook xls = book as HSSFWorkbook;
            if (xls != null)
            {
                setIndexed(xls.GetCustomPalette().FindSimilarColor(color.R, color.G, color.B).Indexed);
            }
            else
            {
                setRgb(new XSSFColor(new[] { color.R, color.G, color.B }));
            }
        }
    }

    /// <summary>
    /// Writes the first worksheet's used range as text, a line a row, and reads such text into one sheet.
    /// </summary>
    public abstract class TextBasedWorkbookFormatProviderBase : WorkbookFormatProviderBase
    {
        internal abstract char Separator { get; }

        public override Workbook Import(Stream input, TimeSpan? timeout)
        {
            Workbook workbook = new Workbook();
            Worksheet worksheet = workbook.Worksheets.Add();
            string text = new StreamReader(input).ReadToEnd();
            StringBuilder field = new StringBuilder();
            int row = 0, column = 0;
            bool quoted = false;
            for (int i = 0; i <= text.Length; i++)
            {
                char ch = i < text.Length ? text[i] : '\n';
                if (quoted && ch == '"' && i + 1 < text.Length && text[i + 1] == '"')
                {
                    field.Append(ch);
                    i++;
                }
                else if (ch == '"')
                {
                    quoted = !quoted;
                }
                else if (!quoted && (ch == this.Separator || ch == '\n'))
                {
                    if (field.Length > 0)
                    {
                        worksheet.Cells[row, column].SetValue(field.ToString());
                    }
                    field.Clear();
                    row += ch == '\n' ? 1 : 0;
                    column = ch == '\n' ? 0 : column + 1;
                }
                else if (quoted || ch != '\r')
                {
                    field.Append(ch);
                }
            }
            return workbook;
        }

        public override void Export(Workbook workbook, Stream output, TimeSpan? timeout)
        {
            // Only the first worksheet is written here, whereas Telerik's CSV and TXT providers
            // write the workbook's active worksheet.
            Worksheet worksheet = workbook.Worksheets.First();
            CellIndex end = worksheet.GetUsedRangeEnd();
            StreamWriter writer = new StreamWriter(output, new UTF8Encoding(false));
            for (int row = 0; row <= end.RowIndex; row++)
            {
                IEnumerable<string> fields = Enumerable.Range(0, end.ColumnIndex + 1).Select(column => this.Quote(GetDisplayText(worksheet.Cells[row, column])));
                writer.Write(string.Join(this.Separator.ToString(), fields) + "\r\n");
            }
            writer.Flush();
        }

        internal virtual string Quote(string field)
        {
            return field;
        }
    }
}

namespace Telerik.Documents.Spreadsheet.FormatProviders.OpenXml.Xlsx
{
    public class XlsxFormatProvider : NpoiWorkbookFormatProviderBase
    {
        public override IEnumerable<string> SupportedExtensions
        {
            get { return new[] { ".xlsx" }; }
        }

        internal override IWorkbook CreateNpoiWorkbook()
        {
            return new XSSFWorkbook();
        }
    }
}

namespace Telerik.Documents.Spreadsheet.FormatProviders.Xls
{
    public class XlsFormatProvider : NpoiWorkbookFormatProviderBase
    {
        public override IEnumerable<string> SupportedExtensions
        {
            get { return new[] { ".xls" }; }
        }

        internal override IWorkbook CreateNpoiWorkbook()
        {
            return new HSSFWorkbook();
        }
    }
}

namespace Telerik.Documents.Spreadsheet.FormatProviders.TextBased.Csv
{
    /// <summary>
    /// Only HasHeaderRow is here and no code reads it; Telerik's CsvSettings also has Delimiter and
    /// Quote, which its CSV provider uses.
    /// </summary>
    public class CsvSettings
    {
        public bool HasHeaderRow { get; set; }
    }

    /// <summary>
    /// Separates fields with commas and quotes a field that holds a comma, a quote or a line break.
    /// </summary>
    public class CsvFormatProvider : TextBasedWorkbookFormatProviderBase
    {
        public CsvFormatProvider()
        {
            this.Settings = new CsvSettings();
        }

        public CsvSettings Settings { get; private set; }

        public override IEnumerable<string> SupportedExtensions
        {
            get { return new[] { ".csv" }; }
        }

        internal override char Separator
        {
            get { return ','; }
        }

        internal override string Quote(string field)
        {
            return field.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0 ? "\"" + field.Replace("\"", "\"\"") + "\"" : field;
        }
    }
}

namespace Telerik.Documents.Spreadsheet.FormatProviders.TextBased.Txt
{
    public class TxtFormatProvider : TextBasedWorkbookFormatProviderBase
    {
        public override IEnumerable<string> SupportedExtensions
        {
            get { return new[] { ".txt" }; }
        }

        internal override char Separator
        {
            get { return '\t'; }
        }
    }
}

namespace Telerik.Documents.Spreadsheet.FormatProviders.Pdf
{
    using System.Windows;
    using Telerik.Documents.Fixed.Model;
    using Telerik.Documents.Fixed.Model.Data;
    using Telerik.Documents.Fixed.Model.Editing;

    /// <summary>
    /// A plain stand-in for the spreadsheet renderer: each worksheet's cell text, row by row in its columns, on A4 pages.
    /// </summary>
    public class PdfFormatProvider : WorkbookFormatProviderBase
    {
        private const double Margin = 48;
        private const double LineHeight = 20;

        public override IEnumerable<string> SupportedExtensions
        {
            get { return new[] { ".pdf" }; }
        }

        public override Workbook Import(Stream input, TimeSpan? timeout)
        {
            throw new NotSupportedException("Import is not supported.");
        }

        /// <summary>
        /// Only cell text is drawn here, with no fills, borders, fonts, merged cells or images,
        /// whereas Telerik's spreadsheet PDF export lays the sheet out with its formatting.
        /// </summary>
        public override void Export(Workbook workbook, Stream output, TimeSpan? timeout)
        {
            RadFixedDocument document = new RadFixedDocument(false);
            foreach (Worksheet worksheet in workbook.Worksheets)
            {
                CellIndex end = worksheet.GetUsedRangeEnd();
                FixedContentEditor editor = null;
                double y = 0;
                for (int row = 0; row <= end.RowIndex || editor == null; row++)
                {
                    if (editor == null || y + LineHeight > document.Pages.Last().Size.Height - Margin)
                    {
                        RadFixedPage page = new RadFixedPage();
                        document.Pages.Add(page);
                        editor = new FixedContentEditor(page, false);
                        y = Margin;
                    }
                    double x = Margin;
                    for (int column = 0; column <= end.ColumnIndex; column++)
                    {
                        double width = worksheet.Columns[column].GetWidth().Value.Value;
                        string text = GetDisplayText(worksheet.Cells[row, column]);
                        if (text.Length > 0)
                        {
                            editor.Position = new MatrixPosition();
                            editor.Position.Translate(x, y);
                            Block block = new Block();
                            block.InsertText(text);
                            editor.DrawBlock(block, new Size(width, LineHeight));
                        }
                        x += width;
                    }
                    y += LineHeight;
                }
            }
            new Telerik.Documents.Fixed.FormatProviders.Pdf.PdfFormatProvider().Export(document, output, null);
        }
    }
}
