namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Color dodge blend operation.
    /// </summary>
    class ClientEditor : OutlineQueue
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ClientEditor" /> class.
        /// </summary>
        public ClientEditor()
        {
        }

		/// <summary>
		/// Performs blending operation on the pixel arrays.
		/// </summary>
		/// <param name="backdrop">Target pixel array.</param>
		/// <param name="backdropIndex">Target pixel array index.</param>
		/// <param name="count">Number of the source and target pixel to blend.</param>
		/// <param name="source">Source pixel array.</param>
		/// <param name="sourceIndex">Source pixel array index.</param>
		/// <param name="mask">Source mask array.</param>
		/// <param name="maskIndex">Source mask array index.</param>
		internal override void FormatTemplate(int[] backdrop, int backdropIndex, int count, int[] source, int sourceIndex, byte[] mask, int maskIndex)
		{
			// Intermediate products go up to about 255*255*3 and fit in an int; unchecked lets the
			// packed-pixel shifts wrap the sign bit when alpha is 0x80 or more.
			unchecked
			{
				byte tb, sb, tg, sg, tr, sr, ta, sa; // target and source RGBA components
				for (int i = 0; i < count; i++)
				{
					// A zero mask byte leaves the backdrop pixel untouched, so uncovered pixels
					// cost one byte compare.
					if (mask[maskIndex + i] != 0)
					{
						sa = (byte)((source[sourceIndex + i] >> 24) & 0xff);
						sr = (byte)((source[sourceIndex + i] >> 16) & 0xff);
						sg = (byte)((source[sourceIndex + i] >> 8) & 0xff);
						sb = (byte)((source[sourceIndex + i]) & 0xff);
						// A full mask of 0xff skips the scaling, so fully covered pixels keep the
						// exact source alpha.
						if (mask[maskIndex + i] < 0xff)
						{
							// Only alpha is scaled by coverage; colour stays unscaled because the
							// formula below multiplies colour by alpha itself. With sa 200 and
							// mask 128, (200*128+255)>>8 gives 100.
							sa = (byte)((sa * mask[maskIndex + i] + 0xff) >> 8);
						}
						// Skipping zero alpha is required: the dodge branch below divides by sa.
						if (sa != 0)
						{
							ta = (byte)((backdrop[backdropIndex + i] >> 24) & 0xff);
							tr = (byte)((backdrop[backdropIndex + i] >> 16) & 0xff);
							tg = (byte)((backdrop[backdropIndex + i] >> 8) & 0xff);
							tb = (byte)((backdrop[backdropIndex + i]) & 0xff);

							// tai and sai are the uncovered fractions of target and source, each 0
							// to 255.
							var tai = (byte)(0xff - ta);
							var sai = (byte)(0xff - sa);

							int tr_sa = tr * sa;
							int tg_sa = tg * sa;
							int tb_sa = tb * sa;

							int sr_ta = sr * ta;
							int sg_ta = sg * ta;
							int sb_ta = sb * ta;

							// sa_ta is the product of both alphas, the weight of the region where
							// source and backdrop overlap.
							int sa_ta = sa * ta;

							// When sr*ta + tr*sa reaches sa*ta the dodge saturates and the overlap
							// term is the full sa*ta; otherwise the backdrop is divided by the
							// inverted source. Both branches add the non-overlap terms and round
							// with +0xff, then >>8 stands in for division by 255. In the second
							// branch (sr<<8)/sa stays below 255 because that branch is only
							// reached when sr < sa, so the divisor is never zero. Example with sa
							// and ta 255, tr 100, sr 200: 51000+25500 >= 65025, so the result is
							// (65025+0+0+255)>>8 = 255.
							tr = (byte)((sr_ta + tr_sa) >= sa_ta ? sa_ta + sr * tai + tr * sai + 0xff >> 8 : (tr_sa / (0xff - ((sr << 8) / sa)) + (sr * tai + tr * sai + 0xff >> 8)));
							tg = (byte)((sg_ta + tg_sa) >= sa_ta ? sa_ta + sg * tai + tg * sai + 0xff >> 8 : (tg_sa / (0xff - ((sg << 8) / sa)) + (sg * tai + tg * sai + 0xff >> 8)));
							tb = (byte)((sb_ta + tb_sa) >= sa_ta ? sa_ta + sb * tai + tb * sai + 0xff >> 8 : (tb_sa / (0xff - ((sb << 8) / sa)) + (sb * tai + tb * sai + 0xff >> 8)));
							// Result alpha is the union of coverages, sa + ta - sa*ta/255; with sa
							// 128 and ta 128 this gives 128+128-64 = 192.
							ta = (byte)(sa + ta - ((sa * ta + 0xff) >> 8));
							// Repacks in the same A,R,G,B byte order the loads read, with alpha in
							// the top byte.
							backdrop[backdropIndex + i] = (ta << 24) + (tr << 16) + (tg << 8) + tb;
						}
					}
				}
			}
		}

		/// <summary>
		/// Performs blending operation on the pixel arrays.
		/// </summary>
		/// <param name="backdrop">Target pixel array.</param>
		/// <param name="backdropIndex">Target pixel array index.</param>
		/// <param name="count">Number of the source and target pixel to blend.</param>
		/// <param name="source">Source pixel array.</param>
		/// <param name="mask">Source mask array.</param>
		/// <param name="maskIndex">Source mask array index.</param>
		internal override void FormatTemplate(int[] backdrop, int backdropIndex, int count, int source, byte[] mask, int maskIndex)
		{
			// Same dodge as the array overload, but one packed ARGB colour is used for every pixel
			// and only the mask varies.
			unchecked
			{
				byte tb, sb, tg, sg, tr, sr, ta, sa; // target and source RGBA components
				for (int i = 0; i < count; i++)
				{
					if (mask[maskIndex + i] != 0)
					{
						// The colour channels are read inside the loop because a partial mask
						// overwrites sa, which must be restored for the next pixel.
						sa = (byte)((source >> 24) & 0xff);
						sr = (byte)((source >> 16) & 0xff);
						sg = (byte)((source >> 8) & 0xff);
						sb = (byte)((source) & 0xff);
						if (mask[maskIndex + i] < 0xff)
						{
							sa = (byte)((sa * mask[maskIndex + i] + 0xff) >> 8);
						}
						if (sa != 0)
						{
							ta = (byte)((backdrop[backdropIndex + i] >> 24) & 0xff);
							tr = (byte)((backdrop[backdropIndex + i] >> 16) & 0xff);
							tg = (byte)((backdrop[backdropIndex + i] >> 8) & 0xff);
							tb = (byte)((backdrop[backdropIndex + i]) & 0xff);

							var tai = (byte)(0xff - ta);
							var sai = (byte)(0xff - sa);

							int tr_sa = tr * sa;
							int tg_sa = tg * sa;
							int tb_sa = tb * sa;

							int sr_ta = sr * ta;
							int sg_ta = sg * ta;
							int sb_ta = sb * ta;

							int sa_ta = sa * ta;

							tr = (byte)((sr_ta + tr_sa) >= sa_ta ? sa_ta + sr * tai + tr * sai + 0xff >> 8 : (tr_sa / (0xff - ((sr << 8) / sa)) + (sr * tai + tr * sai + 0xff >> 8)));
							tg = (byte)((sg_ta + tg_sa) >= sa_ta ? sa_ta + sg * tai + tg * sai + 0xff >> 8 : (tg_sa / (0xff - ((sg << 8) / sa)) + (sg * tai + tg * sai + 0xff >> 8)));
							tb = (byte)((sb_ta + tb_sa) >= sa_ta ? sa_ta + sb * tai + tb * sai + 0xff >> 8 : (tb_sa / (0xff - ((sb << 8) / sa)) + (sb * tai + tb * sai + 0xff >> 8)));
							ta = (byte)(sa + ta - ((sa * ta + 0xff) >> 8));
							backdrop[backdropIndex + i] = (ta << 24) + (tr << 16) + (tg << 8) + tb;
						}
					}
				}
			}
		}

		/// <summary>
		/// Performs blending operation on the pixel arrays.
		/// </summary>
		/// <param name="backdrop">Target pixel array.</param>
		/// <param name="backdropIndex">Target pixel array index.</param>
		/// <param name="count">Number of the source and target pixel to blend.</param>
		/// <param name="source">Source pixel array.</param>
		/// <param name="sourceIndex">Source pixel array index.</param>
		/// <param name="mask">Source mask array.</param>
		/// <param name="maskIndex">Source mask array index.</param>
		internal override void FormatTemplate(byte[] backdrop, int backdropIndex, int count, byte[] source, int sourceIndex, byte[] mask, int maskIndex)
		{
			// The byte buffers hold four bytes per pixel in R,G,B,A order, while mask holds one
			// byte per pixel, so the two use different strides.
			unchecked
			{
				byte tb, sb, tg, sg, tr, sr, ta, sa; // target and source RGBA components
				for (int i = 0; i < count; i++)
				{
					if (mask[maskIndex + i] != 0)
					{
						sr = source[sourceIndex + 4 * i];
						sg = source[sourceIndex + 4 * i + 1];
						sb = source[sourceIndex + 4 * i + 2];
						sa = source[sourceIndex + 4 * i + 3];
						if (mask[maskIndex + i] < 0xff)
						{
							sa = (byte)((sa * mask[maskIndex + i] + 0xff) >> 8);
						}
						if (sa != 0)
						{
							// The backdrop uses the same 4*i stride as the source, so both buffers
							// must start on a pixel boundary at their index.
							tr = backdrop[backdropIndex + 4 * i];
							tg = backdrop[backdropIndex + 4 * i + 1];
							tb = backdrop[backdropIndex + 4 * i + 2];
							ta = backdrop[backdropIndex + 4 * i + 3];

							var tai = (byte)(0xff - ta);
							var sai = (byte)(0xff - sa);

							int tr_sa = tr * sa;
							int tg_sa = tg * sa;
							int tb_sa = tb * sa;

							int sr_ta = sr * ta;
							int sg_ta = sg * ta;
							int sb_ta = sb * ta;

							int sa_ta = sa * ta;

							tr = (byte)((sr_ta + tr_sa) >= sa_ta ? sa_ta + sr * tai + tr * sai + 0xff >> 8 : (tr_sa / (0xff - ((sr << 8) / sa)) + (sr * tai + tr * sai + 0xff >> 8)));
							tg = (byte)((sg_ta + tg_sa) >= sa_ta ? sa_ta + sg * tai + tg * sai + 0xff >> 8 : (tg_sa / (0xff - ((sg << 8) / sa)) + (sg * tai + tg * sai + 0xff >> 8)));
							tb = (byte)((sb_ta + tb_sa) >= sa_ta ? sa_ta + sb * tai + tb * sai + 0xff >> 8 : (tb_sa / (0xff - ((sb << 8) / sa)) + (sb * tai + tb * sai + 0xff >> 8)));
							// Alpha is written back last, after all three colour channels have
							// used the old ta.
							ta = (byte)(sa + ta - ((sa * ta + 0xff) >> 8));
							backdrop[backdropIndex + 4 * i] = tr;
							backdrop[backdropIndex + 4 * i + 1] = tg;
							backdrop[backdropIndex + 4 * i + 2] = tb;
							backdrop[backdropIndex + 4 * i + 3] = ta;
						}
					}
				}
			}
		}

		/// <summary>
		/// Performs blending operation on the pixel arrays.
		/// </summary>
		/// <param name="backdrop">Target pixel array.</param>
		/// <param name="backdropIndex">Target pixel array index.</param>
		/// <param name="count">Number of the source and target pixel to blend.</param>
		/// <param name="source">Source pixel array.</param>
		/// <param name="mask">Source mask array.</param>
		/// <param name="maskIndex">Source mask array index.</param>
		internal override void FormatTemplate(byte[] backdrop, int backdropIndex, int count, int source, byte[] mask, int maskIndex)
		{
			// Blends one packed ARGB colour into an RGBA byte backdrop; the colour is unpacked
			// from ARGB bit order but written in R,G,B,A byte order.
			unchecked
			{
				byte tb, sb, tg, sg, tr, sr, ta, sa; // target and source RGBA components
				for (int i = 0; i < count; i++)
				{
					if (mask[maskIndex + i] != 0)
					{
						sa = (byte)((source >> 24) & 0xff);
						sr = (byte)((source >> 16) & 0xff);
						sg = (byte)((source >> 8) & 0xff);
						sb = (byte)((source) & 0xff);
						if (mask[maskIndex + i] < 0xff)
						{
							sa = (byte)((sa * mask[maskIndex + i] + 0xff) >> 8);
						}
						if (sa != 0)
						{
							tr = backdrop[backdropIndex + 4 * i];
							tg = backdrop[backdropIndex + 4 * i + 1];
							tb = backdrop[backdropIndex + 4 * i + 2];
							ta = backdrop[backdropIndex + 4 * i + 3];

							var tai = (byte)(0xff - ta);
							var sai = (byte)(0xff - sa);

							int tr_sa = tr * sa;
							int tg_sa = tg * sa;
							int tb_sa = tb * sa;

							int sr_ta = sr * ta;
							int sg_ta = sg * ta;
							int sb_ta = sb * ta;

							int sa_ta = sa * ta;

							tr = (byte)((sr_ta + tr_sa) >= sa_ta ? sa_ta + sr * tai + tr * sai + 0xff >> 8 : (tr_sa / (0xff - ((sr << 8) / sa)) + (sr * tai + tr * sai + 0xff >> 8)));
							tg = (byte)((sg_ta + tg_sa) >= sa_ta ? sa_ta + sg * tai + tg * sai + 0xff >> 8 : (tg_sa / (0xff - ((sg << 8) / sa)) + (sg * tai + tg * sai + 0xff >> 8)));
							tb = (byte)((sb_ta + tb_sa) >= sa_ta ? sa_ta + sb * tai + tb * sai + 0xff >> 8 : (tb_sa / (0xff - ((sb << 8) / sa)) + (sb * tai + tb * sai + 0xff >> 8)));
							ta = (byte)(sa + ta - ((sa * ta + 0xff) >> 8));
							backdrop[backdropIndex + 4 * i] = tr;
							backdrop[backdropIndex + 4 * i + 1] = tg;
							backdrop[backdropIndex + 4 * i + 2] = tb;
							backdrop[backdropIndex + 4 * i + 3] = ta;
						}
					}
				}
			}
		}

		/// <summary>
		/// Performs blending operation on the pixel arrays.
		/// </summary>
		/// <param name="backdrop">Target pixel array.</param>
		/// <param name="backdropIndex">Target pixel array index.</param>
		/// <param name="count">Number of the source and target pixel to blend.</param>
		/// <param name="source">Source pixel array.</param>
		/// <param name="sourceIndex">Source pixel array index.</param>
		/// <param name="mask">Source mask array.</param>
		/// <param name="maskIndex">Source mask array index.</param>
		internal override void UnregisterConfig(byte[] backdrop, int backdropIndex, int count, byte[] source, int sourceIndex, byte[] mask, int maskIndex)
		{
			unchecked
			{
				// The RGB backdrop stores no alpha, so it is treated as fully opaque: tai is 0 and
				// the overlap weight is sa*255.
				byte a = 0xff;
				byte tb, sb, tg, sg, tr, sr, sa;
				for (int i = 0; i < count; i++)
				{
					if (mask[maskIndex + i] != 0)
					{
						sr = source[sourceIndex + 4 * i];
						sg = source[sourceIndex + 4 * i + 1];
						sb = source[sourceIndex + 4 * i + 2];
						sa = source[sourceIndex + 4 * i + 3];
						if (mask[maskIndex + i] < 0xff)
						{
							sa = (byte)((sa * mask[maskIndex + i] + 0xff) >> 8);
						}
						if (sa != 0)
						{
							// The backdrop has a stride of three bytes and the source four, so
							// their indexes advance at different rates.
							tr = backdrop[backdropIndex + 3 * i];
							tg = backdrop[backdropIndex + 3 * i + 1];
							tb = backdrop[backdropIndex + 3 * i + 2];

							var tai = (byte)(0xff - a);
							var sai = (byte)(0xff - sa);

							int tr_sa = tr * sa;
							int tg_sa = tg * sa;
							int tb_sa = tb * sa;

							int sr_ta = sr * a;
							int sg_ta = sg * a;
							int sb_ta = sb * a;

							int sa_ta = sa * a;

							tr = (byte)((sr_ta + tr_sa) >= sa_ta ? sa_ta + sr * tai + tr * sai + 0xff >> 8 : (tr_sa / (0xff - ((sr << 8) / sa)) + (sr * tai + tr * sai + 0xff >> 8)));
							tg = (byte)((sg_ta + tg_sa) >= sa_ta ? sa_ta + sg * tai + tg * sai + 0xff >> 8 : (tg_sa / (0xff - ((sg << 8) / sa)) + (sg * tai + tg * sai + 0xff >> 8)));
							tb = (byte)((sb_ta + tb_sa) >= sa_ta ? sa_ta + sb * tai + tb * sai + 0xff >> 8 : (tb_sa / (0xff - ((sb << 8) / sa)) + (sb * tai + tb * sai + 0xff >> 8)));
							// Only colour is written; backdrop alpha stays implicit at 255 and is
							// never stored.
							backdrop[backdropIndex + 3 * i] = tr;
							backdrop[backdropIndex + 3 * i + 1] = tg;
							backdrop[backdropIndex + 3 * i + 2] = tb;
						}
					}
				}
			}
		}

		/// <summary>
		/// Performs blending operation on the pixel arrays.
		/// </summary>
		/// <param name="backdrop">Target pixel array.</param>
		/// <param name="backdropIndex">Target pixel array index.</param>
		/// <param name="count">Number of the source and target pixel to blend.</param>
		/// <param name="source">Source pixel array.</param>
		/// <param name="mask">Source mask array.</param>
		/// <param name="maskIndex">Source mask array index.</param>
		internal override void UnregisterConfig(byte[] backdrop, int backdropIndex, int count, int source, byte[] mask, int maskIndex)
		{
			unchecked
			{
				byte a = 0xff;
				byte tb, sb, tg, sg, tr, sr, sa;
				for (int i = 0; i < count; i++)
				{
					if (mask[maskIndex + i] != 0)
					{
						sa = (byte)((source >> 24) & 0xff);
						sr = (byte)((source >> 16) & 0xff);
						sg = (byte)((source >> 8) & 0xff);
						sb = (byte)((source) & 0xff);
						if (mask[maskIndex + i] < 0xff)
						{
							sa = (byte)((sa * mask[maskIndex + i] + 0xff) >> 8);
						}
						if (sa != 0)
						{
							tr = backdrop[backdropIndex + 3 * i];
							tg = backdrop[backdropIndex + 3 * i + 1];
							tb = backdrop[backdropIndex + 3 * i + 2];

							var tai = (byte)(0xff - a);
							var sai = (byte)(0xff - sa);

							int tr_sa = tr * sa;
							int tg_sa = tg * sa;
							int tb_sa = tb * sa;

							int sr_ta = sr * a;
							int sg_ta = sg * a;
							int sb_ta = sb * a;

							int sa_ta = sa * a;

							tr = (byte)((sr_ta + tr_sa) >= sa_ta ? sa_ta + sr * tai + tr * sai + 0xff >> 8 : (tr_sa / (0xff - ((sr << 8) / sa)) + (sr * tai + tr * sai + 0xff >> 8)));
							tg = (byte)((sg_ta + tg_sa) >= sa_ta ? sa_ta + sg * tai + tg * sai + 0xff >> 8 : (tg_sa / (0xff - ((sg << 8) / sa)) + (sg * tai + tg * sai + 0xff >> 8)));
							tb = (byte)((sb_ta + tb_sa) >= sa_ta ? sa_ta + sb * tai + tb * sai + 0xff >> 8 : (tb_sa / (0xff - ((sb << 8) / sa)) + (sb * tai + tb * sai + 0xff >> 8)));
							backdrop[backdropIndex + 3 * i] = tr;
							backdrop[backdropIndex + 3 * i + 1] = tg;
							backdrop[backdropIndex + 3 * i + 2] = tb;
						}
					}
				}
			}
		}

		/// <summary>
		/// Performs blending operation on the gray backdrop pixel array.
		/// </summary>
		/// <param name="backdrop">Target pixel array.</param>
		/// <param name="backdropIndex">Target pixel array index.</param>
		/// <param name="count">Number of the source and target pixel to blend.</param>
		/// <param name="source">Source pixel array.</param>
		/// <param name="sourceIndex">Source pixel array index.</param>
		/// <param name="mask">Source mask array.</param>
		/// <param name="maskIndex">Source mask array index.</param>
		internal override void AttachToolbar(byte[] backdrop, int backdropIndex, int count, byte[] source, int sourceIndex, byte[] mask, int maskIndex)
		{
			unchecked
			{
				// Grayscale-with-alpha source; this overload reuses the RGB names, with sr holding
				// the gray value and sb holding the alpha.
				byte a = 0xff;
				byte tb, sb, tg, sg, tr, sr;
				for (int i = 0; i < count; i++)
				{
					if (mask[maskIndex + i] != 0)
					{
						// Source pairs are gray then alpha, two bytes per pixel, while the
						// backdrop is one gray byte per pixel.
						sr = source[sourceIndex + 2 * i];
						sb = source[sourceIndex + 2 * i + 1];
						if (mask[maskIndex + i] < 0xff)
						{
							// Coverage scales the alpha byte, held in sb, and never the gray
							// value.
							sb = (byte)((sb * mask[maskIndex + i] + 0xff) >> 8);
						}
						if (sb != 0)
						{
							tg = backdrop[backdropIndex + i];

							var tai = (byte)(0xff - a);
							var sai = (byte)(0xff - sb);

							// The names are shifted here: tr_sa is backdrop gray times source
							// alpha, tg_sa is source gray times 255, tb_sa is source alpha times
							// 255.
							int tr_sa = tg * sb;
							int tg_sa = sr * a;
							int tb_sa = sb * a;

							// Same saturate-or-divide split as the colour overloads, using the
							// opaque backdrop weights; sb is nonzero here, so the division by sb
							// is defined.
							tg = (byte)((tg_sa + tr_sa) >= tb_sa ? tb_sa + sr * tai + tg * sai + 0xff >> 8 : (tr_sa / (0xff - ((sr << 8) / sb)) + (sr * tai + tg * sai + 0xff >> 8)));
							backdrop[backdropIndex + i] = tg;
						}
					}
				}
			}
		}

		/// <summary>
		/// Performs blending operation on the gray backdrop pixel array.
		/// </summary>
		/// <param name="backdrop">Target pixel array.</param>
		/// <param name="backdropIndex">Target pixel array index.</param>
		/// <param name="count">Number of the source and target pixel to blend.</param>
		/// <param name="source">Source pixel array.</param>
		/// <param name="mask">Source mask array.</param>
		/// <param name="maskIndex">Source mask array index.</param>
		internal override void AttachToolbar(byte[] backdrop, int backdropIndex, int count, int source, byte[] mask, int maskIndex)
		{
			unchecked
			{
				byte a = 0xff;
				byte tb, sb, tg, sg, tr, sr;
				for (int i = 0; i < count; i++)
				{
					if (mask[maskIndex + i] != 0)
					{
						// The packed gray colour holds gray in the low byte and alpha in the next
						// byte.
						sr = (byte)((source) & 0xff);
						sb = (byte)((source >> 8) & 0xff);
						if (mask[maskIndex + i] < 0xff)
						{
							sb = (byte)((sb * mask[maskIndex + i] + 0xff) >> 8);
						}
						if (sb != 0)
						{
							tg = backdrop[backdropIndex + i];

							var tai = (byte)(0xff - a);
							var sai = (byte)(0xff - sb);

							int tr_sa = tg * sb;
							int tg_sa = sr * a;
							int tb_sa = sb * a;

							tg = (byte)((tg_sa + tr_sa) >= tb_sa ? tb_sa + sr * tai + tg * sai + 0xff >> 8 : (tr_sa / (0xff - ((sr << 8) / sb)) + (sr * tai + tg * sai + 0xff >> 8)));
							backdrop[backdropIndex + i] = tg;
						}
					}
				}
			}
		}
	}
}
