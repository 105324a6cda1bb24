/*
 * Places one PDF annotation as a block inside flowing document content. ResolveTemplate does the
 * layout. It sizes the annotation from its own rectangle, from a fixed size or from a percentage
 * of the area, and derives a missing dimension from the aspect ratio. It then tests whether the
 * annotation fits, aligns it and fills three nested rectangles: the annotation, that box plus
 * inner margins, and that box plus outer margins. GetContentHeight and RebuildAction reset the
 * step counter, run one pass and read the result. QuoteMenuItem attaches the annotation to the
 * page at the first rectangle and links it to the structure element that BuildStore creates.
 */
using System;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.FlowDocument
{
    public class PdfFlowAnnotationContent : PdfFlowContent
    {
        private PdfAnnotation _annotation;

        /// <summary>
        /// Outcome of the last ResolveTemplate call: 0 before any layout, 1 when the annotation is
        /// placed, and -1 when it did not fit on the first step after a reset.
        /// </summary>
        private int _contentState;
        /// <summary>
        /// Counts ResolveTemplate calls since IncreaseAssistant last set it to 0. Only step 1 can
        /// report a misfit, so later steps place an oversized annotation anyway.
        /// </summary>
        private int _renderingStep;

        private bool _isSizeRelativeToAvailableSpace;
        /// <summary>
        /// Requested size. When both values are 0, the annotation's own VisualRectangle size is
        /// used. Otherwise the values are points, or percent of the available area when
        /// _isSizeRelativeToAvailableSpace is set. A 0 in only one dimension is derived from the
        /// aspect ratio.
        /// </summary>
        private double _widthInInitialRendering;
        private double _heightInInitialRendering;

        private PdfGraphicAlign _horizontalAlign;
        private PdfGraphicAlign _verticalAlign;

        /// <summary>
        /// With zero width and height, layout uses the annotation's current rectangle size.
        /// </summary>
        public PdfFlowAnnotationContent(PdfAnnotation annotation) : this(annotation, 0, 0)
        {
        }

        public PdfFlowAnnotationContent(PdfAnnotation annotation, double width, double height)
        {
            if (annotation == null)
            {
                throw new ArgumentNullException("annotation");
            }
            _annotation = annotation;

            _widthInInitialRendering = width;
            _heightInInitialRendering = height;

            _contentState = 0;
            _isSizeRelativeToAvailableSpace = false;

            _horizontalAlign = PdfGraphicAlign.Near;
            _verticalAlign = PdfGraphicAlign.Near;
        }

        public bool SizeIsRelativeToAvailableSpace
        {
            get
            {
                return _isSizeRelativeToAvailableSpace;
            }
            set
            {
                _isSizeRelativeToAvailableSpace = value;
            }
        }

        public double AnnotationWidth
        {
            get
            {
                return _widthInInitialRendering;
            }
            set
            {
                // Zero is still accepted because it means this dimension is derived from the other
                // one.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("AnnotationWidth");
                }
                _widthInInitialRendering = value;
            }
        }

        public double AnnotationHeight
        {
            get
            {
                return _heightInInitialRendering;
            }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("AnnotationHeight");
                }
                _heightInInitialRendering = value;
            }
        }

        public PdfGraphicAlign HorizontalAlign
        {
            get
            {
                return _horizontalAlign;
            }
            set
            {
                _horizontalAlign = value;
            }
        }

        public PdfGraphicAlign VerticalAlign
        {
            get
            {
                return _verticalAlign;
            }
            set
            {
                _verticalAlign = value;
            }
        }

        public override double GetContentHeight(double width)
        {
            // The height is cached per width in the inherited widthForContentHeight and
            // contentHeight fields, so layout reruns only when the width changes.
            if (widthForContentHeight != width)
            {
                widthForContentHeight = width;

                double availableWidth = 0;
                PdfVisualRectangle[] regions = new PdfVisualRectangle[3] { new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle() };

                IncreaseAssistant();
                // The huge height keeps the vertical test from failing, so only a width that is
                // too narrow gives -1. For a 100 by 50 annotation with inner margins of 2 and
                // outer margins of 3 on every side, regions[2].Height is 50+2+2+3+3 = 60. On a
                // misfit it is only outer top plus outer bottom, 6.
                int resultOptions = this.ResolveTemplate(0, 0, width, 999999999, regions, ref availableWidth);

                // Cleared after the measuring pass so that pass is not counted as a step by later
                // ResolveTemplate calls.
                _renderingStep = 0;
                contentHeight = regions[2].Height;
            }

            return contentHeight;
        }

        internal override PdfFlowContent[] RebuildAction(double availableWidth, double availableHeight)
        {
            PdfFlowContent[] splits = new PdfFlowContent[2];

            double newAvailableWidth = 0;
            PdfVisualRectangle[] regions = new PdfVisualRectangle[3] { new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle() };

            // The reset makes the next call step 1, the only step at which a misfit is reported.
            IncreaseAssistant();
            int resultOptions = this.ResolveTemplate(0, 0, availableWidth, availableHeight, regions, ref newAvailableWidth);
            _renderingStep = 0;

            // The item is never split. State 1 keeps it whole in this area (first slot), and any
            // other state passes it whole to the next area (second slot).
            if (resultOptions == 1)
            {
                splits[0] = this;
                splits[1] = null;
            }
            else
            {
                splits[0] = null;
                splits[1] = this;
            }
            return splits;
        }

        internal override void IncreaseAssistant()
        {
            _renderingStep = 0;
        }

        internal override int ResolveTemplate(double availableLeft, double availableTop, double availableWidth, double availableHeight, PdfVisualRectangle[] regionRectangles, ref double remainingWidth)
        {
            PdfPoint realPoint = new PdfPoint();
            PdfSize realSize = new PdfSize();

            PdfPoint insideMarginsPoint = new PdfPoint();
            PdfSize insideOutSideMarginsSize = new PdfSize();

            remainingWidth = 0;

            _renderingStep = _renderingStep + 1;
            double widthInitial = _annotation.VisualRectangle.Width;
            double heightInitial = _annotation.VisualRectangle.Height;
            // Aspect ratio of the annotation's current rectangle, used when only one dimension is
            // set; a 200 by 100 annotation gives 2.
            double ar = widthInitial * 1d / heightInitial;

            if ((_widthInInitialRendering == 0 && _heightInInitialRendering == 0))
            {
                realSize.Width = widthInitial;
                realSize.Height = heightInitial;
            }
            else
            {
                if (this._isSizeRelativeToAvailableSpace)
                {
                    // Percentages of the area: with availableWidth 400 and a width of 50 the
                    // result is 200, and if the height is 0 it becomes 200 / 2 = 100 below.
                    realSize.Width = ((availableWidth * _widthInInitialRendering) / 100);
                    realSize.Height = ((availableHeight * _heightInInitialRendering) / 100);
                }
                else
                {
                    realSize.Width = _widthInInitialRendering;
                    realSize.Height = _heightInInitialRendering;
                }

                // Only one dimension is ever derived. When both are nonzero they are used as
                // given, even if that changes the aspect ratio.
                if (_heightInInitialRendering == 0)
                {
                    realSize.Height = realSize.Width / ar;
                }
                else if (_widthInInitialRendering == 0)
                {
                    realSize.Width = realSize.Height * ar;
                }
            }

            _contentState = 1;

            // The width test counts inner and outer margins on both sides, but the height test
            // below counts only the top margins, so the bottom margins can extend past
            // availableHeight.
            if ((realSize.Width + InnerMargins.Left + InnerMargins.Right + OuterMargins.Left + OuterMargins.Right) > availableWidth)
            {
                if (_renderingStep == 1)
                {
                    _contentState = -1;
                }
            }
            else if ((realSize.Height + InnerMargins.Top + OuterMargins.Top) > availableHeight)
            {
                if (_renderingStep == 1)
                {
                    _contentState = -1;
                }
            }

            // On a misfit no position is computed, so the points stay at zero and the inner-margin
            // box keeps zero size.
            if (_contentState == 1)
            {
                insideOutSideMarginsSize.Width = realSize.Width + InnerMargins.Left + InnerMargins.Right;
                insideOutSideMarginsSize.Height = realSize.Height + InnerMargins.Top + InnerMargins.Bottom;

                switch (_horizontalAlign)
                {
                    case PdfGraphicAlign.Near:
                        realPoint.X = OuterMargins.Left + InnerMargins.Left;
                        break;
                    case PdfGraphicAlign.Center:
                        // Centers across the whole available width, but never closer to the left
                        // edge than the left margins.
                        realPoint.X = (availableWidth - realSize.Width) / 2;

                        if (realPoint.X < (InnerMargins.Left + OuterMargins.Left))
                        {
                            realPoint.X = InnerMargins.Left + OuterMargins.Left;
                        }
                        break;
                    case PdfGraphicAlign.Far:
                        {
                            realPoint.X = availableWidth - realSize.Width - InnerMargins.Right - OuterMargins.Right;
                            break;
                        }
                }

                switch (_verticalAlign)
                {
                    case PdfGraphicAlign.Near:
                        realPoint.Y = OuterMargins.Top + InnerMargins.Top;
                        // The out value holds the vertical space used. For Near it is the full
                        // outer-box height. For Center and Far, which position against the bottom,
                        // it is all of availableHeight.
                        remainingWidth = realSize.Height + InnerMargins.Top + InnerMargins.Bottom + OuterMargins.Top + OuterMargins.Bottom;
                        break;
                    case PdfGraphicAlign.Center:
                        realPoint.Y = (availableHeight - realSize.Height) / 2;

                        if (realPoint.Y < (InnerMargins.Top + OuterMargins.Top))
                        {
                            realPoint.Y = InnerMargins.Top + OuterMargins.Top;
                        }

                        remainingWidth = availableHeight;
                        break;
                    case PdfGraphicAlign.Far:
                        {
                            realPoint.Y = availableHeight - realSize.Height - InnerMargins.Bottom - OuterMargins.Bottom;
                            remainingWidth = availableHeight;
                            break;
                        }
                }

                // Steps back by the inner margins to the corner of the background box.
                insideMarginsPoint.X = realPoint.X - InnerMargins.Left;
                insideMarginsPoint.Y = realPoint.Y - InnerMargins.Top;
            }

            // The nested boxes are offset by availableLeft and availableTop: [0] is the
            // annotation, [1] adds the inner margins (background) and [2] adds the outer margins
            // (measured height). After a misfit, [1] is empty and [2] spans only the outer
            // margins.
            regionRectangles[0].Left = availableLeft + realPoint.X;
            regionRectangles[0].Top = availableTop + realPoint.Y;
            regionRectangles[0].Width = realSize.Width;
            regionRectangles[0].Height = realSize.Height;

            regionRectangles[1].Left = availableLeft + insideMarginsPoint.X;
            regionRectangles[1].Top = availableTop + insideMarginsPoint.Y;
            regionRectangles[1].Width = insideOutSideMarginsSize.Width;
            regionRectangles[1].Height = insideOutSideMarginsSize.Height;

            regionRectangles[2].Left = availableLeft + insideMarginsPoint.X - OuterMargins.Left;
            regionRectangles[2].Top = availableTop + insideMarginsPoint.Y - OuterMargins.Top;
            regionRectangles[2].Width = insideOutSideMarginsSize.Width + OuterMargins.Left + OuterMargins.Right;
            regionRectangles[2].Height = insideOutSideMarginsSize.Height + OuterMargins.Top + OuterMargins.Bottom;

            return _contentState;
        }

        internal override void QuoteMenuItem(PdfGraphics graphics, double availableLeft, double availableTop, double availableWidth, double availableHeight, PdfVisualRectangle[] regionRectangles)
        {
            // The as cast gives null when ExtractResource is not a PdfPage. The annotation is then
            // not attached, but both draw hooks still run with a null page.
            var pdfPage = graphics.ExtractResource as PdfPage;

            this.AddNamedDestination(pdfPage, regionRectangles[0].Top);
            OnBeforeContentDraw(pdfPage, regionRectangles);

            if (Background != null)
            {
                // The background fills the inner-margin box and is marked as an artifact, so it is
                // not part of the logical structure.
                graphics.BeginArtifactMarkedContent();
                graphics.DrawRectangle(Background, regionRectangles[1].Left, regionRectangles[1].Top, regionRectangles[1].Width, regionRectangles[1].Height);
                graphics.EndMarkedContent();
            }

            if (pdfPage != null)
            {
                pdfPage.Annotations.Add(_annotation);
                // Text and file attachment annotations get only their Location set, from the
                // top-left corner of region 0. Any other annotation takes the whole region 0
                // rectangle as its VisualRectangle.
                if (_annotation is PdfTextAnnotation)
                {
                    (_annotation as PdfTextAnnotation).Location = new PdfPoint(regionRectangles[0].Left, regionRectangles[0].Top);
                }
                else if (_annotation is PdfFileAttachmentAnnotation)
                {
                    (_annotation as PdfFileAttachmentAnnotation).Location = new PdfPoint(regionRectangles[0].Left, regionRectangles[0].Top);
                }
                else
                {
                    _annotation.VisualRectangle = regionRectangles[0];
                }

                // Links the element from BuildStore to the annotation's dictionary on this page.
                if (structureElement != null)
                {
                    LogicalStructure.PdfObjectReference objectReference = new LogicalStructure.PdfObjectReference();
                    objectReference.Page = pdfPage;
                    objectReference.Stream = _annotation.CosDictionary as Core.Cos.PdfCosDictionaryContainer;
                    structureElement.AppendChild(objectReference);
                }
            }

            OnAfterContentDraw(pdfPage, regionRectangles);
        }

        internal override void BuildStore(LogicalStructure.PdfStructureElement structureElement)
        {
            // Creates the Annot element once and reuses it on later calls. The parameter has the
            // same name as the field, so the field is reached through this.
            if (this.structureElement == null)
            {
                this.structureElement = new LogicalStructure.PdfStructureElement("Annot");
            }
            structureElement.AppendChild(this.structureElement);
        }
    }
}
