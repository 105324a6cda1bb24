/*
 * Routes mouse and keyboard input from the canvas that holds the visible pages to the viewer's
 * active interaction handler and to the viewer's page and annotation events. Every mouse handler
 * finds the visible page container under the cursor and converts the cursor through screen
 * coordinates into that page's canvas. A double click only sets a flag on mouse-down; the next
 * mouse-up reads it to choose double-click events and OnMouseDoubleClick over click events and
 * OnMouseUp, and then clears it. Mouse-up also makes the clicked page the active page and raises
 * annotation or page events, including the context menus for the right button.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using MivaFen.Graphics;


namespace MivaFen.View.Wpf
{
    /// <summary>
    /// The canvas used routes events to PdfPage objects. 
    /// </summary>
    internal class PagesCanvas : Canvas
    {
        /// <summary>
        /// The owning document view, which provides the visible pages, the active interaction
        /// handler and all of the raised events.
        /// </summary>
        private PdfDocumentView documentView;
        /// <summary>
        /// Set on a mouse-down whose ClickCount is above 1, and cleared in OnMouseUp or by
        /// ResetDoubleClick.
        /// </summary>
        private bool isDoubleClick;

        #region Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="MivaFen.View.Wpf.PagesCanvas"/> class.
        /// </summary>
        /// <param name="documentView">The owner.</param>
        internal PagesCanvas(PdfDocumentView documentView)
        {
            this.documentView = documentView;

            // A transparent background, unlike a null one, makes the whole canvas hit-testable, so
            // clicks between pages still reach these handlers.
            this.ClipToBounds = true;
            this.Background = Brushes.Transparent;
            this.SnapsToDevicePixels = true;
            isDoubleClick = false;
            // Being focusable lets the canvas take focus in OnPreviewMouseDown and receive the key
            // handling in OnKeyDown.
            this.Focusable = true;
        }

        /// <summary>
        /// Resets the double click state.
        /// </summary>
        internal void ResetDoubleClick()
        {
            // Called from the annotation view after it raises an annotation double click, so that
            // the next mouse-up here is not treated as a double click as well.
            isDoubleClick = false;
        }

        /// <summary>
        /// Gets the visible page view at the given point.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="y">The y coordinate.</param>
        /// <returns></returns>
        private PageContainer GetPageViewAt(double x, double y)
        {
            PageContainer result = null;
            // Returns the first visible container that contains the point, in the set's
            // enumeration order, or null when none does; the coordinates are truncated, so 10.7
            // becomes 10.
            foreach (PageContainer pageView in (System.Collections.Generic.HashSet<PageContainer>)this.documentView.VisiblePages)
            {
                if (pageView.Contains((int)x, (int)y) == true)
                {
                    result = pageView;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.UIElement.KeyDown"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Input.KeyEventArgs"/> that contains the event data.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // The active handler sees the key first; when its OnKeyDown returns false, the default
            // scrolling keys below are skipped.
            if (((InteractionAssistant)documentView.ActiveInteractionHandler).OnKeyDown(e) == false)
            {
                return;
            }

            switch (e.Key)
            {
                case Key.Home:
                    {
                        documentView.ScrollToStart();
                        e.Handled = true;
                    }
                    break;
                case Key.End:
                    {
                        documentView.ScrollToEnd();
                        e.Handled = true;
                    }
                    break;
                case Key.PageUp:
                    {
                        // PageUp scrolls by a positive full client height and PageDown by a
                        // negative one; the arrow keys use a tenth, so a client height of 800
                        // gives a step of 80.
                        documentView.ScrollBy(0, documentView.AvailableClientSize.Height);
                        e.Handled = true;
                    }
                    break;
                case Key.PageDown:
                    {
                        documentView.ScrollBy(0, -documentView.AvailableClientSize.Height);
                        e.Handled = true;
                    }
                    break;
                case Key.Up:
                    {
                        documentView.ScrollBy(0, documentView.AvailableClientSize.Height / 10);
                        e.Handled = true;
                    }
                    break;
                case Key.Down:
                    {
                        documentView.ScrollBy(0, -documentView.AvailableClientSize.Height / 10);
                        e.Handled = true;
                    }
                    break;
                case Key.Left:
                    {
                        // Left scrolls by a positive tenth of the client width and Right by a
                        // negative tenth, following the same sign pattern as Up and Down.
                        documentView.ScrollBy(documentView.AvailableClientSize.Width / 10, 0);
                        e.Handled = true;
                    }
                    break;
                case Key.Right:
                    {
                        documentView.ScrollBy(-documentView.AvailableClientSize.Width / 10, 0);
                        e.Handled = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.UIElement.PreviewMouseDown"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Input.MouseButtonEventArgs"/> that contains the event data.</param>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);

            // While a form field is active, focus is left where it is; otherwise every press, in
            // any button, moves focus to the canvas.
            if (documentView.IsFormFieldActive == false)
            {
                this.Focus();
            }
        }

        #endregion Methods
        #region Methods

        /// <summary>
        /// Raises the <see cref="E:System.Windows.UIElement.MouseDown"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Input.MouseButtonEventArgs"/> that contains the event data. This event data reports details about the mouse button that was pressed and the handled state.</param>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);

            // With no document available, mouse-down is ignored entirely.
            if ((documentView.IsDocumentAvailable == false) == true)
            {
                return;
            }

            Point pointOnPage = default(Point);

            // The position is measured relative to the document view, not this canvas, and the
            // same coordinates are used for the page hit test.
            Point pointOnPagesView = e.GetPosition(documentView);

            PageContainer pagesView = GetPageViewAt(pointOnPagesView.X, pointOnPagesView.Y);
 
             if (pagesView != null)
            {
                Point pointOnScreen = documentView.PointToScreen(pointOnPagesView);
                // The point is converted through screen coordinates into the hit page's canvas; it
                // stays at (0, 0) when no page is under the cursor.
                pointOnPage = (pagesView.View as PageView).PageCanvas.PointFromScreen(pointOnScreen);
            }

            // A double click returns before the handler's OnMouseDown, and the flag makes the
            // following mouse-up call OnMouseDoubleClick instead of OnMouseUp.
            if (e.ClickCount > 1)
            {
                isDoubleClick = true;
                return;
            }

            ((InteractionAssistant)documentView.ActiveInteractionHandler).OnMouseDown(pagesView, pointOnPagesView, pointOnPage, e.ChangedButton);
            
        }


        /// <summary>
        /// Raises the <see cref="E:System.Windows.UIElement.MouseLeftButtonDown"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Input.MouseButtonEventArgs"/> that contains the event data. This event data reports details about the mouse button that was pressed and the handled state.</param>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

           
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.UIElement.MouseMove"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Input.MouseEventArgs"/> that contains the event data. This event data reports details about the mouse button that was pressed and the handled state.</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if ((documentView.IsDocumentAvailable == false) == true)
            {
                return;
            }

            Point pointOnPage = default(Point);

            Point pointOnPagesView = e.GetPosition(documentView);

            PageContainer pagesView = GetPageViewAt(pointOnPagesView.X, pointOnPagesView.Y);

			// The page point is computed relative to the handler's current PageContainer, which
			// may be a different page from the one under the cursor, and it stays at (0, 0) when
			// the handler has no container or view.
			InteractionAssistant interactionHandler = (InteractionAssistant)documentView.ActiveInteractionHandler;

            if (interactionHandler.PageContainer != null)
            {
                if (interactionHandler.PageContainer.View != null)
                {
                    Point pointOnScreen = documentView.PointToScreen(pointOnPagesView);
                    pointOnPage = (interactionHandler.PageContainer.View as PageView).PageCanvas.PointFromScreen(pointOnScreen);
                }
            }

			// Moves are always reported with MouseButton.Left, whatever buttons are pressed.
			interactionHandler.OnMouseMove(pagesView, pointOnPagesView, pointOnPage, MouseButton.Left);
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.UIElement.MouseUp"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Input.MouseButtonEventArgs"/> that contains the event data. This event data reports details about the mouse button that was pressed and the handled state.</param>
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);

            if ((documentView.IsDocumentAvailable == false) == true)
            {
                return;
            }

            Point pointOnPagesView = e.GetPosition(documentView);

            // Events are raised only when the cursor is over a visible page, but the handler's
            // mouse-up or double-click call at the end runs even when no page is hit.
            PageContainer pagesView = GetPageViewAt(pointOnPagesView.X, pointOnPagesView.Y);
            InteractionAssistant interactionHandler = (InteractionAssistant)documentView.ActiveInteractionHandler;

            if (pagesView != null)
            {

                if (interactionHandler.CanHandleMouse(pointOnPagesView, e.ChangedButton) == true)
                {
                    // Makes the clicked page the active page when its index in the document
                    // differs from the current page number.
                    if (documentView.PageNumber != documentView.Document.Pages.IndexOf(pagesView.VisualPage))
                    {
                        documentView.SetActivePageIndex(documentView.Document.Pages.IndexOf(pagesView.VisualPage));
                    }

                    // CanHandleMouse is queried again after the active page change, and click
                    // events are raised only if it still returns true.
                    if (interactionHandler.CanHandleMouse(pointOnPagesView, e.ChangedButton) == true)
                    {
                        PdfPage page = pagesView.VisualPage.Page;

                        PdfPoint pointOnVisualPage = pagesView.ToPagePoint(documentView.AdjustSizeWithScreenDpi(pointOnPagesView.X), documentView.AdjustSizeWithScreenDpi(pointOnPagesView.Y));
                        PdfPoint pointOnStandardPage = page.ConvertVisualPointToStandardPoint(pointOnVisualPage);

						// Looks for an annotation overlay at the rounded position, for example
						// 10.6 becomes 11; when one is found, annotation events are raised,
						// otherwise page events are.
						AnnotationElement annotation = pagesView.GetOverlayAt((int)(pointOnPagesView.X + 0.5), (int)(pointOnPagesView.Y + 0.5));

                        if (annotation != null)
                        {
                            PdfVisualAnnotationClickEventArgs eventArgs = new PdfVisualAnnotationClickEventArgs(annotation.VisualAnnotation, 
								pointOnPagesView, pointOnVisualPage, pointOnStandardPage,e.ChangedButton);

                            if (isDoubleClick)
                            {
								documentView.RaiseAnnotationDoubleClick(eventArgs);
							}
                            else
                            {
								documentView.RaiseAnnotationClick(eventArgs);
							}

							// A right-button release also raises the context-menu path, showing
							// the default menu first when the viewer allows it.
							if (e.ChangedButton == MouseButton.Right)
							{
								if (documentView.ShowDefaultAnnotationContextMenu == true)
								{
									documentView.ShowAnnotationContextMenu(annotation.VisualAnnotation);
								}

								documentView.RaiseAnnotationContextMenu(eventArgs);
							}

							// After its events are raised, the hit annotation is activated with
							// the released button.
							documentView.ActivateAnnotation(annotation, e.ChangedButton);
						}
                        else
                        {
                            // The page number passed is the view's PageNumber, which is read after
                            // the active page was possibly changed above.
                            PdfVisualPageClickEventArgs ea = new PdfVisualPageClickEventArgs(pagesView.VisualPage, documentView.PageNumber, pointOnPagesView, pointOnVisualPage, pointOnStandardPage, e.ChangedButton);

							if (isDoubleClick)
							{
								documentView.RaisePageDoubleClick(ea);
							}
							else
							{
								documentView.RaisePageClick(ea);
							}

							if (e.ChangedButton == MouseButton.Right)
							{
								if (documentView.ShowDefaultPageContextMenu == true)
								{
									documentView.ShowPageContextMenu(pagesView.VisualPage);
								}

								documentView.RaisePageContextMenu(ea);
							}
						}

                    }

                }

            }

            // The handler receives a point on its own PageContainer's canvas, or (0, 0) when it
            // has no container or view, the same way as in OnMouseMove.
            Point pointOnPage = default(Point);

            if (interactionHandler.PageContainer != null)
            {
                if (interactionHandler.PageContainer.View != null)
                {
                    Point pointOnScreen = documentView.PointToScreen(pointOnPagesView);
                    pointOnPage = (interactionHandler.PageContainer.View as PageView).PageCanvas.PointFromScreen(pointOnScreen);
                }
            }

            if (isDoubleClick == true)
            {
                // The flag is cleared before the handler is called, so each double click produces
                // exactly one OnMouseDoubleClick here.
                isDoubleClick = false;
                interactionHandler.OnMouseDoubleClick(pagesView, pointOnPagesView, pointOnPage, e.ChangedButton);
            }
            else
            {
                interactionHandler.OnMouseUp(pagesView, pointOnPagesView, pointOnPage, e.ChangedButton);
            }
        }

        #endregion Methods
    }
}
