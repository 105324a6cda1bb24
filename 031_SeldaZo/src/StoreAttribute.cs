using System.Windows;

namespace SeldaZo
{
	/// <summary>
	/// Screen blend mode, with the same buffer layouts, offsets and length requirements as the
	/// normal-mode overloads. Unlike normal mode, the mask scales the colour channels as well as
	/// alpha.
	/// </summary>
	class StoreAttribute : MethodList
	{
		public StoreAttribute()
		{
		}

		/// <summary>
		/// Per-pixel 0xAARRGGBB source into 0xAARRGGBB destination.
		/// </summary>
		internal override void EditEmulator(int[] urlList, int colorHeader, int propStoreAvailable, int[] nodeCount, int activeVersion, byte[] keywordsCache, int keywordsPosition)
		{
			byte a, r, g, b, r2, g2, b2, la, lr, lg, sa, sr, sg, sb;

			for (int i = 0; i < propStoreAvailable; i++)
			{
				// Zero mask: pixel left unchanged.
				if (keywordsCache[keywordsPosition + i] != 0)
				{
					// Extract the source color
					sa = (byte)((nodeCount[activeVersion + i] >> 24) & 0xff);
					sr = (byte)((nodeCount[activeVersion + i] >> 16) & 0xff);
					sg = (byte)((nodeCount[activeVersion + i] >> 8) & 0xff);
					sb = (byte)(nodeCount[activeVersion + i] & 0xff);

					// Is the mask partially transparent?
					if (keywordsCache[keywordsPosition + i] < 255)
					{
						// Modulate the source channels with the mask value
						sr = (byte)(((sr * keywordsCache[keywordsPosition + i]) + 255) >> 8);
						sg = (byte)(((sg * keywordsCache[keywordsPosition + i]) + 255) >> 8);
						sb = (byte)(((sb * keywordsCache[keywordsPosition + i]) + 255) >> 8);
						// The colour channels are scaled by the mask here and then again by sa
						// below, so a mask of 128 on an opaque source reduces a channel of 200
						// first to 100, then to 50.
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
						a = (byte)((urlList[colorHeader + i] >> 24) & 0xff);
						r = (byte)((urlList[colorHeader + i] >> 16) & 0xff);
						g = (byte)((urlList[colorHeader + i] >> 8) & 0xff);
						// There is no transparent-destination branch here: with a = 0 the
						// premultiplied channels become 0, and the result is the source term
						// alone.
						b = (byte)(urlList[colorHeader + i] & 0xff);

						// Premultiply the pixel's color channels with the pixel's alpha
						r2 = (byte)(((r * a) + 255) >> 8);
						g2 = (byte)(((g * a) + 255) >> 8);
						b2 = (byte)(((b * a) + 255) >> 8);

						// Screen the source color with the pixel's color
						r = (byte)(la + r2 - (((la * r2) + 255) >> 8));
						g = (byte)(lr + g2 - (((lr * g2) + 255) >> 8));
						b = (byte)(lg + b2 - (((lg * b2) + 255) >> 8));

						// Compute alpha channel
						a = (byte)((sa + a) - (((sa * a) + 255) >> 8));

						// Store computation result back to pixel array
						urlList[colorHeader + i] = (a << 24) | (r << 16) | (g << 8) | b;
					}
				}
			}
		}

