/*
 * Builds the right-click menu for a selected PDF annotation and applies the user's menu choice
 * back onto that annotation. HideRegistry stores the document view, annotation and display scale
 * in fields, then calls a builder for the annotation's type. The builder adds submenus for border,
 * colour, opacity, icon and similar properties, and a select item is always appended last. Each
 * clickable leaf item carries a three-element Tag of annotation, action string and value, and
 * every leaf uses the same Click handler, OnItemClick. That handler either passes the annotation
 * to the document view or sends the action and value to the Apply method for the annotation's
 * type, which writes the matching properties.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MivaFen.View.Annotations;
using MivaFen.View.Forms;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
	internal class ImageSerializer
	{
		const string DeleteAction = "Delete";
		const string ContentsAction = "Contents";
		const string OutlineColorAction = "OutlineColor";
		const string FillColorAction = "FillColor";
		const string TextColorAction = "TextColor";
		const string OpacityAction = "Opacity";
		const string IconNameAction = "IconName";
		const string BorderStyleAction = "BorderStyle";
		const string BorderWidthAction = "BorderWidth";
		const string CloudIntensityAction = "CloudIntensity";
		const string DownloadDocumentAction = "DownloadDocument";
		const string UploadDocumentAction = "UploadDocument";
		const string LineStartSymbolAction = "LineStartSymbol";
		const string LineEndSymbolAction = "LineEndSymbol";
		/// <summary>
		/// State for the menu being built, assigned at the start of each HideRegistry call and read
		/// by every builder. Each leaf also copies the annotation into its own Tag, so a click acts
		/// on the annotation that was current when that item was built, even if the fields have
		/// changed since.
		/// </summary>
		PdfVisualAnnotation annotation;
		/// <summary>
		/// Read only at click time, for the select action, so that action goes to the view passed
		/// by the most recent HideRegistry call.
		/// </summary>
		PdfDocumentView documentView;
		/// <summary>
		/// Display scale as a percentage (100 means 96 dpi in LoadImage). It picks the icon set and
		/// sets the bitmap resolution for every image loaded while the menu is built.
		/// </summary>
		int scale;

		public ImageSerializer()
		{
		}

		/// <summary>
		/// The three fields must be assigned before the switch, because every builder puts
		/// this.annotation into the Tags it creates and LoadImage reads this.scale. An annotation
		/// type with no case below gets a menu that holds only the select item. A new strip is
		/// created on each call, so nothing carries over between menus apart from the fields.
		/// </summary>
		internal ContextMenuStrip HideRegistry(PdfDocumentView documentView, PdfVisualAnnotation annotation, int scale)
		{
			this.scale = scale;
			this.documentView = documentView;
			this.annotation = annotation;

			ContextMenuStrip menu = new ContextMenuStrip();
			menu.ShowCheckMargin = false;
			menu.ShowImageMargin = true;

			// Polygon, Polyline and CloudPolygon share one builder, and Square and CloudSquare
			// share another. The bool tells the builder whether to add the cloud intensity
			// submenu, which only the two cloud types receive.
			switch (annotation.Annotation.Type)
			{
				case PdfAnnotationType.Circle: this.BuildCircleMenu(menu); break;
				case PdfAnnotationType.FileAttachment: this.BuildFileAttachmentMenu(menu); break;
				case PdfAnnotationType.FreeText: this.BuildFreeTextMenu(menu); break;
				case PdfAnnotationType.Ink: this.BuildInkMenu(menu); break;
				case PdfAnnotationType.Line: this.BuildLineMenu(menu); break;
				case PdfAnnotationType.Link: this.BuildLinkMenu(menu); break;
				case PdfAnnotationType.Polygon:
				case PdfAnnotationType.Polyline:
				case PdfAnnotationType.CloudPolygon: this.BuildPolygonMenu(menu, annotation.Annotation.Type == PdfAnnotationType.CloudPolygon); break;
				case PdfAnnotationType.RubberStamp: this.BuildRubberStampMenu(menu); break;
				case PdfAnnotationType.Square:
				case PdfAnnotationType.CloudSquare: this.BuildSquareMenu(menu, annotation.Annotation.Type == PdfAnnotationType.CloudSquare); break;
				case PdfAnnotationType.Text: this.BuildTextMenu(menu); break;
				case PdfAnnotationType.Widget: this.BuildWidgetMenu(menu); break;
			}

			this.AddSelectItem(menu);

			return menu;
		}

		private void AddSelectItem(ContextMenuStrip menu)
		{
			// The select item's value slot is null. OnItemClick handles the "Selector" action
			// before it dispatches on annotation type, so this item works the same way for every
			// type.
			DeviceEditor item = new DeviceEditor();
			item.Image = this.LoadImage("Selector");
			item.Click += new EventHandler(this.OnItemClick);
			item.Tag = new object[] { this.annotation, "Selector", null };
			menu.Items.Add(item);
		}

		private void BuildCircleMenu(ContextMenuStrip menu)
		{
			this.AddAnnotationEditorMenu(menu);
			this.AddBorderMenus(menu);
			this.AddFillColorMenu(menu);
			this.AddOpacityMenu(menu);
		}

		/// <summary>
		/// Widgets get no annotation editor and no opacity submenu. ApplyWidget has branches only
		/// for dash style, border width, outline colour and fill colour, which is exactly what
		/// AddBorderMenus and AddFillColorMenu offer.
		/// </summary>
		private void BuildWidgetMenu(ContextMenuStrip menu)
		{
			this.AddBorderMenus(menu);
			this.AddFillColorMenu(menu);
		}

		/// <summary>
		/// The icon picker comes first. The open and save entries go straight onto the strip rather
		/// than into a submenu, and ApplyFileAttachment turns them into file dialogs.
		/// </summary>
		private void BuildFileAttachmentMenu(ContextMenuStrip menu)
		{
			this.AddFileIconMenu(menu);
			this.AddAnnotationEditorMenu(menu);
			this.AddOutlineColorMenu(menu);
			this.AddFillColorMenu(menu);
			this.AddOpacityMenu(menu);
			this.AddOpenFileItem(menu);
			this.AddSaveAsItem(menu);
		}

		/// <summary>
		/// Free text gets border width but no dash style submenu, matching ApplyFreeText, which has
		/// no dash style branch. This is also the only builder that adds the text colour submenu.
		/// </summary>
		private void BuildFreeTextMenu(ContextMenuStrip menu)
		{
			this.AddBorderWidthMenu(menu);
			this.AddOutlineColorMenu(menu);
			this.AddFillColorMenu(menu);
			this.AddTextColorMenu(menu);
		}

		/// <summary>
		/// Ink has no fill colour submenu, and ApplyInk correspondingly has no FillColor branch.
		/// </summary>
		private void BuildInkMenu(ContextMenuStrip menu)
		{
			this.AddAnnotationEditorMenu(menu);
			this.AddBorderMenus(menu);
			this.AddOpacityMenu(menu);
		}

		/// <summary>
		/// The start and end symbol pickers are the only entries specific to lines. Their Tags
		/// carry PdfLineEndSymbol values that ApplyLine casts back.
		/// </summary>
		private void BuildLineMenu(ContextMenuStrip menu)
		{
			this.AddLineStartMenu(menu);
			this.AddLineEndMenu(menu);
			this.AddAnnotationEditorMenu(menu);
			this.AddBorderMenus(menu);
			this.AddFillColorMenu(menu);
			this.AddOpacityMenu(menu);
		}

		/// <summary>
		/// Links get only the three border submenus, which are the only actions ApplyLink handles.
		/// </summary>
		private void BuildLinkMenu(ContextMenuStrip menu)
		{
			this.AddBorderMenus(menu);
		}

		/// <summary>
		/// The cloud intensity submenu is added only when isCloud is true, so only CloudPolygon
		/// annotations can send a "CloudIntensity" action to ApplyPolyline.
		/// </summary>
		private void BuildPolygonMenu(ContextMenuStrip menu, bool isCloud)
		{
			this.AddAnnotationEditorMenu(menu);
			this.AddBorderMenus(menu);
			this.AddFillColorMenu(menu);
			this.AddOpacityMenu(menu);
			if (isCloud)
			{
				this.AddCloudIntensityMenu(menu);
			}
		}

		/// <summary>
		/// Stamps have no border submenus. Their fill colour choice goes to the stamp's single
		/// Color property in ApplyRubberStamp.
		/// </summary>
		private void BuildRubberStampMenu(ContextMenuStrip menu)
		{
			this.AddStampMenu(menu);
			this.AddAnnotationEditorMenu(menu);
			this.AddFillColorMenu(menu);
			this.AddOpacityMenu(menu);
		}

		/// <summary>
		/// Like the polygon builder, this adds cloud intensity only for CloudSquare, which is what
		/// makes the cloud cast in ApplySquare reachable.
		/// </summary>
		private void BuildSquareMenu(ContextMenuStrip menu, bool isCloud)
		{
			this.AddAnnotationEditorMenu(menu);
			this.AddBorderMenus(menu);
			this.AddFillColorMenu(menu);
			this.AddOpacityMenu(menu);
			if (isCloud)
			{
				this.AddCloudIntensityMenu(menu);
			}
		}

		private void BuildTextMenu(ContextMenuStrip menu)
		{
			this.AddTextIconMenu(menu);
			this.AddAnnotationEditorMenu(menu);
			this.AddOutlineColorMenu(menu);
			this.AddFillColorMenu(menu);
			this.AddOpacityMenu(menu);
		}

		/// <summary>
		/// Adds sixteen fixed colours in a fixed order. Each becomes a leaf whose Tag value is the
		/// Color itself, which the Apply methods read back with a (Color) cast.
		/// </summary>
		private void AddColorItems(ToolStripMenuItem parent, string action)
		{
			this.AddColorItem(parent, action, Color.Black, "Black");
			this.AddColorItem(parent, action, Color.White, "White");
			this.AddColorItem(parent, action, Color.Gray, "Gray");
			this.AddColorItem(parent, action, Color.Silver, "Silver");
			this.AddColorItem(parent, action, Color.Maroon, "Maroon");
			this.AddColorItem(parent, action, Color.Red, "Red");
			this.AddColorItem(parent, action, Color.Purple, "Purple");
			// The label says "Magenta" while the value is Color.Fuchsia; both stand for RGB (255,
			// 0, 255).
			this.AddColorItem(parent, action, Color.Fuchsia, "Magenta");
			this.AddColorItem(parent, action, Color.Green, "Green");
			this.AddColorItem(parent, action, Color.Lime, "Lime");
			this.AddColorItem(parent, action, Color.Olive, "Olive");
			this.AddColorItem(parent, action, Color.Yellow, "Yellow");
			this.AddColorItem(parent, action, Color.Navy, "Navy");
			this.AddColorItem(parent, action, Color.Blue, "Blue");
			this.AddColorItem(parent, action, Color.Teal, "Teal");
			this.AddColorItem(parent, action, Color.Aqua, "Aqua");
		}

		/// <summary>
		/// The item is constructed with the colour and added to the parent's DropDownItems. Because
		/// it is wired to OnItemClick, a click delivers {annotation, action, color}.
		/// </summary>
		private void AddColorItem(ToolStripMenuItem parent, string action, Color color, string colorName)
		{
			TeltanexEventArgs item = new TeltanexEventArgs(color);
			item.Text = colorName;
			item.Click += new EventHandler(this.OnItemClick);
			item.Tag = new object[] { this.annotation, action, color };
			parent.DropDownItems.Add(item);
		}

		/// <summary>
		/// The parent item has only an image and a submenu, with no Tag and no Click handler, so
		/// clicking the parent never reaches OnItemClick. The action string is also the image name;
		/// at scale 100, "OutlineColor" loads "OutlineColor.RibbonIcons16.png".
		/// </summary>
		private void AddOutlineColorMenu(ContextMenuStrip menu)
		{
			string action = "OutlineColor";
			DeviceEditor item = new DeviceEditor();
			item.Image = this.LoadImage(action);
			this.AddColorItems(item, action);
			menu.Items.Add(item);
		}

		private void AddFillColorMenu(ContextMenuStrip menu)
		{
			string action = "FillColor";
			DeviceEditor item = new DeviceEditor();
			item.Image = this.LoadImage(action);
			this.AddColorItems(item, action);
			menu.Items.Add(item);
		}

		private void AddTextColorMenu(ContextMenuStrip menu)
		{
			string action = "TextColor";
			DeviceEditor item = new DeviceEditor();
			item.Image = this.LoadImage(action);
			this.AddColorItems(item, action);
			menu.Items.Add(item);
		}

		/// <summary>
		/// This entry shows the "Delete" image but has no Click handler or Tag. Its only content is
		/// a RegistryScope built from the underlying annotation, placed as its drop-down child.
		/// </summary>
		private void AddAnnotationEditorMenu(ContextMenuStrip menu)
		{
			DeviceEditor item = new DeviceEditor();
			item.Image = this.LoadImage("Delete");

			RegistryScope editor = new RegistryScope(this.annotation.Annotation);
			item.DropDownItems.Add(editor);
			menu.Items.Add(item);
		}

		/// <summary>
		/// Icon leaves use the constructor with a true argument, while parent items use the
		/// parameterless one. The image name is the prefix plus the icon name, for example
		/// "IconName.Star".
		/// </summary>
		private void AddTextIconItem(ToolStripMenuItem parent, string action, string imagePrefix, string iconName)
		{
			DeviceEditor item = new DeviceEditor(true);
			item.Image = this.LoadImage(imagePrefix + iconName);
			item.Click += new EventHandler(this.OnItemClick);
			item.Tag = new object[] { this.annotation, action, iconName };
			parent.DropDownItems.Add(item);
		}

		/// <summary>
		/// The switch lets the parent image name come only from the fifteen listed icon names. Any
		/// other IconName, including null, leaves the fallback "Note".
		/// </summary>
		private void AddTextIconMenu(ContextMenuStrip menu)
		{
			string imagePrefix = "IconName.";
			string iconName = "Note";
			PdfVisualTextAnnotation textAnnotation = this.annotation as PdfVisualTextAnnotation;

			switch (textAnnotation.IconName)
			{
				case "Check": iconName = "Check"; break;
				case "Circle": iconName = "Circle"; break;
				case "Comment": iconName = "Comment"; break;
				case "Cross": iconName = "Cross"; break;
				case "Help": iconName = "Help"; break;
				case "Insert": iconName = "Insert"; break;
				case "Key": iconName = "Key"; break;
				case "NewParagraph": iconName = "NewParagraph"; break;
				case "Note": iconName = "Note"; break;
				case "Paragraph": iconName = "Paragraph"; break;
				case "RightArrow": iconName = "RightArrow"; break;
				case "RightPointer": iconName = "RightPointer"; break;
				case "Star": iconName = "Star"; break;
				case "UpArrow": iconName = "UpArrow"; break;
				case "UpLeftArrow": iconName = "UpLeftArrow"; break;
			}

			DeviceEditor item = new DeviceEditor();
			item.Image = this.LoadImage(imagePrefix + iconName);
			// All fifteen choices share the action "IconName". ApplyText writes the chosen string
			// straight into the annotation's IconName.
			this.AddTextIconItem(item, "IconName", imagePrefix, "Check");
			this.AddTextIconItem(item, "IconName", imagePrefix, "Circle");
			this.AddTextIconItem(item, "IconName", imagePrefix, "Comment");
			this.AddTextIconItem(item, "IconName", imagePrefix, "Cross");
			this.AddTextIconItem(item, "IconName", imagePrefix, "Help");
			this.AddTextIconItem(item, "IconName", imagePrefix, "Insert");
			this.AddTextIconItem(item, "IconName", imagePrefix, "Key");
			this.AddTextIconItem(item, "IconName", imagePrefix, "NewParagraph");
			this.AddTextIconItem(item, "IconName", imagePrefix, "Note");
			this.AddTextIconItem(item, "IconName", imagePrefix, "Paragraph");
			this.AddTextIconItem(item, "IconName", imagePrefix, "RightArrow");
			this.AddTextIconItem(item, "IconName", imagePrefix, "RightPointer");
			this.AddTextIconItem(item, "IconName", imagePrefix, "Star");
			this.AddTextIconItem(item, "IconName", imagePrefix, "UpArrow");
			this.AddTextIconItem(item, "IconName", imagePrefix, "UpLeftArrow");
			menu.Items.Add(item);
		}

		private void AddStampItem(ToolStripMenuItem parent, string action, string imagePrefix, string stampName)
		{
			DeviceEditor item = new DeviceEditor(true);
			item.Image = this.LoadImage(imagePrefix + stampName);
			item.Click += new EventHandler(this.OnItemClick);
			item.Tag = new object[] { this.annotation, action, stampName };
			parent.DropDownItems.Add(item);
		}

		/// <summary>
		/// A stamp name outside the listed fourteen, including null, falls back to "Draft". This
		/// affects only the parent image; the stamp itself is not changed.
		/// </summary>
		private void AddStampMenu(ContextMenuStrip menu)
		{
			string imagePrefix = "Type.";
			string stampName = "Draft";
			PdfVisualRubberStampAnnotation stamp = this.annotation as PdfVisualRubberStampAnnotation;

			switch (stamp.StampName)
			{
				case "Approved": stampName = "Approved"; break;
				case "AsIs": stampName = "AsIs"; break;
				case "Confidential": stampName = "Confidential"; break;
				case "Departmental": stampName = "Departmental"; break;
				case "Draft": stampName = "Draft"; break;
				case "Experimental": stampName = "Experimental"; break;
				case "Expired": stampName = "Expired"; break;
				case "Final": stampName = "Final"; break;
				case "ForComment": stampName = "ForComment"; break;
				case "ForPublicRelease": stampName = "ForPublicRelease"; break;
				case "NotApproved": stampName = "NotApproved"; break;
				case "NotForPublicRelease": stampName = "NotForPublicRelease"; break;
				case "Sold": stampName = "Sold"; break;
				case "TopSecret": stampName = "TopSecret"; break;
			}

			DeviceEditor item = new DeviceEditor();
			item.Image = this.LoadImage(imagePrefix + stampName);
			// Stamp choices use the action "IconName" even though they set a stamp.
			// ApplyRubberStamp's "IconName" branch writes the value to StampName, so the action
			// string here and that branch must stay the same.
			this.AddStampItem(item, "IconName", imagePrefix, "Approved");
			this.AddStampItem(item, "IconName", imagePrefix, "AsIs");
			this.AddStampItem(item, "IconName", imagePrefix, "Confidential");
			this.AddStampItem(item, "IconName", imagePrefix, "Departmental");
			this.AddStampItem(item, "IconName", imagePrefix, "Draft");
			this.AddStampItem(item, "IconName", imagePrefix, "Experimental");
			this.AddStampItem(item, "IconName", imagePrefix, "Expired");
			this.AddStampItem(item, "IconName", imagePrefix, "Final");
			this.AddStampItem(item, "IconName", imagePrefix, "ForComment");
			this.AddStampItem(item, "IconName", imagePrefix, "ForPublicRelease");
			this.AddStampItem(item, "IconName", imagePrefix, "NotApproved");
			this.AddStampItem(item, "IconName", imagePrefix, "NotForPublicRelease");
			this.AddStampItem(item, "IconName", imagePrefix, "Sold");
			this.AddStampItem(item, "IconName", imagePrefix, "TopSecret");
			menu.Items.Add(item);
		}

		/// <summary>
		/// The Tag value is the whole-number percentage and the label shows it with a percent sign.
		/// The Apply methods divide it by 100, so 70 becomes an opacity of 0.7.
		/// </summary>
		private void AddOpacityItem(ToolStripMenuItem parent, string action, int opacity)
		{
			NetworkSerializer item = new NetworkSerializer(opacity);
			item.Text = string.Format("{0}%", opacity);
			item.Click += new EventHandler(this.OnItemClick);
			item.Tag = new object[] { this.annotation, action, opacity };
			parent.DropDownItems.Add(item);
		}

		/// <summary>
		/// Offers eleven steps from 0 to 100 in tens, so fully transparent (0) is one of the
		/// choices.
		/// </summary>
		private void AddOpacityMenu(ContextMenuStrip menu)
		{
			string action = "Opacity";
			DeviceEditor item = new DeviceEditor();
			item.Image = this.LoadImage(action);
			this.AddOpacityItem(item, action, 0);
			this.AddOpacityItem(item, action, 10);
			this.AddOpacityItem(item, action, 20);
			this.AddOpacityItem(item, action, 30);
			this.AddOpacityItem(item, action, 40);
			this.AddOpacityItem(item, action, 50);
			this.AddOpacityItem(item, action, 60);
			this.AddOpacityItem(item, action, 70);
			this.AddOpacityItem(item, action, 80);
			this.AddOpacityItem(item, action, 90);
			this.AddOpacityItem(item, action, 100);
			menu.Items.Add(item);
		}

		/// <summary>
		/// The Tag value is a System.Drawing DashStyle, not a PDF border style. Each Apply method
		/// translates it and builds the PDF dash pattern through GetDashPattern. Every item has the
		/// text "Custom", and its constructor receives the style.
		/// </summary>
		private void AddDashStyleItem(ToolStripMenuItem parent, string action, System.Drawing.Drawing2D.DashStyle dashStyle)
		{
			OutlineDictionary item = new OutlineDictionary(dashStyle);
			item.Text = "Custom";
			item.Click += new EventHandler(this.OnItemClick);
			item.Tag = new object[] { this.annotation, action, dashStyle };
			parent.DropDownItems.Add(item);
		}

		/// <summary>
		/// Offers five styles. For Solid, ApplyWidget writes a null pattern, while the
		/// PdfAnnotationBorder-based Apply methods change only Style and leave any earlier
		/// DashPattern as it was.
		/// </summary>
		private void AddDashStyleMenu(ContextMenuStrip menu)
		{
			string action = "BorderDashStyle.Set.";
			DeviceEditor item = new DeviceEditor();
			item.Image = this.LoadImage(action);
			this.AddDashStyleItem(item, action, System.Drawing.Drawing2D.DashStyle.Solid);
			this.AddDashStyleItem(item, action, System.Drawing.Drawing2D.DashStyle.Dash);
			this.AddDashStyleItem(item, action, System.Drawing.Drawing2D.DashStyle.DashDot);
			this.AddDashStyleItem(item, action, System.Drawing.Drawing2D.DashStyle.DashDotDot);
			this.AddDashStyleItem(item, action, System.Drawing.Drawing2D.DashStyle.Dot);
			menu.Items.Add(item);
		}

		/// <summary>
		/// Widths 1 to 5 are stored as int. The Apply methods cast them back with (int), and the
		/// PdfAnnotationBorder-based methods convert them to double.
		/// </summary>
		private void AddBorderWidthItem(ToolStripMenuItem parent, string action, int width)
		{
			ActivatorStream item = new ActivatorStream(width);
			item.Text = "Custom";
			item.Click += new EventHandler(this.OnItemClick);
			item.Tag = new object[] { this.annotation, action, width };
			parent.DropDownItems.Add(item);
		}

		private void AddBorderWidthMenu(ContextMenuStrip menu)
		{
			string action = "BorderWidth.Set.";
			DeviceEditor item = new DeviceEditor();
			item.Image = this.LoadImage(action);
			this.AddBorderWidthItem(item, action, 1);
			this.AddBorderWidthItem(item, action, 2);
			this.AddBorderWidthItem(item, action, 3);
			this.AddBorderWidthItem(item, action, 4);
			this.AddBorderWidthItem(item, action, 5);
			menu.Items.Add(item);
		}

		/// <summary>
		/// Adds dash style, width and outline colour, in that order. Circle, ink, line, link,
		/// polygon, square and widget menus all share this set.
		/// </summary>
		private void AddBorderMenus(ContextMenuStrip menu)
		{
			this.AddDashStyleMenu(menu);
			this.AddBorderWidthMenu(menu);
			this.AddOutlineColorMenu(menu);
		}

		/// <summary>
		/// The intensity number is appended to the image name, so 2 loads "CloudIntensity2". The
		/// int itself becomes the Tag value.
		/// </summary>
		private void AddCloudIntensityItem(ToolStripMenuItem parent, string action, int intensity)
		{
			DeviceEditor item = new DeviceEditor();
			item.Image = this.LoadImage("CloudIntensity" + intensity.ToString());
			item.Click += new EventHandler(this.OnItemClick);
			item.Tag = new object[] { this.annotation, action, intensity };
			parent.DropDownItems.Add(item);
		}

		/// <summary>
		/// Only two intensity levels, 1 and 2, are offered.
		/// </summary>
		private void AddCloudIntensityMenu(ContextMenuStrip menu)
		{
			DeviceEditor item = new DeviceEditor();
			item.Image = this.LoadImage("CloudIntensity");
			this.AddCloudIntensityItem(item, "CloudIntensity", 1);
			this.AddCloudIntensityItem(item, "CloudIntensity", 2);
			menu.Items.Add(item);
		}

		/// <summary>
		/// The value slot is null. Only ApplyFileAttachment has an "OpenFile" branch, and the item
		/// is added only for file attachments.
		/// </summary>
		private void AddOpenFileItem(ContextMenuStrip menu)
		{
			DeviceEditor item = new DeviceEditor();
			item.Image = this.LoadImage("OpenFile");
			item.Click += new EventHandler(this.OnItemClick);
			item.Tag = new object[] { this.annotation, "OpenFile", null };
			menu.Items.Add(item);
		}

		private void AddSaveAsItem(ContextMenuStrip menu)
		{
			DeviceEditor item = new DeviceEditor();
			item.Image = this.LoadImage("SaveAs");
			item.Click += new EventHandler(this.OnItemClick);
			item.Tag = new object[] { this.annotation, "SaveAs", null };
			menu.Items.Add(item);
		}

		private void AddFileIconItem(ToolStripMenuItem parent, string action, string imagePrefix, string iconName)
		{
			DeviceEditor item = new DeviceEditor(true);
			item.Image = this.LoadImage(imagePrefix + iconName);
			item.Click += new EventHandler(this.OnItemClick);
			item.Tag = new object[] { this.annotation, action, iconName };
			parent.DropDownItems.Add(item);
		}

		/// <summary>
		/// An unknown or null icon name falls back to "default" for the parent image. "default" is
		/// also one of the four choices, and picking it writes that literal string as the IconName.
		/// </summary>
		private void AddFileIconMenu(ContextMenuStrip menu)
		{
			string iconName = "default";
			string imagePrefix = "IconName.";
			PdfVisualFileAttachmentAnnotation fileAttachment = this.annotation as PdfVisualFileAttachmentAnnotation;
			switch (fileAttachment.IconName)
			{
				case "Paperclip": iconName = "Paperclip"; break;
				case "Graph": iconName = "Graph"; break;
				case "Tag": iconName = "Tag"; break;
			}

			DeviceEditor item = new DeviceEditor();
			item.Image = this.LoadImage(imagePrefix + iconName);
			this.AddFileIconItem(item, "IconName", imagePrefix, "Paperclip");
			this.AddFileIconItem(item, "IconName", imagePrefix, "default");
			this.AddFileIconItem(item, "IconName", imagePrefix, "Graph");
			this.AddFileIconItem(item, "IconName", imagePrefix, "Tag");
			menu.Items.Add(item);
		}

		/// <summary>
		/// symbol.ToString() gives the enum member name, so the images are named like
		/// "LineStartSymbol.Diamond". The enum value itself goes into the Tag.
		/// </summary>
		private void AddLineSymbolItem(ToolStripMenuItem parent, string action, string imagePrefix, PdfLineEndSymbol symbol)
		{
			DeviceEditor item = new DeviceEditor(true);
			item.Image = this.LoadImage(imagePrefix + symbol.ToString());
			item.Click += new EventHandler(this.OnItemClick);
			item.Tag = new object[] { this.annotation, action, symbol };
			parent.DropDownItems.Add(item);
		}

		/// <summary>
		/// ClosedArrow is the fallback image. The current start symbol is shown only when its enum
		/// value compares at or below OpenArrow; any member ordered after OpenArrow shows the
		/// ClosedArrow image instead. The submenu always offers the same four symbols.
		/// </summary>
		private void AddLineStartMenu(ContextMenuStrip menu)
		{
			string imagePrefix = "LineStartSymbol.";
			string symbolName = PdfLineEndSymbol.ClosedArrow.ToString();
			PdfVisualLineAnnotation line = this.annotation as PdfVisualLineAnnotation;
			if (line.StartLineSymbol <= PdfLineEndSymbol.OpenArrow)
			{
				symbolName = line.StartLineSymbol.ToString();
			}

			DeviceEditor item = new DeviceEditor();
			item.Image = this.LoadImage(imagePrefix + symbolName);
			this.AddLineSymbolItem(item, "LineStartSymbol", imagePrefix, PdfLineEndSymbol.OpenArrow);
			this.AddLineSymbolItem(item, "LineStartSymbol", imagePrefix, PdfLineEndSymbol.ClosedArrow);
			this.AddLineSymbolItem(item, "LineStartSymbol", imagePrefix, PdfLineEndSymbol.Diamond);
			this.AddLineSymbolItem(item, "LineStartSymbol", imagePrefix, PdfLineEndSymbol.None);
			menu.Items.Add(item);
		}

		/// <summary>
		/// Same rule as the start menu, applied to EndLineSymbol. The items carry the
		/// "LineEndSymbol" action, which ApplyLine writes to EndLineSymbol.
		/// </summary>
		private void AddLineEndMenu(ContextMenuStrip menu)
		{
			string imagePrefix = "LineEndSymbol.";
			string symbolName = PdfLineEndSymbol.ClosedArrow.ToString();
			PdfVisualLineAnnotation line = this.annotation as PdfVisualLineAnnotation;
			if (line.EndLineSymbol <= PdfLineEndSymbol.OpenArrow)
			{
				symbolName = line.EndLineSymbol.ToString();
			}

			DeviceEditor item = new DeviceEditor();
			item.Image = this.LoadImage(imagePrefix + symbolName);
			this.AddLineSymbolItem(item, "LineEndSymbol", imagePrefix, PdfLineEndSymbol.OpenArrow);
			this.AddLineSymbolItem(item, "LineEndSymbol", imagePrefix, PdfLineEndSymbol.ClosedArrow);
			this.AddLineSymbolItem(item, "LineEndSymbol", imagePrefix, PdfLineEndSymbol.Diamond);
			this.AddLineSymbolItem(item, "LineEndSymbol", imagePrefix, PdfLineEndSymbol.None);
			menu.Items.Add(item);
		}

		/// <summary>
		/// Every clickable item built above stores object[] {annotation, action, value}, and this
		/// handler unpacks it. Parent items have no handler, so they never get here. "Selector"
		/// returns early after documentView.JoinFile. Every other action goes to the Apply method
		/// for the annotation's type, and an action that method has no branch for is ignored.
		/// </summary>
		private void OnItemClick(object sender, EventArgs e)
		{
			object[] tag = (sender as ToolStripItem).Tag as object[];
			PdfVisualAnnotation visualAnnotation = tag[0] as PdfVisualAnnotation;
			string action = tag[1] as string;
			object value = tag[2];

			if (action == "Selector")
			{
				this.documentView.JoinFile(visualAnnotation);
				return;
			}

			// The grouping mirrors HideRegistry: the three polygon-like types go to ApplyPolyline
			// and both square types go to ApplySquare.
			switch (visualAnnotation.Annotation.Type)
			{
				case PdfAnnotationType.Circle: this.ApplyCircle(visualAnnotation as PdfVisualCircleAnnotation, action, value); break;
				case PdfAnnotationType.FileAttachment: this.ApplyFileAttachment(visualAnnotation as PdfVisualFileAttachmentAnnotation, action, value); break;
				case PdfAnnotationType.FreeText: this.ApplyFreeText(visualAnnotation as PdfVisualFreeTextAnnotation, action, value); break;
				case PdfAnnotationType.Ink: this.ApplyInk(visualAnnotation as PdfVisualInkAnnotation, action, value); break;
				case PdfAnnotationType.Line: this.ApplyLine(visualAnnotation as PdfVisualLineAnnotation, action, value); break;
				case PdfAnnotationType.Link: this.ApplyLink(visualAnnotation as PdfVisualLinkAnnotation, action, value); break;
				case PdfAnnotationType.Polygon:
				case PdfAnnotationType.Polyline:
				case PdfAnnotationType.CloudPolygon: this.ApplyPolyline(visualAnnotation as PdfVisualPolylineAnnotation, action, value); break;
				case PdfAnnotationType.RubberStamp: this.ApplyRubberStamp(visualAnnotation as PdfVisualRubberStampAnnotation, action, value); break;
				case PdfAnnotationType.Square:
				case PdfAnnotationType.CloudSquare: this.ApplySquare(visualAnnotation as PdfVisualSquareAnnotation, action, value); break;
				case PdfAnnotationType.Text: this.ApplyText(visualAnnotation as PdfVisualTextAnnotation, action, value); break;
				case PdfAnnotationType.Widget: this.ApplyWidget(visualAnnotation as PdfVisualFieldWidget, action, value); break;
			}
		}

		/// <summary>
		/// Each border action reads the current Border, creates a new PdfAnnotationBorder if it is
		/// null, changes one property and assigns the border back, so the first edit creates the
		/// border and attaches it. Colours pass only R, G and B; the Color's alpha is not passed.
		/// </summary>
		private void ApplyCircle(PdfVisualCircleAnnotation visual, string action, object value)
		{
			if (action == "BorderDashStyle.Set.")
			{
				System.Drawing.Drawing2D.DashStyle dashStyle = (System.Drawing.Drawing2D.DashStyle)value;
				PdfAnnotationBorder border = visual.Border;

				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}

				// Solid changes only Style. The four dashed styles set Style to Dashed and a
				// pattern scaled by the border's current width; for example, Dash at width 2 gives
				// {6, 8}.
				switch (dashStyle)
				{
					case System.Drawing.Drawing2D.DashStyle.Solid: border.Style = PdfAnnotationBorderStyle.Solid; break;
					case System.Drawing.Drawing2D.DashStyle.Dash:
					case System.Drawing.Drawing2D.DashStyle.DashDot:
					case System.Drawing.Drawing2D.DashStyle.DashDotDot:
					case System.Drawing.Drawing2D.DashStyle.Dot: border.Style = PdfAnnotationBorderStyle.Dashed; border.DashPattern = this.GetDashPattern(dashStyle, border.Width); break;
				}
				visual.Border = border;
			}
			else if (action == "BorderWidth.Set.")
			{
				int width = (int)value;
				PdfAnnotationBorder border = visual.Border;

				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}

				// Only Width is set here. This method does not recompute a dash pattern that was
				// derived earlier from the old width.
				border.Width = (double)width;
				visual.Border = border;
			}
			else if (action == "OutlineColor")
			{
				Color color = (Color)value;
				PdfAnnotationBorder border = visual.Border;

				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}
				border.Color = new PdfRgbColor(color.R, color.G, color.B);
				visual.Border = border;
			}
			else if (action == "FillColor")
			{
				Color color = (Color)value;
				visual.InteriorColor = new PdfRgbColor(color.R, color.G, color.B);
			}
			else if (action == "Opacity")
			{
				// The int from the Tag is divided by a double, so 40 gives 0.4, and 5 would give
				// 0.05 rather than being truncated to 0.
				double opacity = (int)value / 100d;
				visual.Opacity = opacity;
			}
		}

		/// <summary>
		/// Widget border properties are set directly on the visual rather than through a
		/// PdfAnnotationBorder, so there is no null border to create.
		/// </summary>
		private void ApplyWidget(PdfVisualFieldWidget visual, string action, object value)
		{
			if (action == "BorderDashStyle.Set.")
			{
				System.Drawing.Drawing2D.DashStyle dashStyle = (System.Drawing.Drawing2D.DashStyle)value;
				PdfAnnotationBorderStyle borderStyle = new PdfAnnotationBorderStyle();
				// The style starts as Solid with a null pattern, so choosing Solid writes Solid
				// and clears any dash pattern.
				borderStyle = PdfAnnotationBorderStyle.Solid;

				double[] dashPattern = null;

				switch (dashStyle)
				{
					case System.Drawing.Drawing2D.DashStyle.Dash:
					case System.Drawing.Drawing2D.DashStyle.DashDot:
					case System.Drawing.Drawing2D.DashStyle.DashDotDot:
					// The pattern is scaled by visual.BorderWidth as it is when the style is
					// chosen.
					case System.Drawing.Drawing2D.DashStyle.Dot: borderStyle = PdfAnnotationBorderStyle.Dashed; dashPattern = this.GetDashPattern(dashStyle, visual.BorderWidth); break;
				}
				// Style and pattern are both written between BeginUpdate and EndUpdate.
				visual.BeginUpdate();
				visual.BorderStyle = borderStyle;
				visual.BorderDashPattern = dashPattern;
				visual.EndUpdate();
			}
			else if (action == "BorderWidth.Set.")
			{
				int width = (int)value;
				visual.BorderWidth = width;
			}
			else if (action == "OutlineColor")
			{
				Color color = (Color)value;
				visual.BorderColor = new PdfRgbColor(color.R, color.G, color.B);
			}
			else if (action == "FillColor")
			{
				Color color = (Color)value;
				visual.BackgroundColor = new PdfRgbColor(color.R, color.G, color.B);
			}
		}

		/// <summary>
		/// For file attachments, colours go to OutlineColor and InteriorColor, and IconName takes
		/// the chosen string, including "default".
		/// </summary>
		private void ApplyFileAttachment(PdfVisualFileAttachmentAnnotation visual, string action, object value)
		{
			if (action == "OutlineColor")
			{
				Color color = (Color)value;
				visual.OutlineColor = new PdfRgbColor(color.R, color.G, color.B);
			}
			else if (action == "FillColor")
			{
				Color color = (Color)value;
				visual.InteriorColor = new PdfRgbColor(color.R, color.G, color.B);
			}
			else if (action == "Opacity")
			{
				double opacity = (int)value / 100d;
				visual.Opacity = opacity;
			}
			else if (action == "IconName")
			{
				visual.IconName = (string)value;
			}
			else if (action == "SaveAs")
			{
				SaveFileDialog saveFileDialog = new SaveFileDialog();
				saveFileDialog.Filter = "All files (*.*)|*.*";
				// The dialog is pre-filled with the stored file name, or an empty name when
				// FileName is null.
				saveFileDialog.FileName = visual.FileName != null ? visual.FileName : "";

				// Cancelling the dialog does nothing. A write failure is only printed to the
				// console and is not shown to the user.
				if (saveFileDialog.ShowDialog() == DialogResult.OK)
				{
					try
					{
						System.IO.File.WriteAllBytes(saveFileDialog.FileName, visual.Payload);
					}
					catch (Exception ex)
					{
						Console.WriteLine("Error while saving file: " + ex.ToString());
					}
				}
			}
			else if (action == "OpenFile")
			{
				OpenFileDialog openFileDialog = new OpenFileDialog();
				openFileDialog.Filter = "All files (*.*)|*.*";

				if (openFileDialog.ShowDialog() == DialogResult.OK)
				{
					try
					{
						// Payload is read first, so a read that throws leaves both Payload and
						// FileName unchanged. GetFileName keeps only the final name and drops the
						// folder part of the chosen path.
						visual.Payload = System.IO.File.ReadAllBytes(openFileDialog.FileName);
						visual.FileName = System.IO.Path.GetFileName(openFileDialog.FileName);
					}
					catch (Exception ex)
					{
						Console.WriteLine("Error while loading file: " + ex.ToString());
					}
				}
			}
		}

		/// <summary>
		/// Free text stores width and colours directly on the visual. The width is the int from the
		/// Tag.
		/// </summary>
		private void ApplyFreeText(PdfVisualFreeTextAnnotation visual, string action, object value)
		{
			if (action == "BorderWidth.Set.")
			{
				visual.BorderWidth = (int)value;
			}
			else if (action == "OutlineColor")
			{
				Color color = (Color)value;
				visual.BorderColor = new PdfRgbColor(color.R, color.G, color.B);
			}
			else if (action == "FillColor")
			{
				Color color = (Color)value;
				visual.InteriorColor = new PdfRgbColor(color.R, color.G, color.B);
			}
			else if (action == "TextColor")
			{
				Color color = (Color)value;
				visual.TextColor = new PdfRgbColor(color.R, color.G, color.B);
			}
		}

		/// <summary>
		/// Works like ApplyCircle, except the PdfAnnotationBorder lives in the Ink property, which
		/// is read, created if null and written back in the same way.
		/// </summary>
		private void ApplyInk(PdfVisualInkAnnotation visual, string action, object value)
		{
			if (action == "BorderDashStyle.Set.")
			{
				System.Drawing.Drawing2D.DashStyle dashStyle = (System.Drawing.Drawing2D.DashStyle)value;
				PdfAnnotationBorder border = visual.Ink;

				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}

				switch (dashStyle)
				{
					case System.Drawing.Drawing2D.DashStyle.Solid: border.Style = PdfAnnotationBorderStyle.Solid; break;
					case System.Drawing.Drawing2D.DashStyle.Dash:
					case System.Drawing.Drawing2D.DashStyle.DashDot:
					case System.Drawing.Drawing2D.DashStyle.DashDotDot:
					case System.Drawing.Drawing2D.DashStyle.Dot: border.Style = PdfAnnotationBorderStyle.Dashed; border.DashPattern = this.GetDashPattern(dashStyle, border.Width); break;
				}
				visual.Ink = border;
			}
			else if (action == "BorderWidth.Set.")
			{
				int width = (int)value;
				PdfAnnotationBorder border = visual.Ink;

				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}

				border.Width = (double)width;
				visual.Ink = border;
			}
			else if (action == "OutlineColor")
			{
				Color color = (Color)value;
				PdfAnnotationBorder border = visual.Ink;

				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}
				border.Color = new PdfRgbColor(color.R, color.G, color.B);
				visual.Ink = border;
			}
			else if (action == "Opacity")
			{
				double opacity = (int)value / 100d;
				visual.Opacity = opacity;
			}
		}

		/// <summary>
		/// The line's border lives in the Line property and follows the same read, create-if-null,
		/// write-back steps. This method also handles the two symbol actions, whose Tag values are
		/// PdfLineEndSymbol.
		/// </summary>
		private void ApplyLine(PdfVisualLineAnnotation visual, string action, object value)
		{
			if (action == "BorderDashStyle.Set.")
			{
				System.Drawing.Drawing2D.DashStyle dashStyle = (System.Drawing.Drawing2D.DashStyle)value;
				PdfAnnotationBorder border = visual.Line;

				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}

				switch (dashStyle)
				{
					case System.Drawing.Drawing2D.DashStyle.Solid: border.Style = PdfAnnotationBorderStyle.Solid; break;
					case System.Drawing.Drawing2D.DashStyle.Dash:
					case System.Drawing.Drawing2D.DashStyle.DashDot:
					case System.Drawing.Drawing2D.DashStyle.DashDotDot:
					case System.Drawing.Drawing2D.DashStyle.Dot: border.Style = PdfAnnotationBorderStyle.Dashed; border.DashPattern = this.GetDashPattern(dashStyle, border.Width); break;
				}
				visual.Line = border;
			}
			else if (action == "BorderWidth.Set.")
			{
				int width = (int)value;
				PdfAnnotationBorder border = visual.Line;

				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}

				border.Width = (double)width;
				visual.Line = border;
			}
			else if (action == "OutlineColor")
			{
				Color color = (Color)value;
				PdfAnnotationBorder border = visual.Line;

				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}

				border.Color = new PdfRgbColor(color.R, color.G, color.B);
				visual.Line = border;
			}
			else if (action == "FillColor")
			{
				Color color = (Color)value;
				visual.InteriorColor = new PdfRgbColor(color.R, color.G, color.B);
			}
			else if (action == "Opacity")
			{
				double opacity = (int)value / 100d;
				visual.Opacity = opacity;
			}
			else if (action == "LineStartSymbol")
			{
				PdfLineEndSymbol symbol = (PdfLineEndSymbol)value;
				visual.StartLineSymbol = symbol;
			}
			else if (action == "LineEndSymbol")
			{
				PdfLineEndSymbol symbol = (PdfLineEndSymbol)value;
				visual.EndLineSymbol = symbol;
			}
		}

		/// <summary>
		/// Handles only the three border actions. Any other action reaching here is ignored.
		/// </summary>
		private void ApplyLink(PdfVisualLinkAnnotation visual, string action, object value)
		{
			if (action == "BorderDashStyle.Set.")
			{
				System.Drawing.Drawing2D.DashStyle dashStyle = (System.Drawing.Drawing2D.DashStyle)value;
				PdfAnnotationBorder border = visual.Border;

				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}

				switch (dashStyle)
				{
					case System.Drawing.Drawing2D.DashStyle.Solid: border.Style = PdfAnnotationBorderStyle.Solid; break;
					case System.Drawing.Drawing2D.DashStyle.Dash:
					case System.Drawing.Drawing2D.DashStyle.DashDot:
					case System.Drawing.Drawing2D.DashStyle.DashDotDot:
					case System.Drawing.Drawing2D.DashStyle.Dot: border.Style = PdfAnnotationBorderStyle.Dashed; border.DashPattern = this.GetDashPattern(dashStyle, border.Width); break;
				}
				visual.Border = border;
			}
			else if (action == "BorderWidth.Set.")
			{
				int width = (int)value;
				PdfAnnotationBorder border = visual.Border;

				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}

				border.Width = (double)width;
				visual.Border = border;
			}
			else if (action == "OutlineColor")
			{
				Color color = (Color)value;
				PdfAnnotationBorder border = visual.Border;

				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}
				border.Color = new PdfRgbColor(color.R, color.G, color.B);
				visual.Border = border;
			}
		}

		/// <summary>
		/// Serves Polygon, Polyline and CloudPolygon alike, so the visual may be any of them.
		/// </summary>
		private void ApplyPolyline(PdfVisualPolylineAnnotation visual, string action, object value)
		{
			if (action == "BorderDashStyle.Set.")
			{
				System.Drawing.Drawing2D.DashStyle dashStyle = (System.Drawing.Drawing2D.DashStyle)value;
				PdfAnnotationBorder border = visual.Border;

				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}

				switch (dashStyle)
				{
					case System.Drawing.Drawing2D.DashStyle.Solid: border.Style = PdfAnnotationBorderStyle.Solid; break;
					case System.Drawing.Drawing2D.DashStyle.Dash:
					case System.Drawing.Drawing2D.DashStyle.DashDot:
					case System.Drawing.Drawing2D.DashStyle.DashDotDot:
					case System.Drawing.Drawing2D.DashStyle.Dot: border.Style = PdfAnnotationBorderStyle.Dashed; border.DashPattern = this.GetDashPattern(dashStyle, border.Width); break;
				}
				visual.Border = border;
			}
			else if (action == "BorderWidth.Set.")
			{
				int width = (int)value;
				PdfAnnotationBorder border = visual.Border;

				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}

				border.Width = (double)width;
				visual.Border = border;
			}
			else if (action == "OutlineColor")
			{
				Color color = (Color)value;
				PdfAnnotationBorder border = visual.Border;

				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}
				border.Color = new PdfRgbColor(color.R, color.G, color.B);
				visual.Border = border;
			}
			else if (action == "FillColor")
			{
				Color color = (Color)value;
				visual.InteriorColor = new PdfRgbColor(color.R, color.G, color.B);
			}
			else if (action == "Opacity")
			{
				double opacity = (int)value / 100d;
				visual.Opacity = opacity;
			}
			else if (action == "CloudIntensity")
			{
				// Only intensity items trigger this branch, and the polygon builder adds them only
				// for CloudPolygon, so the visual here is the cloud subtype.
				int intensity = (int)value;
				(visual as PdfVisualCloudPolygonAnnotation).Intensity = intensity;
			}
		}

		/// <summary>
		/// FillColor is written to the stamp's Color property, and the "IconName" action sets
		/// StampName, matching the action the stamp picker stores.
		/// </summary>
		private void ApplyRubberStamp(PdfVisualRubberStampAnnotation visual, string action, object value)
		{
			if (action == "FillColor")
			{
				Color color = (Color)value;
				visual.Color = new PdfRgbColor(color.R, color.G, color.B);
			}
			else if (action == "Opacity")
			{
				double opacity = (int)value / 100d;
				visual.Opacity = opacity;
			}
			else if (action == "IconName")
			{
				visual.StampName = (string)value;
			}
		}

		/// <summary>
		/// Mirrors ApplyPolyline, with Border, InteriorColor and Opacity on the square visual.
		/// </summary>
		private void ApplySquare(PdfVisualSquareAnnotation visual, string action, object value)
		{
			if (action == "BorderDashStyle.Set.")
			{
				System.Drawing.Drawing2D.DashStyle dashStyle = (System.Drawing.Drawing2D.DashStyle)value;
				PdfAnnotationBorder border = visual.Border;

				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}

				switch (dashStyle)
				{
					case System.Drawing.Drawing2D.DashStyle.Solid: border.Style = PdfAnnotationBorderStyle.Solid; break;
					case System.Drawing.Drawing2D.DashStyle.Dash:
					case System.Drawing.Drawing2D.DashStyle.DashDot:
					case System.Drawing.Drawing2D.DashStyle.DashDotDot:
					case System.Drawing.Drawing2D.DashStyle.Dot: border.Style = PdfAnnotationBorderStyle.Dashed; border.DashPattern = this.GetDashPattern(dashStyle, border.Width); break;
				}
				visual.Border = border;
			}
			else if (action == "BorderWidth.Set.")
			{
				int width = (int)value;
				PdfAnnotationBorder border = visual.Border;

				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}

				border.Width = (double)width;
				visual.Border = border;
			}
			else if (action == "OutlineColor")
			{
				Color color = (Color)value;
				PdfAnnotationBorder border = visual.Border;

				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}
				border.Color = new PdfRgbColor(color.R, color.G, color.B);
				visual.Border = border;
			}
			else if (action == "FillColor")
			{
				Color color = (Color)value;
				visual.InteriorColor = new PdfRgbColor(color.R, color.G, color.B);
			}
			else if (action == "Opacity")
			{
				double opacity = (int)value / 100d;
				visual.Opacity = opacity;
			}
			else if (action == "CloudIntensity")
			{
				// Reached only from intensity items, which the square builder adds only for
				// CloudSquare.
				int intensity = (int)value;
				(visual as PdfVisualCloudSquareAnnotation).Intensity = intensity;
			}
		}

		/// <summary>
		/// Text annotations take outline, fill, opacity and icon name directly on the visual, with
		/// no border object.
		/// </summary>
		private void ApplyText(PdfVisualTextAnnotation visual, string action, object value)
		{
			if (action == "OutlineColor")
			{
				Color color = (Color)value;
				visual.OutlineColor = new PdfRgbColor(color.R, color.G, color.B);
			}
			else if (action == "FillColor")
			{
				Color color = (Color)value;
				visual.InteriorColor = new PdfRgbColor(color.R, color.G, color.B);
			}
			else if (action == "Opacity")
			{
				double opacity = (int)value / 100d;
				visual.Opacity = opacity;
			}
			else if (action == "IconName")
			{
				visual.IconName = (string)value;
			}
		}

		/// <summary>
		/// Lengths scale with the width, and the 0.1 entries are very short on-segments between
		/// gaps of twice the width. With width 1, DashDotDot gives {3, 2, 0.1, 2, 0.1, 2}. With
		/// width 0, the scaled entries become 0, so Dash gives {0, 0}. Solid, or any style not
		/// listed, returns null.
		/// </summary>
		private double[] GetDashPattern(System.Drawing.Drawing2D.DashStyle dashStyle, double width)
		{
			double[] pattern = null;

			switch (dashStyle)
			{
				case System.Drawing.Drawing2D.DashStyle.Dash: pattern = new double[] { width * 3d, width * 4d }; break;
				case System.Drawing.Drawing2D.DashStyle.DashDot: pattern = new double[] { width * 3d, width * 2d, 0.1, width * 2d }; break;
				case System.Drawing.Drawing2D.DashStyle.DashDotDot: pattern = new double[] { width * 3d, width * 2d, 0.1, width * 2d, 0.1, width * 2d }; break;
				case System.Drawing.Drawing2D.DashStyle.Dot: pattern = new double[] { 0.1, width * 2d }; break;
			}
			return pattern;
		}

		/// <summary>
		/// Scale below 149 selects the 16-pixel set, 149 to 198 selects the 24-pixel set, and 199
		/// or above selects the 32-pixel set. The resource name is the namespace prefix plus the
		/// image name, the set name and ".png"; for example, "Opacity" at scale 175 becomes
		/// "Opacity.RibbonIcons24.png" under "MivaFen.View.Win.SharedResources.".
		/// </summary>
		private Bitmap LoadImage(string imageName)
		{
			string iconSet = "RibbonIcons16";

			if (this.scale < 149)
			{
				iconSet = "RibbonIcons16";
			}
			else if (this.scale < 199)
			{
				iconSet = "RibbonIcons24";
			}
			else
			{
				iconSet = "RibbonIcons32";
			}

			imageName = imageName + "." + iconSet + ".png";

			using (System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("MivaFen.View.Win.SharedResources." + imageName))
			{
				// The arithmetic is integer arithmetic and is converted to float only afterwards.
				// Scale 150 gives 144, while 133 gives 12768 / 100, truncated to 127.
				float resolution = ((96 * this.scale) / 100);

				Bitmap bitmap = (Bitmap)Image.FromStream(stream);
				// Sets the bitmap's dpi metadata to match the scale, so 100 gives 96 dpi on both
				// axes.
				bitmap.SetResolution(resolution, resolution);
				return bitmap;
			}
		}
	}
}
