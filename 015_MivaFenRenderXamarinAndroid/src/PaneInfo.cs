/*
 * Base for read-only streams over a rendering surface's pixel data: it holds the surface, a total
 * length and a read position that derived classes fill in and advance in their own Read. Writes,
 * flushing and length changes do nothing, and single-byte reads and Peek return -1, so data comes
 * out only through a subclass's Read. Seek keeps the position between 0 and the length, while the
 * Position setter only caps it at the length.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System.Runtime.CompilerServices;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Represents a read-only, seekable stream over the pixel data of a rendering surface.
	/// </summary>
    internal abstract class PaneInfo
		: PdfStream
	{
		protected PdfRenderingSurface currentSession;
		/// <summary>
		/// Total byte count of the stream; it stays 0 here, so derived constructors must set it.
		/// </summary>
		protected long valuesMap;
		protected long valuesToken;

        internal PaneInfo(PdfRenderingSurface surface)
		{
			currentSession = surface;
			valuesToken = 0;
		}

        internal PdfRenderingSurface ReplaceResource
		{
			get { return currentSession; }
		}

		/// <inheritdoc />
		public override long Length
		{
			get { return valuesMap; }
		}

		/// <inheritdoc />
		public override long Position
		{
			get
			{
				return valuesToken;
			}

			set
			{
				// With a zero length, assignments are ignored and the position keeps its old
				// value.
				if (valuesMap > 0)
				{
					valuesToken = value > valuesMap ? valuesMap : value;
				}
			}
		}

		/// <inheritdoc />
		public override bool CanRead { get { return true; } }

		/// <inheritdoc />
		public override bool CanWrite { get { return false; } }

		/// <inheritdoc />
		public override bool CanSeek { get { return true; } }

		/// <inheritdoc />
		public override int ReadByte()
		{
			return -1;
		}

		/// <inheritdoc />
		public override void Write(byte[] buffer, int offset, int count)
		{

		}

		/// <inheritdoc />
		public override void WriteByte(byte value)
		{

		}

		/// <inheritdoc />
		public override void SetLength(long value)
		{

		}

		/// <inheritdoc />
		public override void Flush()
		{

		}

		/// <inheritdoc />
		public override long Seek(long offset, SeekOrigin origin)
		{
			switch (origin)
			{
				case SeekOrigin.Begin:
					valuesToken = offset;
					break;
				case SeekOrigin.Current:
					valuesToken += offset;
					break;
				case SeekOrigin.End:
					// Offsets from the end are added, so a negative offset moves backwards.
					valuesToken = valuesMap + offset;
					break;
			}

			// With length 100: Seek(50, Current) from 90 gives 140, which is capped to 100 below;
			// Seek(-5, Begin) gives 0.
			if (valuesToken < 0)
			{
				valuesToken = 0;
			}

			if (valuesToken > valuesMap)
			{
				valuesToken = valuesMap;
			}

			return valuesToken;
		}

		/// <inheritdoc />
		public override int Peek() { return -1; }
	}
}
