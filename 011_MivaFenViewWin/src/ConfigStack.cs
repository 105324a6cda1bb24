/*
 * A menu item that, after the standard item painting, draws a 2-pixel gray line across its clip
 * area in the dash style given to its constructor.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace MivaFen.View.Win
{
	internal class ConfigStack : ToolStripMenuItem
	{
		private DashStyle dash_style;
		internal ConfigStack(DashStyle dash_style)
		{
			this.dash_style = dash_style;
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// Unless the item is hovered, the standard painting is wiped to the back color so that
			// only the line shows.
			if (this.Selected == false)
				e.Graphics.Clear(this.BackColor);
			Pen line_pen = new Pen(Color.FromArgb(96,96,96), 2);
			try
			{
				line_pen.DashStyle = this.dash_style;
				e.Graphics.DrawLine(
					line_pen, e.ClipRectangle.Left + 5, e.ClipRectangle.Height / 2,
					e.ClipRectangle.Right - 5, e.ClipRectangle.Height / 2);
			}
			finally
			{
                if (line_pen != null) line_pen.Dispose();
			}

		}
	}

}
