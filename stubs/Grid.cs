// Stand-in for the grid control's export contracts and helpers that the renderers implement and call.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls.UI.Export;

namespace Telerik.WinControls.Export
{
    public enum SpreadExportFormat
    {
        Xlsx,
        Pdf,
        Csv,
        Txt,
        Xls
    }

    public enum DataType
    {
        Number,
        Double,
        DateTime,
        Boolean,
        Text
    }

    public enum BorderBoxStyle
    {
        SingleBorder,
        FourBorders,
        OuterInnerBorders
    }

    /// <summary>
    /// One exported grid cell, supplied by the grid.
    /// </summary>
    public interface IGridViewSpreadExportCellInfo
    {
        object Value { get; }

        string ExportFormat { get; }

        DisplayFormatType ExportFormatType { get; }
    }

    public interface IGridViewSpreadExportRowInfo
    {
        int IndentCells { get; set; }

        bool ExportAsHidden { get; set; }

        int HierarchyLevel { get; set; }

        void AddToWorksheet(object sheet, int rowIndex);
    }

    public interface ISpreadExportCellStyleInfo
    {
        Color BackColor { get; set; }

        Color ForeColor { get; set; }

        FontFamily FontFamily { get; set; }

        double FontSize { get; set; }

        bool IsBold { get; set; }

        bool IsItalic { get; set; }

        bool Underline { get; set; }

        ContentAlignment TextAlignment { get; set; }

        object Borders { get; set; }

        bool TextWrap { get; set; }

        Orientation TextOrientation { get; set; }
    }

    public interface ISpreadStreamExportCellStyleInfo
    {
        Color BackColor { get; set; }

        Color ForeColor { get; set; }

        FontFamily FontFamily { get; set; }

        double FontSize { get; set; }

        bool IsBold { get; set; }

        bool IsItalic { get; set; }

        bool Underline { get; set; }

        ContentAlignment TextAlignment { get; set; }

        bool TextWrap { get; set; }

        object TopBorder { get; set; }

        object BottomBorder { get; set; }

        object RightBorder { get; set; }

        object LeftBorder { get; set; }

        object DiagonalUpBorder { get; set; }

        object DiagonalDownBorder { get; set; }

        string NumberFormat { get; set; }
    }

    public interface ISpreadExportRenderer
    {
        void RegisterFormatProvider(SpreadExportFormat exportFormat);

        void GetFormatProvider(SpreadExportFormat exportFormat);

        void ImportWorkbook(Stream stream);

        void Export(Stream stream);

        object GetFileExtension(SpreadExportFormat exportFormat);

        void CreateWorkbook();

        object GetWorksheet();

        void AddWorksheet(string sheetName);

        bool ReplaceWorksheet(string sheetName);

        void SetWorksheetRowHeight(int rowIndex, int rowHeight, bool isCustom);

        double GetWorksheetRowHeight(int rowIndex);

        int GetWorksheetColumnWidth(int columnIndex);

        void SetWorksheetColumnWidth(int columnIndex, double value, bool isCustom);

        object GetCellSelection();

        void CreateCellSelection(int rowIndex, int columnIndex);

        void CreateCellSelection(int fromRowIndex, int fromColumnIndex, int toRowIndex, int toColumnIndex);

        void MergeCellSelection();

        object GetCellSelectionValue();

        void SetCellSelectionValue(string text);

        void SetCellSelectionValue(DataType dataType, object value);

        void CreateFloatingImage(int rowIndex, int columnIndex, int offsetX, int offsetY, byte[] bytes, string extension, int width, int height, int rotationAngle);

        void SetCellSelectionFormat(string formatString);

        void ClearCellSelectionValue();

        bool GetIsMerged(int rowIndex, int columnIndex);

        ISpreadExportCellStyleInfo GetCellStyleInfo();

        void CreateCellStyleInfo();

        void CreateCellStyleInfo(Color backColor, Color foreColor, FontFamily fontFamily, double fontSize, bool isBold, bool isItalic, bool underline,
            ContentAlignment textAlignment, bool textWrap, BorderBoxStyle borderBoxStyle, Color borderColor, Color borderTopColor,
            Color borderBottomColor, Color borderRightColor, Color borderLeftColor, Orientation textOrientation = Orientation.Horizontal);

        IGridViewSpreadExportRowInfo CreateGridViewExportDataRowInfo(int currentIndent, List<IGridViewSpreadExportCellInfo> cells, bool exportAsHidden);

        IGridViewSpreadExportRowInfo CreateGridViewExportDataRowInfo(int currentIndent, List<IGridViewSpreadExportCellInfo> cells, bool exportAsHidden, int hierarchyLevel);

        IGridViewSpreadExportRowInfo CreateGridViewExportGroupRowInfo(int currentIndent, string content, int colSpan, bool exportAsHidden);

        IGridViewSpreadExportRowInfo CreateGridViewExportGroupRowInfo(int currentIndent, string content, int colSpan, bool exportAsHidden, int hierarchyLevel);

        void CreateFreezePanes(int rowsCount, int columnsCount);

        void GroupRows(int startRow, int endRow, int level);

        void AddHyperlink(string link);

        void CallWorkbookCreated();
    }

    public interface IPdfEditor
    {
        double OffsetX { get; }

        double OffsetY { get; }

        void DrawLine(PointF startPoint, PointF endPoint);

        void SetStrokeColor(Color color);

