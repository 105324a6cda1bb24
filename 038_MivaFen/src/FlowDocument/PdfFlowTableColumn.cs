/*
 * Describes one table column: its width, whether that width is relative to the table, and the
 * alignments and background that cells at this column's index fall back to. Cells use the column's
 * alignment only when they have not set their own, and its background only when neither the cell
 * nor the row has one. The constructors chain to the four-argument form, which sets the relative
 * flag to false.
 */
using MivaFen.Graphics;

namespace MivaFen.FlowDocument
{
	public class PdfFlowTableColumn
	{
		public PdfFlowTableColumn()
			: this(0)
		{
		}

		/// <summary>
		/// Copies all five fields; the background brush object is shared with the source, not
		/// duplicated.
		/// </summary>
		public PdfFlowTableColumn(PdfFlowTableColumn source)
		{
			m_width = source.m_width;
			m_widthIsRelativeToTable = source.m_widthIsRelativeToTable;
			m_horizontalAlign = source.m_horizontalAlign;
			m_verticalAlign = source.m_verticalAlign;
			m_background = source.m_background;
		}

		public PdfFlowTableColumn(double width)
			: this(width, false)
		{
		}

		/// <summary>
		/// The chained constructor sets the relative flag to false first, with Near alignments and
		/// no background; this body then overrides the flag.
		/// </summary>
		public PdfFlowTableColumn(double width, bool widthIsRelativeToTable)
			: this(width, PdfGraphicAlign.Near, PdfGraphicAlign.Near, null)
		{
			m_widthIsRelativeToTable = widthIsRelativeToTable;
		}
		
		public PdfFlowTableColumn(double width, PdfGraphicAlign horizontalAlign, PdfGraphicAlign verticalAlign, PdfBrush background)
		{
			m_width = width;
			m_widthIsRelativeToTable = false;
			m_horizontalAlign = horizontalAlign;
			m_verticalAlign = verticalAlign;
			m_background = background;
		}

		private double m_width;
		public double Width
		{
			get
			{
				return m_width;
			}
			set
			{
				m_width = value;
			}
		}

		private bool m_widthIsRelativeToTable;
		public bool WidthIsRelativeToTable
		{
			get
			{
				return m_widthIsRelativeToTable;
			}
			set
			{
				m_widthIsRelativeToTable = value;
			}
		}

		private PdfGraphicAlign m_horizontalAlign;
		public PdfGraphicAlign HorizontalAlign
		{
			get
			{
				return m_horizontalAlign;
			}
			set
			{
				m_horizontalAlign = value;
			}
		}

		private PdfGraphicAlign m_verticalAlign;
		public PdfGraphicAlign VerticalAlign
		{
			get
			{
				return m_verticalAlign;
			}
			set
			{
				m_verticalAlign = value;
			}
		}

		private PdfBrush m_background;
		public PdfBrush Background
		{
			get
			{
				return m_background;
			}
			set
			{
				m_background = value;
			}
		}
	}
}
