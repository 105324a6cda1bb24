/*
 * Blends source pixels onto destination pixel buffers in place with a difference blend on 8-bit
 * channels. Each colour becomes Sc + Dc − 2·min(Sc·Da, Dc·Sa), and alpha becomes Sa + Da − Sa·Da.
 * Overloads cover packed ARGB ints and four-byte RGBA buffers, each either reading a source buffer
 * or applying one constant int colour. A mask byte per pixel skips the pixel at 0 and scales all
 * four source channels below 255.
 */
using System;

namespace MivaFen.Render.Mono
{
	internal class RegistryStream : ConfigCollection
	{
		public RegistryStream()
			: base()
		{
		}

		/// <summary>
		/// Packed ARGB form: destination, source and mask are each indexed by i from their own
		/// offsets, with alpha in bits 24–31.
		/// </summary>
		internal override void DisconnectSymbol(int[] namesToken, int idDisposed, int firstCategory, int[] idList, int nextVariable, byte[] previousReason, int fontCount)
		{

			byte sa, rb, gb, bb, sf, rf, gf, bf;
			for (int i = 0; i < firstCategory; ++i)
			{
				if (previousReason[fontCount + i] != 0)
				{
					sf = (byte)(((idList[nextVariable + i]) >> 24) & 0xff);
					rf = (byte)(((idList[nextVariable + i]) >> 16) & 0xff);
					gf = (byte)(((idList[nextVariable + i]) >> 8) & 0xff);
					bf = (byte)(((idList[nextVariable + i])) & 0xff);

					// All four source channels are scaled by a partial mask, rounding up; a mask
					// of 255 keeps them as read.
					if (previousReason[fontCount + i] < 255)
					{
						rf = (byte)((rf * previousReason[fontCount + i] + 0xff) >> 8);
						gf = (byte)((gf * previousReason[fontCount + i] + 0xff) >> 8);
						bf = (byte)((bf * previousReason[fontCount + i] + 0xff) >> 8);
						sf = (byte)((sf * previousReason[fontCount + i] + 0xff) >> 8);
					}

					// sf is zero only for a zero source alpha, since the rounding keeps any
					// nonzero product at 1 or more, and such a pixel is left unchanged.
					if (sf != 0)
					{
						{
							sa = (byte)(((namesToken[idDisposed + i]) >> 24) & 0xff);
							rb = (byte)(((namesToken[idDisposed + i]) >> 16) & 0xff);
							gb = (byte)(((namesToken[idDisposed + i]) >> 8) & 0xff);
							bb = (byte)(((namesToken[idDisposed + i])) & 0xff);
							{
								// Example with both alphas 255: source red 200 over destination 50
								// gives 200 + 50 − ((2 × min(51000, 12750) + 255) >> 8) = 250 −
								// 100 = 150.
								rb = (byte)(rf + rb - ((((2 * (Math.Min(rf * sa, rb * sf)))) + 0xff) >> 8));
								gb = (byte)(gf + gb - ((((2 * (Math.Min(gf * sa, gb * sf)))) + 0xff) >> 8));
								bb = (byte)(bf + bb - ((((2 * (Math.Min(bf * sa, bb * sf)))) + 0xff) >> 8));
								// Alpha is Sa + Da − Sa·Da with rounding: 128 and 128 give 192.
								sa = (byte)(sf + sa - ((sf * sa + 0xff) >> 8));
							}
							// Repacks in the same ARGB bit layout the pixel was read from.
							namesToken[idDisposed + i] = ((sa << 24) | (rb << 16) | (gb << 8) | bb);
						}
					}
				}
			}
		}

		/// <summary>
		/// Constant-colour ARGB form: idList is one ARGB int used for every pixel, with the mask
		/// bytes in nextVariable starting at previousReason.
		/// </summary>
		internal override void DisconnectSymbol(int[] namesToken, int idDisposed, int firstCategory, int idList, byte[] nextVariable, int previousReason)
		{

			byte sa, rb, gb, bb, sf, rf, gf, bf;
			for (int i = 0; i < firstCategory; ++i)
			{
				if (nextVariable[previousReason + i] != 0)
				{
					// All four channels are reloaded for each pixel because the mask scaling
					// overwrites them.
					sf = (byte)((idList >> 24) & 0xff);
					rf = (byte)((idList >> 16) & 0xff);
					gf = (byte)((idList >> 8) & 0xff);
					bf = (byte)((idList) & 0xff);

					if (nextVariable[previousReason + i] < 255)
					{
						rf = (byte)((rf * nextVariable[previousReason + i] + 0xff) >> 8);
						gf = (byte)((gf * nextVariable[previousReason + i] + 0xff) >> 8);
						bf = (byte)((bf * nextVariable[previousReason + i] + 0xff) >> 8);
						sf = (byte)((sf * nextVariable[previousReason + i] + 0xff) >> 8);
					}

					if (sf != 0)
					{
						{
							sa = (byte)(((namesToken[idDisposed + i]) >> 24) & 0xff);
							rb = (byte)(((namesToken[idDisposed + i]) >> 16) & 0xff);
							gb = (byte)(((namesToken[idDisposed + i]) >> 8) & 0xff);
							bb = (byte)(((namesToken[idDisposed + i])) & 0xff);
							{
								rb = (byte)(rf + rb - ((((2 * (Math.Min(rf * sa, rb * sf)))) + 0xff) >> 8));
								gb = (byte)(gf + gb - ((((2 * (Math.Min(gf * sa, gb * sf)))) + 0xff) >> 8));
								bb = (byte)(bf + bb - ((((2 * (Math.Min(bf * sa, bb * sf)))) + 0xff) >> 8));
								sa = (byte)(sf + sa - ((sf * sa + 0xff) >> 8));
							}
							namesToken[idDisposed + i] = ((sa << 24) | (rb << 16) | (gb << 8) | bb);
						}
					}
				}
			}
		}

