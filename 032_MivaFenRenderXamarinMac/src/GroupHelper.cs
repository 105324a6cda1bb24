#if __UNIFIED__
using Foundation;
using AppKit;
#else
using MonoMac.Foundation;
using MonoMac.AppKit;
#endif
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class GroupHelper
	{
		private int _left;
		private int _top;
		private int _width;
		private int _height;
		internal IMaskRenderingSurface Surface;

		internal GroupHelper()
		{
			_left = 0;
			_top = 0;
			_width = 0;
			_height = 0;

			Surface = null;
		}

		internal GroupHelper(IMaskRenderingSurface maskRenderingSurface, int left, int top, int width, int height)
		{
			SetMask(maskRenderingSurface, left, top, width, height);
		}

		internal int GetIndex(int x, int y)
		{
			return Surface.GetIndexForPixel(x, y, _left, _top, _width);
		}

		internal byte[] GetData(int lineIndex)
		{
			return Surface.GetMaskLine(lineIndex, _top);
		}


		internal void SetMask(IMaskRenderingSurface maskRenderingSurface, int left, int top, int width, int height)
		{
			Surface = maskRenderingSurface;
			_left = left;
			_top = top;
			_width = width;
			_height = height;
		}
	}
}
