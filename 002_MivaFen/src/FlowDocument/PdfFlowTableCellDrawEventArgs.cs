using System;

namespace MivaFen.FlowDocument
{
    /// <summary>
    /// Contains event arguments to pass in the PdfFlowTableCell.Draw event handler.
    /// </summary>
    public class PdfFlowTableCellDrawEventArgs : EventArgs
    {
        private PdfPage _page;
        private PdfFlowTableCell _cell;
        /// <summary>
        /// Stays default until the layout engine assigns it before raising the event.
        /// </summary>
        private Graphics.PdfVisualRectangle _cellBounds;

        internal PdfFlowTableCellDrawEventArgs(PdfPage page, PdfFlowTableCell cell)
        {
            _page = page;
            _cell = cell;
        }

        /// <summary>
        /// Gets page on which draw operations occurs.
        /// </summary>
        public PdfPage Page
        {
            get
            {
                return _page;
            }
        }

        /// <summary>
        /// Gets cell that raised the event.
        /// </summary>
        public PdfFlowTableCell Cell
        {
            get
            {
                return _cell;
            }
        }

        /// <summary>
        /// Gets coordinates of the cell that raised the event.
        /// </summary>
        public Graphics.PdfVisualRectangle CellBounds
        {
            get
            {
                return _cellBounds;
            }
            internal set
            {
                _cellBounds = value;
            }
        }
    }
}
