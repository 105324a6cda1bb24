/*
 * Stores span coverage straight into a gray mask surface with one byte per pixel, which
 * DisconnectCommand hands back for later use as a mask.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	class TemplateSerializer : StubScope
	{
		PdfGray8RenderingSurface maskSurface;

        internal TemplateSerializer(PdfGray8RenderingSurface maskSurface)
        {
			this.maskSurface = maskSurface;
        }

		internal override IMaskRenderingSurface DisconnectCommand()
        {
            return maskSurface;
        }

		internal override void PrintServer(TreeNodeManager spans)
        {
            int y = spans.AllocateReference;

			for (int spanCount = spans.EnableMemory(), i = 1; i <= spanCount; i++)
            {
                var node = spans.variableCount[i];

				// Copies queryHeader bytes, starting at currentCategory in the shared coverage
				// buffer nextWindow, to the span's pixel, one byte per pixel.
				System.Buffer.BlockCopy(spans.nextWindow, node.currentCategory, maskSurface.Bitmap, (y - maskSurface.Bounds.Y1) * maskSurface.Width + (node.addressInstance - maskSurface.Bounds.X1), node.queryHeader);
            }
        }
    }
}
