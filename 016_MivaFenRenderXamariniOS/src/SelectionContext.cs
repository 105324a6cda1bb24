/*
 * Composites spans of source pixels over a destination with floating-point source-over blending,
 * where every source alpha is halved before use, so a fully opaque source lands at about half
 * strength. Each override walks nextPath pixels, combines the source alpha with a per-pixel
 * coverage byte, and skips pixels where either gives zero. Where the destination stores alpha, the
 * result alpha grows as out = a + s − a·s and the color weight becomes s/out; the other layouts do
 * a plain linear mix. Overloads differ in pixel layout: packed ints, or 4, 3, 2 or 1 bytes per
 * pixel.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class SelectionContext : ProcessScope
	{
		public SelectionContext()
		{
		}

		/// <summary>
		/// Both sides are packed ints with alpha in bits 24–31 and three channels below it;
		/// coverage is read from nextCaption starting at containerToken, one byte per pixel.
		/// </summary>
		internal override void JoinStream(int[] wrapperMap, int rootLog, int nextPath, int[] windowPosition, int managerPosition, byte[] nextCaption, int containerToken)
		{
			for (int i = 0; i < nextPath; ++i)
			{
				byte sa, sb, sc, sd, a, b, c, d, opacityMask;

				//get source color and mask
				//determine target pixel value
				//compute source over target color with mask and opacity
				opacityMask = (byte)((((windowPosition[managerPosition + i] >> 24) & 0xff) * nextCaption[containerToken + i] + 255) >> 8);
				// Alpha times coverage is rounded by +255 then >>8, and halved here; alpha 255 and
				// coverage 255 give (65025 + 255) >> 8 = 255, then 127.
				opacityMask = (byte)((int)opacityMask >> 1);
				if (opacityMask == 0)
				{
					continue;
				}

				if (opacityMask == 0xff)
				{
					wrapperMap[rootLog + i] = windowPosition[managerPosition + i];
					continue;
				}

				// Only the three channels are read; the source alpha has already gone into
				// opacityMask.
				sa = (byte)((windowPosition[managerPosition + i] >> 16) & 0xff);
				sb = (byte)((windowPosition[managerPosition + i] >> 8) & 0xff);
				sc = (byte)((windowPosition[managerPosition + i]) & 0xff);

				a = (byte)((wrapperMap[rootLog + i] >> 24) & 0xff);
				b = (byte)((wrapperMap[rootLog + i] >> 16) & 0xff);
				c = (byte)((wrapperMap[rootLog + i] >> 8) & 0xff);
				d = (byte)((wrapperMap[rootLog + i]) & 0xff);

				// Both weights are in 0..1; a mask of 127 gives about 0.498.
				double src_opacity = (double)(opacityMask / 255.0);
				double out_opacity = (double)(a / 255.0);

				// An opaque destination keeps alpha 255 and skips this. Otherwise the union alpha
				// replaces a, and the source weight is divided by it, so a fully transparent
				// target (a = 0, out = s) ends up with src_opacity 1 and takes the source color
				// unchanged.
				if (a != 0xff)
				{
					out_opacity = out_opacity + src_opacity - out_opacity * src_opacity;
					a = (byte)(out_opacity * 255);
					src_opacity = src_opacity / out_opacity;
				}

				var dst_opacity = 1 - src_opacity;

				// Byte casts truncate, e.g. 100·0.5 + 201·0.5 = 150.5 is stored as 150.
				d = (byte)(d * dst_opacity + sc * src_opacity);
				c = (byte)(c * dst_opacity + sb * src_opacity);
				b = (byte)(b * dst_opacity + sa * src_opacity);

				// Alpha and channels go back into the same bit positions they were read from.
				wrapperMap[rootLog + i] = (a << 24) + (b << 16) + (c << 8) + d;
			}
		}

		/// <summary>
		/// Solid-color form: the packed color is split once before the loop, and managerPosition is
		/// the coverage array indexed from nextCaption.
		/// </summary>
		internal override void JoinStream(int[] wrapperMap, int rootLog, int nextPath, int windowPosition, byte[] managerPosition, int nextCaption)
		{
			byte a, b, c, d, opacityMask;

			byte sa = (byte)((windowPosition >> 24) & 0xff);
			byte sb, sc, sd;
			sb = (byte)((windowPosition >> 16) & 0xff);
			sc = (byte)((windowPosition >> 8) & 0xff);
			sd = (byte)((windowPosition) & 0xff);

			for (int i = 0; i < nextPath; ++i)
			{
				//get source color and mask
				//determine target pixel value
				//compute source over target color with mask and opacity
				opacityMask = (byte)((sa * managerPosition[nextCaption + i] + 255) >> 8);
				opacityMask = (byte)((int)opacityMask >> 1);
				if (opacityMask == 0)
				{
					continue;
				}

				if (opacityMask == 0xff)
				{
					wrapperMap[rootLog + i] = windowPosition;
					continue;
				}

				a = (byte)((wrapperMap[rootLog + i] >> 24) & 0xff);
				b = (byte)((wrapperMap[rootLog + i] >> 16) & 0xff);
				c = (byte)((wrapperMap[rootLog + i] >> 8) & 0xff);
				d = (byte)((wrapperMap[rootLog + i]) & 0xff);

				double src_opacity = (double)(opacityMask / 255.0);
				double out_opacity = (double)(a / 255.0);

				if (a != 0xff)
				{
					out_opacity = out_opacity + src_opacity - out_opacity * src_opacity;
					a = (byte)(out_opacity * 255);
					src_opacity = src_opacity / out_opacity;
				}

				var dst_opacity = 1 - src_opacity;

				d = (byte)(d * dst_opacity + sd * src_opacity);
				c = (byte)(c * dst_opacity + sc * src_opacity);
				b = (byte)(b * dst_opacity + sb * src_opacity);

				wrapperMap[rootLog + i] = (a << 24) + (b << 16) + (c << 8) + d;
			}
		}

		/// <summary>
		/// Four bytes per pixel on both sides with alpha at offset 3; source bytes 0–2 blend into
		/// destination bytes 0–2 in the same order.
		/// </summary>
		internal override void JoinStream(byte[] wrapperMap, int rootLog, int nextPath, byte[] windowPosition, int managerPosition, byte[] nextCaption, int containerToken)
		{
			for (int i = 0; i < nextPath; ++i)
			{
				// Zero coverage is tested before any pixel reads, so such pixels are never
				// touched.
				if (nextCaption[containerToken + i] == 0)
				{
					continue;
				}

				byte sa, sb, sc, sd, a, b, c, d, opacityMask;

				opacityMask = windowPosition[managerPosition + 4 * i + 3];
				opacityMask = (byte)((int)opacityMask >> 1);
				if (opacityMask == 0)
				{
					continue;
				}

				sa = windowPosition[managerPosition + 4 * i];
				sb = windowPosition[managerPosition + 4 * i + 1];
				sc = windowPosition[managerPosition + 4 * i + 2];

				b = wrapperMap[rootLog + 4 * i];
				c = wrapperMap[rootLog + 4 * i + 1];
				d = wrapperMap[rootLog + 4 * i + 2];
				a = wrapperMap[rootLog + 4 * i + 3];

				// Coverage and halved alpha are multiplied as integers and then divided by 255
				// twice; coverage 255 with alpha 255 (halved to 127) gives 32385 / 65025 ≈ 0.498.
				double src_opacity = (double)((nextCaption[containerToken + i] * opacityMask) / 255.0 / 255.0);
				double out_opacity = (double)(a / 255.0);

				if (a != 0xff)
				{
					out_opacity = out_opacity + src_opacity - out_opacity * src_opacity;
					a = (byte)(out_opacity * 255);
					src_opacity = src_opacity / out_opacity;
				}

				var dst_opacity = 1 - src_opacity;

				d = (byte)(d * dst_opacity + sc * src_opacity);
				c = (byte)(c * dst_opacity + sb * src_opacity);
				b = (byte)(b * dst_opacity + sa * src_opacity);

				wrapperMap[rootLog + 4 * i] = b;
				wrapperMap[rootLog + 4 * i + 1] = c;
				wrapperMap[rootLog + 4 * i + 2] = d;
				wrapperMap[rootLog + 4 * i + 3] = a;
			}
		}

		/// <summary>
		/// Solid color into a 4-byte buffer: bits 24–31 give the alpha, and bits 16, 8 and 0 feed
		/// destination bytes 0, 1 and 2.
		/// </summary>
		internal override void JoinStream(byte[] wrapperMap, int rootLog, int nextPath, int windowPosition, byte[] managerPosition, int nextCaption)
		{
			byte sa, sb, sc, sd, a, b, c, d, opacityMask;

			//get source color and mask
			//determine target pixel value
			//compute source over target color with mask and opacity
			sa = (byte)((windowPosition >> 24) & 0xff);
			sb = (byte)((windowPosition >> 16) & 0xff);
			sc = (byte)((windowPosition >> 8) & 0xff);
			sd = (byte)((windowPosition) & 0xff);

			for (int i = 0; i < nextPath; ++i)
			{
				if (managerPosition[nextCaption + i] == 0)
				{
					continue;
				}

				// The alpha is halved before coverage is applied, so a color with alpha 0 or 1
				// draws nothing.
				opacityMask = (byte)((int)sa >> 1);
				if (opacityMask == 0)
				{
					continue;
				}

				// Coverage then scales the halved alpha with the same round-up shift, e.g.
				// (127·128 + 255) >> 8 = 64.
				opacityMask = (byte)((opacityMask * managerPosition[nextCaption + i] + 255) >> 8);
				if (opacityMask == 0xff)
				{
					wrapperMap[rootLog + 4 * i] = sb;
					wrapperMap[rootLog + 4 * i + 1] = sc;
					wrapperMap[rootLog + 4 * i + 2] = sd;
					wrapperMap[rootLog + 4 * i + 3] = opacityMask;
					continue;
				}

				b = wrapperMap[rootLog + 4 * i];
				c = wrapperMap[rootLog + 4 * i + 1];
				d = wrapperMap[rootLog + 4 * i + 2];
				a = wrapperMap[rootLog + 4 * i + 3];

				double src_opacity = (double)(opacityMask / 255.0);
				double out_opacity = (double)(a / 255.0);

				if (a != 0xff)
				{
					out_opacity = out_opacity + src_opacity - out_opacity * src_opacity;
					a = (byte)(out_opacity * 255);
					src_opacity = src_opacity / out_opacity;
				}

				var dst_opacity = 1 - src_opacity;

				d = (byte)(d * dst_opacity + sd * src_opacity);
				c = (byte)(c * dst_opacity + sc * src_opacity);
				b = (byte)(b * dst_opacity + sb * src_opacity);

				wrapperMap[rootLog + 4 * i] = b;
				wrapperMap[rootLog + 4 * i + 1] = c;
				wrapperMap[rootLog + 4 * i + 2] = d;
				wrapperMap[rootLog + 4 * i + 3] = a;
			}
		}

		/// <summary>
		/// One destination byte per pixel and a two-byte source (value, alpha); the value is mixed
		/// linearly, with no destination alpha involved.
		/// </summary>
		internal override void DisableDevice(byte[] wrapperMap, int rootLog, int nextPath, byte[] windowPosition, int managerPosition, byte[] nextCaption, int containerToken)
		{
			for (int i = 0; i < nextPath; ++i)
			{
				if (nextCaption[containerToken + i] == 0)
				{
					continue;
				}

				byte sa, sb, a;
				sa = windowPosition[managerPosition + 2 * i];
				sb = windowPosition[managerPosition + 2 * i + 1];
				//get source color and mask
				//determine target pixel value
				//compute source over target color with mask and opacity
				sb = (byte)((int)sb >> 1);
				if (sb == 0)
				{
					continue;
				}

				a = wrapperMap[rootLog + i];

				// With coverage 255 and alpha 255 (halved to 127) the weight is about 0.498, so a
				// destination of 0 under a value of 200 becomes 99.6, truncated to 99.
				double src_opacity = (double)((nextCaption[containerToken + i] * sb) / 255.0 / 255.0);
				double dst_opacity = 1 - src_opacity;

				a = (byte)(a * dst_opacity + sa * src_opacity);

				wrapperMap[rootLog + i] = a;
			}
		}

		/// <summary>
		/// In this packed color, bits 8–15 hold the alpha and bits 0–7 the value.
		/// </summary>
		internal override void DisableDevice(byte[] wrapperMap, int rootLog, int nextPath, int windowPosition, byte[] managerPosition, int nextCaption)
		{
			byte a;
			byte sa = (byte)((windowPosition >> 8) & 0xff);
			byte sb = (byte)((windowPosition) & 0xff);
			for (int i = 0; i < nextPath; ++i)
			{
				if (managerPosition[nextCaption + i] == 0)
				{
					continue;
				}

				//get source color and mask
				//determine target pixel value
				//compute source over target color with mask and opacity
				sa = (byte)((windowPosition >> 8) & 0xff);
				sa = (byte)((int)sa >> 1);
				if (sa == 0)
				{
					continue;
				}

				a = wrapperMap[rootLog + i];

				double src_opacity = (double)((managerPosition[nextCaption + i] * sa) / 255.0 / 255.0);
				double dst_opacity = 1.0 - src_opacity;

				a = (byte)(a * dst_opacity + sb * src_opacity);

				wrapperMap[rootLog + i] = a;
			}
		}

		/// <summary>
		/// Two bytes per pixel (value, alpha) on both sides; the destination alpha grows as in
		/// JoinStream and the value is reweighted by it.
		/// </summary>
		internal override void SaveLine(byte[] wrapperMap, int rootLog, int nextPath, byte[] windowPosition, int managerPosition, byte[] nextCaption, int containerToken)
		{
			for (int i = 0; i < nextPath; ++i)
			{
				if (nextCaption[containerToken + i] == 0)
				{
					continue;
				}

				byte sa, sb, b, a;

				sa = windowPosition[managerPosition + 2 * i];
				sb = windowPosition[managerPosition + 2 * i + 1];
				//get source color and mask
				//determine target pixel value
				//compute source over target color with mask and opacity


				sb = (byte)((int)sb >> 1);
				if (sb == 0)
				{
					continue;
				}

				b = wrapperMap[rootLog + 2 * i];
				a = wrapperMap[rootLog + 2 * i + 1];

				double src_opacity = (double)((nextCaption[containerToken + i] * sb) / 255.0 / 255.0);
				double out_opacity = (double)(a / 255.0);

				if (a != 0xff)
				{
					out_opacity = out_opacity + src_opacity - out_opacity * src_opacity;
					a = (byte)(out_opacity * 255);
					src_opacity = src_opacity / out_opacity;
				}

				var dst_opacity = 1 - src_opacity;

				// Only the value byte is mixed; the alpha byte receives the union alpha computed
				// above.
				b = (byte)(b * dst_opacity + sa * src_opacity);

				wrapperMap[rootLog + 2 * i] = b;
				wrapperMap[rootLog + 2 * i + 1] = a;
			}
		}

		/// <summary>
		/// Packed form of the two-byte blend: alpha in bits 8–15, value in bits 0–7.
		/// </summary>
		internal override void SaveLine(byte[] wrapperMap, int rootLog, int nextPath, int windowPosition, byte[] managerPosition, int nextCaption)
		{
			byte a, b;

			byte sa = (byte)((windowPosition >> 8) & 0xff);
			byte sb = (byte)((windowPosition) & 0xff);

			for (int i = 0; i < nextPath; ++i)
			{
				if (managerPosition[nextCaption + i] == 0)
				{
					continue;
				}

				//get source color and mask
				//determine target pixel value
				//compute source over target color with mask and opacity
				sa = (byte)((windowPosition >> 8) & 0xff);
				// The re-read just above keeps this in-place halving from compounding across
				// pixels.
				sa = (byte)((int)sa >> 1);
				if (sa == 0)
				{
					continue;
				}

				b = wrapperMap[rootLog + 2 * i];
				a = wrapperMap[rootLog + 2 * i + 1];

				double src_opacity = (double)((managerPosition[nextCaption + i] * sa) / 255.0 / 255.0);
				double out_opacity = (double)(a / 255.0);

				if (a != 0xff)
				{
					out_opacity = out_opacity + src_opacity - out_opacity * src_opacity;
					a = (byte)(out_opacity * 255);
					src_opacity = src_opacity / out_opacity;
				}

				var dst_opacity = 1 - src_opacity;

				b = (byte)(b * dst_opacity + sb * src_opacity);

				wrapperMap[rootLog + 2 * i] = b;
				wrapperMap[rootLog + 2 * i + 1] = a;
			}
		}

		/// <summary>
		/// Opaque 3-byte destination with a 4-byte source: the source alpha at offset 3 only
		/// weights the mix, and no alpha is stored.
		/// </summary>
		internal override void PrintServer(byte[] wrapperMap, int rootLog, int nextPath, byte[] windowPosition, int managerPosition, byte[] nextCaption, int containerToken)
		{
			for (int i = 0; i < nextPath; ++i)
			{
				if (nextCaption[containerToken + i] == 0)
				{
					continue;
				}

				byte sa, sb, sc, sd, b, c, d, opacityMask;

				opacityMask = windowPosition[managerPosition + 4 * i + 3];
				opacityMask = (byte)((int)opacityMask >> 1);
				if (opacityMask == 0)
				{
					continue;
				}

				sa = windowPosition[managerPosition + 4 * i];
				sb = windowPosition[managerPosition + 4 * i + 1];
				sc = windowPosition[managerPosition + 4 * i + 2];

				b = wrapperMap[rootLog + 3 * i];
				c = wrapperMap[rootLog + 3 * i + 1];
				d = wrapperMap[rootLog + 3 * i + 2];

				double src_opacity = (double)((nextCaption[containerToken + i] * opacityMask) / 255.0 / 255.0);
				double dst_opacity = 1 - src_opacity;

				d = (byte)(d * dst_opacity + sc * src_opacity);
				c = (byte)(c * dst_opacity + sb * src_opacity);
				b = (byte)(b * dst_opacity + sa * src_opacity);

				wrapperMap[rootLog + 3 * i] = b;
				wrapperMap[rootLog + 3 * i + 1] = c;
				wrapperMap[rootLog + 3 * i + 2] = d;
			}
		}

		/// <summary>
		/// Solid color into 3 bytes: bits 16, 8 and 0 go to destination bytes 0, 1 and 2, and bits
		/// 24–31 give the alpha.
		/// </summary>
		internal override void PrintServer(byte[] wrapperMap, int rootLog, int nextPath, int windowPosition, byte[] managerPosition, int nextCaption)
		{
			byte a, b, c;

			byte sa = (byte)((windowPosition >> 24) & 0xff);
			byte sb = (byte)((windowPosition >> 16) & 0xff);
			byte sc = (byte)((windowPosition >> 8) & 0xff);
			byte sd = (byte)((windowPosition) & 0xff);

			for (int i = 0; i < nextPath; ++i)
			{
				if (managerPosition[nextCaption + i] == 0)
				{
					continue;
				}

				// The alpha is re-extracted on every pixel because the next line halves sa in
				// place.
				sa = (byte)((windowPosition >> 24) & 0xff);
				sa = (byte)((int)sa >> 1);
				if (sa == 0)
				{
					continue;
				}

				a = wrapperMap[rootLog + 3 * i];
				b = wrapperMap[rootLog + 3 * i + 1];
				c = wrapperMap[rootLog + 3 * i + 2];

				double src_opacity = (double)((managerPosition[nextCaption + i] * sa) / 255.0 / 255.0);
				double dst_opacity = 1.0 - src_opacity;

				c = (byte)(c * dst_opacity + sd * src_opacity);
				b = (byte)(b * dst_opacity + sc * src_opacity);
				a = (byte)(a * dst_opacity + sb * src_opacity);

				wrapperMap[rootLog + 3 * i] = a;
				wrapperMap[rootLog + 3 * i + 1] = b;
				wrapperMap[rootLog + 3 * i + 2] = c;
			}
		}
	}
}
