/*
 * Fills a span of pixels by bilinear sampling of a three-bytes-per-pixel image held in the first
 * strip, with the top byte of every output pixel set to lineAvailable. Per pixel, versionHeader
 * yields 24.8 fixed-point coordinates, the four surrounding pixels are clamped to the image,
 * weighted by their fractional distances and summed, and versionHeader is then replaced via
 * StoreType.CleanDatabase.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Android
{
	internal class
DiskInvoker :
ConnectionProvider
	{
		internal DiskInvoker(
PdfVisualImage image,
StoreType
interpolator,
byte options):
base(
image,
interpolator,
options)
		{
			versionSet = 3;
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
			int[] sums = new int[3];
			do
			{
				int index;
				int fx = 0;
				int fy = 0;
				versionHeader.ReplaceWindow(
ref fx,
ref fy);
				// Subtracting wrapper and activeNames first shifts the sample point before the
				// integer cell and 8-bit fractions are split off.
				fx -= wrapper;
				fy -= activeNames;
				int ix = fx >> 8;
				int iy = fy >> 8;
				// The 32768 start is half of 65536, so the final >>16 rounds to nearest.
				sums[0] = sums[1] = sums[2] = 128 * 256;
				fx &= 0xff;
				fy &= 0xff;
				int weight;
				
				int px = ix < 0 ? 0 : ix;
				if (px >= width) px = width - 1;
				
				int py = iy < 0 ? 0 : iy;
				if (py >= height) py = height - 1;
				// Row is flipped so py 0 reads the last stored row; index points at the pixel's
				// first of three bytes.
				index = ((pathSet.Height - py - 1) * width +
px) * versionSet;
				// Top-left weight grows as both fractions shrink; the other three corners use fx,
				// fy and their complements the same way.
				weight = (childLock - fx) * (childLock - fy);
				sums[0] += weight * data[index++];
				sums[1] += weight * data[index++];
				sums[2] += weight * data[index];
				
				px = (ix + 1) < 0 ? 0 : (ix + 1);
				if (px >= width) px = width - 1;
				index = ((pathSet.Height - py - 1) * width +
px) * versionSet;
				weight = fx * (childLock - fy);
				sums[0] += weight * data[index++];
				sums[1] += weight * data[index++];
				sums[2] += weight * data[index];
				
				px = ix < 0 ? 0 : ix;
				if (px >= width) px = width - 1;
				py = (iy + 1) < 0 ? 0 : (iy + 1);
				if (py >= height) py = height - 1;
				if (py >= height) py = height - 1;
				index = ((pathSet.Height - py - 1) * width +
px) * versionSet;
				weight = (childLock - fx) * fy;
				sums[0] += weight * data[index++];
				sums[1] += weight * data[index++];
				sums[2] += weight * data[index];
				
				px = (ix + 1) < 0 ? 0 : (ix + 1);
				if (px >= width) px = width - 1;
				index = ((pathSet.Height - py - 1) * width +
px) * versionSet;
				weight = fx * fy;
				sums[0] += weight * data[index++];
				sums[1] += weight * data[index++];
				sums[2] += weight * data[index];
				pixels[offset] =
				  (lineAvailable << 24) + ((sums[0] >> 16) << 16)
+ ((sums[1] >> 16) << 8) + (sums[2] >> 16);
				
				offset++;
				versionHeader =
StoreType.
CleanDatabase(versionHeader);
				count--;
			} while (count > 0);
		}
	}
}
