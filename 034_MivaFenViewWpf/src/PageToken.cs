/*
 * Provides the focusable canvas that hosts page visuals for a PdfDocumentView and turns keyboard
 * and mouse input into scrolling, handler calls and page or annotation click events. Mouse
 * positions are hit-tested against the view's visible pages with GetPageAt and converted to page
 * coordinates through screen coordinates. Every handler casts the view's ActiveInteractionHandler
 * to ClientToken directly, so any other handler type throws InvalidCastException. A double click
 * is tracked in isDoubleClick: OnMouseDown sets it, OnMouseUp uses and clears it, and SortAddin
 * lets other code clear it.
 */
namespace MivaFen.View.Wpf
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using MivaFen.Graphics;
    using MivaFen.View;
    using View.Controls;
    using View.Forms;
    using Wpf;

    /// <summary>
    /// Represents interface element, that combines pages visuals
    /// </summary>
    internal class PageToken : Canvas
    {
        /// <summary>
        /// Associated document view instance.
        /// </summary>
        private PdfDocumentView documentView;

        /// <summary>
        /// Double click flag.
        /// </summary>
        private bool isDoubleClick;

        /// <summary>
        /// Create new instance of the <see cref="PageToken"/> class.
        /// </summary>
        /// <param name="documentView">Parent view.</param>
        internal PageToken(PdfDocumentView documentView)
        {
            this.documentView = documentView;

            // Clipping keeps page visuals that are scrolled past the edges from drawing outside
            // the canvas.
            ClipToBounds = true;

            // A transparent brush, unlike a null background, makes the empty areas between pages
            // hit-testable, so mouse events arrive there too.
            Background = Brushes.Transparent;
            SnapsToDevicePixels = true;

            isDoubleClick = false;

            // Without Focusable, the Focus() call in OnPreviewMouseDown would not succeed and key
            // presses would not reach OnKeyDown.
            Focusable = true;
        }

        /// <summary>
        /// Clears the double-click flag from outside, so that a double click already handled
        /// elsewhere is not reported again on the next mouse up here.
        /// </summary>
        internal void SortAddin()
        {
            isDoubleClick = false;
        }

        /// <summary>
        /// Returns the first visible page whose NavigateReference accepts the point, or null when
        /// the point lies over no page. The coordinates are truncated, not rounded, so 10.9 becomes
        /// 10.
        /// </summary>
        private ConnectionEditor GetPageAt(double x, double y)
        {
            ConnectionEditor result = null;

            foreach (ConnectionEditor editor in this.documentView.VisiblePages)
            {
                if (editor.NavigateReference((int)x, (int)y))
                {
                    result = editor;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Handles keyboard keys down events.
        /// </summary>
        /// <param name="e">Keyboard keys down event argument.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // Keys are processed only when the handler's UpdateStub accepts the event; otherwise
            // they are left unhandled for other elements.
            if (((ClientToken)documentView.ActiveInteractionHandler).UpdateStub(e))
            {
                switch (e.Key)
                {
                    case Key.Home:
                        documentView.NavigateTextFile();
                        e.Handled = true;
                        break;
                    case Key.End:
                        documentView.GenerateNode();
                        e.Handled = true;
                        break;
                    case Key.PageUp:
                        // PageUp passes the full client height as a positive vertical amount and
                        // PageDown the negative. The arrow keys pass one tenth, so with a height
                        // of 800 Up passes 80 and Down -80. Left and Right do the same with the
                        // width on the horizontal axis.
                        documentView.InsertToolbox(0, documentView.AvailableClientSize.Height);
                        e.Handled = true;
                        break;
                    case Key.PageDown:
                        documentView.InsertToolbox(0, -documentView.AvailableClientSize.Height);
                        e.Handled = true;
                        break;
                    case Key.Up:
                        documentView.InsertToolbox(0, documentView.AvailableClientSize.Height / 10);
                        e.Handled = true;
                        break;
                    case Key.Down:
                        documentView.InsertToolbox(0, -documentView.AvailableClientSize.Height / 10);
                        e.Handled = true;
                        break;
                    case Key.Left:
                        documentView.InsertToolbox(documentView.AvailableClientSize.Width / 10, 0);
                        e.Handled = true;
                        break;
                    case Key.Right:
                        documentView.InsertToolbox(-documentView.AvailableClientSize.Width / 10, 0);
                        e.Handled = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Handles mouse button preview down events for focus purposes.
        /// </summary>
        /// <param name="e">mouse button preview down event argument.</param>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            // Focus is skipped while a form field is active, so that field keeps keyboard focus.
            if (!documentView.IsFormFieldActive)
            {
                Focus();
            }
        }

        /// <summary>
        /// Handles mouse down event.
        /// </summary>
        /// <param name="e">mouse down events argument.</param>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);

            if (!documentView.IsDocumentAvailable)
            {
                return;
            }

            // Stays at (0,0) when no page is under the pointer.
            Point pagePoint = new Point();

            Point pdfPagePoint = e.GetPosition(documentView);
            ConnectionEditor link = GetPageAt(pdfPagePoint.X, pdfPagePoint.Y);

            if (link != null)
            {
                // The conversion goes through screen coordinates because the target is the
                // RebuildMenu of the page's QuoteProject, read as an AssemblyStream, and not a
                // child of this canvas.
                Point screenPoint = documentView.PointToScreen(pdfPagePoint);
                pagePoint = (link.QuoteProject as AssemblyStream).RebuildMenu.PointFromScreen(screenPoint);
            }

            // The second press of a double click is not passed to the handler. It only sets the
            // flag, which OnMouseUp then uses to pick the double-click events.
            if (e.ClickCount > 1)
            {
                isDoubleClick = true;

                return;
            }

            ((ClientToken)documentView.ActiveInteractionHandler).SplitSelection(link, pdfPagePoint, pagePoint, e.ChangedButton);
        }

        /// <summary>
        /// Handles mouse left button down event.
        /// </summary>
        /// <param name="e">mouse left button down event argument.</param>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
        }

        /// <summary>
        /// Handles mouse move event.
        /// </summary>
        /// <param name="e">mouse move event argument.</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (!documentView.IsDocumentAvailable)
            {
                return;
            }

            Point pagePoint = new Point();

            Point pdfPagePoint = e.GetPosition(documentView);
            ConnectionEditor link = GetPageAt(pdfPagePoint.X, pdfPagePoint.Y);

            ClientToken processor = (ClientToken)documentView.ActiveInteractionHandler;

            // During a move, the page point is taken relative to the handler's DisposeTemplate and
            // not the page under the pointer. It stays (0,0) when there is no template or the
            // template has no QuoteProject.
            if (processor.DisposeTemplate != null)
            {
                if (processor.DisposeTemplate.QuoteProject != null)
                {
                    Point screenPoint = documentView.PointToScreen(pdfPagePoint);
                    pagePoint = (processor.DisposeTemplate.QuoteProject as AssemblyStream).RebuildMenu.PointFromScreen(screenPoint);
                }
            }

            // MouseButton.Left is always passed, whichever buttons are actually pressed.
            processor.DeployBuilder(link, pdfPagePoint, pagePoint, MouseButton.Left);
        }

        /// <summary>
        /// Handles mouse up event.
        /// </summary>
        /// <param name="e">mouse up event argument.</param>
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);

            if (!documentView.IsDocumentAvailable)
            {
                return;
            }

            Point pdfPagePoint = e.GetPosition(documentView);
            ConnectionEditor pdfPage = GetPageAt(pdfPagePoint.X, pdfPagePoint.Y);

            ClientToken processor = (ClientToken)documentView.ActiveInteractionHandler;
            
            
            if (pdfPage != null)
            {
                // When the press lands on a page other than the current one, that page is first
                // made current with BatchBuildConfig. QuoteCommand is then asked again, and the
                // click events run only if it still agrees after the page change.
                if (processor.QuoteCommand(pdfPagePoint, e.ChangedButton))
                {
                    if (documentView.PageNumber != documentView.Document.Pages.IndexOf(pdfPage.SplitSelection))
                    {
                        documentView.BatchBuildConfig(documentView.Document.Pages.IndexOf(pdfPage.SplitSelection));
                    }
                    
                    if (processor.QuoteCommand(pdfPagePoint, e.ChangedButton))
                    {
                        PdfPage p = pdfPage.SplitSelection.Page;

                        // The position is DPI-adjusted and mapped to a page point, then to
                        // standard page coordinates; both go into the click event args.
                        PdfPoint sourcePoint = pdfPage.RebuildTextFile(documentView.AdjustSizeWithScreenDpi(pdfPagePoint.X), documentView.AdjustSizeWithScreenDpi(pdfPagePoint.Y));
                        PdfPoint standardPoint = p.ConvertVisualPointToStandardPoint(sourcePoint);

                        // Rounds the pointer position (+0.5) to find the annotation visual under
                        // the pointer. A hit raises annotation events; a miss raises page events.
                        PathManager visual = pdfPage.UnregisterXmlFile((int)(pdfPagePoint.X + 0.5), (int)(pdfPagePoint.Y + 0.5));

                        if (visual != null)
                        {
                            PdfVisualAnnotationClickEventArgs eventArgs = new PdfVisualAnnotationClickEventArgs(visual.ExtractDisk, pdfPagePoint, sourcePoint, standardPoint, e.ChangedButton);

                            if (isDoubleClick)
                            {
                                documentView.UpdateConnection(eventArgs);
                            }
                            else
                            {
                                documentView.DisconnectAssistant(eventArgs);
                            }

                            // Right releases also raise the context menu event, after the click
                            // event. The built-in menu is requested first only when the matching
                            // Show...ContextMenu flag is on.
                            if (e.ChangedButton == MouseButton.Right)
                            {
                                if (documentView.ShowDefaultAnnotationContextMenu)
                                {
                                    documentView.SaveIcon(visual.ExtractDisk);
                                }

                                documentView.GenerateXmlFile(eventArgs);
                            }

                            // Runs for every button once an annotation was hit.
                            documentView.UnregisterView(visual, e.ChangedButton);
                        }
                        else
                        {
                            PdfVisualPageClickEventArgs eventArgs = new PdfVisualPageClickEventArgs(pdfPage.SplitSelection, documentView.PageNumber, pdfPagePoint, sourcePoint, standardPoint, e.ChangedButton);

                            if (isDoubleClick)
                            {
                                documentView.UnregisterActivator(eventArgs);
                            }
                            else
                            {
                                documentView.TestCommand(eventArgs);
                            }

                            if (e.ChangedButton == MouseButton.Right)
                            {
                                if (documentView.ShowDefaultPageContextMenu)
                                {
                                    documentView.AddDirectory(pdfPage.SplitSelection);
                                }

                                documentView.ExitEmulator(eventArgs);
                            }
                        }
                    }
                }
            }

            // This point is computed relative to the handler's DisposeTemplate, like in
            // OnMouseMove, and stays (0,0) without one. pdfPage may be null here and is passed on
            // as is.
            Point screenBasedPoint = new Point();

            if (processor.DisposeTemplate != null)
            {
                if (processor.DisposeTemplate.QuoteProject != null)
                {
                    Point screenPoint = documentView.PointToScreen(pdfPagePoint);
                    screenBasedPoint = (processor.DisposeTemplate.QuoteProject as AssemblyStream).RebuildMenu.PointFromScreen(screenPoint);
                }
            }

            if (isDoubleClick)
            {
                // The flag is cleared before the handler call, so only this release counts as the
                // double click. The handler then gets ExitComponent for a double click and
                // OpenEmulator otherwise.
                isDoubleClick = false;
                processor.ExitComponent(pdfPage, pdfPagePoint, screenBasedPoint, e.ChangedButton);
            }
            else
            {
                processor.OpenEmulator(pdfPage, pdfPagePoint, screenBasedPoint, e.ChangedButton);
            }
        }
    }
}
