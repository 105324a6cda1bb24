namespace MivaFen.FlowDocument
{
	/// <summary>
	/// Provides data for the MivaFen.FlowDocument.PdfFlowTableDrawCell event.
	/// </summary>

	public class PdfFlowTableCellDrawEventArgs : System.EventArgs
	{
	#region Private fields / variables / constants
		PdfPage page;
		PdfFlowTableCell cell;
		MivaFen.Graphics.PdfVisualRectangle cellBounds;
	#endregion // Private fields / variables / constants

	#region construction
		internal PdfFlowTableCellDrawEventArgs (PdfPage page, PdfFlowTableCell cell)
		{
			this.page = page;
			this.cell = cell;
		}
	#endregion // Construction

	#region Public properties
		/// <summary>
		/// Gets a page on which the cell is being drawn.
		/// </summary>

		public PdfPage Page
		{
			get { return page; }
		}

		/// <summary>
		/// Gets a cell that is being drawn.
		/// </summary>

		public PdfFlowTableCell Cell
		{
			get { return cell; }
		}

		/// <summary>
		/// Gets a cell bounds rectangle.
		/// </summary>

		public MivaFen.Graphics.PdfVisualRectangle CellBounds
		{
			get { return cellBounds; }

			// Set by the layout code once the cell position is known, so it is empty until then.
			internal set { cellBounds = value; }
		}
	#endregion // Public properties

	}
} // MivaFen.FlowDocument
