/*
 * Composites a source over a destination pixel span in place, with one override per buffer layout
 * for each VectorEditor entry point. Every method walks sessionSet pixels and reads one coverage
 * byte per pixel. It skips pixels whose coverage is 0, scales the source alpha by the coverage,
 * and skips again if that alpha is 0. The remaining pixels all go through the same integer
 * arithmetic: a per-channel test picks one of two formulas, and the result is shifted right by 8.
 * The overloads differ in how pixels are packed and in whether the source is a per-pixel array or
 * one packed colour; the class keeps no state between calls.
 */
using System;

namespace MivaFen.Render.Mono
{
	class DomainSerializer : VectorEditor
	{
		#region Internal Methods

		/// <summary>
		/// Blends per-pixel packed ARGB ints from managerHeader (starting at previousSession) onto
		/// packed ARGB ints in wrapper (starting at pathEnabled), with coverage taken from
		/// previousVersion starting at urlList. The same index i runs through all three arrays, so
		/// each must hold sessionSet entries past its offset. The destination's alpha is updated as
		/// well as its colour.
		/// </summary>
		internal override void RebuildXmlFile(int[] wrapper, int pathEnabled, int sessionSet, int[] managerHeader, int previousSession, byte[] previousVersion, int urlList)
		{
			byte alphaBack;
			byte redBack;
			byte greenBack;
			byte blueBack;
			byte alphaFore;
			byte redFore;
			byte greenFore;
			byte blueFore;

			for (int i = 0; i < sessionSet; i++)
			{
				// Zero coverage means the destination pixel is neither read nor written.
				if (previousVersion[urlList + i] != 0)
				{
					// Alpha sits in bits 24-31, then red, green and blue. The >> on an int
					// sign-extends when alpha is 128 or more, so the & 0xff is what leaves only
					// the wanted byte.
					alphaFore = (byte)((uint)(managerHeader[previousSession + i] >> 24) & 0xff);
					redFore = (byte)((uint)(managerHeader[previousSession + i] >> 16) & 0xff);
					greenFore = (byte)((uint)(managerHeader[previousSession + i] >> 8) & 0xff);
					blueFore = (byte)((uint)(managerHeader[previousSession + i]) & 0xff);

					// Partial coverage scales the source alpha, rounding up: alpha 200 at coverage
					// 128 gives (200*128+255)>>8 = 25855>>8 = 100. Full coverage (255) leaves the
					// alpha as read.
					if (previousVersion[urlList + i] < 255)
					{
						alphaFore = (Byte)((alphaFore * previousVersion[urlList + i] + 255) >> 8);
					}

					// Because of the +255 rounding, the scaled alpha is 0 only when the source
					// alpha itself was 0. In that case the pixel is left untouched.
					if (alphaFore != 0)
					{
						alphaBack = (byte)((uint)(wrapper[pathEnabled + i] >> 24) & 0xff);
						redBack = (byte)((uint)(wrapper[pathEnabled + i] >> 16) & 0xff);
						greenBack = (byte)((uint)(wrapper[pathEnabled + i] >> 8) & 0xff);
						blueBack = (byte)((uint)(wrapper[pathEnabled + i]) & 0xff);

						#region Algorithm

						// Premult
						byte alphaBackComplementary = (byte)(0xff - alphaBack);
						// The complements weight each colour by how transparent the other layer
						// is. Both stay within 0..255 because the alphas are bytes.
						byte alphaFoirComplementary = (byte)(0xff - alphaFore);

						// Each colour is multiplied by the other layer's alpha. This puts the sum
						// of the two products on the same scale as alphaFore * alphaBack (each
						// product at most 65025), so the test below can compare them directly.
						int redBackPremult = redBack * alphaFore;
						int greenBackPremult = greenBack * alphaFore;
						int blueBackPremult = blueBack * alphaFore;

						int redForePremult = redFore * alphaBack;
						int greenForePremult = greenFore * alphaBack;
						int blueForePremult = blueFore * alphaBack;

						int alphaPremult = alphaFore * alphaBack;

						// Opaque
						redBack = (byte)(((redFore == 0 || redForePremult + redBackPremult <= alphaPremult) ? (redFore * alphaBackComplementary + redBack * alphaFoirComplementary) : System.Math.Min(alphaFore * (redForePremult + redBackPremult - alphaPremult) / redFore + redFore * alphaBackComplementary + redBack * alphaFoirComplementary + 255, 0xffff)) >> 8);
						// Green and blue repeat the red formula above. Per channel, if the fore
						// colour Cf is 0 or Cf*Ab + Cb*Af <= Af*Ab, the result is Cf*(255-Ab) +
						// Cb*(255-Af). Otherwise it is Af*(Cf*Ab + Cb*Af - Af*Ab)/Cf plus that
						// same sum plus 255, capped at 0xffff. Either value is then shifted right
						// 8. The Cf == 0 test matters: with Cf 0 and Cb greater than Ab, the
						// comparison alone would fail and reach a division by zero.
						greenBack = (byte)(((greenFore == 0 || greenForePremult + greenBackPremult <= alphaPremult) ? (greenFore * alphaBackComplementary + greenBack * alphaFoirComplementary) : System.Math.Min(alphaFore * (greenForePremult + greenBackPremult - alphaPremult) / greenFore + greenFore * alphaBackComplementary + greenBack * alphaFoirComplementary + 255, 0xffff)) >> 8);
						// Worked case with both alphas 255, Cf 128 and Cb 200: 32640 + 51000 =
						// 83640 > 65025, so the second formula runs. 255*18615/128 = 37084, plus 0
						// + 0 + 255 = 37339, which shifts to 145. With Cf 50 and Cb 100 the test
						// passes instead, and both weights are 0, giving 0.
						blueBack = (byte)(((blueFore == 0 || blueForePremult + blueBackPremult <= alphaPremult) ? (blueFore * alphaBackComplementary + blueBack * alphaFoirComplementary) : System.Math.Min(alphaFore * (blueForePremult + blueBackPremult - alphaPremult) / blueFore + blueFore * alphaBackComplementary + blueBack * alphaFoirComplementary + 255, 0xffff)) >> 8);

						// Result alpha is Af + Ab minus Af*Ab/256 rounded up. Af 100 over Ab 200
						// gives 300 - (20255>>8) = 300 - 79 = 221. For byte inputs the result
						// never exceeds 255; 255 over 255 gives 510 - 255 = 255.
						alphaBack = (byte)(alphaFore + alphaBack - ((alphaFore * alphaBack + 255) >> 8));


						#endregion

						// When alpha is 128 or more, the shift sets the sign bit, and the int
						// holds the same ARGB bit pattern as a negative number. This is the same
						// form the unpacking above reads.
						wrapper[pathEnabled + i] = (alphaBack << 24) + (redBack << 16) + (greenBack << 8) + blueBack;
					}
				}
			}
		}

