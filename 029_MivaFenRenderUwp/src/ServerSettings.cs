/*
 * Writes a Gray8 strip surface used as a mask. SaveEmulator returns that surface itself as the
 * mask, and IncreaseCommand copies each span's bytes from the iterator's logEnabled array into the
 * current row without blending.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using System;

namespace MivaFen.Render.Uwp
{
	#region [. internal class ServerSettings : OptionsContext .]
	internal class ServerSettings : OptionsContext
	{
		PdfGray8StripRenderingSurface _bitmap;


		#region [. constructor .]
		internal ServerSettings(PdfGray8StripRenderingSurface bitmap)
		{
			_bitmap = bitmap;
		}
		#endregion [. constructor .]

		#region [. IMaskRenderingSurface createMask() .]
		internal override IMaskRenderingSurface SaveEmulator()
		{
			return _bitmap;
		}
		#endregion [. IMaskRenderingSurface createMask() .]


		#region [. void IncreaseCommand(BookmarkHelper iterator) .]
		internal override void IncreaseCommand(BookmarkHelper iterator)
		{
			int x = iterator.PrintOptions;
			int groups = iterator.DisableGroup();

			ClientContext span;
			for (int i = 1; i <= groups; ++i)
			{
				span = iterator.activeVariable[i];
				// BlockCopy counts bytes, and the mask has one byte per pixel, so the span length
				// containerInitialized copies that many pixels, starting at source offset
				// lastCategory.
				Buffer.BlockCopy(iterator.logEnabled, span.lastCategory, _bitmap.Bitmap[x - _bitmap.Bounds.Y1], span.syncObjectInstance - _bitmap.Bounds.X1, span.containerInitialized);
			}
		}
		#endregion [. void IncreaseCommand(BookmarkHelper iterator) .]
	}
	#endregion [. internal class ServerSettings : OptionsContext .]
}
