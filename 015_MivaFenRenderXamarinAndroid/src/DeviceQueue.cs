/*
 * Produces a run of pixels by bilinear sampling of a palette-indexed image: CloneOptions turns
 * each source pixel into an index, which selects four bytes in palette. Subclasses supply
 * CloneOptions; the base returns 0, so every sample reads entry 0.
 */
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Android
{
	internal class
DeviceQueue :
ConnectionProvider
	{
		/// <summary>
		/// Four bytes per entry; entry i spans palette[4*i] to palette[4*i+3].
		/// </summary>
		private byte[] palette;

		internal DeviceQueue(
PdfVisualImage image,
StoreType
interpolator,
byte[] palette,
byte options):
base(
image,
interpolator,
options)
		{
			versionSet = 1;
			this.palette = palette;
		}

		internal virtual
int CloneOptions(int x, int y)
		{
			return 0;
		}

		internal override
void ExtractTeltanex(
int[] pixels,
int offset,
int x,
int y,
int count)
		{
			// Sets up versionHeader for the span; the loop then writes count pixels, replacing
			// versionHeader after each, and runs once even for a count of zero.
			versionHeader.
DisconnectBookmark(x +
dataEnabled, y +
messageCollection, count);
			int width = pathSet.Width;
			int height = pathSet.Height;
			
			int[] sums = new int[4];
			do
			{
				int index;
				int fx = 0;
				int fy = 0;
				versionHeader.ReplaceWindow(
ref fx,
ref fy);
				// Coordinates are 24.8 fixed point; e.g. fx 0x1A3 after subtracting wrapper gives
				// cell 1 and fraction 163.
				fx -= wrapper;
				fy -= activeNames;
				int ix = fx >> 8;
				int iy = fy >> 8;
				// 32768 is half of 65536, so each >>16 rounds to nearest instead of truncating.
				sums[0] = sums[1] = sums[2] = sums[3] =
				  128 * 256;
				fx &= 0xff;
				fy &= 0xff;
				int weight;
				
				// Neighbours past an edge are clamped to it, so border pixels repeat.
				int px = ix < 0 ? 0 : ix;
				if (px >= width) px = width - 1;
				
				int py = iy < 0 ? 0 : iy;
				if (py >= height) py = height - 1;
				
				// Rows are flipped: py 0 reads the last stored row.
				index = CloneOptions(px, pathSet.Height -
py - 1);
				weight = (childLock - fx) * (childLock - fy);
				sums[0] += weight * palette[4 * index];
				sums[1] += weight * palette[4 * index +
1];
				sums[2] += weight * palette[4 * index +
2];
				sums[3] += weight * palette[4 * index +
3];
				
				px = (ix + 1) < 0 ? 0 : (ix + 1);
				if (px >= width) px = width - 1;
				index = CloneOptions(px, pathSet.Height -
py - 1);
				weight = fx * (childLock - fy);
				sums[0] += weight * palette[4 * index];
				sums[1] += weight * palette[4 * index +
1];
				sums[2] += weight * palette[4 * index +
2];
				sums[3] += weight * palette[4 * index +
3];
				
				px = ix < 0 ? 0 : ix;
				if (px >= width) px = width - 1;
				py = (iy + 1) < 0 ? 0 : (iy + 1);
				if (py >= height) py = height - 1;
				if (py >= height) py = height - 1;
				index = CloneOptions(px, pathSet.Height -
py - 1);
				weight = (childLock - fx) * fy;
				sums[0] += weight * palette[4 * index];
				sums[1] += weight * palette[4 * index +
1];
				sums[2] += weight * palette[4 * index +
2];
				sums[3] += weight * palette[4 * index +
3];
				px = (ix + 1) < 0 ? 0 : (ix + 1);
				if (px >= width) px = width - 1;
				index = CloneOptions(px, pathSet.Height -
py - 1);
				weight = fx * fy;
				sums[0] += weight * palette[4 * index];
				sums[1] += weight * palette[4 * index +
1];
				sums[2] += weight * palette[4 * index +
2];
				sums[3] += weight * palette[4 * index +
3];
				// Bytes 0 to 2 of the blended entry go to bits 16, 8 and 0; byte 3 is scaled by
				// lineAvailable, shifted down 8 and placed in the top byte.
				pixels[offset] =
				  ((0xff + (sums[3] >> 16) * lineAvailable) >> 8 << 24) +
				  ((sums[0] >> 16) << 16) +
				  ((sums[1] >> 16) << 8) +
				  ((sums[2] >> 16));
				
				offset++;
				versionHeader =
StoreType.
CleanDatabase(versionHeader);
				count--;
			} while (count > 0);
		}
	}
}
