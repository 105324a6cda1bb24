/*
 * An adorner over a PartitionStack that draws a move thumb covering the element and up to eight
 * resize handles chosen by a bit mask. CreateThumbs builds the thumbs and adds them to
 * visualChildren, which VisualChildrenCount and GetVisualChild expose to WPF. ArrangeOverride
 * places them around the element's desired size. Drag start, delta and completion events are
 * forwarded to the SymbolOptions interaction handler reached through HideStore.ExitDomain. A
 * resize handle picks its handler method from the AspectTree value stored in its Tag.
 * DetachEventHandlers removes every subscription CreateThumbs made.
 */
using MivaFen.Wpf;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using MivaFen.Display.Wpf;
using MivaFen.Core;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Acroforms;

namespace MivaFen.View.Wpf
{
	class PdfSelectionAdorner : Adorner
	{
		/// <summary>
		/// Width and height of each resize handle. ArrangeOverride places the handles just outside
		/// the adorned element's border.
		/// </summary>
		internal const int HandleSize = 12;
		/// <summary>
		/// Each handle owns one bit, running clockwise from top-left (bit 7) to middle-left (bit
		/// 0), so masks are combined with OR. For example, the four corners alone are 128|32|8|2 =
		/// 170.
		/// </summary>
		internal const int TopLeftHandle = 128;
		internal const int TopMiddleHandle = 64;
		internal const int TopRightHandle = 32;
		internal const int MiddleRightHandle = 16;
		internal const int BottomRightHandle = 8;
		internal const int BottomMiddleHandle = 4;
		internal const int BottomLeftHandle = 2;
		internal const int MiddleLeftHandle = 1;
		internal const int AllHandles = 255;

		protected VisualCollection visualChildren;
		protected Thumb topLeftHandle;
		protected Thumb topMiddleHandle;
		protected Thumb topRightHandle;
		protected Thumb middleRightHandle;
		protected Thumb bottomRightHandle;
		protected Thumb bottomMiddleHandle;
		protected Thumb bottomLeftHandle;
		protected Thumb middleLeftHandle;
		protected Thumb moveThumb;

		/// <summary>
		/// Set true in the constructor and read only in ArrangeOverride. When it is false, no thumb
		/// is positioned there.
		/// </summary>
		protected bool arrangeThumbs;
		protected int enabledHandles;
		/// <summary>
		/// The move thumb extends this far past the element on every side. It is also used to
		/// centre the middle handles, which works because 6 is half of HandleSize.
		/// </summary>
		protected int adornerOffset;

		internal PdfSelectionAdorner(PartitionStack adornedElement, int enabledHandles, bool isSelectable)
			: base(adornedElement)
		{
			this.arrangeThumbs = true;
			this.enabledHandles = enabledHandles;
			this.adornerOffset = 6;
			this.visualChildren = new VisualCollection(this);
			// The thumbs are built once, here, after visualChildren exists and with the appearance
			// taken from ExitDomain. Because CreateThumbs is virtual, an override runs before any
			// derived constructor body.
			this.CreateThumbs(adornedElement.HideStore.ExitDomain.AnnotationSelectionRectangleAppearance, isSelectable);
		}

		#region resize handles enable
		/// <summary>
		/// Gets or sets the enabled resize handles.
		/// </summary>
		internal int EnabledHandles
		{
			get { return this.enabledHandles; }
			// This changes only the mask. It does not create or remove thumbs; the *Enabled
			// properties and ArrangeOverride read the new value.
			set { this.enabledHandles = value; }
		}

		/// <summary>
		/// Determines toplefthandle enabled(resizing) or not.
		/// </summary>
		internal bool TopLeftHandleEnabled
		{
			// The bit must be set exactly. With mask 170, 170&128 = 128, so this is true, while
			// the same mask gives false for TopMiddleHandle (170&64 = 0).
			get { return ((this.enabledHandles & TopLeftHandle) == TopLeftHandle); }
		}

