/*
 * Abstract base for one block of flow content. It holds the inner and outer margins, background
 * brush, named destination, tag and structure element used by every kind of block, and declares
 * the virtual layout, split, height and draw steps that subclasses override. A layout pass fills a
 * three-rectangle array of content, inner and outer bounds, which the draw step later receives.
 * The protected helpers turn that array into a named destination and into the before and after
 * draw events. The cached height in contentHeight and widthForContentHeight lets subclasses skip
 * repeated layouts for the same width.
 */
using System;
using MivaFen.Destinations;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;

namespace MivaFen.FlowDocument {
    /// <summary>
    /// Base PDF flow content class.
    /// </summary>
    public abstract class PdfFlowContent {

        /// <summary>
        /// Both margin fields are created in the constructor and their setters reject null, so
        /// layout code can read them without null checks.
        /// </summary>
        private PdfFlowContentMargins _innerMargins;
        private PdfFlowContentMargins _outerMargins;
        /// <summary>
        /// May stay null; the draw code checks for null and then skips the fill.
        /// </summary>
        private PdfBrush      _background;

        /// <summary>
        /// Set once AddNamedDestination has registered the destination and never cleared here, so
        /// each instance adds its destination at most once, even across repeated layouts and draws.
        /// </summary>
        protected bool         destinationAdded;

        /// <summary>
        /// Creates instance of the class.
        /// </summary>
        public PdfFlowContent() {
            this._innerMargins = new PdfFlowContentMargins();
            this._outerMargins = new PdfFlowContentMargins();
            this.destinationAdded = false;
        }

        /// <summary>
        /// Gets or sets inner content margins.
        /// </summary>
        public PdfFlowContentMargins InnerMargins {
            get {
                return this._innerMargins;
            }
            set {
                if (value == null) {
                    throw new ArgumentNullException("value");
                }

                this._innerMargins = value;
            }
        }

        /// <summary>
        /// Gets or sets outer content margins.
        /// </summary>
        public PdfFlowContentMargins OuterMargins {
            get {
                return this._outerMargins;
            }
            set {
                if (value == null) {
                    throw new ArgumentNullException("value");
                }

                this._outerMargins = value;
            }
        }

        /// <summary>
        /// Gets or sets background brush. Brush will be used to fill area inside 
        /// inner margins and including border (if set) bounds.
        /// </summary>
        public PdfBrush Background {
            get {
                return this._background;
            }
            set {
                this._background = value;
            }
        }

        /// <summary>
        /// Gets or sets named destination. Actual destination will be set to the top left corner with 0 zoom. 
        /// For custom destination use destination declaration in URI.
        /// </summary>
        public string DestinationName {
            get {
                return this.destinationName;
            }
            set {
                this.destinationName = value;
            }
        }

        /// <summary>
        /// Gets or set custom tag attached to that content.
        /// </summary>
        public object Tag {
            get {
                return this._tag;
            }
            set {
                this._tag = value;
            }
        }

        /// <summary>
        /// Gets or sets structure element used to draw the content.
        /// </summary>
        public PdfStructureElement StructureElement {
            get {
                return this.structureElement;
            }
            set {
                this.structureElement = value;
            }
        }

        /// <summary>
        /// Backing delegate for BeforeContentDraw; it is null while no handler is attached, which
        /// OnBeforeContentDraw checks before raising.
        /// </summary>
        private EventHandler<PdfFlowContentDrawEventArgs> _beforeContentDraw;

