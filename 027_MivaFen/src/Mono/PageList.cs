/*
 * A read-only, non-seekable stream that presents the two regions of a four-entry byte range as one
 * sequence, and its Length is the sum of the two region lengths. Read moves through the regions
 * using rangeIndex. AddOutline instead seeks source directly and fills one array with both
 * regions.
 */
using System;
using System.IO;

namespace MivaFen.Mono
{
	internal class PageList : Stream
	{
		private Stream source;
		private long[] byteRange;
		private int rangeIndex;

		internal PageList(Stream source, long[] byteRange)
		{
			if (byteRange == null)
			{
				throw new ArgumentNullException(ClientSettings.CloneDirectory(141076));
			}

			if (byteRange.Length != 4)
			{
				throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(141135));
			}

			this.source = source;
			this.byteRange = byteRange;

			rangeIndex = 0;
			source.Position = byteRange[rangeIndex];
		}

		/// <summary>
		/// Rewinds to the start of the first region.
		/// </summary>
		internal void DeployDatabase()
		{
			rangeIndex = 0;
			source.Position = byteRange[rangeIndex];
		}

		public override long Length
		{
			get
			{
				return byteRange[1] + byteRange[3];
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
			// Position always reports 0, and any value set is ignored.
			get
			{
				return 0;
			}
			set
			{

			}
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			if (rangeIndex >= byteRange.Length / 2)
			{
				return 0;
			}

			// The chunk is the bytes left in the current region, capped at count. For example,
			// region (0, 100) at position 60 with count 64 gives 40.
			int chunk = (int)Math.Min(byteRange[2 * rangeIndex] + byteRange[2 * rangeIndex + 1] - source.Position, count);
			int read = source.Read(buffer, offset, chunk);
			offset += read;
			int total = read;

			// Moves to the next region only after the whole chunk was read with room left, so one
			// call crosses at most one boundary. In the example above, the call reads up to 24
			// more bytes.
			if (read == chunk && chunk < count)
			{
				rangeIndex++;
				if (rangeIndex < byteRange.Length / 2)
				{
					source.Position = byteRange[2 * rangeIndex];
					chunk = (int)Math.Min(byteRange[2 * rangeIndex] + byteRange[2 * rangeIndex + 1] - source.Position, count - chunk);
					read = source.Read(buffer, offset, chunk);
					total += read;
				}
			}

			return total;
		}

		internal byte[] AddOutline()
		{
			byte[] signedBytes = new byte[byteRange[1] + byteRange[3]];

			// Starts at source offset 0 rather than byteRange[0], and leaves rangeIndex unchanged.
			long firstPosition = source.Seek(0, SeekOrigin.Begin);
			int firstRead = ReadFully(signedBytes, 0, (int)byteRange[1]);
			long secondPosition = source.Seek(byteRange[2], SeekOrigin.Begin);
			int secondRead = ReadFully(signedBytes, (int)byteRange[1], (int)byteRange[3]);

			return signedBytes;
		}

		private int ReadFully(byte[] buffer, int offset, int count)
		{
			int total = 0;
			// Stream.Read may return fewer bytes than asked, so the loop repeats. At end of stream
			// it stops early and leaves the rest of the array zero.
			while (total < count)
			{
				int n = source.Read(buffer, offset + total, count - total);
				if (n <= 0)
				{
					break;
				}
				total += n;
			}
			return total;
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