		/// <summary>
		/// Same blend as the overload above, but the source is one packed ARGB colour in
		/// managerHeader, applied to every pixel. Coverage comes from previousSession starting at
		/// previousVersion.
		/// </summary>
		internal override void RebuildXmlFile(int[] wrapper, int pathEnabled, int sessionSet, int managerHeader, byte[] previousSession, int previousVersion)
		{
			byte alphaBack;
			byte redBack;
			byte greenBack;
			byte blueBack;
			byte alphaFore;

			// The colour channels do not change from pixel to pixel, so they are unpacked once
			// before the loop.
			byte redFore = (byte)((uint)(managerHeader >> 16) & 0xff); ;
			byte greenFore = (byte)((uint)(managerHeader >> 8) & 0xff);
			byte blueFore = (byte)((uint)(managerHeader) & 0xff);

			for (int i = 0; i < sessionSet; i++)
			{
				if (previousSession[previousVersion + i] != 0)
				{
					// Alpha is unpacked again for every covered pixel because the coverage scaling
					// below overwrites it.
					alphaFore = (byte)((uint)(managerHeader >> 24) & 0xff);

					if (previousSession[previousVersion + i] < 255)
					{
						alphaFore = (Byte)((alphaFore * previousSession[previousVersion + i] + 255) >> 8);
					}

					if (alphaFore != 0)
					{
						alphaBack = (byte)((uint)(wrapper[pathEnabled + i] >> 24) & 0xff);
						redBack = (byte)((uint)(wrapper[pathEnabled + i] >> 16) & 0xff);
						greenBack = (byte)((uint)(wrapper[pathEnabled + i] >> 8) & 0xff);
						blueBack = (byte)((uint)(wrapper[pathEnabled + i]) & 0xff);

						#region Algorithm

						// Premult
						byte alphaBackComplementary = (byte)(0xff - alphaBack);
						byte alphaFoirComplementary = (byte)(0xff - alphaFore);

						int redBackPremult = redBack * alphaFore;
						int greenBackPremult = greenBack * alphaFore;
						int blueBackPremult = blueBack * alphaFore;

						int redForePremult = redFore * alphaBack;
						int greenForePremult = greenFore * alphaBack;
						int blueForePremult = blueFore * alphaBack;

						// The product is at most 255*255 = 65025, which the int holds without
						// overflow.
						int alphaPremult = alphaFore * alphaBack;

						// Opaque
						redBack = (byte)(((redFore == 0 || redForePremult + redBackPremult <= alphaPremult) ? (redFore * alphaBackComplementary + redBack * alphaFoirComplementary) : System.Math.Min(alphaFore * (redForePremult + redBackPremult - alphaPremult) / redFore + redFore * alphaBackComplementary + redBack * alphaFoirComplementary + 255, 0xffff)) >> 8);
						// The 0xffff cap matters when Cf is small and the back alpha is low. Cf 1,
						// Cb 255, Af 255 and Ab 0 give 255*65025/1 = 16581375 before the cap.
						// Capped, it becomes 65535 >> 8 = 255.
						greenBack = (byte)(((greenFore == 0 || greenForePremult + greenBackPremult <= alphaPremult) ? (greenFore * alphaBackComplementary + greenBack * alphaFoirComplementary) : System.Math.Min(alphaFore * (greenForePremult + greenBackPremult - alphaPremult) / greenFore + greenFore * alphaBackComplementary + greenBack * alphaFoirComplementary + 255, 0xffff)) >> 8);
						blueBack = (byte)(((blueFore == 0 || blueForePremult + blueBackPremult <= alphaPremult) ? (blueFore * alphaBackComplementary + blueBack * alphaFoirComplementary) : System.Math.Min(alphaFore * (blueForePremult + blueBackPremult - alphaPremult) / blueFore + blueFore * alphaBackComplementary + blueBack * alphaFoirComplementary + 255, 0xffff)) >> 8);

						// Same alpha rule as the per-pixel overload; here the destination alpha
						// does change while the colour's own alpha does not.
						alphaBack = (byte)(alphaFore + alphaBack - ((alphaFore * alphaBack + 255) >> 8));


						#endregion

						wrapper[pathEnabled + i] = (alphaBack << 24) + (redBack << 16) + (greenBack << 8) + blueBack;
					}
				}
			}
		}

