/*
 * Composites spans of pixels into destination buffers in place, under a mask that holds one
 * coverage byte per pixel. ActivityFactory does an integer multiply blend for packed ARGB ints,
 * RGBA bytes, opaque RGB bytes, opaque gray bytes and gray-alpha byte pairs. ContextLayout does a
 * floating-point piecewise blend with square-root and cubic branches for ARGB ints and RGBA bytes.
 * Each format has one overload that reads a source array and one that uses a single packed color.
 * Every loop follows the same steps: skip pixels whose mask is 0, scale the source alpha by the
 * mask, skip again if that alpha is zero, then combine with the destination and write the result
 * back. The file also declares a plain holder of five doubles, three delegate signatures over the
 * PDF rendering graphics state, and a four-member enum.
 */
using System;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Integer multiply compositor. The int overloads read ARGB with alpha in bits 24-31. The byte
	/// overloads use R, G, B, A order, 3-byte opaque RGB, 1-byte opaque gray, or gray-alpha pairs.
	/// The mask always advances one byte per pixel, whatever the pixel width.
	/// </summary>
	internal class ActivityFactory : FileSettings
	{
		/// <summary>
		/// Holds no state; every overload works only on its arguments, so one instance can serve
		/// any number of calls.
		/// </summary>
		public ActivityFactory()
		{
		}

		/// <summary>
		/// Blends count packed ARGB source pixels into packed ARGB destination pixels. Both arrays
		/// hold one int per pixel, so dest, src and mask each need count entries past their
		/// offsets.
		/// </summary>
		internal override void OpenOutline(int[] dest, global::System.Int32 destOffset, global::System.Int32 count, global::System.Int32[] src, global::System.Int32 srcOffset, global::System.Byte[] mask, global::System.Int32 maskOffset)
		{
			// The unchecked block lets the narrowing (byte) casts truncate instead of throwing if
			// the project is built with overflow checking.
			unchecked
			{
				// Naming: _S is the raw source channel, _L is the source premultiplied by its
				// masked alpha, and _C is the destination premultiplied by its own alpha. r, g, b
				// and a first hold the destination and then the result.
				byte a, r, g, b, a_S, r_S, g_S, b_S, r_C, g_C, b_C, r_L, g_L, b_L;

				for(int i = 0; i < count; i++)
				{
					// A zero mask byte means no coverage, so the destination pixel is neither read
					// nor written.
					if(mask[maskOffset + i] != 0)
					{
						a_S = (byte)((src[srcOffset + i] >> 24) & 0xff);
						r_S = (byte)((src[srcOffset + i] >> 16) & 0xff);
						g_S = (byte)((src[srcOffset + i] >> 8) & 0xff);
						b_S = (byte)((src[srcOffset + i] >> 0) & 0xff);

						// (x * m + 255) >> 8 approximates x * m / 255. For example, a_S 255 with
						// mask 128 gives (32640 + 255) >> 8 = 128. At mask 255 the formula returns
						// x unchanged for every byte x, so this test only saves work.
						if(mask[maskOffset + i] < 255)
							a_S = (byte)((a_S * mask[maskOffset + i] + 0xff) >> 8);

						// A source that is fully transparent after masking leaves the destination
						// untouched.
						if(a_S != 0)
						{
							// Premultiply the source color by its masked alpha; red 200 at alpha
							// 128 gives (25600 + 255) >> 8 = 100.
							r_L = (byte)((r_S * a_S + 0xff) >> 8);
							g_L = (byte)((g_S * a_S + 0xff) >> 8);
							b_L = (byte)((b_S * a_S + 0xff) >> 8);

							a = (byte)((dest[destOffset + i] >> 24) & 0xff);
							r = (byte)((dest[destOffset + i] >> 16) & 0xff);
							g = (byte)((dest[destOffset + i] >> 8) & 0xff);
							b = (byte)((dest[destOffset + i] >> 0) & 0xff);

							// An empty destination simply takes the source color and masked alpha,
							// which skips the blend and the division below.
							if(a != 0)
							{
								r_C = (byte)((r * a + 0xff) >> 8);
								g_C = (byte)((g * a + 0xff) >> 8);
								b_C = (byte)((b * a + 0xff) >> 8);

								// For byte values x ^ 0xff equals 255 - x, so t1 and t2 are the
								// transparency of the source and of the destination.
								int t1 = a_S ^ 0xff;
								int t2 = a ^ 0xff;

								// Premultiplied multiply: Cs*Cb + Cs*(1 - ab) + Cb*(1 - as), in
								// 0..255 fixed point with >> 8 standing in for the divide by 255.
								// With an opaque destination t2 is 0, leaving the product plus the
								// backdrop seen through the source.
								r = (byte)((r_L * r_C + r_L * t2 + r_C * t1 + 0xff) >> 8);
								g = (byte)((g_L * g_C + g_L * t2 + g_C * t1 + 0xff) >> 8);
								b = (byte)((b_L * b_C + b_L * t2 + b_C * t1 + 0xff) >> 8);

								// Alpha union as + ab - as*ab. The subtracted term never exceeds
								// the smaller alpha, so the result is at least the larger alpha
								// and the divisions below never see zero; 128 and 128 give 256 -
								// 64 = 192.
								a = (byte)(a_S + a - ((a_S * a + 0xff) >> 8));
								// Undo the premultiplication; Math.Min clamps cases where rounding
								// pushes r * 255 / a past 255.
								r = (byte)System.Math.Min(0xff, r * 0xff / a);
								g = (byte)System.Math.Min(0xff, g * 0xff / a);
								b = (byte)System.Math.Min(0xff, b * 0xff / a);
							}
							else
							{
								r = r_S;
								g = g_S;
								b = b_S;
								a = a_S;
							}

							// Repack as ARGB. The shifted fields do not overlap, so + acts as a
							// bitwise OR even when alpha fills the sign bit.
							dest[destOffset + i] = (a << 24) + (r << 16) + (g << 8) + b;
						}
					}
				}
			} // unchecked
		}

		/// <summary>
		/// Same multiply as the array overload, but every covered pixel takes one ARGB color as its
		/// source instead of reading a source array.
		/// </summary>
		internal override void OpenOutline(int[] dest, global::System.Int32 destOffset, global::System.Int32 count, global::System.Int32 color, global::System.Byte[] mask, global::System.Int32 maskOffset)
		{
			unchecked
			{
				byte a, r, g, b, a_S, r_S, g_S, b_S, r_C, g_C, b_C, r_L, g_L, b_L;

				// The color channels are fixed for the whole span, so they are unpacked once,
				// before the loop.
				r_S = (byte)((color >> 16) & 0xff);
				g_S = (byte)((color >> 8) & 0xff);
				b_S = (byte)((color >> 0) & 0xff);

				for(int i = 0; i < count; i++)
				{
					if(mask[maskOffset + i] != 0)
					{
						// Alpha is reloaded from color for each pixel because the mask scaling
						// below overwrites a_S.
						a_S = (byte)((color >> 24) & 0xff);

						if(mask[maskOffset + i] < 255)
							a_S = (byte)((a_S * mask[maskOffset + i] + 0xff) >> 8);

						if(a_S != 0)
						{
							r_L = (byte)((r_S * a_S + 0xff) >> 8);
							g_L = (byte)((g_S * a_S + 0xff) >> 8);
							b_L = (byte)((b_S * a_S + 0xff) >> 8);

							a = (byte)((dest[destOffset + i] >> 24) & 0xff);
							r = (byte)((dest[destOffset + i] >> 16) & 0xff);
							g = (byte)((dest[destOffset + i] >> 8) & 0xff);
							b = (byte)((dest[destOffset + i] >> 0) & 0xff);

							if(a != 0)
							{
								r_C = (byte)((r * a + 0xff) >> 8);
								g_C = (byte)((g * a + 0xff) >> 8);
								b_C = (byte)((b * a + 0xff) >> 8);

								int t1 = a_S ^ 0xff;
								int t2 = a ^ 0xff;

								r = (byte)((r_L * r_C + r_L * t2 + r_C * t1 + 0xff) >> 8);
								g = (byte)((g_L * g_C + g_L * t2 + g_C * t1 + 0xff) >> 8);
								b = (byte)((b_L * b_C + b_L * t2 + b_C * t1 + 0xff) >> 8);

								a = (byte)(a_S + a - ((a_S * a + 0xff) >> 8));
								r = (byte)System.Math.Min(0xff, r * 0xff / a);
								g = (byte)System.Math.Min(0xff, g * 0xff / a);
								b = (byte)System.Math.Min(0xff, b * 0xff / a);
							}
							else
							{
								r = r_S;
								g = g_S;
								b = b_S;
								a = a_S;
							}

							dest[destOffset + i] = (a << 24) + (r << 16) + (g << 8) + b;
						}
					}
				}
			} // unchecked
		}

		/// <summary>
		/// RGBA byte version: four bytes per pixel in R, G, B, A order, so dest and src need 4 *
		/// count bytes past their offsets while mask still needs count bytes.
		/// </summary>
		internal override void OpenOutline(global::System.Byte[] dest, global::System.Int32 destOffset, global::System.Int32 count, global::System.Byte[] src, global::System.Int32 srcOffset, global::System.Byte[] mask, global::System.Int32 maskOffset)
		{
			unchecked
			{
				byte a, r, g, b, a_S, r_S, g_S, b_S, r_C, g_C, b_C, r_L, g_L, b_L;				

				for(int i = 0; i < count; i++)
				{
					if(mask[maskOffset + i] != 0)
					{
						// Source bytes are in R, G, B, A order, unlike the packed ints, which put
						// alpha on top.
						r_S = src[srcOffset + 4 * i + 0];
						g_S = src[srcOffset + 4 * i + 1];
						b_S = src[srcOffset + 4 * i + 2];
						a_S = src[srcOffset + 4 * i + 3];

						if(mask[maskOffset + i] < 255)
							a_S = (byte)((a_S * mask[maskOffset + i] + 0xff) >> 8);

						if(a_S != 0)
						{
							r_L = (byte)((r_S * a_S + 0xff) >> 8);
							g_L = (byte)((g_S * a_S + 0xff) >> 8);
							b_L = (byte)((b_S * a_S + 0xff) >> 8);

							r = dest[destOffset + 4 * i + 0];
							g = dest[destOffset + 4 * i + 1];
							b = dest[destOffset + 4 * i + 2];
							a = dest[destOffset + 4 * i + 3];

							// As in the int overloads, a transparent destination byte quad takes
							// the source unchanged.
							if(a != 0)
							{
								r_C = (byte)((r * a + 0xff) >> 8);
								g_C = (byte)((g * a + 0xff) >> 8);
								b_C = (byte)((b * a + 0xff) >> 8);

								int t1 = a_S ^ 0xff;
								int t2 = a ^ 0xff;

								r = (byte)((r_L * r_C + r_L * t2 + r_C * t1 + 0xff) >> 8);
								g = (byte)((g_L * g_C + g_L * t2 + g_C * t1 + 0xff) >> 8);
								b = (byte)((b_L * b_C + b_L * t2 + b_C * t1 + 0xff) >> 8);

								a = (byte)(a_S + a - ((a_S * a + 0xff) >> 8));
								r = (byte)System.Math.Min(0xff, r * 0xff / a);
								g = (byte)System.Math.Min(0xff, g * 0xff / a);
								b = (byte)System.Math.Min(0xff, b * 0xff / a);
							}
							else
							{
								r = r_S;
								g = g_S;
								b = b_S;
								a = a_S;
							}

							// Writes the unpremultiplied result back over the same four
							// destination bytes.
							dest[destOffset + 4 * i + 0] = r;
							dest[destOffset + 4 * i + 1] = g;
							dest[destOffset + 4 * i + 2] = b;
							dest[destOffset + 4 * i + 3] = a;
						}
					}
				}
			} // unchecked
		}

		/// <summary>
		/// RGBA byte destination blended with one packed ARGB color; channels come out of the int
		/// by shifting and go into the bytes in R, G, B, A order.
		/// </summary>
		internal override void OpenOutline(global::System.Byte[] dest, global::System.Int32 destOffset, global::System.Int32 count, global::System.Int32 color, global::System.Byte[] mask, global::System.Int32 maskOffset)
		{
			unchecked
			{
				byte a, r, g, b, a_S, r_S, g_S, b_S, r_C, g_C, b_C, r_L, g_L, b_L;

				r_S = (byte)((color >> 16) & 0xff);
				g_S = (byte)((color >> 8) & 0xff);
				b_S = (byte)((color >> 0) & 0xff);

				for(int i = 0; i < count; i++)
				{
					if(mask[maskOffset + i] != 0)
					{
						// Reset from color for each pixel, since masking rewrites a_S.
						a_S = (byte)((color >> 24) & 0xff);

						if(mask[maskOffset + i] < 255)
							a_S = (byte)((a_S * mask[maskOffset + i] + 0xff) >> 8);

						if(a_S != 0)
						{
							r_L = (byte)((r_S * a_S + 0xff) >> 8);
							g_L = (byte)((g_S * a_S + 0xff) >> 8);
							b_L = (byte)((b_S * a_S + 0xff) >> 8);

							r = dest[destOffset + 4 * i + 0];
							g = dest[destOffset + 4 * i + 1];
							b = dest[destOffset + 4 * i + 2];
							a = dest[destOffset + 4 * i + 3];

							if(a != 0)
							{
								r_C = (byte)((r * a + 0xff) >> 8);
								g_C = (byte)((g * a + 0xff) >> 8);
								b_C = (byte)((b * a + 0xff) >> 8);

								int t1 = a_S ^ 0xff;
								int t2 = a ^ 0xff;

								r = (byte)((r_L * r_C + r_L * t2 + r_C * t1 + 0xff) >> 8);
								g = (byte)((g_L * g_C + g_L * t2 + g_C * t1 + 0xff) >> 8);
								b = (byte)((b_L * b_C + b_L * t2 + b_C * t1 + 0xff) >> 8);

								a = (byte)(a_S + a - ((a_S * a + 0xff) >> 8));
								r = (byte)System.Math.Min(0xff, r * 0xff / a);
								g = (byte)System.Math.Min(0xff, g * 0xff / a);
								b = (byte)System.Math.Min(0xff, b * 0xff / a);
							}
							else
							{
								r = r_S;
								g = g_S;
								b = b_S;
								a = a_S;
							}

							dest[destOffset + 4 * i + 0] = r;
							dest[destOffset + 4 * i + 1] = g;
							dest[destOffset + 4 * i + 2] = b;
							dest[destOffset + 4 * i + 3] = a;
						}
					}
				}
			} // unchecked
		}

		/// <summary>
		/// Multiply into a 3-byte RGB destination with no alpha byte. The source is RGBA at four
		/// bytes per pixel, while dest advances only three bytes per pixel.
		/// </summary>
		internal override void NavigateMethod(global::System.Byte[] dest, global::System.Int32 destOffset, global::System.Int32 count, global::System.Byte[] src, global::System.Int32 srcOffset, global::System.Byte[] mask, global::System.Int32 maskOffset)
		{
			// With destination alpha fixed at 255, t2 below is 0. The destination therefore needs
			// neither premultiplying nor the final division by alpha.
			const byte a = 0xff;

			unchecked
			{
				byte r, g, b, r_S, g_S, b_S, r_C, g_C, b_C, r_L, g_L, b_L, a_S;				

				for(int i = 0; i < count; i++)
				{
					if(mask[maskOffset + i] != 0)
					{
						r_S = src[srcOffset + 4 * i + 0];
						g_S = src[srcOffset + 4 * i + 1];
						b_S = src[srcOffset + 4 * i + 2];
						a_S = src[srcOffset + 4 * i + 3];

						if(mask[maskOffset + i] < 255)
							a_S = (byte)((a_S * mask[maskOffset + i] + 0xff) >> 8);

						if(a_S != 0)
						{
							r_L = (byte)((r_S * a_S + 0xff) >> 8);
							g_L = (byte)((g_S * a_S + 0xff) >> 8);
							b_L = (byte)((b_S * a_S + 0xff) >> 8);

							r = dest[destOffset + 3 * i + 0];
							g = dest[destOffset + 3 * i + 1];
							b = dest[destOffset + 3 * i + 2];							

							// An opaque destination's premultiplied color equals its stored color.
							r_C = r;
							g_C = g;
							b_C = b;

							int t1 = a_S ^ 0xff;
							int t2 = a ^ 0xff;

							// With t2 at 0 this reduces to (Cs*Cb + Cb*(255 - as)) >> 8. For
							// example, source white at alpha 255 over backdrop 100 gives r_L 255
							// and (25500 + 255) >> 8 = 100, so the backdrop is unchanged.
							r = (byte)((r_L * r_C + r_L * t2 + r_C * t1 + 0xff) >> 8);
							g = (byte)((g_L * g_C + g_L * t2 + g_C * t1 + 0xff) >> 8);
							b = (byte)((b_L * b_C + b_L * t2 + b_C * t1 + 0xff) >> 8);
																												
							// Only the three color bytes are written; there is no alpha to update.
							dest[destOffset + 3 * i + 0] = r;
							dest[destOffset + 3 * i + 1] = g;
							dest[destOffset + 3 * i + 2] = b;
						}
					}
				}
			} // unchecked
		}

		/// <summary>
		/// Same opaque RGB multiply, taking one ARGB color as the source for every covered pixel.
		/// </summary>
		internal override void NavigateMethod(global::System.Byte[] dest, global::System.Int32 destOffset, global::System.Int32 count, global::System.Int32 color, global::System.Byte[] mask, global::System.Int32 maskOffset)
		{
			const byte a = 0xff;

			unchecked
			{
				byte r, g, b, r_S, g_S, b_S, r_C, g_C, b_C, r_L, g_L, b_L, a_S;

				// Unpacked once; only alpha changes from pixel to pixel.
				r_S = (byte)((color >> 16) & 0xff);
				g_S = (byte)((color >> 8) & 0xff);
				b_S = (byte)((color >> 0) & 0xff);

				for(int i = 0; i < count; i++)
				{
					if(mask[maskOffset + i] != 0)
					{
						a_S = (byte)((color >> 24) & 0xff);

						if(mask[maskOffset + i] < 255)
							a_S = (byte)((a_S * mask[maskOffset + i] + 0xff) >> 8);

						if(a_S != 0)
						{
							r_L = (byte)((r_S * a_S + 0xff) >> 8);
							g_L = (byte)((g_S * a_S + 0xff) >> 8);
							b_L = (byte)((b_S * a_S + 0xff) >> 8);

							r = dest[destOffset + 3 * i + 0];
							g = dest[destOffset + 3 * i + 1];
							b = dest[destOffset + 3 * i + 2];							
								
							r_C = r;
							g_C = g;
							b_C = b;

							int t1 = a_S ^ 0xff;
							int t2 = a ^ 0xff;

							r = (byte)((r_L * r_C + r_L * t2 + r_C * t1 + 0xff) >> 8);
							g = (byte)((g_L * g_C + g_L * t2 + g_C * t1 + 0xff) >> 8);
							b = (byte)((b_L * b_C + b_L * t2 + b_C * t1 + 0xff) >> 8);

							dest[destOffset + 3 * i + 0] = r;
							dest[destOffset + 3 * i + 1] = g;
							dest[destOffset + 3 * i + 2] = b;
						}
					}
				}
			} // unchecked
		}

		/// <summary>
		/// Multiply into a 1-byte gray destination treated as opaque. The source holds gray and
		/// alpha pairs, so src advances two bytes per pixel and dest one.
		/// </summary>
		internal override void FindTeltanex(global::System.Byte[] dest, global::System.Int32 destOffset, global::System.Int32 count, global::System.Byte[] src, global::System.Int32 srcOffset, global::System.Byte[] mask, global::System.Int32 maskOffset)
		{
			const byte a = 0xFF;

			unchecked
			{
				byte g, g_C, g_L;
				byte g_S, a_S;				

				for(int i = 0; i < count; i++)
				{
					if(mask[maskOffset + i] != 0)
					{
						// Each source pair stores gray first, then alpha.
						g_S = src[srcOffset + 2 * i + 0];
						a_S = src[srcOffset + 2 * i + 1];

						if(mask[maskOffset + i] < 255)
							a_S = (byte)((a_S * mask[maskOffset + i] + 0xff) >> 8);

						if(a_S != 0)
						{
							g_L = (byte)((g_S * a_S + 0xff) >> 8);
							
							g = dest[destOffset + i];
							
							g_C = g;
																					
							int t1 = a_S ^ 0xff;
							int t2 = a ^ 0xff;

							// Single-channel form of the opaque multiply: t2 is 0, so only the
							// product and the backdrop weighted by source transparency remain.
							g = (byte)((g_L * g_C + g_L * t2 + g_C * t1 + 0xff) >> 8);

							dest[destOffset + i] = g;
						}
					}

				}
			} // unchecked
		}

		/// <summary>
		/// Opaque gray multiply with a fixed color. Here gray comes from bits 0-7 and alpha from
		/// bits 8-15, not from the ARGB layout used by the other color overloads.
		/// </summary>
		internal override void FindTeltanex(
			global::System.Byte[] dest, global::System.Int32 destOffset, global::System.Int32 count,
			global::System.Int32 color, global::System.Byte[] mask, global::System.Int32 maskOffset)
		{
			const byte a = 0xff;

			unchecked
			{
				byte g, g_C, a_S, g_L;
				byte g_S = (byte)((color >> 0) & 0xff);

				for(int i = 0; i < count; i++)
				{
					if(mask[maskOffset + i] != 0)
					{
						// Alpha is read from bits 8-15 on every pixel, because masking overwrites
						// a_S.
						a_S = (byte)((color >> 8) & 0xff);

						if(mask[maskOffset + i] < 255)
							a_S = (byte)((a_S * mask[maskOffset + i] + 0xff) >> 8);

						if(a_S != 0)
						{
							g_L = (byte)((g_S * a_S + 0xff) >> 8);
							
							g = dest[destOffset + i];
							
							g_C = g;
																					
							int t1 = a_S ^ 0xff;
							int t2 = a ^ 0xff;

							g = (byte)((g_L * g_C + g_L * t2 + g_C * t1 + 0xff) >> 8);

							dest[destOffset + i] = g;
						}
					}
				}
			} // unchecked
		}

		/// <summary>
		/// Multiply into gray-alpha byte pairs. This is the two-byte counterpart of the RGBA
		/// overloads: same premultiply, blend, alpha union and division, on a single color channel.
		/// </summary>
		internal override void Rebuild(global::System.Byte[] dest, global::System.Int32 destOffset, global::System.Int32 count, global::System.Byte[] src, global::System.Int32 srcOffset, global::System.Byte[] mask, global::System.Int32 maskOffset)
		{
			unchecked
			{
				byte a, g, g_C, g_L, g_S, a_S;				

				for(int i = 0; i < count; i++)
				{
					if(mask[maskOffset + i] != 0)
					{
						g_S = src[srcOffset + 2 * i + 0];
						a_S = src[srcOffset + 2 * i + 1];

						if(mask[maskOffset + i] < 255)
							a_S = (byte)((a_S * mask[maskOffset + i] + 0xff) >> 8);

						if(a_S != 0)
						{
							g_L = (byte)((g_S * a_S + 0xff) >> 8);
							// The destination gray is premultiplied by its alpha, as in the RGBA overloads.
							g = dest[destOffset + 2 * i + 0];
							a = dest[destOffset + 2 * i + 1];
							// A transparent destination takes the source gray and masked alpha as
							// they are.
							if(a != 0)
							{
								g_C = (byte)((g * a + 0xff) >> 8);
																					
								int t1 = a_S ^ 0xff;
								int t2 = a ^ 0xff;

								g = (byte)((g_L * g_C + g_L * t2 + g_C * t1 + 0xff) >> 8);
								// Alpha union. It is at least max(a_S, a), and both are nonzero
								// here, so the division that follows has a nonzero divisor.
								a = (byte)(a_S + a - ((a_S * a + 0xff) >> 8));
								// Unpremultiply, clamping rounding overshoot to 255.
								g = (byte)System.Math.Min(0xff, g * 0xff / a);
							}
							else
							{
								g = g_S;
								a = a_S;
							}

							// Both bytes of the pair are rewritten, gray first and then alpha,
							// matching the read order.
							dest[destOffset + 2 * i + 0] = g;
							dest[destOffset + 2 * i + 1] = a;
						}
					}
				}
			} // unchecked
		}

		/// <summary>
		/// Gray-alpha destination blended with a fixed color whose gray is in bits 0-7 and alpha in
		/// bits 8-15.
		/// </summary>
		internal override void Rebuild(
			global::System.Byte[] dest, global::System.Int32 destOffset, global::System.Int32 count,
			global::System.Int32 color, global::System.Byte[] mask, global::System.Int32 maskOffset)
		{
			unchecked
			{
				byte a, g, g_C, g_L, a_S;				
				// Gray is fixed for the span; alpha is read inside the loop because masking
				// changes it.
				byte g_S = (byte)((color >> 0) & 0xff);

				for(int i = 0; i < count; i++)
				{
					if(mask[maskOffset + i] != 0)
					{
						a_S = (byte)((color >> 8) & 0xff);

						if(mask[maskOffset + i] < 255)
							a_S = (byte)((a_S * mask[maskOffset + i] + 0xff) >> 8);

						if(a_S != 0)
						{
							g_L = (byte)((g_S * a_S + 0xff) >> 8);
							g = dest[destOffset + 2 * i + 0];
							a = dest[destOffset + 2 * i + 1];
							if(a != 0)
							{
								g_C = (byte)((g * a + 0xff) >> 8);
																					
								int t1 = a_S ^ 0xff;
								int t2 = a ^ 0xff;

								g = (byte)((g_L * g_C + g_L * t2 + g_C * t1 + 0xff) >> 8);
								a = (byte)(a_S + a - ((a_S * a + 0xff) >> 8));
								g = (byte)System.Math.Min(0xff, g * 0xff / a);
							}
							else
							{
								g = g_S;
								a = a_S;
							}

							dest[destOffset + 2 * i + 0] = g;
							dest[destOffset + 2 * i + 1] = a;
						}
					}
				}
			} // unchecked
		}
	}

	/// <summary>
	/// Floating-point compositor for packed ARGB ints and RGBA bytes. Channels are scaled to 0..1,
	/// the source is weighted by mask coverage, the destination color is used as stored, and
	/// results are written back without dividing by alpha.
	/// </summary>
	internal class ContextLayout : FileSettings
	{
		
		/// <summary>
		/// Holds no state, so any instance gives the same results for the same arguments.
		/// </summary>
		public ContextLayout()
		{
		}
		
		/// <summary>
		/// Packed ARGB source over packed ARGB destination, one int per pixel in both arrays and
		/// one mask byte per pixel, computed in double precision.
		/// </summary>
		internal override void OpenOutline(
			global::System.Int32[] dest, global::System.Int32 destOffset, global::System.Int32 count,
			global::System.Int32[] src, global::System.Int32 srcOffset, global::System.Byte[] mask, global::System.Int32 maskOffset)
		{
			unchecked
			{
				byte a_S, r_S, g_S, b_S, a_C, r_C, g_C, b_C;
				
				for(int i = 0; i < count; i++)
				{
					if(mask[maskOffset + i] != 0)
					{
						a_S = (byte)((src[srcOffset + i] >> 24) & 0xff);
						r_S = (byte)((src[srcOffset + i] >> 16) & 0xff);
						g_S = (byte)((src[srcOffset + i] >> 8) & 0xff);
						b_S = (byte)((src[srcOffset + i] >> 0) & 0xff);

						// c is the mask coverage. Dividing by 65025 (255 * 255) maps channel times
						// coverage into 0..1, so r_L is the source color weighted by coverage
						// rather than by source alpha.
						double c = mask[maskOffset + i];
						double r_L = (r_S * c) / 65025.0;
						double g_L = (g_S * c) / 65025.0;
						double b_L = (b_S * c) / 65025.0;

						// q is source alpha times coverage in 0..1; when it is 0 the pixel is left
						// unchanged.
						double q = (a_S * c) / 65025.0;

						if(q > 0)
						{
							a_C = (byte)((dest[destOffset + i] >> 24) & 0xff);
							r_C = (byte)((dest[destOffset + i] >> 16) & 0xff);
							g_C = (byte)((dest[destOffset + i] >> 8) & 0xff);
							b_C = (byte)((dest[destOffset + i] >> 0) & 0xff);

							// Destination color scaled to 0..1 as stored, without multiplying by
							// its alpha.
							double r_B = ((double)r_C) / 0xff;
							double g_B = ((double)g_C) / 0xff;
							double b_B = ((double)b_C) / 0xff;

							// Destination alpha in 0..1, with 0 replaced by 1/255 so that the r_B
							// / q1 divisions below stay finite.
							double q1 = (a_C == 0 ? 0x01 : a_C) / (double)0xff;

							// This integer masked alpha feeds only the alpha union at the end; the
							// color branches use q.
							if(mask[maskOffset + i] < 255)
								a_S = (byte)((a_S * mask[maskOffset + i] + 0xff) >> 8);


							// Three branches on m = r_B / q1. When twice the source is below q,
							// the backdrop is darkened. Otherwise a cubic (3 - 8m) term handles
							// dark backdrops where 8 * r_B <= q1, and a square-root term handles
							// the rest. Each branch also adds the source seen through backdrop
							// transparency and the backdrop seen through source transparency.
							if(2 * r_L < q)
								r_B = r_B * (q + (1 - r_B / q1) * (2 * r_L - q)) + r_L * (1 - q1) + (r_B * (1 - q));
							else if(8 * r_B <= q1)
								r_B = r_B * (q + (1 - r_B / q1) * (2 * r_L - q) * (3 - 8 * r_B / q1)) + r_L * (1 - q1) + (r_B * (1 - q));
							else
								r_B = r_B * q + (Math.Sqrt(r_B / q1) * q1 - r_B) * (2 * r_L - q) + r_L * (1 - q1) + (r_B * (1 - q));

							// Green follows the same three branches as red.
							if(2 * g_L < q)
								g_B = g_B * (q + (1 - g_B / q1) * (2 * g_L - q)) + g_L * (1 - q1) + (g_B * (1 - q));
							else if(8 * g_B <= q1)
								g_B = g_B * (q + (1 - g_B / q1) * (2 * g_L - q) * (3 - 8 * g_B / q1)) + g_L * (1 - q1) + (g_B * (1 - q));
							else
								g_B = g_B * q + (Math.Sqrt(g_B / q1) * q1 - g_B) * (2 * g_L - q) + g_L * (1 - q1) + (g_B * (1 - q));

							// Blue follows the same three branches as red.
							if(2 * b_L < q)
								b_B = b_B * (q + (1 - b_B / q1) * (2 * b_L - q)) + b_L * (1 - q1) + (b_B * (1 - q));
							else if(8 * b_B <= q1)
								b_B = b_B * (q + (1 - b_B / q1) * (2 * b_L - q) * (3 - 8 * b_B / q1)) + b_L * (1 - q1) + (b_B * (1 - q));
							else
								b_B = b_B * q + (Math.Sqrt(b_B / q1) * q1 - b_B) * (2 * b_L - q) + b_L * (1 - q1) + (b_B * (1 - q));

							// Back to 0..255. Adding 0.5 before the truncating cast rounds to
							// nearest for in-range values; 0.5 gives 127.5 + 0.5 = 128.
							r_C = (byte)((r_B * 0xff) + 0.5);
							g_C = (byte)((g_B * 0xff) + 0.5);
							b_C = (byte)((b_B * 0xff) + 0.5);

							// Alpha union with the masked source alpha, using the same integer
							// formula as ActivityFactory; the colors are not divided by it.
							a_C = (byte)(a_S + a_C - ((a_S * a_C + 0xff) >> 8));

							// Repacked as ARGB; the fields do not overlap.
							dest[destOffset + i] = (a_C << 24) + (r_C << 16) + (g_C << 8) + b_C;
						}
					}
				}
			} // unchecked
		}

		/// <summary>
		/// Same blend with one ARGB color as the source. pn copies the color alpha for each pixel,
		/// so masking one pixel does not carry over to the next.
		/// </summary>
		internal override void OpenOutline(
			global::System.Int32[] dest, global::System.Int32 destOffset, global::System.Int32 count,
			global::System.Int32 color, global::System.Byte[] mask, global::System.Int32 maskOffset)
		{
			unchecked
			{
				byte a, r, g, b, a_C, r_C, g_C, b_C;

				byte a_S = (byte)((color >> 24) & 0xff);
				byte r_S = (byte)((color >> 16) & 0xff);
				byte g_S = (byte)((color >> 8) & 0xff);
				byte b_S = (byte)((color >> 0) & 0xff);

				for(int i = 0; i < count; i++)
				{
					if(mask[maskOffset + i] != 0)
					{
						byte pn = a_S;

						// Coverage-weighted color and alpha are computed before pn is masked, so q
						// uses the full color alpha times coverage.
						double r_L = (((double)r_S) * mask[maskOffset + i]) / 65025.0;
						double g_L = (((double)g_S) * mask[maskOffset + i]) / 65025.0;
						double b_L = (((double)b_S) * mask[maskOffset + i]) / 65025.0;
						double q = (((double)pn) * mask[maskOffset + i]) / 65025.0;

						if(q > 0)
						{
							a_C = (byte)((dest[destOffset + i] >> 24) & 0xff);
							r_C = (byte)((dest[destOffset + i] >> 16) & 0xff);
							g_C = (byte)((dest[destOffset + i] >> 8) & 0xff);
							b_C = (byte)((dest[destOffset + i] >> 0) & 0xff);

							double r_B = ((double)r_C) / 0xff;
							double g_B = ((double)g_C) / 0xff;
							double b_B = ((double)b_C) / 0xff;

							// Same zero-alpha guard as the array overload, keeping the divisions
							// by q1 finite.
							double q1 = (a_C == 0 ? 0x01 : a_C) / (double)0xff;

							// The masked pn feeds only the alpha union below.
							if(mask[maskOffset + i] < 255)
								pn = (byte)((pn * mask[maskOffset + i] + 0xff) >> 8);


							if(2 * r_L < q)
							{
								r_B = r_B * (q + (1 - r_B / q1) * (2 * r_L - q)) + r_L * (1 - q1) + (r_B * (1 - q));
							}
							else if(8 * r_B <= q1)
							{
								r_B = r_B * (q + (1 - r_B / q1) * (2 * r_L - q) * (3 - 8 * r_B / q1)) + r_L * (1 - q1) + (r_B * (1 - q));
							}

							else
							{
								r_B = r_B * q + (Math.Sqrt(r_B / q1) * q1 - r_B) * (2 * r_L - q) + r_L * (1 - q1) + (r_B * (1 - q));
							}


							if(2 * g_L < q)
							{
								g_B = g_B * (q + (1 - g_B / q1) * (2 * g_L - q)) + g_L * (1 - q1) + (g_B * (1 - q));
							}
							else if(8 * g_B <= q1)
							{
								g_B = g_B * (q + (1 - g_B / q1) * (2 * g_L - q) * (3 - 8 * g_B / q1)) + g_L * (1 - q1) + (g_B * (1 - q));
							}
							else
							{
								g_B = g_B * q + (Math.Sqrt(g_B / q1) * q1 - g_B) * (2 * g_L - q) + g_L * (1 - q1) + (g_B * (1 - q));
							}


							if(2 * b_L < q)
							{
								b_B = b_B * (q + (1 - b_B / q1) * (2 * b_L - q)) + b_L * (1 - q1) + (b_B * (1 - q));
							}
							else if(8 * b_B <= q1)
							{
								b_B = b_B * (q + (1 - b_B / q1) * (2 * b_L - q) * (3 - 8 * b_B / q1)) + b_L * (1 - q1) + (b_B * (1 - q));
							}

							else
							{
								b_B = b_B * q + (Math.Sqrt(b_B / q1) * q1 - b_B) * (2 * b_L - q) + b_L * (1 - q1) + (b_B * (1 - q));
							}


							r = (byte)((r_B * 0xff) + 0.5);
							g = (byte)((g_B * 0xff) + 0.5);
							b = (byte)((b_B * 0xff) + 0.5);
							// Alpha union of the masked color alpha and the destination alpha.
							a = (byte)(pn + a_C - ((pn * a_C + 0xff) >> 8));

							dest[destOffset + i] = (a << 24) + (r << 16) + (g << 8) + b;
						}
					}
				}
			} // unchecked
		}

		/// <summary>
		/// RGBA byte form of the packed array overload: four bytes per pixel in R, G, B, A order
		/// for both dest and src, one mask byte per pixel.
		/// </summary>
		internal override void OpenOutline(
			global::System.Byte[] dest, global::System.Int32 destOffset, global::System.Int32 count,
			global::System.Byte[] src, global::System.Int32 srcOffset, global::System.Byte[] mask, global::System.Int32 maskOffset)
		{
			unchecked
			{
				byte a, r, g, b, a_S, r_S, g_S, b_S;
				
				for(int i = 0; i < count; i++)
				{
					if(mask[maskOffset + i] != 0)
					{
						r_S = src[srcOffset + 4 * i + 0];
						g_S = src[srcOffset + 4 * i + 1];
						b_S = src[srcOffset + 4 * i + 2];
						a_S = src[srcOffset + 4 * i + 3];

						double c = mask[maskOffset + i];
						double r_L = (r_S * c) / 65025.0;
						double g_L = (g_S * c) / 65025.0;
						double b_L = (b_S * c) / 65025.0;

						double q = (a_S * c) / 65025.0;

						if(q > 0)
						{
							r = dest[destOffset + 4 * i + 0];
							g = dest[destOffset + 4 * i + 1];
							b = dest[destOffset + 4 * i + 2];
							a = dest[destOffset + 4 * i + 3];

							double r_B = ((double)r) / 0xff;
							double g_B = ((double)g) / 0xff;
							double b_B = ((double)b) / 0xff;

							// A destination alpha of 0 becomes 1/255 so the divisions stay finite.
							double q1 = (a == 0 ? 0x01 : a) / (double)0xff;

							if(mask[maskOffset + i] < 255)
								a_S = (byte)((a_S * mask[maskOffset + i] + 0xff) >> 8);


							if(2 * r_L < q)
								r_B = r_B * (q + (1 - r_B / q1) * (2 * r_L - q)) + r_L * (1 - q1) + (r_B * (1 - q));
							else if(8 * r_B <= q1)
								r_B = r_B * (q + (1 - r_B / q1) * (2 * r_L - q) * (3 - 8 * r_B / q1)) + r_L * (1 - q1) + (r_B * (1 - q));
							else
								r_B = r_B * q + (Math.Sqrt(r_B / q1) * q1 - r_B) * (2 * r_L - q) + r_L * (1 - q1) + (r_B * (1 - q));

							if(2 * g_L < q)
								g_B = g_B * (q + (1 - g_B / q1) * (2 * g_L - q)) + g_L * (1 - q1) + (g_B * (1 - q));
							else if(8 * g_B <= q1)
								g_B = g_B * (q + (1 - g_B / q1) * (2 * g_L - q) * (3 - 8 * g_B / q1)) + g_L * (1 - q1) + (g_B * (1 - q));
							else
								g_B = g_B * q + (Math.Sqrt(g_B / q1) * q1 - g_B) * (2 * g_L - q) + g_L * (1 - q1) + (g_B * (1 - q));

							if(2 * b_L < q)
								b_B = b_B * (q + (1 - b_B / q1) * (2 * b_L - q)) + b_L * (1 - q1) + (b_B * (1 - q));
							else if(8 * b_B <= q1)
								b_B = b_B * (q + (1 - b_B / q1) * (2 * b_L - q) * (3 - 8 * b_B / q1)) + b_L * (1 - q1) + (b_B * (1 - q));
							else
								b_B = b_B * q + (Math.Sqrt(b_B / q1) * q1 - b_B) * (2 * b_L - q) + b_L * (1 - q1) + (b_B * (1 - q));

							r = (byte)((r_B * 0xff) + 0.5);
							g = (byte)((g_B * 0xff) + 0.5);
							b = (byte)((b_B * 0xff) + 0.5);

							// Alpha union with the mask-scaled source alpha.
							a = (byte)(a_S + a - ((a_S * a + 0xff) >> 8));

							// Channels are written back in the order they were read.
							dest[destOffset + 4 * i + 0] = r;
							dest[destOffset + 4 * i + 1] = g;
							dest[destOffset + 4 * i + 2] = b;
							dest[destOffset + 4 * i + 3] = a;
						}
					}
				}
			} // unchecked
		}

		/// <summary>
		/// RGBA byte destination blended with one ARGB color using the floating-point branches.
		/// </summary>
		internal override void OpenOutline(
			global::System.Byte[] dest, global::System.Int32 destOffset, global::System.Int32 count,
			global::System.Int32 color, global::System.Byte[] mask, global::System.Int32 maskOffset)
		{
			unchecked
			{
				byte a, r, g, b, r_C, g_C, b_C, a_C;

				byte a_S = (byte)((color >> 24) & 0xff);
				byte r_S = (byte)((color >> 16) & 0xff);
				byte g_S = (byte)((color >> 8) & 0xff);				
				byte b_S = (byte)((color >> 0) & 0xff);

				for(int i = 0; i < count; i++)
				{
					if(mask[maskOffset + i] != 0)
					{
						// Restore the unmasked color alpha for this pixel.
						byte pn = a_S;

						double r_L = (((double)r_S) * mask[maskOffset + i]) / 65025.0;
						double g_L = (((double)g_S) * mask[maskOffset + i]) / 65025.0;
						double b_L = (((double)b_S) * mask[maskOffset + i]) / 65025.0;
						double q = (((double)pn) * mask[maskOffset + i]) / 65025.0;

						if(q > 0)
						{
							r_C = dest[destOffset + 4 * i + 0];
							g_C = dest[destOffset + 4 * i + 1];
							b_C = dest[destOffset + 4 * i + 2];
							a_C = dest[destOffset + 4 * i + 3];

							double r_B = ((double)r_C) / 0xff;
							double g_B = ((double)g_C) / 0xff;
							double b_B = ((double)b_C) / 0xff;

							double q1 = (a_C == 0 ? 0x01 : a_C) / (double)0xff;

							if(mask[maskOffset + i] < 255)
								pn = (byte)((pn * mask[maskOffset + i] + 0xff) >> 8);


							if(2 * r_L < q)
							{
								r_B = r_B * (q + (1 - r_B / q1) * (2 * r_L - q)) + r_L * (1 - q1) + (r_B * (1 - q));
							}
							else if(8 * r_B <= q1)
							{
								r_B = r_B * (q + (1 - r_B / q1) * (2 * r_L - q) * (3 - 8 * r_B / q1)) + r_L * (1 - q1) + (r_B * (1 - q));
							}

							else
							{
								r_B = r_B * q + (Math.Sqrt(r_B / q1) * q1 - r_B) * (2 * r_L - q) + r_L * (1 - q1) + (r_B * (1 - q));
							}


							if(2 * g_L < q)
							{
								g_B = g_B * (q + (1 - g_B / q1) * (2 * g_L - q)) + g_L * (1 - q1) + (g_B * (1 - q));
							}
							else if(8 * g_B <= q1)
							{
								g_B = g_B * (q + (1 - g_B / q1) * (2 * g_L - q) * (3 - 8 * g_B / q1)) + g_L * (1 - q1) + (g_B * (1 - q));
							}

							else
							{
								g_B = g_B * q + (Math.Sqrt(g_B / q1) * q1 - g_B) * (2 * g_L - q) + g_L * (1 - q1) + (g_B * (1 - q));
							}


							if(2 * b_L < q)
							{
								b_B = b_B * (q + (1 - b_B / q1) * (2 * b_L - q)) + b_L * (1 - q1) + (b_B * (1 - q));
							}
							else if(8 * b_B <= q1)
							{
								b_B = b_B * (q + (1 - b_B / q1) * (2 * b_L - q) * (3 - 8 * b_B / q1)) + b_L * (1 - q1) + (b_B * (1 - q));
							}

							else
							{
								b_B = b_B * q + (Math.Sqrt(b_B / q1) * q1 - b_B) * (2 * b_L - q) + b_L * (1 - q1) + (b_B * (1 - q));
							}


							r = (byte)((r_B * 0xff) + 0.5);
							g = (byte)((g_B * 0xff) + 0.5);
							b = (byte)((b_B * 0xff) + 0.5);
							// Alpha union with the masked color alpha.
							a = (byte)(pn + a_C - ((pn * a_C + 0xff) >> 8));

							dest[destOffset + 4 * i + 0] = r;
							dest[destOffset + 4 * i + 1] = g;
							dest[destOffset + 4 * i + 2] = b;
							dest[destOffset + 4 * i + 3] = a;
						}
					}
				}
			} // unchecked
		}
	}


	/// <summary>
	/// Holds five double fields and no behavior; code that uses it reads and writes the fields
	/// directly.
	/// </summary>
	internal class BuilderService
	{
		internal double f11;
		internal double f21;
		internal double f12;
		internal double f22;
		internal double tx;

		public BuilderService()
		{
		}
	}

	/// <summary>
	/// Callback signature taking a COS dictionary, a rendering graphics state and the isStroke
	/// flag.
	/// </summary>
	delegate void BitmapOptions(Core.Cos.PdfCosDictionary cosPattern, Rendering.PdfRenderingGraphicsState gs, bool isStroke);

	/// <summary>
	/// Callback signature taking only a rendering graphics state.
	/// </summary>
	delegate void CommandSerializer(Rendering.PdfRenderingGraphicsState gs);

	/// <summary>
	/// Callback signature taking an image and a rendering graphics state.
	/// </summary>
	delegate void FunctionManager(Rendering.Core.GraphicImage img, Rendering.PdfRenderingGraphicsState gs);

	/// <summary>
	/// Four members with implicit values 0 through 3 in declaration order.
	/// </summary>
	enum MenuAttribute
	{
		OptionsMethod,
		RankValue,
		OptionsSelection,
		ItemEntries
	}

	
}
