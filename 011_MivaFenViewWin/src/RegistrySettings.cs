/*
 * Menu item that shows a colour swatch: after the base paint it fills a rectangle in the stored
 * colour, inset 5 pixels on the left, 4 on the right, and 2 at the top and bottom.
 */
using System.Windows.Forms;
using System.Drawing;

namespace MivaFen.View.Win
{
    internal class RegistrySettings : ToolStripMenuItem
    {
        Color color;

        internal RegistrySettings(Color color)
        {
            this.color = color;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Base output is cleared unless the item is selected, so a selected swatch keeps the
            // highlight around its edges.
            if (this.Selected == false)
                e.Graphics.Clear(this.BackColor);

            using (SolidBrush brush = new SolidBrush(color))
            {
                e.Graphics.FillRectangle(brush, new Rectangle(e.ClipRectangle.Left + 5, e.ClipRectangle.Top + 2, e.ClipRectangle.Width - 9, e.ClipRectangle.Height - 4));
            }
        }
    }
}
