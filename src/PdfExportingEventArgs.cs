using System;

using Telerik.Documents.Fixed.FormatProviders.Pdf;
using Telerik.Documents.Fixed.Model;

namespace Telerik.WinControls.Export
{
    /// <summary>
    /// Raised before the PDF is written, carrying the format provider and document so handlers can
    /// adjust export settings.
    /// </summary>
    public class PdfExportingEventArgs : System.EventArgs
    {
        private PdfFormatProvider formatProvider;
        private RadFixedDocument document;

        /// <summary>
        /// The exporting event of written document
        /// </summary>
        public PdfExportingEventArgs(PdfFormatProvider formatProvider, RadFixedDocument document)
        {
            this.formatProvider = formatProvider;
            this.document = document;
        }

        /// <summary>
        /// Gets the Pdf format provider.
        /// </summary>
        public PdfFormatProvider FormatProvider
        {
            get
            {
                return this.formatProvider;
            }
        }

        /// <summary>
        /// Gets the document.
        /// </summary>
        public RadFixedDocument Document
        {
            get
            {
                return this.document;
            }
        }
    }
}
