/*
 * A read-only, non-seekable stream that presents two byte ranges of an underlying stream as one
 * continuous sequence, skipping the gap between them. The constructor checks that both ranges lie
 * inside the base stream and that their combined length fits in an int, then positions the base
 * stream at the first start. Read moves from the first range to the second when the first runs
 * out, and UncheckDevice rewinds to the first start. JoinServer reads both pieces into one array.
 */
using System;
using System.IO;

namespace MivaFen.Mono
{
	class ServerDesigner : Stream
	{
		private Stream baseStream;

		/// <summary>
		/// Four values: the start and count of the first range, then the start and count of the
		/// second.
		/// </summary>
		private long[] byteRange;

		private int rangeIndex;

		internal ServerDesigner(Stream baseStream, long[] byteRange)
		{
			if (byteRange == null)
			{
				throw new ArgumentNullException(SolutionList.UncheckAction(141076));
			}
			if (byteRange.Length != 4)
			{
				throw new ArgumentOutOfRangeException(SolutionList.UncheckAction(141135));
			}
			long streamLength = baseStream.Length;
			for (int i = 0; i < 2; i++)
			{
				long start = byteRange[2 * i];
				long count = byteRange[2 * i + 1];
				// The count is compared with streamLength - start rather than adding start +
				// count, so very large values cannot overflow the check.
				if (start < 0L || count < 0L || start > streamLength || count > streamLength - start)
				{
					throw new ArgumentOutOfRangeException(SolutionList.UncheckAction(141135));
				}
			}
			if (byteRange[1] + byteRange[3] > (long)int.MaxValue)
			{
				throw new ArgumentOutOfRangeException(SolutionList.UncheckAction(141135));
			}
			this.baseStream = baseStream;
			this.byteRange = byteRange;
			this.rangeIndex = 0;
			baseStream.Position = byteRange[this.rangeIndex];
		}

		internal void UncheckDevice()
		{
			this.rangeIndex = 0;
			this.baseStream.Position = this.byteRange[this.rangeIndex];
		}

		public override long Length
		{
			get
			{
				// The sum of the two counts; for example, ranges (0, 100) and (150, 50) give 150.
				return this.byteRange[1] + this.byteRange[3];
			}
		}

		public override bool CanRead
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
				return false;
			}
		}

		public override bool CanWrite
		{
			get
			{
				return false;
			}
		}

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
			// Once both ranges are used up, Read returns 0 to signal the end of the stream.
			if (this.rangeIndex >= this.byteRange.Length / 2)
			{
				return 0;
			}
			// The bytes left in the current range are its end minus the base stream's position,
			// capped at the requested count.
			int num = (int)Math.Min(this.byteRange[2 * this.rangeIndex] + this.byteRange[2 * this.rangeIndex + 1] - this.baseStream.Position, (long)count);
			this.baseStream.Read(buffer, offset, num);
			offset += num;
			int result = num;
			// A short read from the current range moves to the next range and fills the rest of
			// the buffer from its start, so a single call can span the gap.
			if (num < count)
			{
				this.rangeIndex++;
				if (this.rangeIndex < this.byteRange.Length / 2)
				{
					this.baseStream.Position = this.byteRange[2 * this.rangeIndex];
					num = (int)Math.Min(this.byteRange[2 * this.rangeIndex] + this.byteRange[2 * this.rangeIndex + 1] - this.baseStream.Position, (long)(count - num));
					this.baseStream.Read(buffer, offset, num);
					result += num;
				}
			}
			return result;
		}

		internal byte[] JoinServer()
		{
			// With counts of 100 and 50, the array holds 150 bytes, and the second part starts at
			// index 100.
			byte[] array = new byte[this.byteRange[1] + this.byteRange[3]];
			this.baseStream.Seek(0L, SeekOrigin.Begin);
			this.baseStream.Read(array, 0, (int)this.byteRange[1]);
			this.baseStream.Seek(this.byteRange[2], SeekOrigin.Begin);
			this.baseStream.Read(array, (int)this.byteRange[1], (int)this.byteRange[3]);
			return array;
		}

		public override void Flush()
		{
		}

		/// <summary>
		/// Seeking is unsupported and returns -1, and Position always reads 0 and ignores any value
		/// assigned to it.
		/// </summary>
		public override long Seek(long offset, SeekOrigin origin)
		{
			return -1L;
		}

		public override void SetLength(long value)
		{
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
		}
	}
}
