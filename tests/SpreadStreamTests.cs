/*
 * Tests SpreadStreamCellStyleInfo, which writes a cell's look into a streaming SpreadCellFormat
 * and reads it back as System.Drawing values. It can be built from explicit colours, fonts,
 * alignment and borders, from a WorkbookExporter that supplies default values, or from another
 * style whose settings are copied. Border setters accept either a SpreadBorder or a Color, and
 * alignment maps to and from a pair of vertical and horizontal settings.
 */
using System.Drawing;
using System.Linq;
using Telerik.Documents.SpreadsheetStreaming;
using Telerik.WinControls.Export;
using Xunit;

namespace TelerikExport.Tests
{
    public class SpreadStreamTests
    {
        [Fact]
        public void MapsCellLookOntoStreamingFormat()
        {
            SpreadCellFormat format = new SpreadCellFormat();
            // The constructor writes straight into the given format, so the asserts below read the
            // format object itself.
            ISpreadStreamExportCellStyleInfo style = new SpreadStreamCellStyleInfo(format, Color.Yellow, Color.Red, new FontFamily("DejaVu Serif"), 14,
                true, false, true, ContentAlignment.BottomLeft, true, BorderBoxStyle.SingleBorder, Color.Blue, Color.Empty, Color.Empty, Color.Empty, Color.Empty);
            Assert.Equal(new byte[] { 255, 255, 0 }, new[] { format.Fill.BackgroundColor.LocalValue.R, format.Fill.BackgroundColor.LocalValue.G, format.Fill.BackgroundColor.LocalValue.B });
            Assert.Equal("DejaVu Serif", format.FontFamily.LocalValue);
            // BottomLeft splits into Bottom vertical and Left horizontal alignment, and underline
            // becomes the Single underline type.
            Assert.Equal(new object[] { 14.0, true, false, SpreadUnderlineType.Single, SpreadVerticalAlignment.Bottom, SpreadHorizontalAlignment.Left, true },
                new object[] { format.FontSize, format.IsBold, format.IsItalic, format.Underline, format.VerticalAlignment, format.HorizontalAlignment, format.WrapText });
            Assert.Equal(Color.Red.ToArgb(), style.ForeColor.ToArgb());
            Assert.Equal(Color.Yellow.ToArgb(), style.BackColor.ToArgb());
            Assert.Equal(ContentAlignment.BottomLeft, style.TextAlignment);
            Assert.True(style.IsBold && style.Underline && style.TextWrap && !style.IsItalic);
            Assert.Equal(255, format.LeftBorder.Color.LocalValue.B);
            // With SingleBorder only the left border is set from Blue; the diagonal borders stay
            // null.
            Assert.Null(format.DiagonalUpBorder);

            SpreadCellFormat normal = new SpreadCellFormat();
            // The exporter supplies the defaults: Calibri at 11, General number format, bottom
            // alignment and no fill.
            ISpreadStreamExportCellStyleInfo normalStyle = new SpreadStreamCellStyleInfo(normal, new WorkbookExporter());
            Assert.Equal(new object[] { "Calibri", 11.0, "General", SpreadVerticalAlignment.Bottom, SpreadPatternType.None },
                new object[] { normal.FontFamily.LocalValue, normal.FontSize, normal.NumberFormat, normal.VerticalAlignment, normal.Fill.PatternType });
            Assert.Equal(Color.Black.ToArgb(), normalStyle.ForeColor.ToArgb());
            Assert.False(normalStyle.Underline);

            SpreadCellFormat copy = new SpreadCellFormat { NumberFormat = "0.00" };
            // Copying from another style shares its border objects and keeps the target's own
            // number format, while the fill is expected to stay unset.
            new SpreadStreamCellStyleInfo(copy, style);
            Assert.Same(format.TopBorder, copy.TopBorder);
            Assert.Equal("0.00", copy.NumberFormat);
            Assert.Null(copy.Fill);
        }

        [Fact]
        public void TakesBorderFromSpreadBorderOrColorOnly()
        {
            // A null format is accepted when an exporter is given.
            ISpreadStreamExportCellStyleInfo style = new SpreadStreamCellStyleInfo(null, new WorkbookExporter());
            SpreadBorder border = new SpreadBorder(SpreadBorderStyle.Thin, SpreadThemableColor.FromRgb(1, 2, 3));
            style.TopBorder = border;
            // A Color becomes a thin SpreadBorder in that colour, and a value of any other type,
            // such as a string, leaves the border null.
            style.LeftBorder = Color.Green;
            style.RightBorder = "red";
            Assert.Same(border, style.TopBorder);
            SpreadBorder fromColor = (SpreadBorder)style.LeftBorder;
            Assert.Equal(SpreadBorderStyle.Thin, fromColor.Style);
            // Green is (0, 128, 0), so the green channel reads back as 128.
            Assert.Equal(128, fromColor.Color.LocalValue.G);
            Assert.Null(style.RightBorder);
        }

        [Fact]
        public void KeepsAlignmentThroughRoundTrip()
        {
            ISpreadStreamExportCellStyleInfo style = new SpreadStreamCellStyleInfo(null, new WorkbookExporter());
            ContentAlignment[] alignments = System.Enum.GetValues(typeof(ContentAlignment)).Cast<ContentAlignment>().ToArray();
            // Every defined ContentAlignment value must survive a set and a read back unchanged.
            Assert.All(alignments, alignment =>
            {
                style.TextAlignment = alignment;
                Assert.Equal(alignment, style.TextAlignment);
            });
            // The value 3 is not a single defined alignment, so it is expected to read back as
            // MiddleCenter.
            style.TextAlignment = (ContentAlignment)3;
            Assert.Equal(ContentAlignment.MiddleCenter, style.TextAlignment);
        }
    }
}
