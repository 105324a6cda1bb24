/*
 * Builds a WinForms context menu for one visual PDF annotation and applies the choice the user
 * clicks back onto that annotation. CreateMenu stores the view, the annotation and a scale
 * percent, then calls a per-type builder that adds drop-down groups for colors, opacity, border
 * style and width, icons, line end symbols and file transfer, and it always finishes with a delete
 * item. Each item that subscribes to Click carries a three-slot Tag holding the annotation, a key
 * string and a value. All of these items share OnMenuItemClick, which sends the delete key to the
 * view and routes every other key to a per-type ApplyTo method that compares it against the
 * strings the builders used. Icons come from embedded resources through LoadIcon, sized by the
 * stored scale.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using MivaFen.View.Annotations;
using MivaFen.Annotations;
using MivaFen.Graphics;
using System.Drawing.Drawing2D;
using MivaFen.View.Forms;


namespace MivaFen.View.Win
{
	/// <summary>
	/// Holds the inputs of the most recent CreateMenu call in three fields. The Add methods and
	/// LoadIcon read those fields while the menu is being filled, so none of them may run before
	/// CreateMenu has set them. Reusing one instance for a second menu overwrites the fields.
	/// </summary>
	class PdfAnnotationMenu
	{

		private const string DeleteKey = "Delete";
		private const string ContentsKey = "Contents";
		private const string OutlineColorKey = "OutlineColor";
		private const string FillColorKey = "FillColor";
		private const string TextColorKey = "TextColor";
		private const string OpacityKey = "Opacity";
		private const string IconNameKey = "IconName";
		private const string BorderStyleKey = "BorderStyle";
		private const string BorderWidthKey = "BorderWidth";
		private const string CloudIntensityKey = "CloudIntensity";
		private const string DownloadDocumentKey = "DownloadDocument";
		private const string UploadDocumentKey = "UploadDocument";
		private const string LineStartSymbolKey = "LineStartSymbol";
		private const string LineEndSymbolKey = "LineEndSymbol";

		/// <summary>
		/// The annotation the menu is currently being built for. Every clickable item copies it
		/// into its Tag, so a click acts on the annotation that item was built for, not on whatever
		/// this field holds later.
		/// </summary>
		private PdfVisualAnnotation annotation;

		/// <summary>
		/// The view from the last CreateMenu call. OnMenuItemClick reads this field, not the Tag,
		/// for the delete action, so a delete on an older menu goes to the most recently stored
		/// view.
		/// </summary>
		private PdfDocumentView documentView;

		/// <summary>
		/// The display scale in percent from the last CreateMenu call. LoadIcon reads it to choose
		/// the icon size suffix and the bitmap resolution.
		/// </summary>
		private int scalePercent;

	    public PdfAnnotationMenu()
		{

		}

		/// <summary>
		/// The fields are assigned first because every builder and LoadIcon read them during
		/// construction. ShowImageMargin stays on and the check margin off, because almost every
		/// item gets a LoadIcon bitmap and none uses a check mark. A type that matches no case gets
		/// a menu holding only the delete item. The menu is returned unshown, and showing it is
		/// left to the caller.
		/// </summary>
		internal ContextMenuStrip CreateMenu(PdfDocumentView view, PdfVisualAnnotation visualAnnotation, int scale)
		{
			scalePercent = scale;
			this.documentView = view;
			this.annotation = visualAnnotation;
			ContextMenuStrip menu = new ContextMenuStrip();
			menu.ShowCheckMargin = false;
			menu.ShowImageMargin = true;
			switch (visualAnnotation.Annotation.Type)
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
				case PdfAnnotationType.Polyline:
				case PdfAnnotationType.CloudPolygon:
					// Polygon, Polyline and CloudPolygon share one builder. The flag is true only
					// for CloudPolygon, which is the only one of the three that gets the cloud
					// intensity group.
					this.BuildPolylineMenu(menu, visualAnnotation.Annotation.Type == PdfAnnotationType.CloudPolygon);
					break;
				case PdfAnnotationType.RubberStamp:
					this.BuildRubberStampMenu(menu);
					break;
				case PdfAnnotationType.Square:
				case PdfAnnotationType.CloudSquare:
					// Square and CloudSquare share one builder. The flag is true only for
					// CloudSquare, which alone gets the intensity group.
					this.BuildSquareMenu(menu, visualAnnotation.Annotation.Type == PdfAnnotationType.CloudSquare);
					break;
				case PdfAnnotationType.Text:
					this.BuildTextMenu(menu);
					break;
				case PdfAnnotationType.Widget:
					this.BuildWidgetMenu(menu);
					break;
			}
			// This call comes after the type-specific groups, so delete is always the last entry,
			// whatever the annotation type.
			this.AddDeleteItem(menu);
			return menu;
		}

		/// <summary>
		/// One string serves as the icon name and as the Tag key, and OnMenuItemClick tests the
		/// same call to recognise delete. Changing one of them without the others breaks deletion.
		/// The value slot is null because delete needs no argument.
		/// </summary>
		private void AddDeleteItem(ContextMenuStrip menu)
		{
			OutlineOptions item = new OutlineOptions();
			item.Image = this.LoadIcon(EditorProvider.JoinLine(4531));
			item.Click += this.OnMenuItemClick;
			item.Tag = new object[] { this.annotation, EditorProvider.JoinLine(4531), null };
			menu.Items.Add(item);
		}

		/// <summary>
		/// The call order here is the order shown on screen: contents, border style, border width,
		/// outline color, fill color, opacity. AddBorderMenus contributes three of those groups.
		/// </summary>
		private void BuildCircleMenu(ContextMenuStrip menu)
		{
			this.AddContentsMenu(menu);
			this.AddBorderMenus(menu);
			this.AddFillColorMenu(menu);
			this.AddOpacityMenu(menu);
		}

		/// <summary>
		/// Widgets get only the border and fill groups. These match the four keys ApplyToWidget
		/// tests; it has no opacity branch.
		/// </summary>
		private void BuildWidgetMenu(ContextMenuStrip menu)
		{
			this.AddBorderMenus(menu);
			this.AddFillColorMenu(menu);
		}

		/// <summary>
		/// Besides the appearance groups, this adds open and save entries whose keys make
		/// ApplyToFileAttachment show a file dialog and then load or write the attachment payload.
		/// </summary>
		private void BuildFileAttachmentMenu(ContextMenuStrip menu)
		{
			this.AddAttachmentIconMenu(menu);
			this.AddContentsMenu(menu);
			this.AddOutlineColorMenu(menu);
			this.AddFillColorMenu(menu);
			this.AddOpacityMenu(menu);
			this.AddOpenFileItem(menu);
			this.AddSaveFileItem(menu);
		}

		/// <summary>
		/// This calls AddBorderWidthMenu directly instead of AddBorderMenus, so no border style
		/// group appears, and ApplyToFreeText has no style branch either. The text color group is
		/// added only in this builder.
		/// </summary>
		private void BuildFreeTextMenu(ContextMenuStrip menu)
		{
			this.AddBorderWidthMenu(menu);
			this.AddOutlineColorMenu(menu);
			this.AddFillColorMenu(menu);
			this.AddTextColorMenu(menu);
		}

		/// <summary>
		/// There is no fill color group. ApplyToInk applies the border keys to the annotation's Ink
		/// property rather than to a Border.
		/// </summary>
		private void BuildInkMenu(ContextMenuStrip menu)
		{
			this.AddContentsMenu(menu);
			this.AddBorderMenus(menu);
			this.AddOpacityMenu(menu);
		}

		/// <summary>
		/// The start and end symbol groups come first and use different keys, so ApplyToLine can
		/// tell which end of the line to change.
		/// </summary>
		private void BuildLineMenu(ContextMenuStrip menu)
		{
			this.AddLineStartMenu(menu);
			this.AddLineEndMenu(menu);
			this.AddContentsMenu(menu);
			this.AddBorderMenus(menu);
			this.AddFillColorMenu(menu);
			this.AddOpacityMenu(menu);
		}

		/// <summary>
		/// Only the three border groups are added, matching the style, width and outline color keys
		/// that ApplyToLink handles.
		/// </summary>
		private void BuildLinkMenu(ContextMenuStrip menu)
		{
			this.AddBorderMenus(menu);
		}

		/// <summary>
		/// The cloud intensity key is produced only by the group added under isCloud.
		/// ApplyToPolyline casts the target to the cloud subtype for that key.
		/// </summary>
		private void BuildPolylineMenu(ContextMenuStrip menu, bool isCloud)
		{
			this.AddContentsMenu(menu);
			this.AddBorderMenus(menu);
			this.AddFillColorMenu(menu);
			this.AddOpacityMenu(menu);
			if (isCloud)
			{
				this.AddCloudIntensityMenu(menu);
			}
		}

		/// <summary>
		/// The stamp picker comes first. In ApplyToRubberStamp the fill color key sets the stamp's
		/// Color property.
		/// </summary>
		private void BuildRubberStampMenu(ContextMenuStrip menu)
		{
			this.AddStampMenu(menu);
			this.AddContentsMenu(menu);
			this.AddFillColorMenu(menu);
			this.AddOpacityMenu(menu);
		}

		/// <summary>
		/// This builds the same groups in the same order as the polyline builder. The intensity
		/// value it adds for cloud squares is cast to PdfVisualCloudSquareAnnotation in
		/// ApplyToSquare.
		/// </summary>
		private void BuildSquareMenu(ContextMenuStrip menu, bool isCloud)
		{
			this.AddContentsMenu(menu);
			this.AddBorderMenus(menu);
			this.AddFillColorMenu(menu);
			this.AddOpacityMenu(menu);
			if (isCloud)
			{
				this.AddCloudIntensityMenu(menu);
			}
		}

		/// <summary>
		/// The icon picker comes first, followed by contents and the color and opacity groups that
		/// ApplyToText handles.
		/// </summary>
		private void BuildTextMenu(ContextMenuStrip menu)
		{
			this.AddTextIconMenu(menu);
			this.AddContentsMenu(menu);
			this.AddOutlineColorMenu(menu);
			this.AddFillColorMenu(menu);
			this.AddOpacityMenu(menu);
		}

		/// <summary>
		/// The same sixteen named colors are added under any parent, in this fixed order. The key
		/// alone decides which property a choice changes, so one list serves the outline, fill and
		/// text color groups.
		/// </summary>
		private void AddColorItems(ToolStripMenuItem parentItem, string key)
		{
			AddColorItem(parentItem, key, Color.Black, EditorProvider.JoinLine(4544));
			AddColorItem(parentItem, key, Color.White, EditorProvider.JoinLine(4555));
			AddColorItem(parentItem, key, Color.Gray, EditorProvider.JoinLine(4566));
			AddColorItem(parentItem, key, Color.Silver, EditorProvider.JoinLine(4575));
			AddColorItem(parentItem, key, Color.Maroon, EditorProvider.JoinLine(4588));
			AddColorItem(parentItem, key, Color.Red, EditorProvider.JoinLine(4601));
			AddColorItem(parentItem, key, Color.Purple, EditorProvider.JoinLine(4608));
			AddColorItem(parentItem, key, Color.Fuchsia, EditorProvider.JoinLine(4621));
			AddColorItem(parentItem, key, Color.Green, EditorProvider.JoinLine(4636));
			AddColorItem(parentItem, key, Color.Lime, EditorProvider.JoinLine(4647));
			AddColorItem(parentItem, key, Color.Olive, EditorProvider.JoinLine(4656));
			AddColorItem(parentItem, key, Color.Yellow, EditorProvider.JoinLine(4667));
			AddColorItem(parentItem, key, Color.Navy, EditorProvider.JoinLine(4680));
			AddColorItem(parentItem, key, Color.Blue, EditorProvider.JoinLine(4689));
			AddColorItem(parentItem, key, Color.Teal, EditorProvider.JoinLine(4698));
			AddColorItem(parentItem, key, Color.Aqua, EditorProvider.JoinLine(4707));
		}

		/// <summary>
		/// The Tag value is the Color itself. The ApplyTo methods build a PdfRgbColor from its R, G
		/// and B only, so alpha never reaches the annotation. The returned index is not used.
		/// </summary>
		private void AddColorItem(ToolStripMenuItem parentItem, string key, Color color, string text)
		{
			RegistrySettings item = new RegistrySettings(color);
			item.Text = text;
			item.Click += this.OnMenuItemClick;
			item.Tag = new object[] { this.annotation, key, color };
			int index = parentItem.DropDownItems.Add(item);
		}

		/// <summary>
		/// One string names the parent's icon and is also the key on every child. The parent has no
		/// Click handler, so only the child colors reach OnMenuItemClick.
		/// </summary>
		private void AddOutlineColorMenu(ContextMenuStrip menu)
		{
			OutlineOptions item = new OutlineOptions();
			item.Image = this.LoadIcon(EditorProvider.JoinLine(4716));
			this.AddColorItems(item, EditorProvider.JoinLine(4716));
			int index = menu.Items.Add(item);
		}

		/// <summary>
		/// This follows the outline group pattern with its own key. Most ApplyTo methods map that
		/// key to InteriorColor, widgets map it to BackgroundColor and rubber stamps to Color.
		/// </summary>
		private void AddFillColorMenu(ContextMenuStrip menu)
		{
			OutlineOptions item = new OutlineOptions();
			item.Image = this.LoadIcon(EditorProvider.JoinLine(4741));
			this.AddColorItems(item, EditorProvider.JoinLine(4741));
			int index = menu.Items.Add(item);
		}

		/// <summary>
		/// Only BuildFreeTextMenu adds this group, and only ApplyToFreeText tests its key, setting
		/// TextColor.
		/// </summary>
		private void AddTextColorMenu(ContextMenuStrip menu)
		{
			OutlineOptions item = new OutlineOptions();
			item.Image = this.LoadIcon(EditorProvider.JoinLine(4760));
			this.AddColorItems(item, EditorProvider.JoinLine(4760));
			int index = menu.Items.Add(item);
		}

		/// <summary>
		/// The group hosts a DiskResolver built from the underlying annotation instead of clickable
		/// entries. That child gets no Tag or Click handler from this class, so OnMenuItemClick
		/// never sees it.
		/// </summary>
		private void AddContentsMenu(ContextMenuStrip menu)
		{
			OutlineOptions item = new OutlineOptions();
			item.Image = this.LoadIcon(EditorProvider.JoinLine(4779));
			DiskResolver editor = new DiskResolver(this.annotation.Annotation);
			item.DropDownItems.Add(editor);
			int index = menu.Items.Add(item);
		}

		/// <summary>
		/// Picker entries are created with OutlineOptions(true), as are the stamp, attachment and
		/// line symbol entries. The resource name is prefix plus iconName, while the Tag keeps
		/// iconName alone, which ApplyToText writes to IconName.
		/// </summary>
		private void AddTextIconItem(ToolStripMenuItem parentItem, string key, string prefix, string iconName)
		{
			OutlineOptions item = new OutlineOptions(true);
			item.Image = this.LoadIcon(prefix + iconName);
			item.Click += this.OnMenuItemClick;
			item.Tag = new object[] { this.annotation, key, iconName };
			int index = parentItem.DropDownItems.Add(item);
		}

		/// <summary>
		/// The parent item shows the annotation's current icon when its IconName is one of the
		/// fifteen known names, and otherwise the default name. For example, an IconName of null or
		/// one missing from knownIcons keeps the default, and the default itself appears in the
		/// list and among the entries below.
		/// </summary>
		private void AddTextIconMenu(ContextMenuStrip menu)
		{
			string prefix = EditorProvider.JoinLine(4796);
			string iconName = EditorProvider.JoinLine(4813);
			PdfVisualTextAnnotation textAnnotation = this.annotation as PdfVisualTextAnnotation;
			OutlineOptions iconMenu;
			string[] knownIcons = new string[]
			{
				EditorProvider.JoinLine(4822),
				EditorProvider.JoinLine(4833),
				EditorProvider.JoinLine(4844),
				EditorProvider.JoinLine(4857),
				EditorProvider.JoinLine(4870),
				EditorProvider.JoinLine(4885),
				EditorProvider.JoinLine(4900),
				EditorProvider.JoinLine(4813),
				EditorProvider.JoinLine(4909),
				EditorProvider.JoinLine(4925),
				EditorProvider.JoinLine(4950),
				EditorProvider.JoinLine(4918),
				EditorProvider.JoinLine(4975),
				EditorProvider.JoinLine(4994),
				EditorProvider.JoinLine(5015)
			};
			// A null IconName skips the lookup. Array.IndexOf returns -1 for any name not in
			// knownIcons, which leaves iconName at the default.
			if (textAnnotation.IconName != null && Array.IndexOf(knownIcons, textAnnotation.IconName) >= 0)
			{
				iconName = textAnnotation.IconName;
			}
			iconMenu = new OutlineOptions();
			iconMenu.Image = this.LoadIcon(prefix + iconName);
			// Fifteen entries follow, all with one key. That key is shared with the stamp and
			// attachment pickers; the annotation type checked in OnMenuItemClick decides which
			// property the choice changes. The on-screen order here differs from the order of
			// knownIcons.
			this.AddTextIconItem(iconMenu, EditorProvider.JoinLine(5038), prefix, EditorProvider.JoinLine(4822));
			this.AddTextIconItem(iconMenu, EditorProvider.JoinLine(5038), prefix, EditorProvider.JoinLine(4844));
			this.AddTextIconItem(iconMenu, EditorProvider.JoinLine(5038), prefix, EditorProvider.JoinLine(4870));
			this.AddTextIconItem(iconMenu, EditorProvider.JoinLine(5038), prefix, EditorProvider.JoinLine(4833));
			this.AddTextIconItem(iconMenu, EditorProvider.JoinLine(5038), prefix, EditorProvider.JoinLine(4900));
			this.AddTextIconItem(iconMenu, EditorProvider.JoinLine(5038), prefix, EditorProvider.JoinLine(4857));
			this.AddTextIconItem(iconMenu, EditorProvider.JoinLine(5038), prefix, EditorProvider.JoinLine(4918));
			this.AddTextIconItem(iconMenu, EditorProvider.JoinLine(5038), prefix, EditorProvider.JoinLine(4925));
			this.AddTextIconItem(iconMenu, EditorProvider.JoinLine(5038), prefix, EditorProvider.JoinLine(4813));
			this.AddTextIconItem(iconMenu, EditorProvider.JoinLine(5038), prefix, EditorProvider.JoinLine(4975));
			this.AddTextIconItem(iconMenu, EditorProvider.JoinLine(5038), prefix, EditorProvider.JoinLine(4994));
			this.AddTextIconItem(iconMenu, EditorProvider.JoinLine(5038), prefix, EditorProvider.JoinLine(4950));
			this.AddTextIconItem(iconMenu, EditorProvider.JoinLine(5038), prefix, EditorProvider.JoinLine(4909));
			this.AddTextIconItem(iconMenu, EditorProvider.JoinLine(5038), prefix, EditorProvider.JoinLine(4885));
			this.AddTextIconItem(iconMenu, EditorProvider.JoinLine(5038), prefix, EditorProvider.JoinLine(5015));
			int index = menu.Items.Add(iconMenu);
		}

		/// <summary>
		/// The Tag value is the stamp name, which ApplyToRubberStamp assigns to StampName. The icon
		/// is looked up under prefix plus that name.
		/// </summary>
		private void AddStampItem(ToolStripMenuItem parentItem, string key, string prefix, string stampName)
		{
			OutlineOptions item = new OutlineOptions(true);
			item.Image = this.LoadIcon(prefix + stampName);
			item.Click += this.OnMenuItemClick;
			item.Tag = new object[] { this.annotation, key, stampName };
			int index = parentItem.DropDownItems.Add(item);
		}

		/// <summary>
		/// The parent icon follows the same rule as the text icon menu. StampName is shown when it
		/// is one of the fourteen known names; otherwise the default is shown, and the default is
		/// itself in the list.
		/// </summary>
		private void AddStampMenu(ContextMenuStrip menu)
		{
			string prefix = EditorProvider.JoinLine(5055);
			string stampName = EditorProvider.JoinLine(5086);
			PdfVisualRubberStampAnnotation stampAnnotation = this.annotation as PdfVisualRubberStampAnnotation;
			OutlineOptions stampMenu;
			string[] knownStamps = new string[]
			{
				EditorProvider.JoinLine(5114),
				EditorProvider.JoinLine(5123),
				EditorProvider.JoinLine(5132),
				EditorProvider.JoinLine(5157),
				EditorProvider.JoinLine(5182),
				EditorProvider.JoinLine(5086),
				EditorProvider.JoinLine(5207),
				EditorProvider.JoinLine(5097),
				EditorProvider.JoinLine(5218),
				EditorProvider.JoinLine(5233),
				EditorProvider.JoinLine(5254),
				EditorProvider.JoinLine(5287),
				EditorProvider.JoinLine(5310),
				EditorProvider.JoinLine(5349)
			};
			if (stampAnnotation.StampName != null && Array.IndexOf(knownStamps, stampAnnotation.StampName) >= 0)
			{
				stampName = stampAnnotation.StampName;
			}
			stampMenu = new OutlineOptions();
			stampMenu.Image = this.LoadIcon(prefix + stampName);
			// Fourteen entries follow under the shared picker key, in an order that differs from
			// knownStamps.
			this.AddStampItem(stampMenu, EditorProvider.JoinLine(5038), prefix, EditorProvider.JoinLine(5097));
			this.AddStampItem(stampMenu, EditorProvider.JoinLine(5038), prefix, EditorProvider.JoinLine(5114));
			this.AddStampItem(stampMenu, EditorProvider.JoinLine(5038), prefix, EditorProvider.JoinLine(5132));
			this.AddStampItem(stampMenu, EditorProvider.JoinLine(5038), prefix, EditorProvider.JoinLine(5157));
			this.AddStampItem(stampMenu, EditorProvider.JoinLine(5038), prefix, EditorProvider.JoinLine(5086));
			this.AddStampItem(stampMenu, EditorProvider.JoinLine(5038), prefix, EditorProvider.JoinLine(5182));
			this.AddStampItem(stampMenu, EditorProvider.JoinLine(5038), prefix, EditorProvider.JoinLine(5218));
			this.AddStampItem(stampMenu, EditorProvider.JoinLine(5038), prefix, EditorProvider.JoinLine(5207));
			this.AddStampItem(stampMenu, EditorProvider.JoinLine(5038), prefix, EditorProvider.JoinLine(5233));
			this.AddStampItem(stampMenu, EditorProvider.JoinLine(5038), prefix, EditorProvider.JoinLine(5254));
			this.AddStampItem(stampMenu, EditorProvider.JoinLine(5038), prefix, EditorProvider.JoinLine(5287));
			this.AddStampItem(stampMenu, EditorProvider.JoinLine(5038), prefix, EditorProvider.JoinLine(5310));
			this.AddStampItem(stampMenu, EditorProvider.JoinLine(5038), prefix, EditorProvider.JoinLine(5123));
			this.AddStampItem(stampMenu, EditorProvider.JoinLine(5038), prefix, EditorProvider.JoinLine(5349));
			int index = menu.Items.Add(stampMenu);
		}

		/// <summary>
		/// The value is a whole percentage. The ApplyTo methods divide it by 100, so 30 becomes
		/// 0.3. The label comes from a format string with the percentage filled in.
		/// </summary>
		private void AddOpacityItem(ToolStripMenuItem parentItem, string key, int opacity)
		{
			ToolboxEditor item = new ToolboxEditor(opacity);
			item.Text = string.Format(EditorProvider.JoinLine(5368), opacity);
			item.Click += this.OnMenuItemClick;
			item.Tag = new object[] { this.annotation, key, opacity };
			int index = parentItem.DropDownItems.Add(item);
		}

		/// <summary>
		/// Eleven entries run from 0 to 100 in steps of ten, so the annotation opacity can be set
		/// from 0.0 to 1.0 in tenths.
		/// </summary>
		private void AddOpacityMenu(ContextMenuStrip menu)
		{
			OutlineOptions item = new OutlineOptions();
			item.Image = this.LoadIcon(EditorProvider.JoinLine(5377));
			this.AddOpacityItem(item, EditorProvider.JoinLine(5377), 0);
			this.AddOpacityItem(item, EditorProvider.JoinLine(5377), 10);
			this.AddOpacityItem(item, EditorProvider.JoinLine(5377), 20);
			this.AddOpacityItem(item, EditorProvider.JoinLine(5377), 30);
			this.AddOpacityItem(item, EditorProvider.JoinLine(5377), 40);
			this.AddOpacityItem(item, EditorProvider.JoinLine(5377), 50);
			this.AddOpacityItem(item, EditorProvider.JoinLine(5377), 60);
			this.AddOpacityItem(item, EditorProvider.JoinLine(5377), 70);
			this.AddOpacityItem(item, EditorProvider.JoinLine(5377), 80);
			this.AddOpacityItem(item, EditorProvider.JoinLine(5377), 90);
			this.AddOpacityItem(item, EditorProvider.JoinLine(5377), 100);
			int index = menu.Items.Add(item);
		}

		/// <summary>
		/// Every style entry gets the same text and is told its DashStyle when constructed. The Tag
		/// value is that DashStyle, which the ApplyTo methods turn into a border style and a dash
		/// pattern.
		/// </summary>
		private void AddBorderStyleItem(ToolStripMenuItem parentItem, string key, DashStyle dashStyle)
		{
			StreamToken item = new StreamToken(dashStyle);
			item.Text = EditorProvider.JoinLine(5392);
			item.Click += this.OnMenuItemClick;
			item.Tag = new object[] { this.annotation, key, dashStyle };
			parentItem.DropDownItems.Add(item);
		}

		/// <summary>
		/// There are five entries. Solid maps to a solid border; Dash, DashDot, DashDotDot and Dot
		/// map to a dashed border whose pattern comes from CreateDashPattern.
		/// </summary>
		private void AddBorderStyleMenu(ContextMenuStrip menu)
		{
			OutlineOptions item = new OutlineOptions();
			item.Image = this.LoadIcon(EditorProvider.JoinLine(5395));
			this.AddBorderStyleItem(item, EditorProvider.JoinLine(5395), DashStyle.Solid);
			this.AddBorderStyleItem(item, EditorProvider.JoinLine(5395), DashStyle.Dash);
			this.AddBorderStyleItem(item, EditorProvider.JoinLine(5395), DashStyle.DashDot);
			this.AddBorderStyleItem(item, EditorProvider.JoinLine(5395), DashStyle.DashDotDot);
			this.AddBorderStyleItem(item, EditorProvider.JoinLine(5395), DashStyle.Dot);
			int index = menu.Items.Add(item);
		}

		/// <summary>
		/// The entry uses the same shared text as the style entries. The int width is cast back in
		/// the ApplyTo methods. Most store it as a double on a PdfAnnotationBorder, while widgets
		/// and free text set BorderWidth directly.
		/// </summary>
		private void AddBorderWidthItem(ToolStripMenuItem parentItem, string key, int width)
		{
			ContextToken item = new ContextToken(width);
			item.Text = EditorProvider.JoinLine(5392);
			item.Click += this.OnMenuItemClick;
			item.Tag = new object[] { this.annotation, key, width };
			int index = parentItem.DropDownItems.Add(item);
		}

		/// <summary>
		/// Widths 1 through 5 are offered, all under one key shared with the icon name.
		/// </summary>
		private void AddBorderWidthMenu(ContextMenuStrip menu)
		{
			OutlineOptions item = new OutlineOptions();
			item.Image = this.LoadIcon(EditorProvider.JoinLine(5418));
			this.AddBorderWidthItem(item, EditorProvider.JoinLine(5418), 1);
			this.AddBorderWidthItem(item, EditorProvider.JoinLine(5418), 2);
			this.AddBorderWidthItem(item, EditorProvider.JoinLine(5418), 3);
			this.AddBorderWidthItem(item, EditorProvider.JoinLine(5418), 4);
			this.AddBorderWidthItem(item, EditorProvider.JoinLine(5418), 5);
			menu.Items.Add(item);
		}

		/// <summary>
		/// Border style, border width and outline color are always added together, in this order,
		/// by every builder that uses this helper.
		/// </summary>
		private void AddBorderMenus(ContextMenuStrip menu)
		{
			this.AddBorderStyleMenu(menu);
			this.AddBorderWidthMenu(menu);
			this.AddOutlineColorMenu(menu);
		}

		/// <summary>
		/// The icon name is the intensity key followed by the number, so intensity 2 loads the key
		/// with "2" appended. Unlike the picker entries, this uses the parameterless OutlineOptions
		/// constructor.
		/// </summary>
		private void AddCloudIntensityItem(ToolStripMenuItem parentItem, string key, int intensity)
		{
			OutlineOptions item = new OutlineOptions();
			item.Image = this.LoadIcon(EditorProvider.JoinLine(5441) + intensity.ToString());
			item.Click += this.OnMenuItemClick;
			item.Tag = new object[] { this.annotation, key, intensity };
			int index = parentItem.DropDownItems.Add(item);
		}

		/// <summary>
		/// Only intensities 1 and 2 are offered. ApplyToPolyline and ApplyToSquare assign the
		/// chosen int to the cloud subtype's Intensity.
		/// </summary>
		private void AddCloudIntensityMenu(ContextMenuStrip menu)
		{
			OutlineOptions item = new OutlineOptions();
			item.Image = this.LoadIcon(EditorProvider.JoinLine(5441));
			this.AddCloudIntensityItem(item, EditorProvider.JoinLine(5441), 1);
			this.AddCloudIntensityItem(item, EditorProvider.JoinLine(5441), 2);
			int index = menu.Items.Add(item);
		}

		/// <summary>
		/// The value slot is null. The key alone makes ApplyToFileAttachment show an open dialog
		/// and replace the payload.
		/// </summary>
		private void AddOpenFileItem(ContextMenuStrip menu)
		{
			OutlineOptions item = new OutlineOptions();
			item.Image = this.LoadIcon(EditorProvider.JoinLine(5470));
			item.Click += this.OnMenuItemClick;
			item.Tag = new object[] { this.annotation, EditorProvider.JoinLine(5470), null };
			int index = menu.Items.Add(item);
		}

		/// <summary>
		/// The value slot is null. The key alone makes ApplyToFileAttachment show a save dialog and
		/// write the payload out.
		/// </summary>
		private void AddSaveFileItem(ContextMenuStrip menu)
		{
			OutlineOptions item = new OutlineOptions();
			item.Image = this.LoadIcon(EditorProvider.JoinLine(5499));
			item.Click += this.OnMenuItemClick;
			item.Tag = new object[] { this.annotation, EditorProvider.JoinLine(5499), null };
			int index = menu.Items.Add(item);
		}

		/// <summary>
		/// The Tag value is the bare icon name, which ApplyToFileAttachment assigns to IconName.
		/// </summary>
		private void AddAttachmentIconItem(ToolStripMenuItem parentItem, string key, string prefix, string iconName)
		{
			OutlineOptions item = new OutlineOptions(true);
			item.Image = this.LoadIcon(prefix + iconName);
			item.Click += this.OnMenuItemClick;
			item.Tag = new object[] { this.annotation, key, iconName };
			int index = parentItem.DropDownItems.Add(item);
		}

		/// <summary>
		/// The current IconName is compared with three names. A match shows that icon on the
		/// parent; anything else, including null, shows the default. Four entries follow, the
		/// default among them, all under the shared picker key.
		/// </summary>
		private void AddAttachmentIconMenu(ContextMenuStrip menu)
		{
			string prefix = EditorProvider.JoinLine(5532);
			string iconName = EditorProvider.JoinLine(5569);
			string currentIcon = (this.annotation as PdfVisualFileAttachmentAnnotation).IconName;
			if (currentIcon == EditorProvider.JoinLine(5588))
			{
				iconName = EditorProvider.JoinLine(5588);
			}
			else if (currentIcon == EditorProvider.JoinLine(5599))
			{
				iconName = EditorProvider.JoinLine(5599);
			}
			else if (currentIcon == EditorProvider.JoinLine(5614))
			{
				iconName = EditorProvider.JoinLine(5614);
			}
			OutlineOptions iconMenu = new OutlineOptions();
			iconMenu.Image = this.LoadIcon(prefix + iconName);
			this.AddAttachmentIconItem(iconMenu, EditorProvider.JoinLine(5038), prefix, EditorProvider.JoinLine(5588));
			this.AddAttachmentIconItem(iconMenu, EditorProvider.JoinLine(5038), prefix, EditorProvider.JoinLine(5569));
			this.AddAttachmentIconItem(iconMenu, EditorProvider.JoinLine(5038), prefix, EditorProvider.JoinLine(5599));
			this.AddAttachmentIconItem(iconMenu, EditorProvider.JoinLine(5038), prefix, EditorProvider.JoinLine(5614));
			int index = menu.Items.Add(iconMenu);
		}

		/// <summary>
		/// The icon name is prefix plus the enum's ToString name. The Tag carries the enum value
		/// itself, which ApplyToLine casts back to PdfLineEndSymbol.
		/// </summary>
		private void AddLineSymbolItem(ToolStripMenuItem parentItem, string key, string prefix, PdfLineEndSymbol symbol)
		{
			OutlineOptions item = new OutlineOptions(true);
			item.Image = this.LoadIcon(prefix + symbol.ToString());
			item.Click += this.OnMenuItemClick;
			item.Tag = new object[] { this.annotation, key, symbol };
			parentItem.DropDownItems.Add(item);
		}

		/// <summary>
		/// Only a symbol whose integer value is 3 or below uses its own name for the parent icon;
		/// any higher value falls back to the None icon. The four entries share the start key,
		/// which differs from the key AddLineEndMenu uses.
		/// </summary>
		private void AddLineStartMenu(ContextMenuStrip menu)
		{
			string prefix = EditorProvider.JoinLine(5621);
			string symbolName = PdfLineEndSymbol.None.ToString();
			PdfVisualLineAnnotation lineAnnotation = this.annotation as PdfVisualLineAnnotation;
			if ((int)lineAnnotation.StartLineSymbol <= 3)
			{
				symbolName = lineAnnotation.StartLineSymbol.ToString();
			}
			OutlineOptions symbolMenu = new OutlineOptions();
			symbolMenu.Image = this.LoadIcon(prefix + symbolName);
			this.AddLineSymbolItem(symbolMenu, EditorProvider.JoinLine(5652), prefix, PdfLineEndSymbol.Diamond);
			this.AddLineSymbolItem(symbolMenu, EditorProvider.JoinLine(5652), prefix, PdfLineEndSymbol.None);
			this.AddLineSymbolItem(symbolMenu, EditorProvider.JoinLine(5652), prefix, PdfLineEndSymbol.OpenArrow);
			this.AddLineSymbolItem(symbolMenu, EditorProvider.JoinLine(5652), prefix, PdfLineEndSymbol.Circle);
			int index = menu.Items.Add(symbolMenu);
		}

		/// <summary>
		/// This mirrors AddLineStartMenu for EndLineSymbol, with its own icon prefix and its own
		/// key, so ApplyToLine sets the end symbol instead.
		/// </summary>
		private void AddLineEndMenu(ContextMenuStrip menu)
		{
			string prefix = EditorProvider.JoinLine(5683);
			string symbolName = PdfLineEndSymbol.None.ToString();
			PdfVisualLineAnnotation lineAnnotation = this.annotation as PdfVisualLineAnnotation;
			if ((int)lineAnnotation.EndLineSymbol <= 3)
			{
				symbolName = lineAnnotation.EndLineSymbol.ToString();
			}
			OutlineOptions symbolMenu = new OutlineOptions();
			symbolMenu.Image = this.LoadIcon(prefix + symbolName);
			this.AddLineSymbolItem(symbolMenu, EditorProvider.JoinLine(5710), prefix, PdfLineEndSymbol.Diamond);
			this.AddLineSymbolItem(symbolMenu, EditorProvider.JoinLine(5710), prefix, PdfLineEndSymbol.None);
			this.AddLineSymbolItem(symbolMenu, EditorProvider.JoinLine(5710), prefix, PdfLineEndSymbol.OpenArrow);
			this.AddLineSymbolItem(symbolMenu, EditorProvider.JoinLine(5710), prefix, PdfLineEndSymbol.Circle);
			menu.Items.Add(symbolMenu);
		}

		/// <summary>
		/// The handler unpacks the three-slot Tag written by the Add methods: annotation, key and
		/// value. The delete key is tested first and returns at once, since its value is null and
		/// the type dispatch is not needed. Any other key goes to the ApplyTo method for the
		/// annotation's type. A key that method does not test leaves the annotation unchanged,
		/// because every ApplyTo chain ends without an else.
		/// </summary>
		private void OnMenuItemClick(object sender, EventArgs e)
		{
			object[] tag = (sender as ToolStripItem).Tag as object[];
			PdfVisualAnnotation target = tag[0] as PdfVisualAnnotation;
			string key = tag[1] as string;
			object value = tag[2];
			if (key == EditorProvider.JoinLine(4531))
			{
				this.documentView.AddMemory(target);
				return;
			}
			// These cases mirror the switch in CreateMenu, so each type is edited by the ApplyTo
			// method that matches the builder that made its menu.
			switch (target.Annotation.Type)
			{
				case PdfAnnotationType.Circle:
					this.ApplyToCircle(target as PdfVisualCircleAnnotation, key, value);
					break;
				case PdfAnnotationType.FileAttachment:
					this.ApplyToFileAttachment(target as PdfVisualFileAttachmentAnnotation, key, value);
					break;
				case PdfAnnotationType.FreeText:
					this.ApplyToFreeText(target as PdfVisualFreeTextAnnotation, key, value);
					break;
				case PdfAnnotationType.Ink:
					this.ApplyToInk(target as PdfVisualInkAnnotation, key, value);
					break;
				case PdfAnnotationType.Line:
					this.ApplyToLine(target as PdfVisualLineAnnotation, key, value);
					break;
				case PdfAnnotationType.Link:
					this.ApplyToLink(target as PdfVisualLinkAnnotation, key, value);
					break;
				case PdfAnnotationType.Polygon:
				case PdfAnnotationType.Polyline:
				case PdfAnnotationType.CloudPolygon:
					this.ApplyToPolyline(target as PdfVisualPolylineAnnotation, key, value);
					break;
				case PdfAnnotationType.RubberStamp:
					this.ApplyToRubberStamp(target as PdfVisualRubberStampAnnotation, key, value);
					break;
				case PdfAnnotationType.Square:
				case PdfAnnotationType.CloudSquare:
					this.ApplyToSquare(target as PdfVisualSquareAnnotation, key, value);
					break;
				case PdfAnnotationType.Text:
					this.ApplyToText(target as PdfVisualTextAnnotation, key, value);
					break;
				case PdfAnnotationType.Widget:
					this.ApplyToWidget(target as PdfVisualFieldWidget, key, value);
					break;
			}
		}

		/// <summary>
		/// Border changes follow one pattern. Read the current Border, or create one when none
		/// exists; change one property; then assign it back. The assignment is the only step that
		/// stores a newly created border on the annotation. The fill and opacity keys set their
		/// properties directly.
		/// </summary>
		private void ApplyToCircle(PdfVisualCircleAnnotation target, string key, object value)
		{
			PdfAnnotationBorder border = null;
			if (key == EditorProvider.JoinLine(5395))
			{
				// For the dashed styles the pattern is scaled by the border width at this moment,
				// and the width branch below leaves DashPattern as it is. The Solid case changes
				// only Style.
				DashStyle dashStyle = (DashStyle)value;
				border = target.Border;
				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}
				switch (dashStyle)
				{
					case DashStyle.Solid:
						border.Style = PdfAnnotationBorderStyle.Solid;
						break;
					case DashStyle.Dash:
					case DashStyle.DashDot:
					case DashStyle.DashDotDot:
					case DashStyle.Dot:
						border.Style = PdfAnnotationBorderStyle.Dashed;
						border.DashPattern = this.CreateDashPattern(dashStyle, border.Width);
						break;
				}
				target.Border = border;
			}
			else if (key == EditorProvider.JoinLine(5418))
			{
				int width = (int)value;
				border = target.Border;
				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}
				border.Width = (double)width;
				target.Border = border;
			}
			else if (key == EditorProvider.JoinLine(4716))
			{
				Color color = (Color)value;
				border = target.Border;
				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}
				border.Color = new PdfRgbColor(color.R, color.G, color.B);
				target.Border = border;
			}
			else if (key == EditorProvider.JoinLine(4741))
			{
				Color color = (Color)value;
				target.InteriorColor = new PdfRgbColor(color.R, color.G, color.B);
			}
			else if (key == EditorProvider.JoinLine(5377))
			{
				// The integer percent is divided by 100d to give a fraction, so 70 gives 0.7.
				double opacity = (int)value / 100d;
				target.Opacity = opacity;
			}
		}

		/// <summary>
		/// Widget borders are separate properties rather than a border object. Style and pattern
		/// are set between BeginUpdate and EndUpdate so they are applied as one change. Solid
		/// passes a null pattern, and a dashed style scales its pattern by the current BorderWidth.
		/// </summary>
		private void ApplyToWidget(PdfVisualFieldWidget target, string key, object value)
		{
			if (key == EditorProvider.JoinLine(5395))
			{
				DashStyle dashStyle = (DashStyle)value;
				PdfAnnotationBorderStyle borderStyle = PdfAnnotationBorderStyle.Solid;
				double[] dashPattern = null;
				switch (dashStyle)
				{
					case DashStyle.Solid:
						borderStyle = PdfAnnotationBorderStyle.Solid;
						break;
					case DashStyle.Dash:
					case DashStyle.DashDot:
					case DashStyle.DashDotDot:
					case DashStyle.Dot:
						borderStyle = PdfAnnotationBorderStyle.Dashed;
						dashPattern = this.CreateDashPattern(dashStyle, target.BorderWidth);
						break;
				}
				target.BeginUpdate();
				target.BorderStyle = borderStyle;
				target.BorderDashPattern = dashPattern;
				target.EndUpdate();
			}
			else if (key == EditorProvider.JoinLine(5418))
			{
				target.BorderWidth = (int)value;
			}
			else if (key == EditorProvider.JoinLine(4716))
			{
				Color color = (Color)value;
				target.BorderColor = new PdfRgbColor(color.R, color.G, color.B);
			}
			else if (key == EditorProvider.JoinLine(4741))
			{
				Color color = (Color)value;
				target.BackgroundColor = new PdfRgbColor(color.R, color.G, color.B);
			}
		}

		/// <summary>
		/// The color and opacity keys set properties directly, and the picker key sets IconName.
		/// The save and open keys show modal file dialogs from inside the click handler and do
		/// nothing when the dialog is cancelled.
		/// </summary>
		private void ApplyToFileAttachment(PdfVisualFileAttachmentAnnotation target, string key, object value)
		{
			if (key == EditorProvider.JoinLine(4716))
			{
				Color color = (Color)value;
				target.OutlineColor = new PdfRgbColor(color.R, color.G, color.B);
			}
			else if (key == EditorProvider.JoinLine(4741))
			{
				Color color = (Color)value;
				target.InteriorColor = new PdfRgbColor(color.R, color.G, color.B);
			}
			else if (key == EditorProvider.JoinLine(5377))
			{
				double opacity = (int)value / 100d;
				target.Opacity = opacity;
			}
			else if (key == EditorProvider.JoinLine(5038))
			{
				target.IconName = (string)value;
			}
			else if (key == EditorProvider.JoinLine(5499))
			{
				SaveFileDialog saveDialog = new SaveFileDialog();
				saveDialog.Filter = EditorProvider.JoinLine(5737);
				// The save dialog starts with the attachment's stored file name, or a blank name
				// when FileName is null.
				saveDialog.FileName = target.FileName != null ? target.FileName : "";
				if (saveDialog.ShowDialog() == DialogResult.OK)
				{
					try
					{
						// Any exception from the write is printed to the console and not rethrown,
						// so the menu action ends without a message to the user.
						System.IO.File.WriteAllBytes(saveDialog.FileName, target.Payload);
					}
					catch (Exception ex)
					{
						Console.WriteLine(EditorProvider.JoinLine(5752) + ex.ToString());
					}
				}
			}
			else if (key == EditorProvider.JoinLine(5470))
			{
				OpenFileDialog openDialog = new OpenFileDialog();
				openDialog.Filter = EditorProvider.JoinLine(5737);
				if (openDialog.ShowDialog() == DialogResult.OK)
				{
					try
					{
						// Payload is read first. If reading throws, the FileName line is skipped
						// and the old name stays. Only the name part of the chosen path is stored,
						// not its folder.
						target.Payload = System.IO.File.ReadAllBytes(openDialog.FileName);
						target.FileName = System.IO.Path.GetFileName(openDialog.FileName);
					}
					catch (Exception ex)
					{
						Console.WriteLine(EditorProvider.JoinLine(5813) + ex.ToString());
					}
				}
			}
		}

		/// <summary>
		/// Width goes straight to BorderWidth, and the three color keys set BorderColor,
		/// InteriorColor and TextColor. There is no style or opacity branch, matching the groups
		/// BuildFreeTextMenu adds.
		/// </summary>
		private void ApplyToFreeText(PdfVisualFreeTextAnnotation target, string key, object value)
		{
			if (key == EditorProvider.JoinLine(5418))
			{
				target.BorderWidth = (int)value;
			}
			else if (key == EditorProvider.JoinLine(4716))
			{
				Color color = (Color)value;
				target.BorderColor = new PdfRgbColor(color.R, color.G, color.B);
			}
			else if (key == EditorProvider.JoinLine(4741))
			{
				Color color = (Color)value;
				target.InteriorColor = new PdfRgbColor(color.R, color.G, color.B);
			}
			else if (key == EditorProvider.JoinLine(4760))
			{
				Color color = (Color)value;
				target.TextColor = new PdfRgbColor(color.R, color.G, color.B);
			}
		}

		/// <summary>
		/// This uses the same read, change and assign-back steps as ApplyToCircle, applied to the
		/// Ink property, which holds a PdfAnnotationBorder. There is no fill branch.
		/// </summary>
		private void ApplyToInk(PdfVisualInkAnnotation target, string key, object value)
		{
			PdfAnnotationBorder border = null;
			if (key == EditorProvider.JoinLine(5395))
			{
				DashStyle dashStyle = (DashStyle)value;
				border = target.Ink;
				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}
				switch (dashStyle)
				{
					case DashStyle.Solid:
						border.Style = PdfAnnotationBorderStyle.Solid;
						break;
					case DashStyle.Dash:
					case DashStyle.DashDot:
					case DashStyle.DashDotDot:
					case DashStyle.Dot:
						border.Style = PdfAnnotationBorderStyle.Dashed;
						border.DashPattern = this.CreateDashPattern(dashStyle, border.Width);
						break;
				}
				target.Ink = border;
			}
			else if (key == EditorProvider.JoinLine(5418))
			{
				int width = (int)value;
				border = target.Ink;
				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}
				border.Width = (double)width;
				target.Ink = border;
			}
			else if (key == EditorProvider.JoinLine(4716))
			{
				Color color = (Color)value;
				border = target.Ink;
				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}
				border.Color = new PdfRgbColor(color.R, color.G, color.B);
				target.Ink = border;
			}
			else if (key == EditorProvider.JoinLine(5377))
			{
				double opacity = (int)value / 100d;
				target.Opacity = opacity;
			}
		}

		/// <summary>
		/// Style, width and color go through the Line property with the same read, change and
		/// assign-back steps. The two symbol keys cast the value back to PdfLineEndSymbol and set
		/// the matching end of the line.
		/// </summary>
		private void ApplyToLine(PdfVisualLineAnnotation target, string key, object value)
		{
			PdfAnnotationBorder border = null;
			if (key == EditorProvider.JoinLine(5395))
			{
				DashStyle dashStyle = (DashStyle)value;
				border = target.Line;
				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}
				switch (dashStyle)
				{
					case DashStyle.Solid:
						border.Style = PdfAnnotationBorderStyle.Solid;
						break;
					case DashStyle.Dash:
					case DashStyle.DashDot:
					case DashStyle.DashDotDot:
					case DashStyle.Dot:
						border.Style = PdfAnnotationBorderStyle.Dashed;
						border.DashPattern = this.CreateDashPattern(dashStyle, border.Width);
						break;
				}
				target.Line = border;
			}
			else if (key == EditorProvider.JoinLine(5418))
			{
				int width = (int)value;
				border = target.Line;
				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}
				border.Width = (double)width;
				target.Line = border;
			}
			else if (key == EditorProvider.JoinLine(4716))
			{
				Color color = (Color)value;
				border = target.Line;
				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}
				border.Color = new PdfRgbColor(color.R, color.G, color.B);
				target.Line = border;
			}
			else if (key == EditorProvider.JoinLine(4741))
			{
				Color color = (Color)value;
				target.InteriorColor = new PdfRgbColor(color.R, color.G, color.B);
			}
			else if (key == EditorProvider.JoinLine(5377))
			{
				double opacity = (int)value / 100d;
				target.Opacity = opacity;
			}
			else if (key == EditorProvider.JoinLine(5652))
			{
				PdfLineEndSymbol startSymbol = (PdfLineEndSymbol)value;
				target.StartLineSymbol = startSymbol;
			}
			else if (key == EditorProvider.JoinLine(5710))
			{
				PdfLineEndSymbol endSymbol = (PdfLineEndSymbol)value;
				target.EndLineSymbol = endSymbol;
			}
		}

		/// <summary>
		/// This is the border-only form of the same pattern. Links have no fill or opacity
		/// branches, matching BuildLinkMenu.
		/// </summary>
		private void ApplyToLink(PdfVisualLinkAnnotation target, string key, object value)
		{
			PdfAnnotationBorder border = null;
			if (key == EditorProvider.JoinLine(5395))
			{
				DashStyle dashStyle = (DashStyle)value;
				border = target.Border;
				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}
				switch (dashStyle)
				{
					case DashStyle.Solid:
						border.Style = PdfAnnotationBorderStyle.Solid;
						break;
					case DashStyle.Dash:
					case DashStyle.DashDot:
					case DashStyle.DashDotDot:
					case DashStyle.Dot:
						border.Style = PdfAnnotationBorderStyle.Dashed;
						border.DashPattern = this.CreateDashPattern(dashStyle, border.Width);
						break;
				}
				target.Border = border;
			}
			else if (key == EditorProvider.JoinLine(5418))
			{
				int width = (int)value;
				border = target.Border;
				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}
				border.Width = (double)width;
				target.Border = border;
			}
			else if (key == EditorProvider.JoinLine(4716))
			{
				Color color = (Color)value;
				border = target.Border;
				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}
				border.Color = new PdfRgbColor(color.R, color.G, color.B);
				target.Border = border;
			}
		}

		/// <summary>
		/// One method serves Polygon, Polyline and CloudPolygon. Border keys go through Border with
		/// the read, change and assign-back steps, and fill and opacity are set directly.
		/// </summary>
		private void ApplyToPolyline(PdfVisualPolylineAnnotation target, string key, object value)
		{
			PdfAnnotationBorder border = null;
			if (key == EditorProvider.JoinLine(5395))
			{
				DashStyle dashStyle = (DashStyle)value;
				border = target.Border;
				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}
				switch (dashStyle)
				{
					case DashStyle.Solid:
						border.Style = PdfAnnotationBorderStyle.Solid;
						break;
					case DashStyle.Dash:
					case DashStyle.DashDot:
					case DashStyle.DashDotDot:
					case DashStyle.Dot:
						border.Style = PdfAnnotationBorderStyle.Dashed;
						border.DashPattern = this.CreateDashPattern(dashStyle, border.Width);
						break;
				}
				target.Border = border;
			}
			else if (key == EditorProvider.JoinLine(5418))
			{
				int width = (int)value;
				border = target.Border;
				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}
				border.Width = (double)width;
				target.Border = border;
			}
			else if (key == EditorProvider.JoinLine(4716))
			{
				Color color = (Color)value;
				border = target.Border;
				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}
				border.Color = new PdfRgbColor(color.R, color.G, color.B);
				target.Border = border;
			}
			else if (key == EditorProvider.JoinLine(4741))
			{
				Color color = (Color)value;
				target.InteriorColor = new PdfRgbColor(color.R, color.G, color.B);
			}
			else if (key == EditorProvider.JoinLine(5377))
			{
				double opacity = (int)value / 100d;
				target.Opacity = opacity;
			}
			else if (key == EditorProvider.JoinLine(5441))
			{
				// Only a CloudPolygon menu adds intensity entries, so the annotation cast on the
				// next line is of the cloud subtype whenever this branch runs.
				int intensity = (int)value;
				(target as PdfVisualCloudPolygonAnnotation).Intensity = intensity;
			}
		}

		/// <summary>
		/// The fill color key sets the stamp's Color, opacity is divided from percent, and the
		/// picker key assigns the chosen name to StampName.
		/// </summary>
		private void ApplyToRubberStamp(PdfVisualRubberStampAnnotation target, string key, object value)
		{
			if (key == EditorProvider.JoinLine(4741))
			{
				Color color = (Color)value;
				target.Color = new PdfRgbColor(color.R, color.G, color.B);
			}
			else if (key == EditorProvider.JoinLine(5377))
			{
				double opacity = (int)value / 100d;
				target.Opacity = opacity;
			}
			else if (key == EditorProvider.JoinLine(5038))
			{
				target.StampName = (string)value;
			}
		}

		/// <summary>
		/// Square and CloudSquare share this method, which mirrors ApplyToPolyline down to the
		/// intensity cast.
		/// </summary>
		private void ApplyToSquare(PdfVisualSquareAnnotation target, string key, object value)
		{
			PdfAnnotationBorder border = null;
			if (key == EditorProvider.JoinLine(5395))
			{
				DashStyle dashStyle = (DashStyle)value;
				border = target.Border;
				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}
				switch (dashStyle)
				{
					case DashStyle.Solid:
						border.Style = PdfAnnotationBorderStyle.Solid;
						break;
					case DashStyle.Dash:
					case DashStyle.DashDot:
					case DashStyle.DashDotDot:
					case DashStyle.Dot:
						border.Style = PdfAnnotationBorderStyle.Dashed;
						border.DashPattern = this.CreateDashPattern(dashStyle, border.Width);
						break;
				}
				target.Border = border;
			}
			else if (key == EditorProvider.JoinLine(5418))
			{
				int width = (int)value;
				border = target.Border;
				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}
				border.Width = (double)width;
				target.Border = border;
			}
			else if (key == EditorProvider.JoinLine(4716))
			{
				Color color = (Color)value;
				border = target.Border;
				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}
				border.Color = new PdfRgbColor(color.R, color.G, color.B);
				target.Border = border;
			}
			else if (key == EditorProvider.JoinLine(4741))
			{
				Color color = (Color)value;
				target.InteriorColor = new PdfRgbColor(color.R, color.G, color.B);
			}
			else if (key == EditorProvider.JoinLine(5377))
			{
				double opacity = (int)value / 100d;
				target.Opacity = opacity;
			}
			else if (key == EditorProvider.JoinLine(5441))
			{
				// Only a CloudSquare menu adds intensity entries, so the annotation cast on the
				// next line is of the cloud subtype whenever this branch runs.
				int intensity = (int)value;
				(target as PdfVisualCloudSquareAnnotation).Intensity = intensity;
			}
		}

		/// <summary>
		/// Outline and interior colors, opacity and the icon name are set directly. This method
		/// works with no border object.
		/// </summary>
		private void ApplyToText(PdfVisualTextAnnotation target, string key, object value)
		{
			if (key == EditorProvider.JoinLine(4716))
			{
				Color color = (Color)value;
				target.OutlineColor = new PdfRgbColor(color.R, color.G, color.B);
			}
			else if (key == EditorProvider.JoinLine(4741))
			{
				Color color = (Color)value;
				target.InteriorColor = new PdfRgbColor(color.R, color.G, color.B);
			}
			else if (key == EditorProvider.JoinLine(5377))
			{
				double opacity = (int)value / 100d;
				target.Opacity = opacity;
			}
			else if (key == EditorProvider.JoinLine(5038))
			{
				target.IconName = (string)value;
			}
		}

		/// <summary>
		/// The method returns dash and gap lengths as multiples of the border width, with 0.1
		/// standing for a near-zero dot. With width 2, Dash gives {6, 8}, DashDot gives {6, 4, 0.1,
		/// 4}, DashDotDot gives {6, 4, 0.1, 4, 0.1, 4} and Dot gives {0.1, 4}. Solid and any other
		/// style return null.
		/// </summary>
		private double[] CreateDashPattern(DashStyle dashStyle, double width)
		{
			double[] pattern = null;
			switch (dashStyle)
			{
				case DashStyle.Dash:
					pattern = new double[] { width * 3, width * 4 };
					break;
				case DashStyle.DashDot:
					pattern = new double[] { width * 3, width * 2, 0.1d, width * 2 };
					break;
				case DashStyle.DashDotDot:
					pattern = new double[] { width * 3, width * 2, 0.1d, width * 2, 0.1d, width * 2 };
					break;
				case DashStyle.Dot:
					pattern = new double[] { 0.1d, width * 2 };
					break;
			}
			return pattern;
		}

		/// <summary>
		/// The resource name joins a fixed prefix, the icon name, a size suffix and a fixed ending.
		/// A scale below 149 takes the first suffix, 149 to 198 takes the second, and 199 or more
		/// takes the third. For example, 150 percent picks the second suffix and 200 percent the
		/// third.
		/// </summary>
		private Bitmap LoadIcon(string iconName)
		{
			string sizeSuffix = EditorProvider.JoinLine(5884);
			if (scalePercent < 149)
			{
				sizeSuffix = EditorProvider.JoinLine(5884);
			}
			else if (scalePercent < 199)
			{
				sizeSuffix = EditorProvider.JoinLine(5891);
			}
			else
			{
				sizeSuffix = EditorProvider.JoinLine(5898);
			}
			iconName = iconName + sizeSuffix + EditorProvider.JoinLine(4269);
			using (System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(EditorProvider.JoinLine(5905) + iconName))
			{
				// The multiplication and division are done on ints before the result becomes a
				// float. So 150 gives 144, 125 gives 120, and 133 gives 127, with the fraction
				// dropped.
				float dpi = 96 * scalePercent / 100;
				// The bitmap is copied from the decoded image, so it does not depend on the source
				// stream after that stream is disposed.
				Bitmap bitmap;
				using (Image image = Image.FromStream(stream))
				{
					bitmap = new Bitmap(image);
				}
				// The resolution is set on the copy, so the bitmap reports the scaled DPI instead
				// of the one stored in the resource.
				bitmap.SetResolution(dpi, dpi);
				return bitmap;
			}
		}

	}

}
