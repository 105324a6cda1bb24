/*
 * Turns keyboard and mouse input on a transparent, clipped, focusable canvas into calls on a
 * PdfDocumentView and its InteractionHandler. Keys are acted on only when
 * InteractionHandler.OpenStore accepts the event; Home and End map to view methods, and the page
 * and arrow keys pass scroll deltas to BatchBuildFunction, sized from AvailableClientSize. Each
 * mouse handler finds the page under the pointer with GetPageAt. It converts the pointer through
 * screen coordinates into the local space of an EmulatorEditor's UpdateMethod, then forwards the
 * result to the interaction handler. OnMouseDown sets the doubleClick flag and OnMouseUp reads and
 * clears it, choosing the double-click or single-click path for the annotation or page click
 * events raised on release.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace MivaFen.View.Wpf
{
    internal class ClientConverter : Canvas
    {
        /// <summary>
        /// The owning view; every handler reads its state and routes its results through it, so it
        /// is set once here and used unchecked afterwards.
        /// </summary>
        PdfDocumentView documentView;
        /// <summary>
        /// True from a press with ClickCount above one until the next OnMouseUp or UncheckActivity;
        /// OnMouseUp uses it to pick the double-click events and UnregisterFunction instead of
        /// EditAspect.
        /// </summary>
        private bool doubleClick;

        internal ClientConverter(PdfDocumentView documentView)
        {
            this.documentView = documentView;

            this.ClipToBounds = true;
            // A Transparent brush, unlike a null background, makes the whole canvas hit-testable,
            // so presses over empty space between pages still reach these handlers.
            this.Background = Brushes.Transparent;
            this.SnapsToDevicePixels = true;

            this.doubleClick = false;

            // Needed for OnKeyDown to receive keys; OnPreviewMouseDown gives the canvas focus.
            this.Focusable = true;
        }

        /// <summary>
        /// Resets a pending double-click, so the next OnMouseUp takes the single-click branches and
        /// ends with EditAspect.
        /// </summary>
        internal void UncheckActivity()
        {
            this.doubleClick = false;
        }

        /// <summary>
        /// Scans VisiblePages in order and returns the first whose ExitTextFile accepts the point,
        /// truncated to int, or null when none does; for example, (120.7, 40.2) is tested as (120,
        /// 40).
        /// </summary>
        private ConnectionEditor GetPageAt(double x, double y)
        {
            ConnectionEditor page = null;
            foreach (var visiblePage in this.documentView.VisiblePages)
            {
                if (visiblePage.ExitTextFile((int)x, (int)y))
                {
                    page = visiblePage;
                    break;
                }
            }
            return page;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Keys are handled only when OpenStore accepts the event; otherwise e.Handled stays
            // false and the key goes on to other handlers.
            if (this.documentView.InteractionHandler.OpenStore(e))
            {
                switch (e.Key)
                {
                    case Key.Home:
                        this.documentView.FreeCommand();
                        e.Handled = true;
                        break;
                    case Key.End:
                        this.documentView.CloseDomain();
                        e.Handled = true;
                        break;
                    // Page keys pass a full client height and arrow keys a tenth of it; with a
                    // height of 800, PageUp gives +800 and Down gives -80. Up, PageUp and Left are
                    // positive, the others negative.
                    case Key.PageUp:
                        this.documentView.BatchBuildFunction(0, this.documentView.AvailableClientSize.Height);
                        e.Handled = true;
                        break;
                    case Key.PageDown:
                        this.documentView.BatchBuildFunction(0, -this.documentView.AvailableClientSize.Height);
                        e.Handled = true;
                        break;
                    case Key.Up:
                        this.documentView.BatchBuildFunction(0, this.documentView.AvailableClientSize.Height / 10);
                        e.Handled = true;
                        break;
                    case Key.Down:
                        this.documentView.BatchBuildFunction(0, -this.documentView.AvailableClientSize.Height / 10);
                        e.Handled = true;
                        break;
                    case Key.Left:
                        this.documentView.BatchBuildFunction(this.documentView.AvailableClientSize.Width / 10, 0);
                        e.Handled = true;
                        break;
                    case Key.Right:
                        this.documentView.BatchBuildFunction(-this.documentView.AvailableClientSize.Width / 10, 0);
                        e.Handled = true;
                        break;
                }
            }
        }

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            // Focus is taken in the preview phase, before child elements handle the press, except
            // while a form field is active, so that the field keeps keyboard input.
            if (!this.documentView.IsFormFieldActive)
            {
                this.Focus();
            }
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            if (!this.documentView.IsDocumentAvailable)
            {
                return;
            }
            // Stays at (0,0) when no page is under the pointer, and is passed to the handler as
            // is.
            Point screenPoint = new Point();
            Point dataPoint = e.GetPosition(this.documentView);
            ConnectionEditor activePage = this.GetPageAt(dataPoint.X, dataPoint.Y);
            if (activePage != null)
            {
                // The view-relative point goes to screen coordinates and then into the page
                // editor's UpdateMethod space; this assumes FreeTreeNode is an EmulatorEditor.
                Point screenDataPoint = this.documentView.PointToScreen(dataPoint);
                screenPoint = (activePage.FreeTreeNode as EmulatorEditor).UpdateMethod.PointFromScreen(screenDataPoint);
            }
            // On the second press of a double click only the flag is set, so ExtractImage sees
            // just the first press.
            if (e.ClickCount > 1)
            {
                this.doubleClick = true;
                return;
            }
            // activePage may be null here when the press missed every page.
            this.documentView.InteractionHandler.ExtractImage(activePage, dataPoint, screenPoint, e.ChangedButton);
            return;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
        }

        /// <summary>
        /// Runs for every move and always reports MouseButton.Left whatever buttons are down.
        /// Unlike OnMouseDown, the local point is taken relative to
        /// InteractionHandler.AddActivity's editor, not the page under the pointer.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!this.documentView.IsDocumentAvailable)
            {
                return;
            }
            Point screenPoint = new Point();
            Point dataPoint = e.GetPosition(this.documentView);
            ConnectionEditor activePage = this.GetPageAt(dataPoint.X, dataPoint.Y);
            if (this.documentView.InteractionHandler.AddActivity != null)
            {
                if (this.documentView.InteractionHandler.AddActivity.FreeTreeNode != null)
                {
                    Point screenDataPoint = this.documentView.PointToScreen(dataPoint);
                    screenPoint = (this.documentView.InteractionHandler.AddActivity.FreeTreeNode as EmulatorEditor).UpdateMethod.PointFromScreen(screenDataPoint);
                }
            }
            this.documentView.InteractionHandler.RebuildFunction(activePage, dataPoint, screenPoint, MouseButton.Left);
            return;
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);
            if (!this.documentView.IsDocumentAvailable)
            {
                return;
            }
            Point dataPoint = e.GetPosition(this.documentView);
            ConnectionEditor activePage = this.GetPageAt(dataPoint.X, dataPoint.Y);
            if (activePage != null)
            {
                // Click events are raised only when RegisterAddin accepts the release and a page
                // is under it.
                if (this.documentView.InteractionHandler.RegisterAddin(dataPoint, e.ChangedButton))
                {
                    // If the released-on page is not current, AddActivity is first called with its
                    // index; RegisterAddin is then asked again, and events follow only if it still
                    // returns true.
                    if (this.documentView.PageNumber != this.documentView.Document.Pages.IndexOf(activePage.ExtractImage))
                    {
                        this.documentView.AddActivity(this.documentView.Document.Pages.IndexOf(activePage.ExtractImage));
                    }
                    if (this.documentView.InteractionHandler.RegisterAddin(dataPoint, e.ChangedButton))
                    {
                        PdfPage pdfPage = activePage.ExtractImage.Page;
                        // Each view coordinate goes through ProcessTeltanex and then the page's
                        // IncreaseCondition to give visualPoint, which the PdfPage converts to
                        // standard page coordinates.
                        Graphics.PdfPoint visualPoint = activePage.IncreaseCondition(this.documentView.ProcessTeltanex(dataPoint.X), this.documentView.ProcessTeltanex(dataPoint.Y));
                        Graphics.PdfPoint standardPoint = pdfPage.ConvertVisualPointToStandardPoint(visualPoint);
                        // Adding 0.5 before the int cast rounds non-negative coordinates to the
                        // nearest pixel, e.g. 10.6 becomes 11 and 10.4 becomes 10.
                        ServerSettings visual = activePage.DisconnectTreeNode((int)(dataPoint.X + 0.5), (int)(dataPoint.Y + 0.5));
                        if (visual != null)
                        {
                            PdfVisualAnnotationClickEventArgs args = new PdfVisualAnnotationClickEventArgs(visual.LoadMenuItem, dataPoint, visualPoint, standardPoint, e.ChangedButton);
                            // An annotation hit raises ShowCondition on a double click or
                            // PublishToolbar otherwise. A right button adds ExitMenu, preceded by
                            // UncheckLine when the default annotation menu is enabled.
                            // FormatNetwork follows for every button.
                            if (this.doubleClick)
                            {
                                this.documentView.ShowCondition(args);
                            }
                            else
                            {
                                this.documentView.PublishToolbar(args);
                            }
                            if (e.ChangedButton == MouseButton.Right)
                            {
                                if (this.documentView.ShowDefaultAnnotationContextMenu)
                                {
                                    this.documentView.UncheckLine(visual.LoadMenuItem);
                                }
                                this.documentView.ExitMenu(args);
                            }
                            this.documentView.FormatNetwork(visual, e.ChangedButton);
                        }
                        else
                        {
                            // With no annotation under the pointer, a page click is raised
                            // instead: ExitContext on a double click, FindActivity otherwise, and
                            // for a right button ReplacePlugin (if the default page menu is on)
                            // then BatchBuildQueue.
                            PdfVisualPageClickEventArgs args = new PdfVisualPageClickEventArgs(activePage.ExtractImage, this.documentView.PageNumber, dataPoint, visualPoint, standardPoint, e.ChangedButton);
                            if (this.doubleClick)
                            {
                                this.documentView.ExitContext(args);
                            }
                            else
                            {
                                this.documentView.FindActivity(args);
                            }
                            if (e.ChangedButton == MouseButton.Right)
                            {
                                if (this.documentView.ShowDefaultPageContextMenu)
                                {
                                    this.documentView.ReplacePlugin(activePage.ExtractImage);
                                }
                                this.documentView.BatchBuildQueue(args);
                            }
                        }
                    }
                }
            }
            // Runs even when no page was hit or RegisterAddin refused, so the interaction handler
            // is told of every release.
            Point screenPoint = new Point();
            if (this.documentView.InteractionHandler.AddActivity != null)
            {
                if (this.documentView.InteractionHandler.AddActivity.FreeTreeNode != null)
                {
                    Point screenDataPoint = this.documentView.PointToScreen(dataPoint);
                    screenPoint = (this.documentView.InteractionHandler.AddActivity.FreeTreeNode as EmulatorEditor).UpdateMethod.PointFromScreen(screenDataPoint);
                }
            }
            // The flag is cleared here so that it affects only this release; the next single click
            // goes to EditAspect.
            if (this.doubleClick)
            {
                this.doubleClick = false;
                this.documentView.InteractionHandler.UnregisterFunction(activePage, dataPoint, screenPoint, e.ChangedButton);
                return;
            }
            this.documentView.InteractionHandler.EditAspect(activePage, dataPoint, screenPoint, e.ChangedButton);
        }
    }
}
