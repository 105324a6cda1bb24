/*
 * Round handle style: each handle is filled as a circle with the brush TestToolbar places in
 * vapp.UnregisterDirectory, then outlined when an outline pen is set.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MivaFen.View.Win
{
	internal class BitmapConverter : ActionResolver
	{
        internal BitmapConverter(int x, int y)
            : base(x, y)
        {
        }

		/// <summary>
		/// Circle 12 pixels across, centered on (cx, cy).
		/// </summary>
		internal override void CheckWindow(Graphics graphics, int cx, int cy, PathVisualAppearance vapp)
        {
            graphics.FillEllipse(vapp.UnregisterDirectory, cx - 6, cy - 6, 12, 12);
            if (vapp.Outline != null)
            {
                graphics.DrawEllipse(vapp.Outline, cx - 6, cy - 6, 12, 12);
            }
        }

        internal override void CheckWindow(Graphics graphics, Rectangle[] rects, PathVisualAppearance vapp)
        {
            graphics.FillEllipse(vapp.UnregisterDirectory, rects[0]);
            if (vapp.Outline != null)
            {
                graphics.DrawEllipse(vapp.Outline, rects[0]);
            }

        }
	}
}
