/*
 * A transparent, focusable canvas over the document view that turns keyboard and mouse input into
 * calls on the view and its active interaction handler. Keys act only when the handler's
 * EditStream accepts the event: Home and End call view methods, and PageUp, PageDown and the
 * arrows pass scroll offsets to SearchDatabase. Mouse down, move and up each hit-test the visible
 * pages through FindPageAtPoint, map the position into a page element's coordinates, and pass both
 * to the handler. A press with ClickCount above one sets isDoubleClick, and the next mouse up
 * reads and clears it to pick double-click events and handler calls; NavigateForm clears it from
 * outside.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media;

using MivaFen.View.Forms;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Represents interactive layer of the <see cref="PdfDocumentView"/> used while document is loaded and navigated, process actions such as mouse input and text selection.
    /// </summary>
    internal class EmulatorQueue : System.Windows.Controls.Canvas
    {
        /// <summary>
        /// The view that supplies visible pages, the interaction handler and the event methods
        /// every input is routed to; set once in the constructor.
        /// </summary>
        private PdfDocumentView documentView;

        /// <summary>
        /// Set by a mouse down whose ClickCount is above one, and cleared by the next mouse up or
        /// by NavigateForm, so only the release after a double press takes the double-click paths.
        /// </summary>
        private bool isDoubleClick;

        /// <summary>    
        ///     Creates new instance of the interaction layer.
        /// </summary>
        internal EmulatorQueue(PdfDocumentView documentView)
        {
            this.documentView = documentView;

            ClipToBounds = true;

            // A transparent brush, unlike a null background, makes the whole canvas hit-testable,
            // so mouse events arrive over empty areas between pages too.
            Background = Brushes.Transparent;
            SnapsToDevicePixels = true;
            isDoubleClick = false;

            // Needed so that Focus() in OnPreviewMouseDown can take keyboard focus and OnKeyDown
            // receives keys.
            Focusable = true;
        }

        /// <summary>
        /// Drops a pending double-click so the next mouse up is handled as a single click.
        /// </summary>
        internal void NavigateForm()
        {
            isDoubleClick = false;
        }

        /// <summary>
        /// Returns the first visible page whose NavigateDomain accepts the point, or null when none
        /// does. Coordinates are truncated to int, so 12.9 is tested as 12, and the order of
        /// VisiblePages decides which page wins if two accept.
        /// </summary>
        private EditorSite FindPageAtPoint(double x, double y)
        {
            EditorSite region = null;

            foreach (EditorSite visiblePage in this.documentView.VisiblePages)
            {
                if (visiblePage.NavigateDomain((int)x, (int)y))
                {
                    region = visiblePage;
                    break;
                }
            }

            return region;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // Keys are ignored unless the handler's EditStream accepts the event; each recognised
            // key is marked handled so it goes no further.
            if (((ComponentToken)documentView.ActiveInteractionHandler).EditStream(e))
            {
                switch (e.Key)
                {
                    case Key.Home:

                        this.documentView.TestQueue();
                        e.Handled = true;

                        break;

                    case Key.End:

                        this.documentView.DisconnectGroup();
                        e.Handled = true;

                        break;

                    case Key.PageUp:

                        // PageUp passes a positive vertical offset and PageDown a negative one,
                        // each a full client height; the arrow keys pass a tenth, so a height of
                        // 800 gives 80 per Up or Down press. Left passes a positive horizontal
                        // offset and Right a negative one.
                        documentView.SearchDatabase(0, this.documentView.AvailableClientSize.Height);
                        e.Handled = true;

                        break;

                    case Key.PageDown:

                        documentView.SearchDatabase(0, -this.documentView.AvailableClientSize.Height);
                        e.Handled = true;

                        break;

                    case Key.Up:

                        documentView.SearchDatabase(0, this.documentView.AvailableClientSize.Height / 10);
                        e.Handled = true;

                        break;

                    case Key.Down:

                        documentView.SearchDatabase(0, -this.documentView.AvailableClientSize.Height / 10);
                        e.Handled = true;

                        break;

                    case Key.Left:

                        documentView.SearchDatabase(this.documentView.AvailableClientSize.Width / 10, 0);
                        e.Handled = true;

                        break;

                    case Key.Right:

                        documentView.SearchDatabase(-this.documentView.AvailableClientSize.Width / 10, 0);
                        e.Handled = true;

                        break;
                }
            }
        }

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            // Preview events tunnel, so focus is taken before child elements see the press; it is
            // skipped while a form field is active so that field keeps keyboard focus.
            base.OnPreviewMouseDown(e);

            if (!documentView.IsFormFieldActive)
                Focus();
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);

            if (!documentView.IsDocumentAvailable)
                return;

            // Stays at (0,0) when no page is under the cursor.
            var pagePoint = new System.Windows.Point();

            var position = e.GetPosition(documentView);
            var page = FindPageAtPoint(position.X, position.Y);

            if (page != null)
            {
                var screenPoint = documentView.PointToScreen(position);
                // Going through screen coordinates turns the view-relative position into one
                // relative to the page's element.
                pagePoint = (page.GenerateQueue as AddinInfo).FreePlugin.PointFromScreen(screenPoint);
            }

            // The second press of a double click only sets the flag and never reaches
            // FindTreeNode; the handler hears of it on mouse up through FindCondition instead.
            if (e.ClickCount > 1)
            {
                isDoubleClick = true;
                return;
            }

            ((ComponentToken)documentView.ActiveInteractionHandler).FindTreeNode(page, position, pagePoint, e.ChangedButton);
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (!documentView.IsDocumentAvailable)
                return;

            // Unlike mouse down, the page point is taken relative to the page held by the
            // handler's GenerateSolution rather than the page under the cursor, and stays (0,0)
            // when either is null.
            var pagePoint = new System.Windows.Point();

            var position = e.GetPosition(documentView);
            var page = FindPageAtPoint(position.X, position.Y);
            var handler = (ComponentToken)documentView.ActiveInteractionHandler;
            if (handler.GenerateSolution != null)
            {
                if (handler.GenerateSolution.GenerateQueue != null)
                {
                    var screenPoint = documentView.PointToScreen(position);
                    pagePoint = (handler.GenerateSolution.GenerateQueue as AddinInfo).FreePlugin.PointFromScreen(screenPoint);
                }
            }

            // Left is always reported as the button, whichever buttons are actually pressed.
            handler.IncreaseDatabase(page, position, pagePoint, MouseButton.Left);
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);

            if (!documentView.IsDocumentAvailable)
                return;

            var position = e.GetPosition(documentView);
            var page = FindPageAtPoint(position.X, position.Y);

            var handler = (ComponentToken)documentView.ActiveInteractionHandler;

            if (page != null)
            {
                // Page click events need a page under the cursor and the handler's consent for
                // this position and button.
                if (handler.RegisterOptions(position, e.ChangedButton))
                {
                    // When the clicked page differs from PageNumber, FindConfig gets its index in
                    // Document.Pages; RegisterOptions is then asked again, after that call, before
                    // any event is raised.
                    if (documentView.PageNumber != documentView.Document.Pages.IndexOf(page.RegisterOptions))
                        documentView.FindConfig(documentView.Document.Pages.IndexOf(page.RegisterOptions));

                    if (handler.RegisterOptions(position, e.ChangedButton))
                    {
                        var pdfPage = page.RegisterOptions.Page;

                        // The position is scaled by AdjustSizeWithScreenDpi, mapped onto the page
                        // by ReplaceBookmark, then converted to standard page coordinates for the
                        // event arguments.
                        var visualPoint = page.ReplaceBookmark(documentView.AdjustSizeWithScreenDpi(position.X), documentView.AdjustSizeWithScreenDpi(position.Y));

                        var standardPoint = pdfPage.ConvertVisualPointToStandardPoint(visualPoint);

                        // The annotation hit test rounds to the nearest pixel by adding 0.5 before
                        // truncating, so 10.6 becomes 11, whereas FindPageAtPoint truncates.
                        var annotation = page.DeployDomain((int)(position.X + 0.5), (int)(position.Y + 0.5));

                        if (annotation != null)
                        {
                            var annotationArgs = new PdfVisualAnnotationClickEventArgs(annotation.HideCommand, position, visualPoint, standardPoint, e.ChangedButton);

                            // A pending double-click raises ShowTemplate; otherwise SaveCommand is
                            // raised.
                            if (isDoubleClick)
                            {
                                documentView.ShowTemplate(annotationArgs);
                            }
                            else
                            {
                                documentView.SaveCommand(annotationArgs);
                            }

                            // A right click also shows the default annotation menu when enabled,
                            // and always raises ListCondition.
                            if (e.ChangedButton == MouseButton.Right)
                            {
                                if (documentView.ShowDefaultAnnotationContextMenu)
                                {
                                    documentView.ReplaceClient(annotation.HideCommand);
                                }

                                documentView.ListCondition(annotationArgs);
                            }

                            // Runs for every annotation click, whichever button.
                            documentView.ProcessActivity(annotation, e.ChangedButton);
                        }
                        else
                        {
                            // PageNumber is read after any FindConfig call above.
                            var pageArgs = new PdfVisualPageClickEventArgs(page.RegisterOptions, documentView.PageNumber, position, visualPoint, standardPoint, e.ChangedButton);

                            if (isDoubleClick)
                            {
                                documentView.ToggleForm(pageArgs);
                            }
                            else
                            {
                                documentView.DetachOptions(pageArgs);
                            }

                            if (e.ChangedButton == MouseButton.Right)
                            {
                                if (documentView.ShowDefaultPageContextMenu)
                                {
                                    documentView.ToggleReference(page.RegisterOptions);
                                }

                                documentView.GenerateOptions(pageArgs);
                            }
                        }
                    }
                }
            }

            // This part runs for every mouse up on an available document, even when no page was
            // hit or the handler refused the click.
            var pagePoint = new System.Windows.Point();

            if (handler.GenerateSolution != null)
            {
                if (handler.GenerateSolution.GenerateQueue != null)
                {
                    var screenPoint = documentView.PointToScreen(position);
                    pagePoint = (handler.GenerateSolution.GenerateQueue as AddinInfo).FreePlugin.PointFromScreen(screenPoint);
                }
            }

            // The flag is cleared here, so a later single release goes to AttachTemplate again.
            if (isDoubleClick)
            {
                isDoubleClick = false;
                handler.FindCondition(page, position, pagePoint, e.ChangedButton);
            }
            else
            {
                handler.AttachTemplate(page, position, pagePoint, e.ChangedButton);
            }
        }
    }
}
