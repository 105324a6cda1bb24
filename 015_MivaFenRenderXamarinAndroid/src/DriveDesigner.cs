/*
 * Fills a span of pixels by bilinear sampling of a four-bytes-per-pixel image, then optionally
 * replaces each output top byte with one derived from a second provider. Each of the four
 * neighbours is clamped to the image and weighted by the fractional position; a neighbour whose
 * fourth byte is 0 adds 255 to each colour sum and nothing to the fourth sum. When maskProvider is
 * set, it renders the same x, y and count into a scratch array before the loop, and its low bytes
 * overwrite the top bytes of the written pixels afterwards.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Android
{
	internal class DriveDesigner : ConnectionProvider
	{
		private ConnectionProvider maskProvider;

		internal DriveDesigner(PdfVisualImage image,
			StoreType interpolator, byte options, ConnectionProvider maskProvider) :	base(image, interpolator, options) { versionSet = 4; this.maskProvider = maskProvider; }

		internal override void ExtractTeltanex(int[]
pixels, int offset,
		    int x, int y, int
count)
		{
			versionHeader.
DisconnectBookmark(x +
dataEnabled, y +
messageCollection, count);
			byte[] data = (pathSet.ImageStream as
PdfImageStream).Strips[0];
			int width = pathSet.Width;
			int height = pathSet.Height;
			
			int[] sums = new int[4];
			
			// Sized from count before the loop decrements it; start keeps the first written slot
			// because offset advances.
			int[] maskPixels = new int[count];
			int index;
			
			int start = offset;
			if (maskProvider != null)
			   maskProvider.ExtractTeltanex(maskPixels, 0, x, y,
			      count);
			do
			{
				int fx = 0;
				int fy = 0;
				versionHeader.ReplaceWindow(
ref fx,
ref fy);
				fx -= wrapper;
				fy -= activeNames;
				int ix = fx >> 8;
				int iy = fy >> 8;
				// Beginning at 32768 makes each >>16 round to nearest.
				sums[0] =
				  sums[1] = sums[2] = sums[3] = 128 * 256;
				fx &= 0xff;
				fy &= 0xff;
				int weight;
				
				int px = ix < 0 ? 0 : ix;
				if (px >= width) px = width - 1;
				
				int py = iy < 0 ? 0 : iy;
				if (py >= height) py = height - 1;
				index = ((pathSet.Height - py - 1) * width +
px) * versionSet;
				weight = (childLock - fx) * (childLock - fy);
				// Such neighbours still count in the colour blend, so they pull the colour toward
				// 255 rather than being skipped.
				if (data[index + 3] == 0)
				{
					sums[0] += weight *
					  255;
					sums[1] += weight *
					  255;
					sums[2] += weight *
					  255;
				}
				else
				{
					sums[0] += weight *
					  data[index++];
					sums[1] += weight *
					  data[index++];
					sums[2] += weight *
					  data[index++];
					sums[3] += weight *
					  data[index];
				}
				
				px = (ix + 1) < 0 ? 0 : (ix + 1);
				if (px >= width) px = width - 1;
				index = ((pathSet.Height - py - 1) * width +
px) * versionSet;
				weight = fx * (childLock - fy);
				if (data[index + 3] == 0)
				{
					sums[0] += weight *
					  255;
					sums[1] += weight *
					  255;
					sums[2] += weight *
					  255;
				}
				else
				{
					sums[0] += weight *
					  data[index++];
					sums[1] += weight *
					  data[index++];
					sums[2] += weight *
					  data[index++];
					sums[3] += weight *
					  data[index];
				}
				
				px = ix < 0 ? 0 : ix;
				if (px >= width) px = width - 1;
				py = (iy + 1) < 0 ? 0 : (iy + 1);
				if (py >= height) py = height - 1;
				if (py >= height) py = height - 1;
				index = ((pathSet.Height - py - 1) * width +
px) * versionSet;
				weight = (childLock - fx) * fy;
				if (data[index + 3] == 0)
				{
					sums[0] += weight *
					  255;
					sums[1] += weight *
					  255;
					sums[2] += weight *
					  255;
				}
				else
				{
					sums[0] += weight *
					  data[index++];
					sums[1] += weight *
					  data[index++];
					sums[2] += weight *
					  data[index++];
					sums[3] += weight *
					  data[index];
				}
				
				px = (ix + 1) < 0 ? 0 : (ix + 1);
				if (px >= width) px = width - 1;
				index = ((pathSet.Height - py - 1) * width +
px) * versionSet;
				weight = fx * fy;
				if (data[index + 3] == 0)
				{
					sums[0] += weight *
					  255;
					sums[1] += weight *
					  255;
					sums[2] += weight *
					  255;
				}
				else
				{
					sums[0] += weight *
					  data[index++];
					sums[1] += weight *
					  data[index++];
					sums[2] += weight *
					  data[index++];
					sums[3] += weight *
					  data[index];
				}
				// The blended fourth byte is scaled by lineAvailable / 255 into the top byte; e.g.
				// 200 with lineAvailable 255 stays 200.
				pixels[offset] =
				  (((sums[3] >> 16) * lineAvailable / 255) << 24) +
				  ((sums[0] >> 16) << 16) +
				  ((sums[1] >> 16) << 8) +
				  ((sums[2] >> 16));
				offset++;
				versionHeader =
StoreType.
CleanDatabase(versionHeader);
				count--;
			} while (count > 0);
			if (maskProvider != null)
			{
				for (int i = 0; i < maskPixels.Length; i++)
				{
					// Keeps the colour bytes and sets the top byte to (mask low byte *
					// lineAvailable + 255) >> 8; e.g. 255 and 255 give (65025 + 255) >> 8 = 255,
					// while 0 and 255 give 0.
					pixels[start + i] =
					  (pixels[start + i] & 0x00FFFFFF) +
					  ((((maskPixels[i] &
					  0xff) * lineAvailable + 255) >> 8) << 24);
				}
			}
		}
	}
}
