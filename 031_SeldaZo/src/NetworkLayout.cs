using System.Windows;

namespace SeldaZo
{
	/// <summary>
	/// Normal blend mode. Each overload composites a source over a destination span of
	/// propStoreAvailable pixels, weighted by a soft mask, and writes the result back in place. The
	/// span starts at colorHeader in the destination, and the mask starts at its own offset. A
	/// count of zero or less leaves the buffer untouched.
	/// </summary>
	class NetworkLayout : MethodList
	{
		public NetworkLayout()
		{
		}

		/// <summary>
		/// Per-pixel source, with destination and source both packed as 0xAARRGGBB ints. nodeCount
		/// needs activeVersion + propStoreAvailable entries and keywordsCache needs
		/// keywordsPosition + propStoreAvailable bytes, or the loop throws
		/// IndexOutOfRangeException.
		/// </summary>
		internal override void EditEmulator(int[] urlList, int colorHeader, int propStoreAvailable, int[] nodeCount, int activeVersion, byte[] keywordsCache, int keywordsPosition)
		{
			byte a, r, g, b, a2, r2, g2, la, lr, lg, sa, sr, sg, sb;
			byte a2Inv, srcaInv;

			for (int i = 0; i < propStoreAvailable; i++)
			{
				// A zero mask byte skips the pixel, so the destination keeps its exact previous
				// value.
				if (keywordsCache[keywordsPosition + i] != 0)
				{
					// Extract the source color
					sa = (byte)((nodeCount[activeVersion + i] >> 24) & 0xff);
					// The int is signed, so an alpha of 128 or more makes it negative; the & 0xff
					// after the shift discards the sign-extended bits.
					sr = (byte)((nodeCount[activeVersion + i] >> 16) & 0xff);
					sg = (byte)((nodeCount[activeVersion + i] >> 8) & 0xff);
					sb = (byte)(nodeCount[activeVersion + i] & 0xff);

					// Is the mask partially transparent?
					if (keywordsCache[keywordsPosition + i] < 255)
					{
						// Modulate the source alpha with the mask value
						sa = (byte)(((sa * keywordsCache[keywordsPosition + i]) + 255) >> 8);
					}

					// Is the source still visible after modulation?
					if (sa != 0)
					{
						// Premultiply the source color channels with the source alpha
						la = (byte)(((sr * sa) + 255) >> 8);
						// (x * y + 255) >> 8 approximates x * y / 255 in integers. It keeps 0 at 0
						// and 255 * 255 at 255, and 128 * 255 gives (32640 + 255) >> 8 = 128.
						// Operands promote to int, so nothing overflows before the byte cast.
						lr = (byte)(((sg * sa) + 255) >> 8);
						lg = (byte)(((sb * sa) + 255) >> 8);

						// Extract pixel's current color
						a = (byte)((urlList[colorHeader + i] >> 24) & 0xff);
						r = (byte)((urlList[colorHeader + i] >> 16) & 0xff);
						g = (byte)((urlList[colorHeader + i] >> 8) & 0xff);
						// These bytes are the unpremultiplied destination channels; a2, r2 and g2
						// below hold their premultiplied forms.
						b = (byte)(urlList[colorHeader + i] & 0xff);

						// Is the current pixel visible?
						if (a != 0)
						{
							// Premultiply the pixel's color channels with the pixel's alpha
							a2 = (byte)(((r * a) + 255) >> 8);
							// Only reached when a != 0; a fully transparent destination takes the
							// else branch instead.
							r2 = (byte)(((g * a) + 255) >> 8);
							g2 = (byte)(((b * a) + 255) >> 8);

							// Blend the color channels
							a2Inv = (byte)(255 - sa);
							// a2Inv is the share of the destination left after the source, and
							// srcaInv the share of the source not covered by the destination. With
							// sa = 255 the destination term drops out, and with a = 255 the
							// srcaInv term drops out.
							srcaInv = (byte)(255 - a);

							// The largest sum is 3 * 255 * 255 + 255 = 195330, which fits in an
							// int; after >> 8 it stays at most 762 before the byte cast.
							r = (byte)((((la * a2) + (la * srcaInv)) + (a2 * a2Inv) + 255) >> 8);
							g = (byte)((((lr * r2) + (lr * srcaInv)) + (r2 * a2Inv) + 255) >> 8);
							b = (byte)((((lg * g2) + (lg * srcaInv)) + (g2 * a2Inv) + 255) >> 8);

							// Compute alpha channel
							a = (byte)((sa + a) - (((sa * a) + 255) >> 8));
						}
						else
						{
							// A fully transparent destination contributes nothing, so the source
							// colour and its mask-modulated alpha are copied as they are.
							r = sr;
							g = sg;
							b = sb;

							a = sa;
						}

						// Store computation result back to pixel array
						urlList[colorHeader + i] = (a << 24) | (r << 16) | (g << 8) | b;
					}
				}
			}
		}

