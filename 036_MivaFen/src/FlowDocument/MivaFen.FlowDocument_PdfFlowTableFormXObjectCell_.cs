/*
 * Lays out and draws a table cell that holds one PDF form XObject. LoadOptions measures the cell
 * for a given column width. It calls UpdateContentSize to fit the XObject into the space left
 * after the inner margins and the side border half widths, and stores the result in sizeValue.
 * SearchMenu then places and draws the XObject at whatever size the last measurement left there.
 * GenerateSelection splits the cell at a page break by copying it twice and giving the content
 * whole to one part. When the cell carries a structure element, drawing also adds a tagged child
 * with a bounding box.
 */
using System;
using MivaFen.LogicalStructure;
using MivaFen.Graphics;
using MivaFen.Core;

namespace MivaFen.FlowDocument
{
    /// <summary>
    /// Represents <see cref="PdfFormXObject"/> cell of <see cref="PdfFlowTableContent"/>.
    /// </summary>
    public class PdfFlowTableFormXObjectCell : PdfFlowTableCell
    {
        private PdfFormXObject objectValue;
        /// <summary>
        /// Width requested through FormXObjectWidth; 0 means not set, so the width comes from the
        /// height and the aspect ratio, or from the available width.
        /// </summary>
        private double doubleValue;
        /// <summary>
        /// Height requested through FormXObjectHeight; 0 means not set, in the same way as the
        /// width.
        /// </summary>
        private double valueDouble;
        /// <summary>
        /// Drawing size worked out by UpdateContentSize and read by LoadOptions for the cell height
        /// and by SearchMenu for placement.
        /// </summary>
        private PdfSize sizeValue;
        /// <summary>
        /// Last cell width UpdateContentSize computed for. A later call with the same width returns
        /// at once and reuses sizeValue.
        /// </summary>
        private double value;

        /// <summary>
        /// Initializes new instance of the <see cref="PdfFlowTableFormXObjectCell"/> class.
        /// </summary>
        public PdfFlowTableFormXObjectCell()
            : this((PdfFormXObject)null)
        { }

        /// <summary>
        /// Initializes new instance of the <see cref="PdfFlowTableFormXObjectCell"/> class.
        /// </summary>
        /// <param name="content"><see cref="PdfFormXObject"/> cell content.</param>
        public PdfFlowTableFormXObjectCell(PdfFormXObject content)
        {
            this.objectValue = content;
            // The size starts empty and stays so until UpdateContentSize finds one.
            this.sizeValue = new PdfSize();
        }

        /// <summary>
        /// Initializes new instance of the <see cref="PdfFlowTableFormXObjectCell"/> class.
        /// </summary>
        /// <param name="source"><see cref="PdfFlowTableFormXObjectCell"/></param>
        public PdfFlowTableFormXObjectCell(PdfFlowTableFormXObjectCell source)
        {
            this.objectValue = source.objectValue;
            this.doubleValue = source.doubleValue;
            this.valueDouble = source.valueDouble;
            this.Background = source.Background;
            // Margins are copied, not shared, so GenerateSelection can zero the bottom or top
            // margin of a part without changing this cell.
            this.InnerMargins = new PdfFlowContentMargins(source.InnerMargins);
            // InsertComponent is carried over only together with borders; without borders the copy
            // keeps its own default.
            if (source.Borders != null)
            {
                this.Borders = new PdfFlowContentBorders(source.Borders);
                this.InsertComponent = source.InsertComponent;
            }
            this.HorizontalAlign = source.HorizontalAlign;
            this.DeleteOptions = false;
            this.VerticalAlign = source.VerticalAlign;
            this.CleanDialog = false;
            // The drawing size is not carried over. The copy's cached width is 0, so
            // UpdateContentSize recomputes for any nonzero width it is given.
            this.sizeValue = new PdfSize();
            this.ColSpan = source.ColSpan;
            this.RowSpan = source.RowSpan;

            // The structure element is shared by reference, so every copy and split part tags into
            // the same parent element.
            this.structureElement = source.structureElement;
        }

        #region PdfFlowTableCell

        /// <summary>
        /// This cell type always reports false; PdfFlowTableRow.SelectDisk ORs this flag over all
        /// of its cells.
        /// </summary>
        internal override bool ReplaceStream { get { return false; } }

        #endregion

        /// <summary>
        /// Gets or sets cell <see cref="PdfFormXObject"/> content.
        /// </summary>
        /// <remarks>If set to null this cell will create blank space necessary to fit width and height of the content.</remarks>
        public PdfFormXObject Content
        {
            get { return this.objectValue; }
            set { this.objectValue = value; }
        }

