/*
 * Places one image in a flow layout area. Allocate sizes the frame, aligns it and fills three
 * nested rectangles: the image, the image plus inner margins, and that box plus outer margins.
 * Draw then renders the image into those rectangles. GetContentHeight and BreakDown reset the
 * column counter and run Allocate, one to read the outer height and one to decide whether the
 * image stays in the current area or moves on. SetStructureElement tags the image as a Figure or
 * reuses an existing element.
 */
using MivaFen.Graphics;
using MivaFen.LogicalStructure;

using System;

namespace MivaFen.FlowDocument
{
    /// <summary>
    /// Represents flow document image content.
    /// </summary>
    public class PdfFlowImageContent : PdfFlowContent
    {
        /// <summary>
        /// Never null; the constructor rejects a null image.
        /// </summary>
        private PdfImage m_image;
        /// <summary>
        /// Counts Allocate calls since the last reset. The image is reported as not fitting only
        /// when this is 1.
        /// </summary>
        private int m_columnIndex = 0;
        /// <summary>
        /// Last Allocate result: 1 when the image is placed, -1 when it should move to the next
        /// area.
        /// </summary>
        private int m_visibleParent = 0;
        private bool m_sizeIsRelative = false;
        /// <summary>
        /// Zero for both dimensions means fit to the available space; zero for only one means
        /// derive it from the other by aspect ratio.
        /// </summary>
        private double m_imageWidth = 0;
        private double m_imageHeight = 0;
        private PdfGraphicAlign m_horizontalAlign = PdfGraphicAlign.Near;
        private PdfGraphicAlign m_verticalAlign = PdfGraphicAlign.Near;

        /// <summary>
        /// Initializes a new instance of the PdfFlowImageContent class with specified image.
        /// </summary>
        /// <param name="image">Image to be drawn.</param>
        public PdfFlowImageContent(PdfImage image) : this(image, 0, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfFlowImageContent class with specified image, width and height.
        /// </summary>
        /// <param name="image">Image to be drawn.</param>
        /// <param name="imageWidth">The width of the image frame in points (1 point = 1/72 of an inch).</param>
        /// <param name="imageHeight">The height of the image frame in points (1 point = 1/72 of an inch).</param>
        public PdfFlowImageContent(PdfImage image, double imageWidth, double imageHeight)
        {
            if (image == null)
            {
                throw new ArgumentNullException("image");
            }
            m_image = image;
            // Width and height are stored without the negative check that ImageWidth and
            // ImageHeight apply.
            m_imageWidth = imageWidth;
            m_imageHeight = imageHeight;
            m_columnIndex = 0;
            m_sizeIsRelative = false;
            m_horizontalAlign = PdfGraphicAlign.Near;
            m_verticalAlign = PdfGraphicAlign.Near;
        }

        /// <summary>
        /// Gets or sets whether to draw the image according to document available space.
        /// </summary>
        public bool SizeIsRelativeToAvailableSpace
        {
            get { return m_sizeIsRelative; }
            set { m_sizeIsRelative = value; }
        }

        /// <summary>
        /// Gets or sets the width of the image frame in points (1 point = 1/72 of an inch).
        /// </summary>
        public double ImageWidth
        {
            // When SizeIsRelativeToAvailableSpace is true this is read as a percentage of the
            // available width, not as points.
            get { return m_imageWidth; }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("ImageWidth value must be greater than or equal to zero.");
                }
                m_imageWidth = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of the image frame in points (1 point = 1/72 of an inch).
        /// </summary>
        public double ImageHeight
        {
            get { return m_imageHeight; }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("ImageHeight value must be greater than or equal to zero.");
                }
                m_imageHeight = value;
            }
        }

        /// <summary>
        /// Gets or sets image horizontal align.
        /// </summary>
        public PdfGraphicAlign HorizontalAlign
        {
            get { return m_horizontalAlign; }
            set { m_horizontalAlign = value; }
        }

        /// <summary>
        /// Gets or sets image vertical align.
        /// </summary>
        public PdfGraphicAlign VerticalAlign
        {
            get { return m_verticalAlign; }
            set { m_verticalAlign = value; }
        }

        /// <summary>
        /// Gets the actual content height for given width
        /// </summary>
        /// <param name="width">Width is which to get content height</param>
        /// <returns>Actual content height</returns>
        public override double GetContentHeight(double width)
        {
            // The result is cached per width, so a later change to margins or size is not seen
            // until a different width is requested.
            if (widthForContentHeight != width)
            {
                widthForContentHeight = width;
                double allocatedHeight = 0;
                var rects = new PdfVisualRectangle[3] { new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle() };
                this.ResetFormatElements();
                // The near-unlimited height lets the fit-to-space branch size by width alone. For
                // example, width 500 with no margins and a 200x100 image gives a 500x250 frame.
                this.Allocate(0, 0, width, 999999999.0, rects, ref allocatedHeight);
                m_columnIndex = 0;
                // Uses the outer rectangle, so the height includes both inner and outer margins.
                contentHeight = rects[2].Height;
            }
            return contentHeight;
        }

