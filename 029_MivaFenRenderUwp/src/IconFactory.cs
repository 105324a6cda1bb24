/*
 * Streams the packed bits of a black-and-white surface through Read, tracking the read position in
 * addressList until the total size is reached.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	internal class IconFactory : StubTree
	{
		internal IconFactory(PdfBlackWhiteRenderingSurface logCollection)
			: base(logCollection)
		{
			// Rows are padded to whole bytes: width 10 and height 3 give 2 bytes per row, 6 in
			// all.
			keywordsEnabled = ((logCollection.Width + 7) / 8) * logCollection.Height;
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			if (keywordsEnabled == 0 || addressList == keywordsEnabled)
				return 0;
			int a = (int)Math.Min(keywordsEnabled - addressList, count);
			Array.Copy(((PdfBlackWhiteRenderingSurface)childUrl).Bitmap, (int)addressList, buffer, offset, a);
			addressList += a;
			return a;
		}
	}
}
