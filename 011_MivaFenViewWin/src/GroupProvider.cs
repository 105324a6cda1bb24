/*
 * Builds the page context menu of a PDF viewer, plus a set of custom-painted menu items and a
 * resize-handle helper. RebuildXmlFile stores the viewer, the selected pages and the display scale
 * in fields, then adds image-only items. Each item's Tag carries the page array and an action
 * name, which the shared click handler reads back to rotate or delete pages. The item icons are
 * embedded resources picked by scale. DomainEventArgs keeps eight handle flags in one bit mask and
 * turns them into 12-pixel rectangles around a bounds rectangle. It uses these rectangles both for
 * drawing and for hit testing.
 */
using System;
using MivaFen;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using MivaFen.Annotations;
using System.IO;

namespace MivaFen.View.Win
{
    class GroupProvider
    {
        /// <summary>
        /// These strings are both the action names matched in OnItemClick and the base names of the
        /// embedded icon resources.
        /// </summary>
        private const string RotateClockwise = "Rotate90CW";
        private const string RotateCounterClockwise = "Rotate90CCW";
        private const string DeletePages = "Delete";
        public GroupProvider()
        {
        }
        /// <summary>
        /// Set by RebuildXmlFile and read later by the item builders, LoadIcon and OnItemClick.
        /// RebuildXmlFile must therefore run before any of them.
        /// </summary>
        PdfVisualPage[] pages;
        QueueDesigner viewer;
        int scalePercent;

        /// <summary>
        /// Fields are assigned before any item is built, because LoadIcon reads scalePercent and
        /// the items capture the page array. The delete item is offered only when the viewer holds
        /// more than one page, so deleting can never empty the document.
        /// </summary>
        internal ContextMenuStrip RebuildXmlFile(QueueDesigner viewer, PdfVisualPage[] pages, int scalePercent)
        {
            this.scalePercent = scalePercent;
            this.viewer = viewer;
            this.pages = pages;
            ContextMenuStrip menu = new ContextMenuStrip();
            menu.ShowCheckMargin = false;
            menu.ShowImageMargin = true;
            this.AddRotateClockwiseItem(menu);
            this.AddRotateCounterClockwiseItem(menu);

            if (viewer.Pages.Count > 1)
            {
                AddDeleteItem(menu);
            }

            return menu;
        }

        private void AddRotateClockwiseItem(ContextMenuStrip menu)
        {
            MenuInfo item = new MenuInfo();
            item.Image = (Image)LoadIcon(RotateClockwise);
            item.Click += OnItemClick;
            // The third Tag slot is null and is not read by OnItemClick.
            item.Tag = new object[] { this.pages, RotateClockwise, null };
            menu.Items.Add(item);
        }

        private void AddRotateCounterClockwiseItem(ContextMenuStrip menu)
        {
            MenuInfo item = new MenuInfo();
            item.Image = (Image)LoadIcon(RotateCounterClockwise);
            item.Click += OnItemClick;
            item.Tag = new object[] { this.pages, RotateCounterClockwise, null };
            menu.Items.Add(item);
        }

        private void AddDeleteItem(ContextMenuStrip menu)
        {            
            MenuInfo item = new MenuInfo();
            item.Image = (Image)LoadIcon(DeletePages);
            item.Click += OnItemClick;
            item.Tag = new object[] { this.pages, DeletePages, null };
            menu.Items.Add(item);
        }

