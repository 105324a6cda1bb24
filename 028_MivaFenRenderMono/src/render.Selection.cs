/*
 * Blends a masked run of source pixels, or one packed color, into a destination span in place,
 * using ordinary over-compositing computed in doubles. The source weight is the source alpha
 * scaled by the mask byte, as a fraction of 255. Where the destination alpha is below 255, that
 * alpha becomes da + w - da*w, and the weight is divided by it so the colour reflects the source's
 * share of the new alpha. Channels are linear mixes dst*(1 - w) + src*w, truncated to bytes. The
 * overloads cover packed int, 4-byte RGBA, opaque 3-byte, opaque 1-byte and 2-byte
 * value-plus-alpha destinations.
 */
namespace MivaFen.Render.Mono
{
	internal class SelectionAttribute : NodeEventArgs
	{
		/// <summary>
		/// Packed 0xAARRGGBB source over a packed destination. The mask is applied with round-up
		/// before any test, so a zero mask gives (0 + 255) &gt;&gt; 8 = 0 and skips the pixel.
		/// </summary>
		internal override void BatchBuildLine (int[] dst, int dstOffset, int count, int[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i += 1)
			{
				byte r;
				byte g;
				byte b;
				byte srcA = (byte)((((src[srcOffset + i] >> 24) & 0xFF)*mask[maskOffset + i] + 0xFF)>> 8);
				if (srcA != 0)
				{
					// Only alpha 255 with mask 255 reaches 255, since (65025 + 255) >> 8 = 255.
					// That case copies the source int unchanged and skips the floating-point path.
					if (srcA == 0xFF)
						dst[dstOffset + i] = src[srcOffset + i];
					else
					{
						byte srcR = (byte)((src[srcOffset + i] >> 16) & 0xFF);
						byte srcG = (byte)((src[srcOffset + i] >> 8) & 0xFF);
						byte srcB = (byte)((src[srcOffset + i] >> 0) & 0xFF);
						byte dstA = (byte)((dst[dstOffset + i] >> 24) & 0xFF);
						byte dstR = (byte)((dst[dstOffset + i] >> 16) & 0xFF);
						byte dstG = (byte)((dst[dstOffset + i] >> 8) & 0xFF);
						byte dstB = (byte)((dst[dstOffset + i] >> 0) & 0xFF);
						double weight = srcA/255.0;
						// For a translucent destination, j becomes the union alpha and the weight
						// is rescaled to w / j, which is at most 1 because j >= w. A fully
						// transparent destination gives j = w and weight 1, so it takes the source
						// colour outright, with an alpha from truncating w*255. Since srcA is
						// nonzero, j is never zero.
						if (dstA != 255)
						{
							double j = dstA/255.0;
							j = j + weight - j*weight;
							dstA = (byte)(j*255.0);
							weight /= j;
						}
						// The colour mixes truncate rather than round. With the weight at most 1,
						// each result stays within 0..255.
						double k = 1.0 - weight;
						b = (byte)((dstB*k + srcB*weight));
						g = (byte)((dstG*k + srcG*weight));
						r = (byte)((dstR*k + srcR*weight));
						dst[dstOffset + i] = (dstA << 24) + (r << 16) + (g << 8) + b;
					}
				}
			}
		}

		/// <summary>
		/// Same blend with one packed color. a2 is the color's alpha scaled by each pixel's mask,
		/// and full coverage stores color itself.
		/// </summary>
		internal override void BatchBuildLine (int[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte r;
			byte g;
			byte b;
			byte srcA = (byte)((color >> 24) & 0xFF);
			byte srcR = (byte)((color >> 16) & 0xFF);
			byte srcG = (byte)((color >> 8) & 0xFF);
			byte srcB = (byte)((color >> 0) & 0xFF);
			byte a2;
			for (int i = 0; i < count; i += 1)
			{
				a2 = (byte)((srcA*mask[maskOffset + i] + 0xFF)>> 8);
				if (a2 != 0)
				{
					if (a2 == 0xFF)
						dst[dstOffset + i] = color;
					else
					{
						byte dstA = (byte)((dst[dstOffset + i] >> 24) & 0xFF);
						byte dstR = (byte)((dst[dstOffset + i] >> 16) & 0xFF);
						byte dstG = (byte)((dst[dstOffset + i] >> 8) & 0xFF);
						byte dstB = (byte)((dst[dstOffset + i] >> 0) & 0xFF);
						double weight = a2/255.0;
						if (dstA != 255)
						{
							double j = dstA/255.0;
							j = j + weight - j*weight;
							dstA = (byte)(j*255.0);
							weight /= j;
						}
						double k = 1.0 - weight;
						b = (byte)((dstB*k + srcB*weight));
						g = (byte)((dstG*k + srcG*weight));
						r = (byte)((dstR*k + srcR*weight));
						dst[dstOffset + i] = (dstA << 24) + (r << 16) + (g << 8) + b;
					}
				}
			}
		}

		/// <summary>
		/// 4-byte R, G, B, A form. The weight is mask*alpha/65025 in doubles, with no rounded byte
		/// alpha and no full-coverage shortcut. A zero mask or a zero source alpha skips the pixel.
		/// </summary>
		internal override void BatchBuildLine (byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i += 1)
			{
				byte r;
				byte g;
				byte b;
				if (mask[maskOffset + i] != 0)
				{
					byte srcA = src[srcOffset + 4*i + 3];
					if (srcA != 0)
					{
						byte srcR = src[srcOffset + 4*i + 0];
						byte srcG = src[srcOffset + 4*i + 1];
						byte srcB = src[srcOffset + 4*i + 2];
						byte dstR = dst[dstOffset + 4*i + 0];
						byte dstG = dst[dstOffset + 4*i + 1];
						byte dstB = dst[dstOffset + 4*i + 2];
						byte dstA = dst[dstOffset + 4*i + 3];
						// mask*srcA is an int product of at most 65025 before the two divisions,
						// so mask 255 with alpha 255 gives a weight of exactly 1.
						double weight = mask[maskOffset + i]*srcA/255.0/255.0;
						if (dstA != 255)
						{
							double j = dstA/255.0;
							j = j + weight - j*weight;
							dstA = (byte)(j*255.0);
							weight /= j;
						}
						double k = 1.0 - weight;
						b = (byte)((dstB*k + srcB*weight));
						g = (byte)((dstG*k + srcG*weight));
						r = (byte)((dstR*k + srcR*weight));
						dst[dstOffset + 4*i + 0] = r;
						dst[dstOffset + 4*i + 1] = g;
						dst[dstOffset + 4*i + 2] = b;
						dst[dstOffset + 4*i + 3] = dstA;
					}
				}
			}
		}

