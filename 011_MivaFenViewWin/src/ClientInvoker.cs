/*
 * A menu item that paints its own label: a format string obtained from
 * DatabaseDesigner.NavigateActivity(4774) with the page index substituted. The label is drawn in
 * dark grey with the menu font, left-aligned with a 3-pixel inset and vertically centred in the
 * clip rectangle.
 */
using System.Windows.Forms;
using System.Drawing;

namespace MivaFen.View.Win
{
    internal class ClientInvoker : ToolStripMenuItem
    {
        int pageIndex;

        internal ClientInvoker(int pageIndex)
        {
            this.pageIndex = pageIndex;
            // With DisplayStyle None the base paint draws no text or image, so OnPaint's own
            // DrawString is the only label shown.
            this.DisplayStyle = ToolStripItemDisplayStyle.None;
        }

        protected override void OnPaint(PaintEventArgs pEvent)
        {
            base.OnPaint(pEvent);

            // The base paint has already drawn the background; clearing it when unselected leaves
            // the hover highlight only on the selected item.
            if (!this.Selected)
            {
                pEvent.Graphics.Clear(this.BackColor);
            }

            Rectangle infoRect = pEvent.ClipRectangle;
            infoRect.X += 3;

            using (SolidBrush brush = new SolidBrush(Color.FromArgb(32, 32, 32)))
            {
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Near;
                format.LineAlignment = StringAlignment.Center;

                pEvent.Graphics.DrawString(string.Format(DatabaseDesigner.NavigateActivity(4774), pageIndex), SystemFonts.MenuFont, brush, infoRect, format);
            }
        }
    }

}
