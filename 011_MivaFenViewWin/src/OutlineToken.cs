/*
 * Square handle style: each handle rectangle is filled with the brush TestToolbar places in
 * vapp.UnregisterDirectory, then outlined when an outline pen is set.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MivaFen.View.Win
{
	internal class OutlineToken : ActionResolver
	{
        internal OutlineToken(int x, int y)
            : base(x, y)
        {
        }

		/// <summary>
		/// The point overload draws a 12-pixel square centered on (cx, cy).
		/// </summary>
		internal override void CheckWindow(Graphics graphics, int cx, int cy, PathVisualAppearance vapp)
        {
            graphics.FillRectangle(vapp.UnregisterDirectory, cx - 6, cy - 6, 12, 12);
            if (vapp.Outline != null)
            {
                graphics.DrawRectangle(vapp.Outline, cx - 6, cy - 6, 12, 12);
            }
        }

        internal override void CheckWindow(Graphics graphics, Rectangle[] rects, PathVisualAppearance vapp)
        {
            graphics.FillRectangle(vapp.UnregisterDirectory, rects[0]);
            if (vapp.Outline != null)
            {
                graphics.DrawRectangle(vapp.Outline, rects[0]);
            }
        }
	}
}
