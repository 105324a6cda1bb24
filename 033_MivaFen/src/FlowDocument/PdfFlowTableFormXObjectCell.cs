/*
 * Lays out and draws a table cell whose content is a form XObject. GetOptimalHeight fits the
 * XObject into a given cell width through UpdateVariables, which caches the size to draw in m_size
 * for that width. Draw then places that cached size inside the cell according to its alignment,
 * optionally clipping it and tagging it in the logical structure. Split makes two copies for a
 * page break, one holding the whole XObject and one empty, so the content itself is never divided.
 * Draw uses m_size as it stands, so GetOptimalHeight for the current width has to run first; a new
 * or copied cell has an empty size until then.
 */
using System;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;

namespace MivaFen.FlowDocument
{
    /// <summary>
    /// Represents a table cell with a PdfFormXObject cell content.
    /// </summary>
    public class PdfFlowTableFormXObjectCell : PdfFlowTableCell
    {
        /// <summary>
        /// The XObject to draw; when null the cell draws only its background and borders.
        /// </summary>
        private PdfFormXObject m_content;
        /// <summary>
        /// Requested drawing width and height; zero means the value is derived from the content's
        /// aspect ratio or from the available width.
        /// </summary>
        private double m_formXObjectWidth;
        private double m_formXObjectHeight;
        /// <summary>
        /// Size actually used for drawing, computed by UpdateVariables.
        /// </summary>
        private PdfSize m_size;
        /// <summary>
        /// Cell width that m_size was last computed for; it starts at zero, so laying out at width
        /// zero never computes a size.
        /// </summary>
        private double m_layoutWidth;

        /// <summary>
        /// Initializes a new instance of a PdfFlowTableFormXObjectCell.
        /// </summary>
        public PdfFlowTableFormXObjectCell() : this((PdfFormXObject)null)
        {
        }

        /// <summary>
        /// Initializes a new instance of a PdfFlowTableFormXObjectCell with the specified PdfFormXObject cell content.
        /// </summary>
        public PdfFlowTableFormXObjectCell(PdfFormXObject content)
        {
            m_content = content;
            m_size = new PdfSize();
        }

        /// <summary>
        /// Initializes a new instance of a PdfFlowTableFormXObjectCell from the specified PdfFlowTableFormXObjectCell.
        /// </summary>
        public PdfFlowTableFormXObjectCell(PdfFlowTableFormXObjectCell source)
        {
            // The requested dimensions are copied but m_size is not, and m_layoutWidth stays zero,
            // so the copy computes its own size on the next layout at a non-zero width. The
            // content and structure element are shared, while margins and borders are copied into
            // new objects so each part of a split can change them on its own.
            m_content = source.m_content;
            m_formXObjectWidth = source.m_formXObjectWidth;
            m_formXObjectHeight = source.m_formXObjectHeight;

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

            m_size = new PdfSize();

            ColSpan = source.ColSpan;
            RowSpan = source.RowSpan;

            structureElement = source.structureElement;
        }

        internal override bool IsOverflow
        {
            get
            {
                // The XObject is never continued onto another page, so this cell never makes its
                // row report CrossesPageBorders.
                return false;
            }
        }

        /// <summary>
        /// Gets or sets the cell form XObject content.
        /// </summary>
        public PdfFormXObject Content
        {
            get
            {
                return m_content;
            }
            set
            {
                m_content = value;
            }
        }

