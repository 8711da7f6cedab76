/*
 * Event data that hands the worksheet exporter to handlers, so they can work with it during an
 * export.
 */
using System;
using Telerik.Documents.SpreadsheetStreaming;

namespace Telerik.WinControls.Export
{
	public class SpreadStreamWorksheetEventArgs : EventArgs
	{
		private IWorksheetExporter worksheet;

		public SpreadStreamWorksheetEventArgs(IWorksheetExporter worksheet)
		{
			this.worksheet = worksheet;
		}

		public IWorksheetExporter Worksheet
		{
			get
			{
				return this.worksheet;
			}
		}
	}
}
