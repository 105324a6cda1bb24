/*
 * Blends source colours into a destination pixel buffer with a three-case soft-light formula, one
 * pixel per index, under an 8-bit coverage mask. The four UpdateStub overrides of
 * ActivatorResolver differ only in data layout: packed 32-bit ints with alpha in the top byte, or
 * 4 bytes per pixel, and either a per-pixel source array or one packed colour shared by every
 * pixel. Each covered pixel is read, blended in doubles normalised to 0..1, rounded back to bytes
 * and written in place. Pixels with a zero mask byte or a zero scaled source alpha are left
 * untouched.
 */
using System;

namespace SeldaZo
{
	/// <summary>
	/// Holds no fields, so every override works only on the arrays passed in and modifies the
	/// destination array in place.
	/// </summary>
	internal class LineQueue : ActivatorResolver
	{
		public LineQueue() { }

		/// <summary>
		/// Per-pixel source in packed ints: fontToken from nextNode is the destination, parentId
		/// from syncObjectCache the source, and propStoreInstance from categoryHeader the mask,
		/// with currentData pixels. The same j indexes all three, so each array needs currentData
		/// entries past its offset or the loop throws IndexOutOfRangeException partway through,
		/// leaving earlier pixels already changed.
		/// </summary>
		internal override void UpdateStub(int[] fontToken, int nextNode, int currentData, int[] parentId, int syncObjectCache, byte[] propStoreInstance, int categoryHeader)
		{
			byte b, g, r, a;

			for (int j = 0; j < currentData; ++j)
			{
				// A zero mask byte means no coverage, so the destination pixel keeps its old
				// value.
				if (propStoreInstance[categoryHeader + j] != 0)
				{
					int srca = (parentId[syncObjectCache + j] >> 24) & 0xFF;
					int srcr = (parentId[syncObjectCache + j] >> 16) & 0xFF;
					int srcg = (parentId[syncObjectCache + j] >> 8) & 0xFF;
					int srcb = (parentId[syncObjectCache + j]) & 0xFF;

					// Dividing by 65025 (255*255) scales a source channel by the mask and maps it
					// to 0..1 in one step. For example, channel 255 at mask 255 gives 1.0, and at
					// mask 128 about 0.502. The colour channels are not multiplied by source alpha
					// here.
					double fsrcr = ((double)(srcr * propStoreInstance[categoryHeader + j])) / 65025d;
					double fsrcg = ((double)(srcg * propStoreInstance[categoryHeader + j])) / 65025d;
					double fsrcb = ((double)(srcb * propStoreInstance[categoryHeader + j])) / 65025d;
					double fsrca = ((double)(srca * propStoreInstance[categoryHeader + j])) / 65025d;

					// Skips pixels whose source alpha is zero, even when the mask byte is not.
					if (fsrca > 0)
					{
						a = (byte)((fontToken[nextNode + j] >> 24) & 0xFF);
						r = (byte)((fontToken[nextNode + j] >> 16) & 0xFF);
						g = (byte)((fontToken[nextNode + j] >> 8) & 0xFF);
						b = (byte)((fontToken[nextNode + j]) & 0xFF);

						double fb = ((double)b) / ((double)255);
						double fg = ((double)g) / ((double)255);
						double fr = ((double)r) / ((double)255);

						int tempA = a;
						// A zero destination alpha is raised to 1 so that the fr / fa, fg / fa and
						// fb / fa divisions below never divide by zero. The stored byte a keeps
						// its real value.
						int alpha = tempA == 0 ? 1 : tempA;
						double fa = ((double)alpha) / ((double)255);

						// (x*m+255)>>8 approximates x*m/255; srca 200 with mask 128 gives
						// (25600+255)>>8 = 100. This reduced integer alpha only feeds the output
						// alpha computed after the colour blends, because fsrca was already taken
						// from the unreduced value.
						if (propStoreInstance[categoryHeader + j] < 255)
						{
							srca = (srca * propStoreInstance[categoryHeader + j] + 255) >> 8;
						}

						// Per channel, a dark source (2*Sc < Sa) takes this branch; otherwise the
						// destination ratio Dc/Da picks the cubic branch (8*Dc <= Da) or the
						// square-root branch. Every case ends with Sc*(1-Da) + Dc*(1-Sa) for the
						// uncovered parts. Example at fa = fsrca = 1: source 0 with fr 0.5 lands
						// here and gives 0.5*0.5 = 0.25, stored as 64.
						if (2.0 * fsrcr < fsrca)
						{
							fr = fr * (fsrca + (1.0 - fr / fa) * (2.0 * fsrcr - fsrca)) + fsrcr * (1.0 - fa) + fr * (1.0 - fsrca);
						}
						else if (8.0 * fr <= fa)
						{
							fr = fr * (fsrca + (1.0 - fr / fa) * (2.0 * fsrcr - fsrca) * (3.0 - 8.0 * (fr / fa))) + fsrcr * (1.0 - fa) + fr * (1.0 - fsrca);
						}
						else
						{
							// Example: fr 0.251 (byte 64) under a full white source with fsrca 1.
							// The test 2*1 < 1 fails and 8*0.251 > 1 fails, so fr = 0.251 +
							// (sqrt(0.251) - 0.251)*1 ≈ 0.501, stored as 128.
							fr = fr * fsrca + (System.Math.Sqrt(fr / fa) * fa - fr) * (2.0 * fsrcr - fsrca) + fsrcr * (1.0 - fa) + fr * (1.0 - fsrca);
						}

						// Green and blue repeat the same three cases, each using its own source
						// and destination values.
						if (2.0 * fsrcg < fsrca)
						{
							fg = fg * (fsrca + (1.0 - fg / fa) * (2.0 * fsrcg - fsrca)) + fsrcg * (1.0 - fa) + fg * (1.0 - fsrca);
						}
						else if (8.0 * fg <= fa)
						{
							fg = fg * (fsrca + (1.0 - fg / fa) * (2.0 * fsrcg - fsrca) * (3.0 - 8.0 * (fg / fa))) + fsrcg * (1.0 - fa) + fg * (1.0 - fsrca);
						}
						else
						{
							fg = fg * fsrca + (System.Math.Sqrt(fg / fa) * fa - fg) * (2.0 * fsrcg - fsrca) + fsrcg * (1.0 - fa) + fg * (1.0 - fsrca);
						}

						if (2.0 * fsrcb < fsrca)
						{
							fb = fb * (fsrca + (1.0 - fb / fa) * (2.0 * fsrcb - fsrca)) + fsrcb * (1.0 - fa) + fb * (1.0 - fsrca);
						}
						else if (8.0 * fb <= fa)
						{
							fb = fb * (fsrca + (1.0 - fb / fa) * (2.0 * fsrcb - fsrca) * (3.0 - 8.0 * (fb / fa))) + fsrcb * (1.0 - fa) + fb * (1.0 - fsrca);
						}
						else
						{
							fb = fb * fsrca + (System.Math.Sqrt(fb / fa) * fa - fb) * (2.0 * fsrcb - fsrca) + fsrcb * (1.0 - fa) + fb * (1.0 - fsrca);
						}

						// Adding 0.5 before the byte cast rounds to the nearest step instead of
						// truncating; 0.501*255 + 0.5 = 128.3 gives 128.
						b = (byte)((fb * 255.0) + 0.5);
						g = (byte)((fg * 255.0) + 0.5);
						r = (byte)((fr * 255.0) + 0.5);
						// The output alpha is the union Sa + Da - Sa*Da in 8-bit form, so 128 over
						// 128 gives 128 + 128 - 64 = 192. It uses the stored byte a, not the value
						// raised from zero above.
						a = (byte)(srca + a - ((srca * a + 255) >> 8));

						// Repacks alpha into bits 24–31, then red, green and blue; the sums act
						// like OR because the fields do not overlap.
						fontToken[nextNode + j] = ((((int)a << 24) + ((int)r << 16)) + ((int)g << 8) + ((int)b));
					}
				}
			}
		}

