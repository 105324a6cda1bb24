/*
 * Lays out and draws a table cell whose content is a form XObject. CalculateHeight works out the
 * drawn size through AdjustSize, which caches it against the last available width, and Draw uses
 * only that stored size, so height has to be calculated before drawing. Split and
 * CreateContinuationCell build copies of the cell, one holding the XObject and one empty and
 * marked as continued, so the XObject itself is never divided between the parts. Draw paints
 * background and borders, places the XObject by alignment, clips it when asked, and, when the cell
 * has a structure element, tags the content as a child carrying a bounding box attribute.
 */
using System;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;

namespace MivaFen.FlowDocument
{
    /// <summary>
    /// Represents a form XObject cell in flow table.
    /// </summary>
    public class PdfFlowTableFormXObjectCell : PdfFlowTableCell
    {
        /// <summary>
        /// Content drawn in the cell. It is null in continuation cells, and then Draw renders only
        /// the background and borders.
        /// </summary>
        private PdfFormXObject _formXObject;
        /// <summary>
        /// Requested width and height. A value of 0 means unset, which makes AdjustSize derive the
        /// missing dimension from the XObject's aspect ratio.
        /// </summary>
        private double _formXObjectWidth;
        private double _formXObjectHeight;

        /// <summary>
        /// Drawn size as computed by AdjustSize. It stays empty until CalculateHeight runs with a
        /// width different from the cached one.
        /// </summary>
        private PdfSize _formXObjectSize;

        /// <summary>
        /// Last maxWidth passed to AdjustSize. It starts at 0, so a first call with maxWidth 0
        /// computes nothing and leaves the size empty.
        /// </summary>
        private double _cachedMaxWidth;

