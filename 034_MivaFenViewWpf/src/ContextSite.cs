/*
 * Adorns a PartitionScope with a move thumb that covers the element plus a margin, and with up to
 * eight 12×12 resize thumbs chosen by bits in the handle mask. Drag events go to the view's active
 * interaction handler, cast to FormEventArgs. The move thumb calls its own methods. All resize
 * thumbs share one set of handlers, which pick a method by the ConnectionManager value in the
 * thumb's Tag. Points sent to the handler are the move thumb's origin, taken through screen space
 * into view coordinates.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Input;

using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
	internal class ContextSite : Adorner
	{
		/// <summary>
		/// Bit flags for outputHeader, one per resize thumb, placed by ArrangeOverride: 0x80
		/// top-left, 0x40 top-middle, 0x20 top-right, 0x10 right-middle, 0x08 bottom-right, 0x04
		/// bottom-middle, 0x02 bottom-left, 0x01 left-middle. syncObject (0xFF) sets all eight.
		/// valuesEnabled (0x0C) is the bottom-right and bottom-middle bits together.
		/// </summary>
		internal const int valuesEnabled = 0x0C, 
							optionsCollection = 0x80,
							currentMessage = 0x40,
							currentLog = 0x20,
							firstId = 0x10,
							parentFilter = 0x08,
							colorHandle = 0x04,
							fontInitialized = 0x02,
							activeCategory = 0x01,
							syncObject = 0xFF;

		/// <summary>
		/// Visual children in the order they were added: the move thumb first, then each enabled
		/// resize thumb. Later children draw on top of earlier ones.
		/// </summary>
		protected VisualCollection parentAddress;

		/// <summary>
		/// Resize thumbs, one per flag bit. Each stays null when its bit is clear, and FreeMemory
		/// relies on that.
		/// </summary>
		protected Thumb urlDisposed;
		protected Thumb urlLength;
		protected Thumb optionsHeader;
		protected Thumb keywordsID;
		protected Thumb syncObjectDisposed;
		protected Thumb colorAvailable;
		protected Thumb captionHandle;
		protected Thumb optionsLength;
		/// <summary>
		/// The move thumb; TestCommand always creates it, so it is never null after construction.
		/// </summary>
		protected Thumb logSet;
		/// <summary>
		/// ArrangeOverride only places the thumbs while this is true; the constructor sets it.
		/// </summary>
		protected Boolean childCategory;
		protected Int32 outputHeader;
		/// <summary>
		/// Margin around the element for the move thumb. It also centers the middle thumbs, which
		/// holds only while the hard-coded thumb size of 12 equals twice this value.
		/// </summary>
		protected Int32 parentSession;

		internal ContextSite(PartitionScope owner, Int32 handles, Boolean extended)
			:
			base(owner)
		{
			// The mask must be stored before TestCommand runs, because TestCommand reads it
			// through the flag properties to decide which thumbs to build.
			childCategory = true;
			outputHeader = handles;
			parentSession = 6;
			this.parentAddress = new VisualCollection(this);
			// Requires the owner's view to be a PdfDocumentView; its selection rectangle
			// appearance styles every thumb.
			TestCommand((owner.CloneSymbol.ResolvePath as PdfDocumentView).AnnotationSelectionRectangleAppearance, extended);
			// A zero delay makes the tooltip set in OnMouseEnter appear as soon as the pointer
			// enters.
			System.Windows.Controls.ToolTipService.SetInitialShowDelay(this, 0);
		}

		protected override Int32 VisualChildrenCount
		{
			get { return this.parentAddress.Count; }
		}

		/// <summary>
		/// Setting the mask does not rebuild the thumbs; the children change only when TestCommand
		/// runs again.
		/// </summary>
		internal Int32 ShowComponent
		{
			get { return this.outputHeader; }
			set { this.outputHeader = value; }
		}

		/// <summary>
		/// Each flag property tests one bit. For example, a mask of 0x0C makes PrintNode and
		/// TestProcess true and the other six false.
		/// </summary>
		internal Boolean ListDevice { get { return ((this.outputHeader & optionsCollection) == optionsCollection); } }


		internal Boolean ShowDomain { get { return ((this.outputHeader & currentMessage) == currentMessage); } }


		internal Boolean JoinToolbox { get { return ((this.outputHeader & currentLog) == currentLog); } }


		internal Boolean ExitProject { get { return ((this.outputHeader & firstId) == firstId); } }


		internal Boolean PrintNode { get { return ((this.outputHeader & parentFilter) == parentFilter); } }


		internal Boolean TestProcess { get { return ((this.outputHeader & colorHandle) == colorHandle); } }


		internal Boolean ClearConnection { get { return ((this.outputHeader & fontInitialized) == fontInitialized); } }


		internal Boolean AddToolbar { get { return ((this.outputHeader & activeCategory) == activeCategory); } }


		/// <summary>
		/// Exposes the margin, which is 6 after construction.
		/// </summary>
		internal Int32 EditRegistry { get { return this.parentSession; } }


		protected override void OnMouseEnter(System.Windows.Input.MouseEventArgs e)
		{
			base.OnMouseEnter(e);
			PartitionScope control = this.AdornedElement as PartitionScope;
			// The tooltip is recomputed from the adorned control on each enter and cleared on
			// leave, so it never shows stale text.
			this.ToolTip = control.ResolveAction(control.CloneSymbol as ConnectionScope);
		}


		protected override void OnMouseLeave(System.Windows.Input.MouseEventArgs e)
		{
			base.OnMouseLeave(e);
			this.ToolTip = null;
		}

		/// <summary>
		/// Factory for each resize thumb. The base returns a plain Thumb; an override can give the
		/// thumb a look derived from appearance.
		/// </summary>
		internal virtual Thumb ReplaceProcess(PathVisualAppearance appearance)
		{
			return new Thumb();
		}

		protected virtual void TestCommand(PathVisualAppearance appearance, Boolean extended)
		{
			// Clearing first lets a later call rebuild the children without duplicating them.
			this.parentAddress.Clear();
			PartitionScope control = this.AdornedElement as PartitionScope;

			// Added first, so it sits beneath every resize thumb and they stay clickable over it.
			this.logSet = new DeploymentEditor(control, appearance, extended);
			this.logSet.Cursor = Cursors.SizeAll;
			this.logSet.DragStarted += new DragStartedEventHandler(MoveThumb_DragStarted);
			this.logSet.DragDelta += new DragDeltaEventHandler(MoveThumb_DragDelta);
			this.logSet.DragCompleted += new DragCompletedEventHandler(MoveThumb_DragCompleted);

			Int32 n = this.parentAddress.Add(logSet);

			if (ListDevice)
			{
				this.urlDisposed = ReplaceProcess(appearance);
				this.urlDisposed.Cursor = Cursors.SizeNWSE;
				// The Tag is the key that ResizeHandle_DragStarted, DragDelta and DragCompleted
				// switch on. All eight resize thumbs share those three handlers.
				this.urlDisposed.Tag = ConnectionManager.fontInitialized;
				this.urlDisposed.DragStarted += new DragStartedEventHandler(ResizeHandle_DragStarted);
				this.urlDisposed.DragDelta += new DragDeltaEventHandler(ResizeHandle_DragDelta);
				this.urlDisposed.DragCompleted += new DragCompletedEventHandler(ResizeHandle_DragCompleted);
				Int32 i = this.parentAddress.Add(urlDisposed);
			}
			if (ShowDomain)
			{
				this.urlLength = ReplaceProcess(appearance);
				this.urlLength.Cursor = Cursors.SizeNS;
				this.urlLength.Tag = ConnectionManager.parentFilter;
				this.urlLength.DragStarted += new DragStartedEventHandler(ResizeHandle_DragStarted);
				this.urlLength.DragDelta += new DragDeltaEventHandler(ResizeHandle_DragDelta);
				this.urlLength.DragCompleted += new DragCompletedEventHandler(ResizeHandle_DragCompleted);
				Int32 j = this.parentAddress.Add(urlLength);
			}
			if (JoinToolbox)
			{
				this.optionsHeader = ReplaceProcess(appearance);
				this.optionsHeader.Cursor = Cursors.SizeNESW;
				this.optionsHeader.Tag = ConnectionManager.activeCategory;
				this.optionsHeader.DragStarted += new DragStartedEventHandler(ResizeHandle_DragStarted);
				this.optionsHeader.DragDelta += new DragDeltaEventHandler(ResizeHandle_DragDelta);
				this.optionsHeader.DragCompleted += new DragCompletedEventHandler(ResizeHandle_DragCompleted);
				this.parentAddress.Add(optionsHeader);
			}
			if (ExitProject)
			{
				this.keywordsID = ReplaceProcess(appearance);
				this.keywordsID.Cursor = Cursors.SizeWE;
				this.keywordsID.Tag = ConnectionManager.firstId;
				this.keywordsID.DragStarted += new DragStartedEventHandler(ResizeHandle_DragStarted);
				this.keywordsID.DragDelta += new DragDeltaEventHandler(ResizeHandle_DragDelta);
				this.keywordsID.DragCompleted += new DragCompletedEventHandler(ResizeHandle_DragCompleted);
				this.parentAddress.Add(keywordsID);
			}
			if (PrintNode)
			{
				this.syncObjectDisposed = ReplaceProcess(appearance);
				this.syncObjectDisposed.Cursor = Cursors.SizeNWSE;
				this.syncObjectDisposed.Tag = ConnectionManager.parentAddress;
				this.syncObjectDisposed.DragStarted += new DragStartedEventHandler(ResizeHandle_DragStarted);
				this.syncObjectDisposed.DragDelta += new DragDeltaEventHandler(ResizeHandle_DragDelta);
				this.syncObjectDisposed.DragCompleted += new DragCompletedEventHandler(ResizeHandle_DragCompleted);
				this.parentAddress.Add(syncObjectDisposed);
			}
			if (TestProcess)
			{
				this.colorAvailable = ReplaceProcess(appearance);
				this.colorAvailable.Cursor = Cursors.SizeNS;
				this.colorAvailable.Tag = ConnectionManager.colorHandle;
				this.colorAvailable.DragStarted += new DragStartedEventHandler(ResizeHandle_DragStarted);
				this.colorAvailable.DragDelta += new DragDeltaEventHandler(ResizeHandle_DragDelta);
				this.colorAvailable.DragCompleted += new DragCompletedEventHandler(ResizeHandle_DragCompleted);
				Int32 k = this.parentAddress.Add(colorAvailable);
			}
			if (ClearConnection)
			{
				this.captionHandle = ReplaceProcess(appearance);
				this.captionHandle.Cursor = Cursors.SizeNESW;
				this.captionHandle.Tag = ConnectionManager.syncObject;
				this.captionHandle.DragStarted += new DragStartedEventHandler(ResizeHandle_DragStarted);
				this.captionHandle.DragDelta += new DragDeltaEventHandler(ResizeHandle_DragDelta);
				this.captionHandle.DragCompleted += new DragCompletedEventHandler(ResizeHandle_DragCompleted);
				Int32 s = this.parentAddress.Add(captionHandle);
			}
			if (AddToolbar)
			{
				this.optionsLength = ReplaceProcess(appearance);
				this.optionsLength.Cursor = Cursors.SizeWE;
				this.optionsLength.Tag = ConnectionManager.currentLog;
				this.optionsLength.DragStarted += new DragStartedEventHandler(ResizeHandle_DragStarted);
				this.optionsLength.DragDelta += new DragDeltaEventHandler(ResizeHandle_DragDelta);
				this.optionsLength.DragCompleted += new DragCompletedEventHandler(ResizeHandle_DragCompleted);
				Int32 e = this.parentAddress.Add(optionsLength);
			}
		}

		protected override Visual GetVisualChild(Int32 index)
		{
			return this.parentAddress[index];
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			if (childCategory)
			{
				// Positions come from the element's DesiredSize, not finalSize. For a 100×40
				// element and a margin of 6: move thumb (−6, −6, 112, 52), top-middle (44, −12),
				// right-middle (100, 14), bottom-right (100, 40), bottom-left (−12, 40).
				Rect adornee = new Rect(this.AdornedElement.DesiredSize);

				this.logSet.Arrange(new Rect(-this.parentSession, -this.parentSession, (adornee.Width + (2 * this.parentSession)), (adornee.Height + (2 * this.parentSession))));

				if (ListDevice)
				{
					// Corner thumbs sit wholly outside the element and touch its corner.
					this.urlDisposed.Arrange(new Rect(-12, -12, 12, 12));
				}
				if (ShowDomain)
				{
					this.urlLength.Arrange(new Rect((adornee.Width / 2) - this.parentSession, -12, 12, 12));
				}
				if (JoinToolbox)
				{
					this.optionsHeader.Arrange(new Rect(adornee.Width, -12, 12, 12));
				}
				if (ExitProject)
				{
					this.keywordsID.Arrange(new Rect(adornee.Width, (adornee.Height / 2) - this.parentSession, 12, 12));
				}
				if (PrintNode)
				{
					this.syncObjectDisposed.Arrange(new Rect(adornee.Width, adornee.Height, 12, 12));
				}
				if (TestProcess)
				{
					this.colorAvailable.Arrange(new Rect((adornee.Width / 2) - this.parentSession, adornee.Height, 12, 12));
				}
				if (ClearConnection)
				{
					this.captionHandle.Arrange(new Rect(-12, adornee.Height, 12, 12));
				}
				if (AddToolbar)
				{
					this.optionsLength.Arrange(new Rect(-12, (adornee.Height / 2) - this.parentSession, 12, 12));
				}
			}
			return base.ArrangeOverride(finalSize);
		}

		private void MoveThumb_DragStarted(Object sender, DragStartedEventArgs e)
		{
			PartitionScope owner = this.AdornedElement as PartitionScope;

			// Start point: the move thumb's origin, taken to screen coordinates and mapped into
			// the view with PointFromScreenEx, plus the press offset inside the thumb.
			System.Windows.Point pageOffset = this.logSet.PointToScreen(new System.Windows.Point(0, 0));
			pageOffset = owner.CloneSymbol.ResolvePath.PointFromScreenEx(pageOffset);
			pageOffset.X = pageOffset.X + e.HorizontalOffset;
			pageOffset.Y = pageOffset.Y + e.VerticalOffset;

			// Requires ActiveInteractionHandler to be a FormEventArgs; the same cast is made in
			// every drag handler.
			Boolean edit = (owner.CloneSymbol.ResolvePath.ActiveInteractionHandler  as FormEventArgs).EnableImage(pageOffset);
		}


		/// <summary>
		/// The drag deltas pass straight through in thumb units, with no coordinate conversion.
		/// </summary>
		private void MoveThumb_DragDelta(Object sender, DragDeltaEventArgs e)
		{
			PartitionScope owner = this.AdornedElement as PartitionScope;

			(owner.CloneSymbol.ResolvePath.ActiveInteractionHandler as FormEventArgs).InsertNode(e.HorizontalChange, e.VerticalChange);
		}


		private void MoveThumb_DragCompleted(Object sender, DragCompletedEventArgs e)
		{
			PartitionScope owner = this.AdornedElement as PartitionScope;

			// The end point is the move thumb's origin alone, without the press offsets added at
			// drag start.
			System.Windows.Point pageOffset = this.logSet.PointToScreen(new System.Windows.Point(0, 0));
			pageOffset = owner.CloneSymbol.ResolvePath.PointFromScreenEx(pageOffset);
			(owner.CloneSymbol.ResolvePath.ActiveInteractionHandler as FormEventArgs).ProcessCondition(pageOffset);
		}


		private void ResizeHandle_DragStarted(Object sender, DragStartedEventArgs e)
		{
			PartitionScope owner = this.AdornedElement as PartitionScope;
			FormEventArgs handler = owner.CloneSymbol.ResolvePath.ActiveInteractionHandler as FormEventArgs;

			// Even for a resize thumb, the base is the move thumb's origin. The offsets added next
			// come from the press inside the dragged resize thumb.
			System.Windows.Point pageOffset = this.logSet.PointToScreen(new System.Windows.Point(0, 0));
			pageOffset = owner.CloneSymbol.ResolvePath.PointFromScreenEx(pageOffset);
			pageOffset.X = pageOffset.X + e.HorizontalOffset;
			pageOffset.Y = pageOffset.Y + e.VerticalOffset;

			// The Tag is cast back to ConnectionManager. A value not listed matches no case, and
			// no handler method is called.
			switch ((ConnectionManager)(sender as Thumb).Tag)
			{
				case ConnectionManager.fontInitialized:
					handler.DisconnectServer(pageOffset);
					break;
				case ConnectionManager.parentFilter:
					handler.JoinCondition(pageOffset);
					break;
				case ConnectionManager.activeCategory:
					handler.JoinNode(pageOffset);
					break;
				case ConnectionManager.firstId:
					handler.IncreaseEmulator(pageOffset);
					break;
				case ConnectionManager.parentAddress:
					handler.OrderCommand(pageOffset);
					break;
				case ConnectionManager.colorHandle:
					handler.CloseStore(pageOffset);
					break;
				case ConnectionManager.syncObject:
					handler.ListDialog(pageOffset);
					break;
				case ConnectionManager.currentLog:
					handler.ShowContext(pageOffset);
					break;
			}
		}


		private void ResizeHandle_DragDelta(Object sender, DragDeltaEventArgs e)
		{
			PartitionScope owner = this.AdornedElement as PartitionScope;
			FormEventArgs handler = owner.CloneSymbol.ResolvePath.ActiveInteractionHandler as FormEventArgs;

			// The same Tag keys choose the delta method. Each handle calls one method per drag
			// phase: start, delta and completion.
			switch ((ConnectionManager)(sender as Thumb).Tag)
			{
				case ConnectionManager.fontInitialized:
					handler.BuildToolbar(e.HorizontalChange, e.VerticalChange);
					break;
				case ConnectionManager.parentFilter:
					handler.ReduceWindow(e.HorizontalChange, e.VerticalChange);
					break;
				case ConnectionManager.activeCategory:
					handler.SortPane(e.HorizontalChange, e.VerticalChange);
					break;
				case ConnectionManager.firstId:
					handler.ReduceSymbol(e.HorizontalChange, e.VerticalChange);
					break;
				case ConnectionManager.parentAddress:
					handler.DetachResource(e.HorizontalChange, e.VerticalChange);
					break;
				case ConnectionManager.colorHandle:
					handler.EditTemplate(e.HorizontalChange, e.VerticalChange);
					break;
				case ConnectionManager.syncObject:
					handler.JoinIcon(e.HorizontalChange, e.VerticalChange);
					break;
				case ConnectionManager.currentLog:
					handler.TestCondition(e.HorizontalChange, e.VerticalChange);
					break;
			}
		}

		private void ResizeHandle_DragCompleted(Object sender, DragCompletedEventArgs e)
		{
			PartitionScope owner = this.AdornedElement as PartitionScope;
			FormEventArgs handler = owner.CloneSymbol.ResolvePath.ActiveInteractionHandler as FormEventArgs;

			// As in MoveThumb_DragCompleted, no press offset is added to the completion point.
			System.Windows.Point pageOffset = this.logSet.PointToScreen(new System.Windows.Point(0, 0));
			// Uses PointFromScreenEx, as in the other drag handlers.
			pageOffset = owner.CloneSymbol.ResolvePath.PointFromScreenEx(pageOffset);

			switch ((ConnectionManager)(sender as Thumb).Tag)
			{
				case ConnectionManager.fontInitialized:
					handler.DisablePlugin(pageOffset);
					break;
				case ConnectionManager.parentFilter:
					handler.HideNetwork(pageOffset);
					break;
				case ConnectionManager.activeCategory:
					handler.ChangeConfig(pageOffset);
					break;
				case ConnectionManager.firstId:
					handler.FindDomain(pageOffset);
					break;
				case ConnectionManager.parentAddress:
					handler.OpenStub(pageOffset);
					break;
				case ConnectionManager.colorHandle:
					handler.ListDeployment(pageOffset);
					break;
				case ConnectionManager.syncObject:
					handler.CheckConnection(pageOffset);
					break;
				case ConnectionManager.currentLog:
					handler.JoinTeltanex(pageOffset);
					break;
			}
		}

		/// <summary>
		/// Detaches every drag handler that TestCommand attached, so the thumbs no longer reference
		/// this adorner. Removal works with new delegate instances because delegates compare by
		/// target and method. Only thumbs whose flag was set exist, hence the null checks.
		/// </summary>
		internal virtual void FreeMemory()
		{
			this.logSet.DragStarted -= new DragStartedEventHandler(MoveThumb_DragStarted);
			this.logSet.DragDelta -= new DragDeltaEventHandler(MoveThumb_DragDelta);
			this.logSet.DragCompleted -= new DragCompletedEventHandler(MoveThumb_DragCompleted);

			if (this.urlDisposed != null)
			{
				this.urlDisposed.DragStarted -= new DragStartedEventHandler(ResizeHandle_DragStarted);
				this.urlDisposed.DragDelta -= new DragDeltaEventHandler(ResizeHandle_DragDelta);
				this.urlDisposed.DragCompleted -= new DragCompletedEventHandler(ResizeHandle_DragCompleted);
			}
			if (this.urlLength != null)
			{
				this.urlLength.DragStarted -= new DragStartedEventHandler(ResizeHandle_DragStarted);
				this.urlLength.DragDelta -= new DragDeltaEventHandler(ResizeHandle_DragDelta);
				this.urlLength.DragCompleted -= new DragCompletedEventHandler(ResizeHandle_DragCompleted);
			}
			if (this.optionsHeader != null)
			{
				this.optionsHeader.DragStarted -= new DragStartedEventHandler(ResizeHandle_DragStarted);
				this.optionsHeader.DragDelta -= new DragDeltaEventHandler(ResizeHandle_DragDelta);
				this.optionsHeader.DragCompleted -= new DragCompletedEventHandler(ResizeHandle_DragCompleted);
			}
			if (this.keywordsID != null)
			{
				this.keywordsID.DragStarted -= new DragStartedEventHandler(ResizeHandle_DragStarted);
				this.keywordsID.DragDelta -= new DragDeltaEventHandler(ResizeHandle_DragDelta);
				this.keywordsID.DragCompleted -= new DragCompletedEventHandler(ResizeHandle_DragCompleted);
			}
			if (this.syncObjectDisposed != null)
			{
				this.syncObjectDisposed.DragStarted -= new DragStartedEventHandler(ResizeHandle_DragStarted);
				this.syncObjectDisposed.DragDelta -= new DragDeltaEventHandler(ResizeHandle_DragDelta);
				this.syncObjectDisposed.DragCompleted -= new DragCompletedEventHandler(ResizeHandle_DragCompleted);
			}
			if (this.colorAvailable != null)
			{
				this.colorAvailable.DragStarted -= new DragStartedEventHandler(ResizeHandle_DragStarted);
				this.colorAvailable.DragDelta -= new DragDeltaEventHandler(ResizeHandle_DragDelta);
				this.colorAvailable.DragCompleted -= new DragCompletedEventHandler(ResizeHandle_DragCompleted);
			}
			if (this.captionHandle != null)
			{
				this.captionHandle.DragStarted -= new DragStartedEventHandler(ResizeHandle_DragStarted);
				this.captionHandle.DragDelta -= new DragDeltaEventHandler(ResizeHandle_DragDelta);
				this.captionHandle.DragCompleted -= new DragCompletedEventHandler(ResizeHandle_DragCompleted);
			}
			if (this.optionsLength != null)
			{
				this.optionsLength.DragStarted -= new DragStartedEventHandler(ResizeHandle_DragStarted);
				this.optionsLength.DragDelta -= new DragDeltaEventHandler(ResizeHandle_DragDelta);
				this.optionsLength.DragCompleted -= new DragCompletedEventHandler(ResizeHandle_DragCompleted);
			}
		}

		protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseRightButtonUp(e);

			// The rest of the method only runs when the owner's view is a PdfDocumentView.
			ConnectionScope owner = (this.AdornedElement as PartitionScope).CloneSymbol as ConnectionScope;
			PdfDocumentView view = owner.ResolvePath as PdfDocumentView;
			if (view != null)
			{
				// ReplaceConfig is called with the annotation only when the default context menu
				// is enabled, and before the click event is built.
				if (view.ShowDefaultAnnotationContextMenu == true)
					view.ReplaceConfig(owner.OrderProcess);

				// The pointer position relative to PagesView is scaled by AdjustSizeWithScreenDpi
				// and mapped by DisableCondition to a page point, which is then converted to a
				// standard point. All three points, the annotation and the button go to
				// view.BuildToolbar.
				System.Windows.Point visualPoint = e.GetPosition(view.PagesView);
				PdfPage page = owner.CheckAspect.EnableDockingPane.Page;
				PdfPoint pagePoint = owner.CheckAspect.DisableCondition(view.AdjustSizeWithScreenDpi(visualPoint.X), view.AdjustSizeWithScreenDpi(visualPoint.Y));
				PdfPoint standardPoint = page.ConvertVisualPointToStandardPoint(pagePoint);
				PdfVisualAnnotationClickEventArgs pdfClickEventArgs = new PdfVisualAnnotationClickEventArgs(owner.OrderProcess, visualPoint, pagePoint, standardPoint, e.ChangedButton);
				view.BuildToolbar(pdfClickEventArgs);
			}
		}
	}
}
