/*
 * Lays out and draws a table cell holding an image. CalculateHeight gets its value through
 * AdjustSize, which fits the image to the available width using the image's pixel aspect ratio and
 * caches the result per width; Draw relies on that stored size. Split and CreateContinuationCell
 * create copies where one part keeps the image and the other is an empty continuation, so an image
 * is never drawn partly on two pages. Draw paints background and borders, aligns and optionally
 * clips the image, and tags it under the cell's structure element with a bounding box.
 */
using System;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;

namespace MivaFen.FlowDocument
{
    /// <summary>
    /// Represents a image cell in flow table.
    /// </summary>
    public class PdfFlowTableImageCell : PdfFlowTableCell
    {
        /// <summary>
        /// Image shown in the cell. It is null in continuation cells, where only the background and
        /// borders are drawn.
        /// </summary>
        private PdfImage _image;
        /// <summary>
        /// Requested width and height, where 0 means unset and the missing dimension is derived
        /// from the image's aspect.
        /// </summary>
        private double _imageWidth;
        private double _imageHeight;

        /// <summary>
        /// Size the image is drawn at, computed by AdjustSize.
        /// </summary>
        private PdfSize _imageSize;

        /// <summary>
        /// Width used for the last size computation. It starts at 0 and is not taken over by the
        /// copy constructor.
        /// </summary>
        private double _cachedMaxWidth;