		/// <summary>
		/// Solid-colour form: parentId is one packed ARGB colour for every pixel, syncObjectCache
		/// is the mask array and propStoreInstance its start offset. The colour is unpacked once
		/// before the loop.
		/// </summary>
		internal override void UpdateStub(int[] fontToken, int nextNode, int currentData, int parentId, byte[] syncObjectCache, int propStoreInstance)
		{
			byte b, g, r, a;

			int src_a = (parentId >> 24) & 0xFF;
			int src_r = (parentId >> 16) & 0xFF;
			int src_g = (parentId >> 8) & 0xFF;
			int src_b = (parentId) & 0xFF;

			for (int j = 0; j < currentData; ++j)
			{
				if (syncObjectCache[propStoreInstance + j] != 0)
				{
					// vsrca restarts from the unscaled source alpha for each pixel, because the
					// mask step further down overwrites it.
					int vsrca = src_a;
					int vsrcr = ((src_r * syncObjectCache[propStoreInstance + j]) << 0);
					int vsrcg = ((src_g * syncObjectCache[propStoreInstance + j]) << 0);
					int vsrcb = ((src_b * syncObjectCache[propStoreInstance + j]) << 0);

					double fsrcr = vsrcr / 65025.0;
					double fsrcg = vsrcg / 65025.0;
					double fsrcb = vsrcb / 65025.0;
					double fsrca = (vsrca * syncObjectCache[propStoreInstance + j]) / 65025.0;

					if (fsrca > 0)
					{
						a = (byte)((fontToken[nextNode + j] >> 24) & 0xFF);
						r = (byte)((fontToken[nextNode + j] >> 16) & 0xFF);
						g = (byte)((fontToken[nextNode + j] >> 8) & 0xFF);
						b = (byte)((fontToken[nextNode + j]) & 0xFF);

						double fb = ((double)b) / ((double)255);
						double fg = ((double)g) / ((double)255);
						double fr = ((double)r) / ((double)255);
						int tempA = a;
						int alpha = tempA == 0 ? 1 : tempA;
						double fa = ((double)alpha) / ((double)255);
						if (syncObjectCache[propStoreInstance + j] < 255)
						{
							// As in the per-pixel form, this reduced alpha only affects the output
							// alpha, not fsrca.
							vsrca = (vsrca * syncObjectCache[propStoreInstance + j] + 255) >> 8;
						}

						// Same three-case channel blend as the per-pixel override, with the shared
						// colour scaled by this pixel's mask.
						if (2.0 * fsrcr < fsrca)
						{
							fr = fr * (fsrca + (1.0 - fr / fa) * (2.0 * fsrcr - fsrca)) + fsrcr * (1.0 - fa) + fr * (1.0 - fsrca);
						}
						else if (8.0 * fr <= fa)
						{
							fr = fr * (fsrca + (1.0 - fr / fa) * (2.0 * fsrcr - fsrca) * (3.0 - 8.0 * (fr / fa))) + fsrcr * (1.0 - fa) + fr * (1.0 - fsrca);
						}
						else
						{
							fr = fr * fsrca + (System.Math.Sqrt(fr / fa) * fa - fr) * (2.0 * fsrcr - fsrca) + fsrcr * (1.0 - fa) + fr * (1.0 - fsrca);
						}

						if (2.0 * fsrcg < fsrca)
						{
							fg = fg * (fsrca + (1.0 - fg / fa) * (2.0 * fsrcg - fsrca)) + fsrcg * (1.0 - fa) + fg * (1.0 - fsrca);
						}
						else if (8.0 * fg <= fa)
						{
							fg = fg * (fsrca + (1.0 - fg / fa) * (2.0 * fsrcg - fsrca) * (3.0 - 8.0 * (fg / fa))) + fsrcg * (1.0 - fa) + fg * (1.0 - fsrca);
						}
						else
						{
							fg = fg * fsrca + (System.Math.Sqrt(fg / fa) * fa - fg) * (2.0 * fsrcg - fsrca) + fsrcg * (1.0 - fa) + fg * (1.0 - fsrca);
						}

						if (2.0 * fsrcb < fsrca)
						{
							fb = fb * (fsrca + (1.0 - fb / fa) * (2.0 * fsrcb - fsrca)) + fsrcb * (1.0 - fa) + fb * (1.0 - fsrca);
						}
						else if (8.0 * fb <= fa)
						{
							fb = fb * (fsrca + (1.0 - fb / fa) * (2.0 * fsrcb - fsrca) * (3.0 - 8.0 * (fb / fa))) + fsrcb * (1.0 - fa) + fb * (1.0 - fsrca);
						}
						else
						{
							fb = fb * fsrca + (System.Math.Sqrt(fb / fa) * fa - fb) * (2.0 * fsrcb - fsrca) + fsrcb * (1.0 - fa) + fb * (1.0 - fsrca);
						}

						b = (byte)((fb * 255.0) + 0.5);
						g = (byte)((fg * 255.0) + 0.5);
						r = (byte)((fr * 255.0) + 0.5);
						a = (byte)(vsrca + a - ((vsrca * a + 255) >> 8));

						fontToken[nextNode + j] = ((((int)a << 24) + ((int)r << 16)) + ((int)g << 8) + ((int)b));
					}
				}
			}
		}

