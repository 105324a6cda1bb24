/*
 * A menu item that shows its integer value as text through a looked-up format string, in dark grey
 * at the left of its area.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MivaFen.View.Win
{
	internal class ToolboxLoader : ToolStripMenuItem
	{
		internal ToolboxLoader(int value)
		{
			this.value = value;
			// DisplayStyle None keeps the base class from drawing its own text or image, so only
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
			// The text begins 3 px in from the left edge and is centred vertically; the brush is
			// released in the finally block.
			clipRectangle.X += 3;
			SolidBrush solidBrush = new SolidBrush(Color.FromArgb(32, 32, 32));
			try
			{
				StringFormat stringFormat = new StringFormat();
				stringFormat.Alignment = StringAlignment.Near;
				stringFormat.LineAlignment = StringAlignment.Center;
				e.Graphics.DrawString(string.Format(DatabaseDesigner.ConnectActivity(4337), this.value), SystemFonts.MenuFont, solidBrush, clipRectangle, stringFormat);
			}
			finally
			{
				if (solidBrush != null)
				{
					((IDisposable)solidBrush).Dispose();
				}
			}
		}

		private int value;
	}
}
