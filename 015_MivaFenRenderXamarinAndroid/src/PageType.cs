/*
 * Blends a source onto a destination pixel run in place with the darken formula: per channel,
 * min(s*Da, d*Sa) plus s*(1-Da) and d*(1-Sa), with alpha as the union Sa + Da - Sa*Da. The
 * overloads cover packed ARGB ints, 4-byte pixels, 3-byte and 1-byte opaque pixels. Each takes
 * either a per-pixel source array or one packed color. An 8-bit coverage mask gates each pixel: 0
 * skips it, 255 uses the source as is, and other values scale it. The class holds no state, and
 * System is imported for Math.Min.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
	internal class PageType : DockingPaneOptions
	{

		public PageType()
		{

		}

		/// <summary>
		/// Packed ARGB on both sides, one int per pixel, with coverage read one byte per pixel from
		/// parentVariable.
		/// </summary>
		internal override void EnableMenu(int[] triggerArgs, int modifyValue, int lastCaption, int[] windowEnabled, int lineHeader, byte[] generatorPosition, int parentVariable)
		{
			byte backA, backR, backG, backB;
			byte sourceA, sourceR, sourceG, sourceB;

			for (int i = 0; i < lastCaption; i++)
			{
				if (generatorPosition[parentVariable + i] != 0)
				{
					sourceA = (byte)((windowEnabled[lineHeader + i] >> 24) & 0xFF);
					sourceR = (byte)((windowEnabled[lineHeader + i] >> 16) & 0xFF);
					sourceG = (byte)((windowEnabled[lineHeader + i] >> 8) & 0xFF);
					sourceB = (byte)(windowEnabled[lineHeader + i] & 0xFF);

					// Partial coverage scales all four source channels by the same factor. For
					// example, red 200 at coverage 128 becomes (25600+255)>>8 = 100.
					if (generatorPosition[parentVariable + i] < 255)
					{
						sourceR = (byte)(((sourceR * generatorPosition[parentVariable + i]) + 255) >> 8);
						sourceG = (byte)(((sourceG * generatorPosition[parentVariable + i]) + 255) >> 8);
						sourceB = (byte)(((sourceB * generatorPosition[parentVariable + i]) + 255) >> 8);
						sourceA = (byte)(((sourceA * generatorPosition[parentVariable + i]) + 255) >> 8);
					}

					// A source alpha of zero after scaling adds nothing, so the pixel is left as
					// it was.
					if (sourceA != 0)
					{
						backA = (byte)((triggerArgs[modifyValue + i] >> 24) & 0xFF);
						backR = (byte)((triggerArgs[modifyValue + i] >> 16) & 0xFF);
						backG = (byte)((triggerArgs[modifyValue + i] >> 8) & 0xFF);
						backB = (byte)(triggerArgs[modifyValue + i] & 0xFF);

						byte outAlpha = (byte)(255 - backA);
						byte invAlpha = (byte)(255 - sourceA);

						// The smaller product picks the darker of the two premultiplied colors.
						// Both opaque, s=100 and d=180 give (min(25500, 45900)+255)>>8 = 100. Each
						// channel uses only its own inputs, so the order of the three lines does
						// not matter.
						backB = (byte)((Math.Min(sourceB * backA, backB * sourceA) + (sourceB * outAlpha) + (backB * invAlpha) + 255) >> 8);
						backG = (byte)((Math.Min(sourceG * backA, backG * sourceA) + (sourceG * outAlpha) + (backG * invAlpha) + 255) >> 8);
						backR = (byte)((Math.Min(sourceR * backA, backR * sourceA) + (sourceR * outAlpha) + (backR * invAlpha) + 255) >> 8);
						// If both layers are opaque, 510 - ((65025+255)>>8) = 255, so the pixel
						// stays opaque.
						backA = (byte)(sourceA + backA - ((sourceA * backA + 255) >> 8));

						triggerArgs[modifyValue + i] = (backA << 24) + (backR << 16) + (backG << 8) + backB;
					}
				}
			}
		}

		/// <summary>
		/// One packed color covers the run. It is unpacked again per pixel because coverage scaling
		/// overwrites all four source bytes.
		/// </summary>
		internal override void EnableMenu(int[] triggerArgs, int modifyValue, int lastCaption, int windowEnabled, byte[] lineHeader, int generatorPosition)
		{
			byte backA, backR, backG, backB;
			byte sourceA, sourceR, sourceG, sourceB;

			for (int i = 0; i < lastCaption; i++)
			{
				if (lineHeader[generatorPosition + i] != 0)
				{
					sourceA = (byte)((windowEnabled >> 24) & 0xFF);
					sourceR = (byte)((windowEnabled >> 16) & 0xFF);
					sourceG = (byte)((windowEnabled >> 8) & 0xFF);
					sourceB = (byte)(windowEnabled & 0xFF);

					if (lineHeader[generatorPosition + i] < 255)
					{
						sourceR = (byte)(((sourceR * lineHeader[generatorPosition + i]) + 255) >> 8);
						sourceG = (byte)(((sourceG * lineHeader[generatorPosition + i]) + 255) >> 8);
						sourceB = (byte)(((sourceB * lineHeader[generatorPosition + i]) + 255) >> 8);
						sourceA = (byte)(((sourceA * lineHeader[generatorPosition + i]) + 255) >> 8);
					}

					if (sourceA != 0)
					{
						backA = (byte)((triggerArgs[modifyValue + i] >> 24) & 0xFF);
						backR = (byte)((triggerArgs[modifyValue + i] >> 16) & 0xFF);
						backG = (byte)((triggerArgs[modifyValue + i] >> 8) & 0xFF);
						backB = (byte)(triggerArgs[modifyValue + i] & 0xFF);

						byte outAlpha = (byte)(255 - backA);
						byte invAlpha = (byte)(255 - sourceA);

						backB = (byte)((Math.Min(sourceB * backA, backB * sourceA) + (sourceB * outAlpha) + (backB * invAlpha) + 255) >> 8);
						backG = (byte)((Math.Min(sourceG * backA, backG * sourceA) + (sourceG * outAlpha) + (backG * invAlpha) + 255) >> 8);
						backR = (byte)((Math.Min(sourceR * backA, backR * sourceA) + (sourceR * outAlpha) + (backR * invAlpha) + 255) >> 8);
						backA = (byte)(sourceA + backA - ((sourceA * backA + 255) >> 8));

						triggerArgs[modifyValue + i] = (backA << 24) + (backR << 16) + (backG << 8) + backB;
					}
				}
			}
		}

		/// <summary>
		/// Source bytes go into sourceR..sourceA in order 0..3 and destination bytes into backB,
		/// backG, backR, backA. So sourceR blends with backB: channels pair by byte position, and
		/// results return to the same positions.
		/// </summary>
		internal override void EnableMenu(byte[] triggerArgs, int modifyValue, int lastCaption, byte[] windowEnabled, int lineHeader, byte[] generatorPosition, int parentVariable)
		{
			byte backA, backR, backG, backB;
			byte sourceA, sourceR, sourceG, sourceB;

			for (int i = 0; i < lastCaption; i++)
			{
				if (generatorPosition[parentVariable + i] != 0)
				{
					sourceR = windowEnabled[lineHeader + (4 * i)];
					sourceG = windowEnabled[lineHeader + (4 * i) + 1];
					sourceB = windowEnabled[lineHeader + (4 * i) + 2];
					sourceA = windowEnabled[lineHeader + (4 * i) + 3];

					if (generatorPosition[parentVariable + i] < 255)
					{
						sourceR = (byte)(((sourceR * generatorPosition[parentVariable + i]) + 255) >> 8);
						sourceG = (byte)(((sourceG * generatorPosition[parentVariable + i]) + 255) >> 8);
						sourceB = (byte)(((sourceB * generatorPosition[parentVariable + i]) + 255) >> 8);
						sourceA = (byte)(((sourceA * generatorPosition[parentVariable + i]) + 255) >> 8);
					}

					if (sourceA != 0)
					{
						backB = triggerArgs[modifyValue + (4 * i)];
						backG = triggerArgs[modifyValue + (4 * i) + 1];
						backR = triggerArgs[modifyValue + (4 * i) + 2];
						backA = triggerArgs[modifyValue + (4 * i) + 3];

						byte outAlpha = (byte)(255 - backA);
						byte invAlpha = (byte)(255 - sourceA);

						backB = (byte)((Math.Min(sourceR * backA, backB * sourceA) + (sourceR * outAlpha) + (backB * invAlpha) + 255) >> 8);
						backG = (byte)((Math.Min(sourceG * backA, backG * sourceA) + (sourceG * outAlpha) + (backG * invAlpha) + 255) >> 8);
						backR = (byte)((Math.Min(sourceB * backA, backR * sourceA) + (sourceB * outAlpha) + (backR * invAlpha) + 255) >> 8);
						backA = (byte)(sourceA + backA - ((sourceA * backA + 255) >> 8));

						triggerArgs[modifyValue + (4 * i)] = backB;
						triggerArgs[modifyValue + (4 * i) + 1] = backG;
						triggerArgs[modifyValue + (4 * i) + 2] = backR;
						triggerArgs[modifyValue + (4 * i) + 3] = backA;
					}
				}
			}
		}

		/// <summary>
		/// The packed color's red field (bits 16-23) is blended into byte 0 of each pixel, blue
		/// (bits 0-7) into byte 2, and alpha into byte 3.
		/// </summary>
		internal override void EnableMenu(byte[] triggerArgs, int modifyValue, int lastCaption, int windowEnabled, byte[] lineHeader, int generatorPosition)
		{
			byte backA, backR, backG, backB;
			byte sourceA, sourceR, sourceG, sourceB;

			for (int i = 0; i < lastCaption; i++)
			{
				if (lineHeader[generatorPosition + i] != 0)
				{
					sourceA = (byte)((windowEnabled >> 24) & 0xFF);
					sourceR = (byte)((windowEnabled >> 16) & 0xFF);
					sourceG = (byte)((windowEnabled >> 8) & 0xFF);
					sourceB = (byte)(windowEnabled & 0xFF);

					if (lineHeader[generatorPosition + i] < 255)
					{
						sourceR = (byte)(((sourceR * lineHeader[generatorPosition + i]) + 255) >> 8);
						sourceG = (byte)(((sourceG * lineHeader[generatorPosition + i]) + 255) >> 8);
						sourceB = (byte)(((sourceB * lineHeader[generatorPosition + i]) + 255) >> 8);
						sourceA = (byte)(((sourceA * lineHeader[generatorPosition + i]) + 255) >> 8);
					}

					if (sourceA != 0)
					{
						backB = triggerArgs[modifyValue + (4 * i)];
						backG = triggerArgs[modifyValue + (4 * i) + 1];
						backR = triggerArgs[modifyValue + (4 * i) + 2];
						backA = triggerArgs[modifyValue + (4 * i) + 3];

						byte outAlpha = (byte)(255 - backA);
						byte invAlpha = (byte)(255 - sourceA);

						backB = (byte)((Math.Min(sourceR * backA, backB * sourceA) + (sourceR * outAlpha) + (backB * invAlpha) + 255) >> 8);
						backG = (byte)((Math.Min(sourceG * backA, backG * sourceA) + (sourceG * outAlpha) + (backG * invAlpha) + 255) >> 8);
						backR = (byte)((Math.Min(sourceB * backA, backR * sourceA) + (sourceB * outAlpha) + (backR * invAlpha) + 255) >> 8);
						backA = (byte)(sourceA + backA - ((sourceA * backA + 255) >> 8));

						triggerArgs[modifyValue + (4 * i)] = backB;
						triggerArgs[modifyValue + (4 * i) + 1] = backG;
						triggerArgs[modifyValue + (4 * i) + 2] = backR;
						triggerArgs[modifyValue + (4 * i) + 3] = backA;
					}
				}
			}
		}

		/// <summary>
		/// The destination has three bytes per pixel, no alpha, and is taken as opaque; the source
		/// keeps four bytes per pixel.
		/// </summary>
		internal override void SelectQueue(byte[] triggerArgs, int modifyValue, int lastCaption, byte[] windowEnabled, int lineHeader, byte[] generatorPosition, int parentVariable)
		{
			byte backA, backR, backG, backB;
			byte sourceA, sourceR, sourceG, sourceB;

			for (int i = 0; i < lastCaption; i++)
			{
				if (generatorPosition[parentVariable + i] != 0)
				{
					sourceR = windowEnabled[lineHeader + (4 * i)];
					sourceG = windowEnabled[lineHeader + (4 * i) + 1];
					sourceB = windowEnabled[lineHeader + (4 * i) + 2];
					sourceA = windowEnabled[lineHeader + (4 * i) + 3];

					if (generatorPosition[parentVariable + i] < 255)
					{
						sourceR = (byte)(((sourceR * generatorPosition[parentVariable + i]) + 255) >> 8);
						sourceG = (byte)(((sourceG * generatorPosition[parentVariable + i]) + 255) >> 8);
						sourceB = (byte)(((sourceB * generatorPosition[parentVariable + i]) + 255) >> 8);
						sourceA = (byte)(((sourceA * generatorPosition[parentVariable + i]) + 255) >> 8);
					}

					if (sourceA != 0)
					{
						backB = triggerArgs[modifyValue + (3 * i)];
						backG = triggerArgs[modifyValue + (3 * i) + 1];
						backR = triggerArgs[modifyValue + (3 * i) + 2];

						// The backdrop alpha is fixed at 255, so outAlpha is 0 and the s*(1-Da)
						// term vanishes.
						byte sourceAlpha = 255;

						byte outAlpha = (byte)(255 - sourceAlpha);
						byte invAlpha = (byte)(255 - sourceA);

						// Reduces to (min(s*255, d*Sa) + d*(255-Sa) + 255)>>8. For s=50, Sa=128
						// and d=200 that is 12750 + 25400 + 255 = 38405, and 38405>>8 = 150.
						backB = (byte)((Math.Min(sourceR * sourceAlpha, backB * sourceA) + (sourceR * outAlpha) + (backB * invAlpha) + 255) >> 8);
						backG = (byte)((Math.Min(sourceG * sourceAlpha, backG * sourceA) + (sourceG * outAlpha) + (backG * invAlpha) + 255) >> 8);
						backR = (byte)((Math.Min(sourceB * sourceAlpha, backR * sourceA) + (sourceB * outAlpha) + (backR * invAlpha) + 255) >> 8);

						triggerArgs[modifyValue + (3 * i)] = backB;
						triggerArgs[modifyValue + (3 * i) + 1] = backG;
						triggerArgs[modifyValue + (3 * i) + 2] = backR;
					}
				}
			}
		}

		/// <summary>
		/// Solid-color 3-byte form: the red field goes to byte 0, green to byte 1 and blue to byte
		/// 2.
		/// </summary>
		internal override void SelectQueue(byte[] triggerArgs, int modifyValue, int lastCaption, int windowEnabled, byte[] lineHeader, int generatorPosition)
		{
			byte backA, backR, backG, backB;
			byte sourceA, sourceR, sourceG, sourceB;

			for (int i = 0; i < lastCaption; i++)
			{
				if (lineHeader[generatorPosition + i] != 0)
				{
					sourceA = (byte)((windowEnabled >> 24) & 0xFF);
					sourceR = (byte)((windowEnabled >> 16) & 0xFF);
					sourceG = (byte)((windowEnabled >> 8) & 0xFF);
					sourceB = (byte)(windowEnabled & 0xFF);

					if (lineHeader[generatorPosition + i] < 255)
					{
						sourceR = (byte)(((sourceR * lineHeader[generatorPosition + i]) + 255) >> 8);
						sourceG = (byte)(((sourceG * lineHeader[generatorPosition + i]) + 255) >> 8);
						sourceB = (byte)(((sourceB * lineHeader[generatorPosition + i]) + 255) >> 8);
						sourceA = (byte)(((sourceA * lineHeader[generatorPosition + i]) + 255) >> 8);
					}

					if (sourceA != 0)
					{
						backB = triggerArgs[modifyValue + (3 * i)];
						backG = triggerArgs[modifyValue + (3 * i) + 1];
						backR = triggerArgs[modifyValue + (3 * i) + 2];

						byte sourceAlpha = 255;

						byte outAlpha = (byte)(255 - sourceAlpha);
						byte invAlpha = (byte)(255 - sourceA);

						backB = (byte)((Math.Min(sourceR * sourceAlpha, backB * sourceA) + (sourceR * outAlpha) + (backB * invAlpha) + 255) >> 8);
						backG = (byte)((Math.Min(sourceG * sourceAlpha, backG * sourceA) + (sourceG * outAlpha) + (backG * invAlpha) + 255) >> 8);
						backR = (byte)((Math.Min(sourceB * sourceAlpha, backR * sourceA) + (sourceB * outAlpha) + (backR * invAlpha) + 255) >> 8);

						triggerArgs[modifyValue + (3 * i)] = backB;
						triggerArgs[modifyValue + (3 * i) + 1] = backG;
						triggerArgs[modifyValue + (3 * i) + 2] = backR;
					}
				}
			}
		}

		/// <summary>
		/// The destination has one byte per pixel and is opaque; the source has two bytes per
		/// pixel, a value then its alpha. sourceA is the fixed backdrop alpha and sourceA_ the
		/// source alpha.
		/// </summary>
		internal override void UpdateCondition(byte[] triggerArgs, int modifyValue, int lastCaption, byte[] windowEnabled, int lineHeader, byte[] generatorPosition, int parentVariable)
		{
			byte sourceA = 255;

			byte backA;
			byte sourceA_, sourceR;

			for (int i = 0; i < lastCaption; i++)
			{
				if (generatorPosition[parentVariable + i] != 0)
				{
					sourceR = windowEnabled[lineHeader + (2 * i)];
					sourceA_ = windowEnabled[lineHeader + (2 * i) + 1];

					// Unlike the other overloads here, partial coverage scales only the alpha and
					// not the value.
					if (generatorPosition[parentVariable + i] < 255)
					{
						sourceA_ = (byte)(((sourceA_ * generatorPosition[parentVariable + i]) + 255) >> 8);
					}

					if (sourceA_ != 0)
					{
						backA = triggerArgs[modifyValue + i];

						byte outAlpha = (byte)(255 - sourceA);
						byte invAlpha = (byte)(255 - sourceA_);

						// Because outAlpha is 0, this is min(s*255, d*Sa) + d*(255-Sa), rounded.
						// backA holds the destination value.
						backA = (byte)((Math.Min(sourceR * sourceA, backA * sourceA_) + (sourceR * outAlpha) + (backA * invAlpha) + 255) >> 8);

						triggerArgs[modifyValue + i] = backA;
					}
				}
			}
		}

		/// <summary>
		/// Bits 8-15 of windowEnabled are the alpha and bits 0-7 the value; the higher bits are
		/// ignored.
		/// </summary>
		internal override void UpdateCondition(byte[] triggerArgs, int modifyValue, int lastCaption, int windowEnabled, byte[] lineHeader, int generatorPosition)
		{
			byte sourceA = 255;

			byte backA;
			byte sourceR, sourceA_;

			for (int i = 0; i < lastCaption; i++)
			{
				if (lineHeader[generatorPosition + i] != 0)
				{
					sourceA_ = (byte)((windowEnabled >> 8) & 0xFF);
					sourceR = (byte)(windowEnabled & 0xFF);

					if (lineHeader[generatorPosition + i] < 255)
					{
						sourceA_ = (byte)(((sourceA_ * lineHeader[generatorPosition + i]) + 255) >> 8);
					}

					if (sourceA_ != 0)
					{
						backA = triggerArgs[modifyValue + i];

						byte outAlpha = (byte)(255 - sourceA);
						byte invAlpha = (byte)(255 - sourceA_);

						backA = (byte)((Math.Min(sourceR * sourceA, backA * sourceA_) + (sourceR * outAlpha) + (backA * invAlpha) + 255) >> 8);

						triggerArgs[modifyValue + i] = backA;
					}
				}
			}
		}
	}
}
