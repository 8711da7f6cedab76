// Stand-in for the spreadsheet document model: workbook, worksheets, cells, their values and styles.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Media;
using Telerik.Documents.Spreadsheet.Model.Shapes;
using Telerik.Documents.Spreadsheet.PropertySystem;
using Telerik.Documents.Spreadsheet.Theming;

namespace Telerik.Documents.Spreadsheet.Model
{
    public class Workbook
    {
        public Workbook()
        {
            this.Worksheets = new WorksheetCollection(this);
            this.History = new WorkbookHistory();
            this.Styles = new CellStyleCollection();
            this.Theme = new DocumentTheme();
        }

        public WorksheetCollection Worksheets { get; private set; }

        public WorkbookHistory History { get; private set; }

        public CellStyleCollection Styles { get; private set; }

        public DocumentTheme Theme { get; private set; }
    }

    public class WorkbookHistory
    {
        /// <summary>
        /// Only a flag in this stub: nothing reads it and no undo history is kept, while in the
        /// library enabling history makes workbook changes recordable for undo and redo.
        /// </summary>
        public bool IsEnabled { get; set; }
    }

    public class WorksheetCollection : IEnumerable<Worksheet>
    {
        private readonly List<Worksheet> sheets = new List<Worksheet>();
        private readonly Workbook workbook;

        internal WorksheetCollection(Workbook workbook)
        {
            this.workbook = workbook;
        }

        public Worksheet this[int index]
        {
            get { return this.sheets[index]; }
        }

        /// <summary>
        /// Adds a sheet named SheetN with the first free N.
        /// </summary>
        public Worksheet Add()
        {
            int number = 1;
            while (this.IndexOf("Sheet" + number) >= 0)
            {
                number++;
            }
            Worksheet sheet = new Worksheet(this.workbook) { Name = "Sheet" + number };
            this.sheets.Add(sheet);
            return sheet;
        }

        public bool Remove(Worksheet sheet)
        {
            return this.sheets.Remove(sheet);
        }

        public int IndexOf(string name)
        {
            return this.sheets.FindIndex(sheet => sheet.Name == name);
        }

