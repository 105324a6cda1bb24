/*
 * Builds the context menu for an outline view, with icon items to add an outline entry and, when
 * an entry was clicked, to edit or delete it. DisconnectFile first derives the display scale from
 * the view. It then stores the view and entry in fields that every item-building method reads, so
 * those fields must be set before any Add call. The edit item is a submenu holding a text-edit
 * item, a visual-style submenu and a colour submenu. Each clickable item carries an object array
 * tag of entry, command string and payload, and OnMenuItemClick dispatches on the command to the
 * outline view or changes the entry directly.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using MivaFen;
using MivaFen.Actions;
using MivaFen.Destinations;
using MivaFen.Graphics;
using MivaFen.View;

namespace MivaFen.View.Win
{
	internal class TextFileLayout
	{
		internal ContextMenuStrip DisconnectFile(PdfDocumentOutlineView outlineView, PdfVisualOutlineItem outlineItem)
		{
			// The scale defaults to 100 percent and stays there if graphics cannot be created or
			// read, because the empty catch swallows the failure.
			this.dpiScale = 100;
			try
			{
				using (System.Drawing.Graphics graphics = outlineView.CreateGraphics())
				{
					// This gives a percentage of the 96 dpi baseline: 144 dpi gives 144/96*100 =
					// 150, and 120 dpi gives 125.
					this.dpiScale = (int)(graphics.DpiX / 96f * 100);
				}
			}
			catch
			{
			}
			this.outlineView = outlineView;
			this.outlineItem = outlineItem;
			ContextMenuStrip contextMenuStrip = new ContextMenuStrip();
			contextMenuStrip.ShowCheckMargin = false;
			contextMenuStrip.ShowImageMargin = true;
			this.AddAddItem(contextMenuStrip);
			// Edit and delete need an entry to act on; with a null entry only the add item
			// appears, and its tag then holds null.
			if (outlineItem != null)
			{
				this.AddEditMenu(contextMenuStrip);
				this.AddDeleteItem(contextMenuStrip);
			}
			return contextMenuStrip;
		}

		private void AddAddItem(ContextMenuStrip menu)
		{
			PackageDesigner packageDesigner = new PackageDesigner();
			packageDesigner.Image = this.LoadImage(DatabaseDesigner.ConnectActivity(6046));
			packageDesigner.Click += new EventHandler(this.OnMenuItemClick);
			// Tag slots are entry, command string and payload; for add, text edit and delete the
			// payload is null.
			packageDesigner.Tag = new object[]
			{
				this.outlineItem,
				DatabaseDesigner.ConnectActivity(6046),
				null
			};
			menu.Items.Add(packageDesigner);
		}

		private void AddEditMenu(ContextMenuStrip menu)
		{
			// The edit item gets no click handler, so only the leaves of its submenus act.
			PackageDesigner packageDesigner = new PackageDesigner();
			packageDesigner.Image = this.LoadImage(DatabaseDesigner.ConnectActivity(6075));
			this.AddTextEditItem(packageDesigner);
			this.AddVisualStyleMenu(packageDesigner);
			this.AddColorMenu(packageDesigner);
			menu.Items.Add(packageDesigner);
		}

		private void AddColorItems(ToolStripMenuItem parent, string command)
		{
			// Sixteen colours, each becoming a swatch item under the same command with its Color
			// as the payload and the given text as its label.
			this.AddColorItem(parent, command, Color.Black, DatabaseDesigner.ConnectActivity(4570));
			this.AddColorItem(parent, command, Color.White, DatabaseDesigner.ConnectActivity(4581));
			this.AddColorItem(parent, command, Color.Gray, DatabaseDesigner.ConnectActivity(4592));
			this.AddColorItem(parent, command, Color.Silver, DatabaseDesigner.ConnectActivity(4601));
			this.AddColorItem(parent, command, Color.Maroon, DatabaseDesigner.ConnectActivity(4614));
			this.AddColorItem(parent, command, Color.Red, DatabaseDesigner.ConnectActivity(4627));
			this.AddColorItem(parent, command, Color.Purple, DatabaseDesigner.ConnectActivity(4634));
			this.AddColorItem(parent, command, Color.Fuchsia, DatabaseDesigner.ConnectActivity(4647));
			this.AddColorItem(parent, command, Color.Green, DatabaseDesigner.ConnectActivity(4662));
			this.AddColorItem(parent, command, Color.Lime, DatabaseDesigner.ConnectActivity(4673));
			this.AddColorItem(parent, command, Color.Olive, DatabaseDesigner.ConnectActivity(4682));
			this.AddColorItem(parent, command, Color.Yellow, DatabaseDesigner.ConnectActivity(4693));
			this.AddColorItem(parent, command, Color.Navy, DatabaseDesigner.ConnectActivity(4706));
			this.AddColorItem(parent, command, Color.Blue, DatabaseDesigner.ConnectActivity(4715));
			this.AddColorItem(parent, command, Color.Teal, DatabaseDesigner.ConnectActivity(4724));
			this.AddColorItem(parent, command, Color.Aqua, DatabaseDesigner.ConnectActivity(4733));
		}

		private void AddColorItem(ToolStripMenuItem parent, string command, Color color, string text)
		{
			FormResolver formResolver = new FormResolver(color);
			formResolver.Text = text;
			formResolver.Click += new EventHandler(this.OnMenuItemClick);
			formResolver.Tag = new object[]
			{
				this.outlineItem,
				command,
				color
			};
			parent.DropDownItems.Add(formResolver);
		}

		private void AddColorMenu(ToolStripMenuItem parent)
		{
			PackageDesigner packageDesigner = new PackageDesigner();
			packageDesigner.Image = this.LoadImage(DatabaseDesigner.ConnectActivity(6106));
			// The colour command reuses the colour submenu's own icon key, so all swatches share
			// one command.
			this.AddColorItems(packageDesigner, DatabaseDesigner.ConnectActivity(6106));
			parent.DropDownItems.Add(packageDesigner);
		}

		private void AddVisualStyleMenu(ToolStripMenuItem parent)
		{
			PackageDesigner packageDesigner = new PackageDesigner();
			packageDesigner.Image = this.LoadImage(DatabaseDesigner.ConnectActivity(6139));
			this.AddVisualStyleItem(packageDesigner, DatabaseDesigner.ConnectActivity(6184), PdfOutlineItemVisualStyle.Regular);
			this.AddVisualStyleItem(packageDesigner, DatabaseDesigner.ConnectActivity(6243), PdfOutlineItemVisualStyle.Bold);
			this.AddVisualStyleItem(packageDesigner, DatabaseDesigner.ConnectActivity(6296), PdfOutlineItemVisualStyle.Italic);
			this.AddVisualStyleItem(packageDesigner, DatabaseDesigner.ConnectActivity(6353), PdfOutlineItemVisualStyle.BoldItalic);
			parent.DropDownItems.Add(packageDesigner);
		}

		private void AddVisualStyleItem(ToolStripMenuItem parent, string imageName, PdfOutlineItemVisualStyle visualStyle)
		{
			PackageDesigner packageDesigner = new PackageDesigner();
			packageDesigner.Image = this.LoadImage(imageName);
			packageDesigner.Click += new EventHandler(this.OnMenuItemClick);
			// Every style item uses the visual-style menu's key as its command and tells the
			// styles apart by the payload, so one branch in OnMenuItemClick handles all four.
			packageDesigner.Tag = new object[]
			{
				this.outlineItem,
				DatabaseDesigner.ConnectActivity(6139),
				visualStyle
			};
			parent.DropDownItems.Add(packageDesigner);
		}

		private void AddTextEditItem(ToolStripMenuItem parent)
		{
			PackageDesigner packageDesigner = new PackageDesigner();
			packageDesigner.Image = this.LoadImage(DatabaseDesigner.ConnectActivity(6418));
			packageDesigner.Click += new EventHandler(this.OnMenuItemClick);
			packageDesigner.Tag = new object[]
			{
				this.outlineItem,
				DatabaseDesigner.ConnectActivity(6418),
				null
			};
			parent.DropDownItems.Add(packageDesigner);
		}

		private void AddDeleteItem(ContextMenuStrip menu)
		{
			PackageDesigner packageDesigner = new PackageDesigner();
			packageDesigner.Image = this.LoadImage(DatabaseDesigner.ConnectActivity(6457));
			packageDesigner.Click += new EventHandler(this.OnMenuItemClick);
			packageDesigner.Tag = new object[]
			{
				this.outlineItem,
				DatabaseDesigner.ConnectActivity(6457),
				null
			};
			menu.Items.Add(packageDesigner);
		}

		private void OnMenuItemClick(object sender, EventArgs e)
		{
			object[] array = (sender as ToolStripItem).Tag as object[];
			PdfVisualOutlineItem pdfVisualOutlineItem = array[0] as PdfVisualOutlineItem;
			string text = array[1] as string;
			// Slot 2 is the payload: a Color for colour items, a PdfOutlineItemVisualStyle for
			// style items, and null otherwise. A command matching none of the keys does nothing.
			object obj = array[2];
			if (!(text == DatabaseDesigner.ConnectActivity(6046)))
			{
				if (!(text == DatabaseDesigner.ConnectActivity(6418)))
				{
					if (!(text == DatabaseDesigner.ConnectActivity(6106)))
					{
						if (!(text == DatabaseDesigner.ConnectActivity(6139)))
						{
							if (!(text == DatabaseDesigner.ConnectActivity(6457)))
							{
								return;
							}
							this.outlineView.IncreaseSelection(pdfVisualOutlineItem);
							return;
						}
						else
						{
							// The unboxing cast needs the payload to be a
							// PdfOutlineItemVisualStyle, which AddVisualStyleItem always supplies.
							PdfOutlineItemVisualStyle pdfOutlineItemVisualStyle = (PdfOutlineItemVisualStyle)obj;
							pdfVisualOutlineItem.VisualStyle = pdfOutlineItemVisualStyle;
						}
					}
					else
					{
						Color color = (Color)obj;
						// Only red, green and blue carry over; alpha is dropped.
						pdfVisualOutlineItem.Color = new PdfRgbColor((byte)color.R, (byte)color.G, (byte)color.B);
						return;
					}
				}
				else
				{
					this.outlineView.EditDatabase(pdfVisualOutlineItem);
				}
			}
			else
			{
				MenuSerializer menuSerializer = new MenuSerializer();
				// The MenuSerializer gets a looked-up title and, when the view has a loaded
				// document, a go-to action pointing at the page the document view currently shows.
				menuSerializer.Title = DatabaseDesigner.ConnectActivity(6492);
				if (this.outlineView.DocumentView != null && this.outlineView.DocumentView.Document != null)
				{
					PdfPageDirectDestination pdfPageDirectDestination = new PdfPageDirectDestination();
					// PageNumber is used directly as the index into Pages.
					pdfPageDirectDestination.Page = this.outlineView.DocumentView.Document.Pages[this.outlineView.DocumentView.PageNumber].Page;
					PdfGoToAction action = new PdfGoToAction
					{
						Destination = pdfPageDirectDestination
					};
					menuSerializer.Action = action;
				}
				// The entry from the tag, which may be null, is passed along with the prepared
				// MenuSerializer.
				this.outlineView.OrderEditor(pdfVisualOutlineItem, menuSerializer);
				return;
			}
		}

		private Bitmap LoadImage(string imageName)
		{
			string text;
			// Resource-name suffix by scale band: below 149, 149 to 198, and 199 or above; a scale
			// of 150 picks the middle band.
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
				// The dpi comes from integer arithmetic on the scale: 150 gives 96*150/100 = 144.
				float num = (float)(96 * this.dpiScale / 100);
				using (Image image = Image.FromStream(manifestResourceStream))
				{
					// Copying into a new Bitmap gives a result whose pixels no longer depend on
					// the stream, which the using block closes on return.
					bitmap = new Bitmap(image);
				}
				bitmap.SetResolution(num, num);
			}
			return bitmap;
		}

		private const string OutlineItemAdd = "OutlineItemAdd";

		private const string OutlineItemEdit = "OutlineItemEdit";

		private const string OutlineItemDelete = "OutlineItemDelete";

		private const string OutlineItemColor = "OutlineItemColor";

		private const string OutlineItemVisualStyle = "OutlineItemVisualStyle";

		private const string OutlineItemVisualStyleBold = "OutlineItemVisualStyleBold";

		private const string OutlineItemVisualStyleItalic = "OutlineItemVisualStyleItalic";

		private const string OutlineItemVisualStyleBoldItalic = "OutlineItemVisualStyleBoldItalic";

		private const string OutlineItemVisualStyleRegular = "OutlineItemVisualStyleRegular";

		private const string OutlineItemTextEdit = "OutlineItemTextEdit";

		/// <summary>
		/// The entry the menu was opened on, or null; it is copied into every item's tag.
		/// </summary>
		private PdfVisualOutlineItem outlineItem;

		private PdfDocumentOutlineView outlineView;

		/// <summary>
		/// Display scale in percent, 100 meaning 96 dpi, set by DisconnectFile.
		/// </summary>
		private int dpiScale;
	}
}
