/*
 * Gives byte-streaming surface readers a WriteTo that copies from the current position in 64 KB
 * chunks, stops at the first short read, then restores the starting position.
 */
using System.IO;



using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal abstract class BookmarkTree : ReferenceAttribute
	{
		internal BookmarkTree(PdfRenderingSurface surface) : base(surface) { }

		#region WriteTo
		public override void WriteTo(Stream stream)
		{
			byte[] tmp_buffer = new byte[65536];

			int len = tmp_buffer.Length;

			long pos = Position;

			while (len == tmp_buffer.Length)
			{
				len = Read(tmp_buffer, 0, tmp_buffer.Length);

				stream.Write(tmp_buffer, 0, len);
			}

			Position = pos;
		}
		#endregion
	}
}
