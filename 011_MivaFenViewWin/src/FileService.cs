/*
 * Builds a right-click menu for one annotation shown in a PDF document view, and applies whatever
 * option the user then clicks. InitializeContextMenu stores the view, the annotation and a scale
 * size in fields. It then adds submenus chosen by the annotation's type, and always ends with a
 * delete item. Each clickable item carries a Tag array of annotation, property key and value. All
 * items share onValueChangeClick, which either deletes through the stored view or dispatches by
 * type to a handler that maps the value onto the annotation's properties. Icons come from
 * getBitmap, which reads the stored size, so InitializeContextMenu must set the fields before any
 * item is built.
 */
namespace MivaFen.View.Win
{
	using System;
	using System.Windows.Forms;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using MivaFen.View.Annotations;
	using MivaFen.View.Forms;
	using MivaFen.Graphics;
	using MivaFen.Annotations;
	using System.Globalization;

	/// <summary>
	/// Holds the state of the most recent menu build. A later InitializeContextMenu call on the
	/// same instance replaces the view, annotation and size. Menus built earlier still edit the
	/// annotation in their own Tags, but delete through the newest stored view.
	/// </summary>
	internal class FileService
	{
		/// <summary>
		/// Property keys, one per editable setting or action. The Tag arrays and the handler
		/// switches use literal strings with this same text, so a key must match exactly, with the
		/// same case, in the builder that writes it and the handler that tests it.
		/// </summary>
		private const string DeleteProperty = "Delete";
		private const string ContentsProperty = "Contents";
		private const string OutlineColorProperty = "OutlineColor";
		private const string FillColorProperty = "FillColor";
		private const string TextColorProperty = "TextColor";
		private const string OpacityProperty = "Opacity";
		private const string IconNameProperty = "IconName";
		private const string BorderStyleProperty = "BorderStyle";
		private const string BorderWidthProperty = "BorderWidth";
		private const string CloudIntensityProperty = "CloudIntensity";
		private const string DownloadDocumentProperty = "DownloadDocument";
		private const string UploadDocumentProperty = "UploadDocument";
		private const string LineStartSymbolProperty = "LineStartSymbol";
		private const string LineEndSymbolProperty = "LineEndSymbol";

        /// <summary>
        /// Copied into element 0 of every Tag when an item is built, and read by the icon helpers
        /// to find the current icon, stamp or line symbol.
        /// </summary>
        private PdfVisualAnnotation annotation;
        /// <summary>
        /// Used only on the delete path, where the click handler asks the view to remove the
        /// annotation.
        /// </summary>
        private PdfDocumentView docView;
		/// <summary>
		/// Scale percentage, where 100 means normal size. getBitmap uses it to choose the 16, 24 or
		/// 32 pixel icon and to set the icon's DPI.
		/// </summary>
		private int size;

        /// <summary>
        /// Does no setup; the fields stay empty until InitializeContextMenu fills them.
        /// </summary>
        public FileService()
        {
        }

        /// <summary>
        /// Returns a new strip each call, so the caller owns it and shows it. Item order in the
        /// strip follows the order of the add calls in the chosen type-specific method, followed by
        /// delete.
        /// </summary>
        internal ContextMenuStrip InitializeContextMenu(PdfDocumentView docView, PdfVisualAnnotation annotation, int size)
        {
			// These three fields must be set before the switch, because every helper below reads
			// this.annotation for Tags and this.size through getBitmap.
			this.size = size;
			this.docView = docView;
			this.annotation = annotation;

			var menuStrip = new ContextMenuStrip();
			// Items are mostly icon-only, so the image margin is kept and the check margin hidden.
			menuStrip.ShowCheckMargin = false;
			menuStrip.ShowImageMargin = true;

            // A type not listed here adds nothing in this switch, so its menu holds only the
            // delete item.
            switch (annotation.Annotation.Type)
            {
                case PdfAnnotationType.Circle:
					showAddCircleMenuItems(menuStrip);
                    break;
                case PdfAnnotationType.FileAttachment:
					showAddFileMenuItems(menuStrip);
                    break;
                case PdfAnnotationType.FreeText:
                    showAddFreeTextMenuItems(menuStrip);
                    break;
                case PdfAnnotationType.Ink:
                    showAddInkMenuItems(menuStrip);
                    break;
				case PdfAnnotationType.Line:
					showAddLineMenuItems(menuStrip);						
                    break;
				case PdfAnnotationType.Link:
					showAddLinkMenuItems(menuStrip);
                    break;
				case PdfAnnotationType.Polygon:
				case PdfAnnotationType.Polyline:
				case PdfAnnotationType.CloudPolygon:
					// One polygon builder serves three types; the flag adds the cloud intensity
					// submenu only for CloudPolygon.
					showAddPolygonMenuItems(menuStrip, annotation.Annotation.Type == PdfAnnotationType.CloudPolygon);
                    break;
                case PdfAnnotationType.RubberStamp:
                    showAddRubberStampMenuItems(menuStrip);
                    break;
				case PdfAnnotationType.Square:
				case PdfAnnotationType.CloudSquare:
					showAddSquareMenuItems(menuStrip, annotation.Annotation.Type == PdfAnnotationType.CloudSquare);
                    break;
				case PdfAnnotationType.Text:
					showAddTextMenuItems(menuStrip);
                    break;
                case PdfAnnotationType.Widget:
                    showAddWidgetMenuItems(menuStrip);
                    break;
            }

			// Appended after the switch, so delete is always the last entry, whatever the
			// annotation type.
			addDeleteMenuItem(menuStrip);

			return menuStrip;
		}
		
		/// <summary>
		/// The Tag carries a null value because the click handler checks for the Delete key before
		/// it reads any value.
		/// </summary>
		private void addDeleteMenuItem(ContextMenuStrip menuStrip)
		{
			MenuInfo menuItem = new MenuInfo();
			menuItem.Image = getBitmap("Delete");
			menuItem.Click += new EventHandler(onValueChangeClick);
			menuItem.Tag = new object[] { this.annotation, "Delete", null };
			menuStrip.Items.Add(menuItem);
		}
		
		/// <summary>
		/// addBorderMenuItems adds three submenus: style, width and outline colour. A circle menu
		/// therefore reads contents, style, width, outline, fill, opacity.
		/// </summary>
		private void showAddCircleMenuItems(ContextMenuStrip menuStrip)
		{
			addContentsMenuItem(menuStrip);
			addBorderMenuItems(menuStrip);
			addColorMenuItems(menuStrip);
			addOpacityMenuItems(menuStrip);
		}
		
		/// <summary>
		/// The stamp picker comes first. Its fill colour key is later applied to the stamp's Color
		/// property, not to an interior colour.
		/// </summary>
		private void showAddRubberStampMenuItems(ContextMenuStrip menuStrip)
		{
            addRubberStampNameMenuItems(menuStrip);
            addContentsMenuItem(menuStrip);
            addColorMenuItems(menuStrip);
            addOpacityMenuItems(menuStrip);
		}

		/// <summary>
		/// Widgets get no contents or opacity. Their fill key sets the background colour, and their
		/// style key sets flat properties rather than a border object.
		/// </summary>
		private void showAddWidgetMenuItems(ContextMenuStrip menuStrip)
		{
			addBorderMenuItems(menuStrip);
			addColorMenuItems(menuStrip);
		}
		
		/// <summary>
		/// Upload and download are single action items at the top level, not submenus; each opens a
		/// file dialog when clicked.
		/// </summary>
		private void showAddFileMenuItems(ContextMenuStrip menuStrip)
		{
            addFileIconMenuItems(menuStrip);
			addContentsMenuItem(menuStrip);
			addLineColorMenuItems(menuStrip);
			addColorMenuItems(menuStrip);
			addOpacityMenuItems(menuStrip);
			addUploadMenuItem(menuStrip);
			addDownloadMenuItem(menuStrip);
		}

