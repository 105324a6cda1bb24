/*
 * A NodeHelper adorner for a two-point, line-like element. OpenWindow builds a GroupInfo move
 * thumb and, depending on two flags, start and end resize handles whose shape ExtractPath
 * supplies. Each drag handler turns a thumb position into screen coordinates with PointToScreenEx
 * and forwards it, or the raw drag change, to the document's StubProvider. ArrangeOverride passes
 * the element's endpoints to the move thumb and centres the handles on them. ReplaceDirectory
 * detaches every handler that OpenWindow attached. The adorned element is read as FunctionEditor
 * in some handlers and as ToolboxSettings in others, so it must be usable as both.
 */
namespace MivaFen.View.Wpf
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Input;

	internal class ServerLayout : NodeHelper
	{
		internal ServerLayout(FunctionEditor geometriesView, int i, bool p)
			: base(geometriesView, i, p)
		{
			// Sets the inherited captionHandle to false after the base constructor has run.
			this.captionHandle = false;
		}

		protected override void OpenWindow(PathVisualAppearance visualInfo, bool p)
		{
			// Clearing first means rebuilding the thumbs does not leave the previous ones as extra
			// visual children.
			this.firstData.Clear();

			FunctionEditor view = this.AdornedElement as FunctionEditor;

			// p is the GroupInfo StartDragging flag, so the first left-button release on the new
			// thumb is ignored.
			this.activeNode = new GroupInfo(view, visualInfo, p);
			this.activeNode.Cursor = Cursors.SizeAll;
			this.activeNode.DragStarted += new DragStartedEventHandler(MoveThumb_DragStarted);
			this.activeNode.DragDelta += new DragDeltaEventHandler(MoveThumb_DragDelta);
			this.activeNode.DragCompleted += new DragCompletedEventHandler(MoveThumb_DragCompleted);

			int i = firstData.Add(this.activeNode);

			// The start handle exists only when DetachDevice is true. Its Tag is
			// QueueService.currentWrapper.
			if (this.DetachDevice)
			{
				this.filterCollection = this.ExtractPath(visualInfo);
				this.filterCollection.Cursor = Cursors.SizeNWSE;
				this.filterCollection.Tag = QueueService.currentWrapper;
				this.filterCollection.DragStarted += new DragStartedEventHandler(ResizeStartHandle_DragStarted);
				this.filterCollection.DragDelta += new DragDeltaEventHandler(ResizeStartHandle_DragDelta);
				this.filterCollection.DragCompleted += new DragCompletedEventHandler(ResizeStartHandle_DragCompleted);

				i = this.firstData.Add(this.filterCollection);
			}

			// The end handle exists only when UncheckTextFile is true. Its Tag is
			// QueueService.firstData.
			if (this.UncheckTextFile)
			{
				this.optionsInitialized = this.ExtractPath(visualInfo);
				this.optionsInitialized.Cursor = Cursors.SizeNWSE;
				this.optionsInitialized.Tag = QueueService.firstData;
				this.optionsInitialized.DragStarted += new DragStartedEventHandler(ResizeEndHandle_DragStarted);
				this.optionsInitialized.DragDelta += new DragDeltaEventHandler(ResizeEndHandle_DragDelta);
				this.optionsInitialized.DragCompleted += new DragCompletedEventHandler(ResizeEndHandle_DragCompleted);

				i = this.firstData.Add(this.optionsInitialized);
			}
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			Rect rectAdornedElement = new Rect(this.AdornedElement.DesiredSize);

			var adornedElement = this.AdornedElement as ToolboxSettings;

			// These endpoints must be handed to GroupInfo before its Arrange call, because its
			// ArrangeOverride builds the geometry from them.
			Point point1 = adornedElement.NavigateDomain;
			Point point2 = adornedElement.ToggleCondition;

			(this.activeNode as GroupInfo).SearchAspect(point1, point2);
			this.activeNode.Arrange(new Rect(0, 0, rectAdornedElement.Width, rectAdornedElement.Height));

			if (this.DetachDevice)
			{
				if (this.UncheckTextFile)
				{
					// Each handle is a 12×12 square centred on its endpoint; an endpoint at
					// (50,20) gives (44,14,12,12). The handles are arranged here only when both
					// flags are true.
					this.filterCollection.Arrange(new Rect(point1.X - 6, point1.Y - 6, 12, 12));
					this.optionsInitialized.Arrange(new Rect(point2.X - 6, point2.Y - 6, 12, 12));
				}
			}

			return base.ArrangeOverride(finalSize);
		}

		/// <summary>
		/// Takes the thumb's origin in screen space, maps it with PointToScreenEx, then adds the
		/// press offset within the thumb to get the press point, which goes to GenerateRegistry.
		/// </summary>
		private void MoveThumb_DragStarted(object sender, DragStartedEventArgs e)
		{
			FunctionEditor owner = this.AdornedElement as FunctionEditor;
			Point dragPoint = this.activeNode.PointToScreen(new Point(0, 0));

			dragPoint = owner.SortDevice.DisposeXmlFile.PointToScreenEx(dragPoint);

			dragPoint.X = dragPoint.X + e.HorizontalOffset;
			dragPoint.Y = dragPoint.Y + e.VerticalOffset;

			bool result = (owner.SortDevice.DisposeXmlFile.ActiveInteractionHandler as StubProvider).GenerateRegistry(dragPoint);
		}

		/// <summary>
		/// Forwards the change since the previous DragDelta unchanged.
		/// </summary>
		private void MoveThumb_DragDelta(object sender, DragDeltaEventArgs e)
		{
			((this.AdornedElement as FunctionEditor).SortDevice.DisposeXmlFile.ActiveInteractionHandler as StubProvider).DeleteDirectory(e.HorizontalChange, e.VerticalChange);
		}

		/// <summary>
		/// AttachTextFile runs before the handler is told, then Unregister receives the thumb
		/// origin without any press offset.
		/// </summary>
		private void MoveThumb_DragCompleted(object sender, DragCompletedEventArgs e)
		{
			ToolboxSettings owner = this.AdornedElement as ToolboxSettings;
			owner.AttachTextFile();

			Point dragPoint = this.activeNode.PointToScreen(new Point(0, 0));

			dragPoint = owner.SortDevice.DisposeXmlFile.PointToScreenEx(dragPoint);

			(owner.SortDevice.DisposeXmlFile.ActiveInteractionHandler as StubProvider).Unregister(dragPoint);
		}

		/// <summary>
		/// HideNetwork runs before the press point is computed. The point is built as in
		/// MoveThumb_DragStarted and passed to ExitConnection.
		/// </summary>
		private void ResizeStartHandle_DragStarted(object sender, DragStartedEventArgs e)
		{
			ToolboxSettings owner = this.AdornedElement as ToolboxSettings;
			StubProvider handler = owner.SortDevice.DisposeXmlFile.ActiveInteractionHandler as StubProvider;

			owner.HideNetwork();

			Point resizePoint = this.activeNode.PointToScreen(new Point(0, 0));
			resizePoint = owner.SortDevice.DisposeXmlFile.PointToScreenEx(resizePoint);

			resizePoint.X = resizePoint.X + e.HorizontalOffset;
			resizePoint.Y = resizePoint.Y + e.VerticalOffset;

			handler.ExitConnection(resizePoint);
		}

		private void ResizeStartHandle_DragDelta(object sender, DragDeltaEventArgs e)
		{
			ToolboxSettings owner = this.AdornedElement as ToolboxSettings;
			StubProvider handler = owner.SortDevice.DisposeXmlFile.ActiveInteractionHandler as StubProvider;

			double horizontalChange = e.HorizontalChange;
			double verticalChange = e.VerticalChange;

			// ProcessDirectory takes the changes by ref and may adjust them; CloseBuilder moves
			// the start point by the adjusted values.
			handler.ProcessDirectory(ref horizontalChange, ref verticalChange);
			owner.CloseBuilder(horizontalChange, verticalChange);
		}

		private void ResizeStartHandle_DragCompleted(object sender, DragCompletedEventArgs e)
		{
			FunctionEditor owner = this.AdornedElement as FunctionEditor;
			StubProvider handler = owner.SortDevice.DisposeXmlFile.ActiveInteractionHandler as StubProvider;

			Point resizePoint = this.activeNode.PointToScreen(new Point(0, 0));
			resizePoint = owner.SortDevice.DisposeXmlFile.PointToScreenEx(resizePoint);

			// On completion the thumb origin is passed without the press offset.
			handler.SelectDeployment(resizePoint);
		}

		private void ResizeEndHandle_DragStarted(object sender, DragStartedEventArgs e)
		{
			FunctionEditor owner = this.AdornedElement as FunctionEditor;
			StubProvider handler = owner.SortDevice.DisposeXmlFile.ActiveInteractionHandler as StubProvider;

			Point resizePoint = this.activeNode.PointToScreen(new Point(0, 0));
			resizePoint = owner.SortDevice.DisposeXmlFile.PointToScreenEx(resizePoint);

			resizePoint.X = resizePoint.X + e.HorizontalOffset;
			resizePoint.Y = resizePoint.Y + e.VerticalOffset;

			// The press point is built as for the start handle and passed to ViewControl.
			handler.ViewControl(resizePoint);
		}

		private void ResizeEndHandle_DragDelta(object sender, DragDeltaEventArgs e)
		{
			ToolboxSettings owner = this.AdornedElement as ToolboxSettings;
			StubProvider handler = owner.SortDevice.DisposeXmlFile.ActiveInteractionHandler as StubProvider;

			double horizontalChange = e.HorizontalChange;
			double verticalChange = e.VerticalChange;

			handler.ProcessDirectory(ref horizontalChange, ref verticalChange);
			// As with the start handle, but CloneBuilder applies the adjusted change to the end
			// point.
			owner.CloneBuilder(horizontalChange, verticalChange);
		}

		private void ResizeEndHandle_DragCompleted(object sender, DragCompletedEventArgs e)
		{
			FunctionEditor owner = this.AdornedElement as FunctionEditor;
			StubProvider handler = owner.SortDevice.DisposeXmlFile.ActiveInteractionHandler as StubProvider;

			Point resizePoint = this.activeNode.PointToScreen(new Point(0, 0));
			resizePoint = owner.SortDevice.DisposeXmlFile.PointToScreenEx(resizePoint);

			handler.ProcessActivity(resizePoint);
		}

		/// <summary>
		/// Unsubscribing with new delegate instances works because delegates compare equal by
		/// target and method. The resize handles are checked for null because OpenWindow creates
		/// them only when their flag is set.
		/// </summary>
		internal override void ReplaceDirectory()
		{
			this.activeNode.DragStarted -= new DragStartedEventHandler(MoveThumb_DragStarted);
			this.activeNode.DragDelta -= new DragDeltaEventHandler(MoveThumb_DragDelta);
			this.activeNode.DragCompleted -= new DragCompletedEventHandler(MoveThumb_DragCompleted);

			if (this.filterCollection != null)
			{
				this.filterCollection.DragStarted -= new DragStartedEventHandler(ResizeStartHandle_DragStarted);
				this.filterCollection.DragDelta -= new DragDeltaEventHandler(ResizeStartHandle_DragDelta);
				this.filterCollection.DragCompleted -= new DragCompletedEventHandler(ResizeStartHandle_DragCompleted);
			}

			if (this.optionsInitialized != null)
			{
				this.optionsInitialized.DragStarted -= new DragStartedEventHandler(ResizeEndHandle_DragStarted);
				this.optionsInitialized.DragDelta -= new DragDeltaEventHandler(ResizeEndHandle_DragDelta);
				this.optionsInitialized.DragCompleted -= new DragCompletedEventHandler(ResizeEndHandle_DragCompleted);
			}
		}
	}
}
