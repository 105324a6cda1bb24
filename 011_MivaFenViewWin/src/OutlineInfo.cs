/*
 * Supports the page and annotation views of a Windows Forms viewer with small UI helpers: an entry
 * record that writes itself to a text stream, several menu items that paint their own content, a
 * class that places, hit-tests and draws up to eight resize handles from a bit mask, a text box
 * that edits a markup annotation's contents, and a builder for a page context menu. In
 * OutlineInfo, SearchContext stores the page, view and scale in fields, then adds image items
 * whose Tag carries the page and an action key. OnItemClick reads that Tag back to rotate the page
 * or ask the view to remove it. The literal strings used for output, item keys and resource names
 * all come from DeploymentResolver.DeleteControl.
 */
using System;
using System.Collections.Generic;
using MivaFen.GraphicsModel;
using MivaFen.Drawing;
using System.Drawing;
using System.Windows.Forms;
using MivaFen.Annotations;
using System.Reflection;
using MivaFen.Actions;


namespace MivaFen.View.Win
{
    /// <summary>
    /// A single entry record with an id, entry type, creation time, creating thread and message,
    /// which it writes in a fixed three-part layout to a StreamWriter.
    /// </summary>
    internal class ActivatorTree
    {
        private Guid id;
        private RegistrySet entryType;
        private DateTime timestamp;
        private int threadID;
        private string message;

        /// <summary>
        /// Every new entry gets a fresh Guid, the current UTC time and the managed id of the thread
        /// that builds it, so these values describe creation, not the moment of writing.
        /// </summary>
        public ActivatorTree()
        {
            this.ID = Guid.NewGuid();
            this.Timestamp = DateTime.UtcNow;
            this.ThreadID = System.Threading.Thread.CurrentThread.ManagedThreadId;
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the id, time and thread are set before
        /// the type and message are assigned.
        /// </summary>
        public ActivatorTree(RegistrySet entryType, string message) : this()
        {
            this.EntryType = entryType;
            this.Message = message;
        }

        internal Guid ID
        {
            get { return id; }
            set { id = value; }
        }

        internal RegistrySet EntryType
        {
            get { return entryType; }
            set { entryType = value; }
        }

        internal DateTime Timestamp
        {
            get { return timestamp; }
            set { timestamp = value; }
        }

        internal int ThreadID
        {
            get { return threadID; }
            set { threadID = value; }
        }

        internal string Message
        {
            get { return message; }
            set { message = value; }
        }

        /// <summary>
        /// Writes the opening part, then the field lines, then the closing part; subclasses can
        /// override any of the three steps and keep this order.
        /// </summary>
        internal virtual void Allocate(System.IO.StreamWriter writer)
        {
            this.EnableEmulator(writer);
            this.CloseTextFile(writer);
            this.UncheckConnection(writer);
        }

        internal virtual void EnableEmulator(System.IO.StreamWriter writer)
        {
            writer.WriteLine(DeploymentResolver.DeleteControl(5731));
        }

        internal virtual void CloseTextFile(System.IO.StreamWriter writer)
        {
            // Each field line is a fixed prefix string, the field's text and a fixed suffix
            // string; the timestamp uses a format string from the same source, and the thread id
            // line uses a different suffix.
            writer.WriteLine(DeploymentResolver.DeleteControl(5738) + this.ID.ToString() + DeploymentResolver.DeleteControl(5761));
            writer.WriteLine(DeploymentResolver.DeleteControl(5766) + this.EntryType.ToString() + DeploymentResolver.DeleteControl(5761));
            writer.WriteLine(DeploymentResolver.DeleteControl(5803) + this.Timestamp.ToString(DeploymentResolver.DeleteControl(5840)) + DeploymentResolver.DeleteControl(5761));
            writer.WriteLine(DeploymentResolver.DeleteControl(5843) + this.ThreadID.ToString() + DeploymentResolver.DeleteControl(5876));
            // The message is written with Write, not WriteLine, after one substring in it has been
            // replaced by another, and that substring also closes the line; a null Message throws
            // NullReferenceException at the Replace call.
            writer.Write(DeploymentResolver.DeleteControl(5879) + this.Message.Replace(DeploymentResolver.DeleteControl(5912), DeploymentResolver.DeleteControl(5915)) + DeploymentResolver.DeleteControl(5912));
        }

        internal virtual void UncheckConnection(System.IO.StreamWriter writer)
        {
            // The leading Environment.NewLine ends the unterminated message line left by
            // CloseTextFile before the closing string is written.
            writer.Write(Environment.NewLine + DeploymentResolver.DeleteControl(5920));
        }
    }

