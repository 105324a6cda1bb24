/*
 * Bilinear sampler for four-byte pixels. Each position is shifted back half a pixel and split into
 * a whole pixel and an eight-bit fraction. The four surrounding pixels are then blended with
 * weights that sum to 65536. When another sampler is supplied, it runs first over the same
 * positions into a scratch array. Its low byte, scaled by firstVersion, then replaces the top byte
 * of each result.
 */
using System.Windows.Threading;

namespace SeldaZo
{
	internal class DeviceEventArgs : DatabaseHelper
	{
		/// <summary>
		/// Optional inner sampler whose output supplies the top byte. When it is null, that pass is
		/// skipped.
		/// </summary>
		private DatabaseHelper uriInitialized;

		internal DeviceEventArgs(Content.PdfVisualImage uriInitialized, SymbolResolver generatorDisposed, byte childVersion, DatabaseHelper previousCaption)
			: base(uriInitialized, generatorDisposed, childVersion)
		{
			this.managerPosition = 4;
			this.uriInitialized = previousCaption;
		}

		internal override void NavigateReference(int[] uriInitialized, int generatorDisposed, int childVersion, int previousCaption, int activeSession)
		{
			this.nodeHandle.PublishPartition(
				childVersion + this.nodeHeader,
				previousCaption + this.categoryInstance,
				activeSession);
			byte[] wList = (this.nextColor.ImageStream as Core.PdfImageStream).Strips[0];
			int width = this.nextColor.Width, height = this.nextColor.Height;
			int[] ret4 = new int[4];

			int[] hi = new int[activeSession];

			int n;
			int num1 = generatorDisposed;

			if (this.uriInitialized != null)
			{
				// Runs before this sampler's loop so that hi is already filled when the final pass
				// reads it.
				this.uriInitialized.NavigateReference(hi, 0, childVersion, previousCaption, activeSession);
			}

			do
			{
				int tmpx = 0;
				int tmpy = 0;

				this.nodeHandle.AddPackage(ref tmpx, ref tmpy);

				// Subtracting 128 moves from pixel centres to pixel corners in fixed point, so a
				// fraction of 0 means the pixel itself.
				tmpx -= this.uriLength;
				tmpy -= this.colorMap;

				int xP1 = tmpx >> lineToken;
				int yP1 = tmpy >> lineToken;

				// 32768 is half of 65536, so the later shift by 16 rounds to the nearest value.
				ret4[0] = ret4[1] = ret4[2] = ret4[3] = 32768;

				tmpx &= (1 << lineToken) - 1;
				tmpy &= (1 << lineToken) - 1;

				int pixel, weight, xp = xP1;
				if (xp < 0)
				{
					xp = 0;
				}

				if (xp >= width)
				{
					xp = width - 1;
				}

				int yp = yP1;
				if (yp < 0)
				{
					yp = 0;
				}
				if (yp >= height)
				{
					yp = height - 1;
				}
				n = ((this.nextColor.Height - yp - 1) * width + xp) * this.managerPosition;

				// Each weight is a product of fractions. For example, fx 64 and fy 0 give 49152
				// here and 16384 for the right neighbour, with zero for the lower row. Blending
				// bytes 100 and 200 gives 32768 + 49152*100 + 16384*200 = 8224768, which shifts
				// down to 125.
				weight = (sessionEnabled - tmpx) * (sessionEnabled - tmpy);
				if (wList[n + 3] == 0)
				{
					ret4[0] += weight * generator;
					ret4[1] += weight * generator;
					ret4[2] += weight * generator;
				}
				else
				{
					ret4[0] += weight * wList[n++];
					ret4[1] += weight * wList[n++];
					ret4[2] += weight * wList[n++];
					ret4[3] += weight * wList[n];
				}

				// This is the right neighbour in the same row, and yp is still the value clamped
				// for the first pixel.
				xp = xP1 + 1;
				if (xp < 0)
				{
					xp = 0;
				}
				if (xp >= width)
				{
					xp = width - 1;
				}

				n = ((this.nextColor.Height - yp - 1) * width + xp) * this.managerPosition;
				weight = tmpx * (sessionEnabled - tmpy);

				if (wList[n + 3] == 0) // If pixel is not visible increase weight on white
				{
					ret4[0] += weight * generator;
					ret4[1] += weight * generator;
					ret4[2] += weight * generator;
				}
				else
				{
					ret4[0] += weight * wList[n++];
					ret4[1] += weight * wList[n++];
					ret4[2] += weight * wList[n++];
					ret4[3] += weight * wList[n];
				}

				xp = xP1;
				if (xp < 0)
				{
					xp = 0;
				}
				if (xp >= width)
				{
					xp = width - 1;
				}

				// Moves to the second row. Past the last row or column, the clamp reuses the edge
				// pixel.
				yp = yP1 + 1;
				if (yp < 0)
				{
					yp = 0;
				}
				if (yp >= height)
				{
					yp = height - 1;
				}

				n = ((this.nextColor.Height - yp - 1) * width + xp) * this.managerPosition;

				weight = (sessionEnabled - tmpx) * tmpy;
				if (wList[n + 3] == 0) // If pixel is not visible increase weight on white
				{
					ret4[0] += weight * generator;
					ret4[1] += weight * generator;
					ret4[2] += weight * generator;
				}
				else
				{
					ret4[0] += weight * wList[n++];
					ret4[1] += weight * wList[n++];
					ret4[2] += weight * wList[n++];
					ret4[3] += weight * wList[n];
				}

				xp = xP1 + 1;
				if (xp < 0)
				{
					xp = 0;
				}
				if (xp >= width)
				{
					xp = width - 1;
				}

				n = ((this.nextColor.Height - yp - 1) * width + xp) * this.managerPosition;
				weight = tmpx * tmpy;

				if (wList[n + 3] == 0) // If pixel is not visible increase weight on white
				{
					ret4[0] += weight * generator;
					ret4[1] += weight * generator;
					ret4[2] += weight * generator;
				}
				else
				{
					ret4[0] += weight * wList[n++];
					ret4[1] += weight * wList[n++];
					ret4[2] += weight * wList[n++];
					ret4[3] += weight * wList[n];
				}

				// The top byte is the blended byte 3 scaled by firstVersion/255, and the lower
				// three bytes are the blended channels 0 to 2.
				uriInitialized[generatorDisposed] = ((ret4[3] >> 16) * this.firstVersion / generator << 24) +
					((ret4[0] >> 16) << 16) +
					((ret4[1] >> 16) << 8) +
					((ret4[2] >> 16));
				generatorDisposed++;
				this.nodeHandle = SymbolResolver.ClearView(this.nodeHandle);
				activeSession--;
			}
			while (activeSession > 0);

			if (this.uriInitialized != null)
			{
				for (int k = 0; k < hi.Length; k++)
				{
					// Keeps the low 24 bits and sets the top byte to (mask*firstVersion+255)>>8.
					// For example, mask 128 with firstVersion 255 gives 32895>>8 = 128.
					uriInitialized[num1 + k] = (uriInitialized[num1 + k] & 0x00ffffff) + (((hi[k] & 0xff) * this.firstVersion + 255 >> 8) << 24);
				}
			}
		}
	}
}
