/*
 * Renders a run of ARGB pixels by bilinearly sampling a source image stored as three bytes per
 * pixel with rows read bottom-up. ViewDeployment passes the offset destination coordinates and
 * count to lineList, then for each pixel reads a fixed-point source position from it, blends the
 * four surrounding texels by their fractional distances, writes the packed result and advances
 * lineList.
 */
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Win
{
	internal class AddinTable : FunctionScope
	{
		internal AddinTable(PdfVisualImage image, Builder map, byte alpha)
			: base(image, map, alpha)
		{
			// Each source pixel occupies three bytes; this is the stride in every offset below.
			this.propStoreDisposed = 3;
		}

		internal override void ViewDeployment(int[] origin, int destination, int x, int y, int count)
		{
			lineList.HideTreeNode(x + this.filterPosition, y + this.colorInitialized, count);
			// All four taps index into the first strip, with rows computed from the full Width and
			// Height.
			var srcBytes = (this.firstColor.ImageStream as PdfImageStream).Strips[0];
			int srcWidth = this.firstColor.Width;
			int srcHeight = this.firstColor.Height;
			int[] rgbSum = new int[3];

			do
			{
				int srcOffset;
				int srcX = 0, srcY = 0;
				lineList.HideGroup(ref srcX, ref srcY);
				srcX -= this.colorID;
				srcY -= this.previousGenerator;
				// Source coordinates carry 8 fractional bits: the shift gives the integer texel,
				// and the mask below keeps the 0..255 fraction used as the blend weight.
				var intSrcX = srcX >> 8;
				var intSrcY = srcY >> 8;

				// Each channel starts at 32768, half of 1 << 16, so the final >> 16 rounds to
				// nearest instead of truncating.
				rgbSum[0] = rgbSum[1] = rgbSum[2] = 32768;
				srcX &= 0xff;
				srcY &= 0xff;

				//x0 y0
				{
					int tmpX, tmpY;
					tmpX = intSrcX;
					// Clamping replicates edge texels, so positions beyond any border read the
					// border pixel.
					if (tmpX < 0)
						tmpX = 0;
					if (tmpX >= srcWidth)
						tmpX = srcWidth - 1;

					tmpY = intSrcY;
					if (tmpY < 0)
						tmpY = 0;
					if (tmpY >= srcHeight)
						tmpY = srcHeight - 1;

					// Row Height - tmpY - 1 counts from the end of the buffer; with Height 10,
					// tmpY 0 reads buffer row 9.
					srcOffset = ((this.firstColor.Height - tmpY - 1) * srcWidth + tmpX) * propStoreDisposed;

					// Each of the four weights is a product of complementary fractions; this one
					// grows as both fractions shrink.
					var f = (nodeHandle - srcX) * (nodeHandle - srcY);
					rgbSum[0] += (int)(f * srcBytes[srcOffset++]);
					rgbSum[1] += (int)(f * srcBytes[srcOffset++]);
					rgbSum[2] += (int)(f * srcBytes[srcOffset]);
				}

				//x0+1 y0
				{
					int tmpX, tmpY;
					tmpX = intSrcX + 1;
					if (tmpX < 0)
						tmpX = 0;
					if (tmpX >= srcWidth)
						tmpX = srcWidth - 1;

					tmpY = intSrcY;
					if (tmpY < 0)
						tmpY = 0;
					if (tmpY >= srcHeight)
						tmpY = srcHeight - 1;

					srcOffset = ((this.firstColor.Height - tmpY - 1) * srcWidth + tmpX) * propStoreDisposed;

					var f = srcX * (nodeHandle - srcY);
					rgbSum[0] += (int)(f * srcBytes[srcOffset++]);
					rgbSum[1] += (int)(f * srcBytes[srcOffset++]);
					rgbSum[2] += (int)(f * srcBytes[srcOffset]);
				}

				//x0 y0 +1
				{
					int tmpX, tmpY;
					tmpX = intSrcX;
					if (tmpX < 0)
						tmpX = 0;
					if (tmpX >= srcWidth)
						tmpX = srcWidth - 1;

					tmpY = intSrcY + 1;
					if (tmpY < 0)
						tmpY = 0;
					if (tmpY >= srcHeight)
						tmpY = srcHeight - 1;
					if (tmpY >= srcHeight)
						tmpY = srcHeight - 1;

					srcOffset = ((this.firstColor.Height - tmpY - 1) * srcWidth + tmpX) * propStoreDisposed;

					var f = (nodeHandle - srcX) * srcY;
					rgbSum[0] += (int)(f * srcBytes[srcOffset++]);
					rgbSum[1] += (int)(f * srcBytes[srcOffset++]);
					rgbSum[2] += (int)(f * srcBytes[srcOffset]);
				}

				//x0+1 y0 +1 
				{
					int tmpX, tmpY;
					tmpX = intSrcX + 1;
					if (tmpX < 0)
						tmpX = 0;
					if (tmpX >= srcWidth)
						tmpX = srcWidth - 1;

					tmpY = intSrcY + 1;
					if (tmpY < 0)
						tmpY = 0;
					if (tmpY >= srcHeight)
						tmpY = srcHeight - 1;

					srcOffset = ((this.firstColor.Height - tmpY - 1) * srcWidth + tmpX) * propStoreDisposed;

					var f = srcX * srcY;
					rgbSum[0] += (int)(f * srcBytes[srcOffset++]);
					rgbSum[1] += (int)(f * srcBytes[srcOffset++]);
					rgbSum[2] += (int)(f * srcBytes[srcOffset]);
				}

				// Alpha goes in the top byte and each channel, shifted down by 16, fills one of
				// the lower three bytes.
				origin[destination] = (this.userDataAvailable << 24) + ((rgbSum[0] >> 16) << 16) + ((rgbSum[1] >> 16) << 8) + (rgbSum[2] >> 16);
				destination++;

				// Because the loop tests after the body, at least one pixel is written even when
				// count is 0.
				lineList = Builder.EnableNetwork(lineList);
			} while (--count > 0);
		}
	}
}
