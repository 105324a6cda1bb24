using System.IO;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System.Runtime.CompilerServices;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Represents a read-only stream over the pixel data of a rendering surface that can be written to another stream.
	/// </summary>
    internal abstract class PluginInfo
		: PaneInfo
	{
		internal PluginInfo(PdfRenderingSurface surface)
			: base(surface)
		{
		}

		/// <inheritdoc />
		public override void WriteTo(Stream stream)
		{
			// Reading stops at the first short read, which marks the end of the data.
			byte[] buffer = new byte[65536];
			int count = buffer.Length;
			long pos = Position;
			while (count == buffer.Length)
			{
				count = Read(buffer, 0, buffer.Length);
				stream.Write(buffer, 0, count);
			}

			// Restores the position, so writing the data out leaves the stream where it was.
			Position = pos;
		}
	}
}
