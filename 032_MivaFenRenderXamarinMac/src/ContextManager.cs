/*
 * Base for streams over a rendering surface. It copies the readable bytes from the current
 * position into another stream, then restores that position.
 */
using System.IO;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal abstract class ContextManager : CommandSite
	{
		internal ContextManager(PdfRenderingSurface surface) : base(surface)
		{
		}
		public override void WriteTo(Stream stream)
		{
			byte[] tmpBuffer = new byte[65536];
			int size = tmpBuffer.Length;
			long position = Position;

			// Reading stops after the first short read. For example, 150000 bytes are read as
			// 65536, 65536 and 18928; an exact multiple of 65536 ends with one read of 0 bytes.
			while (size == tmpBuffer.Length)
			{
				size = this.Read(tmpBuffer, 0, tmpBuffer.Length);
				stream.Write(tmpBuffer, 0, size);
			}
			this.Position = position;
		}
	}
}