		/// <summary>
		/// Constant packed source; every channel is re-read per pixel because the mask modulation
		/// overwrites all four.
		/// </summary>
		internal override void EditEmulator(int[] urlList, int colorHeader, int propStoreAvailable, int nodeCount, byte[] activeVersion, int keywordsCache)
		{
			byte a, r, g, b, r2, g2, b2, la, lr, lg, sa, sr, sg, sb;

			for (int i = 0; i < propStoreAvailable; i++)
			{
				// Zero mask: pixel left unchanged.
				if (activeVersion[keywordsCache + i] != 0)
				{
					// Extract the source color channels
					sa = (byte)((nodeCount >> 24) & 0xff);
					sr = (byte)((nodeCount >> 16) & 0xff);
					sg = (byte)((nodeCount >> 8) & 0xff);
					sb = (byte)(nodeCount & 0xff);

					// Is the mask partially transparent?
					if (activeVersion[keywordsCache + i] < 255)
					{
						// Modulate the source channels with the mask value
						sr = (byte)(((sr * activeVersion[keywordsCache + i]) + 255) >> 8);
						sg = (byte)(((sg * activeVersion[keywordsCache + i]) + 255) >> 8);
						sb = (byte)(((sb * activeVersion[keywordsCache + i]) + 255) >> 8);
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

						// Premultiply the pixel's color channels with the pixel's alpha
						r2 = (byte)(((r * a) + 255) >> 8);
						g2 = (byte)(((g * a) + 255) >> 8);
						b2 = (byte)(((b * a) + 255) >> 8);

						// Screen the source color with the pixel's color
						r = (byte)(la + r2 - (((la * r2) + 255) >> 8));
						g = (byte)(lr + g2 - (((lr * g2) + 255) >> 8));
						b = (byte)(lg + b2 - (((lg * b2) + 255) >> 8));

						// Compute alpha channel
						a = (byte)((sa + a) - (((sa * a) + 255) >> 8));

						// Store computation result back to pixel array
						urlList[colorHeader + i] = (a << 24) | (r << 16) | (g << 8) | b;
					}
				}
			}
		}

