/*
 * Compositing kernels for several pixel layouts. Each method walks count pixels and takes one mask
 * byte per pixel. It leaves the destination untouched where the mask is zero, scales the source
 * alpha by the mask, and skips pixels whose alpha then becomes zero. Remaining pixels are
 * premultiplied and combined with the destination using 8-bit fixed-point products, where
 * (a*b+255)>>8 stands in for a*b/255. Overloads come in pairs: one reads a source array, the other
 * repeats a single packed colour. The pairs cover packed ARGB ints, four-byte RGBA, three-byte
 * RGB, and one-byte and two-byte destinations.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
	internal class ServerType : ResourceTable
	{
		public ServerType()
		{
		}

		/// <summary>
		/// Source and destination are packed ARGB ints with alpha in the top byte; src, dst and
		/// mask are all indexed by the same pixel offset i.
		/// </summary>
		internal override void EnableTextFile(int[] dst, int dstOffset, int count, int[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			byte destA, destR, destG, destB;
			byte srcA, srcR, srcG, srcB;
			byte sr, sg, sb;
			byte dr, dg, db;

			for (int i = 0; i < count; i++)
			{
				var maskOpacity = mask[maskOffset + i];

				if (maskOpacity != 0)
				{
					// Shifts pick bytes from the top down; the & 0xFF strips the sign extension
					// that >> gives when alpha is 128 or more.
					srcA = (byte)((src[srcOffset + i] >> 24) & 0xFF);	// A
					srcR = (byte)((src[srcOffset + i] >> 16) & 0xFF);
					srcG = (byte)((src[srcOffset + i] >> 8) & 0xFF);
					srcB = (byte)((src[srcOffset + i]) & 0xFF);

					// A full mask skips the scaling; otherwise srcA 200 with mask 128 becomes
					// (25600+255)>>8 = 100.
					if (maskOpacity < 255)
					{
						srcA = (byte)((srcA * maskOpacity + 255) >> 8);
					}

					if (srcA != 0)
					{
						// Premultiplies each channel: red 200 at alpha 128 gives (25600+255)>>8 =
						// 100.
						sr = (byte)((srcR * srcA + 255) >> 8);
						sg = (byte)((srcG * srcA + 255) >> 8);
						sb = (byte)((srcB * srcA + 255) >> 8);

						destA = (byte)((dst[dstOffset + i] >> 24) & 0xFF);	// A
						destR = (byte)((dst[dstOffset + i] >> 16) & 0xFF);
						destG = (byte)((dst[dstOffset + i] >> 8) & 0xFF);
						destB = (byte)((dst[dstOffset + i]) & 0xFF);

						// A transparent destination takes the source unchanged and
						// unpremultiplied, matching the form the other branch stores.
						if (destA != 0)
						{
							dr = (byte)((destR * destA + 255) >> 8);
							dg = (byte)((destG * destA + 255) >> 8);
							db = (byte)((destB * destA + 255) >> 8);

							var inv_sa = (byte)(255 - srcA);
							var inv_da = (byte)(255 - destA);

							// Combined alpha is a+b-ab: two alphas of 128 give 256-64 = 192. The
							// subtracted term never exceeds the smaller alpha, so the result is at
							// least the larger one, fits a byte and is never zero.
							destA = (byte)((srcA + destA) - ((srcA * destA + 255) >> 8));
							// This is source-over on premultiplied values, and the result is
							// unpremultiplied by the new alpha so that it is stored in the same
							// form as the other branch. Each product is at most 255*255, so the sum
							// fits in an int before the shift.
							destR = (byte)(((sr * dr) + (sr * inv_da) + (dr * inv_sa) + 255) >> 8);
							destG = (byte)(((sg * dg) + (sg * inv_da) + (dg * inv_sa) + 255) >> 8);
							destB = (byte)(((sb * db) + (sb * inv_da) + (db * inv_sa) + 255) >> 8);
							// destA cannot be zero here, by the bound above; Math.Min caps results
							// that would pass 255 before the byte cast.
							destR = (byte)Math.Min(255, destR * 255 / destA);
							destG = (byte)Math.Min(255, destG * 255 / destA);
							destB = (byte)Math.Min(255, destB * 255 / destA);
						}
						else
						{
							destA = srcA;
							destR = srcR;
							destG = srcG;
							destB = srcB;
						}

						// Writing alpha 128 or more sets the int's sign bit, which the masked
						// reads above undo.
						dst[dstOffset + i] = (destA << 24) + (destR << 16) + (destG << 8) + destB;
					}
				}
			}
		}

		/// <summary>
		/// Same blend with one packed ARGB colour for every pixel; the colour channels are unpacked
		/// once, before the loop.
		/// </summary>
		internal override void EnableTextFile(int[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destA, destR, destG, destB;
			var srcR = (byte)((color >> 16) & 0xFF);
			var srcG = (byte)((color >> 8) & 0xFF);
			var srcB = (byte)(color & 0xFF);
			byte sr, sg, sb;
			byte dr, dg, db;

			for (int i = 0; i < count; i++)
			{
				var maskOpacity = mask[maskOffset + i];

				if (maskOpacity != 0)
				{
					// srcA is re-read for each pixel because the mask scaling overwrites it.
					var srcA = (byte)((color >> 24) & 0xFF);	// A

					if (maskOpacity < 255)
					{
						srcA = (byte)((srcA * maskOpacity + 255) >> 8);
					}

					if (srcA != 0)
					{
						sr = (byte)((srcR * srcA + 255) >> 8);
						sg = (byte)((srcG * srcA + 255) >> 8);
						sb = (byte)((srcB * srcA + 255) >> 8);

						destA = (byte)((dst[dstOffset + i] >> 24) & 0xFF);	// A
						destR = (byte)((dst[dstOffset + i] >> 16) & 0xFF);
						destG = (byte)((dst[dstOffset + i] >> 8) & 0xFF);
						destB = (byte)((dst[dstOffset + i]) & 0xFF);

						if (destA != 0)
						{
							dr = (byte)((destR * destA + 255) >> 8);
							dg = (byte)((destG * destA + 255) >> 8);
							db = (byte)((destB * destA + 255) >> 8);

							var inv_sa = (byte)(255 - srcA);
							var inv_da = (byte)(255 - destA);

							destA = (byte)((srcA + destA) - ((srcA * destA + 255) >> 8));
							destR = (byte)(((sr * dr) + (sr * inv_da) + (dr * inv_sa) + 255) >> 8);
							destG = (byte)(((sg * dg) + (sg * inv_da) + (dg * inv_sa) + 255) >> 8);
							destB = (byte)(((sb * db) + (sb * inv_da) + (db * inv_sa) + 255) >> 8);
							destR = (byte)Math.Min(255, destR * 255 / destA);
							destG = (byte)Math.Min(255, destG * 255 / destA);
							destB = (byte)Math.Min(255, destB * 255 / destA);
						}
						else
						{
							destA = srcA;
							destR = srcR;
							destG = srcG;
							destB = srcB;
						}

						dst[dstOffset + i] = (destA << 24) + (destR << 16) + (destG << 8) + destB;
					}
				}
			}
		}

		/// <summary>
		/// Bytes run R, G, B, A at four per pixel for both src and dst, while the mask advances one
		/// byte per pixel.
		/// </summary>
		internal override void EnableTextFile(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			byte destA, destR, destG, destB;
			byte srcA, srcR, srcG, srcB;
			byte sr, sg, sb;
			byte dr, dg, db;

			for (int i = 0; i < count; i++)
			{
				var maskOpacity = mask[maskOffset + i];

				if (maskOpacity != 0)
				{
					// Alpha is the fourth byte here, unlike the top byte of the packed int forms.
					srcR = src[srcOffset + 4 * i];
					srcG = src[srcOffset + 4 * i + 1];
					srcB = src[srcOffset + 4 * i + 2];
					srcA = src[srcOffset + 4 * i + 3];		// A

					if (maskOpacity < 255)
					{
						srcA = (byte)((srcA * maskOpacity + 255) >> 8);
					}

					if (srcA != 0)
					{
						sr = (byte)((srcR * srcA + 255) >> 8);
						sg = (byte)((srcG * srcA + 255) >> 8);
						sb = (byte)((srcB * srcA + 255) >> 8);

						destR = dst[dstOffset + 4 * i];
						destG = dst[dstOffset + 4 * i + 1];
						destB = dst[dstOffset + 4 * i + 2];
						destA = dst[dstOffset + 4 * i + 3];	// A

						if (destA != 0)
						{
							dr = (byte)((destR * destA + 255) >> 8);
							dg = (byte)((destG * destA + 255) >> 8);
							db = (byte)((destB * destA + 255) >> 8);

							var inv_sa = (byte)(255 - srcA);
							var inv_da = (byte)(255 - destA);

							destA = (byte)((srcA + destA) - ((srcA * destA + 255) >> 8));
							destR = (byte)(((sr * dr) + (sr * inv_da) + (dr * inv_sa) + 255) >> 8);
							destG = (byte)(((sg * dg) + (sg * inv_da) + (dg * inv_sa) + 255) >> 8);
							destB = (byte)(((sb * db) + (sb * inv_da) + (db * inv_sa) + 255) >> 8);
							// destA is non-zero here by the same bound as in the packed-int blend.
							destR = (byte)Math.Min(255, destR * 255 / destA);
							destG = (byte)Math.Min(255, destG * 255 / destA);
							destB = (byte)Math.Min(255, destB * 255 / destA);
						}
						else
						{
							destA = srcA;
							destR = srcR;
							destG = srcG;
							destB = srcB;
						}

						dst[dstOffset + 4 * i] = destR;
						dst[dstOffset + 4 * i + 1] = destG;
						dst[dstOffset + 4 * i + 2] = destB;
						dst[dstOffset + 4 * i + 3] = destA;
					}
				}
			}
		}

		/// <summary>
		/// Solid-colour form of the RGBA byte blend: the colour is packed ARGB, but the destination
		/// bytes stay in R, G, B, A order.
		/// </summary>
		internal override void EnableTextFile(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destA, destR, destG, destB;
			var srcR = (byte)((color >> 16) & 0xFF);
			var srcG = (byte)((color >> 8) & 0xFF);
			var srcB = (byte)(color & 0xFF);
			byte sr, sg, sb;
			byte dr, dg, db;

			for (int i = 0; i < count; i++)
			{
				var maskOpacity = mask[maskOffset + i];

				if (maskOpacity != 0)
				{
					var srcA = (byte)((color >> 24) & 0xFF);		// A

					if (maskOpacity < 255)
					{
						srcA = (byte)((srcA * maskOpacity + 255) >> 8);
					}

					if (srcA != 0)
					{
						sr = (byte)((srcR * srcA + 255) >> 8);
						sg = (byte)((srcG * srcA + 255) >> 8);
						sb = (byte)((srcB * srcA + 255) >> 8);

						destR = dst[dstOffset + 4 * i];
						destG = dst[dstOffset + 4 * i + 1];
						destB = dst[dstOffset + 4 * i + 2];
						destA = dst[dstOffset + 4 * i + 3];	// A

						if (destA != 0)
						{
							dr = (byte)((destR * destA + 255) >> 8);
							dg = (byte)((destG * destA + 255) >> 8);
							db = (byte)((destB * destA + 255) >> 8);

							var inv_sa = (byte)(255 - srcA);
							var inv_da = (byte)(255 - destA);

							destA = (byte)((srcA + destA) - ((srcA * destA + 255) >> 8));
							destR = (byte)(((sr * dr) + (sr * inv_da) + (dr * inv_sa) + 255) >> 8);
							destG = (byte)(((sg * dg) + (sg * inv_da) + (dg * inv_sa) + 255) >> 8);
							destB = (byte)(((sb * db) + (sb * inv_da) + (db * inv_sa) + 255) >> 8);
							destR = (byte)Math.Min(255, destR * 255 / destA);
							destG = (byte)Math.Min(255, destG * 255 / destA);
							destB = (byte)Math.Min(255, destB * 255 / destA);
						}
						else
						{
							destA = srcA;
							destR = srcR;
							destG = srcG;
							destB = srcB;
						}

						dst[dstOffset + 4 * i] = destR;
						dst[dstOffset + 4 * i + 1] = destG;
						dst[dstOffset + 4 * i + 2] = destB;
						dst[dstOffset + 4 * i + 3] = destA;
					}
				}
			}
		}

		/// <summary>
		/// Blends RGBA source pixels onto a three-byte RGB destination that has no alpha and is
		/// treated as opaque.
		/// </summary>
		internal override void SaveQueue(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			byte destR, destG, destB;
			byte srcA, srcR, srcG, srcB;
			byte sr, sg, sb;
			// With destination alpha fixed at 255, inv_da is 0, so the sr*inv_da term drops out
			// and no unpremultiply step follows.
			byte dA = 255;
			byte dr, dg, db;

			for (int i = 0; i < count; i++)
			{
				var maskOpacity = mask[maskOffset + i];

				if (maskOpacity != 0)
				{
					srcR = src[srcOffset + 4 * i];
					srcG = src[srcOffset + 4 * i + 1];
					srcB = src[srcOffset + 4 * i + 2];
					srcA = src[srcOffset + 4 * i + 3];		// A

					if (maskOpacity < 255)
					{
						srcA = (byte)((srcA * maskOpacity + 255) >> 8);
					}

					if (srcA != 0)
					{
						sr = (byte)((srcR * srcA + 255) >> 8);
						sg = (byte)((srcG * srcA + 255) >> 8);
						sb = (byte)((srcB * srcA + 255) >> 8);

						destR = dst[dstOffset + 3 * i];		// R
						destG = dst[dstOffset + 3 * i + 1];	// G
						destB = dst[dstOffset + 3 * i + 2];	// B

						// Destination colour is used as stored, since premultiplying at full alpha
						// would not change it.
						dr = destR;
						dg = destG;
						db = destB;

						var inv_sa = (byte)(255 - srcA);
						var inv_da = (byte)(255 - dA);

						// Example: sr 100, dr 200 and srcA 128 (inv_sa 127) give
						// (20000+25400+255)>>8 = 178.
						destR = (byte)(((sr * dr) + (sr * inv_da) + (dr * inv_sa) + 255) >> 8);
						destG = (byte)(((sg * dg) + (sg * inv_da) + (dg * inv_sa) + 255) >> 8);
						destB = (byte)(((sb * db) + (sb * inv_da) + (db * inv_sa) + 255) >> 8);

						dst[dstOffset + 3 * i] = destR;		// R
						dst[dstOffset + 3 * i + 1] = destG;	// G
						dst[dstOffset + 3 * i + 2] = destB;	// B
					}
				}
			}
		}

		/// <summary>
		/// Solid-colour form of the RGB blend; the colour is packed ARGB and its alpha is re-read
		/// per pixel.
		/// </summary>
		internal override void SaveQueue(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destR, destG, destB;
			byte dA = 255;
			var srcR = (byte)((color >> 16) & 0xFF);
			var srcG = (byte)((color >> 8) & 0xFF);
			var srcB = (byte)(color & 0xFF);
			byte sr, sg, sb;

			byte dr, dg, db;

			for (int i = 0; i < count; i++)
			{
				var maskOpacity = mask[maskOffset + i];

				if (maskOpacity != 0)
				{
					var srcA = (byte)((color >> 24) & 0xFF);	// A

					if (maskOpacity < 255)
					{
						srcA = (byte)((srcA * maskOpacity + 255) >> 8);
					}

					if (srcA != 0)
					{
						sr = (byte)((srcR * srcA + 255) >> 8);
						sg = (byte)((srcG * srcA + 255) >> 8);
						sb = (byte)((srcB * srcA + 255) >> 8);

						// Three bytes per pixel, so the destination index steps by 3*i while a
						// source array would step by 4*i.
						destR = dst[dstOffset + 3 * i];		// R
						destG = dst[dstOffset + 3 * i + 1];	// G
						destB = dst[dstOffset + 3 * i + 2];	// B

						dr = destR;
						dg = destG;
						db = destB;

						var inv_sa = (byte)(255 - srcA);
						var inv_da = (byte)(255 - dA);

						destR = (byte)(((sr * dr) + (sr * inv_da) + (dr * inv_sa) + 255) >> 8);
						destG = (byte)(((sg * dg) + (sg * inv_da) + (dg * inv_sa) + 255) >> 8);
						destB = (byte)(((sb * db) + (sb * inv_da) + (db * inv_sa) + 255) >> 8);

						dst[dstOffset + 3 * i] = destR;		// R
						dst[dstOffset + 3 * i + 1] = destG;	// G
						dst[dstOffset + 3 * i + 2] = destB;	// B
					}
				}
			}
		}

		/// <summary>
		/// Each source pixel has two bytes, labelled Alpha then Mask. The Mask byte is scaled by
		/// the mask opacity and gates the pixel, and its product with the Alpha byte is blended
		/// into the one-byte destination.
		/// </summary>
		internal override void DeleteMenu(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			byte dest;
			byte srcA, srcB, sa, da;
			// The destination is treated as opaque, so inv_da is 0 and only the sa*da and
			// da*inv_sa terms remain.
			byte dA = 255;

			for (int i = 0; i < count; i++)
			{
				var maskOpacity = mask[maskOffset + i];

				if (maskOpacity != 0)
				{
					srcB = src[srcOffset + 2 * i];			// Alpha
					srcA = src[srcOffset + 2 * i + 1];		// Mask

					if (maskOpacity < 255)
					{
						srcA = (byte)((srcA * maskOpacity + 255) >> 8);
					}

					if (srcA != 0)
					{
						// The Alpha byte is weighted by the masked Mask byte: 255 and 128 give
						// 128.
						sa = (byte)((srcB * srcA + 255) >> 8);

						dest = dst[dstOffset + i];		// A
						da = dest;

						var inv_sa = (byte)(255 - srcA);
						var inv_da = (byte)(255 - dA);
						dest = (byte)(((sa * da) + (sa * inv_da) + (da * inv_sa) + 255) >> 8);

						dst[dstOffset + i] = dest;
					}
				}
			}
		}

		/// <summary>
		/// Solid form: the colour's low byte supplies the Alpha value and the next byte the Mask
		/// value, in place of the two source bytes.
		/// </summary>
		internal override void DeleteMenu(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dest;
			byte dA = 255;
			var srcB = (byte)(color & 0xFF);
			byte srcA, sa;
			var da = dA;

			for (int i = 0; i < count; i++)
			{
				var maskOpacity = mask[maskOffset + i];

				if (maskOpacity != 0)
				{
					// The Mask value is re-read for each pixel because the mask scaling overwrites
					// it.
					srcA = (byte)((color >> 8) & 0xFF);		// Mask

					if (maskOpacity < 255)
					{
						srcA = (byte)((srcA * maskOpacity + 255) >> 8);
					}

					if (srcA != 0)
					{
						sa = (byte)((srcB * srcA + 255) >> 8);

						dest = dst[dstOffset + i];		// A
						da = dest;

						var inv_sa = (byte)(255 - srcA);
						var inv_da = (byte)(255 - dA);
						dest = (byte)((((sa * da) + (sa * inv_da) + (da * inv_sa)) + 255) >> 8);

						dst[dstOffset + i] = dest;
					}
				}
			}
		}

		/// <summary>
		/// Two-byte destination per pixel, value then alpha, fed by the same two-byte source layout
		/// as DeleteMenu; unlike the one-byte form, the destination alpha is read and updated.
		/// </summary>
		internal override void FindCondition(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			byte destA, destR;
			byte srcA, srcB, sa;
			byte dr;

			for (int i = 0; i < count; i++)
			{
				var maskOpacity = mask[maskOffset + i];

				if (maskOpacity != 0)
				{
					srcB = src[srcOffset + 2 * i];			// Alpha
					srcA = src[srcOffset + 2 * i + 1];		// Mask

					if (maskOpacity < 255)
					{
						srcA = (byte)((srcA * maskOpacity + 255) >> 8);
					}

					if (srcA != 0)
					{
						sa = (byte)((srcB * srcA + 255) >> 8);

						destR = dst[dstOffset + 2 * i];		// Pixel
						destA = dst[dstOffset + 2 * i + 1];	// Alpha
						dr = destR;

						var inv_sa = (byte)(255 - srcA);
						var inv_da = (byte)(255 - destA);

						// The value uses the stored destination alpha, so inv_da is no longer
						// zero; the alpha follows the same a+b-ab rule as the packed blends.
						destR = (byte)(((sa * dr) + (sa * inv_da) + (dr * inv_sa) + 255) >> 8);
						destA = (byte)((srcA + destA) - ((srcA * destA + 255) >> 8));

						dst[dstOffset + 2 * i] = destR;
						dst[dstOffset + 2 * i + 1] = destA;
					}
				}
			}
		}

		/// <summary>
		/// Solid form of the two-byte blend, taking Alpha from the colour's low byte and Mask from
		/// the next.
		/// </summary>
		internal override void FindCondition(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destA, destR;
			var srcB = (byte)(color & 0xFF);
			byte srcA, sa;
			byte dr;

			for (int i = 0; i < count; i++)
			{
				var maskOpacity = mask[maskOffset + i];

				if (maskOpacity != 0)
				{
					srcA = (byte)((color >> 8) & 0xFF);		// Mask

					if (maskOpacity < 255)
					{
						srcA = (byte)((srcA * maskOpacity + 255) >> 8);
					}

					if (srcA != 0)
					{
						sa = (byte)((srcB * srcA + 255) >> 8);

						destR = dst[dstOffset + 2 * i];		// Pixel
						destA = dst[dstOffset + 2 * i + 1];	// Alpha
						dr = destR;

						var inv_sa = (byte)(255 - srcA);
						var inv_da = (byte)(255 - destA);

						destR = (byte)(((sa * dr) + (sa * inv_da) + (dr * inv_sa) + 255) >> 8);
						destA = (byte)((srcA + destA) - ((srcA * destA + 255) >> 8));

						dst[dstOffset + 2 * i] = destR;
						dst[dstOffset + 2 * i + 1] = destA;
					}
				}
			}
		}
	}
}
