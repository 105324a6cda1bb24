/*
 * Adds a WriteTo that copies the unread bytes of a surface-backed stream into another stream.
 */
using System.IO;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
	internal abstract class ActivityAttribute : IconList
	{
		internal ActivityAttribute(PdfRenderingSurface surface)
			: base(surface)
		{
		}

		public override void WriteTo(Stream stream)
		{
			byte[] buffer = new byte[65536];
			int bytesRead = buffer.Length;
			long position = this.Position;
			// Stops after the first short read; 100000 bytes read from position 0 go out as 65536
			// and then 34464.
			while (bytesRead == buffer.Length)
			{
				bytesRead = this.Read(buffer, 0, buffer.Length);
				stream.Write(buffer, 0, bytesRead);
			}
			this.Position = position;
		}
	}
}
