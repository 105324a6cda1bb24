/*
 * Blends a source layer into a destination pixel buffer in place, pixel by pixel, using the
 * colour-dodge compositing formula in its premultiplied form. A per-pixel coverage byte scales the
 * source alpha. The four SelectRegistry overloads handle four-channel destinations, either packed
 * ARGB ints or R, G, B, A byte quadruples. InsertDisk handles three-byte RGB destinations treated
 * as opaque, and CloseOptions handles one-byte destinations. Each comes in a form that reads one
 * source pixel per destination pixel and a form that applies one packed colour everywhere. The
 * methods read and write only their arguments, so calls carry no shared state and need no order.
 */
namespace MivaFen.Render.Win
{
	internal class AddinConverter : NetworkType
	{
		#region > SelectRegistry <

		/// <summary>
		/// Packed-int form: destination pixel i is outputAvailable[lastId + i] and source pixel i
		/// is handlerSet[previousFilter + i], both ARGB with alpha in the top byte. Coverage for
		/// pixel i is parentCancel[parentTimer + i]. Exactly lastFilter pixels are visited, so a
		/// count of zero or less changes nothing, and each offset plus lastFilter has to stay
		/// inside its array.
		/// </summary>
		internal override void SelectRegistry(int[] outputAvailable, int lastId, int lastFilter, int[] handlerSet, int previousFilter, byte[] parentCancel, int parentTimer)
		{
			byte srcA, srcR, srcG, srcB;
			byte tmpR, tmpG, tmpB;
			byte maskAlpha;
			
			for (int i = 0; i < lastFilter; ++i)
			{
				// Zero coverage leaves the destination pixel untouched without reading the source.
				if (parentCancel[parentTimer + i] == 0)
				{
					continue;
				}

				// The mask after the shift matters: a pixel with alpha of 128 or more is a
				// negative int, and the arithmetic shift fills the upper bits with ones.
				maskAlpha = (byte) ((handlerSet[previousFilter + i] >> 24) & 0xff);
				tmpR = (byte)((handlerSet[previousFilter + i] >> 16) & 0xff);
				tmpG = (byte)((handlerSet[previousFilter + i] >> 8) & 0xff);
				tmpB = (byte)((handlerSet[previousFilter + i]) & 0xff);
				// Coverage scales only the source alpha, not its colour, and 255 counts as full
				// and skips the multiply. (a * c + 255) >> 8 approximates a * c / 255; for
				// example, alpha 200 at coverage 100 gives (20000 + 255) >> 8 = 79.
				if (parentCancel[parentTimer + i] < 0xff)
				{
					maskAlpha = (byte) ((maskAlpha * parentCancel[parentTimer  + i] + 0xff) >> 8);
				}
				// Besides skipping invisible pixels, this keeps maskAlpha nonzero for the division
				// in the colour formula below.
				if (maskAlpha == 0)
				{
					continue;
				}
				srcA = (byte)((outputAvailable[lastId + i] >> 24) & 0xff);
				srcR = (byte)((outputAvailable[lastId + i] >> 16) & 0xff);
				srcG = (byte)((outputAvailable[lastId + i] >> 8) & 0xff);
				srcB = (byte)((outputAvailable[lastId + i]) & 0xff);

				
				// srcA here holds the destination's alpha; these complements weight the part of
				// each layer not covered by the other's alpha.
				byte ialpha = (byte) (0xff - srcA);
				byte iMaskAlpha = (byte) (0xff - maskAlpha);

				// Each product is at most 255 * 255 = 65025, so the sums below fit easily in an
				// int.
				int tiR = srcR * maskAlpha;
				int tiG = srcG * maskAlpha;
				int tiB = srcB * maskAlpha;

				int tiCr = tmpR * srcA;
				int tiCg = tmpG * srcA;
				int tiCb = tmpB * srcA;
				int tiA = maskAlpha * srcA;

				// Per channel: if tmp*destA + dest*maskAlpha reaches maskAlpha*destA, the channel
				// saturates to the alpha-limited maximum. Otherwise dest*maskAlpha is divided by
				// 255 - 256*tmp/maskAlpha, which shrinks as the source brightens. Both branches
				// add the uncovered terms. Opaque examples: tmp 200 with dest 100 gives 51000 +
				// 25500 >= 65025, so (65025 + 255) >> 8 = 255. Tmp 100 with dest 50 gives 38250 <
				// 65025, a divisor of 255 - 25600/255 = 155, and 12750 / 155 = 82.
				srcR = ((tiCr + tiR >= tiA) ? 
					(byte) ((tiA + (tmpR * ialpha) + (srcR * iMaskAlpha) + 0xff) >> 8) :
					(byte) ((tiR) / (0xff - ((tmpR << 8) / maskAlpha)) + ((tmpR * ialpha + srcR * iMaskAlpha + 0xff) >> 8)));
				srcG = ((tiCg + tiG >= tiA) ? 
					(byte) ((tiA + (tmpG * ialpha) + (srcG * iMaskAlpha) + 0xff) >> 8) :
					(byte) ((tiG) / (0xff - ((tmpG << 8) / maskAlpha)) + ((tmpG * ialpha + srcG * iMaskAlpha + 0xff) >> 8)));
				srcB = ((tiCb + tiB >= tiA) ? 
					(byte) ((tiA + (tmpB * ialpha) + (srcB * iMaskAlpha) + 0xff) >> 8) :
					(byte) ((tiB) / (0xff - ((tmpB << 8) / maskAlpha)) + ((tmpB * ialpha + srcB * iMaskAlpha + 0xff) >> 8)));
				// Result alpha is the union a + b - a*b/255; for example, maskAlpha 128 over
				// destination alpha 0 gives 128, and over 255 gives 128 + 255 - 128 = 255.
				srcA = (byte) ((maskAlpha) + (srcA) - (((maskAlpha * srcA) + 0xff) >> 8));

				outputAvailable[lastId + i] = ((srcA << 24) + (srcR << 16) + ((srcG << 8) + (srcB)));
			}
		}

