/*
 * Builds the per-page context menu and the custom-painted tool strip items used with it.
 * AttachStream records the view, page and zoom, then adds image-only items whose icons are
 * embedded resources chosen by zoom band. Every item stores its page and a name key in Tag, and
 * one shared Click handler, TestStream, dispatches on that key to rotate the page or pass it to
 * the view. The other classes are menu items and a text box that paint their own text, images or
 * selection highlight.
 */
namespace MivaFen.View.Win
{
	using System;
	using System.Drawing;

	using System.IO;
	using System.Reflection;

	using System.Windows.Forms;

	using MivaFen.Annotations;

	class MemoryDictionary
	{
		#region Private Constants

		private const string rotate90CWItemName = "Rotate90CW";
		private const string rotate90CCWItemName = "Rotate90CCW";
		private const string deletePageItemName = "Delete";

		#endregion

		#region Private Fields

		private PdfVisualPage releasedPage;
		private PdfDocumentView pdfDocumentView;

		private int zoomPercent;

		#endregion

		public MemoryDictionary()
		{
		}

		#region Internal Methods

		/// <summary>
		/// Stores its arguments in fields first, because the item builders read releasedPage and
		/// ExitNode reads zoomPercent. It returns a new menu on each call; the third item is added
		/// only when the view's BuildActivator holds more than one entry.
		/// </summary>
		internal ContextMenuStrip AttachStream(PdfDocumentView pdfDocumentView, PdfVisualPage releasedPage, int zoomPercent)
		{
			this.zoomPercent = zoomPercent;
			this.pdfDocumentView = pdfDocumentView;
			this.releasedPage = releasedPage;

			ContextMenuStrip contextMenuStrip = new ContextMenuStrip();

			contextMenuStrip.ShowCheckMargin = false;
			contextMenuStrip.ShowImageMargin = true;

			this.EditOptions(contextMenuStrip);
			this.JoinPage(contextMenuStrip);

			if (pdfDocumentView.BuildActivator.Count > 1)
			{
				this.QuotePage(contextMenuStrip);
			}

			return contextMenuStrip;
		}

		#endregion

		#region Private Methods

		private void EditOptions(ContextMenuStrip contextMenuStrip)
		{
			AssemblyEventArgs rotate90CWItem = new AssemblyEventArgs();
			rotate90CWItem.Image = this.ExitNode(NetworkStack.RebuildFunction(5357));
			rotate90CWItem.Click += new EventHandler(this.TestStream);
			// Tag layout is [page, name key, null]; TestStream reads index 0 as the page and index
			// 1 as the key, which must be the same string passed to ExitNode for the icon.
			rotate90CWItem.Tag = new object[] { this.releasedPage, NetworkStack.RebuildFunction(5357), null };
			int index = contextMenuStrip.Items.Add(rotate90CWItem);
		}

		private void JoinPage(ContextMenuStrip contextMenuStrip)
		{
			AssemblyEventArgs rotate90CCWItem = new AssemblyEventArgs();
			rotate90CCWItem.Image = this.ExitNode(NetworkStack.RebuildFunction(5378));
			rotate90CCWItem.Click += new EventHandler(this.TestStream);
			rotate90CCWItem.Tag = new object[] { this.releasedPage, NetworkStack.RebuildFunction(5378), null };
			int index = contextMenuStrip.Items.Add(rotate90CCWItem);
		}

		private void QuotePage(ContextMenuStrip contextMenuStrip)
		{
			AssemblyEventArgs deletePageItem = new AssemblyEventArgs();
			deletePageItem.Image = this.ExitNode(NetworkStack.RebuildFunction(3859));
			deletePageItem.Click += new EventHandler(this.TestStream);
			deletePageItem.Tag = new object[] { this.releasedPage, NetworkStack.RebuildFunction(3859), null };
			int index = contextMenuStrip.Items.Add(deletePageItem);
		}