		/// <summary>
		/// Determines topmiddlehandle enabled(resizing) or not.
		/// </summary>
		internal bool TopMiddleHandleEnabled
		{
			get { return ((this.enabledHandles & TopMiddleHandle) == TopMiddleHandle); }
		}

		/// <summary>
		/// Determines toprighthandle enabled(resizing) or not.
		/// </summary>
		internal bool TopRightHandleEnabled
		{
			get { return ((this.enabledHandles & TopRightHandle) == TopRightHandle); }
		}

		/// <summary>
		/// Determines middlerighthandle enabled(resizing) or not.
		/// </summary>
		internal bool MiddleRightHandleEnabled
		{
			get { return ((this.enabledHandles & MiddleRightHandle) == MiddleRightHandle); }
		}

		/// <summary>
		/// Determines bottomrighthandle enabled(resizing) or not.
		/// </summary>
		internal bool BottomRightHandleEnabled
		{
			get { return ((this.enabledHandles & BottomRightHandle) == BottomRightHandle); }
		}

		/// <summary>
		/// Determines bottommiddlehandle enabled(resizing) or not.
		/// </summary>
		internal bool BottomMiddleHandleEnabled
		{
			get { return ((this.enabledHandles & BottomMiddleHandle) == BottomMiddleHandle); }
		}

		/// <summary>
		/// Determines bottomlefthandle enabled(resizing) or not.
		/// </summary>
		internal bool BottomLeftHandleEnabled
		{
			get { return ((this.enabledHandles & BottomLeftHandle) == BottomLeftHandle); }
		}

		/// <summary>
		/// Determines middlelefthandle enabled(resizing) or not.
		/// </summary>
		internal bool MiddleLeftHandleEnabled
		{
			get { return ((this.enabledHandles & MiddleLeftHandle) == MiddleLeftHandle); }
		}
		#endregion

		#region adorner offsets
		/// <summary>
		/// Adorner offset.
		/// </summary>
		internal int AdornerOffset
		{
			get { return adornerOffset; }
		}
		#endregion

		/// <summary>
		/// Gets the number of children.
		/// </summary>
		protected override int VisualChildrenCount
		{
			get { return this.visualChildren.Count; }
		}

		/// <summary>
		/// Override to create adorner thumbs.
		/// </summary>
		internal virtual Thumb CreateHandleThumb(PathVisualAppearance appearance)
		{
			// The default factory returns an unstyled Thumb, so the appearance is ignored unless a
			// subclass overrides this.
			return new Thumb();
		}

