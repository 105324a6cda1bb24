/*
 * Places a single form XObject as one block in a flow layout that is never split, and then draws
 * it. SortCondition works out the form's size from the form's own dimensions, from fixed values,
 * or from percentages of the available area. It then positions the form by the alignment settings
 * and fills three rectangles: the form itself, the form plus inner margins, and the whole box
 * including outer margins. GetContentHeight and JoinQueue reset the attempt counter through
 * SplitCommand before calling SortCondition. OpenNetwork later draws from those rectangles, and
 * ExtractDirectory attaches the structure element that OpenNetwork uses for tagging.
 */
using System;
using MivaFen.FlowDocument;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;

namespace MivaFen.FlowDocument
{
    /// <summary>
    /// Represents a wrapper for form XObject used for building flow documents.
    /// </summary>
    public class PdfFlowFormXObjectContent : PdfFlowContent
    {
        private PdfFormXObject m_formXObject;
        private double m_width;
        private double m_height;
        /// <summary>
        /// When true, m_width and m_height are read as percentages of the available width and
        /// height instead of absolute sizes.
        /// </summary>
        private bool m_sizeIsRelative;
        private PdfGraphicAlign m_horizontalAlign;
        private PdfGraphicAlign m_verticalAlign;
        /// <summary>
        /// Counts SortCondition calls since the last SplitCommand; only the first of those calls
        /// can report that the form does not fit.
        /// </summary>
        private int m_layoutCount;
        /// <summary>
        /// Result of the last SortCondition call: 1 when the form was placed, -1 when it did not
        /// fit on a first attempt.
        /// </summary>
        private int m_layoutResult;

        /// <summary>
        /// Creates new instance of PdfFlowFormXObjectContent with specified form XObject.
        /// If width and height are 0, these values are taken from form XObject. 
        /// Otherwise, the form XObject is scaled to specified width and height.
        /// </summary>
        /// <param name="formXObject">The form XObject to draw.</param>
        public PdfFlowFormXObjectContent(PdfFormXObject formXObject)
            : this(formXObject, 0, 0)
        {
        }
        /// <summary>
        /// Creates new instance of PdfFlowFormXObjectContent with specified form XObject.
        /// If width and height are 0, these values are taken from form XObject. 
        /// Otherwise, the form XObject is scaled to specified width and height.
        /// </summary>
        /// <param name="formXObject">The form XObject to draw.</param>
        /// <param name="width">The width to set for the form XObject.</param>
        /// <param name="height">The height to set for the form XObject.</param>
        public PdfFlowFormXObjectContent(PdfFormXObject formXObject, double width, double height)
        {
            if (formXObject == null)
                throw new ArgumentNullException("formXObject");

            // Zero width and height mean the form's own size is used at layout time; alignment
            // starts at Near on both axes and sizes start as absolute.
            m_formXObject = formXObject;
            m_width = width;
            m_height = height;
            m_layoutCount = 0;
            m_sizeIsRelative = false;
            m_horizontalAlign = PdfGraphicAlign.Near;
            m_verticalAlign = PdfGraphicAlign.Near;
        }
        /// <summary>
        /// If this value is set to true, the size of form is relative to available area.
        /// </summary>
        public bool SizeIsRelativeToAvailableSpace
        {
            get { return m_sizeIsRelative; }
            set { m_sizeIsRelative = value; }
        }
        /// <summary>
        /// The width of form XObject.
        /// </summary>
        public double FormXObjectWidth
        {
            get { return m_width; }
            set
            {
                // Zero is allowed and means this dimension is derived from the other one, or the
                // form's own size is used when both are zero.
                if (value < 0)
                    throw new ArgumentOutOfRangeException("value");

                m_width = value;
            }
        }
        /// <summary>
        /// The height of form XObject.
        /// </summary>
        public double FormXObjectHeight
        {
            get { return m_height; }
            set
            {
                // Same rule as the width: negative values are rejected and zero means derive or
                // use the form's own height.
                if (value < 0)
                    throw new ArgumentOutOfRangeException("value");
                m_height = value;
            }
        }
        /// <summary>
        /// The horizontal alignment of form XObject in flow area.
        /// </summary>
        public PdfGraphicAlign HorizontalAlign
        {
            get { return m_horizontalAlign; }
            set { m_horizontalAlign = value; }
        }
        /// <summary>
        /// The vertical alignment of form XObject in flow area.
        /// </summary>
        public PdfGraphicAlign VerticalAlign
        {
            get { return m_verticalAlign; }
            set { m_verticalAlign = value; }
        }

