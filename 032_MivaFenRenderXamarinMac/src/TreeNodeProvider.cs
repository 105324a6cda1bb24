using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac {

    /// <summary>
    /// Read-only, seekable stream over a surface's memory; writes and flushing do nothing, and
    /// length is set by subclasses.
    /// </summary>
    internal abstract class TreeNodeProvider : PdfStream {

        protected PdfRenderingSurface target;
        protected Int64 length;
        protected Int64 position;

        internal TreeNodeProvider(PdfRenderingSurface target) {
			this.target = target;
			this.position = 0; 
		}

		internal PdfRenderingSurface ToggleXmlFile {
			get {
				return this.target;
			}
		}

		/// <summary>
		/// Returns length of the underlaying merged surface memory or file.
		/// </summary>
		public override System.Int64 Length {
			get {
				return this.length;
			}
		}

		/// <summary>
		/// Set or get current position in the merged surface memory or file stream.
		/// </summary>
		public override System.Int64 Position {
			get {
				return this.position;
			}

			set {
				// When length is 0 the setter has no effect; otherwise any value past the end is
				// clamped to length.
				if (this.length > 0) {
					this.position = (value > this.length) ? this.length : value;
				}
			}
		}

		public override Boolean CanRead {
			get {
				return true;
			}
		}

		public override Boolean CanWrite {
			get {
				return false;
			}
		}

		public override Boolean CanSeek {
			get {
				return true;
			}
		}

		public override Int32 ReadByte() {
			return -1;
		}

		public override void Write(Byte[] buffer, Int32 offset, Int32 count) {
		}

		public override void WriteByte(Byte value) {
		}

		public override void SetLength(Int64 value) {
		}

		public override void Flush() {
		}

		public override Int64 Seek(Int64 offset, SeekOrigin origin) {
			switch (origin) {
				case SeekOrigin.Begin:
					this.position = offset;
					break;
				case SeekOrigin.Current:
					this.position += offset;
					break;
				case SeekOrigin.End:
					// SeekOrigin.End adds offset to the end, so a negative offset
					// moves toward the start.
					this.position = this.length + offset;
					break;
			}

			// The result is always clamped into the range 0 to length.
			if (this.position < 0) {
				this.position = 0;
			}

			if (this.position > this.length) {
				this.position = this.length;
			}

			return this.position;
		}

		public override Int32 Peek() {
			return -1;
		}
    }
}
