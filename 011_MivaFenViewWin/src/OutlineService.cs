/*
 * Builds a right-click context menu for one annotation in a PDF document view, then applies the
 * option the user clicks back onto that annotation. BuildContextMenuStrip stores the view, the
 * annotation and the screen dpi in fields. It then adds a per-type set of submenus and always ends
 * the strip with a Delete item. Each clickable item carries a three-element object[] Tag of
 * annotation, menu key string and value, and all of them share OnMenuItemClick. That handler
 * either deletes through the view or routes to a per-type Set method, which unboxes the value and
 * writes annotation properties. Icons come from embedded resources through GetImages, which reads
 * the stored dpi, so BuildContextMenuStrip must run before any other member.
 */
using System;
using System.Windows.Forms;
using MivaFen.Annotations;
using System.Drawing;
using MivaFen;
using MivaFen.Graphics;
using System.IO;
using System.Reflection;
using System.Drawing.Drawing2D;
using MivaFen.View;
using MivaFen.View.Annotations;
using MivaFen.View.Forms;

namespace MivaFen.View.Win
{
    /// <summary>
    /// Holds state from the most recent BuildContextMenuStrip call, and each call overwrites all
    /// three fields. Each menu item keeps its own annotation reference in its Tag, so a click on an
    /// older strip still changes the annotation that strip was built for. Delete is the exception:
    /// it goes through whichever view the latest build stored.
    /// </summary>
    internal class OutlineService
    {
        /// <summary>
        /// Menu keys. Each constant is the second Tag element that OnMenuItemClick and the Set
        /// methods switch on. For most of them it is also the base of the embedded image name
        /// passed to GetImages, so changing a value also changes which resource is looked up.
        /// </summary>
        private const string DeleteMenu = "Delete";
        private const string ContentsMenu = "Contents";
        private const string OutlineColorMenu = "OutlineColor";
        private const string FillColorMenu = "FillColor";
        private const string TextColorMenu = "TextColor";
        private const string OpacityMenu = "Opacity";
        /// <summary>
        /// IconNameMenu is shared by text annotation icons, file attachment icons and rubber stamp
        /// names. The Set method chosen by the annotation type decides which property the string
        /// value is written to.
        /// </summary>
        private const string IconNameMenu = "IconName";
        private const string BorderStyleMenu = "BorderStyle";
        private const string BorderWidthMenu = "BorderWidth";
        /// <summary>
        /// Besides being a key, CloudIntensity is the stem of the per-level image names, with the
        /// level number appended, as in CloudIntensity1.
        /// </summary>
        private const string CloudIntensityMenu = "CloudIntensity";
        /// <summary>
        /// The download and upload keys carry a null Tag value. They open file dialogs instead of
        /// setting a property from the value.
        /// </summary>
        private const string DownloadDocumentMenu = "DownloadDocument";
        private const string UploadDocumentMenu = "UploadDocument";
        /// <summary>
        /// Start and end symbols use separate keys because SetLineAnnotation writes them to
        /// different properties. Their Tag value is a boxed PdfLineEndSymbol, not a string.
        /// </summary>
        private const string LineStartSymbolMenu = "LineStartSymbol";
        private const string LineEndSymbolMenu = "LineEndSymbol";

        /// <summary>
        /// Annotation the strip is being built for. Every Build helper copies this reference into
        /// the Tag of the items it creates, and BuildContentsToolStripMenuItem uses its Annotation.
        /// </summary>
        PdfVisualAnnotation currentPdfAnnotation;
        /// <summary>
        /// View from the latest build. OnMenuItemClick uses it only to delete an annotation.
        /// </summary>
        PdfDocumentView pdfDocumentView;
        /// <summary>
        /// Screen dpi from the latest build. GetImages reads it to pick the small, medium or large
        /// image suffix and to set the bitmap resolution.
        /// </summary>
        int dpi;

        /// <summary>
        /// Entry point. The arguments are stored in the fields before anything else, because every
        /// Build helper reads currentPdfAnnotation and every image load reads dpi. It adds the
        /// type-specific items, then the Delete item. A type not listed in the switch gets a strip
        /// containing only Delete. Polygon, Polyline and CloudPolygon share one builder, as do
        /// Square and CloudSquare. A flag adds the cloud intensity submenu only for the two cloud
        /// types.
        /// </summary>
        internal
        ContextMenuStrip BuildContextMenuStrip(PdfDocumentView pdfDocumentView, PdfVisualAnnotation pdfVisualAnnotation, int dpi)
        {
            this.dpi = dpi;
            this.pdfDocumentView = pdfDocumentView;
            this.currentPdfAnnotation = pdfVisualAnnotation;

            ContextMenuStrip contextMenuStrip = new ContextMenuStrip();

            // The check margin is hidden and the image margin shown: items here show icons, and
            // none of them sets a check state.
            contextMenuStrip.ShowCheckMargin = false;
            contextMenuStrip.ShowImageMargin = true;

            switch (pdfVisualAnnotation.Annotation.Type)
            {
                case PdfAnnotationType.Circle:

                    BuildCircleAnnotation(contextMenuStrip);

                    break;

                case PdfAnnotationType.FileAttachment:

                    BuildFileAttachmentAnnotation(contextMenuStrip);

                    break;

                case PdfAnnotationType.FreeText:

                    BuildFreeTextAnnotation(contextMenuStrip);

                    break;

                case PdfAnnotationType.Ink:

                    BuildInkAnnotation(contextMenuStrip);

                    break;

                case PdfAnnotationType.Line:

                    BuildLineAnnotation(contextMenuStrip);

                    break;

                case PdfAnnotationType.Link:

                    BuildLinkAnnotation(contextMenuStrip);

                    break;

                case PdfAnnotationType.Polygon:
                case PdfAnnotationType.Polyline:
                case PdfAnnotationType.CloudPolygon:

                    // The flag is computed from the same Type the switch tested, so for Polygon
                    // and Polyline it is false and no intensity submenu is built.
                    BuildPolygonAnnotation(contextMenuStrip, pdfVisualAnnotation.Annotation.Type == PdfAnnotationType.CloudPolygon);

                    break;

                case PdfAnnotationType.RubberStamp:

                    BuildRubberStampAnnotation(contextMenuStrip);

                    break;

                case PdfAnnotationType.Square:
                case PdfAnnotationType.CloudSquare:

                    BuildSquareAnnotation(contextMenuStrip, pdfVisualAnnotation.Annotation.Type == PdfAnnotationType.CloudSquare);

                    break;

                case PdfAnnotationType.Text:

                    BuildTextAnnotation(contextMenuStrip);

                    break;

                case PdfAnnotationType.Widget:

                    BuildWidgetAnnotation(contextMenuStrip);

                    break;
            }

            // Delete is added after the switch, so it is the last item on every strip, whatever
            // the annotation type.
            BuildDeleteAnnotation(contextMenuStrip);

            return contextMenuStrip;
        }

        /// <summary>
        /// Delete item. Its Tag value is null, because OnMenuItemClick handles DeleteMenu before it
        /// reads the value or looks at the annotation type.
        /// </summary>
        private void BuildDeleteAnnotation(ContextMenuStrip contextMenuStrip)
        {
            AnnotationMenuItem deleteToolStripMenuItem = new AnnotationMenuItem();
            deleteToolStripMenuItem.Image = GetImages(DeleteMenu);

            deleteToolStripMenuItem.Click += new EventHandler(OnMenuItemClick);
            deleteToolStripMenuItem.Tag = new object[] { currentPdfAnnotation, DeleteMenu, null };

            contextMenuStrip.Items.Add(deleteToolStripMenuItem);
        }

        /// <summary>
        /// Circle annotations get contents, the three border items (style, width, outline color),
        /// fill color and opacity, in that order. SetCircleAnnotation has a case for each key these
        /// items carry.
        /// </summary>
        private void BuildCircleAnnotation(ContextMenuStrip contextMenuStrip)
        {
            BuildContentsToolStripMenuItem(contextMenuStrip);
            BuildBorderToolStripMenuItems(contextMenuStrip);
            BuildFillColorToolStripMenuItem(contextMenuStrip);
            BuildOpacityToolStripMenuItem(contextMenuStrip);
        }

        /// <summary>
        /// Form widgets get the border items and fill color only. SetAcroFormWidgetAnnotation maps
        /// these to BorderStyle and BorderDashPattern, BorderWidth, BorderColor and
        /// BackgroundColor.
        /// </summary>
        private void BuildWidgetAnnotation(ContextMenuStrip contextMenuStrip)
        {
            BuildBorderToolStripMenuItems(contextMenuStrip);
            BuildFillColorToolStripMenuItem(contextMenuStrip);
        }

        /// <summary>
        /// Item order for file attachments: icon chooser, contents, outline color, fill color,
        /// opacity, then upload and download of the attached bytes. The last two have no submenu
        /// and act directly on click.
        /// </summary>
        private void BuildFileAttachmentAnnotation(ContextMenuStrip contextMenuStrip)
        {
            BuildFileAttachmentIconToolStripMenuItem(contextMenuStrip);
            BuildContentsToolStripMenuItem(contextMenuStrip);
            BuildOutlineColorToolStripMenuItem(contextMenuStrip);
            BuildFillColorToolStripMenuItem(contextMenuStrip);
            BuildOpacityToolStripMenuItem(contextMenuStrip);
            BuildUploadToolStripMenuItem(contextMenuStrip);
            BuildDownloadToolStripMenuItem(contextMenuStrip);
        }

