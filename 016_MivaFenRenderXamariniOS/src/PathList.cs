/*
 * Base for read-only seekable streams over a rendering surface; subclasses set m_Length and
 * implement Read, while this class keeps Seek within 0..Length, ignores writes and length changes,
 * and reports -1 from ReadByte and Peek.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal abstract class PathList : PdfStream
	{
		#region variables

		protected PdfRenderingSurface m_RenderingSurface;
		protected long m_Length;
		protected long m_Position;

		#endregion

		#region constructor

		internal PathList (PdfRenderingSurface surface)
		{
			m_RenderingSurface = surface;
			m_Position = 0;
		}

		#endregion

		#region internal properties

		internal PdfRenderingSurface RenderingSurface {
			get { return m_RenderingSurface; }
		}

		#endregion

		#region public properties
		public override long Length {
			get { return m_Length; }
		}

		public override long Position {
			get {
				return m_Position;
			}
			set {
				// Assignments are ignored while the length is zero, and values past the end are
				// cut to Length.
				if (m_Length > 0) {
					m_Position = value > m_Length ? m_Length : value;
				}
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

		#endregion

		public override int ReadByte ()
		{
			// Single-byte reads report end of stream, so data comes only through the bulk Read.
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
				case SeekOrigin.Begin:
					this.m_Position = offset;
					break;
				case SeekOrigin.Current:
					this.m_Position += offset;
					break;
				case SeekOrigin.End:
					// End adds offset to Length, so a negative offset moves back from the
					// end.
					this.m_Position = this.m_Length + offset;
					break;
			}

			// With Length 10, End with −3 gives 7, and Current with +20 is clamped to 10.
			if (m_Position < 0) {
				m_Position = 0;
			}

			if (m_Position > m_Length) {
				m_Position = m_Length;
			}

			return m_Position;
		}

		public override int Peek ()
		{
			return (-1);
		}
	}
}
