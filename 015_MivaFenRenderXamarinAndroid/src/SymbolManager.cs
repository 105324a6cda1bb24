/*
 * Composites spans of source pixels onto destination spans with a per-pixel coverage mask, using
 * linear interpolation in double precision. Every source alpha is halved before use, so even a
 * fully opaque source at full coverage mixes in only about half. The overloads cover packed ARGB
 * int, four-byte RGBA, three-byte RGB, one-byte gray and two-byte gray-alpha destinations, each
 * from an array or one packed colour. Where the destination carries an alpha below 255, the output
 * alpha becomes Da + Sa − Da*Sa, and the colour weight is divided by it so that colours stay
 * unpremultiplied.
 */
namespace MivaFen.Render.Xamarin.Android
{
	using MivaFen.Graphics;

	internal class SymbolManager : DockingPaneOptions
    {
        public SymbolManager()
        {
		}

		/// <summary>
		/// Coverage is folded into the source alpha and then halved, so full alpha at full coverage
		/// gives (65025 + 255) &gt;&gt; 8 = 255, halved to 127. With no explicit zero-coverage
		/// test, coverage 0 gives (0 + 255) &gt;&gt; 8 = 0, and the na2 check skips that pixel.
		/// </summary>
		internal override void EnableMenu(int[] destPixels, int destOffset, int count, int[] colors, int srcOffset, byte[] antiAlias, int antiAliasOffset)
		{
			byte na2, r2, g2, b2;
			byte na1, r1, g1, b1;
			double blend, blendRev;
			
			for (int i = 0; i < count; i++)
			{
				// In C# + binds tighter than >>, so the bias is added before the shift.
				na2 = (byte)(((colors[srcOffset + i] >> 24) & 0xFF) * antiAlias[antiAliasOffset + i] + 0xff >> 8);
				na2 /= 2;

				if (na2 == 0)
				{
					continue;
				}

				if (na2 == 255)
				{
					destPixels[destOffset + i] = colors[srcOffset + i];
					continue;
				}

				r2 = (byte)((colors[srcOffset + i] >> 16) & 0xFF);
				g2 = (byte)((colors[srcOffset + i] >> 8) & 0xFF);
				b2 = (byte)(colors[srcOffset + i] & 0xFF);

				na1 = (byte)((destPixels[destOffset + i] >> 24) & 0xFF);
				r1 = (byte)((destPixels[destOffset + i] >> 16) & 0xFF);
				g1 = (byte)((destPixels[destOffset + i] >> 8) & 0xFF);
				b1 = (byte)(destPixels[destOffset + i] & 0xFF);
				
				// Source weight in 0..1, taken from the halved, coverage-scaled alpha.
				blend = na2 / 255.0;
				
				// An opaque destination keeps alpha 255 and uses blend as is. Otherwise blend
				// becomes the source share of the new alpha; for example, na2 = 100 and na1 = 128
				// give temp ≈ 0.502 + 0.392 − 0.197 = 0.697, na1 = 177 and blend ≈ 0.562. With na1
				// = 0, blend becomes 1 and the source colour is copied.
				if (na1 != 255)
				{
					double temp = na1 / 255.0;
					temp = temp + blend - temp * blend;
					na1 = (byte)(temp * 255.0);

					blend /= temp;
				}
				
				blendRev = 1.0 - blend;

				// Casting the double to byte truncates, so mixed values round down.
				b1 = (byte)(b1 * blendRev + b2 * blend);
				g1 = (byte)(g1 * blendRev + g2 * blend);
				r1 = (byte)(r1 * blendRev + r2 * blend);

				// Repacked as ARGB; the fields do not overlap, so adding them equals OR-ing them.
				destPixels[destOffset + i] = (na1 << 24) + (r1 << 16) + (g1 << 8) + b1;
			}
		}

