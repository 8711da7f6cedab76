/*
 * Presents a spreadsheet cell format as System.Drawing colors, fonts and alignment, and converts
 * between the two on every get and set. The only state is the wrapped SpreadCellFormat; each
 * property reads or writes it directly, so there are no other copies of the values to keep in
 * step. There are three ways to fill it: explicit values from a visual cell, the workbook's
 * "Normal" style, or the borders of another style info. Border properties accept either a
 * SpreadBorder or a Color.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Telerik.Documents.SpreadsheetStreaming;
using System.Drawing.Drawing2D;
using Telerik.WinControls;

namespace Telerik.WinControls.Export
{
	public class SpreadStreamCellStyleInfo : ISpreadStreamExportCellStyleInfo
	{
		SpreadCellFormat cellFormat;

		/// <summary>
		/// Applies each given value through the public setters, so the same conversions as a later
		/// property assignment are used.
		/// </summary>
		public SpreadStreamCellStyleInfo(SpreadCellFormat cellFormat, Color backColor, Color foreColor, FontFamily fontFamily, double fontSize, bool isBold, bool isItalic, bool underline, ContentAlignment textAlignment, bool textWrap, BorderBoxStyle borderBoxStyle, Color borderColor, Color borderTopColor, Color borderBottomColor, Color borderRightColor, Color borderLeftColor)
		{
			// A null format is replaced with an empty one; a non-null format is stored and changed
			// in place, not copied.
			if (cellFormat == null)
			{
				cellFormat = new SpreadCellFormat();
			}
			this.cellFormat = cellFormat;
			this.StyleCellFromCellElement(backColor, foreColor, fontFamily, fontSize, isBold, isItalic, underline, textAlignment, textWrap, borderBoxStyle, borderColor, borderTopColor, borderBottomColor, borderRightColor, borderLeftColor);
		}

		public SpreadStreamCellStyleInfo(SpreadCellFormat cellFormat, IWorkbookExporter workbook)
		{
			if (cellFormat == null)
			{
				cellFormat = new SpreadCellFormat();
			}
			this.cellFormat = cellFormat;
			this.StyleCellFromExcelCellStyle(workbook);
		}

		/// <summary>
		/// Copies only the six borders from the other style; colors, font, alignment and number
		/// format stay as they are in the given format.
		/// </summary>
		public SpreadStreamCellStyleInfo(SpreadCellFormat cellFormat, ISpreadStreamExportCellStyleInfo cellStyle)
		{
			if (cellFormat == null)
			{
				cellFormat = new SpreadCellFormat();
			}
			this.cellFormat = cellFormat;
			this.LeftBorder = this.GetBorderFromObject(cellStyle.LeftBorder);
			this.TopBorder = this.GetBorderFromObject(cellStyle.TopBorder);
			this.RightBorder = this.GetBorderFromObject(cellStyle.RightBorder);
			this.BottomBorder = this.GetBorderFromObject(cellStyle.BottomBorder);
			this.DiagonalDownBorder = this.GetBorderFromObject(cellStyle.DiagonalDownBorder);
			this.DiagonalUpBorder = this.GetBorderFromObject(cellStyle.DiagonalUpBorder);
		}

		/// <summary>
		/// Replacing the format makes every property read and write the new object from then on.
		/// </summary>
		public SpreadCellFormat CellFormat
		{
			get
			{
				return this.cellFormat;
			}
			set
			{
				this.cellFormat = value;
			}
		}

		public Color BackColor
		{
			get
			{
				// The getter casts the fill to a pattern fill and reads its background color; the
				// setter always replaces the fill with a solid fill.
				SpreadPatternFill fill = (SpreadPatternFill)this.cellFormat.Fill;
				return ExportUtils.SpreadThemableColorToColor(fill.BackgroundColor);
			}
			set
			{
				SpreadPatternFill fill = SpreadPatternFill.CreateSolidFill(ExportUtils.ColorToSpreadThemableColor(value));
				this.cellFormat.Fill = fill;
			}
		}

		public Color ForeColor
		{
			get
			{
				return ExportUtils.SpreadThemableColorToColor(this.cellFormat.ForeColor);
			}
			set
			{
				this.cellFormat.ForeColor = ExportUtils.ColorToSpreadThemableColor(value);
			}
		}

		public FontFamily FontFamily
		{
			get
			{
				return new FontFamily(this.cellFormat.FontFamily.LocalValue);
			}
			set
			{
				this.cellFormat.FontFamily = new SpreadThemableFontFamily(value.Name);
			}
		}

		public double FontSize
		{
			get
			{
				// An unset size reads as -1 instead of throwing.
				return this.cellFormat.FontSize.GetValueOrDefault(-1);
			}
			set
			{
				this.cellFormat.FontSize = value;
			}
		}

		public bool IsBold
		{
			get
			{
				// An unset value reads as false.
				return this.cellFormat.IsBold.GetValueOrDefault();
			}
			set
			{
				this.cellFormat.IsBold = value;
			}
		}

		public bool IsItalic
		{
			get
			{
				return this.cellFormat.IsItalic.GetValueOrDefault();
			}
			set
			{
				this.cellFormat.IsItalic = value;
			}
		}

		public bool Underline
		{
			get
			{
				// Any underline type other than None reads as true. The setter only writes Single
				// or None, so a Double underline read and then written back becomes Single.
				return this.cellFormat.Underline != SpreadUnderlineType.None;
			}
			set
			{
				this.cellFormat.Underline = value ? SpreadUnderlineType.Single : SpreadUnderlineType.None;
			}
		}

		public ContentAlignment TextAlignment
		{
			get
			{
				// One ContentAlignment value stands for both a vertical and a horizontal
				// alignment, so the two format fields are combined on read and split on write.
				return ExportUtils.ConvertSVAandSHAtoContentAlignment(this.cellFormat.VerticalAlignment, this.cellFormat.HorizontalAlignment);
			}
			set
			{
				this.cellFormat.VerticalAlignment = ExportUtils.ConvertContentAligmentToSVA(value);
				this.cellFormat.HorizontalAlignment = ExportUtils.ConvertContentAligmentToSHA(value);
			}
		}

		public bool TextWrap
		{
			get
			{
				return this.cellFormat.WrapText.GetValueOrDefault();
			}
			set
			{
				this.cellFormat.WrapText = value;
			}
		}

		/// <summary>
		/// The getter returns the stored SpreadBorder, while the setter also accepts a Color; see
		/// GetBorderFromObject.
		/// </summary>
		public object TopBorder
		{
			get
			{
				return this.cellFormat.TopBorder;
			}
			set
			{
				this.cellFormat.TopBorder = this.GetBorderFromObject(value);
			}
		}

		public object BottomBorder
		{
			get
			{
				return this.cellFormat.BottomBorder;
			}
			set
			{
				this.cellFormat.BottomBorder = this.GetBorderFromObject(value);
			}
		}

		public object RightBorder
		{
			get
			{
				return this.cellFormat.RightBorder;
			}
			set
			{
				this.cellFormat.RightBorder = this.GetBorderFromObject(value);
			}
		}

		public object LeftBorder
		{
			get
			{
				return this.cellFormat.LeftBorder;
			}
			set
			{
				this.cellFormat.LeftBorder = this.GetBorderFromObject(value);
			}
		}

		public object DiagonalUpBorder
		{
			get
			{
				return this.cellFormat.DiagonalUpBorder;
			}
			set
			{
				this.cellFormat.DiagonalUpBorder = this.GetBorderFromObject(value);
			}
		}

		public object DiagonalDownBorder
		{
			get
			{
				return this.cellFormat.DiagonalDownBorder;
			}
			set
			{
				this.cellFormat.DiagonalDownBorder = this.GetBorderFromObject(value);
			}
		}

		public string NumberFormat
		{
			get
			{
				return this.cellFormat.NumberFormat;
			}
			set
			{
				this.cellFormat.NumberFormat = value;
			}
		}

		void StyleCellFromExcelCellStyle(IWorkbookExporter workbook)
		{
			// Copies the "Normal" style field by field, including Indent, which no property here
			// exposes.
			SpreadCellStyle normalCellStyle = workbook.CellStyles.GetByName("Normal");
			this.cellFormat.Indent = normalCellStyle.Indent;
			this.cellFormat.VerticalAlignment = normalCellStyle.VerticalAlignment;
			this.cellFormat.HorizontalAlignment = normalCellStyle.HorizontalAlignment;
			this.cellFormat.Fill = normalCellStyle.Fill;
			this.cellFormat.ForeColor = normalCellStyle.ForeColor;
			this.cellFormat.FontFamily = normalCellStyle.FontFamily;
			this.cellFormat.FontSize = normalCellStyle.FontSize;
			this.cellFormat.IsBold=normalCellStyle.IsBold;
			this.cellFormat.IsItalic = normalCellStyle.IsItalic;
			this.cellFormat.Underline=normalCellStyle.Underline;
			this.cellFormat.NumberFormat = normalCellStyle.NumberFormat;
			this.cellFormat.WrapText = normalCellStyle.WrapText;
			this.cellFormat.DiagonalDownBorder = normalCellStyle.DiagonalDownBorder;
			this.cellFormat.DiagonalUpBorder = normalCellStyle.DiagonalUpBorder;
			this.cellFormat.BottomBorder = normalCellStyle.BottomBorder;
			this.cellFormat.LeftBorder = normalCellStyle.LeftBorder;
			this.cellFormat.RightBorder = normalCellStyle.RightBorder;
			this.cellFormat.TopBorder = normalCellStyle.TopBorder;
		}

		void StyleCellFromCellElement(Color backColor, Color foreColor, FontFamily fontFamily, double fontSize, bool isBold, bool isItalic, bool underline, ContentAlignment textAlignment, bool textWrap, BorderBoxStyle borderBoxStyle, Color borderColor, Color borderTopColor, Color borderBottomColor, Color borderRightColor, Color borderLeftColor)
		{
			this.BackColor = backColor;
			this.ForeColor = foreColor;
			this.FontFamily = fontFamily;
			this.FontSize = fontSize;
			this.IsBold = isBold;
			this.IsItalic = isItalic;
			this.Underline = underline;
			this.TextAlignment = textAlignment;
			this.TextWrap = textWrap;
			this.CreateBorders(borderBoxStyle, borderColor, borderTopColor, borderBottomColor, borderRightColor, borderLeftColor);
		}

		/// <summary>
		/// FourBorders and OuterInnerBorders use each side's own color, while SingleBorder uses
		/// borderColor on all four sides. Any other style leaves the existing borders untouched,
		/// and the diagonal borders are never set here.
		/// </summary>
		void CreateBorders(BorderBoxStyle borderBoxStyle, Color borderColor, Color borderTopColor, Color borderBottomColor, Color borderRightColor, Color borderLeftColor)
		{
			switch (borderBoxStyle)
			{
				case BorderBoxStyle.FourBorders:
				case BorderBoxStyle.OuterInnerBorders:
					{
						this.cellFormat.TopBorder = this.CreateBorder(borderTopColor);
						this.cellFormat.BottomBorder = this.CreateBorder(borderBottomColor);
						this.cellFormat.RightBorder = this.CreateBorder(borderRightColor);
						this.cellFormat.LeftBorder = this.CreateBorder(borderLeftColor);
						break;
					}

				case BorderBoxStyle.SingleBorder:
					{
						this.cellFormat.TopBorder = this.CreateBorder(borderColor);
						this.cellFormat.BottomBorder = this.CreateBorder(borderColor);
						this.cellFormat.RightBorder = this.CreateBorder(borderColor);
						this.cellFormat.LeftBorder = this.CreateBorder(borderColor);
						break;
					}

				default:
					break;
			}
		}

		/// <summary>
		/// Every border built here is thin; only the color varies.
		/// </summary>
		SpreadBorder CreateBorder(Color borderColor)
		{
			return new SpreadBorder(SpreadBorderStyle.Thin, ExportUtils.ColorToSpreadThemableColor(borderColor));
		}

		/// <summary>
		/// A SpreadBorder is returned as is and a Color becomes a thin border. Anything else, null
		/// included, gives null, so assigning it through a border setter clears that border.
		/// </summary>
		private SpreadBorder GetBorderFromObject(object borderObject)
		{
			SpreadBorder border = borderObject as SpreadBorder;
			if (border != null)
			{
				return border;
			}

			if (borderObject is Color)
			{
				return this.CreateBorder((Color)borderObject);
			}

			return null;
		}
	}
}
