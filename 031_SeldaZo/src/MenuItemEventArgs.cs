/*
 * Resamples a palette-indexed image into packed 32-bit pixels. For each of count outputs,
 * DeleteNode maps the position through windowSet, sums palette colours over a grid of source
 * pixels weighted from a shared table, divides by the total weight, clamps, scales alpha and
 * packs. Subclasses override HideDomain to supply palette indices.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace SeldaZo
{
  internal class MenuItemEventArgs : RegistryHelper
	{
		/// <summary>
		/// The image stream must be a PdfImageStream; otherwise the as cast gives null and reading
		/// Strips throws.
		/// </summary>
		internal MenuItemEventArgs(PdfVisualImage image, ImageCollection interpolator, StoreEventArgs context, byte[] palette, byte option) : base(image, interpolator, context, option)
		{
      this.childHandler = 1;
      this.session = palette;
			this.rootReason   = image.Width;
			this.versionID = image.Height;
			this.filterEnabled  = (image.ImageStream as PdfImageStream).Strips[0];
		}

		/// <summary>
		/// The base returns 0, so palette entry 0 is used unless a subclass overrides it.
		/// </summary>
		virtual internal int HideDomain(int x, int y)
		{
			return 0;
		}

		virtual internal void PublishComponent(int x, int y, int width, int height, byte[] buffer)
		{
		}

		protected byte[] filterEnabled;
		protected int rootReason;
		protected int versionID;
		protected byte[] session;
		protected int keywordsInstance = 14;

		internal override void DeleteNode(int[] pixels, int offset, int x, int y, int count)
		{
			this.windowSet.FreeConnection(x + this.currentWrapper, y + this.logList, count);

			int[] sums = new int[4];

			unchecked
			{
				uint scale = this.currentMessage.DetachBitmap;
				int limit = (int)scale << 8;
				int offsetX = ((int)scale * this.logHeader) >> 1;
				int offsetY = ((int)scale * this.childUserData) >> 1;

				short[] weights = this.currentMessage.BatchBuildActivator;

				do
				{
					this.windowSet.DisableDevice(ref x, ref y);
					x += syncObjectAvailable - offsetX;
					y += reasonDisposed - offsetY;

					sums[0] = sums[1] = sums[2] = sums[3] = 8192;

					int row = y >> 8;
					int weightY = ((255 - (y & 255)) * this.lastVariable) >> 8;
					int weightSum = 0;
					int column = x >> 8;
					// Positions have 8 fractional bits. Example: scale 2 gives limit 512; with
					// rootUserData 256 and fraction 0, weightX goes 255, 511, then 767 stops, so
					// two columns are sampled.
					int firstWeightX = ((255 - (x & 255)) * this.rootUserData) >> 8;
					int startWeightX = firstWeightX;
					// Rows are flipped as versionID - row - 1, so row 0 asks HideDomain for the
					// last image row.
					int paletteIndex = HideDomain(column, this.versionID - row - 1);
					int sampleX = column;
					int sampleY = row;

          while(true)
          {
						int rowWeight = weights[weightY];
						int weightX = startWeightX;
						while (true)
						{
							// With the default shift of 14, adding 8192 rounds the product of the
							// two weights to nearest.
							int weight = (rowWeight * weights[weightX] + 8192) >> this.keywordsInstance;
							sums[0] += this.session[(paletteIndex * 4) + 0] * weight;
							sums[1] += this.session[(paletteIndex * 4) + 1] * weight;
							sums[2] += this.session[(paletteIndex * 4) + 2] * weight;
							sums[3] += this.session[(paletteIndex * 4) + 3] * weight;
							weightSum += weight;

							weightX += this.rootUserData;

							if (weightX >= limit)
							{
								break;
							}

							sampleX++;
							paletteIndex = HideDomain(sampleX, this.versionID - sampleY - 1);
						}
						weightY += this.lastVariable;

						if (weightY >= limit)
						{
							break;
						}

						sampleX = column;
						sampleY++;
						paletteIndex = HideDomain(sampleX, this.versionID - sampleY - 1);
          }

          sums[0] /= weightSum;
					sums[1] /= weightSum;
					sums[2] /= weightSum;
					sums[3] /= weightSum;

					if (sums[0] < 0)
					{
						sums[0] = 0;
					}

					if (sums[1] < 0)
					{
						sums[1] = 0;
					}

					if (sums[2] < 0)
					{
						sums[2] = 0;
					}

					if (sums[3] < 0)
					{
						sums[3] = 0;
					}

					if (sums[3] > 255)
					{
						sums[3] = 255;
					}
					// Alpha is clamped before scaling by variableList; for variableList 128, alpha
					// 255 becomes (32640 + 255) >> 8 = 128.
					sums[3] = ((sums[3] * this.variableList) + 255) >> 8;

					if (sums[0] > 255)
					{
						sums[0] = 255;
					}

					if (sums[1] > 255)
					{
						sums[1] = 255;
					}

					if (sums[2] > 255)
					{
						sums[2] = 255;
					}

					// Packed as alpha, then session bytes 0, 1 and 2 from high to low.
					pixels[offset] = (sums[3] << 24) + (sums[0] << 16) + (sums[1] << 8) + sums[2];
					offset++;

					this.windowSet = ImageCollection.FormatStub(this.windowSet);

					count--;
				} while (count > 0);
			}
		}
	}
}
