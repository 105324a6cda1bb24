/*
 * Offers a PdfGray8RenderingSurface as the mask surface and fills it by copying each TreeNodeSite
 * run straight into its bitmap at one byte per pixel.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
  internal class StoreResolver : OptionsConverter
  {
    private PdfGray8RenderingSurface surface;

    internal StoreResolver(PdfGray8RenderingSurface surface)
    {
      this.surface = surface;
    }

    internal override IMaskRenderingSurface FormatLine()
    {
      return surface;
    }

    internal override void ClearImage(TreeNodeSite span)
    {
      int y = span.NavigateAssembly;
      int count = span.SaveFile();
      for (int i = 1; i <= count; i++)
      {
        ToolboxOptions run = span.rootData[i];
        // Copies windowID bytes of generatorDisposed, from messageLength on, to row y at column
        // idLength; runs are indexed from 1.
        System.Buffer.BlockCopy(span.generatorDisposed, run.messageLength, this.surface.Bitmap, (y - surface.Bounds.Y1) * surface.versionHeader + (run.idLength - surface.Bounds.X1), run.windowID);
      }
    }
  }
}
