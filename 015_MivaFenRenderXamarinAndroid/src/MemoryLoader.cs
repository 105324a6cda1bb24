/*
 * Returns per-pixel values from lockCache for its StubOptions base, which is given image.Palette,
 * clamping x into 0..lockDisposed-1 and y into 0..userDataDisposed-1 before reading y *
 * pathSet.Width + x.
 */
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Android
{
	internal class
MemoryLoader :
StubOptions
	{
		internal MemoryLoader(
PdfVisualImage image,
StoreType
interpolator,
ClientSite site,
byte options):
base(
image,
interpolator,
site,
image.Palette,
options)
		{
			versionSet = 1;
		}

		internal override int
CloneOptions(int x, int y)
		{
			
			x = x < 0 ? 0 : x;
			if (x >= lockDisposed) x = lockDisposed -
1;
			
			y = y < 0 ? 0 : y;
			if (y >= userDataDisposed) y =
userDataDisposed - 1;
			return lockCache[y *
pathSet.Width + x];
		}
	}
}
