/*
 * Blends a run of uriCount source pixels into a destination buffer in place, under a per-pixel
 * coverage byte mask. Each pixel is composited with the same fixed-point rule: premultiply both
 * colours by their alpha, keep the larger of the two cross-weighted terms, and add each side's
 * share where the other is uncovered. The overload pairs differ only in pixel layout: packed
 * 32-bit ints, 4-byte, 3-byte, 2-byte or 1-byte destinations. In each pair, one overload reads a
 * source buffer with its own offset and the other repeats one packed source colour for every
 * pixel. No state is shared between calls, so callers may use the overloads in any order.
 */
using System;
using MivaFen;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// All members override ActivityService methods; each loops over i from 0 to uriCount and
	/// touches only pixels whose mask byte is nonzero, leaving the rest of the destination as it
	/// was.
	/// </summary>
	class ConnectionLoader : ActivityService
	{
		/// <summary>
		/// Source and destination hold one packed int per pixel, read at messagePosition+i and
		/// parentContainer+i; the mask is one byte per pixel at nodePosition+i.
		/// </summary>
		internal override void RebuildResource (int[] timerPosition, int parentContainer, int uriCount, int[] pathToken, int messagePosition, byte[] variableCollection, int nodePosition)
		{
			{
				byte src_alpha;
				byte dest_alpha;
				byte s_b;
				byte s_g;
				byte s_r;
				byte d_b;
				byte d_g;
				byte d_r;
				byte src_contrib;
				byte dest_contrib;
				int i = 0;

				for (; i < uriCount; ++i) {
					// A zero mask byte skips the pixel entirely, so the destination int is not
					// rewritten.
					if (variableCollection [nodePosition + i] != 0) {
						// Packed layout is alpha in bits 24-31, then s_b, s_g and s_r in the lower
						// three bytes; the destination is unpacked the same way below.
						src_alpha = (byte)((pathToken [messagePosition + i] >> 24) & 0xff);
						s_b = (byte)((pathToken [messagePosition + i] >> 16) & 0xff);
						s_g = (byte)((pathToken [messagePosition + i] >> 8) & 0xff);
						s_r = (byte)((pathToken [messagePosition + i]) & 0xff);

						// A full mask of 255 leaves alpha untouched; otherwise alpha is scaled by
						// mask/256 rounded up, e.g. alpha 255 and mask 128 give (32640+255)>>8 =
						// 128.
						if (variableCollection [nodePosition + i] < 255) {
							src_alpha = (byte)(((src_alpha * variableCollection [nodePosition + i]) + 255) >> 8);
						}

						// Since (a*m+255)>>8 is at least 1 whenever a*m is at least 1, scaling
						// never zeroes a nonzero alpha, so this skips only pixels whose own alpha
						// is zero.
						if (src_alpha != 0) {
							// Premultiplies the source colour by its alpha with the same rounding,
							// e.g. channel 200 at alpha 128 gives (25600+255)>>8 = 100.
							s_b = (byte)(((s_b * src_alpha) + 255) >> 8);
							s_g = (byte)(((s_g * src_alpha) + 255) >> 8);
							s_r = (byte)(((s_r * src_alpha) + 255) >> 8);

							// The destination is read as straight colour plus alpha and
							// premultiplied by its own alpha before blending.
							dest_alpha = (byte)(((timerPosition [parentContainer + i] >> 24) & 0xff));
							d_b = (byte)(((timerPosition [parentContainer + i] >> 16) & 0xff));
							d_g = (byte)(((timerPosition [parentContainer + i] >> 8) & 0xff));
							d_r = (byte)(((timerPosition [parentContainer + i]) & 0xff));

							d_b = (byte)(((d_b * dest_alpha) + 255) >> 8);
							d_g = (byte)(((d_g * dest_alpha) + 255) >> 8);
							d_r = (byte)(((d_r * dest_alpha) + 255) >> 8);

							// Weights for the part of each layer not covered by the other: the
							// source shows through where the destination is transparent and vice
							// versa.
							src_contrib = (byte)(255 - dest_alpha);
							dest_contrib = (byte)(255 - src_alpha);

							// Per channel, Max(s*da, d*sa) + s*(255-da) + d*(255-sa), rounded and
							// divided by 256; e.g. sa 128, da 255, s 100, d 50 gives
							// (25500+0+6350+255)>>8 = 125.
							d_b = (byte)((System.Math.Max(s_b * dest_alpha, d_b * src_alpha) + (s_b * src_contrib) + (d_b * dest_contrib) + 255) >> 8);
							d_g = (byte)((System.Math.Max(s_g * dest_alpha, d_g * src_alpha) + (s_g * src_contrib) + (d_g * dest_contrib) + 255) >> 8);
							d_r = (byte)((System.Math.Max(s_r * dest_alpha, d_r * src_alpha) + (s_r * src_contrib) + (d_r * dest_contrib) + 255) >> 8);
							// Union of coverages, sa + da - sa*da/256; e.g. 128 and 128 give
							// 128+128-64 = 192, and 255 with 255 stays 255, so the result fits a
							// byte.
							dest_alpha = (byte)((src_alpha + dest_alpha - ((src_alpha * dest_alpha + 255) >> 8)));

							// Writes the blended channels back in the layout they were read from;
							// the channels are stored as computed, without dividing by the new
							// alpha.
							timerPosition [parentContainer + i] = (dest_alpha << 24) + (d_b << 16) + (d_g << 8) + d_r;
						}
					}
				}
			}
		}

		/// <summary>
		/// Same blend as the int[] buffer overload, but every pixel takes the single packed colour
		/// pathToken; the mask is messagePosition read at variableCollection+i.
		/// </summary>
		internal override void RebuildResource (int[] timerPosition, int parentContainer, int uriCount, int pathToken, byte[] messagePosition, int variableCollection)
		{
			byte src_alpha;
			byte dest_alpha;
			byte s_b;
			byte s_g;
			byte s_r;
			byte s_b2;
			byte s_g2;
			byte s_r2;
			byte d_b;
			byte d_g;
			byte d_r;
			byte src_contrib;
			byte dest_contrib;

			// The colour bytes of pathToken never change across the loop, so they are unpacked
			// once here.
			s_b2 = (byte)((pathToken >> 16) & 0xff);
			s_g2 = (byte)((pathToken >> 8) & 0xff);
			s_r2 = (byte)((pathToken) & 0xff);

			{
				int i = 0;

				for (; i < uriCount; ++i) {
					if (messagePosition [variableCollection + i] != 0) {
						// Alpha is reloaded from pathToken on every pixel because the mask scaling
						// below overwrites src_alpha.
						src_alpha = (byte)((pathToken >> 24) & 0xff);
						if (messagePosition [variableCollection + i] < 255) {
							src_alpha = (byte)(((src_alpha * messagePosition [variableCollection + i]) + 255) >> 8);
						}

						if (src_alpha != 0) {
							s_b = (byte)(((s_b2 * src_alpha) + 255) >> 8);
							s_g = (byte)(((s_g2 * src_alpha) + 255) >> 8);
							s_r = (byte)(((s_r2 * src_alpha) + 255) >> 8);

							dest_alpha = (byte)(((timerPosition [parentContainer + i] >> 24) & 0xff));
							d_b = (byte)(((timerPosition [parentContainer + i] >> 16) & 0xff));
							d_g = (byte)(((timerPosition [parentContainer + i] >> 8) & 0xff));
							d_r = (byte)(((timerPosition [parentContainer + i]) & 0xff));

							d_b = (byte)(((d_b * dest_alpha) + 255) >> 8);
							d_g = (byte)(((d_g * dest_alpha) + 255) >> 8);
							d_r = (byte)(((d_r * dest_alpha) + 255) >> 8);

							src_contrib = (byte)(255 - dest_alpha);
							dest_contrib = (byte)(255 - src_alpha);

							d_b = (byte)((System.Math.Max(s_b * dest_alpha, d_b * src_alpha) + (s_b * src_contrib) + (d_b * dest_contrib) + 255) >> 8);
							d_g = (byte)((System.Math.Max(s_g * dest_alpha, d_g * src_alpha) + (s_g * src_contrib) + (d_g * dest_contrib) + 255) >> 8);
							d_r = (byte)((System.Math.Max(s_r * dest_alpha, d_r * src_alpha) + (s_r * src_contrib) + (d_r * dest_contrib) + 255) >> 8);
							dest_alpha = (byte)((src_alpha + dest_alpha - ((src_alpha * dest_alpha + 255) >> 8)));

							timerPosition [parentContainer + i] = (dest_alpha << 24) + (d_b << 16) + (d_g << 8) + d_r;
						}
					}
				}
			}
		}

		/// <summary>
		/// Byte-buffer form of the per-pixel blend: source and destination use 4 bytes per pixel at
		/// offset +4*i, while the mask still advances one byte per pixel.
		/// </summary>
		internal override void RebuildResource (byte[] timerPosition, int parentContainer, int uriCount, byte[] pathToken, int messagePosition, byte[] variableCollection, int nodePosition)
		{
			{
				byte src_alpha;
				byte dest_alpha;
				byte s_b;
				byte s_g;
				byte s_r;
				byte d_b;
				byte d_g;
				byte d_r;
				byte src_contrib;
				byte dest_contrib;
				int i = 0;

				for (; i < uriCount; ++i) {
					if (variableCollection [nodePosition + i] != 0) {
						// Within each 4-byte pixel the order is s_b, s_g, s_r, then alpha at
						// offset 3.
						s_b = pathToken [messagePosition + (4 * i)];
						s_g = pathToken [messagePosition + (4 * i) + 1];
						s_r = pathToken [messagePosition + (4 * i) + 2];
						src_alpha = pathToken [messagePosition + (4 * i) + 3];
						if (variableCollection [nodePosition + i] < 255) {
							src_alpha = (byte)(((src_alpha * variableCollection [nodePosition + i]) + 255) >> 8);
						}

						if (src_alpha != 0) {
							s_b = (byte)(((s_b * src_alpha) + 255) >> 8);
							s_g = (byte)(((s_g * src_alpha) + 255) >> 8);
							s_r = (byte)(((s_r * src_alpha) + 255) >> 8);

							d_b = timerPosition [parentContainer + (4 * i)];
							d_g = timerPosition [parentContainer + (4 * i) + 1];
							d_r = timerPosition [parentContainer + (4 * i) + 2];
							dest_alpha = timerPosition [parentContainer + (4 * i) + 3];

							d_b = (byte)(((d_b * dest_alpha) + 255) >> 8);
							d_g = (byte)(((d_g * dest_alpha) + 255) >> 8);
							d_r = (byte)(((d_r * dest_alpha) + 255) >> 8);

							src_contrib = (byte)(255 - dest_alpha);
							dest_contrib = (byte)(255 - src_alpha);

							d_b = (byte)((System.Math.Max(s_b * dest_alpha, d_b * src_alpha) + (s_b * src_contrib) + (d_b * dest_contrib) + 255) >> 8);
							d_g = (byte)((System.Math.Max(s_g * dest_alpha, d_g * src_alpha) + (s_g * src_contrib) + (d_g * dest_contrib) + 255) >> 8);
							d_r = (byte)((System.Math.Max(s_r * dest_alpha, d_r * src_alpha) + (s_r * src_contrib) + (d_r * dest_contrib) + 255) >> 8);
							dest_alpha = (byte)((src_alpha + dest_alpha - ((src_alpha * dest_alpha + 255) >> 8)));

							// All four destination bytes are rewritten, including the combined
							// alpha at offset 3.
							timerPosition [parentContainer + (4 * i)] = d_b;
							timerPosition [parentContainer + (4 * i) + 1] = d_g;
							timerPosition [parentContainer + (4 * i) + 2] = d_r;
							timerPosition [parentContainer + (4 * i) + 3] = dest_alpha;
						}
					}
				}
			}
		}

		/// <summary>
		/// Blends the one packed colour pathToken into a 4-byte-per-pixel destination, unpacked
		/// exactly as in the int[] solid-colour overload.
		/// </summary>
		internal override void RebuildResource (byte[] timerPosition, int parentContainer, int uriCount, int pathToken, byte[] messagePosition, int variableCollection)
		{
			byte src_alpha;
			byte dest_alpha;
			byte s_b;
			byte s_g;
			byte s_r;
			byte s_b2;
			byte s_g2;
			byte s_r2;
			byte d_b;
			byte d_g;
			byte d_r;
			byte src_contrib;
			byte dest_contrib;

			s_b2 = (byte)((pathToken >> 16) & 0xff);
			s_g2 = (byte)((pathToken >> 8) & 0xff);
			s_r2 = (byte)((pathToken) & 0xff);

			{
				int i = 0;

				for (; i < uriCount; ++i) {
					if (messagePosition [variableCollection + i] != 0) {
						src_alpha = (byte)((pathToken >> 24) & 0xff);
						if (messagePosition [variableCollection + i] < 255) {
							src_alpha = (byte)(((src_alpha * messagePosition [variableCollection + i]) + 255) >> 8);
						}

						if (src_alpha != 0) {
							s_b = (byte)(((s_b2 * src_alpha) + 255) >> 8);
							s_g = (byte)(((s_g2 * src_alpha) + 255) >> 8);
							s_r = (byte)(((s_r2 * src_alpha) + 255) >> 8);

							d_b = timerPosition [parentContainer + (4 * i)];
							d_g = timerPosition [parentContainer + (4 * i) + 1];
							d_r = timerPosition [parentContainer + (4 * i) + 2];
							dest_alpha = timerPosition [parentContainer + (4 * i) + 3];

							d_b = (byte)(((d_b * dest_alpha) + 255) >> 8);
							d_g = (byte)(((d_g * dest_alpha) + 255) >> 8);
							d_r = (byte)(((d_r * dest_alpha) + 255) >> 8);

							src_contrib = (byte)(255 - dest_alpha);
							dest_contrib = (byte)(255 - src_alpha);

							d_b = (byte)((System.Math.Max(s_b * dest_alpha, d_b * src_alpha) + (s_b * src_contrib) + (d_b * dest_contrib) + 255) >> 8);
							d_g = (byte)((System.Math.Max(s_g * dest_alpha, d_g * src_alpha) + (s_g * src_contrib) + (d_g * dest_contrib) + 255) >> 8);
							d_r = (byte)((System.Math.Max(s_r * dest_alpha, d_r * src_alpha) + (s_r * src_contrib) + (d_r * dest_contrib) + 255) >> 8);
							dest_alpha = (byte)((src_alpha + dest_alpha - ((src_alpha * dest_alpha + 255) >> 8)));

							timerPosition [parentContainer + (4 * i)] = d_b;
							timerPosition [parentContainer + (4 * i) + 1] = d_g;
							timerPosition [parentContainer + (4 * i) + 2] = d_r;
							timerPosition [parentContainer + (4 * i) + 3] = dest_alpha;
						}
					}
				}
			}
		}

		/// <summary>
		/// Destination has 3 bytes per pixel and no alpha channel; the source is 4 bytes per pixel
		/// with alpha last.
		/// </summary>
		internal override void DetachCondition (byte[] timerPosition, int parentContainer, int uriCount, byte[] pathToken, int messagePosition, byte[] variableCollection, int nodePosition)
		{
			// The destination is treated as fully opaque for every pixel, since it stores no alpha
			// of its own.
			byte dest_alpha = 255;
			byte src_alpha;

			{
				byte s_b;
				byte s_g;
				byte s_r;
				byte d_b;
				byte d_g;
				byte d_r;
				byte src_contrib;
				byte dest_contrib;
				int i = 0;

				for (; i < uriCount; ++i) {
					if (variableCollection [nodePosition + i] != 0) {
						s_b = pathToken [messagePosition + (4 * i)];
						s_g = pathToken [messagePosition + (4 * i) + 1];
						s_r = pathToken [messagePosition + (4 * i) + 2];
						src_alpha = pathToken [messagePosition + (4 * i) + 3];
						if (variableCollection [nodePosition + i] < 255) {
							src_alpha = (byte)(((src_alpha * variableCollection [nodePosition + i]) + 255) >> 8);
						}

						if (src_alpha != 0) {
							s_b = (byte)(((s_b * src_alpha) + 255) >> 8);
							s_g = (byte)(((s_g * src_alpha) + 255) >> 8);
							s_r = (byte)(((s_r * src_alpha) + 255) >> 8);

							d_b = timerPosition [parentContainer + (3 * i)];
							d_g = timerPosition [parentContainer + (3 * i) + 1];
							d_r = timerPosition [parentContainer + (3 * i) + 2];

							// With dest_alpha 255 the premultiply returns d unchanged, since
							// d*255+255 = d*256+(255-d); e.g. 200 gives 51255>>8 = 200.
							d_b = (byte)(((d_b * dest_alpha) + 255) >> 8);
							d_g = (byte)(((d_g * dest_alpha) + 255) >> 8);
							d_r = (byte)(((d_r * dest_alpha) + 255) >> 8);

							// src_contrib is always 0 here, so the source term only enters through
							// the Max, which reduces to Max(s*255, d*sa) + d*(255-sa).
							src_contrib = (byte)(255 - dest_alpha);
							dest_contrib = (byte)(255 - src_alpha);

							d_b = (byte)((System.Math.Max(s_b * dest_alpha, d_b * src_alpha) + (s_b * src_contrib) + (d_b * dest_contrib) + 255) >> 8);
							d_g = (byte)((System.Math.Max(s_g * dest_alpha, d_g * src_alpha) + (s_g * src_contrib) + (d_g * dest_contrib) + 255) >> 8);
							d_r = (byte)((System.Math.Max(s_r * dest_alpha, d_r * src_alpha) + (s_r * src_contrib) + (d_r * dest_contrib) + 255) >> 8);

							// Only the three colour bytes are written; no alpha is computed or
							// stored for this layout.
							timerPosition [parentContainer + (3 * i)] = d_b;
							timerPosition [parentContainer + (3 * i) + 1] = d_g;
							timerPosition [parentContainer + (3 * i) + 2] = d_r;
						}
					}
				}
			}
		}

		/// <summary>
		/// Blends the one packed colour pathToken into the 3-byte opaque destination, with the
		/// colour bytes unpacked once and alpha reloaded per pixel.
		/// </summary>
		internal override void DetachCondition (byte[] timerPosition, int parentContainer, int uriCount, int pathToken, byte[] messagePosition, int variableCollection)
		{
			byte dest_alpha = 255;
			byte src_alpha;

			byte s_b;
			byte s_g;
			byte s_r;
			byte s_b2;
			byte s_g2;
			byte s_r2;
			byte d_b;
			byte d_g;
			byte d_r;
			byte src_contrib;
			byte dest_contrib;

			s_b2 = (byte)((pathToken >> 16) & 0xff);
			s_g2 = (byte)((pathToken >> 8) & 0xff);
			s_r2 = (byte)((pathToken) & 0xff);

			{
				int i = 0;

				for (; i < uriCount; ++i) {
					if (messagePosition [variableCollection + i] != 0) {
						src_alpha = (byte)((pathToken >> 24) & 0xff);
						if (messagePosition [variableCollection + i] < 255) {
							src_alpha = (byte)(((src_alpha * messagePosition [variableCollection + i]) + 255) >> 8);
						}

						if (src_alpha != 0) {
							s_b = (byte)(((s_b2 * src_alpha) + 255) >> 8);
							s_g = (byte)(((s_g2 * src_alpha) + 255) >> 8);
							s_r = (byte)(((s_r2 * src_alpha) + 255) >> 8);

							d_b = timerPosition [parentContainer + (3 * i)];
							d_g = timerPosition [parentContainer + (3 * i) + 1];
							d_r = timerPosition [parentContainer + (3 * i) + 2];

							d_b = (byte)(((d_b * dest_alpha) + 255) >> 8);
							d_g = (byte)(((d_g * dest_alpha) + 255) >> 8);
							d_r = (byte)(((d_r * dest_alpha) + 255) >> 8);

							src_contrib = (byte)(255 - dest_alpha);
							dest_contrib = (byte)(255 - src_alpha);

							d_b = (byte)((System.Math.Max(s_b * dest_alpha, d_b * src_alpha) + (s_b * src_contrib) + (d_b * dest_contrib) + 255) >> 8);
							d_g = (byte)((System.Math.Max(s_g * dest_alpha, d_g * src_alpha) + (s_g * src_contrib) + (d_g * dest_contrib) + 255) >> 8);
							d_r = (byte)((System.Math.Max(s_r * dest_alpha, d_r * src_alpha) + (s_r * src_contrib) + (d_r * dest_contrib) + 255) >> 8);

							timerPosition [parentContainer + (3 * i)] = d_b;
							timerPosition [parentContainer + (3 * i) + 1] = d_g;
							timerPosition [parentContainer + (3 * i) + 2] = d_r;
						}
					}
				}
			}
		}

		/// <summary>
		/// Source is 2 bytes per pixel (a single value then alpha) and the destination 1 byte per
		/// pixel, treated as opaque like the 3-byte form.
		/// </summary>
		internal override void GenerateWindow (byte[] timerPosition, int parentContainer, int uriCount, byte[] pathToken, int messagePosition, byte[] variableCollection, int nodePosition)
		{
			byte dest_alpha = 255;
			byte src_alpha;

			{
				byte src_y;
				byte s_b;
				byte d_y;
				byte d_b;
				int i = 0;

				for (; i < uriCount; ++i) {
					if (variableCollection [nodePosition + i] != 0) {
						// The value byte comes first at offset 2*i and its alpha second; the
						// destination advances one byte per pixel.
						src_y = pathToken [messagePosition + (2 * i)];
						src_alpha = pathToken [messagePosition + (2 * i) + 1];
						if (variableCollection [nodePosition + i] < 255) {
							src_alpha = (byte)(((src_alpha * variableCollection [nodePosition + i]) + 255) >> 8);
						}

						if (src_alpha != 0) {
							// s_b and d_b hold the premultiplied source and destination values of
							// the one channel; with dest_alpha 255, d_b equals d_y.
							s_b = (byte)(((src_y * src_alpha) + 255) >> 8);
							d_y = timerPosition [parentContainer + i];
							d_b = (byte)(((d_y * dest_alpha) + 255) >> 8);

							byte src_contrib = (byte)(255 - dest_alpha);
							byte dest_contrib = (byte)(255 - src_alpha);

							// Same single-channel rule as the colour forms with src_contrib 0, so
							// the result is Max(s*255, d*sa) + d*(255-sa), rounded.
							d_y = (byte)((System.Math.Max(s_b * dest_alpha, d_b * src_alpha) + (s_b * src_contrib) + (d_b * dest_contrib) + 255) >> 8);

							timerPosition [parentContainer + i] = d_y;
						}
					}
				}
			}
		}

		/// <summary>
		/// pathToken carries the value in bits 0-7 and its alpha in bits 8-15; higher bits are not
		/// read.
		/// </summary>
		internal override void GenerateWindow (byte[] timerPosition, int parentContainer, int uriCount, int pathToken, byte[] messagePosition, int variableCollection)
		{
			byte dest_alpha = 255;
			byte src_alpha;

			byte s_b;
			byte d_b;
			byte d_g;
			byte src_contrib;
			byte dest_contrib;
			byte src_y = (byte)((pathToken) & 0xff);

			{
				int i = 0;

				for (; i < uriCount; ++i) {
					if (messagePosition [variableCollection + i] != 0) {
						// Reloaded on each pixel because the mask scaling overwrites src_alpha.
						src_alpha = (byte)((pathToken >> 8) & 0xff);
						if (messagePosition [variableCollection + i] < 255) {
							src_alpha = (byte)(((src_alpha * messagePosition [variableCollection + i]) + 255) >> 8);
						}

						if (src_alpha != 0) {
							s_b = (byte)(((src_y * src_alpha) + 255) >> 8);
							// d_g holds the one destination byte; d_b is its premultiplied copy,
							// equal to it under the fixed alpha of 255.
							d_g = timerPosition [parentContainer + i];
							d_b = (byte)(((d_g * dest_alpha) + 255) >> 8);

							src_contrib = (byte)(255 - dest_alpha);
							dest_contrib = (byte)(255 - src_alpha);

							d_g = (byte)((System.Math.Max(s_b * dest_alpha, d_b * src_alpha) + (s_b * src_contrib) + (d_b * dest_contrib) + 255) >> 8);

							timerPosition [parentContainer + i] = d_g;
						}
					}
				}
			}
		}

		/// <summary>
		/// Both source and destination use 2 bytes per pixel (value then alpha), so unlike the
		/// 1-byte form this reads, blends and writes a destination alpha.
		/// </summary>
		internal override void EnablePartition (byte[] timerPosition, int parentContainer, int uriCount, byte[] pathToken, int messagePosition, byte[] variableCollection, int nodePosition)
		{
			{
				byte src_alpha;
				byte dest_alpha;
				byte src_y;
				byte dest_y;
				byte d_g;
				byte src_contrib;
				byte dest_contrib;
				int i = 0;

				for (; i < uriCount; ++i) {
					if (variableCollection [nodePosition + i] != 0) {
						src_y = pathToken [messagePosition + (2 * i)];
						src_alpha = pathToken [messagePosition + (2 * i) + 1];
						if (variableCollection [nodePosition + i] < 255) {
							src_alpha = (byte)(((src_alpha * variableCollection [nodePosition + i]) + 255) >> 8);
						}

						if (src_alpha != 0) {
							// src_y is overwritten with its premultiplied value; the unscaled byte
							// is not needed again for this pixel.
							src_y = (byte)(((src_y * src_alpha) + 255) >> 8);
							dest_y = timerPosition [parentContainer + (2 * i)];
							dest_alpha = timerPosition [parentContainer + (2 * i) + 1];

							// d_g is the premultiplied destination value; dest_y is then reused
							// for the result.
							d_g = (byte)(((dest_y * dest_alpha) + 255) >> 8);

							src_contrib = (byte)(255 - dest_alpha);
							dest_contrib = (byte)(255 - src_alpha);

							dest_y = (byte)((System.Math.Max(src_y * dest_alpha, d_g * src_alpha) + (src_y * src_contrib) + (d_g * dest_contrib) + 255) >> 8);
							// Combined alpha uses the same union rule as the 4-byte forms and is
							// written to the second byte of the pixel.
							dest_alpha = (byte)((src_alpha + dest_alpha - ((src_alpha * dest_alpha + 255) >> 8)));

							timerPosition [parentContainer + (2 * i)] = dest_y;
							timerPosition [parentContainer + (2 * i) + 1] = dest_alpha;
						}
					}
				}
			}
		}

		/// <summary>
		/// Blends the one packed value-and-alpha pathToken (value in bits 0-7, alpha in bits 8-15)
		/// into the 2-byte destination.
		/// </summary>
		internal override void EnablePartition (byte[] timerPosition, int parentContainer, int uriCount, int pathToken, byte[] messagePosition, int variableCollection)
		{
			byte src_alpha;
			byte dest_alpha;
			byte src_y;
			byte dest_y;
			byte d_g;
			byte src_contrib;
			byte dest_contrib;

			// The value byte is constant across the loop; src_y2 keeps it unscaled so src_y can
			// hold each pixel's premultiplied copy.
			byte src_y2 = (byte)((pathToken) & 0xff);

			{
				int i = 0;

				for (; i < uriCount; ++i) {
					if (messagePosition [variableCollection + i] != 0) {
						// Alpha is reloaded per pixel since the mask scaling writes into
						// src_alpha.
						src_alpha = (byte)((pathToken >> 8) & 0xff);
						if (messagePosition [variableCollection + i] < 255) {
							src_alpha = (byte)(((src_alpha * messagePosition [variableCollection + i]) + 255) >> 8);
						}

						if (src_alpha != 0) {
							src_y = (byte)(((src_y2 * src_alpha) + 255) >> 8);
							dest_y = timerPosition [parentContainer + (2 * i)];
							dest_alpha = timerPosition [parentContainer + (2 * i) + 1];

							d_g = (byte)(((dest_y * dest_alpha) + 255) >> 8);

							src_contrib = (byte)(255 - dest_alpha);
							dest_contrib = (byte)(255 - src_alpha);

							// Same Max-based rule as the other overloads, now with a real
							// destination alpha, so src_contrib can be nonzero.
							dest_y = (byte)((System.Math.Max(src_y * dest_alpha, d_g * src_alpha) + (src_y * src_contrib) + (d_g * dest_contrib) + 255) >> 8);
							dest_alpha = (byte)((src_alpha + dest_alpha - ((src_alpha * dest_alpha + 255) >> 8)));

							timerPosition [parentContainer + (2 * i)] = dest_y;
							timerPosition [parentContainer + (2 * i) + 1] = dest_alpha;
						}
					}
				}
			}
		}

	}
}