		/// <summary>
		/// Only a width submenu is offered, without a style submenu, so no dash pattern is ever
		/// produced for free text.
		/// </summary>
		private void showAddFreeTextMenuItems(ContextMenuStrip menuStrip)
		{
			addBorderWidthMenuItems(menuStrip);
			addLineColorMenuItems(menuStrip);
			addColorMenuItems(menuStrip);
			addTextColorMenuItems(menuStrip);
		}

		/// <summary>
		/// No fill colour is offered. The border submenus edit the border object held in the ink
		/// annotation's Ink property.
		/// </summary>
		private void showAddInkMenuItems(ContextMenuStrip menuStrip)
		{
			addContentsMenuItem(menuStrip);
			addBorderMenuItems(menuStrip);
			addOpacityMenuItems(menuStrip);
		}

		/// <summary>
		/// The start and end symbol pickers lead the menu; their header icons show the line's
		/// current symbols.
		/// </summary>
		private void showAddLineMenuItems(ContextMenuStrip menuStrip)
		{
			addStartLineSymbolMenuItems(menuStrip);
			addEndLineSymbolMenuItems(menuStrip);
			addContentsMenuItem(menuStrip);
			addBorderMenuItems(menuStrip);
			addColorMenuItems(menuStrip);
			addOpacityMenuItems(menuStrip);
		}

		/// <summary>
		/// Links get only the three border submenus: style, width and outline colour.
		/// </summary>
		private void showAddLinkMenuItems(ContextMenuStrip menuStrip)
		{
			addBorderMenuItems(menuStrip);
		}

		/// <summary>
		/// Also used for CloudSquare. The intensity submenu is added only when the flag is true,
		/// which is the only way a CloudIntensity key reaches the square handler.
		/// </summary>
		private void showAddSquareMenuItems(ContextMenuStrip menuStrip, bool isCloud)
		{
			addContentsMenuItem(menuStrip);
			addBorderMenuItems(menuStrip);
			addColorMenuItems(menuStrip);
			addOpacityMenuItems(menuStrip);
			if (isCloud)
			{
				addIntensityMenuItems(menuStrip);
			}
		}
		
		/// <summary>
		/// Serves Polygon, Polyline and CloudPolygon. Intensity is offered only for the cloud type,
		/// matching the cloud-only cast in the polygon handler.
		/// </summary>
		private void showAddPolygonMenuItems(ContextMenuStrip menuStrip, bool isCloud)
		{
			addContentsMenuItem(menuStrip);
			addBorderMenuItems(menuStrip);
			addColorMenuItems(menuStrip);
			addOpacityMenuItems(menuStrip);
			if (isCloud)
			{
				addIntensityMenuItems(menuStrip);
			}
		}
		
		/// <summary>
		/// The icon picker comes first; the other entries match the file attachment menu, without
		/// upload or download.
		/// </summary>
		private void showAddTextMenuItems(ContextMenuStrip menuStrip)
		{
            addTextIconMenuItems(menuStrip);
			addContentsMenuItem(menuStrip);
			addLineColorMenuItems(menuStrip);
			addColorMenuItems(menuStrip);
			addOpacityMenuItems(menuStrip);
		}

		/// <summary>
		/// Adds one palette swatch. The Color struct is boxed into Tag element 2, and each handler
		/// unboxes it with a (Color) cast and copies only R, G and B, so alpha is dropped.
		/// </summary>
		private void addColorMenuItems(ToolStripMenuItem menuItem, string propertyName, Color color, string name)
		{
			BookmarkInfo colorMenuItem = new BookmarkInfo(color);			
			colorMenuItem.Text = name;
			colorMenuItem.Click += new EventHandler(onValueChangeClick);
			colorMenuItem.Tag = new object[] { this.annotation, propertyName, color };
			menuItem.DropDownItems.Add(colorMenuItem);
		}
		
		/// <summary>
		/// Builds the outline colour submenu from the same 16 named colours used by the fill and
		/// text palettes. Only the property key differs.
		/// </summary>
		private void addLineColorMenuItems(ContextMenuStrip menuStrip)
		{
		    MenuInfo colorMenu = new MenuInfo();
		    colorMenu.Image = getBitmap("OutlineColor");
				addColorMenuItems(colorMenu, "OutlineColor", Color.Black, "Black");
				addColorMenuItems(colorMenu, "OutlineColor", Color.White, "White");
				addColorMenuItems(colorMenu, "OutlineColor", Color.Gray, "Gray");
				addColorMenuItems(colorMenu, "OutlineColor", Color.Silver, "Silver");
				addColorMenuItems(colorMenu, "OutlineColor", Color.Maroon, "Maroon");
				addColorMenuItems(colorMenu, "OutlineColor", Color.Red, "Red");
				addColorMenuItems(colorMenu, "OutlineColor", Color.Purple, "Purple");
				addColorMenuItems(colorMenu, "OutlineColor", Color.Fuchsia, "Fuchsia");
				addColorMenuItems(colorMenu, "OutlineColor", Color.Green, "Green");
				addColorMenuItems(colorMenu, "OutlineColor", Color.Lime, "Lime");
				addColorMenuItems(colorMenu, "OutlineColor", Color.Olive, "Olive");
				addColorMenuItems(colorMenu, "OutlineColor", Color.Yellow, "Yellow");
				addColorMenuItems(colorMenu, "OutlineColor", Color.Navy, "Navy");
				addColorMenuItems(colorMenu, "OutlineColor", Color.Blue, "Blue");
				addColorMenuItems(colorMenu, "OutlineColor", Color.Teal, "Teal");
			addColorMenuItems(colorMenu, "OutlineColor", Color.Aqua, "Aqua");
			menuStrip.Items.Add(colorMenu);
		}
		
		/// <summary>
		/// Same palette as the outline menu, but under the FillColor key. Each handler maps that
		/// key to its own property: InteriorColor, BackgroundColor or the stamp's Color.
		/// </summary>
		private void addColorMenuItems(ContextMenuStrip menuStrip)
		{
		    MenuInfo colorMenu = new MenuInfo();
		    colorMenu.Image = getBitmap("FillColor");
				addColorMenuItems(colorMenu, "FillColor", Color.Black, "Black");
				addColorMenuItems(colorMenu, "FillColor", Color.White, "White");
				addColorMenuItems(colorMenu, "FillColor", Color.Gray, "Gray");
				addColorMenuItems(colorMenu, "FillColor", Color.Silver, "Silver");
				addColorMenuItems(colorMenu, "FillColor", Color.Maroon, "Maroon");
				addColorMenuItems(colorMenu, "FillColor", Color.Red, "Red");
				addColorMenuItems(colorMenu, "FillColor", Color.Purple, "Purple");
				addColorMenuItems(colorMenu, "FillColor", Color.Fuchsia, "Fuchsia");
				addColorMenuItems(colorMenu, "FillColor", Color.Green, "Green");
				addColorMenuItems(colorMenu, "FillColor", Color.Lime, "Lime");
				addColorMenuItems(colorMenu, "FillColor", Color.Olive, "Olive");
				addColorMenuItems(colorMenu, "FillColor", Color.Yellow, "Yellow");
				addColorMenuItems(colorMenu, "FillColor", Color.Navy, "Navy");
				addColorMenuItems(colorMenu, "FillColor", Color.Blue, "Blue");
				addColorMenuItems(colorMenu, "FillColor", Color.Teal, "Teal");
			addColorMenuItems(colorMenu, "FillColor", Color.Aqua, "Aqua");
			menuStrip.Items.Add(colorMenu);
		}

