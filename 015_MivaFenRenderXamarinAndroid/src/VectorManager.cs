/*
 * Resamples a four-byte-per-pixel image through the same separable weight table as FormToken. It
 * reads bytes directly, clamping each sample to the edge, rather than going through ShowServer.
 * When a maskSampler is given, it runs over the same span first. After filtering, the lowest byte
 * of each mask pixel, scaled by windowSet, replaces the top byte of the matching output pixel.
 */
namespace MivaFen.Render.Xamarin.Android
{
	using MivaFen.Content;
	using MivaFen.Core;

	internal class VectorManager : DialogQueue
	{
		/// <summary>
		/// This may be null, in which case each output pixel keeps its filtered top byte.
		/// </summary>
		private GroupLoader maskSampler;
		protected byte[] parentNames;
		protected int valuesHandle;
		protected int variable;
		/// <summary>
		/// This is the shift that rescales the product of two weight-table entries; 0x2000 is added
		/// first so the result rounds.
		/// </summary>
		protected int urlInitialized = 14;

		internal VectorManager(PdfVisualImage image, QueueFactory interpolator, ServerResolver filter, byte opacity, GroupLoader maskSampler) : base(image, interpolator, filter, opacity)
		{
			this.activeTimer = 4;
			this.valuesHandle = image.Width;
			this.variable = image.Height;
			this.maskSampler = maskSampler;
			this.parentNames = (image.ImageStream as PdfImageStream).Strips[0];
		}

		internal override void AttachDockingPane(int[] pixels, int offset, int x, int y, int count)
		{
			messageAvailable.CheckPartition(x + userData, y + optionsMap, count);
			int[] channels = new int[4];
			int index = 0;
			// Saved because offset advances during the loop, and the mask pass must revisit the
			// same span.
			int start = offset;
			int filterRadius = (int)firstCancel.AllocateBuilder;
			int limit = filterRadius << 8;
			int offsetX = (filterRadius * propStoreID) >> 1;
			int offsetY = (filterRadius * versionHandle) >> 1;
			short[] weights = firstCancel.NavigateMenu;
			// Holds one mask value per output pixel; its length keeps the original count even
			// after the loop counts count down.
			int[] maskValues = new int[count];

			// Must run before the loop, because the loop overwrites x and y with interpolated
			// positions.
			if (this.maskSampler != null)
			{
				this.maskSampler.AttachDockingPane(maskValues, 0, x, y, count);
			}

			do
			{
				messageAvailable.BuildNetwork(ref x, ref y);
				x += nextFilter - offsetX;
				y += timerPosition - offsetY;
				channels[0] = channels[1] = channels[2] = channels[3] = 0x2000;

				int startY = (y >> 8);
				int weightY = ((255 - (y & 255)) * reasonDisposed) >> 8;
				int weightSum = 0;
				int startX = (x >> 8);
				int weightX = ((255 - (x & 255)) * parentKeywords) >> 8;
				int firstWeightX = weightX;
				int sourceX = startX;
				int sourceY = startY;
				int clampedX = sourceX;
				int clampedY = sourceY;

				while (true)
				{

					clampedY = sourceY;

					if (clampedY < 0)
					{
						clampedY = 0;
					}

					else
					{
						if (clampedY >= variable)
						{
							clampedY = variable - 1;
						}
					}

					int rowWeight = weights[weightY];
					weightX = firstWeightX;

					while (true)
					{
						clampedX = sourceX;

						if (clampedX < 0)
						{
							clampedX = 0;
						}

						else
						{
							if (clampedX >= valuesHandle)
							{
								clampedX = valuesHandle - 1;
							}
						}

						// Clamping each tap lets the window overhang the image edges and repeat
						// border pixels; rows are flipped into bottom-up storage order.
						index = ((variable - clampedY - 1) * valuesHandle + clampedX) * activeTimer;
						int weight = (rowWeight * weights[weightX] + 0x2000) >> urlInitialized;
						channels[0] += parentNames[index] * weight;
						channels[1] += parentNames[index + 1] * weight;
						channels[2] += parentNames[index + 2] * weight;
						channels[3] += parentNames[index + 3] * weight;
						weightSum += weight;
						weightX += parentKeywords;

						if (weightX >= limit)
						{
							break;
						}

						sourceX++;
					}

					weightY += reasonDisposed;

					if (weightY >= limit)
					{
						break;
					}

					sourceX = startX;
					sourceY++;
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

				// With channel 3 at 255 and windowSet at 255, (65025 + 255) >> 8 = 255; with
				// channel 3 at 0 it gives 0.
				pixels[offset] = ((((channels[3] * windowSet + 255) >> 8) << 24) + (channels[0] << 16) + (channels[1] << 8) + channels[2]);
				offset++;
				messageAvailable = QueueFactory.AttachSolution(messageAvailable);
				count--;
			} while (count > 0);

			if (this.maskSampler != null)
			{
				for (int i = 0; i < maskValues.Length; i++)
				{
					// 16777215 is 0x00FFFFFF, which keeps the three low bytes and drops the
					// filtered top byte.
					pixels[start + i] = ((pixels[start + i] & 16777215) + ((((maskValues[i] & 255) * windowSet + 255) >> 8) << 24));
				}
			}
		}
	}
}
