/*
 * Composites source pixels or a fixed colour onto a destination through a per-pixel mask, for
 * packed ARGB ints, four-byte RGBA, three-byte opaque RGB, one-byte opaque gray and two-byte
 * gray-plus-alpha layouts. Each overload skips pixels with zero mask, scales source alpha by
 * partial coverage, skips pixels whose alpha is then 0, and combines each channel as S·D + S·(255
 * − Da) + D·(255 − Sa) in 0–255 fixed point, with S premultiplied by source alpha. D is
 * premultiplied by destination alpha in the ARGB and RGBA overloads and used as stored elsewhere.
 * In the ARGB and RGBA overloads a destination with alpha 0 is overwritten with the
 * unpremultiplied source; the opaque layouts fix destination alpha at 255 and store none.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Holds no fields; every override works only on the arrays and values passed in.
	/// </summary>
	internal class DatabaseSet : DeploymentScope
	{
		public DatabaseSet()
		{
		}

		/// <summary>
		/// Packed ARGB ints with alpha in the top byte; source, destination and mask share the loop
		/// index, so each needs count entries after its offset.
		/// </summary>
		internal override void BatchBuildMenu(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstA;
			byte dstR;
			byte dstG;
			byte dstB;
			byte dstRp;
			byte dstGp;
			byte dstBp;
			byte srcA;
			byte srcR;
			byte srcG;
			byte srcB;
			byte srcRp;
			byte srcGp;
			byte srcBp;
			for (int index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					srcA = (byte)(source[sourceOffset + index] >> 24 & 255);
					srcR = (byte)(source[sourceOffset + index] >> 16 & 255);
					srcG = (byte)(source[sourceOffset + index] >> 8 & 255);
					srcB = (byte)(source[sourceOffset + index] & 255);
					if (mask[(maskOffset + index)] < 255)
					{
						// Example: srcA 255 under mask 64 gives (16320 + 255) >> 8 = 64.
						srcA = (byte)((int)srcA * (int)mask[(maskOffset + index)] + 255 >> 8);
					}
					if (srcA != 0)
					{
						// The unpremultiplied srcR, srcG and srcB stay untouched because the
						// empty-destination branch below copies them directly.
						srcRp = (byte)((int)srcR * (int)srcA + 255 >> 8);
						srcGp = (byte)((int)srcG * (int)srcA + 255 >> 8);
						srcBp = (byte)((int)srcB * (int)srcA + 255 >> 8);
						dstA = (byte)(destination[(destinationOffset + index)] >> 24 & 255);
						dstR = (byte)(destination[(destinationOffset + index)] >> 16 & 255);
						dstG = (byte)(destination[(destinationOffset + index)] >> 8 & 255);
						dstB = (byte)(destination[(destinationOffset + index)] & 255);
						// An empty destination pixel has nothing to combine with, so the other
						// branch takes the source colour and its mask-scaled alpha as they are.
						if (dstA != 0)
						{
							dstRp = (byte)((int)dstR * (int)dstA + 255 >> 8);
							dstGp = (byte)((int)dstG * (int)dstA + 255 >> 8);
							dstBp = (byte)((int)dstB * (int)dstA + 255 >> 8);
							byte srcInvA = (byte)(255 - srcA);
							byte dstInvA = (byte)(255 - dstA);
							// Example with both opaque: srcRp 128 and dstRp 200 give (25600 + 0 +
							// 0 + 255) >> 8 = 100, darker than either input.
							dstR = (byte)((int)srcRp * (int)dstRp + (int)srcRp * (int)dstInvA + (int)dstRp * (int)srcInvA + 255 >> 8);
							dstG = (byte)((int)srcGp * (int)dstGp + (int)srcGp * (int)dstInvA + (int)dstGp * (int)srcInvA + 255 >> 8);
							dstB = (byte)((int)srcBp * (int)dstBp + (int)srcBp * (int)dstInvA + (int)dstBp * (int)srcInvA + 255 >> 8);
							// Union alpha; e.g. srcA 255 and dstA 100 give 255 + 100 − ((25500 +
							// 255) >> 8) = 255 + 100 − 100 = 255.
							dstA = (byte)((int)srcA + (int)dstA - ((int)srcA * (int)dstA + 255 >> 8));
						}
						else
						{
							dstR = srcR;
							dstG = srcG;
							dstB = srcB;
							dstA = srcA;
						}
						// Repacked in the same ARGB order the destination was read in.
						destination[(destinationOffset + index)] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
					}
				}
			}
		}

		/// <summary>
		/// Fixed-colour ARGB variant: the colour channels are unpacked once before the loop because
		/// nothing in it changes them, while srcA is reloaded per pixel since mask scaling
		/// overwrites it.
		/// </summary>
		internal override void BatchBuildMenu(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstA;
			byte dstR;
			byte dstG;
			byte dstB;
			byte dstRp;
			byte dstGp;
			byte dstBp;
			byte srcA;
			byte srcR = (byte)(color >> 16 & 255);
			byte srcG = (byte)(color >> 8 & 255);
			byte srcB = (byte)(color & 255);
			byte srcRp;
			byte srcGp;
			byte srcBp;
			for (int index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					srcA = (byte)(color >> 24 & 255);
					if (mask[(maskOffset + index)] < 255)
					{
						srcA = (byte)((int)srcA * (int)mask[(maskOffset + index)] + 255 >> 8);
					}
					if (srcA != 0)
					{
						srcRp = (byte)((int)srcR * (int)srcA + 255 >> 8);
						srcGp = (byte)((int)srcG * (int)srcA + 255 >> 8);
						srcBp = (byte)((int)srcB * (int)srcA + 255 >> 8);
						dstA = (byte)(destination[(destinationOffset + index)] >> 24 & 255);
						dstR = (byte)(destination[(destinationOffset + index)] >> 16 & 255);
						dstG = (byte)(destination[(destinationOffset + index)] >> 8 & 255);
						dstB = (byte)(destination[(destinationOffset + index)] & 255);
						if (dstA != 0)
						{
							dstRp = (byte)((int)dstR * (int)dstA + 255 >> 8);
							dstGp = (byte)((int)dstG * (int)dstA + 255 >> 8);
							dstBp = (byte)((int)dstB * (int)dstA + 255 >> 8);
							byte srcInvA = (byte)(255 - srcA);
							byte dstInvA = (byte)(255 - dstA);
							dstR = (byte)((int)srcRp * (int)dstRp + (int)srcRp * (int)dstInvA + (int)dstRp * (int)srcInvA + 255 >> 8);
							dstG = (byte)((int)srcGp * (int)dstGp + (int)srcGp * (int)dstInvA + (int)dstGp * (int)srcInvA + 255 >> 8);
							dstB = (byte)((int)srcBp * (int)dstBp + (int)srcBp * (int)dstInvA + (int)dstBp * (int)srcInvA + 255 >> 8);
							dstA = (byte)((int)srcA + (int)dstA - ((int)srcA * (int)dstA + 255 >> 8));
						}
						else
						{
							dstR = srcR;
							dstG = srcG;
							dstB = srcB;
							dstA = srcA;
						}
						destination[(destinationOffset + index)] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
					}
				}
			}
		}

		/// <summary>
		/// RGBA byte variant: four bytes per pixel at offset + 4 * index in R, G, B, A order; the
		/// mask still advances by one byte per pixel.
		/// </summary>
		internal override void BatchBuildMenu(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstA;
			byte dstR;
			byte dstG;
			byte dstB;
			byte dstRp;
			byte dstGp;
			byte dstBp;
			byte srcA;
			byte srcR;
			byte srcG;
			byte srcB;
			byte srcRp;
			byte srcGp;
			byte srcBp;
			for (int index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					srcR = source[sourceOffset + 4 * index];
					srcG = source[sourceOffset + 4 * index + 1];
					srcB = source[sourceOffset + 4 * index + 2];
					srcA = source[sourceOffset + 4 * index + 3];
					if (mask[(maskOffset + index)] < 255)
					{
						srcA = (byte)((int)srcA * (int)mask[(maskOffset + index)] + 255 >> 8);
					}
					if (srcA != 0)
					{
						srcRp = (byte)((int)srcR * (int)srcA + 255 >> 8);
						srcGp = (byte)((int)srcG * (int)srcA + 255 >> 8);
						srcBp = (byte)((int)srcB * (int)srcA + 255 >> 8);
						dstR = destination[(destinationOffset + 4 * index)];
						dstG = destination[(destinationOffset + 4 * index + 1)];
						dstB = destination[(destinationOffset + 4 * index + 2)];
						dstA = destination[(destinationOffset + 4 * index + 3)];
						// As in the int overload, a destination with alpha 0 takes the source
						// channels and alpha unchanged.
						if (dstA != 0)
						{
							dstRp = (byte)((int)dstR * (int)dstA + 255 >> 8);
							dstGp = (byte)((int)dstG * (int)dstA + 255 >> 8);
							dstBp = (byte)((int)dstB * (int)dstA + 255 >> 8);
							byte srcInvA = (byte)(255 - srcA);
							byte dstInvA = (byte)(255 - dstA);
							dstR = (byte)((int)srcRp * (int)dstRp + (int)srcRp * (int)dstInvA + (int)dstRp * (int)srcInvA + 255 >> 8);
							dstG = (byte)((int)srcGp * (int)dstGp + (int)srcGp * (int)dstInvA + (int)dstGp * (int)srcInvA + 255 >> 8);
							dstB = (byte)((int)srcBp * (int)dstBp + (int)srcBp * (int)dstInvA + (int)dstBp * (int)srcInvA + 255 >> 8);
							dstA = (byte)((int)srcA + (int)dstA - ((int)srcA * (int)dstA + 255 >> 8));
						}
						else
						{
							dstR = srcR;
							dstG = srcG;
							dstB = srcB;
							dstA = srcA;
						}
						destination[(destinationOffset + 4 * index)] = dstR;
						destination[(destinationOffset + 4 * index + 1)] = dstG;
						destination[(destinationOffset + 4 * index + 2)] = dstB;
						destination[(destinationOffset + 4 * index + 3)] = dstA;
					}
				}
			}
		}

		/// <summary>
		/// Fixed ARGB colour blended into RGBA bytes; R, G and B are extracted once, and alpha is
		/// reloaded for each covered pixel.
		/// </summary>
		internal override void BatchBuildMenu(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstA;
			byte dstR;
			byte dstG;
			byte dstB;
			byte dstRp;
			byte dstGp;
			byte dstBp;
			byte srcA;
			byte srcR = (byte)(color >> 16 & 255);
			byte srcG = (byte)(color >> 8 & 255);
			byte srcB = (byte)(color & 255);
			byte srcRp;
			byte srcGp;
			byte srcBp;
			for (int index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					srcA = (byte)(color >> 24 & 255);
					if (mask[(maskOffset + index)] < 255)
					{
						srcA = (byte)((int)srcA * (int)mask[(maskOffset + index)] + 255 >> 8);
					}
					if (srcA != 0)
					{
						srcRp = (byte)((int)srcR * (int)srcA + 255 >> 8);
						srcGp = (byte)((int)srcG * (int)srcA + 255 >> 8);
						srcBp = (byte)((int)srcB * (int)srcA + 255 >> 8);
						dstR = destination[(destinationOffset + 4 * index)];
						dstG = destination[(destinationOffset + 4 * index + 1)];
						dstB = destination[(destinationOffset + 4 * index + 2)];
						dstA = destination[(destinationOffset + 4 * index + 3)];
						if (dstA != 0)
						{
							dstRp = (byte)((int)dstR * (int)dstA + 255 >> 8);
							dstGp = (byte)((int)dstG * (int)dstA + 255 >> 8);
							dstBp = (byte)((int)dstB * (int)dstA + 255 >> 8);
							byte srcInvA = (byte)(255 - srcA);
							byte dstInvA = (byte)(255 - dstA);
							dstR = (byte)((int)srcRp * (int)dstRp + (int)srcRp * (int)dstInvA + (int)dstRp * (int)srcInvA + 255 >> 8);
							dstG = (byte)((int)srcGp * (int)dstGp + (int)srcGp * (int)dstInvA + (int)dstGp * (int)srcInvA + 255 >> 8);
							dstB = (byte)((int)srcBp * (int)dstBp + (int)srcBp * (int)dstInvA + (int)dstBp * (int)srcInvA + 255 >> 8);
							dstA = (byte)((int)srcA + (int)dstA - ((int)srcA * (int)dstA + 255 >> 8));
						}
						else
						{
							dstR = srcR;
							dstG = srcG;
							dstB = srcB;
							dstA = srcA;
						}
						destination[(destinationOffset + 4 * index)] = dstR;
						destination[(destinationOffset + 4 * index + 1)] = dstG;
						destination[(destinationOffset + 4 * index + 2)] = dstB;
						destination[(destinationOffset + 4 * index + 3)] = dstA;
					}
				}
			}
		}

		/// <summary>
		/// Three-byte opaque RGB destination: dstA stays 255, so dstInvA is 0 and the S·(255 − Da)
		/// term vanishes, leaving S·D + D·(255 − Sa); no alpha is read or written.
		/// </summary>
		internal override void DisposeAssistant(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstA = 255;
			byte dstR;
			byte dstG;
			byte dstB;
			byte backdropR;
			byte backdropG;
			byte backdropB;
			byte srcA;
			byte srcR;
			byte srcG;
			byte srcB;
			byte srcRp;
			byte srcGp;
			byte srcBp;
			for (int index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					srcR = source[sourceOffset + 4 * index];
					srcG = source[sourceOffset + 4 * index + 1];
					srcB = source[sourceOffset + 4 * index + 2];
					srcA = source[sourceOffset + 4 * index + 3];
					if (mask[(maskOffset + index)] < 255)
					{
						srcA = (byte)((int)srcA * (int)mask[(maskOffset + index)] + 255 >> 8);
					}
					if (srcA != 0)
					{
						srcRp = (byte)((int)srcR * (int)srcA + 255 >> 8);
						srcGp = (byte)((int)srcG * (int)srcA + 255 >> 8);
						srcBp = (byte)((int)srcB * (int)srcA + 255 >> 8);
						// Destination pixels are three bytes apart, while source pixels are four.
						dstR = destination[(destinationOffset + 3 * index)];
						dstG = destination[(destinationOffset + 3 * index + 1)];
						dstB = destination[(destinationOffset + 3 * index + 2)];
						// The backdrop copies keep the original destination values for the formula
						// while dstR, dstG and dstB receive the results.
						backdropR = dstR;
						backdropG = dstG;
						backdropB = dstB;
						byte srcInvA = (byte)(255 - srcA);
						byte dstInvA = (byte)(255 - dstA);
						// Example: an opaque white source, srcRp 255 and srcA 255, over backdrop
						// 128 gives (32640 + 0 + 0 + 255) >> 8 = 128, leaving the backdrop
						// unchanged.
						dstR = (byte)((int)srcRp * (int)backdropR + (int)srcRp * (int)dstInvA + (int)backdropR * (int)srcInvA + 255 >> 8);
						dstG = (byte)((int)srcGp * (int)backdropG + (int)srcGp * (int)dstInvA + (int)backdropG * (int)srcInvA + 255 >> 8);
						dstB = (byte)((int)srcBp * (int)backdropB + (int)srcBp * (int)dstInvA + (int)backdropB * (int)srcInvA + 255 >> 8);
						destination[(destinationOffset + 3 * index)] = dstR;
						destination[(destinationOffset + 3 * index + 1)] = dstG;
						destination[(destinationOffset + 3 * index + 2)] = dstB;
					}
				}
			}
		}

		/// <summary>
		/// Same opaque RGB blend for a fixed ARGB colour; its channels are read once before the
		/// loop, and alpha is reloaded per pixel.
		/// </summary>
		internal override void DisposeAssistant(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstA = 255;
			byte dstR;
			byte dstG;
			byte dstB;
			byte backdropR;
			byte backdropG;
			byte backdropB;
			byte srcA;
			byte srcR = (byte)(color >> 16 & 255);
			byte srcG = (byte)(color >> 8 & 255);
			byte srcB = (byte)(color & 255);
			byte srcRp;
			byte srcGp;
			byte srcBp;
			for (int index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					srcA = (byte)(color >> 24 & 255);
					if (mask[(maskOffset + index)] < 255)
					{
						srcA = (byte)((int)srcA * (int)mask[(maskOffset + index)] + 255 >> 8);
					}
					if (srcA != 0)
					{
						srcRp = (byte)((int)srcR * (int)srcA + 255 >> 8);
						srcGp = (byte)((int)srcG * (int)srcA + 255 >> 8);
						srcBp = (byte)((int)srcB * (int)srcA + 255 >> 8);
						dstR = destination[(destinationOffset + 3 * index)];
						dstG = destination[(destinationOffset + 3 * index + 1)];
						dstB = destination[(destinationOffset + 3 * index + 2)];
						backdropR = dstR;
						backdropG = dstG;
						backdropB = dstB;
						byte srcInvA = (byte)(255 - srcA);
						byte dstInvA = (byte)(255 - dstA);
						dstR = (byte)((int)srcRp * (int)backdropR + (int)srcRp * (int)dstInvA + (int)backdropR * (int)srcInvA + 255 >> 8);
						dstG = (byte)((int)srcGp * (int)backdropG + (int)srcGp * (int)dstInvA + (int)backdropG * (int)srcInvA + 255 >> 8);
						dstB = (byte)((int)srcBp * (int)backdropB + (int)srcBp * (int)dstInvA + (int)backdropB * (int)srcInvA + 255 >> 8);
						destination[(destinationOffset + 3 * index)] = dstR;
						destination[(destinationOffset + 3 * index + 1)] = dstG;
						destination[(destinationOffset + 3 * index + 2)] = dstB;
					}
				}
			}
		}

		/// <summary>
		/// Opaque one-byte gray destination with a two-byte gray-and-alpha source; as in the RGB
		/// case, destination alpha is taken as 255 and never stored.
		/// </summary>
		internal override void ReplaceView(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstA = 255;
			byte dstGray;
			byte backdropGray;
			byte srcA;
			byte srcGray;
			byte srcGrayp;
			for (int index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					srcGray = source[sourceOffset + 2 * index];
					srcA = source[sourceOffset + 2 * index + 1];
					if (mask[(maskOffset + index)] < 255)
					{
						srcA = (byte)((int)srcA * (int)mask[(maskOffset + index)] + 255 >> 8);
					}
					if (srcA != 0)
					{
						srcGrayp = (byte)((int)srcGray * (int)srcA + 255 >> 8);
						dstGray = destination[(destinationOffset + index)];
						backdropGray = dstGray;
						byte srcInvA = (byte)(255 - srcA);
						byte dstInvA = (byte)(255 - dstA);
						// Example: source gray 0 at alpha 255 gives (0 + 0 + 0 + 255) >> 8 = 0
						// over any backdrop, because srcInvA is 0.
						dstGray = (byte)((int)srcGrayp * (int)backdropGray + (int)srcGrayp * (int)dstInvA + (int)backdropGray * (int)srcInvA + 255 >> 8);
						destination[(destinationOffset + index)] = dstGray;
					}
				}
			}
		}

		/// <summary>
		/// color holds gray in its low byte and alpha in the next; gray is read once before the
		/// loop and alpha once per covered pixel.
		/// </summary>
		internal override void ReplaceView(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstA = 255;
			byte dstGray;
			byte backdropGray;
			byte srcA;
			byte srcGray = (byte)(color & 255);
			byte srcGrayp;
			for (int index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					srcA = (byte)(color >> 8 & 255);
					if (mask[(maskOffset + index)] < 255)
					{
						srcA = (byte)((int)srcA * (int)mask[(maskOffset + index)] + 255 >> 8);
					}
					if (srcA != 0)
					{
						srcGrayp = (byte)((int)srcGray * (int)srcA + 255 >> 8);
						dstGray = destination[(destinationOffset + index)];
						backdropGray = dstGray;
						byte srcInvA = (byte)(255 - srcA);
						byte dstInvA = (byte)(255 - dstA);
						dstGray = (byte)((int)srcGrayp * (int)backdropGray + (int)srcGrayp * (int)dstInvA + (int)backdropGray * (int)srcInvA + 255 >> 8);
						destination[(destinationOffset + index)] = dstGray;
					}
				}
			}
		}

		/// <summary>
		/// Two-byte gray-plus-alpha destination, gray at offset + 2 * index and alpha after it; the
		/// stored destination gray enters the formula directly, and a zero destination alpha gets
		/// no special case.
		/// </summary>
		internal override void SplitAddin(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstA;
			byte dstGray;
			byte backdropGray;
			byte srcA;
			byte srcGray;
			byte srcGrayp;
			for (int index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					srcGray = source[sourceOffset + 2 * index];
					srcA = source[sourceOffset + 2 * index + 1];
					if (mask[(maskOffset + index)] < 255)
					{
						srcA = (byte)((int)srcA * (int)mask[(maskOffset + index)] + 255 >> 8);
					}
					if (srcA != 0)
					{
						srcGrayp = (byte)((int)srcGray * (int)srcA + 255 >> 8);
						dstGray = destination[(destinationOffset + 2 * index)];
						dstA = destination[(destinationOffset + 2 * index + 1)];
						backdropGray = dstGray;
						byte srcInvA = (byte)(255 - srcA);
						byte dstInvA = (byte)(255 - dstA);
						dstGray = (byte)((int)srcGrayp * (int)backdropGray + (int)srcGrayp * (int)dstInvA + (int)backdropGray * (int)srcInvA + 255 >> 8);
						// Alpha becomes the union of source and destination alpha; e.g. 128 and
						// 128 give 128 + 128 − 64 = 192.
						dstA = (byte)((int)srcA + (int)dstA - ((int)srcA * (int)dstA + 255 >> 8));
						destination[(destinationOffset + 2 * index)] = dstGray;
						destination[(destinationOffset + 2 * index + 1)] = dstA;
					}
				}
			}
		}

		/// <summary>
		/// Fixed-colour gray-plus-alpha variant: gray comes from the low byte of color once, and
		/// alpha from the next byte, reloaded per pixel because mask scaling overwrites it.
		/// </summary>
		internal override void SplitAddin(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstA;
			byte dstGray;
			byte backdropGray;
			byte srcA;
			byte srcGray = (byte)(color & 255);
			byte srcGrayp;
			for (int index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					srcA = (byte)(color >> 8 & 255);
					if (mask[(maskOffset + index)] < 255)
					{
						srcA = (byte)((int)srcA * (int)mask[(maskOffset + index)] + 255 >> 8);
					}
					if (srcA != 0)
					{
						srcGrayp = (byte)((int)srcGray * (int)srcA + 255 >> 8);
						dstGray = destination[(destinationOffset + 2 * index)];
						dstA = destination[(destinationOffset + 2 * index + 1)];
						backdropGray = dstGray;
						byte srcInvA = (byte)(255 - srcA);
						byte dstInvA = (byte)(255 - dstA);
						// Example: with dstA 0, dstInvA is 255, so an opaque gray 200 over stored
						// gray 0 gives (0 + 51000 + 0 + 255) >> 8 = 200.
						dstGray = (byte)((int)srcGrayp * (int)backdropGray + (int)srcGrayp * (int)dstInvA + (int)backdropGray * (int)srcInvA + 255 >> 8);
						dstA = (byte)((int)srcA + (int)dstA - ((int)srcA * (int)dstA + 255 >> 8));
						destination[(destinationOffset + 2 * index)] = dstGray;
						destination[(destinationOffset + 2 * index + 1)] = dstA;
					}
				}
			}
		}
	}
}
