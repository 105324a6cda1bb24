/*
 * Menu item that previews a line dash style as a 2-pixel gray line across the item, inset 5 pixels
 * at each end and placed at half the clip height. The background is cleared unless the item is
 * selected, so the base highlight shows only on the selected item.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MivaFen.View.Win
{
    class StreamSet : ToolStripMenuItem
    {
        private System.Drawing.Drawing2D.DashStyle dashStyle;

        internal StreamSet(System.Drawing.Drawing2D.DashStyle dashStyle)
        {
            this.dashStyle = dashStyle;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (!this.Selected)
            {
                e.Graphics.Clear(this.BackColor);
            }

            using (Pen pen = new Pen(Color.FromArgb(96, 96, 96), 2))
            {
                pen.DashStyle = this.dashStyle;
                e.Graphics.DrawLine(pen, e.ClipRectangle.Left + 5, e.ClipRectangle.Height / 2,
                    e.ClipRectangle.Right - 5, e.ClipRectangle.Height / 2);
            }
        }
    }
}
