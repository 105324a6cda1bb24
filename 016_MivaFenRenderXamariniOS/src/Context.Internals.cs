/*
 * Blends a source into a target pixel run in place, one pixel per loop step, using three
 * per-channel formulas: MenuSerializer computes Sc + Dc - 2·min(Sc·Da, Dc·Sa), XmlFileSet computes
 * Sc·Da + Dc·Sa - 2·Sc·Dc plus the uncovered terms, and SolutionOptions a hard-light split. Every
 * method follows the same path: skip a pixel whose mask byte is 0, scale source colour and alpha
 * by the mask when it is below 255, skip again if the scaled source alpha is 0, then read the
 * target pixel, blend it and write it back. The overloads differ in pixel layout: packed ARGB
 * ints, RGBA byte quads, RGB byte triples over an opaque target, or grey+alpha over one-byte grey.
 * The six-argument forms take one solid colour int in place of a source array. The classes hold no
 * fields, so calls share no state and need no order.
 */
using System;


namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Blends each channel as Sc + Dc - 2·min(Sc·Da, Dc·Sa)/255 and combines alphas as Sa + Da -
	/// Sa·Da/255. With both alphas at 255 this gives the absolute difference of the two channel
	/// values.
	/// </summary>
	internal class MenuSerializer : ContextResolver
	{
		public MenuSerializer()
		{
		}

		/// <summary>
		/// Blends keywordsMap packed ARGB source pixels from versionSet, starting at valuesLength,
		/// onto activeValues starting at urlDisposed, weighted by mask bytes in nextData starting
		/// at variable. Each int holds alpha in bits 24–31, red in 16–23, green in 8–15 and blue in
		/// 0–7. All three ranges must lie inside their arrays or an IndexOutOfRangeException is
		/// thrown partway, after earlier pixels were already written. A keywordsMap of zero or less
		/// leaves everything unchanged.
		/// </summary>
		internal override void ConnectComponent(int[] activeValues, int urlDisposed, int keywordsMap, int[] versionSet, int valuesLength, byte[] nextData, int variable)
		{
			Byte alpha, r, g, b;
			Byte srcAlpha, srcR, srcG, srcB;
			for (int i = 0; i < keywordsMap; i++)
			{
				// A mask byte of 0 leaves this target pixel exactly as it was.
				if (nextData[variable + i] != 0)
				{
					srcAlpha = (byte)((versionSet[valuesLength + i] >> 24) & 0xFF);
					srcR = (byte)((versionSet[valuesLength + i] >> 16) & 0xFF);
					srcG = (byte)((versionSet[valuesLength + i] >> 8) & 0xFF);
					srcB = (byte)((versionSet[valuesLength + i] >> 0) & 0xFF);

					// At 255 the scaling is skipped, so a full mask keeps the source bytes exact.
					// Otherwise each value becomes (x·m + 255) >> 8: 200 with m = 128 gives 25855
					// >> 8 = 100. Since x·m + 255 is at least 256 whenever x and m are both at
					// least 1, a nonzero alpha never scales down to 0.
					if (nextData[variable + i] < 0xFF)
					{
						srcR = (byte)((srcR * nextData[variable + i] + 0xFF) >> 8);
						srcG = (byte)((srcG * nextData[variable + i] + 0xFF) >> 8);
						srcB = (byte)((srcB * nextData[variable + i] + 0xFF) >> 8);
						srcAlpha = (byte)((srcAlpha * nextData[variable + i] + 0xFF) >> 8);
					}

					// A fully transparent source, after masking, leaves the target unchanged, so
					// its colour bytes are never read or rewritten.
					if (srcAlpha != 0)
					{
						alpha = (byte)((activeValues[urlDisposed + i] >> 24) & 0xFF);
						r = (byte)((activeValues[urlDisposed + i] >> 16) & 0xFF);
						g = (byte)((activeValues[urlDisposed + i] >> 8) & 0xFF);
						b = (byte)((activeValues[urlDisposed + i] >> 0) & 0xFF);

						// Example with both alphas 255, srcR = 200 and r = 50: the min is 12750,
						// (25500 + 255) >> 8 = 100, and r becomes 200 + 50 - 100 = 150. The +0xFF
						// before the shift rounds the halved product up.
						r = (byte)(srcR + r - (((2 * System.Math.Min(srcR * alpha, r * srcAlpha)) + 0xFF) >> 8));
						g = (byte)(srcG + g - (((2 * System.Math.Min(srcG * alpha, g * srcAlpha)) + 0xFF) >> 8));
						b = (byte)(srcB + b - (((2 * System.Math.Min(srcB * alpha, b * srcAlpha)) + 0xFF) >> 8));
						// Alpha union: Sa = 128 and Da = 200 give (25600 + 255) >> 8 = 100, so 128
						// + 200 - 100 = 228. With either alpha at 255 the result is 255, and it
						// never exceeds 255.
						alpha = (byte)(srcAlpha + alpha - ((srcAlpha * alpha + 0xFF) >> 8));

						// The byte channels widen to int before shifting. An alpha of 128 or more
						// sets the sign bit, which yields a negative int carrying the same ARGB
						// bit pattern that was read.
						activeValues[urlDisposed + i] = (alpha << 24) + (r << 16) + (g << 8) + (b << 0);
					}
				}
			}
		}
		/// <summary>
		/// Same blend with one solid colour: versionSet is a packed ARGB int used for every pixel,
		/// valuesLength is the mask array and nextData the offset into it.
		/// </summary>
		internal override void ConnectComponent(int[] activeValues, int urlDisposed, int keywordsMap, int versionSet, byte[] valuesLength, int nextData)
		{
			Byte alpha, r, g, b;
			Byte srcAlpha, srcR, srcG, srcB;
			for (int i = 0; i < keywordsMap; i++)
			{
				if (valuesLength[nextData + i] != 0)
				{
					// The colour is unpacked again on every masked pixel because the mask scaling
					// below overwrites these locals. Hoisting the unpacking out of the loop would
					// compound one pixel's scaling into the next.
					srcAlpha = (byte)((versionSet >> 24) & 0xFF);
					srcR = (byte)((versionSet >> 16) & 0xFF);
					srcG = (byte)((versionSet >> 8) & 0xFF);
					srcB = (byte)((versionSet >> 0) & 0xFF);

					if (valuesLength[nextData + i] < 0xFF)
					{
						srcR = (byte)((srcR * valuesLength[nextData + i] + 0xFF) >> 8);
						srcG = (byte)((srcG * valuesLength[nextData + i] + 0xFF) >> 8);
						srcB = (byte)((srcB * valuesLength[nextData + i] + 0xFF) >> 8);
						srcAlpha = (byte)((srcAlpha * valuesLength[nextData + i] + 0xFF) >> 8);
					}

					if (srcAlpha != 0)
					{
						alpha = (byte)((activeValues[urlDisposed + i] >> 24) & 0xFF);
						r = (byte)((activeValues[urlDisposed + i] >> 16) & 0xFF);
						g = (byte)((activeValues[urlDisposed + i] >> 8) & 0xFF);
						b = (byte)((activeValues[urlDisposed + i] >> 0) & 0xFF);

						r = (byte)(srcR + r - (((2 * System.Math.Min(srcR * alpha, r * srcAlpha)) + 0xFF) >> 8));
						g = (byte)(srcG + g - (((2 * System.Math.Min(srcG * alpha, g * srcAlpha)) + 0xFF) >> 8));
						b = (byte)(srcB + b - (((2 * System.Math.Min(srcB * alpha, b * srcAlpha)) + 0xFF) >> 8));
						alpha = (byte)(srcAlpha + alpha - ((srcAlpha * alpha + 0xFF) >> 8));

						activeValues[urlDisposed + i] = (alpha << 24) + (r << 16) + (g << 8) + (b << 0);
					}
				}
			}
		}
		/// <summary>
		/// Byte layout with four bytes per pixel at offset + 4·i, in the order red, green, blue,
		/// alpha. This differs from the packed int form, where alpha sits in the top byte. Both the
		/// source and the target arrays use this layout.
		/// </summary>
		internal override void ConnectComponent(byte[] activeValues, int urlDisposed, int keywordsMap, byte[] versionSet, int valuesLength, byte[] nextData, int variable)
		{
			Byte alpha, r, g, b;
			Byte srcAlpha, srcR, srcG, srcB;
			for (int i = 0; i < keywordsMap; i++)
			{
				if (nextData[variable + i] != 0)
				{
					// Alpha is the fourth byte here, unlike the int form where it is unpacked
					// first.
					srcR = versionSet[valuesLength + 4 * i];
					srcG = versionSet[valuesLength + 4 * i + 1];
					srcB = versionSet[valuesLength + 4 * i + 2];
					srcAlpha = versionSet[valuesLength + 4 * i + 3];

					if (nextData[variable + i] < 0xFF)
					{
						srcR = (byte)((srcR * nextData[variable + i] + 0xFF) >> 8);
						srcG = (byte)((srcG * nextData[variable + i] + 0xFF) >> 8);
						srcB = (byte)((srcB * nextData[variable + i] + 0xFF) >> 8);
						srcAlpha = (byte)((srcAlpha * nextData[variable + i] + 0xFF) >> 8);
					}

					if (srcAlpha != 0)
					{
						r = activeValues[urlDisposed + 4 * i];
						g = activeValues[urlDisposed + 4 * i + 1];
						b = activeValues[urlDisposed + 4 * i + 2];

						alpha = activeValues[urlDisposed + 4 * i + 3];

						r = (byte)(srcR + r - (((2 * System.Math.Min(srcR * alpha, r * srcAlpha)) + 0xFF) >> 8));
						g = (byte)(srcG + g - (((2 * System.Math.Min(srcG * alpha, g * srcAlpha)) + 0xFF) >> 8));
						b = (byte)(srcB + b - (((2 * System.Math.Min(srcB * alpha, b * srcAlpha)) + 0xFF) >> 8));
						alpha = (byte)(srcAlpha + alpha - ((srcAlpha * alpha + 0xFF) >> 8));

						activeValues[urlDisposed + 4 * i] = r;
						activeValues[urlDisposed + 4 * i + 1] = g;
						activeValues[urlDisposed + 4 * i + 2] = b;
						activeValues[urlDisposed + 4 * i + 3] = alpha;
					}
				}
			}
		}
		/// <summary>
		/// Byte RGBA target with a solid colour given as a packed ARGB int, so the colour is
		/// unpacked by shifting while the target is read byte by byte.
		/// </summary>
		internal override void ConnectComponent(byte[] activeValues, int urlDisposed, int keywordsMap, int versionSet, byte[] valuesLength, int nextData)
		{
			Byte alpha, r, g, b;
			Byte srcAlpha, srcR, srcG, srcB;
			for (int i = 0; i < keywordsMap; i++)
			{
				if (valuesLength[nextData + i] != 0)
				{
					// The colour is unpacked again each pixel because the mask scaling below
					// overwrites these locals.
					srcAlpha = (byte)((versionSet >> 24) & 0xFF);
					srcR = (byte)((versionSet >> 16) & 0xFF);
					srcG = (byte)((versionSet >> 8) & 0xFF);
					srcB = (byte)((versionSet >> 0) & 0xFF);

					if (valuesLength[nextData + i] < 0xFF)
					{
						srcR = (byte)((srcR * valuesLength[nextData + i] + 0xFF) >> 8);
						srcG = (byte)((srcG * valuesLength[nextData + i] + 0xFF) >> 8);
						srcB = (byte)((srcB * valuesLength[nextData + i] + 0xFF) >> 8);
						srcAlpha = (byte)((srcAlpha * valuesLength[nextData + i] + 0xFF) >> 8);
					}

					if (srcAlpha != 0)
					{
						r = activeValues[urlDisposed + 4 * i];
						g = activeValues[urlDisposed + 4 * i + 1];
						b = activeValues[urlDisposed + 4 * i + 2];

						alpha = activeValues[urlDisposed + 4 * i + 3];

						r = (byte)(srcR + r - (((2 * System.Math.Min(srcR * alpha, r * srcAlpha)) + 0xFF) >> 8));
						g = (byte)(srcG + g - (((2 * System.Math.Min(srcG * alpha, g * srcAlpha)) + 0xFF) >> 8));
						b = (byte)(srcB + b - (((2 * System.Math.Min(srcB * alpha, b * srcAlpha)) + 0xFF) >> 8));
						alpha = (byte)(srcAlpha + alpha - ((srcAlpha * alpha + 0xFF) >> 8));

						activeValues[urlDisposed + 4 * i] = r;
						activeValues[urlDisposed + 4 * i + 1] = g;
						activeValues[urlDisposed + 4 * i + 2] = b;
						activeValues[urlDisposed + 4 * i + 3] = alpha;
					}
				}
			}
		}
	}
	/// <summary>
	/// Blends each channel as Sc·Da + Dc·Sa - 2·Sc·Dc + Sc·(255 - Da) + Dc·(255 - Sa), all over
	/// 255, with the same alpha union as the other blends.
	/// </summary>
	internal class XmlFileSet : ContextResolver
	{
		public XmlFileSet()
		{
		}

		/// <summary>
		/// Packed ARGB source and target ints with a per-pixel mask; parameters and bounds rules
		/// match the first MenuSerializer overload.
		/// </summary>
		internal override void ConnectComponent(int[] activeValues, int urlDisposed, int keywordsMap, int[] versionSet, int valuesLength, byte[] nextData, int variable)
		{
			Byte alpha, r, g, b;
			Byte srcAlpha, srcR, srcG, srcB;
			for (int i = 0; i < keywordsMap; i++)
			{
				if (nextData[variable + i] != 0)
				{
					srcAlpha = (byte)((versionSet[valuesLength + i] >> 24) & 0xFF);
					srcR = (byte)((versionSet[valuesLength + i] >> 16) & 0xFF);
					srcG = (byte)((versionSet[valuesLength + i] >> 8) & 0xFF);
					srcB = (byte)((versionSet[valuesLength + i] >> 0) & 0xFF);

					if (nextData[variable + i] < 0xFF)
					{
						srcR = (byte)((srcR * nextData[variable + i] + 0xFF) >> 8);
						srcG = (byte)((srcG * nextData[variable + i] + 0xFF) >> 8);
						srcB = (byte)((srcB * nextData[variable + i] + 0xFF) >> 8);
						srcAlpha = (byte)((srcAlpha * nextData[variable + i] + 0xFF) >> 8);
					}

					if (srcAlpha != 0)
					{
						alpha = (byte)((activeValues[urlDisposed + i] >> 24) & 0xFF);
						r = (byte)((activeValues[urlDisposed + i] >> 16) & 0xFF);
						g = (byte)((activeValues[urlDisposed + i] >> 8) & 0xFF);
						b = (byte)((activeValues[urlDisposed + i] >> 0) & 0xFF);

						// Complements of the two alphas, used for the parts of each layer that the
						// other layer does not cover.
						Byte ialpha = (byte)(0xFF - alpha);
						Byte isrcAlpha = (byte)(0xFF - srcAlpha);

						// The alpha terms cancel algebraically, so the sum equals 255·Sc + 255·Dc
						// - 2·Sc·Dc, which stays within 0..65025. Example: Sc = 200 and Dc = 50
						// give 43750 + 255 = 44005, and 44005 >> 8 = 171.
						r = (byte)((srcR * alpha + r * srcAlpha - 2 * srcR * r
							+ srcR * ialpha + r * isrcAlpha + 0xFF) >> 8);

						g = (byte)((srcG * alpha + g * srcAlpha - 2 * srcG * g
							+ srcG * ialpha + g * isrcAlpha + 0xFF) >> 8);

						b = (byte)((srcB * alpha + b * srcAlpha - 2 * srcB * b
							+ srcB * ialpha + b * isrcAlpha + 0xFF) >> 8);
						// Same alpha union as elsewhere: 255 if either side is opaque.
						alpha = (byte)(srcAlpha + alpha - ((srcAlpha * alpha + 0xFF) >> 8));

						activeValues[urlDisposed + i] = (alpha << 24) + (r << 16) + (g << 8) + (b << 0);
					}
				}
			}
		}
		/// <summary>
		/// Solid-colour form: versionSet is one ARGB int, valuesLength holds the mask bytes and
		/// nextData the offset into them.
		/// </summary>
		internal override void ConnectComponent(int[] activeValues, int urlDisposed, int keywordsMap, int versionSet, byte[] valuesLength, int nextData)
		{
			Byte alpha, r, g, b;
			Byte srcAlpha, srcR, srcG, srcB;
			for (int i = 0; i < keywordsMap; i++)
			{
				if (valuesLength[nextData + i] != 0)
				{
					// The colour is unpacked again per pixel because the mask scaling below
					// overwrites these locals.
					srcAlpha = (byte)((versionSet >> 24) & 0xFF);
					srcR = (byte)((versionSet >> 16) & 0xFF);
					srcG = (byte)((versionSet >> 8) & 0xFF);
					srcB = (byte)((versionSet >> 0) & 0xFF);

					if (valuesLength[nextData + i] < 0xFF)
					{
						srcR = (byte)((srcR * valuesLength[nextData + i] + 0xFF) >> 8);
						srcG = (byte)((srcG * valuesLength[nextData + i] + 0xFF) >> 8);
						srcB = (byte)((srcB * valuesLength[nextData + i] + 0xFF) >> 8);
						srcAlpha = (byte)((srcAlpha * valuesLength[nextData + i] + 0xFF) >> 8);
					}

					if (srcAlpha != 0)
					{
						alpha = (byte)((activeValues[urlDisposed + i] >> 24) & 0xFF);
						r = (byte)((activeValues[urlDisposed + i] >> 16) & 0xFF);
						g = (byte)((activeValues[urlDisposed + i] >> 8) & 0xFF);
						b = (byte)((activeValues[urlDisposed + i] >> 0) & 0xFF);

						Byte ialpha = (byte)(0xFF - alpha);
						Byte isrcAlpha = (byte)(0xFF - srcAlpha);

						r = (byte)((srcR * alpha + r * srcAlpha - 2 * srcR * r
							+ srcR * ialpha + r * isrcAlpha + 0xFF) >> 8);

						g = (byte)((srcG * alpha + g * srcAlpha - 2 * srcG * g
							+ srcG * ialpha + g * isrcAlpha + 0xFF) >> 8);

						b = (byte)((srcB * alpha + b * srcAlpha - 2 * srcB * b
							+ srcB * ialpha + b * isrcAlpha + 0xFF) >> 8);
						alpha = (byte)(srcAlpha + alpha - ((srcAlpha * alpha + 0xFF) >> 8));

						activeValues[urlDisposed + i] = (alpha << 24) + (r << 16) + (g << 8) + (b << 0);
					}
				}
			}
		}
		/// <summary>
		/// RGBA byte source and target at four bytes per pixel, with alpha as the last byte,
		/// weighted by the mask in nextData.
		/// </summary>
		internal override void ConnectComponent(byte[] activeValues, int urlDisposed, int keywordsMap, byte[] versionSet, int valuesLength, byte[] nextData, int variable)
		{
			Byte alpha, r, g, b;
			Byte srcAlpha, srcR, srcG, srcB;
			for (int i = 0; i < keywordsMap; i++)
			{
				if (nextData[variable + i] != 0)
				{
					srcR = versionSet[valuesLength + 4 * i];
					srcG = versionSet[valuesLength + 4 * i + 1];
					srcB = versionSet[valuesLength + 4 * i + 2];
					srcAlpha = versionSet[valuesLength + 4 * i + 3];

					if (nextData[variable + i] < 0xFF)
					{
						srcR = (byte)((srcR * nextData[variable + i] + 0xFF) >> 8);
						srcG = (byte)((srcG * nextData[variable + i] + 0xFF) >> 8);
						srcB = (byte)((srcB * nextData[variable + i] + 0xFF) >> 8);
						srcAlpha = (byte)((srcAlpha * nextData[variable + i] + 0xFF) >> 8);
					}

					if (srcAlpha != 0)
					{
						r = activeValues[urlDisposed + 4 * i];
						g = activeValues[urlDisposed + 4 * i + 1];
						b = activeValues[urlDisposed + 4 * i + 2];

						alpha = activeValues[urlDisposed + 4 * i + 3];

						// Widened to int in the products below, so the byte complements never go
						// negative.
						Byte ialpha = (byte)(0xFF - alpha);
						Byte isrcAlpha = (byte)(0xFF - srcAlpha);

						r = (byte)((srcR * alpha + r * srcAlpha - 2 * srcR * r
							+ srcR * ialpha + r * isrcAlpha + 0xFF) >> 8);

						g = (byte)((srcG * alpha + g * srcAlpha - 2 * srcG * g
							+ srcG * ialpha + g * isrcAlpha + 0xFF) >> 8);

						b = (byte)((srcB * alpha + b * srcAlpha - 2 * srcB * b
							+ srcB * ialpha + b * isrcAlpha + 0xFF) >> 8);
						alpha = (byte)(srcAlpha + alpha - ((srcAlpha * alpha + 0xFF) >> 8));

						activeValues[urlDisposed + 4 * i] = r;
						activeValues[urlDisposed + 4 * i + 1] = g;
						activeValues[urlDisposed + 4 * i + 2] = b;
						activeValues[urlDisposed + 4 * i + 3] = alpha;
					}
				}
			}
		}
		/// <summary>
		/// Byte RGBA target with a solid ARGB int colour and a mask array in valuesLength.
		/// </summary>
		internal override void ConnectComponent(byte[] activeValues, int urlDisposed, int keywordsMap, int versionSet, byte[] valuesLength, int nextData)
		{
			Byte alpha, r, g, b;
			Byte srcAlpha, srcR, srcG, srcB;
			for (int i = 0; i < keywordsMap; i++)
			{
				if (valuesLength[nextData + i] != 0)
				{
					// The colour is unpacked again per pixel because the mask scaling below
					// overwrites these locals.
					srcAlpha = (byte)((versionSet >> 24) & 0xFF);
					srcR = (byte)((versionSet >> 16) & 0xFF);
					srcG = (byte)((versionSet >> 8) & 0xFF);
					srcB = (byte)((versionSet >> 0) & 0xFF);

					if (valuesLength[nextData + i] < 0xFF)
					{
						srcR = (byte)((srcR * valuesLength[nextData + i] + 0xFF) >> 8);
						srcG = (byte)((srcG * valuesLength[nextData + i] + 0xFF) >> 8);
						srcB = (byte)((srcB * valuesLength[nextData + i] + 0xFF) >> 8);
						srcAlpha = (byte)((srcAlpha * valuesLength[nextData + i] + 0xFF) >> 8);
					}

					if (srcAlpha != 0)
					{
						r = activeValues[urlDisposed + 4 * i];
						g = activeValues[urlDisposed + 4 * i + 1];
						b = activeValues[urlDisposed + 4 * i + 2];

						alpha = activeValues[urlDisposed + 4 * i + 3];

						Byte ialpha = (byte)(0xFF - alpha);
						Byte isrcAlpha = (byte)(0xFF - srcAlpha);

						r = (byte)((srcR * alpha + r * srcAlpha - 2 * srcR * r
							+ srcR * ialpha + r * isrcAlpha + 0xFF) >> 8);

						g = (byte)((srcG * alpha + g * srcAlpha - 2 * srcG * g
							+ srcG * ialpha + g * isrcAlpha + 0xFF) >> 8);

						b = (byte)((srcB * alpha + b * srcAlpha - 2 * srcB * b
							+ srcB * ialpha + b * isrcAlpha + 0xFF) >> 8);
						alpha = (byte)(srcAlpha + alpha - ((srcAlpha * alpha + 0xFF) >> 8));

						activeValues[urlDisposed + 4 * i] = r;
						activeValues[urlDisposed + 4 * i + 1] = g;
						activeValues[urlDisposed + 4 * i + 2] = b;
						activeValues[urlDisposed + 4 * i + 3] = alpha;
					}
				}
			}
		}
	}
	/// <summary>
	/// Hard light blend. As in the other two blends, the mask here scales source alpha and source
	/// colour alike. There are extra overloads for a 3-byte target and a grey target.
	/// </summary>
	internal class SolutionOptions : ContextResolver
	{
		public SolutionOptions()
		{
		}
		/// <summary>
		/// Packed ARGB source and target ints with a per-pixel mask; parameters and bounds rules
		/// match the other int overloads in this file.
		/// </summary>
		internal override void ConnectComponent(int[] activeValues, int urlDisposed, int keywordsMap, int[] versionSet, int valuesLength, byte[] nextData, int variable)
		{
			Byte alpha, r, g, b;
			Byte srcAlpha, srcR, srcG, srcB;
			for (int i = 0; i < keywordsMap; i++)
			{
				if (nextData[variable + i] != 0)
				{
					srcAlpha = (byte)((versionSet[valuesLength + i] >> 24) & 0xFF);
					srcR = (byte)((versionSet[valuesLength + i] >> 16) & 0xFF);
					srcG = (byte)((versionSet[valuesLength + i] >> 8) & 0xFF);
					srcB = (byte)((versionSet[valuesLength + i] >> 0) & 0xFF);

					// The mask scales srcAlpha and the colour channels alike, so the colour
					// channels enter the formula on the same scale as srcAlpha.
					if (nextData[variable + i] < 0xFF)
					{
						srcAlpha = (byte)((srcAlpha * nextData[variable + i] + 0xFF) >> 8);
						srcR = (byte)((srcR * nextData[variable + i] + 0xFF) >> 8);
						srcG = (byte)((srcG * nextData[variable + i] + 0xFF) >> 8);
						srcB = (byte)((srcB * nextData[variable + i] + 0xFF) >> 8);
					}

					if (srcAlpha != 0)
					{
						alpha = (byte)((activeValues[urlDisposed + i] >> 24) & 0xFF);
						r = (byte)((activeValues[urlDisposed + i] >> 16) & 0xFF);
						g = (byte)((activeValues[urlDisposed + i] >> 8) & 0xFF);
						b = (byte)((activeValues[urlDisposed + i] >> 0) & 0xFF);

						// Complements of both alphas feed the terms that add the parts of each
						// layer the other does not cover.
						Byte ialpha = (byte)(0xFF - alpha);
						Byte isrcAlpha = (byte)(0xFF - srcAlpha);

						// The product of both alphas is needed only by the second branch below.
						int srcAalpha = srcAlpha * alpha;

						// When 2·Sc < Sa the result is 2·Sc·Dc plus the uncovered terms; otherwise
						// it is Sa·Da - 2·(Da - Dc)·(Sa - Sc) plus those terms. Because + binds
						// tighter than ?:, the +0xFF rounding applies only to the second branch.
						// Example with opaque layers and Dc = 80: Sc = 100 gives 16000 >> 8 = 62,
						// and Sc = 200 gives (65025 - 19250 + 255) >> 8 = 179.
						r = (byte)((2 * srcR < srcAlpha ? 2 * srcR * r + srcR * ialpha + r * isrcAlpha : srcAalpha - 2 * (alpha - r) * (srcAlpha - srcR) + srcR * ialpha + r * isrcAlpha + 0xFF) >> 8);

						g = (byte)((2 * srcG < srcAlpha ? 2 * srcG * g + srcG * ialpha + g * isrcAlpha : srcAalpha - 2 * (alpha - g) * (srcAlpha - srcG) + srcG * ialpha + g * isrcAlpha + 0xFF) >> 8);

						b = (byte)((2 * srcB < srcAlpha ? 2 * srcB * b + srcB * ialpha + b * isrcAlpha : srcAalpha - 2 * (alpha - b) * (srcAlpha - srcB) + srcB * ialpha + b * isrcAlpha + 0xFF) >> 8);
						// The alpha union is computed after the channels, because the channels
						// need the old target alpha held in alpha.
						alpha = (byte)(srcAlpha + alpha - ((srcAlpha * alpha + 0xFF) >> 8));

						activeValues[urlDisposed + i] = (alpha << 24) + (r << 16) + (g << 8) + (b << 0);
					}
				}
			}
		}
		/// <summary>
		/// Solid-colour form of the hard-light blend: versionSet is one ARGB int, valuesLength the
		/// mask bytes and nextData their offset.
		/// </summary>
		internal override void ConnectComponent(int[] activeValues, int urlDisposed, int keywordsMap, int versionSet, byte[] valuesLength, int nextData)
		{
			Byte alpha, r, g, b;
			Byte srcAlpha, srcR, srcG, srcB;
			for (int i = 0; i < keywordsMap; i++)
			{
				if (valuesLength[nextData + i] != 0)
				{
					// The colour is unpacked again per pixel because the mask scaling below
					// overwrites these locals.
					srcAlpha = (byte)((versionSet >> 24) & 0xFF);
					srcR = (byte)((versionSet >> 16) & 0xFF);
					srcG = (byte)((versionSet >> 8) & 0xFF);
					srcB = (byte)((versionSet >> 0) & 0xFF);

					if (valuesLength[nextData + i] < 0xFF)
					{
						srcAlpha = (byte)((srcAlpha * valuesLength[nextData + i] + 0xFF) >> 8);
						srcR = (byte)((srcR * valuesLength[nextData + i] + 0xFF) >> 8);
						srcG = (byte)((srcG * valuesLength[nextData + i] + 0xFF) >> 8);
						srcB = (byte)((srcB * valuesLength[nextData + i] + 0xFF) >> 8);
					}

					if (srcAlpha != 0)
					{
						alpha = (byte)((activeValues[urlDisposed + i] >> 24) & 0xFF);
						r = (byte)((activeValues[urlDisposed + i] >> 16) & 0xFF);
						g = (byte)((activeValues[urlDisposed + i] >> 8) & 0xFF);
						b = (byte)((activeValues[urlDisposed + i] >> 0) & 0xFF);

						Byte ialpha = (byte)(0xFF - alpha);
						Byte isrcAlpha = (byte)(0xFF - srcAlpha);

						int srcAalpha = srcAlpha * alpha;

						r = (byte)((2 * srcR < srcAlpha ? 2 * srcR * r + srcR * ialpha + r * isrcAlpha : srcAalpha - 2 * (alpha - r) * (srcAlpha - srcR) + srcR * ialpha + r * isrcAlpha + 0xFF) >> 8);

						g = (byte)((2 * srcG < srcAlpha ? 2 * srcG * g + srcG * ialpha + g * isrcAlpha : srcAalpha - 2 * (alpha - g) * (srcAlpha - srcG) + srcG * ialpha + g * isrcAlpha + 0xFF) >> 8);

						b = (byte)((2 * srcB < srcAlpha ? 2 * srcB * b + srcB * ialpha + b * isrcAlpha : srcAalpha - 2 * (alpha - b) * (srcAlpha - srcB) + srcB * ialpha + b * isrcAlpha + 0xFF) >> 8);
						alpha = (byte)(srcAlpha + alpha - ((srcAlpha * alpha + 0xFF) >> 8));

						activeValues[urlDisposed + i] = (alpha << 24) + (r << 16) + (g << 8) + (b << 0);
					}
				}
			}
		}
		/// <summary>
		/// RGBA byte source and target at four bytes per pixel, with alpha last, using the same
		/// hard-light formula.
		/// </summary>
		internal override void ConnectComponent(byte[] activeValues, int urlDisposed, int keywordsMap, byte[] versionSet, int valuesLength, byte[] nextData, int variable)
		{
			Byte alpha, r, g, b;
			Byte srcAlpha, srcR, srcG, srcB;
			for (int i = 0; i < keywordsMap; i++)
			{
				if (nextData[variable + i] != 0)
				{
					srcR = versionSet[valuesLength + 4 * i];
					srcG = versionSet[valuesLength + 4 * i + 1];
					srcB = versionSet[valuesLength + 4 * i + 2];
					srcAlpha = versionSet[valuesLength + 4 * i + 3];

					if (nextData[variable + i] < 0xFF)
					{
						srcAlpha = (byte)((srcAlpha * nextData[variable + i] + 0xFF) >> 8);
						srcR = (byte)((srcR * nextData[variable + i] + 0xFF) >> 8);
						srcG = (byte)((srcG * nextData[variable + i] + 0xFF) >> 8);
						srcB = (byte)((srcB * nextData[variable + i] + 0xFF) >> 8);
					}

					if (srcAlpha != 0)
					{
						r = activeValues[urlDisposed + 4 * i];
						g = activeValues[urlDisposed + 4 * i + 1];
						b = activeValues[urlDisposed + 4 * i + 2];

						alpha = activeValues[urlDisposed + 4 * i + 3];

						Byte ialpha = (byte)(0xFF - alpha);
						Byte isrcAlpha = (byte)(0xFF - srcAlpha);

						int srcAalpha = srcAlpha * alpha;

						r = (byte)((2 * srcR < srcAlpha ? 2 * srcR * r + srcR * ialpha + r * isrcAlpha : srcAalpha - 2 * (alpha - r) * (srcAlpha - srcR) + srcR * ialpha + r * isrcAlpha + 0xFF) >> 8);

						g = (byte)((2 * srcG < srcAlpha ? 2 * srcG * g + srcG * ialpha + g * isrcAlpha : srcAalpha - 2 * (alpha - g) * (srcAlpha - srcG) + srcG * ialpha + g * isrcAlpha + 0xFF) >> 8);

						b = (byte)((2 * srcB < srcAlpha ? 2 * srcB * b + srcB * ialpha + b * isrcAlpha : srcAalpha - 2 * (alpha - b) * (srcAlpha - srcB) + srcB * ialpha + b * isrcAlpha + 0xFF) >> 8);
						alpha = (byte)(srcAlpha + alpha - ((srcAlpha * alpha + 0xFF) >> 8));

						activeValues[urlDisposed + 4 * i] = r;
						activeValues[urlDisposed + 4 * i + 1] = g;
						activeValues[urlDisposed + 4 * i + 2] = b;
						activeValues[urlDisposed + 4 * i + 3] = alpha;
					}
				}
			}
		}
		/// <summary>
		/// Byte RGBA target with a solid ARGB int colour and a mask array in valuesLength.
		/// </summary>
		internal override void ConnectComponent(byte[] activeValues, int urlDisposed, int keywordsMap, int versionSet, byte[] valuesLength, int nextData)
		{
			Byte alpha, r, g, b;
			Byte srcAlpha, srcR, srcG, srcB;
			for (int i = 0; i < keywordsMap; i++)
			{
				if (valuesLength[nextData + i] != 0)
				{
					// The colour is unpacked again per pixel because the mask scaling below
					// overwrites these locals.
					srcAlpha = (byte)((versionSet >> 24) & 0xFF);
					srcR = (byte)((versionSet >> 16) & 0xFF);
					srcG = (byte)((versionSet >> 8) & 0xFF);
					srcB = (byte)((versionSet >> 0) & 0xFF);

					if (valuesLength[nextData + i] < 0xFF)
					{
						srcAlpha = (byte)((srcAlpha * valuesLength[nextData + i] + 0xFF) >> 8);
						srcR = (byte)((srcR * valuesLength[nextData + i] + 0xFF) >> 8);
						srcG = (byte)((srcG * valuesLength[nextData + i] + 0xFF) >> 8);
						srcB = (byte)((srcB * valuesLength[nextData + i] + 0xFF) >> 8);
					}

					if (srcAlpha != 0)
					{
						r = activeValues[urlDisposed + 4 * i];
						g = activeValues[urlDisposed + 4 * i + 1];
						b = activeValues[urlDisposed + 4 * i + 2];

						alpha = activeValues[urlDisposed + 4 * i + 3];

						Byte ialpha = (byte)(0xFF - alpha);
						Byte isrcAlpha = (byte)(0xFF - srcAlpha);

						int srcAalpha = srcAlpha * alpha;

						r = (byte)((2 * srcR < srcAlpha ? 2 * srcR * r + srcR * ialpha + r * isrcAlpha : srcAalpha - 2 * (alpha - r) * (srcAlpha - srcR) + srcR * ialpha + r * isrcAlpha + 0xFF) >> 8);

						g = (byte)((2 * srcG < srcAlpha ? 2 * srcG * g + srcG * ialpha + g * isrcAlpha : srcAalpha - 2 * (alpha - g) * (srcAlpha - srcG) + srcG * ialpha + g * isrcAlpha + 0xFF) >> 8);

						b = (byte)((2 * srcB < srcAlpha ? 2 * srcB * b + srcB * ialpha + b * isrcAlpha : srcAalpha - 2 * (alpha - b) * (srcAlpha - srcB) + srcB * ialpha + b * isrcAlpha + 0xFF) >> 8);
						alpha = (byte)(srcAlpha + alpha - ((srcAlpha * alpha + 0xFF) >> 8));

						activeValues[urlDisposed + 4 * i] = r;
						activeValues[urlDisposed + 4 * i + 1] = g;
						activeValues[urlDisposed + 4 * i + 2] = b;
						activeValues[urlDisposed + 4 * i + 3] = alpha;
					}
				}
			}
		}
		/// <summary>
		/// Hard-light blend of an RGBA byte source onto a three-byte RGB target at offset + 3·i,
		/// which stores no alpha. The source advances four bytes per pixel while the target
		/// advances three.
		/// </summary>
		internal override void CopyPackage(byte[] activeValues, int urlDisposed, int keywordsMap, byte[] versionSet, int valuesLength, byte[] nextData, int variable)
		{
			Byte alpha, r, g, b;
			Byte srcAlpha, srcR, srcG, srcB;
			// The target is treated as opaque, so this is set once before the loop; ialpha is then
			// always 0 and srcAalpha equals srcAlpha·255.
			alpha = 0xFF;
			for (int i = 0; i < keywordsMap; i++)
			{
				if (nextData[variable + i] != 0)
				{
					srcR = versionSet[valuesLength + 4 * i];
					srcG = versionSet[valuesLength + 4 * i + 1];
					srcB = versionSet[valuesLength + 4 * i + 2];
					srcAlpha = versionSet[valuesLength + 4 * i + 3];

					if (nextData[variable + i] < 0xFF)
					{
						srcAlpha = (byte)((srcAlpha * nextData[variable + i] + 0xFF) >> 8);
						srcR = (byte)((srcR * nextData[variable + i] + 0xFF) >> 8);
						srcG = (byte)((srcG * nextData[variable + i] + 0xFF) >> 8);
						srcB = (byte)((srcB * nextData[variable + i] + 0xFF) >> 8);
					}

					if (srcAlpha != 0)
					{
						// No alpha byte is read from the target; the fixed 255 above stands in for
						// it.
						r = activeValues[urlDisposed + 3 * i];
						g = activeValues[urlDisposed + 3 * i + 1];
						b = activeValues[urlDisposed + 3 * i + 2];

						Byte ialpha = (byte)(0xFF - alpha);
						Byte isrcAlpha = (byte)(0xFF - srcAlpha);

						int srcAalpha = srcAlpha * alpha;

						r = (byte)((2 * srcR < srcAlpha ? 2 * srcR * r + srcR * ialpha + r * isrcAlpha : srcAalpha - 2 * (alpha - r) * (srcAlpha - srcR) + srcR * ialpha + r * isrcAlpha + 0xFF) >> 8);

						g = (byte)((2 * srcG < srcAlpha ? 2 * srcG * g + srcG * ialpha + g * isrcAlpha : srcAalpha - 2 * (alpha - g) * (srcAlpha - srcG) + srcG * ialpha + g * isrcAlpha + 0xFF) >> 8);

						b = (byte)((2 * srcB < srcAlpha ? 2 * srcB * b + srcB * ialpha + b * isrcAlpha : srcAalpha - 2 * (alpha - b) * (srcAlpha - srcB) + srcB * ialpha + b * isrcAlpha + 0xFF) >> 8);

						// Only the three colour bytes are written. No alpha union is computed
						// because the target has nowhere to store it.
						activeValues[urlDisposed + 3 * i] = r;
						activeValues[urlDisposed + 3 * i + 1] = g;
						activeValues[urlDisposed + 3 * i + 2] = b;
					}
				}
			}
		}
		/// <summary>
		/// Solid ARGB int colour onto a three-byte RGB target, weighted by the mask in valuesLength
		/// from offset nextData.
		/// </summary>
		internal override void CopyPackage(byte[] activeValues, int urlDisposed, int keywordsMap, int versionSet, byte[] valuesLength, int nextData)
		{
			Byte alpha, r, g, b;
			Byte srcAlpha, srcR, srcG, srcB;
			alpha = 0xFF;
			for (int i = 0; i < keywordsMap; i++)
			{
				if (valuesLength[nextData + i] != 0)
				{
					// The colour is unpacked again per pixel because the mask scaling below
					// overwrites these locals.
					srcAlpha = (byte)((versionSet >> 24) & 0xFF);
					srcR = (byte)((versionSet >> 16) & 0xFF);
					srcG = (byte)((versionSet >> 8) & 0xFF);
					srcB = (byte)((versionSet >> 0) & 0xFF);

					if (valuesLength[nextData + i] < 0xFF)
					{
						srcAlpha = (byte)((srcAlpha * valuesLength[nextData + i] + 0xFF) >> 8);
						srcR = (byte)((srcR * valuesLength[nextData + i] + 0xFF) >> 8);
						srcG = (byte)((srcG * valuesLength[nextData + i] + 0xFF) >> 8);
						srcB = (byte)((srcB * valuesLength[nextData + i] + 0xFF) >> 8);
					}

					if (srcAlpha != 0)
					{
						r = activeValues[urlDisposed + 3 * i];
						g = activeValues[urlDisposed + 3 * i + 1];
						b = activeValues[urlDisposed + 3 * i + 2];

						Byte ialpha = (byte)(0xFF - alpha);
						Byte isrcAlpha = (byte)(0xFF - srcAlpha);

						int srcAalpha = srcAlpha * alpha;

						r = (byte)((2 * srcR < srcAlpha ? 2 * srcR * r + srcR * ialpha + r * isrcAlpha : srcAalpha - 2 * (alpha - r) * (srcAlpha - srcR) + srcR * ialpha + r * isrcAlpha + 0xFF) >> 8);

						g = (byte)((2 * srcG < srcAlpha ? 2 * srcG * g + srcG * ialpha + g * isrcAlpha : srcAalpha - 2 * (alpha - g) * (srcAlpha - srcG) + srcG * ialpha + g * isrcAlpha + 0xFF) >> 8);

						b = (byte)((2 * srcB < srcAlpha ? 2 * srcB * b + srcB * ialpha + b * isrcAlpha : srcAalpha - 2 * (alpha - b) * (srcAlpha - srcB) + srcB * ialpha + b * isrcAlpha + 0xFF) >> 8);

						activeValues[urlDisposed + 3 * i] = r;
						activeValues[urlDisposed + 3 * i + 1] = g;
						activeValues[urlDisposed + 3 * i + 2] = b;
					}
				}
			}
		}
		/// <summary>
		/// Hard-light blend of a two-byte source, grey then alpha at offset + 2·i, onto a one-byte
		/// grey target at offset + i, with the target treated as opaque. Only the grey byte is
		/// written.
		/// </summary>
		internal override void TestLine(byte[] activeValues, int urlDisposed, int keywordsMap, byte[] versionSet, int valuesLength, byte[] nextData, int variable)
		{
			Byte alpha, r;
			Byte srcAlpha, srcR;
			alpha = 0xFF;
			for (int i = 0; i < keywordsMap; i++)
			{
				if (nextData[variable + i] != 0)
				{
					// The source advances two bytes per pixel while the mask and the target
					// advance one.
					srcR = versionSet[valuesLength + 2 * i];
					srcAlpha = versionSet[valuesLength + 2 * i + 1];

					if (nextData[variable + i] < 0xFF)
					{
						srcAlpha = (byte)((srcAlpha * nextData[variable + i] + 0xFF) >> 8);
						srcR = (byte)((srcR * nextData[variable + i] + 0xFF) >> 8);
					}

					if (srcAlpha != 0)
					{
						// The target has no alpha byte; alpha stays 255 for every pixel, so ialpha
						// is 0.
						r = activeValues[urlDisposed + i];

						Byte ialpha = (byte)(0xFF - alpha);
						Byte isrcAlpha = (byte)(0xFF - srcAlpha);

						int srcAalpha = srcAlpha * alpha;

						r = (byte)((2 * srcR < srcAlpha ? 2 * srcR * r + srcR * ialpha + r * isrcAlpha : srcAalpha - 2 * (alpha - r) * (srcAlpha - srcR) + srcR * ialpha + r * isrcAlpha + 0xFF) >> 8);

						activeValues[urlDisposed + i] = r;
					}
				}
			}
		}
		/// <summary>
		/// Solid grey colour onto a one-byte grey target: versionSet holds alpha in bits 8–15 and
		/// grey in bits 0–7, and any higher bits are ignored.
		/// </summary>
		internal override void TestLine(byte[] activeValues, int urlDisposed, int keywordsMap, int versionSet, byte[] valuesLength, int nextData)
		{
			Byte alpha, r;
			Byte srcAlpha, srcR;
			alpha = 0xFF;
			for (int i = 0; i < keywordsMap; i++)
			{
				if (valuesLength[nextData + i] != 0)
				{
					// Both values are unpacked again per pixel because the mask scaling below
					// overwrites them.
					srcAlpha = (byte)((versionSet >> 8) & 0xFF);
					srcR = (byte)((versionSet >> 0) & 0xFF);

					if (valuesLength[nextData + i] < 0xFF)
					{
						srcAlpha = (byte)((srcAlpha * valuesLength[nextData + i] + 0xFF) >> 8);
						srcR = (byte)((srcR * valuesLength[nextData + i] + 0xFF) >> 8);
					}

					if (srcAlpha != 0)
					{
						r = activeValues[urlDisposed + i];

						Byte ialpha = (byte)(0xFF - alpha);
						Byte isrcAlpha = (byte)(0xFF - srcAlpha);

						int srcAalpha = srcAlpha * alpha;

						r = (byte)((2 * srcR < srcAlpha ? 2 * srcR * r + srcR * ialpha + r * isrcAlpha : srcAalpha - 2 * (alpha - r) * (srcAlpha - srcR) + srcR * ialpha + r * isrcAlpha + 0xFF) >> 8);

						activeValues[urlDisposed + i] = r;
					}
				}
			}
		}
	}
}
