using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using MivaFen;

namespace MivaFen.View.Win
{
    /// <summary>
    /// Class that provides context menu for pdf document page. 
    /// </summary>
    internal class PartitionFactory
    {
        /// <summary>
        /// These keys are stored in each item's Tag to pick the action on click. They also prefix
        /// the embedded icon name, so "Delete" at zoom 150 loads "Delete150.png".
        /// </summary>
        private const string RotateClockwise = "Rotate90CW";
        private const string RotateCounterClockwise = "Rotate90CCW";
        private const string DeletePage = "Delete";

        /// <summary>
        /// Reference to current page.
        /// </summary>
        private PdfVisualPage[] pages;
        /// <summary>
        /// Reference to viewer.
        /// </summary>
        private OutlineEditor viewer;
        private int scaledZoom;

        /// <summary>
        /// Public constructor of class PartitionFactory.
        /// </summary>
        public PartitionFactory()
        {

        }

        /// <summary>
        /// Method that creates and initializes context pop-up menu for page.
        /// </summary>
        /// <param name="controller">Viewer.</param>
        /// <param name="pages">Current page.</param>
        /// <param name="zoom">Scaled zoom.</param>
        /// <returns>Initialized context menu.</returns>
        internal ContextMenuStrip HideBuilder(OutlineEditor controller, PdfVisualPage[] pages, int zoom)
        {
            // Set these fields before building the items, because GetMenuImage reads scaledZoom
            // and each item's Tag captures this.pages.
            this.scaledZoom = zoom;
            this.viewer = controller;
            this.pages = pages;

            ContextMenuStrip result = new ContextMenuStrip();
            result.ShowCheckMargin = false;
            result.ShowImageMargin = true;

            AddRotateClockwiseItem(result);
            AddRotateCounterClockwiseItem(result);

            // Delete is offered only when the viewer holds more pages than are selected, so this menu can
            // never remove the last page. Pages must be a List<ProcessService> or the cast throws.
            if (((List<ProcessService>)controller.Pages).Count > pages.Length)
            {
                AddDeleteItem(result);
            }

            return result;
        }

        /// <summary>
        /// Rotate clockwise menu item.
        /// </summary>
        /// <param name="contextMenu">Context menu.</param>
        private void AddRotateClockwiseItem(ContextMenuStrip contextMenu)
        {
            FormResolver cwMenuItem = new FormResolver();
            cwMenuItem.Image = this.GetMenuImage(RotateClockwise);
            cwMenuItem.Click += new EventHandler(this.OnMenuItemClick);

            // Tag layout is [0] the pages to act on, [1] the operation key, [2] extra data (null
            // here). OnMenuItemClick reads these exact positions.
            cwMenuItem.Tag = new object[] { this.pages, RotateClockwise, null };
            int j = contextMenu.Items.Add(cwMenuItem);
        }

        /// <summary>
        /// Rotate counter clockwise menu item.
        /// </summary>
        /// <param name="contextMenu">Context menu.</param>
        private void AddRotateCounterClockwiseItem(ContextMenuStrip contextMenu)
        {
            FormResolver ccwMenuItem = new FormResolver();
            ccwMenuItem.Image = this.GetMenuImage(RotateCounterClockwise);
            ccwMenuItem.Click += new EventHandler(this.OnMenuItemClick);

            ccwMenuItem.Tag = new object[] { this.pages, RotateCounterClockwise, null };
            int k = contextMenu.Items.Add(ccwMenuItem);
        }

        /// <summary>
        /// Delete menu item.
        /// </summary>
        /// <param name="contextMenu">Context menu.</param>
        private void AddDeleteItem(ContextMenuStrip contextMenu)
        {
            FormResolver deleteMenuItem = new FormResolver();
            deleteMenuItem.Image = this.GetMenuImage(DeletePage);
            deleteMenuItem.Click += new EventHandler(this.OnMenuItemClick);

            deleteMenuItem.Tag = new object[] { this.pages, DeletePage, null };
            int j = contextMenu.Items.Add(deleteMenuItem);
        }

        /// <summary>
        /// Method that is executed when context page menu item is selected.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void OnMenuItemClick(object sender, EventArgs e)
        {
            // This depends on the three-slot Tag layout written when the items were built.
            object[] evt = ((sender as ToolStripItem).Tag as object[]);
            PdfVisualPage[] pages = (evt[0] as PdfVisualPage[]);
            String operation = (evt[1] as String);
            object extraData = evt[2];

            if (operation == RotateClockwise)
            {
                for (int pageCount = 0; pageCount < pages.Length; pageCount++)
                {
                    // Wraps a full turn back to 0, e.g. 270 + 90 = 360 becomes 0. Inputs of 0, 90,
                    // 180 or 270 stay in that set.
                    int rotation = pages[pageCount].Rotation + 90;
                    if (rotation >= 360)
                    {
                        rotation -= 360;
                    }
                    pages[pageCount].Rotation = rotation;
                }
            }
            else if (operation == RotateCounterClockwise)
            {
                for (int pageCount = 0; pageCount < pages.Length; pageCount++)
                {
                    // Wraps below zero, e.g. 0 - 90 = -90 becomes 270.
                    int rotation = pages[pageCount].Rotation - 90;
                    if (rotation < 0)
                    {
                        rotation += 360;
                    }
                    pages[pageCount].Rotation = rotation;
                }
            }
            else if (operation == DeletePage)
            {
                // Pages are deleted in reverse array order. The reversal is in place, so the array
                // held in the Tag and by the caller is reversed as well.
                Array.Reverse(pages);
                for (int pageCount = 0; pageCount < pages.Length; pageCount++)
                {
                    this.viewer.DeletePageWithEvents(pages[pageCount]);
                }
            }
        }

        /// <summary>
        /// Returns image for page context menu.
        /// </summary>
        /// <param name="imageName">Image name.</param>
        /// <returns>Icon image.</returns>
        private Bitmap GetMenuImage(String imageName)
        {
            // Icon set by zoom: below 149 uses the 100 set, 149 to 198 uses 150, and 199 and above
            // uses 200.
            String zoomRatio = "100";
            if (this.scaledZoom < 149)
            {
                zoomRatio = "100";
            }
            else if (this.scaledZoom < 199)
            {
                zoomRatio = "150";
            }
            else
            {
                zoomRatio = "200";
            }
            imageName = imageName + zoomRatio + ".png";
            // The resource name is the namespace folder plus e.g. "Rotate90CW200.png".
            // GetManifestResourceStream returns null when no such resource is embedded.
            using (System.IO.Stream resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("MivaFen.View.Win.Images.Pages." + imageName))
            {
                // Integer division runs before the float conversion, e.g. zoom 150 gives 144 DPI
                // and zoom 133 gives 127, not 127.68.
                float resolution = 96 * this.scaledZoom / 100;
                Bitmap currentImage = (Bitmap)Bitmap.FromStream(resourceStream);
                currentImage.SetResolution(resolution, resolution);
                return currentImage;
            }
        }
    }
}
