/*
 * Receives keyboard and mouse input for a PdfThumbnailsView and passes it on to the view, its
 * SelectionManager and its active SymbolLoader handler. Mouse positions are hit-tested against the
 * visible pages. They are also converted through screen coordinates into the space of a page
 * element. A mouse down with more than one click sets isDoubleClick, and the following mouse up
 * reads it to choose between double-click and single-click handling. A marker path created by
 * FindVector is shown with geometry from the view by SearchGroup and hidden by HideCommand.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
	internal class GroupSettings : Canvas
	{
		private Path dropMarker;
		private PdfThumbnailsView thumbnailsView;
		/// <summary>
		/// Set when a mouse down reports a ClickCount above 1; cleared on the next mouse up or by
		/// OpenAssistant.
		/// </summary>
		private bool isDoubleClick;

		internal GroupSettings(PdfThumbnailsView thumbnailsView)
		{
			this.thumbnailsView = thumbnailsView;
			ClipToBounds = true;
			// A transparent background, unlike a null one, makes the empty parts of the canvas
			// hit-testable, so clicks between thumbnails still reach these handlers.
			Background = Brushes.Transparent;
			SnapsToDevicePixels = true;
			isDoubleClick = false;
			// Lets the canvas take keyboard focus, which it needs to receive OnKeyDown.
			Focusable = true;
		}

		internal bool SortImage
		{
			get
			{
				return thumbnailsView.AllowPagesReorder;
			}
		}

		/// <summary>
		/// Must run before SearchGroup or HideCommand, which both use dropMarker; the marker starts
		/// collapsed.
		/// </summary>
		internal void FindVector()
		{
			dropMarker = new Path();
			dropMarker.Fill = new SolidColorBrush(SystemColors.HighlightColor);
			dropMarker.Visibility = Visibility.Collapsed;
			int index = Children.Add(dropMarker);
		}

		internal void OpenAssistant()
		{
			isDoubleClick = false;
		}

		/// <summary>
		/// Returns the first visible page whose ExitDevice accepts the point, with coordinates
		/// truncated to int, or null when none does.
		/// </summary>
		private FormManager FindPageAt(double x, double y)
		{
			FormManager result = null;
			foreach (var page in thumbnailsView.VisiblePages)
			{
				if (page.ExitDevice((int) x, (int) y))
				{
					result = page;
					break;
				}
			}

			return result;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			// Keys are handled only when the handler's CheckRegistry accepts the event.
			if (((SymbolLoader)thumbnailsView.ActiveInteractionHandler).CheckRegistry(e))
			{
				switch (e.Key)
				{
					case Key.Home:
						thumbnailsView.ListProcess();
						e.Handled = true;
						break;
					case Key.End:
						thumbnailsView.ChangeDockingPane();
						e.Handled = true;
						break;
					// Page keys scroll by the full client height and arrow keys by a tenth of it;
					// with a client 600 high, PageUp passes 600 and Up passes 60. Up and Left pass
					// positive offsets, Down and Right negative ones.
					case Key.PageUp:
						thumbnailsView.HideNode(0, thumbnailsView.AvailableClientSize.Height);
						e.Handled = true;
						break;
					case Key.PageDown:
						thumbnailsView.HideNode(0, -thumbnailsView.AvailableClientSize.Height);
						e.Handled = true;
						break;
					case Key.Up:
						thumbnailsView.HideNode(0, thumbnailsView.AvailableClientSize.Height/10);
						e.Handled = true;
						break;
					case Key.Down:
						thumbnailsView.HideNode(0, -thumbnailsView.AvailableClientSize.Height/10);
						e.Handled = true;
						break;
					case Key.Left:
						thumbnailsView.HideNode(thumbnailsView.AvailableClientSize.Width/10, 0);
						e.Handled = true;
						break;
					case Key.Right:
						thumbnailsView.HideNode(-thumbnailsView.AvailableClientSize.Width/10, 0);
						e.Handled = true;
						break;
				}
			}
		}

		protected override void OnMouseDown(MouseButtonEventArgs e)
		{
			base.OnMouseDown(e);
			if (!thumbnailsView.IsDocumentAvailable)
			{
				return;
			}
			Point pagePoint;
			pagePoint = new Point();
			Point point = e.GetPosition(thumbnailsView);
			FormManager page = FindPageAt(point.X, point.Y);
			if (page != null)
			{
				// Converted through screen coordinates into the space of the hit page's
				// QuoteSymbol element.
				var screenPoint = thumbnailsView.PointToScreen(point);
				pagePoint = (page.ReplaceGroup as ComponentInfo).QuoteSymbol.PointFromScreen(screenPoint);
				// If SplitAddin does not accept the page, the selection is cleared.
				if (!thumbnailsView.SelectionManager.SplitAddin(page))
				{
					thumbnailsView.SelectionManager.SearchGroup(null);
				}
			}
			// A repeated click only records the flag; the rest of the handling waits for mouse up.
			if (e.ClickCount > 1)
			{
				isDoubleClick = true;
				return;
			}
			// A click on empty space clears the selection and, when reordering is allowed, goes to
			// the handler with a null page.
			if (page == null)
			{
				thumbnailsView.SelectionManager.SearchGroup(null);
				if (SortImage)
				{
					((SymbolLoader)thumbnailsView.ActiveInteractionHandler).ReplaceComponent(page, point, pagePoint, e.ChangedButton);
				}
			}
		}

		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (!thumbnailsView.IsDocumentAvailable)
			{
				return;
			}
			Point pagePoint;
			pagePoint = new Point();
			var point = e.GetPosition(thumbnailsView);
			var page = FindPageAt(point.X, point.Y);
			var handler = (SymbolLoader)thumbnailsView.ActiveInteractionHandler;
			if (handler.ConnectForm != null)
			{
				if (handler.ConnectForm.ReplaceGroup != null)
				{
					var screenPoint = thumbnailsView.PointToScreen(point);
					pagePoint = (handler.ConnectForm.ReplaceGroup as ComponentInfo).QuoteSymbol.PointFromScreen(screenPoint);
				}
			}
			// Every move is reported as the left button, whether or not a button is down.
			// pagePoint stays (0,0) when the handler's ConnectForm has no ReplaceGroup.
			handler.NavigateTeltanex(page, point, pagePoint, MouseButton.Left);
		}

		protected override void OnMouseUp(MouseButtonEventArgs e)
		{
			base.OnMouseUp(e);
			if (!thumbnailsView.IsDocumentAvailable)
			{
				return;
			}
			var point = e.GetPosition(thumbnailsView);
			var page = FindPageAt(point.X, point.Y);
			var handler = (SymbolLoader)thumbnailsView.ActiveInteractionHandler;
			if (page != null)
			{
				// Page clicks are processed only while the SelectionManager's OpenAssistant is
				// false.
				if (!thumbnailsView.SelectionManager.OpenAssistant)
				{
					int pageIndex = thumbnailsView.Document.Pages.IndexOf(page.HideVector);
					// Only the left button changes the current page, both in the thumbnails view
					// and in the linked document view when there is one.
					if (e.ChangedButton == MouseButton.Left)
					{
						thumbnailsView.PageNumber = pageIndex;
						if (thumbnailsView.DocumentView != null)
						{
							thumbnailsView.DocumentView.PageNumber = pageIndex;
						}
					}
					var pdfPage = page.HideVector.Page;
					// The point is DPI-adjusted before GenerateForm maps it into the page, and the
					// page then turns the result into PDF standard coordinates for the event args.
					var visualPoint = page.GenerateForm(thumbnailsView.AdjustSizeWithScreenDpi(point.X), thumbnailsView.AdjustSizeWithScreenDpi(point.Y));
					PdfPoint standardPoint = pdfPage.ConvertVisualPointToStandardPoint(visualPoint);
					var clickArgs = new PdfVisualPageClickEventArgs(page.HideVector, pageIndex, point, visualPoint, standardPoint, e.ChangedButton);
					if (isDoubleClick)
					{
						thumbnailsView.UpdateVector(clickArgs);
					}
					else
					{
						thumbnailsView.LoadOutline(clickArgs);
					}
					// A right click shows the default context menu first when that is enabled,
					// then calls SortPane with the same args.
					if (e.ChangedButton == MouseButton.Right)
					{
						if (thumbnailsView.ShowDefaultPageContextMenu)
						{
							thumbnailsView.PrintLine(page.HideVector);
						}
						thumbnailsView.SortPane(clickArgs);
					}
				}
			}
			Point pagePoint = new Point();
			if (handler.ConnectForm != null)
			{
				if (handler.ConnectForm.ReplaceGroup != null)
				{
					var screenPoint = thumbnailsView.PointToScreen(point);
					pagePoint = (handler.ConnectForm.ReplaceGroup as ComponentInfo).QuoteSymbol.PointFromScreen(screenPoint);
				}
			}
			// Clearing the flag here keeps the next single click from being treated as a double
			// click.
			if (isDoubleClick)
			{
				isDoubleClick = false;
				handler.ExtractView(page, point, pagePoint, e.ChangedButton);
			}
			else
			{
				handler.SelectNetwork(page, point, pagePoint, e.ChangedButton);
				thumbnailsView.SelectionManager.SearchGroup();
			}
			// Runs after both branches, whether or not a page was hit.
			thumbnailsView.SelectionManager.RegisterSymbol();
		}

		internal FormManager RemoveStream(double x, double y, out string position)
		{
			return thumbnailsView.CopyBookmark(x, y, out position);
		}

		internal void SearchGroup(FormManager page, string position)
		{
			// The marker is shown only when the view returns geometry; a null result leaves its
			// visibility unchanged.
			var markerGeometry = thumbnailsView.UpdateProject(page, position);
			if (markerGeometry != null)
			{
				dropMarker.Visibility = Visibility.Visible;
				dropMarker.Data = markerGeometry;
				// Placed at the canvas origin, so the geometry's own coordinates decide where the
				// marker appears.
				SetLeft(dropMarker, 0);
				SetTop(dropMarker, 0);
			}
		}

		internal void HideCommand()
		{
			dropMarker.Visibility = Visibility.Collapsed;
		}

		internal void SplitAddin(FormManager source, FormManager target, string position)
		{
			thumbnailsView.AddCondition(source, target, position);
		}
	}
}
