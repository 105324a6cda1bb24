/*
 * Linear weight 1 − x, falling from 1 at x=0 to 0 at radius 1.
 */
using System.Drawing.Drawing2D;


namespace MivaFen.Render.Win
{
	class ImageAttribute: MenuStack
	{
		internal ImageAttribute()
		{
			captionLength = 1;
		}
		internal override double FindBitmap(double x)
		{
			return 1d - x;
		}
	}
}
