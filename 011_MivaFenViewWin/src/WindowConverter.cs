/*
 * Builds a right-click context menu for one annotation on a PDF page view and applies whatever
 * entry the user clicks back to that annotation. LoadActivator stores the view, the annotation and
 * the screen dpi in fields, then picks a Build*Menu by annotation type; each of those composes
 * shared Add* helpers, and a delete entry is appended last. Every clickable entry carries an
 * object[] Tag of {annotation, command string, value}, and all of them share one click handler,
 * OnMenuItemClick. That handler deletes through the view, or dispatches by annotation type to an
 * Apply*Command method that matches the command string and writes the value into annotation
 * properties. Menu images come from embedded resources picked by dpi in LoadImage, so the dpi
 * field must be set before any Add* helper runs.
 */
using System;
using MivaFen.View.Annotations;
using MivaFen.Annotations;
using System.Windows.Forms;
using MivaFen.Graphics;
using System.Drawing;
using MivaFen.View.Forms;
using System.Reflection;
using System.Drawing.Drawing2D;
using System.IO;

namespace MivaFen.View.Win
{
    /// <summary>
    /// Holds the state of the most recent LoadActivator call. Menus it built earlier keep their own
    /// annotation in item Tags, but deletes from any of them go through whichever view the last
    /// call stored.
    /// </summary>
    internal class WindowConverter
    {
        /// <summary>
        /// Annotation the menu under construction targets. It is copied into each item's Tag at
        /// build time and read by the icon, stamp and line-symbol menus to show the current
        /// setting.
        /// </summary>
        private PdfVisualAnnotation visualAnnotation;
        /// <summary>
        /// View whose DisposeCommand removes the annotation when the delete entry is clicked.
        /// </summary>
        private PdfDocumentView documentView;
        /// <summary>
        /// Screen dpi that LoadImage uses to pick an image size and set bitmap resolution, with 100
        /// treated as the baseline: dpi 150 gives bitmaps tagged 144 dpi.
        /// </summary>
        private int dpi;

        public WindowConverter()
        {
        }

        /// <summary>
        /// Returns a new menu whose entries depend on annotation.Annotation.Type. The three fields
        /// must be assigned before the Build* call, because every Add* helper reads them, either to
        /// tag items with the annotation or to load dpi-dependent images.
        /// </summary>
        internal ContextMenuStrip LoadActivator(PdfDocumentView view, PdfVisualAnnotation annotation, int dpi)
        {
            this.dpi = dpi;
            this.documentView = view;
            this.visualAnnotation = annotation;

            // Only the image margin is shown, leaving room for the icon each item sets; check
            // marks are not used.
            ContextMenuStrip menu = new ContextMenuStrip();
            menu.ShowCheckMargin = false;
            menu.ShowImageMargin = true;

            // Types that share one editor are grouped. Polygon, polyline and cloud polygon all go
            // to BuildPolygonMenu, and square and cloud square go to BuildSquareMenu. Each is told
            // whether it is the cloud variant, so only that variant gets the cloud intensity
            // submenu.
            switch (annotation.Annotation.Type)
            {
                case PdfAnnotationType.Circle:
                    this.BuildCircleMenu(menu);
                    break;
                case PdfAnnotationType.FileAttachment:
                    this.BuildFileAttachmentMenu(menu);
                    break;
                case PdfAnnotationType.FreeText:
                    this.BuildFreeTextMenu(menu);
                    break;
                case PdfAnnotationType.Ink:
                    this.BuildInkMenu(menu);
                    break;
                case PdfAnnotationType.Line:
                    this.BuildLineMenu(menu);
                    break;
                case PdfAnnotationType.Link:
                    this.BuildLinkMenu(menu);
                    break;
                case PdfAnnotationType.Polygon:
                case PdfAnnotationType.PolyLine:
                case PdfAnnotationType.CloudPolygon:
                    // The flag is true only for CloudPolygon; for Polygon and PolyLine the
                    // intensity submenu is left out.
                    this.BuildPolygonMenu(menu, annotation.Annotation.Type == PdfAnnotationType.CloudPolygon);
                    break;
                case PdfAnnotationType.RubberStamp:
                    this.BuildRubberStampMenu(menu);
                    break;
                case PdfAnnotationType.Square:
                case PdfAnnotationType.CloudSquare:
                    this.BuildSquareMenu(menu, annotation.Annotation.Type == PdfAnnotationType.CloudSquare);
                    break;
                case PdfAnnotationType.Text:
                    this.BuildTextMenu(menu);
                    break;
                case PdfAnnotationType.Widget:
                    this.BuildWidgetMenu(menu);
                    break;
                // Any other annotation type gets no editing entries, so the menu holds only the
                // delete item.
                default:
                    break;
            }

            // Added after the type-specific entries, so delete is always the last item, including
            // for unlisted types.
            AddDeleteItem(menu);

            return menu;
        }

        /// <summary>
        /// Adds the delete entry. Its Tag value slot is null because OnMenuItemClick handles this
        /// command before it reads a value.
        /// </summary>
        private void AddDeleteItem(ContextMenuStrip menu)
        {
            ActivityResolver deleteItem = new ActivityResolver();

            deleteItem.Image = (Image)this.LoadImage(AssistantEditor.ListMethod(3859));
            deleteItem.Click += this.OnMenuItemClick;
            // The command string is the same one used as the image resource name. OnMenuItemClick
            // compares against it to route to DisposeCommand.
            deleteItem.Tag = new object[] { this.visualAnnotation, AssistantEditor.ListMethod(3859), null };

            int deleteIndex = menu.Items.Add(deleteItem);
        }

        /// <summary>
        /// Circle menu order is contents, border style, border width, outline color, fill color,
        /// opacity; the border trio comes from AddBorderMenus.
        /// </summary>
        private void BuildCircleMenu(ContextMenuStrip menu)
        {
            this.AddContentsItem(menu);
            this.AddBorderMenus(menu);
            this.AddFillColorItem(menu);
            this.AddOpacityMenu(menu);
        }

        /// <summary>
        /// Form widgets get only border and fill entries; ApplyWidgetCommand likewise has no
        /// opacity branch.
        /// </summary>
        private void BuildWidgetMenu(ContextMenuStrip menu)
        {
            this.AddBorderMenus(menu);
            this.AddFillColorItem(menu);
        }

        /// <summary>
        /// File attachment menus start with the icon chooser and end with upload and download
        /// entries, which open file dialogs in ApplyFileAttachmentCommand.
        /// </summary>
        private void BuildFileAttachmentMenu(ContextMenuStrip menu)
        {
            this.AddAttachmentIconMenu(menu);
            this.AddContentsItem(menu);
            this.AddOutlineColorItem(menu);
            this.AddFillColorItem(menu);
            this.AddOpacityMenu(menu);
            this.AddUploadDocumentItem(menu);
            this.AddDownloadDocumentItem(menu);
        }

        /// <summary>
        /// Free text offers border width but not border style, so ApplyFreeTextCommand never
        /// receives the style command. Text color is offered only here.
        /// </summary>
        private void BuildFreeTextMenu(ContextMenuStrip menu)
        {
            this.AddBorderWidthMenu(menu);
            this.AddOutlineColorItem(menu);
            this.AddFillColorItem(menu);
            this.AddTextColorItem(menu);
        }

        /// <summary>
        /// Ink has no fill color entry, and ApplyInkCommand has no fill branch either.
        /// </summary>
        private void BuildInkMenu(ContextMenuStrip menu)
        {
            this.AddContentsItem(menu);
            this.AddBorderMenus(menu);
            this.AddOpacityMenu(menu);
        }

        /// <summary>
        /// Line menus lead with separate start and end symbol choosers, followed by the same
        /// entries a circle gets.
        /// </summary>
        private void BuildLineMenu(ContextMenuStrip menu)
        {
            this.AddLineStartMenu(menu);
            this.AddLineEndMenu(menu);
            this.AddContentsItem(menu);
            this.AddBorderMenus(menu);
            this.AddFillColorItem(menu);
            this.AddOpacityMenu(menu);
        }

        /// <summary>
        /// Links get only the three border entries.
        /// </summary>
        private void BuildLinkMenu(ContextMenuStrip menu)
        {
            this.AddBorderMenus(menu);
        }

