/*
 * Builds a page context menu. Two items turn the given page a quarter turn either way, and a third
 * item, added only when the view's SearchDrive holds more than one entry, hands the page to
 * ProcessDrive. Each item carries its page and a key string in its Tag, and the shared click
 * handler ResolveMenu dispatches on that key. Item images come from embedded resources, with a
 * variant picked from the zoom stored by HideTreeNode.
 */
using System.IO;
using System.Reflection;
using System.Drawing;
using System;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace MivaFen.View.Win
{
	internal class DriveStack
	{
		private const string rotate_90_clockwise = "Rotate90CW";
		private const string rotate_90_counter_clockwise = "Rotate90CCW";
		private const string delete_page = "Delete";

		private PdfVisualPage visual_page;
		private PdfDocumentView process;
		private int zoom;
		public DriveStack()
		{
		}

		/// <summary>
		/// Stores the view, page and zoom first, because the item builders and ConnectComponent
		/// read these fields.
		/// </summary>
		internal ContextMenuStrip HideTreeNode(PdfDocumentView process,PdfVisualPage new_value, int zoom)
		{
			this.zoom = zoom;
			this.process = process;
			this.visual_page = new_value;
			ContextMenuStrip popup_menu = new ContextMenuStrip();
			popup_menu.ShowCheckMargin = false;
			popup_menu.ShowImageMargin = true;
			this.DisconnectSolution(popup_menu);
			this.EnableNetwork(popup_menu);
			if (process.SearchDrive.Count > 1)
			{
				this.HideGroup(popup_menu);
			}
			return popup_menu;
		}
		private void DisconnectSolution(ContextMenuStrip popup_menu)
		{
			ConnectionEditor toolbar_serializer = new ConnectionEditor();
			toolbar_serializer.Image = this.ConnectComponent(DirectoryTable.SplitSolution(5435));
			toolbar_serializer.Click += new EventHandler(this.ResolveMenu);
			// Tag layout read by ResolveMenu: the page, a key string compared against the same
			// SplitSolution call, and a third slot left null.
			toolbar_serializer.Tag = new object[] { this.visual_page, DirectoryTable.SplitSolution(5435) ,null};
			int index = popup_menu.Items.Add(toolbar_serializer);			
		}
		private void EnableNetwork(ContextMenuStrip popup_menu)
		{
			ConnectionEditor toolbar_serializer = new ConnectionEditor();
			toolbar_serializer.Image = this.ConnectComponent(DirectoryTable.SplitSolution(5456));
			toolbar_serializer.Click += new EventHandler(this.ResolveMenu);
			toolbar_serializer.Tag = new object[] { this.visual_page, DirectoryTable.SplitSolution(5456) , null };
			int index = popup_menu.Items.Add(toolbar_serializer);
		}

		private void HideGroup(ContextMenuStrip popup_menu)
		{
			ConnectionEditor toolbar_serializer = new ConnectionEditor();
			toolbar_serializer.Image = this.ConnectComponent(DirectoryTable.SplitSolution(3937));
			toolbar_serializer.Click += new EventHandler(this.ResolveMenu);
			toolbar_serializer.Tag = new object[] { this.visual_page, DirectoryTable.SplitSolution(3937), null };
			popup_menu.Items.Add(toolbar_serializer);
		}



		private void ResolveMenu(object sender, EventArgs e)
		{
			ToolStripItem menu_item = sender as ToolStripItem;
			object[] data_array = menu_item.Tag as object[];
			PdfVisualPage visual_page = data_array[0] as PdfVisualPage;
			string tag = data_array[1] as string;
			object user_data = data_array[2];

			if (tag == DirectoryTable.SplitSolution(5435))
			{
				// Wraps the angle into 0 to 359: 270 + 90 gives 360, which is stored as 0.
				int rotation = visual_page.Rotation + 90;
				if (rotation >= 360)
					rotation -= 360;

				visual_page.Rotation = rotation;
			}
			else if (tag == DirectoryTable.SplitSolution(5456))
			{
				// 0 - 90 gives -90, which is stored as 270.
				int rotation = visual_page.Rotation - 90;
				if (rotation < 0)
					rotation += 360;

				visual_page.Rotation = rotation;
			}
			else if (tag == DirectoryTable.SplitSolution(3937))
			{
				this.process.ProcessDrive(visual_page);
			}
		}

		private Bitmap ConnectComponent(string rooturl)
		{

			string suffix = DirectoryTable.SplitSolution(5290);
			// Zoom below 149 uses the first image variant, 149 to 198 the second, and 199 and
			// above the third.
			if (this.zoom < 149)
			{
				suffix = DirectoryTable.SplitSolution(5290);
			}
			else if (zoom < 199)
			{
				suffix = DirectoryTable.SplitSolution(5297);
			}
			else
			{
				suffix = DirectoryTable.SplitSolution(5304);
			}

			rooturl = rooturl + suffix + DirectoryTable.SplitSolution(5311);

			using (Stream stream = Assembly.GetExecutingAssembly().
												  GetManifestResourceStream(DirectoryTable.SplitSolution(5320) + rooturl))
			{
				// The integer arithmetic runs before the float conversion, so zoom 133 gives 12768
				// / 100 = 127 dpi, not 127.68.
				float resolution = 96 * this.zoom / 100;
				Bitmap image;
				// The image is copied into a new Bitmap so it no longer depends on the stream,
				// which is closed when the using block ends.
				using (Image source = Image.FromStream(stream))
					image = new Bitmap(source);
				image.SetResolution(resolution, resolution);
				return image;
			}
		}
	}
}
