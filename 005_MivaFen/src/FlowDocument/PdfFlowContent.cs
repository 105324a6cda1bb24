using System;
using System.Collections.Generic;
using MivaFen.Graphics;

namespace MivaFen.FlowDocument
{
	/// <summary>
	/// Defines base class for PDF flow content.
	/// </summary>
	public abstract class PdfFlowContent
	{
		#region Fields

		/// <summary>
		/// The two-argument GetContentHeight resets widthForContentHeight to 0 when recalculation
		/// is asked for. The base GetContentHeight reads neither field.
		/// </summary>
		protected double contentHeight;
		protected double widthForContentHeight;

		private PdfFlowContentMargins innerMargins;
		private PdfFlowContentMargins outerMargins;
		private PdfBrush background;
		/// <summary>
		/// Once this is true, AddNamedDestination does nothing, so each instance adds at most one
		/// named destination. Nothing in this class sets it back to false.
		/// </summary>
		protected bool destinationAdded;
		protected string destinationName;
		private object tag;
		protected MivaFen.LogicalStructure.PdfStructureElement structureElement;
		private EventHandler<PdfFlowContentDrawEventArgs> beforeContentDraw;
		private EventHandler<PdfFlowContentDrawEventArgs> afterContentDraw;

		#endregion

		#region .Ctors

		public PdfFlowContent()
		{
			// Both margin sets start at zero on all four sides, and the setters reject null, so
			// InnerMargins and OuterMargins never return null.
			innerMargins = new PdfFlowContentMargins();
			outerMargins = new PdfFlowContentMargins();
			destinationAdded = false;
		}

		#endregion

		#region Properies
		/// <summary>
		/// Gets or sets inner margins for flow content.
		/// </summary>
		public PdfFlowContentMargins InnerMargins
		{
			get { return this.innerMargins; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				// Keeps the reference, not a copy. Later edits to the assigned object, or to
				// another content that shares it, change these margins too.
				this.innerMargins = value;
			}
		}

		/// <summary>
		/// Gets or sets outer margins for flow content.
		/// </summary>
		public PdfFlowContentMargins OuterMargins
		{
			get { return this.outerMargins; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				this.outerMargins = value;
			}
		}

		/// <summary>
		/// Gets or sets brush that is used to fill flow content background.
		/// <remarks>If background is null then no background fill is performed and content is transparent.</remarks>
		/// </summary>
		public PdfBrush Background
		{
			get { return background; }
			set { background = value; }
		}

		/// <summary>
		/// Gets or sets name of the destinaton for content.
		/// </summary>
		public string DestinationName
		{
			get { return destinationName; }
			set { destinationName = value; }
		}

		/// <summary>
		/// Gets or sets user defined object associated with content.
		/// </summary>
		public object Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		/// <summary>
		/// Gets or sets PdfStructureElement associated with content.
		/// </summary>
		public MivaFen.LogicalStructure.PdfStructureElement StructureElement
		{
			get { return structureElement; }
			set { structureElement = value; }
		}

		#endregion

		#region Events
		/// <summary>
		/// Occurs before flow content is drawn.
		/// </summary>
		public event EventHandler<PdfFlowContentDrawEventArgs> BeforeContentDraw
		{
			// Compare-and-swap loop: if another thread replaces the handler between the read and
			// the exchange, the combine is retried, so concurrent subscribers are not lost.
			add
			{
				EventHandler<PdfFlowContentDrawEventArgs> oldHandler;
				EventHandler<PdfFlowContentDrawEventArgs> newHandler;
				do
				{
					oldHandler = this.beforeContentDraw;
					newHandler = (EventHandler<PdfFlowContentDrawEventArgs>)Delegate.Combine(oldHandler, value);
				} while (System.Threading.Interlocked.CompareExchange<EventHandler<PdfFlowContentDrawEventArgs>>(ref this.beforeContentDraw, newHandler, oldHandler) != oldHandler);
			}

			remove
			{
				EventHandler<PdfFlowContentDrawEventArgs> oldHandler;
				EventHandler<PdfFlowContentDrawEventArgs> newHandler;
				do
				{
					oldHandler = this.beforeContentDraw;
					// Removing a handler that was never added leaves the list unchanged. Removing
					// the last one sets the field to null.
					newHandler = (EventHandler<PdfFlowContentDrawEventArgs>)Delegate.Remove(oldHandler, value);
				} while (System.Threading.Interlocked.CompareExchange<EventHandler<PdfFlowContentDrawEventArgs>>(ref this.beforeContentDraw, newHandler, oldHandler) != oldHandler);
			}
		}

