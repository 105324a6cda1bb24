/*
 * Blends source pixels over destination pixels with ordinary straight-alpha compositing,
 * overriding every AspectQueue overload. Each loop walks count pixels, folds the per-pixel mask
 * byte into the source alpha, skips pixels where that result is zero, and mixes channels in double
 * precision before truncating back to bytes. Where the destination carries alpha below 255, the
 * new alpha is the union of both and the source weight is divided by it, so stored colors stay
 * unpremultiplied. The layouts are packed ARGB ints, RGBA bytes, single gray bytes, gray-alpha
 * byte pairs and RGB byte triples.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
	internal class FormStream : AspectQueue
	{
		public FormStream()
		{
		}

		/// <summary>
		/// Pixels are packed ints with alpha in bits 24 to 31, then red, green and blue in the
		/// lower bytes.
		/// </summary>
		internal override void FreeDialog(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			for (int index = 0; index < count; index++)
			{
				// Mask and alpha are combined as (a*m + 255) >> 8, close to a*m/255: a=128 and
				// m=255 give 32895 >> 8 = 128, and a zero in either gives 255 >> 8 = 0, which
				// skips the pixel.
				var srcAlpha = (byte)((source[sourceOffset + index] >> 24 & 255) * mask[maskOffset + index] + 255 >> 8);

				if (srcAlpha != 0)
				{
					// The sum reaches 65280 only when both alpha and mask are 255, so the source
					// pixel is copied unchanged with no arithmetic.
					if (srcAlpha == 255)
					{
						destination[destinationOffset + index] = source[sourceOffset + index];
					}
					else
					{
						var srcRed = (byte)(source[sourceOffset + index] >> 16 & 255);
						var srcGreen = (byte)(source[sourceOffset + index] >> 8 & 255);
						var srcBlue = (byte)(source[sourceOffset + index] & 255);

						var dstAlpha = (byte)(destination[destinationOffset + index] >> 24 & 255);
						var dstRed = (byte)(destination[destinationOffset + index] >> 16 & 255);
						var dstGreen = (byte)(destination[destinationOffset + index] >> 8 & 255);
						var dstBlue = (byte)(destination[destinationOffset + index] & 255);

						var srcWeight = srcAlpha / 255.0;

						// An opaque destination stays opaque and keeps srcWeight as is. Otherwise
						// the new alpha is Da + Sa - Da*Sa: with Da = Sa = 128/255, about 0.502
						// each, it is 0.752, stored as 191.
						if (dstAlpha != 255)
						{
							var resultAlpha = dstAlpha / 255.0;

							resultAlpha = resultAlpha + srcWeight - resultAlpha * srcWeight;

							dstAlpha = (byte)(resultAlpha * 255.0);

							// Dividing by the new alpha gives the source its share of the result,
							// so colors stay unpremultiplied; above, srcWeight becomes 0.502 /
							// 0.752, about 0.668, and on a fully transparent destination it
							// becomes 1, so the source color replaces the old one.
							srcWeight /= resultAlpha;
						}

						var dstWeight = 1.0 - srcWeight;

						// Casting to byte truncates: source red 200 at alpha 128 over opaque red
						// 100 gives 100*0.498 + 200*0.502 = 150.2, stored as 150.
						dstBlue = (byte)(dstBlue * dstWeight + srcBlue * srcWeight);
						dstGreen = (byte)(dstGreen * dstWeight + srcGreen * srcWeight);
						dstRed = (byte)(dstRed * dstWeight + srcRed * srcWeight);

						// Channels go back in the same ARGB order they were read from.
						destination[destinationOffset + index] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// A single packed ARGB color is the source; its channels are split once, outside the loop.
		/// </summary>
		internal override void FreeDialog(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			var colorAlpha = (byte)(color >> 24 & 255);

			var srcRed = (byte)(color >> 16 & 255);

			var srcGreen = (byte)(color >> 8 & 255);

			var srcBlue = (byte)(color & 255);

			for (int index = 0; index < count; index++)
			{
				var srcAlpha = (byte)(colorAlpha * mask[maskOffset + index] + 255 >> 8);

				if (srcAlpha != 0)
				{
					if (srcAlpha == 255)
					{
						// As above, 255 means color alpha and mask are both 255, so the packed
						// color is written as is.
						destination[destinationOffset + index] = color;
					}
					else
					{
						var dstAlpha = (byte)(destination[destinationOffset + index] >> 24 & 255);

						var dstRed = (byte)(destination[destinationOffset + index] >> 16 & 255);

						var dstGreen = (byte)(destination[destinationOffset + index] >> 8 & 255);

						var dstBlue = (byte)(destination[destinationOffset + index] & 255);

						var srcWeight = srcAlpha / 255.0;

						if (dstAlpha != 255)
						{
							var resultAlpha = dstAlpha / 255.0;

							resultAlpha = resultAlpha + srcWeight - resultAlpha * srcWeight;

							dstAlpha = (byte)(resultAlpha * 255.0);

							srcWeight /= resultAlpha;
						}

						var dstWeight = 1.0 - srcWeight;

						dstBlue = (byte)(dstBlue * dstWeight + srcBlue * srcWeight);
						dstGreen = (byte)(dstGreen * dstWeight + srcGreen * srcWeight);
						dstRed = (byte)(dstRed * dstWeight + srcRed * srcWeight);

						destination[destinationOffset + index] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// Pixels are four bytes each, red, green, blue, alpha, and the mask byte for pixel i sits
		/// at maskOffset + i. There is no copy shortcut: a weight of 1 already yields the source
		/// colors, and on a non-opaque destination it also sets alpha to 255.
		/// </summary>
		internal override void FreeDialog(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			for (int index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					var srcAlpha = source[sourceOffset + 4 * index + 3];

					if (srcAlpha != 0)
					{
						var srcRed = source[sourceOffset + 4 * index + 0];
						var srcGreen = source[sourceOffset + 4 * index + 1];
						var srcBlue = source[sourceOffset + 4 * index + 2];

						var dstRed = destination[destinationOffset + 4 * index];
						var dstGreen = destination[destinationOffset + 4 * index + 1];
						var dstBlue = destination[destinationOffset + 4 * index + 2];
						var dstAlpha = destination[destinationOffset + 4 * index + 3];

						// The weight is mask times alpha over 65025, taken in doubles: mask 128
						// with alpha 255 gives 32640 / 65025, about 0.502.
						var srcWeight = mask[maskOffset + index] * srcAlpha / 255.0 / 255.0;

						if (dstAlpha != 255)
						{
							var resultAlpha = dstAlpha / 255.0;

							resultAlpha = resultAlpha + srcWeight - resultAlpha * srcWeight;

							dstAlpha = (byte)(resultAlpha * 255.0);

							srcWeight /= resultAlpha;
						}

						var dstWeight = 1.0 - srcWeight;

						dstBlue = (byte)(dstBlue * dstWeight + srcBlue * srcWeight);
						dstGreen = (byte)(dstGreen * dstWeight + srcGreen * srcWeight);
						dstRed = (byte)(dstRed * dstWeight + srcRed * srcWeight);

						destination[destinationOffset + 4 * index] = dstRed;
						destination[destinationOffset + 4 * index + 1] = dstGreen;
						destination[destinationOffset + 4 * index + 2] = dstBlue;
						destination[destinationOffset + 4 * index + 3] = dstAlpha;
					}
				}
			}
		}

		/// <summary>
		/// The packed ARGB color is written into four-byte red, green, blue, alpha pixels.
		/// </summary>
		internal override void FreeDialog(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			var srcRed = (byte)(color >> 16 & 255);

			var srcGreen = (byte)(color >> 8 & 255);

			var srcBlue = (byte)(color & 255);

			for (int index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					// Read inside the loop because the next step overwrites it with the
					// mask-scaled value for this pixel.
					var srcAlpha = (byte)(color >> 24 & 255);

					if (srcAlpha != 0)
					{
						// Both factors are at least 1 here, so the product plus 255 is at least
						// 256 and the scaled alpha never drops to zero.
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);

						if (srcAlpha == 255)
						{
							destination[destinationOffset + 4 * index] = srcRed;
							destination[destinationOffset + 4 * index + 1] = srcGreen;
							destination[destinationOffset + 4 * index + 2] = srcBlue;
							// Alpha 255 is stored, since that is the only value reaching this
							// branch.
							destination[destinationOffset + 4 * index + 3] = srcAlpha;
						}
						else
						{
							var dstRed = destination[destinationOffset + 4 * index];
							var dstGreen = destination[destinationOffset + 4 * index + 1];
							var dstBlue = destination[destinationOffset + 4 * index + 2];
							var dstAlpha = destination[destinationOffset + 4 * index + 3];

							var srcWeight = srcAlpha / 255.0;

							if (dstAlpha != 255)
							{
								var resultAlpha = dstAlpha / 255.0;

								resultAlpha = resultAlpha + srcWeight - resultAlpha * srcWeight;

								dstAlpha = (byte)(resultAlpha * 255.0);

								srcWeight /= resultAlpha;
							}

							var dstWeight = 1.0 - srcWeight;

							dstBlue = (byte)(dstBlue * dstWeight + srcBlue * srcWeight);
							dstGreen = (byte)(dstGreen * dstWeight + srcGreen * srcWeight);
							dstRed = (byte)(dstRed * dstWeight + srcRed * srcWeight);

							destination[destinationOffset + 4 * index] = dstRed;
							destination[destinationOffset + 4 * index + 1] = dstGreen;
							destination[destinationOffset + 4 * index + 2] = dstBlue;
							destination[destinationOffset + 4 * index + 3] = dstAlpha;
						}
					}
				}
			}
		}

		/// <summary>
		/// The destination holds one gray byte per pixel with no alpha, and the source holds gray,
		/// alpha pairs, so the source is laid over with a plain linear mix and nothing tracks
		/// coverage.
		/// </summary>
		internal override void OpenNode(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			for (int index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					var srcAlpha = source[sourceOffset + 2 * index + 1];

					if (srcAlpha != 0)
					{
						var srcGray = source[sourceOffset + 2 * index];

						var dstGray = destination[destinationOffset + index];

						// Example: mask 255, source alpha 51, source gray 201 over gray 100 gives
						// weight 0.2 and 100*0.8 + 201*0.2 = 120.2, stored as 120.
						var srcWeight = mask[maskOffset + index] * srcAlpha / 255.0 / 255.0;

						var dstWeight = 1.0 - srcWeight;

						dstGray = (byte)(dstGray * dstWeight + srcGray * srcWeight);

						destination[destinationOffset + index] = dstGray;
					}
				}
			}
		}

		/// <summary>
		/// The color packs gray in its low byte and alpha in bits 8 to 15; higher bits are ignored.
		/// </summary>
		internal override void OpenNode(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			var srcAlpha = (byte)(color >> 8 & 255);

			var srcGray = (byte)(color & 255);

			for (int index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0 && srcAlpha != 0)
				{
					var dstGray = destination[destinationOffset + index];

					var srcWeight = mask[maskOffset + index] * srcAlpha / 255.0 / 255.0;

					var dstWeight = 1.0 - srcWeight;

					dstGray = (byte)(dstGray * dstWeight + srcGray * srcWeight);

					destination[destinationOffset + index] = dstGray;
				}
			}
		}

		/// <summary>
		/// Destination and source both hold gray, alpha byte pairs, so alpha is accumulated as in
		/// FreeDialog.
		/// </summary>
		internal override void NavigateMenuItem(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			for (int index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					var srcAlpha = source[sourceOffset + 2 * index + 1];

					if (srcAlpha != 0)
					{
						var srcGray = source[sourceOffset + 2 * index];

						var dstGray = destination[destinationOffset + 2 * index];
						var dstAlpha = destination[destinationOffset + 2 * index + 1];

						var srcWeight = mask[maskOffset + index] * srcAlpha / 255.0 / 255.0;

						// Same union as FreeDialog: a transparent destination takes the source
						// gray outright, since the weight divides to 1.
						if (dstAlpha != 255)
						{
							var resultAlpha = dstAlpha / 255.0;

							resultAlpha = resultAlpha + srcWeight - resultAlpha * srcWeight;

							dstAlpha = (byte)(resultAlpha * 255.0);

							srcWeight /= resultAlpha;
						}

						var dstWeight = 1.0 - srcWeight;

						dstGray = (byte)(dstGray * dstWeight + srcGray * srcWeight);

						destination[destinationOffset + 2 * index] = dstGray;
						destination[destinationOffset + 2 * index + 1] = dstAlpha;
					}
				}
			}
		}

		/// <summary>
		/// The color packs gray in its low byte and alpha in bits 8 to 15, as for OpenNode.
		/// </summary>
		internal override void NavigateMenuItem(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			var srcAlpha = (byte)(color >> 8 & 255);

			var srcGray = (byte)(color & 255);

			for (int index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0 && srcAlpha != 0)
				{
					var dstGray = destination[destinationOffset + 2 * index];
					var dstAlpha = destination[destinationOffset + 2 * index + 1];

					var srcWeight = mask[maskOffset + index] * srcAlpha / 255.0 / 255.0;

					if (dstAlpha != 255)
					{
						var resultAlpha = dstAlpha / 255.0;

						resultAlpha = resultAlpha + srcWeight - resultAlpha * srcWeight;

						dstAlpha = (byte)(resultAlpha * 255.0);

						srcWeight /= resultAlpha;
					}

					var dstWeight = 1.0 - srcWeight;

					dstGray = (byte)(dstGray * dstWeight + srcGray * srcWeight);

					destination[destinationOffset + 2 * index] = dstGray;
					destination[destinationOffset + 2 * index + 1] = dstAlpha;
				}
			}
		}

		/// <summary>
		/// Source pixels are red, green, blue, alpha bytes and destination pixels are three color
		/// bytes with no alpha, so only a linear mix by mask times source alpha is done.
		/// </summary>
		internal override void OrderMenuItem(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			for (int index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					var srcAlpha = source[sourceOffset + 4 * index + 3];

					if (srcAlpha != 0)
					{
						var srcRed = source[sourceOffset + 4 * index];
						var srcGreen = source[sourceOffset + 4 * index + 1];
						var srcBlue = source[sourceOffset + 4 * index + 2];

						var dstRed = destination[destinationOffset + 3 * index];
						var dstGreen = destination[destinationOffset + 3 * index + 1];
						var dstBlue = destination[destinationOffset + 3 * index + 2];

						var srcWeight = mask[maskOffset + index] * srcAlpha / 255.0 / 255.0;

						var dstWeight = 1.0 - srcWeight;

						dstBlue = (byte)(dstBlue * dstWeight + srcBlue * srcWeight);
						dstGreen = (byte)(dstGreen * dstWeight + srcGreen * srcWeight);
						dstRed = (byte)(dstRed * dstWeight + srcRed * srcWeight);

						destination[destinationOffset + 3 * index] = dstRed;
						destination[destinationOffset + 3 * index + 1] = dstGreen;
						destination[destinationOffset + 3 * index + 2] = dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// The packed ARGB color is mixed into three-byte pixels; its alpha is tested per pixel but
		/// read once.
		/// </summary>
		internal override void OrderMenuItem(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			var srcAlpha = (byte)(color >> 24 & 255);

			var srcRed = (byte)(color >> 16 & 255);

			var srcGreen = (byte)(color >> 8 & 255);

			var srcBlue = (byte)(color & 255);

			for (int index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					if (srcAlpha != 0)
					{
						var dstRed = destination[destinationOffset + 3 * index];
						var dstGreen = destination[destinationOffset + 3 * index + 1];
						var dstBlue = destination[destinationOffset + 3 * index + 2];

						var srcWeight = mask[maskOffset + index] * srcAlpha / 255.0 / 255.0;

						var dstWeight = 1.0 - srcWeight;

						dstBlue = (byte)(dstBlue * dstWeight + srcBlue * srcWeight);
						dstGreen = (byte)(dstGreen * dstWeight + srcGreen * srcWeight);
						dstRed = (byte)(dstRed * dstWeight + srcRed * srcWeight);

						destination[destinationOffset + 3 * index] = dstRed;
						destination[destinationOffset + 3 * index + 1] = dstGreen;
						destination[destinationOffset + 3 * index + 2] = dstBlue;
					}
				}
			}
		}
	}
}
