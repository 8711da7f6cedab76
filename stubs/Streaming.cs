// Stand-in for the streaming spreadsheet export's cell-format types and workbook exporter.
using System.Collections.Generic;
using System.Windows.Media;

namespace Telerik.Documents.SpreadsheetStreaming
{
    /// <summary>
    /// Only None and Thin exist in this stub; the library's SpreadBorderStyle also has styles such
    /// as Medium, Thick, Dashed and Double.
    /// </summary>
    public enum SpreadBorderStyle
    {
        None,
        Thin
    }

    public enum SpreadUnderlineType
    {
        None,
        Single
    }

    public enum SpreadVerticalAlignment
    {
        Top,
        Center,
        Bottom
    }

    public enum SpreadHorizontalAlignment
    {
        General,
        Left,
        Center,
        Right
    }

    public enum SpreadPatternType
    {
        None,
        Solid
    }

    public class SpreadThemableColor
    {
        public SpreadThemableColor(Color color)
        {
            this.LocalValue = color;
        }

        public Color LocalValue { get; private set; }

        public static SpreadThemableColor FromRgb(byte r, byte g, byte b)
        {
            return new SpreadThemableColor(Color.FromArgb(255, r, g, b));
        }
    }

    public class SpreadThemableFontFamily
    {
        public SpreadThemableFontFamily(string familyName)
        {
            this.LocalValue = familyName;
        }

        public string LocalValue { get; private set; }
    }

    public class SpreadPatternFill
    {
        public SpreadPatternFill(SpreadPatternType patternType, SpreadThemableColor backgroundColor)
        {
            this.PatternType = patternType;
            this.BackgroundColor = backgroundColor;
        }

        public SpreadPatternType PatternType { get; private set; }

        public SpreadThemableColor BackgroundColor { get; private set; }

        public static SpreadPatternFill CreateSolidFill(SpreadThemableColor color)
        {
            return new SpreadPatternFill(SpreadPatternType.Solid, color);
        }
    }

    public class SpreadBorder
    {
        public SpreadBorder(SpreadBorderStyle style, SpreadThemableColor color)
        {
            this.Style = style;
            this.Color = color;
        }

        public SpreadBorderStyle Style { get; private set; }

        public SpreadThemableColor Color { get; private set; }
    }

    /// <summary>
    /// A cell's format; a value never set is null.
    /// </summary>
    public class SpreadCellFormat
    {
        public SpreadPatternFill Fill { get; set; }

        public SpreadThemableColor ForeColor { get; set; }

        public SpreadThemableFontFamily FontFamily { get; set; }

        public double? FontSize { get; set; }

        public bool? IsBold { get; set; }

        public bool? IsItalic { get; set; }

        public SpreadUnderlineType? Underline { get; set; }

        public SpreadVerticalAlignment? VerticalAlignment { get; set; }

        public SpreadHorizontalAlignment? HorizontalAlignment { get; set; }

        public bool? WrapText { get; set; }

        public int? Indent { get; set; }

        public string NumberFormat { get; set; }

        public SpreadBorder TopBorder { get; set; }

        public SpreadBorder BottomBorder { get; set; }

        public SpreadBorder LeftBorder { get; set; }

        public SpreadBorder RightBorder { get; set; }

        public SpreadBorder DiagonalUpBorder { get; set; }

        public SpreadBorder DiagonalDownBorder { get; set; }
    }

    /// <summary>
    /// A named style, holding the same values as a cell's format.
    /// </summary>
    public class SpreadCellStyle : SpreadCellFormat
    {
        public SpreadCellStyle(string name)
        {
            this.Name = name;
        }

        public string Name { get; private set; }
    }

    public class SpreadCellStyleCollection
    {
        private readonly Dictionary<string, SpreadCellStyle> styles = new Dictionary<string, SpreadCellStyle>();

        public SpreadCellStyle GetByName(string name)
        {
            SpreadCellStyle style;
            return this.styles.TryGetValue(name, out style) ? style : null;
        }

        internal void Add(SpreadCellStyle style)
        {
            this.styles[style.Name] = style;
        }
    }

    public interface IWorkbookExporter
    {
        SpreadCellStyleCollection CellStyles { get; }
    }

    public interface IWorksheetExporter
    {
    }

    /// <summary>
    /// A workbook being written, whose "Normal" style holds the defaults of a new workbook.
    /// </summary>
    public class WorkbookExporter : IWorkbookExporter
    {
        public WorkbookExporter()
        {
            this.CellStyles = new SpreadCellStyleCollection();
            this.CellStyles.Add(new SpreadCellStyle("Normal")
            {
                Fill = new SpreadPatternFill(SpreadPatternType.None, SpreadThemableColor.FromRgb(255, 255, 255)),
                ForeColor = SpreadThemableColor.FromRgb(0, 0, 0),
                FontFamily = new SpreadThemableFontFamily("Calibri"),
                FontSize = 11,
                IsBold = false,
                IsItalic = false,
                Underline = SpreadUnderlineType.None,
                VerticalAlignment = SpreadVerticalAlignment.Bottom,
                HorizontalAlignment = SpreadHorizontalAlignment.General,
                WrapText = false,
                Indent = 0,
                NumberFormat = "General"
            });
        }

        public SpreadCellStyleCollection CellStyles { get; private set; }
    }
}