    /// <summary>
    /// An image-only menu item with its own painting: it draws its image unscaled and, when it has
    /// sub-items, a right arrow in a strip on the right.
    /// </summary>
    internal class PageSet : ToolStripMenuItem
    {
        private bool directory;

        internal PageSet()
        {
            this.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.ImageScaling = ToolStripItemImageScaling.None;
        }

        /// <summary>
        /// With directory set to true the image area takes the full width, so any arrow strip has
        /// zero width.
        /// </summary>
        internal PageSet(bool directory)
            : this()
        {
            this.directory = directory;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The whole clip area is cleared to the back color first, so no default menu rendering
            // shows through.
            e.Graphics.Clear(this.BackColor);

            if (this.Selected)
            {
                // The highlight rectangle is inset 2 pixels on each side and 1 pixel from the
                // bottom; its fill is the menu highlight color lightened twice, and its border is
                // the plain highlight pen.
                Rectangle rect = new Rectangle(e.ClipRectangle.Left + 2, e.ClipRectangle.Top, e.ClipRectangle.Width - 4, e.ClipRectangle.Height - 1);
                using (SolidBrush brush = new SolidBrush(System.Windows.Forms.ControlPaint.LightLight(System.Windows.Forms.ControlPaint.LightLight(SystemColors.MenuHighlight))))
                {
                    e.Graphics.FillRectangle(brush, rect);
                }
                e.Graphics.DrawRectangle(System.Drawing.SystemPens.MenuHighlight, rect);
            }

            // Example: a 40-pixel clip width gives imageWidth 30 and arrowWidth 10 when directory
            // is false, or 40 and 0 when it is true.
            int imageWidth = directory ? e.ClipRectangle.Width : 3 * e.ClipRectangle.Width / 4;
            int arrowWidth = e.ClipRectangle.Width - imageWidth;

            if (this.HasDropDownItems)
            {
                Rectangle arrowRectangle = new Rectangle(e.ClipRectangle.X + imageWidth, e.ClipRectangle.Top, arrowWidth, e.ClipRectangle.Height);
                this.Owner.Renderer.DrawArrow(new System.Windows.Forms.ToolStripArrowRenderEventArgs(e.Graphics, this, arrowRectangle, SystemColors.MenuText, System.Windows.Forms.ArrowDirection.Right));
            }

            // The image is centred vertically; horizontally it is centred in the image area
            // widened by a third of the arrow strip, so a 16-pixel image in the 30/10 split gets
            // imageX = (30 + 3 - 16) / 2 = 8.
            int imageY = (e.ClipRectangle.Height - this.Image.Height) / 2;
            int imageX = (imageWidth + arrowWidth / 3 - this.Image.Width) / 2;
            e.Graphics.DrawImageUnscaled(this.Image, imageX, imageY);
        }
    }

    /// <summary>
    /// A text-only menu item that shows its percent value through a format string, left-aligned and
    /// vertically centred.
    /// </summary>
    internal class SymbolInvoker : ToolStripMenuItem
    {
        private int percent;