        /// <summary>
        /// Raised just before content is drawn.
        /// </summary>
        public event EventHandler<PdfFlowContentDrawEventArgs> BeforeContentDraw {
            // Lock-free add: combine the new handler with a snapshot, then publish it with
            // CompareExchange only if the field still holds that snapshot. If another thread
            // changed the field in the meantime, the loop retries with the value CompareExchange
            // returned.
            add {
                EventHandler<PdfFlowContentDrawEventArgs> eventDelegate;
                EventHandler<PdfFlowContentDrawEventArgs> currentEventDelegate = this._beforeContentDraw;
                do {
                    eventDelegate = currentEventDelegate;
                    EventHandler<PdfFlowContentDrawEventArgs> newEventDelegate = (EventHandler<PdfFlowContentDrawEventArgs>)System.Delegate.Combine(eventDelegate, value);
                    currentEventDelegate = System.Threading.Interlocked.CompareExchange<EventHandler<PdfFlowContentDrawEventArgs>>(ref this._beforeContentDraw, newEventDelegate, eventDelegate);
                }
                while (currentEventDelegate != eventDelegate);
            }

            // Same retry loop as add, but with Delegate.Remove; removing a handler that is not
            // attached leaves the list unchanged.
            remove {
                EventHandler<PdfFlowContentDrawEventArgs> eventDelegate;
                EventHandler<PdfFlowContentDrawEventArgs> currentEventDelegate = this._beforeContentDraw;
                do {
                    eventDelegate = currentEventDelegate;
                    EventHandler<PdfFlowContentDrawEventArgs> newEventDelegate = (EventHandler<PdfFlowContentDrawEventArgs>)System.Delegate.Remove(eventDelegate, value);
                    currentEventDelegate = System.Threading.Interlocked.CompareExchange<EventHandler<PdfFlowContentDrawEventArgs>>(ref this._beforeContentDraw, newEventDelegate, eventDelegate);
                }
                while (currentEventDelegate != eventDelegate);
            }
        }

        /// <summary>
        /// Backing delegate for AfterContentDraw, null until a handler is added; its add and remove
        /// use the same compare-and-swap loop as BeforeContentDraw.
        /// </summary>
        private EventHandler<PdfFlowContentDrawEventArgs> _afterContentDraw;

        /// <summary>
        /// Raised just after content is drawn.
        /// </summary>
        public event EventHandler<PdfFlowContentDrawEventArgs> AfterContentDraw {
            add {
                EventHandler<PdfFlowContentDrawEventArgs> eventDelegate;
                EventHandler<PdfFlowContentDrawEventArgs> currentEventDelegate = this._afterContentDraw;
                do {
                    eventDelegate = currentEventDelegate;
                    EventHandler<PdfFlowContentDrawEventArgs> newEventDelegate = (EventHandler<PdfFlowContentDrawEventArgs>)System.Delegate.Combine(eventDelegate, value);
                    currentEventDelegate = System.Threading.Interlocked.CompareExchange<EventHandler<PdfFlowContentDrawEventArgs>>(ref this._afterContentDraw, newEventDelegate, eventDelegate);
                }
                while (currentEventDelegate != eventDelegate);
            }

            remove {
                EventHandler<PdfFlowContentDrawEventArgs> eventDelegate;
                EventHandler<PdfFlowContentDrawEventArgs> currentEventDelegate = this._afterContentDraw;
                do {
                    eventDelegate = currentEventDelegate;
                    EventHandler<PdfFlowContentDrawEventArgs> newEventDelegate = (EventHandler<PdfFlowContentDrawEventArgs>)System.Delegate.Remove(eventDelegate, value);
                    currentEventDelegate = System.Threading.Interlocked.CompareExchange<EventHandler<PdfFlowContentDrawEventArgs>>(ref this._afterContentDraw, newEventDelegate, eventDelegate);
                }
                while (currentEventDelegate != eventDelegate);
            }
        }

        /// <summary>
        /// Registers DestinationName with the page's document, pointing at the left edge at the
        /// given top with XYZ mode and zoom 0. Nothing happens when the name is null, empty or only
        /// whitespace, or when this instance has already added one.
        /// </summary>
        protected void AddNamedDestination(PdfPage page, double top) {
            if (!this.destinationAdded && this.destinationName != null) {
                if (this.destinationName.Trim() != "") {
                    // The flag is raised before the destination is built, so even if a later step
                    // throws, no second attempt is made.
                    this.destinationAdded = true;
                    PdfPageDirectDestination dest = new PdfPageDirectDestination();
                    dest.Page = page;
                    dest.ZoomMode = PdfDestinationZoomMode.XYZ;
                    dest.Left = 0;
                    dest.Top = top;
                    dest.Zoom = 0;
                    var namedDestination = new PdfNamedDestination();
                    namedDestination.Name = this.destinationName;
                    namedDestination.Destination = dest;
                    page.Document.NamedDestinations.Add(namedDestination);
                }
            }
        }

        internal virtual PdfGraphicAlign GetContentAlign() {
            return PdfGraphicAlign.Near;
        }

        /// <summary>
        /// Hook for clearing per-layout state before a fresh layout pass; it is empty here because
        /// the base class keeps no such state.
        /// </summary>
        internal virtual void ResetLayout() {
        }