        /// <summary>
        /// Free text calls the width builder directly instead of BuildBorderToolStripMenuItems, so
        /// it gets no dash-style submenu. SetFreeTextAnnotation accordingly has no BorderStyleMenu
        /// case. It adds a text color palette that no other type receives.
        /// </summary>
        private void BuildFreeTextAnnotation(ContextMenuStrip contextMenuStrip)
        {
            BuildLineWidthColorToolStripMenuItem(contextMenuStrip);
            BuildOutlineColorToolStripMenuItem(contextMenuStrip);
            BuildFillColorToolStripMenuItem(contextMenuStrip);
            BuildTextColorToolStripMenuItem(contextMenuStrip);
        }

        /// <summary>
        /// Ink gets no fill color item. Its border items end up in the Ink property, through
        /// SetInkAnnotation, rather than in a Border property.
        /// </summary>
        private void BuildInkAnnotation(ContextMenuStrip contextMenuStrip)
        {
            BuildContentsToolStripMenuItem(contextMenuStrip);
            BuildBorderToolStripMenuItems(contextMenuStrip);
            BuildOpacityToolStripMenuItem(contextMenuStrip);
        }

        /// <summary>
        /// Line annotations put the start and end symbol choosers first, then the same items as
        /// circles.
        /// </summary>
        private void BuildLineAnnotation(ContextMenuStrip contextMenuStrip)
        {
            BuildSetStartLineSymbolToolStripMenuItem(contextMenuStrip);
            BuildSetEndLineSymbolToolStripMenuItem(contextMenuStrip);
            BuildContentsToolStripMenuItem(contextMenuStrip);
            BuildBorderToolStripMenuItems(contextMenuStrip);
            BuildFillColorToolStripMenuItem(contextMenuStrip);
            BuildOpacityToolStripMenuItem(contextMenuStrip);
        }

        /// <summary>
        /// Links get only the border items, so SetLinkAnnotation handles only style, width and
        /// outline color.
        /// </summary>
        private void BuildLinkAnnotation(ContextMenuStrip contextMenuStrip)
        {
            BuildBorderToolStripMenuItems(contextMenuStrip);
        }

        /// <summary>
        /// Shared by Polygon, Polyline and CloudPolygon. Only when cloudEffect is true does the
        /// intensity submenu get added, and its clicks go to the CloudIntensityMenu case of
        /// SetPolygonAnnotation.
        /// </summary>
        private void BuildPolygonAnnotation(ContextMenuStrip contextMenuStrip, bool cloudEffect)
        {
            BuildContentsToolStripMenuItem(contextMenuStrip);
            BuildBorderToolStripMenuItems(contextMenuStrip);
            BuildFillColorToolStripMenuItem(contextMenuStrip);
            BuildOpacityToolStripMenuItem(contextMenuStrip);

            if (cloudEffect)
            {
                BuildCloudIntensityToolStripMenuItem(contextMenuStrip);
            }
        }

        /// <summary>
        /// Stamps get the stamp name chooser, contents, fill color and opacity.
        /// SetRubberStampAnnotation sends the fill color to the stamp's Color property.
        /// </summary>
        private void BuildRubberStampAnnotation(ContextMenuStrip contextMenuStrip)
        {
            BuildStampNameToolStripMenuItem(contextMenuStrip);
            BuildContentsToolStripMenuItem(contextMenuStrip);
            BuildFillColorToolStripMenuItem(contextMenuStrip);
            BuildOpacityToolStripMenuItem(contextMenuStrip);
        }

        /// <summary>
        /// Shared by Square and CloudSquare. The intensity submenu is added only for CloudSquare,
        /// and its clicks reach the CloudIntensityMenu case of SetSquareAnnotation.
        /// </summary>
        private void BuildSquareAnnotation(ContextMenuStrip contextMenuStrip, bool cloudEffect)
        {
            BuildContentsToolStripMenuItem(contextMenuStrip);
            BuildBorderToolStripMenuItems(contextMenuStrip);
            BuildFillColorToolStripMenuItem(contextMenuStrip);
            BuildOpacityToolStripMenuItem(contextMenuStrip);

            if (cloudEffect)
            {
                BuildCloudIntensityToolStripMenuItem(contextMenuStrip);
            }
        }

        /// <summary>
        /// Text annotations get the icon chooser, contents, outline color, fill color and opacity.
        /// </summary>
        private void BuildTextAnnotation(ContextMenuStrip contextMenuStrip)
        {
            BuildIconToolStripMenuItem(contextMenuStrip);
            BuildContentsToolStripMenuItem(contextMenuStrip);
            BuildOutlineColorToolStripMenuItem(contextMenuStrip);
            BuildFillColorToolStripMenuItem(contextMenuStrip);
            BuildOpacityToolStripMenuItem(contextMenuStrip);
        }

        /// <summary>
        /// Adds the same 16-color palette, in this fixed order, under any parent item. Outline,
        /// fill and text color differ only in the menuAnnotation key stored in each child's Tag.
        /// Labels come from StaticSettings, and the color itself goes to the ColorMenuItem.
        /// </summary>
        private void BuildColorToolStripMenuItems(ToolStripMenuItem colorToolStripMenuItem, string menuAnnotation)
        {
            BuildColorToolStripMenuItem(colorToolStripMenuItem, menuAnnotation, Color.Black, StaticSettings.Black);
            BuildColorToolStripMenuItem(colorToolStripMenuItem, menuAnnotation, Color.White, StaticSettings.White);
            BuildColorToolStripMenuItem(colorToolStripMenuItem, menuAnnotation, Color.Gray, StaticSettings.Gray);
            BuildColorToolStripMenuItem(colorToolStripMenuItem, menuAnnotation, Color.Silver, StaticSettings.Silver);
            BuildColorToolStripMenuItem(colorToolStripMenuItem, menuAnnotation, Color.Maroon, StaticSettings.Maroon);
            BuildColorToolStripMenuItem(colorToolStripMenuItem, menuAnnotation, Color.Red, StaticSettings.Red);
            BuildColorToolStripMenuItem(colorToolStripMenuItem, menuAnnotation, Color.Purple, StaticSettings.Purple);
            BuildColorToolStripMenuItem(colorToolStripMenuItem, menuAnnotation, Color.Fuchsia, StaticSettings.Fuchsia);
            BuildColorToolStripMenuItem(colorToolStripMenuItem, menuAnnotation, Color.Green, StaticSettings.Green);
            BuildColorToolStripMenuItem(colorToolStripMenuItem, menuAnnotation, Color.Lime, StaticSettings.Lime);
            BuildColorToolStripMenuItem(colorToolStripMenuItem, menuAnnotation, Color.Olive, StaticSettings.Olive);
            BuildColorToolStripMenuItem(colorToolStripMenuItem, menuAnnotation, Color.Yellow, StaticSettings.Yellow);
            BuildColorToolStripMenuItem(colorToolStripMenuItem, menuAnnotation, Color.Navy, StaticSettings.Navy);
            BuildColorToolStripMenuItem(colorToolStripMenuItem, menuAnnotation, Color.Blue, StaticSettings.Blue);
            BuildColorToolStripMenuItem(colorToolStripMenuItem, menuAnnotation, Color.Teal, StaticSettings.Teal);
            BuildColorToolStripMenuItem(colorToolStripMenuItem, menuAnnotation, Color.Aqua, StaticSettings.Aqua);
        }

        /// <summary>
        /// Each color item stores the System.Drawing.Color as its Tag value. The Set methods later
        /// build a PdfRgbColor from its R, G and B bytes only, so the alpha channel is not carried
        /// over.
        /// </summary>
        private void BuildColorToolStripMenuItem(ToolStripMenuItem lineColorToolStripMenuItem, string menuAnnotation, Color color, string menuText)
        {
            ColorMenuItem menutItem = new ColorMenuItem(color);

            menutItem.Text = menuText;
            menutItem.Click += new EventHandler(OnMenuItemClick);
            menutItem.Tag = new object[] { currentPdfAnnotation, menuAnnotation, color };

            int i = lineColorToolStripMenuItem.DropDownItems.Add(menutItem);
        }

        /// <summary>
        /// Outline color parent item. It gets no Click handler or Tag, so only its 16 children ever
        /// reach OnMenuItemClick.
        /// </summary>
        private void BuildOutlineColorToolStripMenuItem(ContextMenuStrip colorContextMenuStrip)
        {
            AnnotationMenuItem lineColorToolStripMenuItem = new AnnotationMenuItem();
            lineColorToolStripMenuItem.Image = GetImages(OutlineColorMenu);

            BuildColorToolStripMenuItems(lineColorToolStripMenuItem, OutlineColorMenu);

            colorContextMenuStrip.Items.Add(lineColorToolStripMenuItem);
        }

        /// <summary>
        /// Fill color parent item. Its children carry FillColorMenu, which each Set method maps to
        /// its own property: InteriorColor, BackgroundColor for widgets, or Color for stamps.
        /// </summary>
        private void BuildFillColorToolStripMenuItem(ContextMenuStrip fillColorContextMenuStrip)
        {
            AnnotationMenuItem fillColorToolStripMenuItem = new AnnotationMenuItem();
            fillColorToolStripMenuItem.Image = GetImages(FillColorMenu);

            BuildColorToolStripMenuItems(fillColorToolStripMenuItem, FillColorMenu);

            fillColorContextMenuStrip.Items.Add(fillColorToolStripMenuItem);
        }

        /// <summary>
        /// Text color parent item. SetFreeTextAnnotation is the only Set method with a
        /// TextColorMenu case, matching the one builder that calls this.
        /// </summary>
        private void BuildTextColorToolStripMenuItem(ContextMenuStrip textColorContextMenuStrip)
        {
            AnnotationMenuItem textColorToolStripMenuItem = new AnnotationMenuItem();
            textColorToolStripMenuItem.Image = GetImages(TextColorMenu);

            BuildColorToolStripMenuItems(textColorToolStripMenuItem, TextColorMenu);

            textColorContextMenuStrip.Items.Add(textColorToolStripMenuItem);
        }

