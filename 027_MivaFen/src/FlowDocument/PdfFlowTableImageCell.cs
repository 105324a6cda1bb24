/*
 * Places a raster image in a flow table cell, sized from optional requested dimensions and the
 * image's aspect ratio. GetCellHeight hands the cell width and half border widths to
 * CalcImageSize, which stores the result in m_lineSize. GetCellHeight then returns that height
 * plus margins and half borders. Split, Clone and HideContent all build copies through the copy
 * constructor and differ only in which copy keeps the image. GenerateCell draws background,
 * borders and the image at m_lineSize, optionally clipped, and tags it as a Figure with a bounding
 * box.
 */
using System;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;

namespace MivaFen.FlowDocument
{
    /// <summary>Represents a PdfImage table cell.</summary>
    public class PdfFlowTableImageCell : PdfFlowTableCell
    {
        #region Fields
        /// <summary>
        /// Image drawn in the cell; a null image leaves only background and borders.
        /// </summary>
        private PdfImage image;
        /// <summary>
        /// Requested width, 0 when not set.
        /// </summary>
        private double m_imageWidth;
        /// <summary>
        /// Requested height, 0 when not set.
        /// </summary>
        private double m_imageHeight;
        /// <summary>
        /// Drawn image size; written by CalcImageSize and read by GenerateCell.
        /// </summary>
        private PdfSize m_lineSize;
        /// <summary>
        /// Width used for the last size computation and key of the size cache; it is 0 at first.
        /// </summary>
        private double m_lastCellWidth;
        #endregion

        #region Public constructors
        /// <summary>Initializes a new instance of the PdfFlowTableImageCell class.</summary>
        public PdfFlowTableImageCell()
            : this(null)
        {
        }

        /// <summary>Initializes a new instance of the PdfFlowTableImageCell class with specified PdfImage content.</summary>
        /// <param name="content">The image content.</param>
        public PdfFlowTableImageCell(PdfImage content)
        {
            image = content;

            // Filled on the first height query with a nonzero width.
            m_lineSize = new PdfSize();
        }

