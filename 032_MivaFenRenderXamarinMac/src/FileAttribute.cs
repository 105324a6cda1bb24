/*
 * Composites source pixels, or one packed color, onto a destination span with a lighten-style rule
 * on premultiplied channels. Each channel takes the larger of source-times-destination-coverage
 * and destination-times-source-coverage, plus each side's share where the other is uncovered. Each
 * override serves one layout (packed ARGB ints, four-byte R,G,B,A, three-byte R,G,B, one-byte gray
 * or two-byte gray,alpha) and runs the same steps per pixel: skip a zero mask, scale source alpha
 * by the mask, skip zero alpha, premultiply, combine, write back in place. Layouts without a
 * destination alpha byte use a fixed alpha of 255.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
	class FileAttribute : StubLoader
	{
		public FileAttribute()
		{
		}

		/// <summary>
		/// Packed ARGB ints in both arrays. Byte products throughout use (x*y+255)&gt;&gt;8 as a
		/// fast approximation of x*y/255.
		/// </summary>
		internal override void GeneratePlugin(int[] dest, int destOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			{
				byte destAlpha, destRed, destGreen, destBlue;
				byte destPremulRed, destPremulGreen, destPremulBlue;
				byte srcAlpha, srcRed, srcGreen, srcBlue;
				byte srcPremulRed, srcPremulGreen, srcPremulBlue;
				int i = 0;
				for (; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						srcAlpha = (byte)((source[sourceOffset + i] >> 24) & 0xff);
						srcRed = (byte)((source[sourceOffset + i] >> 16) & 0xff);
						srcGreen = (byte)((source[sourceOffset + i] >> 8) & 0xff);
						srcBlue = (byte)(source[sourceOffset + i] & 0xff);
						// A full mask leaves alpha unchanged, since (a*255+255)>>8 equals a for
						// every a from 0 to 255, so the multiply is done only for partial
						// coverage.
						if (mask[maskOffset + i] < 255)
						{
							srcAlpha = (byte)((srcAlpha*mask[maskOffset + i] + 255) >> 8);
						}
						// A nonzero alpha under a nonzero mask stays at least 1, because a*m+255
						// is then at least 256; only a transparent source pixel is skipped here.
						if (srcAlpha != 0)
						{
							// Premultiplies each channel: red 200 at alpha 128 gives
							// (25600+255)>>8 = 100.
							srcPremulRed = (byte)((srcRed*srcAlpha + 255) >> 8);
							srcPremulGreen = (byte)((srcGreen*srcAlpha + 255) >> 8);
							srcPremulBlue = (byte)((srcBlue*srcAlpha + 255) >> 8);
							destAlpha = (byte)((dest[destOffset + i] >> 24) & 0xff);
							destRed = (byte)((dest[destOffset + i] >> 16) & 0xff);
							destGreen = (byte)((dest[destOffset + i] >> 8) & 0xff);
							destBlue = (byte)(dest[destOffset + i] & 0xff);
							destPremulRed = (byte)((destRed*destAlpha + 255) >> 8);
							destPremulGreen = (byte)((destGreen*destAlpha + 255) >> 8);
							destPremulBlue = (byte)((destBlue*destAlpha + 255) >> 8);
							// The parts of the pixel the other side leaves uncovered; an opaque
							// destination gives destInverse 0, which drops the source-only term.
							var destInverse = (byte)(255 - destAlpha);
							var srcInverse = (byte)(255 - srcAlpha);
							// + binds tighter than >>, so the whole sum plus 255 is shifted. For
							// opaque red 100 over opaque red 200 it is max(25500, 51000)+0+0+255 =
							// 51255, and 51255>>8 = 200, so the lighter channel wins.
							destRed = (byte)(Math.Max(srcPremulRed*destAlpha, destPremulRed*srcAlpha) + srcPremulRed*destInverse + destPremulRed*srcInverse + 255 >> 8);
							destGreen = (byte)(Math.Max(srcPremulGreen*destAlpha, destPremulGreen*srcAlpha) + srcPremulGreen*destInverse + destPremulGreen*srcInverse + 255 >> 8);
							destBlue = (byte)(Math.Max(srcPremulBlue*destAlpha, destPremulBlue*srcAlpha) + srcPremulBlue*destInverse + destPremulBlue*srcInverse + 255 >> 8);
							// Union of coverages, a + b − a·b/255, computed only after the
							// channels, which need the old destination alpha: 128 over 128 gives
							// 128 + 128 − ((16384+255)>>8 = 64) = 192.
							destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha*destAlpha + 255 >> 8));
							// The blended values are stored as computed, joined with + because the
							// shifted fields do not overlap.
							dest[destOffset + i] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
						}
					}
				}
			}
		}

		/// <summary>
		/// Single packed ARGB color; red, green and blue are unpacked once before the loop.
		/// </summary>
		internal override void GeneratePlugin(int[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destAlpha, destRed, destGreen, destBlue;
			byte destPremulRed, destPremulGreen, destPremulBlue, srcAlpha;
			byte srcRed = (byte)((color >> 16) & 0xff);
			byte srcGreen = (byte)((color >> 8) & 0xff);
			byte srcBlue = (byte)(color & 0xff);
			{
				byte srcPremulRed, srcPremulGreen, srcPremulBlue;
				int i = 0;
				for (; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						// Re-read for each pixel because the mask step below overwrites srcAlpha.
						srcAlpha = (byte)((color >> 24) & 0xff);
						if (mask[maskOffset + i] < 255)
						{
							srcAlpha = (byte)((srcAlpha*mask[maskOffset + i] + 255) >> 8);
						}
						if (srcAlpha != 0)
						{
							srcPremulRed = (byte)((srcRed*srcAlpha + 255) >> 8);
							srcPremulGreen = (byte)((srcGreen*srcAlpha + 255) >> 8);
							srcPremulBlue = (byte)((srcBlue*srcAlpha + 255) >> 8);
							destAlpha = (byte)((dest[destOffset + i] >> 24) & 0xff);
							destRed = (byte)((dest[destOffset + i] >> 16) & 0xff);
							destGreen = (byte)((dest[destOffset + i] >> 8) & 0xff);
							destBlue = (byte)(dest[destOffset + i] & 0xff);
							destPremulRed = (byte)((destRed*destAlpha + 255) >> 8);
							destPremulGreen = (byte)((destGreen*destAlpha + 255) >> 8);
							destPremulBlue = (byte)((destBlue*destAlpha + 255) >> 8);
							var destInverse = (byte)(255 - destAlpha);
							var srcInverse = (byte)(255 - srcAlpha);
							destRed = (byte)(Math.Max(srcPremulRed*destAlpha, destPremulRed*srcAlpha) + srcPremulRed*destInverse + destPremulRed*srcInverse + 255 >> 8);
							destGreen = (byte)(Math.Max(srcPremulGreen*destAlpha, destPremulGreen*srcAlpha) + srcPremulGreen*destInverse + destPremulGreen*srcInverse + 255 >> 8);
							destBlue = (byte)(Math.Max(srcPremulBlue*destAlpha, destPremulBlue*srcAlpha) + srcPremulBlue*destInverse + destPremulBlue*srcInverse + 255 >> 8);
							destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha*destAlpha + 255 >> 8));
							dest[destOffset + i] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
						}
					}
				}
			}
		}

		/// <summary>
		/// Four-byte R,G,B,A records at 4*i in both arrays, one mask byte per pixel; the steps
		/// match the int version.
		/// </summary>
		internal override void GeneratePlugin(byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			{
				byte destAlpha, destRed, destGreen, destBlue;
				byte destPremulRed, destPremulGreen, destPremulBlue;
				byte srcAlpha, srcRed, srcGreen, srcBlue;
				byte srcPremulRed, srcPremulGreen, srcPremulBlue;
				int i = 0;
				for (; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						srcRed = source[sourceOffset + 4*i];
						srcGreen = source[sourceOffset + 4*i + 1];
						srcBlue = source[sourceOffset + 4*i + 2];
						srcAlpha = source[sourceOffset + 4*i + 3];
						if (mask[maskOffset + i] < 255)
						{
							srcAlpha = (byte)((srcAlpha*mask[maskOffset + i] + 255) >> 8);
						}
						if (srcAlpha != 0)
						{
							srcPremulRed = (byte)((srcRed*srcAlpha + 255) >> 8);
							srcPremulGreen = (byte)((srcGreen*srcAlpha + 255) >> 8);
							srcPremulBlue = (byte)((srcBlue*srcAlpha + 255) >> 8);
							destRed = dest[destOffset + 4*i];
							destGreen = dest[destOffset + 4*i + 1];
							destBlue = dest[destOffset + 4*i + 2];
							destAlpha = dest[destOffset + 4*i + 3];
							destPremulRed = (byte)((destRed*destAlpha + 255) >> 8);
							destPremulGreen = (byte)((destGreen*destAlpha + 255) >> 8);
							destPremulBlue = (byte)((destBlue*destAlpha + 255) >> 8);
							var destInverse = (byte)(255 - destAlpha);
							var srcInverse = (byte)(255 - srcAlpha);
							destRed = (byte)(Math.Max(srcPremulRed*destAlpha, destPremulRed*srcAlpha) + srcPremulRed*destInverse + destPremulRed*srcInverse + 255 >> 8);
							destGreen = (byte)(Math.Max(srcPremulGreen*destAlpha, destPremulGreen*srcAlpha) + srcPremulGreen*destInverse + destPremulGreen*srcInverse + 255 >> 8);
							destBlue = (byte)(Math.Max(srcPremulBlue*destAlpha, destPremulBlue*srcAlpha) + srcPremulBlue*destInverse + destPremulBlue*srcInverse + 255 >> 8);
							destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha*destAlpha + 255 >> 8));
							dest[destOffset + 4*i] = destRed;
							dest[destOffset + 4*i + 1] = destGreen;
							dest[destOffset + 4*i + 2] = destBlue;
							dest[destOffset + 4*i + 3] = destAlpha;
						}
					}
				}
			}
		}

		/// <summary>
		/// Single-color version for R,G,B,A bytes; color is read as packed ARGB.
		/// </summary>
		internal override void GeneratePlugin(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destAlpha, destRed, destGreen, destBlue;
			byte destPremulRed, destPremulGreen, destPremulBlue, srcAlpha;
			byte srcRed = (byte)((color >> 16) & 0xff);
			byte srcGreen = (byte)((color >> 8) & 0xff);
			byte srcBlue = (byte)(color & 0xff);
			{
				byte srcPremulRed, srcPremulGreen, srcPremulBlue;
				int i = 0;
				for (; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						srcAlpha = (byte)((color >> 24) & 0xff);
						if (mask[maskOffset + i] < 255)
						{
							srcAlpha = (byte)((srcAlpha*mask[maskOffset + i] + 255) >> 8);
						}
						if (srcAlpha != 0)
						{
							srcPremulRed = (byte)((srcRed*srcAlpha + 255) >> 8);
							srcPremulGreen = (byte)((srcGreen*srcAlpha + 255) >> 8);
							srcPremulBlue = (byte)((srcBlue*srcAlpha + 255) >> 8);
							destRed = dest[destOffset + 4*i];
							destGreen = dest[destOffset + 4*i + 1];
							destBlue = dest[destOffset + 4*i + 2];
							destAlpha = dest[destOffset + 4*i + 3];
							destPremulRed = (byte)((destRed*destAlpha + 255) >> 8);
							destPremulGreen = (byte)((destGreen*destAlpha + 255) >> 8);
							destPremulBlue = (byte)((destBlue*destAlpha + 255) >> 8);
							var destInverse = (byte)(255 - destAlpha);
							var srcInverse = (byte)(255 - srcAlpha);
							destRed = (byte)(Math.Max(srcPremulRed*destAlpha, destPremulRed*srcAlpha) + srcPremulRed*destInverse + destPremulRed*srcInverse + 255 >> 8);
							destGreen = (byte)(Math.Max(srcPremulGreen*destAlpha, destPremulGreen*srcAlpha) + srcPremulGreen*destInverse + destPremulGreen*srcInverse + 255 >> 8);
							destBlue = (byte)(Math.Max(srcPremulBlue*destAlpha, destPremulBlue*srcAlpha) + srcPremulBlue*destInverse + destPremulBlue*srcInverse + 255 >> 8);
							destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha*destAlpha + 255 >> 8));
							dest[destOffset + 4*i] = destRed;
							dest[destOffset + 4*i + 1] = destGreen;
							dest[destOffset + 4*i + 2] = destBlue;
							dest[destOffset + 4*i + 3] = destAlpha;
						}
					}
				}
			}
		}

		/// <summary>
		/// Three-byte R,G,B destination fed by four-byte R,G,B,A source records. The destination
		/// has no alpha byte, so it is held at 255 for every pixel and no alpha is written.
		/// </summary>
		internal override void JoinPlugin(byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte destAlpha = 255;
			{
				byte destRed, destGreen, destBlue;
				byte destPremulRed, destPremulGreen, destPremulBlue;
				byte srcAlpha, srcRed, srcGreen, srcBlue;
				byte srcPremulRed, srcPremulGreen, srcPremulBlue;
				int i = 0;
				for (; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						srcRed = source[sourceOffset + 4*i];
						srcGreen = source[sourceOffset + 4*i + 1];
						srcBlue = source[sourceOffset + 4*i + 2];
						srcAlpha = source[sourceOffset + 4*i + 3];
						if (mask[maskOffset + i] < 255)
						{
							srcAlpha = (byte)((srcAlpha*mask[maskOffset + i] + 255) >> 8);
						}
						if (srcAlpha != 0)
						{
							srcPremulRed = (byte)((srcRed*srcAlpha + 255) >> 8);
							srcPremulGreen = (byte)((srcGreen*srcAlpha + 255) >> 8);
							srcPremulBlue = (byte)((srcBlue*srcAlpha + 255) >> 8);
							// Destination pixels are three bytes apart while source records are
							// four.
							destRed = dest[destOffset + 3*i];
							destGreen = dest[destOffset + 3*i + 1];
							destBlue = dest[destOffset + 3*i + 2];
							// With alpha fixed at 255 this returns the channel unchanged, since
							// (c*255+255)>>8 equals c.
							destPremulRed = (byte)((destRed*destAlpha + 255) >> 8);
							destPremulGreen = (byte)((destGreen*destAlpha + 255) >> 8);
							destPremulBlue = (byte)((destBlue*destAlpha + 255) >> 8);
							var destInverse = (byte)(255 - destAlpha);
							var srcInverse = (byte)(255 - srcAlpha);
							// With an opaque destination this reduces to max(Sp*255, D*Sa) +
							// D*(255−Sa) + 255, shifted by 8.
							destRed = (byte)(Math.Max(srcPremulRed*destAlpha, destPremulRed*srcAlpha) + srcPremulRed*destInverse + destPremulRed*srcInverse + 255 >> 8);
							destGreen = (byte)(Math.Max(srcPremulGreen*destAlpha, destPremulGreen*srcAlpha) + srcPremulGreen*destInverse + destPremulGreen*srcInverse + 255 >> 8);
							destBlue = (byte)(Math.Max(srcPremulBlue*destAlpha, destPremulBlue*srcAlpha) + srcPremulBlue*destInverse + destPremulBlue*srcInverse + 255 >> 8);
							dest[destOffset + 3*i] = destRed;
							dest[destOffset + 3*i + 1] = destGreen;
							dest[destOffset + 3*i + 2] = destBlue;
						}
					}
				}
			}
		}

		/// <summary>
		/// Single packed ARGB color onto R,G,B bytes with the same fixed destination alpha of 255.
		/// </summary>
		internal override void JoinPlugin(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destAlpha = 255;
			byte destRed, destGreen, destBlue, destPremulRed, destPremulGreen, destPremulBlue, srcAlpha;
			byte srcRed = (byte)((color >> 16) & 0xff);
			byte srcGreen = (byte)((color >> 8) & 0xff);
			byte srcBlue = (byte)(color & 0xff);
			{
				byte srcPremulRed, srcPremulGreen, srcPremulBlue;
				int i = 0;
				for (; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						srcAlpha = (byte)((color >> 24) & 0xff);
						if (mask[maskOffset + i] < 255)
						{
							srcAlpha = (byte)((srcAlpha*mask[maskOffset + i] + 255) >> 8);
						}
						if (srcAlpha != 0)
						{
							srcPremulRed = (byte)((srcRed*srcAlpha + 255) >> 8);
							srcPremulGreen = (byte)((srcGreen*srcAlpha + 255) >> 8);
							srcPremulBlue = (byte)((srcBlue*srcAlpha + 255) >> 8);
							destRed = dest[destOffset + 3*i];
							destGreen = dest[destOffset + 3*i + 1];
							destBlue = dest[destOffset + 3*i + 2];
							destPremulRed = (byte)((destRed*destAlpha + 255) >> 8);
							destPremulGreen = (byte)((destGreen*destAlpha + 255) >> 8);
							destPremulBlue = (byte)((destBlue*destAlpha + 255) >> 8);
							var destInverse = (byte)(255 - destAlpha);
							var srcInverse = (byte)(255 - srcAlpha);
							destRed = (byte)(Math.Max(srcPremulRed*destAlpha, destPremulRed*srcAlpha) + srcPremulRed*destInverse + destPremulRed*srcInverse + 255 >> 8);
							destGreen = (byte)(Math.Max(srcPremulGreen*destAlpha, destPremulGreen*srcAlpha) + srcPremulGreen*destInverse + destPremulGreen*srcInverse + 255 >> 8);
							destBlue = (byte)(Math.Max(srcPremulBlue*destAlpha, destPremulBlue*srcAlpha) + srcPremulBlue*destInverse + destPremulBlue*srcInverse + 255 >> 8);
							dest[destOffset + 3*i] = destRed;
							dest[destOffset + 3*i + 1] = destGreen;
							dest[destOffset + 3*i + 2] = destBlue;
						}
					}
				}
			}
		}

		/// <summary>
		/// One-byte gray destination kept opaque through the fixed alpha of 255, fed by two-byte
		/// gray,alpha source records at 2*i.
		/// </summary>
		internal override void DetachQueue(byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte destAlpha = 255;
			{
				byte destGray, destPremulGray, srcAlpha, srcGray, srcPremulGray;
				int i = 0;
				for (; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						srcGray = source[sourceOffset + 2*i];
						srcAlpha = source[sourceOffset + 2*i + 1];
						if (mask[maskOffset + i] < 255)
						{
							srcAlpha = (byte)((srcAlpha*mask[maskOffset + i] + 255) >> 8);
						}
						if (srcAlpha != 0)
						{
							srcPremulGray = (byte)((srcGray*srcAlpha + 255) >> 8);
							destGray = dest[destOffset + i];
							// Equals destGray because destAlpha is 255.
							destPremulGray = (byte)((destGray*destAlpha + 255) >> 8);
							var destInverse = (byte)(255 - destAlpha);
							var srcInverse = (byte)(255 - srcAlpha);
							// Opaque gray 50 under source gray 200 at alpha 128: source
							// premultiplies to 100, so the sum is 25500 + 0 + 50*127 + 255 =
							// 32105, and 32105>>8 = 125.
							destGray = (byte)(Math.Max(srcPremulGray*destAlpha, destPremulGray*srcAlpha) + srcPremulGray*destInverse + destPremulGray*srcInverse + 255 >> 8);
							dest[destOffset + i] = destGray;
						}
					}
				}
			}
		}

		/// <summary>
		/// Color packs gray in its low byte and alpha in bits 8–15.
		/// </summary>
		internal override void DetachQueue(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destAlpha = 255;
			byte destGray, destPremulGray, srcAlpha;
			byte srcGray = (byte)(color & 0xff);
			{
				byte srcPremulGray;
				int i = 0;
				for (; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						srcAlpha = (byte)((color >> 8) & 0xff);
						if (mask[maskOffset + i] < 255)
						{
							srcAlpha = (byte)((srcAlpha*mask[maskOffset + i] + 255) >> 8);
						}
						if (srcAlpha != 0)
						{
							srcPremulGray = (byte)((srcGray*srcAlpha + 255) >> 8);
							destGray = dest[destOffset + i];
							destPremulGray = (byte)((destGray*destAlpha + 255) >> 8);
							var destInverse = (byte)(255 - destAlpha);
							var srcInverse = (byte)(255 - srcAlpha);
							destGray = (byte)(Math.Max(srcPremulGray*destAlpha, destPremulGray*srcAlpha) + srcPremulGray*destInverse + destPremulGray*srcInverse + 255 >> 8);
							dest[destOffset + i] = destGray;
						}
					}
				}
			}
		}

		/// <summary>
		/// Two-byte gray,alpha records at 2*i in both arrays; destination alpha is read per pixel
		/// instead of being fixed.
		/// </summary>
		internal override void ExtractWindow(byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			{
				byte destAlpha, destGray, destPremulGray, srcAlpha, srcGray, srcPremulGray;
				int i = 0;
				for (; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						srcGray = source[sourceOffset + 2*i];
						srcAlpha = source[sourceOffset + 2*i + 1];
						if (mask[maskOffset + i] < 255)
						{
							srcAlpha = (byte)((srcAlpha*mask[maskOffset + i] + 255) >> 8);
						}
						if (srcAlpha != 0)
						{
							srcPremulGray = (byte)((srcGray*srcAlpha + 255) >> 8);
							destGray = dest[destOffset + 2*i];
							// A transparent destination makes its premultiplied gray 0 and
							// destInverse 255, so the source term alone sets the result.
							destAlpha = dest[destOffset + 2*i + 1];
							destPremulGray = (byte)((destGray*destAlpha + 255) >> 8);
							var destInverse = (byte)(255 - destAlpha);
							var srcInverse = (byte)(255 - srcAlpha);
							destGray = (byte)(Math.Max(srcPremulGray*destAlpha, destPremulGray*srcAlpha) + srcPremulGray*destInverse + destPremulGray*srcInverse + 255 >> 8);
							// Updated after the gray value, which still needs the old destination
							// coverage.
							destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha*destAlpha + 255 >> 8));
							dest[destOffset + 2*i] = destGray;
							dest[destOffset + 2*i + 1] = destAlpha;
						}
					}
				}
			}
		}

		/// <summary>
		/// Single-color variant of the gray,alpha blend; color packs gray in the low byte and alpha
		/// in bits 8–15.
		/// </summary>
		internal override void ExtractWindow(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destAlpha, destGray, destPremulGray, srcAlpha;
			byte srcGray = (byte)(color & 0xff);
			{
				byte srcPremulGray;
				int i = 0;
				for (; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						// Re-read for each pixel because the mask step below overwrites srcAlpha.
						srcAlpha = (byte)((color >> 8) & 0xff);
						if (mask[maskOffset + i] < 255)
						{
							srcAlpha = (byte)((srcAlpha*mask[maskOffset + i] + 255) >> 8);
						}
						if (srcAlpha != 0)
						{
							srcPremulGray = (byte)((srcGray*srcAlpha + 255) >> 8);
							destGray = dest[destOffset + 2*i];
							destAlpha = dest[destOffset + 2*i + 1];
							destPremulGray = (byte)((destGray*destAlpha + 255) >> 8);
							var destInverse = (byte)(255 - destAlpha);
							var srcInverse = (byte)(255 - srcAlpha);
							destGray = (byte)(Math.Max(srcPremulGray*destAlpha, destPremulGray*srcAlpha) + srcPremulGray*destInverse + destPremulGray*srcInverse + 255 >> 8);
							destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha*destAlpha + 255 >> 8));
							dest[destOffset + 2*i] = destGray;
							dest[destOffset + 2*i + 1] = destAlpha;
						}
					}
				}
			}
		}
	}
}
