/*
 * Pins the ExportUtils conversions that the exporters rely on: ContentAlignment to alignment types
 * and lowercase words, rotation degrees to text orientation and back, colours to hex strings,
 * colour mixing, and whether an element's visual settings are reported as unset. Each test feeds
 * known inputs and checks the exact result. Undefined enum values are included, so the tests fix
 * the fallbacks as firmly as the normal mappings.
 */
using System.Drawing;
using System.Windows.Forms;
using HorizontalAlign = System.Windows.Forms.VisualStyles.HorizontalAlign;
using Telerik.WinControls;
using Telerik.WinControls.Export;
using Xunit;

namespace TelerikExport.Tests
{
    public class ExportUtilsTests
    {
        [Fact]
        public void ConvertsForExporters()
        {
            Assert.Equal(HorizontalAlignmentType.Right, ExportUtils.ConvertContentAligmentH(ContentAlignment.BottomRight));
            Assert.Equal(VerticalAlignmentType.Center, ExportUtils.ConvertContentAligmentV(ContentAlignment.MiddleLeft));
            Assert.Equal(Orientation.Vertical, ExportUtils.ConvertRotationDegreesToTextOrientation(90));
            // The alpha of 128 is dropped: only R, G and B appear, so 255, 0, 16 gives FF0010.
            Assert.Equal("#FF0010", ExportUtils.ColorToHex(Color.FromArgb(128, 255, 0, 16)));
            RadElement element = new RadElement();
            // A new RadElement reports true; setting ForeColor locally turns the result to false.
            Assert.True(ExportUtils.CheckSourceOfVisualSettings(element));
            element.ForeColor = Color.Red;
            Assert.False(ExportUtils.CheckSourceOfVisualSettings(element));
            // Mixing averages each channel: red (200+0)/2 = 100, green (0+100)/2 = 50, blue 0,
            // with alpha staying 255.
            Assert.Equal(Color.FromArgb(255, 100, 50, 0), ExportUtils.ColorMixer(Color.FromArgb(255, 200, 0, 0), Color.FromArgb(255, 0, 100, 0)));
        }

        [Fact]
        public void ConvertsOrientationThroughDegrees()
        {
            // 90 degrees gives Vertical, but Vertical maps back to -90, not 90. Both 90 and -90
            // give Vertical, while 45 gives an orientation that maps back to 0.
            Assert.Equal(-90, ExportUtils.ConvertTextOrientationToRotationDegrees(ExportUtils.ConvertRotationDegreesToTextOrientation(90)));
            Assert.Equal(Orientation.Vertical, ExportUtils.ConvertRotationDegreesToTextOrientation(-90));
            Assert.Equal(0, ExportUtils.ConvertTextOrientationToRotationDegrees(ExportUtils.ConvertRotationDegreesToTextOrientation(45)));
        }

        [Fact]
        public void ConvertsAlignmentsWithTheirFallbacks()
        {
            Assert.Equal(new[] { "middle", "right" }, new[] { ExportUtils.GetVerticalAlignment(ContentAlignment.MiddleRight), ExportUtils.GetHorizontalAligment(ContentAlignment.MiddleRight) });
            Assert.Equal(new[] { "bottom", "left" }, new[] { ExportUtils.GetVerticalAlignment(ContentAlignment.BottomLeft), ExportUtils.GetHorizontalAligment(ContentAlignment.BottomLeft) });
            // ContentAlignment's members are single bits (1, 2, 4 and so on), so 3 matches none of
            // them. The word helpers then give empty strings and the converters give Automatic.
            Assert.Equal(string.Empty, ExportUtils.GetVerticalAlignment((ContentAlignment)3) + ExportUtils.GetHorizontalAligment((ContentAlignment)3));
            Assert.Equal(HorizontalAlignmentType.Center, ExportUtils.ConvertHorizontalAlign(HorizontalAlign.Center));
            // 99 is not a HorizontalAlign member, so the conversion falls back to Automatic.
            Assert.Equal(HorizontalAlignmentType.Automatic, ExportUtils.ConvertHorizontalAlign((HorizontalAlign)99));
            Assert.Equal(HorizontalAlignmentType.Automatic, ExportUtils.ConvertContentAligmentH((ContentAlignment)3));
            Assert.Equal(VerticalAlignmentType.Automatic, ExportUtils.ConvertContentAligmentV((ContentAlignment)3));
            Assert.Equal(VerticalAlignmentType.Top, ExportUtils.ConvertContentAligmentV(ContentAlignment.TopCenter));
        }

        [Fact]
        public void HandsColorsOnAndDropsAlpha()
        {
            Assert.Equal("#000000", ExportUtils.ColorToHex(Color.FromArgb(0, 0, 0, 0)));
            // With a linear style and a count of 2, only the first two colours count: (200,0,0)
            // and (0,0,200) average to (100,0,100), and White is left out.
            Assert.Equal(Color.FromArgb(255, 100, 0, 100), ExportUtils.ColorMixer(GradientStyles.Linear, 2, 0, 0, Color.FromArgb(255, 200, 0, 0), Color.FromArgb(255, 0, 0, 200), Color.White));
            // A single null argument is taken as a null colour array, and the mixer gives
            // Color.Empty for it.
            Assert.Equal(Color.Empty, ExportUtils.ColorMixer(GradientStyles.Linear, 2, 0, 0, null));
            RadElement element = new RadElement();
            element.BackColor = Color.Red;
            // Setting BackColor, like ForeColor in the first test, makes the check report false.
            Assert.False(ExportUtils.CheckSourceOfVisualSettings(element));
        }
    }
}