		/// <summary>
		/// Constant-colour form: handlerSet is one packed ARGB colour applied to every pixel, and
		/// coverage for pixel i is previousFilter[parentCancel + i]. The destination layout matches
		/// the overload above.
		/// </summary>
		internal override void SelectRegistry(int[] outputAvailable, int lastId, int lastFilter, int handlerSet, byte[] previousFilter, int parentCancel)
		{
			byte srcA, srcR, srcG, srcB;
			byte tmpR, tmpG, tmpB;
			byte maskAlpha;

			for (int i = 0; i < lastFilter; ++i)
			{
				if (previousFilter[parentCancel + i] == 0)
				{
					continue;
				}
				// The colour is unpacked again for each pixel because the coverage step overwrites
				// maskAlpha with a per-pixel value.
				maskAlpha = (byte) ((handlerSet >> 24) & 0xff);
				tmpR = (byte)((handlerSet >> 16) & 0xff);
				tmpG = (byte)((handlerSet >> 8) & 0xff);
				tmpB = (byte)((handlerSet) & 0xff);
				if (previousFilter[parentCancel + i] < 0xff)
				{
					maskAlpha = (byte) ((maskAlpha * previousFilter[parentCancel + i] + 0xff) >> 8);
				}
				if (maskAlpha == 0)
				{
					continue;
				}

				srcA = (byte)((outputAvailable[lastId + i] >> 24) & 0xff);
				srcR = (byte)((outputAvailable[lastId + i] >> 16) & 0xff);
				srcG = (byte)((outputAvailable[lastId + i] >> 8) & 0xff);
				srcB = (byte)((outputAvailable[lastId + i]) & 0xff);

				byte ialpha = (byte) (0xff - srcA);
				byte iMaskAlpha = (byte) (0xff - maskAlpha);

				int tiR = srcR * maskAlpha;
				int tiG = srcG * maskAlpha;
				int tiB = srcB * maskAlpha;

				int tiCr = tmpR * srcA;
				int tiCg = tmpG * srcA;
				int tiCb = tmpB * srcA;
				int tiA = maskAlpha * srcA;

				srcR = ((tiCr + tiR >= tiA) ? 
					(byte) ((tiA + (tmpR * ialpha) + (srcR * iMaskAlpha) + 0xff) >> 8) :
					(byte) ((tiR) / (0xff - ((tmpR << 8) / maskAlpha)) + ((tmpR * ialpha + srcR * iMaskAlpha + 0xff) >> 8)));
				srcG = ((tiCg + tiG >= tiA) ? 
					(byte) ((tiA + (tmpG * ialpha) + (srcG * iMaskAlpha) + 0xff) >> 8) :
					(byte) ((tiG) / (0xff - ((tmpG << 8) / maskAlpha)) + ((tmpG * ialpha + srcG * iMaskAlpha + 0xff) >> 8)));
				srcB = ((tiCb + tiB >= tiA) ? 
					(byte) ((tiA + (tmpB * ialpha) + (srcB * iMaskAlpha) + 0xff) >> 8) :
					(byte) ((tiB) / (0xff - ((tmpB << 8) / maskAlpha)) + ((tmpB * ialpha + srcB * iMaskAlpha + 0xff) >> 8)));
				srcA = (byte) (maskAlpha + srcA - (((maskAlpha * srcA) + 0xff) >> 8));

				outputAvailable[lastId + i] = ((srcA << 24) + (srcR << 16) + (srcG << 8) + (srcB));
			}
		}

