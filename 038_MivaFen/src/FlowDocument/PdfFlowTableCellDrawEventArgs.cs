/*
 * Carries the page and the cell for a cell-drawing event; both are fixed when the arguments are
 * created.
 */
using System;

using MivaFen.Graphics;

namespace MivaFen.FlowDocument
{
	public class PdfFlowTableCellDrawEventArgs : EventArgs
	{
		internal PdfFlowTableCellDrawEventArgs(PdfPage page, PdfFlowTableCell cell)
		{
			m_page = page;
			m_cell = cell;
		}

		private PdfPage m_page;
		public PdfPage Page
		{
			get
			{
				return m_page;
			}
		}

		private PdfFlowTableCell m_cell;
		public PdfFlowTableCell Cell
		{
			get
			{
				return m_cell;
			}
		}

		private PdfVisualRectangle m_cellBounds;
		public PdfVisualRectangle CellBounds
		{
			get
			{
				return m_cellBounds;
			}
			// The bounds are assigned internally after the arguments are created.
			internal set
			{
				m_cellBounds = value;
			}
		}
	}
}
