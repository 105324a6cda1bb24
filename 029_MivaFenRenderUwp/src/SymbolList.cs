/*
 * Composites source pixels over destination pixels in place under a byte coverage mask with
 * floating-point weights: each channel becomes destination times one minus the weight plus source
 * times the weight, truncated to a byte. Every method halves the source alpha first, so an opaque
 * source at full mask enters with weight 127/255 before any adjustment for destination alpha.
 * Where the destination has alpha and is not opaque, its alpha grows to the union of coverages and
 * the weight is divided by it. SelectNode handles four-channel pixels, JoinBookmark three-byte
 * opaque pixels, ShowSymbol one-byte gray and ToggleAction gray plus alpha, each with an array
 * source and a packed single-color source.
 */
namespace MivaFen.Render.Uwp
{
	class SymbolList : DialogType
	{
		public SymbolList()
		{
		}

		/// <summary>
		/// Packed 32-bit form; the mask is not tested first, but a zero mask byte gives fa =
		/// 255&gt;&gt;8 = 0, so the pixel is skipped all the same.
		/// </summary>
		internal override void SelectNode(int[] dst, int dst_offset, int length, int[] b, int b_offset, byte[] m, int m_offset)
		{
			int i;
			byte a, r, g, bb, fa, fr, fg, fb;
			double ca, cn, inva;
			for(i = 0; i < length; i++)
			{
				// Mask-scaled alpha, then halved: source alpha 255 at mask 255 gives 65280>>8 =
				// 255, then 127.
				fa = (byte)((((b[b_offset + i] >> 24) & 0xff) * m[m_offset + i] + 0xff) >> 8);
				fa >>= 1;
				if (fa != 0)
				{
					if(fa == 0xff)
					{
						dst[dst_offset + i] = b[b_offset + i];
					}
					else
					{
						fr = (byte)((b[b_offset + i] >> 16) & 0xff);
						fg = (byte)((b[b_offset + i] >> 8) & 0xff);
						fb = (byte)(b[b_offset + i] & 0xff);

						a = (byte)((dst[dst_offset + i] >> 24) & 0xff);
						r = (byte)((dst[dst_offset + i] >> 16) & 0xff);
						g = (byte)((dst[dst_offset + i] >> 8) & 0xff);
						bb = (byte)(dst[dst_offset + i] & 0xff);

						cn = fa / 255.0;
						// For a non-opaque destination the new alpha is the union ca + cn − ca·cn,
						// and cn is divided by it so the color mix is relative to the combined
						// coverage; ca is nonzero here because cn is. Destination alpha 0 gives ca
						// = cn and weight 1, so the source color replaces it; destination alpha
						// 128 with cn 127/255 gives ca ≈ 0.75, alpha 191 and weight ≈ 0.66.
						if (a != 0xff)
						{
							ca = a / 255.0;
							ca = ca + cn - ca * cn;
							// The cast truncates, so the stored alpha rounds down.
							a = (byte)(ca * 255);
							cn /= ca;
						}
						inva = 1.0 - cn;

						// Straight-color linear mix; each cast to byte truncates the fraction.
						bb = (byte)(bb * inva + fb * cn);
						g = (byte)(g * inva + fg * cn);
						r = (byte)(r * inva + fr * cn);

						dst[dst_offset + i] = (a << 24) + (r << 16) + (g << 8) + bb;
					}
				}
			}
		}

		/// <summary>
		/// Single packed color b over packed pixels; its color channels are unpacked once, and the
		/// mask-scaled, halved alpha is recomputed per pixel because the mask varies.
		/// </summary>
		internal override void SelectNode(int[] dst, int dst_offset, int length, int b, byte[] m, int m_offset)
		{
			int i;
			byte a, r, g, bb;
			byte fa;
			byte fr = (byte)((b >> 16) & 0xff);
			byte fg = (byte)((b >> 8) & 0xff);
			byte fb = (byte)(b & 0xff);
			double ca, cn, inva;
			for (i = 0; i < length; i++)
			{
                fa = (byte)(((b >> 24 & 0xff) * m[m_offset + i] + 0xff) >> 8);
                fa >>= 1;
                if (fa != 0)
				{
					if (fa == 0xff)
					{
						dst[dst_offset + i] = b;
					}
					else
					{
                        a = (byte)((dst[dst_offset + i] >> 24) & 0xff);
                        r = (byte)((dst[dst_offset + i] >> 16) & 0xff);
                        g = (byte)((dst[dst_offset + i] >> 8) & 0xff);
                        bb = (byte)(dst[dst_offset + i] & 0xff);

						cn = fa / 255.0;
						if (a != 0xff)
						{
							ca = a / 255.0;
							ca = ca + cn - ca * cn;
							a = (byte)(ca * 255);
							cn /= ca;
						}
						inva = 1.0 - cn;

						bb = (byte)(bb * inva + fb * cn);
						g = (byte)(g * inva + fg * cn);
						r = (byte)(r * inva + fr * cn);

						dst[dst_offset + i] = (a << 24) + (r << 16) + (g << 8) + bb;
					}
				}
			}
		}