        /// <summary>
        /// The action comes entirely from the clicked item's Tag, not from the fields. The cast
        /// assumes the sender is a ToolStripItem carrying a three-element object array. A mode that
        /// matches no case does nothing.
        /// </summary>
        private void OnItemClick(object sender, EventArgs e)
        {
            object[] data = (sender as ToolStripItem).Tag as object[];
            var selectedPages = data[0] as PdfVisualPage[];
            var mode = data[1] as string;
            switch (mode)
            {
                case RotateClockwise:
                    for (int i = 0; i < selectedPages.Length; ++i)
                    {
                        // Wraps at 360: a page at 270 becomes 360, which is cut to 0. The result
                        // stays in 0..359 as long as the stored rotation already was.
                        int rotation = selectedPages[i].Rotation + 90;
                        if (rotation >= 360)
                        {
                            rotation -= 360;
                        }
                        selectedPages[i].Rotation = rotation;
                    }
                    break;
                case RotateCounterClockwise:
                    for (int i = 0; i < selectedPages.Length; ++i)
                    {
                        // Wraps below zero: a page at 0 becomes -90, then 270.
                        int rotation = selectedPages[i].Rotation - 90;
                        if (rotation < 0)
                        {
                            rotation += 360;
                        }
                        selectedPages[i].Rotation = rotation;
                    }
                    break;
                case DeletePages:
                    // Pages are deleted in reverse array order. Reverse works in place on the
                    // array held in the Tag, which is the same array as the pages field, so that
                    // array is left reversed afterwards.
                    Array.Reverse(selectedPages);
                    for (int i = 0; i < selectedPages.Length; ++i)
                    {
                        this.viewer.DeletePageWithEvents(selectedPages[i]);
                    }
                    break;
            }
        }