        //size of auto sized form xobject adjusted to max width
        private void AdjustSize(double maxWidth, double leftBorderWidth, double rightBorderWidth)
        {
            // Recomputes only when the available width changes. Changing the content or the
            // requested sizes alone does not trigger a new size.
            if (maxWidth != _cachedMaxWidth)
            {
                _cachedMaxWidth = maxWidth;

                // Width left for content after both inner margins and half of each side border.
                // For example, maxWidth 100 with margins 4 and 4 and border halves 0.5 and 0.5
                // gives 91.
                var adjustedMaxWidth = maxWidth - InnerMargins.Left - InnerMargins.Right - leftBorderWidth - rightBorderWidth;

                // When both sizes are set, the height is used as given and only the width is
                // capped, so the drawn proportions can differ from the XObject's own.
                if (_formXObjectWidth > 0 && _formXObjectHeight > 0)
                {
                    _formXObjectSize = new PdfSize((_formXObjectWidth > adjustedMaxWidth) ? adjustedMaxWidth : _formXObjectWidth, _formXObjectHeight);
                }
                else
                {
                    // With no content and not both sizes set, the previous size is kept, which is
                    // empty for a new or copied cell.
                    if (_formXObject != null)
                    {
                        // Aspect ratio from the XObject's own size. For example, a width of 150
                        // and a height of 100 give 1.5.
                        var aspect = _formXObject.Width / _formXObject.Height;

                        if (_formXObjectWidth > 0)
                        {
                            // Width set: cap it at the available width and derive the height. At
                            // aspect 1.5, a requested 120 with 91 available becomes 91 wide and
                            // about 60.7 high.
                            _formXObjectSize = new PdfSize((_formXObjectWidth > adjustedMaxWidth) ? adjustedMaxWidth : _formXObjectWidth, 0);
                            _formXObjectSize.Height = _formXObjectSize.Width / aspect;
                        }
                        else if (_formXObjectHeight > 0)
                        {
                            // Height set: derive the width from it. If that width exceeds the
                            // space, both dimensions shrink with the aspect kept, so the requested
                            // height is not kept either.
                            _formXObjectSize = new PdfSize(_formXObjectHeight * aspect, _formXObjectHeight);

                            if (_formXObjectSize.Width > adjustedMaxWidth)
                            {
                                _formXObjectSize.Width = adjustedMaxWidth;
                                _formXObjectSize.Height = _formXObjectSize.Width / aspect;
                            }
                        }
                        else
                        {
                            // Neither size set: fill the whole available width and derive the
                            // height. At 91 available and aspect 1.5 this gives about 60.7.
                            _formXObjectSize = new PdfSize(adjustedMaxWidth, adjustedMaxWidth / aspect);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Initializes new instance of PdfFlowTableFormXObjectCell class.
        /// </summary>
        public PdfFlowTableFormXObjectCell() : this((PdfFormXObject)null) { }

        /// <summary>
        /// Initializes new instance of PdfFlowTableFormXObjectCell class.
        /// </summary>
        /// <param name="content">Form XObject content.</param>
        public PdfFlowTableFormXObjectCell(PdfFormXObject content)
        {
            _formXObject = content;
            _formXObjectSize = new PdfSize();
        }

        /// <summary>
        /// Initializes new instance of PdfFlowTableFormXObjectCell class.
        /// Creates a copy.
        /// </summary>
        /// <param name="source">Source cell from which copy is created.</param>
        public PdfFlowTableFormXObjectCell(PdfFlowTableFormXObjectCell source)
        {
            // The XObject is shared with the source. Margins and borders are built anew from the
            // source's, so Split can zero one part's margins without touching the other part.
            _formXObject = source._formXObject;
            _formXObjectWidth = source._formXObjectWidth;
            _formXObjectHeight = source._formXObjectHeight;

            Background = source.Background;

            InnerMargins = new PdfFlowContentMargins(source.InnerMargins);

            if (source.Borders != null)
            {
                Borders = new PdfFlowContentBorders(source.Borders);
                BorderStyle = source.BorderStyle;
            }

            HorizontalAlign = source.HorizontalAlign;
            // The copy is marked as not splittable. Its drawn size starts empty and is recomputed
            // on its first CalculateHeight.
            SplitImage = false;
            VerticalAlign = source.VerticalAlign;
            CanSplit = false;
            _formXObjectSize = new PdfSize();
            ColSpan = source.ColSpan;
            RowSpan = source.RowSpan;
            // The copy shares the source's structure element.
            structureElement = source.structureElement;
        }

        internal override bool ContainsImage
        {
            get
            {
                // Reports false even though the cell holds graphic content, so this cell never
                // makes the row-level ContainsImage true.
                return false;
            }
        }

        /// <summary>
        /// Content of form xobject cell.
        /// </summary>
        public PdfFormXObject Content
        {
            get
            {
                return _formXObject;
            }
            set
            {
                // Does not reset the cached size. A new size is computed only when CalculateHeight
                // sees a different width.
                _formXObject = value;
            }
        }

        /// <summary>
        /// Gets or sets cell form xobject width. If set to 0 or not set width will be auto sized by width or height setting if set
        /// or by cell content size. Max width of auto sized form xobject will not exceed cell content available width.
        /// </summary>
        public double FormXObjectWidth
        {
            get
            {
                return _formXObjectWidth;
            }
            set
            {
                // Negative values are rejected. A value of 0 brings back auto sizing.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                // Validated value stored; AdjustSize reads it only on its next width change.
                _formXObjectWidth = value;
            }
        }

        /// <summary>
        /// Gets or sets cell form xobject height. If not set or set to 0 height will be auto sized by width or height setting if set or by cell content size.
        /// </summary>
        public double FormXObjectHeight
        {
            get
            {
                return _formXObjectHeight;
            }
            set
            {
                if (value < 0)
                {
                    // Same rule as the width: negative values are rejected and 0 means auto.
                    throw new ArgumentOutOfRangeException("value");
                }
                _formXObjectHeight = value;
            }
        }

        internal override PdfFlowTableCell CreateCopy()
        {
            return new PdfFlowTableFormXObjectCell(this);
        }

        internal override PdfFlowTableCell CreateContinuationCell()
        {
            // A continuation cell keeps the layout settings but drops the content, so it draws as
            // an empty box.
            var cell = CreateCopy() as PdfFlowTableFormXObjectCell;
            cell._formXObject = null;
            return cell;
        }

        internal override double CalculateHeight(double maxWidth)
        {
            // Height is cached against the width, so a repeat call with the same width returns the
            // stored value.
            if (widthForCellHeight != maxWidth)
            {
                widthForCellHeight = maxWidth;

                cellHeight = 0;

                var borderTop = GetTopBorder();
                // Only half of each border's width is reserved inside the cell. A null border
                // reserves nothing.
                var borderTopWidth = borderTop != null ? borderTop.Width / 2 : 0;
                var borderRight = GetRightBorder();
                var borderRightWidth = borderRight != null ? borderRight.Width / 2 : 0;
                var borderBottom = GetBottomBorder();
                var borderBottomWidth = borderBottom != null ? borderBottom.Width / 2 : 0;
                var borderLeft = GetLeftBorder();
                var borderLeftWidth = borderLeft != null ? borderLeft.Width / 2 : 0;

                // This call fills in the drawn size that Draw relies on.
                AdjustSize(maxWidth, borderLeftWidth, borderRightWidth);

                // For example, content height 60 with margins 4 and 4 and border halves 0.5 and
                // 0.5 gives a cell height of 69.
                cellHeight = _formXObjectSize.Height + InnerMargins.Top + InnerMargins.Bottom + borderTopWidth + borderBottomWidth;
            }

            return cellHeight;
        }

        internal override PdfFlowTableCell[] Split(double maxWidth, double maxHeight)
        {
            PdfFlowTableFormXObjectCell cell1 = null;
            PdfFlowTableFormXObjectCell cell2 = this;

            // If the whole cell fits below maxHeight, the first part keeps the content and the
            // second part is an empty continuation. Otherwise the first part is the empty
            // continuation and the content moves whole to the second part.
            if (CalculateHeight(maxWidth) < maxHeight)
            {
                cell1 = new PdfFlowTableFormXObjectCell(this);
                // The space between the parts is removed: the bottom margin of the first part and
                // the top margin of the second.
                cell1.InnerMargins.Bottom = 0;
                cell1.ColSpan = ColSpan;
                cell1.RowSpan = RowSpan;

                cell2 = new PdfFlowTableFormXObjectCell(this);
                cell2._formXObject = null;
                cell2.InnerMargins.Top = 0;
                cell2.ColSpan = ColSpan;
                cell2.RowSpan = RowSpan;
                cell2.IsContinued = true;
            }
            else
            {
                cell1 = new PdfFlowTableFormXObjectCell(this);
                cell1._formXObject = null;
                cell1.InnerMargins.Bottom = 0;
                cell1.ColSpan = ColSpan;
                cell1.RowSpan = RowSpan;
                cell1.IsContinued = true;

                cell2 = new PdfFlowTableFormXObjectCell(this);
                cell2.InnerMargins.Top = 0;
                cell2.ColSpan = ColSpan;
                cell2.RowSpan = RowSpan;
            }

            if (cell1 != null)
            {
                // Both parts share this cell's structure element.
                cell1.StructureElement = structureElement;
            }
            if (cell2 != null)
            {
                cell2.StructureElement = structureElement;
            }

            return new PdfFlowTableCell[] { cell1, cell2 };
        }

        internal override void Draw(PdfGraphics graph, int pageNumber, double xOffset, double yOffset, double maxWidth, double maxHeight, bool clipContent)
        {
            // Background and borders are drawn first, even when there is no content, so the
            // XObject is painted over them.
            RenderCellBackground(graph, pageNumber, xOffset, yOffset, maxWidth, maxHeight);

            var topBorder = GetTopBorder();
            var borderTopWidth = topBorder != null ? topBorder.Width / 2 : 0;
            var rightBorder = GetRightBorder();
            var borderRightWidth = rightBorder != null ? rightBorder.Width / 2 : 0;
            var bottomBorder = GetBottomBorder();
            var borderBottomWidth = bottomBorder != null ? bottomBorder.Width / 2 : 0;
            var leftBorder = GetLeftBorder();
            var borderLeftWidth = leftBorder != null ? leftBorder.Width / 2 : 0;

            RenderCellBorders(graph, topBorder, rightBorder, bottomBorder, leftBorder, xOffset, yOffset, maxWidth, maxHeight);

            //draw cell content
            if (_formXObject != null)
            {
                // This is the Near position, inside the left margin and half border. It is kept
                // when alignment is Near.
                var contentLeft = xOffset + InnerMargins.Left + borderLeftWidth;
                var contentTop = yOffset + InnerMargins.Top + borderTopWidth;

                //set x position according to horizontal align
                var alignHor = GetHorizontalAlign(pageNumber);
                switch (alignHor)
                {
                    case PdfGraphicAlign.Center:
                        // Centering uses the full cell width and ignores margins and borders. In a
                        // cell 100 wide at x 10, a 60 wide XObject starts at 30.
                        contentLeft = xOffset + maxWidth / 2 - _formXObjectSize.Width / 2;
                        break;
                    case PdfGraphicAlign.Far:
                        // The right edge meets the right margin and half border. For x 10, width
                        // 100, margin 4, half border 0.5 and XObject 60, the left edge is 45.5.
                        contentLeft = xOffset + maxWidth - InnerMargins.Right - borderRightWidth - _formXObjectSize.Width;
                        break;
                    case PdfGraphicAlign.Near:
                        break;
                }

                //set y position according to vertical align
                var valign = GetVerticalAlign(pageNumber);
                switch (valign)
                {
                    case PdfGraphicAlign.Center:
                        // Vertical centering uses the full height passed in, not the cell's own
                        // calculated height.
                        contentTop = yOffset + maxHeight / 2 - _formXObjectSize.Height / 2;
                        break;
                    case PdfGraphicAlign.Far:
                        // The bottom edge meets the bottom margin and half border, mirroring the
                        // Far horizontal case.
                        contentTop = yOffset + maxHeight - InnerMargins.Bottom - borderBottomWidth - _formXObjectSize.Height;
                        break;
                    case PdfGraphicAlign.Near:
                        break;
                }

                PdfStructureElement contentStructureElement = null;

                // Tagging happens only when the cell has a structure element. An XObject with its
                // own element is linked as is. Otherwise a Figure element is created and opened
                // around the drawing, and it has to be closed afterwards.
                if (structureElement != null)
                {
                    if (_formXObject.StructureElement != null)
                    {
                        contentStructureElement = _formXObject.StructureElement;
                    }
                    else
                    {
                        contentStructureElement = new PdfStructureElement("Figure");
                        contentStructureElement.ActualText = "";
                        contentStructureElement.AlternateDescription = "";

                        graph.BeginStructureElement(contentStructureElement);
                    }

                    structureElement.AppendChild(contentStructureElement);
                }

                if (clipContent)
                {
                    // The clip rectangle is as wide as the content and as tall as the cell's inner
                    // height, so content taller than the cell is cut off. The state is saved so
                    // the clip ends with this cell.
                    graph.SaveGraphicsState();

                    var clip = new PdfPath();

                    clip.AddRectangle(contentLeft, contentTop, _formXObjectSize.Width, maxHeight - InnerMargins.Top - InnerMargins.Bottom - borderTopWidth - borderBottomWidth);

                    graph.SetClip(clip);
                }

                graph.DrawFormXObject(_formXObject, contentLeft, contentTop, _formXObjectSize.Width, _formXObjectSize.Height);

                if (clipContent)
                {
                    graph.RestoreGraphicsState();
                }

                //set bounding box for marked content
                if (contentStructureElement != null)
                {
                    // A bounding box is added only when drawing on a page. The visual rectangle is
                    // converted to the page's standard coordinates and stored as a BBox attribute.
                    var page = graph.Activity as PdfPage;
                    if (page != null)
                    {
                        var bbox = page.ConvertVisualRectangleToStandardRectangle(new PdfVisualRectangle(contentLeft, contentTop, _formXObjectSize.Width, _formXObjectSize.Height));
                        var structureElementAttribute = new MivaFen.LogicalStructure.PdfStructureElementAttribute();
                        structureElementAttribute.CosDictionary[PdfNames.BBox] = bbox.CosArray;

                        if (contentStructureElement.Attributes == null)
                        {
                            contentStructureElement.Attributes = new MivaFen.LogicalStructure.PdfStructureElementAttributeCollection();
                        }

                        contentStructureElement.Attributes.Add(structureElementAttribute);
                    }

                    // Closes the Figure element begun above. This is skipped when the XObject
                    // supplied its own element, because none was begun in that case.
                    if (_formXObject.StructureElement == null)
                    {
                        graph.EndStructureElement();
                    }
                }
            }
        }
    }
}