		/// <summary>
		/// Constant source packed in nodeCount, with the mask in activeVersion from offset
		/// keywordsCache. Colour channels are extracted once outside the loop because they never
		/// change.
		/// </summary>
		internal override void EditEmulator(int[] urlList, int colorHeader, int propStoreAvailable, int nodeCount, byte[] activeVersion, int keywordsCache)
		{
			byte a, r, g, b, a2, r2, g2, la, lr, lg, sa, sr, sg, sb;
			byte a2Inv, srcaInv;

			// Extract the source color channels
			sr = (byte)((nodeCount >> 16) & 0xff);
			// Alpha, unlike the colour channels, is re-read every pixel because the mask
			// modulation below overwrites sa.
			sg = (byte)((nodeCount >> 8) & 0xff);
			sb = (byte)(nodeCount & 0xff);

			for (int i = 0; i < propStoreAvailable; i++)
			{
				// Zero mask: pixel skipped unchanged.
				if (activeVersion[keywordsCache + i] != 0)
				{
					// Extract the source alpha channel
					sa = (byte)((nodeCount >> 24) & 0xff);

					// Is the mask partially transparent?
					if (activeVersion[keywordsCache + i] < 255)
					{
						// Modulate the source alpha with the mask value
						sa = (byte)(((sa * activeVersion[keywordsCache + i]) + 255) >> 8);
					}

					// Is the source still visible after modulation?
					if (sa != 0)
					{
						// Premultiply the source color channels with the source alpha
						la = (byte)(((sr * sa) + 255) >> 8);
						lr = (byte)(((sg * sa) + 255) >> 8);
						lg = (byte)(((sb * sa) + 255) >> 8);

						// Extract pixel's current color
						a = (byte)((urlList[colorHeader + i] >> 24) & 0xff);
						r = (byte)((urlList[colorHeader + i] >> 16) & 0xff);
						g = (byte)((urlList[colorHeader + i] >> 8) & 0xff);
						b = (byte)(urlList[colorHeader + i] & 0xff);

						// Is the current pixel visible?
						if (a != 0)
						{
							// Premultiply the pixel's color channels with the pixel's alpha
							a2 = (byte)(((r * a) + 255) >> 8);
							r2 = (byte)(((g * a) + 255) >> 8);
							g2 = (byte)(((b * a) + 255) >> 8);

							// Blend the color channels
							a2Inv = (byte)(255 - sa);
							srcaInv = (byte)(255 - a);

							// Same weighting as the per-pixel int overload, with a single source
							// colour.
							r = (byte)((((la * a2) + (la * srcaInv)) + (a2 * a2Inv) + 255) >> 8);
							g = (byte)((((lr * r2) + (lr * srcaInv)) + (r2 * a2Inv) + 255) >> 8);
							b = (byte)((((lg * g2) + (lg * srcaInv)) + (g2 * a2Inv) + 255) >> 8);

							// Compute alpha channel
							a = (byte)((sa + a) - (((sa * a) + 255) >> 8));
						}
						else
						{
							// Transparent destination: take the constant source colour with the
							// modulated alpha.
							r = sr;
							g = sg;
							b = sb;

							a = sa;
						}

						// Store computation result back to pixel array
						urlList[colorHeader + i] = (a << 24) | (r << 16) | (g << 8) | b;
					}
				}
			}
		}