		/// <summary>
		/// Text colour palette. Only the free text handler acts on this key, and only the free text
		/// menu adds this submenu.
		/// </summary>
		private void addTextColorMenuItems(ContextMenuStrip menuStrip)
		{
		    MenuInfo colorMenu = new MenuInfo();
		    colorMenu.Image = getBitmap("TextColor");
				addColorMenuItems(colorMenu, "TextColor", Color.Black, "Black");
				addColorMenuItems(colorMenu, "TextColor", Color.White, "White");
				addColorMenuItems(colorMenu, "TextColor", Color.Gray, "Gray");
				addColorMenuItems(colorMenu, "TextColor", Color.Silver, "Silver");
				addColorMenuItems(colorMenu, "TextColor", Color.Maroon, "Maroon");
				addColorMenuItems(colorMenu, "TextColor", Color.Red, "Red");
				addColorMenuItems(colorMenu, "TextColor", Color.Purple, "Purple");
				addColorMenuItems(colorMenu, "TextColor", Color.Fuchsia, "Fuchsia");
				addColorMenuItems(colorMenu, "TextColor", Color.Green, "Green");
				addColorMenuItems(colorMenu, "TextColor", Color.Lime, "Lime");
				addColorMenuItems(colorMenu, "TextColor", Color.Olive, "Olive");
				addColorMenuItems(colorMenu, "TextColor", Color.Yellow, "Yellow");
				addColorMenuItems(colorMenu, "TextColor", Color.Navy, "Navy");
				addColorMenuItems(colorMenu, "TextColor", Color.Blue, "Blue");
				addColorMenuItems(colorMenu, "TextColor", Color.Teal, "Teal");
			addColorMenuItems(colorMenu, "TextColor", Color.Aqua, "Aqua");
			menuStrip.Items.Add(colorMenu);
		}

		/// <summary>
		/// This item has no click handler or Tag. Contents editing is left to the ContentsInfo
		/// item, which gets the underlying annotation object rather than the visual wrapper.
		/// </summary>
		private void addContentsMenuItem(ContextMenuStrip menuStrip)
		{
		    MenuInfo contentsMenu = new MenuInfo();
		    contentsMenu.Image = getBitmap("Contents");
			ContentsInfo contentsMenuItem = new ContentsInfo(this.annotation.Annotation);
			contentsMenu.DropDownItems.Add(contentsMenuItem);
			menuStrip.Items.Add(contentsMenu);
		}

		/// <summary>
		/// The image resource name is type plus icon name. For example, "TextIcon" with "Icon3"
		/// gives "TextIconIcon3", which getBitmap then extends with a size suffix.
		/// </summary>
		private void addTextIconMenuItem(ToolStripMenuItem menuItem, string propertyName, string type, string name)
		{
			MenuInfo iconMenuItem = new MenuInfo(true);
			iconMenuItem.Image = getBitmap(type + name);
			iconMenuItem.Click += new EventHandler(onValueChangeClick);
			iconMenuItem.Tag = new object[] { this.annotation, propertyName, name };
			menuItem.DropDownItems.Add(iconMenuItem);
		}

		/// <summary>
		/// The submenu's own icon shows the annotation's current icon, so the user sees the present
		/// choice before opening the list.
		/// </summary>
		private void addTextIconMenuItems(ContextMenuStrip menuStrip)
		{
			string type = "TextIcon";
			string iconName = "Icon9";

			// Only reached for Text annotations, so the cast is expected to yield the text
			// subtype.
			PdfVisualTextAnnotation textAnnotation = this.annotation as PdfVisualTextAnnotation;

			// Array.IndexOf compares strings by exact, case-sensitive equality. A null or unlisted
			// name such as "icon3" keeps the Icon9 default, and only "Icon1" to "Icon15" are shown
			// as current.
			if (textAnnotation.IconName != null && Array.IndexOf(new string[] { "Icon1", "Icon2", "Icon3", "Icon4", "Icon5", "Icon6", "Icon7", "Icon8", "Icon9", "Icon10", "Icon11", "Icon12", "Icon13", "Icon14", "Icon15" }, textAnnotation.IconName) > -1)
			{
				iconName = textAnnotation.IconName;
			}

			MenuInfo iconMenu = new MenuInfo();
			iconMenu.Image = getBitmap(type + iconName);

			// Fifteen choices are offered in numeric order; the Tag value is the plain icon name,
			// for example "Icon10".
			addTextIconMenuItem(iconMenu, "IconName", type, "Icon1");
			addTextIconMenuItem(iconMenu, "IconName", type, "Icon2");
			addTextIconMenuItem(iconMenu, "IconName", type, "Icon3");
			addTextIconMenuItem(iconMenu, "IconName", type, "Icon4");
			addTextIconMenuItem(iconMenu, "IconName", type, "Icon5");
			addTextIconMenuItem(iconMenu, "IconName", type, "Icon6");
			addTextIconMenuItem(iconMenu, "IconName", type, "Icon7");
			addTextIconMenuItem(iconMenu, "IconName", type, "Icon8");
			addTextIconMenuItem(iconMenu, "IconName", type, "Icon9");
			addTextIconMenuItem(iconMenu, "IconName", type, "Icon10");
			addTextIconMenuItem(iconMenu, "IconName", type, "Icon11");
			addTextIconMenuItem(iconMenu, "IconName", type, "Icon12");
			addTextIconMenuItem(iconMenu, "IconName", type, "Icon13");
			addTextIconMenuItem(iconMenu, "IconName", type, "Icon14");
			addTextIconMenuItem(iconMenu, "IconName", type, "Icon15");

			menuStrip.Items.Add(iconMenu);
		}

        /// <summary>
        /// The key is IconName even for stamps. The rubber stamp handler maps that key onto
        /// StampName, so the two must stay in step.
        /// </summary>
        private void addRubberStampNameMenuItem(ToolStripMenuItem menuItem, string propertyName, string type, string name)
        {
			MenuInfo stampMenuItem = new MenuInfo(true);
			stampMenuItem.Image = getBitmap(type + name);
			stampMenuItem.Click += new EventHandler(onValueChangeClick);
			stampMenuItem.Tag = new object[] { this.annotation, propertyName, name };
			menuItem.DropDownItems.Add(stampMenuItem);
        }

        /// <summary>
        /// Header shows the current stamp, or Draft when the name is null or not one of the 14
        /// listed names.
        /// </summary>
        private void addRubberStampNameMenuItems(ContextMenuStrip menuStrip)
        {
            string type = "RubberStamp";
            string stampName = "Draft";

            PdfVisualRubberStampAnnotation rubberStamp = this.annotation as PdfVisualRubberStampAnnotation;

            // The exact, case-sensitive match against this list decides the header image. The list
            // must equal the 14 item names below, or a valid stamp would fall back to Draft.
            if (rubberStamp.StampName != null && Array.IndexOf(new string[] { "Approved", "AsIs", "Confidential", "Departmental", "Draft", "Experimental", "Expired", "Final", "ForComment", "ForPublicRelease", "NotApproved", "NotForPublicRelease", "Sold", "TopSecret" }, rubberStamp.StampName) > -1)
            {
                stampName = rubberStamp.StampName;
            }
            
            // Despite the variable name, this is the stamp picker submenu. Its image is, for
            // example, "RubberStamp" plus "Approved".
            MenuInfo colorMenu = new MenuInfo();
            colorMenu.Image = getBitmap(type + stampName);

            addRubberStampNameMenuItem(colorMenu, "IconName", type, "Approved");
            addRubberStampNameMenuItem(colorMenu, "IconName", type, "AsIs");
            addRubberStampNameMenuItem(colorMenu, "IconName", type, "Confidential");
            addRubberStampNameMenuItem(colorMenu, "IconName", type, "Departmental");
            addRubberStampNameMenuItem(colorMenu, "IconName", type, "Draft");
            addRubberStampNameMenuItem(colorMenu, "IconName", type, "Experimental");
            addRubberStampNameMenuItem(colorMenu, "IconName", type, "Expired");
            addRubberStampNameMenuItem(colorMenu, "IconName", type, "Final");
            addRubberStampNameMenuItem(colorMenu, "IconName", type, "ForComment");
            addRubberStampNameMenuItem(colorMenu, "IconName", type, "ForPublicRelease");
            addRubberStampNameMenuItem(colorMenu, "IconName", type, "NotApproved");
            addRubberStampNameMenuItem(colorMenu, "IconName", type, "NotForPublicRelease");
            addRubberStampNameMenuItem(colorMenu, "IconName", type, "Sold");
            addRubberStampNameMenuItem(colorMenu, "IconName", type, "TopSecret");

            menuStrip.Items.Add(colorMenu);
        }
		