		/// <summary>
		/// Byte form: each pixel takes four bytes in R, G, B, A order, so lastId and previousFilter
		/// are byte offsets stepped by 4 * i, while parentTimer indexes one coverage byte per
		/// pixel.
		/// </summary>
		internal override void SelectRegistry(byte[] outputAvailable, int lastId, int lastFilter, byte[] handlerSet, int previousFilter, byte[] parentCancel, int parentTimer)
		{
			byte srcA, srcR, srcG, srcB;
			byte tmpR, tmpG, tmpB;
			byte maskAlpha;

			for (int i = 0; i < lastFilter; ++i)
			{
				if (parentCancel[parentTimer + i] == 0)
				{
					continue;
				}
				// Unlike the packed form, alpha comes last here, at offset 3.
				tmpR = handlerSet[previousFilter + (4 * i)];
				tmpG = handlerSet[previousFilter + (4 * i) + 1];
				tmpB = handlerSet[previousFilter + (4 * i) + 2];
				maskAlpha = handlerSet[previousFilter + (4 * i) + 3];
				if (parentCancel[parentTimer + i] < 0xff)
				{
					maskAlpha = (byte) ((maskAlpha * parentCancel[parentTimer + i] + 0xff) >> 8);
				}
				if (maskAlpha == 0)
				{
					continue;
				}
				
				srcR = outputAvailable[lastId + 4 * i];
				srcG = outputAvailable[lastId + 4 * i + 1];
				srcB = outputAvailable[lastId + 4 * i + 2];
				srcA = outputAvailable[lastId + 4 * i + 3];
				byte ialpha = (byte) (0xff - srcA);
				byte iMaskAlpha = (byte) (0xff - maskAlpha);

				int tiR = srcR * maskAlpha;
				int tiG = srcG * maskAlpha;
				int tiB = srcB * maskAlpha;

				int tiCr = tmpR * srcA;
				int tiCg = tmpG * srcA;
				int tiCb = tmpB * srcA;
				int tiA = maskAlpha * srcA;

				srcR = ((tiCr + tiR >= tiA) ? 
					(byte) ((tiA + (tmpR * ialpha) + (srcR * iMaskAlpha) + 0xff) >> 8) :
					(byte) ((tiR) / (0xff - ((tmpR << 8) / maskAlpha)) + ((tmpR * ialpha + srcR * iMaskAlpha + 0xff) >> 8)));
				srcG = ((tiCg + tiG >= tiA) ? 
					(byte) ((tiA + (tmpG * ialpha) + (srcG * iMaskAlpha) + 0xff) >> 8) :
					(byte) ((tiG) / (0xff - ((tmpG << 8) / maskAlpha)) + ((tmpG * ialpha + srcG * iMaskAlpha + 0xff) >> 8)));
				srcB = ((tiCb + tiB >= tiA) ? 
					(byte) ((tiA + (tmpB * ialpha) + (srcB * iMaskAlpha) + 0xff) >> 8) :
					(byte) ((tiB) / (0xff - ((tmpB << 8) / maskAlpha)) + ((tmpB * ialpha + srcB * iMaskAlpha + 0xff) >> 8)));
				srcA = (byte) ((maskAlpha) + (srcA) - (((maskAlpha * srcA) + 0xff) >> 8));

				outputAvailable[lastId + 4 * i] = srcR;
				outputAvailable[lastId + 4 * i + 1] = srcG;
				outputAvailable[lastId + 4 * i + 2] = srcB;
				outputAvailable[lastId + 4 * i + 3] = srcA;
			}
		}

