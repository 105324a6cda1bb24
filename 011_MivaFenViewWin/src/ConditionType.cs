/*
 * A menu item whose face previews a dash style. OnPaint draws a 2-pixel dark-grey line in that
 * style across the clip rectangle, 5 pixels in from each side, at half the clip height.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MivaFen.View.Win
{
    internal class ConditionType : ToolStripMenuItem
    {
        System.Drawing.Drawing2D.DashStyle dashStyle;

        internal ConditionType(System.Drawing.Drawing2D.DashStyle dashStyle)
        {
            this.dashStyle = dashStyle;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Clearing only when unselected keeps the base highlight behind the sample line while
            // the item is hovered.
            if (!this.Selected)
            {
                e.Graphics.Clear(this.BackColor);
            }


            using (Pen p = new Pen(Color.FromArgb(96, 96, 96), 2))
            {
                p.DashStyle = dashStyle;
                e.Graphics.DrawLine(p, e.ClipRectangle.Left + 5, e.ClipRectangle.Height / 2, e.ClipRectangle.Right - 5, e.ClipRectangle.Height / 2);
            }
        }
    }

}
