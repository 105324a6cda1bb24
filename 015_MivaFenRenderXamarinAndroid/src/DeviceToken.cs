/*
 * Base for a read-only, seekable stream over a rendering surface. Subclasses set buffSize and
 * supply Read. This class tracks position and keeps Seek results within 0 to buffSize. Write,
 * WriteByte, SetLength and Flush do nothing, and ReadByte and Peek return -1.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal abstract class DeviceToken : PdfStream
	{
		protected PdfRenderingSurface cloneSource;
		protected long buffSize;
		protected long position;

		internal DeviceToken (PdfRenderingSurface source)
		{
			cloneSource = source;
			position = 0L;
		}

		internal PdfRenderingSurface ExtractTeltanex {
			get {
				return cloneSource;
			}
		}

		public override long Length {
			get {
				return (buffSize);
			}
		}

		public override long Position {
			get {
				return (position);
			}

			set {
				// Sets to Position are ignored while buffSize is 0; a larger value becomes
				// buffSize.
				if (buffSize > 0) {
					position = (value > buffSize) ? buffSize : value;
				}
			}
		}

		public override bool CanRead {
			get {
				return (true);
			}
		}

		public override bool CanWrite {
			get {
				return (false);
			}
		}

		public override bool CanSeek {
			get {
				return (true);
			}
		}

		public override int ReadByte ()
		{
			return (-1);
		}

		public override void Write (byte[] buffer, int offset, int count)
		{
		}

		public override void WriteByte (byte value)
		{
		}

		public override void SetLength (long value)
		{
		}

		public override void Flush ()
		{
		}

		public override long Seek (long offset, SeekOrigin origin)
		{
			switch (origin) {
				case SeekOrigin.Begin :
					position = offset;
					break;
				case SeekOrigin.Current :
					position += offset;
					break;
				case SeekOrigin.End :
					// For End, a negative offset moves back from the end, as in the usual sign
					// convention.
					position = buffSize + offset;
					break;
			}

			// Seek clamps its result: with buffSize 100 and position 10, Seek(150, Current)
			// returns 100, and Seek(-20, Begin) returns 0.
			if (position < 0) {
				position = 0;
			}

			if (position > buffSize) {
				position = buffSize;
			}

			return (position);
		}

		public override int Peek ()
		{
			return (-1);
		}
	}
}