        internal SymbolInvoker(int percent)
        {
            this.percent = percent;
            this.DisplayStyle = ToolStripItemDisplayStyle.None;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The base paint runs first, and the background is cleared only when the item is not
            // selected, so the selection highlight from the base rendering is kept.
            base.OnPaint(e);
            if (!this.Selected)
                e.Graphics.Clear(this.BackColor);

            // The text rectangle is moved 3 pixels right without narrowing it, giving a small left
            // margin.
            Rectangle rect = e.ClipRectangle;
            rect.X += 3;

            using (SolidBrush brush = new SolidBrush(Color.FromArgb(32, 32, 32)))
            {
                StringFormat strFormat = new StringFormat();
                strFormat.Alignment = StringAlignment.Near;
                strFormat.LineAlignment = StringAlignment.Center;
                e.Graphics.DrawString(string.Format(DeploymentResolver.DeleteControl(5717), percent), SystemFonts.MenuFont, brush, rect, strFormat);
            }
        }
    }

    /// <summary>
    /// Holds a bit mask of which resize handles are enabled, and computes, hit-tests and draws
    /// those handles around a bounds rectangle; the concrete subclass comes from FindProcess by
    /// handle style.
    /// </summary>
    internal class DeviceEventArgs
    {
        /// <summary>
        /// namesList is also the handle edge length used by InsertStream.
        /// </summary>
        internal const int namesList = 12;
        /// <summary>
        /// Each flag is one bit: 128 top-left, 64 top-centre, 32 top-right, 16 mid-right, 8
        /// bottom-right, 4 bottom-centre, 2 bottom-left and 1 mid-left, following the order in
        /// which the flag properties are tested.
        /// </summary>
        internal const int nextUri = 128;
        internal const int nameInstance = 64;
        internal const int lineHeader = 32;
        internal const int outputID = 16;
        internal const int containerSet = 8;
        internal const int activeVariable = 4;
        internal const int currentQuery = 2;
        internal const int colorMap = 1;
        /// <summary>
        /// 255 has all eight flag bits set, enabling every handle.
        /// </summary>
        internal const int pathInitialized = 255;

        /// <summary>
        /// filterCollection is the flag mask; reasonLength is fixed at 6, half the 12-pixel handle,
        /// and is used both to centre the middle handles and to pad the body; fontList keeps the
        /// size passed to the constructor.
        /// </summary>
        protected int filterCollection;
        protected int reasonLength;
        protected int fontList;

        internal DeviceEventArgs(int state, int size)
        {
            this.filterCollection = state;
            this.fontList = size;
            this.reasonLength = 6;
        }

        /// <summary>
        /// Reads and replaces the whole mask; a value of 0 makes SaveNode draw a plain rectangle
        /// with no handles.
        /// </summary>
        internal int UpdateTreeNode
        {
            get { return filterCollection; }
            set { filterCollection = value; }
        }

        /// <summary>
        /// Each of these flag properties is true when its single bit is set, whatever the other
        /// bits are.
        /// </summary>
        internal bool ReduceCondition
        {
            get { return (filterCollection & nextUri) == nextUri; }
        }

        internal bool EnableDevice
        {
            get { return (filterCollection & nameInstance) == nameInstance; }
        }

        internal bool AttachResource
        {
            get { return (filterCollection & lineHeader) == lineHeader; }
        }

        internal bool DeployTextFile
        {
            get { return (filterCollection & outputID) == outputID; }
        }

        internal bool LoadPath
        {
            get { return (filterCollection & containerSet) == containerSet; }
        }

        internal bool UnregisterDisk
        {
            get { return (filterCollection & activeVariable) == activeVariable; }
        }

        internal bool AttachEditor
        {
            get { return (filterCollection & currentQuery) == currentQuery; }
        }

        internal bool JoinForm
        {
            get { return (filterCollection & colorMap) == colorMap; }
        }


