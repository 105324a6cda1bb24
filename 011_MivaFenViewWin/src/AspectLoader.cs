/*
 * Builds the right-click menu for one PDF annotation in a Windows Forms view and applies the
 * user's choice back to that annotation. RegisterOutline stores the view, the visual annotation
 * and a display scale in fields. It then adds the submenus that fit the annotation's type and
 * appends a delete entry. Each clickable entry carries a three-slot tag (annotation, command key,
 * value) and is routed to OnMenuItemClick. That method hands the delete key to the document view
 * and sends other keys to a per-type Apply method, which unboxes the value and writes annotation
 * properties. Command keys come from ProjectToken.UpdateGroup, and for many submenus the same key
 * also names the image that LoadImage reads from embedded resources at a size chosen by the stored
 * scale.
 */
namespace MivaFen.View.Win
{
    internal class AspectLoader
    {
        private const string DeleteCommand = "Delete";
        private const string ContentsCommand = "Contents";
        private const string OutlineColorCommand = "OutlineColor";
        private const string FillColorCommand = "FillColor";
        private const string TextColorCommand = "TextColor";
        private const string OpacityCommand = "Opacity";
        private const string IconNameCommand = "IconName";
        private const string BorderStyleCommand = "BorderStyle";
        private const string BorderWidthCommand = "BorderWidth";
        private const string CloudIntensityCommand = "CloudIntensity";
        private const string DownloadDocumentCommand = "DownloadDocument";
        private const string UploadDocumentCommand = "UploadDocument";
        private const string LineStartSymbolCommand = "LineStartSymbol";
        private const string LineEndSymbolCommand = "LineEndSymbol";

        /// <summary>
        /// The visual annotation the current menu is built for. Each builder copies it into the
        /// tags of the entries it creates, so a menu keeps acting on its own annotation even after
        /// a later RegisterOutline call replaces this field.
        /// </summary>
        private MivaFen.View.Annotations.PdfVisualAnnotation visualAnnotation;
        /// <summary>
        /// The document view from the most recent RegisterOutline call. It is read only when the
        /// delete entry is clicked, so a delete from an older menu goes to whichever view was
        /// registered last.
        /// </summary>
        private PdfDocumentView documentView;
        /// <summary>
        /// A display scale where 100 maps to 96 dpi in LoadImage. It picks both the image size
        /// suffix and the bitmap resolution, so it must be set before any image is loaded.
        /// </summary>
        private int dpiScale;

        public AspectLoader() { }
        /// <summary>
        /// Builds a fresh menu for one annotation. The three fields are assigned first, then the
        /// type switch adds that type's submenus in a fixed order, and the delete entry is appended
        /// last. A type with no case in the switch gets a menu that holds only the delete entry.
        /// Each call returns a new ContextMenuStrip that the caller shows and owns.
        /// </summary>
        internal System.Windows.Forms.ContextMenuStrip RegisterOutline(PdfDocumentView view, MivaFen.View.Annotations.PdfVisualAnnotation annotation, int scale)
        {
            // These assignments must come before the builders below, because every entry's tag
            // captures visualAnnotation and every LoadImage call reads dpiScale.
            dpiScale = scale;
            documentView = view;
            visualAnnotation = annotation;

            System.Windows.Forms.ContextMenuStrip contextMenu = new System.Windows.Forms.ContextMenuStrip();
            // Entries carry images rather than check marks, so only the image margin is shown.
            contextMenu.ShowCheckMargin = false;
            contextMenu.ShowImageMargin = true;

            // The switch keys on the underlying annotation's Type, not on the visual class. The
            // builders below then cast visualAnnotation to the class that this type is expected to
            // have.
            switch (annotation.Annotation.Type)
            {
                case MivaFen.Annotations.PdfAnnotationType.Circle:
                    BuildCircleMenu(contextMenu);
                    break;

                case MivaFen.Annotations.PdfAnnotationType.FileAttachment:
                    this.BuildFileAttachmentMenu(contextMenu);
                    break;

                case MivaFen.Annotations.PdfAnnotationType.FreeText:
                    this.BuildFreeTextMenu(contextMenu);
                    break;

                case MivaFen.Annotations.PdfAnnotationType.Ink:
                    BuildInkMenu(contextMenu);
                    break;

                case MivaFen.Annotations.PdfAnnotationType.Line:
                    this.BuildLineMenu(contextMenu);
                    break;

                case MivaFen.Annotations.PdfAnnotationType.Link:
                    this.BuildLinkMenu(contextMenu);
                    break;

                // The three polygon-like types share one builder. Only CloudPolygon passes true,
                // which adds the cloud intensity submenu.
                case MivaFen.Annotations.PdfAnnotationType.Polygon:
                case MivaFen.Annotations.PdfAnnotationType.Polyline:
                case MivaFen.Annotations.PdfAnnotationType.CloudPolygon:
                    this.BuildPolygonMenu(contextMenu, annotation.Annotation.Type == MivaFen.Annotations.PdfAnnotationType.CloudPolygon);
                    break;

                case MivaFen.Annotations.PdfAnnotationType.RubberStamp:
                    this.BuildRubberStampMenu(contextMenu);
                    break;

                // Square and CloudSquare share a builder in the same way, and the flag is true
                // only for CloudSquare.
                case MivaFen.Annotations.PdfAnnotationType.Square:
                case MivaFen.Annotations.PdfAnnotationType.CloudSquare:
                    this.BuildSquareMenu(contextMenu, annotation.Annotation.Type == MivaFen.Annotations.PdfAnnotationType.CloudSquare);
                    break;

                case MivaFen.Annotations.PdfAnnotationType.Text:
                    this.BuildTextMenu(contextMenu);
                    break;

                case MivaFen.Annotations.PdfAnnotationType.Widget:
                    this.BuildWidgetMenu(contextMenu);
                    break;
            }

            // Added after the switch so the delete entry is the last item for every annotation
            // type, including types the switch does not list.
            this.AddDeleteItem(contextMenu);

            return contextMenu;
        }

        /// <summary>
        /// A top-level entry whose key, UpdateGroup(3859), serves both as its image name and as its
        /// command. OnMenuItemClick checks this key before it looks at the annotation type.
        /// </summary>
        private void AddDeleteItem(System.Windows.Forms.ContextMenuStrip menu)
        {
            EmulatorDesigner toolStripMenuItem;
            toolStripMenuItem = new EmulatorDesigner();
            toolStripMenuItem.Image = LoadImage(ProjectToken.UpdateGroup(3859));
            toolStripMenuItem.Click += this.OnMenuItemClick;
            // The value slot is null because deletion needs no argument. The tag still keeps the
            // three-slot layout that OnMenuItemClick indexes.
            toolStripMenuItem.Tag = new object[] { this.visualAnnotation, ProjectToken.UpdateGroup(3859), null };
            int toolStripItem = menu.Items.Add(toolStripMenuItem);
        }

        /// <summary>
        /// Circle menu order is contents, the border group (style, width, outline color), fill
        /// color, then opacity. Each key offered here has a matching branch in ApplyCircleCommand.
        /// </summary>
        private void BuildCircleMenu(System.Windows.Forms.ContextMenuStrip menu)
        {
            this.AddContentsItem(menu);
            this.AddBorderMenus(menu);
            this.AddFillColorItem(menu);
            this.AddOpacityMenu(menu);
        }


        /// <summary>
        /// Widgets get only the border group and fill color. ApplyWidgetCommand maps fill color to
        /// the widget background and has no opacity branch, which matches the missing opacity
        /// submenu here.
        /// </summary>
        private void BuildWidgetMenu(System.Windows.Forms.ContextMenuStrip menu)
        {
            this.AddBorderMenus(menu);
            this.AddFillColorItem(menu);
        }

        /// <summary>
        /// The file attachment menu puts the icon choice first. Then come contents, outline and
        /// fill colors, opacity, and the two entries that move the attached bytes to and from disk.
        /// </summary>
        private void BuildFileAttachmentMenu(System.Windows.Forms.ContextMenuStrip menu)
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
        /// Free text offers border width but not border style, because this builder calls
        /// AddBorderWidthMenu and AddOutlineColorItem directly instead of AddBorderMenus. It is the
        /// only builder that adds the text color submenu.
        /// </summary>
        private void BuildFreeTextMenu(System.Windows.Forms.ContextMenuStrip menu)
        {
            this.AddBorderWidthMenu(menu);
            this.AddOutlineColorItem(menu);
            this.AddFillColorItem(menu);
            this.AddTextColorItem(menu);
        }

        /// <summary>
        /// Ink has no fill color submenu. Its border settings are applied to the annotation's Ink
        /// border by ApplyInkCommand.
        /// </summary>
        private void BuildInkMenu(System.Windows.Forms.ContextMenuStrip menu)
        {
            this.AddContentsItem(menu);
            this.AddBorderMenus(menu);
            this.AddOpacityMenu(menu);
        }

        /// <summary>
        /// The line menu starts with the start and end symbol submenus. Its border group edits the
        /// annotation's Line border in ApplyLineCommand.
        /// </summary>
        private void BuildLineMenu(System.Windows.Forms.ContextMenuStrip menu)
        {
            this.AddStartSymbolMenu(menu);
            this.AddEndSymbolMenu(menu);
            this.AddContentsItem(menu);
            this.AddBorderMenus(menu);
            this.AddFillColorItem(menu);
            this.AddOpacityMenu(menu);
        }

        /// <summary>
        /// Links get only the border group, and ApplyLinkCommand has no fill or opacity branches.
        /// </summary>
        private void BuildLinkMenu(System.Windows.Forms.ContextMenuStrip menu)
        {
            this.AddBorderMenus(menu);
        }

        /// <summary>
        /// Shared by Polygon, Polyline and CloudPolygon. The cloud intensity submenu is appended
        /// last and only when isCloud is true. ApplyPolylineCommand casts to the cloud polygon
        /// class for that key, so the key must not reach it for the other two types.
        /// </summary>
        private void BuildPolygonMenu(System.Windows.Forms.ContextMenuStrip menu, bool isCloud)
        {
            this.AddContentsItem(menu);
            this.AddBorderMenus(menu);
            this.AddFillColorItem(menu);
            this.AddOpacityMenu(menu);
            if (isCloud)
            {
                this.AddCloudIntensityMenu(menu);
            }
        }