        public IEnumerator<Worksheet> GetEnumerator()
        {
            return this.sheets.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    public class Worksheet
    {
        internal Worksheet(Workbook workbook)
        {
            this.Workbook = workbook;
            this.Cells = new Cells(this);
            this.Rows = new RowCollection(this);
            this.Columns = new ColumnCollection(this);
            this.Clear();
        }

        public string Name { get; set; }

        public Workbook Workbook { get; private set; }

        public Cells Cells { get; private set; }

        public RowCollection Rows { get; private set; }

        public ColumnCollection Columns { get; private set; }

        public List<FloatingImage> Images { get; private set; }

        public HyperlinkCollection Hyperlinks { get; private set; }

        public WorksheetViewState ViewState { get; private set; }

        internal Dictionary<CellIndex, Dictionary<string, object>> CellValues { get; private set; }

        internal List<CellRange> MergedRanges { get; private set; }

        internal Dictionary<int, RowHeight> RowHeights { get; private set; }

        internal Dictionary<int, int> OutlineLevels { get; private set; }

        internal Dictionary<int, ColumnWidth> ColumnWidths { get; private set; }

        /// <summary>
        /// Replaces all of this sheet's content with a copy of the other's; the name stays.
        /// </summary>
        public void CopyFrom(Worksheet other)
        {
            this.Clear();
            foreach (var cell in other.CellValues)
            {
                this.CellValues[cell.Key] = new Dictionary<string, object>(cell.Value);
            }
            this.MergedRanges.AddRange(other.MergedRanges);
            this.RowHeights = new Dictionary<int, RowHeight>(other.RowHeights);
            this.OutlineLevels = new Dictionary<int, int>(other.OutlineLevels);
            this.ColumnWidths = new Dictionary<int, ColumnWidth>(other.ColumnWidths);
            this.Hyperlinks.AddRange(other.Hyperlinks);
            this.ViewState.FreezePanes(other.ViewState.FrozenRows, other.ViewState.FrozenColumns);
            foreach (FloatingImage image in other.Images)
            {
                this.Images.Add(new FloatingImage(this, image.CellIndex, image.OffsetX, image.OffsetY)
                {
                    ImageSource = image.ImageSource, Width = image.Width, Height = image.Height, RotationAngle = image.RotationAngle
                });
            }
        }

        /// <summary>
        /// The last row and column that hold a value, or -1 on an empty sheet.
        /// </summary>
        internal CellIndex GetUsedRangeEnd()
        {
            var used = this.CellValues.Where(cell => cell.Value.ContainsKey("Value")).Select(cell => cell.Key).ToList();
            return new CellIndex(used.Select(i => i.RowIndex).DefaultIfEmpty(-1).Max(), used.Select(i => i.ColumnIndex).DefaultIfEmpty(-1).Max());
        }

        private void Clear()
        {
            this.CellValues = new Dictionary<CellIndex, Dictionary<string, object>>();
            this.MergedRanges = new List<CellRange>();
            this.RowHeights = new Dictionary<int, RowHeight>();
            this.OutlineLevels = new Dictionary<int, int>();
            this.ColumnWidths = new Dictionary<int, ColumnWidth>();
            this.Images = new List<FloatingImage>();
            this.Hyperlinks = new HyperlinkCollection();
            this.ViewState = new WorksheetViewState();
        }
    }

    public class WorksheetViewState
    {
        internal int FrozenRows { get; private set; }

        internal int FrozenColumns { get; private set; }

        public void FreezePanes(int rowsCount, int columnsCount)
        {
            this.FrozenRows = rowsCount;
            this.FrozenColumns = columnsCount;
        }
    }

    public class HyperlinkCollection : List<KeyValuePair<CellRange, HyperlinkInfo>>
    {
        public void Add(CellRange range, HyperlinkInfo hyperlinkInfo)
        {
            this.Add(new KeyValuePair<CellRange, HyperlinkInfo>(range, hyperlinkInfo));
        }
    }

    public class HyperlinkInfo
    {
        public string Address { get; private set; }

        /// <summary>
        /// The screen tip argument is dropped here, so only the address is kept, unlike the
        /// library's HyperlinkInfo, which stores the screen tip alongside the address.
        /// </summary>
        public static HyperlinkInfo CreateHyperlink(string address, string screenTip)
        {
            return new HyperlinkInfo { Address = address };
        }

        public static HyperlinkInfo CreateMailtoHyperlink(string emailAddress)
        {
            return CreateHyperlink("mailto:" + emailAddress, null);
        }
    }

    public class Cells
    {
        private readonly Worksheet worksheet;

        internal Cells(Worksheet worksheet)
        {
            this.worksheet = worksheet;
        }

        public CellSelection this[int rowIndex, int columnIndex]
        {
            get { return this[rowIndex, columnIndex, rowIndex, columnIndex]; }
        }

        public CellSelection this[int fromRowIndex, int fromColumnIndex, int toRowIndex, int toColumnIndex]
        {
            get { return new CellSelection(this.worksheet, new CellRange(fromRowIndex, fromColumnIndex, toRowIndex, toColumnIndex)); }
        }

        public bool GetIsMerged(CellIndex index)
        {
            return this.worksheet.MergedRanges.Any(range => range.Contains(index));
        }
    }

    public class RowCollection
    {
        private readonly Worksheet worksheet;

        internal RowCollection(Worksheet worksheet)
        {
            this.worksheet = worksheet;
        }

        public RowSelection this[int index]
        {
            get { return this[index, index]; }
        }

        public RowSelection this[int fromIndex, int toIndex]
        {
            get { return new RowSelection(this.worksheet, fromIndex, toIndex); }
        }
    }

    public class RowSelection
    {
        private readonly Worksheet worksheet;
        private readonly int fromIndex;
        private readonly int toIndex;

        internal RowSelection(Worksheet worksheet, int fromIndex, int toIndex)
        {
            this.worksheet = worksheet;
            this.fromIndex = fromIndex;
            this.toIndex = toIndex;
        }

        public void SetHeight(RowHeight height)
        {
            for (int i = this.fromIndex; i <= this.toIndex; i++)
            {
                this.worksheet.RowHeights[i] = height;
            }
        }

        public RangePropertyValue<RowHeight> GetHeight()
        {
            RowHeight height;
            return new RangePropertyValue<RowHeight>(this.worksheet.RowHeights.TryGetValue(this.fromIndex, out height) ? height : RowHeight.Default);
        }

        public void SetOutlineLevel(int level)
        {
            for (int i = this.fromIndex; i <= this.toIndex; i++)
            {
                this.worksheet.OutlineLevels[i] = level;
            }
        }
    }

    public class ColumnCollection
    {
        private readonly Worksheet worksheet;

        internal ColumnCollection(Worksheet worksheet)
        {
            this.worksheet = worksheet;
        }

        public ColumnSelection this[int index]
        {
            get { return new ColumnSelection(this.worksheet, index); }
        }
    }

    public class ColumnSelection
    {
        private readonly Worksheet worksheet;
        private readonly int index;

        internal ColumnSelection(Worksheet worksheet, int index)
        {
            this.worksheet = worksheet;
            this.index = index;
        }

        public void SetWidth(ColumnWidth width)
        {
            this.worksheet.ColumnWidths[this.index] = width;
        }

        public RangePropertyValue<ColumnWidth> GetWidth()
        {
            ColumnWidth width;
            return new RangePropertyValue<ColumnWidth>(this.worksheet.ColumnWidths.TryGetValue(this.index, out width) ? width : ColumnWidth.Default);
        }
    }

    /// <summary>
    /// Heights are in device-independent pixels.
    /// </summary>
    public class RowHeight
    {
        internal static readonly RowHeight Default = new RowHeight(20, false);

        public RowHeight(double value, bool isCustom)
        {
            this.Value = value;
            this.IsCustom = isCustom;
        }

        public double Value { get; private set; }

        public bool IsCustom { get; private set; }
    }

    /// <summary>
    /// Widths are in device-independent pixels.
    /// </summary>
    public class ColumnWidth
    {
        internal static readonly ColumnWidth Default = new ColumnWidth(64, false);

        /// <summary>
        /// The isCustom argument is ignored and this stub has no IsCustom property, unlike the
        /// library's ColumnWidth, which keeps whether the width was set by hand as RowHeight does
        /// here.
        /// </summary>
        public ColumnWidth(double value, bool isCustom)
        {
            this.Value = value;
        }

        public double Value { get; private set; }
    }

    public static class SpreadsheetDefaultValues
    {
        /// <summary>
        /// 255 characters of 7 device-independent pixels.
        /// </summary>
        public const double MaxColumnWidth = 1785;
    }

    public struct CellIndex
    {
        public CellIndex(int rowIndex, int columnIndex)
            : this()
        {
            this.RowIndex = rowIndex;
            this.ColumnIndex = columnIndex;
        }

        public int RowIndex { get; private set; }

        public int ColumnIndex { get; private set; }
    }

    public class CellRange
    {
        public CellRange(int fromRowIndex, int fromColumnIndex, int toRowIndex, int toColumnIndex)
        {
            this.FromIndex = new CellIndex(fromRowIndex, fromColumnIndex);
            this.ToIndex = new CellIndex(toRowIndex, toColumnIndex);
        }

        public CellIndex FromIndex { get; private set; }

        public CellIndex ToIndex { get; private set; }

        internal bool Contains(CellIndex index)
        {
            return index.RowIndex >= this.FromIndex.RowIndex && index.RowIndex <= this.ToIndex.RowIndex
                && index.ColumnIndex >= this.FromIndex.ColumnIndex && index.ColumnIndex <= this.ToIndex.ColumnIndex;
        }
    }

    /// <summary>
    /// Holds a single value only; the library's RangePropertyValue also reports IsIndeterminate
    /// when the cells of a range differ, which this stub cannot express since its getters read just
    /// the first cell.
    /// </summary>
    public class RangePropertyValue<T>
    {
        internal RangePropertyValue(T value)
        {
            this.Value = value;
        }

        public T Value { get; private set; }
    }

    /// <summary>
    /// The cells of one range. Set calls write every cell; Get calls read the first cell, falling back to its style.
    /// </summary>
    public class CellSelection
    {
        private readonly CellRange range;

        internal CellSelection(Worksheet worksheet, CellRange range)
        {
            this.Worksheet = worksheet;
            this.range = range;
        }

        public Worksheet Worksheet { get; private set; }

        public IEnumerable<CellRange> CellRanges
        {
            get { return new[] { this.range }; }
        }

        public void Merge()
        {
            this.Worksheet.MergedRanges.RemoveAll(merged => this.range.Contains(merged.FromIndex));
            this.Worksheet.MergedRanges.Add(this.range);
        }

        /// <summary>
        /// Reads the text as a person's entry: a number, a boolean, or else text. A text-formatted cell keeps text.
        /// </summary>
        public void SetValue(string value)
        {
            double number;
            bool boolean;
            if (this.GetFormat().FormatString == "@")
            {
                this.SetValue(CellValueFactory.CreateTextCellValue(value));
            }
            else if (double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out number))
            {
                this.SetValue(number);
            }
            else if (bool.TryParse(value, out boolean))
            {
                this.SetValue(boolean);
            }
            else
            {
                this.SetValue(CellValueFactory.CreateTextCellValue(value));
            }
        }

        public void SetValue(double value)
        {
            this.SetValue(new CellValue(CellValueType.Number, value.ToString("R", CultureInfo.InvariantCulture), value));
        }

        /// <summary>
        /// Writes the date's number, with a date format where the cell has none.
        /// </summary>
        public void SetValue(DateTime value)
        {
            if (this.GetFormat().FormatString == CellValueFormat.General.FormatString)
            {
                this.SetFormat(new CellValueFormat(value.TimeOfDay == TimeSpan.Zero ? "m/d/yyyy" : "m/d/yyyy h:mm"));
            }
            this.SetValue(value.ToOADate());
        }

        public void SetValue(bool value)
        {
            this.SetValue(new CellValue(CellValueType.Boolean, value ? "TRUE" : "FALSE", value ? 1 : 0));
        }

        public void SetValue(ICellValue value)
        {
            this.Set("Value", value);
        }

        public RangePropertyValue<ICellValue> GetValue()
        {
            return this.Get<ICellValue>("Value", CellValue.Empty);
        }

        public void ClearValue()
        {
            this.Set("Value", null);
        }

        public void SetFormat(CellValueFormat format)
        {
            this.Set("Format", format);
        }

        public RangePropertyValue<PatternFill> GetFill() { return this.Get<PatternFill>("Fill"); }

        public void SetFill(PatternFill fill) { this.Set("Fill", fill); }

        public RangePropertyValue<ThemableColor> GetForeColor() { return this.Get<ThemableColor>("ForeColor"); }

        public void SetForeColor(ThemableColor color) { this.Set("ForeColor", color); }

        public RangePropertyValue<ThemableFontFamily> GetFontFamily() { return this.Get<ThemableFontFamily>("FontFamily"); }

        public void SetFontFamily(ThemableFontFamily fontFamily) { this.Set("FontFamily", fontFamily); }

        /// <summary>
        /// The size is in device-independent pixels.
        /// </summary>
        public RangePropertyValue<double> GetFontSize() { return this.Get<double>("FontSize"); }

        public void SetFontSize(double fontSize) { this.Set("FontSize", fontSize); }

        public RangePropertyValue<bool> GetIsBold() { return this.Get<bool>("IsBold"); }

        public void SetIsBold(bool value) { this.Set("IsBold", value); }

        public RangePropertyValue<bool> GetIsItalic() { return this.Get<bool>("IsItalic"); }

        public void SetIsItalic(bool value) { this.Set("IsItalic", value); }

        public RangePropertyValue<UnderlineType> GetUnderline() { return this.Get<UnderlineType>("Underline"); }

        public void SetUnderline(UnderlineType value) { this.Set("Underline", value); }

        public RangePropertyValue<RadHorizontalAlignment> GetHorizontalAlignment() { return this.Get<RadHorizontalAlignment>("HorizontalAlignment"); }

        public void SetHorizontalAlignment(RadHorizontalAlignment value) { this.Set("HorizontalAlignment", value); }

        public RangePropertyValue<RadVerticalAlignment> GetVerticalAlignment() { return this.Get<RadVerticalAlignment>("VerticalAlignment"); }

        public void SetVerticalAlignment(RadVerticalAlignment value) { this.Set("VerticalAlignment", value); }

        public RangePropertyValue<CellBorders> GetBorders() { return this.Get<CellBorders>("Borders"); }

        public void SetBorders(CellBorders value) { this.Set("Borders", value); }

        public RangePropertyValue<bool> GetIsWrapped() { return this.Get<bool>("IsWrapped"); }

        public void SetIsWrapped(bool value) { this.Set("IsWrapped", value); }

        public RangePropertyValue<int> GetTextRotation() { return this.Get<int>("TextRotation"); }

        public void SetTextRotation(int value) { this.Set("TextRotation", value); }

        public RangePropertyValue<string> GetStyleName() { return this.Get<string>("StyleName", "Normal"); }

        public void SetStyleName(string value) { this.Set("StyleName", value); }

        internal CellValueFormat GetFormat()
        {
            return this.Get<CellValueFormat>("Format").Value;
        }

        private void Set(string name, object value)
        {
            for (int row = this.range.FromIndex.RowIndex; row <= this.range.ToIndex.RowIndex; row++)
            {
                for (int column = this.range.FromIndex.ColumnIndex; column <= this.range.ToIndex.ColumnIndex; column++)
                {
                    Dictionary<string, object> cell;
                    CellIndex index = new CellIndex(row, column);
                    if (!this.Worksheet.CellValues.TryGetValue(index, out cell))
                    {
                        this.Worksheet.CellValues[index] = cell = new Dictionary<string, object>();
                    }
                    if (value == null)
                    {
                        cell.Remove(name);
                    }
                    else
                    {
                        cell[name] = value;
                    }
                }
            }
        }

        /// <summary>
        /// The first cell's value; without one, the value of the cell's style, or else the given default.
        /// </summary>
        private RangePropertyValue<T> Get<T>(string name, object defaultValue = null)
        {
            Dictionary<string, object> cell;
            object value;
            if (this.Worksheet.CellValues.TryGetValue(this.range.FromIndex, out cell) && cell.TryGetValue(name, out value))
            {
                return new RangePropertyValue<T>((T)value);
            }
            string styleName = cell != null && cell.TryGetValue("StyleName", out value) ? (string)value : "Normal";
            CellStyle style = this.Worksheet.Workbook.Styles[styleName] ?? this.Worksheet.Workbook.Styles["Normal"];
            return new RangePropertyValue<T>((T)(style.Properties.TryGetValue(name, out value) ? value : defaultValue));
        }
    }