		/// <summary>
		/// Creates adorner thumbs.
		/// </summary>
		protected virtual void CreateThumbs(PathVisualAppearance appearance, bool isAnnotationSelectable)
		{
			// Clearing first means a repeated call does not leave earlier thumbs among the visual
			// children.
			this.visualChildren.Clear();
			var adorneeElement = this.AdornedElement as PartitionStack;

			// create move thumb
			this.moveThumb = new QueueScope(adorneeElement, appearance, isAnnotationSelectable);
			// The move thumb is added first. WPF draws children in index order, so the resize
			// handles render on top of it and receive hits where they overlap.
			this.moveThumb.Cursor = Cursors.SizeAll;
			this.moveThumb.DragStarted += this.MoveThumb_DragStarted;
			this.moveThumb.DragDelta += this.MoveThumb_DragDelta;
			this.moveThumb.DragCompleted += this.MoveThumb_DragCompleted;
			int index = this.visualChildren.Add(this.moveThumb);

			// create resizing thumbs
			if (this.TopLeftHandleEnabled)
			{
				this.topLeftHandle = CreateHandleThumb(appearance);
				this.topLeftHandle.Cursor = Cursors.SizeNWSE;
				// The Tag identifies the handle for the shared ResizeHandle_* handlers, whose
				// switches map each AspectTree value to one start, one delta and one completion
				// method. The other seven handles follow the same pattern with their own cursor
				// and Tag.
				this.topLeftHandle.Tag = AspectTree.lockID;
				this.topLeftHandle.DragStarted += this.ResizeHandle_DragStarted;
				this.topLeftHandle.DragDelta += this.ResizeHandle_DragDelta;
				this.topLeftHandle.DragCompleted += this.ResizeHandle_DragCompleted;
				index = this.visualChildren.Add(this.topLeftHandle);
			}

			if (this.TopMiddleHandleEnabled)
			{
				this.topMiddleHandle = CreateHandleThumb(appearance);
				this.topMiddleHandle.Cursor = Cursors.SizeNS;
				this.topMiddleHandle.Tag = AspectTree.activeVariable;
				this.topMiddleHandle.DragStarted += this.ResizeHandle_DragStarted;
				this.topMiddleHandle.DragDelta += this.ResizeHandle_DragDelta;
				this.topMiddleHandle.DragCompleted += this.ResizeHandle_DragCompleted;
				index = this.visualChildren.Add(this.topMiddleHandle);
			}

			if (this.TopRightHandleEnabled)
			{
				this.topRightHandle = CreateHandleThumb(appearance);
				this.topRightHandle.Cursor = Cursors.SizeNESW;
				this.topRightHandle.Tag = AspectTree.valuesHandle;
				this.topRightHandle.DragStarted += this.ResizeHandle_DragStarted;
				this.topRightHandle.DragDelta += this.ResizeHandle_DragDelta;
				this.topRightHandle.DragCompleted += this.ResizeHandle_DragCompleted;
				index = this.visualChildren.Add(this.topRightHandle);
			}

			if (this.MiddleRightHandleEnabled)
			{
				this.middleRightHandle = CreateHandleThumb(appearance);
				this.middleRightHandle.Cursor = Cursors.SizeWE;
				this.middleRightHandle.Tag = AspectTree.handlerCollection;
				this.middleRightHandle.DragStarted += this.ResizeHandle_DragStarted;
				this.middleRightHandle.DragDelta += this.ResizeHandle_DragDelta;
				this.middleRightHandle.DragCompleted += this.ResizeHandle_DragCompleted;
				index = this.visualChildren.Add(this.middleRightHandle);
			}

			if (this.BottomRightHandleEnabled)
			{
				this.bottomRightHandle = CreateHandleThumb(appearance);
				this.bottomRightHandle.Cursor = Cursors.SizeNWSE;
				this.bottomRightHandle.Tag = AspectTree.timerSet;
				this.bottomRightHandle.DragStarted += this.ResizeHandle_DragStarted;
				this.bottomRightHandle.DragDelta += this.ResizeHandle_DragDelta;
				this.bottomRightHandle.DragCompleted += this.ResizeHandle_DragCompleted;
				index = this.visualChildren.Add(this.bottomRightHandle);
			}

			if (this.BottomMiddleHandleEnabled)
			{
				this.bottomMiddleHandle = CreateHandleThumb(appearance);
				this.bottomMiddleHandle.Cursor = Cursors.SizeNS;
				this.bottomMiddleHandle.Tag = AspectTree.lockCount;
				this.bottomMiddleHandle.DragStarted += this.ResizeHandle_DragStarted;
				this.bottomMiddleHandle.DragDelta += this.ResizeHandle_DragDelta;
				this.bottomMiddleHandle.DragCompleted += this.ResizeHandle_DragCompleted;
				index = this.visualChildren.Add(this.bottomMiddleHandle);
			}

			if (this.BottomLeftHandleEnabled)
			{
				this.bottomLeftHandle = CreateHandleThumb(appearance);
				this.bottomLeftHandle.Cursor = Cursors.SizeNESW;
				this.bottomLeftHandle.Tag = AspectTree.address;
				this.bottomLeftHandle.DragStarted += this.ResizeHandle_DragStarted;
				this.bottomLeftHandle.DragDelta += this.ResizeHandle_DragDelta;
				this.bottomLeftHandle.DragCompleted += this.ResizeHandle_DragCompleted;
				index = this.visualChildren.Add(this.bottomLeftHandle);
			}

			if (this.MiddleLeftHandleEnabled)
			{
				this.middleLeftHandle = CreateHandleThumb(appearance);
				this.middleLeftHandle.Cursor = Cursors.SizeWE;
				this.middleLeftHandle.Tag = AspectTree.cancelCollection;
				this.middleLeftHandle.DragStarted += this.ResizeHandle_DragStarted;
				this.middleLeftHandle.DragDelta += this.ResizeHandle_DragDelta;
				this.middleLeftHandle.DragCompleted += this.ResizeHandle_DragCompleted;
				index = this.visualChildren.Add(this.middleLeftHandle);
			}
		}