        /// <summary>
        /// The rubber stamp menu puts the stamp name choice first. Its fill color is written to the
        /// stamp's Color property rather than to an interior color.
        /// </summary>
        private void BuildRubberStampMenu(System.Windows.Forms.ContextMenuStrip menu)
        {
            this.AddStampNameMenu(menu);
            this.AddContentsItem(menu);
            this.AddFillColorItem(menu);
            this.AddOpacityMenu(menu);
        }

        /// <summary>
        /// Same layout as BuildPolygonMenu, for Square and CloudSquare. The cloud intensity key is
        /// offered only for CloudSquare, which ApplySquareCommand relies on when it casts.
        /// </summary>
        private void BuildSquareMenu(System.Windows.Forms.ContextMenuStrip menu, bool isCloud)
        {
            this.AddContentsItem(menu);
            this.AddBorderMenus(menu);
            this.AddFillColorItem(menu);
            this.AddOpacityMenu(menu);
            if (isCloud)
            {
                this.AddCloudIntensityMenu(menu);
            }
        }

        /// <summary>
        /// The text annotation menu has an icon choice, contents, outline and fill colors, and
        /// opacity, with no border submenus.
        /// </summary>
        private void BuildTextMenu(System.Windows.Forms.ContextMenuStrip menu)
        {
            this.AddTextIconMenu(menu);
            this.AddContentsItem(menu);
            this.AddOutlineColorItem(menu);
            this.AddFillColorItem(menu);
            this.AddOpacityMenu(menu);
        }

        /// <summary>
        /// Adds sixteen color entries in a fixed order under one parent, all sharing the given
        /// command key. The parent itself gets no click handler, so only these children reach
        /// OnMenuItemClick. The key passed in (outline, fill or text color) decides which property
        /// the chosen color ends up in.
        /// </summary>
        private void AddColorItems(System.Windows.Forms.ToolStripMenuItem parentItem, string command)
        {
            this.AddColorItem(parentItem, command, System.Drawing.Color.Black, ProjectToken.UpdateGroup(3872));
            this.AddColorItem(parentItem, command, System.Drawing.Color.White, ProjectToken.UpdateGroup(3883));
            this.AddColorItem(parentItem, command, System.Drawing.Color.Gray, ProjectToken.UpdateGroup(3894));
            this.AddColorItem(parentItem, command, System.Drawing.Color.Silver, ProjectToken.UpdateGroup(3903));
            this.AddColorItem(parentItem, command, System.Drawing.Color.Maroon, ProjectToken.UpdateGroup(3916));
            this.AddColorItem(parentItem, command, System.Drawing.Color.Red, ProjectToken.UpdateGroup(3929));
            this.AddColorItem(parentItem, command, System.Drawing.Color.Purple, ProjectToken.UpdateGroup(3936));
            this.AddColorItem(parentItem, command, System.Drawing.Color.Fuchsia, ProjectToken.UpdateGroup(3949));
            this.AddColorItem(parentItem, command, System.Drawing.Color.Green, ProjectToken.UpdateGroup(3964));
            this.AddColorItem(parentItem, command, System.Drawing.Color.Lime, ProjectToken.UpdateGroup(3975));
            this.AddColorItem(parentItem, command, System.Drawing.Color.Olive, ProjectToken.UpdateGroup(3984));
            this.AddColorItem(parentItem, command, System.Drawing.Color.Yellow, ProjectToken.UpdateGroup(3995));
            this.AddColorItem(parentItem, command, System.Drawing.Color.Navy, ProjectToken.UpdateGroup(4008));
            this.AddColorItem(parentItem, command, System.Drawing.Color.Blue, ProjectToken.UpdateGroup(4017));
            this.AddColorItem(parentItem, command, System.Drawing.Color.Teal, ProjectToken.UpdateGroup(4026));
            this.AddColorItem(parentItem, command, System.Drawing.Color.Aqua, ProjectToken.UpdateGroup(4035));
        }

        /// <summary>
        /// The Color goes both to the ResourceManager constructor and into the tag's value slot.
        /// The Apply methods unbox it with a Color cast, so the tag must hold a Color and not
        /// another type.
        /// </summary>
        private void AddColorItem(System.Windows.Forms.ToolStripMenuItem parentItem, string command, System.Drawing.Color color, string text)
        {
            ResourceManager toolStripMenuItem;
            toolStripMenuItem = new ResourceManager(color);
            // The display text comes from the UpdateGroup string that AddColorItems passes in, not
            // from the color's own name.
            toolStripMenuItem.Text = text;
            toolStripMenuItem.Click += this.OnMenuItemClick;
            toolStripMenuItem.Tag = new object[] { this.visualAnnotation, command, color };
            int toolStripItem = parentItem.DropDownItems.Add(toolStripMenuItem);
        }

        /// <summary>
        /// Parent for outline color. The UpdateGroup(4044) key serves both as the image name and as
        /// the command stored in every child, so changing it alters the resource lookup and the
        /// dispatch together.
        /// </summary>
        private void AddOutlineColorItem(System.Windows.Forms.ContextMenuStrip menu)
        {
            EmulatorDesigner toolStripMenuItem;
            toolStripMenuItem = new EmulatorDesigner();
            toolStripMenuItem.Image = LoadImage(ProjectToken.UpdateGroup(4044));
            this.AddColorItems(toolStripMenuItem, ProjectToken.UpdateGroup(4044));
            int toolStripItem = menu.Items.Add(toolStripMenuItem);
        }

        /// <summary>
        /// Same pattern with the fill color key. Depending on the annotation type, the Apply
        /// methods route this key to InteriorColor, BackgroundColor or Color.
        /// </summary>
        private void AddFillColorItem(System.Windows.Forms.ContextMenuStrip menu)
        {
            EmulatorDesigner toolStripMenuItem;
            toolStripMenuItem = new EmulatorDesigner();
            toolStripMenuItem.Image = LoadImage(ProjectToken.UpdateGroup(4069));
            this.AddColorItems(toolStripMenuItem, ProjectToken.UpdateGroup(4069));
            int toolStripItem = menu.Items.Add(toolStripMenuItem);
        }

        /// <summary>
        /// Parent for text color. Only ApplyFreeTextCommand has a branch for this key.
        /// </summary>
        private void AddTextColorItem(System.Windows.Forms.ContextMenuStrip menu)
        {
            EmulatorDesigner toolStripMenuItem;
            toolStripMenuItem = new EmulatorDesigner();
            toolStripMenuItem.Image = LoadImage(ProjectToken.UpdateGroup(4088));
            this.AddColorItems(toolStripMenuItem, ProjectToken.UpdateGroup(4088));
            menu.Items.Add(toolStripMenuItem);
        }

        /// <summary>
        /// The contents entry has no click handler and no tag. Its dropdown holds a single
        /// TeltanexSerializer built from visualAnnotation.Annotation, so it is handled outside
        /// OnMenuItemClick.
        /// </summary>
        private void AddContentsItem(System.Windows.Forms.ContextMenuStrip menu)
        {
            EmulatorDesigner toolStripMenuItem;
            toolStripMenuItem = new EmulatorDesigner();
            toolStripMenuItem.Image = LoadImage(ProjectToken.UpdateGroup(4107));
            TeltanexSerializer contentsEditor;
            contentsEditor = new TeltanexSerializer(this.visualAnnotation.Annotation);
            toolStripMenuItem.DropDownItems.Add(contentsEditor);
            menu.Items.Add(toolStripMenuItem);
        }

        /// <summary>
        /// One selectable text icon. The image resource is imagePrefix followed by the icon name,
        /// and the same icon name becomes the tag value that ApplyTextCommand writes to IconName.
        /// </summary>
        private void AddTextIconItem(System.Windows.Forms.ToolStripMenuItem parentItem, string command, string imagePrefix, string iconName)
        {
            EmulatorDesigner toolStripMenuItem;
            toolStripMenuItem = new EmulatorDesigner(true);
            toolStripMenuItem.Image = LoadImage(imagePrefix + iconName);
            toolStripMenuItem.Click += this.OnMenuItemClick;
            toolStripMenuItem.Tag = new object[] { this.visualAnnotation, command, iconName };
            int toolStripItem = parentItem.DropDownItems.Add(toolStripMenuItem);
        }

