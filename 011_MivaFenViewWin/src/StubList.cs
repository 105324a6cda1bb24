/*
 * A menu item that paints itself: a clear background, a light-tinted fill with a highlight border
 * when selected, a right arrow when it has drop-down items, and its image drawn unscaled. The
 * width is split into an image area and an arrow area; the flag passed to the constructor gives
 * the full width to the image.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MivaFen.View.Win
{
	internal class StubList : ToolStripMenuItem
	{
        private bool visualize;

        internal StubList()
		{
			// Image-only display with no scaling, so the image keeps its own pixel size.
			this.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.ImageScaling = ToolStripItemImageScaling.None;
		}

		internal StubList(bool width)
			: this()
		{
			this.visualize = width;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// The whole background is cleared first, so nothing the base class would paint remains
			// visible.
			e.Graphics.Clear(this.BackColor);

			if (this.Selected)
			{
				Rectangle rect = new Rectangle(e.ClipRectangle.Left + 2, e.ClipRectangle.Top, e.ClipRectangle.Width - 4, e.ClipRectangle.Height - 1);

				using (SolidBrush brush = new SolidBrush(ControlPaint.LightLight(ControlPaint.LightLight(SystemColors.MenuHighlight))))
				{
					e.Graphics.FillRectangle(brush, rect);
				}
				e.Graphics.DrawRectangle(SystemPens.MenuHighlight, rect);
			}

            // With the flag set the arrow area is zero wide; otherwise the image takes three
            // quarters, for example 30 of 40 pixels, leaving 10 for the arrow.
            int imageAreaWidth = this.visualize ? e.ClipRectangle.Width : (3 * e.ClipRectangle.Width) / 4;
			int arrowAreaWidth = e.ClipRectangle.Width - imageAreaWidth;

			if (HasDropDownItems)
			{
				Rectangle arrowRect = new Rectangle(e.ClipRectangle.X + imageAreaWidth, e.ClipRectangle.Top, arrowAreaWidth, e.ClipRectangle.Height);

                Owner.Renderer.DrawArrow(new ToolStripArrowRenderEventArgs(e.Graphics, this, arrowRect, SystemColors.MenuText, ArrowDirection.Right));
			}

            int pointY = (e.ClipRectangle.Height - Image.Height) / 2;
            // Centres the image in the image area plus a third of the arrow area: image area 30,
            // arrow area 10 and a 16-pixel image give (30 + 3 - 16) / 2 = 8.
            int pointX = (imageAreaWidth + (arrowAreaWidth / 3) - Image.Width) / 2;

            e.Graphics.DrawImageUnscaled(this.Image, pointX, pointY);
		}
	}
}
