/*
 * Menu item that shows only text: a format string fetched by numeric key, with the zoom given at
 * construction filled in, painted in black over the default drawing.
 */
using System.Drawing;
using System.Windows.Forms;
using OSPID = MivaFen.Inspector.IconConverterContextEditor;

namespace MivaFen.Inspector
{
	internal class ProjectType : ToolStripMenuItem
	{
		internal ProjectType(int zoom) : base()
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

			// Moving X by 5 leaves the width unchanged, so the text box runs 5 pixels past the
			// clip's right edge.
			var t = e.ClipRectangle;
			t.X += 5;

			using (var br = new SolidBrush(Color.FromArgb(0, 0, 0)))
			{
				var sf = new StringFormat();
				sf.Alignment = StringAlignment.Near;
				sf.LineAlignment = StringAlignment.Center;
				e.Graphics.DrawString(string.Format(IconConverterContextEditor.NavigateXmlFile(20482), zoom), SystemFonts.MenuFont, br, t, sf);
			}
		}

		private int zoom;
	}
}
