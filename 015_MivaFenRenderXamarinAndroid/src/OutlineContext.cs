/*
 * Blend routines for one row of pixels that merge a source colour into a destination buffer under
 * an 8-bit coverage mask. Each method walks nextBuilder pixels from its offsets, skips pixels with
 * coverage 0 and scales source alpha by coverage below 255. It then combines source and
 * destination with the same two-branch per-channel formula. The overloads differ in pixel layout
 * (packed ARGB ints, 4-byte RGBA, 3-byte RGB, or one channel) and in whether the source is a
 * buffer or one packed colour in generatorText.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class OutlineContext : ServerScope
	{
		public OutlineContext()
		{

		}

		/// <summary>
		/// Source and destination are ARGB ints with alpha in bits 24 to 31, and
		/// generatorDescription is the mask. The destination, source and mask each have their own
		/// start offset, and all nextBuilder entries must exist from those offsets.
		/// </summary>
		internal override void FormatComponent(int[] namesInitialized, int previousGenerator, int nextBuilder, int[] generatorName, int generatorText, byte[] generatorDescription, int metaphaseServer)
		{
			byte sa;
			byte sr;
			byte sg;
			byte sb;

			byte da;
			byte dr;
			byte dg;
			byte db;

			// The offsets are independent, so the mask, source and destination can sit at
			// different places in their arrays.
			for (int i = 0; i < nextBuilder; i++)
			{
				if (generatorDescription[metaphaseServer + i] != 0)
				{
					// The 0xff mask is needed because >> on an int copies the sign bit, and a
					// pixel whose alpha is 128 or more is a negative int.
					sa = (byte)(generatorName[generatorText + i] >> 24 & 0xff);
					sr = (byte)(generatorName[generatorText + i] >> 16 & 0xff);
					sg = (byte)(generatorName[generatorText + i] >> 8 & 0xff);
					sb = (byte)(generatorName[generatorText + i] >> 0 & 0xff);

					if (generatorDescription[metaphaseServer + i] < 255)
					{
						// Coverage scaling adds 255 before the shift: alpha 200 under coverage 128
						// gives (25600 + 255) >> 8 = 100.
						sa = (byte)(sa * generatorDescription[metaphaseServer + i] + 255 >> 8);
					}

					// A source alpha of 0 leaves the pixel unchanged and also keeps sa out of the
					// divisions by sa below.
					if (sa != 0)
					{
						da = (byte)(namesInitialized[previousGenerator + i] >> 24 & 0xff);
						dr = (byte)(namesInitialized[previousGenerator + i] >> 16 & 0xff);
						dg = (byte)(namesInitialized[previousGenerator + i] >> 8 & 0xff);
						db = (byte)(namesInitialized[previousGenerator + i] >> 0 & 0xff);

						// These are the 8-bit complements of destination and source alpha.
						byte isa = (byte)(255 - da);
						byte isca = (byte)(255 - sa);

						int drSa = dr * sa;
						int dgSa = dg * sa;
						int dbSa = db * sa;

						int srDa = sr * da;
						int sgDa = sg * da;
						int sbDa = sb * da;

						int saDa = sa * da;

						// When sr*da + dr*sa reaches sa*da, the channel is (sa*da + sr*isa +
						// dr*isca + 255) >> 8. Otherwise it is dr*sa divided by 255 - sr*256/sa,
						// plus the rounded complement terms. With both alphas at 255: sr 255 and
						// dr 10 take the first branch, giving (65025 + 255) >> 8 = 255. Sr 0 and
						// dr 100 take the second branch, giving 25500 / 255 = 100, so the channel
						// is unchanged.
						dr = (byte)(srDa + drSa >= saDa ? saDa + sr * isa + dr * isca + 255 >> 8 : drSa / (255 - (sr << 8) / sa) + (sr * isa + dr * isca + 255 >> 8));
						dg = (byte)(sgDa + dgSa >= saDa ? saDa + sg * isa + dg * isca + 255 >> 8 : dgSa / (255 - (sg << 8) / sa) + (sg * isa + dg * isca + 255 >> 8));
						db = (byte)(sbDa + dbSa >= saDa ? saDa + sb * isa + db * isca + 255 >> 8 : dbSa / (255 - (sb << 8) / sa) + (sb * isa + db * isca + 255 >> 8));
						// Result alpha is sa + da minus their rounded product: sa 100 and da 200
						// give 300 - ((20000 + 255) >> 8) = 300 - 79 = 221.
						da = (byte)(sa + da - (sa * da + 255 >> 8));

						namesInitialized[previousGenerator + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
					}
				}
			}
		}

		/// <summary>
		/// Same blend with one packed ARGB colour in generatorText for every pixel; here
		/// generatorName is the coverage mask.
		/// </summary>
		internal override void FormatComponent(int[] namesInitialized, int previousGenerator, int nextBuilder, int generatorText, byte[] generatorName, int metaphaseServer)
		{
			byte sa;
			byte sr;
			byte sg;
			byte sb;

			byte da;
			byte dr;
			byte dg;
			byte db;

			for (int i = 0; i < nextBuilder; i++)
			{
				if (generatorName[metaphaseServer + i] != 0)
				{
					// The colour is unpacked again for each pixel, so coverage scaling of sa never
					// carries over to the next pixel.
					sa = (byte)(generatorText >> 24 & 0xff);
					sr = (byte)(generatorText >> 16 & 0xff);
					sg = (byte)(generatorText >> 8 & 0xff);
					sb = (byte)(generatorText >> 0 & 0xff);

					if (generatorName[metaphaseServer + i] < 255)
					{
						sa = (byte)(sa * generatorName[metaphaseServer + i] + 255 >> 8);
					}

					if (sa != 0)
					{
						da = (byte)(namesInitialized[previousGenerator + i] >> 24 & 0xff);
						dr = (byte)(namesInitialized[previousGenerator + i] >> 16 & 0xff);
						dg = (byte)(namesInitialized[previousGenerator + i] >> 8 & 0xff);
						db = (byte)(namesInitialized[previousGenerator + i] >> 0 & 0xff);

						byte isa = (byte)(255 - da);
						byte isca = (byte)(255 - sa);

						int drSa = dr * sa;
						int dgSa = dg * sa;
						int dbSa = db * sa;

						int srDa = sr * da;
						int sgDa = sg * da;
						int sbDa = sb * da;

						int saDa = sa * da;

						dr = (byte)(srDa + drSa >= saDa ? saDa + sr * isa + dr * isca + 255 >> 8 : drSa / (255 - (sr << 8) / sa) + (sr * isa + dr * isca + 255 >> 8));
						dg = (byte)(sgDa + dgSa >= saDa ? saDa + sg * isa + dg * isca + 255 >> 8 : dgSa / (255 - (sg << 8) / sa) + (sg * isa + dg * isca + 255 >> 8));
						db = (byte)(sbDa + dbSa >= saDa ? saDa + sb * isa + db * isca + 255 >> 8 : dbSa / (255 - (sb << 8) / sa) + (sb * isa + db * isca + 255 >> 8));
						da = (byte)(sa + da - (sa * da + 255 >> 8));

						namesInitialized[previousGenerator + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
					}
				}
			}
		}

		/// <summary>
		/// Byte buffers with 4 bytes per pixel in R, G, B, A order, so pixel i starts at offset + 4
		/// * i in both the source and the destination.
		/// </summary>
		internal override void FormatComponent(byte[] namesInitialized, int previousGenerator, int nextBuilder, byte[] generatorName, int generatorText, byte[] generatorDescription, int metaphaseServer)
		{
			byte sa;
			byte sr;
			byte sg;
			byte sb;

			byte da;
			byte dr;
			byte dg;
			byte db;

			for (int i = 0; i < nextBuilder; i++)
			{
				if (generatorDescription[metaphaseServer + i] != 0)
				{
					sr = (byte)generatorName[generatorText + 4 * i];
					sg = (byte)generatorName[generatorText + 4 * i + 1];
					sb = (byte)generatorName[generatorText + 4 * i + 2];
					sa = (byte)generatorName[generatorText + 4 * i + 3];

					if (generatorDescription[metaphaseServer + i] < 255)
					{
						sa = (byte)(sa * generatorDescription[metaphaseServer + i] + 255 >> 8);
					}

					if (sa != 0)
					{
						dr = (byte)namesInitialized[previousGenerator + 4 * i];
						dg = (byte)namesInitialized[previousGenerator + 4 * i + 1];
						db = (byte)namesInitialized[previousGenerator + 4 * i + 2];
						da = (byte)namesInitialized[previousGenerator + 4 * i + 3];

						byte isa = (byte)(255 - da);
						byte isca = (byte)(255 - sa);

						int drSa = dr * sa;
						int dgSa = dg * sa;
						int dbSa = db * sa;

						int srDa = sr * da;
						int sgDa = sg * da;
						int sbDa = sb * da;

						int saDa = sa * da;

						dr = (byte)(srDa + drSa >= saDa ? saDa + sr * isa + dr * isca + 255 >> 8 : drSa / (255 - (sr << 8) / sa) + (sr * isa + dr * isca + 255 >> 8));
						dg = (byte)(sgDa + dgSa >= saDa ? saDa + sg * isa + dg * isca + 255 >> 8 : dgSa / (255 - (sg << 8) / sa) + (sg * isa + dg * isca + 255 >> 8));
						db = (byte)(sbDa + dbSa >= saDa ? saDa + sb * isa + db * isca + 255 >> 8 : dbSa / (255 - (sb << 8) / sa) + (sb * isa + db * isca + 255 >> 8));
						da = (byte)(sa + da - (sa * da + 255 >> 8));

						// Channels are written back in the same R, G, B, A order in which they
						// were read.
						namesInitialized[previousGenerator + 4 * i] = dr;
						namesInitialized[previousGenerator + 4 * i + 1] = dg;
						namesInitialized[previousGenerator + 4 * i + 2] = db;
						namesInitialized[previousGenerator + 4 * i + 3] = da;
					}
				}
			}
		}

		/// <summary>
		/// RGBA destination with one packed ARGB colour; generatorName is the mask.
		/// </summary>
		internal override void FormatComponent(byte[] namesInitialized, int previousGenerator, int nextBuilder, int generatorText, byte[] generatorName, int metaphaseServer)
		{
			byte sa;
			byte sr;
			byte sg;
			byte sb;

			byte da;
			byte dr;
			byte dg;
			byte db;

			for (int i = 0; i < nextBuilder; i++)
			{
				if (generatorName[metaphaseServer + i] != 0)
				{
					sa = (byte)(generatorText >> 24 & 0xff);
					sr = (byte)(generatorText >> 16 & 0xff);
					sg = (byte)(generatorText >> 8 & 0xff);
					sb = (byte)(generatorText >> 0 & 0xff);

					if (generatorName[metaphaseServer + i] < 255)
					{
						sa = (byte)(sa * generatorName[metaphaseServer + i] + 255 >> 8);
					}

					if (sa != 0)
					{
						dr = (byte)namesInitialized[previousGenerator + 4 * i];
						dg = (byte)namesInitialized[previousGenerator + 4 * i + 1];
						db = (byte)namesInitialized[previousGenerator + 4 * i + 2];
						da = (byte)namesInitialized[previousGenerator + 4 * i + 3];

						byte isa = (byte)(255 - da);
						byte isca = (byte)(255 - sa);

						int drSa = dr * sa;
						int dgSa = dg * sa;
						int dbSa = db * sa;

						int srDa = sr * da;
						int sgDa = sg * da;
						int sbDa = sb * da;

						int saDa = sa * da;

						dr = (byte)(srDa + drSa >= saDa ? saDa + sr * isa + dr * isca + 255 >> 8 : drSa / (255 - (sr << 8) / sa) + (sr * isa + dr * isca + 255 >> 8));
						dg = (byte)(sgDa + dgSa >= saDa ? saDa + sg * isa + dg * isca + 255 >> 8 : dgSa / (255 - (sg << 8) / sa) + (sg * isa + dg * isca + 255 >> 8));
						db = (byte)(sbDa + dbSa >= saDa ? saDa + sb * isa + db * isca + 255 >> 8 : dbSa / (255 - (sb << 8) / sa) + (sb * isa + db * isca + 255 >> 8));
						da = (byte)(sa + da - (sa * da + 255 >> 8));

						namesInitialized[previousGenerator + 4 * i] = dr;
						namesInitialized[previousGenerator + 4 * i + 1] = dg;
						namesInitialized[previousGenerator + 4 * i + 2] = db;
						namesInitialized[previousGenerator + 4 * i + 3] = da;
					}
				}
			}
		}

		/// <summary>
		/// The destination has 3 bytes per pixel and no alpha, so da is fixed at 255. That makes
		/// isa 0, drops the source complement term and means no alpha is written.
		/// </summary>
		internal override void ListAspect(byte[] namesInitialized, int previousGenerator, int nextBuilder, byte[] generatorName, int generatorText, byte[] generatorDescription, int metaphaseServer)
		{
			byte sa;
			byte sr;
			byte sg;
			byte sb;

			byte da;
			byte dr;
			byte dg;
			byte db;

			da = 0xff;

			for (int i = 0; i < nextBuilder; i++)
			{
				if (generatorDescription[metaphaseServer + i] != 0)
				{
					sr = (byte)generatorName[generatorText + 4 * i];
					sg = (byte)generatorName[generatorText + 4 * i + 1];
					sb = (byte)generatorName[generatorText + 4 * i + 2];
					sa = (byte)generatorName[generatorText + 4 * i + 3];

					if (generatorDescription[metaphaseServer + i] < 255)
					{
						sa = (byte)(sa * generatorDescription[metaphaseServer + i] + 255 >> 8);
					}

					if (sa != 0)
					{
						dr = (byte)namesInitialized[previousGenerator + 3 * i];
						dg = (byte)namesInitialized[previousGenerator + 3 * i + 1];
						db = (byte)namesInitialized[previousGenerator + 3 * i + 2];

						byte isa = (byte)(255 - da);
						byte isca = (byte)(255 - sa);

						int drSa = dr * sa;
						int dgSa = dg * sa;
						int dbSa = db * sa;

						int srDa = sr * da;
						int sgDa = sg * da;
						int sbDa = sb * da;

						int saDa = sa * da;

						dr = (byte)(srDa + drSa >= saDa ? saDa + sr * isa + dr * isca + 255 >> 8 : drSa / (255 - (sr << 8) / sa) + (sr * isa + dr * isca + 255 >> 8));
						dg = (byte)(sgDa + dgSa >= saDa ? saDa + sg * isa + dg * isca + 255 >> 8 : dgSa / (255 - (sg << 8) / sa) + (sg * isa + dg * isca + 255 >> 8));
						db = (byte)(sbDa + dbSa >= saDa ? saDa + sb * isa + db * isca + 255 >> 8 : dbSa / (255 - (sb << 8) / sa) + (sb * isa + db * isca + 255 >> 8));

						namesInitialized[previousGenerator + 3 * i] = dr;
						namesInitialized[previousGenerator + 3 * i + 1] = dg;
						namesInitialized[previousGenerator + 3 * i + 2] = db;
					}
				}
			}
		}

		/// <summary>
		/// 3-byte destination blended with one packed ARGB colour.
		/// </summary>
		internal override void ListAspect(byte[] namesInitialized, int previousGenerator, int nextBuilder, int generatorText, byte[] generatorName, int metaphaseServer)
		{
			byte sa;
			byte sr;
			byte sg;
			byte sb;

			byte da;
			byte dr;
			byte dg;
			byte db;

			da = 0xff;

			for (int i = 0; i < nextBuilder; i++)
			{
				if (generatorName[metaphaseServer + i] != 0)
				{
					sa = (byte)(generatorText >> 24 & 0xff);
					sr = (byte)(generatorText >> 16 & 0xff);
					sg = (byte)(generatorText >> 8 & 0xff);
					sb = (byte)(generatorText >> 0 & 0xff);

					if (generatorName[metaphaseServer + i] < 255)
					{
						sa = (byte)(sa * generatorName[metaphaseServer + i] + 255 >> 8);
					}

					if (sa != 0)
					{
						dr = (byte)namesInitialized[previousGenerator + 3 * i];
						dg = (byte)namesInitialized[previousGenerator + 3 * i + 1];
						db = (byte)namesInitialized[previousGenerator + 3 * i + 2];

						byte isa = (byte)(255 - da);
						byte isca = (byte)(255 - sa);

						int drSa = dr * sa;
						int dgSa = dg * sa;
						int dbSa = db * sa;

						int srDa = sr * da;
						int sgDa = sg * da;
						int sbDa = sb * da;

						int saDa = sa * da;

						dr = (byte)(srDa + drSa >= saDa ? saDa + sr * isa + dr * isca + 255 >> 8 : drSa / (255 - (sr << 8) / sa) + (sr * isa + dr * isca + 255 >> 8));
						dg = (byte)(sgDa + dgSa >= saDa ? saDa + sg * isa + dg * isca + 255 >> 8 : dgSa / (255 - (sg << 8) / sa) + (sg * isa + dg * isca + 255 >> 8));
						db = (byte)(sbDa + dbSa >= saDa ? saDa + sb * isa + db * isca + 255 >> 8 : dbSa / (255 - (sb << 8) / sa) + (sb * isa + db * isca + 255 >> 8));

						namesInitialized[previousGenerator + 3 * i] = dr;
						namesInitialized[previousGenerator + 3 * i + 1] = dg;
						namesInitialized[previousGenerator + 3 * i + 2] = db;
					}
				}
			}
		}

		/// <summary>
		/// Single-channel destination with one byte per pixel. The source has 2 bytes per pixel,
		/// the value then its alpha. As in ListAspect, da is fixed at 255.
		/// </summary>
		internal override void RegisterReference(byte[] namesInitialized, int previousGenerator, int nextBuilder, byte[] generatorName, int generatorText, byte[] generatorDescription, int metaphaseServer)
		{
			byte sa;
			byte sraw;

			byte da;
			byte draw;

			da = 0xff;

			for (int i = 0; i < nextBuilder; i++)
			{
				if (generatorDescription[metaphaseServer + i] != 0)
				{
					sraw = (byte)generatorName[generatorText + 2 * i];
					sa = (byte)generatorName[generatorText + 2 * i + 1];

					if (generatorDescription[metaphaseServer + i] < 255)
					{
						sa = (byte)(sa * generatorDescription[metaphaseServer + i] + 255 >> 8);
					}

					if (sa != 0)
					{
						draw = (byte)namesInitialized[previousGenerator + i];

						byte isa = (byte)(255 - da);
						byte isca = (byte)(255 - sa);

						int drawSa = draw * sa;
						int srawDa = sraw * da;

						int saDa = sa * da;

						// With da at 255 the test becomes sraw*255 + draw*sa >= sa*255, and only
						// the draw*(255 - sa) complement term contributes.
						draw = (byte)(srawDa + drawSa >= saDa ? saDa + sraw * isa + draw * isca + 255 >> 8 : drawSa / (255 - (sraw << 8) / sa) + (sraw * isa + draw * isca + 255 >> 8));

						namesInitialized[previousGenerator + i] = draw;
					}
				}
			}
		}

		/// <summary>
		/// Single-channel blend with one packed source: alpha in bits 8 to 15 and the value in bits
		/// 0 to 7 of generatorText, with higher bits ignored.
		/// </summary>
		internal override void RegisterReference(byte[] namesInitialized, int previousGenerator, int nextBuilder, int generatorText, byte[] generatorName, int metaphaseServer)
		{
			byte sa;
			byte sraw;

			byte da;
			byte draw;

			da = 0xff;

			for (int i = 0; i < nextBuilder; i++)
			{
				if (generatorName[metaphaseServer + i] != 0)
				{
					sa = (byte)(generatorText >> 8 & 0xff);
					sraw = (byte)(generatorText >> 0 & 0xff);

					if (generatorName[metaphaseServer + i] < 255)
					{
						sa = (byte)(sa * generatorName[metaphaseServer + i] + 255 >> 8);
					}

					if (sa != 0)
					{
						draw = (byte)namesInitialized[previousGenerator + i];

						byte isa = (byte)(255 - da);
						byte isca = (byte)(255 - sa);

						int drawSa = draw * sa;
						int srawDa = sraw * da;

						int saDa = sa * da;

						draw = (byte)(srawDa + drawSa >= saDa ? saDa + sraw * isa + draw * isca + 255 >> 8 : drawSa / (255 - (sraw << 8) / sa) + (sraw * isa + draw * isca + 255 >> 8));

						namesInitialized[previousGenerator + i] = draw;
					}
				}
			}
		}
	}
}