		/// <summary>
		/// 4 bytes per pixel, with the source and mask starting at syncObjectCache and
		/// categoryHeader and the destination at nextNode. Each blend pairs source byte k with
		/// destination byte k at the same position, with byte 3 as alpha on both sides.
		/// </summary>
		internal override void UpdateStub(byte[] fontToken, int nextNode, int currentData, byte[] parentId, int syncObjectCache, byte[] propStoreInstance, int categoryHeader)
		{
			byte b, g, r, a;

			for (int j = 0; j < currentData; ++j)
			{
				if (propStoreInstance[categoryHeader + j] != 0)
				{
					int vsrcr = parentId[syncObjectCache + 4 * j];
					int vsrcg = parentId[syncObjectCache + 4 * j + 1];
					int vsrcb = parentId[syncObjectCache + 4 * j + 2];
					int vsrca = parentId[syncObjectCache + 4 * j + 3];

					double fsrcr = ((double)(vsrcr * propStoreInstance[categoryHeader + j])) / 65025d;
					double fsrcg = ((double)(vsrcg * propStoreInstance[categoryHeader + j])) / 65025d;
					double fsrcb = ((double)(vsrcb * propStoreInstance[categoryHeader + j])) / 65025d;
					double fsrca = ((double)(vsrca * propStoreInstance[categoryHeader + j])) / 65025d;

					if (fsrca > 0)
					{
						// Destination bytes 0..3 go into b, g, r and a, while the source was read
						// as r, g, b and a. The blends below pair them by position, so fsrcr meets
						// fb.
						b = fontToken[nextNode + 4 * j];
						g = fontToken[nextNode + 4 * j + 1];
						r = fontToken[nextNode + 4 * j + 2];
						a = fontToken[nextNode + 4 * j + 3];

						double fb = ((double)b) / ((double)255);
						double fg = ((double)g) / ((double)255);
						double fr = ((double)r) / ((double)255);

						int tempA = a;
						int alpha = tempA == 0 ? 1 : tempA;
						double fa = ((double)alpha) / ((double)255);

						if (propStoreInstance[categoryHeader + j] < 255)
						{
							vsrca = (vsrca * propStoreInstance[categoryHeader + j] + 255) >> 8;
						}

						if (2.0 * fsrcr < fsrca)
						{
							fb = fb * (fsrca + (1.0 - fb / fa) * (2.0 * fsrcr - fsrca)) + fsrcr * (1.0 - fa) + fb * (1.0 - fsrca);
						}
						else if (8.0 * fb <= fa)
						{
							fb = fb * (fsrca + (1.0 - fb / fa) * (2.0 * fsrcr - fsrca) * (3.0 - 8.0 * (fb / fa))) + fsrcr * (1.0 - fa) + fb * (1.0 - fsrca);
						}
						else
						{
							fb = fb * fsrca + (System.Math.Sqrt(fb / fa) * fa - fb) * (2.0 * fsrcr - fsrca) + fsrcr * (1.0 - fa) + fb * (1.0 - fsrca);
						}

						if (2.0 * fsrcg < fsrca)
						{
							fg = fg * (fsrca + (1.0 - fg / fa) * (2.0 * fsrcg - fsrca)) + fsrcg * (1.0 - fa) + fg * (1.0 - fsrca);
						}
						else if (8.0 * fg <= fa)
						{
							fg = fg * (fsrca + (1.0 - fg / fa) * (2.0 * fsrcg - fsrca) * (3.0 - 8.0 * (fg / fa))) + fsrcg * (1.0 - fa) + fg * (1.0 - fsrca);
						}
						else
						{
							fg = fg * fsrca + (System.Math.Sqrt(fg / fa) * fa - fg) * (2.0 * fsrcg - fsrca) + fsrcg * (1.0 - fa) + fg * (1.0 - fsrca);
						}

						if (2.0 * fsrcb < fsrca)
						{
							fr = fr * (fsrca + (1.0 - fr / fa) * (2.0 * fsrcb - fsrca)) + fsrcb * (1.0 - fa) + fr * (1.0 - fsrca);
						}
						else if (8.0 * fr <= fa)
						{
							fr = fr * (fsrca + (1.0 - fr / fa) * (2.0 * fsrcb - fsrca) * (3.0 - 8.0 * (fr / fa))) + fsrcb * (1.0 - fa) + fr * (1.0 - fsrca);
						}
						else
						{
							fr = fr * fsrca + (System.Math.Sqrt(fr / fa) * fa - fr) * (2.0 * fsrcb - fsrca) + fsrcb * (1.0 - fa) + fr * (1.0 - fsrca);
						}

						b = (byte)((fb * 255.0) + 0.5);
						g = (byte)((fg * 255.0) + 0.5);
						r = (byte)((fr * 255.0) + 0.5);
						a = (byte)(vsrca + a - ((vsrca * a + 255) >> 8));

						// Writes each byte back to the offset it was read from, so the destination
						// layout is preserved.
						fontToken[nextNode + 4 * j] = b;
						fontToken[nextNode + 4 * j + 1] = g;
						fontToken[nextNode + 4 * j + 2] = r;
						fontToken[nextNode + 4 * j + 3] = a;
					}
				}
			}
		}

