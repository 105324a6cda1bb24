/*
 * Menu item that shows its integer value as a percentage, such as 150%, in dark gray, left-aligned
 * 3 pixels in and vertically centered.
 */
using System.Windows.Forms;
using System.Drawing;

namespace MivaFen.View.Win
{
    class ToolbarFactory : ToolStripMenuItem
    {
        private int value;

        internal ToolbarFactory(int value)
        {
            this.value = value;
            // DisplayStyle None keeps the base from drawing text or an image, so the percentage
            // drawn in OnPaint is the only label.
            this.DisplayStyle = ToolStripItemDisplayStyle.None;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (!this.Selected)
            {
                e.Graphics.Clear(this.BackColor);
            }

            Rectangle cr = e.ClipRectangle;
            cr.X += 3;
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(32, 32, 32)))
            {
                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Near;
                sf.LineAlignment = StringAlignment.Center;

                e.Graphics.DrawString(string.Format("{0}%", this.value), SystemFonts.MenuFont, brush, cr, sf);
            }
        }
    }
}