		/// <summary>
		/// Packed color into a 4-byte R, G, B, A destination. The color's alpha is tested before
		/// masking, and the rounded scaling cannot then reach zero. At 255, the color bytes and
		/// alpha 255 are written directly.
		/// </summary>
		internal override void BatchBuildLine (byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte r;
			byte g;
			byte b;
			byte srcA;
			byte srcR = (byte)((color >> 16) & 0xFF);
			byte srcG = (byte)((color >> 8) & 0xFF);
			byte srcB = (byte)((color >> 0) & 0xFF);
			for (int i = 0; i < count; i += 1)
			{
				if (mask[maskOffset + i] != 0)
				{
					srcA = (byte)((color >> 24) & 0xFF);
					if (srcA != 0)
					{
						srcA = (byte)((srcA*mask[maskOffset + i] + 0xFF)>> 8);
						if (srcA == 0xFF)
						{
							dst[dstOffset + 4*i + 0] = srcR;
							dst[dstOffset + 4*i + 1] = srcG;
							dst[dstOffset + 4*i + 2] = srcB;
							dst[dstOffset + 4*i + 3] = srcA;
						}
						else
						{
							byte dstR = dst[dstOffset + 4*i + 0];
							byte dstG = dst[dstOffset + 4*i + 1];
							byte dstB = dst[dstOffset + 4*i + 2];
							byte dstA = dst[dstOffset + 4*i + 3];
							double weight = srcA/255.0;
							if (dstA != 255)
							{
								double j = dstA/255.0;
								j = j + weight - j*weight;
								dstA = (byte)(j*255.0);
								weight /= j;
							}
							double k = 1.0 - weight;
							b = (byte)((dstB*k + srcB*weight));
							g = (byte)((dstG*k + srcG*weight));
							r = (byte)((dstR*k + srcR*weight));
							dst[dstOffset + 4*i + 0] = r;
							dst[dstOffset + 4*i + 1] = g;
							dst[dstOffset + 4*i + 2] = b;
							dst[dstOffset + 4*i + 3] = dstA;
						}
					}
				}
			}
		}

		/// <summary>
		/// Single-channel form with an opaque destination. src holds the value at 2*i and the alpha
		/// at 2*i + 1, and each dst byte becomes x*(1 - w) + v*w with no alpha kept.
		/// </summary>
		internal override void ExitXmlFile (byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i += 1)
			{
				byte x;
				if (mask[maskOffset + i] != 0)
				{
					byte a = src[srcOffset + 2*i + 1];
					if (a != 0)
					{
						byte v = src[srcOffset + 2*i];
						x = dst[dstOffset + i];
						double weight = mask[maskOffset + i]*a/255.0/255.0;
						double k = 1.0 - weight;
						x = (byte)(x*k + v*weight);
						dst[dstOffset + i] = x;
					}
				}
			}
		}

		/// <summary>
		/// Here srcV holds bits 8..15 of color and acts as the alpha, while srcW holds bits 0..7 as
		/// the value. A zero alpha skips every pixel.
		/// </summary>
		internal override void ExitXmlFile (byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte x;
			byte srcV = (byte)((color >> 8) & 0xFF);
			byte srcW = (byte)((color >> 0) & 0xFF);
			for (int i = 0; i < count; i += 1)
			{
				if (mask[maskOffset + i] != 0 && srcV != 0)
				{
					x = dst[dstOffset + i];
					double weight = mask[maskOffset + i]*srcV/255.0/255.0;
					double k = 1.0 - weight;
					x = (byte)(x*k + srcW*weight);
					dst[dstOffset + i] = x;
				}
			}
		}

