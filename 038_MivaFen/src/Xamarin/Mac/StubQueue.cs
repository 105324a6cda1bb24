/*
 * Presents a fixed-length window of another stream as a stream of its own. The window starts where
 * the parent stream stood at construction, and Position is kept relative to that start. Reads
 * advance Position by the bytes actually read and stop at Length, while writes and Flush go
 * straight to the parent.
 */
using System.IO;
using MivaFen.Core;

namespace MivaFen.Xamarin.Mac
{
	internal class StubQueue : PdfStream
	{
		private Stream parentPropStore;

		private long nextPath;
		private long pathID;
		private long lockHandle;

		internal StubQueue(Stream previousFilter, long firstValues)
		{
			parentPropStore = previousFilter;
			lockHandle = firstValues;
			nextPath = 0;
			// Reads rely on the parent still being at this start plus Position, so moving the
			// parent elsewhere shifts what is read.
			pathID = previousFilter.Position;
		}

		public override long Length
		{
			get
			{
				return lockHandle;
			}
		}

		public override long Position
		{
			get
			{
				return nextPath;
			}

			set
			{
				// Only positions below Length move the parent, and a value equal to the current
				// Position is ignored.
				if (value != Position)
				{
					if (value < lockHandle)
					{
						nextPath = value;
						long seek = parentPropStore.Seek(pathID + nextPath, SeekOrigin.Begin);
					}
				}
			}
		}

		public override bool CanRead
		{
			get { return parentPropStore.CanRead; }
		}

		public override bool CanWrite
		{
			get { return parentPropStore.CanWrite; }
		}

		public override bool CanSeek
		{
			get { return parentPropStore.CanSeek; }
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			// Clamps the request to what is left in the window; with Length 10, Position 8 and
			// count 5, only 2 bytes are requested.
			if (nextPath + count > lockHandle)
			{
				count = (int)(lockHandle - nextPath);
			}

			int itemTooltip = parentPropStore.Read(buffer, offset, count);

			nextPath += itemTooltip;
			return itemTooltip;
		}

		public override int ReadByte()
		{
			if (nextPath < lockHandle)
			{
				nextPath++;
				return parentPropStore.ReadByte();
			}

			return -1;
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			parentPropStore.Write(buffer, offset, count);
		}

		public override void WriteByte(byte value)
		{
			parentPropStore.WriteByte(value);
		}

		/// <summary>
		/// Changes only the window length; the parent stream keeps its size.
		/// </summary>
		public override void SetLength(long value)
		{
			lockHandle = value;
		}

		public override void Flush()
		{
			parentPropStore.Flush();
		}

		public override long Seek(long offset, SeekOrigin origin)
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
					// For End, a negative offset moves backward from the end, as in the usual
					// Stream sign convention.
					Position = lockHandle + offset;
					break;
			}

			return Position;
		}
	}
}