        /// <summary>
        /// showIntensity is true only for cloud polygons; polygons and polylines share the rest of
        /// the layout.
        /// </summary>
        private void BuildPolygonMenu(ContextMenuStrip menu, bool showIntensity)
        {
            this.AddContentsItem(menu);
            this.AddBorderMenus(menu);
            this.AddFillColorItem(menu);
            this.AddOpacityMenu(menu);
            if (showIntensity) this.AddCloudIntensityMenu(menu);
        }

        /// <summary>
        /// The stamp chooser comes first. The fill color entry here sets the stamp's Color in
        /// ApplyRubberStampCommand.
        /// </summary>
        private void BuildRubberStampMenu(ContextMenuStrip menu)
        {
            this.AddStampMenu(menu);
            this.AddContentsItem(menu);
            this.AddFillColorItem(menu);
            this.AddOpacityMenu(menu);
        }

        /// <summary>
        /// Same layout as polygons; showIntensity is true only for cloud squares.
        /// </summary>
        private void BuildSquareMenu(ContextMenuStrip menu, bool showIntensity)
        {
            this.AddContentsItem(menu);
            this.AddBorderMenus(menu);
            this.AddFillColorItem(menu);
            this.AddOpacityMenu(menu);
            if (showIntensity) this.AddCloudIntensityMenu(menu);
        }

        /// <summary>
        /// Text annotations get an icon chooser plus contents, color and opacity entries.
        /// </summary>
        private void BuildTextMenu(ContextMenuStrip menu)
        {
            this.AddTextIconMenu(menu);
            this.AddContentsItem(menu);
            this.AddOutlineColorItem(menu);
            this.AddFillColorItem(menu);
            this.AddOpacityMenu(menu);
        }

        /// <summary>
        /// Fills a color submenu with 16 fixed colors. Every item carries the same commandName, so
        /// which property changes depends only on the parent entry that passed it in. For example,
        /// under the fill entry, the red item is tagged {annotation, fill command, Color.Red}.
        /// </summary>
        private void AddColorItems(ToolStripMenuItem menuItem, string commandName)
        {
            this.AddColorItem(menuItem, commandName, Color.Black, AssistantEditor.ListMethod(3872));
            this.AddColorItem(menuItem, commandName, Color.White, AssistantEditor.ListMethod(3883));
            this.AddColorItem(menuItem, commandName, Color.Gray, AssistantEditor.ListMethod(3894));
            this.AddColorItem(menuItem, commandName, Color.Silver, AssistantEditor.ListMethod(3903));
            this.AddColorItem(menuItem, commandName, Color.Maroon, AssistantEditor.ListMethod(3916));
            this.AddColorItem(menuItem, commandName, Color.Red, AssistantEditor.ListMethod(3929));
            this.AddColorItem(menuItem, commandName, Color.Purple, AssistantEditor.ListMethod(3936));
            this.AddColorItem(menuItem, commandName, Color.Fuchsia, AssistantEditor.ListMethod(3949));
            this.AddColorItem(menuItem, commandName, Color.Green, AssistantEditor.ListMethod(3964));
            this.AddColorItem(menuItem, commandName, Color.Lime, AssistantEditor.ListMethod(3975));
            this.AddColorItem(menuItem, commandName, Color.Olive, AssistantEditor.ListMethod(3984));
            this.AddColorItem(menuItem, commandName, Color.Yellow, AssistantEditor.ListMethod(3995));
            this.AddColorItem(menuItem, commandName, Color.Navy, AssistantEditor.ListMethod(4008));
            this.AddColorItem(menuItem, commandName, Color.Blue, AssistantEditor.ListMethod(4017));
            this.AddColorItem(menuItem, commandName, Color.Teal, AssistantEditor.ListMethod(4026));
            this.AddColorItem(menuItem, commandName, Color.Aqua, AssistantEditor.ListMethod(4035));
        }

        /// <summary>
        /// The OutlineInvoker is constructed from the color itself, while the visible text comes
        /// from colorName.
        /// </summary>
        private void AddColorItem(ToolStripMenuItem menuItem, string commandName, Color color, string colorName)
        {
            OutlineInvoker item = new OutlineInvoker(color);

            item.Text = colorName;
            item.Click += this.OnMenuItemClick;
            // The Color struct is boxed into the Tag and unboxed with a (Color) cast in the Apply*
            // methods.
            item.Tag = new object[] { this.visualAnnotation, commandName, color };

            menuItem.DropDownItems.Add(item);
        }

        /// <summary>
        /// One string serves as both image resource name and command name. The Apply* methods map
        /// it to border color, OutlineColor or BorderColor depending on the annotation type.
        /// </summary>
        private void AddOutlineColorItem(ContextMenuStrip menu)
        {
            ActivityResolver colorItem = new ActivityResolver();
            colorItem.Image = (Image)this.LoadImage(AssistantEditor.ListMethod(4044));

            this.AddColorItems(colorItem, AssistantEditor.ListMethod(4044));

            int colorIndex = menu.Items.Add(colorItem);
        }

        /// <summary>
        /// Fill command: mapped to InteriorColor for most types, BackgroundColor for widgets and
        /// Color for rubber stamps.
        /// </summary>
        private void AddFillColorItem(ContextMenuStrip menu)
        {
            ActivityResolver fillColorItem = new ActivityResolver();
            fillColorItem.Image = (Image)this.LoadImage(AssistantEditor.ListMethod(4069));

            this.AddColorItems(fillColorItem, AssistantEditor.ListMethod(4069));

            int fillColorIndex = menu.Items.Add(fillColorItem);
        }

        /// <summary>
        /// Text color command; only ApplyFreeTextCommand handles it.
        /// </summary>
        private void AddTextColorItem(ContextMenuStrip menu)
        {
            ActivityResolver textColorItem = new ActivityResolver();
            textColorItem.Image = (Image)this.LoadImage(AssistantEditor.ListMethod(4088));

            this.AddColorItems(textColorItem, AssistantEditor.ListMethod(4088));

            menu.Items.Add(textColorItem);
        }

        /// <summary>
        /// Unlike the other entries, the contents submenu holds an AspectTree built from the
        /// underlying annotation rather than clickable items. Nothing here sets a Tag or goes
        /// through OnMenuItemClick.
        /// </summary>
        private void AddContentsItem(ContextMenuStrip menu)
        {
            ActivityResolver contentsItem = new ActivityResolver();
            contentsItem.Image = (Image)this.LoadImage(AssistantEditor.ListMethod(4107));

            AspectTree contentsControl = new AspectTree(this.visualAnnotation.Annotation);
            contentsItem.DropDownItems.Add(contentsControl);

            int contentsIndex = menu.Items.Add(contentsItem);
        }

        /// <summary>
        /// Builds one icon choice. The image key is prefix plus icon name, while the Tag carries
        /// commandName (the shared name-change command) and the bare icon name, which
        /// ApplyTextCommand assigns to IconName.
        /// </summary>
        private void AddTextIconItem(ToolStripMenuItem menuItem, string commandName, string commandNamePrefix, string iconName)
        {
            ActivityResolver item = new ActivityResolver(true);

            item.Image = (Image)this.LoadImage(commandNamePrefix + iconName);
            item.Click += this.OnMenuItemClick;
            item.Tag = new object[] { this.visualAnnotation, commandName, iconName };

            menuItem.DropDownItems.Add(item);
        }

