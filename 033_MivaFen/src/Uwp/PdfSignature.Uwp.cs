/*
 * Presents two byte ranges of a seekable stream, given as offset/length pairs, as one read-only
 * stream: the first range followed by the second. The constructor checks the pairs and moves the
 * inner stream to the first range. Read uses the inner stream's position as its cursor, and
 * QuotePlugin rewinds it, so other code moving that position changes what Read returns.
 */
using System;
using System.IO;



namespace MivaFen.Uwp
{
	internal class WindowFactory : Stream
	{
		private Stream innerStream;

		private long[] ranges;

		private int rangeIndex;

		internal WindowFactory(Stream innerStream, long[] ranges)
		{
			if (ranges == null)
			{
				throw new ArgumentNullException("Stream ranges cannot be null.");
			}
			if (ranges.Length != 4)
			{
				throw new ArgumentOutOfRangeException("Only streams with 2 signed ranges are supported.");
			}
			long streamLength = innerStream.Length;
			for (int i = 0; i < ranges.Length; i += 2)
			{
				// Comparing the length with streamLength minus the offset avoids overflow in
				// offset plus length.
				if (ranges[i] < 0 || ranges[i + 1] < 0 || ranges[i] > streamLength || ranges[i + 1] > streamLength - ranges[i])
				{
					throw new ArgumentOutOfRangeException("Signed ranges must lie within the stream.");
				}
			}
			this.innerStream = innerStream;
			this.ranges = ranges;
			rangeIndex = 0;
			innerStream.Position = ranges[rangeIndex];
		}

		internal void QuotePlugin()
		{
			rangeIndex = 0;
			innerStream.Position = ranges[rangeIndex];
		}

		public override long Length
		{
			get
			{
				// With ranges {0, 100, 200, 50} the length is 150.
				return ranges[1] + ranges[3];
			}
		}

		public override bool CanRead => true;

		public override bool CanSeek => false;

		public override bool CanWrite => false;

		public override long Position
		{
			get
			{
				return 0L;
			}
			set
			{
			}
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			if (rangeIndex >= ranges.Length / 2)
			{
				return 0;
			}
			// Reads no further than the end of the current range; in the example above, a 120-byte
			// read at position 0 takes 100 bytes here.
			int length = (int)Math.Min(ranges[2 * rangeIndex] + ranges[2 * rangeIndex + 1] - innerStream.Position, count);
			innerStream.Read(buffer, offset, length);
			offset += length;
			int total = length;
			if (length < count)
			{
				// The rest of the request comes from the next range, 20 bytes from offset 200 in
				// the example, so one call crosses at most one range boundary.
				rangeIndex++;
				if (rangeIndex < ranges.Length / 2)
				{
					innerStream.Position = ranges[2 * rangeIndex];
					length = (int)Math.Min(ranges[2 * rangeIndex] + ranges[2 * rangeIndex + 1] - innerStream.Position, count - length);
					innerStream.Read(buffer, offset, length);
					total += length;
				}
			}
			return total;
		}

		internal byte[] RegisterMemory()
		{
			// Holds ranges[1] bytes read from the stream start, then ranges[3] bytes read from
			// offset ranges[2].
			byte[] data = new byte[ranges[1] + ranges[3]];
			innerStream.Seek(0L, SeekOrigin.Begin);
			innerStream.Read(data, 0, (int)ranges[1]);
			innerStream.Seek(ranges[2], SeekOrigin.Begin);
			innerStream.Read(data, (int)ranges[1], (int)ranges[3]);
			return data;
		}

		public override void Flush()
		{
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			return -1;
		}

		public override void SetLength(long value)
		{
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
		}
	}
}
