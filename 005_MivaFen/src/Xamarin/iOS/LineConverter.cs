/*
 * Presents two byte ranges of an inner stream as one forward-only, read-only stream. The long[4]
 * holds the start and length of the first range, then the start and length of the second. Read
 * consumes the first range and then moves to the second, AttachServer rewinds to the first start,
 * and EnableToolbar returns both ranges joined in one array.
 */
using System;
using System.Linq;
using System.IO;

namespace MivaFen.Xamarin.iOS
{
	internal class LineConverter : Stream
	{
		private Stream sessionCount;
		private long[] activePath;
		private int filterInitialized;

		internal LineConverter(Stream sessionCount, long[] activePath)
		{
			if (activePath == null)
				throw new ArgumentNullException(PaneToken.SplitClient(141760));

			// Exactly two start/length pairs are required.
			if (activePath.Length != 4)
				throw new ArgumentOutOfRangeException(PaneToken.SplitClient(141819));

			this.sessionCount = sessionCount;
			this.activePath = activePath;
			filterInitialized = 0;
			sessionCount.Position = activePath[filterInitialized];
		}

		internal void AttachServer()
		{
			filterInitialized = 0;
			sessionCount.Position = activePath[filterInitialized];
		}

		public override long Length
		{
			get
			{
				return activePath[1] + activePath[3];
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

		/// <summary>
		/// Position always reports 0 and ignores assignments, and Seek returns -1, so callers
		/// cannot reposition this stream.
		/// </summary>
		public override long Position
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		/// <summary>
		/// With ranges {0,100,200,50}, a first Read of 120 takes 100 bytes, jumps to 200 and takes
		/// 20 more. The next Read of 120 returns the last 30, and after that Read returns 0.
		/// </summary>
		public override int Read(byte[] buffer, int offset, int count)
		{
			if (filterInitialized >= activePath.Length / 2)
				return 0;

			int num = (int)Math.Min(activePath[2 * filterInitialized] + activePath[2 * filterInitialized + 1] - sessionCount.Position, count);
			int num1 = sessionCount.Read(buffer, offset, num);
			offset = offset + num;
			int num2 = num;

			// A read that ends exactly at a range end leaves the index unchanged, and the next
			// call then reads nothing from that range and switches here.
			if (num < count)
			{
				filterInitialized++;

				if (filterInitialized < activePath.Length / 2)
				{
					sessionCount.Position = activePath[2 * filterInitialized];
					num = (int)Math.Min(activePath[2 * filterInitialized] + activePath[2 * filterInitialized + 1] - sessionCount.Position, count - num);
					int num3 = sessionCount.Read(buffer, offset, num);
					num2 += num;
				}
			}

			return num2;
		}

		/// <summary>
		/// Reads activePath[1] bytes from offset 0 of the inner stream, then activePath[3] bytes
		/// from activePath[2]. This moves the inner stream, so AttachServer is needed before using
		/// Read again.
		/// </summary>
		internal byte[] EnableToolbar()
		{
			byte[] numArray = new byte[activePath[1] + activePath[3]];
			sessionCount.Seek(0, SeekOrigin.Begin);
			sessionCount.Read(numArray, 0, (int)activePath[1]);
			long num = sessionCount.Seek(activePath[2], SeekOrigin.Begin);
			int num1 = sessionCount.Read(numArray, (int)activePath[1], (int)activePath[3]);
			return numArray;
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
