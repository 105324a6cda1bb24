/*
 * Blends a source color into destination pixels under a per-pixel coverage mask with the darken
 * rule, which keeps the smaller of the two alpha-weighted channels, writing results into wrapper
 * in place. Pixels with a zero mask byte or a zero scaled source alpha are skipped. Partial
 * coverage scales the source color channels along with its alpha, except in the single-channel
 * ProcessBookmark forms, where only alpha is scaled. The four-channel RebuildXmlFile forms update
 * alpha too, while PublishTeltanex and ProcessBookmark treat the destination as opaque and write
 * no alpha.
 */
using System;
namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Stateless VectorEditor overrides for the darken blend; System is needed for Math.Min.
	/// </summary>
	internal class TemplateHelper : VectorEditor
	{
		public TemplateHelper()
		{
		}

		/// <summary>
		/// Packed-int form: source and destination ints hold alpha in bits 24 to 31, read one
		/// element per pixel from managerHeader at previousSession and wrapper at pathEnabled, with
		/// the mask from previousVersion at urlList.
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
					// All four source bytes get the same rounded multiply, which is monotone, so a
					// color whose channels never exceed its alpha keeps that property; channel 200
					// under mask 128 becomes (25600 + 255) >> 8 = 100.
					if (previousVersion[urlList + i] < 255)
					{
						b6 = (byte)(b6 * previousVersion[urlList + i] + 255 >> 8);
						b7 = (byte)(b7 * previousVersion[urlList + i] + 255 >> 8);
						b8 = (byte)(b8 * previousVersion[urlList + i] + 255 >> 8);
						b = (byte)(b * previousVersion[urlList + i] + 255 >> 8);
					}
					// A zero scaled alpha contributes nothing, so the destination pixel is left as
					// it was.
					if (b != 0)
					{
						b2 = (byte)(wrapper[pathEnabled + i] >> 24 & 255);
						b3 = (byte)(wrapper[pathEnabled + i] >> 16 & 255);
						b4 = (byte)(wrapper[pathEnabled + i] >> 8 & 255);
						b5 = (byte)(wrapper[pathEnabled + i] & 255);
						// b9 is 255 minus destination alpha, the weight for the part of the source
						// the destination does not cover.
						byte b9 = (byte)(255 - b2);
						// Darken per channel: Min(Sc*Da, Dc*Sa) plus Sc*(1 - Da) plus Dc*(1 - Sa),
						// divided by 256 with rounding up. Opaque example: source 100 over
						// destination 200 gives Min(25500, 51000) = 25500, and (25500 + 255) >> 8
						// = 100.
						b3 = (byte)(Math.Min(b6 * b2, b3 * b) + b6 * b9 + b3 * (byte)(255 - b) + 255 >> 8);
						b4 = (byte)(Math.Min(b7 * b2, b4 * b) + b7 * b9 + b4 * (byte)(255 - b) + 255 >> 8);
						b5 = (byte)(Math.Min(b8 * b2, b5 * b) + b8 * b9 + b5 * (byte)(255 - b) + 255 >> 8);
						// Alpha combines as Sa + Da - Sa*Da / 256 and is computed only after the
						// channels, because they still read the old destination alpha in b2.
						b2 = (byte)(b + b2 - (b * b2 + 255 >> 8));
						wrapper[pathEnabled + i] = (b2 << 24) + (b3 << 16) + (b4 << 8) + b5;
					}
				}
			}
		}

		/// <summary>
		/// One packed source color for every pixel, with the mask in previousSession at offset
		/// previousVersion; the color is unpacked inside the loop so each pixel starts from
		/// unscaled bytes rather than ones scaled by an earlier mask value.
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
					b = (byte)(managerHeader >> 24 & 255);
					b6 = (byte)(managerHeader >> 16 & 255);
					b7 = (byte)(managerHeader >> 8 & 255);
					b8 = (byte)(managerHeader & 255);
					if (previousSession[previousVersion + i] < 255)
					{
						b6 = (byte)(b6 * previousSession[previousVersion + i] + 255 >> 8);
						b7 = (byte)(b7 * previousSession[previousVersion + i] + 255 >> 8);
						b8 = (byte)(b8 * previousSession[previousVersion + i] + 255 >> 8);
						b = (byte)(b * previousSession[previousVersion + i] + 255 >> 8);
					}
					if (b != 0)
					{
						b2 = (byte)(wrapper[pathEnabled + i] >> 24 & 255);
						b3 = (byte)(wrapper[pathEnabled + i] >> 16 & 255);
						b4 = (byte)(wrapper[pathEnabled + i] >> 8 & 255);
						b5 = (byte)(wrapper[pathEnabled + i] & 255);
						byte b9 = (byte)(255 - b2);
						b3 = (byte)(Math.Min(b6 * b2, b3 * b) + b6 * b9 + b3 * (byte)(255 - b) + 255 >> 8);
						b4 = (byte)(Math.Min(b7 * b2, b4 * b) + b7 * b9 + b4 * (byte)(255 - b) + 255 >> 8);
						b5 = (byte)(Math.Min(b8 * b2, b5 * b) + b8 * b9 + b5 * (byte)(255 - b) + 255 >> 8);
						b2 = (byte)(b + b2 - (b * b2 + 255 >> 8));
						wrapper[pathEnabled + i] = (b2 << 24) + (b3 << 16) + (b4 << 8) + b5;
					}
				}
			}
		}

		/// <summary>
		/// Four-byte form: color bytes first and alpha at offset 3, stepping 4 * i in wrapper and
		/// managerHeader and one byte per pixel in the mask.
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
						b6 = (byte)(b6 * previousVersion[urlList + i] + 255 >> 8);
						b7 = (byte)(b7 * previousVersion[urlList + i] + 255 >> 8);
						b8 = (byte)(b8 * previousVersion[urlList + i] + 255 >> 8);
						b = (byte)(b * previousVersion[urlList + i] + 255 >> 8);
					}
					if (b != 0)
					{
						b3 = wrapper[pathEnabled + 4 * i];
						b4 = wrapper[pathEnabled + 4 * i + 1];
						b5 = wrapper[pathEnabled + 4 * i + 2];
						b2 = wrapper[pathEnabled + 4 * i + 3];
						byte b9 = (byte)(255 - b2);
						b3 = (byte)(Math.Min(b6 * b2, b3 * b) + b6 * b9 + b3 * (byte)(255 - b) + 255 >> 8);
						b4 = (byte)(Math.Min(b7 * b2, b4 * b) + b7 * b9 + b4 * (byte)(255 - b) + 255 >> 8);
						b5 = (byte)(Math.Min(b8 * b2, b5 * b) + b8 * b9 + b5 * (byte)(255 - b) + 255 >> 8);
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
		/// Four-byte destination with one packed source color whose alpha sits in its top byte.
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
						b6 = (byte)(b6 * previousSession[previousVersion + i] + 255 >> 8);
						b7 = (byte)(b7 * previousSession[previousVersion + i] + 255 >> 8);
						b8 = (byte)(b8 * previousSession[previousVersion + i] + 255 >> 8);
						b = (byte)(b * previousSession[previousVersion + i] + 255 >> 8);
					}
					if (b != 0)
					{
						b3 = wrapper[pathEnabled + 4 * i];
						b4 = wrapper[pathEnabled + 4 * i + 1];
						b5 = wrapper[pathEnabled + 4 * i + 2];
						b2 = wrapper[pathEnabled + 4 * i + 3];
						byte b9 = (byte)(255 - b2);
						b3 = (byte)(Math.Min(b6 * b2, b3 * b) + b6 * b9 + b3 * (byte)(255 - b) + 255 >> 8);
						b4 = (byte)(Math.Min(b7 * b2, b4 * b) + b7 * b9 + b4 * (byte)(255 - b) + 255 >> 8);
						b5 = (byte)(Math.Min(b8 * b2, b5 * b) + b8 * b9 + b5 * (byte)(255 - b) + 255 >> 8);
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
		/// Three-byte destination: b2 is set to 255 for each pixel, so the destination counts as
		/// opaque, b9 is 0, the Sc*(1 - Da) terms vanish and the Min compares Sc*255 with Dc*Sa.
		/// </summary>
		internal override void PublishTeltanex(byte[] wrapper, int pathEnabled, int sessionSet, byte[] managerHeader, int previousSession, byte[] previousVersion, int urlList)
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
						b6 = (byte)(b6 * previousVersion[urlList + i] + 255 >> 8);
						b7 = (byte)(b7 * previousVersion[urlList + i] + 255 >> 8);
						b8 = (byte)(b8 * previousVersion[urlList + i] + 255 >> 8);
						b = (byte)(b * previousVersion[urlList + i] + 255 >> 8);
					}
					if (b != 0)
					{
						b3 = wrapper[pathEnabled + 3 * i];
						b4 = wrapper[pathEnabled + 3 * i + 1];
						b5 = wrapper[pathEnabled + 3 * i + 2];
						b2 = byte.MaxValue;
						byte b9 = (byte)(255 - b2);
						b3 = (byte)(Math.Min(b6 * b2, b3 * b) + b6 * b9 + b3 * (byte)(255 - b) + 255 >> 8);
						b4 = (byte)(Math.Min(b7 * b2, b4 * b) + b7 * b9 + b4 * (byte)(255 - b) + 255 >> 8);
						b5 = (byte)(Math.Min(b8 * b2, b5 * b) + b8 * b9 + b5 * (byte)(255 - b) + 255 >> 8);
						// Only the three color bytes are written; the destination has no alpha
						// slot.
						wrapper[pathEnabled + 3 * i] = b3;
						wrapper[pathEnabled + 3 * i + 1] = b4;
						wrapper[pathEnabled + 3 * i + 2] = b5;
					}
				}
			}
		}

		/// <summary>
		/// Packed single-color version of the three-byte blend, with the mask from previousSession
		/// at previousVersion.
		/// </summary>
		internal override void PublishTeltanex(byte[] wrapper, int pathEnabled, int sessionSet, int managerHeader, byte[] previousSession, int previousVersion)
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
						b6 = (byte)(b6 * previousSession[previousVersion + i] + 255 >> 8);
						b7 = (byte)(b7 * previousSession[previousVersion + i] + 255 >> 8);
						b8 = (byte)(b8 * previousSession[previousVersion + i] + 255 >> 8);
						b = (byte)(b * previousSession[previousVersion + i] + 255 >> 8);
					}
					if (b != 0)
					{
						b3 = wrapper[pathEnabled + 3 * i];
						b4 = wrapper[pathEnabled + 3 * i + 1];
						b5 = wrapper[pathEnabled + 3 * i + 2];
						b2 = byte.MaxValue;
						byte b9 = (byte)(255 - b2);
						b3 = (byte)(Math.Min(b6 * b2, b3 * b) + b6 * b9 + b3 * (byte)(255 - b) + 255 >> 8);
						b4 = (byte)(Math.Min(b7 * b2, b4 * b) + b7 * b9 + b4 * (byte)(255 - b) + 255 >> 8);
						b5 = (byte)(Math.Min(b8 * b2, b5 * b) + b8 * b9 + b5 * (byte)(255 - b) + 255 >> 8);
						wrapper[pathEnabled + 3 * i] = b3;
						wrapper[pathEnabled + 3 * i + 1] = b4;
						wrapper[pathEnabled + 3 * i + 2] = b5;
					}
				}
			}
		}

		/// <summary>
		/// One-byte destination pixels blended from a two-byte source, value at 2 * i and alpha at
		/// 2 * i + 1.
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
						byte b6 = (byte)(255 - b);
						// With b fixed at 255 the b4 * b6 term is 0, so the result is Min(Sc*255,
						// Dc*Sa) + Dc*(255 - Sa), rounded up over 256.
						b2 = (byte)(Math.Min(b4 * b, b2 * b3) + b4 * b6 + b2 * (byte)(255 - b3) + 255 >> 8);
						wrapper[pathEnabled + i] = b2;
					}
				}
			}
		}

		/// <summary>
		/// The value is the low byte and its alpha bits 8 to 15 of managerHeader; higher bits are
		/// ignored.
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
						byte b6 = (byte)(255 - b);
						b2 = (byte)(Math.Min(b4 * b, b2 * b3) + b4 * b6 + b2 * (byte)(255 - b3) + 255 >> 8);
						wrapper[pathEnabled + i] = b2;
					}
				}
			}
		}
	}
}
