/*
 * Three owner-drawn menu items. Each one clears its background when not selected, then paints its
 * own content. One draws a formatted page number left-aligned, one fills a swatch with a given
 * color, and one draws a fixed centered text.
 */
using System.Windows.Forms;
using System.Drawing;

namespace MivaFen.View.Win
{
    internal class RegistryDesigner : ToolStripMenuItem
    {
        int pageNumber;

        internal RegistryDesigner(int pageNumber)
        {
            this.pageNumber = pageNumber;
            // DisplayStyle None keeps the base item from painting its own text or image, so only
            // the OnPaint drawing shows.
            this.DisplayStyle = ToolStripItemDisplayStyle.None;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Clearing to BackColor only when not selected keeps the highlight that the base paint
            // draws for a selected item.
            if (!Selected)
            {
                e.Graphics.Clear(BackColor);
            }

            Rectangle r = e.ClipRectangle;
            r.X += 3;

            using (SolidBrush brush = new SolidBrush(Color.FromArgb(32, 32, 32)))
            {
                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Near;
                sf.LineAlignment = StringAlignment.Center;

                e.Graphics.DrawString(string.Format(ClientToken.ConnectStream(5361), pageNumber), System.Drawing.SystemFonts.MenuFont, brush, r, sf);
            }
        }
    }

    internal class TeltanexManager : ToolStripMenuItem
    {
        Color backcolor;

        internal TeltanexManager(Color backcolor)
        {
            this.backcolor = backcolor;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!Selected)
            {
                e.Graphics.Clear(BackColor);
            }

            using (SolidBrush brush = new SolidBrush(backcolor))
            {
                // Insets the swatch 5 pixels left, 4 right and 2 top and bottom, so on a 100×20
                // clip the fill is 91×16 at (5,2).
                e.Graphics.FillRectangle(brush, e.ClipRectangle.Left + 5, e.ClipRectangle.Top + 2, e.ClipRectangle.Width - 9, e.ClipRectangle.Height - 4);
            }
        }
    }

    internal class QueueConverter : ToolStripMenuItem
    {
        internal QueueConverter()
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!Selected)
            {
                e.Graphics.Clear(BackColor);
            }

            using (SolidBrush brush = new SolidBrush(Color.FromArgb(32, 32, 32)))
            {
                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;

                e.Graphics.DrawString(ClientToken.ConnectStream(5368), SystemFonts.MenuFont, brush, e.ClipRectangle, sf);
            }
        }
    }

}
