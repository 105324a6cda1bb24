/*
 * Composites a run of pixels onto a destination buffer using source-over blending, weighted per
 * pixel by a coverage byte. There are variants for packed 32-bit ARGB ints, 4-byte RGBA, 3-byte
 * RGB, 2-byte value-plus-alpha and 1-byte destinations. Each method takes a destination array with
 * a start offset and a pixel count, then either a source array with its offset or one packed
 * color, then a coverage array with its offset. A pixel whose coverage or source alpha is zero is
 * left untouched. Where the destination has alpha, the new alpha is the union of both alphas and
 * the color weight is divided by it, so color over a transparent pixel comes out as the source
 * color.
 */
namespace SeldaZo
{
	/// <summary>
	/// Overrides every blending entry point of TemplateInvoker, so none of its calls reach the base
	/// class's NotSupportedException or its empty default.
	/// </summary>
	internal class ConfigLayout : TemplateInvoker
	{
		public ConfigLayout()
		{
		}

		/// <summary>
		/// Source and destination are packed ints with alpha in bits 24–31 and red, green and blue
		/// below it. Offsets count ints, one per pixel. Coverage for pixel i is read from
		/// rootValues at outputLength + i.
		/// </summary>
		internal override void InsertAssistant(int[] previousName, int nextLog, int versionList, int[] lockAvailable, int lockInstance, byte[] rootValues, int outputLength)
		{
			int i;
			byte r;
			byte g;
			byte b;
			byte backdrop;
			byte r2;
			byte g2;
			byte b2;
			byte f;
			double fa;
			double k;
			double a;
			for (i = 0; i < versionList; i++)
			{
				// Effective alpha is source alpha times coverage divided by 256, with 255 added
				// first so it rounds up: alpha 128 at coverage 255 gives (32640 + 255) >> 8 = 128.
				// Any nonzero product gives at least 1, so f is zero only when one of the two
				// factors is zero.
				f = (byte)((((lockAvailable[lockInstance + i] >> 24) & 0xFF) * rootValues[outputLength + i] + 0xFF) >> 8);
				if (f == 0)
					continue;
				// A fully opaque effective alpha replaces the destination pixel outright, alpha
				// included, and skips the floating-point path.
				if (f == 0xFF)
				{
					previousName[nextLog + i] = lockAvailable[lockInstance + i];
					continue;
				}
				r = (byte)((lockAvailable[lockInstance + i] >> 16) & 0xFF);
				g = (byte)((lockAvailable[lockInstance + i] >> 8) & 0xFF);
				b = (byte)(lockAvailable[lockInstance + i] & 0xFF);
				backdrop = (byte)((previousName[nextLog + i] >> 24) & 0xFF);
				r2 = (byte)((previousName[nextLog + i] >> 16) & 0xFF);
				g2 = (byte)((previousName[nextLog + i] >> 8) & 0xFF);
				b2 = (byte)(previousName[nextLog + i] & 0xFF);
				fa = f / 255d;
				// When the destination is not opaque, k becomes the union alpha Da + fa − Da·fa,
				// which is stored as the new alpha, and the color weight becomes fa / k. Over a
				// transparent pixel with fa = 0.5, k is 0.5, the stored alpha is 127 and the
				// weight is 1, so the color is the source's. k cannot be zero here because f was
				// already checked to be nonzero.
				if (backdrop != 0xff)
				{
					k = backdrop / 255d;
					k = k + fa - k * fa;
					backdrop = (byte)(k * 255d);
					fa /= k;
				}
				// Because k ≥ fa, fa is at most 1 after the division, so each weighted sum stays
				// within 0–255 and the byte cast truncates instead of wrapping.
				a = 1d - fa;
				b2 = (byte)(b2 * a + b * fa);
				g2 = (byte)(g2 * a + g * fa);
				r2 = (byte)(r2 * a + r * fa);
				previousName[nextLog + i] = (backdrop << 24) + (r2 << 16) + (g2 << 8) + b2;
			}
		}

