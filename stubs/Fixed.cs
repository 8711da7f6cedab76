// Stand-in for the fixed (PDF) document model: documents, pages, the content editor, text blocks and colours.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using PdfSharpCore.Drawing;
using PdfSharpCore.Utils;
using Telerik.Documents.Fixed.Model.ColorSpaces;
using Telerik.Documents.Fixed.Model.Data;
using Telerik.Documents.Fixed.Model.Editing.Flow;

namespace Telerik.Documents.Fixed.Model
{
    public class RadFixedDocument
    {
        /// <summary>
        /// The flag is taken for the callers' signature and changes nothing here.
        /// </summary>
        public RadFixedDocument(bool flag)
        {
            this.Pages = new List<RadFixedPage>();
            this.DocumentInfo = new DocumentInfo();
        }

        public List<RadFixedPage> Pages { get; private set; }

        public DocumentInfo DocumentInfo { get; private set; }
    }

    public class DocumentInfo
    {
        public string Author { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }
    }

    /// <summary>
    /// A page of the given size in device-independent pixels (A4 unless set), and what was drawn on it.
    /// </summary>
    public class RadFixedPage
    {
        public RadFixedPage()
        {
            this.Size = new Size(793.7, 1122.5);
            this.Content = new List<Action<XGraphics>>();
        }

        public Size Size { get; set; }

        internal List<Action<XGraphics>> Content { get; private set; }
    }
}

namespace Telerik.Documents.Fixed.Model.ColorSpaces
{
    public abstract class ColorBase
    {
    }

    public class RgbColor : ColorBase
    {
        public RgbColor(byte a, byte r, byte g, byte b)
        {
            this.A = a;
            this.R = r;
            this.G = g;
            this.B = b;
        }

        public byte A { get; private set; }

        public byte R { get; private set; }

        public byte G { get; private set; }

        public byte B { get; private set; }

        public override bool Equals(object obj)
        {
            RgbColor other = obj as RgbColor;
            return other != null && other.A == this.A && other.R == this.R && other.G == this.G && other.B == this.B;
        }

        public override int GetHashCode()
        {
            return (this.A << 24) | (this.R << 16) | (this.G << 8) | this.B;
        }
    }

    public class GradientStop
    {
        public GradientStop(ColorBase color, double offset)
        {
            this.Color = color;
            this.Offset = offset;
        }

        public ColorBase Color { get; private set; }

        public double Offset { get; private set; }
    }

    public class LinearGradient : ColorBase
    {
        public LinearGradient(Point startPoint, Point endPoint)
        {
            this.StartPoint = startPoint;
            this.EndPoint = endPoint;
            this.GradientStops = new List<GradientStop>();
        }

        public Point StartPoint { get; private set; }

        public Point EndPoint { get; private set; }

        public List<GradientStop> GradientStops { get; private set; }
    }
}

namespace Telerik.Documents.Fixed.Model.Data
{
    public class MatrixPosition
    {
        private System.Windows.Media.Matrix matrix = System.Windows.Media.Matrix.Identity;

        public System.Windows.Media.Matrix Matrix
        {
            get { return this.matrix; }
        }

        public void Translate(double offsetX, double offsetY)
        {
            this.matrix.Translate(offsetX, offsetY);
        }

        internal MatrixPosition Clone()
        {
            return new MatrixPosition { matrix = this.matrix };
        }
    }
}

namespace Telerik.Documents.Fixed.Model.Editing.Flow
{
    public enum UnderlinePattern
    {
        None,
        Single
    }
}

namespace Telerik.Documents.Fixed.Model.Editing
{
    public class GraphicProperties
    {
        public GraphicProperties()
        {
            this.StrokeColor = new RgbColor(255, 0, 0, 0);
            this.FillColor = new RgbColor(255, 0, 0, 0);
        }

        public ColorBase StrokeColor { get; set; }

        public ColorBase FillColor { get; set; }

        public void CopyFrom(GraphicProperties other)
        {
            this.StrokeColor = other.StrokeColor;
            this.FillColor = other.FillColor;
        }
    }

    /// <summary>
    /// The font (DejaVu Sans unless set), its size in device-independent pixels and the underline.
    /// </summary>
    public class TextProperties
    {
        public TextProperties()
        {
            this.FontSize = 12;
            // The library's TextProperties starts with the standard Helvetica font; this stub
            // starts with DejaVu Sans, which must be installed for text to render.
            this.FontName = "DejaVu Sans";
        }

