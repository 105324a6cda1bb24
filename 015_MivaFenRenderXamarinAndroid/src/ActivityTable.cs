/*
 * Blends a run of source pixels onto destination pixels in place, under a per-pixel coverage mask.
 * One overload works on packed 32-bit ARGB ints and the other on four-byte RGBA runs; the maths is
 * the same in both. For each covered pixel, the source colour and alpha are scaled by coverage,
 * and each colour channel is mixed with the destination by a three-branch formula. The two alphas
 * are then combined and the pixel is written back. pathList is the pixel count, and each array is
 * read from its own start offset.
 */
using System;
using MivaFen.Render.Xamarin.Android;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ActivityTable : FileService
	{
		public ActivityTable()
		{
		}

		/// <summary>
		/// fontCache holds destination pixels from lastHandler, variable holds source pixels from
		/// versionHandle, and generatorSet holds one coverage byte per pixel from outputAvailable;
		/// each must hold pathList pixels past its offset.
		/// </summary>
		internal override void QuoteStub(int[] fontCache, int lastHandler, int pathList, int[] variable, int versionHandle, byte[] generatorSet, int outputAvailable)
		{
			byte a, b, c, d, e, f, g, h;
			for (int i = 0; i < pathList; ++i)
			{
				// Zero coverage leaves the destination pixel untouched.
				if ((generatorSet[outputAvailable + i]) != 0)
				{
					//for argb
					e = (byte)(variable[versionHandle + i] >> 24 & 0xFF);
					f = (byte)((variable[versionHandle + i]) >> 16 & 0xFF);
					g = (byte)((variable[versionHandle + i]) >> 8 & 0xFF);
					h = (byte)((variable[versionHandle + i]) >> 0 & 0xFF);

					// Channel times coverage divided by 255 twice gives 0..1; f = 255 with
					// coverage 128 gives R ≈ 0.502.
					double R = (f * generatorSet[outputAvailable + i] / (255 * 255.0));
					double G = (g * generatorSet[outputAvailable + i] / (255 * 255.0));
					double B = (h * generatorSet[outputAvailable + i] / (255 * 255.0));
					double A = (e * generatorSet[outputAvailable + i] / (255 * 255.0));

					// A source with zero scaled alpha adds nothing, so the destination is kept.
					if (A > 0)
					{
						// the source color retrieved from the surface
						a = (byte)((fontCache[lastHandler + i] >> 24) & 0xFF);
						b = (byte)((fontCache[lastHandler + i] >> 16) & 0xFF);
						c = (byte)((fontCache[lastHandler + i] >> 8) & 0xFF);
						d = (byte)((fontCache[lastHandler + i] >> 0) & 0xFF);

						double Rs = b / 255.0;
						double Gs = c / 255.0;
						double Bs = d / 255.0;
						// A zero destination alpha is read as 1, giving As = 1/255, so the
						// divisions by As below never divide by zero.
						double As = ((a == 0) ? 1 : a) / 255.0;

						// Partial coverage scales the source alpha byte with a rounding shift: e =
						// 255 at coverage 128 gives (32640 + 255) >> 8 = 128.
						if (generatorSet[outputAvailable + i] < 255)
						{
							e = (byte)((e * generatorSet[outputAvailable + i] + 255) >> 8);
						}

						// blending function is taken from Adobe pdf reference
						if (2 * R < A)
							Rs = Rs * (A + (1 - Rs / As) * (2 * R - A)) + R * (1 - As) + Rs * (1 - A);
						else
						{
							// In the upper source range a dark destination (8 * Rs <= As) takes
							// the polynomial branch and a lighter one the square-root branch; G
							// and B repeat the same three-way choice.
							if (8 * Rs <= As)
								Rs = Rs * (A + (1 - Rs / As) * (2 * R - A) * (3 - 8 * Rs / As)) + R * (1 - As) + Rs * (1 - A);
							else
								Rs = Rs * A + (Math.Sqrt(Rs / As) * As - Rs) * (2 * R - A) + R * (1 - As) + Rs * (1 - A);
						}
						if (2 * G < A)
							Gs = Gs * (A + (1 - Gs / As) * (2 * G - A)) + G * (1 - As) + Gs * (1 - A);
						else
						{
							if (8 * Gs <= As)
								Gs = Gs * (A + (1 - Gs / As) * (2 * G - A) * (3 - 8 * Gs / As)) + G * (1 - As) + Gs * (1 - A);
							else
								Gs = Gs * A + (Math.Sqrt(Gs / As) * As - Gs) * (2 * G - A) + G * (1 - As) + Gs * (1 - A);
						}
						if (2 * B < A)
							Bs = Bs * (A + (1 - Bs / As) * (2 * B - A)) + B * (1 - As) + Bs * (1 - A);
						else
						{
							if (8 * Bs <= As)
								Bs = Bs * (A + (1 - Bs / As) * (2 * B - A) * (3 - 8 * Bs / As)) + B * (1 - As) + Bs * (1 - A);
							else
								Bs = Bs * A + (Math.Sqrt(Bs / As) * As - Bs) * (2 * B - A) + B * (1 - As) + Bs * (1 - A);
						}

						// Results go back to 0..255 with +0.5 so the byte cast rounds to nearest.
						b = (byte)(Rs * 255 + 0.5);
						c = (byte)(Gs * 255 + 0.5);
						d = (byte)(Bs * 255 + 0.5);
						// Alphas combine as e + a - e*a/255 with rounding: e = 128 over a = 128
						// gives 256 - ((16384 + 255) >> 8) = 192.
						a = (byte)(e + a - ((e * a + 255) >> 8));

						fontCache[lastHandler + i] = (a << 24) + (b << 16) + (c << 8) + d;
					}
				}
			}
		}

		/// <summary>
		/// Same blend over byte runs: source and destination both keep R, G, B, A at offsets 0 to
		/// 3, and pixel i starts at its array offset plus 4 * i.
		/// </summary>
		internal override void QuoteStub(byte[] fontCache, int lastHandler, int pathList, byte[] variable, int versionHandle, byte[] generatorSet, int outputAvailable)
		{
			byte a, b, c, d, e, f, g, h;
			for (int i = 0; i < pathList; ++i)
			{
				if ((generatorSet[outputAvailable + i]) != 0)
				{
					//for argb
					f = variable[versionHandle + 4 * i];
					g = variable[versionHandle + 4 * i + 1];
					h = variable[versionHandle + 4 * i + 2];
					e = variable[versionHandle + 4 * i + 3];

					double R = (f * generatorSet[outputAvailable + i] / (255 * 255.0));
					double G = (g * generatorSet[outputAvailable + i] / (255 * 255.0));
					double B = (h * generatorSet[outputAvailable + i] / (255 * 255.0));
					double A = (e * generatorSet[outputAvailable + i] / (255 * 255.0));

					if (A > 0)
					{
						// the source color retrieved from the _surface
						b = fontCache[lastHandler + 4 * i];
						c = fontCache[lastHandler + 4 * i + 1];
						d = fontCache[lastHandler + 4 * i + 2];
						a = fontCache[lastHandler + 4 * i + 3];

						double Rs = b / 255.0;
						double Gs = c / 255.0;
						double Bs = d / 255.0;
						double As = ((a == 0) ? 1 : a) / 255.0;

						if (generatorSet[outputAvailable + i] < 255)
						{
							e = (byte)((e * generatorSet[outputAvailable + i] + 255) >> 8);
						}

						// blending function is taken from Adobe pdf reference
						if (2 * R < A)
							Rs = Rs * ((1 - Rs / As) * (2 * R - A) + A) + R * (1 - As) + Rs * (1 - A);
						else
						{
							if (8 * Rs <= As)
								Rs = Rs * ((1 - Rs / As) * (2 * R - A) * (3 - 8 * Rs / As) + A) + R * (1 - As) + Rs * (1 - A);
							else
								Rs = Rs * A + (Math.Sqrt(Rs / As) * As - Rs) * (2 * R - A) + R * (1 - As) + Rs * (1 - A);
						}
						if (2 * G < A)
							Gs = Gs * ((1 - Gs / As) * (2 * G - A) + A) + G * (1 - As) + Gs * (1 - A);
						else
						{
							if (8 * Gs <= As)
								Gs = Gs * ((1 - Gs / As) * (2 * G - A) * (3 - 8 * Gs / As) + A) + G * (1 - As) + Gs * (1 - A);
							else
								Gs = Gs * A + (Math.Sqrt(Gs / As) * As - Gs) * (2 * G - A) + G * (1 - As) + Gs * (1 - A);
						}
						if (2 * B < A)
							Bs = Bs * ((1 - Bs / As) * (2 * B - A) + A) + B * (1 - As) + Bs * (1 - A);
						else
						{
							if (8 * Bs <= As)
								Bs = Bs * ((1 - Bs / As) * (2 * B - A) * (3 - 8 * Bs / As) + A) + B * (1 - As) + Bs * (1 - A);
							else
								Bs = Bs * A + (Math.Sqrt(Bs / As) * As - Bs) * (2 * B - A) + B * (1 - As) + Bs * (1 - A);
						}

						b = (byte)(Rs * 255 + 0.5);
						c = (byte)(Gs * 255 + 0.5);
						d = (byte)(Bs * 255 + 0.5);
						a = (byte)(e + a - ((e * a + 255) >> 8));

						fontCache[lastHandler + 4 * i] = b;
						fontCache[lastHandler + 4 * i + 1] = c;
						fontCache[lastHandler + 4 * i + 2] = d;
						fontCache[lastHandler + 4 * i + 3] = a;
					}
				}
			}
		}
	}
}