		/// <summary>
		/// The constant colour arrives as a packed ARGB int but is written into an R, G, B, A byte
		/// buffer, so its top byte becomes the fourth byte of each pixel.
		/// </summary>
		internal override void SelectRegistry(byte[] outputAvailable, int lastId, int lastFilter, int handlerSet, byte[] previousFilter, int parentCancel)
		{
			byte srcA, srcR, srcG, srcB;
			byte tmpR, tmpG, tmpB;
			byte maskAlpha;

			for (int i = 0; i < lastFilter; ++i)
			{
				if (previousFilter[parentCancel + i] == 0)
				{
					continue;
				}
				maskAlpha = (byte) ((handlerSet >> 24) & 0xff);
				tmpR = (byte)((handlerSet >> 16) & 0xff);
				tmpG = (byte)((handlerSet >> 8) & 0xff);
				tmpB = (byte)((handlerSet) & 0xff);
				if (previousFilter[parentCancel + i] < 0xff)
				{
					maskAlpha = (byte) ((maskAlpha * previousFilter[parentCancel + i] + 0xff) >> 8);
				}
				if (maskAlpha == 0)
				{
					continue;
				}

				srcR = outputAvailable[lastId + 4 * i];
				srcG = outputAvailable[lastId + 4 * i + 1];
				srcB = outputAvailable[lastId + 4 * i + 2];
				srcA = outputAvailable[lastId + 4 * i + 3];
				byte ialpha = (byte) (0xff - srcA);
				byte iMaskAlpha = (byte) (0xff - maskAlpha);

				int tiR = srcR * maskAlpha;
				int tiG = srcG * maskAlpha;
				int tiB = srcB * maskAlpha;

				int tiCr = tmpR * srcA;
				int tiCg = tmpG * srcA;
				int tiCb = tmpB * srcA;
				int tiA = maskAlpha * srcA;

				srcR = ((tiCr + tiR >= tiA) ? 
					(byte) ((tiA + (tmpR * ialpha) + (srcR * iMaskAlpha) + 0xff) >> 8) :
					(byte) ((tiR) / (0xff - ((tmpR << 8) / maskAlpha)) + ((tmpR * ialpha + srcR * iMaskAlpha + 0xff) >> 8)));
				srcG = ((tiCg + tiG >= tiA) ? 
					(byte) ((tiA + (tmpG * ialpha) + (srcG * iMaskAlpha) + 0xff) >> 8) :
					(byte) ((tiG) / (0xff - ((tmpG << 8) / maskAlpha)) + ((tmpG * ialpha + srcG * iMaskAlpha + 0xff) >> 8)));
				srcB = ((tiCb + tiB >= tiA) ? 
					(byte) ((tiA + (tmpB * ialpha) + (srcB * iMaskAlpha) + 0xff) >> 8) :
					(byte) ((tiB) / (0xff - ((tmpB << 8) / maskAlpha)) + ((tmpB * ialpha + srcB * iMaskAlpha + 0xff) >> 8)));
				srcA = (byte) (maskAlpha + srcA - (((maskAlpha * srcA) + 0xff) >> 8));

				outputAvailable[lastId + 4 * i] = srcR;
				outputAvailable[lastId + 4 * i + 1] = srcG;
				outputAvailable[lastId + 4 * i + 2] = srcB;
				outputAvailable[lastId + 4 * i + 3] = srcA;
			}
		}

		#endregion

		#region > InsertDisk / CloseOptions <

