/*
 * Copies the stream's remaining content into another stream in 64 KiB chunks and leaves its
 * Position where it was.
 */
using System.IO;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	internal abstract class AssistantContext : ActivatorToken
	{
		internal AssistantContext(PdfRenderingSurface outputToken)
			: base(outputToken)
		{
		}

		public override void WriteTo(Stream stream)
		{
			byte[] buffer = new byte[65536];
			int count = buffer.Length;
			long position = this.Position;

			// The loop runs at least once and stops after the first short read, including a read
			// of zero bytes.
			while (count == buffer.Length)
			{
				count = this.Read(buffer, 0, buffer.Length);
				stream.Write(buffer, 0, count);
			}

			this.Position = position;
		}
	}
}