		/// <summary>
		/// Byte-buffer form of the per-pixel blend. Source and destination hold 4 bytes per pixel
		/// in R, G, B, A order, so pixel i starts at its offset + i*4. Coverage is still one byte
		/// per pixel at urlList + i.
		/// </summary>
		internal override void RebuildXmlFile(byte[] wrapper, int pathEnabled, int sessionSet, byte[] managerHeader, int previousSession, byte[] previousVersion, int urlList)
		{
			byte alphaBack;
			byte redBack;
			byte greenBack;
			byte blueBack;
			byte alphaFore;
			byte redFore;
			byte greenFore;
			byte blueFore;

			for (int i = 0; i < sessionSet; i++)
			{
				if (previousVersion[urlList + i] != 0)
				{
					// Here the source alpha is the fourth byte, while the int overloads read alpha
					// from the top bits.
					redFore = managerHeader[previousSession + (i * 4) + 0];
					greenFore = managerHeader[previousSession + (i * 4) + 1];
					blueFore = managerHeader[previousSession + (i * 4) + 2];
					alphaFore = managerHeader[previousSession + (i * 4) + 3];

					if (previousVersion[urlList + i] < 255)
					{
						alphaFore = (Byte)((alphaFore * previousVersion[urlList + i] + 255) >> 8);
					}

					if (alphaFore != 0)
					{
						// Destination bytes are read in the same R, G, B, A order as the source,
						// and written back in that order below.
						redBack = (byte)wrapper[pathEnabled + (i * 4) + 0];
						greenBack = (byte)wrapper[pathEnabled + (i * 4) + 1];
						blueBack = (byte)wrapper[pathEnabled + (i * 4) + 2];
						alphaBack = (byte)wrapper[pathEnabled + (i * 4) + 3];

						#region Algorithm

						// Premult
						byte alphaBackComplementary = (byte)(0xff - alphaBack);
						byte alphaFoirComplementary = (byte)(0xff - alphaFore);

						int redBackPremult = redBack * alphaFore;
						int greenBackPremult = greenBack * alphaFore;
						int blueBackPremult = blueBack * alphaFore;

						int redForePremult = redFore * alphaBack;
						int greenForePremult = greenFore * alphaBack;
						int blueForePremult = blueFore * alphaBack;

						int alphaPremult = alphaFore * alphaBack;

						// Opaque
						redBack = (byte)(((redFore == 0 || redForePremult + redBackPremult <= alphaPremult) ? (redFore * alphaBackComplementary + redBack * alphaFoirComplementary) : System.Math.Min(alphaFore * (redForePremult + redBackPremult - alphaPremult) / redFore + redFore * alphaBackComplementary + redBack * alphaFoirComplementary + 255, 0xffff)) >> 8);
						greenBack = (byte)(((greenFore == 0 || greenForePremult + greenBackPremult <= alphaPremult) ? (greenFore * alphaBackComplementary + greenBack * alphaFoirComplementary) : System.Math.Min(alphaFore * (greenForePremult + greenBackPremult - alphaPremult) / greenFore + greenFore * alphaBackComplementary + greenBack * alphaFoirComplementary + 255, 0xffff)) >> 8);
						blueBack = (byte)(((blueFore == 0 || blueForePremult + blueBackPremult <= alphaPremult) ? (blueFore * alphaBackComplementary + blueBack * alphaFoirComplementary) : System.Math.Min(alphaFore * (blueForePremult + blueBackPremult - alphaPremult) / blueFore + blueFore * alphaBackComplementary + blueBack * alphaFoirComplementary + 255, 0xffff)) >> 8);

						// The destination alpha is updated with the same rounding rule as the int
						// overloads.
						alphaBack = (byte)(alphaFore + alphaBack - ((alphaFore * alphaBack + 255) >> 8));


						#endregion

						wrapper[pathEnabled + (i * 4) + 0] = redBack;
						wrapper[pathEnabled + (i * 4) + 1] = greenBack;
						wrapper[pathEnabled + (i * 4) + 2] = blueBack;
						wrapper[pathEnabled + (i * 4) + 3] = alphaBack;
					}
				}
			}
		}

