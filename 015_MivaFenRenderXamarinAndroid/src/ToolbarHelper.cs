/*
 * Adds WriteTo to the surface streams, copying the bytes from the current position to the end into
 * another stream.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.IO;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal abstract class ToolbarHelper : DockingPaneHelper
    {
		internal ToolbarHelper(PdfRenderingSurface surface)
			: base(surface)
		{
		}

		public override void WriteTo(Stream stream)
		{
			byte[] buffer = new byte[65536];
			int read = buffer.Length;
			long position = Position;
			// Reads 64 KB chunks until one comes back short, so 150000 bytes from position 0 go as
			// 65536, 65536 and 18928; the starting position is restored afterwards.
			while (read == buffer.Length)
			{
				read = Read(buffer, 0, buffer.Length);
				stream.Write(buffer, 0, read);
			}
			Position = position;
		}
	}
}
