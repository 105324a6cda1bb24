/*
 * Builds the context menu for a document outline view and carries out the chosen outline command.
 * DisconnectView must be called first: it measures the screen DPI and stores the view and the
 * target item in fields. The builders use those fields for tags and icons, and the click handler
 * uses them to reach the view. The menu always has an Add item; when an item is targeted it also
 * gets a Delete item and an Edit submenu holding text edit, a visual style submenu of four styles
 * and a colour submenu of sixteen swatches. Every clickable entry carries an object[] tag {outline
 * item, command name, value} and routes its click to ResolveTeltanex, which switches on the
 * command name.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering;

namespace MivaFen.View.Win
{
    internal class DockingPaneDictionary
    {
        /// <summary>
        /// Command names double as tag keys and as base names of the embedded icon resources.
        /// </summary>
        const string OutlineItemAdd = "OutlineItemAdd";
        const string OutlineItemEdit = "OutlineItemEdit";
        const string OutlineItemDelete = "OutlineItemDelete";
        const string OutlineItemColor = "OutlineItemColor";
        const string OutlineItemVisualStyle = "OutlineItemVisualStyle";
        const string OutlineItemVisualStyleBold = "OutlineItemVisualStyleBold";
        const string OutlineItemVisualStyleItalic = "OutlineItemVisualStyleItalic";
        const string OutlineItemVisualStyleBoldItalic = "OutlineItemVisualStyleBoldItalic";
        const string OutlineItemVisualStyleRegular = "OutlineItemVisualStyleRegular";
        const string OutlineItemTextEdit = "OutlineItemTextEdit";

        PdfVisualOutlineItem outlineItem;
        PdfDocumentOutlineView documentOutlineView;

        /// <summary>
        /// Screen scale in percent, where 100 means 96 DPI; it stays 100 when it cannot be
        /// measured.
        /// </summary>
        int dpiSize;

        public DockingPaneDictionary()
        {
        }

        internal ContextMenuStrip DisconnectView(PdfDocumentOutlineView documentOutlineView, PdfVisualOutlineItem outlineItem)
        {
            dpiSize = 100;
            // Any failure to create the graphics or read the DPI is swallowed, leaving dpiSize at
            // 100.
            try
            {
                using (System.Drawing.Graphics g = documentOutlineView.CreateGraphics())
                {
                    // The division is done in float: a 144 DPI screen gives 144 / 96 * 100 = 150,
                    // and 120 DPI gives 125.
                    dpiSize = (int)(g.DpiX / 96 * 100);
                }
            }
            catch
            {
            }

            this.documentOutlineView = documentOutlineView;

            this.outlineItem = outlineItem;

            ContextMenuStrip contextMenu = new ContextMenuStrip();
            contextMenu.ShowCheckMargin = false;
            contextMenu.ShowImageMargin = true;

            DisconnectClient(contextMenu);

            // With no outline item targeted, only Add is offered; Edit and Delete need an item.
            if (outlineItem != null)
            {
                ExtractConfig(contextMenu);

                ListClient(contextMenu);
            }

            return contextMenu;
        }

        private void DisconnectClient(ContextMenuStrip contextMenu)
        {
            OutlineOptions menuItem1 = new OutlineOptions();
            menuItem1.Image = CleanDialog(OutlineItemAdd);
            menuItem1.Click += new EventHandler(ResolveTeltanex);
            // Add can be clicked with a null outline item; the handler passes it on as is.
            menuItem1.Tag = new object[] { outlineItem, OutlineItemAdd, null };

            int i1 = contextMenu.Items.Add(menuItem1);
        }

        private void ExtractConfig(ContextMenuStrip contextMenu)
        {
            // The Edit entry has no click handler of its own; it only opens its submenu, whose
            // entries are text edit, then visual style, then colour.
            OutlineOptions menuItem1 = new OutlineOptions();
            menuItem1.Image = CleanDialog(OutlineItemEdit);
            FormatDisk(menuItem1);
            ListFile(menuItem1);
            OrderOptions(menuItem1);

            int i1 = contextMenu.Items.Add(menuItem1);
        }

        private void NavigateMemory(ToolStripMenuItem menuItem1, string Tag)
        {
            // Sixteen named colours in four groups of four; each becomes a swatch entry carrying
            // the same command tag.
            IncreaseControl(menuItem1, Tag, Color.Black, "Black");
            IncreaseControl(menuItem1, Tag, Color.White, "White");
            IncreaseControl(menuItem1, Tag, Color.Gray, "Gray");
            IncreaseControl(menuItem1, Tag, Color.Silver, "Silver");

            IncreaseControl(menuItem1, Tag, Color.Maroon, "Maroon");
            IncreaseControl(menuItem1, Tag, Color.Red, "Red");
            IncreaseControl(menuItem1, Tag, Color.Purple, "Purple");
            IncreaseControl(menuItem1, Tag, Color.Fuchsia, "Fuchsia");

            IncreaseControl(menuItem1, Tag, Color.Green, "Green");
            IncreaseControl(menuItem1, Tag, Color.Lime, "Lime");
            IncreaseControl(menuItem1, Tag, Color.Olive, "Olive");
            IncreaseControl(menuItem1, Tag, Color.Yellow, "Yellow");

            IncreaseControl(menuItem1, Tag, Color.Navy, "Navy");
            IncreaseControl(menuItem1, Tag, Color.Blue, "Blue");
            IncreaseControl(menuItem1, Tag, Color.Teal, "Teal");
            IncreaseControl(menuItem1, Tag, Color.Aqua, "Aqua");
        }

        private void IncreaseControl(ToolStripMenuItem menuItem1, string Tag, Color color, string colorName)
        {
            // The swatch item paints the colour itself; the text set below is its name.
            RegistrySettings colorMenuItem = new RegistrySettings(color);
            colorMenuItem.Text = colorName;
            colorMenuItem.Click += new EventHandler(ResolveTeltanex);
            // The value slot holds the boxed Color, which the handler unboxes in the
            // OutlineItemColor case.
            colorMenuItem.Tag = new object[] { outlineItem, Tag, color };
            menuItem1.DropDownItems.Add(colorMenuItem);
        }

        private void OrderOptions(ToolStripMenuItem menuItem1)
        {
            OutlineOptions visualStyleMenuItem = new OutlineOptions();

            visualStyleMenuItem.Image = CleanDialog(OutlineItemColor);

            // OutlineItemColor names both this submenu's icon and the command that every swatch
            // sends.
            NavigateMemory(visualStyleMenuItem, OutlineItemColor);

            menuItem1.DropDownItems.Add(visualStyleMenuItem);
        }

        private void ListFile(ToolStripMenuItem menuItem1)
        {
            OutlineOptions visualStyleMenuItem = new OutlineOptions();

            visualStyleMenuItem.Image = CleanDialog(OutlineItemVisualStyle);

            ResolveConfig(visualStyleMenuItem, OutlineItemVisualStyleRegular, PdfOutlineItemVisualStyle.Regular);
            ResolveConfig(visualStyleMenuItem, OutlineItemVisualStyleBold, PdfOutlineItemVisualStyle.Bold);
            ResolveConfig(visualStyleMenuItem, OutlineItemVisualStyleItalic, PdfOutlineItemVisualStyle.Italic);
            ResolveConfig(visualStyleMenuItem, OutlineItemVisualStyleBoldItalic, PdfOutlineItemVisualStyle.BoldItalic);

            int i1 = menuItem1.DropDownItems.Add(visualStyleMenuItem);
        }

        private void ResolveConfig(ToolStripMenuItem menuItem1, string Tag, PdfOutlineItemVisualStyle value)
        {
            OutlineOptions styleMenuItem = new OutlineOptions();

            // The icon uses the style-specific name, such as OutlineItemVisualStyleBold. The tag's
            // command is the shared OutlineItemVisualStyle with the enum value in the value slot,
            // so one handler case covers all four styles.
            styleMenuItem.Image = CleanDialog(Tag);

            styleMenuItem.Click += new EventHandler(ResolveTeltanex);
            styleMenuItem.Tag = new object[] { outlineItem, OutlineItemVisualStyle, value };

            int i1 = menuItem1.DropDownItems.Add(styleMenuItem);
        }

        private void FormatDisk(ToolStripMenuItem menuItem1)
        {
            OutlineOptions menuItemText = new OutlineOptions();

            menuItemText.Image = CleanDialog(OutlineItemTextEdit);
            menuItemText.Click += new EventHandler(ResolveTeltanex);
            menuItemText.Tag = new object[] { outlineItem, OutlineItemTextEdit, null };

            int i1 = menuItem1.DropDownItems.Add(menuItemText);
        }

        private void ListClient(ContextMenuStrip contextMenu)
        {
            OutlineOptions menuItem1 = new OutlineOptions();
            menuItem1.Image = CleanDialog(OutlineItemDelete);
            menuItem1.Click += new EventHandler(ResolveTeltanex);
            menuItem1.Tag = new object[] { outlineItem, OutlineItemDelete, null };

            int i1 = contextMenu.Items.Add(menuItem1);
        }

        private void ResolveTeltanex(object sender, EventArgs e)
        {
            // Tag layout is {outline item, command, value}; value is null except for colour and
            // visual style entries.
            object[] tags = (sender as ToolStripItem).Tag as object[];
            PdfVisualOutlineItem outlineItem = tags[0] as PdfVisualOutlineItem;
            string message = tags[1] as string;
            object value = tags[2];

            switch (message)
            {
                case OutlineItemAdd:
                    {
                        DatabaseProvider outlineTextEdit = new DatabaseProvider();

                        // The title is set to the command name string OutlineItemTextEdit.
                        outlineTextEdit.Title = OutlineItemTextEdit;

                        // A go-to action is attached only when the view has both a document view
                        // and a document; otherwise the new item is created without an action.
                        if (documentOutlineView.DocumentView != null)
                        {
                            if (documentOutlineView.DocumentView.Document != null)
                            {
                                Destinations.PdfPageDirectDestination directDestination = new Destinations.PdfPageDirectDestination();
                                // The document view's PageNumber is used directly as the index
                                // into Pages, giving a destination for the page currently shown.
                                directDestination.Page = documentOutlineView.DocumentView.Document.Pages[documentOutlineView.DocumentView.PageNumber].Page;

                                Actions.PdfGoToAction goToAction = new Actions.PdfGoToAction();
                                goToAction.Destination = directDestination;

                                outlineTextEdit.Action = goToAction;
                            }
                        }

                        // The new item and the target item, which is null when the menu was opened
                        // without one, are handed to the view's ExtractConfig.
                        documentOutlineView.ExtractConfig(outlineItem, outlineTextEdit);
                    }
                    break;
                case OutlineItemTextEdit:
                    documentOutlineView.ListFile(outlineItem);
                    break;
                case OutlineItemColor:
                    {
                        Color color = (Color)value;
                        // Only red, green and blue are copied and the alpha channel is dropped;
                        // Color.Teal, for example, becomes (0, 128, 128).
                        outlineItem.Color = new PdfRgbColor(color.R, color.G, color.B);
                        break;
                    }
                case OutlineItemVisualStyle:
                    PdfOutlineItemVisualStyle visualStyle = (PdfOutlineItemVisualStyle)value;
                    outlineItem.VisualStyle = visualStyle;
                    break;
                case OutlineItemDelete:
                    // Deletion is delegated to the view's NavigateMemory.
                    documentOutlineView.NavigateMemory(outlineItem);
                    break;
            }
        }

        private Bitmap CleanDialog(string fileName)
        {
            string dpiSizeString = "_100dpi";

            // Buckets: below 149 uses _100dpi, 149 to 198 uses _150dpi, 199 and up uses _200dpi; a
            // dpiSize of 150 selects "OutlineItemAdd_150dpi.png" for the Add icon.
            if (dpiSize < 100 + 49)
                dpiSizeString = "_100dpi";
            else if (dpiSize < 100 + 99)
                dpiSizeString = "_150dpi";
            else
                dpiSizeString = "_200dpi";

            fileName += dpiSizeString + ".png";

            Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("MivaFen.View.Win.Resources.Win." + fileName);

            using (stream)
            {
                // The arithmetic is done in integers: a dpiSize of 125 gives 96 * 125 / 100 = 120.
                float dpi = 96 * dpiSize / 100;

                Bitmap bitmap = (Bitmap)Image.FromStream(stream);
                bitmap.SetResolution(dpi, dpi);

                return bitmap;
            }
        }
    }
}