		/// <summary>
		/// Blends one packed ARGB colour into a 4-byte R, G, B, A buffer. The colour is unpacked by
		/// bit position (alpha in bits 24-31), while the destination is addressed by byte position.
		/// </summary>
		internal override void RebuildXmlFile(byte[] wrapper, int pathEnabled, int sessionSet, int managerHeader, byte[] previousSession, int previousVersion)
		{
			byte alphaBack;
			byte redBack;
			byte greenBack;
			byte blueBack;
			byte alphaFore;

			// The colour channels are fixed for the whole span, so they are extracted once.
			byte redFore = (byte)((uint)(managerHeader >> 16) & 0xff); ;
			byte greenFore = (byte)((uint)(managerHeader >> 8) & 0xff);
			byte blueFore = (byte)((uint)(managerHeader) & 0xff);

			for (int i = 0; i < sessionSet; i++)
			{
				if (previousSession[previousVersion + i] != 0)
				{
					// Alpha is reset from the packed colour for each covered pixel because the
					// coverage step changes it.
					alphaFore = (byte)((uint)(managerHeader >> 24) & 0xff);

					if (previousSession[previousVersion + i] < 255)
					{
						alphaFore = (Byte)((alphaFore * previousSession[previousVersion + i] + 255) >> 8);
					}

					if (alphaFore != 0)
					{
						redBack = (byte)wrapper[pathEnabled + (i * 4) + 0];
						greenBack = (byte)wrapper[pathEnabled + (i * 4) + 1];
						blueBack = (byte)wrapper[pathEnabled + (i * 4) + 2];
						alphaBack = (byte)wrapper[pathEnabled + (i * 4) + 3];


						#region Algorithm

						// Premult
						byte alphaBackComplementary = (byte)(0xff - alphaBack);
						byte alphaFoirComplementary = (byte)(0xff - alphaFore);

						int redBackPremult = redBack * alphaFore;
						int greenBackPremult = greenBack * alphaFore;
						int blueBackPremult = blueBack * alphaFore;

						int redForePremult = redFore * alphaBack;
						int greenForePremult = greenFore * alphaBack;
						int blueForePremult = blueFore * alphaBack;

						int alphaPremult = alphaFore * alphaBack;

						// Opaque
						redBack = (byte)(((redFore == 0 || redForePremult + redBackPremult <= alphaPremult) ? (redFore * alphaBackComplementary + redBack * alphaFoirComplementary) : System.Math.Min(alphaFore * (redForePremult + redBackPremult - alphaPremult) / redFore + redFore * alphaBackComplementary + redBack * alphaFoirComplementary + 255, 0xffff)) >> 8);
						greenBack = (byte)(((greenFore == 0 || greenForePremult + greenBackPremult <= alphaPremult) ? (greenFore * alphaBackComplementary + greenBack * alphaFoirComplementary) : System.Math.Min(alphaFore * (greenForePremult + greenBackPremult - alphaPremult) / greenFore + greenFore * alphaBackComplementary + greenBack * alphaFoirComplementary + 255, 0xffff)) >> 8);
						blueBack = (byte)(((blueFore == 0 || blueForePremult + blueBackPremult <= alphaPremult) ? (blueFore * alphaBackComplementary + blueBack * alphaFoirComplementary) : System.Math.Min(alphaFore * (blueForePremult + blueBackPremult - alphaPremult) / blueFore + blueFore * alphaBackComplementary + blueBack * alphaFoirComplementary + 255, 0xffff)) >> 8);

						alphaBack = (byte)(alphaFore + alphaBack - ((alphaFore * alphaBack + 255) >> 8));


						#endregion


						// Pixel i occupies bytes pathEnabled + i*4 through pathEnabled + i*4 + 3.
						wrapper[pathEnabled + (i * 4) + 0] = redBack;
						wrapper[pathEnabled + (i * 4) + 1] = greenBack;
						wrapper[pathEnabled + (i * 4) + 2] = blueBack;
						wrapper[pathEnabled + (i * 4) + 3] = alphaBack;
					}
				}
			}
		}

