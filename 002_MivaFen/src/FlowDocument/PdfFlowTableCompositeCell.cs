/*
 * A table cell whose content is a list of flow content items stacked top to bottom. GetCellHeight
 * adds the items' heights to the inner margins and half of each resolved border width, and caches
 * the result per width. SplitCell measures items against a row height, keeps the ones that fit,
 * splits the item that crosses the limit, and returns a fitting cell and a remainder cell that
 * share this cell's structure element. DrawCell paints the background and borders, then lays out
 * and draws each item downward with the cell's alignment.
 */
using System;
using System.Linq;

namespace MivaFen.FlowDocument
{
    /// <summary>
    /// Represents composite PDF flow document table cell.
    /// </summary>
    public class PdfFlowTableCompositeCell : PdfFlowTableCell
    {
        /// <summary>
        /// The copy constructor adds the same item objects, so clones and split parts share content
        /// items with this cell.
        /// </summary>
        private PdfFlowContentCollection _content;

        /// <summary>
        /// Initializes new instance of PdfFlowTableCompositeCell class.
        /// </summary>
        public PdfFlowTableCompositeCell()
        {
            _content = new PdfFlowContentCollection();
        }

        /// <summary>
        /// Initializes new instance of PdfFlowTableCompositeCell.
        /// </summary>
        /// <param name="source">PdfFlowTableCompositeCell to copy.</param>
        public PdfFlowTableCompositeCell(PdfFlowTableCompositeCell source)
            : this()
        {
            this.Background = source.Background;
            // The margins are copied into a new object, so split parts can zero their Top or
            // Bottom without changing the source cell.
            this.InnerMargins = new FlowDocument.PdfFlowContentMargins(source.InnerMargins);
            // The border flag is copied only when the source has Borders. Otherwise the copy keeps
            // the default unset flag and inherits the table border.
            if (source.Borders != null)
            {
                this.Borders = new PdfFlowContentBorders(source.Borders);
                this.UseCustomBorders = source.UseCustomBorders;
            }
            this.HorizontalAlign = source.HorizontalAlign;
            // Alignment values are copied with their set flags, so the copy keeps the source's
            // override, if any.
            this.UseCustomHorizontalAlign = source.UseCustomHorizontalAlign;
            this.VerticalAlign = source.VerticalAlign;
            this.UseCustomVerticalAlign = source.UseCustomVerticalAlign;
            // Spans are copied through their setters, so the 1-or-more range still holds.
            this.ColSpan = source.ColSpan;
            this.RowSpan = source.RowSpan;

            for (int i = 0; i < source._content.Count; i++)
            {
                this._content.Add(source._content[i]);
            }
        }

        /// <summary>
        /// Gets cell content (collection of PdfFlowContent).
        /// </summary>
        public PdfFlowContentCollection Content
        {
            get
            {
                return _content;
            }
        }

        internal override PdfFlowTableCell Clone()
        {
            return new PdfFlowTableCompositeCell(this);
        }

        internal override PdfFlowTableCell CloneEmpty()
        {
            // CloneEmpty builds a full copy and then clears its item list, keeping every setting.
            PdfFlowTableCompositeCell cpCell = this.Clone() as PdfFlowTableCompositeCell;
            cpCell._content.Clear();
            return cpCell;
        }

        internal override double GetCellHeight(double actualWidth)
        {
            // The height is recomputed only when the width changes. The constructor's -1 forces
            // measurement on the first call.
            if (actualWidth != widthForCellHeight)
            {
                widthForCellHeight = actualWidth;

                cellHeight = 0;

                Graphics.PdfPen pen = ResolveTopBorder();
                double borderDisplacement1 = (pen != null) ? (pen.Width / 2) : 0;

                Graphics.PdfPen pen1 = ResolveRightBorder();
                double borderDisplacement2 = (pen1 != null) ? (pen1.Width / 2) : 0;

                Graphics.PdfPen pen2 = ResolveBottomBorder();
                double borderDisplacement3 = (pen2 != null) ? (pen2.Width / 2) : 0;

                Graphics.PdfPen pen3 = ResolveLeftBorder();
                double borderDisplacement4 = (pen3 != null) ? (pen3.Width / 2) : 0;

                // Vertical overhead is the top and bottom margins plus half the top and bottom pen
                // widths. For example, margins of 2 and 2 with pens of width 1 give 2+2+0.5+0.5 =
                // 5 before content.
                cellHeight = InnerMargins.Top + InnerMargins.Bottom + borderDisplacement1 + borderDisplacement3;

                // For example, width 100, margins of 3 and 3, and left and right pens of width 2
                // give 100-3-3-1-1 = 92 for content.
                double actualContenthWidth = actualWidth - InnerMargins.Left - InnerMargins.Right - borderDisplacement4 - borderDisplacement2;

                for (int i = 0; i < _content.Count; ++i)
                {
                    // Each item's layout state is reset before it is measured at this width.
                    _content[i].ResetLayoutState();
                    cellHeight += _content[i].GetContentHeight(actualContenthWidth);
                }
            }

            return cellHeight;
        }