		/// <summary>
		/// Colour channels are unpacked once before the loop, because only the alpha depends on
		/// coverage.
		/// </summary>
		internal override void EnableMenu(int[] destPixels, int destOffset, int count, int rgba, byte[] antiAlias, int antiAliasOffset)
		{
			byte na2;
			byte r2 = (byte)((rgba >> 16) & 0xFF);
			byte g2 = (byte)((rgba >> 8) & 0xFF);
			byte b2 = (byte)(rgba & 0xFF);

			byte na1, r1, g1, b1;
			double blend, blendRev;

			for (int i = 0; i < count; i++)
			{
				na2 = (byte)((((rgba >> 24) & 0xFF) * antiAlias[antiAliasOffset + i]) + 0xff >> 8);
				na2 /= 2;

				if (na2 == 0)
				{
					continue;
				}

				if (na2 == 255)
				{
					destPixels[destOffset + i] = rgba;
					continue;
				}

				na1 = (byte)((destPixels[destOffset + i] >> 24) & 0xFF);
				r1 = (byte)((destPixels[destOffset + i] >> 16) & 0xFF);
				g1 = (byte)((destPixels[destOffset + i] >> 8) & 0xFF);
				b1 = (byte)(destPixels[destOffset + i] & 0xFF);

				blend = na2 / 255.0;

				if (na1 != 255)
				{
					double temp = na1 / 255.0;
					temp = temp + blend - temp * blend;
					na1 = (byte)(temp * 255.0);

					blend /= temp;
				}

				blendRev = 1.0 - blend;

				b1 = (byte)(b1 * blendRev + b2 * blend);
				g1 = (byte)(g1 * blendRev + g2 * blend);
				r1 = (byte)(r1 * blendRev + r2 * blend);

				destPixels[destOffset + i] = (na1 << 24) + (r1 << 16) + (g1 << 8) + b1;
			}
		}

		/// <summary>
		/// Four-byte RGBA source and destination. Here the halved raw source alpha is tested for
		/// zero before coverage is applied. Coverage enters only through blend = c * na2 / 255 /
		/// 255; for example, c = 255 and na2 = 127 give about 0.498.
		/// </summary>
		internal override void EnableMenu(byte[] destPixels, int destOffset, int count, byte[] srcPixelsRGBA, int srcOffset, byte[] antiAlias, int antiAliasOffset)
		{
			byte na2, r2, g2, b2;
			byte na1, r1, g1, b1;
			double blend, blendRev;

			for (int i = 0; i < count; i++)
			{
				if (antiAlias[antiAliasOffset + i] != 0)
				{
					na2 = srcPixelsRGBA[srcOffset + 4 * i + 3];

					na2 /= 2;

					if (na2 == 0)
					{
						continue;
					}

					r2 = srcPixelsRGBA[srcOffset + 4 * i];
					g2 = srcPixelsRGBA[srcOffset + 4 * i + 1];
					b2 = srcPixelsRGBA[srcOffset + 4 * i + 2];

					b1 = destPixels[destOffset + 4 * i + 2];
					g1 = destPixels[destOffset + 4 * i + 1];
					r1 = destPixels[destOffset + 4 * i];

					na1 = destPixels[destOffset + 4 * i + 3];

					blend = antiAlias[antiAliasOffset + i] * na2 / 255.0 / 255d;

					if (na1 != 255)
					{
						double temp = na1 / 255.0;
						temp = temp + blend - temp * blend;
						na1 = (byte)(temp * 255.0);

						blend /= temp;
					}

					blendRev = 1.0 - blend;

					b1 = (byte)(b1 * blendRev + b2 * blend);
					g1 = (byte)(g1 * blendRev + g2 * blend);
					r1 = (byte)(r1 * blendRev + r2 * blend);

					destPixels[destOffset + 4 * i] = r1;
					destPixels[destOffset + 4 * i + 1] = g1;
					destPixels[destOffset + 4 * i + 2] = b1;
					destPixels[destOffset + 4 * i + 3] = na1;
				}
			}
		}
		 
		/// <summary>
		/// Packed ARGB colour onto RGBA bytes. The halved alpha is tested for zero first, then
		/// scaled by coverage with the +255 shift, and the result becomes blend = na2 / 255.
		/// </summary>
		internal override void EnableMenu(byte[] destPixels, int destOffset, int count, int rgba, byte[] antiAlias, int antiAliasOffset)
		{
			byte na2, r2, g2, b2;
			byte na1, r1, g1, b1;
			double blend, blendRev;

			r2 = (byte)((rgba >> 16) & 0xFF);
			g2 = (byte)((rgba >> 8) & 0xFF);
			b2 = (byte)(rgba & 0xFF);

			for (int i = 0; i < count; i++)
			{
				if (antiAlias[antiAliasOffset + i] != 0)
				{
					na2 = (byte)((rgba >> 24) & 0xFF);
					na2 /= 2;

					if (na2 == 0)
					{
						continue;
					}

					na2 = (byte)(na2 * antiAlias[antiAliasOffset + i] + 0xFF >> 8);

					if (na2 == 255)
					{
						destPixels[destOffset + 4 * i] = r2;
						destPixels[destOffset + 4 * i + 1] = g2;
						destPixels[destOffset + 4 * i + 2] = b2;
						destPixels[destOffset + 4 * i + 3] = na2;
						continue;
					}

					r1 = destPixels[destOffset + 4 * i];
					g1 = destPixels[destOffset + 4 * i + 1];
					b1 = destPixels[destOffset + 4 * i + 2];
					na1 = destPixels[destOffset + 4 * i + 3];

					blend = na2 / 255.0;

					if (na1 != 255)
					{
						double temp = na1 / 255.0;
						temp = temp + blend - temp * blend;
						na1 = (byte)(temp * 255.0);

						blend /= temp;
					}

					blendRev = 1.0 - blend;

					b1 = (byte)(b1 * blendRev + b2 * blend);
					g1 = (byte)(g1 * blendRev + g2 * blend);
					r1 = (byte)(r1 * blendRev + r2 * blend);

					destPixels[destOffset + 4 * i] = r1;
					destPixels[destOffset + 4 * i + 1] = g1;
					destPixels[destOffset + 4 * i + 2] = b1;
					destPixels[destOffset + 4 * i + 3] = na1;
				}
			}
		}