		/// <summary>
		/// Per-pixel 4-byte source into a 4-byte destination, both in B, G, R, A order.
		/// </summary>
		internal override void EditEmulator(byte[] urlList, int colorHeader, int propStoreAvailable, byte[] nodeCount, int activeVersion, byte[] keywordsCache, int keywordsPosition)
		{
			byte a, r, g, b, r2, g2, b2, la, lr, lg, sa, sr, sg, sb;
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
						// Modulate the source channels with the mask value
						sr = (byte)(((sr * keywordsCache[keywordsPosition + i]) + 255) >> 8);
						sg = (byte)(((sg * keywordsCache[keywordsPosition + i]) + 255) >> 8);
						sb = (byte)(((sb * keywordsCache[keywordsPosition + i]) + 255) >> 8);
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

						// Premultiply the pixel's color channels with the pixel's alpha
						r2 = (byte)(((r * a) + 255) >> 8);
						g2 = (byte)(((g * a) + 255) >> 8);
						b2 = (byte)(((b * a) + 255) >> 8);

						// Screen the source color with the pixel's color
						r = (byte)(la + r2 - (((la * r2) + 255) >> 8));
						g = (byte)(lr + g2 - (((lr * g2) + 255) >> 8));
						b = (byte)(lg + b2 - (((lg * b2) + 255) >> 8));

						// Compute alpha channel
						a = (byte)((sa + a) - (((sa * a) + 255) >> 8));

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
		/// Constant source into the 4-byte destination. Here the low byte of nodeCount goes to sr
		/// and bits 16 to 23 to sb.
		/// </summary>
		internal override void EditEmulator(byte[] urlList, int colorHeader, int propStoreAvailable, int nodeCount, byte[] activeVersion, int keywordsCache)
		{
			byte a, r, g, b, r2, g2, b2, la, lr, lg, sa, sr, sg, sb;

			for (int i = 0; i < propStoreAvailable; i++)
			{
				// Zero mask: pixel left unchanged.
				if (activeVersion[keywordsCache + i] != 0)
				{
					// Extract the source color channels
					sr = (byte)(nodeCount & 0xff);
					sg = (byte)((nodeCount >> 8) & 0xff);
					sb = (byte)((nodeCount >> 16) & 0xff);
					sa = (byte)((nodeCount >> 24) & 0xff);

					// Is the mask partially transparent?
					if (activeVersion[keywordsCache + i] < 255)
					{
						// Modulate the source channels with the mask value
						sr = (byte)(((sr * activeVersion[keywordsCache + i]) + 255) >> 8);
						sg = (byte)(((sg * activeVersion[keywordsCache + i]) + 255) >> 8);
						sb = (byte)(((sb * activeVersion[keywordsCache + i]) + 255) >> 8);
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

						// Premultiply the pixel's color channels with the pixel's alpha
						r2 = (byte)(((r * a) + 255) >> 8);
						g2 = (byte)(((g * a) + 255) >> 8);
						b2 = (byte)(((b * a) + 255) >> 8);

						// Screen the source color with the pixel's color
						r = (byte)(la + r2 - (((la * r2) + 255) >> 8));
						g = (byte)(lr + g2 - (((lr * g2) + 255) >> 8));
						b = (byte)(lg + b2 - (((lg * b2) + 255) >> 8));

						// Compute alpha channel
						a = (byte)((sa + a) - (((sa * a) + 255) >> 8));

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
		/// Per-pixel R, G, B, A source into a 3-byte R, G, B destination that is treated as opaque.
		/// </summary>
		internal override void ConnectOptions(byte[] urlList, int colorHeader, int propStoreAvailable, byte[] nodeCount, int activeVersion, byte[] keywordsCache, int keywordsPosition)
		{
			// With a fixed at 255, premultiplying the destination returns the stored bytes
			// unchanged.
			byte a = 0xff;

			byte r, g, b, r2, g2, b2, lr, lg, lb, sr, sg, sb, sa;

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
						// Modulate the source channels with the mask value
						sr = (byte)(((sr * keywordsCache[keywordsPosition + i]) + 255) >> 8);
						sg = (byte)(((sg * keywordsCache[keywordsPosition + i]) + 255) >> 8);
						sb = (byte)(((sb * keywordsCache[keywordsPosition + i]) + 255) >> 8);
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

						// Premultiply the pixel's color channels with the pixel's alpha
						r2 = (byte)(((r * a) + 255) >> 8);
						g2 = (byte)(((g * a) + 255) >> 8);
						b2 = (byte)(((b * a) + 255) >> 8);

						// Screen the source color with the pixel's color
						r = (byte)(lr + r2 - (((lr * r2) + 255) >> 8));
						g = (byte)(lg + g2 - (((lg * g2) + 255) >> 8));
						b = (byte)(lb + b2 - (((lb * b2) + 255) >> 8));

						// Store computation result back to pixel array
						urlList[colorHeader + (i * 3)] = r;
						urlList[colorHeader + (i * 3) + 1] = g;
						urlList[colorHeader + (i * 3) + 2] = b;
					}
				}
			}
		}

		/// <summary>
		/// Constant packed source into the opaque 3-byte destination; all channels are re-read per
		/// pixel because the mask overwrites them.
		/// </summary>
		internal override void ConnectOptions(byte[] urlList, int colorHeader, int propStoreAvailable, int nodeCount, byte[] activeVersion, int keywordsCache)
		{
			byte a = 0xff;
			byte r, g, b, r2, g2, b2, lr, lg, lb, sr, sg, sb, sa;

			for (int i = 0; i < propStoreAvailable; i++)
			{
				// Zero mask: pixel left unchanged.
				if (activeVersion[keywordsCache + i] != 0)
				{
					// Extract the source color channels
					sr = (byte)((nodeCount >> 16) & 0xff);
					sg = (byte)((nodeCount >> 8) & 0xff);
					sb = (byte)(nodeCount & 0xff);
					sa = (byte)((nodeCount >> 24) & 0xff);

					// Is the mask partially transparent?
					if (activeVersion[keywordsCache + i] < 255)
					{
						// Modulate the source channels with the mask value
						sr = (byte)(((sr * activeVersion[keywordsCache + i]) + 255) >> 8);
						sg = (byte)(((sg * activeVersion[keywordsCache + i]) + 255) >> 8);
						sb = (byte)(((sb * activeVersion[keywordsCache + i]) + 255) >> 8);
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

						// Premultiply the pixel's color channels with the pixel's alpha
						r2 = (byte)(((r * a) + 255) >> 8);
						g2 = (byte)(((g * a) + 255) >> 8);
						b2 = (byte)(((b * a) + 255) >> 8);

						// Screen the source color with the pixel's color
						r = (byte)(lr + r2 - (((lr * r2) + 255) >> 8));
						g = (byte)(lg + g2 - (((lg * g2) + 255) >> 8));
						b = (byte)(lb + b2 - (((lb * b2) + 255) >> 8));

						// Store computation result back to pixel array
						urlList[colorHeader + (i * 3)] = r;
						urlList[colorHeader + (i * 3) + 1] = g;
						urlList[colorHeader + (i * 3) + 2] = b;
					}
				}
			}
		}

		/// <summary>
		/// Per-pixel (value, alpha) source pairs into a one-byte gray destination treated as
		/// opaque.
		/// </summary>
		internal override void TestPartition(byte[] urlList, int colorHeader, int propStoreAvailable, byte[] nodeCount, int activeVersion, byte[] keywordsCache, int keywordsPosition)
		{
			byte a = 0xff;
			byte a2, sa, ga;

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
						// Modulate the source value and alpha with the mask value
						sa = (byte)(((sa * keywordsCache[keywordsPosition + i]) + 255) >> 8);
						ga = (byte)(((ga * keywordsCache[keywordsPosition + i]) + 255) >> 8);
					}

					// Is the source still visible after modulation?
					if (ga != 0)
					{
						// Premultiply the source value with the source alpha
						sa = (byte)(((sa * ga) + 255) >> 8);

						// Extract pixel's current value
						a2 = urlList[colorHeader + i];
						// With a = 255 this step returns a2 unchanged.
						a2 = (byte)(((a2 * a) + 255) >> 8);

						// Screen the source value with the pixel's value
						a2 = (byte)(sa + a2 - (((sa * a2) + 255) >> 8));

						// Store computation result back to pixel array
						urlList[colorHeader + i] = a2;
					}
				}
			}
		}