		/// <summary>
		/// Blends one packed ARGB color through a coverage run. The color's components are unpacked
		/// once before the loop because they do not change from pixel to pixel.
		/// </summary>
		internal override void InsertAssistant(int[] previousName, int nextLog, int versionList, int lockAvailable, byte[] lockInstance, int rootValues)
		{
			byte r;
			byte g;
			byte b;
			byte backdrop;
			byte alpha;
			byte fa2;
			byte fg;
			byte fr;
			byte fb;
			fa2 = (byte)((lockAvailable >> 24) & 0xFF);
			fr = (byte)((lockAvailable >> 16) & 0xFF);
			fg = (byte)((lockAvailable >> 8) & 0xFF);
			fb = (byte)(lockAvailable & 0xFF);
			int i;
			double fa;
			double k;
			double a;
			for (i = 0; i < versionList; i++)
			{
				alpha = (byte)((fa2 * lockInstance[rootValues + i] + 0xFF) >> 8);
				if (alpha == 0)
					continue;
				if (alpha == 0xFF)
				{
					// Writing the packed color unchanged is correct here, because an effective
					// alpha of 255 means the color's own alpha is 255.
					previousName[nextLog + i] = lockAvailable;
					continue;
				}
				backdrop = (byte)((previousName[nextLog + i] >> 24) & 0xFF);
				r = (byte)((previousName[nextLog + i] >> 16) & 0xFF);
				g = (byte)((previousName[nextLog + i] >> 8) & 0xFF);
				b = (byte)(previousName[nextLog + i] & 0xFF);
				fa = alpha / 255d;
				if (backdrop != 0xff)
				{
					k = backdrop / 255d;
					k = k + fa - k * fa;
					backdrop = (byte)(k * 255d);
					fa /= k;
				}
				a = 1d - fa;
				b = (byte)(b * a + fb * fa);
				g = (byte)(g * a + fg * fa);
				r = (byte)(r * a + fr * fa);
				previousName[nextLog + i] = (backdrop << 24) + (r << 16) + (g << 8) + b;
			}
		}

		/// <summary>
		/// Uses a 4-byte RGBA layout in R, G, B, A order. Offsets are byte offsets while
		/// versionList counts pixels, so pixel i starts at offset + 4·i. There is no shortcut for
		/// full opacity; such a pixel goes through the float path with fa = 1.
		/// </summary>
		internal override void InsertAssistant(byte[] previousName, int nextLog, int versionList, byte[] lockAvailable, int lockInstance, byte[] rootValues, int outputLength)
		{
			int i;
			byte r;
			byte g;
			byte b;
			byte backdrop;
			byte r2;
			byte g2;
			byte b2;
			byte f;
			double fa;
			double k;
			for (i = 0; i < versionList; i++)
			{
				// Zero coverage is tested before the source is read, so a fully masked pixel costs
				// a single comparison.
				if (rootValues[outputLength + i] == 0)
					continue;
				f = lockAvailable[lockInstance + (4 * i + 3)];
				if (f == 0)
					continue;
				r = lockAvailable[lockInstance + (4 * i)];
				g = lockAvailable[lockInstance + (4 * i + 1)];
				b = lockAvailable[lockInstance + (4 * i + 2)];
				r2 = previousName[nextLog + (4 * i)];
				g2 = previousName[nextLog + (4 * i + 1)];
				b2 = previousName[nextLog + (4 * i + 2)];
				backdrop = previousName[nextLog + (4 * i + 3)];
				// Coverage and alpha are multiplied as ints and then divided by 255 twice, which
				// gives a 0–1 weight: 255 and 255 give 1.0, and 255 and 128 give about 0.502.
				fa = rootValues[outputLength + i] * f / 255d / 255d;
				if (backdrop != 0xff)
				{
					k = backdrop / 255d;
					k = k + fa - k * fa;
					backdrop = (byte)(k * 255d);
					fa /= k;
				}
				b2 = (byte)(b2 * (1d - fa) + b * fa);
				g2 = (byte)(g2 * (1d - fa) + g * fa);
				r2 = (byte)(r2 * (1d - fa) + r * fa);
				previousName[nextLog + (4 * i)] = r2;
				previousName[nextLog + (4 * i + 1)] = g2;
				previousName[nextLog + (4 * i + 2)] = b2;
				previousName[nextLog + (4 * i + 3)] = backdrop;
			}
		}

