/*
 * Lays out and draws a PDF form XObject inside a flow table cell. GetCellHeight resolves the four
 * border pens and passes the cell width to CalcImageSize. That method derives the drawn size
 * (m_lineSize) from the requested width and height and from the form's aspect ratio. GetCellHeight
 * then adds margins and half border widths to get the height. Split keeps the unbreakable form
 * whole and puts it into one of two copies. GenerateCell draws background, borders and then the
 * form at the last computed size, so the height must be computed for the layout width before
 * drawing.
 */
using System;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;

namespace MivaFen.FlowDocument
{
    /// <summary>Represents a PdfFormXObject table cell.</summary>
    public class PdfFlowTableFormXObjectCell : PdfFlowTableCell
    {
        #region Fields
        /// <summary>
        /// Form drawn in the cell; when null, GenerateCell draws only background and borders.
        /// </summary>
        private PdfFormXObject m_formXObject;
        /// <summary>
        /// Requested width; 0 means not set, and the width then comes from the aspect ratio or from
        /// the available width.
        /// </summary>
        private double m_formXObjectWidth;
        /// <summary>
        /// Requested height; 0 means not set, in the same way as the width.
        /// </summary>
        private double m_formXObjectHeight;
        /// <summary>
        /// Size the form is drawn at, as last computed by CalcImageSize; GenerateCell uses it for
        /// placement, clipping and the bounding box.
        /// </summary>
        private PdfSize m_lineSize;
        /// <summary>
        /// Cell width of the last size computation, used as the cache key; it starts at 0, so a
        /// call with width 0 computes nothing.
        /// </summary>
        private double m_lastCellWidth;
        #endregion

        #region Public constructors
        /// <summary>Initializes a new instance of the PdfFlowTableFormXObjectCell class.</summary>
        public PdfFlowTableFormXObjectCell()
            : this(null)
        {
        }

        /// <summary>Initializes a new instance of the PdfFlowTableFormXObjectCell class with specified PdfFormXObject content.</summary>
        /// <param name="content">The form X-Object content.</param>
        public PdfFlowTableFormXObjectCell(PdfFormXObject content)
        {
            m_formXObject = content;

            // Filled in by CalcImageSize on the first height query with a nonzero width.
            m_lineSize = new PdfSize();
        }

