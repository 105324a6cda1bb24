/*
 * Serves as an abstract, read-only, seekable stream that carries a rendering surface for derived
 * types and hands it out through ProcessCommand. Every write path is a no-op, and ReadByte and
 * Peek report end of data with -1. Seek keeps the position between 0 and length.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	internal abstract class AssemblyHelper : PdfStream
	{
		protected PdfRenderingSurface renderingSurface;
		/// <summary>
		/// length is never assigned in this class, so it stays 0 unless a derived type sets it; at
		/// 0 the Position setter ignores writes and Seek always returns 0.
		/// </summary>
		protected Int64 length;
		protected Int64 position;

		internal AssemblyHelper(PdfRenderingSurface renderingSurface)
		{
			this.renderingSurface = renderingSurface;
			position = 0;
		}

		internal PdfRenderingSurface ProcessCommand
		{
			get { return renderingSurface; }
		}

		public override Int64 Length
		{
			get { return length; }
		}

		public override Int64 Position
		{
			get { return position; }
			set { if (length > 0) { position = value > length ? length : value; } }
		}

		public override Boolean CanRead
		{
			get { return true; }
		}

		public override Boolean CanWrite
		{
			get { return false; }
		}

		public override Boolean CanSeek
		{
			get
			{
				return true;
			}
		}

		public override Int32 ReadByte()
		{
			return -1;
		}

		public override void Write(Byte[] buffer, Int32 offset, Int32 count)
		{

		}

		public override void WriteByte(Byte value)
		{

		}

		public override void SetLength(Int64 value)
		{
		}

		public override void Flush()
		{

		}

		public override Int64 Seek(Int64 offset, SeekOrigin origin)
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
					// With End, a negative offset moves back from the end, which is the
					// usual Stream meaning of a negative offset.
					position = length + offset;
					break;
			}

			// Example with length 100: Seek(-10, End) gives 90, and a following Seek(50, Current)
			// gives 140, which the next line clamps to 100.
			if (position < 0) { position = 0; }
			if (position > length) { position = length; }

			return position;
		}

		public override Int32 Peek()
		{
			return -1;
		}
	}
}
