/*
 * FormContext builds one move thumb over the adorned element and, depending on two flags, start
 * and end resize handles. It wires each thumb's drag events to its handlers and positions the
 * thumbs in ArrangeOverride from the element's ViewConnection and RebuildStream points. Each drag
 * handler reaches the Teltanex found at CleanDomain.AllocateServer.InteractionHandler and reports
 * a start point, raw or adjusted deltas, and a completion point. ArrangeOverride and ViewActivity
 * use handlerID without a null check, so it must be set, as ChangeStream does, before they run.
 * ActivatorService and DriveType are PageEditor variants.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using MivaFen;

namespace MivaFen.View.Wpf
{
	/// <summary>
	/// Adorner that enables interactive managing: move and resize.
	/// </summary>
	internal class FormContext : MenuEditor
	{
		/// <summary>
		/// Sets activeFilter to false after the base constructor has run, so this value replaces
		/// any the base assigned.
		/// </summary>
		internal FormContext(XmlFileQueue xmlFile, int categoryMap, bool fontInstance)
			: base(xmlFile, categoryMap, fontInstance)
		{
			this.activeFilter = false;
		}

		/// <summary>
		/// Rebuilds the handle set, clearing nextId first so a repeated call does not keep handles
		/// from an earlier one. The move thumb is always added, the start handle only when
		/// ToggleGroup is true and the end handle only when BatchBuildSymbol is true. Each resize
		/// handle is created by HideXmlFile from the same serverNode.
		/// </summary>
		protected override void ChangeStream(PathVisualAppearance serverNode, bool categoryMap)
		{
			this.nextId.Clear();

			XmlFileQueue xmlFile = this.AdornedElement as XmlFileQueue;

			this.handlerID = new NodeFactory(xmlFile, serverNode, categoryMap);
			this.handlerID.Cursor = Cursors.SizeAll;
			this.handlerID.DragStarted += new DragStartedEventHandler(this.MoveThumb_DragStarted);
			this.handlerID.DragDelta += new DragDeltaEventHandler(this.MoveThumb_DragDelta);
			this.handlerID.DragCompleted += new DragCompletedEventHandler(this.MoveThumb_DragCompleted);
			int index0 = this.nextId.Add(this.handlerID);

			if (this.ToggleGroup)
			{
				this.childValues = this.HideXmlFile(serverNode);
				this.childValues.Cursor = Cursors.SizeNWSE;
				// Both resize handles get the same SizeNWSE cursor; only their Tag and attached
				// handlers differ.
				this.childValues.Tag = ConfigStack.outputDisposed;
				this.childValues.DragStarted += new DragStartedEventHandler(this.ResizeStartHandle_DragStarted);
				this.childValues.DragDelta += new DragDeltaEventHandler(this.ResizeStartHandle_DragDelta);
				this.childValues.DragCompleted += new DragCompletedEventHandler(this.ResizeStartHandle_DragCompleted);
				int index1 = this.nextId.Add(this.childValues);
			}

			if (this.BatchBuildSymbol)
			{
				this.propStore = this.HideXmlFile(serverNode);
				this.propStore.Cursor = Cursors.SizeNWSE;
				this.propStore.Tag = ConfigStack.nextId;
				this.propStore.DragStarted += new DragStartedEventHandler(this.ResizeEndHandle_DragStarted);
				this.propStore.DragDelta += new DragDeltaEventHandler(this.ResizeEndHandle_DragDelta);
				this.propStore.DragCompleted += new DragCompletedEventHandler(this.ResizeEndHandle_DragCompleted);
				this.nextId.Add(this.propStore);
			}
		}

		/// <summary>
		/// The move thumb covers the element's whole desired size from its own origin. Each resize
		/// handle is a 12-by-12 square centred on its endpoint: a start point of (50, 30) gives the
		/// rect (44, 24, 12, 12). The resize handles are arranged only when both ToggleGroup and
		/// BatchBuildSymbol are true.
		/// </summary>
		protected override Size ArrangeOverride(Size finalSize)
		{
			Rect renderRect = new Rect(AdornedElement.DesiredSize);

			ToolboxCollection adornedControl = this.AdornedElement as ToolboxCollection;

			Point startPoint = adornedControl.ViewConnection;
			Point endPoint = adornedControl.RebuildStream;

			(this.handlerID as NodeFactory).NavigateDialog(startPoint, endPoint);

			this.handlerID.Arrange(new Rect(0, 0, renderRect.Width, renderRect.Height));
			if (this.ToggleGroup)
			{
				if (this.BatchBuildSymbol)
				{
					this.childValues.Arrange(new Rect(startPoint.X - 6, startPoint.Y - 6, 12, 12));
					this.propStore.Arrange(new Rect(endPoint.X - 6, endPoint.Y - 6, 12, 12));
				}
			}

			return base.ArrangeOverride(finalSize);
		}

		/// <summary>
		/// The start point is the move thumb's origin, mapped through PointToScreen on the thumb
		/// and then on AllocateServer, plus the press offset inside the thumb. If the mapping gives
		/// (100, 200) and the press was at offset (5, 7), FreeDirectory receives (105, 207).
		/// </summary>
		private void MoveThumb_DragStarted(object sender, DragStartedEventArgs e)
		{
			XmlFileQueue mgr = this.AdornedElement as XmlFileQueue;
			Point transformOrigin = this.handlerID.PointToScreen(new Point(0, 0));

			transformOrigin = mgr.CleanDomain.AllocateServer.PointToScreen(transformOrigin);

			transformOrigin.X = transformOrigin.X + e.HorizontalOffset;
			transformOrigin.Y = transformOrigin.Y + e.VerticalOffset;

			(mgr.CleanDomain.AllocateServer.InteractionHandler as Teltanex).FreeDirectory(transformOrigin);
		}

		/// <summary>
		/// Forwards the raw drag deltas unchanged; unlike the resize handles, no OrderStream
		/// adjustment is applied.
		/// </summary>
		private void MoveThumb_DragDelta(object sender, DragDeltaEventArgs e)
		{
			((this.AdornedElement as XmlFileQueue).CleanDomain.AllocateServer.InteractionHandler as Teltanex).JoinBitmap(e.HorizontalChange, e.VerticalChange);

		}

		/// <summary>
		/// UpdateDomain runs before the end point is computed. The point passed to ChangeDisk is
		/// the mapped thumb origin with no press offset added, unlike the one sent at drag start.
		/// </summary>
		private void MoveThumb_DragCompleted(object sender, DragCompletedEventArgs e)
		{
			ToolboxCollection mgr = this.AdornedElement as ToolboxCollection;
			mgr.UpdateDomain();

			Point transformOrigin = this.handlerID.PointToScreen(new Point(0, 0));
			transformOrigin = mgr.CleanDomain.AllocateServer.PointToScreen(transformOrigin);

			(mgr.CleanDomain.AllocateServer.InteractionHandler as Teltanex).ChangeDisk(transformOrigin);
		}

		/// <summary>
		/// CheckStore runs on the element before the start point is computed. The point is then
		/// built as in the move thumb's drag start and passed to ToggleDirectory.
		/// </summary>
		private void ResizeStartHandle_DragStarted(object sender, DragStartedEventArgs e)
		{
			ToolboxCollection mgr = this.AdornedElement as ToolboxCollection;
			Teltanex adorner = mgr.CleanDomain.AllocateServer.InteractionHandler as Teltanex;
			mgr.CheckStore();


			Point transformOrigin = this.handlerID.PointToScreen(new Point(0, 0));

			transformOrigin = mgr.CleanDomain.AllocateServer.PointToScreen(transformOrigin);

			transformOrigin.X = transformOrigin.X + e.HorizontalOffset;
			transformOrigin.Y = transformOrigin.Y + e.VerticalOffset;


			adorner.ToggleDirectory(transformOrigin);
		}

		/// <summary>
		/// OrderStream takes both deltas by reference and may rewrite them, so FormatConfig
		/// receives the adjusted values, not the raw ones from the event.
		/// </summary>
		private void ResizeStartHandle_DragDelta(object sender, DragDeltaEventArgs e)
		{

			ToolboxCollection mgr = this.AdornedElement as ToolboxCollection;
			Teltanex rt = mgr.CleanDomain.AllocateServer.InteractionHandler as Teltanex;

			double horChange = e.HorizontalChange;
			double vertChange = e.VerticalChange;
			rt.OrderStream(ref horChange, ref vertChange);


			mgr.FormatConfig(horChange, vertChange);
		}

		/// <summary>
		/// Reports the mapped thumb origin, with no press offset, to ProcessVector when the start
		/// handle is released.
		/// </summary>
		private void ResizeStartHandle_DragCompleted(object sender, DragCompletedEventArgs e)
		{
			XmlFileQueue mgr = this.AdornedElement as XmlFileQueue;
			Teltanex adorner = mgr.CleanDomain.AllocateServer.InteractionHandler as Teltanex;

			Point transformOrigin = this.handlerID.PointToScreen(new Point(0, 0));

			transformOrigin = mgr.CleanDomain.AllocateServer.PointToScreen(transformOrigin);


			adorner.ProcessVector(transformOrigin);
		}

		/// <summary>
		/// Builds the start point the same way as the other drag-start handlers and reports it
		/// through UncheckActivity; unlike the start handle, no CheckStore call precedes it.
		/// </summary>
		private void ResizeEndHandle_DragStarted(object sender, DragStartedEventArgs e)
		{
			XmlFileQueue mgr = this.AdornedElement as XmlFileQueue;
			Teltanex adorner = mgr.CleanDomain.AllocateServer.InteractionHandler as Teltanex;

			Point transformOrigin = this.handlerID.PointToScreen(new Point(0, 0));

			transformOrigin = mgr.CleanDomain.AllocateServer.PointToScreen(transformOrigin);

			transformOrigin.X = transformOrigin.X + e.HorizontalOffset;
			transformOrigin.Y = transformOrigin.Y + e.VerticalOffset;

			adorner.UncheckActivity(transformOrigin);
		}

		private void ResizeEndHandle_DragDelta(object sender, DragDeltaEventArgs e)
		{
			ToolboxCollection mgr = this.AdornedElement as ToolboxCollection;
			Teltanex rt = mgr.CleanDomain.AllocateServer.InteractionHandler as Teltanex;
			double horChange = e.HorizontalChange;
			double vertChange = e.VerticalChange;
			rt.OrderStream(ref horChange, ref vertChange);
            
            // Uses the same delta adjustment as the start handle but applies it to the end point
            // through AllocateTeltanex.
            mgr.AllocateTeltanex(horChange, vertChange);
		}

		/// <summary>
		/// Completes the end-handle drag by passing the mapped thumb origin, without press offset,
		/// to SortMenu.
		/// </summary>
		private void ResizeEndHandle_DragCompleted(object sender, DragCompletedEventArgs e)
		{
			XmlFileQueue mgr = this.AdornedElement as XmlFileQueue;
			Teltanex adorner = mgr.CleanDomain.AllocateServer.InteractionHandler as Teltanex;

			Point transformOrigin = this.handlerID.PointToScreen(new Point(0, 0));

			transformOrigin = mgr.CleanDomain.AllocateServer.PointToScreen(transformOrigin);


			adorner.SortMenu(transformOrigin);
		}

		/// <summary>
		/// Detaches every handler attached in ChangeStream. Removing with a new delegate instance
		/// works because delegates compare equal when target and method match. The resize handles
		/// are null-checked because ChangeStream creates them only when their flags are set.
		/// </summary>
		internal override void ViewActivity()
		{
			this.handlerID.DragStarted -= new DragStartedEventHandler(this.MoveThumb_DragStarted);
			this.handlerID.DragDelta -= new DragDeltaEventHandler(this.MoveThumb_DragDelta);
			this.handlerID.DragCompleted -= new DragCompletedEventHandler(this.MoveThumb_DragCompleted);

			if (this.childValues != null)
			{
				this.childValues.DragStarted -= new DragStartedEventHandler(this.ResizeStartHandle_DragStarted);
				this.childValues.DragDelta -= new DragDeltaEventHandler(this.ResizeStartHandle_DragDelta);
				this.childValues.DragCompleted -= new DragCompletedEventHandler(this.ResizeStartHandle_DragCompleted);
			}
			if (this.propStore != null)
			{
				this.propStore.DragStarted -= new DragStartedEventHandler(this.ResizeEndHandle_DragStarted);
				this.propStore.DragDelta -= new DragDeltaEventHandler(this.ResizeEndHandle_DragDelta);
				this.propStore.DragCompleted -= new DragCompletedEventHandler(this.ResizeEndHandle_DragCompleted);
			}
		}
	}

	/// <summary>
	/// ActivatorService and DriveType differ only in HideAddin: this one returns a new Ellipse on
	/// each call, DriveType a new Rectangle.
	/// </summary>
	internal class ActivatorService : PageEditor
	{
		internal ActivatorService(PathVisualAppearance adornedElement)
			: base(adornedElement)
		{
		}

		protected override System.Windows.Shapes.Shape HideAddin()
		{
			return new System.Windows.Shapes.Ellipse();
		}
	}

	internal class DriveType : PageEditor
	{
		internal DriveType(PathVisualAppearance adornedElement)
			: base(adornedElement)
		{
		}

		protected override System.Windows.Shapes.Shape HideAddin()
		{
			return new System.Windows.Shapes.Rectangle();
		}
	}
}