        /// <summary>
        /// contentBounds must hold at least three rectangles: index 0 is the content box, 1 the
        /// inner bounds and 2 the outer bounds. The event args receive new rectangles built from
        /// them, while OnAfterContentDraw passes the array's own elements.
        /// </summary>
        protected void OnBeforeContentDraw(PdfPage page, PdfVisualRectangle[] contentBounds) {
            if (this._beforeContentDraw != null) {
                PdfFlowContentDrawEventArgs e = new MivaFen.FlowDocument.PdfFlowContentDrawEventArgs(page, this);
                e.ContentBounds = new PdfVisualRectangle(contentBounds[0]);
                e.ContentInnerBounds = new PdfVisualRectangle(contentBounds[1]);
                e.ContentOuterBounds = new PdfVisualRectangle(contentBounds[2]);
                this._beforeContentDraw(this, e);
            }
        }

        /// <summary>
        /// Uses the same index order as OnBeforeContentDraw, but here the args take the
        /// contentBounds elements as they are rather than new rectangles.
        /// </summary>
        protected void OnAfterContentDraw(PdfPage page, PdfVisualRectangle[] contentBounds) {
            if (this._afterContentDraw != null) {
                PdfFlowContentDrawEventArgs e = new MivaFen.FlowDocument.PdfFlowContentDrawEventArgs(page, this);
                e.ContentBounds = contentBounds[0];
                e.ContentInnerBounds = contentBounds[1];
                e.ContentOuterBounds = contentBounds[2];
                this._afterContentDraw(this, e);
            }
        }

        /// <summary>
        /// Places the content starting at (currentX, currentY), writes its three bounds into
        /// outputList and sets nextTop to the vertical space used. The base returns 1 and touches
        /// neither. In PdfFlowFormXObjectContent, 1 means the content was placed and -1 that it did
        /// not fit.
        /// </summary>
        internal virtual int LayoutContent(double currentX, double currentY, double containerWidth, double containerBottom, PdfVisualRectangle[] outputList,
                                                  ref double nextTop) {
            return 1;
        }

        /// <summary>
        /// Draws using the bounds produced by LayoutContent; the base draws nothing.
        /// </summary>
        internal virtual void DrawContent(PdfGraphics graphics, double currentX, double currentY, double containerWidth, double containerHeight, PdfVisualRectangle[] contentBounds) {
        }

        /// <summary>
        /// Gets height of the flow content.
        /// </summary>
        /// <param name="width">The available width of the content.</param>
        /// <returns>The height of the flow content.</returns>
        public virtual double GetContentHeight(double width) {
            // Base content has no height; subclasses compute the height and cache it in
            // contentHeight.
            return 0;
        }

        /// <summary>
        /// Gets height of the flow content.
        /// </summary>
        /// <param name="width">The available width of the content.</param>
        /// <param name="recalculate">Indicates wether the height of the flow content will be recalculated.</param>
        /// <returns>The height of the flow content.</returns>
        public double GetContentHeight(double width, bool recalculate) {
            // Zeroing widthForContentHeight invalidates a width-keyed cache such as the one in
            // PdfFlowFormXObjectContent, so for any nonzero width the override lays the content
            // out again.
            if (recalculate) {
                this.widthForContentHeight = 0;
            }

            return this.GetContentHeight(width);
        }

        /// <summary>
        /// The base returns null. PdfFlowFormXObjectContent returns a two-element array holding the
        /// part that fits and the remainder.
        /// </summary>
        internal virtual PdfFlowContent[] SplitContent(double containerWidth, double containerBottom) {
            return null;
        }
        
        /// <summary>
        /// Cached height from the last layout done at widthForContentHeight; GetContentHeight
        /// overrides read and write the two fields together.
        /// </summary>
        protected double contentHeight;
        protected double widthForContentHeight;

        private object _tag;
        /// <summary>
        /// Backing field of DestinationName; read by AddNamedDestination.
        /// </summary>
        protected string destinationName;

        /// <summary>
        /// Backing field of StructureElement; BuildStructureElement overrides may fill it when it
        /// is still null.
        /// </summary>
        protected PdfStructureElement structureElement;

        /// <summary>
        /// Attaches this content's structure element to parentStructureElement; the base attaches
        /// nothing.
        /// </summary>
        internal virtual void BuildStructureElement(PdfStructureElement parentStructureElement) {
        }
    }
}
