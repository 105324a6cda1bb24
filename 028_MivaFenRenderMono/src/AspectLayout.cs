/*
 * Base stream over a rendering surface; WriteTo copies everything readable from the current
 * Position onward to another stream in 64 KB chunks, then sets Position back.
 */
using System.IO;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal abstract class AspectLayout : MenuDictionary
	{
		internal AspectLayout(PdfRenderingSurface parentData) : base(parentData)
		{
		}

		public override void WriteTo(Stream stream)
		{
			byte[] buffer = new byte[65536];
			int read = buffer.Length;
			long position = Position;
			// A read shorter than the buffer, zero included, counts as the end of data and ends
			// the loop after that last write.
			while (read == buffer.Length)
			{
				read = Read(buffer, 0, buffer.Length);
				stream.Write(buffer, 0, read);
			}
			Position = position;
		}
	}
}
