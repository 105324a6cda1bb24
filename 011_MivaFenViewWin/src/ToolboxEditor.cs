/*
 * Menu item that paints its own label, "&Page " followed by the stored page number, left-aligned 3
 * pixels in and vertically centered in dark gray.
 */
using System.Windows.Forms;
using System.Drawing;

namespace MivaFen.View.Win
{
    internal class ToolboxEditor : ToolStripMenuItem
    {
        int pageNumber;

        internal ToolboxEditor(int pageNumber)
        {
            this.pageNumber = pageNumber;

            // With DisplayStyle None the base draws no text or image, so the custom label is the
            // only content.
            DisplayStyle = ToolStripItemDisplayStyle.None;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Clearing only unselected items lets a selected one keep the renderer's highlight
            // under the label.
            if (this.Selected == false)
                e.Graphics.Clear(this.BackColor);

            Rectangle rect = e.ClipRectangle;
            rect.X = rect.X + 3;

            using (SolidBrush buttonTextBrush = new SolidBrush(Color.FromArgb(32, 32, 32)))
            {
                StringFormat stringFormat = new StringFormat();
                stringFormat.Alignment = StringAlignment.Near;
                stringFormat.LineAlignment = StringAlignment.Center;

                e.Graphics.DrawString(string.Format("&Page " + "{0}", pageNumber), SystemFonts.MenuFont, buttonTextBrush, rect, stringFormat);
            }
        }
    }
}
