/*
 * A menu item that shows a colour swatch: OnPaint fills an inset rectangle with the colour given
 * to the constructor, over the base highlight when selected.
 */
using System.Windows.Forms;
using System.Drawing;

namespace MivaFen.View.Win
{
    internal class FormCollection : ToolStripMenuItem
    {
        Color color;

        internal FormCollection(Color color)
        {
            this.color = color;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!this.Selected)
            {
                e.Graphics.Clear(this.BackColor);
            }

            using (SolidBrush p = new SolidBrush(color))
            {
                // For a 40×20 clip rectangle at the origin this fills x 5, y 2, width 31, height
                // 16, leaving margins of 5 px left, 4 px right and 2 px top and bottom.
                e.Graphics.FillRectangle(p, e.ClipRectangle.Left + 5, e.ClipRectangle.Top + 2, e.ClipRectangle.Width - 9, e.ClipRectangle.Height - 4);
            }
        }
    }

}
