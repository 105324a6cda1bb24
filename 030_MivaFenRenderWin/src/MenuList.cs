/*
 * Blends a source layer into a destination pixel buffer in place using the hard-light compositing
 * formula in its premultiplied form. Per channel, it chooses a darkening multiply term or a
 * lightening screen term depending on whether twice the source colour is below the source alpha. A
 * per-pixel coverage byte scales the source alpha and also the source colour channels. The
 * SelectRegistry overloads cover packed ARGB ints and R, G, B, A byte quadruples, InsertDisk
 * covers opaque three-byte RGB destinations, and CloseOptions covers opaque one-byte destinations.
 * Each has a per-pixel-source form and a single-packed-colour form, and all read and write only
 * their arguments.
 */
namespace MivaFen.Render.Win
{
	internal class MenuList : NetworkType
	{
		#region > SelectRegistry <

		/// <summary>
		/// Packed-int form: destination pixel i is outputAvailable[lastId + i] and source pixel i
		/// is handlerSet[previousFilter + i], both ARGB with alpha on top. Coverage is
		/// parentCancel[parentTimer + i]. lastFilter pixels are processed, and a count of zero or
		/// less leaves the buffer as it was.
		/// </summary>
		internal override void SelectRegistry(int[] outputAvailable, int lastId, int lastFilter, int[] handlerSet, int previousFilter, byte[] parentCancel, int parentTimer)
		{
			byte srcA, srcR, srcG, srcB;
			byte tmpR, tmpG, tmpB;
			byte maskAlpha;

			for (int i = 0; i < lastFilter; ++i)
			{
				// No coverage means no change and no source read.
				if (parentCancel[parentTimer + i] == 0)
				{
					continue;
				}
				
				maskAlpha = (byte) ((handlerSet[previousFilter + i] >> 24) & 0xff);
				tmpR = (byte)((handlerSet[previousFilter + i] >> 16) & 0xff);
				tmpG = (byte)((handlerSet[previousFilter + i] >> 8) & 0xff);
				tmpB = (byte)((handlerSet[previousFilter + i]) & 0xff);
				// Partial coverage scales alpha and all three colours by the same factor, using (x
				// * c + 255) >> 8 for x * c / 255, which keeps the colour in proportion to the
				// reduced alpha. Example: colour 200, alpha 255 and coverage 128 become 100 and
				// 128.
				if (parentCancel[parentTimer + i] < 0xff)
				{
					maskAlpha = (byte) ((maskAlpha * parentCancel[parentTimer + i] + 0xff) >> 8);
					tmpR = (byte) ((tmpR * parentCancel[parentTimer + i] + 0xff) >> 8);
					tmpG = (byte) ((tmpG * parentCancel[parentTimer + i] + 0xff) >> 8);
					tmpB = (byte) ((tmpB * parentCancel[parentTimer + i] + 0xff) >> 8);
				}
				// A fully transparent source would leave the pixel unchanged, so it is skipped.
				if (maskAlpha == 0)
				{
					continue;
				}
				// The top byte needs the mask because a pixel with alpha 128 or more is a negative
				// int, and the shift copies its sign bit.
				srcA = (byte)((outputAvailable[lastId + i] >> 24) & 0xff);
				srcR = (byte)((outputAvailable[lastId + i] >> 16) & 0xff);
				srcG = (byte)((outputAvailable[lastId + i] >> 8) & 0xff);
				srcB = (byte)((outputAvailable[lastId + i]) & 0xff);
				
				// srcA is the destination's alpha; these complements weight the uncovered part of
				// each layer.
				byte ialpha = (byte) (0xff - srcA);
				byte iMaskAlpha = (byte) (0xff - maskAlpha);

				// ti is shared by the lightening branch and the alpha union below.
				int ti = maskAlpha * srcA;

				// Per channel: when 2*tmp < maskAlpha, the darkening term 2*dest*tmp applies;
				// otherwise the lightening term maskAlpha*destA - 2*(destA - dest)*(maskAlpha -
				// tmp) applies. Both add dest*(255 - maskAlpha) + tmp*(255 - destA). Opaque
				// examples: tmp 64 with dest 100 gives 128 < 255, so 12800 >> 8 = 50. Tmp 200 with
				// dest 100 gives 65025 - 2*155*55 = 47975, then (47975 + 255) >> 8 = 188. Only the
				// second branch adds 255 before the shift.
				srcR = (byte) ((2 * tmpR < maskAlpha) ? 
					((2 * srcR * tmpR + srcR * iMaskAlpha + tmpR * ialpha) >> 8) :
					((ti - 2 * (srcA - srcR) * (maskAlpha - tmpR) + srcR * iMaskAlpha + tmpR * ialpha + 0xff) >> 8));
				srcG = (byte) ((2 * tmpG < maskAlpha) ? 
					((2 * srcG * tmpG + srcG * iMaskAlpha + tmpG * ialpha) >> 8) :
					((ti - 2 * (srcA - srcG) * (maskAlpha - tmpG) + srcG * iMaskAlpha + tmpG * ialpha + 0xff) >> 8));
				srcB = (byte) ((2 * tmpB < maskAlpha) ? 
					((2 * srcB * tmpB + srcB * iMaskAlpha + tmpB * ialpha) >> 8) :
					((ti - 2 * (srcA - srcB) * (maskAlpha - tmpB) + srcB * iMaskAlpha + tmpB * ialpha + 0xff) >> 8));
				// Alpha is the union maskAlpha + destA - maskAlpha*destA/255, reusing ti; an
				// opaque source over any destination gives 255.
				srcA = (byte) (maskAlpha + srcA - ((ti + 0xff) >> 8));

				outputAvailable[lastId + i] = (int) ((srcA << 24) + (srcR << 16) + (srcG << 8) + (srcB));
			}
		}

