using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.IO;

namespace MivaFen.FlowDocument
{
	/// <summary>
	/// Represents the <see cref="PdfFlowTable"/> column.
	/// </summary>
	public class PdfFlowTableColumn
	{
		/// <summary>
		/// Creates new instance of the <see cref="PdfFlowTableColumn"/> with width of 0.
		/// </summary>
		public PdfFlowTableColumn()
			: this(0)
		{
		}



		/// <summary>
		/// Creates copy of the specified <see cref="PdfFlowTableColumn"/> instance.
		/// </summary>
		/// <param name="source"><see cref="PdfFlowTableColumn"/> instance to be copied.</param>
		public PdfFlowTableColumn(PdfFlowTableColumn source)
		{
			// Copies every setting of the source column.
			this.m_Width = source.m_Width;
			this.m_WidthIsRelativeToTable = source.m_WidthIsRelativeToTable;
			this.m_HorizontalAlign = source.m_HorizontalAlign;
			this.m_VerticalAlign = source.m_VerticalAlign;
			this.m_Background = source.m_Background;
		}



		/// <summary>
		/// Creates new instance of the <see cref="PdfFlowTableColumn"/> with specified width.
		/// </summary>
		/// <param name="width">Column width.</param>
		public PdfFlowTableColumn(double width)
			: this(width, false)
		{
		}

        /// <summary>
        /// Creates new instance of the <see cref="PdfFlowTableColumn"/> with specified width.
        /// </summary>
        /// <param name="width">Column width.</param>
        /// <param name="widthIsRelativeToTable">Value indicating whether column width is a percentage of the parent table width.</param>
        public PdfFlowTableColumn(double width, bool widthIsRelativeToTable)
            : this(width, PdfGraphicAlign.Near, PdfGraphicAlign.Near, null)
        {
            // Runs after the chained constructor has set this flag to false.
            this.m_WidthIsRelativeToTable = widthIsRelativeToTable;
        }

        /// <summary>
        /// Creates new instance of the <see cref="PdfFlowTableColumn"/> with specified width.
        /// </summary>
        /// <param name="width">Column width.</param>
        /// <param name="horizontalAlign">Default horizontal cell content align.</param>
        /// <param name="verticalAlign">Default vertical cell content align.</param>
        /// <param name="background">Column background brush.</param>
        public PdfFlowTableColumn(double width, PdfGraphicAlign horizontalAlign, PdfGraphicAlign verticalAlign, PdfBrush background)
        {
            // The simpler constructors pass Near alignment and no background.
            this.m_Width = width;
            this.m_WidthIsRelativeToTable = false;
            this.m_HorizontalAlign = horizontalAlign;
            this.m_VerticalAlign = verticalAlign;
            this.m_Background = background;
        }



        /// <summary>
        /// A width in points, or a percentage of the table width when WidthIsRelativeToTable is
        /// set; for example, 25 means a quarter of the table.
        /// </summary>
        private double m_Width;
        /// <summary>
        /// Gets the column width.
        /// </summary>
        public double Width
        {
            get
            {
                return this.m_Width;
            }
            set
            {
                this.m_Width = value;
            }
        }



        private bool m_WidthIsRelativeToTable;
        /// <summary>
        /// Gets a value indicating whether column width is a percentage of the parent table width.
        /// </summary>
        public bool WidthIsRelativeToTable
        {
            get
            {
                return this.m_WidthIsRelativeToTable;
            }
            set
            {
                this.m_WidthIsRelativeToTable = value;
            }
        }




        private PdfGraphicAlign m_HorizontalAlign;
        /// <summary>
        /// Gets or sets default horizontal cell content align.
        /// </summary>
        public PdfGraphicAlign HorizontalAlign
        {
            get
            {
                return this.m_HorizontalAlign;
            }
            set
            {
                this.m_HorizontalAlign = value;
            }
        }




        private PdfGraphicAlign m_VerticalAlign;
        /// <summary>
        /// Gets or sets default vertical cell content align.
        /// </summary>
        public PdfGraphicAlign VerticalAlign
        {
            get
            {
                return this.m_VerticalAlign;
            }
            set
            {
                this.m_VerticalAlign = value;
            }
        }




        private PdfBrush m_Background;
        /// <summary>
        /// Gets or sets column background brush.
        /// </summary>
        public PdfBrush Background
        {
            get
            {
                return this.m_Background;
            }
            set
            {
                this.m_Background = value;
            }
        }
    }
}