		/// <summary>
		/// The label is the percentage formatted with the current culture. The Tag stores the int,
		/// and every handler divides by 100.0, so 70 becomes 0.7.
		/// </summary>
		private void addOpacityMenuItems(ToolStripMenuItem menuItem, string propertyName, int opacity)
		{
			OpacityInfo opacityMenuItem = new OpacityInfo(opacity);
			opacityMenuItem.Text = opacity.ToString(CultureInfo.CurrentCulture);
			opacityMenuItem.Click += new EventHandler(onValueChangeClick);
			opacityMenuItem.Tag = new object[] { this.annotation, propertyName, opacity };
			menuItem.DropDownItems.Add(opacityMenuItem);
		}

		/// <summary>
		/// Eleven steps from 0 to 100 in tens. A choice of 0 sets opacity 0.0, and 100 sets 1.0.
		/// </summary>
		private void addOpacityMenuItems(ContextMenuStrip menuStrip)
		{
			MenuInfo opacityMenu = new MenuInfo();
            opacityMenu.Image = getBitmap("Opacity");
            addOpacityMenuItems(opacityMenu, "Opacity", 0);
            addOpacityMenuItems(opacityMenu, "Opacity", 10);
			addOpacityMenuItems(opacityMenu, "Opacity", 20);
			addOpacityMenuItems(opacityMenu, "Opacity", 30);
			addOpacityMenuItems(opacityMenu, "Opacity", 40);
			addOpacityMenuItems(opacityMenu, "Opacity", 50);
			addOpacityMenuItems(opacityMenu, "Opacity", 60);
			addOpacityMenuItems(opacityMenu, "Opacity", 70);
			addOpacityMenuItems(opacityMenu, "Opacity", 80);
			addOpacityMenuItems(opacityMenu, "Opacity", 90);
			addOpacityMenuItems(opacityMenu, "Opacity", 100);
			menuStrip.Items.Add(opacityMenu);
		}
		
		/// <summary>
		/// The label is empty; LineStyleInfo presumably draws the style. The Tag keeps the
		/// DashStyle, which handlers turn into a PDF border style and dash pattern.
		/// </summary>
		private void addBorderLineStyleMenuItems(ToolStripMenuItem menuItem, string propertyName, DashStyle lineStyle)
		{
			LineStyleInfo lineStyleMenuItem = new LineStyleInfo(lineStyle);
			lineStyleMenuItem.Text = "";
			lineStyleMenuItem.Click += new EventHandler(onValueChangeClick);
			lineStyleMenuItem.Tag = new object[] { this.annotation, propertyName, lineStyle };
			menuItem.DropDownItems.Add(lineStyleMenuItem);
		}
		
		/// <summary>
		/// Five GDI+ dash styles are offered. Solid maps to a solid border, and the other four all
		/// map to a dashed border with a pattern from getDashPattern.
		/// </summary>
		private void addBorderLineStyleMenuItems(ContextMenuStrip menuStrip)
		{
		    MenuInfo lineStyleMenu = new MenuInfo();
			lineStyleMenu.Image = getBitmap("BorderStyle");
			addBorderLineStyleMenuItems(lineStyleMenu, "BorderStyle", DashStyle.Solid);
			addBorderLineStyleMenuItems(lineStyleMenu, "BorderStyle", DashStyle.Dash);
			addBorderLineStyleMenuItems(lineStyleMenu, "BorderStyle", DashStyle.DashDot);
			addBorderLineStyleMenuItems(lineStyleMenu, "BorderStyle", DashStyle.DashDotDot);
			addBorderLineStyleMenuItems(lineStyleMenu, "BorderStyle", DashStyle.Dot);
			menuStrip.Items.Add(lineStyleMenu);
		}

		/// <summary>
		/// Width is kept as an int in the Tag. Handlers unbox it with (int) and write it directly
		/// as the border width.
		/// </summary>
		private void addWidthMenuItems(ToolStripMenuItem menuItem, string propertyName, int width)
		{
			WidthInfo widthMenuItem = new WidthInfo(width);
			widthMenuItem.Text = "";
			widthMenuItem.Click += new EventHandler(onValueChangeClick);
			widthMenuItem.Tag = new object[] { this.annotation, propertyName, width };
			menuItem.DropDownItems.Add(widthMenuItem);
		}
		
		/// <summary>
		/// Widths 1 to 5. The chosen width also scales any dash pattern built after it, because
		/// getDashPattern multiplies by the width current at that moment.
		/// </summary>
		private void addBorderWidthMenuItems(ContextMenuStrip menuStrip)
		{
		    MenuInfo widthMenu = new MenuInfo();
		    widthMenu.Image = getBitmap("BorderWidth");
			addWidthMenuItems(widthMenu, "BorderWidth", 1);
			addWidthMenuItems(widthMenu, "BorderWidth", 2);
			addWidthMenuItems(widthMenu, "BorderWidth", 3);
			addWidthMenuItems(widthMenu, "BorderWidth", 4);
			addWidthMenuItems(widthMenu, "BorderWidth", 5);
			menuStrip.Items.Add(widthMenu);
		}

		/// <summary>
		/// Adds three top-level submenus in a fixed order: style, width, outline colour.
		/// </summary>
		private void addBorderMenuItems(ContextMenuStrip menuStrip)
		{
			addBorderLineStyleMenuItems(menuStrip);
			addBorderWidthMenuItems(menuStrip);
			addLineColorMenuItems(menuStrip);
		}
		
		/// <summary>
		/// The image name appends the number, for example "CloudIntensity2". The Tag keeps the int,
		/// which the square and polygon handlers cast to the cloud subtype and assign as Intensity.
		/// </summary>
		private void addIntensityMenuItems(ToolStripMenuItem menuItem, string propertyName, int intensity)
		{
			MenuInfo intensityMenuItem = new MenuInfo();
			intensityMenuItem.Image = getBitmap("CloudIntensity" + intensity.ToString());
			intensityMenuItem.Click += new EventHandler(onValueChangeClick);
			intensityMenuItem.Tag = new object[] { this.annotation, propertyName, intensity };
			menuItem.DropDownItems.Add(intensityMenuItem);
		}

        /// <summary>
        /// Only intensities 1 and 2 are offered. The submenu's own icon is the plain CloudIntensity
        /// image, not the current value.
        /// </summary>
        private void addIntensityMenuItems(ContextMenuStrip menuStrip)
        {
            MenuInfo opacityMenu = new MenuInfo();
            opacityMenu.Image = getBitmap("CloudIntensity");
            addIntensityMenuItems(opacityMenu, "CloudIntensity", 1);
            addIntensityMenuItems(opacityMenu, "CloudIntensity", 2);
            menuStrip.Items.Add(opacityMenu);
        }

		/// <summary>
		/// The Tag value is null. The file attachment handler ignores it and opens an
		/// OpenFileDialog instead.
		/// </summary>
		private void addUploadMenuItem(ContextMenuStrip menuStrip)
		{
			MenuInfo uploadMenuItem = new MenuInfo();
			uploadMenuItem.Image = getBitmap("UploadDocument");
			uploadMenuItem.Click += new EventHandler(onValueChangeClick);
			uploadMenuItem.Tag = new object[] { this.annotation, "UploadDocument", null };
			menuStrip.Items.Add(uploadMenuItem);
		}

		/// <summary>
		/// The Tag value is null. The handler saves the attachment bytes to a path the user
		/// chooses.
		/// </summary>
		private void addDownloadMenuItem(ContextMenuStrip menuStrip)
		{
			MenuInfo downloadMenuItem = new MenuInfo();
			downloadMenuItem.Image = getBitmap("DownloadDocument");
			downloadMenuItem.Click += new EventHandler(onValueChangeClick);
			downloadMenuItem.Tag = new object[] { this.annotation, "DownloadDocument", null };
			menuStrip.Items.Add(downloadMenuItem);
		}

