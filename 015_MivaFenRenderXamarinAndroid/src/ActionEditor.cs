/*
 * Streams a black-and-white surface's packed bitmap as raw bytes. Read copies the next chunk from
 * the current position and advances that position, returning 0 once the byte total is reached.
 */
using System;



using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ActionEditor : BookmarkTree
	{
		#region ActionEditor
		internal ActionEditor(PdfBlackWhiteRenderingSurface surface)
			: base(surface)
		{
			// Rows are padded to whole bytes: width 10 and height 3 give (10 + 7) / 8 * 3 = 6
			// bytes.
			previousReason = (surface.Width + 7) / 8 * surface.Height;
		}
		#endregion

		#region int Read(byte[] buffer, int offset, int count)
		public override int Read(byte[] buffer, int offset, int count)
		{
			if (previousReason == 0 || fontHeader == previousReason)
				return 0;

			int len = (int)Math.Min(previousReason - fontHeader, count);

			PdfBlackWhiteRenderingSurface rs = wrapperHandle as PdfBlackWhiteRenderingSurface;

			Array.Copy(rs.Bitmap, fontHeader, buffer, offset, len);

			fontHeader += len;

			return len;
		}
		#endregion
	}
}