        /// <summary>
        /// Shows the annotation's current icon on the parent entry when it is one of the 15
        /// recognized names. Any other name, including null, leaves the default from
        /// ListMethod(4141), so the image key stays within the known set.
        /// </summary>
        private void AddTextIconMenu(ContextMenuStrip menu)
        {
            // Here commandName is only an image-name prefix; the sub-items are tagged with
            // ListMethod(4366) instead.
            string commandName = AssistantEditor.ListMethod(4124);
            string iconName = AssistantEditor.ListMethod(4141);

            // Relies on LoadActivator calling this only for Text annotations, so the cast target
            // matches.
            PdfVisualTextAnnotation ann = this.visualAnnotation as PdfVisualTextAnnotation;
            string currentIconName = ann.IconName;
            if ((currentIconName == AssistantEditor.ListMethod(4141)) ||
                (currentIconName == AssistantEditor.ListMethod(4150)) ||
                (currentIconName == AssistantEditor.ListMethod(4161)) ||
                (currentIconName == AssistantEditor.ListMethod(4172)) ||
                (currentIconName == AssistantEditor.ListMethod(4185)) ||
                (currentIconName == AssistantEditor.ListMethod(4198)) ||
                (currentIconName == AssistantEditor.ListMethod(4213)) ||
                (currentIconName == AssistantEditor.ListMethod(4228)) ||
                (currentIconName == AssistantEditor.ListMethod(4237)) ||
                (currentIconName == AssistantEditor.ListMethod(4246)) ||
                (currentIconName == AssistantEditor.ListMethod(4253)) ||
                (currentIconName == AssistantEditor.ListMethod(4278)) ||
                (currentIconName == AssistantEditor.ListMethod(4303)) ||
                (currentIconName == AssistantEditor.ListMethod(4322)) ||
                (currentIconName == AssistantEditor.ListMethod(4343)))
            {
                // Only the parent image reflects the current icon; the annotation itself is not
                // changed here.
                iconName = currentIconName;
            }

            ActivityResolver menuItem = new ActivityResolver();
            // The image key is the ListMethod(4124) prefix followed by the chosen icon name.
            menuItem.Image = (Image)this.LoadImage(commandName + iconName);

            // Offers the same 15 names the check above accepts, in a different display order.
            this.AddTextIconItem(menuItem, AssistantEditor.ListMethod(4366), commandName, AssistantEditor.ListMethod(4150));
            this.AddTextIconItem(menuItem, AssistantEditor.ListMethod(4366), commandName, AssistantEditor.ListMethod(4172));
            this.AddTextIconItem(menuItem, AssistantEditor.ListMethod(4366), commandName, AssistantEditor.ListMethod(4198));
            this.AddTextIconItem(menuItem, AssistantEditor.ListMethod(4366), commandName, AssistantEditor.ListMethod(4161));
            this.AddTextIconItem(menuItem, AssistantEditor.ListMethod(4366), commandName, AssistantEditor.ListMethod(4228));
            this.AddTextIconItem(menuItem, AssistantEditor.ListMethod(4366), commandName, AssistantEditor.ListMethod(4185));
            this.AddTextIconItem(menuItem, AssistantEditor.ListMethod(4366), commandName, AssistantEditor.ListMethod(4246));
            this.AddTextIconItem(menuItem, AssistantEditor.ListMethod(4366), commandName, AssistantEditor.ListMethod(4253));
            this.AddTextIconItem(menuItem, AssistantEditor.ListMethod(4366), commandName, AssistantEditor.ListMethod(4141));
            this.AddTextIconItem(menuItem, AssistantEditor.ListMethod(4366), commandName, AssistantEditor.ListMethod(4303));
            this.AddTextIconItem(menuItem, AssistantEditor.ListMethod(4366), commandName, AssistantEditor.ListMethod(4322));
            this.AddTextIconItem(menuItem, AssistantEditor.ListMethod(4366), commandName, AssistantEditor.ListMethod(4278));
            this.AddTextIconItem(menuItem, AssistantEditor.ListMethod(4366), commandName, AssistantEditor.ListMethod(4237));
            this.AddTextIconItem(menuItem, AssistantEditor.ListMethod(4366), commandName, AssistantEditor.ListMethod(4213));
            this.AddTextIconItem(menuItem, AssistantEditor.ListMethod(4366), commandName, AssistantEditor.ListMethod(4343));

            int menuIndex = menu.Items.Add(menuItem);
        }

        /// <summary>
        /// Same shape as AddTextIconItem. The value is a stamp name that ApplyRubberStampCommand
        /// writes to StampName, and it shares the name-change command string with the icon choices.
        /// </summary>
        private void AddStampItem(ToolStripMenuItem menuItem, string commandName, string commandNamePrefix, string iconName)
        {
            ActivityResolver item = new ActivityResolver(true);

            item.Image = (Image)this.LoadImage(commandNamePrefix + iconName);
            item.Click += this.OnMenuItemClick;
            item.Tag = new object[] { this.visualAnnotation, commandName, iconName };

            int menuIndex = menuItem.DropDownItems.Add(item);
        }

        /// <summary>
        /// Recognizes 14 stamp names. An unrecognized current StampName falls back to the default
        /// from ListMethod(4414), but only for the parent image; the annotation is left as it is.
        /// </summary>
        private void AddStampMenu(ContextMenuStrip menu)
        {
            string commandName = AssistantEditor.ListMethod(4383);
            string iconName = AssistantEditor.ListMethod(4414);

            // Reached only for RubberStamp annotations, which is what makes this cast valid.
            PdfVisualRubberStampAnnotation ann = this.visualAnnotation as PdfVisualRubberStampAnnotation;
            string currentStampName = ann.StampName;
            if ((currentStampName == AssistantEditor.ListMethod(4414)) ||
                (currentStampName == AssistantEditor.ListMethod(4425)) ||
                (currentStampName == AssistantEditor.ListMethod(4442)) ||
                (currentStampName == AssistantEditor.ListMethod(4451)) ||
                (currentStampName == AssistantEditor.ListMethod(4460)) ||
                (currentStampName == AssistantEditor.ListMethod(4485)) ||
                (currentStampName == AssistantEditor.ListMethod(4510)) ||
                (currentStampName == AssistantEditor.ListMethod(4535)) ||
                (currentStampName == AssistantEditor.ListMethod(4546)) ||
                (currentStampName == AssistantEditor.ListMethod(4561)) ||
                (currentStampName == AssistantEditor.ListMethod(4582)) ||
                (currentStampName == AssistantEditor.ListMethod(4615)) ||
                (currentStampName == AssistantEditor.ListMethod(4638)) ||
                (currentStampName == AssistantEditor.ListMethod(4677)))
            {
                iconName = currentStampName;
            }

            ActivityResolver menuItem = new ActivityResolver();
            menuItem.Image = (Image)this.LoadImage(commandName + iconName);

            // The same 14 names are offered as choices, in display order.
            this.AddStampItem(menuItem, AssistantEditor.ListMethod(4366), commandName, AssistantEditor.ListMethod(4425));
            this.AddStampItem(menuItem, AssistantEditor.ListMethod(4366), commandName, AssistantEditor.ListMethod(4442));
            this.AddStampItem(menuItem, AssistantEditor.ListMethod(4366), commandName, AssistantEditor.ListMethod(4460));
            this.AddStampItem(menuItem, AssistantEditor.ListMethod(4366), commandName, AssistantEditor.ListMethod(4485));
            this.AddStampItem(menuItem, AssistantEditor.ListMethod(4366), commandName, AssistantEditor.ListMethod(4414));
            this.AddStampItem(menuItem, AssistantEditor.ListMethod(4366), commandName, AssistantEditor.ListMethod(4510));
            this.AddStampItem(menuItem, AssistantEditor.ListMethod(4366), commandName, AssistantEditor.ListMethod(4546));
            this.AddStampItem(menuItem, AssistantEditor.ListMethod(4366), commandName, AssistantEditor.ListMethod(4535));
            this.AddStampItem(menuItem, AssistantEditor.ListMethod(4366), commandName, AssistantEditor.ListMethod(4561));
            this.AddStampItem(menuItem, AssistantEditor.ListMethod(4366), commandName, AssistantEditor.ListMethod(4582));
            this.AddStampItem(menuItem, AssistantEditor.ListMethod(4366), commandName, AssistantEditor.ListMethod(4615));
            this.AddStampItem(menuItem, AssistantEditor.ListMethod(4366), commandName, AssistantEditor.ListMethod(4638));
            this.AddStampItem(menuItem, AssistantEditor.ListMethod(4366), commandName, AssistantEditor.ListMethod(4451));
            this.AddStampItem(menuItem, AssistantEditor.ListMethod(4366), commandName, AssistantEditor.ListMethod(4677));

            int menuIndex = menu.Items.Add(menuItem);
        }

