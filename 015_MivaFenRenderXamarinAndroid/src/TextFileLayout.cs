/*
 * Binds a mask surface to the offsets used to read it: ConnectDomain and DisconnectServer forward
 * to ActualMask with the stored left, top and boundsTop. The parameterless constructor leaves
 * ActualMask null, so CloneImage must set a mask before either lookup.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class TextFileLayout
	{
		#region Fields

		private int _left;
		private int _top;
		private int _boundsTop;
		private int _height;
		internal IMaskRenderingSurface ActualMask;

		#endregion

		#region Constructor

		internal TextFileLayout()
		{
			_left = 0;
			_top = 0;
			_boundsTop = 0;
			_height = 0;
			ActualMask = null;
		}

		internal TextFileLayout(IMaskRenderingSurface mask, int left, int top, int boundsTop, int height)
		{
			CloneImage(mask, left, top, boundsTop, height);
		} 
		#endregion

		internal int ConnectDomain(int x, int y)
		{
			return ActualMask.GetIndexForPixel(x, y, _left, _top, _boundsTop);
		}

		internal byte[] DisconnectServer(int y)
		{
			return ActualMask.GetMaskLine(y, _top);
		}
		
		internal void CloneImage(IMaskRenderingSurface mask, int left, int top, int boundsTop, int height)
		{		   
			ActualMask = mask;
			_left = left;
			_top = top;
			_boundsTop = boundsTop;
			_height = height;
		}			
	}
}
