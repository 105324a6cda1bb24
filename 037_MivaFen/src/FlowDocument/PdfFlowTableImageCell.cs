/*
 * Measures, splits and draws a table cell holding one image, using the same scheme as the form
 * XObject cell. CalculateImageSize derives the drawn size from ImageWidth, ImageHeight, the
 * image's own width-to-height ratio and the width left after the inner margins and half border
 * widths, caching it by cell width. DisconnectNetwork adds the margins and borders to that height,
 * and EditCommand moves the whole image to one of two split parts. AddBookmark draws the borders,
 * then positions, optionally clips and tags the image using the cached size.
 */
using System;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Wpf;

namespace MivaFen.FlowDocument
{
    /// <summary>
    /// Represents image cell of the table.
    /// </summary>
    public class PdfFlowTableImageCell : PdfFlowTableCell
    {
        /// <summary>
        /// Image drawn by AddBookmark; when null, only the output of RebuildOptions and
        /// ConnectClient appears.
        /// </summary>
        private PdfImage image;
        private double imageWidth;
        private double imageHeight;
        /// <summary>
        /// Last computed drawn size, read by DisconnectNetwork and AddBookmark.
        /// </summary>
        private PdfSize imageSize;
        /// <summary>
        /// Width used for the last size computation; its initial 0 means a cellWidth of 0 never
        /// triggers one.
        /// </summary>
        private double lastCellWidth;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfFlowTableImageCell"/> class.
        /// </summary>
        public PdfFlowTableImageCell()
            : this((PdfImage)null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfFlowTableImageCell"/> class.
        /// </summary>
        /// <param name="content">Cell image content.</param>
        public PdfFlowTableImageCell(PdfImage content)
        {
            image = content;
            imageSize = new PdfSize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfFlowTableImageCell"/> class.
        /// </summary>
        /// <param name="source">Instance of image cell source.</param>
        public PdfFlowTableImageCell(PdfFlowTableImageCell source)
        {
            // The image and structure element are shared with source, while margins and borders
            // are new objects, so zeroing margins on a split part leaves the source cell
            // unchanged.
            image = source.image;
            imageWidth = source.ImageWidth;
            imageHeight = source.imageHeight;

            this.Background = source.Background;

            this.InnerMargins = new PdfFlowContentMargins(source.InnerMargins);

            // ListActivator is taken from source only together with its borders.
            if (source.Borders != null)
            {
                this.Borders = new PdfFlowContentBorders(source.Borders);
                this.ListActivator = source.ListActivator;
            }

            this.HorizontalAlign = source.HorizontalAlign;
            // DetachDeployment and SortConnection are not copied; the copy always starts with both
            // false.
            this.DetachDeployment = false; 
            this.VerticalAlign = source.VerticalAlign;
            this.SortConnection = false; 
            // The computed size is copied, so the copy can draw before it is measured;
            // lastCellWidth stays 0, so the size is still recomputed at the copy's first nonzero
            // width.
            imageSize = new PdfSize(source.imageSize.Width, source.imageSize.Height);

            this.ColSpan = source.ColSpan;
            this.RowSpan = source.RowSpan;

            this.structureElement = source.structureElement;
        }

        /// <summary>
        /// Returns false, so image cells never count toward PdfFlowTableRow.RowSpanApplied.
        /// </summary>
        internal override bool SelectFunction
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets or sets cell image content.
        /// </summary>
        public PdfImage Content
        {
            get
            {
                return image;
            }
            set
            {
                image = value;
            }
        }

        /// <summary>
        /// Gets or sets the width of the cell content image.
        /// Default value is 0. In this case width will be calculated from image aspect ratio 
        /// or from <see cref="ImageHeight"/>.
        /// </summary>
        public double ImageWidth
        {
            get
            {
                return imageWidth;
            }
            set
            {
                // Rejects negative values; 0 keeps the width derived.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(140139));
                }
                imageWidth = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of the cell content image.
        /// Default value is 0. In this case height will be calculated from image aspect ratio 
        /// or from <see cref="ImageWidth"/>.
        /// </summary>
        public double ImageHeight
        {
            get
            {
                return imageHeight;
            }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(140160));
                }
                imageHeight = value;
            }
        }

