using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading.Tasks;


namespace MivaFen.Inspector
{
    public class SelectionScope : DevExpress.XtraEditors.XtraUserControl
    {

        #region ..Fields..

        private ConditionStream previewControl;
        private NetworkScope sourceBitmap;
        private PaneProvider panel;
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraBars.BarManager barManager;
        private DevExpress.XtraBars.Bar toolBar;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit repositoryItemPopupContainerEdit1;
        private DevExpress.Utils.SharedImageCollection sharedImageCollection;
        private DevExpress.XtraBars.Docking.DockManager dockManager;
        private DevExpress.XtraBars.Docking.DockPanel dockPanelProps;
        private DevExpress.XtraBars.Docking.ControlContainer dockPanelPropsContainer;
        private DevExpress.Utils.ImageCollection imageCollection1;
        private DevExpress.Utils.ToolTipController toolTipController;
        private DevExpress.XtraTreeList.Columns.TreeListColumn gridColumn2;
        private DevExpress.XtraBars.BarButtonItem barButtonItem6;
        private DevExpress.XtraBars.PopupMenu contextPopupMenu;
        private DevExpress.XtraTreeList.Columns.TreeListColumn GridColumn4;
        private DevExpress.XtraTreeList.Columns.TreeListColumn gridColumn5;
        private DevExpress.XtraBars.BarButtonItem buildPanelButton;
        private DevExpress.XtraBars.BarButtonItem barButtonItem9;
        private DevExpress.XtraBars.BarButtonItem barButtonItem7;
        private DevExpress.XtraBars.BarButtonItem barButtonItem10;
        private DevExpress.XtraBars.PopupMenu helpPopupMenu;
        private DevExpress.XtraBars.BarButtonItem barButtonItem8;
        private BookmarkInvoker propertyTree;
        private DevExpress.XtraBars.BarButtonItem stopScreenButton;
        private DevExpress.XtraBars.BarButtonItem screenshotButton;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private DiskType document;
        private DiskScope imagePreview;
        private DevExpress.XtraBars.BarEditItem zoomEditItem;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox zoomComboBox;
        private DevExpress.XtraBars.BarButtonItem barButtonItem5;
        private DevExpress.XtraBars.BarCheckItem videoCheckItem;
        private DevExpress.XtraBars.BarCheckItem fullscreenCheckItem;
        private DevExpress.XtraBars.PopupMenu overlaysPopupMenu;
        private DevExpress.XtraBars.BarCheckItem progressBarCheckItem;
        private DevExpress.XtraBars.BarCheckItem frameMenuCheckItem;
        private DevExpress.XtraBars.BarCheckItem positionCheckItem;

        #endregion

        #region ..Native..

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern int GetSystemMetrics(int nIndex);

        #endregion

        #region ..Constructor..

        public SelectionScope()
        {
            InitializeComponent();

            imagePreview.ToggleEditor = 75;
            imagePreview.PrintView = 0;
            imagePreview.SelectAddin = 0 != 0;
            imagePreview.ChangeMemory = 1 != 0;
            imagePreview.AttachReference = 1 != 0;
            imagePreview.EnableProject = document;
            imagePreview.IncreaseCommand = new ProjectManager(16, 16);
            imagePreview.keywordsCollection += OnSelectionChangedScope;
            imagePreview.captionInitialized += OnStatusChangedScope;
            imagePreview.propStoreEnabled += OnPaintScope;
            imagePreview.MouseMove += OnMouseMoveCanvas;
            panel = null;
            propertyTree.SetView(this);
        }

        #endregion

        #region ..Event Handlers..

        private void OnZoomEditValueChanged(object sender, EventArgs e)
        {
            string text = zoomEditItem.EditValue.ToString();
            if (text.EndsWith("%"))
            {
                text = text.Substring(0, text.Length - 1);
            }

            // The parse rejects anything below 10 percent and any text that is not a plain number,
            // such as the fit-to-window entries of the combo, and falls back to 100. With
            // AllowDecimalPoint, "150%" becomes 150 and "abc" becomes 100.
            if (!int.TryParse(text, System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out int num) || num < 10)
            {
                num = 100;
            }

            imagePreview.CloneMemory = num;
            // The value is written back only when it differs from the normalised text, so the
            // EditValueChanged raised by the write sees equal text and stops instead of looping.
            if (zoomEditItem.EditValue.ToString() != num.ToString(System.Globalization.CultureInfo.InvariantCulture) + "%")
            {
                zoomEditItem.EditValue = num.ToString(System.Globalization.CultureInfo.InvariantCulture) + "%";
            }
        }

        /// <summary>
        /// This runs when the preview changes its own zoom and pushes the value into the combo. The
        /// combo handler then finds the text already normalised and does not write it again.
        /// </summary>
        private void OnPreviewZoomChanged(object sender, EventArgs e) => zoomEditItem.EditValue = imagePreview.CloneMemory.ToString("", System.Globalization.CultureInfo.InvariantCulture) + "%";

        private void OnSelectionChangedScope(object sender, DriveConverter e)
        {
            if ((int)e.ExitAssistant == 128)
            {
                propertyTree.ListObjectsAt(e.RemoveProcess);
            }
        }

        private void OnStatusChangedScope(object sender, DriveHelper e)
        {
            if ((int)e.ProcessMenu == 64)
            {
                propertyTree.ListObjectsAt(e.DetachStore);
            }
        }

        private void OnPaintScope(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            if (previewControl != null)
            {
                // The same offset is added here and in the mouse-move handler. Keep the two in
                // step, or the hints will not match what is drawn.
                Point pt = imagePreview.RemoveSelection;
                pt.X += 32767;
                pt.Y += 32767;

                previewControl.SaveLine(e.Graphics, pt, imagePreview.CloneMemory);
            }

            // The axes and the control outlines index the page list with CopyMenu, so they are
            // drawn only when at least one page exists.
            if (document.JoinEmulator.Count >= 1)
            {
                DrawAxes(e.Graphics);
                DrawControls(e.Graphics);
            }
        }

        private void OnMouseMoveCanvas(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (previewControl != null)
            {
                // This must match the offset used in the paint handler, so the hit test runs in
                // the same space as the drawing.
                Point pt = imagePreview.RemoveSelection;
                pt.X += 32767;
                pt.Y += 32767;

                // A null result means the pointer is over nothing with a hint, so any hint still
                // shown is hidden.
                string hintInfo = previewControl.RebuildAddin(e.Location, pt, document.JoinEmulator[imagePreview.CopyMenu].RemoveProcess, imagePreview.CloneMemory);
                if (hintInfo != null)
                {
                    toolTipController.ShowHint(hintInfo);
                }
                else
                {
                    toolTipController.HideHint();
                }
            }
        }