        /// <summary>
        /// The Contents submenu holds a single ContentsMenuItem, built from the underlying
        /// Annotation object rather than the visual wrapper. No Click handler or Tag is attached
        /// here, so no ContentsMenu key ever reaches OnMenuItemClick.
        /// </summary>
        private void BuildContentsToolStripMenuItem(ContextMenuStrip contextMenuStrip)
        {
            AnnotationMenuItem contentsToolStripMenuItem = new AnnotationMenuItem();
            contentsToolStripMenuItem.Image = GetImages(ContentsMenu);

            ContentsMenuItem contentsMenuItem = new ContentsMenuItem(currentPdfAnnotation.Annotation);
            contentsToolStripMenuItem.DropDownItems.Add(contentsMenuItem);

            contextMenuStrip.Items.Add(contentsToolStripMenuItem);
        }

        /// <summary>
        /// One text icon choice. The image name is the prefix followed by the icon name. The icon
        /// name string itself is the Tag value that SetTextAnnotation assigns to IconName.
        /// </summary>
        private void BuildOpenFilenameToolStripMenuItem(ToolStripMenuItem modeMenuItem, string menuAnnotation, string fileName, string menuText)
        {
            AnnotationMenuItem menuzhenMenuItem = new AnnotationMenuItem(true);

            menuzhenMenuItem.Image = GetImages(fileName + menuText);
            menuzhenMenuItem.Click += new EventHandler(OnMenuItemClick);
            menuzhenMenuItem.Tag = new object[] { currentPdfAnnotation, menuAnnotation, menuText };

            modeMenuItem.DropDownItems.Add(menuzhenMenuItem);
        }

        /// <summary>
        /// Icon chooser for text annotations. The parent item's image shows the current icon, or
        /// the Note icon when IconName is not one of the 15 names offered below. As a result
        /// GetImages is only ever asked for names from this list.
        /// </summary>
        private void BuildIconToolStripMenuItem(ContextMenuStrip colorContextMenuStrip)
        {
            string prefix = StaticSettings.TextIcon;
            string icon = StaticSettings.NoteIcon;

            PdfVisualTextAnnotation textAnnotation = currentPdfAnnotation as PdfVisualTextAnnotation;
            // A string switch with no matching case, which includes a null IconName, leaves icon
            // at its NoteIcon default.
            switch (textAnnotation.IconName)
            {
                case StaticSettings.CheckIcon:
                case StaticSettings.CircleIcon:
                case StaticSettings.CommentIcon:
                case StaticSettings.CrossIcon:
                case StaticSettings.HelpIcon:
                case StaticSettings.InsertIcon:
                case StaticSettings.KeyIcon:
                case StaticSettings.NewParagraphIcon:
                case StaticSettings.NoteIcon:
                case StaticSettings.ParagraphIcon:
                case StaticSettings.RightArrowIcon:
                case StaticSettings.RightPointerIcon:
                case StaticSettings.StarIcon:
                case StaticSettings.UpArrowIcon:
                case StaticSettings.UpLeftArrowIcon:
                    icon = textAnnotation.IconName;
                    break;
            }

            AnnotationMenuItem colorToolStripMenuItem = new AnnotationMenuItem();
            colorToolStripMenuItem.Image = GetImages(prefix + icon);

            // Fifteen choices, all keyed IconNameMenu, in the same order as the switch above.
            BuildOpenFilenameToolStripMenuItem(colorToolStripMenuItem, IconNameMenu, prefix, StaticSettings.CheckIcon);
            BuildOpenFilenameToolStripMenuItem(colorToolStripMenuItem, IconNameMenu, prefix, StaticSettings.CircleIcon);
            BuildOpenFilenameToolStripMenuItem(colorToolStripMenuItem, IconNameMenu, prefix, StaticSettings.CommentIcon);
            BuildOpenFilenameToolStripMenuItem(colorToolStripMenuItem, IconNameMenu, prefix, StaticSettings.CrossIcon);
            BuildOpenFilenameToolStripMenuItem(colorToolStripMenuItem, IconNameMenu, prefix, StaticSettings.HelpIcon);
            BuildOpenFilenameToolStripMenuItem(colorToolStripMenuItem, IconNameMenu, prefix, StaticSettings.InsertIcon);
            BuildOpenFilenameToolStripMenuItem(colorToolStripMenuItem, IconNameMenu, prefix, StaticSettings.KeyIcon);
            BuildOpenFilenameToolStripMenuItem(colorToolStripMenuItem, IconNameMenu, prefix, StaticSettings.NewParagraphIcon);
            BuildOpenFilenameToolStripMenuItem(colorToolStripMenuItem, IconNameMenu, prefix, StaticSettings.NoteIcon);
            BuildOpenFilenameToolStripMenuItem(colorToolStripMenuItem, IconNameMenu, prefix, StaticSettings.ParagraphIcon);
            BuildOpenFilenameToolStripMenuItem(colorToolStripMenuItem, IconNameMenu, prefix, StaticSettings.RightArrowIcon);
            BuildOpenFilenameToolStripMenuItem(colorToolStripMenuItem, IconNameMenu, prefix, StaticSettings.RightPointerIcon);
            BuildOpenFilenameToolStripMenuItem(colorToolStripMenuItem, IconNameMenu, prefix, StaticSettings.StarIcon);
            BuildOpenFilenameToolStripMenuItem(colorToolStripMenuItem, IconNameMenu, prefix, StaticSettings.UpArrowIcon);
            BuildOpenFilenameToolStripMenuItem(colorToolStripMenuItem, IconNameMenu, prefix, StaticSettings.UpLeftArrowIcon);

            int i = colorContextMenuStrip.Items.Add(colorToolStripMenuItem);
        }

        /// <summary>
        /// One stamp choice. The image name is the prefix plus the stamp name, and the stamp name
        /// string is the Tag value that SetRubberStampAnnotation assigns to StampName.
        /// </summary>
        private void BuildStampToolStripMenuItem(ToolStripMenuItem changeModeMenuItem, string menuAnnotation, string prefix, string stampName)
        {
            AnnotationMenuItem stampMenuItem = new AnnotationMenuItem(true);

            stampMenuItem.Image = GetImages(prefix + stampName);
            stampMenuItem.Click += new EventHandler(OnMenuItemClick);
            stampMenuItem.Tag = new object[] { currentPdfAnnotation, menuAnnotation, stampName };

            changeModeMenuItem.DropDownItems.Add(stampMenuItem);
        }

        /// <summary>
        /// Stamp chooser. The parent image shows the current stamp, or the Draft stamp when
        /// StampName is null or not among the 14 names listed. The children reuse IconNameMenu as
        /// their key, and SetRubberStampAnnotation treats that key as a stamp name.
        /// </summary>
        private void BuildStampNameToolStripMenuItem(ContextMenuStrip contextMenuStrip)
        {
            string prefix = StaticSettings.StampIcon;
            string changeicon = StaticSettings.DraftStampIcon;

            PdfVisualRubberStampAnnotation rubberStampAnnotation = currentPdfAnnotation as PdfVisualRubberStampAnnotation;
            // As with text icons, an unmatched or null name leaves changeicon at the Draft
            // default, so no unknown name forms a resource name.
            switch (rubberStampAnnotation.StampName)
            {
                case StaticSettings.AprroveStampIcon:
                case StaticSettings.AsIsStampIcon:
                case StaticSettings.ConfidentialStampIcon:
                case StaticSettings.DepartmentalStampIcon:
                case StaticSettings.DraftStampIcon:
                case StaticSettings.ExperimentalStampIcon:
                case StaticSettings.ExpiredStampIcon:
                case StaticSettings.FinalStampIcon:
                case StaticSettings.ForCommentStampIcon:
                case StaticSettings.ForPublicReleaseStampIcon:
                case StaticSettings.NotApprovedStampIcon:
                case StaticSettings.NotForPublicReleaseStampIcon:
                case StaticSettings.SoldStampIcon:
                case StaticSettings.TopSecretStampIcon:
                    changeicon = rubberStampAnnotation.StampName;
                    break;
            }

            AnnotationMenuItem changeModeMenuItem = new AnnotationMenuItem();
            changeModeMenuItem.Image = GetImages(prefix + changeicon);

            BuildStampToolStripMenuItem(changeModeMenuItem, IconNameMenu, prefix, StaticSettings.AprroveStampIcon);
            BuildStampToolStripMenuItem(changeModeMenuItem, IconNameMenu, prefix, StaticSettings.AsIsStampIcon);
            BuildStampToolStripMenuItem(changeModeMenuItem, IconNameMenu, prefix, StaticSettings.ConfidentialStampIcon);
            BuildStampToolStripMenuItem(changeModeMenuItem, IconNameMenu, prefix, StaticSettings.DepartmentalStampIcon);
            BuildStampToolStripMenuItem(changeModeMenuItem, IconNameMenu, prefix, StaticSettings.DraftStampIcon);
            BuildStampToolStripMenuItem(changeModeMenuItem, IconNameMenu, prefix, StaticSettings.ExperimentalStampIcon);
            BuildStampToolStripMenuItem(changeModeMenuItem, IconNameMenu, prefix, StaticSettings.ExpiredStampIcon);
            BuildStampToolStripMenuItem(changeModeMenuItem, IconNameMenu, prefix, StaticSettings.FinalStampIcon);
            BuildStampToolStripMenuItem(changeModeMenuItem, IconNameMenu, prefix, StaticSettings.ForCommentStampIcon);
            BuildStampToolStripMenuItem(changeModeMenuItem, IconNameMenu, prefix, StaticSettings.ForPublicReleaseStampIcon);
            BuildStampToolStripMenuItem(changeModeMenuItem, IconNameMenu, prefix, StaticSettings.NotApprovedStampIcon);
            BuildStampToolStripMenuItem(changeModeMenuItem, IconNameMenu, prefix, StaticSettings.NotForPublicReleaseStampIcon);
            BuildStampToolStripMenuItem(changeModeMenuItem, IconNameMenu, prefix, StaticSettings.SoldStampIcon);
            BuildStampToolStripMenuItem(changeModeMenuItem, IconNameMenu, prefix, StaticSettings.TopSecretStampIcon);

            contextMenuStrip.Items.Add(changeModeMenuItem);
        }