		/// <summary>
		/// Byte-array form: b and dst hold four bytes per pixel in blue, green, red, alpha order.
		/// The mask enters the weight as m·fa/255/255 rather than scaling fa, e.g. alpha 255
		/// (halved to 127) under mask 255 gives 127/255.
		/// </summary>
		internal override void SelectNode(byte[] dst, int dst_offset, int length, byte[] b, int b_offset, byte[] m, int m_offset)
		{
			int i;

			byte a, r, g, bb;
			byte fa;
			byte fr, fg, fb;

			double ca, cn, inva;

			for (i = 0; i < length; i++)
			{
				if (m[m_offset + i] != 0)
				{
					fa = b[b_offset + 4 * i + 3];

					fa >>= 1;
					if (fa != 0)
					{
						fb = b[b_offset + 4 * i + 0];
						fg = b[b_offset + 4 * i + 1];
						fr = b[b_offset + 4 * i + 2];

						bb = dst[dst_offset + 4 * i + 0];
						g = dst[dst_offset + 4 * i + 1];
						r = dst[dst_offset + 4 * i + 2];
						a = dst[dst_offset + 4 * i + 3];

						cn = (m[m_offset + i] * fa) / 255.0 / 255.0;
						if (a != 255)
						{
							ca = a / 255.0;
							ca = ca + cn - ca * cn;
							a = (byte)(ca * 255);
							cn /= ca;
						}

						inva = 1.0 - cn;

						bb = (byte)(bb * inva + fb * cn);
						g = (byte)(g * inva + fg * cn);
						r = (byte)(r * inva + fr * cn);

						dst[dst_offset + 4 * i + 0] = bb;
						dst[dst_offset + 4 * i + 1] = g;
						dst[dst_offset + 4 * i + 2] = r;
						dst[dst_offset + 4 * i + 3] = a;
					}

				}
			}
		}

		/// <summary>
		/// Solid-color form on four-byte pixels: destination byte 0 is read and written as red,
		/// unlike the blue-first order of the array overload. The alpha is halved first and then
		/// scaled by the mask with (fa*m+255)&gt;&gt;8, so a nonzero halved alpha under a nonzero
		/// mask stays at least 1.
		/// </summary>
		internal override void SelectNode(byte[] dst, int dst_offset, int length, int b, byte[] m, int m_offset)
		{
			int i;

			byte a, r, g, bb;
			byte fa;
			byte fr = (byte)((b >> 16) & 0xff);
			byte fg = (byte)((b >> 8) & 0xff);
			byte fb = (byte)(b & 0xff);

			double ca, cn, inva;

			for (i = 0; i < length; i++)
			{
				if (m[m_offset + i] != 0)
				{
					fa = (byte)(b >> 24);

					fa >>= 1;
					if (fa != 0)
					{
						fa = (byte)(((fa) * (m[m_offset + i]) + 0xff) >> 8);
						if (fa == 0xff)
						{
							dst[dst_offset + 4 * i + 0] = fr;
							dst[dst_offset + 4 * i + 1] = fg;
							dst[dst_offset + 4 * i + 2] = fb;
							dst[dst_offset + 4 * i + 3] = fa;
						}
						else
						{
							r = dst[dst_offset + 4 * i + 0];
							g = dst[dst_offset + 4 * i + 1];
							bb = dst[dst_offset + 4 * i + 2];
							a = dst[dst_offset + 4 * i + 3];

							cn = fa / 255.0;
							if (a != 255)
							{
								ca = a / 255.0;
								ca = ca + cn - ca * cn;
								a = (byte)(ca * 255);
								cn /= ca;
							}

							inva = 1.0 - cn;

							bb = (byte)(bb * inva + fb * cn);
							g = (byte)(g * inva + fg * cn);
							r = (byte)(r * inva + fr * cn);

							dst[dst_offset + 4 * i + 0] = r;
							dst[dst_offset + 4 * i + 1] = g;
							dst[dst_offset + 4 * i + 2] = bb;
							dst[dst_offset + 4 * i + 3] = a;
						}
					}
				}
			}
		}

