/*
 * Composites a span of source pixels onto a span of destination pixels under an 8-bit coverage
 * mask, one mask byte per pixel, for several layouts: packed 32-bit ints (alpha, red, green, blue
 * from high byte to low), 4-byte RGBA, 2-byte value-plus-alpha, 1-byte value and 3-byte RGB.
 * StreamDesigner overrides the virtual methods of ClientQueue. Each operation comes in two
 * overloads: one reads a per-pixel source array from a start index, the other applies one packed
 * color across the whole span. Every method takes a destination array and start index, a pixel
 * count and a mask array with its start index. No state is kept between calls.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Pixels whose mask byte or source alpha is zero are skipped in every method here, so the
	/// destination keeps its old value there.
	/// </summary>
	internal class StreamDesigner : ClientQueue
	{
		public StreamDesigner()
		{
		}

		/// <summary>
		/// Resolves the memory.
		/// </summary>
		/// <param name="activeContainer">DST.</param>
		/// <param name="versionToken">Dst area Idx.</param>
		/// <param name="activeWrapper">Length to copy.</param>
		/// <param name="keywordsLength">Source.</param>
		/// <param name="colorHandle">Source Idx</param>
		/// <param name="currentContainer">Masks.</param>
		/// <param name="childTimer">Masks Idx.</param>
		internal override void ResolveMemory(Int32[] activeContainer, Int32 versionToken, Int32 activeWrapper, int[] keywordsLength, int colorHandle, byte[] currentContainer, Int32 childTimer)
		{
			// The narrowing casts to byte below run without overflow checks here, even if the
			// build turns checking on.
			unchecked
			{
				// Destination, source and mask are all read from their own start index plus i, so
				// all three spans must hold at least activeWrapper entries past their start.
				for (Int32 i = 0; i < activeWrapper; i++)
				{
					// Effective alpha is source alpha times mask, scaled back to 0–255 by
					// (a*m+255)>>8. For example a=128, m=255 gives (32640+255)>>8 = 128, and
					// a=255, m=255 gives 65280>>8 = 255. The result is zero only when a or m is
					// zero.
					byte sa = (byte)((((keywordsLength[colorHandle + i] >> 24) & 0xff) * (currentContainer[childTimer + i]) + 0xff) >> 8);

					if (sa == 0x0)
						continue;

					// 255 is reached only when both source alpha and mask are 255, so copying the
					// whole source pixel also leaves destination alpha at 255.
					if (sa == 0xff)
					{
						activeContainer[versionToken + i] = keywordsLength[colorHandle + i];
						continue;
					}

					byte sr = (byte)((keywordsLength[colorHandle + i] >> 16) & 0xff);
					byte sg = (byte)((keywordsLength[colorHandle + i] >> 8) & 0xff);
					byte sb = (byte)(keywordsLength[colorHandle + i] & 0xff);

					byte da = (byte)((activeContainer[versionToken + i] >> 24) & 0xff);
					byte dr = (byte)((activeContainer[versionToken + i] >> 16) & 0xff);
					byte dg = (byte)((activeContainer[versionToken + i] >> 8) & 0xff);
					byte db = (byte)(activeContainer[versionToken + i] & 0xff);

					// When the destination is not opaque, its new alpha becomes da + sa − da·sa
					// (as fractions), and the source weight is divided by that new alpha so colors
					// mix by their share of the result. Example: da=0, alpha=0.5 gives dnew=0.5,
					// stored alpha (byte)127.5 = 127, weight 0.5/0.5 = 1, so the source color
					// replaces the old one. dnew is never zero here because alpha is above zero.
					double alpha = sa / (double)0xff;
					if (da != 0xff)
					{
						double dnew = (da / (double)0xff);
						dnew = dnew + alpha - dnew * alpha;
						da = (byte)(dnew * 0xff);
						alpha = alpha / dnew;
					}
					// Each channel is a linear mix of old and new, truncated toward zero by the
					// byte cast.
					double invApha = 1 - alpha;
					db = (byte)(db * (invApha) + sb * alpha);
					dg = (byte)(dg * (invApha) + sg * alpha);
					dr = (byte)(dr * (invApha) + sr * alpha);

					// Channels are packed back in the same layout they were read from.
					activeContainer[versionToken + i] = (Int32)(((da << 24) | (dr << 16) | (dg << 8) | db));
				}
			}
		}

		/// <summary>
		/// Resolves the memory. Source wont change
		/// </summary>
		internal override void ResolveMemory(Int32[] activeContainer, Int32 versionToken, Int32 activeWrapper, int keywordsLength, byte[] colorHandle, Int32 currentContainer)
		{
			unchecked
			{
				// The packed color is constant, so its channels are unpacked once; only the mask
				// changes per pixel.
				byte sr = (byte)((keywordsLength >> 16) & 0xff);
				byte sg = (byte)((keywordsLength >> 8) & 0xff);
				byte sb = (byte)(keywordsLength & 0xff);
				byte sa1 = (byte)((keywordsLength >> 24) & 0xff);
				byte sa2;

				for (Int32 i = 0; i < activeWrapper; i++)
				{
					// Same rounding as the per-pixel overload, for example sa1=200, mask=128:
					// (25600+255)>>8 = 100.
					sa2 = (byte)((sa1 * (colorHandle[currentContainer + i]) + 0xff) >> 8);

					if (sa2 == 0x0)
						continue;

					if (sa2 == 0xff)
					{
						// Writes the packed color as is, and its alpha byte is 255 in this case.
						activeContainer[versionToken + i] = keywordsLength;
						continue;
					}

					byte da = (byte)((activeContainer[versionToken + i] >> 24) & 0xff);
					byte dr = (byte)((activeContainer[versionToken + i] >> 16) & 0xff);
					byte dg = (byte)((activeContainer[versionToken + i] >> 8) & 0xff);
					byte db = (byte)(activeContainer[versionToken + i] & 0xff);

					double alpha = sa2 / (double)0xff;
					if (da != 0xff)
					{
						double dnew = (da / (double)0xff);
						dnew = dnew + alpha - dnew * alpha;
						da = (byte)(dnew * 0xff);
						alpha = alpha / dnew;
					}
					double invApha = 1 - alpha;
					db = (byte)(db * (invApha) + sb * alpha);
					dg = (byte)(dg * (invApha) + sg * alpha);
					dr = (byte)(dr * (invApha) + sr * alpha);

					activeContainer[versionToken + i] = (Int32)((da << 24) | (dr << 16) | (dg << 8) | db);
				}
			}
		}

		/// <summary>
		/// Resolves the memory.
		/// </summary>
		internal override void ResolveMemory(byte[] activeContainer, int versionToken, int activeWrapper, byte[] keywordsLength, int colorHandle, byte[] currentContainer, int childTimer)
		{
			unchecked
			{
				for (Int32 i = 0; i < activeWrapper; i++)
				{
					// Here the mask is checked first, so the source alpha is not read for
					// uncovered pixels.
					if (currentContainer[childTimer + i] == 0x0)
						continue;

					// Source and destination use 4 bytes per pixel in R, G, B, A order, so pixel i
					// starts at the start index plus 4*i, while the mask stays one byte per pixel.
					byte sa = keywordsLength[colorHandle + 4 * i + 3];

					if (sa == 0x0)
						continue;

					byte sr = keywordsLength[colorHandle + 4 * i];
					byte sg = keywordsLength[colorHandle + 4 * i + 1];
					byte sb = keywordsLength[colorHandle + 4 * i + 2];

					byte dr = activeContainer[versionToken + 4 * i];
					byte dg = activeContainer[versionToken + 4 * i + 1];
					byte db = activeContainer[versionToken + 4 * i + 2];
					byte da = activeContainer[versionToken + 4 * i + 3];

					// Alpha is worked out in floating point as mask*sa/255/255 rather than by
					// integer rounding, and this overload has no opaque shortcut. Example:
					// mask=255, sa=128 gives 32640/65025 ≈ 0.502.
					double alpha = (currentContainer[childTimer + i]) * sa / (double)0xff / (double)0xff;
					if (da != 0xff)
					{
						double dnew = (da / (double)0xff);
						dnew = dnew + alpha - dnew * alpha;
						da = (byte)(dnew * 0xff);
						alpha = alpha / dnew;
					}
					double invApha = 1 - alpha;
					db = (byte)(db * (invApha) + sb * alpha);
					dg = (byte)(dg * (invApha) + sg * alpha);
					dr = (byte)(dr * (invApha) + sr * alpha);

					activeContainer[versionToken + 4 * i] = dr;
					activeContainer[versionToken + 4 * i + 1] = dg;
					activeContainer[versionToken + 4 * i + 2] = db;
					activeContainer[versionToken + 4 * i + 3] = da;
				}
			}
		}

		/// <summary>
		/// Resolves the memory. Source wont change
		/// </summary>
		internal override void ResolveMemory(byte[] activeContainer, int versionToken, int activeWrapper, int keywordsLength, byte[] colorHandle, int currentContainer)
		{
			unchecked
			{
				// Red, green and blue come from bits 16–23, 8–15 and 0–7 of the packed color and
				// are written into RGBA byte order.
				byte sr = (byte)((keywordsLength >> 16) & 0xff);
				byte sg = (byte)((keywordsLength >> 8) & 0xff);
				byte sb = (byte)(keywordsLength & 0xff);

				for (Int32 i = 0; i < activeWrapper; i++)
				{
					if (colorHandle[currentContainer + i] == 0x0)
						continue;

					byte sa1 = (byte)((keywordsLength >> 24) & 0xff);

					if (sa1 == 0x0)
						continue;

					// The integer rounding here matches the packed-int overloads, unlike the
					// floating-point alpha of the per-pixel byte overload.
					byte sa2 = (byte)((sa1 * (colorHandle[currentContainer + i]) + 0xff) >> 8);

					// Full coverage writes the color channels with alpha 255 and skips the blend.
					if (sa2 == 0xff)
					{
						activeContainer[versionToken + 4 * i] = sr;
						activeContainer[versionToken + 4 * i + 1] = sg;
						activeContainer[versionToken + 4 * i + 2] = sb;
						activeContainer[versionToken + 4 * i + 3] = sa2;
						continue;
					}

					byte dr = activeContainer[versionToken + 4 * i];
					byte dg = activeContainer[versionToken + 4 * i + 1];
					byte db = activeContainer[versionToken + 4 * i + 2];
					byte da = activeContainer[versionToken + 4 * i + 3];

					double alpha = sa2 / (double)0xff;
					if (da != 0xff)
					{
						double dnew = (da / (double)0xff);
						dnew = dnew + alpha - dnew * alpha;
						da = (byte)(dnew * 0xff);
						alpha = alpha / dnew;
					}
					double invApha = 1 - alpha;
					db = (byte)(db * (invApha) + sb * alpha);
					dg = (byte)(dg * (invApha) + sg * alpha);
					dr = (byte)(dr * (invApha) + sr * alpha);

					activeContainer[versionToken + 4 * i] = dr;
					activeContainer[versionToken + 4 * i + 1] = dg;
					activeContainer[versionToken + 4 * i + 2] = db;
					activeContainer[versionToken + 4 * i + 3] = da;
				}
			}
		}

		/// <summary>
		/// Blends the memory
		/// </summary>
		internal override void DisposeSymbol(byte[] activeContainer, int versionToken, int activeWrapper, byte[] keywordsLength, int colorHandle, byte[] currentContainer, int childTimer)
		{
			unchecked
			{
				for (Int32 i = 0; i < activeWrapper; i++)
				{
					if (currentContainer[childTimer + i] == 0x0)
						continue;

					// Source pixels are 2 bytes (value, then alpha) and destination pixels are 1
					// byte with no alpha, so the value is mixed without any alpha update.
					byte sa = keywordsLength[colorHandle + 2 * i + 1];

					if (sa == 0x0)
						continue;

					byte sv = keywordsLength[colorHandle + 2 * i];
					byte dv = activeContainer[versionToken + i];

					// Example: mask=255, sa=255 gives alpha 1 and the source value replaces the
					// destination; mask=128, sa=255 mixes about half and half.
					double alpha = currentContainer[childTimer + i] * sa / (double)0xff / (double)0xff;

					double invApha = 1 - alpha;
					dv = (byte)(dv * (invApha) + sv * alpha);

					activeContainer[versionToken + i] = dv;
				}
			}
		}

		/// <summary>
		/// Blends the memory
		/// </summary>
		internal override void DisposeSymbol(byte[] activeContainer, int versionToken, int activeWrapper, int keywordsLength, byte[] colorHandle, int currentContainer)
		{
			unchecked
			{
				// The packed color holds the value in its low byte and the alpha in the next byte,
				// and the higher bytes are ignored.
				byte sa1 = (byte)((keywordsLength >> 8) & 0xff);
				byte src = (byte)(keywordsLength & 0xff);

				for (Int32 i = 0; i < activeWrapper; i++)
				{
					// With zero color alpha every pixel is skipped, so nothing changes.
					if (colorHandle[currentContainer + i] == 0x0 || sa1 == 0x0)
						continue;

					byte dv = activeContainer[versionToken + i];

					double alpha = colorHandle[currentContainer + i] * sa1 / (double)0xff / (double)0xff;

					double invApha = 1 - alpha;
					dv = (byte)(dv * (invApha) + src * alpha);

					activeContainer[versionToken + i] = dv;
				}
			}
		}

		internal override void HideMenu(byte[] activeContainer, int versionToken, int activeWrapper, byte[] keywordsLength, int colorHandle, byte[] currentContainer, int childTimer)
		{
			unchecked
			{
				for (Int32 i = 0; i < activeWrapper; i++)
				{
					if (currentContainer[childTimer + i] == 0x0)
						continue;

					// Source and destination are both 2 bytes per pixel (value, alpha), so the
					// destination alpha is updated with the same rule as the RGBA overloads.
					byte sa = keywordsLength[colorHandle + 2 * i + 1];

					if (sa == 0x0)
						continue;

					byte sv = keywordsLength[colorHandle + 2 * i];
					byte dv = activeContainer[versionToken + 2 * i];
					byte da = activeContainer[versionToken + 2 * i + 1];

					double alpha = currentContainer[childTimer + i] * sa / (double)0xff / (double)0xff;

					// As in the color overloads, a non-opaque destination gets its alpha raised
					// and the source weight rescaled by the new alpha.
					if (da != 0xff)
					{
						double dnew = (da / (double)0xff);
						dnew = dnew + alpha - dnew * alpha;
						da = (byte)(dnew * 0xff);
						alpha = alpha / dnew;
					}
					double invApha = 1 - alpha;
					dv = (byte)(dv * (invApha) + sv * alpha);

					activeContainer[versionToken + 2 * i] = dv;
					activeContainer[versionToken + 2 * i + 1] = da;
				}
			}
		}

		internal override void HideMenu(byte[] activeContainer, int versionToken, int activeWrapper, int keywordsLength, byte[] colorHandle, int currentContainer)
		{
			unchecked
			{
				// Same packing as the solid DisposeSymbol overload: value in the low byte, alpha
				// in the next.
				byte sa1 = (byte)((keywordsLength >> 8) & 0xff);
				byte src = (byte)(keywordsLength & 0xff);

				for (Int32 i = 0; i < activeWrapper; i++)
				{
					if (colorHandle[currentContainer + i] == 0x0 || sa1 == 0x0)
						continue;

					byte dv = activeContainer[versionToken + 2 * i];
					byte da = activeContainer[versionToken + 2 * i + 1];

					double alpha = colorHandle[currentContainer + i] * sa1 / (double)0xff / (double)0xff;

					if (da != 0xff)
					{
						double dnew = (da / (double)0xff);
						dnew = dnew + alpha - dnew * alpha;
						da = (byte)(dnew * 0xff);
						alpha = alpha / dnew;
					}
					double invApha = 1 - alpha;
					dv = (byte)(dv * (invApha) + src * alpha);

					activeContainer[versionToken + 2 * i] = dv;
					activeContainer[versionToken + 2 * i + 1] = da;
				}
			}
		}

		internal override void SelectTeltanex(byte[] activeContainer, int versionToken, int activeWrapper, byte[] keywordsLength, int colorHandle, byte[] currentContainer, int childTimer)
		{
			unchecked
			{
				for (Int32 i = 0; i < activeWrapper; i++)
				{
					if (currentContainer[childTimer + i] == 0x0)
						continue;

					// Source pixels are 4-byte RGBA and destination pixels are 3-byte RGB at the
					// start index plus 3*i; the destination has no alpha, so only the colors are
					// mixed.
					byte sa = keywordsLength[colorHandle + 4 * i + 3];

					if (sa == 0x0)
						continue;

					byte sr = keywordsLength[colorHandle + 4 * i];
					byte sg = keywordsLength[colorHandle + 4 * i + 1];
					byte sb = keywordsLength[colorHandle + 4 * i + 2];

					byte r1 = activeContainer[versionToken + 3 * i];
					byte g1 = activeContainer[versionToken + 3 * i + 1];
					byte b1 = activeContainer[versionToken + 3 * i + 2];

					double alpha = currentContainer[childTimer + i] * sa / (double)0xff / (double)0xff;

					double invApha = 1 - alpha;
					b1 = (byte)(b1 * (invApha) + sb * alpha);
					g1 = (byte)(g1 * (invApha) + sg * alpha);
					r1 = (byte)(r1 * (invApha) + sr * alpha);

					activeContainer[versionToken + 3 * i] = r1;
					activeContainer[versionToken + 3 * i + 1] = g1;
					activeContainer[versionToken + 3 * i + 2] = b1;
				}
			}
		}

		internal override void SelectTeltanex(byte[] activeContainer, int versionToken, int activeWrapper, int keywordsLength, byte[] colorHandle, int currentContainer)
		{
			unchecked
			{
				// The packed color is split into alpha and RGB once, outside the loop; its alpha
				// weights each pixel together with the mask.
				byte sa1 = (byte)((keywordsLength >> 24) & 0xff);
				byte sr = (byte)((keywordsLength >> 16) & 0xff);
				byte sg = (byte)((keywordsLength >> 8) & 0xff);
				byte sb = (byte)(keywordsLength & 0xff);

				for (Int32 i = 0; i < activeWrapper; i++)
				{
					if (colorHandle[currentContainer + i] == 0x0 || sa1 == 0x0)
						continue;

					byte r1 = activeContainer[versionToken + 3 * i];
					byte g1 = activeContainer[versionToken + 3 * i + 1];
					byte b1 = activeContainer[versionToken + 3 * i + 2];

					double alpha = colorHandle[currentContainer + i] * sa1 / (double)0xff / (double)0xff;

					double invApha = 1 - alpha;
					b1 = (byte)(b1 * (invApha) + sb * alpha);
					g1 = (byte)(g1 * (invApha) + sg * alpha);
					r1 = (byte)(r1 * (invApha) + sr * alpha);

					activeContainer[versionToken + 3 * i] = r1;
					activeContainer[versionToken + 3 * i + 1] = g1;
					activeContainer[versionToken + 3 * i + 2] = b1;
				}
			}
		}
	}

	/// <summary>
	/// Base type whose virtual overloads are the entry points the overrides replace; calling one on
	/// the base throws NotSupportedException, except the solid-color SelectTeltanex overload.
	/// </summary>
	internal class ClientQueue
	{
		public ClientQueue()
		{
		}

		internal virtual void ResolveMemory(Int32[] activeContainer, Int32 versionToken, Int32 activeWrapper, int[] keywordsLength, int colorHandle, byte[] currentContainer, Int32 childTimer)
		{
			throw new NotSupportedException();
		}

		internal virtual void ResolveMemory(Int32[] activeContainer, Int32 versionToken, Int32 activeWrapper, int keywordsLength, byte[] colorHandle, Int32 currentContainer)
		{
			throw new NotSupportedException();
		}

		internal virtual void ResolveMemory(byte[] activeContainer, int versionToken, int activeWrapper, byte[] keywordsLength, int colorHandle, byte[] currentContainer, int childTimer)
		{
			throw new NotSupportedException();
		}

		internal virtual void ResolveMemory(byte[] activeContainer, int versionToken, int activeWrapper, int keywordsLength, byte[] colorHandle, int currentContainer)
		{
			throw new NotSupportedException();
		}

		internal virtual void DisposeSymbol(byte[] activeContainer, int versionToken, int activeWrapper, byte[] keywordsLength, int colorHandle, byte[] currentContainer, int childTimer)
		{
			throw new NotSupportedException();
		}

		internal virtual void DisposeSymbol(byte[] activeContainer, int versionToken, int activeWrapper, int keywordsLength, byte[] colorHandle, int currentContainer)
		{
			throw new NotSupportedException();
		}

		internal virtual void HideMenu(byte[] activeContainer, int versionToken, int activeWrapper, byte[] keywordsLength, int colorHandle, byte[] currentContainer, int childTimer)
		{
			throw new NotSupportedException();
		}

		internal virtual void HideMenu(byte[] activeContainer, int versionToken, int activeWrapper, int keywordsLength, byte[] colorHandle, int currentContainer)
		{
			throw new NotSupportedException();
		}

		internal virtual void SelectTeltanex(byte[] activeContainer, int versionToken, int activeWrapper, byte[] keywordsLength, int colorHandle, byte[] currentContainer, int childTimer)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Unlike every other base overload, this one returns without doing anything instead of
		/// throwing, so a call on the base leaves the destination unchanged.
		/// </summary>
		internal virtual void SelectTeltanex(byte[] activeContainer, int versionToken, int activeWrapper, int keywordsLength, byte[] colorHandle, int currentContainer)
		{
			return;
		}
	}
}
