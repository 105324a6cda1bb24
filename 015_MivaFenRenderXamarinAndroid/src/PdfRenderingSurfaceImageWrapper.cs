/*
 * Exposes the bytes of a rendering surface's Bitmap as read-only streams, with one class for each
 * pixel format. Each Read copies from the current position, stops at the stream length and then
 * advances the position. The RGB and RGBA variants reverse the byte order inside each 3-byte
 * group, and the RGBA variant also writes 255 as every fourth output byte. The length, position
 * and surface are inherited fields. RenderingSurfaceStream declares such fields and pairs them
 * with the Position and Seek rules that decide where the next Read starts.
 */
using System;
using System.IO;
using MivaFen;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	// PDF Stream wraping PdfRenderingSurface pixel data
	internal class RgbSurfaceStream : TemplateTree
	{
		internal RgbSurfaceStream(PdfBgrByteRenderingSurface surface) : base(surface)
		{
			// The length is three bytes for each unit of url times queryToken, so url 4 and
			// queryToken 2 give 24 bytes.
			streamLength = surface.url * surface.queryToken * 3;
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			// A zero length, or a position already at the end, returns 0, which is the usual
			// end-of-stream result for Read.
			if (streamLength == 0 || streamPosition == streamLength)
			{
				return 0;
			}

			// Reads never pass the end: with 10 bytes left and a count of 64, length is 10.
			int length = (int)Math.Min(streamLength - streamPosition, count);

			PdfBgrByteRenderingSurface surface = renderingSurface as PdfBgrByteRenderingSurface;

			Array.Copy(surface.Bitmap, (int)streamPosition, buffer, offset, length);

			byte val = 0;

			// bgr to rgb
			for (int i = offset; i < offset + length; i++)
			{
				// p is the source index for output byte i. The expression p - p % 3 + 2 - p % 3
				// mirrors that index inside its 3-byte group, so p values 3, 4 and 5 read Bitmap
				// 5, 4 and 3. This swaps the first and third bytes and keeps the middle one.
				int p = (int)streamPosition + i - offset;
				val = surface.Bitmap[p - p % 3 + 2 - p % 3];
				buffer[i] = val;
			}

			streamPosition += length;

			return length;
		}
	}

	internal class RgbaSurfaceStream : PathLayout
	{
		internal RgbaSurfaceStream(PdfBgrByteRenderingSurface surface) : base(surface)
		{
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			if (streamLength == 0 || streamPosition == streamLength)
			{
				return 0;
			}

			int length = (int)Math.Min(streamLength - streamPosition, count);

			count = length;

			PdfBgrByteRenderingSurface surface = renderingSurface as PdfBgrByteRenderingSurface;

			// Finds the first source byte of the pixel that holds streamPosition. Every 4 output
			// bytes map to 3 source bytes, so position 9 gives surfacePos 6.
			int surfacePos = (int)(streamPosition / 4) * 3;

			// Writes one byte per step, so a count that is not a multiple of 4 writes exactly
			// the requested bytes.
			while (count > 0)
			{
				// c is the byte's slot within its 4-byte output pixel, counted from the absolute
				// position. A read that starts in the middle of a pixel, for example at position
				// 5, therefore begins at slot 1.
				int c = (int)((streamPosition + length - count) % 4);
				// Slots 0 to 2 take bytes 2, 1 and 0 of the source group, and slot 3 always gets
				// 255.
				buffer[offset] = c == 3 ? (byte)255 : surface.Bitmap[surfacePos + 2 - c];
				if (c == 3)
				{
					// The source index moves to the next 3-byte group only after slot 3 is
					// written.
					surfacePos += 3;
				}
				count--;
				offset++;
			}

			streamPosition += length;

			return length;
		}
	}

	internal class BlackWhiteSurfaceStream : TemplateTree
	{
		internal BlackWhiteSurfaceStream(PdfBlackWhiteByteRenderingSurface surface) : base(surface)
		{
			// url is rounded up to whole bytes before the multiply: url 10 gives 17 / 8 = 2, which
			// is then multiplied by queryToken.
			streamLength = ((surface.url + 7) / 8) * surface.queryToken;
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			if (streamLength == 0 || streamPosition == streamLength)
			{
				return 0;
			}

			int length = (int)Math.Min(streamLength - streamPosition, count);

			PdfBlackWhiteByteRenderingSurface surface = renderingSurface as PdfBlackWhiteByteRenderingSurface;

			Array.Copy(surface.Bitmap, (int)streamPosition, buffer, offset, length);

			streamPosition += length;

			return length;
		}
	}

	internal class GrayscaleSurfaceStream : TemplateTree
	{
		internal GrayscaleSurfaceStream(PdfGrayscaleByteRenderingSurface surface) : base(surface)
		{
			// One byte for each unit of url times queryToken.
			streamLength = surface.url * surface.queryToken;
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			if (streamLength == 0 || streamPosition == streamLength)
			{
				return 0;
			}

			int length = (int)Math.Min(streamLength - streamPosition, count);

			PdfGrayscaleByteRenderingSurface surface = renderingSurface as PdfGrayscaleByteRenderingSurface;

			Array.Copy(surface.Bitmap, (int)streamPosition, buffer, offset, length);

			streamPosition += length;

			return length;
		}
	}

	/// <summary>
	/// Base class for a read-only stream over a rendering surface. streamLength stays 0 unless a
	/// subclass sets it, and a zero length also blocks assignments to Position.
	/// </summary>
	internal abstract class RenderingSurfaceStream : PdfStream
	{
		protected PdfRenderingSurface renderingSurface;
		protected long streamLength, streamPosition;

		internal RenderingSurfaceStream(PdfRenderingSurface surface)
		{
			renderingSurface = surface;
			streamPosition = 0L;
		}

		public override long Length
		{
			get
			{
				return streamLength;
			}
		}

		public override long Position
		{
			get
			{
				return streamPosition;
			}
			set
			{
				// With a zero length, assignments are ignored. Otherwise values above streamLength
				// are clamped to it, while negative values are stored as given; only Seek raises
				// them to 0.
				if (streamLength > 0L)
				{
					streamPosition = value > streamLength ? streamLength : value;
				}
			}
		}

		public override bool CanRead
		{
			get { return true; }
		}

		public override bool CanWrite
		{
			get { return false; }
		}

		public override bool CanSeek
		{
			get { return true; }
		}

		/// <summary>
		/// Returns -1 at every position, so reading byte by byte yields no data and only Read
		/// returns bytes.
		/// </summary>
		public override int ReadByte()
		{
			return -1;
		}

		/// <summary>
		/// Write, WriteByte, SetLength and Flush all do nothing, which matches CanWrite returning
		/// false.
		/// </summary>
		public override void Write(byte[] buffer, int offset, int count)
		{
		}

		public override void WriteByte(byte value)
		{
		}

		public override void SetLength(long value)
		{
		}

		public override void Flush()
		{
		}

		/// <summary>
		/// After the move the position is always clamped to the range 0 to streamLength; with
		/// SeekOrigin.End a negative offset moves back from the end.
		/// </summary>
		public override long Seek(long offset, SeekOrigin origin)
		{
			switch (origin)
			{
				case SeekOrigin.Begin:
					streamPosition = offset;
					break;
				case SeekOrigin.Current:
					streamPosition += offset;
					break;
				case SeekOrigin.End:
					streamPosition = streamLength + offset;
					break;
			}

			// Example with streamLength 100: from position 90, Current +30 gives 120, which is
			// clamped to 100. End -150 gives -50, which is raised to 0.
			if (streamPosition < 0L)
			{
				streamPosition = 0L;
			}
			if (streamPosition > streamLength)
			{
				streamPosition = streamLength;
			}

			return streamPosition;
		}

		/// <summary>
		/// Also returns -1 regardless of position.
		/// </summary>
		public override int Peek()
		{
			return -1;
		}
	}
}
