/*
 * Transparent, focusable canvas that takes keyboard and mouse input for a PdfDocumentView and
 * routes it to the view and its active TemplateFactory handler. Each mouse event finds the visible
 * page under the pointer and converts the point, through screen coordinates, into a page's
 * EditorContext coordinates. A double click only sets isDoubleClick in OnMouseDown; OnMouseUp
 * reads the flag to choose double-click events and the handler's ResolvePackage, then clears it.
 * DeployPartition clears the flag from outside.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using MivaFen.Content;
using MivaFen.View.Content;
using MivaFen.Graphics;
using MivaFen.Annotations;

namespace MivaFen.View.Wpf
{
	internal class PathSerializer : Canvas
	{
		private PdfDocumentView documentView;
		private bool isDoubleClick;

		internal PathSerializer(PdfDocumentView documentView)
		{
			this.documentView = documentView;
			ClipToBounds = true;
			// A transparent rather than null background makes the whole canvas hit-testable for
			// mouse events.
			Background = Brushes.Transparent;
			SnapsToDevicePixels = true;
			isDoubleClick = false;
			// Needed so that OnKeyDown receives key events.
			Focusable = true;
		}

		internal void DeployPartition()
		{
			isDoubleClick = false;
		}

		private DialogSettings FindPageAt(double x, double y)
		{
			// Returns the first visible page that accepts the truncated coordinates, or null when
			// none does.
			DialogSettings result = null;
			foreach (DialogSettings visiblePage in documentView.VisiblePages)
			{
				if (visiblePage.ReduceContext((int)x, (int)y))
				{
					result = visiblePage;
					break;
				}
			}
			return result;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			// Keys are handled only when the active handler's SaveDisk accepts the event.
			if (!((TemplateFactory)documentView.ActiveInteractionHandler).SaveDisk(e))
			{
				return;
			}
			switch (e.Key)
			{
			default:
				return;
			case Key.Home:
				documentView.LoadNetwork();
				e.Handled = true;
				return;
			case Key.End:
				documentView.PublishToolbox();
				e.Handled = true;
				return;
			// Page Up and Page Down scroll by a full client height and the arrow keys by a tenth;
			// e.g. a height of 700 gives 70 for Up. CloneRegistry gets positive values for Up and
			// Left.
			case Key.Prior:
				documentView.CloneRegistry(0.0, documentView.AvailableClientSize.Height);
				e.Handled = true;
				return;
			case Key.Next:
				documentView.CloneRegistry(0.0, 0.0 - documentView.AvailableClientSize.Height);
				e.Handled = true;
				return;
			case Key.Up:
				documentView.CloneRegistry(0.0, documentView.AvailableClientSize.Height / 10.0);
				e.Handled = true;
				return;
			case Key.Down:
				documentView.CloneRegistry(0.0, 0.0 - documentView.AvailableClientSize.Height / 10.0);
				e.Handled = true;
				return;
			case Key.Left:
				documentView.CloneRegistry(documentView.AvailableClientSize.Width / 10.0, 0.0);
				e.Handled = true;
				return;
			case Key.Right:
				// Right leaves the switch and runs the call below, scrolling by minus a tenth of
				// the width.
				break;
			}
			documentView.CloneRegistry(0.0 - documentView.AvailableClientSize.Width / 10.0, 0.0);
			e.Handled = true;
		}

		protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
		{
			base.OnPreviewMouseDown(e);
			// Focus is not taken while a form field is active, so the field keeps keyboard input.
			if (!documentView.IsFormFieldActive)
			{
				base.Focus();
			}
		}

		protected override void OnMouseDown(MouseButtonEventArgs e)
		{
			base.OnMouseDown(e);
			if (!documentView.IsDocumentAvailable)
			{
				return;
			}
			// Stays (0,0) when no page is under the pointer.
			Point pagePoint = default(Point);
			Point point = e.GetPosition(documentView);
			DialogSettings dialogSettings = FindPageAt(point.X, point.Y);
			if (dialogSettings != null)
			{
				Point screenPoint = documentView.PointToScreen(point);
				pagePoint = (dialogSettings.ViewComponent as PartitionEditor).RegisterTreeNode.PointFromScreen(screenPoint);
			}
			// The second press of a double click is not forwarded to LoadMemory; it only sets the
			// flag for OnMouseUp.
			if (e.ClickCount > 1)
			{
				isDoubleClick = true;
				return;
			}
			((TemplateFactory)documentView.ActiveInteractionHandler).LoadMemory(dialogSettings, point, pagePoint, e.ChangedButton);
		}

		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (!documentView.IsDocumentAvailable)
			{
				return;
			}
			Point pagePoint = default(Point);
			Point point = e.GetPosition(documentView);
			DialogSettings dialogSettings = FindPageAt(point.X, point.Y);
			TemplateFactory templateFactory = (TemplateFactory)documentView.ActiveInteractionHandler;
			// Page coordinates are taken relative to the handler's OrderImage page, not the page
			// under the pointer, and the button is always reported as Left.
			if (templateFactory.OrderImage != null && templateFactory.OrderImage.ViewComponent != null)
			{
				Point screenPoint = documentView.PointToScreen(point);
				pagePoint = (templateFactory.OrderImage.ViewComponent as PartitionEditor).RegisterTreeNode.PointFromScreen(screenPoint);
			}
			templateFactory.CheckTeltanex(dialogSettings, point, pagePoint, MouseButton.Left);
		}

		protected override void OnMouseUp(MouseButtonEventArgs e)
		{
			base.OnMouseUp(e);
			if (!documentView.IsDocumentAvailable)
			{
				return;
			}
			Point point = e.GetPosition(documentView);
			DialogSettings dialogSettings = FindPageAt(point.X, point.Y);
			TemplateFactory templateFactory = (TemplateFactory)documentView.ActiveInteractionHandler;
			// Click events fire only over a page and only when the handler's RegisterTreeNode
			// accepts the point and button.
			if (dialogSettings != null && templateFactory.RegisterTreeNode(point, e.ChangedButton))
			{
				// Makes the clicked page current before raising events.
				if (documentView.PageNumber != documentView.Document.Pages.IndexOf(dialogSettings.RegisterTreeNode))
				{
					documentView.ListQueue(documentView.Document.Pages.IndexOf(dialogSettings.RegisterTreeNode));
				}
				if (templateFactory.RegisterTreeNode(point, e.ChangedButton))
				{
					PdfPage page = dialogSettings.RegisterTreeNode.Page;
					PdfPoint pdfPoint = dialogSettings.OrderResource(documentView.AdjustSizeWithScreenDpi(point.X), documentView.AdjustSizeWithScreenDpi(point.Y));
					PdfPoint standardPoint = page.ConvertVisualPointToStandardPoint(pdfPoint);
					// Adding 0.5 before truncating rounds non-negative coordinates to the nearest
					// pixel; e.g. 10.6 becomes 11.
					ConditionStream conditionStream = dialogSettings.SelectEditor((int)(point.X + 0.5), (int)(point.Y + 0.5));
					if (conditionStream != null)
					{
						PdfVisualAnnotationClickEventArgs annotationArgs = new PdfVisualAnnotationClickEventArgs(conditionStream.SearchServer, point, pdfPoint, standardPoint, e.ChangedButton);
						// A pending double click raises the double-click event instead of the
						// single-click one.
						if (isDoubleClick)
						{
							documentView.DisposeDockingPane(annotationArgs);
						}
						else
						{
							documentView.UpdateOptions(annotationArgs);
						}
						// For the right button, the default context menu is shown only when
						// enabled; DisposeSelection runs either way.
						if (e.ChangedButton == MouseButton.Right)
						{
							if (documentView.ShowDefaultAnnotationContextMenu)
							{
								documentView.RegisterForm(conditionStream.SearchServer);
							}
							documentView.DisposeSelection(annotationArgs);
						}
						documentView.InsertPartition(conditionStream, e.ChangedButton);
					}
					else
					{
						PdfVisualPageClickEventArgs pageArgs = new PdfVisualPageClickEventArgs(dialogSettings.RegisterTreeNode, documentView.PageNumber, point, pdfPoint, standardPoint, e.ChangedButton);
						if (isDoubleClick)
						{
							documentView.FreeConfig(pageArgs);
						}
						else
						{
							documentView.ReplaceOutline(pageArgs);
						}
						if (e.ChangedButton == MouseButton.Right)
						{
							if (documentView.ShowDefaultPageContextMenu)
							{
								documentView.DeleteAssembly(dialogSettings.RegisterTreeNode);
							}
							documentView.FreeAssistant(pageArgs);
						}
					}
				}
			}
			// This part runs for every mouse-up while a document is available, whether or not a
			// page was hit.
			Point pagePoint = default(Point);
			if (templateFactory.OrderImage != null && templateFactory.OrderImage.ViewComponent != null)
			{
				Point screenPoint = documentView.PointToScreen(point);
				pagePoint = (templateFactory.OrderImage.ViewComponent as PartitionEditor).RegisterTreeNode.PointFromScreen(screenPoint);
			}
			// The flag is cleared here, after both event paths above have read it.
			if (isDoubleClick)
			{
				isDoubleClick = false;
				templateFactory.ResolvePackage(dialogSettings, point, pagePoint, e.ChangedButton);
			}
			else
			{
				templateFactory.ChangeProject(dialogSettings, point, pagePoint, e.ChangedButton);
			}
		}
	}
}
