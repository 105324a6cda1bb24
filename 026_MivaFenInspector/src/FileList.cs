/*
 * Menu item whose only content is one fixed label, looked up by numeric key and drawn in black,
 * centred both ways in the clip rectangle.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
	internal class FileList : ToolStripMenuItem
	{
		internal FileList() : base()
		{
		}
		
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (this.Selected)
			{
				// Clearing with BackColor after the base paint removes the selection highlight.
				e.Graphics.Clear(this.BackColor);
			}

			using (var br = new SolidBrush(Color.FromArgb(0, 0, 0)))
			{
				var sf = new StringFormat();
				sf.Alignment = StringAlignment.Center;
				sf.LineAlignment = StringAlignment.Center;
				e.Graphics.DrawString(IconConverterContextEditor.NavigateXmlFile(21204), SystemFonts.MenuFont, br, e.ClipRectangle, sf);
			}
		}
	}
}
