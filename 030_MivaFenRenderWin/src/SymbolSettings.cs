/*
 * Copies the stream's contents from the current position into another stream in 64 KiB chunks,
 * stopping at the first short read and then restoring the position.
 */
using System.IO;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	internal abstract class SymbolSettings : DockingPaneOptions
	{
		internal SymbolSettings(PdfRenderingSurface surface)
			: base(surface)
		{
		}

		public override void WriteTo(Stream stream)
		{
			byte[] buffer = new byte[65536];
			int bytesRead = buffer.Length;
			long startingPosition = Position;
			// A length of 150000 reads 65536, 65536, then 18928 and stops; an exact multiple of
			// the buffer size ends with one empty read.
			while (bytesRead == buffer.Length)
			{
				bytesRead = Read(buffer, 0, buffer.Length);
				stream.Write(buffer, 0, bytesRead);
			}
			Position = startingPosition;
		}
	}
}