        /// <summary>
        /// Fills imageSize from the space inside the inner margins and both half border widths. An
        /// explicit width and height together are used as given, except that the width is clamped,
        /// which can distort the image; otherwise the missing side follows from the image ratio.
        /// Example: cellWidth 120, margins 10 and 10, and offsets 0 give 100 available, so a
        /// 400x200 image (ratio 2) with nothing set becomes 100x50.
        /// </summary>
        private void CalculateImageSize(double cellWidth, double rightBorderOffset, double leftBorderOffset)
        {
            // Only the width is compared, so later changes to ImageWidth, ImageHeight or Content
            // take effect only when a different cellWidth is passed.
            if (cellWidth != lastCellWidth)//do not recalculate for the same cell width
            {
                lastCellWidth = cellWidth;

                double availableWidth = cellWidth - this.InnerMargins.Left - this.InnerMargins.Right - rightBorderOffset - leftBorderOffset;

                if (imageWidth > 0 && imageHeight > 0) //both width and height are set
                {
                    imageSize = new PdfSize(imageWidth > availableWidth ? availableWidth : imageWidth, imageHeight);
                }
                else if (image != null)
                {
                    // The cast makes the ratio a floating-point division even when the dimensions
                    // are integers.
                    double ratio = image.Width / (double)image.Height;
                    // Fixed width, e.g. ImageWidth 150 is clamped to 100 and the height becomes
                    // 100 / 2 = 50.
                    if (imageWidth > 0)
                    {
                        imageSize = new PdfSize(imageWidth > availableWidth ? availableWidth : imageWidth, 0);
                        imageSize.Height = imageSize.Width / ratio; // calculate from fixed width
                    }
                    else if (imageHeight > 0)
                    {
                        // Fixed height, e.g. ImageHeight 80 at ratio 2 wants 160 wide; that
                        // exceeds 100, so the size becomes 100x50 to keep the ratio.
                        imageSize = new PdfSize(imageHeight * ratio, imageHeight);
                        if (imageSize.Width > availableWidth)
                        {
                            imageSize.Width = availableWidth;
                            imageSize.Height = imageSize.Width / ratio;
                        }
                    }
                    else
                    {
                        // Nothing set: the image spans the full available width.
                        imageSize = new PdfSize(availableWidth, availableWidth / ratio);
                    }
                }
            }
        }

