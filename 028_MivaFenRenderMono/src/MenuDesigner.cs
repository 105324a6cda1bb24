/*
 * Base for read-only, seekable streams over a rendering surface. Subclasses set addressInstance as
 * the byte length, and fontList serves as the read position. Write, WriteByte, SetLength and Flush
 * do nothing, and ReadByte and Peek return -1.
 */
using System.IO;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal abstract class MenuDesigner : MivaFen.Core.PdfStream
	{
		protected PdfRenderingSurface uriPosition;
		/// <summary>
		/// Stream length in bytes. It is left at 0 here and set by subclasses.
		/// </summary>
		protected long addressInstance;
		protected long fontList;

		internal MenuDesigner(PdfRenderingSurface surface)
		{
			uriPosition = surface;
			fontList = 0;
		}

		#region Properties

		internal PdfRenderingSurface IncreaseForm => uriPosition;

		public override bool CanRead => true;

		public override bool CanSeek => true;

		public override long Length => addressInstance;

		public override bool CanWrite => false;

		public override long Position
		{
			get => fontList;
			set
			{
				// Until a length is set, assignments to Position are ignored.
				if (addressInstance <= 0)
					return;

				// Only the upper end is clamped: 150 on a 100-byte stream stores 100, while a
				// negative value is stored as given.
				fontList = (value > addressInstance) ? addressInstance : value;
			}
		}

		#endregion

		#region implementation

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
					fontList = offset;
					break;
				case SeekOrigin.Current:
					fontList = fontList + offset;
					break;
				case SeekOrigin.End:
					// End-based seek adds the offset, so a negative offset moves back from
					// the end.
					fontList = addressInstance + offset;
					break;
			}

			// Seek clamps both ends. With length 100, Seek(-10, Begin) gives 0 and Seek(50, End)
			// gives 100.
			if (fontList < 0)
				fontList = 0;

			if (fontList > addressInstance)
				fontList = addressInstance;

			return fontList;
		}

		public override int Peek()
		{
			return -1;
		}

		#endregion
	}
}
