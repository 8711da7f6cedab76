using System;

using Telerik.Documents.Fixed.Model;

namespace Telerik.WinControls.Export
{
    /// <summary>
    /// The exported event of written document page
    /// </summary>
    public class PageExportedEventArgs : System.EventArgs
    {
        /// <summary>
        /// The page that has just been exported.
        /// </summary>
        private RadFixedPage page;
        /// <summary>
        /// The editor that drew on that page, so handlers can add more content to it.
        /// </summary>
        private IPdfEditor editor;

        /// <summary>
        /// Stores the page and its editor for the event's handlers.
        /// </summary>
        public PageExportedEventArgs(RadFixedPage page, IPdfEditor editor)
        {
            this.page = page;
            this.editor = editor;
        }

        /// <summary>
        /// Gets the RadFixedPage.
        /// </summary>
        public RadFixedPage Page
        {
            get
            {
                return this.page;
            }
        }

        /// <summary>
        /// Gets the IPdfEditor.
        /// </summary>
        public IPdfEditor Editor
        {
            get
            {
                return this.editor;
            }
        }
    }
}
