/*
 * Reads and writes the formatting of one spreadsheet cell selection through WinForms and
 * System.Drawing types. Each property getter reads the selection's current value and converts it
 * with ExportUtils, and each setter converts back and writes straight to the selection, so nothing
 * is cached beyond the selection itself. The first constructor applies a full set of appearance
 * values in one pass through the setters. Theme-based fore colors and font families are resolved
 * through the workbook's named cell styles and its theme.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.Documents.Spreadsheet.Model;

namespace Telerik.WinControls.Export
{
    public class CellStyleInfo : ISpreadExportCellStyleInfo
    {
        #region Fields

        /// <summary>
        /// The only state. Every property goes through this selection, so a getter returns whatever
        /// the cell holds at the moment of the call, including changes made elsewhere.
        /// </summary>
        CellSelection currentExcelCell;

        #endregion

        #region Constructors

        /// <summary>
        /// Stores the selection before styling it, because every setter called by
        /// StyleCellFromCellElement writes through currentExcelCell.
        /// </summary>
        public CellStyleInfo(CellSelection currentExcelCell, System.Drawing.Color backColor, System.Drawing.Color foreColor,
            System.Drawing.FontFamily fontFamily, double fontSize, bool isBold, bool isItalic,
            bool underline, System.Drawing.ContentAlignment textAlignment, bool textWrap, BorderBoxStyle borderBoxStyle,
            Color borderColor, Color borderTopColor, Color borderBottomColor, Color borderRightColor, Color borderLeftColor,  System.Windows.Forms.Orientation textOrientation = Orientation.Horizontal)
        {
            this.currentExcelCell = currentExcelCell;
            this.StyleCellFromCellElement(backColor, foreColor, fontFamily, fontSize, isBold, isItalic,
            underline, textAlignment, textWrap, borderBoxStyle, borderColor, borderTopColor, borderBottomColor, borderRightColor, borderLeftColor, textOrientation);
        }

        public CellStyleInfo(CellSelection currentExcelCell, Worksheet worksheet)
        {
            this.currentExcelCell = currentExcelCell;
            this.StyleCellFromExcelCellStyle(worksheet);
        }
        #endregion

        #region Properties

        public System.Drawing.Color BackColor
        {
            get
            {
                // Precondition: the selection's fill must be a PatternFill, as the setter writes.
                // Any other fill type makes this cast throw InvalidCastException.
                PatternFill fill = (PatternFill)this.currentExcelCell.GetFill().Value;
                return ExportUtils.ThemableColorToColor(fill.BackgroundColor);
            }
            set
            {
                // Pattern and background get the same color with a solid pattern, so the cell
                // shows one flat color whichever of the two a reader uses.
                PatternFill fill = new PatternFill(PatternType.Solid, ExportUtils.ColorToThemableColor(value), ExportUtils.ColorToThemableColor(value));
                this.currentExcelCell.SetFill(fill);
            }
        }

        public System.Drawing.Color ForeColor
        {
            get
            {
                ThemableColor themableColor = this.currentExcelCell.GetForeColor().Value;
                // A theme color has no concrete local value. It is resolved from the cell's named
                // style in the workbook against the workbook theme.
                if (themableColor.IsFromTheme)
                {
                    string style = this.currentExcelCell.GetStyleName().Value;
                    Telerik.Documents.Spreadsheet.PropertySystem.CellStyle cellStyle = this.currentExcelCell.Worksheet.Workbook.Styles[style];
                    Telerik.Documents.Spreadsheet.Theming.DocumentTheme theme = this.currentExcelCell.Worksheet.Workbook.Theme;

                    return ExportUtils.WpfColorToWinFormsColor(cellStyle.ForeColor.GetActualValue(theme));
                }

                return ExportUtils.ThemableColorToColor(themableColor);
            }
            set
            {

                this.currentExcelCell.SetForeColor(ExportUtils.ColorToThemableColor(value));
            }
        }

        public System.Drawing.FontFamily FontFamily
        {
            get
            {
                ThemableFontFamily themableFontFamily = this.currentExcelCell.GetFontFamily().Value;
                // As with ForeColor, a theme font is looked up through the cell's named style and
                // resolved against the workbook theme, rather than read locally.
                if (themableFontFamily.IsFromTheme)
                {
                    string style = this.currentExcelCell.GetStyleName().Value;
                    Telerik.Documents.Spreadsheet.PropertySystem.CellStyle cellStyle = this.currentExcelCell.Worksheet.Workbook.Styles[style];
                    Telerik.Documents.Spreadsheet.Theming.DocumentTheme theme = this.currentExcelCell.Worksheet.Workbook.Theme;

                    // Constructing System.Drawing.FontFamily throws ArgumentException when no
                    // installed font has the given name.
                    return new System.Drawing.FontFamily(cellStyle.FontFamily.GetActualValue(theme).Source);
                }

                return new System.Drawing.FontFamily(themableFontFamily.LocalValue.Source);
            }
            set
            {
                // The setter always stores a local, non-theme family by name, so a later get takes
                // the non-theme branch.
                this.currentExcelCell.SetFontFamily(new ThemableFontFamily(value.Name));
            }
        }
        public double FontSize
        {
            get
            {
                // The model stores font size in device-independent pixels (1/96 inch), while this
                // property uses points (1/72 inch). For example, 16 DIP reads as 12 pt, and
                // setting 12 pt stores 16 DIP.
                return Telerik.Documents.Spreadsheet.Utilities.UnitHelper.DipToPoint(this.currentExcelCell.GetFontSize().Value);
            }
            set
            {
                this.currentExcelCell.SetFontSize(Telerik.Documents.Spreadsheet.Utilities.UnitHelper.PointToDip(value));
            }
        }

        public bool IsBold
        {
            get
            {
                return this.currentExcelCell.GetIsBold().Value;
            }
            set
            {
                this.currentExcelCell.SetIsBold(value);
            }
        }
        public bool IsItalic
        {
            get
            {
                return this.currentExcelCell.GetIsItalic().Value;
            }
            set
            {
                this.currentExcelCell.SetIsItalic(value);
            }
        }

        public bool Underline
        {
            get
            {
                // Any underline type other than None reads as true. The setter only writes Single
                // or None, so a double underline read back and set again becomes Single.
                return this.currentExcelCell.GetUnderline().Value != UnderlineType.None;
            }
            set
            {
                this.currentExcelCell.SetUnderline(value ? UnderlineType.Single : UnderlineType.None);
            }
        }

        public System.Drawing.ContentAlignment TextAlignment
        {
            get
            {
                // One ContentAlignment value carries both axes, while the cell stores vertical and
                // horizontal alignment separately. The getter combines the two, and the setter
                // splits the value and writes both.
                return ExportUtils.ConvertRVAandRHAtoContentAlignment(this.currentExcelCell.GetVerticalAlignment().Value, this.currentExcelCell.GetHorizontalAlignment().Value);
            }
            set
            {
                this.currentExcelCell.SetVerticalAlignment(ExportUtils.ConvertContentAligmentToRVA(value));
                this.currentExcelCell.SetHorizontalAlignment(ExportUtils.ConvertContentAligmentToRHA(value));
            }
        }

        /// <summary>
        /// Typed as object for the interface. The setter uses "as", so a value that is not
        /// CellBorders reaches SetBorders as null.
        /// </summary>
        public object Borders
        {
            get
            {
                return this.currentExcelCell.GetBorders();
            }
            set
            {
                this.currentExcelCell.SetBorders(value as CellBorders);
            }
        }

        public bool TextWrap
        {
            get
            {
                return this.currentExcelCell.GetIsWrapped().Value;
            }
            set
            {
                this.currentExcelCell.SetIsWrapped(value);
            }
        }

        public Orientation TextOrientation
        {
            get
            {
                // The cell stores text rotation in degrees, and ExportUtils maps those degrees to
                // and from a WinForms Orientation.
                return ExportUtils.ConvertRotationDegreesToTextOrientation(this.currentExcelCell.GetTextRotation().Value);
            }
            set
            {
                this.currentExcelCell.SetTextRotation(ExportUtils.ConvertTextOrientationToRotationDegrees(value));
            }
        }
        #endregion

        #region Styling Methods
        private void StyleCellFromExcelCellStyle(Worksheet worksheet)
        {
        }

        /// <summary>
        /// Applies every value through the property setters, so each one gets the same conversion
        /// as a direct assignment.
        /// </summary>
        private void StyleCellFromCellElement(System.Drawing.Color backColor, System.Drawing.Color foreColor,
            System.Drawing.FontFamily fontFamily, double fontSize, bool isBold, bool isItalic,
            bool underline, System.Drawing.ContentAlignment textAlignment, bool textWrap, BorderBoxStyle borderBoxStyle,
            Color borderColor, Color borderTopColor, Color borderBottomColor, Color borderRightColor, Color borderLeftColor, Orientation textOrientation)
        {
            this.BackColor = backColor;

            // Cells whose style name is "Hyperlink" keep the fore color from that style, and the
            // passed foreColor is ignored for them.
            if (this.currentExcelCell.GetStyleName().Value != "Hyperlink")
            {
                this.ForeColor = foreColor;
            }

            this.FontFamily = fontFamily;
            this.FontSize = fontSize;
            this.IsBold = isBold;
            this.IsItalic = isItalic;
            this.Underline = underline;
            this.TextAlignment = textAlignment;
            this.TextWrap = textWrap;
            this.TextOrientation = textOrientation;

            // Every border is written as Thin. A box style not matched below writes no borders,
            // and the cell keeps what it already had.
            switch (borderBoxStyle)
            {
                // One color, borderColor, is used for all four sides.
                case BorderBoxStyle.SingleBorder:
                    {
                        CellBorders cellBorders = new CellBorders();
                        cellBorders.Top = new CellBorder(CellBorderStyle.Thin, ExportUtils.ColorToThemableColor(borderColor));
                        cellBorders.Bottom = new CellBorder(CellBorderStyle.Thin, ExportUtils.ColorToThemableColor(borderColor));
                        cellBorders.Right = new CellBorder(CellBorderStyle.Thin, ExportUtils.ColorToThemableColor(borderColor));
                        cellBorders.Left = new CellBorder(CellBorderStyle.Thin, ExportUtils.ColorToThemableColor(borderColor));
                        this.Borders = cellBorders;
                        break;
                    }
                // Both styles use a separate color for each side, taken from the top, bottom,
                // right and left parameters.
                case BorderBoxStyle.FourBorders:
                case BorderBoxStyle.OuterInnerBorders:
                    {
                        CellBorders cellBorders = new CellBorders();
                        cellBorders.Top = new CellBorder(CellBorderStyle.Thin, ExportUtils.ColorToThemableColor(borderTopColor));
                        cellBorders.Bottom = new CellBorder(CellBorderStyle.Thin, ExportUtils.ColorToThemableColor(borderBottomColor));
                        cellBorders.Right = new CellBorder(CellBorderStyle.Thin, ExportUtils.ColorToThemableColor(borderRightColor));
                        cellBorders.Left = new CellBorder(CellBorderStyle.Thin, ExportUtils.ColorToThemableColor(borderLeftColor));
                        this.Borders = cellBorders;
                        break;
                    }
            }
        }
        #endregion
    }
}
