/*
 * A seekable, read-only stream base tied to a rendering surface, keeping its length and position
 * in fields. In this class, reading returns no data and writing is ignored.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	internal abstract class SelectionTable : PdfStream
	{
		protected PdfRenderingSurface sessionHeader;

		/// <summary>
		/// Nothing in this class sets the length, so it stays 0 unless a subclass assigns it.
		/// </summary>
		protected long managerLength;

		protected long childWrapper;

		internal SelectionTable (PdfRenderingSurface surface)
		{
			this.sessionHeader = surface;
			this.childWrapper = 0;
		}

		internal PdfRenderingSurface OrderOutline {
			get { return this.sessionHeader; }
		}

		public override long Length {
			get { return this.managerLength; }
		}

		public override long Position {
			get { return this.childWrapper; }

			// Values above Length are capped to Length, and while Length is 0 the assignment is
			// ignored.
			set {
				if (this.managerLength > 0)
					this.childWrapper = (value > this.managerLength) ? this.managerLength : value;
			}
		}

		public override bool CanRead {
			get { return true; }
		}

		public override bool CanWrite {
			get { return false; }
		}

		public override bool CanSeek {
			get { return true; }
		}

		/// <summary>
		/// Always reports the end of the stream.
		/// </summary>
		public override int ReadByte ()
		{
			return -1;
		}

		public override void Write (byte[] buffer, int offset, int count)
		{
			//do nothing
		}

		public override void WriteByte (byte value)
		{
			//do nothing
		}

		public override void SetLength (long value)
		{
			//do nothing
		}

		public override void Flush ()
		{
			//do nothing
		}

		/// <summary>
		/// For End, the offset is added to the length. The result is always clamped to the
		/// range 0 to Length.
		/// </summary>
		public override long Seek (long offset, SeekOrigin origin)
		{
			// With Length 100 and position 90, Seek(20, Current) returns 100 and Seek(-5, Begin)
			// returns 0.
			switch (origin) {
			case SeekOrigin.Begin:
				this.childWrapper = offset;
				break;
			case SeekOrigin.Current:
				this.childWrapper += offset;
				break;
			case SeekOrigin.End:
				this.childWrapper = this.managerLength + offset;
				break;
			}

			if (this.childWrapper < 0)
				this.childWrapper = 0;

			if (this.childWrapper > this.managerLength)
				this.childWrapper = this.managerLength;

			return this.childWrapper;
		}

		public override int Peek ()
		{
			return -1;
		}
	}
}