        public double FontSize { get; set; }

        public UnderlinePattern UnderlinePattern { get; set; }

        public ColorBase UnderlineColor { get; set; }

        internal string FontName { get; private set; }

        internal bool IsBold { get; private set; }

        internal bool IsItalic { get; private set; }

        /// <summary>
        /// Takes the font when this machine has it; otherwise gives false and keeps the font it had.
        /// </summary>
        public bool TrySetFont(System.Windows.Media.FontFamily fontFamily, FontStyle fontStyle, FontWeight fontWeight)
        {
            bool isBold = fontWeight == FontWeight.Bold;
            bool isItalic = fontStyle == FontStyle.Italic;
            if (new FontResolver { NullIfFontNotFound = true }.ResolveTypeface(fontFamily.Source, isBold, isItalic) == null)
            {
                return false;
            }
            this.FontName = fontFamily.Source;
            this.IsBold = isBold;
            this.IsItalic = isItalic;
            return true;
        }

        public void CopyFrom(TextProperties other)
        {
            this.FontSize = other.FontSize;
            this.UnderlinePattern = other.UnderlinePattern;
            this.UnderlineColor = other.UnderlineColor;
            this.FontName = other.FontName;
            this.IsBold = other.IsBold;
            this.IsItalic = other.IsItalic;
        }

        internal XFont CreateFont()
        {
            XFontStyle style = (this.IsBold ? XFontStyle.Bold : 0) | (this.IsItalic ? XFontStyle.Italic : 0)
                | (this.UnderlinePattern == UnderlinePattern.Single ? XFontStyle.Underline : 0);
            return new XFont(this.FontName, this.FontSize, style);
        }
    }

    /// <summary>
    /// Draws on one page. Each drawing keeps the position, properties and clipping of its moment.
    /// </summary>
    public class FixedContentEditor
    {
        private readonly RadFixedPage page;
        private readonly Stack<Rect> clippings = new Stack<Rect>();
        private readonly Stack<MatrixPosition> positions = new Stack<MatrixPosition>();
        private readonly Stack<Tuple<GraphicProperties, TextProperties>> properties = new Stack<Tuple<GraphicProperties, TextProperties>>();

        /// <summary>
        /// The flag is taken for the callers' signature and changes nothing here.
        /// </summary>
        public FixedContentEditor(RadFixedPage page, bool flag)
        {
            this.page = page;
            this.Position = new MatrixPosition();
            this.GraphicProperties = new GraphicProperties();
            this.TextProperties = new TextProperties();
        }

        public MatrixPosition Position { get; set; }

        public GraphicProperties GraphicProperties { get; private set; }

        public TextProperties TextProperties { get; private set; }

        public void DrawLine(Point point1, Point point2)
        {
            XPen pen = new XPen(ToXColor(this.GraphicProperties.StrokeColor));
            this.Draw(g => g.DrawLine(pen, point1.X, point1.Y, point2.X, point2.Y));
        }

        /// <summary>
        /// Fills the rectangle with the fill colour or gradient and outlines it with the stroke colour.
        /// </summary>
        public void DrawRectangle(Rect rect)
        {
            ColorBase fill = this.GraphicProperties.FillColor;
            XPen pen = new XPen(ToXColor(this.GraphicProperties.StrokeColor));
            this.Draw(g =>
            {
                XRect area = new XRect(rect.X, rect.Y, rect.Width, rect.Height);
                FillRectangle(g, fill, area);
                g.DrawRectangle(pen, area);
            });
        }

        public void PushClipping(Rect clip)
        {
            System.Windows.Media.Matrix matrix = this.Position.Matrix;
            this.clippings.Push(new Rect(matrix.Transform(clip.TopLeft), matrix.Transform(clip.BottomRight)));
        }

        public void PopClipping()
        {
            this.clippings.Pop();
        }

        public void SaveProperties()
        {
            GraphicProperties graphic = new GraphicProperties();
            TextProperties text = new TextProperties();
            graphic.CopyFrom(this.GraphicProperties);
            text.CopyFrom(this.TextProperties);
            this.properties.Push(Tuple.Create(graphic, text));
        }

        public void RestoreProperties()
        {
            Tuple<GraphicProperties, TextProperties> saved = this.properties.Pop();
            this.GraphicProperties.CopyFrom(saved.Item1);
            this.TextProperties.CopyFrom(saved.Item2);
        }

