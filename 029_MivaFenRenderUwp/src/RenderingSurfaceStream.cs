/*
 * Base for read-only streams over a rendering surface: subclasses set length and implement Read,
 * while this class keeps Position and Seek within bounds. Write, WriteByte, SetLength and Flush do
 * nothing, and ReadByte and Peek always return -1.
 */
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Read-only stream over a rendered surface; length is the total length and
	/// position the read position.
	/// </summary>
	internal abstract class RenderingSurfaceStream : PdfStream
	{
		protected PdfRenderingSurface surface;

		protected long length;
		protected long position;

		internal RenderingSurfaceStream(PdfRenderingSurface surface)
		{
			this.surface = surface;
			position = 0;
		}

		internal PdfRenderingSurface Surface => surface;

		public override long Length => length;

		public override long Position
		{
			get => position;
			set
			{
				// While length is 0, the position is left unchanged; otherwise any value past the
				// end is clamped to length.
				if (length > 0)
					position = value > length ? length : value;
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
					position = offset;
					break;
				case System.IO.SeekOrigin.Current:
					position += offset;
					break;
				case System.IO.SeekOrigin.End:
					// From End the offset is added, so a negative value moves backwards.
					position = (long)length + offset;
					break;
			}

			// Whatever the origin, the result is clamped to 0..length: with length 100, Seek(20,
			// End) returns 100 and Seek(-150, End) returns 0.
			if (position < 0)
				position = 0;
			if (position > length)
				position = length;

			return position;
		}

		public override int Peek()
		{
			return -1;
		}
	}
}
