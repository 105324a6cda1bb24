/*
 * Composites source pixels onto destination buffers in place with a screen blend, a + b - a * b /
 * 255 per channel, so the result is never darker than either input. Each override skips pixels
 * whose mask byte is 0, and for partial coverage scales the source colour channels as well as
 * alpha before premultiplying. The destination colour is premultiplied by its alpha and screened
 * with the source, and the new alpha is the source-over union of both alphas. Overloads cover
 * packed ARGB ints, four-byte R,G,B,A, opaque three-byte R,G,B and opaque gray, each with a buffer
 * or single-colour source.
 */
using System.Security;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Declares no fields, and unlike AspectScope it does not follow the blend with a division by
	/// the new alpha.
	/// </summary>
	internal class MethodList : ConnectionToken
	{
		public MethodList()
		{ }

		/// <summary>
		/// Packed-int form: firstName[querySet + i] and captionToken[filterPosition + i] hold alpha
		/// in bits 24–31 with red, green and blue below it, and coverage comes from
		/// managerPosition[nextSession + i].
		/// </summary>
		internal override void CleanForm(int[] firstName, int querySet, int addressDisposed, int[] captionToken, int filterPosition, byte[] managerPosition, int nextSession)
		{
			byte iRed, iGreen, iBlue, iAlpha;
			byte alpha, red, green, blue;
			byte srcA, srcR, srcG, srcB;

			for (int i = 0; i < addressDisposed; ++i)
			{
				if (managerPosition[nextSession + i] != 0)
				{
					srcA = (byte)((captionToken[filterPosition + i] >> 24) & 0xff);
					srcR = (byte)((captionToken[filterPosition + i] >> 16) & 0xff);
					srcG = (byte)((captionToken[filterPosition + i] >> 8) & 0xff);
					srcB = (byte)((captionToken[filterPosition + i]) & 0xff);

					if (managerPosition[nextSession + i] < 255)
					{
						// Partial coverage scales the colour channels too, and the colour is then
						// multiplied again by the already scaled srcA. For coverage 128, an opaque
						// red 200 becomes red 100 with alpha 128, then (100 * 128 + 255) >> 8 =
						// 50.
						srcR = (byte)((srcR * managerPosition[nextSession + i] + 255) >> 8);
						srcG = (byte)((srcG * managerPosition[nextSession + i] + 255) >> 8);
						srcB = (byte)((srcB * managerPosition[nextSession + i] + 255) >> 8);
						srcA = (byte)((srcA * managerPosition[nextSession + i] + 255) >> 8);
					}

					if (srcA != 0)
					{
						// The source colour is premultiplied by its scaled alpha for the screen
						// step.
						iRed = (byte)((srcR * srcA + 255) >> 8);
						iGreen = (byte)((srcG * srcA + 255) >> 8);
						iBlue = (byte)((srcB * srcA + 255) >> 8);

						alpha = (byte)((firstName[querySet + i] >> 24) & 0xff);
						red = (byte)((firstName[querySet + i] >> 16) & 0xff);
						green = (byte)((firstName[querySet + i] >> 8) & 0xff);
						blue = (byte)((firstName[querySet + i]) & 0xff);

						// The destination is read as straight colour and premultiplied by its own
						// alpha.
						byte preRed = (byte)((red * alpha + 255) >> 8);
						byte preGreen = (byte)((green * alpha + 255) >> 8);
						byte preBlue = (byte)((blue * alpha + 255) >> 8);

						// Screen in byte form: a + b - ((a * b + 255) >> 8). A 0 input returns the
						// other value, a 255 input returns 255, and 128 with 128 gives 256 - 64 =
						// 192.
						red = (byte)(iRed + preRed - ((iRed * preRed + 255) >> 8));
						green = (byte)(iGreen + preGreen - ((iGreen * preGreen + 255) >> 8));
						blue = (byte)(iBlue + preBlue - ((iBlue * preBlue + 255) >> 8));

						// The new alpha is the source-over union, and the screened channels are
						// stored as computed, with no division by this alpha.
						alpha = (byte)(srcA + alpha - ((srcA * alpha + 255) >> 8));
						firstName[querySet + i] = (alpha << 24) + (red << 16) + (green << 8) + blue;
					}
				}
			}
		}

		/// <summary>
		/// Packed single-colour source: all four channels are decoded inside the loop because
		/// coverage scaling rewrites them for each pixel.
		/// </summary>
		internal override void CleanForm(int[] firstName, int querySet, int addressDisposed, int captionToken, byte[] filterPosition, int managerPosition)
		{
			byte iRed, iGreen, iBlue, iAlpha;
			byte alpha, red, green, blue;
			byte srcA, srcR, srcG, srcB;

			for (int i = 0; i < addressDisposed; ++i)
			{
				if (filterPosition[managerPosition + i] != 0)
				{
					srcA = (byte)((captionToken >> 24) & 0xff);
					srcR = (byte)((captionToken >> 16) & 0xff);
					srcG = (byte)((captionToken >> 8) & 0xff);
					srcB = (byte)((captionToken) & 0xff);

					if (filterPosition[managerPosition + i] < 255)
					{
						srcR = (byte)((srcR * filterPosition[managerPosition + i] + 255) >> 8);
						srcG = (byte)((srcG * filterPosition[managerPosition + i] + 255) >> 8);
						srcB = (byte)((srcB * filterPosition[managerPosition + i] + 255) >> 8);
						srcA = (byte)((srcA * filterPosition[managerPosition + i] + 255) >> 8);
					}

					if (srcA != 0)
					{
						iRed = (byte)((srcR * srcA + 255) >> 8);
						iGreen = (byte)((srcG * srcA + 255) >> 8);
						iBlue = (byte)((srcB * srcA + 255) >> 8);

						alpha = (byte)((firstName[querySet + i] >> 24) & 0xff);
						red = (byte)((firstName[querySet + i] >> 16) & 0xff);
						green = (byte)((firstName[querySet + i] >> 8) & 0xff);
						blue = (byte)((firstName[querySet + i]) & 0xff);

						byte preRed = (byte)((red * alpha + 255) >> 8);
						byte preGreen = (byte)((green * alpha + 255) >> 8);
						byte preBlue = (byte)((blue * alpha + 255) >> 8);

						red = (byte)(iRed + preRed - ((iRed * preRed + 255) >> 8));
						green = (byte)(iGreen + preGreen - ((iGreen * preGreen + 255) >> 8));
						blue = (byte)(iBlue + preBlue - ((iBlue * preBlue + 255) >> 8));

						alpha = (byte)(srcA + alpha - ((srcA * alpha + 255) >> 8));
						firstName[querySet + i] = (alpha << 24) + (red << 16) + (green << 8) + blue;
					}
				}
			}
		}

		/// <summary>
		/// Four-byte R, G, B, A buffers with offsets in bytes: pixel i is at querySet + i * 4 and
		/// filterPosition + i * 4, and its mask byte is at nextSession + i.
		/// </summary>
		internal override void CleanForm(byte[] firstName, int querySet, int addressDisposed, byte[] captionToken, int filterPosition, byte[] managerPosition, int nextSession)
		{
			byte iRed, iGreen, iBlue, iAlpha;
			byte alpha, red, green, blue;
			byte srcA, srcR, srcG, srcB;

			for (int i = 0; i < addressDisposed; ++i)
			{
				if (managerPosition[nextSession + i] != 0)
				{
					srcR = captionToken[filterPosition + i * 4];
					srcG = captionToken[filterPosition + i * 4 + 1];
					srcB = captionToken[filterPosition + i * 4 + 2];
					srcA = captionToken[filterPosition + i * 4 + 3];

					if (managerPosition[nextSession + i] < 255)
					{
						srcR = (byte)((srcR * managerPosition[nextSession + i] + 255) >> 8);
						srcG = (byte)((srcG * managerPosition[nextSession + i] + 255) >> 8);
						srcB = (byte)((srcB * managerPosition[nextSession + i] + 255) >> 8);
						srcA = (byte)((srcA * managerPosition[nextSession + i] + 255) >> 8);
					}

					if (srcA != 0)
					{
						iRed = (byte)((srcR * srcA + 255) >> 8);
						iGreen = (byte)((srcG * srcA + 255) >> 8);
						iBlue = (byte)((srcB * srcA + 255) >> 8);

						red = firstName[querySet + i * 4];
						green = firstName[querySet + i * 4 + 1];
						blue = firstName[querySet + i * 4 + 2];
						alpha = firstName[querySet + i * 4 + 3];

						byte preRed = (byte)((red * alpha + 255) >> 8);
						byte preGreen = (byte)((green * alpha + 255) >> 8);
						byte preBlue = (byte)((blue * alpha + 255) >> 8);

						red = (byte)(iRed + preRed - ((iRed * preRed + 255) >> 8));
						green = (byte)(iGreen + preGreen - ((iGreen * preGreen + 255) >> 8));
						blue = (byte)(iBlue + preBlue - ((iBlue * preBlue + 255) >> 8));

						alpha = (byte)(srcA + alpha - ((srcA * alpha + 255) >> 8));
						firstName[querySet + i * 4] = red;
						firstName[querySet + i * 4 + 1] = green;
						firstName[querySet + i * 4 + 2] = blue;
						firstName[querySet + i * 4 + 3] = alpha;
					}
				}
			}
		}

		/// <summary>
		/// Four-byte R, G, B, A destination with one packed ARGB source colour, decoded again on
		/// each pixel because coverage scaling rewrites it.
		/// </summary>
		internal override void CleanForm(byte[] firstName, int querySet, int addressDisposed, int captionToken, byte[] filterPosition, int managerPosition)
		{
			byte iRed, iGreen, iBlue, iAlpha;
			byte alpha, red, green, blue;
			byte srcA, srcR, srcG, srcB;

			for (int i = 0; i < addressDisposed; ++i)
			{
				if (filterPosition[managerPosition + i] != 0)
				{
					srcA = (byte)((captionToken >> 24) & 0xff);
					srcR = (byte)((captionToken >> 16) & 0xff);
					srcG = (byte)((captionToken >> 8) & 0xff);
					srcB = (byte)((captionToken) & 0xff);

					if (filterPosition[managerPosition + i] < 255)
					{
						srcR = (byte)((srcR * filterPosition[managerPosition + i] + 255) >> 8);
						srcG = (byte)((srcG * filterPosition[managerPosition + i] + 255) >> 8);
						srcB = (byte)((srcB * filterPosition[managerPosition + i] + 255) >> 8);
						srcA = (byte)((srcA * filterPosition[managerPosition + i] + 255) >> 8);
					}

					if (srcA != 0)
					{
						iRed = (byte)((srcR * srcA + 255) >> 8);
						iGreen = (byte)((srcG * srcA + 255) >> 8);
						iBlue = (byte)((srcB * srcA + 255) >> 8);

						red = firstName[querySet + i * 4];
						green = firstName[querySet + i * 4 + 1];
						blue = firstName[querySet + i * 4 + 2];
						alpha = firstName[querySet + i * 4 + 3];

						byte preRed = (byte)((red * alpha + 255) >> 8);
						byte preGreen = (byte)((green * alpha + 255) >> 8);
						byte preBlue = (byte)((blue * alpha + 255) >> 8);

						red = (byte)(iRed + preRed - ((iRed * preRed + 255) >> 8));
						green = (byte)(iGreen + preGreen - ((iGreen * preGreen + 255) >> 8));
						blue = (byte)(iBlue + preBlue - ((iBlue * preBlue + 255) >> 8));

						alpha = (byte)(srcA + alpha - ((srcA * alpha + 255) >> 8));
						firstName[querySet + i * 4] = red;
						firstName[querySet + i * 4 + 1] = green;
						firstName[querySet + i * 4 + 2] = blue;
						firstName[querySet + i * 4 + 3] = alpha;
					}
				}
			}
		}

		/// <summary>
		/// Opaque three-byte R, G, B destination: alpha is fixed at 255, the source stays four
		/// bytes per pixel, and no alpha byte is written.
		/// </summary>
		internal override void DetachPackage(byte[] firstName, int querySet, int addressDisposed, byte[] captionToken, int filterPosition, byte[] managerPosition, int nextSession)
		{
			const int alpha = 255;
			byte iRed, iGreen, iBlue;
			byte red, green, blue;
			byte srcA, srcR, srcG, srcB;

			for (int i = 0; i < addressDisposed; ++i)
			{
				if (managerPosition[nextSession + i] != 0)
				{
					srcR = captionToken[filterPosition + i * 4];
					srcG = captionToken[filterPosition + i * 4 + 1];
					srcB = captionToken[filterPosition + i * 4 + 2];
					srcA = captionToken[filterPosition + i * 4 + 3];

					if (managerPosition[nextSession + i] < 255)
					{
						srcR = (byte)((srcR * managerPosition[nextSession + i] + 255) >> 8);
						srcG = (byte)((srcG * managerPosition[nextSession + i] + 255) >> 8);
						srcB = (byte)((srcB * managerPosition[nextSession + i] + 255) >> 8);
						srcA = (byte)((srcA * managerPosition[nextSession + i] + 255) >> 8);
					}

					if (srcA != 0)
					{
						iRed = (byte)((srcR * srcA + 255) >> 8);
						iGreen = (byte)((srcG * srcA + 255) >> 8);
						iBlue = (byte)((srcB * srcA + 255) >> 8);

						red = firstName[querySet + i * 3];
						green = firstName[querySet + i * 3 + 1];
						blue = firstName[querySet + i * 3 + 2];

						// With alpha 255, (c * 255 + 255) >> 8 returns c, so the stored colour
						// enters the screen unchanged.
						byte preRed = (byte)((red * alpha + 255) >> 8);
						byte preGreen = (byte)((green * alpha + 255) >> 8);
						byte preBlue = (byte)((blue * alpha + 255) >> 8);

						red = (byte)(iRed + preRed - ((iRed * preRed + 255) >> 8));
						green = (byte)(iGreen + preGreen - ((iGreen * preGreen + 255) >> 8));
						blue = (byte)(iBlue + preBlue - ((iBlue * preBlue + 255) >> 8));

						firstName[querySet + i * 3] = red;
						firstName[querySet + i * 3 + 1] = green;
						firstName[querySet + i * 3 + 2] = blue;
					}
				}
			}
		}

		/// <summary>
		/// Three-byte destination with a packed ARGB source colour that is decoded and
		/// coverage-scaled inside the loop.
		/// </summary>
		internal override void DetachPackage(byte[] firstName, int querySet, int addressDisposed, int captionToken, byte[] filterPosition, int managerPosition)
		{
			const int alpha = 255;
			byte iRed, iGreen, iBlue;
			byte red, green, blue;
			byte srcA, srcR, srcG, srcB;

			for (int i = 0; i < addressDisposed; ++i)
			{
				if (filterPosition[managerPosition + i] != 0)
				{
					srcA = (byte)((captionToken >> 24) & 0xff);
					srcR = (byte)((captionToken >> 16) & 0xff);
					srcG = (byte)((captionToken >> 8) & 0xff);
					srcB = (byte)((captionToken) & 0xff);

					if (filterPosition[managerPosition + i] < 255)
					{
						srcR = (byte)((srcR * filterPosition[managerPosition + i] + 255) >> 8);
						srcG = (byte)((srcG * filterPosition[managerPosition + i] + 255) >> 8);
						srcB = (byte)((srcB * filterPosition[managerPosition + i] + 255) >> 8);
						srcA = (byte)((srcA * filterPosition[managerPosition + i] + 255) >> 8);
					}

					if (srcA != 0)
					{
						iRed = (byte)((srcR * srcA + 255) >> 8);
						iGreen = (byte)((srcG * srcA + 255) >> 8);
						iBlue = (byte)((srcB * srcA + 255) >> 8);

						red = firstName[querySet + i * 3];
						green = firstName[querySet + i * 3 + 1];
						blue = firstName[querySet + i * 3 + 2];

						byte preRed = (byte)((red * alpha + 255) >> 8);
						byte preGreen = (byte)((green * alpha + 255) >> 8);
						byte preBlue = (byte)((blue * alpha + 255) >> 8);

						red = (byte)(iRed + preRed - ((iRed * preRed + 255) >> 8));
						green = (byte)(iGreen + preGreen - ((iGreen * preGreen + 255) >> 8));
						blue = (byte)(iBlue + preBlue - ((iBlue * preBlue + 255) >> 8));

						firstName[querySet + i * 3] = red;
						firstName[querySet + i * 3 + 1] = green;
						firstName[querySet + i * 3 + 2] = blue;
					}
				}
			}
		}

		/// <summary>
		/// Opaque one-byte gray destination. Source pixels are gray then alpha at filterPosition +
		/// i * 2, and coverage scales both.
		/// </summary>
		internal override void RebuildWindow(byte[] firstName, int querySet, int addressDisposed, byte[] captionToken, int filterPosition, byte[] managerPosition, int nextSession)
		{
			const byte alpha = 255;
			byte iAlpha, srcA, srcI, preSrcI;
			for (int i = 0; i < addressDisposed; ++i)
			{
				if (managerPosition[nextSession + i] != 0)
				{
					srcI = captionToken[filterPosition + i * 2];
					srcA = captionToken[filterPosition + i * 2 + 1];

					if (managerPosition[nextSession + i] < 255)
					{
						srcI = (byte)((srcI * managerPosition[nextSession + i] + 255) >> 8);
						srcA = (byte)((srcA * managerPosition[nextSession + i] + 255) >> 8);
					}

					if (srcA != 0)
					{
						preSrcI = (byte)((srcI * srcA + 255) >> 8);
						iAlpha = firstName[querySet + i];

						// Multiplying by the constant alpha 255 leaves the gray unchanged, so
						// midAlpha equals the stored byte.
						byte midAlpha = (byte)((iAlpha * alpha + 255) >> 8);
						// Screens the premultiplied source gray over the destination gray. For
						// example, 64 over 128 gives 192 - ((8192 + 255) >> 8) = 192 - 32 = 160.
						iAlpha = (byte)(preSrcI + midAlpha - ((preSrcI * midAlpha + 255) >> 8));

						firstName[querySet + i] = iAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Packed gray source with gray in bits 0–7 and alpha in bits 8–15, both decoded and
		/// coverage-scaled on each pixel.
		/// </summary>
		internal override void RebuildWindow(byte[] firstName, int querySet, int addressDisposed, int captionToken, byte[] filterPosition, int managerPosition)
		{
			const byte alpha = 255;
			byte iAlpha, srcA, srcI, preSrcI;
			for (int i = 0; i < addressDisposed; ++i)
			{
				if (filterPosition[managerPosition + i] != 0)
				{
					srcI = (byte)((captionToken) & 0xff);
					srcA = (byte)((captionToken >> 8) & 0xff);

					if (filterPosition[managerPosition + i] < 255)
					{
						srcA = (byte)((srcA * filterPosition[managerPosition + i] + 255) >> 8);
						srcI = (byte)((srcI * filterPosition[managerPosition + i] + 255) >> 8);
					}

					if (srcA != 0)
					{
						preSrcI = (byte)((srcI * srcA + 255) >> 8);
						iAlpha = firstName[querySet + i];
						byte midAlpha = (byte)((iAlpha * alpha + 255) >> 8);
						iAlpha = (byte)(preSrcI + midAlpha - ((preSrcI * midAlpha + 255) >> 8));
						firstName[querySet + i] = iAlpha;
					}
				}
			}
		}
	}
}
