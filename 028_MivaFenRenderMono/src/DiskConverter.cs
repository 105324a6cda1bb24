/*
 * Streams the packed bitmap of a black-and-white surface. The length counts rows padded to whole
 * bytes, and Read copies onward from the current position.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class DiskConverter : EditorScope
	{
		internal DiskConverter(PdfBlackWhiteRenderingSurface surface)
			: base(surface)
		{
			// Width 10 and height 3 give (17 / 8) = 2 bytes per row, so 6 bytes.
			addressInstance = ((surface.Width + 7) / 8) * surface.Height;
		}

		#region Reading

		public override int Read(byte[] buffer, int offset, int count)
		{
			if (addressInstance == 0 || fontList == addressInstance)
				return 0;

			int available = (int)Math.Min(addressInstance - fontList, count);

			Array.Copy((uriPosition as PdfBlackWhiteRenderingSurface).Bitmap, (int)fontList, buffer, offset, available);

			fontList += available;

			return available;
		}

		#endregion
	}
}