        /// <summary>
        /// Gets or sets cell width.
        /// </summary>
        public double FormXObjectWidth
        {
            get { return this.doubleValue; }
            set
            {
                // Zero is accepted and means no requested width; a negative value throws before
                // the field changes.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                this.doubleValue = value;
            }
        }

        /// <summary>
        /// Gets or sets cell height.
        /// </summary>
        public double FormXObjectHeight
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
        /// Fits the content into the cell width. maxWidth is the width less the left and right
        /// inner margins and both border half widths. For example, width 200, margins 5 and 5, and
        /// half widths 0.5 and 0.5 give maxWidth 189.
        /// </summary>
        private void UpdateContentSize(double width, double leftBorderWidth, double rightBorderWidth)
        {
            if (width != this.value)
            {
                this.value = width;

                double maxWidth = width - this.InnerMargins.Left - this.InnerMargins.Right - leftBorderWidth - rightBorderWidth;

                // With both sizes set, the width is capped at maxWidth but the height is kept, so
                // the aspect ratio is not preserved: 300 by 50 at maxWidth 189 draws 189 by 50.
                // This branch also works without content, which gives blank space of that size.
                if (this.doubleValue > 0 && this.valueDouble > 0)
                {
                    this.sizeValue = new PdfSize(
                        this.doubleValue > maxWidth ? maxWidth : this.doubleValue,
                        this.valueDouble);
                    return;
                }

                // Without content, and without both explicit sizes, sizeValue is left as it was.
                if (this.objectValue != null)
                {
                    // Aspect ratio of the XObject: 400 by 200 gives 2.
                    double ratio = this.objectValue.Width / this.objectValue.Height;
                    // Only the width is set, so the width is capped and the height follows from
                    // the ratio: width 100 at ratio 2 gives 100 by 50.
                    if (this.doubleValue > 0)
                    {
                        this.sizeValue = new PdfSize(
                            this.doubleValue > maxWidth ? maxWidth : this.doubleValue, 0);
                        this.sizeValue.Height = this.sizeValue.Width / ratio;
                        return;
                    }

                    if (this.valueDouble > 0)
                    {
                        // Only the height is set, so the width follows from the ratio. If that is
                        // wider than maxWidth, both shrink, keeping the ratio: height 80 at ratio
                        // 2 gives 160 by 80, or 150 by 75 when maxWidth is 150.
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
                        // Neither size is set, so the content fills maxWidth: 189 at ratio 2 gives
                        // 189 by 94.5.
                        this.sizeValue = new PdfSize(maxWidth, maxWidth / ratio);
                    }
                }
            }
        }

        #region PdfFlowTableCell

        internal override PdfFlowTableCell EnableTemplate()
        {
            // Full copy through the copy constructor.
            return new PdfFlowTableFormXObjectCell(this);
        }

        internal override PdfFlowTableCell DisconnectPartition()
        {
            // Copy without the content. It keeps spans, margins, borders and explicit sizes, and
            // SearchMenu draws no XObject for it.
            PdfFlowTableFormXObjectCell result = this.EnableTemplate() as PdfFlowTableFormXObjectCell;
            result.objectValue = null;
            return result;
        }