		/// <summary>
		/// Gets the Visual child at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the requested child element in the collection.</param>
		/// <returns>The requested child element. This should not return null if the input index has a valid range.</returns>
		protected override Visual GetVisualChild(int index)
		{
			return this.visualChildren[index];
		}

		/// <summary>
		///  Arranges the content of a Adorner element.
		/// </summary>
		/// <param name="finalSize">The final size that the Adorner uses to arrange itself and its children.</param>
		/// <returns>The actual size that is required to arrange content.</returns>
		protected override Size ArrangeOverride(Size finalSize)
		{
			if (this.arrangeThumbs)
			{
				// Positions are derived from the element's DesiredSize placed at the origin, not
				// from finalSize.
				Rect adornedBroder = new Rect(this.AdornedElement.DesiredSize);
				// The move thumb grows by adornerOffset on each side. For an element of 100x50
				// this gives the rectangle (-6,-6,112,62).
				this.moveThumb.Arrange(
					new Rect(
						-this.adornerOffset,
						-this.adornerOffset,
						adornedBroder.Width + 2 * this.adornerOffset,
						adornedBroder.Height + 2 * this.adornerOffset));
				if (this.TopLeftHandleEnabled)
				{
					// Occupies (-12,-12) to (0,0), sitting diagonally outside the top-left corner.
					this.topLeftHandle.Arrange(new Rect(-HandleSize, -HandleSize, HandleSize, HandleSize));
				}

				if (this.TopMiddleHandleEnabled)
				{
					// With a width of 100, x = 50-6 = 44, so the 12-wide handle spans 44 to 56 and
					// is centred on 50.
					this.topMiddleHandle.Arrange(new Rect(adornedBroder.Width / 2 - this.adornerOffset, -HandleSize, HandleSize, HandleSize));
				}

				if (this.TopRightHandleEnabled)
				{
					this.topRightHandle.Arrange(new Rect(adornedBroder.Width, -HandleSize, HandleSize, HandleSize));
				}

				if (this.MiddleRightHandleEnabled)
				{
					this.middleRightHandle.Arrange(new Rect(adornedBroder.Width, adornedBroder.Height / 2 - this.adornerOffset, HandleSize, HandleSize));
				}

				if (this.BottomRightHandleEnabled)
				{
					this.bottomRightHandle.Arrange(new Rect(adornedBroder.Width, adornedBroder.Height, HandleSize, HandleSize));
				}

				if (this.BottomMiddleHandleEnabled)
				{
					this.bottomMiddleHandle.Arrange(new Rect(adornedBroder.Width / 2 - this.adornerOffset, adornedBroder.Height, HandleSize, HandleSize));
				}

				if (this.BottomLeftHandleEnabled)
				{
					this.bottomLeftHandle.Arrange(new Rect(-HandleSize, adornedBroder.Height, HandleSize, HandleSize));
				}

				if (this.MiddleLeftHandleEnabled)
				{
					this.middleLeftHandle.Arrange(new Rect(-HandleSize, adornedBroder.Height / 2 - this.adornerOffset, HandleSize, HandleSize));
				}
			}

			// The thumbs are arranged directly above; the base result supplies the size returned
			// to layout.
			return base.ArrangeOverride(finalSize);
		}

