/*
 * Lays out and draws a table cell that holds one PdfImage. LoadOptions measures the cell for a
 * column width. It has UpdateContentSize fit the image into the room left after the inner margins
 * and the side border half widths, and caches the result in sizeValue. SearchMenu draws the image
 * at that size with the requested alignment. GenerateSelection handles page breaks by copying the
 * cell twice and keeping the image whole in one of the copies. A cell with a structure element
 * also gets a tagged child carrying the image's bounding box.
 */
using System;
using MivaFen.LogicalStructure;
using MivaFen.Graphics;

namespace MivaFen.FlowDocument
{
    /// <summary>
    /// Represents <see cref="PdfImage"/> cell of <see cref="PdfFlowTableContent"/>.
    /// </summary>
    public class PdfFlowTableImageCell : PdfFlowTableCell
    {
        private PdfImage imageValue;
        /// <summary>
        /// Width from ImageWidth; 0 means not set, and the width is then taken from the height and
        /// the image ratio or from the free width.
        /// </summary>
        private double doubleValue;
        /// <summary>
        /// Height from ImageHeight; 0 means not set.
        /// </summary>
        private double valueDouble;
        /// <summary>
        /// Fitted image size, filled by UpdateContentSize and used for the cell height and for
        /// drawing.
        /// </summary>
        private PdfSize sizeValue;
        /// <summary>
        /// Cell width of the last fit; calling again with the same width skips the fit and keeps
        /// sizeValue.
        /// </summary>
        private double value;

        /// <summary>
        /// Initializes new instance of the <see cref="PdfFlowTableImageCell"/> class.
        /// </summary>
        public PdfFlowTableImageCell()
            : this((PdfImage)null)
        { }

        /// <summary>
        /// Initializes new instance of the <see cref="PdfFlowTableImageCell"/> class.
        /// </summary>
        /// <param name="content"><see cref="PdfImage"/> cell content.</param>
        public PdfFlowTableImageCell(PdfImage content)
        {
            this.imageValue = content;
            // Empty until the first fit.
            this.sizeValue = new PdfSize();
        }

        /// <summary>
        /// Initializes new instance of the <see cref="PdfFlowTableImageCell"/> class.
        /// </summary>
        /// <param name="source"><see cref="PdfFlowTableImageCell"/></param>
        public PdfFlowTableImageCell(PdfFlowTableImageCell source)
        {
            this.imageValue = source.imageValue;
            this.doubleValue = source.ImageWidth;
            this.valueDouble = source.ImageHeight;
            this.Background = source.Background;
            // A separate margins object, so split parts can clear their top or bottom margin
            // without touching the source.
            this.InnerMargins = new PdfFlowContentMargins(source.InnerMargins);
            if (source.Borders != null)
            {
                this.Borders = new PdfFlowContentBorders(source.Borders);
                // InsertComponent is copied only when borders exist.
                this.InsertComponent = source.InsertComponent;
            }
            this.HorizontalAlign = source.HorizontalAlign;
            this.DeleteOptions = false;
            this.VerticalAlign = source.VerticalAlign;
            this.CleanDialog = false;
            // Unlike the explicit sizes, the fitted size is copied as well. A copy that is never
            // refitted, such as an empty split part with no image, keeps the source's size.
            this.sizeValue = new PdfSize(source.sizeValue.Width, source.sizeValue.Height);
            this.ColSpan = source.ColSpan;
            this.RowSpan = source.RowSpan;

            // The same structure element object is shared by the source and every copy.
            this.structureElement = source.structureElement;
        }

        #region PdfFlowTableCell

        /// <summary>
        /// Image cells always report false to the row's SelectDisk, which ORs this over the cells.
        /// </summary>
        internal override bool ReplaceStream { get { return false; } }

        #endregion

        /// <summary>
        /// Gets or sets cell <see cref="PdfImage"/> content.
        /// </summary>
        /// <remarks>If set to null this cell will create blank space necessary to fit width and height of the content.</remarks>
        public PdfImage Content
        {
            get { return this.imageValue; }
            set { this.imageValue = value; }
        }

        /// <summary>
        /// Gets or sets image width.
        /// </summary>
        /// <remarks>If this value is not greater than 0 actual image width will be used.</remarks>
        public double ImageWidth
        {
            get { return this.doubleValue; }
            set
            {
                // 0 is allowed and means no requested width; negatives throw and leave the field
                // unchanged.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                this.doubleValue = value;
            }
        }

        /// <summary>
        /// Gets or sets image height.
        /// </summary>
        /// <remarks>If this value is not greater than 0 actual image height will be used.</remarks>
        public double ImageHeight
        {
            get { return this.valueDouble; }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                this.valueDouble = value;
            }
        }