        /// <summary>Initializes a new instance of the PdfFlowTableImageCell class.</summary>
        /// <param name="source">Source PdfFlowTableImageCell.</param>
        /// <exception cref="System.NullReferenceException">Thrown if source cell is null.</exception>
        public PdfFlowTableImageCell(PdfFlowTableImageCell source)
        {
            image = source.image;
            m_imageWidth = source.ImageWidth;
            m_imageHeight = source.m_imageHeight;
            Background = source.Background;
            // A new margins instance is used, since Split zeroes margins on the copies.
            InnerMargins = new PdfFlowContentMargins(source.InnerMargins);

            // Borders are copied through PdfFlowContentBorders, together with
            // StrokePropertiesMerge, only when the source has them.
            if (source.Borders != null)
            {
                Borders = new PdfFlowContentBorders(source.Borders);
                StrokePropertiesMerge = source.StrokePropertiesMerge;
            }

            HorizontalAlign = source.HorizontalAlign;
            // Every copy of an image cell is unbreakable.
            IsBreakable = false;
            VerticalAlign = source.VerticalAlign;
            AreBordersResolved = false;

            // Unlike the form cell, the drawn size is carried over, so a copy drawn before any
            // height query uses the source's size. m_lastCellWidth is still 0, so the first query
            // with a nonzero width recomputes it.
            m_lineSize = new PdfSize(source.m_lineSize.Width, source.m_lineSize.Height);
            ColSpan = source.ColSpan;
            RowSpan = source.RowSpan;

            structureElement = source.structureElement;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Image cells never ask for virtual path resolution.
        /// </summary>
        internal override bool ResolveVirtualPath
        {
            get
            {
                return false;
            }
        }

        /// <summary>Gets or sets the image content of the cell.</summary>
        public PdfImage Content
        {
            get
            {
                return image;
            }
            // Changing the image leaves m_lineSize alone; CalcImageSize reruns only for a
            // different cell width.
            set
            {
                image = value;
            }
        }

        /// <summary>Gets or sets image width.</summary>
        /// <exception cref="System.ArgumentOutOfRangeException">Thrown if negative value was specified.</exception>
        public double ImageWidth
        {
            get
            {
                return m_imageWidth;
            }
            set
            {
                // Zero is accepted and means unset.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                m_imageWidth = value;
            }
        }

        /// <summary>Gets or sets image height.</summary>
        /// <exception cref="System.ArgumentOutOfRangeException">Thrown if negative value was specified.</exception>
        public double ImageHeight
        {
            get
            {
                return m_imageHeight;
            }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                m_imageHeight = value;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Derives m_lineSize and skips all work when the cell width equals the previous one. The
        /// width left for the image subtracts both inner margins and the two padding values, which
        /// are half border widths when GetCellHeight calls this.
        /// </summary>
        private void CalcImageSize(double cellWidth, double rightCellPadding, double leftCellPadding)
        {
            if (cellWidth != m_lastCellWidth)
            {
                m_lastCellWidth = cellWidth;

                double availibleWidth = cellWidth - InnerMargins.Left - InnerMargins.Right - rightCellPadding - leftCellPadding;

                // Both sizes given: the width is capped and the height is left unchanged; 500 by
                // 80 with 320 available gives 320 by 80.
                if (m_imageWidth > 0 && m_imageHeight > 0)
                {
                    m_lineSize = new PdfSize((m_imageWidth > availibleWidth ? availibleWidth : m_imageWidth), m_imageHeight);
                }
                else
                {
                    // With no image, and sizes not both set, the previous m_lineSize stays.
                    if (image != null)
                    {
                        // The casts make the ratio a floating-point division even if the image
                        // reports whole-number dimensions; a 640 by 480 image gives about 1.333.
                        double proportion = (double)image.Width / (double)image.Height;

                        // Width only: the width is capped and the height follows the ratio; 400
                        // wide with 320 available at ratio 1.333 gives 320 by 240.
                        if (m_imageWidth > 0)
                        {
                            m_lineSize = new PdfSize((m_imageWidth > availibleWidth ? availibleWidth : m_imageWidth), 0);
                            m_lineSize.Height = m_lineSize.Width / proportion;
                        }
                        else if (m_imageHeight > 0)
                        {
                            // Height only: 300 high at ratio 1.333 gives 400 wide, which is capped
                            // to 320 by 240 when 320 is available.
                            m_lineSize = new PdfSize((m_imageHeight * proportion), m_imageHeight);

                            if (m_lineSize.Width > availibleWidth)
                            {
                                m_lineSize.Width = availibleWidth;
                                m_lineSize.Height = m_lineSize.Width / proportion;
                            }
                        }
                        else
                        {
                            // No size given: the image takes the full available width, so 320
                            // available gives 320 by 240.
                            m_lineSize = new PdfSize(availibleWidth, (availibleWidth / proportion));
                        }
                    }
                }
            }
        }

        /// <summary>Clones table cell.</summary>
        /// <returns>Cloned PdfFlowTableImageCell.</returns>
        internal override PdfFlowTableCell Clone()
        {
            // Goes through the copy constructor, which also carries over the current drawn size.
            return new PdfFlowTableImageCell(this);
        }

        /// <summary>Clones current instance and hides PdfImage content.</summary>
        /// <returns>Cloned PdfFlowTableImageCell.</returns>
        internal override PdfFlowTableCell HideContent()
        {
            // Clone of this cell with the image removed, keeping margins, borders, spans and
            // alignment.
            PdfFlowTableImageCell clone = Clone() as PdfFlowTableImageCell;
            clone.image = null;
            return clone;
        }

        /// <summary>Determines height of the current cell for a given width.</summary>
        /// <param name="width">The width available for the cell.</param>
        /// <returns>Height of the current cell for a given width.</returns>
        internal override double GetCellHeight(double width)
        {
            // Cached in the base class fields; the same width returns the stored height without
            // resolving borders again.
            if (widthForCellHeight != width)
            {
                widthForCellHeight = width;

                cellHeight = 0;

                // Pens are resolved side by side; only half a pen's width is added, and a null pen
                // counts as 0.
                PdfPen borders = resolveTopBorder();
                double topBorder = borders != null ? borders.Width / 2 : 0;

                borders = resolveRightBorder();
                double rightBorder = borders != null ? borders.Width / 2 : 0;

                borders = resolveBottomBorder();
                double bottomBorder = borders != null ? borders.Width / 2 : 0;

                borders = resolveLeftBorder();
                double leftBorder = borders != null ? borders.Width / 2 : 0;

                CalcImageSize(width, rightBorder, leftBorder);

                // An image 240 high, margins of 4 and 4, and pens of width 1 give 240 + 8 + 0.5 +
                // 0.5 = 249.
                cellHeight = m_lineSize.Height + InnerMargins.Top + InnerMargins.Bottom + topBorder + bottomBorder;
            }

            return cellHeight;
        }

        /// <summary>Splits current cell instance to two at the position according to a given height.</summary>
        /// <param name="width">The width avaluable for the cell.</param>
        /// <param name="height">The height of the first cell.</param>
        /// <returns>Array of two ciells after split.</returns>
        internal override PdfFlowTableCell[] Split(double width, double height)
        {
            PdfFlowTableImageCell cell1 = null;
            PdfFlowTableImageCell cell2 = this;

            // The image moves whole into one part. If the cell is shorter than the given height,
            // the image stays in the first part. Otherwise, including when the heights are equal,
            // the first part is empty and the image goes to the second.
            if (GetCellHeight(width) < height)
            {
                cell1 = new PdfFlowTableImageCell(this);
                cell1.InnerMargins.Bottom = 0;

                cell1.ColSpan = ColSpan;
                cell1.RowSpan = RowSpan;

                // Second part: no image, no top margin, marked as continuing the prior cell.
                cell2 = new PdfFlowTableImageCell(this);
                cell2.SplitFromPriorCell = true;
                cell2.image = null;
                cell2.InnerMargins.Top = 0;

                cell2.ColSpan = ColSpan;
                cell2.RowSpan = RowSpan;
            }
            else
            {
                // The first part is empty and marked as split; the second part keeps the image
                // without a top margin.
                cell1 = new PdfFlowTableImageCell(this);
                cell1.image = null;
                cell1.InnerMargins.Bottom = 0;
                cell1.ColSpan = ColSpan;
                cell1.RowSpan = RowSpan;
                cell1.SplitFromPriorCell = true;
                cell2 = new PdfFlowTableImageCell(this);
                cell2.InnerMargins.Top = 0;
                cell2.ColSpan = ColSpan;
                cell2.RowSpan = RowSpan;
            }

            // Both parts share this cell's structure element.
            if (cell1 != null)
            {
                cell1.StructureElement = structureElement;
            }

            if (cell2 != null)
            {
                cell2.StructureElement = structureElement;
            }

            return new PdfFlowTableCell[2] { cell1, cell2 };
        }

        /// <summary>Generates Cell graphics on the given PdfGraphics.</summary>
        /// <param name="graphics">The destination PdfGraphics.</param>
        /// <param name="totalColumns"> The total columns.</param>
        /// <param name="x">X coordinate of the upper-left corner of the cell.</param>
        /// <param name="y">Y coordinate of the upper-left corner of the cell.</param>
        /// <param name="width">Cell width.</param>
        /// <param name="height">Cell height.</param>
        /// <param name="clipCellContent">Determines whether to clip cell content.</param>
        internal override void GenerateCell(PdfGraphics graphics, int totalColumns, double x, double y, double width, double height, bool clipCellContent)
        {
            // Background and borders are drawn even when there is no image.
            DrawCellBackground(graphics, totalColumns, x, y, width, height);

            PdfPen leftPen = resolveLeftBorder();
            double leftBorder = leftPen != null ? leftPen.Width / 2 : 0;
            PdfPen rightPen = resolveRightBorder();
            double rightBorder = rightPen != null ? rightPen.Width / 2 : 0;
            PdfPen topPen = resolveTopBorder();
            double topBorder = topPen != null ? topPen.Width / 2 : 0;
            PdfPen bottomPen = resolveBottomBorder();
            double bottomBorder = bottomPen != null ? bottomPen.Width / 2 : 0;

            DrawCellBorders(graphics, topPen, rightPen, bottomPen, leftPen, x, y, width, height);

            // m_lineSize must match this width, so GetCellHeight has to have been called for it
            // first.
            if (image != null)
            {
                // Near alignment starts inside the margin and half the border on both axes.
                double imageX = x + InnerMargins.Left + leftBorder;
                double imageY = y + InnerMargins.Top + topBorder;

                PdfGraphicAlign alignment = EffectiveHorizontalAlign(totalColumns);
                switch (alignment)
                {
                    case PdfGraphicAlign.Center:
                        // Centering uses the full cell width; x 10, width 300 and an image 200
                        // wide give 10 + 150 - 100 = 60.
                        imageX = x + (width / 2) - (m_lineSize.Width / 2);
                        break;

                    case PdfGraphicAlign.Far:
                        // Far: the right edge minus the right margin, half the right border and
                        // the image width.
                        imageX = x + width - InnerMargins.Right - rightBorder - m_lineSize.Width;
                        break;
                    default:
                        break;
                }

                PdfGraphicAlign alignmentV = EffectiveVerticalAlign(totalColumns);
                switch (alignmentV)
                {
                    case PdfGraphicAlign.Center:
                        imageY = y + height / 2 - m_lineSize.Height / 2;
                        break;

                    case PdfGraphicAlign.Far:
                        // Far: the bottom edge minus the bottom margin, half the bottom border and
                        // the image height.
                        imageY = y + height - InnerMargins.Bottom - bottomBorder - m_lineSize.Height;
                        break;
                    default:
                        break;
                }

                PdfStructureElement structureElement = null;
                // Tagging happens only when the cell has a structure element. The image's own
                // element is reused and appended under it; otherwise a Figure labelled Image is
                // created and opened before drawing.
                if (this.structureElement != null)
                {
                    if (image.StructureElement != null)
                    {
                        structureElement = image.StructureElement;
                    }
                    else
                    {
                        structureElement = new PdfStructureElement(PdfStructureElementType.Figure);
                        structureElement.ActualText = "Image";
                        structureElement.AlternateDescription = "Image";
                        graphics.BeginStructureElement(structureElement);
                    }

                    this.structureElement.AppendChild(structureElement);
                }

                // The optional clip is the image width by the cell's inner height, wrapped in save
                // and restore.
                if (clipCellContent)
                {
                    graphics.SaveGraphicsState();
                    PdfPath clipPath = new PdfPath();
                    clipPath.AddRectangle(imageX, imageY, m_lineSize.Width, height - InnerMargins.Top - InnerMargins.Bottom - topBorder - bottomBorder);
                    graphics.SetClip(clipPath);
                }

                graphics.DrawImage(image, imageX, imageY, m_lineSize.Width, m_lineSize.Height);

                if (clipCellContent)
                {
                    graphics.RestoreGraphicsState();
                }

                if (structureElement != null)
                {
                    // A bounding box is added only when the parent is a page; the attribute
                    // collection is created on first use.
                    PdfPage page = graphics.Parent as PdfPage;
                    if (page != null)
                    {
                        PdfStandardRectangle visualBbox = page.ConvertVisualRectangleToStandardRectangle(new PdfVisualRectangle(imageX, imageY, m_lineSize.Width, m_lineSize.Height));
                        PdfStructureElementAttribute structAttribute = new PdfStructureElementAttribute();
                        structAttribute.CosDictionary[PdfNames.BBox] = visualBbox.CosObject;

                        if (structureElement.Attributes == null)
                        {
                            structureElement.Attributes = new PdfStructureElementAttributeCollection();
                        }

                        structureElement.Attributes.Add(structAttribute);
                    }

                    // Ends the element only when this method began it.
                    if (image.StructureElement == null)
                    {
                        graphics.EndStructureElement();
                    }
                }
            }
        }
        #endregion
    }
}
