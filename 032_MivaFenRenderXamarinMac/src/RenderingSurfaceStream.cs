/*
 * Base for read-only seekable streams over a PdfRenderingSurface. It holds the surface, length and
 * position, limits seeking and positioning by the length, and makes every write, flush and
 * SetLength a no-op. Derived classes set the length and supply the reading; here ReadByte and Peek
 * report end of data with -1.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal abstract class RenderingSurfaceStream : PdfStream
	{
		protected PdfRenderingSurface surface;
		/// <summary>
		/// Stays 0 unless a derived class sets it. While it is 0, the Position setter ignores
		/// assignments and Seek always returns 0.
		/// </summary>
		protected long length;
		protected long position;

		internal RenderingSurfaceStream(PdfRenderingSurface surface)
		{
			this.surface = surface;
			this.position = 0L;
		}

		internal PdfRenderingSurface Surface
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
				// Assignments are dropped until a length is known, and after that they are capped
				// at the length.
				if (this.length > 0L)
				{
					this.position = ((value > this.length) ? this.length : value);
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

		/// <summary>
		/// Unlike the Position setter, this clamps to 0 and length. SeekOrigin.End adds the
		/// offset, so a negative offset moves back from the end.
		/// </summary>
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
				this.position = this.length + offset;
				break;
			}
			if (this.position < 0L)
			{
				this.position = 0L;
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
