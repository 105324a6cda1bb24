/*
 * Places a form XObject as one block in the flow. LayoutContent sizes the form from explicit,
 * relative or native dimensions, checks it against the available box, aligns it, and fills the
 * content, inner and outer bounds. DrawContent then paints the background, the structure markers
 * and the form at those bounds. A pass counter shared by LayoutContent, SplitContent,
 * GetContentHeight and ResetLayoutState decides whether an oversized form is rejected on the first
 * pass or placed at full size on later passes. GetContentHeight caches the outer height per width.
 * BuildStructureElement attaches a Figure, or the form's own element, to the structure tree.
 */
using System;
using MivaFen.Graphics;

namespace MivaFen.FlowDocument
{
    public class PdfFlowFormXObjectContent : PdfFlowContent
    {
        private PdfFormXObject _formXObject;
        /// <summary>
        /// _layoutResult holds the outcome of the last LayoutContent call. _layoutPassCount counts
        /// LayoutContent calls since the last reset, and equals 1 during a first attempt.
        /// </summary>
        private int _layoutResult;
        private int _layoutPassCount;
        /// <summary>
        /// When true, _width and _height are percentages of the available width and height rather
        /// than absolute sizes.
        /// </summary>
        private bool _sizeIsRelativeToAvailableSpace;
        /// <summary>
        /// When both are zero the form keeps its own size. When only one is zero, it is derived
        /// from the other using the form's aspect ratio.
        /// </summary>
        private double _width;
        private double _height;
        private PdfGraphicAlign _horizontalAlign;
        private PdfGraphicAlign _verticalAlign;

        public PdfFlowFormXObjectContent(PdfFormXObject formXObject) : this(formXObject, 0, 0) { }

        public PdfFlowFormXObjectContent(PdfFormXObject formXObject, double width, double height)
        {
            if (formXObject == null)
                throw new ArgumentNullException("formXObject");

            _formXObject = formXObject;
            _width = width;
            _height = height;
            _layoutPassCount = 0;
            _sizeIsRelativeToAvailableSpace = false;
            _horizontalAlign = PdfGraphicAlign.Near;
            _verticalAlign = PdfGraphicAlign.Near;
        }

        public bool SizeIsRelativeToAvailableSpace
        {
            get
            {
                return _sizeIsRelativeToAvailableSpace;
            }
            set
            {
                _sizeIsRelativeToAvailableSpace = value;
            }
        }

        public double FormXObjectWidth
        {
            get
            {
                return _width;
            }
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException("FormXObjectWidth");

                _width = value;
            }
        }

