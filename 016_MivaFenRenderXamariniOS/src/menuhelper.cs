/*
 * Blends source pixels into a destination buffer with a lighten-style rule: each channel takes the
 * larger of the two cross products (source colour times destination alpha, destination colour
 * times source alpha), plus the share each side leaves uncovered. Each blend method walks
 * fontPosition pixels from a destination offset and reads an 8-bit coverage byte per pixel that
 * skips the pixel, uses the source alpha as is, or scales it. Overloads come in pairs: one reads a
 * source colour per pixel from an array, the other spreads one packed colour int across the run.
 * The pairs differ only in pixel layout, and the class keeps no state, so calls can come in any
 * order.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Holds no fields; all ten overrides repeat the same premultiply, blend and unpremultiply
	/// arithmetic, so a rounding change made in one has to be made in the rest to keep the layouts
	/// consistent.
	/// </summary>
	internal class MenuHelper : TemplateStream
	{
		/// <summary>
		/// Nothing to set up, since every method works only on the arrays and offsets passed to it.
		/// </summary>
		public MenuHelper()
			: base()
		{ }

		/// <summary>
		/// Destination and source are int arrays of packed pixels with alpha in the top byte and
		/// the other three channels below it; destination pixels start at idLength, source pixels
		/// at childWrapper, mask bytes at keywordsMap, all advancing one element per pixel.
		/// </summary>
		internal override void ToggleControl(int[] messageHandle, int idLength, int fontPosition, int[] previousCancel, int childWrapper, byte[] wrapperAvailable, int keywordsMap)
		{
			int index = 0;
			while (index < fontPosition)
			{
				// A zero coverage byte leaves the destination pixel untouched and does not read
				// the source.
				if (wrapperAvailable[keywordsMap + index] != 0)
				{
					uint pixel = (uint)previousCancel[childWrapper + index];
					byte srcAlpha = (byte)(pixel >> 24 & 255u);
					byte srcRed = (byte)(pixel >> 16 & 255u);
					byte srcGreen = (byte)(pixel >> 8 & 255u);
					byte srcBlue = (byte)(pixel & 255u);
					// Partial coverage scales source alpha by roughly mask/255; for example alpha
					// 200 with mask 128 gives (25600 + 255) >> 8 = 100, while a mask of 255 skips
					// the multiply so full alpha stays exact.
					if (wrapperAvailable[keywordsMap + index] < 255)
					{
						srcAlpha = (byte)(((int)srcAlpha * (int)wrapperAvailable[keywordsMap + index] + 255) >> 8);
					}
					// A fully transparent source changes nothing, and skipping it here also keeps
					// the later divisions by the result alpha away from zero.
					if (srcAlpha != 0)
					{
						// Premultiplies with (c * a + 255) >> 8 as an approximation of c * a /
						// 255; 255 * 255 gives (65025 + 255) >> 8 = 255 and 0 gives 0, so both
						// ends stay exact.
						byte srcRedPre = (byte)(((int)srcRed * (int)srcAlpha + 255) >> 8);
						byte srcGreenPre = (byte)(((int)srcGreen * (int)srcAlpha + 255) >> 8);
						byte srcBluePre = (byte)(((int)srcBlue * (int)srcAlpha + 255) >> 8);
						pixel = (uint)messageHandle[idLength + index];
						byte dstAlpha = (byte)(pixel >> 24 & 255u);
						byte dstRed = (byte)(pixel >> 16 & 255u);
						byte dstGreen = (byte)(pixel >> 8 & 255u);
						byte dstBlue = (byte)(pixel & 255u);
						byte dstRedPre = (byte)(((int)dstRed * (int)dstAlpha + 255) >> 8);
						byte dstGreenPre = (byte)(((int)dstGreen * (int)dstAlpha + 255) >> 8);
						byte dstBluePre = (byte)(((int)dstBlue * (int)dstAlpha + 255) >> 8);
						// Inverse alphas weight the parts of each layer the other one does not
						// cover.
						byte dstInvAlpha = (byte)(255 - dstAlpha);
						byte srcInvAlpha = (byte)(255 - srcAlpha);
						// Computes max(Sc*Da, Dc*Sa) + Sc*(255-Da) + Dc*(255-Sa) on premultiplied
						// values, then >> 8; with both pixels opaque, source red 200 and
						// destination red 100 premultiply to 200 and 100, the inverse terms
						// vanish, and max(51000, 25500) + 255 >> 8 gives 200.
						dstRed = (byte)((int)(Math.Max((int)srcRedPre * (int)dstAlpha, (int)dstRedPre * (int)srcAlpha) + srcRedPre * dstInvAlpha + dstRedPre * srcInvAlpha + 255) >> 8);
						dstGreen = (byte)((int)(Math.Max((int)srcGreenPre * (int)dstAlpha, (int)dstGreenPre * (int)srcAlpha) + srcGreenPre * dstInvAlpha + dstGreenPre * srcInvAlpha + 255) >> 8);
						dstBlue = (byte)((int)(Math.Max((int)srcBluePre * (int)dstAlpha, (int)dstBluePre * (int)srcAlpha) + srcBluePre * dstInvAlpha + dstBluePre * srcInvAlpha + 255) >> 8);
						// Result alpha is Sa + Da - Sa*Da/255, rounded; Sa 128 over Da 255 gives
						// 383 - 128 = 255, and Sa 100 over Da 0 gives 100, so the result is never
						// below the nonzero source alpha.
						dstAlpha = (byte)((int)srcAlpha + dstAlpha - ((int)(srcAlpha * dstAlpha + 255) >> 8));
						// Converts back to straight colour with rounding by adding half the alpha
						// before dividing, clamped at 255; a premultiplied 100 at alpha 200 gives
						// (25500 + 100) / 200 = 128.
						dstRed = (byte)Math.Min(255, (dstRed * 255 + dstAlpha / 2) / dstAlpha);
						dstGreen = (byte)Math.Min(255, (dstGreen * 255 + dstAlpha / 2) / dstAlpha);
						dstBlue = (byte)Math.Min(255, (dstBlue * 255 + dstAlpha / 2) / dstAlpha);
						// Repacks the channels into one int; an alpha of 128 or more sets the sign
						// bit, which only changes how the int prints, not its bits.
						messageHandle[idLength + index] = (int)((int)dstAlpha << 24) + ((int)dstRed << 16) + ((int)dstGreen << 8) + (int)dstBlue;
					}
				}
				index++;
			}
		}

		/// <summary>
		/// Blends one packed colour (alpha in the top byte) over fontPosition destination ints
		/// starting at idLength, with coverage bytes read from childWrapper starting at
		/// wrapperAvailable.
		/// </summary>
		internal override void ToggleControl(int[] messageHandle, int idLength, int fontPosition, int previousCancel, byte[] childWrapper, int wrapperAvailable)
		{
			// Colour channels are fixed for the whole run, so they are unpacked once before the
			// loop.
			byte srcRed = (byte)((uint)(previousCancel >> 16) & 255u);
			byte srcGreen = (byte)((uint)(previousCancel >> 8) & 255u);
			byte srcBlue = (byte)((uint)previousCancel & 255u);
			for (int i = 0; i < fontPosition; i++)
			{
				if (childWrapper[wrapperAvailable + i] != 0)
				{
					// Alpha is re-read from the colour on each pixel because the coverage scaling
					// below overwrites it for the current pixel.
					byte srcAlpha = (byte)((uint)(previousCancel >> 24) & 255u);
					if (childWrapper[wrapperAvailable + i] < 255)
					{
						srcAlpha = (byte)(((int)srcAlpha * (int)childWrapper[wrapperAvailable + i] + 255) >> 8);
					}
					if (srcAlpha != 0)
					{
						byte srcRedPre = (byte)(((int)srcRed * (int)srcAlpha + 255) >> 8);
						byte srcGreenPre = (byte)(((int)srcGreen * (int)srcAlpha + 255) >> 8);
						byte srcBluePre = (byte)(((int)srcBlue * (int)srcAlpha + 255) >> 8);
						uint pixel = (uint)messageHandle[idLength + i];
						byte dstAlpha = (byte)(pixel >> 24 & 255u);
						byte dstRed = (byte)(pixel >> 16 & 255u);
						byte dstGreen = (byte)(pixel >> 8 & 255u);
						byte dstBlue = (byte)(pixel & 255u);
						byte dstRedPre = (byte)(((int)dstRed * (int)dstAlpha + 255) >> 8);
						byte dstGreenPre = (byte)(((int)dstGreen * (int)dstAlpha + 255) >> 8);
						byte dstBluePre = (byte)(((int)dstBlue * (int)dstAlpha + 255) >> 8);
						byte dstInvAlpha = (byte)(255 - dstAlpha);
						byte srcInvAlpha = (byte)(255 - srcAlpha);
						dstRed = (byte)((int)(Math.Max((int)srcRedPre * (int)dstAlpha, (int)dstRedPre * (int)srcAlpha) + srcRedPre * dstInvAlpha + dstRedPre * srcInvAlpha + 255) >> 8);
						dstGreen = (byte)((int)(Math.Max((int)srcGreenPre * (int)dstAlpha, (int)dstGreenPre * (int)srcAlpha) + srcGreenPre * dstInvAlpha + dstGreenPre * srcInvAlpha + 255) >> 8);
						dstBlue = (byte)((int)(Math.Max((int)srcBluePre * (int)dstAlpha, (int)dstBluePre * (int)srcAlpha) + srcBluePre * dstInvAlpha + dstBluePre * srcInvAlpha + 255) >> 8);
						dstAlpha = (byte)((int)srcAlpha + dstAlpha - ((int)(srcAlpha * dstAlpha + 255) >> 8));
						dstRed = (byte)Math.Min(255, (dstRed * 255 + dstAlpha / 2) / dstAlpha);
						dstGreen = (byte)Math.Min(255, (dstGreen * 255 + dstAlpha / 2) / dstAlpha);
						dstBlue = (byte)Math.Min(255, (dstBlue * 255 + dstAlpha / 2) / dstAlpha);
						messageHandle[idLength + i] = (int)((int)dstAlpha << 24) + ((int)dstRed << 16) + ((int)dstGreen << 8) + (int)dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// Byte-array version of the per-pixel blend: each pixel is four bytes with the three
		/// colour channels first and alpha fourth, so source and destination offsets step by 4 per
		/// pixel while the mask still steps by 1.
		/// </summary>
		internal override void ToggleControl(byte[] messageHandle, int idLength, int fontPosition, byte[] previousCancel, int childWrapper, byte[] wrapperAvailable, int keywordsMap)
		{
			int index = 0;
			while (index < fontPosition)
			{
				if (wrapperAvailable[keywordsMap + index] != 0)
				{
					byte srcRed = previousCancel[childWrapper + 4 * index];
					byte srcGreen = previousCancel[childWrapper + 4 * index + 1];
					byte srcBlue = previousCancel[childWrapper + 4 * index + 2];
					byte srcAlpha = previousCancel[childWrapper + 4 * index + 3];
					if (wrapperAvailable[keywordsMap + index] < 255)
					{
						srcAlpha = (byte)(((int)srcAlpha * (int)wrapperAvailable[keywordsMap + index] + 255) >> 8);
					}
					if (srcAlpha != 0)
					{
						byte srcRedPre = (byte)(((int)srcRed * (int)srcAlpha + 255) >> 8);
						byte srcGreenPre = (byte)(((int)srcGreen * (int)srcAlpha + 255) >> 8);
						byte srcBluePre = (byte)(((int)srcBlue * (int)srcAlpha + 255) >> 8);
						// The destination is read in the same four-byte layout as the source, and
						// the blended pixel is written back in that layout, with alpha last.
						byte dstRed = messageHandle[idLength + 4 * index];
						byte dstGreen = messageHandle[idLength + 4 * index + 1];
						byte dstBlue = messageHandle[idLength + 4 * index + 2];
						byte dstAlpha = messageHandle[idLength + 4 * index + 3];
						byte dstRedPre = (byte)(((int)dstRed * (int)dstAlpha + 255) >> 8);
						byte dstGreenPre = (byte)(((int)dstGreen * (int)dstAlpha + 255) >> 8);
						byte dstBluePre = (byte)(((int)dstBlue * (int)dstAlpha + 255) >> 8);
						byte dstInvAlpha = (byte)(255 - dstAlpha);
						byte srcInvAlpha = (byte)(255 - srcAlpha);
						dstRed = (byte)((int)(Math.Max((int)srcRedPre * (int)dstAlpha, (int)dstRedPre * (int)srcAlpha) + srcRedPre * dstInvAlpha + dstRedPre * srcInvAlpha + 255) >> 8);
						dstGreen = (byte)((int)(Math.Max((int)srcGreenPre * (int)dstAlpha, (int)dstGreenPre * (int)srcAlpha) + srcGreenPre * dstInvAlpha + dstGreenPre * srcInvAlpha + 255) >> 8);
						dstBlue = (byte)((int)(Math.Max((int)srcBluePre * (int)dstAlpha, (int)dstBluePre * (int)srcAlpha) + srcBluePre * dstInvAlpha + dstBluePre * srcInvAlpha + 255) >> 8);
						// As in the packed-int version, this alpha is at least srcAlpha, so it is
						// nonzero for the three divisions that follow.
						dstAlpha = (byte)((int)srcAlpha + dstAlpha - ((int)(srcAlpha * dstAlpha + 255) >> 8));
						dstRed = (byte)Math.Min(255, (dstRed * 255 + dstAlpha / 2) / dstAlpha);
						dstGreen = (byte)Math.Min(255, (dstGreen * 255 + dstAlpha / 2) / dstAlpha);
						dstBlue = (byte)Math.Min(255, (dstBlue * 255 + dstAlpha / 2) / dstAlpha);
						messageHandle[idLength + 4 * index] = dstRed;
						messageHandle[idLength + 4 * index + 1] = dstGreen;
						messageHandle[idLength + 4 * index + 2] = dstBlue;
						messageHandle[idLength + 4 * index + 3] = dstAlpha;
					}
				}
				index++;
			}
		}

		/// <summary>
		/// Blends one packed colour with alpha in the top byte into a four-byte-per-pixel
		/// destination, with alpha stored in the fourth byte of each pixel.
		/// </summary>
		internal override void ToggleControl(byte[] messageHandle, int idLength, int fontPosition, int previousCancel, byte[] childWrapper, int wrapperAvailable)
		{
			byte srcRed = (byte)((uint)(previousCancel >> 16) & 255u);
			byte srcGreen = (byte)((uint)(previousCancel >> 8) & 255u);
			byte srcBlue = (byte)((uint)previousCancel & 255u);
			for (int i = 0; i < fontPosition; i++)
			{
				if (childWrapper[wrapperAvailable + i] != 0)
				{
					// Reset per pixel because the coverage scaling below writes into this same
					// variable.
					byte srcAlpha = (byte)((uint)(previousCancel >> 24) & 255u);
					if (childWrapper[wrapperAvailable + i] < 255)
					{
						srcAlpha = (byte)(((int)srcAlpha * (int)childWrapper[wrapperAvailable + i] + 255) >> 8);
					}
					if (srcAlpha != 0)
					{
						byte srcRedPre = (byte)(((int)srcRed * (int)srcAlpha + 255) >> 8);
						byte srcGreenPre = (byte)(((int)srcGreen * (int)srcAlpha + 255) >> 8);
						byte srcBluePre = (byte)(((int)srcBlue * (int)srcAlpha + 255) >> 8);
						byte dstRed = messageHandle[idLength + 4 * i];
						byte dstGreen = messageHandle[idLength + 4 * i + 1];
						byte dstBlue = messageHandle[idLength + 4 * i + 2];
						byte dstAlpha = messageHandle[idLength + 4 * i + 3];
						byte dstRedPre = (byte)(((int)dstRed * (int)dstAlpha + 255) >> 8);
						byte dstGreenPre = (byte)(((int)dstGreen * (int)dstAlpha + 255) >> 8);
						byte dstBluePre = (byte)(((int)dstBlue * (int)dstAlpha + 255) >> 8);
						byte dstInvAlpha = (byte)(255 - dstAlpha);
						byte srcInvAlpha = (byte)(255 - srcAlpha);
						dstRed = (byte)((int)(Math.Max((int)srcRedPre * (int)dstAlpha, (int)dstRedPre * (int)srcAlpha) + srcRedPre * dstInvAlpha + dstRedPre * srcInvAlpha + 255) >> 8);
						dstGreen = (byte)((int)(Math.Max((int)srcGreenPre * (int)dstAlpha, (int)dstGreenPre * (int)srcAlpha) + srcGreenPre * dstInvAlpha + dstGreenPre * srcInvAlpha + 255) >> 8);
						dstBlue = (byte)((int)(Math.Max((int)srcBluePre * (int)dstAlpha, (int)dstBluePre * (int)srcAlpha) + srcBluePre * dstInvAlpha + dstBluePre * srcInvAlpha + 255) >> 8);
						dstAlpha = (byte)((int)srcAlpha + dstAlpha - ((int)(srcAlpha * dstAlpha + 255) >> 8));
						dstRed = (byte)Math.Min(255, (dstRed * 255 + dstAlpha / 2) / dstAlpha);
						dstGreen = (byte)Math.Min(255, (dstGreen * 255 + dstAlpha / 2) / dstAlpha);
						dstBlue = (byte)Math.Min(255, (dstBlue * 255 + dstAlpha / 2) / dstAlpha);
						messageHandle[idLength + 4 * i] = dstRed;
						messageHandle[idLength + 4 * i + 1] = dstGreen;
						messageHandle[idLength + 4 * i + 2] = dstBlue;
						messageHandle[idLength + 4 * i + 3] = dstAlpha;
					}
				}
			}
		}

		/// <summary>
		/// The destination has three bytes per pixel and no alpha channel, so it is treated as
		/// fully opaque; the source is four bytes per pixel with alpha fourth.
		/// </summary>
		internal override void BuildXmlFile(byte[] messageHandle, int idLength, int fontPosition, byte[] previousCancel, int childWrapper, byte[] wrapperAvailable, int keywordsMap)
		{
			// With destination alpha fixed at 255, dstInvAlpha is always 0, so the source-only
			// term drops out, and the result alpha would stay 255; that is why no alpha is
			// computed or written and no unpremultiply step is needed.
			byte dstAlpha = byte.MaxValue;
			int index = 0;
			while (index < fontPosition)
			{
				if (wrapperAvailable[keywordsMap + index] != 0)
				{
					byte srcRed = previousCancel[childWrapper + 4 * index];
					byte srcGreen = previousCancel[childWrapper + 4 * index + 1];
					byte srcBlue = previousCancel[childWrapper + 4 * index + 2];
					byte srcAlpha = previousCancel[childWrapper + 4 * index + 3];
					if (wrapperAvailable[keywordsMap + index] < 255)
					{
						srcAlpha = (byte)(((int)srcAlpha * (int)wrapperAvailable[keywordsMap + index] + 255) >> 8);
					}
					if (srcAlpha != 0)
					{
						byte srcRedPre = (byte)(((int)srcRed * (int)srcAlpha + 255) >> 8);
						byte srcGreenPre = (byte)(((int)srcGreen * (int)srcAlpha + 255) >> 8);
						byte srcBluePre = (byte)(((int)srcBlue * (int)srcAlpha + 255) >> 8);
						// Destination offsets step by 3 per pixel while source offsets step by 4
						// and mask offsets by 1.
						byte dstRed = messageHandle[idLength + 3 * index];
						byte dstGreen = messageHandle[idLength + 3 * index + 1];
						byte dstBlue = messageHandle[idLength + 3 * index + 2];
						byte dstRedPre = (byte)(((int)dstRed * (int)dstAlpha + 255) >> 8);
						byte dstGreenPre = (byte)(((int)dstGreen * (int)dstAlpha + 255) >> 8);
						byte dstBluePre = (byte)(((int)dstBlue * (int)dstAlpha + 255) >> 8);
						byte dstInvAlpha = (byte)(255 - dstAlpha);
						byte srcInvAlpha = (byte)(255 - srcAlpha);
						// With a black source at alpha 128 over a destination red of 200: source
						// premultiplies to 0, destination to 200, max(0, 200*128 = 25600) + 0 +
						// 200*127 = 51000, plus 255, >> 8 gives 200, so the darker source leaves
						// the destination unchanged.
						dstRed = (byte)((int)(Math.Max((int)srcRedPre * (int)dstAlpha, (int)dstRedPre * (int)srcAlpha) + srcRedPre * dstInvAlpha + dstRedPre * srcInvAlpha + 255) >> 8);
						dstGreen = (byte)((int)(Math.Max((int)srcGreenPre * (int)dstAlpha, (int)dstGreenPre * (int)srcAlpha) + srcGreenPre * dstInvAlpha + dstGreenPre * srcInvAlpha + 255) >> 8);
						dstBlue = (byte)((int)(Math.Max((int)srcBluePre * (int)dstAlpha, (int)dstBluePre * (int)srcAlpha) + srcBluePre * dstInvAlpha + dstBluePre * srcInvAlpha + 255) >> 8);
						messageHandle[idLength + 3 * index] = dstRed;
						messageHandle[idLength + 3 * index + 1] = dstGreen;
						messageHandle[idLength + 3 * index + 2] = dstBlue;
					}
				}
				index++;
			}
		}

		/// <summary>
		/// Solid-colour version for the opaque three-byte destination; the colour int carries alpha
		/// in its top byte even though the destination stores none.
		/// </summary>
		internal override void BuildXmlFile(byte[] messageHandle, int idLength, int fontPosition, int previousCancel, byte[] childWrapper, int wrapperAvailable)
		{
			byte dstAlpha = byte.MaxValue;
			byte srcRed = (byte)((uint)(previousCancel >> 16) & 255u);
			byte srcGreen = (byte)((uint)(previousCancel >> 8) & 255u);
			byte srcBlue = (byte)((uint)previousCancel & 255u);
			for (int i = 0; i < fontPosition; i++)
			{
				if (childWrapper[wrapperAvailable + i] != 0)
				{
					// Reset each pixel because the coverage scaling overwrites this variable for
					// the current pixel.
					byte srcAlpha = (byte)((uint)(previousCancel >> 24) & 255u);
					if (childWrapper[wrapperAvailable + i] < 255)
					{
						srcAlpha = (byte)(((int)srcAlpha * (int)childWrapper[wrapperAvailable + i] + 255) >> 8);
					}
					if (srcAlpha != 0)
					{
						byte srcRedPre = (byte)(((int)srcRed * (int)srcAlpha + 255) >> 8);
						byte srcGreenPre = (byte)(((int)srcGreen * (int)srcAlpha + 255) >> 8);
						byte srcBluePre = (byte)(((int)srcBlue * (int)srcAlpha + 255) >> 8);
						byte dstRed = messageHandle[idLength + 3 * i];
						byte dstGreen = messageHandle[idLength + 3 * i + 1];
						byte dstBlue = messageHandle[idLength + 3 * i + 2];
						byte dstRedPre = (byte)(((int)dstRed * (int)dstAlpha + 255) >> 8);
						byte dstGreenPre = (byte)(((int)dstGreen * (int)dstAlpha + 255) >> 8);
						byte dstBluePre = (byte)(((int)dstBlue * (int)dstAlpha + 255) >> 8);
						byte dstInvAlpha = (byte)(255 - dstAlpha);
						byte srcInvAlpha = (byte)(255 - srcAlpha);
						dstRed = (byte)((int)(Math.Max((int)srcRedPre * (int)dstAlpha, (int)dstRedPre * (int)srcAlpha) + srcRedPre * dstInvAlpha + dstRedPre * srcInvAlpha + 255) >> 8);
						dstGreen = (byte)((int)(Math.Max((int)srcGreenPre * (int)dstAlpha, (int)dstGreenPre * (int)srcAlpha) + srcGreenPre * dstInvAlpha + dstGreenPre * srcInvAlpha + 255) >> 8);
						dstBlue = (byte)((int)(Math.Max((int)srcBluePre * (int)dstAlpha, (int)dstBluePre * (int)srcAlpha) + srcBluePre * dstInvAlpha + dstBluePre * srcInvAlpha + 255) >> 8);
						messageHandle[idLength + 3 * i] = dstRed;
						messageHandle[idLength + 3 * i + 1] = dstGreen;
						messageHandle[idLength + 3 * i + 2] = dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// Blends gray-plus-alpha source pairs (two bytes per pixel, gray first) into a
		/// one-byte-per-pixel gray destination that is treated as opaque.
		/// </summary>
		internal override void AddConnection(byte[] messageHandle, int idLength, int fontPosition, byte[] previousCancel, int childWrapper, byte[] wrapperAvailable, int keywordsMap)
		{
			// Fixed at 255 for the same reason as in the three-byte version: the destination has
			// no alpha to update, so the result is written as gray without an unpremultiply step.
			byte dstAlpha = byte.MaxValue;
			int index = 0;
			while (index < fontPosition)
			{
				if (wrapperAvailable[keywordsMap + index] != 0)
				{
					// Source offsets step by 2 per pixel, while destination and mask offsets step
					// by 1.
					byte srcGray = previousCancel[childWrapper + 2 * index];
					byte srcAlpha = previousCancel[childWrapper + 2 * index + 1];
					if (wrapperAvailable[keywordsMap + index] < 255)
					{
						srcAlpha = (byte)(((int)srcAlpha * (int)wrapperAvailable[keywordsMap + index] + 255) >> 8);
					}
					if (srcAlpha != 0)
					{
						byte srcGrayPre = (byte)(((int)srcGray * (int)srcAlpha + 255) >> 8);
						byte dstGray = messageHandle[idLength + index];
						byte dstGrayPre = (byte)(((int)dstGray * (int)dstAlpha + 255) >> 8);
						byte dstInvAlpha = (byte)(255 - dstAlpha);
						byte srcInvAlpha = (byte)(255 - srcAlpha);
						// Same lighten rule on a single channel; with dstInvAlpha 0 it reduces to
						// max(Sg*255, Dg*Sa) + Dg*(255-Sa), then >> 8.
						dstGray = (byte)((int)(Math.Max((int)srcGrayPre * (int)dstAlpha, (int)dstGrayPre * (int)srcAlpha) + srcGrayPre * dstInvAlpha + dstGrayPre * srcInvAlpha + 255) >> 8);
						messageHandle[idLength + index] = dstGray;
					}
				}
				index++;
			}
		}

		/// <summary>
		/// Solid version for the opaque gray destination: the colour int holds gray in its low byte
		/// and alpha in bits 8 to 15; higher bits are not read.
		/// </summary>
		internal override void AddConnection(byte[] messageHandle, int idLength, int fontPosition, int previousCancel, byte[] childWrapper, int wrapperAvailable)
		{
			byte dstAlpha = byte.MaxValue;
			byte srcGray = (byte)((uint)previousCancel & 255u);
			for (int i = 0; i < fontPosition; i++)
			{
				if (childWrapper[wrapperAvailable + i] != 0)
				{
					// Taken fresh on each pixel because the coverage scaling below overwrites it.
					byte srcAlpha = (byte)((uint)(previousCancel >> 8) & 255u);
					if (childWrapper[wrapperAvailable + i] < 255)
					{
						srcAlpha = (byte)(((int)srcAlpha * (int)childWrapper[wrapperAvailable + i] + 255) >> 8);
					}
					if (srcAlpha != 0)
					{
						byte srcGrayPre = (byte)(((int)srcGray * (int)srcAlpha + 255) >> 8);
						byte dstGray = messageHandle[idLength + i];
						byte dstGrayPre = (byte)(((int)dstGray * (int)dstAlpha + 255) >> 8);
						byte dstInvAlpha = (byte)(255 - dstAlpha);
						byte srcInvAlpha = (byte)(255 - srcAlpha);
						dstGray = (byte)((int)(Math.Max((int)srcGrayPre * (int)dstAlpha, (int)dstGrayPre * (int)srcAlpha) + srcGrayPre * dstInvAlpha + dstGrayPre * srcInvAlpha + 255) >> 8);
						messageHandle[idLength + i] = dstGray;
					}
				}
			}
		}

		/// <summary>
		/// Gray-plus-alpha on both sides, two bytes per pixel with gray first; unlike the
		/// opaque-gray overloads, this one updates the destination alpha and converts gray back to
		/// straight form.
		/// </summary>
		internal override void ViewProject(byte[] messageHandle, int idLength, int fontPosition, byte[] previousCancel, int childWrapper, byte[] wrapperAvailable, int keywordsMap)
		{
			int index = 0;
			while (index < fontPosition)
			{
				if (wrapperAvailable[keywordsMap + index] != 0)
				{
					byte srcGray = previousCancel[childWrapper + 2 * index];
					byte srcAlpha = previousCancel[childWrapper + 2 * index + 1];
					if (wrapperAvailable[keywordsMap + index] < 255)
					{
						srcAlpha = (byte)(((int)srcAlpha * (int)wrapperAvailable[keywordsMap + index] + 255) >> 8);
					}
					if (srcAlpha != 0)
					{
						byte srcGrayPre = (byte)(((int)srcGray * (int)srcAlpha + 255) >> 8);
						// Destination and source offsets both step by 2 per pixel while mask
						// offsets step by 1.
						byte dstGray = messageHandle[idLength + 2 * index];
						byte dstAlpha = messageHandle[idLength + 2 * index + 1];
						byte dstGrayPre = (byte)(((int)dstGray * (int)dstAlpha + 255) >> 8);
						byte dstInvAlpha = (byte)(255 - dstAlpha);
						byte srcInvAlpha = (byte)(255 - srcAlpha);
						dstGray = (byte)((int)(Math.Max((int)srcGrayPre * (int)dstAlpha, (int)dstGrayPre * (int)srcAlpha) + srcGrayPre * dstInvAlpha + dstGrayPre * srcInvAlpha + 255) >> 8);
						// The combined alpha is at least srcAlpha, which the guard above keeps
						// nonzero, so the division on the next line cannot be by zero.
						dstAlpha = (byte)((int)srcAlpha + dstAlpha - ((int)(srcAlpha * dstAlpha + 255) >> 8));
						// Rounds by adding half the alpha before dividing, and clamps at 255 in
						// case rounding in the earlier steps pushes the quotient past the byte
						// range.
						dstGray = (byte)Math.Min(255, (dstGray * 255 + dstAlpha / 2) / dstAlpha);
						messageHandle[idLength + 2 * index] = dstGray;
						messageHandle[idLength + 2 * index + 1] = dstAlpha;
					}
				}
				index++;
			}
		}

		/// <summary>
		/// Solid gray-plus-alpha version: the colour int holds gray in its low byte and alpha in
		/// bits 8 to 15, blended into two-byte destination pixels starting at idLength.
		/// </summary>
		internal override void ViewProject(byte[] messageHandle, int idLength, int fontPosition, int previousCancel, byte[] childWrapper, int wrapperAvailable)
		{
			byte srcGray = (byte)((uint)previousCancel & 255u);
			for (int i = 0; i < fontPosition; i++)
			{
				if (childWrapper[wrapperAvailable + i] != 0)
				{
					// Reset per pixel because the coverage scaling writes the scaled value back
					// into this variable.
					byte srcAlpha = (byte)((uint)(previousCancel >> 8) & 255u);
					if (childWrapper[wrapperAvailable + i] < 255)
					{
						srcAlpha = (byte)(((int)srcAlpha * (int)childWrapper[wrapperAvailable + i] + 255) >> 8);
					}
					if (srcAlpha != 0)
					{
						byte srcGrayPre = (byte)(((int)srcGray * (int)srcAlpha + 255) >> 8);
						byte dstGray = messageHandle[idLength + 2 * i];
						byte dstAlpha = messageHandle[idLength + 2 * i + 1];
						byte dstGrayPre = (byte)(((int)dstGray * (int)dstAlpha + 255) >> 8);
						byte dstInvAlpha = (byte)(255 - dstAlpha);
						byte srcInvAlpha = (byte)(255 - srcAlpha);
						dstGray = (byte)((int)(Math.Max((int)srcGrayPre * (int)dstAlpha, (int)dstGrayPre * (int)srcAlpha) + srcGrayPre * dstInvAlpha + dstGrayPre * srcInvAlpha + 255) >> 8);
						// Same union of alphas as in the colour overloads; Sa 100 over Da 0 yields
						// 100, so the gray below is divided by 100 rather than by zero.
						dstAlpha = (byte)((int)srcAlpha + dstAlpha - ((int)(srcAlpha * dstAlpha + 255) >> 8));
						dstGray = (byte)Math.Min(255, (dstGray * 255 + dstAlpha / 2) / dstAlpha);
						messageHandle[idLength + 2 * i] = dstGray;
						messageHandle[idLength + 2 * i + 1] = dstAlpha;
					}
				}
			}
		}
	}
}
