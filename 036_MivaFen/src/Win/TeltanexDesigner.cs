/*
 * Read-only stream that joins two regions of a base stream into one sequence, as given by four
 * numbers: start and length of each region. ReadSignedBytes rewinds and copies both regions into
 * one array; Read moves from the first region into the second within a single call when needed.
 */
using System;
using System.IO;

namespace MivaFen.Win {
	internal class TeltanexDesigner : Stream {
		internal TeltanexDesigner(Stream baseStream, long[] byteRanges) {
			// Exactly four entries are required; pair 0 is the first region and pair 1 the second.
			if (byteRanges == null)
				throw new ArgumentNullException(ActivatorEditor.ConnectActivity(175375));
			else if (byteRanges.Length != 4)
				throw new ArgumentOutOfRangeException(ActivatorEditor.ConnectActivity(175434));

			this.baseStream = baseStream;
			this.byteRanges = byteRanges;
			rangeIndex = 0;
			baseStream.Position = byteRanges[rangeIndex];
		}

		internal void Reset() {
			rangeIndex = 0;
			baseStream.Position = byteRanges[rangeIndex];
		}

		#region Properties
		public override long Length {
			// For ranges {0, 100, 300, 50} the length is 100 + 50 = 150.
			get { return byteRanges[1] + byteRanges[3]; }
		}
		public override bool CanRead {
			get { return true; }
		}
		public override bool CanSeek {
			get { return false; }
		}
		public override bool CanWrite {
			get { return false; }
		}
		public override long Position {
			// Position always reads 0 and ignores writes, so rewinding has to go through Reset.
			get { return 0; }
			set { }
		}
		#endregion

		#region Methods
		public override int Read(byte[] buffer, int offset, int count) {
			if (rangeIndex >= byteRanges.Length / 2)
				return 0;

			// Bytes left in the current region: with region {0, 100}, base position 40 and count
			// 80, this gives 60.
			int numBytes = (int)Math.Min(byteRanges[2 * rangeIndex] + byteRanges[2 * rangeIndex + 1] - baseStream.Position, count);
			int numBytesRead = baseStream.Read(buffer, offset, numBytes);

			offset += numBytesRead;

			int res = numBytesRead;

			// Continuing the example, 60 < 80, so it jumps to 300 and reads min(350 - 300, 20) =
			// 20, giving 80. A read ending exactly at a region's end returns 0 bytes next time
			// round and advances then.
			if (numBytesRead == numBytes && numBytes < count) {
				rangeIndex++;
				if (rangeIndex < byteRanges.Length / 2) {
					baseStream.Position = byteRanges[2 * rangeIndex];
					numBytes = (int)Math.Min(byteRanges[2 * rangeIndex] + byteRanges[2 * rangeIndex + 1] - baseStream.Position, count - numBytes);
					res += baseStream.Read(buffer, offset, numBytes);
				}
			}

			return res;
		}

		internal byte[] ReadSignedBytes() {
			byte[] res = new byte[byteRanges[1] + byteRanges[3]];

			Reset();
			int numBytesRead = 0, read;
			// The loop ends when Read returns 0, either after both regions or once the array is
			// full.
			while ((read = Read(res, numBytesRead, res.Length - numBytesRead)) > 0)
				numBytesRead += read;

			return res;
		}

		public override void Flush() { }

		public override long Seek(long offset, SeekOrigin origin) {
			// Seeking is not supported; the call returns -1 and does not move the base stream.
			return -1;
		}

		public override void SetLength(long value) { }

		public override void Write(byte[] buffer, int offset, int count) { }
		#endregion

		#region Fields
		Stream baseStream;
		long[] byteRanges;
		int rangeIndex;
		#endregion
	}
}
