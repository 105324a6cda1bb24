/*
 * A menu item that paints a solid colour swatch over its area.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MivaFen.View.Win
{
	internal class FormResolver : ToolStripMenuItem
	{
		internal FormResolver(Color color)
		{
			this.color = color;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// Clearing only when not selected keeps the base selection highlight around the
			// swatch; a 100x22 area at (0,0) gets a 91x18 swatch at (5,2).
			if (!base.Selected)
			{
				e.Graphics.Clear(base.BackColor);
			}
			using (SolidBrush solidBrush = new SolidBrush(this.color))
			{
				e.Graphics.FillRectangle(solidBrush, e.ClipRectangle.Left + 5, e.ClipRectangle.Top + 2, e.ClipRectangle.Width - 9, e.ClipRectangle.Height - 4);
			}
		}

		private Color color;
	}
}