        public override double GetContentHeight(double width)
        {
            // The result is cached per width, so repeated queries with the same width skip layout;
            // the cache fields are not declared here and come from the base class.
            if (widthForContentHeight != width)
            {
                widthForContentHeight = width;

                double contentWidth = 0;
                PdfVisualRectangle[] rects = new PdfVisualRectangle[] { new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle() };    
                this.SplitCommand();
                // An effectively unlimited height means only the width test can fail; the return
                // value is unused, and contentWidth only receives the used height.
                int remaining = this.SortCondition(0, 0, width, 999999999, rects, ref contentWidth);
                m_layoutCount = 0;
                // Returns the outer box height, for example a 100-high form with inner and outer
                // margins of 5 and 2 on each side gives 100 + 10 + 4 = 114.
                contentHeight = rects[2].Height;
            }
            return contentHeight;
        }
        internal override PdfFlowContent[] JoinQueue(double a_availableWidth, double a_availableHeight)
        {
            PdfFlowContent[] splitted = new PdfFlowContent[2];

            double usedHeight = 0;
            PdfVisualRectangle[] rects = new PdfVisualRectangle[] { new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle() };

            this.SplitCommand();              
            int remaining = this.SortCondition(0, 0, a_availableWidth, a_availableHeight, rects, ref usedHeight);
            m_layoutCount = 0;
            // The form is never divided: it goes whole into the first slot when placed, or whole
            // into the second slot so it moves on to the next area.
            if (remaining == 1)
            {
                splitted[0] = this;
                splitted[1] = null;
            }
            else 
            {
                splitted[0] = null;
                splitted[1] = this; 
            }
            return splitted;
        }

