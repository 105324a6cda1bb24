/*
 * Menu item that draws a fixed message count itself. DisplayStyle None suppresses the item's own
 * text and image, and OnPaint then writes the count line, vertically centred and shifted 3 pixels
 * right within the clip rectangle.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
namespace MivaFen.View.Win
{
	class MessageCountMenuItem : System.Windows.Forms.ToolStripMenuItem
	{
		private int messageCount;
		internal MessageCountMenuItem(int messageCount) : 
				base()
		{
			this.messageCount = messageCount;
			this.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.None;
		}
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			base.OnPaint(e);
			// Clearing only when the item is unselected keeps the base selection highlight behind
			// the text.
			if (!this.Selected)
			{
				e.Graphics.Clear(this.BackColor);
			}
			Rectangle layoutRect = e.ClipRectangle;
			layoutRect.X += 3;
			using (SolidBrush foreBrush = new SolidBrush(Color.FromArgb(32, 32, 32)))
			{
				StringFormat format = new StringFormat();
				format.Alignment = StringAlignment.Near;
				format.LineAlignment = StringAlignment.Center;
				e.Graphics.DrawString(String.Format("Number of page view messages: {0}", this.messageCount), SystemFonts.MenuFont, foreBrush, layoutRect, format);
			}
		}
	}
}
