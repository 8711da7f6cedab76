/*
 * Event data that hands the workbook exporter to handlers, so they can read or change it during an
 * export.
 */
using System;
using Telerik.Documents.SpreadsheetStreaming;

namespace Telerik.WinControls.Export
{
	public class SpreadStreamWorkbookEventArgs : EventArgs
	{
		private IWorkbookExporter workbook;

		public SpreadStreamWorkbookEventArgs(IWorkbookExporter workbook)
		{
			this.workbook = workbook;
		}

		public IWorkbookExporter Workbook
		{
			get
			{
				return this.workbook;
			}
		}
	}
}