        /// <summary>
        /// Opacity is passed as a whole percent from 0 to 100. The label is formatted from it, and
        /// the Apply* methods divide by 100.0, so 70 becomes 0.7.
        /// </summary>
        private void AddOpacityItem(ToolStripMenuItem menuItem, string commandName, int opacity)
        {
            FunctionManager item = new FunctionManager(opacity);

            item.Text = String.Format(AssistantEditor.ListMethod(4696), opacity);
            item.Click += this.OnMenuItemClick;
            // The int is boxed in the Tag and must be unboxed as int; casting it straight to
            // double would throw.
            item.Tag = new object[] { this.visualAnnotation, commandName, opacity };

            int mnemuIndex = menuItem.DropDownItems.Add(item);
        }

        /// <summary>
        /// Eleven steps from 0 to 100 in tens.
        /// </summary>
        private void AddOpacityMenu(ContextMenuStrip menu)
        {
            ActivityResolver opacityItem = new ActivityResolver();
            opacityItem.Image = (Image)this.LoadImage(AssistantEditor.ListMethod(4705));

            this.AddOpacityItem(opacityItem, AssistantEditor.ListMethod(4705), 0);
            this.AddOpacityItem(opacityItem, AssistantEditor.ListMethod(4705), 10);
            this.AddOpacityItem(opacityItem, AssistantEditor.ListMethod(4705), 20);
            this.AddOpacityItem(opacityItem, AssistantEditor.ListMethod(4705), 30);
            this.AddOpacityItem(opacityItem, AssistantEditor.ListMethod(4705), 40);
            this.AddOpacityItem(opacityItem, AssistantEditor.ListMethod(4705), 50);
            this.AddOpacityItem(opacityItem, AssistantEditor.ListMethod(4705), 60);
            this.AddOpacityItem(opacityItem, AssistantEditor.ListMethod(4705), 70);
            this.AddOpacityItem(opacityItem, AssistantEditor.ListMethod(4705), 80);
            this.AddOpacityItem(opacityItem, AssistantEditor.ListMethod(4705), 90);
            this.AddOpacityItem(opacityItem, AssistantEditor.ListMethod(4705), 100);

            int opacityIndex = menu.Items.Add(opacityItem);
        }

        /// <summary>
        /// All style items share the same text. They differ only in the DashStyle given to
        /// DriveConverter and carried in the Tag.
        /// </summary>
        private void AddBorderStyleItem(ToolStripMenuItem menuItem, string commandName, DashStyle dashStyle)
        {
            DriveConverter item = new DriveConverter(dashStyle);

            item.Text = AssistantEditor.ListMethod(4720);
            item.Click += this.OnMenuItemClick;
            item.Tag = new object[] { this.visualAnnotation, commandName, dashStyle };

            int dashStyleIndex = menuItem.DropDownItems.Add(item);
        }

        /// <summary>
        /// Solid plus the four dashed styles. These match the cases handled by the style switches
        /// in the Apply* methods and by BuildDashPattern.
        /// </summary>
        private void AddBorderStyleMenu(ContextMenuStrip menu)
        {
            ActivityResolver borderStyleItem = new ActivityResolver();
            borderStyleItem.Image = (Image)this.LoadImage(AssistantEditor.ListMethod(4723));

            this.AddBorderStyleItem(borderStyleItem, AssistantEditor.ListMethod(4723), DashStyle.Solid);
            this.AddBorderStyleItem(borderStyleItem, AssistantEditor.ListMethod(4723), DashStyle.Dash);
            this.AddBorderStyleItem(borderStyleItem, AssistantEditor.ListMethod(4723), DashStyle.DashDot);
            this.AddBorderStyleItem(borderStyleItem, AssistantEditor.ListMethod(4723), DashStyle.DashDotDot);
            this.AddBorderStyleItem(borderStyleItem, AssistantEditor.ListMethod(4723), DashStyle.Dot);

            int borderStyleIndex = menu.Items.Add(borderStyleItem);
        }

        /// <summary>
        /// Widths 1 to 5 are boxed as int in the Tag and unboxed with (int) casts, so the value
        /// type must stay int.
        /// </summary>
        private void AddBorderWidthItem(ToolStripMenuItem menuItem, string commandName, int borderWidth)
        {
            Assistant item = new Assistant(borderWidth);

            item.Text = AssistantEditor.ListMethod(4720);
            item.Click += this.OnMenuItemClick;
            item.Tag = new object[] { this.visualAnnotation, commandName, borderWidth };

            int borderWidth1Index = menuItem.DropDownItems.Add(item);
        }

        /// <summary>
        /// The same command string doubles as image name and command name, as with the other
        /// property entries.
        /// </summary>
        private void AddBorderWidthMenu(ContextMenuStrip menu)
        {
            ActivityResolver borderWidthItem = new ActivityResolver();
            borderWidthItem.Image = (Image)this.LoadImage(AssistantEditor.ListMethod(4746));

            this.AddBorderWidthItem(borderWidthItem, AssistantEditor.ListMethod(4746), 1);
            this.AddBorderWidthItem(borderWidthItem, AssistantEditor.ListMethod(4746), 2);
            this.AddBorderWidthItem(borderWidthItem, AssistantEditor.ListMethod(4746), 3);
            this.AddBorderWidthItem(borderWidthItem, AssistantEditor.ListMethod(4746), 4);
            this.AddBorderWidthItem(borderWidthItem, AssistantEditor.ListMethod(4746), 5);

            int borderWidth1Index = menu.Items.Add(borderWidthItem);
        }

        /// <summary>
        /// Bundles style, width and outline color in that order. It is used by the circle, ink,
        /// line, link, polygon, square and widget menus.
        /// </summary>
        private void AddBorderMenus(ContextMenuStrip menu)
        {
            this.AddBorderStyleMenu(menu);
            this.AddBorderWidthMenu(menu);
            this.AddOutlineColorItem(menu);
        }

        /// <summary>
        /// The image key is the intensity command string followed by the number; for intensity 2,
        /// "2" is appended.
        /// </summary>
        private void AddCloudIntensityItem(ToolStripMenuItem menuItem, string commandName, int cloudIntensity)
        {
            ActivityResolver item = new ActivityResolver();

            item.Image = (Image)this.LoadImage(AssistantEditor.ListMethod(4769) + cloudIntensity.ToString());
            item.Click += this.OnMenuItemClick;
            item.Tag = new object[] { this.visualAnnotation, commandName, cloudIntensity };

            int menuIndex = menuItem.DropDownItems.Add(item);
        }

        /// <summary>
        /// Offers intensities 1 and 2. It is built only for cloud polygons and cloud squares.
        /// </summary>
        private void AddCloudIntensityMenu(ContextMenuStrip menu)
        {
            ActivityResolver cloudIntensityItem = new ActivityResolver();
            cloudIntensityItem.Image = (Image)this.LoadImage(AssistantEditor.ListMethod(4769));

            this.AddCloudIntensityItem(cloudIntensityItem, AssistantEditor.ListMethod(4769), 1);
            this.AddCloudIntensityItem(cloudIntensityItem, AssistantEditor.ListMethod(4769), 2);

            int cloudIntensityIndex = menu.Items.Add(cloudIntensityItem);
        }

        /// <summary>
        /// Upload and download items carry a null value; the command string alone tells
        /// ApplyFileAttachmentCommand which dialog to open.
        /// </summary>
        private void AddUploadDocumentItem(ContextMenuStrip menu)
        {
            ActivityResolver uploadDocumentItem = new ActivityResolver();

            uploadDocumentItem.Image = (Image)this.LoadImage(AssistantEditor.ListMethod(4798));

            uploadDocumentItem.Click += this.OnMenuItemClick;
            uploadDocumentItem.Tag = new object[] { this.visualAnnotation, AssistantEditor.ListMethod(4798), null };

            menu.Items.Add(uploadDocumentItem);
        }

        private void AddDownloadDocumentItem(ContextMenuStrip menu)
        {
            ActivityResolver downloadDocumentItem = new ActivityResolver();

            downloadDocumentItem.Image = (Image)this.LoadImage(AssistantEditor.ListMethod(4827));

            downloadDocumentItem.Click += this.OnMenuItemClick;
            downloadDocumentItem.Tag = new object[] { this.visualAnnotation, AssistantEditor.ListMethod(4827), null };

            int downloadDocumentIndex = menu.Items.Add(downloadDocumentItem);
        }

