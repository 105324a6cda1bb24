/*
 * Builds the right-click context menu for a selected PDF annotation in the Windows viewer and then
 * applies the chosen menu command back to that annotation. IncreaseTemplate stores the view, the
 * annotation and the resolution in fields, then picks a Build…Menu method by annotation type. Each
 * builder composes shared Add…Menu helpers, and a Delete item is appended last. Every item that
 * gets a Click handler here carries a three-element Tag {annotation, command constant, value} and
 * routes to MenuItem_Click, which dispatches again on annotation type to an ApplyTo… method that
 * unboxes the value and sets annotation properties. Icons come from embedded resources through
 * LoadIcon, whose suffix and DPI depend on the stored resolution, so the fields must be set before
 * any builder runs.
 */
using System;
using System.Windows.Forms;
using MivaFen.View.Annotations;
using MivaFen.Annotations;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Reflection;
using System.IO;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
    /// <summary>
    /// One instance can build menus repeatedly. Each IncreaseTemplate call overwrites the three
    /// fields. Items built earlier keep their own annotation in their Tag, but the Delete path
    /// reads m_PdfView as it is at click time.
    /// </summary>
    internal class BuilderSet
    {
        /// <summary>
        /// These strings are the command keys stored in Tag[1] and matched by the switch statements
        /// in MenuItem_Click and the ApplyTo methods. Most of them are also passed to LoadIcon as
        /// resource base names, so renaming one changes both the dispatch key and the resource that
        /// must exist. cmIcon, cmLineStartSymbol and cmLineEndSymbol are used only as keys.
        /// </summary>
        private const string cmDeleteAnnotation = "Delete";
        private const string cmContents = "Contents";
        private const string cmOutlineColor = "OutlineColor";
        private const string cmFillColor = "FillColor";
        private const string cmTextColor = "TextColor";
        private const string cmOpacity = "Opacity";
        /// <summary>
        /// cmIcon is shared by the text-icon, stamp and file-icon menus. The annotation type in
        /// MenuItem_Click decides whether the value becomes IconName or StampName.
        /// </summary>
        private const string cmIcon = "IconName";
        private const string cmBorderStyle = "BorderStyle";
        private const string cmBorderWidth = "BorderWidth";
        private const string cmCloudIntensity = "CloudIntensity";
        private const string cmDownloadDocument = "DownloadDocument";
        private const string cmUploadDocument = "UploadDocument";
        private const string cmLineStartSymbol = "LineStartSymbol";
        private const string cmLineEndSymbol = "LineEndSymbol";

        /// <summary>
        /// This is the annotation the menu under construction targets. Each builder copies it into
        /// every Tag, so MenuItem_Click works from the Tag copy and not from this field.
        /// </summary>
        private PdfVisualAnnotation m_ActiveVisualAnnotation;
        private PdfDocumentView m_PdfView;
        /// <summary>
        /// This is a percentage scale. LoadIcon picks the icon suffix from it and sets bitmap DPI
        /// to 96 × m_Resolution / 100, so 100 gives 96 DPI.
        /// </summary>
        private int m_Resolution;

        /// <summary>
        /// Nothing is initialised here. The fields stay null or zero until IncreaseTemplate assigns
        /// them.
        /// </summary>
        public BuilderSet() 
        {
                    
        }

        /// <summary>
        /// Returns a new ContextMenuStrip on each call, and the caller owns it. visualAnnotation
        /// and its Annotation must be non-null, because the type switch dereferences both.
        /// </summary>
        internal ContextMenuStrip IncreaseTemplate(PdfDocumentView pdfView, PdfVisualAnnotation visualAnnotation, int resolution)
        {
            // The fields are assigned before any builder runs, because every helper reads
            // m_ActiveVisualAnnotation for Tags and LoadIcon reads m_Resolution.
            m_Resolution = resolution;
            m_PdfView = pdfView;
            m_ActiveVisualAnnotation = visualAnnotation;

            ContextMenuStrip cms = new ContextMenuStrip();
            // The image margin is shown because every item here shows an icon rather than a check
            // mark.
            cms.ShowCheckMargin = false;
            cms.ShowImageMargin = true;

            // A type not listed here gets no builder and ends up with only the Delete item.
            switch (visualAnnotation.Annotation.Type)
            {

                case PdfAnnotationType.Circle:
                    BuildCircleMenu(cms);
                    break;

                case PdfAnnotationType.FileAttachment:
                    BuildFileAttachmentMenu(cms);
                    break;

                case PdfAnnotationType.FreeText:
                    BuildFreeTextMenu(cms);
                    break;

                case PdfAnnotationType.Ink:
                    BuildInkMenu(cms);
                    break;

                case PdfAnnotationType.Line:
                    BuildLineMenu(cms);
                    break;

                case PdfAnnotationType.Link:
                    BuildLinkMenu(cms);
                    break;

                case PdfAnnotationType.Polygon:
                case PdfAnnotationType.Polyline:
                case PdfAnnotationType.CloudPolygon:
                    // Polygon, Polyline and CloudPolygon share one builder. Only CloudPolygon
                    // passes true and so gains the cloud-intensity submenu.
                    BuildPolygonMenu(cms, visualAnnotation.Annotation.Type == PdfAnnotationType.CloudPolygon);
                    break;

                case PdfAnnotationType.RubberStamp:
                    BuildRubberStampMenu(cms);
                    break;

                case PdfAnnotationType.Square:
                case PdfAnnotationType.CloudSquare:
                    BuildSquareMenu(cms, visualAnnotation.Annotation.Type == PdfAnnotationType.CloudSquare);
                    break;

                case PdfAnnotationType.Text:
                    BuildTextMenu(cms);
                    break;

                case PdfAnnotationType.Widget:
                    BuildWidgetMenu(cms);
                    break;

            }

            // Delete is added after the type-specific items, so it is the last entry for every
            // annotation type.
            AddDeleteMenuItem(cms);

            return cms;
        }

        /// <summary>
        /// This is a top-level clickable item with no submenu. Its Tag value slot is null, because
        /// delete needs only the annotation. No Text is set, so the item shows only its icon.
        /// </summary>
        private void AddDeleteMenuItem(ContextMenuStrip cms)
        {
            AssemblyEventArgs tsmi = new AssemblyEventArgs();
            tsmi.Image = LoadIcon(cmDeleteAnnotation);
            tsmi.Click += new EventHandler(MenuItem_Click);
            tsmi.Tag = new object[] { m_ActiveVisualAnnotation, cmDeleteAnnotation, null };
            int x = cms.Items.Add(tsmi);
        }

        /// <summary>
        /// Items appear in the order the helpers are called. AddBorderMenus contributes three
        /// parents (style, width, outline color), and ApplyToCircle handles every command offered
        /// here.
        /// </summary>
        private void BuildCircleMenu(ContextMenuStrip cms)
        {
            AddContentsMenu(cms);
            AddBorderMenus(cms);
            AddFillColorMenu(cms);
            AddOpacityMenu(cms);
        }

        /// <summary>
        /// Widgets get border and fill menus only. ApplyToWidget maps these commands to the
        /// widget's own border and background properties.
        /// </summary>
        private void BuildWidgetMenu(ContextMenuStrip cms)
        {
            AddBorderMenus(cms);
            AddFillColorMenu(cms);
        }

        /// <summary>
        /// Upload and download are plain top-level items with direct Click handlers, not submenus.
        /// Every other entry here opens a dropdown.
        /// </summary>
        private void BuildFileAttachmentMenu(ContextMenuStrip cms)
        {
            AddFileIconMenu(cms);
            AddContentsMenu(cms);
            AddOutlineColorMenu(cms);
            AddFillColorMenu(cms);
            AddOpacityMenu(cms);
            AddUploadDocumentItem(cms);
            AddDownloadDocumentItem(cms);
        }

        /// <summary>
        /// Free text gets width but no border style, and it is the only type given a text-color
        /// menu.
        /// </summary>
        private void BuildFreeTextMenu(ContextMenuStrip cms)
        {
            AddBorderWidthMenu(cms);
            AddOutlineColorMenu(cms);
            AddFillColorMenu(cms);
            AddTextColorMenu(cms);
        }

        /// <summary>
        /// Ink has no fill-color menu. Its border commands act on the Ink border object in
        /// ApplyToInk.
        /// </summary>
        private void BuildInkMenu(ContextMenuStrip cms)
        {
            AddContentsMenu(cms);
            AddBorderMenus(cms);
            AddOpacityMenu(cms);
        }

        /// <summary>
        /// The start- and end-symbol menus come first. Their chosen PdfLineEndSymbol values are
        /// applied by ApplyToLine.
        /// </summary>
        private void BuildLineMenu(ContextMenuStrip cms)
        {
            AddLineStartSymbolMenu(cms);
            AddLineEndSymbolMenu(cms);
            AddContentsMenu(cms);
            AddBorderMenus(cms);
            AddFillColorMenu(cms);
            AddOpacityMenu(cms);
        }

        /// <summary>
        /// Link annotations get only the three border menus, which matches the commands ApplyToLink
        /// handles.
        /// </summary>
        private void BuildLinkMenu(ContextMenuStrip cms)
        {
            AddBorderMenus(cms);
        }

        /// <summary>
        /// cloud is true only for CloudPolygon. That keeps the cloud-intensity command away from
        /// plain polygons and polylines in ApplyToPolygon.
        /// </summary>
        private void BuildPolygonMenu(ContextMenuStrip cms, bool cloud)
        {
            AddContentsMenu(cms);
            AddBorderMenus(cms);
            AddFillColorMenu(cms);
            AddOpacityMenu(cms);

            if(cloud)
            {
                AddCloudIntensityMenu(cms);
            }
        }

        /// <summary>
        /// Stamps have no border menus. The fill color here is written to the stamp's Color
        /// property by ApplyToRubberStamp.
        /// </summary>
        private void BuildRubberStampMenu(ContextMenuStrip cms)
        {
            AddStampMenu(cms);
            AddContentsMenu(cms);
            AddFillColorMenu(cms);
            AddOpacityMenu(cms);
        }

        /// <summary>
        /// cloud is true only for CloudSquare. ApplyToSquare's intensity case relies on that to
        /// meet the cloud subtype.
        /// </summary>
        private void BuildSquareMenu(ContextMenuStrip cms, bool cloud)
        {
            AddContentsMenu(cms);
            AddBorderMenus(cms);
            AddFillColorMenu(cms);
            AddOpacityMenu(cms);

            if (cloud)
            {
                AddCloudIntensityMenu(cms);
            }
        }

        /// <summary>
        /// The icon chooser comes first. ApplyToText stores the chosen string in IconName.
        /// </summary>
        private void BuildTextMenu(ContextMenuStrip cms)
        {
            AddTextIconMenu(cms);
            AddContentsMenu(cms);
            AddOutlineColorMenu(cms);
            AddFillColorMenu(cms);
            AddOpacityMenu(cms);
        }

        /// <summary>
        /// Adds the same 16 named colors, in this order, under any color parent. cm alone decides
        /// which property the chosen color is applied to.
        /// </summary>
        private void AddColorItems(ToolStripMenuItem tsmi, string cm)
        {
            #region Colors
            AddColorItem(tsmi, cm, Color.Black, "Black");
            AddColorItem(tsmi, cm, Color.White, "White");
            AddColorItem(tsmi, cm, Color.Gray, "Gray");
            AddColorItem(tsmi, cm, Color.Silver, "Silver");
            AddColorItem(tsmi, cm, Color.Maroon, "Maroon");
            AddColorItem(tsmi, cm, Color.Red, "Red");
            AddColorItem(tsmi, cm, Color.Purple, "Purple");
            AddColorItem(tsmi, cm, Color.Fuchsia, "Fuchsia");
            AddColorItem(tsmi, cm, Color.Green, "Green");
            AddColorItem(tsmi, cm, Color.Lime, "Lime");
            AddColorItem(tsmi, cm, Color.Olive, "Olive");
            AddColorItem(tsmi, cm, Color.Yellow, "Yellow");
            AddColorItem(tsmi, cm, Color.Navy, "Navy");
            AddColorItem(tsmi, cm, Color.Blue, "Blue");
            AddColorItem(tsmi, cm, Color.Teal, "Teal");
            AddColorItem(tsmi, cm, Color.Aqua, "Aqua");
            #endregion
        }

        private void AddColorItem(ToolStripMenuItem tsmi, string cm, Color c, string label)
        {
            // The Color is given to the item's constructor and also boxed into Tag[2]. The ApplyTo
            // methods unbox it with (Color)value.
            SolutionCollection l = new SolutionCollection(c);
            l.Text = label;
            l.Click += new EventHandler(MenuItem_Click);
            l.Tag = new object[] { m_ActiveVisualAnnotation, cm, c };
            int x = tsmi.DropDownItems.Add(l);
        }

        /// <summary>
        /// The three color menus differ only in their command key and icon. The key is what later
        /// tells the ApplyTo method which property to set.
        /// </summary>
        private void AddOutlineColorMenu(ContextMenuStrip cms)
        {
            AssemblyEventArgs tsmi = new AssemblyEventArgs();
            tsmi.Image = LoadIcon(cmOutlineColor);
            AddColorItems(tsmi, cmOutlineColor);
            int x = cms.Items.Add(tsmi);
        }

        private void AddFillColorMenu(ContextMenuStrip cms)
        {
            AssemblyEventArgs tsmi = new AssemblyEventArgs();
            tsmi.Image = LoadIcon(cmFillColor);
            AddColorItems(tsmi, cmFillColor);
            int x = cms.Items.Add(tsmi);
        }

        private void AddTextColorMenu(ContextMenuStrip cms)
        {
            AssemblyEventArgs tsmi = new AssemblyEventArgs();
            tsmi.Image = LoadIcon(cmTextColor);
            AddColorItems(tsmi, cmTextColor);
            int x = cms.Items.Add(tsmi);
        }

        /// <summary>
        /// The MemoryStack item receives the underlying annotation rather than the visual wrapper.
        /// No Click handler or Tag is set here, so MenuItem_Click never sees this item.
        /// </summary>
        private void AddContentsMenu(ContextMenuStrip cms)
        {
            AssemblyEventArgs tsmi = new AssemblyEventArgs();
            tsmi.Image = LoadIcon(cmContents);
            MemoryStack contentsItem = new MemoryStack(m_ActiveVisualAnnotation.Annotation);
            int x = tsmi.DropDownItems.Add(contentsItem);
            cms.Items.Add(tsmi);
        }

        /// <summary>
        /// The icon resource name is sourceRef plus the icon value, and the same value string is
        /// stored in Tag[2] to become the annotation's IconName.
        /// </summary>
        private void AddTextIconItem(ToolStripMenuItem tsmi, string cm, string sourceRef, string value)
        {
            AssemblyEventArgs l = new AssemblyEventArgs(true);
            l.Image = LoadIcon(sourceRef + value);
            l.Click += new EventHandler(MenuItem_Click);
            l.Tag = new object[] { m_ActiveVisualAnnotation, cm, value };
            int x = tsmi.DropDownItems.Add(l);
        }

        /// <summary>
        /// Builds a parent whose icon shows the annotation's current icon, with one child per name
        /// in iconNames.
        /// </summary>
        private void AddTextIconMenu(ContextMenuStrip cms)
        {
            // srcRef is the shared resource prefix. Each child's icon is srcRef + name, so every
            // name below must have a matching embedded image.
            string srcRef = NetworkStack.RebuildFunction(4124);
            string value = "Note";
            // This as-cast is reached only from BuildTextMenu, for Text annotations.
            PdfVisualTextAnnotation tx = m_ActiveVisualAnnotation as PdfVisualTextAnnotation;

            // There are 15 entries. Each entry is both the value applied on click and the suffix
            // of its icon resource, so list order is menu order.
            string[] iconNames = new string[]
            {
                "Check",
                "Circle",
                "Comment",
                "Cross",
                NetworkStack.RebuildFunction(4228),
                "Insert",
                "Key",
                NetworkStack.RebuildFunction(4253),
                "Note",
                NetworkStack.RebuildFunction(4303),
                NetworkStack.RebuildFunction(4322),
                NetworkStack.RebuildFunction(4278),
                "Star",
                NetworkStack.RebuildFunction(4213),
                "Right Arrow"
            };

            // Array.IndexOf uses default string equality, which is exact and case-sensitive. An
            // IconName of "note" does not match, so the parent keeps the "Note" icon.
            if (Array.IndexOf(iconNames, tx.IconName) >= 0)
            {
                value = tx.IconName;
            }

            // The parent icon reflects the current or default value, while the children always
            // cover the full list regardless of the current icon.
            AssemblyEventArgs tsmi = new AssemblyEventArgs();
            tsmi.Image = LoadIcon(srcRef + value);
            foreach (string iconName in iconNames)
            {
                AddTextIconItem(tsmi, cmIcon, srcRef, iconName);
            }
            int x = cms.Items.Add(tsmi);
        }

        /// <summary>
        /// Same pattern as AddTextIconItem. The value later becomes StampName in
        /// ApplyToRubberStamp.
        /// </summary>
        private void AddStampItem(ToolStripMenuItem tsmi, string cm, string sourceRef, string value)
        {
            AssemblyEventArgs l = new AssemblyEventArgs(true);
            l.Image = LoadIcon(sourceRef + value);
            l.Click += new EventHandler(MenuItem_Click);
            l.Tag = new object[] { m_ActiveVisualAnnotation, cm, value };
            tsmi.DropDownItems.Add(l);
        }

        /// <summary>
        /// There are 14 stamp names. The parent shows the current stamp if it is listed, otherwise
        /// "Draft".
        /// </summary>
        private void AddStampMenu(ContextMenuStrip cms)
        {
            string sourceRef = NetworkStack.RebuildFunction(4383);
            string stampValue = "Draft";
            // This as-cast is reached only from BuildRubberStampMenu, for RubberStamp annotations.
            PdfVisualRubberStampAnnotation tx = m_ActiveVisualAnnotation as PdfVisualRubberStampAnnotation;

            string[] stampNames = new string[]
            {
                "Approved",
                NetworkStack.RebuildFunction(4442),
                "Confidential",
                "Departmental",
                "Draft",
                "Experimental",
                NetworkStack.RebuildFunction(4546),
                "Final",
                NetworkStack.RebuildFunction(4561),
                NetworkStack.RebuildFunction(4582),
                NetworkStack.RebuildFunction(4615),
                NetworkStack.RebuildFunction(4638),
                NetworkStack.RebuildFunction(4451),
                NetworkStack.RebuildFunction(4677)
            };

            // The match is exact and case-sensitive. Any unlisted StampName leaves the parent icon
            // at the default, while the annotation itself is unchanged.
            if (Array.IndexOf(stampNames, tx.StampName) >= 0)
            {
                stampValue = tx.StampName;
            }

            AssemblyEventArgs tsmi = new AssemblyEventArgs();
            tsmi.Image = LoadIcon(sourceRef + stampValue);
            foreach (string stampName in stampNames)
            {
                // Stamps reuse cmIcon as their command key. Dispatch on annotation type sends the
                // value to StampName instead of IconName.
                AddStampItem(tsmi, cmIcon, sourceRef, stampName);
            }
            int x = cms.Items.Add(tsmi);
        }

        /// <summary>
        /// The same integer drives the label and the applied value. 30 shows "30%" and ApplyTo
        /// turns it into 0.3.
        /// </summary>
        private void AddOpacityItem(ToolStripMenuItem tsmi, string cm, int numVal)
        {
            OutlineTree ol = new OutlineTree(numVal);
            ol.Text = string.Format("{0}%", numVal);
            ol.Click += new EventHandler(MenuItem_Click);
            ol.Tag = new object[] { m_ActiveVisualAnnotation, cm, numVal };
            int x = tsmi.DropDownItems.Add(ol);
        }

        /// <summary>
        /// There are eleven steps from 0 to 100 in tens. 0 gives an opacity of 0.0.
        /// </summary>
        private void AddOpacityMenu(ContextMenuStrip cms)
        {
            AssemblyEventArgs tsmi = new AssemblyEventArgs();
            tsmi.Image = LoadIcon(cmOpacity);
            AddOpacityItem(tsmi, cmOpacity, 0);
            AddOpacityItem(tsmi, cmOpacity, 10);
            AddOpacityItem(tsmi, cmOpacity, 20);
            AddOpacityItem(tsmi, cmOpacity, 30);
            AddOpacityItem(tsmi, cmOpacity, 40);
            AddOpacityItem(tsmi, cmOpacity, 50);
            AddOpacityItem(tsmi, cmOpacity, 60);
            AddOpacityItem(tsmi, cmOpacity, 70);
            AddOpacityItem(tsmi, cmOpacity, 80);
            AddOpacityItem(tsmi, cmOpacity, 90);
            AddOpacityItem(tsmi, cmOpacity, 100);
            int x = cms.Items.Add(tsmi);
        }

        /// <summary>
        /// All five style items get the same Text from one call. They differ only through the
        /// DashStyle passed to the AssistantLayout constructor and stored in Tag[2].
        /// </summary>
        private void AddBorderStyleItem(ToolStripMenuItem tsmi, string cm, DashStyle lineStyle)
        {
            AssistantLayout sl = new AssistantLayout(lineStyle);
            sl.Text = NetworkStack.RebuildFunction(4720);
            sl.Click += new EventHandler(MenuItem_Click);
            sl.Tag = new object[] { m_ActiveVisualAnnotation, cm, lineStyle };
            int x = tsmi.DropDownItems.Add(sl);
        }

        /// <summary>
        /// The order is Solid, Dash, DashDot, DashDotDot, Dot. Every non-Solid choice leads ApplyTo
        /// to compute a dash array through GetDashPattern.
        /// </summary>
        private void AddBorderStyleMenu(ContextMenuStrip cms)
        {
            AssemblyEventArgs tsmi = new AssemblyEventArgs();
            tsmi.Image = LoadIcon(cmBorderStyle);
            AddBorderStyleItem(tsmi, cmBorderStyle, DashStyle.Solid);
            AddBorderStyleItem(tsmi, cmBorderStyle, DashStyle.Dash);
            AddBorderStyleItem(tsmi, cmBorderStyle, DashStyle.DashDot);
            AddBorderStyleItem(tsmi, cmBorderStyle, DashStyle.DashDotDot);
            AddBorderStyleItem(tsmi, cmBorderStyle, DashStyle.Dot);
            int x = cms.Items.Add(tsmi);
        }

        /// <summary>
        /// This uses the same Text source as the border-style items. The width integer goes to the
        /// StreamConverter constructor and into Tag[2].
        /// </summary>
        private void AddBorderWidthItem(ToolStripMenuItem tsmi, string cm, int borderWidth)
        {
            StreamConverter sl = new StreamConverter(borderWidth);
            sl.Text = NetworkStack.RebuildFunction(4720);
            sl.Click += new EventHandler(MenuItem_Click);
            sl.Tag = new object[] { m_ActiveVisualAnnotation, cm, borderWidth };
            int x = tsmi.DropDownItems.Add(sl);
        }

        /// <summary>
        /// Widths are 1 to 5. The chosen integer is assigned directly as the border width by the
        /// ApplyTo methods.
        /// </summary>
        private void AddBorderWidthMenu(ContextMenuStrip cms)
        {
            AssemblyEventArgs tsmi = new AssemblyEventArgs();
            tsmi.Image = LoadIcon(cmBorderWidth);
            AddBorderWidthItem(tsmi, cmBorderWidth, 1);
            AddBorderWidthItem(tsmi, cmBorderWidth, 2);
            AddBorderWidthItem(tsmi, cmBorderWidth, 3);
            AddBorderWidthItem(tsmi, cmBorderWidth, 4);
            AddBorderWidthItem(tsmi, cmBorderWidth, 5);
            int x = cms.Items.Add(tsmi);
        }

        /// <summary>
        /// Adds three separate top-level parents in a fixed order: style, width, outline color.
        /// </summary>
        private void AddBorderMenus(ContextMenuStrip cms)
        {
            AddBorderStyleMenu(cms);
            AddBorderWidthMenu(cms);
            AddOutlineColorMenu(cms);
        }

        /// <summary>
        /// The icon name appends the number to the constant, so intensity 1 looks up
        /// "CloudIntensity1" plus the resolution suffix.
        /// </summary>
        private void AddCloudIntensityItem(ToolStripMenuItem tsmi, string cm, int intensity)
        {
            AssemblyEventArgs l = new AssemblyEventArgs();
            l.Image = LoadIcon(cmCloudIntensity + intensity.ToString());
            l.Click += new EventHandler(MenuItem_Click);
            l.Tag = new object[] { m_ActiveVisualAnnotation, cm, intensity };
            int x = tsmi.DropDownItems.Add(l);
        }

        /// <summary>
        /// Only intensities 1 and 2 are offered. Each is stored as an int and assigned unchanged to
        /// the cloud annotation's Intensity.
        /// </summary>
        private void AddCloudIntensityMenu(ContextMenuStrip cms)
        {
            AssemblyEventArgs tsmi = new AssemblyEventArgs();
            tsmi.Image = LoadIcon(cmCloudIntensity);
            AddCloudIntensityItem(tsmi, cmCloudIntensity, 1);
            AddCloudIntensityItem(tsmi, cmCloudIntensity, 2);
            int x = cms.Items.Add(tsmi);
        }

        /// <summary>
        /// The Tag value is null. ApplyToFileAttachment opens a file dialog and reads the chosen
        /// file into Payload.
        /// </summary>
        private void AddUploadDocumentItem(ContextMenuStrip cms)
        {
            AssemblyEventArgs tsmi = new AssemblyEventArgs();
            tsmi.Image = LoadIcon(cmUploadDocument);
            tsmi.Click += new EventHandler(MenuItem_Click);
            tsmi.Tag = new object[] { m_ActiveVisualAnnotation, cmUploadDocument, null };
            cms.Items.Add(tsmi);
        }

        /// <summary>
        /// The Tag value is null. ApplyToFileAttachment writes the current Payload to a user-chosen
        /// file.
        /// </summary>
        private void AddDownloadDocumentItem(ContextMenuStrip cms)
        {
            AssemblyEventArgs tsmi = new AssemblyEventArgs();
            tsmi.Image = LoadIcon(cmDownloadDocument);
            tsmi.Click += new EventHandler(MenuItem_Click);
            tsmi.Tag = new object[] { m_ActiveVisualAnnotation, cmDownloadDocument, null };
            int x = cms.Items.Add(tsmi);
        }

        /// <summary>
        /// Same pattern as the text-icon items. The value string becomes the file attachment's
        /// IconName.
        /// </summary>
        private void AddFileIconItem(ToolStripMenuItem tsmi, string cm, string sourceRef, string value)
        {
            AssemblyEventArgs l = new AssemblyEventArgs(true);
            l.Image = LoadIcon(sourceRef + value);
            l.Click += new EventHandler(MenuItem_Click);
            l.Tag = new object[] { m_ActiveVisualAnnotation, cm, value };
            int x = tsmi.DropDownItems.Add(l);
        }

        /// <summary>
        /// Offers four file-attachment icons. The default value is the same call result as the
        /// list's second entry.
        /// </summary>
        private void AddFileIconMenu(ContextMenuStrip cms)
        {
            string srcRef = NetworkStack.RebuildFunction(4860);
            string value = NetworkStack.RebuildFunction(4897);
            // This as-cast is reached only from BuildFileAttachmentMenu, for FileAttachment
            // annotations.
            PdfVisualFileAttachmentAnnotation fa = m_ActiveVisualAnnotation as PdfVisualFileAttachmentAnnotation;

            string[] iconNames = new string[]
            {
                NetworkStack.RebuildFunction(4916),
                NetworkStack.RebuildFunction(4897),
                NetworkStack.RebuildFunction(4927),
                NetworkStack.RebuildFunction(4942)
            };

            string iconName = fa.IconName;
            // An exact match replaces the default. Any other current IconName leaves the parent
            // showing the default icon.
            if (Array.IndexOf(iconNames, iconName) >= 0)
            {
                value = iconName;
            }

            AssemblyEventArgs tsmi = new AssemblyEventArgs();
            tsmi.Image = LoadIcon(srcRef + value);
            foreach (string name in iconNames)
            {
                AddFileIconItem(tsmi, cmIcon, srcRef, name);
            }
            int x = cms.Items.Add(tsmi);
        }

        /// <summary>
        /// Shared by the start and end menus, which differ through cm and sourceRef. ToString gives
        /// the enum member name, so OpenArrowLeft looks up sourceRef + "OpenArrowLeft".
        /// </summary>
        private void AddLineEndSymbolItem(ToolStripMenuItem tsmi, string cm, string sourceRef, PdfLineEndSymbol value)
        {
            AssemblyEventArgs l = new AssemblyEventArgs(true);
            l.Image = LoadIcon(sourceRef + value.ToString());
            l.Click += new EventHandler(MenuItem_Click);
            l.Tag = new object[] { m_ActiveVisualAnnotation, cm, value };
            int x = tsmi.DropDownItems.Add(l);
        }

        /// <summary>
        /// The parent icon shows the current start symbol only if it is one of the four offered.
        /// Any other symbol shows the None icon, and the annotation keeps its symbol.
        /// </summary>
        private void AddLineStartSymbolMenu(ContextMenuStrip cms)
        {
            // The start and end menus use different resource prefixes, so their icon sets are
            // looked up separately.
            string srcRef = NetworkStack.RebuildFunction(4949);
            PdfLineEndSymbol enumValue = PdfLineEndSymbol.None;
            string value = enumValue.ToString();
            PdfVisualLineAnnotation svla = m_ActiveVisualAnnotation as PdfVisualLineAnnotation;

            switch (svla.StartLineSymbol)
            {
                case PdfLineEndSymbol.None:
                case PdfLineEndSymbol.OpenArrowLeft:
                case PdfLineEndSymbol.OpenArrowRight:
                case PdfLineEndSymbol.ClosedArrowLeft:
                    value = svla.StartLineSymbol.ToString();
                    break;

            }

            AssemblyEventArgs tsmi = new AssemblyEventArgs();
            tsmi.Image = LoadIcon(srcRef + value);
            // Children are added in the order ClosedArrowLeft, None, OpenArrowLeft,
            // OpenArrowRight, each tagged with cmLineStartSymbol.
            AddLineEndSymbolItem(tsmi, cmLineStartSymbol, srcRef, PdfLineEndSymbol.ClosedArrowLeft);
            AddLineEndSymbolItem(tsmi, cmLineStartSymbol, srcRef, PdfLineEndSymbol.None);
            AddLineEndSymbolItem(tsmi, cmLineStartSymbol, srcRef, PdfLineEndSymbol.OpenArrowLeft);
            AddLineEndSymbolItem(tsmi, cmLineStartSymbol, srcRef, PdfLineEndSymbol.OpenArrowRight);
            int x = cms.Items.Add(tsmi);
        }

        /// <summary>
        /// Mirrors AddLineStartSymbolMenu but reads EndLineSymbol and tags items with
        /// cmLineEndSymbol.
        /// </summary>
        private void AddLineEndSymbolMenu(ContextMenuStrip cms)
        {
            string srcRef = NetworkStack.RebuildFunction(5011);
            PdfLineEndSymbol enumValue = PdfLineEndSymbol.None;
            string value = enumValue.ToString();
            PdfVisualLineAnnotation svla = m_ActiveVisualAnnotation as PdfVisualLineAnnotation;

            switch (svla.EndLineSymbol)
            {
                case PdfLineEndSymbol.None:
                case PdfLineEndSymbol.OpenArrowLeft:
                case PdfLineEndSymbol.OpenArrowRight:
                case PdfLineEndSymbol.ClosedArrowLeft:
                    value = svla.EndLineSymbol.ToString();
                    break;

            }

            AssemblyEventArgs tsmi = new AssemblyEventArgs();
            tsmi.Image = LoadIcon(srcRef + value);
            AddLineEndSymbolItem(tsmi, cmLineEndSymbol, srcRef, PdfLineEndSymbol.ClosedArrowLeft);
            AddLineEndSymbolItem(tsmi, cmLineEndSymbol, srcRef, PdfLineEndSymbol.None);
            AddLineEndSymbolItem(tsmi, cmLineEndSymbol, srcRef, PdfLineEndSymbol.OpenArrowLeft);
            AddLineEndSymbolItem(tsmi, cmLineEndSymbol, srcRef, PdfLineEndSymbol.OpenArrowRight);
            int x = cms.Items.Add(tsmi);
        }

        /// <summary>
        /// Single Click handler for every tagged item. It unpacks Tag and routes the command to the
        /// ApplyTo method for the annotation's type.
        /// </summary>
        private void MenuItem_Click(object sender, EventArgs e)
        {
            // Every item that reaches here was built in this class with an object[] Tag of three
            // elements: the annotation, the command and the value.
            object[] tag = (sender as ToolStripItem).Tag as object[];

            // The annotation comes from the Tag captured at build time, not from
            // m_ActiveVisualAnnotation.
            PdfVisualAnnotation activeVisualAnnotation = tag[0] as PdfVisualAnnotation;
            string cm = tag[1] as string;
            object reference = tag[2];

            // Delete is handled before the type switch so it works for every type. C# == on
            // strings compares values.
            if (cm == cmDeleteAnnotation)
            {
                // Passes the annotation to the view held in m_PdfView at click time, then returns
                // without any type-specific handling.
                m_PdfView.FindTreeNode(activeVisualAnnotation);
                return;
            }


            // Mirrors IncreaseTemplate's switch. A command the chosen ApplyTo method has no case
            // for falls through with no effect.
            switch (activeVisualAnnotation.Annotation.Type)
            {
                case PdfAnnotationType.Circle:
                    ApplyToCircle(activeVisualAnnotation as PdfVisualCircleAnnotation, cm, reference);
                    break;

                case PdfAnnotationType.FileAttachment:
                    ApplyToFileAttachment(activeVisualAnnotation as PdfVisualFileAttachmentAnnotation, cm, reference);
                    break;

                case PdfAnnotationType.FreeText:
                    ApplyToFreeText(activeVisualAnnotation as PdfVisualFreeTextAnnotation, cm, reference);
                    break;

                case PdfAnnotationType.Ink:
                    ApplyToInk(activeVisualAnnotation as PdfVisualInkAnnotation, cm, reference);
                    break;

                case PdfAnnotationType.Line:
                    ApplyToLine(activeVisualAnnotation as PdfVisualLineAnnotation, cm, reference);
                    break;

                case PdfAnnotationType.Link:
                    ApplyToLink(activeVisualAnnotation as PdfVisualLinkAnnotation, cm, reference);
                    break;

                case PdfAnnotationType.Polygon:
                case PdfAnnotationType.Polyline:
                case PdfAnnotationType.CloudPolygon:
                    // All three polygon-like types are cast to PdfVisualPolylineAnnotation, so one
                    // method serves them.
                    ApplyToPolygon(activeVisualAnnotation as PdfVisualPolylineAnnotation, cm, reference);
                    break;

                case PdfAnnotationType.RubberStamp:
                    ApplyToRubberStamp(activeVisualAnnotation as PdfVisualRubberStampAnnotation, cm, reference);
                    break;

                case PdfAnnotationType.Square:
                case PdfAnnotationType.CloudSquare:
                    ApplyToSquare(activeVisualAnnotation as PdfVisualSquareAnnotation, cm, reference);
                    break;

                case PdfAnnotationType.Text:
                    ApplyToText(activeVisualAnnotation as PdfVisualTextAnnotation, cm, reference);
                    break;

                case PdfAnnotationType.Widget:
                    ApplyToWidget(activeVisualAnnotation as MivaFen.View.Forms.PdfVisualFieldWidget, cm, reference);
                    break;

            }


        }

        /// <summary>
        /// Border commands read the current Border, create one if it is null, modify it, and assign
        /// it back through the setter.
        /// </summary>
        private void ApplyToCircle(PdfVisualCircleAnnotation pdfVisAnnot, string cm, object value)
        {
            PdfAnnotationBorder annotBorder = null;


            switch (cm)
            {


                case cmBorderStyle:
                    // Tag[2] holds a boxed DashStyle for this command, so the unbox cast matches.
                    DashStyle style = (DashStyle)value;
                    annotBorder = pdfVisAnnot.Border;

                    if (annotBorder == null)
                        annotBorder = new PdfAnnotationBorder();

                    // Solid sets only Style, so a DashPattern set earlier stays on the border
                    // object.
                    switch (style)
                    {
                        case DashStyle.Solid:
                            annotBorder.Style = PdfAnnotationBorderStyle.Solid;
                            break;
                        case DashStyle.Dash:
                        case DashStyle.DashDot:
                        case DashStyle.DashDotDot:
                        case DashStyle.Dot:
                            annotBorder.Style = PdfAnnotationBorderStyle.Dashed;
                            // The pattern uses the border's width at this moment. With width 3,
                            // Dash gives {9, 12}, and a later width change does not recompute it.
                            annotBorder.DashPattern = GetDashPattern(style, annotBorder.Width);
                            break;
                    }

                    // Assigning back covers the case where a new PdfAnnotationBorder was created
                    // above.
                    pdfVisAnnot.Border = annotBorder;
                    break;

                case cmBorderWidth:
                    int lineWidth = (int)value;
                    annotBorder = pdfVisAnnot.Border;

                    if (annotBorder == null)
                        annotBorder = new PdfAnnotationBorder();

                    // The value is one of 1 to 5 from AddBorderWidthMenu.
                    annotBorder.Width = lineWidth;

                    pdfVisAnnot.Border = annotBorder;
                    break;

                case cmOutlineColor:
                    Color lineColor = (Color)value;

                    annotBorder = pdfVisAnnot.Border;

                    if (annotBorder == null)
                        annotBorder = new PdfAnnotationBorder();

                    // Only R, G and B are copied, and alpha is dropped. Color.Teal becomes (0,
                    // 128, 128).
                    annotBorder.Color = new PdfRgbColor(lineColor.R, lineColor.G, lineColor.B);

                    pdfVisAnnot.Border = annotBorder;
                    break;
                case cmFillColor:
                    Color fillColor = (Color)value;

                    pdfVisAnnot.InteriorColor = new PdfRgbColor(fillColor.R, fillColor.G, fillColor.B);

                    break;

                case cmOpacity:

                    // Division by 100.0 keeps the result fractional. 70 becomes 0.7, where integer
                    // division would give 0.
                    double opacity = ((int)value) / 100.0;

                    pdfVisAnnot.Opacity = opacity;

                    break;

            }
        }

        /// <summary>
        /// Outline color is set directly on OutlineColor. This type has no border object to read
        /// and write back.
        /// </summary>
        private void ApplyToFileAttachment(PdfVisualFileAttachmentAnnotation pdfVisAnnot, string cm, object value)
        {
            switch (cm)
            {
                case cmOutlineColor:
                    Color lineColor = (Color)value;
                    pdfVisAnnot.OutlineColor = new PdfRgbColor(lineColor.R, lineColor.G, lineColor.B);

                    break;
                case cmFillColor:
                    Color fillColor = (Color)value;

                    pdfVisAnnot.InteriorColor = new PdfRgbColor(fillColor.R, fillColor.G, fillColor.B);
                    break;

                case cmOpacity:

                    double opacity = ((int)value) / 100.0;

                    pdfVisAnnot.Opacity = opacity;

                    break;

                case cmIcon:
                    // The value is one of the four names from AddFileIconMenu.
                    pdfVisAnnot.IconName = (string)value;
                    break;
                case cmDownloadDocument:


                    // Create an instance of the SaveFileDialog class 

                    SaveFileDialog saveFileDlg = new SaveFileDialog();

                    // The same filter string is used for the save and open dialogs.
                    saveFileDlg.Filter = NetworkStack.RebuildFunction(5065);

                    // Pre-fills the stored file name. A null FileName becomes an empty box.
                    saveFileDlg.FileName = pdfVisAnnot.FileName != null ? pdfVisAnnot.FileName : "";

                    // Nothing is written unless the user confirms with OK.
                    if (saveFileDlg.ShowDialog() == DialogResult.OK)
                    {

                        try
                        {
                            // Writes the Payload bytes unchanged. File.WriteAllBytes replaces any
                            // existing file at that path.
                            System.IO.File.WriteAllBytes(saveFileDlg.FileName, pdfVisAnnot.Payload);
                        }
                        catch (Exception ex)
                        {
                            // A failure is written to the console only. No message is shown and
                            // the annotation is not changed.
                            Console.WriteLine(NetworkStack.RebuildFunction(5080) + ex.ToString());
                        }
                    }
                    break;
                case cmUploadDocument:


                    OpenFileDialog openFileDlg = new OpenFileDialog();

                    openFileDlg.Filter = NetworkStack.RebuildFunction(5065);
                    // Only a confirmed dialog replaces the attachment. Cancel leaves Payload and
                    // FileName as they were.
                    if (openFileDlg.ShowDialog() == DialogResult.OK)
                    {
                        try
                        {
                            // Payload is assigned before FileName. If ReadAllBytes throws, neither
                            // property changes.
                            pdfVisAnnot.Payload = System.IO.File.ReadAllBytes(openFileDlg.FileName);
                            // Only the file name is kept: dir\report.pdf becomes report.pdf.
                            pdfVisAnnot.FileName = System.IO.Path.GetFileName(openFileDlg.FileName);
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(NetworkStack.RebuildFunction(5141) + ex.ToString());
                       }
                    }

                    break;

            }
        }

        /// <summary>
        /// Width and colors are set as separate properties, with no border object. Only the four
        /// commands from BuildFreeTextMenu are handled.
        /// </summary>
        private void ApplyToFreeText(PdfVisualFreeTextAnnotation pdfVisAnnot, string cm, object value)
        {
            switch (cm)
            {
                case cmBorderWidth:
                    pdfVisAnnot.BorderWidth = (int)value;
                    break;

                case cmOutlineColor:
                    Color lineColor = (Color)value;
                    pdfVisAnnot.BorderColor = new PdfRgbColor(lineColor.R, lineColor.G, lineColor.B);
                    break;

                case cmFillColor:
                    Color fillColor = (Color)value;
                    pdfVisAnnot.InteriorColor = new PdfRgbColor(fillColor.R, fillColor.G, fillColor.B);
                    break;

                case cmTextColor:
                    Color textColor = (Color)value;
                    pdfVisAnnot.TextColor = new PdfRgbColor(textColor.R, textColor.G, textColor.B);
                    break;
            }
        }

        /// <summary>
        /// Same read-modify-write pattern as ApplyToCircle, but the border object lives in the Ink
        /// property.
        /// </summary>
        private void ApplyToInk(PdfVisualInkAnnotation pdfVisAnnot, string cm, object value)
        {
            PdfAnnotationBorder annotBorder = null;


            switch (cm)
            {


                case cmBorderStyle:
                    DashStyle style = (DashStyle)value;
                    annotBorder = pdfVisAnnot.Ink;

                    if (annotBorder == null)
                        annotBorder = new PdfAnnotationBorder();

                    switch (style)
                    {
                        case DashStyle.Solid:
                            annotBorder.Style = PdfAnnotationBorderStyle.Solid;
                            break;
                        case DashStyle.Dash:
                        case DashStyle.DashDot:
                        case DashStyle.DashDotDot:
                        case DashStyle.Dot:
                            annotBorder.Style = PdfAnnotationBorderStyle.Dashed;
                            // The width comes from the Ink border, so a never-set border
                            // contributes its default width.
                            annotBorder.DashPattern = GetDashPattern(style, annotBorder.Width);
                            break;
                    }

                    pdfVisAnnot.Ink = annotBorder;
                    break;

                case cmBorderWidth:
                    int lineWidth = (int)value;
                    annotBorder = pdfVisAnnot.Ink;

                    if (annotBorder == null)
                        annotBorder = new PdfAnnotationBorder();

                    annotBorder.Width = lineWidth;

                    pdfVisAnnot.Ink = annotBorder;
                    break;

                case cmOutlineColor:
                    Color lineColor = (Color)value;

                    annotBorder = pdfVisAnnot.Ink;

                    if (annotBorder == null)
                        annotBorder = new PdfAnnotationBorder();

                    annotBorder.Color = new PdfRgbColor(lineColor.R, lineColor.G, lineColor.B);

                    pdfVisAnnot.Ink = annotBorder;
                    break;

                case cmOpacity:

                    double opacity = ((int)value) / 100.0;

                    pdfVisAnnot.Opacity = opacity;

                    break;

            }
        }

        /// <summary>
        /// Border commands go through the Line property. Two extra cases store the start and end
        /// symbols chosen from the symbol menus.
        /// </summary>
        private void ApplyToLine(PdfVisualLineAnnotation pdfVisAnnot, string cm, object value)
        {
            PdfAnnotationBorder annotBorder = null;

            switch (cm)
            {
                case cmBorderStyle:
                    DashStyle style = (DashStyle)value;
                    annotBorder = pdfVisAnnot.Line;

                    if (annotBorder == null)
                        annotBorder = new PdfAnnotationBorder();

                    switch (style)
                    {
                        case DashStyle.Solid:
                            annotBorder.Style = PdfAnnotationBorderStyle.Solid;
                            break;
                        case DashStyle.Dash:
                        case DashStyle.DashDot:
                        case DashStyle.DashDotDot:
                        case DashStyle.Dot:
                            annotBorder.Style = PdfAnnotationBorderStyle.Dashed;
                            annotBorder.DashPattern = GetDashPattern(style, annotBorder.Width);
                            break;
                    }

                    pdfVisAnnot.Line = annotBorder;
                    break;

                case cmBorderWidth:
                    int lineWidth = (int)value;
                    annotBorder = pdfVisAnnot.Line;

                    if (annotBorder == null)
                        annotBorder = new PdfAnnotationBorder();

                    annotBorder.Width = lineWidth;

                    pdfVisAnnot.Line = annotBorder;
                    break;

                case cmOutlineColor:
                    Color lineColor = (Color)value;

                    annotBorder = pdfVisAnnot.Line;

                    if (annotBorder == null)
                        annotBorder = new PdfAnnotationBorder();

                    annotBorder.Color = new PdfRgbColor(lineColor.R, lineColor.G, lineColor.B);

                    pdfVisAnnot.Line = annotBorder;
                    break;
                case cmFillColor:
                    Color fillColor = (Color)value;

                    pdfVisAnnot.InteriorColor = new PdfRgbColor(fillColor.R, fillColor.G, fillColor.B);
                    break;

                case cmOpacity:

                    double opacity = ((int)value) / 100.0;

                    pdfVisAnnot.Opacity = opacity;

                    break;
                case cmLineStartSymbol:
                    // Tag[2] holds a boxed PdfLineEndSymbol from AddLineEndSymbolItem.
                    PdfLineEndSymbol enumValue = (PdfLineEndSymbol)value;
                    pdfVisAnnot.StartLineSymbol = enumValue;
                    break;
                case cmLineEndSymbol:
                    PdfLineEndSymbol enumValue2 = (PdfLineEndSymbol)value;
                    pdfVisAnnot.EndLineSymbol = enumValue2;
                    break;
            }
        }

        /// <summary>
        /// Handles only the three border commands that BuildLinkMenu offers, using the Border
        /// read-modify-write pattern.
        /// </summary>
        private void ApplyToLink(PdfVisualLinkAnnotation pdfVisAnnot, string cm, object value)
        {
            PdfAnnotationBorder annotBorder = null;

            switch (cm)
            {
                case cmBorderStyle:
                    DashStyle style = (DashStyle)value;
                    annotBorder = pdfVisAnnot.Border;

                    if (annotBorder == null)
                        annotBorder = new PdfAnnotationBorder();

                    switch (style)
                    {
                        case DashStyle.Solid:
                            annotBorder.Style = PdfAnnotationBorderStyle.Solid;
                            break;
                        case DashStyle.Dash:
                        case DashStyle.DashDot:
                        case DashStyle.DashDotDot:
                        case DashStyle.Dot:
                            annotBorder.Style = PdfAnnotationBorderStyle.Dashed;
                            annotBorder.DashPattern = GetDashPattern(style, annotBorder.Width);
                            break;
                    }

                    pdfVisAnnot.Border = annotBorder;
                    break;

                case cmBorderWidth:
                    int lineWidth = (int)value;
                    annotBorder = pdfVisAnnot.Border;

                    if (annotBorder == null)
                        annotBorder = new PdfAnnotationBorder();

                    annotBorder.Width = lineWidth;

                    pdfVisAnnot.Border = annotBorder;
                    break;

                case cmOutlineColor:
                    Color lineColor = (Color)value;

                    annotBorder = pdfVisAnnot.Border;

                    if (annotBorder == null)
                        annotBorder = new PdfAnnotationBorder();

                    annotBorder.Color = new PdfRgbColor(lineColor.R, lineColor.G, lineColor.B);

                    pdfVisAnnot.Border = annotBorder;
                    break;
            }
        }
        
        /// <summary>
        /// Serves Polygon, Polyline and CloudPolygon. Only the intensity case needs the cloud
        /// subtype.
        /// </summary>
        private void ApplyToPolygon(PdfVisualPolylineAnnotation pdfVisAnnot, string cm, object value)
        {
            PdfAnnotationBorder annotBorder = null;

            switch (cm)
            {
                case cmBorderStyle:
                    DashStyle style = (DashStyle)value;
                    annotBorder = pdfVisAnnot.Border;

                    if (annotBorder == null)
                        annotBorder = new PdfAnnotationBorder();

                    switch (style)
                    {
                        case DashStyle.Solid:
                            annotBorder.Style = PdfAnnotationBorderStyle.Solid;
                            break;
                        case DashStyle.Dash:
                        case DashStyle.DashDot:
                        case DashStyle.DashDotDot:
                        case DashStyle.Dot:
                            annotBorder.Style = PdfAnnotationBorderStyle.Dashed;
                            annotBorder.DashPattern = GetDashPattern(style, annotBorder.Width);
                            break;
                    }

                    pdfVisAnnot.Border = annotBorder;
                    break;

                case cmBorderWidth:
                    int lineWidth = (int)value;
                    annotBorder = pdfVisAnnot.Border;

                    if (annotBorder == null)
                        annotBorder = new PdfAnnotationBorder();

                    annotBorder.Width = lineWidth;

                    pdfVisAnnot.Border = annotBorder;
                    break;

                case cmOutlineColor:
                    Color lineColor = (Color)value;

                    annotBorder = pdfVisAnnot.Border;

                    if (annotBorder == null)
                        annotBorder = new PdfAnnotationBorder();

                    annotBorder.Color = new PdfRgbColor(lineColor.R, lineColor.G, lineColor.B);

                    pdfVisAnnot.Border = annotBorder;
                    break;
                case cmFillColor:
                    Color fillColor = (Color)value;

                    pdfVisAnnot.InteriorColor = new PdfRgbColor(fillColor.R, fillColor.G, fillColor.B);

                    break;

                case cmOpacity:

                    double opacity = ((int)value) / 100.0;

                    pdfVisAnnot.Opacity = opacity;

                    break;
                case cmCloudIntensity:
                    // Only CloudPolygon menus offer cmCloudIntensity, so on that path the as-cast
                    // below meets a PdfVisualCloudPolygonAnnotation.
                    int intensity = (int)value;
                    (pdfVisAnnot as PdfVisualCloudPolygonAnnotation).Intensity = intensity;
                    break;

            }
        }
        
        /// <summary>
        /// Stamps have no interior color. Fill color goes to Color, and cmIcon sets StampName.
        /// </summary>
        private void ApplyToRubberStamp(PdfVisualRubberStampAnnotation pdfVisAnnot, string cm, object value)
        {
            switch (cm)
            {

                case cmFillColor:
                    Color fillColor = (Color)value;

                    pdfVisAnnot.Color = new PdfRgbColor(fillColor.R, fillColor.G, fillColor.B);
                    break;

                case cmOpacity:

                    double opacity = ((int)value) / 100.0;

                    pdfVisAnnot.Opacity = opacity;

                    break;
                case cmIcon:
                    // The value is one of the 14 names from AddStampMenu.
                    pdfVisAnnot.StampName = (string)value;
                    break;

            }
        }

        /// <summary>
        /// Serves Square and CloudSquare with the same Border read-modify-write pattern used for
        /// circles.
        /// </summary>
        private void ApplyToSquare(PdfVisualSquareAnnotation pdfVisAnnot, string cm, object value)
        {
            PdfAnnotationBorder annotBorder = null;

            switch (cm)
            {
                case cmBorderStyle:
                    DashStyle style = (DashStyle)value;
                    annotBorder = pdfVisAnnot.Border;

                    if (annotBorder == null)
                        annotBorder = new PdfAnnotationBorder();

                    switch (style)
                    {
                        case DashStyle.Solid:
                            annotBorder.Style = PdfAnnotationBorderStyle.Solid;
                            break;
                        case DashStyle.Dash:
                        case DashStyle.DashDot:
                        case DashStyle.DashDotDot:
                        case DashStyle.Dot:
                            annotBorder.Style = PdfAnnotationBorderStyle.Dashed;
                            annotBorder.DashPattern = GetDashPattern(style, annotBorder.Width);
                            break;
                    }

                    pdfVisAnnot.Border = annotBorder;
                    break;

                case cmBorderWidth:
                    int lineWidth = (int)value;
                    annotBorder = pdfVisAnnot.Border;

                    if (annotBorder == null)
                        annotBorder = new PdfAnnotationBorder();

                    annotBorder.Width = lineWidth;

                    pdfVisAnnot.Border = annotBorder;
                    break;

                case cmOutlineColor:
                    Color lineColor = (Color)value;

                    annotBorder = pdfVisAnnot.Border;

                    if (annotBorder == null)
                        annotBorder = new PdfAnnotationBorder();

                    annotBorder.Color = new PdfRgbColor(lineColor.R, lineColor.G, lineColor.B);

                    pdfVisAnnot.Border = annotBorder;
                    break;
                case cmFillColor:
                    Color fillColor = (Color)value;

                    pdfVisAnnot.InteriorColor = new PdfRgbColor(fillColor.R, fillColor.G, fillColor.B);

                    break;

                case cmOpacity:

                    double opacity = ((int)value) / 100.0;

                    pdfVisAnnot.Opacity = opacity;

                    break;
                case cmCloudIntensity:
                    // Only CloudSquare menus offer cmCloudIntensity, so on that path the as-cast
                    // below meets a PdfVisualCloudSquareAnnotation.
                    int intensity = (int)value;
                    (pdfVisAnnot as PdfVisualCloudSquareAnnotation).Intensity = intensity;
                    break;

            }
        }
        
        /// <summary>
        /// Handles the four commands BuildTextMenu offers, each through a direct property on the
        /// text annotation.
        /// </summary>
        private void ApplyToText(PdfVisualTextAnnotation pdfVisAnnot, string cm, object value)
        {
            switch (cm)
            {
                case cmOutlineColor:
                    Color lineColor = (Color)value;
                    pdfVisAnnot.OutlineColor = new PdfRgbColor(lineColor.R, lineColor.G, lineColor.B);

                    break;
                case cmFillColor:
                    Color fillColor = (Color)value;

                    pdfVisAnnot.InteriorColor = new PdfRgbColor(fillColor.R, fillColor.G, fillColor.B);
                    break;

                case cmOpacity:

                    double opacity = ((int)value) / 100.0;

                    pdfVisAnnot.Opacity = opacity;

                    break;

                case cmIcon:
                    pdfVisAnnot.IconName = (string)value;
                    break;
            }
        }

        /// <summary>
        /// Widgets expose border style, dash pattern, width and colors as separate properties, so
        /// no border object is read or written back.
        /// </summary>
        private void ApplyToWidget(MivaFen.View.Forms.PdfVisualFieldWidget pdfVisAnnot, string cm, object value)
        {
            DashStyle style;
            PdfAnnotationBorderStyle borderStyle = PdfAnnotationBorderStyle.Solid;
            double[] borderDashArray = null;


            switch (cm)
            {
                case cmBorderStyle:
                    style = (DashStyle)value;
                    borderStyle = PdfAnnotationBorderStyle.Solid;
                    // Starting from a null dash array means Solid clears any existing pattern
                    // here, unlike the ApplyTo methods that work through a border object.
                    borderDashArray = null;


                    switch (style)
                    {
                        case DashStyle.Solid:
                            borderStyle = PdfAnnotationBorderStyle.Solid;
                            break;
                        case DashStyle.Dash:
                        case DashStyle.DashDot:
                        case DashStyle.DashDotDot:
                        case DashStyle.Dot:
                            borderStyle = PdfAnnotationBorderStyle.Dashed;

                            // The widget's current BorderWidth scales the pattern. With width 2,
                            // Dot gives {0.1, 4}.
                            borderDashArray = GetDashPattern(style, pdfVisAnnot.BorderWidth);
                            break;
                    }
                    // Style and dash pattern are set together inside one BeginUpdate/EndUpdate
                    // pair, the only widget change here wrapped that way.
                    pdfVisAnnot.BeginUpdate();
                    pdfVisAnnot.BorderStyle = borderStyle;
                    pdfVisAnnot.BorderDashPattern = borderDashArray;
                    pdfVisAnnot.EndUpdate();

                    break;

                case cmBorderWidth:
                    int lineWidth = (int)value;

                    // The value is one of 1 to 5 from AddBorderWidthMenu.
                    pdfVisAnnot.BorderWidth = lineWidth;

                    break;

                case cmOutlineColor:
                    Color lineColor = (Color)value;


                    pdfVisAnnot.BorderColor = new PdfRgbColor(lineColor.R, lineColor.G, lineColor.B);
                    break;


                case cmFillColor:
                    Color fillColor = (Color)value;
                    // The fill color becomes the widget's BackgroundColor.
                    pdfVisAnnot.BackgroundColor = new PdfRgbColor(fillColor.R, fillColor.G, fillColor.B);
                    break;
            }


        }


        /// <summary>
        /// Returns alternating dash and gap lengths scaled by lineWidth, where 0.1 is a near-zero
        /// dash drawn as a dot. Solid, or any style not listed, returns null. With width 2,
        /// DashDotDot gives {6, 4, 0.1, 4, 0.1, 4}.
        /// </summary>
        private double[] GetDashPattern(DashStyle style, double lineWidth)
        {
            double[] dashPattern = null;

            switch (style)
            {
                case DashStyle.Dash:
                    dashPattern = new double[] { lineWidth * 3, lineWidth * 4 };
                    break;

                case DashStyle.DashDot:
                    // The pattern is dash 3w, gap 2w, dot, gap 2w. With width 1 this gives {3, 2,
                    // 0.1, 2}.
                    dashPattern = new double[] { lineWidth * 3, lineWidth * 2, .1, lineWidth * 2 };
                    break;

                case DashStyle.DashDotDot:
                    dashPattern = new double[] { lineWidth * 3, lineWidth * 2, .1, lineWidth * 2, .1, lineWidth * 2 };
                    break;

                case DashStyle.Dot:
                    dashPattern = new double[] { .1, lineWidth * 2 };
                    break;
            }


            return dashPattern;
        }

        /// <summary>
        /// Loads an embedded PNG whose name is the given base name plus a resolution-dependent
        /// suffix, then tags the bitmap with a DPI derived from m_Resolution.
        /// </summary>
        private Bitmap LoadIcon(string icoName)
        {
            string typeSrc = NetworkStack.RebuildFunction(5212);

            // There are three bands: below 149, from 149 to 198, and 199 or higher. m_Resolution
            // 150 selects the second suffix.
            if (m_Resolution < 149)
                typeSrc = NetworkStack.RebuildFunction(5212);
            else if (m_Resolution < 199)
                typeSrc = NetworkStack.RebuildFunction(5219);
            else
                typeSrc = NetworkStack.RebuildFunction(5226);

            // The resource name is the icon name, then the resolution suffix, then ".png", under
            // the fixed "MivaFen.View.Icons.ToolStripMenu." prefix. Every name passed to
            // LoadIcon, including the command constants and the list entries below, must match an
            // embedded resource in that form.
            icoName = icoName + typeSrc + ".png";

            using (Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("MivaFen.View.Icons.ToolStripMenu." + icoName))
            {
                // The arithmetic is integer before conversion to float. 150 gives 14400 / 100 =
                // 144, and 133 gives 12768 / 100 = 127.
                float r = 96 * m_Resolution / 100;
                Bitmap bm = (Bitmap)Image.FromStream(stream);
                // SetResolution changes only the DPI metadata. The pixel dimensions of the loaded
                // image stay the same.
                bm.SetResolution(r, r);
                return bm;
            }
        }
 

    }
}
