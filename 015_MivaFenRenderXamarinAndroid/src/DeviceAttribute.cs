/*
 * Composites source pixels onto a destination buffer in place with a screen blend, with one method
 * per pixel format. Each method walks count pixels and reads one 8-bit coverage value per pixel
 * from a mask at its own offset. It skips pixels whose coverage is zero or whose source alpha
 * becomes zero, and scales the source by coverage below 255. It then writes p + d − p·d/255 per
 * channel. RemoveDevice serves destinations with alpha (packed ARGB ints or 4-byte RGBA),
 * ViewConnection serves 3-byte RGB taken as opaque, and SelectSymbol serves 1-byte gray. Overloads
 * with an int source blend one packed color into every pixel.
 */
namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Overrides DriveOptions members and adds no fields of its own.
	/// </summary>
	internal class DeviceAttribute : DriveOptions
	{
		public DeviceAttribute() : base()
		{
		}
		/// <summary>
		/// currentWindow and caption hold one ARGB int per pixel, with alpha in bits 24–31, indexed
		/// from managerLength and colorSet; generatorCount holds one coverage byte per pixel from
		/// keywords. An offset past any array end throws IndexOutOfRangeException part-way, after
		/// earlier pixels are already written. A count of zero or less changes nothing.
		/// </summary>
		internal override void RemoveDevice(int[] currentWindow, int managerLength, int currentMessage, int[] caption, int colorSet, byte[] generatorCount, int keywords)
		{
			byte r, g, b, a, sR, sG, sB, sA, pR, pG, pB, dR, dG, dB;

			for (int i = 0; i < currentMessage; i++)
			{
				// Zero coverage leaves the destination pixel exactly as it was and skips reading
				// the source for it.
				if (generatorCount[keywords + i] == 0)
				{
					continue;
				}

				sA = (byte)((caption[colorSet + i] >> 24) & 0xff);
				sR = (byte)((caption[colorSet + i] >> 16) & 0xff);
				sG = (byte)((caption[colorSet + i] >> 8) & 0xff);
				sB = (byte)(caption[colorSet + i] & 0xff);

				// Coverage 255 is used as is. Below that, every source channel, alpha included, is
				// multiplied by coverage/255 through (x·c + 255) >> 8. For x = 200 and c = 128
				// this gives (25600 + 255) >> 8 = 100, close to 200·128/255 ≈ 100.4; x = c = 255
				// gives 255 exactly.
				if (generatorCount[keywords + i] < 255)
				{
					sR = (byte)((sR * generatorCount[keywords + i] + 0xff) >> 8);
					sG = (byte)((sG * generatorCount[keywords + i] + 0xff) >> 8);
					sB = (byte)((sB * generatorCount[keywords + i] + 0xff) >> 8);
					sA = (byte)((sA * generatorCount[keywords + i] + 0xff) >> 8);
				}
				// A source that is fully transparent after scaling cannot change the pixel, so it
				// is skipped before any destination read.
				if (sA == 0)
				{
					continue;
				}
				// Premultiplies source color by source alpha; sA itself stays straight for the
				// alpha union below.
				pR = (byte)((sR * sA + 0xff) >> 8);
				pG = (byte)((sG * sA + 0xff) >> 8);
				pB = (byte)((sB * sA + 0xff) >> 8);

				a = (byte)((currentWindow[managerLength + i] >> 24) & 0xff);
				r = (byte)((currentWindow[managerLength + i] >> 16) & 0xff);
				g = (byte)((currentWindow[managerLength + i] >> 8) & 0xff);
				b = (byte)(currentWindow[managerLength + i] & 0xff);
				// Premultiplies the destination color by its own alpha, so both operands of the
				// screen formula are in the same form.
				dR = (byte)((r * a + 0xff) >> 8);
				dG = (byte)((g * a + 0xff) >> 8);
				dB = (byte)((b * a + 0xff) >> 8);
				// Screen per channel: with p = d = 100, 200 − ((10000 + 255) >> 8) = 200 − 40 =
				// 160.
				r = (byte)(pR + dR - ((pR * dR + 0xff) >> 8));
				g = (byte)(pG + dG - ((pG * dG + 0xff) >> 8));
				b = (byte)(pB + dB - ((pB * dB + 0xff) >> 8));
				// Alpha uses the same union rule on straight alphas: 128 with 128 gives 256 −
				// ((16384 + 255) >> 8) = 192.
				a = (byte)(sA + a - ((sA * a + 0xff) >> 8));

				// Each channel occupies its own byte, so adding the shifted values packs them like
				// a bitwise or; a << 24 sets the sign bit when alpha is 128 or more.
				currentWindow[managerLength + i] = (a << 24) + (r << 16) + (g << 8) + b;
			}
		}

		/// <summary>
		/// Same blend with one packed ARGB color, caption, for every pixel; the coverage mask is
		/// colorSet, read at generatorCount + i. The color is unpacked again each iteration, so one
		/// pixel's coverage scaling never carries into the next.
		/// </summary>
		internal override void RemoveDevice(int[] currentWindow, int managerLength, int currentMessage, int caption, byte[] colorSet, int generatorCount)
		{
			byte r, g, b, a, sR, sG, sB, sA, pR, pG, pB, dR, dG, dB;

			for (int i = 0; i < currentMessage; i++)
			{
				if (colorSet[generatorCount + i] == 0)
				{
					continue;
				}

				sA = (byte)((caption >> 24) & 0xff);
				sR = (byte)((caption >> 16) & 0xff);
				sG = (byte)((caption >> 8) & 0xff);
				sB = (byte)(caption & 0xff);

				if (colorSet[generatorCount + i] < 255)
				{
					sR = (byte)((sR * colorSet[generatorCount + i] + 0xff) >> 8);
					sG = (byte)((sG * colorSet[generatorCount + i] + 0xff) >> 8);
					sB = (byte)((sB * colorSet[generatorCount + i] + 0xff) >> 8);
					sA = (byte)((sA * colorSet[generatorCount + i] + 0xff) >> 8);
				}
				if (sA == 0)
				{
					continue;
				}
				pR = (byte)((sR * sA + 0xff) >> 8);
				pG = (byte)((sG * sA + 0xff) >> 8);
				pB = (byte)((sB * sA + 0xff) >> 8);

				a = (byte)((currentWindow[managerLength + i] >> 24) & 0xff);
				r = (byte)((currentWindow[managerLength + i] >> 16) & 0xff);
				g = (byte)((currentWindow[managerLength + i] >> 8) & 0xff);
				b = (byte)(currentWindow[managerLength + i] & 0xff);
				dR = (byte)((r * a + 0xff) >> 8);
				dG = (byte)((g * a + 0xff) >> 8);
				dB = (byte)((b * a + 0xff) >> 8);
				r = (byte)(pR + dR - ((pR * dR + 0xff) >> 8));
				g = (byte)(pG + dG - ((pG * dG + 0xff) >> 8));
				b = (byte)(pB + dB - ((pB * dB + 0xff) >> 8));
				a = (byte)(sA + a - ((sA * a + 0xff) >> 8));

				currentWindow[managerLength + i] = (a << 24) + (r << 16) + (g << 8) + b;
			}
		}

		/// <summary>
		/// Source and destination store 4 bytes per pixel in R, G, B, A order, so managerLength and
		/// colorSet are byte offsets and pixel i starts at offset + 4·i. Coverage stays one byte
		/// per pixel at keywords + i.
		/// </summary>
		internal override void RemoveDevice(byte[] currentWindow, int managerLength, int currentMessage, byte[] caption, int colorSet, byte[] generatorCount, int keywords)
		{
			byte r, g, b, a, sR, sG, sB, sA, pR, pG, pB, dR, dG, dB;

			for (int i = 0; i < currentMessage; i++)
			{
				if (generatorCount[keywords + i] == 0)
				{
					continue;
				}

				sR = caption[colorSet + 4 * i];
				sG = caption[colorSet + 4 * i + 1];
				sB = caption[colorSet + 4 * i + 2];
				sA = caption[colorSet + 4 * i + 3];

				if (generatorCount[keywords + i] < 255)
				{
					sR = (byte)((sR * generatorCount[keywords + i] + 0xff) >> 8);
					sG = (byte)((sG * generatorCount[keywords + i] + 0xff) >> 8);
					sB = (byte)((sB * generatorCount[keywords + i] + 0xff) >> 8);
					sA = (byte)((sA * generatorCount[keywords + i] + 0xff) >> 8);
				}
				if (sA == 0)
				{
					continue;
				}
				pR = (byte)((sR * sA + 0xff) >> 8);
				pG = (byte)((sG * sA + 0xff) >> 8);
				pB = (byte)((sB * sA + 0xff) >> 8);

				r = currentWindow[managerLength + 4 * i];
				g = currentWindow[managerLength + 4 * i + 1];
				b = currentWindow[managerLength + 4 * i + 2];
				a = currentWindow[managerLength + 4 * i + 3];
				dR = (byte)((r * a + 0xff) >> 8);
				dG = (byte)((g * a + 0xff) >> 8);
				dB = (byte)((b * a + 0xff) >> 8);
				r = (byte)(pR + dR - ((pR * dR + 0xff) >> 8));
				g = (byte)(pG + dG - ((pG * dG + 0xff) >> 8));
				b = (byte)(pB + dB - ((pB * dB + 0xff) >> 8));
				a = (byte)(sA + a - ((sA * a + 0xff) >> 8));

				currentWindow[managerLength + 4 * i] = r;
				currentWindow[managerLength + 4 * i + 1] = g;
				currentWindow[managerLength + 4 * i + 2] = b;
				currentWindow[managerLength + 4 * i + 3] = a;
			}
		}

		/// <summary>
		/// The packed color is still split as ARGB by shifts, while the 4-byte destination is read
		/// and written by position in R, G, B, A order.
		/// </summary>
		internal override void RemoveDevice(byte[] currentWindow, int managerLength, int currentMessage, int caption, byte[] colorSet, int generatorCount)
		{
			byte r, g, b, a, sR, sG, sB, sA, pR, pG, pB, dR, dG, dB;

			for (int i = 0; i < currentMessage; i++)
			{
				if (colorSet[generatorCount + i] == 0)
				{
					continue;
				}

				sA = (byte)((caption >> 24) & 0xff);
				sR = (byte)((caption >> 16) & 0xff);
				sG = (byte)((caption >> 8) & 0xff);
				sB = (byte)(caption & 0xff);

				if (colorSet[generatorCount + i] < 255)
				{
					sR = (byte)((sR * colorSet[generatorCount + i] + 0xff) >> 8);
					sG = (byte)((sG * colorSet[generatorCount + i] + 0xff) >> 8);
					sB = (byte)((sB * colorSet[generatorCount + i] + 0xff) >> 8);
					sA = (byte)((sA * colorSet[generatorCount + i] + 0xff) >> 8);
				}
				if (sA == 0)
				{
					continue;
				}
				pR = (byte)((sR * sA + 0xff) >> 8);
				pG = (byte)((sG * sA + 0xff) >> 8);
				pB = (byte)((sB * sA + 0xff) >> 8);

				r = currentWindow[managerLength + 4 * i];
				g = currentWindow[managerLength + 4 * i + 1];
				b = currentWindow[managerLength + 4 * i + 2];
				a = currentWindow[managerLength + 4 * i + 3];
				dR = (byte)((r * a + 0xff) >> 8);
				dG = (byte)((g * a + 0xff) >> 8);
				dB = (byte)((b * a + 0xff) >> 8);
				r = (byte)(pR + dR - ((pR * dR + 0xff) >> 8));
				g = (byte)(pG + dG - ((pG * dG + 0xff) >> 8));
				b = (byte)(pB + dB - ((pB * dB + 0xff) >> 8));
				a = (byte)(sA + a - ((sA * a + 0xff) >> 8));

				currentWindow[managerLength + 4 * i] = r;
				currentWindow[managerLength + 4 * i + 1] = g;
				currentWindow[managerLength + 4 * i + 2] = b;
				currentWindow[managerLength + 4 * i + 3] = a;
			}
		}

		/// <summary>
		/// The destination has 3 bytes per pixel at managerLength + 3·i and the source has 4-byte
		/// RGBA. The destination is taken as opaque through ia = 255, and no alpha is computed or
		/// stored.
		/// </summary>
		internal override void ViewConnection(byte[] currentWindow, int managerLength, int currentMessage, byte[] caption, int colorSet, byte[] generatorCount, int keywords)
		{
			byte r, g, b, sR, sG, sB, sA, pR, pG, pB, dR, dG, dB;

			byte ia = 0xff;

			for (int i = 0; i < currentMessage; i++)
			{
				if (generatorCount[keywords + i] == 0)
				{
					continue;
				}

				sR = caption[colorSet + 4 * i];
				sG = caption[colorSet + 4 * i + 1];
				sB = caption[colorSet + 4 * i + 2];
				sA = caption[colorSet + 4 * i + 3];

				if (generatorCount[keywords + i] < 255)
				{
					sR = (byte)((sR * generatorCount[keywords + i] + 0xff) >> 8);
					sG = (byte)((sG * generatorCount[keywords + i] + 0xff) >> 8);
					sB = (byte)((sB * generatorCount[keywords + i] + 0xff) >> 8);
					sA = (byte)((sA * generatorCount[keywords + i] + 0xff) >> 8);
				}
				if (sA == 0)
				{
					continue;
				}
				pR = (byte)((sR * sA + 0xff) >> 8);
				pG = (byte)((sG * sA + 0xff) >> 8);
				pB = (byte)((sB * sA + 0xff) >> 8);

				r = currentWindow[managerLength + 3 * i];
				g = currentWindow[managerLength + 3 * i + 1];
				b = currentWindow[managerLength + 3 * i + 2];
				// With ia = 255 this premultiply changes nothing: (r·255 + 255) >> 8 equals r for
				// every r from 0 to 255, for example 128 gives 32895 >> 8 = 128.
				dR = (byte)((r * ia + 0xff) >> 8);
				dG = (byte)((g * ia + 0xff) >> 8);
				dB = (byte)((b * ia + 0xff) >> 8);
				r = (byte)(pR + dR - ((pR * dR + 0xff) >> 8));
				g = (byte)(pG + dG - ((pG * dG + 0xff) >> 8));
				b = (byte)(pB + dB - ((pB * dB + 0xff) >> 8));

				currentWindow[managerLength + 3 * i] = r;
				currentWindow[managerLength + 3 * i + 1] = g;
				currentWindow[managerLength + 3 * i + 2] = b;
			}
		}

		/// <summary>
		/// One packed ARGB color over the 3-byte RGB destination; the color's alpha only weights
		/// the source.
		/// </summary>
		internal override void ViewConnection(byte[] currentWindow, int managerLength, int currentMessage, int caption, byte[] colorSet, int generatorCount)
		{
			byte r, g, b, sR, sG, sB, sA, pR, pG, pB, dR, dG, dB;

			byte ia = 0xff;

			for (int i = 0; i < currentMessage; i++)
			{
				if (colorSet[generatorCount + i] == 0)
				{
					continue;
				}

				sA = (byte)((caption >> 24) & 0xff);
				sR = (byte)((caption >> 16) & 0xff);
				sG = (byte)((caption >> 8) & 0xff);
				sB = (byte)(caption & 0xff);

				if (colorSet[generatorCount + i] < 255)
				{
					sR = (byte)((sR * colorSet[generatorCount + i] + 0xff) >> 8);
					sG = (byte)((sG * colorSet[generatorCount + i] + 0xff) >> 8);
					sB = (byte)((sB * colorSet[generatorCount + i] + 0xff) >> 8);
					sA = (byte)((sA * colorSet[generatorCount + i] + 0xff) >> 8);
				}
				if (sA == 0)
				{
					continue;
				}
				pR = (byte)((sR * sA + 0xff) >> 8);
				pG = (byte)((sG * sA + 0xff) >> 8);
				pB = (byte)((sB * sA + 0xff) >> 8);

				r = currentWindow[managerLength + 3 * i];
				g = currentWindow[managerLength + 3 * i + 1];
				b = currentWindow[managerLength + 3 * i + 2];
				dR = (byte)((r * ia + 0xff) >> 8);
				dG = (byte)((g * ia + 0xff) >> 8);
				dB = (byte)((b * ia + 0xff) >> 8);
				r = (byte)(pR + dR - ((pR * dR + 0xff) >> 8));
				g = (byte)(pG + dG - ((pG * dG + 0xff) >> 8));
				b = (byte)(pB + dB - ((pB * dB + 0xff) >> 8));

				currentWindow[managerLength + 3 * i] = r;
				currentWindow[managerLength + 3 * i + 1] = g;
				currentWindow[managerLength + 3 * i + 2] = b;
			}
		}

		/// <summary>
		/// The destination is gray, one byte per pixel, and the source is gray plus alpha, 2 bytes
		/// per pixel at colorSet + 2·i. The destination is treated as opaque and only its gray byte
		/// is rewritten.
		/// </summary>
		internal override void SelectSymbol(byte[] currentWindow, int managerLength, int currentMessage, byte[] caption, int colorSet, byte[] generatorCount, int keywords)
		{
			byte gray, sGray, sA, pGray, dGray;

			byte ia = 0xff;

			for (int i = 0; i < currentMessage; i++)
			{
				if (generatorCount[keywords + i] == 0)
				{
					continue;
				}

				sGray = caption[colorSet + 2 * i];
				sA = caption[colorSet + 2 * i + 1];

				if (generatorCount[keywords + i] < 255)
				{
					sGray = (byte)((sGray * generatorCount[keywords + i] + 0xff) >> 8);
					sA = (byte)((sA * generatorCount[keywords + i] + 0xff) >> 8);
				}
				if (sA == 0)
				{
					continue;
				}
				pGray = (byte)((sGray * sA + 0xff) >> 8);

				gray = currentWindow[managerLength + i];
				dGray = (byte)((gray * ia + 0xff) >> 8);
				// Screen on the single gray channel, with the same arithmetic as each RGB channel
				// above.
				gray = (byte)(pGray + dGray - ((pGray * dGray + 0xff) >> 8));

				currentWindow[managerLength + i] = gray;
			}
		}

		/// <summary>
		/// caption is split with alpha from bits 8–15 and gray from bits 0–7; higher bits are
		/// ignored.
		/// </summary>
		internal override void SelectSymbol(byte[] currentWindow, int managerLength, int currentMessage, int caption, byte[] colorSet, int generatorCount)
		{
			byte gray, sGray, sA, pGray, dGray;

			byte ia = 0xff;

			for (int i = 0; i < currentMessage; i++)
			{
				if (colorSet[generatorCount + i] == 0)
				{
					continue;
				}

				sA = (byte)((caption >> 8) & 0xff);
				sGray = (byte)(caption & 0xff);

				if (colorSet[generatorCount + i] < 255)
				{
					sGray = (byte)((sGray * colorSet[generatorCount + i] + 0xff) >> 8);
					sA = (byte)((sA * colorSet[generatorCount + i] + 0xff) >> 8);
				}
				if (sA == 0)
				{
					continue;
				}
				pGray = (byte)((sGray * sA + 0xff) >> 8);

				gray = currentWindow[managerLength + i];
				dGray = (byte)((gray * ia + 0xff) >> 8);
				gray = (byte)(pGray + dGray - ((pGray * dGray + 0xff) >> 8));

				currentWindow[managerLength + i] = gray;
			}
		}
	}
}