        /// <summary>
        /// Always returns a new brush that the caller must dispose. If an outline exists, it mixes
        /// the outline color with white; otherwise it uses an opaque copy of the fill color, or
        /// gray when there is no fill either.
        /// </summary>
        internal System.Drawing.SolidBrush UncheckResource(PathVisualAppearance visualAppearance)
        {
            SolidBrush fillBrush = visualAppearance.Fill;

            if (fillBrush != null)
                fillBrush = new SolidBrush(Color.FromArgb(fillBrush.Color.R, fillBrush.Color.G, fillBrush.Color.B));

            if (visualAppearance.Outline != null)
            {
                System.Drawing.Color drawingColor = visualAppearance.Outline.Color;

                // Each channel becomes about 25% outline and 75% white: an outline channel of 0
                // gives 191, and 255 stays 255.
                double lightFactor = 64.0d / 255.0d;

                double darkFactor = 1d - lightFactor;
                byte red = (byte)((255 * darkFactor + drawingColor.R * lightFactor));
                byte green = (byte)((255 * darkFactor + drawingColor.G * lightFactor));
                byte blue = (byte)((255 * darkFactor + drawingColor.B * lightFactor));

                fillBrush = new SolidBrush(Color.FromArgb(red, green, blue));
            }

            if (fillBrush == null)
                fillBrush = new SolidBrush(Color.Gray);

            return fillBrush;
        }

        internal virtual AddinProvider ViewSelection(int x, int y, Rectangle bounds)
        {
            // returns the particular segment am mouse point is on, based on its computed structure logic
            AddinProvider[] locatorDirection = { AddinProvider.currentQuery, AddinProvider.containerSet, AddinProvider.colorMap, AddinProvider.outputID, AddinProvider.filterCollection, AddinProvider.activeVariable, AddinProvider.pathInitialized, AddinProvider.lineHeader };
            // rectHandles and directionList are filled in step, so each handle's rectangles at
            // index i map back to a locatorDirection index, and that index holds the same
            // AddinProvider value that produced them.
            List<Rectangle[]> rectHandles = new List<Rectangle[]>();
            List<int> directionList = new List<int>();
            Rectangle[] visualMode = null;

            if (this.ReduceCondition)
            {
                visualMode = InsertStream(bounds, AddinProvider.currentQuery);
                rectHandles.Add(visualMode);
                directionList.Add(0);
            }
            if (this.EnableDevice)
            {
                visualMode = InsertStream(bounds, AddinProvider.containerSet);
                rectHandles.Add(visualMode);
                directionList.Add(1);
            }
            if (this.AttachResource)
            {
                visualMode = InsertStream(bounds, AddinProvider.colorMap);
                rectHandles.Add(visualMode);
                directionList.Add(2);
            }
            if (this.DeployTextFile)
            {
                visualMode = InsertStream(bounds, AddinProvider.outputID);
                rectHandles.Add(visualMode);
                directionList.Add(3);
            }
            if (this.LoadPath)
            {
                visualMode = InsertStream(bounds, AddinProvider.filterCollection);
                rectHandles.Add(visualMode);
                directionList.Add(4);
            }
            if (this.UnregisterDisk)
            {
                visualMode = InsertStream(bounds, AddinProvider.activeVariable);
                rectHandles.Add(visualMode);
                directionList.Add(5);
            }
            if (this.AttachEditor)
            {
                visualMode = InsertStream(bounds, AddinProvider.pathInitialized);
                rectHandles.Add(visualMode);
                directionList.Add(6);
            }
            if (this.JoinForm)
            {
                visualMode = InsertStream(bounds, AddinProvider.lineHeader);
                rectHandles.Add(visualMode);
                directionList.Add(7);
            }

            // visualMode stays null only when no flag bit is set, in which case there is nothing
            // to hit-test.
            if (visualMode != null)
            {
                for (int i = 0; i < rectHandles.Count; i++)
                {
                    visualMode = rectHandles[i];
                    for (int j = 0; j < visualMode.Length; j++)
                    {
                        // Handles are tested in flag order and the first rectangle that contains
                        // the point wins, which decides the result when handles overlap on very
                        // small bounds.
                        if (visualMode[j].Contains(x, y))
                            return locatorDirection[directionList[i]];
                    }
                }
            }

            // AddinProvider.namesList is the result when the point misses every enabled handle.
            return AddinProvider.namesList;
        }