        internal override PdfGraphicAlign GetHorizontalAlign()
        {
            return m_horizontalAlign;
        }

        internal override PdfFlowContent[] BreakDown(double availableWidth, double availableHeight)
        {
            PdfFlowContent[] remainder = new PdfFlowContent[2];
            double allocatedHeight = 0;
            var rects = new PdfVisualRectangle[3] { new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle() };
            this.ResetFormatElements();
            // The counter has just been reset, so this call is always the first attempt, and an
            // image that is too wide or too tall returns -1.
            int a = this.Allocate(0, 0, availableWidth, availableHeight, rects, ref allocatedHeight);
            m_columnIndex = 0;
            // A fit keeps the whole image in remainder[0]. Otherwise it moves unchanged into
            // remainder[1] for the next area, since an image is never split.
            if (a == 1)
            {
                remainder[0] = this;
                remainder[1] = null;
            }
            else
            {
                remainder[0] = null;
                remainder[1] = this;
            }
            return remainder;
        }

        internal override void ResetFormatElements()
        {
            m_columnIndex = 0;
        }

        internal override int Allocate(double xOffset, double yOffset, double availableWidth, double availableHeight, PdfVisualRectangle[] rects, ref double allocatedHeight)
        {
            PdfPoint imageOffset = new PdfPoint();
            PdfSize imageFrame = new PdfSize();

            PdfPoint frameOffset = new PdfPoint();
            PdfSize contentFrame = new PdfSize();

            allocatedHeight = 0;

            // Each call without ResetFormatElements raises the counter. From the second call on,
            // an image that does not fit is still reported as placed instead of being deferred
            // again.
            m_columnIndex++;

            // Aspect ratio as width over height; an 800x400 image gives 2.
            double imageScale = m_image.Width * 1.0 / m_image.Height;


            // Fit mode: the frame fills the space left after all margins and keeps the aspect
            // ratio. With 400x300 free, an 800x400 image gives a 400x200 frame, while a 100x200
            // image (h = 800 > 300) becomes 150x300.
            if (m_imageWidth == 0 && m_imageHeight == 0)
            {
                double width = availableWidth - InnerMargins.Left - InnerMargins.Right - OuterMargins.Left - OuterMargins.Right;
                double height = availableHeight - InnerMargins.Top - InnerMargins.Bottom - OuterMargins.Top - OuterMargins.Bottom;
                imageFrame.Width = width;
                imageFrame.Height = height;

                double h = (double)width / imageScale;

                if (h > height)
                {
                    imageFrame.Width = height * imageScale;
                }
                else
                {
                    imageFrame.Height = h;
                }
            }
            else
            {
                if (m_sizeIsRelative)
                {
                    // Percent mode: 50 with 500 points available gives a 250-point width.
                    imageFrame.Width = availableWidth * m_imageWidth / 100.0;
                    imageFrame.Height = availableHeight * m_imageHeight / 100.0;
                }
                else
                {
                    imageFrame.Width = m_imageWidth;
                    imageFrame.Height = m_imageHeight;
                }

                // Only one dimension was given, so the other follows from the aspect ratio: width
                // 300 with ratio 2 gives height 150.
                if (m_imageHeight == 0)
                {
                    imageFrame.Height = imageFrame.Width / imageScale;
                }
                else if (m_imageWidth == 0)
                {
                    imageFrame.Width = imageFrame.Height * imageScale;
                }
            }

            m_visibleParent = 1;

            // The width test counts every horizontal margin. The height test, reached only when
            // the width fits, counts only the top margins.
            if (imageFrame.Width + InnerMargins.Left + InnerMargins.Right + OuterMargins.Left + OuterMargins.Right > availableWidth)
            {
                if (m_columnIndex == 1)
                {
                    m_visibleParent = -1;
                }
            }
            else if (imageFrame.Height + InnerMargins.Top + OuterMargins.Top > availableHeight)
            {
                if (m_columnIndex == 1)
                {
                    m_visibleParent = -1;
                }
            }

            // The image plus inner margins, which is the box Draw fills with Background.
            contentFrame.Width = imageFrame.Width + InnerMargins.Left + InnerMargins.Right;
            contentFrame.Height = imageFrame.Height + InnerMargins.Top + InnerMargins.Bottom;

            switch (m_horizontalAlign)
            {
                case PdfGraphicAlign.Near:
                    imageOffset.X = OuterMargins.Left + InnerMargins.Left;
                    break;
                case PdfGraphicAlign.Center:
                    // Centers the bare frame within the full available width, then clamps it so it
                    // never starts inside the left margins.
                    imageOffset.X = (availableWidth - imageFrame.Width) / 2.0;
                    if (imageOffset.X < InnerMargins.Left + OuterMargins.Left) imageOffset.X = InnerMargins.Left + OuterMargins.Left;
                    break;
                case PdfGraphicAlign.Far:
                    imageOffset.X = availableWidth - imageFrame.Width - InnerMargins.Right - OuterMargins.Right;
                    break;
            }

            switch (m_verticalAlign)
            {
                case PdfGraphicAlign.Near:
                    imageOffset.Y = OuterMargins.Top + InnerMargins.Top;
                    // Near uses only the image's own height with margins. Center and Far claim the
                    // whole available height, so nothing else shares the area below.
                    allocatedHeight = imageFrame.Height + InnerMargins.Top + InnerMargins.Bottom + OuterMargins.Top + OuterMargins.Bottom;
                    break;
                case PdfGraphicAlign.Center:
                    imageOffset.Y = (availableHeight - imageFrame.Height) / 2.0;
                    if (imageOffset.Y < InnerMargins.Top + OuterMargins.Top) imageOffset.Y = InnerMargins.Top + OuterMargins.Top;
                    allocatedHeight = availableHeight;
                    break;
                case PdfGraphicAlign.Far:
                    imageOffset.Y = availableHeight - imageFrame.Height - InnerMargins.Bottom - OuterMargins.Bottom;
                    allocatedHeight = availableHeight;
                    break;
            }

            frameOffset.X = imageOffset.X - InnerMargins.Left;
            frameOffset.Y = imageOffset.Y - InnerMargins.Top;

            // All three rectangles are shifted by the caller's offsets, so Draw can use them as
            // page coordinates.
            rects[0].Left = xOffset + imageOffset.X;
            rects[0].Top = yOffset + imageOffset.Y;
            rects[0].Width = imageFrame.Width;
            rects[0].Height = imageFrame.Height;

            rects[1].Left = xOffset + frameOffset.X;
            rects[1].Top = yOffset + frameOffset.Y;
            rects[1].Width = contentFrame.Width;
            rects[1].Height = contentFrame.Height;

            // The outer rectangle, including outer margins, which GetContentHeight reports as the
            // content height.
            rects[2].Left = xOffset + frameOffset.X - OuterMargins.Left;
            rects[2].Top = yOffset + frameOffset.Y - OuterMargins.Top;
            rects[2].Width = contentFrame.Width + OuterMargins.Left + OuterMargins.Right;
            rects[2].Height = contentFrame.Height + OuterMargins.Top + OuterMargins.Bottom;

            return m_visibleParent;
        }