		/// <summary>
		/// Blends a packed ARGB color into RGBA bytes. Red, green and blue are unpacked once, while
		/// alpha is re-read at each pixel because f is overwritten by the coverage product.
		/// </summary>
		internal override void InsertAssistant(byte[] previousName, int nextLog, int versionList, int lockAvailable, byte[] lockInstance, int rootValues)
		{
			byte r;
			byte g;
			byte b;
			byte backdrop;
			byte f;
			byte fr;
			byte fg;
			byte fb;
			int i;
			double fa;
			double k;
			double a;
			fr = (byte)((lockAvailable >> 16) & 0xFF);
			fg = (byte)((lockAvailable >> 8) & 0xFF);
			fb = (byte)(lockAvailable & 0xFF);
			for (i = 0; i < versionList; i++)
			{
				if (lockInstance[rootValues + i] == 0)
					continue;
				f = (byte)((lockAvailable >> 24) & 0xFF);
				if (f == 0)
					continue;
				// Uses the same rounded-up product as the int variants. At 255, the color's red,
				// green and blue are written together with alpha 255.
				f = (byte)((f * lockInstance[rootValues + i] + 0xFF) >> 8);
				if (f == 0xFF)
				{
					previousName[nextLog + (4 * i)] = fr;
					previousName[nextLog + (4 * i + 1)] = fg;
					previousName[nextLog + (4 * i + 2)] = fb;
					previousName[nextLog + (4 * i + 3)] = f;
					continue;
				}
				r = previousName[nextLog + (4 * i)];
				g = previousName[nextLog + (4 * i + 1)];
				b = previousName[nextLog + (4 * i + 2)];
				backdrop = previousName[nextLog + (4 * i + 3)];
				fa = f / 255d;
				if (backdrop != 0xff)
				{
					k = backdrop / 255d;
					k = k + fa - k * fa;
					backdrop = (byte)(k * 255d);
					fa /= k;
				}
				a = 1d - fa;
				b = (byte)(b * a + fb * fa);
				g = (byte)(g * a + fg * fa);
				r = (byte)(r * a + fr * fa);
				previousName[nextLog + (4 * i)] = r;
				previousName[nextLog + (4 * i + 1)] = g;
				previousName[nextLog + (4 * i + 2)] = b;
				previousName[nextLog + (4 * i + 3)] = backdrop;
			}
		}

		/// <summary>
		/// The destination is one byte per pixel and the source is two bytes, value then alpha. The
		/// destination has no alpha of its own, so it is treated as opaque and only the value is
		/// mixed. Example: destination 100, source 200 at alpha 128, full coverage gives fa ≈ 0.502
		/// and 100·0.498 + 200·0.502 ≈ 150.19, stored as 150.
		/// </summary>
		internal override void CopyFunction(byte[] previousName, int nextLog, int versionList, byte[] lockAvailable, int lockInstance, byte[] rootValues, int outputLength)
		{
			int i;
			byte backdrop;
			byte alpha;
			byte clip;
			double fa;
			double a;
			for (i = 0; i < versionList; i++)
			{
				if (rootValues[outputLength + i] == 0)
					continue;
				alpha = lockAvailable[lockInstance + (2 * i + 1)];
				if (alpha == 0)
					continue;
				clip = lockAvailable[lockInstance + (2 * i)];
				backdrop = previousName[nextLog + i];
				fa = rootValues[outputLength + i] * alpha / 255d / 255d;
				a = 1d - fa;
				backdrop = (byte)(backdrop * a + clip * fa);
				previousName[nextLog + i] = backdrop;
			}
		}

		/// <summary>
		/// The color packs alpha in bits 8–15 and the value in bits 0–7. Higher bits are ignored.
		/// </summary>
		internal override void CopyFunction(byte[] previousName, int nextLog, int versionList, int lockAvailable, byte[] lockInstance, int rootValues)
		{
			int i;
			byte backdrop;
			byte alpha;
			byte clip;
			alpha = (byte)((lockAvailable >> 8) & 0xFF);
			clip = (byte)(lockAvailable & 0xFF);
			double fa;
			double a;
			for (i = 0; i < versionList; i++)
			{
				if (lockInstance[rootValues + i] == 0 || alpha == 0)
					continue;
				backdrop = previousName[nextLog + i];
				fa = lockInstance[rootValues + i] * alpha / 255d / 255d;
				a = 1d - fa;
				backdrop = (byte)(backdrop * a + clip * fa);
				previousName[nextLog + i] = backdrop;
			}
		}

		/// <summary>
		/// Destination and source are both 2-byte pairs of value then alpha. The value is blended
		/// with the same union-alpha weighting as the RGBA variants, and the union alpha is written
		/// back to the second byte.
		/// </summary>
		internal override void ReplacePartition(byte[] previousName, int nextLog, int versionList, byte[] lockAvailable, int lockInstance, byte[] rootValues, int outputLength)
		{
			int i;
			byte b;
			byte backdrop;
			byte gray;
			byte f;
			double fa;
			double k;
			for (i = 0; i < versionList; i++)
			{
				if (rootValues[outputLength + i] == 0)
					continue;
				f = lockAvailable[lockInstance + (2 * i + 1)];
				if (f == 0)
					continue;
				gray = lockAvailable[lockInstance + (2 * i)];
				b = previousName[nextLog + (2 * i)];
				backdrop = previousName[nextLog + (2 * i + 1)];
				fa = rootValues[outputLength + i] * f / 255d / 255d;
				if (backdrop != 0xff)
				{
					k = backdrop / 255d;
					k = k + fa - k * fa;
					backdrop = (byte)(k * 255d);
					fa /= k;
				}
				b = (byte)(b * (1d - fa) + gray * fa);
				previousName[nextLog + (2 * i)] = b;
				previousName[nextLog + (2 * i + 1)] = backdrop;
			}
		}

