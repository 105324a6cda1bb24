/*
 * Event data for drawing one table cell. The page and cell are fixed when it is created, and
 * internal code assigns the cell bounds separately.
 */
using System;
using MivaFen.Graphics;

namespace MivaFen.FlowDocument
{
	public class PdfFlowTableCellDrawEventArgs : EventArgs
	{
		private PdfPage page;
		private PdfFlowTableCell cell;
		private PdfVisualRectangle cellBounds;
		internal PdfFlowTableCellDrawEventArgs(PdfPage page, PdfFlowTableCell cell)
		{
			this.page = page;
			this.cell = cell;
		}
		public PdfPage Page
		{
			get
			{
				return page;
			}
		}
		public PdfFlowTableCell Cell
		{
			get
			{
				return cell;
			}
		}
		public PdfVisualRectangle CellBounds
		{
			get
			{
				return cellBounds;
			}
			internal set
			{
				cellBounds = value;
			}
		}
	}
}