        /// <summary>
        /// Same pattern as the text icon items; the chosen value becomes the attachment's IconName.
        /// </summary>
        private void AddAttachmentIconItem(ToolStripMenuItem menuItem, string commandName, string commandNamePrefix, string iconName)
        {
            ActivityResolver item = new ActivityResolver(true);

            item.Image = (Image)this.LoadImage(commandNamePrefix + iconName);
            item.Click += this.OnMenuItemClick;
            item.Tag = new object[] { this.visualAnnotation, commandName, iconName };

            int mnemuIndex = menuItem.DropDownItems.Add(item);
        }

        /// <summary>
        /// Three names are checked explicitly. Any other current IconName leaves the default from
        /// ListMethod(4897) for the parent image. The four choices below are that default plus the
        /// three checked names.
        /// </summary>
        private void AddAttachmentIconMenu(ContextMenuStrip menu)
        {
            string commandName = AssistantEditor.ListMethod(4860);
            string iconName = AssistantEditor.ListMethod(4897);

            PdfVisualFileAttachmentAnnotation ann = this.visualAnnotation as PdfVisualFileAttachmentAnnotation;
            if (ann.IconName == AssistantEditor.ListMethod(4916))
            {
                iconName = AssistantEditor.ListMethod(4916);
            }
            else if (ann.IconName == AssistantEditor.ListMethod(4927))
            {
                iconName = AssistantEditor.ListMethod(4927);
            }
            else if (ann.IconName == AssistantEditor.ListMethod(4942))
            {
                iconName = AssistantEditor.ListMethod(4942);
            }

            ActivityResolver menuItem = new ActivityResolver();
            menuItem.Image = (Image)this.LoadImage(commandName + iconName);

            this.AddAttachmentIconItem(menuItem, AssistantEditor.ListMethod(4366), commandName, AssistantEditor.ListMethod(4916));
            this.AddAttachmentIconItem(menuItem, AssistantEditor.ListMethod(4366), commandName, AssistantEditor.ListMethod(4897));
            this.AddAttachmentIconItem(menuItem, AssistantEditor.ListMethod(4366), commandName, AssistantEditor.ListMethod(4927));
            this.AddAttachmentIconItem(menuItem, AssistantEditor.ListMethod(4366), commandName, AssistantEditor.ListMethod(4942));

            int menuIndex = menu.Items.Add(menuItem);
        }

        /// <summary>
        /// The image key uses the enum member's name, e.g. prefix + "OpenArrow". The enum value
        /// itself is boxed in the Tag and cast back to PdfLineEndSymbol in ApplyLineCommand.
        /// </summary>
        private void AddLineSymbolItem(ToolStripMenuItem menuItem, string commandName, string commandNamePrefix, PdfLineEndSymbol lineEnd)
        {
            ActivityResolver item = new ActivityResolver(true);

            item.Image = (Image)this.LoadImage(commandNamePrefix + lineEnd.ToString());
            item.Click += this.OnMenuItemClick;
            item.Tag = new object[] { this.visualAnnotation, commandName, lineEnd };

            int menuIndex = menuItem.DropDownItems.Add(item);
        }

        /// <summary>
        /// Each named case copies the current start symbol's name; any other value keeps Diamond.
        /// Either way, the parent image key uses one of the four offered names.
        /// </summary>
        private void AddLineStartMenu(ContextMenuStrip menu)
        {
            // commandName is only the image prefix. The choices are tagged with ListMethod(4980),
            // the start-symbol command in ApplyLineCommand.
            string commandName = AssistantEditor.ListMethod(4949);
            string lineEndSymbol = PdfLineEndSymbol.Diamond.ToString();

            PdfVisualLineAnnotation ann = this.visualAnnotation as PdfVisualLineAnnotation;
            switch (ann.StartLineSymbol)
            {
                case PdfLineEndSymbol.ClosedArrow:
                    lineEndSymbol = ann.StartLineSymbol.ToString();
                    break;
                case PdfLineEndSymbol.Diamond:
                    lineEndSymbol = ann.StartLineSymbol.ToString();
                    break;
                case PdfLineEndSymbol.OpenArrow:
                    lineEndSymbol = ann.StartLineSymbol.ToString();
                    break;
                case PdfLineEndSymbol.None:
                    lineEndSymbol = ann.StartLineSymbol.ToString();
                    break;
            }

            ActivityResolver lineStartMenu = new ActivityResolver();
            lineStartMenu.Image = (Image)this.LoadImage(commandName + lineEndSymbol);

            this.AddLineSymbolItem(lineStartMenu, AssistantEditor.ListMethod(4980), commandName, PdfLineEndSymbol.ClosedArrow);
            this.AddLineSymbolItem(lineStartMenu, AssistantEditor.ListMethod(4980), commandName, PdfLineEndSymbol.Diamond);
            this.AddLineSymbolItem(lineStartMenu, AssistantEditor.ListMethod(4980), commandName, PdfLineEndSymbol.OpenArrow);
            this.AddLineSymbolItem(lineStartMenu, AssistantEditor.ListMethod(4980), commandName, PdfLineEndSymbol.None);

            int lineStartMenuIndex = menu.Items.Add(lineStartMenu);
        }

        /// <summary>
        /// Mirror of AddLineStartMenu for the end symbol, with its own image prefix and the
        /// end-symbol command ListMethod(5038).
        /// </summary>
        private void AddLineEndMenu(ContextMenuStrip menu)
        {
            string commandName = AssistantEditor.ListMethod(5011);
            string lineEndSymbol = PdfLineEndSymbol.Diamond.ToString();

            PdfVisualLineAnnotation ann = this.visualAnnotation as PdfVisualLineAnnotation;
            switch (ann.EndLineSymbol)
            {
                case PdfLineEndSymbol.ClosedArrow:
                    lineEndSymbol = ann.EndLineSymbol.ToString();
                    break;
                case PdfLineEndSymbol.Diamond:
                    lineEndSymbol = ann.EndLineSymbol.ToString();
                    break;
                case PdfLineEndSymbol.OpenArrow:
                    lineEndSymbol = ann.EndLineSymbol.ToString();
                    break;
                case PdfLineEndSymbol.None:
                    lineEndSymbol = ann.EndLineSymbol.ToString();
                    break;
            }

            ActivityResolver lineEndMenu = new ActivityResolver();
            lineEndMenu.Image = (Image)this.LoadImage(commandName + lineEndSymbol);

            this.AddLineSymbolItem(lineEndMenu, AssistantEditor.ListMethod(5038), commandName, PdfLineEndSymbol.ClosedArrow);
            this.AddLineSymbolItem(lineEndMenu, AssistantEditor.ListMethod(5038), commandName, PdfLineEndSymbol.Diamond);
            this.AddLineSymbolItem(lineEndMenu, AssistantEditor.ListMethod(5038), commandName, PdfLineEndSymbol.OpenArrow);
            this.AddLineSymbolItem(lineEndMenu, AssistantEditor.ListMethod(5038), commandName, PdfLineEndSymbol.None);

            int lineEndMenuIndex = menu.Items.Add(lineEndMenu);
        }

