/*
 * Base for read-only streams over a rendering surface, keeping the surface, a total length and a
 * current position for derived classes to read from. Position and Seek keep the position within
 * the length, the write members do nothing, and ReadByte and Peek always report -1, so byte data
 * comes out only through Read.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	abstract class BitmapDictionary : PdfStream
	{
		protected PdfRenderingSurface m_surface;
		/// <summary>
		/// Total byte count, left at 0 here; while it is 0 the Position setter ignores assignments
		/// and Seek pins the position at 0.
		/// </summary>
		protected long m_length;
		protected long m_currentAddress;
		internal BitmapDictionary(PdfRenderingSurface surface)
		{
			this.m_surface = surface;
			this.m_currentAddress = 0;
		}

		internal PdfRenderingSurface Surface
		{
			get
			{
				return this.m_surface;
			}
		}

		public override long Length
		{
			get
			{
				return this.m_length;
			}
		}

		public override long Position
		{
			get
			{
				return this.m_currentAddress;
			}

			set
			{
				// Clamps only from above, so a negative value is stored as given; with length 150,
				// assigning 200 stores 150.
				if (this.m_length > 0)
				{
					this.m_currentAddress = value > this.m_length ? this.m_length : value;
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
					{
						this.m_currentAddress = offset;
						break;
					}

				case SeekOrigin.Current:
					{
						this.m_currentAddress = this.m_currentAddress + offset;
						break;
					}

				case SeekOrigin.End:
					{
						// With SeekOrigin.End, a negative offset moves back from the end, so an
						// offset of -10 on a length of 100 gives position 90.
						this.m_currentAddress = this.m_length + offset;
						break;
					}
			}

			// Both clamps run whatever the origin: on length 100, Seek(5, Current) from 98 gives
			// 103, lowered to 100, and Seek(-200, Begin) gives 0.
			if (this.m_currentAddress < 0)
			{
				this.m_currentAddress = 0;
			}

			if (this.m_currentAddress > this.m_length)
			{
				this.m_currentAddress = this.m_length;
			}

			return this.m_currentAddress;
		}

		public override int Peek()
		{
			return -1;
		}
	}
}