        /// <summary>
        /// The wait form is shown on the UI thread before the work starts. The continuation runs on
        /// the captured UI scheduler, because it touches controls and closes the form.
        /// </summary>
        private void OnBuildPanelItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            InspectorProgram.MainForm.generatorInitialized.ShowWaitForm();
            InspectorProgram.MainForm.generatorInitialized.SetWaitFormDescription("Document creation in progress...");

            // This must be taken here, on the UI thread. Taken inside the task, it would not post
            // back to the form.
            TaskScheduler scheduler = TaskScheduler.FromCurrentSynchronizationContext();

            // The continuation is attached before Start, so it cannot miss a task that finishes at
            // once. It runs whether the work succeeds or fails, so the wait form is closed in
            // either case.
            Task task = new Task(BuildPanelWork);
            Task xTask = task.ContinueWith(OnBuildPanelCompleted, scheduler);
            task.Start();
        }

        private void OnStopScreenItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // With an empty page list, CopyMenu has no entry, so the click does nothing.
            if (document.JoinEmulator.Count > 0)
            {
                document.JoinEmulator[imagePreview.CopyMenu].JoinEmulator();
            }
        }

        private void OnAboutItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }

        private void OnApiItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) => dockPanelProps.Show();
        private void OnTelegramItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }

        private void OnPasswordsItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }

        private void OnOverlayCheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e) => imagePreview.Refresh();
        private void OnScreenshotItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }

        /// <summary>
        /// Closing the properties panel drops the overlay, so paint and mouse move skip it until
        /// one is set again.
        /// </summary>
        private void OnPropsPanelClosed(object sender, DevExpress.XtraBars.Docking.DockPanelEventArgs e) => previewControl = null;

        #endregion

        #region ..Public..

        /// <summary>
        /// This resets all per-selection state before switching pages. The built panel and the
        /// overlay from the previous selection are cleared, and the properties panel is hidden. The
        /// document is loaded only the first time, while AttachNetwork is still null.
        /// </summary>
        internal void AddAspect(ContextConverter dObject, int dAddress)
        {
            panel = null;
            propertyTree.VisualObjects = panel;
            dockPanelProps.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
            previewControl = null;
            imagePreview.CopyMenu = dAddress;
            if (document.AttachNetwork == null)
            {
                document.CopyLine(dObject);
            }
        }

        /// <summary>
        /// This runs on a worker thread. panel is cleared first, so a failed build leaves null
        /// rather than the previous page's panel.
        /// </summary>
        private void BuildPanel()
        {
            panel = null;
            MethodInvoker method = new MethodInvoker(document.JoinEmulator[imagePreview.CopyMenu].RemoveProcess);

            panel = method.EditConfig(false, false);
        }

        /// <summary>
        /// The bitmap is kept so that QuoteWindow(null) can rebuild the default overlay from it
        /// later.
        /// </summary>
        internal void TestSelection(NetworkScope bitmap)
        {
            sourceBitmap = bitmap;
            previewControl = new ReferenceDesigner(bitmap);
            imagePreview.Refresh();
        }

        /// <summary>
        /// Fallback order: the given overlay, then a fresh overlay over the last bitmap from
        /// TestSelection, then no overlay at all.
        /// </summary>
        internal void QuoteWindow(ConditionStream bitmap)
        {
            if (bitmap != null)
            {
                previewControl = bitmap;
            }
            else if (sourceBitmap != null)
            {
                previewControl = new ReferenceDesigner(sourceBitmap);
            }
            else
            {
                previewControl = null;
            }

            imagePreview.Refresh();
        }

        /// <summary>
        /// Order matters here: the preview's project is released first, then the preview, then the
        /// document it was bound to.
        /// </summary>
        internal void AttachBitmap()
        {
            imagePreview.EnableProject.ReplaceTextFile();
            imagePreview.Dispose();
            document.Dispose();
        }

        #endregion

        #region ..Private..

        /// <summary>
        /// The axes are anchored at the page corner that the page rotation puts at the on-screen
        /// origin. Both signs of each angle are accepted, so -270 is handled like 90, and -180 like
        /// 180. Any other rotation leaves the path empty, and nothing is drawn.
        /// </summary>
        private void DrawAxes(System.Drawing.Graphics graphics)
        {
            int length = 20;
            int arrowHeadLength = 5;
            int offset = 8;
            // Alpha is 120, so the axes stay translucent over the page.
            Color penColor = Color.FromArgb(120, 120, 120, 120);

            StringFormat style = new StringFormat();

            using (GraphicsPath path = new GraphicsPath())
            {
                Point origin = Point.Empty;
                PaneInvoker page = document.JoinEmulator[imagePreview.CopyMenu].RemoveProcess;
                switch (page.CleanComponent)
                {
                    case 0:
                        origin = imagePreview.PageToClient(imagePreview.CopyMenu, new ActionList(0, page.ChangeDomain));
                        // For rotation 0, the anchor is page point (0, ChangeDomain) shifted left
                        // by 16 and down by 8. The x arrow points right, and the y arrow points
                        // up.
                        origin.X -= (offset + 8);
                        origin.Y += offset;
                        path.StartFigure();
                        path.AddLine(origin.X, origin.Y - length, origin.X, origin.Y);
                        path.AddLine(origin.X, origin.Y, origin.X + length, origin.Y);
                        // Each StartFigure keeps the two arrow heads as separate open strokes, so
                        // they are not joined to the axis line.
                        path.StartFigure();
                        path.AddLine(origin.X + length - arrowHeadLength, origin.Y - arrowHeadLength, origin.X + length, origin.Y);
                        path.AddLine(origin.X + length, origin.Y, origin.X + length - arrowHeadLength, origin.Y + arrowHeadLength);
                        path.StartFigure();
                        path.AddLine(origin.X - arrowHeadLength, origin.Y - length + arrowHeadLength, origin.X, origin.Y - length);
                        path.AddLine(origin.X, origin.Y - length, origin.X + arrowHeadLength, origin.Y - length + arrowHeadLength);
                        style.Alignment = StringAlignment.Far;
                        using (SolidBrush brush = new SolidBrush(penColor))
                        {
                            graphics.DrawString("x", SystemFonts.DefaultFont, brush, origin.X + length, origin.Y, style);
                            graphics.DrawString("y", SystemFonts.DefaultFont, brush, origin.X, origin.Y - length, style);
                        }
                        break;
                    case 90:
                    case -270:
                        // For 90, the anchor is page point (7, 15) shifted up and left by 24. The
                        // y arrow points down, and the x arrow points right.
                        origin = imagePreview.PageToClient(imagePreview.CopyMenu, new ActionList(7, 15));
                        origin.X -= (offset + 16);
                        origin.Y -= (offset + 16);
                        path.StartFigure();
                        path.AddLine(origin.X, origin.Y + length, origin.X, origin.Y);
                        path.AddLine(origin.X, origin.Y, origin.X + length, origin.Y);
                        path.StartFigure();
                        path.AddLine(origin.X - arrowHeadLength, origin.Y + length - arrowHeadLength, origin.X, origin.Y + length);
                        path.AddLine(origin.X, origin.Y + length, origin.X + arrowHeadLength, origin.Y + length - arrowHeadLength);
                        path.StartFigure();
                        path.AddLine(origin.X + length - arrowHeadLength, origin.Y - arrowHeadLength, origin.X + length, origin.Y);
                        path.AddLine(origin.X + length, origin.Y, origin.X + length - arrowHeadLength, origin.Y + arrowHeadLength);
                        style.Alignment = StringAlignment.Near;
                        style.LineAlignment = StringAlignment.Far;
                        using (SolidBrush brush = new SolidBrush(penColor))
                        {
                            graphics.DrawString("x", SystemFonts.DefaultFont, brush, origin.X, origin.Y + length, style);
                            graphics.DrawString("y", SystemFonts.DefaultFont, brush, origin.X + length, origin.Y, style);
                        }
                        break;
                    case 180:
                    case -180:
                        origin = imagePreview.PageToClient(imagePreview.CopyMenu, new ActionList(page.QuoteComponent, 0));
                        // For 180, the anchor is page point (QuoteComponent, 0) shifted right by 8
                        // and up by 24. The x arrow points left, and the y arrow points down.
                        origin.X += offset;
                        origin.Y -= (offset + 16);
                        path.StartFigure();
                        path.AddLine(origin.X - length, origin.Y, origin.X, origin.Y);
                        path.AddLine(origin.X, origin.Y, origin.X, origin.Y + length);
                        path.StartFigure();
                        path.AddLine(origin.X - length + arrowHeadLength, origin.Y - arrowHeadLength, origin.X - length, origin.Y);
                        path.AddLine(origin.X - length, origin.Y, origin.X - length + arrowHeadLength, origin.Y + arrowHeadLength);
                        path.StartFigure();
                        path.AddLine(origin.X - arrowHeadLength, origin.Y + length - arrowHeadLength, origin.X, origin.Y + length);
                        path.AddLine(origin.X, origin.Y + length, origin.X + arrowHeadLength, origin.Y + length - arrowHeadLength);
                        style.LineAlignment = StringAlignment.Center;
                        using (SolidBrush brush = new SolidBrush(penColor))
                        {
                            graphics.DrawString("x", SystemFonts.DefaultFont, brush, origin.X - length + 4, origin.Y, style);
                            graphics.DrawString("y", SystemFonts.DefaultFont, brush, origin.X + 4, origin.Y + length, style);
                        }
                        break;
                    case 270:
                    case -90:
                        origin = imagePreview.PageToClient(imagePreview.CopyMenu, new ActionList(page.QuoteComponent, page.ChangeDomain));
                        // For 270, the anchor is the far page corner shifted down and right by 24.
                        // The x arrow points up, and the y arrow points left.
                        origin.X += (offset + 16);
                        origin.Y += (offset + 16);
                        path.StartFigure();
                        path.AddLine(origin.X - length, origin.Y, origin.X, origin.Y);
                        path.AddLine(origin.X, origin.Y, origin.X, origin.Y - length);
                        path.StartFigure();
                        path.AddLine(origin.X - length + arrowHeadLength, origin.Y - arrowHeadLength, origin.X - length, origin.Y);
                        path.AddLine(origin.X - length, origin.Y, origin.X - length + arrowHeadLength, origin.Y + arrowHeadLength);
                        path.StartFigure();
                        path.AddLine(origin.X - arrowHeadLength, origin.Y - length + arrowHeadLength, origin.X, origin.Y - length);
                        path.AddLine(origin.X, origin.Y - length, origin.X + arrowHeadLength, origin.Y - length + arrowHeadLength);
                        using (SolidBrush brush = new SolidBrush(penColor))
                        {
                            graphics.DrawString("x", SystemFonts.DefaultFont, brush, origin.X, origin.Y - length, style);
                            graphics.DrawString("y", SystemFonts.DefaultFont, brush, origin.X - length, origin.Y, style);
                        }
                        break;
                }

                using (Pen pen = new Pen(penColor, 1.5f))
                {
                    graphics.DrawPath(pen, path);
                }
            }
        }

        private void DrawControls(System.Drawing.Graphics graphics)
        {
            PaneInvoker pl = document.JoinEmulator[imagePreview.CopyMenu].RemoveProcess;

            DrawControlBounds(pl, graphics);

            DrawControlInfo(pl, graphics);
        }

        /// <summary>
        /// Every overlay except video falls back to the video control's bounds when its own control
        /// is null. The text from DrawControlInfo marks such cases as an approximation.
        /// </summary>
        private void DrawControlBounds(PaneInvoker pl, System.Drawing.Graphics graphics)
        {
            if (progressBarCheckItem.Down)
            {
                Rectangle rectangle = GetControlBounds(pl, (pl.AttachConnection != null) ? pl.AttachConnection : pl.UnregisterWindow);
                graphics.DrawRectangle(Pens.DarkCyan, rectangle);
            }

            if (positionCheckItem.Down)
            {
                Rectangle rectangle = GetControlBounds(pl, (pl.SearchControl != null) ? pl.SearchControl : pl.UnregisterWindow);
                graphics.DrawRectangle(Pens.DarkMagenta, rectangle);
            }

            if (frameMenuCheckItem.Down)
            {
                Rectangle rectangle = GetControlBounds(pl, (pl.CleanPackage != null) ? pl.CleanPackage : pl.UnregisterWindow);
                graphics.DrawRectangle(Pens.DarkBlue, rectangle);
            }

            if (fullscreenCheckItem.Down)
            {
                Rectangle rectangle = GetControlBounds(pl, (pl.SaveStub != null) ? pl.SaveStub : pl.UnregisterWindow);
                graphics.DrawRectangle(Pens.Red, rectangle);
            }

            if (videoCheckItem.Down)
            {
                Rectangle rectangle = GetControlBounds(pl, pl.UnregisterWindow);
                graphics.DrawRectangle(Pens.Green, rectangle);
            }
        }

        /// <summary>
        /// The two corners are sorted per axis before and after mapping to the screen, so the rectangle
        /// has a positive width and height whichever corners the page reports. For example, points (50,
        /// 10) and (20, 40) give min (20, 10) and max (50, 40).
        /// </summary>
        private Rectangle GetControlBounds(PaneInvoker pl, ResourceTree rl)
        {
            ActionList p1 = pl.NavigateActivity(rl.ReplaceComponent);
            ActionList p2 = pl.NavigateActivity(rl.EditConfig);

            ActionList pMin = new ActionList(Math.Min(p1.SaveLine, p2.SaveLine), Math.Min(p1.RebuildAddin, p2.RebuildAddin));
            ActionList pMax = new ActionList(Math.Max(p1.SaveLine, p2.SaveLine), Math.Max(p1.RebuildAddin, p2.RebuildAddin));

            Point tl = imagePreview.PageToClient(imagePreview.CopyMenu, pMin);
            Point br = imagePreview.PageToClient(imagePreview.CopyMenu, pMax);

            Rectangle rect = new Rectangle(Math.Min(tl.X, br.X), Math.Min(tl.Y, br.Y), Math.Abs(br.X - tl.X), Math.Abs(br.Y - tl.Y));

            return rect;
        }

        /// <summary>
        /// The boxes are stacked from y = 20, each placed 20 pixels below the one before. Only the
        /// checked overlays take up space.
        /// </summary>
        private void DrawControlInfo(PaneInvoker pl, System.Drawing.Graphics graphics)
        {
            int y = 20;
            int leftOffset = 20;
            int verticalSpacing = 20;


            using (Font font = new Font("Segoe UI", 10))
            using (Font fontItalic = new Font("Segoe UI", 10, FontStyle.Italic))
            {
                // Argument {6} carries the approximation suffix, or an empty string when the
                // control's own bounds are used.
                string formatString = "Handle: {0}, ClassName: \"{1}\", X: {2}, Y: {3}, Width: {4}, Height: {5}{6}";
                if (videoCheckItem.Down)
                {
                    string infoString = string.Format(formatString, pl.UnregisterWindow.RemoveProcess, pl.UnregisterWindow.DisposeMethod, pl.UnregisterWindow.SaveLine, pl.UnregisterWindow.RebuildAddin, pl.UnregisterWindow.AttachDrive, pl.UnregisterWindow.ToggleDatabase, "");
                    SizeF size = graphics.MeasureString(infoString, font);
                    int videoControlHeight = DrawInfoBox(graphics, leftOffset, y, "Video \"Stop\" Button", infoString, size, Brushes.Green, fontItalic, font);
                    y += videoControlHeight + verticalSpacing;
                }

                if (fullscreenCheckItem.Down)
                {
                    ResourceTree rl = (pl.SaveStub != null) ? pl.SaveStub : pl.UnregisterWindow;
                    string infoString = string.Format(formatString, rl.RemoveProcess, rl.DisposeMethod, rl.SaveLine, rl.RebuildAddin, rl.AttachDrive, rl.ToggleDatabase, (pl.SaveStub == null) ? " (approximation)" : "");
                    SizeF size = graphics.MeasureString(infoString, font);
                    int fullscreenControlHeight = DrawInfoBox(graphics, leftOffset, y, "Fullscreen Button", infoString, size, Brushes.Red, fontItalic, font);
                    y += fullscreenControlHeight + verticalSpacing;
                }

                if (progressBarCheckItem.Down)
                {
                    ResourceTree rl = (pl.AttachConnection != null) ? pl.AttachConnection : pl.UnregisterWindow;
                    string infoString = string.Format(formatString, rl.RemoveProcess, rl.DisposeMethod, rl.SaveLine, rl.RebuildAddin, rl.AttachDrive, rl.ToggleDatabase, (pl.AttachConnection == null) ? " (approximation)" : "");
                    SizeF size = graphics.MeasureString(infoString, font);
                    int progressBarHeight = DrawInfoBox(graphics, leftOffset, y, "Progress Bar", infoString, size, Brushes.DarkCyan, fontItalic, font);
                    y += progressBarHeight + verticalSpacing;
                }

                if (frameMenuCheckItem.Down)
                {
                    ResourceTree rl = (pl.CleanPackage != null) ? pl.CleanPackage : pl.UnregisterWindow;
                    string infoString = string.Format(formatString, rl.RemoveProcess, rl.DisposeMethod, rl.SaveLine, rl.RebuildAddin, rl.AttachDrive, rl.ToggleDatabase, (pl.CleanPackage == null) ? " (approximation)" : "");
                    SizeF size = graphics.MeasureString(infoString, font);
                    int menuControlHeight = DrawInfoBox(graphics, leftOffset, y, "Frame Menu", infoString, size, Brushes.DarkBlue, fontItalic, font);
                    y += menuControlHeight + verticalSpacing;
                }

                if (positionCheckItem.Down)
                {
                    ResourceTree rl = (pl.SearchControl != null) ? pl.SearchControl : pl.UnregisterWindow;
                    string infoString = string.Format(formatString, rl.RemoveProcess, rl.DisposeMethod, rl.SaveLine, rl.RebuildAddin, rl.AttachDrive, rl.ToggleDatabase, (pl.SearchControl == null) ? " (approximation)" : "");
                    SizeF size = graphics.MeasureString(infoString, font);
                    int positionControlHeight = DrawInfoBox(graphics, leftOffset, y, "Position Control", infoString, size, Brushes.DarkMagenta, fontItalic, font);
                    y += positionControlHeight + verticalSpacing;
                }
            }
        }

        /// <summary>
        /// This returns the total box height, so the caller can stack the next box. The width is
        /// the wider of the two text lines plus 20. For a 14-pixel title, the title height is 14 ×
        /// 1.5 + 20 = 41.
        /// </summary>
        private int DrawInfoBox(System.Drawing.Graphics graphics, int controlX, int controlY, string controlType, string infoString, SizeF infoStringSize, Brush textBrush, Font controlFont, Font infoFont)
        {
            SizeF controlTypeSize = graphics.MeasureString(controlType, controlFont);

            int width = (int)(Math.Max(controlTypeSize.Width, infoStringSize.Width) + 20f);
            int titleHeight = (int)(controlTypeSize.Height * 1.5f + 20f);
            int textHeight = (int)(infoStringSize.Height + 16f);

            graphics.FillRectangle(Brushes.White, controlX, controlY, width, titleHeight + textHeight);
            graphics.DrawRectangle(Pens.LightGray, controlX, controlY, width, titleHeight);
            graphics.DrawRectangle(Pens.LightGray, controlX, controlY + titleHeight, width, textHeight);

            StringFormat style = new StringFormat();
            style.Alignment = StringAlignment.Center;
            style.LineAlignment = StringAlignment.Far;
            graphics.DrawString(controlType, controlFont, textBrush, new PointF(controlX + (width / 2), controlY + (titleHeight / 2) + 4), style);

            style.Alignment = StringAlignment.Near;
            graphics.DrawString(infoString, infoFont, textBrush, new PointF(controlX + 8, controlY + titleHeight + (textHeight / 2)), style);

            style.Dispose();

            return titleHeight + textHeight;
        }

        #endregion

        #region ..Dispose..

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
            }
            base.Dispose(disposing);
        }


        #endregion

        #region ..Component Designer generated code..

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectionScope));
            var addin0 = new AddinList();
            var addin1 = new AddinList();
            var addin2 = new AddinList();
            var addin3 = new AddinList();
            var addin4 = new AddinList();
            var addin5 = new AddinList();
            var addin6 = new AddinList();
            var addin7 = new AddinList();
            var addin8 = new AddinList();
            var addin9 = new AddinList();
            var addin10 = new AddinList();
            var addin11 = new AddinList();
            var addin12 = new AddinList();
            var addin13 = new AddinList();
            var addin14 = new AddinList();
            var addin15 = new AddinList();
            var addin16 = new AddinList();
            var templateResolver = new TemplateResolver();
            var addin17 = new AddinList();
            var addin18 = new AddinList();
            barManager = new DevExpress.XtraBars.BarManager(components);
            toolBar = new DevExpress.XtraBars.Bar();
            screenshotButton = new DevExpress.XtraBars.BarButtonItem();
            stopScreenButton = new DevExpress.XtraBars.BarButtonItem();
            buildPanelButton = new DevExpress.XtraBars.BarButtonItem();
            overlaysPopupMenu = new DevExpress.XtraBars.PopupMenu(components);
            videoCheckItem = new DevExpress.XtraBars.BarCheckItem();
            fullscreenCheckItem = new DevExpress.XtraBars.BarCheckItem();
            barButtonItem5 = new DevExpress.XtraBars.BarButtonItem();
            barButtonItem6 = new DevExpress.XtraBars.BarButtonItem();
            barButtonItem7 = new DevExpress.XtraBars.BarButtonItem();
            helpPopupMenu = new DevExpress.XtraBars.PopupMenu(components);
            barButtonItem8 = new DevExpress.XtraBars.BarButtonItem();
            barButtonItem9 = new DevExpress.XtraBars.BarButtonItem();
            barButtonItem10 = new DevExpress.XtraBars.BarButtonItem();
            zoomEditItem = new DevExpress.XtraBars.BarEditItem();
            zoomComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            dockManager = new DevExpress.XtraBars.Docking.DockManager(components);
            dockPanelProps = new DevExpress.XtraBars.Docking.DockPanel();
            dockPanelPropsContainer = new DevExpress.XtraBars.Docking.ControlContainer();
            propertyTree = new BookmarkInvoker();
            sharedImageCollection = new DevExpress.Utils.SharedImageCollection(components);
            repositoryItemPopupContainerEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
            gridColumn2 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            imageCollection1 = new DevExpress.Utils.ImageCollection(components);
            GridColumn4 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            gridColumn5 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            toolTipController = new DevExpress.Utils.ToolTipController(components);
            contextPopupMenu = new DevExpress.XtraBars.PopupMenu(components);
            saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            document = new DiskType(components);
            imagePreview = new DiskScope();
            progressBarCheckItem = new DevExpress.XtraBars.BarCheckItem();
            frameMenuCheckItem = new DevExpress.XtraBars.BarCheckItem();
            positionCheckItem = new DevExpress.XtraBars.BarCheckItem();
            ((System.ComponentModel.ISupportInitialize)barManager).BeginInit();
            ((System.ComponentModel.ISupportInitialize)overlaysPopupMenu).BeginInit();
            ((System.ComponentModel.ISupportInitialize)helpPopupMenu).BeginInit();
            ((System.ComponentModel.ISupportInitialize)zoomComboBox).BeginInit();
            ((System.ComponentModel.ISupportInitialize)dockManager).BeginInit();
            dockPanelProps.SuspendLayout();
            dockPanelPropsContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)sharedImageCollection).BeginInit();
            ((System.ComponentModel.ISupportInitialize)sharedImageCollection.ImageSource).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemPopupContainerEdit1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)imageCollection1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)contextPopupMenu).BeginInit();
            SuspendLayout();
            //
            // barManager
            //
            barManager.AllowCustomization = true;
            barManager.AllowMoveBarOnToolbar = true;
            barManager.AllowQuickCustomization = true;
            barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] { toolBar });
            barManager.DockControls.Add(barDockControlTop);
            barManager.DockControls.Add(barDockControlBottom);
            barManager.DockControls.Add(barDockControlLeft);
            barManager.DockControls.Add(barDockControlRight);
            barManager.DockManager = dockManager;
            barManager.Form = this;
            barManager.Images = sharedImageCollection;
            barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] { barButtonItem6, buildPanelButton, barButtonItem9, barButtonItem7, barButtonItem10, barButtonItem8, stopScreenButton, screenshotButton, zoomEditItem, barButtonItem5, videoCheckItem, fullscreenCheckItem, progressBarCheckItem, frameMenuCheckItem, positionCheckItem });
            barManager.MaxItemId = 81;
            barManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { repositoryItemPopupContainerEdit1, zoomComboBox });
            //
            // toolBar
            //
            toolBar.BarName = "Панель инструментов 1";
            toolBar.DockCol = 0;
            toolBar.DockRow = 0;
            toolBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            toolBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(screenshotButton), new DevExpress.XtraBars.LinkPersistInfo(stopScreenButton), new DevExpress.XtraBars.LinkPersistInfo(barButtonItem5), new DevExpress.XtraBars.LinkPersistInfo(buildPanelButton), new DevExpress.XtraBars.LinkPersistInfo(barButtonItem8), new DevExpress.XtraBars.LinkPersistInfo(zoomEditItem) });
            toolBar.OptionsBar.AllowQuickCustomization = false;
            toolBar.OptionsBar.DisableClose = true;
            toolBar.OptionsBar.DisableCustomization = true;
            toolBar.Text = "Панель инструментов 1";
            //
            // screenshotButton
            //
            screenshotButton.Caption = "Screenshot";
            screenshotButton.Id = 0;
            screenshotButton.ImageOptions.ImageIndex = 7;
            screenshotButton.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("image13");
            screenshotButton.Name = "loaderAvailable";
            screenshotButton.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            screenshotButton.ItemClick += OnScreenshotItemClick;
            //
            // stopScreenButton
            //
            stopScreenButton.Caption = "Экран \"Стопа\"";
            stopScreenButton.Id = 1;
            stopScreenButton.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("image14");
            stopScreenButton.Name = "domainAvailable";
            stopScreenButton.ItemClick += OnStopScreenItemClick;
            //
            // buildPanelButton
            //
            buildPanelButton.Caption = "До обновлений";
            buildPanelButton.Id = 2;
            buildPanelButton.ImageOptions.ImageIndex = 9;
            buildPanelButton.Name = "threadAvailable";
            buildPanelButton.ItemClick += OnBuildPanelItemClick;
            //
            // overlaysPopupMenu
            //
            overlaysPopupMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(videoCheckItem), new DevExpress.XtraBars.LinkPersistInfo(fullscreenCheckItem), new DevExpress.XtraBars.LinkPersistInfo(progressBarCheckItem), new DevExpress.XtraBars.LinkPersistInfo(frameMenuCheckItem), new DevExpress.XtraBars.LinkPersistInfo(positionCheckItem) });
            overlaysPopupMenu.Manager = barManager;
            overlaysPopupMenu.Name = "popupMenu1";
            //
            // videoCheckItem
            //
            videoCheckItem.Caption = "Видео";
            videoCheckItem.Id = 10;
            videoCheckItem.Name = "messageAvailable";
            videoCheckItem.CheckedChanged += OnOverlayCheckedChanged;
            //
            // fullscreenCheckItem
            //
            fullscreenCheckItem.Caption = "Полноэкранный режим";
            fullscreenCheckItem.Id = 11;
            fullscreenCheckItem.Name = "contextAvailable";
            fullscreenCheckItem.CheckedChanged += OnOverlayCheckedChanged;
            //
            // barButtonItem5
            //
            barButtonItem5.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            barButtonItem5.Caption = "Показать проигрыватель";
            barButtonItem5.DropDownControl = overlaysPopupMenu;
            barButtonItem5.Id = 3;
            barButtonItem5.ImageOptions.ImageIndex = 12;
            barButtonItem5.Name = "barButtonItem5";
            //
            // barButtonItem6
            //
            barButtonItem6.Caption = "О программе";
            barButtonItem6.Id = 4;
            barButtonItem6.Name = "barButtonItem6";
            barButtonItem6.ItemClick += OnAboutItemClick;
            //
            // barButtonItem7
            //
            barButtonItem7.Caption = "Telegram";
            barButtonItem7.Id = 5;
            barButtonItem7.Name = "barButtonItem7";
            barButtonItem7.ItemClick += OnTelegramItemClick;
            //
            // barButtonItem8
            //
            barButtonItem8.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            barButtonItem8.Caption = "Справка";
            barButtonItem8.DropDownControl = helpPopupMenu;
            barButtonItem8.Id = 6;
            barButtonItem8.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("image16");
            barButtonItem8.Name = "barButtonItem8";
            barButtonItem8.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            //
            // helpPopupMenu
            //
            helpPopupMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(barButtonItem9), new DevExpress.XtraBars.LinkPersistInfo(barButtonItem7), new DevExpress.XtraBars.LinkPersistInfo(barButtonItem10) });
            helpPopupMenu.Manager = barManager;
            helpPopupMenu.Name = "popupMenu2";
            //
            // barButtonItem9
            //
            barButtonItem9.Caption = "API";
            barButtonItem9.Id = 7;
            barButtonItem9.Name = "barButtonItem9";
            barButtonItem9.ItemClick += OnApiItemClick;
            //
            // barButtonItem10
            //
            barButtonItem10.Caption = "Пароли";
            barButtonItem10.Id = 13;
            barButtonItem10.Name = "barButtonItem10";
            barButtonItem10.ItemClick += OnPasswordsItemClick;
            //
            // zoomEditItem
            //
            zoomEditItem.Edit = zoomComboBox;
            zoomEditItem.EditValue = "100%";
            zoomEditItem.EditWidth = 96;
            zoomEditItem.Id = 8;
            zoomEditItem.Name = "nextVariable";
            zoomEditItem.EditValueChanged += OnZoomEditValueChanged;
            //
            // zoomComboBox
            //
            zoomComboBox.AutoHeight = false;
            zoomComboBox.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            zoomComboBox.Items.AddRange(new object[] { "Увеличить до размера окна", "Оригинальный размер", "Уменьшить по размеру окна", "100%", "110%", "120%", "130%", "140%", "150%", "160%", "170%", "180%", "190%", "200%", "300%", "400%", "500%", "600%", "700%", "900%", "1000%" });
            zoomComboBox.Name = "repositoryItemComboBox1";
            //
            // barDockControlTop
            //
            barDockControlTop.CausesValidation = false;
            barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            barDockControlTop.Location = new System.Drawing.Point(0, 0);
            barDockControlTop.Manager = barManager;
            barDockControlTop.Size = new System.Drawing.Size(1170, 29);
            //
            // barDockControlBottom
            //
            barDockControlBottom.CausesValidation = false;
            barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            barDockControlBottom.Location = new System.Drawing.Point(0, 533);
            barDockControlBottom.Manager = barManager;
            barDockControlBottom.Size = new System.Drawing.Size(1170, 28);
            //
            // barDockControlLeft
            //
            barDockControlLeft.CausesValidation = false;
            barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            barDockControlLeft.Location = new System.Drawing.Point(0, 29);
            barDockControlLeft.Manager = barManager;
            barDockControlLeft.Size = new System.Drawing.Size(0, 504);
            //
            // barDockControlRight
            //
            barDockControlRight.CausesValidation = false;
            barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            barDockControlRight.Location = new System.Drawing.Point(1170, 29);
            barDockControlRight.Manager = barManager;
            barDockControlRight.Size = new System.Drawing.Size(0, 504);
            //
            // dockManager
            //
            dockManager.Form = this;
            dockManager.HiddenPanels.AddRange(new DevExpress.XtraBars.Docking.DockPanel[] { dockPanelProps });
            dockManager.Images = sharedImageCollection;
            dockManager.MenuManager = barManager;
            dockManager.TopZIndexControls.AddRange(new string[] { "DevExpress.XtraBars.BarDockControl", "DevExpress.XtraBars.StandaloneBarDockControl", "System.Windows.Forms.StatusBar", "System.Windows.Forms.MenuStrip", "System.Windows.Forms.StatusStrip", "DevExpress.XtraBars.Ribbon.RibbonStatusBar", "DevExpress.XtraBars.Ribbon.RibbonControl", "DevExpress.XtraBars.Navigation.OfficeNavigationBar", "DevExpress.XtraBars.Navigation.TileNavPane" });
            //
            // dockPanelProps
            //
            dockPanelProps.Controls.Add(dockPanelPropsContainer);
            dockPanelProps.Dock = DevExpress.XtraBars.Docking.DockingStyle.Left;
            dockPanelProps.ID = new System.Guid("b33d1a96-603a-4059-959c-5c06442edd34");
            dockPanelProps.ImageOptions.ImageIndex = 2;
            dockPanelProps.Location = new System.Drawing.Point(0, 110);
            dockPanelProps.Margin = new System.Windows.Forms.Padding(4);
            dockPanelProps.Name = "dockPanelProps";
            dockPanelProps.Options.ShowMaximizeButton = false;
            dockPanelProps.OriginalSize = new System.Drawing.Size(479, 200);
            dockPanelProps.SavedDock = DevExpress.XtraBars.Docking.DockingStyle.Left;
            dockPanelProps.SavedIndex = 1;
            dockPanelProps.Size = new System.Drawing.Size(479, 423);
            dockPanelProps.Text = "Панель свойств";
            dockPanelProps.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
            dockPanelProps.ClosedPanel += OnPropsPanelClosed;
            //
            // dockPanelPropsContainer
            //
            dockPanelPropsContainer.Controls.Add(propertyTree);
            dockPanelPropsContainer.Location = new System.Drawing.Point(4, 37);
            dockPanelPropsContainer.Margin = new System.Windows.Forms.Padding(4);
            dockPanelPropsContainer.Name = "dockPanel2_Container";
            dockPanelPropsContainer.Size = new System.Drawing.Size(471, 378);
            dockPanelPropsContainer.TabIndex = 0;
            //
            // propertyTree
            //
            propertyTree.Dock = System.Windows.Forms.DockStyle.Fill;
            propertyTree.Location = new System.Drawing.Point(0, 0);
            propertyTree.Name = "sharpTreeView";
            propertyTree.Size = new System.Drawing.Size(471, 378);
            propertyTree.TabIndex = 0;
            //
            // sharedImageCollection
            //
            sharedImageCollection.ImageSource.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("collectionEnabled.ImageSource.ImageStream")));
            sharedImageCollection.ImageSource.Images.SetKeyName(0, "ClosedFolder.png");
            sharedImageCollection.ImageSource.Images.SetKeyName(1, "OpenedFolder.png");
            sharedImageCollection.ImageSource.Images.SetKeyName(2, "icon80315.png");
            sharedImageCollection.ImageSource.Images.SetKeyName(3, "icon222525.png");
            sharedImageCollection.ImageSource.Images.SetKeyName(4, "icon151030.png");
            sharedImageCollection.ImageSource.Images.SetKeyName(5, "icon133245.png");
            sharedImageCollection.ImageSource.Images.SetKeyName(6, "icon196549.png");
            sharedImageCollection.ImageSource.Images.SetKeyName(7, "icon73934.png");
            sharedImageCollection.ImageSource.Images.SetKeyName(8, "icon34071.png");
            sharedImageCollection.ImageSource.Images.SetKeyName(9, "icon20823.png");
            sharedImageCollection.ImageSource.Images.SetKeyName(10, "icon151191.png");
            sharedImageCollection.ImageSource.Images.SetKeyName(11, "icon89380.png");
            sharedImageCollection.ImageSource.Images.SetKeyName(12, "icon234285.png");
            sharedImageCollection.ImageSource.Images.SetKeyName(13, "icon186278.png");
            sharedImageCollection.ImageSource.Images.SetKeyName(14, "icon68161.png");
            sharedImageCollection.ImageSource.Images.SetKeyName(15, "icon199239.png");
            sharedImageCollection.ImageSource.Images.SetKeyName(16, "icon122536.png");
            sharedImageCollection.ImageSource.Images.SetKeyName(17, "icon06224.png");
            sharedImageCollection.ImageSource.Images.SetKeyName(18, "icon164336.png");
            sharedImageCollection.ImageSource.Images.SetKeyName(19, "icon112910.png");
            sharedImageCollection.ImageSource.Images.SetKeyName(20, "icon20757.png");
            sharedImageCollection.ImageSource.Images.SetKeyName(21, "icon134099.png");
            sharedImageCollection.ImageSource.Images.SetKeyName(22, "icon237340.png");
            sharedImageCollection.ImageSource.Images.SetKeyName(23, "icon61360.png");
            sharedImageCollection.ImageSource.Images.SetKeyName(24, "icon104443.png");
            sharedImageCollection.ImageSource.Images.SetKeyName(25, "icon120965.png");
            sharedImageCollection.ImageSource.Images.SetKeyName(26, "icon147891.png");
            sharedImageCollection.ImageSource.Images.SetKeyName(27, "icon227118.png");
            sharedImageCollection.ImageSource.Images.SetKeyName(28, "icon68320.png");
            sharedImageCollection.ParentControl = this;
            //
            // repositoryItemPopupContainerEdit1
            //
            repositoryItemPopupContainerEdit1.AutoHeight = false;
            repositoryItemPopupContainerEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            repositoryItemPopupContainerEdit1.Name = "repositoryItemPopupContainerEdit1";
            //
            // gridColumn2
            //
            gridColumn2.Caption = "Свойство";
            gridColumn2.FieldName = "Svойство";
            gridColumn2.MinWidth = 75;
            gridColumn2.Name = "gridColumn2";
            gridColumn2.OptionsColumn.AllowEdit = false;
            gridColumn2.OptionsColumn.AllowMove = false;
            gridColumn2.OptionsColumn.AllowMoveToCustomizationForm = false;
            gridColumn2.OptionsColumn.AllowSort = false;
            gridColumn2.OptionsColumn.FixedWidth = true;
            gridColumn2.OptionsColumn.ReadOnly = true;
            gridColumn2.OptionsColumn.ShowInCustomizationForm = false;
            gridColumn2.Visible = true;
            gridColumn2.VisibleIndex = 0;
            gridColumn2.Width = 150;
            //
            // imageCollection1
            //
            imageCollection1.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection1.ImageStream")));
            imageCollection1.Images.SetKeyName(0, "icon06224.png");
            imageCollection1.Images.SetKeyName(1, "icon164336.png");
            imageCollection1.Images.SetKeyName(2, "icon112910.png");
            imageCollection1.Images.SetKeyName(3, "icon72007.png");
            imageCollection1.Images.SetKeyName(4, "propertynulleditorx.png");
            //
            // GridColumn4
            //
            GridColumn4.Caption = "Значение";
            GridColumn4.FieldName = "GridColumn4";
            GridColumn4.MinWidth = 75;
            GridColumn4.Name = "GridColumn4";
            GridColumn4.OptionsColumn.AllowEdit = false;
            GridColumn4.OptionsColumn.AllowMove = false;
            GridColumn4.OptionsColumn.AllowMoveToCustomizationForm = false;
            GridColumn4.OptionsColumn.AllowSort = false;
            GridColumn4.OptionsColumn.FixedWidth = true;
            GridColumn4.OptionsColumn.ReadOnly = true;
            GridColumn4.OptionsColumn.ShowInCustomizationForm = false;
            GridColumn4.Visible = true;
            GridColumn4.VisibleIndex = 1;
            GridColumn4.Width = 299;
            //
            // gridColumn5
            //
            gridColumn5.Caption = "Гиперссылка";
            gridColumn5.FieldName = "gridColumnHint";
            gridColumn5.MinWidth = 75;
            gridColumn5.Name = "gridColumnHint";
            gridColumn5.OptionsColumn.AllowMoveToCustomizationForm = false;
            gridColumn5.OptionsColumn.AllowSort = false;
            gridColumn5.OptionsColumn.ShowInCustomizationForm = false;
            gridColumn5.OptionsColumn.ShowInExpressionEditor = false;
            gridColumn5.Visible = true;
            gridColumn5.VisibleIndex = 2;
            gridColumn5.Width = 748;
            //
            // contextPopupMenu
            //
            contextPopupMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(barButtonItem6) });
            contextPopupMenu.Manager = barManager;
            contextPopupMenu.Name = "itemCollectionContext";
            //
            // saveFileDialog
            //
            saveFileDialog.DefaultExt = "";
            saveFileDialog.Filter = "Файлы изображений (*.png)|*.png";
            //
            // imagePreview
            //
            imagePreview.RegisterMenuItem = addin0;
            imagePreview.RemoveSelection = new System.Drawing.Point(0, 0);
            imagePreview.SaveMenu = addin1;
            imagePreview.ProcessImage = addin2;
            imagePreview.RemoveImage = addin3;
            imagePreview.ViewResource = addin4;
            imagePreview.ViewProject = addin5;
            imagePreview.ReplaceMenu = addin6;
            imagePreview.ChangeNetwork = addin7;
            imagePreview.ResolveDialog = addin8;
            imagePreview.FindProcess = addin9;
            imagePreview.CloseAssistant = addin10;
            imagePreview.HidePath = addin11;
            imagePreview.AllocateBookmark = addin12;
            imagePreview.RegisterMemory = addin13;
            imagePreview.JoinAction = addin14;
            imagePreview.AttachStream = addin15;
            imagePreview.FreeMenu = addin16;
            imagePreview.Dock = System.Windows.Forms.DockStyle.Fill;
            imagePreview.UpdateWindow = null;
            imagePreview.Location = new System.Drawing.Point(479, 29);
            imagePreview.Name = "imagePreview";
            imagePreview.IncreaseCommand = templateResolver;
            imagePreview.SelectTreeNode = addin17;
            imagePreview.Size = new System.Drawing.Size(691, 504);
            imagePreview.TabIndex = 20;
            imagePreview.Text = "imagePreview1";
            imagePreview.DisableServer = System.Drawing.Color.White;
            imagePreview.LoadQueue = addin18;
            imagePreview.FindServer = ActionScope.lineAvailable;
            imagePreview.managerSet += OnPreviewZoomChanged;
            //
            // progressBarCheckItem
            //
            progressBarCheckItem.Caption = "Индикатор выполнения";
            progressBarCheckItem.Id = 12;
            progressBarCheckItem.Name = "barCheckItem1";
            progressBarCheckItem.CheckedChanged += OnOverlayCheckedChanged;
            //
            // frameMenuCheckItem
            //
            frameMenuCheckItem.Caption = "Всплывающее окно одного файла";
            frameMenuCheckItem.Id = 78;
            frameMenuCheckItem.Name = "barCheckItem2";
            frameMenuCheckItem.CheckedChanged += OnOverlayCheckedChanged;
            //
            // positionCheckItem
            //
            positionCheckItem.Caption = "Позиция воспроизведения";
            positionCheckItem.Id = 79;
            positionCheckItem.Name = "barCheckItem3";
            positionCheckItem.CheckedChanged += OnOverlayCheckedChanged;
            //
            // SelectionScope
            //
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 19F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(imagePreview);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            Name = "PlayerControl";
            Size = new System.Drawing.Size(1170, 561);
            ((System.ComponentModel.ISupportInitialize)barManager).EndInit();
            ((System.ComponentModel.ISupportInitialize)overlaysPopupMenu).EndInit();
            ((System.ComponentModel.ISupportInitialize)helpPopupMenu).EndInit();
            ((System.ComponentModel.ISupportInitialize)zoomComboBox).EndInit();
            ((System.ComponentModel.ISupportInitialize)dockManager).EndInit();
            dockPanelProps.ResumeLayout(false);
            dockPanelPropsContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)sharedImageCollection.ImageSource).EndInit();
            ((System.ComponentModel.ISupportInitialize)sharedImageCollection).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemPopupContainerEdit1).EndInit();
            ((System.ComponentModel.ISupportInitialize)imageCollection1).EndInit();
            ((System.ComponentModel.ISupportInitialize)contextPopupMenu).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        #region ..Методы потоков..

        /// <summary>
        /// This runs on a thread-pool thread and must not touch controls. It only fills panel for
        /// the continuation to read.
        /// </summary>
        private void BuildPanelWork() => BuildPanel();
        /// <summary>
        /// This runs on the UI thread after BuildPanelWork. It shows the tree with whatever panel
        /// now holds, which is null if the build failed.
        /// </summary>
        private void OnBuildPanelCompleted(Task task)
        {
            try
            {
                propertyTree.Page = document.JoinEmulator[imagePreview.CopyMenu].RemoveProcess;
                propertyTree.VisualObjects = panel;
                dockPanelProps.Show();
            }
            finally
            {
                InspectorProgram.MainForm.generatorInitialized.CloseWaitForm();
            }
        }
        #endregion

    }
}
