/*
 * Places a form XObject as an unsplittable block in flowing document content and draws it.
 * ResolveTemplate sizes it from the XObject's own Width and Height, from a fixed size or from
 * percentages of the area, and derives a missing dimension from the aspect ratio. It then tests
 * the fit, applies the alignment and fills three nested rectangles: the drawing box, that box plus
 * inner margins, and that box plus outer margins. GetContentHeight and RebuildAction each wrap one
 * pass between counter resets. QuoteMenuItem paints the background and the XObject, wrapped in
 * marked content for the structure element that BuildStore chooses.
 */
using System;
using MivaFen.Graphics;

namespace MivaFen.FlowDocument
{
    public class PdfFlowFormXObjectContent : PdfFlowContent
    {
        private PdfFormXObject _formXObject;

        /// <summary>
        /// Set by each ResolveTemplate call: 0 before any layout, 1 when placed, -1 when the
        /// XObject did not fit on step 1.
        /// </summary>
        private int _contentState;
        /// <summary>
        /// Number of ResolveTemplate calls since the last reset. A misfit only counts on step 1;
        /// later calls place the XObject even when it overflows.
        /// </summary>
        private int _renderingStep;

        private bool _isSizeRelativeToAvailableSpace;
        /// <summary>
        /// When both are 0, the XObject's own size is used. Otherwise the values are points, or
        /// percent of the available area when _isSizeRelativeToAvailableSpace is set. A single 0 is
        /// filled in from the aspect ratio.
        /// </summary>
        private double _widthInInitialRendering;
        private double _heightInInitialRendering;

        private PdfGraphicAlign _horizontalAlign;
        private PdfGraphicAlign _verticalAlign;

        public PdfFlowFormXObjectContent(PdfFormXObject formXObject) : this(formXObject, 0, 0)
        {
        }

        public PdfFlowFormXObjectContent(PdfFormXObject formXObject, double width, double height)
        {
            if (formXObject == null)
            {
                throw new ArgumentNullException("formXObject");
            }
            _formXObject = formXObject;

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

        public double FormXObjectWidth
        {
            get
            {
                return _widthInInitialRendering;
            }
            set
            {
                // Zero is allowed because it means the dimension is derived from the other one.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("FormXObjectWidth");
                }
                _widthInInitialRendering = value;
            }
        }

