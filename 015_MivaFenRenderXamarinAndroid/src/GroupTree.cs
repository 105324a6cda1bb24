/*
 * Blends a source onto a destination pixel run in place, one pixel at a time, using the two-branch
 * premultiplied color-dodge formula per channel and the union Sa + Da - Sa*Da for alpha. Each
 * overload pairs one destination layout with a source that is either a per-pixel array or one
 * packed color for the whole run. The layouts are packed ARGB ints, 4-byte pixels, 3-byte pixels
 * with no alpha, and 1-byte single-channel pixels. An 8-bit coverage mask gates each pixel: 0
 * skips it, values below 255 scale only the source alpha, and 255 uses it unchanged. The class
 * keeps no state, so calls need no order. All products are rounded by adding 255 and shifting
 * right by 8, which approximates dividing by 255.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class GroupTree : DockingPaneOptions
	{
		public GroupTree()
		{

		}

		/// <summary>
		/// Packed ARGB source array onto packed ARGB destination, with alpha in bits 24-31 and then
		/// red, green and blue. Source, destination and mask each advance one element per pixel
		/// from lineHeader, modifyValue and parentVariable. A lastCaption of zero or less writes
		/// nothing.
		/// </summary>
		internal override void EnableMenu(int[] triggerArgs, int modifyValue, int lastCaption, int[] windowEnabled, int lineHeader, byte[] generatorPosition, int parentVariable)
		{
			byte backA, backR, backG, backB;
			byte sourceA, sourceR, sourceG, sourceB;

			for (int i = 0; i < lastCaption; i++)
			{
				// With zero coverage the destination pixel keeps its old value and is not even
				// read.
				if (generatorPosition[parentVariable + i] != 0)
				{
					sourceA = (byte)((windowEnabled[lineHeader + i] >> 24) & 0xFF);
					sourceR = (byte)((windowEnabled[lineHeader + i] >> 16) & 0xFF);
					sourceG = (byte)((windowEnabled[lineHeader + i] >> 8) & 0xFF);
					sourceB = (byte)(windowEnabled[lineHeader + i] & 0xFF);

					// Only the source alpha is scaled, not its colors. For example, alpha 200 at
					// coverage 128 gives (25600+255)>>8 = 100.
					if (generatorPosition[parentVariable + i] < 255)
					{
						sourceA = (byte)(((sourceA * generatorPosition[parentVariable + i]) + 255) >> 8);
					}

					// Skipping zero alpha also keeps the later divisions by sourceA from dividing
					// by zero.
					if (sourceA != 0)
					{
						backA = (byte)((triggerArgs[modifyValue + i] >> 24) & 0xFF);
						backR = (byte)((triggerArgs[modifyValue + i] >> 16) & 0xFF);
						backG = (byte)((triggerArgs[modifyValue + i] >> 8) & 0xFF);
						backB = (byte)(triggerArgs[modifyValue + i] & 0xFF);

						byte outAlpha = (byte)(255 - backA);
						byte invAlpha = (byte)(255 - sourceA);

						// Color-times-other-alpha products, each in 0..65025. Despite their
						// letters, bA, bB and bR belong to source red, green and blue, and oA is
						// Sa*Da, the bound the test compares against.
						int oB = backB * sourceA;
						int oG = backG * sourceA;
						int oR = backR * sourceA;
						int bA = sourceR * backA;
						int bB = sourceG * backA;
						int bR = sourceB * backA;
						int oA = sourceA * backA;

						// If s*Da + d*Sa reaches Sa*Da, the channel saturates. Otherwise d*Sa is
						// divided by (1 - s/Sa) in 256ths. That branch only runs when Da > 0 and s
						// < Sa, so the divisor is at least 1. With both opaque, s=128 and d=64
						// fail the test (48960 < 65025), the divisor is 255-128 = 127, and
						// 16320/127 gives 128. With s=0 the channel returns d unchanged.
						backR = (byte)((bA + oR) >= oA ? (oA + (sourceR * outAlpha) + (backR * invAlpha) + 255) >> 8 : (oR / (255 - ((sourceR << 8) / sourceA))) + (((sourceR * outAlpha) + (backR * invAlpha) + 255) >> 8));
						backG = (byte)((bB + oG) >= oA ? (oA + (sourceG * outAlpha) + (backG * invAlpha) + 255) >> 8 : (oG / (255 - ((sourceG << 8) / sourceA))) + (((sourceG * outAlpha) + (backG * invAlpha) + 255) >> 8));
						backB = (byte)((bR + oB) >= oA ? (oA + (sourceB * outAlpha) + (backB * invAlpha) + 255) >> 8 : (oB / (255 - ((sourceB << 8) / sourceA))) + (((sourceB * outAlpha) + (backB * invAlpha) + 255) >> 8));
						// Example: Sa=100 and Da=200 give 300 - ((20000+255)>>8) = 300 - 79 = 221.
						backA = (byte)(sourceA + backA - ((sourceA * backA + 255) >> 8));

						triggerArgs[modifyValue + i] = (backA << 24) + (backR << 16) + (backG << 8) + backB;
					}
				}
			}
		}

		/// <summary>
		/// One packed ARGB color in windowEnabled covers the whole run, and lineHeader is the mask,
		/// read from generatorPosition. Only the destination and the mask advance per pixel.
		/// </summary>
		internal override void EnableMenu(int[] triggerArgs, int modifyValue, int lastCaption, int windowEnabled, byte[] lineHeader, int generatorPosition)
		{
			byte backA, backR, backG, backB;
			byte sourceA, sourceR, sourceG, sourceB;

			for (int i = 0; i < lastCaption; i++)
			{
				if (lineHeader[generatorPosition + i] != 0)
				{
					// The color is unpacked again on every pixel because coverage scaling below
					// overwrites sourceA.
					sourceA = (byte)((windowEnabled >> 24) & 0xFF);
					sourceR = (byte)((windowEnabled >> 16) & 0xFF);
					sourceG = (byte)((windowEnabled >> 8) & 0xFF);
					sourceB = (byte)(windowEnabled & 0xFF);

					if (lineHeader[generatorPosition + i] < 255)
					{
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

						int oB = backB * sourceA;
						int oG = backG * sourceA;
						int oR = backR * sourceA;
						int bA = sourceR * backA;
						int bB = sourceG * backA;
						int bR = sourceB * backA;
						int oA = sourceA * backA;

						// With a transparent backdrop (Da=0), oA and the source products are 0, so
						// the test always passes. The channel then becomes (s*255 + d*(255-Sa) +
						// 255)>>8. For example, s=100, Sa=200 and d=0 give 100.
						backR = (byte)((bA + oR) >= oA ? (oA + (sourceR * outAlpha) + (backR * invAlpha) + 255) >> 8 : (oR / (255 - ((sourceR << 8) / sourceA))) + (((sourceR * outAlpha) + (backR * invAlpha) + 255) >> 8));
						backG = (byte)((bB + oG) >= oA ? (oA + (sourceG * outAlpha) + (backG * invAlpha) + 255) >> 8 : (oG / (255 - ((sourceG << 8) / sourceA))) + (((sourceG * outAlpha) + (backG * invAlpha) + 255) >> 8));
						backB = (byte)((bR + oB) >= oA ? (oA + (sourceB * outAlpha) + (backB * invAlpha) + 255) >> 8 : (oB / (255 - ((sourceB << 8) / sourceA))) + (((sourceB * outAlpha) + (backB * invAlpha) + 255) >> 8));
						backA = (byte)(sourceA + backA - ((sourceA * backA + 255) >> 8));

						triggerArgs[modifyValue + i] = (backA << 24) + (backR << 16) + (backG << 8) + backB;
					}
				}
			}
		}

		/// <summary>
		/// Byte-buffer form: source and destination hold four bytes per pixel in R, G, B, A order,
		/// so pixel i starts at offset + 4*i, while the mask still advances one byte per pixel.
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
						sourceA = (byte)(((sourceA * generatorPosition[parentVariable + i]) + 255) >> 8);
					}

					if (sourceA != 0)
					{
						backR = triggerArgs[modifyValue + (4 * i)];
						backG = triggerArgs[modifyValue + (4 * i) + 1];
						backB = triggerArgs[modifyValue + (4 * i) + 2];
						backA = triggerArgs[modifyValue + (4 * i) + 3];

						byte outAlpha = (byte)(255 - backA);
						byte invAlpha = (byte)(255 - sourceA);

						int oB = backB * sourceA;
						int oG = backG * sourceA;
						int oR = backR * sourceA;
						int bA = sourceR * backA;
						int bB = sourceG * backA;
						int bR = sourceB * backA;
						int oA = sourceA * backA;

						backR = (byte)((bA + oR) >= oA ? (oA + (sourceR * outAlpha) + (backR * invAlpha) + 255) >> 8 : (oR / (255 - ((sourceR << 8) / sourceA))) + (((sourceR * outAlpha) + (backR * invAlpha) + 255) >> 8));
						backG = (byte)((bB + oG) >= oA ? (oA + (sourceG * outAlpha) + (backG * invAlpha) + 255) >> 8 : (oG / (255 - ((sourceG << 8) / sourceA))) + (((sourceG * outAlpha) + (backG * invAlpha) + 255) >> 8));
						backB = (byte)((bR + oB) >= oA ? (oA + (sourceB * outAlpha) + (backB * invAlpha) + 255) >> 8 : (oB / (255 - ((sourceB << 8) / sourceA))) + (((sourceB * outAlpha) + (backB * invAlpha) + 255) >> 8));
						backA = (byte)(sourceA + backA - ((sourceA * backA + 255) >> 8));

						triggerArgs[modifyValue + (4 * i)] = backR;
						triggerArgs[modifyValue + (4 * i) + 1] = backG;
						triggerArgs[modifyValue + (4 * i) + 2] = backB;
						triggerArgs[modifyValue + (4 * i) + 3] = backA;
					}
				}
			}
		}

		/// <summary>
		/// The packed color's red field (bits 16-23) is blended into byte 0 of each pixel, green
		/// into byte 1, blue into byte 2 and alpha into byte 3.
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
						sourceA = (byte)(((sourceA * lineHeader[generatorPosition + i]) + 255) >> 8);
					}

					if (sourceA != 0)
					{
						backR = triggerArgs[modifyValue + (4 * i)];
						backG = triggerArgs[modifyValue + (4 * i) + 1];
						backB = triggerArgs[modifyValue + (4 * i) + 2];
						backA = triggerArgs[modifyValue + (4 * i) + 3];

						byte outAlpha = (byte)(255 - backA);
						byte invAlpha = (byte)(255 - sourceA);

						int oB = backB * sourceA;
						int oG = backG * sourceA;
						int oR = backR * sourceA;
						int bA = sourceR * backA;
						int bB = sourceG * backA;
						int bR = sourceB * backA;
						int oA = sourceA * backA;

						backR = (byte)((bA + oR) >= oA ? (oA + (sourceR * outAlpha) + (backR * invAlpha) + 255) >> 8 : (oR / (255 - ((sourceR << 8) / sourceA))) + (((sourceR * outAlpha) + (backR * invAlpha) + 255) >> 8));
						backG = (byte)((bB + oG) >= oA ? (oA + (sourceG * outAlpha) + (backG * invAlpha) + 255) >> 8 : (oG / (255 - ((sourceG << 8) / sourceA))) + (((sourceG * outAlpha) + (backG * invAlpha) + 255) >> 8));
						backB = (byte)((bR + oB) >= oA ? (oA + (sourceB * outAlpha) + (backB * invAlpha) + 255) >> 8 : (oB / (255 - ((sourceB << 8) / sourceA))) + (((sourceB * outAlpha) + (backB * invAlpha) + 255) >> 8));
						backA = (byte)(sourceA + backA - ((sourceA * backA + 255) >> 8));

						triggerArgs[modifyValue + (4 * i)] = backR;
						triggerArgs[modifyValue + (4 * i) + 1] = backG;
						triggerArgs[modifyValue + (4 * i) + 2] = backB;
						triggerArgs[modifyValue + (4 * i) + 3] = backA;
					}
				}
			}
		}

		/// <summary>
		/// The destination has three bytes per pixel, no alpha, and is taken as opaque; the source
		/// keeps four bytes per pixel. Here sourceA is the fixed backdrop alpha 255 and sourceA_ is
		/// the real source alpha.
		/// </summary>
		internal override void SelectQueue(byte[] triggerArgs, int modifyValue, int lastCaption, byte[] windowEnabled, int lineHeader, byte[] generatorPosition, int parentVariable)
		{
			byte sourceA = 255;

			byte backR, backG, backB;
			byte sourceA_, sourceR, sourceG, sourceB;

			for (int i = 0; i < lastCaption; i++)
			{
				if (generatorPosition[parentVariable + i] != 0)
				{
					sourceR = windowEnabled[lineHeader + (4 * i)];
					sourceG = windowEnabled[lineHeader + (4 * i) + 1];
					sourceB = windowEnabled[lineHeader + (4 * i) + 2];
					sourceA_ = windowEnabled[lineHeader + (4 * i) + 3];

					if (generatorPosition[parentVariable + i] < 255)
					{
						sourceA_ = (byte)(((sourceA_ * generatorPosition[parentVariable + i]) + 255) >> 8);
					}

					if (sourceA_ != 0)
					{
						backR = triggerArgs[modifyValue + (3 * i)];
						backG = triggerArgs[modifyValue + (3 * i) + 1];
						backB = triggerArgs[modifyValue + (3 * i) + 2];

						// With the backdrop alpha fixed at 255, outAlpha is always 0, so the
						// s*(1-Da) term drops out. No alpha is written back.
						byte outAlpha = (byte)(255 - sourceA);
						byte invAlpha = (byte)(255 - sourceA_);

						int oB = backB * sourceA_;
						int oG = backG * sourceA_;
						int oR = backR * sourceA_;
						int bA = sourceR * sourceA;
						int bB = sourceG * sourceA;
						int bR = sourceB * sourceA;
						int oA = sourceA_ * sourceA;

						backR = (byte)((bA + oR) >= oA ? (oA + (sourceR * outAlpha) + (backR * invAlpha) + 255) >> 8 : (oR / (255 - ((sourceR << 8) / sourceA_))) + (((sourceR * outAlpha) + (backR * invAlpha) + 255) >> 8));
						backG = (byte)((bB + oG) >= oA ? (oA + (sourceG * outAlpha) + (backG * invAlpha) + 255) >> 8 : (oG / (255 - ((sourceG << 8) / sourceA_))) + (((sourceG * outAlpha) + (backG * invAlpha) + 255) >> 8));
						backB = (byte)((bR + oB) >= oA ? (oA + (sourceB * outAlpha) + (backB * invAlpha) + 255) >> 8 : (oB / (255 - ((sourceB << 8) / sourceA_))) + (((sourceB * outAlpha) + (backB * invAlpha) + 255) >> 8));

						triggerArgs[modifyValue + (3 * i)] = backR;
						triggerArgs[modifyValue + (3 * i) + 1] = backG;
						triggerArgs[modifyValue + (3 * i) + 2] = backB;
					}
				}
			}
		}

		/// <summary>
		/// Solid-color form of the 3-byte blend: the red field goes to byte 0, green to byte 1 and
		/// blue to byte 2.
		/// </summary>
		internal override void SelectQueue(byte[] triggerArgs, int modifyValue, int lastCaption, int windowEnabled, byte[] lineHeader, int generatorPosition)
		{
			byte sourceA = 255;

			byte backR, backG, backB;
			byte sourceA_, sourceR, sourceG, sourceB;

			for (int i = 0; i < lastCaption; i++)
			{
				if (lineHeader[generatorPosition + i] != 0)
				{
					sourceA_ = (byte)((windowEnabled >> 24) & 0xFF);
					sourceR = (byte)((windowEnabled >> 16) & 0xFF);
					sourceG = (byte)((windowEnabled >> 8) & 0xFF);
					sourceB = (byte)(windowEnabled & 0xFF);

					if (lineHeader[generatorPosition + i] < 255)
					{
						sourceA_ = (byte)(((sourceA_ * lineHeader[generatorPosition + i]) + 255) >> 8);
					}

					if (sourceA_ != 0)
					{
						backR = triggerArgs[modifyValue + (3 * i)];
						backG = triggerArgs[modifyValue + (3 * i) + 1];
						backB = triggerArgs[modifyValue + (3 * i) + 2];

						byte outAlpha = (byte)(255 - sourceA);
						byte invAlpha = (byte)(255 - sourceA_);

						int oB = backB * sourceA_;
						int oG = backG * sourceA_;
						int oR = backR * sourceA_;
						int bA = sourceR * sourceA;
						int bB = sourceG * sourceA;
						int bR = sourceB * sourceA;
						int oA = sourceA_ * sourceA;

						// For an opaque white source (Sa=255, s=255) the test always passes, and
						// every channel becomes (65025+255)>>8 = 255.
						backR = (byte)((bA + oR) >= oA ? (oA + (sourceR * outAlpha) + (backR * invAlpha) + 255) >> 8 : (oR / (255 - ((sourceR << 8) / sourceA_))) + (((sourceR * outAlpha) + (backR * invAlpha) + 255) >> 8));
						backG = (byte)((bB + oG) >= oA ? (oA + (sourceG * outAlpha) + (backG * invAlpha) + 255) >> 8 : (oG / (255 - ((sourceG << 8) / sourceA_))) + (((sourceG * outAlpha) + (backG * invAlpha) + 255) >> 8));
						backB = (byte)((bR + oB) >= oA ? (oA + (sourceB * outAlpha) + (backB * invAlpha) + 255) >> 8 : (oB / (255 - ((sourceB << 8) / sourceA_))) + (((sourceB * outAlpha) + (backB * invAlpha) + 255) >> 8));

						triggerArgs[modifyValue + (3 * i)] = backR;
						triggerArgs[modifyValue + (3 * i) + 1] = backG;
						triggerArgs[modifyValue + (3 * i) + 2] = backB;
					}
				}
			}
		}

		/// <summary>
		/// Single-channel form: the destination has one byte per pixel and is taken as opaque. The
		/// source has two bytes per pixel, a value followed by its alpha. backA holds the
		/// destination value, not an alpha.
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

					if (generatorPosition[parentVariable + i] < 255)
					{
						sourceA_ = (byte)(((sourceA_ * generatorPosition[parentVariable + i]) + 255) >> 8);
					}

					if (sourceA_ != 0)
					{
						backA = triggerArgs[modifyValue + i];

						byte outAlpha = (byte)(255 - sourceA);
						byte invAlpha = (byte)(255 - sourceA_);

						int oB = backA * sourceA_;
						int bA = sourceR * sourceA;
						int bB = sourceA_ * sourceA;

						// bB is Sa*255 here. The else branch again requires sourceR < sourceA_,
						// which keeps the divisor at least 1.
						backA = (byte)((bA + oB) >= bB ? (bB + (sourceR * outAlpha) + (backA * invAlpha) + 255) >> 8 : (oB / (255 - ((sourceR << 8) / sourceA_))) + (((sourceR * outAlpha) + (backA * invAlpha) + 255) >> 8));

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

						int oB = backA * sourceA_;
						int bA = sourceR * sourceA;
						int bB = sourceA_ * sourceA;

						backA = (byte)((bA + oB) >= bB ? (bB + (sourceR * outAlpha) + (backA * invAlpha) + 255) >> 8 : (oB / (255 - ((sourceR << 8) / sourceA_))) + (((sourceR * outAlpha) + (backA * invAlpha) + 255) >> 8));

						triggerArgs[modifyValue + i] = backA;
					}
				}
			}
		}
	}
}