		/// <summary>
		/// The image name is "FileAttachment" plus the icon name. The Tag value is the name string,
		/// which is written to IconName on click.
		/// </summary>
		private void addFileIconMenuItem(ToolStripMenuItem menuItem, string propertyName, string type, string name)
		{
			MenuInfo iconMenuItem = new MenuInfo(true);
			iconMenuItem.Image = getBitmap(type + name);
			iconMenuItem.Click += new EventHandler(onValueChangeClick);
			iconMenuItem.Tag = new object[] { this.annotation, propertyName, name };
			menuItem.DropDownItems.Add(iconMenuItem);
		}

		/// <summary>
		/// Header shows Icon1, Icon3 or Icon4 when the annotation uses one of them. Any other
		/// value, including null and Icon2, shows Icon2.
		/// </summary>
		private void addFileIconMenuItems(ContextMenuStrip menuStrip)
		{
			string type = "FileAttachment";
			string iconName = "Icon2";

			// Only reached for FileAttachment annotations, so the cast yields the attachment
			// subtype.
			string currentIconName = (this.annotation as PdfVisualFileAttachmentAnnotation).IconName;

			// String == is an ordinal, case-sensitive comparison, and null simply fails every
			// test, leaving the Icon2 default.
			if (currentIconName == "Icon1")
			{
				iconName = "Icon1";
			}
			else if (currentIconName == "Icon3")
			{
				iconName = "Icon3";
			}
			else if (currentIconName == "Icon4")
			{
				iconName = "Icon4";
			}

			MenuInfo iconMenu = new MenuInfo();
			iconMenu.Image = getBitmap(type + iconName);

			addFileIconMenuItem(iconMenu, "IconName", type, "Icon1");
			addFileIconMenuItem(iconMenu, "IconName", type, "Icon2");
			addFileIconMenuItem(iconMenu, "IconName", type, "Icon3");
			addFileIconMenuItem(iconMenu, "IconName", type, "Icon4");

			menuStrip.Items.Add(iconMenu);
		}
		
		/// <summary>
		/// The image name is type plus the enum member's name, for example "LineStartSymbol" plus
		/// "Round". The enum value itself goes into the Tag and is unboxed as PdfLineEndSymbol.
		/// </summary>
		private void addLineSymbolMenuItems(ToolStripMenuItem menuItem, string propertyName, string type, PdfLineEndSymbol symbol)
		{
			MenuInfo symbolMenuItem = new MenuInfo(true);
			symbolMenuItem.Image = getBitmap(type + symbol.ToString());
			symbolMenuItem.Click += new EventHandler(onValueChangeClick);
			symbolMenuItem.Tag = new object[] { this.annotation, propertyName , symbol};
			menuItem.DropDownItems.Add(symbolMenuItem);
		}
		
		/// <summary>
		/// The start symbol header shows the current symbol when its numeric value is 0 to 3;
		/// otherwise it shows OpenArrow.
		/// </summary>
		private void addStartLineSymbolMenuItems(ContextMenuStrip menuStrip)
		{
			string type = "LineStartSymbol";
			string value = PdfLineEndSymbol.OpenArrow.ToString();


			PdfVisualLineAnnotation lineValue = this.annotation as PdfVisualLineAnnotation;

			// The range check makes sure only those four numeric values pick a header image. Any
			// other value, such as a member with no bitmap, keeps the OpenArrow image.
			if (((int)lineValue.StartLineSymbol > -1) && ((int)lineValue.StartLineSymbol < 4))
			{
				value = lineValue.StartLineSymbol.ToString();
			}

		    MenuInfo symbolMenu = new MenuInfo();
		    symbolMenu.Image = getBitmap(type + value);

			// Four symbols are offered, and the same enum type is used for both line ends.
			addLineSymbolMenuItems(symbolMenu, "LineStartSymbol", type, PdfLineEndSymbol.ClosedArrow);
			addLineSymbolMenuItems(symbolMenu, "LineStartSymbol", type, PdfLineEndSymbol.OpenArrow);
			addLineSymbolMenuItems(symbolMenu, "LineStartSymbol", type, PdfLineEndSymbol.Round);
			addLineSymbolMenuItems(symbolMenu, "LineStartSymbol", type, PdfLineEndSymbol.Square);
			menuStrip.Items.Add(symbolMenu);
        }
		
		/// <summary>
		/// Mirrors the start symbol builder, reading EndLineSymbol and writing the LineEndSymbol
		/// key.
		/// </summary>
		private void addEndLineSymbolMenuItems(ContextMenuStrip menuStrip)
		{
			string type = "LineEndSymbol";
			string value = PdfLineEndSymbol.OpenArrow.ToString();

			PdfVisualLineAnnotation lineValue = this.annotation as PdfVisualLineAnnotation;

			// The same 0 to 3 range test as the start symbol; values outside it keep the OpenArrow
			// header image.
			if (((int)lineValue.EndLineSymbol > -1) && ((int)lineValue.EndLineSymbol < 4))
			{
				value = lineValue.EndLineSymbol.ToString();
			}


		    MenuInfo symbolMenu = new MenuInfo();
		    symbolMenu.Image = getBitmap(type + value);

			addLineSymbolMenuItems(symbolMenu, "LineEndSymbol", type, PdfLineEndSymbol.ClosedArrow);
			addLineSymbolMenuItems(symbolMenu, "LineEndSymbol", type, PdfLineEndSymbol.OpenArrow);
			addLineSymbolMenuItems(symbolMenu, "LineEndSymbol", type, PdfLineEndSymbol.Round);
			addLineSymbolMenuItems(symbolMenu, "LineEndSymbol", type, PdfLineEndSymbol.Square);
			menuStrip.Items.Add(symbolMenu);
		}

		
		/// <summary>
		/// Shared click handler for every actionable item. It relies on Tag being an object array
		/// of annotation, key and value, in that order.
		/// </summary>
		private void onValueChangeClick(object sender, EventArgs e)
		{
			ToolStripItem clickedMenuItem = sender as ToolStripItem;
			object[] menuItemProperties = clickedMenuItem.Tag as object[];
			// The annotation comes from the Tag, not the field, so an older menu still edits the
			// annotation it was built for.
			PdfVisualAnnotation annotation = menuItemProperties[0] as PdfVisualAnnotation;
			string propertyName = menuItemProperties[1] as string;
			object propertyValue = menuItemProperties[2];
			
			// Delete is handled before dispatch, so no per-type handler ever sees this key, and
			// its null value is never read.
			if (propertyName == "Delete")
			{
				this.docView.DeleteAnnotation(annotation);
				return;
			}

			// Mirrors the type switch in InitializeContextMenu. Within each handler, a key without
			// a matching case is ignored.
			switch (annotation.Annotation.Type)
			{					
				case PdfAnnotationType.Circle:
					onValueChangeCircle(annotation as PdfVisualCircleAnnotation, propertyName, propertyValue);
					break;
				case PdfAnnotationType.FileAttachment:
					onValueChangeFileAttachment(annotation as PdfVisualFileAttachmentAnnotation, propertyName, propertyValue);
					break;
				case PdfAnnotationType.FreeText:
					onValueChangeFreeText(annotation as PdfVisualFreeTextAnnotation, propertyName, propertyValue);
					break;
				case PdfAnnotationType.Ink:
					onValueChangeInk(annotation as PdfVisualInkAnnotation, propertyName, propertyValue);
					break;
				case PdfAnnotationType.Line:
					onValueChangeLine(annotation as PdfVisualLineAnnotation, propertyName, propertyValue);						
					break;
				case PdfAnnotationType.Link:
					onValueChangeLink(annotation as PdfVisualLinkAnnotation, propertyName, propertyValue);
					break;
				case PdfAnnotationType.Polygon:
				case PdfAnnotationType.Polyline:
				case PdfAnnotationType.CloudPolygon:
					onValueChangePolygon(annotation as PdfVisualPolylineAnnotation, propertyName, propertyValue);
					break;
				case PdfAnnotationType.RubberStamp:
					onValueChangeRubberStamp(annotation as PdfVisualRubberStampAnnotation, propertyName, propertyValue);
					break;
				case PdfAnnotationType.Square:
				case PdfAnnotationType.CloudSquare:
					onValueChangeSquare(annotation as PdfVisualSquareAnnotation, propertyName, propertyValue);
					break;
				case PdfAnnotationType.Text:
					onValueChangeText(annotation as PdfVisualTextAnnotation, propertyName, propertyValue);
					break;					
                case PdfAnnotationType.Widget:
					onValueChangeWidget(annotation as PdfVisualFieldWidget, propertyName, propertyValue);
					break;
			}
		}