        public void SavePosition()
        {
            this.positions.Push(this.Position.Clone());
        }

        public void RestorePosition()
        {
            this.Position = this.positions.Pop();
        }

        public void DrawBlock(Block block)
        {
            this.DrawBlock(block, new Size(double.PositiveInfinity, double.PositiveInfinity));
        }

        /// <summary>
        /// Draws the block at the position, its words wrapped at the size's width.
        /// </summary>
        public void DrawBlock(Block block, Size size)
        {
            List<Block.Line> lines = block.Layout(size.Width);
            this.Draw(g => block.Draw(g, lines));
        }

        internal static XColor ToXColor(ColorBase color)
        {
            RgbColor rgb = color as RgbColor;
            return rgb == null ? XColors.Black : XColor.FromArgb(rgb.A, rgb.R, rgb.G, rgb.B);
        }

        /// <summary>
        /// A gradient is drawn as thin bands across its direction, each of the colour mixed at its place; beyond
        /// the first and last stops the area takes their colours.
        /// </summary>
        private static void FillRectangle(XGraphics g, ColorBase fill, XRect area)
        {
            // The library writes a linear gradient into the PDF as a smooth shading, while this
            // stub paints flat colour bands that only approximate it.
            const int Bands = 32;
            LinearGradient gradient = fill as LinearGradient;
            List<GradientStop> stops = gradient == null ? null : gradient.GradientStops;
            g.DrawRectangle(new XSolidBrush(ToXColor(gradient == null ? fill : stops[0].Color)), area);
            if (gradient == null)
            {
                return;
            }
            XGraphicsState state = g.Save();
            g.IntersectClip(area);
            Vector direction = gradient.EndPoint - gradient.StartPoint;
            Vector normal = new Vector(-direction.Y, direction.X) * 1000;
            for (int i = 0; i + 1 < stops.Count; i++)
            {
                XColor from = ToXColor(stops[i].Color), to = ToXColor(stops[i + 1].Color);
                double length = stops[i + 1].Offset - stops[i].Offset;
                for (int band = 0; band < Bands; band++)
                {
                    double t = (band + 0.5) / Bands;
                    Point start = gradient.StartPoint + direction * (stops[i].Offset + length * band / Bands);
                    Point end = gradient.StartPoint + direction * (i + 2 == stops.Count && band + 1 == Bands ? 1000 : stops[i].Offset + length * (band + 1.5) / Bands);
                    XColor color = XColor.FromArgb((int)(255 * (from.A + (to.A - from.A) * t)), (int)(from.R + (to.R - from.R) * t), (int)(from.G + (to.G - from.G) * t), (int)(from.B + (to.B - from.B) * t));
                    g.DrawPolygon(new XSolidBrush(color), new[] { start + normal, start - normal, end - normal, end + normal }.Select(p => new XPoint(p.X, p.Y)).ToArray(), XFillMode.Winding);
                }
            }
            g.Restore(state);
        }

        private void Draw(Action<XGraphics> draw)
        {
            System.Windows.Media.Matrix m = this.Position.Matrix;
            Rect[] clips = this.clippings.ToArray();
            this.page.Content.Add(g =>
            {
                XGraphicsState state = g.Save();
                foreach (Rect clip in clips)
                {
                    g.IntersectClip(new XRect(clip.X, clip.Y, clip.Width, clip.Height));
                }
                g.MultiplyTransform(new XMatrix(m.M11, m.M12, m.M21, m.M22, m.OffsetX, m.OffsetY));
                draw(g);
                g.Restore(state);
            });
        }
    }

    /// <summary>
    /// Text, line breaks and images laid out in lines, with the font's own metrics.
    /// </summary>
    public class Block
    {
        private static readonly XGraphics Measurer = XGraphics.CreateMeasureContext(new XSize(1000, 1000), XGraphicsUnit.Point, XPageDirection.Downwards);
        private readonly List<Inline> inlines = new List<Inline>();

        public Block()
        {
            this.GraphicProperties = new GraphicProperties();
            this.TextProperties = new TextProperties();
        }

        public GraphicProperties GraphicProperties { get; private set; }

        public TextProperties TextProperties { get; private set; }

        public double LeftIndent { get; set; }

