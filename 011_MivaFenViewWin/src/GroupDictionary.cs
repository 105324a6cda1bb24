/*
 * Builds the right-click context menu for one annotation shown in a PDF document view, and applies
 * whatever item the user then clicks back onto that annotation. NavigateAspect stores the view,
 * the annotation and the zoom in fields. It then runs a builder chosen by annotation type, which
 * stacks submenus for colours, opacity, border style and width, icons, line-end symbols or file
 * load and save, and it always appends a delete item last. Every clickable item carries a Tag of
 * the form {annotation, key, value}. MenuItem_Click unpacks that Tag and dispatches by annotation
 * type to an Apply method, which compares the key against the same QueueProvider.DeployAspect
 * strings used while building.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using MivaFen.View.Annotations;
using MivaFen.View.Forms;
using MivaFen.Annotations;

namespace MivaFen.View.Win
{
	/// <summary>
	/// Holds the state of the most recent NavigateAspect call, so builders and LoadIcon are only
	/// valid after that call has set the fields below.
	/// </summary>
	internal class GroupDictionary
	{
		/// <summary>
		/// View whose ToggleStore receives delete clicks. It is read at click time, so it is always
		/// the view passed to the latest NavigateAspect call.
		/// </summary>
		private PdfDocumentView documentView;
		private const string delete_icon = "Delete";

		private const string properties_icon = "Contents";

		private const string border_color_icon = "OutlineColor";

		private const string fill_color_icon = "FillColor";

		private const string text_color_icon = "TextColor";

		private const string opacity_icon = "Opacity";

		private const string icon_name_icon = "IconName";

		private const string border_style_icon = "BorderStyle";

		private const string border_width_icon = "BorderWidth";

		private const string intensity_icon = "CloudIntensity";

		private const string download_document_icon = "DownloadDocument";

		private const string upload_document_icon = "UploadDocument";

		private const string line_start_symbol_icon = "LineStartSymbol";

		private const string line_end_symbol_icon = "LineEndSymbol";

		/// <summary>
		/// Annotation that the builders write into every item Tag. Clicks read the annotation back
		/// from the Tag rather than from this field, so a menu built earlier still acts on its own
		/// annotation after the field is overwritten.
		/// </summary>
		private PdfVisualAnnotation visualAnnotation;

		/// <summary>
		/// Zoom percentage that LoadIcon uses to pick the icon size suffix and to scale the bitmap
		/// DPI.
		/// </summary>
		private int zoomFactor;

		/// <summary>
		/// Entry point. It overwrites all three fields, creates a fresh strip and fills it through
		/// one type-specific builder. An annotation type that matches no case gets a menu holding
		/// only the delete item.
		/// </summary>
		internal ContextMenuStrip NavigateAspect( PdfDocumentView view, PdfVisualAnnotation annotation, int zoom )
		{
			zoomFactor = zoom;
			documentView = view;
			visualAnnotation = annotation;
			ContextMenuStrip cms = new ContextMenuStrip();
			// The check margin is turned off and the image margin is kept, so the icons assigned
			// to each item by LoadIcon have room to show.
			cms.ShowCheckMargin = false;
			cms.ShowImageMargin = true;
			switch( annotation.Annotation.Type )
			{

				case PdfAnnotationType.Circle:
					BuildCircleMenu( cms );
					break;

				case PdfAnnotationType.FileAttachment:
					BuildFileAttachmentMenu( cms );
					break;

				case PdfAnnotationType.FreeText:
					BuildFreeTextMenu( cms );
					break;

				case PdfAnnotationType.Ink:
					BuildInkMenu( cms );
					break;

				case PdfAnnotationType.Line:
					BuildLineMenu( cms );
					break;

				case PdfAnnotationType.Link:
					BuildLinkMenu( cms );
					break;

				case PdfAnnotationType.Polygon:
				case PdfAnnotationType.Polyline:
				case PdfAnnotationType.CloudPolygon:
					// Polygon, Polyline and CloudPolygon share one builder. The flag adds the
					// intensity submenu only for CloudPolygon.
					BuildPolygonMenu( cms, annotation.Annotation.Type == PdfAnnotationType.CloudPolygon );
					break;

				case PdfAnnotationType.RubberStamp:
					BuildRubberStampMenu( cms );
					break;
				
				case PdfAnnotationType.Square:
				case PdfAnnotationType.CloudSquare:
					BuildSquareMenu( cms, annotation.Annotation.Type == PdfAnnotationType.CloudSquare );
					break;

				case PdfAnnotationType.Text:
					BuildTextMenu( cms );
					break;

				case PdfAnnotationType.Widget:
					BuildWidgetMenu( cms );
					break;
			}

			// The delete item is added after the switch, so it is always the last entry for every
			// annotation type.
			AddDeleteItem( cms );
			return cms;
		}

		/// <summary>
		/// Adds one top-level item with only an icon. The same DeployAspect(4306) string is both
		/// the icon name and the Tag key, and MenuItem_Click tests for that key before anything
		/// else. The third Tag slot is null because deletion needs no value.
		/// </summary>
		private void AddDeleteItem( ContextMenuStrip contextMenu )
		{
			FormResolver fileDeleteItem = new FormResolver();
			fileDeleteItem.Image = (Image) LoadIcon( QueueProvider.DeployAspect( 4306 ) );
			fileDeleteItem.Click += new EventHandler( MenuItem_Click );
			fileDeleteItem.Tag = new object[]{ visualAnnotation, QueueProvider.DeployAspect( 4306 ), null };
			contextMenu.Items.Add( fileDeleteItem );
		}

		/// <summary>
		/// Circle menu order: contents, the three border submenus, fill colour, then opacity.
		/// </summary>
		private void BuildCircleMenu( ContextMenuStrip contextMenu )
		{
			AddContentsMenu( contextMenu );
			AddBorderMenus( contextMenu );
			AddFillColorMenu( contextMenu );
			AddOpacityMenu( contextMenu );
		}

		/// <summary>
		/// Widget menu: border style, width and colour, plus fill colour. ApplyWidget has branches
		/// for exactly these four keys.
		/// </summary>
		private void BuildWidgetMenu( ContextMenuStrip contextMenu )
		{
			AddBorderMenus( contextMenu );
			AddFillColorMenu( contextMenu );
		}

		/// <summary>
		/// File attachment menu: icon picker first, then contents, outline colour, fill colour and
		/// opacity, and finally the load and save file items. It gets no border style or width
		/// submenus.
		/// </summary>
		private void BuildFileAttachmentMenu( ContextMenuStrip contextMenu )
		{
			AddFileIconMenu( contextMenu );
			AddContentsMenu( contextMenu );
			AddBorderColorMenu( contextMenu );
			AddFillColorMenu( contextMenu );
			AddOpacityMenu( contextMenu );
			AddLoadFileItem( contextMenu );
			AddSaveFileItem( contextMenu );
		}

		/// <summary>
		/// Free text menu: border width, border colour, fill colour and text colour. This is the
		/// only builder that adds the text colour submenu, and it offers no border style.
		/// </summary>
		private void BuildFreeTextMenu( ContextMenuStrip contextMenu )
		{
			AddBorderWidthMenu( contextMenu );
			AddBorderColorMenu( contextMenu );
			AddFillColorMenu( contextMenu );
			AddTextColorMenu( contextMenu );
		}

		/// <summary>
		/// Ink menu: contents, border submenus and opacity, with no fill colour.
		/// </summary>
		private void BuildInkMenu( ContextMenuStrip contextMenu )
		{
			AddContentsMenu( contextMenu );
			AddBorderMenus( contextMenu );
			AddOpacityMenu( contextMenu );
		}

		/// <summary>
		/// Line menu starts with the start-symbol and end-symbol pickers, followed by the common
		/// contents, border, fill and opacity submenus.
		/// </summary>
		private void BuildLineMenu( ContextMenuStrip contextMenu )
		{
			AddStartSymbolMenu( contextMenu );
			AddEndSymbolMenu( contextMenu );
			AddContentsMenu( contextMenu );
			AddBorderMenus( contextMenu );
			AddFillColorMenu( contextMenu );
			AddOpacityMenu( contextMenu );
		}

		/// <summary>
		/// Link menu offers only the three border submenus, which matches the three branches in
		/// ApplyLink.
		/// </summary>
		private void BuildLinkMenu( ContextMenuStrip contextMenu )
		{
			AddBorderMenus( contextMenu );
		}

		/// <summary>
		/// Shared by Polygon, Polyline and CloudPolygon. The intensity submenu goes last and is
		/// added only when isCloud is true.
		/// </summary>
		private void BuildPolygonMenu( ContextMenuStrip contextMenu, bool isCloud )
		{
			AddContentsMenu( contextMenu );
			AddBorderMenus( contextMenu );
			AddFillColorMenu( contextMenu );
			AddOpacityMenu( contextMenu );
			if( isCloud )
				AddIntensityMenu( contextMenu );
		}

		/// <summary>
		/// Rubber stamp menu: stamp-name picker, contents, fill colour and opacity. It has no
		/// border submenus.
		/// </summary>
		private void BuildRubberStampMenu( ContextMenuStrip contextMenu )
		{
			AddStampMenu( contextMenu );
			AddContentsMenu( contextMenu );
			AddFillColorMenu( contextMenu );
			AddOpacityMenu( contextMenu );
		}

		/// <summary>
		/// Shared by Square and CloudSquare, with the same layout as the polygon builder.
		/// </summary>
		private void BuildSquareMenu( ContextMenuStrip contextMenu, bool isCloud )
		{
			AddContentsMenu( contextMenu );
			AddBorderMenus( contextMenu );
			AddFillColorMenu( contextMenu );
			AddOpacityMenu( contextMenu );
			if( isCloud )
				AddIntensityMenu( contextMenu );
		}

		/// <summary>
		/// Text (note) menu: icon picker, contents, outline colour, fill colour and opacity.
		/// </summary>
		private void BuildTextMenu( ContextMenuStrip contextMenu )
		{
			AddTextIconMenu( contextMenu );
			AddContentsMenu( contextMenu );
			AddBorderColorMenu( contextMenu );
			AddFillColorMenu( contextMenu );
			AddOpacityMenu( contextMenu );
		}

		/// <summary>
		/// Fills a submenu with 16 fixed named colours, always in the same order. The key is passed
		/// through unchanged, so one palette serves the border, fill and text colour submenus, and
		/// the Apply methods tell them apart only by that key.
		/// </summary>
		private void AddColorItems( ToolStripMenuItem menu, string key )
		{
			AddColorItem( menu, key, System.Drawing.Color.Black, QueueProvider.DeployAspect( 4319 ) );
			AddColorItem( menu, key, System.Drawing.Color.White, QueueProvider.DeployAspect( 4330 ) );
			AddColorItem( menu, key, System.Drawing.Color.Gray, QueueProvider.DeployAspect( 4341 ) );
			AddColorItem( menu, key, System.Drawing.Color.Silver, QueueProvider.DeployAspect( 4350 ) );
			AddColorItem( menu, key, System.Drawing.Color.Maroon, QueueProvider.DeployAspect( 4363 ) );
			AddColorItem( menu, key, System.Drawing.Color.Red, QueueProvider.DeployAspect( 4376 ) );
			AddColorItem( menu, key, System.Drawing.Color.Purple, QueueProvider.DeployAspect( 4383 ) );
			AddColorItem( menu, key, System.Drawing.Color.Fuchsia, QueueProvider.DeployAspect( 4396 ) );
			AddColorItem( menu, key, System.Drawing.Color.Green, QueueProvider.DeployAspect( 4411 ) );
			AddColorItem( menu, key, System.Drawing.Color.Lime, QueueProvider.DeployAspect( 4422 ) );
			AddColorItem( menu, key, System.Drawing.Color.Olive, QueueProvider.DeployAspect( 4431 ) );
			AddColorItem( menu, key, System.Drawing.Color.Yellow, QueueProvider.DeployAspect( 4442 ) );
			AddColorItem( menu, key, System.Drawing.Color.Navy, QueueProvider.DeployAspect( 4455 ) );
			AddColorItem( menu, key, System.Drawing.Color.Blue, QueueProvider.DeployAspect( 4464 ) );
			AddColorItem( menu, key, System.Drawing.Color.Teal, QueueProvider.DeployAspect( 4473 ) );
			AddColorItem( menu, key, System.Drawing.Color.Aqua, QueueProvider.DeployAspect( 4482 ) );
		}

		/// <summary>
		/// Each colour entry stores the System.Drawing.Color itself as the Tag value. Apply methods
		/// cast it back and copy only R, G and B into a PdfRgbColor, so alpha is never carried
		/// over.
		/// </summary>
		private void AddColorItem( ToolStripMenuItem menu, string key, System.Drawing.Color color, string text )
		{
			SolutionList menuItem = new SolutionList( color );
			menuItem.Text = text;
			menuItem.Click += new EventHandler( MenuItem_Click );
			// Tag layout {annotation, key, value} is the contract that MenuItem_Click reads by
			// index 0, 1 and 2.
			menuItem.Tag = new object[]{ visualAnnotation, key, color };
			menu.DropDownItems.Add( menuItem );
		}

		/// <summary>
		/// The DeployAspect(4491) string is used both as the icon name and as the key. Every Apply
		/// method with a border or outline colour branch compares against the same string.
		/// </summary>
		private void AddBorderColorMenu( ContextMenuStrip contextMenu )
		{
			FormResolver borderColorMenu = new FormResolver();
			borderColorMenu.Image = ( System.Drawing.Image ) LoadIcon( QueueProvider.DeployAspect( 4491 ) );
			// The colour children get the click handler, while the parent submenu has none and
			// only opens the palette.
			AddColorItems( borderColorMenu, QueueProvider.DeployAspect( 4491 ) );
			contextMenu.Items.Add( borderColorMenu );
		}

		/// <summary>
		/// Fill colour submenu keyed by DeployAspect(4516). Depending on annotation type, this maps
		/// to InteriorColor, BackgroundColor for widgets, or Color for rubber stamps.
		/// </summary>
		private void AddFillColorMenu( ContextMenuStrip contextMenu )
		{
			FormResolver fillColorMenu = new FormResolver();
			fillColorMenu.Image = ( System.Drawing.Image ) LoadIcon( QueueProvider.DeployAspect( 4516 ) );
			AddColorItems( fillColorMenu, QueueProvider.DeployAspect( 4516 ) );
			contextMenu.Items.Add( fillColorMenu );
		}

		/// <summary>
		/// Text colour submenu keyed by DeployAspect(4535). Only ApplyFreeText handles this key.
		/// </summary>
		private void AddTextColorMenu( ContextMenuStrip contextMenu )
		{
			FormResolver textColorMenu = new FormResolver();
			textColorMenu.Image = ( System.Drawing.Image ) LoadIcon( QueueProvider.DeployAspect( 4535 ) );
			AddColorItems( textColorMenu, QueueProvider.DeployAspect( 4535 ) );
			contextMenu.Items.Add( textColorMenu );
		}

		/// <summary>
		/// The contents submenu holds a single child built from the underlying annotation rather
		/// than a list of Tag-carrying items. It has no click handler here, so MenuItem_Click never
		/// sees it.
		/// </summary>
		private void AddContentsMenu( ContextMenuStrip contextMenu )
		{
			FormResolver contentsMenu = new FormResolver();
			contentsMenu.Image = ( System.Drawing.Image ) LoadIcon( QueueProvider.DeployAspect( 4554 ) );
			ProjectResolver contentsEditor = new ProjectResolver( visualAnnotation.Annotation );
			contentsMenu.DropDownItems.Add( contentsEditor );
			contextMenu.Items.Add( contentsMenu );
		}

		/// <summary>
		/// Icon choices are built with the FormResolver(true) constructor. The image resource name
		/// is the prefix plus the icon name, and only the bare icon name goes into the Tag, which
		/// ApplyText later assigns to IconName.
		/// </summary>
		private void AddTextIconItem( ToolStripMenuItem menu, string key, string iconPrefix, string iconName )
		{
			FormResolver menuItem = new FormResolver( true );
			menuItem.Image = (System.Drawing.Image)LoadIcon( iconPrefix + iconName );
			menuItem.Click += new EventHandler( MenuItem_Click );
			menuItem.Tag = new object[]{ visualAnnotation, key, iconName };
			menu.DropDownItems.Add( menuItem );
		}

		/// <summary>
		/// The parent item's image reflects the annotation's current icon. The DeployAspect(4588)
		/// name is the fallback, and the current icon name replaces it only when it is one of the
		/// 15 names listed below.
		/// </summary>
		private void AddTextIconMenu( ContextMenuStrip contextMenu )
		{
			string text_item = QueueProvider.DeployAspect( 4571 );
			string text_menu_image = QueueProvider.DeployAspect( 4588 );
			// The as-cast means the annotation must be a PdfVisualTextAnnotation. BuildTextMenu is
			// reached only for the Text type.
			PdfVisualTextAnnotation visualTextAnnotation = visualAnnotation as PdfVisualTextAnnotation;
			string iconName = visualTextAnnotation.IconName;

			// The same 15 names are offered as items below. Checking membership first keeps
			// LoadIcon from being asked for a resource that has no matching file.
			if( iconName == QueueProvider.DeployAspect( 4597 ) ||
				iconName == QueueProvider.DeployAspect( 4619 ) ||
				iconName == QueueProvider.DeployAspect( 4645 ) ||
				iconName == QueueProvider.DeployAspect( 4608 ) ||
				iconName == QueueProvider.DeployAspect( 4675 ) ||
				iconName == QueueProvider.DeployAspect( 4632 ) ||
				iconName == QueueProvider.DeployAspect( 4693 ) ||
				iconName == QueueProvider.DeployAspect( 4700 ) ||
				iconName == QueueProvider.DeployAspect( 4588 ) ||
				iconName == QueueProvider.DeployAspect( 4750 ) ||
				iconName == QueueProvider.DeployAspect( 4769 ) ||
				iconName == QueueProvider.DeployAspect( 4725 ) ||
				iconName == QueueProvider.DeployAspect( 4684 ) ||
				iconName == QueueProvider.DeployAspect( 4660 ) ||
				iconName == QueueProvider.DeployAspect( 4790 ) )
				text_menu_image = visualTextAnnotation.IconName;

			FormResolver iconNameMenu = new FormResolver();
			iconNameMenu.Image = ( System.Drawing.Image ) LoadIcon( text_item + text_menu_image );
			// All 15 items share key DeployAspect(4813). The stamp and file-icon pickers reuse
			// that key, and no clash occurs because MenuItem_Click dispatches by annotation type
			// before the key is compared.
			AddTextIconItem( iconNameMenu, QueueProvider.DeployAspect( 4813 ), text_item, QueueProvider.DeployAspect( 4597 ) );
			AddTextIconItem( iconNameMenu, QueueProvider.DeployAspect( 4813 ), text_item, QueueProvider.DeployAspect( 4619 ) );
			AddTextIconItem( iconNameMenu, QueueProvider.DeployAspect( 4813 ), text_item, QueueProvider.DeployAspect( 4645 ) );
			AddTextIconItem( iconNameMenu, QueueProvider.DeployAspect( 4813 ), text_item, QueueProvider.DeployAspect( 4608 ) );
			AddTextIconItem( iconNameMenu, QueueProvider.DeployAspect( 4813 ), text_item, QueueProvider.DeployAspect( 4675 ) );
			AddTextIconItem( iconNameMenu, QueueProvider.DeployAspect( 4813 ), text_item, QueueProvider.DeployAspect( 4632 ) );
			AddTextIconItem( iconNameMenu, QueueProvider.DeployAspect( 4813 ), text_item, QueueProvider.DeployAspect( 4693 ) );
			AddTextIconItem( iconNameMenu, QueueProvider.DeployAspect( 4813 ), text_item, QueueProvider.DeployAspect( 4700 ) );
			AddTextIconItem( iconNameMenu, QueueProvider.DeployAspect( 4813 ), text_item, QueueProvider.DeployAspect( 4588 ) );
			AddTextIconItem( iconNameMenu, QueueProvider.DeployAspect( 4813 ), text_item, QueueProvider.DeployAspect( 4750 ) );
			AddTextIconItem( iconNameMenu, QueueProvider.DeployAspect( 4813 ), text_item, QueueProvider.DeployAspect( 4769 ) );
			AddTextIconItem( iconNameMenu, QueueProvider.DeployAspect( 4813 ), text_item, QueueProvider.DeployAspect( 4725 ) );
			AddTextIconItem( iconNameMenu, QueueProvider.DeployAspect( 4813 ), text_item, QueueProvider.DeployAspect( 4684 ) );
			AddTextIconItem( iconNameMenu, QueueProvider.DeployAspect( 4813 ), text_item, QueueProvider.DeployAspect( 4660 ) );
			AddTextIconItem( iconNameMenu, QueueProvider.DeployAspect( 4813 ), text_item, QueueProvider.DeployAspect( 4790 ) );
			contextMenu.Items.Add( iconNameMenu );
		}

		/// <summary>
		/// Builds a stamp choice the same way as a text icon item. The bare stamp name in the Tag
		/// is assigned to StampName by ApplyRubberStamp.
		/// </summary>
		private void AddStampItem( ToolStripMenuItem menu, string key, string iconPrefix, string stampName )
		{
			FormResolver menuItem = new FormResolver( true );
			menuItem.Image = ( System.Drawing.Image ) LoadIcon( iconPrefix + stampName );
			menuItem.Click += new EventHandler( MenuItem_Click );
			menuItem.Tag = new object[]{ visualAnnotation, key, stampName };
			menu.DropDownItems.Add( menuItem );
		}

		/// <summary>
		/// Works like AddTextIconMenu over 14 stamp names. DeployAspect(4861) is the fallback image
		/// name used when the current StampName is not in the list.
		/// </summary>
		private void AddStampMenu( ContextMenuStrip contextMenu )
		{
			string text_item = QueueProvider.DeployAspect( 4830 );
			string text_menu_image = QueueProvider.DeployAspect( 4861 );
			PdfVisualRubberStampAnnotation visualRubberStampAnnotation = visualAnnotation as PdfVisualRubberStampAnnotation;
			string stampName = visualRubberStampAnnotation.StampName;

			// Membership test over the 14 names offered below. A stamp name outside that set keeps
			// the fallback image.
			if( stampName == QueueProvider.DeployAspect( 4872 ) ||
				stampName == QueueProvider.DeployAspect( 4889 ) ||
				stampName == QueueProvider.DeployAspect( 4907 ) ||
				stampName == QueueProvider.DeployAspect( 4932 ) ||
				stampName == QueueProvider.DeployAspect( 4861 ) ||
				stampName == QueueProvider.DeployAspect( 4957 ) ||
				stampName == QueueProvider.DeployAspect( 4993 ) ||
				stampName == QueueProvider.DeployAspect( 4982 ) ||
				stampName == QueueProvider.DeployAspect( 5008 ) ||
				stampName == QueueProvider.DeployAspect( 5029 ) ||
				stampName == QueueProvider.DeployAspect( 5062 ) ||
				stampName == QueueProvider.DeployAspect( 5085 ) ||
				stampName == QueueProvider.DeployAspect( 4898 ) ||
				stampName == QueueProvider.DeployAspect( 5124 ) )
				text_menu_image = visualRubberStampAnnotation.StampName;

			FormResolver stampNameMenu = new FormResolver();
			// The parent item's image is prefix plus the chosen name, resolved by LoadIcon like
			// every other icon.
			stampNameMenu.Image = ( System.Drawing.Image ) LoadIcon( text_item + text_menu_image );
			AddStampItem( stampNameMenu, QueueProvider.DeployAspect( 4813 ), text_item, QueueProvider.DeployAspect( 4872 ) );
			AddStampItem( stampNameMenu, QueueProvider.DeployAspect( 4813 ), text_item, QueueProvider.DeployAspect( 4889 ) );
			AddStampItem( stampNameMenu, QueueProvider.DeployAspect( 4813 ), text_item, QueueProvider.DeployAspect( 4907 ) );
			AddStampItem( stampNameMenu, QueueProvider.DeployAspect( 4813 ), text_item, QueueProvider.DeployAspect( 4932 ) );
			AddStampItem( stampNameMenu, QueueProvider.DeployAspect( 4813 ), text_item, QueueProvider.DeployAspect( 4861 ) );
			AddStampItem( stampNameMenu, QueueProvider.DeployAspect( 4813 ), text_item, QueueProvider.DeployAspect( 4957 ) );
			AddStampItem( stampNameMenu, QueueProvider.DeployAspect( 4813 ), text_item, QueueProvider.DeployAspect( 4993 ) );
			AddStampItem( stampNameMenu, QueueProvider.DeployAspect( 4813 ), text_item, QueueProvider.DeployAspect( 4982 ) );
			AddStampItem( stampNameMenu, QueueProvider.DeployAspect( 4813 ), text_item, QueueProvider.DeployAspect( 5008 ) );
			AddStampItem( stampNameMenu, QueueProvider.DeployAspect( 4813 ), text_item, QueueProvider.DeployAspect( 5029 ) );
			AddStampItem( stampNameMenu, QueueProvider.DeployAspect( 4813 ), text_item, QueueProvider.DeployAspect( 5062 ) );
			AddStampItem( stampNameMenu, QueueProvider.DeployAspect( 4813 ), text_item, QueueProvider.DeployAspect( 5085 ) );
			AddStampItem( stampNameMenu, QueueProvider.DeployAspect( 4813 ), text_item, QueueProvider.DeployAspect( 4898 ) );
			AddStampItem( stampNameMenu, QueueProvider.DeployAspect( 4813 ), text_item, QueueProvider.DeployAspect( 5124 ) );
			contextMenu.Items.Add( stampNameMenu );
		}

		/// <summary>
		/// The integer percentage is formatted into the item text through the DeployAspect(5143)
		/// format string and stored as an int in the Tag. Apply methods divide it by 100.0, so 30
		/// becomes 0.3.
		/// </summary>
		private void AddOpacityItem( ToolStripMenuItem menu, string key, int opacity )
		{
			TemplateTable menuItem = new TemplateTable( opacity );
			menuItem.Text = string.Format( QueueProvider.DeployAspect( 5143 ), opacity );
			menuItem.Click += new EventHandler( MenuItem_Click );
			menuItem.Tag = new object[]{ visualAnnotation, key, opacity };
			menu.DropDownItems.Add( menuItem );
		}

		/// <summary>
		/// Offers opacity in steps of ten from 0 to 100, which is 11 items. Choosing 0 gives an
		/// opacity of 0.0.
		/// </summary>
		private void AddOpacityMenu( ContextMenuStrip contextMenu )
		{
			FormResolver penMenu = new FormResolver();
			penMenu.Image = ( System.Drawing.Image ) LoadIcon( QueueProvider.DeployAspect( 5152 ) );
			AddOpacityItem( penMenu, QueueProvider.DeployAspect( 5152 ), 0 );
			AddOpacityItem( penMenu, QueueProvider.DeployAspect( 5152 ), 10 );
			AddOpacityItem( penMenu, QueueProvider.DeployAspect( 5152 ), 20 );
			AddOpacityItem( penMenu, QueueProvider.DeployAspect( 5152 ), 30 );
			AddOpacityItem( penMenu, QueueProvider.DeployAspect( 5152 ), 40 );
			AddOpacityItem( penMenu, QueueProvider.DeployAspect( 5152 ), 50 );
			AddOpacityItem( penMenu, QueueProvider.DeployAspect( 5152 ), 60 );
			AddOpacityItem( penMenu, QueueProvider.DeployAspect( 5152 ), 70 );
			AddOpacityItem( penMenu, QueueProvider.DeployAspect( 5152 ), 80 );
			AddOpacityItem( penMenu, QueueProvider.DeployAspect( 5152 ), 90 );
			AddOpacityItem( penMenu, QueueProvider.DeployAspect( 5152 ), 100 );
			contextMenu.Items.Add( penMenu );
		}

		/// <summary>
		/// The border style entry stores a GDI+ DashStyle. The Apply methods turn Solid into a
		/// solid border, and any of the four dashed kinds into a dashed border with a pattern from
		/// CreateDashPattern.
		/// </summary>
		private void AddBorderStyleItem( ToolStripMenuItem menu, string key, DashStyle dashStyle )
		{
			MenuItemSerializer menuItem = new MenuItemSerializer( dashStyle );
			menuItem.Text = QueueProvider.DeployAspect( 5167 );
			menuItem.Click += new EventHandler( MenuItem_Click );
			menuItem.Tag = new object[]{ visualAnnotation, key, dashStyle };
			menu.DropDownItems.Add( menuItem );
		}

		/// <summary>
		/// Offers Solid, Dash, DashDot, DashDotDot and Dot under key DeployAspect(5170).
		/// </summary>
		private void AddBorderStyleMenu( ContextMenuStrip contextMenu )
		{
			FormResolver penStyleMenu = new FormResolver();
			penStyleMenu.Image = ( System.Drawing.Image ) LoadIcon( QueueProvider.DeployAspect( 5170 ) );
			AddBorderStyleItem( penStyleMenu, QueueProvider.DeployAspect( 5170 ), DashStyle.Solid );
			AddBorderStyleItem( penStyleMenu, QueueProvider.DeployAspect( 5170 ), DashStyle.Dash );
			AddBorderStyleItem( penStyleMenu, QueueProvider.DeployAspect( 5170 ), DashStyle.DashDot );
			AddBorderStyleItem( penStyleMenu, QueueProvider.DeployAspect( 5170 ), DashStyle.DashDotDot );
			AddBorderStyleItem( penStyleMenu, QueueProvider.DeployAspect( 5170 ), DashStyle.Dot );
			contextMenu.Items.Add( penStyleMenu );
		}

		/// <summary>
		/// The width is stored as an int in the Tag. Border-based Apply methods widen it to double,
		/// while free text and widget assign the int directly.
		/// </summary>
		private void AddBorderWidthItem( ToolStripMenuItem menu, string key, int width )
		{
			MenuItemResolver menuItem = new MenuItemResolver( width );
			menuItem.Text = QueueProvider.DeployAspect( 5167 );
			menuItem.Click += new EventHandler( MenuItem_Click );
			menuItem.Tag = new object[]{ visualAnnotation, key, width };
			menu.DropDownItems.Add( menuItem );
		}

		/// <summary>
		/// Offers widths 1 through 5 under key DeployAspect(5193).
		/// </summary>
		private void AddBorderWidthMenu( ContextMenuStrip contextMenu )
		{
			FormResolver borderWidthMenu = new FormResolver();
			borderWidthMenu.Image = ( System.Drawing.Image ) LoadIcon( QueueProvider.DeployAspect( 5193 ) );
			AddBorderWidthItem( borderWidthMenu, QueueProvider.DeployAspect( 5193 ), 1 );
			AddBorderWidthItem( borderWidthMenu, QueueProvider.DeployAspect( 5193 ), 2 );
			AddBorderWidthItem( borderWidthMenu, QueueProvider.DeployAspect( 5193 ), 3 );
			AddBorderWidthItem( borderWidthMenu, QueueProvider.DeployAspect( 5193 ), 4 );
			AddBorderWidthItem( borderWidthMenu, QueueProvider.DeployAspect( 5193 ), 5 );
			contextMenu.Items.Add( borderWidthMenu );
		}

		/// <summary>
		/// Style, width and colour are always added together and in this order for every type that
		/// calls this method.
		/// </summary>
		private void AddBorderMenus( ContextMenuStrip contextMenu )
		{
			AddBorderStyleMenu( contextMenu );
			AddBorderWidthMenu( contextMenu );
			AddBorderColorMenu( contextMenu );
		}
		
		/// <summary>
		/// The image name is the DeployAspect(5216) string with the intensity digit appended, for
		/// example that string followed by "2" for intensity 2. The value is stored as an int.
		/// </summary>
		private void AddIntensityItem( ToolStripMenuItem menu, string key, int intensity )
		{
			FormResolver menuItem = new FormResolver();
			menuItem.Image = ( System.Drawing.Image ) LoadIcon( QueueProvider.DeployAspect( 5216 ) + intensity.ToString() );
			menuItem.Click += new EventHandler( MenuItem_Click );
			menuItem.Tag = new object[]{ visualAnnotation, key, intensity };
			menu.DropDownItems.Add( menuItem );
		}

		/// <summary>
		/// Offers intensities 1 and 2. ApplyPolyline and ApplySquare cast the annotation to its
		/// cloud subtype to set Intensity, so this submenu is only built for the two cloud types.
		/// </summary>
		private void AddIntensityMenu( ContextMenuStrip contextMenu )
		{
			FormResolver cloudIntensityMenu = new FormResolver();
			cloudIntensityMenu.Image = ( System.Drawing.Image ) LoadIcon( QueueProvider.DeployAspect( 5216 ) );
			AddIntensityItem( cloudIntensityMenu, QueueProvider.DeployAspect( 5216 ), 1 );
			AddIntensityItem( cloudIntensityMenu, QueueProvider.DeployAspect( 5216 ), 2 );
			contextMenu.Items.Add( cloudIntensityMenu );
		}

		/// <summary>
		/// The load item carries key DeployAspect(5245) and a null value. ApplyFileAttachment opens
		/// a file dialog for this key, and the payload comes from disk rather than from the Tag.
		/// </summary>
		private void AddLoadFileItem( ContextMenuStrip contextMenu )
		{
			FormResolver loadFileMenuItem = new FormResolver();
			loadFileMenuItem.Image = ( System.Drawing.Image ) LoadIcon( QueueProvider.DeployAspect( 5245 ) );
			loadFileMenuItem.Click += new EventHandler( MenuItem_Click );
			loadFileMenuItem.Tag = new object[]{ visualAnnotation, QueueProvider.DeployAspect( 5245 ), null };
			contextMenu.Items.Add( loadFileMenuItem );
		}

		/// <summary>
		/// The save item carries key DeployAspect(5274) and a null value. ApplyFileAttachment
		/// writes the current payload to a path the user picks.
		/// </summary>
		private void AddSaveFileItem( ContextMenuStrip contextMenu )
		{
			FormResolver saveFileMenuItem = new FormResolver();
			saveFileMenuItem.Image = ( System.Drawing.Image ) LoadIcon( QueueProvider.DeployAspect( 5274 ) );
			saveFileMenuItem.Click += new EventHandler( MenuItem_Click );
			saveFileMenuItem.Tag = new object[]{ visualAnnotation, QueueProvider.DeployAspect( 5274 ), null };
			contextMenu.Items.Add( saveFileMenuItem );
		}
		
		/// <summary>
		/// Builds a file-attachment icon choice. The bare icon name in the Tag is assigned to
		/// IconName by ApplyFileAttachment.
		/// </summary>
		private void AddFileIconItem( ToolStripMenuItem menu, string key, string iconPrefix, string iconName )
		{
			FormResolver cmenuitem = new FormResolver( true );
			cmenuitem.Image = ( System.Drawing.Image ) LoadIcon( iconPrefix + iconName );
			
			cmenuitem.Click += new EventHandler( MenuItem_Click );
			cmenuitem.Tag = new object[] { visualAnnotation, key, iconName };

			menu.DropDownItems.Add( cmenuitem );
		}

		/// <summary>
		/// DeployAspect(5344) is the default image name. The current IconName replaces it only when
		/// it equals one of the other three names. Four choices are offered, including the default.
		/// </summary>
		private void AddFileIconMenu( ContextMenuStrip contextMenu )
		{
			string iconPrefix = QueueProvider.DeployAspect( 5307 );
			string itemImage = QueueProvider.DeployAspect( 5344 );
			PdfVisualFileAttachmentAnnotation visualFileAttachmentAnnotation = visualAnnotation as PdfVisualFileAttachmentAnnotation;
			string iconName = visualFileAttachmentAnnotation.IconName;

			// Each branch assigns the same literal it compared against, so the image name stays
			// within the four known names.
			if ( iconName == QueueProvider.DeployAspect( 5363 ) )
				itemImage = QueueProvider.DeployAspect( 5363 );
			else if ( iconName == QueueProvider.DeployAspect( 5374 ) )
				itemImage = QueueProvider.DeployAspect( 5374 );
			else if ( iconName == QueueProvider.DeployAspect( 5389 ) )
				itemImage = QueueProvider.DeployAspect( 5389 );

			FormResolver iconMenu = new FormResolver();
			// The parent image name is built as prefix plus name, the same way the child item
			// images are built.
			iconMenu.Image = ( System.Drawing.Image ) LoadIcon( iconPrefix + itemImage );
			AddFileIconItem( iconMenu, QueueProvider.DeployAspect( 4813 ), iconPrefix, QueueProvider.DeployAspect( 5363 ) );
			AddFileIconItem( iconMenu, QueueProvider.DeployAspect( 4813 ), iconPrefix, QueueProvider.DeployAspect( 5344 ) );
			AddFileIconItem( iconMenu, QueueProvider.DeployAspect( 4813 ), iconPrefix, QueueProvider.DeployAspect( 5374 ) );
			AddFileIconItem( iconMenu, QueueProvider.DeployAspect( 4813 ), iconPrefix, QueueProvider.DeployAspect( 5389 ) );
			contextMenu.Items.Add( iconMenu );
		}

		/// <summary>
		/// The enum value itself goes into the Tag, and its ToString name forms the icon resource
		/// name, for example prefix plus "OpenArrow".
		/// </summary>
		private void AddLineSymbolItem( ToolStripMenuItem menu, string key, string iconPrefix, PdfLineEndSymbol symbol )
		{
			FormResolver menuItem = new FormResolver( true );
			menuItem.Image = ( System.Drawing.Image ) LoadIcon( iconPrefix + symbol.ToString() );
			menuItem.Click += new EventHandler( MenuItem_Click );
			menuItem.Tag = new object[]{ visualAnnotation, key, symbol };
			menu.DropDownItems.Add( menuItem );
		}

		/// <summary>
		/// Start-symbol picker keyed by DeployAspect(5427). Circle, Square, OpenArrow and None are
		/// offered, in that order.
		/// </summary>
		private void AddStartSymbolMenu( ContextMenuStrip contextMenu )
		{
			string iconPrefix = QueueProvider.DeployAspect( 5396 );
			string symbolName;
			// Square is the fallback image name, used when the current start symbol falls outside
			// the range tested below.
			PdfLineEndSymbol symbol = PdfLineEndSymbol.Square;
			symbolName = symbol.ToString();
			PdfVisualLineAnnotation visualLineAnnotation = visualAnnotation as PdfVisualLineAnnotation;
			// The as-cast requires a PdfVisualLineAnnotation. Only BuildLineMenu calls this
			// method.
			symbol = visualLineAnnotation.StartLineSymbol;
			
			// The range check is made on the enum's numeric values from None to Circle. Any other
			// symbol keeps the Square image, because there may be no icon resource for it.
			if ( symbol >= PdfLineEndSymbol.None && symbol <= PdfLineEndSymbol.Circle )
				symbolName = visualLineAnnotation.StartLineSymbol.ToString();

			FormResolver startLinkSymbolMenu = new FormResolver();
			startLinkSymbolMenu.Image = ( System.Drawing.Image ) LoadIcon( iconPrefix + symbolName );
			// The start and end pickers use different prefixes and keys, 5396 and 5427 here
			// against 5458 and 5485. ApplyLine sets StartLineSymbol or EndLineSymbol according to
			// that key.
			AddLineSymbolItem( startLinkSymbolMenu, QueueProvider.DeployAspect( 5427 ), iconPrefix, PdfLineEndSymbol.Circle );
			AddLineSymbolItem( startLinkSymbolMenu, QueueProvider.DeployAspect( 5427 ), iconPrefix, PdfLineEndSymbol.Square );
			AddLineSymbolItem( startLinkSymbolMenu, QueueProvider.DeployAspect( 5427 ), iconPrefix, PdfLineEndSymbol.OpenArrow );
			AddLineSymbolItem( startLinkSymbolMenu, QueueProvider.DeployAspect( 5427 ), iconPrefix, PdfLineEndSymbol.None );
			contextMenu.Items.Add( startLinkSymbolMenu );
		}

		/// <summary>
		/// Mirror of AddStartSymbolMenu for the end symbol. It has the same Square fallback and the
		/// same None-to-Circle range check on EndLineSymbol.
		/// </summary>
		private void AddEndSymbolMenu( ContextMenuStrip contextMenu )
		{
			string iconPrefix = QueueProvider.DeployAspect( 5458 );
			string symbolName;
			PdfLineEndSymbol symbol = PdfLineEndSymbol.Square;
			symbolName = symbol.ToString();
			PdfVisualLineAnnotation visualLineAnnotation = visualAnnotation as PdfVisualLineAnnotation;
			symbol = visualLineAnnotation.EndLineSymbol;
			
			if ( symbol >= PdfLineEndSymbol.None && symbol <= PdfLineEndSymbol.Circle )
				symbolName = visualLineAnnotation.EndLineSymbol.ToString();

			FormResolver endLinkSymbolMenu = new FormResolver();
			endLinkSymbolMenu.Image = ( System.Drawing.Image ) LoadIcon( iconPrefix + symbolName );
			AddLineSymbolItem( endLinkSymbolMenu, QueueProvider.DeployAspect( 5485 ), iconPrefix, PdfLineEndSymbol.Circle );
			AddLineSymbolItem( endLinkSymbolMenu, QueueProvider.DeployAspect( 5485 ), iconPrefix, PdfLineEndSymbol.Square );
			AddLineSymbolItem( endLinkSymbolMenu, QueueProvider.DeployAspect( 5485 ), iconPrefix, PdfLineEndSymbol.OpenArrow );
			AddLineSymbolItem( endLinkSymbolMenu, QueueProvider.DeployAspect( 5485 ), iconPrefix, PdfLineEndSymbol.None );
			contextMenu.Items.Add( endLinkSymbolMenu );
		}

		/// <summary>
		/// Single click handler for every Tag-carrying item. It reads the annotation and key from
		/// the item's own Tag, then either deletes or passes the annotation to the Apply method for
		/// its type.
		/// </summary>
		private void MenuItem_Click( object sender, EventArgs e )
		{
			// Assumes the sender is a ToolStripItem whose Tag holds the three-slot array. Every
			// item wired to this handler is built with one.
			object[] tag = ( sender as ToolStripItem ).Tag as object[];
			PdfVisualAnnotation visualAnnotation = tag[ 0 ] as PdfVisualAnnotation;
			string itemText = tag[ 1 ] as string;
			object menuValue = tag[ 2 ];

			// Delete is tested before the type switch, so it works the same for every annotation
			// type and returns without touching any property.
			if ( itemText == QueueProvider.DeployAspect( 4306 ) )
			{
				documentView.ToggleStore(visualAnnotation);
				return;
			}
			
			// The cases mirror the switch in NavigateAspect. A type with no case here changes
			// nothing, and only the delete item reaches it.
			switch ( visualAnnotation.Annotation.Type )
			{
				case PdfAnnotationType.Circle:
					ApplyCircle( visualAnnotation as PdfVisualCircleAnnotation, itemText, menuValue );
					break;

				case PdfAnnotationType.FileAttachment:
					ApplyFileAttachment( visualAnnotation as PdfVisualFileAttachmentAnnotation, itemText, menuValue );
					break;

				case PdfAnnotationType.FreeText:
					ApplyFreeText( visualAnnotation as PdfVisualFreeTextAnnotation, itemText, menuValue );
					break;
                
				case PdfAnnotationType.Ink:
					ApplyInk( visualAnnotation as PdfVisualInkAnnotation, itemText, menuValue );
					break;
					
				case PdfAnnotationType.Line:
					ApplyLine( visualAnnotation as PdfVisualLineAnnotation, itemText, menuValue );
					break;
                        
				case PdfAnnotationType.Link:
					ApplyLink( visualAnnotation as PdfVisualLinkAnnotation, itemText, menuValue );
					break;
					
				case PdfAnnotationType.Polygon:
				case PdfAnnotationType.Polyline:
				case PdfAnnotationType.CloudPolygon:
					ApplyPolyline( visualAnnotation as PdfVisualPolylineAnnotation, itemText, menuValue );
					break;
                
				case PdfAnnotationType.RubberStamp:
					ApplyRubberStamp( visualAnnotation as PdfVisualRubberStampAnnotation, itemText, menuValue );
					break;
                
				case PdfAnnotationType.Square:
				case PdfAnnotationType.CloudSquare:
					ApplySquare( visualAnnotation as PdfVisualSquareAnnotation, itemText, menuValue );
					break;
					
				case PdfAnnotationType.Text:
					ApplyText(visualAnnotation as PdfVisualTextAnnotation, itemText, menuValue);
					break;

				case PdfAnnotationType.Widget:
					ApplyWidget(visualAnnotation as PdfVisualFieldWidget, itemText, menuValue);
					break;
			}

		}

		/// <summary>
		/// The style branch returns early, while the remaining keys form an else-if chain. A key
		/// that matches no branch, such as the contents key, is ignored.
		/// </summary>
		private void ApplyCircle( PdfVisualCircleAnnotation annotation, string key, object value )
		{
			PdfAnnotationBorder pdfAnnotationBorder = null;

			if( key == QueueProvider.DeployAspect( 5170 ) )
			{
				// The unboxing casts depend on the Tag value type set by the matching Add...Item
				// method: DashStyle here, int for width and opacity, Color for colours.
				DashStyle dashStyle = ( DashStyle ) value;
				// Read-modify-write on the existing border keeps its other properties, such as
				// colour when only the style changes. A new PdfAnnotationBorder is made only when
				// none exists yet.
				pdfAnnotationBorder = annotation.Border;
				if ( pdfAnnotationBorder == null )
					pdfAnnotationBorder = new PdfAnnotationBorder();

				switch( dashStyle )
				{
					case DashStyle.Solid:
					pdfAnnotationBorder.Style = PdfAnnotationBorderStyle.Solid;
					break;

					case DashStyle.Dash:
					case DashStyle.DashDot:
					case DashStyle.DashDotDot:
					case DashStyle.Dot:
					pdfAnnotationBorder.Style = PdfAnnotationBorderStyle.Dashed;
					// The dash lengths scale with the border width at the moment the style is
					// picked. A later width change leaves this pattern as it is.
					pdfAnnotationBorder.DashPattern = CreateDashPattern( dashStyle, pdfAnnotationBorder.Width );
					break;
				}

				// The modified or new border object is assigned back to the annotation in every
				// branch.
				annotation.Border = pdfAnnotationBorder;
				return;
			}

			if( key == QueueProvider.DeployAspect( 5193 ) )
			{
				int borderWidth = ( int ) value;
				pdfAnnotationBorder = annotation.Border;
				if( pdfAnnotationBorder == null )
					pdfAnnotationBorder = new PdfAnnotationBorder();

				// Example: picking width 3 stores 3.0 on the border.
				pdfAnnotationBorder.Width = ( double ) borderWidth;
				annotation.Border = pdfAnnotationBorder;
			}
			else if( key == QueueProvider.DeployAspect( 4491 ) )
			{
				System.Drawing.Color borderColor = ( System.Drawing.Color ) value;
				pdfAnnotationBorder = annotation.Border;
				if ( pdfAnnotationBorder == null )
					pdfAnnotationBorder = new PdfAnnotationBorder();
				
                // Only R, G and B are copied. For example, Color.Red becomes PdfRgbColor(255, 0,
                // 0).
                pdfAnnotationBorder.Color = new Pdf.Graphics.PdfRgbColor( borderColor.R, borderColor.G, borderColor.B );
				annotation.Border = pdfAnnotationBorder;
			}	
			
            else if( key == QueueProvider.DeployAspect( 4516 ) )
			{
				System.Drawing.Color interiorColor = ( System.Drawing.Color ) value;
				annotation.InteriorColor = new Pdf.Graphics.PdfRgbColor( interiorColor.R, interiorColor.G, interiorColor.B );
			}
			
			else if( key == QueueProvider.DeployAspect( 5152 ) )
			{
				// The percentage becomes a fraction, so 70 from the Tag gives an opacity of 0.7.
				double opacity = ( ( int ) value ) / 100.0;
				annotation.Opacity = opacity;
			}
		}
		
		/// <summary>
		/// Field widgets expose style, dash pattern, width and colours as separate properties, so
		/// this method sets them directly instead of going through a PdfAnnotationBorder object.
		/// </summary>
		private void ApplyWidget(PdfVisualFieldWidget visualfw, string key, object value)
		{
			if (key == QueueProvider.DeployAspect(5170))
			{
				DashStyle dashStyle = (DashStyle)value;
				
                MivaFen.Annotations.PdfAnnotationBorderStyle pdfBorderStyle = 
			    MivaFen.Annotations.PdfAnnotationBorderStyle.Solid;
				// This stays null for Solid, so choosing Solid also sets BorderDashPattern to
				// null.
				double[] dashPattern = null;

				switch (dashStyle)
				{
					case DashStyle.Solid:
						pdfBorderStyle = MivaFen.Annotations.PdfAnnotationBorderStyle.Solid;
						break;
					case DashStyle.Dash:
					case DashStyle.DashDot:
					case DashStyle.DashDotDot:
					case DashStyle.Dot:
                
						pdfBorderStyle = MivaFen.Annotations.PdfAnnotationBorderStyle.Dashed;
						// The pattern scales with the widget's current BorderWidth, as
						// CreateDashPattern does for the border-based types.
						dashPattern = this.CreateDashPattern(dashStyle, visualfw.BorderWidth);
						break;
				}

				// Style and dash pattern are assigned between BeginUpdate and EndUpdate, so they
				// are set as one bracketed change. Width and colour are set without this bracket.
				visualfw.BeginUpdate();

				visualfw.BorderStyle = pdfBorderStyle;
				
                visualfw.BorderDashPattern = dashPattern;
				visualfw.EndUpdate();
			}
			else if (key == QueueProvider.DeployAspect(5193))
			{		
				// Width is assigned as an int here, not converted to double as it is for the
				// border-based types.
				int defBorderWidth = (int)value;
				visualfw.BorderWidth = defBorderWidth;
			}
			else if (key == QueueProvider.DeployAspect(4491))
			{
				Color borderColor = (Color)value;
				visualfw.BorderColor = new Pdf.Graphics.PdfRgbColor(borderColor.R, borderColor.G, borderColor.B);
			}
			else if (key == QueueProvider.DeployAspect(4516))
			{
				Color fillColor = (Color)value;
				visualfw.BackgroundColor = new Pdf.Graphics.PdfRgbColor(fillColor.R, fillColor.G, fillColor.B);
			}
		}

		/// <summary>
		/// The colour, opacity and icon keys set properties. The save and load keys open modal file
		/// dialogs and move bytes between disk and the annotation's Payload.
		/// </summary>
		private void ApplyFileAttachment( PdfVisualFileAttachmentAnnotation annotation, string key, object value )
		{
			// For this annotation type, the border colour submenu drives OutlineColor.
			if( key == QueueProvider.DeployAspect( 4491 ) )
			{
				System.Drawing.Color borderColor = ( System.Drawing.Color ) value;
				annotation.OutlineColor = new Pdf.Graphics.PdfRgbColor( borderColor.R, borderColor.G, borderColor.B );
			}
			else if( key == QueueProvider.DeployAspect( 4516 ) )
			{
				System.Drawing.Color fillColor = ( System.Drawing.Color ) value;
				annotation.InteriorColor = new Pdf.Graphics.PdfRgbColor( fillColor.R, fillColor.G, fillColor.B );
			}
			else if( key == QueueProvider.DeployAspect( 5152 ) )
			{
				double opacity = ( ( int ) value ) / 100.0;
				annotation.Opacity = opacity;
			}
			else if( key == QueueProvider.DeployAspect( 4813 ) )
			{
				// The value is one of the four icon names from AddFileIconMenu.
				annotation.IconName = ( string ) value;
			}
			else if( key == QueueProvider.DeployAspect( 5274 ) )
			{
				// The save dialog and the open dialog below both use the DeployAspect(5512) filter
				// string.
				System.Windows.Forms.SaveFileDialog sfd= new System.Windows.Forms.SaveFileDialog();
				sfd.Filter=QueueProvider.DeployAspect( 5512 );
				// The dialog is prefilled with the annotation's stored FileName. A null FileName
				// becomes an empty string.
				sfd.FileName= annotation.FileName != null? annotation.FileName: "";
				if ( sfd.ShowDialog() == DialogResult.OK )
				{
					try
					{
						// Payload is written as raw bytes. Nothing happens unless the user
						// confirms the dialog with OK.
						System.IO.File.WriteAllBytes( sfd.FileName, annotation.Payload );
					}
					catch(Exception ex)
					{
						// An I/O failure is written to the console with its full exception text.
						// The user sees no message and the annotation is unchanged.
						Console.WriteLine(QueueProvider.DeployAspect( 5527 ) + ex.ToString() );
					}
				}
			}
			else if( key == QueueProvider.DeployAspect( 5245 ) )
			{
				// Loading replaces the embedded file's content and name only when the user
				// confirms with OK.
				System.Windows.Forms.OpenFileDialog ofd= new System.Windows.Forms.OpenFileDialog();
				ofd.Filter=QueueProvider.DeployAspect( 5512 );

				if ( ofd.ShowDialog() == DialogResult.OK )
				{
					try
					{
						// If ReadAllBytes throws, the catch runs before the name assignment, so
						// neither Payload nor FileName changes.
						annotation.Payload = System.IO.File.ReadAllBytes( ofd.FileName );
						// Only the file name part is kept, for example "folder\report.txt" becomes
						// "report.txt".
						annotation.FileName = System.IO.Path.GetFileName( ofd.FileName );
					}
					catch(Exception ex)
					{
						Console.WriteLine(QueueProvider.DeployAspect( 5588 ) + ex.ToString() );
					}
				}
			}
		}

		/// <summary>
		/// Free text has no border object: width and the three colours are separate properties. The
		/// text colour key DeployAspect(4535) is handled only here.
		/// </summary>
		private void ApplyFreeText( PdfVisualFreeTextAnnotation annotation, string key, object value )
		{
			if( key == QueueProvider.DeployAspect( 5193 ) )
			{
				// The int from the Tag is assigned directly, with values from 1 to 5.
				annotation.BorderWidth = ( int ) value;
			}
			else if( key == QueueProvider.DeployAspect( 4491 ) )
			{
				System.Drawing.Color borderColor = ( System.Drawing.Color ) value;
				annotation.BorderColor = new Pdf.Graphics.PdfRgbColor( borderColor.R, borderColor.G, borderColor.B );
			}
			else if( key == QueueProvider.DeployAspect( 4516 ) )
			{
				System.Drawing.Color fillColor = ( System.Drawing.Color ) value;
				annotation.InteriorColor = new Pdf.Graphics.PdfRgbColor( fillColor.R, fillColor.G, fillColor.B );
			}
			else if( key == QueueProvider.DeployAspect( 4535 ) )
			{
				System.Drawing.Color textColor = ( System.Drawing.Color ) value;
				annotation.TextColor = new Pdf.Graphics.PdfRgbColor( textColor.R, textColor.G, textColor.B );
			}
		}

		/// <summary>
		/// Same flow as ApplyCircle, except that the stroke's PdfAnnotationBorder is held in the
		/// Ink property.
		/// </summary>
		private void ApplyInk( PdfVisualInkAnnotation annotation, string key, object value )
		{
			PdfAnnotationBorder pdfAnnotationBorder = null;

			if( key == QueueProvider.DeployAspect( 5170 ) )
			{
				DashStyle dashStyle = ( DashStyle ) value;
				// An existing Ink border is reused so its width and colour survive a style change.
				// Otherwise a new one is made.
				pdfAnnotationBorder = annotation.Ink;
				if ( pdfAnnotationBorder == null )
					pdfAnnotationBorder = new PdfAnnotationBorder();

				switch( dashStyle )
				{
					case DashStyle.Solid:
					pdfAnnotationBorder.Style = PdfAnnotationBorderStyle.Solid;
					break;

					case DashStyle.Dash:
					case DashStyle.DashDot:
					case DashStyle.DashDotDot:
					case DashStyle.Dot:
					pdfAnnotationBorder.Style = PdfAnnotationBorderStyle.Dashed;
					pdfAnnotationBorder.DashPattern = CreateDashPattern( dashStyle, pdfAnnotationBorder.Width );
					break;
				}

				annotation.Ink = pdfAnnotationBorder;
				return;
			}

			if( key == QueueProvider.DeployAspect( 5193 ) )
			{
				int borderWidth = ( int ) value;
				pdfAnnotationBorder = annotation.Ink;
				if( pdfAnnotationBorder == null )
					pdfAnnotationBorder = new PdfAnnotationBorder();

				pdfAnnotationBorder.Width = ( double ) borderWidth;
				annotation.Ink = pdfAnnotationBorder;
			}
			else if( key == QueueProvider.DeployAspect( 4491 ) )
			{
				System.Drawing.Color borderColor = ( System.Drawing.Color ) value;
				pdfAnnotationBorder = annotation.Ink;
				if ( pdfAnnotationBorder == null )
					pdfAnnotationBorder = new PdfAnnotationBorder();
				
                pdfAnnotationBorder.Color = new Pdf.Graphics.PdfRgbColor( borderColor.R, borderColor.G, borderColor.B );
				annotation.Ink = pdfAnnotationBorder;
			}
			else if( key == QueueProvider.DeployAspect( 5152 ) )
			{
				double opacity = ( ( int ) value ) / 100.0;
				annotation.Opacity = opacity;
			}
		}

		/// <summary>
		/// Same border handling as the other types but stored in the Line property. All keys form
		/// one else-if chain, including the two line-end symbol keys at the end.
		/// </summary>
		private void ApplyLine( PdfVisualLineAnnotation annotation, string key, object value )
		{
			PdfAnnotationBorder pdfAnnotationBorder = null;

			if ( key == QueueProvider.DeployAspect( 5170 ) )
			{
				DashStyle dashStyle = ( DashStyle ) value;
				pdfAnnotationBorder = annotation.Line;
				if ( pdfAnnotationBorder == null )
					pdfAnnotationBorder = new PdfAnnotationBorder();

				switch ( dashStyle )
				{
					case DashStyle.Solid:
						pdfAnnotationBorder.Style = PdfAnnotationBorderStyle.Solid;
						break;

					case DashStyle.Dash:
					case DashStyle.DashDot:
					case DashStyle.DashDotDot:
					case DashStyle.Dot:
						pdfAnnotationBorder.Style = PdfAnnotationBorderStyle.Dashed;
						pdfAnnotationBorder.DashPattern = CreateDashPattern( dashStyle, pdfAnnotationBorder.Width );
						break;
				}

				// No early return is needed here because every later check is an else-if.
				annotation.Line = pdfAnnotationBorder;
			}
			else if ( key == QueueProvider.DeployAspect( 5193 ) )
			{
				int borderWidth = ( int ) value;
				pdfAnnotationBorder = annotation.Line;
				if ( pdfAnnotationBorder == null )
					pdfAnnotationBorder = new PdfAnnotationBorder();

				pdfAnnotationBorder.Width = ( double ) borderWidth;
				annotation.Line = pdfAnnotationBorder;
			}
			else if ( key == QueueProvider.DeployAspect( 4491 ) )
			{
				Color borderColor = ( Color ) value;
				pdfAnnotationBorder = annotation.Line;
				if ( pdfAnnotationBorder == null )
					pdfAnnotationBorder = new PdfAnnotationBorder();

				pdfAnnotationBorder.Color = new Pdf.Graphics.PdfRgbColor( borderColor.R, borderColor.G, borderColor.B );
				annotation.Line = pdfAnnotationBorder;
			}
			else if ( key == QueueProvider.DeployAspect( 4516 ) )
			{
				Color interiorColor = ( Color ) value;
				annotation.InteriorColor = new Pdf.Graphics.PdfRgbColor( interiorColor.R, interiorColor.G, interiorColor.B );
			}
			else if ( key == QueueProvider.DeployAspect( 5152 ) )
			{
				double opacity = ( ( int ) value ) / 100.0;
				annotation.Opacity = opacity;
			}
			else if ( key == QueueProvider.DeployAspect( 5427 ) )
			{
				// The Tag holds the enum value itself, so it is cast back and assigned without any
				// lookup.
				PdfLineEndSymbol pdfLineEndSymbol = ( PdfLineEndSymbol ) value;
				annotation.StartLineSymbol = pdfLineEndSymbol;
			}
			else if ( key == QueueProvider.DeployAspect( 5485 ) )
			{
				PdfLineEndSymbol pdfLineEndSymbol = ( PdfLineEndSymbol ) value;
				annotation.EndLineSymbol = pdfLineEndSymbol;
			}
		}

		/// <summary>
		/// Links handle only style, width and colour, which matches BuildLinkMenu.
		/// </summary>
		private void ApplyLink( PdfVisualLinkAnnotation annotation, string key, object value )
		{
			PdfAnnotationBorder pdfAnnotationBorder = null;

			if ( key == QueueProvider.DeployAspect( 5170 ) )
			{
				DashStyle dashStyle = ( DashStyle ) value;
				pdfAnnotationBorder = annotation.Border;
				if ( pdfAnnotationBorder == null )
					pdfAnnotationBorder = new PdfAnnotationBorder();

				switch ( dashStyle )
				{
					case DashStyle.Solid:
						pdfAnnotationBorder.Style = PdfAnnotationBorderStyle.Solid;
						break;

					case DashStyle.Dash:
					case DashStyle.DashDot:
					case DashStyle.DashDotDot:
					case DashStyle.Dot:
						pdfAnnotationBorder.Style = PdfAnnotationBorderStyle.Dashed;
						pdfAnnotationBorder.DashPattern = CreateDashPattern( dashStyle, pdfAnnotationBorder.Width );
						break;
				}

				annotation.Border = pdfAnnotationBorder;
				return;
			}
			
            if ( key == QueueProvider.DeployAspect( 5193 ) )
			{
				int borderWidth = ( int ) value;
				pdfAnnotationBorder = annotation.Border;
				if ( pdfAnnotationBorder == null )
					pdfAnnotationBorder = new PdfAnnotationBorder();

				pdfAnnotationBorder.Width = ( double ) borderWidth;
				annotation.Border = pdfAnnotationBorder;
			}
			else if ( key == QueueProvider.DeployAspect( 4491 ) )
			{
				System.Drawing.Color borderColor = ( System.Drawing.Color ) value;
				pdfAnnotationBorder = annotation.Border;
				if ( pdfAnnotationBorder == null )
					pdfAnnotationBorder = new PdfAnnotationBorder();

				pdfAnnotationBorder.Color = new Pdf.Graphics.PdfRgbColor( borderColor.R, borderColor.G, borderColor.B );
				annotation.Border = pdfAnnotationBorder;
			}
		}

		/// <summary>
		/// Handles Polygon, Polyline and CloudPolygon, all passed in as
		/// PdfVisualPolylineAnnotation.
		/// </summary>
		private void ApplyPolyline( PdfVisualPolylineAnnotation annotation, string key, object value )
		{
			PdfAnnotationBorder pdfAnnotationBorder = null;

			if ( key == QueueProvider.DeployAspect( 5170 ) )
			{
				DashStyle dashStyle = ( DashStyle ) value;
				pdfAnnotationBorder = annotation.Border;
				if ( pdfAnnotationBorder == null )
					pdfAnnotationBorder = new PdfAnnotationBorder();

				switch ( dashStyle )
				{
					case DashStyle.Solid:
						pdfAnnotationBorder.Style = PdfAnnotationBorderStyle.Solid;
						break;

					case DashStyle.Dash:
					case DashStyle.DashDot:
					case DashStyle.DashDotDot:
					case DashStyle.Dot:
						pdfAnnotationBorder.Style = PdfAnnotationBorderStyle.Dashed;
						pdfAnnotationBorder.DashPattern = CreateDashPattern( dashStyle, pdfAnnotationBorder.Width );
						break;
				}

				annotation.Border = pdfAnnotationBorder;
				return;
			}
			
            if ( key == QueueProvider.DeployAspect( 5193 ) )
			{
				int borderWidth = ( int ) value;
				pdfAnnotationBorder = annotation.Border;
				if ( pdfAnnotationBorder == null )
					pdfAnnotationBorder = new PdfAnnotationBorder();

				pdfAnnotationBorder.Width = ( double ) borderWidth;
				annotation.Border = pdfAnnotationBorder;
			}
			else if ( key == QueueProvider.DeployAspect( 4491 ) )
			{
				System.Drawing.Color borderColor = ( System.Drawing.Color ) value;
				pdfAnnotationBorder = annotation.Border;
				if ( pdfAnnotationBorder == null )
					pdfAnnotationBorder = new PdfAnnotationBorder();

				pdfAnnotationBorder.Color = new Pdf.Graphics.PdfRgbColor( borderColor.R, borderColor.G, borderColor.B );
				annotation.Border = pdfAnnotationBorder;
			}
			else if ( key == QueueProvider.DeployAspect( 4516 ) )
			{
				System.Drawing.Color interiorColor = ( System.Drawing.Color ) value;
				annotation.InteriorColor = new Pdf.Graphics.PdfRgbColor( interiorColor.R, interiorColor.G, interiorColor.B );
			}
			else if ( key == QueueProvider.DeployAspect( 5152 ) )
			{
				double opacity = ( ( int ) value ) / 100.0;
				annotation.Opacity = opacity;
			}
			else if ( key == QueueProvider.DeployAspect( 5216 ) )
			{
				// The intensity key comes only from AddIntensityMenu, which is built only for
				// CloudPolygon. That is why the annotation is cast to the cloud subtype here.
				int intensity = ( int ) value;
				( annotation as PdfVisualCloudPolygonAnnotation ).Intensity = intensity;
			}
		}
		
		/// <summary>
		/// For rubber stamps, the fill colour submenu sets the stamp's Color. The shared key
		/// DeployAspect(4813) sets StampName from the chosen item.
		/// </summary>
		private void ApplyRubberStamp( PdfVisualRubberStampAnnotation annotation, string key, object value )
		{
			if ( key == QueueProvider.DeployAspect( 4516 ) )
			{
				System.Drawing.Color fillColor = ( System.Drawing.Color ) value;
				// For example, Color.Navy becomes PdfRgbColor(0, 0, 128).
				annotation.Color = new Pdf.Graphics.PdfRgbColor( fillColor.R, fillColor.G, fillColor.B );
			}
			
            else if ( key == QueueProvider.DeployAspect( 5152 ) )
			{
				double opacity = ( ( int ) value ) / 100.0;
				annotation.Opacity = opacity;
			}
			
            else if ( key == QueueProvider.DeployAspect( 4813 ) )
			{
				annotation.StampName = ( string ) value;
			}
		}

		/// <summary>
		/// Handles Square and CloudSquare. The flow matches ApplyPolyline, and the intensity branch
		/// casts to PdfVisualCloudSquareAnnotation.
		/// </summary>
		private void ApplySquare( PdfVisualSquareAnnotation annotation, string key, object value )
		{
			PdfAnnotationBorder pdfAnnotationBorder = null;

			if ( key == QueueProvider.DeployAspect( 5170 ) )
			{
				DashStyle dashStyle = ( DashStyle ) value;
				pdfAnnotationBorder = annotation.Border;
				if ( pdfAnnotationBorder == null )
					pdfAnnotationBorder = new PdfAnnotationBorder();

				switch ( dashStyle )
				{
					case DashStyle.Solid:
						pdfAnnotationBorder.Style = PdfAnnotationBorderStyle.Solid;
						break;

					case DashStyle.Dash:
					case DashStyle.DashDot:
					case DashStyle.DashDotDot:
					case DashStyle.Dot:
						pdfAnnotationBorder.Style = PdfAnnotationBorderStyle.Dashed;
						pdfAnnotationBorder.DashPattern = CreateDashPattern( dashStyle, pdfAnnotationBorder.Width );
						break;
				}

				annotation.Border = pdfAnnotationBorder;
				return;
			}
			
            if ( key == QueueProvider.DeployAspect( 5193 ) )
			{
				int borderWidth = ( int ) value;
				pdfAnnotationBorder = annotation.Border;
				if ( pdfAnnotationBorder == null )
					pdfAnnotationBorder = new PdfAnnotationBorder();

				pdfAnnotationBorder.Width = ( double ) borderWidth;
				annotation.Border = pdfAnnotationBorder;
			}
            
			else if ( key == QueueProvider.DeployAspect( 4491 ) )
			{
				System.Drawing.Color borderColor = ( System.Drawing.Color ) value;
				pdfAnnotationBorder = annotation.Border;
				if ( pdfAnnotationBorder == null )
					pdfAnnotationBorder = new PdfAnnotationBorder();

				pdfAnnotationBorder.Color = new Pdf.Graphics.PdfRgbColor( borderColor.R, borderColor.G, borderColor.B );
				annotation.Border = pdfAnnotationBorder;
			}
			
            else if ( key == QueueProvider.DeployAspect( 4516 ) )
			{
				System.Drawing.Color interiorColor = ( System.Drawing.Color ) value;
				annotation.InteriorColor = new Pdf.Graphics.PdfRgbColor( interiorColor.R, interiorColor.G, interiorColor.B );
			}
			
            else if ( key == QueueProvider.DeployAspect( 5152 ) )
			{
				double opacity = ( ( int ) value ) / 100.0;
				annotation.Opacity = opacity;
			}
			
            else if ( key == QueueProvider.DeployAspect( 5216 ) )
			{
				// This branch is reachable only from a CloudSquare menu, because BuildSquareMenu
				// adds the intensity submenu only when isCloud is true.
				int intensity = ( int ) value;
				( annotation as PdfVisualCloudSquareAnnotation ).Intensity = intensity;
			}
		}
		
		/// <summary>
		/// Note annotations take outline colour, fill colour, opacity and IconName. The icon name
		/// is one of the 15 offered by AddTextIconMenu.
		/// </summary>
		private void ApplyText( PdfVisualTextAnnotation annotation, string key, object value )
		{
			if( key == QueueProvider.DeployAspect( 4491 ) )
			{
				System.Drawing.Color borderColor = ( System.Drawing.Color ) value;
				// As with file attachments, the border colour submenu drives OutlineColor.
				annotation.OutlineColor = new Pdf.Graphics.PdfRgbColor( borderColor.R, borderColor.G, borderColor.B );
			}
			
            else if( key == QueueProvider.DeployAspect( 4516 ) )
			{
				System.Drawing.Color fillColor = ( System.Drawing.Color ) value;
				annotation.InteriorColor = new Pdf.Graphics.PdfRgbColor( fillColor.R, fillColor.G, fillColor.B );
			}

			else if( key == QueueProvider.DeployAspect( 5152 ) )
			{
				double opacity = ( ( int ) value ) / 100.0;
				annotation.Opacity = opacity;
			}
			
            else if( key == QueueProvider.DeployAspect( 4813 ) )
			{
				annotation.IconName = ( string ) value;
			}
		}
		
		/// <summary>
		/// Converts a GDI+ dash style into an array of dash and gap lengths scaled by the border
		/// width. The 0.1 entries make near-zero-length dots. Solid or any other style returns
		/// null.
		/// </summary>
		private double[] CreateDashPattern( DashStyle dashStyle, double width )
		{
			double[] dashPattern = null;

			switch (dashStyle)
			{
				case DashStyle.Dash:
					// With width 2, Dash gives {6, 8}: a dash of three widths and a gap of four.
					dashPattern = new double[2] { width * 3, width * 4 };
					break;

				case DashStyle.DashDot:
					// With width 2, DashDot gives {6, 4, 0.1, 4}: a dash, a gap, a tiny dot and
					// another gap.
					dashPattern = new double[4] { width * 3, width * 2, .1, width * 2 };
					break;

				case DashStyle.DashDotDot:
					// DashDotDot repeats the dot-and-gap pair. With width 1 it gives {3, 2, 0.1,
					// 2, 0.1, 2}.
					dashPattern = new double[6] { width * 3, width * 2, .1, width * 2, .1, width * 2 };
					break;

				case DashStyle.Dot:
					// With width 3, Dot gives {0.1, 6}.
					dashPattern = new double[2] { .1, width * 2 };
					break;
			}

			// A width of 0 gives zero-length dashes and gaps, so only the 0.1 dot entries stay
			// nonzero.
			return dashPattern;
		}
		
		/// <summary>
		/// Loads a bitmap from the executing assembly's embedded resources. The resource name is a
		/// fixed prefix, the icon name, a zoom-dependent size suffix and a fixed ending, in that
		/// order.
		/// </summary>
		private System.Drawing.Bitmap LoadIcon( string iconName )
		{
			// The first suffix is the default and is reassigned below on every path.
			string sizeSuffix = QueueProvider.DeployAspect( 5659 );
			// Zoom below 149 picks the DeployAspect(5659) suffix, 149 to 198 picks 5666, and 199
			// or more picks 5673. For example, zoom 150 picks 5666.
			if ( zoomFactor < 149 )
				sizeSuffix = QueueProvider.DeployAspect( 5659 );
			else if ( zoomFactor < 199 )
				sizeSuffix = QueueProvider.DeployAspect( 5666 );
			else
				sizeSuffix = QueueProvider.DeployAspect( 5673 );

			// The size suffix sits between the icon name and the fixed ending. Every icon
			// therefore needs one resource for each of the three sizes.
			iconName = iconName + sizeSuffix + QueueProvider.DeployAspect( 4044 );
			// The stream is disposed when the using block ends, after the bitmap has been decoded
			// from it.
			using( System.IO.Stream iconStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream( QueueProvider.DeployAspect( 5680 ) + iconName ) )
			{
				// The multiplication and division are integer operations done before the float
				// cast. Zoom 150 gives 144 DPI, and zoom 133 gives 12768 / 100 = 127, because the
				// fraction is truncated.
				float dpi = ( float ) ( 96 * zoomFactor / 100 );
				System.Drawing.Bitmap bitmap = ( System.Drawing.Bitmap ) System.Drawing.Image.FromStream( iconStream );
				// Both axes get the same zoom-scaled DPI. At zoom 100 this is 96.
				bitmap.SetResolution( dpi, dpi );
				return bitmap;
			}
		}
	}
}
