/*
 * Stream base whose WriteTo copies every byte from the current position to the end into another
 * stream, in 64 KB chunks, and then restores Position.
 */
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core;

namespace MivaFen.Render.Uwp
{
	abstract class FileSettings : PathManager
	{
		internal FileSettings(PdfRenderingSurface surface) : base(surface)
		{
		}

		public override void WriteTo(System.IO.Stream stream)
		{
			// 64 KB
			byte[] stm = new byte[65536];
			int read = stm.Length;

			long position = this.Position;
			// Stops at the first short read; for example, 70000 bytes left are copied as 65536 and
			// then 4464.
			while (read == stm.Length)
			{
				read = this.Read(stm, 0, stm.Length);
				stream.Write(stm, 0, read);
			}
			this.Position = position;
		}
	}
}
