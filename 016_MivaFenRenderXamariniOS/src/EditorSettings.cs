using System;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Per-pixel darken compositing for the same four buffer layouts. Unlike the dodge routines,
    /// coverage scales the colour channels as well as alpha for ARGB and RGB sources.
    /// </summary>
    internal class EditorSettings : FileScope
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EditorSettings" /> class.
        /// </summary>
        public EditorSettings() 
        {
        }

		/// <summary>
		/// Blends a line of source pixels into the destination using the darken rule.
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

				for (int i = 0; i < count; i++)
				{
					if (opacity[opacityOffset + i] != 0)
					{
						/* Get the parameters */
						src_colora = (byte)((source[sourceOffset + i] >> 24) & 0xff);
						src_colorr = (byte)((source[sourceOffset + i] >> 16) & 0xff);
						src_colorg = (byte)((source[sourceOffset + i] >> 8) & 0xff);
						src_colorb = (byte)(source[sourceOffset + i] & 0xff);

						if (opacity[opacityOffset + i] < 0xff)
						{
							// All four channels are scaled by coverage with the same round-up
							// shift; e.g. red 255 at mask 128 gives (32640 + 255) >> 8 = 128.
							src_colorr = (byte)(((src_colorr * opacity[opacityOffset + i]) + 0xff) >> 8);
							src_colorg = (byte)(((src_colorg * opacity[opacityOffset + i]) + 0xff) >> 8);
							src_colorb = (byte)(((src_colorb * opacity[opacityOffset + i]) + 0xff) >> 8);
							src_colora = (byte)(((src_colora * opacity[opacityOffset + i]) + 0xff) >> 8);
						}

						if (src_colora != 0)
						{
							/* Get the orig pixel value */
							tgra = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
							tgrr = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
							tgrg = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
							tgrb = (byte)(destination[destinationOffset + i] & 0xff);

							// src_dif is the part of the source that lands on transparent
							// backdrop; way_alpha below is the backdrop left uncovered by the
							// source.
							byte src_dif = (byte)(0xff - tgra);

							/* Figure out what the final alpha will be */
							dst_alpha = (byte)(src_colora + (tgra - ((src_colora * tgra + 0xff) >> 8)));

							byte way_alpha = (byte)(0xff - src_colora);

							// Darken keeps the smaller of src*Da and dst*Sa, then adds source over
							// bare backdrop and uncovered backdrop; the sum is at most 3 * 65025
							// before the shift, well inside int.
							bgrr = (byte)((Math.Min(src_colorr * tgra, tgrr * src_colora) + src_colorr * src_dif + tgrr * way_alpha + 0xff) >> 8);
							bgrg = (byte)((Math.Min(src_colorg * tgra, tgrg * src_colora) + src_colorg * src_dif + tgrg * way_alpha + 0xff) >> 8);
							bgrb = (byte)((Math.Min(src_colorb * tgra, tgrb * src_colora) + src_colorb * src_dif + tgrb * way_alpha + 0xff) >> 8);

							bgra = dst_alpha;

							// Packed back in the A, R, G, B order used for reading.
							destination[destinationOffset + i] = (bgra << 24) + (bgrr << 16) + (bgrg << 8) + bgrb;
						}
					}
				}
			}
		}


		/// <summary>
		/// Blends a solid color into a line of destination pixels using the darken rule.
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

				for (int i = 0; i < count; i++)
				{
					// Solid colour variant of the ARGB darken overload; the colour is unpacked per
					// pixel because coverage overwrites the channel values.
					if (opacity[opacityOffset + i] != 0)
					{
						/* Get the parameters */
						src_colora = (byte)((color >> 24) & 0xff);
						src_colorr = (byte)((color >> 16) & 0xff);
						src_colorg = (byte)((color >> 8) & 0xff);
						src_colorb = (byte)(color & 0xff);

						if (opacity[opacityOffset + i] < 0xff)
						{
							src_colorr = (byte)(((src_colorr * opacity[opacityOffset + i]) + 0xff) >> 8);
							src_colorg = (byte)(((src_colorg * opacity[opacityOffset + i]) + 0xff) >> 8);
							src_colorb = (byte)(((src_colorb * opacity[opacityOffset + i]) + 0xff) >> 8);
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

							/* Figure out what the final alpha will be */
							dst_alpha = (byte)(src_colora + (tgra - ((src_colora * tgra + 0xff) >> 8)));

							byte way_alpha = (byte)(0xff - src_colora);

							bgrr = (byte)((Math.Min(src_colorr * tgra, tgrr * src_colora) + src_colorr * src_dif + tgrr * way_alpha + 0xff) >> 8);
							bgrg = (byte)((Math.Min(src_colorg * tgra, tgrg * src_colora) + src_colorg * src_dif + tgrg * way_alpha + 0xff) >> 8);
							bgrb = (byte)((Math.Min(src_colorb * tgra, tgrb * src_colora) + src_colorb * src_dif + tgrb * way_alpha + 0xff) >> 8);

							bgra = dst_alpha;

							destination[destinationOffset + i] = (bgra << 24) + (bgrr << 16) + (bgrg << 8) + bgrb;
						}
					}
				}
			}
		}

		/// <summary>
		/// Blends a line of RGBA source pixels into RGBA destination pixels using the darken rule.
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
							src_colorr = (byte)(((src_colorr * opacity[opacityOffset + i]) + 0xff) >> 8);
							src_colorg = (byte)(((src_colorg * opacity[opacityOffset + i]) + 0xff) >> 8);
							src_colorb = (byte)(((src_colorb * opacity[opacityOffset + i]) + 0xff) >> 8);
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

							/* Figure out what the final alpha will be */
							dst_alpha = (byte)(src_colora + (tgra - ((src_colora * tgra + 0xff) >> 8)));

							byte way_alpha = (byte)(0xff - src_colora);

							bgrr = (byte)((Math.Min(src_colorr * tgra, tgrr * src_colora) + src_colorr * src_dif + tgrr * way_alpha + 0xff) >> 8);
							bgrg = (byte)((Math.Min(src_colorg * tgra, tgrg * src_colora) + src_colorg * src_dif + tgrg * way_alpha + 0xff) >> 8);
							bgrb = (byte)((Math.Min(src_colorb * tgra, tgrb * src_colora) + src_colorb * src_dif + tgrb * way_alpha + 0xff) >> 8);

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
		/// Blends a solid color into a line of RGBA destination pixels using the darken rule.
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

				for (int i = 0; i < count; i++)
				{
					// Solid ARGB colour onto RGBA bytes, otherwise the same steps as the per-pixel
					// RGBA darken overload.
					if (opacity[opacityOffset + i] != 0)
					{
						/* Get the parameters */
						src_colora = (byte)((color >> 24) & 0xff);
						src_colorr = (byte)((color >> 16) & 0xff);
						src_colorg = (byte)((color >> 8) & 0xff);
						src_colorb = (byte)(color & 0xff);

						if (opacity[opacityOffset + i] < 0xff)
						{
							src_colorr = (byte)(((src_colorr * opacity[opacityOffset + i]) + 0xff) >> 8);
							src_colorg = (byte)(((src_colorg * opacity[opacityOffset + i]) + 0xff) >> 8);
							src_colorb = (byte)(((src_colorb * opacity[opacityOffset + i]) + 0xff) >> 8);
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

							/* Figure out what the final alpha will be */
							dst_alpha = (byte)(src_colora + (tgra - ((src_colora * tgra + 0xff) >> 8)));

							byte way_alpha = (byte)(0xff - src_colora);

							bgrr = (byte)((Math.Min(src_colorr * tgra, tgrr * src_colora) + src_colorr * src_dif + tgrr * way_alpha + 0xff) >> 8);
							bgrg = (byte)((Math.Min(src_colorg * tgra, tgrg * src_colora) + src_colorg * src_dif + tgrg * way_alpha + 0xff) >> 8);
							bgrb = (byte)((Math.Min(src_colorb * tgra, tgrb * src_colora) + src_colorb * src_dif + tgrb * way_alpha + 0xff) >> 8);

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
		/// Blends a line of RGBA source pixels into opaque RGB destination pixels using the darken rule.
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

			{
				byte bgrr, bgrg, bgrb;
				byte tgra, tgrr, tgrg, tgrb;
				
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
							src_colorr = (byte)(((src_colorr * opacity[opacityOffset + i]) + 0xff) >> 8);
							src_colorg = (byte)(((src_colorg * opacity[opacityOffset + i]) + 0xff) >> 8);
							src_colorb = (byte)(((src_colorb * opacity[opacityOffset + i]) + 0xff) >> 8);
							src_colora = (byte)(((src_colora * opacity[opacityOffset + i]) + 0xff) >> 8);
						}
						if (src_colora != 0)
						{
							/* Get the orig pixel value */
							tgrr = destination[destinationOffset + 3 * i];
							tgrg = destination[destinationOffset + 3 * i + 1];
							tgrb = destination[destinationOffset + 3 * i + 2];
							// The RGB destination counts as opaque, so src_dif is zero and no
							// source-only term is added.
							tgra = 0xff;

							byte src_dif = (byte)(0xff - tgra);
							byte way_alpha = (byte)(0xff - src_colora);

							bgrr = (byte)((Math.Min(src_colorr * tgra, tgrr * src_colora) + src_colorr * src_dif + tgrr * way_alpha + 0xff) >> 8);
							bgrg = (byte)((Math.Min(src_colorg * tgra, tgrg * src_colora) + src_colorg * src_dif + tgrg * way_alpha + 0xff) >> 8);
							bgrb = (byte)((Math.Min(src_colorb * tgra, tgrb * src_colora) + src_colorb * src_dif + tgrb * way_alpha + 0xff) >> 8);

							// Only the three colour bytes are written back; the destination keeps
							// no alpha.
							destination[destinationOffset + 3 * i] = bgrr;
							destination[destinationOffset + 3 * i + 1] = bgrg;
							destination[destinationOffset + 3 * i + 2] = bgrb;
						}
					}
				}
			}
		}

		/// <summary>
		/// Blends a solid color into a line of opaque RGB destination pixels using the darken rule.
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
			{
				byte bgrr, bgrg, bgrb;
 				byte tgra, tgrr, tgrg, tgrb;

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
							src_colorr = (byte)(((src_colorr * opacity[opacityOffset + i]) + 0xff) >> 8);
							src_colorg = (byte)(((src_colorg * opacity[opacityOffset + i]) + 0xff) >> 8);
							src_colorb = (byte)(((src_colorb * opacity[opacityOffset + i]) + 0xff) >> 8);
							src_colora = (byte)(((src_colora * opacity[opacityOffset + i]) + 0xff) >> 8);
						}

						if (src_colora != 0)
						{
							/* Get the orig pixel value */
							tgrr = destination[destinationOffset + 3 * i];
							tgrg = destination[destinationOffset + 3 * i + 1];
							tgrb = destination[destinationOffset + 3 * i + 2];
							// Opaque RGB destination, as in the per-pixel RGB darken overload.
							tgra = 0xff;

							byte src_dif = (byte)(0xff - tgra);
							byte way_alpha = (byte)(0xff - src_colora);

							bgrr = (byte)((Math.Min(src_colorr * tgra, tgrr * src_colora) + src_colorr * src_dif + tgrr * way_alpha + 0xff) >> 8);
							bgrg = (byte)((Math.Min(src_colorg * tgra, tgrg * src_colora) + src_colorg * src_dif + tgrg * way_alpha + 0xff) >> 8);
							bgrb = (byte)((Math.Min(src_colorb * tgra, tgrb * src_colora) + src_colorb * src_dif + tgrb * way_alpha + 0xff) >> 8);

							destination[destinationOffset + 3 * i] = bgrr;
							destination[destinationOffset + 3 * i + 1] = bgrg;
							destination[destinationOffset + 3 * i + 2] = bgrb;
						}
					}
				}
			}
		}

		/// <summary>
		/// Blends a line of gray-alpha source pixels into opaque gray destination pixels using the darken rule.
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
			// As in the grey dodge routines, src_colora is the fixed destination alpha, src_colorr
			// the grey and src_colorb the source alpha; only alpha is scaled by coverage here.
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

							// Single-channel darken: the smaller of grey*Da and backdrop*Sa plus
							// the uncovered terms, rounded up before the shift.
							bgrr = (byte)((Math.Min(src_colorr * src_colora, tgrr * src_colorb) + src_colorr * src_dif + tgrr * way_alpha + 0xff) >> 8);

							destination[destinationOffset + i] = bgrr;
						}
					}
				}
			}
		}

		/// <summary>
		/// Blends a solid gray-alpha color into a line of opaque gray destination pixels using the darken rule.
		/// </summary>
		/// <param name="destination">Destination pixel buffer.</param>
		/// <param name="destinationOffset">Start offset in the destination buffer.</param>
		/// <param name="count">Count of pixels to be processed.</param>
		/// <param name="color">Source color, gray in the low byte and alpha in the next byte.</param>
		/// <param name="opacity">Per-pixel opacity mask.</param>
		/// <param name="opacityOffset">Start offset in the opacity mask.</param>
		internal override void NavigateProcess(byte[] destination, int destinationOffset, int count, int color, byte[] opacity, int opacityOffset)
		{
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

							bgrr = (byte)((Math.Min(src_colorr * src_colora, tgrr * src_colorb) + src_colorr * src_dif + tgrr * way_alpha + 0xff) >> 8);

							destination[destinationOffset + i] = bgrr;
						}
					}
				}
			}
		}
    }
}
