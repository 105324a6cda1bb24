/*
 * Blends spans of pixels into a destination buffer under a per-pixel coverage mask, in two
 * variants that override the same set of entry points. SelectionList mixes source over destination
 * with floating-point weights. FileContext uses integer arithmetic that keeps, per channel, the
 * smaller of two alpha-weighted terms. Each overload handles one pixel layout: packed 32-bit ARGB
 * ints, 4-byte R,G,B,A runs, 3-byte R,G,B runs, 1-byte grey, or 2-byte grey plus alpha, and each
 * layout has one overload that reads a source span and one that paints a single packed colour. A
 * mask byte of zero leaves that destination pixel untouched, and no pixel beyond count is read or
 * written.
 */
using System;
using System.Linq;
using System.CodeDom.Compiler;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Source-over mixing. If the destination alpha is below 255, the new alpha becomes da + sa -
	/// da*sa, and the source weight is divided by that new alpha. A fully transparent destination
	/// (da = 0) therefore gives a weight of exactly 1 and takes the source colour unchanged. An
	/// opaque destination keeps alpha 255 and uses sa directly. Every channel result is truncated
	/// by the byte cast, not rounded.
	/// </summary>
	internal class SelectionList : AssemblyToken
	{
		/// <summary>
		/// Blends packed ARGB ints from source into destination. The mask scales only the source
		/// alpha; the source colour channels are used as stored.
		/// </summary>
		internal override void SplitToolbox(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte destAlpha;
			byte destRed;
			byte destGreen;
			byte destBlue;

			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;

			double srcWeight;
			double destWeight;
			double resultAlpha;

			for (int i = 0; i < count; i++)
			{
				// Scales the alpha by the mask with (a*m + 255) >> 8. For example, a = 255 and m =
				// 128 gives 32895 >> 8 = 128, and a = m = 255 gives exactly 255. A mask of 0
				// always yields 0, so that pixel is skipped.
				srcAlpha = (byte)((((source[sourceOffset + i] >> 24) & 0xff) * mask[maskOffset + i] + 0xff) >> 8);

				if (srcAlpha != 0)
				{
					if (srcAlpha == 0xff)
					{
						// The whole source int is copied, so its own alpha byte is written as
						// stored. This result is reached only when both the source alpha and the
						// mask are 255.
						destination[destinationOffset + i] = source[sourceOffset + i];
					}
					else
					{
						srcRed = (byte)((source[sourceOffset + i] >> 16) & 0xff);
						srcGreen = (byte)((source[sourceOffset + i] >> 8) & 0xff);
						srcBlue = (byte)((source[sourceOffset + i]) & 0xff);

						destAlpha = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
						destRed = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
						destGreen = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
						destBlue = (byte)(destination[destinationOffset + i] & 0xff);

						srcWeight = srcAlpha / 255.0;

						// Worked case with da = 128 and sa = 128 (about 0.502 each). The new alpha
						// is 0.502 + 0.502 - 0.252 = 0.752, stored as 191. The source weight
						// becomes 0.502 / 0.752 = 0.668.
						if (destAlpha != 0xff)
						{
							resultAlpha = destAlpha / 255.0;
							resultAlpha = resultAlpha + srcWeight - resultAlpha * srcWeight;
							destAlpha = (byte)(resultAlpha * 255);
							// The new alpha equals s + d*(1 - s), which is at least s. Since s > 0
							// here, the division cannot be by zero and never gives a weight above
							// 1.
							srcWeight = srcWeight / resultAlpha;
						}

						destWeight = 1 - srcWeight;
						// Continuing the example above, a destination channel of 0 and a source
						// channel of 255 give 255*0.668 = 170.2, truncated to 170.
						destBlue = (byte)(destBlue * destWeight + srcBlue * srcWeight);
						destGreen = (byte)(destGreen * destWeight + srcGreen * srcWeight);
						destRed = (byte)(destRed * destWeight + srcRed * srcWeight);

						// The four fields occupy separate bytes, so adding the shifted parts
						// matches a bitwise OR. With alpha above 127, the shift sets the sign bit
						// of the int, which in the default unchecked context is just the top bit
						// of the packed pixel.
						destination[destinationOffset + i] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
					}
				}
			}
		}

		/// <summary>
		/// Paints one packed ARGB colour through the mask. The colour is split into channels once,
		/// before the loop.
		/// </summary>
		internal override void SplitToolbox(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destAlpha;
			byte destRed;
			byte destGreen;
			byte destBlue;

			byte colorAlpha = (byte)((color >> 24) & 0xff);
			byte srcAlpha;
			byte colorRed = (byte)((color >> 16) & 0xff);
			byte colorGreen = (byte)((color >> 8) & 0xff);
			byte colorBlue = (byte)((color) & 0xff);

			double srcWeight;
			double destWeight;
			double resultAlpha;

			for (int i = 0; i < count; i++)
			{
				// This is the same (a*m + 255) >> 8 scaling as the span overload. It gives 255
				// only when the colour alpha and the mask byte are both 255.
				srcAlpha = (byte)(((colorAlpha * mask[maskOffset + i]) + 0xff) >> 8);

				if (srcAlpha != 0)
				{
					if (srcAlpha == 0xff)
					{
						// The colour is stored as given, including its alpha.
						destination[destinationOffset + i] = color;
					}
					else
					{
						destAlpha = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
						destRed = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
						destGreen = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
						destBlue = (byte)(destination[destinationOffset + i] & 0xff);

						srcWeight = srcAlpha / 255.0;

						if (destAlpha != 0xff)
						{
							resultAlpha = destAlpha / 255.0;
							resultAlpha = resultAlpha + srcWeight - resultAlpha * srcWeight;
							destAlpha = (byte)(resultAlpha * 255);
							srcWeight = srcWeight / resultAlpha;
						}

						destWeight = 1 - srcWeight;
						destBlue = (byte)(destBlue * destWeight + colorBlue * srcWeight);
						destGreen = (byte)(destGreen * destWeight + colorGreen * srcWeight);
						destRed = (byte)(destRed * destWeight + colorRed * srcWeight);

						destination[destinationOffset + i] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
					}
				}
			}
		}

		/// <summary>
		/// The buffers hold 4 bytes per pixel in R,G,B,A order, and i &lt;&lt; 2 is the byte index
		/// of pixel i. There is no shortcut for an opaque source, so every covered pixel goes
		/// through the weighted mix.
		/// </summary>
		internal override void SplitToolbox(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte destAlpha;
			byte destRed;
			byte destGreen;
			byte destBlue;

			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;

			double srcWeight;
			double destWeight;
			double resultAlpha;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					srcAlpha = source[sourceOffset + (i << 2) + 3];

					if (srcAlpha != 0)
					{
						srcRed = source[sourceOffset + (i << 2)];
						srcGreen = source[sourceOffset + (i << 2) + 1];
						srcBlue = source[sourceOffset + (i << 2) + 2];

						destRed = destination[destinationOffset + (i << 2)];
						destGreen = destination[destinationOffset + (i << 2) + 1];
						destBlue = destination[destinationOffset + (i << 2) + 2];
						destAlpha = destination[destinationOffset + (i << 2) + 3];

						// The weight is mask*alpha/65025 in the range 0..1. For example, mask 255
						// and alpha 255 give exactly 1.0, so destWeight is 0 and the channels take
						// the source values.
						srcWeight = (mask[maskOffset + i] * srcAlpha / 255.0) / 255.0;

						if (destAlpha != 0xff)
						{
							resultAlpha = destAlpha / 255.0;
							resultAlpha = resultAlpha + srcWeight - resultAlpha * srcWeight;
							destAlpha = (byte)(resultAlpha * 255);
							srcWeight = srcWeight / resultAlpha;
						}

						destWeight = 1 - srcWeight;
						destBlue = (byte)(destBlue * destWeight + srcBlue * srcWeight);
						destGreen = (byte)(destGreen * destWeight + srcGreen * srcWeight);
						destRed = (byte)(destRed * destWeight + srcRed * srcWeight);

						destination[destinationOffset + (i << 2)] = destRed;
						destination[destinationOffset + (i << 2) + 1] = destGreen;
						destination[destinationOffset + (i << 2) + 2] = destBlue;
						destination[destinationOffset + (i << 2) + 3] = destAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Paints a packed ARGB colour into the 4-byte R,G,B,A layout.
		/// </summary>
		internal override void SplitToolbox(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destAlpha;
			byte destRed;
			byte destGreen;
			byte destBlue;

			byte colorRed = (byte)((color >> 16) & 0xff);
			byte colorGreen = (byte)((color >> 8) & 0xff);
			byte colorBlue = (byte)((color) & 0xff);

			byte srcAlpha;

			double srcWeight;
			double destWeight;
			double resultAlpha;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					// The colour alpha is tested before the mask scales it. Once both are at least
					// 1, the scaled value is at least (1*1 + 255) >> 8 = 1, so it cannot drop to
					// zero below.
					srcAlpha = (byte)((color >> 24) & 0xff);

					if (srcAlpha != 0)
					{
						srcAlpha = (byte)(((srcAlpha * mask[maskOffset + i]) + 0xff) >> 8);

						if (srcAlpha == 0xff)
						{
							destination[destinationOffset + (i << 2)] = colorRed;
							destination[destinationOffset + (i << 2) + 1] = colorGreen;
							destination[destinationOffset + (i << 2) + 2] = colorBlue;
							// srcAlpha is 255 in this branch, so the pixel becomes fully opaque.
							destination[destinationOffset + (i << 2) + 3] = srcAlpha;
						}
						else
						{
							destRed = destination[destinationOffset + (i << 2)];
							destGreen = destination[destinationOffset + (i << 2) + 1];
							destBlue = destination[destinationOffset + (i << 2) + 2];
							destAlpha = destination[destinationOffset + (i << 2) + 3];

							srcWeight = srcAlpha / 255.0;

							if (destAlpha != 0xff)
							{
								resultAlpha = destAlpha / 255.0;
								resultAlpha = resultAlpha + srcWeight - resultAlpha * srcWeight;
								destAlpha = (byte)(resultAlpha * 255);
								srcWeight = srcWeight / resultAlpha;
							}

							destWeight = 1 - srcWeight;
							destBlue = (byte)(destBlue * destWeight + colorBlue * srcWeight);
							destGreen = (byte)(destGreen * destWeight + colorGreen * srcWeight);
							destRed = (byte)(destRed * destWeight + colorRed * srcWeight);

							destination[destinationOffset + (i << 2)] = destRed;
							destination[destinationOffset + (i << 2) + 1] = destGreen;
							destination[destinationOffset + (i << 2) + 2] = destBlue;
							destination[destinationOffset + (i << 2) + 3] = destAlpha;
						}
					}
				}
			}
		}

		/// <summary>
		/// The destination is one grey byte per pixel with no alpha, so it is mixed as if opaque
		/// and the weight is never rescaled. The source holds two bytes per pixel, grey then alpha,
		/// at index i &lt;&lt; 1.
		/// </summary>
		internal override void AllocateStore(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte destGray;
			byte srcAlpha;
			byte srcGray;

			double srcWeight;
			double destWeight;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					srcAlpha = source[sourceOffset + (i << 1) + 1];
					if (srcAlpha != 0)
					{
						srcGray = source[sourceOffset + (i << 1)];
						destGray = destination[destinationOffset + i];

						// For example, mask 255 and source alpha 128 give a weight of about 0.502.
						srcWeight = (mask[maskOffset + i] * srcAlpha / 255.0) / 255.0;
						destWeight = 1 - srcWeight;

						destGray = (byte)(destGray * destWeight + srcGray * srcWeight);

						destination[destinationOffset + i] = destGray;
					}
				}
			}
		}

		/// <summary>
		/// The grey value is taken from the low byte of color and the alpha from the next byte.
		/// Higher bits are ignored.
		/// </summary>
		internal override void AllocateStore(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destGray;
			byte colorAlpha = (byte)((color >> 8) & 0xff);
			byte colorGray = (byte)((color) & 0xff);

			double srcWeight;
			double destWeight;

			for (int i = 0; i < count; i++)
			{
				// A colour alpha of zero skips every pixel, whatever the mask.
				if (mask[maskOffset + i] != 0 && colorAlpha != 0)
				{
					destGray = destination[destinationOffset + i];

					// For example, mask 255 and colour alpha 128 give a weight of 0.502. A
					// destination of 0 under a colour grey of 200 becomes 100.4, stored as 100.
					srcWeight = (mask[maskOffset + i] * colorAlpha / 255.0) / 255.0;
					destWeight = 1 - srcWeight;

					destGray = (byte)(destGray * destWeight + colorGray * srcWeight);

					destination[destinationOffset + i] = destGray;
				}
			}
		}

		/// <summary>
		/// Both buffers hold two bytes per pixel, grey then alpha. The alpha rescaling for a
		/// non-opaque destination follows the same rule as the colour paths.
		/// </summary>
		internal override void BuildPlugin(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte destAlpha;
			byte destGray;
			byte srcAlpha;
			byte srcGray;

			double srcWeight;
			double destWeight;
			double resultAlpha;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					srcAlpha = source[sourceOffset + (i << 1) + 1];
					if (srcAlpha != 0)
					{
						srcGray = source[sourceOffset + (i << 1)];
						destGray = destination[destinationOffset + (i << 1)];
						destAlpha = destination[destinationOffset + (i << 1) + 1];

						srcWeight = (mask[maskOffset + i] * srcAlpha / 255.0) / 255.0;
						if (destAlpha != 0xff)
						{
							resultAlpha = destAlpha / 255.0;
							resultAlpha = resultAlpha + srcWeight - resultAlpha * srcWeight;
							destAlpha = (byte)(resultAlpha * 255);
							srcWeight = srcWeight / resultAlpha;
						}
						destWeight = 1 - srcWeight;

						destGray = (byte)(destGray * destWeight + srcGray * srcWeight);

						destination[destinationOffset + (i << 1)] = destGray;
						destination[destinationOffset + (i << 1) + 1] = destAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Paints a grey colour (grey in the low byte, alpha in bits 8 to 15) into the 2-byte
		/// grey-plus-alpha layout.
		/// </summary>
		internal override void BuildPlugin(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destAlpha;
			byte destGray;
			byte colorAlpha = (byte)((color >> 8) & 0xff);
			byte colorGray = (byte)((color) & 0xff);

			double srcWeight;
			double destWeight;
			double resultAlpha;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0 && colorAlpha != 0)
				{
					destGray = destination[destinationOffset + (i << 1)];
					destAlpha = destination[destinationOffset + (i << 1) + 1];

					srcWeight = (mask[maskOffset + i] * colorAlpha / 255.0) / 255.0;
					if (destAlpha != 0xff)
					{
						resultAlpha = destAlpha / 255.0;
						resultAlpha = resultAlpha + srcWeight - resultAlpha * srcWeight;
						destAlpha = (byte)(resultAlpha * 255);
						srcWeight = srcWeight / resultAlpha;
					}
					destWeight = 1 - srcWeight;

					destGray = (byte)(destGray * destWeight + colorGray * srcWeight);

					destination[destinationOffset + (i << 1)] = destGray;
					destination[destinationOffset + (i << 1) + 1] = destAlpha;
				}
			}
		}

		/// <summary>
		/// The destination is 3 bytes per pixel, R,G,B with no alpha, indexed by 3*i, and is mixed
		/// as if opaque. The source is 4-byte R,G,B,A, indexed by i &lt;&lt; 2.
		/// </summary>
		internal override void CloseTemplate(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte destRed;
			byte destGreen;
			byte destBlue;

			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;

			double srcWeight;
			double destWeight;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					srcAlpha = source[sourceOffset + (i << 2) + 3];
					if (srcAlpha != 0)
					{
						srcRed = source[sourceOffset + (i << 2)];
						srcGreen = source[sourceOffset + (i << 2) + 1];
						srcBlue = source[sourceOffset + (i << 2) + 2];

						destRed = destination[destinationOffset + 3 * i];
						destGreen = destination[destinationOffset + 3 * i + 1];
						destBlue = destination[destinationOffset + 3 * i + 2];

						srcWeight = (mask[maskOffset + i] * srcAlpha / 255.0) / 255.0;
						destWeight = 1 - srcWeight;

						destBlue = (byte)(destBlue * destWeight + srcBlue * srcWeight);
						destGreen = (byte)(destGreen * destWeight + srcGreen * srcWeight);
						destRed = (byte)(destRed * destWeight + srcRed * srcWeight);

						destination[destinationOffset + 3 * i] = destRed;
						destination[destinationOffset + 3 * i + 1] = destGreen;
						destination[destinationOffset + 3 * i + 2] = destBlue;
					}
				}
			}
		}

		/// <summary>
		/// Paints a packed ARGB colour into the 3-byte R,G,B layout. The destination receives no
		/// alpha.
		/// </summary>
		internal override void CloseTemplate(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destRed;
			byte destGreen;
			byte destBlue;

			byte colorAlpha = (byte)((color >> 24) & 0xff);
			byte colorRed = (byte)((color >> 16) & 0xff);
			byte colorGreen = (byte)((color >> 8) & 0xff);
			byte colorBlue = (byte)((color) & 0xff);

			double srcWeight;
			double destWeight;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0 && colorAlpha != 0)
				{
					destRed = destination[destinationOffset + 3 * i];
					destGreen = destination[destinationOffset + 3 * i + 1];
					destBlue = destination[destinationOffset + 3 * i + 2];

					srcWeight = (mask[maskOffset + i] * colorAlpha / 255.0) / 255.0;
					destWeight = 1 - srcWeight;

					destBlue = (byte)(destBlue * destWeight + colorBlue * srcWeight);
					destGreen = (byte)(destGreen * destWeight + colorGreen * srcWeight);
					destRed = (byte)(destRed * destWeight + colorRed * srcWeight);

					destination[destinationOffset + 3 * i] = destRed;
					destination[destinationOffset + 3 * i + 1] = destGreen;
					destination[destinationOffset + 3 * i + 2] = destBlue;
				}
			}
		}
	}

	/// <summary>
	/// Integer mixing. Each channel becomes (min(s*da, d*sa) + s*(255 - da) + d*(255 - sa) + 255)
	/// &gt;&gt; 8, and alpha becomes sa + da - ((sa*da + 255) &gt;&gt; 8). Because &gt;&gt; binds
	/// more loosely than +, the whole sum is shifted. Where a pixel is covered, the mask first
	/// scales the source colour and alpha together.
	/// </summary>
	internal class FileContext : AssemblyToken
	{
		internal override void SplitToolbox(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte destAlpha;
			byte destRed;
			byte destGreen;
			byte destBlue;

			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					// The source alpha and channels are read unscaled. The mask is applied only in
					// the next step.
					srcAlpha = (byte)((source[sourceOffset + i] >> 24) & 0xff);
					srcRed = (byte)((source[sourceOffset + i] >> 16) & 0xff);
					srcGreen = (byte)((source[sourceOffset + i] >> 8) & 0xff);
					srcBlue = (byte)((source[sourceOffset + i]) & 0xff);

					// Scaling by a mask of 255 would be an identity: (x*255 + 255) >> 8 equals x
					// for every x from 0 to 255. Skipping it therefore changes no result.
					if (mask[maskOffset + i] < 0xff)
					{
						srcRed = (byte)((srcRed * (mask[maskOffset + i]) + 0xff) >> 8);
						srcGreen = (byte)((srcGreen * (mask[maskOffset + i]) + 0xff) >> 8);
						srcBlue = (byte)((srcBlue * (mask[maskOffset + i]) + 0xff) >> 8);
						srcAlpha = (byte)(((srcAlpha * (mask[maskOffset + i])) + 0xff) >> 8);
					}

					if (srcAlpha != 0)
					{
						destAlpha = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
						destRed = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
						destGreen = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
						destBlue = (byte)((destination[destinationOffset + i]) & 0xff);

						byte destInverse = (byte)(0xff - destAlpha);
						byte srcInverse = (byte)(0xff - srcAlpha);

						// Example with both pixels opaque, source 200 and destination 100. The sum
						// is min(51000, 25500) + 0 + 0 + 255 = 25755, and 25755 >> 8 = 100, so the
						// lower value stays.
						destRed = (byte)(Math.Min(srcRed * destAlpha, destRed * srcAlpha) + srcRed * destInverse + destRed * srcInverse + 0xff >> 8);
						destGreen = (byte)(Math.Min(srcGreen * destAlpha, destGreen * srcAlpha) + srcGreen * destInverse + destGreen * srcInverse + 0xff >> 8);
						destBlue = (byte)(Math.Min(srcBlue * destAlpha, destBlue * srcAlpha) + srcBlue * destInverse + destBlue * srcInverse + 0xff >> 8);
						// For example, sa = 128 and da = 128 give 128 + 128 - ((16384 + 255) >> 8)
						// = 256 - 64 = 192.
						destAlpha = (byte)(srcAlpha + destAlpha - (((srcAlpha * destAlpha) + 0xff) >> 8));

						// The shifted fields do not overlap, so the sum packs A,R,G,B into one
						// int.
						destination[destinationOffset + i] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
					}
				}
			}
		}

		/// <summary>
		/// Paints a packed ARGB colour. It is unpacked again for each covered pixel, because the
		/// mask scaling overwrites the channel locals.
		/// </summary>
		internal override void SplitToolbox(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destAlpha;
			byte destRed;
			byte destGreen;
			byte destBlue;

			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					srcAlpha = (byte)((color >> 24) & 0xff);
					srcRed = (byte)((color >> 16) & 0xff);
					srcGreen = (byte)((color >> 8) & 0xff);
					srcBlue = (byte)((color) & 0xff);

					if (mask[maskOffset + i] < 0xff)
					{
						srcRed = (byte)((srcRed * (mask[maskOffset + i]) + 0xff) >> 8);
						srcGreen = (byte)((srcGreen * (mask[maskOffset + i]) + 0xff) >> 8);
						srcBlue = (byte)((srcBlue * (mask[maskOffset + i]) + 0xff) >> 8);
						srcAlpha = (byte)(((srcAlpha * (mask[maskOffset + i])) + 0xff) >> 8);
					}

					if (srcAlpha != 0)
					{
						destAlpha = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
						destRed = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
						destGreen = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
						destBlue = (byte)((destination[destinationOffset + i]) & 0xff);

						byte destInverse = (byte)(0xff - destAlpha);
						byte srcInverse = (byte)(0xff - srcAlpha);

						destRed = (byte)(Math.Min(srcRed * destAlpha, destRed * srcAlpha) + srcRed * destInverse + destRed * srcInverse + 0xff >> 8);
						destGreen = (byte)(Math.Min(srcGreen * destAlpha, destGreen * srcAlpha) + srcGreen * destInverse + destGreen * srcInverse + 0xff >> 8);
						destBlue = (byte)(Math.Min(srcBlue * destAlpha, destBlue * srcAlpha) + srcBlue * destInverse + destBlue * srcInverse + 0xff >> 8);
						destAlpha = (byte)(srcAlpha + destAlpha - (((srcAlpha * destAlpha) + 0xff) >> 8));

						destination[destinationOffset + i] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
					}
				}
			}
		}

		/// <summary>
		/// Same mixing over 4-byte R,G,B,A spans, with pixel i at byte index i &lt;&lt; 2.
		/// </summary>
		internal override void SplitToolbox(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte destAlpha;
			byte destRed;
			byte destGreen;
			byte destBlue;

			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					srcRed = source[sourceOffset + (i << 2)];
					srcGreen = source[sourceOffset + (i << 2) + 1];
					srcBlue = source[sourceOffset + (i << 2) + 2];
					srcAlpha = source[sourceOffset + (i << 2) + 3];

					if (mask[maskOffset + i] < 0xff)
					{
						srcRed = (byte)((srcRed * (mask[maskOffset + i]) + 0xff) >> 8);
						srcGreen = (byte)((srcGreen * (mask[maskOffset + i]) + 0xff) >> 8);
						srcBlue = (byte)((srcBlue * (mask[maskOffset + i]) + 0xff) >> 8);
						srcAlpha = (byte)(((srcAlpha * (mask[maskOffset + i])) + 0xff) >> 8);
					}

					if (srcAlpha != 0)
					{
						destAlpha = destination[destinationOffset + (i << 2) + 3];
						destRed = destination[destinationOffset + (i << 2)];
						destGreen = destination[destinationOffset + (i << 2) + 1];
						destBlue = destination[destinationOffset + (i << 2) + 2];

						byte destInverse = (byte)(0xff - destAlpha);
						byte srcInverse = (byte)(0xff - srcAlpha);

						destRed = (byte)(Math.Min(srcRed * destAlpha, destRed * srcAlpha) + srcRed * destInverse + destRed * srcInverse + 0xff >> 8);
						destGreen = (byte)(Math.Min(srcGreen * destAlpha, destGreen * srcAlpha) + srcGreen * destInverse + destGreen * srcInverse + 0xff >> 8);
						destBlue = (byte)(Math.Min(srcBlue * destAlpha, destBlue * srcAlpha) + srcBlue * destInverse + destBlue * srcInverse + 0xff >> 8);
						destAlpha = (byte)(srcAlpha + destAlpha - (((srcAlpha * destAlpha) + 0xff) >> 8));

						destination[destinationOffset + (i << 2)] = destRed;
						destination[destinationOffset + (i << 2) + 1] = destGreen;
						destination[destinationOffset + (i << 2) + 2] = destBlue;
						destination[destinationOffset + (i << 2) + 3] = destAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Paints a packed ARGB colour into the 4-byte R,G,B,A layout. The colour is re-read for
		/// each pixel, since the mask scaling changes the channel locals.
		/// </summary>
		internal override void SplitToolbox(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destAlpha;
			byte destRed;
			byte destGreen;
			byte destBlue;

			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					srcAlpha = (byte)((color >> 24) & 0xff);
					srcRed = (byte)((color >> 16) & 0xff);
					srcGreen = (byte)((color >> 8) & 0xff);
					srcBlue = (byte)((color) & 0xff);

					if (mask[maskOffset + i] < 0xff)
					{
						srcRed = (byte)((srcRed * (mask[maskOffset + i]) + 0xff) >> 8);
						srcGreen = (byte)((srcGreen * (mask[maskOffset + i]) + 0xff) >> 8);
						srcBlue = (byte)((srcBlue * (mask[maskOffset + i]) + 0xff) >> 8);
						srcAlpha = (byte)(((srcAlpha * (mask[maskOffset + i])) + 0xff) >> 8);
					}

					if (srcAlpha != 0)
					{
						destAlpha = destination[destinationOffset + (i << 2) + 3];
						destRed = destination[destinationOffset + (i << 2)];
						destGreen = destination[destinationOffset + (i << 2) + 1];
						destBlue = destination[destinationOffset + (i << 2) + 2];

						byte destInverse = (byte)(0xff - destAlpha);
						byte srcInverse = (byte)(0xff - srcAlpha);
						destRed = (byte)(Math.Min(srcRed * destAlpha, destRed * srcAlpha) + srcRed * destInverse + destRed * srcInverse + 0xff >> 8);
						destGreen = (byte)(Math.Min(srcGreen * destAlpha, destGreen * srcAlpha) + srcGreen * destInverse + destGreen * srcInverse + 0xff >> 8);
						destBlue = (byte)(Math.Min(srcBlue * destAlpha, destBlue * srcAlpha) + srcBlue * destInverse + destBlue * srcInverse + 0xff >> 8);
						destAlpha = (byte)(srcAlpha + destAlpha - (((srcAlpha * destAlpha) + 0xff) >> 8));

						destination[destinationOffset + (i << 2)] = destRed;
						destination[destinationOffset + (i << 2) + 1] = destGreen;
						destination[destinationOffset + (i << 2) + 2] = destBlue;
						destination[destinationOffset + (i << 2) + 3] = destAlpha;
					}
				}
			}
		}

		/// <summary>
		/// The 3-byte R,G,B destination is treated as opaque: destAlpha is fixed at 255, so
		/// destInverse is 0. Each channel reduces to (min(s*255, d*sa) + d*(255 - sa) + 255)
		/// &gt;&gt; 8, and no alpha is written.
		/// </summary>
		internal override void CloseTemplate(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte destAlpha;
			byte destRed;
			byte destGreen;
			byte destBlue;

			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					srcRed = source[sourceOffset + (i << 2)];
					srcGreen = source[sourceOffset + (i << 2) + 1];
					srcBlue = source[sourceOffset + (i << 2) + 2];
					srcAlpha = source[sourceOffset + (i << 2) + 3];

					if (mask[maskOffset + i] < 0xff)
					{
						srcRed = (byte)((srcRed * (mask[maskOffset + i]) + 0xff) >> 8);
						srcGreen = (byte)((srcGreen * (mask[maskOffset + i]) + 0xff) >> 8);
						srcBlue = (byte)((srcBlue * (mask[maskOffset + i]) + 0xff) >> 8);
						srcAlpha = (byte)(((srcAlpha * (mask[maskOffset + i])) + 0xff) >> 8);
					}

					if (srcAlpha != 0)
					{
						destRed = destination[destinationOffset + 3 * i];
						destGreen = destination[destinationOffset + 3 * i + 1];
						destBlue = destination[destinationOffset + 3 * i + 2];
						destAlpha = 0xff;

						byte destInverse = (byte)(0xff - destAlpha);
						byte srcInverse = (byte)(0xff - srcAlpha);
						// Example with destination 200, source 50 and source alpha 128. The sum is
						// min(12750, 25600) + 200*127 + 255 = 38405, and 38405 >> 8 = 150.
						destRed = (byte)(Math.Min(srcRed * destAlpha, destRed * srcAlpha) + srcRed * destInverse + destRed * srcInverse + 0xff >> 8);
						destGreen = (byte)(Math.Min(srcGreen * destAlpha, destGreen * srcAlpha) + srcGreen * destInverse + destGreen * srcInverse + 0xff >> 8);
						destBlue = (byte)(Math.Min(srcBlue * destAlpha, destBlue * srcAlpha) + srcBlue * destInverse + destBlue * srcInverse + 0xff >> 8);

						destination[destinationOffset + 3 * i] = destRed;
						destination[destinationOffset + 3 * i + 1] = destGreen;
						destination[destinationOffset + 3 * i + 2] = destBlue;
					}
				}
			}
		}

		/// <summary>
		/// Paints a packed ARGB colour into the 3-byte R,G,B layout, treating the destination as
		/// opaque in the same way as the span overload.
		/// </summary>
		internal override void CloseTemplate(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destAlpha;
			byte destRed;
			byte destGreen;
			byte destBlue;

			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					srcAlpha = (byte)((color >> 24) & 0xff);
					srcRed = (byte)((color >> 16) & 0xff);
					srcGreen = (byte)((color >> 8) & 0xff);
					srcBlue = (byte)((color) & 0xff);

					if (mask[maskOffset + i] < 0xff)
					{
						srcRed = (byte)((srcRed * (mask[maskOffset + i]) + 0xff) >> 8);
						srcGreen = (byte)((srcGreen * (mask[maskOffset + i]) + 0xff) >> 8);
						srcBlue = (byte)((srcBlue * (mask[maskOffset + i]) + 0xff) >> 8);
						srcAlpha = (byte)(((srcAlpha * (mask[maskOffset + i])) + 0xff) >> 8);
					}

					if (srcAlpha != 0)
					{
						destRed = destination[destinationOffset + 3 * i];
						destGreen = destination[destinationOffset + 3 * i + 1];
						destBlue = destination[destinationOffset + 3 * i + 2];
						destAlpha = 0xff;

						byte destInverse = (byte)(0xff - destAlpha);
						byte srcInverse = (byte)(0xff - srcAlpha);
						destRed = (byte)(Math.Min(srcRed * destAlpha, destRed * srcAlpha) + srcRed * destInverse + destRed * srcInverse + 0xff >> 8);
						destGreen = (byte)(Math.Min(srcGreen * destAlpha, destGreen * srcAlpha) + srcGreen * destInverse + destGreen * srcInverse + 0xff >> 8);
						destBlue = (byte)(Math.Min(srcBlue * destAlpha, destBlue * srcAlpha) + srcBlue * destInverse + destBlue * srcInverse + 0xff >> 8);

						destination[destinationOffset + 3 * i] = destRed;
						destination[destinationOffset + 3 * i + 1] = destGreen;
						destination[destinationOffset + 3 * i + 2] = destBlue;
					}
				}
			}
		}

		/// <summary>
		/// The destination is one grey byte per pixel, and destAlpha stays 255 for every pixel, so
		/// destInverse is always 0. The source holds grey then alpha, at index i &lt;&lt; 1.
		/// </summary>
		internal override void AllocateStore(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte destAlpha = 0xff;
			byte srcAlpha;
			byte srcGray;
			byte destGray;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					srcGray = source[sourceOffset + (i << 1)];
					srcAlpha = source[sourceOffset + (i << 1) + 1];

					// Grey and alpha are both scaled by the mask here, as in the colour paths,
					// which also scale the colour channels.
					if (mask[maskOffset + i] < 0xff)
					{
						srcGray = (byte)((srcGray * (mask[maskOffset + i]) + 0xff) >> 8);
						srcAlpha = (byte)((srcAlpha * (mask[maskOffset + i]) + 0xff) >> 8);
					}

					if (srcAlpha != 0)
					{
						destGray = destination[destinationOffset + i];
						byte destInverse = (byte)(0xff - destAlpha);
						byte srcInverse = (byte)(0xff - srcAlpha);
						// Example with an opaque source grey of 200 over a destination grey of
						// 100. The sum is min(51000, 25500) + 255 = 25755, and 25755 >> 8 = 100,
						// so a lighter source leaves the destination unchanged.
						destGray = (byte)(Math.Min(srcGray * destAlpha, destGray * srcAlpha) + srcGray * destInverse + destGray * srcInverse + 0xff >> 8);

						destination[destinationOffset + i] = destGray;
					}
				}
			}
		}

		/// <summary>
		/// Paints a grey colour into the 1-byte grey layout. The grey comes from the low byte of
		/// color and the alpha from bits 8 to 15.
		/// </summary>
		internal override void AllocateStore(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destAlpha = 0xff;
			byte srcAlpha;
			byte srcGray;
			byte destGray;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					srcAlpha = (byte)((color >> 8) & 0xff);
					srcGray = (byte)((color) & 0xff);

					if (mask[maskOffset + i] < 0xff)
					{
						srcGray = (byte)((srcGray * (mask[maskOffset + i]) + 0xff) >> 8);
						// As in the span overload, grey and alpha are scaled together. A mask or
						// colour alpha small enough to round the alpha to zero skips the pixel.
						srcAlpha = (byte)((srcAlpha * (mask[maskOffset + i]) + 0xff) >> 8);
					}

					if (srcAlpha != 0)
					{
						destGray = destination[destinationOffset + i];
						byte destInverse = (byte)(0xff - destAlpha);
						byte srcInverse = (byte)(0xff - srcAlpha);
						destGray = (byte)(Math.Min(srcGray * destAlpha, destGray * srcAlpha) + srcGray * destInverse + destGray * srcInverse + 0xff >> 8);

						destination[destinationOffset + i] = destGray;
					}
				}
			}
		}
	}
}
