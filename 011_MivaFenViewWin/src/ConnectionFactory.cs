/*
 * Builds an image-only context menu of page commands for a given set of pages, and applies the
 * chosen command when an item is clicked. The commands are rotate clockwise, rotate
 * counterclockwise and, when the manager holds more than one page, delete. IncreaseStream must run
 * first: it stores the pages, the manager and the DPI size in fields that the item builders, the
 * click handler and the icon loader read later. Each item carries an object[] tag of {pages,
 * command name, null}, and the single click handler ReplaceMenuItem switches on the command name.
 * Icons are embedded PNG resources chosen by DPI bucket.
 */
using System;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using MivaFen;
using System.Reflection;

namespace MivaFen.View.Win
{
    internal class ConnectionFactory
    {
        /// <summary>
        /// Each command name is both the tag key matched in ReplaceMenuItem and the base name of
        /// its icon resource.
        /// </summary>
        const string Rotate90CW = "Rotate90CW";
        const string Rotate90CCW = "Rotate90CCW";
        const string Delete = "Delete";

        PdfVisualPage[] pages;
        MenuItemManager toolStrip;

        /// <summary>
        /// Display scale in percent, where 100 means 96 DPI; it picks the icon variant and the
        /// bitmap resolution.
        /// </summary>
        int dpiSize;

        public ConnectionFactory()
        {
        }

        internal ContextMenuStrip IncreaseStream(MenuItemManager toolStrip, PdfVisualPage[] pages, int dpiSize)
        {
            this.dpiSize = dpiSize;

            this.toolStrip = toolStrip;
            this.pages = pages;

            ContextMenuStrip contextMenu = new ContextMenuStrip();
            contextMenu.ShowCheckMargin = false;
            contextMenu.ShowImageMargin = true;

            ProcessResource(contextMenu);

            DetachPane(contextMenu);

            // The delete item is added only when the manager holds more than one page.
            if (toolStrip.Pages.Count > 1)
            {
                ReplaceEmulator(contextMenu);
            }

            return contextMenu;
        }

        private void ProcessResource(ContextMenuStrip contextMenu)
        {
            OutlineOptions menuItem = new OutlineOptions();

            menuItem.Image = PublishDatabase(Rotate90CW);
            menuItem.Click += new EventHandler(ReplaceMenuItem);

            // All three items share the same pages array through their tags.
            menuItem.Tag = new object[] { pages, Rotate90CW, null };

            contextMenu.Items.Add(menuItem);
        }

        private void DetachPane(ContextMenuStrip contextMenu)
        {
            OutlineOptions menuItem = new OutlineOptions();

            menuItem.Image = PublishDatabase(Rotate90CCW);
            menuItem.Click += new EventHandler(ReplaceMenuItem);

            menuItem.Tag = new object[] { pages, Rotate90CCW, null };

            int i1 = contextMenu.Items.Add(menuItem);
        }

        private void ReplaceEmulator(ContextMenuStrip contextMenu)
        {
            OutlineOptions menuItem = new OutlineOptions();

            menuItem.Image = PublishDatabase(Delete);
            menuItem.Click += new EventHandler(ReplaceMenuItem);

            menuItem.Tag = new object[] { pages, Delete, null };

            int i1 = contextMenu.Items.Add(menuItem);
        }

        private void ReplaceMenuItem(object sender, EventArgs e)
        {
            // Tag layout is {pages, command, value}; the items built here always leave value null.
            object[] tags = (sender as ToolStripItem).Tag as object[];
            PdfVisualPage[] pages = tags[0] as PdfVisualPage[];
            string message = tags[1] as string;
            object value = tags[2];

            switch (message)
            {
                case Rotate90CW:
                    {
                        for (int i = 0; i < pages.Length; i++)
                        {
                            // Rotation wraps into 0..359: 270 + 90 = 360 becomes 0.
                            int rotation = pages[i].Rotation + 90;
                            if (rotation >= 360)
                                rotation -= 360;
                            pages[i].Rotation = rotation;
                        }
                    }
                    break;
                case Rotate90CCW:
                    {
                        for (int i = 0; i < pages.Length; i++)
                        {
                            // 0 - 90 = -90 wraps to 270.
                            int rotation = pages[i].Rotation - 90;
                            if (rotation < 0)
                                rotation += 360;
                            pages[i].Rotation = rotation;
                        }
                    }
                    break;
                case Delete:
                    // Reverses the array in place, so pages are deleted from the last element to
                    // the first; the reversed order stays in the array that every item's tag
                    // shares.
                    Array.Reverse(pages);
                    for (int i = 0; i < pages.Length; i++)
                    {
                        toolStrip.DeletePageWithEvents(pages[i]);
                    }
                    break;
            }
        }

        private Bitmap PublishDatabase(string fileName)
        {
            string dpiSizeString = "_100dpi";

            // Buckets: below 149 uses _100dpi, 149 to 198 uses _150dpi, 199 and up uses _200dpi.
            // So 125 gives _100dpi, and 150 gives the resource
            // "MivaFen.View.Win.Resources.Win.Rotate90CW_150dpi.png".
            if (dpiSize < 100 + 49)
                dpiSizeString = "_100dpi";
            else if (dpiSize < 100 + 99)
                dpiSizeString = "_150dpi";
            else
                dpiSizeString = "_200dpi";

            fileName += dpiSizeString + ".png";

            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("MivaFen.View.Win.Resources.Win." + fileName))
            {
                // The arithmetic is done in integers before the float conversion: a dpiSize of 150
                // gives 96 * 150 / 100 = 144.
                float dpi = 96 * dpiSize / 100;

                using (Image image = Image.FromStream(stream))
                {
                    // Copying into a new Bitmap gives an image that does not depend on the stream,
                    // which is disposed when the using block ends.
                    Bitmap bitmap = new Bitmap(image);
                    bitmap.SetResolution(dpi, dpi);

                    return bitmap;
                }
            }
        }
    }
}
