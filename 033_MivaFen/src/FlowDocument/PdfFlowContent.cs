using System;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;

namespace MivaFen.FlowDocument
{
    /// <summary>
    /// Class representing basic PDF flow content - base for every flow content element.
    /// </summary>
    public abstract class PdfFlowContent
    {
        #region Fields

        /// <summary>
        /// Content height.
        /// </summary>
        protected double contentHeight;

        /// <summary>
        /// Width for which the content height was calculated.
        /// </summary>
        protected double widthForContentHeight;

        /// <summary>
        /// Both margin objects are never null: the constructor creates them and the setters reject
        /// null. Background, by contrast, may stay null.
        /// </summary>
        private PdfFlowContentMargins innerMargins;
        private PdfFlowContentMargins outerMargins;
        private PdfBrush background;

        /// <summary>
        /// Boolean indicating that destination was added.
        /// </summary>
        protected bool destinationAdded;

        /// <summary>
        /// Name of destination.
        /// </summary>
        protected string destinationName;

        /// <summary>
        /// Not read anywhere in this class; it is kept only for the caller.
        /// </summary>
        private object tag;

        /// <summary>
        /// Structure item of this flow content element.
        /// </summary>
        protected PdfStructureElement structureElement;

        #endregion

        #region Construction / destruction

        /// <summary>
        /// Creates new instance.
        /// </summary>
        public PdfFlowContent()
        {
            // Created here so that InnerMargins and OuterMargins can be read before any value is
            // assigned.
            this.innerMargins = new PdfFlowContentMargins();
            this.outerMargins = new PdfFlowContentMargins();
            this.destinationAdded = false;
        }

        #endregion

        #region Properties

        #region InnerMargins

        /// <summary>
        /// Gets or sets inner margins.
        /// </summary>
        public PdfFlowContentMargins InnerMargins
        {
            get
            {
                return this.innerMargins;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("InnerMargins");
                }

                this.innerMargins = value;
            }
        }

        #endregion

        #region OuterMargins