        /// <summary>
        /// Builds the text icon submenu. The parent's image shows the current icon when IconName is
        /// one of the fifteen names the submenu offers. Any other value, null included, falls back
        /// to UpdateGroup(4141), so the parent's image name always refers to one of the offered
        /// icons.
        /// </summary>
        private void AddTextIconMenu(System.Windows.Forms.ContextMenuStrip menu)
        {
            string imagePrefix;
            string iconName;
            // The as cast yields null for any class other than PdfVisualTextAnnotation.
            // RegisterOutline reaches this only for the Text type, and the IconName read below
            // depends on that.
            MivaFen.View.Annotations.PdfVisualTextAnnotation textAnnotation = this.visualAnnotation as MivaFen.View.Annotations.PdfVisualTextAnnotation;
            imagePrefix = ProjectToken.UpdateGroup(4124);
            iconName = ProjectToken.UpdateGroup(4141);
            string currentIconName = textAnnotation.IconName;
            // These are the same fifteen names passed to AddTextIconItem below, in a different
            // order. An icon added to the submenu but not to this list would make the parent show
            // the fallback image whenever that icon is current.
            if (currentIconName == ProjectToken.UpdateGroup(4246) ||
                currentIconName == ProjectToken.UpdateGroup(4150) ||
                currentIconName == ProjectToken.UpdateGroup(4172) ||
                currentIconName == ProjectToken.UpdateGroup(4185) ||
                currentIconName == ProjectToken.UpdateGroup(4198) ||
                currentIconName == ProjectToken.UpdateGroup(4161) ||
                currentIconName == ProjectToken.UpdateGroup(4213) ||
                currentIconName == ProjectToken.UpdateGroup(4228) ||
                currentIconName == ProjectToken.UpdateGroup(4237) ||
                currentIconName == ProjectToken.UpdateGroup(4141) ||
                currentIconName == ProjectToken.UpdateGroup(4253) ||
                currentIconName == ProjectToken.UpdateGroup(4278) ||
                currentIconName == ProjectToken.UpdateGroup(4303) ||
                currentIconName == ProjectToken.UpdateGroup(4322) ||
                currentIconName == ProjectToken.UpdateGroup(4343))
            {
                iconName = textAnnotation.IconName;
            }

            EmulatorDesigner iconMenu;
            iconMenu = new EmulatorDesigner();
            // The parent shows the current or fallback icon, while the children below show every
            // offered icon.
            iconMenu.Image = LoadImage(imagePrefix + iconName);
            // Every icon entry uses the key UpdateGroup(4366), which is also the key for stamp
            // names and attachment icons. OnMenuItemClick picks the handler by annotation type, so
            // the shared key is not ambiguous.
            this.AddTextIconItem(iconMenu, ProjectToken.UpdateGroup(4366), imagePrefix, ProjectToken.UpdateGroup(4150));
            this.AddTextIconItem(iconMenu, ProjectToken.UpdateGroup(4366), imagePrefix, ProjectToken.UpdateGroup(4172));
            this.AddTextIconItem(iconMenu, ProjectToken.UpdateGroup(4366), imagePrefix, ProjectToken.UpdateGroup(4198));
            this.AddTextIconItem(iconMenu, ProjectToken.UpdateGroup(4366), imagePrefix, ProjectToken.UpdateGroup(4161));
            this.AddTextIconItem(iconMenu, ProjectToken.UpdateGroup(4366), imagePrefix, ProjectToken.UpdateGroup(4228));
            this.AddTextIconItem(iconMenu, ProjectToken.UpdateGroup(4366), imagePrefix, ProjectToken.UpdateGroup(4185));
            this.AddTextIconItem(iconMenu, ProjectToken.UpdateGroup(4366), imagePrefix, ProjectToken.UpdateGroup(4246));
            this.AddTextIconItem(iconMenu, ProjectToken.UpdateGroup(4366), imagePrefix, ProjectToken.UpdateGroup(4253));
            this.AddTextIconItem(iconMenu, ProjectToken.UpdateGroup(4366), imagePrefix, ProjectToken.UpdateGroup(4141));
            this.AddTextIconItem(iconMenu, ProjectToken.UpdateGroup(4366), imagePrefix, ProjectToken.UpdateGroup(4303));
            this.AddTextIconItem(iconMenu, ProjectToken.UpdateGroup(4366), imagePrefix, ProjectToken.UpdateGroup(4322));
            this.AddTextIconItem(iconMenu, ProjectToken.UpdateGroup(4366), imagePrefix, ProjectToken.UpdateGroup(4278));
            this.AddTextIconItem(iconMenu, ProjectToken.UpdateGroup(4366), imagePrefix, ProjectToken.UpdateGroup(4237));
            this.AddTextIconItem(iconMenu, ProjectToken.UpdateGroup(4366), imagePrefix, ProjectToken.UpdateGroup(4213));
            this.AddTextIconItem(iconMenu, ProjectToken.UpdateGroup(4366), imagePrefix, ProjectToken.UpdateGroup(4343));
            menu.Items.Add(iconMenu);
        }

        /// <summary>
        /// One stamp entry. Its image is imagePrefix plus the stamp name, and the stamp name string
        /// is the tag value that ApplyRubberStampCommand assigns to StampName.
        /// </summary>
        private void AddStampNameItem(System.Windows.Forms.ToolStripMenuItem parentItem, string command, string imagePrefix, string stampName)
        {
            EmulatorDesigner toolStripMenuItem;
            toolStripMenuItem = new EmulatorDesigner(true);
            toolStripMenuItem.Image = LoadImage(imagePrefix + stampName);
            toolStripMenuItem.Click += this.OnMenuItemClick;
            toolStripMenuItem.Tag = new object[] { this.visualAnnotation, command, stampName };
            int toolStripItem = parentItem.DropDownItems.Add(toolStripMenuItem);
        }

        /// <summary>
        /// Builds the stamp submenu in the same way as the text icon submenu. The parent image
        /// shows the current StampName when it is one of the fourteen offered names, and
        /// UpdateGroup(4414) otherwise.
        /// </summary>
        private void AddStampNameMenu(System.Windows.Forms.ContextMenuStrip menu)
        {
            string imagePrefix;
            string stampName;
            // Relies on RegisterOutline calling this only for RubberStamp annotations, since for
            // any other class the cast gives null.
            MivaFen.View.Annotations.PdfVisualRubberStampAnnotation stampAnnotation = this.visualAnnotation as MivaFen.View.Annotations.PdfVisualRubberStampAnnotation;
            imagePrefix = ProjectToken.UpdateGroup(4383);
            stampName = ProjectToken.UpdateGroup(4414);
            string currentStampName = stampAnnotation.StampName;
            // This list matches the fourteen names added below one for one, and the two must be
            // kept in step.
            if (currentStampName == ProjectToken.UpdateGroup(4425) ||
                currentStampName == ProjectToken.UpdateGroup(4442) ||
                currentStampName == ProjectToken.UpdateGroup(4460) ||
                currentStampName == ProjectToken.UpdateGroup(4485) ||
                currentStampName == ProjectToken.UpdateGroup(4414) ||
                currentStampName == ProjectToken.UpdateGroup(4510) ||
                currentStampName == ProjectToken.UpdateGroup(4546) ||
                currentStampName == ProjectToken.UpdateGroup(4535) ||
                currentStampName == ProjectToken.UpdateGroup(4561) ||
                currentStampName == ProjectToken.UpdateGroup(4582) ||
                currentStampName == ProjectToken.UpdateGroup(4615) ||
                currentStampName == ProjectToken.UpdateGroup(4638) ||
                currentStampName == ProjectToken.UpdateGroup(4451) ||
                currentStampName == ProjectToken.UpdateGroup(4677))
            {
                stampName = stampAnnotation.StampName;
            }

            EmulatorDesigner toolStripMenuItem;
            toolStripMenuItem = new EmulatorDesigner();
            toolStripMenuItem.Image = LoadImage(imagePrefix + stampName);
            this.AddStampNameItem(toolStripMenuItem, ProjectToken.UpdateGroup(4366), imagePrefix, ProjectToken.UpdateGroup(4425));
            this.AddStampNameItem(toolStripMenuItem, ProjectToken.UpdateGroup(4366), imagePrefix, ProjectToken.UpdateGroup(4442));
            this.AddStampNameItem(toolStripMenuItem, ProjectToken.UpdateGroup(4366), imagePrefix, ProjectToken.UpdateGroup(4460));
            this.AddStampNameItem(toolStripMenuItem, ProjectToken.UpdateGroup(4366), imagePrefix, ProjectToken.UpdateGroup(4485));
            this.AddStampNameItem(toolStripMenuItem, ProjectToken.UpdateGroup(4366), imagePrefix, ProjectToken.UpdateGroup(4414));
            this.AddStampNameItem(toolStripMenuItem, ProjectToken.UpdateGroup(4366), imagePrefix, ProjectToken.UpdateGroup(4510));
            this.AddStampNameItem(toolStripMenuItem, ProjectToken.UpdateGroup(4366), imagePrefix, ProjectToken.UpdateGroup(4546));
            this.AddStampNameItem(toolStripMenuItem, ProjectToken.UpdateGroup(4366), imagePrefix, ProjectToken.UpdateGroup(4535));
            this.AddStampNameItem(toolStripMenuItem, ProjectToken.UpdateGroup(4366), imagePrefix, ProjectToken.UpdateGroup(4561));
            this.AddStampNameItem(toolStripMenuItem, ProjectToken.UpdateGroup(4366), imagePrefix, ProjectToken.UpdateGroup(4582));
            this.AddStampNameItem(toolStripMenuItem, ProjectToken.UpdateGroup(4366), imagePrefix, ProjectToken.UpdateGroup(4615));
            this.AddStampNameItem(toolStripMenuItem, ProjectToken.UpdateGroup(4366), imagePrefix, ProjectToken.UpdateGroup(4638));
            this.AddStampNameItem(toolStripMenuItem, ProjectToken.UpdateGroup(4366), imagePrefix, ProjectToken.UpdateGroup(4451));
            this.AddStampNameItem(toolStripMenuItem, ProjectToken.UpdateGroup(4366), imagePrefix, ProjectToken.UpdateGroup(4677));
            int toolStripItem = menu.Items.Add(toolStripMenuItem);
        }

        /// <summary>
        /// Opacity entries hold an int percentage in the tag. The Apply methods unbox it with an
        /// int cast and divide by 100.0, so 40 becomes 0.4.
        /// </summary>
        private void AddOpacityItem(System.Windows.Forms.ToolStripMenuItem parentItem, string command, int opacity)
        {
            DeviceDictionary toolStripMenuItem;
            toolStripMenuItem = new DeviceDictionary(opacity);
            // The display text is the UpdateGroup(4696) format string with the percentage as its
            // argument.
            toolStripMenuItem.Text = string.Format(ProjectToken.UpdateGroup(4696), opacity);
            toolStripMenuItem.Click += this.OnMenuItemClick;
            toolStripMenuItem.Tag = new object[] { this.visualAnnotation, command, opacity };
            int toolStripItem = parentItem.DropDownItems.Add(toolStripMenuItem);
        }

        /// <summary>
        /// Eleven entries from 0 to 100 in steps of 10, all under the opacity key, which also names
        /// the parent image. Entry 0 becomes opacity 0.0 and entry 100 becomes 1.0.
        /// </summary>
        private void AddOpacityMenu(System.Windows.Forms.ContextMenuStrip menu)
        {
            EmulatorDesigner toolStripMenuItem;
            toolStripMenuItem = new EmulatorDesigner();
            toolStripMenuItem.Image = LoadImage(ProjectToken.UpdateGroup(4705));
            this.AddOpacityItem(toolStripMenuItem, ProjectToken.UpdateGroup(4705), 0);
            this.AddOpacityItem(toolStripMenuItem, ProjectToken.UpdateGroup(4705), 10);
            this.AddOpacityItem(toolStripMenuItem, ProjectToken.UpdateGroup(4705), 20);
            this.AddOpacityItem(toolStripMenuItem, ProjectToken.UpdateGroup(4705), 30);
            this.AddOpacityItem(toolStripMenuItem, ProjectToken.UpdateGroup(4705), 40);
            this.AddOpacityItem(toolStripMenuItem, ProjectToken.UpdateGroup(4705), 50);
            this.AddOpacityItem(toolStripMenuItem, ProjectToken.UpdateGroup(4705), 60);
            this.AddOpacityItem(toolStripMenuItem, ProjectToken.UpdateGroup(4705), 70);
            this.AddOpacityItem(toolStripMenuItem, ProjectToken.UpdateGroup(4705), 80);
            this.AddOpacityItem(toolStripMenuItem, ProjectToken.UpdateGroup(4705), 90);
            this.AddOpacityItem(toolStripMenuItem, ProjectToken.UpdateGroup(4705), 100);
            int toolStripItem = menu.Items.Add(toolStripMenuItem);
        }