		/// <summary>
		/// Blends 4-byte R, G, B, A source pixels onto a 3-byte R, G, B destination that has no
		/// alpha channel. The destination is treated as opaque, and no alpha is written back.
		/// </summary>
		internal override void PublishTeltanex(byte[] wrapper, int pathEnabled, int sessionSet, byte[] managerHeader, int previousSession, byte[] previousVersion, int urlList)
		{
			// Because alphaBack is always 255, alphaBackComplementary is 0 and the Cf*(255-Ab)
			// terms drop out of both formulas.
			byte alphaBack = 0xff;
			byte redBack;
			byte greenBack;
			byte blueBack;
			byte alphaFore;
			byte redFore;
			byte greenFore;
			byte blueFore;

			for (int i = 0; i < sessionSet; i++)
			{
				if (previousVersion[urlList + i] != 0)
				{
					redFore = managerHeader[previousSession + (i * 4) + 0];
					greenFore = managerHeader[previousSession + (i * 4) + 1];
					blueFore = managerHeader[previousSession + (i * 4) + 2];
					alphaFore = managerHeader[previousSession + (i * 4) + 3];

					if (previousVersion[urlList + i] < 255)
					{
						alphaFore = (Byte)((alphaFore * previousVersion[urlList + i] + 255) >> 8);
					}

					if (alphaFore != 0)
					{
						// The destination stride is 3, while the source stride is 4.
						redBack = (byte)wrapper[pathEnabled + (i * 3) + 0];
						greenBack = (byte)wrapper[pathEnabled + (i * 3) + 1];
						blueBack = (byte)wrapper[pathEnabled + (i * 3) + 2];

						#region Algorithm

						// Premult
						byte alphaBackComplementary = (byte)(0xff - alphaBack);
						byte alphaFoirComplementary = (byte)(0xff - alphaFore);

						int redBackPremult = redBack * alphaFore;
						int greenBackPremult = greenBack * alphaFore;
						int blueBackPremult = blueBack * alphaFore;

						int redForePremult = redFore * alphaBack;
						int greenForePremult = greenFore * alphaBack;
						int blueForePremult = blueFore * alphaBack;

						int alphaPremult = alphaFore * alphaBack;

						// Opaque
						redBack = (byte)(((redForePremult + redBackPremult <= alphaPremult) ? (redFore * alphaBackComplementary + redBack * alphaFoirComplementary) : (alphaFore * (redForePremult + redBackPremult - alphaPremult) / redFore + redFore * alphaBackComplementary + redBack * alphaFoirComplementary + 255)) >> 8);
						// This overload has no Cf == 0 test. With Ab 255, Cf 0 makes the left side
						// Cb*Af, which is at most 255*Af = alphaPremult, so the first formula is
						// always taken and the division never sees a zero.
						greenBack = (byte)(((greenForePremult + greenBackPremult <= alphaPremult) ? (greenFore * alphaBackComplementary + greenBack * alphaFoirComplementary) : (alphaFore * (greenForePremult + greenBackPremult - alphaPremult) / greenFore + greenFore * alphaBackComplementary + greenBack * alphaFoirComplementary + 255)) >> 8);
						// This overload has no 0xffff cap. With Ab 255, Cb*Af - Af*255 is never
						// positive, so the second formula is bounded by 255*Af + Cb*(255-Af) + 255
						// <= 65280, which shifts to at most 255.
						blueBack = (byte)(((blueForePremult + blueBackPremult <= alphaPremult) ? (blueFore * alphaBackComplementary + blueBack * alphaFoirComplementary) : (alphaFore * (blueForePremult + blueBackPremult - alphaPremult) / blueFore + blueFore * alphaBackComplementary + blueBack * alphaFoirComplementary + 255)) >> 8);

						#endregion

						wrapper[pathEnabled + (i * 3) + 0] = redBack;
						wrapper[pathEnabled + (i * 3) + 1] = greenBack;
						wrapper[pathEnabled + (i * 3) + 2] = blueBack;
					}
				}
			}
		}

