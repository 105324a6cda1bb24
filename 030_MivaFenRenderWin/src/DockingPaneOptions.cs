/*
 * Forms the base of a read-only, seekable stream whose length subclasses set in userDataLength and
 * whose position lives in keywordsID. It keeps the rendering surface it was built with. Writes,
 * length changes and flushes are ignored, and ReadByte and Peek always return -1.
 */
using MivaFen.Core;
using System.IO;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
  internal abstract class DockingPaneOptions : PdfStream
	{
		protected PdfRenderingSurface handlerCollection;
		protected long userDataLength;
		protected long keywordsID;

		internal DockingPaneOptions(PdfRenderingSurface surface)
		{
			handlerCollection = surface;
			keywordsID = 0;
		}

		internal PdfRenderingSurface AllocateActivator
		{
			get { return handlerCollection; }
		}

		public override long Length
		{
			get { return userDataLength; }
		}
		public override long Position
		{
			get { return keywordsID; }
			set
			{
				// While the length is zero the setter ignores the value; otherwise values above
				// the length are clamped to it, but negative values are kept.
				if (userDataLength > 0)
				{
					keywordsID = (value <= userDataLength) ? value : userDataLength;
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
		/// <summary>
		/// Returns -1, the end-of-stream value, whatever the position.
		/// </summary>
		public override int ReadByte()
		{
      return -1;
		}
		public override void Write(byte[] buffer, int offset, int count)
		{
      //writing is not supported
		}
		public override void WriteByte(byte value)
		{
      //writing is not supported
		}

		public override void SetLength(long value)
		{
		}
		public override void Flush()
		{
		}

		/// <summary>
		/// For SeekOrigin.End a negative offset moves back from the end; the result is always
		/// clamped to between 0 and the length.
		/// </summary>
		public override long Seek(long offset, SeekOrigin origin)
		{
			switch (origin)
			{
				case SeekOrigin.Begin:
					keywordsID = offset;
					break;
				case SeekOrigin.Current:
					keywordsID += offset;
					break;
				case SeekOrigin.End:
					keywordsID = userDataLength + offset;
					break;
			}
			if (keywordsID < 0) keywordsID = 0;
			if (keywordsID > userDataLength) keywordsID = userDataLength;
			return keywordsID;
		}
		/// <summary>
		/// Like ReadByte, reports that no byte is available.
		/// </summary>
		public override int Peek()
		{
			return -1;
		}
	}
}
