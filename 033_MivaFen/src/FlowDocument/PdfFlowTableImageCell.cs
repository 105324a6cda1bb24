/*
 * Lays out and draws a table cell whose content is an image. GetOptimalHeight fits the image into
 * a given cell width through UpdateVariables, which caches the size to draw in m_size for that
 * width. Draw then places that cached size according to the cell's alignment, optionally clipping
 * it and tagging it as a figure. Split makes two copies for a page break, one with the whole image
 * and one empty, so an image is never divided across pages.
 */
using System;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;

namespace MivaFen.FlowDocument
{
    /// <summary>
    /// Represents a table cell with a PdfImage cell content.
    /// </summary>
    public class PdfFlowTableImageCell : PdfFlowTableCell
    {
        /// <summary>
        /// The image to draw; when null the cell draws only its background and borders.
        /// </summary>
        private PdfImage m_image;
        /// <summary>
        /// Requested drawing width and height; zero means the value is derived from the image's
        /// aspect ratio or from the available width.
        /// </summary>
        private double m_imageWidth;
        private double m_imageHeight;
        /// <summary>
        /// Size actually used for drawing, computed by UpdateVariables.
        /// </summary>
        private PdfSize m_size;
        /// <summary>
        /// Width that m_size was last computed for; zero at start, so a width of zero never
        /// computes a size.
        /// </summary>
        private double m_layoutWidth;

        /// <summary>
        /// Initializes a new instance of a PdfFlowTableImageCell.
        /// </summary>
        public PdfFlowTableImageCell() : this((PdfImage)null)
        {
        }

        /// <summary>
        /// Initializes a new instance of a PdfFlowTableImageCell with the specified PdfImage cell content.
        /// </summary>
        public PdfFlowTableImageCell(PdfImage content)
        {
            m_image = content;
            m_size = new PdfSize();
        }

        /// <summary>
        /// Initializes a new instance of a PdfFlowTableImageCell from the specified PdfFlowTableImageCell.
        /// </summary>
        public PdfFlowTableImageCell(PdfFlowTableImageCell source)
        {
            // The image, structure element and computed m_size carry over, while margins and
            // borders are copied into new objects. m_layoutWidth is not copied, so the copy
            // recomputes its size at the next non-zero width.
            m_image = source.m_image;
            m_imageWidth = source.ImageWidth;
            m_imageHeight = source.m_imageHeight;

            Background = source.Background;
            InnerMargins = new PdfFlowContentMargins(source.InnerMargins);

            if(source.Borders != null)
            {
                Borders = new PdfFlowContentBorders(source.Borders);
                ConnectAdjacentBorders = source.ConnectAdjacentBorders;
            }

            HorizontalAlign = source.HorizontalAlign;
            HorizontalAlignSet = false;
            VerticalAlign = source.VerticalAlign;
            VerticalAlignSet = false;

            m_size = new PdfSize(source.m_size.Width, source.m_size.Height);

            ColSpan = source.ColSpan;
            RowSpan = source.RowSpan;

            structureElement = source.structureElement;
        }

        internal override bool IsOverflow
        {
            get
            {
                // An image is never continued across pages, so this cell never makes its row
                // report CrossesPageBorders.
                return false;
            }
        }

        /// <summary>
        /// Gets or sets the cell image content.
        /// </summary>
        public PdfImage Content
        {
            get
            {
                return m_image;
            }
            set
            {
                m_image = value;
            }
        }

