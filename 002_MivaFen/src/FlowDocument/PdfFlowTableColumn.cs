namespace MivaFen.FlowDocument
{
    /// <summary>
    /// Represents PDF flow document table column.
    /// </summary>
    public class PdfFlowTableColumn
    {
        private double _width;
        private bool _widthIsRelativeToFlowBoxWidth;
        private Graphics.PdfGraphicAlign _hAlign;
        private Graphics.PdfGraphicAlign _vAlign;
        private Graphics.PdfBrush _bgBrush;

        /// <summary>
        /// Initializes new instance of PdfFlowTableColumn class.
        /// </summary>
        public PdfFlowTableColumn()
            : this(0)
        {
        }

        /// <summary>
        /// Initializes new instance of PdfFlowTableColumn class.
        /// </summary>
        /// <param name="source">Column properties to copy.</param>
        public PdfFlowTableColumn(PdfFlowTableColumn source)
        {
            // Shallow copy: the background brush instance is shared with the source column.
            _width = source._width;
            _widthIsRelativeToFlowBoxWidth = source._widthIsRelativeToFlowBoxWidth;
            _hAlign = source._hAlign;
            _vAlign = source._vAlign;
            _bgBrush = source._bgBrush;
        }

        /// <summary>
        /// Initializes new instance of PdfFlowTableColumn class.
        /// </summary>
        /// <param name="width">Column width</param>
        public PdfFlowTableColumn(double width)
            : this(width, false)
        {
        }

        /// <summary>
        /// Initializes new instance of PdfFlowTableColumn class.
        /// </summary>
        /// <param name="width">Column width</param>
        /// <param name="widthIsRelativeToTable">If true - width is relative to PdfFlowTable initial width, width value is treated as percent value then.</param>
        public PdfFlowTableColumn(double width, bool widthIsRelativeToTable)
            : this(width, Graphics.PdfGraphicAlign.Near, Graphics.PdfGraphicAlign.Near, null)
        {
            // Set after chaining, because the four-argument constructor always resets the flag to
            // false.
            _widthIsRelativeToFlowBoxWidth = widthIsRelativeToTable;
        }

        /// <summary>
        /// Initializes new instance of PdfFlowTableColumn class.
        /// </summary>
        /// <param name="width">Column width</param>
        /// <param name="horizontalAlign">Horizontal align of cells in column.</param>
        /// <param name="verticalAlign">Vertical align of cells in column.</param>
        /// <param name="background">Background of the column.</param>
        public PdfFlowTableColumn(double width, Graphics.PdfGraphicAlign horizontalAlign, Graphics.PdfGraphicAlign verticalAlign, Graphics.PdfBrush background)
        {
            // A width of 0 means the column width is calculated automatically.
            _width = width;
            _widthIsRelativeToFlowBoxWidth = false;
            _hAlign = horizontalAlign;
            _vAlign = verticalAlign;
            _bgBrush = background;
        }

        /// <summary>
        /// Gets or sets column width.
        /// If the value is 0 then column width will be calculated automatically.
        /// By default it is 0.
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

        /// <summary>
        /// If true - width is relative to PdfFlowTable initial width, width value is treated as percent value then.
        /// </summary>
        public bool WidthIsRelativeToTable
        {
            get
            {
                return _widthIsRelativeToFlowBoxWidth;
            }
            set
            {
                _widthIsRelativeToFlowBoxWidth = value;
            }
        }

        /// <summary>
        /// Gets or sets horizontal align of cell content.
        /// By default Near.
        /// The value can be overridden by PdfTableCell property.
        /// </summary>
        public Graphics.PdfGraphicAlign HorizontalAlign
        {
            get
            {
                return _hAlign;
            }
            set
            {
                _hAlign = value;
            }
        }

        /// <summary>
        /// Gets or sets vertical aign of cell content.
        /// By default Near.
        /// Vertical align makes sence only if table height is set.
        /// The value can be overridden by PdfTableCell property.
        /// </summary>
        public Graphics.PdfGraphicAlign VerticalAlign
        {
            get
            {
                return _vAlign;
            }
            set
            {
                _vAlign = value;
            }
        }

        /// <summary>
        /// Gets or sets background brush of the cells in the column.
        /// The value can be overriden by PdfTableRow or PdfTableCell properties.
        /// </summary>
        public Graphics.PdfBrush Background
        {
            get
            {
                return _bgBrush;
            }
            set
            {
                _bgBrush = value;
            }
        }
    }
}
