/*
 * Samples a three-byte-per-pixel image strip with bilinear filtering and writes packed ARGB
 * integers, one span of output pixels per call. RegisterEmulator first primes the shared
 * interpolator for the span. For each pixel it then reads fixed-point source coordinates, blends
 * the four surrounding texels by their fractional weights, and advances the interpolator. Edge
 * texels are repeated by clamping, and rows are read bottom-up.
 */
using MivaFen.Content;
using MivaFen.Functions;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// RGB image surface builder with bilinear interpolation.
	/// </summary>
	internal class PaneDictionary : BuilderEventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PaneDictionary"/> class.
		/// </summary>
		/// <param name="image">The source image.</param>
		/// <param name="interpolator">The coordinate interpolator.</param>
		/// <param name="alpha">The alpha value.</param>
		internal PaneDictionary(PdfVisualImage image, ComponentLoader interpolator, byte alpha) :
			base(image, interpolator, alpha)
		{
			parentFont = 3;
		}

		internal override void RegisterEmulator(int[] buffer, int offset, int startX, int startY, int count)
		{
			valuesHandle.SearchBookmark(startX + captionHeader, startY + parentUrl, count);

			byte[] strip = ((PdfImageStream)fontMap.ImageStream).Strips[0];

			int width = fontMap.Width, height = fontMap.Height;
			int[] clr = new int[3];

			do
			{
				int mapOfs;
				int rx = 0, ry = 0;
				// Coordinates come back in fixed point with 8 fraction bits; for example rx =
				// 0x2A0 gives texel column 2 and fraction 0xA0 = 160.
				valuesHandle.ProcessSelection(ref rx, ref ry);

				rx -= parentLine;
				ry -= variableDisposed;

				int x = rx >> 8;
				int y = ry >> 8;

				// Starting each channel at 32768 makes the later right shift by 16 round to
				// nearest instead of truncating.
				clr[0] = clr[1] = clr[2] = 32768;

				rx &= 255;
				ry &= 255;

				int sx = x;
				if (sx < 0)
					sx = 0;
				if(sx >= width)
					sx = width - 1;

				int sy = y;
				if (sy < 0)
					sy = 0;
				if (sy >= height)
					sy = height - 1;

				// Rows are flipped so that source row 0 is the bottom of the strip; parentFont,
				// set to 3 above, is the byte stride of one pixel.
				mapOfs = parentFont * ((fontMap.Height - sy - 1) * width + sx);
				int fact = (rootData - rx) * (rootData - ry);
				clr[0] += fact * strip[mapOfs++];
				clr[1] += fact * strip[mapOfs++];
				clr[2] += fact * strip[mapOfs];

				sx = x + 1;
				if (sx < 0)
					sx = 0;
				if (sx >= width)
					sx = width - 1;

				mapOfs = parentFont * ((fontMap.Height - sy - 1) * width + sx);
				fact = rx * (rootData - ry);
				clr[0] += fact * strip[mapOfs++];
				clr[1] += fact * strip[mapOfs++];
				clr[2] += fact * strip[mapOfs];

				sx = x;
				if (sx < 0)
					sx = 0;
				if (sx >= width)
					sx = width - 1;

				sy = y + 1;
				if (sy < 0)
					sy = 0;
				if (sy >= height)
					sy = height - 1;

				if (sy >= height)
					sy = height - 1;

				mapOfs = parentFont * ((fontMap.Height - sy - 1) * width + sx);
				fact = (rootData - rx) * ry;
				clr[0] += fact * strip[mapOfs++];
				clr[1] += fact * strip[mapOfs++];
				clr[2] += fact * strip[mapOfs];

				sx = x + 1;
				if (sx < 0)
					sx = 0;
				if (sx >= width)
					sx = width - 1;

				mapOfs = parentFont * ((fontMap.Height - sy - 1) * width + sx);
				fact = rx * ry;
				clr[0] += fact * strip[mapOfs++];
				clr[1] += fact * strip[mapOfs++];
				clr[2] += fact * strip[mapOfs];

				// Alpha comes from pathPosition, and each channel sum is shifted right by 16 to
				// give a byte.
				buffer[offset] = (int)(((uint)pathPosition << 24) | (uint)((clr[0] >> 16) << 16) | (uint)((clr[1] >> 16) << 8) | (uint)(clr[2] >> 16));
				
				offset++;
				// The interpolator field is replaced by whatever SortProject returns, so the next
				// pixel steps from that instance.
				valuesHandle = ComponentLoader.SortProject(valuesHandle);
			}
			while (--count > 0);
		}
	}
}