		/// <summary>
		/// Per-pixel source into a 4-byte-per-pixel buffer. Both buffers store each pixel as B, G,
		/// R, A at offsets 0 to 3, so nodeCount needs activeVersion + 4 * propStoreAvailable bytes
		/// and urlList needs colorHeader + 4 * propStoreAvailable bytes.
		/// </summary>
		internal override void EditEmulator(byte[] urlList, int colorHeader, int propStoreAvailable, byte[] nodeCount, int activeVersion, byte[] keywordsCache, int keywordsPosition)
		{
			byte a, r, g, b, a2, r2, g2, la, lr, lg, sa, sr, sg, sb;
			byte a2Inv, srcaInv;

			for (int i = 0; i < propStoreAvailable; i++)
			{
				// Zero mask: pixel left unchanged.
				if (keywordsCache[keywordsPosition + i] != 0)
				{
					// Extract the source color
					sb = nodeCount[activeVersion + (i * 4)];
					sg = nodeCount[activeVersion + (i * 4) + 1];
					sr = nodeCount[activeVersion + (i * 4) + 2];
					sa = nodeCount[activeVersion + (i * 4) + 3];

					// Is the mask partially transparent?
					if (keywordsCache[keywordsPosition + i] < 255)
					{
						// Modulate the source alpha with the mask value
						sa = (byte)(((sa * keywordsCache[keywordsPosition + i]) + 255) >> 8);
					}

					// Is the source still visible after modulation?
					if (sa != 0)
					{
						// Premultiply the source color channels with the source alpha
						la = (byte)(((sr * sa) + 255) >> 8);
						lr = (byte)(((sg * sa) + 255) >> 8);
						lg = (byte)(((sb * sa) + 255) >> 8);

						// Extract pixel's current color
						b = urlList[colorHeader + (i * 4)];
						g = urlList[colorHeader + (i * 4) + 1];
						r = urlList[colorHeader + (i * 4) + 2];
						a = urlList[colorHeader + (i * 4) + 3];

						// Is the current pixel visible?
						if (a != 0)
						{
							// Premultiply the pixel's color channels with the pixel's alpha
							a2 = (byte)(((r * a) + 255) >> 8);
							r2 = (byte)(((g * a) + 255) >> 8);
							// Premultiplied destination; a = 255 leaves the channels unchanged,
							// e.g. (200 * 255 + 255) >> 8 = 200.
							g2 = (byte)(((b * a) + 255) >> 8);

							// Blend the color channels
							a2Inv = (byte)(255 - sa);
							srcaInv = (byte)(255 - a);

							r = (byte)((((la * a2) + (la * srcaInv)) + (a2 * a2Inv) + 255) >> 8);
							g = (byte)((((lr * r2) + (lr * srcaInv)) + (r2 * a2Inv) + 255) >> 8);
							b = (byte)((((lg * g2) + (lg * srcaInv)) + (g2 * a2Inv) + 255) >> 8);

							// Compute alpha channel
							a = (byte)((sa + a) - (((sa * a) + 255) >> 8));
						}
						else
						{
							r = sr;
							g = sg;
							b = sb;

							a = sa;
						}

						// Store computation result back to pixel array
						urlList[colorHeader + (i * 4)] = b;
						urlList[colorHeader + (i * 4) + 1] = g;
						urlList[colorHeader + (i * 4) + 2] = r;
						urlList[colorHeader + (i * 4) + 3] = a;
					}
				}
			}
		}