        /// <summary>
        /// Gray form: dst holds one opaque byte per pixel and b a value byte at 2*i with its alpha
        /// at 2*i+1; with no destination alpha the weight is used directly.
        /// </summary>
        internal override void ShowSymbol(byte[] dst, int dst_offset, int length, byte[] b, int b_offset, byte[] m, int m_offset)
        {
            int i;
            byte p0, p1, c;
            double inv_ca, inv_cb;

            for (i = 0; i < length; i++)
            {
                if (m[m_offset + i] != 0)
                {
                    p0 = b[b_offset + 2 * i + 1];

                    p0 >>= 1;
                    if (p0 != 0)
                    {
                        p1 = b[b_offset + 2 * i + 0];
                        c = dst[dst_offset + i];

                        // Weight = m·(alpha/2)/255/255; at mask 255 and alpha 255 that is 127/255,
                        // mixing about half of the source value into the destination.
                        inv_ca = ((m[m_offset + i] * p0) / 255.0) / 255.0;
                        inv_cb = 1.0 - inv_ca;

                        c = (byte)(c * inv_cb + p1 * inv_ca);

                        dst[dst_offset + i] = c;
                    }
                }
            }
        }

        /// <summary>
        /// Solid gray: bits 8–15 of b are the alpha and the low byte is the value.
        /// </summary>
        internal override void ShowSymbol(byte[] dst, int dst_offset, int length, int b, byte[] m, int m_offset)
        {
            int i;
            byte a, c, p0;
            byte p1 = (byte)((b >> 8) & 0xff);
            byte p2 = (byte)(b & 0xff);
            double inv_ca, inv_cb;

            for (i = 0; i < length; i++)
            {
                if (m[m_offset + i] != 0)
                {
                    p0 = (byte)(p1 >> 1);
                    if (p0 != 0)
                    {
                        a = dst[dst_offset + i];

                        inv_ca = ((m[m_offset + i] * p0) / 255.0) / 255.0;
                        inv_cb = 1.0 - inv_ca;

                        c = (byte)(a * inv_cb + p2 * inv_ca);
                        dst[dst_offset + i] = c;
                    }
                }
            }
        }

        /// <summary>
        /// Gray-with-alpha form: dst and b each hold a value then an alpha byte per pixel; a
        /// non-opaque destination alpha grows to the union and the weight is divided by it, as in
        /// SelectNode.
        /// </summary>
        internal override void ToggleAction(byte[] dst, int dst_offset, int length, byte[] b, int b_offset, byte[] m, int m_offset)
        {
            int i;

            byte p0, p1;
            byte c_a, c_c;
            double inv_ca, inv_cb, inv_cf;

            for (i = 0; i < length; i++)
            {
                if (m[m_offset + i] != 0)
                {
                    p0 = b[b_offset + 2 * i + 1];

                    p0 >>= 1;
                    if (p0 != 0)
                    {
                        p1 = b[b_offset + 2 * i + 0];
                        c_c = dst[dst_offset + 2 * i + 0];
                        c_a = dst[dst_offset + 2 * i + 1];

                        inv_ca = (m[m_offset + i] * p0) / 255.0 / 255.0;

                        if (c_a != 255)
                        {
                            inv_cf = c_a / 255.0;
                            inv_cf = inv_cf + inv_ca - inv_cf * inv_ca;
                            c_a = (byte)(inv_cf * 255);
                            inv_ca /= inv_cf;
                        }

                        inv_cb = 1.0 - inv_ca;

                        c_c = (byte)(c_c * inv_cb + p1 * inv_ca);

                        dst[dst_offset + 2 * i + 0] = c_c;
                        dst[dst_offset + 2 * i + 1] = c_a;
                    }

                }
            }
        }