		/// <summary>
		/// Blends one packed ARGB colour onto a 3-byte R, G, B destination treated as opaque.
		/// Unlike the other single-colour overloads, partial coverage scales the red, green and
		/// blue of the colour as well as its alpha.
		/// </summary>
		internal override void PublishTeltanex(byte[] wrapper, int pathEnabled, int sessionSet, int managerHeader, byte[] previousSession, int previousVersion)
		{
			byte alphaBack = 0xff;
			byte redBack;
			byte greenBack;
			byte blueBack;
			byte alphaFore;

			byte redFore = (byte)((uint)(managerHeader >> 16) & 0xff);
			byte greenFore = (byte)((uint)(managerHeader >> 8) & 0xff);
			byte blueFore = (byte)((uint)(managerHeader) & 0xff);

			for (int i = 0; i < sessionSet; i++)
			{
				if (previousSession[previousVersion + i] != 0)
				{
					// All four channels are unpacked again for each covered pixel, because partial
					// coverage overwrites them below.
					redFore = (byte)((uint)(managerHeader >> 16) & 0xff);
					greenFore = (byte)((uint)(managerHeader >> 8) & 0xff);
					blueFore = (byte)((uint)(managerHeader) & 0xff);
					alphaFore = (byte)((uint)(managerHeader >> 24) & 0xff);

					if (previousSession[previousVersion + i] < 255)
					{
						// Each channel uses the same rounding as alpha: red 200 at coverage 64
						// gives (200*64+255)>>8 = 13055>>8 = 50.
						redFore = (Byte)((redFore * previousSession[previousVersion + i] + 255) >> 8);
						greenFore = (Byte)((greenFore * previousSession[previousVersion + i] + 255) >> 8);
						blueFore = (Byte)((blueFore * previousSession[previousVersion + i] + 255) >> 8);
						alphaFore = (Byte)((alphaFore * previousSession[previousVersion + i] + 255) >> 8);
					}

					if (alphaFore != 0)
					{
						// The destination is read at stride 3, with no alpha byte.
						redBack = (byte)wrapper[pathEnabled + (i * 3) + 0];
						greenBack = (byte)wrapper[pathEnabled + (i * 3) + 1];
						blueBack = (byte)wrapper[pathEnabled + (i * 3) + 2];


						#region Algorithm

						// Premult
						byte alphaBackComplementary = (byte)(0xff - alphaBack);
						byte alphaFoirComplementary = (byte)(0xff - alphaFore);

						int redBackPremult = redBack * alphaFore;
						int greenBackPremult = greenBack * alphaFore;
						int blueBackPremult = blueBack * alphaFore;

						int redForePremult = redFore * alphaBack;
						int greenForePremult = greenFore * alphaBack;
						int blueForePremult = blueFore * alphaBack;

						int alphaPremult = alphaFore * alphaBack;

						// Opaque
						redBack = (byte)(((redForePremult + redBackPremult <= alphaPremult) ? (redFore * alphaBackComplementary + redBack * alphaFoirComplementary) : (alphaFore * (redForePremult + redBackPremult - alphaPremult) / redFore + redFore * alphaBackComplementary + redBack * alphaFoirComplementary + 255)) >> 8);
						greenBack = (byte)(((greenForePremult + greenBackPremult <= alphaPremult) ? (greenFore * alphaBackComplementary + greenBack * alphaFoirComplementary) : (alphaFore * (greenForePremult + greenBackPremult - alphaPremult) / greenFore + greenFore * alphaBackComplementary + greenBack * alphaFoirComplementary + 255)) >> 8);
						blueBack = (byte)(((blueForePremult + blueBackPremult <= alphaPremult) ? (blueFore * alphaBackComplementary + blueBack * alphaFoirComplementary) : (alphaFore * (blueForePremult + blueBackPremult - alphaPremult) / blueFore + blueFore * alphaBackComplementary + blueBack * alphaFoirComplementary + 255)) >> 8);

						#endregion

						wrapper[pathEnabled + (i * 3) + 0] = redBack;
						wrapper[pathEnabled + (i * 3) + 1] = greenBack;
						wrapper[pathEnabled + (i * 3) + 2] = blueBack;
					}
				}
			}
		}

