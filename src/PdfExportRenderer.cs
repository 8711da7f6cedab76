/*
 * Builds a PDF from a grid of pages, and writes grid rows into a spreadsheet worksheet.
 * PdfExportRenderer keeps a RadFixedDocument, a PageMatrix of pages with their editors, and one
 * pending Block. Callers first run CreateDocumentPageMatrixEditor, then move between pages with
 * the Get*PageEditor methods, which also change the editor that block drawing uses. A block goes
 * through CreateBlock, filling, measuring and drawing, and drawing clears it; ExportDocument then
 * sets metadata, raises PdfExporting and writes the PDF. The row-info classes share indent, hidden
 * and level state in an abstract base, and each writes its content at a given worksheet row.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Media;
using Telerik.Documents.Fixed.Model;
using Telerik.Documents.Fixed.Model.Editing;
using Telerik.Documents.Fixed.Model.Editing.Flow;
using Telerik.Documents.Fixed.FormatProviders.Pdf;
using System.IO;
using Telerik.Documents.Fixed.Model.Data;
using System.Threading;
using Telerik.WinControls.UI.Export;

namespace Telerik.WinControls.Export
{
    /// <summary>
    /// Keeps state between calls: the document, the page matrix, the editor of the page chosen last
    /// and the pending block. Every matrix, block and export call depends on
    /// CreateDocumentPageMatrixEditor having run first.
    /// </summary>
    public class PdfExportRenderer : IPdfExportRenderer
    {
        /// <summary>
        /// Set only by CreateDocumentPageMatrixEditor; ExportDocument writes this instance.
        /// </summary>
        RadFixedDocument document;
        /// <summary>
        /// Follows the page returned by the last page-getter call, so switching pages changes where
        /// DrawBlock draws and whose properties ApplyEditorGraphicAndTextPropertiesToBlock copies.
        /// </summary>
        FixedContentEditor editor;
        PageMatrix matrix;
        /// <summary>
        /// The block being built; DrawBlock sets it to null, so CreateBlock must run again before
        /// the next block is filled.
        /// </summary>
        Telerik.Documents.Fixed.Model.Editing.Block block;

        public FixedContentEditor Editor
        {
            get 
            {
                return this.editor;
            }
        }

        #region IPdfExportRenderer Members

        /// <summary>
        /// Reads and writes the matrix's currentRow field directly; GetRightPageEditor builds its
        /// target from these row and column fields.
        /// </summary>
        int IPdfExportRenderer.CurrentMatrixRow 
        {
            get
            {
                return matrix.currentRow;
            }
            set
            {
                matrix.currentRow = value;
            }
        }

        int IPdfExportRenderer.CurrentMatrixColumn
        {
            get
            {
                return matrix.currentColumn;
            }
            set
            {
                matrix.currentColumn = value;
            }
        }
        
        /// <summary>
        /// Starts a new document holding one page at row 0, column 0. The WinForms size is copied
        /// to a WPF size with no unit scaling, for both the page and the matrix. The page's editor
        /// goes back to the caller through the ref argument and also becomes this.editor.
        /// </summary>
        public virtual void CreateDocumentPageMatrixEditor(SizeF pageSize, ref IPdfEditor pdfEditor)
        {
            this.document = new RadFixedDocument(false);

            ExtendedPage page = new ExtendedPage();
            page.Row = 0;
            page.Column = 0;
            page.page = new RadFixedPage();
            page.page.Size = this.ConvertWinFormsSizeToWpfSize(pageSize);
            page.editor = new PdfEditor(page.page);
            pdfEditor = page.editor;
            this.editor = page.editor;

            matrix = new PageMatrix(document, page, ConvertWinFormsSizeToWpfSize(pageSize));
        }

        /// <summary>
        /// Makes this.editor match the matrix's current page again, so blocks drawn next land on
        /// that page.
        /// </summary>
        public virtual IPdfEditor GetCurrentPageEditor() 
        {
            ExtendedPage currentPage = matrix.GetCurrentPage();
            this.editor = currentPage.editor;

            return currentPage.editor;
        }

        /// <summary>
        /// Asks the matrix for the page in the next row at column 0, the start of the row below the
        /// current page, and makes its editor the active one.
        /// </summary>
        public virtual IPdfEditor GetDownPageEditor() 
        {
            ExtendedPage currentPage = matrix.GetCurrentPage();

            ExtendedPage downPage = matrix.GetDownPage(currentPage.Row + 1, 0);
            this.editor = downPage.editor;
            return downPage.editor;
        }

        /// <summary>
        /// Targets the next column in the matrix's current row; with currentRow 1 and currentColumn
        /// 2 it asks for row 1, column 3.
        /// </summary>
        public virtual IPdfEditor GetRightPageEditor()
        {
            ExtendedPage rightPage = matrix.GetRightPage(matrix.currentRow, matrix.currentColumn + 1);
            this.editor = rightPage.editor;

            return rightPage.editor;
        }

        public virtual void AddMatrixPagesLeftRight()
        {
            matrix.AddPagesLeftRight();
        }

        public virtual void AddMatrixPagesUpDown() 
        {
            matrix.AddPagesUpDown();
        }

        public virtual bool IsMatrixCurrentPageLastOnRow()
        {
            return matrix.IsCurrentPageLastOnRow();
        }

        public virtual int GetCurrentPageNumber() 
        {
            return matrix.GetCurrentPageNumber();
        }

        /// <summary>
        /// Replaces any pending block; a block that was never drawn is dropped.
        /// </summary>
        public virtual void CreateBlock()
        {
            this.block = new Telerik.Documents.Fixed.Model.Editing.Block();
        }

        /// <summary>
        /// Copies the active editor's graphic and text state, so call it after choosing the page
        /// and setting the editor's properties, and after CreateBlock.
        /// </summary>
        public virtual void ApplyEditorGraphicAndTextPropertiesToBlock() 
        {
            this.block.GraphicProperties.CopyFrom(this.editor.GraphicProperties);
            this.block.TextProperties.CopyFrom(this.editor.TextProperties);
        }

        public virtual void SetBlockLeftIndent(double indent) 
        {
            this.block.LeftIndent = indent;
        }

        public virtual void InsertBlockText(string text) 
        {
            this.block.InsertText(text);
        }

        public virtual void InsertBlockLineBreak() 
        {
            this.block.InsertLineBreak();
        }

        public virtual void InsertBlockImage(Stream stream, double width, double height) 
        {
            this.block.InsertImage(stream, width, height);
        }

        /// <summary>
        /// Measures the block with no size limit and narrows the WPF double size to float.
        /// </summary>
        public virtual SizeF MeasureBlock() 
        {
            System.Windows.Size wpfSize = this.block.Measure();
            return new SizeF((float)wpfSize.Width, (float)wpfSize.Height);
        }

        /// <summary>
        /// Measures within the given available size; CancellationToken.None means measuring cannot
        /// be cancelled.
        /// </summary>
        public virtual SizeF MeasureBlock(SizeF size) 
        {
            System.Windows.Size wpfSize = this.block.Measure(new System.Windows.Size(size.Width, size.Height), CancellationToken.None);
            return new SizeF((float)wpfSize.Width, (float)wpfSize.Height);
        }

        /// <summary>
        /// Draws on the active editor at its current position, then clears the block.
        /// </summary>
        public virtual void DrawBlock() 
        {
            this.editor.DrawBlock(this.block);
            this.block = null;
        }

        /// <summary>
        /// Draws the block within the given size on the active editor, then clears it like the
        /// overload above.
        /// </summary>
        public virtual void DrawBlock(SizeF size) 
        {
            this.editor.DrawBlock(this.block, new System.Windows.Size(size.Width, size.Height));
            this.block = null;
        }

        #endregion

        /// <summary>
        /// Copies the values unchanged: a 600 by 800 SizeF becomes a 600 by 800 WPF Size.
        /// </summary>
        private System.Windows.Size ConvertWinFormsSizeToWpfSize(System.Drawing.SizeF size)
        {
            return new System.Windows.Size(size.Width, size.Height);
        }

        #region Export events

        public event PageExportedEventHandler PageExported;

        /// <summary>
        /// Raises the event only when a handler is attached.
        /// </summary>
        protected virtual void OnPageExported(PageExportedEventArgs e)
        {
            if (this.PageExported != null)
                this.PageExported(this, e);
        }

        public event PdfExportingEventHandler PdfExporting;

        protected virtual void OnPdfExporting(PdfExportingEventArgs e) 
        {
            if (this.PdfExporting != null)
            {
                this.PdfExporting(this, e);
            }
        }

        #endregion

        #region Helper Renderer Methods

        /// <summary>
        /// For each page of the current matrix row, saves the editor's position and properties,
        /// sets a new MatrixPosition, raises PageExported with that page and editor, then restores
        /// both. The restore keeps what handlers draw or change from moving later drawing on the
        /// same editor.
        /// </summary>
        public virtual void CallCurrentRowPageExported() 
        {
            foreach (ExtendedPage item in matrix.GetCurrentRowPages())
            {
                item.editor.SavePosition();
                item.editor.SaveProperties();
                item.editor.Position = new MatrixPosition();
                OnPageExported(new PageExportedEventArgs(item.page, item.editor));
                item.editor.RestorePosition();
                item.editor.RestoreProperties();
            }
        }

        /// <summary>
        /// Metadata is set before PdfExporting is raised, so handlers see it and can change it or
        /// the provider before the document is written to the stream.
        /// </summary>
        public virtual void ExportDocument(Stream stream, string author, string title, string description) 
        {
            PdfFormatProvider formatProvider = new PdfFormatProvider();
            this.document.DocumentInfo.Author = author;
            this.document.DocumentInfo.Title = title;
            this.document.DocumentInfo.Description = description;
            OnPdfExporting(new PdfExportingEventArgs(formatProvider, this.document));
            formatProvider.Export(this.document, stream, null);
        }

        #endregion
    }
    #region Classes

    /// <summary>
    /// A data row: cell info i goes to column IndentCells + i, as an image or as a typed value.
    /// </summary>
    class GridViewSpreadExportDataRowInfo : GridViewSpreadExportRowInfo
    {
        private List<IGridViewSpreadExportCellInfo> cellInfos;
        /// <summary>
        /// Used as both the horizontal and vertical offset of each floating image inside its cell.
        /// </summary>
        int imageOffset = 2;
        public GridViewSpreadExportDataRowInfo(int indent, List<IGridViewSpreadExportCellInfo> cellInfos, bool exportAsHidden,
            int hierarchyLevel)
            : base(indent, exportAsHidden, hierarchyLevel)
        {
            this.cellInfos = cellInfos;
        }

        public List<IGridViewSpreadExportCellInfo> CellInfos
        {
            get { return this.cellInfos; }
            set { this.cellInfos = value; }
        }

        /// <summary>
        /// The sheet must be a Worksheet. With IndentCells 2, the third cell info (i = 2) is
        /// written at column 4.
        /// </summary>
        public override void AddToWorksheet(object sheet, int rowIndex)
        {
            Telerik.Documents.Spreadsheet.Model.Worksheet worksheet = sheet as Telerik.Documents.Spreadsheet.Model.Worksheet;
            for (int i = 0; i < this.CellInfos.Count; i++)
            {
                IGridViewSpreadExportCellInfo cellInfo = this.CellInfos[i];

                Telerik.Documents.Spreadsheet.Model.CellSelection cellSelection = worksheet.Cells[rowIndex, IndentCells + i];
                // The format is applied to the cell even when the value turns out to be an image.
                if (cellInfo.ExportFormat != null)
                {
                    cellSelection.SetFormat(new Telerik.Documents.Spreadsheet.Model.CellValueFormat(cellInfo.ExportFormat));
                }

                // An image may come as an Image or as raw bytes, which are turned into an Image
                // with ImageHelper.
                Image cellInfoImage = cellInfo.Value as Image;
                byte[] bytes = cellInfo.Value as byte[];

                if (cellInfoImage == null && bytes != null)
                {
                    cellInfoImage = ImageHelper.GetImageFromBytes(bytes);
                }
                if (cellInfoImage != null)
                {
                    // The image is encoded to bytes again and placed as a floating image the size
                    // of the image, unrotated, tagged with the "png" extension.
                    System.Drawing.ImageConverter converter = new System.Drawing.ImageConverter();                    
                    bytes = (byte[])converter.ConvertTo(cellInfoImage, typeof(byte[]));
                    CreateFloatingImage(worksheet, rowIndex, IndentCells + i, imageOffset, imageOffset, bytes, "png",
                        cellInfoImage.Width, cellInfoImage.Height, 0);
                    // Only an Image made here from bytes is disposed; an Image that was itself the
                    // cell value is left alone.
                    if (cellInfoImage != cellInfo.Value)
                    {
                        cellInfoImage.Dispose();
                    }
                }
                else
                {
                    this.SetValueForCellSelection(cellSelection, cellInfo);
                }

                // Sets the row height to zero inside the loop, repeating once per cell; a row with
                // no cell infos is not hidden.
                if (this.ExportAsHidden) 
                {
                    worksheet.Rows[rowIndex].SetHeight(new Telerik.Documents.Spreadsheet.Model.RowHeight(0, true));
                }
            }
        }

        /// <summary>
        /// Anchors a floating image at the given cell with pixel offsets, sets its source, size and
        /// rotation, and adds it to the worksheet's images.
        /// </summary>
        public virtual void CreateFloatingImage(Telerik.Documents.Spreadsheet.Model.Worksheet worksheet, int rowIndex, int columnIndex,
            int offsetX, int offsetY, byte[] bytes, string extension, int width, int height, int rotationAngle)
        {
            Telerik.Documents.Spreadsheet.Model.Shapes.FloatingImage image =
                                    new Telerik.Documents.Spreadsheet.Model.Shapes.FloatingImage(worksheet,
                                                                        new Telerik.Documents.Spreadsheet.Model.CellIndex(rowIndex, columnIndex), offsetX, offsetY);
            image.ImageSource = new Telerik.Documents.Media.ImageSource(bytes, extension);
            image.Width = width;
            image.Height = height;
            image.RotationAngle = rotationAngle;
            worksheet.Images.Add(image);
        }
    }

    /// <summary>
    /// A group header row: one merged text cell holding the group value.
    /// </summary>
    class GridViewExportGroupRowInfo : GridViewSpreadExportRowInfo
    {
        private string value;
        private int columnSpan;

        public GridViewExportGroupRowInfo(int indent, string value, int columnSpan, bool exportAsHidden, int hierarchyLevel) :
            base(indent, exportAsHidden, hierarchyLevel)
        {
            this.value = value;
            this.columnSpan = columnSpan;
        }

        public string Value
        {
            get 
            {
                return this.value; 
            }
            set 
            {
                this.value = value;
            }
        }

        public int ColumnSpan
        {
            get { return this.columnSpan;}
            set { this.columnSpan = value; }
        }

        public override void AddToWorksheet(object sheet, int rowIndex) 
        {
            Telerik.Documents.Spreadsheet.Model.Worksheet worksheet = sheet as Telerik.Documents.Spreadsheet.Model.Worksheet;
       
            // The range is inclusive, so it covers ColumnSpan + 1 columns: IndentCells 1 and
            // ColumnSpan 3 merge columns 1 through 4.
            Telerik.Documents.Spreadsheet.Model.CellSelection cellSelection =   worksheet.Cells[rowIndex, IndentCells, rowIndex, IndentCells+ColumnSpan];
            cellSelection.Merge();
            // The "@" text format keeps the group value as text.
            cellSelection.SetFormat(new Telerik.Documents.Spreadsheet.Model.CellValueFormat("@"));
            cellSelection.SetValue(value);
          
            if (this.ExportAsHidden) 
            {
                worksheet.Rows[rowIndex].SetHeight(new Telerik.Documents.Spreadsheet.Model.RowHeight(0, true));
            }
        }
    }

    /// <summary>
    /// Shared state and value-writing helpers for worksheet rows; subclasses put their content at a
    /// row index in AddToWorksheet.
    /// </summary>
    internal abstract class GridViewSpreadExportRowInfo : IGridViewSpreadExportRowInfo
    {
        #region Fields

        /// <summary>
        /// Column offset where the row's first cell is written.
        /// </summary>
        private int indentCells;
        private bool exportAsHidden;
        private int hierarchyLevel;

        #endregion

        public GridViewSpreadExportRowInfo(int indent, bool exportAsHidden, int hierarchyLevel)
        {
            this.indentCells = indent;
            this.exportAsHidden = exportAsHidden;
            this.hierarchyLevel = hierarchyLevel;
        }

        #region Properties

        public int IndentCells
        {
            get { return this.indentCells; }
            set { this.indentCells = value; }
        }

        public bool ExportAsHidden
        {
            get { return this.exportAsHidden; }
            set { this.exportAsHidden = value; }
        }

        public int HierarchyLevel
        {
            get { return this.hierarchyLevel; }
            set { this.hierarchyLevel = value; }
        }

        #endregion

        public abstract void AddToWorksheet(object sheet, int rowIndex);

        #region Helper Methods

        /// <summary>
        /// Writes value as dataType and returns once written; when parsing fails, the Number,
        /// DateTime and Boolean cases break out without setting anything, leaving the cell
        /// unchanged. Numbers and booleans are parsed from the value's current-culture string, so
        /// 12.5 gives the number 12.5 and "True" gives true.
        /// </summary>
        public void SetCellSelectionValue(Telerik.Documents.Spreadsheet.Model.CellSelection cellSelection, DataType dataType, object value, bool isCellFormatted = false) 
        {
            switch (dataType)
            {
                case DataType.Number:
                    double number = 0;
                    if (double.TryParse(Convert.ToString(value), out number))
                    {
                        cellSelection.SetValue(number);
                        return;
                    }
                    break;
                // A DateTime value is used directly; any other value is parsed from its
                // invariant-culture string.
                case DataType.DateTime:
                    DateTime date = DateTime.MinValue;
                    bool isDateTimeType = value is DateTime;
                    if (isDateTimeType)
                        date = (DateTime)value;
                    if (isDateTimeType || DateTime.TryParse(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture), out date))
                    {
                        // Dates before 1900 are written as their invariant-culture text, not as a
                        // date: a value of 1850-03-01 becomes a string.
                        if (date.Year < 1900)
                        {
                            cellSelection.SetValue(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
                        }
                        else 
                        {
                            cellSelection.SetValue(date);
                        }
                        return;
                    }
                    break;
                case DataType.Boolean:
                    bool boolean = false;
                    if (bool.TryParse(Convert.ToString(value), out boolean))
                    {
                        cellSelection.SetValue(boolean);
                        return;
                    }
                    break;
                // Nothing is written for a null value or null selection. A formatted cell receives
                // the plain string; otherwise an explicit text cell value is created from it.
                case DataType.Text:
                default:
                    if (cellSelection != null && value != null)
                    {
                        if (isCellFormatted)
                        {
                            cellSelection.SetValue(value.ToString());
                        }
                        else
                        {
                            cellSelection.SetValue(Telerik.Documents.Spreadsheet.Model.CellValueFactory.CreateTextCellValue(value.ToString()));
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Used by data rows for every non-image cell; picks the data type from the cell's format
        /// type and passes the raw value on unchanged.
        /// </summary>
        internal void SetValueForCellSelection(Telerik.Documents.Spreadsheet.Model.CellSelection cellSelection, IGridViewSpreadExportCellInfo cellInfo)
        {
            // Maps each DisplayFormatType to a data type: None and Text are text, the number formats
            // are numbers, and the date and time formats are dates. Any other value is text, and it
            // is treated as formatted when an export format string is present.
            switch(cellInfo.ExportFormatType)
            {
                case DisplayFormatType.None:
                case DisplayFormatType.Text:
                    this.SetCellSelectionValue(cellSelection, DataType.Text, cellInfo.Value);
                    return;
                case DisplayFormatType.Currency:
                case DisplayFormatType.Fixed:
                case DisplayFormatType.Standard:
                case DisplayFormatType.Percent:
                case DisplayFormatType.Scientific:
                    this.SetCellSelectionValue(cellSelection, DataType.Number, cellInfo.Value);
                    return;
                case DisplayFormatType.GeneralDate:
                case DisplayFormatType.LongDate:
                case DisplayFormatType.ShortDate:
                case DisplayFormatType.LongTime:
                case DisplayFormatType.ShortTime:
                case DisplayFormatType.FullDateTime:
                case DisplayFormatType.MediumDate:
                case DisplayFormatType.MediumTime:
                case DisplayFormatType.SortableDateTime:
                    this.SetCellSelectionValue(cellSelection, DataType.DateTime, cellInfo.Value);
                    return;
                default:
                    this.SetCellSelectionValue(cellSelection, DataType.Text, cellInfo.Value, !string.IsNullOrEmpty(cellInfo.ExportFormat));
                    return;
            }
        }

        #endregion
    }
    #endregion
}
