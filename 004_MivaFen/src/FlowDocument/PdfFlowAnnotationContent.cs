/*
 * Places one annotation inside flow layout: it sizes the annotation, aligns it in the space on
 * offer, and later attaches it to the page at the spot it computed. The size comes from the
 * annotation's own rectangle, from a fixed size, or from percentages of the available space.
 * InsertBookmark does the layout and fills three rectangles: the annotation itself, that box plus
 * inner margins, and that plus outer margins. GetContentHeight and DeleteLine run it as a trial,
 * while ReplaceTreeNode uses the rectangles it is given to draw the background, add and position
 * the annotation, and link it to the structure element that FormatForm creates.
 */
using System;

using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;


namespace MivaFen.FlowDocument
{
    /// <summary>
    /// Represents the flow document content that holds an annotation.
    /// </summary>
    public class PdfFlowAnnotationContent : PdfFlowContent
    {
        /// <summary>
        /// The annotation being laid out. It is never null after construction, and ReplaceTreeNode
        /// adds it to the page.
        /// </summary>
        private PdfAnnotation m_annotation;

        /// <summary>
        /// Result of the last InsertBookmark: 1 when placed, -1 when the annotation did not fit on
        /// a first attempt.
        /// </summary>
        private int m_state;
        /// <summary>
        /// Counts InsertBookmark calls since the last reset. An oversized annotation is reported as
        /// -1 only when this is 1. DeleteMemory, GetContentHeight and DeleteLine set it back to 0.
        /// </summary>
        private int m_pageCount;

        /// <summary>
        /// When true, m_width and m_height are read as percentages of the maximum width and height
        /// passed to InsertBookmark.
        /// </summary>
        private bool m_relative = false;

        /// <summary>
        /// Requested size. A 0 in one dimension is derived from the other through the annotation's
        /// aspect ratio, and 0 in both means the annotation's own size.
        /// </summary>
        private double m_width;
        private double m_height;

        /// <summary>
        /// Placement inside the available box. Both default to Near.
        /// </summary>
        private PdfGraphicAlign m_hAlign;
        private PdfGraphicAlign m_vAlign;

