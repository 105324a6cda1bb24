/*
 * Decorates a FileAttribute with a move outline and up to eight resize handles, and turns mouse
 * drags on them into calls on the WindowLayout that is the view's active interaction handler. The
 * constructor stores a bit mask, and SelectImage builds the outline plus one handle per set bit,
 * tagging each handle with a ControlConverter value. ArrangeOverride places the handles at the
 * element's corners and edge midpoints. The drag handlers dispatch on that tag, and SelectVector
 * detaches every drag subscription.
 */
using System;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Documents;
using System.Windows.Controls;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
	/// <summary>
	/// Multi handles adorner decorator
	/// </summary>
	internal class MenuItemList : Adorner
	{
		#region Internal Constants

		/// <summary>
		/// Side length of each square handle; it is also the negative offset that puts left and top
		/// handles just outside the element.
		/// </summary>
		internal const Int32 generator = 12;

		/// <summary>
		/// Handle-mask bits, clockwise from the top-left corner: 128 top-left, 64 top-middle, 32
		/// top-right, 16 right-middle, 8 bottom-right, 4 bottom-middle, 2 bottom-left, 1
		/// left-middle, as placed in ArrangeOverride.
		/// </summary>
		internal const Int32 currentManager = 128;

		internal const Int32 parentAddress = 64;

		internal const Int32 syncObjectLength = 32;

		internal const Int32 childName = 16;

		internal const Int32 keywordsHandle = 8;

		internal const Int32 rootGenerator = 4;

		internal const Int32 nodeInstance = 2;

		internal const Int32 syncObjectList = 1;

		/// <summary>
		/// All eight handle bits together, so a mask of 255 enables every handle.
		/// </summary>
		internal const Int32 wrapperCount = 255;

		#endregion

		#region Protected Field(s)

		/// <summary>
		/// Children in creation order, outline first; later entries render above earlier ones, so
		/// handles sit on top of the outline.
		/// </summary>
		protected VisualCollection reasonAvailable;

		/// <summary>
		/// Top-left handle; like the other seven handle fields it stays null unless its bit was set
		/// when SelectImage ran.
		/// </summary>
		protected Thumb namesHeader;

		protected Thumb versionPosition;

		protected Thumb valuesLength;

		protected Thumb caption;

		protected Thumb urlList;

		protected Thumb parentWrapper;

		protected Thumb colorList;

		protected Thumb fontHandle;

		/// <summary>
		/// Move outline; SelectImage always creates it, and its screen origin is the reference
		/// point the drag handlers convert into view coordinates.
		/// </summary>
		protected Thumb versionInitialized;

		/// <summary>
		/// ArrangeOverride positions children only while this is true; the constructor sets it to
		/// true.
		/// </summary>
		protected Boolean firstMessage;

		/// <summary>
		/// Handle bit mask read by the eight flag properties; a value of 0 leaves only the move
		/// outline.
		/// </summary>
		protected Int32 addressList;

		/// <summary>
		/// Margin, set to 6 in the constructor: the outline extends this far past each edge, and
		/// mid-edge handles shift back by it so a 12-unit handle centres on the midpoint.
		/// </summary>
		protected int optionsHeader;

		#endregion

		#region Internal Constructors

		/// <summary>
		/// The mask and the visual collection must exist before SelectImage runs, since it reads
		/// the flags and clears and fills the collection.
		/// </summary>
		internal MenuItemList(FileAttribute element, Int32 handles, Boolean ignoreFirstClick) : base(element)
		{
			this.firstMessage = true;
			this.addressList = handles;
			optionsHeader = 6;
			reasonAvailable = new VisualCollection(this);
			// Requires the view's CloseSymbol to be a PdfDocumentView; otherwise the cast yields
			// null and the property access throws.
			SelectImage((element.SaveView.CloseSymbol as PdfDocumentView).AnnotationSelectionRectangleAppearance, ignoreFirstClick);

			ToolTipService.SetInitialShowDelay(this, 0);
		}

		#endregion

		#region Internal Properties

		/// <summary>
		/// Setting the mask changes only what the flag properties report; handles already built
		/// stay as they are until SelectImage runs again.
		/// </summary>
		internal Int32 ClearPane { get { return addressList; } set { addressList = value; } }

		/// <summary>
		/// Each flag tests one bit, e.g. a mask of 136 (128 + 8) makes this and DetachDrive true
		/// and the other six false.
		/// </summary>
		internal Boolean EditSolution { get { return (addressList & currentManager) == currentManager; } }

		internal Boolean CleanPath { get { return (addressList & parentAddress) == parentAddress; } }

		internal Boolean ListBitmap { get { return (addressList & syncObjectLength) == syncObjectLength; } }

		internal Boolean UnregisterStore { get { return (addressList & childName) == childName; } }

		internal Boolean DetachDrive { get { return (addressList & keywordsHandle) == keywordsHandle; } }

		internal Boolean ReduceDirectory { get { return (addressList & rootGenerator) == rootGenerator; } }

		internal Boolean DisableGroup { get { return (addressList & nodeInstance) == nodeInstance; } }

		internal Boolean SaveConfig { get { return (addressList & syncObjectList) == syncObjectList; } }

		internal Int32 JoinDisk
		{
			get
			{
				return optionsHeader;
			}
		}

		#endregion

		#region Protected Properties

		/// <summary>
		/// WPF enumerates the adorner's children through this count and GetVisualChild, both backed
		/// by reasonAvailable.
		/// </summary>
		protected override Int32 VisualChildrenCount { get { return reasonAvailable.Count; } }

		#endregion

		#region Protected Methods

		protected override void OnMouseEnter(MouseEventArgs e)
		{
			base.OnMouseEnter(e);

			// The tooltip is recomputed from the adorned element on every enter; OnMouseLeave
			// clears it.
			FileAttribute adorner = AdornedElement as FileAttribute;
			ToolTip = adorner.CheckRegistry(adorner.SaveView as Deployment);
		}

		protected override void OnMouseLeave(MouseEventArgs e)
		{
			base.OnMouseLeave(e);
			ToolTip = null;
		}

		#region Overridables

		/// <summary>
		/// Handle factory called once per enabled bit by SelectImage; the base returns a plain
		/// Thumb, and subclasses override it for shaped handles.
		/// </summary>
		internal virtual Thumb RebuildActivity(PathVisualAppearance appearance)
		{
			return new Thumb();
		}


		/// <summary>
		/// Clears the collection, adds the move outline with its move drag handlers, then one
		/// handle per set bit clockwise from the top-left, each tagged for the ResizeHandle
		/// handlers' switches.
		/// </summary>
		protected virtual void SelectImage(PathVisualAppearance appearance, Boolean ignoreFirstClick)
		{
			reasonAvailable.Clear();
			FileAttribute adorner = AdornedElement as FileAttribute;

			versionInitialized = new OutlineService(adorner, appearance, ignoreFirstClick);
			versionInitialized.Cursor = Cursors.SizeAll;
			versionInitialized.DragStarted += MoveThumb_DragStarted;
			versionInitialized.DragDelta += MoveThumb_DragDelta;
			versionInitialized.DragCompleted += MoveThumb_DragCompleted;
			reasonAvailable.Add(versionInitialized);

			if (EditSolution)
			{
				namesHeader = RebuildActivity(appearance);
				namesHeader.Cursor = Cursors.SizeNWSE;
				// Bit-to-tag pairs: 128 nodeInstance, 64 keywordsHandle, 32 syncObjectList, 16
				// childName, 8 reasonAvailable, 4 rootGenerator, 2 wrapperCount, 1
				// syncObjectLength; a tag with no case in the drag handlers makes the drag do
				// nothing.
				namesHeader.Tag = ControlConverter.nodeInstance;
				namesHeader.DragStarted += ResizeHandle_DragStarted;
				namesHeader.DragDelta += ResizeHandle_DragDelta;
				namesHeader.DragCompleted += ResizeHandle_DragCompleted;
				reasonAvailable.Add(namesHeader);
			}

			if (CleanPath)
			{
				versionPosition = RebuildActivity(appearance);
				versionPosition.Cursor = Cursors.SizeNS;
				versionPosition.Tag = ControlConverter.keywordsHandle;
				versionPosition.DragStarted += ResizeHandle_DragStarted;
				versionPosition.DragDelta += ResizeHandle_DragDelta;
				versionPosition.DragCompleted += ResizeHandle_DragCompleted;
				reasonAvailable.Add(versionPosition);
			}


			if (ListBitmap)
			{
				valuesLength = RebuildActivity(appearance);
				valuesLength.Cursor = Cursors.SizeNESW;
				valuesLength.Tag = ControlConverter.syncObjectList;
				valuesLength.DragStarted += ResizeHandle_DragStarted;
				valuesLength.DragDelta += ResizeHandle_DragDelta;
				valuesLength.DragCompleted += ResizeHandle_DragCompleted;
				reasonAvailable.Add(valuesLength);
			}

			if (UnregisterStore)
			{
				caption = RebuildActivity(appearance);
				caption.Cursor = Cursors.SizeWE;
				caption.Tag = ControlConverter.childName;
				caption.DragStarted += ResizeHandle_DragStarted;
				caption.DragDelta += ResizeHandle_DragDelta;
				caption.DragCompleted += ResizeHandle_DragCompleted;
				reasonAvailable.Add(caption);
			}

			if (DetachDrive)
			{
				urlList = RebuildActivity(appearance);
				urlList.Cursor = Cursors.SizeNWSE;
				urlList.Tag = ControlConverter.reasonAvailable;
				urlList.DragStarted += ResizeHandle_DragStarted;
				urlList.DragDelta += ResizeHandle_DragDelta;
				urlList.DragCompleted += ResizeHandle_DragCompleted;
				reasonAvailable.Add(urlList);
			}

			if (ReduceDirectory)
			{
				parentWrapper = RebuildActivity(appearance);
				parentWrapper.Cursor = Cursors.SizeNS;
				parentWrapper.Tag = ControlConverter.rootGenerator;
				parentWrapper.DragStarted += ResizeHandle_DragStarted;
				parentWrapper.DragDelta += ResizeHandle_DragDelta;
				parentWrapper.DragCompleted += ResizeHandle_DragCompleted;
				reasonAvailable.Add(parentWrapper);
			}

			if (DisableGroup)
			{
				colorList = RebuildActivity(appearance);
				colorList.Cursor = Cursors.SizeNESW;
				colorList.Tag = ControlConverter.wrapperCount;
				colorList.DragStarted += ResizeHandle_DragStarted;
				colorList.DragDelta += ResizeHandle_DragDelta;
				colorList.DragCompleted += ResizeHandle_DragCompleted;
				reasonAvailable.Add(colorList);
			}

			if (SaveConfig)
			{
				fontHandle = RebuildActivity(appearance);
				fontHandle.Cursor = Cursors.SizeWE;
				fontHandle.Tag = ControlConverter.syncObjectLength;
				fontHandle.DragStarted += ResizeHandle_DragStarted;
				fontHandle.DragDelta += ResizeHandle_DragDelta;
				fontHandle.DragCompleted += ResizeHandle_DragCompleted;
				reasonAvailable.Add(fontHandle);
			}
		}

		protected override Visual GetVisualChild(int index)
		{
			return reasonAvailable[index];
		}

		/// <summary>
		/// Layout uses the element's DesiredSize, not finalSize, and rects are in element
		/// coordinates, so negative offsets or positions at width/height lie outside the element.
		/// </summary>
		protected override Size ArrangeOverride(Size finalSize)
		{
			if (firstMessage)
			{
				Rect rect = new Rect(AdornedElement.DesiredSize);
				// An element of 100 by 40 with margin 6 gives an outline rect of (-6, -6, 112,
				// 52).
				versionInitialized.Arrange(new Rect(-optionsHeader, -optionsHeader, rect.Width + 2 * optionsHeader, rect.Height + 2 * optionsHeader));

				if (EditSolution)
				{
					// Spans (-12, -12) to (0, 0), touching the element's corner from outside.
					namesHeader.Arrange(new Rect(-generator, -generator, generator, generator));
				}

				if (CleanPath)
				{
					// Width 100 gives x = 50 - 6 = 44, so the 12-wide handle spans 44 to 56 and
					// centres on the top edge.
					versionPosition.Arrange(new Rect(rect.Width / 2 - optionsHeader, -generator, generator, generator));
				}

				if (ListBitmap)
				{
					valuesLength.Arrange(new Rect(rect.Width, -generator, generator, generator));
				}

				if (UnregisterStore)
				{
					// Height 40 gives y = 20 - 6 = 14, centring the handle on the right edge.
					caption.Arrange(new Rect(rect.Width, rect.Height / 2 - optionsHeader, generator, generator));
				}

				if (DetachDrive)
				{
					urlList.Arrange(new Rect(rect.Width, rect.Height, generator, generator));
				}

				if (ReduceDirectory)
				{
					parentWrapper.Arrange(new Rect(rect.Width / 2 - optionsHeader, rect.Height, generator, generator));
				}

				if (DisableGroup)
				{
					colorList.Arrange(new Rect(-generator, rect.Height, generator, generator));
				}

				if (SaveConfig)
				{
					fontHandle.Arrange(new Rect(-generator, rect.Height / 2 - optionsHeader, generator, generator));
				}
			}

			return base.ArrangeOverride(finalSize);
		}

		/// <summary>
		/// Converts the outline's top-left from screen to view coordinates with PointFromScreenEx,
		/// adds the press offset from the event and passes the point to SelectNode; every drag
		/// handler here requires the active handler to be a WindowLayout.
		/// </summary>
		private void MoveThumb_DragStarted(object sender, DragStartedEventArgs e)
		{
			FileAttribute adorner = AdornedElement as FileAttribute;
			Point point = versionInitialized.PointToScreen(new Point(0d, 0d));

			point = adorner.SaveView.CloseSymbol.PointFromScreenEx(point);
			point.X = point.X + e.HorizontalOffset;
			point.Y = point.Y + e.VerticalOffset;
			bool hitSelectedNode = (adorner.SaveView.CloseSymbol.ActiveInteractionHandler as WindowLayout).SelectNode(point);
		}

		private void MoveThumb_DragDelta(object sender, DragDeltaEventArgs e)
		{
			FileAttribute adorner = AdornedElement as FileAttribute;
			(adorner.SaveView.CloseSymbol.ActiveInteractionHandler as WindowLayout).ClearSelection(e.HorizontalChange, e.VerticalChange);
		}

		/// <summary>
		/// Reports the outline's final top-left in view coordinates, without the press offset used
		/// at drag start.
		/// </summary>
		private void MoveThumb_DragCompleted(object sender, DragCompletedEventArgs e)
		{
			FileAttribute adorner = AdornedElement as FileAttribute;
			Point point = versionInitialized.PointToScreen(new Point(0d, 0d));
			point = adorner.SaveView.CloseSymbol.PointFromScreenEx(point);
			(adorner.SaveView.CloseSymbol.ActiveInteractionHandler as WindowLayout).RegisterToolbar(point);
		}

		/// <summary>
		/// Builds the same outline-origin-plus-press-offset point as the move start, then picks the
		/// start call from the handle's Tag, e.g. nodeInstance calls ListDrive.
		/// </summary>
		private void ResizeHandle_DragStarted(object sender, DragStartedEventArgs e)
		{
			FileAttribute adorner = AdornedElement as FileAttribute;
			WindowLayout handler = adorner.SaveView.CloseSymbol.ActiveInteractionHandler as WindowLayout;
			Point point = versionInitialized.PointToScreen(new Point(0D, 0D));
			point = adorner.SaveView.CloseSymbol.PointFromScreenEx(point);
			point.X = point.X + e.HorizontalOffset;
			point.Y = point.Y + e.VerticalOffset;

			// SelectImage sets Tag on every handle it creates.
			switch ((ControlConverter)(sender as Thumb).Tag)
			{
				case ControlConverter.nodeInstance: { handler.ListDrive(point); break; }
				case ControlConverter.keywordsHandle: { handler.DeployDeployment(point); break; }
				case ControlConverter.syncObjectList: { handler.IncreaseServer(point); break; }
				case ControlConverter.childName: { handler.QuoteFile(point); break; }
				case ControlConverter.reasonAvailable: { handler.DeleteEmulator(point); break; }
				case ControlConverter.rootGenerator: 
					{
						handler.EditTextFile(point); 
						break; 
					}
				case ControlConverter.wrapperCount: { handler.ExtractControl(point); break; }
				case ControlConverter.syncObjectLength: { handler.DisableDomain(point); break; }
			}
		}	

		/// <summary>
		/// Passes the thumb's horizontal and vertical change to the resize call chosen by Tag, such
		/// as LoadComponent for the top-left handle.
		/// </summary>
		private void ResizeHandle_DragDelta(object sender, DragDeltaEventArgs e)
		{
			FileAttribute adorner = AdornedElement as FileAttribute;
			WindowLayout handler = adorner.SaveView.CloseSymbol.ActiveInteractionHandler as WindowLayout;

			switch ((ControlConverter)(sender as Thumb).Tag)
			{
				case ControlConverter.nodeInstance: { handler.LoadComponent(e.HorizontalChange, e.VerticalChange); break; }
				case ControlConverter.keywordsHandle: { handler.HideMethod(e.HorizontalChange, e.VerticalChange); break; }
				case ControlConverter.syncObjectList: { handler.EnablePlugin(e.HorizontalChange, e.VerticalChange); break; }
				case ControlConverter.childName: { handler.BuildBuilder(e.HorizontalChange, e.VerticalChange); break; }
				case ControlConverter.reasonAvailable: { handler.DisposeBookmark(e.HorizontalChange, e.VerticalChange); break; }
				case ControlConverter.rootGenerator:
					{
						handler.GenerateStream(e.HorizontalChange, e.VerticalChange);
						break;
					}
				case ControlConverter.wrapperCount: { handler.AllocateWindow(e.HorizontalChange, e.VerticalChange); break; }
				case ControlConverter.syncObjectLength: { handler.RegisterFile(e.HorizontalChange, e.VerticalChange); break; }
			}
		}

		/// <summary>
		/// Ends the resize with the outline's origin in view coordinates, chosen per handle by Tag;
		/// no press offset is added.
		/// </summary>
		private void ResizeHandle_DragCompleted(object sender, DragCompletedEventArgs e)
		{
			FileAttribute adorner = AdornedElement as FileAttribute;
			WindowLayout handler = adorner.SaveView.CloseSymbol.ActiveInteractionHandler as WindowLayout;

			Point point = versionInitialized.PointToScreen(new Point(0D, 0D));
			// As in the start and move handlers, this uses PointFromScreenEx to get view
			// coordinates.
			point = adorner.SaveView.CloseSymbol.PointFromScreenEx(point);

			switch ((ControlConverter)(sender as Thumb).Tag)
			{
				case ControlConverter.nodeInstance: { handler.SaveBitmap(point); break; }
				case ControlConverter.keywordsHandle: { handler.RegisterTreeNode(point); break; }
				case ControlConverter.syncObjectList: { handler.SearchBitmap(point); break; }
				case ControlConverter.childName: { handler.ReplaceStore(point); break; }
				case ControlConverter.reasonAvailable: { handler.SelectDomain(point); break; }
				case ControlConverter.rootGenerator: { handler.OrderEditor(point); break; }
				case ControlConverter.wrapperCount: { handler.ShowClient(point); break; }
				case ControlConverter.syncObjectLength: { handler.DisconnectToolbar(point);  break; }
			}
		}

		/// <summary>
		/// Poolable release
		/// </summary>
		internal virtual void SelectVector()
		{
			// Detaches every drag handler SelectImage attached; the outline needs no null check
			// because SelectImage always creates it.
			versionInitialized.DragStarted -= MoveThumb_DragStarted;
			versionInitialized.DragDelta -= MoveThumb_DragDelta;
			versionInitialized.DragCompleted -= MoveThumb_DragCompleted;

			if (namesHeader != null)
			{
				namesHeader.DragStarted -= ResizeHandle_DragStarted;
				namesHeader.DragDelta -= ResizeHandle_DragDelta;
				namesHeader.DragCompleted -= ResizeHandle_DragCompleted;
			}

			if (versionPosition != null)
			{
				versionPosition.DragStarted -= ResizeHandle_DragStarted;
				versionPosition.DragDelta -= ResizeHandle_DragDelta;
				versionPosition.DragCompleted -= ResizeHandle_DragCompleted;
			}

			if (valuesLength != null)
			{
				valuesLength.DragStarted -= ResizeHandle_DragStarted;
				valuesLength.DragDelta -= ResizeHandle_DragDelta;
				valuesLength.DragCompleted -= ResizeHandle_DragCompleted;
			}

			if (caption != null)
			{
				caption.DragStarted -= ResizeHandle_DragStarted;
				caption.DragDelta -= ResizeHandle_DragDelta;
				caption.DragCompleted -= ResizeHandle_DragCompleted;
			}

			if (urlList != null)
			{
				urlList.DragStarted -= ResizeHandle_DragStarted;
				urlList.DragDelta -= ResizeHandle_DragDelta;
				urlList.DragCompleted -= ResizeHandle_DragCompleted;
			}

			if (parentWrapper != null)
			{
				parentWrapper.DragStarted -= ResizeHandle_DragStarted;
				parentWrapper.DragDelta -= ResizeHandle_DragDelta;
				parentWrapper.DragCompleted -= ResizeHandle_DragCompleted;
			}

			if (colorList != null)
			{
				colorList.DragStarted -= ResizeHandle_DragStarted;
				colorList.DragDelta -= ResizeHandle_DragDelta;
				colorList.DragCompleted -= ResizeHandle_DragCompleted;
			}

			if (fontHandle != null)
			{
				fontHandle.DragStarted -= ResizeHandle_DragStarted;
				fontHandle.DragDelta -= ResizeHandle_DragDelta;
				fontHandle.DragCompleted -= ResizeHandle_DragCompleted;
			}
		}

		/// <summary>
		/// When the view's CloseSymbol is a PdfDocumentView, calls NavigateTreeNode if
		/// ShowDefaultAnnotationContextMenu is set, then raises an annotation click carrying the
		/// position in three coordinate spaces and the button.
		/// </summary>
		protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseRightButtonUp(e);

			// SaveView must be a Deployment; otherwise the cast gives null and the next line
			// throws.
			Deployment annotationView = (AdornedElement as FileAttribute).SaveView as Deployment;
			PdfDocumentView pdfDocumentView = annotationView.CloseSymbol as PdfDocumentView;

			if (pdfDocumentView != null)
			{
				if (pdfDocumentView.ShowDefaultAnnotationContextMenu)
				{
					pdfDocumentView.NavigateTreeNode(annotationView.OpenBitmap);
				}

				// Conversion chain: position relative to PagesView, adjusted for screen DPI,
				// turned into a page visual point by GenerateForm, then into a standard point by
				// the page.
				Point point = e.GetPosition(pdfDocumentView.PagesView);
				PdfPage affectedPage = annotationView.HideContext.HideVector.Page;
				PdfPoint visualPoint = annotationView.HideContext.GenerateForm(pdfDocumentView.AdjustSizeWithScreenDpi(point.X), pdfDocumentView.AdjustSizeWithScreenDpi(point.Y));
				PdfPoint standardPoint = affectedPage.ConvertVisualPointToStandardPoint(visualPoint);

				PdfVisualAnnotationClickEventArgs eventArgs = new PdfVisualAnnotationClickEventArgs(annotationView.OpenBitmap, point, visualPoint, standardPoint, e.ChangedButton);
				pdfDocumentView.ProcessSolution(eventArgs);
			}

		}

		#endregion

		#endregion
	}
}
