/*
 * Pairs a mask surface with a rectangle and forwards pixel-index and row queries to it, passing
 * the stored origin and width so offsets are computed relative to that rectangle. The default
 * constructor leaves the mask null, so JoinMenu must run before OrderPage or TestPage.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Xamarin.iOS
{
	internal class AspectSite
	{
		private int originX;
		private int originY;
		private int width;
		private int height;
		internal IMaskRenderingSurface address;
		internal AspectSite()
		{
			this.originX = 0;
			this.originY = 0;
			this.width = 0;
			this.height = 0;
			this.address = null;
		}
		internal AspectSite(IMaskRenderingSurface mask, int originX, int originY, int width, int height)
		{
			this.JoinMenu(mask, originX, originY, width, height);
		}
		internal int OrderPage(int x, int y)
		{
			return this.address.GetIndexForPixel(x, y, this.originX, this.originY, this.width);
		}
		internal byte[] TestPage(int y)
		{
			return this.address.GetMaskLine(y, this.originY);
		}
		internal void JoinMenu(IMaskRenderingSurface mask, int originX, int originY, int width, int height)
		{
			this.address = mask;
			this.originX = originX;
			this.originY = originY;
			this.width = width;
			this.height = height;
		}
	}
}