		/// <summary>
		/// Border edits follow one pattern: read the border, create one if null, change one field,
		/// then assign it back. The assignment is what attaches a newly created border to the
		/// annotation.
		/// </summary>
		private void onValueChangeCircle(PdfVisualCircleAnnotation circleAnnotation, string propertyName, object propertyValue)
		{
			PdfAnnotationBorder border = null;

			switch (propertyName)
			{
				case "BorderStyle":
					DashStyle lineStyle = (DashStyle)propertyValue;
					border = circleAnnotation.Border;
					if (border == null)
					{
						border = new PdfAnnotationBorder();
					}
					switch (lineStyle)
					{
						case DashStyle.Solid:
							// Only Style changes for Solid; any DashPattern already on the border
							// object stays as it was.
							border.Style = PdfAnnotationBorderStyle.Solid;
							break;
						case DashStyle.Dash:
						case DashStyle.DashDot:
						case DashStyle.DashDotDot:
						case DashStyle.Dot:
							border.Style = PdfAnnotationBorderStyle.Dash;
							// The pattern uses the border's width at this moment. With width 2,
							// Dash gives {6, 8}; a later width change to 4 keeps {6, 8} until the
							// style is picked again.
							border.DashPattern = getDashPattern(lineStyle, border.Width);
							break;
					}
					circleAnnotation.Border = border;
					break;
				case "BorderWidth":
					int borderWidth = (int)propertyValue;
					border = circleAnnotation.Border;
					if (border == null)
					{
						border = new PdfAnnotationBorder();
					}
					border.Width = borderWidth;
					circleAnnotation.Border = border;
					break;
				case "OutlineColor":
					Color color = (Color)propertyValue;
					border = circleAnnotation.Border;
					if (border == null)
					{
						border = new PdfAnnotationBorder();
					}
					// Only the RGB channels are copied into a PDF RGB colour; the alpha of the
					// Color is not used.
					border.Color = new PdfRgbColor(color.R, color.G, color.B);
					circleAnnotation.Border = border;
					break;
				case "FillColor":
					color = (Color)propertyValue;
					circleAnnotation.InteriorColor = new PdfRgbColor(color.R, color.G, color.B);
					break;
				case "Opacity":
					int opacity = (int)propertyValue;
					// Dividing by 100.0 gives a floating result: 30 becomes 0.3. Integer division
					// would yield 0 for every choice but 100.
					circleAnnotation.Opacity = opacity / 100.0;
					break;
			}
		}

		/// <summary>
		/// Widgets expose flat border properties instead of a border object, so there is no null
		/// check and no assign-back step.
		/// </summary>
		private void onValueChangeWidget(PdfVisualFieldWidget widgetAnnotation, string propertyName, object propertyValue)
		{
			switch (propertyName)
			{
				case "BorderStyle":
					DashStyle lineStyle = (DashStyle)propertyValue;
					PdfAnnotationBorderStyle borderStyle = PdfAnnotationBorderStyle.Solid;
					// Starts as null, so choosing Solid writes a null pattern and clears any
					// earlier dashes.
					double[] borderDashPattern = null;
					switch (lineStyle)
					{
						case DashStyle.Solid:
							borderStyle = PdfAnnotationBorderStyle.Solid;
							break;
						case DashStyle.Dash:
						case DashStyle.DashDot:
						case DashStyle.DashDotDot:
						case DashStyle.Dot:
							borderStyle = PdfAnnotationBorderStyle.Dash;
							// The pattern is scaled by the widget's current BorderWidth. Width 3
							// with Dot gives {0.1, 6}.
							borderDashPattern = getDashPattern(lineStyle, widgetAnnotation.BorderWidth);
							break;
					}
					// The style and pattern changes are set between BeginUpdate and EndUpdate, so
					// both are applied together.
					widgetAnnotation.BeginUpdate();
					widgetAnnotation.BorderStyle = borderStyle;
					widgetAnnotation.BorderDashPattern = borderDashPattern;
					widgetAnnotation.EndUpdate();
					break;
				case "BorderWidth":
					int borderWidth = (int)propertyValue;
					widgetAnnotation.BorderWidth = borderWidth;
					break;
				case "OutlineColor":
					Color color = (Color)propertyValue;
					widgetAnnotation.BorderColor = new PdfRgbColor(color.R, color.G, color.B);
					break;
				case "FillColor":
					color = (Color)propertyValue;
					widgetAnnotation.BackgroundColor = new PdfRgbColor(color.R, color.G, color.B);
					break;
			}
		}
		
		/// <summary>
		/// Besides colours, opacity and icon, this handler runs the file download and upload
		/// actions.
		/// </summary>
		private void onValueChangeFileAttachment(PdfVisualFileAttachmentAnnotation fileAttachmentAnnotation, string propertyName, object propertyValue)
		{
			switch (propertyName)
			{
				case "OutlineColor":
					Color color = (Color)propertyValue;
					fileAttachmentAnnotation.OutlineColor = new PdfRgbColor(color.R, color.G, color.B);
					break;
				case "FillColor":
					color = (Color)propertyValue;
					fileAttachmentAnnotation.InteriorColor = new PdfRgbColor(color.R, color.G, color.B);
					break;
				case "Opacity":
					int opacity = (int)propertyValue;
					fileAttachmentAnnotation.Opacity = opacity / 100.0;
					break;
				case "IconName":
					string iconName = (string)propertyValue;
					fileAttachmentAnnotation.IconName = iconName;
					break;
				case "DownloadDocument":
                    // The save dialog is prefilled with the attachment's stored file name, or left
                    // blank when there is none.
                    System.Windows.Forms.SaveFileDialog saveDialog = new System.Windows.Forms.SaveFileDialog();
                    saveDialog.Filter = "files (*.doc)|*.doc|All files (*.*)|*.*";
                    saveDialog.FileName = fileAttachmentAnnotation.FileName != null ? fileAttachmentAnnotation.FileName : "";
					if (saveDialog.ShowDialog() == DialogResult.OK)
					{
						try
						{
							// Writes the raw Payload bytes. Any failure is only written to the
							// console, so the user gets no message.
							System.IO.File.WriteAllBytes(saveDialog.FileName, fileAttachmentAnnotation.Payload);
						}
						catch (Exception ex)
						{
							Console.WriteLine("Error writing the file. " + ex.ToString());
						}
					}
					break;
					
				case "UploadDocument":
                    System.Windows.Forms.OpenFileDialog openDialog = new System.Windows.Forms.OpenFileDialog();
                    openDialog.Filter = "files (*.doc)|*.doc|All files (*.*)|*.*";
					if (openDialog.ShowDialog() == DialogResult.OK)
					{
						try
						{
							// Payload is set before FileName. If reading throws, neither changes;
							// FileName is not reached, and the error goes to the console.
							fileAttachmentAnnotation.Payload = System.IO.File.ReadAllBytes(openDialog.FileName);
                            // GetFileName keeps only the name and extension, dropping the folder,
                            // so no local path is stored in the attachment.
                            fileAttachmentAnnotation.FileName = System.IO.Path.GetFileName(openDialog.FileName);
						}
						catch (Exception ex)
						{
							Console.WriteLine("Error reading the file. " + ex.ToString());
						}
					}
					break;
			}
		}