		/// <summary>
		/// Three-byte RGB destination with no alpha channel: srcA is fixed at 255, so ialpha is 0,
		/// the source-colour term drops out and no alpha is stored. The source still uses four
		/// bytes per pixel, so the buffers step by 3 * i and 4 * i.
		/// </summary>
		internal override void InsertDisk(byte[] outputAvailable, int lastId, int lastFilter, byte[] handlerSet, int previousFilter, byte[] parentCancel, int parentTimer)
		{
			const byte srcA = 0xff;
			byte srcR, srcG, srcB;
			byte tmpR, tmpG, tmpB;
			byte maskAlpha;

			for (int i = 0; i < lastFilter; ++i)
			{
				if (parentCancel[parentTimer + i] == 0)
				{
					continue;
				}

				tmpR = handlerSet[previousFilter + (4 * i)];
				tmpG = handlerSet[previousFilter + (4 * i) + 1];
				tmpB = handlerSet[previousFilter + (4 * i) + 2];
				maskAlpha = handlerSet[previousFilter + (4 * i) + 3];
				if (parentCancel[parentTimer + i] < 0xff)
				{
					maskAlpha = (byte) ((maskAlpha * parentCancel[parentTimer + i] + 0xff) >> 8);
				}
				if (maskAlpha == 0)
				{
					continue;
				}
				srcR = outputAvailable[lastId + 3 * i];
				srcG = outputAvailable[lastId + 3 * i + 1];
				srcB = outputAvailable[lastId + 3 * i + 2];

				byte ialpha = (byte) (0xff - srcA);
				byte iMaskAlpha = (byte) (0xff - maskAlpha);

				int tiR = srcR * maskAlpha;
				int tiG = srcG * maskAlpha;
				int tiB = srcB * maskAlpha;

				int tiCr = tmpR * srcA;
				int tiCg = tmpG * srcA;
				int tiCb = tmpB * srcA;
				int tiA = maskAlpha * srcA;

				// With destination alpha fixed at 255, the saturating branch gives (maskAlpha*255
				// + dest*(255 - maskAlpha) + 255) >> 8. For example, maskAlpha 128 and dest 100
				// take that branch for a source channel of 78 or more, giving (32640 + 12700 +
				// 255) >> 8 = 178.
				srcR = ((tiCr + tiR >= tiA) ? 
					(byte) ((tiA + (tmpR * ialpha) + (srcR * iMaskAlpha) + 0xff) >> 8) :
					(byte) ((tiR) / (0xff - ((tmpR << 8) / maskAlpha)) + ((tmpR * ialpha + srcR * iMaskAlpha + 0xff) >> 8)));
				srcG = ((tiCg + tiG >= tiA) ? 
					(byte) ((tiA + (tmpG * ialpha) + (srcG * iMaskAlpha) + 0xff) >> 8) :
					(byte) ((tiG) / (0xff - ((tmpG << 8) / maskAlpha)) + ((tmpG * ialpha + srcG * iMaskAlpha + 0xff) >> 8)));
				srcB = ((tiCb + tiB >= tiA) ? 
					(byte) ((tiA + (tmpB * ialpha) + (srcB * iMaskAlpha) + 0xff) >> 8) :
					(byte) ((tiB) / (0xff - ((tmpB << 8) / maskAlpha)) + ((tmpB * ialpha + srcB * iMaskAlpha + 0xff) >> 8)));

				outputAvailable[lastId + 3 * i] = srcR;
				outputAvailable[lastId + 3 * i + 1] = srcG;
				outputAvailable[lastId + 3 * i + 2] = srcB;
			}
		}

		/// <summary>
		/// Constant-colour version of the RGB blend above, with coverage from previousFilter at
		/// parentCancel + i.
		/// </summary>
		internal override void InsertDisk(byte[] outputAvailable, int lastId, int lastFilter, int handlerSet, byte[] previousFilter, int parentCancel)
		{
			const byte srcA = 0xff;
			byte srcR, srcG, srcB;
			byte tmpR, tmpG, tmpB;
			byte maskAlpha;

			for (int i = 0; i < lastFilter; ++i)
			{
				if (previousFilter[parentCancel + i] == 0)
				{
					continue;
				}

				maskAlpha = (byte) ((handlerSet >> 24) & 0xff);
				tmpR = (byte)((handlerSet >> 16) & 0xff);
				tmpG = (byte)((handlerSet >> 8) & 0xff);
				tmpB = (byte)((handlerSet) & 0xff);
				if (previousFilter[parentCancel + i] < 0xff)
				{
					maskAlpha = (byte) ((maskAlpha * previousFilter[parentCancel + i] + 0xff) >> 8);
				}
				if (maskAlpha == 0)
				{
					continue;
				}
				srcR = outputAvailable[lastId + 3 * i];
				srcG = outputAvailable[lastId + 3 * i + 1];
				srcB = outputAvailable[lastId + 3 * i + 2];

				byte ialpha = (byte) (0xff - srcA);
				byte iMaskAlpha = (byte) (0xff - maskAlpha);

				int tiR = srcR * maskAlpha;
				int tiG = srcG * maskAlpha;
				int tiB = srcB * maskAlpha;

				int tiCr = tmpR * srcA;
				int tiCg = tmpG * srcA;
				int tiCb = tmpB * srcA;
				int tiA = maskAlpha * srcA;

				srcR = ((tiCr + tiR >= tiA) ? 
					(byte) ((tiA + (tmpR * ialpha) + (srcR * iMaskAlpha) + 0xff) >> 8) :
					(byte) ((tiR) / (0xff - ((tmpR << 8) / maskAlpha)) + ((tmpR * ialpha + srcR * iMaskAlpha + 0xff) >> 8)));
				srcG = ((tiCg + tiG >= tiA) ? 
					(byte) ((tiA + (tmpG * ialpha) + (srcG * iMaskAlpha) + 0xff) >> 8) :
					(byte) ((tiG) / (0xff - ((tmpG << 8) / maskAlpha)) + ((tmpG * ialpha + srcG * iMaskAlpha + 0xff) >> 8)));
				srcB = ((tiCb + tiB >= tiA) ? 
					(byte) ((tiA + (tmpB * ialpha) + (srcB * iMaskAlpha) + 0xff) >> 8) :
					(byte) ((tiB) / (0xff - ((tmpB << 8) / maskAlpha)) + ((tmpB * ialpha + srcB * iMaskAlpha + 0xff) >> 8)));

				outputAvailable[lastId + 3 * i] = srcR;
				outputAvailable[lastId + 3 * i + 1] = srcG;
				outputAvailable[lastId + 3 * i + 2] = srcB;
			}
		}

