/*
 * Read-only, seekable PdfStream base that carries a rendering surface and tracks its own position.
 * ReadByte and Peek always report end of stream and every write call is ignored, so derived types
 * must supply the data.
 */
using System.IO;
using MivaFen.Core;

namespace MivaFen.Render.Uwp
{
	abstract class PaneManager : PdfStream
	{
		protected MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface currentHandler;
		protected long containerInstance;
		protected long pathMap;

		internal PaneManager(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface)
		{
			currentHandler = surface;
			pathMap = 0;
		}

		internal MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface JoinDevice { get { return currentHandler; } }

		public override long Length { get { return containerInstance; } }
		/// <summary>
		/// Assignments are dropped while Length is 0. Otherwise values above Length are clamped to
		/// it, while negative values are stored as given.
		/// </summary>
		public override long Position { get { return pathMap; } set { if (containerInstance > 0) pathMap = value > containerInstance ? containerInstance : value; } }
		public override bool CanRead { get { return true; } }
		public override bool CanWrite { get { return false; } }
		public override bool CanSeek { get { return true; } }

		public override int ReadByte() { return -1; }

		public override void Write(byte[] buffer, int offset, int count) { }

		public override void WriteByte(byte value) { }

		public override void SetLength(long value) { }

		public override void Flush() { }

		/// <summary>
		/// Seeking from End adds the offset, so a negative offset moves back from the end; any
		/// result is clamped to the range 0 to Length.
		/// </summary>
		public override long Seek(long offset, System.IO.SeekOrigin origin)
		{
			// Example with Length 100: Seek(-10, End) gives 90, Seek(20, End) gives 100, and
			// Seek(-5, Begin) gives 0.
			switch (origin)
			{
				case SeekOrigin.Begin:
					pathMap = offset;
					break;
				case SeekOrigin.Current:
					pathMap += offset;
					break;
				case SeekOrigin.End:
					pathMap = containerInstance + offset;
					break;
			}

			if (pathMap < 0)
				pathMap = 0;

			if (pathMap > containerInstance)
				pathMap = containerInstance;

			return pathMap;
		}

		public override int Peek()
		{
			return -1;
		}
	}
}
