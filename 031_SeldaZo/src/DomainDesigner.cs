/*
 * Composites source pixels onto destination pixels one at a time through a per-pixel coverage
 * byte, using a difference blend with channels treated as premultiplied by alpha: each colour
 * channel becomes src + dst - 2*min(src*dstA, dst*srcA)/255, and alpha becomes srcA + dstA -
 * srcA*dstA/255. The four overrides differ only in storage: the destination is either packed ints
 * or 4-byte groups, and the source is either a parallel pixel array or one packed colour reused
 * for every pixel. Each writes back in place into the destination array over childVersion pixels
 * from the given offsets, and keeps no state between calls.
 */
namespace SeldaZo
{
	internal class DomainDesigner : BookmarkHelper
	{
		public DomainDesigner()
		{
			
		}

		/// <summary>
		/// Packed-int variant: pixel i reads its source from previousCaption[activeSession + i] and
		/// its destination from uriInitialized[generatorDisposed + i], with A in bits 24-31, then
		/// R, G and B down to bits 0-7; coverage comes from variableID[addressToken + i].
		/// </summary>
		internal override void AllocatePlugin(int[] uriInitialized, int generatorDisposed, int childVersion, int[] previousCaption, int activeSession, byte[] variableID, int addressToken)
		{
			int i = 0;
			while (i < childVersion)
			{
				// Coverage 0 leaves the destination pixel untouched.
				if (variableID[addressToken + i] != 0)
				{
					byte srcA = (byte)((previousCaption[activeSession + i] >> 24) & 0xFF);
					byte srcR = (byte)((previousCaption[activeSession + i] >> 16) & 0xFF);
					byte srcG = (byte)((previousCaption[activeSession + i] >> 8) & 0xFF);
					byte srcB = (byte)((previousCaption[activeSession + i]) & 0xFF);
					// Coverage 255 keeps the source at full strength; a lower value scales all
					// four source channels by (c*m+255)>>8, e.g. c=200 and m=128 give 25855>>8 =
					// 100.
					if (variableID[addressToken + i] < 255)
					{
						srcR = (byte)(((srcR * (int)variableID[addressToken + i]) + 0xff) >> 8);
						srcG = (byte)((srcG * variableID[addressToken + i] + 0xff) >> 8);
						srcB = (byte)((srcB * variableID[addressToken + i] + 0xff) >> 8);
						srcA = (byte)((srcA * variableID[addressToken + i] + 0xff) >> 8);
					}

					// A source that ends up fully transparent would leave the destination
					// unchanged, so the blend is skipped.
					if (srcA != 0)
					{
						byte dstA, dstR, dstG, dstB;
						dstA = (byte)((uriInitialized[generatorDisposed + i] >> 24) & 0xFF);
						dstR = (byte)((uriInitialized[generatorDisposed + i] >> 16) & 0xFF);
						dstG = (byte)((uriInitialized[generatorDisposed + i] >> 8) & 0xFF);
						dstB = (byte)((uriInitialized[generatorDisposed + i]) & 0xFF);

						// With srcR=100, dstR=50 and both alphas 255: min(25500, 12750)=12750,
						// then (25500+255)>>8=100, so 100+50-100=50, the absolute difference.
						dstR = (byte)(srcR + dstR - ((2 * System.Math.Min(srcR * dstA, dstR * srcA) + 0xff) >> 8));
						dstG = (byte)(srcG + dstG - ((2 * System.Math.Min(srcG * dstA, dstG * srcA) + 0xff) >> 8));
						dstB = (byte)(srcB + dstB - ((2 * System.Math.Min(srcB * dstA, dstB * srcA) + 0xff) >> 8));
						// Alpha is updated after the colour channels because they still need the
						// original dstA; for example, 255 and 255 give 510-255=255.
						dstA = (byte)((srcA + dstA - ((srcA * dstA + 0xff) >> 8)));

						// Repacks in the same ARGB order; an alpha of 128 or more sets the int's
						// sign bit, which here is just the top byte's high bit.
						uriInitialized[generatorDisposed + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
					}
				}

				i++;
			}
		}

		/// <summary>
		/// Solid-colour variant: previousCaption is one packed ARGB colour blended into every
		/// covered pixel, with coverage from activeSession[variableID + i].
		/// </summary>
		internal override void AllocatePlugin(int[] uriInitialized, int generatorDisposed, int childVersion, int previousCaption, byte[] activeSession, int variableID)
		{
			int i = 0;
			while (i < childVersion)
			{
				if (activeSession[variableID + i] != 0)
				{
					// The colour is unpacked again for each pixel because the coverage scaling
					// below overwrites these locals.
					byte srcA = (byte)((previousCaption >> 24) & 0xFF);
					byte srcR = (byte)((previousCaption >> 16) & 0xFF);
					byte srcG = (byte)((previousCaption >> 8) & 0xFF);
					byte srcB = (byte)((previousCaption) & 0xFF);
					if (activeSession[variableID + i] < 255)
					{
						srcR = (byte)(((srcR * activeSession[variableID + i]) + 0xff) >> 8);
						srcG = (byte)((srcG * activeSession[variableID + i] + 0xff) >> 8);
						srcB = (byte)((srcB * activeSession[variableID + i] + 0xff) >> 8);
						srcA = (byte)((srcA * activeSession[variableID + i] + 0xff) >> 8);
					}

					if (srcA != 0)
					{
						byte dstA, dstR, dstG, dstB;
						dstA = (byte)((uriInitialized[generatorDisposed + i] >> 24) & 0xFF);
						dstR = (byte)((uriInitialized[generatorDisposed + i] >> 16) & 0xFF);
						dstG = (byte)((uriInitialized[generatorDisposed + i] >> 8) & 0xFF);
						dstB = (byte)((uriInitialized[generatorDisposed + i]) & 0xFF);

						dstR = (byte)(srcR + dstR - ((2 * System.Math.Min(srcR * dstA, dstR * srcA) + 0xff) >> 8));
						dstG = (byte)(srcG + dstG - ((2 * System.Math.Min(srcG * dstA, dstG * srcA) + 0xff) >> 8));
						dstB = (byte)(srcB + dstB - ((2 * System.Math.Min(srcB * dstA, dstB * srcA) + 0xff) >> 8));
						dstA = (byte)((srcA + dstA - ((srcA * dstA + 0xff) >> 8)));

						uriInitialized[generatorDisposed + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
					}
				}

				i++;
			}
		}

		/// <summary>
		/// Byte-array variant: each pixel is four bytes in R, G, B, A order, so the pixel offsets
		/// generatorDisposed and activeSession count bytes and step by 4*i, while the coverage
		/// offset addressToken steps by i.
		/// </summary>
		internal override void AllocatePlugin(byte[] uriInitialized, int generatorDisposed, int childVersion, byte[] previousCaption, int activeSession, byte[] variableID, int addressToken)
		{
			int i = 0;
			while (i < childVersion)
			{
				if (variableID[addressToken + i] != 0)
				{
					byte srcA, srcR, srcG, srcB;
					srcA = previousCaption[activeSession + 4 * i + 3];
					srcR = previousCaption[activeSession + 4 * i];
					srcG = previousCaption[activeSession + 4 * i + 1];
					srcB = previousCaption[activeSession + 4 * i + 2];

					if (variableID[addressToken + i] < 255)
					{
						srcR = (byte)(((srcR * (int)variableID[addressToken + i]) + 0xff) >> 8);
						srcG = (byte)((srcG * variableID[addressToken + i] + 0xff) >> 8);
						srcB = (byte)((srcB * variableID[addressToken + i] + 0xff) >> 8);
						srcA = (byte)((srcA * variableID[addressToken + i] + 0xff) >> 8);
					}

					if (srcA != 0)
					{
						byte dstA, dstR, dstG, dstB;
						dstR = uriInitialized[generatorDisposed + 4 * i];
						dstG = uriInitialized[generatorDisposed + 4 * i + 1];
						dstB = uriInitialized[generatorDisposed + 4 * i + 2];
						dstA = uriInitialized[generatorDisposed + 4 * i + 3];

						dstR = (byte)(srcR + dstR - ((2 * System.Math.Min(srcR * dstA, dstR * srcA) + 0xff) >> 8));
						dstG = (byte)(srcG + dstG - ((2 * System.Math.Min(srcG * dstA, dstG * srcA) + 0xff) >> 8));
						dstB = (byte)(srcB + dstB - ((2 * System.Math.Min(srcB * dstA, dstB * srcA) + 0xff) >> 8));
						dstA = (byte)((srcA + dstA - ((srcA * dstA + 0xff) >> 8)));

						// Writes the channels back in the same R, G, B, A byte order they were
						// read in.
						uriInitialized[generatorDisposed + 4 * i] = dstR;
						uriInitialized[generatorDisposed + 4 * i + 1] = dstG;
						uriInitialized[generatorDisposed + 4 * i + 2] = dstB;
						uriInitialized[generatorDisposed + 4 * i + 3] = dstA;
					}
				}

				i++;
			}
		}

		/// <summary>
		/// Byte-array destination with one packed ARGB source colour: the colour is read from int
		/// bit positions, but the result is stored as R, G, B, A bytes.
		/// </summary>
		internal override void AllocatePlugin(byte[] uriInitialized, int generatorDisposed, int childVersion, int previousCaption, byte[] activeSession, int variableID)
		{
			int i = 0;
			while (i < childVersion)
			{
				if (activeSession[variableID + i] != 0)
				{
					byte srcA = (byte)((previousCaption >> 24) & 0xFF);
					byte srcR = (byte)((previousCaption >> 16) & 0xFF);
					byte srcG = (byte)((previousCaption >> 8) & 0xFF);
					byte srcB = (byte)((previousCaption) & 0xFF);

					if (activeSession[variableID + i] < 255)
					{
						srcR = (byte)(((srcR * activeSession[variableID + i]) + 0xff) >> 8);
						srcG = (byte)((srcG * activeSession[variableID + i] + 0xff) >> 8);
						srcB = (byte)((srcB * activeSession[variableID + i] + 0xff) >> 8);
						srcA = (byte)((srcA * activeSession[variableID + i] + 0xff) >> 8);
					}

					if (srcA != 0)
					{
						byte dstA, dstR, dstG, dstB;
						dstR = uriInitialized[generatorDisposed + 4 * i];
						dstG = uriInitialized[generatorDisposed + 4 * i + 1];
						dstB = uriInitialized[generatorDisposed + 4 * i + 2];
						dstA = uriInitialized[generatorDisposed + 4 * i + 3];

						dstR = (byte)(srcR + dstR - ((2 * System.Math.Min(srcR * dstA, dstR * srcA) + 0xff) >> 8));
						dstG = (byte)(srcG + dstG - ((2 * System.Math.Min(srcG * dstA, dstG * srcA) + 0xff) >> 8));
						dstB = (byte)(srcB + dstB - ((2 * System.Math.Min(srcB * dstA, dstB * srcA) + 0xff) >> 8));
						dstA = (byte)((srcA + dstA - ((srcA * dstA + 0xff) >> 8)));

						uriInitialized[generatorDisposed + 4 * i] = dstR;
						uriInitialized[generatorDisposed + 4 * i + 1] = dstG;
						uriInitialized[generatorDisposed + 4 * i + 2] = dstB;
						uriInitialized[generatorDisposed + 4 * i + 3] = dstA;
					}
				}

				i++;
			}
		}
	}
}
