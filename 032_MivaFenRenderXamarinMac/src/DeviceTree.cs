/*
 * Adds a WriteTo that copies everything from the current position into another stream and then
 * restores the position.
 */
using System.IO;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal abstract class DeviceTree: TeltanexCollection
	{
		internal DeviceTree(PdfRenderingSurface surface): base(surface)
		{
		}

		public override void WriteTo(Stream stream)
		{
			byte[] buffer	= new byte[65536];
			int bytesRead	= buffer.Length;
			long position	= Position;

			// Stops after the first Read that fills less than the 64 KiB buffer, including a read
			// that returns 0.
			while (bytesRead == buffer.Length)
			{
				bytesRead			= Read(buffer, 0, buffer.Length);
				stream.Write(buffer, 0, bytesRead);
			}

			Position		= position;
		}
	}
}
