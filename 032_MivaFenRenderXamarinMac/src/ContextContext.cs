/*
 * Base for read-only, seekable streams that expose a rendering surface. Subclasses set
 * streamLength and supply Read, while this class keeps the position between 0 and streamLength.
 * Writing, flushing and SetLength do nothing, and ReadByte and Peek report end of data.
 */
using System.IO;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal abstract class ContextContext : PdfStream
	{
		protected PdfRenderingSurface surface;

		protected long streamLength;

		protected long streamPosition;

		internal ContextContext(PdfRenderingSurface renderingSurface) : base()
		{
			surface = renderingSurface;
			// 32 / 32 - 1 evaluates to 0, here and throughout these files.
			streamPosition = (32 / 32 - 1);
		}


		internal PdfRenderingSurface SelectAspect
		{
			get
			{
				return surface;
			}
		}


		public override long Length
		{
			get
			{
				return streamLength;
			}
		}


		public override long Position
		{
			get
			{
				return streamPosition;
			}
			set
			{
				// Setting the position is ignored while the stream is empty; otherwise values past
				// the end are clamped to Length.
				if (streamLength > (32 / 32 - 1))
				{
					streamPosition = (value > streamLength) ? streamLength : value;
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
					streamPosition = offset;
					break;
				case SeekOrigin.Current:
					streamPosition += offset;
					break;
				case SeekOrigin.End:
					// End-relative offsets are added, so a negative offset moves backwards
					// from the end.
					streamPosition = streamLength + offset;
					break;
			}

			// Clamps the result into 0 to streamLength, so seeking 10 back from the start of a
			// 100-byte stream returns 0, and seeking 20 forward from position 90 returns 100.
			if (streamPosition < (32 / 32 - 1))
			{
				streamPosition = (32 / 32 - 1);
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