        internal override PdfFlowTableCell[] SplitCell(double actualWidth, double actualRowHeight)
        {
            PdfFlowTableCompositeCell spCell = null;
            PdfFlowTableCompositeCell spBalance = this;

            Graphics.PdfPen pen = ResolveTopBorder();
            double borderDisplacement1 = (pen != null) ? (pen.Width / 2) : 0;

            Graphics.PdfPen pen2 = ResolveBottomBorder();
            double borderDisplacement3 = (pen2 != null) ? (pen2.Width / 2) : 0;

            Graphics.PdfPen pen3 = ResolveLeftBorder();
            double borderDisplacement4 = (pen3 != null) ? (pen3.Width / 2) : 0;

            Graphics.PdfPen pen1 = ResolveRightBorder();
            double borderDisplacement2 = (pen1 != null) ? (pen1.Width / 2) : 0;

            double actualContentWidth = actualWidth - InnerMargins.Left - InnerMargins.Right - borderDisplacement4 - borderDisplacement2;
            // The space for items is the row height minus the top margin and half the top and
            // bottom pen widths.
            double actualContentHeight = actualRowHeight - InnerMargins.Top - borderDisplacement1 - borderDisplacement3;

            double sHeight = 0;
            double height = 0;
            int index = 0;
            // The loop counts whole items that fit. For example, with 50 available and item
            // heights 20, 20, 20, it stops with sHeight 40 and index 2.
            for (index = 0; index < _content.Count; index++)
            {
                height = _content[index].GetContentHeight(actualContentWidth);
                if (sHeight + height > actualContentHeight)
                {
                    break;
                }

                sHeight += height;
            }

            // When no content room is left, the fitting part is an empty placeholder marked by
            // IsPlaceholder, and the whole cell moves to the remainder.
            if (actualContentHeight < 0)
            {
                // The original cell is returned as the remainder, so all of its content moves on
                // unchanged.
                spCell = this.CloneEmpty() as PdfFlowTableCompositeCell;

                spCell.IsPlaceholder = true;
                spBalance = (PdfFlowTableCompositeCell)this;
            }
            else if (index < _content.Count)
            {
                // The crossing item is split into the space left (50-40 = 10 in the loop example).
                // Element 0 is the part that fits and element 1 is the rest; either may be null.
                PdfFlowContent[] splitContent = _content[index].SplitContent(actualContentWidth, actualContentHeight - sHeight);

                // If even the first item cannot place anything, the cell becomes an empty
                // placeholder plus the whole original.
                if (splitContent[0] == null && index == 0)
                {
                    spCell = this.CloneEmpty() as PdfFlowTableCompositeCell;

                    spCell.IsPlaceholder = true;
                    spBalance = (PdfFlowTableCompositeCell)this;
                }
                else
                {
                    spCell = this.CloneEmpty() as PdfFlowTableCompositeCell;

                    // The fitting part drops its bottom margin and the remainder drops its top
                    // margin, so no margin is added at the split edge.
                    spCell.InnerMargins.Bottom = 0;

                    spBalance = this.CloneEmpty() as PdfFlowTableCompositeCell;

                    spBalance.InnerMargins.Top = 0;

                    for (int i = 0; i < index; i++)
                    {
                        spCell.Content.Add(_content[i]);
                    }

                    if (splitContent[0] != null)
                    {
                        spCell.Content.Add(splitContent[0]);
                    }

                    if (splitContent[1] != null)
                    {
                        spBalance.Content.Add(splitContent[1]);
                    }

                    // Items after the split item go to the remainder in their original order.
                    for (int i = index + 1; i < _content.Count; i++)
                    {
                        spBalance.Content.Add(_content[i]);
                    }
                }
            }
            else
            {
                // Everything fits: the fitting part is a full copy without a bottom margin, and
                // the remainder is an empty copy.
                spCell = (PdfFlowTableCompositeCell)this.Clone();

                spCell.InnerMargins.Bottom = 0;

                spBalance = (PdfFlowTableCompositeCell)this.CloneEmpty();
            }

            if (spCell != null)
            {
                // Both parts share the original structure element, so their content is tagged
                // under one element.
                spCell.StructureElement = this.structureElement;
            }

            if (spBalance != null)
            {
                spBalance.StructureElement = this.structureElement;
            }

            return new PdfFlowTableCell[] { spCell, spBalance };
        }

