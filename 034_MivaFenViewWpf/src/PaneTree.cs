/*
 * Base for objects tied to one PDF viewer: the constructor stores the viewer, which subclasses
 * read through queryToken or AttachQueue.
 */
using System.Windows.Controls;

namespace MivaFen.View.Wpf
{
    internal class PaneTree
    {
        protected PdfDocumentView queryToken;
        public PaneTree(PdfDocumentView pdfViewer)
        {
            this.queryToken = pdfViewer;
        }
        /// <summary>
        /// Pdf viewer
        /// </summary>
        internal PdfDocumentView AttachQueue
        {
            get { return queryToken; }
        }
    }
}
