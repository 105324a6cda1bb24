/*
 * Holds a table cell's layout settings (background, inner margins, row and column spans,
 * alignment, borders) and resolves the values actually used by falling back from the cell to its
 * row, table or column. Border resolution separates "inherit the table border" from "explicitly no
 * border": each side is checked against the Borders object, its per-side set flags and the
 * cell-level _borderStyleSet flag. DrawCellBackground and DrawCellBorders paint decoration and
 * wrap it in artifact marked content when the cell has a structure element. Subclasses supply
 * cloning, splitting, height measurement and content drawing, using the widthForCellHeight and
 * cellHeight fields as a height cache.
 */
using System;

namespace MivaFen.FlowDocument
{
    /// <summary>
    /// Represents base abstract PDF flow document table cell.
    /// </summary>
    public abstract class PdfFlowTableCell
    {
        /// <summary>
        /// Assigned by the owning cell collection when the cell is inserted. While it is null, the
        /// resolve and align methods fall back to their own defaults instead of row, table or
        /// column values.
        /// </summary>
        private PdfFlowTableRow _row;
        /// <summary>
        /// Null means ResolveBackground falls back to the row's background and then to the column's
        /// background.
        /// </summary>
        private Graphics.PdfBrush _bgBrush = null;
        /// <summary>
        /// The InnerMargins setter rejects null, so this is never null. Inherited margins are not
        /// consulted.
        /// </summary>
        private PdfFlowContentMargins _innerMargins = new PdfFlowContentMargins();
        /// <summary>
        /// RowSpan and ColSpan are kept at 1 or more by their setters. Because they are uint, zero
        /// is the only value rejected.
        /// </summary>
        private uint _rowSpan = 1;
        private uint _colSpan = 1;
        /// <summary>
        /// This is read by GetHorizontalAlign only after _hAlignSet has been set. Until then, the
        /// column's alignment applies.
        /// </summary>
        private Graphics.PdfGraphicAlign _hAlign = Graphics.PdfGraphicAlign.Near;
        private Graphics.PdfGraphicAlign _vAlign = Graphics.PdfGraphicAlign.Near;
        private bool _hAlignSet = false;
        private bool _vAlignSet = false;
        /// <summary>
        /// A null value alone does not mean "inherit". _borderStyleSet also decides whether the
        /// table border is used for a side.
        /// </summary>
        private PdfFlowContentBorders _borders = null;

        /// <summary>
        /// Logical structure element of the table cell.
        /// </summary>
        protected LogicalStructure.PdfStructureElement structureElement = null;
        private object _tag = null;
        /// <summary>
        /// Set by the Borders setter even when null is assigned. A null Borders with this flag set
        /// makes every ResolveXBorder method return null instead of the table border.
        /// </summary>
        private bool _borderStyleSet = false;
        /// <summary>
        /// Backs both IsPlaceholder and HasContent.
        /// </summary>
        private bool _artifactReference = false;

        /// <summary>
        /// Initializes new instance of PdfFlowTableCell class.
        /// </summary>
        public PdfFlowTableCell()
        {
            // -1 differs from any non-negative width, so the first width comparison in an
            // overriding GetCellHeight always recomputes the height.
            widthForCellHeight = -1;
            // The base GetCellHeight returns this value unchanged, so a subclass that does not
            // compute it reports a height of 0.
            cellHeight = 0;
            _rowSpan = 1;
            _colSpan = 1;
            _artifactReference = false;
        }

        /// <summary>
        /// False for a cell marked by IsPlaceholder, so such a cell reports no content.
        /// </summary>
        internal virtual bool HasContent
        {
            get
            {
                return !_artifactReference;
            }
        }

        /// <summary>
        /// Gets row that owns this cell.
        /// </summary>
        public PdfFlowTableRow Row
        {
            get
            {
                return _row;
            }
            internal set
            {
                _row = value;
            }
        }

        /// <summary>
        /// Gets or sets background brush of the cell.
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

        /// <summary>
        /// Gets or sets margins between cell content and cell borders.
        /// </summary>
        public PdfFlowContentMargins InnerMargins
        {
            get
            {
                return _innerMargins;
            }
            set
            {
                // Null is refused so the margin reads in the resolve, measure and draw code never
                // need a null check.
                if (value == null)
                {
                    throw new ArgumentNullException("InnerMargins");
                }

                _innerMargins = value;
            }
        }