        public void InsertText(string text)
        {
            this.inlines.Add(new Inline { Text = text, Font = this.TextProperties.CreateFont(), Brush = new XSolidBrush(FixedContentEditor.ToXColor(this.GraphicProperties.FillColor)) });
        }

        public void InsertLineBreak()
        {
            this.inlines.Add(new Inline());
        }

        public void InsertImage(Stream stream, double width, double height)
        {
            MemoryStream copy = new MemoryStream();
            stream.CopyTo(copy);
            this.inlines.Add(new Inline { Image = copy.ToArray(), Width = width, Height = height });
        }

        public Size Measure()
        {
            return this.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity), CancellationToken.None);
        }

        public Size Measure(Size availableSize, CancellationToken cancellationToken)
        {
            List<Line> lines = this.Layout(availableSize.Width);
            return new Size(lines.Max(line => line.Width) + this.LeftIndent, lines.Sum(line => line.Height));
        }

        internal List<Line> Layout(double width)
        {
            List<Line> lines = new List<Line> { new Line() };
            foreach (Inline inline in this.inlines)
            {
                if (inline.Text == null && inline.Image == null)
                {
                    lines.Add(new Line());
                    continue;
                }
                IEnumerable<string> words = inline.Image != null ? new string[] { null } : Regex.Split(inline.Text, "(?<= )").Where(word => word.Length > 0);
                foreach (string word in words)
                {
                    Line line = lines[lines.Count - 1];
                    double wordWidth = word == null ? inline.Width : Measurer.MeasureString(word, inline.Font).Width;
                    if (line.Segments.Count > 0 && this.LeftIndent + line.Width + wordWidth > width)
                    {
                        lines.Add(line = new Line());
                    }
                    line.Segments.Add(Tuple.Create(inline, word, this.LeftIndent + line.Width));
                    line.Width += wordWidth;
                    line.Height = Math.Max(line.Height, word == null ? inline.Height : inline.Font.GetHeight());
                }
            }
            return lines;
        }

        internal void Draw(XGraphics g, List<Line> lines)
        {
            double y = 0;
            foreach (Line line in lines)
            {
                foreach (Tuple<Inline, string, double> segment in line.Segments)
                {
                    Inline inline = segment.Item1;
                    if (segment.Item2 == null)
                    {
                        g.DrawImage(XImage.FromStream(() => new MemoryStream(inline.Image)), segment.Item3, y, inline.Width, inline.Height);
                    }
                    else
                    {
                        g.DrawString(segment.Item2, inline.Font, inline.Brush, segment.Item3, y, XStringFormats.TopLeft);
                    }
                }
                y += line.Height;
            }
        }

        internal class Inline
        {
            internal string Text;
            internal XFont Font;
            internal XBrush Brush;
            internal byte[] Image;
            internal double Width;
            internal double Height;
        }

        internal class Line
        {
            internal readonly List<Tuple<Inline, string, double>> Segments = new List<Tuple<Inline, string, double>>();
            internal double Width;
            internal double Height;
        }
    }
}

namespace Telerik.Documents.Fixed.FormatProviders.Pdf
{
    using PdfSharpCore.Pdf;
    using Telerik.Documents.Fixed.Model;

    /// <summary>
    /// Writes the document with PdfSharpCore: each page in order, at its size, with what was drawn on it.
    /// </summary>
    public class PdfFormatProvider
    {
        /// <summary>
        /// The timeout is ignored in this stub, whereas the library's provider cancels an export
        /// that runs longer than it.
        /// </summary>
        public void Export(RadFixedDocument document, Stream output, TimeSpan? timeout)
        {
            PdfDocument pdf = new PdfDocument();
            pdf.Info.Author = document.DocumentInfo.Author ?? string.Empty;
            pdf.Info.Title = document.DocumentInfo.Title ?? string.Empty;
            pdf.Info.Subject = document.DocumentInfo.Description ?? string.Empty;
            foreach (RadFixedPage page in document.Pages)
            {
                PdfPage pdfPage = pdf.AddPage();
                pdfPage.Width = page.Size.Width * 0.75;
                pdfPage.Height = page.Size.Height * 0.75;
                using (XGraphics g = XGraphics.FromPdfPage(pdfPage))
                {
                    g.ScaleTransform(0.75);
                    foreach (Action<XGraphics> draw in page.Content)
                    {
                        draw(g);
                    }
                }
            }
            pdf.Save(output, false);
        }
    }
}
