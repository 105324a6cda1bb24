/*
 * Menu item that shows only text: a format string looked up by numeric key, with the zoom passed
 * at construction filled in, drawn in black over the default painting.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
	internal class AssistantScope : ToolStripMenuItem
	{
		internal AssistantScope(int zoom) : base()
		{
			this.zoom = zoom;
			this.DisplayStyle = ToolStripItemDisplayStyle.Text; // don't include image
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (this.Selected)
			{
				e.Graphics.Clear(this.BackColor);
			}

			// Shifts the label 5 pixels right but keeps the width, so the text box overruns the
			// clip by 5 pixels.
			var t = e.ClipRectangle;
			t.X += 5;

			using (var br = new SolidBrush(Color.FromArgb(0, 0, 0)))
			{
				var sf = new StringFormat();
				sf.Alignment = StringAlignment.Near;
				sf.LineAlignment = StringAlignment.Center;
				e.Graphics.DrawString(string.Format(IconConverterContextEditor.NavigateXmlFile(21197), zoom), SystemFonts.MenuFont, br, t, sf);
			}
		}

		private int zoom;
	}
}