        /// <summary>
        /// One opacity choice. The Tag value is the whole percent as a boxed int, and the label is
        /// OpacityFormat filled with that same percent. The Set methods divide by 100.0, so the 30
        /// item sets Opacity to 0.3.
        /// </summary>
        private void BuildOpacityValueToolStripMenuItem(ToolStripMenuItem lineColorToolStripMenuItem, string menuAnnotation, int opacityPercent)
        {
            OpacityMenuItem toolStripMenuItem = new OpacityMenuItem(opacityPercent);

            toolStripMenuItem.Text = string.Format(StaticSettings.OpacityFormat, opacityPercent);
            toolStripMenuItem.Click += new EventHandler(OnMenuItemClick);
            toolStripMenuItem.Tag = new object[] { currentPdfAnnotation, menuAnnotation, opacityPercent };

            int i = lineColorToolStripMenuItem.DropDownItems.Add(toolStripMenuItem);
        }

        /// <summary>
        /// Eleven levels from 0 to 100 in steps of 10. The 0 item sets Opacity to 0.0 and the 100
        /// item sets it to 1.0.
        /// </summary>
        private void BuildOpacityToolStripMenuItem(ContextMenuStrip colorContextMenuStrip)
        {
            AnnotationMenuItem lineColorToolStripMenuItem = new AnnotationMenuItem();
            lineColorToolStripMenuItem.Image = GetImages(OpacityMenu);

            BuildOpacityValueToolStripMenuItem(lineColorToolStripMenuItem, OpacityMenu, 0);
            BuildOpacityValueToolStripMenuItem(lineColorToolStripMenuItem, OpacityMenu, 10);
            BuildOpacityValueToolStripMenuItem(lineColorToolStripMenuItem, OpacityMenu, 20);
            BuildOpacityValueToolStripMenuItem(lineColorToolStripMenuItem, OpacityMenu, 30);
            BuildOpacityValueToolStripMenuItem(lineColorToolStripMenuItem, OpacityMenu, 40);
            BuildOpacityValueToolStripMenuItem(lineColorToolStripMenuItem, OpacityMenu, 50);
            BuildOpacityValueToolStripMenuItem(lineColorToolStripMenuItem, OpacityMenu, 60);
            BuildOpacityValueToolStripMenuItem(lineColorToolStripMenuItem, OpacityMenu, 70);
            BuildOpacityValueToolStripMenuItem(lineColorToolStripMenuItem, OpacityMenu, 80);
            BuildOpacityValueToolStripMenuItem(lineColorToolStripMenuItem, OpacityMenu, 90);
            BuildOpacityValueToolStripMenuItem(lineColorToolStripMenuItem, OpacityMenu, 100);

            int i = colorContextMenuStrip.Items.Add(lineColorToolStripMenuItem);
        }

        /// <summary>
        /// One border style choice. Its text is BlankText, and the boxed DashStyle is both passed
        /// to BorderStyleMenuItem and stored as the Tag value. The Set methods map it to a PDF
        /// border style and dash array.
        /// </summary>
        private void BuildBorderStyleToolStripMenuItem(ToolStripMenuItem lineColorToolStripMenuItem, string menuAnnotation, DashStyle dashStyle)
        {
            BorderStyleMenuItem borderToolStripMenuItem = new BorderStyleMenuItem(dashStyle);

            borderToolStripMenuItem.Text = StaticSettings.BlankText;
            borderToolStripMenuItem.Click += new EventHandler(OnMenuItemClick);
            borderToolStripMenuItem.Tag = new object[] { currentPdfAnnotation, menuAnnotation, dashStyle };

            int i = lineColorToolStripMenuItem.DropDownItems.Add(borderToolStripMenuItem);
        }

        /// <summary>
        /// Offers five of the GDI+ dash styles. DashStyle.Custom is not among them, so the Set
        /// methods only need to handle Solid and the four dashed cases.
        /// </summary>
        private void BuildLineBorderToolStripMenuItem(ContextMenuStrip lineBorderContextMenuStrip)
        {
            AnnotationMenuItem borderToolToolStripMenuItem = new AnnotationMenuItem();
            borderToolToolStripMenuItem.Image = GetImages(BorderStyleMenu);

            BuildBorderStyleToolStripMenuItem(borderToolToolStripMenuItem, BorderStyleMenu, DashStyle.Solid);
            BuildBorderStyleToolStripMenuItem(borderToolToolStripMenuItem, BorderStyleMenu, DashStyle.Dash);
            BuildBorderStyleToolStripMenuItem(borderToolToolStripMenuItem, BorderStyleMenu, DashStyle.DashDot);
            BuildBorderStyleToolStripMenuItem(borderToolToolStripMenuItem, BorderStyleMenu, DashStyle.DashDotDot);
            BuildBorderStyleToolStripMenuItem(borderToolToolStripMenuItem, BorderStyleMenu, DashStyle.Dot);

            int i = lineBorderContextMenuStrip.Items.Add(borderToolToolStripMenuItem);
        }

        /// <summary>
        /// One width choice. The Tag value is the width as a boxed int, which the Set methods unbox
        /// with an (int) cast.
        /// </summary>
        private void BuildBorderWidthToolStripMenuItem(ToolStripMenuItem lineColorToolStripMenuItem, string menuAnnotation, int lineWidth)
        {
            BorderWidthMenuItem widthMenuItem = new BorderWidthMenuItem(lineWidth);

            widthMenuItem.Text = StaticSettings.BlankText;
            widthMenuItem.Click += new EventHandler(OnMenuItemClick);
            widthMenuItem.Tag = new object[] { currentPdfAnnotation, menuAnnotation, lineWidth };

            int i = lineColorToolStripMenuItem.DropDownItems.Add(widthMenuItem);
        }

        /// <summary>
        /// Widths 1 to 5. This builder is used inside the border group and also called on its own
        /// for free text.
        /// </summary>
        private void BuildLineWidthColorToolStripMenuItem(ContextMenuStrip colorContextMenuStrip)
        {
            AnnotationMenuItem lineColorToolStripMenuItem = new AnnotationMenuItem();
            lineColorToolStripMenuItem.Image = GetImages(BorderWidthMenu);

            BuildBorderWidthToolStripMenuItem(lineColorToolStripMenuItem, BorderWidthMenu, 1);
            BuildBorderWidthToolStripMenuItem(lineColorToolStripMenuItem, BorderWidthMenu, 2);
            BuildBorderWidthToolStripMenuItem(lineColorToolStripMenuItem, BorderWidthMenu, 3);
            BuildBorderWidthToolStripMenuItem(lineColorToolStripMenuItem, BorderWidthMenu, 4);
            BuildBorderWidthToolStripMenuItem(lineColorToolStripMenuItem, BorderWidthMenu, 5);

            int i = colorContextMenuStrip.Items.Add(lineColorToolStripMenuItem);
        }

        /// <summary>
        /// The border group: style, width and outline color, added as three separate top-level
        /// items in that order rather than nested under one parent.
        /// </summary>
        private void BuildBorderToolStripMenuItems(ContextMenuStrip contextMenuStrip)
        {
            BuildLineBorderToolStripMenuItem(contextMenuStrip);
            BuildLineWidthColorToolStripMenuItem(contextMenuStrip);
            BuildOutlineColorToolStripMenuItem(contextMenuStrip);
        }

        /// <summary>
        /// One cloud intensity choice. The boxed int is the Tag value that the Set methods assign
        /// to Intensity.
        /// </summary>
        private void BuildCloudToolStripMenuItem(ToolStripMenuItem cloudintensityMenuItem, string menuAnnotation, int intensity)
        {
            AnnotationMenuItem intensityeffectMenuItem = new AnnotationMenuItem();

            // For intensity 2 this asks GetImages for CloudIntensity2, to which GetImages then
            // adds the size suffix and extension.
            intensityeffectMenuItem.Image = GetImages(CloudIntensityMenu + intensity.ToString());
            intensityeffectMenuItem.Click += new EventHandler(OnMenuItemClick);
            intensityeffectMenuItem.Tag = new object[] { currentPdfAnnotation, menuAnnotation, intensity };

            cloudintensityMenuItem.DropDownItems.Add(intensityeffectMenuItem);
        }

        /// <summary>
        /// Offers intensities 1 and 2 only. The parent item shows the CloudIntensity image without
        /// a number.
        /// </summary>
        private void BuildCloudIntensityToolStripMenuItem(ContextMenuStrip fillColorContextMenuStrip)
        {
            AnnotationMenuItem cloudEffectToolStripMenuItem = new AnnotationMenuItem();
            cloudEffectToolStripMenuItem.Image = GetImages(CloudIntensityMenu);

            BuildCloudToolStripMenuItem(cloudEffectToolStripMenuItem, CloudIntensityMenu, 1);
            BuildCloudToolStripMenuItem(cloudEffectToolStripMenuItem, CloudIntensityMenu, 2);

            int i = fillColorContextMenuStrip.Items.Add(cloudEffectToolStripMenuItem);
        }

