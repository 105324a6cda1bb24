/*
 * Builds an icon-only context menu for a set of pages, with clockwise and counter-clockwise
 * rotation and, when the owner holds more than one page, deletion. GenerateToolbar stores the
 * owner, pages and display scale in fields before adding any item, because each item loads its
 * icon through LoadImage, which reads the scale. Every item carries an object array tag holding
 * the pages, a command string and a null third slot. All items share OnMenuItemClick, which reads
 * that tag back and applies the command to each page.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using MivaFen.View;

namespace MivaFen.View.Win
{
	internal class EmulatorDictionary
	{
		internal ContextMenuStrip GenerateToolbar(Bookmark owner, PdfVisualPage[] pages, int dpiScale)
		{
			this.dpiScale = dpiScale;
			this.owner = owner;
			this.pages = pages;
			ContextMenuStrip contextMenuStrip = new ContextMenuStrip();
			contextMenuStrip.ShowCheckMargin = false;
			contextMenuStrip.ShowImageMargin = true;
			this.AddRotateClockwiseItem(contextMenuStrip);
			this.AddRotateCounterClockwiseItem(contextMenuStrip);
			// Deletion is offered only while the owner has two or more pages.
			if (owner.Pages.Count > 1)
			{
				this.AddDeleteItem(contextMenuStrip);
			}
			return contextMenuStrip;
		}

		private void AddRotateClockwiseItem(ContextMenuStrip menu)
		{
			PackageDesigner packageDesigner = new PackageDesigner();
			packageDesigner.Image = this.LoadImage(DatabaseDesigner.ConnectActivity(6503));
			packageDesigner.Click += new EventHandler(this.OnMenuItemClick);
			// The same lookup string names the icon resource and serves as the command that
			// OnMenuItemClick compares against; the tag holds a reference to the shared pages
			// array.
			packageDesigner.Tag = new object[]
			{
				this.pages,
				DatabaseDesigner.ConnectActivity(6503),
				null
			};
			menu.Items.Add(packageDesigner);
		}

		private void AddRotateCounterClockwiseItem(ContextMenuStrip menu)
		{
			PackageDesigner packageDesigner = new PackageDesigner();
			packageDesigner.Image = this.LoadImage(DatabaseDesigner.ConnectActivity(6524));
			packageDesigner.Click += new EventHandler(this.OnMenuItemClick);
			packageDesigner.Tag = new object[]
			{
				this.pages,
				DatabaseDesigner.ConnectActivity(6524),
				null
			};
			menu.Items.Add(packageDesigner);
		}

		private void AddDeleteItem(ContextMenuStrip menu)
		{
			PackageDesigner packageDesigner = new PackageDesigner();
			packageDesigner.Image = this.LoadImage(DatabaseDesigner.ConnectActivity(4557));
			packageDesigner.Click += new EventHandler(this.OnMenuItemClick);
			packageDesigner.Tag = new object[]
			{
				this.pages,
				DatabaseDesigner.ConnectActivity(4557),
				null
			};
			menu.Items.Add(packageDesigner);
		}

		private void OnMenuItemClick(object sender, EventArgs e)
		{
			// Tag slot 0 is the pages array and slot 1 the command string; slot 2 is not read
			// here. A command matching none of the three keys does nothing.
			object[] array = (sender as ToolStripItem).Tag as object[];
			PdfVisualPage[] array2 = array[0] as PdfVisualPage[];
			string command = array[1] as string;
			if (!(command == DatabaseDesigner.ConnectActivity(6503)))
			{
				if (!(command == DatabaseDesigner.ConnectActivity(6524)))
				{
					if (!(command == DatabaseDesigner.ConnectActivity(4557)))
					{
						return;
					}
					// Reverses the shared array in place, so pages are deleted from the last
					// listed to the first, and the stored array stays reversed afterwards.
					Array.Reverse(array2);
					for (int i = 0; i < array2.Length; i++)
					{
						this.owner.DeletePageWithEvents(array2[i]);
					}
				}
				else
				{
					for (int j = 0; j < array2.Length; j++)
					{
						// Subtract 90 and wrap once, so 0 becomes -90 and then 270; a rotation
						// that starts in 0..359 stays in that range.
						int num = array2[j].Rotation - 90;
						if (num < 0)
						{
							num += 360;
						}
						array2[j].Rotation = num;
					}
				}
			}
			else
			{
				for (int k = 0; k < array2.Length; k++)
				{
					// Add 90 and wrap once, so 270 becomes 360 and then 0.
					int num2 = array2[k].Rotation + 90;
					if (num2 >= 360)
					{
						num2 -= 360;
					}
					array2[k].Rotation = num2;
				}
			}
		}

		private Bitmap LoadImage(string imageName)
		{
			string text;
			// Picks a resource-name suffix by scale band: below 149, 149 to 198, and 199 or above;
			// a scale of 125 falls in the first band and 150 in the second.
			if (this.dpiScale < 149)
			{
				text = DatabaseDesigner.ConnectActivity(5910);
			}
			else if (this.dpiScale < 199)
			{
				text = DatabaseDesigner.ConnectActivity(5917);
			}
			else
			{
				text = DatabaseDesigner.ConnectActivity(5924);
			}
			imageName = imageName + text + DatabaseDesigner.ConnectActivity(4295);
			Bitmap bitmap;
			using (Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(DatabaseDesigner.ConnectActivity(5931) + imageName))
			{
				// Integer arithmetic gives the dpi the bitmap is tagged with: scale 150 yields
				// 96*150/100 = 144, and scale 125 yields 120.
				float num = (float)(96 * this.dpiScale / 100);
				bitmap = (Bitmap)Image.FromStream(manifestResourceStream);
				bitmap.SetResolution(num, num);
			}
			return bitmap;
		}

		private const string Rotate90CW = "Rotate90CW";

		private const string Rotate90CCW = "Rotate90CCW";

		private const string Delete = "Delete";

		private PdfVisualPage[] pages;

		private Bookmark owner;

		/// <summary>
		/// Display scale in percent, 100 meaning 96 dpi, as LoadImage computes it.
		/// </summary>
		private int dpiScale;
	}
}
