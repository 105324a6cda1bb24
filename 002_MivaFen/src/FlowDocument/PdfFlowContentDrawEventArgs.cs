/*
 * Carries what draw-event handlers see: the page, the content being drawn, and three boxes. The
 * page and content are fixed at construction. The bounds have internal setters, so only the
 * library fills them, from entries 0, 1 and 2 of the layout bounds array.
 */
using MivaFen.Graphics;

namespace MivaFen.FlowDocument
{
    public class PdfFlowContentDrawEventArgs : System.EventArgs
    {
        private PdfPage _page;

        private PdfFlowContent _content;

        /// <summary>
        /// Box of the content itself. The inner box adds the inner margins, and the outer box adds
        /// the outer margins as well.
        /// </summary>
        private PdfVisualRectangle _contentBounds;

        private PdfVisualRectangle _contentInnerBounds;

        private PdfVisualRectangle _contentOuterBounds;

        internal PdfFlowContentDrawEventArgs(PdfPage page, PdfFlowContent content)
        {
            _page = page;
            _content = content;
        }

        public PdfPage Page
        {
            get
            {
                return _page;
            }
        }

        public PdfFlowContent Content
        {
            get
            {
                return _content;
            }
        }

        public PdfVisualRectangle ContentBounds
        {
            get
            {
                return _contentBounds;
            }
            internal set
            {
                _contentBounds = value;
            }
        }

        public PdfVisualRectangle ContentInnerBounds
        {
            get
            {
                return _contentInnerBounds;
            }
            internal set
            {
                _contentInnerBounds = value;
            }
        }

        public PdfVisualRectangle ContentOuterBounds
        {
            get
            {
                return _contentOuterBounds;
            }
            internal set
            {
                _contentOuterBounds = value;
            }
        }
    }
}
