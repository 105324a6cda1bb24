/*
 * Blends source pixels onto destination buffers by multiplying premultiplied source and
 * destination channels and adding the parts each side leaves uncovered. The result darkens
 * wherever both are opaque. There is one override for each pixel layout: packed 32-bit ints,
 * four-byte pixels, opaque three-byte pixels, opaque single bytes, and two-byte value-plus-alpha
 * pixels. Each method walks rootPath pixels, skips those with zero coverage and scales source
 * alpha by coverage. Targets that store alpha recompute it and divide it back out of the channels.
 * No state is shared between calls.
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
	/// Overrides the EditorDesigner blend entry points and keeps no fields, so each call uses only
	/// its arguments.
	/// </summary>
	internal class ContextDesigner : EditorDesigner
	{
		public ContextDesigner()
		{
		}

		/// <summary>
		/// Blends packed source pixels (alpha in bits 24–31, then B, G, R) from
		/// nameSet[handlerPosition...] into messageAvailable[fontAvailable...]. It reads one
		/// coverage byte per pixel from variableCount[previousKeywords...].
		/// </summary>
		internal override void ExitOptions(int[] messageAvailable, int fontAvailable, int rootPath, int[] nameSet, int handlerPosition, byte[] variableCount, int previousKeywords)
		{
			int i;

			for (i = 0; i < rootPath; i++)
			{
				if (variableCount[previousKeywords + i] != 0)
				{
					byte srcA = (byte)((nameSet[handlerPosition + i] >> 24) & 0xFF);
					byte srcB = (byte)((nameSet[handlerPosition + i] >> 16) & 0xFF);
					byte srcG = (byte)((nameSet[handlerPosition + i] >> 8) & 0xFF);
					byte srcR = (byte)(nameSet[handlerPosition + i] & 0xFF);

					// Coverage below 255 scales only alpha, e.g. srcA 200 at coverage 128 becomes
					// (25600 + 255) >> 8 = 100.
					if (variableCount[previousKeywords + i] < 0xFF)
						srcA = (byte)((srcA * variableCount[previousKeywords + i] + 0xFF) >> 8);

					// The rounding term keeps scaled alpha at 1 or more unless the source alpha
					// itself is 0, so only fully transparent sources are skipped.
					if (srcA != 0)
					{
						byte srcpreB = (byte)((srcB * srcA + 0xFF) >> 8);
						byte srcpreG = (byte)((srcG * srcA + 0xFF) >> 8);
						byte srcpreR = (byte)((srcR * srcA + 0xFF) >> 8);

						byte dstA = (byte)((messageAvailable[fontAvailable + i] >> 24) & 0xFF);
						byte dstB = (byte)((messageAvailable[fontAvailable + i] >> 16) & 0xFF);
						byte dstG = (byte)((messageAvailable[fontAvailable + i] >> 8) & 0xFF);
						byte dstR = (byte)(messageAvailable[fontAvailable + i] & 0xFF);

						// An empty destination pixel simply takes the source: its stored channels
						// and its coverage-scaled alpha.
						if (dstA != 0)
						{
							byte dstpreB = (byte)((dstB * dstA + 0xFF) >> 8);
							byte dstpreG = (byte)((dstG * dstA + 0xFF) >> 8);
							byte dstpreR = (byte)((dstR * dstA + 0xFF) >> 8);

							byte Xsrca = (byte)(0xFF - srcA);
							byte Xdsta = (byte)(0xFF - dstA);

							// Opaque 128 over opaque 200: srcpre 128, dstpre 200, both inverse
							// alphas 0, giving (25600 + 255) >> 8 = 100, close to 128*200/255.
							dstB = (byte)((srcpreB * dstpreB + srcpreB * Xdsta + dstpreB * Xsrca + 0xFF) >> 8);
							dstG = (byte)((srcpreG * dstpreG + srcpreG * Xdsta + dstpreG * Xsrca + 0xFF) >> 8);
							dstR = (byte)((srcpreR * dstpreR + srcpreR * Xdsta + dstpreR * Xsrca + 0xFF) >> 8);
							// Union alpha; the subtracted product never exceeds dstA, so the
							// result is at least srcA and never zero.
							dstA = (byte)((srcA) + (dstA) - ((srcA * dstA + 0xFF) >> 8));
							// Divides alpha back out with rounding: 100 at alpha 255 gives (25500
							// + 127) / 255 = 100. Min caps the result at 255.
							dstB = (byte)System.Math.Min(0xFF, (dstB * 0xFF + dstA / 2) / dstA);
							dstG = (byte)System.Math.Min(0xFF, (dstG * 0xFF + dstA / 2) / dstA);
							dstR = (byte)System.Math.Min(0xFF, (dstR * 0xFF + dstA / 2) / dstA);
						}
						else
						{
							dstB = srcB;
							dstG = srcG;
							dstR = srcR;
							dstA = srcA;
						}

						// Repacks with alpha highest; the channels stay below 256, so the parts do
						// not overlap.
						messageAvailable[fontAvailable + i] = ((int)dstA << 24) + ((int)dstB << 16) + ((int)dstG << 8) + dstR;
					}
				}
			}
		}


		/// <summary>
		/// Same multiply blend with one packed colour for every pixel. The coverage bytes are read
		/// from handlerPosition[variableCount...].
		/// </summary>
		internal override void ExitOptions(int[] messageAvailable, int fontAvailable, int rootPath, int nameSet, byte[] handlerPosition, int variableCount)
		{
			int i;

			// The colour channels never change per pixel, so they are unpacked once before the
			// loop.
			byte srcB = (byte)((nameSet >> 16) & 0xFF);
			byte srcG = (byte)((nameSet >> 8) & 0xFF);
			byte srcR = (byte)(nameSet & 0xFF);

			for (i = 0; i < rootPath; i++)
			{
				if (handlerPosition[variableCount + i] != 0)
				{
					// Alpha is reread for each pixel because coverage scaling overwrites it.
					byte srcA = (byte)((nameSet >> 24) & 0xFF);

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


						if (dstA != 0)
						{
							byte dstpreB = (byte)((dstB * dstA + 0xFF) >> 8);
							byte dstpreG = (byte)((dstG * dstA + 0xFF) >> 8);
							byte dstpreR = (byte)((dstR * dstA + 0xFF) >> 8);

							byte Xsrca = (byte)(0xFF - srcA);
							byte Xdsta = (byte)(0xFF - dstA);

							dstB = (byte)((srcpreB * dstpreB + srcpreB * Xdsta + dstpreB * Xsrca + 0xFF) >> 8);
							dstG = (byte)((srcpreG * dstpreG + srcpreG * Xdsta + dstpreG * Xsrca + 0xFF) >> 8);
							dstR = (byte)((srcpreR * dstpreR + srcpreR * Xdsta + dstpreR * Xsrca + 0xFF) >> 8);
							dstA = (byte)((srcA) + (dstA) - ((srcA * dstA + 0xFF) >> 8));
							dstB = (byte)System.Math.Min(0xFF, (dstB * 0xFF + dstA / 2) / dstA);
							dstG = (byte)System.Math.Min(0xFF, (dstG * 0xFF + dstA / 2) / dstA);
							dstR = (byte)System.Math.Min(0xFF, (dstR * 0xFF + dstA / 2) / dstA);
						}
						else
						{
							dstB = srcB;
							dstG = srcG;
							dstR = srcR;
							dstA = srcA;
						}

						messageAvailable[fontAvailable + i] = ((int)dstA << 24) + ((int)dstB << 16) + ((int)dstG << 8) + dstR;
					}
				}
			}
		}
			

		/// <summary>
		/// Byte-array form: four bytes per pixel in B, G, R, A order for both source and
		/// destination, with coverage one byte per pixel.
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
						
						// When the destination is empty, the blend is skipped and the source bytes
						// are written as they are.
						if (dstA != 0)
						{

							byte dstpreB = (byte)((dstB * dstA + 0xFF) >> 8);
							byte dstpreG = (byte)((dstG * dstA + 0xFF) >> 8);
							byte dstpreR = (byte)((dstR * dstA + 0xFF) >> 8);

							byte Xsrca = (byte)(0xFF - srcA);
							byte Xdsta = (byte)(0xFF - dstA);

							dstB = (byte)((srcpreB * dstpreB + srcpreB * Xdsta + dstpreB * Xsrca + 0xFF) >> 8);
							dstG = (byte)((srcpreG * dstpreG + srcpreG * Xdsta + dstpreG * Xsrca + 0xFF) >> 8);
							dstR = (byte)((srcpreR * dstpreR + srcpreR * Xdsta + dstpreR * Xsrca + 0xFF) >> 8);
							dstA = (byte)((srcA) + (dstA) - ((srcA * dstA + 0xFF) >> 8));
							dstB = (byte)System.Math.Min(0xFF, (dstB * 0xFF + dstA / 2) / dstA);
							dstG = (byte)System.Math.Min(0xFF, (dstG * 0xFF + dstA / 2) / dstA);
							dstR = (byte)System.Math.Min(0xFF, (dstR * 0xFF + dstA / 2) / dstA);
						}
						else
						{
							dstB = srcB;
							dstG = srcG;
							dstR = srcR;
							dstA = srcA;
						}

						// Written back in the B, G, R, A order that was read.
						messageAvailable[fontAvailable + (i * 4)] = dstB;
						messageAvailable[fontAvailable + (i * 4) + 1] = dstG;
						messageAvailable[fontAvailable + (i * 4) + 2] = dstR;
						messageAvailable[fontAvailable + (i * 4) + 3] = dstA;
					}
				}
			}
		}


		/// <summary>
		/// Solid packed colour (alpha highest, R lowest) drawn into a four-byte B, G, R, A buffer.
		/// </summary>
		internal override void ExitOptions(byte[] messageAvailable, int fontAvailable, int rootPath, int nameSet, byte[] handlerPosition, int variableCount)
		{
			int i;

			byte srcB = (byte)((nameSet >> 16) & 0xFF);
			byte srcG = (byte)((nameSet >> 8) & 0xFF);
			byte srcR = (byte)(nameSet & 0xFF);

			for (i = 0; i < rootPath; i++)
			{
				if (handlerPosition[variableCount + i] != 0)
				{
					byte srcA = (byte)((nameSet >> 24) & 0xFF);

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

						if (dstA != 0)
						{

							byte dstpreB = (byte)((dstB * dstA + 0xFF) >> 8);
							byte dstpreG = (byte)((dstG * dstA + 0xFF) >> 8);
							byte dstpreR = (byte)((dstR * dstA + 0xFF) >> 8);

							byte Xsrca = (byte)(0xFF - srcA);
							byte Xdsta = (byte)(0xFF - dstA);

							dstB = (byte)((srcpreB * dstpreB + srcpreB * Xdsta + dstpreB * Xsrca + 0xFF) >> 8);
							dstG = (byte)((srcpreG * dstpreG + srcpreG * Xdsta + dstpreG * Xsrca + 0xFF) >> 8);
							dstR = (byte)((srcpreR * dstpreR + srcpreR * Xdsta + dstpreR * Xsrca + 0xFF) >> 8);
							dstA = (byte)((srcA) + (dstA) - ((srcA * dstA + 0xFF) >> 8));
							dstB = (byte)System.Math.Min(0xFF, (dstB * 0xFF + dstA / 2) / dstA);
							dstG = (byte)System.Math.Min(0xFF, (dstG * 0xFF + dstA / 2) / dstA);
							dstR = (byte)System.Math.Min(0xFF, (dstR * 0xFF + dstA / 2) / dstA);
						}
						else
						{
							dstB = srcB;
							dstG = srcG;
							dstR = srcR;
							dstA = srcA;
						}

						messageAvailable[fontAvailable + (i * 4)] = dstB;
						messageAvailable[fontAvailable + (i * 4) + 1] = dstG;
						messageAvailable[fontAvailable + (i * 4) + 2] = dstR;
						messageAvailable[fontAvailable + (i * 4) + 3] = dstA;
					}
				}
			}
		}

		/// <summary>
		/// Opaque three-byte target. Unlike the four-byte variants, there is no destination alpha
		/// to read or write.
		/// </summary>
		internal override void AllocateTextFile(byte[] messageAvailable, int fontAvailable, int rootPath, byte[] nameSet, int handlerPosition, byte[] variableCount, int previousKeywords)
		{
			int i;

			const byte Cdsta = 0xFF;

			for (i = 0; i < rootPath; i++)
			{
				if (variableCount[previousKeywords + i] != 0)
				{
					byte srcB = nameSet[handlerPosition + (i * 4)];
					byte srcG = nameSet[handlerPosition + (i * 4) + 1];
					byte srcR = nameSet[handlerPosition + (i * 4) + 2];
					byte srcA = nameSet[handlerPosition + (i * 4) + 3];

					// Only alpha is scaled by coverage; the channels are then premultiplied by
					// that scaled alpha, which folds coverage into them as well.
					if (variableCount[previousKeywords + i] < 0xFF)
						srcA = (byte)((srcA * variableCount[previousKeywords + i] + 0xFF) >> 8);

					if (srcA != 0)
					{
						byte srcpreB = (byte)((srcB * srcA + 0xFF) >> 8);
						byte srcpreG = (byte)((srcG * srcA + 0xFF) >> 8);
						byte srcpreR = (byte)((srcR * srcA + 0xFF) >> 8);

						byte dstB = messageAvailable[fontAvailable + (i * 3)];
						byte dstG = messageAvailable[fontAvailable + (i * 3) + 1];
						byte dstR = messageAvailable[fontAvailable + (i * 3) + 2];

						byte cpreB = dstB;
						byte cpreG = dstG;
						byte cpreR = dstR;

						byte Xsrca = (byte)(0xFF - srcA);
						// With a constant alpha of 255 this is 0, so the
						// source-outside-destination term drops out.
						byte Xdsta = (byte)(0xFF - Cdsta);

						// The result is about Dc·(Sc·Sa + 255 − Sa)/255. Opaque white keeps the
						// target (255*200 + 255) >> 8 = 200, and opaque black gives 0.
						dstB = (byte)((srcpreB * cpreB + srcpreB * Xdsta + cpreB * Xsrca + 0xFF) >> 8);
						dstG = (byte)((srcpreG * cpreG + srcpreG * Xdsta + cpreG * Xsrca + 0xFF) >> 8);
						dstR = (byte)((srcpreR * cpreR + srcpreR * Xdsta + cpreR * Xsrca + 0xFF) >> 8);

						messageAvailable[fontAvailable + (i * 3)] = dstB;
						messageAvailable[fontAvailable + (i * 3) + 1] = dstG;
						messageAvailable[fontAvailable + (i * 3) + 2] = dstR;
					}
				}
			}
		}


		/// <summary>
		/// Solid colour over an opaque three-byte target. The channels are unpacked once, and alpha
		/// is taken per pixel after coverage scaling.
		/// </summary>
		internal override void AllocateTextFile(byte[] messageAvailable, int fontAvailable, int rootPath, int nameSet, byte[] handlerPosition, int variableCount)
		{
			const byte Cdsta = 0xFF;

			int i;

			byte srcB = (byte)((nameSet >> 16) & 0xFF);
			byte srcG = (byte)((nameSet >> 8) & 0xFF);
			byte srcR = (byte)(nameSet & 0xFF);

			for (i = 0; i < rootPath; i++)
			{
				if (handlerPosition[variableCount + i] != 0)
				{
					byte srcA = (byte)((nameSet >> 24) & 0xFF);

					if (handlerPosition[variableCount + i] < 0xFF)
						srcA = (byte)((srcA * handlerPosition[variableCount + i] + 0xFF) >> 8);
					
					if (srcA != 0)
					{
						byte srcpreB = (byte)((srcB * srcA + 0xFF) >> 8);
						byte srcpreG = (byte)((srcG * srcA + 0xFF) >> 8);
						byte srcpreR = (byte)((srcR * srcA + 0xFF) >> 8);

						byte dstB = messageAvailable[fontAvailable + (i * 3)];
						byte dstG = messageAvailable[fontAvailable + (i * 3) + 1];
						byte dstR = messageAvailable[fontAvailable + (i * 3) + 2];

						byte cpreB = dstB;
						byte cpreG = dstG;
						byte cpreR = dstR;

						byte Xsrca = (byte)(0xFF - srcA);
						byte Xdsta = (byte)(0xFF - Cdsta);

						dstB = (byte)((srcpreB * cpreB + srcpreB * Xdsta + cpreB * Xsrca + 0xFF) >> 8);
						dstG = (byte)((srcpreG * cpreG + srcpreG * Xdsta + cpreG * Xsrca + 0xFF) >> 8);
						dstR = (byte)((srcpreR * cpreR + srcpreR * Xdsta + cpreR * Xsrca + 0xFF) >> 8);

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
			int i;

			const byte Cdsta = 0xFF;

			for (i = 0; i < rootPath; i++)
			{
				if (variableCount[previousKeywords + i] != 0)
				{
					byte srcR = nameSet[handlerPosition + (i * 2)];
					byte srcA = nameSet[handlerPosition + (i * 2) + 1];

					if (variableCount[previousKeywords + i] < 0xFF)
						srcA = (byte)((srcA * variableCount[previousKeywords + i] + 0xFF) >> 8);

					if (srcA != 0)
					{
						byte srcpreR = (byte)((srcR * srcA + 0xFF) >> 8);

						byte dstR = messageAvailable[fontAvailable + i];

						byte cpreR = dstR;

						byte Xsrca = (byte)(0xFF - srcA);
						byte Xdsta = (byte)(0xFF - Cdsta);

						// With Xdsta 0: source 128 at alpha 255 over 200 gives (128*200 + 0 + 0 +
						// 255) >> 8 = 100.
						dstR = (byte)((srcpreR * cpreR + srcpreR * Xdsta + cpreR * Xsrca + 0xFF) >> 8);

						messageAvailable[fontAvailable + i] = dstR;
					}
				}
			}
		}


		/// <summary>
		/// Solid single-channel form. The int holds alpha in bits 8–15 and the value in bits 0–7.
		/// </summary>
		internal override void ClearClient(byte[] messageAvailable, int fontAvailable, int rootPath, int nameSet, byte[] handlerPosition, int variableCount)
		{
			const byte Cdsta = 0xFF;

			int i;

			byte srcR = (byte)(nameSet & 0xFF);

			for (i = 0; i < rootPath; i++)
			{
				if (handlerPosition[variableCount + i] != 0)
				{
					byte srcA = (byte)((nameSet >> 8) & 0xFF);

					if (handlerPosition[variableCount + i] < 0xFF)
						srcA = (byte)((srcA * handlerPosition[variableCount + i] + 0xFF) >> 8);
					
					if (srcA != 0)
					{
						byte srcpreR = (byte)((srcR * srcA + 0xFF) >> 8);

						byte dstR = messageAvailable[fontAvailable + i];

						byte cpreR = dstR;

						byte Xsrca = (byte)(0xFF - srcA);
						byte Xdsta = (byte)(0xFF - Cdsta);

						dstR = (byte)((srcpreR * cpreR + srcpreR * Xdsta + cpreR * Xsrca + 0xFF) >> 8);

						messageAvailable[fontAvailable + i] = dstR;
					}
				}
			}
		}


		/// <summary>
		/// Two-byte target pixels (value, then alpha) blended with two-byte source pixels. The
		/// target alpha is updated, unlike in the single-byte form.
		/// </summary>
		internal override void NavigateActivity(byte[] messageAvailable, int fontAvailable, int rootPath, byte[] nameSet, int handlerPosition, byte[] variableCount, int previousKeywords)
		{
			int i;

			for (i = 0; i < rootPath; i++)
			{
				if (variableCount[previousKeywords + i] != 0)
				{
					byte srcR = nameSet[handlerPosition + (i * 2)];
					byte srcA = nameSet[handlerPosition + (i * 2) + 1];

					if (variableCount[previousKeywords + i] < 0xFF)
						srcA = (byte)((srcA * variableCount[previousKeywords + i] + 0xFF) >> 8);

					if (srcA != 0)
					{
						byte srcpreR = (byte)((srcR * srcA + 0xFF) >> 8);

						byte dstR = messageAvailable[fontAvailable + (i * 2)];
						byte dstA = messageAvailable[fontAvailable + (i * 2) + 1];

						// An empty target takes the source value and the coverage-scaled alpha
						// directly.
						if (dstA != 0)
						{
							// The target value is premultiplied by its alpha, as in the colour variants.
							byte cpreR = (byte)((dstR * dstA + 0xFF) >> 8);

							byte Xsrca = (byte)(0xFF - srcA);
							byte Xdsta = (byte)(0xFF - dstA);

							dstR = (byte)((srcpreR * cpreR + srcpreR * Xdsta + cpreR * Xsrca + 0xFF) >> 8);
							// Union alpha, at least srcA and therefore nonzero, so the next
							// division never divides by zero.
							dstA = (byte)((srcA) + (dstA) - ((srcA * dstA + 0xFF) >> 8));
							// Divides the new alpha back out of the blended value, rounding and
							// capping at 255.
							dstR = (byte)System.Math.Min(0xFF, (dstR * 0xFF + dstA / 2) / dstA);
						}
						else
						{
							dstR = srcR;
							dstA = srcA;
						}

						messageAvailable[fontAvailable + (i * 2)] = dstR;
						messageAvailable[fontAvailable + (i * 2) + 1] = dstA;
					}
				}
			}
		}

		/// <summary>
		/// Solid form of the two-byte blend. The int holds alpha in bits 8–15 and the value in bits
		/// 0–7; the value is read once before the loop.
		/// </summary>
		internal override void NavigateActivity(byte[] messageAvailable, int fontAvailable, int rootPath, int nameSet, byte[] handlerPosition, int variableCount)
		{
			int i;

			byte srcR = (byte)(nameSet & 0xFF);

			for (i = 0; i < rootPath; i++)
			{
				if (handlerPosition[variableCount + i] != 0)
				{
					// Reread for each pixel, because the coverage step replaces it.
					byte srcA = (byte)((nameSet >> 8) & 0xFF);
					
					if(handlerPosition[variableCount + i] < 0xFF)
						srcA = (byte)((srcA * handlerPosition[variableCount + i] + 0xFF) >> 8);

					if (srcA != 0)
					{
						byte srcpreR = (byte)((srcR * srcA + 0xFF) >> 8);

						byte dstR = messageAvailable[fontAvailable + (i * 2)];
						byte dstA = messageAvailable[fontAvailable + (i * 2) + 1];

						if (dstA != 0)
						{
							byte cpreR = (byte)((dstR * dstA + 0xFF) >> 8);

							byte Xsrca = (byte)(0xFF - srcA);
							byte Xdsta = (byte)(0xFF - dstA);

							dstR = (byte)((srcpreR * cpreR + srcpreR * Xdsta + cpreR * Xsrca + 0xFF) >> 8);
							dstA = (byte)((srcA) + (dstA) - ((srcA * dstA + 0xFF) >> 8));
							dstR = (byte)System.Math.Min(0xFF, (dstR * 0xFF + dstA / 2) / dstA);
						}
						else
						{
							dstR = srcR;
							dstA = srcA;
						}

						messageAvailable[fontAvailable + (i * 2)] = dstR;
						messageAvailable[fontAvailable + (i * 2) + 1] = dstA;
					}
				}
			}
		}
	}
}