        internal override double LoadOptions(double width)
        {
            // Recomputes only when the width changes; otherwise the cached cellHeight is returned.
            if (this.widthForCellHeight != width)
            {
                this.widthForCellHeight = width;
                this.cellHeight = 0;

                // The SelectToolbar and DeployLine half widths go into the vertical total here and
                // offset the top and bottom in SearchMenu. The DisableSelection and SortBookmark
                // halves are passed as the left and right widths.
                PdfPen pen = this.SelectToolbar();
                double penWidthHalf = pen != null ? pen.Width / 2 : 0;
                PdfPen pen2 = this.SortBookmark();
                double penWidthHalf2 = pen2 != null ? pen2.Width / 2 : 0;
                PdfPen pen3 = this.DeployLine();
                double penWidthHalf3 = pen3 != null ? pen3.Width / 2 : 0;
                PdfPen pen4 = this.DisableSelection();
                double penWidthHalf4 = pen4 != null ? pen4.Width / 2 : 0;

                this.UpdateContentSize(width, penWidthHalf4, penWidthHalf2);

                // Content height 50, margins 5 and 5, and half widths 0.5 and 0.5 give a cell
                // height of 61.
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
        /// Splits the cell at a page break without dividing the content. The content goes whole
        /// into one part, and the other part is an empty copy with AllocateAssistant set. The first
        /// part loses its bottom margin and the second its top margin.
        /// </summary>
        internal override PdfFlowTableCell[] GenerateSelection(double width, double availableHeight)
        {
            PdfFlowTableFormXObjectCell c1 = null;
            PdfFlowTableFormXObjectCell c2 = this;

            double height = this.LoadOptions(width);
            // The comparison is strict: height 100 with 100 available puts the content into the
            // second part and leaves the first part empty.
            if (height < availableHeight)
            {
                c1 = new PdfFlowTableFormXObjectCell(this);
                c1.InnerMargins.Bottom = 0;
                c1.ColSpan = this.ColSpan;
                c1.RowSpan = this.RowSpan;

                c2 = new PdfFlowTableFormXObjectCell(this);
                c2.objectValue = null;
                c2.InnerMargins.Top = 0;
                c2.ColSpan = this.ColSpan;
                c2.RowSpan = this.RowSpan;
                c2.AllocateAssistant = true;
            }
            else
            {
                c1 = new PdfFlowTableFormXObjectCell(this);
                c1.objectValue = null;
                c1.InnerMargins.Bottom = 0;
                c1.ColSpan = this.ColSpan;
                c1.RowSpan = this.RowSpan;
                c1.AllocateAssistant = true;

                c2 = new PdfFlowTableFormXObjectCell(this);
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
            // Called before the borders and content, so anything drawn afterwards paints over what
            // it draws.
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

            // With null content only ToggleAssistant and OrderTemplate draw anything; this is how
            // empty split parts show blank space.
            if (this.objectValue != null)
            {
                // The Near position sits inside the left margin and border and below the top
                // margin and border.
                double x = left + this.InnerMargins.Left + penWidthHalf4;
                double y = top + this.InnerMargins.Top + penWidthHalf1;

                switch (this.ChangeMenu(index))
                {
                    case PdfGraphicAlign.Near:
                        break;
                    case PdfGraphicAlign.Center:
                        // Centering uses the full cell width and ignores margins: left 10, width
                        // 200 and content width 100 give x = 60.
                        x = left + width / 2d - this.sizeValue.Width / 2;
                        break;
                    case PdfGraphicAlign.Far:
                        // Far alignment puts the content's right edge at the right margin and
                        // border half width.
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
                        y = top + height - this.InnerMargins.Bottom - penWidthHalf3 - this.sizeValue.Height;
                        break;
                }

                PdfStructureElement element = null;
                // The content's own element is reused. Otherwise a new P element is created and
                // opened around the drawing.
                if (this.structureElement != null)
                {
                    if (this.objectValue.StructureElement != null)
                    {
                        element = this.objectValue.StructureElement;
                    }
                    else
                    {
                        element = new PdfStructureElement(Tags.P);
                        element.ActualText = " ";
                        element.AlternateDescription = " ";
                        graphics.BeginStructureElement(element);
                    }
                    this.structureElement.AppendChild(element);
                }

                // The clip spans the content width, from below the top margin and border down to
                // above the bottom ones. The state restore after drawing removes it.
                if (clip)
                {
                    graphics.SaveGraphicsState();
                    PdfPath path = new PdfPath();
                    path.AddRectangle(
                        x,
                        top + this.InnerMargins.Top + penWidthHalf1,
                        this.sizeValue.Width,
                        height - this.InnerMargins.Top - this.InnerMargins.Bottom - penWidthHalf1 - penWidthHalf3);
                    graphics.SetClip(path);
                }
                graphics.DrawFormXObject(
                    this.objectValue,
                    x,
                    y,
                    this.sizeValue.Width,
                    this.sizeValue.Height);
                if (clip)
                {
                    graphics.RestoreGraphicsState();
                }

                if (element != null)
                {
                    // The BBox attribute is added only when the graphics target is a page, after
                    // converting the visual rectangle to standard coordinates.
                    PdfPage page = graphics.FindTemplate as PdfPage;
                    if (page != null)
                    {
                        PdfStandardRectangle stdRect = page.ConvertVisualRectangleToStandardRectangle(
                            new PdfVisualRectangle(
                            x, y, this.sizeValue.Width, this.sizeValue.Height));
                        PdfStructureElementAttribute attribute = new PdfStructureElementAttribute();
                        attribute.CosDictionary[PdfNames.BBox] = stdRect.CosArray;
                        if (element.Attributes == null)
                        {
                            element.Attributes = new PdfStructureElementAttributeCollection();
                        }
                        element.Attributes.Add(attribute);
                    }

                    // Closes only an element opened above; a reused content element was not opened
                    // here.
                    if (this.objectValue.StructureElement == null)
                    {
                        graphics.EndStructureElement();
                    }

                }

            }
        }
        #endregion
    }
}
