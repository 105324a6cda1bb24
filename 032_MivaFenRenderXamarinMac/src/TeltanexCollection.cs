/*
 * Base for read-only streams over a rendering surface. Subclasses set streamLength and supply
 * Read, while this class keeps track of the position. Write, WriteByte, SetLength and Flush do
 * nothing, and ReadByte and Peek return -1.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal abstract class TeltanexCollection: PdfStream
	{
		protected PdfRenderingSurface	surface;
		protected long		streamLength;
		protected long		streamPosition;
		
		internal TeltanexCollection(PdfRenderingSurface surface)
		{
			this.surface	= surface;
			streamPosition	= 0;
		}

		internal PdfRenderingSurface ReplaceGroup
		{
			get { return surface; }
		}

		public override long Length
		{
			get { return streamLength; }
		}

		public override long Position
		{
			get
			{
				return streamPosition;
			}
			set
			{
				// Setting Position is ignored while the length is 0, and values above the length
				// are cut down to the length.
				if (streamLength > 0)
				{
					streamPosition = value > streamLength ? streamLength : value;
				}
			}
		}

		public override bool CanRead
		{
			get { return true; }
		}

		public override bool CanWrite
		{
			get { return false; }
		}

		public override bool CanSeek
		{
			get { return true; }
		}

		public override int ReadByte()
		{
			return -1;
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

		public override long Seek(long offset, SeekOrigin origin)
		{
			// The result is clamped to 0..length: with length 100, Seek(-10, End) gives 90, and
			// Seek(20, Current) from position 95 gives 100.
			switch (origin)
			{
				case SeekOrigin.Begin:
					streamPosition = offset;
					break;
				case SeekOrigin.Current:
					streamPosition += offset;
					break;
				case SeekOrigin.End:
					// With End, the offset is added to the end, so a negative offset moves
					// backwards.
					streamPosition = streamLength + offset;
					break;
			}

			if (streamPosition < 0)
			{
				streamPosition = 0;
			}

			if (streamPosition > streamLength)
			{
				streamPosition = streamLength;
			}

			return streamPosition;
		}

		public override int Peek()
		{
			return -1;
		}
	}
}