		private void TestStream(object sender, EventArgs e)
		{
			// Identifies the clicked item by comparing its Tag key with the same RebuildFunction
			// results used when the items were built.
			object[] tags = (sender as ToolStripItem).Tag as object[];
			PdfVisualPage page = tags[0] as PdfVisualPage;
			string name = tags[1] as string;

			if (name == NetworkStack.RebuildFunction(5357))
			{
				// rotate clock wise
				int rotate = page.Rotation + 90;
				// Wraps to stay within 0..359, e.g. 270 + 90 = 360 becomes 0; a single subtraction
				// is enough only if Rotation already lies in that range.
				if (rotate >= 360)
				{
					rotate -= 360;
				}

				page.Rotation = rotate;
			}
			else if (name == NetworkStack.RebuildFunction(5378))
			{
				// rotate counter clock wise
				int rotate = page.Rotation - 90;
				// Wraps negative results, e.g. 0 - 90 = -90 becomes 270.
				if (rotate < 0)
				{
					rotate += 360;
				}

				page.Rotation = rotate;
			}
			else if (name == NetworkStack.RebuildFunction(3859))
			{
				// The page is handed to the view's AllocateProcess rather than being changed here.
				this.pdfDocumentView.AllocateProcess(page);
			}
		}

		/// <summary>
		/// Builds the resource name as prefix + name + zoom postfix + suffix. It loads that
		/// embedded image and returns a bitmap whose DPI metadata follows the zoom.
		/// </summary>
		private Bitmap ExitNode(string name)
		{
			string postfix = NetworkStack.RebuildFunction(5212);

			// Three zoom bands: below 149, 149 to 198, and 199 or more.
			if (this.zoomPercent < 149)
			{
				postfix = NetworkStack.RebuildFunction(5212);
			}
			else if (this.zoomPercent < 199)
			{
				postfix = NetworkStack.RebuildFunction(5219);
			}
			else
			{
				postfix = NetworkStack.RebuildFunction(5226);
			}

			name = name + postfix + NetworkStack.RebuildFunction(5233);

			Assembly currentExecutionEntryPoint = Assembly.GetExecutingAssembly();

			using (Stream stream = currentExecutionEntryPoint.GetManifestResourceStream(NetworkStack.RebuildFunction(5242) + name))
			{
				// 96 * zoomPercent / 100 is computed in integer arithmetic before conversion to
				// float, so zoom 133 gives 12768 / 100 = 127, not 127.68.
				float resolution = 96 * this.zoomPercent / 100;
				Bitmap bitmap;
				using (Image image = Image.FromStream(stream))
				{
					// Copies the image into an independent Bitmap so that the image and its
					// resource stream can be disposed here; a bitmap created with Image.FromStream
					// needs its stream to stay open.
					bitmap = new Bitmap(image);
				}
				bitmap.SetResolution(resolution, resolution);

				return bitmap;
			}
		}

		#endregion
	}

	/// <summary>
	/// Menu item that shows nothing through the base rendering (DisplayStyle None) and draws its
	/// own formatted page-number text, left-aligned 3 pixels in and vertically centred.
	/// </summary>
	class StreamConverter : ToolStripMenuItem
	{
		private int pageNumber;

		internal StreamConverter(int pageNumber)
		{
			this.pageNumber = pageNumber;
			this.DisplayStyle = ToolStripItemDisplayStyle.None;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// When the item is not selected, erases what base painting drew; when it is selected,
			// the highlight is kept under the text.
			if (!this.Selected)
			{
				e.Graphics.Clear(this.BackColor);
			}

			Rectangle rectangle = e.ClipRectangle;
			rectangle.X += 3;

			using (SolidBrush solidBrush = new SolidBrush(Color.FromArgb(32, 32, 32)))
			{
				StringFormat stringFormat = new StringFormat();
				stringFormat.Alignment = StringAlignment.Near;
				stringFormat.LineAlignment = StringAlignment.Center;
				e.Graphics.DrawString(string.Format(NetworkStack.RebuildFunction(5401), this.pageNumber), SystemFonts.MenuFont, solidBrush, rectangle, stringFormat);
			}
		}
	}
	/// <summary>
	/// Tool strip text box bound to an annotation; it edits Contents only when the annotation is a
	/// PdfMarkupAnnotation and ignores other kinds.
	/// </summary>
	class MemoryStack : ToolStripTextBox
	{
        private PdfAnnotation annotation;

        internal MemoryStack(PdfAnnotation annotation)
        {
            this.annotation = annotation;
            PdfMarkupAnnotation validator = annotation as PdfMarkupAnnotation;
            if (validator != null)
            {
                this.TextBox.Text = validator.Contents;
            }
        }

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			if (!this.Selected)
			{
				e.Graphics.Clear(this.BackColor);
			}
		}