        /// <summary>
        /// Gets or sets row span property.
        /// Specifies vertical merging of cells over cells by given count of rows.
        /// @remark
        /// If RowSpan of a cell is greater that remanining amount of rows in a table,
        /// RowSpan will be automatically corrected to maximum possible value.
        /// </summary>
        public uint RowSpan
        {
            get
            {
                return _rowSpan;
            }
            set
            {
                // Only 0 reaches this branch, because the property is unsigned.
                if (value < 1)
                {
                    throw new ArgumentOutOfRangeException("RowSpan cannot be less than 1.");
                }
                _rowSpan = value;
            }
        }

        /// <summary>
        /// Gets or sets col span property.
        /// Specifies horizontal merging of cells over cells by given count of columns.
        /// @remark
        /// If ColSpan of a cell is greater that remanining amount of columns in a table,
        /// ColSpan will be automatically corrected to maximum possible value.
        /// </summary>
        public uint ColSpan
        {
            get
            {
                return _colSpan;
            }
            set
            {
                // Only 0 reaches this branch, because the property is unsigned.
                if (value < 1)
                {
                    throw new ArgumentOutOfRangeException("ColSpan cannot be less than 1.");
                }
                _colSpan = value;
            }
        }

        /// <summary>
        /// Gets or sets horizontal align of the cell content.
        /// By default Near.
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
                // Assigning any value, including Near, marks the alignment as explicit, so the
                // column's horizontal alignment no longer applies.
                _hAlignSet = true;
            }
        }

        /// <summary>
        /// Gets or sets vertical align of the cell content.
        /// By default Near.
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
                // Assigning any value marks the vertical alignment as explicit for
                // GetVerticalAlign.
                _vAlignSet = true;
            }
        }

        /// <summary>
        /// Mirrors whether HorizontalAlign was set explicitly; only when it is false does
        /// GetHorizontalAlign take the column's alignment.
        /// </summary>
        internal bool UseCustomHorizontalAlign
        {
            get
            {
                return _hAlignSet;
            }
            set
            {
                _hAlignSet = value;
            }
        }

        /// <summary>
        /// Mirrors whether VerticalAlign was set explicitly; only when it is false does
        /// GetVerticalAlign take the column's alignment.
        /// </summary>
        internal bool UseCustomVerticalAlign
        {
            get
            {
                return _vAlignSet;
            }
            set
            {
                _vAlignSet = value;
            }
        }

        /// <summary>
        /// Gets or sets borders of the cell.
        /// </summary>
        public PdfFlowContentBorders Borders
        {
            get
            {
                return _borders;
            }
            set
            {
                _borders = value;
                // Setting the flag even for null lets "Borders = null" mean no borders, rather
                // than falling back to the table border.
                _borderStyleSet = true;
            }
        }

        /// <summary>
        /// Gets or sets logical structure element of the table cell.
        /// </summary>
        public LogicalStructure.PdfStructureElement StructureElement
        {
            get
            {
                return structureElement;
            }
            set
            {
                structureElement = value;
            }
        }

        /// <summary>
        /// Gets or sets tag oject that can be used for various purposes.
        /// </summary>
        public object Tag
        {
            get
            {
                return _tag;
            }
            set
            {
                _tag = value;
            }
        }

        /// <summary>
        /// Exposes the border-set flag so copies can restore it after assigning Borders, which
        /// forces the flag to true.
        /// </summary>
        internal bool UseCustomBorders
        {
            get
            {
                return _borderStyleSet;
            }
            set
            {
                _borderStyleSet = value;
            }
        }

        /// <summary>
        /// PdfFlowTableCompositeCell.SplitCell sets this on the empty part it produces when no
        /// content fits in the available height.
        /// </summary>
        internal bool IsPlaceholder
        {
            get
            {
                return _artifactReference;
            }
            set
            {
                _artifactReference = value;
            }
        }

        /// <summary>
        /// In PdfFlowTableCompositeCell, Clone copies settings and content items, and CloneEmpty
        /// copies settings with no content.
        /// </summary>
        internal abstract PdfFlowTableCell Clone();

        internal abstract PdfFlowTableCell CloneEmpty();

        /// <summary>
        /// The width for which cell height was calculated before
        /// </summary>
        protected double widthForCellHeight;

        /// <summary>
        /// The cell height calculated before
        /// </summary>
        protected double cellHeight;

        /// <summary>
        /// The width is ignored here; the cached height is returned as is.
        /// PdfFlowTableCompositeCell overrides this to measure its content.
        /// </summary>
        internal virtual double GetCellHeight(double actualWidth)
        {
            return cellHeight;
        }

        /// <summary>
        /// PdfFlowTableCompositeCell returns a two-element array: the part that fits the given row
        /// height, then the remainder.
        /// </summary>
        internal abstract PdfFlowTableCell[] SplitCell(double actualSize, double actualRowHeight);

        /// <summary>
        /// The base implementation draws nothing.
        /// </summary>
        internal virtual void DrawCell(Graphics.PdfGraphics gr, int index, double left, double top, double actualWidth, double actualHeight)
        {
        }

        /// <summary>
        /// index is the column index, used to look up the column background when neither the cell
        /// nor the row has one.
        /// </summary>
        internal void DrawCellBackground(Graphics.PdfGraphics gr, int index, double left, double top, double actualWidth, double actualHeight)
        {
            Graphics.PdfBrush brush = ResolveBackground(index);

            if (brush != null)
            {
                // When the cell is tagged, the background rectangle is marked as an artifact so it
                // stays out of the cell's tagged content.
                if (this.structureElement != null)
                {
                    gr.BeginArtifactMarkedContent();
                }

                gr.DrawRectangle(brush, left, top, actualWidth, actualHeight);

                if (this.structureElement != null)
                {
                    gr.EndMarkedContent();
                }
            }
        }

        internal void DrawCellBorders(Graphics.PdfGraphics gr, double left, double top, double actualWidth, double actualHeight)
        {
            Graphics.PdfPen topBorder = ResolveTopBorder();

            Graphics.PdfPen rightBorder = ResolveRightBorder();

            Graphics.PdfPen bottomBorder = ResolveBottomBorder();

            Graphics.PdfPen leftBorder = ResolveLeftBorder();

            DrawCellBorders(gr, topBorder, rightBorder, bottomBorder,
                leftBorder, left, top, actualWidth, actualHeight);
        }

        internal void DrawCellBorders(Graphics.PdfGraphics gr,
            Graphics.PdfPen topBorder, Graphics.PdfPen rightBorder, Graphics.PdfPen bottomBorder, Graphics.PdfPen leftBorder,
            double left, double top, double actualWidth, double actualHeight)
        {
            // When all four sides resolve to the same non-null pen (compared with ==), a single
            // rectangle is stroked instead of four lines.
            if (topBorder != null && topBorder == rightBorder && rightBorder == bottomBorder && bottomBorder == leftBorder)
            {
                if (this.structureElement != null)
                {
                    gr.BeginArtifactMarkedContent();
                }

                gr.DrawRectangle(topBorder, left, top, actualWidth, actualHeight);

                if (this.structureElement != null)
                {
                    gr.EndMarkedContent();
                }

                return;
            }

            // Marked content is opened only when at least one line will be drawn, so Begin and End
            // calls stay paired.
            bool hasBorders = topBorder != null || rightBorder != null || bottomBorder != null || leftBorder != null;

            if (this.structureElement != null && hasBorders)
            {
                gr.BeginArtifactMarkedContent();
            }

            // Half the top pen width is used to stretch flat-capped vertical lines over the top
            // corners. For example, a top pen of width 2 makes the right border start 1 unit above
            // top.
            double topBorderDisplacement = 0;
            if (topBorder != null)
            {
                gr.DrawLine(topBorder, left, top, left + actualWidth, top);
                topBorderDisplacement = topBorder.Width / 2;
            }

            double bottomBorderDisplacement = 0;
            if (bottomBorder != null)
            {
                gr.DrawLine(bottomBorder, left + actualWidth, top + actualHeight, left, top + actualHeight);
                bottomBorderDisplacement = bottomBorder.Width / 2;
            }

            if (rightBorder != null)
            {
                double dx0 = topBorderDisplacement;
                double dx1 = bottomBorderDisplacement;
                // Non-flat caps already project past the line ends, so the vertical line is not
                // lengthened.
                if (rightBorder.LineCap != Graphics.PdfLineCap.Flat)
                {
                    dx0 = 0;
                    dx1 = 0;
                }
                gr.DrawLine(rightBorder, left + actualWidth, top - dx0, left + actualWidth, top + actualHeight + dx1);
            }

            if (leftBorder != null)
            {
                double dx0 = topBorderDisplacement;
                double dx1 = bottomBorderDisplacement;
                if (leftBorder.LineCap != Graphics.PdfLineCap.Flat)
                {
                    dx0 = 0;
                    dx1 = 0;
                }
                gr.DrawLine(leftBorder, left, top + actualHeight + dx1, left, top - dx0);
            }

            if (this.structureElement != null && hasBorders)
            {
                gr.EndMarkedContent();
            }
        }

        /// <summary>
        /// Needs a non-null row and table. The lookup itself is done by the table.
        /// </summary>
        internal int GetColumnIndex()
        {
            return _row.Table.GetColumnIndex(this);
        }

        /// <summary>
        /// The cell's own top pen is used first. The table border is used when the cell has neither
        /// Borders nor the set flag, or when Borders has a null Top and TopBorderSet is false.
        /// Otherwise the result is null. For example, Borders with Top null and TopBorderSet true
        /// gives no top line even if the table has a Border.
        /// </summary>
        internal Graphics.PdfPen ResolveTopBorder()
        {
            Graphics.PdfPen bp = null;

            if (_borders != null && _borders.Top != null)
            {
                bp = _borders.Top;
            }
            else
            {
                if ((_borders == null && !_borderStyleSet) || (_borders != null && _borders.Top == null && !_borders.TopBorderSet))
                {
                    if (_row != null && _row.Table != null)
                    {
                        bp = _row.Table.Border;
                    }
                }
            }

            return bp;
        }

        /// <summary>
        /// Follows the same rule as ResolveTopBorder for the right side, using RightBorderSet.
        /// </summary>
        internal Graphics.PdfPen ResolveRightBorder()
        {
            Graphics.PdfPen bp = null;

            if (_borders != null && _borders.Right != null)
            {
                bp = _borders.Right;
            }
            else
            {
                if ((_borders == null && !_borderStyleSet) || (_borders != null && _borders.Right == null && !_borders.RightBorderSet))
                {
                    if (_row != null && _row.Table != null)
                    {
                        bp = _row.Table.Border;
                    }
                }
            }

            return bp;
        }

        /// <summary>
        /// Follows the same rule as ResolveTopBorder for the bottom side, using BottomBorderSet.
        /// </summary>
        internal Graphics.PdfPen ResolveBottomBorder()
        {
            Graphics.PdfPen bp = null;

            if (_borders != null && _borders.Bottom != null)
            {
                bp = _borders.Bottom;
            }
            else
            {
                if ((_borders == null && !_borderStyleSet) || (_borders != null && _borders.Bottom == null && !_borders.BottomBorderSet))
                {
                    if (_row != null)
                    {
                        if (_row.Table != null)
                        {
                            bp = _row.Table.Border;
                        }
                    }
                }
            }

            return bp;
        }

        /// <summary>
        /// Follows the same rule as ResolveTopBorder for the left side, using LeftBorderSet.
        /// </summary>
        internal Graphics.PdfPen ResolveLeftBorder()
        {
            Graphics.PdfPen bp = null;

            if (_borders != null && _borders.Left != null)
            {
                bp = _borders.Left;
            }
            else
            {
                if ((_borders == null && !_borderStyleSet) || (_borders != null && _borders.Left == null && !_borders.LeftBorderSet))
                {
                    if (_row != null && _row.Table != null)
                    {
                        bp = _row.Table.Border;
                    }
                }
            }

            return bp;
        }

        /// <summary>
        /// The background is taken from the cell, then the row, then the column at index. When the
        /// cell has no row, only the cell's own brush is returned.
        /// </summary>
        internal Graphics.PdfBrush ResolveBackground(int index)
        {
            Graphics.PdfBrush br = _bgBrush;
            if (br == null)
            {
                if (_row != null)
                {
                    br = _row.Background;
                    if (br == null)
                    {
                        br = _row.Table.Columns[index].Background;
                    }
                }
            }

            return br;
        }

        /// <summary>
        /// The explicitly set cell value wins. Otherwise the column value at index is used, or Near
        /// when the cell has no row or table.
        /// </summary>
        internal Graphics.PdfGraphicAlign GetHorizontalAlign(int index)
        {
            Graphics.PdfGraphicAlign res = Graphics.PdfGraphicAlign.Near;

            if (_hAlignSet)
            {
                res = _hAlign;
            }
            else
            {
                if (_row != null && _row.Table != null)
                {
                    res = _row.Table.Columns[index].HorizontalAlign;
                }
            }

            return res;
        }

        /// <summary>
        /// The explicitly set cell value wins. Otherwise the column value at index is used, or Near
        /// when the cell has no row or table.
        /// </summary>
        internal Graphics.PdfGraphicAlign GetVerticalAlign(int index)
        {
            Graphics.PdfGraphicAlign res = Graphics.PdfGraphicAlign.Near;

            if (_vAlignSet)
            {
                res = _vAlign;
            }
            else
            {
                if (_row != null)
                {
                    if (_row.Table != null)
                    {
                        res = _row.Table.Columns[index].VerticalAlign;
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// An existing structure element is kept, and cseSetter is used only when none exists. The
        /// element is appended to parent on every call.
        /// </summary>
        internal virtual void AssociateLogicalStructureElement(LogicalStructure.PdfStructureElement parent, LogicalStructure.PdfStructureElement cseSetter)
        {
            if (structureElement == null)
            {
                structureElement = cseSetter;
            }

            parent.AppendChild(structureElement);
        }
    }
}
