/*
 * Image-only menu item that paints its own background, selection highlight, submenu arrow and
 * icon. Image scaling is turned off, so the icon is drawn at its own pixel size.
 */
using System.Windows.Forms;
using System.Drawing;

namespace MivaFen.View.Win
{
    class EmulatorDesigner : ToolStripMenuItem
    {
        private bool arrowsOnLeft;

        internal EmulatorDesigner()
            : base()
        {
            this.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.ImageScaling = ToolStripItemImageScaling.None;
        }

        internal EmulatorDesigner(bool arrowsOnLeft)
            : this()
        {
            this.arrowsOnLeft = arrowsOnLeft;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(this.BackColor);

            // A selected item gets a very light highlight box inset 2 pixels on each side, with a
            // highlight-colored border.
            if (this.Selected)
            {
                Rectangle rc = new Rectangle(e.ClipRectangle.Left + 2, e.ClipRectangle.Top, e.ClipRectangle.Width - 4, e.ClipRectangle.Height - 1);
                using (SolidBrush sbr = new SolidBrush(ControlPaint.LightLight(ControlPaint.LightLight(SystemColors.MenuHighlight))))
                {
                    e.Graphics.FillRectangle(sbr, rc);
                }
                e.Graphics.DrawRectangle(SystemPens.MenuHighlight, rc);
            }

            // Without arrowsOnLeft, the image takes the left three quarters and the arrow takes
            // the rest. With it, the image takes the full width and the arrow area is zero wide.
            int imageAreaWidth = this.arrowsOnLeft ? e.ClipRectangle.Width : (3 * e.ClipRectangle.Width / 4);
            int arrowAreaWidth = e.ClipRectangle.Width - imageAreaWidth;
            if (this.HasDropDownItems)
            {
                Rectangle rcArrowArea = new Rectangle(e.ClipRectangle.X + imageAreaWidth, e.ClipRectangle.Top,
                    arrowAreaWidth, e.ClipRectangle.Height);
                this.Owner.Renderer.DrawArrow(new ToolStripArrowRenderEventArgs(e.Graphics, this, rcArrowArea, SystemColors.MenuText, ArrowDirection.Right));
            }

            // x is the vertical offset and y the horizontal one. For a 40-pixel-wide item with a
            // 16-pixel icon and no arrowsOnLeft, the image area is 30, the arrow area is 10, and y
            // = (30 + 3 - 16) / 2 = 8.
            int x = (e.ClipRectangle.Height - this.Image.Height) / 2;
            int y = (imageAreaWidth + arrowAreaWidth / 3 - this.Image.Width) / 2;

            e.Graphics.DrawImageUnscaled(this.Image, y, x);
        }
    }
}