		/// <summary>
		/// The destination is one gray byte with no alpha, so the result is a plain interpolation
		/// between the old gray and the source gray. The source uses two bytes per pixel, gray then
		/// alpha.
		/// </summary>
		internal override void UpdateCondition(byte[] destPixels, int destOffset, int count, byte[] srcPixelsGrayAlpha, int srcOffset, byte[] antiAlias, int antiAliasOffset)
		{
			for (int i = 0; i < count; i++)
			{
				if (antiAlias[antiAliasOffset + i] != 0)
				{
					byte na2 = srcPixelsGrayAlpha[srcOffset + 2 * i + 1];
					na2 /= 2;

					if (na2 == 0)
					{
						continue;
					}

					byte gray = srcPixelsGrayAlpha[srcOffset + 2 * i];

					byte na1 = destPixels[destOffset + i];

					double blend = antiAlias[antiAliasOffset + i] * na2 / 255.0 / 255d;
					double blendRev = 1.0 - blend;

					na1 = (byte)(na1 * blendRev + gray * blend);

					destPixels[destOffset + i] = na1;
				}
			}
		}

		/// <summary>
		/// Packed gray-alpha colour onto a one-byte gray span, with alpha in bits 8–15 and gray in
		/// bits 0–7.
		/// </summary>
		internal override void UpdateCondition(byte[] destPixels, int destOffset, int count, int grayAlpha, byte[] antiAlias, int antiAliasOffset)
		{
			byte na2 = (byte)((grayAlpha >> 8) & 0xFF);
			byte v2 = (byte)(grayAlpha & 0xFF);

			// Halved once for the whole span; a source alpha of 0 or 1 becomes 0, and then no
			// pixel changes.
			na2 /= 2;
			
			for (int i = 0; i < count; i++)
			{
				if (antiAlias[antiAliasOffset + i] != 0)
				{
					if (na2 == 0)
					{
						continue;
					}

					byte na1 = destPixels[destOffset + i];

					double alpha = antiAlias[antiAliasOffset + i] * na2 / 255.0 / 255d;
					double blendRev = 1.0 - alpha;

					na1 = (byte)(na1 * blendRev + v2 * alpha);

					destPixels[destOffset + i] = na1;
				}
			}
		}


		/// <summary>
		/// Two-byte gray-alpha source and destination. Destination alpha is combined as in the
		/// colour overloads, so a non-opaque destination pixel gets both its gray and its alpha
		/// rewritten.
		/// </summary>
		internal override void TestDialog(byte[] destPixels, int destOffset, int count, byte[] srcPixelsGrayAlpha, int srcOffset, byte[] antiAlias, int antiAliasOffset)
		{
			for (int i = 0; i < count; i++)
			{
				if (antiAlias[antiAliasOffset + i] != 0)
				{
					byte na2 = srcPixelsGrayAlpha[srcOffset + 2 * i + 1];
					na2 /= 2;

					if (na2 == 0)
					{
						continue;
					}

					byte gray = srcPixelsGrayAlpha[srcOffset + 2 * i];

					byte v1 = destPixels[destOffset + 2 * i];
					byte na1 = destPixels[destOffset + 2 * i + 1];

					double blend = antiAlias[antiAliasOffset + i] * na2 / 255.0 / 255d;

					if (na1 != 255)
					{
						double temp = na1 / 255.0;
						temp = temp + blend - temp * blend;
						na1 = (byte)(temp * 255.0);

						blend /= temp;
					}

					double blendRev = 1.0 - blend;

					v1 = (byte)(v1 * blendRev + gray * blend);

					destPixels[destOffset + 2 * i] = v1;
					destPixels[destOffset + 2 * i + 1] = na1;
				}
			}
		}

