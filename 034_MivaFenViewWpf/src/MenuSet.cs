/*
 * A focusable, clipped Canvas that turns keyboard and mouse input over the thumbnails into calls
 * on its PdfThumbnailsView, that view's selection manager and the active interaction handler cast
 * to ClientToken. Each mouse handler does nothing while no document is available, hit-tests with
 * FindPage, and converts points into a page visual's coordinates by going through screen space. A
 * press flags double clicks in isDoubleClick, and the following release reads and clears that flag
 * to choose the double- or single-click path. ProcessSelection must run before BatchBuildPage or
 * SelectControl, because it creates the marker those methods use.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// The panel that contains page visuals.
    /// </summary>
    class MenuSet : Canvas
    {
        private readonly PdfThumbnailsView thumbnailsView;

        /// <summary>
        /// Filled path that shows the geometry returned by ExitToolbox; null until ProcessSelection
        /// adds it to Children, and collapsed again by SelectControl.
        /// </summary>
        private Path insertionMarker;
        /// <summary>
        /// Set when a press has ClickCount above 1; the next OnMouseUp clears it and takes the
        /// double-click path, and ShowCondition clears it from outside.
        /// </summary>
        private bool isDoubleClick;

        internal MenuSet(PdfThumbnailsView thumbnailsView)
        {
            this.thumbnailsView = thumbnailsView;
            this.ClipToBounds = true;
            // A transparent rather than null background makes the whole canvas hit-testable, so
            // presses between thumbnails still reach these handlers.
            this.Background = Brushes.Transparent;
            this.SnapsToDevicePixels = true;
            this.isDoubleClick = false;
            // Focusable so the canvas can take keyboard focus and receive the keys handled in
            // OnKeyDown.
            this.Focusable = true;
        }

        /// <summary>
        /// Mirrors AllowPagesReorder; OnMouseDown only starts the handler's SplitSelection on empty
        /// space when this is true.
        /// </summary>
        internal Boolean CopyAddin
        {
            get
            {
                return this.thumbnailsView.AllowPagesReorder;
            }
        }

        internal void ProcessSelection()
        {
            // The marker starts collapsed and uses the system highlight color until BatchBuildPage
            // gives it geometry.
            this.insertionMarker = new Path();
            this.insertionMarker.Fill = new SolidColorBrush(SystemColors.HighlightColor);
            this.insertionMarker.Visibility = Visibility.Collapsed;
            int index = this.Children.Add(this.insertionMarker);
        }

        internal void ShowCondition()
        {
            this.isDoubleClick = false;
        }

        private ConnectionEditor FindPage(double thumbnailsX, double thumbnailsY)
        {
            // The first visible page whose NavigateReference accepts the point is returned;
            // coordinates are truncated toward zero, so 12.9 becomes 12, and null comes back when
            // no page is hit.
            foreach (ConnectionEditor page in this.thumbnailsView.VisiblePages)
            {
                if (page.NavigateReference((int)thumbnailsX, (int)thumbnailsY))
                {
                    return page;
                }
            }

            return null;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            ClientToken parser = (ClientToken)this.thumbnailsView.ActiveInteractionHandler;

            // Keys are handled only when the active handler's UpdateStub accepts the event; other
            // keys fall through unhandled.
            if (parser.UpdateStub(e))
            {
                switch (e.Key)
                {
                    case Key.Home:
                        this.thumbnailsView.NavigateTextFile();
                        e.Handled = true;
                        break;
                    case Key.End:
                        this.thumbnailsView.GenerateNode();
                        e.Handled = true;
                        break;
                    // Page Up and Page Down pass a full client height, positive for Page Up and
                    // negative for Page Down; the arrows pass a tenth, so with a client area 600
                    // high Up passes 60 and Down passes -60, and Left and Right do the same with
                    // the width.
                    case Key.Prior:
                        this.thumbnailsView.InsertToolbox(0, this.thumbnailsView.AvailableClientSize.Height);
                        e.Handled = true;
                        break;
                    case Key.Next:
                        this.thumbnailsView.InsertToolbox(0, -this.thumbnailsView.AvailableClientSize.Height);
                        e.Handled = true;
                        break;
                    case Key.Up:
                        this.thumbnailsView.InsertToolbox(0, this.thumbnailsView.AvailableClientSize.Height / 10);
                        e.Handled = true;
                        break;
                    case Key.Down:
                        this.thumbnailsView.InsertToolbox(0, -this.thumbnailsView.AvailableClientSize.Height / 10);
                        e.Handled = true;
                        break;
                    case Key.Left:
                        this.thumbnailsView.InsertToolbox(this.thumbnailsView.AvailableClientSize.Width / 10, 0);
                        e.Handled = true;
                        break;
                    case Key.Right:
                        this.thumbnailsView.InsertToolbox(-this.thumbnailsView.AvailableClientSize.Width / 10, 0);
                        e.Handled = true;
                        break;
                    default:
                        break;
                }
            }
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);

            // Without a document there is nothing to hit-test, so the press is ignored once the
            // base handler has run.
            if (!this.thumbnailsView.IsDocumentAvailable)
            {
                return;
            }

            // Stays at (0,0) when no page is under the pointer.
            Point pagePoint = new Point();

            Point thumbnailsPoint = e.GetPosition(this.thumbnailsView);
            ConnectionEditor page = this.FindPage(thumbnailsPoint.X, thumbnailsPoint.Y);

            if (page != null)
            {
                // Going from the thumbnails view to screen coordinates and then into the page
                // visual converts between the two visuals' coordinate systems.
                Point screenPoint = this.thumbnailsView.PointToScreen(thumbnailsPoint);
                pagePoint = (page.QuoteProject as AssemblyStream).RebuildMenu.PointFromScreen(screenPoint);

                // When PrintDisk reports false for the hit page, the selection manager's
                // BatchBuildPage(null) is called.
                if (!this.thumbnailsView.SelectionManager.PrintDisk(page))
                {
                    this.thumbnailsView.SelectionManager.BatchBuildPage(null);
                }
            }

            // A double click only sets the flag and returns; the double-click action itself runs
            // in OnMouseUp.
            if (e.ClickCount > 1)
            {
                this.isDoubleClick = true;
                return;
            }

            // Press on empty space: the selection manager gets BatchBuildPage(null), then, if
            // reordering is allowed, the handler's SplitSelection gets a null page and the (0,0)
            // page point.
            if (page == null)
            {
                this.thumbnailsView.SelectionManager.BatchBuildPage(null);

                if (this.CopyAddin)
                {
                    ((ClientToken)this.thumbnailsView.ActiveInteractionHandler).SplitSelection(page, thumbnailsPoint, pagePoint, e.ChangedButton);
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

            if (!this.thumbnailsView.IsDocumentAvailable)
            {
                return;
            }

            // pagePoint is measured against the handler's DisposeTemplate page, not the page under
            // the pointer, and stays (0,0) when the handler has none.
            Point pagePoint = new Point();

            Point thumbnailsPoint = e.GetPosition(this.thumbnailsView);
            ConnectionEditor page = this.FindPage(thumbnailsPoint.X, thumbnailsPoint.Y);

            ClientToken parser = (ClientToken)this.thumbnailsView.ActiveInteractionHandler;
            if (parser.DisposeTemplate != null && parser.DisposeTemplate.QuoteProject != null)
            {
                Point screenPoint = this.thumbnailsView.PointToScreen(thumbnailsPoint);
                pagePoint = (parser.DisposeTemplate.QuoteProject as AssemblyStream).RebuildMenu.PointFromScreen(screenPoint);
            }

            // Always reports the left button and passes page even when it is null, so the handler
            // also sees moves over empty space.
            parser.DeployBuilder(page, thumbnailsPoint, pagePoint, MouseButton.Left);
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);

            if (!this.thumbnailsView.IsDocumentAvailable)
            {
                return;
            }

            Point thumbnailsPoint = e.GetPosition(this.thumbnailsView);
            ConnectionEditor page = this.FindPage(thumbnailsPoint.X, thumbnailsPoint.Y);

            ClientToken parser = (ClientToken)this.thumbnailsView.ActiveInteractionHandler;

            // Page-level click work is skipped when nothing is hit or when the selection manager's
            // ShowCondition is true; the handler calls further down still run.
            if (page != null && !this.thumbnailsView.SelectionManager.ShowCondition)
            {
                int pageNumber = this.thumbnailsView.Document.Pages.IndexOf(page.SplitSelection);

                if (e.ChangedButton == MouseButton.Left)
                {
                    // Only a left release changes the current page, in the thumbnails view and in
                    // the attached document view if there is one.
                    this.thumbnailsView.PageNumber = pageNumber;

                    if (this.thumbnailsView.DocumentView != null)
                    {
                        this.thumbnailsView.DocumentView.PageNumber = pageNumber;
                    }
                }

                // Convert thumbnails view point to visual point on page.
                var pdfPage = page.SplitSelection.Page;
                // The thumbnails point is adjusted with AdjustSizeWithScreenDpi before
                // RebuildTextFile maps it to a visual point on the page, which the PDF page then
                // converts to a standard point.
                var visualPoint = page.RebuildTextFile(this.thumbnailsView.AdjustSizeWithScreenDpi(thumbnailsPoint.X), this.thumbnailsView.AdjustSizeWithScreenDpi(thumbnailsPoint.Y));
                var standardPoint = pdfPage.ConvertVisualPointToStandardPoint(visualPoint);

                // PageNumber read here already equals pageNumber after a left release; for other
                // buttons it is whichever page was current before.
                PdfVisualPageClickEventArgs clickEventArgs = new PdfVisualPageClickEventArgs(page.SplitSelection, this.thumbnailsView.PageNumber, thumbnailsPoint, visualPoint, standardPoint, e.ChangedButton);

                // The flag set in OnMouseDown chooses UnregisterActivator for double clicks and
                // TestCommand for single ones.
                if (this.isDoubleClick)
                {
                    this.thumbnailsView.UnregisterActivator(clickEventArgs);
                }
                else
                {
                    this.thumbnailsView.TestCommand(clickEventArgs);
                }

                // Right release: the default page menu is requested through AddDirectory only when
                // ShowDefaultPageContextMenu is on, while ExitEmulator always receives the click.
                if (e.ChangedButton == MouseButton.Right)
                {
                    if (this.thumbnailsView.ShowDefaultPageContextMenu)
                    {
                        this.thumbnailsView.AddDirectory(page.SplitSelection);
                    }

                    this.thumbnailsView.ExitEmulator(clickEventArgs);
                }
            }

            Point pagePoint = new Point();
            if (parser.DisposeTemplate != null && parser.DisposeTemplate.QuoteProject != null)
            {
                Point screenPoint = this.thumbnailsView.PointToScreen(thumbnailsPoint);
                pagePoint = (parser.DisposeTemplate.QuoteProject as AssemblyStream).RebuildMenu.PointFromScreen(screenPoint);
            }

            // Clearing the flag here makes the next click start as a single click; the
            // double-click path also skips the selection manager's BatchBuildPage().
            if (this.isDoubleClick)
            {
                this.isDoubleClick = false;
                parser.ExitComponent(page, thumbnailsPoint, pagePoint, e.ChangedButton);
            }
            else
            {
                parser.OpenEmulator(page, thumbnailsPoint, pagePoint, e.ChangedButton);
                this.thumbnailsView.SelectionManager.BatchBuildPage();
            }

            // Runs after every release that got past the document check, whether or not a page was
            // hit.
            this.thumbnailsView.SelectionManager.ProcessAssistant();
        }

        internal ConnectionEditor PublishComponent(double thumbnailsX, double thumbnailsY, out String thumbnailImage)
        {
            return this.thumbnailsView.ExitActivity(thumbnailsX, thumbnailsY, out thumbnailImage);
        }

        internal void BatchBuildPage(ConnectionEditor page, String imageLocation)
        {
            // A null geometry leaves the marker as it was, visible or collapsed.
            PathGeometry geometry = this.thumbnailsView.ExitToolbox(page, imageLocation);

            if (geometry != null)
            {
                this.insertionMarker.Visibility = Visibility.Visible;
                this.insertionMarker.Data = geometry;
                // Pinned to the canvas origin so the geometry's coordinates are used as they are.
                Canvas.SetLeft(this.insertionMarker, 0);
                Canvas.SetTop(this.insertionMarker, 0);
            }
        }

        internal void SelectControl()
        {
            this.insertionMarker.Visibility = Visibility.Collapsed;
        }

        internal void PrintDisk(ConnectionEditor sourcePage, ConnectionEditor targetPage, String location)
        {
            // Source page, target page and location go straight to ExitQueue.
            this.thumbnailsView.ExitQueue(sourcePage, targetPage, location);
        }
    }
}
