/*
 * Blends a span of source pixels into a destination buffer in place, per channel, using a
 * lighten-style rule. Each channel result is the larger of (premultiplied source × destination
 * alpha) and (premultiplied destination × source alpha), plus each side's share where the other is
 * transparent. Every method walks lockHandle pixels from the given offsets and reads one coverage
 * byte per pixel. It skips a pixel when that byte or the resulting source alpha is zero, and
 * scales source alpha by partial coverage. The overloads differ in pixel layout: packed ARGB ints,
 * four-byte RGBA, three-byte RGB, one-byte gray and two-byte gray-alpha, each with a per-pixel
 * source version and a single-color version. The class holds no fields, so calls share no state
 * and need no order.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class SymbolSet : OutlineQueue
	{
		public SymbolSet()
		{
		}
		/// <summary>
		/// previousFilter holds destination pixels starting at firstValues, nextPath holds source
		/// pixels starting at childManager, and variableDisposed holds one coverage byte per pixel
		/// starting at urlPosition. All three need lockHandle entries past their offsets, or
		/// indexing throws IndexOutOfRangeException.
		/// </summary>
		internal override void FormatTemplate(int[] previousFilter, int firstValues, int lockHandle, int[] nextPath, int childManager, byte[] variableDisposed, int urlPosition)
		{
			for (int i = 0; i < lockHandle; i++)
			{
				// Zero coverage leaves the destination pixel exactly as it was.
				if (variableDisposed[urlPosition + i] != 0)
				{
					// Shift binds tighter than &, so this is (value >> 24) & 255. The mask also
					// drops the sign bits that the arithmetic shift copies down when alpha is 128
					// or more.
					int srcAlpha = (int)((byte)(nextPath[childManager + i] >> 24 & 255));
					int srcRed = (int)((byte)(nextPath[childManager + i] >> 16 & 255));
					int srcGreen = (int)((byte)(nextPath[childManager + i] >> 8 & 255));
					int srcBlue = (int)((byte)(nextPath[childManager + i] & 255));
					// Full coverage keeps source alpha unchanged. For example, alpha 255 with
					// coverage 128 gives (255*128+255)>>8 = 32895>>8 = 128.
					if (variableDisposed[urlPosition + i] < 255)
					{
						srcAlpha = srcAlpha * (int)variableDisposed[urlPosition + i] + 255 >> 8;
					}
					// A source alpha that rounds to zero would contribute nothing, so the
					// destination is skipped and stays untouched.
					if (srcAlpha != 0)
					{
						// Colors are stored unpremultiplied, so both sides are premultiplied by
						// their own alpha before blending.
						int srcRedPre = srcRed * srcAlpha + 255 >> 8;
						int srcGreenPre = srcGreen * srcAlpha + 255 >> 8;
						int srcBluePre = srcBlue * srcAlpha + 255 >> 8;
						int dstAlpha = previousFilter[firstValues + i] >> 24 & 255;
						int dstRed = previousFilter[firstValues + i] >> 16 & 255;
						int dstGreen = previousFilter[firstValues + i] >> 8 & 255;
						int dstBlue = previousFilter[firstValues + i] & 255;
						int dstRedPre = dstRed * dstAlpha + 255 >> 8;
						int dstGreenPre = dstGreen * dstAlpha + 255 >> 8;
						int dstBluePre = dstBlue * dstAlpha + 255 >> 8;
						// These weights are what the other side contributes where this side is
						// transparent. Both are zero when both pixels are opaque.
						int invDstAlpha = 255 - dstAlpha;
						int invSrcAlpha = 255 - srcAlpha;
						// Example with both pixels opaque, source red 200 and destination red 100:
						// the premultiplied values are 200 and 100 and the inverse alphas are 0,
						// so (max(51000, 25500) + 255) >> 8 = 200. The lighter channel wins.
						dstRed = (Math.Max(srcRedPre * dstAlpha, dstRedPre * srcAlpha) + srcRedPre * invDstAlpha + dstRedPre * invSrcAlpha + 255 >> 8);
						dstGreen = (Math.Max(srcGreenPre * dstAlpha, dstGreenPre * srcAlpha) + srcGreenPre * invDstAlpha + dstGreenPre * invSrcAlpha + 255 >> 8);
						dstBlue = (Math.Max(srcBluePre * dstAlpha, dstBluePre * srcAlpha) + srcBluePre * invDstAlpha + dstBluePre * invSrcAlpha + 255 >> 8);
						// Union of coverages, Sa + Da − Sa·Da. Example: Sa = Da = 128 gives 256 −
						// ((16384+255)>>8 = 64) = 192.
						dstAlpha = (srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
						// Repacks into the layout it was read from, with alpha in the top byte and
						// blue in the lowest.
						previousFilter[firstValues + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
					}
				}
			}
		}
		/// <summary>
		/// Single-color version: nextPath is one packed ARGB color applied to every pixel, and
		/// childManager is the coverage array read from variableDisposed.
		/// </summary>
		internal override void FormatTemplate(int[] previousFilter, int firstValues, int lockHandle, int nextPath, byte[] childManager, int variableDisposed)
		{
			// The color channels do not change across pixels, so they are extracted once before
			// the loop.
			byte srcRed = (byte)(nextPath >> 16 & 255);
			byte srcGreen = (byte)(nextPath >> 8 & 255);
			byte srcBlue = (byte)(nextPath & 255);
			for (int i = 0; i < lockHandle; i++)
			{
				if (childManager[variableDisposed + i] != 0)
				{
					// Alpha is re-read from the color on every pixel because coverage scaling
					// overwrites srcAlpha for the current pixel only.
					int srcAlpha = (int)((byte)(nextPath >> 24 & 255));
					if (childManager[variableDisposed + i] < 255)
					{
						srcAlpha = srcAlpha * (int)childManager[variableDisposed + i] + 255 >> 8;
					}
					if (srcAlpha != 0)
					{
						int srcRedPre = (int)(srcRed * (byte)srcAlpha + 255 >> 8);
						int srcGreenPre = (int)(srcGreen * (byte)srcAlpha + 255 >> 8);
						int srcBluePre = (int)(srcBlue * (byte)srcAlpha + 255 >> 8);
						int dstAlpha = previousFilter[firstValues + i] >> 24 & 255;
						int dstRed = previousFilter[firstValues + i] >> 16 & 255;
						int dstGreen = previousFilter[firstValues + i] >> 8 & 255;
						int dstBlue = previousFilter[firstValues + i] & 255;
						int dstRedPre = dstRed * dstAlpha + 255 >> 8;
						int dstGreenPre = dstGreen * dstAlpha + 255 >> 8;
						int dstBluePre = dstBlue * dstAlpha + 255 >> 8;
						int invDstAlpha = 255 - dstAlpha;
						int invSrcAlpha = 255 - srcAlpha;
						dstRed = (Math.Max(srcRedPre * dstAlpha, dstRedPre * srcAlpha) + srcRedPre * invDstAlpha + dstRedPre * invSrcAlpha + 255 >> 8);
						dstGreen = (Math.Max(srcGreenPre * dstAlpha, dstGreenPre * srcAlpha) + srcGreenPre * invDstAlpha + dstGreenPre * invSrcAlpha + 255 >> 8);
						dstBlue = (Math.Max(srcBluePre * dstAlpha, dstBluePre * srcAlpha) + srcBluePre * invDstAlpha + dstBluePre * invSrcAlpha + 255 >> 8);
						dstAlpha = (srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
						previousFilter[firstValues + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
					}
				}
			}
		}
		/// <summary>
		/// Byte layout with four bytes per pixel in red, green, blue, alpha order. Pixel i starts
		/// at offset + 4*i in both source and destination.
		/// </summary>
		internal override void FormatTemplate(byte[] previousFilter, int firstValues, int lockHandle, byte[] nextPath, int childManager, byte[] variableDisposed, int urlPosition)
		{
			for (int i = 0; i < lockHandle; i++)
			{
				if (variableDisposed[urlPosition + i] != 0)
				{
					byte srcRed = nextPath[childManager + 4 * i];
					byte srcGreen = nextPath[childManager + 4 * i + 1];
					byte srcBlue = nextPath[childManager + 4 * i + 2];
					byte srcAlpha = nextPath[childManager + 4 * i + 3];
					if (variableDisposed[urlPosition + i] < 255)
					{
						// The cast back to byte loses nothing, because the largest result is
						// (255*255+255)>>8 = 255.
						srcAlpha = (byte)(srcAlpha * variableDisposed[urlPosition + i] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						int srcRedPre = (int)(srcRed * srcAlpha + 255 >> 8);
						int srcGreenPre = (int)(srcGreen * srcAlpha + 255 >> 8);
						int srcBluePre = (int)(srcBlue * srcAlpha + 255 >> 8);
						byte dstRed = previousFilter[firstValues + 4 * i];
						byte dstGreen = previousFilter[firstValues + 4 * i + 1];
						byte dstBlue = previousFilter[firstValues + 4 * i + 2];
						byte dstAlpha = previousFilter[firstValues + 4 * i + 3];
						int dstRedPre = (int)(dstRed * dstAlpha + 255 >> 8);
						int dstGreenPre = (int)(dstGreen * dstAlpha + 255 >> 8);
						int dstBluePre = (int)(dstBlue * dstAlpha + 255 >> 8);
						int invDstAlpha = 255 - (int)dstAlpha;
						int invSrcAlpha = 255 - (int)srcAlpha;
						dstRed = (byte)(Math.Max(srcRedPre * dstAlpha, dstRedPre * srcAlpha) + srcRedPre * invDstAlpha + dstRedPre * invSrcAlpha + 255 >> 8);
						dstGreen = (byte)(Math.Max(srcGreenPre * dstAlpha, dstGreenPre * srcAlpha) + srcGreenPre * invDstAlpha + dstGreenPre * invSrcAlpha + 255 >> 8);
						dstBlue = (byte)(Math.Max(srcBluePre * dstAlpha, dstBluePre * srcAlpha) + srcBluePre * invDstAlpha + dstBluePre * invSrcAlpha + 255 >> 8);
						// Computed in int and then narrowed. With both alphas 255, this gives 255
						// + 255 − 255 = 255.
						dstAlpha = (byte)((int)srcAlpha + (int)dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
						previousFilter[firstValues + 4 * i] = dstRed;
						previousFilter[firstValues + 4 * i + 1] = dstGreen;
						previousFilter[firstValues + 4 * i + 2] = dstBlue;
						previousFilter[firstValues + 4 * i + 3] = dstAlpha;
					}
				}
			}
		}
		/// <summary>
		/// Single-color version for RGBA byte buffers. The color still arrives as a packed ARGB int
		/// and is split into bytes here.
		/// </summary>
		internal override void FormatTemplate(byte[] previousFilter, int firstValues, int lockHandle, int nextPath, byte[] childManager, int variableDisposed)
		{
			byte srcRed = (byte)(nextPath >> 16 & 255);
			byte srcGreen = (byte)(nextPath >> 8 & 255);
			byte srcBlue = (byte)(nextPath & 255);
			for (int i = 0; i < lockHandle; i++)
			{
				if (childManager[variableDisposed + i] != 0)
				{
					byte srcAlpha = (byte)(nextPath >> 24 & 255);
					if (childManager[variableDisposed + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * childManager[variableDisposed + i] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						int srcRedPre = (int)(srcRed * srcAlpha + 255 >> 8);
						int srcGreenPre = (int)(srcGreen * srcAlpha + 255 >> 8);
						int srcBluePre = (int)(srcBlue * srcAlpha + 255 >> 8);
						byte dstRed = previousFilter[firstValues + 4 * i];
						byte dstGreen = previousFilter[firstValues + 4 * i + 1];
						byte dstBlue = previousFilter[firstValues + 4 * i + 2];
						byte dstAlpha = previousFilter[firstValues + 4 * i + 3];
						int dstRedPre = (int)(dstRed * dstAlpha + 255 >> 8);
						int dstGreenPre = (int)(dstGreen * dstAlpha + 255 >> 8);
						int dstBluePre = (int)(dstBlue * dstAlpha + 255 >> 8);
						int invDstAlpha = 255 - (int)dstAlpha;
						int invSrcAlpha = 255 - (int)srcAlpha;
						dstRed = (byte)(Math.Max(srcRedPre * dstAlpha, dstRedPre * srcAlpha) + srcRedPre * invDstAlpha + dstRedPre * invSrcAlpha + 255 >> 8);
						dstGreen = (byte)(Math.Max(srcGreenPre * dstAlpha, dstGreenPre * srcAlpha) + srcGreenPre * invDstAlpha + dstGreenPre * invSrcAlpha + 255 >> 8);
						dstBlue = (byte)(Math.Max(srcBluePre * dstAlpha, dstBluePre * srcAlpha) + srcBluePre * invDstAlpha + dstBluePre * invSrcAlpha + 255 >> 8);
						dstAlpha = (byte)((int)srcAlpha + (int)dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
						previousFilter[firstValues + 4 * i] = dstRed;
						previousFilter[firstValues + 4 * i + 1] = dstGreen;
						previousFilter[firstValues + 4 * i + 2] = dstBlue;
						previousFilter[firstValues + 4 * i + 3] = dstAlpha;
					}
				}
			}
		}
		/// <summary>
		/// The destination is three bytes per pixel (red, green, blue) with no alpha byte, while
		/// the source is four-byte RGBA.
		/// </summary>
		internal override void UnregisterConfig(byte[] previousFilter, int firstValues, int lockHandle, byte[] nextPath, int childManager, byte[] variableDisposed, int urlPosition)
		{
			// The destination has no alpha, so it is treated as opaque. This makes invDstAlpha
			// zero, which drops the srcPre*invDstAlpha term, and no alpha is written back.
			byte dstAlpha = byte.MaxValue;
			for (int i = 0; i < lockHandle; i++)
			{
				if (variableDisposed[urlPosition + i] != 0)
				{
					byte srcRed = nextPath[childManager + 4 * i];
					byte srcGreen = nextPath[childManager + 4 * i + 1];
					byte srcBlue = nextPath[childManager + 4 * i + 2];
					byte srcAlpha = nextPath[childManager + 4 * i + 3];
					if (variableDisposed[urlPosition + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * variableDisposed[urlPosition + i] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						int srcRedPre = (int)(srcRed * srcAlpha + 255 >> 8);
						int srcGreenPre = (int)(srcGreen * srcAlpha + 255 >> 8);
						int srcBluePre = (int)(srcBlue * srcAlpha + 255 >> 8);
						// The destination stride is 3, while the source stride is 4.
						byte dstRed = previousFilter[firstValues + 3 * i];
						byte dstGreen = previousFilter[firstValues + 3 * i + 1];
						byte dstBlue = previousFilter[firstValues + 3 * i + 2];
						int dstRedPre = (int)(dstRed * dstAlpha + 255 >> 8);
						int dstGreenPre = (int)(dstGreen * dstAlpha + 255 >> 8);
						int dstBluePre = (int)(dstBlue * dstAlpha + 255 >> 8);
						int invDstAlpha = 255 - (int)dstAlpha;
						int invSrcAlpha = 255 - (int)srcAlpha;
						dstRed = (byte)(Math.Max(srcRedPre * dstAlpha, dstRedPre * srcAlpha) + srcRedPre * invDstAlpha + dstRedPre * invSrcAlpha + 255 >> 8);
						dstGreen = (byte)(Math.Max(srcGreenPre * dstAlpha, dstGreenPre * srcAlpha) + srcGreenPre * invDstAlpha + dstGreenPre * invSrcAlpha + 255 >> 8);
						dstBlue = (byte)(Math.Max(srcBluePre * dstAlpha, dstBluePre * srcAlpha) + srcBluePre * invDstAlpha + dstBluePre * invSrcAlpha + 255 >> 8);
						previousFilter[firstValues + 3 * i] = dstRed;
						previousFilter[firstValues + 3 * i + 1] = dstGreen;
						previousFilter[firstValues + 3 * i + 2] = dstBlue;
					}
				}
			}
		}
		/// <summary>
		/// Single-color version for three-byte RGB destinations, with the same fixed opaque
		/// destination alpha.
		/// </summary>
		internal override void UnregisterConfig(byte[] previousFilter, int firstValues, int lockHandle, int nextPath, byte[] childManager, int variableDisposed)
		{
			byte dstAlpha = byte.MaxValue;
			byte srcRed = (byte)(nextPath >> 16 & 255);
			byte srcGreen = (byte)(nextPath >> 8 & 255);
			byte srcBlue = (byte)(nextPath & 255);
			for (int i = 0; i < lockHandle; i++)
			{
				if (childManager[variableDisposed + i] != 0)
				{
					byte srcAlpha = (byte)(nextPath >> 24 & 255);
					if (childManager[variableDisposed + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * childManager[variableDisposed + i] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						int srcRedPre = (int)(srcRed * srcAlpha + 255 >> 8);
						int srcGreenPre = (int)(srcGreen * srcAlpha + 255 >> 8);
						int srcBluePre = (int)(srcBlue * srcAlpha + 255 >> 8);
						byte dstRed = previousFilter[firstValues + 3 * i];
						byte dstGreen = previousFilter[firstValues + 3 * i + 1];
						byte dstBlue = previousFilter[firstValues + 3 * i + 2];
						int dstRedPre = (int)(dstRed * dstAlpha + 255 >> 8);
						int dstGreenPre = (int)(dstGreen * dstAlpha + 255 >> 8);
						int dstBluePre = (int)(dstBlue * dstAlpha + 255 >> 8);
						int invDstAlpha = 255 - (int)dstAlpha;
						int invSrcAlpha = 255 - (int)srcAlpha;
						dstRed = (byte)(Math.Max(srcRedPre * dstAlpha, dstRedPre * srcAlpha) + srcRedPre * invDstAlpha + dstRedPre * invSrcAlpha + 255 >> 8);
						dstGreen = (byte)(Math.Max(srcGreenPre * dstAlpha, dstGreenPre * srcAlpha) + srcGreenPre * invDstAlpha + dstGreenPre * invSrcAlpha + 255 >> 8);
						dstBlue = (byte)(Math.Max(srcBluePre * dstAlpha, dstBluePre * srcAlpha) + srcBluePre * invDstAlpha + dstBluePre * invSrcAlpha + 255 >> 8);
						previousFilter[firstValues + 3 * i] = dstRed;
						previousFilter[firstValues + 3 * i + 1] = dstGreen;
						previousFilter[firstValues + 3 * i + 2] = dstBlue;
					}
				}
			}
		}
		/// <summary>
		/// The destination is one gray byte per pixel with no alpha. The source is two bytes per
		/// pixel, gray followed by alpha.
		/// </summary>
		internal override void AttachToolbar(byte[] previousFilter, int firstValues, int lockHandle, byte[] nextPath, int childManager, byte[] variableDisposed, int urlPosition)
		{
			// A fixed opaque destination alpha, as in the RGB variant. Only gray is blended and
			// written.
			byte dstAlpha = byte.MaxValue;
			for (int i = 0; i < lockHandle; i++)
			{
				if (variableDisposed[urlPosition + i] != 0)
				{
					byte srcGray = nextPath[childManager + 2 * i];
					byte srcAlpha = nextPath[childManager + 2 * i + 1];
					if (variableDisposed[urlPosition + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * variableDisposed[urlPosition + i] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						int srcGrayPre = (int)(srcGray * srcAlpha + 255 >> 8);
						byte dstGray = previousFilter[firstValues + i];
						int dstGrayPre = (int)(dstGray * dstAlpha + 255 >> 8);
						int invDstAlpha = 255 - (int)dstAlpha;
						int invSrcAlpha = 255 - (int)srcAlpha;
						dstGray = (byte)(Math.Max(srcGrayPre * dstAlpha, dstGrayPre * srcAlpha) + srcGrayPre * invDstAlpha + dstGrayPre * invSrcAlpha + 255 >> 8);
						previousFilter[firstValues + i] = dstGray;
					}
				}
			}
		}
		/// <summary>
		/// Single-color gray version. Only the low 16 bits of nextPath are read.
		/// </summary>
		internal override void AttachToolbar(byte[] previousFilter, int firstValues, int lockHandle, int nextPath, byte[] childManager, int variableDisposed)
		{
			byte dstAlpha = byte.MaxValue;
			// Gray comes from the low byte and alpha from bits 8–15; any higher bits are ignored.
			byte srcGray = (byte)(nextPath & 255);
			for (int i = 0; i < lockHandle; i++)
			{
				if (childManager[variableDisposed + i] != 0)
				{
					byte srcAlpha = (byte)(nextPath >> 8 & 255);
					if (childManager[variableDisposed + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * childManager[variableDisposed + i] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						int srcGrayPre = (int)(srcGray * srcAlpha + 255 >> 8);
						byte dstGray = previousFilter[firstValues + i];
						int dstGrayPre = (int)(dstGray * dstAlpha + 255 >> 8);
						int invDstAlpha = 255 - (int)dstAlpha;
						int invSrcAlpha = 255 - (int)srcAlpha;
						dstGray = (byte)(Math.Max(srcGrayPre * dstAlpha, dstGrayPre * srcAlpha) + srcGrayPre * invDstAlpha + dstGrayPre * invSrcAlpha + 255 >> 8);
						previousFilter[firstValues + i] = dstGray;
					}
				}
			}
		}
		/// <summary>
		/// Both buffers use two bytes per pixel, gray then alpha, and the destination alpha is read
		/// and updated like the RGBA variants.
		/// </summary>
		internal override void IncreaseTreeNode(byte[] previousFilter, int firstValues, int lockHandle, byte[] nextPath, int childManager, byte[] variableDisposed, int urlPosition)
		{
			for (int i = 0; i < lockHandle; i++)
			{
				if (variableDisposed[urlPosition + i] != 0)
				{
					byte srcGray = nextPath[childManager + 2 * i];
					byte srcAlpha = nextPath[childManager + 2 * i + 1];
					if (variableDisposed[urlPosition + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * variableDisposed[urlPosition + i] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						int srcGrayPre = (int)(srcGray * srcAlpha + 255 >> 8);
						byte dstGray = previousFilter[firstValues + 2 * i];
						byte dstAlpha = previousFilter[firstValues + 2 * i + 1];
						int dstGrayPre = (int)(dstGray * dstAlpha + 255 >> 8);
						int invDstAlpha = 255 - (int)dstAlpha;
						int invSrcAlpha = 255 - (int)srcAlpha;
						dstGray = (byte)(Math.Max(srcGrayPre * dstAlpha, dstGrayPre * srcAlpha) + srcGrayPre * invDstAlpha + dstGrayPre * invSrcAlpha + 255 >> 8);
						// Same union-of-coverage alpha as the four-channel versions, written back
						// beside the gray byte.
						dstAlpha = (byte)((int)srcAlpha + (int)dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
						previousFilter[firstValues + 2 * i] = dstGray;
						previousFilter[firstValues + 2 * i + 1] = dstAlpha;
					}
				}
			}
		}
		/// <summary>
		/// Single-color version for gray-alpha destinations, with gray in the low byte of nextPath
		/// and alpha in the next byte.
		/// </summary>
		internal override void IncreaseTreeNode(byte[] previousFilter, int firstValues, int lockHandle, int nextPath, byte[] childManager, int variableDisposed)
		{
			byte srcGray = (byte)(nextPath & 255);
			for (int i = 0; i < lockHandle; i++)
			{
				if (childManager[variableDisposed + i] != 0)
				{
					byte srcAlpha = (byte)(nextPath >> 8 & 255);
					if (childManager[variableDisposed + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * childManager[variableDisposed + i] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						int srcGrayPre = (int)(srcGray * srcAlpha + 255 >> 8);
						byte dstGray = previousFilter[firstValues + 2 * i];
						byte dstAlpha = previousFilter[firstValues + 2 * i + 1];
						int dstGrayPre = (int)(dstGray * dstAlpha + 255 >> 8);
						int invDstAlpha = 255 - (int)dstAlpha;
						int invSrcAlpha = 255 - (int)srcAlpha;
						dstGray = (byte)(Math.Max(srcGrayPre * dstAlpha, dstGrayPre * srcAlpha) + srcGrayPre * invDstAlpha + dstGrayPre * invSrcAlpha + 255 >> 8);
						dstAlpha = (byte)((int)srcAlpha + (int)dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
						previousFilter[firstValues + 2 * i] = dstGray;
						previousFilter[firstValues + 2 * i + 1] = dstAlpha;
					}
				}
			}
		}
	}
}