    public interface ICellValue
    {
        string RawValue { get; }
    }

    internal enum CellValueType
    {
        Empty,
        Number,
        Boolean,
        Text
    }

    internal class CellValue : ICellValue
    {
        internal static readonly CellValue Empty = new CellValue(CellValueType.Empty, string.Empty, 0);

        internal CellValue(CellValueType valueType, string rawValue, double number)
        {
            this.ValueType = valueType;
            this.RawValue = rawValue;
            this.Number = number;
        }

        public string RawValue { get; private set; }

        internal CellValueType ValueType { get; private set; }

        internal double Number { get; private set; }
    }

    public static class CellValueFactory
    {
        public static ICellValue CreateTextCellValue(string text)
        {
            return new CellValue(CellValueType.Text, text, 0);
        }
    }

    public class CellValueFormat
    {
        internal static readonly CellValueFormat General = new CellValueFormat("General");

        public CellValueFormat(string formatString)
        {
            this.FormatString = formatString;
        }

        public string FormatString { get; private set; }

        /// <summary>
        /// Whether the format shows a number as a date or time.
        /// </summary>
        internal bool IsDateFormat
        {
            get
            {
                string format = System.Text.RegularExpressions.Regex.Replace(this.FormatString, "\"[^\"]*\"|\\[[^\\]]*\\]", string.Empty).ToLowerInvariant();
                return format.IndexOfAny(new[] { 'd', 'm', 'y', 'h', 's' }) >= 0 && format != "general";
            }
        }
    }

