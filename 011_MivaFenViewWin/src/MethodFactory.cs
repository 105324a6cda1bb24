/*
 * Menu item that paints the fixed label "Edit Text ..." in dark gray, centered both ways; the base
 * output is cleared first unless the item is selected.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MivaFen.View.Win
{
    internal class MethodFactory : ToolStripMenuItem
    {
        internal MethodFactory()
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (Selected == false)
                e.Graphics.Clear(BackColor);

            using (SolidBrush buttonTextBrush = new SolidBrush(Color.FromArgb(32, 32, 32)))
            {
                StringFormat stringFormat = new StringFormat();
                stringFormat.Alignment = StringAlignment.Center;
                stringFormat.LineAlignment = StringAlignment.Center;

                // The label is centered in the clip rectangle, so its position follows the area
                // being repainted.
                e.Graphics.DrawString(("Edit Text ..."), SystemFonts.MenuFont, buttonTextBrush, e.ClipRectangle, stringFormat);
            }
        }
    }
}
