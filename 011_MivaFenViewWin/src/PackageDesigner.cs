/*
 * An icon-only menu item that draws everything itself: background, selection box, submenu arrow
 * and an unscaled image placed in its image column.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MivaFen.View.Win
{
	internal class PackageDesigner : ToolStripMenuItem
	{
		internal PackageDesigner()
		{
			this.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.ImageScaling = ToolStripItemImageScaling.None;
		}

		internal PackageDesigner(bool fullWidth) : this()
		{
			this.fullWidth = fullWidth;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// The base painter is not called, so only what follows is drawn; Image must be set
			// before painting, since its size is read.
			e.Graphics.Clear(base.BackColor);
			if (base.Selected)
			{
				Rectangle rectangle = new Rectangle(e.ClipRectangle.Left + 2, e.ClipRectangle.Top, e.ClipRectangle.Width - 4, e.ClipRectangle.Height - 1);
				using (SolidBrush solidBrush = new SolidBrush(ControlPaint.LightLight(ControlPaint.LightLight(SystemColors.MenuHighlight))))
				{
					e.Graphics.FillRectangle(solidBrush, rectangle);
				}
				e.Graphics.DrawRectangle(SystemPens.MenuHighlight, rectangle);
			}
			// The image column takes the full width, or three quarters of it when fullWidth is
			// false; the remainder holds the submenu arrow.
			int num = this.fullWidth ? e.ClipRectangle.Width : (3 * e.ClipRectangle.Width / 4);
			int num2 = e.ClipRectangle.Width - num;
			if (base.HasDropDownItems)
			{
				Rectangle bounds = new Rectangle(e.ClipRectangle.X + num, e.ClipRectangle.Top, num2, e.ClipRectangle.Height);
				base.Owner.Renderer.DrawArrow(new ToolStripArrowRenderEventArgs(e.Graphics, this, bounds, SystemColors.MenuText, ArrowDirection.Right));
			}
			int y = (e.ClipRectangle.Height - base.Image.Height) / 2;
			// With a width of 40 and no fullWidth, the column is 30 and the remainder 10, so a 16
			// px image sits at x = (30 + 3 - 16) / 2 = 8.
			int x = (num + num2 / 3 - base.Image.Width) / 2;
			e.Graphics.DrawImageUnscaled(base.Image, x, y);
		}

		private bool fullWidth;
	}
}
