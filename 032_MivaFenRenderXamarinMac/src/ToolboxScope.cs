/*
 * Exposes the packed bitmap of a black-and-white surface as a read-only byte stream. The stream
 * length is fixed in the constructor, and each Read continues from the current position.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class ToolboxScope : ContextManager
	{
		internal ToolboxScope(PdfBlackWhiteRenderingSurface surface) : base(surface)
		{
			// Rounds each row up to whole bytes; for example, 10 gives 2 bytes per row, which is
			// then multiplied by outputToken.
			handler = ((surface.syncObjectAvailable + 7) / 8) * surface.outputToken;
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			// Returns 0 for an empty bitmap or when the position has reached the end.
			if (handler == 0 || valuesCache == handler)
			{
				return 0;
			}

			// Copies at most the remaining bytes and advances the position by the amount copied.
			int length = (int)Math.Min(handler - valuesCache, count);
			Array.Copy(((PdfBlackWhiteRenderingSurface)optionsAvailable).Bitmap, (int)valuesCache, buffer, offset, length);
			valuesCache += length;
			return length;
		}
	}
}