        /// <summary>Initializes a new instance of the PdfFlowTableFormXObjectCell class.</summary>
        /// <param name="source">Source PdfFlowTableFormXObjectCell.</param>
        /// <exception cref="System.NullReferenceException">Thrown if source cell is null.</exception>
        public PdfFlowTableFormXObjectCell(PdfFlowTableFormXObjectCell source)
        {
            m_formXObject = source.m_formXObject;
            m_formXObjectWidth = source.m_formXObjectWidth;
            m_formXObjectHeight = source.m_formXObjectHeight;
            Background = source.Background;
            // A separate margins instance is needed because Split zeroes the top or bottom margin
            // of each copy.
            InnerMargins = new PdfFlowContentMargins(source.InnerMargins);

            // Borders and their merge setting are copied only when the source has borders.
            if (source.Borders != null)
            {
                Borders = new PdfFlowContentBorders(source.Borders);
                StrokePropertiesMerge = source.StrokePropertiesMerge;
            }

            HorizontalAlign = source.HorizontalAlign;
            // Form cells are made unbreakable whatever the source says, so a split has to place
            // the whole form on one side.
            IsBreakable = false;
            VerticalAlign = source.VerticalAlign;
            // Cleared so the copy resolves its borders again instead of taking the source's
            // result.
            AreBordersResolved = false;

            // The drawn size is not carried over; with m_lastCellWidth at 0, the copy recomputes
            // it on its first height query with a nonzero width.
            m_lineSize = new PdfSize();
            ColSpan = source.ColSpan;
            RowSpan = source.RowSpan;

            structureElement = source.structureElement;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Always false for form cells; PdfFlowTableRow.IsResolveVirtualPath ORs this value over
        /// its cells.
        /// </summary>
        internal override bool ResolveVirtualPath
        {
            get
            {
                return false;
            }
        }

        /// <summary>Gets or sets the FormXObject content of the cell.</summary>
        public PdfFormXObject Content
        {
            get
            {
                return m_formXObject;
            }
            set
            {
                // The drawn size is not recomputed here; CalcImageSize reruns only when it sees a
                // different cell width.
                m_formXObject = value;
            }
        }

        /// <summary>Gets or sets the width of the form object.</summary>
        /// <exception cref="System.ArgumentOutOfRangeException">Thrown if negative value was specified.</exception>
        public double FormXObjectWidth
        {
            get
            {
                return m_formXObjectWidth;
            }
            set
            {
                // Zero is allowed and means the width is derived instead of given.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                m_formXObjectWidth = value;
            }
        }

        /// <summary>Gets or sets the height of the form object.</summary>
        /// <exception cref="System.ArgumentOutOfRangeException">Thrown if negative value was specified.</exception>
        public double FormXObjectHeight
        {
            get
            {
                return m_formXObjectHeight;
            }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                m_formXObjectHeight = value;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Computes m_lineSize for one cell width and skips all work when the width equals the
        /// previous one. The space for the form is the cell width minus both inner margins and the
        /// two padding arguments. GetCellHeight passes half border widths as padding, and because
        /// both are only subtracted, their order has no effect.
        /// </summary>
        private void CalcImageSize(double cellWidth, double leftCellPadding, double rightCellPadding)
        {
            if (cellWidth != m_lastCellWidth)
            {
                m_lastCellWidth = cellWidth;

                double availableWidth = cellWidth - InnerMargins.Left - InnerMargins.Right - leftCellPadding - rightCellPadding;

                // Both sizes set: the width is capped at the available width and the height is
                // kept as given, so the aspect ratio can change; 300 by 100 with 200 available
                // gives 200 by 100.
                if (m_formXObjectWidth > 0 && m_formXObjectHeight > 0)
                {
                    m_lineSize = new PdfSize((m_formXObjectWidth > availableWidth ? availableWidth : m_formXObjectWidth), m_formXObjectHeight);
                }
                else
                {
                    // Without content, and without both sizes set, m_lineSize keeps its previous
                    // value.
                    if (m_formXObject != null)
                    {
                        // Aspect ratio of the form; a form 400 wide and 200 high gives 2.
                        double proportion = m_formXObject.Width / m_formXObject.Height;

                        // Only width set: the width is capped and the height follows the ratio;
                        // width 300 with 250 available and ratio 2 gives 250 by 125.
                        if (m_formXObjectWidth > 0)
                        {
                            m_lineSize = new PdfSize((m_formXObjectWidth > availableWidth ? availableWidth : m_formXObjectWidth), 0);
                            m_lineSize.Height = m_lineSize.Width / proportion;
                        }
                        else if (m_formXObjectHeight > 0)
                        {
                            // Only height set: the width comes from the ratio, and if it is too
                            // wide it is capped and the height recomputed; height 150 at ratio 2
                            // gives 300 wide, which is capped to 250 by 125 when 250 is available.
                            m_lineSize = new PdfSize((m_formXObjectHeight * proportion), m_formXObjectHeight);

                            if (m_lineSize.Width > availableWidth)
                            {
                                m_lineSize.Width = availableWidth;
                                m_lineSize.Height = m_lineSize.Width / proportion;
                            }
                        }
                        else
                        {
                            // Neither size set: the form fills the available width, so 250
                            // available at ratio 2 gives 250 by 125.
                            m_lineSize = new PdfSize(availableWidth, (availableWidth / proportion));
                        }
                    }
                }
            }
        }

        /// <summary>Clones table cell.</summary>
        /// <returns>Cloned PdfFlowTableFormXObjectCell.</returns>
        internal override PdfFlowTableCell Clone()
        {
            // The copy constructor does the work, so the clone keeps the content but recomputes
            // its drawn size.
            return new PdfFlowTableFormXObjectCell(this);
        }

        /// <summary>Clones current instance and hides PdfFormXObject content.</summary>
        /// <returns>Cloned PdfFlowTableFormXObjectCell.</returns>
        internal override PdfFlowTableCell HideContent()
        {
            // Same layout as a clone but without content, so GenerateCell still draws background
            // and borders and skips the form.
            PdfFlowTableFormXObjectCell clone = Clone() as PdfFlowTableFormXObjectCell;
            clone.m_formXObject = null;
            return clone;
        }

        /// <summary>Determines height of the current cell for a given width.</summary>
        /// <param name="width">The width available for the cell.</param>
        /// <returns>Height of the current cell for a given width.</returns>
        internal override double GetCellHeight(double width)
        {
            // The result is cached per width in the base fields widthForCellHeight and cellHeight;
            // a different width recomputes the borders and the drawn size.
            if (widthForCellHeight != width)
            {
                widthForCellHeight = width;

                cellHeight = 0f;

                // Only half of each border pen width counts toward the cell, and a missing pen
                // adds nothing.
                PdfPen borders = resolveTopBorder();
                double topBorder = borders != null ? borders.Width / 2 : 0;

                borders = resolveRightBorder();
                double rightBorder = borders != null ? borders.Width / 2 : 0;

                borders = resolveBottomBorder();
                double bottomBorder = borders != null ? borders.Width / 2 : 0;

                borders = resolveLeftBorder();
                double leftBorder = borders != null ? borders.Width / 2 : 0;

                CalcImageSize(width, rightBorder, leftBorder);

                // Form height plus both vertical margins and half borders; a form 125 high,
                // margins of 5 and 5, and top and bottom pens of width 2 give 125 + 10 + 1 + 1 =
                // 137.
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
            // Split never cuts the form; it only chooses which of two copies carries it.
            PdfFlowTableFormXObjectCell cell1 = null;
            PdfFlowTableFormXObjectCell cell2 = this;

            // The comparison is strict. A 137-high cell with 140 available keeps the form in the
            // first part, but with exactly 137 available the form moves to the second part.
            if (GetCellHeight(width) < height)
            {
                // The first part keeps the form and loses its bottom margin; the second part is an
                // empty continuation without a top margin.
                cell1 = new PdfFlowTableFormXObjectCell(this);
                cell1.InnerMargins.Bottom = 0;

                cell1.ColSpan = ColSpan;
                cell1.RowSpan = RowSpan;

                cell2 = new PdfFlowTableFormXObjectCell(this);
                cell2.SplitFromPriorCell = true;
                cell2.m_formXObject = null;
                cell2.InnerMargins.Top = 0;

                cell2.ColSpan = ColSpan;
                cell2.RowSpan = RowSpan;
            }
            else
            {
                // The form does not fit: the first part is an empty placeholder and the second
                // part carries the form. Here it is the first part, not the second, that is marked
                // SplitFromPriorCell.
                cell1 = new PdfFlowTableFormXObjectCell(this);
                cell1.m_formXObject = null;
                cell1.InnerMargins.Bottom = 0;
                cell1.ColSpan = ColSpan;
                cell1.RowSpan = RowSpan;
                cell1.SplitFromPriorCell = true;
                cell2 = new PdfFlowTableFormXObjectCell(this);
                cell2.InnerMargins.Top = 0;
                cell2.ColSpan = ColSpan;
                cell2.RowSpan = RowSpan;
            }

            // Both parts point to this cell's structure element.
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
            // Background first, then borders, then the form on top of them.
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

            // Placement and size use m_lineSize, so GetCellHeight must have run for this cell's
            // width before drawing, or the form is laid out for the width seen last.
            if (m_formXObject != null)
            {
                // Near placement is the default: inside the left margin plus half the left border,
                // and below the top margin plus half the top border.
                double imageX = x + InnerMargins.Left + leftBorder;
                double imageY = y + InnerMargins.Top + topBorder;

                PdfGraphicAlign alignment = EffectiveHorizontalAlign(totalColumns);
                switch (alignment)
                {
                    case PdfGraphicAlign.Center:
                        // Centers on the whole cell width and ignores margins and borders; x 0,
                        // width 200 and a form 100 wide give 50.
                        imageX = x + (width / 2) - (m_lineSize.Width / 2);
                        break;

                    case PdfGraphicAlign.Far:
                        // Far placement: the right edge minus the right margin, half the right
                        // border and the form width.
                        imageX = x + width - InnerMargins.Right - rightBorder - m_lineSize.Width;
                        break;
                    default:
                        break;
                }

                PdfGraphicAlign alignmentV = EffectiveVerticalAlign(totalColumns);
                switch (alignmentV)
                {
                    case PdfGraphicAlign.Center:
                        // Vertical centering also uses the whole cell height, without margins or
                        // borders.
                        imageY = y + height / 2 - m_lineSize.Height / 2;
                        break;

                    case PdfGraphicAlign.Far:
                        imageY = y + height - InnerMargins.Bottom - bottomBorder - m_lineSize.Height;
                        break;
                    default:
                        break;
                }

                PdfStructureElement structureElement = null;
                // Tagging happens only when the cell has a structure element. A form with its own
                // element has that element appended under the cell's element. Otherwise a new
                // Figure element labelled Formula is created and opened around the drawing.
                if (this.structureElement != null)
                {
                    if (m_formXObject.StructureElement != null)
                    {
                        structureElement = m_formXObject.StructureElement;
                    }
                    else
                    {
                        structureElement = new PdfStructureElement(PdfStructureElementType.Figure);
                        structureElement.ActualText = "Formula";
                        structureElement.AlternateDescription = "Formula";
                        graphics.BeginStructureElement(structureElement);
                    }

                    this.structureElement.AppendChild(structureElement);
                }

                // The clip rectangle starts at the drawing position, is as wide as the form and as
                // tall as the cell's inside height. The saved state is restored right after
                // drawing, so the clip does not reach later output.
                if (clipCellContent)
                {
                    graphics.SaveGraphicsState();
                    PdfPath clipPath = new PdfPath();
                    clipPath.AddRectangle(imageX, imageY, m_lineSize.Width, height - InnerMargins.Top - InnerMargins.Bottom - topBorder - bottomBorder);
                    graphics.SetClip(clipPath);
                }

                graphics.DrawFormXObject(m_formXObject, imageX, imageY, m_lineSize.Width, m_lineSize.Height);

                if (clipCellContent)
                {
                    graphics.RestoreGraphicsState();
                }

                // Still null when the cell has no structure element, so untagged cells skip the
                // bounding box and the end marker.
                if (structureElement != null)
                {
                    // A bounding box is recorded only when drawing onto a page. The page converts
                    // the drawn rectangle to a standard rectangle, which is stored as BBox in a
                    // new attribute.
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

                    // Uses the same test that chose BeginStructureElement, so each begin gets
                    // exactly one end; the form's StructureElement must not change during this
                    // call.
                    if (m_formXObject.StructureElement == null)
                    {
                        graphics.EndStructureElement();
                    }
                }
            }
        }
        #endregion
    }
}