		/// <summary>
		/// Single-channel destination of one byte per pixel, treated as opaque. The source holds
		/// two bytes per pixel, value then alpha, so it steps by 2 * i while the destination steps
		/// by i.
		/// </summary>
		internal override void CloseOptions(byte[] outputAvailable, int lastId, int lastFilter, byte[] handlerSet, int previousFilter, byte[] parentCancel, int parentTimer)
		{
			const byte srcA = 0xff;
			byte srcR;
			byte tmpR;
			byte maskAlpha;

			for (int i = 0; i < lastFilter; ++i)
			{
				if (parentCancel[parentTimer + i] == 0)
				{
					continue;
				}

				tmpR = handlerSet[previousFilter + (2 * i)];
				maskAlpha = handlerSet[previousFilter + (2 * i) + 1];
				if (parentCancel[parentTimer + i] < 0xff)
				{
					maskAlpha = (byte) ((maskAlpha * parentCancel[parentTimer + i] + 0xff) >> 8);
				}

				if (maskAlpha == 0)
				{
					continue;
				}
				srcR = outputAvailable[lastId + i];

				byte ialpha = (byte) (0xff - srcA);
				byte iMaskAlpha = (byte) (0xff - maskAlpha);

				int tiR = srcR * maskAlpha;

				int tiCr = tmpR * srcA;
				int tiA = maskAlpha * srcA;

				// Same colour-dodge rule as the RGB forms, applied to the one channel.
				srcR = ((tiCr + tiR >= tiA) ? 
					(byte) ((tiA + (tmpR * ialpha) + (srcR * iMaskAlpha) + 0xff) >> 8) :
					(byte) ((tiR) / (0xff - ((tmpR << 8) / maskAlpha)) + ((tmpR * ialpha + srcR * iMaskAlpha + 0xff) >> 8)));
				
				outputAvailable[lastId + i] = srcR;
			}
		}

		/// <summary>
		/// Here the packed constant holds the value in its low byte and the alpha in bits 8 to 15;
		/// any higher bits are ignored.
		/// </summary>
		internal override void CloseOptions(byte[] outputAvailable, int lastId, int lastFilter, int handlerSet, byte[] previousFilter, int parentCancel)
		{
			const byte srcA = 0xff;
			byte srcR;
			byte tmpR;
			byte maskAlpha;

			for (int i = 0; i < lastFilter; ++i)
			{
				if (previousFilter[parentCancel + i] == 0)
				{
					continue;
				}

				maskAlpha = (byte) ((handlerSet >> 8) & 0xff);
				tmpR = (byte)((handlerSet) & 0xff);
				if (previousFilter[parentCancel + i] < 0xff)
				{
					maskAlpha = (byte) ((maskAlpha * previousFilter[parentCancel + i] + 0xff) >> 8);
				}

				if (maskAlpha == 0)
				{
					continue;
				}
				srcR = outputAvailable[lastId + i];

				byte ialpha = (byte) (0xff - srcA);
				byte iMaskAlpha = (byte) (0xff - maskAlpha);

				int tiR = srcR * maskAlpha;

				int tiCr = tmpR * srcA;
				int tiA = maskAlpha * srcA;

				srcR = ((tiCr + tiR >= tiA) ? 
					(byte) ((tiA + (tmpR * ialpha) + (srcR * iMaskAlpha) + 0xff) >> 8) :
					(byte) ((tiR) / (0xff - ((tmpR << 8) / maskAlpha)) + ((tmpR * ialpha + srcR * iMaskAlpha + 0xff) >> 8)));
				
				outputAvailable[lastId + i] = srcR;
			}
		}

		#endregion
	}
}