        /// <summary>
        /// Returns a one-element array with a 12-by-12 handle rectangle placed just outside the
        /// bounds at the given position; any other AddinProvider value leaves an empty default
        /// rectangle.
        /// </summary>
        internal virtual Rectangle[] InsertStream(Rectangle bounds, AddinProvider window)
        {
            // returns the array rectangles/handles associated with direction
            int r = DeviceEventArgs.namesList;
            Rectangle[] sFConnection = new Rectangle[1];

            switch (window)
            {
                case AddinProvider.currentQuery: // top left corner handle
                    sFConnection[0] = new Rectangle(bounds.X - r, bounds.Y - r, r, r);
                    break;
                case AddinProvider.containerSet: // top center handle
                    // Subtracting reasonLength centres the handle: for bounds at X 100 with width
                    // 40, the handle starts at 100 + 20 - 6 = 114 and spans 114 to 126 around the
                    // midpoint 120.
                    sFConnection[0] = new Rectangle(bounds.X + bounds.Width / 2 - this.reasonLength, bounds.Y - r, r, r);
                    break;
                case AddinProvider.colorMap: // top right corner handle
                    sFConnection[0] = new Rectangle(bounds.X + bounds.Width, bounds.Y - r, r, r);
                    break;
                case AddinProvider.outputID: // mid right
                    sFConnection[0] = new Rectangle(bounds.X + bounds.Width, bounds.Y + bounds.Height / 2 - this.reasonLength, r, r);
                    break;
                case AddinProvider.filterCollection: // bottom right
                    sFConnection[0] = new Rectangle(bounds.X + bounds.Width, bounds.Y + bounds.Height, r, r);
                    break;
                case AddinProvider.activeVariable: // bottom center
                    sFConnection[0] = new Rectangle(bounds.X + bounds.Width / 2 - this.reasonLength, bounds.Y + bounds.Height, r, r);
                    break;
                case AddinProvider.pathInitialized: // bottom left
                    sFConnection[0] = new Rectangle(bounds.X - r, bounds.Y + bounds.Height, r, r);
                    break;
                case AddinProvider.lineHeader: // mid left
                    sFConnection[0] = new Rectangle(bounds.X - r, bounds.Y + bounds.Height / 2 - this.reasonLength, r, r);
                    break;
            }
            return sFConnection;
        }

        /// <summary>
        /// Draws the object body and then its enabled handles, leaving the actual handle drawing to
        /// the EnableWindow overrides.
        /// </summary>
        internal virtual void SaveNode(Graphics graphics, Rectangle bounds, PathVisualAppearance visualAppearance)
        {
            // renders handles filled and outlined based on direction
            if (this.filterCollection != 0)
            {
                // The body is drawn 6 pixels larger on every side than the given bounds.
                bounds.Inflate(this.reasonLength, this.reasonLength);

                if (visualAppearance.Fill != null)
                    graphics.FillRectangle(visualAppearance.Fill, bounds);

                if (visualAppearance.Outline != null)
                    graphics.DrawRectangle(visualAppearance.Outline, bounds);

                // Shrinking back restores the original bounds, so the handle positions from
                // InsertStream are computed from the unpadded rectangle.
                bounds.Inflate(-this.reasonLength, -this.reasonLength);

                // draw all handles the same color of fill
                Rectangle[] sFConnection = null;
                // The handle brush from UncheckResource is exposed through FormatGroup only while
                // it is alive; it is set back to null before the using block disposes the brush.
                using (SolidBrush brush = UncheckResource(visualAppearance))
                {
                    visualAppearance.FormatGroup = brush;
                    if (this.ReduceCondition)
                    {
                        sFConnection = InsertStream(bounds, AddinProvider.currentQuery);
                        EnableWindow(graphics, sFConnection, visualAppearance);
                    }
                    if (this.EnableDevice)
                    {
                        sFConnection = InsertStream(bounds, AddinProvider.containerSet);
                        EnableWindow(graphics, sFConnection, visualAppearance);
                    }
                    if (this.AttachResource)
                    {
                        sFConnection = InsertStream(bounds, AddinProvider.colorMap);
                        EnableWindow(graphics, sFConnection, visualAppearance);
                    }
                    if (this.DeployTextFile)
                    {
                        sFConnection = InsertStream(bounds, AddinProvider.outputID);
                        EnableWindow(graphics, sFConnection, visualAppearance);
                    }
                    if (this.LoadPath)
                    {
                        sFConnection = InsertStream(bounds, AddinProvider.filterCollection);
                        EnableWindow(graphics, sFConnection, visualAppearance);
                    }
                    if (this.UnregisterDisk)
                    {
                        sFConnection = InsertStream(bounds, AddinProvider.activeVariable);
                        EnableWindow(graphics, sFConnection, visualAppearance);
                    }
                    if (this.AttachEditor)
                    {
                        sFConnection = InsertStream(bounds, AddinProvider.pathInitialized);
                        EnableWindow(graphics, sFConnection, visualAppearance);
                    }
                    if (this.JoinForm)
                    {
                        sFConnection = InsertStream(bounds, AddinProvider.lineHeader);
                        EnableWindow(graphics, sFConnection, visualAppearance);
                    }
                    visualAppearance.FormatGroup = null;
                }
            }
            else // render the object as a rectangle
            {
                if (visualAppearance.Fill != null)
                    graphics.FillRectangle(visualAppearance.Fill, bounds);

                if (visualAppearance.Outline != null)
                    graphics.DrawRectangle(visualAppearance.Outline, bounds);
            }
        }

