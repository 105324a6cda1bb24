using System;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Represents a small pool of reusable mask rendering surfaces.
	/// </summary>
	internal class LineSite
	{
		private System.Collections.Generic.HashSet<MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface> surfaces;

		/// <summary>
		/// Initializes a new instance of LineSite class.
		/// </summary>
		internal LineSite()
		{
			this.surfaces = new System.Collections.Generic.HashSet<MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface>();
		}

		/// <summary>
		/// Gets smallest value of rendering surface. Where it fits in passed width and height.
		/// </summary>
		/// <param name="width">Width threshold</param>
		/// <param name="height">Height threshold.</param>
		/// <returns>Rendering surface that fits in width and height passed.</returns>
		internal MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface ListControl(int width, int height)
		{
			// Empty pool: nothing to search, so the caller gets null and must create its own
			// surface.
			if (this.surfaces.Count == 0)
				return null;

			// Best fit is by area, Width * Height, and only among surfaces at least as wide and as
			// tall as asked. Because the comparison is strict, the first surface found wins a tie
			// in area. HashSet order is not defined, so which one that is can change.
			int leastWeight = int.MaxValue;
			MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface instance = null;
			int store;
			int maxmapX;

			foreach (MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface renderingSurface in this.surfaces)
			{
				store = renderingSurface.MaskBounds.Width;
				maxmapX = renderingSurface.MaskBounds.Height;

				// A surface of 100x50 (area 5000) beats one of 80x80 (area 6400) for a 60x40
				// request. A 200x30 surface is never picked, whatever its area, because it is too
				// short.
				if ((store >= width) && (maxmapX >= height) && (store * maxmapX < leastWeight))
				{
					instance = renderingSurface;
					leastWeight = store * maxmapX;
				}
			}

			// The chosen surface leaves the pool so it cannot be handed out twice while in use.
			// Callers give it back through RemoveCondition.
			if (instance != null)
				this.surfaces.Remove(instance);

			// Null here means that no pooled surface is large enough in both directions.
			return instance;
		}

		/// <summary>
		/// Returns a rendering surface to the pool, unless the pool is full.
		/// </summary>
		/// <param name="surface">Rendering surface.</param>
		internal void RemoveCondition(MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface surface)
		{
			// The pool holds at most 8 surfaces. When it is full, the returned surface is simply
			// not kept. Adding one that is already present changes nothing, since HashSet ignores
			// duplicates.
			if (this.surfaces.Count < 8)
			{
				bool node = this.surfaces.Add(surface);
			}
		}
	}

	/// <summary>
	/// Represents the color dodge blending.
	/// </summary>
	internal class TemplateList : MenuItemInfo
	{
		/// <summary>
		/// Initializes a new instance of template list class.
		/// </summary>
		public TemplateList() : base()
		{
		}

		/// <summary>
		/// Blends a color buffer into a 32-bit destination bitmap.
		/// </summary>
		/// <param name="destination">Destination bitmap.</param>
		/// <param name="destinationOffset">Offset in a destination bitmap.</param>
		/// <param name="count">Count of pixels.</param>
		/// <param name="source">Color buffer.</param>
		/// <param name="sourceOffset">Offset in a buffer.</param>
		/// <param name="mask">Alfa-mask</param>
		/// <param name="maskOffset">Offset in an alfa-mask.</param>
		internal override void AttachStore(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			// All arithmetic stays within int range: a product of two bytes is at most 65025. The
			// byte casts only drop the bits above the low 8.
			unchecked
			{
				byte Ra, Ga, Ba, Aa;
				byte Rb, Gb, Bb, Ab;

				for (var i = 0; i < count; ++i)
				{
					if (mask[maskOffset + i] != 0)
					{
						// Pixel layout here: the top byte is the alpha, named Rb/Ra. The next
						// three bytes are the colour channels, named Gb/Ga, Bb/Ba and Ab/Aa.
						Rb = (byte)((source[sourceOffset + i] >> 24) & 0xff);
						Gb = (byte)((source[sourceOffset + i] >> 16) & 0xff);
						Bb = (byte)((source[sourceOffset + i] >> 8) & 0xff);
						Ab = (byte)((source[sourceOffset + i]) & 0xff);

						// Only the source alpha is scaled by the mask; the colour channels are
						// left as they are. Example: Rb 200 with mask 128 gives (200*128+255)>>8 =
						// 100. A mask of 255 skips scaling, so full coverage keeps the exact
						// value.
						if (mask[maskOffset + i] < 255)
						{
							Rb = (byte)((Rb * mask[maskOffset + i] + 255) >> 8);
						}

						// A zero alpha, either in the source or after masking, leaves the
						// destination pixel untouched.
						if (Rb != 0)
						{
							Ra = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
							Ga = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
							Ba = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
							Aa = (byte)((destination[destinationOffset + i]) & 0xff);

							byte negRa = (byte)(0xff - Ra);
							byte negRb = (byte)(0xff - Rb);

							int GbRb = Ga * Rb;
							int BbRb = Ba * Rb;
							int AbRb = Aa * Rb;

							int RaAa = Rb * Ra;
							int GaRa = Gb * Ra;
							int BaRa = Bb * Ra;
							int ARaAa = Rb * Ra;

							// Colour dodge on premultiplied values. When Gb*Ra + Ga*Rb reaches
							// Rb*Ra, the channel saturates to the combined alpha term. Otherwise
							// the division branch brightens the destination by the source. Both
							// branches add the parts of each layer that the other does not cover,
							// each weighted by 255 minus the other's alpha. The +255 before >>8
							// rounds up the approximate divide by 255.
							Ga = (byte)((GaRa + GbRb >= ARaAa) ? ((RaAa + Gb * negRa + Ga * negRb + 255) >> 8) : ((GbRb / (255 - ((Gb << 8) / Rb))) + ((Gb * negRa + Ga * negRb + 255) >> 8)));
							Ba = (byte)((BaRa + BbRb >= ARaAa) ? ((RaAa + Bb * negRa + Ba * negRb + 255) >> 8) : ((BbRb / (255 - ((Bb << 8) / Rb))) + ((Bb * negRa + Ba * negRb + 255) >> 8)));
							Aa = (byte)((Ab * Ra + AbRb >= ARaAa) ? ((RaAa + Ab * negRa + Aa * negRb + 255) >> 8) : ((AbRb / (255 - ((Ab << 8) / Rb))) + ((Ab * negRa + Aa * negRb + 255) >> 8)));

							// Result alpha is the union of the two: a + b - a*b/255. With Rb = Ra
							// = 128: (16384+255)>>8 = 64, so the result is 256-64 = 192.
							Ra = (byte)(Rb + Ra - ((Rb * Ra + 255) >> 8));

							// The channels are packed back in the same order they were read, alpha
							// in the top byte.
							destination[destinationOffset + i] = ((Ra << 24) + (Ga << 16) + (Ba << 8) + Aa);
						}
					}
				}
			}
		}

		/// <summary>
		/// Blends a single color into a 32-bit destination bitmap.
		/// </summary>
		/// <param name="destination">Destination bitmap.</param>
		/// <param name="destinationOffset">Offset in a destination bitmap.</param>
		/// <param name="count">Count of pixels.</param>
		/// <param name="color">Color of source layer.</param>
		/// <param name="mask">Alfa-mask.</param>
		/// <param name="maskOffset">Offset in an alfa-mask.</param>
		internal override void AttachStore(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			unchecked
			{
				byte Ra, Ga, Ba, Aa;
				byte Rb, Gb, Bb, Ab;

				for (var i = 0; i < count; ++i)
				{
					if (mask[maskOffset + i] != 0)
					{
						Rb = (byte)((color >> 24) & 0xff);
						Gb = (byte)((color >> 16) & 0xff);
						Bb = (byte)((color >> 8) & 0xff);
						Ab = (byte)((color) & 0xff);

						// Same rule as the buffer overload: the mask scales only the alpha of the
						// single colour. That colour is unpacked again for every pixel because the
						// masked alpha differs per pixel.
						if (mask[maskOffset + i] < 255)
						{
							Rb = (byte)((Rb * mask[maskOffset + i] + 255) >> 8);
						}

						if (Rb != 0)
						{
							Ra = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
							Ga = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
							Ba = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
							Aa = (byte)((destination[destinationOffset + i]) & 0xff);

							byte negRa = (byte)(0xff - Ra);
							byte negRb = (byte)(0xff - Rb);

							int GbRb = Ga * Rb;
							int BbRb = Ba * Rb;
							int AbRb = Aa * Rb;

							int RaAa = Rb * Ra;
							int GaRa = Gb * Ra;
							int BaRa = Bb * Ra;
							int ARaAa = Rb * Ra;

							Ga = (byte)((GaRa + GbRb >= ARaAa) ? ((RaAa + Gb * negRa + Ga * negRb + 255) >> 8) : ((GbRb / (255 - ((Gb << 8) / Rb))) + ((Gb * negRa + Ga * negRb + 255) >> 8)));
							Ba = (byte)((BaRa + BbRb >= ARaAa) ? ((RaAa + Bb * negRa + Ba * negRb + 255) >> 8) : ((BbRb / (255 - ((Bb << 8) / Rb))) + ((Bb * negRa + Ba * negRb + 255) >> 8)));
							Aa = (byte)((Ab * Ra + AbRb >= ARaAa) ? ((RaAa + Ab * negRa + Aa * negRb + 255) >> 8) : ((AbRb / (255 - ((Ab << 8) / Rb))) + ((Ab * negRa + Aa * negRb + 255) >> 8)));

							Ra = (byte)(Rb + Ra - ((Rb * Ra + 255) >> 8));

							destination[destinationOffset + i] = ((Ra << 24) + (Ga << 16) + (Ba << 8) + Aa);
						}
					}
				}
			}
		}

		/// <summary>
		/// Blends a color buffer into a 4-byte-per-pixel destination bitmap.
		/// </summary>
		/// <param name="destination">Destination bitmap.</param>
		/// <param name="destinationOffset">Offset in a destination bitmap.</param>
		/// <param name="count">Count of pixels.</param>
		/// <param name="source">Color buffer.</param>
		/// <param name="sourceOffset">Offset in a color buffer.</param>
		/// <param name="mask">Alfa-mask.</param>
		/// <param name="maskOffset">Offset in an alfa-mask.</param>
		internal override void AttachStore(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			unchecked
			{
				byte Ra, Ga, Ba, Aa;
				byte Rb, Gb, Bb, Ab;

				for (var i = 0; i < count; ++i)
				{
					if (mask[maskOffset + i] != 0)
					{
						// Byte layout of each 4-byte pixel: alpha at offset 3, and the three
						// colour channels at offsets 0, 1 and 2. Writes below keep that same
						// order.
						Rb = source[sourceOffset + 4 * i + 3];
						Gb = source[sourceOffset + 4 * i];
						Bb = source[sourceOffset + 4 * i + 1];
						Ab = source[sourceOffset + 4 * i + 2];

						if (mask[maskOffset + i] < 255)
						{
							Rb = (byte)((Rb * mask[maskOffset + i] + 255) >> 8);
						}

						if (Rb != 0)
						{
							// Destination pixels use the same 4-byte layout as the source.
							Ra = destination[destinationOffset + 4 * i + 3];
							Ga = destination[destinationOffset + 4 * i];
							Ba = destination[destinationOffset + 4 * i + 1];
							Aa = destination[destinationOffset + 4 * i + 2];

							byte negRa = (byte)(0xff - Ra);
							byte negRb = (byte)(0xff - Rb);

							int GbRb = Ga * Rb;
							int BbRb = Ba * Rb;
							int AbRb = Aa * Rb;

							int RaAa = Rb * Ra;
							int GaRa = Gb * Ra;
							int BaRa = Bb * Ra;
							int ARaAa = Rb * Ra;

							Ga = (byte)((GaRa + GbRb >= ARaAa) ? ((RaAa + Gb * negRa + Ga * negRb + 255) >> 8) : ((GbRb / (255 - ((Gb << 8) / Rb))) + ((Gb * negRa + Ga * negRb + 255) >> 8)));
							Ba = (byte)((BaRa + BbRb >= ARaAa) ? ((RaAa + Bb * negRa + Ba * negRb + 255) >> 8) : ((BbRb / (255 - ((Bb << 8) / Rb))) + ((Bb * negRa + Ba * negRb + 255) >> 8)));
							Aa = (byte)((Ab * Ra + AbRb >= ARaAa) ? ((RaAa + Ab * negRa + Aa * negRb + 255) >> 8) : ((AbRb / (255 - ((Ab << 8) / Rb))) + ((Ab * negRa + Aa * negRb + 255) >> 8)));

							Ra = (byte)(Rb + Ra - ((Rb * Ra + 255) >> 8));

							destination[destinationOffset + 4 * i] = Ga;
							destination[destinationOffset + 4 * i + 1] = Ba;
							destination[destinationOffset + 4 * i + 2] = Aa;
							destination[destinationOffset + 4 * i + 3] = Ra;
						}
					}
				}
			}
		}

		/// <summary>
		/// Blends a single color into a 4-byte-per-pixel destination bitmap.
		/// </summary>
		/// <param name="destination">Destination bitmap.</param>
		/// <param name="destinationOffset">Offset in a destination bitmap.</param>
		/// <param name="count">Count of pixels.</param>
		/// <param name="color">Color of source layer.</param>
		/// <param name="mask">Alfa-mask.</param>
		/// <param name="maskOffset">Offset in an alfa-mask.</param>
		internal override void AttachStore(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			unchecked
			{
				byte Ra, Ga, Ba, Aa;
				byte Rb, Gb, Bb, Ab;

				for (var i = 0; i < count; ++i)
				{
					if (mask[maskOffset + i] != 0)
					{
						// The single colour uses the 32-bit packing, alpha in the top byte, even
						// though the destination is a byte array.
						Rb = (byte)((color >> 24) & 0xff);
						Gb = (byte)((color >> 16) & 0xff);
						Bb = (byte)((color >> 8) & 0xff);
						Ab = (byte)((color) & 0xff);

						if (mask[maskOffset + i] < 255)
						{
							Rb = (byte)((Rb * mask[maskOffset + i] + 255) >> 8);
						}

						if (Rb != 0)
						{
							Ra = destination[destinationOffset + 4 * i + 3];
							Ga = destination[destinationOffset + 4 * i];
							Ba = destination[destinationOffset + 4 * i + 1];
							Aa = destination[destinationOffset + 4 * i + 2];

							byte negRa = (byte)(0xff - Ra);
							byte negRb = (byte)(0xff - Rb);

							int GbRb = Ga * Rb;
							int BbRb = Ba * Rb;
							int AbRb = Aa * Rb;

							int RaAa = Rb * Ra;
							int GaRa = Gb * Ra;
							int BaRa = Bb * Ra;
							int ARaAa = Rb * Ra;

							Ga = (byte)((GaRa + GbRb >= ARaAa) ? ((RaAa + Gb * negRa + Ga * negRb + 255) >> 8) : ((GbRb / (255 - ((Gb << 8) / Rb))) + ((Gb * negRa + Ga * negRb + 255) >> 8)));
							Ba = (byte)((BaRa + BbRb >= ARaAa) ? ((RaAa + Bb * negRa + Ba * negRb + 255) >> 8) : ((BbRb / (255 - ((Bb << 8) / Rb))) + ((Bb * negRa + Ba * negRb + 255) >> 8)));
							Aa = (byte)((Ab * Ra + AbRb >= ARaAa) ? ((RaAa + Ab * negRa + Aa * negRb + 255) >> 8) : ((AbRb / (255 - ((Ab << 8) / Rb))) + ((Ab * negRa + Aa * negRb + 255) >> 8)));

							Ra = (byte)(Rb + Ra - ((Rb * Ra + 255) >> 8));

							destination[destinationOffset + 4 * i] = Ga;
							destination[destinationOffset + 4 * i + 1] = Ba;
							destination[destinationOffset + 4 * i + 2] = Aa;
							destination[destinationOffset + 4 * i + 3] = Ra;
						}
					}
				}
			}
		}

		/// <summary>
		/// Blends a color buffer into an opaque 3-byte-per-pixel destination.
		/// </summary>
		/// <param name="destination">RGB color array.</param>
		/// <param name="destinationOffset">Offset in a destination bitmap.</param>
		/// <param name="count">Count of pixels.</param>
		/// <param name="source">Color buffer.</param>
		/// <param name="sourceOffset">Offset in a buffer.</param>
		/// <param name="mask">Alfa-mask</param>
		/// <param name="maskOffset">Offset in an alfa-mask.</param>
		internal override void UpdateDomain(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			unchecked
			{
				// The destination has no alpha channel and counts as fully opaque. This makes
				// negAa zero, so the terms for source-only coverage drop out below.
				byte Aa = 0xff;
				byte Ra, Ga, Ba;
				byte Rb, Gb, Bb, Ab;

				for (var i = 0; i < count; ++i)
				{
					if (mask[maskOffset + i] != 0)
					{
						// Source layout here differs from the 4-byte overloads: colour bytes at
						// offsets 0..2 and alpha at offset 3. The destination advances 3 bytes per
						// pixel against 4 for the source.
						Rb = source[sourceOffset + 4 * i];
						Gb = source[sourceOffset + 4 * i + 1];
						Bb = source[sourceOffset + 4 * i + 2];
						Ab = source[sourceOffset + 4 * i + 3];

						if (mask[maskOffset + i] < 255)
						{
							// Here the alpha is in Ab, so that is what the mask scales.
							Ab = (byte)((Ab * mask[maskOffset + i] + 255) >> 8);
						}

						if (Ab != 0)
						{
							Ra = destination[destinationOffset + 3 * i];
							Ga = destination[destinationOffset + 3 * i + 1];
							Ba = destination[destinationOffset + 3 * i + 2];

							byte negAa = (byte)(0xff - Aa);
							byte negAb = (byte)(0xff - Ab);

							int RaAb = Ra * Ab;
							int GaAb = Ga * Ab;
							int BaAb = Ba * Ab;

							int RbAa = Rb * Aa;
							int GbAa = Gb * Aa;
							int BbAa = Bb * Aa;
							int AbAa = Ab * Aa;

							// Same colour-dodge rule as above, with the destination alpha fixed at
							// 255. Only the colour channels are written back, since the
							// destination stores no alpha.
							Ra = (byte)((RbAa + RaAb >= AbAa) ? ((AbAa + Rb * negAa + Ra * negAb + 255) >> 8) : ((RaAb / (255 - ((Rb << 8) / Ab))) + ((Rb * negAa + Ra * negAb + 255) >> 8)));
							Ga = (byte)((GbAa + GaAb >= AbAa) ? ((AbAa + Gb * negAa + Ga * negAb + 255) >> 8) : ((GaAb / (255 - ((Gb << 8) / Ab))) + ((Gb * negAa + Ga * negAb + 255) >> 8)));
							Ba = (byte)((BbAa + BaAb >= AbAa) ? ((AbAa + Bb * negAa + Ba * negAb + 255) >> 8) : ((BaAb / (255 - ((Bb << 8) / Ab))) + ((Bb * negAa + Ba * negAb + 255) >> 8)));

							destination[destinationOffset + 3 * i] = Ra;
							destination[destinationOffset + 3 * i + 1] = Ga;
							destination[destinationOffset + 3 * i + 2] = Ba;
						}
					}
				}
			}
		}

		/// <summary>
		/// Blends a single color into an opaque 3-byte-per-pixel destination.
		/// </summary>
		/// <param name="destination">RGB color array.</param>
		/// <param name="destinationOffset">Offset in a destination bitmap.</param>
		/// <param name="count">Count of pixels.</param>
		/// <param name="color">Color of source layer.</param>
		/// <param name="mask">Alfa-mask.</param>
		/// <param name="maskOffset">Offset in an alfa-mask.</param>
		internal override void UpdateDomain(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			unchecked
			{
				byte Aa = 0xff;
				byte Ra, Ga, Ba;
				byte Rb, Gb, Bb, Ab;

				for (var i = 0; i < count; ++i)
				{
					if (mask[maskOffset + i] != 0)
					{
						// The packed colour here puts alpha in the top byte, then red, green and
						// blue. This is not the same naming as in the 32-bit overloads.
						Ab = (byte)((color >> 24) & 0xff);
						Rb = (byte)((color >> 16) & 0xff);
						Gb = (byte)((color >> 8) & 0xff);
						Bb = (byte)((color) & 0xff);

						if (mask[maskOffset + i] < 255)
						{
							Ab = (byte)((Ab * mask[maskOffset + i] + 255) >> 8);
						}

						if (Ab != 0)
						{
							Ra = destination[destinationOffset + 3 * i];
							Ga = destination[destinationOffset + 3 * i + 1];
							Ba = destination[destinationOffset + 3 * i + 2];

							byte negAa = (byte)(0xff - Aa);
							byte negAb = (byte)(0xff - Ab);

							int RaAb = Ra * Ab;
							int GaAb = Ga * Ab;
							int BaAb = Ba * Ab;

							int RbAa = Rb * Aa;
							int GbAa = Gb * Aa;
							int BbAa = Bb * Aa;
							int AbAa = Ab * Aa;

							Ra = (byte)((RbAa + RaAb >= AbAa) ? ((AbAa + Rb * negAa + Ra * negAb + 255) >> 8) : ((RaAb / (255 - ((Rb << 8) / Ab))) + ((Rb * negAa + Ra * negAb + 255) >> 8)));
							Ga = (byte)((GbAa + GaAb >= AbAa) ? ((AbAa + Gb * negAa + Ga * negAb + 255) >> 8) : ((GaAb / (255 - ((Gb << 8) / Ab))) + ((Gb * negAa + Ga * negAb + 255) >> 8)));
							Ba = (byte)((BbAa + BaAb >= AbAa) ? ((AbAa + Bb * negAa + Ba * negAb + 255) >> 8) : ((BaAb / (255 - ((Bb << 8) / Ab))) + ((Bb * negAa + Ba * negAb + 255) >> 8)));

							destination[destinationOffset + 3 * i] = Ra;
							destination[destinationOffset + 3 * i + 1] = Ga;
							destination[destinationOffset + 3 * i + 2] = Ba;
						}
					}
				}
			}
		}

		/// <summary>
		/// Blends a gray and alpha buffer into an opaque 8-bit destination.
		/// </summary>
		/// <param name="destination">8-bit color array.</param>
		/// <param name="destinationOffset">Offset in a destination bitmap.</param>
		/// <param name="count">Count of pixels.</param>
		/// <param name="source">Color buffer.</param>
		/// <param name="sourceOffset">Offset in a buffer.</param>
		/// <param name="mask">Alfa-mask</param>
		/// <param name="maskOffset">Offset in an alfa-mask.</param>
		internal override void ListControl(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			unchecked
			{
				// The gray destination is opaque as well, with one byte per pixel.
				byte Aa = 0xff;
				byte Ra, Rb, Ab;
				
				for (var i = 0; i < count; ++i)
				{
					if (mask[maskOffset + i] != 0)
					{
						// Each source pixel is two bytes: gray value first, then its alpha.
						Rb = source[sourceOffset + 2 * i];
						Ab = source[sourceOffset + 2 * i + 1];

						if (mask[maskOffset + i] < 255)
						{
							Ab = (byte)((Ab * mask[maskOffset + i] + 255) >> 8);
						}

						if (Ab != 0)
						{
							Ra = destination[destinationOffset + i];

							byte negRa = (byte)(0xff - Aa);
							byte negRb = (byte)(0xff - Ab);
							
							int GbRb = Ra * Ab;
							int RaAa = Rb * Aa;
							int ARaAa = Ab * Aa;

							// This is the single-channel form of the colour-dodge rule, with
							// destination alpha 255.
							Ra = (byte)((RaAa + GbRb >= ARaAa) ? ((ARaAa + Rb * negRa + Ra * negRb + 255) >> 8) : ((GbRb / (255 - ((Rb << 8) / Ab))) + ((Rb * negRa + Ra * negRb + 255) >> 8)));
					
							destination[destinationOffset + i] = Ra;
						}
					}
				}
			}
		}

		/// <summary>
		/// Blends a single gray color into an opaque 8-bit destination.
		/// </summary>
		/// <param name="destination">8-bit color array.</param>
		/// <param name="destinationOffset">Offset in a destination bitmap.</param>
		/// <param name="count">Count of pixels.</param>
		/// <param name="color">Color of source layer.</param>
		/// <param name="mask">Alfa-mask.</param>
		/// <param name="maskOffset">Offset in an alfa-mask.</param>
		internal override void ListControl(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			unchecked
			{
				byte Aa = 0xff;
				byte Ra, Rb, Ab;

				for (var i = 0; i < count; ++i)
				{
					if (mask[maskOffset + i] != 0)
					{
						// The packed gray colour keeps the gray value in the low byte and its
						// alpha in the next byte. The higher bytes are ignored.
						Rb = (byte)((color) & 0xff);
						Ab = (byte)((color >> 8) & 0xff);

						if (mask[maskOffset + i] < 255)
						{
							Ab = (byte)((Ab * mask[maskOffset + i] + 255) >> 8);
						}

						if (Ab != 0)
						{
							Ra = destination[destinationOffset + i];

							byte negRa = (byte)(0xff - Aa);
							byte negRb = (byte)(0xff - Ab);

							int GbRb = Ra * Ab;
							int RaAa = Rb * Aa;
							int ARaAa = Ab * Aa;

							Ra = (byte)((RaAa + GbRb >= ARaAa) ? ((ARaAa + Rb * negRa + Ra * negRb + 255) >> 8) : ((GbRb / (255 - ((Rb << 8) / Ab))) + ((Rb * negRa + Ra * negRb + 255) >> 8)));

							destination[destinationOffset + i] = Ra;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Represents the difference blending.
	/// </summary>
	internal class ViewSite : MenuItemInfo
	{
		/// <summary>
		/// Initializes a new instance of pattern view class.
		/// </summary>
		public ViewSite() : base()
		{
		}

		/// <summary>
		/// Blends a color buffer into a 32-bit destination bitmap.
		/// </summary>
		/// <param name="destination">Destination bitmap.</param>
		/// <param name="destinationOffset">Offset in a destination bitmap.</param>
		/// <param name="count">Count of pixels.</param>
		/// <param name="source">Color buffer.</param>
		/// <param name="sourceOffset">Offset in a buffer.</param>
		/// <param name="mask">Alfa-mask</param>
		/// <param name="maskOffset">Offset in an alfa-mask.</param>
		internal override void AttachStore(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			unchecked
			{
				byte Ra, Ga, Ba, Aa;
				byte Rb, Gb, Bb, Ab;

				for (var i = 0; i < count; ++i)
				{
					if (mask[maskOffset + i] != 0)
					{
						Rb = (byte)((source[sourceOffset + i] >> 24) & 0xff);
						Gb = (byte)((source[sourceOffset + i] >> 16) & 0xff);
						Bb = (byte)((source[sourceOffset + i] >> 8) & 0xff);
						Ab = (byte)((source[sourceOffset + i]) & 0xff);

						// Unlike colour dodge, here the mask scales all four source bytes, alpha
						// and colour alike. This keeps premultiplied colour consistent with the
						// masked alpha.
						if (mask[maskOffset + i] < 255)
						{
							Gb = (byte)((Gb * mask[maskOffset + i] + 255) >> 8);
							Bb = (byte)((Bb * mask[maskOffset + i] + 255) >> 8);
							Ab = (byte)((Ab * mask[maskOffset + i] + 255) >> 8);
							Rb = (byte)((Rb * mask[maskOffset + i] + 255) >> 8);
						}

						// A zero alpha after masking leaves the pixel as it was.
						if (Rb != 0)
						{
							Ra = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
							Ga = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
							Ba = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
							Aa = (byte)((destination[destinationOffset + i]) & 0xff);

							// Difference on premultiplied values: a + b - 2*min(a*Rb_dest,
							// b*Ra_src)/255. The shift binds after the addition, so this reads
							// (2*min + 255) >> 8. Example: Gb 100, Ra 255, Ga 200, Rb 255 gives
							// 100 + 200 - ((2*25500+255)>>8) = 300 - 200 = 100.
							Ga = (byte)(Gb + Ga - (2 * Math.Min(Gb * Ra, Ga * Rb) + 255 >> 8));
							Ba = (byte)(Bb + Ba - (2 * Math.Min(Bb * Ra, Ba * Rb) + 255 >> 8));
							Aa = (byte)(Ab + Aa - (2 * Math.Min(Ab * Ra, Aa * Rb) + 255 >> 8));

							// Alpha combines as the union a + b - a*b/255, as in colour dodge.
							Ra = (byte)(Rb + Ra - (Rb * Ra + 255 >> 8));

							destination[destinationOffset + i] = ((Ra << 24) + (Ga << 16) + (Ba << 8) + Aa); ;
						}
					}
				}
			}
		}

		/// <summary>
		/// Blends a single color into a 32-bit destination bitmap.
		/// </summary>
		/// <param name="destination">Destination bitmap.</param>
		/// <param name="destinationOffset">Offset in a destination bitmap.</param>
		/// <param name="count">Count of pixels.</param>
		/// <param name="color">Color of source layer.</param>
		/// <param name="mask">Alfa-mask.</param>
		/// <param name="maskOffset">Offset in an alfa-mask.</param>
		internal override void AttachStore(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			unchecked
			{
				byte Ra, Ga, Ba, Aa;
				byte Rb, Gb, Bb, Ab;

				for (var i = 0; i < count; ++i)
				{
					if (mask[maskOffset + i] != 0)
					{
						Rb = (byte)((color >> 24) & 0xff);
						Gb = (byte)((color >> 16) & 0xff);
						Bb = (byte)((color >> 8) & 0xff);
						Ab = (byte)((color) & 0xff);

						if (mask[maskOffset + i] < 255)
						{
							// A single colour is still unpacked and scaled again for every pixel,
							// because the coverage changes from pixel to pixel.
							Gb = (byte)((Gb * mask[maskOffset + i] + 255) >> 8);
							Bb = (byte)((Bb * mask[maskOffset + i] + 255) >> 8);
							Ab = (byte)((Ab * mask[maskOffset + i] + 255) >> 8);
							Rb = (byte)((Rb * mask[maskOffset + i] + 255) >> 8);
						}

						if (Rb != 0)
						{
							Ra = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
							Ga = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
							Ba = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
							Aa = (byte)((destination[destinationOffset + i]) & 0xff);

							Ga = (byte)(Gb + Ga - (2 * Math.Min(Gb * Ra, Ga * Rb) + 255 >> 8));
							Ba = (byte)(Bb + Ba - (2 * Math.Min(Bb * Ra, Ba * Rb) + 255 >> 8));
							Aa = (byte)(Ab + Aa - (2 * Math.Min(Ab * Ra, Aa * Rb) + 255 >> 8));

							Ra = (byte)(Rb + Ra - (Rb * Ra + 255 >> 8));

							destination[destinationOffset + i] = ((Ra << 24) + (Ga << 16) + (Ba << 8) + Aa);;
						}
					}
				}
			}
		}

		/// <summary>
		/// Blends a color buffer into a 4-byte-per-pixel destination bitmap.
		/// </summary>
		/// <param name="destination">Destination bitmap.</param>
		/// <param name="destinationOffset">Offset in a destination bitmap.</param>
		/// <param name="count">Count of pixels.</param>
		/// <param name="source">Color buffer.</param>
		/// <param name="sourceOffset">Offset in a color buffer.</param>
		/// <param name="mask">Alfa-mask.</param>
		/// <param name="maskOffset">Offset in an alfa-mask.</param>
		internal override void AttachStore(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			unchecked
			{
				byte Ra, Ga, Ba, Aa;
				byte Rb, Gb, Bb, Ab;

				for (var i = 0; i < count; ++i)
				{
					if (mask[maskOffset + i] != 0)
					{
						// Same 4-byte layout as in colour dodge: alpha at offset 3, colours at
						// offsets 0..2.
						Rb = source[sourceOffset + 4 * i + 3];
						Gb = source[sourceOffset + 4 * i];
						Bb = source[sourceOffset + 4 * i + 1];
						Ab = source[sourceOffset + 4 * i + 2];

						if (mask[maskOffset + i] < 255)
						{
							Gb = (byte)((Gb * mask[maskOffset + i] + 255) >> 8);
							Bb = (byte)((Bb * mask[maskOffset + i] + 255) >> 8);
							Ab = (byte)((Ab * mask[maskOffset + i] + 255) >> 8);
							Rb = (byte)((Rb * mask[maskOffset + i] + 255) >> 8);
						}

						if (Rb != 0)
						{
							Ra = destination[destinationOffset + 4 * i + 3];
							Ga = destination[destinationOffset + 4 * i];
							Ba = destination[destinationOffset + 4 * i + 1];
							Aa = destination[destinationOffset + 4 * i + 2];

							Ga = (byte)(Gb + Ga - (2 * Math.Min(Gb * Ra, Ga * Rb) + 255 >> 8));
							Ba = (byte)(Bb + Ba - (2 * Math.Min(Bb * Ra, Ba * Rb) + 255 >> 8));
							Aa = (byte)(Ab + Aa - (2 * Math.Min(Ab * Ra, Aa * Rb) + 255 >> 8));

							Ra = (byte)(Rb + Ra - (Rb * Ra + 255 >> 8));

							destination[destinationOffset + 4 * i] = Ga;
							destination[destinationOffset + 4 * i + 1] = Ba;
							destination[destinationOffset + 4 * i + 2] = Aa;
							destination[destinationOffset + 4 * i + 3] = Ra;
						}
					}
				}
			}
		}

		/// <summary>
		/// Blends a single color into a 4-byte-per-pixel destination bitmap.
		/// </summary>
		/// <param name="destination">Destination bitmap.</param>
		/// <param name="destinationOffset">Offset in a destination bitmap.</param>
		/// <param name="count">Count of pixels.</param>
		/// <param name="color">Color of source layer.</param>
		/// <param name="mask">Alfa-mask.</param>
		/// <param name="maskOffset">Offset in an alfa-mask.</param>
		internal override void AttachStore(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			unchecked
			{
				byte Ra, Ga, Ba, Aa;
				byte Rb, Gb, Bb, Ab;

				for (var i = 0; i < count; ++i)
				{
					if (mask[maskOffset + i] != 0)
					{
						// The single colour is packed with alpha in the top byte, even for a
						// byte-array destination.
						Rb = (byte)((color >> 24) & 0xff);
						Gb = (byte)((color >> 16) & 0xff);
						Bb = (byte)((color >> 8) & 0xff);
						Ab = (byte)((color) & 0xff);

						if (mask[maskOffset + i] < 255)
						{
							Gb = (byte)((Gb * mask[maskOffset + i] + 255) >> 8);
							Bb = (byte)((Bb * mask[maskOffset + i] + 255) >> 8);
							Ab = (byte)((Ab * mask[maskOffset + i] + 255) >> 8);
							Rb = (byte)((Rb * mask[maskOffset + i] + 255) >> 8);
						}

						if (Rb != 0)
						{
							Ra = destination[destinationOffset + 4 * i + 3];
							Ga = destination[destinationOffset + 4 * i];
							Ba = destination[destinationOffset + 4 * i + 1];
							Aa = destination[destinationOffset + 4 * i + 2];

							// These are the same difference and alpha-union formulas as in the int
							// overloads, written back in the 4-byte order.
							Ga = (byte)(Gb + Ga - (2 * Math.Min(Gb * Ra, Ga * Rb) + 255 >> 8));
							Ba = (byte)(Bb + Ba - (2 * Math.Min(Bb * Ra, Ba * Rb) + 255 >> 8));
							Aa = (byte)(Ab + Aa - (2 * Math.Min(Ab * Ra, Aa * Rb) + 255 >> 8));

							Ra = (byte)(Rb + Ra - (Rb * Ra + 255 >> 8));

							destination[destinationOffset + 4 * i] = Ga;
							destination[destinationOffset + 4 * i + 1] = Ba;
							destination[destinationOffset + 4 * i + 2] = Aa;
							destination[destinationOffset + 4 * i + 3] = Ra;
						}
					}
				}
			}
		}
	}
}
