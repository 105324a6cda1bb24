/*
 * A menu item that paints one fixed looked-up string in dark grey, centred both ways over its
 * area.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MivaFen.View.Win
{
	internal class SymbolTree : ToolStripMenuItem
	{
		internal SymbolTree()
		{
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// Clearing only when unselected leaves the base class's selection highlight visible
			// behind the text.
			if (!base.Selected)
			{
				e.Graphics.Clear(base.BackColor);
			}
			using (SolidBrush solidBrush = new SolidBrush(Color.FromArgb(32, 32, 32)))
			{
				StringFormat stringFormat = new StringFormat();
				stringFormat.Alignment = StringAlignment.Center;
				stringFormat.LineAlignment = StringAlignment.Center;
				e.Graphics.DrawString(DatabaseDesigner.ConnectActivity(6547), SystemFonts.MenuFont, solidBrush, e.ClipRectangle, stringFormat);
			}
		}
	}
}
