/*
 * Writes a fixed three-row, five-column table to files in an output folder and prints each file's
 * path. The spreadsheet renderer is used once for each of five formats, including PDF, and fills a
 * single sheet cell by cell. The PDF renderer then lays the same data out as text blocks on a page
 * matrix, with three columns on the first page and the remaining two on the page to its right.
 * Header, Types and Rows are read by both exports through a shared column index.
 */
using System;
using System.Drawing;
using System.IO;
using Telerik.WinControls.Export;

namespace Example
{
    /// <summary>
    /// Exports a small table with each spreadsheet format and as a two-page PDF document, and prints each file's path.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Header, Types and each row of Rows must have the same length, because one column index
        /// reads all three.
        /// </summary>
        private static readonly string[] Header = { "Name", "Amount", "Date", "Active", "Web" };

        /// <summary>
        /// Each entry tells SetCellSelectionValue how to store the value in the same column of
        /// Rows.
        /// </summary>
        private static readonly DataType[] Types = { DataType.Text, DataType.Double, DataType.DateTime, DataType.Boolean, DataType.Text };

        private static readonly object[][] Rows =
        {
            new object[] { "Alice", 12.5, new DateTime(2024, 1, 15), true, "https://example.com/alice" },
            new object[] { "Bob", 7, new DateTime(2024, 2, 29), false, "https://example.com/bob" },
            new object[] { "Carol", 1250.75, new DateTime(2024, 3, 31), true, "https://example.com/carol" }
        };

        private static void Main(string[] args)
        {
            // The first argument names the output folder; without one, "out" is used, relative to
            // the working directory.
            string outDir = args.Length > 0 ? args[0] : "out";
            // This runs before any File.Create, which needs the folder; it also passes when the
            // folder already exists.
            Directory.CreateDirectory(outDir);
            foreach (SpreadExportFormat format in new[] { SpreadExportFormat.Xlsx, SpreadExportFormat.Xls, SpreadExportFormat.Csv, SpreadExportFormat.Txt, SpreadExportFormat.Pdf })
            {
                Console.WriteLine(ExportTable(outDir, format));
            }
            Console.WriteLine(ExportDocument(outDir));
        }

        private static string ExportTable(string outDir, SpreadExportFormat format)
        {
            ISpreadExportRenderer renderer = new SpreadExportRenderer();
            renderer.RegisterFormatProvider(format);
            // The object from GetFileExtension is appended to "table" as its string form.
            string path = Path.Combine(outDir, "table" + renderer.GetFileExtension(format));
            renderer.CreateWorkbook();
            renderer.AddWorksheet("Table");
            for (int column = 0; column < Header.Length; column++)
            {
                // The header goes in sheet row 0. Its value is set first, and its style is created
                // while the header cell is still the current selection.
                renderer.CreateCellSelection(0, column);
                renderer.SetCellSelectionValue(DataType.Text, Header[column]);
                renderer.CreateCellStyleInfo(Color.SteelBlue, Color.White, FontFamily.GenericSansSerif, 11, true, false, false,
                    ContentAlignment.MiddleCenter, false, BorderBoxStyle.SingleBorder, Color.Black, Color.Black, Color.Black, Color.Black, Color.Black);
                renderer.SetWorksheetColumnWidth(column, 140, true);
                for (int row = 0; row < Rows.Length; row++)
                {
                    // Data rows sit one below their index because row 0 holds the header, so
                    // Rows[2] lands in sheet row 3.
                    renderer.CreateCellSelection(row + 1, column);
                    renderer.SetCellSelectionValue(Types[column], Rows[row][column]);
                    // Only the last column, Web, gets a hyperlink, added while that data cell is
                    // selected.
                    if (column == Header.Length - 1)
                    {
                        renderer.AddHyperlink((string)Rows[row][column]);
                    }
                }
            }
            // File.Create overwrites an existing file, and the stream is closed once Export
            // returns.
            using (FileStream stream = File.Create(path))
            {
                renderer.Export(stream);
            }
            return path;
        }

        private static string ExportDocument(string outDir)
        {
            string path = Path.Combine(outDir, "document.pdf");
            IPdfExportRenderer renderer = new PdfExportRenderer();
            IPdfEditor editor = null;
            // The editor starts as null and is passed by ref; the loop then uses it as the first
            // page's editor.
            renderer.CreateDocumentPageMatrixEditor(new SizeF(600, 300), ref editor);
            for (int page = 0; page < 2; page++)
            {
                // Page 0 keeps that editor, and page 1 draws with the editor of the page to its
                // right.
                editor = page == 0 ? editor : renderer.GetRightPageEditor();
                // Columns are split in threes: page 0 takes 0 to 2 (Name, Amount, Date), and page
                // 1 takes 3 up to the Math.Min cap of 5 (Active, Web).
                int firstColumn = page * 3, lastColumn = Math.Min(firstColumn + 3, Header.Length);
                // The bound is inclusive because row 0 is the header, followed by the three data
                // rows.
                for (int row = 0; row <= Rows.Length; row++)
                {
                    editor.TrySetFont("DejaVu Sans", row == 0 ? FontStyle.Bold : FontStyle.Regular);
                    for (int column = firstColumn; column < lastColumn; column++)
                    {
                        // Cells are 170 apart across and 30 apart down from (40, 40); for example,
                        // page 1, column 4, row 2 lands at (210, 100).
                        editor.CreateMatrixPosition(40 + (column - firstColumn) * 170, 40 + row * 30);
                        renderer.CreateBlock();
                        // The block takes the editor's current font, set just above, so header
                        // blocks are bold.
                        renderer.ApplyEditorGraphicAndTextPropertiesToBlock();
                        // Data rows read Rows[row - 1] to skip the header row.
                        renderer.InsertBlockText(row == 0 ? Header[column] : Text(Rows[row - 1][column]));
                        renderer.DrawBlock(new SizeF(160, 30));
                    }
                }
                // The position is reset before the line is drawn, so the line's coordinates are
                // not offset by the last cell's position.
                editor.CreateMatrixPosition();
                // A rule at y 65 runs under the header, 170 wide per column: to x 550 on page 0
                // and to x 380 on page 1.
                editor.DrawLine(new PointF(40, 65), new PointF(40 + (lastColumn - firstColumn) * 170, 65));
            }
            // Both pages are added left to right, only after their content has been drawn.
            renderer.AddMatrixPagesLeftRight();
            using (FileStream stream = File.Create(path))
            {
                renderer.ExportDocument(stream, "Example", "Table", "A small table on two pages");
            }
            return path;
        }

        private static string Text(object value)
        {
            // Dates become yyyy-MM-dd, for example 2024-01-15. Other values use Convert.ToString
            // with the current culture, so 1250.75 may be written with a comma and true as "True".
            return value is DateTime ? ((DateTime)value).ToString("yyyy-MM-dd") : Convert.ToString(value);
        }
    }
}
