/*
 * Shows a rendered page bitmap in a scrollable panel and draws overlays on it: outlines and
 * stacked labels for the media, crop, bleed, trim and art boxes (each toggled by a button), a
 * rotation indicator image beside the page, a focus rectangle for one element and an optional
 * SelectionQueue overlay. Setting ViewClient prepares the box texts, rectangles and rotation
 * image. Setting SearchControl then supplies the bitmap and triggers layout and repaint, so the
 * page should be set first, because painting reads that prepared state. Each paint stores
 * pageOffset, and mouse handlers reuse it to map pixels back to page units through resolution. The
 * content button builds content on a background task once per page and shows it in a docked
 * FormEditor.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Page visualizer.
	/// </summary>
	public class EditorToken : DevExpress.XtraEditors.XtraUserControl
	{
        #region WinAPI

        /// <summary>
        /// Used by the constructor to read the system scroll bar thicknesses, which WindowSize
        /// subtracts from the panel's client size.
        /// </summary>
        [DllImport("user32.dll")]
        static extern int GetSystemMetrics(int index);

        #endregion

        /// <summary>
        /// Pixels per page unit as set from configuration. Page-to-pixel conversions multiply by
        /// it, and the click conversion divides by it.
        /// </summary>
        private double resolution;
        /// <summary>
        /// Highlight rectangle in page-relative pixels, not screen pixels. Rectangle.Empty means no
        /// highlight; panel1_Paint shifts it by pageOffset only while drawing.
        /// </summary>
        private Rectangle selectionRectangle;
        /// <summary>
        /// Optional overlay that draws itself and answers hover hints. RegisterSolution and
        /// OnPageChanged drop it; ClearNode sets it.
        /// </summary>
        private SelectionQueue selection;
        private int rotation;
        private int hScrollBarHeight;
        private int vScrollBarWidth;
        private Bitmap rotationImage;
        /// <summary>
        /// Width reserved beside the page for the rotation image. ViewSize adds it to the page
        /// width and GetPageOffset shifts the page by it.
        /// </summary>
        private int rotationMargin;
        private Font valueFont;
        private Font titleFont;
        private ActionSet page;
        private DeviceStack content;
        private Size pageSize;
        /// <summary>
        /// Screen position of the page's top-left corner from the latest paint. Mouse handlers
        /// hit-test against this stored value rather than recomputing it.
        /// </summary>
        private Point pageOffset;
        /// <summary>
        /// Last clicked page position in page units, built by panel1_MouseClick.
        /// </summary>
        private AssistantContext clickPoint;
        private Bitmap pageBitmap;
        /// <summary>
        /// Reusable buffers for WindowSize and ViewSize. Size is a struct, so callers receive
        /// copies and never share these fields.
        /// </summary>
        private Size clientArea;
        private Size viewArea;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarSubItem boxesSubItem;
        private DevExpress.XtraBars.BarButtonItem mediaBoxButton;
        private DevExpress.XtraBars.BarButtonItem cropBoxButton;
        private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit repositoryItemPopupContainerEdit1;
        private DevExpress.XtraBars.BarButtonItem bleedBoxButton;
        private DevExpress.XtraBars.BarButtonItem trimBoxButton;
        private DevExpress.XtraBars.BarButtonItem artBoxButton;
        private DevExpress.XtraEditors.PanelControl panel1;
        private DevExpress.XtraEditors.HScrollBar hScrollBar1;
        private DevExpress.XtraEditors.VScrollBar vScrollBar1;
        private DevExpress.Utils.SharedImageCollection sharedImageCollection1;
        private DevExpress.XtraBars.BarButtonItem boxesButton;
        private DevExpress.XtraBars.PopupMenu boxesPopupMenu;
        private DevExpress.XtraBars.Docking.DockManager dockManager1;
        private DevExpress.XtraBars.Docking.DockPanel contentDockPanel;
        private DevExpress.XtraBars.Docking.ControlContainer contentDockPanelContainer;
        private DevExpress.Utils.ImageCollection imageCollection1;
        private DevExpress.Utils.ToolTipController toolTipController1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
        private DevExpress.XtraBars.BarButtonItem contextMenuButton;
        private DevExpress.XtraBars.PopupMenu contextPopupMenu;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn2;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn3;
        private DevExpress.XtraBars.BarButtonItem contentButton;
        private DevExpress.XtraBars.BarButtonItem showContentButton;
        private DevExpress.XtraBars.BarButtonItem menuButton2;
        private DevExpress.XtraBars.BarButtonItem menuButton3;
        private DevExpress.XtraBars.PopupMenu optionsPopupMenu;
        private DevExpress.XtraBars.BarButtonItem optionsButton;
        private FormEditor contentViewer;

        private string mediaBoxText;
        private string cropBoxText;
        private string bleedBoxText;
        private string trimBoxText;
        private string artBoxText;
        private SizeF mediaBoxTextSize;
        private SizeF cropBoxTextSize;
        private SizeF bleedBoxTextSize;
        private SizeF trimBoxTextSize;
        private SizeF artBoxTextSize;
        private Rectangle mediaBoxRectangle;
        private Rectangle cropBoxRectangle;
        private Rectangle bleedBoxRectangle;
        private Rectangle trimBoxRectangle;
        private Rectangle artBoxRectangle;

        /// <summary>
        /// Sets up designer components, reads scroll bar metrics, sets the default page size,
        /// rotation state and fonts, then loads the resolution from application settings.
        /// </summary>
        public EditorToken()
		{
            components = null;

            // Required for Windows.Forms Class Composition Designer support
            InitializeComponent();

            // Bar thicknesses are read once here. A later change to system metrics is not picked
            // up.
            hScrollBarHeight = GetSystemMetrics(AssemblyTypePageScope.ToggleSolution(2429684));
            vScrollBarWidth = GetSystemMetrics(AssemblyTypePageScope.ToggleSolution(2429688));

            pageSize = new Size(AssemblyTypePageScope.ToggleSolution(2429692), AssemblyTypePageScope.ToggleSolution(2429696));

            SetStyle((ControlStyles)AssemblyTypePageScope.ToggleSolution(2429700), AssemblyTypePageScope.ToggleSolution(2429704) != 0);
            UpdateStyles();

            hScrollBar1.Scroll += hScrollBar1_Scroll;
            vScrollBar1.Scroll += vScrollBar1_Scroll;

            // Start empty; the WindowSize and ViewSize getters overwrite both dimensions before
            // each use.
            clientArea = new System.Drawing.Size();
            viewArea = new System.Drawing.Size();

            rotationImage = null;
            rotation = AssemblyTypePageScope.ToggleSolution(2429708);
            rotationMargin = AssemblyTypePageScope.ToggleSolution(2429712);

            valueFont = new Font(VectorTypePageScope.PrintDrive(620215), AssemblyTypePageScope.DeploySelection(2429716), (FontStyle)AssemblyTypePageScope.ToggleSolution(2429720));
            titleFont = new Font(VectorTypePageScope.PrintDrive(620215), AssemblyTypePageScope.DeploySelection(2429724), (FontStyle)AssemblyTypePageScope.ToggleSolution(2429728));

            content = null;

            selectionRectangle = Rectangle.Empty;

            // Add any initialization after the InitializeComponent() call
            contentViewer.BuildAspect(this);
            resolution = AssemblyTypePageScope.OrderVector(2429732);

            // Double.TryParse writes its out parameter even when it fails. That is why the
            // fallback below must assign resolution again, whether the setting is missing or
            // cannot be parsed.
            if (!Double.TryParse(ConfigurationManager.AppSettings[VectorTypePageScope.PrintDrive(616051)], (NumberStyles)AssemblyTypePageScope.ToggleSolution(2429740), CultureInfo.InvariantCulture, out resolution))
            {
                resolution = AssemblyTypePageScope.OrderVector(2429748);
            }

        }

		/// <summary>
		/// Gets or sets the page to display.
		/// </summary>
		internal ActionSet ViewClient
		{
			get
            {
                return page;
            }

			set
			{
				page = value;
				OnPageChanged();
			}
		}

        /// <summary>
        /// Gets or sets the rendered page image.
        /// </summary>
        internal Bitmap SearchControl
        {
            get
            {
                return pageBitmap;
            }
            set
            {
                if (pageBitmap != value)
                {
                    pageBitmap = value;

                    if (pageBitmap != null)
                    {
                        pageSize = new Size(pageBitmap.Width, pageBitmap.Height);
                    }
                    else
                    {
                        pageSize = new Size(AssemblyTypePageScope.ToggleSolution(2428248), AssemblyTypePageScope.ToggleSolution(2428252));
                    }

                    UpdateScrollBars();
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Visible drawing area: the panel's client size minus one scroll bar thickness on each
        /// axis. The subtraction happens whether or not the bars need to scroll. For example, a
        /// 820×600 client with 17-pixel bars gives 803×583.
        /// </summary>
        private Size WindowSize
        {
            get
            {
                clientArea.Width = panel1.ClientSize.Width - vScrollBarWidth;
                clientArea.Height = panel1.ClientSize.Height - hScrollBarHeight;
                return clientArea;
            }
        }

        /// <summary>
        /// Total content size: the page plus rotationMargin in width only, because the rotation
        /// image sits beside the page horizontally, within the page height.
        /// </summary>
        private Size ViewSize
        {
            get
            {
                viewArea.Width = pageSize.Width + rotationMargin;
                viewArea.Height = pageSize.Height;
                return viewArea;
            }
        }

        /// <summary>
        /// Paint order matters: background, page image, box outlines and labels, focus rectangle,
        /// then the selection overlay on top. Nothing but the background is drawn until a bitmap is
        /// set.
        /// </summary>
        private void panel1_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.Clear(SystemColors.Control);

            if (pageBitmap != null)
            {
                pageOffset = GetPageOffset();
                e.Graphics.DrawImage(pageBitmap, pageOffset);
                DrawBoxes(e.Graphics, pageOffset);

                //Select rectangle
                if (selectionRectangle != Rectangle.Empty)
                {
                    // The rectangle is a struct field mutated in place. It is moved to screen
                    // coordinates for drawing and moved straight back, so it stays page-relative
                    // for later paints and scroll positions.
                    selectionRectangle.Offset(pageOffset.X, pageOffset.Y);
                    ControlPaint.DrawFocusRectangle(e.Graphics, selectionRectangle);
                    selectionRectangle.Offset(-pageOffset.X, -pageOffset.Y);
                }
                
                if(selection != null)
                {
                    selection.ToggleSolution(e.Graphics, pageOffset);
                }
            }
        }

        private void panel1_Resize(object sender, EventArgs e)
        {
            UpdateScrollBars();
        }

        private void panel1_MouseMove(object sender, MouseEventArgs e)
        {
            // OpenResource returns hint text for the pointer position, or null when nothing is
            // under it. Null hides any hint that is showing.
            if (selection != null)
            {
                String message = selection.OpenResource(e.Location, pageOffset, page);
                if (message != null)
                {
                    toolTipController1.ShowHint(message);
                }
                else
                {
                    toolTipController1.HideHint();
                }
            }
        }

        /// <summary>
        /// Only clicks inside the page image count; the right and bottom edges are excluded. The
        /// pixel offset within the page is converted back to page units by dividing by resolution,
        /// the reverse of GetBoxRectangle's scaling. A right click then opens the viewer's menu at
        /// that point.
        /// </summary>
        private void panel1_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Location.X >= pageOffset.X && e.Location.Y >= pageOffset.Y
                && e.Location.X < pageOffset.X + pageSize.Width && e.Location.Y < pageOffset.Y + pageSize.Height
            )
            {
                // Position on page
                double x = (e.Location.X - pageOffset.X) * AssemblyTypePageScope.OrderVector(2428264) / resolution;
                double y = (e.Location.Y - pageOffset.Y) * AssemblyTypePageScope.OrderVector(2428272) / resolution;
                clickPoint = new AssistantContext(x, y);

                if (e.Button == MouseButtons.Right)
                {
                    contentViewer.ShowMenu(clickPoint);
                }
            }
        }

        private void vScrollBar1_Scroll(object sender, ScrollEventArgs e)
        {
            panel1.Refresh();
        }

        private void hScrollBar1_Scroll(object sender, ScrollEventArgs e)
        {
            panel1.Refresh();
        }

        /// <summary>
        /// Toggling any box button can change what is drawn, so scroll ranges are recomputed and
        /// the panel repainted. The four handlers below do the same for the other boxes.
        /// </summary>
        private void mediaBoxButton_DownChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            UpdateScrollBars();
            panel1.Refresh();
        }

        private void cropBoxButton_DownChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            UpdateScrollBars();
            panel1.Refresh();
        }

        private void bleedBoxButton_DownChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            UpdateScrollBars();
            panel1.Refresh();
        }

        private void trimBoxButton_DownChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            UpdateScrollBars();
            panel1.Refresh();
        }

        private void artBoxButton_DownChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            UpdateScrollBars();
            panel1.Refresh();
        }

        /// <summary>
        /// Content is cached per page, because OnPageChanged clears it. The wait form only appears
        /// when extraction will actually run. This handler must run on the UI thread, since the
        /// scheduler is captured from the current synchronization context.
        /// </summary>
        private void contentButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Boolean waitFormShown = false;

            if (content == null)
            {
                EmulatorType.PrintDrive.activeVariable.ShowWaitForm();
                EmulatorType.PrintDrive.activeVariable.SetWaitFormDescription(VectorTypePageScope.PrintDrive(617367));
                waitFormShown = true;
            }

            TaskScheduler scheduler = TaskScheduler.FromCurrentSynchronizationContext();

            // Extraction runs off the UI thread. It writes the content field, which the
            // continuation reads after this task completes.
            Task taskA = new Task(() =>
            {
                if (content == null)
                {
                    ExtractContent();
                }
            });

            // The continuation is queued on the UI scheduler, so it can touch the viewer and dock
            // panel. ContinueWith without options runs after the extraction task finishes in any
            // state, so the wait form still closes if extraction threw.
            Task task = taskA.ContinueWith((t) =>
            {
                contentViewer.CleanTextFile = page;
                contentViewer.SplitBookmark = content;
                contentDockPanel.Show();
                if (waitFormShown)
                {
                    EmulatorType.PrintDrive.activeVariable.CloseWaitForm();
                }

            }, scheduler);

            // The task is started only after the continuation is attached.
            taskA.Start();
        }

        private void contextMenuButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            return;
        }

        private void showContentButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            contentDockPanel.Show();
        }

        private void menuButton2_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            return;
        }

        private void menuButton3_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            return;
        }

        private void contentDockPanel_ClosedPanel(object sender, DockPanelEventArgs e)
        {
            return;
        }


        /// <summary>
        /// When the view fits, the page is centred in the window along that axis. Otherwise the
        /// offset becomes the negative scroll position. For some rotations the page is shifted
        /// right by rotationMargin, leaving room for the rotation image on its left.
        /// </summary>
        private Point GetPageOffset()
        {
            Point offset = new Point(AssemblyTypePageScope.ToggleSolution(2428292), AssemblyTypePageScope.ToggleSolution(2428296));

            Size windowSize = WindowSize;
            Size viewSize = ViewSize;

            offset.X = (windowSize.Width - viewSize.Width) / AssemblyTypePageScope.ToggleSolution(2428300);
            if (offset.X < AssemblyTypePageScope.ToggleSolution(2428304))
            {
                offset.X = -hScrollBar1.Value;
            }
            if (rotation == 0 || rotation == AssemblyTypePageScope.ToggleSolution(2428308))
            {
                offset.X += rotationMargin;
            }
            offset.Y = (windowSize.Height - viewSize.Height) / AssemblyTypePageScope.ToggleSolution(2428316);
            if (offset.Y < AssemblyTypePageScope.ToggleSolution(2428320))
            {
                offset.Y = -vScrollBar1.Value;
            }

            return offset;
        }

        /// <summary>
        /// Keeps the scroll ranges in step with window and view sizes. When the view fits on an
        /// axis, Value, Minimum and Maximum collapse to one value so the bar cannot move. Otherwise
        /// the maximum is the overflow plus the bar thickness: a 1000-pixel view in an 803-pixel
        /// window with 17-pixel bars gives 214.
        /// </summary>
        private void UpdateScrollBars()
        {
            Size windowSize = WindowSize;
            Size viewSize = ViewSize;
            if (windowSize.Width > viewSize.Width)
            {
                // Value is assigned last in this chained assignment, so Minimum and Maximum are
                // set first and Value is never outside the range.
                hScrollBar1.Value = hScrollBar1.Minimum = hScrollBar1.Maximum = AssemblyTypePageScope.ToggleSolution(2428324);
            }
            else
            {
                hScrollBar1.Maximum = viewSize.Width - windowSize.Width + vScrollBarWidth;
            }
            if (windowSize.Height > viewSize.Height)
            {
                vScrollBar1.Value = vScrollBar1.Minimum = vScrollBar1.Maximum = AssemblyTypePageScope.ToggleSolution(2428328);
            }
            else
            {
                vScrollBar1.Maximum = viewSize.Height - windowSize.Height + hScrollBarHeight;
            }
        }

        /// <summary>
        /// Texts and rotation are refreshed before the rectangles. The cached content and hover
        /// overlay belong to the old page, so they are discarded and the content panel is hidden.
        /// The focus rectangle is left as is.
        /// </summary>
        private void OnPageChanged()
        {
            FormatBoxTexts();
            LoadRotationImage();

            CalculateBoxRectangles();
            content = null;
            contentDockPanel.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
            selection = null;	
        }

        /// <summary>
        /// Builds one descriptive string per box from its fields. A box the page does not define
        /// falls back to the media box (ListPage), and an extra argument marks that fallback. The
        /// text sizes are measured once here, so each paint does not have to measure them again.
        /// </summary>
        private void FormatBoxTexts()
        {
            String format = VectorTypePageScope.PrintDrive(617422);
            mediaBoxText = String.Format(
                format,
                page.ListPage.RebuildPackage,
                page.ListPage.UnregisterIcon,
                page.ListPage.ToggleSolution,
                page.ListPage.OpenResource,
                page.ListPage.OrderVector,
                page.ListPage.DisposeView
            );

            FileStack cropBox = page.ExitRegistry != null ? page.ExitRegistry : page.ListPage;
            cropBoxText = String.Format(
                format,
                cropBox.RebuildPackage,
                cropBox.UnregisterIcon,
                cropBox.ToggleSolution,
                cropBox.OpenResource,
                cropBox.OrderVector,
                cropBox.DisposeView,
            page.ExitRegistry == null ? VectorTypePageScope.PrintDrive(617694) : ""
            );
            
            FileStack bleedBox = page.JoinTemplate != null ? page.JoinTemplate : page.ListPage;
            bleedBoxText = String.Format(
                format,
                bleedBox.RebuildPackage,
                bleedBox.UnregisterIcon,
                bleedBox.ToggleSolution,
                bleedBox.OpenResource,
                bleedBox.OrderVector,
                bleedBox.DisposeView,
            page.JoinTemplate == null ? VectorTypePageScope.PrintDrive(617694) : ""
            );

            FileStack trimBox = page.RemoveTextFile != null ? page.RemoveTextFile : page.ListPage;
            trimBoxText = String.Format(
                format,
                trimBox.RebuildPackage,
                trimBox.UnregisterIcon,
                trimBox.ToggleSolution,
                trimBox.OpenResource,
                trimBox.OrderVector,
                trimBox.DisposeView,
            page.RemoveTextFile == null ? VectorTypePageScope.PrintDrive(617694) : ""
            );

            FileStack artBox = page.NavigateContext != null ? page.NavigateContext : page.ListPage;
            artBoxText = String.Format(
                format,
                artBox.RebuildPackage,
                artBox.UnregisterIcon,
                artBox.ToggleSolution,
                artBox.OpenResource,
                artBox.OrderVector,
                artBox.DisposeView,
            page.NavigateContext == null ? VectorTypePageScope.PrintDrive(617694) : ""
            );

            // A temporary Graphics from the control is needed for MeasureString and is disposed
            // right after.
            System.Drawing.Graphics gr = CreateGraphics();
            mediaBoxTextSize = gr.MeasureString(mediaBoxText, valueFont);
            cropBoxTextSize = gr.MeasureString(cropBoxText, valueFont);
            bleedBoxTextSize = gr.MeasureString(bleedBoxText, valueFont);
            trimBoxTextSize = gr.MeasureString(trimBoxText, valueFont);
            artBoxTextSize = gr.MeasureString(artBoxText, valueFont);
            gr.Dispose();
        }

        /// <summary>
        /// Releases the previous indicator image, then reduces the page's rotation into a fixed
        /// range by repeated addition and a single subtraction. For each of the four recognised
        /// rotations it loads a matching embedded image; its width becomes rotationMargin.
        /// </summary>
        private void LoadRotationImage()
        {
            if (rotationImage != null)
            {
                rotationImage.Dispose();
                rotationImage = null;
            }

            rotation = page.EditImage;
            while (rotation < AssemblyTypePageScope.ToggleSolution(2428496))
                rotation += AssemblyTypePageScope.ToggleSolution(2428492);

            if (rotation >= AssemblyTypePageScope.ToggleSolution(2428500))
                rotation -= AssemblyTypePageScope.ToggleSolution(2428508);

            String S = null;
            // Only these four values select an image. Any other value leaves rotationImage null.
            if (rotation == 0)
                S = VectorTypePageScope.PrintDrive(617713);
            else if (rotation == AssemblyTypePageScope.ToggleSolution(2428516))
                S = VectorTypePageScope.PrintDrive(617849);
            else if (rotation == AssemblyTypePageScope.ToggleSolution(2428520))
                S = VectorTypePageScope.PrintDrive(617987);
            else if (rotation == AssemblyTypePageScope.ToggleSolution(2428524))
                S = VectorTypePageScope.PrintDrive(618127);

            if (S != null)
            {
                // The Bitmap is built from the resource stream, and the stream is disposed once
                // the image has been created.
                Stream ms = Assembly.GetExecutingAssembly().GetManifestResourceStream(S);
                rotationImage = new Bitmap(ms);
                ms.Dispose();
                rotationMargin = rotationImage.Width;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread from contentButton_ItemClick. It only reads page and writes
        /// content.
        /// </summary>
        private void ExtractContent()
        {
            ConditionTree tree = new ConditionTree(page);
            content = tree.RebuildPackage(AssemblyTypePageScope.ToggleSolution(2428528) != 0, AssemblyTypePageScope.ToggleSolution(2428532) != 0);
        }

        /// <summary>
        /// Converts the element's page-unit coordinates to a pixel rectangle using the same scale
        /// as GetBoxRectangle, then grows it by a fixed amount on each side. A null element clears
        /// the highlight. In both cases the SelectionQueue overlay is dropped, so only one kind of
        /// highlight is shown at a time.
        /// </summary>
        internal void RegisterSolution(EmulatorStream element)
        {
            if (element != null)
            {
                selectionRectangle = new Rectangle((int)(element.OrderVector * resolution / AssemblyTypePageScope.OrderVector(2428536) + AssemblyTypePageScope.OrderVector(2428544)), (int)(element.DisposeView * resolution / AssemblyTypePageScope.OrderVector(2428552) + AssemblyTypePageScope.OrderVector(2428560)),
                (int)(element.PublishAddin * resolution / AssemblyTypePageScope.OrderVector(2428568) + AssemblyTypePageScope.OrderVector(2428576)), (int)(element.RebuildPackage * resolution / AssemblyTypePageScope.OrderVector(2428584) + AssemblyTypePageScope.OrderVector(2428592)));
                selectionRectangle.Inflate(AssemblyTypePageScope.ToggleSolution(2428600), AssemblyTypePageScope.ToggleSolution(2428604));
            }
            else
            {
                selectionRectangle = Rectangle.Empty;
            }

            selection = null;
            panel1.Refresh();
        }

        /// <summary>
        /// Sets the overlay drawn on top of the page and used for hover hints; passing null removes
        /// it.
        /// </summary>
        internal void ClearNode(SelectionQueue selectionQueue)
        {
            selection = selectionQueue;
            panel1.Refresh();
        }

        /// <summary>
        /// Each missing box falls back to the media box, mirroring FormatBoxTexts so outlines and
        /// labels describe the same rectangle.
        /// </summary>
        private void CalculateBoxRectangles()
        {
            mediaBoxRectangle = GetBoxRectangle(page.ListPage);
            cropBoxRectangle = GetBoxRectangle(page.ExitRegistry != null ? page.ExitRegistry : page.ListPage);
            bleedBoxRectangle = GetBoxRectangle(page.JoinTemplate != null ? page.JoinTemplate : page.ListPage);
            trimBoxRectangle = GetBoxRectangle(page.RemoveTextFile != null ? page.RemoveTextFile : page.ListPage);
            artBoxRectangle = GetBoxRectangle(page.NavigateContext != null ? page.NavigateContext : page.ListPage);
        }

        /// <summary>
        /// Maps the box's two corners through page.ConnectWindow and takes per-axis minimum and
        /// maximum, so width and height are never negative whichever corner comes first. Corners
        /// mapped to (100, 500) and (400, 50) become origin (100, 50) with size 300×450 in page
        /// units, then are scaled by resolution into pixels.
        /// </summary>
        private Rectangle GetBoxRectangle(FileStack box)
        {
            AssistantContext first = page.ConnectWindow(box.DeploySelection);
            AssistantContext second = page.ConnectWindow(box.PublishAddin);
            AssistantContext min = new AssistantContext(Math.Min(first.ToggleSolution, second.ToggleSolution), Math.Min(first.OpenResource, second.OpenResource));
            AssistantContext max = new AssistantContext(Math.Max(first.ToggleSolution, second.ToggleSolution), Math.Max(first.OpenResource, second.OpenResource));

            return new Rectangle(
                (int)(min.ToggleSolution * resolution / AssemblyTypePageScope.OrderVector(2429528) + AssemblyTypePageScope.OrderVector(2429536)),
                (int)(min.OpenResource * resolution / AssemblyTypePageScope.OrderVector(2429544) + AssemblyTypePageScope.OrderVector(2429552)),
                (int)((max.ToggleSolution - min.ToggleSolution) * resolution / AssemblyTypePageScope.OrderVector(2429560) + AssemblyTypePageScope.OrderVector(2429568)),
                (int)((max.OpenResource - min.OpenResource) * resolution / AssemblyTypePageScope.OrderVector(2429576) + AssemblyTypePageScope.OrderVector(2429584)));
        }

        /// <summary>
        /// Outlines are drawn from art down to media, so the media box is on top where they
        /// overlap. Outlines follow the page offset, while labels use fixed control coordinates and
        /// stay put while scrolling.
        /// </summary>
        private void DrawBoxes(System.Drawing.Graphics graphics, Point offset)
        {
            if (artBoxButton.Down)
            {
                graphics.DrawRectangle(Pens.DarkCyan, offset.X + artBoxRectangle.X, offset.Y + artBoxRectangle.Y, artBoxRectangle.Width, artBoxRectangle.Height);
            }
            if (trimBoxButton.Down)
            {
                graphics.DrawRectangle(Pens.DarkMagenta, offset.X + trimBoxRectangle.X, offset.Y + trimBoxRectangle.Y, trimBoxRectangle.Width, trimBoxRectangle.Height);
            }
            if (bleedBoxButton.Down)
            {
                graphics.DrawRectangle(Pens.DarkBlue, offset.X + bleedBoxRectangle.X, offset.Y + bleedBoxRectangle.Y, bleedBoxRectangle.Width, bleedBoxRectangle.Height);
            }
            if (cropBoxButton.Down)
            {
                graphics.DrawRectangle(Pens.Red, offset.X + cropBoxRectangle.X, offset.Y + cropBoxRectangle.Y, cropBoxRectangle.Width, cropBoxRectangle.Height);
            }
            if (mediaBoxButton.Down)
            {
                graphics.DrawRectangle(Pens.Green, offset.X + mediaBoxRectangle.X, offset.Y + mediaBoxRectangle.Y, mediaBoxRectangle.Width, mediaBoxRectangle.Height);
            }

            int top = AssemblyTypePageScope.ToggleSolution(2429592);
            int left = AssemblyTypePageScope.ToggleSolution(2429596);
            int spacing = AssemblyTypePageScope.ToggleSolution(2429600);

            // Labels stack downward in media-to-art order. Each label's returned height plus
            // spacing moves top for the next one: a label at top 10 with height 40 and spacing 5
            // puts the next at 55.
            if (mediaBoxButton.Down)
            {
                int height = DrawLabel(graphics, left, top, VectorTypePageScope.PrintDrive(620128), mediaBoxText, mediaBoxTextSize, Brushes.Green);
                top = top + height + spacing;
            }
            if (cropBoxButton.Down)
            {
                int height = DrawLabel(graphics, left, top, VectorTypePageScope.PrintDrive(620147), cropBoxText, cropBoxTextSize, Brushes.Red);
                top = top + height + spacing;
            }
            if (bleedBoxButton.Down)
            {
                int height = DrawLabel(graphics, left, top, VectorTypePageScope.PrintDrive(620164), bleedBoxText, bleedBoxTextSize, Brushes.DarkBlue);
                top = top + height + spacing;
            }
            if (trimBoxButton.Down)
            {
                int height = DrawLabel(graphics, left, top, VectorTypePageScope.PrintDrive(620183), trimBoxText, trimBoxTextSize, Brushes.DarkMagenta);
                top = top + height + spacing;
            }
            if (artBoxButton.Down)
            {
                DrawLabel(graphics, left, top, VectorTypePageScope.PrintDrive(620200), artBoxText, artBoxTextSize, Brushes.DarkCyan);
            }

            // Places the indicator at a page corner chosen by rotation: two cases draw it to the
            // left of the page, two to the right, aligned to the top or bottom edge.
            if (rotation == 0)
            {
                graphics.DrawImage(rotationImage, offset.X - rotationImage.Width, offset.Y + pageSize.Height - rotationImage.Height);
            }
            else if (rotation == AssemblyTypePageScope.ToggleSolution(2429608))
            {
                graphics.DrawImage(rotationImage, offset.X - rotationImage.Width, offset.Y);
            }
            else if (rotation == AssemblyTypePageScope.ToggleSolution(2429612))
            {
                graphics.DrawImage(rotationImage, offset.X + pageSize.Width, offset.Y);
            }
            else if (rotation == AssemblyTypePageScope.ToggleSolution(2429616))
            {
                graphics.DrawImage(rotationImage, offset.X + pageSize.Width, offset.Y + pageSize.Height - rotationImage.Height);
            }
        }

        /// <summary>
        /// Draws a two-part label: a title cell over a value cell on a white background, with gray
        /// borders. The width is the larger of the two text widths plus padding. It returns the
        /// total height so the caller can stack labels.
        /// </summary>
        private int DrawLabel(System.Drawing.Graphics graphics, int x, int y, String title, String text, SizeF textSize, Brush brush)
        {
            SizeF titleSize = graphics.MeasureString(title, titleFont);
            int width = (int)(Math.Max(titleSize.Width, textSize.Width) + AssemblyTypePageScope.OrderVector(2429620));
            int titleHeight = (int)(titleSize.Height * AssemblyTypePageScope.OrderVector(2429628) + AssemblyTypePageScope.OrderVector(2429636));
            int textHeight = (int)(textSize.Height + AssemblyTypePageScope.OrderVector(2429644));

            graphics.FillRectangle(Brushes.White, x, y, width, titleHeight + textHeight);
            graphics.DrawRectangle(Pens.LightGray, x, y, width, titleHeight);
            graphics.DrawRectangle(Pens.LightGray, x, y + titleHeight, width, textHeight);

            StringFormat format = new StringFormat();
            format.Alignment = (StringAlignment)AssemblyTypePageScope.ToggleSolution(2429652);
            format.LineAlignment = (StringAlignment)AssemblyTypePageScope.ToggleSolution(2429656);
            graphics.DrawString(title, titleFont, brush, new PointF(x + width / AssemblyTypePageScope.ToggleSolution(2429660), y + titleHeight / AssemblyTypePageScope.ToggleSolution(2429664) + AssemblyTypePageScope.ToggleSolution(2429668)), format);
            format.Alignment = (StringAlignment)AssemblyTypePageScope.ToggleSolution(2429672);
            graphics.DrawString(text, valueFont, brush, new PointF(x + AssemblyTypePageScope.ToggleSolution(2429676), y + titleHeight + textHeight / AssemblyTypePageScope.ToggleSolution(2429680)), format);
            // The StringFormat is reused for both strings, with only Alignment changed between
            // them, and is released afterwards.
            format.Dispose();

            return titleHeight + textHeight;
        }

        /// <summary>
        /// Besides the designer components, this releases the current page bitmap and both fonts
        /// and nulls them, so a second Dispose call skips them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (pageBitmap != null)
                {
                    pageBitmap.Dispose();
                    pageBitmap = null;
                }
                if (valueFont != null)
                {
                    valueFont.Dispose();
                    valueFont = null;
                }
                if (titleFont != null)
                {
                    titleFont.Dispose();
                    titleFont = null;
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Builds the toolbar, the box toggle buttons and their popup menus, the hidden dock panel
        /// holding the content viewer, and the panel with both scroll bars. It also wires the
        /// paint, mouse, resize, scroll and button events to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditorToken));
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
            barManager1 = new DevExpress.XtraBars.BarManager(components);
            bar1 = new DevExpress.XtraBars.Bar();
            boxesButton = new DevExpress.XtraBars.BarButtonItem();
            boxesPopupMenu = new DevExpress.XtraBars.PopupMenu(components);
            mediaBoxButton = new DevExpress.XtraBars.BarButtonItem();
            cropBoxButton = new DevExpress.XtraBars.BarButtonItem();
            bleedBoxButton = new DevExpress.XtraBars.BarButtonItem();
            trimBoxButton = new DevExpress.XtraBars.BarButtonItem();
            artBoxButton = new DevExpress.XtraBars.BarButtonItem();
            contentButton = new DevExpress.XtraBars.BarButtonItem();
            optionsButton = new DevExpress.XtraBars.BarButtonItem();
            optionsPopupMenu = new DevExpress.XtraBars.PopupMenu(components);
            showContentButton = new DevExpress.XtraBars.BarButtonItem();
            menuButton2 = new DevExpress.XtraBars.BarButtonItem();
            menuButton3 = new DevExpress.XtraBars.BarButtonItem();
            barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            dockManager1 = new DevExpress.XtraBars.Docking.DockManager(components);
            contentDockPanel = new DevExpress.XtraBars.Docking.DockPanel();
            contentDockPanelContainer = new DevExpress.XtraBars.Docking.ControlContainer();
            contentViewer = new FormEditor();
            sharedImageCollection1 = new DevExpress.Utils.SharedImageCollection(components);
            boxesSubItem = new DevExpress.XtraBars.BarSubItem();
            contextMenuButton = new DevExpress.XtraBars.BarButtonItem();
            repositoryItemPopupContainerEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
            treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            imageCollection1 = new DevExpress.Utils.ImageCollection(components);
            treeListColumn2 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            treeListColumn3 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            panel1 = new DevExpress.XtraEditors.PanelControl();
            hScrollBar1 = new DevExpress.XtraEditors.HScrollBar();
            vScrollBar1 = new DevExpress.XtraEditors.VScrollBar();
            toolTipController1 = new DevExpress.Utils.ToolTipController(components);
            contextPopupMenu = new DevExpress.XtraBars.PopupMenu(components);
            ((System.ComponentModel.ISupportInitialize)barManager1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)boxesPopupMenu).BeginInit();
            ((System.ComponentModel.ISupportInitialize)optionsPopupMenu).BeginInit();
            ((System.ComponentModel.ISupportInitialize)dockManager1).BeginInit();
            contentDockPanel.SuspendLayout();
            contentDockPanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)sharedImageCollection1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)sharedImageCollection1.ImageSource).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemPopupContainerEdit1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)imageCollection1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)panel1).BeginInit();
            panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)contextPopupMenu).BeginInit();
            SuspendLayout();
            // 
            // barManager1
            // 
            barManager1.AllowCustomization = AssemblyTypePageScope.ToggleSolution(2428608) != 0;
            barManager1.AllowMoveBarOnToolbar = AssemblyTypePageScope.ToggleSolution(2428612) != 0;
            barManager1.AllowQuickCustomization = AssemblyTypePageScope.ToggleSolution(2428616) != 0;
            barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            bar1});
            barManager1.DockControls.Add(barDockControlTop);
            barManager1.DockControls.Add(barDockControlBottom);
            barManager1.DockControls.Add(barDockControlLeft);
            barManager1.DockControls.Add(barDockControlRight);
            barManager1.DockManager = dockManager1;
            barManager1.Form = this;
            barManager1.Images = sharedImageCollection1;
            barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            boxesSubItem,
            mediaBoxButton,
            cropBoxButton,
            bleedBoxButton,
            trimBoxButton,
            artBoxButton,
            boxesButton,
            contextMenuButton,
            contentButton,
            showContentButton,
            menuButton2,
            menuButton3,
            optionsButton});
            barManager1.MaxItemId = AssemblyTypePageScope.ToggleSolution(2428684);
            barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            repositoryItemPopupContainerEdit1});
            // 
            // bar1
            // 
            bar1.BarName = VectorTypePageScope.PrintDrive(608901);
            bar1.DockCol = AssemblyTypePageScope.ToggleSolution(2428696);
            bar1.DockRow = AssemblyTypePageScope.ToggleSolution(2428700);
            bar1.DockStyle = (DevExpress.XtraBars.BarDockStyle)AssemblyTypePageScope.ToggleSolution(2428704);
            bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(boxesButton),
            new DevExpress.XtraBars.LinkPersistInfo(contentButton),
            new DevExpress.XtraBars.LinkPersistInfo(optionsButton)});
            bar1.OptionsBar.AllowQuickCustomization = AssemblyTypePageScope.ToggleSolution(2428724) != 0;
            bar1.OptionsBar.DisableClose = AssemblyTypePageScope.ToggleSolution(2428728) != 0;
            bar1.OptionsBar.DisableCustomization = AssemblyTypePageScope.ToggleSolution(2428732) != 0;
            bar1.Text = VectorTypePageScope.PrintDrive(608901);
            // 
            // boxesButton
            // 
            boxesButton.ActAsDropDown = AssemblyTypePageScope.ToggleSolution(2428736) != 0;
            boxesButton.ButtonStyle = (DevExpress.XtraBars.BarButtonStyle)AssemblyTypePageScope.ToggleSolution(2428740);
            boxesButton.Caption = VectorTypePageScope.PrintDrive(618267);
            boxesButton.DropDownControl = boxesPopupMenu;
            boxesButton.Id = AssemblyTypePageScope.ToggleSolution(2428744);
            boxesButton.ImageOptions.ImageIndex = AssemblyTypePageScope.ToggleSolution(2428748);
            boxesButton.Name = VectorTypePageScope.PrintDrive(618288);
            toolTipTitleItem1.Text = VectorTypePageScope.PrintDrive(618267);
            toolTipItem1.LeftIndent = AssemblyTypePageScope.ToggleSolution(2428752);
            toolTipItem1.Text = VectorTypePageScope.PrintDrive(618313);
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            boxesButton.SuperTip = superToolTip1;
            // 
            // boxesPopupMenu
            // 
            boxesPopupMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(mediaBoxButton),
            new DevExpress.XtraBars.LinkPersistInfo(cropBoxButton),
            new DevExpress.XtraBars.LinkPersistInfo(bleedBoxButton),
            new DevExpress.XtraBars.LinkPersistInfo(trimBoxButton),
            new DevExpress.XtraBars.LinkPersistInfo(artBoxButton)});
            boxesPopupMenu.Manager = barManager1;
            boxesPopupMenu.Name = VectorTypePageScope.PrintDrive(618362);
            // 
            // mediaBoxButton
            // 
            mediaBoxButton.ButtonStyle = (DevExpress.XtraBars.BarButtonStyle)AssemblyTypePageScope.ToggleSolution(2428780);
            mediaBoxButton.Caption = VectorTypePageScope.PrintDrive(618387);
            mediaBoxButton.Id = AssemblyTypePageScope.ToggleSolution(2428784);
            mediaBoxButton.Name = VectorTypePageScope.PrintDrive(618406);
            mediaBoxButton.DownChanged += new DevExpress.XtraBars.ItemClickEventHandler(mediaBoxButton_DownChanged);
            // 
            // cropBoxButton
            // 
            cropBoxButton.ButtonStyle = (DevExpress.XtraBars.BarButtonStyle)AssemblyTypePageScope.ToggleSolution(2428788);
            cropBoxButton.Caption = VectorTypePageScope.PrintDrive(618429);
            cropBoxButton.Id = AssemblyTypePageScope.ToggleSolution(2428792);
            cropBoxButton.Name = VectorTypePageScope.PrintDrive(618446);
            cropBoxButton.DownChanged += new DevExpress.XtraBars.ItemClickEventHandler(cropBoxButton_DownChanged);
            // 
            // bleedBoxButton
            // 
            bleedBoxButton.ButtonStyle = (DevExpress.XtraBars.BarButtonStyle)AssemblyTypePageScope.ToggleSolution(2428796);
            bleedBoxButton.Caption = VectorTypePageScope.PrintDrive(618467);
            bleedBoxButton.Id = AssemblyTypePageScope.ToggleSolution(2428800);
            bleedBoxButton.Name = VectorTypePageScope.PrintDrive(618486);
            bleedBoxButton.DownChanged += new DevExpress.XtraBars.ItemClickEventHandler(bleedBoxButton_DownChanged);
            // 
            // trimBoxButton
            // 
            trimBoxButton.ButtonStyle = (DevExpress.XtraBars.BarButtonStyle)AssemblyTypePageScope.ToggleSolution(2428804);
            trimBoxButton.Caption = VectorTypePageScope.PrintDrive(618509);
            trimBoxButton.Id = AssemblyTypePageScope.ToggleSolution(2428808);
            trimBoxButton.Name = VectorTypePageScope.PrintDrive(618526);
            trimBoxButton.DownChanged += new DevExpress.XtraBars.ItemClickEventHandler(trimBoxButton_DownChanged);
            // 
            // artBoxButton
            // 
            artBoxButton.ButtonStyle = (DevExpress.XtraBars.BarButtonStyle)AssemblyTypePageScope.ToggleSolution(2428812);
            artBoxButton.Caption = VectorTypePageScope.PrintDrive(618547);
            artBoxButton.Id = AssemblyTypePageScope.ToggleSolution(2428816);
            artBoxButton.Name = VectorTypePageScope.PrintDrive(618562);
            artBoxButton.DownChanged += new DevExpress.XtraBars.ItemClickEventHandler(artBoxButton_DownChanged);
            // 
            // contentButton
            // 
            contentButton.Caption = VectorTypePageScope.PrintDrive(618581);
            contentButton.Id = AssemblyTypePageScope.ToggleSolution(2428820);
            contentButton.ImageOptions.ImageIndex = AssemblyTypePageScope.ToggleSolution(2428824);
            contentButton.Name = VectorTypePageScope.PrintDrive(618606);
            contentButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(contentButton_ItemClick);
            // 
            // optionsButton
            // 
            optionsButton.ButtonStyle = (DevExpress.XtraBars.BarButtonStyle)AssemblyTypePageScope.ToggleSolution(2428828);
            optionsButton.Caption = VectorTypePageScope.PrintDrive(618649);
            optionsButton.DropDownControl = optionsPopupMenu;
            optionsButton.Id = AssemblyTypePageScope.ToggleSolution(2428832);
            optionsButton.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject(VectorTypePageScope.PrintDrive(618674));
            optionsButton.Name = VectorTypePageScope.PrintDrive(618751);
            optionsButton.Visibility = (DevExpress.XtraBars.BarItemVisibility)AssemblyTypePageScope.ToggleSolution(2428836);
            // 
            // optionsPopupMenu
            // 
            optionsPopupMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(showContentButton),
            new DevExpress.XtraBars.LinkPersistInfo(menuButton2),
            new DevExpress.XtraBars.LinkPersistInfo(menuButton3)});
            optionsPopupMenu.Manager = barManager1;
            optionsPopupMenu.Name = VectorTypePageScope.PrintDrive(618784);
            // 
            // showContentButton
            // 
            showContentButton.Caption = VectorTypePageScope.PrintDrive(616895);
            showContentButton.Id = AssemblyTypePageScope.ToggleSolution(2428856);
            showContentButton.Name = VectorTypePageScope.PrintDrive(618813);
            showContentButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(showContentButton_ItemClick);
            // 
            // menuButton2
            // 
            menuButton2.Caption = VectorTypePageScope.PrintDrive(616960);
            menuButton2.Id = AssemblyTypePageScope.ToggleSolution(2428860);
            menuButton2.Name = VectorTypePageScope.PrintDrive(618860);
            menuButton2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menuButton2_ItemClick);
            // 
            // menuButton3
            // 
            menuButton3.Caption = VectorTypePageScope.PrintDrive(618917);
            menuButton3.Id = AssemblyTypePageScope.ToggleSolution(2428864);
            menuButton3.Name = VectorTypePageScope.PrintDrive(618960);
            menuButton3.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menuButton3_ItemClick);
            // 
            // barDockControlTop
            // 
            barDockControlTop.CausesValidation = AssemblyTypePageScope.ToggleSolution(2428868) != 0;
            barDockControlTop.Dock = (DockStyle)AssemblyTypePageScope.ToggleSolution(2428872);
            barDockControlTop.Location = new Point(AssemblyTypePageScope.ToggleSolution(2428876), AssemblyTypePageScope.ToggleSolution(2428880));
            barDockControlTop.Manager = barManager1;
            barDockControlTop.Size = new Size(AssemblyTypePageScope.ToggleSolution(2428884), AssemblyTypePageScope.ToggleSolution(2428888));
            // 
            // barDockControlBottom
            // 
            barDockControlBottom.CausesValidation = AssemblyTypePageScope.ToggleSolution(2428892) != 0;
            barDockControlBottom.Dock = (DockStyle)AssemblyTypePageScope.ToggleSolution(2428896);
            barDockControlBottom.Location = new Point(AssemblyTypePageScope.ToggleSolution(2428900), AssemblyTypePageScope.ToggleSolution(2428904));
            barDockControlBottom.Manager = barManager1;
            barDockControlBottom.Size = new Size(AssemblyTypePageScope.ToggleSolution(2428908), AssemblyTypePageScope.ToggleSolution(2428912));
            // 
            // barDockControlLeft
            // 
            barDockControlLeft.CausesValidation = AssemblyTypePageScope.ToggleSolution(2428916) != 0;
            barDockControlLeft.Dock = (DockStyle)AssemblyTypePageScope.ToggleSolution(2428920);
            barDockControlLeft.Location = new Point(AssemblyTypePageScope.ToggleSolution(2428924), AssemblyTypePageScope.ToggleSolution(2428928));
            barDockControlLeft.Manager = barManager1;
            barDockControlLeft.Size = new Size(AssemblyTypePageScope.ToggleSolution(2428932), AssemblyTypePageScope.ToggleSolution(2428936));
            // 
            // barDockControlRight
            // 
            barDockControlRight.CausesValidation = AssemblyTypePageScope.ToggleSolution(2428940) != 0;
            barDockControlRight.Dock = (DockStyle)AssemblyTypePageScope.ToggleSolution(2428944);
            barDockControlRight.Location = new Point(AssemblyTypePageScope.ToggleSolution(2428948), AssemblyTypePageScope.ToggleSolution(2428952));
            barDockControlRight.Manager = barManager1;
            barDockControlRight.Size = new Size(AssemblyTypePageScope.ToggleSolution(2428956), AssemblyTypePageScope.ToggleSolution(2428960));
            // 
            // dockManager1
            // 
            dockManager1.Form = this;
            dockManager1.HiddenPanels.AddRange(new DevExpress.XtraBars.Docking.DockPanel[] {
            contentDockPanel});
            dockManager1.Images = sharedImageCollection1;
            dockManager1.MenuManager = barManager1;
            dockManager1.TopZIndexControls.AddRange(new string[] {
            VectorTypePageScope.PrintDrive(610742),
            VectorTypePageScope.PrintDrive(610811),
            VectorTypePageScope.PrintDrive(610900),
            VectorTypePageScope.PrintDrive(619021),
            VectorTypePageScope.PrintDrive(619082),
            VectorTypePageScope.PrintDrive(610961),
            VectorTypePageScope.PrintDrive(611046),
            VectorTypePageScope.PrintDrive(619147),
            VectorTypePageScope.PrintDrive(619248)});
            // 
            // contentDockPanel
            // 
            contentDockPanel.Controls.Add(contentDockPanelContainer);
            contentDockPanel.Dock = (DevExpress.XtraBars.Docking.DockingStyle)AssemblyTypePageScope.ToggleSolution(2429012);
            contentDockPanel.ID = new Guid(VectorTypePageScope.PrintDrive(619333));
            contentDockPanel.ImageOptions.ImageIndex = AssemblyTypePageScope.ToggleSolution(2429016);
            contentDockPanel.Location = new Point(AssemblyTypePageScope.ToggleSolution(2429020), AssemblyTypePageScope.ToggleSolution(2429024));
            contentDockPanel.Margin = new Padding(AssemblyTypePageScope.ToggleSolution(2429028));
            contentDockPanel.Name = VectorTypePageScope.PrintDrive(619406);
            contentDockPanel.Options.ShowMaximizeButton = AssemblyTypePageScope.ToggleSolution(2429032) != 0;
            contentDockPanel.OriginalSize = new Size(AssemblyTypePageScope.ToggleSolution(2429036), AssemblyTypePageScope.ToggleSolution(2429040));
            contentDockPanel.SavedDock = (DevExpress.XtraBars.Docking.DockingStyle)AssemblyTypePageScope.ToggleSolution(2429044);
            contentDockPanel.SavedIndex = AssemblyTypePageScope.ToggleSolution(2429048);
            contentDockPanel.Size = new Size(AssemblyTypePageScope.ToggleSolution(2429052), AssemblyTypePageScope.ToggleSolution(2429056));
            contentDockPanel.Text = VectorTypePageScope.PrintDrive(619433);
            contentDockPanel.Visibility = (DevExpress.XtraBars.Docking.DockVisibility)AssemblyTypePageScope.ToggleSolution(2429060);
            contentDockPanel.ClosedPanel += new DevExpress.XtraBars.Docking.DockPanelEventHandler(contentDockPanel_ClosedPanel);
            // 
            // contentDockPanelContainer
            // 
            contentDockPanelContainer.Controls.Add(contentViewer);
            contentDockPanelContainer.Location = new Point(AssemblyTypePageScope.ToggleSolution(2429064), AssemblyTypePageScope.ToggleSolution(2429068));
            contentDockPanelContainer.Margin = new Padding(AssemblyTypePageScope.ToggleSolution(2429072));
            contentDockPanelContainer.Name = VectorTypePageScope.PrintDrive(611343);
            contentDockPanelContainer.Size = new Size(AssemblyTypePageScope.ToggleSolution(2429076), AssemblyTypePageScope.ToggleSolution(2429080));
            contentDockPanelContainer.TabIndex = AssemblyTypePageScope.ToggleSolution(2429084);
            // 
            // contentViewer
            // 
            contentViewer.Dock = (DockStyle)AssemblyTypePageScope.ToggleSolution(2429088);
            contentViewer.Location = new Point(AssemblyTypePageScope.ToggleSolution(2429092), AssemblyTypePageScope.ToggleSolution(2429096));
            contentViewer.Name = VectorTypePageScope.PrintDrive(619488);
            contentViewer.Size = new Size(AssemblyTypePageScope.ToggleSolution(2429100), AssemblyTypePageScope.ToggleSolution(2429104));
            contentViewer.TabIndex = AssemblyTypePageScope.ToggleSolution(2429108);
            // 
            // sharedImageCollection1
            // 
            sharedImageCollection1.ImageSource.ImageStream = (DevExpress.Utils.ImageCollectionStreamer)resources.GetObject(VectorTypePageScope.PrintDrive(609621));
            sharedImageCollection1.ImageSource.Images.SetKeyName(AssemblyTypePageScope.ToggleSolution(2429112), VectorTypePageScope.PrintDrive(609698));
            sharedImageCollection1.ImageSource.Images.SetKeyName(AssemblyTypePageScope.ToggleSolution(2429116), VectorTypePageScope.PrintDrive(609719));
            sharedImageCollection1.ImageSource.Images.SetKeyName(AssemblyTypePageScope.ToggleSolution(2429120), VectorTypePageScope.PrintDrive(609740));
            sharedImageCollection1.ImageSource.Images.SetKeyName(AssemblyTypePageScope.ToggleSolution(2429124), VectorTypePageScope.PrintDrive(609769));
            sharedImageCollection1.ImageSource.Images.SetKeyName(AssemblyTypePageScope.ToggleSolution(2429128), VectorTypePageScope.PrintDrive(609796));
            sharedImageCollection1.ImageSource.Images.SetKeyName(AssemblyTypePageScope.ToggleSolution(2429132), VectorTypePageScope.PrintDrive(609825));
            sharedImageCollection1.ImageSource.Images.SetKeyName(AssemblyTypePageScope.ToggleSolution(2429136), VectorTypePageScope.PrintDrive(609872));
            sharedImageCollection1.ImageSource.Images.SetKeyName(AssemblyTypePageScope.ToggleSolution(2429140), VectorTypePageScope.PrintDrive(609899));
            sharedImageCollection1.ImageSource.Images.SetKeyName(AssemblyTypePageScope.ToggleSolution(2429144), VectorTypePageScope.PrintDrive(609930));
            sharedImageCollection1.ImageSource.Images.SetKeyName(AssemblyTypePageScope.ToggleSolution(2429148), VectorTypePageScope.PrintDrive(609961));
            sharedImageCollection1.ImageSource.Images.SetKeyName(AssemblyTypePageScope.ToggleSolution(2429152), VectorTypePageScope.PrintDrive(610012));
            sharedImageCollection1.ImageSource.Images.SetKeyName(AssemblyTypePageScope.ToggleSolution(2429156), VectorTypePageScope.PrintDrive(610031));
            sharedImageCollection1.ImageSource.Images.SetKeyName(AssemblyTypePageScope.ToggleSolution(2429160), VectorTypePageScope.PrintDrive(610070));
            sharedImageCollection1.ImageSource.Images.SetKeyName(AssemblyTypePageScope.ToggleSolution(2429164), VectorTypePageScope.PrintDrive(610127));
            sharedImageCollection1.ImageSource.Images.SetKeyName(AssemblyTypePageScope.ToggleSolution(2429168), VectorTypePageScope.PrintDrive(610158));
            sharedImageCollection1.ImageSource.Images.SetKeyName(AssemblyTypePageScope.ToggleSolution(2429172), VectorTypePageScope.PrintDrive(610179));
            sharedImageCollection1.ImageSource.Images.SetKeyName(AssemblyTypePageScope.ToggleSolution(2429176), VectorTypePageScope.PrintDrive(610210));
            sharedImageCollection1.ImageSource.Images.SetKeyName(AssemblyTypePageScope.ToggleSolution(2429180), VectorTypePageScope.PrintDrive(610245));
            sharedImageCollection1.ImageSource.Images.SetKeyName(AssemblyTypePageScope.ToggleSolution(2429184), VectorTypePageScope.PrintDrive(610288));
            sharedImageCollection1.ImageSource.Images.SetKeyName(AssemblyTypePageScope.ToggleSolution(2429188), VectorTypePageScope.PrintDrive(610329));
            sharedImageCollection1.ImageSource.Images.SetKeyName(AssemblyTypePageScope.ToggleSolution(2429192), VectorTypePageScope.PrintDrive(619521));
            sharedImageCollection1.ImageSource.Images.SetKeyName(AssemblyTypePageScope.ToggleSolution(2429196), VectorTypePageScope.PrintDrive(619550));
            sharedImageCollection1.ImageSource.Images.SetKeyName(AssemblyTypePageScope.ToggleSolution(2429200), VectorTypePageScope.PrintDrive(619589));
            sharedImageCollection1.ImageSource.Images.SetKeyName(AssemblyTypePageScope.ToggleSolution(2429204), VectorTypePageScope.PrintDrive(619630));
            sharedImageCollection1.ParentControl = this;
            // 
            // boxesSubItem
            // 
            boxesSubItem.Caption = VectorTypePageScope.PrintDrive(618267);
            boxesSubItem.Id = AssemblyTypePageScope.ToggleSolution(2429208);
            boxesSubItem.ImageOptions.ImageIndex = AssemblyTypePageScope.ToggleSolution(2429212);
            boxesSubItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(mediaBoxButton),
            new DevExpress.XtraBars.LinkPersistInfo(cropBoxButton),
            new DevExpress.XtraBars.LinkPersistInfo(bleedBoxButton),
            new DevExpress.XtraBars.LinkPersistInfo(trimBoxButton),
            new DevExpress.XtraBars.LinkPersistInfo(artBoxButton)});
            boxesSubItem.Name = VectorTypePageScope.PrintDrive(619661);
            boxesSubItem.PaintStyle = (DevExpress.XtraBars.BarItemPaintStyle)AssemblyTypePageScope.ToggleSolution(2429240);
            toolTipTitleItem2.Text = VectorTypePageScope.PrintDrive(618267);
            toolTipItem2.LeftIndent = AssemblyTypePageScope.ToggleSolution(2429244);
            toolTipItem2.Text = VectorTypePageScope.PrintDrive(618313);
            superToolTip2.Items.Add(toolTipTitleItem2);
            superToolTip2.Items.Add(toolTipItem2);
            boxesSubItem.SuperTip = superToolTip2;
            // 
            // contextMenuButton
            // 
            contextMenuButton.Caption = VectorTypePageScope.PrintDrive(619686);
            contextMenuButton.Id = AssemblyTypePageScope.ToggleSolution(2429248);
            contextMenuButton.Name = VectorTypePageScope.PrintDrive(619729);
            contextMenuButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(contextMenuButton_ItemClick);
            // 
            // repositoryItemPopupContainerEdit1
            // 
            repositoryItemPopupContainerEdit1.AutoHeight = AssemblyTypePageScope.ToggleSolution(2429252) != 0;
            repositoryItemPopupContainerEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)AssemblyTypePageScope.ToggleSolution(2429264))});
            repositoryItemPopupContainerEdit1.Name = VectorTypePageScope.PrintDrive(619772);
            // 
            // treeListColumn1
            // 
            treeListColumn1.Caption = VectorTypePageScope.PrintDrive(619839);
            treeListColumn1.FieldName = VectorTypePageScope.PrintDrive(616920);
            treeListColumn1.MinWidth = AssemblyTypePageScope.ToggleSolution(2429268);
            treeListColumn1.Name = VectorTypePageScope.PrintDrive(611607);
            treeListColumn1.OptionsColumn.AllowEdit = AssemblyTypePageScope.ToggleSolution(2429272) != 0;
            treeListColumn1.OptionsColumn.AllowMove = AssemblyTypePageScope.ToggleSolution(2429276) != 0;
            treeListColumn1.OptionsColumn.AllowMoveToCustomizationForm = AssemblyTypePageScope.ToggleSolution(2429280) != 0;
            treeListColumn1.OptionsColumn.AllowSort = AssemblyTypePageScope.ToggleSolution(2429284) != 0;
            treeListColumn1.OptionsColumn.FixedWidth = AssemblyTypePageScope.ToggleSolution(2429288) != 0;
            treeListColumn1.OptionsColumn.ReadOnly = AssemblyTypePageScope.ToggleSolution(2429292) != 0;
            treeListColumn1.OptionsColumn.ShowInCustomizationForm = AssemblyTypePageScope.ToggleSolution(2429296) != 0;
            treeListColumn1.Visible = AssemblyTypePageScope.ToggleSolution(2429300) != 0;
            treeListColumn1.VisibleIndex = AssemblyTypePageScope.ToggleSolution(2429304);
            treeListColumn1.Width = AssemblyTypePageScope.ToggleSolution(2429308);
            // 
            // imageCollection1
            // 
            imageCollection1.ImageStream = (DevExpress.Utils.ImageCollectionStreamer)resources.GetObject(VectorTypePageScope.PrintDrive(619862));
            imageCollection1.Images.SetKeyName(AssemblyTypePageScope.ToggleSolution(2429312), VectorTypePageScope.PrintDrive(610245));
            imageCollection1.Images.SetKeyName(AssemblyTypePageScope.ToggleSolution(2429316), VectorTypePageScope.PrintDrive(610288));
            imageCollection1.Images.SetKeyName(AssemblyTypePageScope.ToggleSolution(2429320), VectorTypePageScope.PrintDrive(610329));
            imageCollection1.Images.SetKeyName(AssemblyTypePageScope.ToggleSolution(2429324), VectorTypePageScope.PrintDrive(619919));
            imageCollection1.Images.SetKeyName(AssemblyTypePageScope.ToggleSolution(2429328), VectorTypePageScope.PrintDrive(619960));
            // 
            // treeListColumn2
            // 
            treeListColumn2.Caption = VectorTypePageScope.PrintDrive(617032);
            treeListColumn2.FieldName = VectorTypePageScope.PrintDrive(617059);
            treeListColumn2.MinWidth = AssemblyTypePageScope.ToggleSolution(2429332);
            treeListColumn2.Name = VectorTypePageScope.PrintDrive(617059);
            treeListColumn2.OptionsColumn.AllowEdit = AssemblyTypePageScope.ToggleSolution(2429336) != 0;
            treeListColumn2.OptionsColumn.AllowMove = AssemblyTypePageScope.ToggleSolution(2429340) != 0;
            treeListColumn2.OptionsColumn.AllowMoveToCustomizationForm = AssemblyTypePageScope.ToggleSolution(2429344) != 0;
            treeListColumn2.OptionsColumn.AllowSort = AssemblyTypePageScope.ToggleSolution(2429348) != 0;
            treeListColumn2.OptionsColumn.FixedWidth = AssemblyTypePageScope.ToggleSolution(2429352) != 0;
            treeListColumn2.OptionsColumn.ReadOnly = AssemblyTypePageScope.ToggleSolution(2429356) != 0;
            treeListColumn2.OptionsColumn.ShowInCustomizationForm = AssemblyTypePageScope.ToggleSolution(2429360) != 0;
            treeListColumn2.Visible = AssemblyTypePageScope.ToggleSolution(2429364) != 0;
            treeListColumn2.VisibleIndex = AssemblyTypePageScope.ToggleSolution(2429368);
            treeListColumn2.Width = AssemblyTypePageScope.ToggleSolution(2429372);
            // 
            // treeListColumn3
            // 
            treeListColumn3.Caption = VectorTypePageScope.PrintDrive(617090);
            treeListColumn3.FieldName = VectorTypePageScope.PrintDrive(616446);
            treeListColumn3.MinWidth = AssemblyTypePageScope.ToggleSolution(2429376);
            treeListColumn3.Name = VectorTypePageScope.PrintDrive(616446);
            treeListColumn3.OptionsColumn.AllowMoveToCustomizationForm = AssemblyTypePageScope.ToggleSolution(2429380) != 0;
            treeListColumn3.OptionsColumn.AllowSort = AssemblyTypePageScope.ToggleSolution(2429384) != 0;
            treeListColumn3.OptionsColumn.ShowInCustomizationForm = AssemblyTypePageScope.ToggleSolution(2429388) != 0;
            treeListColumn3.OptionsColumn.ShowInExpressionEditor = AssemblyTypePageScope.ToggleSolution(2429392) != 0;
            treeListColumn3.Visible = AssemblyTypePageScope.ToggleSolution(2429396) != 0;
            treeListColumn3.VisibleIndex = AssemblyTypePageScope.ToggleSolution(2429400);
            treeListColumn3.Width = AssemblyTypePageScope.ToggleSolution(2429404);
            // 
            // panel1
            // 
            panel1.Controls.Add(hScrollBar1);
            panel1.Controls.Add(vScrollBar1);
            panel1.Dock = (DockStyle)AssemblyTypePageScope.ToggleSolution(2429408);
            panel1.Location = new Point(AssemblyTypePageScope.ToggleSolution(2429412), AssemblyTypePageScope.ToggleSolution(2429416));
            panel1.Name = VectorTypePageScope.PrintDrive(620007);
            panel1.Size = new Size(AssemblyTypePageScope.ToggleSolution(2429420), AssemblyTypePageScope.ToggleSolution(2429424));
            panel1.TabIndex = AssemblyTypePageScope.ToggleSolution(2429428);
            panel1.Paint += new PaintEventHandler(panel1_Paint);
            panel1.MouseClick += new MouseEventHandler(panel1_MouseClick);
            panel1.MouseMove += new MouseEventHandler(panel1_MouseMove);
            panel1.Resize += new EventHandler(panel1_Resize);
            // 
            // hScrollBar1
            // 
            hScrollBar1.Anchor = (AnchorStyles)AssemblyTypePageScope.ToggleSolution(2429432);
            hScrollBar1.Location = new Point(AssemblyTypePageScope.ToggleSolution(2429436), AssemblyTypePageScope.ToggleSolution(2429440));
            hScrollBar1.Name = VectorTypePageScope.PrintDrive(620022);
            hScrollBar1.Size = new Size(AssemblyTypePageScope.ToggleSolution(2429444), AssemblyTypePageScope.ToggleSolution(2429448));
            hScrollBar1.TabIndex = AssemblyTypePageScope.ToggleSolution(2429452);
            hScrollBar1.Scroll += new ScrollEventHandler(hScrollBar1_Scroll);
            // 
            // vScrollBar1
            // 
            vScrollBar1.Anchor = (AnchorStyles)AssemblyTypePageScope.ToggleSolution(2429456);
            vScrollBar1.Location = new Point(AssemblyTypePageScope.ToggleSolution(2429460), AssemblyTypePageScope.ToggleSolution(2429464));
            vScrollBar1.Name = VectorTypePageScope.PrintDrive(620049);
            vScrollBar1.Size = new Size(AssemblyTypePageScope.ToggleSolution(2429468), AssemblyTypePageScope.ToggleSolution(2429472));
            vScrollBar1.TabIndex = AssemblyTypePageScope.ToggleSolution(2429476);
            vScrollBar1.Scroll += new ScrollEventHandler(vScrollBar1_Scroll);
            // 
            // contextPopupMenu
            // 
            contextPopupMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(contextMenuButton)});
            contextPopupMenu.Manager = barManager1;
            contextPopupMenu.Name = VectorTypePageScope.PrintDrive(620076);
            // 
            // EditorToken
            // 
            AutoScaleDimensions = new SizeF(AssemblyTypePageScope.DeploySelection(2429488), AssemblyTypePageScope.DeploySelection(2429492));
            AutoScaleMode = (AutoScaleMode)AssemblyTypePageScope.ToggleSolution(2429496);
            Controls.Add(panel1);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            Name = VectorTypePageScope.PrintDrive(620105);
            Size = new Size(AssemblyTypePageScope.ToggleSolution(2429500), AssemblyTypePageScope.ToggleSolution(2429504));
            ((System.ComponentModel.ISupportInitialize)barManager1).EndInit();
            ((System.ComponentModel.ISupportInitialize)boxesPopupMenu).EndInit();
            ((System.ComponentModel.ISupportInitialize)optionsPopupMenu).EndInit();
            ((System.ComponentModel.ISupportInitialize)dockManager1).EndInit();
            contentDockPanel.ResumeLayout(AssemblyTypePageScope.ToggleSolution(2429508) != 0);
            contentDockPanelContainer.ResumeLayout(AssemblyTypePageScope.ToggleSolution(2429512) != 0);
            ((System.ComponentModel.ISupportInitialize)sharedImageCollection1.ImageSource).EndInit();
            ((System.ComponentModel.ISupportInitialize)sharedImageCollection1).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemPopupContainerEdit1).EndInit();
            ((System.ComponentModel.ISupportInitialize)imageCollection1).EndInit();
            ((System.ComponentModel.ISupportInitialize)panel1).EndInit();
            panel1.ResumeLayout(AssemblyTypePageScope.ToggleSolution(2429516) != 0);
            ((System.ComponentModel.ISupportInitialize)contextPopupMenu).EndInit();
            ResumeLayout(AssemblyTypePageScope.ToggleSolution(2429520) != 0);
            PerformLayout();
        }

        #endregion

    }
}