		/// <summary>
		/// Packed gray-alpha colour onto a two-byte gray-alpha span; only coverage varies per
		/// pixel.
		/// </summary>
		internal override void TestDialog(byte[] destPixels, int destOffset, int count, int grayAlpha, byte[] antiAlias, int antiAliasOffset)
		{
			byte na2 = (byte)((grayAlpha >> 8) & 0xFF);
			byte v2 = (byte)(grayAlpha & 0xFF);

			na2 /= 2;

			for (int i = 0; i < count; i++)
			{
				if (antiAlias[antiAliasOffset + i] != 0)
				{
					if (na2 == 0)
					{
						continue;
					}

					byte gray = destPixels[destOffset + 2 * i];
					byte na1 = destPixels[destOffset + 2 * i + 1];

					double blend = antiAlias[antiAliasOffset + i] * na2 / 255.0 / 255d;

					if (na1 != 255)
					{
						double temp = na1 / 255.0;
						temp = temp + blend - temp * blend;
						na1 = (byte)(temp * 255.0);

						blend /= temp;
					}

					double blendRev = 1.0 - blend;

					gray = (byte)(gray * blendRev + v2 * blend);

					destPixels[destOffset + 2 * i] = gray;
					destPixels[destOffset + 2 * i + 1] = na1;
				}
			}
		}

		/// <summary>
		/// Four-byte RGBA source onto a three-byte RGB destination treated as opaque. No
		/// destination alpha is read or stored, so blend is applied directly.
		/// </summary>
		internal override void SelectQueue(byte[] destPixels, int destOffset, int count, byte[] srcPixelsRGBA, int srcOffset, byte[] antiAlias, int antiAliasOffset)
		{
			for (int i = 0; i < count; i++)
			{
				if (antiAlias[antiAliasOffset + i] != 0)
				{
					byte na2 = srcPixelsRGBA[srcOffset + 4 * i + 3];
					na2 /= 2;

					if (na2 == 0)
					{
						continue;
					}

					byte r2 = srcPixelsRGBA[srcOffset + 4 * i];
					byte g2 = srcPixelsRGBA[srcOffset + 4 * i + 1];
					byte b2 = srcPixelsRGBA[srcOffset + 4 * i + 2];

					byte r1 = destPixels[destOffset + 3 * i];
					byte g1 = destPixels[destOffset + 3 * i + 1];
					byte b1 = destPixels[destOffset + 3 * i + 2];

					double blend = antiAlias[antiAliasOffset + i] * na2 / 255.0 / 255d;
					double blendRev = 1.0 - blend;

					b1 = (byte)(b1 * blendRev + b2 * blend);
					g1 = (byte)(g1 * blendRev + g2 * blend);
					r1 = (byte)(r1 * blendRev + r2 * blend);

					destPixels[destOffset + 3 * i] = r1;
					destPixels[destOffset + 3 * i + 1] = g1;
					destPixels[destOffset + 3 * i + 2] = b1;
				}
			}
		}

		/// <summary>
		/// Packed ARGB colour onto RGB bytes. The channels and the halved alpha are unpacked once,
		/// leaving only coverage to vary per pixel.
		/// </summary>
		internal override void SelectQueue(byte[] destPixels, int destOffset, int count, int rgba, byte[] antiAlias, int antiAliasOffset)
		{
			byte na2 = (byte)((rgba >> 24) & 0xFF);
			byte r2 = (byte)((rgba >> 16) & 0xFF);
			byte g2 = (byte)((rgba >> 8) & 0xFF);
			byte b2 = (byte)(rgba & 0xFF);

			na2 /= 2;
			
			for (int i = 0; i < count; i++)
			{
				if (antiAlias[antiAliasOffset + i] != 0)
				{
					if (na2 == 0)
					{
						continue;
					}

					byte r1 = destPixels[destOffset + 3 * i];
					byte g1 = destPixels[destOffset + 3 * i + 1];
					byte b1 = destPixels[destOffset + 3 * i + 2];

					// Coverage times halved alpha over 255²; for example, coverage 128 and halved
					// alpha 127 give 16256 / 65025 ≈ 0.25.
					double alpha = antiAlias[antiAliasOffset + i] * na2 / 255.0 / 255d;
					double alphaRev = 1.0 - alpha;

					b1 = (byte)(b1 * alphaRev + b2 * alpha);
					g1 = (byte)(g1 * alphaRev + g2 * alpha);
					r1 = (byte)(r1 * alphaRev + r2 * alpha);

					destPixels[destOffset + 3 * i] = r1;
					destPixels[destOffset + 3 * i + 1] = g1;
					destPixels[destOffset + 3 * i + 2] = b1;
				}
			}
		}
	}
}
