/*
 * Composites source pixels onto a destination buffer with the screen formula a + b - a*b/255, one
 * pixel per loop step. Each overload takes a destination, a start offset, a pixel count and a
 * per-pixel mask byte array. The source is either a second pixel buffer or one packed colour that
 * is used for every pixel. For each pixel the mask is applied first, then the source alpha
 * premultiplies the source colours. The result is then screened against the destination. The
 * overloads differ only in pixel layout: packed ints, 4-byte, 3-byte or 1-byte destinations, and
 * 4-byte or 2-byte sources.
 */
using MivaFen.Core.Cos;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Android
{
	internal class AspectTable : NodeEventArgs
	{
		public AspectTable()
			: base()
		{
		}

		/// <summary>
		/// Both buffers hold one packed int per pixel, alpha in bits 24..31 and the three colours
		/// below it. Pixel i is read at lastUserData + i and previousQuery + i, with its mask byte
		/// at parentGenerator + i. The destination is overwritten in place, so the source and
		/// destination regions must be different pixels.
		/// </summary>
		internal override void HidePackage(int[] containerToken, int lastUserData, int lockHeader, int[] firstKeywords, int previousQuery,
			byte[] nextColor, int parentGenerator)
		{
			for (int i = 0; i < lockHeader; ++i)
			{
				// A zero mask byte leaves the destination pixel exactly as it was.
				if (0 == nextColor[parentGenerator + i])
					continue;

				byte d1w = (byte)((firstKeywords[previousQuery + i] >> 24) & 0xff);
				byte d2w = (byte)((firstKeywords[previousQuery + i] >> 16) & 0xff);
				byte d3w = (byte)((firstKeywords[previousQuery + i] >> 8) & 0xff);
				byte d4w = (byte)((firstKeywords[previousQuery + i] >> 0) & 0xff);

				// Scaling uses (x*m + 255) >> 8 as an approximation of x*m/255, e.g. x=200, m=128
				// gives 25855 >> 8 = 100. The branch is skipped at 255, where the scaled value
				// would equal x anyway.
				if (nextColor[parentGenerator + i] < 255)
				{
					d2w = ((byte)((d2w * nextColor[parentGenerator + i] + 0xff) >> 8));
					d3w = ((byte)((d3w * nextColor[parentGenerator + i] + 0xff) >> 8));
					d4w = ((byte)((d4w * nextColor[parentGenerator + i] + 0xff) >> 8));
					d1w = ((byte)((d1w * nextColor[parentGenerator + i] + 0xff) >> 8));
				}

				// A fully transparent source after masking changes nothing, so the pixel is
				// skipped before any destination read.
				if (0 == d1w)
					continue;

				// Premultiplies the source colours by its masked alpha; (255*255 + 255) >> 8 =
				// 255, so full values stay full.
				d2w = (byte)((d2w * d1w + 0xff) >> 8);
				d3w = (byte)((d3w * d1w + 0xff) >> 8);
				d4w = (byte)((d4w * d1w + 0xff) >> 8);

				// The destination is unpacked with the same bit layout as the source.
				byte s1w = (byte)((containerToken[lastUserData + i] >> 24) & 0xff);
				byte s2w = (byte)((containerToken[lastUserData + i] >> 16) & 0xff);
				byte s3w = (byte)((containerToken[lastUserData + i] >> 8) & 0xff);
				byte s4w = (byte)((containerToken[lastUserData + i] >> 0) & 0xff);

				// Premultiplies the destination colours by the destination alpha before screening.
				byte tmp = (byte)((s2w * s1w + 0xff) >> 8);
				byte tmp2 = (byte)((s3w * s1w + 0xff) >> 8);
				byte tmp3 = (byte)((s4w * s1w + 0xff) >> 8);
				// Screen per channel: 128 and 128 give 128 + 128 - (16639 >> 8) = 192. The result
				// is never above 255, so the byte cast keeps it intact.
				s2w = (byte)(d2w + tmp - ((d2w * tmp + 0xff) >> 8));
				s3w = (byte)(d3w + tmp2 - ((d3w * tmp2 + 0xff) >> 8));
				s4w = (byte)(d4w + tmp3 - ((d4w * tmp3 + 0xff) >> 8));
				// The alpha uses the same formula, so the result is at least as opaque as either
				// input.
				s1w = (byte)(d1w + s1w - ((d1w * s1w + 0xff) >> 8));

				// The shifted bytes do not overlap, so + acts as a bitwise OR. An alpha of 128 or
				// more makes the int negative, but the bit pattern is what later reads use.
				containerToken[lastUserData + i] = (int)((s1w << 24) + (s2w << 16) + (s3w << 8) + s4w);
			}
		}

		/// <summary>
		/// Same blend with one packed colour for every pixel. The mask array starts at nextColor.
		/// </summary>
		internal override void HidePackage(int[] containerToken, int lastUserData, int lockHeader, int firstKeywords, byte[] previousQuery,
			int nextColor)
		{
			for (int i = 0; i < lockHeader; ++i)
			{
				if (0 == previousQuery[nextColor + i])
					continue;
				// The colour is unpacked again on each pixel because the mask scaling on the next
				// lines overwrites these locals.
				byte d1b = (byte)((firstKeywords >> 24) & 0xff);
				byte d2b = (byte)((firstKeywords >> 16) & 0xff);
				byte d3b = (byte)((firstKeywords >> 8) & 0xff);
				byte d4b = (byte)((firstKeywords >> 0) & 0xff);
				if (previousQuery[nextColor + i] < 255)
				{
					d2b = (byte)((d2b * previousQuery[nextColor + i] + 0xff) >> 8);
					d3b = (byte)((d3b * previousQuery[nextColor + i] + 0xff) >> 8);
					d4b = (byte)((d4b * previousQuery[nextColor + i] + 0xff) >> 8);
					d1b = (byte)((d1b * previousQuery[nextColor + i] + 0xff) >> 8);
				}

				if (0 == d1b)
					continue;

				d2b = (byte)((d2b * d1b + 0xff) >> 8);
				d3b = (byte)((d3b * d1b + 0xff) >> 8);
				d4b = (byte)((d4b * d1b + 0xff) >> 8);

				byte s1b = (byte)((containerToken[lastUserData + i] >> 24) & 0xff);
				byte s2b = (byte)((containerToken[lastUserData + i] >> 16) & 0xff);
				byte s3b = (byte)((containerToken[lastUserData + i] >> 8) & 0xff);
				byte s4b = (byte)((containerToken[lastUserData + i] >> 0) & 0xff);

				byte tmp = (byte)((s2b * s1b + 0xff) >> 8);
				byte tmp2 = (byte)((s3b * s1b + 0xff) >> 8);
				byte tmp3 = (byte)((s4b * s1b + 0xff) >> 8);
				s2b = (byte)(d2b + tmp - ((d2b * tmp + 0xff) >> 8));
				s3b = (byte)(d3b + tmp2 - ((d3b * tmp2 + 0xff) >> 8));
				s4b = (byte)(d4b + tmp3 - ((d4b * tmp3 + 0xff) >> 8));
				s1b = (byte)(d1b + s1b - ((d1b * s1b + 0xff) >> 8));

				containerToken[lastUserData + i] = (int)((s1b << 24) + (s2b << 16) + (s3b << 8) + s4b);
			}
		}

		/// <summary>
		/// Byte buffers with four bytes per pixel: colours at +0..+2 and alpha at +3. Offsets are
		/// in bytes, while the mask is indexed by pixel.
		/// </summary>
		internal override void HidePackage(byte[] containerToken, int lastUserData, int lockHeader, byte[] firstKeywords, int previousQuery,
			byte[] nextColor, int parentGenerator)
		{
			for (int i = 0; i < lockHeader; ++i)
			{
				if (0 == nextColor[parentGenerator + i])
					continue;

				byte d2w = firstKeywords[previousQuery + 4 * i];
				byte d3w = firstKeywords[previousQuery + 4 * i + 1];
				byte d4w = firstKeywords[previousQuery + 4 * i + 2];
				byte d1w = firstKeywords[previousQuery + 4 * i + 3];

				if (nextColor[parentGenerator + i] < 255)
				{
					d2w = ((byte)((d2w * nextColor[parentGenerator + i] + 0xff) >> 8));
					d3w = ((byte)((d3w * nextColor[parentGenerator + i] + 0xff) >> 8));
					d4w = ((byte)((d4w * nextColor[parentGenerator + i] + 0xff) >> 8));
					d1w = ((byte)((d1w * nextColor[parentGenerator + i] + 0xff) >> 8));
				}

				if (0 == d1w)
					continue;

				d2w = (byte)((d2w * d1w + 0xff) >> 8);
				d3w = (byte)((d3w * d1w + 0xff) >> 8);
				d4w = (byte)((d4w * d1w + 0xff) >> 8);

				// The destination uses the same byte order as the source, alpha last.
				byte s2w = containerToken[lastUserData + 4 * i];
				byte s3w = containerToken[lastUserData + 4 * i + 1];
				byte s4w = containerToken[lastUserData + 4 * i + 2];
				byte s1w = containerToken[lastUserData + 4 * i + 3];

				byte tmp = (byte)((s2w * s1w + 0xff) >> 8);
				byte tmp2 = (byte)((s3w * s1w + 0xff) >> 8);
				byte tmp3 = (byte)((s4w * s1w + 0xff) >> 8);
				s2w = (byte)(d2w + tmp - ((d2w * tmp + 0xff) >> 8));
				s3w = (byte)(d3w + tmp2 - ((d3w * tmp2 + 0xff) >> 8));
				s4w = (byte)(d4w + tmp3 - ((d4w * tmp3 + 0xff) >> 8));
				s1w = (byte)(d1w + s1w - ((d1w * s1w + 0xff) >> 8));

				containerToken[lastUserData + 4 * i] = s2w;
				containerToken[lastUserData + 4 * i + 1] = s3w;
				containerToken[lastUserData + 4 * i + 2] = s4w;
				containerToken[lastUserData + 4 * i + 3] = s1w;
			}
		}

		/// <summary>
		/// The packed colour is spread into the 4-byte layout: bits 16..23 go to byte 0 and bits
		/// 24..31 to byte 3.
		/// </summary>
		internal override void HidePackage(byte[] containerToken, int lastUserData, int lockHeader, int firstKeywords, byte[] previousQuery,
			int nextColor)
		{
			for (int i = 0; i < lockHeader; ++i)
			{
				if (0 == previousQuery[nextColor + i])
					continue;
				byte d1b = (byte)((firstKeywords >> 24) & 0xff);
				byte d2b = (byte)((firstKeywords >> 16) & 0xff);
				byte d3b = (byte)((firstKeywords >> 8) & 0xff);
				byte d4b = (byte)((firstKeywords >> 0) & 0xff);
				if (previousQuery[nextColor + i] < 255)
				{
					d2b = (byte)((d2b * previousQuery[nextColor + i] + 0xff) >> 8);
					d3b = (byte)((d3b * previousQuery[nextColor + i] + 0xff) >> 8);
					d4b = (byte)((d4b * previousQuery[nextColor + i] + 0xff) >> 8);
					d1b = (byte)((d1b * previousQuery[nextColor + i] + 0xff) >> 8);
				}

				if (0 == d1b)
					continue;

				d2b = (byte)((d2b * d1b + 0xff) >> 8);
				d3b = (byte)((d3b * d1b + 0xff) >> 8);
				d4b = (byte)((d4b * d1b + 0xff) >> 8);

				byte s2b = containerToken[lastUserData + 4 * i];
				byte s3b = containerToken[lastUserData + 4 * i + 1];
				byte s4b = containerToken[lastUserData + 4 * i + 2];
				byte s1b = containerToken[lastUserData + 4 * i + 3];

				byte tmp = (byte)((s2b * s1b + 0xff) >> 8);
				byte tmp2 = (byte)((s3b * s1b + 0xff) >> 8);
				byte tmp3 = (byte)((s4b * s1b + 0xff) >> 8);
				s2b = (byte)(d2b + tmp - ((d2b * tmp + 0xff) >> 8));
				s3b = (byte)(d3b + tmp2 - ((d3b * tmp2 + 0xff) >> 8));
				s4b = (byte)(d4b + tmp3 - ((d4b * tmp3 + 0xff) >> 8));
				s1b = (byte)(d1b + s1b - ((d1b * s1b + 0xff) >> 8));

				containerToken[lastUserData + 4 * i] = s2b;
				containerToken[lastUserData + 4 * i + 1] = s3b;
				containerToken[lastUserData + 4 * i + 2] = s4b;
				containerToken[lastUserData + 4 * i + 3] = s1b;
			}
		}

		/// <summary>
		/// The destination has three colour bytes per pixel and no alpha; das = 255 treats it as
		/// opaque. The source keeps the 4-byte layout, and no alpha byte is written back.
		/// </summary>
		internal override void DisconnectPage(byte[] containerToken, int lastUserData, int lockHeader, byte[] firstKeywords, int previousQuery,
			byte[] nextColor, int parentGenerator)
		{
			byte das = 0xff;
			for (int i = 0; i < lockHeader; ++i)
			{
				if (0 == nextColor[parentGenerator + i])
					continue;

				byte d2w = firstKeywords[previousQuery + 4 * i];
				byte d3w = firstKeywords[previousQuery + 4 * i + 1];
				byte d4w = firstKeywords[previousQuery + 4 * i + 2];
				byte d1w = firstKeywords[previousQuery + 4 * i + 3];

				if (nextColor[parentGenerator + i] < 255)
				{
					d2w = ((byte)((d2w * nextColor[parentGenerator + i] + 0xff) >> 8));
					d3w = ((byte)((d3w * nextColor[parentGenerator + i] + 0xff) >> 8));
					d4w = ((byte)((d4w * nextColor[parentGenerator + i] + 0xff) >> 8));
					d1w = ((byte)((d1w * nextColor[parentGenerator + i] + 0xff) >> 8));
				}

				if (0 == d1w)
					continue;
				d2w = (byte)((d2w * d1w + 0xff) >> 8);
				d3w = (byte)((d3w * d1w + 0xff) >> 8);
				d4w = (byte)((d4w * d1w + 0xff) >> 8);

				byte s2w = containerToken[lastUserData + 3 * i];
				byte s3w = containerToken[lastUserData + 3 * i + 1];
				byte s4w = containerToken[lastUserData + 3 * i + 2];

				// With das = 255 this returns s unchanged for every byte: 255*(s+1) >> 8 is s,
				// e.g. s=128 gives 32895 >> 8 = 128.
				byte tmp = (byte)((s2w * das + 0xff) >> 8);
				byte tmp2 = (byte)((s3w * das + 0xff) >> 8);
				byte tmp3 = (byte)((s4w * das + 0xff) >> 8);
				s2w = (byte)(d2w + tmp - ((d2w * tmp + 0xff) >> 8));
				s3w = (byte)(d3w + tmp2 - ((d3w * tmp2 + 0xff) >> 8));
				s4w = (byte)(d4w + tmp3 - ((d4w * tmp3 + 0xff) >> 8));

				containerToken[lastUserData + 3 * i] = s2w;
				containerToken[lastUserData + 3 * i + 1] = s3w;
				containerToken[lastUserData + 3 * i + 2] = s4w;
			}
		}

		/// <summary>
		/// Solid-colour variant for the 3-byte opaque destination.
		/// </summary>
		internal override void DisconnectPage(byte[] containerToken, int lastUserData, int lockHeader, int firstKeywords, byte[] previousQuery,
			int nextColor)
		{
			byte das = 0xff;
			for (int i = 0; i < lockHeader; ++i)
			{
				if (0 == previousQuery[nextColor + i])
					continue;
				byte d1b = (byte)((firstKeywords >> 24) & 0xff);
				byte d2b = (byte)((firstKeywords >> 16) & 0xff);
				byte d3b = (byte)((firstKeywords >> 8) & 0xff);
				byte d4b = (byte)((firstKeywords >> 0) & 0xff);
				if (previousQuery[nextColor + i] < 255)
				{
					d2b = (byte)((d2b * previousQuery[nextColor + i] + 0xff) >> 8);
					d3b = (byte)((d3b * previousQuery[nextColor + i] + 0xff) >> 8);
					d4b = (byte)((d4b * previousQuery[nextColor + i] + 0xff) >> 8);
					d1b = (byte)((d1b * previousQuery[nextColor + i] + 0xff) >> 8);
				}

				if (0 == d1b)
					continue;

				d2b = (byte)((d2b * d1b + 0xff) >> 8);
				d3b = (byte)((d3b * d1b + 0xff) >> 8);
				d4b = (byte)((d4b * d1b + 0xff) >> 8);

				byte s2b = containerToken[lastUserData + 3 * i];
				byte s3b = containerToken[lastUserData + 3 * i + 1];
				byte s4b = containerToken[lastUserData + 3 * i + 2];

				byte tmp = (byte)((s2b * das + 0xff) >> 8);
				byte tmp2 = (byte)((s3b * das + 0xff) >> 8);
				byte tmp3 = (byte)((s4b * das + 0xff) >> 8);
				s2b = (byte)(d2b + tmp - ((d2b * tmp + 0xff) >> 8));
				s3b = (byte)(d3b + tmp2 - ((d3b * tmp2 + 0xff) >> 8));
				s4b = (byte)(d4b + tmp3 - ((d4b * tmp3 + 0xff) >> 8));

				containerToken[lastUserData + 3 * i] = s2b;
				containerToken[lastUserData + 3 * i + 1] = s3b;
				containerToken[lastUserData + 3 * i + 2] = s4b;
			}
		}

		/// <summary>
		/// The source has two bytes per pixel (value, then alpha) at previousQuery + 2*i. The
		/// destination has one byte per pixel, treated as opaque.
		/// </summary>
		internal override void CopyClient(byte[] containerToken, int lastUserData, int lockHeader, byte[] firstKeywords, int previousQuery,
			byte[] nextColor, int parentGenerator)
		{
			byte das = 0xff;
			for (int i = 0; i < lockHeader; ++i)
			{
				if (0 == nextColor[parentGenerator + i])
					continue;

				byte d0b = firstKeywords[previousQuery + 2 * i];
				byte d3b = firstKeywords[previousQuery + 2 * i + 1];

				if (nextColor[parentGenerator + i] < 255)
				{
					d0b = ((byte)((d0b * nextColor[parentGenerator + i] + 0xff) >> 8));
					d3b = ((byte)((d3b * nextColor[parentGenerator + i] + 0xff) >> 8));
				}

				if (0 == d3b)
					continue;

				d0b = (byte)((d0b * d3b + 0xff) >> 8);

				// The & 0xff has no effect on a byte; the value is taken as it is stored.
				byte s0b = (byte)((containerToken[lastUserData + i]) & 0xff);
				byte tmp = (byte)((s0b * das + 0xff) >> 8);
				s0b = tmp;
				s0b = (byte)(d0b + s0b - ((d0b * s0b + 0xff) >> 8));

				containerToken[lastUserData + i] = s0b;
			}
		}

		/// <summary>
		/// Only bits 0..7 (value) and 8..15 (alpha) of the packed colour are read; higher bits are
		/// ignored.
		/// </summary>
		internal override void CopyClient(byte[] containerToken, int lastUserData, int lockHeader, int firstKeywords, byte[] previousQuery,
			int nextColor)
		{
			byte das = 0xff;
			for (int i = 0; i < lockHeader; ++i)
			{
				if (0 == previousQuery[nextColor + i])
					continue;
				byte d1b = (byte)((firstKeywords >> 8) & 0xff);
				byte d2b = (byte)((firstKeywords >> 0) & 0xff);
				if (previousQuery[nextColor + i] < 255)
				{
					d2b = (byte)((d2b * previousQuery[nextColor + i] + 0xff) >> 8);
					d1b = (byte)((d1b * previousQuery[nextColor + i] + 0xff) >> 8);
				}

				if (0 == d1b)
					continue;

				// Premultiplies the value by the masked alpha, the same as in the 2-byte-source
				// overload.
				byte tmp = (byte)((d2b * d1b + 0xff) >> 8);
				d2b = tmp;

				byte s0b = (byte)((containerToken[lastUserData + i]) & 0xff);
				tmp = (byte)((s0b * das + 0xff) >> 8);
				s0b = tmp;
				s0b = (byte)(d2b + s0b - ((d2b * s0b + 0xff) >> 8));

				containerToken[lastUserData + i] = s0b;
			}
		}
	}
}