        /// <summary>
        /// Gets or sets the width of the drawn image.
        /// </summary>
        public double ImageWidth
        {
            get
            {
                return m_imageWidth;
            }
            set
            {
                // Negative values throw; zero is accepted and means no requested width.
                if(value < 0d)
                {
                    throw new ArgumentOutOfRangeException("ImageWidth");
                }

                m_imageWidth = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of the drawn image.
        /// </summary>
        public double ImageHeight
        {
            get
            {
                return m_imageHeight;
            }
            set
            {
                if(value < 0d)
                {
                    throw new ArgumentOutOfRangeException("ImageHeight");
                }

                m_imageHeight = value;
            }
        }

        private void UpdateVariables(double width, double startOffset, double endOffset)
        {
            // The size is recomputed only when the width changes; setting ImageWidth or
            // ImageHeight after layout affects only a later layout at a new width.
            if(width != m_layoutWidth)
            {
                m_layoutWidth = width;

                // Example: width 200 minus margins 5 and 5 and offsets 0.5 and 0.5 leaves 189.
                double availablewidth = width - InnerMargins.Left - InnerMargins.Right - startOffset - endOffset;

                // With both dimensions requested, the width is clamped and the height kept, which
                // can stretch the image: 300 by 100 in 189 becomes 189 by 100.
                if(m_imageWidth > 0d && m_imageHeight > 0d)
                {
                    m_size = new PdfSize(m_imageWidth > availablewidth ? availablewidth : m_imageWidth, m_imageHeight);
                }
                else
                {
                    // With no image and not both dimensions set, m_size is left unchanged.
                    if(m_image != null)
                    {
                        // Aspect ratio, e.g. a 400 by 300 image gives about 1.333.
                        double ratio = (double)m_image.Width / (double)m_image.Height;

                        if (m_imageWidth > 0d)
                        {
                            // A requested width of 300 clamps to 189, giving a height of 189 /
                            // 1.333 = 141.75.
                            m_size = new PdfSize(m_imageWidth > availablewidth ? availablewidth : m_imageWidth, 0d);
                            m_size.Height = m_size.Width / ratio;
                        }
                        else
                        {
                            if(m_imageHeight > 0d)
                            {
                                // A requested height of 200 gives width 266.67; that is more than
                                // 189, so both shrink to 189 by 141.75.
                                m_size = new PdfSize(m_imageHeight * ratio, m_imageHeight);
                                if (m_size.Width > availablewidth)
                                {
                                    m_size.Width = availablewidth;
                                    m_size.Height = m_size.Width / ratio;
                                }
                            }
                            else
                            {
                                // Nothing requested: the image fills the available width, 189 by
                                // 141.75 in the example.
                                m_size = new PdfSize(availablewidth, availablewidth / ratio);
                            }
                        }
                    }
                }
            }
        }

        internal override PdfFlowTableCell CloneCell()
        {
            return new PdfFlowTableImageCell(this);
        }

        internal override PdfFlowTableCell CloneCellNoContent()
        {
            // Keeps the cell's layout settings but removes the image.
            PdfFlowTableImageCell clone = CloneCell() as PdfFlowTableImageCell;
            clone.m_image = null;
            return clone;
        }

        internal override double GetOptimalHeight(double width)
        {
            // The result is cached per width in the base fields widthForCellHeight and cellHeight.
            if(width != widthForCellHeight)
            {
                widthForCellHeight = width;
                cellHeight = 0d;

                PdfPen leftPen = GetLeftPen();
                double leftBorderOffset = leftPen != null ? leftPen.Width / 2d : 0d;
                PdfPen rightPen = GetRightPen();
                double rightBorderOffset = rightPen != null ? rightPen.Width / 2d : 0d;
                PdfPen topPen = GetTopPen();
                double topBorderOffset = topPen != null ? topPen.Width / 2d : 0d;
                PdfPen bottomPen = GetBottomPen();
                double bottomBorderOffset = bottomPen != null ? bottomPen.Width / 2d : 0d;

                // The bottom and right offsets are the two values subtracted from the width along
                // with the side margins.
                UpdateVariables(width, bottomBorderOffset, rightBorderOffset);

                // Example: 141.75 + 5 + 5 + 0.5 + 0.5 = 152.75.
                cellHeight = m_size.Height + InnerMargins.Top + InnerMargins.Bottom + leftBorderOffset + topBorderOffset;
            }

            return cellHeight;
        }

        internal override PdfFlowTableCell[] Split(double width, double availableHeight)
        {
            PdfFlowTableImageCell cell1 = null;
            PdfFlowTableImageCell cell2 = this;

            // If the whole cell fits strictly below availableHeight, the image stays in the first
            // part and the second is empty. Otherwise, exact fits included, the first part is
            // empty and the image moves to the second. The margin at the break is set to zero on
            // both parts, and only the empty part is flagged InvisibleAtBreakBorderBuilder.
            if(GetOptimalHeight(width) < availableHeight)
            {
                cell1 = new PdfFlowTableImageCell(this);
                cell1.InnerMargins.Bottom = 0d;
                cell1.ColSpan = ColSpan;
                cell1.RowSpan = RowSpan;

                cell2 = new PdfFlowTableImageCell(this);
                cell2.m_image = null;
                cell2.InnerMargins.Top = 0d;
                cell2.ColSpan = ColSpan;
                cell2.RowSpan = RowSpan;

                cell2.InvisibleAtBreakBorderBuilder = true;
            }
            else
            {
                cell1 = new PdfFlowTableImageCell(this);
                cell1.m_image = null;
                cell1.InnerMargins.Bottom = 0d;
                cell1.ColSpan = ColSpan;
                cell1.RowSpan = RowSpan;

                cell1.InvisibleAtBreakBorderBuilder = true;

                cell2 = new PdfFlowTableImageCell(this);
                cell2.InnerMargins.Top = 0d;
                cell2.ColSpan = ColSpan;
                cell2.RowSpan = RowSpan;
            }

            if (cell1 != null)
            {
                // Both parts keep the original structure element so their content is tagged under
                // the same element.
                cell1.StructureElement = structureElement;
            }

            if (cell2 != null)
            {
                cell2.StructureElement = structureElement;
            }

            return new PdfFlowTableCell[] { cell1, cell2 };
        }

        internal override void Draw(PdfGraphics graphics, int index, double x, double y, double width, double height, bool clip)
        {
            DrawBackgroundAndBorders(graphics, index, x, y, width, height);

            PdfPen leftPen = GetLeftPen();
            double leftBorderOffset = leftPen != null ? leftPen.Width / 2d : 0d;
            PdfPen rightPen = GetRightPen();
            double rightBorderOffset = rightPen != null ? rightPen.Width / 2d : 0d;
            PdfPen topPen = GetTopPen();
            double topBorderOffset = topPen != null ? topPen.Width / 2d : 0d;
            PdfPen bottomPen = GetBottomPen();
            double bottomBorderOffset = bottomPen != null ? bottomPen.Width / 2d : 0d;

            SetContent(graphics, leftPen, rightPen, topPen, bottomPen, x, y, width, height);

            if (m_image != null)
            {
                // Near alignment position: inner margin plus a border offset on each axis.
                double contentX = x + InnerMargins.Left + bottomBorderOffset;
                double contentY = y + InnerMargins.Top + leftBorderOffset;

                PdfGraphicAlign alignh = GetHorizontalAlign(index);

                switch (alignh)
                {
                    case PdfGraphicAlign.Center:
                        contentX = x + width / 2d - m_size.Width / 2d;
                        break;
                    case PdfGraphicAlign.Far:
                        contentX = x + width - InnerMargins.Right - rightBorderOffset - m_size.Width;
                        break;
                    default:
                        break;
                }

                PdfGraphicAlign alignv = GetVerticalAlign(index);

                switch (alignv)
                {
                    case PdfGraphicAlign.Center:
                        // Vertical centering uses the full cell height and ignores margins: y 0,
                        // height 160 and image height 141.75 give 9.125.
                        contentY = y + height / 2d - m_size.Height / 2d;
                        break;
                    case PdfGraphicAlign.Far:
                        contentY = y + height - InnerMargins.Bottom - topBorderOffset - m_size.Height;
                        break;
                    default:
                        break;
                }

                PdfStructureElement el = null;

                // If the image has its own structure element it is reused; otherwise a Figure
                // element with fixed texts is opened around the drawing. Either way it becomes a
                // child of the cell's element.
                if (structureElement != null)
                {
                    if (m_image.StructureElement != null)
                    {
                        el = m_image.StructureElement;
                    }
                    else
                    {
                        el = new PdfStructureElement("Figure");
                        el.ActualText = "Image";
                        el.AlternateDescription = "Image";

                        graphics.BeginStructureElement(el);
                    }

                    structureElement.AppendChild(el);
                }

                if (clip)
                {
                    graphics.SaveGraphicsState();

                    PdfPath path = new PdfPath();
                    // The clip is as wide as the image and as tall as the cell's inner height, so
                    // an image taller than the cell is cut off at the bottom.
                    path.AddRectangle(contentX, contentY, m_size.Width, height - InnerMargins.Top - InnerMargins.Bottom - leftBorderOffset - topBorderOffset);

                    graphics.SetClip(path);
                }

                PdfSize size = graphics.DrawImage(m_image, contentX, contentY, m_size.Width, m_size.Height);

                if (clip)
                {
                    graphics.RestoreGraphicsState();
                }

                if (el != null)
                {
                    // The BBox attribute is added only when the graphics belong to a PdfPage,
                    // using the drawn rectangle converted to standard coordinates.
                    PdfPage page = graphics.Owner as PdfPage;

                    if (page != null)
                    {
                        PdfStandardRectangle rect = page.ConvertVisualRectangleToStandardRectangle(new PdfVisualRectangle(contentX, contentY, m_size.Width, m_size.Height));
                        PdfStructureElementAttribute att = new PdfStructureElementAttribute();
                        att.CosDictionary[Core.PdfNames.BBox] = rect.Array;

                        if(el.Attributes == null)
                        {
                            el.Attributes = new PdfStructureElementAttributeCollection();
                        }

                        el.Attributes.Add(att);
                    }

                    // Only an element opened by this method is closed.
                    if(m_image.StructureElement == null)
                    {
                        graphics.EndStructureElement();
                    }
                }
            }
        }
    }
}
