/*
 * Resamples a palette-indexed image through a separable weight table for each output pixel. For
 * each step, the QueueFactory in messageAvailable yields a fixed-point source position. The window
 * of source pixels around that position is visited row by row, and each pixel's palette index
 * comes from ShowServer, which subclasses override to decode their storage. The four palette
 * channels are weighted, summed and divided by the total weight, then clamped to 0..255, and the
 * fourth channel is also scaled by windowSet before packing.
 */
namespace MivaFen.Render.Xamarin.Android
{
	using MivaFen.Content;
	using MivaFen.Core;

	internal class FormToken : DialogQueue
	{
		/// <summary>
		/// parentNames is the image stream's first strip and nameDisposed is the palette, with four
		/// bytes per entry; valuesHandle and variable hold the image width and height.
		/// </summary>
		protected byte[] parentNames;
		protected int valuesHandle;
		protected int variable;
		protected byte[] nameDisposed;
		/// <summary>
		/// This is the right shift applied to the product of two weight-table entries; adding
		/// 0x2000 first rounds the result to nearest.
		/// </summary>
		protected int urlInitialized = 14;

		internal FormToken(PdfVisualImage image, QueueFactory interpolator, ServerResolver filter, byte[] palette, byte opacity) : base(image, interpolator, filter, opacity)
		{
			this.activeTimer = 1;
			this.nameDisposed = palette;
			this.valuesHandle = image.Width;
			this.variable = image.Height;
			this.parentNames = (image.ImageStream as PdfImageStream).Strips[0];
		}

		/// <summary>
		/// The base version returns index 0; subclasses return the real palette index.
		/// </summary>
		internal virtual int ShowServer(int x, int y)
		{
			return 0;
		}

		internal virtual void RegisterTeltanex(int x, int y, int width, int height, byte[] buffer)
		{
		}

		internal override void AttachDockingPane(int[] pixels, int offset, int x, int y, int count)
		{
			messageAvailable.CheckPartition(x + userData, y + optionsMap, count);
			int[] channels = new int[4];
			int index = 0;
			int filterRadius = (int)firstCancel.AllocateBuilder;
			int limit = filterRadius << 8;
			int offsetX = (filterRadius * propStoreID) >> 1;
			int offsetY = (filterRadius * versionHandle) >> 1;
			short[] weights = firstCancel.NavigateMenu;

			do
			{
				// x and y are overwritten here on every step, so their incoming values only feed
				// CheckPartition.
				messageAvailable.BuildNetwork(ref x, ref y);
				x += nextFilter - offsetX;
				y += timerPosition - offsetY;

				channels[0] = channels[1] = channels[2] = channels[3] = 0x2000;

				int startY = (y >> 8);
				// The fractional part picks the starting weight-table slot. For example, y&255 =
				// 64 with reasonDisposed 256 gives (191*256)>>8 = 191, and stepping by
				// reasonDisposed stops once the slot reaches limit.
				int weightY = ((255 - (y & 255)) * reasonDisposed) >> 8;
				int weightSum = 0;
				int startX = (x >> 8);
				int weightX = ((255 - (x & 255)) * parentKeywords) >> 8;
				int firstWeightX = weightX;
				index = ShowServer(startX, variable - startY - 1);
				int sourceX = startX;
				int sourceY = startY;

				while (true)
				{
					int rowWeight = weights[weightY];
					weightX = firstWeightX;

					while (true)
					{
						int weight = (rowWeight * weights[weightX] + 0x2000) >> urlInitialized;

						channels[0] += nameDisposed[index * 4] * weight;
						channels[1] += nameDisposed[index * 4 + 1] * weight;
						channels[2] += nameDisposed[index * 4 + 2] * weight;
						channels[3] += nameDisposed[index * 4 + 3] * weight;
						weightSum += weight;

						weightX += parentKeywords;

						if (weightX >= limit)
						{
							break;
						}

						sourceX++;
						index = ShowServer(sourceX, variable - sourceY - 1);
					}

					weightY += reasonDisposed;

					if (weightY >= limit)
					{
						break;
					}

					sourceX = startX;
					sourceY++;
					index = ShowServer(sourceX, variable - sourceY - 1);
				}

				channels[0] /= weightSum;
				channels[1] /= weightSum;
				channels[2] /= weightSum;
				channels[3] /= weightSum;

				if (channels[0] < 0)
				{
					channels[0] = 0;
				}

				if (channels[1] < 0)
				{
					channels[1] = 0;
				}

				if (channels[2] < 0)
				{
					channels[2] = 0;
				}

				if (channels[3] < 0)
				{
					channels[3] = 0;
				}

				if (channels[3] > 255)
				{
					channels[3] = 255;
				}

				channels[3] = (channels[3] * windowSet + 255) >> 8;

				if (channels[0] > 255)
				{
					channels[0] = 255;
				}

				if (channels[1] > 255)
				{
					channels[1] = 255;
				}

				if (channels[2] > 255)
				{
					channels[2] = 255;
				}

				pixels[offset] = (channels[3] << 24) + (channels[0] << 16) + (channels[1] << 8) + channels[2];
				offset++;
				messageAvailable = QueueFactory.AttachSolution(messageAvailable);
				count--;
			} while (count > 0);
		}
	}
}