        internal override void Draw(PdfGraphics graphics, double xOffset, double yOffset, double availableWidth, double availableHeight, PdfVisualRectangle[] rects)
        {
            var page = graphics.TargetPage as PdfPage;

            // The named destination is placed at the image's top edge, not the outer frame's.
            AddNamedDestination(page, rects[0].Top);

            OnBeforeContentDraw(page, rects);

            // The background is marked as an artifact, so it stays out of the tagged structure.
            if (Background != null)
            {
                graphics.BeginArtifactMarkedContent();
                graphics.DrawRectangle(Background, rects[1].Left, rects[1].Top, rects[1].Width, rects[1].Height);
                graphics.EndMarkedContent();
            }

            if (structureElement != null)
            {
                // Begin and end are both governed by the same flag, so the marked-content sequence
                // around DrawImage stays balanced.
                if (structureElement.GenerateMarkedContentSequence)
                {
                    graphics.BeginStructureElement(structureElement);
                }

                // When the element's Children is an object reference, the image is mapped to this
                // element in the document's structure tree and the reference is bound to the
                // current page.
                var mcr = structureElement.Children as PdfObjectReference;
                if (mcr != null)
                {
                    (graphics.TargetPage as PdfPage).Document.StructureTree.MapObjectReference(m_image, structureElement);
                    mcr.Page = graphics.TargetPage as PdfPage;
                }
            }

            var n = graphics.DrawImage(m_image, rects[0].Left, rects[0].Top, rects[0].Width, rects[0].Height);

            if (structureElement != null)
            {
                if (structureElement.GenerateMarkedContentSequence)
                {
                    graphics.EndStructureElement();
                }
            }

            OnAfterContentDraw(page, rects);
        }

        internal override void SetStructureElement(PdfStructureElement parentStructureElement)
        {
            // This content's own element comes first, then the image's element, then a new Figure.
            if (structureElement == null)
            {
                structureElement = m_image.StructureElement;
            }
            if (structureElement == null)
            {
                structureElement = new PdfStructureElement(PdfStructureElementType.Figure);
            }
            // When this content's element differs from the image's element, the image's element is
            // nested beneath it instead of being dropped.
            if (!object.ReferenceEquals(structureElement, m_image.StructureElement))
            {
                if (m_image.StructureElement != null)
                {
                    structureElement.AppendChild(m_image.StructureElement);
                }
            }
            parentStructureElement.AppendChild(structureElement);
        }
    }
}
