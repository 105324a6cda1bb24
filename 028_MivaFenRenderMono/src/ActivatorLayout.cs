/*
 * Base for streams that read a rendering surface's bitmap; WriteTo copies the readable bytes into
 * another stream and then puts the position back.
 */
using System.IO;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal abstract class ActivatorLayout : FormQueue
	{
		internal ActivatorLayout(PdfRenderingSurface surface)
			: base(surface)
		{
		}

		public override void WriteTo(Stream stream)
		{
			byte[] array = new byte[65536];
			int num = array.Length;
			long position = base.Position;
			// A read shorter than the 64 KiB buffer ends the copy.
			while (num == array.Length)
			{
				num = Read(array, 0, array.Length);
				stream.Write(array, 0, num);
			}
			base.Position = position;
		}
	}
}
