/*
 * Blends a source color into destination pixels under a per-pixel coverage mask with the
 * color-dodge rule on 8-bit channels, writing results back into wrapper in place. Each method
 * walks sessionSet pixels, skips those whose mask byte is 0, scales the source alpha by partial
 * coverage, and skips again if that alpha becomes 0. RebuildXmlFile updates color and alpha,
 * PublishTeltanex updates three-byte pixels treated as opaque, and ProcessBookmark updates
 * one-byte pixels from a value-and-alpha source. Overloads taking an int source apply one packed
 * color to every pixel.
 */
namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Stateless VectorEditor overrides for the color-dodge blend.
	/// </summary>
	internal class ActivatorOptions : VectorEditor
	{
		public ActivatorOptions()
		{
		}

		/// <summary>
		/// Packed-int form: each int holds alpha in bits 24 to 31 and the three colors below it;
		/// source pixels come from managerHeader at previousSession, destination from wrapper at
		/// pathEnabled, and the mask from previousVersion at urlList, each advancing one element
		/// per pixel.
		/// </summary>
		internal override void RebuildXmlFile(int[] wrapper, int pathEnabled, int sessionSet, int[] managerHeader, int previousSession, byte[] previousVersion, int urlList)
		{
			byte b2;
			byte b3;
			byte b4;
			byte b5;
			byte b;
			byte b6;
			byte b7;
			byte b8;
			for (int i = 0; i < sessionSet; i++)
			{
				if (previousVersion[urlList + i] != 0)
				{
					b = (byte)(managerHeader[previousSession + i] >> 24 & 255);
					b6 = (byte)(managerHeader[previousSession + i] >> 16 & 255);
					b7 = (byte)(managerHeader[previousSession + i] >> 8 & 255);
					b8 = (byte)(managerHeader[previousSession + i] & 255);
					// Only the source alpha is scaled, rounding via the added 255, so alpha 200
					// under mask 128 gives (25600 + 255) >> 8 = 100; the source color channels are
					// used unscaled.
					if (previousVersion[urlList + i] < 255)
					{
						b = (byte)(b * previousVersion[urlList + i] + 255 >> 8);
					}
					// Besides skipping empty contributions, this guard keeps the later divisions
					// by b from dividing by zero.
					if (b != 0)
					{
						b2 = (byte)(wrapper[pathEnabled + i] >> 24 & 255);
						b3 = (byte)(wrapper[pathEnabled + i] >> 16 & 255);
						b4 = (byte)(wrapper[pathEnabled + i] >> 8 & 255);
						b5 = (byte)(wrapper[pathEnabled + i] & 255);
						// b10 and b9 are 255 minus destination and source alpha, the weights for
						// each side's uncovered part.
						byte b10 = (byte)(255 - b2);
						byte b9 = (byte)(255 - b);
						// num to num3 are destination channel times source alpha, num4 to num6
						// source channel times destination alpha, and num7 the product of both
						// alphas; all lie in 0 to 65025.
						int num = b3 * b;
						int num2 = b4 * b;
						int num3 = b5 * b;
						int num4 = b6 * b2;
						int num5 = b7 * b2;
						int num6 = b8 * b2;
						int num7 = b * b2;
						// Each channel follows color dodge: when Sc*Da + Dc*Sa reaches Sa*Da it
						// saturates to Sa*Da plus the two uncovered terms, otherwise Dc*Sa is
						// divided by 255 - (Sc << 8) / Sa. That branch needs Sc < Sa and Da > 0,
						// which keeps the divisor at least 1. With both alphas 255, Sc 128 and Dc
						// 64: 32640 + 16320 is below 65025, the divisor is 127 and 16320 / 127
						// gives 128; with Sc 200 and Dc 100 the first branch gives (65025 + 255)
						// >> 8 = 255.
						b3 = (byte)((num4 + num >= num7) ? (num7 + b6 * b10 + b3 * b9 + 255 >> 8) : (num / (255 - (b6 << 8) / b) + (b6 * b10 + b3 * b9 + 255 >> 8)));
						b4 = (byte)((num5 + num2 >= num7) ? (num7 + b7 * b10 + b4 * b9 + 255 >> 8) : (num2 / (255 - (b7 << 8) / b) + (b7 * b10 + b4 * b9 + 255 >> 8)));
						b5 = (byte)((num6 + num3 >= num7) ? (num7 + b8 * b10 + b5 * b9 + 255 >> 8) : (num3 / (255 - (b8 << 8) / b) + (b8 * b10 + b5 * b9 + 255 >> 8)));
						// Alpha becomes Sa + Da - Sa*Da / 256 rounded up, so two alphas of 128
						// give 128 + 128 - 64 = 192; it is computed after the channels because
						// they still use the old destination alpha in b2.
						b2 = (byte)(b + b2 - (b * b2 + 255 >> 8));
						wrapper[pathEnabled + i] = (b2 << 24) + (b3 << 16) + (b4 << 8) + b5;
					}
				}
			}
		}

		/// <summary>
		/// One packed color is used for every pixel; here previousSession is the mask array and
		/// previousVersion its offset.
		/// </summary>
		internal override void RebuildXmlFile(int[] wrapper, int pathEnabled, int sessionSet, int managerHeader, byte[] previousSession, int previousVersion)
		{
			byte b2;
			byte b3;
			byte b4;
			byte b5;
			byte b;
			byte b6;
			byte b7;
			byte b8;
			for (int i = 0; i < sessionSet; i++)
			{
				if (previousSession[previousVersion + i] != 0)
				{
					// The color is unpacked on each pixel because b is overwritten by the mask
					// scaling below; unpacking once before the loop would carry one pixel's scaled
					// alpha into the next.
					b = (byte)(managerHeader >> 24 & 255);
					b6 = (byte)(managerHeader >> 16 & 255);
					b7 = (byte)(managerHeader >> 8 & 255);
					b8 = (byte)(managerHeader & 255);
					if (previousSession[previousVersion + i] < 255)
					{
						b = (byte)(b * previousSession[previousVersion + i] + 255 >> 8);
					}
					if (b != 0)
					{
						b2 = (byte)(wrapper[pathEnabled + i] >> 24 & 255);
						b3 = (byte)(wrapper[pathEnabled + i] >> 16 & 255);
						b4 = (byte)(wrapper[pathEnabled + i] >> 8 & 255);
						b5 = (byte)(wrapper[pathEnabled + i] & 255);
						byte b10 = (byte)(255 - b2);
						byte b9 = (byte)(255 - b);
						int num = b3 * b;
						int num2 = b4 * b;
						int num3 = b5 * b;
						int num4 = b6 * b2;
						int num5 = b7 * b2;
						int num6 = b8 * b2;
						int num7 = b * b2;
						b3 = (byte)((num4 + num >= num7) ? (num7 + b6 * b10 + b3 * b9 + 255 >> 8) : (num / (255 - (b6 << 8) / b) + (b6 * b10 + b3 * b9 + 255 >> 8)));
						b4 = (byte)((num5 + num2 >= num7) ? (num7 + b7 * b10 + b4 * b9 + 255 >> 8) : (num2 / (255 - (b7 << 8) / b) + (b7 * b10 + b4 * b9 + 255 >> 8)));
						b5 = (byte)((num6 + num3 >= num7) ? (num7 + b8 * b10 + b5 * b9 + 255 >> 8) : (num3 / (255 - (b8 << 8) / b) + (b8 * b10 + b5 * b9 + 255 >> 8)));
						b2 = (byte)(b + b2 - (b * b2 + 255 >> 8));
						wrapper[pathEnabled + i] = (b2 << 24) + (b3 << 16) + (b4 << 8) + b5;
					}
				}
			}
		}

		/// <summary>
		/// Byte form: four bytes per pixel with color first and alpha at offset 3, so wrapper and
		/// managerHeader step by 4 * i while the mask steps by one byte.
		/// </summary>
		internal override void RebuildXmlFile(byte[] wrapper, int pathEnabled, int sessionSet, byte[] managerHeader, int previousSession, byte[] previousVersion, int urlList)
		{
			byte b2;
			byte b3;
			byte b4;
			byte b5;
			byte b;
			byte b6;
			byte b7;
			byte b8;
			for (int i = 0; i < sessionSet; i++)
			{
				if (previousVersion[urlList + i] != 0)
				{
					b6 = managerHeader[previousSession + 4 * i];
					b7 = managerHeader[previousSession + 4 * i + 1];
					b8 = managerHeader[previousSession + 4 * i + 2];
					b = managerHeader[previousSession + 4 * i + 3];
					if (previousVersion[urlList + i] < 255)
					{
						b = (byte)(b * previousVersion[urlList + i] + 255 >> 8);
					}
					if (b != 0)
					{
						b3 = wrapper[pathEnabled + 4 * i];
						b4 = wrapper[pathEnabled + 4 * i + 1];
						b5 = wrapper[pathEnabled + 4 * i + 2];
						b2 = wrapper[pathEnabled + 4 * i + 3];
						byte b10 = (byte)(255 - b2);
						byte b9 = (byte)(255 - b);
						int num = b3 * b;
						int num2 = b4 * b;
						int num3 = b5 * b;
						int num4 = b6 * b2;
						int num5 = b7 * b2;
						int num6 = b8 * b2;
						int num7 = b * b2;
						b3 = (byte)((num4 + num >= num7) ? (num7 + b6 * b10 + b3 * b9 + 255 >> 8) : (num / (255 - (b6 << 8) / b) + (b6 * b10 + b3 * b9 + 255 >> 8)));
						b4 = (byte)((num5 + num2 >= num7) ? (num7 + b7 * b10 + b4 * b9 + 255 >> 8) : (num2 / (255 - (b7 << 8) / b) + (b7 * b10 + b4 * b9 + 255 >> 8)));
						b5 = (byte)((num6 + num3 >= num7) ? (num7 + b8 * b10 + b5 * b9 + 255 >> 8) : (num3 / (255 - (b8 << 8) / b) + (b8 * b10 + b5 * b9 + 255 >> 8)));
						b2 = (byte)(b + b2 - (b * b2 + 255 >> 8));
						wrapper[pathEnabled + 4 * i] = b3;
						wrapper[pathEnabled + 4 * i + 1] = b4;
						wrapper[pathEnabled + 4 * i + 2] = b5;
						wrapper[pathEnabled + 4 * i + 3] = b2;
					}
				}
			}
		}

		/// <summary>
		/// Four-byte destination with one packed source color, which keeps its alpha in bits 24 to
		/// 31 rather than in its last byte.
		/// </summary>
		internal override void RebuildXmlFile(byte[] wrapper, int pathEnabled, int sessionSet, int managerHeader, byte[] previousSession, int previousVersion)
		{
			byte b2;
			byte b3;
			byte b4;
			byte b5;
			byte b;
			byte b6;
			byte b7;
			byte b8;
			for (int i = 0; i < sessionSet; i++)
			{
				if (previousSession[previousVersion + i] != 0)
				{
					b = (byte)(managerHeader >> 24 & 255);
					b6 = (byte)(managerHeader >> 16 & 255);
					b7 = (byte)(managerHeader >> 8 & 255);
					b8 = (byte)(managerHeader & 255);
					if (previousSession[previousVersion + i] < 255)
					{
						b = (byte)(b * previousSession[previousVersion + i] + 255 >> 8);
					}
					if (b != 0)
					{
						b3 = wrapper[pathEnabled + 4 * i];
						b4 = wrapper[pathEnabled + 4 * i + 1];
						b5 = wrapper[pathEnabled + 4 * i + 2];
						b2 = wrapper[pathEnabled + 4 * i + 3];
						byte b10 = (byte)(255 - b2);
						byte b9 = (byte)(255 - b);
						int num = b3 * b;
						int num2 = b4 * b;
						int num3 = b5 * b;
						int num4 = b6 * b2;
						int num5 = b7 * b2;
						int num6 = b8 * b2;
						int num7 = b * b2;
						b3 = (byte)((num4 + num >= num7) ? (num7 + b6 * b10 + b3 * b9 + 255 >> 8) : (num / (255 - (b6 << 8) / b) + (b6 * b10 + b3 * b9 + 255 >> 8)));
						b4 = (byte)((num5 + num2 >= num7) ? (num7 + b7 * b10 + b4 * b9 + 255 >> 8) : (num2 / (255 - (b7 << 8) / b) + (b7 * b10 + b4 * b9 + 255 >> 8)));
						b5 = (byte)((num6 + num3 >= num7) ? (num7 + b8 * b10 + b5 * b9 + 255 >> 8) : (num3 / (255 - (b8 << 8) / b) + (b8 * b10 + b5 * b9 + 255 >> 8)));
						b2 = (byte)(b + b2 - (b * b2 + 255 >> 8));
						wrapper[pathEnabled + 4 * i] = b3;
						wrapper[pathEnabled + 4 * i + 1] = b4;
						wrapper[pathEnabled + 4 * i + 2] = b5;
						wrapper[pathEnabled + 4 * i + 3] = b2;
					}
				}
			}
		}

		/// <summary>
		/// Three-byte destination pixels without alpha: b is fixed at 255, so b10 is 0, the Sc*(1 -
		/// Da) terms vanish, and only the three color bytes are written back.
		/// </summary>
		internal override void PublishTeltanex(byte[] wrapper, int pathEnabled, int sessionSet, byte[] managerHeader, int previousSession, byte[] previousVersion, int urlList)
		{
			byte b = byte.MaxValue;
			byte b2;
			byte b3;
			byte b4;
			byte b5;
			byte b6;
			byte b7;
			byte b8;
			for (int i = 0; i < sessionSet; i++)
			{
				if (previousVersion[urlList + i] != 0)
				{
					b6 = managerHeader[previousSession + 4 * i];
					b7 = managerHeader[previousSession + 4 * i + 1];
					b8 = managerHeader[previousSession + 4 * i + 2];
					b5 = managerHeader[previousSession + 4 * i + 3];
					if (previousVersion[urlList + i] < 255)
					{
						b5 = (byte)(b5 * previousVersion[urlList + i] + 255 >> 8);
					}
					if (b5 != 0)
					{
						b2 = wrapper[pathEnabled + 3 * i];
						b3 = wrapper[pathEnabled + 3 * i + 1];
						b4 = wrapper[pathEnabled + 3 * i + 2];
						byte b10 = (byte)(255 - b);
						byte b9 = (byte)(255 - b5);
						int num = b2 * b5;
						int num2 = b3 * b5;
						int num3 = b4 * b5;
						int num4 = b6 * b;
						int num5 = b7 * b;
						int num6 = b8 * b;
						int num7 = b5 * b;
						b2 = (byte)((num4 + num >= num7) ? (num7 + b6 * b10 + b2 * b9 + 255 >> 8) : (num / (255 - (b6 << 8) / b5) + (b6 * b10 + b2 * b9 + 255 >> 8)));
						b3 = (byte)((num5 + num2 >= num7) ? (num7 + b7 * b10 + b3 * b9 + 255 >> 8) : (num2 / (255 - (b7 << 8) / b5) + (b7 * b10 + b3 * b9 + 255 >> 8)));
						b4 = (byte)((num6 + num3 >= num7) ? (num7 + b8 * b10 + b4 * b9 + 255 >> 8) : (num3 / (255 - (b8 << 8) / b5) + (b8 * b10 + b4 * b9 + 255 >> 8)));
						wrapper[pathEnabled + 3 * i] = b2;
						wrapper[pathEnabled + 3 * i + 1] = b3;
						wrapper[pathEnabled + 3 * i + 2] = b4;
					}
				}
			}
		}

		/// <summary>
		/// Packed single-color version; b5 holds the source alpha taken from bits 24 to 31.
		/// </summary>
		internal override void PublishTeltanex(byte[] wrapper, int pathEnabled, int sessionSet, int managerHeader, byte[] previousSession, int previousVersion)
		{
			byte b = byte.MaxValue;
			byte b2;
			byte b3;
			byte b4;
			byte b5;
			byte b6;
			byte b7;
			byte b8;
			for (int i = 0; i < sessionSet; i++)
			{
				if (previousSession[previousVersion + i] != 0)
				{
					b5 = (byte)(managerHeader >> 24 & 255);
					b6 = (byte)(managerHeader >> 16 & 255);
					b7 = (byte)(managerHeader >> 8 & 255);
					b8 = (byte)(managerHeader & 255);
					if (previousSession[previousVersion + i] < 255)
					{
						b5 = (byte)(b5 * previousSession[previousVersion + i] + 255 >> 8);
					}
					if (b5 != 0)
					{
						b2 = wrapper[pathEnabled + 3 * i];
						b3 = wrapper[pathEnabled + 3 * i + 1];
						b4 = wrapper[pathEnabled + 3 * i + 2];
						byte b10 = (byte)(255 - b);
						byte b9 = (byte)(255 - b5);
						int num = b2 * b5;
						int num2 = b3 * b5;
						int num3 = b4 * b5;
						int num4 = b6 * b;
						int num5 = b7 * b;
						int num6 = b8 * b;
						int num7 = b5 * b;
						b2 = (byte)((num4 + num >= num7) ? (num7 + b6 * b10 + b2 * b9 + 255 >> 8) : (num / (255 - (b6 << 8) / b5) + (b6 * b10 + b2 * b9 + 255 >> 8)));
						b3 = (byte)((num5 + num2 >= num7) ? (num7 + b7 * b10 + b3 * b9 + 255 >> 8) : (num2 / (255 - (b7 << 8) / b5) + (b7 * b10 + b3 * b9 + 255 >> 8)));
						b4 = (byte)((num6 + num3 >= num7) ? (num7 + b8 * b10 + b4 * b9 + 255 >> 8) : (num3 / (255 - (b8 << 8) / b5) + (b8 * b10 + b4 * b9 + 255 >> 8)));
						wrapper[pathEnabled + 3 * i] = b2;
						wrapper[pathEnabled + 3 * i + 1] = b3;
						wrapper[pathEnabled + 3 * i + 2] = b4;
					}
				}
			}
		}

		/// <summary>
		/// One-byte destination pixels, taken as opaque through b = 255, blended from a two-byte
		/// source holding the value at 2 * i and its alpha at 2 * i + 1.
		/// </summary>
		internal override void ProcessBookmark(byte[] wrapper, int pathEnabled, int sessionSet, byte[] managerHeader, int previousSession, byte[] previousVersion, int urlList)
		{
			byte b = byte.MaxValue;
			byte b2;
			byte b3;
			byte b4;
			for (int i = 0; i < sessionSet; i++)
			{
				if (previousVersion[urlList + i] != 0)
				{
					b4 = managerHeader[previousSession + 2 * i];
					b3 = managerHeader[previousSession + 2 * i + 1];
					if (previousVersion[urlList + i] < 255)
					{
						b3 = (byte)(b3 * previousVersion[urlList + i] + 255 >> 8);
					}
					if (b3 != 0)
					{
						b2 = wrapper[pathEnabled + i];
						byte b7 = (byte)(255 - b);
						byte b6 = (byte)(255 - b3);
						int num = b2 * b3;
						int num2 = b4 * b;
						int num3 = b3 * b;
						// Color dodge on the single channel; with b at 255 the b4 * b7 term is
						// always 0.
						b2 = (byte)((num2 + num >= num3) ? (num3 + b4 * b7 + b2 * b6 + 255 >> 8) : (num / (255 - (b4 << 8) / b3) + (b4 * b7 + b2 * b6 + 255 >> 8)));
						wrapper[pathEnabled + i] = b2;
					}
				}
			}
		}

		/// <summary>
		/// The value comes from the low byte and its alpha from bits 8 to 15 of managerHeader; the
		/// upper two bytes are not read.
		/// </summary>
		internal override void ProcessBookmark(byte[] wrapper, int pathEnabled, int sessionSet, int managerHeader, byte[] previousSession, int previousVersion)
		{
			byte b = byte.MaxValue;
			byte b2;
			byte b3;
			byte b4;
			for (int i = 0; i < sessionSet; i++)
			{
				if (previousSession[previousVersion + i] != 0)
				{
					b3 = (byte)(managerHeader >> 8 & 255);
					b4 = (byte)(managerHeader & 255);
					if (previousSession[previousVersion + i] < 255)
					{
						b3 = (byte)(b3 * previousSession[previousVersion + i] + 255 >> 8);
					}
					if (b3 != 0)
					{
						b2 = wrapper[pathEnabled + i];
						byte b7 = (byte)(255 - b);
						byte b6 = (byte)(255 - b3);
						int num = b2 * b3;
						int num2 = b4 * b;
						int num3 = b3 * b;
						b2 = (byte)((num2 + num >= num3) ? (num3 + b4 * b7 + b2 * b6 + 255 >> 8) : (num / (255 - (b4 << 8) / b3) + (b4 * b7 + b2 * b6 + 255 >> 8)));
						wrapper[pathEnabled + i] = b2;
					}
				}
			}
		}
	}
}