        /// <summary>
        /// Creates copy of the current cell.
        /// </summary>
        /// <returns>Copy of the current cell.</returns>
        internal override PdfFlowTableCell SelectStore()
        {
            return new PdfFlowTableImageCell(this);
        }

        
        /// <summary>
        /// Copies through SelectStore with the image cleared, keeping margins, borders, alignment
        /// and spans.
        /// </summary>
        internal override PdfFlowTableCell UncheckDirectory()
        {
            PdfFlowTableImageCell newCell = this.SelectStore() as PdfFlowTableImageCell;
            newCell.image = null; // reset image
            return newCell;
        }

        
        /// <summary>
        /// Returns the cell height for a width, cached in widthForCellHeight and cellHeight from
        /// the base class. The result is the image height plus the top and bottom inner margins
        /// plus half of the top and bottom pen widths; e.g. 50 + 10 + 10 + 0 = 70 with no borders.
        /// </summary>
        internal override double DisconnectNetwork(double cellWidth)
        {
            if (widthForCellHeight != cellWidth)
            {
                widthForCellHeight = cellWidth;
                cellHeight = 0d;

                // Half pen widths account for the part of each centred border stroke that lies
                // inside the cell; a null pen adds nothing.
                PdfPen borderTop = this.ChangeServer();
                double top = borderTop != null ? borderTop.Width / 2 : 0d;

                PdfPen borderLeft = this.BuildRegistry();
                double left = borderLeft != null ? borderLeft.Width / 2 : 0d;

                PdfPen borderBottom = FindNetwork();
                double bottom = borderBottom != null ? borderBottom.Width / 2 : 0d;

                PdfPen borderRight = TestDisk();
                double borderRightOffset = borderRight != null ? borderRight.Width / 2 : 0d;

                // The right and left half widths narrow the available width for the image.
                CalculateImageSize(cellWidth, borderRightOffset, left);
                
                cellHeight = imageSize.Height + this.InnerMargins.Top + this.InnerMargins.Bottom + top + bottom;
            }
            return cellHeight;
        }

        
        /// <summary>
        /// Splits the cell at a break without dividing the image. A measured height strictly less
        /// than availableHeight keeps the image in the first part and leaves the second as an empty
        /// continuation. Otherwise, including exact equality such as 70 against 70, the first part
        /// is empty and the image goes to the second.
        /// </summary>
        internal override PdfFlowTableCell[] EditCommand(double cellWidth, double availableHeight)
        {
            PdfFlowTableImageCell cell1 = null;
            PdfFlowTableImageCell cell2 = this;

            if (this.DisconnectNetwork(cellWidth) < availableHeight)
            {
                cell1 = new PdfFlowTableImageCell(this);
                // Margins at the break are dropped: the bottom one on the first part and the top
                // one on the second.
                cell1.InnerMargins.Bottom = 0;
                cell1.ColSpan = this.ColSpan;
                cell1.RowSpan = this.RowSpan;

                cell2 = new PdfFlowTableImageCell(this);
                cell2.image = null; //reset image content
                cell2.InnerMargins.Top = 0;
                cell2.ColSpan = this.ColSpan;
                cell2.RowSpan = this.RowSpan;
                // CopyEmulator is set on the part that has no image.
                cell2.CopyEmulator = true;
            }
            else
            {
                cell1 = new PdfFlowTableImageCell(this);
                cell1.image = null; //reset image content
                cell1.InnerMargins.Bottom = 0;
                cell1.ColSpan = this.ColSpan;
                cell1.RowSpan = this.RowSpan;
                cell1.CopyEmulator = true;

                cell2 = new PdfFlowTableImageCell(this);
                cell2.InnerMargins.Top = 0;
                cell2.ColSpan = this.ColSpan;
                cell2.RowSpan = this.RowSpan;
            }

            // Both parts point to this cell's structure element.
            if (cell1 != null)
            {
                cell1.StructureElement = this.structureElement;
            }

            if (cell2 != null)
            {
                cell2.StructureElement = this.structureElement;
            }

            return new PdfFlowTableCell[] { cell1, cell2 };
        }

