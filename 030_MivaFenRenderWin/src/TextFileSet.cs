using System.IO;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
	internal abstract class TextFileSet : DialogTree
	{
		internal TextFileSet(PdfRenderingSurface surface)
			: base(surface)
		{ }

		/// <summary>
		/// Writes the contents of this stream into the given stream.
		/// Updates the position of the given stream; the position of this stream is restored.
		/// </summary>
		/// <param name="stream">The stream to write to.</param>
		public override void WriteTo(Stream stream)
		{
			byte[] buffer = new byte[65536];
			int nBytes = buffer.Length;
			long position = Position;

			// A short read ends the loop; when data fills the last buffer exactly, one more read
			// returns 0 and writes nothing.
			while (nBytes == buffer.Length)
			{
				nBytes = Read(buffer, 0, buffer.Length);
				stream.Write(buffer, 0, nBytes);
			}
			Position = position;
		}
	}
}