        /// <summary>
        /// Initializes a new instance of the PdfFlowAnnotationContent class with the specified annotation.
        /// </summary>
        public PdfFlowAnnotationContent(PdfAnnotation annotation) : this(annotation, 0, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfFlowAnnotationContent class with the specified annotation and size.
        /// </summary>
        /// <param name="width">The width of the annotation.</param>
        /// <param name="height">The height of the annotation.</param>
        public PdfFlowAnnotationContent(PdfAnnotation annotation, double width, double height)
        {
            // A null annotation is rejected because every layout step reads its VisualRectangle.
            if (annotation == null)
            {
                throw new ArgumentNullException(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(74136));
            }

            m_annotation = annotation;

            // Unlike the property setters, this constructor does not reject negative sizes.
            m_width = width;
            m_height = height;

            m_pageCount = 0;
            m_relative = false;

            m_hAlign = PdfGraphicAlign.Near;
            m_vAlign = PdfGraphicAlign.Near;
        }

        /// <summary>
        /// With true and AnnotationWidth 50, a 400-wide box gives a 200-wide annotation.
        /// </summary>
        public bool SizeIsRelativeToAvailableSpace
        {
            get
            {
                return m_relative;
            }
            set
            {
                m_relative = value;
            }
        }

        /// <summary>
        /// Gets or sets the width of the annotation.
        /// </summary>
        public double AnnotationWidth
        {
            get
            {
                return m_width;
            }
            set
            {
                // Negative widths are rejected, but 0 is allowed and means the width is derived
                // from the height.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(138380));
                }

                m_width = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of the annotation.
        /// </summary>
        public double AnnotationHeight
        {
            get
            {
                return m_height;
            }
            set
            {
                // Negative heights are rejected, but 0 is allowed and means the height is derived
                // from the width.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(138411));
                }

                m_height = value;
            }
        }

        /// <summary>
        /// Gets or sets the horizontal alignment.
        /// </summary>
        public PdfGraphicAlign HorizontalAlign
        {
            get
            {
                return m_hAlign;
            }
            set
            {
                m_hAlign = value;
            }
        }

        /// <summary>
        /// Gets or sets the vertical alignment.
        /// </summary>
        public PdfGraphicAlign VerticalAlign
        {
            get
            {
                return m_vAlign;
            }
            set
            {
                m_vAlign = value;
            }
        }

        /// <summary>
        /// Lays out against a height of 999999999 so that only the width limits the result, and
        /// returns the outer rectangle's height, margins included. The value is cached per width in
        /// widthForContentHeight and contentHeight, so a repeat call with the same width skips
        /// layout.
        /// </summary>
        public override double GetContentHeight(double width)
        {
            if(widthForContentHeight != width)
            {
                widthForContentHeight = width;

                double nextLeft = 0;

                PdfVisualRectangle[] layoutRectangles = new PdfVisualRectangle[]{new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle()};

                // Resets the attempt count so this trial counts as a first attempt.
                DeleteMemory();

                int state = InsertBookmark(0, 0, width, 999999999, layoutRectangles, ref nextLeft);

                // Reset again so the next real layout also starts as a first attempt.
                m_pageCount = 0;

                contentHeight = layoutRectangles[2].Height;
            }

            return contentHeight;
        }

        /// <summary>
        /// Runs one trial layout and splits on its result. A result of 1 returns [this, null],
        /// meaning the whole annotation fits here. Anything else returns [null, this], which moves
        /// it on whole. The annotation itself is never divided.
        /// </summary>
        internal override PdfFlowContent[] DeleteLine(double maximumWidth, double maximumHeight)
        {
            PdfFlowContent[] parts = new PdfFlowContent[2];

            double nextLeft = 0;

            PdfVisualRectangle[] layoutRectangles = new PdfVisualRectangle[]{new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle()};

            DeleteMemory();

            // Because the count was just reset, an oversized annotation yields -1 here.
            int state = InsertBookmark(0, 0, maximumWidth, maximumHeight, layoutRectangles, ref nextLeft);

            m_pageCount = 0;

            if (state == 1)
            {
                parts[0] = this;
                parts[1] = null;
            }
            else
            {
               parts[0] = null;
               parts[1] = this;
            }

            return parts;
        }

        internal override void DeleteMemory()
        {
            m_pageCount = 0;
        }

        /// <summary>
        /// Fills layoutRectangles[0] with the annotation box, [1] with that box grown by the inner
        /// margins, and [2] with that grown by the outer margins, all offset by (left, top). The
        /// array needs at least three elements. Returns 1 when placed, or -1 when the annotation is
        /// too large on the first call since a reset. nextLeft receives the vertical space used:
        /// the full margined height for Near, or maximumHeight for Center and Far.
        /// </summary>
        internal override int InsertBookmark(double left, double top, double maximumWidth, double maximumHeight, PdfVisualRectangle[] layoutRectangles, ref double nextLeft)
        {
            PdfPoint size2Location = new PdfPoint();
            PdfSize size1 = new PdfSize();

            PdfPoint size2OuterLocation = new PdfPoint();
            PdfSize size2 = new PdfSize();

            nextLeft = 0;

            // On a second or later call, an oversized annotation still yields state 1.
            m_pageCount++;

            double annotationWidth = m_annotation.VisualRectangle.Width;
            double annotationHeight = m_annotation.VisualRectangle.Height;

            // The annotation's own ratio, used to fill in a missing dimension. For example, a
            // 200x100 rectangle gives 2.
            double annotationRatio = annotationWidth / annotationHeight;

            // Both sizes at 0 means the annotation keeps its natural size.
            if (m_width == 0 && m_height == 0)
            {
                size1.Width = annotationWidth;
                size1.Height = annotationHeight;
            }
            else
            {
                if (m_relative)
                {
                    // Percent of the space on offer. For example, m_width 50 with maximumWidth 400
                    // gives 200.
                    size1.Width = (maximumWidth * m_width) / 100;
                    size1.Height = (maximumHeight * m_height) / 100;
                }
                else
                {
                    size1.Width = m_width;
                    size1.Height = m_height;
                }

                // Keeps the aspect ratio. For example, width 150, height 0 and ratio 2 give a
                // height of 75.
                if (m_height == 0)
                {
                    size1.Height = size1.Width / annotationRatio;
                }
                else if (m_width == 0)
                {
                    size1.Width = size1.Height * annotationRatio;
                }
            }

            m_state = 1;

            // Width is tested with all four horizontal margins. The height test, reached only when
            // the width fits, counts only the top inner and top outer margins.
            if (size1.Width + InnerMargins.Left + InnerMargins.Right + OuterMargins.Left + OuterMargins.Right > maximumWidth)
            {
                if (m_pageCount == 1)
                {
                    m_state = -1;
                }
            }
            else if (size1.Height + InnerMargins.Top + OuterMargins.Top > maximumHeight)
            {
                if (m_pageCount == 1)
                {
                    m_state = -1;
                }
            }

            // When the state is -1, sizes and offsets keep their zero defaults, so rectangles [0]
            // and [1] below get zero size at (left, top).
            if (m_state == 1)
            {
                size2.Width = size1.Width + InnerMargins.Left + InnerMargins.Right;
                size2.Height = size1.Height + InnerMargins.Top + InnerMargins.Bottom;

                switch (m_hAlign)
                {
                    case PdfGraphicAlign.Near:
                        // size2Location is the annotation's offset from (left, top), inside both
                        // margins.
                        size2Location.X = OuterMargins.Left + InnerMargins.Left;
                        break;
                    case PdfGraphicAlign.Center:
                        // Centers across the full width. For example, maximumWidth 400 and width
                        // 100 give 150. The result is then clamped so it never sits inside the
                        // left margins.
                        size2Location.X = (maximumWidth - size1.Width) / 2;
                        if (size2Location.X < InnerMargins.Left + OuterMargins.Left)
                        {
                            size2Location.X = InnerMargins.Left + OuterMargins.Left;
                        }
                        break;
                    case PdfGraphicAlign.Far:
                        // Right-aligned. For example, 400 - 100 - inner 5 - outer 10 gives 285.
                        size2Location.X = maximumWidth - size1.Width - InnerMargins.Right - OuterMargins.Right;
                        break;
                }

                switch (m_vAlign)
                {
                    case PdfGraphicAlign.Near:
                        size2Location.Y = OuterMargins.Top + InnerMargins.Top;
                        // Near consumes only the content's own margined height.
                        nextLeft = size1.Height + InnerMargins.Top + InnerMargins.Bottom + OuterMargins.Top + OuterMargins.Bottom;
                        break;
                    case PdfGraphicAlign.Center:
                        // Centers across the full height, then clamps so it never sits inside the
                        // top margins.
                        size2Location.Y = (maximumHeight - size1.Height) / 2;
                        if (size2Location.Y < InnerMargins.Top + OuterMargins.Top)
                        {
                            size2Location.Y = InnerMargins.Top + OuterMargins.Top;
                        }
                        nextLeft = maximumHeight;
                        break;
                    case PdfGraphicAlign.Far:
                        size2Location.Y = maximumHeight - size1.Height - InnerMargins.Bottom - OuterMargins.Bottom;
                        nextLeft = maximumHeight;
                        break;
                }

                // Origin of the inner-margin box, one inner margin up and left of the annotation.
                size2OuterLocation.X = size2Location.X - InnerMargins.Left;
                size2OuterLocation.Y = size2Location.Y - InnerMargins.Top;
            }


            layoutRectangles[0].Left = left + size2Location.X;
            layoutRectangles[0].Top = top + size2Location.Y;
            layoutRectangles[0].Width = size1.Width;
            layoutRectangles[0].Height = size1.Height;

            layoutRectangles[1].Left = left + size2OuterLocation.X;
            layoutRectangles[1].Top = top + size2OuterLocation.Y;
            layoutRectangles[1].Width = size2.Width;
            layoutRectangles[1].Height = size2.Height;

            // The outer box. Its height is what GetContentHeight returns.
            layoutRectangles[2].Left = left + size2OuterLocation.X - OuterMargins.Left;
            layoutRectangles[2].Top = top + size2OuterLocation.Y - OuterMargins.Top;
            layoutRectangles[2].Width = size2.Width + OuterMargins.Left + OuterMargins.Right;
            layoutRectangles[2].Height = size2.Height + OuterMargins.Top + OuterMargins.Bottom;

            return m_state;
        }

        /// <summary>
        /// Uses the rectangles from layout: index 1 for the background and index 0 for the
        /// annotation. If graphics.RebuildToolbar is not a PdfPage, page is null, the annotation is
        /// not added, and the hooks still run with null.
        /// </summary>
        internal override void ReplaceTreeNode(PdfGraphics graphics, double left, double top, double width, double height, PdfVisualRectangle[] layoutRectangles)
        {
            PdfPage page = graphics.RebuildToolbar as PdfPage;

            // The named destination points at the annotation's top edge.
            AddNamedDestination(page, layoutRectangles[0].Top);

            OnBeforeContentDraw(page, layoutRectangles);

            if (Background != null)
            {
                // The background is drawn as artifact marked content, keeping it out of the tagged
                // logical structure.
                graphics.BeginArtifactMarkedContent();

                graphics.DrawRectangle(Background, layoutRectangles[1].Left, layoutRectangles[1].Top, layoutRectangles[1].Width, layoutRectangles[1].Height);

                graphics.EndMarkedContent();
            }

            if(page != null)
            {
                page.Annotations.Add(m_annotation);

                // Text and file attachment annotations only get their location moved to rectangle
                // 0's top-left. Every other type takes the whole rectangle, so its size changes
                // too.
                if (m_annotation is PdfTextAnnotation)
                {
                    (m_annotation as PdfTextAnnotation).Location = new PdfPoint(layoutRectangles[0].Left, layoutRectangles[0].Top);
                }
                else if (m_annotation is PdfFileAttachmentAnnotation)
                {
                    (m_annotation as PdfFileAttachmentAnnotation).Location = new PdfPoint(layoutRectangles[0].Left, layoutRectangles[0].Top);
                }
                else
                {
                    m_annotation.VisualRectangle = layoutRectangles[0];
                }

                // structureElement is set by FormatForm. The object reference ties the
                // annotation's dictionary and page into the tagged structure.
                if (structureElement != null)
                {
                    PdfObjectReference objectReference = new PdfObjectReference();
                    objectReference.Page = page;
                    objectReference.Stream = m_annotation.CosDictionary as MivaFen.Core.Cos.PdfCosDictionaryContainer;

                    structureElement.AppendChild(objectReference);
                }
            }

            OnAfterContentDraw(page, layoutRectangles);
        }

        /// <summary>
        /// Creates the structure element once and reuses it, but appends it to the given parent on
        /// every call.
        /// </summary>
        internal override void FormatForm(PdfStructureElement parent)
        {
            if(structureElement == null)
            {
                structureElement = new PdfStructureElement(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(138444));
            }

            parent.AppendChild(structureElement);
        }
    }
}
