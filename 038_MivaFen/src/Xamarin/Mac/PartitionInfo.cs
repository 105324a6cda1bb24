/*
 * Presents a fixed-length window of another stream that starts wherever that stream is positioned
 * when wrapped, so the window can be read as if it were a whole stream. Reads and seeks are
 * bounded by the window length and keep a local position in step with the base stream. Writes,
 * flushes and the Can flags go straight to the base stream.
 */
using System.IO;
using MivaFen.Core;

namespace MivaFen.Xamarin.Mac
{
	internal class PartitionInfo : PdfStream
	{
		private Stream baseStream;

		private long position;

		private long startOffset;

		private long length;

		public override long Length => length;

		public override long Position
		{
			get
			{
				return position;
			}
			set
			{
				// A value equal to the current position, or at or past the length, is ignored and
				// leaves both positions unchanged.
				if (value != Position && value < length)
				{
					position = value;
					baseStream.Seek(startOffset + position, SeekOrigin.Begin);
				}
			}
		}

		public override bool CanRead => baseStream.CanRead;

		public override bool CanWrite => baseStream.CanWrite;

		public override bool CanSeek => baseStream.CanSeek;

		/// <summary>
		/// The base stream must already be at the window's first byte, because its current position
		/// becomes the offset that every later seek adds to.
		/// </summary>
		internal PartitionInfo(Stream stream, long size)
		{
			baseStream = stream;
			length = size;
			position = 0L;
			startOffset = stream.Position;
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			if (position + count > length)
			{
				// For example, with length 100, position 90 and count 20, only 10 bytes are
				// requested. The position then advances by the bytes actually read.
				count = (int)(length - position);
			}
			int result = baseStream.Read(buffer, offset, count);
			position += result;
			return result;
		}

		public override int ReadByte()
		{
			if (position < length)
			{
				position++;
				return baseStream.ReadByte();
			}
			return -1;
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			baseStream.Write(buffer, offset, count);
		}

		public override void WriteByte(byte value)
		{
			baseStream.WriteByte(value);
		}

		public override void SetLength(long value)
		{
			length = value;
		}

		public override void Flush()
		{
			baseStream.Flush();
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			switch (origin)
			{
			case SeekOrigin.Begin:
				Position = offset;
				break;
			case SeekOrigin.Current:
				Position += offset;
				break;
			case SeekOrigin.End:
				// For End, offset is added to the end, so negative values move before it.
				Position = length + offset;
				break;
			}
			return Position;
		}
	}
}
