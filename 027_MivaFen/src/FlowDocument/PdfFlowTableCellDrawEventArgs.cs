using System;
using MivaFen.Graphics;

namespace MivaFen.FlowDocument
{
    /// <summary>
    /// Provides data for the table cell draw event handler.
    /// </summary>
    public class PdfFlowTableCellDrawEventArgs : EventArgs
    {
		internal PdfFlowTableCellDrawEventArgs(PdfPage page, PdfFlowTableCell cell)
        {
			// CellBounds is assigned separately and keeps its default value until then.
			this.m_Page = page;
			this.m_Cell = cell;
        }

		private PdfPage m_Page;
		/// <summary>
		/// Gets the document page the cell is located on.
		/// </summary>
		public PdfPage Page
		{
			get { return this.m_Page; }
		}

		private PdfFlowTableCell m_Cell;
		/// <summary>
		/// Gets the cell that triggered the draw event.
		/// </summary>
		public PdfFlowTableCell Cell
		{
			get { return this.m_Cell; }
		}

		private PdfVisualRectangle m_CellBounds;
		/// <summary>
		/// Gets the bounds of the cell on the page in points.
		/// </summary>
		public PdfVisualRectangle CellBounds
		{
			get { return this.m_CellBounds; }
			internal set { this.m_CellBounds = value; }
		}
    }
}