        /// <summary>
        /// Fits the image into the width less the inner left and right margins and the two border
        /// half widths. For example, width 300, margins 10 and 10, and half widths 1 and 1 give
        /// maxWidth 278.
        /// </summary>
        private void UpdateContentSize(double width, double leftBorderWidth, double rightBorderWidth)
        {
            if (width != this.value)
            {
                this.value = width;

                double maxWidth = width - this.InnerMargins.Left - this.InnerMargins.Right - leftBorderWidth - rightBorderWidth;

                // When both sizes are given, only the width is capped and the height stays: 400 by
                // 60 at maxWidth 278 gives 278 by 60. This works even without an image.
                if (this.doubleValue > 0 && this.valueDouble > 0)
                {
                    this.sizeValue = new PdfSize(
                        this.doubleValue > maxWidth ? maxWidth : this.doubleValue,
                        this.valueDouble);
                    return;
                }

                // With no image and not both sizes given, the previous sizeValue is kept.
                if (this.imageValue != null)
                {
                    // Computed in double: an 800 by 400 image gives ratio 2.
                    double ratio = (double)this.imageValue.Width / (double)this.imageValue.Height;
                    // With only a width given, the width is capped and the height is width over
                    // ratio: 200 at ratio 2 gives 200 by 100.
                    if (this.doubleValue > 0)
                    {
                        this.sizeValue = new PdfSize(
                            this.doubleValue > maxWidth ? maxWidth : this.doubleValue, 0);
                        this.sizeValue.Height = this.sizeValue.Width / ratio;
                        return;
                    }

                    if (this.valueDouble > 0)
                    {
                        // With only a height given, the width is height times ratio, then capped
                        // at maxWidth keeping the ratio: 100 at ratio 2 gives 200 by 100, or 150
                        // by 75 with maxWidth 150.
                        this.sizeValue = new PdfSize(this.valueDouble * ratio, this.valueDouble);
                        if (this.sizeValue.Width > maxWidth)
                        {
                            this.sizeValue.Width = maxWidth;
                            this.sizeValue.Height = this.sizeValue.Width / ratio;
                            return;
                        }
                    }
                    else
                    {
                        // With no size given, the image takes the whole maxWidth: 278 at ratio 2
                        // gives 278 by 139.
                        this.sizeValue = new PdfSize(maxWidth, maxWidth / ratio);
                    }
                }
            }
        }

        #region PdfFlowTableCell

        internal override PdfFlowTableCell EnableTemplate()
        {
            // Full copy made by the copy constructor.
            return new PdfFlowTableImageCell(this);
        }

        internal override PdfFlowTableCell DisconnectPartition()
        {
            // Copy with the image removed; it keeps the layout settings, and SearchMenu draws no
            // image for it.
            PdfFlowTableImageCell result = this.EnableTemplate() as PdfFlowTableImageCell;
            result.imageValue = null;
            return result;
        }

        internal override double LoadOptions(double width)
        {
            // Measured again only for a new width; the same width returns the stored cellHeight.
            if (this.widthForCellHeight != width)
            {
                this.widthForCellHeight = width;
                this.cellHeight = 0;

                // The SelectToolbar and DeployLine halves count toward the height. The
                // DisableSelection and SortBookmark halves narrow the width in UpdateContentSize.
                PdfPen pen = this.SelectToolbar();
                double penWidthHalf = pen != null ? pen.Width / 2 : 0;
                PdfPen pen2 = this.SortBookmark();
                double penWidthHalf2 = pen2 != null ? pen2.Width / 2 : 0;
                PdfPen pen3 = this.DeployLine();
                double penWidthHalf3 = pen3 != null ? pen3.Width / 2 : 0;
                PdfPen pen4 = this.DisableSelection();
                double penWidthHalf4 = pen4 != null ? pen4.Width / 2 : 0;

                this.UpdateContentSize(width, penWidthHalf4, penWidthHalf2);

                // Image height 100, margins 10 and 10, and half widths 1 and 1 give 122.
                this.cellHeight =
                    this.sizeValue.Height +
                    this.InnerMargins.Top +
                    this.InnerMargins.Bottom +
                    penWidthHalf +
                    penWidthHalf3;

            }
            return this.cellHeight;
        }

        /// <summary>
        /// Page-break split that keeps the image in one piece. If the cell fits, the first part
        /// keeps the image and the second is an empty copy with AllocateAssistant set. Otherwise
        /// the empty part comes first and the image moves to the second. The first part always
        /// loses its bottom margin and the second its top margin.
        /// </summary>
        internal override PdfFlowTableCell[] GenerateSelection(double width, double availableHeight)
        {
            PdfFlowTableImageCell c1 = null;
            PdfFlowTableImageCell c2 = this;

            double height = this.LoadOptions(width);
            // Strict comparison: equal height and available height move the image to the second
            // part.
            if (height < availableHeight)
            {
                c1 = new PdfFlowTableImageCell(this);
                c1.InnerMargins.Bottom = 0;
                c1.ColSpan = this.ColSpan;
                c1.RowSpan = this.RowSpan;

                c2 = new PdfFlowTableImageCell(this);
                c2.imageValue = null;
                c2.InnerMargins.Top = 0;
                c2.ColSpan = this.ColSpan;
                c2.RowSpan = this.RowSpan;
                c2.AllocateAssistant = true;                
            }
            else
            {
                c1 = new PdfFlowTableImageCell(this);
                c1.imageValue = null;
                c1.InnerMargins.Bottom = 0;
                c1.ColSpan = this.ColSpan;
                c1.RowSpan = this.RowSpan;
                c1.AllocateAssistant = true;

                c2 = new PdfFlowTableImageCell(this);
                c2.InnerMargins.Top = 0;
                c2.ColSpan = this.ColSpan;
                c2.RowSpan = this.RowSpan;
            }

            if (c1 != null)
            {
                c1.StructureElement = this.structureElement;
            }
            if (c2 != null)
            {
                c2.StructureElement = this.structureElement;
            }

            return new PdfFlowTableCell[] { c1, c2 };
        }