		private void MoveThumb_DragStarted(object sender, DragStartedEventArgs e)
		{
			PartitionStack editorPage = this.AdornedElement as PartitionStack;
			// This maps the move thumb's origin through screen coordinates into ExitDomain
			// coordinates. Adding the drag-start offset gives the pointer position in ExitDomain
			// space, which is passed to HideDrive.
			Point topLeftScreenPoint = this.moveThumb.PointToScreen(new Point(0, 0));
			topLeftScreenPoint = editorPage.HideStore.ExitDomain.PointFromScreen(topLeftScreenPoint);
			topLeftScreenPoint.X = topLeftScreenPoint.X + e.HorizontalOffset;
			topLeftScreenPoint.Y = topLeftScreenPoint.Y + e.VerticalOffset;
			bool handled = (editorPage.HideStore.ExitDomain.InteractionHandler as SymbolOptions).HideDrive(topLeftScreenPoint);
		}
		
		/// <summary>
		/// The raw horizontal and vertical changes are forwarded without any coordinate conversion.
		/// </summary>
		private void MoveThumb_DragDelta(object sender, DragDeltaEventArgs e)
		{
			(((this.AdornedElement as PartitionStack).HideStore.ExitDomain.InteractionHandler as SymbolOptions)).EditTextFile(e.HorizontalChange, e.VerticalChange);
		}
		
		private void MoveThumb_DragCompleted(object sender, DragCompletedEventArgs e)
		{
			PartitionStack editorPage = this.AdornedElement as PartitionStack;
			Point topLeftScreenPoint = this.moveThumb.PointToScreen(new Point(0, 0));
			// Unlike the drag start, no pointer offset is added, so the completion call receives
			// the move thumb's top-left in ExitDomain coordinates.
			topLeftScreenPoint = editorPage.HideStore.ExitDomain.PointFromScreen(topLeftScreenPoint);
			(editorPage.HideStore.ExitDomain.InteractionHandler as SymbolOptions).IncreaseImage(topLeftScreenPoint);
		}
		
		private void ResizeHandle_DragStarted(object sender, DragStartedEventArgs e)
		{
			PartitionStack editorPage = this.AdornedElement as PartitionStack;
			SymbolOptions context = editorPage.HideStore.ExitDomain.InteractionHandler as SymbolOptions;
			// The base point is the move thumb's origin even for resize drags. The offset added
			// below comes from the handle being dragged.
			Point topLeftScreenPoint = this.moveThumb.PointToScreen(new Point(0, 0));
			topLeftScreenPoint = editorPage.HideStore.ExitDomain.PointFromScreen(topLeftScreenPoint);
			topLeftScreenPoint.X = topLeftScreenPoint.X + e.HorizontalOffset;
			topLeftScreenPoint.Y = topLeftScreenPoint.Y + e.VerticalOffset;

			// Unboxes the AspectTree value that CreateThumbs stored in the handle's Tag. Values
			// outside the eight cases fall through to default and do nothing.
			switch ((AspectTree)(sender as Thumb).Tag)
			{
				case AspectTree.lockID:
					//toplefthandle
					context.CleanForm(topLeftScreenPoint);
					break;
				case AspectTree.activeVariable:
					// topmiddlehandle
					context.EditDockingPane(topLeftScreenPoint);
					break;
				case AspectTree.valuesHandle:
					// toprighthandle
					context.ReduceCommand(topLeftScreenPoint);
					break;
				case AspectTree.handlerCollection:
					// rightmiddlehandle
					context.DisposeOutline(topLeftScreenPoint);
					break;
				case AspectTree.timerSet:
					// bottomrighthandle
					context.NavigateDatabase(topLeftScreenPoint);
					break;
				case AspectTree.lockCount:
					// bottommiddlehandle
					context.FormatQueue(topLeftScreenPoint);
					break;
				case AspectTree.address:
					// bottomlefthandle
					context.CloneResource(topLeftScreenPoint);
					break;
				case AspectTree.cancelCollection:
					// middlelefthandle 
					context.ExtractControl(topLeftScreenPoint);
					break;
				default:
					break;
			}
		}

