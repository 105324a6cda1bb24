/*
 * Menu item that previews a dash style: it draws a 2 pixel gray horizontal line in the stored
 * style across the item, 5 pixels in from each side.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing;

namespace MivaFen.View.Win
{
    internal class StreamToken : ToolStripMenuItem
    {
        DashStyle dashStyle;

        internal StreamToken(DashStyle dashStyle)
        {
            this.dashStyle = dashStyle;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (this.Selected == false)
                e.Graphics.Clear(this.BackColor);

            using (Pen pen = new Pen(Color.FromArgb(96, 96, 96), 2))
            {
                pen.DashStyle = dashStyle;
                // The y position is half the clip height, measured from zero rather than from the
                // clip's top.
                e.Graphics.DrawLine(pen, e.ClipRectangle.Left + 5, e.ClipRectangle.Height / 2, e.ClipRectangle.Right - 5, e.ClipRectangle.Height / 2);
            }
        }
    }
}