		/// <summary>
		/// Constant source into the 4-byte B, G, R, A buffer. Here the low byte of nodeCount is
		/// read into sr and bits 16 to 23 into sb.
		/// </summary>
		internal override void EditEmulator(byte[] urlList, int colorHeader, int propStoreAvailable, int nodeCount, byte[] activeVersion, int keywordsCache)
		{
			byte a, r, g, b, a2, r2, g2, la, lr, lg, sa, sr, sg, sb;
			byte a2Inv, srcaInv;

			// Extract the source color channels
			sb = (byte)((nodeCount >> 16) & 0xff);
			sg = (byte)((nodeCount >> 8) & 0xff);
			sr = (byte)(nodeCount & 0xff);

			for (int i = 0; i < propStoreAvailable; i++)
			{
				// Zero mask: pixel left unchanged.
				if (activeVersion[keywordsCache + i] != 0)
				{
					// Extract the source alpha channel
					sa = (byte)((nodeCount >> 24) & 0xff);

					// Is the mask partially transparent?
					if (activeVersion[keywordsCache + i] < 255)
					{
						// Modulate the source alpha with the mask value
						sa = (byte)(((sa * activeVersion[keywordsCache + i]) + 255) >> 8);
					}

					// Is the source still visible after modulation?
					if (sa != 0)
					{
						// Premultiply the source color channels with the source alpha
						la = (byte)(((sr * sa) + 255) >> 8);
						lr = (byte)(((sg * sa) + 255) >> 8);
						lg = (byte)(((sb * sa) + 255) >> 8);

						// Extract pixel's current color
						b = urlList[colorHeader + (i * 4)];
						g = urlList[colorHeader + (i * 4) + 1];
						r = urlList[colorHeader + (i * 4) + 2];
						a = urlList[colorHeader + (i * 4) + 3];

						// Is the current pixel visible?
						if (a != 0)
						{
							// Premultiply the pixel's color channels with the pixel's alpha
							a2 = (byte)(((r * a) + 255) >> 8);
							r2 = (byte)(((g * a) + 255) >> 8);
							g2 = (byte)(((b * a) + 255) >> 8);

							// Blend the color channels
							a2Inv = (byte)(255 - sa);
							srcaInv = (byte)(255 - a);

							r = (byte)((((la * a2) + (la * srcaInv)) + (a2 * a2Inv) + 255) >> 8);
							g = (byte)((((lr * r2) + (lr * srcaInv)) + (r2 * a2Inv) + 255) >> 8);
							b = (byte)((((lg * g2) + (lg * srcaInv)) + (g2 * a2Inv) + 255) >> 8);

							// Compute alpha channel
							a = (byte)((sa + a) - (((sa * a) + 255) >> 8));
						}
						else
						{
							r = sr;
							g = sg;
							b = sb;

							a = sa;
						}

						// Store computation result back to pixel array
						urlList[colorHeader + (i * 4)] = b;
						urlList[colorHeader + (i * 4) + 1] = g;
						urlList[colorHeader + (i * 4) + 2] = r;
						urlList[colorHeader + (i * 4) + 3] = a;
					}
				}
			}
		}



