/*
 * Gives its ServerProvider base, built with image.Palette, one byte per pixel from the first
 * strip, read unclamped at y * pathSet.Width + x.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ServerResolver :
ServerProvider
	{
		internal ServerResolver(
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
as PdfImageStream).
Strips[0];
			return data[
y * pathSet.Width + x];
		}
	}
}