        /// <summary>
        /// Solid-color variant: fg_a is b's bits 8–15 and fg_c its low byte; p0 is the same for
        /// every pixel, so only the mask changes the weight.
        /// </summary>
        internal override void ToggleAction(byte[] dst, int dst_offset, int length, int b, byte[] m, int m_offset)
        {
            int i;

            byte c_a, c_c;
            byte p0;

            byte fg_a = (byte)((b >> 8) & 0xff);
            byte fg_c = (byte)(b & 0xff);
            double inv_ca, inv_cb, inv_cf;

            for (i = 0; i < length; i++)
            {
                if (m[m_offset + i] != 0)
                {
                    p0 = (byte)(fg_a >> 1);
                    if (p0 != 0)
                    {
                        c_c = dst[dst_offset + 2 * i + 0];
                        c_a = dst[dst_offset + 2 * i + 1];

                        inv_ca = (m[m_offset + i] * p0) / 255.0 / 255.0;

                        if (c_a != 255)
                        {
                            inv_cf = c_a / 255.0;
                            inv_cf = inv_cf + inv_ca - inv_cf * inv_ca;
                            c_a = (byte)(inv_cf * 255);
                            inv_ca /= inv_cf;
                        }
                        inv_cb = 1.0 - inv_ca;

                        c_c = (byte)(c_c * inv_cb + fg_c * inv_ca);

                        dst[dst_offset + 2 * i + 0] = c_c;
                        dst[dst_offset + 2 * i + 1] = c_a;
                    }

                }
            }
        }

        /// <summary>
        /// Blends four-byte source pixels onto three-byte destination pixels with no alpha channel;
        /// source byte 0 mixes into destination byte 0, 1 into 1 and 2 into 2, while source byte 3
        /// only sets the weight.
        /// </summary>
        internal override void JoinBookmark(byte[] dst, int dst_offset, int length, byte[] b, int b_offset, byte[] m, int m_offset)
        {
            int i;

            byte c_c, c_r, c_g;
            byte p0, p1, p2, p3;
            double inv_ca, inv_cb;

            for (i = 0; i < length; i++)
            {
                if (m[m_offset + i] != 0)
                {
                    p0 = b[b_offset + 4 * i + 3];

                    p0 >>= 1;
                    if (p0 != 0)
                    {
                        p1 = b[b_offset + 4 * i + 0];
                        p2 = b[b_offset + 4 * i + 1];
                        p3 = b[b_offset + 4 * i + 2];

                        c_c = dst[dst_offset + 3 * i + 2];
                        c_g = dst[dst_offset + 3 * i + 1];
                        c_r = dst[dst_offset + 3 * i + 0];

                        inv_ca = ((m[m_offset + i] * p0) / 255.0) / 255.0;
                        inv_cb = 1.0 - inv_ca;

                        c_c = (byte)(c_c * inv_cb + p3 * inv_ca);
                        c_g = (byte)(c_g * inv_cb + p2 * inv_ca);
                        c_r = (byte)(c_r * inv_cb + p1 * inv_ca);

                        dst[dst_offset + 3 * i + 2] = c_c;
                        dst[dst_offset + 3 * i + 1] = c_g;
                        dst[dst_offset + 3 * i + 0] = c_r;
                    }

                }
            }
        }

        /// <summary>
        /// Solid-color variant: b's bits 16–23 go to destination byte 0, bits 8–15 to byte 1 and
        /// the low byte to byte 2; its halved alpha and the mask set the weight, and a halved alpha
        /// of 0 leaves every pixel unchanged.
        /// </summary>
        internal override void JoinBookmark(byte[] dst, int dst_offset, int length, int b, byte[] m, int m_offset)
        {
            int i;
            byte c_c, c_r, c_g, p0;
            byte a = (byte)((b >> 24) & 0xff);
            byte r = (byte)((b >> 16) & 0xff);
            byte g = (byte)((b >> 8) & 0xff);
            byte c = (byte)(b & 0xff);
            double inv_ca, inv_cb;

            for (i = 0; i < length; i++)
            {
                if (m[m_offset + i] != 0)
                {
                    p0 = (byte)(a >> 1);
                    if (p0 != 0)
                    {
                        c_c = dst[dst_offset + 3 * i + 2];
                        c_g = dst[dst_offset + 3 * i + 1];
                        c_r = dst[dst_offset + 3 * i + 0];

                        inv_ca = ((m[m_offset + i] * p0) / 255.0) / 255.0;
                        inv_cb = 1.0 - inv_ca;

                        c_c = (byte)(c_c * inv_cb + c * inv_ca);
                        c_g = (byte)(c_g * inv_cb + g * inv_ca);
                        c_r = (byte)(c_r * inv_cb + r * inv_ca);

                        dst[dst_offset + 3 * i + 2] = c_c;
                        dst[dst_offset + 3 * i + 1] = c_g;
                        dst[dst_offset + 3 * i + 0] = c_r;
                    }
                }
            }
        }
    }
}
