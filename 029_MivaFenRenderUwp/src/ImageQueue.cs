using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Read-only stream over a rendered surface; colorInitialized is the total length and
	/// reasonHeader the read position.
	/// </summary>
	internal abstract class ImageQueue : PdfStream
	{
		protected PdfRenderingSurface lastData;

		protected long colorInitialized;
		protected long reasonHeader;

		internal ImageQueue(PdfRenderingSurface surface)
		{
			lastData = surface;
			reasonHeader = 0;
		}

		internal PdfRenderingSurface InsertCommand => lastData;

		public override long Length => colorInitialized;

		public override long Position
		{
			get => reasonHeader;
			// Ignored while length is zero; values past the end are clamped to the length.
			set
			{
				if (colorInitialized > 0)
					reasonHeader = value > colorInitialized ? colorInitialized : value;
			}
		}

		public override bool CanRead => true;

		public override bool CanWrite => false;

		public override bool CanSeek => true;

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

		public override long Seek(long offset, System.IO.SeekOrigin origin)
		{
			switch (origin)
			{
				case System.IO.SeekOrigin.Begin:
					reasonHeader = offset;
					break;
				case System.IO.SeekOrigin.Current:
					reasonHeader += offset;
					break;
				case System.IO.SeekOrigin.End:
					// From End the offset is added, so a negative value moves backwards.
					reasonHeader = (long)colorInitialized + offset;
					break;
			}

			// The result is always clamped to the range 0 to length.
			if (reasonHeader < 0)
				reasonHeader = 0;
			if (reasonHeader > colorInitialized)
				reasonHeader = colorInitialized;

			return reasonHeader;
		}

		public override int Peek()
		{
			return -1;
		}
	}
}
