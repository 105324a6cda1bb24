/*
 * Exposes a black-and-white surface's packed bitmap as a read-only, seekable stream.
 * PdfDataStreamWrapper holds the surface, the length and a cursor that Position, Seek and Read all
 * share. PdfChunkedDataStreamWrapper adds WriteTo, which copies the data through Read in 64 KB
 * chunks and then restores the cursor. PdfBlackWhiteRenderingSurfaceStream sets the length and
 * supplies Read from the surface's Bitmap array.
 */
using System;

using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
	internal class PdfBlackWhiteRenderingSurfaceStream : PdfChunkedDataStreamWrapper
	{
		internal PdfBlackWhiteRenderingSurfaceStream(PdfBlackWhiteRenderingSurface surface) : base(surface)
		{
			// One bit per pixel, with each row rounded up to whole bytes: a width of 10 and a
			// height of 3 give 2 bytes per row and a length of 6.
			this.streamLength = ((surface.width + 7) / 8) * surface.height;
	
		}
		public override int Read(byte[] buffer, int offset, int count)
		{
			// An empty stream, or a cursor already at the end, yields 0, the usual end-of-stream
			// signal.
			if (!(this.streamLength == 0L) && !(this.streamPosition == this.streamLength))
			{
				// Never copies past Length: with 6 bytes left and a count of 4096, only 6 bytes
				// are copied.
				int actualBufferToRead = (int)Math.Min(this.streamLength - this.streamPosition, count);
				Array.Copy((this.surface as PdfBlackWhiteRenderingSurface).Bitmap, (int)(this.streamPosition), buffer, offset, actualBufferToRead);
				this.streamPosition += actualBufferToRead;
				return actualBufferToRead;
			}
			return 0;
		}

	}

	internal abstract class PdfChunkedDataStreamWrapper : PdfDataStreamWrapper
	{
		internal PdfChunkedDataStreamWrapper(PdfRenderingSurface surface) : base(surface)
		{
		}

		public override void WriteTo(System.IO.Stream stream)
		{
			byte[] buffer = new byte[65536];
			int bytesRead = buffer.Length;
			long savedPosition = this.Position;

			// A short read means the end was reached; when the length is an exact multiple of the
			// buffer size, one last zero-byte read ends the loop.
			while (bytesRead == buffer.Length)
			{
				bytesRead = this.Read(buffer, 0, buffer.Length);
				stream.Write(buffer, 0, bytesRead);
			}

			// Restoring the cursor lets WriteTo run without moving a reader's position.
			this.Position = savedPosition;
		}
	}

	internal abstract class PdfDataStreamWrapper : PdfStream
	{
		protected PdfRenderingSurface surface;
		protected long streamLength;
        protected long streamPosition;

		internal PdfDataStreamWrapper(PdfRenderingSurface surface)
		{
			this.surface = surface;
            streamPosition = 0;
		}

		internal PdfRenderingSurface Surface
		{
			get
			{
				return this.surface;
			}
		}

		public override long Length
		{
			get
			{
				return this.streamLength;
			}
		}

		public override long Position
		{
			get
			{
				return this.streamPosition;
			}
			set
			{
				// On a zero-length stream the assignment is ignored; otherwise values above Length
				// are clamped, and negative values are stored as given.
				if (this.streamLength > 0L)
				{
					this.streamPosition = (value > this.streamLength) ? this.streamLength : value;
				}
			}
		}

		public override bool CanRead
		{
			get
			{
				return true;
			}
		}

		public override bool CanWrite
		{
			get
			{
				return false;
			}
		}

		public override bool CanSeek
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// ReadByte and Peek report end of stream without looking at the data, so only Read returns
		/// bytes.
		/// </summary>
		public override int ReadByte()
		{
			return -1;
		}

		public override void Write(byte[] buffer, int offset, int count) { }

		public override void WriteByte(byte value) { }

		public override void SetLength(long value) { }

		public override void Flush() { }

		public override long Seek(long offset, System.IO.SeekOrigin origin)
		{
			switch (origin)
			{
				case System.IO.SeekOrigin.Begin:
					this.streamPosition = offset;
					break;
				case System.IO.SeekOrigin.Current:
					this.streamPosition += offset;
					break;
				case System.IO.SeekOrigin.End:
					// A negative offset from End moves backward, as in the usual Stream
					// convention.
					this.streamPosition = this.streamLength + offset;
					break;
			}

			// Unlike the Position setter, Seek clamps the result to the range 0 to Length.
			if (this.streamPosition < 0L)
			{
				this.streamPosition = 0L;
			}

			if (this.streamPosition > this.streamLength)
			{
				this.streamPosition = this.streamLength;
			}

			return this.streamPosition;
		}

		public override int Peek()
		{
			return -1;
		}
	}
}