		/// <summary>
		/// Two-byte value-plus-alpha destination. It applies the same union-alpha rescaling as the
		/// colour forms, mixes only the value byte and writes the new alpha after it.
		/// </summary>
		internal override void ShowEditor (byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i += 1)
			{
				byte v;
				byte a;
				if (mask[maskOffset + i] != 0)
				{
					byte srcA = src[srcOffset + 2*i + 1];
					if (srcA != 0)
					{
						byte srcV = src[srcOffset + 2*i];
						v = dst[dstOffset + 2*i + 0];
						a = dst[dstOffset + 2*i + 1];
						double weight = (mask[maskOffset + i]*srcA)/255.0/255.0;
						if (a != 255)
						{
							double k = a/255.0;
							k = k + weight - k*weight;
							a = (byte)(k*255.0);
							weight /= k;
						}
						double j = 1.0 - weight;
						v = (byte)((v*j + srcV*weight));
						dst[dstOffset + 2*i + 0] = v;
						dst[dstOffset + 2*i + 1] = a;
					}
				}
			}
		}

		/// <summary>
		/// Color form of the two-byte blend, with bits 8..15 as the alpha (srcV) and bits 0..7 as
		/// the value (srcW).
		/// </summary>
		internal override void ShowEditor (byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte v;
			byte a;
			byte srcV = (byte)((color >> 8) & 0xFF);
			byte srcW = (byte)((color >> 0) & 0xFF);
			for (int i = 0; i < count; i += 1)
			{
				if (mask[maskOffset + i] != 0 && srcV != 0)
				{
					v = dst[dstOffset + 2*i + 0];
					a = dst[dstOffset + 2*i + 1];
					double weight = (mask[maskOffset + i]*srcV)/255.0/255.0;
					if (a != 255)
					{
						double j = a/255.0;
						j = j + weight - j*weight;
						a = (byte)(j*255.0);
						weight /= j;
					}
					double k = 1.0 - weight;
					v = (byte)((v*k + srcW*weight));
					dst[dstOffset + 2*i + 0] = v;
					dst[dstOffset + 2*i + 1] = a;
				}
			}
		}

		/// <summary>
		/// Opaque 3-byte destination fed from a 4-byte R, G, B, A source. Byte 0 of each triple is
		/// read into b but mixed with the source's red byte, and byte 2 is read into r but mixed
		/// with blue. In effect byte 0 pairs with red, byte 1 with green and byte 2 with blue.
		/// </summary>
		internal override void ReduceSelection (byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i += 1)
			{
				byte r;
				byte g;
				byte b;
				if (mask[maskOffset + i] != 0)
				{
					byte srcA = src[srcOffset + 4*i + 3];
					if (srcA != 0)
					{
						byte srcR = src[srcOffset + 4*i + 0];
						byte srcG = src[srcOffset + 4*i + 1];
						byte srcB = src[srcOffset + 4*i + 2];
						b = dst[dstOffset + 3*i + 0];
						g = dst[dstOffset + 3*i + 1];
						r = dst[dstOffset + 3*i + 2];
						double weight = mask[maskOffset + i]*srcA/255.0/255.0;
						double k = 1.0 - weight;
						r = (byte)((r*k + srcB*weight));
						g = (byte)((g*k + srcG*weight));
						b = (byte)((b*k + srcR*weight));
						dst[dstOffset + 3*i + 0] = b;
						dst[dstOffset + 3*i + 1] = g;
						dst[dstOffset + 3*i + 2] = r;
					}
				}
			}
		}

		/// <summary>
		/// Color form of the 3-byte mix. Byte 0 of each triple is mixed with bits 16..23 of color,
		/// byte 1 with bits 8..15 and byte 2 with bits 0..7. The alpha in bits 24..31, times the
		/// mask, gives the weight.
		/// </summary>
		internal override void ReduceSelection (byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte r;
			byte g;
			byte b;
			byte srcA = (byte)((color >> 24) & 0xFF);
			byte srcR = (byte)((color >> 16) & 0xFF);
			byte srcG = (byte)((color >> 8) & 0xFF);
			byte srcB = (byte)((color >> 0) & 0xFF);
			for (int i = 0; i < count; i += 1)
			{
				if (mask[maskOffset + i] != 0 && srcA != 0)
				{
					b = dst[dstOffset + 3*i + 0];
					g = dst[dstOffset + 3*i + 1];
					r = dst[dstOffset + 3*i + 2];
					double weight = mask[maskOffset + i]*srcA/255.0/255.0;
					double k = 1.0 - weight;
					r = (byte)((r*k + srcB*weight));
					g = (byte)((g*k + srcG*weight));
					b = (byte)((b*k + srcR*weight));
					dst[dstOffset + 3*i + 0] = b;
					dst[dstOffset + 3*i + 1] = g;
					dst[dstOffset + 3*i + 2] = r;
				}
			}
		}
	}
}