        /// <summary>
        /// Upload item with no submenu. Clicking it makes SetFileAttachmentAnnotation open a file
        /// dialog and replace the payload.
        /// </summary>
        private void BuildUploadToolStripMenuItem(ContextMenuStrip contextMenuStrip)
        {
            AnnotationMenuItem uploadToolStripMenuItem = new AnnotationMenuItem();
            uploadToolStripMenuItem.Image = GetImages(UploadDocumentMenu);
            uploadToolStripMenuItem.Click += new EventHandler(OnMenuItemClick);
            uploadToolStripMenuItem.Tag = new object[] { currentPdfAnnotation, UploadDocumentMenu, null };

            int i = contextMenuStrip.Items.Add(uploadToolStripMenuItem);
        }

        /// <summary>
        /// Download item with no submenu. Clicking it makes SetFileAttachmentAnnotation write the
        /// payload to a file the user picks.
        /// </summary>
        private void BuildDownloadToolStripMenuItem(ContextMenuStrip contextMenuStrip)
        {
            AnnotationMenuItem downloadToolStripMenuItem = new AnnotationMenuItem();
            downloadToolStripMenuItem.Image = GetImages(DownloadDocumentMenu);
            downloadToolStripMenuItem.Click += new EventHandler(OnMenuItemClick);
            downloadToolStripMenuItem.Tag = new object[] { currentPdfAnnotation, DownloadDocumentMenu, null };

            int i = contextMenuStrip.Items.Add(downloadToolStripMenuItem);
        }

        /// <summary>
        /// One file attachment icon choice. The image name is the prefix plus the icon name, and
        /// that name string is the Tag value assigned to IconName.
        /// </summary>
        private void BuildFileAttachmentIconItemToolStripMenuItem(ToolStripMenuItem fontTypeMenuItem, string menuAnnotation, string icon, string menuText)
        {
            AnnotationMenuItem sendChangeMenuItem = new AnnotationMenuItem(true);

            sendChangeMenuItem.Image = GetImages(icon + menuText);
            sendChangeMenuItem.Click += new EventHandler(OnMenuItemClick);
            sendChangeMenuItem.Tag = new object[] { currentPdfAnnotation, menuAnnotation, menuText };

            fontTypeMenuItem.DropDownItems.Add(sendChangeMenuItem);
        }

        /// <summary>
        /// File attachment icon chooser. Graph, PushPin and Tag show their own image. Any other
        /// IconName, including Paperclip itself and null, shows the Paperclip default. All four
        /// children use the IconNameMenu key.
        /// </summary>
        private void BuildFileAttachmentIconToolStripMenuItem(ContextMenuStrip iconContextMenuStrip)
        {
            string prefix = StaticSettings.FileAttachmentIcon;
            string iconName = StaticSettings.PaperclipIcon;

            PdfVisualFileAttachmentAnnotation fileAttachmentAnnotation = currentPdfAnnotation as PdfVisualFileAttachmentAnnotation;
            switch (fileAttachmentAnnotation.IconName)
            {
                case StaticSettings.GraphIcon:
                case StaticSettings.PushPinIcon:
                case StaticSettings.TagIcon:
                    iconName = fileAttachmentAnnotation.IconName;
                    break;
            }

            AnnotationMenuItem changeicodToolStripMenuItem = new AnnotationMenuItem();
            changeicodToolStripMenuItem.Image = GetImages(prefix + iconName);

            BuildFileAttachmentIconItemToolStripMenuItem(changeicodToolStripMenuItem, IconNameMenu, prefix, StaticSettings.GraphIcon);
            BuildFileAttachmentIconItemToolStripMenuItem(changeicodToolStripMenuItem, IconNameMenu, prefix, StaticSettings.PaperclipIcon);
            BuildFileAttachmentIconItemToolStripMenuItem(changeicodToolStripMenuItem, IconNameMenu, prefix, StaticSettings.PushPinIcon);
            BuildFileAttachmentIconItemToolStripMenuItem(changeicodToolStripMenuItem, IconNameMenu, prefix, StaticSettings.TagIcon);

            int i = iconContextMenuStrip.Items.Add(changeicodToolStripMenuItem);
        }

        /// <summary>
        /// One line end symbol choice. The image name is the prefix plus the enum's ToString()
        /// name, such as Circle. The enum value itself is the Tag value, unboxed with a
        /// PdfLineEndSymbol cast in SetLineAnnotation.
        /// </summary>
        private void BuildLineSymbolToolStripMenuItem(ToolStripMenuItem lineColorToolStripMenuItem, string menuAnnotation, string prefix, PdfLineEndSymbol lineEndSymbol)
        {
            AnnotationMenuItem lineSymbolMenuItem = new AnnotationMenuItem(true);

            lineSymbolMenuItem.Image = GetImages(prefix + lineEndSymbol.ToString());
            lineSymbolMenuItem.Click += new EventHandler(OnMenuItemClick);
            lineSymbolMenuItem.Tag = new object[] { currentPdfAnnotation, menuAnnotation, lineEndSymbol };

            lineColorToolStripMenuItem.DropDownItems.Add(lineSymbolMenuItem);
        }

        /// <summary>
        /// Start symbol chooser. It shows the current start symbol's image when its enum value does
        /// not exceed Diamond's, and the Square image otherwise. It then offers Diamond, Square,
        /// Circle and None under the StartLineIcon prefix.
        /// </summary>
        private void BuildSetStartLineSymbolToolStripMenuItem(ContextMenuStrip colorContextMenuStrip)
        {
            string prefix = StaticSettings.StartLineIcon;
            string startlineToolStripMenuItem = PdfLineEndSymbol.Square.ToString();

            PdfVisualLineAnnotation lineAnnotation = currentPdfAnnotation as PdfVisualLineAnnotation;
            // The comparison is on the underlying enum values, so which symbols keep their own
            // image depends on the order in which PdfLineEndSymbol declares them.
            if (lineAnnotation.StartLineSymbol <= PdfLineEndSymbol.Diamond)
            {
                startlineToolStripMenuItem = lineAnnotation.StartLineSymbol.ToString();
            }

            AnnotationMenuItem sdfToolStripMenuItem = new AnnotationMenuItem();
            sdfToolStripMenuItem.Image = GetImages(prefix + startlineToolStripMenuItem);

            BuildLineSymbolToolStripMenuItem(sdfToolStripMenuItem, LineStartSymbolMenu, prefix, PdfLineEndSymbol.Diamond);
            BuildLineSymbolToolStripMenuItem(sdfToolStripMenuItem, LineStartSymbolMenu, prefix, PdfLineEndSymbol.Square);
            BuildLineSymbolToolStripMenuItem(sdfToolStripMenuItem, LineStartSymbolMenu, prefix, PdfLineEndSymbol.Circle);
            BuildLineSymbolToolStripMenuItem(sdfToolStripMenuItem, LineStartSymbolMenu, prefix, PdfLineEndSymbol.None);

            int i = colorContextMenuStrip.Items.Add(sdfToolStripMenuItem);
        }

        /// <summary>
        /// Same as the start chooser, but it reads EndLineSymbol, uses the EndLineIcon prefix and
        /// tags its children with LineEndSymbolMenu.
        /// </summary>
        private void BuildSetEndLineSymbolToolStripMenuItem(ContextMenuStrip colorContextMenuStrip)
        {
            string prefix = StaticSettings.EndLineIcon;
            string endlineToolStripMenuItem = PdfLineEndSymbol.Square.ToString();

            PdfVisualLineAnnotation lineAnnotation = currentPdfAnnotation as PdfVisualLineAnnotation;
            if (lineAnnotation.EndLineSymbol <= PdfLineEndSymbol.Diamond)
            {
                endlineToolStripMenuItem = lineAnnotation.EndLineSymbol.ToString();
            }

            AnnotationMenuItem toolEndLineSymbolStripMenuItem = new AnnotationMenuItem();
            toolEndLineSymbolStripMenuItem.Image = GetImages(prefix + endlineToolStripMenuItem);

            BuildLineSymbolToolStripMenuItem(toolEndLineSymbolStripMenuItem, LineEndSymbolMenu, prefix, PdfLineEndSymbol.Diamond);
            BuildLineSymbolToolStripMenuItem(toolEndLineSymbolStripMenuItem, LineEndSymbolMenu, prefix, PdfLineEndSymbol.Square);
            BuildLineSymbolToolStripMenuItem(toolEndLineSymbolStripMenuItem, LineEndSymbolMenu, prefix, PdfLineEndSymbol.Circle);
            BuildLineSymbolToolStripMenuItem(toolEndLineSymbolStripMenuItem, LineEndSymbolMenu, prefix, PdfLineEndSymbol.None);

            int i = colorContextMenuStrip.Items.Add(toolEndLineSymbolStripMenuItem);
        }