    public enum PatternType
    {
        None,
        Solid
    }

    public class PatternFill
    {
        /// <summary>
        /// The pattern colour argument is dropped and there is no PatternColor property, unlike the
        /// library's PatternFill, which keeps both the pattern and the background colour.
        /// </summary>
        public PatternFill(PatternType patternType, ThemableColor patternColor, ThemableColor backgroundColor)
        {
            this.PatternType = patternType;
            this.BackgroundColor = backgroundColor;
        }

        public PatternType PatternType { get; private set; }

        public ThemableColor BackgroundColor { get; private set; }
    }

    /// <summary>
    /// A colour of its own, or a named colour of the workbook's theme.
    /// </summary>
    public class ThemableColor
    {
        private readonly string themeColor;

        public ThemableColor(Color color)
        {
            this.LocalValue = color;
        }

        internal ThemableColor(string themeColor)
        {
            this.themeColor = themeColor;
        }

        public bool IsFromTheme
        {
            get { return this.themeColor != null; }
        }

        public Color LocalValue { get; private set; }

        public static ThemableColor FromArgb(byte a, byte r, byte g, byte b)
        {
            return new ThemableColor(Color.FromArgb(a, r, g, b));
        }

        public Color GetActualValue(DocumentTheme theme)
        {
            return this.IsFromTheme ? theme.Colors[this.themeColor] : this.LocalValue;
        }
    }

