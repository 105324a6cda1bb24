using System;
using MivaFen.Graphics;

namespace MivaFen.FlowDocument
{
	/// <summary>
	/// Represents a event argument class for table cell background drawing feature.
	/// </summary>
	public class PdfFlowTableCellDrawEventArgs : EventArgs
	{
		private PdfPage _page;
		private PdfFlowTableCell _cell;
		private PdfVisualRectangle _cellBounds;

		/// <summary>
		/// CellBounds is not given here. It keeps its default until the internal setter assigns it.
		/// </summary>
		internal PdfFlowTableCellDrawEventArgs(PdfPage page, PdfFlowTableCell cell)
		{
			_page = page;
			_cell = cell;
		}

		/// <summary>
		/// Gets a value to indicate the page where this flow table cell is rendered.
		/// </summary>
		public PdfPage Page
		{
			get
			{
				return _page;
			}
		}

		/// <summary>
		/// Gets the flow table cell to draw.
		/// </summary>
		public PdfFlowTableCell Cell
		{
			get
			{
				return _cell;
			}
		}

		/// <summary>
		/// Gets the bounds of this cell.
		/// </summary>
		public PdfVisualRectangle CellBounds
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