		/// <summary>
		/// One-channel form. The destination is one byte per pixel with no alpha (alphaBack fixed
		/// at 255), so destination pixel i is wrapper[pathEnabled + i]. The source is two bytes per
		/// pixel, a value then an alpha, starting at previousSession + i*2.
		/// </summary>
		internal override void ProcessBookmark(byte[] wrapper, int pathEnabled, int sessionSet, byte[] managerHeader, int previousSession, byte[] previousVersion, int urlList)
		{
			byte alphaBack = 0xff;
			byte redBack;
			byte alphaFore;
			byte redFore;

			for (int i = 0; i < sessionSet; i++)
			{
				if (previousVersion[urlList + i] != 0)
				{
					// redFore holds the single value channel and alphaFore the source's second
					// byte.
					redFore = managerHeader[previousSession + (i * 2) + 0];
					alphaFore = managerHeader[previousSession + (i * 2) + 1];

					if (previousVersion[urlList + i] < 255)
					{
						alphaFore = (Byte)((alphaFore * previousVersion[urlList + i] + 255) >> 8);
					}


					if (alphaFore != 0)
					{
						redBack = (byte)wrapper[pathEnabled + i];

						#region Algorithm

						// Premult
						byte alphaBackComplementary = (byte)(0xff - alphaBack);
						byte alphaFoirComplementary = (byte)(0xff - alphaFore);

						// With alphaBack at 255 the same bounds as the 3-byte overloads hold, so
						// no zero test or cap appears below.
						int redBackPremult = redBack * alphaFore;

						int redForePremult = redFore * alphaBack;

						int alphaPremult = alphaFore * alphaBack;

						// Opaque
						redBack = (byte)(((redForePremult + redBackPremult <= alphaPremult) ? (redFore * alphaBackComplementary + redBack * alphaFoirComplementary) : (alphaFore * (redForePremult + redBackPremult - alphaPremult) / redFore + redFore * alphaBackComplementary + redBack * alphaFoirComplementary + 255)) >> 8);


						#endregion

						// Only the value byte is written, since the destination keeps no alpha.
						wrapper[pathEnabled + i] = redBack;
					}
				}
			}
		}

		/// <summary>
		/// Single-colour one-channel form: managerHeader holds the value in its low byte and the
		/// alpha in the next byte; higher bits are not read.
		/// </summary>
		internal override void ProcessBookmark(byte[] wrapper, int pathEnabled, int sessionSet, int managerHeader, byte[] previousSession, int previousVersion)
		{
			byte alphaBack = 0xff;
			byte redBack;

			byte redFore = (byte)((uint)(managerHeader) & 0xff);
			byte alphaFore = (byte)((uint)(managerHeader >> 8) & 0xff);

			for (int i = 0; i < sessionSet; i++)
			{
				if (previousSession[previousVersion + i] != 0)
				{
					// Alpha is reset per pixel because the coverage scaling overwrites it.
					alphaFore = (byte)((uint)(managerHeader >> 8) & 0xff);

					if (previousSession[previousVersion + i] < 255)
					{
						alphaFore = (Byte)((alphaFore * previousSession[previousVersion + i] + 255) >> 8);
					}

					if (alphaFore != 0)
					{
						// The destination stride is 1 here, while coverage is also read at stride
						// 1.
						redBack = (byte)wrapper[pathEnabled + i];

						#region Algorithm

						// Premult
						byte alphaBackComplementary = (byte)(0xff - alphaBack);
						byte alphaFoirComplementary = (byte)(0xff - alphaFore);

						int redBackPremult = redBack * alphaFore;

						int redForePremult = redFore * alphaBack;

						int alphaPremult = alphaFore * alphaBack;

						// Opaque
						redBack = (byte)(((redForePremult + redBackPremult <= alphaPremult) ? (redFore * alphaBackComplementary + redBack * alphaFoirComplementary) : (alphaFore * (redForePremult + redBackPremult - alphaPremult) / redFore + redFore * alphaBackComplementary + redBack * alphaFoirComplementary + 255)) >> 8);

						#endregion

						wrapper[pathEnabled + i] = redBack;
					}
				}
			}
		}

