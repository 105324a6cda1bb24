namespace MivaFen.Render.Xamarin.Mac
{
    using System;

    /// <summary>
    /// Darken blend operation.
    /// </summary>
    class DeploymentStream : OutlineQueue
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeploymentStream" /> class.
        /// </summary>
        public DeploymentStream()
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
			// Uses Math.Min on premultiplied-style products, so the System namespace is needed.
			unchecked
			{
				byte tb, sb, tg, sg, tr, sr, ta, sa; // target and source RGBA components
				for (int i = 0; i < count; i++)
				{
					if (mask[maskIndex + i] != 0)
					{
						sa = (byte)((source[sourceIndex + i] >> 24) & 0xff);
						sr = (byte)((source[sourceIndex + i] >> 16) & 0xff);
						sg = (byte)((source[sourceIndex + i] >> 8) & 0xff);
						sb = (byte)((source[sourceIndex + i]) & 0xff);

						// Unlike dodge, darken scales colour and alpha together by coverage; with
						// sr 200 and mask 128 the colour becomes (200*128+255)>>8 = 100.
						if (mask[maskIndex + i] < 0xff)
						{
							sr = (byte)((sr * mask[maskIndex + i] + 0xff) >> 8);
							sg = (byte)((sg * mask[maskIndex + i] + 0xff) >> 8);
							sb = (byte)((sb * mask[maskIndex + i] + 0xff) >> 8);
							sa = (byte)((sa * mask[maskIndex + i] + 0xff) >> 8);
						}

						// A zero alpha after masking leaves the backdrop unchanged, and keeps
						// fully transparent sources from darkening.
						if (sa != 0)
						{
							ta = (byte)((backdrop[backdropIndex + i] >> 24) & 0xff);
							tr = (byte)((backdrop[backdropIndex + i] >> 16) & 0xff);
							tg = (byte)((backdrop[backdropIndex + i] >> 8) & 0xff);
							tb = (byte)((backdrop[backdropIndex + i]) & 0xff);

							// tai and sai weight each colour where only one layer is present.
							var tai = (byte)(0xff - ta);
							var sai = (byte)(0xff - sa);

							// Darken keeps the smaller of sr*ta and tr*sa for the overlap, then
							// adds the non-overlap parts and rounds with +0xff before >>8. Example
							// with both alphas 255, sr 100, tr 180: min(25500, 45900)+0+0+255 >> 8
							// gives 100.
							tr = (byte)((Math.Min(sr * ta, tr * sa)  + sr * tai + tr * sai + 0xff) >> 8);
							tg = (byte)((Math.Min(sg * ta, tg * sa)  + sg * tai + tg * sai + 0xff) >> 8);
							tb = (byte)((Math.Min(sb * ta, tb * sa)  + sb * tai + tb * sai + 0xff) >> 8);
							// Alpha combines as a union of coverages, the same as for dodge.
							ta = (byte)(sa + ta - ((sa * ta + 0xff) >> 8));
							// Repacking uses the A,R,G,B shift order the reads used, so other
							// overloads see a consistent layout.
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
			unchecked
			{
				byte tb, sb, tg, sg, tr, sr, ta, sa; // target and source RGBA components
				for (int i = 0; i < count; i++)
				{
					if (mask[maskIndex + i] != 0)
					{
						// One packed ARGB colour is used for the whole span; its channels are
						// reloaded per pixel because the mask scaling overwrites them.
						sa = (byte)((source >> 24) & 0xff);
						sr = (byte)((source >> 16) & 0xff);
						sg = (byte)((source >> 8) & 0xff);
						sb = (byte)((source) & 0xff);

						if (mask[maskIndex + i] < 0xff)
						{
							sr = (byte)((sr * mask[maskIndex + i] + 0xff) >> 8);
							sg = (byte)((sg * mask[maskIndex + i] + 0xff) >> 8);
							sb = (byte)((sb * mask[maskIndex + i] + 0xff) >> 8);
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

							tr = (byte)((Math.Min(sr * ta, tr * sa)  + sr * tai + tr * sai + 0xff) >> 8);
							tg = (byte)((Math.Min(sg * ta, tg * sa)  + sg * tai + tg * sai + 0xff) >> 8);
							tb = (byte)((Math.Min(sb * ta, tb * sa)  + sb * tai + tb * sai + 0xff) >> 8);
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
			unchecked
			{
				byte tb, sb, tg, sg, tr, sr, ta, sa; // target and source RGBA components
				for (int i = 0; i < count; i++)
				{
					if (mask[maskIndex + i] != 0)
					{
						// The RGBA byte layout is R,G,B,A at four bytes per pixel, indexed by 4*i
						// from sourceIndex.
						sr = source[sourceIndex + 4 * i];
						sg = source[sourceIndex + 4 * i + 1];
						sb = source[sourceIndex + 4 * i + 2];
						sa = source[sourceIndex + 4 * i + 3];

						if (mask[maskIndex + i] < 0xff)
						{
							sr = (byte)((sr * mask[maskIndex + i] + 0xff) >> 8);
							sg = (byte)((sg * mask[maskIndex + i] + 0xff) >> 8);
							sb = (byte)((sb * mask[maskIndex + i] + 0xff) >> 8);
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

							tr = (byte)((Math.Min(sr * ta, tr * sa)  + sr * tai + tr * sai + 0xff) >> 8);
							tg = (byte)((Math.Min(sg * ta, tg * sa)  + sg * tai + tg * sai + 0xff) >> 8);
							tb = (byte)((Math.Min(sb * ta, tb * sa)  + sb * tai + tb * sai + 0xff) >> 8);
							// The new alpha is computed after the colours so they use the original
							// backdrop alpha.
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
			unchecked
			{
				byte tb, sb, tg, sg, tr, sr, ta, sa; // target and source RGBA components
				for (int i = 0; i < count; i++)
				{
					if (mask[maskIndex + i] != 0)
					{
						// Packed ARGB is unpacked by shift, then written in the RGBA byte order of
						// the backdrop.
						sa = (byte)((source >> 24) & 0xff);
						sr = (byte)((source >> 16) & 0xff);
						sg = (byte)((source >> 8) & 0xff);
						sb = (byte)((source) & 0xff);

						if (mask[maskIndex + i] < 0xff)
						{
							sr = (byte)((sr * mask[maskIndex + i] + 0xff) >> 8);
							sg = (byte)((sg * mask[maskIndex + i] + 0xff) >> 8);
							sb = (byte)((sb * mask[maskIndex + i] + 0xff) >> 8);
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

							tr = (byte)((Math.Min(sr * ta, tr * sa)  + sr * tai + tr * sai + 0xff) >> 8);
							tg = (byte)((Math.Min(sg * ta, tg * sa)  + sg * tai + tg * sai + 0xff) >> 8);
							tb = (byte)((Math.Min(sb * ta, tb * sa)  + sb * tai + tb * sai + 0xff) >> 8);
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
				byte tb, sb, tg, sg, tr, sr, sa; // target and source RGBA components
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
							sr = (byte)((sr * mask[maskIndex + i] + 0xff) >> 8);
							sg = (byte)((sg * mask[maskIndex + i] + 0xff) >> 8);
							sb = (byte)((sb * mask[maskIndex + i] + 0xff) >> 8);
							sa = (byte)((sa * mask[maskIndex + i] + 0xff) >> 8);
						}

						if (sa != 0)
						{
							tr = backdrop[backdropIndex + 3 * i];
							tg = backdrop[backdropIndex + 3 * i + 1];
							tb = backdrop[backdropIndex + 3 * i + 2];
							// The RGB backdrop is treated as opaque, so tai becomes 0 and the
							// formula reduces to the min term plus tr*sai.
							byte ta = 0xff;

							var tai = (byte)(0xff - ta);
							var sai = (byte)(0xff - sa);

							tr = (byte)((Math.Min(sr * ta, tr * sa)  + sr * tai + tr * sai + 0xff) >> 8);
							tg = (byte)((Math.Min(sg * ta, tg * sa)  + sg * tai + tg * sai + 0xff) >> 8);
							tb = (byte)((Math.Min(sb * ta, tb * sa)  + sb * tai + tb * sai + 0xff) >> 8);
							// No alpha byte is written; the three-byte stride must match the
							// buffer layout.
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
				byte tb, sb, tg, sg, tr, sr, sa; // target and source RGBA components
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
							sr = (byte)((sr * mask[maskIndex + i] + 0xff) >> 8);
							sg = (byte)((sg * mask[maskIndex + i] + 0xff) >> 8);
							sb = (byte)((sb * mask[maskIndex + i] + 0xff) >> 8);
							sa = (byte)((sa * mask[maskIndex + i] + 0xff) >> 8);
						}

						if (sa != 0)
						{
							tr = backdrop[backdropIndex + 3 * i];
							tg = backdrop[backdropIndex + 3 * i + 1];
							tb = backdrop[backdropIndex + 3 * i + 2];
							byte ta = 0xff;

							var tai = (byte)(0xff - ta);
							var sai = (byte)(0xff - sa);

							tr = (byte)((Math.Min(sr * ta, tr * sa)  + sr * tai + tr * sai + 0xff) >> 8);
							tg = (byte)((Math.Min(sg * ta, tg * sa)  + sg * tai + tg * sai + 0xff) >> 8);
							tb = (byte)((Math.Min(sb * ta, tb * sa)  + sb * tai + tb * sai + 0xff) >> 8);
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
				// The gray backdrop is taken as opaque, so the fixed alpha a is 255 and tai is 0.
				byte a = 0xff;
				byte tb, sb, tg, sg, tr, sr; // target and source RGBA components
				for (int i = 0; i < count; i++)
				{
					if (mask[maskIndex + i] != 0)
					{
						// The names are reused: sg holds source gray and sr holds source alpha, in
						// gray then alpha byte order.
						sg = source[sourceIndex + 2 * i];
						sr = source[sourceIndex + 2 * i + 1];

						if (mask[maskIndex + i] < 0xff)
						{
							sg = (byte)((sg * mask[maskIndex + i] + 0xff) >> 8);
							sr = (byte)((sr * mask[maskIndex + i] + 0xff) >> 8);
						}

						if (sr != 0)
						{
							tg = backdrop[backdropIndex + i];

							var tai = (byte)(0xff - a);
							var sai = (byte)(0xff - sr);

							// Darken on one gray channel: min of source gray at full backdrop
							// weight and backdrop gray times source alpha, plus the backdrop left
							// visible by the source.
							tg = (byte)((Math.Min(sg * a, tg * sr) + sg * tai + tg * sai + 0xff) >> 8);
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
				byte tb, sb, tg, sg, tr, sr; // target and source RGBA components
				for (int i = 0; i < count; i++)
				{
					if (mask[maskIndex + i] != 0)
					{
						// The packed colour holds gray in the low byte and alpha in the next byte,
						// matching the byte order used for array sources.
						sg = (byte)((source) & 0xff);
						sr = (byte)((source >> 8) & 0xff);

						if (mask[maskIndex + i] < 0xff)
						{
							sg = (byte)((sg * mask[maskIndex + i] + 0xff) >> 8);
							sr = (byte)((sr * mask[maskIndex + i] + 0xff) >> 8);
						}

						if (sr != 0)
						{
							tg = backdrop[backdropIndex + i];

							var tai = (byte)(0xff - a);
							var sai = (byte)(0xff - sr);

							tg = (byte)((Math.Min(sg * a, tg * sr) + sg * tai + tg * sai + 0xff) >> 8);
							backdrop[backdropIndex + i] = tg;
						}
					}
				}
			}
		}
	}
}
