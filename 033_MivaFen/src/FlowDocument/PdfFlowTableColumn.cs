namespace MivaFen.FlowDocument
{
	/// <summary>
	/// A table column defines identical properties for all cells in the column.
	/// </summary>

	public class PdfFlowTableColumn
	{
	#region Private fields / variables / constants
		double width;
		bool widthIsRelativeToTable;
		MivaFen.Graphics.PdfGraphicAlign horizontalAlign;
		MivaFen.Graphics.PdfGraphicAlign verticalAlign;
		MivaFen.Graphics.PdfBrush background;
	#endregion // Private fields / variables / constants

	#region construction
		/// <summary>
		/// Initializes a new instance of the MivaFen.FlowDocument.PdfFlowTableColumn class.
		/// </summary>

		public PdfFlowTableColumn ()
			: this (0)
		{}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// 
		/// <param name="source">
		/// source column.
		/// </param>

		public PdfFlowTableColumn (PdfFlowTableColumn source)
		{
			// Background is a shared reference; the other fields are value copies.
			this.width = source.width;
			this.widthIsRelativeToTable = source.widthIsRelativeToTable;
			this.horizontalAlign = source.horizontalAlign;
			this.verticalAlign = source.verticalAlign;
			this.background = source.background;
		}

		/// <summary>
		/// Initializes a new instance of the MivaFen.FlowDocument.PdfFlowTableColumn class with the specified column width.
		/// </summary>
		/// 
		/// <param name="width">
		/// Column width.
		/// </param>

		public PdfFlowTableColumn (double width)
			: this (width, false)
		{}

		/// <summary>
		/// Initializes a new instance of the MivaFen.FlowDocument.PdfFlowTableColumn class with the specified column width and the specified value statuing
		/// whether or not the specified width is a percentage of the containing table width.
		/// </summary>
		/// 
		/// <param name="width">
		/// Column width.
		/// </param>
		/// 
		/// <param name="widthIsRelativeToTable">
		/// value statuing whether or not the specified width is a percentage of the containing table width.
		/// </param>

		public PdfFlowTableColumn (double width, bool widthIsRelativeToTable)
			: this (width, MivaFen.Graphics.PdfGraphicAlign.Near, MivaFen.Graphics.PdfGraphicAlign.Near, null)
		{ this.widthIsRelativeToTable = widthIsRelativeToTable; }

		/// <summary>
		/// Initializes a new instance of the MivaFen.FlowDocument.PdfFlowTableColumn class with the specified properties.
		/// </summary>
		/// 
		/// <param name="width">
		/// Column width.
		/// </param>
		/// 
		/// <param name="horizontalAlign">
		/// Horizontal alignment for column cells content.
		/// </param>
		/// 
		/// <param name="verticalAlign">
		/// Vertical alignment for column cells content.
		/// </param>
		/// 
		/// <param name="background">
		/// Column cells background brush.
		/// </param>

		public PdfFlowTableColumn (double width, MivaFen.Graphics.PdfGraphicAlign horizontalAlign, MivaFen.Graphics.PdfGraphicAlign verticalAlign, MivaFen.Graphics.PdfBrush background)
		{
			this.width = width;
			this.widthIsRelativeToTable = false;
			this.horizontalAlign = horizontalAlign;
			this.verticalAlign = verticalAlign;
			this.background = background;
		}
	#endregion // Construction

	#region Public properties
		/// <summary>
		/// Gets or sets the width to which a cell falling within the column is restricted to expand.
		/// </summary>
		/// 
		/// <value>
		/// width, in function of the value of the <see cref="MivaFen.FlowDocument.PdfFlowTableColumn.WidthIsRelativeToTable"/> property.
		/// </value>

		public double Width
		{
			// Read as a percentage of the table width when WidthIsRelativeToTable is true, for
			// example 25 means a quarter of the table.
			get { return width; }

			set { width = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether or not the value of the <see cref="MivaFen.FlowDocument.PdfFlowTableColumn.Width"/>  is expressed
		/// as a percentage of the containing table width.
		/// </summary>
		/// 
		/// <value>
		/// true if the <see cref="MivaFen.FlowDocument.PdfFlowTableColumn.Width"/> is a percentage; otherwise, false.
		/// </value>

		public bool WidthIsRelativeToTable
		{
			get { return widthIsRelativeToTable; }

			set { widthIsRelativeToTable = value; }
		}

		/// <summary>
		/// Gets or sets the horizontal alignment for the content of the column cells.
		/// </summary>
		/// 
		/// <value>
		/// one of the <see cref="MivaFen.Graphics.PdfGraphicAlign"/> values. The default value is MivaFen.Graphics.PdfGraphicAlign.Near.
		/// </value>

		public MivaFen.Graphics.PdfGraphicAlign HorizontalAlign
		{
			get { return horizontalAlign; }

			set { horizontalAlign = value; }
		}

		/// <summary>
		/// Gets or sets the vertical alignment for the content of the column cells. .
		/// </summary>
		/// 
		/// <value>
		/// one of the <see cref="MivaFen.Graphics.PdfGraphicAlign"/> values. The default value is MivaFen.Graphics.PdfGraphicAlign.Near.
		/// </value>

		public MivaFen.Graphics.PdfGraphicAlign VerticalAlign
		{
			get { return verticalAlign; }

			set { verticalAlign = value; }
		}

		/// <summary>
		/// Gets or sets the color painted inside all of the columns cells.
		/// </summary>
		/// 
		/// <value>
		/// column cells background.
		/// </value>

		public MivaFen.Graphics.PdfBrush Background
		{
			get { return background; }

			set { background = value; }
		}
	#endregion // Public properties
	}
} // MivaFen.FlowDocument