        /// <summary>
        /// Draws the borders through RebuildOptions and ConnectClient. Then, if an image is
        /// present, it is placed at imageSize inside x, y, width, height using the horizontal and
        /// vertical alignment for cellSpan, with optional clipping and structure tagging.
        /// </summary>
        internal override void AddBookmark(PdfGraphics graph, int cellSpan, double x, double y, double width, double height, bool clipContent)
        {
            this.RebuildOptions(graph, cellSpan, x, y, width, height);

            PdfPen borderTop = this.ChangeServer();
            double top = borderTop != null ? borderTop.Width / 2 : 0d;

            PdfPen borderLeft = this.BuildRegistry();
            double left = borderLeft != null ? borderLeft.Width / 2 : 0d;

            PdfPen borderBottom = this.FindNetwork();
            double bottom = borderBottom != null ? borderBottom.Width / 2 : 0d;

            PdfPen borderRight = this.TestDisk();
            double borderRightOffset = borderRight != null ? borderRight.Width / 2 : 0d;

            ConnectClient(graph, borderTop, borderLeft, borderBottom, borderRight, x, y, width, height);

            if (image != null)
            {
                double left1 = x;
                double top1 = y;

                PdfGraphicAlign halign = JoinStore(cellSpan);

                // Center uses the whole cell width; Far aligns to the right inner margin less a
                // half border width; Near and unknown values start at the left inner margin plus a
                // half border width. E.g. x 0, width 120, margins 10, an image 100 wide and no
                // borders give 10 for all three.
                switch (halign)
                {
                    case PdfGraphicAlign.Center:
                        left1 = x + width / 2 - imageSize.Width / 2;
                        break;
                    case PdfGraphicAlign.Far:
                        left1 = x + width - this.InnerMargins.Right - left - imageSize.Width;
                        break;
                    case PdfGraphicAlign.Near:
                    default:
                        left1 = x + this.InnerMargins.Left + borderRightOffset;
                        break;
                }

                PdfGraphicAlign valign = BatchBuildDomain(cellSpan);

                // Vertical offsets mirror the horizontal ones, using the top and bottom margins
                // and the top and bottom half border widths.
                switch (valign)
                {
                    case PdfGraphicAlign.Center:

                        top1 = y + height / 2 - imageSize.Height / 2;

                        break;
                    case PdfGraphicAlign.Far:

                        top1 = y + height - this.InnerMargins.Bottom - bottom - imageSize.Height;

                        break;
                    case PdfGraphicAlign.Near:
                    default:

                        top1 = y + this.InnerMargins.Top + top;

                        break;
                }


                PdfStructureElement tag = null;

                // With a cell structure element, the image's own structure element serves as the
                // tag if it has one; otherwise a new element is created and begun on the graphics
                // so the drawing falls inside it.
                if (this.structureElement != null)
                {
                    if (image.StructureElement != null)
                    {
                        tag = image.StructureElement;
                    }
                    else
                    {
                        tag = new PdfStructureElement(MemoryInfo.BatchBuildMethod(138759));
                        tag.ActualText = MemoryInfo.BatchBuildMethod(75067);
                        tag.AlternateDescription = MemoryInfo.BatchBuildMethod(75067);
                        graph.BeginStructureElement(tag);
                    }

                    // Either tag is added under the cell's structure element.
                    this.structureElement.AppendChild(tag);
                }

                // The clip rectangle is as wide as the image and as tall as the inner cell height,
                // and the saved graphics state is restored right after drawing so later output is
                // not clipped.
                if (clipContent)
                {
                    graph.SaveGraphicsState();
                    PdfPath path = new PdfPath();

                    path.AddRectangle(left1, top1, imageSize.Width, height - this.InnerMargins.Top - this.InnerMargins.Bottom - top - bottom);

                    graph.SetClip(path);
                }

                graph.DrawImage(image, left1, top1, imageSize.Width, imageSize.Height);

                if (clipContent)
                {
                    graph.RestoreGraphicsState();
                }

                if (tag != null)
                {
                    // A BBox attribute holding the drawn rectangle in standard coordinates is
                    // added only for PdfPage targets.
                    PdfPage page = graph.CheckBuilder as PdfPage;

                    if (page != null)
                    {
                        PdfStandardRectangle rect = page.ConvertVisualRectangleToStandardRectangle(new PdfVisualRectangle(left1, top1, imageSize.Width, imageSize.Height));

                        PdfStructureElementAttribute attribute = new PdfStructureElementAttribute();

                        attribute.CosDictionary[PdfNames.BBox] = rect.BatchBuildMethod;

                        if (tag.Attributes == null)
                        {
                            tag.Attributes = new PdfStructureElementAttributeCollection();
                        }

                        tag.Attributes.Add(attribute);
                    }

                    // Ends the element only when it was begun here, keeping the begin and end
                    // calls paired.
                    if (image.StructureElement == null)
                    {
                        graph.EndStructureElement();
                    }
                }
            }
        }
    }
}
