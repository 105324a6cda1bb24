/*
 * Turns raw keyboard and mouse input on the document view's page canvas into scrolling calls and
 * interaction-handler calls. Each mouse event finds the page under the pointer with FindPageAt.
 * When a form canvas is available, it also converts the pointer position into that canvas's
 * coordinates, going through screen coordinates. A double click is remembered in doubleClicked by
 * OnMouseDown and used up by OnMouseUp. OnMouseUp raises annotation or page click events and then
 * calls either the handler's double-click path or its single-click path. Key handling first asks
 * the interaction handler whether the key may be processed.
 */
namespace MivaFen.View.Wpf
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;

    internal class DockingPaneConverter : Canvas
    {
        private PdfDocumentView view;

        /// <summary>
        /// Set on a multi-click press and cleared on the following release or by EnableControl; it
        /// decides which events and handler calls the release triggers.
        /// </summary>
        private bool doubleClicked;

        internal DockingPaneConverter(PdfDocumentView view)
        {
            this.view = view;
            ClipToBounds = true;
            Background = Brushes.Transparent;
            SnapsToDevicePixels = true;
            doubleClicked = false;
            // Must be focusable for the Focus call in OnPreviewMouseDown to succeed, which is what
            // lets OnKeyDown receive keys.
            Focusable = true;
        }

        internal void EnableControl()
        {
            doubleClicked = false;
        }

        /// <summary>
        /// Coordinates are truncated to int before the hit test, and the first visible page that
        /// reports a hit is returned; null means the point is over no page.
        /// </summary>
        private ToolbarQueue FindPageAt(double x, double y)
        {
            ToolbarQueue pageAtPoint = null;

            foreach (var page in this.view.VisiblePages)
            {
                if (page.AttachIcon((int)x, (int)y))
                {
                    pageAtPoint = page;
                    break;
                }
            }

            return pageAtPoint;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // If the handler reports false, the key is left unhandled and no scrolling happens.
            if (view.InteractionHandler.ConnectOutline(e) == false)
            {
                return;
            }

            switch (e.Key)
            {
                case Key.Home:
                    view.JoinOptions();
                    e.Handled = true;
                    break;
                case Key.End:
                    view.DeleteDialog();
                    e.Handled = true;
                    break;
                case Key.PageUp:
                    // Page keys move by the full client height and arrow keys by a tenth of it.
                    // For example, with a height of 800, Up passes +80 and PageDown passes -800.
                    // Up and Left pass positive deltas; Down and Right pass negative ones.
                    view.ChangeAssistant(0,
                        view.AvailableClientSize.Height);
                    e.Handled = true;
                    break;
                case Key.PageDown:
                    view.ChangeAssistant(0,
                        -view.AvailableClientSize.Height);
                    e.Handled = true;
                    break;
                case Key.Up:
                    view.ChangeAssistant(0,
                        (view.AvailableClientSize.Height / 10));
                    e.Handled = true;
                    break;
                case Key.Down:
                    view.ChangeAssistant(0,
                        -(view.AvailableClientSize.Height / 10));
                    e.Handled = true;
                    break;
                case Key.Left:
                    view.ChangeAssistant(
                        view.AvailableClientSize.Width / 10, 0);
                    e.Handled = true;
                    break;
                case Key.Right:
                    view.ChangeAssistant(
                        -view.AvailableClientSize.Width / 10, 0);
                    e.Handled = true;
                    break;
            }
        }

        protected override void
        OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);

            // Focus is only taken when no form field is active, so clicking the canvas does not
            // pull focus away from a field being edited.
            if (view.IsFormFieldActive == false)
            {
                var focused = Focus();
            }
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);

            if (view.IsDocumentAvailable == false)
            {
                return;
            }

            // Stays at (0,0) when the pointer is not over a page.
            var formPoint = new Point();
            var position = e.GetPosition(view);
            ToolbarQueue page = FindPageAt(position.X, position.Y);

            if (page != null)
            {
                var screenPoint = view.PointToScreen(position);
                // Going through screen coordinates converts the view-relative point into the page
                // content canvas's own coordinates, whatever transforms lie between the two
                // elements.
                formPoint = ((page.EnableForm as FunctionContext).ReplaceAssistant)
                   .PointFromScreen(screenPoint);
            }

            // The second press of a double click is not passed to the handler; only the flag is
            // set, and OnMouseUp acts on it.
            if (e.ClickCount > 1)
            {
                doubleClicked = true;
                return;
            }

            // Called even when page is null, so the handler also sees presses outside any page.
            view.InteractionHandler.FormatTextFile(page, position, formPoint,
                e.ChangedButton);
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (view.IsDocumentAvailable == false)
            {
                return;
            }

            var formPoint = new Point();
            var position = e.GetPosition(view);
            ToolbarQueue page = FindPageAt(position.X, position.Y);

            // On move, the form point comes from the handler's UpdateWindow page, not from the
            // page under the pointer, and stays (0,0) if either object is missing.
            if (view.InteractionHandler.UpdateWindow != null)
            {
                if (view.InteractionHandler.UpdateWindow.EnableForm
                    != null)
                {
                    var screenPoint = view.PointToScreen(position);
                    var formCanvas = (view.InteractionHandler
                        .UpdateWindow.EnableForm as FunctionContext).ReplaceAssistant;

                    formPoint = formCanvas.PointFromScreen(screenPoint);
                }
            }

            // Moves are always reported with MouseButton.Left, whatever button is actually held.
            view.InteractionHandler.DisconnectProject(
                page,
                position,
                formPoint,
                MouseButton.Left);
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);

            if (view.IsDocumentAvailable == false)
            {
                return;
            }

            var position = e.GetPosition(view);
            ToolbarQueue page = FindPageAt(position.X, position.Y);

            if (page != null)
            {
                // Click events are raised only when the handler accepts this release.
                if (view.InteractionHandler.ExtractConnection(position,
                    e.ChangedButton))
                {
                    // If the click landed on a page other than the current one, the view first
                    // makes that page current, so PageNumber in the event args below refers to the
                    // clicked page.
                    if (view.PageNumber !=
                        view.Document.Pages.IndexOf(page.DisconnectProject))
                    {
                        view.AttachClient(
                            view.Document.Pages.IndexOf(
                                page.DisconnectProject));
                    }

                    // Asked again after the possible page switch, and the events are raised only
                    // if the handler still accepts the release.
                    if (view.InteractionHandler.ExtractConnection(position,
                        e.ChangedButton))
                    {
                        var pdfPage = page.DisconnectProject.Page;
                        var visualPoint = page.ExtractDevice(
                            view.HideMenu(position.X),
                            view.HideMenu(position.Y));

                        var standardPoint = pdfPage.ConvertVisualPointToStandardPoint(visualPoint);
                        // Adding 0.5 before truncating rounds positive coordinates to the nearest
                        // pixel for the annotation hit test; for example, 10.6 becomes 11 and 10.4
                        // becomes 10.
                        SymbolHelper annotation = page.ConnectDockingPane((int)(position.X + 0.5),
                            (int)(position.Y + 0.5));

                        if (annotation != null)
                        {
                            var annotationArgs = new PdfVisualAnnotationClickEventArgs(
                                annotation.DeleteIcon, position, visualPoint, standardPoint, e.ChangedButton);

                            // A double-click release raises the annotation double-click path; any
                            // other release raises the single-click path.
                            if (doubleClicked)
                            {
                                view.ProcessSymbol(annotationArgs);
                            }
                            else
                            {
                                view.OrderProcess(annotationArgs);
                            }

                            // For a right-button release, the view's default annotation menu is
                            // shown only if it is enabled, while the right-click event is raised
                            // in either case.
                            if (e.ChangedButton == MouseButton.Right)
                            {
                                if (view.ShowDefaultAnnotationContextMenu)
                                {
                                    view.DeleteIcon(annotation.DeleteIcon);
                                }

                                view.BatchBuildActivator(annotationArgs);
                            }

                            view.UnregisterDockingPane(annotation,
                                e.ChangedButton);
                        }
                        else
                        {
                            // Used when no annotation is under the pointer; these are page-level
                            // click events built from the same three coordinate forms.
                            var pageArgs = new PdfVisualPageClickEventArgs(
                                page.DisconnectProject, view.PageNumber,
                                position, visualPoint, standardPoint, e.ChangedButton);

                            if (doubleClicked)
                            {
                                view.ExtractNode(pageArgs);
                            }
                            else
                            {
                                view.ResolvePath(pageArgs);
                            }

                            if (e.ChangedButton == MouseButton.Right)
                            {
                                if (view.ShowDefaultPageContextMenu)
                                {
                                    view.BatchBuildPath(
                                        page.DisconnectProject);
                                }

                                view.SelectEditor(pageArgs);
                            }
                        }
                    }
                }
            }

            // Computed again here because the page branch above may not run at all, yet the
            // handler below still needs a form point.
            var formPoint = new Point();

            if (view.InteractionHandler.UpdateWindow != null)
            {
                if (view.InteractionHandler.UpdateWindow.EnableForm
                    != null)
                {
                    var screenPoint = view.PointToScreen(position);
                    var formCanvas = (view
                        .InteractionHandler.UpdateWindow.EnableForm as FunctionContext)
                        .ReplaceAssistant;

                    formPoint =
                        formCanvas.PointFromScreen(screenPoint);
                }
            }

            // The flag is cleared before the double-click handler path runs, so the next release
            // is treated as a single click unless another multi-click press sets it again.
            if (doubleClicked)
            {
                doubleClicked = false;
                view.InteractionHandler.PublishProject(
                    page,
                    position,
                    formPoint,
                    e.ChangedButton);
            }
            else
            {
                view.InteractionHandler.DeployDrive(
                    page, position, formPoint,
                    e.ChangedButton);
            }
        }
    }
}