        public double FormXObjectHeight
        {
            get
            {
                return _height;
            }
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException("FormXObjectHeight");

                _height = value;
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

        /// <summary>
        /// Measures by a full layout at the given width, with infinity as the height, and returns
        /// the outer box height including all margins. The result is reused while width equals
        /// widthForContentHeight. On a fresh object, a request for width 0 matches the initial 0
        /// and returns 0 without any layout.
        /// </summary>
        public override double GetContentHeight(double width)
        {
            if (widthForContentHeight != width)
            {
                widthForContentHeight = width;
                double overflow = 0;
                PdfVisualRectangle[] bounds = new PdfVisualRectangle[] { new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle() };
                // Counting the layout run as a later attempt keeps an oversized graphic at its
                // full size, so the outer box holds the block's full need.
                int savedLayoutPassCount = _layoutPassCount;
                _layoutPassCount = 1;
                int state = LayoutContent(0, 0, width, infinity, bounds, ref overflow);
                // Restores the counter, so measuring does not change how the next real layout
                // treats an oversized form.
                _layoutPassCount = savedLayoutPassCount;
                // bounds[2] is the outer box. A 200 by 100 form with 5-unit inner margins and no
                // outer margins, aligned Near, gives 100 + 5 + 5 = 110.
                contentHeight = bounds[2].Height;
            }
            return contentHeight;
        }

        /// <summary>
        /// Lays the block out once, as a first attempt, in a syncObjectToken by optionsList box at
        /// the origin. A result of 1 puts this block in the first slot; -1 puts it in the second,
        /// so an oversized form moves on whole. The block is never cut: one slot is this block and
        /// the other is null. The counter is then cleared, so the next SplitContent also counts as
        /// a first attempt.
        /// </summary>
        internal override PdfFlowContent[] SplitContent(double syncObjectToken, double optionsList)
        {
            PdfFlowContent[] result = new PdfFlowContent[2];
            double overflow = 0;
            PdfVisualRectangle[] bounds = new PdfVisualRectangle[] { new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle() };
            ResetLayoutState();
            int state = LayoutContent(0, 0, syncObjectToken, optionsList, bounds, ref overflow);
            _layoutPassCount = 0;
            if (state == 1)
            {
                result[0] = this;
                result[1] = null;
            }
            else
            {
                result[0] = null;
                result[1] = this;
            }
            return result;
        }

        internal override void ResetLayoutState()
        {
            _layoutPassCount = 0;
        }

        /// <summary>
        /// syncObjectToken and optionsList are the origin, and lockToken and timerSet the available
        /// width and height. wrapperToken[0..2] receive the content, inner and outer boxes, and
        /// windowToken receives the height taken.
        /// </summary>
        internal override int LayoutContent(double syncObjectToken, double optionsList, double lockToken, double timerSet, PdfVisualRectangle[] wrapperToken, ref double windowToken)
        {
            PdfPoint contentOffset = new PdfPoint();
            PdfSize contentSize = new PdfSize();
            PdfPoint contentInnerOffset = new PdfPoint();
            PdfSize contentInnerSize = new PdfSize();
            // windowToken stays 0 when the form is rejected.
            windowToken = 0.0;
            _layoutPassCount++;
            // Form width over height. It is used only when exactly one of _width and _height is
            // zero.
            double ratio = _formXObject.Width * 1.0 / _formXObject.Height;
            if (_width == 0.0 && _height == 0.0)
            {
                contentSize.Width = _formXObject.Width;
                contentSize.Height = _formXObject.Height;
            }
            else
            {
                // Percentages of the available box. For example, lockToken 400 and _width 50 give
                // a width of 200.
                if (_sizeIsRelativeToAvailableSpace)
                {
                    contentSize.Width = lockToken * _width / 100;
                    contentSize.Height = timerSet * _height / 100;
                }
                else
                {
                    contentSize.Width = _width;
                    contentSize.Height = _height;
                }

                // A 200 by 100 form has ratio 2. With _width 50 and _height 0 it becomes 50 by 25.
                // In relative mode the height first computes to 0, then this line replaces it.
                if (_height == 0)
                    contentSize.Height = contentSize.Width / ratio;
                else if (_width == 0)
                    contentSize.Width = contentSize.Height * ratio;
            }

            // Starts as 1 (placed). Only a first pass with an oversized form changes it to -1.
            _layoutResult = PdfFlowContent.STATE_OVERFLOW;

            // The width check counts all four horizontal margins. The height check runs only when
            // the width fits, and counts only the top margins, so bottom margins may extend past
            // timerSet. On passes after the first, neither check changes the result, and the form
            // is placed at full size even when it overflows.
            if (contentSize.Width + InnerMargins.Left + InnerMargins.Right + OuterMargins.Left + OuterMargins.Right > lockToken)
            {
                if (_layoutPassCount == 1)
                    _layoutResult = STATE_FULLSIZE;
            }
            else if (contentSize.Height + InnerMargins.Top + OuterMargins.Top > timerSet)
            {
                if (_layoutPassCount == 1)
                    _layoutResult = STATE_FULLSIZE;
            }

            // When the form is rejected, offsets and inner size stay zero. Box 0 then gets the
            // form size at the origin, box 1 has zero size, and box 2 covers only the outer
            // margins.
            if (_layoutResult == PdfFlowContent.STATE_OVERFLOW)
            {
                contentInnerSize.Width = contentSize.Width + InnerMargins.Left + InnerMargins.Right;
                contentInnerSize.Height = contentSize.Height + InnerMargins.Top + InnerMargins.Bottom;

                switch (_horizontalAlign)
                {
                    case PdfGraphicAlign.Near:
                        contentOffset.X = OuterMargins.Left + InnerMargins.Left;
                        break;
                    // Centers in the full width, ignoring margins, then clamps to the left
                    // margins. Width 300, form 200 and left margins 10 + 10 give (300 - 200) / 2 =
                    // 50, which stays.
                    case PdfGraphicAlign.Center:
                        contentOffset.X = (lockToken - contentSize.Width) / 2;
                        if (contentOffset.X < InnerMargins.Left + OuterMargins.Left)
                            contentOffset.X = InnerMargins.Left + OuterMargins.Left;
                        break;
                    case PdfGraphicAlign.Far:
                        // Right-aligns inside the right margins with no clamp, so a form wider
                        // than the box gets a smaller offset, which can be negative.
                        contentOffset.X = lockToken - contentSize.Width - InnerMargins.Right - OuterMargins.Right;
                        break;
                }

                switch (_verticalAlign)
                {
                    case PdfGraphicAlign.Near:
                        contentOffset.Y = OuterMargins.Top + InnerMargins.Top;
                        // Near takes exactly the block height with all vertical margins. Center
                        // and Far below take all of timerSet.
                        windowToken = contentSize.Height + InnerMargins.Top + InnerMargins.Bottom + OuterMargins.Top + OuterMargins.Bottom;
                        break;
                    case PdfGraphicAlign.Center:
                        // Centers in the full height, then clamps below the top margins.
                        contentOffset.Y = (timerSet - contentSize.Height) / 2;
                        if (contentOffset.Y < InnerMargins.Top + OuterMargins.Top)
                            contentOffset.Y = InnerMargins.Top + OuterMargins.Top;
                        windowToken = timerSet;
                        break;
                    case PdfGraphicAlign.Far:
                        contentOffset.Y = timerSet - contentSize.Height - InnerMargins.Bottom - OuterMargins.Bottom;
                        windowToken = timerSet;
                        break;
                }

                // The inner box starts one inner margin before the content. The outer box below
                // starts one outer margin before the inner box.
                contentInnerOffset.X = contentOffset.X - InnerMargins.Left;
                contentInnerOffset.Y = contentOffset.Y - InnerMargins.Top;
            }

            // All three boxes are offset from the origin given by syncObjectToken and optionsList.
            wrapperToken[0].Left = syncObjectToken + contentOffset.X;
            wrapperToken[0].Top = optionsList + contentOffset.Y;
            wrapperToken[0].Width = contentSize.Width;
            wrapperToken[0].Height = contentSize.Height;

            wrapperToken[1].Left = syncObjectToken + contentInnerOffset.X;
            wrapperToken[1].Top = optionsList + contentInnerOffset.Y;
            wrapperToken[1].Width = contentInnerSize.Width;
            wrapperToken[1].Height = contentInnerSize.Height;

            wrapperToken[2].Left = syncObjectToken + contentInnerOffset.X - OuterMargins.Left;
            wrapperToken[2].Top = optionsList + contentInnerOffset.Y - OuterMargins.Top;
            wrapperToken[2].Width = contentInnerSize.Width + OuterMargins.Left + OuterMargins.Right;
            wrapperToken[2].Height = contentInnerSize.Height + OuterMargins.Top + OuterMargins.Bottom;

            return _layoutResult;
        }

        /// <summary>
        /// Draws at the boxes that LayoutContent stored in windowToken: the background fills box 1
        /// and the form fills box 0. syncObjectToken must be a PdfPageGraphics whose Container is
        /// the page, because both events and the structure mapping take the page from it.
        /// </summary>
        internal override void DrawContent(PdfGraphics syncObjectToken, double optionsList, double lockToken, double timerSet, double wrapperToken, PdfVisualRectangle[] windowToken)
        {
            OnBeforeContentDraw((syncObjectToken as PdfPageGraphics).Container as PdfPage, windowToken);

            if (Background != null)
            {
                // Wrapped as artifact marked content, so the PDF logical structure does not treat
                // the background fill as document content.
                syncObjectToken.BeginArtifactMarkedContent();
                syncObjectToken.DrawRectangle(Background, windowToken[1].Left, windowToken[1].Top, windowToken[1].Width, windowToken[1].Height);
                syncObjectToken.EndMarkedContent();
            }

            if (structureElement != null)
            {
                // When the element asks for a marked-content sequence, the form drawing is wrapped
                // in it. The EndStructureElement call after the drawing must match this Begin.
                if (structureElement.GenerateMarkedContentSequence)
                    syncObjectToken.BeginStructureElement(structureElement);

                // If the element's Children is an object reference, the form is mapped to the
                // element in the document's structure tree, and the reference records the page the
                // form appears on.
                var objectReference = structureElement.Children as MivaFen.LogicalStructure.PdfObjectReference;
                if (objectReference != null)
                {
                    (syncObjectToken.Container as PdfPage).Document.StructureTree.MapObjectReference(_formXObject, structureElement);
                    objectReference.Page = syncObjectToken.Container as PdfPage;
                }
            }

            syncObjectToken.DrawFormXObject(_formXObject, windowToken[0].Left, windowToken[0].Top, windowToken[0].Width, windowToken[0].Height);

            if (structureElement != null)
            {
                if (structureElement.GenerateMarkedContentSequence)
                    syncObjectToken.EndStructureElement();
            }

            OnAfterContentDraw((syncObjectToken as PdfPageGraphics).Container as PdfPage, windowToken);
        }

        internal override void BuildStructureElement(MivaFen.LogicalStructure.PdfStructureElement syncObjectToken)
        {
            // Picks this block's element: the one already set, else the form's own, else a new
            // Figure.
            if (structureElement == null)
                structureElement = _formXObject.StructureElement;

            if (structureElement == null)
                structureElement = new MivaFen.LogicalStructure.PdfStructureElement("Figure");

            // If the picked element is not the form's own and the form has one, the form's element
            // becomes its child. A preset element, for example, wraps the form's element.
            if (structureElement != _formXObject.StructureElement)
            {
                if (_formXObject.StructureElement != null)
                    structureElement.AppendChild(_formXObject.StructureElement);
            }

            // The picked element goes under syncObjectToken, the parent.
            syncObjectToken.AppendChild(structureElement);
        }
    }
}