        /// <summary>
        /// Shared click handler. The sender's Tag must be the three-element object[] built by the
        /// Add* helpers: annotation, command string, value. The annotation comes from the Tag
        /// rather than the field, so a menu keeps acting on the annotation it was built for even
        /// after LoadActivator runs again.
        /// </summary>
        private void OnMenuItemClick(object sender, EventArgs e)
        {
            object[] arguments = (sender as ToolStripItem).Tag as object[];

            PdfVisualAnnotation vAnnot = arguments[0] as PdfVisualAnnotation;
            string commandName = arguments[1] as string;
            object value = arguments[2];

            // Delete is checked before the type dispatch and returns at once, so it works for
            // every type, including those with no Apply* method.
            if (commandName == AssistantEditor.ListMethod(3859))
            {
                documentView.DisposeCommand(vAnnot);
                return;
            }

            // The dispatch mirrors LoadActivator's grouping: cloud variants reach the polygon and
            // square handlers, and types not listed fall through with no change.
            switch (vAnnot.Annotation.Type)
            {
                case PdfAnnotationType.Circle:
                    this.ApplyCircleCommand(vAnnot as PdfVisualCircleAnnotation, commandName, value);
                    break;
                case PdfAnnotationType.FileAttachment:
                    this.ApplyFileAttachmentCommand(vAnnot as PdfVisualFileAttachmentAnnotation, commandName, value);
                    break;
                case PdfAnnotationType.FreeText:
                    this.ApplyFreeTextCommand(vAnnot as PdfVisualFreeTextAnnotation, commandName, value);
                    break;
                case PdfAnnotationType.Ink:
                    this.ApplyInkCommand(vAnnot as PdfVisualInkAnnotation, commandName, value);
                    break;
                case PdfAnnotationType.Line:
                    this.ApplyLineCommand(vAnnot as PdfVisualLineAnnotation, commandName, value);
                    break;
                case PdfAnnotationType.Link:
                    this.ApplyLinkCommand(vAnnot as PdfVisualLinkAnnotation, commandName, value);
                    break;
                case PdfAnnotationType.Polygon:
                case PdfAnnotationType.PolyLine:
                case PdfAnnotationType.CloudPolygon:
                    this.ApplyPolylineCommand(vAnnot as PdfVisualPolylineAnnotation, commandName, value);
                    break;
                case PdfAnnotationType.RubberStamp:
                    this.ApplyRubberStampCommand(vAnnot as PdfVisualRubberStampAnnotation, commandName, value);
                    break;
                case PdfAnnotationType.Square:
                case PdfAnnotationType.CloudSquare:
                    this.ApplySquareCommand(vAnnot as PdfVisualSquareAnnotation, commandName, value);
                    break;
                case PdfAnnotationType.Text:
                    this.ApplyTextCommand(vAnnot as PdfVisualTextAnnotation, commandName, value);
                    break;
                case PdfAnnotationType.Widget:
                    this.ApplyWidgetCommand(vAnnot as PdfVisualFieldWidget, commandName, value);
                    break;
            }
        }

        /// <summary>
        /// Each branch compares commandName with one command string. Strings the circle menu never
        /// produces match no branch and are ignored.
        /// </summary>
        private void ApplyCircleCommand(PdfVisualCircleAnnotation ann, string commandName, object value)
        {
            PdfAnnotationBorder ab = null;

            // Border edits read the existing border, create one if none exists, change one aspect
            // and assign it back through the setter. Each command therefore alters one field and
            // keeps the others already on the border.
            if (commandName == AssistantEditor.ListMethod(4723))
            {
                DashStyle dashStyle = (DashStyle)value;
                ab = ann.Border;
                if (ab == null) ab = new PdfAnnotationBorder();

                switch (dashStyle)
                {
                    case DashStyle.Solid:
                        ab.Style = PdfAnnotationBorderStyle.Solid;
                        break;
                    case DashStyle.Dash:
                    case DashStyle.DashDot:
                    case DashStyle.DashDotDot:
                    case DashStyle.Dot:
                        ab.Style = PdfAnnotationBorderStyle.Dashed;
                        // The dash pattern is scaled from the width on the border at this moment,
                        // and the width branch below does not rebuild it. A later width change
                        // keeps the old pattern. Solid changes only Style and leaves any earlier
                        // DashPattern in place.
                        ab.DashPattern = this.BuildDashPattern(dashStyle, ab.Width);
                        break;
                }

                ann.Border = ab;
            }
            else if (commandName == AssistantEditor.ListMethod(4746))
            {
                int borderWidth = (int)value;
                ab = ann.Border;
                if (ab == null) ab = new PdfAnnotationBorder();

                ab.Width = borderWidth;
                ann.Border = ab;
            }
            else if (commandName == AssistantEditor.ListMethod(4044))
            {
                Color color = (Color)value;
                ab = ann.Border;
                if (ab == null) ab = new PdfAnnotationBorder();

                // Color components are byte values from 0 to 255, passed straight to PdfRgbColor;
                // the alpha channel is dropped.
                ab.Color = new PdfRgbColor(color.R, color.G, color.B);
                ann.Border = ab;
            }
            else if (commandName == AssistantEditor.ListMethod(4069))
            {
                Color color = (Color)value;
                ann.InteriorColor = new PdfRgbColor(color.R, color.G, color.B);
            }
            else if (commandName == AssistantEditor.ListMethod(4705))
            {
                int opacity = (int) value;
                // Dividing by 100.0 keeps the result floating point: 30 gives 0.3, whereas integer
                // division would give 0.
                double opac = opacity / 100.0;

                ann.Opacity = opac;
            }
        }

        /// <summary>
        /// Widgets expose border settings as separate properties rather than a border object, so
        /// this method builds the style and pattern in locals.
        /// </summary>
        private void ApplyWidgetCommand(PdfVisualFieldWidget ann, string commandName, object value)
        {
            if (commandName == AssistantEditor.ListMethod(4723))
            {
                DashStyle dashStyle = (DashStyle)value;

                // Solid leaves dashPattern null, so choosing Solid clears any earlier pattern on
                // the widget.
                PdfAnnotationBorderStyle annotBorderStyle = PdfAnnotationBorderStyle.Solid;
                double[] dashPattern = null;

                switch (dashStyle)
                {
                    case DashStyle.Solid:
                        annotBorderStyle = PdfAnnotationBorderStyle.Solid;
                        break;
                    case DashStyle.Dash:
                    case DashStyle.DashDot:
                    case DashStyle.DashDotDot:
                    case DashStyle.Dot:
                        annotBorderStyle = PdfAnnotationBorderStyle.Dashed;
                        // The pattern uses the widget's current BorderWidth; width 2 with DashDot
                        // gives {6, 4, 0.1, 4}.
                        dashPattern = this.BuildDashPattern(dashStyle, ann.BorderWidth);
                        break;
                }

                // Both border properties are set between BeginUpdate and EndUpdate, so they are
                // applied as one paired update.
                ann.BeginUpdate();

                ann.BorderStyle = annotBorderStyle;
                ann.BorderDashPattern = dashPattern;

                ann.EndUpdate();
            }
            else if (commandName == AssistantEditor.ListMethod(4746))
            {
                int borderWidth = (int)value;
                ann.BorderWidth = borderWidth;
            }
            else if (commandName == AssistantEditor.ListMethod(4044))
            {
                Color color = (Color)value;
                ann.BorderColor = new PdfRgbColor(color.R, color.G, color.B);
            }
            else if (commandName == AssistantEditor.ListMethod(4069))
            {
                Color color = (Color)value;
                ann.BackgroundColor = new PdfRgbColor(color.R, color.G, color.B);
            }
        }

