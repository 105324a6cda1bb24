/*
 * Blends source pixels onto destination buffers, with one override for each pixel layout: packed
 * 32-bit ints, four-byte pixels, opaque three-byte pixels and single-byte channels. Each method
 * walks rootPath pixels and skips any whose coverage byte is zero. It scales the source by
 * coverage and premultiplies the channels. Where twice the destination value is below destination
 * alpha it doubles the product of the two; otherwise it takes the screen-like complement. Both
 * branches add the parts each side leaves uncovered. Throughout, (x*y + 0xFF) >> 8 stands in for
 * x*y/255 on 0–255 values.
 */
using MivaFen;
using MivaFen.Advanced;
using MivaFen.Verification;
using MivaFen.Graphics.Internal;
using MivaFen.Graphics;
using MivaFen.GraphicsPath;
using MivaFen.Ink;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Overrides the EditorDesigner blend entry points and has no fields, so each result depends
	/// only on the arguments of that call.
	/// </summary>
	internal class AddinHelper : EditorDesigner
	{
		public AddinHelper()
		{
		}

		/// <summary>
		/// Blends rootPath packed source pixels from nameSet[handlerPosition...] into
		/// messageAvailable[fontAvailable...], reading one coverage byte per pixel from
		/// variableCount[previousKeywords...]. Each int holds alpha in bits 24–31, the channel
		/// named B in bits 16–23, G in bits 8–15 and R in bits 0–7.
		/// </summary>
		internal override void ExitOptions(int[] messageAvailable, int fontAvailable, int rootPath, int[] nameSet, int handlerPosition, byte[] variableCount, int previousKeywords)
		{
			int i;

			for (i = 0; i < rootPath; i++)
			{
				// Zero coverage leaves the destination pixel untouched.
				if (variableCount[previousKeywords + i] != 0)
				{
					byte srcA = (byte)((nameSet[handlerPosition + i] >> 24) & 0xFF);
					byte srcB = (byte)((nameSet[handlerPosition + i] >> 16) & 0xFF);
					byte srcG = (byte)((nameSet[handlerPosition + i] >> 8) & 0xFF);
					byte srcR = (byte)(nameSet[handlerPosition + i] & 0xFF);

					// Coverage 255 means full, so the multiply is skipped; otherwise srcA 255 with
					// coverage 128 gives (255*128 + 255) >> 8 = 128.
					if (variableCount[previousKeywords + i] < 0xFF)
						srcA = (byte)((srcA * variableCount[previousKeywords + i] + 0xFF) >> 8);

					// Since (x*y + 0xFF) >> 8 is at least 1 whenever both factors are, only a
					// source whose own alpha is 0 reaches this skip.
					if (srcA != 0)
					{
						// Premultiplied source channels, e.g. B 200 at alpha 128 gives (25600 +
						// 255) >> 8 = 100.
						byte srcpreB = (byte)((srcB * srcA + 0xFF) >> 8);
						byte srcpreG = (byte)((srcG * srcA + 0xFF) >> 8);
						byte srcpreR = (byte)((srcR * srcA + 0xFF) >> 8);

						byte dstA = (byte)((messageAvailable[fontAvailable + i] >> 24) & 0xFF);
						byte dstB = (byte)((messageAvailable[fontAvailable + i] >> 16) & 0xFF);
						byte dstG = (byte)((messageAvailable[fontAvailable + i] >> 8) & 0xFF);
						byte dstR = (byte)(messageAvailable[fontAvailable + i] & 0xFF);

						// With dstA 0 every premultiplied value here is (0 + 255) >> 8 = 0. The
						// test below then fails, and the second branch reduces to srcpre, so an
						// empty destination takes the source colour.
						byte dstpreB = (byte)((dstB * dstA + 0xFF) >> 8);
						byte dstpreG = (byte)((dstG * dstA + 0xFF) >> 8);
						byte dstpreR = (byte)((dstR * dstA + 0xFF) >> 8);

						// The inverse alphas weight the part of each side that the other does not
						// cover.
						byte Xsrca = (byte)(0xFF - srcA);
						byte Xdsta = (byte)(0xFF - dstA);

						// Dark branch: opaque source 200 over opaque destination 100 gives
						// (2*200*100) >> 8 = 156. Light branch with destination 200: (200*510 +
						// 200*510 − 80000 − 65025 + 255) >> 8 = 231. The cast to byte keeps only
						// the low 8 bits.
						dstB = (byte)(((2 * dstpreB < dstA) ?
							(2 * srcpreB * dstpreB + srcpreB * Xdsta + dstpreB * Xsrca) :
							(srcpreB * (0xFF + dstA) + dstpreB * (0xFF + srcA) - 2 * dstpreB * srcpreB - dstA * srcA + 0xFF))
							>> 8);

						dstG = (byte)(((2 * dstpreG < dstA) ?
							(2 * srcpreG * dstpreG + srcpreG * Xdsta + dstpreG * Xsrca) :
							(srcpreG * (0xFF + dstA) + dstpreG * (0xFF + srcA) - 2 * dstpreG * srcpreG - dstA * srcA + 0xFF))
							>> 8);

						dstR = (byte)(((2 * dstpreR < dstA) ?
							(2 * srcpreR * dstpreR + srcpreR * Xdsta + dstpreR * Xsrca) :
							(srcpreR * (0xFF + dstA) + dstpreR * (0xFF + srcA) - 2 * dstpreR * srcpreR - dstA * srcA + 0xFF))
							>> 8);
						// Union alpha Sa + Da − Sa·Da. The subtracted term never exceeds dstA, so
						// the result is at least srcA, which is nonzero here; the divisions below
						// therefore never see zero.
						dstA = (byte)((srcA) + (dstA) - ((srcA * dstA + 0xFF) >> 8));
						// Divides the alpha back out with rounding and caps at 255; premultiplied
						// 100 at alpha 200 gives (25500 + 100) / 200 = 128.
						dstB = (byte)System.Math.Min(0xFF, (dstB * 0xFF + dstA / 2) / dstA);
						dstG = (byte)System.Math.Min(0xFF, (dstG * 0xFF + dstA / 2) / dstA);
						dstR = (byte)System.Math.Min(0xFF, (dstR * 0xFF + dstA / 2) / dstA);

						// Each channel is below 256, so the shifted parts do not overlap. An alpha
						// of 128 or more sets the sign bit, with the same bit pattern as the input
						// layout.
						messageAvailable[fontAvailable + i] = ((int)dstA << 24) + ((int)dstB << 16) + ((int)dstG << 8) + dstR;
					}
				}
			}
		}


		/// <summary>
		/// Same blend as the packed overload above, but one packed colour in nameSet is drawn over
		/// every pixel. Coverage comes from handlerPosition[variableCount...]. The colour is
		/// unpacked afresh for each pixel because srcA is scaled per pixel.
		/// </summary>
		internal override void ExitOptions(int[] messageAvailable, int fontAvailable, int rootPath, int nameSet, byte[] handlerPosition, int variableCount)
		{
			int i;

			for (i = 0; i < rootPath; i++)
			{
				if (handlerPosition[variableCount + i] != 0)
				{
					byte srcA = (byte)((nameSet >> 24) & 0xFF);
					byte srcB = (byte)((nameSet >> 16) & 0xFF);
					byte srcG = (byte)((nameSet >> 8) & 0xFF);
					byte srcR = (byte)(nameSet & 0xFF);

					if (handlerPosition[variableCount + i] < 0xFF)
						srcA = (byte)((srcA * handlerPosition[variableCount + i] + 0xFF) >> 8);

					if (srcA != 0)
					{
						byte srcpreB = (byte)((srcB * srcA + 0xFF) >> 8);
						byte srcpreG = (byte)((srcG * srcA + 0xFF) >> 8);
						byte srcpreR = (byte)((srcR * srcA + 0xFF) >> 8);

						byte dstA = (byte)((messageAvailable[fontAvailable + i] >> 24) & 0xFF);
						byte dstB = (byte)((messageAvailable[fontAvailable + i] >> 16) & 0xFF);
						byte dstG = (byte)((messageAvailable[fontAvailable + i] >> 8) & 0xFF);
						byte dstR = (byte)(messageAvailable[fontAvailable + i] & 0xFF);

						byte dstpreB = (byte)((dstB * dstA + 0xFF) >> 8);
						byte dstpreG = (byte)((dstG * dstA + 0xFF) >> 8);
						byte dstpreR = (byte)((dstR * dstA + 0xFF) >> 8);

						byte Xsrca = (byte)(0xFF - srcA);
						byte Xdsta = (byte)(0xFF - dstA);

						dstB = (byte)(((2 * dstpreB < dstA) ?
							(2 * srcpreB * dstpreB + srcpreB * Xdsta + dstpreB * Xsrca) :
							(srcpreB * (0xFF + dstA) + dstpreB * (0xFF + srcA) - 2 * dstpreB * srcpreB - dstA * srcA + 0xFF))
							>> 8);

						dstG = (byte)(((2 * dstpreG < dstA) ?
							(2 * srcpreG * dstpreG + srcpreG * Xdsta + dstpreG * Xsrca) :
							(srcpreG * (0xFF + dstA) + dstpreG * (0xFF + srcA) - 2 * dstpreG * srcpreG - dstA * srcA + 0xFF))
							>> 8);

						dstR = (byte)(((2 * dstpreR < dstA) ?
							(2 * srcpreR * dstpreR + srcpreR * Xdsta + dstpreR * Xsrca) :
							(srcpreR * (0xFF + dstA) + dstpreR * (0xFF + srcA) - 2 * dstpreR * srcpreR - dstA * srcA + 0xFF))
							>> 8);

						dstA = (byte)((srcA) + (dstA) - ((srcA * dstA + 0xFF) >> 8));
						dstB = (byte)System.Math.Min(0xFF, (dstB * 0xFF + dstA / 2) / dstA);
						dstG = (byte)System.Math.Min(0xFF, (dstG * 0xFF + dstA / 2) / dstA);
						dstR = (byte)System.Math.Min(0xFF, (dstR * 0xFF + dstA / 2) / dstA);

						messageAvailable[fontAvailable + i] = ((int)dstA << 24) + ((int)dstB << 16) + ((int)dstG << 8) + dstR;
					}
				}
			}
		}
			

		/// <summary>
		/// Byte-array form: both buffers store four bytes per pixel in B, G, R, A order, starting
		/// at fontAvailable and handlerPosition. Coverage is still one byte per pixel, starting at
		/// previousKeywords.
		/// </summary>
		internal override void ExitOptions(byte[] messageAvailable, int fontAvailable, int rootPath, byte[] nameSet, int handlerPosition, byte[] variableCount, int previousKeywords)
		{
			int i;

			for (i = 0; i < rootPath; i++)
			{
				if (variableCount[previousKeywords + i] != 0)
				{
					byte srcB = nameSet[handlerPosition + (i * 4)];
					byte srcG = nameSet[handlerPosition + (i * 4) + 1];
					byte srcR = nameSet[handlerPosition + (i * 4) + 2];
					byte srcA = nameSet[handlerPosition + (i * 4) + 3];

					if (variableCount[previousKeywords + i] < 0xFF)
						srcA = (byte)((srcA * variableCount[previousKeywords + i] + 0xFF) >> 8);

					if (srcA != 0)
					{
						byte srcpreB = (byte)((srcB * srcA + 0xFF) >> 8);
						byte srcpreG = (byte)((srcG * srcA + 0xFF) >> 8);
						byte srcpreR = (byte)((srcR * srcA + 0xFF) >> 8);

						byte dstB = messageAvailable[fontAvailable + (i * 4)];
						byte dstG = messageAvailable[fontAvailable + (i * 4) + 1];
						byte dstR = messageAvailable[fontAvailable + (i * 4) + 2];
						byte dstA = messageAvailable[fontAvailable + (i * 4) + 3];

						byte dstpreB = (byte)((dstB * dstA + 0xFF) >> 8);
						byte dstpreG = (byte)((dstG * dstA + 0xFF) >> 8);
						byte dstpreR = (byte)((dstR * dstA + 0xFF) >> 8);

						byte Xsrca = (byte)(0xFF - srcA);
						byte Xdsta = (byte)(0xFF - dstA);

						dstB = (byte)(((2 * dstpreB < dstA) ?
							(2 * srcpreB * dstpreB + srcpreB * Xdsta + dstpreB * Xsrca) :
							(srcpreB * (0xFF + dstA) + dstpreB * (0xFF + srcA) - 2 * dstpreB * srcpreB - dstA * srcA + 0xFF))
							>> 8);

						dstG = (byte)(((2 * dstpreG < dstA) ?
							(2 * srcpreG * dstpreG + srcpreG * Xdsta + dstpreG * Xsrca) :
							(srcpreG * (0xFF + dstA) + dstpreG * (0xFF + srcA) - 2 * dstpreG * srcpreG - dstA * srcA + 0xFF))
							>> 8);

						dstR = (byte)(((2 * dstpreR < dstA) ?
							(2 * srcpreR * dstpreR + srcpreR * Xdsta + dstpreR * Xsrca) :
							(srcpreR * (0xFF + dstA) + dstpreR * (0xFF + srcA) - 2 * dstpreR * srcpreR - dstA * srcA + 0xFF))
							>> 8);

						dstA = (byte)((srcA) + (dstA) - ((srcA * dstA + 0xFF) >> 8));
						dstB = (byte)System.Math.Min(0xFF, (dstB * 0xFF + dstA / 2) / dstA);
						dstG = (byte)System.Math.Min(0xFF, (dstG * 0xFF + dstA / 2) / dstA);
						dstR = (byte)System.Math.Min(0xFF, (dstR * 0xFF + dstA / 2) / dstA);

						// Writes back in the same B, G, R, A byte order that was read.
						messageAvailable[fontAvailable + (i * 4)] = dstB;
						messageAvailable[fontAvailable + (i * 4) + 1] = dstG;
						messageAvailable[fontAvailable + (i * 4) + 2] = dstR;
						messageAvailable[fontAvailable + (i * 4) + 3] = dstA;
					}
				}
			}
		}


		/// <summary>
		/// Draws one packed colour (alpha high, R low) into a four-byte B, G, R, A buffer. Only the
		/// layout of the result differs from the int overloads.
		/// </summary>
		internal override void ExitOptions(byte[] messageAvailable, int fontAvailable, int rootPath, int nameSet, byte[] handlerPosition, int variableCount)
		{

			int i;

			for (i = 0; i < rootPath; i++)
			{
				if (handlerPosition[variableCount + i] != 0)
				{
					byte srcA = (byte)((nameSet >> 24) & 0xFF);
					byte srcB = (byte)((nameSet >> 16) & 0xFF);
					byte srcG = (byte)((nameSet >> 8) & 0xFF);
					byte srcR = (byte)(nameSet & 0xFF);

					if (handlerPosition[variableCount + i] < 0xFF)
						srcA = (byte)((srcA * handlerPosition[variableCount + i] + 0xFF) >> 8);
					
					if (srcA != 0)
					{
						byte srcpreB = (byte)((srcB * srcA + 0xFF) >> 8);
						byte srcpreG = (byte)((srcG * srcA + 0xFF) >> 8);
						byte srcpreR = (byte)((srcR * srcA + 0xFF) >> 8);

						byte dstB = messageAvailable[fontAvailable + (i * 4)];
						byte dstG = messageAvailable[fontAvailable + (i * 4) + 1];
						byte dstR = messageAvailable[fontAvailable + (i * 4) + 2];
						byte dstA = messageAvailable[fontAvailable + (i * 4) + 3];

						byte dstpreB = (byte)((dstB * dstA + 0xFF) >> 8);
						byte dstpreG = (byte)((dstG * dstA + 0xFF) >> 8);
						byte dstpreR = (byte)((dstR * dstA + 0xFF) >> 8);

						byte Xsrca = (byte)(0xFF - srcA);
						byte Xdsta = (byte)(0xFF - dstA);

						dstB = (byte)(((2 * dstpreB < dstA) ?
							(2 * srcpreB * dstpreB + srcpreB * Xdsta + dstpreB * Xsrca) :
							(srcpreB * (0xFF + dstA) + dstpreB * (0xFF + srcA) - 2 * dstpreB * srcpreB - dstA * srcA + 0xFF))
							>> 8);

						dstG = (byte)(((2 * dstpreG < dstA) ?
							(2 * srcpreG * dstpreG + srcpreG * Xdsta + dstpreG * Xsrca) :
							(srcpreG * (0xFF + dstA) + dstpreG * (0xFF + srcA) - 2 * dstpreG * srcpreG - dstA * srcA + 0xFF))
							>> 8);

						dstR = (byte)(((2 * dstpreR < dstA) ?
							(2 * srcpreR * dstpreR + srcpreR * Xdsta + dstpreR * Xsrca) :
							(srcpreR * (0xFF + dstA) + dstpreR * (0xFF + srcA) - 2 * dstpreR * srcpreR - dstA * srcA + 0xFF))
							>> 8);

						dstA = (byte)((srcA) + (dstA) - ((srcA * dstA + 0xFF) >> 8));
						dstB = (byte)System.Math.Min(0xFF, (dstB * 0xFF + dstA / 2) / dstA);
						dstG = (byte)System.Math.Min(0xFF, (dstG * 0xFF + dstA / 2) / dstA);
						dstR = (byte)System.Math.Min(0xFF, (dstR * 0xFF + dstA / 2) / dstA);

						messageAvailable[fontAvailable + (i * 4)] = dstB;
						messageAvailable[fontAvailable + (i * 4) + 1] = dstG;
						messageAvailable[fontAvailable + (i * 4) + 2] = dstR;
						messageAvailable[fontAvailable + (i * 4) + 3] = dstA;
					}
				}
			}
		}

		/// <summary>
		/// Opaque three-byte target (Cdsta = 255). Here coverage scales all four source channels,
		/// not only alpha, and the channels are first premultiplied by source alpha.
		/// </summary>
		internal override void AllocateTextFile(byte[] messageAvailable, int fontAvailable, int rootPath, byte[] nameSet, int handlerPosition, byte[] variableCount, int previousKeywords)
		{
			int i;

			// The target has no alpha byte and counts as opaque, so Xdsta is 0 and the terms
			// weighting source outside the destination vanish.
			const byte Cdsta = 0xFF;

			for (i = 0; i < rootPath; i++)
			{
				if (variableCount[previousKeywords + i] != 0)
				{
					// Source pixels are four bytes, but the target uses three bytes per pixel at
					// i*3.
					byte srcB = nameSet[handlerPosition + (i * 4)];
					byte srcG = nameSet[handlerPosition + (i * 4) + 1];
					byte srcR = nameSet[handlerPosition + (i * 4) + 2];
					byte srcA = nameSet[handlerPosition + (i * 4) + 3];
					srcB = (byte)((srcB * srcA + 0xFF) >> 8);
					srcG = (byte)((srcG * srcA + 0xFF) >> 8);
					srcR = (byte)((srcR * srcA + 0xFF) >> 8);

					// At full coverage the premultiplied channels are left as they are.
					if (variableCount[previousKeywords + i] < 0xFF)
					{
						srcB = (byte)((srcB * variableCount[previousKeywords + i] + 0xFF) >> 8);
						srcG = (byte)((srcG * variableCount[previousKeywords + i] + 0xFF) >> 8);
						srcR = (byte)((srcR * variableCount[previousKeywords + i] + 0xFF) >> 8);
						srcA = (byte)((srcA * variableCount[previousKeywords + i] + 0xFF) >> 8);
					}

					if (srcA != 0)
					{

						byte dstB = messageAvailable[fontAvailable + (i * 3)];
						byte dstG = messageAvailable[fontAvailable + (i * 3) + 1];
						byte dstR = messageAvailable[fontAvailable + (i * 3) + 2];

						// At alpha 255 a stored value already equals its premultiplied form, so it
						// is used unchanged.
						byte cpreB = dstB;
						byte cpreG = dstG;
						byte cpreR = dstR;

						byte Xsrca = (byte)(0xFF - srcA);
						byte Xdsta = (byte)(0xFF - Cdsta);

						// The light branch uses Sa·Da − 2(Da − Dc)(Sa − Sc). For an opaque source
						// 200 over 200: (65025 − 2*55*55 + 255) >> 8 = 231. Values with 2*cpre
						// below 255, i.e. 0–127, take the doubled-product branch.
						dstB = (byte)(((2 * cpreB < Cdsta) ?
							(2 * srcB * cpreB + srcB * Xdsta + cpreB * Xsrca) :
							(srcA * Cdsta - 2 * (Cdsta - cpreB) * (srcA - srcB) + srcB * Xdsta + cpreB * Xsrca + 0xFF))
							>> 8);

						dstG = (byte)(((2 * cpreG < Cdsta) ?
							(2 * srcG * cpreG + srcG * Xdsta + cpreG * Xsrca) :
							(srcA * Cdsta - 2 * (Cdsta - cpreG) * (srcA - srcG) + srcG * Xdsta + cpreG * Xsrca + 0xFF))
							>> 8);

						dstR = (byte)(((2 * cpreR < Cdsta) ?
							(2 * srcR * cpreR + srcR * Xdsta + cpreR * Xsrca) :
							(srcA * Cdsta - 2 * (Cdsta - cpreR) * (srcA - srcR) + srcR * Xdsta + cpreR * Xsrca + 0xFF))
							>> 8);

						// Nothing is divided back out here, because the opaque target stores
						// values that already count as premultiplied.
						messageAvailable[fontAvailable + (i * 3)] = dstB;
						messageAvailable[fontAvailable + (i * 3) + 1] = dstG;
						messageAvailable[fontAvailable + (i * 3) + 2] = dstR;
					}
				}
			}
		}


		/// <summary>
		/// Opaque three-byte target with a single packed colour. It premultiplies first and then
		/// scales all four source values by coverage, matching the byte-array overload above.
		/// </summary>
		internal override void AllocateTextFile(byte[] messageAvailable, int fontAvailable, int rootPath, int nameSet, byte[] handlerPosition, int variableCount)
		{
			const byte Cdsta = 0xFF;

			int i;

			for (i = 0; i < rootPath; i++)
			{
				if (handlerPosition[variableCount + i] != 0)
				{
					// Unpacked inside the loop because the coverage step overwrites the channels
					// for this pixel.
					byte srcA = (byte)((nameSet >> 24) & 0xFF);
					byte srcB = (byte)((nameSet >> 16) & 0xFF);
					byte srcG = (byte)((nameSet >> 8) & 0xFF);
					byte srcR = (byte)(nameSet & 0xFF);
					srcB = (byte)((srcB * srcA + 0xFF) >> 8);
					srcG = (byte)((srcG * srcA + 0xFF) >> 8);
					srcR = (byte)((srcR * srcA + 0xFF) >> 8);

					if (handlerPosition[variableCount + i] < 0xFF)
					{
						srcB = (byte)((srcB * handlerPosition[variableCount + i] + 0xFF) >> 8);
						srcG = (byte)((srcG * handlerPosition[variableCount + i] + 0xFF) >> 8);
						srcR = (byte)((srcR * handlerPosition[variableCount + i] + 0xFF) >> 8);
						srcA = (byte)((srcA * handlerPosition[variableCount + i] + 0xFF) >> 8);
					}
					
					if (srcA != 0)
					{
						byte dstB = messageAvailable[fontAvailable + (i * 3)];
						byte dstG = messageAvailable[fontAvailable + (i * 3) + 1];
						byte dstR = messageAvailable[fontAvailable + (i * 3) + 2];

						byte cpreB = dstB;
						byte cpreG = dstG;
						byte cpreR = dstR;

						byte Xsrca = (byte)(0xFF - srcA);
						byte Xdsta = (byte)(0xFF - Cdsta);

						dstB = (byte)(((2 * cpreB < Cdsta) ?
							(2 * srcB * cpreB + srcB * Xdsta + cpreB * Xsrca) :
							(srcA * Cdsta - 2 * (Cdsta - cpreB) * (srcA - srcB) + srcB * Xdsta + cpreB * Xsrca + 0xFF))
							>> 8);

						dstG = (byte)(((2 * cpreG < Cdsta) ?
							(2 * srcG * cpreG + srcG * Xdsta + cpreG * Xsrca) :
							(srcA * Cdsta - 2 * (Cdsta - cpreG) * (srcA - srcG) + srcG * Xdsta + cpreG * Xsrca + 0xFF))
							>> 8);

						dstR = (byte)(((2 * cpreR < Cdsta) ?
							(2 * srcR * cpreR + srcR * Xdsta + cpreR * Xsrca) :
							(srcA * Cdsta - 2 * (Cdsta - cpreR) * (srcA - srcR) + srcR * Xdsta + cpreR * Xsrca + 0xFF))
							>> 8);



						messageAvailable[fontAvailable + (i * 3)] = dstB;
						messageAvailable[fontAvailable + (i * 3) + 1] = dstG;
						messageAvailable[fontAvailable + (i * 3) + 2] = dstR;
					}
				}
			}
		}

		/// <summary>
		/// Single-channel opaque target, one byte per pixel. The source stores two bytes per pixel:
		/// a value followed by its alpha.
		/// </summary>
		internal override void ClearClient(byte[] messageAvailable, int fontAvailable, int rootPath, byte[] nameSet, int handlerPosition, byte[] variableCount, int previousKeywords)
		{
			const byte Cdsta = 0xFF;
			int i;

			for (i = 0; i < rootPath; i++)
			{
				if (variableCount[previousKeywords + i] != 0)
				{
					byte srcR = nameSet[handlerPosition + (i * 2)];
					byte srcA = nameSet[handlerPosition + (i * 2) + 1];
					// Premultiplies before coverage is applied, and coverage then scales both the
					// value and the alpha.
					srcR = (byte)((srcR * srcA + 0xFF) >> 8);

					if (variableCount[previousKeywords + i] < 0xFF)
					{
						srcR = (byte)((srcR * variableCount[previousKeywords + i] + 0xFF) >> 8);
						srcA = (byte)((srcA * variableCount[previousKeywords + i] + 0xFF) >> 8);
					}
					
					if (srcA != 0)
					{
						// The target byte is treated as fully opaque, so it serves as its own
						// premultiplied value.
						byte dstR = messageAvailable[fontAvailable + i];

						byte cpreR = dstR;

						byte Xsrca = (byte)(0xFF - srcA);
						byte Xdsta = (byte)(0xFF - Cdsta);

						// Opaque source 255 over 100: (2*255*100) >> 8 = 199.
						dstR = (byte)(((2 * cpreR < Cdsta) ?
							(2 * srcR * cpreR + srcR * Xdsta + cpreR * Xsrca) :
							(srcA * Cdsta - 2 * (Cdsta - cpreR) * (srcA - srcR) + srcR * Xdsta + cpreR * Xsrca + 0xFF ))
							>> 8);

						messageAvailable[fontAvailable + i] = dstR;
					}
				}
			}
		}


		/// <summary>
		/// Solid form of the single-channel blend. The int holds alpha in bits 8–15 and the value
		/// in bits 0–7; higher bits are ignored.
		/// </summary>
		internal override void ClearClient(byte[] messageAvailable, int fontAvailable, int rootPath, int nameSet, byte[] handlerPosition, int variableCount)
		{
			const byte Cdsta = 0xFF;

			int i;

			for (i = 0; i < rootPath; i++)
			{
				if (handlerPosition[variableCount + i] != 0)
				{
					byte srcA = (byte)((nameSet >> 8) & 0xFF);
					byte srcR = (byte)(nameSet & 0xFF);
					srcR = (byte)((srcR * srcA + 0xFF) >> 8);

					if (handlerPosition[variableCount + i] < 0xFF)
					{
						srcR = (byte)((srcR * handlerPosition[variableCount + i] + 0xFF) >> 8);
						srcA = (byte)((srcA * handlerPosition[variableCount + i] + 0xFF) >> 8);
					}
					
					if (srcA != 0)
					{
						byte dstR = messageAvailable[fontAvailable + i];

						byte cpreR = dstR;

						byte Xsrca = (byte)(0xFF - srcA);
						byte Xdsta = (byte)(0xFF - Cdsta);

						dstR = (byte)(((2 * cpreR < Cdsta) ?
							(2 * srcR * cpreR + srcR * Xdsta + cpreR * Xsrca) :
							(srcA * Cdsta - 2 * (Cdsta - cpreR) * (srcA - srcR) + srcR * Xdsta + cpreR * Xsrca + 0xFF)) 
							>> 8);

						messageAvailable[fontAvailable + i] = dstR;
					}
				}
			}
		}
	}
}