        internal virtual void EnableWindow(Graphics graphics, int x, int y, PathVisualAppearance visualAppearance)
        {
            // stub for polymorphic dispatch: intentionally left for override
        }

        /// <summary>
        /// Both EnableWindow overloads do nothing here, so the base class alone draws only the
        /// padded body, with no handles.
        /// </summary>
        internal virtual void EnableWindow(Graphics graphics, Rectangle[] bounds, PathVisualAppearance visualAppearance)
        {
            // stub for polymorphic dispatch: intentionally left for override
        }

        /// <summary>
        /// Picks the handle subclass from the style; any style other than Round, Square or Diamond
        /// returns null, so callers must check the result.
        /// </summary>
        internal static DeviceEventArgs FindProcess(ResizeHandleStyle style, int state, int size)
        {
            // conditional structure logic execution by handles ResizeHandleStyle
            DeviceEventArgs deviceEvent = null;
            switch (style)
            {
                case ResizeHandleStyle.Round:
                    deviceEvent = new MethodDictionary(state, size);
                    break;
                case ResizeHandleStyle.Square:
                    deviceEvent = new ClientCollection(state, size);
                    break;
                case ResizeHandleStyle.Diamond:
                    deviceEvent = new NetworkManager(state, size);
                    break;
            }

            return deviceEvent;
        }
    }


    /// <summary>
    /// A menu item that paints a swatch of the color given at construction.
    /// </summary>
    internal class WindowLoader : ToolStripMenuItem
    {
        private Color defaultBackColor;

        internal WindowLoader(Color defaultBackColor)
        {
            this.defaultBackColor = defaultBackColor;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!this.Selected)
                e.Graphics.Clear(this.BackColor);

            using (SolidBrush brush = new SolidBrush(this.defaultBackColor))
            {
                // The swatch is inset 5 pixels on the left, 4 on the right and 2 at top and
                // bottom, so the menu background shows as a border around it.
                e.Graphics.FillRectangle(brush, e.ClipRectangle.Left + 5, e.ClipRectangle.Top + 2, e.ClipRectangle.Width - 9, e.ClipRectangle.Height - 4);
            }
        }
    }

    /// <summary>
    /// A menu item that paints one fixed text centred in its area.
    /// </summary>
    internal class BookmarkService : ToolStripMenuItem
    {
        internal BookmarkService()
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!this.Selected)
                e.Graphics.Clear(this.BackColor);

