/*
 * Carries the page and flow content for a drawing event, plus three rectangles that code in the
 * same assembly fills in after construction through internal setters. Handlers outside the
 * assembly can only read these values.
 */
using System;
using MivaFen.Graphics;

namespace MivaFen.FlowDocument
{
    public class PdfFlowContentDrawEventArgs : EventArgs
    {
        private PdfPage page;

        private PdfFlowContent content;

        private PdfVisualRectangle contentBounds;

        private PdfVisualRectangle contentInnerBounds;

        private PdfVisualRectangle contentOuterBounds;

        /// <summary>
        /// Only the page and content are set here. The three bounds keep their default value until
        /// they are assigned through the internal setters, so a handler that reads them earlier
        /// sees that default.
        /// </summary>
        internal PdfFlowContentDrawEventArgs(PdfPage page, PdfFlowContent content)
        {
            this.page = page;
            this.content = content;
        }

        public PdfPage Page => page;

        public PdfFlowContent Content => content;

        public PdfVisualRectangle ContentBounds
        {
            get
            {
                return contentBounds;
            }
            internal set
            {
                contentBounds = value;
            }
        }

        public PdfVisualRectangle ContentInnerBounds
        {
            get
            {
                return contentInnerBounds;
            }
            internal set
            {
                contentInnerBounds = value;
            }
        }

        public PdfVisualRectangle ContentOuterBounds
        {
            get
            {
                return contentOuterBounds;
            }
            internal set
            {
                contentOuterBounds = value;
            }
        }
    }
}