        public double FormXObjectHeight
        {
            get
            {
                return _heightInInitialRendering;
            }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("FormXObjectHeight");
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
            // Relayout happens only when the width differs from the last one measured; otherwise
            // the cached contentHeight is returned.
            if (widthForContentHeight != width)
            {
                widthForContentHeight = width;

                double availableWidth = 0;
                PdfVisualRectangle[] regions = new PdfVisualRectangle[3] { new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle() };

                IncreaseAssistant();
                // With a nearly unlimited height, only the width can cause a misfit. regions[2] is
                // the outer-margin box: a 60-high XObject with inner margins of 1 and outer
                // margins of 4 gives 60+1+1+4+4 = 70.
                int resultOptions = this.ResolveTemplate(0, 0, width, 999999999, regions, ref availableWidth);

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

            // The reset makes this pass step 1, so a misfit gives -1.
            IncreaseAssistant();
            int resultOptions = this.ResolveTemplate(0, 0, availableWidth, availableHeight, regions, ref newAvailableWidth);
            _renderingStep = 0;

            // Whole or nothing: a fit puts this item in the first slot for the current area, and
            // otherwise it goes in the second slot for the next area.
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

            // Used when only one dimension is set; a 300 by 150 XObject has a ratio of 2.
            double ar = _formXObject.Width * 1d / _formXObject.Height;

            if ((_widthInInitialRendering == 0 && _heightInInitialRendering == 0))
            {
                realSize.Width = _formXObject.Width;
                realSize.Height = _formXObject.Height;
            }
            else
            {
                if (this._isSizeRelativeToAvailableSpace)
                {
                    // With availableHeight 500 and a height of 20 this gives 100, and a width of 0
                    // then becomes 100 * 2 = 200.
                    realSize.Width = (availableWidth * _widthInInitialRendering) / 100.0;
                    realSize.Height = (availableHeight * _heightInInitialRendering) / 100.0;
                }
                else
                {
                    realSize.Width = _widthInInitialRendering;
                    realSize.Height = _heightInInitialRendering;
                }

                // When both values are nonzero, neither is adjusted and the aspect ratio can
                // change.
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

            // Horizontal space includes inner and outer margins on both sides, while the vertical
            // test only adds the top margins.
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

            // After a misfit, the positions and the inner-margin size stay zero.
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
                        // Centered in the full width, clamped so it never sits left of the
                        // combined left margins.
                        realPoint.X = (availableWidth - realSize.Width) / 2;

                        if (realPoint.X < (InnerMargins.Left + OuterMargins.Left))
                        {
                            realPoint.X = InnerMargins.Left + OuterMargins.Left;
                        }
                        break;
                    case PdfGraphicAlign.Far:
                        {
                            // Right-aligned inside the right margins.
                            realPoint.X = availableWidth - realSize.Width - InnerMargins.Right - OuterMargins.Right;
                            break;
                        }
                }

                switch (_verticalAlign)
                {
                    case PdfGraphicAlign.Near:
                        realPoint.Y = OuterMargins.Top + InnerMargins.Top;
                        // Near reports the outer-box height as used space, while Center and Far
                        // report the whole availableHeight.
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

                insideMarginsPoint.X = realPoint.X - InnerMargins.Left;
                insideMarginsPoint.Y = realPoint.Y - InnerMargins.Top;
            }

            // [0] is where the XObject is drawn, [1] adds the inner margins for the background,
            // and [2] adds the outer margins for measuring; all are offset by availableLeft and
            // availableTop.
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
            // The as cast gives null when ExtractResource is not a PdfPage, but the background and
            // the XObject are drawn without checking for a page.
            var pdfPage = graphics.ExtractResource as PdfPage;

            AddNamedDestination(pdfPage, regionRectangles[0].Top);
            OnBeforeContentDraw(pdfPage, regionRectangles);

            if (Background != null)
            {
                // Marked as an artifact, so the background stays out of the tagged structure.
                graphics.BeginArtifactMarkedContent();
                graphics.DrawRectangle(Background, regionRectangles[1].Left, regionRectangles[1].Top, regionRectangles[1].Width, regionRectangles[1].Height);
                graphics.EndMarkedContent();
            }

            if (structureElement != null)
            {
                // The begin call here and the end call after drawing check the same flag, so the
                // marked-content sequence is always closed.
                if (structureElement.GenerateMarkedContentSequence)
                {
                    graphics.BeginStructureElement(structureElement);
                }

                // Only when the element's Children is itself an object reference is the XObject
                // mapped to the element in the structure tree and the reference bound to this
                // page.
                LogicalStructure.PdfObjectReference objectReference = structureElement.Children as LogicalStructure.PdfObjectReference;
                if (objectReference != null)
                {
                    (graphics.ExtractResource as PdfPage).Document.StructureTree.MapObjectReference(_formXObject, structureElement);
                    objectReference.Page = graphics.ExtractResource as PdfPage;
                }
            }

            // Drawn at region 0's position and with region 0's width and height.
            graphics.DrawFormXObject(_formXObject, regionRectangles[0].Left, regionRectangles[0].Top, regionRectangles[0].Width, regionRectangles[0].Height);

            if (structureElement != null)
            {
                if (structureElement.GenerateMarkedContentSequence)
                {
                    graphics.EndStructureElement();
                }
            }

            OnAfterContentDraw((graphics as PdfPageGraphics).ExtractResource as PdfPage, regionRectangles);
        }

        internal override void BuildStore(LogicalStructure.PdfStructureElement structureElement)
        {
            // Uses the XObject's own structure element if it has one. A new Figure element is
            // created only when neither this content nor the XObject supplies one.
            if (this.structureElement == null)
            {
                this.structureElement = _formXObject.StructureElement;
            }

            if (this.structureElement == null)
            {
                this.structureElement = new LogicalStructure.PdfStructureElement("Figure");
            }

            // When the element was set on this content beforehand and the XObject also has one,
            // the XObject's element is nested under it. When they are the same, nothing is nested.
            if ((object)this.structureElement != (object)_formXObject.StructureElement)
            {
                if (_formXObject.StructureElement != null)
                {
                    this.structureElement.AppendChild(_formXObject.StructureElement);
                }
            }

            // The chosen element is appended under the parent passed in; the parameter has the
            // same name as the field.
            structureElement.AppendChild(this.structureElement);
        }
    }

}
