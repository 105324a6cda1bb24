/*
 * Exposes the packed bitmap of a black-and-white surface as a readable stream, copying from the
 * current position.
 */
using System;
using System.Linq;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	class ActionScope : FileSettings
	{
		internal ActionScope(PdfBlackWhiteRenderingSurface surface) : base(surface)
		{
			// Each row is rounded up to whole bytes; for example, Width 10 and Height 3 give (17 /
			// 8) * 3 = 6 bytes.
			this.length = (surface.Width + 7) / 8 * surface.Height;
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			if (this.length == 0 || this.position == this.length)
			{
				return 0;
			}
			// Clamps the request to the bytes left, so the last read can be shorter than count.
			int read = (int)Math.Min(this.length - this.position, count);
			Array.Copy((this.surface as PdfBlackWhiteRenderingSurface).Bitmap, this.position, buffer, offset, read);
			this.position += read;

			return read;
		}
	}
}
