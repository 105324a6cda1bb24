namespace MivaFen.Inspector
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// The page view of a visual document (<see cref="DiskType"/>, whose <see cref="BuilderInfo"/> lists its views),
    /// written from its callers: the view settings the Inspector's form sets and its editing tools read (document,
    /// page index, zoom in percent, the appearances the tools draw with, colours), the events the form handles, the
    /// document's notices (load, clear, change), and what the pages, the tile renderer and the tools ask of it.
    /// The pages (<see cref="ViewerPage"/>) are sized from the zoom, placed by the page layout
    /// (<see cref="IncreaseCommand"/>), draw themselves, and get their tiles from the tile renderer
    /// (<see cref="Inspector.TileManager"/>); the mouse goes to the tool of the interaction mode (<see cref="FindServer"/>).
    /// </summary>
    public class DiskScope : System.Windows.Forms.Control
    {
        private DiskType document;
        private int pageNumber;
        private int zoom = 100;
        private ActionScope interactionMode;
        private PointerTool activeTool;
        private List<ViewerPage> pages = new List<ViewerPage>();
        private HashSet<ViewerPage> visiblePages = new HashSet<ViewerPage>();
        private TileManager tileManager;
        private SynchronizationContext syncContext;
        private LogEntryQueue logger = new LogEntryQueue();
        private int documentId;
        private Point documentOrigin;
        private Size documentSize;

        public DiskScope()
        {
            // The control's constructor has put the Windows Forms context on this (the UI) thread; the tile
            // renderer posts its results back through it.
            this.syncContext = SynchronizationContext.Current;
            this.tileManager = new TileManager(this);
            this.activeTool = new PointerTool(this);
        }

        /// <summary>
        /// The document shown. Null drops the shown pages and resets the page number; another document is joined
        /// by entering this view in its view list, which brings the document's load and change notices here.
        /// </summary>
        public DiskType EnableProject
        {
            get { return this.document; }
            set
            {
                if (value == null)
                {
                    this.OnDocumentClosing(true);
                    this.document = null;
                }
                else if (this.document != value)
                {
                    this.document = value;
                    this.document.ReduceDialog.Add(this);
                }
            }
        }

        /// <summary>
        /// The current page (0-based); the layout shows the pages around it.
        /// </summary>
        public int CopyMenu
        {
            get { return this.pageNumber; }
            set
            {
                if (this.pageNumber == value)
                {
                    return;
                }
                this.pageNumber = value;
                this.LayoutPages();
                this.Invalidate();
            }
        }

        /// <summary>
        /// The zoom in percent; the pages are sized again from it.
        /// </summary>
        public int CloneMemory
        {
            get { return this.zoom; }
            set
            {
                if (this.zoom == value)
                {
                    return;
                }
                this.zoom = value;
                this.LayoutPages();
                this.Invalidate();
            }
        }

        public int ToggleEditor { get; set; }

        public int PrintView { get; set; }

        public bool SelectAddin { get; set; }

        public bool ChangeMemory { get; set; }

        public bool AttachReference { get; set; }

        public bool EditProcess { get; set; }

        public StubSettings IncreaseCommand { get; set; }

        public Point RemoveSelection { get; set; }

        public Color DisableServer { get; set; }

        /// <summary>
        /// The interaction mode; setting it replaces the tool that gets the mouse.
        /// </summary>
        public ActionScope FindServer
        {
            get { return this.interactionMode; }
            set
            {
                this.interactionMode = value;
                this.activeTool.Dispose();
                this.activeTool = PointerTool.Create(value, this);
            }
        }

        /// <summary>
        /// The renderer factory the tile renderer draws with (null: its own).
        /// </summary>
        public WindowDesigner UpdateWindow
        {
            get { return this.tileManager.EditConfig; }
            set { this.tileManager.EditConfig = value; }
        }

        public AddinList RegisterMenuItem { get; set; }

        public AddinList SaveMenu { get; set; }

        public AddinList ProcessImage { get; set; }

        public AddinList RemoveImage { get; set; }

        public AddinList ViewResource { get; set; }

        public AddinList ViewProject { get; set; }

        public AddinList ReplaceMenu { get; set; }

        public AddinList ChangeNetwork { get; set; }

        public AddinList ResolveDialog { get; set; }

        public AddinList FindProcess { get; set; }

        public AddinList CloseAssistant { get; set; }

        public AddinList HidePath { get; set; }

        public AddinList AllocateBookmark { get; set; }

        public AddinList RegisterMemory { get; set; }

        public AddinList JoinAction { get; set; }

        public AddinList AttachStream { get; set; }

        public AddinList FreeMenu { get; set; }

        public AddinList SelectTreeNode { get; set; }

        public AddinList LoadQueue { get; set; }

        public event EventHandler<DriveConverter> keywordsCollection;

        public event EventHandler<DriveHelper> captionInitialized;

        public event PaintEventHandler propStoreEnabled;

        public event EventHandler managerSet;

        /// <summary>
        /// Raised before a picture a tool made is added to its page; a handler may refuse it.
        /// </summary>
        public event EventHandler<ActionService> PictureAdding;

        /// <summary>
        /// Raised after a picture a tool made has been added to its page.
        /// </summary>
        public event EventHandler<ActionService> PictureAdded;

        /// <summary>
        /// Raised before a structure element a figure tool made is added; a handler may refuse it.
        /// </summary>
        public event EventHandler<SelectionHelper> ElementAdding;

        /// <summary>
        /// Raised after a structure element a figure tool made has been added.
        /// </summary>
        public event EventHandler<SelectionHelper> ElementAdded;

        /// <summary>
        /// Raised when a content selection has been made.
        /// </summary>
        public event EventHandler<TreeNodeFactory> ContentSelected;

        /// <summary>
        /// Raised when the selected content is clicked.
        /// </summary>
        public event EventHandler<TreeNodeFactory> SelectedContentClick;

        /// <summary>
        /// The shown document's number; it changes with every load (0 to 127, then 0 again), and the tiles carry it.
        /// </summary>
        internal int DocumentId
        {
            get { return this.documentId; }
        }

        /// <summary>
        /// The UI thread's context, which the tile renderer posts its results through.
        /// </summary>
        internal SynchronizationContext SyncContext
        {
            get { return this.syncContext; }
        }

        internal TileManager TileManager
        {
            get { return this.tileManager; }
        }

        internal LogEntryQueue Logger
        {
            get { return this.logger; }
        }

        /// <summary>
        /// The screen's resolution in dots per inch.
        /// </summary>
        internal double ScreenDpi
        {
            get
            {
                using (Graphics graphics = this.CreateGraphics())
                {
                    return graphics.DpiX;
                }
            }
        }

        /// <summary>
        /// The resolution that 100% zoom stands for: the screen's.
        /// </summary>
        internal double BaseDpi
        {
            get { return this.ScreenDpi; }
        }

        internal Size ViewSize
        {
            get { return this.ClientSize; }
        }

        internal List<ViewerPage> Pages
        {
            get { return this.pages; }
        }

        internal HashSet<ViewerPage> VisiblePages
        {
            get { return this.visiblePages; }
        }

        /// <summary>
        /// The tool that gets the mouse (see <see cref="FindServer"/>).
        /// </summary>
        internal PointerTool ActiveTool
        {
            get { return this.activeTool; }
        }

        internal bool HasElementAddingHandlers
        {
            get { return this.ElementAdding != null; }
        }

        internal bool HasElementAddedHandlers
        {
            get { return this.ElementAdded != null; }
        }

        /// <summary>
        /// The document has loaded: a page is made for each of its pages and laid out.
        /// </summary>
        internal void OnDocumentLoaded()
        {
            this.OnDocumentClosing(false);
            this.documentId = (this.documentId + 1) % 128;
            foreach (TeltanexEventArgs page in this.document.JoinEmulator)
            {
                this.pages.Add(new ViewerPage(page, this));
            }
            if (this.pageNumber >= this.pages.Count)
            {
                this.pageNumber = 0;
            }
            this.LayoutPages();
            this.Invalidate();
        }

        /// <summary>
        /// The document is closing: the pages are dropped with the renderer's tiles; false keeps the page number for
        /// the next load.
        /// </summary>
        internal void OnDocumentClosing(bool resetPageNumber)
        {
            foreach (ViewerPage page in this.pages)
            {
                page.View = null;
            }
            this.pages.Clear();
            this.visiblePages.Clear();
            this.tileManager.JoinEmulator();
            if (resetPageNumber)
            {
                this.pageNumber = 0;
            }
            this.documentOrigin = Point.Empty;
            this.documentSize = Size.Empty;
            this.Invalidate();
        }

        /// <summary>
        /// The document's pages or pictures changed: the document is shown again from its current pages.
        /// </summary>
        internal void OnDocumentChanged(ResourceStack change)
        {
            this.OnDocumentLoaded();
        }

        /// <summary>
        /// The tile renderer starts a page; this view shows no progress.
        /// </summary>
        internal void OnPageRenderStarting(int pageIndex)
        {
        }

        /// <summary>
        /// The tile renderer has no request left; the tiles have drawn themselves already.
        /// </summary>
        internal void OnRenderQueueEmpty()
        {
        }

        /// <summary>
        /// Maps a point of a page (page units, y down) to the control's client area.
        /// </summary>
        internal Point PageToClient(int pageIndex, ActionList pagePoint)
        {
            ViewerPage page = this.pages[pageIndex];
            Point point = page.PageToPixels(pagePoint.SaveLine, pagePoint.RebuildAddin);
            point.X += page.X;
            point.Y += page.Y;
            return point;
        }

        /// <summary>
        /// The selection handles for the given handle mask, in the view's handle style (the round one).
        /// </summary>
        internal SelectionHandles GetSelectionHandles(int handles)
        {
            return SelectionHandles.Create(DriveToken.lineAvailable, handles, 0);
        }

        /// <summary>
        /// Paints an area of the view (client coordinates) onto the graphics: the background, then each shown page
        /// that meets the area; while a picture is being resized, the page's repaint is told which one.
        /// </summary>
        internal void PaintArea(Graphics graphics, Rectangle area, bool resizing, PageElement resizedPicture)
        {
            using (SolidBrush background = new SolidBrush(this.BackColor))
            {
                graphics.FillRectangle(background, area);
            }
            foreach (ViewerPage page in this.visiblePages)
            {
                if (area.IntersectsWith(new Rectangle(page.X, page.Y, page.Width, page.Height)))
                {
                    page.RepaintArea(graphics, area, resizing, resizedPicture);
                }
            }
        }

        /// <summary>
        /// Scrolls the document by the given distance (the pan tool).
        /// </summary>
        internal void ScrollBy(int dx, int dy)
        {
            if (this.pages.Count == 0)
            {
                return;
            }
            this.MoveDocument(this.documentOrigin.X + dx, this.documentOrigin.Y + dy);
            this.Invalidate();
        }

        internal void RaisePictureAdding(ActionService e)
        {
            this.PictureAdding?.Invoke(this, e);
        }

        internal void RaisePictureAdded(ActionService e)
        {
            this.PictureAdded?.Invoke(this, e);
        }

        internal void RaiseElementAdding(SelectionHelper e)
        {
            this.ElementAdding?.Invoke(this, e);
        }

        internal void RaiseElementAdded(SelectionHelper e)
        {
            this.ElementAdded?.Invoke(this, e);
        }

        internal void RaiseContentSelected(TreeNodeFactory e)
        {
            this.ContentSelected?.Invoke(this, e);
        }

        internal void RaiseSelectedContentClick(TreeNodeFactory e)
        {
            this.SelectedContentClick?.Invoke(this, e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (ViewerPage page in this.visiblePages)
            {
                page.Paint(e.Graphics);
            }
            this.activeTool.Paint(e.Graphics);
            this.propStoreEnabled?.Invoke(this, e);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            this.LayoutPages();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            this.activeTool.OnMouseDown(this.PageAt(e.Location), e.Location, e.Button);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            this.activeTool.OnMouseMove(this.PageAt(e.Location), e.Location, e.Button);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            this.activeTool.OnMouseUp(this.PageAt(e.Location), e.Location, e.Button);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.tileManager != null)
            {
                this.activeTool.Dispose();
                this.tileManager.Dispose();
                this.tileManager = null;
            }
            base.Dispose(disposing);
        }

        private ViewerPage PageAt(Point point)
        {
            foreach (ViewerPage page in this.visiblePages)
            {
                if (page.Contains(point.X, point.Y))
                {
                    return page;
                }
            }
            return null;
        }

        /// <summary>
        /// Sizes every page for the zoom (zoom / 100 * dpi / 72 pixels per unit), lets the page layout place the
        /// pages around the current one, and takes the document's size from the placed pages.
        /// </summary>
        private void LayoutPages()
        {
            if (this.pages.Count == 0 || this.IncreaseCommand == null)
            {
                return;
            }
            double scale = this.zoom / 100.0 * this.BaseDpi / 72.0;
            foreach (ViewerPage page in this.pages)
            {
                page.SetZoom(this.zoom, scale);
            }
            this.IncreaseCommand.ToggleDatabase(this.pages, this.pageNumber, this.ToggleEditor, this.ToggleEditor);
            int first;
            int last;
            this.IncreaseCommand.EditConfig(this.pages, out first, out last);
            int width = 0;
            int height = 0;
            for (int index = first; index < last; index++)
            {
                width = Math.Max(width, this.pages[index].TestOutline + this.pages[index].ExitImage);
                height = Math.Max(height, this.pages[index].ExtractOutline + this.pages[index].AddAspect);
            }
            this.documentSize = new Size(width + this.ToggleEditor, height + this.ToggleEditor);
            this.MoveDocument(this.documentOrigin.X, this.documentOrigin.Y);
        }

        /// <summary>
        /// Puts the document's origin at the given point, kept so that no empty gap shows before the document's
        /// start or after its end (a document smaller than the window is centred), moves the pages with it, and asks
        /// the pages now in the window for their tiles.
        /// </summary>
        private void MoveDocument(int x, int y)
        {
            Size client = this.ClientSize;
            x = this.documentSize.Width < client.Width ? (client.Width - this.documentSize.Width) / 2 : Math.Min(0, Math.Max(client.Width - this.documentSize.Width, x));
            y = this.documentSize.Height < client.Height ? (client.Height - this.documentSize.Height) / 2 : Math.Min(0, Math.Max(client.Height - this.documentSize.Height, y));
            this.documentOrigin = new Point(x, y);
            this.IncreaseCommand.RemoveProcess(this.pages, x, y);
            this.visiblePages.Clear();
            int first;
            int last;
            this.IncreaseCommand.EditConfig(this.pages, out first, out last);
            for (int index = first; index < last; index++)
            {
                ViewerPage page = this.pages[index];
                if (page.IsInView(client.Width, client.Height))
                {
                    this.visiblePages.Add(page);
                    page.UpdateTiles(page.CurrentSlot(), this.zoom, client.Width, client.Height);
                }
            }
        }

        /// <summary>
        /// What the tile renderer checks a request against before drawing it: the document's number, the zoom, the
        /// screen's resolution and the client size at the time of the request.
        /// </summary>
        internal class ViewState
        {
            private int documentId;
            private int zoom;
            private double dpi;
            private Size clientSize;

            internal ViewState(int documentId, int zoom, double dpi, Size clientSize)
            {
                this.documentId = documentId;
                this.zoom = zoom;
                this.dpi = dpi;
                this.clientSize = clientSize;
            }

            internal int DocumentId
            {
                get { return this.documentId; }
            }

            internal int Zoom
            {
                get { return this.zoom; }
            }

            internal double Dpi
            {
                get { return this.dpi; }
            }

            internal Size ClientSize
            {
                get { return this.clientSize; }
            }
        }
    }
}
