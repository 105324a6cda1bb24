/*
 * Abstract read-only, seekable stream over a rendering surface: subclasses set the total length
 * and implement Read, while this base keeps the position within that length. The write-side
 * members do nothing, and ReadByte and Peek report end of data.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
	internal abstract class IconList : PdfStream
	{
		protected PdfRenderingSurface colorHeader;

		/// <summary>
		/// Total stream length in bytes, set by subclass constructors.
		/// </summary>
		protected long propStoreAvailable;

		/// <summary>
		/// Current read position, held between 0 and the length by Seek.
		/// </summary>
		protected long nodeCount;

		internal IconList(PdfRenderingSurface surface)
		{
			this.colorHeader = surface;
			this.nodeCount = 0L;
		}

		internal PdfRenderingSurface IncreasePlugin
		{
			get
			{
				return this.colorHeader;
			}
		}

		public override long Length
		{
			get
			{
				return this.propStoreAvailable;
			}
		}

		public override long Position
		{
			get
			{
				return this.nodeCount;
			}
			set
			{
				// A zero-length stream ignores position changes, and larger values are capped at
				// the length.
				if (this.propStoreAvailable > 0L)
				{
					this.nodeCount = (value <= this.propStoreAvailable) ? value : this.propStoreAvailable;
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
				this.nodeCount = offset;
				break;
			case SeekOrigin.Current:
				this.nodeCount += offset;
				break;
			case SeekOrigin.End:
				// For End, the offset is added to the end, so a negative offset moves before
				// the end.
				this.nodeCount = this.propStoreAvailable + offset;
				break;
			}
			// Clamp to the valid range: with length 100, Seek(50, Current) from 90 ends at 100.
			if (this.nodeCount < 0L)
			{
				this.nodeCount = 0L;
			}
			if (this.nodeCount > this.propStoreAvailable)
			{
				this.nodeCount = this.propStoreAvailable;
			}
			return this.nodeCount;
		}

		public override int Peek()
		{
			return -1;
		}
	}
}
