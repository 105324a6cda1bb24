/*
 * Holds one mesh vertex: transformed X, Y and RGB color scaled to 0–1.
 */
namespace Mivoza.Graphics.Win.Skia
{
	internal class PageType
	{
		internal double X;
		internal double Y;
		internal double Red;
		internal double Green;
		internal double Blue;
		public PageType()
		{
		}
	}
}
