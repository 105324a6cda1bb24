/*
 * Menu item that paints its own label, "Page &ID: " followed by the stored page number,
 * left-aligned and vertically centered in dark gray.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing;

namespace MivaFen.View.Win
{
    internal class ContextToken : ToolStripMenuItem
    {
        int pageNumber;

        internal ContextToken(int pageNumber)
        {
            this.pageNumber = pageNumber;

            // DisplayStyle None keeps the base item from drawing text or an image, so only the
            // custom label appears.
            DisplayStyle = ToolStripItemDisplayStyle.None;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // When the item is not selected, the base output is wiped to the back color; a
            // selected item keeps the renderer's highlight under the label.
            if (this.Selected == false)
                e.Graphics.Clear(this.BackColor);

            Rectangle rect = e.ClipRectangle;
            // Shifts the text 3 pixels right of the clip edge.
            rect.X = rect.X + 3;

            using (SolidBrush buttonTextBrush = new SolidBrush(Color.FromArgb(32, 32, 32)))
            {
                StringFormat stringFormat = new StringFormat();
                stringFormat.Alignment = StringAlignment.Near;
                stringFormat.LineAlignment = StringAlignment.Center;

                e.Graphics.DrawString(string.Format("Page &ID: " + "{0}", pageNumber), SystemFonts.MenuFont, buttonTextBrush, rect, stringFormat);
            }
        }
    }
}