        /// <summary>
        /// A border style entry. The DashStyle goes to the StreamSet constructor and into the tag.
        /// Every entry gets the same text from UpdateGroup(4720), so the entries differ only by the
        /// style they carry.
        /// </summary>
        private void AddBorderStyleItem(System.Windows.Forms.ToolStripMenuItem parentItem, string command, System.Drawing.Drawing2D.DashStyle dashStyle)
        {
            StreamSet toolStripMenuItem;
            toolStripMenuItem = new StreamSet(dashStyle);
            toolStripMenuItem.Text = ProjectToken.UpdateGroup(4720);
            toolStripMenuItem.Click += this.OnMenuItemClick;
            toolStripMenuItem.Tag = new object[] { this.visualAnnotation, command, dashStyle };
            parentItem.DropDownItems.Add(toolStripMenuItem);
        }

        /// <summary>
        /// Five styles in the order Solid, Dash, DashDot, DashDotDot, Dot. The Apply methods map
        /// Solid to the solid border style and the other four to the dash style, with a pattern
        /// from GetDashPattern.
        /// </summary>
        private void AddBorderStyleMenu(System.Windows.Forms.ContextMenuStrip menu)
        {
            EmulatorDesigner toolStripMenuItem;
            toolStripMenuItem = new EmulatorDesigner();
            toolStripMenuItem.Image = LoadImage(ProjectToken.UpdateGroup(4723));
            this.AddBorderStyleItem(toolStripMenuItem, ProjectToken.UpdateGroup(4723), System.Drawing.Drawing2D.DashStyle.Solid);
            this.AddBorderStyleItem(toolStripMenuItem, ProjectToken.UpdateGroup(4723), System.Drawing.Drawing2D.DashStyle.Dash);
            this.AddBorderStyleItem(toolStripMenuItem, ProjectToken.UpdateGroup(4723), System.Drawing.Drawing2D.DashStyle.DashDot);
            this.AddBorderStyleItem(toolStripMenuItem, ProjectToken.UpdateGroup(4723), System.Drawing.Drawing2D.DashStyle.DashDotDot);
            this.AddBorderStyleItem(toolStripMenuItem, ProjectToken.UpdateGroup(4723), System.Drawing.Drawing2D.DashStyle.Dot);
            int toolStripItem = menu.Items.Add(toolStripMenuItem);
        }

        /// <summary>
        /// A border width entry. The int width goes to the ToolbarFactory constructor and into the
        /// tag, and its text is the same UpdateGroup(4720) string that the style entries use.
        /// </summary>
        private void AddBorderWidthItem(System.Windows.Forms.ToolStripMenuItem parentItem, string command, int width)
        {
            ToolbarFactory toolStripMenuItem;
            toolStripMenuItem = new ToolbarFactory(width);
            toolStripMenuItem.Text = ProjectToken.UpdateGroup(4720);
            toolStripMenuItem.Click += this.OnMenuItemClick;
            toolStripMenuItem.Tag = new object[] { this.visualAnnotation, command, width };
            parentItem.DropDownItems.Add(toolStripMenuItem);
        }

        /// <summary>
        /// Widths 1 to 5. The chosen width is stored on the border, and GetDashPattern scales dash
        /// lengths by whatever width the border has when a style is later picked.
        /// </summary>
        private void AddBorderWidthMenu(System.Windows.Forms.ContextMenuStrip menu)
        {
            EmulatorDesigner toolStripMenuItem;
            toolStripMenuItem = new EmulatorDesigner();
            toolStripMenuItem.Image = LoadImage(ProjectToken.UpdateGroup(4746));
            this.AddBorderWidthItem(toolStripMenuItem, ProjectToken.UpdateGroup(4746), 1);
            this.AddBorderWidthItem(toolStripMenuItem, ProjectToken.UpdateGroup(4746), 2);
            this.AddBorderWidthItem(toolStripMenuItem, ProjectToken.UpdateGroup(4746), 3);
            this.AddBorderWidthItem(toolStripMenuItem, ProjectToken.UpdateGroup(4746), 4);
            this.AddBorderWidthItem(toolStripMenuItem, ProjectToken.UpdateGroup(4746), 5);
            int toolStripItem = menu.Items.Add(toolStripMenuItem);
        }

        /// <summary>
        /// The border group shared by most types: style, width, then outline color. The outline
        /// color key sets the border object's Color for bordered annotations and BorderColor on
        /// widgets.
        /// </summary>
        private void AddBorderMenus(System.Windows.Forms.ContextMenuStrip menu)
        {
            this.AddBorderStyleMenu(menu);
            this.AddBorderWidthMenu(menu);
            this.AddOutlineColorItem(menu);
        }

        /// <summary>
        /// An intensity entry whose image name is the cloud intensity key followed by the number,
        /// so intensity 2 loads the key plus "2". The int goes into the tag for the Intensity
        /// assignment.
        /// </summary>
        private void AddCloudIntensityItem(System.Windows.Forms.ToolStripMenuItem parentItem, string command, int intensity)
        {
            EmulatorDesigner toolStripMenuItem;
            toolStripMenuItem = new EmulatorDesigner();
            toolStripMenuItem.Image = LoadImage(ProjectToken.UpdateGroup(4769) + intensity.ToString());
            toolStripMenuItem.Click += this.OnMenuItemClick;
            toolStripMenuItem.Tag = new object[] { this.visualAnnotation, command, intensity };
            int toolStripItem = parentItem.DropDownItems.Add(toolStripMenuItem);
        }

        /// <summary>
        /// Offers two intensities, 1 and 2. The parent image uses the bare key without a number.
        /// </summary>
        private void AddCloudIntensityMenu(System.Windows.Forms.ContextMenuStrip menu)
        {
            EmulatorDesigner toolStripMenuItem;
            toolStripMenuItem = new EmulatorDesigner();
            toolStripMenuItem.Image = LoadImage(ProjectToken.UpdateGroup(4769));
            this.AddCloudIntensityItem(toolStripMenuItem, ProjectToken.UpdateGroup(4769), 1);
            this.AddCloudIntensityItem(toolStripMenuItem, ProjectToken.UpdateGroup(4769), 2);
            int toolStripItem = menu.Items.Add(toolStripMenuItem);
        }

        /// <summary>
        /// An upload entry with a null value. The work happens in ApplyFileAttachmentCommand, which
        /// opens a file dialog when this key arrives.
        /// </summary>
        private void AddUploadDocumentItem(System.Windows.Forms.ContextMenuStrip menu)
        {
            EmulatorDesigner toolStripMenuItem;
            toolStripMenuItem = new EmulatorDesigner();
            toolStripMenuItem.Image = LoadImage(ProjectToken.UpdateGroup(4798));
            toolStripMenuItem.Click += this.OnMenuItemClick;
            toolStripMenuItem.Tag = new object[] { this.visualAnnotation, ProjectToken.UpdateGroup(4798), null };
            menu.Items.Add(toolStripMenuItem);
        }

        /// <summary>
        /// A download entry with a null value. ApplyFileAttachmentCommand shows a save dialog and
        /// writes the payload.
        /// </summary>
        private void AddDownloadDocumentItem(System.Windows.Forms.ContextMenuStrip menu)
        {
            EmulatorDesigner toolStripMenuItem;
            toolStripMenuItem = new EmulatorDesigner();
            toolStripMenuItem.Image = LoadImage(ProjectToken.UpdateGroup(4827));
            toolStripMenuItem.Click += this.OnMenuItemClick;
            toolStripMenuItem.Tag = new object[] { this.visualAnnotation, ProjectToken.UpdateGroup(4827), null };
            int toolStripItem = menu.Items.Add(toolStripMenuItem);
        }

        /// <summary>
        /// One attachment icon entry. The icon name string becomes the value that
        /// ApplyFileAttachmentCommand writes to IconName.
        /// </summary>
        private void AddAttachmentIconItem(System.Windows.Forms.ToolStripMenuItem parentItem, string command, string imagePrefix, string iconName)
        {
            EmulatorDesigner toolStripMenuItem;
            toolStripMenuItem = new EmulatorDesigner(true);
            toolStripMenuItem.Image = LoadImage(imagePrefix + iconName);
            toolStripMenuItem.Click += this.OnMenuItemClick;
            toolStripMenuItem.Tag = new object[] { this.visualAnnotation, command, iconName };
            parentItem.DropDownItems.Add(toolStripMenuItem);
        }

        /// <summary>
        /// The attachment icon submenu with four names. The parent image defaults to
        /// UpdateGroup(4897) and switches to the current IconName only when it matches one of the
        /// other three. A match on the default name needs no branch, because it gives the same
        /// result.
        /// </summary>
        private void AddAttachmentIconMenu(System.Windows.Forms.ContextMenuStrip menu)
        {
            string imagePrefix;
            string iconName;
            imagePrefix = ProjectToken.UpdateGroup(4860);
            iconName = ProjectToken.UpdateGroup(4897);
            // The cast and the IconName read assume a PdfVisualFileAttachmentAnnotation, which
            // holds when RegisterOutline reached this through the FileAttachment case.
            string currentIconName = (this.visualAnnotation as MivaFen.View.Annotations.PdfVisualFileAttachmentAnnotation).IconName;
            if (currentIconName == ProjectToken.UpdateGroup(4916))
            {
                iconName = ProjectToken.UpdateGroup(4916);
            }
            else if (currentIconName == ProjectToken.UpdateGroup(4927))
            {
                iconName = ProjectToken.UpdateGroup(4927);
            }
            else if (currentIconName == ProjectToken.UpdateGroup(4942))
            {
                iconName = ProjectToken.UpdateGroup(4942);
            }

            EmulatorDesigner toolStripMenuItem;
            toolStripMenuItem = new EmulatorDesigner();
            toolStripMenuItem.Image = LoadImage(imagePrefix + iconName);
            this.AddAttachmentIconItem(toolStripMenuItem, ProjectToken.UpdateGroup(4366), imagePrefix, ProjectToken.UpdateGroup(4916));
            this.AddAttachmentIconItem(toolStripMenuItem, ProjectToken.UpdateGroup(4366), imagePrefix, ProjectToken.UpdateGroup(4897));
            this.AddAttachmentIconItem(toolStripMenuItem, ProjectToken.UpdateGroup(4366), imagePrefix, ProjectToken.UpdateGroup(4927));
            this.AddAttachmentIconItem(toolStripMenuItem, ProjectToken.UpdateGroup(4366), imagePrefix, ProjectToken.UpdateGroup(4942));
            int toolStripItem = menu.Items.Add(toolStripMenuItem);
        }

