/*
 * Composites source pixels onto a destination buffer with the multiply blend in premultiplied
 * form: Cs*Cb + Cs*(1 - ab) + Cb*(1 - as), all scaled to 0..255. It uses the same overload shapes
 * and buffer layouts as AspectTable: packed ints, 4-byte and 3-byte colour, plus 2-byte and 1-byte
 * grey. Each overload walks lockHeader pixels and skips any pixel whose mask byte is zero or whose
 * masked source alpha is zero. The mask scales only the source alpha, not its colours.
 * Destinations that carry alpha get the union of both alphas. The 3-byte and 1-byte destinations
 * are treated as opaque and keep no alpha.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class ProjectAttribute : NodeEventArgs
	{
		public ProjectAttribute()
			: base()
		{
		}

		/// <summary>
		/// Packed-int buffers, alpha in bits 24..31. Pixel i of each array is at its offset + i,
		/// and the mask byte is at parentGenerator + i.
		/// </summary>
		internal override void HidePackage(int[] containerToken, int lastUserData, int lockHeader, int[] firstKeywords, int previousQuery,
			byte[] nextColor, int parentGenerator)
		{
			byte d0b, d1b, d2b, das, s0b, s1b, s2b, sas;
			byte p0b, p1b, p2b, t0b, t1b, t2b;
			byte tmp;
			for (int i = 0; i < lockHeader; ++i)
			{
				if (0 == nextColor[parentGenerator + i])
					continue;

				das = (byte)((firstKeywords[previousQuery + i] >> 24) & 0xff);
				d0b = (byte)((firstKeywords[previousQuery + i] >> 16) & 0xff);
				d1b = (byte)((firstKeywords[previousQuery + i] >> 8) & 0xff);
				d2b = (byte)((firstKeywords[previousQuery + i] >> 0) & 0xff);

				// Only the alpha is scaled by the mask. Because the colours are premultiplied by
				// that scaled alpha, the mask still reaches them.
				if (nextColor[parentGenerator + i] < 255)
				{
					das = ((byte)((das * nextColor[parentGenerator + i] + 0xff) >> 8));
				}

				if (0 == das)
					continue;

				// (c*a + 255) >> 8 never exceeds a, so each premultiplied colour stays at or below
				// the source alpha.
				p0b = (byte)((d0b * das + 0xff) >> 8);
				p1b = (byte)((d1b * das + 0xff) >> 8);
				p2b = (byte)((d2b * das + 0xff) >> 8);

				sas = (byte)((containerToken[lastUserData + i] >> 24) & 0xff);
				s0b = (byte)((containerToken[lastUserData + i] >> 16) & 0xff);
				s1b = (byte)((containerToken[lastUserData + i] >> 8) & 0xff);
				s2b = (byte)((containerToken[lastUserData + i] >> 0) & 0xff);

				// A transparent destination would make the blend formula drop the colour, so that
				// case is handled separately below.
				if (0 != sas)
				{
					// Premultiplies the destination colours by the destination alpha.
					t0b = (byte)((s0b * sas + 0xff) >> 8);
					t1b = (byte)((s1b * sas + 0xff) >> 8);
					t2b = (byte)((s2b * sas + 0xff) >> 8);

					tmp = (byte)(0xff - das);
					byte tmp2 = (byte)(0xff - sas);

					// The sum is bounded by 255*das + 255*sas - das*sas, at most 65025. Adding 255
					// and shifting gives at most 255, so the byte cast does not wrap.
					s0b = (byte)((p0b * t0b + p0b * tmp2 + t0b * tmp + 0xff) >> 8);
					s1b = (byte)((p1b * t1b + p1b * tmp2 + t1b * tmp + 0xff) >> 8);
					s2b = (byte)((p2b * t2b + p2b * tmp2 + t2b * tmp + 0xff) >> 8);
					// Alpha union: das=128 and sas=128 give 256 - 64 = 192.
					sas = (byte)(das + sas - ((das * sas + 0xff) >> 8));
				}
				else
				{
					// Over a transparent destination the unpremultiplied source colours are
					// copied, with the mask-scaled alpha.
					s0b = d0b;
					s1b = d1b;
					s2b = d2b;
					sas = das;
				}

				// The bytes do not overlap, so + acts as a bitwise OR.
				containerToken[lastUserData + i] = (int)((sas << 24) + (s0b << 16) + (s1b << 8) + s2b);
			}
		}

		/// <summary>
		/// The packed colour's channels are read once before the loop because they are never
		/// modified. The alpha is re-read per pixel because masking overwrites it.
		/// </summary>
		internal override void HidePackage(int[] containerToken, int lastUserData, int lockHeader, int firstKeywords, byte[] previousQuery,
			int nextColor)
		{
			byte das, s0b, s1b, s2b, sas;
			byte p0b, p1b, p2b, t0b, t1b, t2b;
			byte tmp;
			byte d0b = (byte)((firstKeywords >> 16) & 0xff);
			byte d1b = (byte)((firstKeywords >> 8) & 0xff);
			byte d2b = (byte)((firstKeywords >> 0) & 0xff);
			for (int i = 0; i < lockHeader; ++i)
			{
				if (0 == previousQuery[nextColor + i])
					continue;
				das = (byte)((firstKeywords >> 24) & 0xff);
				if (previousQuery[nextColor + i] < 255)
				{
					das = (byte)((das * previousQuery[nextColor + i] + 0xff) >> 8);
				}

				if (0 == das)
					continue;

				p0b = (byte)((d0b * das + 0xff) >> 8);
				p1b = (byte)((d1b * das + 0xff) >> 8);
				p2b = (byte)((d2b * das + 0xff) >> 8);

				sas = (byte)((containerToken[lastUserData + i] >> 24) & 0xff);
				s0b = (byte)((containerToken[lastUserData + i] >> 16) & 0xff);
				s1b = (byte)((containerToken[lastUserData + i] >> 8) & 0xff);
				s2b = (byte)((containerToken[lastUserData + i] >> 0) & 0xff);

				if (0 != sas)
				{
					t0b = (byte)((s0b * sas + 0xff) >> 8);
					t1b = (byte)((s1b * sas + 0xff) >> 8);
					t2b = (byte)((s2b * sas + 0xff) >> 8);

					tmp = (byte)(0xff - das);
					byte tmp2 = (byte)(0xff - sas);

					s0b = (byte)((p0b * t0b + p0b * tmp2 + t0b * tmp + 0xff) >> 8);
					s1b = (byte)((p1b * t1b + p1b * tmp2 + t1b * tmp + 0xff) >> 8);
					s2b = (byte)((p2b * t2b + p2b * tmp2 + t2b * tmp + 0xff) >> 8);
					sas = (byte)(das + sas - ((das * sas + 0xff) >> 8));
				}
				else
				{
					s0b = d0b;
					s1b = d1b;
					s2b = d2b;
					sas = das;
				}

				containerToken[lastUserData + i] = (int)((sas << 24) + (s0b << 16) + (s1b << 8) + s2b);
			}
		}

		/// <summary>
		/// Four bytes per pixel in both buffers: colours at +0..+2 and alpha at +3.
		/// </summary>
		internal override void HidePackage(byte[] containerToken, int lastUserData, int lockHeader, byte[] firstKeywords, int previousQuery,
			byte[] nextColor, int parentGenerator)
		{
			byte d0b, d1b, d2b, das, s0b, s1b, s2b, sas;
			byte p0b, p1b, p2b, t0b, t1b, t2b;
			byte tmp;
			for (int i = 0; i < lockHeader; ++i)
			{
				if (0 == nextColor[parentGenerator + i])
					continue;

				d0b = firstKeywords[previousQuery + 4 * i];
				d1b = firstKeywords[previousQuery + 4 * i + 1];
				d2b = firstKeywords[previousQuery + 4 * i + 2];
				das = firstKeywords[previousQuery + 4 * i + 3];

				if (nextColor[parentGenerator + i] < 255)
				{
					das = ((byte)((das * nextColor[parentGenerator + i] + 0xff) >> 8));
				}

				if (0 == das)
					continue;

				p0b = (byte)((d0b * das + 0xff) >> 8);
				p1b = (byte)((d1b * das + 0xff) >> 8);
				p2b = (byte)((d2b * das + 0xff) >> 8);

				s0b = containerToken[lastUserData + 4 * i];
				s1b = containerToken[lastUserData + 4 * i + 1];
				s2b = containerToken[lastUserData + 4 * i + 2];
				sas = containerToken[lastUserData + 4 * i + 3];

				if (0 != sas)
				{
					t0b = (byte)((s0b * sas + 0xff) >> 8);
					t1b = (byte)((s1b * sas + 0xff) >> 8);
					t2b = (byte)((s2b * sas + 0xff) >> 8);

					tmp = (byte)(0xff - das);
					byte tmp2 = (byte)(0xff - sas);

					s0b = (byte)((p0b * t0b + p0b * tmp2 + t0b * tmp + 0xff) >> 8);
					s1b = (byte)((p1b * t1b + p1b * tmp2 + t1b * tmp + 0xff) >> 8);
					s2b = (byte)((p2b * t2b + p2b * tmp2 + t2b * tmp + 0xff) >> 8);
					sas = (byte)(das + sas - ((das * sas + 0xff) >> 8));
				}
				else
				{
					s0b = d0b;
					s1b = d1b;
					s2b = d2b;
					sas = das;
				}

				containerToken[lastUserData + 4 * i] = s0b;
				containerToken[lastUserData + 4 * i + 1] = s1b;
				containerToken[lastUserData + 4 * i + 2] = s2b;
				containerToken[lastUserData + 4 * i + 3] = sas;
			}
		}

		/// <summary>
		/// Packed colour onto a 4-byte destination: bits 16..23 go to byte 0 and the alpha to byte
		/// 3.
		/// </summary>
		internal override void HidePackage(byte[] containerToken, int lastUserData, int lockHeader, int firstKeywords, byte[] previousQuery,
			int nextColor)
		{
			byte das, s0b, s1b, s2b, sas;
			byte p0b, p1b, p2b, t0b, t1b, t2b;
			byte tmp;
			byte d0b = (byte)((firstKeywords >> 16) & 0xff);
			byte d1b = (byte)((firstKeywords >> 8) & 0xff);
			byte d2b = (byte)((firstKeywords >> 0) & 0xff);
			for (int i = 0; i < lockHeader; ++i)
			{
				if (0 == previousQuery[nextColor + i])
					continue;
				das = (byte)((firstKeywords >> 24) & 0xff);
				if (previousQuery[nextColor + i] < 255)
				{
					das = (byte)((das * previousQuery[nextColor + i] + 0xff) >> 8);
				}

				if (0 == das)
					continue;

				p0b = (byte)((d0b * das + 0xff) >> 8);
				p1b = (byte)((d1b * das + 0xff) >> 8);
				p2b = (byte)((d2b * das + 0xff) >> 8);

				s0b = containerToken[lastUserData + 4 * i];
				s1b = containerToken[lastUserData + 4 * i + 1];
				s2b = containerToken[lastUserData + 4 * i + 2];
				sas = containerToken[lastUserData + 4 * i + 3];

				if (0 != sas)
				{
					t0b = (byte)((s0b * sas + 0xff) >> 8);
					t1b = (byte)((s1b * sas + 0xff) >> 8);
					t2b = (byte)((s2b * sas + 0xff) >> 8);

					tmp = (byte)(0xff - das);
					byte tmp2 = (byte)(0xff - sas);

					s0b = (byte)((p0b * t0b + p0b * tmp2 + t0b * tmp + 0xff) >> 8);
					s1b = (byte)((p1b * t1b + p1b * tmp2 + t1b * tmp + 0xff) >> 8);
					s2b = (byte)((p2b * t2b + p2b * tmp2 + t2b * tmp + 0xff) >> 8);
					sas = (byte)(das + sas - ((das * sas + 0xff) >> 8));
				}
				else
				{
					s0b = d0b;
					s1b = d1b;
					s2b = d2b;
					sas = das;
				}

				containerToken[lastUserData + 4 * i] = s0b;
				containerToken[lastUserData + 4 * i + 1] = s1b;
				containerToken[lastUserData + 4 * i + 2] = s2b;
				containerToken[lastUserData + 4 * i + 3] = sas;
			}
		}

		/// <summary>
		/// The destination has three bytes per pixel and is treated as opaque (das = 255). Here sas
		/// holds the masked source alpha, not the destination's.
		/// </summary>
		internal override void DisconnectPage(byte[] containerToken, int lastUserData, int lockHeader, byte[] firstKeywords, int previousQuery,
			byte[] nextColor, int parentGenerator)
		{
			byte das = 0xff;
			byte d0b, d1b, d2b, s0b, s1b, s2b, sas;
			byte tmp;
			for (int i = 0; i < lockHeader; ++i)
			{
				if (0 == nextColor[parentGenerator + i])
					continue;

				d0b = firstKeywords[previousQuery + 4 * i];
				d1b = firstKeywords[previousQuery + 4 * i + 1];
				d2b = firstKeywords[previousQuery + 4 * i + 2];
				sas = firstKeywords[previousQuery + 4 * i + 3];

				if (nextColor[parentGenerator + i] < 255)
				{
					sas = ((byte)((sas * nextColor[parentGenerator + i] + 0xff) >> 8));
				}

				if (0 == sas)
					continue;

				d0b = (byte)((d0b * sas + 0xff) >> 8);
				tmp = (byte)((d1b * sas + 0xff) >> 8);
				d1b = tmp;
				tmp = (byte)((d2b * sas + 0xff) >> 8);
				d2b = tmp;

				s0b = containerToken[lastUserData + 3 * i];
				s1b = containerToken[lastUserData + 3 * i + 1];
				s2b = containerToken[lastUserData + 3 * i + 2];

				tmp = s0b;
				s0b = tmp;
				tmp = s1b;
				s1b = tmp;
				tmp = s2b;
				s2b = tmp;

				// With das = 255, tmp2 is 0, so the result is (d*s + s*(255 - a) + 255) >> 8. A
				// fully opaque white source (d = 255, a = 255) gives s back unchanged.
				tmp = (byte)(0xff - sas);
				byte tmp2 = (byte)(0xff - das);

				s0b = (byte)((d0b * s0b + d0b* tmp2 + s0b* tmp + 0xff) >> 8);
				s1b = (byte)((d1b * s1b + d1b* tmp2 + s1b* tmp + 0xff) >> 8);
				s2b = (byte)((d2b * s2b + d2b* tmp2 + s2b* tmp + 0xff) >> 8);

				containerToken[lastUserData + 3 * i] = s0b;
				containerToken[lastUserData + 3 * i + 1] = s1b;
				containerToken[lastUserData + 3 * i + 2] = s2b;
			}
		}

		/// <summary>
		/// Solid-colour variant for the 3-byte opaque destination; d1b, d2b and d5b hold the
		/// premultiplied colours.
		/// </summary>
		internal override void DisconnectPage(byte[] containerToken, int lastUserData, int lockHeader, int firstKeywords, byte[] previousQuery,
			int nextColor)
		{
			byte das = 0xff;
			byte d1b, d2b, d5b, sas, s0b, s1b, s2b;
			byte tmp;
			byte d0b = (byte)((firstKeywords >> 16) & 0xff);
			byte d3b = (byte)((firstKeywords >> 8) & 0xff);
			byte d4b = (byte)((firstKeywords >> 0) & 0xff);
			for (int i = 0; i < lockHeader; ++i)
			{
				if (0 == previousQuery[nextColor + i])
					continue;
				sas = (byte)((firstKeywords >> 24) & 0xff);
				if (previousQuery[nextColor + i] < 255)
				{
					sas = (byte)((sas * previousQuery[nextColor + i] + 0xff) >> 8);
				}

				if (0 == sas)
					continue;

				d1b = (byte)((d0b * sas + 0xff) >> 8);
				tmp = (byte)((d3b * sas + 0xff) >> 8);
				d2b = tmp;
				tmp = (byte)((d4b * sas + 0xff) >> 8);
				d5b = tmp;

				s0b = containerToken[lastUserData + 3 * i];
				s1b = containerToken[lastUserData + 3 * i + 1];
				s2b = containerToken[lastUserData + 3 * i + 2];

				tmp = s0b;
				s0b = tmp;
				tmp = s1b;
				s1b = tmp;
				tmp = s2b;
				s2b = tmp;

				tmp = (byte)(0xff - sas);
				byte tmp2 = (byte)(0xff - das);

				s0b = (byte)((d1b * s0b + d1b* tmp2 + s0b* tmp + 0xff) >> 8);
				s1b = (byte)((d2b * s1b + d2b* tmp2 + s1b* tmp + 0xff) >> 8);
				s2b = (byte)((d5b * s2b + d5b* tmp2 + s2b* tmp + 0xff) >> 8);

				containerToken[lastUserData + 3 * i] = s0b;
				containerToken[lastUserData + 3 * i + 1] = s1b;
				containerToken[lastUserData + 3 * i + 2] = s2b;
			}
		}

		/// <summary>
		/// The source has two bytes per pixel (value, alpha). The destination has one opaque byte
		/// per pixel, so tmp2 is 0 as in the 3-byte case.
		/// </summary>
		internal override void CopyClient(byte[] containerToken, int lastUserData, int lockHeader, byte[] firstKeywords, int previousQuery,
			byte[] nextColor, int parentGenerator)
		{
			byte das = 0xff;
			byte d0b, d3b, s0b;
			byte tmp;
			for (int i = 0; i < lockHeader; ++i)
			{
				if (0 == nextColor[parentGenerator + i])
					continue;

				d0b = firstKeywords[previousQuery + 2 * i];
				d3b = firstKeywords[previousQuery + 2 * i + 1];

				if (nextColor[parentGenerator + i] < 255)
				{
					d3b = ((byte)((d3b * nextColor[parentGenerator + i] + 0xff) >> 8));
				}

				if (0 == d3b)
					continue;

				tmp = (byte)((d0b * d3b + 0xff) >> 8);
				d0b = tmp;

				s0b = (byte)((containerToken[lastUserData + i]) & 0xff);
				tmp = s0b;
				s0b = tmp;

				tmp = (byte)(0xff - d3b);
				byte tmp2 = (byte)(0xff - das);

				s0b = (byte)((d0b * s0b + d0b* tmp2 + s0b* tmp + 0xff) >> 8);

				containerToken[lastUserData + i] = s0b;
			}
		}

		/// <summary>
		/// The packed colour gives its value in bits 0..7 and its alpha in bits 8..15; only the
		/// alpha is re-read per pixel.
		/// </summary>
		internal override void CopyClient(byte[] containerToken, int lastUserData, int lockHeader, int firstKeywords, byte[] previousQuery,
			int nextColor)
		{
			byte tmp;
			byte das = 0xff;
			byte d1b, d3b, s0b;
			byte d2b = (byte)((firstKeywords >> 0) & 0xff);
			for (int i = 0; i < lockHeader; ++i)
			{
				if (0 == previousQuery[nextColor + i])
					continue;
				d1b = (byte)((firstKeywords >> 8) & 0xff);
				if (previousQuery[nextColor + i] < 255)
				{
					d1b = (byte)((d1b * previousQuery[nextColor + i] + 0xff) >> 8);
				}

				if (0 == d1b)
					continue;

				tmp = (byte)((d2b * d1b + 0xff) >> 8);
				d3b = tmp;

				s0b = (byte)((containerToken[lastUserData + i]) & 0xff);
				tmp = s0b;
				s0b = tmp;

				tmp = (byte)(0xff - d1b);
				byte tmp2 = (byte)(0xff - das);

				s0b = (byte)((d3b * s0b + d3b* tmp2 + s0b* tmp + 0xff) >> 8);

				containerToken[lastUserData + i] = s0b;
			}
		}

		/// <summary>
		/// The destination holds two bytes per pixel (value, alpha), and the source uses the same
		/// 2-byte layout. There is no separate branch for a transparent destination; the formula is
		/// applied to every pixel.
		/// </summary>
		internal override void ChangeAssistant(byte[] containerToken, int lastUserData, int lockHeader, byte[] firstKeywords, int previousQuery,
			byte[] nextColor, int parentGenerator)
		{
			byte d0b, d3b, s0b, sas, sas1;
			byte tmp;
			for (int i = 0; i < lockHeader; ++i)
			{
				if (0 == nextColor[parentGenerator + i])
					continue;

				d0b = firstKeywords[previousQuery + 2 * i];
				d3b = firstKeywords[previousQuery + 2 * i + 1];

				if (nextColor[parentGenerator + i] < 255)
				{
					d3b = ((byte)((d3b * nextColor[parentGenerator + i] + 0xff) >> 8));
				}

				if (0 == d3b)
					continue;

				tmp = (byte)((d0b * d3b + 0xff) >> 8);
				d0b = tmp;

				s0b = (byte)((containerToken[lastUserData + 2 * i]) & 0xff);
				sas = (byte)((containerToken[lastUserData + 2 * i + 1]) & 0xff);
				tmp = s0b;
				s0b = tmp;

				tmp = (byte)(0xff - d3b);
				byte tmp2 = (byte)(0xff - sas);

				// The destination value is used as stored, without premultiplying it by sas.
				s0b = (byte)((d0b * s0b + d0b* tmp2 + s0b* tmp + 0xff) >> 8);

				// d3b + sas - d3b*sas/255 is the alpha union, split over two steps.
				sas1 = (byte)((d3b * sas + 0xff) >> 8);
				sas = (byte)(d3b + sas - sas1);

				containerToken[lastUserData + 2 * i] = s0b;
				containerToken[lastUserData + 2 * i + 1] = sas;
			}
		}

		/// <summary>
		/// Solid-colour variant of the 2-byte blend. The value is hoisted before the loop, and the
		/// alpha is re-read per pixel because masking overwrites it.
		/// </summary>
		internal override void ChangeAssistant(byte[] containerToken, int lastUserData, int lockHeader, int firstKeywords, byte[] previousQuery,
			int nextColor)
		{
			byte tmp;
			byte d1b, d3b, s0b, sas;
			byte d2b = (byte)((firstKeywords >> 0) & 0xff);
			for (int i = 0; i < lockHeader; ++i)
			{
				if (0 == previousQuery[nextColor + i])
					continue;
				d1b = (byte)((firstKeywords >> 8) & 0xff);
				if (previousQuery[nextColor + i] < 255)
				{
					d1b = (byte)((d1b * previousQuery[nextColor + i] + 0xff) >> 8);
				}

				if (0 == d1b)
					continue;

				tmp = (byte)((d2b * d1b + 0xff) >> 8);
				d3b = tmp;

				s0b = (byte)((containerToken[lastUserData + 2 * i]) & 0xff);
				sas = (byte)((containerToken[lastUserData + 2 * i + 1]) & 0xff);

				tmp = s0b;
				s0b = tmp;

				tmp = (byte)(0xff - d1b);
				byte tmp2 = (byte)(0xff - sas);

				s0b = (byte)((d3b * s0b + d3b* tmp2 + s0b* tmp + 0xff) >> 8);

				// Alpha union, the same as the split form in the array overload.
				sas = (byte)(d1b + sas - ((d1b * sas + 0xff) >> 8));

				containerToken[lastUserData + 2 * i] = s0b;
				containerToken[lastUserData + 2 * i + 1] = sas;
			}
		}
	}
}