        internal override void SplitCommand()
        {
            m_layoutCount = 0;
        }
        /// <summary>
        /// Returns 1 when the form is placed and -1 when it does not fit on the first call after
        /// SplitCommand; later calls without a reset return 1 even when the form is too large.
        /// </summary>
        internal override int SortCondition(double a_left, double a_top, double a_availableWidth, double a_availableHeight, PdfVisualRectangle[] a_rects, ref double a_usedHeight)
        {
            PdfPoint position = new PdfPoint();
            PdfSize size = new PdfSize();
            PdfSize expectedSize = new PdfSize();
            PdfPoint toPoint = new PdfPoint();
            
            a_usedHeight = 0;
            ++m_layoutCount;
            // Aspect ratio of the form as width over height, used when only one target dimension
            // is given; a 200 by 100 form gives 2.
            double ratio = (m_formXObject.Width * 1) / m_formXObject.Height;
      
            if (m_width == 0 && m_height == 0)
            {
                size.Width = m_formXObject.Width;
                size.Height = m_formXObject.Height;
            }
            else
            {
                if (m_sizeIsRelative)
                {
                    // Percentages of the area passed in, for example 50 with an available width of
                    // 400 gives a width of 200.
                    size.Width = a_availableWidth * m_width / 100;
                    size.Height = a_availableHeight * m_height / 100;
                }
                else
                {
                    size.Width = m_width;
                    size.Height = m_height;
                }
                // A zero target dimension keeps the aspect ratio: width 200 with ratio 2 gives
                // height 100, and height 100 gives width 200.
                if (m_height == 0)
                    size.Height = size.Width / ratio;
                else if (m_width == 0)
                    size.Width = size.Height * ratio;
            }
            m_layoutResult = 1;

            // The width test counts all four horizontal margins, while the height test counts only
            // the top inner and outer margins.
            if ((size.Width + this.InnerMargins.Left + this.InnerMargins.Right + this.OuterMargins.Left + this.OuterMargins.Right) > a_availableWidth)
            {
                if (m_layoutCount == 1)
                    m_layoutResult = -1;
            }
            else if ((size.Height + this.InnerMargins.Top + this.OuterMargins.Top) > a_availableHeight)
            {
                if (m_layoutCount == 1)
                    m_layoutResult = -1;
            }

            // On failure position, toPoint and expectedSize stay zero, so the rectangles below are
            // still filled, the inner box has no size and a_usedHeight stays 0.
            if (m_layoutResult == 1)
            {
                expectedSize.Width = size.Width + this.InnerMargins.Left + this.InnerMargins.Right;
                expectedSize.Height = size.Height + this.InnerMargins.Top + this.InnerMargins.Bottom;
                switch (m_horizontalAlign)
                {
                    case PdfGraphicAlign.Near:
                        position.X = this.OuterMargins.Left + this.InnerMargins.Left;
                        break;
                    case PdfGraphicAlign.Center:
                        // Centering ignores margins unless the result would fall inside the left
                        // margins: with 300 available and a width of 100, X is 100.
                        position.X = (a_availableWidth - size.Width) / 2;
                        if (position.X < (this.InnerMargins.Left + this.OuterMargins.Left))
                            position.X = this.InnerMargins.Left + this.OuterMargins.Left;
                        break;
                    case PdfGraphicAlign.Far:
                        position.X = a_availableWidth - size.Width - this.InnerMargins.Right - this.OuterMargins.Right;
                        break;
                }
                switch (m_verticalAlign)
                {
                    case PdfGraphicAlign.Near:
                        position.Y = this.OuterMargins.Top + this.InnerMargins.Top;
                        // Near uses just the height of the box with all margins, while Center and
                        // Far use up the whole available height.
                        a_usedHeight = size.Height + this.InnerMargins.Top + this.InnerMargins.Bottom + this.OuterMargins.Top + this.OuterMargins.Bottom;
                        break;
                    case PdfGraphicAlign.Center:
                        position.Y = (a_availableHeight - size.Height) / 2;
                        if (position.Y < (this.InnerMargins.Top + this.OuterMargins.Top))
                            position.Y = this.InnerMargins.Top + this.OuterMargins.Top;
                        a_usedHeight = a_availableHeight;
                        break;
                    case PdfGraphicAlign.Far:
                        position.Y = a_availableHeight - size.Height - this.InnerMargins.Bottom - this.OuterMargins.Bottom;
                        a_usedHeight = a_availableHeight;
                        break;
                }
                // toPoint is the top-left corner of the box that includes the inner margins, which
                // the background rectangle starts from.
                toPoint.X = position.X - this.InnerMargins.Left;
                toPoint.Y = position.Y - this.InnerMargins.Top;
            }
  
            // a_rects[0] is the area the form is drawn into, a_rects[1] adds the inner margins and
            // a_rects[2] also the outer ones; all are offset by a_left and a_top.
            a_rects[0].Left = a_left + position.X;
            a_rects[0].Top = a_top + position.Y;
            a_rects[0].Width = size.Width;
            a_rects[0].Height = size.Height;

            a_rects[1].Left = a_left + toPoint.X;
            a_rects[1].Top = a_top + toPoint.Y;
            a_rects[1].Width = expectedSize.Width;
            a_rects[1].Height = expectedSize.Height;

            a_rects[2].Left = a_left + toPoint.X - this.OuterMargins.Left;
            a_rects[2].Top = a_top + toPoint.Y - this.OuterMargins.Top;
            a_rects[2].Width = expectedSize.Width + this.OuterMargins.Left + this.OuterMargins.Right;
            a_rects[2].Height = expectedSize.Height + this.OuterMargins.Top + this.OuterMargins.Bottom;

            return m_layoutResult;
        }
        internal override void OpenNetwork(PdfGraphics a_graphics, double a_left, double a_availableWidth, double a_availableHeight, double a_pageFooterMarginTop, PdfVisualRectangle[] a_rects)
        {
            // The page comes from the graphics object, and the named destination points at the top
            // of the drawn form.
            PdfPage page = a_graphics.SplitBookmark as PdfPage;

            this.AddNamedDestination(page, a_rects[0].Top);
            this.OnBeforeContentDraw(page, a_rects);
            // The background fills the inner-margin box and is wrapped as an artifact so it stays
            // outside the tagged content.
            if (this.Background != null)
            {
                a_graphics.BeginArtifactMarkedContent();
                a_graphics.DrawRectangle(this.Background, a_rects[1].Left, a_rects[1].Top, a_rects[1].Width, a_rects[1].Height);
                a_graphics.EndMarkedContent();
            }
            // When the structure element asks for a marked content sequence, it wraps only the
            // form drawing below.
            if (this.structureElement != null)
            {
                if (this.structureElement.GenerateMarkedContentSequence)
                    a_graphics.BeginStructureElement(this.structureElement);
                // When the element's Children is an object reference, the form XObject is mapped
                // to the element in the document's structure tree and the reference is bound to
                // this page.
                PdfObjectReference reference = this.structureElement.Children as PdfObjectReference;
                if (reference != null)
                {
                    (a_graphics.SplitBookmark as PdfPage).Document.StructureTree.MapObjectReference(m_formXObject, this.structureElement);
                    reference.Page = a_graphics.SplitBookmark as PdfPage;
                }
            }

            a_graphics.DrawFormXObject(m_formXObject, a_rects[0].Left, a_rects[0].Top, a_rects[0].Width, a_rects[0].Height);

            if (this.structureElement != null)
            {
                if (this.structureElement.GenerateMarkedContentSequence)
                    a_graphics.EndStructureElement();
            }
            this.OnAfterContentDraw((a_graphics as PdfPageGraphics).SplitBookmark as PdfPage, a_rects);
        }
        internal override void ExtractDirectory(PdfStructureElement a_parent)
        {
            // Picks the structure element: one already assigned, else the form's own, else a new
            // Figure element.
            if (structureElement == null)
                structureElement = m_formXObject.StructureElement;
            if (structureElement == null) 
                structureElement = new PdfStructureElement("Figure");
            // When a different element is used, the form's own element, if it has one, is nested
            // under it so it stays in the tree.
            if (structureElement != m_formXObject.StructureElement)
            {
                if (m_formXObject.StructureElement != null)
                    structureElement.AppendChild(m_formXObject.StructureElement);
            }
            // The chosen element is appended to the parent on each call.
            a_parent.AppendChild(structureElement);
        }
    }
}
