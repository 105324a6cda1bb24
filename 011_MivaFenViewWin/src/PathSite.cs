/*
 * Builds the context menu for one page of the document view. The menu has an item that turns the
 * page by +90 degrees, one that turns it by −90, and, when the viewer's CloseImage holds more than
 * one entry, one that passes the page to the viewer's ReplacePage. BuildPage stores the viewer,
 * page and zoom in fields that the Add methods and GetImage then read. Each item carries its page
 * and command string in Tag, and one shared click handler dispatches on that string. Item icons
 * come from embedded resources, with a variant chosen and a DPI set by the zoom percentage.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.IO;

namespace MivaFen.View.Win
{
    internal class PathSite
    {
        private const string rotPageCW = "Rotate90CW";
        private const string rotPageCCW = "Rotate90CCW";
        private const string locationDelete = "Delete";
        private PdfVisualPage pdfPage;
        private PdfDocumentView pdfViewer;
        /// <summary>
        /// Item size as a percentage: it chooses the icon resource variant and scales the icon DPI
        /// from 96.
        /// </summary>
        private int imageZoom;

        public PathSite() { }

        internal ContextMenuStrip BuildPage(PdfDocumentView pdfViewer, PdfVisualPage pdfPage, int itemSizePercentage)
        {
            imageZoom = itemSizePercentage;
            this.pdfViewer = pdfViewer;
            this.pdfPage = pdfPage;
            ContextMenuStrip context = new ContextMenuStrip();
            context.ShowCheckMargin = false;
            context.ShowImageMargin = true;

            AddRotate(context);
            AddRotateCCW(context);
            // The third item is added only with at least two entries, so a one-entry viewer offers
            // just the two rotate items.
            if (pdfViewer.CloseImage.Count > 1)
            {
                AddDelete(context);
            }

            return context;
        }

        private void AddRotate(ContextMenuStrip context)
        {
            TextFileInfo menuItem = new TextFileInfo();
            menuItem.Image = (Bitmap)GetImage(ClientToken.ConnectStream(5317));
            menuItem.Click += new EventHandler(MenuItem_Click);
            // Tag layout read by MenuItem_Click: [0] the page, [1] the command string that also
            // names the icon resource, [2] unused null.
            menuItem.Tag = new object[] { pdfPage, ClientToken.ConnectStream(5317), null };
            context.Items.Add(menuItem);
        }

        private void AddRotateCCW(ContextMenuStrip context)
        {
            TextFileInfo menuItem = new TextFileInfo();
            menuItem.Image = (Bitmap)GetImage(ClientToken.ConnectStream(5338));
            menuItem.Click += new EventHandler(MenuItem_Click);
            menuItem.Tag = new object[] { pdfPage, ClientToken.ConnectStream(5338), null };
            context.Items.Add(menuItem);
        }

        private void AddDelete(ContextMenuStrip context)
        {
            TextFileInfo menuItem = new TextFileInfo();
            menuItem.Image = (Bitmap)GetImage(ClientToken.ConnectStream(3819));
            menuItem.Click += new EventHandler(MenuItem_Click);
            menuItem.Tag = new object[] { pdfPage, ClientToken.ConnectStream(3819), null };
            context.Items.Add(menuItem);
        }

        /// <summary>
        /// The command is compared with string ==, which checks the value, so the string rebuilt
        /// here matches the one stored in Tag.
        /// </summary>
        private void MenuItem_Click(object sender, EventArgs e)
        {
            object[] o = (sender as ToolStripItem).Tag as object[];
            PdfVisualPage pdfPage = o[0] as PdfVisualPage;
            string command = o[1] as string;

            if (command == ClientToken.ConnectStream(5317))
            {
                // Keeps Rotation within 0 to 270: 270 + 90 = 360 wraps to 0.
                int rot = pdfPage.Rotation + 90;
                if (rot >= 360)
                {
                    rot -= 360;
                }
                pdfPage.Rotation = rot;
            }
            else if (command == ClientToken.ConnectStream(5338))
            {
                // Wraps below zero the other way: 0 − 90 = −90 becomes 270.
                int rot = pdfPage.Rotation - 90;
                if (rot < 0)
                {
                    rot += 360;
                }
                pdfPage.Rotation = rot;
            }
            else if (command == ClientToken.ConnectStream(3819))
            {
                pdfViewer.ReplacePage(pdfPage);
            }
        }


        /// <summary>
        /// Loads an icon by building a manifest resource name from a prefix, the command name, a
        /// zoom suffix and an ending.
        /// </summary>
        private Bitmap GetImage(string resname)
        {
            string assemblyName = ClientToken.ConnectStream(5172);
            // Zoom below 149 uses the first suffix, 149 to 198 the second, and 199 or more the
            // third.
            if (this.imageZoom < 149)
            {
                assemblyName = ClientToken.ConnectStream(5172);
            }
            else if (this.imageZoom < 199)
            {
                assemblyName = ClientToken.ConnectStream(5179);
            }
            else
            {
                assemblyName = ClientToken.ConnectStream(5186);
            }

            resname = resname + assemblyName + ClientToken.ConnectStream(5193);

            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(ClientToken.ConnectStream(5202) + resname))
            {
                // The division is done in integers before the value becomes a float: zoom 150
                // gives 144, and zoom 133 gives 127.
                float res = 96 * imageZoom / 100;
                Bitmap img;
                using (Image src = Image.FromStream(stream))
                {
                    // Copies the decoded image into a new Bitmap so the result stays usable after
                    // the source image and stream are disposed.
                    img = new Bitmap(src);
                }
                img.SetResolution(res, res);
                return img;
            }
        }
    }
}