		/// <summary>
		/// Free text uses flat properties. BorderWidth is set directly and no dash style is
		/// handled, since its menu offers none.
		/// </summary>
		private void onValueChangeFreeText(PdfVisualFreeTextAnnotation freeTextAnnotation, string propertyName, object propertyValue)
		{
			switch (propertyName)
			{
				case "BorderWidth":
					int borderWidth = (int)propertyValue;
					freeTextAnnotation.BorderWidth = borderWidth;
					break;
				case "OutlineColor":
					Color color = (Color)propertyValue;
					freeTextAnnotation.BorderColor = new PdfRgbColor(color.R, color.G, color.B);
					break;
				case "FillColor":
					color = (Color)propertyValue;
					freeTextAnnotation.InteriorColor = new PdfRgbColor(color.R, color.G, color.B);
					break;
				case "TextColor":
					color = (Color)propertyValue;
					// This is the only handler with a TextColor case, matching the only menu that
					// adds the text colour submenu.
					freeTextAnnotation.TextColor = new PdfRgbColor(color.R, color.G, color.B);
					break;
			}
		}

		/// <summary>
		/// The ink stroke's border object lives in the Ink property; it is read, created when null,
		/// and reassigned on each edit.
		/// </summary>
		private void onValueChangeInk(PdfVisualInkAnnotation inkAnnotation, string propertyName, object propertyValue)
		{
			PdfAnnotationBorder border = null;

			switch (propertyName)
			{
				case "BorderStyle":
					DashStyle lineStyle = (DashStyle)propertyValue;
					border = inkAnnotation.Ink;
					if (border == null)
					{
						border = new PdfAnnotationBorder();
					}
					switch (lineStyle)
					{
						case DashStyle.Solid:
							border.Style = PdfAnnotationBorderStyle.Solid;
							break;
						case DashStyle.Dash:
						case DashStyle.DashDot:
						case DashStyle.DashDotDot:
						case DashStyle.Dot:
							border.Style = PdfAnnotationBorderStyle.Dash;
							// The dash pattern is scaled by the ink border's current width, as in
							// the other border handlers.
							border.DashPattern = getDashPattern(lineStyle, border.Width);
							break;
					}
					inkAnnotation.Ink = border;
					break;
				case "BorderWidth":
					int borderWidth = (int)propertyValue;
					border = inkAnnotation.Ink;
					if (border == null)
					{
						border = new PdfAnnotationBorder();
					}
					border.Width = borderWidth;
					inkAnnotation.Ink = border;
					break;

				case "OutlineColor":
					Color color = (Color)propertyValue;
					border = inkAnnotation.Ink;
					if (border == null)
					{
						border = new PdfAnnotationBorder();
					}
					border.Color = new PdfRgbColor(color.R, color.G, color.B);
					inkAnnotation.Ink = border;
					
					break;
				case "Opacity":
					int opacity = (int)propertyValue;
					// Opacity 0 to 100 becomes 0.0 to 1.0 through the floating division.
					inkAnnotation.Opacity = opacity / 100.0;
					break;
			}
		}

		/// <summary>
		/// Line styling edits the border object in the Line property. This handler also sets fill,
		/// opacity and both end symbols.
		/// </summary>
		private void onValueChangeLine(PdfVisualLineAnnotation lineAnnotation, string propertyName, object propertyValue)
		{
			PdfAnnotationBorder border = null;

			switch (propertyName)
			{
				case "BorderStyle":						
					DashStyle lineStyle = (DashStyle)propertyValue;
					border = lineAnnotation.Line;
					if (border == null)
					{
						border = new PdfAnnotationBorder();
					}
					switch (lineStyle)
					{
						case DashStyle.Solid:
							border.Style = PdfAnnotationBorderStyle.Solid;
							break;
						case DashStyle.Dash:
						case DashStyle.DashDot:
						case DashStyle.DashDotDot:
						case DashStyle.Dot:
							border.Style = PdfAnnotationBorderStyle.Dash;
							border.DashPattern = getDashPattern(lineStyle, border.Width);
							break;
					}
					lineAnnotation.Line = border;
					break;
				case "BorderWidth":
					int borderWidth = (int)propertyValue;
					border = lineAnnotation.Line;
					if (border == null)
					{
						border = new PdfAnnotationBorder();
					}
					border.Width = borderWidth;
					lineAnnotation.Line = border;
					break;
				case "OutlineColor":
					Color color = (Color)propertyValue;
					border = lineAnnotation.Line;
					if (border == null)
					{
						border = new PdfAnnotationBorder();
					}
					border.Color = new PdfRgbColor(color.R, color.G, color.B);
					lineAnnotation.Line = border;
					break;
				case "FillColor":
					color = (Color)propertyValue;
					lineAnnotation.InteriorColor = new PdfRgbColor(color.R, color.G, color.B);
					break;
				case "Opacity":
					int opacity = (int)propertyValue;
					lineAnnotation.Opacity = opacity / 100.0;
					break;
				// The Tag holds a boxed PdfLineEndSymbol, and the unbox must use that exact enum
				// type.
				case "LineStartSymbol":
					PdfLineEndSymbol startLineSymbol = (PdfLineEndSymbol)propertyValue;
					lineAnnotation.StartLineSymbol = startLineSymbol;
					break;
				case "LineEndSymbol":
					PdfLineEndSymbol endLineSymbol = (PdfLineEndSymbol)propertyValue;
					lineAnnotation.EndLineSymbol = endLineSymbol;
					break;
			}
		}