		private void ResizeHandle_DragDelta(object sender, DragDeltaEventArgs e)
		{
			// Each handle's change is routed to its own method by the same Tag mapping used at
			// drag start.
			SymbolOptions context = (this.AdornedElement as PartitionStack).HideStore.ExitDomain.InteractionHandler as SymbolOptions;

			switch ((AspectTree)(sender as Thumb).Tag)
			{
				case AspectTree.lockID:
					// toplefthandle
					context.BuildMemory(e.HorizontalChange, e.VerticalChange);
					break;
				case AspectTree.activeVariable:
					// topmiddlehandle
					context.AllocatePath(e.HorizontalChange, e.VerticalChange);
					break;
				case AspectTree.valuesHandle:
					// toprighthandle
					context.InsertBitmap(e.HorizontalChange, e.VerticalChange);
					break;
				case AspectTree.handlerCollection:
					// rightmiddlehandle
					context.CopyView(e.HorizontalChange, e.VerticalChange);
					break;
				case AspectTree.timerSet:
					// bottomrighthandle
					context.JoinDatabase(e.HorizontalChange, e.VerticalChange);
					break;
				case AspectTree.lockCount:
					// bottommiddlehandle
					context.ShowIcon(e.HorizontalChange, e.VerticalChange);
					break;
				case AspectTree.address:
					// bottomlefthandle
					context.OrderLine(e.HorizontalChange, e.VerticalChange);
					break;
				case AspectTree.cancelCollection:
					// middlelefthandle 
					context.SavePath(e.HorizontalChange, e.VerticalChange);
					break;
				default:
					break;
			}
		}

