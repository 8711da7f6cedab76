/*
 * Tests the PDF export renderer from drawing through to the finished file. Each test builds a
 * renderer over a 400x200 page matrix, either through NewRenderer or directly. It moves between
 * matrix pages and draws text blocks and shapes through the editor. Export then writes the
 * document to memory and reopens it with PdfPig to check text, page size, fonts, images and paths.
 * Every test calls AddMatrixPagesLeftRight or AddMatrixPagesUpDown before exporting, and the page
 * order checked afterwards follows that call.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Telerik.Documents.Fixed.Model.ColorSpaces;
using Telerik.Documents.Fixed.Model.Editing;
using Telerik.WinControls.Export;
using UglyToad.PdfPig;
using Xunit;

namespace TelerikExport.Tests
{
    public class PdfExportTests
    {
        [Fact]
        public void ExportsDocumentOfSeveralPages()
        {
            // The concrete exporter is kept so its events can be subscribed; the interface
            // reference is used for drawing and matrix navigation.
            PdfExportRenderer exporter = new PdfExportRenderer();
            IPdfExportRenderer renderer = exporter;
            IPdfEditor editor = null;
            // The editor starts as null and comes back through the ref argument as the editor of
            // the first page, at row 0 and column 0.
            renderer.CreateDocumentPageMatrixEditor(new SizeF(400, 200), ref editor);
            DrawText(renderer, "Aa");
            renderer.GetRightPageEditor();
            DrawText(renderer, "Bb");
            // After one move right, the second page is expected to close row 0, so this matrix is
            // two pages wide.
            Assert.True(renderer.IsMatrixCurrentPageLastOnRow());
            var exported = new List<int>();
            // The handler records each page it is raised for, expects the editor offset to be back
            // at zero, and then draws "Foot" at y 100. The count of two distinct pages asserted
            // later shows it ran once for each of the two row-0 pages.
            exporter.PageExported += (sender, e) =>
            {
                exported.Add(e.Page.GetHashCode());
                Assert.Equal(0, e.Editor.OffsetX);
                e.Editor.CreateMatrixPosition(0, 100);
                Block block = new Block();
                block.InsertText("Foot");
                ((PdfEditor)e.Editor).DrawBlock(block);
            };
            // This is raised before moving down, so only the pages of row 0 get the footer text,
            // as in "AaFoot" and "BbFoot".
            renderer.CallCurrentRowPageExported();
            renderer.GetDownPageEditor();
            // The column is set to 0 so that "Cc" lands at row 1, column 0; one move right then
            // gives row 1, column 1.
            renderer.CurrentMatrixColumn = 0;
            DrawText(renderer, "Cc");
            renderer.GetRightPageEditor();
            DrawText(renderer, "Dd");
            // Pages are numbered row by row: row 1, column 1 in a two-wide matrix is 2*1 + 1 + 1 =
            // 4.
            Assert.Equal(new[] { 1, 1, 4 }, new[] { renderer.CurrentMatrixRow, renderer.CurrentMatrixColumn, renderer.GetCurrentPageNumber() });
            // The up-down order walks column by column, which is why the expected text order is
            // AaFoot, Cc, BbFoot, Dd.
            renderer.AddMatrixPagesUpDown();
            bool exporting = false;
            // The handler must be attached before Export, because the event is raised while
            // exporting; the flag only becomes true if the event carries a document.
            exporter.PdfExporting += (sender, e) => exporting = e.Document != null;
            using (PdfDocument pdf = Export(renderer))
            {
                Assert.True(exporting);
                Assert.Equal(2, exported.Distinct().Count());
                Assert.Equal(new[] { "AaFoot", "Cc", "BbFoot", "Dd" }, pdf.GetPages().Select(page => page.Text));
                // The 400x200 matrix page size comes out scaled by 0.75, as 300x150 in the PDF.
                Assert.All(pdf.GetPages(), page => Assert.Equal(new[] { 300.0, 150.0 }, new[] { page.Width, page.Height }));
                // The three strings passed in Export become the author, title and subject of the
                // document information.
                Assert.Equal(new[] { "me", "Title", "About" }, new[] { pdf.Information.Author, pdf.Information.Title, pdf.Information.Subject });
            }
        }

        [Fact]
        public void WritesTextBlocks()
        {
            IPdfExportRenderer renderer = NewRenderer(out IPdfEditor editor);
            // The font size is set on the editor and reaches the block only because
            // ApplyEditorGraphicAndTextPropertiesToBlock copies the editor's properties.
            editor.SetTextFontSize(20);
            renderer.CreateBlock();
            renderer.ApplyEditorGraphicAndTextPropertiesToBlock();
            renderer.InsertBlockText("short");
            // Measuring with no size bound keeps the text on one line, so adding words widens the
            // block without making it taller.
            SizeF shortSize = renderer.MeasureBlock();
            renderer.InsertBlockText(" and longer words");
            SizeF longSize = renderer.MeasureBlock();
            // A width bound of 120 forces wrapping, so the result must fit within 120 and span at
            // least two lines.
            SizeF wrapped = renderer.MeasureBlock(new SizeF(120, 500));
            Assert.True(longSize.Width > shortSize.Width);
            Assert.Equal(shortSize.Height, longSize.Height);
            Assert.True(wrapped.Width <= 120 && wrapped.Height >= 2 * longSize.Height);
            renderer.SetBlockLeftIndent(10);
            // The left indent adds its 10 units straight onto the measured width; the comparison
            // uses 3 decimal places.
            Assert.Equal(longSize.Width + 10, renderer.MeasureBlock().Width, 3);
            renderer.InsertBlockLineBreak();
            // After the line break, the 30x20 image starts a second line, and the block height is
            // expected to grow by exactly the image height of 20.
            renderer.InsertBlockImage(new MemoryStream(SpreadExportTests.Png()), 30, 20);
            Assert.Equal(longSize.Height + 20, renderer.MeasureBlock().Height, 3);
            // The block will be drawn at x 50, so the first word should start at (50 + 10 indent)
            // * 0.75 = 45 in PDF units.
            editor.CreateMatrixPosition(50, 60);
            renderer.DrawBlock(new SizeF(120, 500));
            renderer.AddMatrixPagesLeftRight();
            using (PdfDocument pdf = Export(renderer))
            {
                var words = pdf.GetPage(1).GetWords().ToList();
                Assert.Equal("short and longer words", string.Join(" ", words.Select(word => word.Text)));
                Assert.Equal(50 * 0.75 + 10 * 0.75, words[0].BoundingBox.Left, 0);
                // PDF y grows upward, so a smaller bottom for the last word means wrapping pushed
                // it onto a lower line.
                Assert.True(words.Last().BoundingBox.Bottom < words[0].BoundingBox.Bottom);
                Assert.Equal(1, pdf.GetPage(1).NumberOfImages);
            }
        }

        [Fact]
        public void DrawsOnPage()
        {
            IPdfExportRenderer renderer = NewRenderer(out IPdfEditor editor);
            editor.CreateMatrixPosition(10, 20);
            // Translation is added to the matrix position: 10 + 5 and 20 + 5 give offsets 15 and
            // 25.
            editor.TranslatePosition(5, 5);
            Assert.Equal(new[] { 15.0, 25.0 }, new[] { editor.OffsetX, editor.OffsetY });
            // Properties and position are saved here and restored later in reverse order, so the
            // bold font chosen below does not carry over to "Plain".
            editor.SaveProperties();
            editor.SavePosition();
            editor.SetStrokeColor(Color.Red);
            editor.SetFillColor(Color.Blue);
            editor.DrawLine(new PointF(0, 0), new PointF(100, 0));
            // The rectangle is drawn inside this 50x50 clip, which shows up as a clipping path in
            // the PDF.
            editor.PushClipping(0, 0, 50, 50);
            // The count of 3 uses the first three colours; the Empty fourth colour stays unused.
            editor.SetLinearGradient(3, new PointF(0, 0), new PointF(0, 40), Color.Red, Color.Green, Color.Blue, Color.Empty);
            editor.DrawRectangle(new PointF(0, 0), new PointF(80, 40));
            editor.PopClipping();
            // TrySetFont reports whether the family could be used. The true result depends on
            // DejaVu Sans being installed where the test runs, and an unknown family returns
            // false.
            Assert.True(editor.TrySetFont("DejaVu Sans", FontStyle.Bold));
            Assert.False(editor.TrySetFont("No Such Font 42", FontStyle.Regular));
            DrawText(renderer, "Bold");
            editor.RestorePosition();
            editor.RestoreProperties();
            editor.CreateMatrixPosition();
            DrawText(renderer, "Plain");
            renderer.AddMatrixPagesLeftRight();
            using (PdfDocument pdf = Export(renderer))
            {
                var page = pdf.GetPage(1);
                // The letter "B" is drawn after the bold font was chosen, while "P" comes after
                // RestoreProperties, so only "B" uses a bold font.
                Assert.Contains(page.Letters, letter => letter.Value == "B" && letter.FontName.Contains("Bold"));
                Assert.Contains(page.Letters, letter => letter.Value == "P" && !letter.FontName.Contains("Bold"));
                // The line and the gradient rectangle each add at least one path.
                Assert.True(page.Paths.Count >= 2);
                Assert.Contains(page.Paths, path => path.IsClipping);
            }
        }

        [Fact]
        public void MovesThroughPageMatrixAndNumbersPages()
        {
            IPdfExportRenderer renderer = NewRenderer(out IPdfEditor first);
            // The first move right creates page 2 and returns its editor, and the second creates
            // page 3, making this row three pages wide.
            IPdfEditor right = renderer.GetRightPageEditor();
            renderer.GetRightPageEditor();
            Assert.Equal(3, renderer.GetCurrentPageNumber());
            // Going back to column 1 is expected to return the very same editor object, so editors
            // are kept per matrix cell rather than rebuilt.
            renderer.CurrentMatrixColumn = 1;
            Assert.Same(right, renderer.GetCurrentPageEditor());
            // Column 1 of a three-page row is not the last one.
            Assert.False(renderer.IsMatrixCurrentPageLastOnRow());
            DrawText(renderer, "Second");
            renderer.GetDownPageEditor();
            Assert.Equal(1, renderer.CurrentMatrixRow);
            // Moving down keeps column 2, and row 1 has no page there yet, so the page number is
            // -1.
            Assert.Equal(-1, renderer.GetCurrentPageNumber());
            renderer.CurrentMatrixColumn = 0;
            // Row 1, column 0 is the fourth page created, numbered after the three pages of row 0.
            Assert.Equal(4, renderer.GetCurrentPageNumber());
            DrawText(renderer, "Fourth");
            renderer.AddMatrixPagesLeftRight();
            using (PdfDocument pdf = Export(renderer))
            {
                // Pages that were created but never drawn on still export, with empty text, in
                // row-by-row order.
                Assert.Equal(new[] { "", "Second", "", "Fourth" }, pdf.GetPages().Select(page => page.Text));
            }
        }

        [Fact]
        public void SetsGradientStopsAndReusesEqualGradient()
        {
            NewRenderer(out IPdfEditor editor);
            PdfEditor pdfEditor = (PdfEditor)editor;
            var offsets = new List<double[]>();
            // The start point moves with each count, so every pass builds a new gradient instead
            // of reusing the previous one.
            foreach (int count in new[] { 2, 3, 4, 1 })
            {
                editor.SetLinearGradient(count, new PointF(0, count), new PointF(0, 10), Color.Red, Color.Green, Color.Blue, Color.White);
                offsets.Add(((LinearGradient)pdfEditor.GraphicProperties.FillColor).GradientStops.Select(stop => stop.Offset).ToArray());
            }
            // The stop offsets are spaced evenly from 0 to 1 and rounded to two decimals, so four
            // stops give 0, 0.33, 0.67 and 1.
            Assert.Equal(new[] { 0.0, 1 }, offsets[0]);
            Assert.Equal(new[] { 0.0, 0.5, 1 }, offsets[1]);
            Assert.Equal(new[] { 0.0, 0.33, 0.67, 1 }, offsets[2]);
            // A count of 1 is expected to produce the same four offsets as a count of 4.
            Assert.Equal(offsets[2], offsets[3]);
            editor.SetLinearGradient(2, new PointF(0, 2), new PointF(0, 10), Color.Red, Color.Green, Color.Blue, Color.White);
            LinearGradient reused = (LinearGradient)pdfEditor.GraphicProperties.FillColor;
            // Same points and same first two colours: with a count of 2 the third and fourth
            // colours don't take part, so the existing gradient object is reused.
            editor.SetLinearGradient(2, new PointF(0, 2), new PointF(0, 10), Color.Red, Color.Green, Color.Empty, Color.Empty);
            Assert.Same(reused, pdfEditor.GraphicProperties.FillColor);
            // Moving the start point to x 30 makes the gradient differ, so a new object replaces
            // it.
            editor.SetLinearGradient(2, new PointF(30, 2), new PointF(30, 10), Color.Red, Color.Green, Color.Empty, Color.Empty);
            LinearGradient moved = (LinearGradient)pdfEditor.GraphicProperties.FillColor;
            Assert.NotSame(reused, moved);
            Assert.Equal(new[] { 0.0, 30 }, new[] { reused.StartPoint.X, moved.StartPoint.X });
            // Changing the second colour also rules out reuse, even though the points are
            // unchanged.
            editor.SetLinearGradient(2, new PointF(30, 2), new PointF(30, 10), Color.Red, Color.Yellow, Color.Empty, Color.Empty);
            Assert.NotSame(moved, pdfEditor.GraphicProperties.FillColor);
        }

        [Fact]
        public void SetsFontStyles()
        {
            NewRenderer(out IPdfEditor editor);
            PdfEditor pdfEditor = (PdfEditor)editor;
            editor.SetFillColor(Color.Green);
            // The font name is rejected, but the underline style is still applied to the text
            // properties.
            Assert.False(editor.TrySetFont("No Such Font 42", FontStyle.Underline));
            Assert.Equal(Telerik.Documents.Fixed.Model.Editing.Flow.UnderlinePattern.Single, pdfEditor.TextProperties.UnderlinePattern);
            // The underline colour follows the current fill colour, Green (0, 128, 0), with full
            // alpha.
            Assert.Equal(new RgbColor(255, 0, 128, 0), pdfEditor.TextProperties.UnderlineColor);
        }

        private static IPdfExportRenderer NewRenderer(out IPdfEditor editor)
        {
            IPdfExportRenderer renderer = new PdfExportRenderer();
            editor = null;
            // The renderer builds the first page over a 400x200 matrix size and hands its editor
            // back through the ref argument.
            renderer.CreateDocumentPageMatrixEditor(new SizeF(400, 200), ref editor);
            return renderer;
        }

        private static void DrawText(IPdfExportRenderer renderer, string text)
        {
            // The order matters: the block must exist before properties are copied into it, and
            // text is added before it is drawn at the current editor's position on the current
            // matrix page.
            renderer.CreateBlock();
            renderer.ApplyEditorGraphicAndTextPropertiesToBlock();
            renderer.InsertBlockText(text);
            renderer.DrawBlock();
        }

        private static PdfDocument Export(IPdfExportRenderer renderer)
        {
            // The stream is left open; ToArray copies its bytes, so PdfPig reads its own buffer,
            // and the caller disposes the returned document.
            MemoryStream stream = new MemoryStream();
            renderer.ExportDocument(stream, "me", "Title", "About");
            return PdfDocument.Open(stream.ToArray());
        }
    }
}