		/// <summary>
		/// Blends a packed color, with alpha in bits 8–15 and the value in bits 0–7, into
		/// value-plus-alpha pairs.
		/// </summary>
		internal override void ReplacePartition(byte[] previousName, int nextLog, int versionList, int lockAvailable, byte[] lockInstance, int rootValues)
		{
			int i;
			byte b;
			byte backdrop;
			byte alpha;
			byte gray;
			alpha = (byte)((lockAvailable >> 8) & 0xFF);
			gray = (byte)(lockAvailable & 0xFF);
			double fa;
			double k;
			for (i = 0; i < versionList; i++)
			{
				if (lockInstance[rootValues + i] == 0 || alpha == 0)
					continue;
				b = previousName[nextLog + (2 * i)];
				backdrop = previousName[nextLog + (2 * i + 1)];
				fa = lockInstance[rootValues + i] * alpha / 255d / 255d;
				if (backdrop != 0xff)
				{
					k = backdrop / 255d;
					k = k + fa - k * fa;
					backdrop = (byte)(k * 255d);
					fa /= k;
				}
				b = (byte)(b * (1d - fa) + gray * fa);
				previousName[nextLog + (2 * i)] = b;
				previousName[nextLog + (2 * i + 1)] = backdrop;
			}
		}

		/// <summary>
		/// The destination is 3-byte RGB and the source is 4-byte RGBA. The destination is treated
		/// as opaque, so there is no alpha union and the source weight is used as is. Destination
		/// pixel i starts at offset + 3·i, while source pixel i starts at offset + 4·i.
		/// </summary>
		internal override void EnableControl(byte[] previousName, int nextLog, int versionList, byte[] lockAvailable, int lockInstance, byte[] rootValues, int outputLength)
		{
			int i;
			byte r;
			byte g;
			byte b;
			byte r2;
			byte g2;
			byte b2;
			byte f;
			double fa;
			double a;
			for (i = 0; i < versionList; i++)
			{
				if (rootValues[outputLength + i] == 0)
					continue;
				f = lockAvailable[lockInstance + (4 * i + 3)];
				if (f == 0)
					continue;
				r = lockAvailable[lockInstance + (4 * i)];
				g = lockAvailable[lockInstance + (4 * i + 1)];
				b = lockAvailable[lockInstance + (4 * i + 2)];
				r2 = previousName[nextLog + (3 * i)];
				g2 = previousName[nextLog + (3 * i + 1)];
				b2 = previousName[nextLog + (3 * i + 2)];
				fa = rootValues[outputLength + i] * f / 255d / 255d;
				a = 1d - fa;
				b2 = (byte)(b2 * a + b * fa);
				g2 = (byte)(g2 * a + g * fa);
				r2 = (byte)(r2 * a + r * fa);
				previousName[nextLog + (3 * i)] = r2;
				previousName[nextLog + (3 * i + 1)] = g2;
				previousName[nextLog + (3 * i + 2)] = b2;
			}
		}

		/// <summary>
		/// Blends a packed ARGB color into 3-byte RGB pixels. Alpha and the three color components
		/// are unpacked once, outside the loop.
		/// </summary>
		internal override void EnableControl(byte[] previousName, int nextLog, int versionList, int lockAvailable, byte[] lockInstance, int rootValues)
		{
			int i;
			byte r2;
			byte g2;
			byte b2;
			byte alpha;
			byte fr;
			byte fg;
			byte fb;
			alpha = (byte)((lockAvailable >> 24) & 0xFF);
			fr = (byte)((lockAvailable >> 16) & 0xFF);
			fg = (byte)((lockAvailable >> 8) & 0xFF);
			fb = (byte)(lockAvailable & 0xFF);
			double fa;
			double a;
			for (i = 0; i < versionList; i++)
			{
				if (lockInstance[rootValues + i] == 0 || alpha == 0)
					continue;
				r2 = previousName[nextLog + (3 * i)];
				g2 = previousName[nextLog + (3 * i + 1)];
				b2 = previousName[nextLog + (3 * i + 2)];
				fa = lockInstance[rootValues + i] * alpha / 255d / 255d;
				a = 1d - fa;
				b2 = (byte)(b2 * a + fb * fa);
				g2 = (byte)(g2 * a + fg * fa);
				r2 = (byte)(r2 * a + fr * fa);
				previousName[nextLog + (3 * i)] = r2;
				previousName[nextLog + (3 * i + 1)] = g2;
				previousName[nextLog + (3 * i + 2)] = b2;
			}
		}
	} // End of ConfigLayout class
} // End of namespace
