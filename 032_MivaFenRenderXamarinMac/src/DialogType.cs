#if __UNIFIED__
using AppKit;
#else
using MonoMac.AppKit;
#endif

namespace MivaFen.Render.Xamarin.Mac
{
	internal class DialogType
	{
		internal int Y;
		internal double XI;
		internal double XR;
		internal DialogType Next;

		internal DialogType(double xl, double xr, int y)
		{
			Y = y;
			XI = xl;
			XR = xr;
		}
	}
}