		/// <summary>
		/// RGBA byte form: four bytes per pixel in red, green, blue, alpha order, so pixel offsets
		/// step by 4 × i while the mask steps by i.
		/// </summary>
		internal override void DisconnectSymbol(byte[] namesToken, int idDisposed, int firstCategory, byte[] idList, int nextVariable, byte[] previousReason, int fontCount)
		{

			byte sa, rb, gb, bb, sf, rf, gf, bf;
			for (int i = 0; i < firstCategory; ++i)
			{
				if (previousReason[fontCount + i] != 0)
				{
					rf = idList[nextVariable + (4 * i) + 0];
					gf = idList[nextVariable + (4 * i) + 1];
					bf = idList[nextVariable + (4 * i) + 2];
					sf = idList[nextVariable + (4 * i) + 3];

					if (previousReason[fontCount + i] < 255)
					{
						rf = (byte)((rf * previousReason[fontCount + i] + 0xff) >> 8);
						gf = (byte)((gf * previousReason[fontCount + i] + 0xff) >> 8);
						bf = (byte)((bf * previousReason[fontCount + i] + 0xff) >> 8);
						sf = (byte)((sf * previousReason[fontCount + i] + 0xff) >> 8);
					}

					if (sf != 0)
					{
						{
							rb = namesToken[idDisposed + (4 * i) + 0];
							gb = namesToken[idDisposed + (4 * i) + 1];
							bb = namesToken[idDisposed + (4 * i) + 2];
							sa = namesToken[idDisposed + (4 * i) + 3];
							{
								rb = (byte)(rf + rb - ((((2 * (Math.Min(rf * sa, rb * sf)))) + 0xff) >> 8));
								gb = (byte)(gf + gb - ((((2 * (Math.Min(gf * sa, gb * sf)))) + 0xff) >> 8));
								bb = (byte)(bf + bb - ((((2 * (Math.Min(bf * sa, bb * sf)))) + 0xff) >> 8));
								sa = (byte)(sf + sa - ((sf * sa + 0xff) >> 8));
							}
							namesToken[idDisposed + (4 * i) + 0] = rb;
							namesToken[idDisposed + (4 * i) + 1] = gb;
							namesToken[idDisposed + (4 * i) + 2] = bb;
							namesToken[idDisposed + (4 * i) + 3] = sa;
						}
					}
				}
			}
		}

		/// <summary>
		/// Constant-colour RGBA byte form; the colour arrives as an ARGB int and is applied to red,
		/// green, blue, alpha bytes.
		/// </summary>
		internal override void DisconnectSymbol(byte[] namesToken, int idDisposed, int firstCategory, int idList, byte[] nextVariable, int previousReason)
		{

			byte sa, rb, gb, bb, sf, rf, gf, bf;
			for (int i = 0; i < firstCategory; ++i)
			{
				if (nextVariable[previousReason + i] != 0)
				{
					// Reloaded for each pixel because the previous pixel's mask scaling may have
					// changed these values.
					sf = (byte)((idList >> 24) & 0xff);
					rf = (byte)((idList >> 16) & 0xff);
					gf = (byte)((idList >> 8) & 0xff);
					bf = (byte)((idList) & 0xff);

					if (nextVariable[previousReason + i] < 255)
					{
						rf = (byte)((rf * nextVariable[previousReason + i] + 0xff) >> 8);
						gf = (byte)((gf * nextVariable[previousReason + i] + 0xff) >> 8);
						bf = (byte)((bf * nextVariable[previousReason + i] + 0xff) >> 8);
						sf = (byte)((sf * nextVariable[previousReason + i] + 0xff) >> 8);
					}

					if (sf != 0)
					{
						{
							rb = namesToken[idDisposed + (4 * i) + 0];
							gb = namesToken[idDisposed + (4 * i) + 1];
							bb = namesToken[idDisposed + (4 * i) + 2];
							sa = namesToken[idDisposed + (4 * i) + 3];
							{
								rb = (byte)(rf + rb - ((((2 * (Math.Min(rf * sa, rb * sf)))) + 0xff) >> 8));
								gb = (byte)(gf + gb - ((((2 * (Math.Min(gf * sa, gb * sf)))) + 0xff) >> 8));
								bb = (byte)(bf + bb - ((((2 * (Math.Min(bf * sa, bb * sf)))) + 0xff) >> 8));
								sa = (byte)(sf + sa - ((sf * sa + 0xff) >> 8));
							}
							namesToken[idDisposed + (4 * i) + 0] = rb;
							namesToken[idDisposed + (4 * i) + 1] = gb;
							namesToken[idDisposed + (4 * i) + 2] = bb;
							namesToken[idDisposed + (4 * i) + 3] = sa;
						}
					}
				}
			}
		}
	}
}
