using MivaFen.Graphics;

namespace MivaFen.FlowDocument
{
	/// <summary>
	/// Describes a column in within a table in a flow document.
	/// </summary>
	public class PdfFlowTableColumn
	{
		#region constructors
		/// <summary>
		/// Describes a column in within a table in a flow document.
		/// </summary>
		public PdfFlowTableColumn()
			: this(0)
		{ }

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="source"></param>
		public PdfFlowTableColumn(PdfFlowTableColumn source)
		{
			// Copies field by field. The Background brush is shared with source, not duplicated.
			_width = source._width;
			_widthIsRelativeToTable = source._widthIsRelativeToTable;
			_horizontalAlign = source._horizontalAlign;
			_verticalAlign = source._verticalAlign;
			_background = source._background;
		}

		/// <summary>
		/// Describes a column in within a table in a flow document.
		/// </summary>
		/// <param name="width">The width of the column in points.</param>
		public PdfFlowTableColumn(double width)
			: this(width, false)
		{ }

		/// <summary>
		/// Describes a column in within a table in a flow document.
		/// </summary>
		/// <param name="width">The width of the column in points.</param>
		/// <param name="widthIsRelativeToTable">A valua indicating if the width is relative to the table size.</param>
		public PdfFlowTableColumn(double width, bool widthIsRelativeToTable)
			: this(width, PdfGraphicAlign.Near, PdfGraphicAlign.Near, null)
		{
			// The chained constructor first sets this flag to false, and it is overwritten here.
			_widthIsRelativeToTable = widthIsRelativeToTable;
		}

		/// <summary>
		/// Describes a column in within a table in a flow document.
		/// </summary>
		/// <param name="width">The width of the column in points or percentage.</param>
		/// <param name="horizontalAlign">The horizontal alignment of the content inside each cell of this column.</param>
		/// <param name="verticalAlign">The vertical alignment of the content inside each cell of this column.</param>
		/// <param name="background">The background brush of each table row cell in this column.</param>
		public PdfFlowTableColumn(double width, PdfGraphicAlign horizontalAlign, PdfGraphicAlign verticalAlign, PdfBrush background)
		{
			// Width is in points, or relative to the table size when WidthIsRelativeToTable is
			// true. This constructor always starts with an absolute width.
			_width = width;
			_widthIsRelativeToTable = false;
			_horizontalAlign = horizontalAlign;
			_verticalAlign = verticalAlign;
			_background = background;
		}
		#endregion constructors

		#region Properties

		private double _width;
		
		/// <summary>
		/// Gets or sets the width of the column.
		/// </summary>
		public double Width
		{
			get
			{
				return _width;
			}
			set
			{
				_width = value;
			}
		}

		private bool _widthIsRelativeToTable = false;
		/// <summary>
		/// Gets or sets a valua indicating if the width is relative to the table size.
		/// </summary>
		public bool WidthIsRelativeToTable
		{
			get
			{
				return _widthIsRelativeToTable;
			}
			set
			{
				_widthIsRelativeToTable = value;
			}
		}

		/// <summary>
		/// Used by cells in this column whose own alignment setter never ran.
		/// </summary>
		private PdfGraphicAlign _horizontalAlign = PdfGraphicAlign.Near;
		/// <summary>
		/// Gets or sets the horizontal alignment of the content inside each cell of this column.
		/// </summary>
		public PdfGraphicAlign HorizontalAlign
		{
			get
			{
				return _horizontalAlign;
			}
			set
			{
				_horizontalAlign = value;
			}
		}

		private PdfGraphicAlign _verticalAlign = PdfGraphicAlign.Near;
		/// <summary>
		/// Gets or sets the vertical alignment of the content inside each cell of this column.
		/// </summary>
		public PdfGraphicAlign VerticalAlign
		{
			get
			{
				return _verticalAlign;
			}
			set
			{
				_verticalAlign = value;
			}
		}

		/// <summary>
		/// Used only when neither the cell nor its row has a background.
		/// </summary>
		private PdfBrush _background = null;
		/// <summary>
		/// Gets or sets the background brush of each table row cell in this column.
		/// </summary>
		public PdfBrush Background
		{
			get
			{
				return _background;
			}
			set
			{
				_background = value;
			}
		}
		#endregion Properties
	}
}
