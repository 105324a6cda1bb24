/*
 * Abstract read-only stream over a rendering surface. The surface is held for subclasses,
 * rootReason is the byte length they set, and versionID is the read position. Writes, SetLength
 * and Flush do nothing, and ReadByte and Peek report end of stream, so bytes come out only through
 * a subclass's Read.
 */
using MivaFen.Rendering.RenderingSurfaces;
using System.IO;

namespace SeldaZo
{
	abstract class BuilderEditor : Core.PdfStream
	{
		protected PdfRenderingSurface filterEnabled;
		protected long rootReason;
		protected long versionID;

		internal BuilderEditor(PdfRenderingSurface surface)
		{
			this.filterEnabled = surface;
			// Position starts at 0, and rootReason stays 0 until a subclass sets it.
			this.versionID = 0;
		}

		internal PdfRenderingSurface PublishComponent
		{
			get
			{
				return this.filterEnabled;
			}
		}

		public override long Length
		{
			get
			{
				return rootReason;
			}
		}

		public override long Position
		{
			get
			{
				return versionID;
			}
			set
			{
				// Assignments are ignored while the length is 0 and capped at Length; unlike Seek,
				// no lower bound is applied.
				if (rootReason > 0)
				{
					versionID = value <= rootReason ? value : rootReason;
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

		public override void SetLength(long value)
		{

		}

		public override void Flush()
		{

		}


		/// <summary>
		/// The End origin adds the offset, so a negative offset moves back from the end. The
		/// result is always clamped to 0..Length.
		/// </summary>
		public override long Seek(long offset, SeekOrigin origin)
		{
			switch (origin)
			{
				case SeekOrigin.Begin:
					this.versionID = offset;
					break;
				case SeekOrigin.Current:
					this.versionID += offset;
					break;
				case SeekOrigin.End:
					this.versionID = rootReason + offset;
					break;
			}
			if (this.versionID < 0)
				this.versionID = 0;
			if (this.versionID > rootReason)
				this.versionID = rootReason;
			return this.versionID;
		}

		public override int Peek()
		{
			return -1;
		}

	}
}