		/// <summary>
		/// Solid colour into 4-byte pixels: bits 16–23 of the packed colour (src_r) blend into
		/// destination byte 0, bits 8–15 into byte 1, bits 0–7 into byte 2, and the top byte acts
		/// as alpha for byte 3.
		/// </summary>
		internal override void UpdateStub(byte[] fontToken, int nextNode, int currentData, int parentId, byte[] syncObjectCache, int propStoreInstance)
		{
			byte b, g, r, a;
			
			int src_a = (parentId >> 24) & 0xFF;
			int src_r = (parentId >> 16) & 0xFF;
			int src_g = (parentId >> 8) & 0xFF;
			int src_b = (parentId) & 0xFF;

			for (int j = 0; j < currentData; ++j)
			{
				if (syncObjectCache[propStoreInstance + j] != 0)
				{
					// Reset per pixel from the unscaled alpha, as in the int solid-colour form.
					int vsrca = src_a;
					int vsrcr = ((src_r * syncObjectCache[propStoreInstance + j]) << 0);
					int vsrcg = ((src_g * syncObjectCache[propStoreInstance + j]) << 0);
					int vsrcb = ((src_b * syncObjectCache[propStoreInstance + j]) << 0);

					double fsrcr = vsrcr / 65025.0;
					double fsrcg = vsrcg / 65025.0;
					double fsrcb = vsrcb / 65025.0;
					double fsrca = (vsrca * syncObjectCache[propStoreInstance + j]) / 65025.0;

					if (fsrca > 0)
					{
						b = fontToken[nextNode + 4 * j];
						g = fontToken[nextNode + 4 * j + 1];
						r = fontToken[nextNode + 4 * j + 2];
						a = fontToken[nextNode + 4 * j + 3];

						double fb = ((double)b) / ((double)255);
						double fg = ((double)g) / ((double)255);
						double fr = ((double)r) / ((double)255);

						int tempA = a;
						int alpha = tempA == 0 ? 1 : tempA;
						double fa = ((double)alpha) / ((double)255);

						if (syncObjectCache[propStoreInstance + j] < 255)
						{
							vsrca = (vsrca * syncObjectCache[propStoreInstance + j] + 255) >> 8;
						}

						// Destination byte 0 is blended with the fsrcr value taken from bits
						// 16–23.
						if (2.0 * fsrcr < fsrca)
						{
							fb = fb * (fsrca + (1.0 - fb / fa) * (2.0 * fsrcr - fsrca)) + fsrcr * (1.0 - fa) + fb * (1.0 - fsrca);
						}
						else if (8.0 * fb <= fa)
						{
							fb = fb * (fsrca + (1.0 - fb / fa) * (2.0 * fsrcr - fsrca) * (3.0 - 8.0 * (fb / fa))) + fsrcr * (1.0 - fa) + fb * (1.0 - fsrca);
						}
						else
						{
							fb = fb * fsrca + (System.Math.Sqrt(fb / fa) * fa - fb) * (2.0 * fsrcr - fsrca) + fsrcr * (1.0 - fa) + fb * (1.0 - fsrca);
						}

						if (2.0 * fsrcg < fsrca)
						{
							fg = fg * (fsrca + (1.0 - fg / fa) * (2.0 * fsrcg - fsrca)) + fsrcg * (1.0 - fa) + fg * (1.0 - fsrca);
						}
						else if (8.0 * fg <= fa)
						{
							fg = fg * (fsrca + (1.0 - fg / fa) * (2.0 * fsrcg - fsrca) * (3.0 - 8.0 * (fg / fa))) + fsrcg * (1.0 - fa) + fg * (1.0 - fsrca);
						}
						else
						{
							fg = fg * fsrca + (System.Math.Sqrt(fg / fa) * fa - fg) * (2.0 * fsrcg - fsrca) + fsrcg * (1.0 - fa) + fg * (1.0 - fsrca);
						}

						if (2.0 * fsrcb < fsrca)
						{
							fr = fr * (fsrca + (1.0 - fr / fa) * (2.0 * fsrcb - fsrca)) + fsrcb * (1.0 - fa) + fr * (1.0 - fsrca);
						}
						else if (8.0 * fr <= fa)
						{
							fr = fr * (fsrca + (1.0 - fr / fa) * (2.0 * fsrcb - fsrca) * (3.0 - 8.0 * (fr / fa))) + fsrcb * (1.0 - fa) + fr * (1.0 - fsrca);
						}
						else
						{
							fr = fr * fsrca + (System.Math.Sqrt(fr / fa) * fa - fr) * (2.0 * fsrcb - fsrca) + fsrcb * (1.0 - fa) + fr * (1.0 - fsrca);
						}

						b = (byte)((fb * 255.0) + 0.5);
						g = (byte)((fg * 255.0) + 0.5);
						r = (byte)((fr * 255.0) + 0.5);
						a = (byte)(vsrca + a - ((vsrca * a + 255) >> 8));

						fontToken[nextNode + 4 * j] = b;
						fontToken[nextNode + 4 * j + 1] = g;
						fontToken[nextNode + 4 * j + 2] = r;
						fontToken[nextNode + 4 * j + 3] = a;
					}
				}
			}
		}
	}
}