		/// <summary>
		/// Per-pixel 4-byte source into a 3-byte destination with no alpha channel. Source bytes
		/// are read as R, G, B, A and the destination as R, G, B, so the destination needs
		/// colorHeader + 3 * propStoreAvailable bytes.
		/// </summary>
		internal override void ConnectOptions(byte[] urlList, int colorHeader, int propStoreAvailable, byte[] nodeCount, int activeVersion, byte[] keywordsCache, int keywordsPosition)
		{
			// The destination has no alpha channel and is treated as fully opaque, so srcaInv
			// below is always 0.
			byte a = 0xff;

			byte r, g, b, r2, g2, b2, lr, lg, lb, sr, sg, sb, sa;
			byte a2Inv, srcaInv;

			for (int i = 0; i < propStoreAvailable; i++)
			{
				// Zero mask: pixel left unchanged.
				if (keywordsCache[keywordsPosition + i] != 0)
				{
					// Extract the source color
					sr = nodeCount[activeVersion + (i * 4)];
					sg = nodeCount[activeVersion + (i * 4) + 1];
					sb = nodeCount[activeVersion + (i * 4) + 2];
					sa = nodeCount[activeVersion + (i * 4) + 3];

					// Is the mask partially transparent?
					if (keywordsCache[keywordsPosition + i] < 255)
					{
						// Modulate the source alpha with the mask value
						sa = (byte)(((sa * keywordsCache[keywordsPosition + i]) + 255) >> 8);
					}

					// Is the source still visible after modulation?
					if (sa != 0)
					{
						// Premultiply the source color channels with the source alpha
						lr = (byte)(((sr * sa) + 255) >> 8);
						lg = (byte)(((sg * sa) + 255) >> 8);
						lb = (byte)(((sb * sa) + 255) >> 8);

						// Extract pixel's current color
						r = urlList[colorHeader + (i * 3)];
						g = urlList[colorHeader + (i * 3) + 1];
						b = urlList[colorHeader + (i * 3) + 2];

						// With a fixed at 255 no premultiplication is needed, so the stored
						// channels are used directly.
						r2 = r;
						g2 = g;
						b2 = b;

						// Blend the color channels
						a2Inv = (byte)(255 - sa);
						srcaInv = (byte)(255 - a);
						// With srcaInv = 0, the middle term is always 0.
						r = (byte)((((lr * r2) + (lr * srcaInv)) + (r2 * a2Inv) + 255) >> 8);
						g = (byte)((((lg * g2) + (lg * srcaInv)) + (g2 * a2Inv) + 255) >> 8);
						b = (byte)((((lb * b2) + (lb * srcaInv)) + (b2 * a2Inv) + 255) >> 8);

						// Store computation result back to pixel array
						urlList[colorHeader + (i * 3)] = r;
						urlList[colorHeader + (i * 3) + 1] = g;
						urlList[colorHeader + (i * 3) + 2] = b;
					}
				}
			}
		}

		/// <summary>
		/// Constant source packed as 0xAARRGGBB into the opaque 3-byte destination; colour is
		/// extracted once, while alpha is re-read per pixel.
		/// </summary>
		internal override void ConnectOptions(byte[] urlList, int colorHeader, int propStoreAvailable, int nodeCount, byte[] activeVersion, int keywordsCache)
		{
			// Destination treated as opaque; see the per-pixel overload.
			byte a = 0xff;
			byte r, g, b, r2, g2, b2, lr, lg, lb, sr, sg, sb, sa;
			byte a2Inv, srcaInv;

			// Extract the source color channels
			sr = (byte)((nodeCount >> 16) & 0xff);
			sg = (byte)((nodeCount >> 8) & 0xff);
			sb = (byte)(nodeCount & 0xff);

			for (int i = 0; i < propStoreAvailable; i++)
			{
				// Zero mask: pixel left unchanged.
				if (activeVersion[keywordsCache + i] != 0)
				{
					// Extract the source alpha channel
					sa = (byte)((nodeCount >> 24) & 0xff);

					// Is the mask partially transparent?
					if (activeVersion[keywordsCache + i] < 255)
					{
						// Modulate the source alpha with the mask value
						sa = (byte)(((sa * activeVersion[keywordsCache + i]) + 255) >> 8);
					}

					// Is the source still visible after modulation?
					if (sa != 0)
					{
						// Premultiply the source color channels with the source alpha
						lr = (byte)(((sr * sa) + 255) >> 8);
						lg = (byte)(((sg * sa) + 255) >> 8);
						lb = (byte)(((sb * sa) + 255) >> 8);

						// Extract pixel's current color
						r = urlList[colorHeader + (i * 3)];
						g = urlList[colorHeader + (i * 3) + 1];
						b = urlList[colorHeader + (i * 3) + 2];

						r2 = r;
						g2 = g;
						b2 = b;

						// Blend the color channels
						a2Inv = (byte)(255 - sa);
						srcaInv = (byte)(255 - a);
						r = (byte)((((lr * r2) + (lr * srcaInv)) + (r2 * a2Inv) + 255) >> 8);
						g = (byte)((((lg * g2) + (lg * srcaInv)) + (g2 * a2Inv) + 255) >> 8);
						b = (byte)((((lb * b2) + (lb * srcaInv)) + (b2 * a2Inv) + 255) >> 8);

						// Store computation result back to pixel array
						urlList[colorHeader + (i * 3)] = r;
						urlList[colorHeader + (i * 3) + 1] = g;
						urlList[colorHeader + (i * 3) + 2] = b;
					}
				}
			}
		}

