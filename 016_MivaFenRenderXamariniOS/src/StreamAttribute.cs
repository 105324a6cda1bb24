namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Per-pixel colour-dodge compositing for packed ARGB ints, RGBA bytes, RGB bytes and
    /// grey-with-alpha bytes. Each overload walks count pixels and leaves a pixel untouched when
    /// its mask byte is zero or its scaled source alpha rounds to zero.
    /// </summary>
    internal class StreamAttribute : FileScope
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StreamAttribute" /> class.
        /// </summary>
        public StreamAttribute() 
        {
        }

		/// <summary>
		/// Blends a line of source pixels into the destination using the color dodge rule.
		/// </summary>
		/// <param name="destination">Destination pixel buffer.</param>
		/// <param name="destinationOffset">Start offset in the destination buffer.</param>
		/// <param name="count">Count of pixels to be processed.</param>
		/// <param name="source">Source pixel buffer.</param>
		/// <param name="sourceOffset">Start offset in the source buffer.</param>
		/// <param name="opacity">Per-pixel opacity mask.</param>
		/// <param name="opacityOffset">Start offset in the opacity mask.</param>
		internal override void BatchBuildLine(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] opacity, int opacityOffset)
		{
			{
				byte bgra, bgrr, bgrg, bgrb;
				byte tgra, tgrr, tgrg, tgrb;
				byte src_colora, src_colorr, src_colorg, src_colorb;
				byte dst_alpha;
				
				// The caller must size all three buffers for count pixels from their offsets; no
				// bounds are checked here, and a count of zero or less writes nothing.
				for (int i = 0; i < count; i++)
				{
					if (opacity[opacityOffset + i] != 0)
					{
						/* Get the parameters */
						src_colora = (byte)((source[sourceOffset + i] >> 24) & 0xff);
						src_colorr = (byte)((source[sourceOffset + i] >> 16) & 0xff);
						src_colorg = (byte)((source[sourceOffset + i] >> 8) & 0xff);
						src_colorb = (byte)(source[sourceOffset + i] & 0xff);

						// A mask of 0xff skips the scaling, so a fully covered pixel keeps its
						// exact source alpha instead of a rounded one.
						if (opacity[opacityOffset + i] < 0xff)
						{
							// Only alpha is scaled by coverage; the colour channels stay unscaled
							// because the dodge terms below weight them by alpha. Adding 0xff
							// before the shift rounds up, e.g. alpha 200 at mask 128 gives (25600
							// + 255) >> 8 = 100.
							src_colora = (byte)(((src_colora * opacity[opacityOffset + i]) + 0xff) >> 8);
						}

						// Skipping zero alpha matters beyond speed: the dodge quotient below
						// divides by src_colora.
						if (src_colora != 0)
						{
							/* Get the orig pixel value */
							tgra = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
							tgrr = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
							tgrg = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
							tgrb = (byte)(destination[destinationOffset + i] & 0xff);

							// src_dif is the share of source seen where the destination is
							// transparent, and way_alpha the share of destination left uncovered
							// by the source.
							byte src_dif = (byte)(0xff - tgra);
							byte way_alpha = (byte)(0xff - src_colora);

							int dst_r = tgrr * src_colora;
							int dst_g = tgrg * src_colora;
							int dst_b = tgrb * src_colora;
							int src_r = src_colorr * tgra;
							int src_g = src_colorg * tgra;
							int src_b = src_colorb * tgra;
							// Both products fit easily in int: at most 255 * 255 = 65025.
							int both_alpha = src_colora * tgra;

							// When src*Da + dst*Sa reaches Sa*Da the dodge saturates and the
							// blended term is the full Sa*Da. Otherwise dst_r is divided by 255
							// minus (src << 8) / Sa; in this branch src*Da < Sa*(Da - dst), which
							// keeps src below Sa, so the divisor stays positive. The shared tail
							// adds the source over bare backdrop and the backdrop not covered by
							// source, rounded up by 0xff before the shift.
							bgrr = (byte)(src_r + dst_r >= both_alpha ? (both_alpha + src_colorr * src_dif + tgrr * way_alpha + 0xff) >> 8 : dst_r / (0xff - (src_colorr << 8) / src_colora) + ((src_colorr * src_dif + tgrr * way_alpha + 0xff) >> 8));
							bgrg = (byte)(src_g + dst_g >= both_alpha ? (both_alpha + src_colorg * src_dif + tgrg * way_alpha + 0xff) >> 8 : dst_g / (0xff - (src_colorg << 8) / src_colora) + ((src_colorg * src_dif + tgrg * way_alpha + 0xff) >> 8));
							bgrb = (byte)(src_b + dst_b >= both_alpha ? (both_alpha + src_colorb * src_dif + tgrb * way_alpha + 0xff) >> 8 : dst_b / (0xff - (src_colorb << 8) / src_colora) + ((src_colorb * src_dif + tgrb * way_alpha + 0xff) >> 8));

							/* Figure out what the final alpha will be */
							dst_alpha = (byte)(src_colora + (tgra - ((src_colora * tgra + 0xff) >> 8)));

							bgra = dst_alpha;

							// Channels are repacked in the same A, R, G, B byte order they were
							// read in; bgra in the top byte makes the int negative once alpha is
							// 0x80 or more, which the readers above handle by masking with 0xff.
							destination[destinationOffset + i] = (bgra << 24) + (bgrr << 16) + (bgrg << 8) + bgrb;
						}
					}
				}
			}
		}

		/// <summary>
		/// Blends a solid color into a line of destination pixels using the color dodge rule.
		/// </summary>
		/// <param name="destination">Destination pixel buffer.</param>
		/// <param name="destinationOffset">Start offset in the destination buffer.</param>
		/// <param name="count">Count of pixels to be processed.</param>
		/// <param name="color">Source color in ARGB format.</param>
		/// <param name="opacity">Per-pixel opacity mask.</param>
		/// <param name="opacityOffset">Start offset in the opacity mask.</param>
		internal override void BatchBuildLine(int[] destination, int destinationOffset, int count, int color, byte[] opacity, int opacityOffset)
		{
			{
				byte bgra, bgrr, bgrg, bgrb;
				byte tgra, tgrr, tgrg, tgrb;
				byte src_colora, src_colorr, src_colorg, src_colorb;
				byte dst_alpha;

				// Same as the per-pixel ARGB overload, with one solid colour for every pixel. The
				// colour is unpacked again per pixel because coverage overwrites src_colora.
				for (int i = 0; i < count; i++)
				{
					if (opacity[opacityOffset + i] != 0)
					{
						/* Get the parameters */
						src_colora = (byte)((color >> 24) & 0xff);
						src_colorr = (byte)((color >> 16) & 0xff);
						src_colorg = (byte)((color >> 8) & 0xff);
						src_colorb = (byte)(color & 0xff);

						if (opacity[opacityOffset + i] < 0xff)
						{
							src_colora = (byte)(((src_colora * opacity[opacityOffset + i]) + 0xff) >> 8);
						}

						if (src_colora != 0)
						{
							/* Get the orig pixel value */
							tgra = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
							tgrr = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
							tgrg = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
							tgrb = (byte)(destination[destinationOffset + i] & 0xff);

							byte src_dif = (byte)(0xff - tgra);
							byte way_alpha = (byte)(0xff - src_colora);

							int dst_r = tgrr * src_colora;
							int dst_g = tgrg * src_colora;
							int dst_b = tgrb * src_colora;
							int src_r = src_colorr * tgra;
							int src_g = src_colorg * tgra;
							int src_b = src_colorb * tgra;
							int both_alpha = src_colora * tgra;

							bgrr = (byte)(src_r + dst_r >= both_alpha ? (both_alpha + src_colorr * src_dif + tgrr * way_alpha + 0xff) >> 8 : dst_r / (0xff - (src_colorr << 8) / src_colora) + ((src_colorr * src_dif + tgrr * way_alpha + 0xff) >> 8));
							bgrg = (byte)(src_g + dst_g >= both_alpha ? (both_alpha + src_colorg * src_dif + tgrg * way_alpha + 0xff) >> 8 : dst_g / (0xff - (src_colorg << 8) / src_colora) + ((src_colorg * src_dif + tgrg * way_alpha + 0xff) >> 8));
							bgrb = (byte)(src_b + dst_b >= both_alpha ? (both_alpha + src_colorb * src_dif + tgrb * way_alpha + 0xff) >> 8 : dst_b / (0xff - (src_colorb << 8) / src_colora) + ((src_colorb * src_dif + tgrb * way_alpha + 0xff) >> 8));

							/* Figure out what the final alpha will be */
							dst_alpha = (byte)(src_colora + (tgra - ((src_colora * tgra + 0xff) >> 8)));

							bgra = dst_alpha;

							destination[destinationOffset + i] = (bgra << 24) + (bgrr << 16) + (bgrg << 8) + bgrb;
						}
					}
				}
			}
		}

		/// <summary>
		/// Blends a line of RGBA source pixels into RGBA destination pixels using the color dodge rule.
		/// </summary>
		/// <param name="destination">Destination pixel buffer.</param>
		/// <param name="destinationOffset">Start offset in the destination buffer.</param>
		/// <param name="count">Count of pixels to be processed.</param>
		/// <param name="source">Source pixel buffer.</param>
		/// <param name="sourceOffset">Start offset in the source buffer.</param>
		/// <param name="opacity">Per-pixel opacity mask.</param>
		/// <param name="opacityOffset">Start offset in the opacity mask.</param>
		internal override void BatchBuildLine(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] opacity, int opacityOffset)
		{
			{
				byte bgra, bgrr, bgrg, bgrb;
				byte tgra, tgrr, tgrg, tgrb;
				byte src_colora, src_colorr, src_colorg, src_colorb;
				byte dst_alpha;

				// Bytes are laid out R, G, B, A with a four-byte stride, unlike the ARGB int order
				// of the overloads above.
				for (int i = 0; i < count; i++)
				{
					if (opacity[opacityOffset + i] != 0)
					{
						/* Get the parameters */
						src_colorr = source[sourceOffset + 4 * i];
						src_colorg = source[sourceOffset + 4 * i + 1];
						src_colorb = source[sourceOffset + 4 * i + 2];
						src_colora = source[sourceOffset + 4 * i + 3];

						if (opacity[opacityOffset + i] < 0xff)
						{
							src_colora = (byte)(((src_colora * opacity[opacityOffset + i]) + 0xff) >> 8);
						}

						if (src_colora != 0)
						{
							/* Get the orig pixel value */
							tgrr = destination[destinationOffset + 4 * i];
							tgrg = destination[destinationOffset + 4 * i + 1];
							tgrb = destination[destinationOffset + 4 * i + 2];
							tgra = destination[destinationOffset + 4 * i + 3];

							byte src_dif = (byte)(0xff - tgra);
							byte way_alpha = (byte)(0xff - src_colora);

							int dst_r = tgrr * src_colora;
							int dst_g = tgrg * src_colora;
							int dst_b = tgrb * src_colora;
							int src_r = src_colorr * tgra;
							int src_g = src_colorg * tgra;
							int src_b = src_colorb * tgra;
							int both_alpha = src_colora * tgra;

							bgrr = (byte)(src_r + dst_r >= both_alpha ? (both_alpha + src_colorr * src_dif + tgrr * way_alpha + 0xff) >> 8 : dst_r / (0xff - (src_colorr << 8) / src_colora) + ((src_colorr * src_dif + tgrr * way_alpha + 0xff) >> 8));
							bgrg = (byte)(src_g + dst_g >= both_alpha ? (both_alpha + src_colorg * src_dif + tgrg * way_alpha + 0xff) >> 8 : dst_g / (0xff - (src_colorg << 8) / src_colora) + ((src_colorg * src_dif + tgrg * way_alpha + 0xff) >> 8));
							bgrb = (byte)(src_b + dst_b >= both_alpha ? (both_alpha + src_colorb * src_dif + tgrb * way_alpha + 0xff) >> 8 : dst_b / (0xff - (src_colorb << 8) / src_colora) + ((src_colorb * src_dif + tgrb * way_alpha + 0xff) >> 8));

							/* Figure out what the final alpha will be */
							dst_alpha = (byte)(src_colora + (tgra - ((src_colora * tgra + 0xff) >> 8)));

							bgra = dst_alpha;

							destination[destinationOffset + 4 * i] = bgrr;
							destination[destinationOffset + 4 * i + 1] = bgrg;
							destination[destinationOffset + 4 * i + 2] = bgrb;
							destination[destinationOffset + 4 * i + 3] = bgra;
						}
					}
				}
			}
		}


		/// <summary>
		/// Blends a solid color into a line of RGBA destination pixels using the color dodge rule.
		/// </summary>
		/// <param name="destination">Destination pixel buffer.</param>
		/// <param name="destinationOffset">Start offset in the destination buffer.</param>
		/// <param name="count">Count of pixels to be processed.</param>
		/// <param name="color">Source color in ARGB format.</param>
		/// <param name="opacity">Per-pixel opacity mask.</param>
		/// <param name="opacityOffset">Start offset in the opacity mask.</param>
		internal override void BatchBuildLine(byte[] destination, int destinationOffset, int count, int color, byte[] opacity, int opacityOffset)
		{
			{
				byte bgra, bgrr, bgrg, bgrb;
				byte tgra, tgrr, tgrg, tgrb;
				byte src_colora, src_colorr, src_colorg, src_colorb;
				byte dst_alpha;

				// Solid ARGB colour onto RGBA bytes; only the destination layout differs from the
				// int overload.
				for (int i = 0; i < count; i++)
				{
					if (opacity[opacityOffset + i] != 0)
					{
						/* Get the parameters */
						src_colora = (byte)((color >> 24) & 0xff);
						src_colorr = (byte)((color >> 16) & 0xff);
						src_colorg = (byte)((color >> 8) & 0xff);
						src_colorb = (byte)(color & 0xff);

						if (opacity[opacityOffset + i] < 0xff)
						{
							src_colora = (byte)(((src_colora * opacity[opacityOffset + i]) + 0xff) >> 8);
						}

						if (src_colora != 0)
						{
							/* Get the orig pixel value */
							tgrr = destination[destinationOffset + 4 * i];
							tgrg = destination[destinationOffset + 4 * i + 1];
							tgrb = destination[destinationOffset + 4 * i + 2];
							tgra = destination[destinationOffset + 4 * i + 3];

							byte src_dif = (byte)(0xff - tgra);
							byte way_alpha = (byte)(0xff - src_colora);

							int dst_r = tgrr * src_colora;
							int dst_g = tgrg * src_colora;
							int dst_b = tgrb * src_colora;
							int src_r = src_colorr * tgra;
							int src_g = src_colorg * tgra;
							int src_b = src_colorb * tgra;
							int both_alpha = src_colora * tgra;

							bgrr = (byte)(src_r + dst_r >= both_alpha ? (both_alpha + src_colorr * src_dif + tgrr * way_alpha + 0xff) >> 8 : dst_r / (0xff - (src_colorr << 8) / src_colora) + ((src_colorr * src_dif + tgrr * way_alpha + 0xff) >> 8));
							bgrg = (byte)(src_g + dst_g >= both_alpha ? (both_alpha + src_colorg * src_dif + tgrg * way_alpha + 0xff) >> 8 : dst_g / (0xff - (src_colorg << 8) / src_colora) + ((src_colorg * src_dif + tgrg * way_alpha + 0xff) >> 8));
							bgrb = (byte)(src_b + dst_b >= both_alpha ? (both_alpha + src_colorb * src_dif + tgrb * way_alpha + 0xff) >> 8 : dst_b / (0xff - (src_colorb << 8) / src_colora) + ((src_colorb * src_dif + tgrb * way_alpha + 0xff) >> 8));

							/* Figure out what the final alpha will be */
							dst_alpha = (byte)(src_colora + (tgra - ((src_colora * tgra + 0xff) >> 8)));

							bgra = dst_alpha;

							destination[destinationOffset + 4 * i] = bgrr;
							destination[destinationOffset + 4 * i + 1] = bgrg;
							destination[destinationOffset + 4 * i + 2] = bgrb;
							destination[destinationOffset + 4 * i + 3] = bgra;
						}
					}
				}
			}
		}

		/// <summary>
		/// Blends a line of RGBA source pixels into opaque RGB destination pixels using the color dodge rule.
		/// </summary>
		/// <param name="destination">Destination pixel buffer.</param>
		/// <param name="destinationOffset">Start offset in the destination buffer.</param>
		/// <param name="count">Count of pixels to be processed.</param>
		/// <param name="source">Source pixel buffer.</param>
		/// <param name="sourceOffset">Start offset in the source buffer.</param>
		/// <param name="opacity">Per-pixel opacity mask.</param>
		/// <param name="opacityOffset">Start offset in the opacity mask.</param>
		internal override void ResolveServer(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] opacity, int opacityOffset)
		{				
			byte src_colora, src_colorr, src_colorg, src_colorb;
			// An RGB destination has no alpha channel, so it is treated as fully opaque; with tgra
			// fixed at 0xff, src_dif is always zero and the source-only term drops out.
			byte tgra = 0xff;

			{
				byte bgrr, bgrg, bgrb;
				byte tgrr, tgrg, tgrb;
				
				for (int i = 0; i < count; i++)
				{
					if (opacity[opacityOffset + i] != 0)
					{
						/* Get the parameters */
						src_colorr = source[sourceOffset + 4 * i];
						src_colorg = source[sourceOffset + 4 * i + 1];
						src_colorb = source[sourceOffset + 4 * i + 2];
						src_colora = source[sourceOffset + 4 * i + 3];

						if (opacity[opacityOffset + i] < 0xff)
						{
							src_colora = (byte)(((src_colora * opacity[opacityOffset + i]) + 0xff) >> 8);
						}

						if (src_colora != 0)
						{
							/* Get the orig pixel value */
							tgrr = destination[destinationOffset + 3 * i];
							tgrg = destination[destinationOffset + 3 * i + 1];
							tgrb = destination[destinationOffset + 3 * i + 2];

							byte src_dif = (byte)(0xff - tgra);
							byte way_alpha = (byte)(0xff - src_colora);

							int dst_r = tgrr * src_colora;
							int dst_g = tgrg * src_colora;
							int dst_b = tgrb * src_colora;
							int src_r = src_colorr * tgra;
							int src_g = src_colorg * tgra;
							int src_b = src_colorb * tgra;
							int both_alpha = src_colora * tgra;

							bgrr = (byte)(src_r + dst_r >= both_alpha ? (both_alpha + src_colorr * src_dif + tgrr * way_alpha + 0xff) >> 8 : dst_r / (0xff - (src_colorr << 8) / src_colora) + ((src_colorr * src_dif + tgrr * way_alpha + 0xff) >> 8));
							bgrg = (byte)(src_g + dst_g >= both_alpha ? (both_alpha + src_colorg * src_dif + tgrg * way_alpha + 0xff) >> 8 : dst_g / (0xff - (src_colorg << 8) / src_colora) + ((src_colorg * src_dif + tgrg * way_alpha + 0xff) >> 8));
							bgrb = (byte)(src_b + dst_b >= both_alpha ? (both_alpha + src_colorb * src_dif + tgrb * way_alpha + 0xff) >> 8 : dst_b / (0xff - (src_colorb << 8) / src_colora) + ((src_colorb * src_dif + tgrb * way_alpha + 0xff) >> 8));

							// No alpha byte is written; the result stays three bytes per pixel.
							destination[destinationOffset + 3 * i] = bgrr;
							destination[destinationOffset + 3 * i + 1] = bgrg;
							destination[destinationOffset + 3 * i + 2] = bgrb;
						}
					}
				}
			}
		}

		/// <summary>
		/// Blends a solid color into a line of opaque RGB destination pixels using the color dodge rule.
		/// </summary>
		/// <param name="destination">Destination pixel buffer.</param>
		/// <param name="destinationOffset">Start offset in the destination buffer.</param>
		/// <param name="count">Count of pixels to be processed.</param>
		/// <param name="color">Source color in ARGB format.</param>
		/// <param name="opacity">Per-pixel opacity mask.</param>
		/// <param name="opacityOffset">Start offset in the opacity mask.</param>
		internal override void ResolveServer(byte[] destination, int destinationOffset, int count, int color, byte[] opacity, int opacityOffset)
		{				
			byte src_colora, src_colorr, src_colorg, src_colorb;
			// Opaque RGB destination as in the per-pixel RGB overload, but with a solid ARGB
			// source.
			byte tgra = 0xff;
			{
				byte bgrr, bgrg, bgrb;
 				byte tgrr, tgrg, tgrb;

				for (int i = 0; i < count; i++)
				{
					if (opacity[opacityOffset + i] != 0)
					{
						/* Get the parameters */
						src_colora = (byte)((color >> 24) & 0xff);
						src_colorr = (byte)((color >> 16) & 0xff);
						src_colorg = (byte)((color >> 8) & 0xff);
						src_colorb = (byte)(color & 0xff);

						if (opacity[opacityOffset + i] < 0xff)
						{
							src_colora = (byte)(((src_colora * opacity[opacityOffset + i]) + 0xff) >> 8);
						}

						if (src_colora != 0)
						{
							/* Get the orig pixel value */
							tgrr = destination[destinationOffset + 3 * i];
							tgrg = destination[destinationOffset + 3 * i + 1];
							tgrb = destination[destinationOffset + 3 * i + 2];

							byte src_dif = (byte)(0xff - tgra);
							byte way_alpha = (byte)(0xff - src_colora);

							int dst_r = tgrr * src_colora;
							int dst_g = tgrg * src_colora;
							int dst_b = tgrb * src_colora;
							int src_r = src_colorr * tgra;
							int src_g = src_colorg * tgra;
							int src_b = src_colorb * tgra;
							int both_alpha = src_colora * tgra;

							bgrr = (byte)(src_r + dst_r >= both_alpha ? (both_alpha + src_colorr * src_dif + tgrr * way_alpha + 0xff) >> 8 : dst_r / (0xff - (src_colorr << 8) / src_colora) + ((src_colorr * src_dif + tgrr * way_alpha + 0xff) >> 8));
							bgrg = (byte)(src_g + dst_g >= both_alpha ? (both_alpha + src_colorg * src_dif + tgrg * way_alpha + 0xff) >> 8 : dst_g / (0xff - (src_colorg << 8) / src_colora) + ((src_colorg * src_dif + tgrg * way_alpha + 0xff) >> 8));
							bgrb = (byte)(src_b + dst_b >= both_alpha ? (both_alpha + src_colorb * src_dif + tgrb * way_alpha + 0xff) >> 8 : dst_b / (0xff - (src_colorb << 8) / src_colora) + ((src_colorb * src_dif + tgrb * way_alpha + 0xff) >> 8));

							destination[destinationOffset + 3 * i] = bgrr;
							destination[destinationOffset + 3 * i + 1] = bgrg;
							destination[destinationOffset + 3 * i + 2] = bgrb;
						}
					}
				}
			}
		}

		/// <summary>
		/// Blends a line of gray-alpha source pixels into opaque gray destination pixels using the color dodge rule.
		/// </summary>
		/// <param name="destination">Destination pixel buffer.</param>
		/// <param name="destinationOffset">Start offset in the destination buffer.</param>
		/// <param name="count">Count of pixels to be processed.</param>
		/// <param name="source">Source pixel buffer.</param>
		/// <param name="sourceOffset">Start offset in the source buffer.</param>
		/// <param name="opacity">Per-pixel opacity mask.</param>
		/// <param name="opacityOffset">Start offset in the opacity mask.</param>
		internal override void NavigateProcess(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] opacity, int opacityOffset)
		{
			// In the grey routines the names are reused: src_colora holds the fixed opaque
			// destination alpha, src_colorr the grey value and src_colorb the source alpha.
			byte src_colora = 0xff;
			{
				byte bgrr;
				byte tgrr;
				byte src_colorr, src_colorb;
                byte src_dif;
                byte way_alpha;

				for (int i = 0; i < count; i++)
				{
					if (opacity[opacityOffset + i] != 0)
					{
						/* Get the parameters */
						src_colorr = source[sourceOffset + 2 * i];
						src_colorb = source[sourceOffset + 2 * i + 1];

						// Apply opacity.
						if (opacity[opacityOffset + i] < 0xff)
						{
							src_colorb = (byte)(((src_colorb * opacity[opacityOffset + i]) + 0xff) >> 8);
						}

						if (src_colorb != 0)
						{
							/* Get the orig pixel value */
							tgrr = destination[destinationOffset + i];

							src_dif = (byte)(0xff - src_colora);
							way_alpha = (byte)(0xff - src_colorb);

							int dst_value = tgrr * src_colorb;
							int src_value = src_colorr * src_colora;
							int both_alpha = src_colorb * src_colora;

							// One-channel form of the dodge rule above; the quotient divides by
							// src_colorb, which the check above guarantees is non-zero.
							bgrr = (byte)(src_value + dst_value >= both_alpha ? (both_alpha + src_colorr * src_dif + tgrr * way_alpha + 0xff) >> 8 : dst_value / (0xff - (src_colorr << 8) / src_colorb) + ((src_colorr * src_dif + tgrr * way_alpha + 0xff) >> 8));

							destination[destinationOffset + i] = bgrr;
						}
					}
				}
			}
		}

		/// <summary>
		/// Blends a solid gray-alpha color into a line of opaque gray destination pixels using the color dodge rule.
		/// </summary>
		/// <param name="destination">Destination pixel buffer.</param>
		/// <param name="destinationOffset">Start offset in the destination buffer.</param>
		/// <param name="count">Count of pixels to be processed.</param>
		/// <param name="color">Source color, gray in the low byte and alpha in the next byte.</param>
		/// <param name="opacity">Per-pixel opacity mask.</param>
		/// <param name="opacityOffset">Start offset in the opacity mask.</param>
		internal override void NavigateProcess(byte[] destination, int destinationOffset, int count, int color, byte[] opacity, int opacityOffset)
		{
			// Same naming as the per-pixel grey overload: src_colora is the destination alpha,
			// src_colorb the source alpha.
			byte src_colora = 0xff;

            {
                byte bgrr;
				byte tgrr;
				byte src_colorr, src_colorb;

                for (int i = 0; i < count; i++)
				{
					if (opacity[opacityOffset + i] != 0)
					{
						/* Get the parameters */
						src_colorb = (byte)((color >> 8) & 0xff);
						src_colorr = (byte)(color & 0xff);

						// Apply opacity.
						if (opacity[opacityOffset + i] < 0xff)
						{
							src_colorb = (byte)(((src_colorb * opacity[opacityOffset + i]) + 0xff) >> 8);
						}

						if (src_colorb != 0)
						{
							/* Get the orig pixel value */
							tgrr = destination[destinationOffset + i];

							byte src_dif = (byte)(0xff - src_colora);
							byte way_alpha = (byte)(0xff - src_colorb);

							int dst_value = tgrr * src_colorb;
							int src_value = src_colorr * src_colora;
							int both_alpha = src_colorb * src_colora;

							bgrr = (byte)(src_value + dst_value >= both_alpha ? (both_alpha + src_colorr * src_dif + tgrr * way_alpha + 0xff) >> 8 : dst_value / (0xff - (src_colorr << 8) / src_colorb) + ((src_colorr * src_dif + tgrr * way_alpha + 0xff) >> 8));

							destination[destinationOffset + i] = bgrr;
						}
					}
				}
			}
		}
    }
}
