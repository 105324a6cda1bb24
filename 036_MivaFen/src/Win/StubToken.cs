/*
 * Presents a window of length bytes starting where the inner stream stood at construction;
 * Position counts from that start, and reads stop at the window end. Writes and flushes pass
 * straight through, while SetLength only resizes the window.
 */
using System.IO;
using MivaFen.Core;

namespace MivaFen.Win
{
	internal class StubToken : PdfStream
	{
		internal StubToken (Stream stream, long length)
		{
			innerStream = stream;
			this.length = length;
			current = 0;
			start = stream.Position;
		}

		private Stream innerStream;
		private long current;
		private long start;
		private long length;

		public override long Length
		{
			get { return length; }
		}

		/// <summary>
		/// A value at or past length is ignored and Position stays put; inside the window the inner
		/// stream is sought to start + value.
		/// </summary>
		public override long Position
		{
			get { return current; }

			set
			{
				if (value != Position)
				{
					if (value < length)
					{
						current = value;
						long position = innerStream.Seek (start + current, SeekOrigin.Begin);
					}
				}
			}
		}

		public override bool CanRead
		{
			get { return innerStream.CanRead; }
		}

		public override bool CanWrite
		{
			get { return innerStream.CanWrite; }
		}

		public override bool CanSeek
		{
			get { return innerStream.CanSeek; }
		}

		/// <summary>
		/// The count is capped at the bytes left in the window: length 100, current 95 and count 10
		/// read 5. Reads do not seek first, so the inner stream must still sit at start + current.
		/// </summary>
		public override int Read (byte[] buffer, int offset, int count)
		{
			if (current + count > length)
			{
				count = (int) (length - current);
			}

			int n = innerStream.Read (buffer, offset, count);
			current += n;
			return n;
		}

		/// <summary>
		/// At the window end it returns -1 without touching the inner stream.
		/// </summary>
		public override int ReadByte ()
		{
			if (current < length)
			{
				current++;
				return innerStream.ReadByte ();
			}

			return -1;
		}

		public override void Write (byte[] buffer, int offset, int count)
		{
			innerStream.Write (buffer, offset, count);
		}

		public override void WriteByte (byte value)
		{
			innerStream.WriteByte (value);
		}

		/// <summary>
		/// Only the window size changes; the inner stream keeps its own length.
		/// </summary>
		public override void SetLength (long value)
		{
			length = value;
		}

		public override void Flush ()
		{
			innerStream.Flush ();
		}

		/// <summary>
		/// Every origin goes through the Position setter, so a target at or past length leaves
		/// Position unchanged; Seek(0, SeekOrigin.End) returns the old position.
		/// </summary>
		public override long Seek (long offset, SeekOrigin origin)
		{
			switch (origin)
			{
				case SeekOrigin.Begin:
					Position = offset;
					break;

				case SeekOrigin.Current:
					Position = Position + offset;
					break;

				case SeekOrigin.End:
					// SeekOrigin.End adds offset to length, so a negative offset moves
					// backwards.
					Position = length + offset;
					break;
			}
			return Position;
		}
	}
}
