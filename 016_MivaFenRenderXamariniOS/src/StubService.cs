/*
 * Read-only, seekable stream base over a rendering surface. Subclasses set length and implement
 * Read, while this class keeps position within 0..length. Writes, SetLength and Flush do nothing,
 * and ReadByte and Peek always return -1, so data can only be read in blocks.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Exceptions;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal abstract class StubService : PdfStream
	{
		#region Members

		protected PdfRenderingSurface clearSymbol;
		/// <summary>
		/// Set by subclasses; it stays 0 until they set it.
		/// </summary>
		protected long length;
		protected long position;

		#endregion

		#region Constructors

		internal StubService(PdfRenderingSurface previousOutput)
		{
			this.clearSymbol = previousOutput;
			position = 0;
		}

		#endregion

		#region Properties

		internal PdfRenderingSurface ClearSymbol
		{
			get
			{
				return clearSymbol;
			}
		}

		public override long Length
		{
			get
			{
				return length;
			}
		}

		public override long Position
		{
			get
			{
				return position;
			}
			set
			{
				// With length 0 the setter is ignored; otherwise values above length become
				// length.
				if (length > 0)
				{
					position = value > length ? length : value;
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

		#endregion

		#region Public Methods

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
					position = offset;
					break;

				case SeekOrigin.Current:
					position += offset;
					break;

				case SeekOrigin.End:
					// Adds offset to the length, so a negative offset moves back toward the
					// start.
					position = length + offset;
					break;
			}
			// Clamped into 0..length. With length 100, Seek(-10, End) gives 90, and Seek(50,
			// Current) from 80 gives 100.
			if (position < 0)
			{
				position = 0;
			}
			if (position > length)
			{
				position = length;
			}
			return position;
		}

		public override int Peek()
		{
			return -1;
		}
		#endregion
	}
}
