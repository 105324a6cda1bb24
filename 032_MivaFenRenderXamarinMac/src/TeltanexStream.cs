using System;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Blends source pixels into target pixels at the lowest level using the Overlay blend mode.
	/// </summary>
	internal class TeltanexStream
		: AssemblyToken
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TeltanexStream"/> class.
		/// </summary>
		public TeltanexStream()
			: base()
		{
		}

		/// <summary>
		/// Blends the array of source pixels into the target pixels using the Overlay blend mode.
		/// </summary>
		/// <param name="targetPixels">Destination buffer.</param>
		/// <param name="targetPos">Starting location in destination buffer</param>
		/// <param name="width">Pixels to process.</param>
		/// <param name="srcColor">Source colors.</param>
		/// <param name="srcPos">Starting location in source buffer.</param>
		/// <param name="masks">Alpha values.</param>
		/// <param name="maskPos">Starting location in mask buffer.</param>
		internal override void SplitToolbox(Int32[] targetPixels, Int32 targetPos, Int32 width, Int32[] srcColor, Int32 srcPos,
			Byte[] masks, Int32 maskPos)
		{
			// Pixels whose mask is 0 are skipped, so the target keeps its value. The same happens
			// later when the mask-scaled source alpha rounds to 0.
			for (Int32 i = 0; i < width; i++)
			{
				if (masks[maskPos + i] != 0)
				{
					// The packed layout is alpha in bits 24-31, then red, green and blue. A packed
					// value with alpha 128 or more is a negative Int32; the shifts and masks still
					// read the right bytes.
					Byte sr = (Byte)((srcColor[srcPos + i] >> 16) & 0xff);
					Byte sg = (Byte)((srcColor[srcPos + i] >> 8) & 0xff);
					Byte sb = (Byte)(srcColor[srcPos + i] & 0xff);
					Byte sa = (Byte)((srcColor[srcPos + i] >> 24) & 0xff);
					// A mask of 255 is skipped only to save work. (sa * 255 + 255) >> 8 gives sa
					// back, for example sa = 200 gives 51255 >> 8 = 200.
					if (masks[maskPos + i] < 255)
					{
						sa = (Byte)(((sa * masks[maskPos + i]) + 255) >> 8);
					}
					if (sa != 0)
					{
						// These are the source channels premultiplied by the mask-scaled alpha.
						// The overlay formula below works on premultiplied values.
						Byte msr = (Byte)(((sr * sa) + 255) >> 8);
						Byte msg = (Byte)(((sg * sa) + 255) >> 8);
						Byte msb = (Byte)(((sb * sa) + 255) >> 8);
						Int32 argb = targetPixels[targetPos + i];
						Byte dr = (Byte)((argb >> 16) & 0xff);
						Byte dg = (Byte)((argb >> 8) & 0xff);
						Byte db = (Byte)(argb & 0xff);
						Byte da = (Byte)((argb >> 24) & 0xff);
						// The target is stored straight, not premultiplied, so it is premultiplied
						// by its own alpha here. A fully transparent target gives zeros.
						Byte mdr = (Byte)(((dr * da) + 255) >> 8);
						Byte mdg = (Byte)(((dg * da) + 255) >> 8);
						Byte mdb = (Byte)(((db * da) + 255) >> 8);
						Byte icsa = (Byte)(0xff - sa);
						Byte icda = (Byte)(0xff - da);
						// The overlay branch is chosen by comparing the premultiplied target channel
						// with half the target alpha. Each sum is built in Int32 and only the low
						// 8 bits are kept after >> 8, so any term change must keep the sum between
						// 0 and 65535.
						dr = (Byte)((((2 * mdr) < da) ? (((2 * msr * mdr) + (msr * icda)) + (mdr * icsa)) : ((msr * (0xff + da)) + (mdr * (0xff + sa)) - (2 * mdr * msr) - (da * sa) + 0xff)) >> 8);
						dg = (Byte)((((2 * mdg) < da) ? (((2 * msg * mdg) + (msg * icda)) + (mdg * icsa)) : ((msg * (0xff + da)) + (mdg * (0xff + sa)) - (2 * mdg * msg) - (da * sa) + 0xff)) >> 8);
						db = (Byte)((((2 * mdb) < da) ? (((2 * msb * mdb) + (msb * icda)) + (mdb * icsa)) : ((msb * (0xff + da)) + (mdb * (0xff + sa)) - (2 * mdb * msb) - (da * sa) + 0xff)) >> 8);
						// Result alpha is sa + da - sa*da/255. For example, sa = 128 and da = 128
						// give 128 + 128 - 64 = 192. Opaque input on either side stays 255.
						da = (Byte)(sa + da - ((sa * da + 0xff) >> 8));
						// Components are written back in the same ARGB packing they were read
						// from.
						targetPixels[targetPos + i] = (da << 24) | (dr << 16) | (dg << 8) | db;
					}
				}
			}
		}

		/// <summary>
		/// Blends the source color into the target pixels using the Overlay blend mode.
		/// </summary>
		/// <param name="targetPixels">Destination buffer.</param>
		/// <param name="targetPos">Starting location in destination buffer</param>
		/// <param name="width">Pixels to process.</param>
		/// <param name="srcColor">Source color.</param>
		/// <param name="masks">Alpha values.</param>
		/// <param name="pos">Starting location in mask buffer.</param>
		internal override void SplitToolbox(Int32[] targetPixels, Int32 targetPos, Int32 width, Int32 srcColor,
			Byte[] masks, Int32 pos)
		{
			// This overload blends one packed ARGB colour. Only the mask changes per pixel, so the
			// source bytes decoded below are the same on every iteration.
			for (Int32 i = 0; i < width; i++)
			{
				if (masks[pos + i] != 0)
				{
					Byte sr = (Byte)((srcColor >> 16) & 0xff);
					Byte sg = (Byte)((srcColor >> 8) & 0xff);
					Byte sb = (Byte)(srcColor & 0xff);
					Byte sa = (Byte)((srcColor >> 24) & 0xff);
					if (masks[pos + i] < 255)
					{
						sa = (Byte)(((sa * masks[pos + i]) + 255) >> 8);
					}
					if (sa != 0)
					{
						Byte msr = (Byte)(((sr * sa) + 255) >> 8);
						Byte msg = (Byte)(((sg * sa) + 255) >> 8);
						Byte msb = (Byte)(((sb * sa) + 255) >> 8);
						Int32 argb = targetPixels[targetPos + i];
						Byte dr = (Byte)((argb >> 16) & 0xff);
						Byte dg = (Byte)((argb >> 8) & 0xff);
						Byte db = (Byte)(argb & 0xff);
						Byte da = (Byte)((argb >> 24) & 0xff);
						Byte mdr = (Byte)(((dr * da) + 255) >> 8);
						Byte mdg = (Byte)(((dg * da) + 255) >> 8);
						Byte mdb = (Byte)(((db * da) + 255) >> 8);
						Byte icsa = (Byte)(0xff - sa);
						Byte icda = (Byte)(0xff - da);
						dr = (Byte)((((2 * mdr) < da) ? (((2 * msr * mdr) + (msr * icda)) + (mdr * icsa)) : ((msr * (0xff + da)) + (mdr * (0xff + sa)) - (2 * mdr * msr) - (da * sa) + 0xff)) >> 8);
						dg = (Byte)((((2 * mdg) < da) ? (((2 * msg * mdg) + (msg * icda)) + (mdg * icsa)) : ((msg * (0xff + da)) + (mdg * (0xff + sa)) - (2 * mdg * msg) - (da * sa) + 0xff)) >> 8);
						db = (Byte)((((2 * mdb) < da) ? (((2 * msb * mdb) + (msb * icda)) + (mdb * icsa)) : ((msb * (0xff + da)) + (mdb * (0xff + sa)) - (2 * mdb * msb) - (da * sa) + 0xff)) >> 8);
						da = (Byte)(sa + da - ((sa * da + 0xff) >> 8));
						targetPixels[targetPos + i] = (da << 24) | (dr << 16) | (dg << 8) | db;
					}
				}
			}
		}

		/// <summary>
		/// Blends the array of source pixels into the target pixels using the Overlay blend mode.
		/// </summary>
		/// <param name="targetPixels">Destination buffer.</param>
		/// <param name="targetPos">Starting location in destination buffer</param>
		/// <param name="width">Pixels to process.</param>
		/// <param name="srcColor">Source colors.</param>
		/// <param name="srcPos">Starting location in source buffer.</param>
		/// <param name="masks">Alpha values.</param>
		/// <param name="maskPos">Starting location in mask buffer.</param>
		internal override void SplitToolbox(Byte[] targetPixels, Int32 targetPos, Int32 width, Byte[] srcColor, Int32 srcPos,
			Byte[] masks, Int32 maskPos)
		{
			for (Int32 i = 0; i < width; i++)
			{
				if (masks[maskPos + i] != 0)
				{
					// Byte rows hold 4 bytes per pixel in R, G, B, A order. This differs from the
					// packed Int32 order, so srcPos and targetPos are byte offsets and each pixel
					// advances by 4.
					Byte sr = srcColor[srcPos + 4 * i + 0];
					Byte sg = srcColor[srcPos + 4 * i + 1];
					Byte sb = srcColor[srcPos + 4 * i + 2];
					Byte sa = srcColor[srcPos + 4 * i + 3];
					if (masks[maskPos + i] < 255)
					{
						sa = (Byte)(((sa * masks[maskPos + i]) + 255) >> 8);
					}
					if (sa != 0)
					{
						Byte msr = (Byte)(((sr * sa) + 255) >> 8);
						Byte msg = (Byte)(((sg * sa) + 255) >> 8);
						Byte msb = (Byte)(((sb * sa) + 255) >> 8);
						// The target is read straight and premultiplied below, as in the packed
						// overloads.
						Byte dr = targetPixels[targetPos + 4 * i + 0];
						Byte dg = targetPixels[targetPos + 4 * i + 1];
						Byte db = targetPixels[targetPos + 4 * i + 2];
						Byte da = targetPixels[targetPos + 4 * i + 3];
						Byte mdr = (Byte)(((dr * da) + 255) >> 8);
						Byte mdg = (Byte)(((dg * da) + 255) >> 8);
						Byte mdb = (Byte)(((db * da) + 255) >> 8);
						Byte icsa = (Byte)(0xff - sa);
						Byte icda = (Byte)(0xff - da);
						dr = (Byte)((((2 * mdr) < da) ? (((2 * msr * mdr) + (msr * icda)) + (mdr * icsa)) : ((msr * (0xff + da)) + (mdr * (0xff + sa)) - (2 * mdr * msr) - (da * sa) + 0xff)) >> 8);
						dg = (Byte)((((2 * mdg) < da) ? (((2 * msg * mdg) + (msg * icda)) + (mdg * icsa)) : ((msg * (0xff + da)) + (mdg * (0xff + sa)) - (2 * mdg * msg) - (da * sa) + 0xff)) >> 8);
						db = (Byte)((((2 * mdb) < da) ? (((2 * msb * mdb) + (msb * icda)) + (mdb * icsa)) : ((msb * (0xff + da)) + (mdb * (0xff + sa)) - (2 * mdb * msb) - (da * sa) + 0xff)) >> 8);
						da = (Byte)(sa + da - ((sa * da + 0xff) >> 8));
						// All four bytes are written back in the same R, G, B, A order they were
						// read.
						targetPixels[targetPos + 4 * i + 0] = dr;
						targetPixels[targetPos + 4 * i + 1] = dg;
						targetPixels[targetPos + 4 * i + 2] = db;
						targetPixels[targetPos + 4 * i + 3] = da;
					}
				}
			}
		}

		/// <summary>
		/// Blends the source color into the target pixels using the Overlay blend mode.
		/// </summary>
		/// <param name="targetPixels">Destination buffer.</param>
		/// <param name="targetPos">Starting location in destination buffer</param>
		/// <param name="width">Pixels to process.</param>
		/// <param name="srcColor">Source color.</param>
		/// <param name="masks">Alpha values.</param>
		/// <param name="pos">Starting location in mask buffer.</param>
		internal override void SplitToolbox(Byte[] targetPixels, Int32 targetPos, Int32 width, Int32 srcColor,
			Byte[] masks, Int32 pos)
		{
			for (Int32 i = 0; i < width; i++)
			{
				if (masks[pos + i] != 0)
				{
					// The single colour is still a packed ARGB Int32, even though the target is a
					// byte row.
					Byte sr = (Byte)((srcColor >> 16) & 0xff);
					Byte sg = (Byte)((srcColor >> 8) & 0xff);
					Byte sb = (Byte)(srcColor & 0xff);
					Byte sa = (Byte)((srcColor >> 24) & 0xff);
					if (masks[pos + i] < 255)
					{
						sa = (Byte)(((sa * masks[pos + i]) + 255) >> 8);
					}
					if (sa != 0)
					{
						Byte msr = (Byte)(((sr * sa) + 255) >> 8);
						Byte msg = (Byte)(((sg * sa) + 255) >> 8);
						Byte msb = (Byte)(((sb * sa) + 255) >> 8);
						Byte dr = targetPixels[targetPos + 4 * i + 0];
						Byte dg = targetPixels[targetPos + 4 * i + 1];
						Byte db = targetPixels[targetPos + 4 * i + 2];
						Byte da = targetPixels[targetPos + 4 * i + 3];
						Byte mdr = (Byte)(((dr * da) + 255) >> 8);
						Byte mdg = (Byte)(((dg * da) + 255) >> 8);
						Byte mdb = (Byte)(((db * da) + 255) >> 8);
						Byte icsa = (Byte)(0xff - sa);
						Byte icda = (Byte)(0xff - da);
						dr = (Byte)((((2 * mdr) < da) ? (((2 * msr * mdr) + (msr * icda)) + (mdr * icsa)) : ((msr * (0xff + da)) + (mdr * (0xff + sa)) - (2 * mdr * msr) - (da * sa) + 0xff)) >> 8);
						dg = (Byte)((((2 * mdg) < da) ? (((2 * msg * mdg) + (msg * icda)) + (mdg * icsa)) : ((msg * (0xff + da)) + (mdg * (0xff + sa)) - (2 * mdg * msg) - (da * sa) + 0xff)) >> 8);
						db = (Byte)((((2 * mdb) < da) ? (((2 * msb * mdb) + (msb * icda)) + (mdb * icsa)) : ((msb * (0xff + da)) + (mdb * (0xff + sa)) - (2 * mdb * msb) - (da * sa) + 0xff)) >> 8);
						da = (Byte)(sa + da - ((sa * da + 0xff) >> 8));
						targetPixels[targetPos + 4 * i + 0] = dr;
						targetPixels[targetPos + 4 * i + 1] = dg;
						targetPixels[targetPos + 4 * i + 2] = db;
						targetPixels[targetPos + 4 * i + 3] = da;
					}
				}
			}
		}

		/// <summary>
		/// Blends the array of source pixels into the LCD target pixels using the Overlay blend mode.
		/// </summary>
		/// <param name="targetPixels">Destination buffer.</param>
		/// <param name="targetPos">Starting location in destination buffer</param>
		/// <param name="width">Pixels to process.</param>
		/// <param name="srcColor">Source colors.</param>
		/// <param name="srcPos">Starting location in source buffer.</param>
		/// <param name="masks">Alpha values.</param>
		/// <param name="maskPos">Starting location in mask buffer.</param>
		internal override void CloseTemplate(Byte[] targetPixels, Int32 targetPos, Int32 width, Byte[] srcColor, Int32 srcPos,
			Byte[] masks, Int32 maskPos)
		{
			// LCD targets have no alpha channel and are treated as opaque. With da fixed at 255,
			// icSrc is always 0 and the sr * icSrc terms add nothing.
			byte da = 0xff;
			for (Int32 i = 0; i < width; i++)
			{
				if (masks[maskPos + i] != 0)
				{
					// The source is 4 bytes per pixel and is premultiplied below. The target is 3
					// bytes per pixel, so the two buffers advance at different strides.
					Byte sr = srcColor[srcPos + 4 * i + 0];
					Byte sg = srcColor[srcPos + 4 * i + 1];
					Byte sb = srcColor[srcPos + 4 * i + 2];
					Byte sa = srcColor[srcPos + 4 * i + 3];
					sr = (Byte)(((sr * sa) + 255) >> 8);
					sg = (Byte)(((sg * sa) + 255) >> 8);
					sb = (Byte)(((sb * sa) + 255) >> 8);
					// Because the source is premultiplied, the mask must scale the colour channels
					// as well as alpha. Scaling alpha alone would leave colour above alpha.
					if (masks[maskPos + i] < 255)
					{
						sr = (Byte)(((sr * masks[maskPos + i]) + 255) >> 8);
						sg = (Byte)(((sg * masks[maskPos + i]) + 255) >> 8);
						sb = (Byte)(((sb * masks[maskPos + i]) + 255) >> 8);
						sa = (Byte)(((sa * masks[maskPos + i]) + 255) >> 8);
					}
					if (sa != 0)
					{
						Byte dr = targetPixels[targetPos + 3 * i + 0];
						Byte dg = targetPixels[targetPos + 3 * i + 1];
						Byte db = targetPixels[targetPos + 3 * i + 2];
						// The names are used as they stand. icSrc holds 255 - da and icDst holds
						// 255 - sa.
						Byte icSrc = (Byte)(0xff - da);
						Byte icDst = (Byte)(0xff - sa);
						// dstSa is sa * da, which equals sa * 255 here because da is fixed.
						Int32 dstSa = sa * da;
						// The overlay works on the premultiplied source and the opaque target,
						// which needs no premultiply step. The + 0xff on the second
						// branch rounds up before >> 8.
						dr = (Byte)(((2 * dr < da) ? ((2 * sr * dr) + (sr * icSrc) + (dr * icDst)) : (dstSa - (2 * (da - dr) * (sa - sr)) + (sr * icSrc) + (dr * icDst) + 0xff)) >> 8);
						dg = (Byte)(((2 * dg < da) ? ((2 * sg * dg) + (sg * icSrc) + (dg * icDst)) : (dstSa - (2 * (da - dg) * (sa - sg)) + (sg * icSrc) + (dg * icDst) + 0xff)) >> 8);
						db = (Byte)(((2 * db < da) ? ((2 * sb * db) + (sb * icSrc) + (db * icDst)) : (dstSa - (2 * (da - db) * (sa - sb)) + (sb * icSrc) + (db * icDst) + 0xff)) >> 8);
						// Only the three colour bytes are written. There is no alpha byte to
						// update.
						targetPixels[targetPos + 3 * i + 0] = dr;
						targetPixels[targetPos + 3 * i + 1] = dg;
						targetPixels[targetPos + 3 * i + 2] = db;
					}
				}
			}
		}

		/// <summary>
		/// Blends the source color into the LCD target pixels using the Overlay blend mode.
		/// </summary>
		/// <param name="targetPixels">Destination buffer.</param>
		/// <param name="targetPos">Starting location in destination buffer</param>
		/// <param name="width">Pixels to process.</param>
		/// <param name="srcColor">Source color.</param>
		/// <param name="masks">Alpha values.</param>
		/// <param name="pos">Starting location in mask buffer.</param>
		internal override void CloseTemplate(Byte[] targetPixels, Int32 targetPos, Int32 width, Int32 srcColor,
			Byte[] masks, Int32 pos)
		{
			// This overload uses the same opaque-target assumption as the array overload.
			Byte da = 0xff;
			for (Int32 i = 0; i < width; i++)
			{
				if (masks[pos + i] != 0)
				{
					// The packed colour is straight ARGB and is premultiplied below. Its colour
					// channels are scaled by the mask together with alpha.
					Byte sa = (Byte)((srcColor >> 24) & 0xff);
					Byte sr = (Byte)((srcColor >> 16) & 0xff);
					Byte sg = (Byte)((srcColor >> 8) & 0xff);
					Byte sb = (Byte)(srcColor & 0xff);
					sr = (Byte)(((sr * sa) + 255) >> 8);
					sg = (Byte)(((sg * sa) + 255) >> 8);
					sb = (Byte)(((sb * sa) + 255) >> 8);
					if (masks[pos + i] < 255)
					{
						sr = (Byte)(((sr * masks[pos + i]) + 255) >> 8);
						sg = (Byte)(((sg * masks[pos + i]) + 255) >> 8);
						sb = (Byte)(((sb * masks[pos + i]) + 255) >> 8);
						sa = (Byte)(((sa * masks[pos + i]) + 255) >> 8);
					}
					if (sa != 0)
					{
						Byte dr = targetPixels[targetPos + 3 * i + 0];
						Byte dg = targetPixels[targetPos + 3 * i + 1];
						Byte db = targetPixels[targetPos + 3 * i + 2];
						Byte icSrc = (Byte)(0xff - da);
						Byte icDst = (Byte)(0xff - sa);
						Int32 dstSa = sa * da;
						dr = (Byte)(((2 * dr < da) ? ((2 * sr * dr) + (sr * icSrc) + (dr * icDst)) : (dstSa - (2 * (da - dr) * (sa - sr)) + (sr * icSrc) + (dr * icDst) + 0xff)) >> 8);
						dg = (Byte)(((2 * dg < da) ? ((2 * sg * dg) + (sg * icSrc) + (dg * icDst)) : (dstSa - (2 * (da - dg) * (sa - sg)) + (sg * icSrc) + (dg * icDst) + 0xff)) >> 8);
						db = (Byte)(((2 * db < da) ? ((2 * sb * db) + (sb * icSrc) + (db * icDst)) : (dstSa - (2 * (da - db) * (sa - sb)) + (sb * icSrc) + (db * icDst) + 0xff)) >> 8);
						targetPixels[targetPos + 3 * i + 0] = dr;
						targetPixels[targetPos + 3 * i + 1] = dg;
						targetPixels[targetPos + 3 * i + 2] = db;
					}
				}
			}
		}

		/// <summary>
		/// Blends the array of source pixels into the gray target pixels using the Overlay blend mode.
		/// </summary>
		/// <param name="targetPixels">Destination buffer.</param>
		/// <param name="targetPos">Starting location in destination buffer</param>
		/// <param name="width">Pixels to process.</param>
		/// <param name="srcColor">Source colors.</param>
		/// <param name="srcPos">Starting location in source buffer.</param>
		/// <param name="masks">Alpha values.</param>
		/// <param name="maskPos">Starting location in mask buffer.</param>
		internal override void AllocateStore(Byte[] targetPixels, Int32 targetPos, Int32 width, Byte[] srcColor, Int32 srcPos,
			Byte[] masks, Int32 maskPos)
		{
			// Grey targets are one byte per pixel with no alpha, and they are treated as opaque.
			byte da = 0xff;
			for (Int32 i = 0; i < width; i++)
			{
				if (masks[maskPos + i] != 0)
				{
					// Grey sources are 2 bytes per pixel: a grey value followed by its alpha; the
					// grey is premultiplied below.
					Byte sr = srcColor[srcPos + 2 * i + 0];
					Byte sa = srcColor[srcPos + 2 * i + 1];
					sr = (Byte)(((sr * sa) + 255) >> 8);
					if (masks[maskPos + i] < 255)
					{
						// Grey and alpha are both scaled by the mask because the source is
						// premultiplied.
						sr = (Byte)(((sr * masks[maskPos + i]) + 255) >> 8);
						sa = (Byte)(((sa * masks[maskPos + i]) + 255) >> 8);
					}
					if (sa != 0)
					{
						Byte dr = targetPixels[targetPos + i];
						Byte icSrc = (Byte)(0xff - da);
						Byte icDst = (Byte)(0xff - sa);
						Int32 dstSa = sa * da;
						// This is the same opaque-target overlay as the LCD overloads, applied to
						// a single channel.
						dr = (Byte)(((2 * dr < da) ? ((2 * sr * dr) + (sr * icSrc) + (dr * icDst)) : (dstSa - (2 * (da - dr) * (sa - sr)) + (sr * icSrc) + (dr * icDst) + 0xff)) >> 8);
						targetPixels[targetPos + i] = dr;
					}
				}
			}
		}

		/// <summary>
		/// Blends the source color into the gray target pixels using the Overlay blend mode.
		/// </summary>
		/// <param name="targetPixels">Destination buffer.</param>
		/// <param name="targetPos">Starting location in destination buffer</param>
		/// <param name="width">Pixels to process.</param>
		/// <param name="srcColor">Source color.</param>
		/// <param name="masks">Alpha values.</param>
		/// <param name="pos">Starting location in mask buffer.</param>
		internal override void AllocateStore(Byte[] targetPixels, Int32 targetPos, Int32 width, Int32 srcColor,
			Byte[] masks, Int32 pos)
		{
			Byte da = 0xff;
			for (Int32 i = 0; i < width; i++)
			{
				if (masks[pos + i] != 0)
				{
					// The single grey colour keeps its value in the low byte and its alpha in the
					// next byte. Any higher bytes are ignored.
					Byte sr = (Byte)(srcColor & 0xff);
					Byte sa = (Byte)((srcColor >> 8) & 0xff);
					sr = (Byte)(((sr * sa) + 255) >> 8);
					if (masks[pos + i] < 255)
					{
						// The mask scales both the value and alpha, keeping the premultiplied
						// value no greater than alpha.
						sr = (Byte)(((sr * masks[pos + i]) + 255) >> 8);
						sa = (Byte)(((sa * masks[pos + i]) + 255) >> 8);
					}
					if (sa != 0)
					{
						Byte dr = targetPixels[targetPos + i];
						Byte icSrc = (Byte)(0xff - da);
						Byte icDst = (Byte)(0xff - sa);
						Int32 dstSa = sa * da;
						dr = (Byte)(((2 * dr < da) ? ((2 * sr * dr) + (sr * icSrc) + (dr * icDst)) : (dstSa - (2 * (da - dr) * (sa - sr)) + (sr * icSrc) + (dr * icDst) + 0xff)) >> 8);
						targetPixels[targetPos + i] = dr;
					}
				}
			}
		}
	}
}
