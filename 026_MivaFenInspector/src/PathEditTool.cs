/*
 * Lets the user drag across the lines of a ViewerPage to select the run of components between the
 * press point and the current point, highlights that run and hands it on. OnMouseDown fetches the
 * page's lines into firstCancel and resets the four selection indices. OnMouseMove and OnMouseUp
 * locate both drag points with ToggleMethod, order them in ReplaceMenu, rebuild the highlight
 * shapes in FreeMenu and repaint through PublishPane. On release, RegisterMemory and JoinAction
 * turn the indices into a ProjectQueue and a joined string, which go either to a content-selected
 * event or, in WindowService.lastPropStore mode, into a StubType passed to AddElement. Indices,
 * shapes and the string outlive the drag, so clicks on the highlight, Ctrl+C and Paint can still
 * use them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Text;
using System.Windows.Forms;
using MivaFen.Inspector.Properties;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents the <see cref="PathEditTool"/> that is used to edit the path.
    /// </summary>
    internal class PathEditTool : PointerTool
    {
        #region Fields

        /// <summary>
        /// True from a left press on a non-null page until the next mouse up; OnMouseMove and
        /// OnMouseUp do nothing while it is false.
        /// </summary>
        private bool lineAvailable;
        /// <summary>
        /// Drag start point in control coordinates, fixed at the press.
        /// </summary>
        private Point managerInitialized;
        /// <summary>
        /// Current drag point; it equals the start point until the mouse moves, and OnMouseUp
        /// treats that equality as "no drag".
        /// </summary>
        private Point activeMessage;
        /// <summary>
        /// Screen area painted by the previous PublishPane call, merged with the next area so the
        /// old highlight gets painted over.
        /// </summary>
        private Rectangle lastPropStore;
        /// <summary>
        /// Highlight style: ToggleDatabase is the fill brush and AttachDrive the outline pen;
        /// either may be null and is then skipped.
        /// </summary>
        private AddinList currentLine;
        /// <summary>
        /// Lines of the pressed page, null until the first press.
        /// </summary>
        private ProjectQueue firstCancel;
        /// <summary>
        /// Mode that picks the shape ConnectConfig builds and decides whether OnMouseUp builds a
        /// StubType or raises a selection event.
        /// </summary>
        private WindowService containerCache;
        /// <summary>
        /// With the next three fields: start line, start component, end line, end component. All
        /// four are -1 when there is no selection, and after ReplaceMenu the start never comes
        /// after the end.
        /// </summary>
        private int generatorInitialized;
        private int generatorMap;
        private int propStoreEnabled;
        private int lastNames;
        /// <summary>
        /// Highlight pieces in page-relative pixels, not yet shifted by page.X/page.Y; this list
        /// owns them and LoadBitmap disposes them.
        /// </summary>
        private List<GraphicsPath> syncObject;
        /// <summary>
        /// Text of the last finished selection; cleared on each press and set only when a release
        /// follows real movement.
        /// </summary>
        private string managerSet;
        /// <summary>
        /// Multiplied by each item's SelectMenuItem in JoinAction to give the vertical gap above
        /// which a line separator is inserted.
        /// </summary>
        private double nextVersion = PaneManagerContextEditor.AttachDrive(13512);

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PathEditTool"/> class.
        /// </summary>
        /// <param name="providerManager">The <see cref="DiskScope"/> used by the <see cref="PathEditTool"/>.</param>
        /// <param name="pathStyle">The <see cref="AddinList"/> used to style the path.</param>
        /// <param name="editingMode">The <see cref="WindowService"/> used when editing the path.</param>
        internal PathEditTool(DiskScope providerManager, AddinList pathStyle, WindowService editingMode)
            : base(providerManager)
        {
            // Starting empty makes the first PublishPane call take its area as is instead of
            // merging it with a stale rectangle.
            lastPropStore = Rectangle.Empty;

            syncObject = new List<GraphicsPath>();
            currentLine = pathStyle;
            containerCache = editingMode;
            managerSet = string.Empty;
        }

        #endregion

        #region Methods




        /// <summary>
        /// Gets a value indicating if the specified <paramref name="activeActivator"/> refers to a valid modification.
        /// </summary>
        /// <param name="activeActivator">The point to test.</param>
        /// <returns><see langword="true"/> if the specified <paramref name="activeActivator"/> refers to the modification; otherwise, <see langword="false"/>.</returns>
        private bool CloseAssistant(Point activeActivator)
        {
            // Tests only each shape's bounding rectangle, so a point inside a slanted piece's box
            // but outside its outline still counts; with no shapes the result is false.
            bool retval = false;
            // Control coordinates are turned into the path coordinates used by syncObject by
            // subtracting page's offsets. Paint applies the reverse shift.
            Point point = new Point(activeActivator.X - page.X, activeActivator.Y - page.Y);

            for (int i = 0; i < syncObject.Count; i++)
            {
                RectangleF bounds = syncObject[i].GetBounds();

                if (bounds.Contains(point))
                {
                    retval = true;
                    break;
                }
            }

            return retval;
        }

        internal override bool QuoteWindow(KeyEventArgs lineAvailable)
        {
            if (lineAvailable.Control && lineAvailable.KeyCode == Keys.C && !string.IsNullOrEmpty(managerSet))
            {
                // Copies the last finished selection; nothing is copied when none was made. The
                // method returns false in every case.
                Clipboard.SetText(managerSet);
            }

            return false;
        }

        #endregion

        #region Override
        

        /// <summary>
        /// True only for the left button over the highlight after a drag that actually moved; a
        /// press and release at one spot leaves start equal to current and gives false.
        /// </summary>
        internal override bool FreeActivator(Point lineAvailable, MouseButtons managerInitialized)
        {
            bool resultRedirect = false;

            if (managerInitialized != MouseButtons.Left || !CloseAssistant(lineAvailable))
            {
                resultRedirect = false;
            }
            else
            {
                if (this.managerInitialized.X != activeMessage.X ||
                    this.managerInitialized.Y != activeMessage.Y)
                {
                    resultRedirect = true;
                }
            }

            return resultRedirect;
        }

        /// <summary>
        /// Rebuilds the items and text from the current indices instead of reusing managerSet, and
        /// uses the page stored by the last press rather than the page passed in.
        /// </summary>
        internal override void TestSelection(ViewerPage lineAvailable, Point managerInitialized, MouseButtons activeMessage)
        {
            if (CloseAssistant(managerInitialized) && activeMessage == MouseButtons.Left)
            {
                ProjectQueue items = RegisterMemory();
                string pathData = JoinAction(items);
                TreeNodeFactory designerAction = new TreeNodeFactory(page.DocumentPage, items, pathData);
                owner.RaiseSelectedContentClick(designerAction);
            }
        }

        internal override void OnMouseDown(ViewerPage lineAvailable, Point managerInitialized, MouseButtons activeMessage)
        {
            // Only a left press on a page starts a drag; both points take the press point so that
            // a click without movement can be recognised at release.
            if (activeMessage == MouseButtons.Left && lineAvailable != null)
            {
                this.lineAvailable = true;
                this.managerInitialized = managerInitialized;
                this.activeMessage = managerInitialized;
                page = lineAvailable;
                // With every index at -1, FreeMenu, RegisterMemory and ViewProject yield nothing
                // until both drag points land on a line.
                propStoreEnabled = generatorMap = generatorInitialized = lastNames = -1;
                managerSet = string.Empty;
                // Disposes the previous drag's shapes before the new drag starts.
                LoadBitmap();
                // The lines of the pressed page are fetched once per drag; OnMouseMove does nothing
                // while firstCancel is null.
                ProjectInvoker EditProcess = owner.EnableProject.PublishReference(owner, lineAvailable.DocumentPage.RemoveProcess);
                firstCancel = EditProcess.ToggleDatabase;
            }
        }

        internal override void OnMouseMove(ViewerPage lineAvailable, Point managerInitialized, MouseButtons activeMessage)
        {
            if (this.lineAvailable && firstCancel != null)
            {
                // The clamped point replaces the raw one before it is stored and hit-tested.
                managerInitialized = ClampToView(managerInitialized);
                this.activeMessage = managerInitialized;
                // The order matters: ReplaceMenu updates the indices, FreeMenu rebuilds the shapes
                // from them and returns their control-space bounds, and PublishPane repaints with
                // the highlight drawn.
                ReplaceMenu(this.managerInitialized, this.activeMessage);
                Rectangle rc = FreeMenu();
                PublishPane(lineAvailable, rc, true);
            }
        }

        internal override void OnMouseUp(ViewerPage lineAvailable, Point managerInitialized, MouseButtons activeMessage)
        {
            // A release without a matching press is ignored.
            if (!this.lineAvailable)
            {
                return;
            }

            this.lineAvailable = false;

            // A release with no movement clears indices and shapes, and managerSet stays empty
            // because the press cleared it.
            if (this.managerInitialized.Equals(this.activeMessage))
            {
                propStoreEnabled = generatorMap = generatorInitialized = lastNames = -1;
                LoadBitmap();
            }
            else
            {
                // The release point is treated as a final move so the selection covers exactly
                // where the button was let go.
                managerInitialized = ClampToView(managerInitialized);
                this.activeMessage = managerInitialized;
                ReplaceMenu(this.managerInitialized, this.activeMessage);
                ProjectQueue items = RegisterMemory();
                // Kept for Ctrl+C in QuoteWindow.
                managerSet = JoinAction(items);

                if (containerCache == WindowService.lastPropStore)
                {
                    StubType options = new StubType();
                    options.DeleteTemplate = containerCache;
                    // ViewProject supplies four points per selected line piece.
                    options.DeployDialog = ViewProject();
                    switch (containerCache)
                    {
                        case WindowService.lineAvailable:
                            {
                                SolidBrush fillBrush = currentLine.ToggleDatabase;
                                if (fillBrush != null)
                                {
                                    options.ViewOptions = new PackageSerializer(fillBrush.Color.R, fillBrush.Color.G, fillBrush.Color.B);
                                }

                                break;
                            }

                        case WindowService.managerInitialized:
                        case WindowService.activeMessage:
                            {
                                Pen currentPen = currentLine.AttachDrive;
                                if (currentPen != null)
                                {
                                    options.ViewOptions = new PackageSerializer(currentPen.Color.R, currentPen.Color.G, currentPen.Color.B);
                                }

                                break;
                            }
                    }

                    AddElement(options);
                }
                else
                {
                    // Every mode other than lastPropStore reports the selection through the owner
                    // instead.
                    TreeNodeFactory designerAction = new TreeNodeFactory(page.DocumentPage, items, managerSet);
                    owner.RaiseContentSelected(designerAction);
                }
            }

            // This last repaint draws the highlight only in lastPropStore mode; in the other modes
            // syncObject still holds the shapes for hit-testing.
            Rectangle rc = FreeMenu();
            PublishPane(lineAvailable, rc, containerCache == WindowService.lastPropStore);
        }

        private void PublishPane(ViewerPage lineAvailable, Rectangle managerInitialized, bool activeMessage)
        {
            // Example: previous area (10,10,20,20) and new area (25,15,10,10) give the union
            // (10,10,25,20), so pixels of the old highlight outside the new one are repainted too.
            if (lastPropStore.IsEmpty)
            {
                lastPropStore = managerInitialized;
            }
            else
            {
                if (!lastPropStore.Contains(managerInitialized))
                {
                    lastPropStore = Rectangle.Union(lastPropStore, managerInitialized);
                }
            }

            // A degenerate area returns here, before lastPropStore is replaced by the new
            // rectangle.
            if (lastPropStore.Width == 0 || lastPropStore.Height == 0)
            {
                return;
            }

            // The margin of pen width plus 2 on each side covers outline strokes that reach past
            // the area; a pen 3 wide gives 5, so a 25x20 area becomes a 35x30 bitmap drawn at
            // (5,5).
            int decorationSize = 0;
            if (currentLine.AttachDrive != null)
            {
                decorationSize = (int)currentLine.AttachDrive.Width + 2;
            }

            using (Bitmap bmp = new Bitmap(lastPropStore.Width + 2 * decorationSize, lastPropStore.Height + 2 * decorationSize, PixelFormat.Format32bppPArgb))
            {
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp))
                {
                    // Shifts drawing so that control coordinates land in the bitmap, whose origin
                    // is the area's top-left corner less the margin.
                    g.TranslateTransform(-lastPropStore.X + decorationSize, -lastPropStore.Y + decorationSize);
                    // The page first repaints the enlarged area into the bitmap, which covers any
                    // highlight drawn earlier.
                    page.RepaintArea(g, new Rectangle(lastPropStore.X - decorationSize, lastPropStore.Y - decorationSize, lastPropStore.Width + 2 * decorationSize, lastPropStore.Height + 2 * decorationSize), true, null);

                    // Draw the path outline into the bitmap.
                    if (activeMessage)
                    {
                        // The selection shape is drawn only when the caller asks for it;
                        // OnMouseUp requests it only in Adjustment mode.
                        Paint(g);
                    }
                }

                // The finished bitmap is drawn in one step onto the owner's surface at the same
                // control position it was rendered for.
                using (System.Drawing.Graphics g = owner.CreateGraphics())
                {
                    g.DrawImageUnscaled(bmp, lastPropStore.X - decorationSize, lastPropStore.Y - decorationSize);
                }
            }

            // Only the newest area is kept, so the next call repaints this area together with the
            // one after it.
            lastPropStore = managerInitialized;
        }

        #endregion

        #region IDesignerTest Members

        /// <summary>
        /// Performs the specified action when the path is displayed.
        /// </summary>
        /// <param name="lineAvailable">The <see cref="Graphics"/> used to draw the path.</param>
        internal override void Paint(System.Drawing.Graphics lineAvailable)
        {
            // Before the first press page is null and nothing is drawn.
            if (page != null)
            {
                // Pure translation by the page offset, turning the stored page-relative shapes
                // into control coordinates.
                using (Matrix matrix = new Matrix(1, 0, 0, 1, page.X, page.Y))
                {
                    using (GraphicsPath displayPath = new GraphicsPath())
                    {
                        // Winding fill makes overlapping pieces fill as one region; with alternate
                        // fill the overlaps would be left unfilled.
                        displayPath.FillMode = FillMode.Winding;

                        for (int i = 0; i < syncObject.Count; i++)
                        {
                            // Passing false keeps each piece as its own figure instead of joining
                            // it to the previous one.
                            displayPath.AddPath(syncObject[i], false);
                        }

                        displayPath.Transform(matrix);

                        // Fill comes before the outline so the pen stays visible on top.
                        if (currentLine.ToggleDatabase != null)
                        {
                            lineAvailable.FillPath(currentLine.ToggleDatabase, displayPath);
                        }

                        if (currentLine.AttachDrive != null)
                        {
                            lineAvailable.DrawPath(currentLine.AttachDrive, displayPath);
                        }
                    }
                }
            }
        }

        internal override void AttachBitmap(int lineAvailable)
        {
            // FreeMenu then rebuilds syncObject from the current indices, converting the stored
            // page points through page.PageToPixelsF again after the base call.
            base.AttachBitmap(lineAvailable);
            Rectangle rc = FreeMenu();
        }

        #endregion

        #region Helper members

        /// <summary>
        /// Gets the nodes that indicate the modification that is currently being defined.
        /// </summary>
        /// <param name="lineAvailable">The point where currently defining modification is found.</param>
        /// <param name="managerInitialized">The node where currently defining modification may end.</param>
        private void ReplaceMenu(Point lineAvailable, Point managerInitialized)
        {
            // Both points are located independently; each result is a line index plus a component
            // index within that line, with -1 for no hit.
            int i1, i2;
            int index1 = ToggleMethod(page, firstCancel, lineAvailable, out i1);
            int index2 = ToggleMethod(page, firstCancel, managerInitialized, out i2);

            // If either point misses every line the old indices stay, so the selection stays at
            // its last valid extent; a hit line with no hit component still stores -1 for the
            // component.
            if (index1 != -1 && index2 != -1)
            {
                generatorInitialized = index1;
                generatorMap = i1;
                propStoreEnabled = index2;
                lastNames = i2;
                if (generatorInitialized > propStoreEnabled)
                {
                    int k = generatorInitialized;
                    generatorInitialized = propStoreEnabled;
                    propStoreEnabled = k;
                    k = generatorMap;
                    generatorMap = lastNames;
                    lastNames = k;
                }
                else if (generatorInitialized == propStoreEnabled &&
                    generatorMap > lastNames)
                {
                    int k = generatorMap;
                    generatorMap = lastNames;
                    lastNames = k;
                }
            }
        }

        /// <summary>
        /// Gets the bounds of the modification that is currently being defined.
        /// </summary>
        private Rectangle FreeMenu()
        {
            // With any index at -1 nothing is rebuilt and old shapes remain, and the result is the
            // 4 by 4 rectangle at (page.X, page.Y).
            RectangleF resultAppRectangleF = Rectangle.Empty;

            if (!(generatorInitialized == -1 ||
                generatorMap == -1 ||
                propStoreEnabled == -1 ||
                lastNames == -1))
            {
                // Old shapes are disposed before the new pieces are added.
                LoadBitmap();

                using (Matrix matrix = new Matrix())
                {
                    if (generatorInitialized == propStoreEnabled)
                    {
                        // Single-line case: one quad from the start component's first two points
                        // to the end component's, corners in the order start[0], end[0], end[1],
                        // start[1].
                        GraphicsPath p = ConnectConfig(firstCancel[generatorInitialized].OrderComponent[generatorMap].EditSymbol[0],
                                                                    firstCancel[propStoreEnabled].OrderComponent[lastNames].EditSymbol[0],
                                                                    firstCancel[propStoreEnabled].OrderComponent[lastNames].EditSymbol[1],
                                                                    firstCancel[generatorInitialized].OrderComponent[generatorMap].EditSymbol[1]);
                        syncObject.Add(p);
                        // Passing the pen makes the bounds include the stroke width, not just the
                        // geometry.
                        resultAppRectangleF = p.GetBounds(matrix, currentLine.AttachDrive);
                    }
                    else
                    {
                        // First line of a multi-line selection: from the start component to the
                        // line's last component.
                        GraphicsPath p = ConnectConfig(firstCancel[generatorInitialized].OrderComponent[generatorMap].EditSymbol[0],
                                                                    firstCancel[generatorInitialized].OrderComponent[firstCancel[generatorInitialized].OrderComponent.Count - 1].EditSymbol[0],
                                                                    firstCancel[generatorInitialized].OrderComponent[firstCancel[generatorInitialized].OrderComponent.Count - 1].EditSymbol[1],
                                                                    firstCancel[generatorInitialized].OrderComponent[generatorMap].EditSymbol[1]);
                        syncObject.Add(p);
                        resultAppRectangleF = p.GetBounds(matrix, currentLine.AttachDrive);

                        // Lines strictly between the ends are covered whole, using each line's
                        // four CopyMethod corners.
                        for (int i = generatorInitialized + 1; i < propStoreEnabled; i += 1)
                        {
                            p = ConnectConfig(firstCancel[i].CopyMethod[0],
                                                        firstCancel[i].CopyMethod[1],
                                                        firstCancel[i].CopyMethod[2],
                                                        firstCancel[i].CopyMethod[3]);
                            syncObject.Add(p);
                            resultAppRectangleF = RectangleF.Union(resultAppRectangleF, p.GetBounds(matrix, currentLine.AttachDrive));
                        }

                        // Last line: from its first component up to the end component.
                        p = ConnectConfig(firstCancel[propStoreEnabled].OrderComponent[0].EditSymbol[0],
                                                    firstCancel[propStoreEnabled].OrderComponent[lastNames].EditSymbol[0],
                                                    firstCancel[propStoreEnabled].OrderComponent[lastNames].EditSymbol[1],
                                                    firstCancel[propStoreEnabled].OrderComponent[0].EditSymbol[1]);
                        syncObject.Add(p);
                        resultAppRectangleF = RectangleF.Union(resultAppRectangleF, p.GetBounds(matrix, currentLine.AttachDrive));
                    }
                }
            }

            // Shifts to control coordinates and pads by 4: bounds (10.6, 20.2, 50.3, 12.9) with
            // page at (30, 40) give (40, 60, 54, 16) after truncation.
            return new Rectangle(
              (int)(resultAppRectangleF.Left + page.X),
              (int)(resultAppRectangleF.Top + page.Y),
              (int)(resultAppRectangleF.Width + 4),
              (int)(resultAppRectangleF.Height + 4));
        }

        /// <summary>
        /// Gets the collection of components that indicate the modification that is currently being defined.
        /// </summary>
        private ProjectQueue RegisterMemory()
        {
            List<AddinResolver> items = new List<AddinResolver>();

            if (!(generatorInitialized == -1 ||
                generatorMap == -1 ||
                propStoreEnabled == -1 ||
                lastNames == -1))
            {
                if (generatorInitialized == propStoreEnabled)
                {
                    items.Add(firstCancel[generatorInitialized].DetachRegistry(generatorMap, lastNames - generatorMap + 1));
                }
                else
                {
                    items.Add(firstCancel[generatorInitialized].DetachRegistry(generatorMap, firstCancel[generatorInitialized].OrderComponent.Count - generatorMap));

                    for (int i = generatorInitialized + 1; i < propStoreEnabled; i += 1)
                    {
                        items.Add(firstCancel[i]);
                    }

                    items.Add(firstCancel[propStoreEnabled].DetachRegistry(0, lastNames + 1));
                }
            }

            return new ProjectQueue(items);
        }

        /// <summary>
        /// Gets the path data for the specified items.
        /// </summary>
        /// <param name="lineAvailable">The collection of <see cref="AddinResolver"/> used.</param>
        /// <returns>The path data for the specified items.</returns>
        private string JoinAction(ProjectQueue lineAvailable)
        {
            // Joins each item's HidePartition string in order and puts at most one separator
            // before every item after the first; an empty queue gives an empty string.
            StringBuilder pathBuilder = new StringBuilder();

            for (int i = 0; i < lineAvailable.Count; i += 1)
            {
                if (i > 0)
                {
                    // A vertical gap, on RebuildAddin, between the previous item's AddAssembly[1]
                    // and this item's AddAssembly[0] that is larger than SelectMenuItem times
                    // nextVersion inserts the line-adjustment separator.
                    if (Math.Abs(lineAvailable[i - 1].AddAssembly[1].RebuildAddin - lineAvailable[i].AddAssembly[0].RebuildAddin) > lineAvailable[i].SelectMenuItem * nextVersion &&
                        Math.Abs(lineAvailable[i - 1].AddAssembly[1].RebuildAddin - lineAvailable[i].AddAssembly[0].RebuildAddin) > lineAvailable[i].SelectMenuItem * nextVersion)
                    {
                        pathBuilder.Append(Resources.sprLineAdjustment);
                    }
                    else
                    {
                        // Otherwise a horizontal gap, on SaveLine, between the previous item's
                        // AddAssembly[2] and this item's AddAssembly[3] larger than BuildBitmap()
                        // inserts the color-change separator.
                        if (Math.Abs(lineAvailable[i].AddAssembly[3].SaveLine - lineAvailable[i - 1].AddAssembly[2].SaveLine) > lineAvailable[i].BuildBitmap())
                        {
                            // That separator is skipped when this item's text already begins with
                            // the character PaneManagerContextEditor.SaveLine returns.
                            if (lineAvailable[i].HidePartition.Length == 0 ||
                                lineAvailable[i].HidePartition[0] != PaneManagerContextEditor.SaveLine(13256))
                            {
                                pathBuilder.Append(Resources.sprColorChange);
                            }
                        }
                    }
                }

                // Every item's own text is appended whether or not a separator came first.
                pathBuilder.Append(lineAvailable[i].HidePartition);
            }

            return pathBuilder.ToString();
        }

        private ActionList[] ViewProject()
        {
            List<ActionList> items = new List<ActionList>();

            if (!(generatorInitialized == -1 ||
                generatorMap == -1 ||
                propStoreEnabled == -1 ||
                lastNames == -1))
            {
                if (generatorInitialized == propStoreEnabled)
                {
                    items.Add(firstCancel[generatorInitialized].OrderComponent[generatorMap].EditSymbol[0]);
                    items.Add(firstCancel[propStoreEnabled].OrderComponent[lastNames].EditSymbol[1]);
                    items.Add(firstCancel[generatorInitialized].OrderComponent[generatorMap].EditSymbol[0]);
                    items.Add(firstCancel[propStoreEnabled].OrderComponent[lastNames].EditSymbol[1]);
                }
                else
                {
                    items.Add(firstCancel[generatorInitialized].OrderComponent[generatorMap].EditSymbol[0]);
                    items.Add(firstCancel[generatorInitialized].OrderComponent[firstCancel[generatorInitialized].OrderComponent.Count - 1].EditSymbol[0]);
                    items.Add(firstCancel[generatorInitialized].OrderComponent[generatorMap].EditSymbol[0]);
                    items.Add(firstCancel[generatorInitialized].OrderComponent[firstCancel[generatorInitialized].OrderComponent.Count - 1].EditSymbol[0]);

                    for (int i = generatorInitialized + 1; i < propStoreEnabled; i += 1)
                    {
                        items.Add(firstCancel[i].CopyMethod[0]);
                        items.Add(firstCancel[i].CopyMethod[1]);
                        items.Add(firstCancel[i].CopyMethod[2]);
                        items.Add(firstCancel[i].CopyMethod[3]);
                    }

                    items.Add(firstCancel[propStoreEnabled].OrderComponent[0].EditSymbol[0]);
                    items.Add(firstCancel[propStoreEnabled].OrderComponent[lastNames].EditSymbol[1]);
                    items.Add(firstCancel[propStoreEnabled].OrderComponent[0].EditSymbol[1]);
                    items.Add(firstCancel[propStoreEnabled].OrderComponent[lastNames].EditSymbol[1]);
                }
            }

            return items.ToArray();
        }

        /// <summary>
        /// Gets the index of the image component near the specified point.
        /// </summary>
        /// <param name="providerManager">The <see cref="ViewerPage"/> to test for the index of the component.</param>
        /// <param name="dispatchError">The collection of <see cref="AddinResolver"/> to test.</param>
        /// <param name="lineAvailable">The <see cref="Point"/> to test for the index of the component.</param>
        /// <param name="managerInitialized">The image component index associated with the indicated point.</param>
        internal static int ToggleMethod(ViewerPage providerManager, ProjectQueue dispatchError, Point lineAvailable, out int managerInitialized)
        {
            // Both results start at -1 and remain so when nothing is hit.
            managerInitialized = -1;
            int resultMethod = -1;
            // The pixel point is converted to page coordinates so it can be compared with the
            // stored polygons.
            ActionList fp = providerManager.PixelsToPage(lineAvailable.X, lineAvailable.Y);

            for (int i = 0; i < dispatchError.Count; i += 1)
            {
                // The first line whose AddAssembly polygon holds the point wins, and only that
                // line's components are then searched for the first whose ExitAssistant polygon
                // holds it.
                if (EditProcess(dispatchError[i].AddAssembly, fp))
                {
                    resultMethod = i;

                    for (int j = 0; j < dispatchError[i].OrderComponent.Count; j += 1)
                    {
                        if (EditProcess(dispatchError[i].OrderComponent[j].ExitAssistant, fp))
                        {
                            managerInitialized = j;
                            break;
                        }
                    }

                    break;
                }
            }

            return resultMethod;
        }

        private static bool EditProcess(ActionList[] lineAvailable, ActionList managerInitialized)
        {
            // Point-in-polygon test using SaveLine as x and RebuildAddin as y; reading index 2
            // requires at least three vertices.
            double minX = lineAvailable[0].SaveLine;
            double maxX = lineAvailable[2].SaveLine;

            double minY = lineAvailable[0].RebuildAddin;
            double maxY = lineAvailable[2].RebuildAddin;

            for (int i = 0; i < lineAvailable.Length; i += 1)
            {
                ActionList fp = lineAvailable[i];
                minX = Math.Min(fp.SaveLine, minX);
                maxX = Math.Max(fp.SaveLine, maxX);

                minY = Math.Min(fp.RebuildAddin, minY);
                maxY = Math.Max(fp.RebuildAddin, maxY);
            }

            // A cheap bounding-box rejection before the edge test.
            if (managerInitialized.SaveLine < minX || managerInitialized.SaveLine > maxX ||
                managerInitialized.RebuildAddin < minY || managerInitialized.RebuildAddin > maxY)
            {
                return false;
            }

            bool retval = false;

            // Even-odd ray casting over every edge (j, i): each edge crossing the point's y to the
            // right of it flips the result. For the square (0,0),(10,0),(10,10),(0,10) and point
            // (5,5) only the edge at x=10 qualifies, so the result is true.
            for (int i = 0, j = lineAvailable.Length - 1; i < lineAvailable.Length; j = i++)
            {
                ActionList pi = lineAvailable[i];
                ActionList pj = lineAvailable[j];

                // The first condition guarantees the two y values differ, so the division never
                // divides by zero.
                if (pi.RebuildAddin > managerInitialized.RebuildAddin != pj.RebuildAddin > managerInitialized.RebuildAddin &&
                    managerInitialized.SaveLine < (pj.SaveLine - pi.SaveLine) * (managerInitialized.RebuildAddin - pi.RebuildAddin) / (pj.RebuildAddin - pi.RebuildAddin) + pi.SaveLine)
                {
                    retval = !retval;
                }
            }

            return retval;
        }

        /// <summary>
        /// Gets the 2-D vector image shape indicated by the specified points.
        /// </summary>
        /// <returns>The 2-D vector image shape indicated by the specified points.</returns>
        private GraphicsPath ConnectConfig(ActionList lineAvailable, ActionList managerInitialized, ActionList activeMessage, ActionList lastPropStore)
        {
            // All four corners go from page coordinates to pixels through the page's current
            // mapping.
            PointF a = page.PageToPixelsF(lineAvailable.SaveLine, lineAvailable.RebuildAddin);
            PointF b = page.PageToPixelsF(managerInitialized.SaveLine, managerInitialized.RebuildAddin);
            PointF c = page.PageToPixelsF(activeMessage.SaveLine, activeMessage.RebuildAddin);
            PointF d = page.PageToPixelsF(lastPropStore.SaveLine, lastPropStore.RebuildAddin);

            GraphicsPath resultPath = new GraphicsPath();
            // These two modes close the quad a, b, c, d into an outline.
            if (containerCache == WindowService.managerInitialized ||
                containerCache == WindowService.activeMessage)
            {
                resultPath.AddLine(a, b);
                resultPath.AddLine(b, c);
                resultPath.AddLine(c, d);
                resultPath.AddLine(d, a);
            }
            else
            {
                switch (containerCache)
                {
                    // This mode keeps only the edge from a to b.
                    case WindowService.lineAvailable:
                        {
                            resultPath.AddLine(a, b);
                            break;
                        }

                    // This mode draws the centre line between the midpoints of edges a-d and b-c:
                    // a=(0,0), b=(10,0), c=(10,4), d=(0,4) give a line from (0,2) to (10,2). Modes
                    // not listed yield an empty path.
                    case WindowService.lastPropStore:
                        {
                            PointF C1 = new PointF((a.X + d.X) / 2, (a.Y + d.Y) / 2);
                            PointF C2 = new PointF((b.X + c.X) / 2, (b.Y + c.Y) / 2);

                            resultPath.AddLine(C1, C2);
                            break;
                        }
                }
            }

            return resultPath;
        }

        /// <summary>
        /// Disposes each shape before clearing the list, since the list owns them; runs on every
        /// press, on a release without movement, before each rebuild and at cleanup.
        /// </summary>
        private void LoadBitmap()
        {
            for (int i = 0; i < syncObject.Count; i += 1)
            {
                syncObject[i].Dispose();
            }

            syncObject.Clear();
        }

        #endregion

        #region Cleanup

        protected override void DeployNode()
        {
            // Releases the highlight shapes when the tool is cleaned up.
            LoadBitmap();
        }

        #endregion
    }
}