        /// <summary>
        /// Links support border style, width and outline colour only, matching their menu.
        /// </summary>
        private void onValueChangeLink(PdfVisualLinkAnnotation linkAnnotation, string propertyName, object propertyValue)
		{
			PdfAnnotationBorder border = null;

			switch (propertyName)
			{
				case "BorderStyle":
					DashStyle lineStyle = (DashStyle)propertyValue;
					border = linkAnnotation.Border;
					if (border == null)
					{
						border = new PdfAnnotationBorder();
					}
					switch (lineStyle)
					{
						case DashStyle.Solid:
							border.Style = PdfAnnotationBorderStyle.Solid;
							break;
						case DashStyle.Dash:
						case DashStyle.DashDot:
						case DashStyle.DashDotDot:
						case DashStyle.Dot:
							border.Style = PdfAnnotationBorderStyle.Dash;
							border.DashPattern = getDashPattern(lineStyle, border.Width);
							break;
					}
					linkAnnotation.Border = border;
					break;
				case "BorderWidth":
					int borderWidth = (int)propertyValue;
					border = linkAnnotation.Border;
					if (border == null)
					{
						border = new PdfAnnotationBorder();
					}
					border.Width = borderWidth;
					linkAnnotation.Border = border;
					break;
				case "OutlineColor":
					Color color = (Color)propertyValue;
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
		/// Also receives Polygon and CloudPolygon annotations through the shared polyline type.
		/// </summary>
		private void onValueChangePolygon(PdfVisualPolylineAnnotation polylineAnnotation, string propertyName, object propertyValue)
		{
			PdfAnnotationBorder border = null;

			switch (propertyName)
			{
				case "BorderStyle":
					DashStyle lineStyle = (DashStyle)propertyValue;
					border = polylineAnnotation.Border;
					if (border == null)
					{
						border = new PdfAnnotationBorder();
					}
					switch (lineStyle)
					{
						case DashStyle.Solid:
							border.Style = PdfAnnotationBorderStyle.Solid;
							break;
						case DashStyle.Dash:
						case DashStyle.DashDot:
						case DashStyle.DashDotDot:
						case DashStyle.Dot:
							border.Style = PdfAnnotationBorderStyle.Dash;
							border.DashPattern = getDashPattern(lineStyle, border.Width);
							break;
					}
					polylineAnnotation.Border = border;
					break;
				case "BorderWidth":
					int borderWidth = (int)propertyValue;
					border = polylineAnnotation.Border;
					if (border == null)
					{
						border = new PdfAnnotationBorder();
					}
					border.Width = borderWidth;
					polylineAnnotation.Border = border;
					break;
				case "OutlineColor":
					Color color = (Color)propertyValue;
					border = polylineAnnotation.Border;
					if (border == null)
					{
						border = new PdfAnnotationBorder();
					}
					border.Color = new PdfRgbColor(color.R, color.G, color.B);
					polylineAnnotation.Border = border;
					break;
				case "FillColor":
					color = (Color)propertyValue;
					polylineAnnotation.InteriorColor = new PdfRgbColor(color.R, color.G, color.B);
					break;
				case "Opacity":
					int opacity = (int)propertyValue;
					polylineAnnotation.Opacity = opacity / 100.0;
					break;
				// Only cloud menus add this key, so the cast below is expected to yield a
				// CloudPolygon annotation.
				case "CloudIntensity":
					int intensity = (int)propertyValue;
					(polylineAnnotation as PdfVisualCloudPolygonAnnotation).Intensity = intensity;
					break;
			}
		}
		
		/// <summary>
		/// The FillColor key sets the stamp's Color, and the IconName key sets StampName, so stamp
		/// menus reuse keys from other types.
		/// </summary>
		private void onValueChangeRubberStamp(PdfVisualRubberStampAnnotation rubberStampAnnotation, string propertyName, object propertyValue)
		{
			switch (propertyName)
			{
                case "FillColor":
					Color color = (Color)propertyValue;
                    rubberStampAnnotation.Color = new PdfRgbColor(color.R, color.G, color.B);
					break;
				case "Opacity":
					int opacity = (int)propertyValue;
                    rubberStampAnnotation.Opacity = opacity / 100.0;
					break;
                case "IconName":
					string name = (string)propertyValue;
					rubberStampAnnotation.StampName = name;
					break;
			}
		}

		/// <summary>
		/// Handles Square and CloudSquare; the border steps match the circle handler.
		/// </summary>
		private void onValueChangeSquare(PdfVisualSquareAnnotation squareAnnotation, string propertyName, object propertyValue)
		{
			PdfAnnotationBorder border = null;

			switch (propertyName)
			{
				case "BorderStyle":
					DashStyle lineStyle = (DashStyle)propertyValue;
					border = squareAnnotation.Border;
					if (border == null)
					{
						border = new PdfAnnotationBorder();
					}
					switch (lineStyle)
					{
						case DashStyle.Solid:
							border.Style = PdfAnnotationBorderStyle.Solid;
							break;
						case DashStyle.Dash:
						case DashStyle.DashDot:
						case DashStyle.DashDotDot:
						case DashStyle.Dot:
							border.Style = PdfAnnotationBorderStyle.Dash;
							border.DashPattern = getDashPattern(lineStyle, border.Width);
							break;
					}
					squareAnnotation.Border = border;
					break;
				case "BorderWidth":
					int borderWidth = (int)propertyValue;
					border = squareAnnotation.Border;
					if (border == null)
					{
						border = new PdfAnnotationBorder();
					}
					border.Width = borderWidth;
					squareAnnotation.Border = border;
					break;
				case "OutlineColor":
					Color color = (Color)propertyValue;
					border = squareAnnotation.Border;
					if (border == null)
					{
						border = new PdfAnnotationBorder();
					}
					border.Color = new PdfRgbColor(color.R, color.G, color.B);
					squareAnnotation.Border = border;
					break;
				case "FillColor":
					color = (Color)propertyValue;
					squareAnnotation.InteriorColor = new PdfRgbColor(color.R, color.G, color.B);
					break;
				case "Opacity":
					int opacity = (int)propertyValue;
					squareAnnotation.Opacity = opacity / 100.0;
					break;
				// Only the CloudSquare menu adds this key, so the cast below is expected to find
				// the cloud subtype.
				case "CloudIntensity":
					int intensity = (int)propertyValue;
					(squareAnnotation as PdfVisualCloudSquareAnnotation).Intensity = intensity;
					break;
			}
		}
				
		/// <summary>
		/// Text notes have no border; outline colour goes straight to OutlineColor, and the icon
		/// name is stored as given.
		/// </summary>
		private void onValueChangeText(PdfVisualTextAnnotation textAnnotation, string propertyName, object propertyValue)
		{
			switch (propertyName)
			{
				case "OutlineColor":
					Color color = (Color)propertyValue;
					textAnnotation.OutlineColor = new PdfRgbColor(color.R, color.G, color.B);
					break;
				case "FillColor":
					color = (Color)propertyValue;
					textAnnotation.InteriorColor = new PdfRgbColor(color.R, color.G, color.B);
					break;
				case "Opacity":
					int opacity = (int)propertyValue;
					textAnnotation.Opacity = opacity / 100.0;
					break;
				case "IconName":
					string iconName = (string)propertyValue;
					textAnnotation.IconName = iconName;
					break;
			}
		}
		
		/// <summary>
		/// Builds a PDF dash array of alternating on and off lengths scaled by width. With width 2:
		/// Dash {6, 8}, DashDot {6, 4, 0.1, 4}, DashDotDot {6, 4, 0.1, 4, 0.1, 4}, Dot {0.1, 4}.
		/// Solid or any other style returns null.
		/// </summary>
		double[] getDashPattern(DashStyle prop, double width)
		{
			double[] dashPattern = null;

			switch (prop)
			{
				case DashStyle.Dash:
					dashPattern = new double[] { width * 3, width * 4 };
					break;
				case DashStyle.DashDot:
					// The 0.1 entry is a very short dash that draws as a dot. It stays fixed while
					// the gaps grow with the width.
					dashPattern = new double[] { width * 3, width * 2, 0.1, width * 2 };
					break;
				case DashStyle.DashDotDot:
					dashPattern = new double[] { width * 3, width * 2, 0.1, width * 2, 0.1, width * 2 };
					break;
				case DashStyle.Dot:
					// With width 0, the gaps become 0 as well; Dash, for example, gives {0, 0}.
					dashPattern = new double[] { 0.1, width * 2 };
					break;
			}

			return dashPattern;
		}
		
		/// <summary>
		/// Loads a menu icon from the embedded resources, picking the 16, 24 or 32 pixel variant
		/// from the scale percentage held in size. The name gets the size suffix and then ".bmp"
		/// again. For example, "Delete" at size 100 resolves
		/// "MivaFen.View.Win.AnnotationViewActions.Delete16.bmp.bmp", so resource names must
		/// follow that form.
		/// </summary>
		private Bitmap getBitmap(string name)
		{
		    // The starting value is replaced in every branch below.
		    string bitmapRelativePath = "16.bmp";
		    
		    // Boundaries: size 148 uses 16, while sizes 149 to 198 use 24. Size 150, for example,
		    // uses 24, and 200 uses 32.
		    if (this.size < 149)
            {
                bitmapRelativePath = "16.bmp";
            }
            else if (this.size < 199)
            {
                bitmapRelativePath = "24.bmp";
            }
            else
            {
                bitmapRelativePath = "32.bmp";
            }
			
            name = name + bitmapRelativePath + ".bmp";
			
		    // GetManifestResourceStream returns null when no embedded resource has this exact
		    // name, so prefix, name and suffix must match the embedded file exactly.
		    using (System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(@"MivaFen.View.Win.AnnotationViewActions." + name))
		    {
		        // Computed with integer arithmetic before the float conversion. Size 100 gives 96
		        // and size 150 gives 144; size 110 gives 105, because 10560 / 100 drops the
		        // fraction.
		        float resInch = (96 * this.size / 100);
			    Bitmap image = (Bitmap)Image.FromStream(stream);
                // SetResolution changes only the DPI metadata, not the pixels, so the 16, 24 or 32
                // pixel bitmap keeps its size in pixels.
                image.SetResolution(resInch, resInch);
			
			    return image;
		    }
		}
	}
}
