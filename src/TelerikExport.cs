/*
 * Static helpers that map System.Drawing.ContentAlignment to and from several alignment types:
 * plain strings, the local HorizontalAlignmentType and VerticalAlignmentType enums, the
 * spreadsheet model's RadHorizontalAlignment and RadVerticalAlignment, and the streaming
 * SpreadHorizontalAlignment and SpreadVerticalAlignment. They also convert colors between
 * WinForms, WPF, the spreadsheet model, the streaming API, PDF RgbColor and hex strings, plus text
 * rotation and font sizes. No method keeps state, so the helpers can be called in any order. Each
 * alignment mapper splits a ContentAlignment into a row (Top, Middle, Bottom) and a column (Left,
 * Center, Right), and each mapper has its own fallback for values outside the nine named ones. The
 * file also declares the export event-handler delegates and the two local alignment enums.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Telerik.Documents.Fixed.Model.ColorSpaces;
using Telerik.Documents.SpreadsheetStreaming;
using HorizontalAlign = System.Windows.Forms.VisualStyles.HorizontalAlign;

namespace Telerik.WinControls.Export
{
    public class ExportUtils
    {
        /// <param name="degrees">Rotation degrees</param>
        /// <returns>Text orientation</returns>
        public static System.Windows.Forms.Orientation ConvertRotationDegreesToTextOrientation(int degrees)
        {
            // Only exactly 90 or -90 counts as vertical. For example, 45, 180 and 270 all return
            // Horizontal.
            if (degrees == -90 || degrees == 90)
            {
                return System.Windows.Forms.Orientation.Vertical;
            }
            else
            {
                return System.Windows.Forms.Orientation.Horizontal;
            }
        }

        /// <param name="orientation">Text orientation</param>
        /// <returns>Rotation Degrees</returns>
        public static int ConvertTextOrientationToRotationDegrees(System.Windows.Forms.Orientation orientation)
        {
            if (orientation == System.Windows.Forms.Orientation.Vertical)
            {
                // Vertical always maps to -90, so 90 converted to an orientation and back becomes
                // -90, not 90.
                return -90;
            }
            else
            {
                // Horizontal and any other value yield 0 degrees.
                return 0;
            }
        }

        public static string GetVerticalAlignment(ContentAlignment alignment)
        {
            // The empty string is the result for any value outside the nine named alignments, such
            // as 0 or a bitwise combination of flags.
            string vAlignment = string.Empty;
            switch (alignment)
            {
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    // All three Middle values give "middle", so only the row of the alignment
                    // decides the result. For example, MiddleRight gives "middle".
                    vAlignment = "middle";
                    break;
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    vAlignment = "bottom";
                    break;
                case ContentAlignment.TopLeft:
                case ContentAlignment.TopCenter:
                case ContentAlignment.TopRight:
                    vAlignment = "top";
                    break;
                default:
                    break;
            }

            return vAlignment;
        }

        /// <summary>
        /// Mirrors GetVerticalAlignment but reads the column instead of the row. For example,
        /// BottomCenter gives "center". Unknown values give an empty string.
        /// </summary>
        public static string GetHorizontalAligment(ContentAlignment alignment)
        {
            string hAlignment = string.Empty;
            switch (alignment)
            {
                case ContentAlignment.TopLeft:
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.BottomLeft:
                    hAlignment = "left";
                    break;
                case ContentAlignment.TopCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.BottomCenter:
                    hAlignment = "center";
                    break;
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    hAlignment = "right";
                    break;
                default:
                    break;
            }

            return hAlignment;
        }

        public static HorizontalAlignmentType ConvertHorizontalAlign(HorizontalAlign horizontalAlign)
        {
            // HorizontalAlign only names Left, Center and Right, so Automatic comes back only for
            // other numeric values. Fill and CenterAcrossSelection are never produced.
            HorizontalAlignmentType horizontalAlignment = HorizontalAlignmentType.Automatic;
            switch (horizontalAlign)
            {
                case HorizontalAlign.Center:
                    horizontalAlignment = HorizontalAlignmentType.Center;
                    break;
                case HorizontalAlign.Left:
                    horizontalAlignment = HorizontalAlignmentType.Left;
                    break;
                case HorizontalAlign.Right:
                    horizontalAlignment = HorizontalAlignmentType.Right;
                    break;
                default:
                    horizontalAlignment = HorizontalAlignmentType.Automatic;
                    break;
            }
            return horizontalAlignment;
        }

        public static HorizontalAlignmentType ConvertContentAligmentH(ContentAlignment alignment)
        {
            // Automatic stays when the alignment matches none of the nine named values. The row is
            // ignored, so TopLeft, MiddleLeft and BottomLeft all give Left.
            HorizontalAlignmentType hAlignment = HorizontalAlignmentType.Automatic;
            if (alignment == ContentAlignment.BottomCenter || alignment == ContentAlignment.MiddleCenter || alignment == ContentAlignment.TopCenter)
            {
                hAlignment = HorizontalAlignmentType.Center;
            }
            else if (alignment == ContentAlignment.BottomLeft || alignment == ContentAlignment.MiddleLeft || alignment == ContentAlignment.TopLeft)
            {
                hAlignment = HorizontalAlignmentType.Left;
            }
            else if (alignment == ContentAlignment.BottomRight || alignment == ContentAlignment.MiddleRight || alignment == ContentAlignment.TopRight)
            {
                hAlignment = HorizontalAlignmentType.Right;
            }
            return hAlignment;
        }

        public static VerticalAlignmentType ConvertContentAligmentV(ContentAlignment alignment)
        {
            // Automatic stays for unmatched values. This differs from ConvertContentAligmentToRVA
            // and ConvertContentAligmentToSVA, which fall back to Center.
            VerticalAlignmentType vAlignment = VerticalAlignmentType.Automatic;
            if (alignment == ContentAlignment.BottomCenter || alignment == ContentAlignment.BottomLeft || alignment == ContentAlignment.BottomRight)
            {
                vAlignment = VerticalAlignmentType.Bottom;
            }
            else if (alignment == ContentAlignment.MiddleCenter || alignment == ContentAlignment.MiddleLeft || alignment == ContentAlignment.MiddleRight)
            {
                // Middle rows map to the enum member Center, whose numeric value is 3, after
                // Bottom.
                vAlignment = VerticalAlignmentType.Center;
            }
            else if (alignment == ContentAlignment.TopCenter || alignment == ContentAlignment.TopLeft || alignment == ContentAlignment.TopRight)
            {
                vAlignment = VerticalAlignmentType.Top;
            }
            return vAlignment;
        }

        /// <summary>
        /// This method is deprecated. Use TelerikHelper.ColorMixer instead.
        /// </summary>
        [Obsolete("This method is deprecated. Use TelerikHelper.ColorMixer instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Color ColorMixer(params Color[] colors)
        {
            // Forwards the array unchanged, so a null array reaches TelerikHelper.ColorMixer as
            // null.
            return TelerikHelper.ColorMixer(colors);
        }

        /// <summary>
        /// This method is deprecated. Use TelerikHelper.ColorMixer instead.
        /// </summary>
        [Obsolete("This method is deprecated. Use TelerikHelper.ColorMixer instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Color ColorMixer(Telerik.WinControls.GradientStyles gradientStyle, int numberOfColors, float gradientPercent, float gradientPercent2, params Color[] colors)
        {
            // A caller can pass null explicitly for the params array. The null-coalescing replaces
            // it with an empty array before forwarding. All other arguments pass through
            // unchanged.
            return TelerikHelper.ColorMixer(gradientStyle, numberOfColors, gradientPercent,gradientPercent2, colors ?? new Color[0]);
        }

        public static string ColorToHex(Color color)
        {

            // ToArgb packs the color as 0xAARRGGBB in a signed int. X8 formats its 32 bits as
            // eight hex digits, even when the int is negative.
            string rgb = string.Format("0x{0:X8}", color.ToArgb());   // see http://msdn.microsoft.com/en-us/library/system.drawing.color.toargb.aspx
            // The last six characters are RRGGBB, so alpha is dropped. For example, Color.Red
            // gives "0xFFFF0000", which becomes "#FF0000". A half-transparent red gives the same
            // "#FF0000".
            rgb = "#" + rgb.Substring(rgb.Length - 6, 6);
            return rgb;
        }

        public static bool CheckSourceOfVisualSettings(RadElement element)
        {
            // The property lookups go by name, so both properties must be registered on the
            // element's type for GetValueSource to be asked about them.
            RadProperty backColorProperty = element.GetRegisteredRadProperty("BackColor");
            RadProperty foreColorProperty = element.GetRegisteredRadProperty("ForeColor");

            // Returns true only when neither BackColor nor ForeColor has a local value. If either
            // one is set locally, the result is false.
            if (element.GetValueSource(backColorProperty) != ValueSource.Local &&
                element.GetValueSource(foreColorProperty) != ValueSource.Local)
            {
                return true;
            }
            return false;
        }

        internal static Telerik.Documents.Spreadsheet.Model.RadHorizontalAlignment ConvertContentAligmentToRHA(ContentAlignment alignment)

        {

            // General is kept for any alignment outside the nine named values. Otherwise only the
            // column matters. For example, TopRight gives Right.
            Telerik.Documents.Spreadsheet.Model.RadHorizontalAlignment radHAlignment = Telerik.Documents.Spreadsheet.Model.RadHorizontalAlignment.General;

            if (alignment == ContentAlignment.BottomCenter || alignment == ContentAlignment.MiddleCenter || alignment == ContentAlignment.TopCenter)

            {

                radHAlignment = Telerik.Documents.Spreadsheet.Model.RadHorizontalAlignment.Center;

            }

            else if (alignment == ContentAlignment.BottomLeft || alignment == ContentAlignment.MiddleLeft || alignment == ContentAlignment.TopLeft)

            {

                radHAlignment =Telerik.Documents.Spreadsheet.Model.RadHorizontalAlignment.Left;

            }

            else if (alignment == ContentAlignment.BottomRight || alignment == ContentAlignment.MiddleRight || alignment == ContentAlignment.TopRight)

            {

                radHAlignment = Telerik.Documents.Spreadsheet.Model.RadHorizontalAlignment.Right;

            }

            return radHAlignment;

        }



        /// <summary>

        /// Converts contentAlignment to VerticalAlignment

        /// </summary>

        internal static Telerik.Documents.Spreadsheet.Model.RadVerticalAlignment ConvertContentAligmentToRVA(ContentAlignment alignment)

        {

            // Center is both the fallback and the Middle result. So an unmatched alignment is
            // treated as a middle row, unlike ConvertContentAligmentV, which returns Automatic.
            Telerik.Documents.Spreadsheet.Model.RadVerticalAlignment radVAlignment = Telerik.Documents.Spreadsheet.Model.RadVerticalAlignment.Center;

            if (alignment == ContentAlignment.BottomCenter || alignment == ContentAlignment.BottomLeft || alignment == ContentAlignment.BottomRight)

            {

                radVAlignment = Telerik.Documents.Spreadsheet.Model.RadVerticalAlignment.Bottom;

            }

            else if (alignment == ContentAlignment.MiddleCenter || alignment == ContentAlignment.MiddleLeft || alignment == ContentAlignment.MiddleRight)

            {

                radVAlignment =Telerik.Documents.Spreadsheet.Model.RadVerticalAlignment.Center;

            }

            else if (alignment == ContentAlignment.TopCenter || alignment == ContentAlignment.TopLeft || alignment == ContentAlignment.TopRight)

            {

                radVAlignment = Telerik.Documents.Spreadsheet.Model.RadVerticalAlignment.Top;

            }

            return radVAlignment;

        }



        internal static ContentAlignment ConvertRVAandRHAtoContentAlignment(Telerik.Documents.Spreadsheet.Model.RadVerticalAlignment va, Telerik.Documents.Spreadsheet.Model.RadHorizontalAlignment ha)

        {

            // MiddleCenter is returned whenever either switch finds no case. For example, Top with
            // General falls through the inner switch, so Top plus General gives MiddleCenter, not
            // a Top value.
            ContentAlignment cA = System.Drawing.ContentAlignment.MiddleCenter;



            // The outer switch picks the row from the vertical value and the inner switch picks
            // the column. For example, Bottom with Right sets BottomRight. Passing the results of
            // ConvertContentAligmentToRVA and ConvertContentAligmentToRHA back in returns the
            // original value for all nine named alignments.
            switch (va)

            {

                case Telerik.Documents.Spreadsheet.Model.RadVerticalAlignment.Bottom:

                    {

                        switch (ha)

                        {

                            case Telerik.Documents.Spreadsheet.Model.RadHorizontalAlignment.Center:

                                cA = System.Drawing.ContentAlignment.BottomCenter;

                                break;

                            case Telerik.Documents.Spreadsheet.Model.RadHorizontalAlignment.Left:

                                cA = System.Drawing.ContentAlignment.BottomLeft;

                                break;

                            case Telerik.Documents.Spreadsheet.Model.RadHorizontalAlignment.Right:

                                cA = System.Drawing.ContentAlignment.BottomRight;

                                break;

                        }

                    }

                    break;

                case Telerik.Documents.Spreadsheet.Model.RadVerticalAlignment.Center:

                    {

                        switch (ha)

                        {

                            case Telerik.Documents.Spreadsheet.Model.RadHorizontalAlignment.Center:

                                cA = System.Drawing.ContentAlignment.MiddleCenter;

                                break;

                            case Telerik.Documents.Spreadsheet.Model.RadHorizontalAlignment.Left:

                                cA = System.Drawing.ContentAlignment.MiddleLeft;

                                break;

                            case Telerik.Documents.Spreadsheet.Model.RadHorizontalAlignment.Right:

                                cA = System.Drawing.ContentAlignment.MiddleRight;

                                break;

                        }

                    }

                    break;

                case Telerik.Documents.Spreadsheet.Model.RadVerticalAlignment.Top:

                    {

                        switch (ha)

                        {

                            case Telerik.Documents.Spreadsheet.Model.RadHorizontalAlignment.Center:

                                cA = System.Drawing.ContentAlignment.TopCenter;

                                break;

                            case Telerik.Documents.Spreadsheet.Model.RadHorizontalAlignment.Left:

                                cA = System.Drawing.ContentAlignment.TopLeft;

                                break;

                            case Telerik.Documents.Spreadsheet.Model.RadHorizontalAlignment.Right:

                                cA = System.Drawing.ContentAlignment.TopRight;

                                break;

                        }

                    }

                    break;

            }



            return cA;

        }
        /// <param name="color">The color from the ExportProcessor.</param>
        /// <returns>Spreadsheet processor color that has the same A,R,G,B values as winforms Color.</returns>
        internal static Telerik.Documents.Spreadsheet.Model.ThemableColor ColorToThemableColor(Color color)
        {
            // All four channels are copied, including alpha, so transparency survives the
            // conversion to the spreadsheet model.
            byte a = color.A;
            byte r = color.R;
            byte g = color.G;
            byte b = color.B;

            return Telerik.Documents.Spreadsheet.Model.ThemableColor.FromArgb(a, r, g, b);
        }

        /// <summary>
        /// Returns the color of the Spreadsheet processor as winforms Color.
        /// </summary>
        /// <param name="color">The color to convert to winforms color.</param>
        /// <returns>Winforms color that has the same A,R,G,B values as the spreadsheet processor color.</returns>
        internal static Color ThemableColorToColor(Telerik.Documents.Spreadsheet.Model.ThemableColor color)
        {
            // A theme color is not read through LocalValue here. Color.Empty is returned instead,
            // so callers can detect it with IsEmpty, while a local black gives an opaque black,
            // not Empty.
            if (color.IsFromTheme)
            {
                return System.Drawing.Color.Empty;
            }

            // For non-theme colors, the local value's alpha and RGB are copied one to one.
            int a = color.LocalValue.A;
            int r = color.LocalValue.R;
            int g = color.LocalValue.G;
            int b =  color.LocalValue.B;

            return Color.FromArgb(a,r, g, b);
        }
        /// <summary>
        /// Returns WinForms color as RGB color.
        /// </summary>
        /// <param name="color">The winforms Color to convert to Rgb color.</param>
        /// <returns>PDF color that has the same A,R,G,B values as winforms Color.</returns>
        internal static RgbColor ColorToRgbColor(Color color)
        {
            // Alpha is read along with RGB and passed first to the RgbColor constructor, in A, R,
            // G, B order.
            byte a = color.A;
            byte r = color.R;
            byte g = color.G;
            byte b = color.B;

            return new RgbColor(a, r, g, b);
        }
        /// <summary>
        /// Converts the specified Wpf color to Win Forms color.
        /// </summary>
        /// <param name="color">The Wpf color to convert to Win Forms color.</param>
        /// <returns>Win Forms color that has the same A,R,G,B values as WPF color.</returns>
        internal static Color WpfColorToWinFormsColor(System.Windows.Media.Color color)
        {
            // Channel bytes are copied directly, including alpha. WPF's ScRGB floating-point
            // values are not consulted.
            return Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        /// <summary>

        /// Converts VA end HA to ContentAlignment

        /// </summary>

        internal static ContentAlignment ConvertSVAandSHAtoContentAlignment(SpreadVerticalAlignment? va, SpreadHorizontalAlignment? ha)

        {

            // MiddleCenter is the result when either argument is null or has no matching case. A
            // null nullable enum matches no case label, so (Top, null) and (null, Left) both give
            // MiddleCenter.
            var cA = ContentAlignment.MiddleCenter;

            // Same nested row-then-column mapping as ConvertRVAandRHAtoContentAlignment. Results
            // from ConvertContentAligmentToSVA and ConvertContentAligmentToSHA round-trip back to
            // the original value for the nine named alignments.
            switch (va)

            {

                case SpreadVerticalAlignment.Bottom:

                    {

                        switch (ha)

                        {

                            case SpreadHorizontalAlignment.Center:

                                cA = ContentAlignment.BottomCenter;

                                break;

                            case SpreadHorizontalAlignment.Left:

                                cA = ContentAlignment.BottomLeft;

                                break;

                            case SpreadHorizontalAlignment.Right:

                                cA = ContentAlignment.BottomRight;

                                break;

                        }

                    }

                    break;

                case SpreadVerticalAlignment.Center:

                    {

                        switch (ha)

                        {

                            case SpreadHorizontalAlignment.Center:

                                cA = ContentAlignment.MiddleCenter;

                                break;

                            case SpreadHorizontalAlignment.Left:

                                cA = ContentAlignment.MiddleLeft;

                                break;

                            case SpreadHorizontalAlignment.Right:

                                cA = ContentAlignment.MiddleRight;

                                break;

                        }

                    }

                    break;

                case SpreadVerticalAlignment.Top:

                    {

                        switch (ha)

                        {

                            case SpreadHorizontalAlignment.Center:

                                cA = ContentAlignment.TopCenter;

                                break;

                            case SpreadHorizontalAlignment.Left:

                                cA = ContentAlignment.TopLeft;

                                break;

                            case SpreadHorizontalAlignment.Right:

                                cA = ContentAlignment.TopRight;

                                break;

                        }

                    }

                    break;

            }



            return cA;

        }



        /// <summary>

        /// Converts contentAlignment to VerticalAlignment

        /// </summary>

        internal static SpreadVerticalAlignment ConvertContentAligmentToSVA(ContentAlignment alignment)

        {

            // Center is both the fallback and the Middle result, so any alignment outside the nine
            // named values is exported as a vertically centered cell.
            var spreadVAlignment = SpreadVerticalAlignment.Center;

            if (alignment == ContentAlignment.BottomCenter || alignment == ContentAlignment.BottomLeft || alignment == ContentAlignment.BottomRight)

            {

                spreadVAlignment = SpreadVerticalAlignment.Bottom;

            }

            else if (alignment == ContentAlignment.MiddleCenter || alignment == ContentAlignment.MiddleLeft || alignment == ContentAlignment.MiddleRight)

            {

                spreadVAlignment = SpreadVerticalAlignment.Center;

            }

            else if (alignment == ContentAlignment.TopCenter || alignment == ContentAlignment.TopLeft || alignment == ContentAlignment.TopRight)

            {

                spreadVAlignment = SpreadVerticalAlignment.Top;

            }



            return spreadVAlignment;

        }



        /// <summary>

        /// Converts contentAlignment to HAlignment

        /// </summary>

        internal static SpreadHorizontalAlignment ConvertContentAligmentToSHA(ContentAlignment alignment)

        {

            // General is returned for unmatched alignments. Passed back to
            // ConvertSVAandSHAtoContentAlignment, General hits no inner case, so the result
            // becomes MiddleCenter whatever the row was.
            var spreadHAlignment = SpreadHorizontalAlignment.General;

            if (alignment == ContentAlignment.BottomCenter || alignment == ContentAlignment.MiddleCenter || alignment == ContentAlignment.TopCenter)

            {

                spreadHAlignment = SpreadHorizontalAlignment.Center;

            }

            else if (alignment == ContentAlignment.BottomLeft || alignment == ContentAlignment.MiddleLeft || alignment == ContentAlignment.TopLeft)

            {

                spreadHAlignment = SpreadHorizontalAlignment.Left;

            }

            else if (alignment == ContentAlignment.BottomRight || alignment == ContentAlignment.MiddleRight || alignment == ContentAlignment.TopRight)

            {

                spreadHAlignment = SpreadHorizontalAlignment.Right;

            }



            return spreadHAlignment;

        }

        /// <summary>
        /// Converts the spread color into WinForms <see cref="Color"/>. The R, G, B values are taken from the local value of the spread color.
        /// </summary>
        internal static Color SpreadThemableColorToColor(SpreadThemableColor color)
        {
            // Only RGB is read from LocalValue. Color.FromArgb with three arguments makes the
            // result fully opaque (alpha 255), whatever the source alpha was.
            int r = color.LocalValue.R;
            int g = color.LocalValue.G;
            int b = color.LocalValue.B;

            return Color.FromArgb(r, g, b);
        }
        /// <summary>
        /// Converts the WinForms <see cref="Color"/> into spread color.
        /// </summary>
        /// <param name="color">The WinForms color that will be converted to SpreadThemableColor.</param>
        /// <returns>SpreadThemableColor with the R, G, B values of the color.</returns>
        internal static SpreadThemableColor ColorToSpreadThemableColor(Color color)
        {
            // Alpha is not passed on, so a semi-transparent WinForms color becomes an opaque RGB
            // spread color.
            var r = color.R;
            var g = color.G;
            var b = color.B;

            return SpreadThemableColor.FromRgb(r, g, b);
        }
        /// <summary>
        /// Converts font size in WPF to the font size in winforms.
        /// </summary>
        /// <param name="wpfFontSize">The wpfFontSize to convert.</param>
        /// <returns>Font size in winforms - double.</returns>
        internal static double ConvertWpfFontSizeToWinFormsFontSize(double wpfFontSize)
        {
            // 1 pixel = 1/96 of inch
            // 1 point = 1/72 of inch
            // Wpf font size is counted in pixels and there is 96 pixel per inch.
            // Winforms font size is counted in points and there is 72 point per inch.
            // 1 WPF font size = fontsize(in pixels) / pixelsPerInch(w) = fontsize(in points) / 72 
            // Winforms font size = (1 WPF font size) * 72
            double winformsFontsize = wpfFontSize * 72 / 96;
            // For example, a WPF size of 16 gives 16 * 72 / 96 = 12 points. The result is returned
            // as a double without rounding.
            return winformsFontsize;
        }
    }

    #region New TelerikExportArgs

    #region Spreadsheet events.

    #region WorkbookCreatedEventArgs

    /// <summary>
    /// Each delegate follows the sender-plus-arguments event pattern, with its own argument type
    /// for workbook creation, PDF pages, PDF exporting and streamed workbooks or worksheets.
    /// </summary>
    public delegate void WorkbookCreatedEventHandler(object sender, WorkbookCreatedEventArgs e);

    #endregion

    #region PageExportedEventArgs
    public delegate void PageExportedEventHandler(object sender, PageExportedEventArgs e);

    public delegate void PdfExportingEventHandler(object sender, PdfExportingEventArgs e);
    #endregion

    #region SpreadStreamProcessing
    #region SpreadStreamWorkbookEventHandler

    public delegate void SpreadStreamWorkbookEventHandler(object sender, SpreadStreamWorkbookEventArgs e);

    #endregion

    #region SpreadStreamWorksheetEventHandler

    public delegate void SpreadStreamWorksheetEventHandler(object sender, SpreadStreamWorksheetEventArgs e);

    #endregion
    #endregion
    #endregion

    #endregion

    /// <summary>
    /// Members take the implicit values 0 through 4, then CenterAcrossSelection is set to 6. So 5
    /// is unused, and inserting a member before Fill would shift the implicit numbers.
    /// </summary>
    public enum HorizontalAlignmentType
    {
        Automatic,
        Left,
        Center,
        Right,
        Fill,

        /// <summary>
        /// No helper in this class returns Fill or CenterAcrossSelection. They are only reachable
        /// when a caller sets them directly.
        /// </summary>
        CenterAcrossSelection = 6
    }

    /// <summary>
    /// Numeric order is Automatic 0, Top 1, Bottom 2, Center 3. Center is the value
    /// ConvertContentAligmentV uses for the Middle row.
    /// </summary>
    public enum VerticalAlignmentType
    {
        Automatic,
        Top,
        Bottom,
        Center
    }
}
