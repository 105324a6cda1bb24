using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
	/// <summary>
	/// A Canvas over the thumbnails view that turns keyboard and mouse input into page selection,
	/// navigation and page-click events. Each mouse handler hit-tests visible pages with
	/// ResolveRegularPattern, maps the pointer into the current page's coordinates by way of screen
	/// coordinates, and forwards it to the view's active handler cast to ComponentToken. A
	/// double-click flag set on mouse down decides, on mouse up, which handler call and view event
	/// follow. SortBookmark must run before AllocateStub or UncheckPlugin, since it creates the
	/// highlight-colored status path those two show and hide.
	/// </summary>
	internal class StreamTree : Canvas
	{
		private Path _statusPath;
		private PdfThumbnailsView _view;
		/// <summary>
		/// Set by a mouse down with ClickCount above 1; cleared by the next mouse up or by
		/// ListBitmap.
		/// </summary>
		private bool _isMouseDoubleDown;

		#region Constructor

		internal StreamTree(PdfThumbnailsView view)
		{
			_view = view;
			ClipToBounds = true;
			Background = Brushes.Transparent;
			SnapsToDevicePixels = true;
			_isMouseDoubleDown = false;
			Focusable = true;
		}

		#endregion

		internal bool AllowPosePageReorder
		{
			get { return _view.AllowPagesReorder; }
		}
		internal void SortBookmark()
		{
			_statusPath = new Path();
			_statusPath.Fill = new SolidColorBrush(SystemColors.HighlightColor);
			_statusPath.Visibility = Visibility.Collapsed;
			Children.Add(_statusPath);
		}

		internal void ListBitmap()
		{
			_isMouseDoubleDown = false;
		}

		#region Over-ridden members from base class

		/// <summary>
		/// Returns the first visible page whose NavigateDomain accepts the position truncated to
		/// ints (10.9 becomes 10), or null when none does.
		/// </summary>
		private EditorSite ResolveRegularPattern(double positionX, double positionY)
		{
			EditorSite pageView = null;
			foreach (var visiblePage in _view.VisiblePages)
			{
				if (visiblePage.NavigateDomain((int)positionX, (int)positionY))
				{
					pageView = visiblePage;
					break;
				}
			}

			return pageView;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			var connect = _view.ActiveInteractionHandler as ComponentToken;
			// Keys are handled only when the handler's EditStream accepts the event.
			if (connect.EditStream(e))
			{
				switch (e.Key)
				{
					case Key.Home:
						{
							_view.TestQueue();
							e.Handled = true;
						}
						break;
					case Key.End:
						{
							_view.DisconnectGroup();
							e.Handled = true;
						}
						break;
					case Key.PageUp:
						{
							// Scroll offsets are positive for up and left: PageUp and PageDown
							// move one client height and the arrows a tenth of it, so a height of
							// 600 gives 60.
							_view.SearchDatabase(0, _view.AvailableClientSize.Height);
							e.Handled = true;
						}
						break;
					case Key.PageDown:
						{
							_view.SearchDatabase(0, -_view.AvailableClientSize.Height);
							e.Handled = true;
						}
						break;
					case Key.Up:
						{
							_view.SearchDatabase(0, _view.AvailableClientSize.Height / 10);
							e.Handled = true;
						}
						break;
					case Key.Down:
						{
							_view.SearchDatabase(0, -_view.AvailableClientSize.Height / 10);
							e.Handled = true;
						}
						break;
					case Key.Left:
						{
							_view.SearchDatabase(_view.AvailableClientSize.Width / 10, 0);
							e.Handled = true;
						}
						break;
					case Key.Right:
						{
							_view.SearchDatabase(-_view.AvailableClientSize.Width / 10, 0);
							e.Handled = true;
						}
						break;
				}
			}
		}

		protected override void OnMouseDown(MouseButtonEventArgs e)
		{
			base.OnMouseDown(e);
			if (!_view.IsDocumentAvailable)
			{
				return;
			}

			var pdfPoint = default(Point);
			var position = e.GetPosition(_view);
			var pageView = ResolveRegularPattern(position.X, position.Y);
			if (pageView != null)
			{
				// Going through screen coordinates maps the view position into the page element's
				// own coordinates.
				Point screenPoint = _view.PointToScreen(position);
				pdfPoint = (pageView.GenerateQueue as AddinInfo).FreePlugin.PointFromScreen(screenPoint);
				// Pressing on a page the selection manager does not accept through QuoteMethod
				// resets it with AllocateStub(null).
				if (!_view.SelectionManager.QuoteMethod(pageView))
				{
					_view.SelectionManager.AllocateStub(null);
				}
			}

			if (e.ClickCount > 1)
			{
				_isMouseDoubleDown = true;
			}
			else
			{
				if (pageView == null)
				{
					_view.SelectionManager.AllocateStub(null);
					// Only a single press outside every page reaches here, so FindTreeNode is
					// given a null page and the default point (0,0).
					if (AllowPosePageReorder)
					{
						var connect = _view.ActiveInteractionHandler as ComponentToken;
						connect.FindTreeNode(pageView, position, pdfPoint, e.ChangedButton);
					}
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
			if (!_view.IsDocumentAvailable)
			{
				return;
			}


			var pdfPoint = default(Point);
			var position = e.GetPosition(_view);
			var pageView = ResolveRegularPattern(position.X, position.Y);
			var connect = _view.ActiveInteractionHandler as ComponentToken;
			if (connect.GenerateSolution != null && connect.GenerateSolution.GenerateQueue != null)
			{
				Point screenPoint = _view.PointToScreen(position);
				pdfPoint = (connect.GenerateSolution.GenerateQueue as AddinInfo).FreePlugin.PointFromScreen(screenPoint);
			}

			// Every move is reported as a left-button move, with (0,0) as the page point when the
			// handler has no current page.
			connect.IncreaseDatabase(pageView, position, pdfPoint, MouseButton.Left);
		}

		protected override void OnMouseUp(MouseButtonEventArgs e)
		{
			base.OnMouseUp(e);
			if (!_view.IsDocumentAvailable)
			{
				return;
			}

			Point position = e.GetPosition(_view);
			var pageView = ResolveRegularPattern(position.X, position.Y);
			var connect = _view.ActiveInteractionHandler as ComponentToken;
			if (pageView != null)
			{
				// Page clicks are raised only while SelectionManager.ListBitmap is false; a left
				// click also makes the page current in this view and in the document view.
				if (!_view.SelectionManager.ListBitmap)
				{
					int currentPageNumber = _view.Document.Pages.IndexOf(pageView.RegisterOptions);
					if (e.ChangedButton == MouseButton.Left)
					{
						_view.PageNumber = currentPageNumber;
						if (_view.DocumentView != null)
						{
							_view.DocumentView.PageNumber = currentPageNumber;
						}
					}

					var page = pageView.RegisterOptions.Page;
					// The view position is DPI-adjusted, turned into a visual page point, then
					// converted to the page's standard coordinates.
					PdfPoint visualPagePoint = pageView.ReplaceBookmark(_view.AdjustSizeWithScreenDpi(position.X), _view.AdjustSizeWithScreenDpi(position.Y));
					PdfPoint pagePoint = page.ConvertVisualPointToStandardPoint(visualPagePoint);
					var documentClickEventArgs = new PdfVisualPageClickEventArgs(pageView.RegisterOptions, _view.PageNumber, position, visualPagePoint, pagePoint, e.ChangedButton);
					if (_isMouseDoubleDown)
					{
						_view.ToggleForm(documentClickEventArgs);
					}
					else
					{
						_view.DetachOptions(documentClickEventArgs);
					}

					if (e.ChangedButton == MouseButton.Right)
					{
						if (this._view.ShowDefaultPageContextMenu)
						{
							_view.ToggleReference(pageView.RegisterOptions);
						}

						_view.GenerateOptions(documentClickEventArgs);
					}
				}
			}

			var pdfPoint = default(Point);
			if (connect.GenerateSolution != null)
			{
				if (connect.GenerateSolution.GenerateQueue != null)
				{
					Point screenPoint = _view.PointToScreen(position);
					pdfPoint = (connect.GenerateSolution.GenerateQueue as AddinInfo).FreePlugin.PointFromScreen(screenPoint);
				}
			}

			// The double-click flag is cleared here so the next single click is not treated as a
			// double.
			if (_isMouseDoubleDown)
			{
				_isMouseDoubleDown = false;
				connect.FindCondition(pageView, position, pdfPoint, e.ChangedButton);
			}
			else
			{
				connect.AttachTemplate(pageView, position, pdfPoint, e.ChangedButton);
				_view.SelectionManager.AllocateStub();
			}

			// Runs on every mouse up that gets past the document check, whether or not a page was
			// hit.
			_view.SelectionManager.SearchAspect();
		}
		#endregion

		#region Internal members

		internal EditorSite DisconnectPage(double x, double y, out string urlType)
		{
			return _view.DisableMenu(x, y, out urlType);
		}
		/// <summary>
		/// Shows the view's outline for the page and urlType at the canvas origin; a null geometry
		/// leaves the status path as it was.
		/// </summary>
		internal void AllocateStub(EditorSite pageView, string urlType)
		{
			PathGeometry path = _view.ResolveBitmap(pageView, urlType);
			if (path != null)
			{
				_statusPath.Visibility = Visibility.Visible;
				_statusPath.Data = path;
				Canvas.SetLeft(_statusPath, 0);
				Canvas.SetTop(_statusPath, 0);
			}
		}

		internal void UncheckPlugin()
		{
			_statusPath.Visibility = Visibility.Collapsed;
		}

		internal void QuoteMethod(EditorSite sourcePage, EditorSite targetPage, string urlType)
		{
			_view.SortDirectory(sourcePage, targetPage, urlType);
		}
		#endregion

	}
}
