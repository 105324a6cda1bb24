/*
 * Lays out and draws a table cell whose content is a single form XObject. A target content size is
 * derived from the explicit FormXObjectWidth and FormXObjectHeight, the XObject's own
 * width-to-height ratio and the width left inside the inner margins and half border widths.
 * CalculateFormXObjectSize caches that size per cell width in formXObjectSize. DisconnectNetwork
 * turns the size into the cell height, and EditCommand uses that height to decide which of two
 * split parts keeps the content. AddBookmark draws the borders, then places, optionally clips and
 * tags the XObject using the same cached size, so a height query for the current width has to come
 * before drawing.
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
    /// Represents form xobject cell of the table.
    /// </summary>
    public class PdfFlowTableFormXObjectCell : PdfFlowTableCell
    {
        /// <summary>
        /// Content drawn by AddBookmark; when null, AddBookmark skips placement, clipping and
        /// tagging, and only RebuildOptions and ConnectClient draw anything.
        /// </summary>
        private PdfFormXObject formXObject;
        private double formXObjectWidth;
        private double formXObjectHeight;
        /// <summary>
        /// Size computed by CalculateFormXObjectSize and read when drawing; it stays an empty
        /// PdfSize until a measurement with a new width runs.
        /// </summary>
        private PdfSize formXObjectSize;
        /// <summary>
        /// Cell width of the last size computation; it starts at 0, so a measurement with cellWidth
        /// 0 never computes a size.
        /// </summary>
        private double lastCellWidth;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfFlowTableFormXObjectCell"/> class.
        /// </summary>
        public PdfFlowTableFormXObjectCell()
            : this((PdfFormXObject)null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfFlowTableFormXObjectCell"/> class.
        /// </summary>
        /// <param name="content">Cell form xobject content.</param>
        public PdfFlowTableFormXObjectCell(PdfFormXObject content)
        {
            formXObject = content;
            formXObjectSize = new PdfSize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfFlowTableFormXObjectCell"/> class.
        /// </summary>
        /// <param name="source">Instance of form xobject cell source.</param>
        public PdfFlowTableFormXObjectCell(PdfFlowTableFormXObjectCell source)
        {
            // Content and structure element are shared references, while margins and borders get
            // new objects, so zeroing margins on this copy leaves the source unchanged.
            formXObject = source.formXObject;
            formXObjectWidth = source.formXObjectWidth;
            formXObjectHeight = source.formXObjectHeight;

            this.Background = source.Background;

            this.InnerMargins = new PdfFlowContentMargins(source.InnerMargins);

            // Borders and ListActivator are copied only when the source has borders; otherwise
            // both keep this instance's defaults.
            if (source.Borders != null)
            {
                this.Borders = new PdfFlowContentBorders(source.Borders);
                this.ListActivator = source.ListActivator;
            }

            this.HorizontalAlign = source.HorizontalAlign;
            // DetachDeployment and SortConnection are reset to false rather than copied from
            // source.
            this.DetachDeployment = false; 
            this.VerticalAlign = source.VerticalAlign;
            this.SortConnection = false; 
            // The computed size is not carried over, and lastCellWidth also starts at 0, so the
            // copy recalculates on its first measurement with a nonzero width.
            formXObjectSize = new PdfSize();

            this.ColSpan = source.ColSpan;
            this.RowSpan = source.RowSpan;

            this.structureElement = source.structureElement;
        }

        /// <summary>
        /// Always false for this cell type, so it never makes PdfFlowTableRow.RowSpanApplied true.
        /// </summary>
        internal override bool SelectFunction
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets or sets cell form xobject content.
        /// </summary>
        public PdfFormXObject Content
        {
            get
            {
                return formXObject;
            }
            set
            {
                formXObject = value;
            }
        }

        /// <summary>
        /// Gets or sets the width of the cell content form xobject.
        /// Default value is 0. In this case width will be calculated from form xobject aspect ratio 
        /// or from <see cref="FormXObjectHeight"/>.
        /// </summary>
        public double FormXObjectWidth
        {
            get
            {
                return formXObjectWidth;
            }
            set
            {
                // Negative widths are rejected; 0 is accepted and switches to the derived width.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(138691));
                }

                formXObjectWidth = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of the cell content form xobject.
        /// Default value is 0. In this case height will be calculated from form xobject aspect ratio 
        /// or from <see cref="FormXObjectWidth"/>.
        /// </summary>
        public double FormXObjectHeight
        {
            get
            {
                return formXObjectHeight;
            }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(138724));
                }

                formXObjectHeight = value;
            }
        }

        /// <summary>
        /// Computes formXObjectSize from the width inside the inner margins and the two half border
        /// widths passed in. With both explicit dimensions set, the width is clamped to the
        /// available width and the height is kept, so the aspect ratio can change. Otherwise the
        /// XObject's ratio fills in the missing dimension. Example: cellWidth 200, margins 5 and 5,
        /// and offsets 0.5 and 0.5 give 189 available, so a 300x150 XObject (ratio 2) with no
        /// explicit size becomes 189x94.5.
        /// </summary>
        private void CalculateFormXObjectSize(double cellWidth, double rightBorderOffset, double leftBorderOffset)
        {
            // The cache is keyed on width alone: later changes to FormXObjectWidth,
            // FormXObjectHeight or Content do not change the size until a different cellWidth
            // arrives.
            if (cellWidth != lastCellWidth)
            {
                lastCellWidth = cellWidth;

                double availableWidth = cellWidth - this.InnerMargins.Left - this.InnerMargins.Right - rightBorderOffset - leftBorderOffset;

                if (formXObjectWidth > 0 && formXObjectHeight > 0) 
                {
                    formXObjectSize = new PdfSize(formXObjectWidth > availableWidth ? availableWidth : formXObjectWidth, formXObjectHeight);
                }
                else if (formXObject != null)
                {
                    double ratio = formXObject.Width / formXObject.Height;
                    // Only the width is fixed: it is clamped to the available width first and the
                    // height follows from the ratio, e.g. a width of 240 is clamped to 189, giving
                    // a height of 94.5 at ratio 2.
                    if (formXObjectWidth > 0)
                    {
                        formXObjectSize = new PdfSize(formXObjectWidth > availableWidth ? availableWidth : formXObjectWidth, 0);
                        formXObjectSize.Height = formXObjectSize.Width / ratio; // calculate from fixed width
                    }
                    else if (formXObjectHeight > 0)
                    {
                        // Only the height is fixed: the width comes from the ratio and, if it
                        // overflows, is clamped, with the height shrunk to keep the ratio; e.g.
                        // height 120 at ratio 2 wants 240 wide and becomes 189x94.5.
                        formXObjectSize = new PdfSize(formXObjectHeight * ratio, formXObjectHeight);
                        if (formXObjectSize.Width > availableWidth)
                        {
                            formXObjectSize.Width = availableWidth;
                            formXObjectSize.Height = formXObjectSize.Width / ratio;
                        }
                    }
                    else
                    {
                        // Neither dimension is set: the content fills the available width and
                        // takes its height from the ratio.
                        formXObjectSize = new PdfSize(availableWidth, availableWidth / ratio);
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
            return new PdfFlowTableFormXObjectCell(this);
        }

        
        /// <summary>
        /// Returns a full copy made through SelectStore with the content removed, so it keeps
        /// margins, borders, alignment and spans but draws no XObject.
        /// </summary>
        internal override PdfFlowTableCell UncheckDirectory()
        {
            PdfFlowTableFormXObjectCell newCell = this.SelectStore() as PdfFlowTableFormXObjectCell;
            newCell.formXObject = null; // reset content
            return newCell;
        }

        
        /// <summary>
        /// Returns the cell height for a given width, caching it in the base fields
        /// widthForCellHeight and cellHeight so that repeated calls with the same width skip the
        /// work. The height is the content height plus the top and bottom inner margins plus half
        /// of the top and bottom border pen widths; e.g. content 94.5 high, margins 5 and 5, and
        /// pens 1 wide give 94.5 + 10 + 0.5 + 0.5 = 105.5.
        /// </summary>
        internal override double DisconnectNetwork(double cellWidth)
        {
            if (widthForCellHeight != cellWidth)
            {
                widthForCellHeight = cellWidth;
                cellHeight = 0d;

                // Each pen contributes half its width because a stroke is centred on the cell
                // edge, so only half of it falls inside the cell; a missing pen contributes 0.
                PdfPen borderTop = this.ChangeServer();
                double top = borderTop != null ? borderTop.Width / 2 : 0d;

                PdfPen borderLeft = this.BuildRegistry();
                double left = borderLeft != null ? borderLeft.Width / 2 : 0d;

                PdfPen borderBottom = FindNetwork();
                double bottom = borderBottom != null ? borderBottom.Width / 2 : 0d;

                PdfPen borderRight = TestDisk();
                double borderRightOffset = borderRight != null ? borderRight.Width / 2 : 0d;

                // Refreshes formXObjectSize, which AddBookmark later reads for placement.
                CalculateFormXObjectSize(cellWidth, borderRightOffset, left);
                
                cellHeight = formXObjectSize.Height + this.InnerMargins.Top + this.InnerMargins.Bottom + top + bottom;
            }
            return cellHeight;
        }

        
        /// <summary>
        /// Splits the cell into two parts at a break; the XObject itself is never divided and goes
        /// whole to one part. If the full height fits strictly below availableHeight, the first
        /// part keeps the content and the second is an empty continuation. Otherwise the first part
        /// is empty and the content moves to the second. Equal height counts as not fitting, e.g.
        /// 105.5 against 105.5 moves the content on.
        /// </summary>
        internal override PdfFlowTableCell[] EditCommand(double cellWidth, double availableHeight)
        {
            PdfFlowTableFormXObjectCell cell1 = null;
            PdfFlowTableFormXObjectCell cell2 = this;

            if (this.DisconnectNetwork(cellWidth) < availableHeight)
            {
                cell1 = new PdfFlowTableFormXObjectCell(this);
                // The part before the break loses its bottom inner margin, and the part after it
                // loses its top inner margin.
                cell1.InnerMargins.Bottom = 0;
                cell1.ColSpan = this.ColSpan;
                cell1.RowSpan = this.RowSpan;

                cell2 = new PdfFlowTableFormXObjectCell(this);
                cell2.formXObject = null; 
                cell2.InnerMargins.Top = 0;
                cell2.ColSpan = this.ColSpan;
                cell2.RowSpan = this.RowSpan;
                // CopyEmulator is set on whichever part has no content, here the second.
                cell2.CopyEmulator = true;
            }
            else
            {
                cell1 = new PdfFlowTableFormXObjectCell(this);
                cell1.formXObject = null; 
                cell1.InnerMargins.Bottom = 0;
                cell1.ColSpan = this.ColSpan;
                cell1.RowSpan = this.RowSpan;
                cell1.CopyEmulator = true;

                cell2 = new PdfFlowTableFormXObjectCell(this);
                cell2.InnerMargins.Top = 0;
                cell2.ColSpan = this.ColSpan;
                cell2.RowSpan = this.RowSpan;
            }

            // Both parts share this cell's structure element through the StructureElement setter.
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
        /// Draws the cell in the rectangle x, y, width, height. First come RebuildOptions and
        /// ConnectClient with the four border pens; then, if there is content, the XObject is drawn
        /// at formXObjectSize, positioned by the alignments for cellSpan. When the cell has a
        /// structure element the XObject is tagged, and with clipContent it is clipped to the
        /// content width and the inner cell height.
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

            if (formXObject != null)
            {
                double left1 = x;
                double top1 = y;

                // Center centres on the full cell width without regard to margins or borders. Far
                // puts the right edge inside the right inner margin and a half border width. Near
                // and any other value start after the left inner margin and a half border width.
                PdfGraphicAlign halign = JoinStore(cellSpan);

                switch (halign)
                {
                    case PdfGraphicAlign.Center:
                        left1 = x + width / 2 - formXObjectSize.Width / 2;
                        break;
                    case PdfGraphicAlign.Far:
                        left1 = x + width - this.InnerMargins.Right - left - formXObjectSize.Width;
                        break;
                    case PdfGraphicAlign.Near:
                    default:
                        left1 = x + this.InnerMargins.Left + borderRightOffset;
                        break;
                }

                PdfGraphicAlign valign = BatchBuildDomain(cellSpan);

                // Vertical placement example: y 100, height 105.5, margins 5, half borders 0.5 and
                // content 94.5 give Near 100 + 5 + 0.5 = 105.5, Center 100 + 52.75 - 47.25 = 105.5
                // and Far 100 + 105.5 - 5 - 0.5 - 94.5 = 105.5; the three agree when the drawn
                // height equals the measured height.
                switch (valign)
                {
                    case PdfGraphicAlign.Center:

                        top1 = y + height / 2 - formXObjectSize.Height / 2;

                        break;
                    case PdfGraphicAlign.Far:

                        top1 = y + height - this.InnerMargins.Bottom - bottom - formXObjectSize.Height;

                        break;
                    case PdfGraphicAlign.Near:
                    default:

                        top1 = y + this.InnerMargins.Top + top;

                        break;
                }


                // Tagging happens only when the cell has a structure element. An XObject that
                // already carries its own element is reused as the tag. Otherwise a new element is
                // created and opened on the graphics, and only that opened element is closed after
                // drawing.
                PdfStructureElement tag = null;

                if (this.structureElement != null)
                {
                    if (formXObject.StructureElement != null)
                    {
                        tag = formXObject.StructureElement;
                    }
                    else
                    {
                        // ActualText and AlternateDescription are set to the same string.
                        tag = new PdfStructureElement(MemoryInfo.BatchBuildMethod(138759));
                        tag.ActualText = MemoryInfo.BatchBuildMethod(140114);
                        tag.AlternateDescription = MemoryInfo.BatchBuildMethod(140114);
                        graph.BeginStructureElement(tag);
                    }

                    // In either case the tag becomes a child of the cell's element.
                    this.structureElement.AppendChild(tag);
                }

                // Clipping is bracketed by SaveGraphicsState and RestoreGraphicsState, so the clip
                // applies only to this XObject; the clip height is the inner cell height, so
                // content taller than the cell is cut off.
                if (clipContent)
                {
                    graph.SaveGraphicsState();
                    PdfPath path = new PdfPath();
 
                    path.AddRectangle(left1, top1, formXObjectSize.Width, height - this.InnerMargins.Top - this.InnerMargins.Bottom - top - bottom);
 
                    graph.SetClip(path);
                }

                graph.DrawFormXObject(formXObject, left1, top1, formXObjectSize.Width, formXObjectSize.Height);

                if (clipContent)
                {
                    graph.RestoreGraphicsState();
                }

                if (tag != null)
                {
                    // The BBox attribute is added only when drawing on a PdfPage, after converting
                    // the drawn rectangle from visual to standard coordinates.
                    PdfPage page = graph.CheckBuilder as PdfPage;

                    if (page != null)
                    {
                        PdfStandardRectangle rect = page.ConvertVisualRectangleToStandardRectangle(new PdfVisualRectangle(left1, top1, formXObjectSize.Width, formXObjectSize.Height));

                        PdfStructureElementAttribute attribute = new PdfStructureElementAttribute();

                        attribute.CosDictionary[PdfNames.BBox] = rect.BatchBuildMethod;

                        // The attribute collection is created on first use.
                        if (tag.Attributes == null)
                        {
                            tag.Attributes = new PdfStructureElementAttributeCollection();
                        }

                        tag.Attributes.Add(attribute);
                    }

                    // Closes the element only if this method opened it, matching the
                    // BeginStructureElement call above.
                    if (formXObject.StructureElement == null)
                    {
                        graph.EndStructureElement();
                    }
                }
            }
        }
    }
}
