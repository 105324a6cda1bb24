/*
 * Composites source pixels onto a destination buffer in place with the three-case soft-light
 * blend, computed in double precision. Each method walks count pixels and skips those with zero
 * coverage or zero coverage-scaled source alpha. It turns coverage-scaled source channels and
 * destination channels into fractions of 1, picks one of three formulas per channel, and rounds
 * back to bytes. RemoveDevice serves packed ARGB ints and 4-byte RGBA, merging alpha with a union
 * rule, while ViewConnection serves 3-byte RGB taken as opaque. Overloads with an int source blend
 * one packed color into every pixel.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Overrides members with the same signatures, buffer layouts and offset meanings as the
	/// matching DeviceAttribute overloads; only the per-channel formula differs.
	/// </summary>
	internal class ServerEventArgs : DriveOptions
	{
		public ServerEventArgs() : base()
		{
		}
		/// <summary>
		/// Source and destination hold one packed ARGB int per pixel, and coverage bytes sit at
		/// keywords + i. An offset out of range throws from the array access after earlier pixels
		/// are already written, and a count of zero or less changes nothing.
		/// </summary>
		internal override void RemoveDevice(int[] currentWindow, int managerLength, int currentMessage, int[] caption, int colorSet, byte[] generatorCount, int keywords)
		{
			byte r, g, b, a, sA, sR, sG, sB;
			double sBg, sBr, sBb, sBa;

			for (int i = 0; i < currentMessage; ++i)
			{
				if (generatorCount[keywords + i] == 0)
				{
					continue;
				}

				sA = (byte)((caption[colorSet + i] >> 24) & 0xff);
				sR = (byte)((caption[colorSet + i] >> 16) & 0xff);
				sG = (byte)((caption[colorSet + i] >> 8) & 0xff);
				sB = (byte)(caption[colorSet + i] & 0xff);

				// Each source value times coverage is divided by 65025 = 255·255, giving a
				// fraction that already includes coverage; sR = 128 at full coverage gives 32640 /
				// 65025 ≈ 0.502. sBa comes from red, sBg from green, sBr from blue and sBb from
				// alpha. Color is not multiplied by alpha here.
				sBa = (double)(sR * generatorCount[keywords + i]) / 65025;
				sBg = (double)(sG * generatorCount[keywords + i]) / 65025;
				sBr = (double)(sB * generatorCount[keywords + i]) / 65025;
				sBb = (double)(sA * generatorCount[keywords + i]) / 65025;

				// With coverage already nonzero, sBb is zero only when source alpha is zero, and
				// then the pixel is left unchanged.
				if (sBb <= 0)
				{
					continue;
				}

				a = (byte)((currentWindow[managerLength + i] >> 24) & 0xff);
				r = (byte)((currentWindow[managerLength + i] >> 16) & 0xff);
				g = (byte)((currentWindow[managerLength + i] >> 8) & 0xff);
				b = (byte)(currentWindow[managerLength + i] & 0xff);

				double bR = (double)(r) / 255;
				double bG = (double)(g) / 255;
				double bB = (double)(b) / 255;
				// A destination alpha of 0 becomes 1/255, so the divisions by backdropAlpha below
				// never divide by zero. Destination channels enter the formulas as stored, not
				// multiplied by alpha.
				double backdropAlpha = (double)(a == 0 ? 1 : a) / 255;

				// The coverage-scaled sA feeds only the final alpha union; the color formulas use
				// sBb. sA is reread every iteration, so overwriting it affects only this pixel.
				if (generatorCount[keywords + i] < 255)
				{
					sA = (byte)((sA * generatorCount[keywords + i] + 0xff) >> 8);
				}
				// This first case applies when twice the source channel is below the source alpha.
				// Example at full coverage with sR = 64, sA = 255, r = 128 and an opaque
				// destination: sBa ≈ 0.251 and sBb = 1, so bR = 0.502·(1 + 0.498·(0.502 − 1)) ≈
				// 0.377.
				if (2 * sBa < sBb)
				{
					bR = bR * (sBb + (1 - bR / backdropAlpha) * (2 * sBa - sBb)) + sBa * (1 - backdropAlpha) + bR * (1 - sBb);
				}
				else if (8 * bR <= backdropAlpha)
				{
					// The second case is reached when twice the source channel is at least the
					// source alpha and the destination channel is at most one eighth of
					// backdropAlpha. The factor (3 − 8·bR/backdropAlpha) applies only here.
					bR = bR * (sBb + (1 - bR / backdropAlpha) * (2 * sBa - sBb) * (3 - 8 * bR / backdropAlpha)) + sBa * (1 - backdropAlpha) + bR * (1 - sBb);
				}
				else
				{
					// The third case uses the square root of the destination fraction. Green and
					// blue repeat the same test with their own values, so each channel can take a
					// different branch.
					bR = bR * sBb + (Math.Sqrt(bR / backdropAlpha) * backdropAlpha - bR) * (2 * sBa - sBb) + sBa * (1 - backdropAlpha) + bR * (1 - sBb);
				}
				if (2 * sBg < sBb)
				{
					bG = bG * (sBb + (1 - bG / backdropAlpha) * (2 * sBg - sBb)) + sBg * (1 - backdropAlpha) + bG * (1 - sBb);
				}
				else if (8 * bG <= backdropAlpha)
				{
					bG = bG * (sBb + (1 - bG / backdropAlpha) * (2 * sBg - sBb) * (3 - 8 * bG / backdropAlpha)) + sBg * (1 - backdropAlpha) + bG * (1 - sBb);
				}
				else
				{
					bG = bG * sBb + (Math.Sqrt(bG / backdropAlpha) * backdropAlpha - bG) * (2 * sBg - sBb) + sBg * (1 - backdropAlpha) + bG * (1 - sBb);
				}
				if (2 * sBr < sBb)
				{
					bB = bB * (sBb + (1 - bB / backdropAlpha) * (2 * sBr - sBb)) + sBr * (1 - backdropAlpha) + bB * (1 - sBb);
				}
				else if (8 * bB <= backdropAlpha)
				{
					bB = bB * (sBb + (1 - bB / backdropAlpha) * (2 * sBr - sBb) * (3 - 8 * bB / backdropAlpha)) + sBr * (1 - backdropAlpha) + bB * (1 - sBb);
				}
				else
				{
					bB = bB * sBb + (Math.Sqrt(bB / backdropAlpha) * backdropAlpha - bB) * (2 * sBr - sBb) + sBr * (1 - backdropAlpha) + bB * (1 - sBb);
				}
				// Adding 0.5 before the byte cast rounds to nearest: 0.377·255 ≈ 96.25 becomes 96.
				r = (byte)(bR * 255 + 0.5);
				g = (byte)(bG * 255 + 0.5);
				b = (byte)(bB * 255 + 0.5);
				// Alpha is the same union as in DeviceAttribute, on coverage-scaled source alpha:
				// 128 with 128 gives 192.
				a = (byte)(sA + a - ((sA * a + 0xff) >> 8));
				currentWindow[managerLength + i] = (a << 24) + (r << 16) + (g << 8) + b;
			}
		}

		/// <summary>
		/// The single packed ARGB color is unpacked once, before the loop, and coverage comes from
		/// colorSet at generatorCount + i.
		/// </summary>
		internal override void RemoveDevice(int[] currentWindow, int managerLength, int currentMessage, int caption, byte[] colorSet, int generatorCount)
		{
			byte r, g, b, a;
			double sBg, sBr, sBb, sBa;

			byte sA = (byte)((caption >> 24) & 0xff);
			byte sR = (byte)((caption >> 16) & 0xff);
			byte sG = (byte)((caption >> 8) & 0xff);
			byte sB = (byte)(caption & 0xff);

			for (int i = 0; i < currentMessage; ++i)
			{
				if (colorSet[generatorCount + i] == 0)
				{
					continue;
				}

				sBa = (double)(sR * colorSet[generatorCount + i]) / 65025;
				sBg = (double)(sG * colorSet[generatorCount + i]) / 65025;
				sBr = (double)(sB * colorSet[generatorCount + i]) / 65025;
				sBb = (double)(sA * colorSet[generatorCount + i]) / 65025;

				if (sBb <= 0)
				{
					continue;
				}

				a = (byte)((currentWindow[managerLength + i] >> 24) & 0xff);
				r = (byte)((currentWindow[managerLength + i] >> 16) & 0xff);
				g = (byte)((currentWindow[managerLength + i] >> 8) & 0xff);
				b = (byte)(currentWindow[managerLength + i] & 0xff);

				double bR = (double)(r) / 255;
				double bG = (double)(g) / 255;
				double bB = (double)(b) / 255;
				double backdropAlpha = (double)(a == 0 ? 1 : a) / 255;

				// The scaled alpha goes into its own local because sA is read only once, before
				// the loop. Writing the scaled value back into sA would compound coverage scaling
				// onto every later pixel.
				byte alpha = sA;
				if (colorSet[generatorCount + i] < 255)
				{
					alpha = (byte)((sA * colorSet[generatorCount + i] + 0xff) >> 8);
				}
				if (2 * sBa < sBb)
				{
					bR = bR * (sBb + (1 - bR / backdropAlpha) * (2 * sBa - sBb)) + sBa * (1 - backdropAlpha) + bR * (1 - sBb);
				}
				else if (8 * bR <= backdropAlpha)
				{
					bR = bR * (sBb + (1 - bR / backdropAlpha) * (2 * sBa - sBb) * (3 - 8 * bR / backdropAlpha)) + sBa * (1 - backdropAlpha) + bR * (1 - sBb);
				}
				else
				{
					bR = bR * sBb + (Math.Sqrt(bR / backdropAlpha) * backdropAlpha - bR) * (2 * sBa - sBb) + sBa * (1 - backdropAlpha) + bR * (1 - sBb);
				}
				if (2 * sBg < sBb)
				{
					bG = bG * (sBb + (1 - bG / backdropAlpha) * (2 * sBg - sBb)) + sBg * (1 - backdropAlpha) + bG * (1 - sBb);
				}
				else if (8 * bG <= backdropAlpha)
				{
					bG = bG * (sBb + (1 - bG / backdropAlpha) * (2 * sBg - sBb) * (3 - 8 * bG / backdropAlpha)) + sBg * (1 - backdropAlpha) + bG * (1 - sBb);
				}
				else
				{
					bG = bG * sBb + (Math.Sqrt(bG / backdropAlpha) * backdropAlpha - bG) * (2 * sBg - sBb) + sBg * (1 - backdropAlpha) + bG * (1 - sBb);
				}
				if (2 * sBr < sBb)
				{
					bB = bB * (sBb + (1 - bB / backdropAlpha) * (2 * sBr - sBb)) + sBr * (1 - backdropAlpha) + bB * (1 - sBb);
				}
				else if (8 * bB <= backdropAlpha)
				{
					bB = bB * (sBb + (1 - bB / backdropAlpha) * (2 * sBr - sBb) * (3 - 8 * bB / backdropAlpha)) + sBr * (1 - backdropAlpha) + bB * (1 - sBb);
				}
				else
				{
					bB = bB * sBb + (Math.Sqrt(bB / backdropAlpha) * backdropAlpha - bB) * (2 * sBr - sBb) + sBr * (1 - backdropAlpha) + bB * (1 - sBb);
				}
				r = (byte)(bR * 255 + 0.5);
				g = (byte)(bG * 255 + 0.5);
				b = (byte)(bB * 255 + 0.5);
				a = (byte)(alpha + a - ((alpha * a + 0xff) >> 8));
				currentWindow[managerLength + i] = (a << 24) + (r << 16) + (g << 8) + b;
			}
		}

		/// <summary>
		/// Source and destination use 4 bytes per pixel, R, G, B, A by position, at offset + 4·i,
		/// with one coverage byte per pixel at keywords + i.
		/// </summary>
		internal override void RemoveDevice(byte[] currentWindow, int managerLength, int currentMessage, byte[] caption, int colorSet, byte[] generatorCount, int keywords)
		{
			byte r, g, b, a, sA, sR, sG, sB;
			double sBg, sBr, sBb, sBa;

			for (int i = 0; i < currentMessage; ++i)
			{
				if (generatorCount[keywords + i] == 0)
				{
					continue;
				}

				sR = caption[colorSet + 4 * i];
				sG = caption[colorSet + 4 * i + 1];
				sB = caption[colorSet + 4 * i + 2];
				sA = caption[colorSet + 4 * i + 3];

				sBa = (double)(sR * generatorCount[keywords + i]) / 65025;
				sBg = (double)(sG * generatorCount[keywords + i]) / 65025;
				sBr = (double)(sB * generatorCount[keywords + i]) / 65025;
				sBb = (double)(sA * generatorCount[keywords + i]) / 65025;

				if (sBb <= 0)
				{
					continue;
				}

				r = currentWindow[managerLength + 4 * i];
				g = currentWindow[managerLength + 4 * i + 1];
				b = currentWindow[managerLength + 4 * i + 2];
				a = currentWindow[managerLength + 4 * i + 3];

				double bR = (double)(r) / 255;
				double bG = (double)(g) / 255;
				double bB = (double)(b) / 255;
				double backdropAlpha = (double)(a == 0 ? 1 : a) / 255;

				if (generatorCount[keywords + i] < 255)
				{
					sA = (byte)((sA * generatorCount[keywords + i] + 0xff) >> 8);
				}
				if (2 * sBa < sBb)
				{
					bR = bR * (sBb + (1 - bR / backdropAlpha) * (2 * sBa - sBb)) + sBa * (1 - backdropAlpha) + bR * (1 - sBb);
				}
				else if (8 * bR <= backdropAlpha)
				{
					bR = bR * (sBb + (1 - bR / backdropAlpha) * (2 * sBa - sBb) * (3 - 8 * bR / backdropAlpha)) + sBa * (1 - backdropAlpha) + bR * (1 - sBb);
				}
				else
				{
					bR = bR * sBb + (Math.Sqrt(bR / backdropAlpha) * backdropAlpha - bR) * (2 * sBa - sBb) + sBa * (1 - backdropAlpha) + bR * (1 - sBb);
				}
				if (2 * sBg < sBb)
				{
					bG = bG * (sBb + (1 - bG / backdropAlpha) * (2 * sBg - sBb)) + sBg * (1 - backdropAlpha) + bG * (1 - sBb);
				}
				else if (8 * bG <= backdropAlpha)
				{
					bG = bG * (sBb + (1 - bG / backdropAlpha) * (2 * sBg - sBb) * (3 - 8 * bG / backdropAlpha)) + sBg * (1 - backdropAlpha) + bG * (1 - sBb);
				}
				else
				{
					bG = bG * sBb + (Math.Sqrt(bG / backdropAlpha) * backdropAlpha - bG) * (2 * sBg - sBb) + sBg * (1 - backdropAlpha) + bG * (1 - sBb);
				}
				if (2 * sBr < sBb)
				{
					bB = bB * (sBb + (1 - bB / backdropAlpha) * (2 * sBr - sBb)) + sBr * (1 - backdropAlpha) + bB * (1 - sBb);
				}
				else if (8 * bB <= backdropAlpha)
				{
					bB = bB * (sBb + (1 - bB / backdropAlpha) * (2 * sBr - sBb) * (3 - 8 * bB / backdropAlpha)) + sBr * (1 - backdropAlpha) + bB * (1 - sBb);
				}
				else
				{
					bB = bB * sBb + (Math.Sqrt(bB / backdropAlpha) * backdropAlpha - bB) * (2 * sBr - sBb) + sBr * (1 - backdropAlpha) + bB * (1 - sBb);
				}
				r = (byte)(bR * 255 + 0.5);
				g = (byte)(bG * 255 + 0.5);
				b = (byte)(bB * 255 + 0.5);
				a = (byte)(sA + a - ((sA * a + 0xff) >> 8));
				currentWindow[managerLength + 4 * i] = r;
				currentWindow[managerLength + 4 * i + 1] = g;
				currentWindow[managerLength + 4 * i + 2] = b;
				currentWindow[managerLength + 4 * i + 3] = a;
			}
		}

		/// <summary>
		/// Packed ARGB color over a 4-byte RGBA destination. As in the other packed overload, the
		/// color is unpacked once and the scaled alpha kept in a separate local.
		/// </summary>
		internal override void RemoveDevice(byte[] currentWindow, int managerLength, int currentMessage, int caption, byte[] colorSet, int generatorCount)
		{
			byte r, g, b, a;
			double sBg, sBr, sBb, sBa;

			byte sA = (byte)((caption >> 24) & 0xff);
			byte sR = (byte)((caption >> 16) & 0xff);
			byte sG = (byte)((caption >> 8) & 0xff);
			byte sB = (byte)(caption & 0xff);

			for (int i = 0; i < currentMessage; ++i)
			{
				if (colorSet[generatorCount + i] == 0)
				{
					continue;
				}

				sBa = (double)(sR * colorSet[generatorCount + i]) / 65025;
				sBg = (double)(sG * colorSet[generatorCount + i]) / 65025;
				sBr = (double)(sB * colorSet[generatorCount + i]) / 65025;
				sBb = (double)(sA * colorSet[generatorCount + i]) / 65025;

				if (sBb <= 0)
				{
					continue;
				}

				r = currentWindow[managerLength + 4 * i];
				g = currentWindow[managerLength + 4 * i + 1];
				b = currentWindow[managerLength + 4 * i + 2];
				a = currentWindow[managerLength + 4 * i + 3];

				double bR = (double)(r) / 255;
				double bG = (double)(g) / 255;
				double bB = (double)(b) / 255;
				double backdropAlpha = (double)(a == 0 ? 1 : a) / 255;

				byte alpha = sA;
				if (colorSet[generatorCount + i] < 255)
				{
					alpha = (byte)((sA * colorSet[generatorCount + i] + 0xff) >> 8);
				}
				if (2 * sBa < sBb)
				{
					bR = bR * (sBb + (1 - bR / backdropAlpha) * (2 * sBa - sBb)) + sBa * (1 - backdropAlpha) + bR * (1 - sBb);
				}
				else if (8 * bR <= backdropAlpha)
				{
					bR = bR * (sBb + (1 - bR / backdropAlpha) * (2 * sBa - sBb) * (3 - 8 * bR / backdropAlpha)) + sBa * (1 - backdropAlpha) + bR * (1 - sBb);
				}
				else
				{
					bR = bR * sBb + (Math.Sqrt(bR / backdropAlpha) * backdropAlpha - bR) * (2 * sBa - sBb) + sBa * (1 - backdropAlpha) + bR * (1 - sBb);
				}
				if (2 * sBg < sBb)
				{
					bG = bG * (sBb + (1 - bG / backdropAlpha) * (2 * sBg - sBb)) + sBg * (1 - backdropAlpha) + bG * (1 - sBb);
				}
				else if (8 * bG <= backdropAlpha)
				{
					bG = bG * (sBb + (1 - bG / backdropAlpha) * (2 * sBg - sBb) * (3 - 8 * bG / backdropAlpha)) + sBg * (1 - backdropAlpha) + bG * (1 - sBb);
				}
				else
				{
					bG = bG * sBb + (Math.Sqrt(bG / backdropAlpha) * backdropAlpha - bG) * (2 * sBg - sBb) + sBg * (1 - backdropAlpha) + bG * (1 - sBb);
				}
				if (2 * sBr < sBb)
				{
					bB = bB * (sBb + (1 - bB / backdropAlpha) * (2 * sBr - sBb)) + sBr * (1 - backdropAlpha) + bB * (1 - sBb);
				}
				else if (8 * bB <= backdropAlpha)
				{
					bB = bB * (sBb + (1 - bB / backdropAlpha) * (2 * sBr - sBb) * (3 - 8 * bB / backdropAlpha)) + sBr * (1 - backdropAlpha) + bB * (1 - sBb);
				}
				else
				{
					bB = bB * sBb + (Math.Sqrt(bB / backdropAlpha) * backdropAlpha - bB) * (2 * sBr - sBb) + sBr * (1 - backdropAlpha) + bB * (1 - sBb);
				}
				r = (byte)(bR * 255 + 0.5);
				g = (byte)(bG * 255 + 0.5);
				b = (byte)(bB * 255 + 0.5);
				a = (byte)(alpha + a - ((alpha * a + 0xff) >> 8));
				currentWindow[managerLength + 4 * i] = r;
				currentWindow[managerLength + 4 * i + 1] = g;
				currentWindow[managerLength + 4 * i + 2] = b;
				currentWindow[managerLength + 4 * i + 3] = a;
			}
		}

		/// <summary>
		/// The destination has 3 bytes per pixel at managerLength + 3·i and the source has 4-byte
		/// RGBA. Destination alpha is fixed at 255, so backdropAlpha is exactly 1, the (1 −
		/// backdropAlpha) terms vanish, and source alpha acts only through sBb.
		/// </summary>
		internal override void ViewConnection(byte[] currentWindow, int managerLength, int currentMessage, byte[] caption, int colorSet, byte[] generatorCount, int keywords)
		{
			byte r, g, b, a, sA, sR, sG, sB;
			double sBg, sBr, sBb, sBa;

			for (int i = 0; i < currentMessage; ++i)
			{
				if (generatorCount[keywords + i] == 0)
				{
					continue;
				}

				sR = caption[colorSet + 4 * i];
				sG = caption[colorSet + 4 * i + 1];
				sB = caption[colorSet + 4 * i + 2];
				sA = caption[colorSet + 4 * i + 3];

				sBa = (double)(sR * generatorCount[keywords + i]) / 65025;
				sBg = (double)(sG * generatorCount[keywords + i]) / 65025;
				sBr = (double)(sB * generatorCount[keywords + i]) / 65025;
				sBb = (double)(sA * generatorCount[keywords + i]) / 65025;

				if (sBb <= 0)
				{
					continue;
				}

				r = currentWindow[managerLength + 3 * i];
				g = currentWindow[managerLength + 3 * i + 1];
				b = currentWindow[managerLength + 3 * i + 2];
				a = 0xFF;

				double bR = (double)(r) / 255;
				double bG = (double)(g) / 255;
				double bB = (double)(b) / 255;
				double backdropAlpha = (double)(a == 0 ? 1 : a) / 255;

				if (2 * sBa < sBb)
				{
					bR = bR * (sBb + (1 - bR / backdropAlpha) * (2 * sBa - sBb)) + sBa * (1 - backdropAlpha) + bR * (1 - sBb);
				}
				else if (8 * bR <= backdropAlpha)
				{
					bR = bR * (sBb + (1 - bR / backdropAlpha) * (2 * sBa - sBb) * (3 - 8 * bR / backdropAlpha)) + sBa * (1 - backdropAlpha) + bR * (1 - sBb);
				}
				else
				{
					bR = bR * sBb + (Math.Sqrt(bR / backdropAlpha) * backdropAlpha - bR) * (2 * sBa - sBb) + sBa * (1 - backdropAlpha) + bR * (1 - sBb);
				}
				if (2 * sBg < sBb)
				{
					bG = bG * (sBb + (1 - bG / backdropAlpha) * (2 * sBg - sBb)) + sBg * (1 - backdropAlpha) + bG * (1 - sBb);
				}
				else if (8 * bG <= backdropAlpha)
				{
					bG = bG * (sBb + (1 - bG / backdropAlpha) * (2 * sBg - sBb) * (3 - 8 * bG / backdropAlpha)) + sBg * (1 - backdropAlpha) + bG * (1 - sBb);
				}
				else
				{
					bG = bG * sBb + (Math.Sqrt(bG / backdropAlpha) * backdropAlpha - bG) * (2 * sBg - sBb) + sBg * (1 - backdropAlpha) + bG * (1 - sBb);
				}
				if (2 * sBr < sBb)
				{
					bB = bB * (sBb + (1 - bB / backdropAlpha) * (2 * sBr - sBb)) + sBr * (1 - backdropAlpha) + bB * (1 - sBb);
				}
				else if (8 * bB <= backdropAlpha)
				{
					bB = bB * (sBb + (1 - bB / backdropAlpha) * (2 * sBr - sBb) * (3 - 8 * bB / backdropAlpha)) + sBr * (1 - backdropAlpha) + bB * (1 - sBb);
				}
				else
				{
					bB = bB * sBb + (Math.Sqrt(bB / backdropAlpha) * backdropAlpha - bB) * (2 * sBr - sBb) + sBr * (1 - backdropAlpha) + bB * (1 - sBb);
				}
				r = (byte)(bR * 255 + 0.5);
				g = (byte)(bG * 255 + 0.5);
				b = (byte)(bB * 255 + 0.5);
				// Only the three color bytes are written, so the 3-byte stride holds and the next
				// pixel's bytes stay untouched.
				currentWindow[managerLength + 3 * i] = r;
				currentWindow[managerLength + 3 * i + 1] = g;
				currentWindow[managerLength + 3 * i + 2] = b;
			}
		}
	}
}