    /// <summary>
    /// A font of its own, or one of the workbook theme's fonts.
    /// </summary>
    public class ThemableFontFamily
    {
        private readonly string themeFont;

        public ThemableFontFamily(string familyName)
        {
            this.LocalValue = new FontFamily(familyName);
        }

        internal ThemableFontFamily(string themeFont, bool isFromTheme)
        {
            this.themeFont = themeFont;
        }

        public bool IsFromTheme
        {
            get { return this.themeFont != null; }
        }

        public FontFamily LocalValue { get; private set; }

        public FontFamily GetActualValue(DocumentTheme theme)
        {
            return this.IsFromTheme ? new FontFamily(theme.Fonts[this.themeFont]) : this.LocalValue;
        }
    }

    public enum UnderlineType
    {
        None,
        Single
    }

    public enum RadHorizontalAlignment
    {
        General,
        Left,
        Center,
        Right
    }

    public enum RadVerticalAlignment
    {
        Top,
        Center,
        Bottom
    }

    public enum CellBorderStyle
    {
        None,
        Thin
    }

    public class CellBorder
    {
        public CellBorder(CellBorderStyle style, ThemableColor color)
        {
            this.Style = style;
            this.Color = color;
        }

        public CellBorderStyle Style { get; private set; }

        public ThemableColor Color { get; private set; }
    }

