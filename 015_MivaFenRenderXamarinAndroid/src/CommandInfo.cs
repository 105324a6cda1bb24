/*
 * Supplies DeviceQueue's bilinear sampler with palette indices: one byte per pixel from the
 * image's first strip, read at y * pathSet.Width + x.
 */
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Android
{
	internal class CommandInfo :
DeviceQueue
	{
		internal CommandInfo(
PdfVisualImage image,
StoreType
interpolator,
byte options):
base(
image,
interpolator,
image.Palette,
options)
		{
			versionSet = 1;
		}

		internal override int
CloneOptions(int x, int y)
		{
			byte[] data = (pathSet.ImageStream
as Core.PdfImageStream).
Strips[0];
			return data[
y * pathSet.Width + x];
		}
	}
}
