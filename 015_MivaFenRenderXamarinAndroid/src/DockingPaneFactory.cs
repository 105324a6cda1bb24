/*
 * Composites source pixels into a destination buffer in place, one masked span at a time, using a
 * per-channel rule in which the brighter contribution wins. Each overload walks activeTimer pixels
 * from the given offsets. A mask byte of 0 skips the pixel, and a mask value below 255 scales the
 * source weight down. Color terms are built as premultiplied products and combined as max(S·Da,
 * D·Sa) + S·(1−Da) + D·(1−Sa); where the destination carries alpha, that alpha becomes Sa + Da −
 * Sa·Da. The overloads differ only in layout: packed 32-bit ARGB ints, 4-byte RGBA, 3-byte RGB,
 * single bytes, or 2-byte value/alpha pairs, each with a per-pixel source form and a form that
 * uses one packed int for every pixel.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Supplies ConnectForm, ReduceOutline, ShowDomain and JoinImage overrides of OutlineList that
	/// all share the same brighter-wins arithmetic.
	/// </summary>
	internal class DockingPaneFactory : OutlineList 
	{
		public DockingPaneFactory() { }

		/// <summary>
		/// The source comes from optionsCount at sessionSet + i and the mask from nodeCache at
		/// lastWrapper + i, with pixels packed as ARGB (alpha in bits 24–31). versionCache is read
		/// and overwritten at currentHandler + i, so all three ranges must hold activeTimer
		/// entries.
		/// </summary>
		internal override void ConnectForm(int[] versionCache, int currentHandler, int activeTimer, int[] optionsCount, int sessionSet, byte[] nodeCache, int lastWrapper)
		{
			for (int i = 0; i < activeTimer; ++i)
			{
				if (nodeCache[lastWrapper + i] != 0)
				{
					// Each byte cast keeps only the low 8 bits of the shifted value, which splits
					// the packed int into A, R, G and B without explicit masking.
					byte optionPixel = (byte)(optionsCount[sessionSet + i] >> 24);
					byte optionR = (byte)(optionsCount[sessionSet + i] >> 16);
					byte optionG = (byte)(optionsCount[sessionSet + i] >> 8);
					byte optionB = (byte)(optionsCount[sessionSet + i]);

					// Full coverage (255) leaves the source alpha unchanged. Otherwise (x·y + 255)
					// >> 8 approximates x·y/255; for example, alpha 200 with mask 128 gives (25600
					// + 255) >> 8 = 100.
					if (nodeCache[lastWrapper + i] < 255)
					{
						optionPixel = (byte)(optionPixel * nodeCache[lastWrapper + i] + 255 >> 8);
					}

					// A source weight that rounds to 0 would contribute nothing, so the
					// destination pixel is left untouched.
					if (optionPixel != 0)
					{
						// Premultiplies the source color by its effective alpha. The same rounding
						// keeps 255·255 at 255 and anything times 0 at 0.
						byte stepR = (byte)(optionR * optionPixel + 255 >> 8);
						byte stepG = (byte)(optionG * optionPixel + 255 >> 8);
						byte stepB = (byte)(optionB * optionPixel + 255 >> 8);

						byte a = (byte)(versionCache[currentHandler + i] >> 24);
						byte r = (byte)(versionCache[currentHandler + i] >> 16);
						byte g = (byte)(versionCache[currentHandler + i] >> 8);
						byte b = (byte)(versionCache[currentHandler + i]);

						// Premultiplies the destination color by its own alpha so both operands
						// are in the same space before they are combined.
						byte multiR = (byte)(r * a + 255 >> 8);
						byte multiG = (byte)(g * a + 255 >> 8);
						byte multiB = (byte)(b * a + 255 >> 8);

						byte iA = (byte)(255 - a);
						byte iPixel = (byte)(255 - optionPixel);

						// Math.Max keeps the larger cross term, so the brighter side wins per
						// channel; the other two terms carry each side where the opposite one is
						// transparent. For example, opaque red 0xFFFF0000 over opaque blue
						// 0xFF0000FF at full mask gives R = (65025 + 255) >> 8 = 255, G = 0 and B
						// = 255, producing 0xFFFF00FF.
						r = (byte)((Math.Max(stepR * a, multiR * optionPixel) + stepR
							* iA + multiR * iPixel + 255) >> 8);
						g = (byte)((Math.Max(stepG * a, multiG * optionPixel) + stepG
							* iA + multiG * iPixel + 255) >> 8);
						b = (byte)((Math.Max(stepB * a, multiB * optionPixel) + stepB
							* iA + multiB * iPixel + 255) >> 8);
						// Computes the union alpha Sa + Da − Sa·Da. For Sa = Da = 128 this is 256
						// − ((16384 + 255) >> 8) = 256 − 64 = 192, which fits in a byte.
						a = (byte)(optionPixel + a - ((optionPixel * a + 255) >> 8));

						// Repacks the result as ARGB. Every component is a byte, so the additions
						// cannot carry into a neighbouring field.
						versionCache[currentHandler + i] = (a << 24)
							+ (r << 16) + (g << 8) + (b);
					}
				}
			}
		}

		/// <summary>
		/// In this solid-color variant, optionsCount is one packed ARGB color applied to every
		/// pixel, sessionSet is the mask array and nodeCache is its offset. The per-pixel math
		/// matches the previous overload.
		/// </summary>
		internal override void ConnectForm(int[] versionCache, int currentHandler, int activeTimer, int optionsCount, byte[] sessionSet, int nodeCache)
		{
			for (int i = 0; i < activeTimer; ++i)
			{
				if (sessionSet[nodeCache + i] != 0)
				{
					// Unpacking happens inside the loop because optionPixel is overwritten by the
					// mask scaling, so it must be reset for each pixel.
					byte optionPixel = (byte)(optionsCount >> 24);
					byte optionR = (byte)(optionsCount >> 16);
					byte optionG = (byte)(optionsCount >> 8);
					byte optionB = (byte)(optionsCount);

					if (sessionSet[nodeCache + i] < 255)
					{
						optionPixel = (byte)(optionPixel * sessionSet[nodeCache + i] + 255 >> 8);
					}

					if (optionPixel != 0)
					{
						byte stepR = (byte)(optionR * optionPixel + 255 >> 8);
						byte stepG = (byte)(optionG * optionPixel + 255 >> 8);
						byte stepB = (byte)(optionB * optionPixel + 255 >> 8);

						byte a = (byte)(versionCache[currentHandler + i] >> 24);
						byte r = (byte)(versionCache[currentHandler + i] >> 16);
						byte g = (byte)(versionCache[currentHandler + i] >> 8);
						byte b = (byte)(versionCache[currentHandler + i]);

						byte multiR = (byte)(r * a + 255 >> 8);
						byte multiG = (byte)(g * a + 255 >> 8);
						byte multiB = (byte)(b * a + 255 >> 8);

						byte iA = (byte)(255 - a);
						byte iPixel = (byte)(255 - optionPixel);

						r = (byte)((Math.Max(stepR * a, multiR * optionPixel) + stepR
							* iA + multiR * iPixel + 255) >> 8);
						g = (byte)((Math.Max(stepG * a, multiG * optionPixel) + stepG
							* iA + multiG * iPixel + 255) >> 8);
						b = (byte)((Math.Max(stepB * a, multiB * optionPixel) + stepB
							* iA + multiB * iPixel + 255) >> 8);
						a = (byte)(optionPixel + a - ((optionPixel * a + 255) >> 8));

						versionCache[currentHandler + i] = (a << 24)
							+ (r << 16) + (g << 8) + (b);
					}
				}
			}
		}

		/// <summary>
		/// In the RGBA byte layout each pixel takes 4 bytes in R, G, B, A order, so pixel i starts
		/// at offset + 4·i. The mask still advances one byte per pixel.
		/// </summary>
		internal override void ConnectForm(byte[] versionCache, int currentHandler, int activeTimer, byte[] optionsCount, int sessionSet, byte[] nodeCache, int lastWrapper)
		{
			for (int i = 0; i < activeTimer; ++i)
			{
				if (nodeCache[lastWrapper + i] != 0)
				{
					byte optionR = optionsCount[sessionSet + 4 * i];
					byte optionG = optionsCount[sessionSet + 4 * i + 1];
					byte optionB = optionsCount[sessionSet + 4 * i + 2];
					byte optionA = optionsCount[sessionSet + 4 * i + 3];

					if (nodeCache[lastWrapper + i] < 255)
					{
						optionA = (byte)((optionA * nodeCache[lastWrapper + i] + 255) >> 8);
					}

					if (optionA != 0)
					{
						byte stepR = (byte)(optionR * optionA + 255 >> 8);
						byte stepG = (byte)(optionG * optionA + 255 >> 8);
						byte stepB = (byte)(optionB * optionA + 255 >> 8);

						byte r = versionCache[currentHandler + 4 * i];
						byte g = versionCache[currentHandler + 4 * i + 1];
						byte b = versionCache[currentHandler + 4 * i + 2];
						byte a = versionCache[currentHandler + 4 * i + 3];

						byte multiR = (byte)(r * a + 255 >> 8);
						byte multiG = (byte)(g * a + 255 >> 8);
						byte multiB = (byte)(b * a + 255 >> 8);

						byte iA = (byte)(255 - a);
						byte iPixel = (byte)(255 - optionA);

						r = (byte)((Math.Max(stepR * a, multiR * optionA) + stepR
							* iA + multiR * iPixel + 255) >> 8);
						g = (byte)((Math.Max(stepG * a, multiG * optionA) + stepG
							* iA + multiG * iPixel + 255) >> 8);
						b = (byte)((Math.Max(stepB * a, multiB * optionA) + stepB
							* iA + multiB * iPixel + 255) >> 8);
						a = (byte)(optionA + a - ((optionA * a + 255) >> 8));

						versionCache[currentHandler + 4 * i] = r;
						versionCache[currentHandler + 4 * i + 1] = g;
						versionCache[currentHandler + 4 * i + 2] = b;
						versionCache[currentHandler + 4 * i + 3] = a;
					}
				}
			}
		}

		/// <summary>
		/// Composites one solid ARGB int into RGBA bytes. Channels are taken from the int by
		/// shifting but stored in byte order R, G, B, A.
		/// </summary>
		internal override void ConnectForm(byte[] versionCache, int currentHandler, int activeTimer, int optionsCount, byte[] sessionSet, int nodeCache)
		{
			for (int i = 0; i < activeTimer; ++i)
			{
				if (sessionSet[nodeCache + i] != 0)
				{
					byte optionA = (byte)(optionsCount >> 24);
					byte optionR = (byte)(optionsCount >> 16);
					byte optionG = (byte)(optionsCount >> 8);
					byte optionB = (byte)(optionsCount);

					if (sessionSet[nodeCache + i] < 255)
					{
						optionA = (byte)(optionA * sessionSet[nodeCache + i] + 255 >> 8);
					}

					if (optionA != 0)
					{
						byte stepR = (byte)(optionR * optionA + 255 >> 8);
						byte stepG = (byte)(optionG * optionA + 255 >> 8);
						byte stepB = (byte)(optionB * optionA + 255 >> 8);

						byte r = versionCache[currentHandler + 4 * i];
						byte g = versionCache[currentHandler + 4 * i + 1];
						byte b = versionCache[currentHandler + 4 * i + 2];
						byte a = versionCache[currentHandler + 4 * i + 3];

						byte multiR = (byte)(r * a + 255 >> 8);
						byte multiG = (byte)(g * a + 255 >> 8);
						byte multiB = (byte)(b * a + 255 >> 8);

						byte iA = (byte)(255 - a);
						byte iPixel = (byte)(255 - optionA);

						r = (byte)((Math.Max(stepR * a, multiR * optionA) + stepR
							* iA + multiR * iPixel + 255) >> 8);
						g = (byte)((Math.Max(stepG * a, multiG * optionA) + stepG
							* iA + multiG * iPixel + 255) >> 8);
						b = (byte)((Math.Max(stepB * a, multiB * optionA) + stepB
							* iA + multiB * iPixel + 255) >> 8);
						a = (byte)(optionA + a - ((optionA * a + 255) >> 8));

						versionCache[currentHandler + 4 * i] = r;
						versionCache[currentHandler + 4 * i + 1] = g;
						versionCache[currentHandler + 4 * i + 2] = b;
						versionCache[currentHandler + 4 * i + 3] = a;
					}
				}
			}
		}

		/// <summary>
		/// The destination here is RGB with 3 bytes per pixel and no alpha byte, so stepA fixes the
		/// destination alpha at 255.
		/// </summary>
		internal override void ReduceOutline(byte[] versionCache, int currentHandler, int activeTimer, byte[] optionsCount, int sessionSet, byte[] nodeCache, int lastWrapper)
		{
			byte stepA = 255;

			for (int i = 0; i < activeTimer; ++i)
			{
				if (nodeCache[lastWrapper + i] != 0)
				{
					byte optionR = optionsCount[sessionSet + 4 * i];
					byte optionG = optionsCount[sessionSet + 4 * i + 1];
					byte optionB = optionsCount[sessionSet + 4 * i + 2];
					byte optionA = optionsCount[sessionSet + 4 * i + 3];

					if (nodeCache[lastWrapper + i] < 255)
					{
						optionA = (byte)(optionA * nodeCache[lastWrapper + i] + 255 >> 8);
					}

					if (optionA != 0)
					{
						byte stepR = (byte)(optionR * optionA + 255 >> 8);
						byte stepG = (byte)(optionG * optionA + 255 >> 8);
						byte stepB = (byte)(optionB * optionA + 255 >> 8);

						byte r = versionCache[currentHandler + 3 * i];
						byte g = versionCache[currentHandler + 3 * i + 1];
						byte b = versionCache[currentHandler + 3 * i + 2];

						// With stepA at 255, (r·255 + 255) >> 8 equals r for every byte value, so
						// the destination color passes through unchanged. For example, r = 128
						// gives 32895 >> 8 = 128.
						byte multiR = (byte)(r * stepA + 255 >> 8);
						byte multiG = (byte)(g * stepA + 255 >> 8);
						byte multiB = (byte)(b * stepA + 255 >> 8);

						// Because iA is 0, the S·(1 − Da) term drops out and the result reduces to
						// max(S·255, D·Sa) + D·(255 − Sa), scaled back by >> 8.
						byte iA = (byte)(255 - stepA);
						byte iPixel = (byte)(255 - optionA);

						r = (byte)((Math.Max(stepR * stepA, multiR * optionA) + stepR
							* iA + multiR * iPixel + 255) >> 8);
						g = (byte)((Math.Max(stepG * stepA, multiG * optionA) + stepG
							* iA + multiG * iPixel + 255) >> 8);
						b = (byte)((Math.Max(stepB * stepA, multiB * optionA) + stepB
							* iA + multiB * iPixel + 255) >> 8);

						// Only the color bytes are written, since this layout has no alpha byte to
						// update.
						versionCache[currentHandler + 3 * i] = r;
						versionCache[currentHandler + 3 * i + 1] = g;
						versionCache[currentHandler + 3 * i + 2] = b;
					}
				}
			}
		}

		/// <summary>
		/// In the solid-color form for RGB destinations, the color channels are unpacked once
		/// before the loop. Alpha is unpacked per pixel because the mask rescales it.
		/// </summary>
		internal override void ReduceOutline(byte[] versionCache, int currentHandler, int activeTimer, int optionsCount, byte[] sessionSet, int nodeCache)
		{
			byte stepA = 255;

			byte r, g, b;

			byte optionR = (byte)(optionsCount >> 16);
			byte optionG = (byte)(optionsCount >> 8);
			byte optionB = (byte)(optionsCount);

			for (int i = 0; i < activeTimer; ++i)
			{
				if (sessionSet[nodeCache + i] != 0)
				{
					byte optionA = (byte)(optionsCount >> 24);
					if (sessionSet[nodeCache + i] < 255)
					{
						optionA = (byte)(optionA * sessionSet[nodeCache + i] + 255 >> 8);
					}

					if (optionA != 0)
					{
						byte stepR = (byte)(optionR * optionA + 255 >> 8);
						byte stepG = (byte)(optionG * optionA + 255 >> 8);
						byte stepB = (byte)(optionB * optionA + 255 >> 8);

						r = versionCache[currentHandler + 3 * i];
						g = versionCache[currentHandler + 3 * i + 1];
						b = versionCache[currentHandler + 3 * i + 2];

						byte multiR = (byte)(r * stepA + 255 >> 8);
						byte multiG = (byte)(g * stepA + 255 >> 8);
						byte multiB = (byte)(b * stepA + 255 >> 8);

						byte iA = (byte)(255 - stepA);
						byte iPixel = (byte)(255 - optionA);

						r = (byte)((Math.Max(stepR * stepA, multiR * optionA) + stepR
							* iA + multiR * iPixel + 255) >> 8);
						g = (byte)((Math.Max(stepG * stepA, multiG * optionA) + stepG
							* iA + multiG * iPixel + 255) >> 8);
						b = (byte)((Math.Max(stepB * stepA, multiB * optionA) + stepB
							* iA + multiB * iPixel + 255) >> 8);

						versionCache[currentHandler + 3 * i] = r;
						versionCache[currentHandler + 3 * i + 1] = g;
						versionCache[currentHandler + 3 * i + 2] = b;
					}
				}
			}
		}

		/// <summary>
		/// The destination is a single byte per pixel, and the source supplies 2 bytes per pixel:
		/// the first byte is the value to blend and the second is its weight, which the mask
		/// scales.
		/// </summary>
		internal override void ShowDomain(byte[] versionCache, int currentHandler, int activeTimer, byte[] optionsCount, int sessionSet, byte[] nodeCache, int lastWrapper)
		{
			byte stepA = 255; 

			for (int i = 0; i < activeTimer; ++i)
			{
				if (nodeCache[lastWrapper + i] != 0)
				{
					byte alpha = optionsCount[sessionSet + 2 * i];
					byte gray = optionsCount[sessionSet + 2 * i + 1];

					if (nodeCache[lastWrapper + i] < 255)
					{
						gray = (byte)(gray * nodeCache[lastWrapper + i] + 255 >> 8);
					}

					if (gray != 0)
					{
						// Premultiplies the value by its weight, then combines it with the
						// destination (treated as opaque) using the same brighter-wins rule.
						byte stepGray = (byte)(alpha * gray + 255 >> 8);

						byte a = versionCache[currentHandler + i];
						byte multiGray = (byte)(a * stepA + 255 >> 8);

						byte iA = (byte)(255 - stepA);
						byte iPixel = (byte)(255 - gray);

						// As in the RGB case iA is 0, so this evaluates to max(V·255, D·W) +
						// D·(255 − W), scaled back by >> 8.
						a = (byte)((Math.Max(stepGray * stepA, multiGray * gray) + stepGray
							* iA + multiGray * iPixel + 255) >> 8);

						versionCache[currentHandler + i] = a;
					}
				}
			}
		}

		/// <summary>
		/// In this solid form, the low byte of optionsCount is the value and bits 8–15 are the
		/// weight, matching the order of the per-pixel source pairs.
		/// </summary>
		internal override void ShowDomain(byte[] versionCache, int currentHandler, int activeTimer, int optionsCount, byte[] sessionSet, int nodeCache)
		{
			byte stepA = 255;
			byte optionAlpha = (byte)(optionsCount);
			byte optionGray = (byte)(optionsCount >> 8);

			for (int i = 0; i < activeTimer; ++i)
			{
				if (sessionSet[nodeCache + i] != 0)
				{
					byte gray = optionGray;
					if (sessionSet[nodeCache + i] < 255)
					{
						gray = (byte)(gray * sessionSet[nodeCache + i] + 255 >> 8);
					}

					if (gray != 0)
					{
						byte stepGray = (byte)(optionAlpha * gray + 255 >> 8);

						byte a = versionCache[currentHandler + i];
						byte multiGray = (byte)(a * stepA + 255 >> 8);

						byte iA = (byte)(255 - stepA);
						byte iPixel = (byte)(255 - gray);

						a = (byte)((Math.Max(stepGray * stepA, multiGray * gray) + stepGray
							* iA + multiGray * iPixel + 255) >> 8);

						versionCache[currentHandler + i] = a;
					}
				}
			}
		}

		/// <summary>
		/// The destination holds 2 bytes per pixel, a value followed by its alpha. Unlike
		/// ShowDomain, the destination alpha takes part in the blend and is written back.
		/// </summary>
		internal override void JoinImage(byte[] versionCache, int currentHandler, int activeTimer, byte[] optionsCount, int sessionSet, byte[] nodeCache, int lastWrapper)
		{
			for (int i = 0; i < activeTimer; ++i)
			{
				if (nodeCache[lastWrapper + i] != 0)
				{
					byte alpha = optionsCount[sessionSet + 2 * i];
					byte gray = optionsCount[sessionSet + 2 * i + 1];

					if (nodeCache[lastWrapper + i] < 255)
					{
						gray = (byte)((gray * nodeCache[lastWrapper + i]) + 255 >> 8);
					}

					if (gray != 0)
					{
						byte stepGray = (byte)((alpha * gray) + 255 >> 8);

						byte oldR = versionCache[currentHandler + 2 * i];
						byte a = versionCache[currentHandler + 2 * i + 1];

						byte multiGray = (byte)(oldR * a + 255 >> 8);

						byte iA = (byte)(255 - a);
						byte iPixel = (byte)(255 - gray);

						oldR = (byte)((Math.Max(stepGray * a, multiGray * gray) + stepGray
							* iA + multiGray * iPixel + 255) >> 8);

						// Merges the source weight with the destination alpha using the same union
						// formula as the 4-channel pixels.
						a = (byte)(gray + a - ((gray * a + 255) >> 8));

						versionCache[currentHandler + 2 * i] = oldR;
						versionCache[currentHandler + 2 * i + 1] = a;
					}
				}
			}
		}

		/// <summary>
		/// In this solid form for value/alpha pairs, the value and weight come from the low two
		/// bytes of optionsCount, in the same order as the ShowDomain solid overload.
		/// </summary>
		internal override void JoinImage(byte[] versionCache, int currentHandler, int activeTimer, int optionsCount, byte[] sessionSet, int nodeCache)
		{
			byte resultAlpha, resultR;

			byte optionAlpha = (byte)(optionsCount);
			byte optionGray = (byte)(optionsCount >> 8);

			for (int i = 0; i < activeTimer; ++i)
			{
				if (sessionSet[nodeCache + i] != 0)
				{
					byte gray = optionGray;
					if (sessionSet[nodeCache + i] < 255)
					{
						gray = (byte)((gray * sessionSet[nodeCache + i]) + 255 >> 8);
					}

					if (gray != 0)
					{
						byte stepGray = (byte)((optionAlpha * gray) + 255 >> 8);

						resultR = versionCache[currentHandler + 2 * i];
						resultAlpha = versionCache[currentHandler + 2 * i + 1];

						byte multiGray = (byte)(resultR * resultAlpha + 255 >> 8);

						byte iA = (byte)(255 - resultAlpha);
						byte iPixel = (byte)(255 - gray);

						resultR = (byte)((Math.Max(stepGray * resultAlpha, multiGray * gray) + stepGray
							* iA + multiGray * iPixel + 255) >> 8);

						resultAlpha = (byte)(gray + resultAlpha - (gray * resultAlpha + 255 >> 8));

						versionCache[currentHandler + 2 * i] = resultR;
						versionCache[currentHandler + 2 * i + 1] = resultAlpha;
					}
				}
			}
		}
	}
}