		/// <summary>
		/// Occurs after flow content is drawn.
		/// </summary>
		public event EventHandler<PdfFlowContentDrawEventArgs> AfterContentDraw
		{
			add
			{
				EventHandler<PdfFlowContentDrawEventArgs> oldHandler;
				EventHandler<PdfFlowContentDrawEventArgs> newHandler;
				do
				{
					oldHandler = this.afterContentDraw;
					newHandler = (EventHandler<PdfFlowContentDrawEventArgs>)Delegate.Combine(oldHandler, value);
				} while (System.Threading.Interlocked.CompareExchange<EventHandler<PdfFlowContentDrawEventArgs>>(ref this.afterContentDraw, newHandler, oldHandler) != oldHandler);
			}

			remove
			{
				EventHandler<PdfFlowContentDrawEventArgs> oldHandler;
				EventHandler<PdfFlowContentDrawEventArgs> newHandler;
				do
				{
					oldHandler = this.afterContentDraw;
					newHandler = (EventHandler<PdfFlowContentDrawEventArgs>)Delegate.Remove(oldHandler, value);
				} while (System.Threading.Interlocked.CompareExchange<EventHandler<PdfFlowContentDrawEventArgs>>(ref this.afterContentDraw, newHandler, oldHandler) != oldHandler);
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Adds named destination if set.
		/// </summary>
		/// <param name="page">Page with named destination</param>
		/// <param name="top">Direct destination top</param>
		protected void AddNamedDestination(PdfPage page, double top)
		{
			// A null, empty or whitespace-only name adds nothing and leaves destinationAdded
			// false. A name set before a later call can then still be added.
			if (!destinationAdded)
			{
				if (destinationName != null)
				{
					if (destinationName.Trim() != "")
					{
						// The flag is set before the destination is built and added. If Add
						// throws, no later call retries.
						destinationAdded = true;

						Destinations.PdfPageDirectDestination dest = new Destinations.PdfPageDirectDestination();
						dest.Page = page;
						dest.ZoomMode = Destinations.PdfDestinationZoomMode.XYZ;
						dest.Left = 0;
						dest.Top = top;
						dest.Zoom = 0;

						Destinations.PdfNamedDestination destination = new Destinations.PdfNamedDestination();
						destination.Name = destinationName;
						destination.Destination = dest;

						// Requires the page to belong to a document; a null Document throws here.
						page.Document.NamedDestinations.Add(destination);
					}
				}

			}
		}

		/// <summary>
		/// Base content aligns to the near edge vertically.
		/// </summary>
		internal virtual PdfGraphicAlign GetVerticalAlign()
		{
			return PdfGraphicAlign.Near;
		}

		internal virtual void Split()
		{

		}

		/// <summary>
		/// Raises BeforeContentDraw event.
		/// </summary>
		protected void OnBeforeContentDraw(PdfPage page, PdfVisualRectangle[] contentBounds)
		{
			// contentBounds needs at least three entries: [0] full bounds, [1] inner bounds, [2]
			// outer bounds.
			if (beforeContentDraw != null)
			{
				PdfFlowContentDrawEventArgs e = new PdfFlowContentDrawEventArgs(page, this);
				// Handlers get new PdfVisualRectangle instances built from the entries, unlike
				// OnAfterContentDraw, which passes the array entries themselves.
				e.ContentBounds = new PdfVisualRectangle(contentBounds[0]);
				e.ContentInnerBounds = new PdfVisualRectangle(contentBounds[1]);
				e.ContentOuterBounds = new PdfVisualRectangle(contentBounds[2]);

				beforeContentDraw(this, e);
			}
		}


		/// <summary>
		/// Raises AfterContentDraw event.
		/// </summary>
		protected void OnAfterContentDraw(PdfPage page, PdfVisualRectangle[] contentBounds)
		{
			if (afterContentDraw != null)
			{
				PdfFlowContentDrawEventArgs e = new PdfFlowContentDrawEventArgs(page, this);
				// Same index order as OnBeforeContentDraw: full, inner, outer.
				e.ContentBounds = contentBounds[0];
				e.ContentInnerBounds = contentBounds[1];
				e.ContentOuterBounds = contentBounds[2];

				afterContentDraw(this, e);
			}
		}


		#region Internal virtual methods

		/// <summary>
		/// The base always returns 1 and leaves innerBounds unchanged.
		/// </summary>
		internal virtual int Compare(double firstItem, double nextBound, double secondItem, double high, PdfVisualRectangle[] actualProperties, ref double innerBounds)
		{
			return 1;
		}

		internal virtual void SetFirstBound(PdfGraphics grfx, double firstItem, double nextBound, double secondItem, double high, PdfVisualRectangle[] actualProperties)
		{

		}

		#endregion

		#region Public virtual methods

		/// <summary>
		/// Gets required content height for specified width.
		/// </summary>
		/// <param name="width">Width to calculate content for.</param>
		public virtual double GetContentHeight(double width)
		{
			// Base content needs no height at any width.
			return 0;
		}

		/// <summary>
		/// Gets required content height for specified width.
		/// </summary>
		/// <param name="width">Width to calculate content for.</param>
		/// <param name="recalculate">Specifies whether PdfFlowContent is enforced to recalculate its requred height.</param>
		public double GetContentHeight(double width, bool recalculate)
		{
			if (recalculate)
			{
				widthForContentHeight = 0;
			}
			return GetContentHeight(width);
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// Base content cannot be split; callers get null, not an empty array.
		/// </summary>
		internal virtual PdfFlowContent[] Split(double firstItem, double secondItem)
		{
			return null;
		}

		internal virtual void TagStructure(MivaFen.LogicalStructure.PdfStructureElement element)
		{

		}

		#endregion


		#endregion
	}
}
