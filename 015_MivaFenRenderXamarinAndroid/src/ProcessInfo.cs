/*
 * Copies the bytes from the current read position onward into another stream in 64 KiB chunks.
 */
namespace MivaFen.Render.Xamarin.Android
{
	using MivaFen.Rendering.RenderingSurfaces;
	using System.IO;

	internal abstract class ProcessInfo : QueueInvoker
	{
		internal ProcessInfo(PdfRenderingSurface parentPropStore) : base(parentPropStore)
		{
		}

		public override void WriteTo(Stream stream)
		{
			byte[] buffer = new byte[0x10000];
			int count = buffer.Length;
			long position = this.Position;
			// A read shorter than the buffer ends the loop; Position is then restored so the read
			// cursor is unchanged.
			while (count == buffer.Length)
			{
				count = this.Read(buffer, 0, buffer.Length);
				stream.Write(buffer, 0, count);
			}
			this.Position = position;
		}
	}
}