    public class CellBorders
    {
        public CellBorder Top { get; set; }

        public CellBorder Bottom { get; set; }

        public CellBorder Left { get; set; }

        public CellBorder Right { get; set; }
    }
}

namespace Telerik.Documents.Spreadsheet.Model.Shapes
{
    public class FloatingImage
    {
        /// <summary>
        /// The worksheet argument is ignored, so the image keeps no link to its sheet, unlike the
        /// library's FloatingImage, which exposes the Worksheet it belongs to.
        /// </summary>
        public FloatingImage(Worksheet worksheet, CellIndex cellIndex, double offsetX, double offsetY)
        {
            this.CellIndex = cellIndex;
            this.OffsetX = offsetX;
            this.OffsetY = offsetY;
        }

        public CellIndex CellIndex { get; private set; }

        public double OffsetX { get; private set; }

        public double OffsetY { get; private set; }

        public Telerik.Documents.Media.ImageSource ImageSource { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public double RotationAngle { get; set; }
    }
}

namespace Telerik.Documents.Media
{
    public class ImageSource
    {
        public ImageSource(byte[] data, string extension)
        {
            this.Data = data;
            this.Extension = extension;
        }

        public byte[] Data { get; private set; }

        public string Extension { get; private set; }
    }
}

namespace Telerik.Documents.Spreadsheet.PropertySystem
{
    using Telerik.Documents.Spreadsheet.Model;

