using System.Drawing;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
	/* DropDownItem Alignment and Position has a bug
	 * I try many but none work
	 * This is the workaround I made
	 * #1: I tried PanelDockContentContainer SizeChanged event to finish DropDownDirection = ToolStripDropDownDirection.AboveLeft
	 * and then if DropDownItem is open
	 *   1. I do another DropDownDirection = ToolStripDropDownDirection.AboveLeft and it does work the first time
	 *   2. if I do DropDownItem.Select(), the container top and left do go up, but the floating window stay where it was
	 * 
	 * #2: I tried PanelDockContentContainer SizeChanged event to finish DropDownDirection = ToolStripDropDownDirection.AboveRight
	 * if DropDownItem is open
	 *   1. I do another DropDownDirection = ToolStripDropDownDirection.AboveLeft and it does work the first time
	 *   2. if I do DropDownItem.Select(), the container top and left do go up, but the floating window stay where it was
	 * 
	 * #3: Before I call ContextMenuStrip.Show, I set DropDownDirection = ToolStripDropDownDirection.AboveLeft. it doesn't work
	 * 
	 * #4: lastly I tried change the duration to 1ms, the edit and cancel button shows up somewhere else, when I move mouse around the other parts of my program, it goes all black
	 * 
	 * so the work around is to paint my own ImageIconBG
	 */
	
	internal class ComponentResolver : ToolStripMenuItem
	{
		/// <summary>
		/// Image-only entry with scaling off, so the icon keeps the resolution set when it was
		/// loaded.
		/// </summary>
		internal ComponentResolver() : base()
		{
			this.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.ImageScaling = ToolStripItemImageScaling.None;
		}
		/// <summary>
		/// With fullBG true the icon area takes the whole width and no room is kept for a submenu
		/// arrow.
		/// </summary>
		internal ComponentResolver(bool fullBG) : this()
		{
			this.fullBG = fullBG;
		}
		
		protected override void OnPaint(PaintEventArgs e)
		{
			// since we don't draw the node back color and arrow
			e.Graphics.Clear(this.BackColor); // it seem that clears up? this.Owner.BackColor
			
			if (this.Selected)
			{
				var r = new Rectangle(e.ClipRectangle.Left + 2, e.ClipRectangle.Top,
				                      e.ClipRectangle.Width - 4, e.ClipRectangle.Height - 2);
				var selectedColor = ControlPaint.LightLight(ControlPaint.LightLight(SystemColors.MenuHighlight));
				using (var b = new SolidBrush(selectedColor))
				{
					e.Graphics.FillRectangle(b, r);
				}
				e.Graphics.DrawRectangle(SystemPens.MenuHighlight, r);
			}

			// Without fullBG the icon area is 16/30 of the width; for 30 pixels that is 16,
			// leaving 14 for the arrow.
			int containerWidth = fullBG ? e.ClipRectangle.Width : 16 * e.ClipRectangle.Width / 30;
			int triangleWidth = e.ClipRectangle.Width - containerWidth;
			
			// Paint Triangle
			if (this.HasDropDownItems)
			{
				Rectangle r = new Rectangle(e.ClipRectangle.X + containerWidth, e.ClipRectangle.Top, triangleWidth, e.ClipRectangle.Height);
				this.Owner.Renderer.DrawArrow(new ToolStripArrowRenderEventArgs(e.Graphics, this, r, SystemColors.MenuText, ArrowDirection.Right));
			}

			// A bitmap taller than the item makes top negative and the image is cut off at the
			// top.
			var top = (e.ClipRectangle.Height - this.Image.Height) / 2;
			// Centres the image in the icon area plus half the arrow area; with 16 and 14 and a
			// 16-pixel image, left = (16 + 7 - 16) / 2 = 3.
			var left = (containerWidth + triangleWidth / 2 - this.Image.Width) / 2;
			e.Graphics.DrawImageUnscaled(this.Image, left, top);
		}

		private bool fullBG;
	}
}
