/*
 * Fills a span of pixels by nearest-neighbour sampling of a four-bytes-per-pixel image in the
 * first strip, moving the fourth byte to the top byte and the first three to bits 16, 8 and 0.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ProcessHelper : ConnectionProvider
	{
		internal ProcessHelper(
PdfVisualImage image,
StoreType
interpolator,
byte options):
base(
image,
interpolator,
options)
		{
			versionSet = 4;
		}

		internal override
void ExtractTeltanex(
int[] pixels,
int offset,
int x,
int y,
int count)
		{
			versionHeader.
DisconnectBookmark(x +
dataEnabled, y +
messageCollection, count);
			
			byte[] data = (pathSet.ImageStream as
PdfImageStream).Strips[0];
			int width = pathSet.Width;
			int height = pathSet.Height;
			do
			{
				int index;
				int fx = 0;
				int fy = 0;
				versionHeader.ReplaceWindow(
ref fx,
ref fy);
				
				// The 8 fractional bits are dropped and wrapper/activeNames are not subtracted, so
				// each pixel takes the source cell its coordinate falls in, clamped to the image.
				int px = fx >> 8;
				int py = fy >> 8;
				
				px = px < 0 ? 0 : px;
				if (px >= width) px = width - 1;
				
				py = py < 0 ? 0 : py;
				if (py >= height) py = height - 1;
				index = ((pathSet.Height - py - 1) * width +
px) * versionSet;
				pixels[offset] = (data[index +
3] << 24) + (data[index] << 16) + (data[index + 1] <<
8) + data[index + 2];
				offset++;
				versionHeader =
StoreType.
CleanDatabase(versionHeader);
				count--;
			} while (count > 0);
		}
	}
}