		/// <summary>
		/// Gray destination of one byte per pixel, with a per-pixel source of (value, alpha) byte
		/// pairs. The source therefore needs activeVersion + 2 * propStoreAvailable bytes.
		/// </summary>
		internal override void TestPartition(byte[] urlList, int colorHeader, int propStoreAvailable, byte[] nodeCount, int activeVersion, byte[] keywordsCache, int keywordsPosition)
		{
			// The gray destination has no alpha and counts as opaque, so (255 - a) is always 0 in
			// the blend.
			byte a = 0xff;

			byte a2;
			byte sa, ga;

			for (int i = 0; i < propStoreAvailable; i++)
			{
				// Zero mask: pixel left unchanged.
				if (keywordsCache[keywordsPosition + i] != 0)
				{
					// Extract the source value and alpha
					sa = nodeCount[activeVersion + (i * 2)];
					ga = nodeCount[activeVersion + (i * 2) + 1];

					// Is the mask partially transparent?
					if (keywordsCache[keywordsPosition + i] < 255)
					{
						// Modulate the source alpha with the mask value
						ga = (byte)(((ga * keywordsCache[keywordsPosition + i]) + 255) >> 8);
					}

					// Is the source still visible after modulation?
					if (ga != 0)
					{
						// Premultiply the source value with the source alpha
						sa = (byte)(((sa * ga) + 255) >> 8);

						// Extract pixel's current value
						a2 = urlList[colorHeader + i];

						// Blend the value
						a2 = (byte)(((sa * a2) + (sa * (255 - a)) + (a2 * (255 - ga)) + 255) >> 8);

						// Store computation result back to pixel array
						urlList[colorHeader + i] = a2;
					}
				}
			}
		}

		/// <summary>
		/// Constant gray source, with the value in bits 0 to 7 and the alpha in bits 8 to 15 of
		/// nodeCount. The premultiplied value goes into la so that sa keeps the raw value for later
		/// pixels.
		/// </summary>
		internal override void TestPartition(byte[] urlList, int colorHeader, int propStoreAvailable, int nodeCount, byte[] activeVersion, int keywordsCache)
		{
			byte a = 0xff;

			byte a2;
			byte ga, la;
			byte sa = (byte)(nodeCount & 0xff);

			for (int i = 0; i < propStoreAvailable; i++)
			{
				// Zero mask: pixel left unchanged.
				if (activeVersion[keywordsCache + i] != 0)
				{
					// Extract the source alpha channel
					ga = (byte)((nodeCount >> 8) & 0xff);

					// Is the mask partially transparent?
					if (activeVersion[keywordsCache + i] < 255)
					{
						// Modulate the source alpha with the mask value
						ga = (byte)(((ga * activeVersion[keywordsCache + i]) + 255) >> 8);
					}

					// Is the source still visible after modulation?
					if (ga != 0)
					{
						// Premultiply the source value with the source alpha
						la = (byte)(((sa * ga) + 255) >> 8);

						// Extract pixel's current value
						a2 = urlList[colorHeader + i];

						// Blend the value
						a2 = (byte)(((la * a2) + (la * (255 - a)) + (a2 * (255 - ga)) + 255) >> 8);

						// Store computation result back to pixel array
						urlList[colorHeader + i] = a2;
					}
				}
			}
		}

