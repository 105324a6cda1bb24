/*
 * Builds a selection frame around an annotation element: a move thumb covering the element, plus
 * up to eight resize handles chosen by bits in a flag mask. Drag events from every thumb go to the
 * document view's active interaction handler, cast to StubProvider. Each handle is told apart by
 * the DatabaseLoader value in its Tag. Every drag reaches the handler as a start call with a
 * point, delta calls with the raw changes, and a completion call with a point. Points start at the
 * move thumb's origin and are converted from screen coordinates into the view's coordinates, and a
 * right-button release builds a click event carrying three forms of the cursor position.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
	internal class PdfVisualAdorner : Adorner
	{
		/// <summary>
		/// Edge length of a handle; thumbOffset (6) is half of it, and that half is what centres
		/// the middle handles on an edge.
		/// </summary>
		internal const int THUMB_SIZE = 12;
		/// <summary>
		/// Each handle has one bit, clockwise from top-left at 128 down to left-middle at 1, and
		/// ALL_THUMBS (255) sets all eight; 128 | 32 | 8 | 2 = 170 gives only the four corners.
		/// </summary>
		internal const int HAS_TOP_LEFT_THUMB = 128;
		internal const int HAS_TOP_MIDDLE_THUMB = 64;
		internal const int HAS_TOP_RIGHT_THUMB = 32;
		internal const int HAS_RIGHT_MIDDLE_THUMB = 16;
		internal const int HAS_BOTTOM_RIGHT_THUMB = 8;
		internal const int HAS_BOTTOM_MIDDLE_THUMB = 4;
		internal const int HAS_BOTTOM_LEFT_THUMB = 2;
		internal const int HAS_LEFT_MIDDLE_THUMB = 1;
		internal const int ALL_THUMBS = 255;
	
		/// <summary>
		/// Children are kept in the order CreateThumbs adds them, with the move thumb first, so the
		/// handles render above it and receive hits first where they overlap it.
		/// </summary>
		protected VisualCollection visualChildrenCollection;
		protected Thumb topLeftThumb;
		protected Thumb topMiddleThumb;
		protected Thumb topRightThumb;
		protected Thumb rightMiddleThumb;
		protected Thumb bottomRightThumb;
		protected Thumb bottomMiddleThumb;
		protected Thumb bottomLeftThumb;
		protected Thumb leftMiddleThumb;
		protected Thumb moveThumb;

        /// <summary>
        /// When false, ArrangeOverride places no thumbs and only returns the base arrange result.
        /// </summary>
        protected bool autoArrange = true;
		protected int flagsData;
		protected int thumbOffset;

		/// <summary>
		/// flagsData must be set before CreateThumbs, because the Has properties read it there. The
		/// appearance comes from the view reached through ReduceStore.ListMenu cast to
		/// PdfDocumentView, and the zero show delay makes the tooltip appear at once.
		/// </summary>
		internal PdfVisualAdorner(CommandSite adornedElement, int thumbs, bool lockAspect) : base(adornedElement)
		{
			this.flagsData = thumbs;
			this.thumbOffset = 6;
			this.visualChildrenCollection = new VisualCollection(this);
			this.CreateThumbs((adornedElement.ReduceStore.ListMenu as PdfDocumentView).AnnotationSelectionRectangleAppearance, lockAspect);
			ToolTipService.SetInitialShowDelay(this, 0);
		}

		/// <summary>
		/// Changing the mask changes what the Has properties report, but thumbs themselves are
		/// created only in CreateThumbs.
		/// </summary>
		internal int Thumbs
		{
			get { return this.flagsData; }
			set { this.flagsData = value; }
		}

		/// <summary>
		/// Each Has property tests one bit: with mask 170, HasTopLeftThumb is true and
		/// HasTopMiddleThumb is false.
		/// </summary>
		internal bool HasTopLeftThumb
		{
			get { return (this.flagsData & HAS_TOP_LEFT_THUMB) == HAS_TOP_LEFT_THUMB; }
		}

		internal bool HasTopMiddleThumb
		{
			get { return (this.flagsData & HAS_TOP_MIDDLE_THUMB) == HAS_TOP_MIDDLE_THUMB; }
		}

		internal bool HasTopRightThumb
		{
			get { return (this.flagsData & HAS_TOP_RIGHT_THUMB) == HAS_TOP_RIGHT_THUMB; }
		}

		internal bool HasRightMiddleThumb
		{
			get { return (this.flagsData & HAS_RIGHT_MIDDLE_THUMB) == HAS_RIGHT_MIDDLE_THUMB; }
		}

		internal bool HasBottomRightThumb
		{
			get { return (this.flagsData & HAS_BOTTOM_RIGHT_THUMB) == HAS_BOTTOM_RIGHT_THUMB; }
		}

		internal bool HasBottomMiddleThumb
		{
			get { return (this.flagsData & HAS_BOTTOM_MIDDLE_THUMB) == HAS_BOTTOM_MIDDLE_THUMB; }
		}

		internal bool HasBottomLeftThumb
		{
			get { return (this.flagsData & HAS_BOTTOM_LEFT_THUMB) == HAS_BOTTOM_LEFT_THUMB; }
		}

		internal bool HasLeftMiddleThumb
		{
			get { return (this.flagsData & HAS_LEFT_MIDDLE_THUMB) == HAS_LEFT_MIDDLE_THUMB; }
		}

		internal int ThumbOffset
		{
			get { return this.thumbOffset; }
		}

		protected override int VisualChildrenCount
		{
			get { return this.visualChildrenCollection.Count; }
		}

		/// <summary>
		/// The tooltip is rebuilt by UpdateStub on every entry and cleared again on leave.
		/// </summary>
		protected override void OnMouseEnter(MouseEventArgs e)
		{
			base.OnMouseEnter(e);
			CommandSite annotationSite = this.AdornedElement as CommandSite;
			this.ToolTip = annotationSite.UpdateStub(annotationSite.ReduceStore as PathManager);
		}

		protected override void OnMouseLeave(MouseEventArgs e)
		{
			base.OnMouseLeave(e);
			this.ToolTip = null;
		}

		/// <summary>
		/// Base handles are plain Thumbs, and subclasses override this to supply their own handle
		/// type.
		/// </summary>
		internal virtual Thumb CreateResizeThumb(PathVisualAppearance thumbVisualAppearance)
		{
			return new Thumb();
		}

		protected virtual void CreateThumbs(PathVisualAppearance thumbVisualAppearance, bool lockAspect)
		{
			// Clearing first lets the method run again without duplicating children.
			this.visualChildrenCollection.Clear();

			CommandSite annotationSite = this.AdornedElement as CommandSite;

			// The move thumb is created whatever the mask says, so the code elsewhere uses it
			// without a null check.
			this.moveThumb = new FileSettings(annotationSite, thumbVisualAppearance, lockAspect);
			this.moveThumb.Cursor = Cursors.SizeAll;
			this.moveThumb.DragStarted += this.MoveThumb_DragStarted;
			this.moveThumb.DragDelta += this.MoveThumb_DragDelta;
			this.moveThumb.DragCompleted += this.MoveThumb_DragCompleted;
			this.visualChildrenCollection.Add(this.moveThumb);

			if (this.HasTopLeftThumb)
			{
				this.topLeftThumb = this.CreateResizeThumb(thumbVisualAppearance);
				// Diagonal handles get the diagonal cursor matching their corner, and edge handles
				// get NS or WE.
				this.topLeftThumb.Cursor = Cursors.SizeNWSE;
				// The three shared resize handlers switch on this Tag, so each handle needs a
				// distinct DatabaseLoader value that matches a case in all three switches.
				this.topLeftThumb.Tag = DatabaseLoader.addressInstance;
				this.topLeftThumb.DragStarted += this.ResizeThumb_DragStarted;
				this.topLeftThumb.DragDelta += this.ResizeThumb_DragDelta;
				this.topLeftThumb.DragCompleted += this.ResizeThumb_DragCompleted;
				this.visualChildrenCollection.Add(this.topLeftThumb);
			}
			if (this.HasTopMiddleThumb)
			{
				this.topMiddleThumb = this.CreateResizeThumb(thumbVisualAppearance);
				this.topMiddleThumb.Cursor = Cursors.SizeNS;
				this.topMiddleThumb.Tag = DatabaseLoader.generatorDisposed;
				this.topMiddleThumb.DragStarted += this.ResizeThumb_DragStarted;
				this.topMiddleThumb.DragDelta += this.ResizeThumb_DragDelta;
				this.topMiddleThumb.DragCompleted += this.ResizeThumb_DragCompleted;
				this.visualChildrenCollection.Add(this.topMiddleThumb);
			}
			if (this.HasTopRightThumb)
			{
				this.topRightThumb = this.CreateResizeThumb(thumbVisualAppearance);
				this.topRightThumb.Cursor = Cursors.SizeNESW;
				this.topRightThumb.Tag = DatabaseLoader.filterMap;
				this.topRightThumb.DragStarted += this.ResizeThumb_DragStarted;
				this.topRightThumb.DragDelta += this.ResizeThumb_DragDelta;
				this.topRightThumb.DragCompleted += this.ResizeThumb_DragCompleted;
				this.visualChildrenCollection.Add(this.topRightThumb);
			}
			if (this.HasRightMiddleThumb)
			{
				this.rightMiddleThumb = this.CreateResizeThumb(thumbVisualAppearance);
				this.rightMiddleThumb.Cursor = Cursors.SizeWE;
				this.rightMiddleThumb.Tag = DatabaseLoader.lockMap;
				this.rightMiddleThumb.DragStarted += this.ResizeThumb_DragStarted;
				this.rightMiddleThumb.DragDelta += this.ResizeThumb_DragDelta;
				this.rightMiddleThumb.DragCompleted += this.ResizeThumb_DragCompleted;
				this.visualChildrenCollection.Add(this.rightMiddleThumb);
			}
			if (this.HasBottomRightThumb)
			{
				this.bottomRightThumb = this.CreateResizeThumb(thumbVisualAppearance);
				this.bottomRightThumb.Cursor = Cursors.SizeNWSE;
				this.bottomRightThumb.Tag = DatabaseLoader.nextHandler;
				this.bottomRightThumb.DragStarted += this.ResizeThumb_DragStarted;
				this.bottomRightThumb.DragDelta += this.ResizeThumb_DragDelta;
				this.bottomRightThumb.DragCompleted += this.ResizeThumb_DragCompleted;
				this.visualChildrenCollection.Add(this.bottomRightThumb);
			}
			if (this.HasBottomMiddleThumb)
			{
				this.bottomMiddleThumb = this.CreateResizeThumb(thumbVisualAppearance);
				this.bottomMiddleThumb.Cursor = Cursors.SizeNS;
				this.bottomMiddleThumb.Tag = DatabaseLoader.nextPath;
				this.bottomMiddleThumb.DragStarted += this.ResizeThumb_DragStarted;
				this.bottomMiddleThumb.DragDelta += this.ResizeThumb_DragDelta;
				this.bottomMiddleThumb.DragCompleted += this.ResizeThumb_DragCompleted;
				this.visualChildrenCollection.Add(this.bottomMiddleThumb);
			}
			if (this.HasBottomLeftThumb)
			{
				this.bottomLeftThumb = this.CreateResizeThumb(thumbVisualAppearance);
				this.bottomLeftThumb.Cursor = Cursors.SizeNESW;
				this.bottomLeftThumb.Tag = DatabaseLoader.nextReason;
				this.bottomLeftThumb.DragStarted += this.ResizeThumb_DragStarted;
				this.bottomLeftThumb.DragDelta += this.ResizeThumb_DragDelta;
				this.bottomLeftThumb.DragCompleted += this.ResizeThumb_DragCompleted;
				this.visualChildrenCollection.Add(this.bottomLeftThumb);
			}
			if (this.HasLeftMiddleThumb)
			{
				this.leftMiddleThumb = this.CreateResizeThumb(thumbVisualAppearance);
				this.leftMiddleThumb.Cursor = Cursors.SizeWE;
				this.leftMiddleThumb.Tag = DatabaseLoader.firstWindow;
				this.leftMiddleThumb.DragStarted += this.ResizeThumb_DragStarted;
				this.leftMiddleThumb.DragDelta += this.ResizeThumb_DragDelta;
				this.leftMiddleThumb.DragCompleted += this.ResizeThumb_DragCompleted;
				this.visualChildrenCollection.Add(this.leftMiddleThumb);
			}
		}

		/// <summary>
		/// Gets the <see cref="UIElement" /> child at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the child in the collection.</param>
		/// <returns>
		/// The <see cref="UIElement" /> child at the specified index.
		/// </returns>
		protected override Visual GetVisualChild(int index)
		{
			return this.visualChildrenCollection[index];
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			if (this.autoArrange)
			{
				// For a 100x40 element: the move thumb is at (-6,-6) with size 112x52, top-left is
				// at (-12,-12), top-middle is at x = 50 - 6 = 44 (spanning 44..56, centred on 50),
				// and right-middle is at (100, 14). The handles lie wholly outside the element's
				// bounds.
				Rect rect = new Rect(this.AdornedElement.DesiredSize);
				// Extending thumbOffset past each edge makes the move thumb overlap the inner half
				// of each corner handle.
				this.moveThumb.Arrange(new Rect(-this.thumbOffset, -this.thumbOffset, rect.Width + this.thumbOffset * 2, rect.Height + this.thumbOffset * 2));

				if (this.HasTopLeftThumb)
				{
					this.topLeftThumb.Arrange(new Rect(-THUMB_SIZE, -THUMB_SIZE, THUMB_SIZE, THUMB_SIZE));
				}

				if (this.HasTopMiddleThumb)
				{
					this.topMiddleThumb.Arrange(new Rect(rect.Width / 2 - this.thumbOffset, -THUMB_SIZE, THUMB_SIZE, THUMB_SIZE));
				}

				if (this.HasTopRightThumb)
				{
					this.topRightThumb.Arrange(new Rect(rect.Width, -THUMB_SIZE, THUMB_SIZE, THUMB_SIZE));
				}

				if (this.HasRightMiddleThumb)
				{
					this.rightMiddleThumb.Arrange(new Rect(rect.Width, rect.Height / 2 - this.thumbOffset, THUMB_SIZE, THUMB_SIZE));
				}

				if (this.HasBottomRightThumb)
				{
					this.bottomRightThumb.Arrange(new Rect(rect.Width, rect.Height, THUMB_SIZE, THUMB_SIZE));
				}

				if (this.HasBottomMiddleThumb)
				{
					this.bottomMiddleThumb.Arrange(new Rect(rect.Width / 2 - this.thumbOffset, rect.Height, THUMB_SIZE, THUMB_SIZE));
				}

				if (this.HasBottomLeftThumb)
				{
					this.bottomLeftThumb.Arrange(new Rect(-THUMB_SIZE, rect.Height, THUMB_SIZE, THUMB_SIZE));
				}

				if (this.HasLeftMiddleThumb)
				{
					this.leftMiddleThumb.Arrange(new Rect(-THUMB_SIZE, rect.Height / 2 - this.thumbOffset, THUMB_SIZE, THUMB_SIZE));
				}
			}
			return base.ArrangeOverride(finalSize);
		}

		private void MoveThumb_DragStarted(object sender, DragStartedEventArgs e)
		{
			CommandSite annotationSite = this.AdornedElement as CommandSite;
			// Maps the move thumb's top-left to the screen and back into the view's coordinates,
			// then adds the press position inside the thumb to get the press point.
			Point point = this.moveThumb.PointToScreen(new Point(0, 0));
			point = annotationSite.ReduceStore.ListMenu.PointFromScreenEx(point);
            point.X += e.HorizontalOffset;
            point.Y += e.VerticalOffset;
			(annotationSite.ReduceStore.ListMenu.ActiveInteractionHandler as StubProvider).ExtractDisk(point);
		}
		private void MoveThumb_DragDelta(object sender, DragDeltaEventArgs e)
		{
			((this.AdornedElement as CommandSite).ReduceStore.ListMenu.ActiveInteractionHandler as StubProvider)
				.DetachReference(e.HorizontalChange, e.VerticalChange);
		}
		private void MoveThumb_DragCompleted(object sender, DragCompletedEventArgs e)
		{
			CommandSite annotationSite = this.AdornedElement as CommandSite;
			// The end point is the move thumb's origin in view coordinates, without the press
			// offset that the start handler adds.
			Point point = this.moveThumb.PointToScreen(new Point(0, 0));
			point = annotationSite.ReduceStore.ListMenu.PointFromScreenEx(point);
			(annotationSite.ReduceStore.ListMenu.ActiveInteractionHandler as StubProvider).SaveTemplate(point);
		}
		private void ResizeThumb_DragStarted(object sender, DragStartedEventArgs e)
		{
			CommandSite annotationSite = this.AdornedElement as CommandSite;
			StubProvider eventsManager = annotationSite.ReduceStore.ListMenu.ActiveInteractionHandler as StubProvider;
			// The resize handlers also measure from the move thumb's origin, while the offset
			// added next comes from the pressed handle, which is the sender.
			Point point = this.moveThumb.PointToScreen(new Point(0, 0));
			point = annotationSite.ReduceStore.ListMenu.PointFromScreenEx(point);
            point.X += e.HorizontalOffset;
            point.Y += e.VerticalOffset;

			// Unboxing requires the Tag to hold a DatabaseLoader, and any value outside the eight
			// cases is ignored. Each handle has its own start method; the top-left handle
			// (addressInstance) calls UpdateConnection.
			switch ((DatabaseLoader)(sender as Thumb).Tag)
			{
				case DatabaseLoader.addressInstance:
					{
						eventsManager.UpdateConnection(point);
						break;
					}
				case DatabaseLoader.generatorDisposed:
					{
						eventsManager.EditDrive(point);
						break;
					}
				case DatabaseLoader.filterMap:
					{
						eventsManager.RemoveAssistant(point);
						break;
					}
				case DatabaseLoader.lockMap:
					{
						eventsManager.DisconnectActivity(point);
						break;
					}
				case DatabaseLoader.nextHandler:
					{
						eventsManager.DisconnectSolution(point);
						break;
					}
				case DatabaseLoader.nextPath:
					{
						eventsManager.ViewDatabase(point);
						break;
					}
				case DatabaseLoader.nextReason:
					{
						eventsManager.AttachStream(point);
						break;
					}
				case DatabaseLoader.firstWindow:
					{
						eventsManager.ReplaceClient(point);
						break;
					}
				default:
					break;
			}
		}

		private void ResizeThumb_DragDelta(object sender, DragDeltaEventArgs e)
		{
			StubProvider eventsManager = (this.AdornedElement as CommandSite).ReduceStore.ListMenu.ActiveInteractionHandler as StubProvider;

			// Same Tag dispatch as the start handler, with the raw horizontal and vertical change;
			// the right-middle handle (lockMap) goes to DisconnectNode.
			switch ((DatabaseLoader)(sender as Thumb).Tag)
			{
				case DatabaseLoader.addressInstance:
					{
						eventsManager.GenerateXmlFile(e.HorizontalChange, e.VerticalChange);
						break;
					}
				case DatabaseLoader.generatorDisposed:
					{
						eventsManager.LoadServer(e.HorizontalChange, e.VerticalChange);
						break;
					}
				case DatabaseLoader.filterMap:
					{
						eventsManager.PublishDrive(e.HorizontalChange, e.VerticalChange);
						break;
					}
				case DatabaseLoader.lockMap:
					{
						eventsManager.DisconnectNode(e.HorizontalChange, e.VerticalChange);
						break;
					}
				case DatabaseLoader.nextHandler:
					{
						eventsManager.DetachStore(e.HorizontalChange, e.VerticalChange);
						break;
					}
				case DatabaseLoader.nextPath:
					{
						eventsManager.UnregisterIcon(e.HorizontalChange, e.VerticalChange);
						break;
					}
				case DatabaseLoader.nextReason:
					{
						eventsManager.DeployMenuItem(e.HorizontalChange, e.VerticalChange);
						break;
					}
				case DatabaseLoader.firstWindow:
					{
						eventsManager.AddReference(e.HorizontalChange, e.VerticalChange);
						break;
					}
				default:
					break;
			}
		}

		private void ResizeThumb_DragCompleted(object sender, DragCompletedEventArgs e)
		{
			CommandSite annotationSite = this.AdornedElement as CommandSite;
			StubProvider eventsManager = annotationSite.ReduceStore.ListMenu.ActiveInteractionHandler as StubProvider;
			Point point = this.moveThumb.PointToScreen(new Point(0, 0));
			// Like the move and drag-start handlers, this converts with PointFromScreenEx.
			point = annotationSite.ReduceStore.ListMenu.PointFromScreenEx(point);

			// Completion methods get only the move thumb's origin, with no press offset; the
			// bottom-right handle (nextHandler) ends with ViewForm.
			switch ((DatabaseLoader)(sender as Thumb).Tag)
			{
				case DatabaseLoader.addressInstance:
					{
						eventsManager.ClearMemory(point);
						break;
					}
				case DatabaseLoader.generatorDisposed:
					{
						eventsManager.DisposeActivator(point);
						break;
					}
				case DatabaseLoader.filterMap:
					{
						eventsManager.RebuildPackage(point);
						break;
					}
				case DatabaseLoader.lockMap:
					{
						eventsManager.FindLine(point);
						break;
					}
				case DatabaseLoader.nextHandler:
					{
						eventsManager.ViewForm(point);
						break;
					}
				case DatabaseLoader.nextPath:
					{
						eventsManager.ListQueue(point);
						break;
					}
				case DatabaseLoader.nextReason:
					{
						eventsManager.FreeRegistry(point);
						break;
					}
				case DatabaseLoader.firstWindow:
					{
						eventsManager.CheckDockingPane(point);
						break;
					}
				default:
					break;
			}
		}

		/// <summary>
		/// Detaches what CreateThumbs attached. Handles left out of the mask were never created and
		/// stay null, hence the checks, while the move thumb always exists.
		/// </summary>
		internal virtual void RemoveEventHandlers()
		{
			this.moveThumb.DragStarted -= this.MoveThumb_DragStarted;
			this.moveThumb.DragDelta -= this.MoveThumb_DragDelta;
			this.moveThumb.DragCompleted -= this.MoveThumb_DragCompleted;

			if (this.topLeftThumb != null)
			{
				this.topLeftThumb.DragStarted -= this.ResizeThumb_DragStarted;
				this.topLeftThumb.DragDelta -= this.ResizeThumb_DragDelta;
				this.topLeftThumb.DragCompleted -= this.ResizeThumb_DragCompleted;
			}

			if (this.topMiddleThumb != null)
			{
				this.topMiddleThumb.DragStarted -= this.ResizeThumb_DragStarted;
				this.topMiddleThumb.DragDelta -= this.ResizeThumb_DragDelta;
				this.topMiddleThumb.DragCompleted -= this.ResizeThumb_DragCompleted;
			}

			if (this.topRightThumb != null)
			{
				this.topRightThumb.DragStarted -= this.ResizeThumb_DragStarted;
				this.topRightThumb.DragDelta -= this.ResizeThumb_DragDelta;
				this.topRightThumb.DragCompleted -= this.ResizeThumb_DragCompleted;
			}

			if (this.rightMiddleThumb != null)
			{
				this.rightMiddleThumb.DragStarted -= this.ResizeThumb_DragStarted;
				this.rightMiddleThumb.DragDelta -= this.ResizeThumb_DragDelta;
				this.rightMiddleThumb.DragCompleted -= this.ResizeThumb_DragCompleted;
			}

			if (this.bottomRightThumb != null)
			{
				this.bottomRightThumb.DragStarted -= this.ResizeThumb_DragStarted;
				this.bottomRightThumb.DragDelta -= this.ResizeThumb_DragDelta;
				this.bottomRightThumb.DragCompleted -= this.ResizeThumb_DragCompleted;
			}

			if (this.bottomMiddleThumb != null)
			{
				this.bottomMiddleThumb.DragStarted -= this.ResizeThumb_DragStarted;
				this.bottomMiddleThumb.DragDelta -= this.ResizeThumb_DragDelta;
				this.bottomMiddleThumb.DragCompleted -= this.ResizeThumb_DragCompleted;
			}

			if (this.bottomLeftThumb != null)
			{
				this.bottomLeftThumb.DragStarted -= this.ResizeThumb_DragStarted;
				this.bottomLeftThumb.DragDelta -= this.ResizeThumb_DragDelta;
				this.bottomLeftThumb.DragCompleted -= this.ResizeThumb_DragCompleted;
			}

			if (this.leftMiddleThumb != null)
			{
				this.leftMiddleThumb.DragStarted -= this.ResizeThumb_DragStarted;
				this.leftMiddleThumb.DragDelta -= this.ResizeThumb_DragDelta;
				this.leftMiddleThumb.DragCompleted -= this.ResizeThumb_DragCompleted;
			}
		}

		protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseRightButtonUp(e);
			// Nothing beyond base handling happens unless the path manager's view is a
			// PdfDocumentView.
			PathManager pathManager = (this.AdornedElement as CommandSite).ReduceStore as PathManager;
			PdfDocumentView pdfDocumentView = pathManager.ListMenu as PdfDocumentView;

			if (pdfDocumentView != null)
			{
				// SaveIcon runs only when the view's default annotation menu is on; the click
				// arguments below are built either way.
				if (pdfDocumentView.ShowDefaultAnnotationContextMenu)
				{
					pdfDocumentView.SaveIcon(pathManager.ExtractDisk);
				}

				// The position is taken relative to the pages view and scaled for screen DPI.
				// BatchBuild.RebuildTextFile maps it into point1, and the page of
				// BatchBuild.SplitSelection converts that into point2. All three points and the
				// released button go to GenerateXmlFile.
				Point point = e.GetPosition(pdfDocumentView.PagesView);

				PdfPage visualAnnotationPage = pathManager.BatchBuild.SplitSelection.Page;
				PdfPoint point1 = pathManager.BatchBuild.RebuildTextFile(pdfDocumentView.AdjustSizeWithScreenDpi(point.X),
																		 pdfDocumentView.AdjustSizeWithScreenDpi(point.Y));

				PdfPoint point2 = visualAnnotationPage.ConvertVisualPointToStandardPoint(point1);

				PdfVisualAnnotationClickEventArgs eventArgs = new PdfVisualAnnotationClickEventArgs(pathManager.ExtractDisk,
																				point, point1, point2,
																				e.ChangedButton);

				pdfDocumentView.GenerateXmlFile(eventArgs);
			}
		}
	}
}