        //size of auto sized image adjusted to max width
        private void AdjustSize(double maxWidth, double leftBorderWidth, double rightBorderWidth)
        {
            if (maxWidth != _cachedMaxWidth)
            {
                _cachedMaxWidth = maxWidth;

                // Content width after margins and half side borders. For example, maxWidth 200
                // with margins 5 and 5 and no borders gives 190.
                var adjustedMaxWidth = maxWidth - InnerMargins.Left - InnerMargins.Right - leftBorderWidth - rightBorderWidth;

                // With both sizes given, the height is fixed and only the width is capped at the
                // available space.
                if (_imageWidth > 0 && _imageHeight > 0)
                {
                    _imageSize = new PdfSize((_imageWidth > adjustedMaxWidth) ? adjustedMaxWidth : _imageWidth, _imageHeight);
                }
                else
                {
                    // Without an image, auto sizing cannot run and the earlier size remains.
                    if (_image != null)
                    {
                        // Both dimensions are cast to double so the ratio keeps its fraction. For
                        // example, 400 by 300 pixels gives about 1.333.
                        var aspect = (double)_image.Width / (double)_image.Height;

                        if (_imageWidth > 0)
                        {
                            // A requested width of 300 with 190 available is capped to 190, giving
                            // a height of 142.5 at aspect 1.333.
                            _imageSize = new PdfSize((_imageWidth > adjustedMaxWidth) ? adjustedMaxWidth : _imageWidth, 0);
                            _imageSize.Height = _imageSize.Width / aspect;
                        }
                        else if (_imageHeight > 0)
                        {
                            // Width derived from the requested height. If it overflows the
                            // available space, it is capped and the height is reduced to match the
                            // aspect.
                            _imageSize = new PdfSize(_imageHeight * aspect, _imageHeight);

                            if (_imageSize.Width > adjustedMaxWidth)
                            {
                                _imageSize.Width = adjustedMaxWidth;
                                _imageSize.Height = _imageSize.Width / aspect;
                            }
                        }
                        else
                        {
                            // With no size given, the image fills the available width.
                            _imageSize = new PdfSize(adjustedMaxWidth, adjustedMaxWidth / aspect);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Initializes new instance of PdfFlowTableImageCell class.
        /// </summary>
        public PdfFlowTableImageCell() : this((PdfImage)null) { }

        /// <summary>
        /// Initializes new instance of PdfFlowTableImageCell class.
        /// </summary>
        /// <param name="content">Image content.</param>
        public PdfFlowTableImageCell(PdfImage content)
        {
            _image = content;
            _imageSize = new PdfSize();
        }

        /// <summary>
        /// Initializes new instance of PdfFlowTableImageCell class. Creates a copy.
        /// </summary>
        /// <param name="source">Source cell from which copy is created.</param>
        public PdfFlowTableImageCell(PdfFlowTableImageCell source)
        {
            // The image is shared with the source, while margins and borders are rebuilt for the
            // copy.
            _image = source._image;
            _imageWidth = source.ImageWidth;
            _imageHeight = source._imageHeight;

            Background = source.Background;

            InnerMargins = new PdfFlowContentMargins(source.InnerMargins);

            if (source.Borders != null)
            {
                Borders = new PdfFlowContentBorders(source.Borders);
                BorderStyle = source.BorderStyle;
            }

            HorizontalAlign = source.HorizontalAlign;
            // The copy is marked as not splittable.
            SplitImage = false;
            VerticalAlign = source.VerticalAlign;
            CanSplit = false;
            // Unlike the form XObject cell, the drawn size is carried over from the source.
            _imageSize = new PdfSize(source._imageSize.Width, source._imageSize.Height);
            ColSpan = source.ColSpan;
            RowSpan = source.RowSpan;
            structureElement = source.structureElement;
        }

        internal override bool ContainsImage
        {
            get
            {
                // Always false, so image cells do not set the row-level ContainsImage flag.
                return false;
            }
        }

        /// <summary>
        /// Content of image cell.
        /// </summary>
        public PdfImage Content
        {
            get
            {
                return _image;
            }
            set
            {
                // Replacing the image does not recompute the cached size until the width passed to
                // CalculateHeight changes.
                _image = value;
            }
        }

        /// <summary>
        /// Gets or sets cell image width. If not set or set to 0, image is auto sized by width or height setting if set or by image size.
        /// </summary>
        public double ImageWidth
        {
            get
            {
                return _imageWidth;
            }
            set
            {
                // Rejects negative widths; 0 switches back to auto sizing.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                _imageWidth = value;
            }
        }

        /// <summary>
        /// Gets or sets cell image height. If not set or set to 0, image is auto sized by width or height setting if set or by image size.
        /// </summary>
        public double ImageHeight
        {
            get
            {
                return _imageHeight;
            }
            set
            {
                // Rejects negative heights; 0 switches back to auto sizing.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                _imageHeight = value;
            }
        }

        internal override PdfFlowTableCell CreateCopy()
        {
            return new PdfFlowTableImageCell(this);
        }

        internal override PdfFlowTableCell CreateContinuationCell()
        {
            // The copy keeps every layout setting but has no image.
            var cell = CreateCopy() as PdfFlowTableImageCell;
            cell._image = null;
            return cell;
        }

        internal override double CalculateHeight(double maxWidth)
        {
            // Returns the cached height when the width matches the last call.
            if (widthForCellHeight != maxWidth)
            {
                widthForCellHeight = maxWidth;

                cellHeight = 0;

                var borderTop = GetTopBorder();
                var borderTopWidth = borderTop != null ? borderTop.Width / 2 : 0;
                var borderRight = GetRightBorder();
                var borderRightWidth = borderRight != null ? borderRight.Width / 2 : 0;
                var borderBottom = GetBottomBorder();
                var borderBottomWidth = borderBottom != null ? borderBottom.Width / 2 : 0;
                var borderLeft = GetLeftBorder();
                var borderLeftWidth = borderLeft != null ? borderLeft.Width / 2 : 0;

                // Updates the drawn image size used later by Draw.
                AdjustSize(maxWidth, borderLeftWidth, borderRightWidth);

                // Image height plus vertical margins plus half of the top and bottom border
                // widths.
                cellHeight = _imageSize.Height + InnerMargins.Top + InnerMargins.Bottom + borderTopWidth + borderBottomWidth;
            }

            return cellHeight;
        }

        internal override PdfFlowTableCell[] Split(double maxWidth, double maxHeight)
        {
            PdfFlowTableImageCell cell1 = null;
            PdfFlowTableImageCell cell2 = this;

            // If the cell fits, the image stays in the first part. If not, the first part is an
            // empty continued cell and the image moves to the second part unchanged.
            if (CalculateHeight(maxWidth) < maxHeight)
            {
                cell1 = new PdfFlowTableImageCell(this);
                // The margins where the two parts meet are set to 0.
                cell1.InnerMargins.Bottom = 0;
                cell1.ColSpan = ColSpan;
                cell1.RowSpan = RowSpan;

                cell2 = new PdfFlowTableImageCell(this);
                cell2._image = null;
                cell2.InnerMargins.Top = 0;
                cell2.ColSpan = ColSpan;
                cell2.RowSpan = RowSpan;
                cell2.IsContinued = true;
            }
            else
            {
                cell1 = new PdfFlowTableImageCell(this);
                cell1._image = null;
                cell1.InnerMargins.Bottom = 0;
                cell1.ColSpan = ColSpan;
                cell1.RowSpan = RowSpan;
                cell1.IsContinued = true;

                cell2 = new PdfFlowTableImageCell(this);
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
            if (_image != null)
            {
                // The default, Near, position starts after the left and top margins and half
                // borders.
                var contentLeft = xOffset + InnerMargins.Left + borderLeftWidth;
                var contentTop = yOffset + InnerMargins.Top + borderTopWidth;

                //set x position according to horizontal align
                var alignHor = GetHorizontalAlign(pageNumber);
                switch (alignHor)
                {
                    case PdfGraphicAlign.Center:
                        // Centers on the full cell width, disregarding margins and borders.
                        contentLeft = xOffset + maxWidth / 2 - _imageSize.Width / 2;
                        break;
                    case PdfGraphicAlign.Far:
                        // Right-aligns against the right margin and half border.
                        contentLeft = xOffset + maxWidth - InnerMargins.Right - borderRightWidth - _imageSize.Width;
                        break;
                    case PdfGraphicAlign.Near:
                        break;
                }

                //set y position according to vertical align
                var valign = GetVerticalAlign(pageNumber);
                switch (valign)
                {
                    case PdfGraphicAlign.Center:
                        // Centers on the full height passed in.
                        contentTop = yOffset + maxHeight / 2 - _imageSize.Height / 2;
                        break;
                    case PdfGraphicAlign.Far:
                        // Bottom-aligns against the bottom margin and half border.
                        contentTop = yOffset + maxHeight - InnerMargins.Bottom - borderBottomWidth - _imageSize.Height;
                        break;
                    case PdfGraphicAlign.Near:
                        break;
                }

                PdfStructureElement contentStructureElement = null;

                // With a structure element on the cell, the image's own element is reused, or else
                // a Figure element is created and begun. In both cases it is appended under the
                // cell's element.
                if (structureElement != null)
                {
                    if (_image.StructureElement != null)
                    {
                        contentStructureElement = _image.StructureElement;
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

                //draw cell image
                if (clipContent)
                {
                    graph.SaveGraphicsState();

                    var clip = new PdfPath();

                    // Clips to the content width and the cell's inner height, inside a saved
                    // graphics state that is restored right after drawing.
                    clip.AddRectangle(contentLeft, contentTop, _imageSize.Width, maxHeight - InnerMargins.Top - InnerMargins.Bottom - borderTopWidth - borderBottomWidth);

                    graph.SetClip(clip);
                }

                graph.DrawImage(_image, contentLeft, contentTop, _imageSize.Width, _imageSize.Height);

                if (clipContent)
                {
                    graph.RestoreGraphicsState();
                }

                //set bounding box for marked content
                if (contentStructureElement != null)
                {
                    var page = graph.Activity as PdfPage;
                    if (page != null)
                    {
                        // Converts the drawn rectangle into page coordinates for the BBox
                        // attribute, which is only set when the graphics target is a page.
                        var bbox = page.ConvertVisualRectangleToStandardRectangle(new PdfVisualRectangle(contentLeft, contentTop, _imageSize.Width, _imageSize.Height));
                        var structureElementAttribute = new MivaFen.LogicalStructure.PdfStructureElementAttribute();
                        structureElementAttribute.CosDictionary[PdfNames.BBox] = bbox.CosArray;

                        if (contentStructureElement.Attributes == null)
                        {
                            contentStructureElement.Attributes = new MivaFen.LogicalStructure.PdfStructureElementAttributeCollection();
                        }

                        contentStructureElement.Attributes.Add(structureElementAttribute);
                    }

                    if (_image.StructureElement == null)
                    {
                        // Ends the Figure element begun for an image without its own element.
                        graph.EndStructureElement();
                    }
                }
            }
        }
    }
}
