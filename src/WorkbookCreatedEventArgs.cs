/*
 * Event data carrying one Workbook, set once in the constructor and exposed read-only, so handlers
 * can read or change that workbook.
 */
using System;
using Telerik.Documents.Spreadsheet.Model;

namespace Telerik.WinControls.Export
{
    public class WorkbookCreatedEventArgs : System.EventArgs
    {
        private Workbook workbook;

        public WorkbookCreatedEventArgs(Workbook workbook)
        {
            this.workbook = workbook;
        }

        public Workbook Workbook
        {
            get
            {
                return this.workbook;
            }
        }
    }
}
