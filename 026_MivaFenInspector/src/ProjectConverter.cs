using System.Drawing;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Colour swatch entry: fills the item with the colour, leaving a 4-pixel border on every side.
	/// </summary>
	internal class ProjectConverter : ToolStripMenuItem
	{
		internal ProjectConverter(Color c) : base()
		{
			this.c = c;
		}
		
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (this.Selected)
			{
				e.Graphics.Clear(this.BackColor);
				// if we don't clean since we don't use image which come with a background already, the background is all black
			}

			using (var br = new SolidBrush(c))
			{
				// Width and height shrink by 8 to keep the 4-pixel inset on both sides.
				e.Graphics.FillRectangle(br, e.ClipRectangle.Left + 4, e.ClipRectangle.Top + 4, e.ClipRectangle.Width - 8, e.ClipRectangle.Height - 8);
			}
		}

		private Color c;
	}
}