		/// <summary>
		/// Constant gray source, with the value in bits 0 to 7 and the alpha in bits 8 to 15; both
		/// are re-read per pixel because the mask overwrites them.
		/// </summary>
		internal override void TestPartition(byte[] urlList, int colorHeader, int propStoreAvailable, int nodeCount, byte[] activeVersion, int keywordsCache)
		{
			byte a = 0xff;
			byte a2;
			byte sa, ga;

			for (int i = 0; i < propStoreAvailable; i++)
			{
				// Zero mask: pixel left unchanged.
				if (activeVersion[keywordsCache + i] != 0)
				{
					// Extract the source alpha and value
					ga = (byte)((nodeCount >> 8) & 0xff);
					sa = (byte)(nodeCount & 0xff);

					// Is the mask partially transparent?
					if (activeVersion[keywordsCache + i] < 255)
					{
						// Modulate the source value and alpha with the mask value
						sa = (byte)(((sa * activeVersion[keywordsCache + i]) + 255) >> 8);
						ga = (byte)(((ga * activeVersion[keywordsCache + i]) + 255) >> 8);
					}

					// Is the source still visible after modulation?
					if (ga != 0)
					{
						// Premultiply the source value with the source alpha
						sa = (byte)(((sa * ga) + 255) >> 8);

						// Extract pixel's current value
						a2 = urlList[colorHeader + i];
						a2 = (byte)(((a2 * a) + 255) >> 8);

						// Screen the source value with the pixel's value
						a2 = (byte)(sa + a2 - (((sa * a2) + 255) >> 8));

						// Store computation result back to pixel array
						urlList[colorHeader + i] = a2;
					}
				}
			}
		}
	}
}
