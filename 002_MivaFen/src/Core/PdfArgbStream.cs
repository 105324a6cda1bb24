using System;
using System.IO;
using System.ComponentModel;

namespace MivaFen.Core
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PdfArgbStream : PdfStream
	{
		/// <summary>
		/// Each int element is exposed as 4 bytes, so Length is 4 times the element count.
		/// </summary>
		readonly int size = 4;
		int[] buffer;
		long position;

		/// <summary>
		/// Represents a stream with data stored as a memory buffer (int[]).
		/// </summary>
		/// <param name="size"></param>
		public PdfArgbStream(int size)
		{
			this.buffer = new int[size];
			this.position = 0;
		}

		public PdfArgbStream(int[] data)
		{
			this.buffer = data;
			this.position = 0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int[] Buffer
		{
			get
			{
				return this.buffer;
			}
		}

		public override long Length
		{
			get
			{
				return this.buffer.Length * this.size;
			}
		}

		public override long Position
		{
			get
			{
				return this.position;
			}
			set
			{
				this.position = value <= this.buffer.Length * this.size ? value : (long)(this.buffer.Length * this.size);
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
				return true;
			}
		}

		public override bool CanSeek
		{
			get
			{
				return true;
			}
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			if (this.buffer.Length == 0 || this.position == this.buffer.Length * this.size) return 0;

			int retCount = (int)Math.Min(this.buffer.Length * this.size - this.position, count);

			// The source offset is the byte position, because BlockCopy takes a
			// byte offset in the int array.
			System.Buffer.BlockCopy(this.buffer, (int)this.position, buffer, offset, retCount);
			this.position += retCount;
			return retCount;
		}

		public override int ReadByte()
		{
			if (this.position == this.buffer.Length * this.size) return -1;
			// Reads a single byte of the int array at the byte position.
			return System.Buffer.GetByte(this.buffer, (int)this.position++);
		}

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

		public override long Seek(long offset, System.IO.SeekOrigin origin)
		{
			switch (origin)
			{
				case System.IO.SeekOrigin.Begin:
					this.position = offset;
					break;
				case System.IO.SeekOrigin.Current:
					this.position += offset;
					break;
				case System.IO.SeekOrigin.End:
					this.position = this.buffer.Length * this.size + offset;
					break;
			}

			if (this.position < 0)
				this.position = 0;

			if (this.position > this.buffer.Length * this.size)
				this.position = this.buffer.Length * this.size;

			return this.position;
		}

		/// <summary>
		/// Returns the next byte without advancing the position. Returns -1 if position is at the end.
		/// </summary>
		/// <returns></returns>
		public override int Peek()
		{
			// Compares against the byte length that the other members use.
			if (this.position == this.buffer.Length * this.size)
				return -1;
			else
				return System.Buffer.GetByte(this.buffer, (int)this.position);
		}

		public override void WriteTo(System.IO.Stream stream)
		{
		}

		public override PdfStream Clone()
		{
			// The clone shares the same int array, so changes to the data are seen by both
			// streams.
			PdfArgbStream argbStream = new PdfArgbStream(this.buffer);
			argbStream.position = 0;
			return argbStream;
		}
	}
}