    /// <summary>
    /// A named style: the values a cell has where it holds none of its own.
    /// </summary>
    public class CellStyle
    {
        internal CellStyle(Dictionary<string, object> properties)
        {
            this.Properties = properties;
        }

        public ThemableColor ForeColor
        {
            get { return (ThemableColor)this.Properties["ForeColor"]; }
        }

        public ThemableFontFamily FontFamily
        {
            get { return (ThemableFontFamily)this.Properties["FontFamily"]; }
        }

        internal Dictionary<string, object> Properties { get; private set; }
    }

    /// <summary>
    /// Holds the "Normal" style and the "Hyperlink" style, which underlines in the theme's hyperlink colour.
    /// </summary>
    public class CellStyleCollection
    {
        private readonly Dictionary<string, CellStyle> styles = new Dictionary<string, CellStyle>();

        internal CellStyleCollection()
        {
            var normal = new Dictionary<string, object>
            {
                { "Format", CellValueFormat.General },
                { "Fill", new PatternFill(PatternType.None, new ThemableColor("Text1"), new ThemableColor("Background1")) },
                { "ForeColor", new ThemableColor("Text1") },
                { "FontFamily", new ThemableFontFamily("Minor", true) },
                { "FontSize", Telerik.Documents.Spreadsheet.Utilities.UnitHelper.PointToDip(11) },
                { "IsBold", false },
                { "IsItalic", false },
                { "Underline", UnderlineType.None },
                { "HorizontalAlignment", RadHorizontalAlignment.General },
                { "VerticalAlignment", RadVerticalAlignment.Bottom },
                { "Borders", new CellBorders() },
                { "IsWrapped", false },
                { "TextRotation", 0 }
            };
            var hyperlink = new Dictionary<string, object>(normal);
            hyperlink["ForeColor"] = new ThemableColor("Hyperlink");
            hyperlink["Underline"] = UnderlineType.Single;
            this.styles["Normal"] = new CellStyle(normal);
            this.styles["Hyperlink"] = new CellStyle(hyperlink);
        }

        public CellStyle this[string name]
        {
            get
            {
                CellStyle style;
                return name != null && this.styles.TryGetValue(name, out style) ? style : null;
            }
        }
    }
}

namespace Telerik.Documents.Spreadsheet.Theming
{
    public class DocumentTheme
    {
        /// <summary>
        /// Only three colours and a minor font are defined, so looking up any other theme colour or
        /// font name here throws KeyNotFoundException, whereas a theme in the library carries a
        /// full colour scheme and both major and minor fonts.
        /// </summary>
        internal DocumentTheme()
        {
            this.Colors = new Dictionary<string, Color>
            {
                { "Text1", Color.FromArgb(255, 0, 0, 0) },
                { "Background1", Color.FromArgb(255, 255, 255, 255) },
                { "Hyperlink", Color.FromArgb(255, 0x05, 0x63, 0xC1) }
            };
            this.Fonts = new Dictionary<string, string> { { "Minor", "Calibri" } };
        }

        internal Dictionary<string, Color> Colors { get; private set; }

        internal Dictionary<string, string> Fonts { get; private set; }
    }
}

namespace Telerik.Documents.Spreadsheet.Utilities
{
    /// <summary>
    /// 72 points or 96 device-independent pixels make an inch.
    /// </summary>
    public static class UnitHelper
    {
        public static double PointToDip(double points)
        {
            return points * 96 / 72;
        }

        public static double DipToPoint(double dips)
        {
            return dips * 72 / 96;
        }
    }
}