        /// <summary>
        /// Shared click handler for every item that has a Tag. It relies on the Tag being an
        /// object[] of annotation, key and value. Delete is handled first and returns at once.
        /// Otherwise the annotation's Annotation.Type picks a Set method, using the same groupings
        /// as BuildContextMenuStrip, and the annotation is cast with as to the visual subclass that
        /// method expects.
        /// </summary>
        private void OnMenuItemClick(object getsender, EventArgs args)
        {
            // The annotation is taken from the Tag, not from the currentPdfAnnotation field. A
            // later build therefore does not redirect clicks on items that already exist.
            object[] vs = (getsender as ToolStripItem).Tag as object[];

            PdfVisualAnnotation visualAnnotation = vs[0] as PdfVisualAnnotation;
            string menuAnnotation = vs[1] as string;
            object menuValue = vs[2];

            // Deleting goes through the document view stored by the most recent build, and no Set
            // method runs.
            if (menuAnnotation == DeleteMenu)
            {
                pdfDocumentView.DeleteAnnotation(visualAnnotation);
                return;
            }

            // Within each Set method, a key that has no case falls through the switch and changes
            // nothing.
            switch (visualAnnotation.Annotation.Type)
            {
                case PdfAnnotationType.Circle:

                    SetCircleAnnotation(visualAnnotation as PdfVisualCircleAnnotation, menuAnnotation, menuValue);

                    break;

                case PdfAnnotationType.FileAttachment:

                    SetFileAttachmentAnnotation(visualAnnotation as PdfVisualFileAttachmentAnnotation, menuAnnotation, menuValue);

                    break;

                case PdfAnnotationType.FreeText:

                    SetFreeTextAnnotation(visualAnnotation as PdfVisualFreeTextAnnotation, menuAnnotation, menuValue);

                    break;

                case PdfAnnotationType.Ink:

                    SetInkAnnotation(visualAnnotation as PdfVisualInkAnnotation, menuAnnotation, menuValue);

                    break;

                case PdfAnnotationType.Line:

                    SetLineAnnotation(visualAnnotation as PdfVisualLineAnnotation, menuAnnotation, menuValue);

                    break;

                case PdfAnnotationType.Link:

                    SetLinkAnnotation(visualAnnotation as PdfVisualLinkAnnotation, menuAnnotation, menuValue);

                    break;

                case PdfAnnotationType.Polygon:
                case PdfAnnotationType.Polyline:
                case PdfAnnotationType.CloudPolygon:

                    SetPolygonAnnotation(visualAnnotation as PdfVisualPolylineAnnotation, menuAnnotation, menuValue);

                    break;

                case PdfAnnotationType.RubberStamp:

                    SetRubberStampAnnotation(visualAnnotation as PdfVisualRubberStampAnnotation, menuAnnotation, menuValue);

                    break;

                case PdfAnnotationType.Square:
                case PdfAnnotationType.CloudSquare:

                    SetSquareAnnotation(visualAnnotation as PdfVisualSquareAnnotation, menuAnnotation, menuValue);

                    break;

                case PdfAnnotationType.Text:

                    SetTextAnnotation(visualAnnotation as PdfVisualTextAnnotation, menuAnnotation, menuValue);

                    break;

                case PdfAnnotationType.Widget:

                    SetAcroFormWidgetAnnotation(visualAnnotation as PdfVisualFieldWidget, menuAnnotation, menuValue);

                    break;
            }
        }

        /// <summary>
        /// Every border key follows the same steps: read Border, create a PdfAnnotationBorder only
        /// if it is null, change one aspect, write it back. Reusing the existing border keeps the
        /// settings not being changed, so picking a color does not reset the width or style. The
        /// assignment back to Border runs even when the object already existed.
        /// </summary>
        private void SetCircleAnnotation(PdfVisualCircleAnnotation annotation, string menuAnnotation, object menuValue)
        {
            PdfAnnotationBorder border = null;

            switch (menuAnnotation)
            {

                case BorderStyleMenu:

                    // The Tag value is a boxed DashStyle, so this unboxing cast must name exactly
                    // that type.
                    DashStyle pattern = (DashStyle)menuValue;
                    border = annotation.Border;
                    if (border == null)
                    {
                        border = new PdfAnnotationBorder();
                    }

                    // Solid sets only the style. The four dashed styles all map to the Dashed PDF
                    // style and differ only in the dash array.
                    switch (pattern)
                    {
                        case DashStyle.Solid:
                            border.Style = PdfAnnotationBorderStyle.Solid;
                            break;

                        case DashStyle.Dash:
                        case DashStyle.DashDot:
                        case DashStyle.DashDotDot:
                        case DashStyle.Dot:
                            border.Style = PdfAnnotationBorderStyle.Dashed;
                            // The dash array is scaled from the border's width at the moment the
                            // style is picked. The BorderWidth case below sets Width only and does
                            // not rebuild the array.
                            border.DashPattern = GetDashSketchBoard(pattern, border.Width);
                            break;
                    }

                    annotation.Border = border;
                    break;


                case BorderWidthMenu:

                    // The width arrives as a boxed int. Choosing 3, for example, sets Width to 3
                    // on the existing border or on a new one.
                    int borderWidth = (int)menuValue;
                    border = annotation.Border;
                    if (border == null)
                    {
                        border = new PdfAnnotationBorder();
                    }

                    border.Width = borderWidth;
                    annotation.Border = border;
                    break;


                case OutlineColorMenu:
                    Color color = (Color)menuValue;
                    border = annotation.Border;
                    if (border == null)
                    {
                        border = new PdfAnnotationBorder();
                    }


                    // Only the R, G and B bytes are copied into the PDF color.
                    border.Color = new PdfRgbColor(color.R, color.G, color.B);
                    annotation.Border = border;
                    break;


                case FillColorMenu:
                    Color fillcolor = (Color)menuValue;
                    // Fill writes InteriorColor directly, with no border object involved.
                    annotation.InteriorColor = new PdfRgbColor(fillcolor.R, fillcolor.G, fillcolor.B);
                    break;

                case OpacityMenu:
                    // Dividing by 100.0 keeps the division in floating point. Integer division
                    // would turn 30 / 100 into 0.
                    double opacity = (int)menuValue / 100.0;
                    annotation.Opacity = opacity;
                    break;
            }
        }

        /// <summary>
        /// Widgets expose border settings as separate properties rather than a PdfAnnotationBorder
        /// object, so there is no null check and no write-back of a border.
        /// </summary>
        private void SetAcroFormWidgetAnnotation(PdfVisualFieldWidget widgetAnnotation, string menuAnnotation, object menuValue)
        {
            switch (menuAnnotation)
            {

                case BorderStyleMenu:

                    DashStyle pattern = (DashStyle)menuValue;
                    // The defaults are Solid with no dash array. Choosing Solid therefore assigns
                    // null to BorderDashPattern, and the dashed cases replace both values.
                    PdfAnnotationBorderStyle borderStyle = PdfAnnotationBorderStyle.Solid;
                    double[] borderPattern = null;


                    switch (pattern)
                    {
                        case DashStyle.Solid:
                            borderStyle = PdfAnnotationBorderStyle.Solid;
                            break;

                        case DashStyle.Dash:
                        case DashStyle.DashDot:
                        case DashStyle.DashDotDot:
                        case DashStyle.Dot:
                            borderStyle = PdfAnnotationBorderStyle.Dashed;
                            // The dash array is scaled from the widget's current BorderWidth.
                            borderPattern = GetDashSketchBoard(pattern, widgetAnnotation.BorderWidth);
                            break;
                    }

                    // Style and pattern are assigned together, between BeginUpdate and EndUpdate
                    // on the widget.
                    widgetAnnotation.BeginUpdate();
                    widgetAnnotation.BorderStyle = borderStyle;
                    widgetAnnotation.BorderDashPattern = borderPattern;
                    widgetAnnotation.EndUpdate();
                    break;


                case BorderWidthMenu:

                    int borderWidth = (int)menuValue;
                    // Width is written directly. A dash pattern chosen earlier keeps the lengths
                    // computed from the old width.
                    widgetAnnotation.BorderWidth = borderWidth;
                    break;


                case OutlineColorMenu:
                    Color color = (Color)menuValue;


                    widgetAnnotation.BorderColor = new PdfRgbColor(color.R, color.G, color.B);

                    break;


                case FillColorMenu:
                    Color fillcolor = (Color)menuValue;
                    // Fill color goes to BackgroundColor on widgets.
                    widgetAnnotation.BackgroundColor = new PdfRgbColor(fillcolor.R, fillcolor.G, fillcolor.B);
                    break;
            }
        }


        /// <summary>
        /// Color, opacity and icon keys are plain property assignments. Download and upload open
        /// modal dialogs. Download writes Payload to the chosen path. Upload reads the chosen file
        /// into Payload and stores its bare name in FileName. An exception in either file operation
        /// is caught and written to the console with a StaticSettings message prefix, and the
        /// handler then returns normally.
        /// </summary>
        private void SetFileAttachmentAnnotation(PdfVisualFileAttachmentAnnotation fileAttachmentAnnotation, string menuAnnotation, object menuValue)
        {
            switch (menuAnnotation)
            {

                case OutlineColorMenu:
                    Color color = (Color)menuValue;
                    fileAttachmentAnnotation.OutlineColor = new PdfRgbColor(color.R, color.G, color.B);
                    break;


                case FillColorMenu:
                    Color fillcolor = (Color)menuValue;
                    fileAttachmentAnnotation.InteriorColor = new PdfRgbColor(fillcolor.R, fillcolor.G, fillcolor.B);
                    break;

                case OpacityMenu:
                    double opacity = (int)menuValue / 100.0;
                    fileAttachmentAnnotation.Opacity = opacity;
                    break;

                case IconNameMenu:
                    // The icon name is one of the four strings tagged by
                    // BuildFileAttachmentIconToolStripMenuItem.
                    fileAttachmentAnnotation.IconName = (string)menuValue;
                    break;

                case DownloadDocumentMenu:


                    SaveFileDialog saveFileDlg = new SaveFileDialog();

                    saveFileDlg.Filter = StaticSettings.saveFileFilter;
                    // A null FileName is replaced by an empty string, so the dialog opens with no
                    // suggested name.
                    saveFileDlg.FileName = fileAttachmentAnnotation.FileName != null ? fileAttachmentAnnotation.FileName : "";

                    // If the dialog is cancelled, nothing is written.
                    if (saveFileDlg.ShowDialog() == DialogResult.OK)
                    {
                        try
                        {
                            // WriteAllBytes creates the file or overwrites an existing one at the
                            // chosen path. Any exception it throws is caught below and only logged
                            // to the console.
                            File.WriteAllBytes(saveFileDlg.FileName, fileAttachmentAnnotation.Payload);
                        }
                        catch (Exception exp)
                        {
                            System.Console.WriteLine(StaticSettings.errorReadingFile + exp.ToString());
                        }
                    }
                    break;

                case UploadDocumentMenu:


                    OpenFileDialog openFileDlg = new OpenFileDialog();

                    // The open dialog uses the same filter string as the save dialog.
                    openFileDlg.Filter = StaticSettings.saveFileFilter;


                    if (openFileDlg.ShowDialog() == DialogResult.OK)
                    {
                        try
                        {
                            // The whole file is read before either property changes. A failed read
                            // therefore leaves both Payload and FileName as they were.
                            fileAttachmentAnnotation.Payload = File.ReadAllBytes(openFileDlg.FileName);
                            // Path.GetFileName keeps only the last path segment, so choosing a
                            // file named report.txt in any folder stores just report.txt.
                            fileAttachmentAnnotation.FileName = Path.GetFileName(openFileDlg.FileName);
                        }
                        catch (Exception exp)
                        {
                            System.Console.WriteLine(StaticSettings.saveFileError + exp.ToString());
                        }
                    }

                    break;
            }
        }


