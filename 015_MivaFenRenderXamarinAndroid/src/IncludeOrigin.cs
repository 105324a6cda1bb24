/*
 * Composites source pixels onto a destination span, using a per-pixel coverage mask to skip or
 * weaken each pixel, with the Lighten blend in premultiplied form. Each channel becomes max(Sp·Da,
 * Dp·Sa) + Sp·(255−Da) + Dp·(255−Sa), scaled back by about 1/255, and alpha becomes Sa + Da −
 * Sa·Da/255. ToolbarStack keeps no state, and every override of ServerScope applies that same
 * formula. The overrides differ only in pixel layout (packed ARGB ints, RGBA bytes, RGB bytes,
 * gray+alpha pairs, lone gray bytes) and in whether the source is an array or one constant colour.
 * The delegates and enum after it declare callback shapes and named constants used elsewhere.
 */
namespace MivaFen.Render.Xamarin.Android
{
	using System;
	using Core.Cos;
	using Rendering;
	using Rendering.Core;
	using Graphics;

	/// <summary>
	/// Has no fields and an empty constructor, so each blend call depends only on its arguments.
	/// </summary>
	internal class ToolbarStack : ServerScope
	{
		public ToolbarStack()
		{ 

		}

		/// <summary>
		/// Blends count packed ARGB ints from src into dest. Both arrays and the one-byte-per-pixel
		/// mask advance together from their offsets. A pixel whose mask byte is 0, or whose
		/// effective source alpha is 0, is left exactly as it was.
		/// </summary>
		internal override void FormatComponent(int[] dest, int destOffset, int count, int[] src, int srcOffset, 
			byte[] mask, int maskOffset)
		{
			byte destAlpha, destRedPre, destGreenPre, destBluePre, destRed, destGreen, destBlue,
				srcRedPre, srcGreenPre, srcBluePre;

			for (int i = 0; i < count; ++i)
			{
				if (mask[maskOffset + i] != 0)
				{
					// Alpha sits in bits 24–31, red in 16–23, green in 8–15 and blue in 0–7;
					// masking with 0xff strips the sign bits that the shift drags in when alpha is
					// 128 or more.
					byte srcAlpha = (byte)((src[srcOffset + i] >> 24) & 0xff);
					byte srcRed = (byte)((src[srcOffset + i] >> 16) & 0xff);
					byte srcGreen = (byte)((src[srcOffset + i] >> 8) & 0xff);
					byte srcBlue = (byte)((src[srcOffset + i] >> 0) & 0xff);
					// A mask of 255 keeps source alpha unchanged; smaller masks scale it, e.g.
					// alpha 200 with mask 128 gives (25600+255)>>8 = 100.
					if (mask[maskOffset + i] < 255)
						srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8);
					// Because of the +255 rounding, any nonzero alpha times a nonzero mask stays
					// at least 1, so this skip is taken only when the source alpha itself is 0.
					if (srcAlpha != 0)
					{
						// Adding 255 and shifting by 8 stands in for dividing by 255: 255·255
						// gives 65280>>8 = 255, and 0 stays 0, so both ends of the range are kept
						// exactly.
						srcRedPre = (byte)((srcRed * srcAlpha + 255) >> 8);
						srcGreenPre = (byte)((srcGreen * srcAlpha + 255) >> 8);
						srcBluePre = (byte)((srcBlue * srcAlpha + 255) >> 8);
						destAlpha = (byte)((dest[destOffset + i] >> 24) & 0xff);
						destRed = (byte)((dest[destOffset + i] >> 16) & 0xff);
						destGreen = (byte)((dest[destOffset + i] >> 8) & 0xff);
						destBlue = (byte)((dest[destOffset + i] >> 0) & 0xff);
						// The stored destination colour is not premultiplied, so it is multiplied
						// by its own alpha here before blending.
						destRedPre = (byte)((destAlpha * destRed + 255) >> 8);
						destGreenPre = (byte)((destAlpha * destGreen + 255) >> 8);
						destBluePre = (byte)((destAlpha * destBlue + 255) >> 8);
						// These are the 255 − alpha weights for the parts of each layer not
						// covered by the other.
						byte invDestAlpha = (byte)(255 - destAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						// Opaque-on-opaque keeps the lighter channel. Source 50 over destination
						// 200 gives Sp=50 and Dp=200, so max(12750, 51000) + 0 + 0 + 255 = 51255,
						// and 51255>>8 = 200.
						destRed = (byte)((Math.Max(srcRedPre * destAlpha, destRedPre * srcAlpha) + srcRedPre * invDestAlpha + destRedPre * invSrcAlpha + 255) >> 8);
						destGreen = (byte)((Math.Max(srcGreenPre * destAlpha, destGreenPre * srcAlpha) + srcGreenPre * invDestAlpha + destGreenPre * invSrcAlpha + 255) >> 8);
						destBlue = (byte)((Math.Max(srcBluePre * destAlpha, destBluePre * srcAlpha) + srcBluePre * invDestAlpha + destBluePre * invSrcAlpha + 255) >> 8);
						// Source-over alpha union, e.g. Sa=128 and Da=128 gives 128 + 128 −
						// ((16384+255)>>8 = 64) = 192.
						destAlpha = (byte)((srcAlpha + destAlpha - ((srcAlpha * destAlpha + 255) >> 8)));
						// Repacks the channels in the same bit positions they were read from.
						dest[destOffset + i] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
					}
				}
			}
		}

