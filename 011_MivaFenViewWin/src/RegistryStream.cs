/*
 * Builds a context menu for one annotation shown in a PdfDocumentView and applies the user's
 * choice back onto that annotation. ConnectMemory stores the view, annotation and display scale in
 * fields, picks a set of submenus by annotation type, and always ends the menu with a delete item.
 * Every clickable item carries an object[] Tag holding the annotation, a command key and a value,
 * and all items share OnMenuItemClick. That handler either deletes through the view or dispatches
 * by annotation type to an ApplyTo method, which matches the key and writes the value into one
 * property. Keys come from DatabaseDesigner.ConnectActivity and also serve as icon base names for
 * LoadIcon, which picks an embedded resource by display scale.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using MivaFen.Graphics;
using MivaFen.View.Annotations;
using MivaFen.View.Forms;
using PdfAnnotationBorder = MivaFen.Annotations.PdfAnnotationBorder;
using PdfAnnotationBorderStyle = MivaFen.Annotations.PdfAnnotationBorderStyle;
using PdfAnnotationType = MivaFen.Annotations.PdfAnnotationType;
using PdfLineEndSymbol = MivaFen.Annotations.PdfLineEndSymbol;

namespace MivaFen.View.Win
{
	/// <summary>
	/// Holds no state beyond the three fields set by ConnectMemory. One instance can build several
	/// menus, but each call replaces those fields, and the click handler reads documentView from
	/// them while it takes the annotation from the clicked item's Tag.
	/// </summary>
	internal class RegistryStream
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
		/// The annotation the menu under construction belongs to. Every builder copies it into item
		/// Tags, so items keep pointing at it even after a later ConnectMemory call replaces this
		/// field.
		/// </summary>
		private PdfVisualAnnotation visualAnnotation;
		/// <summary>
		/// Used only for the delete command in OnMenuItemClick; the value from the most recent
		/// ConnectMemory call is the one used.
		/// </summary>
		private PdfDocumentView documentView;
		/// <summary>
		/// Display scale as passed to ConnectMemory, where 100 maps to 96 DPI in LoadIcon; it picks
		/// the icon size suffix and sets the bitmap resolution.
		/// </summary>
		private int displayScale;

		public RegistryStream() { }

		/// <summary>
		/// Entry point that returns a new ContextMenuStrip, not yet displayed, for one annotation.
		/// The annotation's Annotation.Type picks which submenus are added; the scale only affects
		/// icon loading.
		/// </summary>
		internal ContextMenuStrip ConnectMemory(PdfDocumentView view, PdfVisualAnnotation annotation, int scale)
		{
			// The fields must be set before any builder runs, because the builders read
			// visualAnnotation for Tags and LoadIcon reads displayScale.
			displayScale = scale;
			documentView = view;
			visualAnnotation = annotation;
			var menu = new ContextMenuStrip();
			// Only the image margin is shown, which is where the Image set on each item through
			// LoadIcon appears.
			menu.ShowCheckMargin = false;
			menu.ShowImageMargin = true;
			// A type with no case here gets no submenus, so its menu holds only the delete item
			// added below.
			switch (annotation.Annotation.Type)
			{
				case PdfAnnotationType.Circle:
				BuildCircleMenu(menu);
				break;
				case PdfAnnotationType.FileAttachment:
				BuildFileAttachmentMenu(menu);
				break;
				case PdfAnnotationType.FreeText:
				BuildFreeTextMenu(menu);
				break;
				case PdfAnnotationType.Ink:
				BuildInkMenu(menu);
				break;
				case PdfAnnotationType.Line:
				BuildLineMenu(menu);
				break;
				case PdfAnnotationType.Link:
				BuildLinkMenu(menu);
				break;
				case PdfAnnotationType.Polygon:
				case PdfAnnotationType.Polyline:
				case PdfAnnotationType.Cloud_Polygon:
				// Three types share one builder, and only Cloud_Polygon passes true, which adds
				// the cloud intensity submenu. On click, all three also share ApplyToPolyline.
				BuildPolygonMenu(menu, annotation.Annotation.Type == PdfAnnotationType.Cloud_Polygon);
				break;
				case PdfAnnotationType.RubberStamp:
				BuildRubberStampMenu(menu);
				break;
				case PdfAnnotationType.Square:
				case PdfAnnotationType.Cloud_Square:
				// Square and Cloud_Square share a builder in the same way, with the intensity
				// submenu only for Cloud_Square.
				BuildSquareMenu(menu, annotation.Annotation.Type == PdfAnnotationType.Cloud_Square);
				break;
				case PdfAnnotationType.Text:
				BuildTextMenu(menu);
				break;
				case PdfAnnotationType.Widget:
				BuildWidgetMenu(menu);
				break;
			}

			// Delete goes last on every menu, after any type-specific submenus.
			AddDeleteItem(menu);
			return menu;
		}

		/// <summary>
		/// Adds the top-level delete item. OnMenuItemClick tests its command key before it looks at
		/// the annotation type, so delete works for every type. Its value slot is null because the
		/// command needs no value.
		/// </summary>
		private void AddDeleteItem(ContextMenuStrip menu)
		{
			PackageDesigner deleteItem = new PackageDesigner();
			deleteItem.Image = LoadIcon(DatabaseDesigner.ConnectActivity(4557));
			deleteItem.Click += OnMenuItemClick;
			// Tag layout shared by every clickable item: [0] the annotation, [1] the command key
			// string, [2] the value for that command. OnMenuItemClick reads these positions
			// directly.
			deleteItem.Tag = new object[] { visualAnnotation, DatabaseDesigner.ConnectActivity(4557), null };
			menu.Items.Add(deleteItem);
		}

		/// <summary>
		/// Circle menu: contents, the three border submenus, fill color and opacity. Each of these
		/// keys has a matching branch in ApplyToCircle.
		/// </summary>
		private void BuildCircleMenu(ContextMenuStrip menu)
		{
			AddContentsMenu(menu);
			AddBorderMenus(menu);
			AddFillColorMenu(menu);
			AddOpacityMenu(menu);
		}

		/// <summary>
		/// Widget menu has no contents or opacity entry. ApplyToWidget handles border style, width,
		/// outline color and fill color.
		/// </summary>
		private void BuildWidgetMenu(ContextMenuStrip menu)
		{
			AddBorderMenus(menu);
			AddFillColorMenu(menu);
		}

		/// <summary>
		/// Attachment menu starts with the icon picker and ends with upload and download items,
		/// whose commands ApplyToFileAttachment handles with file dialogs. It has no border style
		/// or width submenu, only outline color.
		/// </summary>
		private void BuildFileAttachmentMenu(ContextMenuStrip menu)
		{
			AddAttachmentIconMenu(menu);
			AddContentsMenu(menu);
			AddOutlineColorMenu(menu);
			AddFillColorMenu(menu);
			AddOpacityMenu(menu);
			AddUploadItem(menu);
			AddDownloadItem(menu);
		}

		/// <summary>
		/// Free text offers border width and outline color but not border style, matching
		/// ApplyToFreeText, which has no style branch. The text color submenu appears only in this
		/// menu.
		/// </summary>
		private void BuildFreeTextMenu(ContextMenuStrip menu)
		{
			AddBorderWidthMenu(menu);
			AddOutlineColorMenu(menu);
			AddFillColorMenu(menu);
			AddTextColorMenu(menu);
		}

		/// <summary>
		/// Ink has no fill color. Its border submenus act on the annotation's Ink property in
		/// ApplyToInk.
		/// </summary>
		private void BuildInkMenu(ContextMenuStrip menu)
		{
			AddContentsMenu(menu);
			AddBorderMenus(menu);
			AddOpacityMenu(menu);
		}

		/// <summary>
		/// The start and end symbol pickers come first, followed by the same contents, border, fill
		/// and opacity entries as a circle.
		/// </summary>
		private void BuildLineMenu(ContextMenuStrip menu)
		{
			AddLineStartMenu(menu);
			AddLineEndMenu(menu);
			AddContentsMenu(menu);
			AddBorderMenus(menu);
			AddFillColorMenu(menu);
			AddOpacityMenu(menu);
		}

		/// <summary>
		/// Links get only the border submenus, which ApplyToLink handles; ConnectMemory appends the
		/// delete item afterwards.
		/// </summary>
		private void BuildLinkMenu(ContextMenuStrip menu)
		{
			AddBorderMenus(menu);
		}

		/// <summary>
		/// isCloud only adds the intensity submenu at the end. Without it the menu is identical for
		/// polygons and polylines.
		/// </summary>
		private void BuildPolygonMenu(ContextMenuStrip menu, bool isCloud)
		{
			AddContentsMenu(menu);
			AddBorderMenus(menu);
			AddFillColorMenu(menu);
			AddOpacityMenu(menu);
			if (isCloud)
			{
				AddCloudIntensityMenu(menu);
			}
		}

		/// <summary>
		/// Stamp menu: stamp picker, contents, fill color and opacity. ApplyToRubberStamp writes
		/// the fill key to the stamp's Color property.
		/// </summary>
		private void BuildRubberStampMenu(ContextMenuStrip menu)
		{
			AddStampMenu(menu);
			AddContentsMenu(menu);
			AddFillColorMenu(menu);
			AddOpacityMenu(menu);
		}

		/// <summary>
		/// Same layout as BuildPolygonMenu. When present, the intensity key is handled by
		/// ApplyToSquare.
		/// </summary>
		private void BuildSquareMenu(ContextMenuStrip menu, bool isCloud)
		{
			AddContentsMenu(menu);
			AddBorderMenus(menu);
			AddFillColorMenu(menu);
			AddOpacityMenu(menu);
			if (isCloud)
			{
				AddCloudIntensityMenu(menu);
			}
		}

		/// <summary>
		/// Text menu: icon picker, contents, outline and fill colors, and opacity, with no border
		/// submenus.
		/// </summary>
		private void BuildTextMenu(ContextMenuStrip menu)
		{
			AddTextIconMenu(menu);
			AddContentsMenu(menu);
			AddOutlineColorMenu(menu);
			AddFillColorMenu(menu);
			AddOpacityMenu(menu);
		}

		/// <summary>
		/// Fills a color submenu with a fixed palette of 16 standard colors in this order. Every
		/// item gets the parent's command key, so one palette serves outline, fill and text color;
		/// only the key decides which property a click changes.
		/// </summary>
		private void AddColorItems(ToolStripMenuItem parent, string command)
		{
			AddColorItem(parent, command, Color.Black, DatabaseDesigner.ConnectActivity(4570));
			AddColorItem(parent, command, Color.White, DatabaseDesigner.ConnectActivity(4581));
			AddColorItem(parent, command, Color.Gray, DatabaseDesigner.ConnectActivity(4592));
			AddColorItem(parent, command, Color.Silver, DatabaseDesigner.ConnectActivity(4601));
			AddColorItem(parent, command, Color.Maroon, DatabaseDesigner.ConnectActivity(4614));
			AddColorItem(parent, command, Color.Red, DatabaseDesigner.ConnectActivity(4627));
			AddColorItem(parent, command, Color.Purple, DatabaseDesigner.ConnectActivity(4634));
			AddColorItem(parent, command, Color.Fuchsia, DatabaseDesigner.ConnectActivity(4647));
			AddColorItem(parent, command, Color.Green, DatabaseDesigner.ConnectActivity(4662));
			AddColorItem(parent, command, Color.Lime, DatabaseDesigner.ConnectActivity(4673));
			AddColorItem(parent, command, Color.Olive, DatabaseDesigner.ConnectActivity(4682));
			AddColorItem(parent, command, Color.Yellow, DatabaseDesigner.ConnectActivity(4693));
			AddColorItem(parent, command, Color.Navy, DatabaseDesigner.ConnectActivity(4706));
			AddColorItem(parent, command, Color.Blue, DatabaseDesigner.ConnectActivity(4715));
			AddColorItem(parent, command, Color.Teal, DatabaseDesigner.ConnectActivity(4724));
			AddColorItem(parent, command, Color.Aqua, DatabaseDesigner.ConnectActivity(4733));
		}

		/// <summary>
		/// Creates one palette entry. FormResolver receives the color itself, and the caller
		/// supplies the visible text.
		/// </summary>
		private void AddColorItem(ToolStripMenuItem parent, string command, Color color, string text)
		{
			FormResolver colorItem = new FormResolver(color);
			colorItem.Text = text;
			colorItem.Click += OnMenuItemClick;
			// The Color goes into the value slot. The handlers later keep only its R, G and B, so
			// Color.Red becomes PdfRgbColor(255, 0, 0) and any alpha is dropped.
			colorItem.Tag = new object[] { visualAnnotation, command, color };
			parent.DropDownItems.Add(colorItem);
		}

		/// <summary>
		/// The string from ConnectActivity(4742) is both the submenu's icon base name and the
		/// command key its color items carry. The ApplyTo methods compare against the same call.
		/// </summary>
		private void AddOutlineColorMenu(ContextMenuStrip menu)
		{
			PackageDesigner outlineColorMenu = new PackageDesigner();
			outlineColorMenu.Image = LoadIcon(DatabaseDesigner.ConnectActivity(4742));
			AddColorItems(outlineColorMenu, DatabaseDesigner.ConnectActivity(4742));
			menu.Items.Add(outlineColorMenu);
		}

		/// <summary>
		/// Same pattern with key 4767, which the ApplyTo methods map to InteriorColor,
		/// BackgroundColor for widgets, or Color for stamps.
		/// </summary>
		private void AddFillColorMenu(ContextMenuStrip menu)
		{
			PackageDesigner fillColorMenu = new PackageDesigner();
			fillColorMenu.Image = LoadIcon(DatabaseDesigner.ConnectActivity(4767));
			AddColorItems(fillColorMenu, DatabaseDesigner.ConnectActivity(4767));
			menu.Items.Add(fillColorMenu);
		}

		/// <summary>
		/// Only ApplyToFreeText handles key 4786, and it sets TextColor.
		/// </summary>
		private void AddTextColorMenu(ContextMenuStrip menu)
		{
			PackageDesigner textColorMenu = new PackageDesigner();
			textColorMenu.Image = LoadIcon(DatabaseDesigner.ConnectActivity(4786));
			AddColorItems(textColorMenu, DatabaseDesigner.ConnectActivity(4786));
			menu.Items.Add(textColorMenu);
		}

		/// <summary>
		/// The contents submenu holds one PackageCollection built directly on the annotation. It
		/// has no Tag or Click handler, so OnMenuItemClick never sees it.
		/// </summary>
		private void AddContentsMenu(ContextMenuStrip menu)
		{
			PackageDesigner contentsMenu = new PackageDesigner();
			contentsMenu.Image = LoadIcon(DatabaseDesigner.ConnectActivity(4805));
			PackageCollection contentsEditor = new PackageCollection(visualAnnotation);
			contentsMenu.DropDownItems.Add(contentsEditor);
			menu.Items.Add(contentsMenu);
		}

		/// <summary>
		/// One icon choice. The image is loaded from prefix plus name, and only the bare name is
		/// stored as the value, which ApplyToText writes to IconName.
		/// </summary>
		private void AddTextIconItem(ToolStripMenuItem parent, string command, string iconPrefix, string iconName)
		{
			PackageDesigner iconItem = new PackageDesigner(true);
			iconItem.Image = LoadIcon(iconPrefix + iconName);
			iconItem.Click += OnMenuItemClick;
			iconItem.Tag = new object[] { visualAnnotation, command, iconName };
			parent.DropDownItems.Add(iconItem);
		}

		/// <summary>
		/// Builds the text icon picker. The submenu's own image shows the annotation's current icon
		/// when that name is one of the offered names, and otherwise the default from
		/// ConnectActivity(4839).
		/// </summary>
		private void AddTextIconMenu(ContextMenuStrip menu)
		{
			string iconPrefix = DatabaseDesigner.ConnectActivity(4822);
			string selectedIcon = DatabaseDesigner.ConnectActivity(4839);
			// Assumes the visual annotation is a PdfVisualTextAnnotation; ConnectMemory calls this
			// builder only for the Text type.
			MivaFen.View.Annotations.PdfVisualTextAnnotation textAnnotation = visualAnnotation as PdfVisualTextAnnotation;
			// Names accepted as the current icon. The default at 4839 is among them, so the
			// submenu image always shows an offered icon.
			string[] iconNames = new string[]
			{
				DatabaseDesigner.ConnectActivity(4848),
				DatabaseDesigner.ConnectActivity(4870),
				DatabaseDesigner.ConnectActivity(4896),
				DatabaseDesigner.ConnectActivity(4859),
				DatabaseDesigner.ConnectActivity(4926),
				DatabaseDesigner.ConnectActivity(4883),
				DatabaseDesigner.ConnectActivity(4944),
				DatabaseDesigner.ConnectActivity(4951),
				DatabaseDesigner.ConnectActivity(4839),
				DatabaseDesigner.ConnectActivity(5001),
				DatabaseDesigner.ConnectActivity(5020),
				DatabaseDesigner.ConnectActivity(4976),
				DatabaseDesigner.ConnectActivity(4935),
				DatabaseDesigner.ConnectActivity(4911),
				DatabaseDesigner.ConnectActivity(5041)
			};
			// Array.IndexOf uses exact, case-sensitive string equality, so a name in another case,
			// or one not offered, leaves the default image.
			if (Array.IndexOf(iconNames, textAnnotation.IconName) >= 0)
			{
				selectedIcon = textAnnotation.IconName;
			}

			PackageDesigner iconMenu = new PackageDesigner();
			iconMenu.Image = LoadIcon(iconPrefix + selectedIcon);
			// Every choice uses key 5064, the same key the stamp and attachment pickers use.
			// OnMenuItemClick dispatches by annotation type, so for a text annotation the key
			// reaches ApplyToText and sets IconName. Items follow the order of the iconNames list.
			AddTextIconItem(iconMenu, DatabaseDesigner.ConnectActivity(5064), iconPrefix, DatabaseDesigner.ConnectActivity(4848));
			AddTextIconItem(iconMenu, DatabaseDesigner.ConnectActivity(5064), iconPrefix, DatabaseDesigner.ConnectActivity(4870));
			AddTextIconItem(iconMenu, DatabaseDesigner.ConnectActivity(5064), iconPrefix, DatabaseDesigner.ConnectActivity(4896));
			AddTextIconItem(iconMenu, DatabaseDesigner.ConnectActivity(5064), iconPrefix, DatabaseDesigner.ConnectActivity(4859));
			AddTextIconItem(iconMenu, DatabaseDesigner.ConnectActivity(5064), iconPrefix, DatabaseDesigner.ConnectActivity(4926));
			AddTextIconItem(iconMenu, DatabaseDesigner.ConnectActivity(5064), iconPrefix, DatabaseDesigner.ConnectActivity(4883));
			AddTextIconItem(iconMenu, DatabaseDesigner.ConnectActivity(5064), iconPrefix, DatabaseDesigner.ConnectActivity(4944));
			AddTextIconItem(iconMenu, DatabaseDesigner.ConnectActivity(5064), iconPrefix, DatabaseDesigner.ConnectActivity(4951));
			AddTextIconItem(iconMenu, DatabaseDesigner.ConnectActivity(5064), iconPrefix, DatabaseDesigner.ConnectActivity(4839));
			AddTextIconItem(iconMenu, DatabaseDesigner.ConnectActivity(5064), iconPrefix, DatabaseDesigner.ConnectActivity(5001));
			AddTextIconItem(iconMenu, DatabaseDesigner.ConnectActivity(5064), iconPrefix, DatabaseDesigner.ConnectActivity(5020));
			AddTextIconItem(iconMenu, DatabaseDesigner.ConnectActivity(5064), iconPrefix, DatabaseDesigner.ConnectActivity(4976));
			AddTextIconItem(iconMenu, DatabaseDesigner.ConnectActivity(5064), iconPrefix, DatabaseDesigner.ConnectActivity(4935));
			AddTextIconItem(iconMenu, DatabaseDesigner.ConnectActivity(5064), iconPrefix, DatabaseDesigner.ConnectActivity(4911));
			AddTextIconItem(iconMenu, DatabaseDesigner.ConnectActivity(5064), iconPrefix, DatabaseDesigner.ConnectActivity(5041));
			menu.Items.Add(iconMenu);
		}

		/// <summary>
		/// Stamp entry built the same way as a text icon entry. The stamp name becomes the value
		/// that ApplyToRubberStamp writes to StampName.
		/// </summary>
		private void AddStampItem(ToolStripMenuItem parent, string command, string iconPrefix, string stampName)
		{
			PackageDesigner stampItem = new PackageDesigner(true);
			stampItem.Image = LoadIcon(iconPrefix + stampName);
			stampItem.Click += OnMenuItemClick;
			stampItem.Tag = new object[] { visualAnnotation, command, stampName };
			parent.DropDownItems.Add(stampItem);
		}

		/// <summary>
		/// Builds the stamp picker with fourteen choices. The submenu image shows the current
		/// StampName if it is one of them, and otherwise the default from ConnectActivity(5112).
		/// </summary>
		private void AddStampMenu(ContextMenuStrip menu)
		{
			string iconPrefix = DatabaseDesigner.ConnectActivity(5081);
			string selectedStamp = DatabaseDesigner.ConnectActivity(5112);
			// Relies on the RubberStamp type being represented by PdfVisualRubberStampAnnotation,
			// the only case in which ConnectMemory calls this builder.
			MivaFen.View.Annotations.PdfVisualRubberStampAnnotation stampAnnotation = visualAnnotation as PdfVisualRubberStampAnnotation;
			string[] stampNames = new string[]
			{
				DatabaseDesigner.ConnectActivity(5123),
				DatabaseDesigner.ConnectActivity(5140),
				DatabaseDesigner.ConnectActivity(5158),
				DatabaseDesigner.ConnectActivity(5183),
				DatabaseDesigner.ConnectActivity(5112),
				DatabaseDesigner.ConnectActivity(5208),
				DatabaseDesigner.ConnectActivity(5244),
				DatabaseDesigner.ConnectActivity(5233),
				DatabaseDesigner.ConnectActivity(5259),
				DatabaseDesigner.ConnectActivity(5280),
				DatabaseDesigner.ConnectActivity(5313),
				DatabaseDesigner.ConnectActivity(5336),
				DatabaseDesigner.ConnectActivity(5149),
				DatabaseDesigner.ConnectActivity(5375)
			};
			// Same exact-match rule as the text icon picker.
			if (Array.IndexOf(stampNames, stampAnnotation.StampName) >= 0)
			{
				selectedStamp = stampAnnotation.StampName;
			}

			PackageDesigner stampMenu = new PackageDesigner();
			stampMenu.Image = LoadIcon(iconPrefix + selectedStamp);
			// Shares key 5064 with the other pickers. The type dispatch in OnMenuItemClick sends
			// it to ApplyToRubberStamp.
			AddStampItem(stampMenu, DatabaseDesigner.ConnectActivity(5064), iconPrefix, DatabaseDesigner.ConnectActivity(5123));
			AddStampItem(stampMenu, DatabaseDesigner.ConnectActivity(5064), iconPrefix, DatabaseDesigner.ConnectActivity(5140));
			AddStampItem(stampMenu, DatabaseDesigner.ConnectActivity(5064), iconPrefix, DatabaseDesigner.ConnectActivity(5158));
			AddStampItem(stampMenu, DatabaseDesigner.ConnectActivity(5064), iconPrefix, DatabaseDesigner.ConnectActivity(5183));
			AddStampItem(stampMenu, DatabaseDesigner.ConnectActivity(5064), iconPrefix, DatabaseDesigner.ConnectActivity(5112));
			AddStampItem(stampMenu, DatabaseDesigner.ConnectActivity(5064), iconPrefix, DatabaseDesigner.ConnectActivity(5208));
			AddStampItem(stampMenu, DatabaseDesigner.ConnectActivity(5064), iconPrefix, DatabaseDesigner.ConnectActivity(5244));
			AddStampItem(stampMenu, DatabaseDesigner.ConnectActivity(5064), iconPrefix, DatabaseDesigner.ConnectActivity(5233));
			AddStampItem(stampMenu, DatabaseDesigner.ConnectActivity(5064), iconPrefix, DatabaseDesigner.ConnectActivity(5259));
			AddStampItem(stampMenu, DatabaseDesigner.ConnectActivity(5064), iconPrefix, DatabaseDesigner.ConnectActivity(5280));
			AddStampItem(stampMenu, DatabaseDesigner.ConnectActivity(5064), iconPrefix, DatabaseDesigner.ConnectActivity(5313));
			AddStampItem(stampMenu, DatabaseDesigner.ConnectActivity(5064), iconPrefix, DatabaseDesigner.ConnectActivity(5336));
			AddStampItem(stampMenu, DatabaseDesigner.ConnectActivity(5064), iconPrefix, DatabaseDesigner.ConnectActivity(5149));
			AddStampItem(stampMenu, DatabaseDesigner.ConnectActivity(5064), iconPrefix, DatabaseDesigner.ConnectActivity(5375));
			menu.Items.Add(stampMenu);
		}

		/// <summary>
		/// One opacity entry. The value stays an integer percent in the Tag, and each ApplyTo
		/// method converts it to a fraction.
		/// </summary>
		private void AddOpacityItem(ToolStripMenuItem parent, string command, int percent)
		{
			SelectionSet opacityItem = new SelectionSet(percent);
			// string.Format inserts the percent into the format string from ConnectActivity(5394)
			// to build the caption.
			opacityItem.Text = string.Format(DatabaseDesigner.ConnectActivity(5394), percent);
			opacityItem.Click += OnMenuItemClick;
			opacityItem.Tag = new object[] { visualAnnotation, command, percent };
			parent.DropDownItems.Add(opacityItem);
		}

		/// <summary>
		/// Eleven entries from 0 to 100 in steps of 10. The same key, 5403, serves as icon name and
		/// command.
		/// </summary>
		private void AddOpacityMenu(ContextMenuStrip menu)
		{
			PackageDesigner opacityMenu = new PackageDesigner();
			opacityMenu.Image = LoadIcon(DatabaseDesigner.ConnectActivity(5403));
			// 0 is offered, and the handlers turn it into an opacity of 0.0.
			AddOpacityItem(opacityMenu, DatabaseDesigner.ConnectActivity(5403), 0);
			AddOpacityItem(opacityMenu, DatabaseDesigner.ConnectActivity(5403), 10);
			AddOpacityItem(opacityMenu, DatabaseDesigner.ConnectActivity(5403), 20);
			AddOpacityItem(opacityMenu, DatabaseDesigner.ConnectActivity(5403), 30);
			AddOpacityItem(opacityMenu, DatabaseDesigner.ConnectActivity(5403), 40);
			AddOpacityItem(opacityMenu, DatabaseDesigner.ConnectActivity(5403), 50);
			AddOpacityItem(opacityMenu, DatabaseDesigner.ConnectActivity(5403), 60);
			AddOpacityItem(opacityMenu, DatabaseDesigner.ConnectActivity(5403), 70);
			AddOpacityItem(opacityMenu, DatabaseDesigner.ConnectActivity(5403), 80);
			AddOpacityItem(opacityMenu, DatabaseDesigner.ConnectActivity(5403), 90);
			AddOpacityItem(opacityMenu, DatabaseDesigner.ConnectActivity(5403), 100);
			menu.Items.Add(opacityMenu);
		}

		/// <summary>
		/// Border style entry. The DashStyle is kept as the value and is converted to a PDF style
		/// and dash pattern on click.
		/// </summary>
		private void AddBorderStyleItem(ToolStripMenuItem parent, string command, System.Drawing.Drawing2D.DashStyle dashStyle)
		{
			Solution styleItem = new Solution(dashStyle);
			// All five style entries, and the width entries as well, share this caption. Only the
			// argument given to the Solution or ToolboxLoader constructor differs between them.
			styleItem.Text = DatabaseDesigner.ConnectActivity(5418);
			styleItem.Click += OnMenuItemClick;
			styleItem.Tag = new object[] { visualAnnotation, command, dashStyle };
			parent.DropDownItems.Add(styleItem);
		}

		/// <summary>
		/// Offers Solid plus four dashed styles. Every non-solid choice becomes the Dashed PDF
		/// style with a pattern from CreateDashPattern.
		/// </summary>
		private void AddBorderStyleMenu(ContextMenuStrip menu)
		{
			PackageDesigner borderStyleMenu = new PackageDesigner();
			borderStyleMenu.Image = LoadIcon(DatabaseDesigner.ConnectActivity(5421));
			AddBorderStyleItem(borderStyleMenu, DatabaseDesigner.ConnectActivity(5421), System.Drawing.Drawing2D.DashStyle.Solid);
			AddBorderStyleItem(borderStyleMenu, DatabaseDesigner.ConnectActivity(5421), System.Drawing.Drawing2D.DashStyle.Dash);
			AddBorderStyleItem(borderStyleMenu, DatabaseDesigner.ConnectActivity(5421), System.Drawing.Drawing2D.DashStyle.DashDot);
			AddBorderStyleItem(borderStyleMenu, DatabaseDesigner.ConnectActivity(5421), System.Drawing.Drawing2D.DashStyle.DashDotDot);
			AddBorderStyleItem(borderStyleMenu, DatabaseDesigner.ConnectActivity(5421), System.Drawing.Drawing2D.DashStyle.Dot);
			menu.Items.Add(borderStyleMenu);
		}

		/// <summary>
		/// Width entry. The handlers write the int width unchanged as the border width.
		/// </summary>
		private void AddBorderWidthItem(ToolStripMenuItem parent, string command, int width)
		{
			ToolboxLoader widthItem = new ToolboxLoader(width);
			widthItem.Text = DatabaseDesigner.ConnectActivity(5418);
			widthItem.Click += OnMenuItemClick;
			widthItem.Tag = new object[] { visualAnnotation, command, width };
			parent.DropDownItems.Add(widthItem);
		}

		/// <summary>
		/// Offers widths 1 to 5 only; the handlers cast the value back with (int).
		/// </summary>
		private void AddBorderWidthMenu(ContextMenuStrip menu)
		{
			PackageDesigner borderWidthMenu = new PackageDesigner();
			borderWidthMenu.Image = LoadIcon(DatabaseDesigner.ConnectActivity(5444));
			AddBorderWidthItem(borderWidthMenu, DatabaseDesigner.ConnectActivity(5444), 1);
			AddBorderWidthItem(borderWidthMenu, DatabaseDesigner.ConnectActivity(5444), 2);
			AddBorderWidthItem(borderWidthMenu, DatabaseDesigner.ConnectActivity(5444), 3);
			AddBorderWidthItem(borderWidthMenu, DatabaseDesigner.ConnectActivity(5444), 4);
			AddBorderWidthItem(borderWidthMenu, DatabaseDesigner.ConnectActivity(5444), 5);
			menu.Items.Add(borderWidthMenu);
		}

		/// <summary>
		/// Style, width and outline color always come together in this order. Free text adds width
		/// and outline color itself, without style.
		/// </summary>
		private void AddBorderMenus(ContextMenuStrip menu)
		{
			AddBorderStyleMenu(menu);
			AddBorderWidthMenu(menu);
			AddOutlineColorMenu(menu);
		}

		/// <summary>
		/// Intensity entry whose icon name is the key followed by the number, so intensity 2 loads
		/// ConnectActivity(5467) followed by "2".
		/// </summary>
		private void AddCloudIntensityItem(ToolStripMenuItem parent, string command, int intensity)
		{
			PackageDesigner intensityItem = new PackageDesigner();
			intensityItem.Image = LoadIcon(DatabaseDesigner.ConnectActivity(5467) + intensity.ToString());
			intensityItem.Click += OnMenuItemClick;
			intensityItem.Tag = new object[] { visualAnnotation, command, intensity };
			parent.DropDownItems.Add(intensityItem);
		}

		/// <summary>
		/// Offers only intensities 1 and 2. This submenu exists only when a builder was called with
		/// isCloud true.
		/// </summary>
		private void AddCloudIntensityMenu(ContextMenuStrip menu)
		{
			PackageDesigner intensityMenu = new PackageDesigner();
			intensityMenu.Image = LoadIcon(DatabaseDesigner.ConnectActivity(5467));
			AddCloudIntensityItem(intensityMenu, DatabaseDesigner.ConnectActivity(5467), 1);
			AddCloudIntensityItem(intensityMenu, DatabaseDesigner.ConnectActivity(5467), 2);
			menu.Items.Add(intensityMenu);
		}

		/// <summary>
		/// Top-level upload item with a null value. ApplyToFileAttachment opens a file dialog when
		/// it sees key 5496.
		/// </summary>
		private void AddUploadItem(ContextMenuStrip menu)
		{
			PackageDesigner uploadItem = new PackageDesigner();
			uploadItem.Image = LoadIcon(DatabaseDesigner.ConnectActivity(5496));
			uploadItem.Click += OnMenuItemClick;
			uploadItem.Tag = new object[] { visualAnnotation, DatabaseDesigner.ConnectActivity(5496), null };
			menu.Items.Add(uploadItem);
		}

		/// <summary>
		/// Top-level download item. Key 5525 makes ApplyToFileAttachment save the attachment's
		/// Payload to a chosen file.
		/// </summary>
		private void AddDownloadItem(ContextMenuStrip menu)
		{
			PackageDesigner downloadItem = new PackageDesigner();
			downloadItem.Image = LoadIcon(DatabaseDesigner.ConnectActivity(5525));
			downloadItem.Click += OnMenuItemClick;
			downloadItem.Tag = new object[] { visualAnnotation, DatabaseDesigner.ConnectActivity(5525), null };
			menu.Items.Add(downloadItem);
		}

		/// <summary>
		/// Attachment icon entry. Like the text icon entries it uses key 5064 and stores the bare
		/// icon name as the value, later written to IconName.
		/// </summary>
		private void AddAttachmentIconItem(ToolStripMenuItem parent, string command, string iconPrefix, string iconName)
		{
			PackageDesigner iconItem = new PackageDesigner(true);
			iconItem.Image = LoadIcon(iconPrefix + iconName);
			iconItem.Click += OnMenuItemClick;
			iconItem.Tag = new object[] { visualAnnotation, command, iconName };
			parent.DropDownItems.Add(iconItem);
		}

		/// <summary>
		/// Builds the attachment icon picker with four choices. The submenu image shows the current
		/// icon only when it matches one of three named alternatives; any other name shows the
		/// default at 5595.
		/// </summary>
		private void AddAttachmentIconMenu(ContextMenuStrip menu)
		{
			string iconPrefix = DatabaseDesigner.ConnectActivity(5558);
			string selectedIcon = DatabaseDesigner.ConnectActivity(5595);
			// The cast relies on FileAttachment annotations being
			// PdfVisualFileAttachmentAnnotation, the only case routed here.
			string iconName = (visualAnnotation as MivaFen.View.Annotations.PdfVisualFileAttachmentAnnotation).IconName;
			// Plain string equality, tested in this order; at most one branch applies.
			if (iconName == DatabaseDesigner.ConnectActivity(5614))
			{
				selectedIcon = DatabaseDesigner.ConnectActivity(5614);
			}
			else if (iconName == DatabaseDesigner.ConnectActivity(5625))
			{
				selectedIcon = DatabaseDesigner.ConnectActivity(5625);
			}
			else if (iconName == DatabaseDesigner.ConnectActivity(5640))
			{
				selectedIcon = DatabaseDesigner.ConnectActivity(5640);
			}

			PackageDesigner iconMenu = new PackageDesigner();
			iconMenu.Image = LoadIcon(iconPrefix + selectedIcon);
			// The four choices are the three alternatives plus the default name at 5595, all under
			// key 5064.
			AddAttachmentIconItem(iconMenu, DatabaseDesigner.ConnectActivity(5064), iconPrefix, DatabaseDesigner.ConnectActivity(5614));
			AddAttachmentIconItem(iconMenu, DatabaseDesigner.ConnectActivity(5064), iconPrefix, DatabaseDesigner.ConnectActivity(5595));
			AddAttachmentIconItem(iconMenu, DatabaseDesigner.ConnectActivity(5064), iconPrefix, DatabaseDesigner.ConnectActivity(5625));
			AddAttachmentIconItem(iconMenu, DatabaseDesigner.ConnectActivity(5064), iconPrefix, DatabaseDesigner.ConnectActivity(5640));
			menu.Items.Add(iconMenu);
		}

		/// <summary>
		/// Line symbol entry. The icon is the prefix followed by the enum member's name from
		/// ToString, so Square loads prefix + "Square". The enum value itself is the Tag value.
		/// </summary>
		private void AddLineSymbolItem(ToolStripMenuItem parent, string command, string iconPrefix, PdfLineEndSymbol symbol)
		{
			PackageDesigner symbolItem = new PackageDesigner(true);
			symbolItem.Image = LoadIcon(iconPrefix + symbol.ToString());
			symbolItem.Click += OnMenuItemClick;
			symbolItem.Tag = new object[] { visualAnnotation, command, symbol };
			parent.DropDownItems.Add(symbolItem);
		}

		/// <summary>
		/// Builds the start symbol picker offering Square, OpenArrow, ClosedArrow and None. The
		/// start and end pickers use different icon prefixes and command keys.
		/// </summary>
		private void AddLineStartMenu(ContextMenuStrip menu)
		{
			string iconPrefix = DatabaseDesigner.ConnectActivity(5647);
			// The default image is OpenArrow, used when the current symbol fails the check below.
			string selectedSymbol = PdfLineEndSymbol.OpenArrow.ToString();
			MivaFen.View.Annotations.PdfVisualLineAnnotation lineAnnotation = visualAnnotation as PdfVisualLineAnnotation;
			// Only symbols whose underlying integer is 3 or less show their own icon. A symbol
			// with a larger value, for example 6, keeps the OpenArrow image.
			if ((int)lineAnnotation.StartLineSymbol <= 3)
			{
				selectedSymbol = lineAnnotation.StartLineSymbol.ToString();
			}

			PackageDesigner lineStartMenu = new PackageDesigner();
			lineStartMenu.Image = LoadIcon(iconPrefix + selectedSymbol);
			// Key 5678 reaches ApplyToLine, which sets StartLineSymbol.
			AddLineSymbolItem(lineStartMenu, DatabaseDesigner.ConnectActivity(5678), iconPrefix, PdfLineEndSymbol.Square);
			AddLineSymbolItem(lineStartMenu, DatabaseDesigner.ConnectActivity(5678), iconPrefix, PdfLineEndSymbol.OpenArrow);
			AddLineSymbolItem(lineStartMenu, DatabaseDesigner.ConnectActivity(5678), iconPrefix, PdfLineEndSymbol.ClosedArrow);
			AddLineSymbolItem(lineStartMenu, DatabaseDesigner.ConnectActivity(5678), iconPrefix, PdfLineEndSymbol.None);
			menu.Items.Add(lineStartMenu);
		}

		/// <summary>
		/// Mirror of AddLineStartMenu for the end of the line, with its own prefix and key 5736;
		/// ApplyToLine writes that key to EndLineSymbol.
		/// </summary>
		private void AddLineEndMenu(ContextMenuStrip menu)
		{
			string iconPrefix = DatabaseDesigner.ConnectActivity(5709);
			string selectedSymbol = PdfLineEndSymbol.OpenArrow.ToString();
			MivaFen.View.Annotations.PdfVisualLineAnnotation lineAnnotation = visualAnnotation as PdfVisualLineAnnotation;
			// Same rule as the start picker: values above 3 fall back to the OpenArrow image.
			if ((int)lineAnnotation.EndLineSymbol <= 3)
			{
				selectedSymbol = lineAnnotation.EndLineSymbol.ToString();
			}

			PackageDesigner lineEndMenu = new PackageDesigner();
			lineEndMenu.Image = LoadIcon(iconPrefix + selectedSymbol);
			AddLineSymbolItem(lineEndMenu, DatabaseDesigner.ConnectActivity(5736), iconPrefix, PdfLineEndSymbol.Square);
			AddLineSymbolItem(lineEndMenu, DatabaseDesigner.ConnectActivity(5736), iconPrefix, PdfLineEndSymbol.OpenArrow);
			AddLineSymbolItem(lineEndMenu, DatabaseDesigner.ConnectActivity(5736), iconPrefix, PdfLineEndSymbol.ClosedArrow);
			AddLineSymbolItem(lineEndMenu, DatabaseDesigner.ConnectActivity(5736), iconPrefix, PdfLineEndSymbol.None);
			menu.Items.Add(lineEndMenu);
		}

		/// <summary>
		/// Shared click handler for every tagged item. It reads the annotation, key and value from
		/// the Tag, then either deletes the annotation through the view or passes the key and value
		/// to the ApplyTo method for the annotation's type.
		/// </summary>
		private void OnMenuItemClick(object sender, EventArgs e)
		{
			// Relies on the three-slot Tag layout that every Add method sets. Items without such a
			// Tag, such as submenu headers and the contents editor, never have this handler
			// attached.
			object[] itemData = (sender as ToolStripItem).Tag as object[];
			PdfVisualAnnotation annotation = itemData[0] as PdfVisualAnnotation;
			string command = itemData[1] as string;
			object value = itemData[2];
			// Delete is checked first so it works for every annotation type, including types with
			// no case in the switch below. PublishView on the stored view receives the annotation.
			if (command == DatabaseDesigner.ConnectActivity(4557))
			{
				documentView.PublishView(annotation);
				return;
			}

			// Dispatch uses the annotation's type, not its visual class. A key that the chosen
			// ApplyTo method does not test has no effect.
			switch (annotation.Annotation.Type)
			{
				case PdfAnnotationType.Circle:
				ApplyToCircle(annotation as MivaFen.View.Annotations.PdfVisualCircleAnnotation, command, value);
				break;
				case PdfAnnotationType.FileAttachment:
				ApplyToFileAttachment(annotation as MivaFen.View.Annotations.PdfVisualFileAttachmentAnnotation, command, value);
				break;
				case PdfAnnotationType.FreeText:
				ApplyToFreeText(annotation as MivaFen.View.Annotations.PdfVisualFreeTextAnnotation, command, value);
				break;
				case PdfAnnotationType.Ink:
				ApplyToInk(annotation as MivaFen.View.Annotations.PdfVisualInkAnnotation, command, value);
				break;
				case PdfAnnotationType.Line:
				ApplyToLine(annotation as MivaFen.View.Annotations.PdfVisualLineAnnotation, command, value);
				break;
				case PdfAnnotationType.Link:
				ApplyToLink(annotation as MivaFen.View.Annotations.PdfVisualLinkAnnotation, command, value);
				break;
				case PdfAnnotationType.Polygon:
				case PdfAnnotationType.Polyline:
				case PdfAnnotationType.Cloud_Polygon:
				// Polygon, Polyline and Cloud_Polygon all use ApplyToPolyline, matching the shared
				// builder.
				ApplyToPolyline(annotation as MivaFen.View.Annotations.PdfVisualPolylineAnnotation, command, value);
				break;
				case PdfAnnotationType.RubberStamp:
				ApplyToRubberStamp(annotation as MivaFen.View.Annotations.PdfVisualRubberStampAnnotation, command, value);
				break;
				case PdfAnnotationType.Square:
				case PdfAnnotationType.Cloud_Square:
				ApplyToSquare(annotation as MivaFen.View.Annotations.PdfVisualSquareAnnotation, command, value);
				break;
				case PdfAnnotationType.Text:
				ApplyToText(annotation as MivaFen.View.Annotations.PdfVisualTextAnnotation, command, value);
				break;
				case PdfAnnotationType.Widget:
				ApplyToWidget(annotation as PdfVisualFieldWidget, command, value);
				break;
			}
		}

		/// <summary>
		/// Applies one command to a circle. Border style, width and outline color modify the
		/// annotation's Border, and a new PdfAnnotationBorder is created when there is none; fill
		/// color and opacity set properties directly. Each branch returns, so only the first
		/// matching key acts.
		/// </summary>
		private void ApplyToCircle(MivaFen.View.Annotations.PdfVisualCircleAnnotation annotation, string command, object value)
		{
			PdfAnnotationBorder border = null;
			if (command == DatabaseDesigner.ConnectActivity(5421))
			{
				System.Drawing.Drawing2D.DashStyle dashStyle = (System.Drawing.Drawing2D.DashStyle)value;
				border = annotation.Border;
				// When there is no border yet, a new one is created so the first style, width or
				// color choice has an object to hold it.
				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}

				switch (dashStyle)
				{
					case System.Drawing.Drawing2D.DashStyle.Solid:
					border.Style = PdfAnnotationBorderStyle.Solid;
					break;
					case System.Drawing.Drawing2D.DashStyle.Dash:
					case System.Drawing.Drawing2D.DashStyle.DashDot:
					case System.Drawing.Drawing2D.DashStyle.DashDotDot:
					case System.Drawing.Drawing2D.DashStyle.Dot:
					border.Style = PdfAnnotationBorderStyle.Dashed;
					// The dash pattern is scaled by the border width at the moment the style is
					// chosen: with width 2, Dash gives {6, 8}. A later width change does not
					// rebuild the pattern; picking the style again rescales it.
					border.DashPattern = CreateDashPattern(dashStyle, border.Width);
					break;
				}

				// Assigning the border back makes a newly created one the annotation's border; an
				// existing border also goes through the setter.
				annotation.Border = border;
				return;
			}

			if (command == DatabaseDesigner.ConnectActivity(5444))
			{
				int width = (int)value;
				border = annotation.Border;
				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}

				border.Width = width;
				annotation.Border = border;
				return;
			}

			if (command == DatabaseDesigner.ConnectActivity(4742))
			{
				Color outlineColor = (Color)value;
				border = annotation.Border;
				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}

				// Alpha is dropped, and only red, green and blue reach the PDF color.
				border.Color = new PdfRgbColor(outlineColor.R, outlineColor.G, outlineColor.B);
				annotation.Border = border;
				return;
			}

			if (command == DatabaseDesigner.ConnectActivity(4767))
			{
				Color fillColor = (Color)value;
				annotation.InteriorColor = new PdfRgbColor(fillColor.R, fillColor.G, fillColor.B);
				return;
			}

			if (command == DatabaseDesigner.ConnectActivity(5403))
			{
				// Dividing by 100.0 keeps the result fractional: 30 becomes 0.3, whereas integer
				// division by 100 would give 0.
				double opacity = (int)value / 100.0;
				annotation.Opacity = opacity;
			}
		}

		/// <summary>
		/// Widgets expose border properties directly rather than through a border object, so no
		/// null border check is needed here.
		/// </summary>
		private void ApplyToWidget(PdfVisualFieldWidget widget, string command, object value)
		{
			if (command == DatabaseDesigner.ConnectActivity(5421))
			{
				System.Drawing.Drawing2D.DashStyle dashStyle = (System.Drawing.Drawing2D.DashStyle)value;
				// Style and pattern are worked out first. Solid leaves the pattern null, so
				// choosing Solid writes null to BorderDashPattern.
				PdfAnnotationBorderStyle borderStyle = PdfAnnotationBorderStyle.Solid;
				double[] dashPattern = null;
				switch (dashStyle)
				{
					case System.Drawing.Drawing2D.DashStyle.Solid:
					borderStyle = PdfAnnotationBorderStyle.Solid;
					break;
					case System.Drawing.Drawing2D.DashStyle.Dash:
					case System.Drawing.Drawing2D.DashStyle.DashDot:
					case System.Drawing.Drawing2D.DashStyle.DashDotDot:
					case System.Drawing.Drawing2D.DashStyle.Dot:
					borderStyle = PdfAnnotationBorderStyle.Dashed;
					// The pattern is scaled by the widget's current BorderWidth, the same as for
					// annotations.
					dashPattern = CreateDashPattern(dashStyle, widget.BorderWidth);
					break;
				}

				// The two property writes are grouped between BeginUpdate and EndUpdate, which run
				// for every style choice.
				widget.BeginUpdate();
				widget.BorderStyle = borderStyle;
				widget.BorderDashPattern = dashPattern;
				widget.EndUpdate();
				return;
			}

			if (command == DatabaseDesigner.ConnectActivity(5444))
			{
				// Width is written straight to the widget. It does not rebuild a dash pattern
				// chosen earlier.
				widget.BorderWidth = (int)value;
				return;
			}

			if (command == DatabaseDesigner.ConnectActivity(4742))
			{
				Color borderColor = (Color)value;
				widget.BorderColor = new PdfRgbColor(borderColor.R, borderColor.G, borderColor.B);
				return;
			}

			if (command == DatabaseDesigner.ConnectActivity(4767))
			{
				Color backgroundColor = (Color)value;
				widget.BackgroundColor = new PdfRgbColor(backgroundColor.R, backgroundColor.G, backgroundColor.B);
			}
		}

		/// <summary>
		/// Handles colors, opacity and the icon name by setting properties. The upload and download
		/// keys open file dialogs that move the attachment's Payload bytes between the annotation
		/// and a file on disk.
		/// </summary>
		private void ApplyToFileAttachment(MivaFen.View.Annotations.PdfVisualFileAttachmentAnnotation annotation, string command, object value)
		{
			if (command == DatabaseDesigner.ConnectActivity(4742))
			{
				Color outlineColor = (Color)value;
				annotation.OutlineColor = new PdfRgbColor(outlineColor.R, outlineColor.G, outlineColor.B);
				return;
			}

			if (command == DatabaseDesigner.ConnectActivity(4767))
			{
				Color fillColor = (Color)value;
				annotation.InteriorColor = new PdfRgbColor(fillColor.R, fillColor.G, fillColor.B);
				return;
			}

			if (command == DatabaseDesigner.ConnectActivity(5403))
			{
				double opacity = (int)value / 100.0;
				annotation.Opacity = opacity;
				return;
			}

			// Here key 5064 comes from the attachment icon picker, and its string value becomes
			// IconName.
			if (command == DatabaseDesigner.ConnectActivity(5064))
			{
				annotation.IconName = (string)value;
				return;
			}

			// Download saves Payload to the chosen path. The dialog starts with the attachment's
			// FileName, or an empty name when it has none.
			if (command == DatabaseDesigner.ConnectActivity(5525))
			{
				System.Windows.Forms.SaveFileDialog saveDialog = new SaveFileDialog();
				saveDialog.Filter = DatabaseDesigner.ConnectActivity(5763);
				saveDialog.FileName = annotation.FileName != null ? annotation.FileName : "";
				if (saveDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					try
					{
						// Writes the whole Payload array to the chosen path, replacing any
						// existing file there.
						System.IO.File.WriteAllBytes(saveDialog.FileName, annotation.Payload);
					}

					catch (Exception ex)
					{
						// A failure is written to the console with a prefix from
						// ConnectActivity(5778) and is not shown in the UI; the annotation is left
						// unchanged.
						Console.WriteLine(DatabaseDesigner.ConnectActivity(5778) + ex.ToString());
					}
				}

				return;
			}

			// Upload replaces the attachment's contents with a file the user chooses.
			if (command == DatabaseDesigner.ConnectActivity(5496))
			{
				OpenFileDialog openDialog = new OpenFileDialog();
				openDialog.Filter = DatabaseDesigner.ConnectActivity(5763);
				if (openDialog.ShowDialog() == DialogResult.OK)
				{
					try
					{
						// ReadAllBytes finishes before either property is touched, so a read
						// failure leaves both Payload and FileName unchanged.
						annotation.Payload = File.ReadAllBytes(openDialog.FileName);
						// Only the file name part is kept, so a file chosen as ...\docs\report.pdf
						// is stored as report.pdf.
						annotation.FileName = Path.GetFileName(openDialog.FileName);
					}

					catch (Exception ex)
					{
						// Failures go only to the console, with the 5839 prefix. If the Payload
						// setter itself throws, FileName keeps its old value.
						Console.WriteLine(DatabaseDesigner.ConnectActivity(5839) + ex.ToString());
					}
				}
			}
		}

		/// <summary>
		/// Free text keeps plain properties for border width and colors, so each key is a single
		/// assignment. Style, opacity and icon keys are ignored here.
		/// </summary>
		private void ApplyToFreeText(MivaFen.View.Annotations.PdfVisualFreeTextAnnotation annotation, string command, object value)
		{
			if (command == DatabaseDesigner.ConnectActivity(5444))
			{
				annotation.BorderWidth = (int)value;
				return;
			}

			if (command == DatabaseDesigner.ConnectActivity(4742))
			{
				Color borderColor = (Color)value;
				annotation.BorderColor = new PdfRgbColor(borderColor.R, borderColor.G, borderColor.B);
				return;
			}

			if (command == DatabaseDesigner.ConnectActivity(4767))
			{
				Color fillColor = (Color)value;
				annotation.InteriorColor = new PdfRgbColor(fillColor.R, fillColor.G, fillColor.B);
				return;
			}

			if (command == DatabaseDesigner.ConnectActivity(4786))
			{
				Color textColor = (Color)value;
				annotation.TextColor = new PdfRgbColor(textColor.R, textColor.G, textColor.B);
			}
		}

		/// <summary>
		/// Same flow as ApplyToCircle, but the border object is read from and written back to the
		/// annotation's Ink property.
		/// </summary>
		private void ApplyToInk(MivaFen.View.Annotations.PdfVisualInkAnnotation annotation, string command, object value)
		{
			PdfAnnotationBorder ink = null;
			if (command == DatabaseDesigner.ConnectActivity(5421))
			{
				System.Drawing.Drawing2D.DashStyle dashStyle = (System.Drawing.Drawing2D.DashStyle)value;
				ink = annotation.Ink;
				if (ink == null)
				{
					ink = new PdfAnnotationBorder();
				}

				switch (dashStyle)
				{
					case System.Drawing.Drawing2D.DashStyle.Solid:
					ink.Style = PdfAnnotationBorderStyle.Solid;
					break;
					case System.Drawing.Drawing2D.DashStyle.Dash:
					case System.Drawing.Drawing2D.DashStyle.DashDot:
					case System.Drawing.Drawing2D.DashStyle.DashDotDot:
					case System.Drawing.Drawing2D.DashStyle.Dot:
					ink.Style = PdfAnnotationBorderStyle.Dashed;
					// The pattern is scaled by the ink's current width; for example, width 3 with
					// Dot gives {0.1, 6}.
					ink.DashPattern = CreateDashPattern(dashStyle, ink.Width);
					break;
				}

				annotation.Ink = ink;
				return;
			}

			if (command == DatabaseDesigner.ConnectActivity(5444))
			{
				int width = (int)value;
				ink = annotation.Ink;
				if (ink == null)
				{
					ink = new PdfAnnotationBorder();
				}

				ink.Width = width;
				annotation.Ink = ink;
				return;
			}

			if (command == DatabaseDesigner.ConnectActivity(4742))
			{
				Color inkColor = (Color)value;
				ink = annotation.Ink;
				if (ink == null)
				{
					ink = new PdfAnnotationBorder();
				}

				ink.Color = new PdfRgbColor(inkColor.R, inkColor.G, inkColor.B);
				annotation.Ink = ink;
				return;
			}

			if (command == DatabaseDesigner.ConnectActivity(5403))
			{
				double opacity = (int)value / 100.0;
				annotation.Opacity = opacity;
			}
		}

		/// <summary>
		/// Line annotations keep their stroke in the Line property. Besides the shared border, fill
		/// and opacity keys, this handler also sets the start and end symbols.
		/// </summary>
		private void ApplyToLine(MivaFen.View.Annotations.PdfVisualLineAnnotation annotation, string command, object value)
		{
			PdfAnnotationBorder line = null;
			if (command == DatabaseDesigner.ConnectActivity(5421))
			{
				System.Drawing.Drawing2D.DashStyle dashStyle = (System.Drawing.Drawing2D.DashStyle)value;
				line = annotation.Line;
				if (line == null)
				{
					line = new PdfAnnotationBorder();
				}

				switch (dashStyle)
				{
					case System.Drawing.Drawing2D.DashStyle.Solid:
					line.Style = PdfAnnotationBorderStyle.Solid;
					break;
					case System.Drawing.Drawing2D.DashStyle.Dash:
					case System.Drawing.Drawing2D.DashStyle.DashDot:
					case System.Drawing.Drawing2D.DashStyle.DashDotDot:
					case System.Drawing.Drawing2D.DashStyle.Dot:
					line.Style = PdfAnnotationBorderStyle.Dashed;
					line.DashPattern = CreateDashPattern(dashStyle, line.Width);
					break;
				}

				annotation.Line = line;
				return;
			}

			if (command == DatabaseDesigner.ConnectActivity(5444))
			{
				int width = (int)value;
				line = annotation.Line;
				if (line == null)
				{
					line = new PdfAnnotationBorder();
				}

				line.Width = width;
				annotation.Line = line;
				return;
			}

			if (command == DatabaseDesigner.ConnectActivity(4742))
			{
				Color lineColor = (Color)value;
				line = annotation.Line;
				if (line == null)
				{
					line = new PdfAnnotationBorder();
				}

				line.Color = new PdfRgbColor(lineColor.R, lineColor.G, lineColor.B);
				annotation.Line = line;
				return;
			}

			if (command == DatabaseDesigner.ConnectActivity(4767))
			{
				Color fillColor = (Color)value;
				annotation.InteriorColor = new PdfRgbColor(fillColor.R, fillColor.G, fillColor.B);
				return;
			}

			if (command == DatabaseDesigner.ConnectActivity(5403))
			{
				double opacity = (int)value / 100.0;
				annotation.Opacity = opacity;
				return;
			}

			if (command == DatabaseDesigner.ConnectActivity(5678))
			{
				// The value is the PdfLineEndSymbol that AddLineSymbolItem put in the Tag, so the
				// cast unboxes it directly.
				PdfLineEndSymbol startSymbol = (PdfLineEndSymbol)value;
				annotation.StartLineSymbol = startSymbol;
				return;
			}

			if (command == DatabaseDesigner.ConnectActivity(5736))
			{
				PdfLineEndSymbol endSymbol = (PdfLineEndSymbol)value;
				annotation.EndLineSymbol = endSymbol;
			}
		}

		/// <summary>
		/// Links accept only the three border keys; fill, opacity and icon keys are ignored.
		/// </summary>
		private void ApplyToLink(MivaFen.View.Annotations.PdfVisualLinkAnnotation annotation, string command, object value)
		{
			PdfAnnotationBorder border = null;
			if (command == DatabaseDesigner.ConnectActivity(5421))
			{
				System.Drawing.Drawing2D.DashStyle dashStyle = (System.Drawing.Drawing2D.DashStyle)value;
				border = annotation.Border;
				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}

				switch (dashStyle)
				{
					case System.Drawing.Drawing2D.DashStyle.Solid:
					border.Style = PdfAnnotationBorderStyle.Solid;
					break;
					case System.Drawing.Drawing2D.DashStyle.Dash:
					case System.Drawing.Drawing2D.DashStyle.DashDot:
					case System.Drawing.Drawing2D.DashStyle.DashDotDot:
					case System.Drawing.Drawing2D.DashStyle.Dot:
					border.Style = PdfAnnotationBorderStyle.Dashed;
					border.DashPattern = CreateDashPattern(dashStyle, border.Width);
					break;
				}

				annotation.Border = border;
				return;
			}

			if (command == DatabaseDesigner.ConnectActivity(5444))
			{
				int width = (int)value;
				border = annotation.Border;
				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}

				border.Width = width;
				annotation.Border = border;
				return;
			}

			if (command == DatabaseDesigner.ConnectActivity(4742))
			{
				Color borderColor = (Color)value;
				border = annotation.Border;
				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}

				border.Color = new PdfRgbColor(borderColor.R, borderColor.G, borderColor.B);
				annotation.Border = border;
			}
		}

		/// <summary>
		/// Serves Polygon, Polyline and Cloud_Polygon alike. Every key except intensity works
		/// through the base PdfVisualPolylineAnnotation.
		/// </summary>
		private void ApplyToPolyline(MivaFen.View.Annotations.PdfVisualPolylineAnnotation annotation, string command, object value)
		{
			PdfAnnotationBorder border = null;
			if (command == DatabaseDesigner.ConnectActivity(5421))
			{
				System.Drawing.Drawing2D.DashStyle dashStyle = (System.Drawing.Drawing2D.DashStyle)value;
				border = annotation.Border;
				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}

				switch (dashStyle)
				{
					case System.Drawing.Drawing2D.DashStyle.Solid:
					border.Style = PdfAnnotationBorderStyle.Solid;
					break;
					case System.Drawing.Drawing2D.DashStyle.Dash:
					case System.Drawing.Drawing2D.DashStyle.DashDot:
					case System.Drawing.Drawing2D.DashStyle.DashDotDot:
					case System.Drawing.Drawing2D.DashStyle.Dot:
					border.Style = PdfAnnotationBorderStyle.Dashed;
					border.DashPattern = CreateDashPattern(dashStyle, border.Width);
					break;
				}

				annotation.Border = border;
				return;
			}

			if (command == DatabaseDesigner.ConnectActivity(5444))
			{
				int width = (int)value;
				border = annotation.Border;
				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}

				border.Width = width;
				annotation.Border = border;
				return;
			}

			if (command == DatabaseDesigner.ConnectActivity(4742))
			{
				Color borderColor = (Color)value;
				border = annotation.Border;
				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}

				border.Color = new PdfRgbColor(borderColor.R, borderColor.G, borderColor.B);
				annotation.Border = border;
				return;
			}

			if (command == DatabaseDesigner.ConnectActivity(4767))
			{
				Color fillColor = (Color)value;
				annotation.InteriorColor = new PdfRgbColor(fillColor.R, fillColor.G, fillColor.B);
				return;
			}

			if (command == DatabaseDesigner.ConnectActivity(5403))
			{
				double opacity = (int)value / 100.0;
				annotation.Opacity = opacity;
				return;
			}

			// Only menus built with isCloud true carry the intensity key, which for this handler
			// means a Cloud_Polygon annotation. The cast to PdfVisualCloudPolygonAnnotation relies
			// on that.
			if (command == DatabaseDesigner.ConnectActivity(5467))
			{
				int intensity = (int)value;
				(annotation as MivaFen.View.Annotations.PdfVisualCloudPolygonAnnotation).Intensity = intensity;
			}
		}

		/// <summary>
		/// Stamps have no border. Fill color goes to Color rather than InteriorColor, and key 5064
		/// carries the stamp name.
		/// </summary>
		private void ApplyToRubberStamp(MivaFen.View.Annotations.PdfVisualRubberStampAnnotation annotation, string command, object value)
		{
			if (command == DatabaseDesigner.ConnectActivity(4767))
			{
				Color stampColor = (Color)value;
				annotation.Color = new PdfRgbColor(stampColor.R, stampColor.G, stampColor.B);
				return;
			}

			if (command == DatabaseDesigner.ConnectActivity(5403))
			{
				double opacity = (int)value / 100.0;
				annotation.Opacity = opacity;
				return;
			}

			if (command == DatabaseDesigner.ConnectActivity(5064))
			{
				annotation.StampName = (string)value;
			}
		}

		/// <summary>
		/// Same structure as ApplyToPolyline, serving Square and Cloud_Square.
		/// </summary>
		private void ApplyToSquare(MivaFen.View.Annotations.PdfVisualSquareAnnotation annotation, string command, object value)
		{
			PdfAnnotationBorder border = null;
			if (command == DatabaseDesigner.ConnectActivity(5421))
			{
				System.Drawing.Drawing2D.DashStyle dashStyle = (System.Drawing.Drawing2D.DashStyle)value;
				border = annotation.Border;
				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}

				switch (dashStyle)
				{
					case System.Drawing.Drawing2D.DashStyle.Solid:
					border.Style = PdfAnnotationBorderStyle.Solid;
					break;
					case System.Drawing.Drawing2D.DashStyle.Dash:
					case System.Drawing.Drawing2D.DashStyle.DashDot:
					case System.Drawing.Drawing2D.DashStyle.DashDotDot:
					case System.Drawing.Drawing2D.DashStyle.Dot:
					border.Style = PdfAnnotationBorderStyle.Dashed;
					border.DashPattern = CreateDashPattern(dashStyle, border.Width);
					break;
				}

				annotation.Border = border;
				return;
			}

			if (command == DatabaseDesigner.ConnectActivity(5444))
			{
				int width = (int)value;
				border = annotation.Border;
				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}

				border.Width = width;
				annotation.Border = border;
				return;
			}

			if (command == DatabaseDesigner.ConnectActivity(4742))
			{
				Color borderColor = (Color)value;
				border = annotation.Border;
				if (border == null)
				{
					border = new PdfAnnotationBorder();
				}

				border.Color = new PdfRgbColor(borderColor.R, borderColor.G, borderColor.B);
				annotation.Border = border;
				return;
			}

			if (command == DatabaseDesigner.ConnectActivity(4767))
			{
				Color fillColor = (Color)value;
				annotation.InteriorColor = new PdfRgbColor(fillColor.R, fillColor.G, fillColor.B);
				return;
			}

			if (command == DatabaseDesigner.ConnectActivity(5403))
			{
				double opacity = (int)value / 100.0;
				annotation.Opacity = opacity;
				return;
			}

			// Only Cloud_Square menus carry the intensity key, which this cast to
			// PdfVisualCloudSquareAnnotation relies on.
			if (command == DatabaseDesigner.ConnectActivity(5467))
			{
				int intensity = (int)value;
				(annotation as MivaFen.View.Annotations.PdfVisualCloudSquareAnnotation).Intensity = intensity;
			}
		}

		/// <summary>
		/// Text annotations take outline and fill colors, opacity and an icon name; border keys are
		/// ignored.
		/// </summary>
		private void ApplyToText(MivaFen.View.Annotations.PdfVisualTextAnnotation annotation, string command, object value)
		{
			if (command == DatabaseDesigner.ConnectActivity(4742))
			{
				Color outlineColor = (Color)value;
				annotation.OutlineColor = new PdfRgbColor(outlineColor.R, outlineColor.G, outlineColor.B);
				return;
			}

			if (command == DatabaseDesigner.ConnectActivity(4767))
			{
				Color fillColor = (Color)value;
				annotation.InteriorColor = new PdfRgbColor(fillColor.R, fillColor.G, fillColor.B);
				return;
			}

			if (command == DatabaseDesigner.ConnectActivity(5403))
			{
				double opacity = (int)value / 100.0;
				annotation.Opacity = opacity;
				return;
			}

			if (command == DatabaseDesigner.ConnectActivity(5064))
			{
				annotation.IconName = (string)value;
			}
		}

		/// <summary>
		/// Turns a DashStyle into alternating dash and gap lengths scaled by the stroke width.
		/// Solid and any other style return null; the callers ask only for the four dashed styles.
		/// </summary>
		private double[] CreateDashPattern(System.Drawing.Drawing2D.DashStyle dashStyle, double width)
		{
			double[] dashPattern = null;
			switch (dashStyle)
			{
				case System.Drawing.Drawing2D.DashStyle.Dash:
				// Width 2 gives {6, 8}: dashes three widths long separated by gaps four widths
				// long.
				dashPattern = new double[] { width * 3, width * 4 };
				break;
				case System.Drawing.Drawing2D.DashStyle.DashDot:
				// The 0.1 entries are very short dashes between the longer ones. Width 2 gives {6,
				// 4, 0.1, 4}.
				dashPattern = new double[] { width * 3, width * 2, 0.1, width * 2 };
				break;
				case System.Drawing.Drawing2D.DashStyle.DashDotDot:
				dashPattern = new double[] { width * 3, width * 2, 0.1, width * 2, 0.1, width * 2 };
				break;
				case System.Drawing.Drawing2D.DashStyle.Dot:
				// Dot uses only the very short dash and a gap; width 1 gives {0.1, 2}.
				dashPattern = new double[] { 0.1, width * 2 };
				break;
			}
			// For a style outside the four dashed cases, dashPattern is still null here.
			return dashPattern;
		}

		/// <summary>
		/// Loads a menu icon from an embedded resource and returns a separate Bitmap. The resource
		/// name is a fixed prefix, then the icon name, then a size suffix chosen from displayScale,
		/// then a fixed ending.
		/// </summary>
		private Bitmap LoadIcon(string iconName)
		{
			// Scale below 149 keeps the 5910 suffix, 149 to 198 uses 5917, and 199 or more uses
			// 5924. So 100 and 125 take the first, 150 and 175 the second, and 200 the third.
			string sizeSuffix = DatabaseDesigner.ConnectActivity(5910);
			if (displayScale < 149)
			{
				sizeSuffix = DatabaseDesigner.ConnectActivity(5910);
			}

			else if (displayScale < 199)
			{
				sizeSuffix = DatabaseDesigner.ConnectActivity(5917);
			}

			else
			{
				sizeSuffix = DatabaseDesigner.ConnectActivity(5924);
			}

			// For example, for the outline color key the name is that key's string, then the
			// suffix, then the string from ConnectActivity(4295). The stream lookup below puts
			// ConnectActivity(5931) in front of it.
			iconName = iconName + sizeSuffix + DatabaseDesigner.ConnectActivity(4295);
			Bitmap bitmap;
			using (Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(DatabaseDesigner.ConnectActivity(5931) + iconName))
			{
				// 96 * displayScale / 100 is computed in integer arithmetic before it becomes a
				// float: scale 150 gives 144, and scale 110 gives 105 rather than 105.6.
				float resolution = 96 * displayScale / 100;
				using (Image streamImage = Image.FromStream(resourceStream))
				{
					// Copying into a new Bitmap lets both the source image and the resource stream
					// be disposed; a GDI+ image created from a stream needs that stream to stay
					// open.
					bitmap = new Bitmap(streamImage);
				}
				// Sets DPI metadata on the copy to match the display scale; the pixel data is
				// unchanged.
				bitmap.SetResolution(resolution, resolution);
			}

			return bitmap;
		}
	}
}