        /// <summary>
        /// Free text exposes BorderWidth, BorderColor, InteriorColor and TextColor as direct
        /// properties. There is no opacity or border style case, matching what its builder offers.
        /// </summary>
        private void SetFreeTextAnnotation(PdfVisualFreeTextAnnotation freeTextAnnotation, string menuAnnotation, object menuValue)
        {
            switch (menuAnnotation)
            {
                case BorderWidthMenu:
                    // The boxed int is unboxed and assigned directly, with no border object.
                    freeTextAnnotation.BorderWidth = (int)menuValue;
                    break;

                case OutlineColorMenu:
                    Color color = (Color)menuValue;
                    freeTextAnnotation.BorderColor = new PdfRgbColor(color.R, color.G, color.B);
                    break;

                case FillColorMenu:
                    Color fillcolor = (Color)menuValue;
                    freeTextAnnotation.InteriorColor = new PdfRgbColor(fillcolor.R, fillcolor.G, fillcolor.B);
                    break;

                case TextColorMenu:
                    Color textcolor = (Color)menuValue;
                    freeTextAnnotation.TextColor = new PdfRgbColor(textcolor.R, textcolor.G, textcolor.B);
                    break;
            }
        }


        /// <summary>
        /// Border keys follow the same read, create-if-null, modify and write-back steps as
        /// circles, but the border object lives in the Ink property. There is no FillColorMenu
        /// case, matching the ink builder.
        /// </summary>
        private void SetInkAnnotation(PdfVisualInkAnnotation annotation, string menuAnnotation, object menuValue)
        {
            PdfAnnotationBorder border = null;

            switch (menuAnnotation)
            {

                case BorderStyleMenu:

                    DashStyle pattern = (DashStyle)menuValue;
                    border = annotation.Ink;
                    if (border == null)
                    {
                        border = new PdfAnnotationBorder();
                    }

                    switch (pattern)
                    {
                        case DashStyle.Solid:
                            border.Style = PdfAnnotationBorderStyle.Solid;
                            break;

                        case DashStyle.Dash:
                        case DashStyle.DashDot:
                        case DashStyle.DashDotDot:
                        case DashStyle.Dot:
                            border.Style = PdfAnnotationBorderStyle.Dashed;
                            // Dash lengths are scaled from the ink border's width at the time the
                            // style is chosen.
                            border.DashPattern = GetDashSketchBoard(pattern, border.Width);
                            break;
                    }

                    annotation.Ink = border;
                    break;


                case BorderWidthMenu:

                    int borderWidth = (int)menuValue;
                    border = annotation.Ink;
                    if (border == null)
                    {
                        border = new PdfAnnotationBorder();
                    }

                    // Only Width changes. Style, pattern and color already on the Ink border are
                    // kept.
                    border.Width = borderWidth;
                    annotation.Ink = border;
                    break;


                case OutlineColorMenu:
                    Color color = (Color)menuValue;
                    border = annotation.Ink;
                    if (border == null)
                    {
                        border = new PdfAnnotationBorder();
                    }


                    border.Color = new PdfRgbColor(color.R, color.G, color.B);
                    annotation.Ink = border;
                    break;

                case OpacityMenu:
                    // Percent to fraction, as in the other Set methods: the 70 item gives 0.7.
                    double opacity = (int)menuValue / 100.0;
                    annotation.Opacity = opacity;
                    break;
            }
        }


        /// <summary>
        /// Border keys use the Line property as the border object, with the same create-if-null and
        /// write-back steps. The two symbol keys each unbox a PdfLineEndSymbol and assign it to the
        /// matching end.
        /// </summary>
        private void SetLineAnnotation(PdfVisualLineAnnotation visualLineAnnotation, string menuAnnotation, object menuValue)
        {
            PdfAnnotationBorder border = null;

            switch (menuAnnotation)
            {

                case BorderStyleMenu:

                    DashStyle pattern = (DashStyle)menuValue;
                    border = visualLineAnnotation.Line;
                    if (border == null)
                    {
                        border = new PdfAnnotationBorder();
                    }

                    switch (pattern)
                    {
                        case DashStyle.Solid:
                            border.Style = PdfAnnotationBorderStyle.Solid;
                            break;

                        case DashStyle.Dash:
                        case DashStyle.DashDot:
                        case DashStyle.DashDotDot:
                        case DashStyle.Dot:
                            border.Style = PdfAnnotationBorderStyle.Dashed;
                            // Dash lengths come from the Line border's current width.
                            border.DashPattern = GetDashSketchBoard(pattern, border.Width);
                            break;
                    }

                    visualLineAnnotation.Line = border;
                    break;


                case BorderWidthMenu:

                    int borderWidth = (int)menuValue;
                    border = visualLineAnnotation.Line;
                    if (border == null)
                    {
                        border = new PdfAnnotationBorder();
                    }

                    border.Width = borderWidth;
                    visualLineAnnotation.Line = border;
                    break;


                case OutlineColorMenu:
                    Color color = (Color)menuValue;
                    border = visualLineAnnotation.Line;
                    if (border == null)
                    {
                        border = new PdfAnnotationBorder();
                    }


                    border.Color = new PdfRgbColor(color.R, color.G, color.B);
                    visualLineAnnotation.Line = border;
                    break;



                case FillColorMenu:
                    Color fillcolor = (Color)menuValue;
                    // Fill goes to InteriorColor, separate from the Line border object.
                    visualLineAnnotation.InteriorColor = new PdfRgbColor(fillcolor.R, fillcolor.G, fillcolor.B);
                    break;

                case OpacityMenu:
                    double opacity = (int)menuValue / 100.0;
                    visualLineAnnotation.Opacity = opacity;
                    break;

                // Start and end symbols are independent: each key touches only its own property,
                // so setting one never changes the other.
                case LineStartSymbolMenu:
                    PdfLineEndSymbol startLineSymbol = (PdfLineEndSymbol)menuValue;
                    visualLineAnnotation.StartLineSymbol = startLineSymbol;
                    break;
                case LineEndSymbolMenu:
                    PdfLineEndSymbol endLineSymbol = (PdfLineEndSymbol)menuValue;
                    visualLineAnnotation.EndLineSymbol = endLineSymbol;
                    break;
            }
        }

        /// <summary>
        /// Links handle only the three border keys. Fill, opacity and other keys are ignored.
        /// </summary>
        private void SetLinkAnnotation(PdfVisualLinkAnnotation linkAnnotation, string menuAnnotation, object menuValue)
        {
            PdfAnnotationBorder border = null;


            switch (menuAnnotation)
            {

                case BorderStyleMenu:

                    DashStyle pattern = (DashStyle)menuValue;
                    border = linkAnnotation.Border;
                    if (border == null)
                    {
                        border = new PdfAnnotationBorder();
                    }

                    switch (pattern)
                    {
                        case DashStyle.Solid:
                            border.Style = PdfAnnotationBorderStyle.Solid;
                            break;

                        case DashStyle.Dash:
                        case DashStyle.DashDot:
                        case DashStyle.DashDotDot:
                        case DashStyle.Dot:
                            border.Style = PdfAnnotationBorderStyle.Dashed;
                            // As in the other border handlers, the array is scaled from the link
                            // border's current width.
                            border.DashPattern = GetDashSketchBoard(pattern, border.Width);
                            break;
                    }

                    // The possibly new border object is assigned back to the link so it takes
                    // effect.
                    linkAnnotation.Border = border;
                    break;


                case BorderWidthMenu:

                    int borderWidth = (int)menuValue;
                    border = linkAnnotation.Border;
                    if (border == null)
                    {
                        border = new PdfAnnotationBorder();
                    }

                    border.Width = borderWidth;
                    linkAnnotation.Border = border;
                    break;


                case OutlineColorMenu:
                    Color color = (Color)menuValue;
                    border = linkAnnotation.Border;
                    if (border == null)
                    {
                        border = new PdfAnnotationBorder();
                    }


                    border.Color = new PdfRgbColor(color.R, color.G, color.B);
                    linkAnnotation.Border = border;
                    break;
            }
        }

