/*
 * Base for read-only surface streams: WriteTo copies everything from the current position onward
 * to another stream in 64 KB chunks, then restores that position.
 */
using System.IO;

using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal abstract class ActionTable : NodeEditor
	{
		internal ActionTable(PdfRenderingSurface parentOptions)
			: base(parentOptions)
		{
		}

		public override void WriteTo(System.IO.Stream stream)
		{
			byte[] buffer = new byte[65536];

			int readed = buffer.Length;

			long oldPosition = Position;

			while (readed == buffer.Length)
			{
				readed = Read(buffer, 0, buffer.Length);
				stream.Write(buffer, 0, readed);
			}

			Position = oldPosition;
		}
	}
}
