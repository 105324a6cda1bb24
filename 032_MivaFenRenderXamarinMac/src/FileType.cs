/*
 * Supplies the shared base for read-only, seekable streams over a rendering surface. Subclasses
 * set length and move position in their own Read; this class handles seeking and clamping, ignores
 * every write and reports -1 from ReadByte and Peek.
 */
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System.IO;

namespace MivaFen.Render.Xamarin.Mac
{
	internal abstract class FileType : PdfStream
	{
		protected PdfRenderingSurface surface;
		protected long length;
		protected long position;

		internal FileType(PdfRenderingSurface surface)
		{
			this.surface = surface;
			this.position = 0;
		}

		internal PdfRenderingSurface CopyAssistant
		{
			get{ return this.surface; }
		}

		#region Members

		public override long Length
		{
			get { return length; }
		}

		public override long Position
		{
			get
			{
				return position;
			}
			set
			{
				// While length is still 0 the assignment is ignored; otherwise values past the end
				// are cut to length.
				if (this.length > 0)
				{
					this.position = (value > this.length ? this.length : value);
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

		public override void SetLength(long value){
		}

		public override void Flush()
		{
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			switch (origin)
			{
			case SeekOrigin.Begin:
				{
					this.position = offset;
					break;
				}
			case SeekOrigin.Current:
				{
					this.position += offset;
					break;
				}
			case SeekOrigin.End:
				{
					// End-relative seeks add the offset, so a negative offset moves backward
					// from the end.
					this.position = this.length + offset;
					break;
				}
			}

			// Clamps the result into the range 0 to length; e.g. with length 100, seeking Current
			// by 150 from 20 gives 170, which is stored as 100.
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

		#endregion
	}
}