		/// <summary>
		/// Gray-with-alpha destination of (value, alpha) byte pairs, with a per-pixel (value,
		/// alpha) source. Both buffers need offset + 2 * propStoreAvailable bytes.
		/// </summary>
		internal override void NavigateForm(byte[] urlList, int colorHeader, int propStoreAvailable, byte[] nodeCount, int activeVersion, byte[] keywordsCache, int keywordsPosition)
		{
			byte sa, ga;
			byte a2, g2;

			for (int i = 0; i < propStoreAvailable; i++)
			{
				// Zero mask: pixel left unchanged.
				if (keywordsCache[keywordsPosition + i] != 0)
				{
					// Extract the source value and alpha
					sa = nodeCount[activeVersion + (i * 2)];
					ga = nodeCount[activeVersion + (i * 2) + 1];

					// Is the mask partially transparent?
					if (keywordsCache[keywordsPosition + i] < 255)
					{
						// Modulate the source alpha with the mask value
						ga = (byte)(((ga * keywordsCache[keywordsPosition + i]) + 255) >> 8);
					}

					// Is the source still visible after modulation?
					if (ga != 0)
					{
						// Premultiply the source value with the source alpha
						sa = (byte)(((sa * ga) + 255) >> 8);

						// Extract pixel's current value and alpha
						a2 = urlList[colorHeader + (i * 2)];
						g2 = urlList[colorHeader + (i * 2) + 1];

						// Unlike the opaque gray overloads, the destination's own alpha g2 weights
						// the second term. The destination value is used as stored, without
						// premultiplying.
						a2 = (byte)(((sa * a2) + (sa * (255 - g2)) + (a2 * (255 - ga)) + 255) >> 8);

						// Compute alpha channel
						g2 = (byte)(ga + g2 - (((ga * g2) + 255) >> 8));

						// Store computation result back to pixel array
						urlList[colorHeader + (i * 2)] = a2;
						urlList[colorHeader + (i * 2) + 1] = g2;
					}
				}
			}
		}

		/// <summary>
		/// Constant gray-with-alpha source (value in bits 0 to 7, alpha in bits 8 to 15) into
		/// (value, alpha) pairs. la holds the premultiplied value so that sa survives across
		/// pixels.
		/// </summary>
		internal override void NavigateForm(byte[] urlList, int colorHeader, int propStoreAvailable, int nodeCount, byte[] activeVersion, int keywordsCache)
		{
			byte a2, g2;
			byte sa = (byte)(nodeCount & 0xff);
			byte ga, la;

			for (int i = 0; i < propStoreAvailable; i++)
			{
				// Zero mask: pixel left unchanged.
				if (activeVersion[keywordsCache + i] != 0)
				{
					// Extract the source alpha channel
					ga = (byte)((nodeCount >> 8) & 0xff);

					// Is the mask partially transparent?
					if (activeVersion[keywordsCache + i] < 255)
					{
						// Modulate the source alpha with the mask value
						ga = (byte)(((ga * activeVersion[keywordsCache + i]) + 255) >> 8);
					}

					// Is the source still visible after modulation?
					if (ga != 0)
					{
						// Premultiply the source value with the source alpha
						la = (byte)(((sa * ga) + 255) >> 8);

						// Extract pixel's current value and alpha
						a2 = urlList[colorHeader + (i * 2)];
						g2 = urlList[colorHeader + (i * 2) + 1];

						a2 = (byte)(((la * a2) + (la * (255 - g2)) + (a2 * (255 - ga)) + 255) >> 8);

						// Compute alpha channel
						g2 = (byte)(ga + g2 - (((ga * g2) + 255) >> 8));

						// Store computation result back to pixel array
						urlList[colorHeader + (i * 2)] = a2;
						urlList[colorHeader + (i * 2) + 1] = g2;
					}
				}
			}
		}
	}
}