            using (SolidBrush brush = new SolidBrush(Color.FromArgb(32, 32, 32)))
            {
                StringFormat strFormat = new StringFormat();
                strFormat.Alignment = StringAlignment.Center;
                strFormat.LineAlignment = StringAlignment.Center;
                e.Graphics.DrawString(DeploymentResolver.DeleteControl(5724), SystemFonts.MenuFont, brush, e.ClipRectangle, strFormat);
            }
        }
    }

    /// <summary>
    /// A text-only menu item that shows its rotation value through a format string, left-aligned
    /// with a 3-pixel margin.
    /// </summary>
    internal class ServerAttribute : ToolStripMenuItem
    {
        private int rotation;

        internal ServerAttribute(int rotation)
        {
            this.rotation = rotation;
            this.DisplayStyle = ToolStripItemDisplayStyle.None;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!this.Selected)
                e.Graphics.Clear(this.BackColor);

            Rectangle rect = e.ClipRectangle;
            rect.X += 3;
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(32, 32, 32)))
            {
                StringFormat strFormat = new StringFormat();
                strFormat.Alignment = StringAlignment.Near;
                strFormat.LineAlignment = StringAlignment.Center;
                e.Graphics.DrawString(string.Format(DeploymentResolver.DeleteControl(5012), rotation), SystemFonts.MenuFont, brush, rect, strFormat);
            }
        }
    }

    /// <summary>
    /// A toolbar text box bound to one annotation; it shows and stores text only when that
    /// annotation is a PdfMarkupAnnotation.
    /// </summary>
    internal class Project : ToolStripTextBox // Markup Text Editor
    {
        private PdfAnnotation visualObject;

        internal Project(PdfAnnotation visualObject)
        {
            this.visualObject = visualObject;

            // For any other annotation type the box starts empty, and later edits are never
            // stored.
            PdfMarkupAnnotation markupAnnot = visualObject as PdfMarkupAnnotation;
            if (markupAnnot != null)
                this.TextBox.Text = markupAnnot.Contents;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!this.Selected)
                e.Graphics.Clear(this.BackColor);
        }

        /// <summary>
        /// The edited text is copied back into the annotation's Contents when the box loses focus,
        /// not on each keystroke.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            PdfMarkupAnnotation markupAnnot = visualObject as PdfMarkupAnnotation;
            if (markupAnnot != null)
                markupAnnot.Contents = TextBox.Text;
        }
    }

    /// <summary>
    /// Builds the context menu for one page and handles its rotate and delete commands, using image
    /// items whose pictures are chosen by display scale.
    /// </summary>
    internal class OutlineInfo
    {
        private const string RotateClockwiseName = "Rotate90CW";
        private const string RotateCounterClockwiseName = "Rotate90CCW";
        private const string DeleteName = "Delete";
        private PdfVisualPage page;
        private PdfDocumentView documentView;
        private int scale;

        public OutlineInfo()
        {
        }

        /// <summary>
        /// The page, view and scale must be stored before the items are added, because LoadImage
        /// reads scale and OnItemClick reads documentView; each call replaces the values from any
        /// earlier call.
        /// </summary>
        internal ContextMenuStrip SearchContext(PdfDocumentView documentView, PdfVisualPage page, int scale) 
        {
            this.scale = scale;
            this.documentView = documentView;
            this.page = page;
            ContextMenuStrip outlineContextMenu = new ContextMenuStrip();
            outlineContextMenu.ShowCheckMargin = false;
            outlineContextMenu.ShowImageMargin = true;
            this.AddRotateClockwiseItem(outlineContextMenu);
            this.AddRotateCounterClockwiseItem(outlineContextMenu);
            // The delete item is offered only when documentView.ClearDrive holds more than one
            // entry.
            if (documentView.ClearDrive.Count > 1)
                this.AddDeleteItem(outlineContextMenu);
            return outlineContextMenu;
        }

        private void AddRotateClockwiseItem(ContextMenuStrip outlineContextMenu)
        {
            PageSet btnRotate90CW = new PageSet();
            btnRotate90CW.Image = (Image)this.LoadImage(DeploymentResolver.DeleteControl(5673));
            btnRotate90CW.Click += new EventHandler(this.OnItemClick);
            // The Tag layout is page, action key, null; OnItemClick relies on the page at index 0
            // and the key at index 1.
            btnRotate90CW.Tag = new object[] { this.page, DeploymentResolver.DeleteControl(5673), null };

            int i = outlineContextMenu.Items.Add(btnRotate90CW);
        }

        private void AddRotateCounterClockwiseItem(ContextMenuStrip outlineContextMenu)
        {
            PageSet btnRotate90CCW = new PageSet();
            btnRotate90CCW.Image = (Image)this.LoadImage(DeploymentResolver.DeleteControl(5694));
            btnRotate90CCW.Click += new EventHandler(this.OnItemClick);
            btnRotate90CCW.Tag = new object[] { this.page, DeploymentResolver.DeleteControl(5694), null };
            outlineContextMenu.Items.Add(btnRotate90CCW);
        }

        private void AddDeleteItem(ContextMenuStrip outlineContextMenu)
        {
            PageSet btnDelete = new PageSet();
            btnDelete.Image = (Image)this.LoadImage(DeploymentResolver.DeleteControl(4175));
            btnDelete.Click += new EventHandler(this.OnItemClick);
            btnDelete.Tag = new object[] { this.page, DeploymentResolver.DeleteControl(4175), null };

            int i = outlineContextMenu.Items.Add(btnDelete);
        }

        /// <summary>
        /// Finds the action from the clicked item's Tag key: rotating steps the page by 90 degrees
        /// within 0 to 359, and deleting passes the page to ClearDirectory on the stored view.
        /// </summary>
        private void OnItemClick(object sender, EventArgs e)
        {
            object[] tag = ((ToolStripItem)sender).Tag as object[];
            PdfVisualPage visualPage = tag[0] as PdfVisualPage;
            string buttonText = tag[1] as string;

            int rotation;
            if (buttonText == DeploymentResolver.DeleteControl(5673))
            {
                // The clockwise step wraps at 360: 270 + 90 gives 360, which becomes 0.
                rotation = visualPage.Rotation + 90;
                if (rotation >= 360)
                    rotation -= 360;
                visualPage.Rotation = rotation;
            }
            else if (buttonText == DeploymentResolver.DeleteControl(5694))
            {
                // The counter-clockwise step wraps below 0: 0 - 90 gives -90, which becomes 270.
                rotation = visualPage.Rotation - 90;
                if (rotation < 0)
                    rotation += 360;
                visualPage.Rotation = rotation;
            }
            else if (buttonText == DeploymentResolver.DeleteControl(4175))
            {
                this.documentView.ClearDirectory(visualPage);
            }
        }

        /// <summary>
        /// Loads a bitmap from an embedded resource whose name is a fixed prefix, the action key, a
        /// suffix for the scale band and a fixed ending, and sets its resolution to match the
        /// scale.
        /// </summary>
        private Bitmap LoadImage(string imageName)
        {
            string resource = DeploymentResolver.DeleteControl(5528);

            // Scales below 149 use the first suffix, 149 to 198 the second, and 199 or more the
            // third; for example, 125 uses the first and 200 the third.
            if (this.scale < 149)
                resource = DeploymentResolver.DeleteControl(5528);
            else if (this.scale < 199)
                resource = DeploymentResolver.DeleteControl(5535);
            else
                resource = DeploymentResolver.DeleteControl(5542);

            imageName = imageName + resource + DeploymentResolver.DeleteControl(5549);
            Assembly thisExe = System.Reflection.Assembly.GetExecutingAssembly();

            using (System.IO.Stream file = thisExe.GetManifestResourceStream(DeploymentResolver.DeleteControl(5558) + imageName))
            {
                // The product is computed in integer arithmetic before the float conversion, so a
                // scale of 150 gives 144 DPI and 133 gives 127, not 127.68.
                float size = 96 * this.scale / 100;
                Bitmap bitmap = (Bitmap)Image.FromStream(file);
                bitmap.SetResolution(size, size);
                return bitmap;
            }
        }
    }
}
