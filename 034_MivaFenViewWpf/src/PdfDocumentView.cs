/*
 * Supplies the canvases that host the rendered pages and route input to a PdfDocumentView.
 * GroupEditor turns key presses into navigation and scrolling, hit-tests mouse positions against
 * the visible pages, and converts points into page coordinates. It then passes mouse down, move
 * and up to the view's InteractionHandler. On mouse up over a page, it raises annotation or page
 * click events. A double click is recorded on mouse down and consumed on the following mouse up.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using MivaFen;
using MivaFen.Annotations;
using MivaFen.FormFields;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.View.Wpf
{
	/// <summary>
	/// Canvas tied to one page object, through which it reaches the owning document view.
	/// </summary>
	internal class StreamContext : Canvas
	{
		NodeFactory page;
		internal StreamContext(NodeFactory page)
		{
			this.page = page;
		}

		internal PdfDocumentView CloneMenu
		{
			get { return page.ChangeToolbar; }
		}
	}

	/// <summary>
	/// Clips its content and has a transparent background, so it receives mouse input across its
	/// whole area. It is focusable so that it can receive key presses.
	/// </summary>
	internal class GroupEditor : Canvas
	{
		PdfDocumentView documentView;
		bool isDoubleClick;

		internal GroupEditor(PdfDocumentView documentView)
		{
			this.documentView = documentView;
			this.ClipToBounds = true;

			Background = Brushes.Transparent;
			SnapsToDevicePixels = true;
			isDoubleClick = false;
			Focusable = true;
		}

		/// <summary>
		/// Clears a pending double-click state so the next mouse up is treated as a single click.
		/// </summary>
		internal void BatchBuild()
		{
			isDoubleClick = false;
		}

		/// <summary>
		/// Returns the first visible page that reports a hit at the truncated coordinates, or null
		/// when none does.
		/// </summary>
		NodeFactory FindPageAt(double x, double y)
		{
			NodeFactory result = null;
			foreach(NodeFactory page in documentView.VisiblePages)
			{
				if(page.OrderEmulator((int)x, (int)y))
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

			// Keys are acted on only when the interaction handler accepts the event. Page keys
			// scroll by the full client height, and arrow keys by a tenth of it; for example, a
			// height of 800 scrolls 80 per press. Positive offsets are used for Up and Left.
			if(documentView.InteractionHandler.PublishForm(e))
			{
				switch(e.Key)
				{
					case Key.Home:
						documentView.ResolveMemory();
						e.Handled = true;
						break;
					case Key.End:
						documentView.ShowContext();
						e.Handled = true;
						break;
					case Key.PageUp:
						documentView.LoadForm(0.0, documentView.AvailableClientSize.Height);
						e.Handled = true;
						break;
					case Key.PageDown:
						documentView.LoadForm(0.0, -documentView.AvailableClientSize.Height);
						e.Handled = true;
						break;
					case Key.Up:
						documentView.LoadForm(0.0, documentView.AvailableClientSize.Height / 10.0);
						e.Handled = true;
						break;
					case Key.Down:
						documentView.LoadForm(0.0, -documentView.AvailableClientSize.Height / 10.0);
						e.Handled = true;
						break;
					case Key.Left:
						documentView.LoadForm(documentView.AvailableClientSize.Width / 10.0, 0.0);
						e.Handled = true;
						break;
					case Key.Right:
						documentView.LoadForm(-documentView.AvailableClientSize.Width / 10.0, 0.0);
						e.Handled = true;
						break;
				}
			}
		}

		protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
		{
			base.OnPreviewMouseDown(e);

			// Focus is taken only when no form field is active, leaving focus where it is
			// otherwise.
			if(!documentView.IsFormFieldActive)
			{
				Focus();
			}
		}		

		protected override void OnMouseDown(MouseButtonEventArgs e)
		{
			base.OnMouseDown(e);

			if(!documentView.IsDocumentAvailable) return;

			var position = e.GetPosition(documentView);

			var page = FindPageAt(position.X, position.Y);

			System.Windows.Point pagePosition;
			if(page != null)
			{
				var screenPosition = documentView.PointToScreen(position);
				// Converts through screen coordinates so the point is expressed relative to the
				// hit page's own visual.
				pagePosition = (page.ShowAssistant as DockingPaneOptions).SelectToolbox.PointFromScreen(screenPosition);
			}
			else
			{
				pagePosition = new System.Windows.Point();
			}

			// A second click does not reach ClearQueue; it only marks the double click so that
			// mouse up takes the double-click path.
			if(e.ClickCount <= 1)
			{
				documentView.InteractionHandler.ClearQueue(page, position, pagePosition, e.ChangedButton);
			}
			else
			{
				isDoubleClick = true;
			}
		}

		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			if(!documentView.IsDocumentAvailable) return;

			var position = e.GetPosition(documentView);

			var page = FindPageAt(position.X, position.Y);

			System.Windows.Point pagePosition;
			// While moving, page coordinates are taken from the handler's referenced page, not
			// from the page under the cursor. Without one, (0,0) is used.
			if(documentView.InteractionHandler.AttachReference != null)
			{
				if(documentView.InteractionHandler.AttachReference.ShowAssistant != null)
				{
					var screenPosition = documentView.PointToScreen(position);
					pagePosition = (documentView.InteractionHandler.AttachReference.ShowAssistant as DockingPaneOptions).SelectToolbox.PointFromScreen(screenPosition);
				}
				else
				{
					pagePosition = new System.Windows.Point();
				}
			}
			else
			{
				pagePosition = new System.Windows.Point();
			}

			documentView.InteractionHandler.DetachReference(page, position, pagePosition, MouseButton.Left);
		}

		protected override void OnMouseUp(MouseButtonEventArgs e)
		{
			base.OnMouseUp(e);

			if(!documentView.IsDocumentAvailable) return;

			var position = e.GetPosition(documentView);

			var page = FindPageAt(position.X, position.Y);

			if(page != null)
			{
				if(documentView.InteractionHandler.EnableGroup(position, e.ChangedButton))
				{
					// Switches the current page to the clicked one first. The handler is then
					// queried again, so the click is dispatched only if it still accepts it.
					if(documentView.PageNumber != documentView.Document.Pages.IndexOf(page.SelectToolbox))
					{
						documentView.OrderClient(documentView.Document.Pages.IndexOf(page.SelectToolbox));
					}

					if(documentView.InteractionHandler.EnableGroup(position, e.ChangedButton))
					{
						var pdfPage = page.SelectToolbox.Page;
						var visualPoint = page.FreeCondition(documentView.CheckSolution(position.X), documentView.CheckSolution(position.Y));
						var standardPoint = pdfPage.ConvertVisualPointToStandardPoint(visualPoint);

						// Rounds to the nearest pixel before truncating, so 10.6 becomes 11.
						var annotation = page.HideView((int)(position.X + 0.5), (int)(position.Y + 0.5));

						if(annotation != null)
						{
							var annotationArgs = new PdfVisualAnnotationClickEventArgs(annotation.QuoteContext, position, visualPoint, standardPoint, e.ChangedButton);

							if(isDoubleClick)
							{
								documentView.DisposeConfig(annotationArgs);
							}
							else
							{
								documentView.NavigateStub(annotationArgs);
							}

							// On a right click, the default context menu is shown if enabled, and
							// the right-click event is then raised as well.
							if(e.ChangedButton == MouseButton.Right)
							{
								if(documentView.ShowDefaultAnnotationContextMenu)
								{
									documentView.RegisterStream(annotation.QuoteContext);
								}

								documentView.HideDevice(annotationArgs);
							}

							documentView.BuildSolution(annotation, e.ChangedButton);
						}
						else
						{
							var pageArgs = new PdfVisualPageClickEventArgs(page.SelectToolbox, documentView.PageNumber, position, visualPoint, standardPoint, e.ChangedButton);

							if(isDoubleClick)
							{
								documentView.TestBitmap(pageArgs);
							}
							else
							{
								documentView.ResolveFunction(pageArgs);
							}

							if(e.ChangedButton == MouseButton.Right)
							{
								if(documentView.ShowDefaultPageContextMenu)
								{
									documentView.SearchCondition(page.SelectToolbox);
								}

								documentView.NavigateQueue(pageArgs);
							}
						}
					}
				}
			}

			System.Windows.Point pagePosition;
			if(documentView.InteractionHandler.AttachReference != null)
			{
				if(documentView.InteractionHandler.AttachReference.ShowAssistant != null)
				{
					var screenPosition = documentView.PointToScreen(position);
					pagePosition = (documentView.InteractionHandler.AttachReference.ShowAssistant as DockingPaneOptions).SelectToolbox.PointFromScreen(screenPosition);
				}
				else
				{
					pagePosition = new System.Windows.Point();
				}
			}
			else
			{
				pagePosition = new System.Windows.Point();
			}

			// The double-click flag is reset here, so each double click is dispatched to the
			// handler once, through ProcessVector instead of UncheckToolbar.
			if(isDoubleClick)
			{
				isDoubleClick = false;
				documentView.InteractionHandler.ProcessVector(page, position, pagePosition, e.ChangedButton);
			}
			else
			{
				documentView.InteractionHandler.UncheckToolbar(page, position, pagePosition, e.ChangedButton);
			}
		}
	}
}
