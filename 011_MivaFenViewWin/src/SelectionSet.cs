/*
 * A menu item that shows its integer value as text through a looked-up format string, drawn in
 * dark grey.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MivaFen.View.Win
{
	internal class SelectionSet : ToolStripMenuItem
	{
		internal SelectionSet(int value)
		{
			this.value = value;
			// DisplayStyle None stops the base class from drawing its own text or image, so only
			// the string drawn in OnPaint shows.
			this.DisplayStyle = ToolStripItemDisplayStyle.None;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (!base.Selected)
			{
				e.Graphics.Clear(base.BackColor);
			}
			Rectangle clipRectangle = e.ClipRectangle;
			// The text starts 3 px right of the item's left edge and is centred vertically.
			clipRectangle.X += 3;
			using (SolidBrush solidBrush = new SolidBrush(Color.FromArgb(32, 32, 32)))
			{
				StringFormat stringFormat = new StringFormat();
				stringFormat.Alignment = StringAlignment.Near;
				stringFormat.LineAlignment = StringAlignment.Center;
				e.Graphics.DrawString(string.Format(DatabaseDesigner.ConnectActivity(5394), this.value), SystemFonts.MenuFont, solidBrush, clipRectangle, stringFormat);
			}
		}

		private int value;
	}
}
