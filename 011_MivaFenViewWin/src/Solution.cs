/*
 * A menu item that previews a line dash style by drawing a sample line across its area.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MivaFen.View.Win
{
	internal class Solution : ToolStripMenuItem
	{
		internal Solution(DashStyle dashStyle)
		{
			this.dashStyle = dashStyle;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (!base.Selected)
			{
				e.Graphics.Clear(base.BackColor);
			}
			Pen pen = new Pen(Color.FromArgb(96, 96, 96), 2f);
			try
			{
				pen.DashStyle = this.dashStyle;
				// The 2 px grey line runs from 5 px inside the left edge to 5 px inside the right
				// edge, at half the clip height; the pen is disposed in finally.
				e.Graphics.DrawLine(pen, e.ClipRectangle.Left + 5, e.ClipRectangle.Height / 2, e.ClipRectangle.Right - 5, e.ClipRectangle.Height / 2);
			}
			finally
			{
				if (pen != null)
				{
					((IDisposable)pen).Dispose();
				}
			}
		}

		private DashStyle dashStyle;
	}
}
