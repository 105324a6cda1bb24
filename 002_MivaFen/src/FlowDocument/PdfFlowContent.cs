/*
 * Base class for blocks that the flow layout places. It also holds the settings every block shares
 * and exposes two draw events. Subclasses override LayoutContent to fit the block in a box and
 * fill a three-entry bounds array: content box, box with inner margins, box with outer margins.
 * They override DrawContent to paint the block, and GetContentHeight and SplitContent to measure
 * it and break pages. While painting, a subclass calls OnBeforeContentDraw and OnAfterContentDraw
 * with the same bounds array that layout produced. contentHeight and widthForContentHeight form a
 * height cache keyed by width, which GetContentHeight(width, true) invalidates.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;

namespace MivaFen.FlowDocument
{
    public abstract class PdfFlowContent
    {
        /// <summary>
        /// Passed as the available height when a subclass measures its full height, as the form
        /// content's GetContentHeight does.
        /// </summary>
        protected const double infinity = 9.99999999E+8;

        /// <summary>
        /// LayoutContent result. The form content returns -1 only on a first pass whose form does
        /// not fit the box, and SplitContent then moves the block to its second slot.
        /// </summary>
        protected const int STATE_FULLSIZE = -1;

        /// <summary>
        /// LayoutContent result meaning the block was placed. The form content returns 1 when the
        /// form fits, and on any pass after the first even when it does not fit.
        /// </summary>
        protected const int STATE_OVERFLOW = 1;

        /// <summary>
        /// Cached height and the width it was computed for. A subclass skips relayout when asked
        /// again for the same width. Resetting the width to 0 forces the next request with a
        /// non-zero width to recompute.
        /// </summary>
        protected double contentHeight = 0;
        protected double widthForContentHeight = 0;
        /// <summary>
        /// Both margin objects always exist, because the constructor creates zero margins and the
        /// setters reject null. Layout code therefore reads them without null checks.
        /// </summary>
        private PdfFlowContentMargins _innerMargins;
        private PdfFlowContentMargins _outerMargins;
        private PdfBrush _background;
        private string _destinationName;
        private object _tag;

        /// <summary>
        /// Protected so that subclasses can assign it while building the structure tree, as the
        /// form content's BuildStructureElement does.
        /// </summary>
        protected PdfStructureElement structureElement;

        /// <summary>
        /// Backing delegates for the two events, updated without locks by the custom accessors
        /// below.
        /// </summary>
        private EventHandler<PdfFlowContentDrawEventArgs> _beforeContentDraw;
        private EventHandler<PdfFlowContentDrawEventArgs> _afterContentDraw;

        public PdfFlowContent()
        {
            _innerMargins = new PdfFlowContentMargins();
            _outerMargins = new PdfFlowContentMargins();
        }

        public PdfFlowContentMargins InnerMargins
        {
            get
            {
                return _innerMargins;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("InnerMargins");

                _innerMargins = value;
            }
        }

        public PdfFlowContentMargins OuterMargins
        {
            get
            {
                return _outerMargins;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("OuterMargins");

                _outerMargins = value;
            }
        }

        public PdfBrush Background
        {
            get
            {
                return _background;
            }
            set
            {
                _background = value;
            }
        }

        public string DestinationName
        {
            get
            {
                return _destinationName;
            }
            set
            {
                _destinationName = value;
            }
        }

        public object Tag
        {
            get
            {
                return _tag;
            }
            set
            {
                _tag = value;
            }
        }

        public PdfStructureElement StructureElement
        {
            get
            {
                return structureElement;
            }
            set
            {
                structureElement = value;
            }
        }

        public event EventHandler<PdfFlowContentDrawEventArgs> BeforeContentDraw
        {
            // Compare-and-swap loop: combine the handler with the delegate just read, and publish
            // the result only if the field still holds that delegate. If another thread changed
            // the field meanwhile, reread and retry, so no concurrent subscription is lost.
            add
            {
                EventHandler<PdfFlowContentDrawEventArgs> initialBeforeContentDraw = _beforeContentDraw;
                EventHandler<PdfFlowContentDrawEventArgs> newBeforeContentDraw = (EventHandler<PdfFlowContentDrawEventArgs>)Delegate.Combine(initialBeforeContentDraw, value);
                while (initialBeforeContentDraw != Interlocked.CompareExchange(ref _beforeContentDraw, newBeforeContentDraw, initialBeforeContentDraw))
                {
                    initialBeforeContentDraw = _beforeContentDraw;
                    newBeforeContentDraw = (EventHandler<PdfFlowContentDrawEventArgs>)Delegate.Combine(initialBeforeContentDraw, value);
                }
            }
            // Same retry loop as add, using Delegate.Remove on the value read.
            remove
            {
                EventHandler<PdfFlowContentDrawEventArgs> initialBeforeContentDraw = _beforeContentDraw;
                EventHandler<PdfFlowContentDrawEventArgs> newBeforeContentDraw = (EventHandler<PdfFlowContentDrawEventArgs>)Delegate.Remove(initialBeforeContentDraw, value);
                while (initialBeforeContentDraw != Interlocked.CompareExchange(ref _beforeContentDraw, newBeforeContentDraw, initialBeforeContentDraw))
                {
                    initialBeforeContentDraw = _beforeContentDraw;
                    newBeforeContentDraw = (EventHandler<PdfFlowContentDrawEventArgs>)Delegate.Remove(initialBeforeContentDraw, value);
                }
            }
        }

        /// <summary>
        /// Same compare-and-swap accessors as BeforeContentDraw, acting on _afterContentDraw.
        /// </summary>
        public event EventHandler<PdfFlowContentDrawEventArgs> AfterContentDraw
        {
            add
            {
                EventHandler<PdfFlowContentDrawEventArgs> initialAfterContentDraw = _afterContentDraw;
                EventHandler<PdfFlowContentDrawEventArgs> newAfterContentDraw = (EventHandler<PdfFlowContentDrawEventArgs>)Delegate.Combine(initialAfterContentDraw, value);
                while (initialAfterContentDraw != Interlocked.CompareExchange(ref _afterContentDraw, newAfterContentDraw, initialAfterContentDraw))
                {
                    initialAfterContentDraw = _afterContentDraw;
                    newAfterContentDraw = (EventHandler<PdfFlowContentDrawEventArgs>)Delegate.Combine(initialAfterContentDraw, value);
                }
            }
            remove
            {
                EventHandler<PdfFlowContentDrawEventArgs> initialAfterContentDraw = _afterContentDraw;
                EventHandler<PdfFlowContentDrawEventArgs> newAfterContentDraw = (EventHandler<PdfFlowContentDrawEventArgs>)Delegate.Remove(initialAfterContentDraw, value);
                while (initialAfterContentDraw != Interlocked.CompareExchange(ref _afterContentDraw, newAfterContentDraw, initialAfterContentDraw))
                {
                    initialAfterContentDraw = _afterContentDraw;
                    newAfterContentDraw = (EventHandler<PdfFlowContentDrawEventArgs>)Delegate.Remove(initialAfterContentDraw, value);
                }
            }
        }

        /// <summary>
        /// Subclasses override this to report their alignment; the base reports Near.
        /// </summary>
        internal virtual PdfGraphicAlign GetContentAlign()
        {
            return PdfGraphicAlign.Near;
        }

        /// <summary>
        /// Subclasses that count layout passes clear the count here. The form content resets its
        /// counter, so the next layout counts as a first attempt.
        /// </summary>
        internal virtual void ResetLayoutState() { }

        /// <summary>
        /// contentBounds needs at least three entries, in the order content, inner, outer. The args
        /// object is built only when a handler is attached. Each bound handed to handlers is a new
        /// PdfVisualRectangle constructed from the matching array entry.
        /// </summary>
        protected void OnBeforeContentDraw(PdfPage page, PdfVisualRectangle[] contentBounds)
        {
            if (_beforeContentDraw != null)
            {
                PdfFlowContentDrawEventArgs e = new PdfFlowContentDrawEventArgs(page, this);
                e.ContentBounds = new PdfVisualRectangle(contentBounds[0]);
                e.ContentInnerBounds = new PdfVisualRectangle(contentBounds[1]);
                e.ContentOuterBounds = new PdfVisualRectangle(contentBounds[2]);
                _beforeContentDraw(this, e);
            }
        }

        /// <summary>
        /// Differs from OnBeforeContentDraw in one way: the array entries themselves go on the
        /// args, not new rectangles built from them.
        /// </summary>
        protected void OnAfterContentDraw(PdfPage page, PdfVisualRectangle[] contentBounds)
        {
            if (_afterContentDraw != null)
            {
                PdfFlowContentDrawEventArgs e = new PdfFlowContentDrawEventArgs(page, this);
                e.ContentBounds = contentBounds[0];
                e.ContentInnerBounds = contentBounds[1];
                e.ContentOuterBounds = contentBounds[2];
                _afterContentDraw(this, e);
            }
        }

        /// <summary>
        /// Lays the block out at posX, posY within maxWidth by maxHeight and fills contentBounds.
        /// In the form content, contentOffset receives the height the block takes. The base lays
        /// out nothing and reports 1.
        /// </summary>
        internal virtual int LayoutContent(double posX, double posY, double maxWidth, double maxHeight, PdfVisualRectangle[] contentBounds, ref double contentOffset)
        {
            return STATE_OVERFLOW;
        }

        internal virtual void DrawContent(PdfGraphics graphics, double posX, double posY, double maxWidth, double maxHeight, PdfVisualRectangle[] contentBounds) { }

        /// <summary>
        /// Subclasses must override this, since the base throws. The two-argument overload below
        /// calls it, so that overload throws too when this is not overridden.
        /// </summary>
        public virtual double GetContentHeight(double width)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Clearing the cached width makes an override such as the form content's lay the block out
        /// again. A width of 0 still matches the cleared value, so that call returns the stored
        /// height.
        /// </summary>
        public double GetContentHeight(double width, bool recalculate)
        {
            if (recalculate)
                widthForContentHeight = 0;
            return GetContentHeight(width);
        }

        /// <summary>
        /// Subclasses return two entries: the part for the width-by-height box and the part that
        /// follows. The base throws.
        /// </summary>
        internal virtual PdfFlowContent[] SplitContent(double width, double height)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Subclasses attach their structure element under parent; the base adds nothing.
        /// </summary>
        internal virtual void BuildStructureElement(PdfStructureElement parent) { }
    }
}
