/*
 * Adds WriteTo, which copies the stream's bytes from position 0 in 64 KB chunks and then restores
 * the earlier read position.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	internal abstract class RenderingSurfaceReadStream : RenderingSurfaceStream
	{
		internal RenderingSurfaceReadStream(PdfRenderingSurface surface) : base(surface)
		{
		}

		public override void WriteTo(System.IO.Stream stream)
		{
			const int bufferSize = 64 * 1024;
			byte[] buffer = new byte[bufferSize];
			int readCnt = buffer.Length;
			long oldPos = Position;
			Position = 0;
			// The loop ends on the first read shorter than the buffer, including a final read of 0
			// bytes.
			while (readCnt == buffer.Length)
			{
				readCnt = Read(buffer, 0, buffer.Length);
				stream.Write(buffer, 0, readCnt);
			}
			Position = oldPos;
		}

	}
}