        /// <summary>
        /// Shared by the start and end submenus, which differ only in command key and image prefix.
        /// The image name is the prefix plus the enum member name from ToString, so a Diamond entry
        /// loads the prefix plus "Diamond". The tag holds the enum value itself, which
        /// ApplyLineCommand unboxes.
        /// </summary>
        private void AddLineEndSymbolItem(System.Windows.Forms.ToolStripMenuItem parentItem, string command, string imagePrefix, MivaFen.Annotations.PdfLineEndSymbol symbol)
        {
            EmulatorDesigner toolStripMenuItem;
            toolStripMenuItem = new EmulatorDesigner(true);
            toolStripMenuItem.Image = LoadImage(imagePrefix + symbol.ToString());
            toolStripMenuItem.Click += this.OnMenuItemClick;
            toolStripMenuItem.Tag = new object[] { this.visualAnnotation, command, symbol };
            int toolStripItem = parentItem.DropDownItems.Add(toolStripMenuItem);
        }

        /// <summary>
        /// The start symbol submenu. The parent image starts from ClosedArrow and shows the
        /// annotation's StartLineSymbol only when it is one of the four offered symbols. Any other
        /// enum value keeps ClosedArrow, so the image name always belongs to an offered entry.
        /// </summary>
        private void AddStartSymbolMenu(System.Windows.Forms.ContextMenuStrip menu)
        {
            string imagePrefix; string startLineSymbol;
            MivaFen.Annotations.PdfLineEndSymbol symbol;
            imagePrefix = ProjectToken.UpdateGroup(4949);
            // This default only seeds the string, and symbol is overwritten with the annotation's
            // value just below.
            symbol = MivaFen.Annotations.PdfLineEndSymbol.ClosedArrow;
            startLineSymbol = symbol.ToString();
            // Assumes a PdfVisualLineAnnotation, which holds because RegisterOutline calls this
            // only for Line annotations.
            MivaFen.View.Annotations.PdfVisualLineAnnotation lineAnnotation = this.visualAnnotation as MivaFen.View.Annotations.PdfVisualLineAnnotation;
            symbol = lineAnnotation.StartLineSymbol;
            switch (symbol)
            {
                case MivaFen.Annotations.PdfLineEndSymbol.None:
                case MivaFen.Annotations.PdfLineEndSymbol.ClosedArrow:
                case MivaFen.Annotations.PdfLineEndSymbol.Diamond:
                case MivaFen.Annotations.PdfLineEndSymbol.OpenArrow:
                    startLineSymbol = lineAnnotation.StartLineSymbol.ToString();
                    break;
            }

            EmulatorDesigner toolStripMenuItem;
            toolStripMenuItem = new EmulatorDesigner();
            toolStripMenuItem.Image = LoadImage(imagePrefix + startLineSymbol);
            // Entries appear in the order OpenArrow, ClosedArrow, Diamond, None, under the start
            // symbol key UpdateGroup(4980).
            this.AddLineEndSymbolItem(toolStripMenuItem, ProjectToken.UpdateGroup(4980), imagePrefix, MivaFen.Annotations.PdfLineEndSymbol.OpenArrow);
            this.AddLineEndSymbolItem(toolStripMenuItem, ProjectToken.UpdateGroup(4980), imagePrefix, MivaFen.Annotations.PdfLineEndSymbol.ClosedArrow);
            this.AddLineEndSymbolItem(toolStripMenuItem, ProjectToken.UpdateGroup(4980), imagePrefix, MivaFen.Annotations.PdfLineEndSymbol.Diamond);
            this.AddLineEndSymbolItem(toolStripMenuItem, ProjectToken.UpdateGroup(4980), imagePrefix, MivaFen.Annotations.PdfLineEndSymbol.None);
            int toolStripItem = menu.Items.Add(toolStripMenuItem);
        }

        /// <summary>
        /// Mirrors AddStartSymbolMenu for the end of the line, with its own prefix
        /// UpdateGroup(5011) and command key UpdateGroup(5038). It reads EndLineSymbol and falls
        /// back to ClosedArrow in the same way.
        /// </summary>
        private void AddEndSymbolMenu(System.Windows.Forms.ContextMenuStrip menu)
        {
            string imagePrefix; string endLineSymbol;
            MivaFen.Annotations.PdfLineEndSymbol symbol;
            imagePrefix = ProjectToken.UpdateGroup(5011);
            symbol = MivaFen.Annotations.PdfLineEndSymbol.ClosedArrow;
            endLineSymbol = symbol.ToString();
            MivaFen.View.Annotations.PdfVisualLineAnnotation lineAnnotation = this.visualAnnotation as MivaFen.View.Annotations.PdfVisualLineAnnotation;
            symbol = lineAnnotation.EndLineSymbol;
            switch (symbol)
            {
                case MivaFen.Annotations.PdfLineEndSymbol.None:
                case MivaFen.Annotations.PdfLineEndSymbol.ClosedArrow:
                case MivaFen.Annotations.PdfLineEndSymbol.Diamond:
                case MivaFen.Annotations.PdfLineEndSymbol.OpenArrow:
                    endLineSymbol = lineAnnotation.EndLineSymbol.ToString();
                    break;
            }

            EmulatorDesigner toolStripMenuItem;
            toolStripMenuItem = new EmulatorDesigner();
            toolStripMenuItem.Image = LoadImage(imagePrefix + endLineSymbol);
            this.AddLineEndSymbolItem(toolStripMenuItem, ProjectToken.UpdateGroup(5038), imagePrefix, MivaFen.Annotations.PdfLineEndSymbol.OpenArrow);
            this.AddLineEndSymbolItem(toolStripMenuItem, ProjectToken.UpdateGroup(5038), imagePrefix, MivaFen.Annotations.PdfLineEndSymbol.ClosedArrow);
            this.AddLineEndSymbolItem(toolStripMenuItem, ProjectToken.UpdateGroup(5038), imagePrefix, MivaFen.Annotations.PdfLineEndSymbol.Diamond);
            this.AddLineEndSymbolItem(toolStripMenuItem, ProjectToken.UpdateGroup(5038), imagePrefix, MivaFen.Annotations.PdfLineEndSymbol.None);
            int toolStripItem = menu.Items.Add(toolStripMenuItem);
        }

        /// <summary>
        /// The single click handler for every tagged entry. It reads the annotation, command key
        /// and value from the three-slot tag, sends the delete key to the document view, and
        /// otherwise picks the Apply method by annotation type. Every key a type's menu offers has
        /// a branch in that type's Apply method, and a key with no branch changes nothing. The
        /// value's boxed type must match the cast in the branch: int for width, opacity and
        /// intensity, Color for colors, DashStyle for styles.
        /// </summary>
        private void OnMenuItemClick(object sender, System.EventArgs e)
        {
            object[] tag;
            MivaFen.View.Annotations.PdfVisualAnnotation annotation; string command;
            object value;
            // Only entries built in this class carry the object array tag. Parent submenu items
            // and the contents entry have no Click handler, so they never arrive here.
            tag = (sender as System.Windows.Forms.ToolStripItem).Tag as object[];
            // Slot 0 is the annotation captured when the menu was built, not the current
            // visualAnnotation field.
            annotation = tag[0] as MivaFen.View.Annotations.PdfVisualAnnotation;
            command = tag[1] as string;
            value = tag[2];
            // The delete key is tested before the type switch, so it works for every annotation
            // type, including those with no case below.
            if (command == ProjectToken.UpdateGroup(3859))
            {
                // Uses the documentView field, which is the view stored by the latest
                // RegisterOutline call, together with the annotation taken from the tag.
                this.documentView.TestTeltanex(annotation);
            }
            else
            {
                // Each command and value pair is sent to the handler for the annotation's type.
                switch (annotation.Annotation.Type)
                {
                    case MivaFen.Annotations.PdfAnnotationType.Circle:
                        this.ApplyCircleCommand(annotation as MivaFen.View.Annotations.PdfVisualCircleAnnotation, command, value);
                        break;

                    case MivaFen.Annotations.PdfAnnotationType.FileAttachment:
                        this.ApplyFileAttachmentCommand(annotation as MivaFen.View.Annotations.PdfVisualFileAttachmentAnnotation, command, value);
                        break;

                    case MivaFen.Annotations.PdfAnnotationType.FreeText:
                        this.ApplyFreeTextCommand(annotation as MivaFen.View.Annotations.PdfVisualFreeTextAnnotation, command, value);
                        break;

                    case MivaFen.Annotations.PdfAnnotationType.Ink:
                        this.ApplyInkCommand(annotation as MivaFen.View.Annotations.PdfVisualInkAnnotation, command, value);
                        break;

                    case MivaFen.Annotations.PdfAnnotationType.Line:
                        this.ApplyLineCommand(annotation as MivaFen.View.Annotations.PdfVisualLineAnnotation, command, value);
                        break;

                    case MivaFen.Annotations.PdfAnnotationType.Link:
                        this.ApplyLinkCommand(annotation as MivaFen.View.Annotations.PdfVisualLinkAnnotation, command, value);
                        break;
                    case MivaFen.Annotations.PdfAnnotationType.Polygon:
                    case MivaFen.Annotations.PdfAnnotationType.Polyline:
                    case MivaFen.Annotations.PdfAnnotationType.CloudPolygon:
                        this.ApplyPolylineCommand(annotation as MivaFen.View.Annotations.PdfVisualPolylineAnnotation, command, value);
                        break;

                    case MivaFen.Annotations.PdfAnnotationType.RubberStamp:
                        this.ApplyRubberStampCommand(annotation as MivaFen.View.Annotations.PdfVisualRubberStampAnnotation, command, value);
                        break;

                    case MivaFen.Annotations.PdfAnnotationType.Square:
                    case MivaFen.Annotations.PdfAnnotationType.CloudSquare:
                        this.ApplySquareCommand(annotation as MivaFen.View.Annotations.PdfVisualSquareAnnotation, command, value);
                        break;

                    case MivaFen.Annotations.PdfAnnotationType.Text:
                        this.ApplyTextCommand(annotation as MivaFen.View.Annotations.PdfVisualTextAnnotation, command, value);
                        break;
                    case MivaFen.Annotations.PdfAnnotationType.Widget:
                        // Widgets are cast to PdfVisualFieldWidget from the Forms namespace,
                        // unlike the other types.
                        this.ApplyWidgetCommand(annotation as MivaFen.View.Forms.PdfVisualFieldWidget, command, value);
                        break;
                }
            }
        }

