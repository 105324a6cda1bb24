/*
 * Presents a fixed-length window of another stream as a PdfStream with its own zero-based
 * position, starting where that stream stood when the window was made. Reads are clamped to the
 * window and advance the local position. Seeks are translated by adding the saved start offset.
 * Writes, flushes and capability checks go straight to the wrapped stream.
 */
using System;
using System.IO;

namespace MivaFen.Xamarin.Android
{
	internal class ActivatorLayout : MivaFen.Core.PdfStream
	{
		private System.IO.Stream self;
		/// <summary>
		/// current is the offset inside the window; startPosition is the wrapped stream's position
		/// at construction and is added to every seek.
		/// </summary>
		private System.Int64 current, startPosition, length;

		internal ActivatorLayout(System.IO.Stream stream, System.Int64 length)
		{
			this.self = stream;
			this.length = length;
			current = 0;
			startPosition = stream.Position;
        }

		public override long Length
		{
			get
			{
				return length;
			}
		}

		public override long Position
		{
			get
			{
				return current;
			}
			set
			{
				if (value != this.Position)
				{
					// A target at or beyond length is ignored, leaving both positions unchanged.
					if (value < length)
					{
						current = value;

						long pos = self.Seek(startPosition + current, SeekOrigin.Begin);
					}
				}
			}
		}

		public override bool CanRead
		{
			get
			{
				return self.CanRead;
			}
		}

		public override bool CanWrite
		{
			get
			{
				return self.CanWrite;
			}
		}

		public override bool CanSeek
		{
			get
			{
				return self.CanSeek;
			}
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			// Example: with length 100 and current 90, a request for 20 bytes is cut to 10, so
			// nothing past the window is read.
			if (current + count > length)
			{
				count = (int)(length - current);
			}

			int read = self.Read(buffer, offset, count);
			// Advancing by the bytes actually returned keeps current in step with the wrapped
			// stream when it returns fewer than asked.
			current += read;
			return read;
		}

		public override int ReadByte()
		{
			if (current < length)
			{
				current++;
				return self.ReadByte();
			}
			else
			{
				return -1;
			}
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			self.Write(buffer, offset, count);
		}

		public override void WriteByte(byte value)
		{
			self.WriteByte(value);
		}

		public override void SetLength(long value)
		{
			// Only the window bound changes; the wrapped stream's length is left alone.
			this.length = value;
		}

		public override void Flush()
		{
			self.Flush();
		}

		public override long Seek(long offset, System.IO.SeekOrigin origin)
		{
			switch (origin)
			{
				case SeekOrigin.Begin:
					this.Position = offset;
					break;
				case SeekOrigin.Current:
					this.Position += offset;
					break;
				case SeekOrigin.End:
					// An end-relative offset only takes effect when it is negative, since Position
					// ignores any target at or past length.
					this.Position = (length + offset);
					break;
			}

			return this.Position;
		}
	}
}