        void SetFillColor(Color color);

        void DrawRectangle(PointF topLeft, PointF bottomRight);

        void SetLinearGradient(int numberOfColors, PointF startPoint, PointF endPoint, Color color, Color color2, Color color3, Color color4);

        void PushClipping(double x, double y, double width, double height);

        void PopClipping();

        void CreateMatrixPosition();

        void CreateMatrixPosition(double x, double y);

        void TranslatePosition(double x, double y);

        void SaveProperties();

        void SavePosition();

        void RestoreProperties();

        void RestorePosition();

        void SetTextFontSize(double value);

        bool TrySetFont(string fontName, FontStyle fontStyle);
    }

    public interface IPdfExportRenderer
    {
        int CurrentMatrixRow { get; set; }

        int CurrentMatrixColumn { get; set; }

        void CreateDocumentPageMatrixEditor(SizeF pageSize, ref IPdfEditor pdfEditor);

        IPdfEditor GetCurrentPageEditor();

        IPdfEditor GetDownPageEditor();

        IPdfEditor GetRightPageEditor();

        void AddMatrixPagesLeftRight();

        void AddMatrixPagesUpDown();

        bool IsMatrixCurrentPageLastOnRow();

        int GetCurrentPageNumber();

        void CreateBlock();

        void ApplyEditorGraphicAndTextPropertiesToBlock();

        void SetBlockLeftIndent(double indent);

        void InsertBlockText(string text);

        void InsertBlockLineBreak();

        void InsertBlockImage(Stream stream, double width, double height);

        SizeF MeasureBlock();

        SizeF MeasureBlock(SizeF size);

        void DrawBlock();

        void DrawBlock(SizeF size);

        void CallCurrentRowPageExported();

        void ExportDocument(Stream stream, string author, string title, string description);
    }
}

namespace Telerik.WinControls.UI.Export
{
    /// <summary>
    /// How the grid formats a column: 0 and 1 are text, 2 to 5 and 12 numbers, the rest dates and times.
    /// </summary>
    public enum DisplayFormatType
    {
        None = 0,
        Text = 1,
        Currency = 2,
        Fixed = 3,
        Standard = 4,
        Percent = 5,
        GeneralDate = 6,
        LongDate = 7,
        ShortDate = 8,
        LongTime = 9,
        ShortTime = 10,
        FullDateTime = 11,
        Scientific = 12,
        MediumDate = 13,
        MediumTime = 14,
        SortableDateTime = 15
    }
}

namespace Telerik.WinControls
{
    public enum GradientStyles
    {
        Solid,
        Linear,
        Radial
    }

    public enum ValueSource
    {
        Unknown,
        DefaultValue,
        Local
    }

    public class RadProperty
    {
    }

    /// <summary>
    /// A visual element whose BackColor and ForeColor get a Local value once they are set.
    /// </summary>
    public class RadElement
    {
        private readonly Dictionary<string, RadProperty> properties = new Dictionary<string, RadProperty>();
        private readonly Dictionary<RadProperty, object> localValues = new Dictionary<RadProperty, object>();

        public RadElement()
        {
            foreach (string name in new[] { "BackColor", "ForeColor" })
            {
                this.properties[name] = new RadProperty();
            }
        }

        public Color BackColor
        {
            get { return this.GetColor("BackColor"); }
            set { this.localValues[this.properties["BackColor"]] = value; }
        }

        public Color ForeColor
        {
            get { return this.GetColor("ForeColor"); }
            set { this.localValues[this.properties["ForeColor"]] = value; }
        }

        /// <summary>
        /// Only BackColor and ForeColor are registered in this stub, so any other name gives null,
        /// whereas the library's element finds every property registered for its type.
        /// </summary>
        public RadProperty GetRegisteredRadProperty(string name)
        {
            RadProperty property;
            return this.properties.TryGetValue(name, out property) ? property : null;
        }

        public ValueSource GetValueSource(RadProperty property)
        {
            return property != null && this.localValues.ContainsKey(property) ? ValueSource.Local : ValueSource.DefaultValue;
        }

        private Color GetColor(string name)
        {
            object value;
            return this.localValues.TryGetValue(this.properties[name], out value) ? (Color)value : Color.Empty;
        }
    }

    public static class TelerikHelper
    {
        /// <summary>
        /// The mean of the colours' A, R, G and B; Color.Empty when there is none.
        /// </summary>
        public static Color ColorMixer(params Color[] colors)
        {
            if (colors.Length == 0)
            {
                return Color.Empty;
            }
            return Color.FromArgb((int)colors.Average(c => c.A), (int)colors.Average(c => c.R), (int)colors.Average(c => c.G), (int)colors.Average(c => c.B));
        }

        /// <summary>
        /// Mixes the first numberOfColors colours.
        /// </summary>
        public static Color ColorMixer(GradientStyles gradientStyle, int numberOfColors, float gradientPercent, float gradientPercent2, params Color[] colors)
        {
            return ColorMixer(colors.Take(numberOfColors).ToArray());
        }
    }

    public static class ImageHelper
    {
        /// <summary>
        /// The decoded image, or null for bytes that are no image.
        /// </summary>
        public static Image GetImageFromBytes(byte[] bytes)
        {
            try
            {
                return Image.FromStream(new MemoryStream(bytes));
            }
            catch (ArgumentException)
            {
                return null;
            }
        }
    }
}
