/*
 * Settings for one table column: width, whether that width is relative to the table, default
 * alignments and a background. Cells read the alignments when they set none of their own, and read
 * the background when neither the cell nor its row has one. The constructors chain toward the
 * four-argument form, which always starts with an absolute width. The copy constructor copies each
 * field and shares the same brush object.
 */
using MivaFen.Graphics;

namespace MivaFen.FlowDocument
{
	public class PdfFlowTableColumn
	{
		private double width;
		private bool widthIsRelativeToTable;
		private PdfGraphicAlign horizontalAlign;
		private PdfGraphicAlign verticalAlign;
		private PdfBrush background;
		/// <summary>
		/// The parameterless form gives an absolute width of 0.
		/// </summary>
		public PdfFlowTableColumn() : this(0.0)
		{
		}
		public PdfFlowTableColumn(PdfFlowTableColumn source)
		{
			width = source.width;
			widthIsRelativeToTable = source.widthIsRelativeToTable;
			horizontalAlign = source.horizontalAlign;
			verticalAlign = source.verticalAlign;
			background = source.background;
		}
		public PdfFlowTableColumn(double width) : this(width, false)
		{
		}
		public PdfFlowTableColumn(double width, bool widthIsRelativeToTable) : this(width, PdfGraphicAlign.Near, PdfGraphicAlign.Near, null)
		{
			// The chained constructor has just set this to false, so it is overwritten here with
			// the caller's value.
			this.widthIsRelativeToTable = widthIsRelativeToTable;
		}
		public PdfFlowTableColumn(double width, PdfGraphicAlign horizontalAlign, PdfGraphicAlign verticalAlign, PdfBrush background)
		{
			this.width = width;
			widthIsRelativeToTable = false;
			this.horizontalAlign = horizontalAlign;
			this.verticalAlign = verticalAlign;
			this.background = background;
		}
		public double Width
		{
			get
			{
				return width;
			}
			set
			{
				width = value;
			}
		}
		public bool WidthIsRelativeToTable
		{
			get
			{
				return widthIsRelativeToTable;
			}
			set
			{
				widthIsRelativeToTable = value;
			}
		}

		public PdfGraphicAlign HorizontalAlign
		{
			get
			{
				return horizontalAlign;
			}
			set
			{
				horizontalAlign = value;
			}
		}

		public PdfGraphicAlign VerticalAlign
		{
			get
			{
				return verticalAlign;
			}
			set
			{
				verticalAlign = value;
			}
		}
		public PdfBrush Background
		{
			get
			{
				return background;
			}
			set
			{
				background = value;
			}
		}
	}
}
