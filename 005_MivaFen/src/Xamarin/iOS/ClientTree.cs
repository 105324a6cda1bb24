/*
 * Presents two byte ranges of another stream as one read-only, forward-only stream. The segments
 * array holds the start and length of the first range, followed by the start and length of the
 * second. Read walks the ranges in order, and CopyPackage rewinds to the first range so the
 * content can be read again.
 */
using System;
using System.IO;
using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Xamarin.iOS
{
	internal class ClientTree : Stream
	{
		private Stream baseStream;

		private long[] segments;

		private int segmentIndex;

		public override long Length
		{
			get
			{
				// Sum of the two range lengths; for example {0,10,20,5} gives 15.
				return segments[1] + segments[3];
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

		internal ClientTree(Stream baseStream, long[] segments)
		{
			if (segments == null)
			{
				throw new ArgumentNullException("segComp");
			}
			if (segments.Length != 4)
			{
				throw new ArgumentOutOfRangeException("segList");
			}
			this.baseStream = baseStream;
			this.segments = segments;
			segmentIndex = 0;
			baseStream.Position = segments[segmentIndex];
		}

		internal void CopyPackage()
		{
			segmentIndex = 0;
			baseStream.Position = segments[segmentIndex];
		}

		/// <summary>
		/// Reads at most to the end of the current range. Only when that range is used up and the
		/// caller asked for more does it move to the next range and fill the rest. With {0,10,20,5}
		/// and count 12 from position 0, it reads 10, jumps to 20, reads 2 and returns 12.
		/// </summary>
		public override int Read(byte[] buffer, int offset, int count)
		{
			if (segmentIndex >= segments.Length / 2)
			{
				return 0;
			}
			int bytesToRead = (int)Math.Min(segments[2 * segmentIndex] + segments[2 * segmentIndex + 1] - baseStream.Position, count);
			int bytesRead = baseStream.Read(buffer, offset, bytesToRead);
			offset += bytesRead;
			int totalRead = bytesRead;
			if (bytesRead == bytesToRead && bytesToRead < count)
			{
				segmentIndex++;
				if (segmentIndex < segments.Length / 2)
				{
					baseStream.Position = segments[2 * segmentIndex];
					bytesToRead = (int)Math.Min(segments[2 * segmentIndex] + segments[2 * segmentIndex + 1] - baseStream.Position, count - bytesToRead);
					int secondRead = baseStream.Read(buffer, offset, bytesToRead);
					totalRead += secondRead;
				}
			}
			return totalRead;
		}

		/// <summary>
		/// Reads segments[1] bytes from position zero, then segments[3] bytes from segments[2],
		/// into one array sized to Length.
		/// </summary>
		internal byte[] DisconnectWindow()
		{
			byte[] content = new byte[segments[1] + segments[3]];
			long firstPosition = baseStream.Seek(0L, SeekOrigin.Begin);
			int firstRead = ReadFully(baseStream, content, 0, (int)segments[1]);
			long secondPosition = baseStream.Seek(segments[2], SeekOrigin.Begin);
			int secondRead = ReadFully(baseStream, content, (int)segments[1], (int)segments[3]);
			return content;
		}

		/// <summary>
		/// Loops because Stream.Read may return fewer bytes than requested; it stops early at end
		/// of stream and returns the count actually read.
		/// </summary>
		internal static int ReadFully(Stream stream, byte[] buffer, int offset, int count)
		{
			int total = 0;
			while (total < count)
			{
				int n = stream.Read(buffer, offset + total, count - total);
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