        /// <summary>
        /// Picks an icon size from the display scale. Below 149 percent it uses "_48_", below 199
        /// it uses "_96_", and otherwise "_120_". For example, at 150 percent the resource read is
        /// MivaFen.View.Win.Resources.Rotate90CW_96_.png. The resource must exist, or no stream is
        /// available to read.
        /// </summary>
        private Bitmap LoadIcon(string name)
        {
            string branch = "_48_";
            if (this.scalePercent < 149)
            {
                branch = "_48_";
            }
            else if (this.scalePercent < 199)
            {
                branch = "_96_";
            }
            else
            {
                branch = "_120_";
            }
            name = name + branch + ".png";
            string prefix = "MivaFen.View.Win.Resources.";
            using (Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(prefix + name))
            {
                // Integer arithmetic before the float conversion. At 150 the DPI is 14400/100 =
                // 144, and at 133 it is 12768/100 = 127.
                float dpi = 96 * this.scalePercent / 100;
                Bitmap bitmap;
                using (Image image = Image.FromStream(stream))
                {
                    // The image is copied into a new Bitmap so that the stream and the
                    // stream-backed image can both be disposed while the returned bitmap stays
                    // usable.
                    bitmap = new Bitmap(image);
                }
                bitmap.SetResolution(dpi, dpi);
                return bitmap;
            }
        }
    }
    /// <summary>
    /// A menu item that draws a sample line in the given dash style, such as a line-style choice.
    /// The line is 2 pixels wide, grey (96,96,96), inset 5 pixels from each side and drawn at half
    /// the clip height.
    /// </summary>
    class ComponentSite : ToolStripMenuItem
    {
        System.Drawing.Drawing2D.DashStyle dashStyle;
        internal ComponentSite(System.Drawing.Drawing2D.DashStyle dashStyle)
        {
            this.dashStyle = dashStyle;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Painting over the base output unless the item is hovered keeps the base selection
            // highlight visible only on the selected item.
            if (!this.Selected)
            {
                e.Graphics.Clear(this.BackColor);
            }

            using (Pen pen = new Pen(System.Drawing.Color.FromArgb(96, 96, 96), 2.0f))
            {
                pen.DashStyle = this.dashStyle;
                e.Graphics.DrawLine(pen, e.ClipRectangle.Left + 5, e.ClipRectangle.Height / 2, e.ClipRectangle.Right - 5, e.ClipRectangle.Height / 2);
            }

        }
    }
    /// <summary>
    /// A menu item that draws only the text "n:", where n is its number. DisplayStyle None stops
    /// the base from drawing its own text or image. The text is shifted 3 pixels right and centred
    /// vertically.
    /// </summary>
    class ControlToken : ToolStripMenuItem
    {
        private int number;
        internal ControlToken(int number)
        {
            this.number = number;
            this.DisplayStyle = ToolStripItemDisplayStyle.None;
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!this.Selected)
            {
                e.Graphics.Clear(this.BackColor);
            }
            Rectangle r = e.ClipRectangle;
            r.X = r.X + 3;
            using (SolidBrush b = new SolidBrush(System.Drawing.Color.FromArgb(32, 32, 32)))
            {
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Near;
                format.LineAlignment = StringAlignment.Center;
                e.Graphics.DrawString(String.Format("{0}:", this.number), SystemFonts.MenuFont, b, r, format);
            }
        }
    }
    /// <summary>
    /// A colour-swatch menu item. The swatch is inset 5 pixels left, 4 pixels right and 2 pixels
    /// top and bottom, so a 100 by 22 clip starting at 0,0 gets a 91 by 18 fill at 5,2.
    /// </summary>
    class BookmarkInfo : ToolStripMenuItem
    {
        private System.Drawing.Color color;
        internal BookmarkInfo(System.Drawing.Color color)
        {
            this.color = color;
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!this.Selected)
            {
                e.Graphics.Clear(this.BackColor);
            }
            using (SolidBrush b = new SolidBrush(this.color))
            {
                e.Graphics.FillRectangle(b, e.ClipRectangle.Left + 5, e.ClipRectangle.Top + 2, e.ClipRectangle.Width - 9, e.ClipRectangle.Height - 4);
            }
        }
    }
    /// <summary>
    /// A text box bound to an annotation's Contents. The text is copied in when the item is built
    /// and written back when the box loses focus. For any annotation that is not a
    /// PdfMarkupAnnotation, the box starts empty and its edits are not saved.
    /// </summary>
    class Vector : ToolStripTextBox
    {
        private PdfAnnotation annotation;
        internal Vector(PdfAnnotation annotation)
        {
            this.annotation = annotation;

            PdfMarkupAnnotation markup = annotation as PdfMarkupAnnotation;
            if(markup != null)
            {
                this.TextBox.Text = markup.Contents;
            }
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!this.Selected)
            {
                e.Graphics.Clear(this.BackColor);
            }
        }
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);

            PdfMarkupAnnotation markup = annotation as PdfMarkupAnnotation;
            if (markup != null)
            {
                markup.Contents = this.TextBox.Text;
            }
        }
    }
    /// <summary>
    /// A menu item that draws only a centred arrow glyph in dark grey.
    /// </summary>
    class IconHelper : ToolStripMenuItem
    {
        internal IconHelper()
        {

        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!this.Selected)
            {
                e.Graphics.Clear(this.BackColor);
            }

            using (SolidBrush b = new SolidBrush(System.Drawing.Color.FromArgb(32, 32, 32)))
            {
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                e.Graphics.DrawString("➥", SystemFonts.MenuFont, b, e.ClipRectangle, format);
            }
        }
    }
    /// <summary>
    /// An image-only menu item that draws itself entirely, without calling the base painter. When
    /// it has a submenu, the width is split so the image gets three quarters and the arrow the last
    /// quarter. With fullWidthImage set, the image area spans the whole width and the arrow area is
    /// zero.
    /// </summary>
    class MenuInfo : ToolStripMenuItem
    {
        bool fullWidthImage;
        internal MenuInfo()
        {
            this.DisplayStyle = ToolStripItemDisplayStyle.Image;
            // ImageScaling None keeps the icon at the pixel size LoadIcon chose for the display
            // scale.
            this.ImageScaling = ToolStripItemImageScaling.None;
        }
        internal MenuInfo(bool fullWidthImage)
            : this()
        {
            this.fullWidthImage = fullWidthImage;
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            // The whole area is cleared first, because the base painter never runs here.
            e.Graphics.Clear(this.BackColor);

            if (this.Selected)
            {
                // Inset 2 pixels on each side and one pixel short at the bottom, so the outline
                // drawn with DrawRectangle stays inside the item.
                Rectangle selection = new Rectangle(e.ClipRectangle.Left + 2, e.ClipRectangle.Top, e.ClipRectangle.Width - 4, e.ClipRectangle.Height - 1);
                using (SolidBrush brush = new SolidBrush(ControlPaint.LightLight(ControlPaint.LightLight(SystemColors.MenuHighlight))))
                {
                    e.Graphics.FillRectangle(brush, selection);
                }
                e.Graphics.DrawRectangle(SystemPens.MenuHighlight, selection);
            }

            int imageWidth;
            int arrowWidth;
            if (this.fullWidthImage)
            {
                imageWidth = e.ClipRectangle.Width;
                arrowWidth = e.ClipRectangle.Width - imageWidth;
            }
            else
            {
                imageWidth = 3 * e.ClipRectangle.Width / 4;
                arrowWidth = e.ClipRectangle.Width - imageWidth;
            }
            if (this.HasDropDownItems)
            {
                Rectangle r = new Rectangle(e.ClipRectangle.X + imageWidth, e.ClipRectangle.Top, arrowWidth, e.ClipRectangle.Height);
                this.Owner.Renderer.DrawArrow(new ToolStripArrowRenderEventArgs(e.Graphics, this, r, SystemColors.MenuText, ArrowDirection.Right));
            }

            // Image must be set before painting. For example, with a width of 80 and a 48-pixel
            // image, imageWidth is 60 and arrowWidth is 20, so x = (60 + 6 - 48) / 2 = 9. Both y
            // and x are offsets from the item's own origin.
            int y = (e.ClipRectangle.Height - this.Image.Height) / 2;
            int x = (imageWidth + arrowWidth / 3 - this.Image.Width) / 2;
            e.Graphics.DrawImageUnscaled(this.Image, x, y);
        }
    }
    /// <summary>
    /// Like ControlToken, but the label reads "Page n:".
    /// </summary>
    class NodeDictionary : ToolStripMenuItem
    {
        private int pageNumber;
        internal NodeDictionary(int pageNumber)
        {
            this.pageNumber = pageNumber;
            this.DisplayStyle = ToolStripItemDisplayStyle.None;
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!this.Selected)
            {
                e.Graphics.Clear(this.BackColor);
            }
            Rectangle r = e.ClipRectangle;
            r.X = r.X + 3;
            using (SolidBrush b = new SolidBrush(System.Drawing.Color.FromArgb(32, 32, 32)))
            {
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Near;
                format.LineAlignment = StringAlignment.Center;
                e.Graphics.DrawString(String.Format("Page {0}:", this.pageNumber), SystemFonts.MenuFont, b, r, format);
            }
        }
    }
    /// <summary>
    /// Keeps which of eight resize handles are active as a bit mask, then draws and hit-tests them
    /// around a bounds rectangle. The bits run clockwise from top-left (128) to middle-left (1),
    /// and 255 means all eight. Drawing of each handle is left to the two InsertDisk overloads,
    /// which are empty here.
    /// </summary>
    class DomainEventArgs
    {
        internal const int HandleSize = 12;
        internal const int TopLeftHandle = 128;
        internal const int TopCenterHandle = 64;
        internal const int TopRightHandle = 32;
        internal const int MiddleRightHandle = 16;
        internal const int BottomRightHandle = 8;
        internal const int BottomCenterHandle = 4;
        internal const int BottomLeftHandle = 2;
        internal const int MiddleLeftHandle = 1;
        internal const int AllHandles = 255;
        /// <summary>
        /// Half the 12-pixel handle size. It is used to centre the side handles on an edge midpoint
        /// and to grow the frame so it runs through the handle centres.
        /// </summary>
        protected int handles;
        protected int handleOffset;
        protected int size;

        internal DomainEventArgs(int handles, int size)
        {
            this.handles = handles;
            this.size = size;
            this.handleOffset = 6;
        }

        /// <summary>
        /// Gets or replaces the whole mask at once. Each boolean property below tests just one bit
        /// of it.
        /// </summary>
        internal int SaveToolbox
        {
            get
            {
                return this.handles;
            }
            set
            {
                this.handles = value;
            }
        }

        internal bool EditDialog
        {
            get
            {
                return (this.handles & TopLeftHandle) == TopLeftHandle;
            }
        }

        internal bool ToggleRegistry
        {
            get
            {
                return (this.handles & TopCenterHandle) == TopCenterHandle;
            }
        }

        internal bool UnregisterEmulator
        {
            get
            {
                return (this.handles & TopRightHandle) == TopRightHandle;
            }
        }

        internal bool CloseMemory
        {
            get
            {
                return (this.handles & MiddleRightHandle) == MiddleRightHandle;
            }
        }

        internal bool ClearToolbox
        {
            get
            {
                return (this.handles & BottomRightHandle) == BottomRightHandle;
            }
        }

        internal bool ExitContext
        {
            get
            {
                return (this.handles & BottomCenterHandle) == BottomCenterHandle;
            }
        }

        internal bool HideMethod
        {
            get
            {
                return (this.handles & BottomLeftHandle) == BottomLeftHandle;
            }
        }
        
        internal bool TestPage
        {
            get
            {
                return (this.handles & MiddleLeftHandle) == MiddleLeftHandle;
            }
        }

        /// <summary>
        /// Always returns a new brush, which the caller must dispose. A fill gives an opaque copy
        /// of its colour, dropping the alpha. An outline overrides that with the outline colour
        /// mixed 64/255 over white, so a black outline gives roughly (191,191,191). With neither,
        /// the brush is gray.
        /// </summary>
        internal System.Drawing.SolidBrush DisposeMethod(PathVisualAppearance appearance)
        {
            System.Drawing.SolidBrush brush = appearance.Fill;

            if (brush != null)
            {
                brush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(brush.Color.R, brush.Color.G, brush.Color.B));
            }

            if (appearance.Outline != null)
            {
                System.Drawing.Color baseColor = appearance.Outline.Color;
                System.Drawing.Color bgHintColor = System.Drawing.Color.White;
                double colorVisibility1 = 64.0 / 255.0;
                double colorVisibility2 = 1.0 - colorVisibility1;

                byte hintR = (byte)(bgHintColor.R * colorVisibility2 + baseColor.R * colorVisibility1);
                byte hintG = (byte)(bgHintColor.G * colorVisibility2 + baseColor.G * colorVisibility1);
                byte hintB = (byte)(bgHintColor.B * colorVisibility2 + baseColor.B * colorVisibility1);

                brush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(hintR, hintG, hintB));
            }

            if (brush == null)
            {
                brush = new System.Drawing.SolidBrush(System.Drawing.Color.Gray);
            }

            return brush;
        }


        /// <summary>
        /// Checks the enabled handles in a fixed order: top-left, top-centre, top-right,
        /// middle-right, bottom-right, bottom-centre, bottom-left, middle-left. It returns the enum
        /// value paired with the first handle whose rectangle contains the point. If no handle is
        /// enabled or none is hit, it returns ConfigSerializer.Name. The indices list maps each
        /// collected rectangle array back to its slot in types.
        /// </summary>
        internal virtual ConfigSerializer ListMethod(int x, int y, System.Drawing.Rectangle bounds)
        {
            ConfigSerializer[] types = new ConfigSerializer[] { ConfigSerializer.ConnectionLimit, ConfigSerializer.SingleConnection,
                ConfigSerializer.MultipleConnections, ConfigSerializer.Timeout, ConfigSerializer.ConnectionString, ConfigSerializer.DriverPath, 
                ConfigSerializer.Limit, ConfigSerializer.Token };
            List<System.Drawing.Rectangle[]> rectangles = new List<System.Drawing.Rectangle[]>();
            List<int> indices = new List<int>();

            System.Drawing.Rectangle[] handleRects = null;


            if (this.EditDialog)
            {
                handleRects = this.ViewVector(bounds, ConfigSerializer.ConnectionLimit);
                rectangles.Add(handleRects);
                indices.Add(0);
            }
            if (this.ToggleRegistry)
            {
                handleRects = this.ViewVector(bounds, ConfigSerializer.SingleConnection);
                rectangles.Add(handleRects);
                indices.Add(1);
            }
            if (this.UnregisterEmulator)
            {
                handleRects = this.ViewVector(bounds, ConfigSerializer.MultipleConnections);
                rectangles.Add(handleRects);
                indices.Add(2);
            }
            if (this.CloseMemory)
            {
                handleRects = this.ViewVector(bounds, ConfigSerializer.Timeout);
                rectangles.Add(handleRects);
                indices.Add(3);
            }
            if (this.ClearToolbox)
            {
                handleRects = this.ViewVector(bounds, ConfigSerializer.ConnectionString);
                rectangles.Add(handleRects);
                indices.Add(4);
            }
            if (this.ExitContext)
            {
                handleRects = this.ViewVector(bounds, ConfigSerializer.DriverPath);
                rectangles.Add(handleRects);
                indices.Add(5);
            }
            if (this.HideMethod)
            {
                handleRects = this.ViewVector(bounds, ConfigSerializer.Limit);
                rectangles.Add(handleRects);
                indices.Add(6);
            }
            if (this.TestPage)
            {
                handleRects = this.ViewVector(bounds, ConfigSerializer.Token);
                rectangles.Add(handleRects);
                indices.Add(7);
            }

            // A null handleRects here means no flag was set, so the loop is skipped.
            if (handleRects != null)
            {
                for (int i = 0; i < rectangles.Count; ++i)
                {
                    handleRects = rectangles[i];
                    for (int j = 0; j < handleRects.Length; ++j)
                    {
                        if (handleRects[j].Contains(x, y))
                        {
                            return types[indices[i]];
                        }
                    }
                }
            }

            return ConfigSerializer.Name;

        }

        /// <summary>
        /// Returns one handle-sized square just outside the bounds, placed by the handle type. For
        /// bounds (100,50,40,20): top-left is at (88,38), top-centre at (114,38), middle-right at
        /// (140,54), bottom-right at (140,70) and middle-left at (88,54). Any other type gives a
        /// single empty rectangle, which contains no point.
        /// </summary>
        internal virtual System.Drawing.Rectangle[] ViewVector(System.Drawing.Rectangle bounds, ConfigSerializer type)
        {
            int h = DomainEventArgs.HandleSize;
            System.Drawing.Rectangle[] citems = null;
            switch (type)
            {
                case ConfigSerializer.ConnectionLimit:
                    citems = new System.Drawing.Rectangle[1];
                    citems[0] = new System.Drawing.Rectangle(bounds.X - h, bounds.Y - h, h, h);
                    break;
                case ConfigSerializer.SingleConnection:
                    citems = new System.Drawing.Rectangle[1];
                    citems[0] = new System.Drawing.Rectangle(bounds.X + bounds.Width / 2 - this.handleOffset, bounds.Y - h, h, h);
                    break;
                case ConfigSerializer.MultipleConnections:
                    citems = new System.Drawing.Rectangle[1];
                    citems[0] = new System.Drawing.Rectangle(bounds.X + bounds.Width, bounds.Y - h, h, h);
                    break;
                case ConfigSerializer.Timeout:
                    citems = new System.Drawing.Rectangle[1];
                    citems[0] = new System.Drawing.Rectangle(bounds.X + bounds.Width, bounds.Y + bounds.Height / 2 - this.handleOffset, h, h);
                    break;
                case ConfigSerializer.ConnectionString:
                    citems = new System.Drawing.Rectangle[1];
                    citems[0] = new System.Drawing.Rectangle(bounds.X + bounds.Width, bounds.Y + bounds.Height, h, h);
                    break;
                case ConfigSerializer.DriverPath:
                    citems = new System.Drawing.Rectangle[1];
                    citems[0] = new System.Drawing.Rectangle(bounds.X + bounds.Width / 2 - this.handleOffset, bounds.Y + bounds.Height, h, h);
                    break;
                case ConfigSerializer.Limit:
                    citems = new System.Drawing.Rectangle[1];
                    citems[0] = new System.Drawing.Rectangle(bounds.X - h, bounds.Y + bounds.Height, h, h);
                    break;
                case ConfigSerializer.Token:
                    citems = new System.Drawing.Rectangle[1];
                    citems[0] = new System.Drawing.Rectangle(bounds.X - h, bounds.Y + bounds.Height / 2 - this.handleOffset, h, h);
                    break;
                default:
                    citems = new System.Drawing.Rectangle[1];
                    break;

            }

            return citems;
        }

        /// <summary>
        /// With any handle active, the frame is drawn 6 pixels larger on each side, so it passes
        /// through the centre of the corner handles. Bounds is then shrunk back, because handle
        /// positions are computed from the original rectangle. The handle brush is exposed on
        /// appearance.FormatReference only while the handles are drawn. It is cleared before the
        /// using block disposes the brush.
        /// </summary>
        internal virtual void GenerateDeployment(System.Drawing.Graphics g, System.Drawing.Rectangle bounds, PathVisualAppearance appearance)
        {
            if (this.handles != 0)
            {
                bounds.Inflate(this.handleOffset, this.handleOffset);
                if (appearance.Fill != null)
                {
                    g.FillRectangle(appearance.Fill, bounds);
                }
                if (appearance.Outline != null)
                {
                    g.DrawRectangle(appearance.Outline, bounds);
                }
                bounds.Inflate(-this.handleOffset, -this.handleOffset);

                System.Drawing.Rectangle[] citems = null;

                using (System.Drawing.SolidBrush brush = this.DisposeMethod(appearance))
                {
                    appearance.FormatReference = brush;

                    if (this.EditDialog)
                    {
                        citems = this.ViewVector(bounds, ConfigSerializer.ConnectionLimit);
                        this.InsertDisk(g, citems, appearance);
                    }
                    if (this.ToggleRegistry)
                    {
                        citems = this.ViewVector(bounds, ConfigSerializer.SingleConnection);
                        this.InsertDisk(g, citems, appearance);
                    }
                    if (this.UnregisterEmulator)
                    {
                        citems = this.ViewVector(bounds, ConfigSerializer.MultipleConnections);
                        this.InsertDisk(g, citems, appearance);
                    }
                    if (this.CloseMemory)
                    {
                        citems = this.ViewVector(bounds, ConfigSerializer.Timeout);
                        this.InsertDisk(g, citems, appearance);
                    }
                    if (this.ClearToolbox)
                    {
                        citems = this.ViewVector(bounds, ConfigSerializer.ConnectionString);
                        this.InsertDisk(g, citems, appearance);
                    }
                    if (this.ExitContext)
                    {
                        citems = this.ViewVector(bounds, ConfigSerializer.DriverPath);
                        this.InsertDisk(g, citems, appearance);
                    }
                    if (this.HideMethod)
                    {
                        citems = this.ViewVector(bounds, ConfigSerializer.Limit);
                        this.InsertDisk(g, citems, appearance);
                    }
                    if (this.TestPage)
                    {
                        citems = this.ViewVector(bounds, ConfigSerializer.Token);
                        this.InsertDisk(g, citems, appearance);
                    }
                    appearance.FormatReference = null;
                }
            }
            else
            {
                if (appearance.Fill != null)
                {
                    g.FillRectangle(appearance.Fill, bounds);
                }
                if (appearance.Outline != null)
                {
                    g.DrawRectangle(appearance.Outline, bounds);
                }
            }
        }

        /// <summary>
        /// Empty here, so nothing is drawn for a handle unless a derived class overrides these
        /// overloads.
        /// </summary>
        internal virtual void InsertDisk(System.Drawing.Graphics g, int x, int y, PathVisualAppearance appearance)
        {
        }

        internal virtual void InsertDisk(System.Drawing.Graphics g, System.Drawing.Rectangle[] citems, PathVisualAppearance appearance)
        {
        }
        /// <summary>
        /// Picks the handle style's concrete class and passes both integer arguments to its
        /// constructor unchanged. For any style other than Round, Square or Diamond it returns
        /// null.
        /// </summary>
        internal static DomainEventArgs AllocatePartition(ResizeHandleStyle border, int appearance,
            int type)
        {
            DomainEventArgs border2 = null;
            switch (border)
            {
                case ResizeHandleStyle.Round:
                    border2 = new AspectInfo(appearance, type);
                    break;
                case ResizeHandleStyle.Square:
                    border2 = new ConnectionTree(appearance, type);
                    break;
                case ResizeHandleStyle.Diamond:
                    border2 = new CommandToken(appearance, type);
                    break;
            }
            return border2;
        }
    }
}