		/// <summary>
		/// Constant-colour form: one packed ARGB colour for every pixel, with coverage from
		/// previousFilter[parentCancel + i]. The colour is unpacked inside the loop because the
		/// coverage scaling overwrites it for each pixel.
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

				maskAlpha = (byte) ((handlerSet >> 24) & 0xff);
				tmpR = (byte)((handlerSet >> 16) & 0xff);
				tmpG = (byte)((handlerSet >> 8) & 0xff);
				tmpB = (byte)((handlerSet) & 0xff);
				if (previousFilter[parentCancel + i] < 0xff)
				{
					maskAlpha = (byte) ((maskAlpha * previousFilter[parentCancel + i] + 0xff) >> 8);
					tmpR = (byte) ((tmpR * previousFilter[parentCancel + i] + 0xff) >> 8);
					tmpG = (byte) ((tmpG * previousFilter[parentCancel + i] + 0xff) >> 8);
					tmpB = (byte) ((tmpB * previousFilter[parentCancel + i] + 0xff) >> 8);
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

				int ti = maskAlpha * srcA;

				srcR = (byte) ((2 * tmpR < maskAlpha) ? 
					((2 * srcR * tmpR + srcR * iMaskAlpha + tmpR * ialpha) >> 8) :
					((ti - 2 * (srcA - srcR) * (maskAlpha - tmpR) + srcR * iMaskAlpha + tmpR * ialpha + 0xff) >> 8));
				srcG = (byte) ((2 * tmpG < maskAlpha) ? 
					((2 * srcG * tmpG + srcG * iMaskAlpha + tmpG * ialpha) >> 8) :
					((ti - 2 * (srcA - srcG) * (maskAlpha - tmpG) + srcG * iMaskAlpha + tmpG * ialpha + 0xff) >> 8));
				srcB = (byte) ((2 * tmpB < maskAlpha) ? 
					((2 * srcB * tmpB + srcB * iMaskAlpha + tmpB * ialpha) >> 8) :
					((ti - 2 * (srcA - srcB) * (maskAlpha - tmpB) + srcB * iMaskAlpha + tmpB * ialpha + 0xff) >> 8));
				srcA = (byte) (maskAlpha + srcA - ((ti + 0xff) >> 8));

				outputAvailable[lastId + i] = ((srcA << 24) + (srcR << 16) + (srcG << 8) + (srcB));
			}
		}

		/// <summary>
		/// Byte form with four bytes per pixel in R, G, B, A order. lastId and previousFilter are
		/// byte offsets stepped by 4 * i, while parentTimer steps one coverage byte per pixel.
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