        /// <summary>
        /// Each branch compares the key, sets one property and returns, so at most one branch runs
        /// per click. Border changes follow a read, create-if-null, modify, assign-back pattern.
        /// </summary>
        private void ApplyCircleCommand(MivaFen.View.Annotations.PdfVisualCircleAnnotation annotation, string command, object value)
        {
            MivaFen.Annotations.PdfAnnotationBorder annotationBorder = null;

            if (command == ProjectToken.UpdateGroup(4723))
            {
                System.Drawing.Drawing2D.DashStyle dashStyle = (System.Drawing.Drawing2D.DashStyle)value;
                // When the annotation has no border yet, a new PdfAnnotationBorder is created, and
                // the assignment at the end of the branch attaches it. When a border exists, it is
                // changed in place and then assigned back through the Border setter.
                annotationBorder = annotation.Border;
                if (annotationBorder == null)
                {
                    annotationBorder = new MivaFen.Annotations.PdfAnnotationBorder();
                }

                switch (dashStyle)
                {
                    case System.Drawing.Drawing2D.DashStyle.Solid:
                        // Solid changes only the style, so a DashPattern set by an earlier dash
                        // choice stays on the border.
                        annotationBorder.Style = MivaFen.Annotations.PdfAnnotationBorderStyle.Solid;
                        break;

                    case System.Drawing.Drawing2D.DashStyle.Dash:
                    case System.Drawing.Drawing2D.DashStyle.DashDot:
                    case System.Drawing.Drawing2D.DashStyle.DashDotDot:
                    case System.Drawing.Drawing2D.DashStyle.Dot:
                        annotationBorder.Style = MivaFen.Annotations.PdfAnnotationBorderStyle.Dash;
                        // The pattern uses the border's current width, so width 2 with Dash gives
                        // {6, 8}. A later width change does not recompute it, so choosing the
                        // width before the style gives a pattern that fits the new width.
                        annotationBorder.DashPattern = this.GetDashPattern(dashStyle, annotationBorder.Width);
                        break;
                }

                annotation.Border = annotationBorder;
                return;
            }

            if (command == ProjectToken.UpdateGroup(4746))
            {
                int barWidth = (int)value;
                annotationBorder = annotation.Border;
                if (annotationBorder == null)
                {
                    annotationBorder = new MivaFen.Annotations.PdfAnnotationBorder();
                }

                annotationBorder.Width = barWidth;
                annotation.Border = annotationBorder;
                return;
            }

            if (command == ProjectToken.UpdateGroup(4044))
            {
                System.Drawing.Color barColor = (System.Drawing.Color)value;
                annotationBorder = annotation.Border;
                if (annotationBorder == null)
                {
                    annotationBorder = new MivaFen.Annotations.PdfAnnotationBorder();
                }
                // Only R, G and B are copied and the alpha of the Color is dropped, so Color.Red
                // becomes (255, 0, 0).
                annotationBorder.Color = new MivaFen.Graphics.PdfRgbColor(barColor.R, barColor.G, barColor.B);
                annotation.Border = annotationBorder;
                return;
            }

            if (command == ProjectToken.UpdateGroup(4069))
            {
                System.Drawing.Color barColor = (System.Drawing.Color)value;
                // Fill color goes straight to InteriorColor, with no border involved.
                annotation.InteriorColor = new MivaFen.Graphics.PdfRgbColor(barColor.R, barColor.G, barColor.B);
                return;
            }

            if (command == ProjectToken.UpdateGroup(4705))
            {
                // The int percentage from the opacity entry becomes a fraction, so 70 / 100.0
                // gives 0.7. Dividing by 100.0 rather than 100 keeps the result from truncating to
                // 0.
                double opacity = (int)value / 100.0;
                annotation.Opacity = opacity;
                return;
            }

        }

        /// <summary>
        /// Widgets expose border style, dash pattern, width and color as separate properties, so
        /// there is no border object to fetch or create.
        /// </summary>
        private void ApplyWidgetCommand(MivaFen.View.Forms.PdfVisualFieldWidget widget, string command, object value)
        {
            if (command == ProjectToken.UpdateGroup(4723))
            {
                System.Drawing.Drawing2D.DashStyle dashStyle = (System.Drawing.Drawing2D.DashStyle)value;
                // Defaults to Solid with a null pattern, so choosing Solid clears any earlier dash
                // pattern on the widget.
                MivaFen.Annotations.PdfAnnotationBorderStyle annotationBorderStyle = MivaFen.Annotations.PdfAnnotationBorderStyle.Solid;
                double[] borderDashPattern = null;

                switch (dashStyle)
                {
                    case System.Drawing.Drawing2D.DashStyle.Solid:
                        annotationBorderStyle = MivaFen.Annotations.PdfAnnotationBorderStyle.Solid;
                        break;

                    case System.Drawing.Drawing2D.DashStyle.Dash:
                    case System.Drawing.Drawing2D.DashStyle.DashDot:
                    case System.Drawing.Drawing2D.DashStyle.DashDotDot:
                    case System.Drawing.Drawing2D.DashStyle.Dot:
                        annotationBorderStyle = MivaFen.Annotations.PdfAnnotationBorderStyle.Dash;
                        // Uses the widget's current BorderWidth, so width 1 with DashDot gives {3,
                        // 2, 0.1, 2}.
                        borderDashPattern = this.GetDashPattern(dashStyle, widget.BorderWidth);
                        break;
                }

                // Style and pattern are both set between BeginUpdate and EndUpdate. The other
                // widget branches set a single property and do not use the pair.
                widget.BeginUpdate();
                widget.BorderStyle = annotationBorderStyle;
                widget.BorderDashPattern = borderDashPattern;
                widget.EndUpdate();
                return;
            }

            if (command == ProjectToken.UpdateGroup(4746))
            {
                widget.BorderWidth = (int)value;
                return;
            }

            if (command == ProjectToken.UpdateGroup(4044))
            {
                System.Drawing.Color typeColor = (System.Drawing.Color)value;
                widget.BorderColor = new MivaFen.Graphics.PdfRgbColor(typeColor.R, typeColor.G, typeColor.B);
                return;
            }

            if (command == ProjectToken.UpdateGroup(4069))
            {
                System.Drawing.Color typeColor = (System.Drawing.Color)value;
                // Fill color maps to the widget's BackgroundColor.
                widget.BackgroundColor = new MivaFen.Graphics.PdfRgbColor(typeColor.R, typeColor.G, typeColor.B);
                return;
            }
        }

        /// <summary>
        /// Besides colors, opacity and icon name, this handler moves the attachment's bytes. The
        /// download key writes Payload to a chosen file, and the upload key replaces Payload and
        /// FileName from a chosen file.
        /// </summary>
        private void ApplyFileAttachmentCommand(MivaFen.View.Annotations.PdfVisualFileAttachmentAnnotation annotation, string command, object value)
        {
            if (command == ProjectToken.UpdateGroup(4044))
            {
                System.Drawing.Color fillColor = (System.Drawing.Color)value;
                annotation.OutlineColor = new MivaFen.Graphics.PdfRgbColor(fillColor.R, fillColor.G, fillColor.B);
                return;
            }

            if (command == ProjectToken.UpdateGroup(4069))
            {
                System.Drawing.Color fillColor = (System.Drawing.Color)value;
                annotation.InteriorColor = new MivaFen.Graphics.PdfRgbColor(fillColor.R, fillColor.G, fillColor.B);
                return;
            }

            if (command == ProjectToken.UpdateGroup(4705))
            {
                double opacity = (int)value / 100.0;
                annotation.Opacity = opacity;
                return;
            }

            // The shared icon key, whose value here is the icon name string from
            // AddAttachmentIconItem.
            if (command == ProjectToken.UpdateGroup(4366))
            {
                annotation.IconName = (string)value;
                return;
            }

            if (command == ProjectToken.UpdateGroup(4827))
            {
                System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
                saveFileDialog.Filter = ProjectToken.UpdateGroup(5065);
                // A null FileName is replaced with an empty string, so the dialog opens with an
                // empty name box.
                saveFileDialog.FileName = annotation.FileName != null ? annotation.FileName : "";

                // Cancelling the dialog writes nothing.
                if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    try
                    {
                        // WriteAllBytes creates or overwrites the chosen file with the whole
                        // payload.
                        System.IO.File.WriteAllBytes(saveFileDialog.FileName, annotation.Payload);
                    }
                    catch (System.Exception ex)
                    {
                        // A failed write is only printed to the console after the
                        // UpdateGroup(5080) prefix, and the annotation is not changed in either
                        // case.
                        System.Console.WriteLine(ProjectToken.UpdateGroup(5080) + ex.ToString());
                    }
                }
                return;
            }

            if (command == ProjectToken.UpdateGroup(4798))
            {
                System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
                openFileDialog.Filter = ProjectToken.UpdateGroup(5065);
                if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    try
                    {
                        // Payload is assigned first and FileName second. If ReadAllBytes throws,
                        // control leaves the try before either assignment, so neither property
                        // changes.
                        annotation.Payload = System.IO.File.ReadAllBytes(openFileDialog.FileName);
                        // Only the file name part is kept, so choosing report.txt in some folder
                        // stores "report.txt".
                        annotation.FileName = System.IO.Path.GetFileName(openFileDialog.FileName);
                    }
                    catch (System.Exception ex)
                    {
                        // A failed read is printed to the console after the UpdateGroup(5141)
                        // prefix and otherwise ignored.
                        System.Console.WriteLine(ProjectToken.UpdateGroup(5141) + ex.ToString());
                    }
                }