        /// <summary>
        /// Handles colors, opacity, icon name and the two file transfers. The transfers ignore
        /// value and open modal dialogs.
        /// </summary>
        private void ApplyFileAttachmentCommand(PdfVisualFileAttachmentAnnotation ann, string commandName, object value)
        {
            if (commandName == AssistantEditor.ListMethod(4044))
            {
                Color color = (Color)value;
                ann.OutlineColor = new PdfRgbColor(color.R, color.G, color.B);
            }
            else if (commandName == AssistantEditor.ListMethod(4069))
            {
                Color color = (Color)value;
                ann.InteriorColor = new PdfRgbColor(color.R, color.G, color.B);
            }
            else if (commandName == AssistantEditor.ListMethod(4705))
            {
                int opacity = (int)value;
                double opac = opacity / 100.0;

                ann.Opacity = opac;
            }
            else if (commandName == AssistantEditor.ListMethod(4366))
            {
                string iconName = (string)value;
                ann.IconName = iconName;
            }
            else if (commandName == AssistantEditor.ListMethod(4827))
            {
                // The dialog suggests the stored FileName, or an empty name when none is set.
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.Filter = AssistantEditor.ListMethod(5065);
                dlg.FileName = ann.FileName != null ? ann.FileName : "";

                // Cancelling the dialog leaves the annotation and disk untouched.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        File.WriteAllBytes(dlg.FileName, ann.Payload);
                    }
                    catch (Exception ex)
                    {
                        // Write errors are caught and printed to the console; the annotation is
                        // unchanged either way.
                        Console.WriteLine(AssistantEditor.ListMethod(5080) + ex.ToString());
                    }
                }
            }
            else if (commandName == AssistantEditor.ListMethod(4798))
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Filter = AssistantEditor.ListMethod(5065);

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        // Payload is read before FileName is assigned, so a failed read leaves
                        // both unchanged. Only the name part is kept: a chosen path ending in
                        // docs\report.pdf stores "report.pdf".
                        ann.Payload = File.ReadAllBytes(dlg.FileName);
                        ann.FileName = Path.GetFileName(dlg.FileName);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(AssistantEditor.ListMethod(5141) + ex.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// No style, opacity or contents branches, matching BuildFreeTextMenu. Border width and
        /// color are direct properties on this type.
        /// </summary>
        private void ApplyFreeTextCommand(PdfVisualFreeTextAnnotation ann, string commandName, object value)
        {
            if (commandName == AssistantEditor.ListMethod(4746))
            {
                int borderWidth = (int)value;
                ann.BorderWidth = borderWidth;
            }
            else if (commandName == AssistantEditor.ListMethod(4044))
            {
                Color color = (Color)value;
                ann.BorderColor = new PdfRgbColor(color.R, color.G, color.B);
            }
            else if (commandName == AssistantEditor.ListMethod(4069))
            {
                Color color = (Color)value;
                ann.InteriorColor = new PdfRgbColor(color.R, color.G, color.B);
            }
            else if (commandName == AssistantEditor.ListMethod(4088))
            {
                Color color = (Color)value;
                ann.TextColor = new PdfRgbColor(color.R, color.G, color.B);
            }
        }

        /// <summary>
        /// Same border handling as circles, but the border object is stored in the Ink property;
        /// there is no fill branch.
        /// </summary>
        private void ApplyInkCommand(PdfVisualInkAnnotation ann, string commandName, object value)
        {
            PdfAnnotationBorder ab = null;

            if (commandName == AssistantEditor.ListMethod(4723))
            {
                DashStyle dashStyle = (DashStyle)value;
                ab = ann.Ink;
                if (ab == null) ab = new PdfAnnotationBorder();

                switch (dashStyle)
                {
                    case DashStyle.Solid:
                        ab.Style = PdfAnnotationBorderStyle.Solid;
                        break;
                    case DashStyle.Dash:
                    case DashStyle.DashDot:
                    case DashStyle.DashDotDot:
                    case DashStyle.Dot:
                        ab.Style = PdfAnnotationBorderStyle.Dashed;
                        // As with circles, the pattern is built from the width at this moment.
                        ab.DashPattern = this.BuildDashPattern(dashStyle, ab.Width);
                        break;
                }

                ann.Ink = ab;
            }
            else if (commandName == AssistantEditor.ListMethod(4746))
            {
                int borderWidth = (int)value;
                ab = ann.Ink;
                if (ab == null) ab = new PdfAnnotationBorder();

                ab.Width = borderWidth;
                ann.Ink = ab;
            }
            else if (commandName == AssistantEditor.ListMethod(4044))
            {
                Color color = (Color)value;
                ab = ann.Ink;
                if (ab == null) ab = new PdfAnnotationBorder();

                ab.Color = new PdfRgbColor(color.R, color.G, color.B);
                ann.Ink = ab;
            }
            else if (commandName == AssistantEditor.ListMethod(4705))
            {
                int opacity = (int)value;
                double opac = opacity / 100.0;

                ann.Opacity = opac;
            }
        }

        /// <summary>
        /// Line settings live in the Line border object. The start and end symbol commands replace
        /// one symbol each and leave the other as it was.
        /// </summary>
        private void ApplyLineCommand(PdfVisualLineAnnotation ann, string commandName, object value)
        {
            PdfAnnotationBorder ab = null;

            if (commandName == AssistantEditor.ListMethod(4723))
            {
                DashStyle dashStyle = (DashStyle)value;
                ab = ann.Line;
                if (ab == null) ab = new PdfAnnotationBorder();

                switch (dashStyle)
                {
                    case DashStyle.Solid:
                        ab.Style = PdfAnnotationBorderStyle.Solid;
                        break;
                    case DashStyle.Dash:
                    case DashStyle.DashDot:
                    case DashStyle.DashDotDot:
                    case DashStyle.Dot:
                        ab.Style = PdfAnnotationBorderStyle.Dashed;
                        ab.DashPattern = this.BuildDashPattern(dashStyle, ab.Width);
                        break;
                }

                ann.Line = ab;
            }
            else if (commandName == AssistantEditor.ListMethod(4746))
            {
                int borderWidth = (int)value;
                ab = ann.Line;
                if (ab == null) ab = new PdfAnnotationBorder();

                ab.Width = borderWidth;
                ann.Line = ab;
            }
            else if (commandName == AssistantEditor.ListMethod(4044))
            {
                Color color = (Color)value;
                ab = ann.Line;
                if (ab == null) ab = new PdfAnnotationBorder();

                ab.Color = new PdfRgbColor(color.R, color.G, color.B);
                ann.Line = ab;
            }
            else if (commandName == AssistantEditor.ListMethod(4069))
            {
                Color color = (Color)value;
                ann.InteriorColor = new PdfRgbColor(color.R, color.G, color.B);
            }
            else if (commandName == AssistantEditor.ListMethod(4705))
            {
                int opacity = (int)value;
                double opac = opacity / 100.0;

                ann.Opacity = opac;
            }
            else if (commandName == AssistantEditor.ListMethod(4980))
            {
                // The value is the PdfLineEndSymbol boxed by AddLineSymbolItem, so the unboxing
                // cast matches.
                PdfLineEndSymbol lineStartSym = (PdfLineEndSymbol)value;
                ann.StartLineSymbol = lineStartSym;
            }
            else if (commandName == AssistantEditor.ListMethod(5038))
            {
                PdfLineEndSymbol lineEndSym = (PdfLineEndSymbol)value;
                ann.EndLineSymbol = lineEndSym;
            }
        }

        /// <summary>
        /// Links handle only the three border commands.
        /// </summary>
        private void ApplyLinkCommand(PdfVisualLinkAnnotation ann, string commandName, object value)
        {
            PdfAnnotationBorder ab = null;

            if (commandName == AssistantEditor.ListMethod(4723))
            {
                DashStyle dashStyle = (DashStyle)value;
                ab = ann.Border;
                if (ab == null) ab = new PdfAnnotationBorder();

                switch (dashStyle)
                {
                    case DashStyle.Solid:
                        ab.Style = PdfAnnotationBorderStyle.Solid;
                        break;
                    case DashStyle.Dash:
                    case DashStyle.DashDot:
                    case DashStyle.DashDotDot:
                    case DashStyle.Dot:
                        ab.Style = PdfAnnotationBorderStyle.Dashed;
                        ab.DashPattern = this.BuildDashPattern(dashStyle, ab.Width);
                        break;
                }

                ann.Border = ab;
            }
            else if (commandName == AssistantEditor.ListMethod(4746))
            {
                int borderWidth = (int)value;
                ab = ann.Border;
                if (ab == null) ab = new PdfAnnotationBorder();

                ab.Width = borderWidth;
                ann.Border = ab;
            }
            else if (commandName == AssistantEditor.ListMethod(4044))
            {
                Color color = (Color)value;
                ab = ann.Border;
                if (ab == null) ab = new PdfAnnotationBorder();

                ab.Color = new PdfRgbColor(color.R, color.G, color.B);
                ann.Border = ab;
            }
        }

        /// <summary>
        /// Shared by polygons, polylines and cloud polygons. The intensity branch casts to
        /// PdfVisualCloudPolygonAnnotation, and only cloud polygon menus offer that command.
        /// </summary>
        private void ApplyPolylineCommand(PdfVisualPolylineAnnotation ann, string commandName, object value)
        {
            PdfAnnotationBorder ab = null;

            if (commandName == AssistantEditor.ListMethod(4723))
            {
                DashStyle dashStyle = (DashStyle)value;
                ab = ann.Border;
                if (ab == null) ab = new PdfAnnotationBorder();

                switch (dashStyle)
                {
                    case DashStyle.Solid:
                        ab.Style = PdfAnnotationBorderStyle.Solid;
                        break;
                    case DashStyle.Dash:
                    case DashStyle.DashDot:
                    case DashStyle.DashDotDot:
                    case DashStyle.Dot:
                        ab.Style = PdfAnnotationBorderStyle.Dashed;
                        ab.DashPattern = this.BuildDashPattern(dashStyle, ab.Width);
                        break;
                }

                ann.Border = ab;
            }
            else if (commandName == AssistantEditor.ListMethod(4746))
            {
                int borderWidth = (int)value;
                ab = ann.Border;
                if (ab == null) ab = new PdfAnnotationBorder();

                ab.Width = borderWidth;
                ann.Border = ab;
            }
            else if (commandName == AssistantEditor.ListMethod(4044))
            {
                Color color = (Color)value;
                ab = ann.Border;
                if (ab == null) ab = new PdfAnnotationBorder();

                ab.Color = new PdfRgbColor(color.R, color.G, color.B);
                ann.Border = ab;
            }
            else if (commandName == AssistantEditor.ListMethod(4069))
            {
                Color color = (Color)value;
                ann.InteriorColor = new PdfRgbColor(color.R, color.G, color.B);
            }
            else if (commandName == AssistantEditor.ListMethod(4705))
            {
                int opacity = (int)value;
                double opac = opacity / 100.0;

                ann.Opacity = opac;
            }
            else if (commandName == AssistantEditor.ListMethod(4769))
            {
                int intensity = (int)value;
                (ann as PdfVisualCloudPolygonAnnotation).Intensity = intensity;
            }
        }

        /// <summary>
        /// Fill color maps to the stamp's Color property; stamps have no border commands.
        /// </summary>
        private void ApplyRubberStampCommand(PdfVisualRubberStampAnnotation ann, string commandName, object value)
        {
            if (commandName == AssistantEditor.ListMethod(4069))
            {
                Color color = (Color)value;
                ann.Color = new PdfRgbColor(color.R, color.G, color.B);
            }
            else if (commandName == AssistantEditor.ListMethod(4705))
            {
                int opacity = (int)value;
                double opac = opacity / 100.0;

                ann.Opacity = opac;
            }
            else if (commandName == AssistantEditor.ListMethod(4366))
            {
                string stampName = (string)value;
                // Uses the same name-change command string as icon choices; the dispatch by type
                // decides that it means StampName here.
                ann.StampName = stampName;
            }
        }

        /// <summary>
        /// Same as the polyline handler, with intensity cast to PdfVisualCloudSquareAnnotation;
        /// only cloud square menus offer that command.
        /// </summary>
        private void ApplySquareCommand(PdfVisualSquareAnnotation ann, string commandName, object value)
        {
            PdfAnnotationBorder ab = null;

            if (commandName == AssistantEditor.ListMethod(4723))
            {
                DashStyle dashStyle = (DashStyle)value;
                ab = ann.Border;
                if (ab == null) ab = new PdfAnnotationBorder();

                switch (dashStyle)
                {
                    case DashStyle.Solid:
                        ab.Style = PdfAnnotationBorderStyle.Solid;
                        break;
                    case DashStyle.Dash:
                    case DashStyle.DashDot:
                    case DashStyle.DashDotDot:
                    case DashStyle.Dot:
                        ab.Style = PdfAnnotationBorderStyle.Dashed;
                        ab.DashPattern = this.BuildDashPattern(dashStyle, ab.Width);
                        break;
                }

                ann.Border = ab;
            }
            else if (commandName == AssistantEditor.ListMethod(4746))
            {
                int borderWidth = (int)value;
                ab = ann.Border;
                if (ab == null) ab = new PdfAnnotationBorder();

                ab.Width = borderWidth;
                ann.Border = ab;
            }
            else if (commandName == AssistantEditor.ListMethod(4044))
            {
                Color color = (Color)value;
                ab = ann.Border;
                if (ab == null) ab = new PdfAnnotationBorder();

                ab.Color = new PdfRgbColor(color.R, color.G, color.B);
                ann.Border = ab;
            }
            else if (commandName == AssistantEditor.ListMethod(4069))
            {
                Color color = (Color)value;
                ann.InteriorColor = new PdfRgbColor(color.R, color.G, color.B);
            }
            else if (commandName == AssistantEditor.ListMethod(4705))
            {
                int opacity = (int)value;
                double opac = opacity / 100.0;

                ann.Opacity = opac;
            }
            else if (commandName == AssistantEditor.ListMethod(4769))
            {
                int intensity = (int)value;
                (ann as PdfVisualCloudSquareAnnotation).Intensity = intensity;
            }
        }

        /// <summary>
        /// Text annotations accept outline, fill, opacity and icon name commands.
        /// </summary>
        private void ApplyTextCommand(PdfVisualTextAnnotation ann, string commandName, object value)
        {
            if (commandName == AssistantEditor.ListMethod(4044))
            {
                Color color = (Color)value;
                ann.OutlineColor = new PdfRgbColor(color.R, color.G, color.B);
            }
            else if (commandName == AssistantEditor.ListMethod(4069))
            {
                Color color = (Color)value;
                ann.InteriorColor = new PdfRgbColor(color.R, color.G, color.B);
            }
            else if (commandName == AssistantEditor.ListMethod(4705))
            {
                int opacity = (int)value;
                double opac = opacity / 100.0;

                ann.Opacity = opac;
            }
            else if (commandName == AssistantEditor.ListMethod(4366))
            {
                string iconName = (string)value;
                ann.IconName = iconName;
            }
        }

        /// <summary>
        /// Builds an alternating dash and gap length array scaled by borderWidth. 0.1 is a fixed
        /// short segment that is not scaled. Solid and any other style return null.
        /// </summary>
        private double[] BuildDashPattern(DashStyle style, double borderWidth)
        {
            double[] dashSelection = null;

            switch (style)
            {
                case DashStyle.Dash:
                    // Width 1 gives {3, 4}; width 2 gives {6, 8}.
                    dashSelection = new double[] { borderWidth * 3, borderWidth * 4 };
                    break;
                case DashStyle.DashDot:
                    dashSelection = new double[] { borderWidth * 3, borderWidth * 2, 0.1, borderWidth * 2 };
                    break;
                case DashStyle.DashDotDot:
                    // Width 1 gives {3, 2, 0.1, 2, 0.1, 2}: one long dash and two short segments
                    // per cycle.
                    dashSelection = new double[] { borderWidth * 3, borderWidth * 2, 0.1, borderWidth * 2, 0.1, borderWidth * 2 };
                    break;
                case DashStyle.Dot:
                    // Width 1 gives {0.1, 2}; the gap grows with width while the short segment
                    // stays 0.1.
                    dashSelection = new double[] { 0.1, borderWidth * 2 };
                    break;
            }

            return dashSelection;
        }

        /// <summary>
        /// Resolves a base resource key to a bitmap sized for the current dpi. A dpi-dependent
        /// suffix and a fixed trailing string are appended, a fixed prefix is prepended, and the
        /// result is read from the executing assembly's manifest resources.
        /// </summary>
        private Bitmap LoadImage(string resourceName)
        {
            string res = AssistantEditor.ListMethod(5212);

            // Thresholds: dpi up to 148 uses the first suffix, 149 to 198 the second, and 199 or
            // more the third. For example, 96 and 120 take the first, 150 the second and 200 the
            // third. The initial assignment above equals the first branch.
            if (dpi < 149)
            {
                res = AssistantEditor.ListMethod(5212);
            }
            else if (dpi < 199)
            {
                res = AssistantEditor.ListMethod(5219);
            }
            else
            {
                res = AssistantEditor.ListMethod(5226);
            }

            // resourceName is extended in place, so callers pass only the base key.
            resourceName += res + AssistantEditor.ListMethod(5233);

            Assembly currentAssembly = Assembly.GetExecutingAssembly();

            using (Stream str = currentAssembly.GetManifestResourceStream(AssistantEditor.ListMethod(5242) + resourceName))
            {
                // The arithmetic is done in integers before the float conversion: dpi 150 gives
                // 14400/100 = 144, and dpi 133 gives 12768/100 = 127.
                float resDpi = ((96 * dpi) / 100);
                Bitmap img;
                // Copying into a new Bitmap lets the source image and then the stream be disposed
                // while the returned bitmap stays usable.
                using (Image source = Bitmap.FromStream(str))
                {
                    img = new Bitmap(source);
                }

                // Resolution is set on the copy, so the bitmap reports 96 dpi scaled by dpi/100.
                img.SetResolution(resDpi, resDpi);

                return img;
            }
        }
    }
}