		private void ResizeHandle_DragCompleted(object sender, DragCompletedEventArgs e)
		{
			PartitionStack editorPage = this.AdornedElement as PartitionStack;
			SymbolOptions context = editorPage.HideStore.ExitDomain.InteractionHandler as SymbolOptions;
			// As with the move thumb's completion, no drag offset is added here.
			var topLeftScreenPoint = this.moveThumb.PointToScreen(new Point(0, 0));
			topLeftScreenPoint = editorPage.HideStore.ExitDomain.PointFromScreen(topLeftScreenPoint);

			switch ((AspectTree)(sender as Thumb).Tag)
			{
				case AspectTree.lockID:
					// toplefthandle
					context.PublishActivity(topLeftScreenPoint);
					break;
				case AspectTree.activeVariable:
					// topmiddlehandle
					context.ChangeAddin(topLeftScreenPoint);
					break;
				case AspectTree.valuesHandle:
					// toprighthandle
					context.FindPackage(topLeftScreenPoint);
					break;
				case AspectTree.handlerCollection:
					// rightmiddlehandle
					context.ListStub(topLeftScreenPoint);
					break;
				case AspectTree.timerSet:
					// bottomrighthandle
					context.SaveOptions(topLeftScreenPoint);
					break;
				case AspectTree.lockCount:
					// bottommiddlehandle
					context.LoadSolution(topLeftScreenPoint);
					break;
				case AspectTree.address:
					// bottomlefthandle
					context.AttachBuilder(topLeftScreenPoint);
					break;
				case AspectTree.cancelCollection:
					// middlelefthandle 
					context.ReducePlugin(topLeftScreenPoint);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// The move thumb always exists after construction, so it is unhooked unconditionally.
		/// Handle fields stay null for handles whose bit was clear, hence the null checks.
		/// Unhooking drops the thumbs' references to this adorner's methods.
		/// </summary>
		internal virtual void DetachEventHandlers()
		{
			this.moveThumb.DragStarted -= this.MoveThumb_DragStarted;
			this.moveThumb.DragDelta -= this.MoveThumb_DragDelta;
			this.moveThumb.DragCompleted -= this.MoveThumb_DragCompleted;
			if (this.topLeftHandle != null)
			{
				this.topLeftHandle.DragStarted -= this.ResizeHandle_DragStarted;
				this.topLeftHandle.DragDelta -= this.ResizeHandle_DragDelta;
				this.topLeftHandle.DragCompleted -= this.ResizeHandle_DragCompleted;
			}
			if (this.topMiddleHandle != null)
			{
				this.topMiddleHandle.DragStarted -= this.ResizeHandle_DragStarted;
				this.topMiddleHandle.DragDelta -= this.ResizeHandle_DragDelta;
				this.topMiddleHandle.DragCompleted -= this.ResizeHandle_DragCompleted;
			}
			if (this.topRightHandle != null)
			{
				this.topRightHandle.DragStarted -= this.ResizeHandle_DragStarted;
				this.topRightHandle.DragDelta -= this.ResizeHandle_DragDelta;
				this.topRightHandle.DragCompleted -= this.ResizeHandle_DragCompleted;
			}
			if (this.middleRightHandle != null)
			{
				this.middleRightHandle.DragStarted -= this.ResizeHandle_DragStarted;
				this.middleRightHandle.DragDelta -= this.ResizeHandle_DragDelta;
				this.middleRightHandle.DragCompleted -= this.ResizeHandle_DragCompleted;
			}
			if (this.bottomRightHandle != null)
			{
				this.bottomRightHandle.DragStarted -= this.ResizeHandle_DragStarted;
				this.bottomRightHandle.DragDelta -= this.ResizeHandle_DragDelta;
				this.bottomRightHandle.DragCompleted -= this.ResizeHandle_DragCompleted;
			}
			if (this.bottomMiddleHandle != null)
			{
				this.bottomMiddleHandle.DragStarted -= this.ResizeHandle_DragStarted;
				this.bottomMiddleHandle.DragDelta -= this.ResizeHandle_DragDelta;
				this.bottomMiddleHandle.DragCompleted -= this.ResizeHandle_DragCompleted;
			}
			if (this.bottomLeftHandle != null)
			{
				this.bottomLeftHandle.DragStarted -= this.ResizeHandle_DragStarted;
				this.bottomLeftHandle.DragDelta -= this.ResizeHandle_DragDelta;
				this.bottomLeftHandle.DragCompleted -= this.ResizeHandle_DragCompleted;
			}
			if (this.middleLeftHandle != null)
			{
				this.middleLeftHandle.DragStarted -= this.ResizeHandle_DragStarted;
				this.middleLeftHandle.DragDelta -= this.ResizeHandle_DragDelta;
				this.middleLeftHandle.DragCompleted -= this.ResizeHandle_DragCompleted;
			}
		}

		/// <summary>
		/// Mouse right button up event handler.
		/// </summary>
		/// <param name="e">Mouse event arguments.</param>
		protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
		{
			// The base handling runs first. The default annotation context menu is shown only when
			// ExitDomain enables it, but the click event args below are built and passed on in
			// every case.
			base.OnMouseRightButtonUp(e);
			ActivityResolver rendererWpfImpl = (this.AdornedElement as PartitionStack).HideStore as ActivityResolver;
			if (rendererWpfImpl.ExitDomain.ShowDefaultAnnotationContextMenu)
			{
				rendererWpfImpl.ExitDomain.HideOutline(rendererWpfImpl.HideDrive);
			}
			// The click is taken relative to PagesView. Each coordinate is passed through
			// InsertEmulator, and HideOutline.EditForm turns the pair into a visual page point.
			// The page then converts that point to a standard PDF point. All three points and the
			// button go into the event args.
			Point screenPoint = e.GetPosition(rendererWpfImpl.ExitDomain.PagesView);
			PdfPage pdfPage = rendererWpfImpl.HideOutline.UncheckComponent.Page;
			PdfPoint visualPoint = rendererWpfImpl.HideOutline.EditForm(rendererWpfImpl.ExitDomain.InsertEmulator(screenPoint.X), rendererWpfImpl.ExitDomain.InsertEmulator(screenPoint.Y));
			PdfPoint pdfPoint = pdfPage.ConvertVisualPointToStandardPoint(visualPoint);
			PdfVisualAnnotationClickEventArgs eventArgs = new PdfVisualAnnotationClickEventArgs(rendererWpfImpl.HideDrive, screenPoint, visualPoint, pdfPoint, e.ChangedButton);
			rendererWpfImpl.ExitDomain.RebuildActivator(eventArgs);
		}
	}
}