        internal override void SearchMenu(
            PdfGraphics graphics, 
            int index, 
            double left, 
            double top, 
            double width, 
            double height, 
            bool clip)
        {
            // Runs first, so the borders and the image are drawn over its output.
            this.ToggleAssistant(graphics, index, left, top, width, height);

            PdfPen pen1 = this.SelectToolbar();
            double penWidthHalf1 = pen1 != null ? pen1.Width / 2 : 0;
            PdfPen pen2 = this.SortBookmark();
            double penWidthHalf2 = pen2 != null ? pen2.Width / 2 : 0;
            PdfPen pen3 = this.DeployLine();
            double penWidthHalf3 = pen3 != null ? pen3.Width / 2 : 0;
            PdfPen pen4 = this.DisableSelection();
            double penWidthHalf4 = pen4 != null ? pen4.Width / 2 : 0;

            this.OrderTemplate(
                graphics, 
                pen1, 
                pen2, 
                pen3, 
                pen4,
                left, 
                top, 
                width, 
                height);

            // Without an image only ToggleAssistant and OrderTemplate output appear, giving the
            // blank space of empty split parts.
            if (this.imageValue != null)
            {
                // Near placement: inside the left margin and border, below the top margin and
                // border.
                double x = left + this.InnerMargins.Left + penWidthHalf4;
                double y = top + this.InnerMargins.Top + penWidthHalf1;

                switch (this.ChangeMenu(index))
                {
                    case PdfGraphicAlign.Near:
                        break;
                    case PdfGraphicAlign.Center:
                        // Centered on the whole cell width, ignoring margins: left 0, width 300
                        // and image width 200 give x = 50.
                        x = left + width / 2d - this.sizeValue.Width / 2;
                        break;
                    case PdfGraphicAlign.Far:
                        // Far: the image ends at the right margin and border half width.
                        x = left + width - this.InnerMargins.Right - penWidthHalf2 - this.sizeValue.Width;
                        break;
                }

                switch (this.QuoteDeployment(index))
                {
                    case PdfGraphicAlign.Near:
                        break;
                    case PdfGraphicAlign.Center:
                        y = top + height / 2d - this.sizeValue.Height / 2;
                        break;
                    case PdfGraphicAlign.Far:
                        // Far: the image bottom sits at the bottom margin and border half width.
                        y = top + height - this.InnerMargins.Bottom - penWidthHalf3 - this.sizeValue.Height;
                        break;
                }

                PdfStructureElement element = null;
                // Tags only when the cell has a structure element. The image's own element is
                // reused; otherwise a P element is created and opened just for this drawing.
                if (this.structureElement != null)
                {
                    if (this.imageValue.StructureElement != null)
                    {
                        element = this.imageValue.StructureElement;
                    }
                    else
                    {
                        element = new PdfStructureElement(Tags.P);
                        element.ActualText = "Image";
                        element.AlternateDescription = "Image";
                        graphics.BeginStructureElement(element);
                    }
                    this.structureElement.AppendChild(element);
                }

                // The clip starts at the image position y, spans the image width, and is limited
                // to the time of the draw by the save and restore pair.
                if (clip)
                {
                    graphics.SaveGraphicsState();
                    PdfPath path = new PdfPath();
                    path.AddRectangle(
                        x,
                        y,
                        this.sizeValue.Width,
                        height - this.InnerMargins.Top - this.InnerMargins.Bottom - penWidthHalf1 - penWidthHalf3);
                    graphics.SetClip(path);
                }
                PdfSize size = graphics.DrawImage(this.imageValue, x, y, this.sizeValue.Width, this.sizeValue.Height);
                if (clip)
                {
                    graphics.RestoreGraphicsState();
                }

                if (element != null)
                {
                    // Adds a BBox in standard page coordinates only when the target is a page.
                    PdfPage page = graphics.FindTemplate as PdfPage;
                    if (page != null)
                    {
                        PdfStandardRectangle stdRect = page.ConvertVisualRectangleToStandardRectangle(
                            new PdfVisualRectangle(
                            x, y, this.sizeValue.Width, this.sizeValue.Height));
                        PdfStructureElementAttribute attribute = new PdfStructureElementAttribute();
                        attribute.CosDictionary[Core.PdfNames.BBox] = stdRect.CosArray;
                        if (element.Attributes == null)
                        {
                            element.Attributes = new PdfStructureElementAttributeCollection();
                        }
                        element.Attributes.Add(attribute);
                    }

                    // Only an element opened above is closed.
                    if (this.imageValue.StructureElement == null)
                    {
                        graphics.EndStructureElement();
                    }

                }

            }
        }
        #endregion
    }
}