		/// <summary>
		/// Same blend as the array form, but every pixel uses one constant ARGB colour as its
		/// source, still weakened per pixel by the mask.
		/// </summary>
		internal override void FormatComponent(int[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destAlpha, destRedPre, destGreenPre, destBluePre, destRed, destGreen, destBlue;

			// The colour channels do not change from pixel to pixel, so they are pulled out once
			// before the loop.
			byte srcRed = (byte)((color >> 16) & 0xff);
			byte srcGreen = (byte)((color >> 8) & 0xff);
			byte srcBlue = (byte)((color >> 0) & 0xff);

			for (int i = 0; i < count; ++i)
			{
				if (mask[maskOffset + i] != 0)
				{
					// Reloaded for each pixel because the mask scaling below overwrites srcAlpha.
					byte srcAlpha = (byte)((color >> 24) & 0xff);

					if (mask[maskOffset + i] < 255)
						srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8);

					if (srcAlpha != 0)
					{
						byte srcRedPre = (byte)((srcRed * srcAlpha + 255) >> 8);
						byte srcGreenPre = (byte)((srcGreen * srcAlpha + 255) >> 8);
						byte srcBluePre = (byte)((srcBlue * srcAlpha + 255) >> 8);

						destAlpha = (byte)((dest[destOffset + i] >> 24) & 0xff);
						destRed = (byte)((dest[destOffset + i] >> 16) & 0xff);
						destGreen = (byte)((dest[destOffset + i] >> 8) & 0xff);
						destBlue = (byte)((dest[destOffset + i] >> 0) & 0xff);

						destRedPre = (byte)((destAlpha * destRed + 255) >> 8);
						destGreenPre = (byte)((destAlpha * destGreen + 255) >> 8);
						destBluePre = (byte)((destAlpha * destBlue + 255) >> 8);

						byte invDestAlpha = (byte)(255 - destAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						destRed = (byte)((Math.Max(srcRedPre * destAlpha, destRedPre * srcAlpha) + srcRedPre * invDestAlpha + destRedPre * invSrcAlpha + 255) >> 8);
						destGreen = (byte)((Math.Max(srcGreenPre * destAlpha, destGreenPre * srcAlpha) + srcGreenPre * invDestAlpha + destGreenPre * invSrcAlpha + 255) >> 8);
						destBlue = (byte)((Math.Max(srcBluePre * destAlpha, destBluePre * srcAlpha) + srcBluePre * invDestAlpha + destBluePre * invSrcAlpha + 255) >> 8);
						destAlpha = (byte)((srcAlpha + destAlpha - ((srcAlpha * destAlpha + 255) >> 8)));

						dest[destOffset + i] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + (destBlue);
					}
				}
			}
		}

		/// <summary>
		/// Byte-array form with 4 bytes per pixel in both src and dest but one mask byte per pixel,
		/// so each buffer must hold 4·count bytes past its offset.
		/// </summary>
		internal override void FormatComponent(byte[] dest, int destOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			byte destAlpha, destRedPre, destGreenPre, destBluePre, destRed, destGreen, destBlue, srcAlpha, srcRed, srcGreen, srcBlue,
				srcRedPre, srcGreenPre, srcBluePre;

			for (int i = 0; i < count; ++i)
			{
				if (mask[maskOffset + i] != 0)
				{
					// Bytes run red, green, blue, alpha, which is the opposite end for alpha
					// compared with the packed int layout where alpha is the top byte.
					srcRed = src[srcOffset + (4 * i) + 0];
					srcGreen = src[srcOffset + (4 * i) + 1];
					srcBlue = src[srcOffset + (4 * i) + 2];
					srcAlpha = src[srcOffset + (4 * i) + 3];

					if (mask[maskOffset + i] < 255)
						srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8);

					if (srcAlpha != 0)
					{
						srcRedPre = (byte)((srcRed * srcAlpha + 255) >> 8);
						srcGreenPre = (byte)((srcGreen * srcAlpha + 255) >> 8);
						srcBluePre = (byte)((srcBlue * srcAlpha + 255) >> 8);

						destRed = dest[destOffset + (4 * i) + 0];
						destGreen = dest[destOffset + (4 * i) + 1];
						destBlue = dest[destOffset + (4 * i) + 2];
						destAlpha = dest[destOffset + (4 * i) + 3];

						destRedPre = (byte) ((destRed*destAlpha + 255 ) >> 8);
						destGreenPre = (byte)((destGreen * destAlpha + 255) >> 8);
						destBluePre = (byte)((destBlue * destAlpha + 255) >> 8);

						byte invDestAlpha = (byte)(255 - destAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						destRed = (byte)((Math.Max(srcRedPre * destAlpha, destRedPre * srcAlpha) + srcRedPre * invDestAlpha + destRedPre * invSrcAlpha + 255) >> 8);
						destGreen = (byte)((Math.Max(srcGreenPre * destAlpha, destGreenPre * srcAlpha) + srcGreenPre * invDestAlpha + destGreenPre * invSrcAlpha + 255) >> 8);
						destBlue = (byte)((Math.Max(srcBluePre * destAlpha, destBluePre * srcAlpha) + srcBluePre * invDestAlpha + destBluePre * invSrcAlpha + 255) >> 8);
						destAlpha = (byte)((srcAlpha + destAlpha - ((srcAlpha * destAlpha + 255) >> 8)));

						dest[destOffset + (4 * i) + 0] = destRed;
						dest[destOffset + (4 * i) + 1] = destGreen;
						dest[destOffset + (4 * i) + 2] = destBlue;
						dest[destOffset + (4 * i) + 3] = destAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Writes a constant packed ARGB colour into an RGBA byte buffer, 4 bytes per pixel, under
		/// the same mask rules.
		/// </summary>
		internal override void FormatComponent(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destAlpha, destRedPre, destGreenPre, destBluePre, destRed, destGreen, destBlue;

			byte srcRed = (byte)((color >> 16) & 0xff);
			byte srcGreen = (byte)((color >> 8) & 0xff);
			byte srcBlue = (byte)((color >> 0) & 0xff);

			for (int i = 0; i < count; ++i)
			{
				if (mask[maskOffset + i] != 0)
				{
					byte srcAlpha = (byte)((color >> 24) & 0xff);

					if (mask[maskOffset + i] < 255)
						srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8);

					if (srcAlpha != 0)
					{
						byte srcRedPre = (byte)((srcRed * srcAlpha + 255) >> 8);
						byte srcGreenPre = (byte)((srcGreen * srcAlpha + 255) >> 8);
						byte srcBluePre = (byte)((srcBlue * srcAlpha + 255) >> 8);

						destRed = dest[destOffset + (4 * i) + 0];
						destGreen = dest[destOffset + (4 * i) + 1];
						destBlue = dest[destOffset + (4 * i) + 2];
						destAlpha = dest[destOffset + (4 * i) + 3];

						destRedPre = (byte)((destRed * destAlpha + 255) >> 8);
						destGreenPre = (byte)((destGreen * destAlpha + 255) >> 8);
						destBluePre = (byte)((destBlue * destAlpha + 255) >> 8);

						byte invDestAlpha = (byte)(255 - destAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						destRed = (byte)((Math.Max(srcRedPre * destAlpha, destRedPre * srcAlpha) + srcRedPre * invDestAlpha + destRedPre * invSrcAlpha + 255) >> 8);
						destGreen = (byte)((Math.Max(srcGreenPre * destAlpha, destGreenPre * srcAlpha) + srcGreenPre * invDestAlpha + destGreenPre * invSrcAlpha + 255) >> 8);
						destBlue = (byte)((Math.Max(srcBluePre * destAlpha, destBluePre * srcAlpha) + srcBluePre * invDestAlpha + destBluePre * invSrcAlpha + 255) >> 8);
						destAlpha = (byte)((srcAlpha + destAlpha - ((srcAlpha * destAlpha + 255) >> 8)));

						dest[destOffset + (4 * i) + 0] = destRed;
						dest[destOffset + (4 * i) + 1] = destGreen;
						dest[destOffset + (4 * i) + 2] = destBlue;
						dest[destOffset + (4 * i) + 3] = destAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Source is RGBA (4 bytes per pixel) while dest is RGB (3 bytes per pixel) with no alpha,
		/// so the destination is treated as fully opaque through the fixed destAlpha of 255.
		/// </summary>
		internal override void ListAspect(byte[] dest, int destOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			byte destAlpha = 255, destRedPre, destGreenPre, destBluePre, destRed, destGreen, destBlue, srcAlpha, srcRed, srcGreen, srcBlue,
				srcRedPre, srcGreenPre, srcBluePre;

			for (int i = 0; i < count; ++i)
			{
				if (mask[maskOffset + i] != 0)
				{
					srcRed = src[srcOffset + (4 * i) + 0];
					srcGreen = src[srcOffset + (4 * i) + 1];
					srcBlue = src[srcOffset + (4 * i) + 2];
					srcAlpha = src[srcOffset + (4 * i) + 3];

					if (mask[maskOffset + i] < 255)
						srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8);

					if (srcAlpha != 0)
					{
						srcRedPre = (byte)((srcRed * srcAlpha + 255) >> 8);
						srcGreenPre = (byte)((srcGreen * srcAlpha + 255) >> 8);
						srcBluePre = (byte)((srcBlue * srcAlpha + 255) >> 8);

						destRed = dest[destOffset + (3 * i) + 0];
						destGreen = dest[destOffset + (3 * i) + 1];
						destBlue = dest[destOffset + (3 * i) + 2];

						// With destAlpha 255 these stay equal to the stored channels, and
						// invDestAlpha below is 0, so the Sp·(255−Da) term drops out.
						destRedPre = (byte)((destRed * destAlpha + 255) >> 8);
						destGreenPre = (byte)((destGreen * destAlpha + 255) >> 8);
						destBluePre = (byte)((destBlue * destAlpha + 255) >> 8);

						byte invDestAlpha = (byte)(255 - destAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						// Reduces to max(Sp·255, Dp·Sa) + Dp·(255−Sa). Half-covered white over 100
						// gives Sp=128 and Dp=100, so 32640 + 12700 + 255 = 45595, and 45595>>8 =
						// 178.
						destRed = (byte)((Math.Max(srcRedPre * destAlpha, destRedPre * srcAlpha) + srcRedPre * invDestAlpha + destRedPre * invSrcAlpha + 255) >> 8);
						destGreen = (byte)((Math.Max(srcGreenPre * destAlpha, destGreenPre * srcAlpha) + srcGreenPre * invDestAlpha + destGreenPre * invSrcAlpha + 255) >> 8);
						destBlue = (byte)((Math.Max(srcBluePre * destAlpha, destBluePre * srcAlpha) + srcBluePre * invDestAlpha + destBluePre * invSrcAlpha + 255) >> 8);

						// Only the three colour bytes are written; the 3-byte stride and the
						// assumed opacity mean there is no alpha to update.
						dest[destOffset + (3 * i) + 0] = destRed;
						dest[destOffset + (3 * i) + 1] = destGreen;
						dest[destOffset + (3 * i) + 2] = destBlue;
					}
				}
			}
		}

		/// <summary>
		/// Constant-colour form of the RGB blend. The colour is read as packed ARGB, and the dest
		/// is 3 bytes per pixel treated as opaque.
		/// </summary>
		internal override void ListAspect(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destAlpha = 255, destRedPre, destGreenPre, destBluePre, destRed, destGreen, destBlue;

			byte srcRed = (byte)((color >> 16) & 0xff);
			byte srcGreen = (byte)((color >> 8) & 0xff);
			byte srcBlue = (byte)((color >> 0) & 0xff);

			for (int i = 0; i < count; ++i)
			{
				if (mask[maskOffset + i] != 0)
				{
					byte srcAlpha = (byte)((color >> 24) & 0xff);

					if (mask[maskOffset + i] < 255)
						srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8);

					if (srcAlpha != 0)
					{
						byte srcRedPre = (byte)((srcRed * srcAlpha + 255) >> 8);
						byte srcGreenPre = (byte)((srcGreen * srcAlpha + 255) >> 8);
						byte srcBluePre = (byte)((srcBlue * srcAlpha + 255) >> 8);

						destRed = dest[destOffset + (3 * i) + 0];
						destGreen = dest[destOffset + (3 * i) + 1];
						destBlue = dest[destOffset + (3 * i) + 2];

						destRedPre = (byte)((destRed * destAlpha + 255) >> 8);
						destGreenPre = (byte)((destGreen * destAlpha + 255) >> 8);
						destBluePre = (byte)((destBlue * destAlpha + 255) >> 8);

						byte invDestAlpha = (byte)(255 - destAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						destRed = (byte)((Math.Max(srcRedPre * destAlpha, destRedPre * srcAlpha) + srcRedPre * invDestAlpha + destRedPre * invSrcAlpha + 255) >> 8);
						destGreen = (byte)((Math.Max(srcGreenPre * destAlpha, destGreenPre * srcAlpha) + srcGreenPre * invDestAlpha + destGreenPre * invSrcAlpha + 255) >> 8);
						destBlue = (byte)((Math.Max(srcBluePre * destAlpha, destBluePre * srcAlpha) + srcBluePre * invDestAlpha + destBluePre * invSrcAlpha + 255) >> 8);

						dest[destOffset + (3 * i) + 0] = destRed;
						dest[destOffset + (3 * i) + 1] = destGreen;
						dest[destOffset + (3 * i) + 2] = destBlue;
					}
				}
			}
		}

		/// <summary>
		/// Blends gray+alpha source pairs into a single-byte gray destination that is treated as
		/// opaque, as in the RGB case.
		/// </summary>
		internal override void RegisterReference(byte[] dest, int destOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			byte destAlpha = 255, srcGray, srcGrayPre, destGray, srcAlpha;

			for (int i = 0; i < count; ++i)
			{
				if (mask[maskOffset + i] != 0)
				{
					// Source advances 2 bytes per pixel (gray, then alpha) while dest advances 1.
					srcGray = src[srcOffset + 2 * i];
					srcAlpha = src[srcOffset + 2 * i + 1];

					if (mask[maskOffset + i] < 255)
						srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8);

					if (srcAlpha != 0)
					{
						srcGrayPre = (byte)((srcGray * srcAlpha + 255) >> 8);
						destGray = dest[destOffset + i];
						byte destGrayPre = (byte)((destGray * destAlpha + 255) >> 8);
						byte invDestAlpha = (byte)(255 - destAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						destGray = (byte)((Math.Max(srcGrayPre * destAlpha, destGrayPre * srcAlpha) + srcGrayPre * invDestAlpha + destGrayPre * invSrcAlpha + 255) >> 8);
						dest[destOffset + i] = destGray;
					}
				}
			}
		}

		/// <summary>
		/// Constant-colour gray form. Here the colour int holds gray in bits 0–7 and alpha in bits
		/// 8–15, not the ARGB positions the RGB overloads use.
		/// </summary>
		internal override void RegisterReference(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destAlpha = 255, srcGrayPre, destGray, srcAlpha;

			byte srcGray = (byte)((color >> 0) & 0xff);
			
			for (int i = 0; i < count; ++i)
			{
				if (mask[maskOffset + i] != 0)
				{
					// Alpha comes from bits 8–15 and is reloaded per pixel because mask scaling
					// overwrites it.
					srcAlpha = (byte)((color >> 8) & 0xff);

					if (mask[maskOffset + i] < 255)
						srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8);

					if (srcAlpha != 0)
					{
						srcGrayPre = (byte)((srcGray * srcAlpha + 255) >> 8);
						destGray = dest[destOffset + i];
						byte destGrayPre = (byte)((destGray * destAlpha + 255) >> 8);
						byte invDestAlpha = (byte)(255 - destAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						destGray = (byte)((Math.Max(srcGrayPre * destAlpha, destGrayPre * srcAlpha) + srcGrayPre * invDestAlpha + destGrayPre * invSrcAlpha + 255) >> 8);
						dest[destOffset + i] = destGray;
					}
				}
			}
		}

		/// <summary>
		/// Both source and destination are gray+alpha pairs at 2 bytes per pixel, so unlike the
		/// single-byte gray form, the destination alpha is read, used and updated.
		/// </summary>
		internal override void ExitSymbol(byte[] dest, int destOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			byte srcGray, srcGrayPre, destGray, srcAlpha, destAlpha, destGrayPre;

			for (int i = 0; i < count; ++i)
			{
				if (mask[maskOffset + i] != 0)
				{
					srcGray = src[srcOffset + 2 * i];
					srcAlpha = src[srcOffset + 2 * i + 1];

					if (mask[maskOffset + i] < 255)
						srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8);

					if (srcAlpha != 0)
					{
						srcGrayPre = (byte)((srcGray * srcAlpha + 255) >> 8);
						destGray = dest[destOffset + 2 * i + 0];
						destAlpha = dest[destOffset + 2 * i + 1];
						destGrayPre = (byte)((destGray * destAlpha + 255) >> 8);
						byte invDestAlpha = (byte)(255 - destAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						destGray = (byte)((Math.Max(srcGrayPre * destAlpha, destGrayPre * srcAlpha) + srcGrayPre * invDestAlpha + destGrayPre * invSrcAlpha + 255) >> 8);
						// Same alpha union as the colour overloads, e.g. Sa=255 with any Da gives
						// 255 + Da − Da = 255.
						destAlpha = (byte)(srcAlpha + destAlpha - ((srcAlpha * destAlpha + 255) >> 8));
						dest[destOffset + 2 * i + 0] = destGray;
						dest[destOffset + 2 * i + 1] = destAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Constant gray colour (gray in bits 0–7, alpha in bits 8–15) blended into a gray+alpha
		/// destination.
		/// </summary>
		internal override void ExitSymbol(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte srcGrayPre, destGray, srcAlpha, destAlpha, destGrayPre;

			byte srcGray = (byte)((color >> 0) & 0xff);

			for (int i = 0; i < count; ++i)
			{
				if (mask[maskOffset + i] != 0)
				{
					srcAlpha = (byte)((color >> 8) & 0xff);

					if (mask[maskOffset + i] < 255)
						srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8);

					if (srcAlpha != 0)
					{
						srcGrayPre = (byte)((srcGray * srcAlpha + 255) >> 8);
						destGray = dest[destOffset + 2 * i + 0];
						destAlpha = dest[destOffset + 2 * i + 1];
						destGrayPre = (byte)((destGray * destAlpha + 255) >> 8);
						byte invDestAlpha = (byte)(255 - destAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						destGray = (byte)((Math.Max(srcGrayPre * destAlpha, destGrayPre * srcAlpha) + srcGrayPre * invDestAlpha + destGrayPre * invSrcAlpha + 255) >> 8);
						destAlpha = (byte)(srcAlpha + destAlpha - ((srcAlpha * destAlpha + 255) >> 8));
						dest[destOffset + 2 * i + 0] = destGray;
						dest[destOffset + 2 * i + 1] = destAlpha;
					}
				}
			}
		}
	}

	/// <summary>
	/// Callback taking a path, the graphics state, a fill mode and a flag telling whether the path
	/// comes from text.
	/// </summary>
	internal delegate void ControlResolver(GraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);

	/// <summary>
	/// Has the same signature as ControlResolver, but as a separate delegate type an instance of
	/// one cannot be assigned to the other; a method group converts to either.
	/// </summary>
	internal delegate void PackageOptions(GraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);

	/// <summary>
	/// Callback taking a form XObject stream and the graphics state, plus a flag for Type 3 glyph
	/// use.
	/// </summary>
	internal delegate void SelectionScope(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph);

	/// <summary>
	/// Callback that receives only the graphics state.
	/// </summary>
	internal delegate void DomainInvoker(PdfRenderingGraphicsState gs);

	/// <summary>
	/// Members carry explicit values 0 to 4, so reordering the declarations does not change their
	/// numbers.
	/// </summary>
	internal enum MenuItemSettings
	{
		AlphaChannel = 0,
		DestinationArray = 1,
		DestinationOffset = 2,
		BgraData = 3,
		SourceOffset = 4
	}
}
