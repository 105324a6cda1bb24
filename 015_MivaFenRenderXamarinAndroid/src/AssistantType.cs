/*
 * Writes coverage into an 8-bit gray mask surface, which ExtractSelection exposes as the mask.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class AssistantType : MethodTable
	{
		private MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface surface;

		internal AssistantType(MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface surface)
		{
			this.surface = surface;
		}

		internal override MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface ExtractSelection()
		{
			return surface;
		}

		internal override void ViewServer(BookmarkScope scanline)
		{
			int         y            = scanline.RemoveDrive;
			int         spanCount    = scanline.GenerateDevice();

			for (int i = 1; i <= spanCount; i++)
			{
				XmlFileEditor span = scanline.filterToken[i];
				// Cover bytes are copied unchanged, one byte per pixel, from the span's offset in
				// scanline.dataList to its position relative to the surface bounds.
				System.Buffer.BlockCopy(scanline.dataList, span.previousReason, surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + (span.handlerID - surface.Bounds.X1), span.wrapperHandle);
			}
		}
	}
}
