/*
 * Menu item drawn as a 1-pixel grey line in the dash pattern given at construction, spanning the
 * clip's full width at half its height.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
	internal class DriveQueue : ToolStripMenuItem
	{
		internal DriveQueue(DashStyle pattern) : base()
		{
			this.pattern = pattern;
		}
		
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (this.Selected)
			{
				// Clearing after the base paint wipes the selection highlight before the line is
				// drawn.
				e.Graphics.Clear(this.BackColor);
			}

			var pen = new Pen(Color.FromArgb(128, 128, 128), 1f);
			try
			{
				pen.DashStyle = pattern;
				e.Graphics.DrawLine(pen, e.ClipRectangle.Left + 0, e.ClipRectangle.Height / 2, e.ClipRectangle.Right - 0, e.ClipRectangle.Height / 2);
			}
			finally
			{
				pen?.Dispose();
			}
		}

		private DashStyle pattern;
	}
}
