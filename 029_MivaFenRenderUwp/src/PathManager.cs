/*
 * Read-only, seekable PdfStream base over a rendering surface; subclasses set length and provide
 * Read. The Position setter clamps to length and ignores any set while length is 0, and Seek
 * clamps the result to between 0 and length. Write, WriteByte, SetLength and Flush do nothing, and
 * ReadByte and Peek return -1.
 */
using MivaFen.Core;
using System.IO;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	abstract class PathManager : PdfStream
	{
		protected PdfRenderingSurface surface;
		protected long length;
		protected long position;

		internal PathManager(PdfRenderingSurface surface)
		{
			this.surface = surface;
			this.position = 0;
		}

		internal PdfRenderingSurface LoadForm
		{
			get
			{
				return this.surface;
			}
		}

		public override long Length
		{
			get
			{
				return this.length;
			}
		}

		public override long Position
		{
			get
			{
				return this.position;
			}
			set
			{
				// With length 0, the assignment is dropped and position keeps its value.
				if (this.length > 0)
				{
					this.position = (value <= length) ? value : length;
				}
			}
		}

		public override bool CanRead
		{
			get
			{
				return true;
			}
		}

		public override bool CanWrite
		{
			get
			{
				return false;
			}
		}

		public override bool CanSeek
		{
			get
			{
				return true;
			}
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
			switch (origin)
			{
				case SeekOrigin.Begin:
					this.position = offset;
					break;
				case SeekOrigin.Current:
					this.position += offset;
					break;
				case SeekOrigin.End:
					// The offset from End is added, so a negative offset moves back from the
					// end.
					this.position = this.length + offset;
					break;
			}

			// For example, with length 100, Seek(-10, End) gives 90 and Seek(50, End) is clamped
			// to 100.
			if (this.position < 0)
			{
				this.position = 0;
			}

			if (this.position > this.length)
			{
				this.position = this.length;
			}

			return this.position;
		}

		public override int Peek()
		{
			return -1;
		}
	}
}