		/// <summary>
		/// Writes the edited text back only when focus leaves, so the annotation does not change
		/// while typing.
		/// </summary>
		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
            PdfMarkupAnnotation validator = annotation as PdfMarkupAnnotation;
			if (validator != null)
			{
				validator.Contents = this.TextBox.Text;
			}
		}
	}
	/// <summary>
	/// Menu item that draws one fixed string centred in its area, over a cleared background unless
	/// selected.
	/// </summary>
	class ToolboxSerializer : ToolStripMenuItem
	{
		internal ToolboxSerializer()
		{
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			if (!this.Selected)
			{
				e.Graphics.Clear(this.BackColor);
			}

			using (SolidBrush solidBrush = new SolidBrush(Color.FromArgb(32, 32, 32)))
			{
				StringFormat stringFormat = new StringFormat();
				stringFormat.Alignment = StringAlignment.Center;
				stringFormat.LineAlignment = StringAlignment.Center;
				e.Graphics.DrawString(NetworkStack.RebuildFunction(5408), SystemFonts.MenuFont, solidBrush, e.ClipRectangle, stringFormat);
			}
		}
	}
	/// <summary>
	/// Image-only menu item that paints its own light highlight box when selected, the icon, and a
	/// submenu arrow when it has drop-down items; Image must be set before it paints.
	/// </summary>
	class AssemblyEventArgs : ToolStripMenuItem
	{
		private bool largeItems;

        internal AssemblyEventArgs()
		{
			this.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.ImageScaling = ToolStripItemImageScaling.None;
		}

		internal AssemblyEventArgs(bool largeItems) : this()
		{
			this.largeItems = largeItems;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.Clear(this.BackColor);

			if (this.Selected)
			{
				Rectangle rectangle = new Rectangle(e.ClipRectangle.Left + 2, e.ClipRectangle.Top, e.ClipRectangle.Width - 4, e.ClipRectangle.Height - 1);

				using (SolidBrush solidBrush = new SolidBrush(ControlPaint.LightLight(ControlPaint.LightLight(SystemColors.MenuHighlight))))
				{
					e.Graphics.FillRectangle(solidBrush, rectangle);
				}
				e.Graphics.DrawRectangle(SystemPens.MenuHighlight, rectangle);
			}

			// Without largeItems, the icon area is three quarters of the width and the arrow gets
			// the rest; e.g. width 40 gives an icon area of 30 and an arrow strip of 10 starting
			// at X + 30.
			int width = this.largeItems ? e.ClipRectangle.Width : 3 * e.ClipRectangle.Width / 4;
			int arrowWidth = e.ClipRectangle.Width - width;

			if (this.HasDropDownItems)
			{
				Rectangle rect = new Rectangle(e.ClipRectangle.X + width, e.ClipRectangle.Top, arrowWidth, e.ClipRectangle.Height);

				this.Owner.Renderer.DrawArrow(new ToolStripArrowRenderEventArgs(e.Graphics, this, rect, SystemColors.MenuText, ArrowDirection.Right));
			}

			int topOffset = (e.ClipRectangle.Height - this.Image.Height) / 2;
			// Centres the icon in the icon area plus a third of the arrow strip; with width 40 and
			// a 16-pixel icon, (30 + 3 - 16) / 2 = 8.
			int leftOffset = (width + arrowWidth / 3 - this.Image.Width) / 2;

			e.Graphics.DrawImageUnscaled(this.Image, leftOffset, topOffset);
		}
	}
	/// <summary>
	/// Same layout as StreamConverter, drawing the number with a different format string.
	/// </summary>
	class OutlineTree : ToolStripMenuItem
	{
		private int pageNumber;

		internal OutlineTree(int pageNumber)
		{
			this.pageNumber = pageNumber;
			this.DisplayStyle = ToolStripItemDisplayStyle.None;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			if (!this.Selected)
			{
				e.Graphics.Clear(this.BackColor);
			}

			Rectangle rectangle = e.ClipRectangle;
			rectangle.X += 3;

			using (SolidBrush solidBrush = new SolidBrush(Color.FromArgb(32, 32, 32)))
			{
				StringFormat stringFormat = new StringFormat();
				stringFormat.Alignment = StringAlignment.Near;
				stringFormat.LineAlignment = StringAlignment.Center;
				e.Graphics.DrawString(string.Format(NetworkStack.RebuildFunction(4696), this.pageNumber), SystemFonts.MenuFont, solidBrush, rectangle, stringFormat);
			}
		}
	}
}
