/*
 * Image-only menu item used for the icon entries of the context menus. It paints everything
 * itself: the background, the selection highlight, a right arrow when it has a submenu, and its
 * image centered toward the left.
 */
using System.Windows.Forms;
using System.Drawing;

namespace MivaFen.View.Win
{
    internal class OutlineOptions : ToolStripMenuItem
    {
        /// <summary>
        /// When true, the whole width counts as image area and no space is left for the arrow.
        /// </summary>
        bool noimage = false;

        internal OutlineOptions()
        {
            DisplayStyle = ToolStripItemDisplayStyle.Image;
            ImageScaling = ToolStripItemImageScaling.None;
        }

        internal OutlineOptions(bool noimage)
            : this()
        {
            this.noimage = noimage;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The base paint is not called, so nothing from the renderer shows except the arrow
            // drawn below.
            e.Graphics.Clear(BackColor);

            if (Selected)
            {
                // The highlight rectangle is inset 2 pixels on each side and is 1 pixel shorter,
                // so its outline stays inside the clip.
                Rectangle rect = new Rectangle(e.ClipRectangle.Left + 2, e.ClipRectangle.Top, e.ClipRectangle.Width - 4, e.ClipRectangle.Height - 1);

                using (SolidBrush backBrush = new SolidBrush(ControlPaint.LightLight(ControlPaint.LightLight(SystemColors.MenuHighlight))))
                {
                    e.Graphics.FillRectangle(backBrush, rect);
                    e.Graphics.DrawRectangle(SystemPens.MenuHighlight, rect);
                }
            }

            int imageAreaWidth;

            if (noimage)
            {
                imageAreaWidth = e.ClipRectangle.Width;
            }
            else
            {
                // A 40 pixel wide item gives a 30 pixel image area and a 10 pixel arrow area.
                imageAreaWidth = e.ClipRectangle.Width * 3 / 4;
            }

            int arrowAreaWidth = e.ClipRectangle.Width - imageAreaWidth;

            if (HasDropDownItems)
            {
                Rectangle arrowRect = new Rectangle(e.ClipRectangle.X + (imageAreaWidth), e.ClipRectangle.Top, arrowAreaWidth, e.ClipRectangle.Height);
                ToolStripArrowRenderEventArgs ae = new ToolStripArrowRenderEventArgs(e.Graphics, this, arrowRect, SystemColors.MenuText, ArrowDirection.Right);
                this.Owner.Renderer.DrawArrow(ae);
            }

            // Image must be set, since its size is read here whether or not noimage is true.
            int y = (e.ClipRectangle.Height - Image.Height) / 2;
            // For a 16 pixel image in that 40 pixel item, x = (30 + 10 / 3 - 16) / 2 = (30 + 3 -
            // 16) / 2 = 8 in integer arithmetic.
            int x = (imageAreaWidth + arrowAreaWidth / 3 - Image.Width) / 2;

            e.Graphics.DrawImageUnscaled(Image, x, y);
        }
    }
}
