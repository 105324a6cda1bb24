/*
 * A stream over a black-and-white surface whose rows are whole bytes: width 10 and height 3 give 2
 * * 3 = 6 bytes.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class EditorContext : StubScope
	{
		internal EditorContext (PdfBlackWhiteRenderingSurface source)
			: base(source)
		{
			buffSize = ((source.Width + 7) / 8) * source.Height;
		}

		public override int Read (byte[] buffer, int offset, int count)
		{
			if (buffSize == 0 || position == buffSize) {
				return 0;
			}

			// Copies only what is left after position, so a 6-byte stream read at position 4 with
			// count 10 returns 2.
			int copySize = (int)Math.Min (buffSize - position, count);

			PdfBlackWhiteRenderingSurface srcPci = cloneSource as PdfBlackWhiteRenderingSurface;

			Array.Copy (srcPci.Bitmap, (int)position, buffer, offset, copySize);

			position += copySize;

			return copySize;
		}
	}
}