        /// <summary>
        /// Gets or sets the width of the drawn form xobject.
        /// </summary>
        public double FormXObjectWidth
        {
            get
            {
                return m_formXObjectWidth;
            }
            set
            {
                // Negative values throw; zero is accepted and means no requested width.
                if(value < 0d)
                {
                    throw new ArgumentOutOfRangeException("FormXObjectWidth");
                }

                m_formXObjectWidth = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of the drawn form xobject.
        /// </summary>
        public double FormXObjectHeight
        {
            get
            {
                return m_formXObjectHeight;
            }
            set
            {
                if(value < 0d)
                {
                    throw new ArgumentOutOfRangeException("FormXObjectHeight");
                }

                m_formXObjectHeight = value;
            }
        }

        private void UpdateVariables(double width, double startOffset, double endOffset)
        {
            // m_size is cached per width, so changing FormXObjectWidth or FormXObjectHeight after
            // layout takes effect only once a different width is laid out.
            if(width != m_layoutWidth)
            {
                m_layoutWidth = width;

                // Example: width 200 with margins 5 and 5 and offsets 0.5 and 0.5 gives 189.
                double availablewidth = width - InnerMargins.Left - InnerMargins.Right - startOffset - endOffset;

                // With both dimensions set, only the width is clamped and the height is kept, so
                // the aspect ratio can change: 300 by 100 in 189 becomes 189 by 100.
                if(m_formXObjectWidth > 0d && m_formXObjectHeight > 0d)
                {
                    m_size = new PdfSize(m_formXObjectWidth > availablewidth ? availablewidth : m_formXObjectWidth, m_formXObjectHeight);
                }
                else
                {
                    // With no content and not both dimensions set, m_size keeps whatever value it
                    // had before.
                    if (m_content != null)
                    {
                        // Width over height of the XObject, e.g. 400 by 300 gives about 1.333.
                        double ratio = (double) m_content.Width / (double) m_content.Height;

                        if (m_formXObjectWidth > 0d)
                        {
                            // Width only: clamp it, then derive the height. A width of 300 in 189
                            // gives 189 by 141.75.
                            m_size = new PdfSize(m_formXObjectWidth > availablewidth ? availablewidth : m_formXObjectWidth, 0d);
                            m_size.Height = m_size.Width / ratio;
                        }
                        else
                        {
                            if(m_formXObjectHeight > 0d)
                            {
                                // Height only: derive the width, then shrink both if too wide. A
                                // height of 200 gives width 266.67, which is more than 189, so the
                                // result is 189 by 141.75.
                                m_size = new PdfSize(m_formXObjectHeight * ratio, m_formXObjectHeight);
                                if (m_size.Width > availablewidth)
                                {
                                    m_size.Width = availablewidth;
                                    m_size.Height = m_size.Width / ratio;
                                }
                            }
                            else
                            {
                                // Nothing requested: fill the available width at the content's
                                // ratio, 189 by 141.75 in the example.
                                m_size = new PdfSize(availablewidth, availablewidth / ratio);
                            }
                        }
                    }
                }
            }
        }

        internal override PdfFlowTableCell CloneCell()
        {
            return new PdfFlowTableFormXObjectCell(this);
        }

        internal override PdfFlowTableCell CloneCellNoContent()
        {
            // Keeps margins, borders, spans and alignment but drops the XObject, leaving an empty
            // cell of the same shape.
            PdfFlowTableFormXObjectCell clone = CloneCell() as PdfFlowTableFormXObjectCell;
            clone.m_content = null;
            return clone;
        }

        internal override double GetOptimalHeight(double width)
        {
            // The height is cached in the base fields per width, so repeated calls for one width
            // do no work.
            if(width != widthForCellHeight)
            {
                widthForCellHeight = width;
                cellHeight = 0d;

                PdfPen leftPen = GetLeftPen();
                // Each border offset is half the width of that side's pen, or zero when the side
                // has no pen.
                double leftBorderOffset = leftPen != null ? leftPen.Width / 2d : 0d;
                PdfPen rightPen = GetRightPen();
                double rightBorderOffset = rightPen != null ? rightPen.Width / 2d : 0d;
                PdfPen topPen = GetTopPen();
                double topBorderOffset = topPen != null ? topPen.Width / 2d : 0d;
                PdfPen bottomPen = GetBottomPen();
                double bottomBorderOffset = bottomPen != null ? bottomPen.Width / 2d : 0d;

                // The bottom and right offsets are passed as the two values subtracted from the
                // width along with the side margins.
                UpdateVariables(width, bottomBorderOffset, rightBorderOffset);

                // Example: 141.75 + 5 + 5 + 0.5 + 0.5 = 152.75.
                cellHeight = m_size.Height + InnerMargins.Top + InnerMargins.Bottom + leftBorderOffset + topBorderOffset;
            }

            return cellHeight;
        }

        internal override PdfFlowTableCell[] Split(double width, double availableHeight)
        {
            PdfFlowTableFormXObjectCell cell1 = null;
            PdfFlowTableFormXObjectCell cell2 = this;

            // If the whole cell fits strictly below availableHeight, the first part keeps the
            // XObject and the second is an empty continuation. Otherwise, including an exact fit,
            // the first part is empty and the XObject moves whole to the second. The margin at the
            // break is set to zero on both parts.
            if(GetOptimalHeight(width) < availableHeight)
            {
                cell1 = new PdfFlowTableFormXObjectCell(this);
                cell1.InnerMargins.Bottom = 0d;
                cell1.ColSpan = ColSpan;
                cell1.RowSpan = RowSpan;

                cell2 = new PdfFlowTableFormXObjectCell(this);
                cell2.m_content = null;
                cell2.InnerMargins.Top = 0d;
                cell2.ColSpan = ColSpan;
                cell2.RowSpan = RowSpan;

                // Only the empty part of the split gets this flag.
                cell2.InvisibleAtBreakBorderBuilder = true;
            }
            else
            {
                cell1 = new PdfFlowTableFormXObjectCell(this);
                cell1.m_content = null;
                cell1.InnerMargins.Bottom = 0d;
                cell1.ColSpan = ColSpan;
                cell1.RowSpan = RowSpan;

                cell1.InvisibleAtBreakBorderBuilder = true;

                cell2 = new PdfFlowTableFormXObjectCell(this);
                cell2.InnerMargins.Top = 0d;
                cell2.ColSpan = ColSpan;
                cell2.RowSpan = RowSpan;
            }

            if (cell1 != null)
            {
                // Both parts share the original structure element, so their drawn content is
                // tagged under the same element.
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
            // Background and borders are drawn first so the XObject is painted over them.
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

            if (m_content != null)
            {
                // Near alignment position: inner margin plus a border offset on each axis.
                double contentX = x + InnerMargins.Left + bottomBorderOffset;
                double contentY = y + InnerMargins.Top + leftBorderOffset;

                PdfGraphicAlign alignh = GetHorizontalAlign(index);

                switch (alignh)
                {
                    case PdfGraphicAlign.Center:
                        // Centering uses the full cell and ignores margins and borders: x 50,
                        // width 200 and content width 189 give 50 + 100 - 94.5 = 55.5.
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
                        contentY = y + height / 2d - m_size.Height / 2d;
                        break;
                    case PdfGraphicAlign.Far:
                        contentY = y + height - InnerMargins.Bottom - topBorderOffset - m_size.Height;
                        break;
                    default:
                        break;
                }

                PdfStructureElement el = null;

                // Tagging happens only when the cell has a structure element. The XObject's own
                // element is reused if present; otherwise a Figure element with fixed texts is
                // created and opened around the drawing.
                if (structureElement != null)
                {
                    if (m_content.StructureElement != null)
                    {
                        el = m_content.StructureElement;
                    }
                    else
                    {
                        el = new PdfStructureElement("Figure");
                        el.ActualText = "Form XObject";
                        el.AlternateDescription = "Form XObject";
                        graphics.BeginStructureElement(el);
                    }

                    structureElement.AppendChild(el);
                }

                // The clip rectangle is as wide as the drawn content and as tall as the cell's
                // inner height, so content taller than the cell is cut off at the bottom. Saving
                // and restoring the state keeps the clip from affecting later drawing.
                if (clip)
                {
                    graphics.SaveGraphicsState();

                    PdfPath path = new PdfPath();
                    path.AddRectangle(contentX, contentY, m_size.Width, height - InnerMargins.Top - InnerMargins.Bottom - leftBorderOffset - topBorderOffset);

                    graphics.SetClip(path);
                }

                graphics.DrawFormXObject(m_content, contentX, contentY, m_size.Width, m_size.Height);

                if (clip)
                {
                    graphics.RestoreGraphicsState();
                }

                if (el != null)
                {
                    // A BBox attribute is added only when drawing on a PdfPage, after the drawn
                    // rectangle is converted to standard page coordinates.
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

                    // Only the element this method opened is closed, so a reused element from the
                    // XObject is left as it is.
                    if(m_content.StructureElement == null)
                    {
                        graphics.EndStructureElement();
                    }
                }
            }
        }
    }
}
