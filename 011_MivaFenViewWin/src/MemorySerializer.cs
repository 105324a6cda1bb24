/*
 * Menu item labeled with the fixed text "P." centered in dark gray. Unless the item is selected,
 * the base rendering is cleared first, so only the selected state keeps the base highlight behind
 * the text.
 */
using System.Windows.Forms;
using System.Drawing;

namespace MivaFen.View.Win
{
    class MemorySerializer : ToolStripMenuItem
    {
        internal MemorySerializer()
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (!this.Selected)
            {
                e.Graphics.Clear(this.BackColor);
            }

            using (SolidBrush brush = new SolidBrush(Color.FromArgb(32, 32, 32)))
            {
                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
                e.Graphics.DrawString("P.", SystemFonts.MenuFont, brush, e.ClipRectangle, sf);
            }
        }
    }
}