				tmpR = handlerSet[previousFilter + (4 * i)];
				tmpG = handlerSet[previousFilter + (4 * i) + 1];
				tmpB = handlerSet[previousFilter + (4 * i) + 2];
				maskAlpha = handlerSet[previousFilter + (4 * i) + 3];
				if (parentCancel[parentTimer + i] < 0xff)
				{
					maskAlpha = (byte) ((maskAlpha * parentCancel[parentTimer + i] + 0xff) >> 8);
					tmpR = (byte) ((tmpR * parentCancel[parentTimer + i] + 0xff) >> 8);
					tmpG = (byte) ((tmpG * parentCancel[parentTimer + i] + 0xff) >> 8);
					tmpB = (byte) ((tmpB * parentCancel[parentTimer + i] + 0xff) >> 8);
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

				int ti = maskAlpha * srcA;

				srcR = (byte) ((2 * tmpR < maskAlpha) ? 
					((2 * srcR * tmpR + srcR * iMaskAlpha + tmpR * ialpha) >> 8) :
					((ti - 2 * (srcA - srcR) * (maskAlpha - tmpR) + srcR * iMaskAlpha + tmpR * ialpha + 0xff) >> 8));
				srcG = (byte) ((2 * tmpG < maskAlpha) ? 
					((2 * srcG * tmpG + srcG * iMaskAlpha + tmpG * ialpha) >> 8) :
					((ti - 2 * (srcA - srcG) * (maskAlpha - tmpG) + srcG * iMaskAlpha + tmpG * ialpha + 0xff) >> 8));
				srcB = (byte) ((2 * tmpB < maskAlpha) ? 
					((2 * srcB * tmpB + srcB * iMaskAlpha + tmpB * ialpha) >> 8) :
					((ti - 2 * (srcA - srcB) * (maskAlpha - tmpB) + srcB * iMaskAlpha + tmpB * ialpha + 0xff) >> 8));
				// Written out in full rather than through ti, but the value is the same alpha
				// union.
				srcA = (byte) ((maskAlpha) + (srcA) - (((maskAlpha * srcA) + 0xff) >> 8));

				outputAvailable[lastId + 4 * i] = srcR;
				outputAvailable[lastId + 4 * i + 1] = srcG;
				outputAvailable[lastId + 4 * i + 2] = srcB;
				outputAvailable[lastId + 4 * i + 3] = srcA;
			}
		}

		/// <summary>
		/// Packed ARGB constant blended into R, G, B, A bytes; its top byte becomes the fourth byte
		/// of each pixel.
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
					tmpR = (byte) ((tmpR * previousFilter[parentCancel + i] + 0xff) >> 8);
					tmpG = (byte) ((tmpG * previousFilter[parentCancel + i] + 0xff) >> 8);
					tmpB = (byte) ((tmpB * previousFilter[parentCancel + i] + 0xff) >> 8);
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

				int ti = maskAlpha * srcA;

				srcR = (byte) ((2 * tmpR < maskAlpha) ? 
					((2 * srcR * tmpR + srcR * iMaskAlpha + tmpR * ialpha) >> 8) :
					((ti - 2 * (srcA - srcR) * (maskAlpha - tmpR) + srcR * iMaskAlpha + tmpR * ialpha + 0xff) >> 8));
				srcG = (byte) ((2 * tmpG < maskAlpha) ? 
					((2 * srcG * tmpG + srcG * iMaskAlpha + tmpG * ialpha) >> 8) :
					((ti - 2 * (srcA - srcG) * (maskAlpha - tmpG) + srcG * iMaskAlpha + tmpG * ialpha + 0xff) >> 8));
				srcB = (byte) ((2 * tmpB < maskAlpha) ? 
					((2 * srcB * tmpB + srcB * iMaskAlpha + tmpB * ialpha) >> 8) :
					((ti - 2 * (srcA - srcB) * (maskAlpha - tmpB) + srcB * iMaskAlpha + tmpB * ialpha + 0xff) >> 8));
				srcA = (byte) ((maskAlpha) + (srcA) - (((maskAlpha * srcA) + 0xff) >> 8));

				outputAvailable[lastId + 4 * i] = srcR;
				outputAvailable[lastId + 4 * i + 1] = srcG;
				outputAvailable[lastId + 4 * i + 2] = srcB;
				outputAvailable[lastId + 4 * i + 3] = srcA;
			}
		}

		#endregion

		#region > InsertDisk / CloseOptions <

		/// <summary>
		/// Opaque three-byte RGB destination: srcA is fixed at 255, so ialpha is 0, the tmp *
		/// ialpha term vanishes and no alpha is written. Source pixels stay four bytes wide, so the
		/// offsets step by 4 * i and 3 * i.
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
					// Coverage scales colour and alpha together, keeping 2 * tmp and maskAlpha on
					// the same scale for the branch test.
					maskAlpha = (byte) ((maskAlpha * parentCancel[parentTimer + i] + 0xff) >> 8);
					tmpR = (byte) ((tmpR * parentCancel[parentTimer + i] + 0xff) >> 8);
					tmpG = (byte) ((tmpG * parentCancel[parentTimer + i] + 0xff) >> 8);
					tmpB = (byte) ((tmpB * parentCancel[parentTimer + i] + 0xff) >> 8);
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

				int ti = maskAlpha * srcA;

				// With destination alpha 255, ti is maskAlpha * 255. For example, maskAlpha 128,
				// tmp 100 and dest 200 take the second branch, since 200 is not below 128. That
				// gives (32640 - 2*55*28 + 200*127 + 255) >> 8 = (32640 - 3080 + 25400 + 255) >> 8
				// = 215.
				srcR = (byte) ((2 * tmpR < maskAlpha) ? 
					((2 * srcR * tmpR + srcR * iMaskAlpha + tmpR * ialpha) >> 8) :
					((ti - 2 * (srcA - srcR) * (maskAlpha - tmpR) + srcR * iMaskAlpha + tmpR * ialpha + 0xff) >> 8));
				srcG = (byte) ((2 * tmpG < maskAlpha) ? 
					((2 * srcG * tmpG + srcG * iMaskAlpha + tmpG * ialpha) >> 8) :
					((ti - 2 * (srcA - srcG) * (maskAlpha - tmpG) + srcG * iMaskAlpha + tmpG * ialpha + 0xff) >> 8));
				srcB = (byte) ((2 * tmpB < maskAlpha) ? 
					((2 * srcB * tmpB + srcB * iMaskAlpha + tmpB * ialpha) >> 8) :
					((ti - 2 * (srcA - srcB) * (maskAlpha - tmpB) + srcB * iMaskAlpha + tmpB * ialpha + 0xff) >> 8));

				outputAvailable[lastId + 3 * i] = srcR;
				outputAvailable[lastId + 3 * i + 1] = srcG;
				outputAvailable[lastId + 3 * i + 2] = srcB;
			}
		}

		/// <summary>
		/// Constant-colour RGB version, with coverage from previousFilter at parentCancel + i.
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
					tmpR = (byte) ((tmpR * previousFilter[parentCancel + i] + 0xff) >> 8);
					tmpG = (byte) ((tmpG * previousFilter[parentCancel + i] + 0xff) >> 8);
					tmpB = (byte) ((tmpB * previousFilter[parentCancel + i] + 0xff) >> 8);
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

				int ti = maskAlpha * srcA;

				srcR = (byte) ((2 * tmpR < maskAlpha) ? 
					((2 * srcR * tmpR + srcR * iMaskAlpha + tmpR * ialpha) >> 8) :
					((ti - 2 * (srcA - srcR) * (maskAlpha - tmpR) + srcR * iMaskAlpha + tmpR * ialpha + 0xff) >> 8));
				srcG = (byte) ((2 * tmpG < maskAlpha) ? 
					((2 * srcG * tmpG + srcG * iMaskAlpha + tmpG * ialpha) >> 8) :
					((ti - 2 * (srcA - srcG) * (maskAlpha - tmpG) + srcG * iMaskAlpha + tmpG * ialpha + 0xff) >> 8));
				srcB = (byte) ((2 * tmpB < maskAlpha) ? 
					((2 * srcB * tmpB + srcB * iMaskAlpha + tmpB * ialpha) >> 8) :
					((ti - 2 * (srcA - srcB) * (maskAlpha - tmpB) + srcB * iMaskAlpha + tmpB * ialpha + 0xff) >> 8));

				outputAvailable[lastId + 3 * i] = srcR;
				outputAvailable[lastId + 3 * i + 1] = srcG;
				outputAvailable[lastId + 3 * i + 2] = srcB;
			}
		}

		/// <summary>
		/// One-byte opaque destination; the source has two bytes per pixel, value then alpha, so it
		/// steps by 2 * i while the destination steps by i.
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
					// Partial coverage scales value and alpha together, as in the four-channel
					// forms.
					tmpR = (byte) ((tmpR * parentCancel[parentTimer + i] + 0xff) >> 8);
				}
				if (maskAlpha == 0)
				{
					continue;
				}
				srcR = outputAvailable[lastId + i];

				byte ialpha = (byte) (0xff - srcA);
				byte iMaskAlpha = (byte) (0xff - maskAlpha);

				int ti = maskAlpha * srcA;

				// The single channel uses the same two-branch rule as the colour channels above.
				srcR = (byte) ((2 * tmpR < maskAlpha) ? 
					((2 * srcR * tmpR + srcR * iMaskAlpha + tmpR * ialpha) >> 8) :
					((ti - 2 * (srcA - srcR) * (maskAlpha - tmpR) + srcR * iMaskAlpha + tmpR * ialpha + 0xff) >> 8));

				outputAvailable[lastId + i] = srcR;
			}
		}

		/// <summary>
		/// The packed constant keeps the value in its low byte and alpha in bits 8 to 15; higher
		/// bits are not read.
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
					tmpR = (byte) ((tmpR * previousFilter[parentCancel + i] + 0xff) >> 8);
				}
				if (maskAlpha == 0)
				{
					continue;
				}
				srcR = outputAvailable[lastId + i];

				byte ialpha = (byte) (0xff - srcA);
				byte iMaskAlpha = (byte) (0xff - maskAlpha);

				int ti = maskAlpha * srcA;

				srcR = (byte) ((2 * tmpR < maskAlpha) ? 
					((2 * srcR * tmpR + srcR * iMaskAlpha + tmpR * ialpha) >> 8) :
					((ti - 2 * (srcA - srcR) * (maskAlpha - tmpR) + srcR * iMaskAlpha + tmpR * ialpha + 0xff) >> 8));

				outputAvailable[lastId + i] = srcR;
			}
		}

		#endregion
	}
}