                return;
            }
        }

        /// <summary>
        /// Free text keeps its border as plain properties: width goes to BorderWidth and outline
        /// color to BorderColor, with no border object and no style branch.
        /// </summary>
        private void ApplyFreeTextCommand(MivaFen.View.Annotations.PdfVisualFreeTextAnnotation annotation, string command, object value)
        {
            if (command == ProjectToken.UpdateGroup(4746))
            {
                annotation.BorderWidth = (int)value;
                return;
            }

            if (command == ProjectToken.UpdateGroup(4044))
            {
                System.Drawing.Color lineColor = (System.Drawing.Color)value;
                annotation.BorderColor = new MivaFen.Graphics.PdfRgbColor(lineColor.R, lineColor.G, lineColor.B);
                return;
            }

            if (command == ProjectToken.UpdateGroup(4069))
            {
                System.Drawing.Color fillColor = (System.Drawing.Color)value;
                annotation.InteriorColor = new MivaFen.Graphics.PdfRgbColor(fillColor.R, fillColor.G, fillColor.B);
                return;
            }

            // The text color key, which only the free text menu offers.
            if (command == ProjectToken.UpdateGroup(4088))
            {
                System.Drawing.Color textColor = (System.Drawing.Color)value;
                annotation.TextColor = new MivaFen.Graphics.PdfRgbColor(textColor.R, textColor.G, textColor.B);
                return;
            }
        }

        /// <summary>
        /// Same read, create-if-null, modify, assign-back pattern as ApplyCircleCommand, but on the
        /// annotation's Ink property.
        /// </summary>
        private void ApplyInkCommand(MivaFen.View.Annotations.PdfVisualInkAnnotation annotation, string command, object value)
        {
            MivaFen.Annotations.PdfAnnotationBorder annotationBorder = null;

            if (command == ProjectToken.UpdateGroup(4723))
            {
                System.Drawing.Drawing2D.DashStyle dashStyle = (System.Drawing.Drawing2D.DashStyle)value;
                // A null Ink gets a new border, which the assignment at the end of this branch
                // attaches.
                annotationBorder = annotation.Ink;

                if (annotationBorder == null)
                {
                    annotationBorder = new MivaFen.Annotations.PdfAnnotationBorder();
                }

                switch (dashStyle)
                {
                    case System.Drawing.Drawing2D.DashStyle.Solid:
                        annotationBorder.Style = MivaFen.Annotations.PdfAnnotationBorderStyle.Solid;
                        break;

                    case System.Drawing.Drawing2D.DashStyle.Dash:
                    case System.Drawing.Drawing2D.DashStyle.DashDot:
                    case System.Drawing.Drawing2D.DashStyle.DashDotDot:
                    case System.Drawing.Drawing2D.DashStyle.Dot:
                        annotationBorder.Style = MivaFen.Annotations.PdfAnnotationBorderStyle.Dash;
                        annotationBorder.DashPattern = this.GetDashPattern(dashStyle, annotationBorder.Width);
                        break;
                }

                annotation.Ink = annotationBorder;
                return;
            }

            if (command == ProjectToken.UpdateGroup(4746))
            {
                int lineWidth = (int)value;
                annotationBorder = annotation.Ink;
                if (annotationBorder == null)
                {
                    annotationBorder = new MivaFen.Annotations.PdfAnnotationBorder();
                }

                annotationBorder.Width = lineWidth;
                annotation.Ink = annotationBorder;
                return;
            }

            if (command == ProjectToken.UpdateGroup(4044))
            {
                System.Drawing.Color penColor = (System.Drawing.Color)value;
                annotationBorder = annotation.Ink;

                if (annotationBorder == null)
                {
                    annotationBorder = new MivaFen.Annotations.PdfAnnotationBorder();
                }

                annotationBorder.Color = new MivaFen.Graphics.PdfRgbColor(penColor.R, penColor.G, penColor.B);
                annotation.Ink = annotationBorder;
                return;
            }

            if (command == ProjectToken.UpdateGroup(4705))
            {
                double opacity = (int)value / 100.0;
                annotation.Opacity = opacity;
                return;
            }

        }

        /// <summary>
        /// Border keys edit the annotation's Line property with the same create-if-null pattern.
        /// The start and end symbol keys assign the unboxed PdfLineEndSymbol directly.
        /// </summary>
        private void ApplyLineCommand(MivaFen.View.Annotations.PdfVisualLineAnnotation annotation, string command, object value)
        {
            if (command == ProjectToken.UpdateGroup(4723))
            {
                System.Drawing.Drawing2D.DashStyle dashStyle = (System.Drawing.Drawing2D.DashStyle)value;
                MivaFen.Annotations.PdfAnnotationBorder annotationBorder = annotation.Line;
                if (annotationBorder == null)
                {
                    annotationBorder = new MivaFen.Annotations.PdfAnnotationBorder();
                }

                switch (dashStyle)
                {
                    case System.Drawing.Drawing2D.DashStyle.Solid:
                        annotationBorder.Style = MivaFen.Annotations.PdfAnnotationBorderStyle.Solid;
                        break;

                    case System.Drawing.Drawing2D.DashStyle.Dash:
                    case System.Drawing.Drawing2D.DashStyle.DashDot:
                    case System.Drawing.Drawing2D.DashStyle.DashDotDot:
                    case System.Drawing.Drawing2D.DashStyle.Dot:
                        annotationBorder.Style = MivaFen.Annotations.PdfAnnotationBorderStyle.Dash;
                        annotationBorder.DashPattern = this.GetDashPattern(dashStyle, annotationBorder.Width);
                        break;
                }

                annotation.Line = annotationBorder;
                return;
            }

            if (command == ProjectToken.UpdateGroup(4746))
            {
                int lineWidth = (int)value;
                MivaFen.Annotations.PdfAnnotationBorder annotationBorder = annotation.Line;
                if (annotationBorder == null)
                {
                    annotationBorder = new MivaFen.Annotations.PdfAnnotationBorder();
                }

                annotationBorder.Width = lineWidth;
                annotation.Line = annotationBorder;
                return;
            }

            if (command == ProjectToken.UpdateGroup(4044))
            {
                System.Drawing.Color lineColor = (System.Drawing.Color)value;
                MivaFen.Annotations.PdfAnnotationBorder annotationBorder = annotation.Line;
                if (annotationBorder == null)
                {
                    annotationBorder = new MivaFen.Annotations.PdfAnnotationBorder();
                }

                annotationBorder.Color = new MivaFen.Graphics.PdfRgbColor(lineColor.R, lineColor.G, lineColor.B);
                annotation.Line = annotationBorder;
                return;
            }

            if (command == ProjectToken.UpdateGroup(4069))
            {
                System.Drawing.Color fillColor = (System.Drawing.Color)value;
                annotation.InteriorColor = new MivaFen.Graphics.PdfRgbColor(fillColor.R, fillColor.G, fillColor.B);
                return;
            }

            if (command == ProjectToken.UpdateGroup(4705))
            {
                double opacity = (int)value / 100.0;
                annotation.Opacity = opacity;
                return;
            }

            // The value is the enum that AddLineEndSymbolItem put in the tag, so the cast simply
            // unboxes it.
            if (command == ProjectToken.UpdateGroup(4980))
            {
                MivaFen.Annotations.PdfLineEndSymbol symbol = (MivaFen.Annotations.PdfLineEndSymbol)value;
                annotation.StartLineSymbol = symbol;
                return;
            }

            if (command == ProjectToken.UpdateGroup(5038))
            {
                MivaFen.Annotations.PdfLineEndSymbol symbol = (MivaFen.Annotations.PdfLineEndSymbol)value;
                annotation.EndLineSymbol = symbol;
                return;
            }

        }

        /// <summary>
        /// Handles only border keys, matching BuildLinkMenu, so any other key passes through
        /// without a change.
        /// </summary>
        private void ApplyLinkCommand(MivaFen.View.Annotations.PdfVisualLinkAnnotation annotation, string command, object value)
        {
            MivaFen.Annotations.PdfAnnotationBorder annotationBorder = null;

            if (command == ProjectToken.UpdateGroup(4723))
            {
                System.Drawing.Drawing2D.DashStyle dashStyle = (System.Drawing.Drawing2D.DashStyle)value;
                annotationBorder = annotation.Border;
                if (annotationBorder == null)
                {
                    annotationBorder = new MivaFen.Annotations.PdfAnnotationBorder();
                }

                switch (dashStyle)
                {
                    case System.Drawing.Drawing2D.DashStyle.Solid:
                        annotationBorder.Style = MivaFen.Annotations.PdfAnnotationBorderStyle.Solid;
                        break;

                    case System.Drawing.Drawing2D.DashStyle.Dash:
                    case System.Drawing.Drawing2D.DashStyle.DashDot:
                    case System.Drawing.Drawing2D.DashStyle.DashDotDot:
                    case System.Drawing.Drawing2D.DashStyle.Dot:
                        annotationBorder.Style = MivaFen.Annotations.PdfAnnotationBorderStyle.Dash;
                        annotationBorder.DashPattern = this.GetDashPattern(dashStyle, annotationBorder.Width);
                        break;
                }

                annotation.Border = annotationBorder;
                return;
            }

            if (command == ProjectToken.UpdateGroup(4746))
            {
                int barWidth = (int)value;
                annotationBorder = annotation.Border;
                if (annotationBorder == null)
                {
                    annotationBorder = new MivaFen.Annotations.PdfAnnotationBorder();
                }
                annotationBorder.Width = barWidth;
                annotation.Border = annotationBorder;
                return;
            }

            if (command == ProjectToken.UpdateGroup(4044))
            {
                System.Drawing.Color barColor = (System.Drawing.Color)value;
                annotationBorder = annotation.Border;
                if (annotationBorder == null)
                {
                    annotationBorder = new MivaFen.Annotations.PdfAnnotationBorder();
                }

                annotationBorder.Color = new MivaFen.Graphics.PdfRgbColor(barColor.R, barColor.G, barColor.B);
                annotation.Border = annotationBorder;
                return;
            }

        }

        /// <summary>
        /// Handles Polygon, Polyline and CloudPolygon annotations, all of which OnMenuItemClick
        /// casts to PdfVisualPolylineAnnotation.
        /// </summary>
        private void ApplyPolylineCommand(MivaFen.View.Annotations.PdfVisualPolylineAnnotation annotation, string command, object value)
        {
            MivaFen.Annotations.PdfAnnotationBorder annotationBorder = null;

            if (command == ProjectToken.UpdateGroup(4723))
            {
                System.Drawing.Drawing2D.DashStyle dashStyle = (System.Drawing.Drawing2D.DashStyle)value;
                annotationBorder = annotation.Border;
                if (annotationBorder == null)
                {
                    annotationBorder = new MivaFen.Annotations.PdfAnnotationBorder();
                }

                switch (dashStyle)
                {
                    case System.Drawing.Drawing2D.DashStyle.Solid:
                        annotationBorder.Style = MivaFen.Annotations.PdfAnnotationBorderStyle.Solid;
                        break;

                    case System.Drawing.Drawing2D.DashStyle.Dash:
                    case System.Drawing.Drawing2D.DashStyle.DashDot:
                    case System.Drawing.Drawing2D.DashStyle.DashDotDot:
                    case System.Drawing.Drawing2D.DashStyle.Dot:
                        annotationBorder.Style = MivaFen.Annotations.PdfAnnotationBorderStyle.Dash;
                        annotationBorder.DashPattern = this.GetDashPattern(dashStyle, annotationBorder.Width);
                        break;
                }

                annotation.Border = annotationBorder;
                return;
            }

            if (command == ProjectToken.UpdateGroup(4746))
            {
                int barWidth = (int)value;
                annotationBorder = annotation.Border;
                if (annotationBorder == null)
                {
                    annotationBorder = new MivaFen.Annotations.PdfAnnotationBorder();
                }

                annotationBorder.Width = barWidth;
                annotation.Border = annotationBorder;
                return;
            }

            if (command == ProjectToken.UpdateGroup(4044))
            {
                System.Drawing.Color barColor = (System.Drawing.Color)value;
                annotationBorder = annotation.Border;
                if (annotationBorder == null)
                {
                    annotationBorder = new MivaFen.Annotations.PdfAnnotationBorder();
                }

                annotationBorder.Color = new MivaFen.Graphics.PdfRgbColor(barColor.R, barColor.G, barColor.B);
                annotation.Border = annotationBorder;
                return;
            }

            if (command == ProjectToken.UpdateGroup(4069))
            {
                System.Drawing.Color barColor = (System.Drawing.Color)value;
                annotation.InteriorColor = new MivaFen.Graphics.PdfRgbColor(barColor.R, barColor.G, barColor.B);
                return;
            }

            if (command == ProjectToken.UpdateGroup(4705))
            {
                double opacity = (int)value / 100.0;
                annotation.Opacity = opacity;
                return;
            }

            if (command == ProjectToken.UpdateGroup(4769))
            {
                // The cloud intensity key is offered only when the menu was built for
                // CloudPolygon, and this cast to PdfVisualCloudPolygonAnnotation depends on that.
                // The as cast yields null for other classes.
                int depth = (int)value;
                (annotation as MivaFen.View.Annotations.PdfVisualCloudPolygonAnnotation).Intensity = depth;
                return;
            }

        }

        /// <summary>
        /// Stamps have no border. Fill color goes to Color, and the shared name key sets StampName.
        /// </summary>
        private void ApplyRubberStampCommand(MivaFen.View.Annotations.PdfVisualRubberStampAnnotation annotation, string command, object value)
        {
            if (command == ProjectToken.UpdateGroup(4069))
            {
                System.Drawing.Color typeColor = (System.Drawing.Color)value;
                annotation.Color = new MivaFen.Graphics.PdfRgbColor(typeColor.R, typeColor.G, typeColor.B);
                return;
            }

            if (command == ProjectToken.UpdateGroup(4705))
            {
                double opacity = (int)value / 100.0;
                annotation.Opacity = opacity;
                return;
            }

            if (command == ProjectToken.UpdateGroup(4366))
            {
                annotation.StampName = (string)value;
                return;
            }

        }

        /// <summary>
        /// Same branches as ApplyPolylineCommand, for Square and CloudSquare annotations.
        /// </summary>
        private void ApplySquareCommand(MivaFen.View.Annotations.PdfVisualSquareAnnotation annotation, string command, object value)
        {
            MivaFen.Annotations.PdfAnnotationBorder annotationBorder = null;

            if (command == ProjectToken.UpdateGroup(4723))
            {
                System.Drawing.Drawing2D.DashStyle dashStyle = (System.Drawing.Drawing2D.DashStyle)value;
                annotationBorder = annotation.Border;
                if (annotationBorder == null)
                {
                    annotationBorder = new MivaFen.Annotations.PdfAnnotationBorder();
                }

                switch (dashStyle)
                {
                    case System.Drawing.Drawing2D.DashStyle.Solid:
                        annotationBorder.Style = MivaFen.Annotations.PdfAnnotationBorderStyle.Solid;
                        break;

                    case System.Drawing.Drawing2D.DashStyle.Dash:
                    case System.Drawing.Drawing2D.DashStyle.DashDot:
                    case System.Drawing.Drawing2D.DashStyle.DashDotDot:
                    case System.Drawing.Drawing2D.DashStyle.Dot:
                        annotationBorder.Style = MivaFen.Annotations.PdfAnnotationBorderStyle.Dash;
                        annotationBorder.DashPattern = this.GetDashPattern(dashStyle, annotationBorder.Width);
                        break;
                }

                annotation.Border = annotationBorder;
                return;
            }

            if (command == ProjectToken.UpdateGroup(4746))
            {
                int lineWidth = (int)value;
                annotationBorder = annotation.Border;
                if (annotationBorder == null)
                {
                    annotationBorder = new MivaFen.Annotations.PdfAnnotationBorder();
                }

                annotationBorder.Width = lineWidth;
                annotation.Border = annotationBorder;
                return;
            }

            if (command == ProjectToken.UpdateGroup(4044))
            {
                System.Drawing.Color penColor = (System.Drawing.Color)value;
                annotationBorder = annotation.Border;
                if (annotationBorder == null)
                {
                    annotationBorder = new MivaFen.Annotations.PdfAnnotationBorder();
                }

                annotationBorder.Color = new MivaFen.Graphics.PdfRgbColor(penColor.R, penColor.G, penColor.B);
                annotation.Border = annotationBorder;
                return;
            }

            if (command == ProjectToken.UpdateGroup(4069))
            {
                System.Drawing.Color fillColor = (System.Drawing.Color)value;
                annotation.InteriorColor = new MivaFen.Graphics.PdfRgbColor(fillColor.R, fillColor.G, fillColor.B);
                return;
            }

            if (command == ProjectToken.UpdateGroup(4705))
            {
                double opacity = (int)value / 100.0;
                annotation.Opacity = opacity;
                return;
            }

            // Offered only for CloudSquare menus, which the cast to PdfVisualCloudSquareAnnotation
            // relies on.
            if (command == ProjectToken.UpdateGroup(4769))
            {
                int depth = (int)value;
                (annotation as MivaFen.View.Annotations.PdfVisualCloudSquareAnnotation).Intensity = depth;
                return;
            }

        }

        /// <summary>
        /// Text annotations take outline color, fill color, opacity and the icon name. The icon
        /// value is the string from AddTextIconItem.
        /// </summary>
        private void ApplyTextCommand(MivaFen.View.Annotations.PdfVisualTextAnnotation annotation, string command, object value)
        {
            if (command == ProjectToken.UpdateGroup(4044))
            {
                System.Drawing.Color fillColor = (System.Drawing.Color)value;
                annotation.OutlineColor = new MivaFen.Graphics.PdfRgbColor(fillColor.R, fillColor.G, fillColor.B);
                return;
            }

            if (command == ProjectToken.UpdateGroup(4069))
            {
                System.Drawing.Color textColor = (System.Drawing.Color)value;
                annotation.InteriorColor = new MivaFen.Graphics.PdfRgbColor(textColor.R, textColor.G, textColor.B);
                return;
            }

            if (command == ProjectToken.UpdateGroup(4705))
            {
                double opacity = (int)value / 100.0;
                annotation.Opacity = opacity;
                return;
            }

            if (command == ProjectToken.UpdateGroup(4366))
            {
                annotation.IconName = (string)value;
                return;
            }

        }

        /// <summary>
        /// Builds dash lengths scaled by the border width. Dashes are 3 widths long, gaps are 2 or
        /// 4 widths, and dots are a fixed 0.1, so dots stay nearly point-sized at any width. Solid
        /// and any other style return null.
        /// </summary>
        private double[] GetDashPattern(System.Drawing.Drawing2D.DashStyle dashStyle, double width)
        {
            double[] dashPattern = null;

            switch (dashStyle)
            {
                case System.Drawing.Drawing2D.DashStyle.Dash:
                    // Width 2 gives {6, 8}.
                    dashPattern = new double[] { width * 3, width * 4 };
                    break;

                case System.Drawing.Drawing2D.DashStyle.DashDot:
                    // Width 2 gives {6, 4, 0.1, 4}: a dash, a gap, a dot and a gap.
                    dashPattern = new double[] { width * 3, width * 2, 0.1, width * 2 };
                    break;

                case System.Drawing.Drawing2D.DashStyle.DashDotDot:
                    // One more dot and gap than DashDot, so width 1 gives {3, 2, 0.1, 2, 0.1, 2}.
                    dashPattern = new double[] { width * 3, width * 2, 0.1, width * 2, 0.1, width * 2 };
                    break;

                case System.Drawing.Drawing2D.DashStyle.Dot:
                    // Width 3 gives {0.1, 6}. A width of 0 makes every length except the dots 0.
                    dashPattern = new double[] { 0.1, width * 2 };
                    break;

            }

            return dashPattern;
        }

        /// <summary>
        /// Loads an embedded image. The resource name is UpdateGroup(5242), then imageName, then a
        /// size suffix picked from dpiScale, then UpdateGroup(5233). GetManifestResourceStream
        /// returns null when no resource has that name, so every name the builders pass must exist
        /// in the assembly at all three sizes.
        /// </summary>
        private System.Drawing.Bitmap LoadImage(string imageName)
        {
            string sizeSuffix;
            // A scale of 100 or 125 is below 149 and takes the first suffix, 150 or 175 takes the
            // second, and 200 or more takes the third.
            if (dpiScale < 149)
            {
                sizeSuffix = ProjectToken.UpdateGroup(5212);
            }
            else if (dpiScale < 199)
            {
                sizeSuffix = ProjectToken.UpdateGroup(5219);
            }
            else
            {
                sizeSuffix = ProjectToken.UpdateGroup(5226);
            }

            imageName = imageName + sizeSuffix + ProjectToken.UpdateGroup(5233);
            using (System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(ProjectToken.UpdateGroup(5242) + imageName))
            {
                // Computed in int arithmetic before the float conversion. So 125 gives 12000 / 100
                // = 120, 150 gives 144, and 110 gives 105 because 105.6 is truncated.
                float resolution = 96 * this.dpiScale / 100;
                System.Drawing.Bitmap localBitmap = (System.Drawing.Bitmap)System.Drawing.Image.FromStream(stream);
                localBitmap.SetResolution(resolution, resolution);
                return localBitmap;
            }
        }
    }
}
