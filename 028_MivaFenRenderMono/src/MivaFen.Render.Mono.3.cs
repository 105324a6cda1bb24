/*
 * Blends either a span of source pixels or one solid colour into a span of destination pixels,
 * under a per-pixel coverage mask. Each class overrides the same TreeNodeHelper entry points with
 * a single blend formula. ActivatorToken's channel result is the sum of the two channels minus
 * twice the smaller cross product. BuilderAttribute picks one of two formulas per channel by
 * comparing twice the source channel with the source alpha. Every overload walks count pixels and
 * skips those whose mask is 0. It scales the source by the mask when the mask is below 255, and
 * leaves a pixel untouched when the scaled source alpha is 0.
 */
using System;
using System.Linq;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Holds no state. In every overload e, f, g and h are source alpha and three channels, and a,
	/// b, c and d are destination alpha and the same three channels, each 0 to 255.
	/// </summary>
	internal class ActivatorToken : TreeNodeHelper
	{
		public ActivatorToken()
		{

		}

		/// <summary>
		/// Blends count packed source ints into packed destination ints, with alpha in bits 24–31
		/// and channels in bits 16–23, 8–15 and 0–7. Source, mask and destination all advance one
		/// element per pixel, so each array needs at least offset plus count entries.
		/// </summary>
		internal override void DisableToolbox(int[] destination, int destinationOffset,
											  int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			// The locals are declared once and fully reassigned for each pixel, so no value
			// carries over from one pixel to the next.
			byte a, b, c, d, e, f, g, h;
			for (int i = 0; i < count; i++)
				if (mask[maskOffset + i] != 0)
				{
					e = (byte)((source[sourceOffset + i] >> 24) & 0xFF);
					f = (byte)((source[sourceOffset + i] >> 16) & 0xFF);
					g = (byte)((source[sourceOffset + i] >> 8) & 0xFF);
					h = (byte)((source[sourceOffset + i]) & 0xFF);
					// Mask scaling uses (x*m+255)>>8 as a rounded divide by 256; for example f=200
					// and m=128 give (25600+255)>>8 = 100. A mask of 255 skips this step, so fully
					// covered pixels keep the exact source values.
					if (mask[maskOffset + i] < 255)
					{
						f = (byte)((f * mask[maskOffset + i] + 255) >> 8);
						g = (byte)((g * mask[maskOffset + i] + 255) >> 8);
						h = (byte)((h * mask[maskOffset + i] + 255) >> 8);
						e = (byte)((e * mask[maskOffset + i] + 255) >> 8);
					}
					// A scaled source alpha of 0 would leave the destination as it is, so the
					// pixel is neither read nor written.
					if (e != 0)
					{
						a = (byte)((destination[destinationOffset + i] >> 24) & 0xFF);
						b = (byte)((destination[destinationOffset + i] >> 16) & 0xFF);
						c = (byte)((destination[destinationOffset + i] >> 8) & 0xFF);
						d = (byte)((destination[destinationOffset + i]) & 0xFF);

						// Each channel becomes f + b minus twice the smaller of f*a and b*e,
						// divided by 256. For opaque pixels (a = e = 255) with f=100 and b=50, the
						// minimum is 12750, (25500+255)>>8 = 100, and b = 100+50-100 = 50.
						b = (byte)(f + b - ((2 * Math.Min(f * a, b * e) + 255) >> 8));
						c = (byte)(g + c - ((2 * Math.Min(g * a, c * e) + 255) >> 8));
						d = (byte)(h + d - ((2 * Math.Min(h * a, d * e) + 255) >> 8));
						// Alpha is computed after the channels because the three lines above still
						// need the old destination a. The result is e + a − e*a/256; for example
						// e=128 and a=128 give 256 − 64 = 192.
						a = (byte)(e + a - (((e * a) + 255) >> 8));

						// Repacks into the same bit layout the pixel was read from, so a later
						// read unpacks the channels in the same order.
						destination[destinationOffset + i] = (a << 24) + (b << 16) + (c << 8) + d;
					}
				}
		}
		/// <summary>
		/// Applies the same blend with one packed colour for every pixel; only the mask varies
		/// along the span, so the mask still needs maskOffset plus count entries.
		/// </summary>
		internal override void DisableToolbox(int[] destination, int destinationOffset,
											  int count, int color, byte[] mask, int maskOffset)
		{
			byte a, b, c, d, e, f, g, h;
			for (int i = 0; i < count; i++)
				if (mask[maskOffset + i] != 0)
				{
					// The colour is unpacked inside the loop because mask scaling overwrites e, f,
					// g and h, so each pixel must start again from the unscaled colour.
					e = (byte)((color >> 24) & 0xFF);
					f = (byte)((color >> 16) & 0xFF);
					g = (byte)((color >> 8) & 0xFF);
					h = (byte)((color) & 0xFF);
					if (mask[maskOffset + i] < 255)
					{
						f = (byte)((f * mask[maskOffset + i] + 255) >> 8);
						g = (byte)((g * mask[maskOffset + i] + 255) >> 8);
						h = (byte)((h * mask[maskOffset + i] + 255) >> 8);
						e = (byte)((e * mask[maskOffset + i] + 255) >> 8);
					}
					if (e != 0)
					{
						a = (byte)((destination[destinationOffset + i] >> 24) & 0xFF);
						b = (byte)((destination[destinationOffset + i] >> 16) & 0xFF);
						c = (byte)((destination[destinationOffset + i] >> 8) & 0xFF);
						d = (byte)((destination[destinationOffset + i]) & 0xFF);

						b = (byte)(f + b - ((2 * Math.Min(f * a, b * e) + 255) >> 8));
						c = (byte)(g + c - ((2 * Math.Min(g * a, c * e) + 255) >> 8));
						d = (byte)(h + d - ((2 * Math.Min(h * a, d * e) + 255) >> 8));
						a = (byte)(e + a - (((e * a) + 255) >> 8));

						destination[destinationOffset + i] = (a << 24) + (b << 16) + (c << 8) + d;
					}
				}
		}
		/// <summary>
		/// In this layout pixel i starts at offset + 4*i, with three channels in bytes 0–2 and
		/// alpha in byte 3 of both source and destination. The mask still advances one byte per
		/// pixel, so each pixel array needs offset plus 4*count bytes.
		/// </summary>
		internal override void DisableToolbox(byte[] destination, int destinationOffset,
											  int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte a, b, c, d, e, f, g, h;
			for (int i = 0; i < count; i++)
				if (mask[maskOffset + i] != 0)
				{
					f = (byte)source[sourceOffset + 4 * i];
					g = (byte)source[sourceOffset + 4 * i + 1];
					h = (byte)source[sourceOffset + 4 * i + 2];
					e = (byte)source[sourceOffset + 4 * i + 3];
					if (mask[maskOffset + i] < 255)
					{
						f = (byte)((f * mask[maskOffset + i] + 255) >> 8);
						g = (byte)((g * mask[maskOffset + i] + 255) >> 8);
						h = (byte)((h * mask[maskOffset + i] + 255) >> 8);
						e = (byte)((e * mask[maskOffset + i] + 255) >> 8);
					}
					if (e != 0)
					{
						b = (byte)destination[destinationOffset + 4 * i];
						c = (byte)destination[destinationOffset + 4 * i + 1];
						d = (byte)destination[destinationOffset + 4 * i + 2];
						a = (byte)destination[destinationOffset + 4 * i + 3];

						b = (byte)(f + b - ((2 * Math.Min(f * a, b * e) + 255) >> 8));
						c = (byte)(g + c - ((2 * Math.Min(g * a, c * e) + 255) >> 8));
						d = (byte)(h + d - ((2 * Math.Min(h * a, d * e) + 255) >> 8));
						a = (byte)(e + a - (((e * a) + 255) >> 8));

						// Writes the bytes back in the order they were read, with alpha last.
						destination[destinationOffset + 4 * i] = b;
						destination[destinationOffset + 4 * i + 1] = c;
						destination[destinationOffset + 4 * i + 2] = d;
						destination[destinationOffset + 4 * i + 3] = a;
					}
				}
		}
		/// <summary>
		/// Blends a packed colour into the four-byte layout. Colour bits 16–23 blend into byte 0,
		/// bits 8–15 into byte 1, bits 0–7 into byte 2, and alpha into byte 3.
		/// </summary>
		internal override void DisableToolbox(byte[] destination, int destinationOffset,
											  int count, int color, byte[] mask, int maskOffset)
		{
			byte a, b, c, d, e, f, g, h;
			for (int i = 0; i < count; i++)
				if (mask[maskOffset + i] != 0)
				{
					e = (byte)((color >> 24) & 0xFF);
					f = (byte)((color >> 16) & 0xFF);
					g = (byte)((color >> 8) & 0xFF);
					h = (byte)((color) & 0xFF);
					if (mask[maskOffset + i] < 255)
					{
						f = (byte)((f * mask[maskOffset + i] + 255) >> 8);
						g = (byte)((g * mask[maskOffset + i] + 255) >> 8);
						h = (byte)((h * mask[maskOffset + i] + 255) >> 8);
						e = (byte)((e * mask[maskOffset + i] + 255) >> 8);
					}
					if (e != 0)
					{
						b = (byte)destination[destinationOffset + 4 * i];
						c = (byte)destination[destinationOffset + 4 * i + 1];
						d = (byte)destination[destinationOffset + 4 * i + 2];
						a = (byte)destination[destinationOffset + 4 * i + 3];

						b = (byte)(f + b - ((2 * Math.Min(f * a, b * e) + 255) >> 8));
						c = (byte)(g + c - ((2 * Math.Min(g * a, c * e) + 255) >> 8));
						d = (byte)(h + d - ((2 * Math.Min(h * a, d * e) + 255) >> 8));
						a = (byte)(e + a - (((e * a) + 255) >> 8));

						destination[destinationOffset + 4 * i] = b;
						destination[destinationOffset + 4 * i + 1] = c;
						destination[destinationOffset + 4 * i + 2] = d;
						destination[destinationOffset + 4 * i + 3] = a;
					}
				}
		}
	}

	/// <summary>
	/// Chooses a per-channel formula by testing whether the source channel is below half the source
	/// alpha. The locals a to h play the same roles as in ActivatorToken.
	/// </summary>
	internal class BuilderAttribute : TreeNodeHelper
	{
		public BuilderAttribute()
		{

		}

		/// <summary>
		/// Uses the same packed-int layout, masking and skip rules as the packed-int overload of
		/// ActivatorToken; only the channel formula differs.
		/// </summary>
		internal override void DisableToolbox(int[] destination, int destinationOffset,
											  int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte a, b, c, d, e, f, g, h;
			for (int i = 0; i < count; i++)
				if (mask[maskOffset + i] != 0)
				{
					e = (byte)((source[sourceOffset + i] >> 24) & 0xFF);
					f = (byte)((source[sourceOffset + i] >> 16) & 0xFF);
					g = (byte)((source[sourceOffset + i] >> 8) & 0xFF);
					h = (byte)((source[sourceOffset + i]) & 0xFF);
					// The mask scales the source alpha and the colour channels f, g and h, which
					// keeps the colours premultiplied against the reduced alpha.
					if (mask[maskOffset + i] < 255)
					{
						f = (byte)((f * mask[maskOffset + i] + 255) >> 8);
						g = (byte)((g * mask[maskOffset + i] + 255) >> 8);
						h = (byte)((h * mask[maskOffset + i] + 255) >> 8);
						e = (byte)((e * mask[maskOffset + i] + 255) >> 8);
					}
					if (e != 0)
					{
						a = (byte)((destination[destinationOffset + i] >> 24) & 0xFF);
						b = (byte)((destination[destinationOffset + i] >> 16) & 0xFF);
						c = (byte)((destination[destinationOffset + i] >> 8) & 0xFF);
						d = (byte)((destination[destinationOffset + i]) & 0xFF);

						// na and ne are the complements of the two alphas and weight the part of
						// each colour not covered by the other layer. For an opaque destination,
						// na is 0.
						byte na = (byte)(255 - a);
						byte ne = (byte)(255 - e);

						int oPr = (e * a);

						// When 2f < e the channel is (2fb + f·na + b·ne)>>8; otherwise it is (e·a
						// − 2(a−b)(e−f) + f·na + b·ne + 255)>>8. For e=a=255, f=200 and b=100, the
						// second branch gives (65025 − 17050 + 255)>>8 = 188.
						b = (byte)(((2 * f < e ? (2 * f * b + f * na + b * ne) : (oPr - 2 * (a - b) * (e - f) + f * na + b * ne + 255))) >> 8);
						c = (byte)(((2 * g < e ? (2 * g * c + g * na + c * ne) : (oPr - 2 * (a - c) * (e - g) + g * na + c * ne + 255))) >> 8);
						d = (byte)(((2 * h < e ? (2 * h * d + h * na + d * ne) : (oPr - 2 * (a - d) * (e - h) + h * na + d * ne + 255))) >> 8);

						// Uses the same alpha formula as ActivatorToken, and it must also stay
						// after the channel lines, which still read the old a.
						a = (byte)(e + a - (((e * a) + 255) >> 8));

						destination[destinationOffset + i] = (a << 24) + (b << 16) + (c << 8) + d;
					}
				}
		}
		/// <summary>
		/// Applies the same formula with one packed colour; the colour is unpacked again for each
		/// pixel because masking rewrites e to h.
		/// </summary>
		internal override void DisableToolbox(int[] destination, int destinationOffset,
											  int count, int color, byte[] mask, int maskOffset)
		{
			byte a, b, c, d, e, f, g, h;
			for (int i = 0; i < count; i++)
				if (mask[maskOffset + i] != 0)
				{
					e = (byte)((color >> 24) & 0xFF);
					f = (byte)((color >> 16) & 0xFF);
					g = (byte)((color >> 8) & 0xFF);
					h = (byte)((color) & 0xFF);
					if (mask[maskOffset + i] < 255)
					{
						f = (byte)((f * mask[maskOffset + i] + 255) >> 8);
						g = (byte)((g * mask[maskOffset + i] + 255) >> 8);
						h = (byte)((h * mask[maskOffset + i] + 255) >> 8);
						e = (byte)((e * mask[maskOffset + i] + 255) >> 8);
					}
					if (e != 0)
					{
						a = (byte)((destination[destinationOffset + i] >> 24) & 0xFF);
						b = (byte)((destination[destinationOffset + i] >> 16) & 0xFF);
						c = (byte)((destination[destinationOffset + i] >> 8) & 0xFF);
						d = (byte)((destination[destinationOffset + i]) & 0xFF);

						byte na = (byte)(255 - a);
						byte ne = (byte)(255 - e);

						int oPr = (e * a);

						b = (byte)(((2 * f < e ? (2 * f * b + f * na + b * ne) : (oPr - 2 * (a - b) * (e - f) + f * na + b * ne + 255))) >> 8);
						c = (byte)(((2 * g < e ? (2 * g * c + g * na + c * ne) : (oPr - 2 * (a - c) * (e - g) + g * na + c * ne + 255))) >> 8);
						d = (byte)(((2 * h < e ? (2 * h * d + h * na + d * ne) : (oPr - 2 * (a - d) * (e - h) + h * na + d * ne + 255))) >> 8);

						a = (byte)(e + a - (((e * a) + 255) >> 8));

						destination[destinationOffset + i] = (a << 24) + (b << 16) + (c << 8) + d;
					}
				}
		}
		/// <summary>
		/// Uses the four-byte layout with alpha in byte 3 and the mask advancing one byte per
		/// pixel.
		/// </summary>
		internal override void DisableToolbox(byte[] destination, int destinationOffset,
											  int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte a, b, c, d, e, f, g, h;
			for (int i = 0; i < count; i++)
				if (mask[maskOffset + i] != 0)
				{
					f = (byte)source[sourceOffset + 4 * i];
					g = (byte)source[sourceOffset + 4 * i + 1];
					h = (byte)source[sourceOffset + 4 * i + 2];
					e = (byte)source[sourceOffset + 4 * i + 3];
					if (mask[maskOffset + i] < 255)
					{
						f = (byte)((f * mask[maskOffset + i] + 255) >> 8);
						g = (byte)((g * mask[maskOffset + i] + 255) >> 8);
						h = (byte)((h * mask[maskOffset + i] + 255) >> 8);
						e = (byte)((e * mask[maskOffset + i] + 255) >> 8);
					}
					if (e != 0)
					{
						b = (byte)destination[destinationOffset + 4 * i];
						c = (byte)destination[destinationOffset + 4 * i + 1];
						d = (byte)destination[destinationOffset + 4 * i + 2];
						a = (byte)destination[destinationOffset + 4 * i + 3];

						byte na = (byte)(255 - a);
						byte ne = (byte)(255 - e);

						int oPr = (e * a);

						b = (byte)(((2 * f < e ? (2 * f * b + f * na + b * ne) : (oPr - 2 * (a - b) * (e - f) + f * na + b * ne + 255))) >> 8);
						c = (byte)(((2 * g < e ? (2 * g * c + g * na + c * ne) : (oPr - 2 * (a - c) * (e - g) + g * na + c * ne + 255))) >> 8);
						d = (byte)(((2 * h < e ? (2 * h * d + h * na + d * ne) : (oPr - 2 * (a - d) * (e - h) + h * na + d * ne + 255))) >> 8);

						a = (byte)(e + a - (((e * a) + 255) >> 8));

						destination[destinationOffset + 4 * i] = b;
						destination[destinationOffset + 4 * i + 1] = c;
						destination[destinationOffset + 4 * i + 2] = d;
						destination[destinationOffset + 4 * i + 3] = a;
					}
				}
		}
		/// <summary>
		/// Blends a packed colour into the four-byte layout, mapping colour bits 16–23, 8–15 and
		/// 0–7 to bytes 0, 1 and 2 and alpha to byte 3.
		/// </summary>
		internal override void DisableToolbox(byte[] destination, int destinationOffset,
											  int count, int color, byte[] mask, int maskOffset)
		{
			byte a, b, c, d, e, f, g, h;
			for (int i = 0; i < count; i++)
				if (mask[maskOffset + i] != 0)
				{
					e = (byte)((color >> 24) & 0xFF);
					f = (byte)((color >> 16) & 0xFF);
					g = (byte)((color >> 8) & 0xFF);
					h = (byte)((color) & 0xFF);
					if (mask[maskOffset + i] < 255)
					{
						f = (byte)((f * mask[maskOffset + i] + 255) >> 8);
						g = (byte)((g * mask[maskOffset + i] + 255) >> 8);
						h = (byte)((h * mask[maskOffset + i] + 255) >> 8);
						e = (byte)((e * mask[maskOffset + i] + 255) >> 8);
					}
					if (e != 0)
					{
						b = (byte)destination[destinationOffset + 4 * i];
						c = (byte)destination[destinationOffset + 4 * i + 1];
						d = (byte)destination[destinationOffset + 4 * i + 2];
						a = (byte)destination[destinationOffset + 4 * i + 3];

						byte na = (byte)(255 - a);
						byte ne = (byte)(255 - e);

						int oPr = (e * a);

						b = (byte)(((2 * f < e ? (2 * f * b + f * na + b * ne) : (oPr - 2 * (a - b) * (e - f) + f * na + b * ne + 255))) >> 8);
						c = (byte)(((2 * g < e ? (2 * g * c + g * na + c * ne) : (oPr - 2 * (a - c) * (e - g) + g * na + c * ne + 255))) >> 8);
						d = (byte)(((2 * h < e ? (2 * h * d + h * na + d * ne) : (oPr - 2 * (a - d) * (e - h) + h * na + d * ne + 255))) >> 8);

						a = (byte)(e + a - (((e * a) + 255) >> 8));

						destination[destinationOffset + 4 * i] = b;
						destination[destinationOffset + 4 * i + 1] = c;
						destination[destinationOffset + 4 * i + 2] = d;
						destination[destinationOffset + 4 * i + 3] = a;
					}
				}
		}

		/// <summary>
		/// Blends a four-byte source into a three-byte destination that has no alpha. Fixing a at
		/// 255 treats every destination pixel as opaque, so na is 0 and the f·na terms vanish. The
		/// source advances 4 bytes per pixel and the destination 3.
		/// </summary>
		internal override void ViewPath(byte[] destination, int destinationOffset,
										int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte a = 255;
			byte b, c, d, e, f, g, h;
			for (int i = 0; i < count; i++)
				if (mask[maskOffset + i] != 0)
				{
					f = (byte)source[sourceOffset + 4 * i];
					g = (byte)source[sourceOffset + 4 * i + 1];
					h = (byte)source[sourceOffset + 4 * i + 2];
					e = (byte)source[sourceOffset + 4 * i + 3];
					if (mask[maskOffset + i] < 255)
					{
						f = (byte)((f * mask[maskOffset + i] + 255) >> 8);
						g = (byte)((g * mask[maskOffset + i] + 255) >> 8);
						h = (byte)((h * mask[maskOffset + i] + 255) >> 8);
						e = (byte)((e * mask[maskOffset + i] + 255) >> 8);
					}
					if (e != 0)
					{
						b = (byte)destination[destinationOffset + 3 * i];
						c = (byte)destination[destinationOffset + 3 * i + 1];
						d = (byte)destination[destinationOffset + 3 * i + 2];

						byte na = (byte)(255 - a);
						byte ne = (byte)(255 - e);

						int oPr = (e * a);

						// With a=255, for f=64, e=255 and b=200 the first branch applies (128 <
						// 255) and gives (128·200)>>8 = 100.
						b = (byte)(((2 * f < e ? (2 * f * b + f * na + b * ne) : (oPr - 2 * (a - b) * (e - f) + f * na + b * ne + 255))) >> 8);
						c = (byte)(((2 * g < e ? (2 * g * c + g * na + c * ne) : (oPr - 2 * (a - c) * (e - g) + g * na + c * ne + 255))) >> 8);
						d = (byte)(((2 * h < e ? (2 * h * d + h * na + d * ne) : (oPr - 2 * (a - d) * (e - h) + h * na + d * ne + 255))) >> 8);

						// Only the three channels are stored, because the destination has no alpha
						// byte to update.
						destination[destinationOffset + 3 * i] = b;
						destination[destinationOffset + 3 * i + 1] = c;
						destination[destinationOffset + 3 * i + 2] = d;
					}
				}
		}
		/// <summary>
		/// Blends a solid packed colour into the three-byte opaque layout; bits 24–31 of the colour
		/// are used only as source alpha.
		/// </summary>
		internal override void ViewPath(byte[] destination, int destinationOffset,
										int count, int color, byte[] mask, int maskOffset)
		{
			byte a = 255;
			byte b, c, d, e, f, g, h;
			for (int i = 0; i < count; i++)
				if (mask[maskOffset + i] != 0)
				{
					e = (byte)((color >> 24) & 0xFF);
					f = (byte)((color >> 16) & 0xFF);
					g = (byte)((color >> 8) & 0xFF);
					h = (byte)((color) & 0xFF);
					if (mask[maskOffset + i] < 255)
					{
						f = (byte)((f * mask[maskOffset + i] + 255) >> 8);
						g = (byte)((g * mask[maskOffset + i] + 255) >> 8);
						h = (byte)((h * mask[maskOffset + i] + 255) >> 8);
						e = (byte)((e * mask[maskOffset + i] + 255) >> 8);
					}
					if (e != 0)
					{
						b = (byte)destination[destinationOffset + 3 * i];
						c = (byte)destination[destinationOffset + 3 * i + 1];
						d = (byte)destination[destinationOffset + 3 * i + 2];

						byte na = (byte)(255 - a);
						byte ne = (byte)(255 - e);

						int oPr = (e * a);

						b = (byte)(((2 * f < e ? (2 * f * b + f * na + b * ne) : (oPr - 2 * (a - b) * (e - f) + f * na + b * ne + 255))) >> 8);
						c = (byte)(((2 * g < e ? (2 * g * c + g * na + c * ne) : (oPr - 2 * (a - c) * (e - g) + g * na + c * ne + 255))) >> 8);
						d = (byte)(((2 * h < e ? (2 * h * d + h * na + d * ne) : (oPr - 2 * (a - d) * (e - h) + h * na + d * ne + 255))) >> 8);

						destination[destinationOffset + 3 * i] = b;
						destination[destinationOffset + 3 * i + 1] = c;
						destination[destinationOffset + 3 * i + 2] = d;
					}
				}
		}
		/// <summary>
		/// Single-channel version: each source pixel is two bytes, gray at byte 0 and alpha at byte
		/// 1, and the destination is one gray byte per pixel treated as opaque. Here d is source
		/// gray, c is source alpha and b is destination gray, which differs from the roles in the
		/// other overloads.
		/// </summary>
		internal override void CleanServer(byte[] destination, int destinationOffset,
										   int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte a = 255;
			byte b, c, d;
			for (int i = 0; i < count; i++)
				if (mask[maskOffset + i] != 0)
				{
					d = (byte)source[sourceOffset + 2 * i];
					c = (byte)source[sourceOffset + 2 * i + 1];
					// The source gray and alpha are both scaled by the mask, which keeps the gray
					// premultiplied against the reduced alpha.
					if (mask[maskOffset + i] < 255)
					{
						d = (byte)((d * mask[maskOffset + i] + 255) >> 8);
						c = (byte)((c * mask[maskOffset + i] + 255) >> 8);
					}
					// A scaled source alpha of 0 leaves the destination byte unchanged.
					if (c != 0)
					{
						b = (byte)destination[destinationOffset + i];

						byte na = (byte)(255 - a);
						byte ne = (byte)(255 - c);

						int oPr = (c * a);

						// Applies the same two-branch rule to the single gray channel; with a
						// fixed at 255, na is 0 and the d·na term vanishes.
						b = (byte)(((2 * d < c ? (2 * d * b + d * na + b * ne) : (oPr - 2 * (a - b) * (c - d) + d * na + b * ne + 255))) >> 8);

						destination[destinationOffset + i] = b;
					}
				}
		}
		/// <summary>
		/// Blends a solid gray colour: bits 8–15 of the colour are alpha and bits 0–7 are gray, and
		/// the higher bits are not read.
		/// </summary>
		internal override void CleanServer(byte[] destination, int destinationOffset,
										   int count, int color, byte[] mask, int maskOffset)
		{
			byte a = 255;
			byte b, c, d;
			for (int i = 0; i < count; i++)
				if (mask[maskOffset + i] != 0)
				{
					c = (byte)((color >> 8) & 0xFF);
					d = (byte)((color) & 0xFF);
					if (mask[maskOffset + i] < 255)
					{
						d = (byte)((d * mask[maskOffset + i] + 255) >> 8);
						c = (byte)((c * mask[maskOffset + i] + 255) >> 8);
					}
					if (c != 0)
					{
						b = (byte)destination[destinationOffset + i];

						byte na = (byte)(255 - a);
						byte ne = (byte)(255 - c);

						int oPr = (c * a);

						b = (byte)(((2 * d < c ? (2 * d * b + d * na + b * ne) : (oPr - 2 * (a - b) * (c - d) + d * na + b * ne + 255))) >> 8);

						destination[destinationOffset + i] = b;
					}
				}
		}
	}

}