		/// <summary>
		/// Two-byte value-plus-alpha form, at stride 2 for both source and destination. It is the
		/// only one-channel pair that keeps a destination alpha, so it uses the Cf == 0 test, the
		/// 0xffff cap and the alpha update like the four-channel overloads.
		/// </summary>
		internal override void SplitImage(byte[] wrapper, int pathEnabled, int sessionSet, byte[] managerHeader, int previousSession, byte[] previousVersion, int urlList)
		{
			byte alphaBack;
			byte alphaFore;
			byte redBack;
			byte redFore;

			for (int i = 0; i < sessionSet; i++)
			{
				if (previousVersion[urlList + i] != 0)
				{
					redFore = managerHeader[previousSession + (i * 2) + 0];
					alphaFore = managerHeader[previousSession + (i * 2) + 1];

					if (previousVersion[urlList + i] < 255)
					{
						alphaFore = (Byte)((alphaFore * previousVersion[urlList + i] + 255) >> 8);
					}

					if (alphaFore != 0)
					{
						redBack = wrapper[pathEnabled + (i * 2) + 0];
						// The destination alpha is read per pixel, so the complement and products
						// below vary from pixel to pixel.
						alphaBack = wrapper[pathEnabled + (i * 2) + 1];

						#region Algorithm

						// Premult
						byte alphaBackComplementary = (byte)(0xff - alphaBack);
						byte alphaFoirComplementary = (byte)(0xff - alphaFore);

						int redBackPremult = redBack * alphaFore;

						int redForePremult = redFore * alphaBack;

						int alphaPremult = alphaFore * alphaBack;

						// Opaque
						redBack = (byte)(((redFore == 0 || redForePremult + redBackPremult <= alphaPremult) ? (redFore * alphaBackComplementary + redBack * alphaFoirComplementary) : System.Math.Min(alphaFore * (redForePremult + redBackPremult - alphaPremult) / redFore + redFore * alphaBackComplementary + redBack * alphaFoirComplementary + 255, 0xffff)) >> 8);
						// The stored alpha combines both layers: Af 100 over Ab 200 gives 221.
						alphaBack = (byte)(alphaFore + alphaBack - ((alphaFore * alphaBack + 255) >> 8));

						#endregion

						wrapper[pathEnabled + (i * 2) + 0] = redBack;
						wrapper[pathEnabled + (i * 2) + 1] = alphaBack;
					}
				}
			}
		}

		/// <summary>
		/// Single colour (value in the low byte, alpha in the next) blended over a two-byte
		/// value-plus-alpha destination.
		/// </summary>
		internal override void SplitImage(byte[] wrapper, int pathEnabled, int sessionSet, int managerHeader, byte[] previousSession, int previousVersion)
		{
			byte alphaBack = 0xff;
			byte alphaFore;
			byte redBack;

			byte redFore = (byte)((uint)(managerHeader) & 0xff);
			alphaFore = (byte)((uint)(managerHeader >> 8) & 0xff);

			for (int i = 0; i < sessionSet; i++)
			{
				if (previousSession[previousVersion + i] != 0)
				{
					// Alpha is reset from the packed colour each pixel because partial coverage
					// overwrites it.
					alphaFore = (byte)((uint)(managerHeader >> 8) & 0xff);

					if (previousSession[previousVersion + i] < 255)
					{
						alphaFore = (Byte)((alphaFore * previousSession[previousVersion + i] + 255) >> 8);
					}

					if (alphaFore != 0)
					{
						redBack = (byte)wrapper[pathEnabled + (i * 2) + 0];
						// alphaBack is overwritten from the buffer for every blended pixel, so its
						// initial 0xff is never used in the arithmetic.
						alphaBack = wrapper[pathEnabled + (i * 2) + 1];

						#region Algorithm

						// Premult
						byte alphaBackComplementary = (byte)(0xff - alphaBack);
						byte alphaFoirComplementary = (byte)(0xff - alphaFore);

						int redBackPremult = redBack * alphaFore;

						int redForePremult = redFore * alphaBack;

						int alphaPremult = alphaFore * alphaBack;

						// Opaque
						redBack = (byte)(((redFore == 0 || redForePremult + redBackPremult <= alphaPremult) ? (redFore * alphaBackComplementary + redBack * alphaFoirComplementary) : System.Math.Min(alphaFore * (redForePremult + redBackPremult - alphaPremult) / redFore + redFore * alphaBackComplementary + redBack * alphaFoirComplementary + 255, 0xffff)) >> 8);
						alphaBack = (byte)(alphaFore + alphaBack - ((alphaFore * alphaBack + 255) >> 8));

						#endregion

						wrapper[pathEnabled + (i * 2) + 0] = redBack;
						// The alpha byte is written after the value, at offset i*2 + 1.
						wrapper[pathEnabled + (i * 2) + 1] = alphaBack;
					}
				}
			}
		}

		#endregion
	}
}
