/*
 * Exposes the packed bytes of a one-bit-per-pixel surface as a readable stream. Each row takes
 * (Width + 7) / 8 bytes, so width 10 and height 3 give 6 bytes. Read advances through them and
 * returns 0 at the end.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class FormDesigner : MemoryStream
	{
		internal FormDesigner(PdfBlackWhiteRenderingSurface surface) : base(surface)
		{
			lastCaption = ((surface.Width + 7) / 8) * surface.Height;
		}
		public override int Read(byte[] buffer, int offset, int count)
		{
			if (lastCaption == 0 || windowEnabled == lastCaption) {
				return 0;
			}
			int position = (int)Math.Min(lastCaption - windowEnabled, (long)count);
			PdfBlackWhiteRenderingSurface surface = nextNames as PdfBlackWhiteRenderingSurface;
			Array.Copy(surface.Bitmap, (int)windowEnabled, buffer, offset, position);
			windowEnabled += position;
			return position;
		}
	}
}
