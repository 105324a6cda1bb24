/*
 * A focusable, clipped canvas that turns keyboard and mouse input over the thumbnails into calls
 * on its owning PdfThumbnailsView, its selection manager and the active interaction handler. Mouse
 * positions are taken relative to the owner and hit-tested against the owner's visible pages. They
 * are also mapped through screen coordinates into the coordinate space of the handler's target
 * view. A double click in OnMouseDown sets a flag. OnMouseUp reads that flag to choose between two
 * sets of calls, then clears it. A single highlight path, created by AddDatabase, is shown with
 * geometry from the owner and hidden again by Build.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
	internal class LineLoader : Canvas
	{
		#region Constructors

		internal LineLoader(PdfThumbnailsView owner)
		{
			m_owner = owner;

			ClipToBounds = true;
			// A transparent rather than null background makes the whole canvas hit-testable in
			// WPF, so empty areas between thumbnails still raise mouse events; Focusable is needed
			// for OnKeyDown to fire.
			Background = Brushes.Transparent;
			SnapsToDevicePixels = true;

			m_enableContextMenu = false;

			Focusable = true;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Mirrors the owner's AllowPagesReorder on every read; OnMouseDown uses it to decide
		/// whether a press on empty space is passed to the interaction handler.
		/// </summary>
		internal bool ExtractIcon
		{
			get
			{
				return m_owner.AllowPagesReorder;
			}
		}

		#endregion

		#region Methods

        /// <summary>
        /// Creates the single highlight path, collapsed and filled with the system highlight
        /// colour; it must run before BatchBuildForm or Build, which both dereference
        /// m_highlightPath.
        /// </summary>
        internal void AddDatabase()
        {
            m_highlightPath = new Path();
            m_highlightPath.Fill = new SolidColorBrush(SystemColors.HighlightColor);
            m_highlightPath.Visibility = Visibility.Collapsed;

            Children.Add(m_highlightPath);

        }

        /// <summary>
        /// Clears the double-click flag, so the next mouse-up takes the single-click branch.
        /// </summary>
        internal void ChangeGroup()
        {
            m_enableContextMenu = false;

        }

        /// <summary>
        /// Returns the first visible page whose CleanBitmap accepts the point, or null if none
        /// does. The int casts truncate toward zero, so 12.7 becomes 12. Callers pass positions
        /// taken relative to m_owner, so the test is in the owner's coordinates.
        /// </summary>
        private StoreLayout FindPageAt(double x, double y)
        {
            StoreLayout pageVisualInfo = null;
            foreach (var info in this.m_owner.VisiblePages)
            {
                if (info.CleanBitmap((int)x, (int)y))
                {
                    pageVisualInfo = info;
                    break;
                }
            }
            return pageVisualInfo;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // Keys act only when the active handler, cast to TreeNodeOptions, accepts the event
            // through ResolveAction; keys not listed below leave e.Handled false.
            if (((TreeNodeOptions)m_owner.ActiveInteractionHandler).ResolveAction(e))
            {
                switch (e.Key)
                {
                    case Key.Home:
                        m_owner.BatchBuildDialog();
                        e.Handled = true;
                        break;
                    case Key.End:
                        m_owner.DisableNetwork();
                        e.Handled = true;
                        break;
                    // PageUp and PageDown pass a full client height with opposite signs. The arrow
                    // keys pass a tenth of the height or width, so with a 600-pixel height Up
                    // passes +60 and Down passes -60.
                    case Key.PageUp:
                        m_owner.ShowXmlFile(0, m_owner.AvailableClientSize.Height);
                        e.Handled = true;
                        break;
                    case Key.PageDown:
                        m_owner.ShowXmlFile(0, -m_owner.AvailableClientSize.Height);
                        e.Handled = true;
                        break;
                    case Key.Up:
                        m_owner.ShowXmlFile(0, m_owner.AvailableClientSize.Height / 10);
                        e.Handled = true;
                        break;
                    case Key.Down:
                        m_owner.ShowXmlFile(0, -m_owner.AvailableClientSize.Height / 10);
                        e.Handled = true;
                        break;
                    case Key.Left:
                        m_owner.ShowXmlFile(m_owner.AvailableClientSize.Width / 10, 0);
                        e.Handled = true;
                        break;
                    case Key.Right:
                        m_owner.ShowXmlFile(-m_owner.AvailableClientSize.Width / 10, 0);
                        e.Handled = true;
                        break;

                }
            }
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);

            // Without a document, nothing is hit-tested and the double-click flag is left as it
            // was.
            if (!m_owner.IsDocumentAvailable)
            {
                return;
            }

            // Stays (0,0) unless a page is hit. In that case the point goes from the owner to the
            // screen and then into the page's UpdateProject element, landing in that element's own
            // coordinates.
            Point projectPoint = new Point();

            Point point = e.GetPosition(m_owner);
            var page = FindPageAt(point.X, point.Y);

            if (page != null)
            {
                var screenPoint = m_owner.PointToScreen(point);
                projectPoint = (page.RebuildAddin as MenuDesigner).UpdateProject.PointFromScreen(screenPoint);

                // Pressing on a page for which ExitView returns false resets the selection by
                // passing a null index array.
                if (!m_owner.SelectionManager.ExitView(page))
                {
                    m_owner.SelectionManager.BatchBuildForm((int[])null);
                }
            }

            // A repeated click only arms the flag; OnMouseUp reads it to pick the context-menu
            // calls and then clears it.
            if (e.ClickCount > 1)
            {
                m_enableContextMenu = true;
                return;
            }

            if (page == null)
            {
                m_owner.SelectionManager.BatchBuildForm((int[])null);

                if (this.ExtractIcon)
                {
                    ((TreeNodeOptions)m_owner.ActiveInteractionHandler).BuildReference(page, point, projectPoint, e.ChangedButton);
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

            if (!m_owner.IsDocumentAvailable)
            {
                return;
            }

            Point projectPoint = new Point();

            Point point = e.GetPosition(m_owner);
            var page = FindPageAt(point.X, point.Y);

            // The handler must be a TreeNodeOptions, or this cast throws.
            TreeNodeOptions interactionHandler = (TreeNodeOptions)m_owner.ActiveInteractionHandler;

            if (interactionHandler.CopyView != null)
            {
                if (interactionHandler.CopyView.RebuildAddin != null)
                {
                    var screenPoint = m_owner.PointToScreen(point);
                    projectPoint = (interactionHandler.CopyView.RebuildAddin as MenuDesigner).UpdateProject.PointFromScreen(screenPoint);
                }
            }

            // Every move is forwarded, always tagged as the left button whatever is pressed.
            // projectPoint stays (0,0) unless the handler's CopyView has a RebuildAddin to map
            // into.
            interactionHandler.CleanStore(page, point, projectPoint, MouseButton.Left);
        }

        /// <summary>
        /// Sends the page-level notifications first, then the handler's release call. Once a
        /// document is available, it always finishes with CloneXmlFile.
        /// </summary>
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);

            if (!m_owner.IsDocumentAvailable)
            {
                return;
            }

            Point point = e.GetPosition(m_owner);
            var page = FindPageAt(point.X, point.Y);
            TreeNodeOptions interactionHandler = (TreeNodeOptions)m_owner.ActiveInteractionHandler;

            if (page != null)
            {
                // Page notifications are skipped while SelectionManager.ChangeGroup is true.
                if (!m_owner.SelectionManager.ChangeGroup)
                {

                    // IndexOf locates the page's EnableDockingPane in the document. Only a left
                    // release makes that page current, on the owner and on the DocumentView if
                    // there is one, so the event args below carry the updated PageNumber.
                    int pageIndex = m_owner.Document.Pages.IndexOf(page.EnableDockingPane);
                    if (e.ChangedButton == MouseButton.Left)
                    {
                        m_owner.PageNumber = pageIndex;
                        if (m_owner.DocumentView != null)
                        {
                            m_owner.DocumentView.PageNumber = pageIndex;
                        }
                    }

                    PdfPage actualPage = page.EnableDockingPane.Page;
                    // The owner point is first scaled by AdjustSizeWithScreenDpi, then mapped by
                    // DisableCondition into the page's visual space, and finally converted into
                    // standard page coordinates; all three points go into the event args.
                    var pagePoint = page.DisableCondition(m_owner.AdjustSizeWithScreenDpi(point.X), m_owner.AdjustSizeWithScreenDpi(point.Y));
                    var standardPoint = actualPage.ConvertVisualPointToStandardPoint(pagePoint);

                    PdfVisualPageClickEventArgs pageVisualInfoEventArgs =
                        new PdfVisualPageClickEventArgs(page.EnableDockingPane, m_owner.PageNumber, point, pagePoint, standardPoint, e.ChangedButton);

                    // The flag still holds the value set by OnMouseDown here, because it is
                    // cleared only further down; both branches of this method therefore see the
                    // same value.
                    if (m_enableContextMenu)
                    {
                        m_owner.AllocatePackage(pageVisualInfoEventArgs);
                    }
                    else
                    {
                        m_owner.DeployContext(pageVisualInfoEventArgs);
                    }

                    // A right release calls DeleteBitmap first when ShowDefaultPageContextMenu is
                    // set, and then always reaches ChangeMethod.
                    if (e.ChangedButton == MouseButton.Right)
                    {
                        if ((m_owner.ShowDefaultPageContextMenu))
                        {
                            m_owner.DeleteBitmap(page.EnableDockingPane);
                        }

                        m_owner.ChangeMethod(pageVisualInfoEventArgs);

                    }

                }
            }

            Point projectPoint = new Point();
            if (interactionHandler.CopyView != null)
            {
                if (interactionHandler.CopyView.RebuildAddin != null)
                {
                    var screenPoint = m_owner.PointToScreen(point);
                    projectPoint = (interactionHandler.CopyView.RebuildAddin as MenuDesigner).UpdateProject.PointFromScreen(screenPoint);
                }
            }

            // Reading and clearing the flag together means one double click affects only this
            // release.
            if (m_enableContextMenu)
            {
                m_enableContextMenu = false;
                interactionHandler.DisableXmlFile(page, point, projectPoint, e.ChangedButton);
            }
            else
            {
                interactionHandler.HideControl(page, point, projectPoint, e.ChangedButton);
                m_owner.SelectionManager.BatchBuildForm();
            }

            m_owner.SelectionManager.CloneXmlFile();
        }

        internal StoreLayout HideActivity(double x, double y, out string errorMessage)
        {
            return this.m_owner.TestConfig(x, y, out errorMessage);
        }

        /// <summary>
        /// Shows the highlight at the canvas origin with geometry computed by the owner; a null
        /// geometry leaves the path's current visibility and data as they were.
        /// </summary>
        internal void BatchBuildForm(StoreLayout pageVisualInfo, string errorMessage)
        {
            PathGeometry pathGeometry = m_owner.CopyProject(pageVisualInfo, errorMessage);
            if (pathGeometry != null)
            {
                this.m_highlightPath.Visibility = Visibility.Visible;
                this.m_highlightPath.Data = pathGeometry;
                Canvas.SetLeft(this.m_highlightPath, 0);
                Canvas.SetTop(this.m_highlightPath, 0);
            }
        }

        internal void Build()
        {
            m_highlightPath.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Forwards to the owner's FreeToolbox with the current and previous page and the message
        /// unchanged.
        /// </summary>
        internal void ExitView(StoreLayout activePage, StoreLayout prevPage, string errorMessage)
        {
            this.m_owner.FreeToolbox(activePage, prevPage, errorMessage);
        }

        #endregion

        #region Fields
        /// <summary>
        /// Single overlay reused for every highlight; only its Data and Visibility change after
        /// AddDatabase creates it.
        /// </summary>
        private Path m_highlightPath;
		private PdfThumbnailsView m_owner;

        /// <summary>
        /// Set by a multi-click in OnMouseDown; cleared by ChangeGroup or by the next OnMouseUp.
        /// </summary>
        private bool m_enableContextMenu;
		#endregion
	}

}
