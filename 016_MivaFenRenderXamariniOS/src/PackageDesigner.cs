/*
 * Hard-lights a colour onto runs of pixels under a per-pixel byte mask, with a pair of overloads
 * for each of four layouts: packed 32-bit ints with alpha in the top byte, 4-byte pixels with
 * alpha last, 3-byte pixels treated as opaque, and 1-byte single-channel pixels. In each pair, the
 * first overload reads a source pixel for every destination pixel from a parallel array at its own
 * offset. The second overload blends one packed colour onto every pixel. Each pixel i reads
 * mask[offset + i]: zero skips it, 255 uses the source as is, and any other value scales the
 * source first. Destinations are overwritten in place, and no state is kept between calls.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Hard-light blend over premultiplied pixels. As in difference, a partial mask scales the
	/// source alpha and colour channels alike, so the source stays premultiplied against the
	/// masked alpha.
	/// </summary>
	class PackageDesigner : ViewTable
	{
		public PackageDesigner()
		{
		}

		/// <summary>
		/// Blends filterInitialized packed ints from parentQuery (starting at optionsCollection)
		/// onto sessionCount (starting at activePath), masked by parentFilter from logToken. The
		/// src_* variables hold the destination pixel, while cS, f, g and h hold the source alpha,
		/// red, green and blue.
		/// </summary>
		internal override void PrintTeltanex(int[] sessionCount, int activePath, int filterInitialized, int[] parentQuery, int optionsCollection, byte[] parentFilter, int logToken)
		{
			byte src_r, src_g, src_b, src_a;
			byte cS, f, g, h;
			for (int i = 0; i < filterInitialized; i++)
			{
				if (parentFilter[logToken + i] != 0)
				{
					// Alpha is in bits 24-31, followed by red, green and blue in descending bytes.
					cS = (byte)((parentQuery[optionsCollection + i] >> 24) & 0xFF);
					f = (byte)((parentQuery[optionsCollection + i] >> 16) & 0xFF);
					g = (byte)((parentQuery[optionsCollection + i] >> 8) & 0xFF);
					h = (byte)((parentQuery[optionsCollection + i]) & 0xFF);
					if (parentFilter[logToken + i] < 255)
					{
						// (x * m + 255) >> 8 approximates x * m / 255 without a division: x = 200,
						// m = 128 gives 25855 >> 8 = 100. With m = 255 every value would come out
						// unchanged, so that case is skipped.
						cS = (byte)((cS * parentFilter[logToken + i] + 255) >> 8);
						f = (byte)((f * parentFilter[logToken + i] + 255) >> 8);
						g = (byte)((g * parentFilter[logToken + i] + 255) >> 8);
						h = (byte)((h * parentFilter[logToken + i] + 255) >> 8);
					}
					// A source whose alpha is zero after masking cannot change the destination, so
					// both the read and the write are skipped.
					if (cS != 0)
					{
						src_a = (byte)((sessionCount[activePath + i] >> 24) & 0xFF);
						src_r = (byte)((sessionCount[activePath + i] >> 16) & 0xFF);
						src_g = (byte)((sessionCount[activePath + i] >> 8) & 0xFF);
						src_b = (byte)((sessionCount[activePath + i]) & 0xFF);

						// Id and IA are the inverse destination and source alphas. cd is Sa*Da at
						// 16-bit scale and is used only by the screen branch.
						byte Id = (byte)(255 - src_a);
						byte IA = (byte)(255 - cS);
						int cd = cS * src_a;

						// Premultiplied hard light per channel. When 2*Sc < Sa the multiply branch
						// 2*Sc*Dc applies; otherwise the screen branch Sa*Da - 2*(Da-Dc)*(Sa-Sc)
						// applies. Both branches add Sc*(1-Da) + Dc*(1-Sa) and shift by 8 to
						// return to byte scale. Opaque example: Sc=64, Dc=100 gives 12800 >> 8 =
						// 50; Sc=200, Dc=100 gives 65025 - 17050 + 255 = 48230 >> 8 = 188.
						src_r = (byte)((((2 * f < cS ? 2 * f * src_r + f * Id + src_r * IA
							: cd - 2 * (src_a - src_r) * (cS - f) + f * Id + src_r * IA + 255)) >> 8));
						src_g = (byte)((((2 * g < cS ? 2 * g * src_g + g * Id + src_g * IA
							: cd - 2 * (src_a - src_g) * (cS - g) + g * Id + src_g * IA + 255)) >> 8));
						src_b = (byte)((((2 * h < cS ? 2 * h * src_b + h * Id + src_b * IA
							: cd - 2 * (src_a - src_b) * (cS - h) + h * Id + src_b * IA + 255)) >> 8));
						// Source-over alpha Sa + Da - Sa*Da/255: Sa = Da = 128 gives 256 - 64 =
						// 192.
						src_a = (byte)((cS + src_a - ((cS * src_a + 255) >> 8)));
						// The pixel is repacked in the same layout. When alpha is 128 or more the
						// int is negative, but it carries the same bit pattern.
						sessionCount[activePath + i] = ((src_a << 24) + (src_r << 16) + (src_g << 8) + src_b);
					}
				}
			}
		}

		/// <summary>
		/// Same blend, but the single packed colour parentQuery is used for every pixel, with
		/// optionsCollection from parentFilter as the mask. The colour is unpacked again on each
		/// pixel because masking overwrites the unpacked bytes.
		/// </summary>
		internal override void PrintTeltanex(int[] sessionCount, int activePath, int filterInitialized, int parentQuery, byte[] optionsCollection, int parentFilter)
		{
			byte src_r, src_g, src_b, src_a;
			byte B_o, cB_o, b, H;
			for (int i = 0; i < filterInitialized; i++)
			{
				if (optionsCollection[parentFilter + i] != 0)
				{
					B_o = (byte)((parentQuery >> 24) & 0xFF);
					cB_o = (byte)((parentQuery >> 16) & 0xFF);
					b = (byte)((parentQuery >> 8) & 0xFF);
					H = (byte)((parentQuery) & 0xFF);
					if (optionsCollection[parentFilter + i] < 255)
					{
						B_o = (byte)((B_o * optionsCollection[parentFilter + i] + 255) >> 8);
						cB_o = (byte)((cB_o * optionsCollection[parentFilter + i] + 255) >> 8);
						b = (byte)((b * optionsCollection[parentFilter + i] + 255) >> 8);
						H = (byte)((H * optionsCollection[parentFilter + i] + 255) >> 8);
					}
					if (B_o != 0)
					{
						src_a = (byte)((sessionCount[activePath + i] >> 24) & 0xFF);
						src_r = (byte)((sessionCount[activePath + i] >> 16) & 0xFF);
						src_g = (byte)((sessionCount[activePath + i] >> 8) & 0xFF);
						src_b = (byte)((sessionCount[activePath + i]) & 0xFF);

						byte Id = (byte)(255 - src_a);
						byte IA = (byte)(255 - B_o);
						int cd = B_o * src_a;

						src_r = (byte)((((2 * cB_o < B_o ? 2 * cB_o * src_r + cB_o * Id + src_r * IA
							: cd - 2 * (src_a - src_r) * (B_o - cB_o) + cB_o * Id + src_r * IA + 255)) >> 8));
						src_g = (byte)((((2 * b < B_o ? 2 * b * src_g + b * Id + src_g * IA
							: cd - 2 * (src_a - src_g) * (B_o - b) + b * Id + src_g * IA + 255)) >> 8));
						src_b = (byte)((((2 * H < B_o ? 2 * H * src_b + H * Id + src_b * IA
							: cd - 2 * (src_a - src_b) * (B_o - H) + H * Id + src_b * IA + 255)) >> 8));
						src_a = (byte)((B_o + src_a - ((B_o * src_a + 255) >> 8)));
						sessionCount[activePath + i] = ((src_a << 24) + (src_r << 16) + (src_g << 8) + src_b);
					}
				}
			}
		}

		/// <summary>
		/// Both arrays hold 4 bytes per pixel, with pixel i at offset + 4*i and alpha in the fourth
		/// byte. d is the destination alpha and B_o the source alpha.
		/// </summary>
		internal override void PrintTeltanex(byte[] sessionCount, int activePath, int filterInitialized, byte[] parentQuery, int optionsCollection, byte[] parentFilter, int logToken)
		{
			byte B, cB, D, d, B_o, f, g, h;
			for (int i = 0; i < filterInitialized; i++)
			{
				if (parentFilter[logToken + i] != 0)
				{
					f = parentQuery[optionsCollection + 4 * i];
					g = parentQuery[optionsCollection + 4 * i + 1];
					h = parentQuery[optionsCollection + 4 * i + 2];
					B_o = parentQuery[optionsCollection + 4 * i + 3];
					if (parentFilter[logToken + i] < 255)
					{
						B_o = (byte)((B_o * parentFilter[logToken + i] + 255) >> 8);
						f = (byte)((f * parentFilter[logToken + i] + 255) >> 8);
						g = (byte)((g * parentFilter[logToken + i] + 255) >> 8);
						h = (byte)((h * parentFilter[logToken + i] + 255) >> 8);
					}
					if (B_o != 0)
					{
						B = sessionCount[activePath + 4 * i];
						cB = sessionCount[activePath + 4 * i + 1];
						D = sessionCount[activePath + 4 * i + 2];
						d = sessionCount[activePath + 4 * i + 3];

						byte Id = (byte)(255 - d);
						byte IA = (byte)(255 - B_o);
						int cd = B_o * d;

						// Same hard-light formula as the packed-int overload, applied to bytes 0-2
						// with d as Da and B_o as Sa.
						B = (byte)((((2 * f < B_o ? 2 * f * B + f * Id + B * IA
							: cd - 2 * (d - B) * (B_o - f) + f * Id + B * IA + 255)) >> 8));
						cB = (byte)((((2 * g < B_o ? 2 * g * cB + g * Id + cB * IA
							: cd - 2 * (d - cB) * (B_o - g) + g * Id + cB * IA + 255)) >> 8));
						D = (byte)((((2 * h < B_o ? 2 * h * D + h * Id + D * IA
							: cd - 2 * (d - D) * (B_o - h) + h * Id + D * IA + 255)) >> 8));
						d = (byte)((B_o + d - ((B_o * d + 255) >> 8)));
						sessionCount[activePath + 4 * i] = B;
						sessionCount[activePath + 4 * i + 1] = cB;
						sessionCount[activePath + 4 * i + 2] = D;
						sessionCount[activePath + 4 * i + 3] = d;
					}
				}
			}
		}

		/// <summary>
		/// Blends one packed colour onto 4-byte pixels. Colour bits 16-23 go into byte 0, bits 8-15
		/// into byte 1 and bits 0-7 into byte 2; the top byte is the alpha paired with byte 3.
		/// </summary>
		internal override void PrintTeltanex(byte[] sessionCount, int activePath, int filterInitialized, int parentQuery, byte[] optionsCollection, int parentFilter)
		{
			byte B, cB, D, d, B_o, cB_o, b, H;
			for (int i = 0; i < filterInitialized; i++)
			{
				if (optionsCollection[parentFilter + i] != 0)
				{
					B_o = (byte)((parentQuery >> 24) & 0xFF);
					cB_o = (byte)((parentQuery >> 16) & 0xFF);
					b = (byte)((parentQuery >> 8) & 0xFF);
					H = (byte)((parentQuery) & 0xFF);
					if (optionsCollection[parentFilter + i] < 255)
					{
						B_o = (byte)((B_o * optionsCollection[parentFilter + i] + 255) >> 8);
						cB_o = (byte)((cB_o * optionsCollection[parentFilter + i] + 255) >> 8);
						b = (byte)((b * optionsCollection[parentFilter + i] + 255) >> 8);
						H = (byte)((H * optionsCollection[parentFilter + i] + 255) >> 8);
					}
					if (B_o != 0)
					{
						B = sessionCount[activePath + 4 * i];
						cB = sessionCount[activePath + 4 * i + 1];
						D = sessionCount[activePath + 4 * i + 2];
						d = sessionCount[activePath + 4 * i + 3];

						byte Id = (byte)(255 - d);
						byte IA = (byte)(255 - B_o);
						int cd = B_o * d;

						B = (byte)((((2 * cB_o < B_o ? 2 * cB_o * B + cB_o * Id + B * IA
							: cd - 2 * (d - B) * (B_o - cB_o) + cB_o * Id + B * IA + 255)) >> 8));
						cB = (byte)((((2 * b < B_o ? 2 * b * cB + b * Id + cB * IA
							: cd - 2 * (d - cB) * (B_o - b) + b * Id + cB * IA + 255)) >> 8));
						D = (byte)((((2 * H < B_o ? 2 * H * D + H * Id + D * IA
							: cd - 2 * (d - D) * (B_o - H) + H * Id + D * IA + 255)) >> 8));
						d = (byte)((B_o + d - ((B_o * d + 255) >> 8)));
						sessionCount[activePath + 4 * i] = B;
						sessionCount[activePath + 4 * i + 1] = cB;
						sessionCount[activePath + 4 * i + 2] = D;
						sessionCount[activePath + 4 * i + 3] = d;
					}
				}
			}
		}

		/// <summary>
		/// The source has 4 bytes per pixel with alpha last, but the destination has 3, so the
		/// strides differ: pixel i is at optionsCollection + 4*i and activePath + 3*i.
		/// </summary>
		internal override void AttachServer(byte[] sessionCount, int activePath, int filterInitialized, byte[] parentQuery, int optionsCollection, byte[] parentFilter, int logToken)
		{
			// Destination alpha is fixed at 255, so Id is 0, the Sc*(1-Da) term drops out and cd
			// is Sa*255. No result alpha is computed or stored.
			byte src_a = 255;
			{
				byte b, cB, D, B_o, h, d, Z; int i;
				for (i = 0; i < filterInitialized; i++)
				{
					if (parentFilter[logToken + i] != 0)
					{
						h = parentQuery[optionsCollection + 4 * i];
						d = parentQuery[optionsCollection + 4 * i + 1];
						Z = parentQuery[optionsCollection + 4 * i + 2];
						B_o = parentQuery[optionsCollection + 4 * i + 3];
						if (parentFilter[logToken + i] < 255)
						{
							B_o = (byte)((B_o * parentFilter[logToken + i] + 255) >> 8);
							h = (byte)((h * parentFilter[logToken + i] + 255) >> 8);
							d = (byte)((d * parentFilter[logToken + i] + 255) >> 8);
							Z = (byte)((Z * parentFilter[logToken + i] + 255) >> 8);
						}
						if (B_o != 0)
						{
							b = sessionCount[activePath + 3 * i];
							cB = sessionCount[activePath + 3 * i + 1];
							D = sessionCount[activePath + 3 * i + 2];

							byte Id = (byte)(255 - src_a);
							byte IA = (byte)(255 - B_o);

							int cd = B_o * src_a;

							// Hard light with Da = 255. For example, Sa = 255, Sc = 64 and Dc =
							// 100 give 2*64*100 = 12800 >> 8 = 50.
							b = (byte)((((2 * h < B_o ? 2 * h * b + h * Id + (b * IA)
												 : cd - 2 * (src_a - b) * (B_o - h) + h * Id + (b * IA) + 255) >> 8)));
							cB = (byte)((((2 * d < B_o ? 2 * d * cB + (d * Id) + (cB * IA)
												 : cd - 2 * (src_a - cB) * (B_o - d) + (d * Id) + (cB * IA) + 255) >> 8)));
							D = (byte)((((2 * Z < B_o ? 2 * Z * D + (Z * Id) + (D * IA)
												 : cd - 2 * (src_a - D) * (B_o - Z) + (Z * Id) + (D * IA) + 255) >> 8)));

							sessionCount[activePath + 3 * i] = b;
							sessionCount[activePath + 3 * i + 1] = cB;
							sessionCount[activePath + 3 * i + 2] = D;
						}
					}
				}
			}
		}

		/// <summary>
		/// A single packed colour is hard-lit onto 3-byte opaque pixels. The source alpha and
		/// colour are masked alike.
		/// </summary>
		internal override void AttachServer(byte[] sessionCount, int activePath, int filterInitialized, int parentQuery, byte[] optionsCollection, int parentFilter)
		{
			byte src_a = 255;
			{
				byte b, cB, D, B_o, cB_o, d, Z;
				int i;
				for (i = 0; i < filterInitialized; i++)
				{
					if (optionsCollection[parentFilter + i] != 0)
					{
						// The colour is unpacked inside the loop because masking overwrites these
						// bytes for each pixel.
						B_o = (byte)((parentQuery >> 24) & 0xFF);
						cB_o = (byte)((parentQuery >> 16) & 0xFF);
						d = (byte)((parentQuery >> 8) & 0xFF);
						Z = (byte)((parentQuery) & 0xFF);
						if (optionsCollection[parentFilter + i] < 255)
						{
							B_o = (byte)((B_o * optionsCollection[parentFilter + i] + 255) >> 8);
							cB_o = (byte)((cB_o * optionsCollection[parentFilter + i] + 255) >> 8);
							d = (byte)((d * optionsCollection[parentFilter + i] + 255) >> 8);
							Z = (byte)((Z * optionsCollection[parentFilter + i] + 255) >> 8);
						}
						if (B_o != 0)
						{
							b = sessionCount[activePath + 3 * i];
							cB = sessionCount[activePath + 3 * i + 1];
							D = sessionCount[activePath + 3 * i + 2];

							byte Id = (byte)(255 - src_a);
							byte IA = (byte)(255 - B_o);

							int cd = B_o * src_a;

							// Red from bits 16-23 blends into byte 0, with green and blue
							// following, and Da is held at 255.
							b = (byte)((((2 * cB_o < B_o ? 2 * cB_o * b + cB_o * Id + (b * IA)
												 : cd - 2 * (src_a - b) * (B_o - cB_o) + cB_o * Id + (b * IA) + 255) >> 8)));
							cB = (byte)((((2 * d < B_o ? 2 * d * cB + (d * Id) + (cB * IA)
												 : cd - 2 * (src_a - cB) * (B_o - d) + (d * Id) + (cB * IA) + 255) >> 8)));
							D = (byte)((((2 * Z < B_o ? 2 * Z * D + (Z * Id) + (D * IA)
												 : cd - 2 * (src_a - D) * (B_o - Z) + (Z * Id) + (D * IA) + 255) >> 8)));

							sessionCount[activePath + 3 * i] = b;
							sessionCount[activePath + 3 * i + 1] = cB;
							sessionCount[activePath + 3 * i + 2] = D;
						}
					}
				}
			}
		}

		/// <summary>
		/// The destination has one byte per pixel, treated as opaque. The source has two bytes per
		/// pixel: the value Z at optionsCollection + 2*i and its alpha d at the next byte.
		/// </summary>
		internal override void SplitClient(byte[] sessionCount, int activePath, int filterInitialized, byte[] parentQuery, int optionsCollection, byte[] parentFilter, int logToken)
		{
			byte src_a = 255;
			{
				byte b, d, Z;
				int i;
				for (i = 0; i < filterInitialized; i++)
				{
					if (parentFilter[logToken + i] != 0)
					{
						Z = parentQuery[optionsCollection + 2 * i];
						d = parentQuery[optionsCollection + 2 * i + 1];
						if (parentFilter[logToken + i] < 255)
						{
							d = (byte)((d * parentFilter[logToken + i] + 255) >> 8);
							Z = (byte)((Z * parentFilter[logToken + i] + 255) >> 8);
						}
						// When the masked alpha is zero, the pixel is left as it was.
						if (d != 0)
						{
							b = sessionCount[activePath + i];

							byte Id = (byte)(255 - src_a);
							byte IA = (byte)(255 - d);
							int cd = d * src_a;

							// One-channel hard light with Da = 255. For example, Z=200, d=255 and
							// b=100 give 65025 - 2*155*55 + 255 = 48230 >> 8 = 188.
							b = (byte)((((2 * Z < d ? 2 * Z * b + Z * Id + b * IA
																 : cd - 2 * (src_a - b) * (d - Z) + Z * Id + b * IA + 255)) >> 8));
							sessionCount[activePath + i] = b;
						}
					}
				}
			}
		}

		/// <summary>
		/// Bits 8-15 of parentQuery act as the alpha and bits 0-7 as the value; the upper 16 bits
		/// are never read.
		/// </summary>
		internal override void SplitClient(byte[] sessionCount, int activePath, int filterInitialized, int parentQuery, byte[] optionsCollection, int parentFilter)
		{
			byte src_a = 255;
			{
				byte b, cB, d;
				int i;
				for (i = 0; i < filterInitialized; i++)
				{
					if (optionsCollection[parentFilter + i] != 0)
					{
						cB = (byte)((parentQuery >> 8) & 0xFF);
						d = (byte)((parentQuery) & 0xFF);
						if (optionsCollection[parentFilter + i] < 255)
						{
							cB = (byte)((cB * optionsCollection[parentFilter + i] + 255) >> 8);
							d = (byte)((d * optionsCollection[parentFilter + i] + 255) >> 8);
						}
						if (cB != 0)
						{
							b = sessionCount[activePath + i];

							byte Id = (byte)(255 - src_a);
							byte IA = (byte)(255 - cB);
							int cd = cB * src_a;

							// Same one-channel hard light, with cB as Sa, d as Sc and the
							// destination held opaque.
							b = (byte)((((2 * d < cB ? 2 * d * b + d * Id + b * IA
								: cd - 2 * (src_a - b) * (cB - d) + d * Id + b * IA + 255)) >> 8));
							sessionCount[activePath + i] = b;
						}
					}
				}
			}
		}
	}
}