        /// <summary>
        /// Serves Polygon, Polyline and CloudPolygon through the PdfVisualPolylineAnnotation type.
        /// The CloudIntensityMenu case casts to PdfVisualCloudPolygonAnnotation.
        /// BuildPolygonAnnotation adds that menu item only for CloudPolygon annotations.
        /// </summary>
        private void SetPolygonAnnotation(PdfVisualPolylineAnnotation annotation, string menuAnnotation, object menuValue)
        {
            PdfAnnotationBorder border = null;

            switch (menuAnnotation)
            {

                case BorderStyleMenu:

                    DashStyle pattern = (DashStyle)menuValue;
                    border = annotation.Border;
                    if (border == null)
                    {
                        border = new PdfAnnotationBorder();
                    }

                    switch (pattern)
                    {
                        case DashStyle.Solid:
                            border.Style = PdfAnnotationBorderStyle.Solid;
                            break;

                        case DashStyle.Dash:
                        case DashStyle.DashDot:
                        case DashStyle.DashDotDot:
                        case DashStyle.Dot:
                            border.Style = PdfAnnotationBorderStyle.Dashed;
                            // Dash lengths are scaled from the polygon border's current width.
                            border.DashPattern = GetDashSketchBoard(pattern, border.Width);
                            break;
                    }

                    annotation.Border = border;
                    break;


                case BorderWidthMenu:

                    int borderWidth = (int)menuValue;
                    border = annotation.Border;
                    if (border == null)
                    {
                        border = new PdfAnnotationBorder();
                    }

                    border.Width = borderWidth;
                    annotation.Border = border;
                    break;


                case OutlineColorMenu:
                    Color color = (Color)menuValue;
                    border = annotation.Border;
                    if (border == null)
                    {
                        border = new PdfAnnotationBorder();
                    }


                    border.Color = new PdfRgbColor(color.R, color.G, color.B);
                    annotation.Border = border;
                    break;

                case FillColorMenu:
                    Color fillcolor = (Color)menuValue;
                    annotation.InteriorColor = new PdfRgbColor(fillcolor.R, fillcolor.G, fillcolor.B);
                    break;

                case OpacityMenu:
                    double opacity = (int)menuValue / 100.0;
                    annotation.Opacity = opacity;
                    break;

                case CloudIntensityMenu:

                    // Intensity is 1 or 2, the only values BuildCloudIntensityToolStripMenuItem
                    // offers.
                    int intensity = (int)menuValue;
                    (annotation as PdfVisualCloudPolygonAnnotation).Intensity = intensity;

                    break;
            }
        }

        /// <summary>
        /// A stamp's fill color is written to its Color property, not InteriorColor. Here
        /// IconNameMenu carries a stamp name from BuildStampNameToolStripMenuItem.
        /// </summary>
        private void SetRubberStampAnnotation(PdfVisualRubberStampAnnotation annotation, string menuAnnotation, object menuValue)
        {

            switch (menuAnnotation)
            {

                case FillColorMenu:
                    Color fillcolor = (Color)menuValue;
                    annotation.Color = new PdfRgbColor(fillcolor.R, fillcolor.G, fillcolor.B);
                    break;

                case OpacityMenu:
                    double opacity = (int)menuValue / 100.0;
                    annotation.Opacity = opacity;
                    break;

                case IconNameMenu:
                    string stampName = (string)menuValue;
                    // The stamp name is one of the 14 strings offered by the stamp chooser.
                    annotation.StampName = stampName;
                    break;
            }
        }


        /// <summary>
        /// Serves Square and CloudSquare, with the same border handling as circles. The cloud
        /// intensity case casts to PdfVisualCloudSquareAnnotation, and only the menu built for
        /// CloudSquare contains that item.
        /// </summary>
        private void SetSquareAnnotation(PdfVisualSquareAnnotation annotation, string menuAnnotation, object menuValue)
        {
            PdfAnnotationBorder border = null;

            switch (menuAnnotation)
            {

                case BorderStyleMenu:

                    DashStyle pattern = (DashStyle)menuValue;
                    border = annotation.Border;
                    if (border == null)
                    {
                        border = new PdfAnnotationBorder();
                    }

                    switch (pattern)
                    {
                        case DashStyle.Solid:
                            border.Style = PdfAnnotationBorderStyle.Solid;
                            break;

                        case DashStyle.Dash:
                        case DashStyle.DashDot:
                        case DashStyle.DashDotDot:
                        case DashStyle.Dot:
                            border.Style = PdfAnnotationBorderStyle.Dashed;
                            // Dash lengths are scaled from the square border's current width.
                            border.DashPattern = GetDashSketchBoard(pattern, border.Width);
                            break;
                    }

                    annotation.Border = border;
                    break;


                case BorderWidthMenu:

                    int borderWidth = (int)menuValue;
                    border = annotation.Border;
                    if (border == null)
                    {
                        border = new PdfAnnotationBorder();
                    }

                    border.Width = borderWidth;
                    annotation.Border = border;
                    break;


                case OutlineColorMenu:
                    Color color = (Color)menuValue;
                    border = annotation.Border;
                    if (border == null)
                    {
                        border = new PdfAnnotationBorder();
                    }


                    border.Color = new PdfRgbColor(color.R, color.G, color.B);
                    annotation.Border = border;
                    break;

                case FillColorMenu:
                    Color fillcolor = (Color)menuValue;
                    annotation.InteriorColor = new PdfRgbColor(fillcolor.R, fillcolor.G, fillcolor.B);
                    break;

                case OpacityMenu:
                    double opacity = (int)menuValue / 100.0;
                    annotation.Opacity = opacity;
                    break;

                case CloudIntensityMenu:

                    int intensity = (int)menuValue;
                    (annotation as PdfVisualCloudSquareAnnotation).Intensity = intensity;

                    break;
            }
        }

        /// <summary>
        /// Text annotations take outline color, fill color, opacity and icon name. The icon name is
        /// one of the 15 strings from BuildIconToolStripMenuItem.
        /// </summary>
        private void SetTextAnnotation(PdfVisualTextAnnotation annotation, string menuAnnotation, object menuValue)
        {

            switch (menuAnnotation)
            {

                case OutlineColorMenu:
                    Color color = (Color)menuValue;
                    annotation.OutlineColor = new PdfRgbColor(color.R, color.G, color.B);
                    break;


                case FillColorMenu:
                    Color fillcolor = (Color)menuValue;
                    annotation.InteriorColor = new PdfRgbColor(fillcolor.R, fillcolor.G, fillcolor.B);
                    break;

                case OpacityMenu:
                    double opacity = (int)menuValue / 100.0;
                    annotation.Opacity = opacity;
                    break;

                case IconNameMenu:
                    annotation.IconName = (string)menuValue;
                    break;
            }
        }

        /// <summary>
        /// Turns a GDI+ dash style into a PDF dash array of alternating dash and gap lengths. Each
        /// dash and gap is scaled by borderWidth, and a fixed 0.1 entry is used for the dot parts.
        /// For width 2: Dash gives {6, 8}, DashDot {6, 4, 0.1, 4}, DashDotDot {6, 4, 0.1, 4, 0.1,
        /// 4} and Dot {0.1, 4}. Solid and any other style return null. At width 0 every scaled
        /// entry is 0, and only the 0.1 entries stay nonzero.
        /// </summary>
        private double[] GetDashSketchBoard(DashStyle pattern, double borderWidth)
        {
            double[] border = null;

            switch (pattern)
            {
                case DashStyle.Dash:
                    border = new double[] { borderWidth * 3, borderWidth * 4 };
                    break;

                case DashStyle.DashDot:
                    border = new double[] { borderWidth * 3, borderWidth * 2, 0.1, borderWidth * 2 };
                    break;

                case DashStyle.DashDotDot:
                    border = new double[] { borderWidth * 3, borderWidth * 2, 0.1, borderWidth * 2, 0.1, borderWidth * 2 };
                    break;

                case DashStyle.Dot:
                    border = new double[] { 0.1, borderWidth * 2 };
                    break;

            }


            return border;

        }

        /// <summary>
        /// Loads an embedded bitmap named ImageResourcePrefix + icon + size suffix +
        /// ImageExtension. The suffix depends on the stored dpi: below 149 small, 149 to 198
        /// medium, 199 and above large. It returns a new Bitmap with its resolution derived from
        /// dpi. Each call produces a separate bitmap that is handed to a menu item.
        /// </summary>
        private Bitmap GetImages(string icon)
        {
            // Small is both the initial value and the first branch, so any dpi below 149,
            // including 0 or a negative value, gets the small images.
            string prefix = StaticSettings.ImageSuffixSmall;
            if (dpi < 149)
            {
                prefix = StaticSettings.ImageSuffixSmall;
            }
            else if (dpi < 199)
            {
                prefix = StaticSettings.ImageSuffixMedium;
            }
            else
            {
                prefix = StaticSettings.ImageSuffixLarge;
            }

            // For example, FillColor becomes FillColor followed by the chosen size suffix and then
            // the extension.
            icon = icon + prefix + StaticSettings.ImageExtension;

            // Every name built in this class must exist as an embedded resource, because
            // GetManifestResourceStream returns null for an unknown name.
            using (Stream stream = Assembly.GetExecutingAssembly()
                .GetManifestResourceStream(StaticSettings.ImageResourcePrefix + icon))
            {
                // The product and division are done in int before conversion to float, so the
                // result is truncated. A dpi of 120 gives 96 * 120 = 11520, then 11520 / 100 =
                // 115, not 115.2.
                float resolution = 96 * dpi / 100;
                Bitmap res;
                using (Image loaded = Bitmap.FromStream(stream))
                {
                    // The decoded image is copied into a new Bitmap because an image created by
                    // FromStream needs its stream kept open. The copy stays usable after the
                    // loaded image and the resource stream are disposed by the using blocks.
                    res = new Bitmap(loaded);
                }
                // The resolution is set on the copy, after the loaded image has already been
                // disposed.
                res.SetResolution(resolution, resolution);
                return res;
            }
        }
    }
}