        internal override void DrawCell(Graphics.PdfGraphics gr, int index, double left, double top, double actualWidth, double actualHeight)
        {
            // The background is painted first, so the borders and content are drawn over it.
            DrawCellBackground(gr, index, left, top, actualWidth, actualHeight);

            Graphics.PdfPen pen = ResolveTopBorder();
            double borderDisplacement1 = (pen != null) ? (pen.Width / 2) : 0;

            Graphics.PdfPen pen1 = ResolveRightBorder();
            double borderDisplacement2 = (pen1 != null) ? (pen1.Width / 2) : 0;

            Graphics.PdfPen pen2 = ResolveBottomBorder();
            double borderDisplacement3 = (pen2 != null) ? (pen2.Width / 2) : 0;

            Graphics.PdfPen pen3 = ResolveLeftBorder();
            double borderDisplacement4 = (pen3 != null) ? (pen3.Width / 2) : 0;

            double actualContentWidth = actualWidth - InnerMargins.Left - InnerMargins.Right - borderDisplacement4 - borderDisplacement2;
            double actualContentHeight = actualHeight - InnerMargins.Top - InnerMargins.Bottom - borderDisplacement1 - borderDisplacement3;

            // The pens resolved above are passed in, so border drawing uses the same pens as the
            // displacement math.
            DrawCellBorders(gr, pen, pen1, pen2, pen3, left, top, actualWidth, actualHeight);

            double x = left + InnerMargins.Left + borderDisplacement4;
            double y = top + InnerMargins.Top + borderDisplacement1;

            // Uses VerticalAlign directly, not GetVerticalAlign, so the column's vertical
            // alignment is not applied here.
            switch (this.VerticalAlign)
            {
                // For example, actualHeight 100 and a measured cell height of 40 shift y down by
                // 30, plus the top margin and half the top pen width.
                case Graphics.PdfGraphicAlign.Center: y = top + (actualHeight - this.GetCellHeight(actualWidth)) / 2 + InnerMargins.Top + borderDisplacement1; break;
                case Graphics.PdfGraphicAlign.Far: y = top + actualHeight - this.GetCellHeight(actualWidth) + InnerMargins.Top + borderDisplacement1; break;
            }

            double h = 0;
            // Three rectangles are shared with LayoutContent and DrawContent. The first starts at
            // the cell's top-left corner.
            Graphics.PdfVisualRectangle[] cInfo = new Graphics.PdfVisualRectangle[] { new Graphics.PdfVisualRectangle(left, top, 0, 0), new Graphics.PdfVisualRectangle(), new Graphics.PdfVisualRectangle() };
            for (int i = 0; i < _content.Count; ++i)
            {
                // x is reset for every item, so one item's horizontal alignment does not carry
                // over to the next.
                x = left + InnerMargins.Left + borderDisplacement4;

                _content[i].ResetLayoutState();
                _content[i].LayoutContent(x, y, actualContentWidth, actualContentHeight, cInfo, ref h);

                // Only items with Near alignment are repositioned by the cell's horizontal
                // alignment; cInfo[2].Width is the item width reported by LayoutContent.
                if (_content[i].GetContentAlign() == Graphics.PdfGraphicAlign.Near)
                {
                    switch (this.HorizontalAlign)
                    {
                        // Centering uses the full cell width, not the content width. For example,
                        // width 100 and an item width of 40 give left + 30.
                        case Graphics.PdfGraphicAlign.Center: x = left + (actualWidth - cInfo[2].Width) / 2; break;
                        // The item's right edge is placed at the cell's right side, inside the
                        // right margin and half the right pen width.
                        case Graphics.PdfGraphicAlign.Far: x = left + actualWidth - InnerMargins.Right - borderDisplacement2 - cInfo[2].Width; break;
                    }

                    // The rectangle left positions are shifted to match the new x before drawing.
                    cInfo[0].Left = x + _content[i].OuterMargins.Left;
                    cInfo[1].Left = x + _content[i].OuterMargins.Left + _content[i].InnerMargins.Left;
                    cInfo[2].Left = x;
                }

                _content[i].DrawContent(gr, x, y, actualContentWidth, actualContentHeight, cInfo);

                // h is the height the item reports through LayoutContent; the next item starts
                // right below it.
                y += h;
            }
        }

        internal override void AssociateLogicalStructureElement(LogicalStructure.PdfStructureElement parent, LogicalStructure.PdfStructureElement cseSetter)
        {
            if (this.structureElement == null)
            {
                this.structureElement = cseSetter;
            }

            parent.AppendChild(this.structureElement);

            // Each item builds its own structure elements under this cell's element.
            for (int i = 0; i < this._content.Count; i++)
            {
                _content[i].BuildStructureElement(this.structureElement);
            }
        }
    }
}