        /// <summary>
        /// Gets or sets outer margins.
        /// </summary>
        public PdfFlowContentMargins OuterMargins
        {
            get
            {
                return this.outerMargins;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("OuterMargins");
                }

                this.outerMargins = value;
            }
        }

        #endregion

        #region Background

        /// <summary>
        /// Gets or sets content background brush.
        /// </summary>
        public PdfBrush Background
        {
            get
            {
                return this.background;
            }
            set
            {
                this.background = value;
            }
        }

        #endregion

        #region DestinationName

        /// <summary>
        /// Gets or sets destination name.
        /// </summary>
        public string DestinationName
        {
            get
            {
                return this.destinationName;
            }
            set
            {
                this.destinationName = value;
            }
        }

        #endregion

        #region Tag

        /// <summary>
        /// Gets or sets user defined tag object.
        /// </summary>
        public object Tag
        {
            get
            {
                return this.tag;
            }
            set
            {
                this.tag = value;
            }
        }

        #endregion

        #region StructureElement

        /// <summary>
        /// Gets or sets structure element of corresponding item.
        /// </summary>
        public PdfStructureElement StructureElement
        {
            get
            {
                return this.structureElement;
            }
            set
            {
                this.structureElement = value;
            }
        }

        #endregion

        #region BeforeContentDraw event

        /// <summary>
        /// Occurs before this flow content element is drawn.
        /// </summary>
        public event EventHandler<PdfFlowContentDrawEventArgs> BeforeContentDraw;

        #endregion

        #region AfterContentDraw event

        /// <summary>
        /// Occurs after this flow content element is drawn.
        /// </summary>
        public event EventHandler<PdfFlowContentDrawEventArgs> AfterContentDraw;

        #endregion

        #endregion

        #region Methods

        #region AddNamedDestination method

        /// <summary>
        /// Adds named destination if this option is specified for this flow content element.
        /// </summary>
        /// <param name="page">
        /// Reference to current PDF page.
        /// </param>
        /// <param name="top">
        /// Position at page for destination.
        /// </param>
        protected void AddNamedDestination(PdfPage page, double top)
        {
            // A destination is added at most once per element, even if this is called again for
            // later pages. A null name, or one made only of whitespace, adds nothing.
            if (!this.destinationAdded && this.destinationName != null)
            {
                if (this.destinationName.Trim() != String.Empty)
                {
                    // The flag is set before the destination is built, so no later call adds a
                    // second entry for this element.
                    this.destinationAdded = true;

                    Destinations.PdfPageDirectDestination pdfPageDirectDestination = new Destinations.PdfPageDirectDestination();

                    pdfPageDirectDestination.Page = page;
                    // With XYZ, the PDF standard treats a zoom of 0 as leaving the viewer's
                    // current zoom unchanged. Left 0 puts the view at the page's left edge, and
                    // Top is the given position.
                    pdfPageDirectDestination.ZoomMode = Destinations.PdfDestinationZoomMode.XYZ;
                    pdfPageDirectDestination.Left = 0;
                    pdfPageDirectDestination.Top = top;
                    pdfPageDirectDestination.Zoom = 0;

                    Destinations.PdfNamedDestination pdfNamedDestination = new Destinations.PdfNamedDestination();

                    pdfNamedDestination.Name = this.destinationName;
                    pdfNamedDestination.Destination = pdfPageDirectDestination;

                    // Registered on the document that owns the page, so page.Document must be set.
                    page.Document.NamedDestinations.Add(pdfNamedDestination);
                }
            }
        }

        #endregion

        /// <summary>
        /// Near is the default; derived elements may override it.
        /// </summary>
        internal virtual PdfGraphicAlign GetContentAlign()
        {
            return PdfGraphicAlign.Near;
        }

        internal virtual void ResetLayoutState()
        {
        }

        #region OnBeforeContentDraw method

        /// <summary>
        /// Raises the PdfFlowContent.BeforeContentDraw event with specified page and content bounds.
        /// </summary>
        /// <param name="page">
        /// Current PDF page.
        /// </param>
        /// <param name="contentBounds">
        /// Array holding the content bounds, the inner bounds and the outer bounds.
        /// </param>
        protected void OnBeforeContentDraw(PdfPage page, PdfVisualRectangle[] contentBounds)
        {
            // contentBounds must hold at least three entries: [0] content, [1] inner and [2] outer
            // bounds. Nothing is built when no handler is attached.
            if(this.BeforeContentDraw != null)
            {
                PdfFlowContentDrawEventArgs eventArgs = new PdfFlowContentDrawEventArgs(page, this);
                // Before-draw handlers receive newly constructed rectangles built from the bounds,
                // not the array's own elements.
                eventArgs.ContentBounds = new PdfVisualRectangle(contentBounds[0]);
                eventArgs.ContentInnerBounds = new PdfVisualRectangle(contentBounds[1]);
                eventArgs.ContentOuterBounds = new PdfVisualRectangle(contentBounds[2]);
                this.BeforeContentDraw(this, eventArgs);
            }
        }

        #endregion

        #region OnAfterContentDraw method

        /// <summary>
        /// Raises the PdfFlowContent.AfterContentDraw event with specified page and content bounds.
        /// </summary>
        /// <param name="page">
        /// Current PDF page.
        /// </param>
        /// <param name="contentBounds">
        /// Array holding the content bounds, the inner bounds and the outer bounds.
        /// </param>
        protected void OnAfterContentDraw(PdfPage page, PdfVisualRectangle[] contentBounds)
        {
            if(this.AfterContentDraw != null)
            {
                PdfFlowContentDrawEventArgs eventArgs = new PdfFlowContentDrawEventArgs(page, this);
                // Unlike OnBeforeContentDraw, the array elements are assigned directly rather than
                // wrapped in new rectangles.
                eventArgs.ContentBounds = contentBounds[0];
                eventArgs.ContentInnerBounds = contentBounds[1];
                eventArgs.ContentOuterBounds = contentBounds[2];
                this.AfterContentDraw(this, eventArgs);
            }
        }

        #endregion

        /// <summary>
        /// The base element lays out nothing and leaves contentOffset unchanged.
        /// </summary>
        internal virtual int LayoutContent(double posX, double posY, double maxWidth, double maxHeight, PdfVisualRectangle[] contentBounds, ref double contentOffset)
        {
            return 1;
        }

        internal virtual void DrawContent(PdfGraphics graphics, double posX, double posY, double maxWidth, double maxHeight, double contentHeight, PdfVisualRectangle[] contentBounds)
        {
        }

        #region GetContentHeight method

        /// <summary>
        /// Gets height of content for specified width constrait.
        /// </summary>
        /// <param name="width">
        /// Width constraint for calculation.
        /// </param>
        /// <returns>
        /// Content height for specified width constraint.
        /// </returns>
        public virtual double GetContentHeight(double width)
        {
            // The base element has no content, so its height is 0 for any width.
            return 0D;
        }

        /// <summary>
        /// Gets height of content for specified width constrait.
        /// </summary>
        /// <param name="width">
        /// Width constraint for calculation.
        /// </param>
        /// <param name="recalculate">
        /// Force PDF content to recalculate even when it already has cached value.
        /// </param>
        /// <returns>
        /// Content height for specified width constraint.
        /// </returns>
        public double GetContentHeight(double width, bool recalculate)
        {
            // Recalculation is requested only by clearing the recorded width. Whether a cached
            // height is reused is up to the override of GetContentHeight(double).
            if(recalculate)
            {
                this.widthForContentHeight = 0;
            }

            return this.GetContentHeight(width);
        }

        #endregion

        /// <summary>
        /// null: the base element offers no split parts.
        /// </summary>
        internal virtual PdfFlowContent[] SplitContent(double width, double height)
        {
            return null;
        }

        internal virtual void BuildStructureElement(PdfStructureElement parent)
        {
        }

        #endregion
    }
}
