/*
 * Composites source pixels onto a destination buffer in place, channel by channel: each result is
 * the larger of the two cross-weighted colours plus each side's colour weighted by the other's
 * transparency, and the new alpha is the union of the two alphas. Each overload pair takes either
 * a per-pixel source array or one packed solid colour, and covers a different destination layout:
 * packed ARGB ints, RGBA bytes, alpha-free RGB bytes, one-byte gray, or gray-plus-alpha bytes. A
 * per-pixel byte mask gates each pixel: zero skips it, values below 255 scale the source alpha,
 * and 255 leaves it unchanged. All products are rescaled to 0..255 with (a*b + 255) >> 8.
 */
using System;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Declares no fields, so its blend overrides work only through their arguments and write only
	/// into the destination array they are given.
	/// </summary>
	internal class SymbolManager : ProcessCollection
	{
		/// <summary>
		/// Packed-int variant: rootPath/captionCollection are the destination array and offset,
		/// addressHeader is the pixel count, lockHandle/nextWrapper the source array and offset,
		/// queryHandle/messageMap the mask array and offset; both pixel arrays hold one ARGB int
		/// per pixel.
		/// </summary>
		internal override void CloseConnection(int[] rootPath, int captionCollection, int addressHeader, int[] lockHandle, int nextWrapper, byte[] queryHandle, int messageMap)
		{
			for (int index = 0; index < addressHeader; index++)
			{
				// A zero mask byte leaves the destination pixel untouched.
				if (queryHandle[messageMap + index] != 0)
				{
					// Alpha sits in bits 24-31, then red, green and blue; masking with 0xFF after
					// the shift gives the right byte even when the int is negative.
					byte Axa = (byte)((lockHandle[nextWrapper + index] >> 24) & 0xFF);
					byte Rxa = (byte)((lockHandle[nextWrapper + index] >> 16) & 0xFF);
					byte Gxa = (byte)((lockHandle[nextWrapper + index] >> 8) & 0xFF);
					byte Bxa = (byte)(lockHandle[nextWrapper + index] & 0xFF);

					// Scales source alpha by the mask, e.g. alpha 200 with mask 128 gives (25600 +
					// 255) >> 8 = 100; a mask of 255 skips this so full coverage costs no
					// rounding.
					if (queryHandle[messageMap + index] < 255)
					{
						Axa = (byte)(((Axa * queryHandle[messageMap + index]) + 0xFF) >> 8);
					}

					// When the scaled alpha rounds to 0 the source contributes nothing, so the
					// destination is left as it was.
					if (Axa != 0)
					{
						// Premultiplies source colour by its effective alpha; e.g. 255 * 255 + 255
						// = 65280, >> 8 = 255, so full values stay full.
						byte Rxa_gamma = (byte)(((Rxa * Axa) + 0xFF) >> 8);
						byte Gxa_gamma = (byte)(((Gxa * Axa) + 0xFF) >> 8);
						byte Bxa_gamma = (byte)(((Bxa * Axa) + 0xFF) >> 8);

						// Destination is unpacked the same way and also premultiplied by its own
						// alpha before blending.
						byte Aya = (byte)((rootPath[captionCollection + index] >> 24) & 0xFF);
						byte Rya = (byte)((rootPath[captionCollection + index] >> 16) & 0xFF);
						byte Gya = (byte)((rootPath[captionCollection + index] >> 8) & 0xFF);
						byte Bya = (byte)(rootPath[captionCollection + index] & 0xFF);

						byte Rya_gamma = (byte)(((Rya * Aya) + 0xFF) >> 8);
						byte Gya_gamma = (byte)(((Gya * Aya) + 0xFF) >> 8);
						byte Bya_gamma = (byte)(((Bya * Aya) + 0xFF) >> 8);

						// These complements weight each side's colour where the other side is
						// transparent.
						byte one_minus_Aa = (byte)(255 - Aya);
						byte one_minus_Ab = (byte)(255 - Axa);

						// With both alphas at 255 the complement terms vanish and the result is
						// the larger colour: source 100, destination 180 gives (180 * 255 + 255)
						// >> 8 = 180.
						Rya = (byte)((Math.Max(Rxa_gamma * Aya, Rya_gamma * Axa) + (Rxa_gamma * one_minus_Aa) + (Rya_gamma * one_minus_Ab) + 0xFF) >> 8);
						Gya = (byte)((Math.Max(Gxa_gamma * Aya, Gya_gamma * Axa) + (Gxa_gamma * one_minus_Aa) + (Gya_gamma * one_minus_Ab) + 0xFF) >> 8);
						Bya = (byte)((Math.Max(Bxa_gamma * Aya, Bya_gamma * Axa) + (Bxa_gamma * one_minus_Aa) + (Bya_gamma * one_minus_Ab) + 0xFF) >> 8);
						// Alpha union Sa + Da - Sa*Da: 128 and 128 give 256 - ((16384 + 255) >> 8)
						// = 256 - 64 = 192.
						Aya = (byte)((Axa + Aya) - (((Axa * Aya) + 0xFF) >> 8));

						// Shifting a byte left by 24 can yield a negative int when alpha is 128 or
						// more, but the added bits still form the intended ARGB pattern.
						rootPath[captionCollection + index] = (Aya << 24) + (Rya << 16) + (Gya << 8) + Bya;
					}
				}
			}
		}

		/// <summary>
		/// Solid-colour variant: lockHandle is one packed ARGB colour, nextWrapper is the mask
		/// array and queryHandle its offset; the destination is packed ARGB ints.
		/// </summary>
		internal override void CloseConnection(int[] rootPath, int captionCollection, int addressHeader, int lockHandle, byte[] nextWrapper, int queryHandle)
		{
			byte Axa;

			byte Ry;
			byte Gy;
			byte By;
			byte Ay;

			// Colour channels never change across pixels, so they are unpacked once before the
			// loop.
			byte Rxa = (byte)((lockHandle >> 16) & 0xFF);
			byte Gxa = (byte)((lockHandle >> 8) & 0xFF);
			byte Bxa = (byte)(lockHandle & 0xFF);

			for (int index = 0; index < addressHeader; index++)
			{
				if (nextWrapper[queryHandle + index] != 0)
				{
					// Alpha is reloaded for every pixel because the mask scaling below overwrites
					// it.
					Axa = (byte)((lockHandle >> 24) & 0xFF);

					if (nextWrapper[queryHandle + index] < 255)
					{
						Axa = (byte)(((Axa * nextWrapper[queryHandle + index]) + 0xFF) >> 8);
					}

					if (Axa != 0)
					{
						byte Rxa_gamma2 = (byte)(((Rxa * Axa) + 0xFF) >> 8);
						byte Gxa_gamma2 = (byte)(((Gxa * Axa) + 0xFF) >> 8);
						byte Bxa_gamma2 = (byte)(((Bxa * Axa) + 0xFF) >> 8);

						Ay = (byte)((rootPath[captionCollection + index] >> 24) & 0xFF);
						Ry = (byte)((rootPath[captionCollection + index] >> 16) & 0xFF);
						Gy = (byte)((rootPath[captionCollection + index] >> 8) & 0xFF);
						By = (byte)(rootPath[captionCollection + index] & 0xFF);

						byte Ry_gamma = (byte)(((Ry * Ay) + 0xFF) >> 8);
						byte Gy_gamma = (byte)(((Gy * Ay) + 0xFF) >> 8);
						byte By_gamma = (byte)(((By * Ay) + 0xFF) >> 8);

						byte one_minus_Aa = (byte)(255 - Ay);
						byte one_minus_Ab = (byte)(255 - Axa);

						Ry = (byte)((Math.Max(Rxa_gamma2 * Ay, Ry_gamma * Axa) + (Rxa_gamma2 * one_minus_Aa) + (Ry_gamma * one_minus_Ab) + 0xFF) >> 8);
						Gy = (byte)((Math.Max(Gxa_gamma2 * Ay, Gy_gamma * Axa) + (Gxa_gamma2 * one_minus_Aa) + (Gy_gamma * one_minus_Ab) + 0xFF) >> 8);
						By = (byte)((Math.Max(Bxa_gamma2 * Ay, By_gamma * Axa) + (Bxa_gamma2 * one_minus_Aa) + (By_gamma * one_minus_Ab) + 0xFF) >> 8);
						Ay = (byte)((Axa + Ay) - (((Axa * Ay) + 0xFF) >> 8));

						rootPath[captionCollection + index] = (Ay << 24) + (Ry << 16) + (Gy << 8) + By;
					}
				}
			}
		}

		/// <summary>
		/// Byte variant where source and destination store four bytes per pixel in R, G, B, A
		/// order, so channel n of pixel i is at offset + 4*i + n; the mask has one byte per pixel.
		/// </summary>
		internal override void CloseConnection(byte[] rootPath, int captionCollection, int addressHeader, byte[] lockHandle, int nextWrapper, byte[] queryHandle, int messageMap)
		{
			for (int index = 0; index < addressHeader; index++)
			{
				if (queryHandle[messageMap + index] != 0)
				{
					byte Rxa = lockHandle[nextWrapper + (4 * index)];
					byte Gxa = lockHandle[nextWrapper + (4 * index) + 1];
					byte Bxa = lockHandle[nextWrapper + (4 * index) + 2];
					byte Axa = lockHandle[nextWrapper + (4 * index) + 3];

					if (queryHandle[messageMap + index] < 255)
					{
						Axa = (byte)(((Axa * queryHandle[messageMap + index]) + 0xFF) >> 8);
					}

					if (Axa != 0)
					{
						byte Rxa_gamma = (byte)(((Rxa * Axa) + 0xFF) >> 8);
						byte Gxa_gamma = (byte)(((Gxa * Axa) + 0xFF) >> 8);
						byte Bxa_gamma = (byte)(((Bxa * Axa) + 0xFF) >> 8);

						byte Rya = rootPath[captionCollection + (4 * index)];
						byte Gya = rootPath[captionCollection + (4 * index) + 1];
						byte Bya = rootPath[captionCollection + (4 * index) + 2];
						byte Aya = rootPath[captionCollection + (4 * index) + 3];

						byte Rya_gamma = (byte)(((Rya * Aya) + 0xFF) >> 8);
						byte Gya_gamma = (byte)(((Gya * Aya) + 0xFF) >> 8);
						byte Bya_gamma = (byte)(((Bya * Aya) + 0xFF) >> 8);

						byte one_minus_Aa = (byte)(255 - Aya);
						byte one_minus_Ab = (byte)(255 - Axa);

						Rya = (byte)((Math.Max(Rxa_gamma * Aya, Rya_gamma * Axa) + (Rxa_gamma * one_minus_Aa) + (Rya_gamma * one_minus_Ab) + 0xFF) >> 8);
						Gya = (byte)((Math.Max(Gxa_gamma * Aya, Gya_gamma * Axa) + (Gxa_gamma * one_minus_Aa) + (Gya_gamma * one_minus_Ab) + 0xFF) >> 8);
						Bya = (byte)((Math.Max(Bxa_gamma * Aya, Bya_gamma * Axa) + (Bxa_gamma * one_minus_Aa) + (Bya_gamma * one_minus_Ab) + 0xFF) >> 8);
						Aya = (byte)((Axa + Aya) - (((Axa * Aya) + 0xFF) >> 8));

						// The four blended channels go back to the same slots they were read from.
						rootPath[captionCollection + (4 * index)] = Rya;
						rootPath[captionCollection + (4 * index) + 1] = Gya;
						rootPath[captionCollection + (4 * index) + 2] = Bya;
						rootPath[captionCollection + (4 * index) + 3] = Aya;
					}
				}
			}
		}

		/// <summary>
		/// Solid packed ARGB colour blended into an RGBA byte destination under a per-pixel mask.
		/// </summary>
		internal override void CloseConnection(byte[] rootPath, int captionCollection, int addressHeader, int lockHandle, byte[] nextWrapper, int queryHandle)
		{
			byte Axa;

			byte Ry;
			byte Gy;
			byte By;
			byte Ay;

			byte Rxa = (byte)((lockHandle >> 16) & 0xFF);
			byte Gxa = (byte)((lockHandle >> 8) & 0xFF);
			byte Bxa = (byte)(lockHandle & 0xFF);

			for (int index = 0; index < addressHeader; index++)
			{
				if (nextWrapper[queryHandle + index] != 0)
				{
					Axa = (byte)((lockHandle >> 24) & 0xFF);

					if (nextWrapper[queryHandle + index] < 255)
					{
						Axa = (byte)(((Axa * nextWrapper[queryHandle + index]) + 0xFF) >> 8);
					}

					if (Axa != 0)
					{
						byte Rxa_gamma2 = (byte)(((Rxa * Axa) + 0xFF) >> 8);
						byte Gxa_gamma2 = (byte)(((Gxa * Axa) + 0xFF) >> 8);
						byte Bxa_gamma2 = (byte)(((Bxa * Axa) + 0xFF) >> 8);

						Ry = rootPath[captionCollection + (4 * index)];
						Gy = rootPath[captionCollection + (4 * index) + 1];
						By = rootPath[captionCollection + (4 * index) + 2];
						Ay = rootPath[captionCollection + (4 * index) + 3];

						byte Ry_gamma = (byte)(((Ry * Ay) + 0xFF) >> 8);
						byte Gy_gamma = (byte)(((Gy * Ay) + 0xFF) >> 8);
						byte By_gamma = (byte)(((By * Ay) + 0xFF) >> 8);

						byte one_minus_Aa = (byte)(255 - Ay);
						byte one_minus_Ab = (byte)(255 - Axa);

						Ry = (byte)((Math.Max(Rxa_gamma2 * Ay, Ry_gamma * Axa) + (Rxa_gamma2 * one_minus_Aa) + (Ry_gamma * one_minus_Ab) + 0xFF) >> 8);
						Gy = (byte)((Math.Max(Gxa_gamma2 * Ay, Gy_gamma * Axa) + (Gxa_gamma2 * one_minus_Aa) + (Gy_gamma * one_minus_Ab) + 0xFF) >> 8);
						By = (byte)((Math.Max(Bxa_gamma2 * Ay, By_gamma * Axa) + (Bxa_gamma2 * one_minus_Aa) + (By_gamma * one_minus_Ab) + 0xFF) >> 8);
						Ay = (byte)((Axa + Ay) - (((Axa * Ay) + 0xFF) >> 8));

						rootPath[captionCollection + (4 * index)] = Ry;
						rootPath[captionCollection + (4 * index) + 1] = Gy;
						rootPath[captionCollection + (4 * index) + 2] = By;
						rootPath[captionCollection + (4 * index) + 3] = Ay;
					}
				}
			}
		}

		// rgb version - doesn't alter alpha
		internal override void ProcessDrive(byte[] rootPath, int captionCollection, int addressHeader, byte[] lockHandle, int nextWrapper, byte[] queryHandle, int messageMap)
		{
			// The destination has no alpha channel, so it is treated as fully opaque throughout.
			byte Aya = 255;

			for (int index = 0; index < addressHeader; index++)
			{
				if (queryHandle[messageMap + index] != 0)
				{
					byte Rxa = lockHandle[nextWrapper + (4 * index)];
					byte Gxa = lockHandle[nextWrapper + (4 * index) + 1];
					byte Bxa = lockHandle[nextWrapper + (4 * index) + 2];
					byte Axa = lockHandle[nextWrapper + (4 * index) + 3];

					if (queryHandle[messageMap + index] < 255)
					{
						Axa = (byte)(((Axa * queryHandle[messageMap + index]) + 0xFF) >> 8);
					}

					if (Axa != 0)
					{
						byte Rxa_gamma = (byte)(((Rxa * Axa) + 0xFF) >> 8);
						byte Gxa_gamma = (byte)(((Gxa * Axa) + 0xFF) >> 8);
						byte Bxa_gamma = (byte)(((Bxa * Axa) + 0xFF) >> 8);

						// Destination pixels are three bytes wide, while source pixels remain four
						// bytes wide.
						byte Rya = rootPath[captionCollection + (3 * index)];
						byte Gya = rootPath[captionCollection + (3 * index) + 1];
						byte Bya = rootPath[captionCollection + (3 * index) + 2];

						// With destination alpha fixed at 255 this keeps the value unchanged: (x *
						// 255 + 255) >> 8 equals x for every byte x.
						byte Rya_alpha = (byte)(((Rya * Aya) + 0xFF) >> 8);
						byte Gya_alpha = (byte)(((Gya * Aya) + 0xFF) >> 8);
						byte Bya_alpha = (byte)(((Bya * Aya) + 0xFF) >> 8);

						byte one_minus_Aa = (byte)(255 - Aya);
						byte one_minus_Ab = (byte)(255 - Axa);

						// Because one_minus_Aa is 0 here, the source term weighted by it drops out
						// and only the max and the destination-weighted term remain.
						Rya = (byte)((Math.Max(Rxa_gamma * Aya, Rya_alpha * Axa) + (Rxa_gamma * one_minus_Aa) + (Rya_alpha * one_minus_Ab) + 0xFF) >> 8);
						Gya = (byte)((Math.Max(Gxa_gamma * Aya, Gya_alpha * Axa) + (Gxa_gamma * one_minus_Aa) + (Gya_alpha * one_minus_Ab) + 0xFF) >> 8);
						Bya = (byte)((Math.Max(Bxa_gamma * Aya, Bya_alpha * Axa) + (Bxa_gamma * one_minus_Aa) + (Bya_alpha * one_minus_Ab) + 0xFF) >> 8);

						// Only the three colour bytes are written; no alpha is computed or stored.
						rootPath[captionCollection + (3 * index)] = Rya;
						rootPath[captionCollection + (3 * index) + 1] = Gya;
						rootPath[captionCollection + (3 * index) + 2] = Bya;
					}
				}
			}
		}

		// rgb version - doesn't alter alpha
		internal override void ProcessDrive(byte[] rootPath, int captionCollection, int addressHeader, int lockHandle, byte[] nextWrapper, int queryHandle)
		{
			// As in the per-pixel RGB variant, the three-byte destination is treated as opaque.
			byte Aya = 255;

			byte Axa;

			byte Rya;
			byte Gya;
			byte Bya;

			// Only colour is unpacked up front; alpha is taken per pixel inside the loop so the
			// mask can scale it.
			byte Rxa = (byte)((lockHandle >> 16) & 0xFF);
			byte Gxa = (byte)((lockHandle >> 8) & 0xFF);
			byte Bxa = (byte)(lockHandle & 0xFF);

			for (int index = 0; index < addressHeader; index++)
			{
				if (nextWrapper[queryHandle + index] != 0)
				{
					Axa = (byte)((lockHandle >> 24) & 0xFF);

					if (nextWrapper[queryHandle + index] < 255)
					{
						Axa = (byte)(((Axa * nextWrapper[queryHandle + index]) + 0xFF) >> 8);
					}

					if (Axa != 0)
					{
						byte Rxa_gamma2 = (byte)(((Rxa * Axa) + 0xFF) >> 8);
						byte Gxa_gamma2 = (byte)(((Gxa * Axa) + 0xFF) >> 8);
						byte Bxa_gamma2 = (byte)(((Bxa * Axa) + 0xFF) >> 8);

						Rya = rootPath[captionCollection + (3 * index)];
						Gya = rootPath[captionCollection + (3 * index) + 1];
						Bya = rootPath[captionCollection + (3 * index) + 2];

						byte Rya_alpha = (byte)(((Rya * Aya) + 0xFF) >> 8);
						byte Gya_alpha = (byte)(((Gya * Aya) + 0xFF) >> 8);
						byte Bya_alpha = (byte)(((Bya * Aya) + 0xFF) >> 8);

						byte one_minus_Aa = (byte)(255 - Aya);
						byte one_minus_Ab = (byte)(255 - Axa);

						Rya = (byte)((Math.Max(Rxa_gamma2 * Aya, Rya_alpha * Axa) + (Rxa_gamma2 * one_minus_Aa) + (Rya_alpha * one_minus_Ab) + 0xFF) >> 8);
						Gya = (byte)((Math.Max(Gxa_gamma2 * Aya, Gya_alpha * Axa) + (Gxa_gamma2 * one_minus_Aa) + (Gya_alpha * one_minus_Ab) + 0xFF) >> 8);
						Bya = (byte)((Math.Max(Bxa_gamma2 * Aya, Bya_alpha * Axa) + (Bxa_gamma2 * one_minus_Aa) + (Bya_alpha * one_minus_Ab) + 0xFF) >> 8);

						rootPath[captionCollection + (3 * index)] = Rya;
						rootPath[captionCollection + (3 * index) + 1] = Gya;
						rootPath[captionCollection + (3 * index) + 2] = Bya;
					}
				}
			}
		}

		// gray version - doesn't alter alpha
		internal override void FindBuilder(byte[] rootPath, int captionCollection, int addressHeader, byte[] lockHandle, int nextWrapper, byte[] queryHandle, int messageMap)
		{
			// Source pixels are two bytes (gray value, then alpha) and destination pixels are one
			// gray byte treated as opaque.
			byte Aya = 255;

			for (int index = 0; index < addressHeader; index++)
			{
				if (queryHandle[messageMap + index] != 0)
				{
					// The gray value is read into the red variable and run through the same
					// single-channel formula.
					byte Rxa = lockHandle[nextWrapper + (2 * index)];
					byte Axa = lockHandle[nextWrapper + (2 * index) + 1];

					if (queryHandle[messageMap + index] < 255)
					{
						Axa = (byte)(((Axa * queryHandle[messageMap + index]) + 0xFF) >> 8);
					}

					if (Axa != 0)
					{
						byte Rxa_gamma = (byte)(((Rxa * Axa) + 0xFF) >> 8);

						byte Rya = rootPath[captionCollection + index];
						byte Rya_alpha = (byte)(((Rya * Aya) + 0xFF) >> 8);

						byte one_minus_Aa = (byte)(255 - Aya);
						byte one_minus_Ab = (byte)(255 - Axa);

						Rya = (byte)((Math.Max(Rxa_gamma * Aya, Rya_alpha * Axa) + (Rxa_gamma * one_minus_Aa) + (Rya_alpha * one_minus_Ab) + 0xFF) >> 8);

						rootPath[captionCollection + index] = Rya;
					}
				}
			}
		}

		// gray version - doesn't alter alpha
		internal override void FindBuilder(byte[] rootPath, int captionCollection, int addressHeader, int lockHandle, byte[] nextWrapper, int queryHandle)
		{
			byte Aya = 255;

			byte Axa;

			byte Rya;

			// The solid gray colour keeps its value in the low byte and its alpha in the next
			// byte, unlike the ARGB layout used by the colour variants.
			byte Rxa = (byte)(lockHandle & 0xFF);

			for (int index = 0; index < addressHeader; index++)
			{
				if (nextWrapper[queryHandle + index] != 0)
				{
					// Reloaded per pixel since the mask scaling overwrites it.
					Axa = (byte)((lockHandle >> 8) & 0xFF);

					if (nextWrapper[queryHandle + index] < 255)
					{
						Axa = (byte)(((Axa * nextWrapper[queryHandle + index]) + 0xFF) >> 8);
					}

					if (Axa != 0)
					{
						byte Rxa_gamma2 = (byte)(((Rxa * Axa) + 0xFF) >> 8);

						// Destination stride is one byte per pixel here, the same as the mask.
						Rya = rootPath[captionCollection + index];
						byte Rya_alpha = (byte)(((Rya * Aya) + 0xFF) >> 8);

						byte one_minus_Aa = (byte)(255 - Aya);
						byte one_minus_Ab = (byte)(255 - Axa);

						Rya = (byte)((Math.Max(Rxa_gamma2 * Aya, Rya_alpha * Axa) + (Rxa_gamma2 * one_minus_Aa) + (Rya_alpha * one_minus_Ab) + 0xFF) >> 8);

						rootPath[captionCollection + index] = Rya;
					}
				}
			}
		}

		// gray version
		internal override void FindCommand(byte[] rootPath, int captionCollection, int addressHeader, byte[] lockHandle, int nextWrapper, byte[] queryHandle, int messageMap)
		{
			// Both source and destination are two bytes per pixel (gray, alpha), so unlike the
			// other gray variant the destination alpha takes part in the blend and is updated.
			byte Rxa;
			byte Axa;

			byte Rya;
			byte Aya;

			for (int index = 0; index < addressHeader; index++)
			{
				if (queryHandle[messageMap + index] != 0)
				{
					Rxa = lockHandle[nextWrapper + (2 * index)];
					Axa = lockHandle[nextWrapper + (2 * index) + 1];

					if (queryHandle[messageMap + index] < 255)
					{
						Axa = (byte)(((Axa * queryHandle[messageMap + index]) + 0xFF) >> 8);
					}

					if (Axa != 0)
					{
						byte Rxa_alpha = (byte)(((Rxa * Axa) + 0xFF) >> 8);

						Rya = rootPath[captionCollection + (2 * index)];
						Aya = rootPath[captionCollection + (2 * index) + 1];

						// Destination gray is premultiplied by its own stored alpha, so a
						// transparent destination pixel contributes nothing.
						byte Rya_gamma = (byte)(((Rya * Aya) + 0xFF) >> 8);

						byte one_minus_Aa = (byte)(255 - Aya);
						byte one_minus_Ab = (byte)(255 - Axa);

						Rya = (byte)((Math.Max(Rxa_alpha * Aya, Rya_gamma * Axa) + (Rxa_alpha * one_minus_Aa) + (Rya_gamma * one_minus_Ab) + 0xFF) >> 8);
						// Destination alpha becomes the union of both alphas, as in the RGBA
						// variants.
						Aya = (byte)((Axa + Aya) - (((Axa * Aya) + 0xFF) >> 8));

						rootPath[captionCollection + (2 * index)] = Rya;
						rootPath[captionCollection + (2 * index) + 1] = Aya;
					}
				}
			}
		}

		// gray version
		internal override void FindCommand(byte[] rootPath, int captionCollection, int addressHeader, int lockHandle, byte[] nextWrapper, int queryHandle)
		{
			byte Axa;

			byte Rya;
			byte Aya;

			// Gray value from the low byte of the packed solid colour; alpha from bits 8-15 is
			// read inside the loop.
			byte Rxa = (byte)(lockHandle & 0xFF);

			for (int index = 0; index < addressHeader; index++)
			{
				if (nextWrapper[queryHandle + index] != 0)
				{
					Axa = (byte)((lockHandle >> 8) & 0xFF);

					if (nextWrapper[queryHandle + index] < 255)
					{
						Axa = (byte)(((Axa * nextWrapper[queryHandle + index]) + 0xFF) >> 8);
					}

					if (Axa != 0)
					{
						byte Rxa_alpha = (byte)(((Rxa * Axa) + 0xFF) >> 8);

						// The destination gray and alpha are read from the pair at offset +
						// 2*index.
						Rya = rootPath[captionCollection + (2 * index)];
						Aya = rootPath[captionCollection + (2 * index) + 1];

						byte Rya_gamma = (byte)(((Rya * Aya) + 0xFF) >> 8);

						byte one_minus_Aa = (byte)(255 - Aya);
						byte one_minus_Ab = (byte)(255 - Axa);

						Rya = (byte)((Math.Max(Rxa_alpha * Aya, Rya_gamma * Axa) + (Rxa_alpha * one_minus_Aa) + (Rya_gamma * one_minus_Ab) + 0xFF) >> 8);
						// The new alpha is written after the gray byte, keeping the
						// gray-then-alpha order the values were read in.
						Aya = (byte)((Axa + Aya) - (((Axa * Aya) + 0xFF) >> 8));

						rootPath[captionCollection + (2 * index)] = Rya;
						rootPath[captionCollection + (2 * index) + 1] = Aya;
					}
				}
			}
		}
	}
}
