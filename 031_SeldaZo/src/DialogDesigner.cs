using MivaFen.Rendering.Core;
using MivaFen.Content;
using MivaFen.Core;

namespace SeldaZo
{
	/// <summary>
	/// This class resamples an image using a table of filter weights.
	/// </summary>
	internal class DialogDesigner : DeviceEventArgs
	{
		protected byte[] imageData;
		protected int texWidth;
		protected int texHeight;
		protected byte[] pixelData;

		/// <summary>
		/// Filter weights are fixed point with 14 fraction bits.
		/// </summary>
		protected int shift = 14;

		internal DialogDesigner(PdfVisualImage image, PageSerializer genPt, IconCollection ipoints, byte[] pixelData, byte opacity)
			: base(image, genPt, ipoints, opacity)
		{
			// pixelData is always read at dataIndex * 4, whatever this value is.
			this.sampleSize = 1;
			this.pixelData = pixelData;
			texWidth = image.Width;
			texHeight = image.Height;
			// Only the first strip is read. The image stream must be a PdfImageStream; with any
			// other type, `as` gives null and this line throws.
			imageData = (image.ImageStream as PdfImageStream).Strips[0];
		}

		/// <summary>
		/// Retrieve the data index of the pixel at column x and row y.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		internal virtual int RemovePackage(int x, int y)
		{
			// The base version maps every pixel to index 0.
			return 0;
		}


		/// <summary>
		/// Retrieve a pixel using width and height keys.
		/// </summary>
		/// <param name="w"></param>
		/// <param name="h"></param>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="srcBuf"></param>
		internal virtual void ConnectIcon(int w, int h, int x, int y, byte[] srcBuf)
		{
		}

		/// <summary>
		/// Filter a run of pixels.
		/// </summary>
		/// <param name="dstBuf">The Destination bitmap.</param>
		/// <param name="index">The index inside the data array of the destination bitmap.</param>
		/// <param name="dx">The x coordinate of the first pixel.</param>
		/// <param name="dy">The y coordinate of the first pixel.</param>
		/// <param name="count">The number of pixels to write.</param>
		internal override void FormatDirectory(int[] dstBuf, int index, int dx, int dy, int count)
		{
			incrLine.IncreaseIcon(dx + umul, dy + vmul, count);

			int[] pixel = new int[4];
			int dataIndex = 0;
			uint weightScale = firstVariable.AttachSolution;
			// Filter table positions carry 8 fraction bits, so this is the loop bound in those
			// units.
			int vfraction = (int)weightScale << 8;
			// Half the filter footprint in 8.8 fixed point. It is subtracted below so the
			// footprint is centred on the sampling position.
			int uCenter = (int)weightScale * currentLock >> 1;
			int vCenter = (int)weightScale * nodeInstance >> 1;
			short[] wtMat = firstVariable.CheckServer;

			do
			{
				// The stepper's position overwrites dx and dy. The arguments only set the starting
				// position above.
				incrLine.ExtractControl(ref dx, ref dy);
				dx += ubase - uCenter;
				dy += vbase - vCenter;

				// Starting each sum at 1 << 13 (half of one 14-bit weight unit) rounds the later
				// division.
				pixel[0] = pixel[1] = pixel[2] = pixel[3] = 1 << (shift - 1);

				int HighU = dy >> 8;
				int Uin = (255 - (dy & 255)) * dataEnabled >> 8;
				int work = 0;

				int HighV = dx >> 8;
				int Vin = (255 - (dx & 255)) * currentUserData >> 8;
				int tmp = Vin;
				// Rows are counted from the bottom of the image, so the row index is flipped.
				dataIndex = this.RemovePackage(HighV, this.texHeight - HighU - 1);

				int kv = HighV;
				int ku = HighU;

				while (true)
				{
					int wt1 = wtMat[Uin];
					Vin = tmp;

					while (true)
					{
						// The product of two 14-bit weights is shifted back to 14 bits, with
						// rounding.
						int wt2 = wt1 * wtMat[Vin] + (1 << (shift - 1)) >> this.shift;
						pixel[0] += this.pixelData[dataIndex * 4 + 0] * wt2;
						pixel[1] += this.pixelData[dataIndex * 4 + 1] * wt2;
						pixel[2] += this.pixelData[dataIndex * 4 + 2] * wt2;
						pixel[3] += this.pixelData[dataIndex * 4 + 3] * wt2;
						work += wt2;

						Vin += currentUserData;
						if (Vin >= vfraction)
							break;

						kv++;
						dataIndex = RemovePackage(kv, this.texHeight - ku - 1);
					}

					Uin += dataEnabled;
					if (Uin >= vfraction)
						break;

					kv = HighV;
					ku++;
					dataIndex = RemovePackage(kv, this.texHeight - ku - 1);
				}

				// work is the sum of the weights used. At least one weight in the footprint must
				// be nonzero, or this divides by zero.
				pixel[0] /= work;
				pixel[1] /= work;
				pixel[2] /= work;
				pixel[3] /= work;

				// The weights are signed shorts, so a sum can fall below 0 or rise above 255. Each
				// channel is clamped.
				if (pixel[0] < 0) pixel[0] = 0;
				if (pixel[1] < 0) pixel[1] = 0;
				if (pixel[2] < 0) pixel[2] = 0;
				if (pixel[3] < 0) pixel[3] = 0;

				if (pixel[3] > 255) pixel[3] = 255;
				// Alpha is clamped before opacity is applied, so the product stays at most 255 *
				// 255. For example, alpha 255 with opacity 255 gives 255, and with opacity 0 gives
				// 0.
				pixel[3] = pixel[3] * this.opacity + 255 >> 8;

				if (pixel[0] > 255) pixel[0] = 255;
				if (pixel[1] > 255) pixel[1] = 255;
				if (pixel[2] > 255) pixel[2] = 255;

				// pixel[0] goes to the red byte, pixel[1] to green and pixel[2] to blue.
				dstBuf[index] = pixel[3] << 24 | pixel[0] << 16 | pixel[1] << 8 | pixel[2];

				index++;
				incrLine = PageSerializer.SaveDomain(incrLine);
			}
			while (--count > 0);
		}
	}
}
