/*
 * Draws one page of a document view as a white WPF canvas with a black border. The canvas holds
 * cached tile images, layer canvases, a bookmark layer and a search-highlight shape, and in design
 * mode the page can be dragged onto another site. AssemblyAttribute keeps a cache of tiles keyed
 * by tile id and adds, rescales, prunes or clears the BitmapDictionary children of a given canvas.
 * AddinInfo points those helpers at its inner canvas and repeats each pass over its FunctionEditor
 * layers, which are kept after the leading run of tiles so the tiles render beneath them.
 * DriveManager turns text search results into closed quads by mapping page coordinates through
 * AddinInfo.FindCondition, while dragging runs as a small state machine across mouse-down,
 * mouse-move, mouse-up and Escape that shares the m_Valid* flags.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Linq;
using MivaFen.Annotations;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.View.Content;
using System.Windows.Documents;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Represents the visual of a single page.
    /// </summary>
    internal class AddinInfo : AssemblyAttribute
    {
        /// <summary>
        /// Wraps m_CanvasMain; FormatStub makes it two pixels larger than the inner canvas, so a
        /// one-pixel frame surrounds the page content.
        /// </summary>
        private Border m_Border;
        private AssemblyOptions m_CanvasMain;
        private DeploymentSet m_BookmarkLayout;
        private DriveManager m_Shape;
        private StoreService m_DragAdorner;
        private EditorSite m_Site;
        /// <summary>
        /// Fixed at construction; when false, mouse-down records nothing and no drag can ever
        /// begin.
        /// </summary>
        private bool m_DragEnabled;
        /// <summary>
        /// Becomes true only once the pointer has moved past the system drag threshold; it decides
        /// between waiting for the threshold and updating an active drag.
        /// </summary>
        private bool m_ValidDragged;
        /// <summary>
        /// True while the left button is held on a drag-enabled page; it gates both the threshold
        /// test and drag completion, and mouse-up and ShowPath reset it.
        /// </summary>
        private bool m_ValidDragCompleted;
        /// <summary>
        /// Pointer position relative to this control at mouse-down; both the threshold test and the
        /// adorner offset are measured from it.
        /// </summary>
        private Point m_DragStartPoint;
        private double m_DragStartLeft;
        private double m_DragStartTop;

        /// <summary>
        /// Area name returned by the parent's hit test during the drag; a drop is forwarded only
        /// when it is non-empty.
        /// </summary>
        private string m_AreaName;

        /// <summary>
        /// Initializes new instance of <see cref="AddinInfo"/> class.
        /// </summary>
        internal AddinInfo(EditorSite site, bool dragEnabled)
            : base(site)
        {
            // The border is added first, so the bookmark layer and highlight shape added later
            // render above it.
            m_Border = new Border();
            this.Children.Add(m_Border);

            m_CanvasMain = new AssemblyOptions(site);
            m_Border.Child = m_CanvasMain;

            m_DragEnabled = dragEnabled;

            // Each entry in site.ProcessMemory supplies one layer canvas, appended in list order,
            // so later entries draw on top of earlier ones.
            int layerIndex = 0;
            while (layerIndex < site.ProcessMemory.Count)
            {
                FunctionEditor layerCanvas = site.ProcessMemory[layerIndex].AttachTextFile();
                m_CanvasMain.Children.Add(layerCanvas);
                layerIndex++;
            }

            m_BookmarkLayout = new DeploymentSet(this);
            this.Children.Add(m_BookmarkLayout);

            m_Shape = new DriveManager(this);
            this.Children.Add(m_Shape);
        }

        /// <summary>
        /// The inner canvas that holds tiles and layers; DriveManager measures mouse positions
        /// against it.
        /// </summary>
        internal AssemblyOptions FreePlugin
        {
            get { return m_CanvasMain; }
        }

        /// <summary>
        /// Counts the leading run of BitmapDictionary children, stopping at the first child of
        /// another type. For the children tile, tile, layer, tile it returns 2. DeployControl uses
        /// the count as the insertion point for layers.
        /// </summary>
        internal int EnableCondition
        {
            get
            {
                int count = 0;

                count = 0;
                while (count < m_CanvasMain.Children.Count)
                {
                    if (!(m_CanvasMain.Children[count] is BitmapDictionary))
                    {
                        break;
                    }
                    count++;
                }

                return count;
            }
        }

        /// <summary>
        /// Sizes the inner canvas from the site's DPI-adjusted dimensions. It places this control
        /// at the DPI-adjusted position minus one pixel, so the one-pixel border lies outside the
        /// page area and the inner canvas at (1,1) lines up with it. For an adjusted width of 300,
        /// the control and its border become 302 wide. Each layer is then formatted and the current
        /// search results are redrawn at the new size.
        /// </summary>
        internal override void FormatStub()
        {
            EditorSite site = this.firstUrl as EditorSite;
            DockingPaneHelper siteControl = site.DisposeXmlFile;

            m_CanvasMain.Width = (double)(siteControl.AdjustSizeWithScreenDpi(site.EditTeltanex));
            m_CanvasMain.Height = (double)(siteControl.AdjustSizeWithScreenDpi(site.UncheckBuilder));

            Canvas.SetLeft(this, (double)siteControl.AdjustSizeWithScreenDpi(site.DetachWindow) - 1);
            Canvas.SetTop(this, (double)siteControl.AdjustSizeWithScreenDpi(site.SearchAction) - 1);
            this.Width = 2 + m_CanvasMain.Width;
            this.Height = 2 + m_CanvasMain.Height;

            this.Background = Brushes.White;
            m_Border.Width = this.Width;
            m_Border.Height = this.Height;
            m_Border.BorderBrush = Brushes.Black;
            m_Border.BorderThickness = new Thickness(1);

            Canvas.SetLeft(m_CanvasMain, 1);
            Canvas.SetTop(m_CanvasMain, 1);

            int count = 0;
            while (count < m_CanvasMain.Children.Count)
            {
                FunctionEditor layerControl = m_CanvasMain.Children[count] as FunctionEditor;
                if (layerControl != null)
                {
                    layerControl.FormatStub();
                }
                count++;
            }

            ReduceReference(((EditorSite)firstUrl).CloneBuilder);
        }

        /// <summary>
        /// Resizes the same way as FormatStub but leaves position, background and border style
        /// untouched, and calls IncreaseDatabase(true) on each layer instead of FormatStub.
        /// Highlights are rebuilt because FindCondition scales them by this.Width and this.Height.
        /// </summary>
        internal void GenerateSymbol()
        {
            EditorSite site = this.firstUrl as EditorSite;

            m_CanvasMain.Width = (double)((site.DisposeXmlFile).AdjustSizeWithScreenDpi(site.EditTeltanex));
            m_CanvasMain.Height = (double)((site.DisposeXmlFile).AdjustSizeWithScreenDpi(site.UncheckBuilder));

            this.Width = 2 + m_CanvasMain.Width;
            this.Height = 2 + m_CanvasMain.Height;

            m_Border.Width = this.Width;
            m_Border.Height = this.Height;

            int count = 0;
            while (count < m_CanvasMain.Children.Count)
            {
                FunctionEditor layerControl = m_CanvasMain.Children[count] as FunctionEditor;
                if (layerControl != null)
                {
                    layerControl.IncreaseDatabase(true);
                }
                count++;
            }

            ReduceReference(((EditorSite)firstUrl).CloneBuilder);
        }

        /// <summary>
        /// Maps a point from control coordinates to page coordinates by its share of the control's
        /// width and height. With a Width of 202 and a page width of 606, x = 101 gives 303. Width
        /// includes the two border pixels.
        /// </summary>
        internal override Point IncreasePlugin(double x, double y)
        {
            x = x / this.Width * ((EditorSite)firstUrl).RegisterOptions.Page.Width;
            y = y / this.Height * ((EditorSite)firstUrl).RegisterOptions.Page.Height;

            return new Point(x, y);
        }

        /// <summary>
        /// Inverse of IncreasePlugin, from page coordinates to control coordinates; with the same
        /// sizes, page x 303 gives 101. DriveManager calls it for every highlight corner.
        /// </summary>
        internal Point FindCondition(double x, double y)
        {

            x = x / ((EditorSite)firstUrl).RegisterOptions.Page.Width * this.Width;
            y = y / ((EditorSite)firstUrl).RegisterOptions.Page.Height * this.Height;

            return new Point(x, y);
        }

        /// <summary>
        /// Rebuilds the layers by removing every FunctionEditor child and then inserting a fresh
        /// layer for each site.ProcessMemory entry right after the leading tiles. This keeps the
        /// tiles underneath and the layers in list order. SortDevice calls it whenever a new site
        /// is assigned.
        /// </summary>
        internal override void DeployControl()
        {
            EditorSite site = this.firstUrl as EditorSite;
            RebuildLine();
            int layersCount = EnableCondition;

            int count = 0;
            while (count < site.ProcessMemory.Count)
            {
                FunctionEditor layerControl = site.ProcessMemory[count].AttachTextFile();
                m_CanvasMain.Children.Insert(layersCount, layerControl);
                layersCount++;
                count++;
            }
        }

        internal void ReplaceBookmark(PdfTextMarkupAnnotationType type, PdfTextFragmentCollection fragments, int startFragmentIndex, int startGlyphIndex, int endFragmentIndex, int endGlyphIndex)
        {
            // Fragment and glyph indexes are passed through unchanged; the bookmark layer
            // interprets them.
            m_BookmarkLayout.SortBookmark(type, fragments, startFragmentIndex, startGlyphIndex, endFragmentIndex, endGlyphIndex);
        }

        internal void CloseDirectory()
        {
            m_BookmarkLayout.ListBitmap();
        }

        internal void ReduceReference(List<PdfVisualTextSearchResult> results)
        {
            // Replaces every highlight quad with those built from results; InvalidateVisual then
            // makes WPF re-render the shape with the new geometry.
            m_Shape.NavigateForm(results);
            m_Shape.InvalidateVisual();
        }

        internal void SelectPane()
        {
            // Empties the highlight geometry.
            m_Shape.ConnectOptions();
        }

        internal void DeployDomain(int firstValue, int secondValue, int thirdValue)
        {
            // Forwards to the site with zero as the first argument and the three values in the
            // same order.
            firstUrl.SaveLine(0, firstValue, secondValue, thirdValue);
        }

        internal override void CloneDisk(IEnumerable<DockingPaneSettings> childrenInfo)
        {
            // Starting index 0 places new tiles ahead of the layer canvases, so the tiles render
            // beneath them.
            CloneDisk(m_CanvasMain, childrenInfo, 0);
        }

        internal override void RemoveActivity(Dictionary<long, DockingPaneSettings> storesInfo)
        {
            RemoveActivity(m_CanvasMain, storesInfo);
        }

        internal override void SaveLine()
        {
            // Rescales tiles rendered at a different resolution first, then lets every layer do
            // the same for its own content.
            SaveLine(m_CanvasMain);

            for (int count = 0; count < m_CanvasMain.Children.Count; count++)
            {
                FunctionEditor layerControl = m_CanvasMain.Children[count] as FunctionEditor;
                if (layerControl != null)
                {
                    layerControl.SaveLine();
                }
            }
        }

        internal override void EnableFunction()
        {
            EnableFunction(m_CanvasMain);
        }

        internal override void ViewBookmark()
        {
            // Hands the tiles of the inner canvas to the tile manager, then lets each layer do the
            // same.
            ViewBookmark(m_CanvasMain);

            int count = 0;
            while (count < m_CanvasMain.Children.Count)
            {
                FunctionEditor layerControl = m_CanvasMain.Children[count] as FunctionEditor;
                if (layerControl != null)
                {
                    layerControl.ViewBookmark();
                }
                count++;
            }
        }

        internal override void ChangeBuilder(Dictionary<long, DockingPaneSettings> storesInfo)
        {
            ChangeBuilder(m_CanvasMain, storesInfo);
        }

        internal override void ShowMenu()
        {
            ShowMenu(m_CanvasMain);

            int count = 0;
            while (count < m_CanvasMain.Children.Count)
            {
                FunctionEditor layerControl = m_CanvasMain.Children[count] as FunctionEditor;
                if (layerControl != null)
                {
                    layerControl.ShowMenu();
                }
                count++;
            }
        }

        internal override void AttachActivator()
        {
            // Drops every tile and clears the cache, then does the same in each layer.
            AttachActivator(m_CanvasMain);

            int count = 0;
            while (count < m_CanvasMain.Children.Count)
            {
                FunctionEditor layerControl = m_CanvasMain.Children[count] as FunctionEditor;
                if (layerControl != null)
                {
                    layerControl.AttachActivator();
                }
                count++;
            }
        }

        internal override void UncheckTextFile()
        {
            // Each layer cleans up before the inner canvas is emptied. The border, bookmark layer
            // and highlight shape are children of this control, not of the inner canvas, so they
            // remain.
            int count = 0;
            while (count < m_CanvasMain.Children.Count)
            {
                FunctionEditor layerControl = m_CanvasMain.Children[count] as FunctionEditor;
                if (layerControl != null)
                {
                    layerControl.UncheckTextFile();
                }
                count++;
            }

            m_CanvasMain.Children.Clear();
            valuesCache.Clear();
        }

        internal void RebuildLine()
        {
            // Walks backwards so RemoveAt does not shift indexes still to be visited; only
            // FunctionEditor children are removed, and tiles stay.
            for (int count = FreePlugin.Children.Count - 1; count >= 0; count--)
            {
                FunctionEditor item = FreePlugin.Children[count] as FunctionEditor;
                if (item != null)
                {
                    FreePlugin.Children.RemoveAt(count);
                }
            }
        }

        /// <summary>
        /// Arms a possible drag in the preview phase, so the press is seen before child elements
        /// handle it.
        /// </summary>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            if (m_DragEnabled)
            {
                m_ValidDragCompleted = true;
                m_DragStartPoint = e.GetPosition(this);
            }
        }

        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);

            // Dragging continues only when the parent is a StreamTree whose ConnectOptions is
            // true; with any other parent, moves are ignored.
            bool designMode = false;
            StreamTree parent = this.Parent as StreamTree;
            if (parent != null)
            {
                designMode = parent.ConnectOptions;
            }

            if (m_ValidDragCompleted && m_DragEnabled && designMode)
            {
                if (!m_ValidDragged)
                {
                    // The drag starts once either axis moves past the system minimum drag
                    // distance. Capturing the mouse keeps move and up events arriving after the
                    // pointer leaves the page.
                    if (Math.Abs(e.GetPosition(this).X - m_DragStartPoint.X) > SystemParameters.MinimumHorizontalDragDistance ||
                        Math.Abs(e.GetPosition(this).Y - m_DragStartPoint.Y) > SystemParameters.MinimumVerticalDragDistance)
                    {
                        OpenXmlFile();
                        bool mouseCaptured = this.CaptureMouse();
                        e.Handled = true;
                    }
                }

                // Checked again after the threshold block, so the move that starts the drag also
                // positions the indicator.
                if (m_ValidDragged)
                {
                    ResolveDomain();
                }
            }
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);

            // Only a real drag completes and consumes the release; a plain click just resets the
            // flags below.
            if (m_ValidDragCompleted)
            {
                if (m_ValidDragged)
                {
                    ShowPath();
                    e.Handled = true;
                }
            }

            m_ValidDragCompleted = false;
            m_ValidDragged = false;
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);

            // Escape cancels only an active drag, removing the indicator without asking the parent
            // to move anything.
            if (e.Key == Key.Escape)
            {
                if (m_ValidDragged)
                {
                    ShowPath(true);
                }
            }
        }

        /// <summary>
        /// Starts the drag by recording the start position and creating the drag adorner. The
        /// adorner is passed whether SelectionManager.SortBookmark exceeds one, and it is added to
        /// this control's adorner layer.
        /// </summary>
        private void OpenXmlFile()
        {
            m_ValidDragged = true;
            m_DragStartLeft = Canvas.GetLeft(this);
            m_DragStartTop = Canvas.GetTop(this);

            PdfThumbnailsView designer = (PdfThumbnailsView)firstUrl.DisposeXmlFile;

            m_DragAdorner = new StoreService(this, designer.SelectionManager.SortBookmark > 1);

            AdornerLayer.GetAdornerLayer(this).Add(m_DragAdorner);
        }

        /// <summary>
        /// On each move, hit-tests the parent at the pointer position to find a target site and
        /// area name. A target equal to this page's site, or one for which
        /// SelectionManager.QuoteMethod returns true, is discarded. The adorner is offset by the
        /// pointer's travel from the start: start (10,10) and pointer (40,25) give (30,15). The
        /// parent then shows or clears its drop indication.
        /// </summary>
        private void ResolveDomain()
        {
            // A drag is in progress; show the indicator and look for drag targets
            Point currentPosition = System.Windows.Input.Mouse.GetPosition(this);

            StreamTree parent = this.Parent as StreamTree;
            if (parent != null)
            {
                PdfThumbnailsView designer = (PdfThumbnailsView)firstUrl.DisposeXmlFile;

                Point position = System.Windows.Input.Mouse.GetPosition(parent);
                m_Site = parent.DisconnectPage(position.X, position.Y, out m_AreaName);
                if (m_Site == firstUrl || designer.SelectionManager.QuoteMethod(m_Site)) m_Site = null;    // refuse move to self

                m_DragAdorner.SearchAspect(currentPosition.X - m_DragStartPoint.X, currentPosition.Y - m_DragStartPoint.Y, m_Site, m_AreaName);

                if (m_Site != null)
                {
                    parent.AllocateStub(this.m_Site, m_AreaName);
                }
                else
                {
                    parent.UncheckPlugin();
                }
            }
        }

        /// <summary>
        /// Ends a drag, whether dropped or canceled, by releasing capture, removing the adorner
        /// from the layer of the element it adorns and clearing the parent's drop indication. The
        /// parent is asked to move the page only when the drag was not canceled, a target exists
        /// and the area name is non-empty. The flags are reset in every case, so calling this
        /// without an active drag only releases capture.
        /// </summary>
        private void ShowPath(bool canceled = false)
        {
            Mouse.Capture(null);

            if (m_ValidDragged)
            {
                AdornerLayer.GetAdornerLayer(m_DragAdorner.AdornedElement).Remove(m_DragAdorner);
                m_DragAdorner = null;

                StreamTree parent = this.Parent as StreamTree;
                if (parent != null)
                {
                    parent.UncheckPlugin();

                    if (m_Site != null && !canceled)
                    {
                        if (!string.IsNullOrEmpty(this.m_AreaName))
                        {
                            parent.QuoteMethod(firstUrl as EditorSite, m_Site, this.m_AreaName);
                        }
                    }
                }
            }

            m_ValidDragged = false;
            m_ValidDragCompleted = false;
        }
    }

    /// <summary>
    /// Represents a base <see cref="Canvas"/> class that holds the tile images of a page.
    /// </summary>
    internal class AssemblyAttribute : Canvas
    {
        /// <summary>
        /// Tiles currently on the canvas, keyed by tile id; every method here that adds or removes
        /// a tile child updates it to match.
        /// </summary>
        protected Dictionary<long, BitmapDictionary> valuesCache;
        /// <summary>
        /// ExtractPlugin creates the array, and FreeAssistant chooses which entry ResolveLine
        /// reads; both are virtual.
        /// </summary>
        protected Dictionary<long, DockingPaneSettings>[] propStoreCache;
        /// <summary>
        /// The site this control renders; the constructor and SortDevice register the control as
        /// the site's GenerateQueue.
        /// </summary>
        protected PartitionType firstUrl;
        /// <summary>
        /// Initializes new instance of <see cref="AssemblyAttribute"/> class.
        /// </summary>
        internal AssemblyAttribute(PartitionType site)
        {
            // The control registers with the site before the cache exists. ExtractPlugin is
            // virtual and runs from this constructor, so an override executes before the subclass
            // constructor body.
            this.firstUrl = site;
            if (site != null)
            {
                site.GenerateQueue = this;
            }

            valuesCache = new Dictionary<long, BitmapDictionary>();

            ExtractPlugin();
        }

        /// <summary>
        /// Assigning the current site does nothing. A new non-null site is registered and
        /// DeployControl rebuilds content for it. Assigning null only detaches, without rebuilding.
        /// </summary>
        internal PartitionType SortDevice
        {
            get
            {
                return firstUrl;
            }
            set
            {
                if (firstUrl != value)
                {
                    firstUrl = value;
                    if (firstUrl != null)
                    {
                        firstUrl.GenerateQueue = this;
                        DeployControl();
                    }
                }
            }
        }

        /// <summary>
        /// True when no store in the selected dictionary has SortXmlFile set, and also true for an
        /// empty dictionary. Once one is set, the &amp;&amp; skips reading further values.
        /// </summary>
        internal bool ResolveLine
        {
            get
            {
                bool result = true;

                int index = FreeAssistant();

                foreach (var kvp in this.propStoreCache[index])
                {
                    result = result && !kvp.Value.SortXmlFile;
                }

                return result;
            }
        }

        internal virtual void FormatStub()
        {
        }

        protected virtual void ExtractPlugin()
        {
            this.propStoreCache = new Dictionary<long, DockingPaneSettings>[1] { new Dictionary<long, DockingPaneSettings>() };
        }

        internal virtual int FreeAssistant()
        {
            return 0;
        }

        internal virtual void DeployControl()
        {

        }

        internal virtual void CloneDisk(IEnumerable<DockingPaneSettings> childrenInfo)
        {
            CloneDisk(this, childrenInfo, 0);
        }

        internal void CloneDisk(Canvas sheet, IEnumerable<DockingPaneSettings> childrenInfo, int index)
        {
            // The grid cell is the DPI-adjusted 512. With a cell of s, a tile with ShowMenu 2 and
            // ChangeBuilder 1 is placed at (2s, s).
            int size = firstUrl.DisposeXmlFile.AdjustSizeWithScreenDpi(512);

            foreach (var kvp in childrenInfo)
            {
                // A cached id only gets its image replaced; position and size stay as first set. A
                // duplicate id later in the same call therefore updates the tile created earlier.
                if (valuesCache.ContainsKey(kvp.CloneDisk))
                {
                    valuesCache[kvp.CloneDisk].Source = kvp.ReplaceDirectory;
                }
                else
                {
                    BitmapDictionary item = new BitmapDictionary(kvp);

                    item.SnapsToDevicePixels = true;
                    item.Source = kvp.ReplaceDirectory;
                    item.Width = kvp.ReplaceDirectory.Width;
                    item.Height = kvp.ReplaceDirectory.Height;
                    Canvas.SetLeft(item, kvp.ShowMenu * size);
                    Canvas.SetTop(item, kvp.ChangeBuilder * size);
                    // New tiles go in at increasing positions from index, so they keep their input
                    // order and sit before, and render beneath, the children already at or after
                    // index.
                    sheet.Children.Insert(index, item);
                    index++;

                    valuesCache[kvp.CloneDisk] = item;
                }
            }
        }

        internal virtual void RemoveActivity(Dictionary<long, DockingPaneSettings> storesInfo)
        {
            RemoveActivity(this, storesInfo);
        }

        /// <summary>
        /// Uses the ViewBookmark of the first entry as the resolution to prune, or 0 when
        /// storesInfo is empty. It removes cached tiles whose ids are absent from storesInfo and
        /// whose resolution matches, leaving tiles of other resolutions to EnableFunction.
        /// </summary>
        internal void RemoveActivity(Canvas canvas, Dictionary<long, DockingPaneSettings> storesInfo)
        {
            int id = 0;
            foreach (var ks in storesInfo.Values)
            {
                id = ks.ViewBookmark;
                break;
            }

            // Iterates a copy because removing from a Dictionary while enumerating it throws.
            Dictionary<long, BitmapDictionary> stores = new Dictionary<long, BitmapDictionary>(valuesCache);

            foreach (var kvp in stores)
            {
                if (!storesInfo.ContainsKey(kvp.Key))
                {
                    if (kvp.Value.TestPartition.ViewBookmark == id)
                    {
                        canvas.Children.Remove(kvp.Value);
                        valuesCache.Remove(kvp.Key);
                    }
                }
            }
        }

        internal virtual void ChangeBuilder(Dictionary<long, DockingPaneSettings> storesInfo)
        {
            ChangeBuilder(this, storesInfo);
        }

        /// <summary>
        /// Removes every already-cached id from the caller's storesInfo, so what remains are the
        /// tiles that still need creating.
        /// </summary>
        internal void ChangeBuilder(Canvas sheet, Dictionary<long, DockingPaneSettings> storesInfo)
        {
            foreach (var kvp in valuesCache)
            {
                if (storesInfo.ContainsKey(kvp.Key))
                {
                    storesInfo.Remove(kvp.Key);
                }
            }
        }

        internal virtual void AttachActivator()
        {
            AttachActivator(this);
        }

        internal void AttachActivator(Canvas canvas)
        {
            // Backwards removal keeps the remaining indexes valid; clearing the cache afterwards
            // makes CloneDisk create every tile anew.
            for (int count = canvas.Children.Count - 1; count >= 0; count--)
            {
                BitmapDictionary item = canvas.Children[count] as BitmapDictionary;
                if (item != null)
                {
                    canvas.Children.RemoveAt(count);
                }
            }

            valuesCache.Clear();

            ViewBookmark(canvas);
        }

        internal virtual void ShowMenu()
        {
            ShowMenu(this);
        }

        internal void ShowMenu(Canvas canvas)
        {
        }

        internal virtual void SaveLine()
        {
            SaveLine(this);
        }

        /// <summary>
        /// Tiles rendered at a resolution other than the site's PrintOptions are scaled by the
        /// ratio and repositioned from their stored origin plus one pixel. With a ratio of 150/100
        /// = 1.5 and an AttachActivator of 200, left becomes 301, and the int cast truncates
        /// fractions. Tiles already at PrintOptions are left untouched, and the cache is not
        /// changed.
        /// </summary>
        internal void SaveLine(Canvas canvas)
        {
            for (int count = 0; count < canvas.Children.Count; count++)
            {
                BitmapDictionary item = canvas.Children[count] as BitmapDictionary;
                if (item != null)
                {
                    if (item.TestPartition.ViewBookmark != firstUrl.PrintOptions)
                    {
                        double ratio = (double)firstUrl.PrintOptions / item.TestPartition.ViewBookmark;
                        Canvas.SetLeft(item, (int)(item.TestPartition.AttachActivator * ratio) + 1);
                        Canvas.SetTop(item, (int)(item.TestPartition.NavigateDomain * ratio) + 1);
                        //calculate the scale from component's original bounds to new bounds
                        item.RenderTransform = new ScaleTransform(ratio, ratio);
                    }
                }
            }
        }

        internal virtual void EnableFunction()
        {
            EnableFunction(this);
        }

        /// <summary>
        /// Removes tiles whose resolution differs from PrintOptions from both the cache and the
        /// canvas, passing each one's info to the tile manager's SearchAspect.DisconnectPage. It
        /// walks backwards so RemoveAt skips nothing.
        /// </summary>
        internal void EnableFunction(Canvas canvas)
        {
            for (int count = canvas.Children.Count - 1; count >= 0; count--)
            {
                BitmapDictionary item = canvas.Children[count] as BitmapDictionary;
                if (item != null)
                {
                    if (item.TestPartition.ViewBookmark != firstUrl.PrintOptions)
                    {
                        bool result = valuesCache.Remove(item.TestPartition.CloneDisk);
                        ((OptionsLayout)firstUrl.DisposeXmlFile.TileManager).SearchAspect.DisconnectPage(item.TestPartition);
                        canvas.Children.RemoveAt(count);
                    }
                }
            }
        }

        internal virtual void ViewBookmark()
        {
            ViewBookmark(this);
        }

        /// <summary>
        /// Passes every tile's info to DisconnectPage, but leaves the tiles and the cache in place.
        /// </summary>
        internal void ViewBookmark(Canvas canvas)
        {
            int count = 0;
            while (count < canvas.Children.Count)
            {
                BitmapDictionary item = canvas.Children[count] as BitmapDictionary;
                if (item != null)
                {
                    ((OptionsLayout)firstUrl.DisposeXmlFile.TileManager).SearchAspect.DisconnectPage(item.TestPartition);
                }
                count++;
            }
        }

        internal virtual void UncheckTextFile()
        {
            // Removes all children, not only tiles.
            this.Children.Clear();
            valuesCache.Clear();
        }

        internal virtual Point IncreasePlugin(double x, double y)
        {
            // The base class maps every point to the origin; AddinInfo overrides this with a real
            // mapping.
            return new Point(0, 0);
        }
    }

    internal class DriveManager : System.Windows.Shapes.Shape
    {
        private AddinInfo addinInfo;
        /// <summary>
        /// Holds one closed figure per search result and persists between calls until
        /// ConnectOptions clears it.
        /// </summary>
        private PathGeometry m_PathGeometry;

        internal DriveManager(AddinInfo addinInfo)
        {
            this.addinInfo = addinInfo;
            this.m_PathGeometry = new PathGeometry();
            this.m_PathGeometry.FillRule = FillRule.Nonzero;
        }

        protected override Geometry DefiningGeometry
        {
            get { return this.m_PathGeometry; }
        }

        /// <summary>
        /// Forwards a right-button release only when the view is a PdfDocumentView whose active
        /// handler is a DomainScope. It passes positions relative to PagesView and to the inner
        /// canvas of the page registered on the handler's GenerateSolution site.
        /// </summary>
        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);

            PdfDocumentView docView = addinInfo.SortDevice.DisposeXmlFile as PdfDocumentView;
            if (docView != null)
            {
                DomainScope interactionHandler = docView.ActiveInteractionHandler as DomainScope;
                if (interactionHandler != null)
                    interactionHandler.OpenVector(e.GetPosition(docView.PagesView), e.GetPosition((interactionHandler.GenerateSolution.GenerateQueue as AddinInfo).FreePlugin));
            }
        }

        /// <summary>
        /// Applies the appearance fill, and an outline only when the appearance has one. It then
        /// clears the old figures and adds one quad per result. When the view is not a
        /// PdfDocumentView, nothing changes, including the existing figures.
        /// </summary>
        internal void NavigateForm(List<PdfVisualTextSearchResult> results)
        {
            bool drawStroke = false;
            PdfDocumentView docView = this.addinInfo.SortDevice.DisposeXmlFile as PdfDocumentView;
            if (docView != null)
            {
                PathVisualAppearance appearance = docView.TextSearchResultAppearance;
                if (appearance != null)
                {
                    this.Fill = appearance.Fill;
                    if (appearance.Outline != null)
                    {
                        this.Stroke = appearance.Outline.Brush;
                        this.StrokeThickness = appearance.Outline.Thickness;
                        this.StrokeDashArray = appearance.Outline.DashStyle.Dashes;
                        drawStroke = true;
                    }
                }

                ConnectOptions();

                // Each result must contain at least one fragment with a glyph in its first and
                // last fragments, or the indexing below throws.
                for (int index = 0; index < results.Count; index++)
                {
                    int lastFragmentIndex = results[index].TextFragments.Count - 1;
                    int lastGlyphIndex = results[index].TextFragments[lastFragmentIndex].Glyphs.Count - 1;

                    // Corners 0 and 3 come from the first glyph of the first fragment, and corners
                    // 1 and 2 from the last glyph of the last fragment, so a result spanning
                    // fragments gets one bounding quad.
                    PathFigure pathFigure = SortBookmark(results[index].TextFragments[0].Glyphs[0].TypographicGlyphCorners[0],
                                               results[index].TextFragments[lastFragmentIndex].Glyphs[lastGlyphIndex].TypographicGlyphCorners[1],
                                               results[index].TextFragments[lastFragmentIndex].Glyphs[lastGlyphIndex].TypographicGlyphCorners[2],
                                               results[index].TextFragments[0].Glyphs[0].TypographicGlyphCorners[3],
                                               drawStroke);

                    this.m_PathGeometry.Figures.Add(pathFigure);
                }
            }
        }

        internal void ConnectOptions()
        {
            m_PathGeometry.Clear();
        }

        /// <summary>
        /// Returns path figure.
        /// </summary>
        private PathFigure SortBookmark(PdfPoint topLeft, PdfPoint topRight, PdfPoint bottomRight, PdfPoint bottomLeft, bool stroke)
        {
            // Converts all four corners from page to control coordinates. With stroke false the
            // segments are filled but not outlined, and IsClosed draws the closing edge from d
            // back to a.
            Point a = this.addinInfo.FindCondition(topLeft.X, topLeft.Y);
            Point b = this.addinInfo.FindCondition(topRight.X, topRight.Y);
            Point c = this.addinInfo.FindCondition(bottomRight.X, bottomRight.Y);
            Point d = this.addinInfo.FindCondition(bottomLeft.X, bottomLeft.Y);

            PathFigure pathFigure = new PathFigure()
            {

                StartPoint = a,
                IsClosed = true,
                Segments =
                {
                    new LineSegment(b, stroke),
                    new LineSegment(c, stroke),
                    new LineSegment(d, stroke)
                }
            };

            return pathFigure;
        }
    }
}
