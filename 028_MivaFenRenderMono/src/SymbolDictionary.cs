/*
 * Serves as an abstract, read-only, seekable PdfStream tied to a rendering surface. It tracks a
 * length and a position, keeps the position within 0 to Length, returns -1 from ReadByte and Peek,
 * and ignores writes, SetLength and Flush.
 */
using MivaFen.Core;
using MivaFen.Rendering;
using System.IO;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal abstract class SymbolDictionary : PdfStream
	{
		protected PdfRenderingSurface dataLength;
		/// <summary>
		/// firstNode is the reported length, and nothing in this class assigns it, so it stays 0
		/// unless a subclass sets it.
		/// </summary>
		protected long firstNode;
		protected long logDisposed;
		internal SymbolDictionary(PdfRenderingSurface surface)
		{
			this.dataLength = surface;
			this.logDisposed = 0L;
		}
		internal PdfRenderingSurface BuildActivator
		{
			get
			{
				return this.dataLength;
			}
		}
		public override long Length
		{
			get
			{
				return this.firstNode;
			}
		}
		public override long Position
		{
			get
			{
				return this.logDisposed;
			}
			set
			{
				// While Length is 0 the setter drops the value. Otherwise values above Length
				// become Length, and negative values are kept as given.
				if (this.firstNode > 0L)
				{
					this.logDisposed = ((value > this.firstNode) ? this.firstNode : value);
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
		/// SeekOrigin.End adds the offset, so a negative offset moves back from the end. The
		/// result is clamped to the range 0..Length.
		/// </summary>
		public override long Seek(long offset, SeekOrigin origin)
		{
			switch (origin)
			{
			case SeekOrigin.Begin:
				this.logDisposed = offset;
				break;
			case SeekOrigin.Current:
				this.logDisposed += offset;
				break;
			case SeekOrigin.End:
				this.logDisposed = this.firstNode + offset;
				break;
			}
			// With Length 100 and position 90, Seek(20, Current) first gives 110, which is then
			// clamped to 100.
			if (this.logDisposed < 0L)
			{
				this.logDisposed = 0L;
			}
			if (this.logDisposed > this.firstNode)
			{
				this.logDisposed = this.firstNode;
			}
			return this.logDisposed;
		}
		public override int Peek()
		{
			return -1;
		}
	}
}
