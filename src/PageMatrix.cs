/*
 * Keeps a grid of PDF pages, stored as rows of pages, for content that spans more than one page
 * across or down. Callers move through the grid with GetRightPage and GetDownPage. These append a
 * new default-size page with its own PdfEditor when asked for the slot just past the end, and they
 * update the currentRow/currentColumn cursor that GetCurrentPage and the other queries read. Pages
 * join the document only when AddPagesUpDown or AddPagesLeftRight is called, each in its own
 * order.
 */
using System;
using System.Linq;

using Telerik.Documents.Fixed.Model;
using System.Windows;
using Telerik.Documents.Fixed.Model.ColorSpaces;
using System.Collections.Generic;

namespace Telerik.WinControls.Export
{
    /// <summary>
    /// Pairs a page with its editor and its position in the grid.
    /// </summary>
    internal class ExtendedPage
    {
        internal int Row;
        internal int Column;
        internal RadFixedPage page;
        internal PdfEditor editor;
    }
    internal class PageMatrix
    {
        private List<List<ExtendedPage>> pages;
        private RadFixedDocument document;
        private Size defaultPageSize;
        /// <summary>
        /// The cursor read by GetCurrentPage, IsCurrentPageLastOnRow, GetCurrentRowPages and
        /// GetCurrentPageNumber. Both values start at 0, the first page.
        /// </summary>
        internal int currentRow;
        internal int currentColumn;

        internal ExtendedPage this[int rowIndex, int colIndex]
        {
            get
            {
                return this.pages[rowIndex][colIndex];
            }
        }

        internal PageMatrix(RadFixedDocument document, ExtendedPage firstPage, Size defaultPageSize)
        {
            this.pages = new List<List<ExtendedPage>>();
            this.pages.Add(new List<ExtendedPage>() { firstPage });
            this.document = document;
            this.defaultPageSize = defaultPageSize;
        }

        /// <summary>
        /// Returns null when the row does not exist or pageNumber is more than one past the row's
        /// end. For example, if row 0 has 2 pages, asking for column 2 appends a page, asking for 5
        /// returns null, and asking for 1 returns the existing page and moves the cursor there. The
        /// currentRow value is not changed.
        /// </summary>
        internal ExtendedPage GetRightPage(int rowNumber, int pageNumber)
        {
            ExtendedPage result = null;

            if (pages.Count <= rowNumber)
            {
                return result;
            }

            if (pages[rowNumber].Count < pageNumber)
            {
                return result;
            }

            if (pages[rowNumber].Count == pageNumber)
            {
                var newPage = new ExtendedPage()
                {
                    Row = rowNumber,
                    Column = pageNumber,
                    page = new RadFixedPage()
                    {
                        Size = this.defaultPageSize
                    }
                };
                newPage.editor = new PdfEditor(newPage.page);
                pages[rowNumber].Add(newPage);
                currentColumn++;
                return newPage;
            }
            
            currentColumn = pageNumber;
            return pages[rowNumber][pageNumber];
        }

        /// <summary>
        /// Appends a new row holding one page when rowNumber is past the last row. Otherwise it
        /// moves currentRow and returns the existing page, where indexing throws
        /// ArgumentOutOfRangeException if that row has no such column.
        /// </summary>
        internal ExtendedPage GetDownPage(int rowNumber, int pageNumber)
        {
            if (this.pages.Count - 1 < rowNumber)
            {
                var newPage = new ExtendedPage()
                {
                    Row = rowNumber,
                    Column = pageNumber,
                    page = new RadFixedPage()
                    {
                        Size = this.defaultPageSize
                    }
                };
                newPage.editor = new PdfEditor(newPage.page);
                this.pages.Add(new List<ExtendedPage>() { newPage });
                this.currentRow++;
                return newPage;
            }

            this.currentRow = rowNumber;
            return this.pages[rowNumber][pageNumber];            
        }

        /// <summary>
        /// Adds pages column by column and skips rows too short for a column. For example, with
        /// rows of 3 and 2 pages, the order is r0c0, r1c0, r0c1, r1c1, r0c2.
        /// </summary>
        internal void AddPagesUpDown()
        {
            int maxPageNumber = 0;

            for (int i = 0; i < pages.Count; i++)
            {
                if (pages[i].Count > maxPageNumber)
                {
                    maxPageNumber = pages[i].Count;
                }
            }

            for (int i = 0; i < maxPageNumber; i++)
            {
                for (int j = 0; j < pages.Count; j++)
                {
                    if (i < pages[j].Count && pages[j][i] != null)
                    {
                        this.document.Pages.Add(this.pages[j][i].page);
                    }
                }
            }
        }

        /// <summary>
        /// Adds pages row by row, left to right within each row.
        /// </summary>
        internal void AddPagesLeftRight()
        {
            for (int i = 0; i < this.pages.Count; i++)
            {
                for (int j = 0; j < pages[i].Count; j++)
                {
                    this.document.Pages.Add(this.pages[i][j].page);
                }
            }
        }

        internal ExtendedPage GetCurrentPage()
        {
            return this.pages[this.currentRow][this.currentColumn];
        }

        internal bool IsCurrentPageLastOnRow()
        {
            return this.pages[this.currentRow].Count == this.currentColumn + 1;
        }

        internal IEnumerable<ExtendedPage> GetCurrentRowPages()
        {
            return this.pages[this.currentRow];
        }

        /// <summary>
        /// Returns -1 when the cursor lies outside the grid. Rows below the first use the previous
        /// row's length for every earlier row. For example, with rows of 3 pages and the cursor at
        /// row 2, column 1, the result is 2*3+1+1 = 8.
        /// </summary>
        internal int GetCurrentPageNumber()
        {
            int row = this.currentRow;
            int col = this.currentColumn;

            if (row + 1 > this.pages.Count || col + 1 > this.pages[row].Count)
            {
                return -1;
            }

            if (row == 0)
            {
                return col + 1;
            }

            int pagesOnRow = this.pages[row - 1].Count;

            int pageNumber = row * pagesOnRow + col + 1;

            return pageNumber;
        }
    }
}
