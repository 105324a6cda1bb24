/*
 * Resamples a 1-bit image to opaque gray pixels with a separable filter table. For each output
 * pixel, DeleteToolbar finds the covered source block and has ExtractConnection copy it into a
 * scratch buffer with edge extension. It then weights each sample by table entries for its column
 * and row, and normalizes by the weight total.
 */
using System;
using MivaFen.Content;
using MivaFen.Rendering.Core;

#region resource
namespace SeldaZo
{
	internal class ResourceLoader : BuilderService
	{
		int versionDisposed;

		int queryCount;

		int windowAvailable;

		byte[] wrapperCollection;

		internal ResourceLoader(PdfVisualImage addressDisposed, DockingPaneResolver parentSession,
			 TemplateScope urlDisposed,
			byte[] categoryPosition, byte addressLength)
			: base(addressDisposed, parentSession, urlDisposed, categoryPosition, addressLength)
		{
			containerPosition = 1;
			this.queryCount = 8;
			this.versionDisposed = 1;
			this.windowAvailable = (this.urlDisposed + 7) >> 3;
			// Scratch buffer for one source block; columns * rows of a block must fit in its 65536
			// bytes.
			wrapperCollection = new byte[65536];
		}

		/// <param name="addressDisposed">x</param>
		/// <param name="parentSession">y</param>
		/// <returns>color</returns>
		internal override int NavigateDisk(int addressDisposed, int parentSession)
		{
			return 0;
		}

		internal override void ExtractConnection(int addressDisposed, int parentSession,
			int urlDisposed, int categoryPosition,
	  byte[] addressLength)
		{
			int xx, yy, index;
			byte valX = 0;
			{
				int parity, limit, x;

				int j = 0;
				for (; j < categoryPosition; j++)
				{
					yy = parentSession + j;
					if (yy < 0)
						yy = 0;
					else if (yy >= this.categoryPosition)
						yy = this.categoryPosition - 1;

					x = yy * this.windowAvailable;

					//fill with 0 when x < 0
					int i = 0;
					// Columns left of the image repeat the row's first pixel, taken from its first
					// byte shifted right by 7.
					xx = addressDisposed + i;
					if (xx < 0)
					{
						xx = 0;
						index = x;
						parity = (int)(7);
						valX = (byte)(this.parentSession[index] >> parity);
						addressLength[j * urlDisposed + i] = valX;
						i++;
						while (addressDisposed + i < 0)
						{
							addressLength[j * urlDisposed + i] = valX;
							i++;
						}
					}

					// The limit stops at the image's right edge; later columns reuse the last
					// value read.
					for (limit = Math.Min(urlDisposed, this.urlDisposed - addressDisposed - i); i < limit; i++)
					{
						xx = addressDisposed + i; //index of x-coordinate
						index = (yy) * this.windowAvailable + xx / this.queryCount;
						byte mod = (byte)(xx % this.queryCount);
						parity = (int)(7 - mod);

						valX = (byte)((this.parentSession[index] >> parity) & this.versionDisposed);
						addressLength[j * urlDisposed + i] = valX;
					}

					for (; i < urlDisposed; i++)
					{
						addressLength[j * urlDisposed + i] = valX;
					}
				}
			}
		}


		internal override void DeleteToolbar(int[] addressDisposed, int parentSession,
			int urlDisposed, int categoryPosition,
	  int addressLength)
		{
			valuesCache.GenerateTeltanex(urlDisposed + colorDisposed, categoryPosition + currentLog, addressLength);
			int v2 = 0;
			int sample = 0;
			uint interval = this.parentLog.ResolveClient;
			int ii = (int)interval << 8;
			int ks = ((int)interval * managerHeader) >> 1;
			int iks = ((int)interval * previousManager) >> 1;
			short[] tab = parentLog.ListPartition;

			do
			{
				valuesCache.InsertXmlFile(ref urlDisposed, ref categoryPosition);

				urlDisposed += childMessage - ks;
				categoryPosition += categoryCache - iks;

				v2 = 8192;
				int ny = categoryPosition >> 8;
				int ch = (255 - (categoryPosition & 255)) * lastMessage >> 8;
				int weightSum = 0;
				int nx = urlDisposed >> 8;
				int kx = (255 - (urlDisposed & 255)) * nextPropStore >> 8;
				int kxStart = kx;
				// With ii 512, kx 64 and nextPropStore 128, columns is (512 - 64 + 127) / 128 = 4,
				// matching the kx values 64, 192, 320 and 448 the inner loop visits before
				// reaching ii.
				int columns = (ii - kx + nextPropStore - 1) / nextPropStore;
				int rows = (ii - ch + lastMessage - 1) / lastMessage;
				// The block's starting row is flipped against the image height, and its samples
				// sit row-major with stride columns, as indexed below.
				ExtractConnection(nx, this.categoryPosition - ny - rows, columns, rows, wrapperCollection);

				for (int row = 0; ; row++)
				{
					int weightY = tab[ch];
					kx = kxStart;
					for (int column = 0; ; column++)
					{
						sample = 255 * wrapperCollection[row * columns + column];
						// this.addressLength is the class's field, not the pixel-count parameter;
						// 8192 is added to the product of row and column table weights before the
						// shift.
						int weight = (weightY * tab[kx] + 8192) >> this.addressLength;
						v2 += sample * weight;
						weightSum += weight;
						kx += nextPropStore;
						if (kx >= ii)
							break;
					}
					ch += lastMessage;
					if (ch >= ii)
						break;
				}

				// The weighted sum, with each sample scaled by 255, is divided by the weight total
				// and clamped to 0..255.
				v2 /= weightSum;
				if (v2 < 0)
				{
					v2 = 0;
				}
				else if (v2 > 255)
				{
					v2 = 255;
				}
				// -16777216 is 0xFF000000, full alpha, with the same value in all three color
				// bytes for gray.
				addressDisposed[parentSession] = -16777216 + (v2 << 16) + (v2 << 8) + v2;

				parentSession++;
				valuesCache = DockingPaneResolver.ReduceBuilder(valuesCache);
				addressLength--;
			} while (addressLength > 0);
		}
	}
}
#endregion
