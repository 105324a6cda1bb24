/*
 * Builds the right-click menu for one page view and carries out its commands. MakeContextMenu
 * stores the view, page and zoom in fields that the item builders and LoadIcon read, so those
 * fields are set before any item is made. Each item carries its page and action name in its Tag,
 * and Activate reads them back on click to rotate the page or pass it to the view's ShowEditor.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Drawing.Drawing2D;

namespace MivaFen.View.Win
{
    class DomainResolver
    {
        private const string RotateClockwiseAction = "Rotate90CW";
        private const string RotateCounterClockwiseAction = "Rotate90CCW";
        private const string DeletePageAction = "Delete";

        public DomainResolver()
        {

        }

        private PdfVisualPage activePage;

        private PdfDocumentView wrapper;

        private int uiZoom;

        internal ContextMenuStrip MakeContextMenu(PdfDocumentView wrapper, PdfVisualPage contextPage, int uiZoom)
        {
            this.uiZoom = uiZoom;
            this.wrapper = wrapper;
            this.activePage = contextPage;

            var contextMenu = new ContextMenuStrip();
            contextMenu.ShowCheckMargin = false;
            contextMenu.ShowImageMargin = true;
            
            this.CreateClockwiseRotateButton(contextMenu);
            this.CreateCounterClockwiseRotateButton(contextMenu);

            // The delete item is offered only when the view's DisposeXmlFile collection holds more
            // than one entry.
            if (wrapper.DisposeXmlFile.Count > 1)
            {
                this.CreateDeletePageButton(contextMenu);
            }

            return contextMenu;
        }

        private void CreateClockwiseRotateButton(ContextMenuStrip parentStrip)
        {
            var itm = new EmulatorDesigner();
            itm.Image = (Image)this.LoadIcon(RotateClockwiseAction);
            itm.Click += new EventHandler(this.Activate);
            // Tag layout read by Activate: page at index 0 and action name at index 1; index 2 is
            // not read.
            itm.Tag = new object[] { this.activePage, RotateClockwiseAction, null };
            parentStrip.Items.Add(itm);
        }

        private void CreateCounterClockwiseRotateButton(ContextMenuStrip parentStrip)
        {
            var itm = new EmulatorDesigner();
            itm.Image = (Image)this.LoadIcon(RotateCounterClockwiseAction);
            itm.Click += new EventHandler(this.Activate);
            itm.Tag = new object[] { this.activePage, RotateCounterClockwiseAction, null };
            parentStrip.Items.Add(itm);
        }

        private void CreateDeletePageButton(ContextMenuStrip parentStrip)
        {
            var itm = new EmulatorDesigner();
            itm.Image = (Image)this.LoadIcon(DeletePageAction);
            itm.Click += new EventHandler(this.Activate);
            itm.Tag = new object[] { this.activePage, DeletePageAction, null };
            parentStrip.Items.Add(itm);
        }

        /// <summary>
        /// The page comes from the clicked item's Tag, but the view comes from the field, which
        /// holds whatever was passed to the latest MakeContextMenu call.
        /// </summary>
        private void Activate(object sender, EventArgs e)
        {
            object[] ctx = (sender as ToolStripItem).Tag as object[];
            PdfVisualPage vpage = ctx[0] as PdfVisualPage;
            string action = ctx[1] as string;
			
            if (action == RotateClockwiseAction)
            {
                // Rotation steps by 90 and wraps into 0 to 359: 270 becomes 0 here, and 0 becomes
                // 270 in the counter-clockwise branch.
                int rot = vpage.Rotation + 90;
                if (rot >= 360)
                {
                    rot -= 360;
                }
                vpage.Rotation = rot;
            }
            else if (action == RotateCounterClockwiseAction)
            {
                int rot = vpage.Rotation - 90;
                if (rot < 0)
                {
                    rot += 360;
                }
                vpage.Rotation = rot;
            }
            else if (action == DeletePageAction)
            {
				this.wrapper.ShowEditor(vpage);
            }
        }

        /// <summary>
        /// Chooses a 16, 24 or 32 pixel icon for zoom below 149, below 199, or higher, and loads it
        /// from an embedded resource. At zoom 150 the name is MivaFen.View.Win.Rotate90CW24x24.png.
        /// </summary>
        private Bitmap LoadIcon(string key)
        {
            string size = "16";
            if (this.uiZoom < 149)
            {
                size = "16";
            }
            else if (this.uiZoom < 199)
            {
                size = "24";
            }
            else
            {
                size = "32";
            }

            key = key + size + "x" + size + ".png";

            using (Stream ms = Assembly.GetExecutingAssembly().GetManifestResourceStream("MivaFen.View.Win." + key))
            {
                // The division is done on integers before the result becomes a float: zoom 150
                // gives 144 dpi, and zoom 133 gives 127.
                float res = 96 * this.uiZoom / 100;
                Bitmap bm = (Bitmap)Image.FromStream(ms);
                bm.SetResolution(res, res);
                return bm;
            }
        }
    }
}
